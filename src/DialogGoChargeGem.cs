/*
 * Prompts the player to buy gems: the OK callback is stored in the base field fw, and the buy
 * button closes this dialog through btnCloseClick before opening the payment flow under the same
 * parent.
 */
using UnityEngine;

public class DialogGoChargeGem : TTPDialogBase
{
	public GameObject btnBuyGem;
	
	public void Show(TTPGameKit.TTPTools.commonCallback callbackOk, TTPGameKit.TTPTools.commonCallback cbClose = null)
	{	
		addEventListener();
		fw = callbackOk;
		_cbClose = cbClose;
		doShowDialog();
	}
	
	void addEventListener()
	{
		UIEventListener.Get(btnBuyGem).onClick = OnBtnBuyGemClick; 
	}

	public void OnBtnBuyGemClick(GameObject go)
	{
		btnCloseClick(null);
        APaymentMgr.sharedManager().ActiveAPayment(this.transform.parent.gameObject);
	}
}
