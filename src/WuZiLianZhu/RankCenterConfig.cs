/*
 * Rank center config; adds no fields to BuildingConfigBase.
 */
using UnityEngine;
namespace WuZiLianZhu
{
	public class RankCenterConfig:BuildingConfigBase{
		
	}

}
