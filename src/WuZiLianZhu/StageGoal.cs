using UnityEngine;
using System.Collections.Generic;

namespace WuZiLianZhu
{
	/// <summary>
	/// The goals of the stage being played, counting down as clears hit their targets.
	/// </summary>
	public class StageGoal
	{
		public List<TALVOZOStageClearGoal> lstClearGoal = new List<TALVOZOStageClearGoal>();

		public StageGoal(List<TALVOZOStageClearGoal> lstGoal){
			foreach (TALVOZOStageClearGoal goal in lstGoal) {
				lstClearGoal.Add(new TALVOZOStageClearGoal(goal.type, goal.value));
			}
		}

		/// <summary>
		/// A stage without goals is never done by them.
		/// </summary>
		public bool IsDone(){
			return lstClearGoal.Count > 0 && lstClearGoal.TrueForAll(goal => goal.value == 0);
		}

		/// <summary>
		/// Counts one clear level. A colour goal counts every ball of its colour whatever its level
		/// (every line here is five or more), jelly and stone goals count the jelly and walls
		/// worn away, creature goals the creatures killed.
		/// </summary>
		public void Count(ClearResult cr){
			foreach (TALVOZOStageClearGoal goal in lstClearGoal) {
				TALVOZOClearModeType type = (TALVOZOClearModeType)goal.type;
				int count = 0;
				if (type <= TALVOZOClearModeType.ElementGLv6) {
					BallColor color = (BallColor)((type - TALVOZOClearModeType.ElementALv3) / 4);
					count = cr.lstBall.FindAll(b => !b.IsRainbow() && b.GetColor() == color).Count;
				} else if (type <= TALVOZOClearModeType.ElementGSpecial) {
					BallColor color = (BallColor)(type - TALVOZOClearModeType.ElementASpecial);
					count = cr.lstBall.FindAll(b => b.IsSpecial() && b.GetColor() == color).Count;
				} else if (type == TALVOZOClearModeType.ElementAnySpecial) {
					count = cr.lstBall.FindAll(b => b.IsSpecial()).Count;
				} else if (type == TALVOZOClearModeType.ElementAny) {
					count = cr.lstBall.Count;
				} else if (type == TALVOZOClearModeType.Jelly) {
					count = cr.lstJelly.FindAll(j => j.GetLevel() == JellyTileLevel.Empty).Count;
				} else if (type == TALVOZOClearModeType.Stone) {
					count = cr.lstWallTile.FindAll(w => w.GetLevel() == WallTileLevel.Empty).Count;
				} else if (type == TALVOZOClearModeType.Caterpillar) {
					count = cr.lstDeadLivingTile.FindAll(l => l.GetLivingType() <= LivingTileType.StrongerCaterpillar).Count;
				} else if (type == TALVOZOClearModeType.FlyBug) {
					count = cr.lstDeadLivingTile.FindAll(l => l.GetLivingType() == LivingTileType.FlyBug).Count;
				} else if (type == TALVOZOClearModeType.BigGuy) {
					count = cr.lstDeadLivingTile.FindAll(l => l.GetLivingType() == LivingTileType.BigGuy).Count;
				}
				goal.value = System.Math.Max(0, goal.value - count);
			}
		}
	}
}
