/*
 * Builds the full request addresses for a game client's web API by joining one shared base address
 * to fixed endpoint paths, and keeps them in public static string fields. The base starts as the
 * value of an environment variable, or as TestUrl when that variable is absent. Every endpoint
 * field is computed from the base when the class is first used. SetOfficialUrl and SetTestUrl
 * change the base and then call ResetUrl, which rebuilds each endpoint field from it; callers read
 * the fields directly when making requests. The MonoBehaviour at the end declares no members.
 */
using UnityEngine;

public class ApiDefine
{
	/// <summary>
	/// These bases are plain strings in static fields; TestUrl and OfficialUrl are the two that the
	/// setters below assign to url. The three index.php bases have no trailing slash, which is why
	/// every endpoint path below begins with one.
	/// </summary>
	public static string strIP = "http://203.0.113.3:8888/";
	public static string LocalUrl = "http://localhost:8888/wzlzserver/talvozo/index.php";
	public static string TestUrl = "http://203.0.113.2:443/talvozo/index.php";
	public static string OfficialUrl = "http://203.0.113.1/wzlzserver/talvozo/index.php";
	/// <summary>
	/// GetEnvironmentVariable returns null when the variable is not set, so ?? falls back to
	/// TestUrl; a variable that is set to any string, even an empty one, is used as is. A value
	/// ending in a slash would put a double slash into every endpoint, because the paths start with
	/// one. Static initializers run in the order written, so url must stay declared above every
	/// field that uses it. If it were moved below them, those fields would be built while url is
	/// still null and would hold only their path.
	/// </summary>
	public static string url = System.Environment.GetEnvironmentVariable("WUZILIANZHU_SERVER") ?? TestUrl; // the setting WUZILIANZHU_SERVER replaces the server

	/// <summary>
	/// Each endpoint is concatenated once, at type initialization, and stores a finished string
	/// rather than a reference to url. With a base ending in index.php, this gives
	/// index.php/ApiV3/account/login. Assigning url afterwards changes none of these fields until
	/// ResetUrl runs.
	/// </summary>
	public static string LoginUrl = url + "/ApiV3/account/login";
	/// <summary>
	/// Holds the bare base address with no path appended.
	/// </summary>
	public static string LoginUrlFake = url;
	public static string UrlBindingUrl = url + "/ApiV3/account/bindingSNS"; //绑定账号url
	public static string UrlSetCoverData = url + "/ApiV3/account/setCoverData";
    public static string UrlSetSkin = url + "/ApiV3/GameLogic/setSkin";//设置皮肤
	public static string UrlSearchAccountByName = url + "/api/account/searchAccountByUsername";//按名搜索account
	public static string UrlSearchAccountByBindingId = url + "/api/account/searchAccountByBindingId";//按绑定id搜索account
	public static string UrlSetAccontInfo = url + "/ApiV3/account/setAccountInfo"; //改变昵称

	public static string UrlSyncToServer = url + "/ApiV3/account/syncToServer"; //账号同步用

	public static string UrlSetGuildData = url + "/ApiV3/guild/setGuildData";
    public static string UrlGetGuildData = url + "/ApiV3/guild/getGuildData";
    /// <summary>
    /// The lowercase apiV3 prefix here, and in UrlSetStaminaFull, is sent exactly as written.
    /// ResetUrl repeats it with the same casing, so both places must change together.
    /// </summary>
    public static string UrlSetAchievement = url + "/apiV3/GameLogic/setAchievement";

    public static string UrlGetGameData = url + "/api/gameData/getGameData";
	public static string UrlGetFriendGameData = url + "/api/gameData/getFriendGameData";
    public static string UrlGetLastCollectTime = url + "/ApiV3/gameLogic/getPlayerLastCollectTime";
    public static string UrlGetAnnouncement = url + "/ApiV3/Announcement/getAnnouncement";
    
    public static string UrlSetPlayerStamina = url + "/ApiV3/GameLogic/setStamina";
    public static string UrlSetPlayerStaminaMax = url + "/api/gameData/setPlayerStaminaMax";
    
    public static string UrlBuyStamina = url + "/ApiV3/GameLogic/buyStamina";
    public static string UrlConsumeStamina = url + "/ApiV3/GameLogic/cosumeStamina";

    public static string UrlSetStaminaFull = url + "/apiV3/GameLogic/setStaminaFull";

    public static string UrlSetGold = url + "/ApiV3/GameLogic/setPlayerGold";
    public static string UrlSetPlayerGem = url + "/ApiV3/GameLogic/setPlayerGem";
    public static string UrlSetPlayerLevel = url + "/api/gameData/setPlayerLevel";
    public static string UrlSetPlayerExp = url + "/api/gameData/setPlayerExp";
    public static string UrlSetPlayerGameItem = url + "/ApiV3/gameLogic/setPlayerGameItem"; //玩家道具
    public static string UrlSetPlayerGameTools = url + "/api/gameData/setPlayerGameTools"; //玩家道具
    public static string UrlSetPlayerLastCollectTime = url + "/ApiV3/gameLogic/setPlayerLastCollectTime";
    public static string UrlSetPlayerLastStageId = url + "/ApiV3/gameLogic/setPlayerLastStageId";
    public static string UrlSetPlayerMapSize = url + "/api/gameData/setPlayerMapSize"; //玩家基地编辑框大小

    public static string UrlAddGameItem = url + "/api/gameData/addGameItemV2";
    public static string UrlConsumeGameItem = url + "/api/gameData/consumeGameItem";
    public static string UrlMinusGameItem = url + "/api/gameData/minusGameItem";
    public static string UrlSetPlayerBuildingData = url + "/api/gameData/setBuildingData";

    public static string UrlSetResearchLabItem = url + "/ApiV3/gameLogic/setLabItem";
    public static string UrlAddNewGameData = url + "/api/gameData/addNewGameData";
    public static string UrlResetNewGameData = url + "/ApiV3/gameLogic/resetGameData";

    public static string UrlAddCharge = url + "/api/Charge/addCharge";
    public static string UrlGetMailList = url + "/ApiV3/Mail/getMailList";
    public static string UrlUpdateMailStatus = url + "/ApiV3/Mail/updateMailStatus";
    public static string UrlSignDays = url + "/ApiV3/SignDays/signDays";
    public static string UrlGetSignInfo = url + "/ApiV3/SignDays/getSignInfo";
    public static string UrlResignInfo = url + "/ApiV3/SignDays/resignInfo";

    #region 好友系统
    /// <summary>
    /// The friend endpoints are also rebuilt in ResetUrl, though in a different order there. A
    /// field added here must be added there too, or it keeps pointing at the base chosen at
    /// startup.
    /// </summary>
    public static string UrlSendFriendRequest = url + "/ApiV3/friends/sendFriendRequest";//发送好友请求
    public static string UrlGetFriendRequestList = url + "/ApiV3/friends/getFriendRequestList";//获取好友请求列表
    public static string UrlApproveFriendRequest = url + "/ApiV3/friends/approveFriendRequest";//通过请求

    public static string UrlGetFriendList = url + "/ApiV3/friends/getFriendList";//获取好友列表
    public static string UrlGetMyFriendRequestList = url + "/ApiV3/friends/getMyFriendRequestList";//获取我申请的请求列表
    public static string UrlRemoveFriend = url + "/ApiV3/friends/removeFriend";//删除好友
    public static string UrlDeclineAddFriendRequest = url + "/ApiV3/friends/declineFriendRequest";//拒绝申请

    public static string UrlSendFriendStamina = url + "/ApiV3/friends/sendStamina";//赠送体力
    public static string UrlRecieveFriendStamina = url + "/ApiV3/Friends/receiveFriendStamina";//接收体力

    public static string UrlGetFriendMailList = url + "/ApiV3/friends/getFriendsMailList";//获取邮件

    public static string UrlSearchAccountById = url + "/ApiV3/account/searchAccountById";//按id搜索account

    public static string UrlGetRandomFriends = url + "/ApiV3/Friends/getRecommendFriends";
    public static string UrlSendMultiRequests = url + "/ApiV3/Friends/sendMultiRequests";
    public static string UrlApproveAllRequest = url + "/ApiV3/Friends/approveAllRequest";
    public static string UrlReceiveAllStamina = url + "/ApiV3/Friends/receiveAllStamina";
    #endregion


    public static string getBuildingDataByIdUrl = url + "/api/building/getBuildingDataById";
    public static string getBuildingDataByPlayerIdAndTypeUrl = url + "/api/building/getBuildingDataByPlayerIdAndType";

    /// <summary>
    /// Stage paths mix the api and ApiV3 prefixes field by field, and each string is used exactly
    /// as built. ResetUrl must give every field the same prefix it gets here.
    /// </summary>
    public static string UrlGetAllStageData = url + "/api/stage/getLocalStageData";
    public static string UrlAddNewStageData = url + "/ApiV3/stage/addNewStageData";
    public static string UrlUpdateStageData = url + "/ApiV3/stage/updateStageData";
    public static string UrlgetStageRank = url + "/ApiV3/stage/getStageRank";
    public static string UrlgetStageRankWithFriends = url + "/ApiV3/stage/getStageRankWithFriends";
    public static string UrlGetRank = url + "/ApiV3/stage/getRank";
    public static string UrlGetEndlessRank = url + "/ApiV3/stage/getEndlessStageRank";
    public static string UrlSetEndlessStageRecord = url + "/ApiV3/stage/setEndlessStageRecord";
    public static string UrlGetStageData = url + "/api/stage/getStageData";

    public static string UrlSetStageLog = url + "/ApiV3/stageLog/addNewStageLog";

    /// <summary>
    /// Written as a full absolute address instead of url plus a path, so neither the environment
    /// variable nor the two setters change where it points. ResetUrl assigns the same literal
    /// again.
    /// </summary>
    public static string UrlYiJiePaySyncUrl                  = "http://203.0.113.1/wzlzserver/talvozo/index.php/ApiV3/Charge/sdkValid";

	/// <summary>
	/// Assigns the base first and calls ResetUrl second; in the reverse order, the endpoints would
	/// be rebuilt from the previous base. It also replaces any base taken from the environment
	/// variable.
	/// </summary>
	public static void SetOfficialUrl() {
		url = OfficialUrl;
		ResetUrl();
	}

	/// <summary>
	/// Same two steps as SetOfficialUrl, with TestUrl as the base; calling it also discards a base
	/// given by the environment variable.
	/// </summary>
	public static void SetTestUrl() {
		url = TestUrl;
		ResetUrl();
	}

	/// <summary>
	/// Recomputes every endpoint field from the current value of url, repeating the initializers
	/// above path for path, so the two lists must stay identical whenever a path changes. It is
	/// public and can be called after url is assigned directly; until it runs, the fields still
	/// hold addresses built from the earlier base. Calling it twice with the same base yields the
	/// same strings.
	/// </summary>
	public static void ResetUrl() {
		LoginUrl = url + "/ApiV3/account/login";
		// Kept in step with the initializer so this field always equals the base itself after a
		// switch.
		LoginUrlFake = url;
		UrlBindingUrl = url + "/ApiV3/account/bindingSNS"; //绑定账号url
		UrlSetCoverData = url + "/ApiV3/account/setCoverData";
		UrlSetSkin = url + "/ApiV3/GameLogic/setSkin";//设置皮肤
		UrlSearchAccountByName = url + "/api/account/searchAccountByUsername";//按名搜索account
		UrlSearchAccountByBindingId = url + "/api/account/searchAccountByBindingId";//按绑定id搜索account
		UrlSetAccontInfo = url + "/ApiV3/account/setAccountInfo"; //改变昵称

		UrlSyncToServer = url + "/ApiV3/account/syncToServer"; //账号同步用

		UrlSetGuildData = url + "/ApiV3/guild/setGuildData";
		UrlGetGuildData = url + "/ApiV3/guild/getGuildData";
		UrlSetAchievement = url + "/apiV3/GameLogic/setAchievement";

		UrlGetGameData = url + "/api/gameData/getGameData";
		UrlGetFriendGameData = url + "/api/gameData/getFriendGameData";
		UrlGetLastCollectTime = url + "/ApiV3/gameLogic/getPlayerLastCollectTime";
		UrlGetAnnouncement = url + "/ApiV3/Announcement/getAnnouncement";
        
		UrlSetPlayerStamina = url + "/ApiV3/GameLogic/setStamina";
		UrlSetPlayerStaminaMax = url + "/api/gameData/setPlayerStaminaMax";
        
		UrlBuyStamina = url + "/ApiV3/GameLogic/buyStamina";
		UrlConsumeStamina = url + "/ApiV3/GameLogic/cosumeStamina";

		UrlSetStaminaFull = url + "/apiV3/GameLogic/setStaminaFull";

		UrlSetGold = url + "/ApiV3/GameLogic/setPlayerGold";
		UrlSetPlayerGem = url + "/ApiV3/GameLogic/setPlayerGem";
		UrlSetPlayerLevel = url + "/api/gameData/setPlayerLevel";
		UrlSetPlayerExp = url + "/api/gameData/setPlayerExp";
		UrlSetPlayerGameItem = url + "/ApiV3/gameLogic/setPlayerGameItem"; //玩家道具
		UrlSetPlayerGameTools = url + "/api/gameData/setPlayerGameTools"; //玩家道具
		UrlSetPlayerLastCollectTime = url + "/ApiV3/gameLogic/setPlayerLastCollectTime";
		UrlSetPlayerLastStageId = url + "/ApiV3/gameLogic/setPlayerLastStageId";
		UrlSetPlayerMapSize = url + "/api/gameData/setPlayerMapSize"; //玩家基地编辑框大小

		UrlAddGameItem = url + "/api/gameData/addGameItemV2";
		UrlConsumeGameItem = url + "/api/gameData/consumeGameItem";
		UrlMinusGameItem = url + "/api/gameData/minusGameItem";
		UrlSetPlayerBuildingData = url + "/api/gameData/setBuildingData";

		UrlSetResearchLabItem = url + "/ApiV3/gameLogic/setLabItem";
		UrlAddNewGameData = url + "/api/gameData/addNewGameData";
		UrlResetNewGameData = url + "/ApiV3/gameLogic/resetGameData";

		UrlAddCharge = url + "/api/Charge/addCharge";
		UrlSendFriendRequest = url + "/ApiV3/friends/sendFriendRequest";//发送好友请求
		UrlGetFriendRequestList = url + "/ApiV3/friends/getFriendRequestList";//获取好友请求列表
		UrlApproveFriendRequest = url + "/ApiV3/friends/approveFriendRequest";//通过请求
		
		UrlGetFriendList = url + "/ApiV3/friends/getFriendList";//获取好友列表
		UrlGetMyFriendRequestList = url + "/ApiV3/friends/getMyFriendRequestList";//获取我申请的请求列表
		UrlRemoveFriend = url + "/ApiV3/friends/removeFriend";//删除好友
		UrlDeclineAddFriendRequest = url + "/ApiV3/friends/declineFriendRequest";//拒绝申请
		
		UrlSendFriendStamina = url + "/ApiV3/friends/sendStamina";//赠送体力
		UrlRecieveFriendStamina = url + "/ApiV3/Friends/receiveFriendStamina";//接收体力
		
		UrlGetFriendMailList = url + "/ApiV3/friends/getFriendsMailList";//获取邮件
		
		UrlSearchAccountById = url + "/ApiV3/account/searchAccountById";//按id搜索account

		UrlGetMailList = url + "/ApiV3/Mail/getMailList";
		UrlUpdateMailStatus = url + "/ApiV3/Mail/updateMailStatus";
		UrlSignDays = url + "/ApiV3/SignDays/signDays";
		UrlGetSignInfo = url + "/ApiV3/SignDays/getSignInfo";
		UrlResignInfo = url + "/ApiV3/SignDays/resignInfo";

		getBuildingDataByIdUrl = url + "/api/building/getBuildingDataById";
		getBuildingDataByPlayerIdAndTypeUrl = url + "/api/building/getBuildingDataByPlayerIdAndType";

		UrlGetAllStageData = url + "/api/stage/getLocalStageData";
		UrlAddNewStageData = url + "/ApiV3/stage/addNewStageData";
		UrlUpdateStageData = url + "/ApiV3/stage/updateStageData";
		UrlgetStageRank = url + "/ApiV3/stage/getStageRank";
		UrlgetStageRankWithFriends = url + "/ApiV3/stage/getStageRankWithFriends";
		UrlGetRank = url + "/ApiV3/stage/getRank";
		UrlGetEndlessRank = url + "/ApiV3/stage/getEndlessStageRank";
		UrlSetEndlessStageRecord = url + "/ApiV3/stage/setEndlessStageRecord";
		UrlGetStageData = url + "/api/stage/getStageData";

		UrlSetStageLog = url + "/ApiV3/stageLog/addNewStageLog";
		// Reassigns the fixed absolute address rather than one derived from url, so switching
		// servers leaves this field unchanged.
		UrlYiJiePaySyncUrl = "http://203.0.113.1/wzlzserver/talvozo/index.php/ApiV3/Charge/sdkValid";
		// These four friend endpoints are assigned last here but sit inside the friend region
		// above; matching fields by name, not by position, is how the two lists are checked
		// against each other.
		UrlGetRandomFriends = url + "/ApiV3/Friends/getRecommendFriends";
		UrlSendMultiRequests = url + "/ApiV3/Friends/sendMultiRequests";
		UrlApproveAllRequest = url + "/ApiV3/Friends/approveAllRequest";
		UrlReceiveAllStamina = url + "/ApiV3/Friends/receiveAllStamina";
	}
}


/// <summary>
/// A Unity component with no fields or methods of its own; attached to a GameObject it behaves as a
/// bare MonoBehaviour and does not reference ApiDefine.
/// </summary>
public class WHRestfulApiManager : MonoBehaviour
{
    
}
