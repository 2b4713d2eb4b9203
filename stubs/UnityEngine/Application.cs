// Stand-in for the Unity engine's Application, SystemInfo, Screen and Input, with the values of this
// machine: the Linux player, this machine's name and id, a portrait phone screen and no pointer.
using System;
using System.IO;
using System.Net.NetworkInformation;

namespace UnityEngine
{
    public enum RuntimePlatform
    {
        OSXEditor,
        OSXPlayer,
        WindowsPlayer,
        WindowsEditor,
        IPhonePlayer,
        Android,
        LinuxPlayer,
    }

    public enum NetworkReachability
    {
        NotReachable,
        ReachableViaCarrierDataNetwork,
        ReachableViaLocalAreaNetwork,
    }

    public static class Application
    {
        // The folder PlayerPrefs are kept in; the setting WUZILIANZHU_DATA chooses it.
        public const string DataFolderSetting = "WUZILIANZHU_DATA";

        public static bool isQuitting { get; private set; }

        public static RuntimePlatform platform
        {
            // Always LinuxPlayer in this stub, whatever machine runs it; Unity reports the
            // platform actually running.
            get { return RuntimePlatform.LinuxPlayer; }
        }

        public static string dataPath
        {
            get { return AppContext.BaseDirectory.TrimEnd('/'); }
        }

        public static string streamingAssetsPath
        {
            get { return Path.Combine(dataPath, "StreamingAssets"); }
        }

        public static string persistentDataPath
        {
            get
            {
                string folder = Environment.GetEnvironmentVariable(DataFolderSetting);
                if (string.IsNullOrEmpty(folder))
                {
                    folder = Path.Combine(Environment.GetFolderPath(Environment.SpecialFolder.LocalApplicationData, Environment.SpecialFolderOption.Create), "WuZiLianZhu");
                }
                return folder;
            }
        }

        public static bool isPlaying
        {
            // Always true here; Unity gives false in the editor outside play mode.
            get { return true; }
        }

        public static NetworkReachability internetReachability
        {
            get { return NetworkInterface.GetIsNetworkAvailable() ? NetworkReachability.ReachableViaLocalAreaNetwork : NetworkReachability.NotReachable; }
        }

        public static void Quit()
        {
            // Only sets isQuitting in this stub; Unity's Quit closes the player.
            isQuitting = true;
        }
    }

    public static class SystemInfo
    {
        public static string deviceName
        {
            get { return Environment.MachineName; }
        }

        public static string deviceUniqueIdentifier
        {
            get
            {
                string id = File.Exists("/etc/machine-id") ? File.ReadAllText("/etc/machine-id").Trim() : string.Empty;
                return id.Length > 0 ? id : Environment.MachineName;
            }
        }
    }

    public static class Screen
    {
        public static int width
        {
            // A fixed size here; Unity reports the real screen.
            get { return 720; }
        }

        public static int height
        {
            get { return 1280; }
        }
    }

    public enum KeyCode
    {
        None,
        Escape,
    }

    public static class Input
    {
        public static Vector3 mousePosition
        {
            get { return Vector3.zero; }
        }

        public static bool GetKeyDown(KeyCode key)
        {
            return false;
        }

        public static bool GetMouseButtonDown(int button)
        {
            return false;
        }

        public static bool GetMouseButtonUp(int button)
        {
            return false;
        }
    }
}
