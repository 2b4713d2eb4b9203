/*
 * Static queries over the player's buildings and the building configs that answer whether
 * something can be upgraded or built. Each reads the map from GameDataManager, returns false when
 * there is no map, and then loops over the buildings or configs. A type counts as buildable only
 * when no building of that type exists yet and the player's gem, gold, last stage id and town hall
 * level all meet its level-1 config. IsExitBuildingCanUpgradeOrBuild checks upgrades first, then
 * runs the same build scan that IsExitBuildingCanBuild and the parameterless IsBuildingCanBuild
 * run.
 */
using UnityEngine;
using System.Collections.Generic;
using WuZiLianZhu;

public class BuildingOperationHelper
{
	/**
	 * 
	 * 是否有建筑可以升级或者建造
	 * 
	 */
	public static bool		IsExitBuildingCanUpgradeOrBuild()
	{
		PlayerMap playerMap 					= GameDataManager.Instance().GetPlayerMap();
		if(playerMap == null)
		{
			return false;
		}
		List<BuildingBase> lstCurrentBuilding 	= playerMap._buildings;
		
		// Returns true on the first building whose CanUpgrade is true.
		foreach(BuildingBase cur in lstCurrentBuilding)
		{
			if(cur.CanUpgrade() == true)
			{
				return true;
			}
		}
		
		List<BuildingConfig> list = TALVOZOConfigManager.sharedConfigManager().GetBuildingConfigList();
		
		foreach(BuildingConfig cur in list)
		{
			// Each config id is a building type; a type already on the map is skipped, since each
			// type can be built only once.
			bool flag = IsExistIn(lstCurrentBuilding, cur.id );
			if(flag == true)
				continue; //不能重复建造
			
			flag = IsBuildingCanBuild( cur.id );
			if(flag == true)
			{
				//可以建造
				return true;
			}
		}
		
		return false;
	}
	
	/**
	 * 是否有建筑可以建造
	 * 
	 */
	public static bool		IsExitBuildingCanBuild()
	{
		PlayerMap playerMap = GameDataManager.Instance().GetPlayerMap();
		if(playerMap == null)
		{
			return false;
		}
		List<BuildingBase> lstCurrentBuilding = playerMap._buildings;
		
		List<BuildingConfig> list = TALVOZOConfigManager.sharedConfigManager().GetBuildingConfigList();
		
		foreach(BuildingConfig cur in list)
		{
			bool flag = IsExistIn(lstCurrentBuilding, cur.id );
			if(flag == true)
				continue; //不能重复建造
			
			flag = IsBuildingCanBuild( cur.id );
			if(flag == true)
			{
				//可以建造
				return true;
			}
		}
		
		return false;
	}

	/**
	 * 是否有可以建造的建筑
	 * 
	 */
	public static bool		IsBuildingCanBuild()
	{
		PlayerMap playerMap = GameDataManager.Instance().GetPlayerMap();
		if(playerMap == null)
		{
			return false;
		}
		List<BuildingBase> lstCurrentBuilding = playerMap._buildings;
		
		List<BuildingConfig> list = TALVOZOConfigManager.sharedConfigManager().GetBuildingConfigList();

		foreach(BuildingConfig cur in list)
		{
			bool flag = IsExistIn(lstCurrentBuilding, cur.id );
			if(flag == true)
				continue; //不能重复建造
			
			flag = IsBuildingCanBuild( cur.id );
			if(flag == true)
			{
				//可以建造
				return true;
			}
		}
		
		return false;
	}
	
	
	/**
	 * 根据typeId判断是否建造过
	 * 
	 */
	public static bool		IsExistIn(List<BuildingBase> lstCurrentBuilding, int typeId )
	{
		// Matching is by type only, so any one building of that type counts; an empty list gives
		// false.
		foreach(BuildingBase cur in lstCurrentBuilding)
		{
			if((int)cur._type == typeId )
				return true;
		}
		
		return false;
	}
	
	/**
	 * 判断某建筑是否可以升级
	 */
	public static bool 		IsBuildingCanUpgrade( BuildingType type )
	{
		PlayerMap playerMap = GameDataManager.Instance().GetPlayerMap();
		if(playerMap == null)
		{
			return false;
		}
		List<BuildingBase> lstCurrentBuilding 	= playerMap._buildings;
		
		foreach(BuildingBase cur in lstCurrentBuilding)
		{
			// True only if a building of this type exists and can upgrade; an absent type gives
			// false.
			if(cur._type == type && cur.CanUpgrade() == true)
			{
				return true;
			}
		}
		
		return false;
	}
	
	/**
	 *  判断某建筑是否可以
	 * 
	 */
	public static bool 		IsBuildingCanBuild( int type )
	{
		BuildingType bt					= (BuildingType)type;
		// Requirements are read from the level-1 config of the type.
		BuildingConfigBase	baseConfig	= TALVOZOConfigManager.sharedConfigManager().GetConfigBase( bt, 1 );

		GameDataManager accountmanger = GameDataManager.Instance();
		GameDataManager gamedatamanger = GameDataManager.Instance();
		uint gem 							= gamedatamanger.GetGem();
		uint gold 							= gamedatamanger.GetGold();
		int stage							= gamedatamanger.GetLastStageId();
		int townhallLv						= gamedatamanger.GetTownHallLevel();

		// Balances are widened to long before comparing them with the costs. Any single shortfall
		// fails the check; for example, gold 500 against a goldCost of 800 returns false even when
		// every other requirement is met.
		if((long)gem < baseConfig.gemCost 
			|| (long)gold < baseConfig.goldCost
			|| stage < baseConfig.stage
			|| townhallLv < baseConfig.townHallLevel
			)
		{
			return false;
		}

		return true;
	}

	/**
	 * 根据typeId判断是否建造过
	 * 
	 */
	public static bool 		IsExist( int typeId )
	{
		// Same test as IsExistIn against the current map, but false when there is no map.
		PlayerMap playerMap = GameDataManager.Instance().GetPlayerMap();
		if(playerMap == null)
		{
			return false;
		}
		List<BuildingBase> lstCurrentBuilding = playerMap._buildings;
		
		if(IsExistIn(lstCurrentBuilding, typeId ) == true)
			return true;
		
		return false;
	}
	
}
