using UnityEngine;

namespace WuZiLianZhu
{
	/// <summary>
	/// A wall fills its cell. Primary walls stand one hit, Medium two, Hight three; a shield takes
	/// the first hit instead of the wall.
	/// </summary>
	public class WallTile : TileBase
	{
		WallTileLevel _level;
		WallEquipType _equip;

		public WallTile(int x, int y, WallTileType type, WallEquipType equip):base(x, y){
			_level = WallTileLevel.Single + (int)type;
			_equip = equip;
		}

		public WallTileLevel GetLevel(){
			return _level;
		}

		public void Hit(){
			if (_equip == WallEquipType.Shield) {
				_equip = WallEquipType.Empty;
			} else if (_level > WallTileLevel.Empty) {
				_level--;
			}
		}
	}
}
