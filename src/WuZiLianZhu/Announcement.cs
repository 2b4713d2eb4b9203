namespace WuZiLianZhu
{
    /// <summary>
    /// The notice the server shows the players.
    /// </summary>
    public class Announcement : IRestfulResult
    {
        #region IRestfulResult implementation
        public bool IsSuccess           { get; set; }
        public string strErr            { get; set; }
        #endregion

        public string title             { get; set; }
        public string content           { get; set; }
    }
}
