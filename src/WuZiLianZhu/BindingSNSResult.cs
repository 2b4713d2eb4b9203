namespace WuZiLianZhu
{
    /// <summary>
    /// The binding reply: Code 1 bound, 2 the social account already has data, whose progress then
    /// comes with it.
    /// </summary>
    public class BindingSNSResult : IRestfulResult
    {
        #region IRestfulResult implementation
        public bool IsSuccess           { get; set; }
        public string strErr            { get; set; }
        #endregion

        public int Code                 { get; set; }
        public long Time                { get; set; }
        public int Star                 { get; set; }
        public int Rainbow              { get; set; }
        public int Wing                 { get; set; }
        public int LastStageId          { get; set; }
    }
}
