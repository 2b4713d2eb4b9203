/*
 * On click, creates a dialog prefab as a child at PlayerMapDefine.DIALOG_ZPOS. If it carries a
 * TTPDialogBase, it shows a test title and message with OK and close handlers that only log.
 */
using UnityEngine;
using TTPGameKit;
using WuZiLianZhu;

public class testDialogController : MonoBehaviour {

	public GameObject prefabDialog;

	public void btnClick()
	{
		Debug.Log ("btnClick");

		GameObject goDialog = TTPTools.createDialogObject(this.gameObject, 
		                                                  prefabDialog,
		                                                  PlayerMapDefine.DIALOG_ZPOS,
		                                                  0.1f);
		
		TTPDialogBase dialogBase = goDialog.GetComponent<TTPDialogBase>();
		// A prefab without TTPDialogBase is still created, but no dialog content is shown.
		if(dialogBase != null)
		{
			dialogBase.Show("Test",
			                "Test Dialog Base",
			                btnDialogOkClick,
			                btnDialogCloseClick,
			                true
			                );
		}
	}

	void btnDialogOkClick()
	{
		Debug.Log ("btnDialogOkClick");
	}

	void btnDialogCloseClick()
	{
		Debug.Log ("btnDialogCloseClick");
	}
}
