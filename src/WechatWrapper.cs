/*
 * Lazily creates one shared wrapper and passes each sign-in, account and friend-list request, with
 * the caller's callback, straight to NORDETIAWechat's shared instance, so every answer comes back
 * through that callback. The wrapper keeps no state of its own besides the instance. Its two
 * nested classes are plain carriers for account details and friend lists.
 */
using System.Collections.Generic;
using WuZiLianZhu;

/// <summary>
/// The WeChat counterpart of WeiboWrapper: the game's sign-in calls go to this platform's WeChat module
/// (NORDETIAWechat), which answers each through the callback it is given.
/// </summary>
public class WechatWrapper : ISocailNetwork
{
    /// <summary>
    /// Created on the first Instance() call and kept for the rest of the run; nothing here resets
    /// it.
    /// </summary>
    static WechatWrapper mInst = null;

    public static WechatWrapper Instance()
    {
        if (mInst == null)
        {
            mInst = new WechatWrapper();
        }
        return mInst;
    }

    public void Init(SNSInitDone cb)
    {
        NORDETIAWechat.sharedIntance().Init(cb);
    }

    /// <summary>
    /// Returns at once; the sign-in's outcome reaches the caller only through cb.
    /// </summary>
    public void Login(SNSDelegate<ISNSResult> cb)
    {
        NORDETIAWechat.sharedIntance().Login(cb);
    }

    public void AccountInfo(SNSDelegate<ISNSAccountInfo> cb)
    {
        NORDETIAWechat.sharedIntance().AccountInfo(cb);
    }

    public void FriendList(SNSDelegate<ISNSFriends> cb)
    {
        NORDETIAWechat.sharedIntance().FriendList(cb);
    }

    public class WechatAccountInfoResult : ISNSAccountInfo
    {
        public bool IsSuccess { get; set; }
        public string strErr { get; set; }
        public string Id { get; set; }
        public string Name { get; set; }
        public string AvatarUrl { get; set; }
    }

    public class WechatFriendsResult : ISNSFriends
    {
        public bool IsSuccess { get; set; }
        public string strErr { get; set; }
        /// <summary>
        /// Holds ids only; totalFriendsCount is set separately, so it need not equal this list's
        /// Count.
        /// </summary>
        public List<string> lstFriendsId { get; set; }
        public uint totalFriendsCount { get; set; }
    }
}
