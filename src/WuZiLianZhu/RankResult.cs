/*
 * Rank reply: the listed players in RankList and the player's own place in OwnRank, next to the
 * success flag and error text.
 */
using System.Collections.Generic;

namespace WuZiLianZhu
{
    public class RankResult : IRestfulRankResult
    {
        #region IRestfulResult implementation
        public bool IsSuccess           { get; set; }
        public string strErr            { get; set; }
        #endregion

        #region IRestfulRankResult implementation
        public List<UserInfo> RankList  { get; set; }
        public int OwnRank              { get; set; }
        #endregion
    }
}
