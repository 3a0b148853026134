/*
 * Collects tag name strings as constants so code can refer to each tag by one shared name.
 */
using UnityEngine;

public class GameObjectTag
{
    public const string Bullet = "Bullet";
    public const string Plane = "Plane";
    public const string Obstacle = "Obstacle";
    public const string Player = "Player";
    public const string Enemy = "Enemy";
    public const string EXP = "Exp";
    public const string Recovery = "Recovery";
}
