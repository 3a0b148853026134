/// <summary>
/// A component of a BaseEntity, found again by its type through GetComponent.
/// </summary>
public interface IComp
{
}
