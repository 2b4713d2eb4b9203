using UnityEngine;
using System.Collections.Generic;
using System.Text.Json;
using WuZiLianZhu;

/// <summary>
/// The research lab's tools and their researches. Starting one takes its gold; it runs for its time
/// (or is skipped for gems, UILogicTools.GetSkipGem of the time left); finishing it gives the tools
/// made. The running researches are kept through GameDataManager.AddResearchItem/RemoveResearchItem.
/// </summary>
public class ResearchLabManager
{
	static ResearchLabManager _instance;

	private List<ResearchLabItemModel> _models = new List<ResearchLabItemModel>();

	public static ResearchLabManager SharedResearchLabItemManager()
	{
		if (_instance == null) {
			_instance = new ResearchLabManager();
		}
		return _instance;
	}

	public List<ResearchLabItemModel> _lstResearchModels
	{
		get { return _models; }
	}

	/// <summary>
	/// The tools from Resources/ResearchLabItemConfig.json, then the stored researches. The code
	/// gives no numbers, so the file's are invented: tools 201 to 206, each 100 gold and 60 s for
	/// one more of the tool, but the chain bomb and the cross bomb 200 gold and 120 s.
	/// </summary>
	public void LoadResearchList()
	{
		string text = Resources.Load<TextAsset>("ResearchLabItemConfig").text;
		_models = JsonSerializer.Deserialize<List<ResearchLabItemModel>>(text, new JsonSerializerOptions { IncludeFields = true });
		foreach (ResearchLabItemStuct item in GameDataManager.Instance().GetResearchItemList()) {
			ResearchLabItemModel model = GetModel(item.toolID);
			if (model != null) {
				model.SetStartTime(item.lastBuildTime);
			}
		}
	}

	public ResearchLabItemModel GetModel(int toolID)
	{
		return _models.Find(m => m.toolID == toolID);
	}

	/// <summary>
	/// False, with nothing taken, when the tool is not idle or the gold is short.
	/// </summary>
	public bool StartResearch(int toolID)
	{
		ResearchLabItemModel model = GetModel(toolID);
		GameDataManager gdMng = GameDataManager.Instance();
		if (model == null || model._state != TALVOZOResearchLabItemState.Idle || gdMng.GetGold() < model.goldCost) {
			return false;
		}
		gdMng.ConsumeGold((uint)model.goldCost);
		ResearchLabItemStuct item = new ResearchLabItemStuct();
		item.toolID = toolID;
		item.lastBuildTime = System.DateTime.Now.Ticks;
		gdMng.AddResearchItem(item);
		model.SetStartTime(item.lastBuildTime);
		return true;
	}

	public uint GetSkipGem(int toolID)
	{
		return UILogicTools.GetSkipGem(GetModel(toolID)._remainTime);
	}

	/// <summary>
	/// False, with nothing taken, when the tool's research is not running or the gems are short.
	/// </summary>
	public bool SkipResearch(int toolID)
	{
		ResearchLabItemModel model = GetModel(toolID);
		GameDataManager gdMng = GameDataManager.Instance();
		if (model == null || model._state != TALVOZOResearchLabItemState.Work || gdMng.GetGem() < GetSkipGem(toolID)) {
			return false;
		}
		gdMng.ConsumeGem(GetSkipGem(toolID));
		model.SetDone();
		return true;
	}

	/// <summary>
	/// A done research gives its tools and the tool is idle again; false when it is not done.
	/// </summary>
	public bool FinishResearch(int toolID)
	{
		ResearchLabItemModel model = GetModel(toolID);
		if (model == null || model._state != TALVOZOResearchLabItemState.Done) {
			return false;
		}
		GameDataManager.Instance().AddGameItem((TALVOZOGameItemType)toolID, model.count);
		GameDataManager.Instance().RemoveResearchItem(toolID);
		model._state = TALVOZOResearchLabItemState.Idle;
		return true;
	}
}
