/*
 * Plays the running game through MapGame's helpers. run sends host commands such as tree, wait,
 * call and click and returns their output. buy places a shop building, label reads a UILabel, and
 * gold, gem and data read or call the player's data. restart starts the game again on the same
 * saved folder. Assertions match the printed scene tree, where each node shows its name, its
 * components in brackets and any label text in quotes. Command order matters because every wait
 * lets the game's frames run before the next call or tree.
 */
using System;
using System.Linq;
using System.Text.RegularExpressions;
using Xunit;

namespace WuZiLianZhu.Tests
{
    // The town map, played through the host after a guest's first login.
    public class MapTests : MapGame
    {
        [Fact]
        public void ANewPlayerEntersTheFirstMapWithItsTownHallAndTheHud()
        {
            // A fresh run lands on the map rather than the login scene. Its only building is the
            // level-1 town hall, and the purse starts at 200 gold and 60 gems.
            string tree = run("tree");
            Assert.Contains(Map, tree);
            Assert.DoesNotContain("prefabLoginScene(Clone)", tree);
            Assert.Contains("goNodeBuilding\n    prefabSpriteTownHall3D(Clone) [TownHallSprite3D]", tree);
            Assert.Equal(200, gold);
            Assert.Equal(60, gem);
            Assert.Equal("25/25", label(Hud + "lblStamina"));
            Assert.Equal("1/100", label(Hud + "lblStageProgress"));
            // No stage center yet, so no stage icons.
            Assert.DoesNotContain("Stage (1)", tree);
        }

        [Fact]
        public void TheShopPlacesABuildingForItsGoldAndRefusesWithoutEnoughGold()
        {
            // buy(2), a gold mine, and buy(1), a stamina room, cost 100 gold each and empty the
            // purse. buy(3), the warehouse, then meets 0 gold.
            Assert.Contains("prefabGoldMine3D(Clone)", buy(2));
            Assert.Equal(100, gold);
            Assert.Contains("prefabStaminaRooom3D(Clone)", buy(1));
            Assert.Equal(0, gold);
            // The refusal shows the price and the balance, and no warehouse is placed.
            string tree = buy(3);
            Assert.Contains("lblContent [UILabel \"需要100金币，现有0金币\"]", tree);
            Assert.DoesNotContain("prefabWareHouse3D(Clone)", tree);

            // Both purchases and the spent gold are read back after a restart.
            restart();
            tree = run("tree goNodeBuilding");
            Assert.Contains("prefabGoldMine3D(Clone)", tree);
            Assert.Contains("prefabStaminaRooom3D(Clone)", tree);
            Assert.Equal(0, gold);
        }

        [Fact]
        public void AReadyGoldMineIsCollectedOnceAndTheGoldIsKept()
        {
            buy(2);
            // Built in 60 s; the tap that ends the building shows the completion dialog.
            Assert.Contains("UISprite GoldMine", run("wait 65", "call GoldMineSprite3D.onBuildingClick", "tree " + Map + "/prefabLevelUp(Clone)"));
            // After the completion dialog, the debug button marks every building's resource as
            // done. The next tap then collects the level-1 mine's 10 gold, and a second tap
            // straight after finds nothing to take.
            run("wait 3", "call PlayerMapSceneController.OnBtnSetAllBuildingResourceDoneClick", "wait 2", "call GoldMineSprite3D.onBuildingClick", "wait 1");
            Assert.Equal(110, gold);
            run("call GoldMineSprite3D.onBuildingClick", "wait 1");
            Assert.Equal(110, gold);

            restart();
            Assert.Equal(110, gold);
        }

        [Fact]
        public void AnUpgradeTakesItsCostRunsItsTimeAndIsSkippedWithGemsUnlessItsConditionsFail()
        {
            // The debug gold button adds 1000, so after the 100-gold mine the purse holds 1100.
            run("call PlayerMapSceneController.OnBtnAddGold");
            buy(2);
            Assert.Equal(1100, gold);
            // The new gold mine builds for 60 s; skipping costs 2 gems, refused with 1.
            data("SetGem", 1u, null);
            Assert.Contains("\"宝石不足\"", run("call PlayerMapSceneController.OnBuildingPanelSkipClick", "wait 1", "tree"));
            Assert.Equal(1, gem);
            // The debug gem button adds 50, turning 1 into 51, and the 2-gem skip leaves 49. Both
            // skips fit one gem for each full 50 s left plus one: 60 s costs 2 gems and about 117
            // s costs 3.
            run("call PlayerMapSceneController.OnBtnAddGem", "call PlayerMapSceneController.OnBuildingPanelSkipClick", "wait 2");
            Assert.Equal(49, gem);
            Assert.Contains("\"建造完成\"", run("call GoldMineSprite3D.onBuildingClick", "tree " + Map + "/prefabLevelUp(Clone)"));

            // Its level 2 needs town hall level 2.
            string tree = run("wait 3", "call GoldMineSprite3D.onBuildingClick", "call PlayerMapSceneController.OnBuildingPanelUpgradeClick", "call DialogBuildingUpgrade.btnOkClick", "tree " + Map);
            Assert.Contains("\"需要市政厅2级，现在1级\"", tree);
            Assert.Equal(1100, gold);

            // The town hall's level 2 costs 200 gold and 5 gems and takes 120 s; skipping the 117 s or so left costs 3 gems.
            run("call DialogBuildingUpgrade.btnCloseClick", "wait 1", "call TownHallSprite3D.onBuildingClick", "call PlayerMapSceneController.OnBuildingPanelUpgradeClick",
                "call DialogTownHallUpgrade.btnOkClick", "wait 2");
            // 1100 minus the hall's 200 gold gives 900, and 49 minus 5 gems gives 44.
            Assert.Equal(900, gold);
            Assert.Equal(44, gem);
            Assert.Matches("^1分5[6-8]秒$", label("prefabSpriteTownHall3D(Clone)/lblRemainingTime"));
            run("call PlayerMapSceneController.OnBuildingPanelSkipClick", "wait 2");
            Assert.Equal(41, gem);
            Assert.Contains("\"升级完成\"", run("call TownHallSprite3D.onBuildingClick", "tree " + Map + "/prefabLevelUp(Clone)"));
        }

        [Fact]
        public void TheMenuSwitchesTheLanguageHidesTheGuidesAndGoesBackToLogin()
        {
            // The language list is clicked and switched before the hall is tapped, so the panel's
            // name comes out in English.
            run("call PlayerMapSceneController.OnBtnMenuClick", "click popupListLanguager", "call PlayerMapSceneController.OnLanguageSwitch", "call TownHallSprite3D.onBuildingClick");
            Assert.Equal("Town Hall [ffec8b](Lv1)", label("goBuildingBasePanel/lblBuildingName"));
            // Hiding the guides is written at once to PlayerPrefs.json in the test's data folder.
            run("call PlayerMapSceneController.OnHideGuide true");
            Assert.Matches("\"IsCloseGuide\": 1", System.IO.File.ReadAllText(System.IO.Path.Combine(folder, "PlayerPrefs.json")));
            // Back to login drops the map scene entirely.
            string tree = run("call PlayerMapSceneController.OnBtnBackToLoginClick", "wait 1", "tree");
            Assert.Contains("prefabLoginScene(Clone)", tree);
            Assert.DoesNotContain(Map, tree);
        }

        [Fact]
        public void TheDebugMenuAddsAndClearsAndResets()
        {
            // The debug buttons add 1000 gold, 50 gems and 50 stamina. Stamina may pass its
            // maximum this way and shows as 75/25.
            run("call PlayerMapSceneController.OnBtnDebugClick", "call PlayerMapSceneController.OnBtnAddGold", "call PlayerMapSceneController.OnBtnAddGem",
                "call PlayerMapSceneController.OnBtnAddStamina");
            Assert.Equal(1200, gold);
            Assert.Equal(110, gem);
            Assert.Equal("75/25", label(Hud + "lblStamina"));
            // Add-all gives 5 of a tool, and clear-all leaves none; indices 0 and 7 are sampled.
            run("call PlayerMapSceneController.OnBtnAddAllItem");
            Assert.Equal(5, data("GetToolNum", 0));
            run("call PlayerMapSceneController.OnBtnClearAllItem");
            Assert.Equal(0, data("GetToolNum", 7));
            run("call PlayerMapSceneController.OnBtnAddLastStege");
            Assert.Equal("当前：6", label(Map + "/lblCrtLastStageId"));

            // The reset sends the player back to login with the last stage back at 1.
            string tree = run("call PlayerMapSceneController.OnBtnResetClick", "wait 1", "tree");
            Assert.Contains("prefabLoginScene(Clone)", tree);
            Assert.DoesNotContain(Map, tree);
            Assert.Equal(1, data("GetLastStageId"));
        }

        [Fact]
        public void ACameraMoveStartedWhenAnotherEndsCallsItsOwnCallback()
        {
            // The game's types are reached by name through gameType and called through dynamic.
            // Each plain Action is bound to the game's commonCallback delegate through its Invoke
            // method.
            dynamic touch = gameType("UnityEngine.Object").GetMethod("FindObjectOfType").Invoke(null, new object[] { gameType("MapTouchController") });
            Type callback = gameType("TTPGameKit.TTPTools+commonCallback");
            dynamic to = Activator.CreateInstance(gameType("UnityEngine.Vector3"), 0f, 0f, 30f);
            bool done = false;
            Action second = () => done = true;
            // The first move's callback starts a second move. The test passes only if that second
            // move's own callback runs once the first has ended.
            Action first = () => touch.MoveCameraToLocalPos(to, 0.2f, 0f, (dynamic)Delegate.CreateDelegate(callback, second, "Invoke"));
            touch.MoveCameraToLocalPos(to, 0.2f, 0f, (dynamic)Delegate.CreateDelegate(callback, first, "Invoke"));
            run("wait 1");
            Assert.True(done);
        }

        [Fact]
        public void TheStageCenterAtLevelFiveAndTheStageIconsUpToTheLastStage()
        {
            buy(0);
            string tree = run("wait 65", "call StageCenterSprite3D.onBuildingClick", "wait 4", "tree goNodeStage");
            // After the stage center is built and tapped, stage 1 shows as open and current, and
            // stage 2 as locked.
            Assert.Contains("Stage (1)\n    prefabStage(Clone) [StageIcon3D, iTween]\n      lblStageId [UILabel \"1\"]\n      goCollider [UIEventListener]\n      goOpenState\n      goCurrentState\n", tree);
            Assert.Contains("Stage (2)\n    prefabStage(Clone) [StageIcon3D, iTween]\n      lblStageId [UILabel \"2\"]\n      goCollider [UIEventListener]\n      goLockState\n", tree);
            // The level set from the debug menu is saved, so the level-5 model still shows after a
            // restart.
            run("call PlayerMapSceneController.OnBtnSetStageCenterLv5", "wait 1");
            restart();
            Assert.Contains("prefabLv5(Clone)", run("tree prefabSpriteStageCenter3D(Clone)"));
        }

        [Fact]
        public void BackFromAWonStageTheMapCreditsTheRewardOnceAndTheOptionIsFollowed()
        {
            buy(0);
            run("wait 65", "call StageCenterSprite3D.onBuildingClick", "wait 4");
            // Tapping stage 1's icon and confirming the start dialog replaces the map with the
            // game scene.
            run("click goNodeStage/Stage (1)/prefabStage(Clone)/goCollider", "call DialogStageStart.btnOkClick", "wait 1");
            Assert.Contains("prefabGameScene(Clone)", run("tree"));

            // The game scene has won stage 1: its reward (50 gold) and the Normal badge wait for the map.
            Type gdm = gameType("GameDataManager");
            Type cfg = gameType("WuZiLianZhu.TALVOZOConfigManager");
            object reward = cfg.GetMethod("GetStageRewardConfig").Invoke(cfg.GetMethod("sharedConfigManager").Invoke(null, null), new object[] { 1 });
            gdm.GetProperty("ToGetStageReward").SetValue(gdm.GetMethod("Instance").Invoke(null, null), reward);
            setPopOption(2);
            string tree = run("call TALVOZOSceneManager.PopGameScene", "wait 5", "tree");
            Assert.DoesNotContain("prefabGameScene(Clone)", tree);
            // The stage center cost 100 of the 200 gold, so the 50-gold reward makes 150. The
            // badge arrives as one of item 17.
            Assert.Equal(150, gold);
            Assert.Equal(1u, data("GetItemCount", 17));

            // A second round trip with no new reward leaves the gold at 150, so the reward is
            // credited only once.
            run("call TALVOZOSceneManager.PushGameScene 1", "wait 1", "call TALVOZOSceneManager.PopGameScene", "wait 5");
            Assert.Equal(150, gold);

            // Option 3 plays the same stage again.
            setPopOption(3);
            Assert.Contains("prefabGameScene(Clone)", run("call TALVOZOSceneManager.PushGameScene 1", "wait 1", "call TALVOZOSceneManager.PopGameScene", "wait 1", "tree"));
        }
    }

    // What collecting and the stage rewards credit, by type, kept on this device.
    public class MapRewardRulesTests
    {
        static GameDataManager data
        {
            get { return GameDataManager.Instance(); }
        }

        /// <summary>
        /// Each test starts from fresh data kept on this device.
        /// </summary>
        public MapRewardRulesTests()
        {
            DataRulesTests.fresh();
        }

        [Fact]
        public void ACollectedValueIsCreditedByItsTypeAndKept()
        {
            // Amounts are added to the starting purse: 200 + 30 = 230 gold and 60 + 5 = 65 gems.
            data.AddRewards((int)TALVOZOResourceType.Golds, 30);
            data.AddRewards((int)TALVOZOResourceType.Gem, 5);
            // From 20 stamina, adding 10 would give 30, but it stops at 25.
            data.SetStamina(20);
            // Stamina stops at the maximum, 25.
            data.AddRewards((int)TALVOZOResourceType.Stamina, 10);
            // A badge is the player's star, rainbow or wing; an item comes as many times as given.
            data.AddRewards((int)TALVOZOResourceType.Badge2, 1);
            data.AddRewards((int)TALVOZOGameItemType.SilverKey, 3);

            // Reading back after reload shows every credit was saved, not only held in memory.
            DataRulesTests.reload();
            Assert.Equal(230u, data.GetGold());
            Assert.Equal(65u, data.GetGem());
            Assert.Equal(25u, data.GetStamina());
            // Badge2 is counted as one Rainbow item.
            Assert.Equal(1u, data.GetItemCount(TALVOZOGameItemType.Rainbow));
            Assert.Equal(3u, data.GetItemCount(TALVOZOGameItemType.SilverKey));
        }
    }
}
