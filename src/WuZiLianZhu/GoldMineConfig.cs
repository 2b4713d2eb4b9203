/*
 * Gold mine config; adds no fields to BuildingConfigBase.
 */
using UnityEngine;
namespace WuZiLianZhu{
	public class GoldMineConfig:BuildingConfigBase{
		
	}
}
