// Stand-in for the Unity engine's Time: the virtual clock that EngineLoop advances a frame at a time.
namespace UnityEngine
{
    public static class Time
    {
        public static float timeScale = 1f;

        public static float deltaTime { get; internal set; }

        public static float unscaledDeltaTime
        {
            get { return EngineLoop.FrameTime; }
        }
    }
}
