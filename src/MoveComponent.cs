using UnityEngine;

/// <summary>
/// Where an entity stands on the battle's ground plane, which way it faces and moves, and its
/// radius. skillRate scales its speed while it casts.
/// </summary>
public class MoveComponent : IData, IComp
{
    public Vector3 pos;
    public Vector3 forward = new Vector3(0, 0, 1);
    public Vector3 rotateDirection = new Vector3(0, 0, 1);
    // Where it walks; zero stands still.
    public Vector3 direction;
    public float r = 0.5f;
    public float skillRate = 1;

    /// <summary>
    /// The other's edge is within range of this one's centre.
    /// </summary>
    public bool IsInRange(MoveComponent other, float range)
    {
        return Vector3.Distance(pos, other.pos) - other.r <= range;
    }

    public bool IsInRange(Vector3 point, float range)
    {
        return Vector3.Distance(pos, point) <= range;
    }
}
