/// <summary>
/// The camp an entity fights for.
/// </summary>
public class CampElementComponent : IComp
{
    public int Camp;
}
