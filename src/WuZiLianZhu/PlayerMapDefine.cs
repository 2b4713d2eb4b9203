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
	}
}
