using System.Collections.Generic;

/// <summary>
/// A battle's ground: a square of size on a side, centred on the origin; its enemies, its crates'
/// item configs and its power-up props.
/// </summary>
public class MapInfo
{
    public float size = 40;
    public int totalEnemyCount;
    public int enemyCount;
    public List<ItemConfig> boxes = new List<ItemConfig>();
    public List<ItemConfig> props = new List<ItemConfig>();
}
