/*
 * Runs the server client against a local server. Each test starts as a new device and logs in
 * through TALVOZOServer with a fresh random Weibo id, so accounts never collide. answer then pumps
 * frames until the replies and their callbacks have run. Changes made through GameDataManager
 * after SetDataByLoginResult reach the server either on their own or by an explicit SyncToServer.
 * A second newDevice followed by a login shows what the server kept.
 */
using System;
using UnityEngine;
using Xunit;

namespace WuZiLianZhu.Tests
{
    // The server client (TALVOZOServer over TALVOZORestfulApiManager) against the server stand-in.
    public class ServerTests
    {
        static GameDataManager data
        {
            get { return GameDataManager.Instance(); }
        }

        static TALVOZOServer server
        {
            get { return TALVOZOServer.SharedServer(); }
        }

        public ServerTests()
        {
            newDevice();
        }

        // A device with nothing saved, storing its data on the server.
        static void newDevice()
        {
            Environment.SetEnvironmentVariable(Application.DataFolderSetting, Game.NewDataFolder());
            data.Init();
            data.InitGamedata();
        }

        // Runs frames until the requests made so far and those their answers make are done.
        static void answer()
        {
            // A fixed 0.3 s of engine time. Any request chained from a reply has to finish within
            // it.
            EngineLoop.Run(0.3f);
        }

        static LoginToTALVOZOServerResult login(string weiboId)
        {
            LoginToTALVOZOServerResult result = null;
            // The callback only stores the result, which stays null if no reply arrives within
            // answer's frames.
            server.LoginToTALVOZOServer(SNSPlatform.SinaWeibo, weiboId, "player " + weiboId, (int)AvatarType.HTTP, "http://avatar", null,
                "device", "device name", r => result = r);
            answer();
            return result;
        }

        [Fact]
        public void LoginGivesTheAccountBack()
        {
            string weiboId = Guid.NewGuid().ToString();
            LoginToTALVOZOServerResult result = login(weiboId);
            Assert.True(result.IsSuccess && result.IsNewUser);
            // A new account starts with 200 gold and last stage 1.
            Assert.Equal(("player " + weiboId, 200u, 1u), (result.UserName, result.Gold, result.LastStageId));
        }

        [Theory]
        [InlineData(false)]
        [InlineData(true)]
        public void ASecondLoginGetsWhatTheFirstStored(bool bySync)
        {
            string weiboId = Guid.NewGuid().ToString();
            LoginToTALVOZOServerResult first = login(weiboId);
            data.SetDataByLoginResult(first);
            if (bySync)
            {
                // Played on this device only, then sent at once.
                data.SetStorageType(DataStorageType.Local);
            }
            data.AddGold(100);
            data.CompleteNewStage(stage(1, 900));
            if (bySync)
            {
                server.SyncToServer(data.GetSyncToServerData(), null);
            }
            answer();

            newDevice();
            LoginToTALVOZOServerResult second = login(weiboId);
            data.SetDataByLoginResult(second);
            Assert.Equal((first.UserId, false), (second.UserId, second.IsNewUser));
            // 200 + 100 gives 300 gold, and completing stage 1 moves the last stage to 2. Both
            // storage routes must give the same result.
            Assert.Equal((300u, 2), (data.GetGold(), data.GetLastStageId()));
            Assert.Equal(900, data.GetStageRecord(1).bestScore);
        }

        static TALVOZOStageRecord stage(int id, int score)
        {
            TALVOZOStageRecord rec = new TALVOZOStageRecord();
            rec.id = id;
            rec.star = 3;
            rec.bestScore = score;
            return rec;
        }

        [Fact]
        public void AFailedReplyGoesOfflineAndTheNextAnswerSyncsTheDataOnThisDevice()
        {
            string weiboId = Guid.NewGuid().ToString();
            data.SetDataByLoginResult(login(weiboId));
            data.OptionData.SetNetworkMode(NetworkMode.Online);
            string gemUrl = ApiDefine.UrlSetPlayerGem;
            // Pointing the gem route at an API that does not exist makes the reply fail. That
            // failure switches the network mode to Offline and saves it, as the fresh OptionData
            // read from PlayerPrefs shows. The URL is restored before the next change is made.
            ApiDefine.UrlSetPlayerGem = ApiDefine.url + "/ApiV3/GameLogic/noSuchApi";
            data.AddGem(5);
            answer();
            ApiDefine.UrlSetPlayerGem = gemUrl;
            Assert.Equal(NetworkMode.Offline, new OptionData().InitFromPlayerPrefs().GetNetworkMode());

            // The next successful reply switches back to Online and syncs this device's data, so
            // the failed gem change still reaches the server: 60 + 5 = 65.
            data.AddGold(1);
            answer();
            Assert.Equal(NetworkMode.Online, data.OptionData.GetNetworkMode());
            Assert.Equal(65u, login(weiboId).Gem);
        }

        [Fact]
        public void AnInitOnThisDevicesDataRunsItsCallbackOnce()
        {
            data.SetDataByLoginResult(login(Guid.NewGuid().ToString()));
            data.AddGold(7);
            answer();
            int done = 0;
            // This device's data is sent to the server, and the game starts once.
            PlayerPrefs.SetInt(TALVOZODefine.KeyLastDataType, (int)DataStorageType.Local);
            data.Init(SNSPlatform.SinaWeibo, () => done++);
            answer();
            Assert.Equal((1, 207u), (done, data.GetGold()));
        }

        [Fact]
        public void AStageWonOnHardReadsBackAsHard()
        {
            data.SetDataByLoginResult(login(Guid.NewGuid().ToString()));
            TALVOZOStageRecord rec = stage(1, 500);
            rec.hard = true;
            data.CompleteNewStage(rec);
            answer();
            IRestfulStageResult info = null;
            server.GetStageInfo(1, r => info = r);
            answer();
            // Hard is set and SuperHard is not, so the two flags are kept apart.
            Assert.Equal((500u, true, false), (info.BestScore, info.Hard, info.SuperHard));
        }

        [Fact]
        public void ResettingTheUrlsKeepsTheRoutesTheGameStartsWith()
        {
            System.Reflection.FieldInfo[] urls = typeof(ApiDefine).GetFields();
            object[] before = Array.ConvertAll(urls, f => f.GetValue(null));
            ApiDefine.ResetUrl();
            // Every public field of ApiDefine is compared before and after the reset.
            Assert.Equal(before, Array.ConvertAll(urls, f => f.GetValue(null)));
        }

        [Fact]
        public void MailRewardsAreReadFromTheMailContent()
        {
            LoginToTALVOZOServerResult me = login(Guid.NewGuid().ToString());
            // The mail content names an item of type 2 with count 3, which the client reads as 3
            // of the Gem item type.
            TestServer.Server.Api.AddMail(int.Parse(me.UserId), 1, "gift", "for you", "{\"GameItem\":[{\"count\":3,\"type\":2}]}");
            MailResult mails = null;
            server.GetMailList(r => mails = r);
            answer();
            TALVOZORewardItemData reward = Assert.Single(Assert.Single(mails.MailList).lstReward);
            Assert.Equal((TALVOZOGameItemType.Gem, 3), (reward._type, reward._count));
        }
    }
}
