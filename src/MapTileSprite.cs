/*
 * Positions a map tile sprite from its MapSpace cell id, and tints it red while the tile is part
 * of a path-finding result.
 */
using UnityEngine;
using WuZiLianZhu;

   public class MapTileSprite : ViewSpriteBase {
	
	public void UpdateSpriteInView_PathFindingResult(bool isInResult) {		
		UISprite sp = gameObject.GetComponent<UISprite>();
		if(isInResult) {
			sp.color = Color.red;	
		} else {
			sp.color = Color.white;	
		}			
	}	

    public override void UpdateSpriteInView() {       
		
		MapSpace space = (MapSpace)_model;
		
		int cid = space._cid;
		
        transform.localPosition = GetPositionByCid(cid);
    } 	
	
	/// <summary>
	/// The cell id packs x * 100 + y, and the grid is centered on the origin; for example, with
	/// MAP_SIZE 5 and tile width 10, origin is -20 and cid 203 maps to (0, 10).
	/// </summary>
	public Vector3 GetPositionByCid(int cid) {
		int MAP_SIZE = PlayerMapDefine.MAP_SIZE;
		float MAP_TILE_WIDTH = PlayerMapDefine.MAP_TILE_WIDTH;		
		float origin = 0 - MAP_TILE_WIDTH * (MAP_SIZE - 1) / 2.0f;
		float saveOY = origin;		
    	 
    	int centerX = cid / 100;
    	int centerY = cid % 100;

    	float posX = origin + centerX * MAP_TILE_WIDTH;
    	float posY = saveOY + centerY * MAP_TILE_WIDTH;	
		
		return new Vector3(posX, posY, 0f);
	}
	
};
