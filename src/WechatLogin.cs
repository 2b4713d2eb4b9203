using WuZiLianZhu;

/// <summary>
/// WeChat sign-in for a device that already has a stored WeChat user; the server's answer goes
/// through the handler for returning social logins.
/// </summary>
public class WechatLogin : WechatFirstTimeLogin
{
    public WechatLogin(LoginSceneController controller)
        : base(controller)
    {
    }

    protected override void cbLoginDone(LoginToTALVOZOServerResult result)
    {
        snsLoingDone(result, SNSPlatform.Wechat);
    }
}
