using System;
using System.Collections.Generic;
using UnityEngine;
using WuZiLianZhu;

/// <summary>
/// The skill bar: each ball a clear takes off charges one power, and once the power reaches the
/// stage's skill charge the skill button clears every ball of the colour the board holds most of.
/// The skill opens at TALVOZODefine.UnLockSkillStage and is used at most the times ResetSkill gives
/// in one game. On a full board the scene offers it: used when charged, or filled for
/// TALVOZODefine.FillSkillGemPrice gems; giving up (or too few gems) loses the game.
/// </summary>
public class TALVOZOGameSkillController : MonoBehaviour
{
    public UILabel lblPower;
    public GameObject btnSkill;

    private TALVOZOGameSceneController _controller;
    private int _power;
    private int _skillCharge;
    private int _usesLeft;
    private Action _useSkillInLose;
    private Action _gameLose;

    public void Init(TALVOZOGameSceneController controller)
    {
        _controller = controller;
        UIEventListener.Get(btnSkill).onClick = OnBtnSkillClick;
    }

    public void ResetSkill(int skillCharge, int stageId, int maxUse)
    {
        _skillCharge = skillCharge;
        _usesLeft = maxUse;
        btnSkill.SetActive(stageId >= TALVOZODefine.UnLockSkillStage);
        ClearPower();
    }

    public void ClearPower()
    {
        _power = 0;
        updatePower();
    }

    public void AddPower(int power)
    {
        _power = Math.Min(_power + power, _skillCharge);
        updatePower();
    }

    public void ChargePower(List<Vector3> lstClearPos)
    {
        AddPower(lstClearPos.Count);
    }

    public bool SkillIsFill()
    {
        return _power >= _skillCharge && _usesLeft > 0;
    }

    public void OnBtnSkillClick(GameObject go)
    {
        if (SkillIsFill())
            useSkill();
    }

    public void ShowUseSkill(Action useSkillInLose, Action gameLose)
    {
        showOffer(useSkillInLose, gameLose, 608, onUseClick);
    }

    public void ShowBuySkill(Action useSkillInLose, Action gameLose)
    {
        showOffer(useSkillInLose, gameLose, 609, onBuyClick);
    }

    void showOffer(Action useSkillInLose, Action gameLose, int textId, TTPGameKit.TTPTools.commonCallback cbOk)
    {
        _useSkillInLose = useSkillInLose;
        _gameLose = gameLose;
        LocalTextManager texts = LocalTextManager.SharedTextManager();
        GameObject go = TALVOZOSpriteFactory.sharedPrefabManager().CreateDialogAlert(_controller.gameObject);
        go.GetComponent<DialogAlert>().Show(texts.GetText(607), texts.GetText(textId, TALVOZODefine.FillSkillGemPrice.ToString()), cbOk, onOfferClose, true, 0f);
    }

    void onUseClick()
    {
        _useSkillInLose();
        _gameLose = null;
        useSkill();
    }

    void onBuyClick()
    {
        GameDataManager dataManager = GameDataManager.Instance();
        uint gem = dataManager.GetGem();
        if (gem < TALVOZODefine.FillSkillGemPrice)
        {
            LocalTextManager texts = LocalTextManager.SharedTextManager();
            GameObject go = TALVOZOSpriteFactory.sharedPrefabManager().CreateDialogAlert(_controller.gameObject);
            go.GetComponent<DialogAlert>().Show(texts.GetText(36), texts.GetText(37, TALVOZODefine.FillSkillGemPrice.ToString(), gem.ToString()));
            return;
        }
        dataManager.ConsumeGem((uint)TALVOZODefine.FillSkillGemPrice);
        _power = _skillCharge;
        onUseClick();
    }

    // The offer's close runs after its OK too; only an offer not taken (given up, or too few gems)
    // loses the game.
    void onOfferClose()
    {
        if (_gameLose != null)
            _gameLose();
    }

    void useSkill()
    {
        _usesLeft--;
        ClearPower();
        _controller.SetSkillClear();
        StepResult result = _controller.GetLogic().UseSkill();
        _controller.SetStepResult(result);
        _controller.PlayStepAnimation(result);
    }

    void updatePower()
    {
        lblPower.text = _power + "/" + _skillCharge;
    }
}
