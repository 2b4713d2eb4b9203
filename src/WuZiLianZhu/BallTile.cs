using UnityEngine;

namespace WuZiLianZhu
{
	/// <summary>
	/// A ball. Plain balls are FiveEliminate: five or more of one colour in a line clear. A rainbow
	/// ball stands in for any colour; a bomb ball clears its BombType area when it is cleared; a
	/// special ball lines up as its colour and counts for the special goals.
	/// </summary>
	public class BallTile : TileBase
	{
		BallColor _color;
		BallType _type = BallType.FiveEliminate;
		BombType _bombType;
		bool _isSpecial;

		public BallTile(int x, int y, BallColor ballColor):base(x, y){
			_color = ballColor;
		}

		public BallTile(int x, int y, BallType ballType):base(x, y){
			_type = ballType;
		}

		public BallColor GetColor(){
			return _color;
		}

		public bool IsRainbow(){
			return _type == BallType.Rainbow;
		}

		public bool IsSpecial(){
			return _isSpecial;
		}

		public void SetIsSpecial(bool isSpecial){
			_isSpecial = isSpecial;
		}

		public void SetBallBomb(BombType ballBombType){
			_type = BallType.BombBall;
			_bombType = ballBombType;
		}

		public bool IsBomb(){
			return _type == BallType.BombBall;
		}

		public BombType GetBombType(){
			return _bombType;
		}
	}
}
