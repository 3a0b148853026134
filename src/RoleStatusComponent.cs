/// <summary>
/// The motion an attack shows, and how many steps of a cast hold the fighter still.
/// </summary>
public class RoleStatusComponent : IData, IComp
{
    public MotionState attackMotion;
    public int spasticity;
}
