/*
 * Reply to an endless-stage rank request: the usual success flag and error text, plus one row per
 * ranked player.
 */
using System.Collections.Generic;

namespace WuZiLianZhu
{
    public class EndlessRankResult : IRestfulResult
    {
        #region IRestfulResult implementation
        public bool IsSuccess           { get; set; }
        public string strErr            { get; set; }
        #endregion

        public List<EndlessRankStruct> LstRankData  { get; set; }
    }
}
