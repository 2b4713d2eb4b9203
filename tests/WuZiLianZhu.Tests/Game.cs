using System;
using System.IO;
using System.Linq;
using System.Reflection;
using System.Runtime.Loader;

namespace WuZiLianZhu.Tests
{
    // Starts the game as the host does, in its own load context, so each start begins with fresh
    // statics as a new process would; PlayerPrefs live in the given folder.
    sealed class Game : IDisposable
    {
        readonly AssemblyLoadContext context = new AssemblyLoadContext("game", true);
        readonly StringWriter output = new StringWriter();
        readonly object host;
        readonly MethodInfo execute;

        public Game(string dataFolder)
        {
            Environment.SetEnvironmentVariable("WUZILIANZHU_DATA", dataFolder);
            Type type = context.LoadFromAssemblyPath(typeof(Player.Host).Assembly.Location).GetType("Player.Host");
            host = Activator.CreateInstance(type, output);
            type.GetMethod("LoadFirstScene").Invoke(host, null);
            execute = type.GetMethod("Execute");
        }

        public static string NewDataFolder()
        {
            return Directory.CreateTempSubdirectory("wzlz").FullName;
        }

        // Runs the commands and returns what they printed.
        public string Run(params string[] commands)
        {
            int start = output.GetStringBuilder().Length;
            foreach (string command in commands)
            {
                output.WriteLine("> " + command);
                execute.Invoke(host, new object[] { command });
            }
            return output.ToString().Substring(start);
        }

        // The game's own types in its load context, where the tests set what the game sets.
        public Type GameType(string name)
        {
            return context.Assemblies.First(a => a.GetName().Name == "WuZiLianZhu").GetType(name);
        }

        // The rules of the game scene that is playing.
        public dynamic Logic()
        {
            dynamic scene = GameType("UnityEngine.Object").GetMethod("FindObjectOfType").Invoke(null, new object[] { GameType("TALVOZOGameSceneController") });
            return scene.GetLogic();
        }

        // A method of GameDataManager's instance; a number stands for an enum value.
        public object Data(string method, params object[] args)
        {
            Type t = GameType("GameDataManager");
            MethodInfo m = t.GetMethods().First(x => x.Name == method && x.GetParameters().Length == args.Length);
            ParameterInfo[] ps = m.GetParameters();
            for (int i = 0; i < args.Length; i++)
            {
                if (ps[i].ParameterType.IsEnum)
                {
                    args[i] = Enum.ToObject(ps[i].ParameterType, args[i]);
                }
            }
            return m.Invoke(t.GetMethod("Instance").Invoke(null, null), args);
        }

        public void Dispose()
        {
            context.Unload();
        }
    }
}
