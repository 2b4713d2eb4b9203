/*
 * Holds the game's option settings in memory and keeps each one mirrored in Unity PlayerPrefs.
 * InitFromPlayerPrefs reads all five stored keys, using defaults when a key is absent, and returns
 * the same instance so it can be chained after construction. Each setter updates its field and
 * writes the key at once, so getters read only the cached field. Before InitFromPlayerPrefs runs,
 * every field keeps its C# default. RankInfo is a plain holder for a player's rankings.
 */
using UnityEngine;

namespace WuZiLianZhu
{
    /// <summary>
    /// 选项数据
    /// </summary>
    public class OptionData
    {
        private NetworkMode _networkMode;
        private TALVOZOGameOperationType _operationType;
        private LanguageType _languageType;
        private bool _musicSwitch;
        private bool _soundSwitch;

        public OptionData()
        { }

        /// <summary>
        /// The five loaders each read their own key, so their order does not change the result.
        /// </summary>
        public OptionData InitFromPlayerPrefs()
        {
            initNetworkMode();
            initOperationType();
            initLanguage();
            initMusic();
            initSound();
            return this;
        }

        private void initNetworkMode()
        {
            // A missing key gives 0. The stored int is cast directly, so a number outside the
            // enum's members still becomes a NetworkMode value.
            int iNetworkMode = PlayerPrefs.GetInt(TALVOZODefine.KeyNetworkMode, 0);
            _networkMode = (NetworkMode)iNetworkMode;
        }
        
        public NetworkMode GetNetworkMode()
        {
            return _networkMode;
        }

        public void SetNetworkMode(NetworkMode mode)
        {
            TTPLogger.Log("------------ SetNetworkMode:  " + mode.ToString() + "----------------------");
            _networkMode = mode;
            // The enum is stored as its int value, which is the same form initNetworkMode casts
            // back.
            PlayerPrefs.SetInt(TALVOZODefine.KeyNetworkMode, (int)_networkMode);
        }

        private void initOperationType()
        {
            int OperationType = PlayerPrefs.GetInt(TALVOZODefine.KeyGameOperationType, TALVOZODefine.DefaultGameOperationType);
            _operationType = (TALVOZOGameOperationType)OperationType;
        }

        public void SetOperationType(TALVOZOGameOperationType type)
        {
            _operationType = type;
            PlayerPrefs.SetInt(TALVOZODefine.KeyGameOperationType, (int)_operationType);
        }

        public TALVOZOGameOperationType GetOperationType()
        {
            return _operationType;
        }

        private void initLanguage()
        {
            _languageType = (LanguageType)PlayerPrefs.GetInt(TALVOZODefine.KeyLanguage, TALVOZODefine.DefaultLanguageValue);
        }

        public void SetLanguage(LanguageType type)
        {
            _languageType = type;
            PlayerPrefs.SetInt(TALVOZODefine.KeyLanguage, (int)type);
        }

        public LanguageType GetLanguageType()
        {
            return _languageType;
        }

        private void initMusic()
        {
            // Only a stored 1 means on. Any other number, such as 2, reads as off.
            _musicSwitch = PlayerPrefs.GetInt(TALVOZODefine.KeyMusicSwitch, TALVOZODefine.DefaultMusicSwitchValue) == 1;
        }

        public void SetMusicSwitch(bool isOpen)
        {
            _musicSwitch = isOpen;
            // The value is written as 1 or 0, which is the encoding initMusic expects.
            PlayerPrefs.SetInt(TALVOZODefine.KeyMusicSwitch, _musicSwitch ? 1 : 0);
        }

        public bool GetMusicSwitch()
        {
            return _musicSwitch;
        }

        private void initSound()
        {
            _soundSwitch = PlayerPrefs.GetInt(TALVOZODefine.KeySoundSwitch, TALVOZODefine.DefaultSoundSwitchValue) == 1;
        }

        public void SetSoundSwitch(bool isOpen)
        {
            _soundSwitch = isOpen;
            PlayerPrefs.SetInt(TALVOZODefine.KeySoundSwitch, _soundSwitch ? 1 : 0);
        }

        public bool GetSoundSwitch()
        {
            return _soundSwitch;
        }
    }

    /// <summary>
    /// 玩家的排行信息
    /// </summary>
    public class RankInfo
    {
        // 玩家的基本信息
        public UserInfo UserInfo;

        // 玩家的好友排行
        public int FriendRank;
        // 玩家省份排行
        public int ProvinceRank;
        // 玩家的全国排行
        public int CountryRank;
    }
}
