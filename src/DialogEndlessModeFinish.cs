using System;
using UnityEngine;
using WuZiLianZhu;

public class DialogEndlessModeFinish : MonoBehaviour
{
    public void Show(StageConfig stagecofig, GameLogic gameLogic, Action delegateGoToHome)
    {
    }
}
