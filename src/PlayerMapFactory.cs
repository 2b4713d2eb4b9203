/*
 * Builds game models and their scene objects together. CreateMap makes one tile sprite per map
 * space. Each typed Create method runs the same order: set click and upgrade times, add the model
 * to the PlayerMap at cid, instantiate the matching prefab under the scene manager's building
 * node, link model and sprite with addObserver, call Init, and only then draw with
 * UpdateSpriteInView. CreateBuilding covers nine kinds through one generic prefab and does not
 * call Init. Prefabs come from the shared prefab manager, and parenting goes through
 * NGUITools.AddChild.
 */
using UnityEngine;
using System.Collections.Generic;

using WuZiLianZhu;

public class PlayerMapFactory : MonoBehaviour {

	/// <summary>
	/// Nothing in this class assigns this field, so it must be set before CreateMap runs; every
	/// tile object becomes its child.
	/// </summary>
	public GameObject goNodeMapTiles;


	public PlayerMapFactory(){
	}
	
	/// <summary>
	/// Requires map.init to have run, because getSpaceList returns the list init builds; tiles are
	/// made in that list's order, one per space.
	/// </summary>
	public void CreateMap(PlayerMap map){

		List<MapSpace> spaceList = map.getSpaceList();
		for( int i=0;i<spaceList.Count;i++)
		{
			// A fresh tile object is instantiated on every pass, so calling CreateMap twice
			// doubles the tiles under the node.
			GameObject go = createPlayerMapTile(goNodeMapTiles); 
			// The tile prefab must carry a MapTileSprite component, or GetComponent gives null and
			// linking it below fails.
			MapTileSprite tileSprite = go.GetComponent<MapTileSprite>();
			MapSpace space = spaceList[i];
			// The space stores the tile as its observer and hands itself to the tile, so the tile
			// has its model before the first draw.
			space.addObserver(tileSprite);
			// First draw happens here; later redraws reach the tile through the space's
			// UpdateSprite.
			tileSprite.UpdateSpriteInView();
		}
	}

	/// <summary>
	/// Instantiates the tile prefab as a child of parent through NGUITools.AddChild.
	/// </summary>
	private GameObject createPlayerMapTile(GameObject parent){
		GameObject prefab = TALVOZOSpriteFactory.sharedPrefabManager().prefabSpriteMapTile;
		return NGUITools.AddChild(parent,prefab);
	}


	/// <summary>
	/// Only typed creator that also sets the second click time, matching the second output interval
	/// that TownHall reads from its level config.
	/// </summary>
	public TownHallSprite3D CreateTownHall(PlayerMap map,int cid,int lv,long lastClickTime, long lastClickTime_second,long startBuildTime)
	{
		// The constructor loads the level's config, so lv must be a level the config manager
		// knows.
		TownHall building = new TownHall(cid,lv);
		building.SetLastClickTime(lastClickTime);
		building.SetSecondLastClickTime(lastClickTime_second);
		building.SetStartUpgradeTime(startBuildTime);
		// The model joins the map before any scene object exists, so the building's footprint
		// cells are marked occupied starting at cid.
		map.AddBuilding(building,cid);

		// Every building sprite shares this one scene node as its parent.
		GameObject goNodeBuilding = PlayerMap3DSceneManager.SharedPlayerMap3DSceneManager().goNodeBuilding;
		GameObject goSprite = createTownHallGameObject(goNodeBuilding);
		// The prefab must have a TownHallSprite3D component; otherwise GetComponent returns null
		// and addObserver cannot link it.
		TownHallSprite3D buildingSprite = goSprite.GetComponent<TownHallSprite3D>();
		building.addObserver(buildingSprite);
		// Init comes after addObserver, so the sprite already has its model, and before
		// UpdateSpriteInView, so the first draw sees an initialised sprite.
		buildingSprite.Init();
		buildingSprite.UpdateSpriteInView();

		return buildingSprite;
	}

	/// <summary>
	/// Each call makes a new town hall object under parent; nothing is reused.
	/// </summary>
	private GameObject createTownHallGameObject(GameObject parent){
		GameObject prefab = TALVOZOSpriteFactory.sharedPrefabManager().prefabSpriteTownHall3D;
		return NGUITools.AddChild(parent,prefab);
		
	}

	/// <summary>
	/// Same sequence as CreateTownHall, without a second click time.
	/// </summary>
	public StageCenterSprite3D CreateStageCenter(PlayerMap map,int cid,int lv,long lastClickTime, long startBuildTime)
	{
		StageCenter building = new StageCenter(cid,lv);
		building.SetLastClickTime(lastClickTime);
		building.SetStartUpgradeTime(startBuildTime);
		map.AddBuilding(building,cid);
		
		GameObject goNodeBuilding = PlayerMap3DSceneManager.SharedPlayerMap3DSceneManager().goNodeBuilding;
		GameObject goSprite = createStageCenterGameObject(goNodeBuilding);
		// The stage center prefab must carry StageCenterSprite3D for the link below to work.
		StageCenterSprite3D buildingSprite = goSprite.GetComponent<StageCenterSprite3D>();
		building.addObserver(buildingSprite);
		buildingSprite.Init();
		buildingSprite.UpdateSpriteInView();
		
		return buildingSprite;
	}
	
	/// <summary>
	/// Instantiates the stage center prefab under parent.
	/// </summary>
	private GameObject createStageCenterGameObject(GameObject parent){
		GameObject prefab = TALVOZOSpriteFactory.sharedPrefabManager().prefabSpriteStageCenter3D;
		return NGUITools.AddChild(parent,prefab);
		
	}

	/// <summary>
	/// Same sequence as CreateTownHall, with one click time and the start upgrade time passed
	/// through unchanged.
	/// </summary>
	public StaminaRoomSprite3D CreateStaminaRoom(PlayerMap map,int cid,int lv,long lastClickTime, long startBuildTime)
	{
		StaminaRoom building = new StaminaRoom(cid,lv);
		building.SetLastClickTime(lastClickTime);
		building.SetStartUpgradeTime(startBuildTime);
		map.AddBuilding(building,cid);
		
		GameObject goNodeBuilding = PlayerMap3DSceneManager.SharedPlayerMap3DSceneManager().goNodeBuilding;
		GameObject goSprite = createStaminaRoomGameObject(goNodeBuilding);
		// The prefab must carry StaminaRoomSprite3D, or the sprite is null at addObserver.
		StaminaRoomSprite3D buildingSprite = goSprite.GetComponent<StaminaRoomSprite3D>();
		building.addObserver(buildingSprite);
		buildingSprite.Init();
		buildingSprite.UpdateSpriteInView();
		
		return buildingSprite;
	}
	
	/// <summary>
	/// Instantiates the stamina room prefab under parent.
	/// </summary>
	private GameObject createStaminaRoomGameObject(GameObject parent){
		GameObject prefab = TALVOZOSpriteFactory.sharedPrefabManager().prefabStaminaRooom3D;
		return NGUITools.AddChild(parent,prefab);
		
	}


	/// <summary>
	/// Builds a gold mine model at cid and a linked sprite, in the shared order of time setters,
	/// map entry, instantiate, link, Init, draw.
	/// </summary>
	public GoldMineSprite3D CreateGoldMine(PlayerMap map,int cid,int lv,long lastClickTime, long startBuildTime)
	{
		GoldMine building = new GoldMine(cid,lv);
		building.SetLastClickTime(lastClickTime);
		building.SetStartUpgradeTime(startBuildTime);
		map.AddBuilding(building,cid);
		
		GameObject goNodeBuilding = PlayerMap3DSceneManager.SharedPlayerMap3DSceneManager().goNodeBuilding;
		GameObject goSprite = createGoldMineGameObject(goNodeBuilding);
		GoldMineSprite3D buildingSprite = goSprite.GetComponent<GoldMineSprite3D>();
		building.addObserver(buildingSprite);
		// Init must follow addObserver, so the sprite can read its model during initialisation.
		buildingSprite.Init();
		buildingSprite.UpdateSpriteInView();
		
		return buildingSprite;
	}
	
	/// <summary>
	/// Instantiates the gold mine prefab under parent.
	/// </summary>
	private GameObject createGoldMineGameObject(GameObject parent){
		GameObject prefab = TALVOZOSpriteFactory.sharedPrefabManager().prefabGoldMine3D;
		return NGUITools.AddChild(parent,prefab);
		
	}

	/// <summary>
	/// Same steps for a warehouse; the model loads its level config and gold output in its
	/// constructor before being placed at cid.
	/// </summary>
	public WareHouseSprite3D CreateWareHosue(PlayerMap map,int cid,int lv,long lastClickTime, long startBuildTime)
	{
		WareHouse building = new WareHouse(cid,lv);
		building.SetLastClickTime(lastClickTime);
		building.SetStartUpgradeTime(startBuildTime);
		// Footprint cells from cid outward are marked occupied before the sprite exists.
		map.AddBuilding(building,cid);
		
		GameObject goNodeBuilding = PlayerMap3DSceneManager.SharedPlayerMap3DSceneManager().goNodeBuilding;
		GameObject goSprite = createWareHosueGameObject(goNodeBuilding);
		WareHouseSprite3D buildingSprite = goSprite.GetComponent<WareHouseSprite3D>();
		building.addObserver(buildingSprite);
		buildingSprite.Init();
		buildingSprite.UpdateSpriteInView();
		
		return buildingSprite;
	}
	/// <summary>
	/// Instantiates the warehouse prefab under parent.
	/// </summary>
	private GameObject createWareHosueGameObject(GameObject parent){
		GameObject prefab = TALVOZOSpriteFactory.sharedPrefabManager().prefabWareHouse3D;
		return NGUITools.AddChild(parent,prefab);
		
	}

	/// <summary>
	/// Same steps for an ad house, returning its typed sprite so callers need no cast.
	/// </summary>
	public AdHouseSprite3D CreateAdHouse(PlayerMap map,int cid,int lv,long lastClickTime, long startBuildTime)
	{
		AdHouse building = new AdHouse(cid,lv);
		building.SetLastClickTime(lastClickTime);
		building.SetStartUpgradeTime(startBuildTime);
		map.AddBuilding(building,cid);
		
		GameObject goNodeBuilding = PlayerMap3DSceneManager.SharedPlayerMap3DSceneManager().goNodeBuilding;
		GameObject goSprite = createAdHouseGameObject(goNodeBuilding);
		AdHouseSprite3D buildingSprite = goSprite.GetComponent<AdHouseSprite3D>();
		building.addObserver(buildingSprite);
		buildingSprite.Init();
		// First draw happens only after Init and the model link are both done.
		buildingSprite.UpdateSpriteInView();
		
		return buildingSprite;
	}
	
	/// <summary>
	/// Instantiates the ad house prefab under parent.
	/// </summary>
	private GameObject createAdHouseGameObject(GameObject parent){
		GameObject prefab = TALVOZOSpriteFactory.sharedPrefabManager().prefabAdHouse3D;
		return NGUITools.AddChild(parent,prefab);
		
	}
	/// <summary>
	/// Same steps for an achievement island: model at cid, sprite under the building node, linked,
	/// initialised, drawn.
	/// </summary>
	public AchievementIslandSprite3D CreateAchievementIsland(PlayerMap map,int cid,int lv,long lastClickTime, long startBuildTime)
	{
		AchievementIsland building = new AchievementIsland(cid,lv);
		building.SetLastClickTime(lastClickTime);
		building.SetStartUpgradeTime(startBuildTime);
		map.AddBuilding(building,cid);
		
		GameObject goNodeBuilding = PlayerMap3DSceneManager.SharedPlayerMap3DSceneManager().goNodeBuilding;
		GameObject goSprite = createAchievementIslandGameObject(goNodeBuilding);
		// The prefab must carry AchievementIslandSprite3D for GetComponent to return a sprite.
		AchievementIslandSprite3D buildingSprite = goSprite.GetComponent<AchievementIslandSprite3D>();
		building.addObserver(buildingSprite);
		buildingSprite.Init();
		buildingSprite.UpdateSpriteInView();
		
		return buildingSprite;
	}
	/// <summary>
	/// Instantiates the achievement island prefab under parent.
	/// </summary>
	private GameObject createAchievementIslandGameObject(GameObject parent){
		GameObject prefab = TALVOZOSpriteFactory.sharedPrefabManager().prefabAchievementIsland3D;
		return NGUITools.AddChild(parent,prefab);
		
	}

	/// <summary>
	/// Same steps for a rank center.
	/// </summary>
	public RankCenterSprite3D CreateRankCenter(PlayerMap map,int cid,int lv,long lastClickTime, long startBuildTime)
	{
		RankCenter building = new RankCenter(cid,lv);
		building.SetLastClickTime(lastClickTime);
		building.SetStartUpgradeTime(startBuildTime);
		map.AddBuilding(building,cid);
		
		GameObject goNodeBuilding = PlayerMap3DSceneManager.SharedPlayerMap3DSceneManager().goNodeBuilding;
		GameObject goSprite = createRankCenterGameObject(goNodeBuilding);
		RankCenterSprite3D buildingSprite = goSprite.GetComponent<RankCenterSprite3D>();
		// Linking hands the model to the sprite and stores the sprite as the model's observer.
		building.addObserver(buildingSprite);
		buildingSprite.Init();
		buildingSprite.UpdateSpriteInView();
		
		return buildingSprite;
	}
	/// <summary>
	/// Instantiates the rank center prefab under parent.
	/// </summary>
	private GameObject createRankCenterGameObject(GameObject parent){
		GameObject prefab = TALVOZOSpriteFactory.sharedPrefabManager().prefabRankCenter3D;
		return NGUITools.AddChild(parent,prefab);
		
	}

	/// <summary>
	/// Same steps for a research lab; the model can later be found with PlayerMap.GetResearchLab.
	/// </summary>
	public ResearchLabSprite3D CreateResearchLab(PlayerMap map,int cid,int lv,long lastClickTime, long startBuildTime)
	{
		ResearchLab building = new ResearchLab(cid,lv);
		building.SetLastClickTime(lastClickTime);
		building.SetStartUpgradeTime(startBuildTime);
		map.AddBuilding(building,cid);
		
		GameObject goNodeBuilding = PlayerMap3DSceneManager.SharedPlayerMap3DSceneManager().goNodeBuilding;
		GameObject goSprite = createResearchLabGameObject(goNodeBuilding);
		ResearchLabSprite3D buildingSprite = goSprite.GetComponent<ResearchLabSprite3D>();
		building.addObserver(buildingSprite);
		buildingSprite.Init();
		buildingSprite.UpdateSpriteInView();
		
		return buildingSprite;
	}
	/// <summary>
	/// Instantiates the research lab prefab under parent.
	/// </summary>
	private GameObject createResearchLabGameObject(GameObject parent){
		GameObject prefab = TALVOZOSpriteFactory.sharedPrefabManager().prefabResearchLab3D;
		return NGUITools.AddChild(parent,prefab);
		
	}
	
	/// <summary>
	/// Same steps for an entrance.
	/// </summary>
	public EntranceSprite3D CreateEntrance(PlayerMap map,int cid,int lv,long lastClickTime, long startBuildTime)
	{
		Entrance building = new Entrance(cid,lv);
		building.SetLastClickTime(lastClickTime);
		building.SetStartUpgradeTime(startBuildTime);
		map.AddBuilding(building,cid);
		
		GameObject goNodeBuilding = PlayerMap3DSceneManager.SharedPlayerMap3DSceneManager().goNodeBuilding;
		GameObject goSprite = createEntranceGameObject(goNodeBuilding);
		// The prefab must carry EntranceSprite3D, or the sprite is null here.
		EntranceSprite3D buildingSprite = goSprite.GetComponent<EntranceSprite3D>();
		building.addObserver(buildingSprite);
		buildingSprite.Init();
		buildingSprite.UpdateSpriteInView();
		
		return buildingSprite;

	}
	
	/// <summary>
	/// Instantiates the entrance prefab under parent.
	/// </summary>
	private GameObject createEntranceGameObject(GameObject parent){
		GameObject prefab = TALVOZOSpriteFactory.sharedPrefabManager().prefabEntrance3D;
		return NGUITools.AddChild(parent,prefab);
		
	}


	/// <summary>
	/// Same steps for a post office.
	/// </summary>
	public PostOfficeSprite3D CreatePostOffice(PlayerMap map,int cid,int lv,long lastClickTime, long startBuildTime)
	{
		PostOffice building = new PostOffice(cid,lv);
		building.SetLastClickTime(lastClickTime);
		building.SetStartUpgradeTime(startBuildTime);
		map.AddBuilding(building,cid);
		
		GameObject goNodeBuilding = PlayerMap3DSceneManager.SharedPlayerMap3DSceneManager().goNodeBuilding;
		GameObject goSprite = createPostOfficeGameObject(goNodeBuilding);
		PostOfficeSprite3D buildingSprite = goSprite.GetComponent<PostOfficeSprite3D>();
		building.addObserver(buildingSprite);
		buildingSprite.Init();
		buildingSprite.UpdateSpriteInView();
		
		return buildingSprite;
		
	}
	
	/// <summary>
	/// Instantiates the post office prefab under parent.
	/// </summary>
	private GameObject createPostOfficeGameObject(GameObject parent){
		GameObject prefab = TALVOZOSpriteFactory.sharedPrefabManager().prefabPostOffice3D;
		return NGUITools.AddChild(parent,prefab);
		
	}

	/// <summary>
	/// Creates the building according to type parameter.
	/// </summary>
	/// <returns>The building.</returns>
	/// <param name="map">Map.</param>
	/// <param name="type">building type</param>
	/// <param name="cid">Cid.</param>
	/// <param name="lv">Lv.</param>
	/// <param name="lastClickTime">Last click time.</param>
	/// <param name="startUpgradeTime">Start upgrade time.</param>
	public SpriteBuildingBase3D CreateBuilding(PlayerMap map,BuildingType type,int cid, int lv, long lastClickTime, long startUpgradeTime, float delayDisplay = 0)
	{
		// Only the nine types tested below are handled here; town hall and stage center are built
		// through CreateTownHall and CreateStageCenter.
		BuildingBase building = null;
		if(type == BuildingType.ACHIEVEMENT_ISLAND)
		{
			AchievementIsland ai = new AchievementIsland(cid,lv);
			ai.SetLastClickTime(lastClickTime);
			ai.SetStartUpgradeTime(startUpgradeTime);
			map.AddBuilding(ai,cid);
			building = ai;
		}
		else if (type == BuildingType.AD_HOUSE)
		{
			AdHouse ah = new AdHouse(cid,lv);
			ah.SetLastClickTime(lastClickTime);
			ah.SetStartUpgradeTime(startUpgradeTime);
			map.AddBuilding(ah,cid);
			building = ah;
		}
		else if (type == BuildingType.GOLD_MINE)
		{
			GoldMine gm = new GoldMine(cid,lv);
			gm.SetLastClickTime(lastClickTime);
			gm.SetStartUpgradeTime(startUpgradeTime);
			map.AddBuilding(gm,cid);
			building = gm;
		}
		else if (type == BuildingType.RANK_CENTER)
		{
			RankCenter rc = new RankCenter(cid,lv);
			rc.SetLastClickTime(lastClickTime);
			rc.SetStartUpgradeTime(startUpgradeTime);
			map.AddBuilding(rc,cid);
			building = rc;
		}
		else if (type == BuildingType.RESEARCH_LAB)
		{
			ResearchLab lab = new ResearchLab(cid,lv);
			lab.SetLastClickTime(lastClickTime);
			lab.SetStartUpgradeTime(startUpgradeTime);
			map.AddBuilding(lab,cid);
			building = lab;
		}
		else if (type == BuildingType.STAMINA_ROOM)
		{
			StaminaRoom room = new StaminaRoom(cid,lv);
			room.SetLastClickTime(lastClickTime);
			room.SetStartUpgradeTime(startUpgradeTime);
			map.AddBuilding(room,cid);
			building = room;
		}
		else if (type == BuildingType.WAREHOUSE)
		{
			WareHouse wareHouse = new WareHouse(cid,lv);
			wareHouse.SetLastClickTime(lastClickTime);
			wareHouse.SetStartUpgradeTime(startUpgradeTime);
			map.AddBuilding(wareHouse,cid);
			building = wareHouse;
		}
		else if (type == BuildingType.ENTRANCE)
		{
			Entrance entrance = new Entrance(cid,lv);
			entrance.SetLastClickTime(lastClickTime);
			entrance.SetStartUpgradeTime(startUpgradeTime);
			map.AddBuilding(entrance,cid);
			building = entrance;
		}
		else if (type == BuildingType.POSTOFFICE)
		{
			PostOffice postOffice = new PostOffice(cid,lv);
			postOffice.SetLastClickTime(lastClickTime);
			postOffice.SetStartUpgradeTime(startUpgradeTime);
			map.AddBuilding(postOffice,cid);
			building = postOffice;
		}
		
		// Each type uses one shared prefab from CreateBuildingCommon, and the sprite is fetched as
		// the base SpriteBuildingBase3D rather than a kind-specific class.
		GameObject goNodeBuilding = PlayerMap3DSceneManager.SharedPlayerMap3DSceneManager().goNodeBuilding;
		GameObject goSprite = TALVOZOSpriteFactory.sharedPrefabManager().CreateBuildingCommon(goNodeBuilding);
		SpriteBuildingBase3D buildingSprite = goSprite.GetComponent<SpriteBuildingBase3D>();
		// The sprite is linked and drawn straight away; Init is not called on this path.
		building.addObserver(buildingSprite);
		buildingSprite.UpdateSpriteInView();
		
		return buildingSprite;
	}
}
