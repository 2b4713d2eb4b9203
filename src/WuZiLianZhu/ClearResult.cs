using UnityEngine;
using System.Collections.Generic;

namespace WuZiLianZhu
{
	/// <summary>
	/// One level of a clear. The bombs it set off are in lstExplodeBomb, and what they cleared is the
	/// next level, bombClearResult (null when no bomb went off).
	/// </summary>
	public class ClearResult
	{
		public List<BallTile> lstBall = new List<BallTile>();
		public List<WallTile> lstWallTile = new List<WallTile>();
		public List<JellyTile> lstJelly = new List<JellyTile>();
		public List<CoveredTile> lstCoveredTile = new List<CoveredTile>();
		// Specials worn out by this level, and those hit but still standing.
		public List<SpecialTile> lstSpecialTile = new List<SpecialTile>();
		public List<SpecialTile> lstBeAttackedSpecialTile = new List<SpecialTile>();
		public List<LivingTile> lstBeAttackedLivingTile = new List<LivingTile>();
		public List<LivingTile> lstDeadLivingTile = new List<LivingTile>();
		public List<SpecialTile> lstExplodeBomb = new List<SpecialTile>();
		public List<SpecialTile> lstNewSpecialTile = new List<SpecialTile>();
		public ClearResult bombClearResult;
	}
}
