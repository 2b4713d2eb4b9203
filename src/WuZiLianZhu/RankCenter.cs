/*
 * A size-4 building, cid as position, that loads its level config, copies output interval and
 * build time into BuildingBase, resets _remainTime from the interval and registers gold as its
 * only resource.
 */
using UnityEngine;
using System.Collections.Generic;
namespace WuZiLianZhu
{
	public class RankCenter:BuildingBase {
		public RankCenter():this(0, 1){
		}
		
		public RankCenter(int cid):this(cid, 1){	
		}
		
		public RankCenter(int cid, int level):base(4, cid, level){
			_type = BuildingType.RANK_CENTER;
			RankCenterConfig config = TALVOZOConfigManager.sharedConfigManager().GetRankCenterConfig(level);	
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
