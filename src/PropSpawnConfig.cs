/// <summary>
/// A spawn point of a power-up: it puts one out every SpawnTime seconds while none lies there.
/// </summary>
public class PropSpawnConfig
{
    public int Id;
    public float SpawnTime;
}
