/*
 * A size-4 building, with cid passed as the position argument, whose constructor loads its level's
 * config, copies output interval and build time into BuildingBase, resets _remainTime from that
 * interval and registers gold as its only resource.
 */
using UnityEngine;
using System.Collections.Generic;

namespace WuZiLianZhu{
	public class AchievementIsland:BuildingBase {
	
		public AchievementIsland():this(0, 1){
		}
		
		public AchievementIsland(int cid):this(cid, 1){	
		}
		
		public AchievementIsland(int cid, int level):base(4, cid, level){
			_type = BuildingType.ACHIEVEMENT_ISLAND;
			AchievementIslandConfig config = TALVOZOConfigManager.sharedConfigManager().GetAchievementIslandConfig(level);			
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
