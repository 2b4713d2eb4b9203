using UnityEngine;
using System.Collections.Generic;
using System.Text.Json;

namespace WuZiLianZhu
{
	/// <summary>
	/// Reads the game's config from Resources/. Only the stage lookups (and the endless-mode levels
	/// EndlessMode reads) and the player levels are here so far; the other config tables come with
	/// their own issues.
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
				foreach (JsonElement t in root.GetProperty("tiles").EnumerateArray()) {
					addTile(cfg, t);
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

		static int num(JsonElement e, string name){
			JsonElement value;
			return e.TryGetProperty(name, out value) ? value.GetInt32() : 0;
		}

		static T enumOf<T>(JsonElement e, string name) where T : struct {
			JsonElement value;
			return e.TryGetProperty(name, out value) ? System.Enum.Parse<T>(value.GetString()) : default(T);
		}

		/// <summary>
		/// One entry of "tiles": its "kind" names the tile class (Invisible marks a hole in the
		/// board), "x" and "y" its cell, and the other fields its constructor's values by name.
		/// </summary>
		static void addTile(StageConfig cfg, JsonElement t){
			int x = num(t, "x");
			int y = num(t, "y");
			JsonElement value;
			TileBase tile = null;
			switch (t.GetProperty("kind").GetString()) {
			case "Ball":
				BallTile ball = t.TryGetProperty("type", out value) ? new BallTile(x, y, enumOf<BallType>(t, "type")) : new BallTile(x, y, enumOf<BallColor>(t, "color"));
				if (t.TryGetProperty("bomb", out value)) {
					ball.SetBallBomb(enumOf<BombType>(t, "bomb"));
				}
				ball.SetIsSpecial(t.TryGetProperty("special", out value) && value.GetBoolean());
				cfg.lstBallTiles.Add(ball);
				return;
			case "Invisible":
				cfg.lstInvisibleTiles.Add(new TileBase(x, y));
				return;
			case "Wall":
				tile = new WallTile(x, y, enumOf<WallTileType>(t, "type"), enumOf<WallEquipType>(t, "equip"));
				break;
			case "Jelly":
				tile = new JellyTile(x, y, enumOf<JellyTileLevel>(t, "level"));
				break;
			case "Special":
				tile = new SpecialTile(x, y, enumOf<SpecialTileType>(t, "type"));
				break;
			case "Covered":
				tile = new CoveredTile(x, y, enumOf<CoveredTileType>(t, "type"));
				break;
			case "Living":
				tile = new LivingTile(x, y, enumOf<LivingTileType>(t, "type"), num(t, "blood"), num(t, "step"));
				break;
			case "Floor":
				tile = new FloorTile(x, y, enumOf<FloorTileType>(t, "type"), enumOf<Direction>(t, "direction"));
				break;
			case "Space":
				tile = new SpaceTile(x, y, enumOf<SpaceTileType>(t, "type"), enumOf<Direction>(t, "direction"), new TileBase(num(t, "pairX"), num(t, "pairY")));
				break;
			}
			if (t.TryGetProperty("direction", out value)) {
				tile.SetDirection(enumOf<Direction>(t, "direction"));
			}
			cfg.lstTiles.Add(tile);
		}
	}
}
