/// <summary>
/// A crate on the battle ground: it can be hit, and drops its item when broken.
/// </summary>
public class BoxEntity : BaseEntity
{
    public ItemConfig config;

    public BoxEntity()
    {
        unique = "box" + (++_unique);
        AddComponent(new MoveComponent());
        AddComponent(new AttributeComponent());
        AddComponent(new SkillComponent());
        AddComponent(new CurrentAttributeComponent());
        AddComponent(new CampElementComponent());
    }
}
