using UnityEngine;

namespace WuZiLianZhu
{
	/// <summary>
	/// A cover over a cell: the ball under it cannot be moved, but still lines up, and a clear of
	/// that ball takes the cover with it. A knot stays put (and rides a conveyor with its ball); a
	/// cloud drifts one cell in its direction every auto step and turns back at the board's edge.
	/// </summary>
	public class CoveredTile : TileBase
	{
		CoveredTileType _type;
		TileBase _originalPos;

		public CoveredTile(int x, int y, CoveredTileType type):base(x, y){
			_type = type;
			_originalPos = new TileBase(x, y);
		}

		public CoveredTileType GetTileType(){
			return _type;
		}

		/// <summary>
		/// Where the cloud stood before this auto step's drift; its sprite moves from here.
		/// </summary>
		public TileBase GetOriginaCloudlPos(){
			return _originalPos;
		}

		public void SetOriginalPos(){
			_originalPos = new TileBase(_x, _y);
		}

		public override TileBase CopyTo(int x, int y){
			CoveredTile tile = (CoveredTile)base.CopyTo(x, y);
			tile.SetOriginalPos();
			return tile;
		}
	}
}
