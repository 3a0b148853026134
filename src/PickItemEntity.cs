/*
 * A pickable item entity that can move and scale. BePick marks it as taken and notifies listeners
 * with the picking entity, and BePicked reports that flag.
 */
using System;
using sc;

public class PickItemEntity : BaseEntity
{
    public const string BE_PICK = "be-pick";
    public ItemInfo itemInfo;
    private Boolean bePicked = false;

    public PickItemEntity()
    {
        AddComponent<MoveComponent>(new MoveComponent());
        AddComponent<ScaleCompent>(new ScaleCompent());
    }

    internal void BePick(BattleEntity roleEntity)
    {
        this.bePicked = true;
        changeProperty(PickItemEntity.BE_PICK, roleEntity);
    }

    internal bool BePicked()
    {
        return this.bePicked;
    }
}
