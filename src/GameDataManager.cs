/*
 * Holds the player's game state as one shared object and sends every change either only to the
 * data on this device or, when the storage type is Server, to the game server as well. Startup
 * picks a path from the storage type saved in PlayerPrefs: a server login (a Weibo account chain
 * or a guest login keyed by the device), a local load followed by an upload whose result sets the
 * next storage type, or a local load only. Each path that succeeds sets IsInitial and calls the
 * init callback. Setters change AccountData or PlayerInfoData first, fire their change event, then
 * either send to the server with the caller's callback or call that callback at once with null.
 * While a guide is running, gold, gem, stamina, exp and level are read from and written to the
 * guide's temporary data instead, which SaveTemporaryPlayerData can write back into the account.
 */
using UnityEngine;
using System.Collections;
using System.Collections.Generic;

using WuZiLianZhu;
using NorvaLin;
public class GameDataManager
{
	#region Singleton
    /// <summary>
    /// Created on the first Instance call, with no locking, so that first call should come from one
    /// thread. The constructor is public, so an instance built with new is not the shared one.
    /// </summary>
    public static GameDataManager mInst = null; 
	public GameDataManager()
	{
		IsInitial = false;
	}
    public static GameDataManager Instance()
    {
        if (mInst == null)
        {
            mInst= new GameDataManager();
        }
        return mInst;
    }
    #endregion
    
    
    #region Data Type
    // account data stuffs
    private AccountData _accountData;
    /// <summary>
    /// These properties return whatever the last init stored and are null before that; unlike
    /// GetAccountData they never load on demand.
    /// </summary>
    public AccountData AccountData
    {
    	get { return _accountData; }
    }

	private OptionData _optionData = null;
    public OptionData OptionData
    {
    	get { return _optionData; }
    }

	private PlayerInfoData _playerInfoData = null;
    public PlayerInfoData PlayerInfoData
    {
    	get { return _playerInfoData; }
    }

	private SocialData _socialData = null;
    public SocialData SocialData
    {
    	get { return _socialData; }
    }

    // The stage the player chose on the map, which the game scene plays.
    public int SelectedStage { get; set; }
    public TALVOZOStageDifficulty SelectedStageDifficult { get; set; }
    // The rewards of the stage just won, for the map to credit when it comes back; null when none.
    public StageRewardConfig ToGetStageReward { get; set; }
    
   

    // account data stuffs End
    #endregion
    
    #region Init Function
	public bool IsInitial;

    /// <summary>
    /// Set by Init and switched to SinaWeibo when a Weibo login or binding login succeeds;
    /// IsWeiboLogin reads it, and initData copies it into the main UserInfo.
    /// </summary>
    private SNSPlatform _SNSplatform;
    /// <summary>
    /// Decides for every write whether the server is told. Most setters send only for Server; Reset
    /// and GetAnnouncement also accept ForceServer.
    /// </summary>
    private DataStorageType _dataStorageType;
    

    /// <summary>
    /// Stored by Init(platform, cb) and called when a startup path finishes; InitFromLocal calls it
    /// whenever one was stored earlier, whichever method led there.
    /// </summary>
    private System.Action _cbInitDone;
    /// <summary>
    /// Weibo details from the last account-info answer, kept because the later friend-list and
    /// login callbacks need them.
    /// </summary>
    private string _weiboName;
    private string _weiboId;
    private string _weiboAvatar;
    /// <summary>
    /// Binding callbacks, kept until the binding chain ends; a new BindingWeibo call replaces those
    /// of one still running.
    /// </summary>
    private NorvaLin.TTPTools.commonCallback _cbBindingWeiboSuccess;
    private WeiboBingdingDataChooseDelegate _cbBindingWeiboDataChoose;

    public delegate void WeiboBingdingDataChooseDelegate(BindingSNSResult result);
    /// <summary>
    /// Startup entry. The saved storage type picks the path: Server logs in through the platform,
    /// Local loads device data and then uploads it, ForceLocal only loads. An unknown value only
    /// logs an error, so cb is never called.
    /// </summary>
    public void Init(SNSPlatform platform, System.Action cb)
    {
    	_SNSplatform = platform;
    	_cbInitDone = cb;

    	// The int is cast straight to the enum, so a saved value outside the enum reaches the
    	// error branch below. Without a saved value the default from TALVOZODefine applies.
    	int iDataStorageType = PlayerPrefs.GetInt( TALVOZODefine.KeyLastDataType , TALVOZODefine.DefaultLastDataType); 
    	_dataStorageType = (DataStorageType)iDataStorageType; 

    	if( _dataStorageType == DataStorageType.Server )
    	{
    		InitFromServer();
    	}
    	else if( _dataStorageType == DataStorageType.Local)
    	{
    		InitFromLocal();
    		// The local load must come first so the upload has player data to read; the upload's
    		// answer then decides whether the next session starts as Server or stays Local.
    		synchronizeDataToServer();
    	}
    	else if(_dataStorageType == DataStorageType.ForceLocal )
    	{
    		InitFromLocal();
    	}
    	else
    	{
    		Debug.LogError("Unknown Data Storage Type: " + iDataStorageType);
    	}
    }
    
    // The login screen's start: the account on this device and the options.
    public void Init()
    {
    	// Unlike InitFromLocal it sets no IsInitial, calls no init callback and leaves
    	// PlayerInfoData as it was.
    	_accountData = (new AccountData()).InitFromPlayerPrefs();
    	_socialData = new SocialData();
    	InitOptionData();
    }

    // Before a login: the game data on this device, and the storage the last session chose.
    public void InitGamedata()
    {
    	// The storage type is only read here, not acted on, so no server login or upload follows.
    	_dataStorageType = (DataStorageType)PlayerPrefs.GetInt( TALVOZODefine.KeyLastDataType , TALVOZODefine.DefaultLastDataType);
    	InitFromLocal();
    }
    
    /// <summary>
    /// Set true by InitFromLocal when no player info is saved, and taken from the server's new-user
    /// flag in initData; a later local load that finds data does not set it back to false.
    /// </summary>
    bool _isFirstTimeLogin = false;
    public void InitOptionData()
    {
    	_optionData = (new OptionData()).InitFromPlayerPrefs();
    }
    public void InitFromLocal()
    {
    	//check if data exist
    	string infoData = PlayerPrefs.GetString(TALVOZODefine.KeyPlayerInfoData , string.Empty );

    	// A missing key and a saved empty string both count as a first login.
    	if( string.IsNullOrEmpty(infoData))
    	{
    		_isFirstTimeLogin = true;
    	}
    	
    	_accountData	= (new AccountData()).InitFromPlayerPrefs();
    	_playerInfoData = (new PlayerInfoData()).InitFromPlayerPrefs();

    	// IsInitial is set before the callback, so code run inside the callback sees the data as
    	// ready.
    	IsInitial = true;
    	if( _cbInitDone != null)
    	{
    		_cbInitDone();
    	}
    }
    /// <summary>
    /// Sends the whole local state; the answer goes to cbSyncToServer, which records the resulting
    /// storage type.
    /// </summary>
    private void synchronizeDataToServer()
    {
    	TALVOZOServer.SharedServer().SyncToServer( GetSyncToServerData() , cbSyncToServer);
    }
    /// <summary>
    /// Serializes the main player's profile and the whole account into one JSON object. Both
    /// _playerInfoData and _accountData must already be loaded, as they are after InitFromLocal.
    /// </summary>
    public string GetSyncToServerData()
    {
    	Hashtable ht = new Hashtable();
    	ht.Add( "id" , _playerInfoData.GetMainPlayerInfo().Id);
    	ht.Add( "username" , _playerInfoData.GetMainPlayerInfo().Name);
    	ht.Add( "avatar" , _playerInfoData.GetMainPlayerInfo().AvatarData);
    	ht.Add( "avatarType" , System.Convert.ToInt32( _playerInfoData.GetMainPlayerInfo().AvatarType ));

    	// The guide stage and the done-guide string travel under the keys guildId and inGuild, the
    	// same fields initData reads back from a login result as GuildId and InGuild.
    	ht.Add( "guildId" , _accountData.GetGuideStage());
    	ht.Add( "inGuild" , _accountData.GetDoneGuideStr());
    	ht.Add( "allGameData" , string.Empty);
    	ht.Add( "gold" , _accountData.GetGold());
    	ht.Add( "gem" , _accountData.GetGem());
    	ht.Add( "level" , _accountData.GetLevel());
    	ht.Add( "exp" , _accountData.GetExp());

    	// The map size sent is the PlayerMapDefine constant, not a value read from the saved map.
    	ht.Add( "mapSize" , PlayerMapDefine.MAP_SIZE);
    	ht.Add( "lastCollectTime" , _accountData.GetLastCollectTime());
    	ht.Add( "stageId" , _accountData.GetLastStageId());
    	ht.Add( "stamina" , _accountData.GetStamina());
    	ht.Add( "staminaMax" , _accountData.GetMaxStamina());
    	ht.Add( "gameItem" , _accountData.gameItemToJsonString());
    	ht.Add( "gameTool" , _accountData.GetGameToolsToJson());
    	ht.Add( "building" , _accountData.GetPlayerMapJsonString() );
    	ht.Add( "researchLabItem" , _accountData.ResearchItemToJsonString() );
    	ht.Add( "stageRecord" , _accountData.stageDataToJson() );

    	string jsonStr = ht.toJson();
    	return jsonStr;
    }
    /// <summary>
    /// Success makes Server the active and saved storage type, so later setters send their changes;
    /// failure saves Local, so the next Init loads locally and tries the upload again.
    /// </summary>
    private void cbSyncToServer( IRestfulResult data)
    {
    	if(data.IsSuccess)
    	{
    		_dataStorageType = DataStorageType.Server;
    		PlayerPrefs.SetInt( TALVOZODefine.KeyLastDataType , (int)_dataStorageType);
    	}
    	else
    	{
    		_dataStorageType = DataStorageType.Local;
    		PlayerPrefs.SetInt( TALVOZODefine.KeyLastDataType , (int)_dataStorageType);
    	}
    	if( _cbInitDone != null && !IsInitial)
    	{
    		_cbInitDone();
    	}
    }
    /// <summary>
    /// Chooses the login by the platform given to Init: Weibo runs the Weibo account chain, WeChat
    /// logs in as a guest, and any other platform does nothing, so IsInitial stays false and the
    /// init callback is not called.
    /// </summary>
    public void InitFromServer()
    {
    	switch( _SNSplatform)
    	{
    	case SNSPlatform.SinaWeibo:
    		InitFromServerWeibo();
    		break;
    	case SNSPlatform.Wechat:
    		// The guest account uses this device's unique identifier as its id and the device name
    		// as its name, and the same two values are passed again as the device fields.
    		string accountID = SystemInfo.deviceUniqueIdentifier;
    		string accountName = SystemInfo.deviceName;
    		int accountType = 0; // Guest Type
    		string avatarData = string.Empty;
    		List<string> friendsIds = null; // Guest type no friends
    		TALVOZOServer.SharedServer().LoginToTALVOZOServer(_SNSplatform, accountID , accountName ,accountType, avatarData, friendsIds , SystemInfo.deviceUniqueIdentifier , SystemInfo.deviceName , cbServerLoginDone , initFromServerErrorHandler);
    		break;
    	default:
    		break;
    	}
    	
    }
    
    #endregion
    
    #region Initialize From Server
    /// <summary>
    /// Common end of every startup server login, guest or Weibo. On failure the error dialog is
    /// handed switchInitFromLocal, which drops to device data and Local storage, and
    /// InitFromServer, which runs the whole login again.
    /// </summary>
    private void cbServerLoginDone( LoginToTALVOZOServerResult data )
    {
    	if(data.IsSuccess)
    	{
    		initData( data);
	    	IsInitial = true;
	    	if( _cbInitDone != null)
	    	{
	    		_cbInitDone();
	    	}
    	}
    	else
    	{
    		// The login result carries only a message, so the error type is fixed to
    		// InternalError.
    		TALVOZORestfulApiErrorType errorType= TALVOZORestfulApiErrorType.InternalError;
    		string errorStr = data.strErr;
    		NetWorkErrorHandler.SharedInstance().ShowDialog(errorType , errorStr , 
    			switchInitFromLocal , InitFromServer );
    	}
    }
    /// <summary>
    /// Failures reported by the server layer for startup and binding requests end here; the code,
    /// url, retry callback and HTTP type are ignored and the same two callbacks as a failed login
    /// are offered.
    /// </summary>
    private void initFromServerErrorHandler( TALVOZORestfulApiErrorType errorType , int code, string url , string error, NorvaLin.TTPTools.commonCallbackString cb, HTTPType httpType )
    {
    	NetWorkErrorHandler.SharedInstance().ShowDialog(errorType , error , 
    			switchInitFromLocal , InitFromServer );
    }
    /// <summary>
    /// Local is saved before the load, so the next Init also starts from device data and then tries
    /// the upload.
    /// </summary>
    private void switchInitFromLocal()
    {
    	_dataStorageType = DataStorageType.Local;
    	PlayerPrefs.SetInt( TALVOZODefine.KeyLastDataType , (int)_dataStorageType);
    	InitFromLocal();
    }
    
    #endregion
    
    #region function
    /// <summary>
    /// Clears the in-memory account and player info first, so both must be loaded. Server or
    /// ForceServer then resets the server copy and cb gets the server's answer; Local or ForceLocal
    /// answers cb with null; any other storage type leaves cb uncalled.
    /// </summary>
    public void Reset( RestfulDelegate<IRestfulResult> cb = null)
    {
    	_accountData.ResetAccountData();
    	_playerInfoData.Reset();

    	if( _dataStorageType == DataStorageType.Server || _dataStorageType == DataStorageType.ForceServer )
    	{
    		TALVOZOServer.SharedServer().ResetGameData(cb);
    	}
    	else if( _dataStorageType == DataStorageType.Local || _dataStorageType == DataStorageType.ForceLocal )
    	{
    		if( cb != null)
    		{
    			cb(null);
    		}
    	}
    }
    #endregion
    #region SNS Init Function
    // Connect Api
    public void InitFromServerWeibo()
    {
    	// Starts the Weibo chain at the account-info request; success flows through
    	// cbWeiboUserInfoDone, cbFriendListDone and cbServerLoginDone, and every failure logs and
    	// shows the fallback dialog.
    	WeiboWrapper.Instance().AccountInfo(cbWeiboUserInfoDone);
    }
    private void cbWeiboInitDone()
    {
    	WeiboWrapper.Instance().Login( cbWeiboAuthDone);
    }
    private void cbWeiboAuthDone(ISNSResult result)
    {
    	if( result.IsSuccess)
    	{
    		WeiboWrapper.Instance().AccountInfo(cbWeiboUserInfoDone);
    	}
    	else
    	{
    		weiboLoginError( result.strErr);
    		NetWorkErrorHandler.SharedInstance().ShowDialog(TALVOZORestfulApiErrorType.InternalError , result.strErr , 
    			switchInitFromLocal , InitFromServer );
    	}
    }
    private void cbWeiboUserInfoDone(ISNSAccountInfo result)
    {
    	if( result.IsSuccess)
    	{
    		// The details are kept in fields because the friend-list callback needs them both to
    		// log in and to save them.
    		_weiboId = result.Id;
    		_weiboName = result.Name;
    		_weiboAvatar = result.AvatarUrl;

    		WeiboWrapper.Instance().FriendList( cbFriendListDone );
    	}
    	else
    	{
    		weiboLoginError( result.strErr);
    		NetWorkErrorHandler.SharedInstance().ShowDialog(TALVOZORestfulApiErrorType.InternalError , result.strErr , 
    			switchInitFromLocal , InitFromServer );
    	}
    }
    private void cbFriendListDone(ISNSFriends result)
    {
    	if(result.IsSuccess)
    	{
    		// Only a successful friend list marks the platform as Weibo. The Weibo details are
    		// saved to PlayerPrefs before the server login, so they stay saved even if that login
    		// fails.
    		_SNSplatform = SNSPlatform.SinaWeibo;
    		string accountID = _weiboId;
			string accountName = _weiboName;
			string avatarData = _weiboAvatar;
			List<string> friendsIds = result.lstFriendsId;
			SaveWeiboInfo( _weiboId , _weiboName , _weiboAvatar);
			int accountType = 1; // Weibo Type

			// Account type 1 is sent for Weibo where the guest path sends 0; the answer returns to
			// cbServerLoginDone like the guest login.
			TALVOZOServer.SharedServer().LoginToTALVOZOServer(_SNSplatform, accountID , accountName ,accountType, avatarData, friendsIds , SystemInfo.deviceUniqueIdentifier , SystemInfo.deviceName , cbServerLoginDone , initFromServerErrorHandler );
    	}
    	else
    	{
    		weiboLoginError( result.strErr);
    		NetWorkErrorHandler.SharedInstance().ShowDialog(TALVOZORestfulApiErrorType.InternalError , result.strErr , 
    			switchInitFromLocal , InitFromServer );
    	}
    }
    private void weiboLoginError( string strErr)
    {
    	Debug.LogError("Weibo Loing Error: " +strErr);
    }

    /// <summary>
    /// True after a Weibo login chain reached its friend list or a binding login succeeded, and
    /// also when Init was given SinaWeibo as its platform.
    /// </summary>
    public bool IsWeiboLogin()
    {
    	if(_SNSplatform == SNSPlatform.SinaWeibo)
    		return true;
    	else
    		return false;
    }

    /// <summary>
    /// Links a Weibo account to the current player. cbSuccess runs after the binding's server login
    /// succeeds, and cbDataChoose when the server answers the binding with code 2.
    /// </summary>
    public void BindingWeibo( NorvaLin.TTPTools.commonCallback cbSuccess , WeiboBingdingDataChooseDelegate cbDataChoose)
    {
    	_cbBindingWeiboSuccess = cbSuccess;
    	_cbBindingWeiboDataChoose = cbDataChoose;
    	WeiboWrapper.Instance().AccountInfo(cbWeiboUserInfoForBindingDone);
    }
    /// <summary>
    /// Unlike the startup chain, a failed account-info answer here is only logged: no dialog is
    /// shown and neither binding callback runs.
    /// </summary>
    private void cbWeiboUserInfoForBindingDone(ISNSAccountInfo result)
    {
    	if( result.IsSuccess)
    	{
    		// The binding request sends account type 1, and its request failures go to the startup
    		// error handler, so they show the same fallback dialog.
    		_weiboId = result.Id;
    		_weiboName = result.Name;
    		_weiboAvatar = result.AvatarUrl;

    		// from server
    		TALVOZOServer.SharedServer().BindingSNS( SNSPlatform.SinaWeibo, _weiboId , _weiboName, 1, /*device type weibo*/ _weiboAvatar ,  bindingSNSDone,  initFromServerErrorHandler );
    	}
    	else
    	{
    		weiboLoginError( result.strErr);
    	}
    }
    private void bindingSNSDone(BindingSNSResult result)
    {
    	// Code 1 goes on to a friend list and a fresh server login; code 2 hands the whole result
    	// to the data-choose callback for the caller to decide; any other code is only logged.
    	if( result.Code == 1)
    	{
    		WeiboWrapper.Instance().FriendList( cbFriendListForWeiboBindingDone );
    	}
    	else if( result.Code == 2)
    	{
    		if( _cbBindingWeiboDataChoose != null)
    		{
    			_cbBindingWeiboDataChoose(result);
    		}
    		else
    		{
    			Debug.LogError("_cbBindingWeiboDataChoose Should Not be NULL");
    		}
    		
    	}
    	else
    	{
    		weiboLoginError( result.strErr);
    	}
    }
    /// <summary>
    /// Follows cbFriendListDone but uses a local platform value, so _SNSplatform changes only once
    /// the login below succeeds; a failed friend list is only logged.
    /// </summary>
    private void cbFriendListForWeiboBindingDone(ISNSFriends result)
    {
    	if(result.IsSuccess)
    	{
    		SNSPlatform platform = SNSPlatform.SinaWeibo;
    		string accountID = _weiboId;
			string accountName = _weiboName;
			string avatarData = _weiboAvatar;
			List<string> friendsIds = result.lstFriendsId;
			SaveWeiboInfo( _weiboId , _weiboName , _weiboAvatar);
			int accountType = 1; // Weibo Type

			TALVOZOServer.SharedServer().LoginToTALVOZOServer(platform, accountID , accountName ,accountType, avatarData, friendsIds , SystemInfo.deviceUniqueIdentifier , SystemInfo.deviceName , cbServerLoginForWeiboBindingDoneDone , initFromServerErrorHandler );
    	}
    	else
    	{
    		weiboLoginError( result.strErr);
    	}
    }
    /// <summary>
    /// A successful login replaces all in-memory data with the server's and calls the binding
    /// success callback, not the init callback. A failed one shows the startup fallback dialog,
    /// whose local choice reloads device data.
    /// </summary>
    private void cbServerLoginForWeiboBindingDoneDone( LoginToTALVOZOServerResult data )
    {
    	if(data.IsSuccess)
    	{
    		_SNSplatform = SNSPlatform.SinaWeibo;
    		initData( data);
	    	IsInitial = true;
	    	if( _cbBindingWeiboSuccess != null)
	    	{
	    		_cbBindingWeiboSuccess();
	    	}
    	}
    	else
    	{
    		TALVOZORestfulApiErrorType errorType= TALVOZORestfulApiErrorType.InternalError;
    		string errorStr = data.strErr;
    		NetWorkErrorHandler.SharedInstance().ShowDialog(errorType , errorStr , 
    			switchInitFromLocal , InitFromServer );
    	}
    }
    /// <summary>
    /// These return the Weibo details held in memory from this session's last account-info answer,
    /// null before one arrives, even when PlayerPrefs holds saved ones.
    /// </summary>
    public string GetBindingWeiboId()
    {
    	return _weiboId;
    }
    public string GetBindingWeiboName()
    {
    	return _weiboName;
    }
    public string GetBindingWeiboAvatarData()
    {
    	return _weiboAvatar;
    }


    /// <summary>
    /// Builds fresh AccountData and PlayerInfoData from a login result, dropping whatever was
    /// loaded before. The main UserInfo takes its platform from _SNSplatform, so that field must be
    /// set first when it should change, as the binding login does.
    /// </summary>
    private void initData( LoginToTALVOZOServerResult data )
    {
    	_accountData = new AccountData();
    	_accountData.Init( data.Level , data.Exp , 
    	                  data.Gold, data.Gem, 
    	                  data.Stamina, data.StaminaMax ,
    	                  data.LastCollectTime , 
    	                  data.GameItem , data.GameTool , data.StageRecord , 
    	                  data.PlayerMap , 
    	                  data.ResearchLabItem,
    	                  data.GuildId,
    	                  data.InGuild
    	                 );

    	UserInfo userInfo = new UserInfo();
    	userInfo.Id = data.UserId;
    	userInfo.Name = data.UserName;
    	userInfo.AvatarType = (AvatarType)data.AvatarType;
    	userInfo.AvatarData = data.AvatarData;
    	// LastStageId and Level are cast to int for UserInfo.
    	userInfo.LastStageId = (int)data.LastStageId;
    	userInfo.Level = (int)(data.Level);
    	userInfo.Platform = _SNSplatform;

    	_playerInfoData = new PlayerInfoData();
    	_playerInfoData.Init(userInfo , data.LstFriends);

    	// The server's new-user flag overrides any first-login state left by a local load.
    	_isFirstTimeLogin = data.IsNewUser;
    }

    // A login's game data becomes the data on this device.
    public void SetDataByLoginResult( LoginToTALVOZOServerResult data )
    {
    	initData( data);
    	// initData's AccountData.Init call takes none of these, so the user id, last stage id and
    	// the star, rainbow and wing totals are applied afterwards.
    	_accountData.SetUserId( data.UserId );
    	_accountData.SetLastStageId( (int)data.LastStageId );
    	_accountData.UpdateStageData( data.Star , data.Rainbow , data.Wing );
    	// The current skin is applied only when AccountData has a user info. Unlike the startup
    	// paths, no callback is called here.
    	UserInfo user = _accountData.GetUserInfo();
    	if( user != null )
    	{
    		user.CrtSkin = data.CrtSkin;
    		_accountData.SetUserInfo( user );
    	}
    	IsInitial = true;
    }
    #endregion
    
    #region SaveData Function

    #endregion
    
    #region Rank List Request API
    public List<RankInfo> GetFriendsRankList( )
    {
    	List<RankInfo> lstRank= new List<RankInfo>();

    	// Each entry gets CountryRank 100 + i after it is added, i running 0 to 18; the player's
    	// own entry follows without a rank, 20 entries in all.
    	for(int i = 0 ; i < 19 ; i++ )
    	{
    		RankInfo rankInfo = createRankUserInfo();
    		lstRank.Add(rankInfo);
    		rankInfo.CountryRank = 100 +i ;
    	}

    	lstRank.Add(createMyRankUserInfo());

    	return lstRank;
    }
    /// <summary>
    /// Always returns an empty list.
    /// </summary>
    public List<RankInfo> GetProvinceRankList( )
    {
    	List<RankInfo> lstRank= new List<RankInfo>();

    	return lstRank;
    }
    /// <summary>
    /// Built like GetFriendsRankList, with 30 entries given ranks 1 + i, then the player's entry,
    /// 31 in all.
    /// </summary>
    public List<RankInfo> GetCountryRankList( )
    {
    	List<RankInfo> lstRank= new List<RankInfo>();

    	for(int i = 0 ; i < 30 ; i++ )
    	{
    		RankInfo rankInfo = createRankUserInfo();
    		lstRank.Add(rankInfo);
    		rankInfo.CountryRank = 1 +i ;
    	}

    	lstRank.Add(createMyRankUserInfo());

    	return lstRank;
    }
    private RankInfo createRankUserInfo()
    {
    	RankInfo ranInfo = new RankInfo();
    	UserInfo userInfo = new UserInfo();
    	userInfo.Name = "Name" + Random.Range(10000,90000);
    	userInfo.AvatarData = "http://img.example/avatar/sample.jpg";
    	
    	// Random.Range on ints leaves out its maximum and returns the minimum when both are equal,
    	// so stars fall in 1 to 119, and each lower count is below the one above it unless that
    	// one is 1: 1 star gives 1 rainbow and 1 wing.
    	userInfo.StarCount = Random.Range(1,120);
    	userInfo.RainbowCount = Random.Range(1,userInfo.StarCount);
    	userInfo.WingCount = Random.Range(1,userInfo.RainbowCount);
    	ranInfo.UserInfo = userInfo;
    	return ranInfo;
    }
    private RankInfo createMyRankUserInfo()
    {
    	RankInfo ranInfo = new RankInfo();
    	UserInfo userInfo = new UserInfo();
    	// userInfo use My
    	userInfo.Id = GetUserInfo().Id;
    	userInfo.Name = "你的名字" +Random.Range(1000,9000);
    	userInfo.AvatarData = "http://img.example/avatar/sample.jpg";
    	
    	// fake for test data
    	userInfo.StarCount = Random.Range(1,120);
    	userInfo.RainbowCount = Random.Range(1,userInfo.StarCount);
    	userInfo.WingCount = Random.Range(1,userInfo.RainbowCount);
    	ranInfo.UserInfo = userInfo;
    	return ranInfo;
    }

    #endregion
    
    #region Public Data API
    
    /// <summary>
    /// Unlike the AccountData property, this loads the account from PlayerPrefs the first time it
    /// is asked.
    /// </summary>
    public AccountData GetAccountData()
    {	
    	if( _accountData == null)
    	{
    		_accountData = ( new AccountData() ).InitFromPlayerPrefs();
    	}
    	return _accountData;
    }
    #region Gold
    /// <summary>
    /// Private, so subscribing goes through the add and remove methods; listeners get no arguments
    /// and call GetGold for the new value.
    /// </summary>
    private System.Action OnGoldChange;
    public void AddGoldChangeDelegate(System.Action func)
    {
        OnGoldChange+=func;
    }
    public void RemoveGoldChangeDelegate(System.Action func)
    {
        OnGoldChange-=func;
    }
    public void AddGold(uint amount,RestfulDelegate<IRestfulResult> cb = null)
    {
        // Reads through GetGold, so during a guide the sum builds on the guide's gold. The sum is
        // uint arithmetic and, in the default unchecked context, wraps past uint.MaxValue.
        uint oldGold=GetGold();
        uint newGold=oldGold+amount;
        SetGold(newGold,cb);

        // for Achievement
        AchievementManager.SharedGameAchievementManager().AddGoldProgress((int)amount);
        GameDataManager.Instance().SaveAchievementsData();
    }
    public void ConsumeGold(uint amount,RestfulDelegate<IRestfulResult> cb = null)
    {
        uint oldGold=GetGold();
        // Spending more than is held only logs an error: gold stays as it was and cb is never
        // called.
        if(oldGold>=amount)
        {
            uint newGold=oldGold-amount;
            SetGold(newGold,cb);
        }
        else
        {
            Debug.LogError("Cant consume money, current: "+oldGold+", consume: "+amount);
        }
    }
    /// <summary>
    /// Holds the callback of the latest SetGold call; the local branches call this field, while the
    /// server branch passes cb directly.
    /// </summary>
    RestfulDelegate<IRestfulResult> cbSetGold = null;
    
    /// <summary>
    /// The account or guide copy changes first, then listeners fire, then the server is told, so
    /// listeners see the new value before the server has answered.
    /// </summary>
    public void SetGold(uint gold,RestfulDelegate<IRestfulResult> cb = null)
    {
        cbSetGold = cb;

        GuideManager guideMng = GuideManager.SharedGuideManager();
        // Guide mode needs a running guide that is not closed and has temporary data. Then only
        // the temporary gold changes; the account and the server are left alone.
        if(guideMng.HasGuideRunning() && !guideMng._isCloseguide && guideMng._temporaryrData != null)
        {
            guideMng._temporaryrData.gold=(int)gold;
            
            if(OnGoldChange!=null)
            {
                OnGoldChange();
            }
            if( cbSetGold!= null)
	    		cbSetGold(null);

            return;
        }
 
        _accountData.SetGold( gold);

        if(OnGoldChange!=null)
        {
            OnGoldChange();
        }
        // Only Server storage sends; Local, ForceLocal and ForceServer all answer cb at once with
        // null.
        if( _dataStorageType == DataStorageType.Server)
        {
        	TALVOZOServer.SharedServer().SetGold( gold , cb);
        }
        else
        {
        	if( cbSetGold!= null)
	    		cbSetGold(null);
        }
       
    }
    

    /// <summary>
    /// Uses the same guide test as SetGold, so reads see the guide's gold exactly while writes go
    /// there; the int is cast to uint, so a negative guide value reads as a very large amount.
    /// </summary>
    public uint GetGold()
    {
        GuideManager guideMng = GuideManager.SharedGuideManager();
     
        if(guideMng.HasGuideRunning()&& !guideMng._isCloseguide && guideMng._temporaryrData != null)
        {
            return (uint)guideMng._temporaryrData.gold;
    
        }  
        return _accountData.GetGold();
    }
    #endregion

    #region Gem
    /// <summary>
    /// Public, so code may also assign it directly; the add and remove methods combine handlers.
    /// </summary>
    public System.Action OnGemChange;
    public void AddGemChangeDelegate(System.Action func)
    {
        OnGemChange += func;
    }
    public void RemoveGemChangeDelegate(System.Action func)
    {
        OnGemChange -= func;
    }
    /// <summary>
    /// Same flow as AddGold, with no achievement progress.
    /// </summary>
    public void AddGem(uint amount,RestfulDelegate<IRestfulResult> cb = null)
    {
        uint oldGem = GetGem();
        uint newGem= oldGem + amount;
        SetGem( newGem , cb);
    }
    /// <summary>
    /// Spending more than is held only logs an error; gem stays as it was and cb is never called.
    /// </summary>
    public void ConsumeGem(uint amount,RestfulDelegate<IRestfulResult> cb = null)
    {
        uint oldGem = GetGem();
        if(oldGem >= amount)
        {
            uint newGem= oldGem - amount;
            SetGem( newGem, cb);
        }
        else
        {
            Debug.LogError("Cant consume money, current: "+oldGem+", consume: "+amount);
        }
    }
    RestfulDelegate<IRestfulResult> cbSetGem = null;
    /// <summary>
    /// Same order and guide branch as SetGold: store, fire OnGemChange, then send or answer cb with
    /// null.
    /// </summary>
    public void SetGem(uint gem,RestfulDelegate<IRestfulResult> cb = null)
    {
        cbSetGem = cb;

        GuideManager guideMng = GuideManager.SharedGuideManager();
        
        if(guideMng.HasGuideRunning() && !guideMng._isCloseguide && guideMng._temporaryrData != null)
        {
            guideMng._temporaryrData.gem=(int)gem;
            
            if(OnGemChange!=null)
            {
                OnGemChange();
            }
            if( cbSetGem!= null)
	    		cbSetGem(null);

            return;
        }
        _accountData.SetGem( gem);

        if(OnGemChange!=null)
        {
            OnGemChange();
        }
        if( _dataStorageType == DataStorageType.Server)
        {
        	TALVOZOServer.SharedServer().SetGem( gem , cb);
        }
        else
        {
        	if( cbSetGem!= null)
	    		cbSetGem(null);
        }
    }
    public uint GetGem()
    {
        GuideManager guideMng = GuideManager.SharedGuideManager();
       
        if(guideMng.HasGuideRunning() && !guideMng._isCloseguide && guideMng._temporaryrData != null)
        {
            return (uint)guideMng._temporaryrData.gem;
    
        }  
        return _accountData.GetGem();
    }
    #endregion
    #region stamina
    /// <summary>
    /// A short balance is logged as plain information, not an error, and cb is never called.
    /// </summary>
    public void ConsumeStamina(uint amount,RestfulDelegate<IRestfulResult> cb = null)
    {
        uint oldStamina=GetStamina();
        if(oldStamina >= amount)
        {
            uint newStamina=oldStamina - amount;
            SetStamina(newStamina,cb);
        }
        else
        {
            Debug.Log("Cant consume Stamina, current: "+oldStamina+", consume: "+amount);
        }
    }
    /// <summary>
    /// Caps at the maximum unless throughLimit is true: with max 20, stamina 18 and amount 5 the
    /// result is 20, or 23 through the limit. The cap is applied after adding.
    /// </summary>
    public void AddStamina( uint amount , RestfulDelegate<IRestfulResult> cb = null , bool throughLimit = false)
    {
    	uint maxStamina = GetMaxStamina();
        uint stamina=GetStamina();
    	stamina += amount;
    	if(!throughLimit)
    	{
    		stamina = stamina>maxStamina?maxStamina:stamina;
    	}
        SetStamina(stamina,cb);
    }

    RestfulDelegate<IRestfulResult> cbSetStamina = null;
    public void SetStamina(uint stamina, RestfulDelegate<IRestfulResult> cb = null)
    {
		cbSetStamina = cb;

        // The full-bar check runs before the new value is stored, so it asks whether the bar was
        // full before this change: spending from a full bar restarts recovery from now. This runs
        // even in guide mode, and no change event is fired for stamina.
        if(GameDataManager.Instance().GetStaminaComplete())
        {
            //already max stamina , start to recount time
            GameDataManager.Instance().SetLastStaminaTime(System.DateTime.Now.Ticks);
        }

        GuideManager guideMng = GuideManager.SharedGuideManager();
        if(guideMng.HasGuideRunning() && !guideMng._isCloseguide && guideMng._temporaryrData != null)
        {
            
            guideMng._temporaryrData.stamina=(int)stamina;

            if(cbSetStamina!= null)
	    		cbSetStamina(null);

            return;
        }

        _accountData.SetStamina( stamina);

        if( _dataStorageType == DataStorageType.Server)
        {
        	TALVOZOServer.SharedServer().SetStamina( stamina , cb);
        }
        else
        {
        	if( cbSetStamina!= null)
	    		cbSetStamina(null);
        }
    }
    /// <summary>
    /// The maximum always comes from the account, even in guide mode, while GetStamina may read the
    /// guide copy.
    /// </summary>
    public uint GetMaxStamina()
    {
    	return _accountData.GetMaxStamina();
    }
    
    public uint GetStamina()
    {
        GuideManager guideMng=GuideManager.SharedGuideManager();
        if(guideMng.HasGuideRunning() && !guideMng._isCloseguide && guideMng._temporaryrData != null)
        {
            
            return (uint)guideMng._temporaryrData.stamina;
        }

    	return _accountData.GetStamina();
    }

    public void SetLastStaminaTime(long time , RestfulDelegate<IRestfulResult> cb = null)
    {
    	// The time is kept as ticks in a string; the server receives it as its last collect time.
    	_accountData.SetLastStaminaTime(time.ToString());
    	if( _dataStorageType == DataStorageType.Server)
        {
        	TALVOZOServer.SharedServer().SetLastCollectTime( time, cb);
        }
        else
        {
        	if( cb!= null)
	    		cb(null);
        }
    }
    public long GetLastStaminaTime()
    {
        // A missing or non-positive saved time is replaced by now and saved, which in Server
        // storage also sends it; a non-numeric string makes long.Parse throw.
        if(_accountData.GetLastStaminaTime()==null||long.Parse(_accountData.GetLastStaminaTime())<=0)
        {
            SetLastStaminaTime(System.DateTime.Now.Ticks);
        }
        return long.Parse(_accountData.GetLastStaminaTime());
    }

    /// <summary>
    /// At or above the maximum counts as full, so stamina added through the limit also counts as
    /// full.
    /// </summary>
    public bool GetStaminaComplete()
    {
    	return GetStamina() >= GetMaxStamina();
    }

    // One point comes back each StaminaRecoverSpeed seconds after the last stamina time, up to the
    // maximum; the time moves on by the points given, so part of a period still counts. A full bar
    // waits: SetStamina starts the time again when stamina is spent.
    public void UpdateStamina()
    {
    	// Period in ticks: a speed of 300 seconds gives 300 × 10,000,000 ticks.
    	long period = (long)(TALVOZODefine.StaminaRecoverSpeed * System.TimeSpan.TicksPerSecond);
    	long lastTime = GetLastStaminaTime();
    	// Whole periods since the last time; integer division drops the part of a period still
    	// running, and a clock set back gives zero or less, so nothing is added.
    	long points = (System.DateTime.Now.Ticks - lastTime) / period;
    	if( points <= 0 || GetStaminaComplete() )
    		return;
    	// With a 300-second period and 1000 seconds waited, 3 points are due; with max 10 and
    	// stamina 5 all 3 fit, the time moves on 900 seconds, and the 100 left over count towards
    	// the next point. With stamina 9 only 1 is given.
    	points = System.Math.Min( points , GetMaxStamina() - GetStamina() );
    	// The time and the stamina are saved separately, and in Server storage each goes out in
    	// its own request with no callback.
    	SetLastStaminaTime( lastTime + points * period );
    	AddStamina( (uint)points );
    }

    #endregion
    
    #region GameItem
    /// <summary>
    /// The count goes to AccountData as given; Server storage then sends the whole item list as
    /// JSON, not just the change.
    /// </summary>
    public void AddGameItem( TALVOZOGameItemType item, int count = 1 , RestfulDelegate<IRestfulResult> cb = null )
    {
    	_accountData.AddGameItem(item,count);
    	if( _dataStorageType == DataStorageType.Server)
        {
        	string gameItems = _accountData.gameItemToJsonString();
        	TALVOZOServer.SharedServer().SetGameItem( gameItems , cb);
        }
        else
        {
        	if( cb!= null)
	    		cb(null);
        }
    }
    public void MinusGameItem( TALVOZOGameItemType item, int count = 1 , RestfulDelegate<IRestfulResult> cb = null )
    {
    	// A zero or negative count changes nothing and answers cb with null at once, which also
    	// covers DiscardItem clamping to an empty stock.
    	if( count <= 0)
    	{
    		if( cb!= null)
    			cb(null);
    		return;
    	}
    	_accountData.MinusGameItem(item,count);
    	if( _dataStorageType == DataStorageType.Server)
        {
        	string gameItems = _accountData.gameItemToJsonString();
        	TALVOZOServer.SharedServer().SetGameItem( gameItems , cb);
        }
        else
        {
        	if( cb!= null)
	    		cb(null);
        }
    }
    public List<TALVOZOItemData>  GetGameItemList()
    {
        return _accountData.GetGameItemList();
    }
    #endregion

    #region Skin
    /// <summary>
    /// In Server storage the skin is sent with no callback, and there is none for the caller in any
    /// storage.
    /// </summary>
    public void SetSkin(int skinId)
    {
    	_accountData.SetSkin(skinId);
    	if( _dataStorageType == DataStorageType.Server)
        {
        	TALVOZOServer.SharedServer().SetSkin(skinId);
        }
    }
    #endregion
    
	#region Warehouse
	/// <summary>
	/// Refuses when the warehouse or the item list is missing, or when the list already has as many
	/// entries as the warehouse capacity.
	/// </summary>
	public bool CanAddNewItem()
	{
		WareHouse wareHouse = _accountData.GetPlayerMap().GetWareHouse();
        List<TALVOZOItemData> items = _accountData.GetGameItemList();

        if(wareHouse == null)
            return false;
        if(items == null)
            return false;

        int capacity = wareHouse.GetTotalCapacity();
        // The number of list entries is compared, not the sum of their counts: capacity 10 with 10
        // entries refuses a new one however small the stacks.
        if(capacity <= items.Count)
            return false;

		return true;
	}
    #endregion
    
    /// <summary>
    /// Gold, gem and stamina ids go to the wallet methods, stamina capped at its maximum; every
    /// other id becomes a game item, so the result is always true.
    /// </summary>
    public bool AddRewards( int rewardItemID , int rewardCount)
    {
    	bool bSuccess = false;
		if(rewardItemID==(int)TALVOZOGameItemType.Gold )
		{
			AddGold((uint)rewardCount);
			bSuccess = true;

		}
		else if(rewardItemID==(int)TALVOZOGameItemType.Gem )
		{
			AddGem((uint)rewardCount);
			bSuccess = true;
		}
		else if(rewardItemID==(int)TALVOZOGameItemType.Stamina )
		{
			AddStamina( (uint)rewardCount );
			bSuccess = true;
		}
        else
        {
        	AddGameItem((TALVOZOGameItemType)rewardItemID, rewardCount);//add those stone rewards...
			bSuccess = true;
        }
		return bSuccess;
    }

    /// <summary>
    /// Gold and gem come from the wallet, guide copies included; any other type, stamina among
    /// them, is the count of the first matching list entry, or 0 when there is none.
    /// </summary>
    public uint GetItemCount(TALVOZOGameItemType typeID)
    {
        uint count = 0;
        if(typeID == TALVOZOGameItemType.Gold)
        {
            count = GetGold();
        }
        else if(typeID == TALVOZOGameItemType.Gem)
        {
            count = GetGem();
        }
        else
        {
            List<TALVOZOItemData> gameItems = GetGameItemList();
            for (int i = 0; i < gameItems.Count; ++i)
            {
                if(gameItems[i]._type == typeID)
                {
                    count = gameItems[i]._count;
                    break;
                }
            }
        }
        return count;
    }
    /// <summary>
    /// Clamps to what is held: holding 3 and discarding 5 removes 3. Holding none makes the count
    /// 0, and a negative count passes through; MinusGameItem answers both at once.
    /// </summary>
    public void DiscardItem(TALVOZOGameItemType itemID, int count, RestfulDelegate<IRestfulResult> cb = null)
    {
        uint itemCount = GetItemCount(itemID);
        if(count > itemCount)
        {
            count = (int)itemCount;
        }
        MinusGameItem(itemID, count, cb);
    }

    
    #region StageRecord
    /// <summary>
    /// Advances the last stage id by one and stores the record locally in every storage; the server
    /// gets the record through the same CompleteNewStage request that branch stages use.
    /// </summary>
    public void CompleteNewStage(TALVOZOStageRecord rec , RestfulDelegate<IRestfulResult> cb = null)
    {
    	_accountData.SetLastStageIdPlusOne();
    	_accountData.SetStageRecord(rec);

    	if( _dataStorageType == DataStorageType.Server)
        {
        	TALVOZOServer.SharedServer().CompleteNewStage(rec , cb);
        }
        else
        {
        	if( cb!= null)
	    		cb(null);
        }
    }

    /// <summary>
    /// Stores the record without moving the last stage id, while the server is still sent
    /// CompleteNewStage.
    /// </summary>
    public void CompleteBranchStage(TALVOZOStageRecord rec , RestfulDelegate<IRestfulResult> cb = null)
    {
        _accountData.SetStageRecord(rec);

        if( _dataStorageType == DataStorageType.Server)
        {
            TALVOZOServer.SharedServer().CompleteNewStage(rec , cb);
        }
        else
        {
            if( cb!= null)
                cb(null);
        }
    }

    public int GetLastStageId()
    {
    	return _accountData.GetLastStageId();
    }
    /// <summary>
    /// Sends the record through SetStageData and leaves the last stage id alone.
    /// </summary>
    public void SetStageRecord( TALVOZOStageRecord rec , RestfulDelegate<IRestfulResult> cb = null)
    {
    	_accountData.SetStageRecord(rec);
    	if( _dataStorageType == DataStorageType.Server)
        {
        	TALVOZOServer.SharedServer().SetStageData( rec , cb);
        }
        else
        {
        	if( cb!= null)
	    		cb(null);
        }
    }

	public TALVOZOStageRecord GetStageRecord( int stageId)
	{
		return _accountData.GetStageRecord(stageId);
	}
    /// <summary>
    /// The id is cast to uint for the server, so a negative id arrives as a very large value.
    /// </summary>
    public void SetLastStageId( int id , RestfulDelegate<IRestfulResult> cb = null )
    {
    	_accountData.SetLastStageId(id);
    	if( _dataStorageType == DataStorageType.Server)
        {
        	TALVOZOServer.SharedServer().SetLastStageId( (uint)id , cb);
        }
        else
        {
        	if( cb!= null)
	    		cb(null);
        }
    }
    public int GetStarCount()
    {
    	return _accountData.GetStarCount();
    }
    public int GetRainbowCount()
    {
    	return _accountData.GetRainbowCount();
    }
    public int GetWingCount()
    {
    	return _accountData.GetWingCount();
    }

    /// <summary>
    /// Changes only AccountData; the server is not told, unlike SetLastStageId.
    /// </summary>
    public void SetLastStageIdPlusOne()
    {
    	_accountData.SetLastStageIdPlusOne();
    }
    #endregion

    #region Stage Log API
    /// <summary>
    /// Logs the stage log and sends it only for Server storage; nothing about it is kept on the
    /// device.
    /// </summary>
    public void SetStageLog( TALVOZOStageLog log , RestfulDelegate<IRestfulResult> cb = null )
    {
        Debug.Log("<SetStageLog>" + "StageID:" + log.stageid + "   Difficulty:" + log.difficulty + "   stepCount" + log.stepNumber  + "   Begin:" + log.beginTime
                  + "   End:"   + log.endTime+ "   EmptyTiles:" + log.leftNumber + "   Status:"  + log.status);
    	if( _dataStorageType == DataStorageType.Server)
    	{
    		TALVOZOServer.SharedServer().SetStageLog( log , cb);
    	}
    	else
    	{
    		if( cb != null)
	    		cb(null);
    	}
    }
    #endregion

    #region PlayerMap
    public string GetPlayerMapJsonString()
    {
    	return _accountData.GetPlayerMapJsonString();
    }
    public void SetPlayerMap( PlayerMap map , RestfulDelegate<IRestfulResult> cb = null)
    {
        GuideManager guideMng = GuideManager.SharedGuideManager();
        
        // During a guide the map change is dropped entirely, neither stored nor sent, and cb
        // answers null. Otherwise the map is stored, and the JSON AccountData makes from it is
        // what the server receives.
        if(guideMng.HasGuideRunning() && !guideMng._isCloseguide && guideMng._temporaryrData != null)
        {
            if(cb!= null)
	    		cb(null);

            return;
        }
     
    	_accountData.SetPlayerMap(map);
    	string playerMapStr = _accountData.GetPlayerMapJsonString();
    	if( _dataStorageType == DataStorageType.Server)
        {
            TALVOZOServer.SharedServer().SetPlayerBuilding(playerMapStr , cb);
        }
        else
        {
        	if( cb != null)
	    		cb(null);
        }
    }

    public PlayerMap GetPlayerMap()
    {
    	return _accountData.GetPlayerMap();
    }

    public int GetTownHallLevel()
    {
    	return _accountData.GetPlayerMap().GetTownHallLevel();
    }
    #endregion

    #region Exp
    /// <summary>
    /// A gain that stays within the level fires OnExpChange; a gain that reaches the threshold
    /// fires only OnLevelChange.
    /// </summary>
    public System.Action OnExpChange;
    public System.Action OnLevelChange;
   
    public void AddExpChangeDelegate(System.Action func)
    {
        OnExpChange+=func;
    }
    public void RemoveExpChangeDelegate(System.Action func)
    {
        OnExpChange-=func;
    }

    public void AddLevelChangeDelegate(System.Action func)
    {
        OnLevelChange+=func;
    }
    public void RemoveLevelChangeDelegate(System.Action func)
    {
        OnLevelChange-=func;
    }   

       

    public int GetExp()
    {
       
        GuideManager guideMng=GuideManager.SharedGuideManager();
        if(guideMng.HasGuideRunning() && !guideMng._isCloseguide && guideMng._temporaryrData != null)
        {
        
            return guideMng._temporaryrData.exp;
        }

        return _accountData.GetExp();
    }
    
    
    
    public int GetLevel()
    {
      
        GuideManager guideMng=GuideManager.SharedGuideManager();
        if(guideMng.HasGuideRunning() && !guideMng._isCloseguide && guideMng._temporaryrData != null)
        {
           
            return guideMng._temporaryrData.level;
        }

        return _accountData.GetLevel();
    }

    /// <summary>
    /// Adds exp against the current level's full exp from the config. With a threshold of 100, exp
    /// 60 plus 30 gives 90 and goes to SetExp; 60 plus 50 gives 110 and goes to levelUp.
    /// </summary>
    public void AddExp( int exp , RestfulDelegate<IRestfulResult> cb = null)
    {
    	int oldExp = GetExp();
    	TALVOZOConfigManager conf = TALVOZOConfigManager.sharedConfigManager();

    	int lv= GetLevel();
    	int maxLv  = conf.GetMaxLevel();
    	int threshold = conf.GetFullExpOfLevel(lv);

    	// At the top level with a full bar the gain is dropped and cb is never called. Below a
    	// full bar at the top level the gain is still added, and reaching the threshold goes to
    	// levelUp, which cannot raise the level and stores the whole sum.
    	if( oldExp >= threshold &&
    	   	lv >= maxLv)
    	{
    		return;
    	}

    	oldExp += exp;
    	if( oldExp < threshold)
    	{
    		SetExp( oldExp , cb);
    	}
    	else
    	{
    		levelUp( oldExp , cb);
    	}
    }
    /// <summary>
    /// Private, so the threshold check in AddExp always runs first. Same guide and storage branches
    /// as SetGold; the exp is cast to uint for the account.
    /// </summary>
    void SetExp( int exp , RestfulDelegate<IRestfulResult> cb = null)
    {
        GuideManager guideMng=GuideManager.SharedGuideManager();
        if(guideMng.HasGuideRunning() && !guideMng._isCloseguide && guideMng._temporaryrData != null)
        {
            guideMng._temporaryrData.exp = exp;

            if(OnExpChange!=null)
            {
                OnExpChange();
            }
            if( cb != null)
	    		cb(null);

            return;
        }

    	_accountData.SetExp((uint)exp);
        
        if(OnExpChange!=null)
        {
            OnExpChange();
        }
    	if( _dataStorageType == DataStorageType.Server)
        {
        	TALVOZOServer.SharedServer().SetExp( exp , cb);
        }
        else
        {
        	if( cb != null)
	    		cb(null);
        }
    }
    void levelUp( int exp , RestfulDelegate<IRestfulResult> cb = null)
    {
    	TALVOZOConfigManager conf = TALVOZOConfigManager.sharedConfigManager();

    	int lv= GetLevel();
    	int maxLv  = conf.GetMaxLevel();
    	int threshold = conf.GetFullExpOfLevel(lv);

    	int newExp = exp;
    	// Spends exp level by level, reading each new threshold: level 3 with threshold 100 and
    	// exp 250, where level 4 needs 150, becomes level 4 with 150, then level 5 with 0. It
    	// stops at the maximum level and keeps any surplus as exp.
    	while( true)
    	{
    		if(newExp >= threshold && lv < maxLv)
    		{
    			lv += 1;
    			newExp -= threshold;
    			threshold = conf.GetFullExpOfLevel(lv);
    		}
    		else
    		{
    			break;
    		}
    	}

        GuideManager guideMng=GuideManager.SharedGuideManager();
        // In guide mode exp and level both go to the temporary data and the account is not
        // touched.
        if(guideMng.HasGuideRunning() && !guideMng._isCloseguide && guideMng._temporaryrData != null)
        {
           guideMng._temporaryrData.exp = newExp;
           guideMng._temporaryrData.level = lv;

           if(OnLevelChange!=null)
            {
                OnLevelChange();
            }
            if( cb != null)
	    		cb(null);

            return;
        }
    	
    	_accountData.SetExp((uint)newExp);
    	_accountData.SetLevel((uint)lv);
        
        if(OnLevelChange!=null)
        {
            OnLevelChange();
        }

    	// Server storage sends level and exp together in one request.
    	if( _dataStorageType == DataStorageType.Server)
        {
        	TALVOZOServer.SharedServer().SetLevel( lv , newExp , cb);
        }
        else
        {
        	if( cb != null)
	    		cb(null);
        }
    }
    #endregion

    #region GameTool
    public void AddTool( GameToolBase.ToolType toolType , int count, RestfulDelegate<IRestfulResult> cb = null) 
    {
    	// Tool item types are Tools_Hammer offset by the tool's value, so ToolType must follow the
    	// order of the tool item types from Tools_Hammer on: a tool with value 2 maps to
    	// Tools_Hammer plus 2.
    	TALVOZOGameItemType itemType= (TALVOZOGameItemType)((int)TALVOZOGameItemType.Tools_Hammer+(int)toolType);
    	AddGameItem( itemType , count , cb);
    }
    public void MinusTool( GameToolBase.ToolType toolType , int count, RestfulDelegate<IRestfulResult> cb = null) 
    {
    	TALVOZOGameItemType itemType= (TALVOZOGameItemType)((int)TALVOZOGameItemType.Tools_Hammer+(int)toolType);
    	// Goes through DiscardItem, so removing more tools than held removes only those held.
    	DiscardItem( itemType , count , cb);
    }

    /// <summary>
    /// Tools have no wallet branch in GetItemCount, so this is the count of the mapped list entry,
    /// 0 when absent.
    /// </summary>
    public int GetToolNum( GameToolBase.ToolType toolType)
    {
    	TALVOZOGameItemType itemType= (TALVOZOGameItemType)((int)TALVOZOGameItemType.Tools_Hammer+(int)toolType);
    	return (int)GetItemCount(itemType);
    }

	#endregion

	#region Endless Mode
    /// <summary>
    /// Endless scores stay in AccountData and are not sent to the server.
    /// </summary>
    public void AddEndlessRecord( int score ) 
    {
    	_accountData.AddEndlessScore(score);
    }

    public List<int> GetEndlessRecord( ) 
    {
    	return _accountData.GetEndlessRecord();
    }
    #endregion

    #region ResearchLabItem
    /// <summary>
    /// After each add or remove, Server storage receives the whole research list as JSON.
    /// </summary>
    public void AddResearchItem(ResearchLabItemStuct item , RestfulDelegate<IRestfulResult> cb = null)
    {
    	_accountData.AddResearchItem(item);
    	if( _dataStorageType == DataStorageType.Server)
        {
        	string researchItemJsonStr = _accountData.ResearchItemToJsonString();
        	TALVOZOServer.SharedServer().SetResearchLabItem( researchItemJsonStr , cb);
        }
        else
        {
        	if( cb != null)
	    		cb(null);
        }
    }

    public void RemoveResearchItem(int toolID , RestfulDelegate<IRestfulResult> cb = null)
    {
    	_accountData.RemoveResearchItem(toolID);
    	if( _dataStorageType == DataStorageType.Server)
        {
        	string researchItemJsonStr = _accountData.ResearchItemToJsonString();
        	TALVOZOServer.SharedServer().SetResearchLabItem( researchItemJsonStr , cb);
        }
        else
        {
        	if( cb != null)
	    		cb(null);
        }
    }

    public List<ResearchLabItemStuct> GetResearchItemList()
    {
    	return _accountData.GetResearchItemList();
    }
	#endregion
	#region Achievement

    /// <summary>
    /// These only update AccountData; AddGold follows its progress with SaveAchievementsData, which
    /// these methods do not call.
    /// </summary>
    public void AddAchievementProgress(int type, int count)
    {
        _accountData.AddAchievementProgress(type, count);
    }

    public void SetAchievementProgress(int type, int count)
    {
        _accountData.SetAchievementProgress(type, count);
    }

    public void SetAchievementLevel(int type, int level)
    {
        _accountData.SetAchievementLevel(type, level);
    }

    public List<AchievementItemStuct> GetAchievementItemList()
    {
        return _accountData.GetAchievementItemList();
    }

    public void SaveAchievementsData()
    {
        _accountData.SaveAchievementsData();
    }

	#endregion

    #region Main Player Info
    /// <summary>
    /// Meaningful once a startup path has run; before that it is false.
    /// </summary>
    public bool IsFirstTimeLogin()
    {
    	return _isFirstTimeLogin;
    }

    /// <summary>
    /// The local player info changes first; Server storage then sends the name, the avatar data and
    /// the avatar type as an int.
    /// </summary>
    public void SetPlayerInfo(string name , AvatarType type , string avatarData, RestfulDelegate<IRestfulResult> cb = null)
    {
    	_playerInfoData.SetPlayerName(name);
    	_playerInfoData.SetPlayerAvatar( type , avatarData);

    	if( _dataStorageType == DataStorageType.Server)
        {
        	TALVOZOServer.SharedServer().SetAccountInfo( name , avatarData , (int)type ,cb);
        }
        else
        {
        	if( cb != null)
	    		cb(null);
        }
    }
    #endregion

    #region Tutorial Skip
    /// <summary>
    /// Copies the account values into a new object for a guide to work on, casting the uint gold,
    /// gem and stamina to int; the account itself is not changed.
    /// </summary>
    public TemporaryPlayerData GetTemporaryPlayerData()
    {
        TemporaryPlayerData data = new TemporaryPlayerData();
        data.level = _accountData.GetLevel();
        data.exp = _accountData.GetExp();
        data.stamina = (int)_accountData.GetStamina();
        data.gold = (int)_accountData.GetGold();
        data.gem = (int)_accountData.GetGem();

        return data;
    }

    /// <summary>
    /// Writes the guide values back into the account, casting them to uint, so a negative value
    /// becomes a very large one. Server storage gets four requests with no callbacks, and no change
    /// events fire.
    /// </summary>
    public void SaveTemporaryPlayerData( TemporaryPlayerData data)
    {
        _accountData.SetExp((uint)data.exp);
        _accountData.SetLevel((uint)data.level);
        _accountData.SetGold((uint)data.gold);
        _accountData.SetGem ( (uint)data.gem);
        _accountData.SetStamina ( (uint)data.stamina);
        if(_dataStorageType == DataStorageType.Server)
        {
            TALVOZOServer.SharedServer().SetLevel( data.level , data.exp , null);
            TALVOZOServer.SharedServer().SetGold( (uint)data.gold , null);
            TALVOZOServer.SharedServer().SetGem( (uint)data.gem , null );
            TALVOZOServer.SharedServer().SetStamina( (uint)data.stamina, null );
        }
    }
    #endregion

    #region Weibo
   	/// <summary>
   	/// Looks only at the Weibo id that SaveWeiboInfo writes during a Weibo login or binding, not at
   	/// any live session.
   	/// </summary>
   	public bool HasAlreadyWeiboLogin()
   	{
   		string strWeiboId = PlayerPrefs.GetString(TALVOZODefine.KeyWeiboID , string.Empty );
   		if( strWeiboId == string.Empty)
   		{
   			return false;
   		}
   		return true;
   	}
    #endregion
    /// <summary>
    /// With player info loaded it returns the main player. Otherwise it parses the saved player
    /// info JSON and reads the object under the key player; an empty save gives null, and a parse
    /// failure is logged and also gives null.
    /// </summary>
    public UserInfo GetUserInfo()
    {
    	if(_playerInfoData == null)
    	{
    		string infoData = PlayerPrefs.GetString(TALVOZODefine.KeyPlayerInfoData , string.Empty );
	    	
	    	if( infoData == string.Empty)
	    	{
	    		return null;
	    	}
			
	    	try {
				Debug.Log("GameDataManager.GetUserInfo(): " +infoData);
				Hashtable jsonData=MiniJsonExtensions.hashtableFromJson(infoData);
				UserInfo userInfo = PlayerInfoData.HashtableToUserInfo((Hashtable)jsonData["player"]);
				return userInfo;
			}
			catch (System.Exception ex) {
				Debug.LogError(ex.ToString());
				Debug.Log(infoData);
			}
    	}
    	else
    	{
    		return _playerInfoData.GetMainPlayerInfo();
    	}
    	
    	return null;
    }
    /// <summary>
    /// Writes to PlayerPrefs without calling PlayerPrefs.Save, so reaching disk follows Unity's own
    /// timing.
    /// </summary>
    public void SaveWeiboInfo( string id , string name, string avatar )
    {
    	PlayerPrefs.SetString( TALVOZODefine.KeyWeiboID , id);
    	PlayerPrefs.SetString( TALVOZODefine.KeyWeiboName , name);
    	PlayerPrefs.SetString( TALVOZODefine.KeyWeiboAvatar , avatar);
    }

    #region New Guide Logic
    public int GetGuideStage()
    {
        return _accountData.GetGuideStage();
    }

    /// <summary>
    /// The stage is stored as uint; Server storage sends it with the done-guide string and no
    /// callback.
    /// </summary>
    public void SetGuideStage(int guideStage)
    {
        _accountData.SetGuideStage((uint)guideStage);

        if(_dataStorageType == DataStorageType.Server)
        {
            TALVOZOServer.SharedServer().SetGuildData(_accountData.GetGuideStage(), _accountData.GetDoneGuideStr() , string.Empty, null);
        }
    }

    public List<int> GetCompleteGuideList()
    {
        List<int> completeGuide = new List<int>();
        string strGuide = _accountData.GetDoneGuideStr();
        if(strGuide == string.Empty)
        {
            return completeGuide;
        }
        // The done guides are a semicolon-separated list of ids: "3;5;8" gives 3, 5 and 8. A piece
        // that is not an int, such as the empty one a trailing semicolon leaves, makes int.Parse
        // throw.
        string[] splits = strGuide.Split(';');
        foreach(string split in splits)
        {
            completeGuide.Add(int.Parse(split));
        }
        return completeGuide;
    }

    public void AddDoneGuide(int guideID)
    {
        string doneGuides = _accountData.GetDoneGuideStr();
        // Appends without checking for duplicates: empty plus 4 gives "4", then 7 gives "4;7", and
        // 4 again gives "4;7;4".
        if(doneGuides == string.Empty)
        {
            doneGuides += guideID.ToString();
        }
        else
        {
            doneGuides += ";" + guideID.ToString();
        }

        _accountData.SetDoneGuideStr(doneGuides);

        if(_dataStorageType == DataStorageType.Server)
        {
            TALVOZOServer.SharedServer().SetGuildData(0 , _accountData.GetDoneGuideStr() , string.Empty ,null);
        }
    }
    #endregion

    #region Local Prefas
    /// <summary>
    /// Local settings live only in AccountData and are not sent to the server.
    /// </summary>
    public void SetLocalPrefas(int id , int value)
    {
        _accountData.SetLocalPrefas(id , value);
    }
    public int GetLocalPrefas(int id)
    {
        return _accountData.GetLocalPrefas(id);
    }
    #endregion

    #region Debug Level
    /// <summary>
    /// Saved at once, so the choice also decides how the next Init starts; nothing is loaded or
    /// uploaded here.
    /// </summary>
    public void SetStorageType( DataStorageType type )
    {
        _dataStorageType = type;
        PlayerPrefs.SetInt( TALVOZODefine.KeyLastDataType , (int)_dataStorageType);
    }
    #endregion

    #region Tencent
    public void GetAnnouncement( RestfulDelegate<Announcement> cb = null )
    {
        // ForceServer counts as server here; without a server the callback gets null.
        if(_dataStorageType == DataStorageType.Server || _dataStorageType == DataStorageType.ForceServer)
        {
            TALVOZOServer.SharedServer().GetAnnouncement( cb );
        }
        else
        {
            if( cb != null )
            {
                cb( null );
            }
        }
    }
    
    public void AddCharge( int productId , RestfulDelegate<IRestfulResult> cb = null)
    {
        // Only Server storage sends the charge; otherwise cb gets null and nothing is recorded.
        if(_dataStorageType == DataStorageType.Server)
        {
            TALVOZOServer.SharedServer().AddCharge( productId , cb );
        }
        else
        {
            if( cb != null)
                cb(null);
        }
    }
    #endregion

    #region Mail
    // A mail's rewards, written in its content as the game writes its items:
    // {"GameItem":[{"count":n,"type":t},...]}. Any other content gives none.
    public List<TALVOZORewardItemData> GetMailRewardInStr( string mailContent )
    {
    	List<TALVOZORewardItemData> lstReward = new List<TALVOZORewardItemData>();
    	Hashtable json = MiniJsonExtensions.hashtableFromJson( mailContent );
    	// A null parse result, a missing GameItem key or a GameItem that is not an array gives an
    	// empty list.
    	if( json != null && json["GameItem"] is ArrayList )
    	{
    		// Each element is cast to Hashtable, so an element that is not an object throws.
    		// {"GameItem":[{"count":2,"type":5}]} gives one reward with type 5 and count 2.
    		foreach( Hashtable item in (ArrayList)json["GameItem"] )
    		{
    			TALVOZORewardItemData reward = new TALVOZORewardItemData();
    			reward._type = (TALVOZOGameItemType)System.Convert.ToInt32( item["type"] );
    			reward._count = System.Convert.ToInt32( item["count"] );
    			lstReward.Add( reward );
    		}
    	}
    	return lstReward;
    }
    #endregion

    #endregion
}
