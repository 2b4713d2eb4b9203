using System.Collections.Generic;

namespace WuZiLianZhu
{
    /// <summary>
    /// The login reply: the account's game data (BasicData) and what the server adds to it at login.
    /// </summary>
    public class LoginToTALVOZOServerResult : BasicData
    {
        public bool IsNewUser                   { get; set; }
        public int CrtSkin                      { get; set; }
        public string HasSkin                   { get; set; }
        /// <summary>
        /// DateTime ticks of the server's clock at login.
        /// </summary>
        public long ServerTime                  { get; set; }
        public string StartRecoverTime          { get; set; }
        public int Star                         { get; set; }
        public int Rainbow                      { get; set; }
        public int Wing                         { get; set; }
        public string Achievements              { get; set; }
        public string DeviceId                  { get; set; }
        public string DeciceName                { get; set; }
        public long LastLoginTime               { get; set; }
        public List<UserInfo> LstFriends        { get; set; }
        public List<int> LstEndelessBestScore   { get; set; }
    }
}
