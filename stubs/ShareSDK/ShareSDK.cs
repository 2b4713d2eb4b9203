// Stand-in for the ShareSDK sign-in library (cn.sharesdk.unity3d) as the game uses it for Sina Weibo.
// There is no Weibo here: the signed-in account is the one the setting WUZILIANZHU_WEIBO_ACCOUNT names
// ("id:name" or "id:name:friendId,friendId"). Without the setting, authorization fails.
using System;
using System.Collections;
using UnityEngine;

namespace cn.sharesdk.unity3d
{
    public enum ResponseState
    {
        Begin,
        Success,
        Fail,
        Cancel,
    }

    public enum PlatformType
    {
        SinaWeibo = 1,
    }

    public class ShareSDK : MonoBehaviour
    {
        public delegate void EventHandler(int reqID, ResponseState state, PlatformType type, Hashtable data);

        public class PlatformDevInfo
        {
            public string AppKey;
            public string AppSecret;
            public string RedirectUrl;
        }

        public class DevInfoSet
        {
            public PlatformDevInfo sinaweibo = new PlatformDevInfo();
        }

        // A token of the stand-in lives this long, as the expiry the platform reports.
        const long tokenLifetimeMs = 7L * 24 * 3600 * 1000;

        public DevInfoSet devInfo = new DevInfoSet();
        public EventHandler authHandler;
        public EventHandler showUserHandler;

        Hashtable _authInfo;
        int _reqID;

        public void Authorize(PlatformType type)
        {
            WeiboAccount account = WeiboAccount.FromSetting();
            Hashtable result = new Hashtable();
            ResponseState state = ResponseState.Fail;
            if (account == null)
            {
                result["error_msg"] = "no Weibo account is set (" + WeiboAccount.Setting + ")";
            }
            else
            {
                state = ResponseState.Success;
                _authInfo = new Hashtable();
                _authInfo["userID"] = account.Id;
                _authInfo["token"] = Guid.NewGuid().ToString("N");
                _authInfo["expiresTime"] = tokenLifetimeMs;
                result["uid"] = account.Id;
            }
            if (authHandler != null)
            {
                // The handler runs at once, inside Authorize, unlike ShareSDK, which answers later
                // from its native side.
                authHandler(++_reqID, state, type, result);
            }
        }

        public Hashtable GetAuthInfo(PlatformType type)
        {
            // The platform argument is ignored in this stub: it returns the last successful
            // authorization's info, or null before any, while ShareSDK keeps it per platform.
            return _authInfo;
        }

        public void GetUserInfo(PlatformType type)
        {
            WeiboAccount account = WeiboAccount.FromSetting();
            Hashtable result = new Hashtable();
            if (account != null)
            {
                result["id"] = long.Parse(account.Id);
                result["screen_name"] = account.Name;
                result["avatar_large"] = string.Empty;
            }
            if (showUserHandler != null)
            {
                showUserHandler(++_reqID, account == null ? ResponseState.Fail : ResponseState.Success, type, result);
            }
        }
    }
}
