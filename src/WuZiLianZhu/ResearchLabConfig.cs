/*
 * Building config adding two integer fields, townHallLvCondition and researchLabCapacity.
 */
using UnityEngine;
namespace WuZiLianZhu
{
	public class ResearchLabConfig:BuildingConfigBase{
		public int townHallLvCondition;
		public int researchLabCapacity;
	}
}
