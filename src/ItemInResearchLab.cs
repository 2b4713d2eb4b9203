using UnityEngine;
using WuZiLianZhu;

/// <summary>
/// A tool in the research lab dialog: its icon and, by its research's state, the gold to start it
/// (Idle), the time left and the gems to skip it (Work), or the finish button (Done).
/// </summary>
public class ItemInResearchLab : MonoBehaviour
{
	public UISprite sprtIcon;
	public UILabel lblCost;
	public UILabel lblTime;
	public UILabel lblSkipGem;
	public GameObject btnResearch;
	public GameObject btnSkip;
	public GameObject btnFinish;

	private ResearchLabItemModel _model;

	public void Init(ResearchLabItemModel model, OnResearchClickDelegate cbResearch, OnSkipClickDelegate cbSkip, OnFinishClickDelegate cbFinish)
	{
		_model = model;
		TALVOZOGameItem cfg = TALVOZOConfigManager.sharedConfigManager().GetGameItemConfig((TALVOZOGameItemType)model.toolID);
		sprtIcon.spriteName = cfg._spriteName;
		lblCost.text = model.goldCost.ToString();
		UIEventListener.Get(btnResearch).onClick = go => cbResearch(_model.toolID);
		UIEventListener.Get(btnSkip).onClick = go => cbSkip(_model.toolID);
		UIEventListener.Get(btnFinish).onClick = go => cbFinish(_model.toolID);
		UpdateView();
	}

	public void UpdateView()
	{
		bool isWork = _model._state == TALVOZOResearchLabItemState.Work;
		btnResearch.SetActive(_model._state == TALVOZOResearchLabItemState.Idle);
		btnSkip.SetActive(isWork);
		btnFinish.SetActive(_model._state == TALVOZOResearchLabItemState.Done);
		lblTime.text = isWork ? UILogicTools.GetSecToTimeStr(_model._remainTime) : string.Empty;
		lblSkipGem.text = isWork ? UILogicTools.GetSkipGem(_model._remainTime).ToString() : string.Empty;
	}
}
