/// <summary>
/// A step of a skill's cast on its caster: it runs execute when it starts, lasts duration, and
/// then complete adds the next step. Interrupt cuts it short.
/// </summary>
public abstract class SkillOrder
{
    protected BattleData battleData;
    protected BattleEntity source;
    protected MoveComponent moveComponent;
    protected HeroModelComponent heroModelComponent;
    protected MotionComponent motionComponent;

    public SkillInfo skill;
    public float duration;
    public bool isStart;
    public bool isComplete;
    protected float elapsed;

    public SkillOrder(BattleData battleData, BattleEntity entity)
    {
        this.battleData = battleData;
        source = entity;
        moveComponent = entity.GetComponent<MoveComponent>();
        heroModelComponent = entity.GetComponent<HeroModelComponent>();
        motionComponent = entity.GetComponent<MotionComponent>();
    }

    public virtual void clear()
    {
        isStart = false;
        isComplete = false;
        elapsed = 0;
    }

    public virtual void frameUpdate(float delta)
    {
        if (!isStart)
        {
            isStart = true;
            execute();
        }
        elapsed += delta;
        if (!isComplete && elapsed >= duration)
        {
            isComplete = true;
            complete();
        }
    }

    public abstract void execute();

    protected virtual void complete()
    {
    }

    public virtual void Interrupt()
    {
        isComplete = true;
        skill.SkillBeInterrupt();
        skill.commit();
    }
}
