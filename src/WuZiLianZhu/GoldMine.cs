/*
 * A size-4 building, cid as position and upgrade start 0, that loads its level config, copies
 * output interval and build time, resets _remainTime and registers gold as its only resource.
 */
using UnityEngine;
using System.Collections.Generic;
namespace WuZiLianZhu{
	public class GoldMine:BuildingBase {

		public GoldMine():this(0, 1){
		}
		
		public GoldMine(int cid):this(cid, 1){	
		}
		
		public GoldMine(int cid, int level):base(4, cid, level, 0){
			_type = BuildingType.GOLD_MINE;
			GoldMineConfig config = TALVOZOConfigManager.sharedConfigManager().GetGoldMineConfig(level);	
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
