namespace WuZiLianZhu
{
    /// <summary>
    /// The player's resources while a guide runs: the guide plays on this copy, not on the saved data.
    /// </summary>
    public class TemporaryPlayerData
    {
        public int level;
        public int exp;
        public int stamina;
        public int gold;
        public int gem;
    }
}
