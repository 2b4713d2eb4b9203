using UnityEngine;

namespace WuZiLianZhu
{
	/// <summary>
	/// Jelly lies under a cell; each clear on the cell takes one level off, and at Empty it is gone.
	/// </summary>
	public class JellyTile : TileBase
	{
		JellyTileLevel _level;

		public JellyTile(int x, int y, JellyTileLevel level):base(x, y){
			_level = level;
		}

		public JellyTileLevel GetLevel(){
			return _level;
		}

		public void Hit(){
			if (_level > JellyTileLevel.Empty) {
				_level--;
			}
		}
	}
}
