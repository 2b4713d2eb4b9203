/*
 * Drives the building models directly, without the host. Each test first points the game at a new
 * data folder, sets the storage type to Local and initialises GameDataManager, so the purse holds
 * its starting gold and gems with nothing saved. A model that ticks is first handed to shown,
 * which gives it a View observer with empty upgrade hooks. It is then advanced by passing elapsed
 * seconds to Update. Placement is checked on a PlayerMap of PlayerMapDefine.MAP_SIZE. The upgrade
 * checks run only after SetPlayerMap has received a map holding the town hall and the purse has
 * been set.
 */
using System;
using System.Collections.Generic;
using UnityEngine;
using Xunit;

namespace WuZiLianZhu.Tests
{
    // The town's rules: where buildings go, what they make over time, and their upgrades, with the
    // building values of Resources/BuildingConfig.json.
    public class MapRulesTests
    {
        static GameDataManager data
        {
            get { return GameDataManager.Instance(); }
        }

        // The map's building view, as far as the models drive it; the upgrade overlay is left out.
        public class View : SpriteBuildingBase3D
        {
            public override void InitUpgradeObject(BuildingBase b)
            {
            }

            public override void UpdateUpgradeTime(BuildingBase b)
            {
            }
        }

        /// <summary>
        /// Runs before every test. The data folder is changed before Init and InitGamedata, so no
        /// earlier test's saves are read back.
        /// </summary>
        public MapRulesTests()
        {
            Environment.SetEnvironmentVariable(Application.DataFolderSetting, Game.NewDataFolder());
            PlayerPrefs.SetInt(TALVOZODefine.KeyLastDataType, (int)DataStorageType.Local);
            data.Init();
            data.InitGamedata();
        }

        /// <summary>
        /// Returns the same model it was given. The attached View only catches the model's observer
        /// calls; reading state straight after construction does not need it.
        /// </summary>
        static T shown<T>(T building) where T : BuildingBase
        {
            building.addObserver(new GameObject().AddComponent<View>());
            return building;
        }

        [Fact]
        public void BuildingsTakeTheFirstFreeAreaAndNeverOverlap()
        {
            PlayerMap map = new PlayerMap(PlayerMapDefine.MAP_SIZE);
            map.init();
            List<int> cids = new List<int>();
            for (int i = 0; i < 4; i++)
            {
                GoldMine mine = new GoldMine();
                Assert.True(map.AddBuilding(mine));
                cids.Add(mine.getPosition());
            }
            // Cids read as row*100+column. Each mine is 4 tiles square, so the corners taken after
            // 0 are column 4, then row 4 (400), then 404, which together cover rows and columns 0
            // to 7.
            Assert.Equal(new[] { 0, 4, 400, 404 }, cids);
            // Only strips two tiles wide are left along two edges.
            Assert.False(map.AddBuilding(new GoldMine()));
            // 606 lies inside the mine at 404, which spans 4 to 7 on both axes, so an explicit cid
            // is refused as well.
            Assert.False(map.AddBuilding(new GoldMine(606), 606));
            Assert.Equal(-1, map.GetRandomEmptySpaceCid(4));
            int cid = map.GetRandomEmptySpaceCid(2);
            // Any free 2-tile square now has to start on row 8 or on column 8.
            Assert.True(map.isFreeArea(cid, 2) && (cid / 100 == 8 || cid % 100 == 8));
        }

        [Fact]
        public void GoldIsReadyOnceItsIntervalHasRunAndCollectingStartsItAgain()
        {
            GoldMine mine = shown(new GoldMine(0, 1));
            // A level-1 mine's interval is 600 s, as the reset below shows. At 599 s it is one
            // second short, and the next Update reaches it.
            mine.Update(599);
            Assert.False(mine._hasResourceToGet);
            mine.Update(1);
            Assert.True(mine._hasResourceToGet);
            mine.ResetProduceResource();
            Assert.Equal((false, 600f), (mine._hasResourceToGet, mine._remainTime));
            // Time away counts.
            mine.SetLastClickTime(DateTime.Now.AddSeconds(-700).Ticks);
            mine.Update(0);
            Assert.True(mine._hasResourceToGet);
        }

        [Fact]
        public void StaminaIsReleasedUnitByUnitAcrossTheInterval()
        {
            StaminaRoom room = shown(new StaminaRoom(0, 1));
            // 100 s is still short of the first 120 s unit, which is 600 s divided by 5.
            room.Update(100);
            Assert.False(room._hasStaminaToGet);
            // 5 stamina in 600 s: with 350 s left, 2 are ready and the next comes in 110 s.
            room.Update(150);
            Assert.Equal((true, 2, 110f), (room._hasStaminaToGet, room._currentStamina, room._staminaUnitRemainTime));
            // The town hall's gold comes on its own interval while its stamina is ready.
            TownHall hall = shown(new TownHall(0, 1));
            // 600 s in total, in two steps, leaves the hall with stamina, its first resource and
            // its second resource all ready together.
            hall.Update(120);
            hall.Update(480);
            Assert.Equal((true, true, true), (hall._hasStaminaToGet, hall._hasResourceToGet, hall._hasResourceToGet_second));
        }

        [Fact]
        public void ARankCenterAndAStaminaRoomHoldTheirLevelsConfigFromTheStart()
        {
            // Level 2 values are read straight after construction, with no Update and no upgrade.
            Assert.Equal(20, new RankCenter(0, 2).GetConfig().goldOutput);
            Assert.Equal(10, new StaminaRoom(0, 2).GetConfig().staminaOutPut);
        }

        [Fact]
        public void AnUpgradeRunsItsTimeThenTheTapRaisesTheLevel()
        {
            GoldMine mine = shown(new GoldMine(0, 0));
            mine.SetStartUpgradeTime(DateTime.Now.Ticks);
            // A level-0 mine is still being built and needs 60 s. At 59 s it is in progress and
            // cannot take another upgrade; 2 more seconds pass the end.
            mine.Update(59);
            Assert.Equal(BuildingState.UPGRADE_IN_PROGRESS, mine._currentState);
            Assert.False(mine.CanUpgrade());
            mine.Update(2);
            Assert.Equal(BuildingState.UPGRADE_IN_FINISH, mine._currentState);
            // UpgradeDone finishes the upgrade. It moves the mine to level 1 and NORMAL, loads
            // level 1's 600 s interval, its 60 s upgrade time and a GetResource()[1] of 10, and
            // credits 10 exp.
            mine.UpgradeDone();
            Assert.Equal((1, BuildingState.NORMAL, 600f, 60f, 10), (mine._currentLv, mine._currentState, mine._resourceOutputInterval, mine._totalUpgradeTime, mine.GetResource()[1]));
            Assert.Equal(10, data.GetExp());
        }

        [Theory]
        [InlineData(30, BuildingState.UPGRADE_IN_PROGRESS)]
        [InlineData(61, BuildingState.UPGRADE_IN_FINISH)]
        public void AnUpgradeRunsOnWhileThePlayerIsAway(int secondsAgo, BuildingState state)
        {
            // No Update runs here. SetStartUpgradeTime alone measures from the start to now
            // against the 60 s: after 30 s the upgrade is still running, and after 61 s it is
            // finished.
            GoldMine mine = new GoldMine(0, 0);
            mine.SetStartUpgradeTime(DateTime.Now.AddSeconds(-secondsAgo).Ticks);
            Assert.Equal(state, mine._currentState);
        }

        [Theory]
        [InlineData(BuildingType.GOLD_MINE, 1, 2, 200, 5, true)]
        [InlineData(BuildingType.GOLD_MINE, 1, 2, 199, 5, false)]
        [InlineData(BuildingType.GOLD_MINE, 1, 2, 200, 4, false)]
        [InlineData(BuildingType.GOLD_MINE, 1, 1, 200, 5, false)]
        [InlineData(BuildingType.RESEARCH_LAB, 0, 1, 200, 5, false)]
        [InlineData(BuildingType.GOLD_MINE, 3, 3, 999, 99, false)]
        public void AnUpgradeNeedsTheGoldGemsStageAndTownHallOfTheNextLevel(BuildingType type, int level, int hallLevel, int gold, int gem, bool can)
        {
            PlayerMap map = new PlayerMap(PlayerMapDefine.MAP_SIZE);
            map.init();
            map.AddBuilding(new TownHall(0, hallLevel));
            BuildingBase building = type == BuildingType.GOLD_MINE ? new GoldMine(0, level) : new ResearchLab(0, level);
            map.AddBuilding(building);
            data.SetPlayerMap(map);
            // Consuming the whole balance before adding sets gold and gems to exactly the row's
            // values. Rows fail on one short input each: 199 gold, 4 gems or a level-1 hall. A
            // research lab at level 0 and a level-3 mine are refused even with 999 gold and 99
            // gems.
            data.ConsumeGold(data.GetGold());
            data.AddGold((uint)gold);
            data.ConsumeGem(data.GetGem());
            data.AddGem((uint)gem);
            Assert.Equal(can, building.CanUpgrade());
        }
    }
}
