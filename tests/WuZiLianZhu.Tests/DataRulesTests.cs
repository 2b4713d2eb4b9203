/*
 * Checks the player's locally stored data rules through GameDataManager. Each test begins from a
 * fresh data folder with local storage chosen and changes values. Most tests then restart on a
 * copy of the saved PlayerPrefs file, so the assertions read what was written to disk rather than
 * what the manager held in memory. Every switch of folder re-runs Init and then InitGamedata on
 * the singleton.
 */
using System;
using System.IO;
using UnityEngine;
using Xunit;

namespace WuZiLianZhu.Tests
{
    // The player's data rules, kept on this device (local storage, no server calls), each checked again
    // after a reload from the PlayerPrefs file.
    public class DataRulesTests
    {
        /// <summary>
        /// Reads the singleton through Instance() on every access instead of caching it.
        /// </summary>
        static GameDataManager data
        {
            get { return GameDataManager.Instance(); }
        }

        /// <summary>
        /// xUnit builds a new instance for every test, so each test starts from its own empty data
        /// folder and no data carries over between tests.
        /// </summary>
        public DataRulesTests()
        {
            fresh();
        }

        // A new player's data, in a data folder of its own.
        internal static void fresh()
        {
            Environment.SetEnvironmentVariable(Application.DataFolderSetting, Game.NewDataFolder());
            // The storage type is written before Init, so Init already finds local storage chosen.
            PlayerPrefs.SetInt(TALVOZODefine.KeyLastDataType, (int)DataStorageType.Local);
            data.Init();
            data.InitGamedata();
        }

        // The game starts again on a copy of the saved PlayerPrefs file.
        internal static void reload()
        {
            // The copy goes to a new folder, so the restart sees only what was saved to
            // PlayerPrefs.json.
            string copy = Game.NewDataFolder();
            File.Copy(Path.Combine(Application.persistentDataPath, "PlayerPrefs.json"), Path.Combine(copy, "PlayerPrefs.json"));
            Environment.SetEnvironmentVariable(Application.DataFolderSetting, copy);
            data.Init();
            data.InitGamedata();
        }

        [Fact]
        public void OptionsStartAtTheirDefaultsAndAreKeptAcrossARestart()
        {
            OptionData options = new OptionData().InitFromPlayerPrefs();
            Assert.Equal((NetworkMode.Online, LanguageType.Chinese, true), (options.GetNetworkMode(), options.GetLanguageType(), options.GetMusicSwitch()));
            options.SetNetworkMode(NetworkMode.Offline);
            options.SetLanguage(LanguageType.English);
            options.SetMusicSwitch(false);
            options.SetSoundSwitch(false);
            options.SetOperationType(TALVOZOGameOperationType.DoubleCheck);
            // Every option is changed before the reload. A new OptionData is then built, so the
            // values asserted come from the saved file, not from the old object.
            reload();
            options = new OptionData().InitFromPlayerPrefs();
            Assert.Equal((NetworkMode.Offline, LanguageType.English, false, false, TALVOZOGameOperationType.DoubleCheck),
                (options.GetNetworkMode(), options.GetLanguageType(), options.GetMusicSwitch(), options.GetSoundSwitch(), options.GetOperationType()));
        }

        [Fact]
        public void ResourcesAreAddedAndSpentButNeverBelowZero()
        {
            // The expected 250 shows that the 300 spend was refused whole rather than clamped: 200
            // plus 50 is less than 300. Gems go the same way: 61 is refused, and 20 taken from 60
            // leaves 40.
            data.AddGold(50);
            data.ConsumeGold(300);
            data.ConsumeGem(61);
            data.ConsumeGem(20);
            // Stamina starts at its maximum of 25. Spending 5 leaves 20, and adding 10 stops at
            // 25.
            data.ConsumeStamina(5);
            data.AddStamina(10);
            reload();
            Assert.Equal(new uint[] { 250, 40, 25 }, new[] { data.GetGold(), data.GetGem(), data.GetStamina() });
            // With the third argument true, the add goes past the maximum, 25 + 3 = 28. A spend of
            // 29 is then more than is held, so it is refused and 28 remains.
            data.AddStamina(3, null, true);
            data.ConsumeStamina(29);
            Assert.Equal(28u, data.GetStamina());
            // Gold gained counts towards its achievement.
            AchievementItemStuct gold = data.GetAchievementItemList().Find(a => a.type == (int)TALVOZOAchievementType.CollectGold);
            Assert.Equal(50, gold.progress);
        }

        [Fact]
        public void ExpFillsTheLevelsInTurn()
        {
            // 250 exp: 100 fill level 1 and the other 150 wait at level 2, as read back after the
            // reload.
            data.AddExp(250);
            reload();
            Assert.Equal((2, 150), (data.GetLevel(), data.GetExp()));
            // Level 10 is the last: the exp past it waits there.
            data.AddExp(10000);
            Assert.Equal((10, 5750), (data.GetLevel(), data.GetExp()));
        }

        [Fact]
        public void WhileAGuideRunsItsCopyTakesTheChangesAndTheCallbacksRun()
        {
            GuideManager guide = GuideManager.SharedGuideManager();
            // The guide's copy starts at level 1 so the exp below can be traced: 50 + 60 = 110, of
            // which 100 fill level 1 and 10 remain at level 2.
            guide._temporaryrData = new TemporaryPlayerData { level = 1 };
            guide.BeginNewGuide(1);
            int done = 0;
            data.SetGold(500, r => done++);
            data.SetGem(9, r => done++);
            data.AddExp(50, r => done++);
            data.AddExp(60, r => done++);
            // After the guide ends, the real data still holds a new player's 200 gold, 60 gems,
            // level 1 and no exp. Each of the four calls ran its callback once.
            guide.BeginNewGuide(0);
            Assert.Equal((4, 500, 9, 2, 10), (done, guide._temporaryrData.gold, guide._temporaryrData.gem, guide._temporaryrData.level, guide._temporaryrData.exp));
            Assert.Equal((200u, 60u, 1, 0), (data.GetGold(), data.GetGem(), data.GetLevel(), data.GetExp()));
        }

        [Fact]
        public void StaminaComesBackOverTimeUpToTheMaximum()
        {
            // One recovery period in ticks, the unit that DateTime.Ticks and the saved stamina
            // time both use.
            long period = (long)(TALVOZODefine.StaminaRecoverSpeed * TimeSpan.TicksPerSecond);
            // Spending stamina stamps the recovery clock with the current time.
            data.ConsumeStamina(10);
            Assert.True(DateTime.Now.Ticks - data.GetLastStaminaTime() < period);
            // Three and a half periods ago. UpdateStamina gives back one point per whole period,
            // 15 + 3 = 18. It moves the saved time on by exactly 3 periods, so the half period
            // already waited still counts towards the next point.
            long start = DateTime.Now.Ticks - period * 7 / 2;
            data.SetLastStaminaTime(start);
            data.UpdateStamina();
            reload();
            Assert.Equal(18u, data.GetStamina());
            Assert.Equal(start + 3 * period, data.GetLastStaminaTime());
            // A hundred periods back would give 100 points, but recovery stops at the maximum of
            // 25.
            data.SetLastStaminaTime(start - 100 * period);
            data.UpdateStamina();
            Assert.Equal(25u, data.GetStamina());
        }

        [Fact]
        public void StageRecordsAndTheLastStageAreKept()
        {
            // Completing stage 1 opens stage 2. SetStageRecord then replaces its score and hard
            // flag. A branch stage gets a record without moving the last stage id.
            data.CompleteNewStage(record(1, 300, false));
            data.SetStageRecord(record(1, 500, true));
            data.CompleteBranchStage(record(80, 100, false));
            // Endless scores are kept as a list of five, highest first, with unused places left at
            // zero.
            data.AddEndlessRecord(40);
            data.AddEndlessRecord(70);
            reload();
            Assert.Equal(2, data.GetLastStageId());
            TALVOZOStageRecord rec = data.GetStageRecord(1);
            Assert.Equal((500, true), (rec.bestScore, rec.hard));
            Assert.Equal(100, data.GetStageRecord(80).bestScore);
            // Stage 2 is open but not yet played, so it has no record.
            Assert.Null(data.GetStageRecord(2));
            Assert.Equal(new[] { 70, 40, 0, 0, 0 }, data.GetEndlessRecord());
        }

        /// <summary>
        /// Builds a record with a fixed 3 stars; only the id, the score and the hard flag vary
        /// between callers.
        /// </summary>
        static TALVOZOStageRecord record(int id, int score, bool hard)
        {
            TALVOZOStageRecord rec = new TALVOZOStageRecord();
            rec.id = id;
            rec.star = 3;
            rec.bestScore = score;
            rec.hard = hard;
            return rec;
        }

        [Fact]
        public void ItemsAndToolsAreCountedAndUsedUp()
        {
            data.AddTool(GameToolBase.ToolType.Hammer, 3);
            // The expected 7 after adding 2 means a new player already holds 5 green gems. The 5
            // blue gems discarded take that item out of the list.
            data.AddGameItem(TALVOZOGameItemType.GreenGem, 2);
            data.DiscardItem(TALVOZOGameItemType.BlueGem, 5);
            reload();
            Assert.Equal(3, data.GetToolNum(GameToolBase.ToolType.Hammer));
            Assert.Equal(7u, data.GetItemCount(TALVOZOGameItemType.GreenGem));
            // An item used up leaves the list.
            Assert.DoesNotContain(data.GetGameItemList(), i => i._type == TALVOZOGameItemType.BlueGem);
            int done = 0;
            // Taking 999 hammers from 3 leaves 0 instead of going negative. Taking one more from 0
            // stays at 0, and the callback runs on both calls.
            data.MinusTool(GameToolBase.ToolType.Hammer, 999, r => done++);
            data.MinusTool(GameToolBase.ToolType.Hammer, 1, r => done++);
            Assert.Equal((0, 2), (data.GetToolNum(GameToolBase.ToolType.Hammer), done));
        }
    }
}
