using System;
using System.Collections.Generic;
using System.Linq;
using System.Text.RegularExpressions;
using Xunit;

namespace WuZiLianZhu.Tests
{
    // The game scene, played through the host from the map: the board, moves, clears, new balls,
    // special tiles and the in-game menu. New balls land on random cells, so a move's target is
    // chosen among cells the tree shows empty.
    public class GameSceneTests : MapGame
    {
        const string Scene = "prefabGameScene(Clone)";

        // Builds the stage center and starts the stage from its icon (past stage 1 after the debug
        // menu's last stage +5).
        string play(int stage)
        {
            buy(0);
            run("wait 65", "call StageCenterSprite3D.onBuildingClick", "wait 4");
            if (stage > 1)
            {
                run("call PlayerMapSceneController.OnBtnAddLastStege");
            }
            string tree = enter(stage);
            // Stage 1's four reds in a row make five with a new red at either end, which would win
            // the stage by chance: it starts again until the preview holds no red.
            while (stage == 1 && nextBalls().Contains("Ball_Red"))
            {
                tree = run("call InGameMenu.Show", "call InGameMenu.OnBtnResetClick", "wait 4", "tree " + Scene);
            }
            return tree;
        }

        string enter(int stage)
        {
            return run("click goNodeStage/Stage (" + stage + ")/prefabStage(Clone)/goCollider", "call DialogStageStart.btnOkClick", "wait 4",
                "tree " + Scene);
        }

        // The coordinates ("x_y") of the sprites under a node of the scene.
        HashSet<string> sprites(string node)
        {
            return new HashSet<string>(Regex.Matches(run("tree " + Scene + "/" + node), @"^  \S*?(\d_\d) ", RegexOptions.Multiline)
                .Select(m => m.Groups[1].Value));
        }

        // The coordinates of a board list of the running game's logic.
        HashSet<string> board(string list, Func<dynamic, bool> which = null)
        {
            dynamic b = logic()._board;
            dynamic tiles = b.GetType().GetField(list).GetValue(b);
            HashSet<string> coords = new HashSet<string>();
            foreach (dynamic tile in tiles)
            {
                if (which == null || which(tile))
                {
                    coords.Add(tile.GetCoordString());
                }
            }
            return coords;
        }

        // The first of the cells that no ball stands on.
        string free(params string[] cells)
        {
            HashSet<string> balls = sprites("goNodeBall");
            return cells.First(c => !balls.Contains(c));
        }

        // The colours the preview shows, in order.
        string[] nextBalls()
        {
            return Regex.Matches(run("tree uiNextTileManager"), @"UISprite (Ball_\w+)").Select(m => m.Groups[1].Value).ToArray();
        }

        // Each ball sprite's cell and colour.
        Dictionary<string, string> balls()
        {
            return Regex.Matches(run("tree goNodeBall"), @"SpriteBall(\d_\d) \[SpriteBall[^\n]*\n\s+goSprite \[UISprite (Ball_\w+)")
                .ToDictionary(m => m.Groups[1].Value, m => m.Groups[2].Value);
        }

        [Fact]
        public void StageOneShowsItsBoardGoalsAndNextBalls()
        {
            string tree = play(1);
            Assert.Contains("lblLevel [UILabel \"1\"]", tree);
            Assert.Contains("SpriteTile8_8 [SpriteTile]\n      goSprite [UISprite Tile19]", tree);
            Assert.Contains("SpriteBall6_2 [SpriteBall]\n      goSprite [UISprite Ball_Red]", tree);
            Assert.Contains("StageClearGoalItem0 [StageClearGoalItem]\n        goNumber [UILabel \"0/5\"]", tree);
            Assert.Equal(3, nextBalls().Length);
            // The stage starts with its own ten balls only.
            Assert.Equal(10, sprites("goNodeBall").Count);
            Assert.Equal(board("_lstBalls"), sprites("goNodeBall"));
        }

        [Fact]
        public void ABallMovesToAReachableCellAndNotToAnUnreachableOne()
        {
            play(1);
            string to = free("7_7", "7_8", "8_7");
            run("click SpriteBall6_6/goCollider", "click SpriteTile" + to + "/goCollider", "wait 3");
            Assert.Contains(to, sprites("goNodeBall"));
            Assert.Equal(board("_lstBalls"), sprites("goNodeBall"));

            // The corner ball is walled in by two balls: every cell is marked, the move is refused.
            string tree = run("click SpriteBall0_8/goCollider", "tree goNodeTile");
            Assert.Equal(Regex.Matches(tree, @"\[SpriteTile\]").Count, Regex.Matches(tree, "goSpriteRed").Count);
            string target = free("5_5", "5_6", "4_7");
            tree = run("click SpriteTile" + target + "/goCollider", "wait 1", "tree " + Scene);
            Assert.Contains("SpriteBall0_8 [SpriteBall]", tree);
            Assert.DoesNotContain("SpriteBall" + target, tree);
            Assert.Contains("prefabDialogConnectGuide(Clone) [DialogConnectGuide]", tree);
        }

        [Fact]
        public void FiveInALineClearScoreAndCountTheGoal()
        {
            play(1);
            // Four reds stand in row 4 from 1_4; the fifth comes from 6_2.
            run("click SpriteBall6_2/goCollider", "click SpriteTile5_4/goCollider", "wait 3");
            HashSet<string> left = sprites("goNodeBall");
            Assert.DoesNotContain("1_4", left);
            Assert.DoesNotContain("5_4", left);
            Assert.Equal(board("_lstBalls"), left);
            Assert.True((int)logic().GetScore() > 0);
            Assert.Contains("goNumber [UILabel \"5/5\"]", run("tree stageGoalsPanel"));
        }

        [Fact]
        public void AMoveThatClearsNothingBringsThePreviewedBalls()
        {
            play(1);
            string[] next = nextBalls();
            Dictionary<string, string> before = balls();
            run("click SpriteBall6_6/goCollider", "click SpriteTile7_7/goCollider", "wait 3");
            Dictionary<string, string> after = balls();
            Assert.Equal(board("_lstBalls"), new HashSet<string>(after.Keys));
            // The three new balls are the preview's, in cells that were empty (6_6 too, once the ball left it).
            before.Remove("6_6");
            string[] added = after.Keys.Except(before.Keys).Where(c => c != "7_7").Select(c => after[c]).ToArray();
            Assert.Equal(next.OrderBy(c => c), added.OrderBy(c => c));
            Assert.Equal(3, nextBalls().Length);
            Assert.Equal(0, (int)logic().GetScore());
        }

        [Fact]
        public void TheMoveClearsAPathNotDrawnAndAGoalWithoutIconCountsInThePanel()
        {
            play(1);
            Assert.DoesNotContain("Exception", run("call MovePathMangager.ClearPreStepPath true", "wait 1"));

            // A goal of a kind that has no icon (reds in a line of three) moves into the panel all the same.
            Type goal = gameType("WuZiLianZhu.TALVOZOStageClearGoal");
            System.Collections.IList goals = (System.Collections.IList)Activator.CreateInstance(typeof(List<>).MakeGenericType(goal));
            goals.Add(Activator.CreateInstance(goal, (int)Enum.Parse(gameType("WuZiLianZhu.TALVOZOClearModeType"), "ElementALv3"), 3));
            Type panel = gameType("UIStageGoalPanel");
            panel.GetMethod("Init").Invoke(gameType("UnityEngine.Object").GetMethod("FindObjectOfType").Invoke(null, new object[] { panel }),
                new object[] { null, goals, null });
            string tree = run("wait 2", "tree stageGoalsPanel");
            Assert.DoesNotContain("Exception", tree);
            Assert.Contains("goNumber [UILabel \"0/3\"]", tree);
        }

        [Fact]
        public void SpecialTilesPlayOnTheBoardAsTheRulesMoveThem()
        {
            // Stage 2: the conveyor under 0_0 carries its ball along after a move.
            play(2);
            string to = free("5_5", "5_6", "6_5");
            run("click SpriteBall4_4/goCollider", "click SpriteTile" + to + "/goCollider", "wait 4");
            // A new ball may land on 0_0 once it is empty.
            Assert.Equal("Ball_Blue", balls()["1_0"]);
            Assert.Equal(board("_lstBalls"), sprites("goNodeBall"));
            Assert.Contains("SpriteConveyor0_0 [SpriteTile]\n    goSprite [UISprite Conveyor_Conveyor_RowRight]", run("tree goNodeFloorTile"));

            // Stage 4: each piece stands where the rules have it; the bomb moves like a ball, and the
            // stopper of this stage holds the new balls back once.
            run("call InGameMenu.OnBtnEndClick", "wait 3");
            string tree = enter(4);
            foreach (string piece in new[] { "SpriteInkBottle7_1", "SpriteBox1_7", "SpriteBomb2_2", "SpriteStickGrenade6_6", "SpaceBomb4_2",
                "SpriteCoverdTile3_5", "SpriteCoverdTile5_3", "SpriteLivingTile4_6" })
            {
                Assert.Contains(piece + " [", tree);
            }
            Assert.Contains("_spStopper [UISprite", tree);
            int count = sprites("goNodeBall").Count;
            to = free("2_3", "3_2", "1_2");
            run("click SpriteBomb2_2/goCollider", "click SpriteTile" + to + "/goCollider", "wait 4");
            Assert.Equal(board("_lstSpecialTiles", t => !t.IsSpaceBomb() && !t.IsWindmill()), sprites("goNodeSpecialTile"));
            Assert.Contains(to, sprites("goNodeSpecialTile"));
            Assert.Equal(board("_lstLivingTile"), sprites("goNodeLivingTile"));
            Assert.Equal(board("_lstCoveredTile"), sprites("goNodeCoveredTile"));
            Assert.Equal(count, sprites("goNodeBall").Count);
            Assert.DoesNotContain("_spStopper [", run("tree " + Scene));
        }
    
        [Fact]
        public void TheMenuResumesRestartsQuitsSwitchesItsOptionsAndTheSkin()
        {
            play(1);
            run("call InGameMenu.Show", "call InGameMenu.OnBtnResumeClick", "wait 1");
            Assert.DoesNotContain("InGameMenu [", run("tree " + Scene));

            // Music and sound go off, and the menu shows them off when it opens again.
            run("call InGameMenu.Show", "call InGameMenu.OnBtnMusicChange", "call InGameMenu.OnBtnSoundChange", "call InGameMenu.OnBtnResumeClick",
                "wait 1", "call InGameMenu.Show");
            Assert.Equal("_spMusic [UISprite CloseButtonBg]", Regex.Match(run("tree InGameMenu"), @"_spMusic \[[^\]]*\]").Value);
            Assert.Equal("_spSound [UISprite CloseButtonBg]", Regex.Match(run("tree InGameMenu"), @"_spSound \[[^\]]*\]").Value);

            // With the double check, the first tap on a cell shows the path and the second moves.
            string to = free("7_7", "7_8", "8_7");
            run("call InGameMenu.OnToggleChangeToDoubleCheck true", "call InGameMenu.OnBtnResumeClick", "wait 1",
                "click SpriteBall6_6/goCollider", "click SpriteTile" + to + "/goCollider", "wait 1");
            Assert.Contains("6_6", sprites("goNodeBall"));
            Assert.Contains("prefabPathEffect(Clone)", run("tree goEffectPathNode"));
            run("click SpriteTile" + to + "/goCollider", "wait 3");
            Assert.Contains(to, sprites("goNodeBall"));

            // The skin list opens from the menu; a skin chosen draws the board in it.
            string tree = run("call InGameMenu.Show", "call InGameMenu.OnBtnSkinClick", "tree prefabDialogSkin(Clone)");
            Assert.Contains("SkinOriginalStyle [ItemInWareHouse", tree);
            tree = run("click SkinOriginalStyle", "wait 1", "tree goNodeTile");
            Assert.Contains("goSprite [UISprite Tile91]", tree);
            Assert.DoesNotContain("Tile19", tree);

            // Restart plays the same stage again from its start; quit goes back to the map.
            tree = run("call InGameMenu.Show", "call InGameMenu.OnBtnResetClick", "wait 4", "tree " + Scene);
            Assert.Contains("SpriteBall6_6 [SpriteBall]", tree);
            Assert.Contains("lblLevel [UILabel \"1\"]", tree);
            tree = run("call InGameMenu.Show", "call InGameMenu.OnBtnEndClick", "wait 4", "tree");
            Assert.DoesNotContain(Scene, tree);
            Assert.Contains(Map, tree);
        }
    }
}
