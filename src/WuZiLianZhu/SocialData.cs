using System.Collections.Generic;
using UnityEngine;

namespace WuZiLianZhu
{
    /// <summary>
    /// The social account (Weibo or WeChat) signed in on this device: its id, name, avatar and friends'
    /// ids, kept in PlayerPrefs; and those friends the game server knows, from the last login.
    /// </summary>
    public class SocialData
    {
        private List<UserInfo> _lstTalvozoFriends = new List<UserInfo>();

        public string GetId()
        {
            return PlayerPrefs.GetString(TALVOZODefine.KeySocialId, string.Empty);
        }

        public void SetId(string id)
        {
            PlayerPrefs.SetString(TALVOZODefine.KeySocialId, id);
        }

        public string GetName()
        {
            return PlayerPrefs.GetString(TALVOZODefine.KeySocialName, string.Empty);
        }

        public void SetName(string name)
        {
            PlayerPrefs.SetString(TALVOZODefine.KeySocialName, name);
        }

        public string GetAvatarUrl()
        {
            return PlayerPrefs.GetString(TALVOZODefine.KeySocialAvatar, string.Empty);
        }

        public void SetAvatarUrl(string url)
        {
            PlayerPrefs.SetString(TALVOZODefine.KeySocialAvatar, url);
        }

        /// <summary>
        /// The ids are kept as one text, separated by ';'.
        /// </summary>
        public List<string> GetSNSFriends()
        {
            string friends = PlayerPrefs.GetString(TALVOZODefine.KeySocialFriends, string.Empty);
            return friends == string.Empty ? new List<string>() : new List<string>(friends.Split(';'));
        }

        public void SetSNSFriends(List<string> lstFriendsId)
        {
            PlayerPrefs.SetString(TALVOZODefine.KeySocialFriends, string.Join(";", lstFriendsId));
        }

        public void SetTalvozoFriends(List<UserInfo> lstFriends)
        {
            _lstTalvozoFriends = lstFriends;
        }
    }
}
