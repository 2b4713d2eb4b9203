/*
 * Reply to posting an endless score: success flag, error text and the player's rank after it.
 */
namespace WuZiLianZhu
{
    public class SetEndlessScoreResult : IRestfulResult
    {
        #region IRestfulResult implementation
        public bool IsSuccess           { get; set; }
        public string strErr            { get; set; }
        #endregion

        public int OwnRank              { get; set; }
    }
}
