/// <summary>
/// Where a skill's effect is shown.
/// </summary>
public enum FXType
{
    FollowSource,
    BulletPos,
    LinkSourceBulletPosAndTarget,
}
