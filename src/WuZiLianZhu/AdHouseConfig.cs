/*
 * Building config adding one integer field, townHallLvCondition.
 */
using UnityEngine;

namespace WuZiLianZhu{
	public class AdHouseConfig : BuildingConfigBase{
		public int townHallLvCondition;
	}
}
