using UnityEngine;

namespace WuZiLianZhu{
	/// <summary>
	/// The map's measures. The 2D grid is MAP_SIZE tiles of MAP_TILE_WIDTH pixels a side, as
	/// PlayerMap's comments give them; the 3D town puts cell (0, 0) at MAP_3D_LEFT_BOTTOM_POS and
	/// steps MAP_3D_GRID_LENGTH a cell. The code gives no 3D numbers; the origin and one unit a cell
	/// are the plainest.
	/// </summary>
	public static class PlayerMapDefine{
		public static int MAP_SIZE = 10;
		public static float MAP_TILE_WIDTH = 64f;
		public static Vector3 MAP_3D_LEFT_BOTTOM_POS = Vector3.zero;
		public static float MAP_3D_GRID_LENGTH = 1f;
		// The last level in Resources/BuildingConfig.json.
		public static int BUILDING_MAX_LEVEL = 3;
		// The depth the map's dialogs open at, before the map's widgets.
		public static float DIALOG_ZPOS = -100f;
		// Where the 3D town shows the buildings that have a place of their own whatever their cell.
		// The code gives no numbers: these are invented, one row of the town a building.
		public static Vector3 MAP_3D_TOWN_HALL_POS = new Vector3(0f, 0f, 0f);
		public static Vector3 MAP_3D_STAGE_CENTER_POS = new Vector3(0f, 0f, 10f);
		public static Vector3 MAP_3D_STAMINA_ROOM_POS = new Vector3(-4f, 0f, 2f);
		public static Vector3 MAP_3D_GOLD_MINE_POS = new Vector3(4f, 0f, 2f);
		public static Vector3 MAP_3D_WARE_HOUSE_POS = new Vector3(-4f, 0f, 4f);
		public static Vector3 MAP_3D_AD_HOUSE_POS = new Vector3(4f, 0f, 4f);
		public static Vector3 MAP_3D_ACHIEVEMENTISLAND_POS = new Vector3(-4f, 0f, 6f);
		public static Vector3 MAP_3D_RANKCENTER_POS = new Vector3(4f, 0f, 6f);
		public static Vector3 MAP_3D_RESEARCHLAB_POS = new Vector3(-4f, 0f, 8f);
		public static Vector3 MAP_3D_ENTRANCE_POS = new Vector3(4f, 0f, 8f);
		public static Vector3 MAP_3D_POSTOFFICE_POS = new Vector3(-4f, 0f, 10f);
	}
}
