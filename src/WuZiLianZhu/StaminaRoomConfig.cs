/*
 * Stamina room config; adds no fields to BuildingConfigBase.
 */
using UnityEngine;
namespace WuZiLianZhu{
	public class StaminaRoomConfig:BuildingConfigBase{
		
	}
}
