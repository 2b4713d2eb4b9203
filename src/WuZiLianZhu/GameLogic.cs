using UnityEngine;
using System.Collections.Generic;
using Random = UnityEngine.Random;

namespace WuZiLianZhu
{
	/// <summary>
	/// The rules of one game. The player moves a ball (or a bomb or stick grenade) along a path of
	/// empty cells to an empty cell; five or more balls of one colour in a row, a column or a
	/// diagonal then clear. The scene brings the next three tiles (AfterStep) when a move cleared
	/// nothing. Between moves conveyors carry, windmills blow, creatures crawl and clouds drift
	/// (AutoStep), and ink bottles spill ink (generateAllInk).
	/// </summary>
	public class GameLogic
	{
		public Board _board;
		public StageGoal _stageGoal;

		StageConfig _config;
		List<TileBase> _lstNextTiles;
		int _score;
		int _combo;
		int _endlessLevel = 1;
		// The board before the last move, for the tool that takes a move back.
		Board _lastBoard;

		static readonly Direction[] _sides = { Direction.ColUp, Direction.RowRight, Direction.ColDown, Direction.RowLeft };

		public GameLogic initWithConfig(StageConfig stagecofig){
			_config = stagecofig;
			_board = new Board(stagecofig);
			_stageGoal = new StageGoal(stagecofig.lstClearGoal);
			_lstNextTiles = generateNextTiles();
			return this;
		}

		#region score
		public int GetScore(){
			return _score;
		}

		public void SetScore(int gameScore){
			_score = gameScore;
		}

		public int GetCombo(){
			return _combo;
		}

		public void AddScore(int score){
			_score += score;
		}

		/// <summary>
		/// Adds the points of one clear level: every ball, jelly and wall hit, ink and ink bottle worn
		/// out and creature killed scores its TALVOZODefine value. A level that clears balls raises
		/// the combo (when addCombo), and the points are multiplied by the combo. A move that clears
		/// no ball ends the combo.
		/// </summary>
		public void AddScore(StepResult stepResult, bool addCombo){
			ClearResult cr = stepResult.clearResult;
			if (addCombo && cr.lstBall.Count > 0) {
				_combo++;
			}
			int score = cr.lstBall.Count * TALVOZODefine.ScorePerBall + cr.lstJelly.Count * TALVOZODefine.ScorePerJelly
				+ cr.lstWallTile.Count * TALVOZODefine.ScorePerWall;
			foreach (SpecialTile st in cr.lstSpecialTile) {
				score += st.IsInkBottle() ? TALVOZODefine.ScorePerInkBottle : st.IsInk() ? TALVOZODefine.ScorePerInk : 0;
			}
			int[] livingScore = { TALVOZODefine.ScorePerWeakCaterpillar, TALVOZODefine.ScorePerCaterpillar,
				TALVOZODefine.ScorePerStrongCaterpillar, TALVOZODefine.ScorePerFlyBug, TALVOZODefine.ScorePerBigGuy };
			foreach (LivingTile lt in cr.lstDeadLivingTile) {
				score += livingScore[(int)lt.GetLivingType()];
			}
			_score += score * System.Math.Max(_combo, 1);
		}
		#endregion

		#region moves
		/// <summary>
		/// The piece the player may move from the cell: an uncovered ball, bomb or stick grenade.
		/// </summary>
		TileBase getMovable(TileBase tile){
			if (tile == null || _board.GetCovered(tile.GetX(), tile.GetY()) != null) {
				return null;
			}
			TileBase piece = _board.GetPiece(tile.GetX(), tile.GetY());
			SpecialTile st = piece as SpecialTile;
			return piece is BallTile || (st != null && (st.IsBomb() || st.IsStickGrenade())) ? piece : null;
		}

		static int key(TileBase tile){
			return tile.GetX() * Board.Size + tile.GetY();
		}

		/// <summary>
		/// Searches the empty cells reachable from the cell, side by side unless a clapboard stands
		/// between, and from a gateway on to its pair. Gives each reached cell (by key) the cell it
		/// was reached from.
		/// </summary>
		Dictionary<int, TileBase> search(TileBase from){
			Dictionary<int, TileBase> dicFrom = new Dictionary<int, TileBase>();
			Queue<TileBase> queue = new Queue<TileBase>();
			dicFrom[key(from)] = null;
			queue.Enqueue(new TileBase(from.GetX(), from.GetY()));
			while (queue.Count > 0) {
				TileBase cur = queue.Dequeue();
				List<TileBase> lstNext = new List<TileBase>();
				foreach (Direction d in _sides) {
					TileBase next = Board.Next(cur, d);
					if (!_board.IsBlocked(cur, next)) {
						lstNext.Add(next);
					}
				}
				SpaceTile gateway = _board.GetGateway(cur.GetX(), cur.GetY());
				if (gateway != null) {
					lstNext.Add(new TileBase(gateway.GetPair().GetX(), gateway.GetPair().GetY()));
				}
				foreach (TileBase next in lstNext) {
					if (!dicFrom.ContainsKey(key(next)) && _board.IsBoardTileEmpty(next)) {
						dicFrom[key(next)] = cur;
						queue.Enqueue(next);
					}
				}
			}
			return dicFrom;
		}

		/// <summary>
		/// The shortest path from the piece to an empty cell, cut into segments at the gateways;
		/// null when there is none.
		/// </summary>
		List<PathSegment> findPath(TileBase from, TileBase to){
			Dictionary<int, TileBase> dicFrom = search(from);
			if (!_board.IsBoardTileEmpty(to) || !dicFrom.ContainsKey(key(to))) {
				return null;
			}
			List<TileBase> lstPath = new List<TileBase>();
			for (TileBase tile = new TileBase(to.GetX(), to.GetY()); tile != null; tile = dicFrom[key(tile)]) {
				lstPath.Insert(0, tile);
			}
			PathSegment segment = new PathSegment();
			List<PathSegment> lstSegment = new List<PathSegment> { segment };
			for (int i = 0; i < lstPath.Count; i++) {
				segment.lstPath.Add(lstPath[i]);
				SpaceTile gateway = _board.GetGateway(lstPath[i].GetX(), lstPath[i].GetY());
				if (gateway != null && i + 1 < lstPath.Count && gateway.GetPair().IsCoordEqualTo(lstPath[i + 1])) {
					segment.GateWayStart = gateway;
					segment = new PathSegment();
					segment.GateWayEnd = _board.GetGateway(lstPath[i + 1].GetX(), lstPath[i + 1].GetY());
					lstSegment.Add(segment);
				}
			}
			return lstSegment;
		}

		/// <summary>
		/// The empty cells the piece on the cell can reach.
		/// </summary>
		public List<TileBase> GetMoveArea(TileBase tile){
			List<TileBase> lstArea = new List<TileBase>();
			TileBase piece = getMovable(tile);
			if (piece != null) {
				foreach (int k in search(piece).Keys) {
					if (k != key(piece)) {
						lstArea.Add(new TileBase(k / Board.Size, k % Board.Size));
					}
				}
			}
			return lstArea;
		}

		/// <summary>
		/// The balls the ball on the cell would line up with, over every cell it can reach.
		/// </summary>
		public List<TileBase> GetMovableTileArea(TileBase tile){
			List<TileBase> lstArea = new List<TileBase>();
			BallTile ball = getMovable(tile) as BallTile;
			if (ball != null) {
				foreach (TileBase cell in GetMoveArea(ball)) {
					foreach (BallTile b in linesIfMoved(ball, cell)) {
						if (!lstArea.Contains(b)) {
							lstArea.Add(b);
						}
					}
				}
			}
			return lstArea;
		}

		/// <summary>
		/// A ball that can make a line, followed by the balls it would line up with; empty when no
		/// move makes a line.
		/// </summary>
		public List<BallTile> GetSuggestionBalls(){
			foreach (BallTile ball in _board._lstBalls) {
				foreach (TileBase cell in GetMoveArea(ball)) {
					List<BallTile> lstBall = linesIfMoved(ball, cell);
					if (lstBall.Count > 0) {
						lstBall.Insert(0, ball);
						return lstBall;
					}
				}
			}
			return new List<BallTile>();
		}

		public bool HasBallToOperate(){
			return _board._lstBalls.Exists(ball => GetMoveArea(ball).Count > 0)
				|| _board._lstSpecialTiles.Exists(st => GetMoveArea(st).Count > 0);
		}

		/// <summary>
		/// The move's path and the balls it would clear; null when the piece cannot go there.
		/// </summary>
		public PreStepResult PreStep(TileBase tileFrom, TileBase tileTo){
			TileBase piece = getMovable(tileFrom);
			List<PathSegment> lstPath = piece == null ? null : findPath(piece, tileTo);
			if (lstPath == null) {
				return null;
			}
			PreStepResult result = new PreStepResult();
			result.pickedTile = piece;
			result.desTile = tileTo;
			result.lstPathSegment = lstPath;
			if (piece is BallTile) {
				result.lstAheadDestoryBall = linesIfMoved((BallTile)piece, tileTo);
			}
			return result;
		}

		/// <summary>
		/// As PreStep, with the balls the grenade's blast would clear where it lands.
		/// </summary>
		public PreStepResult PreStepStickGrenade(TileBase tileFrom, TileBase tileTo){
			SpecialTile st = _board.GetStickGrenade(tileFrom);
			PreStepResult result = st == null ? null : PreStep(tileFrom, tileTo);
			if (result != null) {
				foreach (TileBase cell in explodeArea(st, tileTo)) {
					BallTile ball = _board.GetBall(cell.GetX(), cell.GetY());
					if (ball != null) {
						result.lstAheadDestoryBall.Add(ball);
					}
				}
			}
			return result;
		}

		public void SaveLastStep(){
			_lastBoard = _board.Clone();
		}

		public StepResult StepBall(BallTile tileFrom, TileBase tileTo){
			return step(tileFrom, tileTo);
		}

		public StepResult StepSpecialTile(SpecialTile stTileFrom, TileBase tileTo){
			return step(stTileFrom, tileTo);
		}

		/// <summary>
		/// Moves the piece and clears what the move lined up; a stick grenade (and a bomb, when
		/// TALVOZODefine.BombCanExplodeSelfAfterMove) goes off where it lands. Null when the piece
		/// cannot go there.
		/// </summary>
		StepResult step(TileBase tileFrom, TileBase tileTo){
			TileBase piece = getMovable(tileFrom);
			List<PathSegment> lstPath = piece == null ? null : findPath(piece, tileTo);
			if (lstPath == null) {
				return null;
			}
			StepResult result = new StepResult();
			result.tileFrom = piece;
			result.tileTo = move(piece, tileTo.GetX(), tileTo.GetY());
			result.lstPathSegment = lstPath;
			SpecialTile st = result.tileTo as SpecialTile;
			if (st != null && (st.IsStickGrenade() || (st.IsBomb() && TALVOZODefine.BombCanExplodeSelfAfterMove))) {
				_board.RemoveTile(st);
				result.clearResult.lstExplodeBomb.Add(st);
				result.clearResult.bombClearResult = clear(new List<BallTile>(), explodeArea(st, st), null);
			} else {
				result.clearResult = clearLines(result.tileTo);
			}
			if (!clearsBall(result.clearResult)) {
				_combo = 0;
			}
			result.gameStatus = getStatus();
			return result;
		}

		static bool clearsBall(ClearResult cr){
			return cr != null && (cr.lstBall.Count > 0 || clearsBall(cr.bombClearResult));
		}

		/// <summary>
		/// Puts a copy of the piece at (x, y) in its place and gives the copy back.
		/// </summary>
		TileBase move(TileBase piece, int x, int y){
			TileBase copy = piece.CopyTo(x, y);
			_board.RemoveTile(piece);
			_board.AddTile(copy);
			return copy;
		}
		#endregion

		#region steps between moves
		/// <summary>
		/// Places the three tiles shown as next on empty cells picked at random (as many as fit),
		/// draws the next three, lets the wind blow and clears the lines the new tiles made.
		/// </summary>
		public StepResult AfterStep(){
			StepResult result = new StepResult();
			List<TileBase> lstEmpty = _board.GetEmptyTiles();
			foreach (TileBase tile in _lstNextTiles) {
				if (lstEmpty.Count == 0) {
					break;
				}
				TileBase cell = lstEmpty[Random.Range(0, lstEmpty.Count)];
				lstEmpty.Remove(cell);
				tile.SetPos(cell);
				_board.AddTile(tile);
				result.lstNewTiles.Add(tile);
			}
			_lstNextTiles = generateNextTiles();
			result.lstWindmillChangeResult = blow();
			result.clearResult = clearLines(null);
			result.gameStatus = getStatus();
			return result;
		}

		/// <summary>
		/// Conveyors carry, the wind blows, creatures crawl and clouds drift, then the lines this made
		/// clear.
		/// </summary>
		public StepResult AutoStep(){
			StepResult result = new StepResult();
			result.lstConveyorChangeResult = convey();
			result.lstWindmillChangeResult = blow();
			crawl();
			result.clearResult = clearLines(null);
			result.gameStatus = getStatus();
			return result;
		}

		/// <summary>
		/// A new game starts with the wind blowing once.
		/// </summary>
		public StepResult NewGameStep(){
			return WindStep();
		}

		public StepResult WindStep(){
			StepResult result = new StepResult();
			result.lstWindmillChangeResult = blow();
			result.clearResult = clearLines(null);
			result.gameStatus = getStatus();
			return result;
		}

		/// <summary>
		/// Every ink bottle spills ink onto its first empty neighbour (up, right, down, left); the
		/// bottles that spilled go into lstAnimInkBottle.
		/// </summary>
		public List<SpecialTile> generateAllInk(ref List<SpecialTile> lstAnimInkBottle){
			List<SpecialTile> lstInk = new List<SpecialTile>();
			foreach (SpecialTile bottle in _board._lstSpecialTiles.FindAll(st => st.IsInkBottle())) {
				foreach (Direction d in _sides) {
					TileBase next = Board.Next(bottle, d);
					if (_board.IsBoardTileEmpty(next)) {
						SpecialTile ink = new SpecialTile(next.GetX(), next.GetY(), SpecialTileType.Ink);
						_board.AddTile(ink);
						lstInk.Add(ink);
						lstAnimInkBottle.Add(bottle);
						break;
					}
				}
			}
			return lstInk;
		}

		public List<TileBase> getNextGenerateTiles(){
			return _lstNextTiles;
		}

		/// <summary>
		/// Three balls of the stage's colours; in endless mode EndlessMode draws them from the config
		/// of the current level, which goes up once the score passes its LevelMaxScore.
		/// </summary>
		List<TileBase> generateNextTiles(){
			if (_config.stageMode == TALVOZOStageMode.Endless) {
				TALVOZOConfigManager cfgManager = TALVOZOConfigManager.sharedConfigManager();
				EndlessModeConfig cfg = cfgManager.GetEndlessModeConfig(_endlessLevel);
				while (_score >= cfg.LevelMaxScore && cfgManager.GetEndlessModeConfig(_endlessLevel + 1) != null) {
					cfg = cfgManager.GetEndlessModeConfig(++_endlessLevel);
				}
				List<SpecialTile> lstSpecial = _board._lstSpecialTiles;
				return EndlessMode.GenerateNextTiles(cfg, _board._lstWallTiles.Count, lstSpecial.FindAll(st => st.IsInkBottle()).Count,
					_board._lstLivingTile.Count, lstSpecial.FindAll(st => st.IsBox()).Count);
			}
			List<TileBase> lstTiles = new List<TileBase>();
			for (int i = 0; i < 3; i++) {
				lstTiles.Add(new BallTile(0, 0, (BallColor)Random.Range(0, _config.colorCount)));
			}
			return lstTiles;
		}

		/// <summary>
		/// Win when every goal is met, or in Score mode when the score reaches star1 (the scene adds a
		/// clear's score after playing it, so that shows from the following step); endless mode is
		/// never won. Lose when no empty cell is left.
		/// </summary>
		TALVOZOGameStatus getStatus(){
			TALVOZOStageMode mode = _config.stageMode;
			if (mode == TALVOZOStageMode.Score ? _score >= _config.star1 : mode != TALVOZOStageMode.Endless && _stageGoal.IsDone()) {
				return TALVOZOGameStatus.Win;
			}
			return _board.GetEmptyTiles().Count == 0 ? TALVOZOGameStatus.Lose : TALVOZOGameStatus.InProgress;
		}

		static Direction opposite(Direction d){
			return (Direction)((int)d % 2 == 1 ? (int)d + 1 : (int)d - 1);
		}

		static void record(ChangeResult cr, TileBase old, TileBase copy){
			if (old is BallTile) {
				cr.lstClearBall.Add((BallTile)old);
				cr.lstNewBall.Add((BallTile)copy);
			} else if (old is SpecialTile) {
				cr.lstClearBomb.Add((SpecialTile)old);
				cr.lstNewBomb.Add((SpecialTile)copy);
			} else if (old is WallTile) {
				cr.lstClearWallTile.Add((WallTile)old);
				cr.lstNewWallTile.Add((WallTile)copy);
			} else if (old is LivingTile) {
				cr.lstClearLiving.Add((LivingTile)old);
				cr.lstNewLiving.Add((LivingTile)copy);
			} else if (old is CoveredTile) {
				cr.lstClearCovered.Add((CoveredTile)old);
				cr.lstNewCovered.Add((CoveredTile)copy);
			}
		}

		/// <summary>
		/// Each windmill blows along its row or column towards its direction: the pieces the player
		/// could move on that line slide that way until the edge, a clapboard or a filled cell stops
		/// them, the ones furthest downwind first. One change result per windmill.
		/// </summary>
		List<ChangeResult> blow(){
			List<ChangeResult> lstChange = new List<ChangeResult>();
			foreach (TileBase windmill in _board.GetWindmill()) {
				Direction d = windmill.GetDirection();
				if (d < Direction.RowLeft || d > Direction.ColDown) {
					continue;
				}
				ChangeResult cr = new ChangeResult();
				TileBase cell = windmill;
				while (inBoard(Board.Next(cell, d))) {
					cell = Board.Next(cell, d);
				}
				for (; inBoard(cell); cell = Board.Next(cell, opposite(d))) {
					TileBase piece = getMovable(cell);
					TileBase to = cell;
					while (piece != null && _board.IsBoardTileEmpty(Board.Next(to, d)) && !_board.IsBlocked(to, Board.Next(to, d))) {
						to = Board.Next(to, d);
					}
					if (to != cell) {
						record(cr, piece, move(piece, to.GetX(), to.GetY()));
					}
				}
				lstChange.Add(cr);
			}
			return lstChange;
		}

		static bool inBoard(TileBase tile){
			return tile.GetX() >= 0 && tile.GetY() >= 0 && tile.GetX() < Board.Size && tile.GetY() < Board.Size;
		}

		/// <summary>
		/// Every conveyor carries what fills its cell one cell on, all at once. A piece stays when
		/// its next cell is off the board or behind a clapboard, when something that stays fills
		/// that cell, or when another piece is carried there too. A knot rides with its ball.
		/// </summary>
		List<ChangeResult> convey(){
			Dictionary<TileBase, TileBase> dicMove = new Dictionary<TileBase, TileBase>();
			foreach (FloorTile ft in _board._lstFloorTile) {
				TileBase piece = _board.GetPiece(ft.GetX(), ft.GetY());
				TileBase next = Board.Next(ft, ft.GetDirection());
				if (piece != null && ft.GetDirection() >= Direction.RowLeft && ft.GetDirection() <= Direction.ColDown
					&& _board.IsVisible(next.GetX(), next.GetY()) && !_board.IsBlocked(ft, next)) {
					dicMove[piece] = next;
				}
			}
			bool isChanged = true;
			while (isChanged) {
				isChanged = false;
				foreach (KeyValuePair<TileBase, TileBase> kv in new List<KeyValuePair<TileBase, TileBase>>(dicMove)) {
					TileBase other = _board.GetPiece(kv.Value.GetX(), kv.Value.GetY());
					int shared = new List<TileBase>(dicMove.Values).FindAll(t => t.IsCoordEqualTo(kv.Value)).Count;
					if ((other != null && !dicMove.ContainsKey(other)) || shared > 1) {
						dicMove.Remove(kv.Key);
						isChanged = true;
					}
				}
			}
			List<TileBase> lstKnot = new List<TileBase>();
			foreach (TileBase piece in dicMove.Keys) {
				CoveredTile ct = _board.GetCovered(piece.GetX(), piece.GetY());
				lstKnot.Add(ct != null && ct.GetTileType() == CoveredTileType.Knot ? ct : null);
			}
			ChangeResult cr = new ChangeResult();
			int i = 0;
			foreach (KeyValuePair<TileBase, TileBase> kv in dicMove) {
				if (lstKnot[i] != null) {
					record(cr, lstKnot[i], move(lstKnot[i], kv.Value.GetX(), kv.Value.GetY()));
				}
				record(cr, kv.Key, move(kv.Key, kv.Value.GetX(), kv.Value.GetY()));
				i++;
			}
			return dicMove.Count > 0 ? new List<ChangeResult> { cr } : new List<ChangeResult>();
		}

		/// <summary>
		/// Creatures crawl and clouds drift in place; each remembers where it started, and its sprite
		/// moves from there.
		/// </summary>
		void crawl(){
			foreach (LivingTile lt in _board._lstLivingTile) {
				lt.SetOriginalPos();
				for (int i = 0; i < lt.GetStep(); i++) {
					List<Direction> lstWay = new List<Direction>(_sides);
					lstWay.Insert(0, lt.GetDirection());
					Direction way = lstWay.Find(d => _board.IsBoardTileEmpty(Board.Next(lt, d)) && !_board.IsBlocked(lt, Board.Next(lt, d)));
					if (way == Direction.None) {
						break;
					}
					lt.SetDirection(way);
					lt.SetPos(Board.Next(lt, way));
				}
			}
			foreach (CoveredTile ct in _board._lstCoveredTile) {
				ct.SetOriginalPos();
				Direction d = ct.GetDirection();
				if (ct.GetTileType() != CoveredTileType.Cloud || d < Direction.RowLeft || d > Direction.ColDown) {
					continue;
				}
				if (!_board.IsVisible(Board.Next(ct, d).GetX(), Board.Next(ct, d).GetY())) {
					ct.SetDirection(opposite(d));
				}
				TileBase next = Board.Next(ct, ct.GetDirection());
				if (_board.IsVisible(next.GetX(), next.GetY())) {
					ct.SetPos(next);
				}
			}
		}
		#endregion

		#region tools
		StepResult toolResult(TileBase at, ClearResult cr){
			StepResult result = new StepResult();
			result.tileFrom = at;
			result.tileTo = at;
			result.lstPathSegment = null;
			result.clearResult = cr;
			result.gameStatus = getStatus();
			return result;
		}

		/// <summary>
		/// A tool that clears as a blast does: the hammer the cell, the cross bomb its row and column,
		/// the big bang the nine cells around it, the chain bomb every ball of the colour of the ball
		/// on the cell.
		/// </summary>
		public StepResult UseBombTool(GameToolBase.ToolType tool, TileBase at){
			BallTile ball = _board.GetBall(at.GetX(), at.GetY());
			List<TileBase> lstArea = tool == GameToolBase.ToolType.Hammer ? new List<TileBase> { new TileBase(at.GetX(), at.GetY()) }
				: tool == GameToolBase.ToolType.CrossBomb ? bombArea(BombType.CrossEliminate, at, BallColor.Red)
				: tool == GameToolBase.ToolType.BigBang ? bombArea(BombType.Area9Eliminate, at, BallColor.Red)
				: ball == null ? new List<TileBase>() : bombArea(BombType.SameColorEliminate, at, ball.GetColor());
			return toolResult(at, clear(new List<BallTile>(), lstArea, null));
		}

		/// <summary>
		/// The time machine puts the board back as it was before the last move; false when there is
		/// no move to take back.
		/// </summary>
		public bool TakeBackStep(){
			if (_lastBoard == null) {
				return false;
			}
			_board = _lastBoard;
			_lastBoard = null;
			return true;
		}

		/// <summary>
		/// The skill clears every ball of the colour the board holds most of.
		/// </summary>
		public StepResult UseSkill(){
			BallTile most = null;
			int max = 0;
			foreach (BallTile ball in _board._lstBalls) {
				int count = _board._lstBalls.FindAll(b => !b.IsRainbow() && b.GetColor() == ball.GetColor()).Count;
				if (count > max) {
					max = count;
					most = ball;
				}
			}
			return most == null ? toolResult(new TileBase(0, 0), new ClearResult()) : UseBombTool(GameToolBase.ToolType.ChainBomb, most);
		}

		/// <summary>
		/// The wand turns the ball on the cell into a rainbow ball; null when no ball is there.
		/// </summary>
		public ChangeResult UseWand(TileBase at){
			BallTile ball = _board.GetBall(at.GetX(), at.GetY());
			if (ball == null) {
				return null;
			}
			ChangeResult cr = new ChangeResult();
			BallTile rainbow = new BallTile(at.GetX(), at.GetY(), BallType.Rainbow);
			_board.RemoveTile(ball);
			_board.AddTile(rainbow);
			record(cr, ball, rainbow);
			return cr;
		}

		/// <summary>
		/// Change place swaps the pieces on two cells; null unless both hold a piece the player could
		/// move.
		/// </summary>
		public ChangeResult UseChangePlace(TileBase first, TileBase last){
			TileBase a = getMovable(first);
			TileBase b = getMovable(last);
			if (a == null || b == null || a == b) {
				return null;
			}
			ChangeResult cr = new ChangeResult();
			TileBase copyA = a.CopyTo(b.GetX(), b.GetY());
			TileBase copyB = b.CopyTo(a.GetX(), a.GetY());
			_board.RemoveTile(a);
			_board.RemoveTile(b);
			_board.AddTile(copyA);
			_board.AddTile(copyB);
			record(cr, a, copyA);
			record(cr, b, copyB);
			return cr;
		}

		/// <summary>
		/// The lines a tool's change made clear, as after a move to the cell.
		/// </summary>
		public StepResult ClearAfterTool(TileBase at){
			return toolResult(at, clearLines(at));
		}
		#endregion

		#region clears
		static readonly int[,] _lines = { { 1, 0 }, { 0, 1 }, { 1, 1 }, { 1, -1 } };

		BallTile[,] ballGrid(){
			BallTile[,] grid = new BallTile[Board.Size, Board.Size];
			foreach (BallTile ball in _board._lstBalls) {
				grid[ball.GetX(), ball.GetY()] = ball;
			}
			return grid;
		}

		static bool matches(BallTile[,] grid, int x, int y, int color){
			return x >= 0 && y >= 0 && x < Board.Size && y < Board.Size && grid[x, y] != null
				&& (grid[x, y].IsRainbow() || (int)grid[x, y].GetColor() == color);
		}

		/// <summary>
		/// Every ball in a line of five or more of one colour along a row, a column or either
		/// diagonal (the four lines of Direction); a rainbow ball stands in for any colour.
		/// </summary>
		static List<BallTile> findLines(BallTile[,] grid){
			List<BallTile> lstBall = new List<BallTile>();
			for (int color = (int)BallColor.Red; color <= (int)BallColor.RosyBrown; color++) {
				for (int l = 0; l < 4; l++) {
					int dx = _lines[l, 0];
					int dy = _lines[l, 1];
					for (int x = 0; x < Board.Size; x++) {
						for (int y = 0; y < Board.Size; y++) {
							if (!matches(grid, x, y, color) || matches(grid, x - dx, y - dy, color)) {
								continue;
							}
							List<BallTile> lstRun = new List<BallTile>();
							for (int i = 0; matches(grid, x + i * dx, y + i * dy, color); i++) {
								lstRun.Add(grid[x + i * dx, y + i * dy]);
							}
							if (lstRun.Count >= 5 && lstRun.Exists(b => !b.IsRainbow())) {
								lstBall.AddRange(lstRun.FindAll(b => !lstBall.Contains(b)));
							}
						}
					}
				}
			}
			return lstBall;
		}

		/// <summary>
		/// The balls other than this one that would clear if it stood on the cell.
		/// </summary>
		List<BallTile> linesIfMoved(BallTile ball, TileBase cell){
			BallTile[,] grid = ballGrid();
			grid[ball.GetX(), ball.GetY()] = null;
			grid[cell.GetX(), cell.GetY()] = ball;
			List<BallTile> lstBall = findLines(grid);
			lstBall.Remove(ball);
			return lstBall;
		}

		/// <summary>
		/// Clears the lines on the board. Six balls or more leave a new special where the line was
		/// made (at the moved piece, else at the first ball): six a bomb, seven a stick grenade,
		/// eight or more a space bomb.
		/// </summary>
		ClearResult clearLines(TileBase at){
			List<BallTile> lstLine = findLines(ballGrid());
			return clear(lstLine, new List<TileBase>(), lstLine.Count == 0 ? null : at ?? lstLine[0]);
		}

		/// <summary>
		/// The cells a bomb ball's type covers from its cell.
		/// </summary>
		List<TileBase> bombArea(BombType type, TileBase at, BallColor color){
			List<TileBase> lstCell = new List<TileBase>();
			for (int x = 0; x < Board.Size; x++) {
				for (int y = 0; y < Board.Size; y++) {
					int dx = x - at.GetX();
					int dy = y - at.GetY();
					BallTile ball = _board.GetBall(x, y);
					bool isIn = type == BombType.RowEliminate ? dy == 0
						: type == BombType.ColEliminate ? dx == 0
						: type == BombType.SlashEliminate ? dx == dy
						: type == BombType.BackSlashEliminate ? dx == -dy
						: type == BombType.Area9Eliminate ? dx * dx <= 1 && dy * dy <= 1
						: type == BombType.XLineEliminate ? dx == dy || dx == -dy
						: type == BombType.CrossEliminate ? dx == 0 || dy == 0
						: ball != null && !ball.IsRainbow() && ball.GetColor() == color;
					if (isIn) {
						lstCell.Add(new TileBase(x, y));
					}
				}
			}
			return lstCell;
		}

		/// <summary>
		/// A bomb clears the nine cells around it, a stick grenade its row and column, a space bomb
		/// both its diagonals.
		/// </summary>
		List<TileBase> explodeArea(SpecialTile st, TileBase at){
			BombType type = st.IsBomb() ? BombType.Area9Eliminate : st.IsStickGrenade() ? BombType.CrossEliminate : BombType.XLineEliminate;
			return bombArea(type, at, BallColor.Red);
		}

		static void addNew<T>(List<T> lst, T tile) where T : TileBase {
			if (tile != null && !lst.Contains(tile)) {
				lst.Add(tile);
			}
		}

		/// <summary>
		/// Clears one level: the given balls and every ball in the area, widened by the areas of the
		/// bomb balls among them. Walls, specials and creatures on a cleared cell or beside a cleared
		/// ball are hit; jelly, covers and space bombs only on a cleared cell. Bombs, stick grenades
		/// and space bombs that are hit go off, and what they clear is the next level. The goals
		/// count each level.
		/// </summary>
		ClearResult clear(List<BallTile> lstLine, List<TileBase> lstArea, TileBase newSpecialAt){
			ClearResult cr = new ClearResult();
			List<TileBase> lstCell = new List<TileBase>(lstArea);
			foreach (BallTile ball in lstLine) {
				addNew(cr.lstBall, ball);
			}
			foreach (TileBase cell in lstArea) {
				addNew(cr.lstBall, _board.GetBall(cell.GetX(), cell.GetY()));
			}
			for (int i = 0; i < cr.lstBall.Count; i++) {
				BallTile ball = cr.lstBall[i];
				lstCell.Add(ball);
				if (ball.IsBomb()) {
					foreach (TileBase cell in bombArea(ball.GetBombType(), ball, ball.GetColor())) {
						lstCell.Add(cell);
						addNew(cr.lstBall, _board.GetBall(cell.GetX(), cell.GetY()));
					}
				}
			}
			List<TileBase> lstNear = new List<TileBase>(lstCell);
			foreach (BallTile ball in cr.lstBall) {
				_board.RemoveTile(ball);
				foreach (Direction d in _sides) {
					lstNear.Add(Board.Next(ball, d));
				}
			}
			foreach (TileBase cell in lstNear) {
				int x = cell.GetX();
				int y = cell.GetY();
				WallTile wall = _board.GetWall(x, y);
				if (wall != null && !cr.lstWallTile.Contains(wall)) {
					wall.Hit();
					cr.lstWallTile.Add(wall);
				}
				SpecialTile st = _board.GetSpecial(x, y, false);
				if (st != null && st.IsExplosive()) {
					addNew(cr.lstExplodeBomb, st);
				} else if (st != null && !cr.lstSpecialTile.Contains(st) && !cr.lstBeAttackedSpecialTile.Contains(st)) {
					(st.Hit() ? cr.lstSpecialTile : cr.lstBeAttackedSpecialTile).Add(st);
				}
				LivingTile lt = _board.GetLiving(x, y);
				if (lt != null && !cr.lstBeAttackedLivingTile.Contains(lt) && !cr.lstDeadLivingTile.Contains(lt)) {
					lt.SetBlood(lt.GetBlood() - 1);
					(lt.IsDead() ? cr.lstDeadLivingTile : cr.lstBeAttackedLivingTile).Add(lt);
				}
			}
			foreach (TileBase cell in lstCell) {
				JellyTile jelly = _board.GetJelly(cell.GetX(), cell.GetY());
				if (jelly != null && !cr.lstJelly.Contains(jelly)) {
					jelly.Hit();
					cr.lstJelly.Add(jelly);
				}
				addNew(cr.lstCoveredTile, _board.GetCovered(cell.GetX(), cell.GetY()));
				SpecialTile spaceBomb = _board.GetSpecial(cell.GetX(), cell.GetY(), true);
				if (spaceBomb != null && spaceBomb.IsSpaceBomb()) {
					addNew(cr.lstExplodeBomb, spaceBomb);
				}
			}
			cr.lstWallTile.FindAll(w => w.GetLevel() == WallTileLevel.Empty).ForEach(_board.RemoveTile);
			cr.lstJelly.FindAll(j => j.GetLevel() == JellyTileLevel.Empty).ForEach(_board.RemoveTile);
			cr.lstCoveredTile.ForEach(_board.RemoveTile);
			cr.lstSpecialTile.ForEach(_board.RemoveTile);
			cr.lstDeadLivingTile.ForEach(_board.RemoveTile);
			cr.lstExplodeBomb.ForEach(_board.RemoveTile);
			if (newSpecialAt != null && lstLine.Count >= 6) {
				SpecialTileType type = lstLine.Count == 6 ? SpecialTileType.Bomb : lstLine.Count == 7 ? SpecialTileType.StickGrenade : SpecialTileType.SpaceBomb;
				SpecialTile st = new SpecialTile(newSpecialAt.GetX(), newSpecialAt.GetY(), type);
				_board.AddTile(st);
				cr.lstNewSpecialTile.Add(st);
			}
			_stageGoal.Count(cr);
			if (cr.lstExplodeBomb.Count > 0) {
				List<TileBase> lstBlast = new List<TileBase>();
				foreach (SpecialTile bomb in cr.lstExplodeBomb) {
					lstBlast.AddRange(explodeArea(bomb, bomb));
				}
				cr.bombClearResult = clear(new List<BallTile>(), lstBlast, null);
			}
			return cr;
		}
		#endregion
	}
}
