using UnityEngine;
using WuZiLianZhu;

/// <summary>
/// A tool the research lab can make, as Resources/ResearchLabItemConfig.json gives it (its id, gold
/// cost, research seconds and how many it makes), with its research's state. A running research
/// counts down in UpdateTime, once a frame on the map, and is stored with the time it started, so
/// a restart finds it again.
/// </summary>
public class ResearchLabItemModel
{
	public int toolID;
	public int goldCost;
	public float researchTime;
	public int count;

	public TALVOZOResearchLabItemState _state = TALVOZOResearchLabItemState.Idle;
	public float _remainTime;

	/// <summary>
	/// startTime is the stored research's start in DateTime ticks.
	/// </summary>
	public void SetStartTime(long startTime)
	{
		System.TimeSpan ts = System.DateTime.Now - new System.DateTime(startTime);
		_remainTime = researchTime - (float)ts.TotalSeconds;
		_state = TALVOZOResearchLabItemState.Work;
		if (_remainTime <= 0) {
			_remainTime = 0;
			_state = TALVOZOResearchLabItemState.Done;
		}
	}

	public void UpdateTime()
	{
		if (_state != TALVOZOResearchLabItemState.Work) {
			return;
		}
		_remainTime -= Time.deltaTime;
		if (_remainTime <= 0) {
			SetDone();
		}
	}

	/// <summary>
	/// The stored start moves back by the whole research time, so a restart finds it done too.
	/// </summary>
	public void SetDone()
	{
		_remainTime = 0;
		_state = TALVOZOResearchLabItemState.Done;
		ResearchLabItemStuct item = new ResearchLabItemStuct();
		item.toolID = toolID;
		item.lastBuildTime = System.DateTime.Now.Ticks - (long)(researchTime * System.TimeSpan.TicksPerSecond);
		GameDataManager.Instance().RemoveResearchItem(toolID);
		GameDataManager.Instance().AddResearchItem(item);
	}
}
