/*
 * A size-4 building, cid as position, that outputs only stamina; its constructor copies interval
 * and build time from the level config and resets _remainTime, which the base constructor set
 * before the interval was known.
 */
using UnityEngine;
using System.Collections.Generic;
namespace WuZiLianZhu{
	public class StaminaRoom:BuildingBase {
	
		public StaminaRoom():this(0, 1){
		}
		
		public StaminaRoom(int cid):this(cid, 1){	
		}
		
		public StaminaRoom(int cid, int level):base(4, cid, level){
			_type = BuildingType.STAMINA_ROOM;
			// Key 3 makes the output stamina, released unit by unit.
			StaminaRoomConfig config = TALVOZOConfigManager.sharedConfigManager().GetStaminaRoomConfig(level);	
			SetConfig(config);
			_resourceOutputInterval = config.outputInterval;
			_totalUpgradeTime = config.buildTotalTime;
			_remainTime = _resourceOutputInterval;
			
			dicResource = new Dictionary<int, int>();
			//体力
			dicResource.Add((int)TALVOZOResourceType.Stamina, config.staminaOutPut);
		}
	}
}
