/*
 * Runs the WeChat chain as callbacks: Init's callback starts authorization, and each success
 * handler stores what it got in SocialData and starts the next call. A failure at any social step
 * ends the chain in wechatLoginError. The server step copies the social profile into the stored
 * user and calls the base login, whose result comes back to cbLoginDone.
 */
using UnityEngine;
using System.Collections.Generic;

using WuZiLianZhu;

/// <summary>
/// WeChat sign-in chain for a device that has no stored user, as the Weibo one: init, authorize, fetch
/// profile, fetch friends, then log in to the game server. Each step starts only from the previous
/// step's success callback.
/// </summary>
public class WechatFirstTimeLogin : LoginBase
{
    public WechatFirstTimeLogin(LoginSceneController controller)
        : base(controller)
    {
    }

    public override void Login()
    {
        WechatWrapper.Instance().Init(wechatAuth);
    }

    void wechatAuth()
    {
        WechatWrapper.Instance().Login(cbWechatAuthDone);
    }

    void cbWechatAuthDone(ISNSResult result)
    {
        if (result.IsSuccess)
        {
            WechatWrapper.Instance().AccountInfo(cbWechatUserInfoDone);
        }
        else
        {
            wechatLoginError(result.strErr);
        }
    }

    void cbWechatUserInfoDone(ISNSAccountInfo result)
    {
        if (result.IsSuccess)
        {
            // The profile's id, name and avatar URL are kept for the server login, which reads
            // them back from SocialData.
            GameDataManager.Instance().SocialData.SetId(result.Id);
            GameDataManager.Instance().SocialData.SetName(result.Name);
            GameDataManager.Instance().SocialData.SetAvatarUrl(result.AvatarUrl);
            WechatWrapper.Instance().FriendList(cbFriendListDone);
        }
        else
        {
            wechatLoginError(result.strErr);
        }
    }

    void cbFriendListDone(ISNSFriends result)
    {
        if (result.IsSuccess)
        {
            GameDataManager.Instance().SocialData.SetSNSFriends(result.lstFriendsId);
            wechatLoginDone();
        }
        else
        {
            wechatLoginError(result.strErr);
        }
    }

    /// <summary>
    /// Virtual so binding can run its own step between the social login and the server login.
    /// </summary>
    protected virtual void wechatLoginDone()
    {
        loginToTalvozoServer();
    }

    protected void loginToTalvozoServer()
    {
        // An existing user keeps its other fields; only platform, binding, name and avatar are
        // replaced by the WeChat profile, and the user is saved before the server call.
        UserInfo userInfo = GameDataManager.Instance().AccountData.GetUserInfo();
        if (userInfo == null)
        {
            userInfo = new UserInfo();
        }

        SocialData socialData = GameDataManager.Instance().SocialData;
        userInfo.Platform = SNSPlatform.Wechat;
        userInfo.BindingId = socialData.GetId();
        userInfo.Name = socialData.GetName();
        userInfo.AvatarType = AvatarType.HTTP;
        userInfo.AvatarData = socialData.GetAvatarUrl();
        GameDataManager.Instance().AccountData.SetUserInfo(userInfo);

        login(userInfo.Platform, userInfo.BindingId, userInfo.Name, (int)userInfo.AvatarType, userInfo.AvatarData, socialData.GetSNSFriends());
    }

    protected override void cbLoginDone(LoginToTALVOZOServerResult result)
    {
        if (result.IsSuccess)
        {
            GameDataManager.Instance().SocialData.SetTalvozoFriends(result.LstFriends);
            GameDataManager.Instance().SetDataByLoginResult(result);
            enterGameOnline();
        }
        else
        {
            // A failed server login still lets the player in, offline, with no error dialog.
            enterGameOffline();
        }
    }

    protected void wechatLoginError(string strErr)
    {
        Debug.LogError("Wechat Login Error: " + strErr);

        // Both waiting overlays are hidden before the error dialog opens.
        UIWaitingMask.Intance().Hide();
        UILoading.sharedIntance().Hide();

        // Text 604 is the title; the body shows the raw error.
        NetWorkErrorHandler.SharedInstance().ShowDialog(LocalTextManager.SharedTextManager().GetText(604), "Wechat Login Error: " + strErr);
    }
}
