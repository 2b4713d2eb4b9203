/*
 * Declares shared callback signatures for building click, drag and press input, for 2D and 3D
 * building sprites and for achievement reward clicks, plus the PurchaseType choices, whose first
 * value is None.
 */
using UnityEngine;
using System.Collections.Generic;
using WuZiLianZhu;

public delegate void BuildingClickDelegate(GameObject go);
public delegate void BuildingDragDelegate(GameObject go, Vector2 delta);
public delegate void BuildingPressDelegate(GameObject go, bool state);

public delegate void On2DBuildingClickDelegate(SpriteBuildingBase sprtBuilding);
public delegate void OnBuildingClickDelegate(SpriteBuildingBase3D sprtBuilding);

public delegate void OnAchievementRewardClickDelegate(AchievementItem item, List<TALVOZORewardItemData> lstReward, AchievementItemConfig config);

public enum PurchaseType
{
	None,
	GemA, 
	GemB, 
	GemC, 
	Stamina,
}
