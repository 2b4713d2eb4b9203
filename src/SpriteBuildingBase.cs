/*
 * Serves as the base view for a building sprite on the map. It places the sprite from the building
 * model's cell id and size, shows its sprite, level stars, resource icon and upgrade badge, and
 * forwards collider input to callbacks. _model is cast to BuildingBase throughout, so it must hold
 * one before Start or any update runs. Start enables input, which subscribes the click, press and
 * drag handlers on goCollider. Dragging moves the sprite only while it is selected.
 */
using UnityEngine;
using WuZiLianZhu;

public class SpriteBuildingBase : ViewSpriteBase {
	
	public GameObject goSprite;
	public GameObject goScale;	
	public GameObject goCollider;	
	public GameObject goNodeArrow;	
	public GameObject goNodeResourceIcon;
	public BuildingLevelStar buildingLevelStar;		
	public GameObject goBadge;
	
	/// <summary>
	/// Toggled by ChangeBuildingSeletedState, and gates drag movement in onBuildingDrag.
	/// </summary>
	protected bool _isSelected;
	protected On2DBuildingClickDelegate cbOnClick;	
	protected BuildingPressDelegate cbOnPress;	
	protected BuildingDragDelegate cbOnDrag;
	
	/// <summary>
	/// Hides the sprite now and shows it after delay seconds through doDebut, which is called by
	/// name.
	/// </summary>
	public void Debut(float delay) {
		gameObject.SetActive(false);		
		Invoke("doDebut", delay);		
	}
	
	public virtual void doDebut() {
		gameObject.SetActive(true);
		Animator animator = GetComponent<Animator>();
		if(animator != null) {
			// The Appear trigger is set only when an Animator exists.
			animator.SetTrigger("Appear");
		}
	}
	
	protected virtual void Awake() {
		// The arrow, resource icon and badge start hidden; UpdateSpriteInView and UpdateBadge show
		// them later.
		if(goNodeArrow != null) {
			goNodeArrow.SetActive(false);
		}
		
		if(goNodeResourceIcon != null) {
			goNodeResourceIcon.SetActive(false);
		}		
		
		if(goBadge != null) {
			goBadge.SetActive(false);
		}
		
	}	
	
	protected void Start() {		
		BuildingBase building = (BuildingBase)(_model);		
		Debug.Log("Start(): " + building._type);			
		setClickable(true);
	}
	
	/// <summary>
	/// Toggles selection; the arrow follows the flag, and the sprite is tinted red while selected
	/// and white otherwise.
	/// </summary>
	public virtual void ChangeBuildingSeletedState() {
		_isSelected = !_isSelected;		
		
		if(goNodeArrow != null) {
			goNodeArrow.SetActive(_isSelected);
		}

		if(goSprite != null) {
			UISprite sp = goSprite.GetComponent<UISprite>();
			if(sp != null) {
				sp.color = _isSelected ? Color.red : Color.white;
			}
		}		
	}
	
	public bool GetIsSelected() {
		return _isSelected;
	}
	
	/// <summary>
	/// Sets the flag only, without updating the arrow or tint, so ChangeBuildingSeletedState is
	/// needed for a visible change.
	/// </summary>
	public void SetIsSelected(bool isSelected) {
		_isSelected = isSelected;
	}	
	
	public bool IsRescoureCollected() {				
		BuildingBase building = (BuildingBase)(_model);				
		return building._hasResourceToGet;
	}
	
	public void SetOnClickCallback(On2DBuildingClickDelegate cb) {
		cbOnClick = cb;
	}
	public void SetOnPressCallback(BuildingPressDelegate cb) {
		cbOnPress = cb;
	}
	
	public void SetOnDragCallback(BuildingDragDelegate cb) {
		cbOnDrag = cb;
	}
 
   	/// <summary>
   	/// Passes this sprite, not the clicked collider, to the click callback.
   	/// </summary>
   	public virtual void onBuildingClick(GameObject go) {
     	if(cbOnClick != null) {
			cbOnClick(this);
		}
    }
	
	public virtual void onBuildingPress(GameObject go, bool state) {
     	if(cbOnPress != null) {
			cbOnPress(go, state);
		}
    }
	
	/// <summary>
	/// The drag callback runs first; the building itself moves only while selected.
	/// </summary>
	public virtual void onBuildingDrag(GameObject go, Vector2 delta) {
		if(cbOnDrag != null) {
			cbOnDrag(go, delta);
		}
		if(_isSelected) {
			moveBuilding(delta);
		}
    }
   	
   	protected void setClickable(bool clickable) {
		if(goCollider == null) {
			return ;
		}
		// The early return keeps handlers from being subscribed twice; the toggle relies on
		// _isClickable matching the actual subscriptions, so the flag should change only here.
		if(_isClickable == clickable) {
			return ;
		}
		if(_isClickable) {			
			UIEventListener.Get(goCollider).onClick -= onBuildingClick;
			UIEventListener.Get(goCollider).onPress -= onBuildingPress;
			UIEventListener.Get(goCollider).onDrag -= onBuildingDrag;
			_isClickable = false;
		} else {
			UIEventListener.Get(goCollider).onClick += onBuildingClick;
			UIEventListener.Get(goCollider).onPress += onBuildingPress;
			UIEventListener.Get(goCollider).onDrag += onBuildingDrag;
			_isClickable = true;
		}
	}
   	   	
   	public virtual void UpdatePosition() {
        
        BuildingBase building = (BuildingBase)(_model);
        
        
        int cid = building.getPosition();
        int size = building.getSize();        
		
		transform.localPosition = GetPositionByCid(cid, size);	
   	}		   			   	
	
	/// <summary>
	/// The cell id packs x * 100 + y for the footprint's first tile, and the center shifts by (size
	/// - 1) / 2 tiles; a size-2 building at cid 203 sits half a tile right of and above tile (2,
	/// 3). z is -1, whereas map tiles sit at 0.
	/// </summary>
	public virtual Vector3 GetPositionByCid(int cid, int size) {
		int MAP_SIZE = PlayerMapDefine.MAP_SIZE;
		float MAP_TILE_WIDTH = PlayerMapDefine.MAP_TILE_WIDTH;		
		float origin = 0 - MAP_TILE_WIDTH * (MAP_SIZE - 1) / 2.0f;
		float saveOY = origin;		
    	 
    	int centerX = cid / 100;
    	int centerY = cid % 100;

    	float posX = origin + (centerX + (size - 1) / 2.0f) * MAP_TILE_WIDTH;
    	float posY = saveOY + (centerY + (size - 1) / 2.0f) * MAP_TILE_WIDTH;	
		
		return new Vector3(posX, posY, -1);
	}
   	
	
	public virtual void moveBuilding(Vector2 delta) {
		// The drag delta is in screen pixels; the UIRoot pixel size adjustment converts it to the
		// UI's local units before it is added.
		transform.localPosition += (Vector3)delta * UIRoot.GetPixelSizeAdjustment(gameObject);
	}
   	
	protected void updateResoureceState() {
		BuildingBase building = (BuildingBase)(_model);
		if(goNodeResourceIcon != null) {
			if(building._hasResourceToGet) {
				goNodeResourceIcon.SetActive(true);
			} else {
				goNodeResourceIcon.SetActive(false);
			}
		}					
	}
	
	public override void UpdateSpriteInView() {

		UpdatePosition();		
		
        UISprite sp = goSprite.GetComponent<UISprite>();      
		
        BuildingBase building = (BuildingBase)(_model);
		
		BuildingConfig bc = TALVOZOConfigManager.sharedConfigManager().GetBuildingConfig((int)(building._type));		

        if(bc != null) {            
			// The sprite name comes from the building config's englishName, and the sprite is
			// resized to its native size; nothing changes when no config exists.
			sp.spriteName = bc.englishName;
			sp.MakePixelPerfect();
		}
		
        updateResoureceState();		
		UpdateLevel();
    } 	
	
	public virtual void UpdateLevel() {
		BuildingBase building = (BuildingBase)(_model);
		if(buildingLevelStar != null) {
			buildingLevelStar.UpdateLevel(building._currentLv);
		}		
	}
	
	public virtual void UpdateBadge() {
		BuildingBase building = (BuildingBase)(_model);
		// The badge mirrors the model's CanUpgrade result each time this method is called.
		if(building.CanUpgrade()) {
			ShowBadge(true);
		} else {
			ShowBadge(false);
		}
	}
	
	public void ShowBadge(bool show) {
		if(goBadge != null) {
			goBadge.SetActive(show);
		}
	}
	
	public virtual void UpgradeBuilding() {
		
	}

};
