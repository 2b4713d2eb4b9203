using UnityEngine;
using System.Collections.Generic;

namespace WuZiLianZhu
{
	/// <summary>
	/// A move looked at before it is made: its path and the balls it would clear.
	/// </summary>
	public class PreStepResult
	{
		public TileBase pickedTile;
		public TileBase desTile;
		public List<PathSegment> lstPathSegment = new List<PathSegment>();
		public List<BallTile> lstAheadDestoryBall = new List<BallTile>();
	}
}
