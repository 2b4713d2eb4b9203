using System;
using UnityEngine;
using WuZiLianZhu;

/// <summary>
/// The win dialog: as the lose dialog (the stage, repeat and home), with the score, the best score,
/// the stars the score earns and next. A win the scene gives no record for (the newest stage, or a
/// branch stage) leaves the stage's reward for the map to credit on return.
/// </summary>
public class DialogGameWin : DialogGameLose
{
    public UILabel lblScore;
    public UILabel lblBestScore;
    public GameObject goStar1;
    public GameObject goStar2;
    public GameObject goStar3;
    public GameObject btnNext;

    private Action _nextStage;

    public void Show(StageConfig stagecofig, TALVOZOStageDifficulty stageDifficulty, TALVOZOStageRecord stageRecord, int gameScore, Action delegateGoToHome, Action delegateRepeat, Action delegateNextStage)
    {
        _nextStage = delegateNextStage;
        lblScore.text = gameScore.ToString();
        lblBestScore.text = (stageRecord == null ? gameScore : Math.Max(gameScore, stageRecord.bestScore)).ToString();
        int star = stagecofig.GetStar(gameScore);
        goStar1.SetActive(star >= 1);
        goStar2.SetActive(star >= 2);
        goStar3.SetActive(star >= 3);

        if (stageRecord == null)
        {
            GameDataManager.Instance().ToGetStageReward = TALVOZOConfigManager.sharedConfigManager().GetStageRewardConfig(stagecofig.id);
        }
        UIEventListener.Get(btnNext).onClick = btnNextClick;
        Show(stagecofig, delegateGoToHome, delegateRepeat);
    }

    public void btnNextClick(GameObject go)
    {
        close();
        _nextStage();
    }
}
