/*
 * Holds two test classes. The first drives ResearchLabManager and the stage reward config directly
 * on fresh local data, and reloads from the saved data to show what survives a restart. frames
 * moves time forward as the map would: it steps the engine and calls UpdateTime on every research
 * model each frame. The second class starts its own GameServer on a free port, prepares a town
 * there, then logs a Game in through the login scene and drives the map's dialogs with host
 * commands. Its Dispose stops both and points the game back at the shared server.
 */
using System;
using System.Linq;
using System.Text.Json.Nodes;
using System.Text.RegularExpressions;
using UnityEngine;
using Xunit;

namespace WuZiLianZhu.Tests
{
    // The rules the map's stage and building dialogs rest on: the research lab's researches and the
    // stage rewards, with the data kept on this device.
    public class StageDialogTests
    {
        static GameDataManager data
        {
            get { return GameDataManager.Instance(); }
        }

        static ResearchLabManager lab
        {
            get { return ResearchLabManager.SharedResearchLabItemManager(); }
        }

        public StageDialogTests()
        {
            DataRulesTests.fresh();
            // The lab is loaded after the data reset, so its models start from the fresh data.
            lab.LoadResearchList();
        }

        // The game starts again on the saved data, and the map loads the lab.
        static void reload()
        {
            DataRulesTests.reload();
            lab.LoadResearchList();
        }

        // The map counts the researches down once a frame.
        static void frames(float seconds)
        {
            // Steps by EngineLoop.FrameTime until seconds is reached, so the last step may run
            // slightly past it.
            for (float t = 0; t < seconds; t += EngineLoop.FrameTime)
            {
                EngineLoop.Step();
                foreach (ResearchLabItemModel model in lab._lstResearchModels)
                {
                    model.UpdateTime();
                }
            }
        }

        static uint hammers
        {
            get { return data.GetItemCount(TALVOZOGameItemType.Tools_Hammer); }
        }

        [Fact]
        public void AResearchTakesItsGoldRunsItsTimeAndGivesItsToolAcrossARestart()
        {
            ResearchLabItemModel hammer = lab.GetModel(201);
            // The hammer research, 201, costs 100 of the 200 gold, and the same research cannot be
            // started twice.
            Assert.True(lab.StartResearch(201));
            Assert.False(lab.StartResearch(201));
            // 100 gold left is too little for the chain bomb.
            Assert.False(lab.StartResearch(203));
            Assert.Equal(100u, data.GetGold());
            frames(20);
            // 20 s into a 60 s research leaves about 40 s, and FinishResearch refuses while time
            // remains.
            Assert.InRange(hammer._remainTime, 39f, 41f);
            Assert.False(lab.FinishResearch(201));

            reload();
            hammer = lab.GetModel(201);
            Assert.Equal(TALVOZOResearchLabItemState.Work, hammer._state);
            // After the reload the research is still working and shows 59 to 60 s left. Only
            // frames run after the reload bring it to Done.
            Assert.InRange(hammer._remainTime, 59f, 60f);
            frames(61);
            Assert.Equal(TALVOZOResearchLabItemState.Done, hammer._state);

            reload();
            Assert.Equal(TALVOZOResearchLabItemState.Done, lab.GetModel(201)._state);
            // Done survives a reload, and only FinishResearch turns it into a hammer. After that
            // the research returns to Idle and the saved research list is empty.
            Assert.True(lab.FinishResearch(201));
            reload();
            Assert.Equal(1u, hammers);
            Assert.Equal(TALVOZOResearchLabItemState.Idle, lab.GetModel(201)._state);
            Assert.Empty(data.GetResearchItemList());
        }

        [Fact]
        public void ASkipCostsAGemFor50SecondsLeftAndOneMore()
        {
            // A research that was never started cannot be skipped.
            Assert.False(lab.SkipResearch(202));
            lab.StartResearch(203);
            frames(10);
            // 3 gems means 100 to 149 s were left: two full 50 s blocks plus one.
            Assert.Equal(3u, lab.GetSkipGem(203));
            data.SetGem(2);
            Assert.False(lab.SkipResearch(203));
            data.SetGem(60);
            Assert.True(lab.SkipResearch(203));
            // Skipping spends the 3 gems, 60 - 3 = 57. The research is finished only after the
            // reload, when it yields the chain bomb.
            Assert.Equal(57u, data.GetGem());
            reload();
            Assert.True(lab.FinishResearch(203));
            Assert.Equal(1u, data.GetItemCount(TALVOZOGameItemType.Tools_ChainBomb));
        }

        [Fact]
        public void AStageGivesTheRewardsItsConfigNames()
        {
            StageRewardConfig reward = TALVOZOConfigManager.sharedConfigManager().GetStageRewardConfig(3);
            // The config comes as four pairs of type and count, and an unused fourth slot reads as
            // zeros.
            Assert.Equal(new[] { 1, 150, 201, 1, 3, 2, 0, 0 }, new[] { reward.rewardType1, reward.rewardNum1, reward.rewardType2,
                reward.rewardNum2, reward.rewardType3, reward.rewardNum3, reward.rewardType4, reward.rewardNum4 });
            // A stage with no reward config gives null rather than an empty reward.
            Assert.Null(TALVOZOConfigManager.sharedConfigManager().GetStageRewardConfig(101));
        }
    }

    // The dialogs as the map opens them, through the host, for a player whose town the server
    // already holds: a town hall, a stage center, a warehouse, a research lab and the endless
    // entrance, all at level 1, at stage 10 with 7 stamina.
    public class StageDialogHostTests : IDisposable
    {
        // Each building was last collected now, so a tap selects it rather than collecting.
        static string town()
        {
            // The doubled braces survive string.Format as literal JSON braces. Setting both click
            // times to now means no building has anything to collect.
            string building = "{{\"Type\":{0},\"CID\":{1},\"Lv\":1,\"LastClickTime\":" + DateTime.Now.Ticks + ",\"LastClickTimeSecond\":" + DateTime.Now.Ticks + "}}";
            // Five buildings sit at cids 0, 4, 400, 404 and 8 on a map 10 tiles wide.
            return "{\"MapSize\":10,\"Buildings\":[" + string.Join(",", new[] { string.Format(building, 1, 0), string.Format(building, 2, 4),
                string.Format(building, 5, 400), string.Format(building, 8, 404), string.Format(building, 10, 8) }) + "]}";
        }

        readonly GameServer.Server server = new GameServer.Server();
        readonly Game game;

        // This device's account as a login gets it from the server (a new token each time).
        internal static JsonNode Login(GameServer.Server server)
        {
            // Keyed by this device's identifier, so the Game running on this machine reaches the
            // same account.
            string device = SystemInfo.deviceUniqueIdentifier;
            return server.Api.Handle("login", new JsonObject { ["bindingType"] = 0, ["bindingId"] = device, ["bindingName"] = "x",
                ["avatar"] = "", ["avatarType"] = 0, ["deviceId"] = device, ["deviceName"] = "x", ["lstFriends"] = "" })["data"];
        }

        // Starts the server with this device's account holding the town; gives the account's token.
        internal static string StartWithTown(GameServer.Server server)
        {
            // A free port is used, and the game is pointed at it through WUZILIANZHU_SERVER before
            // any Game starts.
            int port = GameServer.Server.FreePort();
            server.Start(port);
            Environment.SetEnvironmentVariable("WUZILIANZHU_SERVER", "http://127.0.0.1:" + port + "/talvozo/index.php");
            string token = Login(server)["token"].ToString();
            server.Api.Handle("setbuildingdata", new JsonObject { ["token"] = token, ["building"] = town() });
            return token;
        }

        public StageDialogHostTests()
        {
            string token = StartWithTown(server);
            // Stamina and the last stage are set on the server before the game logs in, so the map
            // opens with 7 stamina at stage 10.
            server.Api.Handle("setstamina", new JsonObject { ["token"] = token, ["stamina"] = 7 });
            server.Api.Handle("setplayerlaststageid", new JsonObject { ["token"] = token, ["lastStageId"] = 10 });
            game = new Game(Game.NewDataFolder());
            Assert.Contains("prefabPlayerMapScene(Clone)", game.Run("wait 1", "call LoginSceneController.OnBtnLoginClick", "wait 4", "tree"));
        }

        public void Dispose()
        {
            // The game is shut down before its server stops. The variable is then set back to the
            // shared test server for later tests.
            game.Dispose();
            server.Stop();
            Environment.SetEnvironmentVariable("WUZILIANZHU_SERVER", TestServer.Url);
        }

        static string icon(int stageId)
        {
            return "click Stage (" + stageId + ")/prefabStage(Clone)/goCollider";
        }

        [Fact]
        public void AStageIconOpensItsDialogAndStartingSpendsItsStaminaUntilTooLittleIsLeft()
        {
            // Stage 11 is past the last stage, 10, so its icon opens no dialog.
            Assert.DoesNotContain("DialogStageStart", game.Run(icon(11), "wait 1", "tree prefabPlayerMapScene(Clone)"));
            string dialog = game.Run(icon(4), "wait 1", "tree prefabDialogStageStart(Clone)");
            Assert.Contains("lblStageId [UILabel \"4\"]", dialog);
            Assert.Contains("lblGoals [UILabel \"Caterpillar x1\"]", dialog);
            Assert.Contains("lblNum [UILabel \"x200\"]", dialog);
            Assert.Contains("prefabGameScene(Clone)", game.Run("call DialogStageStart.btnOkClick", "wait 1", "tree Panel"));
            // Starting stage 4 spends 5 stamina, taking 7 down to 2. The second start is refused
            // with a message, and no game scene opens.
            string map = game.Run("call TALVOZOSceneManager.PopGameScene", "wait 4", icon(4), "wait 1", "call DialogStageStart.btnOkClick", "wait 1", "tree prefabPlayerMapScene(Clone)");
            Assert.Contains("lblStamina [UILabel \"2/25\"]", map);
            Assert.Contains("lblContent [UILabel \"需要体力 5，现有 2\"]", map);
            Assert.DoesNotContain("prefabGameScene(Clone)", game.Run("tree Panel"));
        }

        // Empty slots close up, stamina shows only when asked for, and no config shows no reward.
        [Fact]
        public void TheStageDialogsRewardsCloseUpAndNoConfigShowsNone()
        {
            game.Run(icon(4), "wait 1");
            dynamic display = game.GameType("UnityEngine.Object").GetMethod("FindObjectOfType").Invoke(null, new object[] { game.GameType("RewardItemDisplay") });
            dynamic reward = Activator.CreateInstance(game.GameType("WuZiLianZhu.StageRewardConfig"));
            (reward.rewardType1, reward.rewardNum1, reward.rewardType3, reward.rewardNum3, reward.rewardType4, reward.rewardNum4) = (1, 150, 3, 2, 201, 1);
            // Only slots 1, 3 and 4 are filled. The labels come out as x150, x2 and x1 in that
            // order, with no gap left for slot 2.
            display.Init(reward, false, true);
            string shown = game.Run("wait 1", "tree rewardDisplay");
            Assert.Equal(new[] { "x150", "x2", "x1" }, Regex.Matches(shown, "lblNum \\[UILabel \"(x\\d+)\"").Select(m => m.Groups[1].Value));
            // Init with null leaves no reward item in the display.
            display.Init(null);
            Assert.DoesNotContain("RewardItem]", game.Run("wait 1", "tree rewardDisplay"));
        }

        // A tap on the building, then its panel's Enter.
        string enter(string building)
        {
            // Waits a frame after the tap and after Enter, so the building panel and then the
            // dialog exist before the next command.
            return game.Run("call " + building + ".onBuildingClick", "wait 1", "call PlayerMapSceneController.OnBuildingPanelEnterClick", "wait 1");
        }

        [Fact]
        public void TheEntranceOpensTheEndlessDialogWithTheBestScoresAndStartsTheEndlessStage()
        {
            enter("EntranceSprite3D");
            // A new account's best score shows as 0.
            Assert.Contains("lblScore1 [UILabel \"0\"]", game.Run("tree prefabDialogEndlessModeStart(Clone)"));
            Assert.Contains("prefabGameScene(Clone)", game.Run("call DialogEndlessModeStart.btnOkClick", "wait 1", "tree Panel"));

            // From endless level 2 on the next tiles may hold a wall and a creature: the preview shows them.
            dynamic next = game.Logic().getNextGenerateTiles();
            next[0] = (dynamic)Activator.CreateInstance(game.GameType("WuZiLianZhu.WallTile"), 0, 0,
                Enum.Parse(game.GameType("WuZiLianZhu.WallTileType"), "Medium"), Enum.Parse(game.GameType("WuZiLianZhu.WallEquipType"), "Empty"));
            next[1] = (dynamic)Activator.CreateInstance(game.GameType("WuZiLianZhu.LivingTile"), 0, 0,
                Enum.Parse(game.GameType("WuZiLianZhu.LivingTileType"), "FlyBug"), 1, 1);
            string preview = game.Run("call TALVOZOGameSceneController.UpdateNextBalls", "tree goNextTiles");
            Assert.Matches("NextTile0 \\[SpriteTile\\]\\s+goSprite \\[UISprite Wall_Double\\]", preview);
            Assert.Matches("NextTile1 \\[SpriteTile\\]\\s+goSprite \\[UISprite Living_FlyBug_1\\]", preview);
        }

        [Fact]
        public void TheWarehouseListsTheStoredItemsAndItsCapacity()
        {
            enter("WareHouseSprite3D");
            string dialog = game.Run("click BlueGem", "tree prefabDialogWareHouse(Clone)");
            // The prepared account's warehouse starts at 5 of 20.
            Assert.Contains("lblCapacity [UILabel \"5/20\"]", dialog);
            Assert.Contains("lblItemInfo [UILabel \"蓝宝石 x3\"]", dialog);
            // The debug menu's tools, the big bang and the time machine among them, are listed too.
            game.Run("call DialogWareHouse.btnCloseClick", "wait 1", "call PlayerMapSceneController.OnBtnAddAllItem");
            enter("WareHouseSprite3D");
            dialog = game.Run("click Tools08", "tree prefabDialogWareHouse(Clone)");
            // After the debug menu's tools are added, the count rises from 5 to 13 of 20, and
            // Tools08 shows 5.
            Assert.Contains("lblCapacity [UILabel \"13/20\"]", dialog);
            Assert.Contains("lblItemInfo [UILabel \"时光机 x5\"]", dialog);
        }

        [Fact]
        public void TheResearchLabStartsAResearchThatRunsSkipsAndFinishes()
        {
            enter("ResearchLabSprite3D");
            string row = game.Run("call DialogResearchLab.OnResearchClick 201", "wait 5", "tree Tools_Hammer");
            // 5 s into the hammer's 60 s, the row shows 54 or 55 s depending on frame timing. The
            // gold falls from 200 to 100.
            Assert.Matches("lblTime \\[UILabel \"(54|55)秒\"\\]", row);
            Assert.Contains("lblGold [UILabel \"100\"]", game.Run("tree hudInfo"));
            game.Run("call DialogResearchLab.OnSkipClick 201", "call DialogResearchLab.OnFinishClick 201", "wait 1");
            Assert.Contains("btnResearch", game.Run("tree Tools_Hammer"));
            // Skipping about 55 s costs one gem for the full 50 s plus one, so 60 - 2 = 58.
            // Finishing returns the row to its research button.
            Assert.Contains("lblGem [UILabel \"58\"]", game.Run("tree hudInfo"));
        }
    }
}
