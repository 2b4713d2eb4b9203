using UnityEngine;

namespace WuZiLianZhu
{
	/// <summary>
	/// Bombs and stick grenades are pieces the player moves; ink, ink bottles and boxes fill their
	/// cell until clears next to them wear them down (a silver box stands one hit, a golden two, a
	/// diamond three, the rest one). Windmills and space bombs lie under a cell, so a ball can stand
	/// on them.
	/// </summary>
	public class SpecialTile : TileBase
	{
		SpecialTileType _type;
		int _hp = 1;

		public SpecialTile(int x, int y, SpecialTileType type):base(x, y){
			_type = type;
			if (IsBox()) {
				_hp = type - SpecialTileType.SilverBox + 1;
			}
		}

		public SpecialTileType GetSpecialType(){
			return _type;
		}

		public bool IsBomb(){
			return _type == SpecialTileType.Bomb;
		}

		public bool IsStickGrenade(){
			return _type == SpecialTileType.StickGrenade;
		}

		public bool IsSpaceBomb(){
			return _type == SpecialTileType.SpaceBomb;
		}

		public bool IsBox(){
			return _type == SpecialTileType.SilverBox || _type == SpecialTileType.GoldenBox || _type == SpecialTileType.DiamondBox;
		}

		public bool IsInkBottle(){
			return _type == SpecialTileType.InkBottle;
		}

		public bool IsInk(){
			return _type == SpecialTileType.Ink;
		}

		public bool IsWindmill(){
			return _type == SpecialTileType.Windmill;
		}

		/// <summary>
		/// Lies under the cell instead of filling it.
		/// </summary>
		public bool IsOnFloor(){
			return IsWindmill() || IsSpaceBomb();
		}

		public bool IsExplosive(){
			return IsBomb() || IsStickGrenade() || IsSpaceBomb();
		}

		/// <summary>
		/// One hit; true when it is worn out.
		/// </summary>
		public bool Hit(){
			_hp--;
			return _hp <= 0;
		}
	}
}
