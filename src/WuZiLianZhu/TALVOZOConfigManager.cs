using UnityEngine;
using System.Collections.Generic;
using System.Text.Json;

namespace WuZiLianZhu
{
	/// <summary>
	/// Reads the game's config from Resources/: the stages, the endless-mode levels EndlessMode
	/// reads, the player levels, the buildings, the game items and the stage rewards. The map
	/// guides' table, steps and panel are not in the repo, so no map guide starts.
	/// </summary>
	public class TALVOZOConfigManager
	{
		static TALVOZOConfigManager _instance;

		public static TALVOZOConfigManager sharedConfigManager(){
			if (_instance == null) {
				_instance = new TALVOZOConfigManager();
			}
			return _instance;
		}

		/// <summary>
		/// The tables are read from Resources/ when they are first asked for, so the login screen and
		/// the game have nothing to load before they start.
		/// </summary>
		public void InitBaseConfig(){
		}

		public void Init(){
		}

		/// <summary>
		/// Reads Resources/StageConfig/&lt;difficulty&gt;/&lt;id&gt;.json; null when the stage has no
		/// data for that difficulty. Each call gives a new config.
		/// </summary>
		public StageConfig getStageConfig(int stageId, TALVOZOStageDifficulty stageDifficulty){
			TextAsset asset = Resources.Load<TextAsset>("StageConfig/" + stageDifficulty + "/" + stageId);
			if (asset == null) {
				return null;
			}
			using (JsonDocument doc = JsonDocument.Parse(asset.text)) {
				JsonElement root = doc.RootElement;
				StageConfig cfg = new StageConfig();
				cfg.id = stageId;
				cfg.stageMode = enumOf<TALVOZOStageMode>(root, "stageMode");
				cfg.colorCount = num(root, "colorCount");
				cfg.specificColor = root.GetProperty("specificColor").GetString();
				cfg.isGenerateBallAtStartTime = root.GetProperty("isGenerateBallAtStartTime").GetBoolean();
				cfg.para1Value = root.GetProperty("para1Value").GetSingle();
				cfg.skillCharge = num(root, "skillCharge");
				cfg.star1 = num(root, "star1");
				cfg.star2 = num(root, "star2");
				cfg.star3 = num(root, "star3");
				foreach (JsonElement goal in root.GetProperty("goals").EnumerateArray()) {
					cfg.lstClearGoal.Add(new TALVOZOStageClearGoal(num(goal, "type"), num(goal, "value")));
				}
				foreach (JsonElement entry in root.GetProperty("tiles").EnumerateArray()) {
					addTile(cfg, entry);
				}
				return cfg;
			}
		}

		/// <summary>
		/// The game scene's lookup; the callers show no difference from getStageConfig.
		/// </summary>
		public StageConfig getStageConfigEx(int stageId, TALVOZOStageDifficulty stageDifficulty){
			return getStageConfig(stageId, stageDifficulty);
		}

		/// <summary>
		/// The endless-mode level from Resources/EndlessModeConfig.json; null past the last level.
		/// </summary>
		public EndlessModeConfig GetEndlessModeConfig(int level){
			string text = Resources.Load<TextAsset>("EndlessModeConfig").text;
			List<EndlessModeConfig> lstCfg = JsonSerializer.Deserialize<List<EndlessModeConfig>>(text, new JsonSerializerOptions { IncludeFields = true });
			return lstCfg.Find(cfg => cfg.Level == level);
		}

		/// <summary>
		/// The endless stage as the game scene names it.
		/// </summary>
		public EndlessConfig GetEndlessConfigByStageId(int stageId){
			EndlessConfig cfg = new EndlessConfig();
			cfg.Name = LocalTextManager.SharedTextManager().GetText(606, stageId.ToString());
			return cfg;
		}

		/// <summary>
		/// The exp that fills each player level, from Resources/LevelConfig.json: a list, level 1
		/// first. Its last level is the top one; a level past it needs what the top one needs.
		/// </summary>
		public int GetFullExpOfLevel(int lv){
			List<int> lstExp = levelExp();
			return lstExp[System.Math.Min(lv, lstExp.Count) - 1];
		}

		public int GetMaxLevel(){
			return levelExp().Count;
		}

		static List<int> levelExp(){
			return JsonSerializer.Deserialize<List<int>>(Resources.Load<TextAsset>("LevelConfig").text);
		}

		/// <summary>
		/// The buildings, from Resources/BuildingConfig.json: "Buildings" lists each type as the shop
		/// shows it, "Levels" holds each BuildingType's levels (a value left out is 0). A building
		/// bought from the shop starts at level 0. The code gives no numbers for the levels, so the
		/// file's are plain ones: levels up to 3; level L costs 100 L gold and 5 (L - 1) gems, gives
		/// 10 L exp and needs town hall level L; it makes 10 L gold, or 5 L stamina, every 600 s
		/// (600 s and 5 stamina as BuildingBase's comment counts); going on to level L + 1 takes
		/// 60 (L + 1) s, but a bought building's level 1 goes on in 60 s as its level 0 does (the shop
		/// shows level 1's time); the warehouse holds 20 L items; the research lab opens at stage 6
		/// and the endless entrance at stage 10, as TALVOZODefine opens them. The stage center goes
		/// on to level 5 the same way, as the map's debug menu sets it.
		/// </summary>
		public List<BuildingConfig> GetBuildingConfigList(){
			return buildings().GetProperty("Buildings").Deserialize<List<BuildingConfig>>(fields);
		}

		public BuildingConfig GetBuildingConfig(int id){
			return GetBuildingConfigList().Find(cfg => cfg.id == id);
		}

		/// <summary>
		/// null when the type has no such level, which is how the buildings know their top level.
		/// </summary>
		public BuildingConfigBase GetConfigBase(BuildingType bt, int level){
			return levelConfig<BuildingConfigBase>(bt, level);
		}

		public TownHallConfig GetTownHallConfig(int level){
			return levelConfig<TownHallConfig>(BuildingType.TOWN_HALL, level);
		}

		public StageCenterConfig GetStageCenterConfig(int level){
			return levelConfig<StageCenterConfig>(BuildingType.STAGE_CENTER, level);
		}

		public StaminaRoomConfig GetStaminaRoomConfig(int level){
			return levelConfig<StaminaRoomConfig>(BuildingType.STAMINA_ROOM, level);
		}

		public GoldMineConfig GetGoldMineConfig(int level){
			return levelConfig<GoldMineConfig>(BuildingType.GOLD_MINE, level);
		}

		public WareHouseConfig GetWareHosueConfig(int level){
			return levelConfig<WareHouseConfig>(BuildingType.WAREHOUSE, level);
		}

		public AdHouseConfig GetAdHouseConfig(int level){
			return levelConfig<AdHouseConfig>(BuildingType.AD_HOUSE, level);
		}

		public AchievementIslandConfig GetAchievementIslandConfig(int level){
			return levelConfig<AchievementIslandConfig>(BuildingType.ACHIEVEMENT_ISLAND, level);
		}

		public ResearchLabConfig GetResearchLabConfig(int level){
			return levelConfig<ResearchLabConfig>(BuildingType.RESEARCH_LAB, level);
		}

		public RankCenterConfig GetRankCenterConfig(int level){
			return levelConfig<RankCenterConfig>(BuildingType.RANK_CENTER, level);
		}

		public EndlessEntranceConfig GetEntranceConfig(int level){
			return levelConfig<EndlessEntranceConfig>(BuildingType.ENTRANCE, level);
		}

		public PostOfficeConfig GetPostOfficeConfig(int level){
			return levelConfig<PostOfficeConfig>(BuildingType.POSTOFFICE, level);
		}

		/// <summary>
		/// The item's names and icon from Resources/GameItemConfig.json, keyed by the type's name;
		/// null for a type the file does not list. The names there are plain ones: the code gives none.
		/// </summary>
		public TALVOZOGameItem GetGameItemConfig(TALVOZOGameItemType gameType){
			Dictionary<string, TALVOZOGameItem> items = JsonSerializer.Deserialize<Dictionary<string, TALVOZOGameItem>>(Resources.Load<TextAsset>("GameItemConfig").text, fields);
			TALVOZOGameItem item;
			return items.TryGetValue(gameType.ToString(), out item) ? item : null;
		}

		/// <summary>
		/// The rewards of a stage from Resources/StageRewardConfig.json, a list keyed by "id"; null for
		/// a stage the file does not list. The code gives no rewards, so the file's are invented: every
		/// stage has a row, stage N gives 50 N gold, and stages 1–4 gems, stamina or a tool besides.
		/// </summary>
		public StageRewardConfig GetStageRewardConfig(int stageId){
			List<StageRewardConfig> lstCfg = JsonSerializer.Deserialize<List<StageRewardConfig>>(Resources.Load<TextAsset>("StageRewardConfig").text, fields);
			return lstCfg.Find(cfg => cfg.id == stageId);
		}

		/// <summary>
		/// The map guides' table, steps and panel are not in the repo: null, so no map guide starts.
		/// </summary>
		public TALVOZOGuideConfig GetGuideConfig(int guideId){
			return null;
		}

		static readonly JsonSerializerOptions fields = new JsonSerializerOptions { IncludeFields = true };

		static JsonElement buildings(){
			return JsonDocument.Parse(Resources.Load<TextAsset>("BuildingConfig").text).RootElement;
		}

		static T levelConfig<T>(BuildingType type, int level) where T : BuildingConfigBase {
			return buildings().GetProperty("Levels").GetProperty(type.ToString()).Deserialize<List<T>>(fields).Find(cfg => cfg.level == level);
		}

		static int num(JsonElement element, string name){
			JsonElement value;
			return element.TryGetProperty(name, out value) ? value.GetInt32() : 0;
		}

		static T enumOf<T>(JsonElement element, string name) where T : struct {
			JsonElement value;
			return element.TryGetProperty(name, out value) ? System.Enum.Parse<T>(value.GetString()) : default(T);
		}

		/// <summary>
		/// One entry of "tiles": its "kind" names the tile class (Invisible marks a hole in the
		/// board), "x" and "y" its cell, and the other fields its constructor's values by name.
		/// </summary>
		static void addTile(StageConfig cfg, JsonElement entry){
			int x = num(entry, "x");
			int y = num(entry, "y");
			JsonElement value;
			TileBase tile = null;
			switch (entry.GetProperty("kind").GetString()) {
			case "Ball":
				BallTile ball = entry.TryGetProperty("type", out value) ? new BallTile(x, y, enumOf<BallType>(entry, "type")) : new BallTile(x, y, enumOf<BallColor>(entry, "color"));
				if (entry.TryGetProperty("bomb", out value)) {
					ball.SetBallBomb(enumOf<BombType>(entry, "bomb"));
				}
				ball.SetIsSpecial(entry.TryGetProperty("special", out value) && value.GetBoolean());
				cfg.lstBallTiles.Add(ball);
				return;
			case "Invisible":
				cfg.lstInvisibleTiles.Add(new TileBase(x, y));
				return;
			case "Wall":
				tile = new WallTile(x, y, enumOf<WallTileType>(entry, "type"), enumOf<WallEquipType>(entry, "equip"));
				break;
			case "Jelly":
				tile = new JellyTile(x, y, enumOf<JellyTileLevel>(entry, "level"));
				break;
			case "Special":
				tile = new SpecialTile(x, y, enumOf<SpecialTileType>(entry, "type"));
				break;
			case "Covered":
				tile = new CoveredTile(x, y, enumOf<CoveredTileType>(entry, "type"));
				break;
			case "Living":
				tile = new LivingTile(x, y, enumOf<LivingTileType>(entry, "type"), num(entry, "blood"), num(entry, "step"));
				break;
			case "Floor":
				tile = new FloorTile(x, y, enumOf<FloorTileType>(entry, "type"), enumOf<Direction>(entry, "direction"));
				break;
			case "Space":
				tile = new SpaceTile(x, y, enumOf<SpaceTileType>(entry, "type"), enumOf<Direction>(entry, "direction"), new TileBase(num(entry, "pairX"), num(entry, "pairY")));
				break;
			}
			if (entry.TryGetProperty("direction", out value)) {
				tile.SetDirection(enumOf<Direction>(entry, "direction"));
			}
			cfg.lstTiles.Add(tile);
		}
	}
}
