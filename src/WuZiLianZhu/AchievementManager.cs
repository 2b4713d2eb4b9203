namespace WuZiLianZhu
{
    /// <summary>
    /// Counts what the player does towards the achievements, kept by GameDataManager.
    /// </summary>
    public class AchievementManager
    {
        static AchievementManager mInst = null;

        public static AchievementManager SharedGameAchievementManager()
        {
            if (mInst == null)
            {
                mInst = new AchievementManager();
            }
            return mInst;
        }

        public void AddGoldProgress(int num)
        {
            GameDataManager.Instance().AddAchievementProgress((int)TALVOZOAchievementType.CollectGold, num);
        }
    }
}
