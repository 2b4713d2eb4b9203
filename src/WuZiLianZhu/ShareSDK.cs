/*
 * Declares the social-network contract: each of ISocailNetwork's Init, Login, AccountInfo and
 * FriendList takes a callback. Results come back as ISNSResult or one of its two extensions, for
 * account data and friend ids. SNSDelegate<T> is constrained to ISNSResult, so every callback can
 * read IsSuccess and strErr first.
 */
using System.Collections.Generic;
using System.Security.Cryptography;
using UnityEngine;
namespace WuZiLianZhu
{
    #region define delegate. ISNSResult should group by interface implement

    /// <summary>
    /// pass result to caller.
    /// </summary>
    public delegate void SNSDelegate<T>(T result)where T:ISNSResult;
    public delegate void SNSInitDone();
    #endregion

    #region enum platform
    public enum SNSPlatform 
    {
        LocalTest = -1,
        NoPlatform=0,
        Facebook = 1,
        SinaWeibo = 2,
        Wechat = 3
    }

    #endregion

    /// <summary>
    /// 在ISNSResult的基础上建立ISNSFriends,ISNSAccountInfo更符合实际需要
    /// 因为具体到接口实现类，每个都需要ISNSResult的返回,登录会实现ISNSResult
    /// ISNSAccountInfo, ISNSFriends的其中之一
    /// </summary>
    #region define result interface
    public interface ISNSResult
    {
        bool IsSuccess { get; }
        string strErr { get; }
    }

    public interface ISNSAccountInfo : ISNSResult
    {
        string Id { get; }
        string Name { get; }
        string AvatarUrl { get; }
    }

    public interface ISNSFriends : ISNSResult
    {
        /// <summary>
        /// totalFriendsCount is reported separately and need not equal the list's count;
        /// WeiboWrapper fills it from total_number.
        /// </summary>
        List<string> lstFriendsId { get; }
        uint totalFriendsCount { get; }
    }

    #endregion

    #region define ISocialNetwork interface
    public interface ISocailNetwork
    {
        //FB, WB, WX的实现
        void Init(SNSInitDone cb);
        /// <summary>
        /// 登录回调含弹网页授权页和token获得登录入口
        /// </summary>
        void Login(SNSDelegate<ISNSResult> cb);
        /// <summary>
        /// 根据登录后的账户获得其账户头像和微信昵称
        /// </summary>
        void AccountInfo(SNSDelegate<ISNSAccountInfo> cb);
        /// <summary>
        /// 获得账户相关的SNS好友ID
        /// </summary>
        void FriendList(SNSDelegate<ISNSFriends> cb);
    }
    #endregion
}
