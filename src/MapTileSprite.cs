using UnityEngine;
using WuZiLianZhu;

   public class MapTileSprite : ViewSpriteBase {
	
	/// <summary>
	/// Red marks a tile in the pathfinding result, white clears it.
	/// </summary>
	public void UpdateSpriteInView_PathFindingResult(bool flag) {		
		UISprite sp = gameObject.GetComponent<UISprite>();
		if(flag) {
			sp.color = Color.red;	
		} else {
			sp.color = Color.white;	
		}			
	}	

    public override void UpdateSpriteInView() {       
		
		MapSpace m = (MapSpace)_model;
		
		int cid = m._cid;
		
		Vector3 V3 = GetPositionByCid(cid);		
        transform.localPosition = V3;
    } 	
	
	/// <summary>
	/// A cell id packs x as hundreds and y as the remainder, so 305 is column 3, row 5; ids assume
	/// both are below 100.
	/// </summary>
	public Vector3 GetPositionByCid(int cid) {
		int MAP_SIZE = PlayerMapDefine.MAP_SIZE;
		float MAP_TILE_WIDTH = PlayerMapDefine.MAP_TILE_WIDTH;		
		// The origin is shifted so the grid is centred: with 10 tiles 64 wide, cell 0 sits at
		// -288.
		float o = 0 - MAP_TILE_WIDTH * (MAP_SIZE - 1) / 2.0f;
		float saveOY = o;		
    	 
    	int centerX = (int)(cid / 100);
    	int centerY = cid % 100;

    	float posX = o + centerX * MAP_TILE_WIDTH;
    	float posY = saveOY + centerY * MAP_TILE_WIDTH;	
		
		return new Vector3(posX, posY, 0f);
	}
	
};
