using UnityEngine;

/// <summary>
/// A power-up spawn point of the battle ground: Timer counts up to its config's SpawnTime, then its
/// item lies there to be picked up, and the count starts again when it is.
/// </summary>
public class PropSpawn : IData
{
    public PropSpawnConfig config;
    public ItemInfo propInfo;
    public float Timer;
    public Vector3 pos;
    public PickItemEntity pickItem;

    public PropSpawn(PropSpawnConfig config)
    {
        this.config = config;
    }
}
