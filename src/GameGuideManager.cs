using System;
using System.Collections.Generic;
using UnityEngine;
using WuZiLianZhu;

/// <summary>
/// The game scene's guides. A guide is shown once: beginning it marks it seen for this player
/// (GameDataManager's local flags, which the scene checks) and goes on with what follows it. The
/// stages' own guide steps are not in src/, so no stage has one.
/// </summary>
public class GameGuideManager
{
    static GameGuideManager mInst = null;

    public static GameGuideManager SharedGameGuideManagerManager()
    {
        if (mInst == null)
        {
            mInst = new GameGuideManager();
        }
        return mInst;
    }

    List<GameObject> _lstHightLight = new List<GameObject>();

    public int GetGameGuideID(int stageId)
    {
        return 0;
    }

    public void BeginNewGuide(int guideID)
    {
        BeginNewGuide(guideID, null);
    }

    public void BeginNewGuide(int guideID, Action guideDone)
    {
        GameDataManager.Instance().SetLocalPrefas(guideID, 1);
        if (guideDone != null)
            guideDone();
    }

    /// <summary>
    /// The objects the running guide points at.
    /// </summary>
    public void ResetHightLight(List<GameObject> lstHightLight)
    {
        _lstHightLight = lstHightLight;
    }
}
