// Stand-in for the game's server: answers the game's REST calls over HttpListener on 127.0.0.1.
// Run it with `dotnet run --project stubs/GameServer -- PORT`; tests start it in-process.
using System;
using System.IO;
using System.Net;
using System.Net.Sockets;
using System.Text;
using System.Text.Encodings.Web;
using System.Text.Json;
using System.Text.Json.Nodes;
using System.Threading;

namespace GameServer
{
    public class Server
    {
        // Names and texts go out as they are, not as \u escapes.
        static readonly JsonSerializerOptions writeOptions = new JsonSerializerOptions { Encoder = JavaScriptEncoder.UnsafeRelaxedJsonEscaping };

        public readonly GameApi Api = new GameApi();
        HttpListener listener;

        public static void Main(string[] args)
        {
            // Port 8080 when none is given.
            int port = args.Length > 0 ? int.Parse(args[0]) : 8080;
            new Server().Start(port);
            Console.WriteLine("Game server on http://127.0.0.1:" + port + "/");
            Thread.Sleep(Timeout.Infinite);
        }

        // A loopback port that is free when asked, for a test to start the server on.
        public static int FreePort()
        {
            TcpListener probe = new TcpListener(IPAddress.Loopback, 0);
            probe.Start();
            int port = ((IPEndPoint)probe.LocalEndpoint).Port;
            probe.Stop();
            return port;
        }

        public void Start(int port)
        {
            listener = new HttpListener();
            listener.Prefixes.Add("http://127.0.0.1:" + port + "/");
            listener.Start();
            new Thread(serve) { IsBackground = true }.Start();
        }

        public void Stop()
        {
            listener.Close();
        }

        void serve()
        {
            while (true)
            {
                HttpListenerContext context;
                try
                {
                    context = listener.GetContext();
                }
                catch (Exception)
                {
                    return; // stopped
                }
                answer(context);
            }
        }

        // The endpoint is the last part of the path, whatever base comes before it
        // (.../index.php/ApiV3/account/login and the legacy .../api/... forms alike).
        void answer(HttpListenerContext context)
        {
            HttpListenerRequest request = context.Request;
            string path = request.Url.AbsolutePath.TrimEnd('/');
            string action = path.Substring(path.LastIndexOf('/') + 1);
            int status = 200;
            JsonObject reply;
            try
            {
                // POST bodies are JSON objects, GETs carry query parameters.
                string body = new StreamReader(request.InputStream, Encoding.UTF8).ReadToEnd();
                JsonObject parameters = body.Trim() == string.Empty ? new JsonObject() : JsonNode.Parse(body).AsObject();
                foreach (string key in request.QueryString.AllKeys)
                {
                    if (key != null)
                    {
                        parameters[key] = request.QueryString[key];
                    }
                }
                reply = Api.Handle(action, parameters);
                if (reply == null)
                {
                    status = 404;
                    reply = GameApi.Reply(0, "unknown api: " + path, null);
                }
            }
            catch (Exception e)
            {
                status = 400;
                reply = GameApi.Reply(0, e.Message, null);
            }
            byte[] bytes = Encoding.UTF8.GetBytes(reply.ToJsonString(writeOptions));
            context.Response.StatusCode = status;
            context.Response.ContentType = "application/json; charset=utf-8";
            context.Response.OutputStream.Write(bytes, 0, bytes.Length);
            context.Response.Close();
        }
    }
}
