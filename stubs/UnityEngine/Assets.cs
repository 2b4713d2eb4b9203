// Stand-in for the Unity engine's assets. Art and sound are not in the repo: each is a blank
// placeholder that loads and draws nothing. TextAsset holds the text of a file under Resources/.
namespace UnityEngine
{
    public class Texture : Object
    {
    }

    public class Texture2D : Texture
    {
    }

    public class Material : Object
    {
    }

    public class Font : Object
    {
    }

    public class AudioClip : Object
    {
    }

    public class AnimationClip : Object
    {
        public float length
        {
            get { return 0f; }
        }
    }

    public class TextAsset : Object
    {
        public string text { get; internal set; }
    }
}
