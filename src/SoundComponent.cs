/// <summary>
/// The last sound an entity made, for its view to play.
/// </summary>
public class SoundComponent : IData, IComp
{
    public string soundId;
}
