using UnityEngine;
using TTPGameKit;

/// <summary>
/// A message with a title. OK (or the time given, when it is above 0) closes it and runs the OK
/// callback; the close button, shown only when asked for, closes it with the close callback.
/// </summary>
public class DialogAlert : TTPDialogBase
{
    public UILabel lblContent;

    public void Show(string title, string content)
    {
        Show(title, content, null, null, false, 0f);
    }

    public void Show(string title, string content, TTPTools.commonCallback cbOk, TTPTools.commonCallback cbClose, bool isShowClose, float autoCloseTime)
    {
        lblTitle.text = title;
        lblContent.text = content;
        fw = cbOk;
        _cbClose = cbClose;
        doShowDialog();
        btnClose.SetActive(isShowClose);
        if (autoCloseTime > 0)
        {
            Invoke("autoClose", autoCloseTime);
        }
    }

    void autoClose()
    {
        btnOkClick(gameObject);
    }
}
