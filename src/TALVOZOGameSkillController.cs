using System;
using System.Collections.Generic;
using UnityEngine;

public class TALVOZOGameSkillController : MonoBehaviour
{
    public void Init(TALVOZOGameSceneController controller) { }
    public void ClearPower() { }
    public void ResetSkill(int skillCharge, int stageId, int a2) { }
    public void AddPower(int power) { }
    public void ChargePower(List<Vector3> lstClearPos) { }
    public bool SkillIsFill() { return false; }
    public void ShowUseSkill(Action useSkillInLose, Action gameLose) { gameLose(); }
    public void ShowBuySkill(Action useSkillInLose, Action gameLose) { gameLose(); }
}
