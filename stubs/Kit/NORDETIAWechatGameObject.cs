// Stand-in for the maker's kit WeChat module: the base of each platform's WeChat sign-in (a component,
// so the native side can answer it by message).
using UnityEngine;
using WuZiLianZhu;

public abstract class NORDETIAWechatGameObject : MonoBehaviour, ISocailNetwork
{
    public abstract void Init(SNSInitDone cb);

    public abstract void Login(SNSDelegate<ISNSResult> cb);

    public abstract void AccountInfo(SNSDelegate<ISNSAccountInfo> cb);

    public abstract void FriendList(SNSDelegate<ISNSFriends> cb);
}
