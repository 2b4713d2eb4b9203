using System;
using UnityEngine;
using WuZiLianZhu;

public class DialogGameLose : MonoBehaviour
{
    public void Show(StageConfig stagecofig, Action delegateGoToHome, Action delegateRepeat)
    {
    }
}
