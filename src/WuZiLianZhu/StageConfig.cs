using UnityEngine;
using System.Collections.Generic;

namespace WuZiLianZhu
{
	/// <summary>
	/// A stage as its data gives it. lstTiles holds everything on the board but the balls (walls,
	/// jelly, specials, covers, creatures, conveyors, space tiles); lstInvisibleTiles the cells that
	/// are holes in the board.
	/// </summary>
	public class StageConfig
	{
		public int id;
		public TALVOZOStageMode stageMode;
		// New balls take the first colorCount colours.
		public int colorCount;
		// Kept as the data gives it ("0" from EndlessMode); the rules draw colours from colorCount.
		public string specificColor;
		public bool isGenerateBallAtStartTime;
		// The time limit in seconds in TimeLimit mode.
		public float para1Value;
		public int skillCharge;
		public int star1;
		public int star2;
		public int star3;
		public List<BallTile> lstBallTiles = new List<BallTile>();
		public List<TileBase> lstTiles = new List<TileBase>();
		public List<TileBase> lstInvisibleTiles = new List<TileBase>();
		public List<TALVOZOStageClearGoal> lstClearGoal = new List<TALVOZOStageClearGoal>();

		/// <summary>
		/// The stars a score earns: one from star1, two from star2, three from star3.
		/// </summary>
		public int GetStar(int score){
			return score >= star3 ? 3 : score >= star2 ? 2 : score >= star1 ? 1 : 0;
		}
	}
}
