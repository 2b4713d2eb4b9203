/*
 * Connects the game to an Android payment and login SDK through a native helper library, and turns
 * the SDK's JSON callbacks into login state, gem grants and gift-box rewards. Awake initialises
 * the SDK and, one second later, registers the login listener and fills the product-to-price
 * table. BuyProduct either logs in first or pays at once. A pending product is replayed from
 * LoginResult after login succeeds. PayToAndroid hands the price and pass-through info to native
 * code, which answers through PayResult, and that in turn calls PaySucess. Login state lives in
 * the static bLogined flag, and the purchase in progress lives in isCharging, _productId and
 * _payName.
 */
using System;
using System.Text; 
using System.Runtime.InteropServices; 
using System.Net;
using System.Text.RegularExpressions;
using System.Collections.Generic;
using UnityEngine;
using static TTPGameKit.TTPTools;

//-------一接通SDK--------------------------
public class YijieIAP : MonoBehaviour
{
	// 启动登录检查校验, 需填入CP_LOGIN_CHECK_URL, 不启动则填空字符串
	public static bool bLogined = false;
	public static string CP_LOGIN_CHECK_URL = string.Empty;

	/// <summary>
	/// Passed as the callback URL on every pay call, so the native side receives whatever this
	/// holds when PayToAndroid runs.
	/// </summary>
	public static string CP_PAY_SYNC_URL = ApiDefine.UrlYiJiePaySyncUrl;
	//通过这里判断角色是否在支付的过程中，防止重复购买
	private bool isCharging = false;

	/// <summary>
	/// Filled from the SDK's userinfo on a successful login and cleared on logout; createLoginURL
	/// returns null while it is null.
	/// </summary>
	public SFOnlineUser user;
	/// <summary>
	/// Set by every Awake, so the last instance to wake is the one sharedManager returns.
	/// </summary>
	static public YijieIAP mInst = null;
	/// <summary>
	/// Taken from PayToAndroid and run once by PaySucess; BuyProduct always passes null here.
	/// </summary>
	private TTPGameKit.TTPTools.commonCallback _paySucessCb;

	void Awake ()
	{
		mInst = this;
		// The SDK is initialised first; the listener registration and price table wait one second
		// via Invoke.
		InitYiJieSDK ();
		Invoke ("SetYiJieLoginResult", 1);
	}

	public static YijieIAP sharedManager () {
		return  mInst;
	} 

	//初始化一接通SDK
	public void InitYiJieSDK ()
	{
		using (AndroidJavaClass jc = new AndroidJavaClass ("com.unity3d.player.UnityPlayer")) {
			using (AndroidJavaObject jo = jc.GetStatic<AndroidJavaObject> ("currentActivity")) {
				jo.Call ("InitYiJieSDK");
			}
		}
	}

	//设置登录结果监听
	public void SetYiJieLoginResult ()
	{
		// PaySucess adds gems through this manager, so no purchase can be granted before this
		// method has run.
		_gdMng = GameDataManager.Instance ();

		// Runs only once, because Dictionary.Add throws on a duplicate key if the table is filled
		// a second time.
		initPayID ();

		if (Application.platform == RuntimePlatform.Android) {
			using (AndroidJavaClass jc = new AndroidJavaClass ("com.unity3d.player.UnityPlayer")) {
				using (AndroidJavaObject jo = jc.GetStatic<AndroidJavaObject> ("currentActivity")) {
					// The strings name the GameObject and method that login results are sent back
					// to, so renaming LoginResult or that object breaks the link.
					setLoginListener (jo.GetRawObject (), "BillingManager", "LoginResult");
				}
			}
		}
	}



	public GameObject dialogParent;
	public APaymentHelperDemo apayDemoComp;
	//一接通支付接口
	public void APayLogin (GameObject parent)
	{
		// Only records the parent that every alert and reward dialog in this class is created
		// under.
		dialogParent = parent;
	}

	//一接通登录接口
	public void Login ()
	{
		if (Application.platform == RuntimePlatform.Android) {
			using (AndroidJavaClass jc = new AndroidJavaClass ("com.unity3d.player.UnityPlayer")) {
				using (AndroidJavaObject jo = jc.GetStatic<AndroidJavaObject> ("currentActivity")) {
					// The string is customParams, which the SDK echoes back in LoginResult's
					// customParams field.
					login (jo.GetRawObject (), "Login");
				}
			}
		}
	}

	//登录结果接口
	void LoginResult (string result)
	{
		Debug.Log ("------------loginResult=" + result);
		
		// The result code selects the branch: "0" is logout, "1" is success and "2" is failure;
		// any other code changes nothing.
		SFJSONObject jsonObject = new SFJSONObject (result);
		string res = (string)jsonObject.get ("result");
		string customParams = (string)jsonObject.get ("customParams");
		if ("0" == res) {
			str = "login result = logout" + customParams;
			
			user = null;
			bLogined = false;
			
			// After a logout, the next login is retried after 0.2 s; doLogin skips it if the flag
			// has been set again by then.
			Invoke ("doLogin", 0.2f);
		} else if ("1" == res) {
			SFJSONObject jsonObject1 = (SFJSONObject)jsonObject.get ("userinfo");
			if (jsonObject1 != null) {
				// long.Parse throws if the id field is missing or not numeric, and this stops the
				// rest of the success branch.
				long lid = long.Parse ((string)jsonObject1.get ("id"));
				string channelid = (string)jsonObject1.get ("channelid");
				string ChannelUserId = (string)jsonObject1.get ("channeluserid");
				string UserName = (string)jsonObject1.get ("username");
				string Token = (string)jsonObject1.get ("token");
				string ProductCode = (string)jsonObject1.get ("productcode");
					
				user = new SFOnlineUser (lid, channelid, ChannelUserId, UserName, Token, ProductCode);
				Debug.Log ("## id:" + lid + " channelId:" + channelid + " ChannelUserId:" + ChannelUserId + " UserName:" + UserName + " ProductCode:" + ProductCode);
			}
			str = "login result = login success" + customParams;
			
			// bLogined is set inside LoginCheck, so a failed server check leaves the user stored
			// but not logged in.
			LoginCheck ();

			if(_productId != null || _productId == string.Empty)
			{
				// Resumes a purchase that BuyProduct deferred while waiting for login.
				PayToAndroid( _productId, null );
			}
		} else if ("2" == res) {
			str = "login result = login failed" + customParams;
		}
	}
	
	//执行一次登录，验证不重复调用
	void doLogin ()
	{
		using (AndroidJavaClass jc = new AndroidJavaClass ("com.unity3d.player.UnityPlayer")) {
			using (AndroidJavaObject jo = jc.GetStatic<AndroidJavaObject> ("currentActivity")) {
				// The flag is checked only after the Java objects are created, and a login already
				// completed makes this scheduled call do nothing.
				if (bLogined) {
					return;
				}
				login (jo.GetRawObject (), "Login");
			}
		}
	}

	// 启用登录检查则访问服务器url检查登录用户是否有效
	void LoginCheck ()
	{
		// An empty check URL skips the server round trip and accepts the SDK login as it is.
		if (CP_LOGIN_CHECK_URL == string.Empty) {
			bLogined = true;
			return;	
		}
		string url = createLoginURL ();
		Debug.Log ("LoginCheck url:" + CP_LOGIN_CHECK_URL);
		// With no user there is no URL, and bLogined keeps its previous value.
		if (url == null) {
			return;
		}
		// This is a synchronous HTTP GET on the calling thread, and a WebException yields null.
		string res = executeHttpGet (url);
		Debug.Log ("LoginCheck result:" + res);
		// Only a body that is exactly "SUCCESS" counts; any other text, or null, sets the flag to
		// false.
		if (res != null && res == "SUCCESS") {
			bLogined = true;
			
			using (AndroidJavaClass jc = new AndroidJavaClass ("com.unity3d.player.UnityPlayer")) {
				using (AndroidJavaObject jo = jc.GetStatic<AndroidJavaObject> ("currentActivity")) {
					//调用setroledata接口
					setRoleData (jo.GetRawObject (), "1", "hunter", "30", "1", "1");

					//调用setdata接口测试 
					SFJSONObject jsonObject = new SFJSONObject ();
		
					jsonObject.put ("roleId", "1");
					jsonObject.put ("roleName", "猎人");
					jsonObject.put ("roleLevel", "100");
					jsonObject.put ("zoneId", "1");
					jsonObject.put ("zoneName", "阿狸一区");
					jsonObject.put ("balance", "0");
					jsonObject.put ("vip", "1");
					jsonObject.put ("partyName", "无帮派");
					jsonObject.put ("roleCTime", "21322222");
					jsonObject.put ("roleLevelMTime", "54456556");
			
					//第二个，CreateRole, EnterServer, LevelUp，other对应的值都是string
					setData (jo.GetRawObject (), "createrole", jsonObject.ToString ());
					setData (jo.GetRawObject (), "levelup", jsonObject.toString ());
					setData (jo.GetRawObject (), "enterServer", jsonObject.toString ());
					setData (jo.GetRawObject (), "loginGameRole", jsonObject.toString ());
				}
			}
		} else {
			bLogined = false;
		}
	}
	
	// 生成登录检查访问的URL
	private string createLoginURL ()
	{
		if (user == null) {
			return null;
		}
		StringBuilder builder = new StringBuilder ();
		// Builds, for example, base?app=A&sdk=B&uin=C&sess=D, with each value passed through
		// ToUrlEncode.
		builder.Append (CP_LOGIN_CHECK_URL);
		builder.Append ("?app=");
		builder.Append (ToUrlEncode (user.getProductCode ()));
		builder.Append ("&sdk=");
		builder.Append (ToUrlEncode (user.getChannelId ()));
		builder.Append ("&uin=");
		builder.Append (ToUrlEncode (user.getChannelUserId ()));
		builder.Append ("&sess=");
		builder.Append (ToUrlEncode (user.getToken ()));
		return builder.ToString ();
	}
	
	//退出结果接口
	void ExitResult (string result)
	{
		Debug.Log ("------------ExitResult=" + result);
		
		SFJSONObject jsonObject = new SFJSONObject (result);
		string res = (string)jsonObject.get ("result");
		string data = (string)jsonObject.get ("data");
		// Result "0" quits only when data is "true"; result "1" quits at once.
		if ("0" == res) {
			if (data.Equals ("true")) {
				Application.Quit ();
			} else if (data.Equals ("false")) {
			}
		} else if ("1" == res) {
			Application.Quit ();
		}
	}
	
	private string str = "show result";
	/// <summary>
	/// Maps a product ID to the price passed to the native pay call; a missing key reads as 0 in
	/// PayToAndroid.
	/// </summary>
	Dictionary<string, int> payIdDic = new Dictionary<string, int> ();
	private int _GemA_PayMoney = 300;
	private int _GemB_PayMoney = 800;
	private int _GemC_PayMoney = 1600;
	private int _GemD_PayMoney = 3000;
	private GameDataManager _gdMng = null;
	private ChargeableManager _chargeableMgr = null;
	
	private IndepedentBuyGemDialog _dialogChargeableCom = null;

	private void initPayID(){
		payIdDic.Add (TALVOZODefine.ProductIDGemA, (int)TALVOZODefine.PayMoneyGem1);
		payIdDic.Add (TALVOZODefine.ProductIDGemB, (int)TALVOZODefine.PayMoneyGem2);
		payIdDic.Add (TALVOZODefine.ProductIDGemC, (int)TALVOZODefine.PayMoneyGem3);
		payIdDic.Add (TALVOZODefine.ProductIDGemD, (int)TALVOZODefine.PayMoneyGem4);

		payIdDic.Add (TALVOZODefine.ProductIDGiftBox, (int)TALVOZODefine.PayMoney_GiftBox);
	}

	private string _payName = null;
	talvozoIAPInterface _iapMgr = null;
	string _productId = null;

	public void BuyProduct(string productId, talvozoIAPInterface iapMgr)
	{
		// The ID is kept so LoginResult can start the payment once login finishes.
		_productId = productId;
		_iapMgr = iapMgr;

		Debug.Log ("productId" + productId + "bLogined" +bLogined);
		if(!bLogined)
		{
			Login ();
		}
		else
		{
			PayToAndroid( productId, null);
		}
	}

	//统一调用计费
	//callbackInfo计费透传参数，计费结果回调接口会返回该字符串
	public void PayToAndroid (string buykey, commonCallback paySucessCb = null)
	{
		// Only one payment at a time: the flag stays set until PayResult arrives, or until the
		// product lookup fails.
		if(isCharging){
			return;
		}
		if (buykey == null || buykey == string.Empty) {
			return;
		}

		isCharging = true;
		int payMoney = 0;
		// TryGetValue leaves payMoney at 0 for an unknown ID, and the check below treats 0 as not
		// found.
		payIdDic.TryGetValue (buykey, out payMoney);

		if (payMoney == 0) {
			Debug.LogError ("未找到payName");

			GameObject dialog = TALVOZOSpriteFactory.sharedPrefabManager ().CreateDialogAlert (dialogParent);
			dialog.GetComponent<DialogAlert> ().Show ("未找到商品ID", "未找到商品ID", null, null, false, 1.3f);
			isCharging = false;
			return;
		}
		// These are stored before the native call because PayResult reads _payName to decide what
		// to grant.
		_paySucessCb = paySucessCb;
		_payName = buykey;

		using (AndroidJavaClass jc = new AndroidJavaClass ("com.unity3d.player.UnityPlayer")) {
			using (AndroidJavaObject jo = jc.GetStatic<AndroidJavaObject> ("currentActivity")) {
				// The arguments are the price, the product ID as item name, a count of 1, the
				// pass-through string from GetPayInfoToStr, the sync URL and the name of the
				// result method on this object.
				CALL_AndroidPay (jo.GetRawObject (), "BillingManager", payMoney, buykey, 1, GetPayInfoToStr (buykey), CP_PAY_SYNC_URL, "PayResult");
				Debug.Log ("Pay from unity" + payMoney + "CP_PAY_SYNC_URL:" + CP_PAY_SYNC_URL);
			}
		}
	}
	
	//支付结果接口
	public void PayResult (string result)
	{
		// Both values are cleared before parsing, so every result code, even an unknown one,
		// allows the next purchase.
		isCharging = false;
		_productId = null;
		Debug.Log ("------------PayResult=" + result);
		
		SFJSONObject jsonObject = new SFJSONObject (result);
		string res = (string)jsonObject.get ("result");
		string customParams = (string)jsonObject.get ("customParams");
		// "0" grants the product, while "1" and "2" only show an alert; the product is granted
		// only on "0".
		if ("0" == res) {
			str = "pay result = pay success " + customParams;
			Debug.Log (str + "PayID:" + _payName);
			// 支付成功
			// 购买后的相关操作（主要是金币的变化）
			PaySucess (_payName);
		} else if ("1" == res) {
			str = "pay result = pay failure" + customParams;
			GameObject dialog = TALVOZOSpriteFactory.sharedPrefabManager ().CreateDialogAlert (dialogParent);
			dialog.GetComponent<DialogAlert> ().Show ("充值失败", "充值失败", null, null, false, 1.3f);
		} else if ("2" == res) {
			str = "pay result = pay cancel" + customParams;
			Debug.LogWarning ("充值取消:" + str);

			GameObject dialog = TALVOZOSpriteFactory.sharedPrefabManager ().CreateDialogAlert (dialogParent);
			dialog.GetComponent<DialogAlert> ().Show ("充值取消", "充值取消", null, null, false, 1.3f);
		}
	}

	
	public void PaySucess (string payID)
	{
		uint num = 0;

		// Each gem ID adds its own amount and sets num, and only gem products make num non-zero.
		if (payID == TALVOZODefine.ProductIDGemA) {
			num = TALVOZODefine.ChargeGem1;
			_gdMng.AddGem (num);
		}

		if (payID == TALVOZODefine.ProductIDGemB) {
			num = TALVOZODefine.ChargeGem2;
			_gdMng.AddGem (num);
		}
		
		if (payID == TALVOZODefine.ProductIDGemC) {
			num = TALVOZODefine.ChargeGem3;
			_gdMng.AddGem (num);
		}
		
		if (payID == TALVOZODefine.ProductIDGemD) {
			num = TALVOZODefine.ChargeGem4;
			_gdMng.AddGem (num);
		}

		// The gift box grants its items and shows its own panel in takeGiftBox, and also records
		// that the first gift box was bought.
		if (payID == TALVOZODefine.ProductIDGiftBox)
		{
			takeGiftBox();

			GameDataManager.Instance().AddDoneGuide(TALVOZODefine.BuyFirstGiftBoxRecord);
		}

		// The gem reward panel appears only for gem products, because num stays 0 for the gift
		// box.
		if (num > 0) {
			GameObject RewardPanel = (GameObject)TALVOZOSpriteFactory.sharedPrefabManager ().CreateDialogRewardPanel (dialogParent);
			DialogRewardPanel dialog = RewardPanel.GetComponent<DialogRewardPanel> ();
			List<TALVOZORewardItemData> dataList = new List<TALVOZORewardItemData> ();
			TALVOZORewardItemData data = new TALVOZORewardItemData ();
			data._type = TALVOZOGameItemType.Gem;
			data._count = ((int)num);
			dataList.Add (data);
			string descriptionText = LocalTextManager.SharedTextManager ().GetText (196, null, null, null, null, null);
			dialog.Show (dataList, null, descriptionText);
		}

		if(_paySucessCb != null)
		{
			_paySucessCb();
		}

		// Closes the separate buy-gem dialog if the IAP manager still holds one open.
		if(talvozoIAPManager.Instance()._IndepedentBuyGemDialog != null)
		{
			talvozoIAPManager.Instance()._IndepedentBuyGemDialog.btnCloseClick(null);
		}
	}

	void takeGiftBox ()
	{
		GameObject giftItemPanel = (GameObject)TALVOZOSpriteFactory.sharedPrefabManager ().CreateDialogRewardPanel (dialogParent);
		DialogRewardPanel dialog = giftItemPanel.GetComponent<DialogRewardPanel> ();
		List<TALVOZORewardItemData> dataList = new List<TALVOZORewardItemData> ();
		// Each of the six slots is added only when its item type is non-zero; the type value is
		// cast straight to the item enum.
		if (TALVOZODefine.GiftBoxReward1 != 0) {
			TALVOZORewardItemData data = new TALVOZORewardItemData ();
			data._type = (TALVOZOGameItemType)((int)TALVOZODefine.GiftBoxReward1);
			data._count = ((int)TALVOZODefine.GiftBoxReward1Count);
			dataList.Add (data);
		}
		
		if (TALVOZODefine.GiftBoxReward2 != 0) {
			TALVOZORewardItemData data2 = new TALVOZORewardItemData ();
			data2._type = (TALVOZOGameItemType)((int)TALVOZODefine.GiftBoxReward2);
			data2._count = ((int)TALVOZODefine.GiftBoxReward2Count);
			dataList.Add (data2);
		}
		
		if (TALVOZODefine.GiftBoxReward3 != 0) {
			TALVOZORewardItemData data3 = new TALVOZORewardItemData ();
			data3._type = (TALVOZOGameItemType)((int)TALVOZODefine.GiftBoxReward3);
			data3._count = ((int)TALVOZODefine.GiftBoxReward3Count);
			dataList.Add (data3);
		}
		
		if (TALVOZODefine.GiftBoxReward4 != 0) {
			TALVOZORewardItemData data4 = new TALVOZORewardItemData ();
			data4._type = (TALVOZOGameItemType)((int)TALVOZODefine.GiftBoxReward4);
			data4._count = ((int)TALVOZODefine.GiftBoxReward4Count);
			dataList.Add (data4);
		}
		
		if (TALVOZODefine.GiftBoxReward5 != 0) {
			TALVOZORewardItemData data5 = new TALVOZORewardItemData ();
			data5._type = (TALVOZOGameItemType)((int)TALVOZODefine.GiftBoxReward5);
			data5._count = ((int)TALVOZODefine.GiftBoxReward5Count);
			dataList.Add (data5);
		}
		
		if (TALVOZODefine.GiftBoxReward6 != 0) {
			TALVOZORewardItemData data6 = new TALVOZORewardItemData ();
			data6._type = (TALVOZOGameItemType)((int)TALVOZODefine.GiftBoxReward6);
			data6._count = ((int)TALVOZODefine.GiftBoxReward6Count);
			dataList.Add (data6);
		}
		string descriptionText = LocalTextManager.SharedTextManager ().GetText (196, null, null, null, null, null);
		dialog.Show (dataList, null, descriptionText);
		
		// Items are granted after the panel is shown, using the same list the panel displays.
		GameItemManager.SharedGameItemManager ().AddReward (dataList);
	}

	//安卓计费回调处理支付失败，前提是SDK支持回调
	public void OnPayFaildrFromAndroid (string message)
	{
		Debug.LogError ("充值失败：" + message);
		GameObject dialog = TALVOZOSpriteFactory.sharedPrefabManager ().CreateDialogAlert (dialogParent);
		dialog.GetComponent<DialogAlert> ().Show ("充值失败", "充值失败", null, null, false, 1.3f);
	}
	
	public string getUserID ()
	{
		return APaymentHelper.Instance.getUserId ().ToString ();
	}
	
	public string getPhoneNum ()
	{
		return "4000000000";
	}

	private void Update ()
	{

	}
	
#region 工具
	// UrlEncode字符串转换
	public static string ToUrlEncode (string strCode)
	{
		// Keeps ASCII letters and digits and turns every other UTF-8 byte into % plus lowercase
		// hex; for example "a b" becomes "a%20b" and "é" becomes "%c3%a9". A null argument makes
		// GetBytes throw.
		StringBuilder sb = new StringBuilder ();
		byte[] byStr = System.Text.Encoding.UTF8.GetBytes (strCode); 
		Regex regKey = new Regex ("^[A-Za-z0-9]+$");
		for (int i = 0; i < byStr.Length; i++) {
			string strBy = Convert.ToChar (byStr [i]).ToString ();
			if (regKey.IsMatch (strBy)) {
				sb.Append (strBy);
			} else {
				sb.Append ("%" + Convert.ToString (byStr [i], 16));
			}
		}
		return sb.ToString ();
	}
	
	public static string executeHttpGet (string str)
	{
		// The response body is decoded as UTF-8; only WebException is caught and returns null, and
		// other exceptions propagate.
		using (WebClient MyWebClient = new WebClient ()) {
			try {
				byte[] pageData = MyWebClient.DownloadData (str);
				return System.Text.Encoding.UTF8.GetString (pageData);
			} catch (WebException e) {
				Debug.LogError (e);
				return null;
			}
		}
	}
#endregion


#region 工具
	// 生成支付透传参数(参考)
	public string GetPayInfoToStr (string payID)
	{
		string userId;
		// Unknown IDs keep the plain "Gem" prefix.
		string payName = "Gem";

		if (payID == TALVOZODefine.ProductIDGiftBox) {
			payName = "GiftBox";
		}
		else if (payID == TALVOZODefine.ProductIDGemA) 
		{
			payName = "Gem"+TALVOZODefine.ChargeGem1;
		}
		else if (payID == TALVOZODefine.ProductIDGemB) 
		{
			payName = "Gem"+TALVOZODefine.ChargeGem2;
		}
		else if (payID == TALVOZODefine.ProductIDGemC) 
		{
			payName = "Gem"+TALVOZODefine.ChargeGem3;
		}
		else if (payID == TALVOZODefine.ProductIDGemD) 
		{
			payName = "Gem"+TALVOZODefine.ChargeGem4;
		}

		userId = GameDataManager.Instance().AccountData.GetUserInfo().Id.ToString();

		// For example, gem A with a hypothetical ChargeGem1 of 60 and user id 42 gives "Gem60_42";
		// the SDK returns this string in its pay callback.
		string s = payName + "_" + userId;
		Debug.Log ("PayInfoJson:" + s);

		return s;
	}
#endregion
	
#region Java接口
	
	//关闭一接通SDK
	[DllImport("gangaOnlineUnityHelper", EntryPoint="exit")]
	private static extern void exit (IntPtr context, string gameObject, string listener);
	
	//设置一接通SDK环境
	[DllImport("gangaOnlineUnityHelper", EntryPoint="onCreate_listener")]
	private static extern void onCreate_listener (IntPtr context, string gameObject, string listener);
	
	//登录接口
	[DllImport("gangaOnlineUnityHelper", EntryPoint="login")]
	private static extern void login (IntPtr context, string customParams);
		
	//退出账户
	[DllImport("gangaOnlineUnityHelper", EntryPoint="logout")]
	private static extern void logout (IntPtr context, string customParams);
	
	//计费
	[DllImport("gangaOnlineUnityHelper", EntryPoint="charge")]
	private static extern void charge (IntPtr context, string gameObject, string itemName, int unitPrice, int count, string callBackInfo, string callBackUrl, string payResultListener);
	
	/// <summary>
	/// Bound to the native "pay" entry point; context is the activity's raw JNI pointer from
	/// GetRawObject.
	/// </summary>
	[DllImport("gangaOnlineUnityHelper", EntryPoint="pay")]
	private static extern void CALL_AndroidPay (IntPtr context, string gameObject, int unitPrice, string unitName, int count, string callBackInfo, string callBackUrl, string payResultListener);
	
	[DllImport("gangaOnlineUnityHelper", EntryPoint="payExtend")]
	private static extern void payExtend (IntPtr context, string gameObject, int unitPrice, string unitName, string itemCode, string remain, int count, string callBackInfo, string callBackUrl, string payResultListener);
	
	[DllImport("gangaOnlineUnityHelper", EntryPoint="setRoleData")]
	private static extern void setRoleData (IntPtr context, string roleId, string roleName, string roleLevel, string zoneId, string zoneName);
	
	[DllImport("gangaOnlineUnityHelper", EntryPoint="setData")]
	private static extern void setData (IntPtr context, string key, string value);
	
	/// <summary>
	/// Registers the GameObject and method that login results are delivered to.
	/// </summary>
	[DllImport("gangaOnlineUnityHelper", EntryPoint="setLoginListener")]
	private static extern void setLoginListener (IntPtr context, string gameObject, string listener);
	
	[DllImport("gangaOnlineUnityHelper", EntryPoint="extend")]
	private static extern void extend (IntPtr context, string data, string gameObject, string listener);

	[DllImport("gangaOnlineUnityHelper", EntryPoint="isMusicEnabled")]
	private static extern bool isMusicEnabled (IntPtr context);
#endregion
}
