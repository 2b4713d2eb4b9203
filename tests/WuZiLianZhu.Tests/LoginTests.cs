/*
 * Plays the login screen through the host against a local server started on a free port. The cases
 * cover tourist naming with its forbidden words, social sign-in, binding a guest to a Weibo
 * account, a start with no account signed in, and the hidden debug switch. Every restart reuses
 * one data folder, so a later start sees what the earlier one saved. The server's side is checked
 * by logging in or by direct HTTP requests, and Dispose points later tests back at TestServer.Url.
 */
using System;
using Xunit;

namespace WuZiLianZhu.Tests
{
    // The login screen, played through the host against a server stand-in of its own.
    public class LoginTests : IDisposable
    {
        /// <summary>
        /// Each of these variables holds a social account as an id and a display name joined by a
        /// colon.
        /// </summary>
        const string Weibo = "WUZILIANZHU_WEIBO_ACCOUNT";
        const string Wechat = "WUZILIANZHU_WECHAT_ACCOUNT";
        const string Dialog = "goDlgChangePlayerInfo(Clone)";

        readonly GameServer.Server server = new GameServer.Server();
        readonly string data = Game.NewDataFolder();
        Game game;

        public LoginTests()
        {
            int port = GameServer.Server.FreePort();
            server.Start(port);
            // Set before any game starts, so every start in this class talks to this server.
            Environment.SetEnvironmentVariable("WUZILIANZHU_SERVER", "http://127.0.0.1:" + port + "/talvozo/index.php");
            Environment.SetEnvironmentVariable(Weibo, "5623806381:微博小红");
            Environment.SetEnvironmentVariable(Wechat, "oWx123:微信小蓝");
        }

        public void Dispose()
        {
            game.Dispose();
            server.Stop();
            Environment.SetEnvironmentVariable("WUZILIANZHU_SERVER", TestServer.Url);
        }

        string start(params string[] commands)
        {
            // Any running game is disposed first. The data folder is kept, so each call acts as a
            // restart on the same device.
            if (game != null)
            {
                game.Dispose();
            }
            game = new Game(data);
            return game.Run(commands);
        }

        string run(params string[] commands)
        {
            return game.Run(commands);
        }

        // A request of another device to the server.
        System.Text.Json.JsonElement post(string api, string json)
        {
            using (System.Net.Http.HttpClient client = new System.Net.Http.HttpClient())
            {
                // Posts the body under ApiV3 on the same server and returns a clone of the reply's
                // data property, independent of the parsed document.
                string reply = client.PostAsync(Environment.GetEnvironmentVariable("WUZILIANZHU_SERVER") + "/ApiV3/" + api, new System.Net.Http.StringContent(json)).Result.Content.ReadAsStringAsync().Result;
                return System.Text.Json.JsonDocument.Parse(reply).RootElement.GetProperty("data").Clone();
            }
        }

        static void onMap(string tree)
        {
            Assert.Contains("prefabPlayerMapScene(Clone)", tree);
            Assert.DoesNotContain("prefabLoginScene(Clone)", tree);
        }

        string touristFirstStart()
        {
            string tree = start("wait 1", "tree prefabLoginScene(Clone)");
            // A first start shows the first-install node and the logo.
            Assert.Contains("goNodeFirstInstall\n", tree);
            Assert.Contains("logo [UnityArmatureComponent]", tree);
            Assert.Contains("DialogChangePlayerInfo", run("call LoginSceneController.OnBtnLoginClick", "wait 2", "tree " + Dialog));
            // An empty name, and then names containing each forbidden word, are refused with a
            // hint while the dialog stays open.
            Assert.Contains("\"请输入名字\"", run("call DialogChangePlayerInfo.btnOkClick", "tree " + Dialog + "/lblHint"));
            foreach (string word in new[] { "管理员", "GM" })
            {
                Assert.Contains("\"名字不能包含“" + word + "”\"", run("input " + Dialog + "/inputName " + word, "call DialogChangePlayerInfo.btnOkClick", "tree " + Dialog + "/lblHint"));
            }
            // A valid name and the dog avatar close the dialog and enter the map; the whole tree
            // is returned for the caller to check.
            return run("input " + Dialog + "/inputName 小明", "click btnAvatarDog", "call DialogChangePlayerInfo.btnOkClick", "wait 1", "tree");
        }

        [Fact]
        public void ATouristNamesThePlayerOnTheFirstStartAndEntersWithoutTheDialogAfter()
        {
            onMap(touristFirstStart());

            // After the restart the login screen shows the saved name and avatar, and logging in
            // no longer opens the dialog.
            string tree = start("wait 2", "tree prefabLoginScene(Clone)");
            Assert.Contains("lblName [UILabel \"小明\"]", tree);
            Assert.Contains("spAvatar [UISprite LocalAvatarDog]", tree);
            tree = run("call LoginSceneController.OnBtnLoginClick", "wait 3", "tree");
            Assert.DoesNotContain("DialogChangePlayerInfo", tree);
            onMap(tree);
        }

        [Fact]
        public void ANameGivenInTheFrameTheDialogOpensIsTakenBeforeTheWordListHasLoaded()
        {
            start("call LoginSceneController.OnBtnLoginClick");
            // Polls for the dialog up to 150 times, 0.03 seconds apart, then names the player at
            // once, with no further wait in between.
            for (int i = 0; i < 150 && !run("tree " + Dialog).Contains("DialogChangePlayerInfo"); i++)
            {
                run("wait 0.03");
            }
            onMap(run("input " + Dialog + "/inputName 小明", "call DialogChangePlayerInfo.btnOkClick", "wait 1", "tree"));
        }

        [Fact]
        public void AReturningTouristSendsTheChosenNameAndAfterTheDebugResetLogsInWithoutAnAlert()
        {
            touristFirstStart();
            // On the map the debug buttons add gold and then reset. Logging in again must raise no
            // alert and show 200 gold.
            string tree = start("wait 1", "call LoginSceneController.OnBtnLoginClick", "wait 3", "call PlayerMapSceneController.OnBtnAddGold",
                "call PlayerMapSceneController.OnBtnResetClick", "wait 2", "call LoginSceneController.OnBtnLoginClick", "wait 3", "tree");
            Assert.DoesNotContain("prefabDialogAlert(Clone)", tree);
            Assert.Contains("lblGold [UILabel \"200\"]", tree);

            tree = start("wait 1", "call LoginSceneController.OnBtnLoginClick", "wait 3", "tree");
            Assert.DoesNotContain("prefabDialogAlert(Clone)", tree);
            onMap(tree);
            // The server's account holds the name and avatar chosen on the first start.
            System.Text.Json.Nodes.JsonNode account = StageDialogHostTests.Login(server);
            Assert.Equal(("小明", "LocalAvatarDog"), (account["username"].ToString(), account["avatar"].ToString()));
        }

        [Theory]
        [InlineData("OnBtnWeiboLoginClick", "微博小红")]
        [InlineData("OnBtnWechatLogin", "微信小蓝")]
        public void ASocialLoginEntersTheMapAsTheSignedInAccountAndReturnsByATap(string button, string name)
        {
            // The social sign-in goes straight to the map. After a restart the login screen shows
            // the signed-in user, and a tap on the screen enters the map.
            onMap(start("call LoginSceneController." + button, "wait 3", "tree"));

            string tree = start("wait 2", "tree prefabLoginScene(Clone)");
            Assert.Contains("goNodeSnsUser", tree);
            Assert.Contains("lblName [UILabel \"" + name + "\"]", tree);
            onMap(run("call LoginSceneController.OnBtnTouchScreenClick", "wait 3", "tree"));
        }

        [Theory]
        [InlineData("btnChooseLocal", "x 0")]
        [InlineData("btnChooseServer", "x 3")]
        public void BindingAGuestToAWeiboAccountWithDataKeepsTheChosenData(string choice, string stars)
        {
            // The Weibo account earned 3 stars on another device.
            string token = post("account/login", "{\"bindingType\":2,\"bindingId\":\"5623806381\",\"bindingName\":\"微博小红\"}").GetProperty("token").GetString();
            // The token lets stage data be posted for the Weibo account, so it holds 3 stars
            // before this device binds it.
            post("stage/addNewStageData", "{\"token\":\"" + token + "\",\"stageid\":1,\"star\":3,\"bestScore\":100,\"hard\":false,\"superStar\":false}");
            touristFirstStart();

            // Binding shows the data choice with the server's 3 stars; choosing local keeps this
            // device's 0 stars, and choosing server takes the 3.
            string dialog = start("call LoginSceneController.OnBtnBindingWeibo", "wait 1", "tree prefabDlgDataChoose(Clone)");
            Assert.Contains("lblStarCount [UILabel \"x 3\"]", dialog);
            onMap(run("click " + choice, "wait 3", "tree"));

            string tree = start("wait 2", "tree prefabLoginScene(Clone)");
            Assert.Contains("goNodeSnsUser", tree);
            Assert.Contains("lblName [UILabel \"微博小红\"]", tree);
            Assert.Contains("lblStarCount [UILabel \"" + stars + "\"]", tree);
        }

        [Fact]
        public void AWeiboStartWithNoAccountSignedInOffersTheDataOnThisDevice()
        {
            // With the variable cleared, no Weibo account is signed in.
            Environment.SetEnvironmentVariable(Weibo, null);
            start("call LoginSceneController.OnBtnWeiboLoginClick", "wait 2");
            int done = 0;
            // Init runs again with a callback that counts its calls.
            game.Data("Init", 2, (Action)(() => done++));
            // The sign-in's own alert, then the start's: OK takes this device's data and asks
            // the server no more.
            run("wait 1", "click Panel/prefabDialogAlert(Clone)[1]/btnOk");
            // OK on the second alert runs the callback once and leaves a single alert open.
            Assert.Equal(1, done);
            string tree = run("wait 1", "tree Panel");
            Assert.Single(System.Text.RegularExpressions.Regex.Matches(tree, "prefabDialogAlert"));
        }

        [Fact]
        public void ElevenTapsOnTheHiddenButtonTurnDebugModeOn()
        {
            start();
            // Ten taps leave debug mode off; the eleventh turns it on.
            for (int i = 0; i < 10; i++)
            {
                run("call LoginSceneController.OnFakeButtonForDebugClick");
            }
            Assert.DoesNotContain("goNodeDebug", run("tree prefabLoginScene(Clone)"));
            Assert.Contains("goNodeDebug", run("call LoginSceneController.OnFakeButtonForDebugClick", "tree prefabLoginScene(Clone)"));
        }
    }
}
