/*
 * Achievement island config; adds no fields to BuildingConfigBase.
 */
using UnityEngine;

namespace WuZiLianZhu{
	public class AchievementIslandConfig:BuildingConfigBase{
		
	}
}
