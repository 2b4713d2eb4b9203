using UnityEngine;

namespace WuZiLianZhu
{
	/// <summary>
	/// A conveyor under a cell: every auto step it carries what stands on it one cell in its direction.
	/// </summary>
	public class FloorTile : TileBase
	{
		FloorTileType _type;

		public FloorTile(int x, int y, FloorTileType type, Direction direction):base(x, y){
			_type = type;
			_direction = direction;
		}

		public FloorTileType GetFloorTileType(){
			return _type;
		}
	}
}
