/*
 * Rebuilds the item grid on each Show, one row per research model, and passes the dialog's three
 * click handlers to every row. The handlers check the player's gold or gems against the price
 * before they pass the action on to ResearchLabManager. The alert opens under the dialog's parent.
 */
using UnityEngine;
using NORDETIAGameKit;
using WuZiLianZhu;

/// <summary>
/// The research lab: a row for each tool ResearchLabManager knows, refreshed every frame while the
/// map counts the researches down. Short of gold or gems, an alert says so and nothing is taken.
/// </summary>
public class DialogResearchLab : NORDETIADialogBase {

	public GameObject prefabItemInResearchLab;
	public UIGrid gridItems;

	private ResearchLabManager _riMng;

	public void Show(NORDETIATools.commonCallback cbClose) {
		_cbClose = cbClose;
		_riMng = ResearchLabManager.SharedResearchLabItemManager();

		// Clearing first keeps rows from an earlier Show from doubling up.
		NORDETIATools.clearNode(gridItems.gameObject);
		foreach (ResearchLabItemModel model in _riMng._lstResearchModels) {
			GameObject goItem = NGUITools.AddChild(gridItems.gameObject, prefabItemInResearchLab);
			goItem.name = ((TALVOZOGameItemType)model.toolID).ToString();
			goItem.GetComponent<ItemInResearchLab>().Init(model, OnResearchClick, OnSkipClick, OnFinishClick);
		}
		gridItems.Reposition();

		doShowDialog();
	}

	void Update() {
		foreach (Transform child in gridItems.transform) {
			child.GetComponent<ItemInResearchLab>().UpdateView();
		}
	}

	public void OnResearchClick(int toolID) {
		ResearchLabItemModel model = _riMng.GetModel(toolID);
		uint gold = GameDataManager.Instance().GetGold();
		// The price check applies only to an idle tool; in any other state the click goes straight
		// to StartResearch. Example: goldCost 500 with 300 gold shows text 2, filled with 500 and
		// 300.
		if (model._state == TALVOZOResearchLabItemState.Idle && gold < model.goldCost) {
			showAlert(LocalTextManager.SharedTextManager().GetText(1), LocalTextManager.SharedTextManager().GetText(2, model.goldCost.ToString(), gold.ToString()));
			return;
		}
		_riMng.StartResearch(toolID);
	}

	public void OnSkipClick(int toolID) {
		ResearchLabItemModel model = _riMng.GetModel(toolID);
		uint gem = GameDataManager.Instance().GetGem();
		uint skipGem = _riMng.GetSkipGem(toolID);
		// Likewise, only a research at work is checked, against the skip price the manager gives.
		if (model._state == TALVOZOResearchLabItemState.Work && gem < skipGem) {
			showAlert(LocalTextManager.SharedTextManager().GetText(36), LocalTextManager.SharedTextManager().GetText(37, skipGem.ToString(), gem.ToString()));
			return;
		}
		_riMng.SkipResearch(toolID);
	}

	public void OnFinishClick(int toolID) {
		_riMng.FinishResearch(toolID);
	}

	void showAlert(string title, string content) {
		GameObject dialog = TALVOZOSpriteFactory.sharedPrefabManager().CreateDialogAlert(transform.parent.gameObject);
		dialog.GetComponent<DialogAlert>().Show(title, content);
	}
}
