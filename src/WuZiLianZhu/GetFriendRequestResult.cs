/*
 * Carries the server's reply listing the players who asked to be friends, plus the success flag
 * and error text of every reply.
 */
using System.Collections.Generic;

namespace WuZiLianZhu
{
    /// <summary>
    /// The players asking to be friends.
    /// </summary>
    public class GetFriendRequestResult : IRestfulResult
    {
        #region IRestfulResult implementation
        public bool IsSuccess           { get; set; }
        public string strErr            { get; set; }
        #endregion

        /// <summary>
        /// Holds UserInfo entries, while GetFriendResult holds FriendItemStruct.
        /// </summary>
        public List<UserInfo> LstFriendData     { get; set; }
    }
}
