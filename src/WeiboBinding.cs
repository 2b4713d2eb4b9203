using WuZiLianZhu;

/// <summary>
/// Binds the guest account to a Weibo account: after the Weibo sign-in the server binds it (the player
/// chooses which data to keep when that Weibo account already has some), then the player logs in as
/// the Weibo user.
/// </summary>
public class WeiboBinding : WeiboFirstTimeLogin
{
    public WeiboBinding(LoginSceneController controller)
        : base(controller)
    {
    }

    protected override void weiboLoginDone()
    {
        bindingSNS(SNSPlatform.SinaWeibo, base.weiboLoginDone);
    }
}
