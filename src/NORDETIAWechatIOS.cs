/*
 * Drives WeChat login on iOS through a native plugin. Init passes the configured app ID to the
 * native side and then invokes the callback. Login stores the callback and calls the native Login.
 * AuthDone receives the authorization code, stores it in the settings and sends a GET request to
 * exchange it for a token. getTokenDone then reads the reply and reports success, or the exception
 * message, to the stored login callback.
 */
using LoggerManager;
using static NORDETIAGameKit.NORDETIATools;
using System;
using System.Runtime.InteropServices;
using UnityEngine;
using WuZiLianZhu;

/// <summary>
/// 微信在IOS平台下的实现
/// </summary>
public class NORDETIAWechatIOS : NORDETIAWechatGameObject
{
    private const string GetTokenAPIURL = "https://api.weixin.qq.com/sns/oauth2/access_token";

    /// <summary>
    /// Holds the callback from the most recent Login call until the token reply arrives; an earlier
    /// pending callback is overwritten.
    /// </summary>
    private SNSDelegate<ISNSResult> _cbLogin;

    #region iOS方法
    /// <summary>
    /// Native functions linked into the iOS binary itself, which is why the library name is
    /// __Internal.
    /// </summary>
    [DllImport("__Internal", EntryPoint = "NORDETIAWechatIOSInit")]
    private static extern bool NORDETIAWechatIOSInit(string appId);

    [DllImport("__Internal", EntryPoint = "Login")]
    private static extern bool Login();
    #endregion

    #region implement abstract method of NORDETIAWechatGameObject
    public override void Init(SNSInitDone cb)
    {
        // The native bool result is ignored, so the callback runs even if native init reports
        // failure.
        NORDETIAWechatIOSInit(NORDETIAWechatSettings.AppID);
        if (cb != null)
        {
            cb();
        }
    }

    public override void Login(SNSDelegate<ISNSResult> cb)
    {
        _cbLogin = cb;
        Login();
    }

    public override void AccountInfo(SNSDelegate<ISNSAccountInfo> cb)
    {
    }

    public override void FriendList(SNSDelegate<ISNSFriends> cb)
    {
    }
    #endregion

    /// <summary>
    /// 微信授权完成,调用此函数,得到授权码code
    /// </summary>
    /// <param name="jsonCode"></param>
    public void AuthDone(string jsonCode)
    {
        UnityEngine.Debug.Log("AuthDone");

        // The code is stored in the settings before the exchange starts, so it is kept even if the
        // token request fails.
        NORDETIAWechatSettings.AccessCode = jsonCode;
        getToken(jsonCode);
    }

    /// <summary>
    /// 通过授权码,换取token
    /// </summary>
    /// <param name="code"></param>
    private void getToken(string code)
    {
        string appID = NORDETIAWechatSettings.AppID;
        string secret = NORDETIAWechatSettings.AppSecret;

        // The query carries appid, secret, code and grant_type=authorization_code, the parameters
        // of the OAuth2 code-for-token exchange.
        string newurl = "https://api.weixin.qq.com/sns/oauth2/access_token?appid=" + appID +
                        "&secret=" + secret + "&code=" + code + "&grant_type=authorization_code";
        // The response body is handed to getTokenDone.
        TALVOZORestfulApiManager.sharedRestfulApiManager().CallGetApi(newurl, getTokenDone, null);
    }

    private void getTokenDone(string jsonStr)
    {
        // Any exception while reading the reply, such as a non-string value under a string key or
        // a non-numeric expires_in, is logged and reported as a failed login.
        try
        {
            var json = MiniJsonExtensions.hashtableFromJson(jsonStr);
            var accesstoken = (string)json["access_token"];
            int expiresin = Convert.ToInt32(json["expires_in"]);
            var refreshtoken = (string)json["refresh_token"];
            var scope = (string)json["scope"];
            // 非openid
            var unionid = (string)json["unionid"];
        }
        catch (Exception e)
        {
            UnityEngine.Debug.LogError(e);
            if (_cbLogin != null)
            {
                _cbLogin(new WechatWrapper.WechatAccountInfoResult { IsSuccess = false, strErr = e.Message });
            }
            // Returning here keeps a failed reply from also reaching the success callback below.
            return;
        }
        if (_cbLogin != null)
        {
            // Success is reported once every field has been read without an exception.
            _cbLogin(new WechatWrapper.WechatAccountInfoResult { IsSuccess = true });
        }
    }
}
