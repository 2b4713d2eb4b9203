using System;
using UnityEngine;
using NORDETIAGameKit;
using WuZiLianZhu;

/// <summary>
/// The lose dialog: the stage lost, and repeat or home, which hand back to the scene. The win
/// dialogs build on it.
/// </summary>
public class DialogGameLose : NORDETIADialogBase
{
    public UILabel lblStageId;
    public GameObject btnRepeat;
    public GameObject btnHome;

    private Action _goToHome;
    private Action _repeat;

    public void Show(StageConfig stagecofig, Action delegateGoToHome, Action delegateRepeat)
    {
        _goToHome = delegateGoToHome;
        _repeat = delegateRepeat;
        lblStageId.text = stagecofig.id.ToString();
        UIEventListener.Get(btnRepeat).onClick = btnRepeatClick;
        UIEventListener.Get(btnHome).onClick = btnHomeClick;
        doShowDialog();
    }

    public void btnRepeatClick(GameObject go)
    {
        close();
        _repeat();
    }

    public void btnHomeClick(GameObject go)
    {
        close();
        _goToHome();
    }
}
