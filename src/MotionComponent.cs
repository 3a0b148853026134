/// <summary>
/// How fast a fighter's motions play; attack speed quickens its attacks.
/// </summary>
public class MotionComponent : IData, IComp
{
    public float motionSpeed = 1;
}
