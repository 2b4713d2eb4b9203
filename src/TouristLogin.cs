using UnityEngine;

using WuZiLianZhu;

/// <summary>
/// A returning guest: the stored player logs in to the server with this device's id.
/// </summary>
public class TouristLogin : LoginBase
{
    public TouristLogin(LoginSceneController controller)
        : base(controller)
    {
    }

    public override void Login()
    {
        UserInfo userInfo = GameDataManager.Instance().AccountData.GetUserInfo();
        login(SNSPlatform.NoPlatform, userInfo.BindingId, userInfo.Name, (int)userInfo.AvatarType, userInfo.AvatarData, null);
    }

    protected override void cbLoginDone(LoginToTALVOZOServerResult result)
    {
        snsLoingDone(result, SNSPlatform.NoPlatform);
    }
}
