/*
 * Drives the running game through the Game host's command strings (wait, click, call, tree) and
 * checks three things: the dumped scene tree, the player's data, and the account the local server
 * keeps. The cases cover wins, loses, tools, the skill's offers and endless runs. The constructor
 * gives every test its own server, its own data folder and an already logged-in game, and Dispose
 * points later tests back at TestServer.Url. ToolRulesTests skips the host: it builds a GameLogic
 * directly from board rows and checks the results the tools and the skill return.
 */
using System;
using System.Linq;
using System.Text.Json.Nodes;
using System.Text.RegularExpressions;
using Xunit;

namespace WuZiLianZhu.Tests
{
    // How a game ends, through the host: a win, a lose, the tools, the skill's offers and endless
    // mode, for a player at stage 1 whose town the server holds (a stage center and the endless
    // entrance among it), with 200 gold and 60 gems.
    public class GameEndTests : IDisposable
    {
        /// <summary>
        /// Node names as they show in the tree dump; the tests search for them to tell whether the
        /// game scene or the endless result dialog is open.
        /// </summary>
        const string Scene = "prefabGameScene(Clone)";
        const string Finish = "prefabDialogEndlessModeFinish(Clone)";

        readonly GameServer.Server server = new GameServer.Server();
        readonly Game game;

        public GameEndTests()
        {
            // The server is started with the town before the game is created, so the login below
            // loads the map the tests click on.
            StageDialogHostTests.StartWithTown(server);
            game = new Game(Game.NewDataFolder());
            // Logging in here makes every test begin on the map.
            game.Run("wait 1", "call LoginSceneController.OnBtnLoginClick", "wait 4");
        }

        public void Dispose()
        {
            game.Dispose();
            server.Stop();
            Environment.SetEnvironmentVariable("WUZILIANZHU_SERVER", TestServer.Url);
        }

        string label(string tree, string name)
        {
            // Takes the quoted text of the first UILabel node called name in a tree dump; for
            // example, lblGold [UILabel "250"] gives 250.
            return Regex.Match(tree, name + " \\[UILabel \"([^\"]*)\"").Groups[1].Value;
        }

        void playStage1()
        {
            game.Run("click Stage (1)/prefabStage(Clone)/goCollider", "wait 1", "call DialogStageStart.btnOkClick", "wait 5");
        }

        void playEndless()
        {
            game.Run("call EntranceSprite3D.onBuildingClick", "wait 1", "call PlayerMapSceneController.OnBuildingPanelEnterClick", "wait 1",
                "call DialogEndlessModeStart.btnOkClick", "wait 3");
        }

        dynamic board
        {
            get { return game.Logic()._board; }
        }

        // Every empty cell gets a ball whose colour differs from each neighbour's, so no line clears.
        void fillBoard()
        {
            // The board's types belong to the game's assembly, so empty cells are found and balls
            // are added by reflection through game.GameType.
            object cells = board;
            for (int x = 0; x < 9; x++)
                for (int y = 0; y < 9; y++)
                    if ((bool)cells.GetType().GetMethod("IsBoardTileEmpty").Invoke(cells, new[] { Activator.CreateInstance(game.GameType("WuZiLianZhu.TileBase"), x, y) }))
                        cells.GetType().GetMethod("AddTile").Invoke(cells, new[] { Activator.CreateInstance(game.GameType("WuZiLianZhu.BallTile"), x, y,
                            Enum.ToObject(game.GameType("WuZiLianZhu.BallColor"), (x + 2 * y) % 7)) });
        }

        string aBall()
        {
            // A plain ball: not a rainbow nor a bomb.
            Match ball = Regex.Match(game.Run("tree goNodeBall"), "(SpriteBall\\d_\\d) \\[SpriteBall\\]\\s+(goTrail\\s+)?goSprite \\[UISprite Ball_[A-Za-z]+\\]");
            return "goNodeBall/" + ball.Groups[1].Value + "/goCollider";
        }

        // The best endless score the server keeps for the account (its login's list, highest first).
        int serverEndlessBest()
        {
            // Logs in again, so the value comes from the server and not from the game's memory.
            return int.Parse(StageDialogHostTests.Login(server)["endlessRecord"][0].ToString());
        }

        [Fact]
        public void AWinShowsTheStarsItsScoreEarnsKeepsTheRecordAndTheMapCreditsTheNewStagesRewardOnce()
        {
            playStage1();
            // Two debug scores make 100 to 198: one star of stage 1's 100, 200 and 300.
            string dialog = game.Run("call TALVOZOGameSceneController.BtnTestClick", "call TALVOZOGameSceneController.BtnTestClick",
                "call InGameMenu.OnBtnSkipClick", "wait 6", "tree prefabDialogGameWin(Clone)");
            int score = int.Parse(label(dialog, "lblScore"));
            Assert.InRange(score, 100, 198);
            Assert.Contains("goStar1", dialog);
            Assert.DoesNotContain("goStar2", dialog);
            // The stored record must hold the same single star and the score the dialog printed.
            dynamic record = game.Data("GetStageRecord", 1);
            Assert.Equal(new[] { 1, score }, new int[] { record.star, record.bestScore });

            // Next returns to the map, where the first win's reward has taken gold from 200 to 250
            // and stage 2 is open.
            string hud = game.Run("call DialogGameWin.btnNextClick", "wait 8", "tree hudInfo");
            Assert.Equal("250", label(hud, "lblGold"));
            Assert.Equal("2/100", label(hud, "lblStageProgress"));

            // Played again: repeat starts it anew; a win with no score keeps the star, gives no reward, and home leaves.
            playStage1();
            // Repeat reloads the game scene instead of returning to the map.
            Assert.Contains(Scene, game.Run("call InGameMenu.OnBtnSkipClick", "wait 6", "call DialogGameWin.btnRepeatClick", "wait 5", "tree Panel"));
            string panel = game.Run("call InGameMenu.OnBtnSkipClick", "wait 6", "call DialogGameWin.btnHomeClick", "wait 8", "tree Panel");
            Assert.DoesNotContain(Scene, panel);
            // Gold is still 250 after the repeat and the second win, and the one star is kept both
            // locally and in the server's stage record.
            Assert.Equal("250", label(panel, "lblGold"));
            Assert.Equal(1, ((dynamic)game.Data("GetStageRecord", 1)).star);
            Assert.Equal("1", StageDialogHostTests.Login(server)["stageRecord"][0]["star"].ToString());
        }

        [Fact]
        public void AFirstWinsRewardIsCreditedOnceWhenTheWinnerRepeatsTheStage()
        {
            // Repeating straight after the first win skips the map. Ending that repeat must still
            // credit the 50 gold, and the next win of stage 1 must not credit it again.
            playStage1();
            game.Run("call InGameMenu.OnBtnSkipClick", "wait 6", "call DialogGameWin.btnRepeatClick", "wait 5");
            Assert.Equal("250", label(game.Run("call InGameMenu.OnBtnEndClick", "wait 8", "tree hudInfo"), "lblGold"));

            playStage1();
            Assert.Equal("250", label(game.Run("call InGameMenu.OnBtnSkipClick", "wait 6", "call DialogGameWin.btnHomeClick", "wait 8", "tree hudInfo"), "lblGold"));
        }

        [Fact]
        public void AfterTheLastStageIsWonNextAndTheStageCentersEnterLeaveTheMapWorking()
        {
            // Makes stage 100 the last open stage, so winning it moves the last stage id to 101.
            game.Data("SetLastStageId", 100, null);
            game.Run("click Stage (100)/prefabStage(Clone)/goCollider", "wait 1", "call DialogStageStart.btnOkClick", "wait 5");
            string run = game.Run("call InGameMenu.OnBtnSkipClick", "wait 6", "call DialogGameWin.btnNextClick", "wait 8",
                "call StageCenterSprite3D.onBuildingClick", "wait 1", "call PlayerMapSceneController.OnBuildingPanelEnterClick", "wait 1");
            // Next, and entering through the stage center afterwards, must leave no exception in
            // the host's output.
            Assert.DoesNotContain("Exception", run);
            Assert.Equal(101, game.Data("GetLastStageId"));
            // Stage 100's start dialog still opens on stage 100 afterwards.
            Assert.Equal("100", label(game.Run("click Stage (100)/prefabStage(Clone)/goCollider", "wait 1", "tree prefabDialogStageStart(Clone)"), "lblStageId"));
        }

        [Fact]
        public void TimeUpInATimeLimitStageShowsTheLoseDialogWhoseRepeatPlaysItAgain()
        {
            // Stage 3 on Normal, as its stage icon would select it.
            Type data = game.GameType("GameDataManager");
            // Set by reflection on the game's own GameDataManager type, because the game is pushed
            // straight to stage 3 without clicking its icon.
            data.GetProperty("SelectedStage").SetValue(game.Data("Instance"), 3);
            data.GetProperty("SelectedStageDifficult").SetValue(game.Data("Instance"), Enum.ToObject(game.GameType("TALVOZOStageDifficulty"), 1));
            game.Run("call TALVOZOSceneManager.PushGameScene 3", "wait 5");
            // The game is still running after 100 seconds and lost by 125 with no move made, so
            // the time limit alone ends it.
            Assert.DoesNotContain("prefabDialogGameLose(Clone)", game.Run("wait 100", "tree Panel"));
            Assert.Equal("3", label(game.Run("wait 25", "tree prefabDialogGameLose(Clone)"), "lblStageId"));
            string panel = game.Run("call DialogGameLose.btnRepeatClick", "wait 5", "tree Panel");
            // Five seconds after the repeat the clock reads 01:5x, so the repeat started a fresh
            // countdown.
            Assert.Contains("lblTimeReamin [UILabel \"01:5", panel);
            Assert.DoesNotContain("prefabDialogGameLose(Clone)", panel);
        }

        [Fact]
        public void AToolTakesOneFromTheStockAndDoesItsEffectAndWithNoneLeftIsNotOffered()
        {
            // One of tool 0 is given before the endless run; it is the tool the Hammer button
            // below uses up.
            game.Data("AddTool", 0, 1, null);
            playEndless();
            string ball = aBall();
            game.Run("click gridNodeItem/Hammer", "click " + ball, "wait 3");
            // The struck ball's node name no longer appears under goNodeBall.
            Assert.DoesNotContain(ball.Split('/')[1] + " ", game.Run("tree goNodeBall"));
            Assert.Equal(0, game.Data("GetToolNum", 0));
            // With no hammer left, clicking its button gives an error instead of arming it.
            Assert.Contains("error", game.Run("wait 1", "click gridNodeItem/Hammer"));

            // Quitting the endless game shows its score, now the best on this device and the server.
            string finish = game.Run("call InGameMenu.OnBtnEndClick", "wait 1", "tree " + Finish);
            // The run's 10 points are the account's only endless score, so the list reads 10 then
            // four zeros, it is marked a new record, and the server's best matches.
            Assert.Equal("10", label(finish, "lblScore"));
            Assert.Equal("10 0 0 0 0", label(finish, "lblBestScores"));
            Assert.Contains("goNewRecord", finish);
            Assert.Equal(10, serverEndlessBest());
            Assert.DoesNotContain(Scene, game.Run("call DialogEndlessModeFinish.btnHomeClick", "wait 4", "tree Panel"));
        }

        [Fact]
        public void AFullBoardOffersTheChargedSkillThenItsPurchaseAndWithTooFewGemsTheEndlessGameEnds()
        {
            // Two of tool 1, used through the Wand button, are given. Three charges fill the skill
            // to 30/30.
            game.Data("AddTool", 1, 2, null);
            playEndless();
            game.Run("call InGameMenu.OnBtnCharge", "call InGameMenu.OnBtnCharge", "call InGameMenu.OnBtnCharge");
            Assert.Equal("30/30", label(game.Run("tree _gameSkill"), "lblPower"));
            // Every cell is filled with no line to clear, so the wand's move brings the offer to
            // use the charged skill.
            fillBoard();
            string offer = game.Run("click gridNodeItem/Wand", "click " + aBall(), "wait 3", "tree prefabDialogAlert(Clone)");
            Assert.Equal("技能已充满，使用技能清除一种颜色的球，继续游戏？", label(offer, "lblContent"));
            // Accepting uses the skill, which clears a colour and leaves empty cells, and the
            // power falls back to 0/30.
            game.Run("call DialogAlert.btnOkClick", "wait 3");
            Assert.True(board.GetEmptyTiles().Count > 0);
            Assert.Equal("0/30", label(game.Run("tree _gameSkill"), "lblPower"));

            // This time the skill is empty, so the offer is to buy a full charge for 68 gems. With
            // 60 gems held, the purchase fails and the endless game ends.
            fillBoard();
            offer = game.Run("click gridNodeItem/Wand", "click " + aBall(), "wait 3", "tree prefabDialogAlert(Clone)");
            Assert.Equal("花费68宝石充满技能并使用，继续游戏？", label(offer, "lblContent"));
            Assert.Contains("需要68宝石，现有60宝石", game.Run("call DialogAlert.btnOkClick", "wait 3", "tree " + Scene));
            int score = int.Parse(label(game.Run("tree " + Finish), "lblScore"));
            Assert.True(score > 0);
            // The ended run's score heads the local endless list and is also the server's best.
            Assert.Equal(score, ((System.Collections.Generic.List<int>)game.Data("GetEndlessRecord"))[0]);
            Assert.Equal(score, serverEndlessBest());
        }
    }

    // The tools' and the skill's rules.
    public class ToolRulesTests
    {
        /// <summary>
        /// Builds a Clear-mode game from text rows: letters are balls (b is blue), a dot is an
        /// empty cell and # is a wall. Row i is y = i and column j is x = j.
        /// </summary>
        static GameLogic game(params string[] rows)
        {
            return BoardRulesTests.Game(BoardRulesTests.Stage(TALVOZOStageMode.Clear, rows));
        }

        /// <summary>
        /// Counts balls only; walls that are hit are listed in lstWallTile.
        /// </summary>
        static int cleared(StepResult result)
        {
            return result.clearResult.lstBall.Count;
        }

        [Fact]
        public void TheBombToolsClearTheirAreaTheTimeMachineTakesBackAMoveAndTheSkillClearsTheColourMostHeld()
        {
            // Six balls: r and b on top, then b g g, then g with a wall at (2,2).
            string[] rows = { "rb.", "bgg", "g.#" };
            GameLogic g = game(rows);
            // The hammer clears just the green at (2,1), draws no path and leaves the game in
            // progress.
            StepResult hammer = g.UseBombTool(GameToolBase.ToolType.Hammer, new TileBase(2, 1));
            Assert.Equal(1, cleared(hammer));
            Assert.Null(hammer.lstPathSegment);
            Assert.Equal(TALVOZOGameStatus.InProgress, hammer.gameStatus);
            Assert.Single(game(rows).UseBombTool(GameToolBase.ToolType.Hammer, new TileBase(2, 2)).clearResult.lstWallTile);
            // The cross bomb at (0,0) takes row 0 (r, b) and column 0 (r, b, g), which is four
            // balls with the corner counted once. The big bang at (1,1) reaches all six.
            Assert.Equal(4, cleared(game(rows).UseBombTool(GameToolBase.ToolType.CrossBomb, new TileBase(0, 0))));
            Assert.Equal(6, cleared(game(rows).UseBombTool(GameToolBase.ToolType.BigBang, new TileBase(1, 1))));

            // The time machine takes back the last move only, and only once.
            g = game(rows);
            Assert.False(g.TakeBackStep());
            // The step must be saved before the tool is used; taking it back restores all six
            // balls.
            g.SaveLastStep();
            g.UseBombTool(GameToolBase.ToolType.Hammer, new TileBase(2, 1));
            Assert.True(g.TakeBackStep());
            Assert.Equal(6, g._board._lstBalls.Count);
            Assert.False(g.TakeBackStep());

            g = game(rows);
            // The chain bomb on the green at (1,1) clears the three greens, leaving r, b, b. The
            // skill then clears both blues, the colour held most, and only the red remains.
            Assert.Equal(3, cleared(g.UseBombTool(GameToolBase.ToolType.ChainBomb, new TileBase(1, 1))));
            StepResult skill = g.UseSkill();
            Assert.Equal(new[] { BallColor.Blue, BallColor.Blue }, skill.clearResult.lstBall.Select(b => b.GetColor()));
            Assert.Single(g._board._lstBalls);
        }

        [Fact]
        public void TheWandMakesARainbowAndChangePlaceSwapsTwoPiecesAndTheLinesTheyMakeClear()
        {
            GameLogic g = game("rrbrr", "....r");
            // An empty cell cannot take the wand, so null is returned.
            Assert.Null(g.UseWand(new TileBase(2, 1)));
            // The blue at (2,0), which sits between two reds on each side, becomes a rainbow, and
            // ClearAfterTool clears the row of five it completes.
            ChangeResult wand = g.UseWand(new TileBase(2, 0));
            Assert.True(wand.lstNewBall.Single().IsRainbow());
            Assert.Equal(BallColor.Blue, wand.lstClearBall.Single().GetColor());
            Assert.Equal(5, cleared(g.ClearAfterTool(new TileBase(2, 0))));

            g = game("rrbrr", "....r");
            // Swapping a tile with itself, or with an empty cell, returns null.
            Assert.Null(g.UseChangePlace(new TileBase(2, 0), new TileBase(2, 0)));
            Assert.Null(g.UseChangePlace(new TileBase(2, 0), new TileBase(0, 1)));
            // Swapping the blue at (2,0) with the red at (4,1) turns row 0 into five reds, which
            // clear.
            ChangeResult swap = g.UseChangePlace(new TileBase(2, 0), new TileBase(4, 1));
            Assert.Equal(2, swap.lstNewBall.Count);
            Assert.Equal(BallColor.Blue, g._board.GetBall(4, 1).GetColor());
            Assert.Equal(5, cleared(g.ClearAfterTool(new TileBase(4, 1))));
        }
    }
}
