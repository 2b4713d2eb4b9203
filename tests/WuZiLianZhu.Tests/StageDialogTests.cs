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
            Assert.True(lab.StartResearch(201));
            Assert.False(lab.StartResearch(201));
            // 100 gold left is too little for the chain bomb.
            Assert.False(lab.StartResearch(203));
            Assert.Equal(100u, data.GetGold());
            frames(20);
            Assert.InRange(hammer._remainTime, 39f, 41f);
            Assert.False(lab.FinishResearch(201));

            reload();
            hammer = lab.GetModel(201);
            Assert.Equal(TALVOZOResearchLabItemState.Work, hammer._state);
            Assert.InRange(hammer._remainTime, 59f, 60f);
            frames(61);
            Assert.Equal(TALVOZOResearchLabItemState.Done, hammer._state);

            reload();
            Assert.Equal(TALVOZOResearchLabItemState.Done, lab.GetModel(201)._state);
            Assert.True(lab.FinishResearch(201));
            reload();
            Assert.Equal(1u, hammers);
            Assert.Equal(TALVOZOResearchLabItemState.Idle, lab.GetModel(201)._state);
            Assert.Empty(data.GetResearchItemList());
        }

        [Fact]
        public void ASkipCostsAGemFor50SecondsLeftAndOneMore()
        {
            Assert.False(lab.SkipResearch(202));
            lab.StartResearch(203);
            frames(10);
            Assert.Equal(3u, lab.GetSkipGem(203));
            data.SetGem(2);
            Assert.False(lab.SkipResearch(203));
            data.SetGem(60);
            Assert.True(lab.SkipResearch(203));
            Assert.Equal(57u, data.GetGem());
            reload();
            Assert.True(lab.FinishResearch(203));
            Assert.Equal(1u, data.GetItemCount(TALVOZOGameItemType.Tools_ChainBomb));
        }

        [Fact]
        public void AStageGivesTheRewardsItsConfigNames()
        {
            StageRewardConfig reward = TALVOZOConfigManager.sharedConfigManager().GetStageRewardConfig(3);
            Assert.Equal(new[] { 1, 150, 201, 1, 3, 2, 0, 0 }, new[] { reward.rewardType1, reward.rewardNum1, reward.rewardType2,
                reward.rewardNum2, reward.rewardType3, reward.rewardNum3, reward.rewardType4, reward.rewardNum4 });
            Assert.Null(TALVOZOConfigManager.sharedConfigManager().GetStageRewardConfig(99));
        }
    }
}
