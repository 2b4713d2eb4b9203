using System.Collections;
using System.Collections.Generic;
using UnityEngine;

namespace WuZiLianZhu
{
    /// <summary>
    /// The main player, saved in PlayerPrefs as {"player":{...}}, and the friends the last login gave.
    /// </summary>
    public class PlayerInfoData
    {
        private UserInfo _mainPlayer;
        private List<UserInfo> _lstFriends = new List<UserInfo>();

        public PlayerInfoData()
        { }

        /// <summary>
        /// With nothing saved the main player is a blank one, filled in by the first login.
        /// </summary>
        public PlayerInfoData InitFromPlayerPrefs()
        {
            string infoData = PlayerPrefs.GetString(TALVOZODefine.KeyPlayerInfoData, string.Empty);
            _mainPlayer = infoData == string.Empty ? new UserInfo() : HashtableToUserInfo((Hashtable)MiniJsonExtensions.hashtableFromJson(infoData)["player"]);
            return this;
        }

        public void Init(UserInfo userInfo, List<UserInfo> friends)
        {
            _lstFriends = friends;
            save(userInfo);
        }

        public UserInfo GetMainPlayerInfo()
        {
            return _mainPlayer;
        }

        public void SetPlayerName(string name)
        {
            _mainPlayer.Name = name;
            save(_mainPlayer);
        }

        public void SetPlayerAvatar(AvatarType type, string avatarData)
        {
            _mainPlayer.AvatarType = type;
            _mainPlayer.AvatarData = avatarData;
            save(_mainPlayer);
        }

        /// <summary>
        /// As AccountData.Reset: only the saved player is cleared.
        /// </summary>
        public void Reset()
        {
            PlayerPrefs.SetString(TALVOZODefine.KeyPlayerInfoData, string.Empty);
        }

        public static UserInfo HashtableToUserInfo(Hashtable ht)
        {
            UserInfo userInfo = new UserInfo();
            userInfo.SetByJson(ht.toJson());
            return userInfo;
        }

        private void save(UserInfo userInfo)
        {
            _mainPlayer = userInfo;
            PlayerPrefs.SetString(TALVOZODefine.KeyPlayerInfoData, "{\"player\":" + userInfo.ToJson() + "}");
        }
    }
}
