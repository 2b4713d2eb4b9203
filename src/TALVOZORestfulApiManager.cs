/*
 * Wraps a game backend's HTTP API for a Unity client: each public request method builds a URL from
 * ApiDefine (or a fixed base), packs its arguments into a Hashtable serialized to JSON by
 * MiniJsonExtensions, or into a query string, and hands off to CallPostApi or CallGetApi. Those
 * two check device reachability and then start the doPost or doGet coroutine on this component,
 * which waits for the WWW request and passes the raw response text to the caller's callback.
 * Failures go to the optional RestfulApiErrorHandler with the original URL, payload, callback and
 * HTTP type. Responses are never parsed on the way to the callback. All calls share one component
 * instance reached through sharedRestfulApiManager, and they must run on Unity's main thread
 * because they touch scene objects and start coroutines.
 */
using System;
using System.Collections;
using System.Text;
using System.Collections.Generic;

using UnityEngine;
using static TTPGameKit.TTPTools;

/// <summary>
/// MonoBehaviour so that requests can run as coroutines; every request lives on this component, so
/// destroying or deactivating its GameObject stops requests in flight and their callbacks never
/// fire.
/// </summary>
public class TALVOZORestfulApiManager : MonoBehaviour
{
    /// <summary>
    /// Cached shared instance filled lazily by sharedRestfulApiManager; it is public and static, so
    /// any code can read or replace it.
    /// </summary>
    public static TALVOZORestfulApiManager mInst = null;
    private string ServerURI = "203.0.113.10";
    /// <summary>
    /// Empty; working instances come from AddComponent in sharedRestfulApiManager or from a
    /// component already placed in a scene, not from calling this directly.
    /// </summary>
    public TALVOZORestfulApiManager()
    {

    }

    /// <summary>
    /// Returns the shared instance, looking it up in three steps: the cached field, then any
    /// instance already in the loaded scenes, then a newly created GameObject carrying this
    /// component.
    /// </summary>
    public static TALVOZORestfulApiManager sharedRestfulApiManager()
    {
        // Unity's overloaded == also reports a destroyed component as null, so after a scene
        // unload removes the object this check fails and the lookup runs again instead of
        // returning a dead reference.
        if (mInst == null)
        {
            // Prefers an existing scene instance, so a manager placed in a scene is reused rather
            // than duplicated.
            mInst = FindObjectOfType(typeof(TALVOZORestfulApiManager)) as TALVOZORestfulApiManager;
            if (mInst == null)
            {
                // The created object is not marked to survive scene loads; a later scene change
                // destroys it, and the next call builds a fresh one through the path above.
                GameObject go = new GameObject("RestfulAPIManager");
                mInst = go.AddComponent<TALVOZORestfulApiManager>() ;
            }
        }

        return mInst;
    }

    /// <summary>
    /// Logs and stores the given value in ServerURI; the request methods below take their base
    /// addresses from ApiDefine constants or a literal, not from this field.
    /// </summary>
    public void setServerUri(string strUri)
    {
        Debug.Log("RestfulManager set server uri: "+strUri);
        ServerURI = strUri;
    }

    /// <summary>
    /// Fetches a stage config by appending filename unchanged to a fixed base path, so filename
    /// must already be valid inside a URL (for example a plain name like stage1.json); spaces or
    /// reserved characters are not escaped here.
    /// </summary>
    public void GetStageJsonContent(string filename,commonCallbackString cb,RestfulApiErrorHandler cbErrorHandler = null) {
        
        string url = "http://203.0.113.11/stageconfig/stageconfig/";
        url += filename;
        this.CallGetApi(url,cb,cbErrorHandler);
    }

    //Login
    public void Login(string bindingName, int bindingType, string bindingId,
        int avatarType, string avatar, string lstFriends,
        string deviceId, string deviceName, commonCallbackString cb, RestfulApiErrorHandler cbErrorHandle = null)
    {

        // Login sends no token; the account is identified by the binding fields plus device id and
        // name, and the response text is passed to cb untouched.
        string url = ApiDefine.LoginUrl;

        // Each key is added once; Hashtable.Add throws on a duplicate key, so adding the same
        // field twice in these builders would fail before any request is made.
        Hashtable dic = new Hashtable();
        dic.Add("bindingName", bindingName);
        dic.Add("bindingType", bindingType);
        dic.Add("bindingId", bindingId);

        dic.Add("deviceId", deviceId);
        dic.Add("deviceName", deviceName);

        dic.Add("avatarType", avatarType);
        dic.Add("avatar", avatar);

        // lstFriends is already a string, so the serializer writes it as a JSON string value; a
        // caller passing [1,2] yields "lstFriends":"[1,2]", not a nested array.
        dic.Add("lstFriends",lstFriends);

        // Hashtable does not keep insertion order, so the key order in the resulting JSON is not
        // the order of the Add calls; the server side has to read fields by name.
        string data = MiniJsonExtensions.toJson(dic);
        this.CallPostApi(url, data, cb, cbErrorHandle);
    }

    //Binding
    public void BindingSNS(string token,int bindingType,string bindingId,
        string bindingName,int avatarType,string avatar, commonCallbackString cb, RestfulApiErrorHandler cbErrorHandle = null)
    {
        
        // Links a social binding to the account identified by token; unlike most calls below,
        // token is added as-is, so a null token goes into the dictionary as a null value rather
        // than an empty string.
        string url = ApiDefine.UrlBindingUrl;

        Hashtable dic = new Hashtable();
        dic.Add("token",token);
        dic.Add("bindingId", bindingId);
        dic.Add("bindingName", bindingName);
        dic.Add("bindingType", bindingType);
        dic.Add("avatar",avatar);
        dic.Add("avatarType",avatarType);
        string data = MiniJsonExtensions.toJson(dic);
        this.CallPostApi(url, data, cb, cbErrorHandle);
    }

    //SetCover
    public void SetCoverData(string token, string bindingId, int bindingType,
        string bindingName, int coverData, 
        commonCallbackString cb, RestfulApiErrorHandler cbErrorHandle = null) { 
        // Same binding fields as BindingSNS plus an integer coverData, sent as one JSON POST.
        string url = ApiDefine.UrlSetCoverData;

        Hashtable dic = new Hashtable();
        dic.Add("token", token);
        dic.Add("bindingId", bindingId);
        dic.Add("bindingType", bindingType);
        dic.Add("bindingName", bindingName);
        dic.Add("coverData",coverData);

        string data = MiniJsonExtensions.toJson(dic);
        this.CallPostApi(url, data, cb, cbErrorHandle);
    }

    //SetSkin
    public void SetSkin(string token, int skinId,
        commonCallbackString cb, RestfulApiErrorHandler cbErrorHandle = null)
    {
        
        // Sets the current skin; hasSkin is always sent as an empty string, whatever the caller
        // passes.
        string url = ApiDefine.UrlSetSkin;

        Hashtable dic = new Hashtable();
        dic.Add("token", token);
        dic.Add("crtSkin",skinId);
        dic.Add("hasSkin", string.Empty);

        string data = MiniJsonExtensions.toJson(dic);
        this.CallPostApi(url, data, cb, cbErrorHandle);
    }

    //Set username, avatar
    public void SetAccountInfo(string token, string username, string avatar, int avatarType, commonCallbackString cb, RestfulApiErrorHandler cbErrorHandle = null)
    {
        // Updates display name and avatar; all four fields go in one POST, so the call always
        // sends every one of them.
        string url = ApiDefine.UrlSetAccontInfo;
        Hashtable dic = new Hashtable();
        dic.Add("token", token);
        dic.Add("username", username);
        dic.Add("avatar", avatar);
        dic.Add("avatarType", avatarType);

        string data = MiniJsonExtensions.toJson(dic);
        this.CallPostApi(url, data, cb, cbErrorHandle);
    }

    //Get Account info by username
    public void GetAccountInfoByName(string username,
        commonCallbackString cb, RestfulApiErrorHandler cbErrorHandle = null)
    {
        // Looks up an account by name through a GET query string.
        string baseUri = ApiDefine.UrlSearchAccountByName;
        // EscapeDataString keeps reserved characters from breaking the query: a username of a b&c
        // is sent as a%20b%26c, so the & is not read as a new parameter.
        string suffix = "?username=" + Uri.EscapeDataString(username);
        this.CallGetApi(baseUri + suffix, cb, cbErrorHandle);
    }

    //Get Account info by bindingid
    public void GetAccountInfoByBindingId(string bindingId, commonCallbackString cb,
        RestfulApiErrorHandler cbErrorHandle = null)
    {
        string baseUri = ApiDefine.UrlSearchAccountByBindingId;
        // bindingId is appended without escaping, so it has to be a value that is already safe in
        // a query string.
        string suffix = "?bindingId=" + bindingId;
        this.CallGetApi(baseUri + suffix, cb, cbErrorHandle);
    }

    //Game data related
    //sync all game data
    public void SyncToServer(string jsonStr, commonCallbackString cb,
        RestfulApiErrorHandler cbErrorHandle = null)
    {
        // Syncs all game data in one POST; the caller's JSON text is wrapped as the string value
        // of a single "json" key, so it arrives escaped inside another JSON object, for example
        // {"json":"{\"gold\":5}"}.
        string url = ApiDefine.UrlSyncToServer;

        Hashtable dic = new Hashtable();
        dic.Add("json",jsonStr);
        string data = MiniJsonExtensions.toJson(dic);
        this.CallPostApi(url, data, cb, cbErrorHandle);
    }

    /// <summary>
    /// GET with the token in the query string; string concatenation turns a null token into
    /// nothing, giving a bare ?token=, and the token is not URL-escaped.
    /// </summary>
    public void GetGuildData(string token, commonCallbackString cb,
        RestfulApiErrorHandler cbErrorHandle = null)
    {
        string url = ApiDefine.UrlGetGuildData;
        string suffix = "?token=" + token;
        this.CallGetApi(url + suffix, cb, cbErrorHandle);
    }

    /// <summary>
    /// Guild update; inGuild and allGameData are opaque strings the caller has already formatted
    /// and are sent unchanged.
    /// </summary>
    public void SetGuildData(string token,int guildId,string inGuild,string allGameData, commonCallbackString cb,
        RestfulApiErrorHandler cbErrorHandle = null)
    {
        string url = ApiDefine.UrlSetGuildData;

        Hashtable dic = new Hashtable();
        // The indexer stores token first and replaces null with an empty string, so the body
        // always carries a "token" string field; the same pattern recurs in the POST builders
        // below.
        dic["token"] = (token == null ? string.Empty : token);
        dic.Add("inGuild", inGuild);
        dic.Add("guildId", guildId);
        dic.Add("allGameData", allGameData);

        string data = MiniJsonExtensions.toJson(dic);
        this.CallPostApi(url, data, cb, cbErrorHandle);
    }

    /// <summary>
    /// Fetches the mail list for the token's account; the response text goes to cb unparsed.
    /// </summary>
    public void GetMailList(string token, commonCallbackString cb,
        RestfulApiErrorHandler cbErrorHandle = null)
    {
        string url = ApiDefine.UrlGetMailList;
        string suffix = "?token=" + token;
        this.CallGetApi(url + suffix, cb, cbErrorHandle);
    }

    /// <summary>
    /// Marks one mail, chosen by id, with an integer status chosen by the caller; this method does
    /// not check either value.
    /// </summary>
    public void UpdateMailStatus(string token, int id, int status, commonCallbackString cb,
        RestfulApiErrorHandler cbErrorHandle = null)
    {
        string url = ApiDefine.UrlUpdateMailStatus;

        Hashtable dic = new Hashtable();
        dic["token"] = (token == null ? string.Empty : token);
        dic.Add("id", id);
        dic.Add("status", status);

        string data = MiniJsonExtensions.toJson(dic);
        this.CallPostApi(url, data, cb, cbErrorHandle);
    }
    
    /// <summary>
    /// Fetches the stored game data for the token; like every GET here, the only input is the query
    /// string.
    /// </summary>
    public void GetGameData(string token, commonCallbackString cb,
        RestfulApiErrorHandler cbErrorHandle = null)
    {
        string url = ApiDefine.UrlGetGameData;
        string suffix = "?token=" + token;
        this.CallGetApi(url + suffix, cb, cbErrorHandle);
    }

    /// <summary>
    /// Reads the last collect time back as raw response text; SetPlayerLastColletTime is the
    /// matching writer.
    /// </summary>
    public void GetLastCollectTime(string token, commonCallbackString cb,
        RestfulApiErrorHandler cbErrorHandle = null)
    {
        string url = ApiDefine.UrlGetLastCollectTime;
        string suffix = "?token=" + token;
        this.CallGetApi(url + suffix, cb, cbErrorHandle);
    }

    //Add New GameData
    public void AddNewGameData(
        int playerid, int gem, int gold,
        int stamina, int staminaMax, int consumeStaminaTime,
        int lastStageId, string mapSize,
        commonCallbackString cb, RestfulApiErrorHandler cbErrorHandle = null)
    {        
        // Posts a full starting record keyed by playerid rather than token, to the same ApiDefine
        // URL that ResetGameData uses but with a different body.
        string url = ApiDefine.UrlResetNewGameData;

        Hashtable dic = new Hashtable();
        dic.Add("playerid", playerid);
        dic.Add("gem", gem);
        dic.Add("gold", gold);
        dic.Add("stamina", stamina);
        dic.Add("staminaMax", staminaMax);
        dic.Add("consumeStaminaTime", consumeStaminaTime);
        dic.Add("lastStageId", lastStageId);
        // mapSize is a caller-formatted string, sent unchanged.
        dic.Add("mapSize", mapSize);

        string data = MiniJsonExtensions.toJson(dic);
        this.CallPostApi(url, data, cb, cbErrorHandle);
    }

    //Set player stamina
    public void SetPlayerStamina(string token, int stamina, commonCallbackString cb,
        RestfulApiErrorHandler cbErrorHandle = null)
    {
        // Sets stamina to an absolute value; BuyStamina and ConsumeStamina below send amounts to
        // their own endpoints instead.
        string url = ApiDefine.UrlSetPlayerStamina;
        
        Hashtable dic = new Hashtable();
        dic["token"] = (token == null ? string.Empty : token);
        dic.Add("stamina", stamina);

        string data = MiniJsonExtensions.toJson(dic);
        this.CallPostApi(url, data, cb, cbErrorHandle);
    }

    //Set Player Gold
    public void SetPlayerGold(string token, int gold, commonCallbackString cb,
        RestfulApiErrorHandler cbErrorHandle = null)
    {
        // Sets gold to the given absolute value, not a delta.
        string url = ApiDefine.UrlSetGold;

        Hashtable dic = new Hashtable();
        dic["token"] = (token == null ? string.Empty : token);
        dic.Add("gold", gold);

        string data = MiniJsonExtensions.toJson(dic);
        this.CallPostApi(url, data, cb, cbErrorHandle);
    }

    //Set Stamina Max
    public void SetStaminaMax(string token, int staminaMax, commonCallbackString cb,
        RestfulApiErrorHandler cbErrorHandle = null)
    {
        // Updates only the stamina cap; current stamina is set by the methods around it.
        string url = ApiDefine.UrlSetPlayerStaminaMax;
        Hashtable dic = new Hashtable();
        dic["token"] = (token == null ? string.Empty : token);
        dic.Add("staminaMax", staminaMax);

        string data = MiniJsonExtensions.toJson(dic);
        this.CallPostApi(url, data, cb, cbErrorHandle);
    }

    public void BuyStamina(string token, int stamina,int gem,int itemId, commonCallbackString cb,
        RestfulApiErrorHandler cbErrorHandle = null)
    {
        // One POST carries the stamina amount, the gem amount and the item id together, so the
        // server receives them in a single request.
        string url = ApiDefine.UrlBuyStamina;

        Hashtable dic = new Hashtable();
        dic["token"] = (token == null ? string.Empty : token);
        dic.Add("stamina", stamina);
        dic.Add("gem",gem);
        dic.Add("itemId",itemId);

        string data = MiniJsonExtensions.toJson(dic);
        this.CallPostApi(url, data, cb, cbErrorHandle);
    }

    public void ConsumeStamina(string token, int stamina, commonCallbackString cb,
        RestfulApiErrorHandler cbErrorHandle = null)
    {
        // Sends the amount to consume; whether it is subtracted or checked is up to the server,
        // since this method only builds the body.
        string url = ApiDefine.UrlConsumeStamina;
        Hashtable dic = new Hashtable();
        dic["token"] = (token == null ? string.Empty : token);
        dic.Add("stamina", stamina);
        
        string data = MiniJsonExtensions.toJson(dic);
        this.CallPostApi(url, data, cb, cbErrorHandle);
    }
    public void SetStaminaFull(string token, commonCallbackString cb,
        RestfulApiErrorHandler cbErrorHandle = null)
    {

        // The body holds only the token; no stamina value is sent.
        string url = ApiDefine.UrlSetStaminaFull;

        Hashtable dic = new Hashtable();
        dic["token"] = (token == null ? string.Empty : token);

        string data = MiniJsonExtensions.toJson(dic);
        this.CallPostApi(url, data, cb, cbErrorHandle);
    }
    

    public void SetPlayerGem(string token, int gem, commonCallbackString cb,
        RestfulApiErrorHandler cbErrorHandle = null)
    {
        // Sets gems to an absolute value, sent as an integer.
        string url = ApiDefine.UrlSetPlayerGem;
        Hashtable dic = new Hashtable();
        dic["token"] = (token == null ? string.Empty : token);
        dic.Add("gem", gem);

        string data = MiniJsonExtensions.toJson(dic);
        this.CallPostApi(url, data, cb, cbErrorHandle);
    }

    public void SetPlayerLevel(string token, int level,int exp, commonCallbackString cb,
        RestfulApiErrorHandler cbErrorHandle = null)
    {
        // Level and exp travel together in one request.
        string url = ApiDefine.UrlSetPlayerLevel;

        Hashtable dic = new Hashtable();
        dic["token"] = (token == null ? string.Empty : token);
        dic.Add("level", level);
        dic.Add("exp", exp);

        string data = MiniJsonExtensions.toJson(dic);
        this.CallPostApi(url, data, cb, cbErrorHandle);
    }

    public void SetPlayerExp(string token, int exp, commonCallbackString cb,
        RestfulApiErrorHandler cbErrorHandle = null)
    {
        // Sets exp alone, without level.
        string url = ApiDefine.UrlSetPlayerExp;

        Hashtable dic = new Hashtable();
        dic["token"] = (token == null ? string.Empty : token);
        dic.Add("exp", exp);

        string data = MiniJsonExtensions.toJson(dic);
        this.CallPostApi(url, data, cb, cbErrorHandle);
    }

    //Game Item related
    public void AddGameItem(string token, int item, int count, commonCallbackString cb,
        RestfulApiErrorHandler cbErrorHandle = null)
    {
        // Adds count of one item type; the item id goes under "gameItem" and the count under
        // "number".
        string url = ApiDefine.UrlAddGameItem;
        Hashtable dic = new Hashtable();
        dic["token"] = (token == null ? string.Empty : token);
        dic.Add("gameItem", item);
        dic.Add("number", count);

        string data = MiniJsonExtensions.toJson(dic);
        this.CallPostApi(url, data, cb, cbErrorHandle);
    }

    public void ConsumeGameItem(string token, int item, int count, commonCallbackString cb,
        RestfulApiErrorHandler cbErrorHandle = null)
    {
        // Same body shape as AddGameItem, posted to the consume endpoint.
        string url = ApiDefine.UrlConsumeGameItem;
        Hashtable dic = new Hashtable();
        dic["token"] = (token == null ? string.Empty : token);
        dic.Add("gameItem", item);
        dic.Add("number", count);
        
        string data = MiniJsonExtensions.toJson(dic);
        this.CallPostApi(url, data, cb, cbErrorHandle);
    }

    //SetPlayerGameItem
    public void SetPlayerGameItem(string token,string gameItem, commonCallbackString cb,
        RestfulApiErrorHandler cbErrorHandle = null)
    {

        // Replaces the item data with a caller-formatted string under "gameItem"; here the key
        // holds a string, while the add and consume calls put an integer id under the same name.
        string url = ApiDefine.UrlSetPlayerGameItem;

        Hashtable dic = new Hashtable();
        dic["token"] = (token == null ? string.Empty : token);
        dic.Add("gameItem", gameItem);

        string data = MiniJsonExtensions.toJson(dic);
        this.CallPostApi(url, data, cb, cbErrorHandle);
    }

    //SetPlayerGameTool
    public void SetPlayerGameTool(string token, string gameTools, commonCallbackString cb,
        RestfulApiErrorHandler cbErrorHandle = null)
    {

        // Sends the tools string unchanged under "gameTools".
        string url = ApiDefine.UrlSetPlayerGameTools;

        Hashtable dic = new Hashtable();
        dic["token"] = (token == null ? string.Empty : token);
        dic.Add("gameTools", gameTools);

        string data = MiniJsonExtensions.toJson(dic);
        this.CallPostApi(url, data, cb, cbErrorHandle);
    }
    /// <summary>
    /// Stores a last collect time supplied as a long.
    /// </summary>
    public void SetPlayerLastColletTime(string token,long lastCollectTime, commonCallbackString cb,
        RestfulApiErrorHandler cbErrorHandle = null)
    {

        string url = ApiDefine.UrlSetPlayerLastCollectTime;

        Hashtable dic = new Hashtable();
        dic["token"] = (token == null ? string.Empty : token);
        // The long is sent as its decimal string, so 12345 becomes "12345" in the JSON, a string
        // field rather than a number.
        dic.Add("lastCollectTime", lastCollectTime.ToString());

        string data = MiniJsonExtensions.toJson(dic);
        this.CallPostApi(url, data, cb, cbErrorHandle);
    }

    public void SetPlayerLastStageId(string token, int lastStageId, commonCallbackString cb,
        RestfulApiErrorHandler cbErrorHandle = null)
    {

        // Sends the last stage id as an integer.
        string url = ApiDefine.UrlSetPlayerLastStageId;

        Hashtable dic = new Hashtable();
        dic["token"] = (token == null ? string.Empty : token);
        dic.Add("lastStageId", lastStageId);

        string data = MiniJsonExtensions.toJson(dic);
        this.CallPostApi(url, data, cb, cbErrorHandle);
    }

    public void SetPlayerMapSize(string token, string playerMap, commonCallbackString cb,
        RestfulApiErrorHandler cbErrorHandle = null)
    {

        // The map parameter is sent under the key "mapSize", the same key AddNewGameData uses.
        string url = ApiDefine.UrlSetPlayerMapSize;

        Hashtable dic = new Hashtable();
        dic["token"] = (token == null ? string.Empty : token);
        dic.Add("mapSize", playerMap);

        string data = MiniJsonExtensions.toJson(dic);
        this.CallPostApi(url, data, cb, cbErrorHandle);
    }
    //Building
    public void SetPlayerBuilding(string token, string buildingData, commonCallbackString cb,
        RestfulApiErrorHandler cbErrorHandle = null)
    {

        // Building data is a preformatted string sent under "building".
        string url = ApiDefine.UrlSetPlayerBuildingData;

        Hashtable dic = new Hashtable();
        dic["token"] = (token == null ? string.Empty : token);
        dic.Add("building", buildingData);

        string data = MiniJsonExtensions.toJson(dic);
        this.CallPostApi(url, data, cb, cbErrorHandle);
    }

    //ReasearchItems
    public void SetResearchLabItem(string token, string strResearchLab, commonCallbackString cb,
        RestfulApiErrorHandler cbErrorHandle = null)
    {

        // Research lab data is a preformatted string sent under "researchLabItem".
        string url = ApiDefine.UrlSetResearchLabItem;

        Hashtable dic = new Hashtable();
        dic["token"] = (token == null ? string.Empty : token);
        dic.Add("researchLabItem", strResearchLab);

        string data = MiniJsonExtensions.toJson(dic);
        this.CallPostApi(url, data, cb, cbErrorHandle);
    }

    //Reset Game Data
    public void ResetGameData(string token, commonCallbackString cb,
        RestfulApiErrorHandler cbErrorHandle = null)
    {
        // The body holds only the token.
        string url = ApiDefine.UrlResetNewGameData;
        Hashtable dic = new Hashtable();
        dic["token"] = (token == null ? string.Empty : token);

        string data = MiniJsonExtensions.toJson(dic);
        this.CallPostApi(url, data, cb, cbErrorHandle);
    }

    //Achievement related
    //set achievement
    public void SetAchievement(string token, string achievement,int gold,int gem, commonCallbackString cb,
        RestfulApiErrorHandler cbErrorHandle = null)
    {

        // One request carries the achievement string and the gold and gem amounts together.
        string url = ApiDefine.UrlSetAchievement;
        Hashtable dic = new Hashtable();
        dic["token"] = (token == null ? string.Empty : token);
        dic.Add("achievement", achievement);
        dic.Add("gold", gold);
        dic.Add("gem", gem);

        string data = MiniJsonExtensions.toJson(dic);
        this.CallPostApi(url, data, cb, cbErrorHandle);
    }




    //Friend Related
    //Send Add Friend Request
    public void SendAddFriendRequest(string token, int requestId, string reason, commonCallbackString cb,
        RestfulApiErrorHandler cbErrorHandle = null) { 
        // Sends a friend request to requestId with a free-text reason.
        string url = ApiDefine.UrlSendFriendRequest;

        Hashtable dic = new Hashtable();
        dic["token"] = (token == null ? string.Empty : token);
        dic.Add("requestId", requestId);
        dic.Add("reason", reason);

        string data = MiniJsonExtensions.toJson(dic);
        this.CallPostApi(url, data, cb, cbErrorHandle);
    }
    //Approve Add Friend Request
    public void ApproveFriendRequest(string token, int id,
            commonCallbackString cb,
            RestfulApiErrorHandler cbErrorHandle = null)
    {
        // Approves one request, chosen by id; ApproveAllRequest handles a list.
        string url = ApiDefine.UrlApproveFriendRequest;

        Hashtable dic = new Hashtable();
        dic["token"] = (token == null ? string.Empty : token);
        dic.Add("id", id);

        string data = MiniJsonExtensions.toJson(dic);
        this.CallPostApi(url, data, cb, cbErrorHandle);
    }

    //Decline Add Friend Request
    public void DeclineFriendRequest(string token, int id,
        commonCallbackString cb,
        RestfulApiErrorHandler cbErrorHandle = null)
    {
        // Declines one request, chosen by id.
        string url = ApiDefine.UrlDeclineAddFriendRequest;

        Hashtable dic = new Hashtable();
        dic["token"] = (token == null ? string.Empty : token);
        dic.Add("id", id);

        string data = MiniJsonExtensions.toJson(dic);
        this.CallPostApi(url, data, cb, cbErrorHandle);
    }

    //Get friend list
    public void GetFriendList(string token,
        commonCallbackString cb,
        RestfulApiErrorHandler cbErrorHandle = null)
    {
        // Fetches the friend list for the token's account.
        string url = ApiDefine.UrlGetFriendList;
        string suffix = "?token=" + token;
        this.CallGetApi(url + suffix, cb, cbErrorHandle);
    }

    //Get friend add request list
    public void GetFriendRequestList(string token,
        commonCallbackString cb,
        RestfulApiErrorHandler cbErrorHandle = null)
    {
        // Fetches friend requests for the token's account from its own endpoint.
        string url = ApiDefine.UrlGetFriendRequestList;
        string suffix = "?token=" + token;
        this.CallGetApi(url + suffix, cb, cbErrorHandle);
    }

    public void GetMyFriendRequestList(string token,
        commonCallbackString cb,
        RestfulApiErrorHandler cbErrorHandle = null)
    {
        // Fetches requests from a separate endpoint, UrlGetMyFriendRequestList, with the same
        // token-only query.
        string url = ApiDefine.UrlGetMyFriendRequestList;
        string suffix = "?token=" + token ;
        this.CallGetApi(url + suffix, cb, cbErrorHandle);
    }

    //Remove friend
    public void RemoveFriend(string token, int friendid,
        commonCallbackString cb,
        RestfulApiErrorHandler cbErrorHandle = null)
    {
        // Removes the friend given by friendid.
        string url = ApiDefine.UrlRemoveFriend;

        Hashtable dic = new Hashtable();
        dic["token"] = (token == null ? string.Empty : token);
        dic.Add("friendid", friendid);

        string data = MiniJsonExtensions.toJson(dic);
        this.CallPostApi(url, data, cb, cbErrorHandle);
    }

    //Get Friend mail
    public void GetFriendsMailList(string token,
            commonCallbackString cb,
            RestfulApiErrorHandler cbErrorHandle = null)
    {
        // Fetches the friends' mail list for the token's account.
        string url = ApiDefine.UrlGetFriendMailList;
        string suffix = "?token=" + token ;
        this.CallGetApi(url + suffix, cb, cbErrorHandle);
    }

    //Send stamina to friend
    public void SendStamina(string token,int friendId,int stamina,commonCallbackString cb,
            RestfulApiErrorHandler cbErrorHandle = null)
    {
        // Sends an amount of stamina to the friend given by friendId, posted under "friendid".
        string url = ApiDefine.UrlSendFriendStamina;

        Hashtable dic = new Hashtable();
        dic["token"] = (token == null ? string.Empty : token);
        dic.Add("friendid", friendId);
        dic.Add("stamina", stamina);

        string data = MiniJsonExtensions.toJson(dic);
        this.CallPostApi(url, data, cb, cbErrorHandle);
    }

    //SearchAccountById
    public void SearchAccountById(int id, string token, commonCallbackString cb, RestfulApiErrorHandler cbErrorHandle = null) {
        // The id goes first in the query, then the token, e.g. ?id=42&token=abc; an int needs no
        // escaping.
        string url = ApiDefine.UrlSearchAccountById;
        string suffix = "?id=" + id + "&token=" + token;
        this.CallGetApi(url+suffix, cb, cbErrorHandle);
    }

    //recieveFriendStamina
    // List id == mail id
    public void RecieveFriendStamina(string token, int id, commonCallbackString cb, RestfulApiErrorHandler cbErrorHandle = null)
    {
        // id is the mail entry's id, not the friend's id.
        string url = ApiDefine.UrlRecieveFriendStamina;
        Hashtable dic = new Hashtable();
        dic["token"] = (token == null ? string.Empty : token);
        dic.Add("id", id);

        string data = MiniJsonExtensions.toJson(dic);
        this.CallPostApi(url, data, cb, cbErrorHandle);
    }

    public void RecieveAllStamina(string token, string listId, commonCallbackString cb, RestfulApiErrorHandler cbErrorHandle = null) { 
         // listId is passed through as one string value; this method does not split, check or
         // format it.
         string url = ApiDefine.UrlReceiveAllStamina;
        Hashtable dic = new Hashtable();
        dic["token"] = (token == null ? string.Empty : token);
        dic.Add("listId", listId);

        string data = MiniJsonExtensions.toJson(dic);
        this.CallPostApi(url, data, cb, cbErrorHandle);
    }

    public void ApproveAllRequest(string token, string listId, commonCallbackString cb, RestfulApiErrorHandler cbErrorHandle = null)
    {
        // Like RecieveAllStamina, the whole list travels as a single preformatted string.
        string url = ApiDefine.UrlApproveAllRequest;
        Hashtable dic = new Hashtable();
        dic["token"] = (token == null ? string.Empty : token);
        dic.Add("listId", listId);

        string data = MiniJsonExtensions.toJson(dic);
        this.CallPostApi(url, data, cb, cbErrorHandle);

    }

    public void GetRandomFriends(string token,
        commonCallbackString cb,
        RestfulApiErrorHandler cbErrorHandle = null) { 
        // Fetches suggested players for the token's account with a token-only GET.
        string url = ApiDefine.UrlGetRandomFriends;
        string suffix = "?token=" + token; 
        this.CallGetApi(url + suffix, cb, cbErrorHandle);
    }
    public void SendMultiRequests(string token,string lstPlayerid, 
        commonCallbackString cb,
        RestfulApiErrorHandler cbErrorHandle = null) { 
    
        // The parameter lstPlayerid is posted under the key "listPlayerid".
        string url = ApiDefine.UrlSendMultiRequests;

        Hashtable dic = new Hashtable();
        dic["token"] = (token == null ? string.Empty : token);
        dic.Add("listPlayerid", lstPlayerid);

        string data = MiniJsonExtensions.toJson(dic);
        this.CallPostApi(url, data, cb, cbErrorHandle);
    }

    //Stage Related
    public void GetStageData(string token, int stageid, commonCallbackString cb,
        RestfulApiErrorHandler cbErrorHandle = null) {
        // Fetches one stage's record; both values go into the query string, e.g.
        // ?token=abc&stageid=3.
        string url = ApiDefine.UrlGetStageData;
        string suffix = "?token=" + token + "&stageid=" + stageid;
        this.CallGetApi(url+suffix, cb, cbErrorHandle);
    }

    public void GetAllStageData(string token, commonCallbackString cb,
        RestfulApiErrorHandler cbErrorHandle = null)
    {
        // Fetches every stage record for the token's account.
        string url = ApiDefine.UrlGetAllStageData;
        string suffix = "?token=" + token;
        this.CallGetApi(url + suffix, cb, cbErrorHandle);
    }

    public void AddNewStageData(int stageid, string token, int star, int bestScore,
        bool hard,bool superStar, commonCallbackString cb,
        RestfulApiErrorHandler cbErrorHandle = null) {
            // Builds the same six fields as SetStageData; only the endpoint differs, so callers
            // choose between them by whether a stage record already exists.
            string url = ApiDefine.UrlAddNewStageData;
            Hashtable dic = new Hashtable();
            dic.Add("stageid", stageid);
            dic["token"] = (token == null ? string.Empty : token);
            dic.Add("star", star);
            dic.Add("bestScore", bestScore);
            // Booleans are stored boxed in the Hashtable and serialized by MiniJsonExtensions.
            dic.Add("hard", hard);
            dic.Add("superStar", superStar);

            string data = MiniJsonExtensions.toJson(dic);
            this.CallPostApi(url, data, cb, cbErrorHandle);
    }

    public void SetStageData(int stageid, string token, int star, int bestScore,
        bool hard, bool superStar, commonCallbackString cb,
        RestfulApiErrorHandler cbErrorHandle = null)
    {
        // Same body as AddNewStageData, posted to the update endpoint.
        string url = ApiDefine.UrlUpdateStageData;
        Hashtable dic = new Hashtable();
        dic.Add("stageid", stageid);
        dic["token"] = (token == null ? string.Empty : token);
        dic.Add("star", star);
        dic.Add("bestScore", bestScore);
        dic.Add("hard", hard);
        dic.Add("superStar", superStar);
        
        string data = MiniJsonExtensions.toJson(dic);
        this.CallPostApi(url, data, cb, cbErrorHandle);
    }

    public void SetStageLog(string token, int stageid,int type,int stepNumber,string beginTime,string endTime, int leftNumber, int status, commonCallbackString cb,
        RestfulApiErrorHandler cbErrorHandle = null) {
            // beginTime and endTime are caller-formatted strings passed through unchanged; the
            // integer fields go in as given.
            string url = ApiDefine.UrlSetStageLog;
            Hashtable dic = new Hashtable();
            dic["token"] = (token == null ? string.Empty : token);
            dic.Add("stageid", stageid);
            dic.Add("type", type);
            dic.Add("stepNumber", stepNumber);
            dic.Add("beginTime", beginTime);
            dic.Add("endTime", endTime);
            dic.Add("leftNumber",leftNumber);
            dic.Add("status",status);

            string data = MiniJsonExtensions.toJson(dic);
            this.CallPostApi(url, data, cb, cbErrorHandle); 
    }

    public void GetStageRank (int stageid, string token, commonCallbackString cb,
        RestfulApiErrorHandler cbErrorHandle = null) { 
        // The query key is "stageid" in lower case.
        string url = ApiDefine.UrlgetStageRank;
        string suffix = "?token=" + token + "&stageid=" + stageid;
        this.CallGetApi(url + suffix, cb, cbErrorHandle);
    }
    
    public void GetStageRankWithFriends(int stageid, string token, commonCallbackString cb,
        RestfulApiErrorHandler cbErrorHandle = null)
    {
        // Same query as GetStageRank, sent to the friends-only rank endpoint.
        string url = ApiDefine.UrlgetStageRankWithFriends;
        string suffix = "?token=" + token + "&stageid=" + stageid;
        this.CallGetApi(url + suffix, cb, cbErrorHandle);
    }

    //endless 
    public void SetEndlessStageRecord(string token, int StageId, int Score, commonCallbackString cb,
        RestfulApiErrorHandler cbErrorHandle = null)
    {
        // Body keys are "stageId" and "score", with a capital I, unlike the "stageid" used by the
        // normal stage calls.
        string url = ApiDefine.UrlSetEndlessStageRecord;
        Hashtable dic = new Hashtable();
        dic["token"] = (token == null ? string.Empty : token);
        dic.Add("stageId", StageId);
        dic.Add("score", Score);

        string data = MiniJsonExtensions.toJson(dic);
        this.CallPostApi(url, data, cb, cbErrorHandle);        
    }

    public void GetEndlessStageRank(string token, int  StageId,commonCallbackString  cb, RestfulApiErrorHandler cbErrorHandle = null)
    {
        string url = ApiDefine.UrlGetEndlessRank;
        // The endless rank query also uses "stageId" with a capital I.
        string suffix = "?token=" + token + "&stageId=" + StageId;
        this.CallGetApi(url + suffix, cb, cbErrorHandle);

    }

    public void GetRank(string token,int start,int end,commonCallbackString cb, RestfulApiErrorHandler cbErrorHandle = null)
    {
        // start and end select the rank window and are sent as given, e.g.
        // ?token=abc&start=0&end=50.
        string url = ApiDefine.UrlGetRank;
        string suffix = "?token=" + token + "&start="+start+"&end="+end;
        this.CallGetApi(url + suffix, cb, cbErrorHandle);
    }

    public void GetFriendRank(string token, commonCallbackString cb, RestfulApiErrorHandler cbErrorHandle = null) { 
               // Requests UrlGetFriendList with the same token-only query as GetFriendList.
               string url = ApiDefine.UrlGetFriendList;
        string suffix = "?token=" + token;
        this.CallGetApi(url + suffix, cb, cbErrorHandle);    
    }

    /// <summary>
    /// Reports only whether Unity sees any network route (carrier or local network); it does not
    /// prove that the game server will answer.
    /// </summary>
    public bool CheckInternetReachability()
    {
        if (Application.internetReachability == NetworkReachability.NotReachable)
        {
            return false;
        }
        else
        {
            return true;
        }
    }


    /// <summary>
    /// Every GET funnels through here: starts doGet when a network route exists, otherwise reports
    /// NotReachable right away without a request.
    /// </summary>
    public void CallGetApi(string url, commonCallbackString cb, RestfulApiErrorHandler cbErrorHandler = null)
    {
        if (CheckInternetReachability())
        {
            // Starting the coroutine returns at once; the result arrives later on the main thread
            // through cb or the error handler.
            StartCoroutine(doGet(url, cb, cbErrorHandler));
        }
        else
        { // Inform viewController to show 'No Connection' Message
            if (cbErrorHandler != null)
            {
                // The handler gets the URL, an empty payload, the original callback and
                // HTTPType.Get, which is everything needed to reissue the same request; with no
                // handler the call is dropped and cb never runs.
                cbErrorHandler(TALVOZORestfulApiErrorType.NotReachable, -1, url, string.Empty, cb, HTTPType.Get);
            }
        }
    }

    /// <summary>
    /// Coroutine that waits for the download, then sends the response text to cb or reports the
    /// failure.
    /// </summary>
    private IEnumerator doGet(string url, commonCallbackString cb, RestfulApiErrorHandler cbErrorHandler = null)
    {
        TTPLogger.Log("doGet: " +url);
        WWW www = new WWW(url);
        // Yielding the WWW suspends the coroutine until the request finishes, so the lines after
        // it see the completed response.
        yield return www;
        // A null or empty error counts as success; the raw text is passed on without checking any
        // error field inside it.
        if (string.IsNullOrEmpty(www.error))
        {
            TTPLogger.Log("doGet Return: " + www.text);
            string retData = www.text;
            cb(retData);            
        }
        else
        {
            Debug.LogError("doGet Error: " + www.error + "||Url:" + url + "||Text:" + www.text);
            if (cbErrorHandler != null)
            {
                // The status argument is always -1 here; the handler receives WWW's error string
                // in the payload slot instead of the response body.
                cbErrorHandler(TALVOZORestfulApiErrorType.HTTPError, -1, url, www.error, cb, HTTPType.Get);
            }
        }
    }


    /// <summary>
    /// POST counterpart of CallGetApi, with the same reachability gate.
    /// </summary>
    public void CallPostApi(string url, string data, commonCallbackString cb, RestfulApiErrorHandler cbErrorHandler = null)
    {
        if (CheckInternetReachability())
        {
            StartCoroutine(doPost(url, data, cb, cbErrorHandler));
        }
        else
        {   // Inform viewController to show 'No Connection' Message
            if (cbErrorHandler != null)
            {
                // Unlike the GET path, the handler receives the JSON body, so a retry can resend
                // the same data.
                cbErrorHandler(TALVOZORestfulApiErrorType.NotReachable, -1, url, data, cb, HTTPType.Post);
            }
        }
    }

    /// <summary>
    /// Coroutine that sends the JSON body and routes the reply to cb or the error handler.
    /// </summary>
    private IEnumerator doPost(string url, string data, commonCallbackString cb, RestfulApiErrorHandler cbErrorHandler = null)
    {        
        TTPLogger.Log("doPost: "+url+" \npost data: "+data +"\nurl: "+url);

        UTF8Encoding encoding = new UTF8Encoding();

        // The JSON string is encoded as UTF-8 bytes; WWW sends a POST when it is given a body.
        byte[] byteData = encoding.GetBytes(data);

        Dictionary<string, string> dicPostHeader = new Dictionary<string, string>();

        // The body is labelled text/json; this is the only header set.
        dicPostHeader["Content-Type"] = "text/json";

        WWW www = new WWW(url, byteData, dicPostHeader);
        yield return www;

        // Success here needs error to be exactly null, while doGet also accepts an empty string.
        if (www.error == null)
        {
            TTPLogger.Log("doPost Return: " + www.text);
            string retData = www.text;

            // cb is optional on this path, so a caller may fire a POST and ignore its reply.
            if (cb != null)
            { // if callback not null
                cb(retData);
            }
        }
        else
        {
            Debug.Log("doPost Error: " + www.error);
            if (cbErrorHandler != null)
            {
                // As in doGet, the status is -1 and the payload slot carries the WWW error text,
                // not the posted data.
                cbErrorHandler(TALVOZORestfulApiErrorType.HTTPError, -1, url, www.error, cb, HTTPType.Post);
            }
        }
    }

    public void GetAnnouncement(string token, commonCallbackString cb,
        RestfulApiErrorHandler cbErrorHandle = null)
    {
        // Fetches announcements for the token's account.
        string url = ApiDefine.UrlGetAnnouncement;

        string suffix = "?token=" + token ;

        this.CallGetApi(url + suffix, cb, cbErrorHandle);
    }

    //NetGame
    /******************** generic tools **********************/
    public void AddCharge(string token, int productId, commonCallbackString cb,
        RestfulApiErrorHandler cbErrorHandle = null)
    {
        // Records a purchase of productId; number is always 1, so one call counts one unit.
        string url = ApiDefine.UrlAddCharge;
        Hashtable dic = new Hashtable();
        dic["token"] = (token == null ? string.Empty : token);
        dic.Add("productId", productId);
        dic.Add("number", 1);

        string data = MiniJsonExtensions.toJson(dic);
        this.CallPostApi(url, data, cb, cbErrorHandle);
    }

    /// <summary>
    /// Parses a JSON reply into a Hashtable and treats it as failed when its "error" field is a
    /// non-empty string.
    /// </summary>
    private Hashtable parseReturnData(string data)
    {
        Hashtable dic = MiniJsonExtensions.hashtableFromJson(data);

        // A missing "error" key reads as null and counts as success; a value that is not a string
        // would make the cast throw rather than reach the check.
        string retError = (string)dic["error"];
        if (retError == string.Empty || retError == null)
        {
            return dic;
        }
        else
        {
            // On failure the whole raw reply is logged and null is returned, so callers must check
            // for null before reading fields.
            errorHandler(data);
            return null;
        }
    }

    /// <summary>
    /// Only logs the message; it does not notify callers or stop anything.
    /// </summary>
    private void errorHandler(string err) {
        Debug.Log(err);
    }

    /******** Sign Style Data *********/

    public void GetSignInfo(string token, commonCallbackString cb, RestfulApiErrorHandler cbErrorHandle = null) {
        // Fetches sign-in data for the token's account.
        string url = ApiDefine.UrlGetSignInfo;

        string suffix = "?token=" + token;

        this.CallGetApi(url+suffix, cb, cbErrorHandle);
    }

    public void SignDays(string token, commonCallbackString cb, RestfulApiErrorHandler cbErrorHandle = null) { 
        
        // Posts a body holding only the token.
        string url = ApiDefine.UrlSignDays;

        Hashtable dic = new Hashtable();
        dic["token"] = (token == null ? string.Empty : token);

        string data = MiniJsonExtensions.toJson(dic);
        this.CallPostApi(url, data, cb, cbErrorHandle);
    }

    public void ResignInfo(string token, commonCallbackString cb, RestfulApiErrorHandler cbErrorHandle = null) { 
        // Posts a body holding only the token, to the UrlResignInfo endpoint.
        string url = ApiDefine.UrlResignInfo;

        Hashtable dic = new Hashtable();
        dic["token"] = (token == null ? string.Empty : token);

        string data = MiniJsonExtensions.toJson(dic);
        this.CallPostApi(url, data, cb, cbErrorHandle);
    }
}
