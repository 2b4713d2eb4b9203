using UnityEngine;
using System.Collections.Generic;

namespace WuZiLianZhu
{
	/// <summary>
	/// What stands on the board, kept in one list per kind. A cell is empty when no ball, wall,
	/// special (other than those lying under the cell) or creature fills it; jelly, covers,
	/// conveyors, windmills, space bombs and space tiles leave it empty.
	/// </summary>
	public class Board
	{
		public const int Size = 9;

		public List<BoardTile> _lstBoardTiles = new List<BoardTile>();
		public List<BallTile> _lstBalls = new List<BallTile>();
		public List<WallTile> _lstWallTiles = new List<WallTile>();
		public List<JellyTile> _lstJellyTiles = new List<JellyTile>();
		public List<SpecialTile> _lstSpecialTiles = new List<SpecialTile>();
		public List<CoveredTile> _lstCoveredTile = new List<CoveredTile>();
		public List<LivingTile> _lstLivingTile = new List<LivingTile>();
		public List<FloorTile> _lstFloorTile = new List<FloorTile>();
		public List<SpaceTile> _lstSpaceTile = new List<SpaceTile>();

		// One cell step for each side direction, indexed by Direction.
		static readonly int[] _dx = { 0, 0, 0, 0, 0, -1, 1, 0, 0, -1, 1, -1, 1 };
		static readonly int[] _dy = { 0, 0, 0, 0, 0, 0, 0, 1, -1, -1, 1, 1, -1 };

		public Board(StageConfig cfg){
			for (int x = 0; x < Size; x++) {
				for (int y = 0; y < Size; y++) {
					bool isVisible = !cfg.lstInvisibleTiles.Exists(t => t.GetX() == x && t.GetY() == y);
					_lstBoardTiles.Add(new BoardTile(x, y, isVisible, this));
				}
			}
			foreach (BallTile ball in cfg.lstBallTiles) {
				AddTile(ball.CopyTo(ball.GetX(), ball.GetY()));
			}
			foreach (TileBase tile in cfg.lstTiles) {
				AddTile(tile.CopyTo(tile.GetX(), tile.GetY()));
			}
		}

		/// <summary>
		/// A copy to go back to: every tile is copied, so later steps do not change it.
		/// </summary>
		public Board Clone(){
			StageConfig cfg = new StageConfig();
			foreach (BoardTile bt in _lstBoardTiles) {
				if (!bt.IsVisible()) {
					cfg.lstInvisibleTiles.Add(bt);
				}
			}
			cfg.lstBallTiles.AddRange(_lstBalls);
			cfg.lstTiles.AddRange(_lstWallTiles);
			cfg.lstTiles.AddRange(_lstJellyTiles);
			cfg.lstTiles.AddRange(_lstSpecialTiles);
			cfg.lstTiles.AddRange(_lstCoveredTile);
			cfg.lstTiles.AddRange(_lstLivingTile);
			cfg.lstTiles.AddRange(_lstFloorTile);
			cfg.lstTiles.AddRange(_lstSpaceTile);
			return new Board(cfg);
		}

		public void AddTile(TileBase tile){
			if (tile is BallTile) _lstBalls.Add((BallTile)tile);
			else if (tile is WallTile) _lstWallTiles.Add((WallTile)tile);
			else if (tile is JellyTile) _lstJellyTiles.Add((JellyTile)tile);
			else if (tile is SpecialTile) _lstSpecialTiles.Add((SpecialTile)tile);
			else if (tile is CoveredTile) _lstCoveredTile.Add((CoveredTile)tile);
			else if (tile is LivingTile) _lstLivingTile.Add((LivingTile)tile);
			else if (tile is FloorTile) _lstFloorTile.Add((FloorTile)tile);
			else if (tile is SpaceTile) _lstSpaceTile.Add((SpaceTile)tile);
		}

		public void RemoveTile(TileBase tile){
			if (tile is BallTile) _lstBalls.Remove((BallTile)tile);
			else if (tile is WallTile) _lstWallTiles.Remove((WallTile)tile);
			else if (tile is JellyTile) _lstJellyTiles.Remove((JellyTile)tile);
			else if (tile is SpecialTile) _lstSpecialTiles.Remove((SpecialTile)tile);
			else if (tile is CoveredTile) _lstCoveredTile.Remove((CoveredTile)tile);
			else if (tile is LivingTile) _lstLivingTile.Remove((LivingTile)tile);
		}

		static T find<T>(List<T> lst, int x, int y) where T : TileBase {
			return lst.Find(t => t.GetX() == x && t.GetY() == y);
		}

		public BallTile GetBall(int x, int y){
			return find(_lstBalls, x, y);
		}

		public WallTile GetWall(int x, int y){
			return find(_lstWallTiles, x, y);
		}

		public JellyTile GetJelly(int x, int y){
			return find(_lstJellyTiles, x, y);
		}

		public CoveredTile GetCovered(int x, int y){
			return find(_lstCoveredTile, x, y);
		}

		public LivingTile GetLiving(int x, int y){
			return find(_lstLivingTile, x, y);
		}

		public FloorTile GetFloor(int x, int y){
			return find(_lstFloorTile, x, y);
		}

		/// <summary>
		/// The special filling the cell, or with onFloor the one lying under it.
		/// </summary>
		public SpecialTile GetSpecial(int x, int y, bool onFloor){
			return _lstSpecialTiles.Find(t => t.GetX() == x && t.GetY() == y && t.IsOnFloor() == onFloor);
		}

		/// <summary>
		/// Whatever fills the cell: a ball, wall, special or creature.
		/// </summary>
		public TileBase GetPiece(int x, int y){
			return (TileBase)GetBall(x, y) ?? (TileBase)GetWall(x, y) ?? (TileBase)GetSpecial(x, y, false) ?? GetLiving(x, y);
		}

		public bool IsVisible(int x, int y){
			return x >= 0 && y >= 0 && x < Size && y < Size && _lstBoardTiles[x * Size + y].IsVisible();
		}

		public bool IsBoardTileEmpty(TileBase tb){
			return IsVisible(tb.GetX(), tb.GetY()) && GetPiece(tb.GetX(), tb.GetY()) == null;
		}

		public List<TileBase> GetEmptyTiles(){
			return _lstBoardTiles.FindAll(bt => IsBoardTileEmpty(bt)).ConvertAll(bt => (TileBase)bt);
		}

		public List<WallTile> GetWallTiles(){
			return _lstWallTiles;
		}

		public List<JellyTile> GetJellyTiles(){
			return _lstJellyTiles;
		}

		public List<TileBase> GetWindmill(){
			return _lstSpecialTiles.FindAll(st => st.IsWindmill()).ConvertAll(st => (TileBase)st);
		}

		public SpecialTile GetStickGrenade(TileBase tile){
			SpecialTile st = GetSpecial(tile.GetX(), tile.GetY(), false);
			return st != null && st.IsStickGrenade() ? st : null;
		}

		/// <summary>
		/// The gateway the cell is, or null.
		/// </summary>
		public SpaceTile GetGateway(int x, int y){
			return _lstSpaceTile.Find(t => t.GetX() == x && t.GetY() == y && t.GetSpaceTileType() == SpaceTileType.Gateway);
		}

		/// <summary>
		/// Whether a clapboard stands between two side by side cells.
		/// </summary>
		public bool IsBlocked(TileBase a, TileBase b){
			return _lstSpaceTile.Exists(t => t.GetSpaceTileType() == SpaceTileType.ClapBoard
				&& ((t.IsCoordEqualTo(a) && t.GetDirection() == GetDirection(a, b)) || (t.IsCoordEqualTo(b) && t.GetDirection() == GetDirection(b, a))));
		}

		/// <summary>
		/// The neighbour of a cell on the given side.
		/// </summary>
		public static TileBase Next(TileBase tile, Direction direction){
			return new TileBase(tile.GetX() + _dx[(int)direction], tile.GetY() + _dy[(int)direction]);
		}

		public static float Distance(TileBase tileA, TileBase tileB){
			float dx = tileA.GetX() - tileB.GetX();
			float dy = tileA.GetY() - tileB.GetY();
			return (float)System.Math.Sqrt(dx * dx + dy * dy);
		}

		/// <summary>
		/// The side of tileA on which tileB lies, when it lies on one of tileA's lines; None otherwise.
		/// </summary>
		public static Direction GetDirection(TileBase tileA, TileBase tileB){
			if (tileA == null || tileB == null || tileA.IsCoordEqualTo(tileB)) {
				return Direction.None;
			}
			int dx = tileB.GetX() - tileA.GetX();
			int dy = tileB.GetY() - tileA.GetY();
			for (int d = (int)Direction.RowLeft; d <= (int)Direction.BackSlashRight; d++) {
				int n = System.Math.Max(System.Math.Abs(dx), System.Math.Abs(dy));
				if (_dx[d] * n == dx && _dy[d] * n == dy) {
					return (Direction)d;
				}
			}
			return Direction.None;
		}
	}
}
