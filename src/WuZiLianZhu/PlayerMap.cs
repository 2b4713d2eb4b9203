/*
 * Models the player's square grid. init makes size × size spaces, each with cell id x * 100 + y
 * and stored x first, so getSpace can index the list directly; this encoding holds only while each
 * coordinate stays below 100. A building takes a square footprint whose lower-left corner is its
 * cell, and every space in it is marked occupied. Free-area search, random placement and the
 * static cell/position conversions all use the same encoding. SerializeToJson writes the map size
 * and each building's state, and the Get methods return the first building of a type.
 */
using UnityEngine;
using System.Collections;
using System.Collections.Generic;
using System;


namespace WuZiLianZhu
{
	public class PlayerMap
	{
		/// <summary>
		/// The _spaces.
		/// </summary>
		public List<MapSpace> _spaces ;

		/// <summary>
		/// The _buildings.
		/// </summary>
		public List<BuildingBase> _buildings ;

		/// <summary>
		/// The size of map.
		/// </summary>
		public int _size;

		/// <summary>
		/// Edge length of the map in the same unit as MAP_TILE_WIDTH.
		/// </summary>
		public float _pxSize;


		public PlayerMap(int size){
			_size = size;
			_pxSize = size * PlayerMapDefine.MAP_TILE_WIDTH;
		}

		/// <summary>
		/// Must run before the other instance methods, since both lists stay null until here;
		/// calling it again drops all spaces and buildings.
		/// </summary>
		public void init(){
			_spaces = new List<MapSpace>();
			_buildings = new List<BuildingBase>();

			for ( int i = 0; i < _size; i++) {
				for ( int j = 0; j < _size; j++) {
					// Example: i 3, j 7 gives cid 307.
					int cid = i * 100 + j;
					MapSpace space = new MapSpace(cid);
					_spaces.Add(space);
				}
			}
		}


		/// <summary>
		/// Takes the first space, in list order, whose footprint is free, and stores it as the
		/// building's position; returns false with nothing changed if none fits.
		/// </summary>
		public bool AddBuilding(BuildingBase sh){
			int cid = getFreeSpace (sh.getSize ());
			if (cid == -1) {
				return false;
			}
			sh.setPosition (cid);
			_buildings.Add (sh);
			setSpaceOccupied (cid, sh.getSize ());
			return true;
		}

		/// <summary>
		/// The free check runs only for cid above 0, so cid 0 is marked occupied without a check,
		/// and a negative cid adds the building without marking any space. This overload does not
		/// call setPosition.
		/// </summary>
		public bool AddBuilding(BuildingBase sh,int cid){
			if (cid > 0 && !isFreeArea (cid, sh.getSize ())) {
				return false;
			}
			_buildings.Add (sh);
			setSpaceOccupied (cid, sh.getSize ());
			return true;
		}

		public List<MapSpace> getSpaceList(){
			return _spaces;
		}

		/** fit the spaceHolder in the space, return the cid for the result.
		* return -1 if no free space to fit.
		*/ 
		public int getFreeSpace(int size){
			// Scans in list order, so for an empty map the result is cid 0.
			for ( int i = 0; i < _spaces.Count; i++) {
				int cid = _spaces [i] ._cid;
				bool isFree = isFreeArea (cid, size);
				if (isFree) {
					return cid;
				}
			}
			return -1;
		}

		/// <summary>
		/// Checks the size × size square above and to the right of cid; any cell off the map counts
		/// as not free. Example: cid 203 with size 2 checks 203, 204, 303 and 304.
		/// </summary>
		public bool isFreeArea(int cid,int size){
			int x = cid / 100;
			int y = cid % 100;

			for ( int i = 0; i < size; i++) {
				int ix = x + i;
				for ( int j = 0; j < size; j++) {
					int jy = y + j;
					int newCid = ix * 100 + jy;
					MapSpace space = getSpaceByCid(newCid);
					if(space == null || space._isOccupied){
						return false;
					}
				}
			}
			return true;
		}

		public MapSpace getSpaceByCid(int cid){
			int x = cid / 100;
			int y = cid % 100;
			return getSpace(x,y);
		}

		public MapSpace getSpace(int x,int y){
			if(0 <= x && x <= (_size - 1) &&
			   0 <= y && y <= (_size - 1)){

				// Matches init's order; out-of-range coordinates return null instead.
				int index = x * _size + y;
				return _spaces[index];
			}
			return null;
		}

		/// <summary>
		/// Negative cids are ignored, and footprint cells that fall off the map are skipped.
		/// </summary>
		public void setSpaceOccupied(int cid,int size){
			if(cid < 0)return;
			int x = cid / 100;
			int y = cid % 100;
			for ( int i = 0; i < size; i++) {
				int ix = x + i;
				for ( int j = 0; j < size; j++) {
					int jy = y + j;
					int newCid = ix * 100 + jy;
					MapSpace space = getSpaceByCid(newCid);
					if(space != null){
						space._isOccupied=true;
					}
				}
			}
		}

		/// <summary>
		/// Overlap test of bounding squares against every placed building; it does not look at the
		/// spaces' occupied flags.
		/// </summary>
		public bool canAddBuilding(SpaceHolder building){

			for( int i=0;i<_buildings.Count;i++)
			{
				SpaceHolder sh = _buildings[i];
				if(sh.isIntersection(building))
				{
					return false;
				}
			}

			return true;
		}

		/// <summary>
		/// Visits spaces in a shuffled order and returns the first cid whose footprint is free, or
		/// -1; the map is not changed.
		/// </summary>
		public int GetRandomEmptySpaceCid(int size){
			int spaceCount = _spaces.Count;
			ArrayList indices = new ArrayList();
			for (int i = 0; i < spaceCount; i++) {
				indices.Add(i);
			}
			//筛序找出随机可用的cell
			for (int i=0; i < spaceCount; i++) {
				// Range with int arguments excludes its upper bound, so randomIndex is always a
				// valid index.
				int randomIndex = UnityEngine.Random.Range(0,spaceCount);
				int temp = Convert.ToInt32(indices[i]);
				indices[i] = indices[randomIndex];
				indices[randomIndex] = temp;
			}
			for (int i = 0; i < spaceCount ; i++) {
				int rIndex = Convert.ToInt32(indices[i]);
				int cid = _spaces[rIndex]._cid;
				bool isFree = isFreeArea(cid,size);
				if(isFree)
				{
					return cid;
				}
			}
			return -1;
		}

		/// <summary>
		/// Returns the tile's centre, with the whole MAP_SIZE grid centred on the origin. If
		/// MAP_SIZE were 4 and the tile width 10, halfSize is 20 and cid 102 gives (-5, 5).
		/// </summary>
		public static Vector2 cidToVecotr2(int cid){
			int size = PlayerMapDefine.MAP_SIZE;
			float sizeWidth = PlayerMapDefine.MAP_TILE_WIDTH;
			float halfSize = sizeWidth * size / 2.0f;
			int x = cid / 100;
			int y = cid % 100;		
			float originX = 0 - halfSize;
			float originY = 0 - halfSize;
			Vector2 pos = new Vector2 (originX + (x + 0.5f) * sizeWidth, originY + (y + 0.5f) * sizeWidth);
			return pos;
		}

		/// <summary>
		/// Inverse of cidToVecotr2: offset from the grid corner divided by the tile width, cut to
		/// an int. Under the same values, (-5, 5) gives 1 and 2, so cid 102.
		/// </summary>
		public static int vector2ToCid(Vector2 pos){
			int size = PlayerMapDefine.MAP_SIZE;
			float sizeWidth = PlayerMapDefine.MAP_TILE_WIDTH;
			float halfSize = sizeWidth * size / 2.0f;
			float x = pos.x;
			float y = pos.y;
			float originX = 0 - halfSize;
			float originY = 0 - halfSize;
			int ix = (int)((x - originX) / sizeWidth);
			int iy = (int)((y - originY) / sizeWidth);
			int cid = ix * 100 + iy;
			return cid;
		}

		/// <summary>
		/// Serialize map data to json.
		/// </summary>
		/// <returns>The string after serialize to json.</returns>
		public string SerializeToJson(){
			// Type is stored as its integer value, and CID is the building's recorded position.
			Hashtable mapHashtable = new Hashtable ();
			mapHashtable["MapSize"] = _size;

			// Each building becomes one table in the Buildings array, in list order.
			ArrayList buildingArray = new ArrayList ();
			foreach (BuildingBase buildingBase in _buildings) {
				Hashtable buildingHashtable = new Hashtable(){
					{"Type",Convert.ToInt32(buildingBase._type)},
					{"CID",buildingBase.getPosition()},
					{"Lv",buildingBase._currentLv},
					{"LastClickTime",buildingBase._lastTimeClick},
					{"LastClickTimeSecond",buildingBase._lastTimeClick_second},
					{"StartUpgradeTime",buildingBase._startUpgradeTime}
				};
				buildingArray.Add(buildingHashtable);
			}
			mapHashtable ["Buildings"] = buildingArray;
			string jsonString = mapHashtable.toJson();
			return jsonString;
		}

		/// <summary>
		/// Gets the level of the town hall. return 0 if not exsit.
		/// </summary>
		/// <returns>The town hall level.</returns>
		public int GetTownHallLevel(){
			// The first town hall in list order wins; 0 means none has been added.
			foreach (BuildingBase buildingBase in _buildings) {
				if(buildingBase._type == BuildingType.TOWN_HALL){
					return buildingBase._currentLv;
				}
			}
			return 0;
		}

		/// <summary>
		/// Gets the level of the stage center. return 0 if not exsit.
		/// </summary>
		/// <returns>The stage center level.</returns>
		public int GetStageCenterLv(){
			foreach (BuildingBase buildingBase in _buildings) {
				if(buildingBase._type == BuildingType.STAGE_CENTER){
					return buildingBase._currentLv;
				}
			}
			return 0;
		}

		/// <summary>
		/// Returns null when no warehouse has been added.
		/// </summary>
		public WareHouse GetWareHouse(){
			foreach (BuildingBase buildingBase in _buildings) {
				if(buildingBase._type == BuildingType.WAREHOUSE){
					return (WareHouse)buildingBase;
				}
			}
			return null;
		}

		public ResearchLab GetResearchLab(){

			foreach (BuildingBase buildingBase in _buildings) {
				if(buildingBase._type == BuildingType.RESEARCH_LAB){
					return (ResearchLab)buildingBase;
				}
			}
			return null;
		}
	}

}
