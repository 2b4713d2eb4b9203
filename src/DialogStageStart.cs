using UnityEngine;
using NORDETIAGameKit;
using WuZiLianZhu;

/// <summary>
/// The dialog a stage icon opens: the stage's number, goals, best score, stars and rewards. OK
/// starts the stage when the player has the stamina it costs, spending it and pushing the game
/// scene; with too little an alert says so and the dialog stays.
/// </summary>
public class DialogStageStart : NORDETIADialogBase {

	/// <summary>
	/// The stamina a stage costs.
	/// </summary>
	public uint StaminaCost = 5;

	public UILabel lblStageId;
	public UILabel lblGoals;
	public UILabel lblBestScore;
	public UILabel lblStaminaCost;
	public GameObject goStar1;
	public GameObject goStar2;
	public GameObject goStar3;
	public RewardItemDisplay rewardDisplay;

	private StageConfig _config;

	/// <summary>
	/// record is null for a stage not won yet: no stars and no best score.
	/// </summary>
	public void Show(StageConfig config, TALVOZOStageRecord record) {
		_config = config;

		lblStageId.text = config.id.ToString();
		string goals = string.Empty;
		foreach (TALVOZOStageClearGoal goal in config.lstClearGoal) {
			goals += (TALVOZOClearModeType)goal.type + " x" + goal.value + " ";
		}
		lblGoals.text = goals.Trim();
		lblStaminaCost.text = StaminaCost.ToString();

		int star = record == null ? 0 : record.star;
		lblBestScore.text = record == null ? "0" : record.bestScore.ToString();
		goStar1.SetActive(star >= 1);
		goStar2.SetActive(star >= 2);
		goStar3.SetActive(star >= 3);

		rewardDisplay.Init(TALVOZOConfigManager.sharedConfigManager().GetStageRewardConfig(config.id));

		doShowDialog();
	}

	/// <summary>
	/// Start: the stamina is checked as GameDataManager.ConsumeStamina checks it.
	/// </summary>
	public override void btnOkClick(GameObject go) {
		GameDataManager gdMng = GameDataManager.Instance();
		uint stamina = gdMng.GetStamina();
		if (stamina < StaminaCost) {
			GameObject dialog = TALVOZOSpriteFactory.sharedPrefabManager().CreateDialogAlert(transform.parent.gameObject);
			dialog.GetComponent<DialogAlert>().Show("体力不足", "需要体力 " + StaminaCost + "，现有 " + stamina);
			return;
		}

		gdMng.ConsumeStamina(StaminaCost);
		gdMng.SelectedStage = _config.id;
		gdMng.SelectedStageDifficult = TALVOZOStageDifficulty.Normal;
		close();
		TALVOZOSceneManager.SharedSceneManager().PushGameScene(_config.id);
	}
}
