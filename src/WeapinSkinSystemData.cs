/*
 * State shared by the skin list and its cards: the weapon type the current role may use and the
 * default-skin entry.
 */
using UnityEngine;

public class WeapinSkinSystemData :IData
{
    public WeaponType defaultWeaponType;
    public WeaponSkinInfo defaultSkin;
}
