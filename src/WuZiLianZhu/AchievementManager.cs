/*
 * Turns game events into achievement progress stored through GameDataManager: gold and clear
 * counts are added, while the combo record is set only when beaten. The single instance is made on
 * first request; Instance and SharedGameAchievementManager give the same object.
 */
using System.Collections.Generic;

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

        public static AchievementManager Instance()
        {
            return SharedGameAchievementManager();
        }

        public void AddGoldProgress(int gold)
        {
            GameDataManager.Instance().AddAchievementProgress((int)TALVOZOAchievementType.CollectGold, gold);
        }
    
        /// <summary>
        /// Counts a step's clears, with its bombs' chain: the balls, jellies and walls worn away,
        /// ink bottles, boxes and bombs cleared, creatures killed.
        /// </summary>
        public void CheckElementInClearResult(ClearResult clearResult, bool isSkillClear)
        {
            GameDataManager data = GameDataManager.Instance();
            // Walks the bomb chain, counting every linked result, and saves progress once after
            // the whole chain. Example: 5 balls cleared, plus 3 by a bomb, add 8 to Ball.
            for (ClearResult cr = clearResult; cr != null; cr = cr.bombClearResult)
            {
                data.AddAchievementProgress((int)TALVOZOAchievementType.Ball, cr.lstBall.Count);
                // Jellies and walls count only when worn down to Empty, not for each level lost.
                data.AddAchievementProgress((int)TALVOZOAchievementType.Jelly, cr.lstJelly.FindAll(j => j.GetLevel() == JellyTileLevel.Empty).Count);
                data.AddAchievementProgress((int)TALVOZOAchievementType.Wall, cr.lstWallTile.FindAll(w => w.GetLevel() == WallTileLevel.Empty).Count);
                data.AddAchievementProgress((int)TALVOZOAchievementType.InkBottle, cr.lstSpecialTile.FindAll(st => st.IsInkBottle()).Count);
                data.AddAchievementProgress((int)TALVOZOAchievementType.Box, cr.lstSpecialTile.FindAll(st => st.IsBox()).Count);
                data.AddAchievementProgress((int)TALVOZOAchievementType.Bomb, cr.lstExplodeBomb.Count);
                // Counts every living type whose enum value is at or below StrongerCaterpillar, so
                // this depends on the caterpillar kinds coming first in LivingTileType.
                data.AddAchievementProgress((int)TALVOZOAchievementType.Caterpillar, cr.lstDeadLivingTile.FindAll(l => l.GetLivingType() <= LivingTileType.StrongerCaterpillar).Count);
                data.AddAchievementProgress((int)TALVOZOAchievementType.FlyBug, cr.lstDeadLivingTile.FindAll(l => l.GetLivingType() == LivingTileType.FlyBug).Count);
            }
            data.SaveAchievementsData();
        }

        /// <summary>
        /// The longest combo is the combo achievement's progress.
        /// </summary>
        public void CheckComboRecord(int comboCount)
        {
            AchievementItemStuct combo = GameDataManager.Instance().GetAccountData().GetAchievementItemList().Find(a => a.type == (int)TALVOZOAchievementType.Comb);
            // No entry yet also sets the record. Example: stored 4 and combo 6 sets 6 and saves;
            // combo 3 writes nothing.
            if (combo == null || combo.progress < comboCount)
            {
                GameDataManager.Instance().SetAchievementProgress((int)TALVOZOAchievementType.Comb, comboCount);
                GameDataManager.Instance().SaveAchievementsData();
            }
        }
    }
}
