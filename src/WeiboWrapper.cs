/*
 * Wraps the ShareSDK component on the same GameObject to give Sina Weibo login, profile and
 * friend-list lookups behind ISocailNetwork. Init must run first, setting the component, its app
 * settings and the reply handlers. Login and AccountInfo store the caller's callback and ask
 * ShareSDK; the hooked handler turns the reply Hashtable into a result and fills Token or UserID.
 * FriendList needs both: it answers at once with an empty list or calls into Java, and its
 * callback fires when a JSON string reaches UnityMessage_FriendListDone.
 */
using cn.sharesdk.unity3d;
using UnityEngine;
using System;
using System.Collections;
using System.Collections.Generic;
using WuZiLianZhu;

public class WeiboWrapper : MonoBehaviour,ISocailNetwork
{
    /// <summary>
    /// Set by Awake to the latest instance to wake; Instance() returns null before any Awake has
    /// run.
    /// </summary>
    public static WeiboWrapper mInst = null;
    /// <summary>
    /// Fetched lazily from this GameObject by Init or setAndroidWeiboKey. Every ShareSDK call here
    /// assumes it is set, so a missing ShareSDK component surfaces as a NullReferenceException.
    /// </summary>
    ShareSDK _ssdk;

    [HideInInspector]
    public string UserID = string.Empty;
    /// <summary>
    /// Filled from the auth info after a successful login; an empty Token makes FriendList answer
    /// with an empty list.
    /// </summary>
    [HideInInspector]
    public string Token = string.Empty;

    /// <summary>
    /// Copied into ShareSDK's Sina Weibo settings by setAndroidWeiboKey during Init; edits after
    /// Init take effect only if that runs again.
    /// </summary>
    public string  AndroidSinaWeiboKey = "YOUR_WEIBO_APP_KEY";
    public string  AndroidSinaWeiboSecret = "YOUR_WEIBO_APP_SECRET";
    public string  AndroidSinaWeiboUrl = "http://www.game-studio.example";

    #region respond when talking to weibo api (login etc.)

    /// <summary>
    /// Each slot keeps only the callback of the latest request, so a second Login, AccountInfo or
    /// FriendList before the reply replaces the first caller's callback.
    /// </summary>
    SNSDelegate<ISNSResult> _cbLoginDone;
    SNSDelegate<ISNSAccountInfo> _cbGetAccountInfoDone;
    SNSDelegate<ISNSFriends> _cbFriendList;
    #endregion

    #region implement ISocialNetwork

    public static WeiboWrapper Instance()
    {
        return mInst;
    }

    void Awake()
    {
        mInst = this;
    }

    public delegate void WeiBoInstalledDelegate(bool isInstalled);
    public WeiBoInstalledDelegate onCheckInstalledWeibo;

    /// <summary>
    /// Must run before Login, AccountInfo or FriendList: it sets _ssdk and hooks the two handlers
    /// that answer the login and account callbacks. cb runs at once, since nothing here waits.
    /// </summary>
    public void Init(SNSInitDone cb)
    {
        if (_ssdk == null) {
            _ssdk = this.gameObject.GetComponent<ShareSDK>();
        }

        setAndroidWeiboKey();

        Debug.Log("WeiboWrapper Init");
        _ssdk.authHandler = OnAuthResultHandler;
        _ssdk.showUserHandler = OnGetUserInfoResultHandler;

        if(cb!=null)
            cb();
    }

    /// <summary>
    /// 设置Andriod传入的微博KEY
    /// </summary>
    private void setAndroidWeiboKey()
    {
        if (_ssdk == null)
        {
            _ssdk = this.gameObject.GetComponent<ShareSDK>();
        }

        _ssdk.devInfo.sinaweibo.AppKey = AndroidSinaWeiboKey;
        _ssdk.devInfo.sinaweibo.AppSecret = AndroidSinaWeiboSecret;
        _ssdk.devInfo.sinaweibo.RedirectUrl = AndroidSinaWeiboUrl;
    }

    public void Login(SNSDelegate<ISNSResult> cb)
    {
        // The reply arrives later in OnAuthResultHandler, through the authHandler set in Init.
        _cbLoginDone = cb;
        _ssdk.Authorize(PlatformType.SinaWeibo);
    }

    /// <summary>
    /// Turns ShareSDK's auth reply into a WeiboResultBase for the login callback; on success it
    /// reads the token and expiry from GetAuthInfo, and the result Hashtable is only logged.
    /// </summary>
    void OnAuthResultHandler(int reqID, ResponseState state, PlatformType type, Hashtable result)
    {
        WeiboResultBase ret = new WeiboResultBase();

        if (state == ResponseState.Success)
        {
            print("authorize success !!Platform :" + type);
            print("OnAuthResultHandler result :");
            print(MiniJSON.jsonEncode(result));

            ret.IsSuccess = true;
            ret.strErr = string.Empty;

            Hashtable data = _ssdk.GetAuthInfo(PlatformType.SinaWeibo);
            if (data != null)
            {
                print("authInfo result :");
                foreach (string key in data.Keys)
                {
                    string lowerKey = key.ToLower();
                    // Log lines mask any key whose lower-cased name contains token or secret, so
                    // access_token prints as *** while other keys print their value.
                    object shown = (lowerKey.Contains("token") || lowerKey.Contains("secret")) ? "***" : data[key];
                    Debug.Log("authInfo:" + string.Format("{0}: {1}", key, shown));
                }
                string token = (string)data["token"];
                Token = token;
                ret.Token = token;

                if (data.ContainsKey("expiresTime")) {
                    DateTime serverTime = DateTime.Now;
                    double num = Convert.ToDouble(data["expiresTime"]);

                    // expiresTime is read as milliseconds from now: 86400000 becomes 86400
                    // seconds, so the expiry is now plus one day, stored as DateTime ticks; the
                    // long cast drops any fraction of a second.
                    DateTime expieticks = serverTime.AddSeconds((double)(long)(num / 1000));
                    ret.ExpireTime = expieticks.Ticks;
                    NORDETIALogger.Log("expired Time = " + expieticks.ToString());
                }
                else
                {
                    ret.ExpireTime = 0L;
                }
            }
            else
            {
                // The result still reports success here, with no token or expiry set.
                Debug.LogError("(WeiboWrapper)authInfo is Null");
            }

        }
        else if (state == ResponseState.Fail)
        {
            ret.IsSuccess = false;
            // The failure text is the whole reply encoded as JSON.
            ret.strErr = MiniJSON.jsonEncode(result);
        }
        else if (state == ResponseState.Cancel)
        {
            ret.IsSuccess = false;
            ret.strErr = "cancel !";
        }

        if(_cbLoginDone!=null)
            _cbLoginDone(ret);
    }

    //for test edit
    void loginInEditor()
    {
        if (_cbLoginDone != null)
        {
            WeiboResultBase ret = new WeiboResultBase();
            ret.IsSuccess = true;
            ret.Token = "EditorTestTokenForWeibo";
            ret.ExpireTime = getEditorExpriteTime();
            _cbLoginDone(ret);
        }
    }
    long getEditorExpriteTime()
    {
            DateTime dt = new DateTime(1970, 1, 1);
            DateTime dt2 = dt.AddSeconds(1499281199);
            return 636376792466374590L;
    }

    /// <summary>
    /// Stores the callback and, via Invoke, calls delayGetUserInfo by its name string 0.3 s later,
    /// so renaming that method silently stops the request; the reply reaches
    /// OnGetUserInfoResultHandler.
    /// </summary>
    public void AccountInfo(SNSDelegate<ISNSAccountInfo> cb)
    {
        _cbGetAccountInfoDone = cb;
        // iOS端必须在这之前等待一段时间，否则getUserInfo不会调用成功  Andriod不需要等待
        this.Invoke("delayGetUserInfo", 0.3f);
    }


    /// <summary>
    /// Builds the account result from the profile reply and records UserID, which the friend-list
    /// request needs.
    /// </summary>
    void OnGetUserInfoResultHandler(int reqID, ResponseState state, PlatformType type, Hashtable result)
    {
        WeiboAccountInfoResult ret = new WeiboAccountInfoResult();
        if (state == ResponseState.Success)
        {
			print ("get user info result :");
            print (MiniJSON.jsonEncode(result));
            ret.IsSuccess = true;
            // The id arrives as a JSON number and is turned into text through a double, so 5100132
            // gives "5100132".
            ret.Id = Convert.ToDouble(result["id"]).ToString();
            ret.Name = (string)result["screen_name"];
            ret.AvatarUrl = (string)result["avatar_large"];
            UserID = ret.Id;
        }
        else if (state == ResponseState.Fail)
        {
            ret.IsSuccess = false;
            ret.strErr = MiniJSON.jsonEncode(result);
        }
        else if (state == ResponseState.Cancel)
        {
            ret.IsSuccess = false;
            ret.strErr = "cancel !";
        }

        NORDETIALogger.Log("Name:"+ret.Name);

        if (_cbGetAccountInfoDone != null)
            _cbGetAccountInfoDone(ret);
    }

    void delayGetUserInfo()
    {
        Debug.Log("delayGetUserInfo");
        _ssdk.GetUserInfo(PlatformType.SinaWeibo);
    }


    void getUserInfoInEditor()
    {
        if (_cbGetAccountInfoDone != null)
        {
            WeiboAccountInfoResult ret = ScriptsParameterTest.Shared().GetWeiboTestAcccount();
            _cbGetAccountInfoDone(ret);
        }
    }


    public void FriendList(SNSDelegate<ISNSFriends> cb)
    {
        _cbFriendList = cb;
        // Delegates at once to the Android path, which needs Token and UserID from the earlier
        // login and account-info calls.
        GetFriendsWeiboForAndroid();
    }

    void GetFiendIDsInEditor()
    {
        string json = ScriptsParameterTest.Shared().GetTestAccountFriends();
        try
        {
            WeiboFriendsResult ret = new WeiboFriendsResult();
            System.Collections.Hashtable json_dict = MiniJsonExtensions.hashtableFromJson(json);

            if (json_dict["err"] != null)
            {
                ret.IsSuccess = false;
                ret.strErr = (string)json_dict["err"];
            }
            else
            {
                ArrayList idList = (ArrayList)json_dict["ids"];
                List<string> lstIDs = new List<string>();

                foreach (var item in idList)
                {
                    string id = System.Convert.ToDouble(item).ToString();
                    lstIDs.Add(id);
                }

                ret.IsSuccess = true;
                ret.lstFriendsId = lstIDs;
                ret.totalFriendsCount = Convert.ToUInt32(json_dict["total_number"]); ;
            }

            

            if (_cbFriendList != null)
                _cbFriendList(ret);
        }
        catch (Exception ex)
        {
            NORDETIALogger.Log(ex.ToString());
            NORDETIALogger.LogError("Parse Data Error In UnityMessage_FriendListDone() + " + json);
        }
    }

    #region  UnityMessage

    /// <summary>
    /// 获取SNS返回的FriendList
    /// </summary>
    /// <param name="json">様式如下{"ids":[5100132,5100131,5100133],"total_number":7}或{"err":"errorInfo"}</param>
    public void UnityMessage_FriendListDone(string json)
    {
        // On any parse error the callback gets a failure, so callers waiting on it get an answer.
        try
        {
        WeiboFriendsResult ret = new WeiboFriendsResult();
        System.Collections.Hashtable json_dict = MiniJsonExtensions.hashtableFromJson(json);

        // An err key wins over ids: a reply holding both is a failure carrying that message.
        if (json_dict["err"] != null)
        {
         ret.IsSuccess = false;
         ret.strErr = (string)json_dict["err"];
        }
        else
        {
            // For {"ids":[5100132,5100131,5100133],"total_number":7} this gives three id strings;
            // a reply without ids leaves the list null, which throws into the catch below.
            ArrayList idList = (ArrayList)json_dict["ids"];
            List<string> lstIDs = new List<string>();

            foreach (var item in idList)
            {
                string id = System.Convert.ToDouble(item).ToString();
                lstIDs.Add(id);
            }

            ret.IsSuccess = true;
            ret.lstFriendsId = lstIDs;
            // total_number is kept apart from the list length and can be larger, 7 against 3 ids
            // in the example above; a missing key converts to 0.
            ret.totalFriendsCount = Convert.ToUInt32(json_dict["total_number"]); ;
        }

        if (_cbFriendList != null)
            _cbFriendList(ret);
        }
        catch(Exception)
        {
            NORDETIALogger.LogError("Parse Data Error In UnityMessage_FriendListDone() + "+json);
            if (_cbFriendList != null)
                _cbFriendList(new WeiboFriendsResult { IsSuccess = false, strErr = "Parse Data Error: " + json });
        }
        }

    #endregion
    void OnGetFriendsResultHandler(int reqID, ResponseState state, PlatformType type, Hashtable result)
    {

    }

    public class WeiboAccountInfoResult : WeiboResultBase, ISNSAccountInfo
    {
        public string Id { get; set; }
        public string Name { get; set; }
        public string AvatarUrl { get; set; }
    }


    public class WeiboFriendsResult : WeiboResultBase, ISNSFriends
    {
        public List<string> lstFriendsId { get; set; }
        public uint totalFriendsCount { get; set; }    
    }

    #endregion


  
    public void CheckInstalledWeiBo(WeiBoInstalledDelegate cb)
    {
        onCheckInstalledWeibo = cb;
        NORDETIALogger.Log("CheckInstalledWeiBo");
        // Passes "1" straight away, so a non-null callback receives true at once.
        OnInstalledWeiBoCB("1");
    }

    /// <summary>
    /// 判断是否安装微博
    /// </summary>
    /// <param name="isInstalled">1: installed / 0: not installed</param>
    public void OnInstalledWeiBoCB(string isInstalled)
    {
        // Only the exact string "1" counts as installed; anything else, null included, reports
        // false.
        if (isInstalled == "1")
        {
            if (onCheckInstalledWeibo != null)
                onCheckInstalledWeibo(true);
        }
        else
        {
            if (onCheckInstalledWeibo != null)
                onCheckInstalledWeibo(false);
        }
    }


    /// <summary>
    /// Android方式得到好友列表
    /// </summary>
    public void GetFriendsWeiboForAndroid()
    {
        Debug.Log("GetFriendsWeiboForAndroid:");

        // The app key comes from the ShareSDK settings that setAndroidWeiboKey filled during Init.
        string appKey = _ssdk.devInfo.sinaweibo.AppKey;
        // Without a token the request is not sent: getFiendIDsInNull answers at once with a
        // successful empty list.
        if (Token == null || Token == string.Empty)
        {
            Debug.Log("UserID or Token is Null:" + Token + "//UserID:" + UserID);
            getFiendIDsInNull();
        }
        else if (UserID != null && Token != null)
        {
            Debug.Log("OnRequestFriendsByToken//UserID:" + UserID);
            //调用Android方法
            AndroidJavaClass playerClass = new AndroidJavaClass("com.unity3d.player.UnityPlayer");
            // Calls the Java method OnRequestFriendsByToken on Unity's current Android activity.
            // Nothing returns here; _cbFriendList fires only once a JSON string reaches
            // UnityMessage_FriendListDone, directly or through FriendsListenerCB.
            AndroidJavaObject curActivity = playerClass.GetStatic<AndroidJavaObject>("currentActivity");
            curActivity.Call("OnRequestFriendsByToken", appKey, UserID, Token);
        }
    }

    /// <summary>
    /// 好友列表回调
    /// </summary>
    /// <param name="json"></param>
    public void FriendsListenerCB(string json)
    {
        NORDETIALogger.Log("好友信息回调："+json);
        System.Collections.Hashtable json_dict = MiniJsonExtensions.hashtableFromJson(json);
        UnityMessage_FriendListDone(json);
    }


    /// <summary>
    /// Feeds a fixed reply with an empty ids list and total_number 0 through the same parsing as a
    /// real reply, so the callback gets IsSuccess true, no ids and a count of 0.
    /// </summary>
    private void getFiendIDsInNull()
    {
        string json = " {\"next_cursor\":0,\"total_number\":0,\"previous_cursor\":0,\"ids\":[]}";
        try
        {
            WeiboFriendsResult ret = new WeiboFriendsResult();
            System.Collections.Hashtable json_dict = MiniJsonExtensions.hashtableFromJson(json);

            if (json_dict["err"] != null)
            {
                ret.IsSuccess = false;
                ret.strErr = (string)json_dict["err"];
            }
            else
            {
                ArrayList idList = (ArrayList)json_dict["ids"];
                List<string> lstIDs = new List<string>();

                foreach (var item in idList)
                {
                    string id = System.Convert.ToDouble (item).ToString();
                    lstIDs.Add(id);
                }

                ret.IsSuccess = true;
                ret.lstFriendsId = lstIDs;
                ret.totalFriendsCount = Convert.ToUInt32(json_dict["total_number"]); ;
            }



            if (_cbFriendList != null)
                _cbFriendList(ret);
        }
        catch (Exception ex)
        {
            NORDETIALogger.Log(ex.ToString());
            NORDETIALogger.LogError("Parse Data Error In UnityMessage_FriendListDone() + " + json);
        }
    }
}
