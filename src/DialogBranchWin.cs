using System;
using UnityEngine;
using WuZiLianZhu;

public class DialogBranchWin : MonoBehaviour
{
    public void Show(StageConfig stagecofig, TALVOZOStageDifficulty stageDifficulty, TALVOZOStageRecord stageRecord, int gameScore, Action delegateGoToHome, Action delegateRepeat, Action delegateNextStage)
    {
    }
}
