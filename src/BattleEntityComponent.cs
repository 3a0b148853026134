using System;
using System.Collections.Generic;
using System.Linq;
using UnityEngine;

/// <summary>
/// The entities of a battle: its fighters, its crates, its power-up spawns and the items that lie
/// on the ground to be picked up.
/// </summary>
public class BattleEntityComponent : IData, IComp
{
    public List<BattleEntity> players = new List<BattleEntity>();
    public List<BoxEntity> boxes = new List<BoxEntity>();
    public List<PropSpawn> props = new List<PropSpawn>();
    public List<PickItemEntity> pickItems = new List<PickItemEntity>();

    public void AddBox(BoxEntity box)
    {
        boxes.Add(box);
    }

    /// <summary>
    /// The living fighters and crates that pass the filter.
    /// </summary>
    public List<BaseEntity> FindAll(Func<BaseEntity, bool> filter)
    {
        return players.Cast<BaseEntity>().Concat(boxes)
            .Where(e => !e.GetComponent<CurrentAttributeComponent>().IsDead && filter(e)).ToList();
    }

    /// <summary>
    /// No fighter killed more.
    /// </summary>
    public bool IsMVP(BattleEntity player)
    {
        int kills = player.GetComponent<CurrentAttributeComponent>().killCount;
        return kills > 0 && players.TrueForAll(p => p.GetComponent<CurrentAttributeComponent>().killCount <= kills);
    }

    public BaseEntity GetClosestEntity(BaseEntity source, Func<BaseEntity, bool> filter)
    {
        Vector3 pos = source.GetComponent<MoveComponent>().pos;
        return FindAll(e => e != source && filter(e))
            .OrderBy(e => Vector3.Distance(pos, e.GetComponent<MoveComponent>().pos)).FirstOrDefault();
    }

    public BaseEntity GetRandomEntity(BaseEntity source, Func<BaseEntity, bool> filter)
    {
        var found = FindAll(e => e != source && filter(e));
        return found.Count == 0 ? null : Utils.GetRandomInList(found);
    }
}
