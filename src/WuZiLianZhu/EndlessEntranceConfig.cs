/*
 * Building config adding one integer field, challengeCount.
 */
using UnityEngine;
namespace WuZiLianZhu
{
	public class EndlessEntranceConfig:BuildingConfigBase
	{
		public int challengeCount;
	}

}
