/// <summary>
/// A hostile fighter is within NEAR_RANGE, the distance the fighter sees.
/// </summary>
public class EnemyNearByCondition : BaseCondition
{
    public const float NEAR_RANGE = 8;

    public EnemyNearByCondition(FSMComponent fsm, bool isReverse) : base(fsm, isReverse) { }

    protected override bool Test()
    {
        return EnemyWithin(NEAR_RANGE) != null;
    }
}
