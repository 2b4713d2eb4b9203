/*
 * A size-4 building, cid as position, that loads the endless entrance config for its level, copies
 * output interval and build time, resets _remainTime and registers gold as its only resource.
 */
using UnityEngine;
using System.Collections.Generic;

namespace WuZiLianZhu{
	public class Entrance:BuildingBase {

		public Entrance():this(0, 1){
		}
		public Entrance(int cid):this(cid, 1){
		}
		
		public Entrance(int cid, int level):base(4, cid, level){
			_type = BuildingType.ENTRANCE;
			EndlessEntranceConfig config = TALVOZOConfigManager.sharedConfigManager().GetEntranceConfig(level);
			SetConfig(config);
			_resourceOutputInterval = config.outputInterval;
			_remainTime = _resourceOutputInterval;
			_totalUpgradeTime = config.buildTotalTime;
			
			dicResource = new Dictionary<int, int>();
			//金币
			dicResource.Add((int)TALVOZOResourceType.Golds, config.goldOutput);
		}
	}
}
