/*
 * Runs a full Weibo sign-in as a chain of callbacks: SDK init, authorisation, storing the token
 * and expiry, fetching the profile into SocialData, fetching friend ids, then sending a SinaWeibo
 * UserInfo built from that data to the game server via the base login. A failure in the
 * authorisation, profile or friends step goes to weiboLoginError. A successful server reply stores
 * the server's friends and account data before entering online; a failed one enters offline. The
 * virtual steps let WeiboLogin join the chain at a later point.
 */
using UnityEngine;
using System.Collections.Generic;
using TTPGameKit;
using static TTPGameKit.TTPTools;

using WuZiLianZhu;

public class WeiboFirstTimeLogin : LoginBase
{
    public WeiboFirstTimeLogin(LoginSceneController controller)
        : base(controller)
    {
    }

    public override void Login()
    {
        WeiboWrapper.Instance().Init(weiboAuth);
    }

    protected void weiboAuth()
    {
        WeiboWrapper.Instance().Login(cbWeiboAuthDone);
    }

    virtual protected void cbWeiboAuthDone(ISNSResult result)
    {
        // Precondition: result must be a WeiboResultBase, because the explicit cast throws for any
        // other ISNSResult.
        WeiboResultBase weiboResult = (WeiboResultBase)result;
        if (weiboResult.IsSuccess)
        {
            Debug.Log("cbWeiboAuthDone SetSocialToken//SetSocialTokenTime:" + weiboResult.ExpireTime);
            GameDataManager.Instance().AccountData.SetSocialToken(weiboResult.Token);
            GameDataManager.Instance().AccountData.SetSocialTokenTime(weiboResult.ExpireTime);

            getWeiboUserInfo();
        }
        else
        {
            // These callers pass -1 as the code, so the dialog body reads "Weibo Login Error: -1".
            weiboLoginError(TALVOZORestfulApiErrorType.HTTPError, -1);
        }
    }

    protected void getWeiboUserInfo()
    {
        WeiboWrapper.Instance().AccountInfo(cbWeiboUserInfoDone);
    }

    virtual protected void cbWeiboUserInfoDone(ISNSAccountInfo result)
    {
        if (result.IsSuccess)
        {
            GameDataManager.Instance().SocialData.SetId(result.Id);
            GameDataManager.Instance().SocialData.SetName(result.Name);
            GameDataManager.Instance().SocialData.SetAvatarUrl(result.AvatarUrl);

            // Friends are fetched only after the profile is stored, because loginToTalvozoServer
            // reads id, name and avatar from SocialData.
            WeiboWrapper.Instance().FriendList(cbFriendListDone);
        }
        else
        {
            weiboLoginError(TALVOZORestfulApiErrorType.HTTPError, -1);
        }
    }

    virtual protected void cbFriendListDone(ISNSFriends result)
    {
        if (result.IsSuccess)
        {
            GameDataManager.Instance().SocialData.SetSNSFriends(result.lstFriendsId);

            weiboLoginDone();
        }
        else
        {
            weiboLoginError(TALVOZORestfulApiErrorType.HTTPError, -1, "Weibo Getfriends Error: " + result.strErr);
        }
    }

    virtual protected void weiboLoginDone()
    {
        loginToTalvozoServer();
    }

    void loginToTalvozoServer()
    {
        UserInfo userInfo = GameDataManager.Instance().AccountData.GetUserInfo();
        // A new UserInfo is made only when none is stored. A stored one keeps its other fields,
        // with platform, binding id, name and avatar replaced by the Weibo profile.
        if (userInfo == null)
        {
            userInfo = new UserInfo();
        }

        userInfo.Platform = SNSPlatform.SinaWeibo;
        userInfo.BindingId = GameDataManager.Instance().SocialData.GetId();
        userInfo.Name = GameDataManager.Instance().SocialData.GetName();
        userInfo.AvatarType = AvatarType.HTTP;
        userInfo.AvatarData = GameDataManager.Instance().SocialData.GetAvatarUrl();

        // Saved before the server call, so the Weibo identity is stored even if the server login
        // then fails.
        GameDataManager.Instance().AccountData.SetUserInfo(userInfo);

        List<string> lstFriends = GameDataManager.Instance().SocialData.GetSNSFriends();
        login(userInfo.Platform, userInfo.BindingId, userInfo.Name, (int)userInfo.AvatarType, userInfo.AvatarData, lstFriends);
    }

    override protected void cbLoginDone(LoginToTALVOZOServerResult result)
    {
        if (result.IsSuccess)
        {
            GameDataManager.Instance().SocialData.SetTalvozoFriends(result.LstFriends);
            GameDataManager.Instance().SetDataByLoginResult(result);

            enterGameOnline();
        }
        else
        {
            enterGameOffline();
        }
    }

    // other
    protected void weiboLoginError(TALVOZORestfulApiErrorType errorType, int code, string url = "", string data = "", TTPGameKit.TTPTools.commonCallbackString cb = null, HTTPType httpType = HTTPType.Get)
    {
        Debug.LogError("Weibo Login Error: " + code);

        // Drops the stored token and its expiry on every failure. It then hides both the waiting
        // mask and the loading screen before showing the error dialog.
        GameDataManager.Instance().AccountData.SetSocialToken(string.Empty);
        GameDataManager.Instance().AccountData.SetSocialTokenTime(0);

        UIWaitingMask.Intance().Hide();
        UILoading.sharedIntance().Hide();

        string errDialogTitle = LocalTextManager.SharedTextManager().GetText(604);
        string errDialogBody = "Weibo Login Error: " + code;

        NetWorkErrorHandler.SharedInstance().ShowDialog(errDialogTitle, errDialogBody);
    }
}
