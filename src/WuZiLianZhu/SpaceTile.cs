using UnityEngine;

namespace WuZiLianZhu
{
	/// <summary>
	/// A clapboard stands on one side (its direction) of its cell and no move crosses that side. A
	/// gateway is an empty cell joined to its pair gateway: a path that reaches one goes on from the
	/// other. Both gateways of a pair are of type Gateway, each naming the other.
	/// </summary>
	public class SpaceTile : TileBase
	{
		SpaceTileType _type;
		TileBase _pair;

		public SpaceTile(int x, int y, SpaceTileType type, Direction direction, TileBase pair):base(x, y){
			_type = type;
			_direction = direction;
			_pair = pair;
		}

		public SpaceTileType GetSpaceTileType(){
			return _type;
		}

		public TileBase GetPair(){
			return _pair;
		}
	}
}
