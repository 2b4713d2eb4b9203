using System;
using System.Collections.Generic;
using UnityEngine;
using NORDETIAGameKit;
using WuZiLianZhu;

/// <summary>
/// The end of an endless game: its score and the five best scores. A score among the best is kept
/// on this device and, online, sent to the server's endless rank. Home hands back to the scene.
/// </summary>
public class DialogEndlessModeFinish : NORDETIADialogBase
{
    public UILabel lblScore;
    public UILabel lblBestScores;
    public GameObject goNewRecord;
    public GameObject btnHome;

    private Action _goToHome;

    public void Show(StageConfig stagecofig, GameLogic gameLogic, Action delegateGoToHome)
    {
        _goToHome = delegateGoToHome;
        GameDataManager dataManager = GameDataManager.Instance();
        int score = gameLogic.GetScore();

        bool isBest = EndlessMode.IsInBestScore(score, dataManager.GetEndlessRecord());
        if (isBest)
        {
            dataManager.AddEndlessRecord(score);
            if (dataManager.OptionData.GetNetworkMode() == NetworkMode.Online)
            {
                TALVOZOServer.SharedServer().SetEndlessScore(stagecofig.id, score);
            }
        }
        goNewRecord.SetActive(isBest);
        lblScore.text = score.ToString();
        lblBestScores.text = string.Join(" ", dataManager.GetEndlessRecord());
        UIEventListener.Get(btnHome).onClick = btnHomeClick;
        doShowDialog();
    }

    public void btnHomeClick(GameObject go)
    {
        close();
        _goToHome();
    }
}
