/*
 * Town hall config; adds no fields to BuildingConfigBase.
 */
using UnityEngine;
namespace WuZiLianZhu{
	public class TownHallConfig:BuildingConfigBase{
		
	}
}
