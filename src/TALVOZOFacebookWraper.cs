/*
 * Wraps the Facebook Unity SDK behind the ISocailNetwork interface. Each public call stores the
 * caller's callback in a field and starts an SDK request. The SDK later calls a private handler,
 * which turns the IResult into an FBResultBase-derived object and passes it to the stored
 * callback. Each kind of request has only one callback field, so a second call of the same kind
 * made before the first one answers replaces the callback, and both answers then go to the newer
 * callback. Init has to complete before the other calls, because the SDK requests need an
 * initialized FB.
 */
using System;
using System.Collections;
using System.Collections.Generic;
using Facebook.Unity;
using UnityEngine;
using WuZiLianZhu;
public class TALVOZOFacebookWraper : ISocailNetwork
{

    /// <summary>
    /// There is one callback slot per request kind. Each slot is set by its public method and read
    /// by the matching handler, and a handler sends no notification when its slot is null.
    /// </summary>
    private SNSInitDone             _cbInitDone;
    private SNSDelegate<ISNSResult> _cbLoginDone;
    private SNSDelegate<ISNSAccountInfo> _cbGetAccountInfoDone;
    private SNSDelegate<ISNSFriends> _cbFriendList;
    public class FBResultBase : ISNSResult
    {
        #region ISNSResult implementation

        public bool     IsSuccess   { get; set; }

        public string   strErr      { get; set; }

        /// <summary>
        /// Marks the result as failed, then picks the message by checking in order: a null result,
        /// a non-empty Error, cancellation, and then the raw body.
        /// </summary>
        public void ErrorHandle(IResult result)
        {
            IsSuccess = false;
            if (result == null)
            {
                strErr = "Null Response\n";
                return;
            }

            // Some platforms return the empty string instead of null.
            if (!String.IsNullOrEmpty(result.Error))
            {
                strErr = result.Error;
                return;
            }
            else if (result.Cancelled)
            {
                strErr = "Cancelled Response:\n" + result.RawResult;
                return;
            }
            else if (!String.IsNullOrEmpty(result.RawResult))
            {
                // If the body is non-empty and there is no error or cancellation, only a warning
                // is logged: strErr keeps its old value (null on a new object) and IsSuccess stays
                // false.
                Debug.LogWarning("No Error Here");
            }
            else
            {
                strErr = "Empty Response\n";
                return;
            }
        }
        #endregion
    }

    public class FBAccountInfoResult : FBResultBase, ISNSAccountInfo
    {
        #region ISNSAccountInfo impelementation

        public string Id                        { get; set; }

        public string Name                      { get; set; }

        public string AvatarUrl                 { get; set; }

        #endregion
    }

    public class FBFriendsResult : FBResultBase, ISNSFriends
    {
        #region ISNSFriends implementation

        public List<string> lstFriendsId        { get; set; }

        public uint totalFriendsCount           { get; set; }

        #endregion
    }


	public TALVOZOFacebookWraper ()
	{
	}

    #region ISocailNetwork implementation

    /// <summary>
    /// If the SDK is already initialized, FB.Init is not called again. The app is reactivated
    /// instead, and the completion callback runs at once, inside this call.
    /// </summary>
    public void Init(SNSInitDone cb)
    {
        _cbInitDone = cb;

        if (! FB.IsInitialized)
        {
            FB.Init(facebookInitDone, OnHideUnity);
        }
        else
        {
            FB.ActivateApp();
            facebookInitDone();
        }
    }

    /// <summary>
    /// 初始化完成的时候调用，本函数不使用Delegate，是因为Facebook API这样要求
    /// </summary>
    private void facebookInitDone()
    {
        if (_cbInitDone != null)
        {
            _cbInitDone();
        }
    }

    /// <summary>
    /// Passed to FB.Init as the hide callback. A timeScale of 0 stops scaled time while the game is
    /// not shown, and 1 restores normal speed.
    /// </summary>
    private void OnHideUnity(bool isGameShown)
    {
        if (!isGameShown)
        {
            // Pause the game - we will need to hide
            Time.timeScale = 0;
        }
        else
        {
            // Resume the game - we're getting focus again
            Time.timeScale = 1;
        }
    }


    public void Login(SNSDelegate<ISNSResult> cb)
    {
        _cbLoginDone = cb;

        var perms = new List<string>(){"public_profile", "email", "user_friends", "read_custom_friendlists"};
        FB.LogInWithReadPermissions(perms, loginHandleResult); 
    }

    /// <summary>
    /// Checks the response in a fixed order (null, error, cancelled, non-empty body, empty), and
    /// the first match decides the result. On success, strErr holds the raw response body rather
    /// than an error, so callers must test IsSuccess first.
    /// </summary>
    private void loginHandleResult(IResult result) 
    {
        String _message;
        String _title = string.Empty;
        var ret = new FBResultBase();

        if (result == null)
        {
            _message = "Null Response\n";
            Debug.Log(_message);
            ret.IsSuccess = false;
            ret.strErr = _message;
            if (_cbLoginDone != null)
            {
                _cbLoginDone(ret);
            }
            return;
        }

        
        // Some platforms return the empty string instead of null.
        if (!String.IsNullOrEmpty(result.Error))
        {
            _title   = "Error - Check log for details";
            _message = "Error Response:\n" + result.Error;
            ret.IsSuccess = false;
            ret.strErr = result.Error;
        }
        else if (result.Cancelled)
        {
            _title   = "Cancelled - Check log for details";
            _message = "Cancelled Response:\n" + result.RawResult;
            ret.IsSuccess = false;
            ret.strErr = result.RawResult;
        }
        else if (!String.IsNullOrEmpty(result.RawResult))
        {
            _title   = "Success - Check log for details";
            _message = "Success Response:\n" + result.RawResult;
            ret.IsSuccess = true;
            ret.strErr = result.RawResult;
        }
        else
        {
            // _title is still empty here, so this case logs an empty title line.
            _message = "Empty Response\n";
            ret.IsSuccess = false;
            ret.strErr = _message;
        }

        Debug.Log(_title);
        Debug.Log(_message); 
        if (_cbLoginDone != null)
        {
            _cbLoginDone(ret);
        }
    }


    public void AccountInfo(SNSDelegate<ISNSAccountInfo> cb)
    {
        _cbGetAccountInfoDone = cb;

        // Requests the current user's id, name and picture fields from the Graph API in a single
        // GET.
        FB.API("/me?fields=id,name,picture", Facebook.Unity.HttpMethod.GET, handleAccountInfo, null);
    }

    /// <summary>
    /// On success the fields are cast straight out of the parsed JSON, so the response needs id and
    /// name as strings and picture.data.url nested inside objects. For example,
    /// {"id":"7","name":"Ann","picture":{"data":{"url":"u"}}} gives Id 7, Name Ann and AvatarUrl u.
    /// </summary>
    private void handleAccountInfo(IGraphResult result) 
    {
        var ret = new FBAccountInfoResult();
        if (IsApiSuccess(result))
        {
            ret.IsSuccess   = true;
            var jdic        = parseApiResult(result);
            ret.Id          = (string)jdic["id"];
            ret.Name        = (string)jdic["name"];
            ret.AvatarUrl   = (string)((Hashtable)((Hashtable)jdic["picture"])["data"])["url"];
        }
        else
        {
            ret.ErrorHandle(result);
        }

        if (_cbGetAccountInfoDone != null)
        {
            _cbGetAccountInfoDone(ret);
        }
    }


    public void FriendList(SNSDelegate<ISNSFriends> cb)
    {
        _cbFriendList = cb;
        
        FB.API("/me/friends", Facebook.Unity.HttpMethod.GET, handleFriendList, null);
    }

    /// <summary>
    /// Only summary.total_count is read, and it is converted to uint. lstFriendsId is never
    /// assigned here, so callers receive null for it.
    /// </summary>
    private void handleFriendList(IResult result)
    {
        var ret = new FBFriendsResult();

        if (IsApiSuccess(result))
        {
            ret.IsSuccess = true;
            var jsonTable = parseApiResult(result);
            var summaryTable = (Hashtable)jsonTable["summary"];
            ret.totalFriendsCount = System.Convert.ToUInt32(summaryTable ["total_count"]);
            
            if (hasNextPage(jsonTable))
            {
                
            }
        }
        else
        {
            ret.ErrorHandle(result);
        }

        
        if (_cbFriendList != null)
        {
            _cbFriendList(ret);
        }
    }

    #endregion

    #region Helper Functions
    /// <summary>
    /// Counts as success only when the result is non-null and has a non-empty raw body. Error and
    /// Cancelled are not checked.
    /// </summary>
    private bool IsApiSuccess(IResult result)
    {
        if (result == null)
        {
            return false;
        }

        if (!String.IsNullOrEmpty(result.RawResult))
        {
            return true;
        }

        return false;
    }

    // User API result helpers

    private Hashtable parseApiResult(IResult result)
    {
        // Returns null for a null or empty response and for JSON that fails to parse, and logs the
        // exception in the parse case. Otherwise it returns the top-level JSON object as a
        // Hashtable.
        if (result == null || String.IsNullOrEmpty(result.RawResult))
        {
            return null;
        }

        Hashtable ret = null;
        try
        {
            ret = MiniJsonExtensions.hashtableFromJson(result.RawResult);
        }
        catch (System.Exception ex)
        {
            Debug.LogException(ex);
            return null;
        }

        return ret;
    }

    /// <summary>
    /// Returns true only when the top-level object contains a paging object that has a next key.
    /// </summary>
    private bool hasNextPage(Hashtable ht)
    {
        if (ht.ContainsKey("paging"))
        {
            Hashtable pagingTable = (Hashtable)ht["paging"];
            if (pagingTable.ContainsKey("next"))
            {
                return true;
            }
        }

        return false;
    }
    #endregion


}
