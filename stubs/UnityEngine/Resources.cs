// Stand-in for the Unity engine's Resources: Load reads the files under Resources/ beside the program
// (the repo's Resources/ folder, copied to the output). A path names a file without its extension.
using System.IO;
using System.Linq;

namespace UnityEngine
{
    public static class Resources
    {
        public static Object Load(string path)
        {
            string folder = Path.Combine(Application.dataPath, "Resources", Path.GetDirectoryName(path) ?? string.Empty);
            string name = Path.GetFileName(path);
            string file = Directory.Exists(folder)
                ? Directory.GetFiles(folder).FirstOrDefault(f => Path.GetFileNameWithoutExtension(f) == name)
                : null;
            if (file == null)
            {
                return null;
            }
            return new TextAsset { name = name, text = File.ReadAllText(file) };
        }

        public static T Load<T>(string path) where T : Object
        {
            return Load(path) as T;
        }
    }
}
