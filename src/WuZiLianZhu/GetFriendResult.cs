using System.Collections.Generic;

namespace WuZiLianZhu
{
    /// <summary>
    /// A list of players to show as friends (the friend list, or the players recommended as friends).
    /// </summary>
    public class GetFriendResult : IRestfulResult
    {
        #region IRestfulResult implementation
        public bool IsSuccess           { get; set; }
        public string strErr            { get; set; }
        #endregion

        public List<FriendItemStruct> LstFriendData     { get; set; }
    }
}
