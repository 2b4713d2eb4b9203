using UnityEngine;
using System.Collections.Generic;

namespace WuZiLianZhu
{
	/// <summary>
	/// Pieces moved by one windmill or by the conveyors: each lstClear list holds the pieces at their
	/// old cells and the lstNew list of the same kind their copies at the new cells, in the same order.
	/// </summary>
	public class ChangeResult
	{
		public List<BallTile> lstClearBall = new List<BallTile>();
		public List<BallTile> lstNewBall = new List<BallTile>();
		public List<SpecialTile> lstClearBomb = new List<SpecialTile>();
		public List<SpecialTile> lstNewBomb = new List<SpecialTile>();
		public List<WallTile> lstClearWallTile = new List<WallTile>();
		public List<WallTile> lstNewWallTile = new List<WallTile>();
		public List<JellyTile> lstClearJelly = new List<JellyTile>();
		public List<JellyTile> lstNewJelly = new List<JellyTile>();
		public List<CoveredTile> lstClearCovered = new List<CoveredTile>();
		public List<CoveredTile> lstNewCovered = new List<CoveredTile>();
		public List<LivingTile> lstClearLiving = new List<LivingTile>();
		public List<LivingTile> lstNewLiving = new List<LivingTile>();
	}
}
