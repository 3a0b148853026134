using System;
using System.Collections.Generic;
using BehaviorTree;
using UnityEngine;

/// <summary>
/// A fighter of a battle: the player, a computer enemy, a mate or the boss. Each frame its AI
/// chooses what to do, its skills cool down, the first of its orders (the steps of the skill it
/// casts) runs, its instant actions run and it moves. Orders are kept in a cache, one of each type,
/// and reused; a skill used while a cast runs waits in the cache order for the cast to end.
/// </summary>
public class BattleEntity : BaseEntity, UpdateAble
{
    public const string PLAY_FX = "play-fx";

    public BattleData battleData;
    public RoleConfig roleConfig;
    public AIConfig aIConfig;
    public RoleMotionAction roleMotionAction;
    public BTAction behaviorTree;
    public AIEntityWorkingData workingData;
    // What the player took from the battle, given on its result screen.
    public List<ItemInfo> drops = new List<ItemInfo>();

    private List<SkillOrder> orders = new List<SkillOrder>();
    private List<SkillOrder> actions = new List<SkillOrder>();
    private Dictionary<Type, SkillOrder> orderCache = new Dictionary<Type, SkillOrder>();
    private SkillInfo cacheSkill;

    public BattleEntity(BattleData battleData)
    {
        this.battleData = battleData;
        unique = "entity" + (++_unique);
        var move = new MoveComponent();
        AddComponent(move);
        AddComponent(new AttributeComponent());
        AddComponent(new SkillComponent());
        AddComponent(new CurrentAttributeComponent());
        AddComponent(new CampElementComponent());
        AddComponent(new RoleStatusComponent());
        AddComponent(new SoundComponent());
        AddComponent(new MotionComponent());
        AddComponent(new HeroModelComponent(move));
        AddComponent(new PropComponent());
        AddComponent(new DamageStatisticSelementComponent());
    }

    public T GetOrder<T>() where T : SkillOrder
    {
        SkillOrder order;
        if (!orderCache.TryGetValue(typeof(T), out order))
        {
            order = (SkillOrder)Activator.CreateInstance(typeof(T), battleData, this);
            orderCache.Add(typeof(T), order);
        }
        return (T)order;
    }

    public void AddOrder(SkillOrder order)
    {
        orders.Add(order);
    }

    public SkillOrder GetCurrentOrder()
    {
        return orders.Count > 0 ? orders[0] : null;
    }

    public void AddToCacheOrder(SkillInfo skill)
    {
        cacheSkill = skill;
    }

    public SkillInfo GetCacheOrder()
    {
        return cacheSkill;
    }

    public void AddAction(SkillOrder action)
    {
        actions.Add(action);
    }

    /// <summary>
    /// Interrupts the running orders and forgets the waiting ones.
    /// </summary>
    public override void CleanAction()
    {
        foreach (var order in orders.ToArray())
        {
            if (order.isStart && !order.isComplete)
            {
                order.Interrupt();
            }
        }
        orders.Clear();
        cacheSkill = null;
    }

    public void PlayerSkillFollowFx(string fx, float time, SkillInfo skill)
    {
        changeProperty(PLAY_FX, fx, time);
    }

    public void LinkTwoPosFx(string fx, Vector3 from, Vector3 to, float time)
    {
        changeProperty(PLAY_FX, fx, time, from, to);
    }

    public void PlayerPosFx(string fx, Vector3 direction, Vector3 pos, float time)
    {
        changeProperty(PLAY_FX, fx, time, pos, direction);
    }

    public bool IsDead
    {
        get { return GetComponent<CurrentAttributeComponent>().IsDead; }
    }

    public void frameUpdate(float delta)
    {
        if (behaviorTree != null)
        {
            workingData.fsm.Update(delta);
        }
        if (IsDead)
        {
            return;
        }
        if (behaviorTree != null)
        {
            behaviorTree.Update(workingData, delta);
        }
        foreach (var skill in GetComponent<SkillComponent>().skills)
        {
            skill.frameUpdate(delta);
        }
        var order = GetCurrentOrder();
        if (order != null)
        {
            order.frameUpdate(delta);
            if (order.isComplete)
            {
                orders.Remove(order);
            }
        }
        foreach (var action in actions.ToArray())
        {
            action.frameUpdate(delta);
            if (action.isComplete)
            {
                actions.Remove(action);
            }
        }
        if (roleMotionAction != null)
        {
            roleMotionAction.frameUpdate(delta);
        }
    }

    public void secondUpdate()
    {
    }

    /// <summary>
    /// Back on its feet with full hp, its AI starting anew; its ranking waits for the end of the
    /// battle again.
    /// </summary>
    public void revive(BattleData battleData)
    {
        var current = GetComponent<CurrentAttributeComponent>();
        current.hp = GetComponent<AttributeComponent>().maxHpValue;
        current.commit();
        battleData.Ranking = 0;
        if (workingData != null)
        {
            workingData.fsm.ChangeState(StateType.Enter);
        }
    }
}
