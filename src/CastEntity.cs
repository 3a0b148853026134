/// <summary>
/// What a skill's effect leaves on the ground while the cast lasts: its projectile, from the
/// source towards the skill's target point.
/// </summary>
public class CastEntity : BaseEntity, UpdateAble
{
    public BaseEntity source;
    public SkillInfo skill;
    public EffectConfig effect;
    public ProjectileConfig config;
    public float lifeTime;
    public bool isDead;

    public CastEntity(BaseEntity source, SkillInfo skill, EffectConfig effect)
    {
        this.source = source;
        this.skill = skill;
        this.effect = effect;
        config = skill.GetProjectileConfigById(effect.ProjectoleId);
        var move = new MoveComponent();
        move.pos = skill.targetPoint;
        AddComponent(move);
    }

    public virtual void frameUpdate(float delta)
    {
        lifeTime -= delta;
        if (lifeTime <= 0 && !isDead)
        {
            die();
        }
    }

    public void secondUpdate()
    {
    }

    public virtual void die()
    {
        isDead = true;
    }
}
