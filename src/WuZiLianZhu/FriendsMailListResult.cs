/*
 * Reply carrying the player's friend mails, with the success flag and error text every REST reply
 * has.
 */
using System.Collections.Generic;

namespace WuZiLianZhu
{
    public class FriendsMailListResult : IRestfulResult
    {
        #region IRestfulResult implementation
        public bool IsSuccess           { get; set; }
        public string strErr            { get; set; }
        #endregion

        public List<FriendMail> lstFriendMail   { get; set; }
    }
}
