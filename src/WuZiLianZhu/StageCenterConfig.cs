/*
 * Building config adding one integer field, UnlockStage.
 */
using UnityEngine;

namespace WuZiLianZhu{
	public class StageCenterConfig:BuildingConfigBase{
		public int UnlockStage;
	}
}
