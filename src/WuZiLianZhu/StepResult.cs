using UnityEngine;
using System.Collections.Generic;

namespace WuZiLianZhu
{
	/// <summary>
	/// What one step did. tileFrom is the moved piece at its old cell, tileTo its copy at the new
	/// one; the change results pair each piece the wind or a conveyor moved with its copy.
	/// </summary>
	public class StepResult
	{
		public TileBase tileFrom;
		public TileBase tileTo;
		public List<PathSegment> lstPathSegment = new List<PathSegment>();
		public ClearResult clearResult = new ClearResult();
		public TALVOZOGameStatus gameStatus = TALVOZOGameStatus.InProgress;
		public List<TileBase> lstNewTiles = new List<TileBase>();
		public List<ChangeResult> lstWindmillChangeResult = new List<ChangeResult>();
		public List<ChangeResult> lstConveyorChangeResult = new List<ChangeResult>();
	}
}
