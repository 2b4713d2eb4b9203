// Stand-in for the Unity engine's Debug: the game's log goes to EngineLoop.Log (the console by default).
using System;

namespace UnityEngine
{
    public static class Debug
    {
        public static void Log(object message)
        {
            EngineLoop.Log(Convert.ToString(message));
        }

        public static void LogWarning(object message)
        {
            EngineLoop.Log("Warning: " + message);
        }

        public static void LogError(object message)
        {
            EngineLoop.Log("Error: " + message);
        }

        public static void LogException(Exception exception)
        {
            EngineLoop.Log("Exception: " + exception);
        }
    }
}
