using System;
using System.Runtime.CompilerServices;

namespace WuZiLianZhu.Tests
{
    // The server stand-in, started once for the test run on a free loopback port. The game finds it
    // through its setting WUZILIANZHU_SERVER, set here before anything reads ApiDefine.
    static class TestServer
    {
        public static GameServer.Server Server;
        public static string Url;

        [ModuleInitializer]
        internal static void Start()
        {
            int port = GameServer.Server.FreePort();
            Server = new GameServer.Server();
            Server.Start(port);
            Url = "http://127.0.0.1:" + port + "/talvozo/index.php";
            Environment.SetEnvironmentVariable("WUZILIANZHU_SERVER", Url);
        }
    }
}
