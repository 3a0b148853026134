/// <summary>
/// An entity's size on the battle ground.
/// </summary>
public class ScaleCompent : IData, IComp
{
    public float scale = 1;
}
