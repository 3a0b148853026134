using UnityEngine;

/// <summary>
/// The hero model shown in the lobby and on the result screen: which hero and weapon skin, how it
/// is turned, the motion it plays, and the streamers of a win.
/// </summary>
public class UIRoleData : IData
{
    public const string CAI_DAI = "cai-dai";

    public int roleId;
    public int weaponRes;
    public Vector3 localEulerAngles;
    public MotionState motion;

    public void CreateCaiDai()
    {
        changeProperty(CAI_DAI);
    }

    public void UpdateWeaponSkin(int res)
    {
        weaponRes = res;
    }
}
