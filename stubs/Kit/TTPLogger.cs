// Stand-in for the maker's kit logger: it writes to the engine's log.
using UnityEngine;

public class TTPLogger
{
    public static void Log(string message)
    {
        Debug.Log(message);
    }

    public static void LogWarning(string message)
    {
        Debug.LogWarning(message);
    }

    public static void LogError(string message)
    {
        Debug.LogError(message);
    }
}
