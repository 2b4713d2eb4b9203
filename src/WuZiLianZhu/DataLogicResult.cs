namespace WuZiLianZhu
{
    /// <summary>
    /// Whether a building operation may go ahead (it does unless a check says why not), and the
    /// message that tells the player why not.
    /// </summary>
    public class DataLogicResult
    {
        public bool isSuccess = true;
        public string messageTitle;
        public string messageText;
    }
}
