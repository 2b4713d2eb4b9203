/*
 * Displays one building on the 3D player map as a child object created from a per-level prefab,
 * driven by the BuildingBase held in the inherited _model. Init and UpgradeBuilding replace that
 * child, then initBuildingObject finds its named nodes, after which upgrade visuals, badge and
 * resource icons are toggled from the model's state. setClickable sends collider input through
 * onBuildingClick, onBuildingPress and onBuildingDrag to callbacks supplied by the owner, and
 * drags also reach moveBuilding while the building is selected. setModelSprite must be called
 * before Init, which otherwise returns without doing anything.
 */
using System;
using NORDETIAGameKit;
using WuZiLianZhu;
using UnityEngine;
using Object = UnityEngine.Object;

public class SpriteBuildingBase3D : ViewSpriteBase
{
	/// <summary>
	/// Prefabs chosen by building level through getPrefab; level 0 also uses prefabLv1.
	/// </summary>
	public GameObject prefabLv1;

	public GameObject prefabLv2;

	public GameObject prefabLv3;

	public GameObject prefabLv4;

	public GameObject prefabLv5;

	public GameObject prefabLv6;

	public GameObject prefabLv7;

	public GameObject prefabLv8;

	public GameObject prefabLv9;

	public GameObject prefabLv10;

	public GameObject prefabBadgeIcon;

	/// <summary>
	/// Root of the instance created from the current level's prefab; it is destroyed and recreated
	/// on each Init or UpgradeBuilding.
	/// </summary>
	protected GameObject _goBuildingAll;

	/// <summary>
	/// Set by initBuildingObject to the direct child named Building; PlayOnClickAnim plays its
	/// legacy Animation.
	/// </summary>
	public GameObject goBuilding;

	/// <summary>
	/// Direct child named Collider; setClickable attaches the NGUI input handlers to it.
	/// </summary>
	public GameObject goCollider;

	public GameObject goNodeArrow;

	public GameObject goNodeResourceIcon;

	public GameObject goNodeSecondResourceIcon;

	public GameObject goNodeBadge;

	public GameObject goNodeTitle;

	public UILabel lblTitle;

	public UIAnimPlay animTitle;

	/// <summary>
	/// Assigned by subclasses after their base Init has run.
	/// </summary>
	public string uiFunSpName;

	public TTPUIBar bar;

	public UILabel lblRemainingTime;

	public GameObject goUpgradeMode;

	public GameObject goUpgradeComplete;

	public Animator animBalloon;

	public Animator animDown;

	/// <summary>
	/// Owner handlers set through the SetOn...Callback methods; each is invoked only when non-null.
	/// </summary>
	protected OnBuildingClickDelegate cbOnClick;

	protected BuildingPressDelegate cbOnPress;

	protected BuildingDragDelegate cbOnDrag;

	/// <summary>
	/// Toggled by ChangeBuildingSeletedState; while true, drags are passed on to moveBuilding.
	/// </summary>
	protected bool _isSelected;

	/// <summary>
	/// Hides the icon nodes wired in the inspector before any prefab exists; later visibility is
	/// decided by updateResoureceState and ShowBadge.
	/// </summary>
	protected virtual void Awake()
	{
		if (goNodeResourceIcon != null)
		{
			goNodeResourceIcon.SetActive(false);
		}
		if (goNodeSecondResourceIcon != null)
		{
			goNodeSecondResourceIcon.SetActive(false);
		}
		if (goNodeBadge != null)
		{
			goNodeBadge.SetActive(false);
		}
	}

	/// <summary>
	/// Builds the view for the model's current level; if getPrefab returns null for that level, the
	/// existing child, node references and click handlers stay as they were.
	/// </summary>
	public virtual void Init()
	{
		if (_model == null)
		{
			return;
		}
		BuildingBase buildingBase = (BuildingBase)_model;
		GameObject prefab = getPrefab(buildingBase._currentLv);
		if (prefab != null)
		{
			if (_goBuildingAll != null)
			{
				// The old level's object is destroyed before the new one is added, so only one
				// building instance sits under this sprite.
				UnityEngine.Object.Destroy(_goBuildingAll);
			}
			_goBuildingAll = NGUITools.AddChild(gameObject, prefab);
			// Node lookup must come before setClickable, which attaches handlers to the goCollider
			// found here.
			initBuildingObject();
			InitUpgradeObject(buildingBase);
			setClickable(true);
		}
		goNodeTitle.SetActive(false);
	}

	/// <summary>
	/// Each lookup scans only the direct children of _goBuildingAll by exact name and stops at the
	/// first match.
	/// </summary>
	protected virtual void initBuildingObject()
	{
		goBuilding = null;
		foreach (Transform child in _goBuildingAll.transform)
		{
			if (child.gameObject.name == "Building")
			{
				goBuilding = child.gameObject;
				break;
			}
		}
		goCollider = null;
		foreach (Transform child in _goBuildingAll.transform)
		{
			if (child.gameObject.name == "Collider")
			{
				goCollider = child.gameObject;
				break;
			}
		}
		goNodeBadge = null;
		foreach (Transform child in _goBuildingAll.transform)
		{
			if (child.gameObject.name == "NodeBadge")
			{
				goNodeBadge = child.gameObject;
				break;
			}
		}
		goNodeSecondResourceIcon = null;
		foreach (Transform child in _goBuildingAll.transform)
		{
			if (child.gameObject.name == "NodeSecondResource")
			{
				goNodeSecondResourceIcon = child.gameObject;
				break;
			}
		}
		foreach (Transform child in _goBuildingAll.transform)
		{
			if (child.gameObject.name == "NodeResource")
			{
				goNodeResourceIcon = child.gameObject;
				break;
			}
		}
		// The title stays empty until ChangeBuildingSeletedState fills it.
		if (lblTitle != null)
		{
			lblTitle.text = string.Empty;
		}
	}

	/// <summary>
	/// In progress shows the upgrade mode with the hammer active and the progress bar; finished
	/// shows the complete marker with the hammer stopped and no bar; any other state hides all
	/// upgrade objects. In both upgrade phases the building's idle and pop animations are turned
	/// off.
	/// </summary>
	public virtual void InitUpgradeObject(BuildingBase building)
	{
		if (building._currentState == BuildingState.UPGRADE_IN_PROGRESS)
		{
			BuildingAnimControl buildingAnimControl = null;
			if (_goBuildingAll.GetComponent<BuildingAnimControl>())
			{
				buildingAnimControl = _goBuildingAll.GetComponent<BuildingAnimControl>();
				buildingAnimControl.playIdleAnim = false;
				buildingAnimControl.playPopAnim = false;
			}
			// FindChild looks only at direct children, so goUpgradeMode needs a child named
			// Upgrade carrying HammerRandPlay.
			Transform upgradeNode = goUpgradeMode.transform.FindChild("Upgrade");
			upgradeNode.GetComponent<HammerRandPlay>()._active = true;
			goUpgradeMode.SetActive(true);
			goUpgradeComplete.SetActive(false);
			bar.gameObject.SetActive(true);
		}
		else if (building._currentState == BuildingState.UPGRADE_IN_FINISH)
		{
			goUpgradeMode.SetActive(true);
			goUpgradeComplete.SetActive(true);
			BuildingAnimControl buildingAnimControl = null;
			if (_goBuildingAll.GetComponent<BuildingAnimControl>())
			{
				buildingAnimControl = _goBuildingAll.GetComponent<BuildingAnimControl>();
				buildingAnimControl.playIdleAnim = false;
				buildingAnimControl.playPopAnim = false;
			}
			Transform upgradeNode = goUpgradeMode.transform.FindChild("Upgrade");
			upgradeNode.GetComponent<HammerRandPlay>()._active = false;
			bar.gameObject.SetActive(false);
		}
		else
		{
			goUpgradeMode.SetActive(false);
			goUpgradeComplete.SetActive(false);
			bar.gameObject.SetActive(false);
		}
	}

	/// <summary>
	/// Hides the building and shows it again after delay seconds through Invoke, which calls
	/// doDebut by name; nothing happens before a prefab has been instantiated.
	/// </summary>
	public void Debut(float delay)
	{
		if (_goBuildingAll != null)
		{
			_goBuildingAll.SetActive(false);
			Invoke("doDebut", delay);
		}
	}

	public virtual void doDebut()
	{
		_goBuildingAll.SetActive(true);
	}

	public void PlayOnClickAnim()
	{
		// The sprite is reactivated first because an Animation on an inactive object does not
		// play.
		gameObject.SetActive(true);
		if (goBuilding != null)
		{
			Animation anim = goBuilding.GetComponent<Animation>();
			if (anim != null)
			{
				anim.Play("ClickAnimLegacy");
			}
		}
	}

	public void SetOnClickCallback(OnBuildingClickDelegate cb)
	{
		cbOnClick = cb;
	}

	public void SetOnPressCallback(BuildingPressDelegate cb)
	{
		cbOnPress = cb;
	}

	public void SetOnDragCallback(BuildingDragDelegate cb)
	{
		cbOnDrag = cb;
	}

	/// <summary>
	/// Passes this sprite, not the clicked collider, to the owner's callback.
	/// </summary>
	public virtual void onBuildingClick(GameObject go)
	{
		if (cbOnClick != null)
		{
			cbOnClick(this);
		}
	}

	public virtual void onBuildingPress(GameObject go, bool state)
	{
		if (cbOnPress != null)
		{
			cbOnPress(go, state);
		}
	}

	/// <summary>
	/// The owner's callback sees every drag; moveBuilding is called only while the building is
	/// selected.
	/// </summary>
	public virtual void onBuildingDrag(GameObject go, Vector2 delta)
	{
		if (cbOnDrag != null)
		{
			cbOnDrag(go, delta);
		}
		if (_isSelected)
		{
			moveBuilding(delta);
		}
	}

	/// <summary>
	/// Enabling fills each NGUI listener slot only when it is empty, so repeated calls do not stack
	/// handlers; disabling removes this sprite's handlers. The result is stored in the inherited
	/// _isClickable.
	/// </summary>
	protected void setClickable(bool clickable)
	{
		if (goCollider == null)
		{
			return;
		}
		if (clickable)
		{
			if (UIEventListener.Get(goCollider).onClick == null)
			{
				UIEventListener.Get(goCollider).onClick = onBuildingClick;
			}
			if (UIEventListener.Get(goCollider).onPress == null)
			{
				UIEventListener.Get(goCollider).onPress = onBuildingPress;
			}
			if (UIEventListener.Get(goCollider).onDrag == null)
			{
				UIEventListener.Get(goCollider).onDrag = onBuildingDrag;
			}
		}
		else
		{
			if (UIEventListener.Get(goCollider).onClick.GetInvocationList().Length > 0)
			{
				UIEventListener.Get(goCollider).onClick -= onBuildingClick;
			}
			if (UIEventListener.Get(goCollider).onPress.GetInvocationList().Length > 0)
			{
				UIEventListener.Get(goCollider).onPress -= onBuildingPress;
			}
			if (UIEventListener.Get(goCollider).onDrag.GetInvocationList().Length > 0)
			{
				UIEventListener.Get(goCollider).onDrag -= onBuildingDrag;
			}
		}
		_isClickable = clickable;
	}

	/// <summary>
	/// Swaps in the prefab for the model's new level, stops its pop animation, refreshes badge and
	/// resource icons and fades the balloon; after 1.8 seconds hideUpgradeObj restores the balloon
	/// and reapplies InitUpgradeObject for whatever state the model then has.
	/// </summary>
	public virtual void UpgradeBuilding()
	{
		BuildingBase buildingBase = (BuildingBase)_model;
		GameObject prefab = getPrefab(buildingBase._currentLv);
		if (prefab != null)
		{
			if (_goBuildingAll != null)
			{
				UnityEngine.Object.Destroy(_goBuildingAll);
			}
			_goBuildingAll = NGUITools.AddChild(gameObject, prefab);
			if (_goBuildingAll.GetComponent<BuildingAnimControl>())
			{
				BuildingAnimControl buildingAnimControl = _goBuildingAll.GetComponent<BuildingAnimControl>();
				buildingAnimControl.StopPopAnim();
			}
			initBuildingObject();
			UpdateBadge();
			updateResoureceState();
			goNodeTitle.SetActive(false);
			animBalloon.Play("Fade");
			animDown.Play("Fade");
			Invoke("hideUpgradeObj", 1.8f);
			setClickable(true);
		}
	}

	/// <summary>
	/// Levels 0 and 1 share prefabLv1, and any level outside 0 to 10 yields null, which makes Init
	/// and UpgradeBuilding skip rebuilding.
	/// </summary>
	protected GameObject getPrefab(int lv)
	{
		switch (lv)
		{
		case 0:
			return prefabLv1;
		case 1:
			return prefabLv1;
		case 2:
			return prefabLv2;
		case 3:
			return prefabLv3;
		case 4:
			return prefabLv4;
		case 5:
			return prefabLv5;
		case 6:
			return prefabLv6;
		case 7:
			return prefabLv7;
		case 8:
			return prefabLv8;
		case 9:
			return prefabLv9;
		case 10:
			return prefabLv10;
		default:
			return null;
		}
	}

	/// <summary>
	/// Called by name from UpgradeBuilding; it moves the down animator back to the local origin
	/// before InitUpgradeObject decides what stays visible.
	/// </summary>
	private void hideUpgradeObj()
	{
		BuildingBase building = (BuildingBase)_model;
		animBalloon.Play("Qiqiu01");
		animDown.transform.localPosition = Vector3.zero;
		InitUpgradeObject(building);
	}

	public virtual void UpdatePosition()
	{
		BuildingBase buildingBase = (BuildingBase)_model;
		int cid = buildingBase.getPosition();
		int size = buildingBase.getSize();
		transform.localPosition = GetPositionByCid(cid, size);
	}

	/// <summary>
	/// The hundreds part of the cell id is the column on x and the remainder the row on z: cid 1203
	/// gives gridX 12 and gridZ 3, a point 12 grid lengths along x and 3 along z from the map's
	/// left-bottom corner, at that corner's height.
	/// </summary>
	public virtual Vector3 GetPositionByCid(int cid, int size)
	{
		int gridX = cid / 100;
		int gridZ = cid % 100;
		Vector3 leftBottomPos = PlayerMapDefine.MAP_3D_LEFT_BOTTOM_POS;
		float gridLength = PlayerMapDefine.MAP_3D_GRID_LENGTH;
		float x = leftBottomPos.x + (float)gridX * gridLength;
		float z = leftBottomPos.z + (float)gridZ * gridLength;
		return new Vector3(x, leftBottomPos.y, z);
	}

	/// <summary>
	/// The base version only logs the drag delta.
	/// </summary>
	public virtual void moveBuilding(Vector2 delta)
	{
		Debug.Log("moveBuilding: " + delta);
	}

	/// <summary>
	/// Refreshes the view from the model by repositioning the building and updating its resource
	/// icons.
	/// </summary>
	public override void UpdateSpriteInView()
	{
		UpdatePosition();
		updateResoureceState();
	}

	/// <summary>
	/// The first icon shows when resources or stamina wait to be collected, the second only for the
	/// second resource; a node the prefab lacks is skipped.
	/// </summary>
	protected void updateResoureceState()
	{
		BuildingBase buildingBase = (BuildingBase)_model;
		if (goNodeResourceIcon != null)
		{
			if (buildingBase._hasResourceToGet || buildingBase._hasStaminaToGet)
			{
				goNodeResourceIcon.SetActive(true);
			}
			else
			{
				goNodeResourceIcon.SetActive(false);
			}
		}
		if (goNodeSecondResourceIcon != null)
		{
			if (buildingBase._hasResourceToGet_second)
			{
				goNodeSecondResourceIcon.SetActive(true);
			}
			else
			{
				goNodeSecondResourceIcon.SetActive(false);
			}
		}
	}

	/// <summary>
	/// No badge while an upgrade is in progress or waiting to finish, even if the model reports it
	/// could upgrade.
	/// </summary>
	public virtual void UpdateBadge()
	{
		BuildingBase buildingBase = (BuildingBase)_model;
		if (buildingBase._currentState == BuildingState.UPGRADE_IN_PROGRESS || buildingBase._currentState == BuildingState.UPGRADE_IN_FINISH)
		{
			ShowBadge(false);
		}
		else if (buildingBase.CanUpgrade())
		{
			ShowBadge(true);
		}
		else
		{
			ShowBadge(false);
		}
	}

	public void ShowBadge(bool show)
	{
		if (goNodeBadge != null)
		{
			goNodeBadge.SetActive(show);
		}
	}

	/// <summary>
	/// The bar is set to one minus remaining over total time, so it fills as the countdown shrinks.
	/// </summary>
	public virtual void UpdateUpgradeTime(BuildingBase building)
	{
		lblRemainingTime.text = UILogicTools.GetSecToTimeStr(building._remainUpgradeTime);
		bar.gameObject.SetActive(true);
		float percent = 1f - building._remainUpgradeTime / building._totalUpgradeTime;
		bar.setPercent(percent);
	}

	/// <summary>
	/// Flips selection and shows the arrow and title to match; the title comes from localized text
	/// by an id offset from the building type, with the level clamped to 1 to 100, so a level-0
	/// building reads as level 1. The Animator is fetched once and kept on animTitle.
	/// </summary>
	public virtual void ChangeBuildingSeletedState()
	{
		_isSelected = !_isSelected;
		if (goNodeArrow != null)
		{
			goNodeArrow.SetActive(_isSelected);
		}
		if (goNodeTitle != null)
		{
			goNodeTitle.SetActive(_isSelected);
			BuildingBase buildingBase = (BuildingBase)_model;
			int level = Mathf.Clamp(buildingBase._currentLv, 1, 100);
			lblTitle.text = LocalTextManager.SharedTextManager().GetText((int)(buildingBase._type + 125), level.ToString());
			if (animTitle._anim == null)
			{
				animTitle._anim = animTitle.GetComponent<Animator>();
			}
			animTitle._anim.speed = 1.6f;
			animTitle.PlayerUIEnter();
		}
	}

	public bool GetIsSelected()
	{
		return _isSelected;
	}

	public void SetIsSelected(bool isSelected)
	{
		_isSelected = isSelected;
	}

	/// <summary>
	/// True while the model still has first resources waiting to be collected; stamina and second
	/// resources are not checked.
	/// </summary>
	public bool IsRescoureCollected()
	{
		BuildingBase buildingBase = (BuildingBase)_model;
		return buildingBase._hasResourceToGet;
	}
}
