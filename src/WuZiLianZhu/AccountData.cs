using UnityEngine;
using System;


namespace WuZiLianZhu{
/// <summary>
/// Account state mirrored in PlayerPrefs; every setter writes the changed value through at once.
/// </summary>
public class AccountData
{
	private UserInfo _userInfo;

	private string _token = string.Empty;
	private string _tokenTimestamp = string.Empty;

	private string _socialPlatformToken = string.Empty;
	private string _socialPlatformTokenTimestamp = string.Empty;

	public AccountData(){
	}

	public AccountData InitFromPlayerPrefs ()
	{
		string userInfoJson = UnityEngine.PlayerPrefs.GetString (TALVOZODefine.KeyAccountData, string.Empty);

		// An empty stored string means no account, so GetUserInfo returns null.
		if (String.IsNullOrEmpty (userInfoJson)) {
			_userInfo = null;
		} else {
			_userInfo = new UserInfo ();
			_userInfo.SetByJson (userInfoJson);
		}



		_token = UnityEngine.PlayerPrefs.GetString (TALVOZODefine.KeyAccountToken, string.Empty);
		// Timestamps default to "0" while tokens default to empty; Reset writes the same defaults.
		_tokenTimestamp = UnityEngine.PlayerPrefs.GetString (TALVOZODefine.KeyAccountTokenTime, "0");

		_socialPlatformToken = UnityEngine.PlayerPrefs.GetString (TALVOZODefine.KeySocailToken, string.Empty);
		_socialPlatformTokenTimestamp = UnityEngine.PlayerPrefs.GetString (TALVOZODefine.KeySocailTokenTime, "0");

		// Returns this so construction and loading can be chained.
		return this;
	}

	public UserInfo GetUserInfo()
	{
		return _userInfo;
	}

	public void SetUserInfo(UserInfo user)
	{
		_userInfo = user;

		UnityEngine.PlayerPrefs.SetString (TALVOZODefine.KeyAccountData, _userInfo.ToJson ());
	}

	public void SetUserId(string id)
	{
		if (_userInfo != null) {
			_userInfo.Id = id;
			UnityEngine.PlayerPrefs.SetString (TALVOZODefine.KeyAccountData, _userInfo.ToJson ());
		}
	}

	public bool HasUserInfo()
	{
		return !(_userInfo == null);
	}

	public bool IsSnsUser()
	{
		if (_userInfo == null)
		{
			return false;
		} else if (_userInfo.Platform == SNSPlatform.SinaWeibo || _userInfo.Platform == SNSPlatform.Wechat ) {
			return true;
		}

		return false;
	}

	/// <summary>
	/// Only stored values are cleared; this instance keeps its fields until InitFromPlayerPrefs
	/// runs again.
	/// </summary>
	public void Reset(){
		UnityEngine.PlayerPrefs.SetString (TALVOZODefine.KeyAccountData, string.Empty);
		UnityEngine.PlayerPrefs.SetString (TALVOZODefine.KeyAccountToken, string.Empty);
		UnityEngine.PlayerPrefs.SetString (TALVOZODefine.KeyAccountTokenTime, "0");

		UnityEngine.PlayerPrefs.SetString (TALVOZODefine.KeySocailToken, string.Empty);
		UnityEngine.PlayerPrefs.SetString (TALVOZODefine.KeySocailTokenTime, "0");
	}

	/// <summary>
	/// Counts read 0 when there is no user.
	/// </summary>
	public int Star {
		get { 
			return (_userInfo == null) ? 0 : _userInfo.StarCount;
		}
	}

	public int Rainbow {
		get { 
			return (_userInfo == null) ? 0 : _userInfo.RainbowCount;
		}
	}

	public int Wing {
		get { 
			return (_userInfo == null) ? 0 : _userInfo.WingCount;
		}
	}

	public void SetToken(string token)
	{
		_token = token;
		UnityEngine.PlayerPrefs.SetString (TALVOZODefine.KeyAccountToken, token);
	}

	public string GetToken()
	{
		return _token;
	}
	public void SetTokenTime(string time)
	{
		_tokenTimestamp = time;
		UnityEngine.PlayerPrefs.SetString (TALVOZODefine.KeyAccountTokenTime, time);
	}

	public string GetTokenTime()
	{
		return _tokenTimestamp;
	}

	public void SetSocialToken(string token)
	{
		_socialPlatformToken = token;
		UnityEngine.PlayerPrefs.SetString (TALVOZODefine.KeySocailToken, token);

	}

	public string GetSocialToken()
	{
		return _socialPlatformToken;
	}

	public void SetSocialTokenTime(long time)
	{
		// Stored as a decimal string like the other timestamps.
		_socialPlatformTokenTimestamp = time.ToString();
		UnityEngine.PlayerPrefs.SetString (TALVOZODefine.KeySocailTokenTime, _socialPlatformTokenTimestamp);
	}

	public string GetSocialTokenTime()
	{
		return _socialPlatformTokenTimestamp;
	}

	/// <summary>
	/// Like SetUserId, SetStarCount and SetSkin, this does nothing when there is no user.
	/// </summary>
	public void UpdateStageData(int starCount, int rainbowCount, int wingCount)
	{
		if (_userInfo != null) {
			_userInfo.StarCount = starCount;
			_userInfo.RainbowCount = rainbowCount;
			_userInfo.WingCount = wingCount;

			UnityEngine.PlayerPrefs.SetString (TALVOZODefine.KeyAccountData, _userInfo.ToJson());
		}
	}

	public void SetStarCount(int count){
		if (_userInfo != null) {
			_userInfo.StarCount = count;

			UnityEngine.PlayerPrefs.SetString (TALVOZODefine.KeyAccountData, _userInfo.ToJson());
		}
	}

	public void SetLastLoginTime(long time){

		_userInfo.LastLoginTime = time;

		UnityEngine.PlayerPrefs.SetString (TALVOZODefine.KeyAccountData, _userInfo.ToJson());
	}

	public void SetSkin(int skinId){

		if (_userInfo == null) {
			return;
		}

		_userInfo.CrtSkin = skinId;

		UnityEngine.PlayerPrefs.SetString (TALVOZODefine.KeyAccountData, _userInfo.ToJson());
	}

	/// <summary>
	/// Returns 0 when there is no user.
	/// </summary>
	public int GetCrtSkin(){

		if (_userInfo == null) {
			return 0;
		}

		return _userInfo.CrtSkin;
	}
}
}
