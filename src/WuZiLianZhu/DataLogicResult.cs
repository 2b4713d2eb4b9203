namespace WuZiLianZhu
{
    /// <summary>
    /// Whether a building operation may go ahead, and the message that tells the player why not.
    /// </summary>
    public class DataLogicResult
    {
        public bool isSuccess;
        public string messageTitle;
        public string messageText;
    }
}
