/*
 * Holds building models and map cells. TownHall and WareHouse look up their level config when
 * constructed, copy its output intervals and upgrade time, and fill dicResource with output
 * amounts keyed by resource type. BuildingConfigBase holds the per-level fields, and MapSpace is
 * one grid cell with an occupied flag.
 */
using UnityEngine;
using System.Collections.Generic;

namespace WuZiLianZhu
{
	public class TownHall : BuildingBase
	{
		/// <summary>
		/// The shorter constructors chain to cid 0 and level 1.
		/// </summary>
		public TownHall ():this(0,1)
		{
		
		}

		public TownHall (int cid):this(cid,1)
		{
		
		}

		public TownHall (int cid,int level):base(4,cid,level,0){
			_type = BuildingType.TOWN_HALL;
			// The config is looked up once, for the level given here.
			TownHallConfig config = TALVOZOConfigManager.sharedConfigManager ().GetTownHallConfig (level);
			SetConfig (config);
			_resourceOutputInterval = config.outputInterval;
			// Each remaining time starts equal to its full interval.
			_remainTime = _resourceOutputInterval;
			_resourceOutputInterval_second = config.secondOutputInterval;
			_remainTime_second = _resourceOutputInterval_second;
			_totalUpgradeTime = config.buildTotalTime;

			// Keys are resource type values cast to int; a town hall outputs both stamina and
			// gold.
			dicResource = new Dictionary<int, int> ();
			dicResource.Add ((int)TALVOZOResourceType.Stamina, config.staminaOutPut);
			dicResource.Add ((int)TALVOZOResourceType.Golds, config.goldOutput);
		}
	}

	public class WareHouseConfig:BuildingConfigBase
	{
		public int wareHouseFragment;
		public int wareHosueCapacity;

	}

	public class WareHouse : BuildingBase
	{
		public WareHouse ():this(0,1)
		{
		}

		public WareHouse (int cid):this(cid,1)
		{
		}

		public WareHouse (int cid,int level):base(4,cid,level,0){
			_type = BuildingType.WAREHOUSE;
			WareHouseConfig config = TALVOZOConfigManager.sharedConfigManager ().GetWareHosueConfig (level);
			SetConfig (config);
			_resourceOutputInterval = config.outputInterval;
			_remainTime = _resourceOutputInterval;
			_totalUpgradeTime = config.buildTotalTime;

			dicResource = new Dictionary<int, int> ();
			dicResource.Add ((int)TALVOZOResourceType.Golds, config.goldOutput);
		}

		public int GetTotalCapacity(){
			// Read fresh on each call for _currentLv, so the capacity follows the level without
			// rebuilding the object.
			WareHouseConfig config = TALVOZOConfigManager.sharedConfigManager ().GetWareHosueConfig (_currentLv);
			return config.wareHosueCapacity;
		}

		public int GetCurrentCapacity(){
			// Counts every item in the game data's item list, not just items tied to this
			// building.
			return GameDataManager.Instance ().GetGameItemList ().Count;
		}

		/// <summary>
		/// Can be negative: capacity 20 with 23 items gives -3.
		/// </summary>
		public int GetRemainCapacity(){
			int totalCapacity = GetTotalCapacity ();
			int currentCapacity = GetCurrentCapacity ();
			return totalCapacity - currentCapacity;
		}
	}

    public class BuildingConfigBase
    {
        public int level;
        public int townHallLevel;
        public int stage;            //解锁所需关卡
        public int hardStage;            //解锁所需关卡
        public int suerStarStage;        //解锁所需关卡
        public int goldCost;	        //金钱消耗
        public int gemCost;          //宝石消耗
        public int expAdd;           //经验增加
        public int buildTotalTime;   //总升级时间
        public int goldOutput;   //资源产出
        public int staminaOutPut;//体力产出
        public int outputInterval;//产出间隔
        public int secondOutputInterval;//第二个产出间隔

        //升级花费资源
        public int fragmentAType;
        public int fragmentACost;
        public int fragmentBType;
        public int fragmentBCost;
    }

	public class MapSpace:ModelSpriteBase
	{
		/// <summary>
		/// Cell id encoded as x * 100 + y by PlayerMap.init.
		/// </summary>
		public int  _cid;
		public bool _isOccupied = false;	

		/// <summary>
		/// A new space starts unoccupied.
		/// </summary>
		public MapSpace(int cid):this(cid,false){

		}

		public MapSpace(int cid,bool isOccupied){
			_cid = cid;
			_isOccupied = isOccupied;
		}
	}
}
