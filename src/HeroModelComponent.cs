using UnityEngine;

/// <summary>
/// What a fighter's model shows: the hero, its weapon and the weapon's skin. Shots leave from the
/// weapon's tip, at the fighter's edge ahead of it.
/// </summary>
public class HeroModelComponent : IData, IComp
{
    public RoleConfig roleConfig;
    public ItemConfig weaponConfig;
    public WeaponSkinInfo weaponSkinInfo;

    private MoveComponent moveComponent;

    public HeroModelComponent(MoveComponent moveComponent)
    {
        this.moveComponent = moveComponent;
    }

    public Vector3 bulletPos
    {
        get { return moveComponent.pos + moveComponent.forward * moveComponent.r; }
    }
}
