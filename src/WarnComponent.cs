/*
 * Tracks the warning casts attached to an entity, with add and remove variants that either raise
 * ADD_CAST or REMOVE_CAST or stay silent. Each frame it advances only the casts whose
 * ProjectileType is 2. It answers range queries by testing each cast in list order.
 */
using System.Collections.Generic;
using UnityEngine;

public class WarnComponent : IData, IComp,UpdateAble
{
    public const string ADD_CAST = "add-cast";
    public const string REMOVE_CAST = "remove-cast";
    public List<WarnEntity> casts = new List<WarnEntity>();
    public WarnComponent()
    {

    }

    public virtual void addCast(WarnEntity cast)
    {
        this.casts.Add(cast);
        changeProperty(ADD_CAST, cast);
    }

    public virtual void addCastNoProperty(WarnEntity cast)
    {
        this.casts.Add(cast);
    }

    /// <summary>
    /// REMOVE_CAST is raised even when the cast was not in the list.
    /// </summary>
    public virtual void removeCast(WarnEntity cast)
    {
        this.casts.Remove(cast);
        changeProperty(REMOVE_CAST, cast);
    }

    public virtual void removeCastNoProperty(WarnEntity cast)
    {
        this.casts.Remove(cast);
    }

    public void frameUpdate(float delta)
    {
        // Count is read on each pass, so casts added during the update are also visited.
        for (var i = 0; i < this.casts.Count; i++)
        {
            
            if(this.casts[i].config.ProjectileType == 2)
            {
                this.casts[i].frameUpdate(delta);
            }
            
        }
    }

    public void secondUpdate()
    {
        
    }

    public bool isInSkillRange(MoveComponent moveComponent)
    {
        var length = casts.Count;
        for (var i = 0; i < length; i++)
        {
            if (casts[i].IsInRange(moveComponent))
            {
                return true;
            }
        }
        return false;
    }

    public bool isNotInSkillRange(MoveComponent moveComponent)
    {
        return !this.isInSkillRange(moveComponent);
    }

    /// <summary>
    /// Returns the first cast, in insertion order, whose range contains the position, or null when
    /// none does.
    /// </summary>
    internal BaseEntity GetSkillRange(MoveComponent moveComponent)
    {
        var length = casts.Count;
        for (var i = 0; i < length; i++)
        {
            if (casts[i].IsInRange(moveComponent))
            {
                return casts[i];
            }
        }
        return null;
    }
}
