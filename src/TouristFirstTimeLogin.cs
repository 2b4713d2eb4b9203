using UnityEngine;

using WuZiLianZhu;

/// <summary>
/// A guest's first start: the server makes (or finds) the account of this device, the player names
/// it in the new-user dialog, and the game starts. Without the server the player is named on this
/// device only and the game starts offline.
/// </summary>
public class TouristFirstTimeLogin : LoginBase
{
    string _userId = string.Empty;
    bool _isOnline;

    public TouristFirstTimeLogin(LoginSceneController controller)
        : base(controller)
    {
    }

    public override void Login()
    {
        login(SNSPlatform.NoPlatform, SystemInfo.deviceUniqueIdentifier, SystemInfo.deviceName, (int)AvatarType.Local, string.Empty, null);
    }

    protected override void cbLoginDone(LoginToTALVOZOServerResult result)
    {
        if (!result.IsSuccess)
        {
            loginFailed();
            return;
        }
        _isOnline = true;
        _userId = result.UserId;
        GameDataManager.Instance().SetDataByLoginResult(result);

        // A device that had an account before (the game was installed again) keeps its player.
        if (!result.IsNewUser)
        {
            setUserInfo(result.UserName, result.AvatarData);
            return;
        }
        _controller.ShowCreateUserDialog(_userId, setUserInfo);
    }

    protected override void loginFailed()
    {
        _controller.ShowCreateUserDialog(_userId, setUserInfo);
    }

    void setUserInfo(string name, string avatarData)
    {
        UserInfo userInfo = new UserInfo();
        userInfo.Id = _userId;
        userInfo.Name = name;
        userInfo.AvatarType = AvatarType.Local;
        userInfo.AvatarData = avatarData;
        userInfo.Platform = SNSPlatform.NoPlatform;
        userInfo.BindingId = SystemInfo.deviceUniqueIdentifier;
        userInfo.CrtSkin = TALVOZODefine.KeyCurrentSkinDefault;
        GameDataManager.Instance().AccountData.SetUserInfo(userInfo);

        if (_isOnline)
        {
            TALVOZOServer.SharedServer().SetAccountInfo(name, avatarData, (int)AvatarType.Local, cbSetAccountInfoDone);
        }
        else
        {
            enterGameOffline();
        }
    }

    void cbSetAccountInfoDone(IRestfulResult result)
    {
        enterGameOnline();
    }
}
