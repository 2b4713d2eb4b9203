/*
 * Resumes a returning Weibo account. After SDK init it checks the stored token's expiry. If the
 * token has expired it re-authorises through the inherited chain; otherwise it loads the stored
 * token into the wrapper and jumps straight to the profile fetch. The server reply goes to the
 * base snsLoingDone for SinaWeibo instead of the first-time handling.
 */
using UnityEngine;
using TTPGameKit;
using static TTPGameKit.TTPTools;

using WuZiLianZhu;

public class WeiboLogin : WeiboFirstTimeLogin
{
    public WeiboLogin(LoginSceneController controller)
        : base(controller)
    {
    }

    public override void Login()
    {
        WeiboWrapper.Instance().Init(checkIsTokenExpire);
    }

    void checkIsTokenExpire()
    {
        // get login info
        string strSocialTokenTime = GameDataManager.Instance().AccountData.GetSocialTokenTime();
        UserInfo userInfo = GameDataManager.Instance().AccountData.GetUserInfo();
        // Precondition: a stored user must exist, because BindingId is read without a null check.
        // The old id is captured before the profile fetch rewrites the stored user.
        _oldWeiboId = userInfo.BindingId;

        TTPLogger.Log("checkIsTokenExpire: " + strSocialTokenTime);

        // token
        if (isExpire(strSocialTokenTime))
        {
            TTPLogger.Log("Weibo Token Expire, Need Re Authorzie ");

            Debug.Log("checkIsTokenExpire weiboAuth");
            weiboAuth();
        }
        else
        {
            TTPLogger.Log("Weibo Token Not Expire, Get User Info User By Stored Token ");

            WeiboWrapper.Instance().Token = GameDataManager.Instance().AccountData.GetSocialToken();

            getWeiboUserInfo();
            TTPLogger.Log("checkIsTokenExpire getWeiboUserInfo");
        }
    }

    override protected void cbLoginDone(LoginToTALVOZOServerResult result)
    {
        snsLoingDone(result, SNSPlatform.SinaWeibo);
    }


}
