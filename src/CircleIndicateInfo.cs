/*
 * Tests whether a body of radius r overlaps a circular warning area. A body counts as in range
 * when the distance between the centres is at most the sum of the two radii.
 */
using UnityEngine;

/// <summary>
/// A warning that covers a circle: whatever touches it is in range.
/// </summary>
public class CircleIndicateInfo : IIndicateInfo
{
    private Vector3 center;
    private float radius;

    public CircleIndicateInfo(Vector3 center, float radius)
    {
        this.center = center;
        this.radius = radius;
    }

    public bool IsInRange(Vector3 pos, float r)
    {
        // For example, with radius 2 and r 0.5, a pos 2.5 away is in range and one 2.6 away is
        // not.
        return Vector3.Distance(center, pos) <= radius + r;
    }

    public bool IsInRange(MoveComponent moveComponent)
    {
        return IsInRange(moveComponent.pos, moveComponent.r);
    }

    public bool IsNotInRange(Vector3 pos, float r)
    {
        return !IsInRange(pos, r);
    }

    public bool IsNotInRange(MoveComponent moveComponent)
    {
        return !IsInRange(moveComponent);
    }
}
