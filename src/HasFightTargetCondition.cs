/// <summary>
/// A hostile fighter is within reach of the fighter's first skill.
/// </summary>
public class HasFightTargetCondition : BaseCondition
{
    public HasFightTargetCondition(FSMComponent fsm, bool isReverse) : base(fsm, isReverse) { }

    protected override bool Test()
    {
        var attack = player.GetComponent<SkillComponent>().getSkillByIndex(0);
        return EnemyWithin(attack.GetSkillConfig().IndicateRange) != null;
    }
}
