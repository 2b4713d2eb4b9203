using UnityEngine;

namespace WuZiLianZhu
{
	/// <summary>
	/// The ground of one cell. Invisible cells are holes in the board; a visible cell is Enabled
	/// while nothing stands on it and Occupied otherwise.
	/// </summary>
	public class BoardTile : TileBase
	{
		Board _board;
		bool _isVisible;

		public BoardTile(int x, int y, bool isVisible, Board board):base(x, y){
			_isVisible = isVisible;
			_board = board;
		}

		public new BoardTileType GetType(){
			if (!_isVisible) {
				return BoardTileType.Invisible;
			}
			return _board.IsBoardTileEmpty(this) ? BoardTileType.Enabled : BoardTileType.Occupied;
		}

		public bool IsEmpty(){
			return GetType() == BoardTileType.Enabled;
		}

		public bool IsVisible(){
			return _isVisible;
		}
	}
}
