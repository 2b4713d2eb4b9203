namespace WuZiLianZhu
{
    /// <summary>
    /// The daily sign-in state: 1 or 0 flags for the first month and today, and the days counted.
    /// </summary>
    public class SignResult : IRestfulResult
    {
        #region IRestfulResult implementation
        public bool IsSuccess           { get; set; }
        public string strErr            { get; set; }
        #endregion

        public short firstMonthSign     { get; set; }
        public short todaySign          { get; set; }
        public short totalNum           { get; set; }
        public short signNum            { get; set; }
    }
}
