/*
 * Connects the game to Sina Weibo on Android through the current Unity activity, behind the
 * ISocailNetwork interface. Init, Login, AccountInfo and FriendList each store their callback and
 * call a named Java method on UnityPlayer.currentActivity. The public string-taking methods
 * AuthListenerCB, UserListenerCB, FriendsListenerCB and OnInstalledWeiBoCB parse the text they
 * receive into Weibo result objects and invoke the stored callbacks. A successful login result
 * overwrites Token, and a successful user-info result overwrites UserID. Awake publishes the
 * component as a static instance, so Instance() returns null until Awake has run, and the
 * component that ran Awake last wins.
 */
using UnityEngine;
using System.Collections;
using cn.sharesdk.unity3d;
using System.Runtime.InteropServices;
using System.Collections.Generic;
using WuZiLianZhu;

public class WeiboWraper : MonoBehaviour, ISocailNetwork
{
    #region public
    public delegate void WeiBoInstalledDelegate(bool isInstalled);
    /// <summary>
    /// Set by CheckInstalledWeiBo and read by OnInstalledWeiBoCB. Starting a new check replaces the
    /// previous listener.
    /// </summary>
    public WeiBoInstalledDelegate  onCheckInstalledWeibo;
    #endregion

    #region Private
    private const string APP_KEY_ANDROID = "YOUR_WEIBO_APP_KEY";
    
    private const string REDIRECT_URL="http://www.game.example";
    
    private const string App_SECRET_ANDROID = "YOUR_WEIBO_APP_SECRET";
    
    /// <summary>
    /// A comma-separated list of permission scopes. It is passed to the activity's InitSinaWeibo
    /// method together with the app key, the redirect URL and the secret.
    /// </summary>
    private const string App_Scope = "email,direct_messages_read,direct_messages_write,friendships_groups_read,friendships_groups_write,statuses_to_me_read,follow_app_official_microblog,invitation_write";
    private ShareSDK     _ssdk;
    /// <summary>
    /// There is one callback slot per request kind. Each public call replaces the previous
    /// callback, and a handler sends no notification when its slot is null.
    /// </summary>
    private SNSDelegate<ISNSResult> _cbLoginDone;
    private SNSDelegate<ISNSAccountInfo> _cbGetAccountInfoDone;
    private SNSDelegate<ISNSFriends> _cbFriendList;
    #endregion
    public class WeiboResultBase : ISNSResult
    {
        #region ISNSResult implementation

        public bool     IsSuccess   { get; set; }

        public string   strErr      { get; set; }

    #endregion
    }

    public class WeiboAccountInfoResult : WeiboResultBase, ISNSAccountInfo
    {
        #region ISNSAccountInfo impelementation

        public string Id                        { get; set; }
        
        public string Name                      { get; set; }
        
        public string AvatarUrl                 { get; set; }
        
        #endregion
    }
    public class WeiboFriendsResult : WeiboResultBase, ISNSFriends
    {
        #region ISNSFriends implementation
        public List<string> lstFriendsId        { get; set; }

        public uint totalFriendsCount           { get; set; }
        #endregion
    }
    #region 单件模式
    public static WeiboWraper mInst=null;
    public static  WeiboWraper Instance()
    {
        return mInst;
    }
    void Awake()
    {
        mInst=this;
    }
    #endregion
    #region Test Function
    [DllImport("__Internal")]
    public static extern void _ttpWeiboTest(string ID,string Token);

    [DllImport("__Internal")]
    public static extern void _ttpWeiboGetFiendIDs(string ID,string Token); 
    #endregion

    /// <summary>
    /// The user I.
    /// 由于安装android和iPhone自带设备中，微博不支持json格式数据请求，将ID设置为手机设备号的方式测试，真正的微博ID，请在editor模式下使用
    /// </summary>
    public string UserID="123";
    /// <summary>
    /// The token.
    /// 由于安装android和iPhone自带设备中，微博不支持json格式数据请求，将token设置为固定值，真正的微博ID，请在editor模式下使用
    /// </summary>
    public string Token="IamToken";
    #region ISocailNetwork implementation
    /// <summary>
    /// The callback runs as soon as the Java call returns, inside this method. Nothing here waits
    /// for the Java side to report that initialization finished.
    /// </summary>
    public void Init(SNSInitDone cb)
    {
        InitWeiboForAndroid();
        if(cb!=null)
            cb();
    }

    /// <summary>
    /// _cbLoginDone is invoked only from the auth result handlers and loginInEditor, never from
    /// this method itself.
    /// </summary>
    public void Login(SNSDelegate<ISNSResult> cb)
    {
        _cbLoginDone = cb;
      
        AuthorizeWeiboForAndroid();
     
    }

    /// <summary>
    /// The three state checks are independent ifs, so for any other state the result stays failed
    /// with a null strErr. On success, the token is read from _ssdk's SinaWeibo auth info rather
    /// than from result, and it replaces Token.
    /// </summary>
    void OnAuthResultHandlerIOS(int reqID, ResponseState state, PlatformType type, Hashtable result)
    {
        var ret = new WeiboResultBase();

        if (state == ResponseState.Success)
        {
            print("authorize success !Platform :" + type);
            print("result is :" + MiniJSON.jsonEncode(result));
            
            ret.IsSuccess = true;
            ret.strErr = string.Empty;
            
            Hashtable authInfo = _ssdk.GetAuthInfo (PlatformType.SinaWeibo);
            string token = (string)authInfo ["token"];
            Token=token;
        }


        // 授权返回的回调信息为Hashtable类型，可使用如下代码获取：
        if (state == ResponseState.Fail)
        {
            ret.IsSuccess = false;
            ret.strErr = MiniJSON.jsonEncode(result);
        }


        // 取消授权，回调信息为NULL
        if (state == ResponseState.Cancel)
        {
            ret.IsSuccess = false;
            ret.strErr = "cancel !";
        }
        if (_cbLoginDone != null)
        {
            _cbLoginDone(ret);
        }

    }

    /// <summary>
    /// Success stores the token and clears strErr. Fail and Cancel copy message into strErr. Any
    /// other state leaves IsSuccess false and strErr null. The login callback is invoked in every
    /// case.
    /// </summary>
    void OnAuthResultHandlerAndroid(cn.sharesdk.unity3d.ResponseState state, string message, string token)
    {
        Debug.Log("state" + state.ToString());
        Debug.Log("message" + message);
        Debug.Log("token" + token);
     
        var ret = new WeiboResultBase();

        if (state == ResponseState.Success)
        {
            Token = token;
            ret.IsSuccess = true;
            ret.strErr = string.Empty;
        }
        else if (state == ResponseState.Fail)
        {
            ret.IsSuccess = false;
            ret.strErr = message;

        }
        else if (state == ResponseState.Cancel)
        {
            ret.IsSuccess = false;
            ret.strErr = message;
        }
        if (_cbLoginDone != null)
        {
            _cbLoginDone(ret);
        }
    }

    /// <summary>
    /// Reports a successful login without any service call, leaving Token unchanged and strErr
    /// null.
    /// </summary>
    private void loginInEditor()
    {
        if (_cbLoginDone != null)
        {
            var ret = new WeiboResultBase();
            ret.IsSuccess = true;
            _cbLoginDone(ret);
        }
    }


    /// <summary>
    /// The callback is invoked later by OnGetUserInfoResultHandler or getUserInfoInEditor, not by
    /// this method.
    /// </summary>
    public void AccountInfo(SNSDelegate<ISNSAccountInfo> cb)
    {
         
        _cbGetAccountInfoDone = cb;
        GetUserWeiboForAndroid();
    }

    void OnGetUserInfoResultHandler(int reqID, ResponseState state, PlatformType type, Hashtable result)
    {
        var ret = new WeiboAccountInfoResult();
        if (state == ResponseState.Success)
        {

            print("get user info result :");
            print(MiniJSON.jsonEncode(result));
             
            ret.IsSuccess   = true;
            ret.Id          = System.Convert.ToDouble( result ["id"]).ToString ();
            ret.Name        = (string)result["screen_name"];
            ret.AvatarUrl   = (string)result["avatar_large"];

            UserID = ret.Id;
        }

        if (state == ResponseState.Fail)
        {
          
            ret.IsSuccess   = false;
            ret.strErr      = MiniJSON.jsonEncode(result);
        }

        if (state == ResponseState.Cancel)
        {
            ret.IsSuccess = false;
            ret.strErr = "cancel !";
        }

        Debug.Log("Name:"+ret.Name);
        if (_cbGetAccountInfoDone != null)
        {
            _cbGetAccountInfoDone(ret);
        }
    }

    /// <summary>
    /// Supplies the test account from ScriptsParameterTest in place of a Weibo request.
    /// </summary>
    private void getUserInfoInEditor()
    {

        if (_cbGetAccountInfoDone != null)
        {
            var ret = ScriptsParameterTest.Shared().GetTestAcccount();
            _cbGetAccountInfoDone(ret);
        }
    }

    public void FriendList(SNSDelegate<ISNSFriends> cb)
    {
        _cbFriendList = cb;
        GetFriendsWeiboForAndroid();
    }

    /// <summary>
    /// Parses the test friends JSON the same way UnityMessage_FriendListDone does. On a parse or
    /// cast failure, however, it only logs, and the friend list callback is not invoked.
    /// </summary>
    private void GetFiendIDsInEditor()
    {

        string jsondata = ScriptsParameterTest.Shared().GetTestAccountFriends();
        
        
        try
        {
            var result = new WeiboFriendsResult();
            Hashtable jdic = MiniJsonExtensions.hashtableFromJson(jsondata);

            if (jdic["err"] != null)
            {
                result.IsSuccess = false;
                result.strErr = (string)jdic ["err"];
            }
            else
            {
                ArrayList arrIDs = (ArrayList)jdic["ids"];
                List<string> IDs = new List<string>();
                foreach (var item in arrIDs)
                {
                    string id = System.Convert.ToDouble (item).ToString ();
                    IDs.Add(id);
                }
                
                result.IsSuccess = true;
                result.lstFriendsId = IDs;
                result.totalFriendsCount = System.Convert.ToUInt32(jdic["total_number"]);
            }
            if (_cbFriendList != null)
            {
                _cbFriendList(result);
            }
        }
        catch (System.Exception ex)
        {
            Debug.Log(ex);
            Debug.LogError("Parse Data Error In UnityMessage_FriendListDone() + " + jsondata); 
        }
        
    }
    /// <summary>
    /// On a parse or cast failure an error is logged and the friend list callback gets a failure.
    /// </summary>
    public void UnityMessage_FriendListDone(string json)
    {

        try
        {
            var result = new WeiboFriendsResult();
            Hashtable jdic = MiniJsonExtensions.hashtableFromJson(json);

            // A Hashtable returns null for a missing key, so a response without err takes the ids
            // path. When err is present it is cast to string.
            if (jdic["err"] != null)
            {
                result.IsSuccess = false;
                result.strErr = (string)jdic ["err"];
            }
            else
            {
                // Each id is converted through double to a decimal string. For example,
                // {"ids":[11,22],"total_number":2} gives lstFriendsId "11" and "22" and a
                // totalFriendsCount of 2.
                ArrayList arrIDs = (ArrayList)jdic["ids"];
                List<string> IDs = new List<string>();
                foreach (var item in arrIDs)
                {
                    string id = System.Convert.ToDouble (item).ToString ();
                    IDs.Add(id);
                }
                
                result.IsSuccess = true;
                result.lstFriendsId = IDs;
                result.totalFriendsCount = System.Convert.ToUInt32(jdic["total_number"]);
            }
            if (_cbFriendList != null)
            {
                _cbFriendList(result);
            }
        }
        catch (System.Exception)
        {
            Debug.LogError("Parse Data Error In UnityMessage_FriendListDone() + " + json); 
            if (_cbFriendList != null)
            {
                _cbFriendList(new WeiboFriendsResult { IsSuccess = false, strErr = "Parse Data Error: " + json });
            }
        }
        
    }

    #endregion

    #region WeiboForAndroid
 
    /// <summary>
    /// Each ...ForAndroid helper, and also CheckInstalledWeiBo, looks up
    /// UnityPlayer.currentActivity and calls a method by name on it. The activity class therefore
    /// has to define InitSinaWeibo, OnAuthIn, OnRequestUsers, OnRequestFriends, OnAuthOut and
    /// IsInstalledWeiBo with matching parameters.
    /// </summary>
    public void InitWeiboForAndroid()
    {
        Debug.Log("InitSinaWeibo ");
        
        AndroidJavaClass playerClass = new AndroidJavaClass ("com.unity3d.player.UnityPlayer");
        AndroidJavaObject curActivity = playerClass.GetStatic<AndroidJavaObject> ("currentActivity");
        curActivity.Call("InitSinaWeibo",APP_KEY_ANDROID,REDIRECT_URL,App_SECRET_ANDROID,App_Scope);
    }


    public void AuthorizeWeiboForAndroid()
    {
        Debug.Log("AuthorizeWeibo");
        AndroidJavaClass playerClass = new AndroidJavaClass ("com.unity3d.player.UnityPlayer");
        AndroidJavaObject curActivity = playerClass.GetStatic<AndroidJavaObject> ("currentActivity");
        curActivity.Call("OnAuthIn");
    }
    

    public void GetUserWeiboForAndroid()
    {
        Debug.Log("Get User");
        AndroidJavaClass playerClass = new AndroidJavaClass ("com.unity3d.player.UnityPlayer");
        AndroidJavaObject curActivity = playerClass.GetStatic<AndroidJavaObject> ("currentActivity");
        curActivity.Call("OnRequestUsers");
    }

    public void GetFriendsWeiboForAndroid()
    {
        Debug.Log("GetFriendsWeibo");
        AndroidJavaClass playerClass = new AndroidJavaClass ("com.unity3d.player.UnityPlayer");
        AndroidJavaObject curActivity = playerClass.GetStatic<AndroidJavaObject> ("currentActivity");
        curActivity.Call("OnRequestFriends");
    }

    /// <summary>
    /// Calls OnAuthOut without registering any callback. Token and UserID are left unchanged.
    /// </summary>
    public void AuthOutWeiboForAndroid()
    {
        Debug.Log("OnAuthOut");
        
        AndroidJavaClass playerClass = new AndroidJavaClass ("com.unity3d.player.UnityPlayer");
        AndroidJavaObject curActivity = playerClass.GetStatic<AndroidJavaObject> ("currentActivity");
        curActivity.Call("OnAuthOut");
    }




    public void CheckInstalledWeiBo(WeiBoInstalledDelegate cb)
    {
        onCheckInstalledWeibo=cb;
        Debug.Log("CheckInstalledWeiBo");
        AndroidJavaClass playerClass = new AndroidJavaClass ("com.unity3d.player.UnityPlayer");
        AndroidJavaObject curActivity = playerClass.GetStatic<AndroidJavaObject> ("currentActivity");
        curActivity.Call("IsInstalledWeiBo");
    }
    /// <summary>
    /// Only the exact string 1 reports installed. Any other value, including null or true, reports
    /// false.
    /// </summary>
    public void OnInstalledWeiBoCB(string isInstalled)
    {
        if (isInstalled=="1")
        {
            if (onCheckInstalledWeibo != null)
            {
                onCheckInstalledWeibo(true);
            }
        }
        else 
        {
            if (onCheckInstalledWeibo != null)
            {
                onCheckInstalledWeibo(false);
            }
        }
    }




    //调用SDK授权
    public void AuthListenerCB(string text)
    {
        Debug.Log("微博登录回调：" + text);
        // Expects a JSON object containing isSuccess, token and message. An isSuccess of 1 takes
        // the success path and any other number takes Fail. For example,
        // {"isSuccess":1,"token":"t","message":"ok"} stores t as Token.
        Hashtable dic = (Hashtable)MiniJSON.jsonDecode(text);
        
        //获取返回值
        int isSuccess = System.Convert.ToInt32(dic["isSuccess"]);
        string token = dic["token"].ToString();
        string message = dic["message"].ToString();
        //授权成功
        if (isSuccess == 1)
        {
            OnAuthResultHandlerAndroid(ResponseState.Success, message, token);
        }
        else//授权失败
        {
            OnAuthResultHandlerAndroid(ResponseState.Fail, message, token);
        }
    }
    
  
    
    
    
    public void UserListenerCB(string text)
    {
        Debug.Log("微博用户回调：" + text);
        
        
        // The state is chosen before parsing, by a case-sensitive search for Error anywhere in the
        // raw text. Text without that substring is treated as success, and its fields are read as
        // user info. reqID is passed as 0 and the platform as SinaWeibo.
        ResponseState state;
        
        if (text.Contains("Error"))
        {
            
            state = ResponseState.Fail;
        }
        else
        {
     
            state = ResponseState.Success;
        }
        
      

        Hashtable dic = MiniJsonExtensions.hashtableFromJson(text);
        
        OnGetUserInfoResultHandler(0, state, PlatformType.SinaWeibo, dic);
    }
    
  
    
    
    
    public void FriendsListenerCB(string text)
    {
        Debug.Log("好友信息回调：" + text);

        // The raw text is passed on to UnityMessage_FriendListDone, which does its own parsing and
        // failure reporting.
        Hashtable jdic = MiniJsonExtensions.hashtableFromJson(text);

        UnityMessage_FriendListDone(text);
    }


    #endregion

}
