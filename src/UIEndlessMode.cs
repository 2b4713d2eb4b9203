using UnityEngine;
using WuZiLianZhu;

/// <summary>
/// The endless run's score and the best score it plays against.
/// </summary>
public class UIEndlessMode : MonoBehaviour
{
    public UILabel lblScore;
    public UILabel lblBestScore;

    public void Init(StageConfig stagecofig, GameLogic gameLogic)
    {
        System.Collections.Generic.List<int> lstRecord = GameDataManager.Instance().GetEndlessRecord();
        lblBestScore.text = lstRecord.Count > 0 ? lstRecord[0].ToString() : "0";
        UpdateScore(gameLogic.GetScore());
    }

    public void UpdateScore(int gameScore)
    {
        lblScore.text = gameScore.ToString();
    }
}
