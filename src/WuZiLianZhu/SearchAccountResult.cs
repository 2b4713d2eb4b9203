namespace WuZiLianZhu
{
    /// <summary>
    /// User stays null when no player has the id searched for.
    /// </summary>
    public class SearchAccountResult : IRestfulResult
    {
        #region IRestfulResult implementation
        public bool IsSuccess           { get; set; }
        public string strErr            { get; set; }
        #endregion

        public UserInfo User            { get; set; }
    }
}
