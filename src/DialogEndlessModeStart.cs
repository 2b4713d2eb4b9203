using UnityEngine;
using System.Collections.Generic;
using NORDETIAGameKit;
using WuZiLianZhu;

/// <summary>
/// The endless entrance's dialog: the five best endless scores, highest first, and OK to start an
/// endless game.
/// </summary>
public class DialogEndlessModeStart : NORDETIADialogBase {

	public UILabel lblScore1;
	public UILabel lblScore2;
	public UILabel lblScore3;
	public UILabel lblScore4;
	public UILabel lblScore5;

	private System.Action _cbStart;

	public void Show(List<int> lstEndlessScore, System.Action startEndlessMode) {
		_cbStart = startEndlessMode;

		UILabel[] lblScores = { lblScore1, lblScore2, lblScore3, lblScore4, lblScore5 };
		for (int i = 0; i < lblScores.Length; i++) {
			lblScores[i].text = i < lstEndlessScore.Count ? lstEndlessScore[i].ToString() : "0";
		}

		doShowDialog();
	}

	/// <summary>
	/// The game scene reads the endless stage from the selected difficulty.
	/// </summary>
	public override void btnOkClick(GameObject go) {
		GameDataManager.Instance().SelectedStage = 0;
		GameDataManager.Instance().SelectedStageDifficult = TALVOZOStageDifficulty.Endless;
		close();
		if (_cbStart != null) {
			_cbStart();
		}
	}
}
