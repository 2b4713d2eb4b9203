// Stand-in for the Android device's Java bridge (UnityEngine.AndroidJavaObject). There is no Android
// device here: a Java object has no native peer and its calls reach nothing, but for the activity's
// Weibo friend request, which answers as the device would, by a message to the game's objects, with
// the friends of the account the Weibo sign-in stand-in names.
using System;
using cn.sharesdk.unity3d;

namespace UnityEngine
{
    public class AndroidJavaObject : IDisposable
    {
        public FieldType GetStatic<FieldType>(string fieldName)
        {
            return (FieldType)Activator.CreateInstance(typeof(FieldType), true);
        }

        public IntPtr GetRawObject()
        {
            return IntPtr.Zero;
        }

        public void Call(string methodName, params object[] args)
        {
            if (methodName == "OnRequestFriendsByToken")
            {
                WeiboAccount account = WeiboAccount.FromSetting();
                EngineLoop.SendToAll("FriendsListenerCB", account == null ? "{\"err\":\"no Weibo account\"}" : account.FriendsJson());
                return;
            }
            Debug.Log("Android call without a device: " + methodName);
        }

        public void Dispose()
        {
        }
    }
}
