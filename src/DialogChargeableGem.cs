/*
 * Offers four charge buttons, each passing a fixed pay-type string, PayTypeA through PayTypeD, to
 * the payment manager given to Show, and labels a number from the shared manager's getPhoneNum.
 */
using UnityEngine;

public class DialogChargeableGem: TTPDialogBase {
	public GameObject btncChargeA;
	public GameObject btncChargeB;
	public GameObject btncChargeC;
	public GameObject btncChargeD;
	public UILabel lblPhoneNum;
	
	/// <summary>
	/// Set by Show; every click handler calls PayToAndroid on it.
	/// </summary>
	APaymentMgr _chargeableMgr;
	
	
	
	/// <summary>
	/// Listeners are attached before the dialog appears, while _cbClose is assigned only after
	/// doShowDialog.
	/// </summary>
	public void Show(APaymentMgr chargeableMgr,TTPGameKit.TTPTools.commonCallback cbClose)
	{
		_chargeableMgr = chargeableMgr;
		AddEventListener ();
		doShowDialog();
		_cbClose = cbClose;
		setOhterInfo ();
	}
	
	public void AddEventListener()
	{
		UIEventListener.Get(btncChargeA).onClick = ChargeableAClick;
		UIEventListener.Get(btncChargeB).onClick = ChargeableBClick;
		UIEventListener.Get(btncChargeC).onClick = ChargeableCClick;
		UIEventListener.Get(btncChargeD).onClick = ChargeableDClick;
	}

    public void ChargeableAClick(GameObject go)
    {
        _chargeableMgr.PayToAndroid("PayTypeA");
    }

    public void ChargeableBClick(GameObject go)
    {
        _chargeableMgr.PayToAndroid("PayTypeB");
    }

    public void ChargeableCClick(GameObject go)
    {
        _chargeableMgr.PayToAndroid("PayTypeC");
    }

    public void ChargeableDClick(GameObject go)
    {
        _chargeableMgr.PayToAndroid("PayTypeD");
    }


    private void setOhterInfo()
    {
        lblPhoneNum.text = "客服电话： " + APaymentMgr.sharedManager().getPhoneNum();
	}
	
}
