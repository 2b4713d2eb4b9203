using System.Collections.Generic;
using UnityEngine;
using static TTPGameKit.TTPTools;

using WuZiLianZhu;

/// <summary>
/// A way in from the login screen. Each subclass signs in (as a guest, with Weibo or with WeChat), then
/// logs in to the game server and enters the map: online, or offline with the data saved on this
/// device when the server cannot be reached.
/// </summary>
public class LoginBase
{
    protected LoginSceneController _controller;

    SNSPlatform _bindingPlatform;
    commonCallback _cbBindingDone;

    /// <summary>
    /// The Weibo id stored on this device before this sign-in, set by the returning Weibo login.
    /// </summary>
    protected string _oldWeiboId;

    public LoginBase(LoginSceneController controller)
    {
        _controller = controller;
    }

    public virtual void Login()
    {
    }

    protected void login(SNSPlatform platform, string bindingId, string name, int avatarType, string avatarData, List<string> lstFriends)
    {
        UIWaitingMask.Intance().Show();
        TALVOZOServer.SharedServer().LoginToTALVOZOServer(platform, bindingId, name, avatarType, avatarData, lstFriends,
            SystemInfo.deviceUniqueIdentifier, SystemInfo.deviceName, cbLoginDone, loginError);
    }

    protected virtual void cbLoginDone(LoginToTALVOZOServerResult result)
    {
    }

    /// <summary>
    /// The server could not be reached: after the common handling (offline mode) the game goes on
    /// with the local data.
    /// </summary>
    void loginError(TALVOZORestfulApiErrorType errorType, int code, string url = "", string data = "", commonCallbackString cb = null, HTTPType httpType = HTTPType.Get)
    {
        TALVOZOServer.ErrorHandlerV3(errorType, code, url, data, cb, httpType);
        loginFailed();
    }

    protected virtual void loginFailed()
    {
        enterGameOffline();
    }

    /// <summary>
    /// A returning player's data on this device is newer than the server's when the same account signs
    /// in again, so it is sent to the server; another account's sign-in takes that account's data
    /// from the server.
    /// </summary>
    protected void snsLoingDone(LoginToTALVOZOServerResult result, SNSPlatform platform)
    {
        if (!result.IsSuccess)
        {
            enterGameOffline();
            return;
        }

        GameDataManager dataManager = GameDataManager.Instance();
        dataManager.SocialData.SetTalvozoFriends(result.LstFriends);

        UserInfo userInfo = dataManager.AccountData.GetUserInfo();
        if (platform == SNSPlatform.SinaWeibo && userInfo.BindingId != _oldWeiboId)
        {
            dataManager.SetDataByLoginResult(result);
        }
        else
        {
            dataManager.AccountData.SetUserId(result.UserId);
            setPlayerInfo();
            TALVOZOServer.SharedServer().SyncToServer(dataManager.GetSyncToServerData(), null);
        }

        enterGameOnline();
    }

    /// <summary>
    /// Binds the guest account to the social account just signed in: the guest logs in and sends its
    /// data, then the server binds. When the server already holds data for that social account, the
    /// player chooses which data to keep. Then cbDone runs.
    /// </summary>
    protected void bindingSNS(SNSPlatform platform, commonCallback cbDone)
    {
        _bindingPlatform = platform;
        _cbBindingDone = cbDone;
        UserInfo guest = GameDataManager.Instance().AccountData.GetUserInfo();
        TALVOZOServer.SharedServer().LoginToTALVOZOServer(SNSPlatform.NoPlatform, guest.BindingId, guest.Name, (int)guest.AvatarType, guest.AvatarData, null,
            SystemInfo.deviceUniqueIdentifier, SystemInfo.deviceName, cbGuestLoginDone, bindingError);
    }

    void cbGuestLoginDone(LoginToTALVOZOServerResult result)
    {
        GameDataManager.Instance().AccountData.SetUserId(result.UserId);
        setPlayerInfo();
        TALVOZOServer.SharedServer().SyncToServer(GameDataManager.Instance().GetSyncToServerData(), cbGuestDataSent);
    }

    void cbGuestDataSent(IRestfulResult result)
    {
        SocialData socialData = GameDataManager.Instance().SocialData;
        TALVOZOServer.SharedServer().BindingSNS(_bindingPlatform, socialData.GetId(), socialData.GetName(), (int)AvatarType.HTTP, socialData.GetAvatarUrl(), cbBindingSNSDone);
    }

    void cbBindingSNSDone(BindingSNSResult result)
    {
        if (result.Code == 1)
        {
            _cbBindingDone();
        }
        else if (result.Code == 2)
        {
            SocialData socialData = GameDataManager.Instance().SocialData;
            UserInfo snsUser = new UserInfo();
            snsUser.Platform = _bindingPlatform;
            snsUser.AvatarType = AvatarType.HTTP;
            snsUser.AvatarData = socialData.GetAvatarUrl();
            snsUser.Name = socialData.GetName();
            snsUser.StarCount = result.Star;
            snsUser.RainbowCount = result.Rainbow;
            snsUser.WingCount = result.Wing;

            UIWaitingMask.Intance().Hide();
            UILoading.sharedIntance().Hide();
            _controller.ShowDataChooseDialog("选择游戏数据", "该账号已有游戏数据，请选择要保留的数据",
                GameDataManager.Instance().AccountData.GetUserInfo(), snsUser, chooseLocalData, chooseServerData);
        }
        else
        {
            bindingError();
        }
    }

    // Mode 1 keeps this device's data, mode 2 the social account's data on the server.
    void chooseLocalData()
    {
        setCoverData(1);
    }

    void chooseServerData()
    {
        setCoverData(2);
    }

    void setCoverData(int coverData)
    {
        SocialData socialData = GameDataManager.Instance().SocialData;
        TALVOZOServer.SharedServer().SetCoverData(_bindingPlatform, socialData.GetId(), socialData.GetName(), coverData, cbSetCoverDataDone);
    }

    void cbSetCoverDataDone(BasicData result)
    {
        if (result.IsSuccess)
        {
            _cbBindingDone();
        }
        else
        {
            bindingError();
        }
    }

    void bindingError(TALVOZORestfulApiErrorType errorType = TALVOZORestfulApiErrorType.InternalError, int code = 0, string url = "", string data = "", commonCallbackString cb = null, HTTPType httpType = HTTPType.Get)
    {
        UIWaitingMask.Intance().Hide();
        UILoading.sharedIntance().Hide();
        NetWorkErrorHandler.SharedInstance().ShowDialog(LocalTextManager.SharedTextManager().GetText(604), "Binding Error: " + _bindingPlatform);
    }

    /// <summary>
    /// The server sync sends the player info: it takes the account's player (id, name, avatar) as
    /// this login left it.
    /// </summary>
    void setPlayerInfo()
    {
        GameDataManager dataManager = GameDataManager.Instance();
        dataManager.PlayerInfoData.Init(dataManager.AccountData.GetUserInfo(), null);
    }

    protected void enterGameOnline()
    {
        setPlayerInfo();
        GameDataManager.Instance().OptionData.SetNetworkMode(NetworkMode.Online);
        UIWaitingMask.Intance().Hide();
        _controller.EnterGame();
    }

    protected void enterGameOffline()
    {
        setPlayerInfo();
        GameDataManager.Instance().OptionData.SetNetworkMode(NetworkMode.Offline);
        UIWaitingMask.Intance().Hide();
        _controller.EnterGame();
    }

    /// <summary>
    /// The stored social token time holds the expiry as DateTime ticks; 0 or an unreadable value
    /// counts as expired.
    /// </summary>
    protected bool isExpire(string strSocialTokenTime)
    {
        long expireTicks;
        return !long.TryParse(strSocialTokenTime, out expireTicks) || expireTicks <= System.DateTime.Now.Ticks;
    }
}
