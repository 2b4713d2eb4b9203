using System;
using System.Linq;
using System.Text.RegularExpressions;
using Xunit;

namespace WuZiLianZhu.Tests
{
    // A guest's first login, played through the host against a server stand-in of its own (the
    // guest's account is this device's), for the tests of the map and of the game scene.
    public abstract class MapGame : IDisposable
    {
        protected const string Map = "prefabPlayerMapScene(Clone)";
        protected const string Hud = Map + "/hudInfo/";
        protected const string Shop = "goGrid/prefabBuildingShopItemIcon(Clone)";

        readonly GameServer.Server server = new GameServer.Server();
        protected readonly string folder = Game.NewDataFolder();
        Game game;

        protected MapGame()
        {
            int port = GameServer.Server.FreePort();
            server.Start(port);
            Environment.SetEnvironmentVariable("WUZILIANZHU_SERVER", "http://127.0.0.1:" + port + "/talvozo/index.php");
            game = new Game(folder);
            run("call LoginSceneController.OnBtnLoginClick", "wait 2", "input goDlgChangePlayerInfo(Clone)/inputName 小明",
                "click btnAvatarBoy", "call DialogChangePlayerInfo.btnOkClick", "wait 1");
        }

        public void Dispose()
        {
            game.Dispose();
            server.Stop();
            Environment.SetEnvironmentVariable("WUZILIANZHU_SERVER", TestServer.Url);
        }

        protected string run(params string[] commands)
        {
            return game.Run(commands);
        }

        // The game started again on its data, the returning guest entering the map.
        protected void restart()
        {
            game.Dispose();
            game = new Game(folder);
            run("call LoginSceneController.OnBtnLoginClick", "wait 2");
        }

        protected string label(string path)
        {
            return Regex.Match(run("tree " + path), "UILabel \"([^\"]*)\"").Groups[1].Value;
        }

        protected int gold
        {
            get { return int.Parse(label(Hud + "lblGold")); }
        }

        protected int gem
        {
            get { return int.Parse(label(Hud + "lblGem")); }
        }

        // The shop's icons in their order: stage center, stamina room, gold mine, warehouse, ...
        protected string buy(int icon)
        {
            return run("call TownHallSprite3D.onBuildingClick", "call PlayerMapSceneController.OnBuildingPanelEnterClick",
                "click " + Shop + "[" + icon + "]/goCollider", "call DialogBuildingShop.btnBuyClick", "wait 1", "tree");
        }

        protected Type gameType(string name)
        {
            return game.GameType(name);
        }

        protected dynamic logic()
        {
            return game.Logic();
        }

        protected object data(string method, params object[] args)
        {
            return game.Data(method, args);
        }

        protected void setPopOption(int option)
        {
            gameType("TALVOZOSceneManager").GetField("PopGameSceneOption").SetValue(null, option);
        }
    }
}
