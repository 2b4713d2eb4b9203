namespace WuZiLianZhu
{
    /// <summary>
    /// The reply of a call that answers only its code and error text.
    /// </summary>
    public class RestfulResult : IRestfulResult
    {
        #region IRestfulResult implementation
        public bool IsSuccess           { get; set; }
        public string strErr            { get; set; }
        #endregion
    }
}
