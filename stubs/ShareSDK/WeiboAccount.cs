// Stand-in for the Sina Weibo account behind the ShareSDK and Android stand-ins: the setting
// WUZILIANZHU_WEIBO_ACCOUNT names it as "id:name" or "id:name:friendId,friendId" (ids are numbers).
using System;
using System.Collections.Generic;
using System.Linq;

namespace cn.sharesdk.unity3d
{
    public class WeiboAccount
    {
        public const string Setting = "WUZILIANZHU_WEIBO_ACCOUNT";

        public string Id;
        public string Name;
        public List<string> FriendIds = new List<string>();

        public static WeiboAccount FromSetting()
        {
            string value = Environment.GetEnvironmentVariable(Setting);
            string[] parts = string.IsNullOrEmpty(value) ? new string[0] : value.Split(new[] { ':' }, 3);
            if (parts.Length < 2)
            {
                return null;
            }
            WeiboAccount account = new WeiboAccount { Id = parts[0], Name = parts[1] };
            if (parts.Length == 3)
            {
                account.FriendIds = parts[2].Split(',').Where(id => id.Length > 0).ToList();
            }
            return account;
        }

        // The friend list as the Weibo API answers it: {"ids":[...],"total_number":n}.
        public string FriendsJson()
        {
            return "{\"ids\":[" + string.Join(",", FriendIds) + "],\"total_number\":" + FriendIds.Count + "}";
        }
    }
}
