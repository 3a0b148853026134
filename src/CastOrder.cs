/*
 * Runs the cast phase of a skill as a per-frame order. The first frameUpdate calls execute, which
 * sets the attack motion and creates the skill's actions. When the lowest CastInterrupt bit is
 * set, execute also raises spasticity. Each later frame advances timer, then checks the cast-time
 * effect, the next configured hit and completion, in that order. Completion restores the hero and
 * queues a recovery order, and the virtual timing checks and factories let subclasses rescale
 * times or swap that order.
 */
using UnityEngine;

public class CastOrder : SkillOrder
{
    /// <summary>
    /// Seconds since the order started, summed from frame deltas and compared with the config's
    /// hit, effect and cast times.
    /// </summary>
    protected float timer;
    /// <summary>
    /// Index of the next HitTimes entry to fire, which is also the count of hits already done.
    /// </summary>
    protected int hitTimes;
    protected bool isCastFxPlay;
    /// <summary>
    /// Cached in execute and read again by resetHero, so execute must run before complete or
    /// Interrupt.
    /// </summary>
    private RoleStatusComponent statusComponent;

    public override void clear()
    {
        base.clear();
        hitTimes = 0;
        timer = 0;
        isCastFxPlay = false;
    }

    public CastOrder(BattleData battleData, BattleEntity entity) : base(battleData, entity)
    {
    }
    

    public override void frameUpdate(float delta)
    {
        // execute runs only on the first update, before the timer advances, so that frame's delta
        // already counts toward every timing check.
        if (!isStart)
        {
            isStart = true;
            execute();
        }

        timer += delta;
        CheckCastFxTime();
        CheckHit();
        CheckComplete();
    }

    void CheckHit()
    {
        // At most one hit fires per frame. If one delta passes two HitTimes entries, the second
        // fires on the next frame. The Count test comes first, so HitTimes is never indexed past
        // its end.
        if (hitTimes < skill.GetSkillConfig().HitTimes.Count && CheckHitTime())
        {
            hit(hitTimes);
            PlayHitFx();
            hitTimes ++;
        }
    }

    void PlayHitFx()
    {
        // The literal text "null" in CastFX means no effect. This covers only Hit-occasion
        // effects; Cast-occasion ones play in CheckCastFxTime.
        if (skill.GetSkillConfig().CastFX != "null" && skill.GetSkillConfig().FXOccasion == FXOccasion.Hit)
        {
            switch (skill.GetSkillConfig().FXType)
            {
                case FXType.FollowSource:
                    source.PlayerSkillFollowFx(skill.GetSkillConfig().CastFX, skill.GetSkillConfig().FXTime, skill);
                    source.commit();
                    break;
                case FXType.LinkSourceBulletPosAndTarget:
                    if (skill.skillTarget.Count > 0)
                    {
                        skill.skillTarget.ForEach((target) =>
                        {
                            source.LinkTwoPosFx(skill.GetSkillConfig().CastFX,heroModelComponent.bulletPos,target.GetComponent<MoveComponent>().pos,
                                skill.GetSkillConfig().FXTime);
                            source.commit();
                        });
                    }
                    else
                    {
                        source.LinkTwoPosFx(skill.GetSkillConfig().CastFX,heroModelComponent.bulletPos,skill.targetPoint,
                            skill.GetSkillConfig().FXTime);
                        source.commit();
                    }
                    break;
            }
        }
    }

    protected virtual bool CheckHitTime()
    {
        // Strictly greater, so with HitTimes [0.2, 0.5] hit 0 fires on the first frame where timer
        // exceeds 0.2.
        return timer > skill.GetSkillConfig().HitTimes[hitTimes];
    }
    
    protected virtual void CheckCastFxTime()
    {
        // Plays at most once, when timer first reaches FXStartTime. Only the FollowSource and
        // BulletPos types produce an effect here.
        if (skill.GetSkillConfig().CastFX != "null" && skill.GetSkillConfig().FXOccasion == FXOccasion.Cast &&
            !isCastFxPlay && IsExceedFXStartTime())
        {
            isCastFxPlay = true;
            if (skill.GetSkillConfig().FXType == FXType.FollowSource)
            {
                source.PlayerSkillFollowFx(skill.GetSkillConfig().CastFX,skill.GetSkillConfig().FXTime,skill);
                source.commit();
            }

            if (skill.GetSkillConfig().FXType == FXType.BulletPos)
            {
                MoveComponent moveComponent = source.GetComponent<MoveComponent>();
                HeroModelComponent heroModelComponent = source.GetComponent<HeroModelComponent>();
                source.PlayerPosFx(skill.GetSkillConfig().CastFX,moveComponent.forward,heroModelComponent.bulletPos, skill.GetSkillConfig().FXTime);
                source.commit();
            }

        }
    }

    protected virtual bool IsExceedFXStartTime()
    {
        return  timer >= skill.GetSkillConfig().FXStartTime;
    }

    void CheckComplete()
    {
        if (!isComplete && CheckComleteTime())
        {
            isComplete = true;
            complete();
        }
    }

    protected virtual bool CheckComleteTime()
    {
        return timer >= skill.GetSkillConfig().CastTime;
    }
    
    public override void execute()
    {  
        statusComponent = source.GetComponent<RoleStatusComponent>();
        statusComponent.attackMotion = skill.GetSkillConfig().CastMotion;

        SkillAction.CreateActions(skill,source);
        // Lowest CastInterrupt bit set holds the caster in spasticity during the cast, and
        // resetHero decrements under the same test to keep the count balanced.
        if ((skill.GetSkillConfig().CastInterrupt & 1) > 0)
        {
            statusComponent.spasticity++;    
        }
    }



    protected void hit(int hitIndex)
    {
       playerHitSFX(hitIndex); 
       FindEntity.FindEntitys(battleData,source,skill,hitIndex);
       if (skill.skillTarget.Count > 0)
       {
           skill.skillTarget.ForEach((target) =>
           {
               SkillExecutor.ExecuteSkill(source,target,skill,hitIndex);
           });
       }
       else
       {
           // With no targets the skill still executes once, with a null target.
           SkillExecutor.ExecuteSkill(source,null,skill,hitIndex);
       }
    }

    void playerHitSFX(int hitIndex)
    {
        // Sound needs a non-empty HitSFX entry at this index. For example, three HitTimes and one
        // HitSFX entry give sound on hit 0 only.
        if (skill.GetSkillConfig().HitSFX.Count > hitIndex && !string.IsNullOrEmpty(skill.GetSkillConfig().HitSFX[hitIndex]))
        {
            SoundComponent soundComponent = source.GetComponent<SoundComponent>();
            soundComponent.soundId = skill.GetSkillConfig().HitSFX[hitIndex];
            soundComponent.commit();
        }
    }
    
    protected override void complete()
    {
       resetHero();
       
       SpasticityOrder spasticityOrder = CreateSpasticityAction();
       spasticityOrder.clear();
       spasticityOrder.skill = skill;
       setSpasticityDuration(spasticityOrder);
       source.AddOrder(spasticityOrder);
    }

    protected virtual void setSpasticityDuration(SpasticityOrder action)
    {
        action.duration = skill.GetSkillConfig().SpasticityTime;
    }
    
    protected virtual SpasticityOrder CreateSpasticityAction()
    {
        return source.GetOrder<SpasticityOrder>();
    }

    public override void Interrupt()
    {
        resetHero();
        base.Interrupt();
    }

    /// <summary>
    /// Puts the move skill rate back to 1 and the attack motion back to None, and decrements
    /// spasticity when the CastInterrupt bit was set.
    /// </summary>
    void resetHero()
    {
        moveComponent.skillRate -= skill.GetSkillConfig().SpeedRate;
        moveComponent.skillRate = 1;
        statusComponent.attackMotion = MotionState.None;
        if ((skill.GetSkillConfig().CastInterrupt & 1) > 0)
        {
            statusComponent.spasticity--;    
        }
    }
}
