/*
 * Runs the in-game purchase flow. It opens the shop or the gem-purchase dialog under a parent
 * object and forwards the chosen product id to YijieIAP, with itself as the listener. When the
 * purchase succeeds, it grants gems or a gift box and shows a reward panel. The parent passed to
 * either Show method, or to SetRewardParent, is stored and later used as the reward panel's
 * parent, so one of them must run before a purchase succeeds. The success callback from BuyProduct
 * and the last opened gem dialog are kept in fields, so only the latest purchase's callback runs
 * and that dialog is closed after success.
 */
using UnityEngine;
using System.Collections.Generic;

public class talvozoIAPManager : MonoBehaviour, talvozoIAPInterface {
    /// <summary>
    /// Assigned in Awake, so the last component to wake wins, and Instance returns null until one
    /// has woken.
    /// </summary>
    public static talvozoIAPManager mInst = null;

    GameObject _dialogParent = null;
    /// <summary>
    /// Every BuyProduct call overwrites this, including with null.
    /// </summary>
    TTPGameKit.TTPTools.commonCallback _cbBuySucess = null;
    [HideInInspector]
    public IndepedentBuyGemDialog _IndepedentBuyGemDialog = null;

    public static talvozoIAPManager Instance() {
        return mInst;
    }

    void Awake() {
        mInst = this;
    }

    //显示商店成功则返回该商店物件
    public GameObject ShowDialogShop(GameObject goParent, TTPGameKit.TTPTools.commonCallback cbClose) {
        SetRewardParent(goParent);

        GameObject go = TALVOZOSpriteFactory.sharedPrefabManager().CreateDialogShop(goParent);
        DialogGameShop dialog = go.GetComponent<DialogGameShop>();
        dialog.Show(cbClose);

        // Called with a null sender right after Show.
        dialog.OnChargeTagClick(null);

        return go;
    }

    public void SetRewardParent(GameObject goParent) {
        _dialogParent = goParent;
    }

    public GameObject ShowDialogIndepedentBuyGem(GameObject goParent, TTPGameKit.TTPTools.commonCallback cbClose) {
        SetRewardParent(goParent);

        GameObject go = TALVOZOSpriteFactory.sharedPrefabManager().CreateDialogChargeable(goParent);
        IndepedentBuyGemDialog dialog = go.GetComponent<IndepedentBuyGemDialog>();
        // The dialog gets BuyProduct as its purchase handler, so its product buttons route back
        // through this manager.
        dialog.Show(new IAPBuyProductCallback(this.BuyProduct), cbClose, true);

        _IndepedentBuyGemDialog = dialog;

        return go;
    }

    //购买游戏币
    public void BuyProduct(string productId, TTPGameKit.TTPTools.commonCallback cbBuySucess = null) {
        Debug.Log("talvozoIAPManager::BuyProduct() " + productId);
        // A null argument is stored too, which drops any callback left from an earlier purchase.
        _cbBuySucess = cbBuySucess;
		// Results come back through this object's SuccessBuy, FailBuy and CancleBuy.
		YijieIAP.sharedManager().BuyProduct(productId, this);
    }

    public void ShowBillingClose() {
        // Uses a fixed scene path. If nothing is found, Find returns null and reading gameObject
        // from it throws.
        GameObject goParent = GameObject.Find("UI Root (2D)/Camera/Anchor/Panel").gameObject;

        GameObject go = TALVOZOSpriteFactory.sharedPrefabManager().CreateDialogAlert(goParent);
        DialogAlert dialog = go.GetComponent<DialogAlert>();
        

        string strShowMessage = "游戏暂未取得版号批准，暂不予充值";

        string strOriginShowMessage = "游戏暂未取得版号批准，暂不予充值";

        // The same text is passed as both message arguments.
        dialog.Show(strShowMessage, strOriginShowMessage, null, null, false, 2f);
    }

    public void SuccessBuy(string productId) {
        GameDataManager dataMgr = GameDataManager.Instance();
        // The count stays 0 for the gift box or an unknown id, so the gem reward panel is skipped.
        // An unknown id still runs the stored callback and closes the gem dialog.
        uint gemCount = 0;
        if (productId == TALVOZODefine.ProductIDGemA) {
            gemCount = TALVOZODefine.ChargeGem1;
            dataMgr.AddGem(gemCount);
        } else if (productId == TALVOZODefine.ProductIDGemB) {
            gemCount = TALVOZODefine.ChargeGem2;
            dataMgr.AddGem(gemCount);
        } else if (productId == TALVOZODefine.ProductIDGemC) {
            gemCount = TALVOZODefine.ChargeGem3;
            dataMgr.AddGem(gemCount);
        } else if (productId == TALVOZODefine.ProductIDGemD) {
            gemCount = TALVOZODefine.ChargeGem4;
            dataMgr.AddGem(gemCount);
        } else if (productId == TALVOZODefine.ProductIDGiftBox) {
            takeGiftBox();
            // Written on every gift-box success, not only the first one.
            GameDataManager.Instance().AddDoneGuide(TALVOZODefine.BuyFirstGiftBoxRecord);
        }
        if (gemCount > 0) {
            //弹出对话
            GameObject goDialog = TALVOZOSpriteFactory.sharedPrefabManager().CreateDialogRewardPanel(_dialogParent);
            DialogRewardPanel rewardPanel = goDialog.GetComponent<DialogRewardPanel>();
            List<TALVOZORewardItemData> listReward = new List<TALVOZORewardItemData>();
            TALVOZORewardItemData rewardItem = new TALVOZORewardItemData();
            rewardItem._type = TALVOZOGameItemType.Gem;
            // The unsigned count is cast to int for the reward item.
            rewardItem._count = (int)gemCount;
            listReward.Add(rewardItem);
            string message = LocalTextManager.SharedTextManager().GetText(196, null, null, null, null, null);
            rewardPanel.Show(listReward, null, message);
        }

        if (_cbBuySucess != null) {
            _cbBuySucess();
        }

        if(_IndepedentBuyGemDialog != null) {
            _IndepedentBuyGemDialog.btnCloseClick(null);
        }
    }


    /// <summary>
    /// Builds one reward entry for each nonzero GiftBoxRewardN slot; for example, if only slots 1
    /// and 3 are nonzero, the list has two items. It shows them in a panel under the stored parent
    /// and then grants them through AddReward rather than AddGem.
    /// </summary>
    void takeGiftBox() {
        GameObject goDialog = TALVOZOSpriteFactory.sharedPrefabManager().CreateDialogRewardPanel(_dialogParent);
        DialogRewardPanel rewardPanel = goDialog.GetComponent<DialogRewardPanel>();
        List<TALVOZORewardItemData> listReward = new List<TALVOZORewardItemData>();
        if (TALVOZODefine.GiftBoxReward1 != 0) {
            TALVOZORewardItemData rewardItem = new TALVOZORewardItemData();
            rewardItem._type = (TALVOZOGameItemType)TALVOZODefine.GiftBoxReward1;
            rewardItem._count = TALVOZODefine.GiftBoxReward1Count;
            listReward.Add(rewardItem);
        }
        if (TALVOZODefine.GiftBoxReward2 != 0) {
            TALVOZORewardItemData rewardItem = new TALVOZORewardItemData();
            rewardItem._type = (TALVOZOGameItemType)TALVOZODefine.GiftBoxReward2;
            rewardItem._count = TALVOZODefine.GiftBoxReward2Count;
            listReward.Add(rewardItem);
        }
        if (TALVOZODefine.GiftBoxReward3 != 0) {
            TALVOZORewardItemData rewardItem = new TALVOZORewardItemData();
            rewardItem._type = (TALVOZOGameItemType)TALVOZODefine.GiftBoxReward3;
            rewardItem._count = TALVOZODefine.GiftBoxReward3Count;
            listReward.Add(rewardItem);
        }
        if (TALVOZODefine.GiftBoxReward4 != 0) {
            TALVOZORewardItemData rewardItem = new TALVOZORewardItemData();
            rewardItem._type = (TALVOZOGameItemType)TALVOZODefine.GiftBoxReward4;
            rewardItem._count = TALVOZODefine.GiftBoxReward4Count;
            listReward.Add(rewardItem);
        }
        if (TALVOZODefine.GiftBoxReward5 != 0) {
            TALVOZORewardItemData rewardItem = new TALVOZORewardItemData();
            rewardItem._type = (TALVOZOGameItemType)TALVOZODefine.GiftBoxReward5;
            rewardItem._count = TALVOZODefine.GiftBoxReward5Count;
            listReward.Add(rewardItem);
        }
        if (TALVOZODefine.GiftBoxReward6 != 0) {
            TALVOZORewardItemData rewardItem = new TALVOZORewardItemData();
            rewardItem._type = (TALVOZOGameItemType)TALVOZODefine.GiftBoxReward6;
            rewardItem._count = TALVOZODefine.GiftBoxReward6Count;
            listReward.Add(rewardItem);
        }
        string message = LocalTextManager.SharedTextManager().GetText(196, null, null, null, null, null);
        rewardPanel.Show(listReward, null, message);

        // The grant runs after the panel is shown. If every slot is zero, the panel still opens
        // and AddReward gets an empty list.
        GameItemManager.SharedGameItemManager().AddReward(listReward);
    }

    public void FailBuy(string productId, string strMessage) {
        // A failure is only logged. The stored success callback stays in place and no dialog is
        // closed.
        Debug.Log("talvozoIAPManager::FailBuy() " + productId + ", " + strMessage);
    }

    /// <summary>
    /// A cancellation takes no action and leaves all stored state unchanged.
    /// </summary>
    public void CancleBuy(string productId, string strMessage) {
    }
}
