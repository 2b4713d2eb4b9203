using System;
using System.Collections.Generic;
using UnityEngine;

public class APaymentMgr : MonoBehaviour
{
    public static APaymentMgr mInst = null;

    public GameObject dialogParent;

    private GameDataManager _gdMng;
    private ChargeableManager _chargeableMgr;
    private DialogChargeableGem _dialogChargeableCom;
    private string _payID;

    [System.Runtime.InteropServices.DllImport("sfunityoffline")]
    static extern void onInit(IntPtr context);

    [System.Runtime.InteropServices.DllImport("sfunityoffline")]
    static extern void onInit_listener(IntPtr context, string gameObject, string listener);

    [System.Runtime.InteropServices.DllImport("sfunityoffline")]
    static extern void onExit(IntPtr context);

    [System.Runtime.InteropServices.DllImport("sfunityoffline")]
    static extern void onExitWithUI(IntPtr context, string gameObject, string runtimeScriptMethod);

    [System.Runtime.InteropServices.DllImport("sfunityoffline")]
    static extern void pay(IntPtr context, string id, string gameObject, string runtimeScriptMethod);

    [System.Runtime.InteropServices.DllImport("sfunityoffline")]
    static extern int isPaid(IntPtr context, string id);

    [System.Runtime.InteropServices.DllImport("sfunityoffline")]
    static extern void viewMoreGames(IntPtr context);

    [System.Runtime.InteropServices.DllImport("sfunityoffline")]
    static extern int isMusicEnabled(IntPtr context);

    [System.Runtime.InteropServices.DllImport("sfunityoffline")]
    static extern void onPause(IntPtr context);

    [System.Runtime.InteropServices.DllImport("sfunityoffline")]
    static extern void onResume(IntPtr context);

    [System.Runtime.InteropServices.DllImport("sfunityoffline")]
    static extern void setPaid(IntPtr context, string id);

    [System.Runtime.InteropServices.DllImport("sfunityoffline")]
    static extern void extend(IntPtr context, string data, string gameObject, string listener);

    string str = "show result";
    private Dictionary<string, string> payIdDic = new Dictionary<string, string>();
    private string _GemA_PayID = "0";
    private string _GemB_PayID = "1";
    private string _GemC_PayID = "2";
    private string _GemD_PayID = "3";

    public static APaymentMgr sharedManager()
    {
        return mInst;
    }

    void Awake()
    {
        mInst = this;
        this.Init(null);
    }

    public void Init(ChargeableManager chargeableMgr)
    {
        _gdMng = GameDataManager.Instance();
        initPayID();
#if UNITY_ANDROID
        if (Application.platform == RuntimePlatform.Android)
        {
            using (AndroidJavaClass playerClass = new AndroidJavaClass("com.unity3d.player.UnityPlayer"))
            {
                using (AndroidJavaObject curActivity = playerClass.GetStatic<AndroidJavaObject>("currentActivity"))
                {
                    onInit(curActivity.GetRawObject());
                }
            }

        }
#endif
    }

    //打开充值界面
    public void ActiveAPayment(GameObject parent)
    {
        this.dialogParent = parent;
        this.ShowDialogChargeable();
    }

    private void initPayID()
    {
        payIdDic.Add("PayTypeA", this._GemA_PayID);
        payIdDic.Add("PayTypeB", this._GemB_PayID);
        payIdDic.Add("PayTypeC", this._GemC_PayID);
        payIdDic.Add("PayTypeD", this._GemD_PayID);
    }
    private string getPayKey(string payID)
    {
        foreach (KeyValuePair<string, string> kvp in payIdDic)
        {
            if (kvp.Value == payID)
            {
                return kvp.Key;
            }
        }
        return null;
    }

    //--------------支付闭换UI-------------
    public void ShowDialogChargeable()
    {
        var dlg = TALVOZOSpriteFactory.sharedPrefabManager().CreateDialogChargeable(this.dialogParent);
        this._dialogChargeableCom = dlg.GetComponent<DialogChargeableGem>();
        this._dialogChargeableCom.Show(this, null);
    }

    public void PayToAndroid(string buykey)
    {
        string payID = string.Empty;
        this.payIdDic.TryGetValue(buykey, out payID);
        if (string.IsNullOrEmpty(payID))
        {
            Debug.LogError("未找到payID");
            GameObject dlg = TALVOZOSpriteFactory.sharedPrefabManager().CreateDialogAlert(this.dialogParent);
            dlg.GetComponent<DialogAlert>().Show("未找到商品ID", "未找到商品ID", null, null, false, 1.3f);
            return;
        }

        this._payID = payID;
        //1.支付需要购买的物品ID
        using (AndroidJavaClass playerClass = new AndroidJavaClass("com.unity3d.player.UnityPlayer"))
        {
            using (AndroidJavaObject curActivity = playerClass.GetStatic<AndroidJavaObject>("currentActivity"))
            {
                pay(curActivity.GetRawObject(), payID, "BillingManager", "PayResult");
                Debug.LogError("::::::::::::::::::::::::::::::::::::::::::::::::::::::::::::::::::::::::::::::::::::::::::::::::::::::" +
                 "::::::::::::::::::::::::::::::::::::::::::::::::::::::::::::::::::::::::::::::::::::" +
                 "TALVOZOPayPayID" + payID +
                 "curActivity" + curActivity +
                "::::::::::::::::::::::::::::::::::::::::::::::::::::::::::::::::::::::::::::::::::::::::" +
                 "::::::::::::::::::::::::::::::::::::::::::::::::::::::::::::::::::::::::::::::::::"
                     );
            }
        }

    }
    //2.支付结果
    public void PayResult(string result)
    {
        Debug.Log("------------PayResult=" + result);
        SFJSONObject json1 = new SFJSONObject(result);
        string _str = (string)json1.get("result");
        string _customParams = (string)json1.get("customParams");
        //0 成功  1失败  2取消
        if ("0" == _str)
        {
            str = "pay result = pay success " + _customParams;
            Debug.Log(str + "PayID:" + this._payID);
            this.PaySucess(this._payID);
        }
        else if ("1" == _str)
        {
            str = "pay result = pay failure" + _customParams;
            GameObject dlg = TALVOZOSpriteFactory.sharedPrefabManager().CreateDialogAlert(this.dialogParent);
            dlg.GetComponent<DialogAlert>().Show("充值失败", "充值失败", null, null, false, 1.3f);
        }
        else if ("2" == _str)
        {
            str = "pay result = pay cancel" + _customParams;
            Debug.LogWarning("充值取消:" + str);
            GameObject dlg = TALVOZOSpriteFactory.sharedPrefabManager().CreateDialogAlert(this.dialogParent);
            dlg.GetComponent<DialogAlert>().Show("充值取消", "充值取消", null, null, false, 1.3f);
        }
    }
    public void PaySucess(string payID)
    {
        uint reward = 0;
        if (this.getPayKey(payID) == "PayTypeA")
        {
            reward = TALVOZODefine.ChatgeGemTypeA;
            this._gdMng.AddGem(reward);
            GameDataManager.Instance().AddCharge(1);
        }
        else if (this.getPayKey(payID) == "PayTypeB")
        {
            reward = TALVOZODefine.ChatgeGemTypeB;
            this._gdMng.AddGem(reward);
            GameDataManager.Instance().AddCharge(2);
        }
        else if (this.getPayKey(payID) == "PayTypeC")
        {
            reward = TALVOZODefine.ChatgeGemTypeC;
            this._gdMng.AddGem(reward);
            GameDataManager.Instance().AddCharge(3);
        }
        else if (this.getPayKey(payID) == "PayTypeD")
        {

            reward = TALVOZODefine.ChatgeGemTypeD;
            this._gdMng.AddGem(reward);
            GameDataManager.Instance().AddCharge(4);
        }
        if (reward > 0)
        {
            var dlg = TALVOZOSpriteFactory.sharedPrefabManager().CreateDialogRewardPanel(this.dialogParent);
            var rwCom = dlg.GetComponent<DialogRewardPanel>();
            List<TALVOZORewardItemData> itemsReward = new List<TALVOZORewardItemData>();
            TALVOZORewardItemData itemReward = new TALVOZORewardItemData();
            itemReward._type = TALVOZOGameItemType.Gem;
            itemReward._count = (int)reward;
            itemsReward.Add(itemReward);

            string GetItem = LocalTextManager.SharedTextManager().GetText(196);

            rwCom.Show(itemsReward, null, GetItem);
        }
    }
    //充值失败
    public void OnPayFaildrFromAndroid(string message)
    {
        Debug.LogError("充值失败：" + message);
        GameObject dlg = TALVOZOSpriteFactory.sharedPrefabManager().CreateDialogAlert(this.dialogParent);
        dlg.GetComponent<DialogAlert>().Show("充值失败", "充值失败", null, null, false, 1.3f);
    }
    public string getUserID()
    {
        return APaymentHelper.Instance.getUserId().ToString();
    }
    public string getPhoneNum()
    {
        return "4000000000";
    }

    //3.退出(回调方法ExitResult)
    void Update()
    {
#if UNITY_ANDROID
        if (Application.platform == RuntimePlatform.Android && Input.GetKeyDown(KeyCode.Escape))
        {
            using (AndroidJavaClass playerClass = new AndroidJavaClass("com.unity3d.player.UnityPlayer"))
            {
                using (AndroidJavaObject curActivity = playerClass.GetStatic<AndroidJavaObject>("currentActivity"))
                {
                    onExitWithUI(curActivity.GetRawObject(), "BillingManager", "ExitResult");
                }
            }
        }
#endif
    }

    private void ExitResult(string result)
    {
        Debug.Log("ExitResult:" + this.tag + " result:" + result);
        Application.Quit();
    }
}
