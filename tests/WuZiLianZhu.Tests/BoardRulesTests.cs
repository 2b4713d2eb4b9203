/*
 * Xunit tests that build small stages from text rows and drive GameLogic through moves, spawns and
 * automatic steps, checking paths, line clears, scoring, special tiles, obstacles, goals and win
 * or loss. Stage turns rows into a StageConfig, and Game adds any extra tiles before initialising
 * GameLogic with it; Move fetches the ball from the board and passes it to StepBall. Most tests
 * share one setup: four reds along row 0 and a red at (8,8) that is moved to (4,0) to finish a
 * five-ball line. Scores are checked only after the test itself passes the step result to
 * AddScore.
 */
using System.Collections.Generic;
using System.Linq;
using WuZiLianZhu;
using Xunit;

public class BoardRulesTests
{
    // rows[y][x]: '.' empty, r/b/g/y a ball of that colour, '*' a rainbow ball, '#' a Primary wall.
    internal static StageConfig Stage(TALVOZOStageMode mode, params string[] rows)
    {
        // colorCount 4 matches the four letters r, b, g and y; star1 of 50 equals what one
        // five-ball clear scores in the combo test, so the Score-mode test wins with a single
        // clear.
        var cfg = new StageConfig { stageMode = mode, colorCount = 4, star1 = 50 };
        // Rows may be shorter than the board or empty (""), because only the listed cells get
        // tiles and every other cell stays empty.
        for (int y = 0; y < rows.Length; y++)
            for (int x = 0; x < rows[y].Length; x++)
            {
                char c = rows[y][x];
                if (c == '#') cfg.lstTiles.Add(new WallTile(x, y, WallTileType.Primary, WallEquipType.Empty));
                else if (c == '*') cfg.lstBallTiles.Add(new BallTile(x, y, BallType.Rainbow));
                else if (c != '.') cfg.lstBallTiles.Add(new BallTile(x, y, (BallColor)"rbgy".IndexOf(c)));
            }
        return cfg;
    }

    internal static GameLogic Game(StageConfig cfg, params TileBase[] tiles)
    {
        // The cfg is changed in place, so each game needs a fresh StageConfig, which is why the
        // gateway test calls Stage again for its second game.
        cfg.lstTiles.AddRange(tiles);
        return new GameLogic().initWithConfig(cfg);
    }

    static GameLogic Game(params string[] rows) => Game(Stage(TALVOZOStageMode.Clear, rows));
    static TileBase At(int x, int y) => new TileBase(x, y);
    static string Xy(TileBase t) => t.GetX() + "," + t.GetY();
    /// <summary>
    /// StepBall takes the BallTile found at the start cell, but only a plain TileBase for the
    /// destination.
    /// </summary>
    static StepResult Move(GameLogic g, int x, int y, int toX, int toY) => g.StepBall(g._board.GetBall(x, y), At(toX, toY));

    // Four reds on the bottom row and one at (8,8) that completes them at (4,0).
    const string RedRow = "rrrr.....";
    static readonly string[] RedRowAndMover = { RedRow, ".........", ".........", ".........", ".........", ".........", ".........", ".........", "........r" };

    [Fact]
    public void MoveGoesAlongAFreePathAndIsRefusedWhenWalledIn()
    {
        // The red at (0,0) is shut in by walls at (1,0) and (0,1); the blue at (8,0) has walls at
        // (7,1) and (8,1) below it, so its way to (8,2) must go round through column 6.
        GameLogic g = Game("r#......b", "#......##");
        // A walled-in ball gets null from both PreStep and StepBall, and an empty move area,
        // whatever the target.
        Assert.Null(g.PreStep(At(0, 0), At(5, 5)));
        Assert.Null(Move(g, 0, 0, 5, 5));
        Assert.Empty(g.GetMoveArea(At(0, 0)));

        PreStepResult pre = g.PreStep(At(8, 0), At(8, 2));
        // The path runs in orthogonal steps round the walls and lists both the start and the end,
        // all in a single segment because no gateway is crossed.
        Assert.Equal("8,0 7,0 6,0 6,1 6,2 7,2 8,2", string.Join(" ", pre.lstPathSegment.Single().lstPath.Select(Xy)));
        StepResult r = Move(g, 8, 0, 8, 2);
        Assert.Equal("8,0", Xy(r.tileFrom));
        Assert.Equal(BallColor.Blue, ((BallTile)r.tileTo).GetColor());
        Assert.Null(g._board.GetBall(8, 0));
        Assert.Same(r.tileTo, g._board.GetBall(8, 2));
        // A plain move creates no tiles; new tiles come from AfterStep, as the preview tests show.
        Assert.Empty(r.lstNewTiles);
    }

    [Fact]
    public void GatewaysJoinTheirCellsAndClapboardsBlockASide()
    {
        var gateways = new TileBase[] {
            new SpaceTile(0, 0, SpaceTileType.Gateway, Direction.RowLeft, At(8, 8)),
            new SpaceTile(8, 8, SpaceTileType.Gateway, Direction.ColUp, At(0, 0)) };
        // The red at (1,0) is boxed in by walls at (2,0) and (1,1), so its only way to (7,8) is
        // through the gateway at (0,0), which leads into (8,8).
        List<PathSegment> path = Game(Stage(TALVOZOStageMode.Clear, ".r#", ".#"), gateways).PreStep(At(1, 0), At(7, 8)).lstPathSegment;
        // Each side of the gateway is its own segment: path[0] records the gateway at (0,0) as
        // GateWayStart, and path[1] records (8,8) as GateWayEnd.
        Assert.Equal(new[] { "1,0 0,0", "8,8 7,8" }, path.Select(s => string.Join(" ", s.lstPath.Select(Xy))));
        Assert.Equal("0,0", Xy(path[0].GateWayStart));
        Assert.Equal("8,8", Xy(path[1].GateWayEnd));

        // A clapboard on the red's own cell, facing left, closes the one exit toward the gateway,
        // so no path is found.
        var clapboard = new SpaceTile(1, 0, SpaceTileType.ClapBoard, Direction.RowLeft, null);
        Assert.Null(Game(Stage(TALVOZOStageMode.Clear, ".r#", ".#"), gateways.Append(clapboard).ToArray()).PreStep(At(1, 0), At(7, 8)));
    }

    [Fact]
    public void BoardTilesAreInvisibleEnabledOrOccupied()
    {
        StageConfig cfg = Stage(TALVOZOStageMode.Clear, ".r");
        cfg.lstInvisibleTiles.Add(At(0, 0));
        Board board = Game(cfg)._board;
        // The test relies on row 0 coming out in x order: (0,0) is invisible, (1,0) holds the red
        // and (2,0) is free.
        Assert.Equal(new[] { BoardTileType.Invisible, BoardTileType.Occupied, BoardTileType.Enabled }, board._lstBoardTiles.Where(t => t.GetY() == 0).Take(3).Select(t => t.GetType()));
        // 79 is the 81 cells less the invisible one and the one holding the red.
        Assert.Equal(79, board.GetEmptyTiles().Count);
    }

    [Theory]
    [InlineData(1, 0, 5)]
    [InlineData(0, 1, 5)]
    [InlineData(1, 1, 5)]
    [InlineData(1, -1, 5)]
    [InlineData(1, 0, 4)]
    [InlineData(1, -1, 4)]
    public void FiveInARowColumnOrDiagonalClearAndScoreButFourDoNot(int dx, int dy, int length)
    {
        // Up-diagonals start on row 6 so that their cells stay on the board (dy -1, length 5 gives
        // (1,6) to (5,2)); every other line starts on row 1 and ends by row 5.
        int sy = dy < 0 ? 6 : 1;
        StageConfig cfg = Stage(TALVOZOStageMode.Clear);
        for (int i = 0; i < length - 1; i++) cfg.lstBallTiles.Add(new BallTile(1 + i * dx, sy + i * dy, BallColor.Red));
        cfg.lstBallTiles.Add(new BallTile(8, 8, BallColor.Red));
        GameLogic g = Game(cfg);
        // The target finishes the line; for example, dx 1, dy 0 and length 5 put reds at (1,1) to
        // (4,1) and the target at (5,1).
        int toX = 1 + (length - 1) * dx, toY = sy + (length - 1) * dy;
        int cleared = length >= 5 ? length : 0;

        // lstAheadDestoryBall lists the placed balls the move would clear, without the mover: 4
        // for a five-line and none for a four-line.
        Assert.Equal(cleared == 0 ? 0 : length - 1, g.PreStep(At(8, 8), At(toX, toY)).lstAheadDestoryBall.Count);
        StepResult r = Move(g, 8, 8, toX, toY);
        g.AddScore(r, true);
        Assert.Equal(cleared, r.clearResult.lstBall.Count);
        // A four-line leaves all 4 balls (three placed plus the mover) on the board, while a
        // five-line leaves none.
        Assert.Equal(length - cleared, g._board._lstBalls.Count);
        Assert.Equal(cleared * TALVOZODefine.ScorePerBall, g.GetScore());
    }

    [Fact]
    public void SuggestionsAndTheMovableAreaShowTheLinesABallCanMake()
    {
        GameLogic g = Game(RedRowAndMover);
        // For the mover, the movable area holds the four reds it could line up with, not the empty
        // target cell (4,0).
        Assert.Equal(new[] { "0,0", "1,0", "2,0", "3,0" }, g.GetMovableTileArea(At(8, 8)).Select(Xy).OrderBy(s => s));
        // The suggestions start with the ball to move and then list the line it would make, 5
        // balls in all.
        Assert.Equal("8,8", Xy(g.GetSuggestionBalls()[0]));
        Assert.Equal(5, g.GetSuggestionBalls().Count);
        Assert.True(g.HasBallToOperate());
        // A ball walled in on both open sides leaves nothing to operate.
        Assert.False(Game("r#", "#").HasBallToOperate());
    }

    [Fact]
    public void CombosGrowWithClearingMovesAndEndOnAMoveThatClearsNothing()
    {
        GameLogic g = Game(RedRow, "", "bbbb", "", "g", "", "........b", "", "........r");
        // The first move clears reds (0,0) to (4,0); the second moves the blue from (8,6) to
        // (4,2), finishing blues (0,2) to (4,2).
        g.AddScore(Move(g, 8, 8, 4, 0), true);
        g.AddScore(Move(g, 8, 6, 4, 2), true);
        Assert.Equal(2, g.GetCombo());
        // Each five-ball clear is worth 50, and the second is multiplied by the combo count of 2:
        // 50 + 100 = 150.
        Assert.Equal(50 + 50 * 2, g.GetScore());
        // The lone green moving one cell makes no line, which resets the combo to 0.
        g.AddScore(Move(g, 0, 4, 0, 5), true);
        Assert.Equal(0, g.GetCombo());
    }

    [Fact]
    public void ARainbowStandsInForAnyColourAndABombBallClearsItsArea()
    {
        StageConfig cfg = Stage(TALVOZOStageMode.Clear, "rr*r.", ".........", ".........", ".........", ".........", "b", ".........", ".........", "........r");
        // lstBallTiles[0] is the red at (0,0), the first cell parsed; its ColEliminate bomb clears
        // column 0 when it goes, taking the blue at (0,5).
        cfg.lstBallTiles[0].SetBallBomb(BombType.ColEliminate);
        StepResult r = Move(Game(cfg), 8, 8, 4, 0);
        // 6 is the five-cell row, with the rainbow at (2,0) counted as red, plus that blue.
        Assert.Equal(6, r.clearResult.lstBall.Count);
        Assert.Contains(r.clearResult.lstBall, b => Xy(b) == "0,5");
        // Even with 6 balls cleared, the line itself is only five long, so no special tile is
        // left; specials come from longer lines, as the next test shows.
        Assert.Empty(r.clearResult.lstNewSpecialTile);
    }

    [Theory]
    [InlineData(6, SpecialTileType.Bomb)]
    [InlineData(7, SpecialTileType.StickGrenade)]
    [InlineData(8, SpecialTileType.SpaceBomb)]
    public void LongerLinesLeaveASpecialWhereTheMoveEnded(int length, SpecialTileType type)
    {
        GameLogic g = Game(new string('r', length - 1), ".........", "........r");
        // For length 7, reds sit at (0,0) to (5,0) and the mover ends at (6,0), where the
        // StickGrenade appears.
        StepResult r = Move(g, 8, 2, length - 1, 0);
        SpecialTile st = r.clearResult.lstNewSpecialTile.Single();
        Assert.Equal(type, st.GetSpecialType());
        Assert.Equal((length - 1) + ",0", Xy(st));
        // The new special is put on the board as well as being reported in the result.
        Assert.Contains(st, g._board._lstSpecialTiles);
    }

    [Fact]
    public void NewTilesComeFromThePreviewAndClearTheLinesTheyMake()
    {
        string walls = "#########";
        // Every cell but (4,0) holds a red or a wall, so a spawned ball can land only there;
        // colorCount 1 makes it match the reds and complete the row.
        StageConfig cfg = Stage(TALVOZOStageMode.Clear, "rrrr.####", walls, walls, walls, walls, walls, walls, walls, walls);
        cfg.colorCount = 1;
        GameLogic g = Game(cfg);
        List<TileBase> preview = g.getNextGenerateTiles();

        StepResult r = g.AfterStep();
        // Only the first preview tile is placed because there is just one free cell, and it is the
        // very object that was in the preview.
        Assert.Same(preview[0], r.lstNewTiles.Single());
        Assert.Equal("4,0", Xy(r.lstNewTiles[0]));
        Assert.Equal(5, r.clearResult.lstBall.Count);
        // The preview is refilled to three tiles, and preview[1], which was never placed, is
        // dropped rather than carried over.
        Assert.Equal(3, g.getNextGenerateTiles().Count);
        Assert.DoesNotContain(preview[1], g.getNextGenerateTiles());
        Assert.Equal(TALVOZOGameStatus.InProgress, r.gameStatus);
    }

    [Fact]
    public void TheStageIsLostWhenNewTilesFillTheBoard()
    {
        string walls = "#########";
        // Only (0,0) and (1,0) are free, so the two tiles placed by AfterStep fill the board
        // without making a line, and the stage is lost.
        GameLogic g = Game("..#######", walls, walls, walls, walls, walls, walls, walls, walls);
        StepResult r = g.AfterStep();
        Assert.Equal(2, r.lstNewTiles.Count);
        Assert.Equal(TALVOZOGameStatus.Lose, r.gameStatus);
    }

    [Fact]
    public void JellyAndCoversOnClearedCellsWearAndGoalsCountDownToAWin()
    {
        StageConfig cfg = Stage(TALVOZOStageMode.Clear, RedRowAndMover);
        cfg.lstClearGoal.Add(new TALVOZOStageClearGoal((int)TALVOZOClearModeType.Jelly, 1));
        cfg.lstClearGoal.Add(new TALVOZOStageClearGoal((int)TALVOZOClearModeType.ElementALv5, 6));
        GameLogic g = Game(cfg, new JellyTile(0, 0, JellyTileLevel.Single), new JellyTile(1, 0, JellyTileLevel.Double), new CoveredTile(2, 0, CoveredTileType.Knot));
        // A ball under a Knot cover cannot move, so PreStep from (2,0) finds nothing.
        Assert.Null(g.PreStep(At(2, 0), At(2, 5)));

        StepResult r = Move(g, 8, 8, 4, 0);
        Assert.Equal(2, r.clearResult.lstJelly.Count);
        // The Double jelly at (1,0) drops to Single, and the Single at (0,0) is removed.
        Assert.Equal(JellyTileLevel.Single, g._board.GetJelly(1, 0).GetLevel());
        Assert.Null(g._board.GetJelly(0, 0));
        Assert.Single(r.clearResult.lstCoveredTile);
        Assert.Empty(g._board._lstCoveredTile);
        // The Jelly goal falls from 1 to 0 as the jelly at (0,0) goes, and the ElementALv5 goal
        // falls by the five cleared balls, from 6 to 1.
        Assert.Equal(new[] { 0, 1 }, g._stageGoal.lstClearGoal.Select(goal => goal.value));
        Assert.Equal(TALVOZOGameStatus.InProgress, r.gameStatus);

        // Reds at (5,5) to (8,5) and (0,8) are added straight to the board; moving (0,8) to (4,5)
        // clears five more, which brings the last goal to 0 and wins.
        foreach (int x in new[] { 5, 6, 7, 8, 0 }) g._board.AddTile(new BallTile(x, x == 0 ? 8 : 5, BallColor.Red));
        Assert.Equal(TALVOZOGameStatus.Win, Move(g, 0, 8, 4, 5).gameStatus);
    }

    [Theory]
    [InlineData(TALVOZOStageMode.Score, TALVOZOGameStatus.Win)]
    [InlineData(TALVOZOStageMode.Endless, TALVOZOGameStatus.InProgress)]
    public void ScoreModeIsWonOnceTheScoreReachesStar1AndEndlessNever(TALVOZOStageMode mode, TALVOZOGameStatus status)
    {
        GameLogic g = Game(Stage(mode, RedRowAndMover));
        StepResult r = Move(g, 8, 8, 4, 0);
        // The status from StepBall is judged before AddScore, so the 50 points do not count yet.
        Assert.Equal(TALVOZOGameStatus.InProgress, r.gameStatus);
        g.AddScore(r, true);
        // AutoStep checks again after AddScore: 50 reaches star1 in Score mode, while Endless
        // stays in progress.
        Assert.Equal(status, g.AutoStep().gameStatus);
    }

    [Theory]
    [InlineData(WallTileType.Primary, WallEquipType.Empty, WallTileLevel.Empty)]
    [InlineData(WallTileType.Medium, WallEquipType.Empty, WallTileLevel.Single)]
    [InlineData(WallTileType.Primary, WallEquipType.Shield, WallTileLevel.Single)]
    public void WallsBesideAClearAreHitAndAShieldTakesTheFirstHit(WallTileType type, WallEquipType equip, WallTileLevel level)
    {
        // The wall at (2,1) sits beside (2,0) of the cleared row, so it takes one hit.
        var wall = new WallTile(2, 1, type, equip);
        GameLogic g = Game(Stage(TALVOZOStageMode.Clear, RedRowAndMover), wall);
        WallTile hit = Move(g, 8, 8, 4, 0).clearResult.lstWallTile.Single();
        Assert.Equal(level, hit.GetLevel());
        // A wall leaves the board only when its level reaches Empty: a Primary wall goes in one
        // hit, while a Medium wall or a shielded Primary drops to Single and stays.
        Assert.Equal(level != WallTileLevel.Empty, g._board._lstWallTiles.Contains(hit));
    }

    [Theory]
    [InlineData(SpecialTileType.SilverBox, true)]
    [InlineData(SpecialTileType.GoldenBox, false)]
    public void BoxesBesideAClearWearDown(SpecialTileType type, bool wornOut)
    {
        GameLogic g = Game(Stage(TALVOZOStageMode.Clear, RedRowAndMover), new SpecialTile(2, 1, type));
        ClearResult cr = Move(g, 8, 8, 4, 0).clearResult;
        // A SilverBox beside the clear wears out and is removed; a GoldenBox is only attacked and
        // stays.
        Assert.Equal(wornOut ? 1 : 0, cr.lstSpecialTile.Count);
        Assert.Equal(wornOut ? 0 : 1, cr.lstBeAttackedSpecialTile.Count);
        Assert.Equal(wornOut ? 0 : 1, g._board._lstSpecialTiles.Count);
    }

    [Fact]
    public void InkBottlesSpillOntoTheirFirstEmptyNeighbourAndInkWearsAway()
    {
        GameLogic g = Game(Stage(TALVOZOStageMode.Clear, "", "", "", "", "..rrrr", "", ".....b", "", "........r"), new SpecialTile(5, 5, SpecialTileType.InkBottle));
        var bottles = new List<SpecialTile>();
        // Of the bottle's neighbours, (5,4) and (5,6) hold balls and both (4,5) and (6,5) are
        // free; the ink lands on (6,5).
        SpecialTile ink = g.generateAllInk(ref bottles).Single();
        Assert.Equal("6,5", Xy(ink));
        Assert.True(ink.IsInk());
        // The ref list comes back holding the bottle that spilled.
        Assert.Equal(5, bottles.Single().GetX());

        // The red lands at (6,4) and finishes reds (2,4) to (6,4); the ink at (6,5) and the bottle
        // at (5,5) sit beside that line and are cleared with it.
        StepResult r = Move(g, 8, 8, 6, 4);
        g.AddScore(r, true);
        Assert.Equal(2, r.clearResult.lstSpecialTile.Count);
        Assert.Equal(5 * TALVOZODefine.ScorePerBall + TALVOZODefine.ScorePerInk + TALVOZODefine.ScorePerInkBottle, g.GetScore());
    }

    [Fact]
    public void ABombBesideAClearGoesOffAndSetsOffTheBombsInItsBlast()
    {
        StageConfig cfg = Stage(TALVOZOStageMode.Clear, RedRow, "", ".....b", "..b", "", "", "", "", "........r");
        // The bomb at (4,1) is beside the cleared row; the blue at (5,2) and the bomb at (3,2) lie
        // in its blast, and the second bomb's blast takes the blue at (2,3).
        ClearResult cr = Move(Game(cfg, new SpecialTile(4, 1, SpecialTileType.Bomb), new SpecialTile(3, 2, SpecialTileType.Bomb)), 8, 8, 4, 0).clearResult;
        Assert.Equal("4,1", Xy(cr.lstExplodeBomb.Single()));
        Assert.Equal("5,2", Xy(cr.bombClearResult.lstBall.Single()));
        Assert.Equal("3,2", Xy(cr.bombClearResult.lstExplodeBomb.Single()));
        Assert.Equal("2,3", Xy(cr.bombClearResult.bombClearResult.lstBall.Single()));
        // Each further blast is nested one bombClearResult deeper, and the chain ends with null.
        Assert.Null(cr.bombClearResult.bombClearResult.bombClearResult);
    }

    [Fact]
    public void AStickGrenadeGoesOffWhereItLands()
    {
        GameLogic g = Game(Stage(TALVOZOStageMode.Clear, "....b", "", "", "", "b", "", "", "", ""), new SpecialTile(0, 8, SpecialTileType.StickGrenade));
        // The blues at (4,0) and (0,4) share column 4 and row 4 with the landing cell, and the
        // preview counts both.
        Assert.Equal(2, g.PreStepStickGrenade(At(0, 8), At(4, 4)).lstAheadDestoryBall.Count);
        StepResult r = g.StepSpecialTile(g._board.GetStickGrenade(At(0, 8)), At(4, 4));
        Assert.Equal("4,4", Xy(r.clearResult.lstExplodeBomb.Single()));
        Assert.Equal(2, r.clearResult.bombClearResult.lstBall.Count);
        Assert.Empty(g._board._lstBalls);
        // The thrown grenade is used up along with both balls, so nothing remains.
        Assert.Empty(g._board._lstSpecialTiles);
    }

    [Fact]
    public void ASpaceBombUnderAClearedBallBlastsItsDiagonals()
    {
        GameLogic g = Game(Stage(TALVOZOStageMode.Clear, RedRow, "", "....b", "", "", "", "", "", "........r"), new SpecialTile(2, 0, SpecialTileType.SpaceBomb));
        ClearResult cr = Move(g, 8, 8, 4, 0).clearResult;
        Assert.True(cr.lstExplodeBomb.Single().IsSpaceBomb());
        // The blue at (4,2) is two steps down the diagonal from (2,0), so the blast reaches past
        // the neighbouring cells.
        Assert.Equal("4,2", Xy(cr.bombClearResult.lstBall.Single()));
    }

    [Fact]
    public void CreaturesCrawlAndCloudsDriftEachAutoStepAndCreaturesDieOfClearsBesideThem()
    {
        var creature = new LivingTile(5, 5, LivingTileType.Caterpillar, 1, 1);
        creature.SetDirection(Direction.RowLeft);
        var cloud = new CoveredTile(0, 7, CoveredTileType.Cloud);
        cloud.SetDirection(Direction.RowLeft);
        StageConfig cfg = Stage(TALVOZOStageMode.Clear, "", "", "", "", "rrrr", "", "", "", "........r");
        cfg.lstClearGoal.Add(new TALVOZOStageClearGoal((int)TALVOZOClearModeType.Caterpillar, 1));
        GameLogic g = Game(cfg, creature, cloud);

        g.AutoStep();
        LivingTile lt = g._board._lstLivingTile.Single();
        // The caterpillar facing left steps from (5,5) to (4,5) and keeps (5,5) as its original
        // position.
        Assert.Equal("4,5", Xy(lt));
        Assert.Equal("5,5", Xy(lt.GetOriginalPos()));
        CoveredTile ct = g._board._lstCoveredTile.Single();
        // The cloud facing left from column 0 ends one cell to the right, at (1,7).
        Assert.Equal("1,7", Xy(ct));
        Assert.Equal("0,7", Xy(ct.GetOriginaCloudlPos()));

        // Moving the red to (4,4) finishes reds (0,4) to (4,4); the caterpillar at (4,5) lies
        // beside that line, dies, and its goal of 1 is met.
        StepResult r = Move(g, 8, 8, 4, 4);
        Assert.Same(lt, r.clearResult.lstDeadLivingTile.Single());
        Assert.Empty(g._board._lstLivingTile);
        Assert.Equal(TALVOZOGameStatus.Win, r.gameStatus);
    }

    [Fact]
    public void TheWindSlidesBallsAlongTheWindmillsLine()
    {
        var windmill = new SpecialTile(0, 3, SpecialTileType.Windmill);
        windmill.SetDirection(Direction.RowRight);
        GameLogic g = Game(Stage(TALVOZOStageMode.Clear, "", "", "", "..r..b..#", "....g"), windmill);
        ChangeResult cr = g.WindStep().lstWindmillChangeResult.Single();
        // The blue at (5,3) and the red at (2,3) slide right up to the wall at (8,3), ending at
        // (7,3) and (6,3) in that order; the green on row 4 is off the windmill's line.
        Assert.Equal(new[] { "5,3", "2,3" }, cr.lstClearBall.Select(Xy));
        Assert.Equal(new[] { "7,3", "6,3" }, cr.lstNewBall.Select(Xy));
        Assert.NotNull(g._board.GetBall(4, 4));
    }

    [Fact]
    public void ConveyorsCarryWhatStandsOnThemUnlessTheNextCellStaysFilled()
    {
        GameLogic g = Game(Stage(TALVOZOStageMode.Clear, "rb", "", "", "", "", ".....g", ".....#"),
            new FloorTile(0, 0, FloorTileType.Conveyor, Direction.RowRight), new FloorTile(1, 0, FloorTileType.Conveyor, Direction.RowRight),
            new FloorTile(5, 5, FloorTileType.Conveyor, Direction.ColUp));
        ChangeResult cr = g.AutoStep().lstConveyorChangeResult.Single();
        // The red's next cell (1,0) is freed as the blue moves on to (2,0), so both shift one cell
        // right.
        Assert.Equal(new[] { "1,0", "2,0" }, cr.lstNewBall.Select(Xy).OrderBy(s => s));
        // The green stays at (5,5), blocked by the wall at (5,6).
        Assert.NotNull(g._board.GetBall(5, 5));
    }

    [Theory]
    [InlineData(0, 0, typeof(WallTile))]
    [InlineData(2, 0, typeof(SpecialTile))]
    [InlineData(2, 1, typeof(BallTile))]
    public void EndlessTilesFollowTheConfigsChancesAndCaps(int walls, int boxes, System.Type type)
    {
        var cfg = new EndlessModeConfig { BallColorCount = 1, WallLv1Prob = 1, MaxWallCount = 2, TotalBadTileCount = 3, SilverBoxProb = 1, MaxBoxCount = 1 };
        // The caps are checked against the counts passed in, not against this batch: with 0 walls
        // all three tiles are walls even though MaxWallCount is 2, at 2 walls they become boxes,
        // and with boxes also at MaxBoxCount 1 they become balls.
        List<TileBase> tiles = EndlessMode.GenerateNextTiles(cfg, walls, 0, 0, boxes);
        Assert.Equal(3, tiles.Count);
        Assert.All(tiles, t => Assert.IsType(type, t));
    }

    [Fact]
    public void AnEndlessGameStartsWithSixBallsAndDrawsItsTilesFromTheLevelConfig()
    {
        StageConfig cfg = EndlessMode.GetStageConfig(2);
        Assert.Equal(2, cfg.id);
        Assert.Equal(TALVOZOStageMode.Endless, cfg.stageMode);
        // The six starting balls are on six different cells.
        Assert.Equal(6, cfg.lstBallTiles.Select(Xy).Distinct().Count());
        GameLogic g = new GameLogic().initWithConfig(cfg);
        Assert.Equal(6, g._board._lstBalls.Count);
        Assert.Equal(3, g.getNextGenerateTiles().Count);
    }

    [Fact]
    public void EveryStageOnTheMapStartsAsTheSceneStartsItAndHasAWayToWin()
    {
        for (int id = 1; id <= TALVOZODefine.TotalStageCount; id++)
        {
            StageConfig cfg = TALVOZOConfigManager.sharedConfigManager().getStageConfig(id, TALVOZOStageDifficulty.Normal);
            GameLogic g = new GameLogic().initWithConfig(cfg);
            // Each stage starts the way the scene starts it, with AfterStep when balls are
            // generated at the start and NewGameStep otherwise.
            StepResult start = cfg.isGenerateBallAtStartTime ? g.AfterStep() : g.NewGameStep();
            Assert.Equal(TALVOZOGameStatus.InProgress, start.gameStatus);
            Assert.NotEmpty(g._board._lstBalls);
            // A Score stage needs a positive star1, and every other mode needs at least one clear
            // goal; the message names the failing stage.
            Assert.True(cfg.stageMode == TALVOZOStageMode.Score ? cfg.star1 > 0 : cfg.lstClearGoal.Count > 0, "stage " + id);
        }
    }

    [Theory]
    [InlineData(TALVOZOStageDifficulty.Normal, 1, TALVOZOStageMode.Clear)]
    [InlineData(TALVOZOStageDifficulty.Normal, 2, TALVOZOStageMode.Score)]
    [InlineData(TALVOZOStageDifficulty.Normal, 3, TALVOZOStageMode.TimeLimit)]
    [InlineData(TALVOZOStageDifficulty.Normal, 4, TALVOZOStageMode.FindStage)]
    [InlineData(TALVOZOStageDifficulty.Hard, 1, TALVOZOStageMode.Clear)]
    [InlineData(TALVOZOStageDifficulty.SuperStar, 1, TALVOZOStageMode.Clear)]
    [InlineData(TALVOZOStageDifficulty.Branch, 1011, TALVOZOStageMode.Clear)]
    public void StageDataLoadsForEachModeAndDifficulty(TALVOZOStageDifficulty difficulty, int id, TALVOZOStageMode mode)
    {
        // Branch stages use their own ids, such as 1011.
        StageConfig cfg = TALVOZOConfigManager.sharedConfigManager().getStageConfigEx(id, difficulty);
        Assert.Equal(mode, cfg.stageMode);
        Assert.NotEmpty(cfg.lstTiles.Concat(cfg.lstBallTiles));
        GameLogic g = new GameLogic().initWithConfig(cfg);
        Assert.Equal(cfg.lstClearGoal.Count, g._stageGoal.lstClearGoal.Count);
        // getStageConfig serves no TestCase stages, giving null for every id tried.
        Assert.Null(TALVOZOConfigManager.sharedConfigManager().getStageConfig(id, TALVOZOStageDifficulty.TestCase));
    }
}
