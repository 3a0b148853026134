/// <summary>
/// A projectile; ProjectileType 2 moves each frame, the others stay where they are cast.
/// </summary>
public class ProjectileConfig
{
    public int ID;
    public int ProjectileType;
}
