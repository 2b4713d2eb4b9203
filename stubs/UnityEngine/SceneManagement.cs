// Stand-in for the Unity engine's UnityEngine.SceneManagement namespace: imported by the game, no member
// of it is used.
namespace UnityEngine.SceneManagement
{
}
