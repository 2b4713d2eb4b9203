/*
 * Init rebuilds one goal item per clear goal and starts a coroutine that, after ShowGoalsTime,
 * moves them all to the panel and then calls the start callback. Two lists run side by side, items
 * and goal types, in Init's order. UpdateGoal pairs items with the incoming goals by index, so
 * that list must keep the same order. ClearGoal empties both lists at once.
 */
using System;
using System.Collections.Generic;
using UnityEngine;
using WuZiLianZhu;

/// <summary>
/// The stage's goals: shown large when the stage opens, then moved into the panel at the top, where
/// each counts what is done of it.
/// </summary>
public class UIStageGoalPanel : MonoBehaviour
{
    public GameObject goTopMission;
    public UIGrid gridGoals;
    public GameObject prefabStageClearGoalItem;

    const float ShowGoalsTime = 1.0f;
    const float MoveToPanelTime = 0.4f;

    List<StageClearGoalItem> _lstItem = new List<StageClearGoalItem>();
    List<int> _lstGoalType = new List<int>();

    public void Init(StageConfig stagecofig, List<TALVOZOStageClearGoal> lstClearGoal, Action showSpriteAndDelayStartGame)
    {
        ClearGoal();
        gameObject.SetActive(true);
        foreach (TALVOZOStageClearGoal goal in lstClearGoal)
        {
            GameObject go = NGUITools.AddChild(gridGoals.gameObject, prefabStageClearGoalItem);
            go.name = "StageClearGoalItem" + _lstItem.Count;
            StageClearGoalItem item = go.GetComponent<StageClearGoalItem>();
            item.init(goal);
            _lstItem.Add(item);
            _lstGoalType.Add(goal.type);
        }
        // The callback runs 1.4 seconds later: 1.0 shown large, plus 0.4 for the move.
        StartCoroutine(moveGoalsToPanel(showSpriteAndDelayStartGame));
    }

    System.Collections.IEnumerator moveGoalsToPanel(Action done)
    {
        yield return new WaitForSeconds(ShowGoalsTime);
        foreach (StageClearGoalItem item in _lstItem)
        {
            item.PlayAnimMoveToPanel(item.transform.localPosition, Vector3.one, MoveToPanelTime);
        }
        yield return new WaitForSeconds(MoveToPanelTime);
        if (done != null)
            done();
    }

    /// <summary>
    /// Whether this step's clears (with the bombs' chain) hit any of the goals' kinds.
    /// </summary>
    public bool HasGoalInAllClear(ClearResult clearResult)
    {
        // Each probe goal starts at 1 and is counted against this step's clears only, so the
        // stage's real goal counts stay untouched.
        List<TALVOZOStageClearGoal> lstOpen = new List<TALVOZOStageClearGoal>();
        foreach (int type in _lstGoalType)
            lstOpen.Add(new TALVOZOStageClearGoal(type, 1));
        StageGoal goals = new StageGoal(lstOpen);
        for (ClearResult cr = clearResult; cr != null; cr = cr.bombClearResult)
            goals.Count(cr);
        return goals.lstClearGoal.Exists(goal => goal.value == 0);
    }

    public void UpdateGoal(List<TALVOZOStageClearGoal> lstClearGoal, Action<List<TALVOZOStageClearGoal>, float> playShakeResidualGoals)
    {
        // Stops at the shorter list, so any extra goals or items are left as they are.
        for (int i = 0; i < lstClearGoal.Count && i < _lstItem.Count; ++i)
        {
            _lstItem[i].updateNum(lstClearGoal[i].value);
        }
        if (playShakeResidualGoals != null)
            playShakeResidualGoals(lstClearGoal.FindAll(goal => goal.value > 0), MoveToPanelTime);
    }

    public void PlayClearGoalAnimate(SpriteTile st, GameObject goEffectNode)
    {
        st.DelayPlayShakeRotaion(0);
    }

    public void PlayGoalsCompleteAnim(float delay)
    {
        // delay is used as the tween's length, not as a wait before it.
        iTween.ScaleTo(goTopMission, iTween.Hash("scale", new Vector3(1.2f, 1.2f, 1.2f), "time", delay));
    }

    public void ShowTopMission()
    {
        goTopMission.SetActive(true);
    }

    public void HideTopMission()
    {
        goTopMission.SetActive(false);
    }

    public void ClearGoal()
    {
        // Destroy takes effect only at the end of the frame, but the lists are emptied at once.
        foreach (StageClearGoalItem item in _lstItem)
            Destroy(item.gameObject);
        _lstItem.Clear();
        _lstGoalType.Clear();
    }
}
