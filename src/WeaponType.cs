/// <summary>
/// A weapon's kind; WeaponType_Normal suits every career.
/// </summary>
public enum WeaponType
{
    WeaponType_Normal,
    Sword,
    Axe,
    Dagger,
    Arch,
    Wand,
    Boss,
}
