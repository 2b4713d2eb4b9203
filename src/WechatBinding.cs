using WuZiLianZhu;

/// <summary>
/// Binds the guest account to a WeChat account, as WeiboBinding does for Weibo.
/// </summary>
public class WechatBinding : WechatFirstTimeLogin
{
    public WechatBinding(LoginSceneController controller)
        : base(controller)
    {
    }

    protected override void wechatLoginDone()
    {
        bindingSNS(SNSPlatform.Wechat, loginToTalvozoServer);
    }
}
