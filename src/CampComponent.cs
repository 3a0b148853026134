/// <summary>
/// Hands out the battle's camps. Boxes share one camp, which every fighter may hit.
/// </summary>
public class CampComponent : IComp
{
    private const int BOX_CAMP = 0;
    private int lastCamp = BOX_CAMP;

    public int GetNewCamp()
    {
        return ++lastCamp;
    }

    public int GetBossCamp()
    {
        return GetNewCamp();
    }

    public int GetBoxCamp()
    {
        return BOX_CAMP;
    }

    public static bool IsHostile(BaseEntity a, BaseEntity b)
    {
        return a.GetComponent<CampElementComponent>().Camp != b.GetComponent<CampElementComponent>().Camp;
    }
}
