using UnityEngine;

/// <summary>
/// The ground a skill's warning covers.
/// </summary>
public interface IIndicateInfo
{
    bool IsInRange(Vector3 pos, float r);
    bool IsInRange(MoveComponent moveComponent);
    bool IsNotInRange(Vector3 pos, float r);
    bool IsNotInRange(MoveComponent moveComponent);
}
