/*
 * Post office config; adds no fields to BuildingConfigBase.
 */
using UnityEngine;

namespace WuZiLianZhu{
	public class PostOfficeConfig:BuildingConfigBase{
		
	}
}
