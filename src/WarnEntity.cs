/*
 * A warning cast that answers range checks by delegating to its indicateInfo, which must be set
 * before any check. When it dies, it removes itself from its source's WarnComponent.
 */
using System;
using UnityEngine;

public class WarnEntity : CastEntity, IIndicateInfo
{
    public IIndicateInfo indicateInfo;
    public WarnEntity(BaseEntity source, SkillInfo skill, EffectConfig effect) : base(source, skill, effect)
    {
    }

    public override void die()
    {
        // The source must carry a WarnComponent; the cast is removed and the change committed
        // before the base teardown runs.
        var warnComponent = this.source.GetComponent<WarnComponent>();
        warnComponent.removeCast(this);
        warnComponent.commit();
        base.die();
    }

    public virtual Boolean IsInRange(Vector3 pos, float r)
    {
        return indicateInfo.IsInRange(pos, r);
    }
    public Boolean IsInRange(MoveComponent moveComponent)
    {
        return indicateInfo.IsInRange(moveComponent);
    }

    public virtual Boolean IsNotInRange(Vector3 pos, float r)
    {
        return indicateInfo.IsNotInRange(pos, r);
    }
    public Boolean IsNotInRange(MoveComponent moveComponent)
    {
        return indicateInfo.IsNotInRange(moveComponent);
    }
    public void Draw()
    {

    }
}
