using System;
using UnityEngine;
using TTPGameKit;

/// <summary>
/// The hint shown when a ball cannot reach the cell tapped: a ball moves only along free cells.
/// OK closes it for good (its local flag is set) and runs the callback given, if any.
/// </summary>
public class DialogConnectGuide : TTPDialogBase
{
    public UILabel lblContent;

    public void Show(Action cbClose)
    {
        lblContent.text = LocalTextManager.SharedTextManager().GetText(610);
        if (cbClose != null)
        {
            _cbClose = () => cbClose();
        }
        doShowDialog();
    }

    public override void btnOkClick(GameObject go)
    {
        GameDataManager.Instance().SetLocalPrefas(TALVOZODefine.FirstConnectWarn, 1);
        base.btnOkClick(go);
    }
}
