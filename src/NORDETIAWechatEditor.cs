/*
 * Implements the WeChat SNS overrides for the editor as empty bodies, so no call does anything or
 * invokes its callback.
 */
using WuZiLianZhu;

public class NORDETIAWechatEditor : NORDETIAWechatGameObject
{

    public override void Init(SNSInitDone cb)
    {
    }

    public override void Login(SNSDelegate<ISNSResult> cb)
    {
    }

    public override void AccountInfo(SNSDelegate<ISNSAccountInfo> cb)
    {
    }

    public override void FriendList(SNSDelegate<ISNSFriends> cb)
    {
    }

}
