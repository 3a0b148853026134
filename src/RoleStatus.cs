/// <summary>
/// RoleInfo.status values: 0 locked, 1 unlocked, 2 owned, 3 in use.
/// </summary>
public static class RoleStatus
{
    public const int Unlock = 1;
}
