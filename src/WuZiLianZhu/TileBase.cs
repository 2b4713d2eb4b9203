using UnityEngine;
using System.Collections.Generic;

namespace WuZiLianZhu
{
	/// <summary>
	/// A cell of the Board.Size by Board.Size board: x is the column, y the row (y grows upwards, as
	/// GetPosByTile draws it). Pieces that move are replaced by copies at their new cell, so a sprite
	/// still finds its old tile by the old coordinate until it is rebound.
	/// </summary>
	public class TileBase
	{
		protected int _x;
		protected int _y;
		// Which way a gateway opens, a clapboard stands, a conveyor, windmill or cloud drives, or a
		// creature crawls; None for everything else.
		protected Direction _direction = Direction.None;

		public TileBase(int x, int y){
			_x = x;
			_y = y;
		}

		public int GetX(){
			return _x;
		}

		public int GetY(){
			return _y;
		}

		public string GetCoordString(){
			return _x + "_" + _y;
		}

		public Direction GetDirection(){
			return _direction;
		}

		public void SetDirection(Direction direction){
			_direction = direction;
		}

		public bool IsCoordEqualTo(TileBase tile){
			return tile != null && tile._x == _x && tile._y == _y;
		}

		public void SetPos(TileBase tile){
			_x = tile._x;
			_y = tile._y;
		}

		/// <summary>
		/// A copy of this tile standing at (x, y).
		/// </summary>
		public virtual TileBase CopyTo(int x, int y){
			TileBase tile = (TileBase)MemberwiseClone();
			tile._x = x;
			tile._y = y;
			return tile;
		}
	}
}
