// Stand-in for WeChat's native sign-in on this player. There is no WeChat here: the signed-in account
// is the one the setting WUZILIANZHU_WECHAT_ACCOUNT names ("id:name" or "id:name:friendId,friendId").
// Without the setting, sign-in fails.
using System;
using System.Collections.Generic;
using System.Linq;
using WuZiLianZhu;

/// <summary>
/// Each call reads the setting afresh and splits it on at most two colons. Login and AccountInfo
/// give the same result, and FriendList drops empty ids, so "7:Ann:" signs in with no friends.
/// </summary>
public class NORDETIAWechatNative : NORDETIAWechatGameObject
{
    public const string Setting = "WUZILIANZHU_WECHAT_ACCOUNT";

    static string[] account()
    {
        string value = Environment.GetEnvironmentVariable(Setting);
        string[] parts = string.IsNullOrEmpty(value) ? new string[0] : value.Split(new[] { ':' }, 3);
        return parts.Length < 2 ? null : parts;
    }

    static WechatWrapper.WechatAccountInfoResult accountResult()
    {
        string[] parts = account();
        WechatWrapper.WechatAccountInfoResult result = new WechatWrapper.WechatAccountInfoResult();
        result.IsSuccess = parts != null;
        if (parts == null)
        {
            result.strErr = "no WeChat account is set (" + Setting + ")";
            return result;
        }
        result.Id = parts[0];
        result.Name = parts[1];
        result.AvatarUrl = string.Empty;
        return result;
    }

    public override void Init(SNSInitDone cb)
    {
        if (cb != null)
        {
            cb();
        }
    }

    public override void Login(SNSDelegate<ISNSResult> cb)
    {
        if (cb != null)
        {
            cb(accountResult());
        }
    }

    public override void AccountInfo(SNSDelegate<ISNSAccountInfo> cb)
    {
        if (cb != null)
        {
            cb(accountResult());
        }
    }

    public override void FriendList(SNSDelegate<ISNSFriends> cb)
    {
        string[] parts = account();
        WechatWrapper.WechatFriendsResult result = new WechatWrapper.WechatFriendsResult();
        result.IsSuccess = parts != null;
        result.lstFriendsId = parts != null && parts.Length == 3 ? parts[2].Split(',').Where(id => id.Length > 0).ToList() : new List<string>();
        result.totalFriendsCount = (uint)result.lstFriendsId.Count;
        if (cb != null)
        {
            cb(result);
        }
    }
}
