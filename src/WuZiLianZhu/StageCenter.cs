/*
 * A size-4 building, cid as position, whose only resource is stamina, so BuildingBase.Update
 * counts stamina units as its interval runs; the constructor copies interval and build time and
 * resets _remainTime.
 */
using UnityEngine;
using System.Collections.Generic;
namespace WuZiLianZhu{
	public class StageCenter:BuildingBase {
		public StageCenter():this(0, 1){
		}
		
		public StageCenter(int cid):this(cid, 1){	
		}
		
		public StageCenter(int cid, int level):base(4, cid, level){
			_type = BuildingType.STAGE_CENTER;
			StageCenterConfig config = TALVOZOConfigManager.sharedConfigManager().GetStageCenterConfig(level);	
			SetConfig(config);
			_resourceOutputInterval = config.outputInterval;
			_remainTime = _resourceOutputInterval;
			_totalUpgradeTime = config.buildTotalTime;
			
			dicResource = new Dictionary<int, int>();
			//体力
			dicResource.Add((int)TALVOZOResourceType.Stamina, config.staminaOutPut);
		}
	}
}
