using UnityEngine;
using System.Collections.Generic;

namespace WuZiLianZhu
{
	/// <summary>
	/// One walked stretch of a move. A move through gateways has one segment per stretch: the
	/// segment ends at the gateway the piece goes into (GateWayStart) and the next one begins at the
	/// gateway it comes out of (GateWayEnd).
	/// </summary>
	public class PathSegment
	{
		public List<TileBase> lstPath = new List<TileBase>();
		public TileBase GateWayStart;
		public TileBase GateWayEnd;
	}
}
