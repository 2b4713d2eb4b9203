using UnityEngine;
using WuZiLianZhu;

/// <summary>
/// The map's HUD: the player's gold, gem, stamina (of the maximum), level with its exp bar, and the
/// stage progress. The counters follow the player's data every frame; the panels play a short
/// animation when the map says their value changed.
/// </summary>
public class UIHudInfo : MonoBehaviour
{
	public UILabel lblGold;
	public UILabel lblGem;
	public UILabel lblStamina;
	public UILabel lblLevel;
	public TTPUIBar barExp;
	public UILabel lblStageProgress;

	public Animator animGoldPanel;
	public Animator animGemPanel;
	public Animator animStaminaPanel;
	public Animator animLevelPanel;

	void Update()
	{
		UpdateHUDInfo();
	}

	public void UpdateHUDInfo()
	{
		GameDataManager gdMng = GameDataManager.Instance();
		lblGold.text = gdMng.GetGold().ToString();
		lblGem.text = gdMng.GetGem().ToString();
		lblStamina.text = gdMng.GetStamina() + "/" + gdMng.GetMaxStamina();

		int lv = gdMng.GetLevel();
		lblLevel.text = lv.ToString();
		barExp.setPercent((float)gdMng.GetExp() / TALVOZOConfigManager.sharedConfigManager().GetFullExpOfLevel(lv));
	}

	/// <summary>
	/// The last stage reached of all the stages.
	/// </summary>
	public void UpdateStageProgressInfo()
	{
		lblStageProgress.text = GameDataManager.Instance().GetLastStageId() + "/" + TALVOZODefine.TotalStageCount;
	}

	public void PlayGoldPanelAnim()
	{
		animGoldPanel.Play("PanelAnim");
	}

	public void PlayGemPanelAnim()
	{
		animGemPanel.Play("PanelAnim");
	}

	public void PlayStaminaPanelAnim()
	{
		animStaminaPanel.Play("PanelAnim");
	}

	public void PlayLevelPanelAnim()
	{
		animLevelPanel.Play("PanelAnim");
	}
}
