/*
 * Keeps the player's account and progress in PlayerPrefs. InitFromPlayerPrefs loads the user
 * record, login token and social token into fields, and their setters write them back. Gold, gems,
 * level, stamina and the guide state are read from PlayerPrefs and written to it on each call.
 * Game items, stage progress, research items and endless scores are stored as JSON text that each
 * method decodes, changes and writes back whole. Achievements load once into a cached list that
 * only SaveAchievementsData writes back.
 */
using UnityEngine;
using System;
using System.Collections;
using System.Collections.Generic;


namespace WuZiLianZhu{
public class AccountData
{
	/// <summary>
	/// Null when no user JSON is saved. The Star, Rainbow and Wing getters and GetCrtSkin then
	/// return 0, and the setters that edit the user skip both the change and the save.
	/// </summary>
	private UserInfo _userInfo;

	private string _token = string.Empty;
	private string _tokenTimestamp = string.Empty;

	private string _socialPlatformToken = string.Empty;
	private string _socialPlatformTokenTimestamp = string.Empty;

	/// <summary>
	/// A new instance holds no user and empty tokens until InitFromPlayerPrefs or Init runs.
	/// </summary>
	public AccountData(){
	}

	/// <summary>
	/// Returns this so it can be chained after the constructor; missing tokens read as empty and
	/// missing timestamps as "0".
	/// </summary>
	public AccountData InitFromPlayerPrefs ()
	{
		string userInfoJson = UnityEngine.PlayerPrefs.GetString (TALVOZODefine.KeyAccountData, string.Empty);

		if (String.IsNullOrEmpty (userInfoJson)) {
			_userInfo = null;
		} else {
			_userInfo = new UserInfo ();
			_userInfo.SetByJson (userInfoJson);
		}



		_token = UnityEngine.PlayerPrefs.GetString (TALVOZODefine.KeyAccountToken, string.Empty);
		_tokenTimestamp = UnityEngine.PlayerPrefs.GetString (TALVOZODefine.KeyAccountTokenTime, "0");

		_socialPlatformToken = UnityEngine.PlayerPrefs.GetString (TALVOZODefine.KeySocailToken, string.Empty);
		_socialPlatformTokenTimestamp = UnityEngine.PlayerPrefs.GetString (TALVOZODefine.KeySocailTokenTime, "0");

		return this;
	}

	public UserInfo GetUserInfo()
	{
		return _userInfo;
	}

	public void SetUserInfo(UserInfo user)
	{
		_userInfo = user;

		// Each change writes the whole user again under one key.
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
	/// Only the saved values are cleared; the fields keep their contents until InitFromPlayerPrefs
	/// runs again. Timestamps go back to "0", the same default that InitFromPlayerPrefs reads.
	/// </summary>
	public void Reset(){
		UnityEngine.PlayerPrefs.SetString (TALVOZODefine.KeyAccountData, string.Empty);
		UnityEngine.PlayerPrefs.SetString (TALVOZODefine.KeyAccountToken, string.Empty);
		UnityEngine.PlayerPrefs.SetString (TALVOZODefine.KeyAccountTokenTime, "0");

		UnityEngine.PlayerPrefs.SetString (TALVOZODefine.KeySocailToken, string.Empty);
		UnityEngine.PlayerPrefs.SetString (TALVOZODefine.KeySocailTokenTime, "0");
	}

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
		// The long is kept as decimal text, so 1500 is saved as "1500".
		_socialPlatformTokenTimestamp = time.ToString();
		UnityEngine.PlayerPrefs.SetString (TALVOZODefine.KeySocailTokenTime, _socialPlatformTokenTimestamp);
	}

	public string GetSocialTokenTime()
	{
		return _socialPlatformTokenTimestamp;
	}

	public void UpdateStageData(int starCount, int rainbowCount, int wingCount)
	{
		// All three counts change together and are saved in one write; without a user nothing
		// happens.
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

		if (_userInfo == null) {
			return;
		}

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

	public int GetCrtSkin(){

		if (_userInfo == null) {
			return 0;
		}

		return _userInfo.CrtSkin;
	}

	/// <summary>
	/// Takes the game data of a server login: each value is written through, and the account itself
	/// (user and tokens) is read from PlayerPrefs. stageRecord is the server's list of stage records.
	/// </summary>
	public void Init(uint level, uint exp, uint gold, uint gem, uint stamina, uint staminaMax, long lastCollectTime,
		string gameItem, string gameTool, string stageRecord, string playerMap, string researchLabItem, int guideStage, string doneGuide)
	{
		// Because the account is reloaded here, Init also refreshes the user and token fields.
		InitFromPlayerPrefs ();
		SetLevel (level);
		SetExp (exp);
		SetGold (gold);
		SetGem (gem);
		SetStamina (stamina);
		// Max stamina has no setter of its own, so it is written directly here.
		UnityEngine.PlayerPrefs.SetInt (TALVOZODefine.KeyMaxStamina, (int)staminaMax);
		// Saved as decimal text, which GetLastCollectTime parses back.
		SetLastStaminaTime (lastCollectTime.ToString ());
		UnityEngine.PlayerPrefs.SetString (TALVOZODefine.KeyGameItem, gameItem);
		UnityEngine.PlayerPrefs.SetString (TALVOZODefine.KeyGameTools, gameTool);
		Hashtable stageData = getStageData ();
		// Only stageRecord is replaced, so the saved lastStageId survives. Text that does not
		// decode to an array, such as a JSON object, becomes an empty list.
		stageData ["stageRecord"] = MiniJSON.jsonDecode (stageRecord) as ArrayList ?? new ArrayList ();
		setStageData (stageData);
		UnityEngine.PlayerPrefs.SetString (TALVOZODefine.KeyPlayerMapData, playerMap);
		UnityEngine.PlayerPrefs.SetString (TALVOZODefine.KeyResearchItem, researchLabItem);
		SetGuideStage ((uint)guideStage);
		SetDoneGuideStr (doneGuide);
	}

	/// <summary>
	/// The game data goes back to a new player's (TALVOZODefine's defaults); the account stays.
	/// </summary>
	public void ResetAccountData ()
	{
		uint staminaMax = (uint)TALVOZODefine.DefaultValueMaxStamina;
		// Current and max stamina both get the default maximum, so stamina starts full; stage
		// records start as "[]" and the last collect time as 0.
		Init ((uint)TALVOZODefine.DefaultValueLevel, (uint)TALVOZODefine.DefaultValueExp, (uint)TALVOZODefine.DefaultValueGold,
			(uint)TALVOZODefine.DefaultValueGem, staminaMax, staminaMax, 0, TALVOZODefine.DefaultValueGameItem, string.Empty,
			"[]", string.Empty, string.Empty, TALVOZODefine.DefaultValueGuideStage, string.Empty);
		// Set after Init because Init leaves lastStageId as it was.
		SetLastStageId (TALVOZODefine.DefaultValueLastStageId);
		UnityEngine.PlayerPrefs.SetString (TALVOZODefine.EndlessRecord, TALVOZODefine.DefaultEndlessRecord);
		UnityEngine.PlayerPrefs.SetString (TALVOZODefine.KeyAchievementItems, string.Empty);
		// Dropping the cache makes the next GetAchievementItemList reload the now-empty saved
		// list. Otherwise the next SaveAchievementsData would write the old achievements back.
		_lstAchievement = null;
	}

	/// <summary>
	/// Gold, gems, level, experience, stamina and guide stage are PlayerPrefs ints read on each
	/// call, with TALVOZODefine defaults when nothing is saved; the setters cast their uint to int
	/// to store it.
	/// </summary>
	public uint GetGold ()
	{
		return (uint)UnityEngine.PlayerPrefs.GetInt (TALVOZODefine.KeyGold, TALVOZODefine.DefaultValueGold);
	}

	public void SetGold (uint gold)
	{
		UnityEngine.PlayerPrefs.SetInt (TALVOZODefine.KeyGold, (int)gold);
	}

	public uint GetGem ()
	{
		return (uint)UnityEngine.PlayerPrefs.GetInt (TALVOZODefine.KeyGem, TALVOZODefine.DefaultValueGem);
	}

	public void SetGem (uint gem)
	{
		UnityEngine.PlayerPrefs.SetInt (TALVOZODefine.KeyGem, (int)gem);
	}

	public int GetLevel ()
	{
		return UnityEngine.PlayerPrefs.GetInt (TALVOZODefine.KeyLevel, TALVOZODefine.DefaultValueLevel);
	}

	public void SetLevel (uint level)
	{
		UnityEngine.PlayerPrefs.SetInt (TALVOZODefine.KeyLevel, (int)level);
	}

	public int GetExp ()
	{
		return UnityEngine.PlayerPrefs.GetInt (TALVOZODefine.KeyExp, TALVOZODefine.DefaultValueExp);
	}

	public void SetExp (uint exp)
	{
		UnityEngine.PlayerPrefs.SetInt (TALVOZODefine.KeyExp, (int)exp);
	}

	/// <summary>
	/// A new player starts with full stamina.
	/// </summary>
	public uint GetStamina ()
	{
		return (uint)UnityEngine.PlayerPrefs.GetInt (TALVOZODefine.KeyCurrentStamina, TALVOZODefine.DefaultValueMaxStamina);
	}

	public void SetStamina (uint stamina)
	{
		UnityEngine.PlayerPrefs.SetInt (TALVOZODefine.KeyCurrentStamina, (int)stamina);
	}

	public uint GetMaxStamina ()
	{
		return (uint)UnityEngine.PlayerPrefs.GetInt (TALVOZODefine.KeyMaxStamina, TALVOZODefine.DefaultValueMaxStamina);
	}

	/// <summary>
	/// DateTime ticks as text; null while none is saved.
	/// </summary>
	public string GetLastStaminaTime ()
	{
		string time = UnityEngine.PlayerPrefs.GetString (TALVOZODefine.KeyLastStaminaTime, TALVOZODefine.DefaultLastStaminaTime);
		return time == string.Empty ? null : time;
	}

	public void SetLastStaminaTime (string time)
	{
		UnityEngine.PlayerPrefs.SetString (TALVOZODefine.KeyLastStaminaTime, time);
	}

	/// <summary>
	/// The server's name for the last stamina time.
	/// </summary>
	public long GetLastCollectTime ()
	{
		long time;
		// TryParse leaves 0 when the text is null or not a number, so a missing time reads as 0.
		long.TryParse (GetLastStaminaTime (), out time);
		return time;
	}

	/// <summary>
	/// The game items, kept as the JSON text {"GameItem":[{"count":n,"type":t},...]}.
	/// </summary>
	public string gameItemToJsonString ()
	{
		// Falls back to TALVOZODefine.DefaultValueGameItem when nothing is saved.
		return UnityEngine.PlayerPrefs.GetString (TALVOZODefine.KeyGameItem, TALVOZODefine.DefaultValueGameItem);
	}

	public List<TALVOZOItemData> GetGameItemList ()
	{
		List<TALVOZOItemData> items = new List<TALVOZOItemData> ();
		// Text that fails to parse gives null and so an empty list; Convert accepts whatever
		// numeric type the decoder produced.
		Hashtable json = MiniJsonExtensions.hashtableFromJson (gameItemToJsonString ());
		if (json != null) {
			foreach (Hashtable item in (ArrayList)json ["GameItem"]) {
				TALVOZOItemData data = new TALVOZOItemData ();
				data._type = (TALVOZOGameItemType)Convert.ToInt32 (item ["type"]);
				data._count = Convert.ToUInt32 (item ["count"]);
				items.Add (data);
			}
		}
		return items;
	}

	public void AddGameItem (TALVOZOGameItemType type, int count)
	{
		// Reads, changes and writes back. An entry of that type grows if it exists; otherwise one
		// starting at 0 is added. So a saved type 3 with count 2, plus AddGameItem(3, 5), becomes
		// count 7.
		List<TALVOZOItemData> items = GetGameItemList ();
		TALVOZOItemData item = items.Find (i => i._type == type);
		if (item == null) {
			item = new TALVOZOItemData ();
			item._type = type;
			items.Add (item);
		}
		item._count += (uint)count;
		setGameItemList (items);
	}

	/// <summary>
	/// A count never goes below 0, and an item used up leaves the list.
	/// </summary>
	public void MinusGameItem (TALVOZOGameItemType type, int count)
	{
		List<TALVOZOItemData> items = GetGameItemList ();
		TALVOZOItemData item = items.Find (i => i._type == type);
		if (item != null) {
			// With a count of 5, taking away 2 leaves 3, and taking away 7 leaves 0 and removes
			// the entry; a type not in the list writes nothing.
			item._count = item._count > count ? item._count - (uint)count : 0;
			if (item._count == 0) {
				items.Remove (item);
			}
			setGameItemList (items);
		}
	}

	private void setGameItemList (List<TALVOZOItemData> items)
	{
		// The whole {"GameItem":[...]} object is rebuilt from the list in its current order and
		// replaces the saved text.
		ArrayList list = new ArrayList ();
		foreach (TALVOZOItemData item in items) {
			list.Add (new Hashtable { { "count", item._count }, { "type", (int)item._type } });
		}
		Hashtable json = new Hashtable ();
		json ["GameItem"] = list;
		UnityEngine.PlayerPrefs.SetString (TALVOZODefine.KeyGameItem, json.toJson ());
	}

	public string GetGameToolsToJson ()
	{
		return UnityEngine.PlayerPrefs.GetString (TALVOZODefine.KeyGameTools, string.Empty);
	}

	/// <summary>
	/// The stage progress, kept as the JSON text {"lastStageId":n,"stageRecord":[...]} whose records
	/// have TALVOZOStageRecord's field names.
	/// </summary>
	public string stageDataToJson ()
	{
		// Falls back to TALVOZODefine.DefaultStageData when nothing is saved.
		return UnityEngine.PlayerPrefs.GetString (TALVOZODefine.KeyStageData, TALVOZODefine.DefaultStageData);
	}

	private Hashtable getStageData ()
	{
		// Parsed afresh on each call. Writers change one key of the parsed object and save all of
		// it, so the other key survives.
		return MiniJsonExtensions.hashtableFromJson (stageDataToJson ());
	}

	private void setStageData (Hashtable stageData)
	{
		UnityEngine.PlayerPrefs.SetString (TALVOZODefine.KeyStageData, stageData.toJson ());
	}

	public int GetLastStageId ()
	{
		// Convert.ToInt32 turns a missing key's null into 0.
		return Convert.ToInt32 (getStageData () ["lastStageId"]);
	}

	public void SetLastStageId (int stageId)
	{
		Hashtable stageData = getStageData ();
		stageData ["lastStageId"] = stageId;
		setStageData (stageData);
	}

	public void SetLastStageIdPlusOne ()
	{
		// For example, 4 becomes 5; this reads the stage data twice and writes it once.
		SetLastStageId (GetLastStageId () + 1);
	}

	public TALVOZOStageRecord GetStageRecord (int stageId)
	{
		// Scans in saved order and returns the first record with that id, or null when none
		// matches; a missing hard or superStar reads as false.
		foreach (Hashtable rec in (ArrayList)getStageData () ["stageRecord"]) {
			if (Convert.ToInt32 (rec ["id"]) == stageId) {
				TALVOZOStageRecord record = new TALVOZOStageRecord ();
				record.id = stageId;
				record.playerId = Convert.ToInt32 (rec ["playerId"]);
				record.bestScore = Convert.ToInt32 (rec ["bestScore"]);
				record.star = Convert.ToInt32 (rec ["star"]);
				record.hard = Convert.ToBoolean (rec ["hard"]);
				record.superStar = Convert.ToBoolean (rec ["superStar"]);
				return record;
			}
		}
		return null;
	}

	/// <summary>
	/// Replaces the stage's record, or adds it.
	/// </summary>
	public void SetStageRecord (TALVOZOStageRecord record)
	{
		Hashtable stageData = getStageData ();
		ArrayList records = (ArrayList)stageData ["stageRecord"];
		// Looping over a ToArray copy lets records leave the list itself without breaking the
		// loop. Every record with that id is removed, so duplicates collapse into one.
		foreach (Hashtable rec in records.ToArray ()) {
			if (Convert.ToInt32 (rec ["id"]) == record.id) {
				records.Remove (rec);
			}
		}
		// The new record is appended, so a replaced stage moves to the end of the list.
		records.Add (new Hashtable { { "id", record.id }, { "playerId", record.playerId }, { "bestScore", record.bestScore },
			{ "star", record.star }, { "hard", record.hard }, { "superStar", record.superStar } });
		setStageData (stageData);
	}

	public int GetStarCount ()
	{
		return Star;
	}

	public int GetRainbowCount ()
	{
		return Rainbow;
	}

	public int GetWingCount ()
	{
		return Wing;
	}

	/// <summary>
	/// The map the map scene built from GetPlayerMapJsonString; null before that.
	/// </summary>
	private PlayerMap _playerMap;

	public PlayerMap GetPlayerMap ()
	{
		return _playerMap;
	}

	public void SetPlayerMap (PlayerMap map)
	{
		_playerMap = map;
		// Memory and the saved JSON are updated together.
		UnityEngine.PlayerPrefs.SetString (TALVOZODefine.KeyPlayerMapData, map.SerializeToJson ());
	}

	/// <summary>
	/// Empty before the first map was saved.
	/// </summary>
	public string GetPlayerMapJsonString ()
	{
		return UnityEngine.PlayerPrefs.GetString (TALVOZODefine.KeyPlayerMapData, string.Empty);
	}

	/// <summary>
	/// The research items, kept as the JSON text [{"toolID":n,"lastBuildTime":t},...].
	/// </summary>
	public string ResearchItemToJsonString ()
	{
		return UnityEngine.PlayerPrefs.GetString (TALVOZODefine.KeyResearchItem, string.Empty);
	}

	public List<ResearchLabItemStuct> GetResearchItemList ()
	{
		List<ResearchLabItemStuct> items = new List<ResearchLabItemStuct> ();
		// Anything that does not decode to an ArrayList gives an empty list.
		ArrayList json = MiniJSON.jsonDecode (ResearchItemToJsonString ()) as ArrayList;
		if (json != null) {
			foreach (Hashtable ht in json) {
				ResearchLabItemStuct item = new ResearchLabItemStuct ();
				item.toolID = Convert.ToInt32 (ht ["toolID"]);
				item.lastBuildTime = Convert.ToInt64 (ht ["lastBuildTime"]);
				items.Add (item);
			}
		}
		return items;
	}

	public void AddResearchItem (ResearchLabItemStuct item)
	{
		List<ResearchLabItemStuct> items = GetResearchItemList ();
		// Appends without checking for an existing toolID.
		items.Add (item);
		setResearchItemList (items);
	}

	public void RemoveResearchItem (int toolID)
	{
		List<ResearchLabItemStuct> items = GetResearchItemList ();
		// Removes every entry with that toolID, or none if it is absent, and saves the rest.
		items.RemoveAll (i => i.toolID == toolID);
		setResearchItemList (items);
	}

	private void setResearchItemList (List<ResearchLabItemStuct> items)
	{
		ArrayList json = new ArrayList ();
		foreach (ResearchLabItemStuct item in items) {
			json.Add (new Hashtable { { "toolID", item.toolID }, { "lastBuildTime", item.lastBuildTime } });
		}
		UnityEngine.PlayerPrefs.SetString (TALVOZODefine.KeyResearchItem, MiniJSON.jsonEncode (json));
	}

	/// <summary>
	/// The five best endless-mode scores, highest first.
	/// </summary>
	public List<int> GetEndlessRecord ()
	{
		List<int> scores = new List<int> ();
		// With no saved record, the default text is parsed instead.
		Hashtable json = MiniJsonExtensions.hashtableFromJson (UnityEngine.PlayerPrefs.GetString (TALVOZODefine.EndlessRecord, TALVOZODefine.DefaultEndlessRecord));
		// TALVOZODefine.EndlessRecord names both the PlayerPrefs key and the JSON field that holds
		// the score array.
		foreach (object score in (ArrayList)json [TALVOZODefine.EndlessRecord]) {
			scores.Add (Convert.ToInt32 (score));
		}
		return scores;
	}

	public void AddEndlessScore (int score)
	{
		List<int> scores = GetEndlessRecord ();
		scores.Add (score);
		scores.Sort ((a, b) => b.CompareTo (a));
		// Adding, sorting high to low and dropping the last entry keeps the list the same length.
		// [900, 500, 300, 200, 100] plus 400 gives [900, 500, 400, 300, 200], while a score of 50
		// drops out itself.
		scores.RemoveAt (scores.Count - 1);
		Hashtable json = new Hashtable ();
		json [TALVOZODefine.EndlessRecord] = scores;
		UnityEngine.PlayerPrefs.SetString (TALVOZODefine.EndlessRecord, json.toJson ());
	}

	/// <summary>
	/// The achievements change in memory; SaveAchievementsData writes them to PlayerPrefs.
	/// </summary>
	private List<AchievementItemStuct> _lstAchievement;

	public List<AchievementItemStuct> GetAchievementItemList ()
	{
		// Loaded once; later calls return the same list, so edits made through getAchievement
		// build up in it until SaveAchievementsData runs.
		if (_lstAchievement == null) {
			_lstAchievement = new List<AchievementItemStuct> ();
			ArrayList json = MiniJSON.jsonDecode (UnityEngine.PlayerPrefs.GetString (TALVOZODefine.KeyAchievementItems, string.Empty)) as ArrayList;
			if (json != null) {
				foreach (Hashtable ht in json) {
					AchievementItemStuct item = new AchievementItemStuct ();
					item.type = Convert.ToInt32 (ht ["type"]);
					item.level = Convert.ToInt32 (ht ["level"]);
					item.progress = Convert.ToInt32 (ht ["progress"]);
					_lstAchievement.Add (item);
				}
			}
		}
		return _lstAchievement;
	}

	private AchievementItemStuct getAchievement (int type)
	{
		// GetAchievementItemList runs first, so _lstAchievement exists before a missing type is
		// added to it. The item returned is the cached object, so callers change it in place.
		AchievementItemStuct item = GetAchievementItemList ().Find (i => i.type == type);
		if (item == null) {
			item = new AchievementItemStuct ();
			item.type = type;
			_lstAchievement.Add (item);
		}
		return item;
	}

	public void AddAchievementProgress (int type, int count)
	{
		// Only the cache changes; nothing is saved here.
		getAchievement (type).progress += count;
	}

	public void SetAchievementProgress (int type, int count)
	{
		getAchievement (type).progress = count;
	}

	public void SetAchievementLevel (int type, int level)
	{
		getAchievement (type).level = level;
	}

	public void SaveAchievementsData ()
	{
		// Writes the cached list as [{"type":t,"level":l,"progress":p},...].
		ArrayList json = new ArrayList ();
		foreach (AchievementItemStuct item in GetAchievementItemList ()) {
			json.Add (new Hashtable { { "type", item.type }, { "level", item.level }, { "progress", item.progress } });
		}
		UnityEngine.PlayerPrefs.SetString (TALVOZODefine.KeyAchievementItems, MiniJSON.jsonEncode (json));
	}

	public int GetGuideStage ()
	{
		return UnityEngine.PlayerPrefs.GetInt (TALVOZODefine.KeyGuideStage, TALVOZODefine.DefaultValueGuideStage);
	}

	public void SetGuideStage (uint guideStage)
	{
		UnityEngine.PlayerPrefs.SetInt (TALVOZODefine.KeyGuideStage, (int)guideStage);
	}

	/// <summary>
	/// The ids of the guides done, separated by ';'.
	/// </summary>
	public string GetDoneGuideStr ()
	{
		return UnityEngine.PlayerPrefs.GetString (TALVOZODefine.KeyDoneGuide, string.Empty);
	}

	public void SetDoneGuideStr (string doneGuide)
	{
		UnityEngine.PlayerPrefs.SetString (TALVOZODefine.KeyDoneGuide, doneGuide);
	}

	/// <summary>
	/// Values kept on this device only, one int for each id, 0 until set.
	/// </summary>
	public int GetLocalPrefas (int id)
	{
		// The key is KeyLocalGuideData followed by the id's digits, so id 7 uses that prefix plus
		// "7".
		return UnityEngine.PlayerPrefs.GetInt (TALVOZODefine.KeyLocalGuideData + id, 0);
	}

	public void SetLocalPrefas (int id, int value)
	{
		UnityEngine.PlayerPrefs.SetInt (TALVOZODefine.KeyLocalGuideData + id, value);
	}
}
}
