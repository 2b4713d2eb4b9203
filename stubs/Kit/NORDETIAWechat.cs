// Stand-in for the maker's kit WeChat module: the shared WeChat sign-in of this platform, on its own
// GameObject. The iOS and editor ones are the game's; on this player it is NORDETIAWechatNative.
using UnityEngine;

public class NORDETIAWechat
{
    static NORDETIAWechatGameObject _instance;

    public static NORDETIAWechatGameObject sharedIntance()
    {
        if (_instance == null)
        {
            GameObject go = new GameObject("NORDETIAWechat");
            switch (Application.platform)
            {
                case RuntimePlatform.IPhonePlayer:
                    _instance = go.AddComponent<NORDETIAWechatIOS>();
                    break;
                case RuntimePlatform.OSXEditor:
                case RuntimePlatform.WindowsEditor:
                    _instance = go.AddComponent<NORDETIAWechatEditor>();
                    break;
                default:
                    _instance = go.AddComponent<NORDETIAWechatNative>();
                    break;
            }
        }
        return _instance;
    }
}
