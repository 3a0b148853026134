/// <summary>
/// WeaponSkinInfo.state values: 0 locked, 1 owned, 2 in use.
/// </summary>
public static class WeaponSkinState
{
    public const int Purchasing = 1;
}
