/*
 * Fills a popup panel of buttons for one selected building and keeps its reward widgets up to
 * date. updateWithBuiding reads the building model behind a 3D sprite and sets the name, the
 * function button, the upgrade and build badges, the finish-now gem cost and up to two reward
 * slots, then repositions the button grid. It stores the model in a field, and Update polls that
 * field every frame to redraw reward visibility, cooldown fills and timers. Awake records the
 * resting local position that Show tweens back to, so Awake must run before the first Show; Hide
 * only plays the close animation.
 */
using UnityEngine;
using WuZiLianZhu;
using System.Collections.Generic;

public class BuildingBasePanel : MonoBehaviour
{
	public UILabel lblBuildingName;
	public GameObject goUpgradeBadge;
	public GameObject goBuildBadge;

	public GameObject		btnFunction;
	public UISprite			spFunBtnIcon;
	public UILabel			lblFunBtnName;

	public GameObject		btnReward;
	public UISprite			spriteResourceIcon;
	public UISprite			spRewardCD;
	public UILabel			lblRewardNum;
	public UILabel			labelRewardTime;
	public GameObject		goCanReward;

	public GameObject		btnUpgrade;
	public GameObject		btnMove;
	public GameObject		btnFinish;
	public GameObject		gemSprite;
	public UILabel			lblGemCost;

	public GameObject btnSecondReward;
	public UISprite spriteSecondResourceIcon;
	public UISprite spSecondRewardCD;
	public UILabel lblSecondRewardNum;
	public UILabel labelSecondRewardTime;
	public GameObject goGetSecondReward;

	public UIGrid gridNodeBtns;

	/// <summary>
	/// Set by updateWithBuiding; while it is null, Update does nothing.
	/// </summary>
	private BuildingBase		building;
	/// <summary>
	/// Resting local position captured in Awake; Show starts the panel at the caller's position and
	/// tweens it here.
	/// </summary>
	private Vector3				_posOrig;
	/// <summary>
	/// Seconds the Show tween takes.
	/// </summary>
	private float				duration = 0.12f;

	void Awake ()
	{
		_posOrig	= transform.localPosition;
		
		if(goUpgradeBadge != null)
		{
			goUpgradeBadge.SetActive(false);
		}
		
		if(goBuildBadge != null)
		{
			goBuildBadge.SetActive(false);
		}
	}

	public void updateWithBuiding( SpriteBuildingBase3D buildingSprite )
	{
		// The sprite's model is cast to BuildingBase, so a model of another type throws here.
		building = (BuildingBase)buildingSprite.GetModel();
		BuildingConfig cfg = TALVOZOConfigManager.sharedConfigManager().GetBuildingConfig( (int)building._type );

		//名称
		lblBuildingName.text = LocalTextManager.SharedTextManager().GetText( 4 + (int)building._type ) + 
				" [ffec8b](" + LocalTextManager.SharedTextManager().GetText(16) + building._currentLv + ")";

		//功能按钮
		spFunBtnIcon.spriteName		= buildingSprite.uiFunSpName;
		lblFunBtnName.text			= LocalTextManager.SharedTextManager().GetText( 16 + (int)building._type );

		// A building type whose function text is empty gets no function button; the level 0 check
		// further down can still hide it afterwards.
		if(lblFunBtnName.text == string.Empty)
		{
			btnFunction.SetActive( false );
		}
		else
		{
			btnFunction.SetActive( true );
		}

		// Reward slots are filled in the dictionary's iteration order. The first stamina, gold or
		// gem entry takes the main slot, and a later gold or gem entry takes the second slot and
		// ends the loop. A later stamina entry and keys of other types are ignored. For example,
		// {Stamina: 5, Golds: 30} shows "+5" with the step icon in the main slot and "+30" with
		// the money icon in the second.
		Dictionary<int, int> resources = building.GetResource();
		if(resources != null)
		{
			bool isMainSlotFilled = false;
			foreach( var item in resources )
			{
				if(item.Key == (int)TALVOZOResourceType.Stamina)
				{
					if(isMainSlotFilled == false)
					{
						spriteResourceIcon.spriteName = "iconStep";
						lblRewardNum.text = "+" + item.Value;
						isMainSlotFilled = true;
					}
				}
				else if(item.Key == (int)TALVOZOResourceType.Golds)
				{
					if(isMainSlotFilled == false)
					{
						spriteResourceIcon.spriteName = "iconMoney";
						lblRewardNum.text = "+" + item.Value;
						isMainSlotFilled = true;
					}
					else
					{
						spriteSecondResourceIcon.spriteName = "iconMoney";
						lblSecondRewardNum.text = "+" + item.Value;
						break;
					}
				}
				else if(item.Key == (int)TALVOZOResourceType.Gem)
				{
					if(isMainSlotFilled == false)
					{
						spriteResourceIcon.spriteName = "iconGem";
						lblRewardNum.text = "+" + item.Value;
						isMainSlotFilled = true;
					}
					else
					{
						spriteSecondResourceIcon.spriteName = "iconGem";
						lblSecondRewardNum.text = "+" + item.Value;
						break;
					}
				}
			}
		}

		//显示资源
		updateResourceInfo( building );

		//升级
		if(building.CanUpgrade() == true)
		{
			goUpgradeBadge.SetActive( true );
		}
		else
		{
			goUpgradeBadge.SetActive( false );
		}
		// The build badge appears only on the town hall, and only while some type not yet on the
		// map meets its level-1 cost and unlock requirements.
		if(building._type == BuildingType.TOWN_HALL && BuildingOperationHelper.IsExitBuildingCanBuild() == true)
		{
			goBuildBadge.SetActive( true );
		}
		else
		{
			goBuildBadge.SetActive( false );
		}
		
		// Hidden while an upgrade is running or waiting to finish; the max level check further
		// down also hides it, whatever the state.
		if( building._currentState == BuildingState.UPGRADE_IN_PROGRESS
			|| building._currentState == BuildingState.UPGRADE_IN_FINISH )
		{
			btnUpgrade.SetActive( false );
		}
		else
		{
			btnUpgrade.SetActive( true );
		}

		//升级中
		if( building._currentState == BuildingState.UPGRADE_IN_PROGRESS )
		{
			// The finish button shows the gem cost of skipping the remaining upgrade time, as
			// returned by UILogicTools.GetSkipGem.
			btnFinish.SetActive( true );
			//宝石
			lblGemCost.text = UILogicTools.GetSkipGem(building._remainUpgradeTime).ToString();
		}
		else
		{
			btnFinish.SetActive( false );
		}

		//未建造
		if(building._currentLv == 0)
		{
			btnFunction.SetActive( false );
		}

		//满级
		if(building.IsMaxLevel() == true)
		{
			btnUpgrade.SetActive( false );
		}
		
		// Repositioning after the visibility changes lets the grid close the gaps left by hidden
		// buttons.
		gridNodeBtns.Reposition();
	}

	//===========================================
	//资源显示
	//===========================================
	void updateResourceInfo( BuildingBase building )
	{
		// During an upgrade, both reward buttons are hidden and nothing else is refreshed.
		if( building._currentState == BuildingState.UPGRADE_IN_PROGRESS 
			|| building._currentState == BuildingState.UPGRADE_IN_FINISH )
		{
			btnReward.SetActive( false );
			btnSecondReward.SetActive( false );
			return;
		}		

		//---产出1---
		//是否需要显示
		if( building._resourceOutputInterval == 0 )
		{
			
			// An output interval of zero means there is no first output, so its button is hidden.
			btnReward.SetActive( false );
		}
		else
		{
			// When a reward is ready, the ready marker shows, the countdown label hides and the
			// icon draws at depth 1008; while waiting, the reverse holds at depth 1006.
			bool hasResource = building._hasResourceToGet;
			
			goCanReward.SetActive( hasResource );
			labelRewardTime.gameObject.SetActive( !hasResource );
			
			if(hasResource == true)
			{
				spriteResourceIcon.depth = 1008;
			}
			else
			{
				spriteResourceIcon.depth = 1006;
			}
			//技力
			if(building._hasStaminaToGet == true)
			{
				// Stamina overrides the marker: it shows only while current stamina is above zero,
				// and the icon keeps the raised depth.
				goCanReward.SetActive( building._currentStamina > 0 );
				spriteResourceIcon.depth = 1008;
			}
			
			// The grid is repositioned only when the button was hidden, so the per-frame call from
			// Update does not relayout every frame.
			if( !btnReward.activeSelf )
			{
				btnReward.SetActive( true );
				gridNodeBtns.Reposition();
			}
		}
		//---第二个资源---
		if( building._resourceOutputInterval_second == 0 ) 
		{
			btnSecondReward.SetActive( false );
		}
		else
		{
			btnSecondReward.SetActive( true );

			// The second slot uses the same ready and waiting swap as the first.
			bool hasSecondResource = building._hasResourceToGet_second;
		
			goGetSecondReward.SetActive( hasSecondResource );
			labelSecondRewardTime.gameObject.SetActive( !hasSecondResource );

			if(hasSecondResource == true)
			{
				spriteSecondResourceIcon.depth = 1008;
			}
			else
			{
				spriteSecondResourceIcon.depth = 1006;
			}
		}
	}

	/// <summary>
	/// Once a building is set, refreshes reward visibility every frame and sets each cooldown fill
	/// to remaining time over total time. Negative remaining times clamp to zero. For example, 30
	/// seconds left of a 120 second interval gives a fill of 0.25.
	/// </summary>
	void Update ()
	{
		if(building == null)
			return;
		
		updateResourceInfo( building );
		
		float remainTime			= building._remainTime;
		float totalTime				= building._resourceOutputInterval;
		float remainTime_second		= building._remainTime_second;
		float totalTime_second		= building._resourceOutputInterval_second;

		if(remainTime <= 0)	remainTime = 0;
		if(remainTime_second <= 0)	remainTime_second = 0;

		//技力花费
		if(building.HasStaminaResource() == true)
		{
			// For stamina buildings, the main slot shows the per-unit stamina timer and the total
			// stamina amount instead of the output timer.
			remainTime						= building._staminaUnitRemainTime;
			totalTime						= building._staminaUnitTotalTime;
			lblRewardNum.text				= "+" + building._totalStamina;
		}
		
		spRewardCD.fillAmount			 = remainTime / totalTime;
		spSecondRewardCD.fillAmount 	= remainTime_second / totalTime_second;
		// The limited time string is wrapped in square brackets.
		labelRewardTime.text			= "[" + UILogicTools.GetSecToTimeOfLimitStr(remainTime) + "]";
		labelSecondRewardTime.text		= "[" + UILogicTools.GetSecToTimeOfLimitStr(remainTime_second) + "]";
	}
	
	/// <summary>
	/// Activates the panel at zero scale at posFrom and tweens it to the resting position over
	/// duration; when an Animator is present, its AppearAnim state is played.
	/// </summary>
	public void Show (Vector3 posFrom)
	{
		gameObject.SetActive( true );

		//动画效果
		transform.localScale	= new Vector3(0, 0, 0);
		transform.localPosition = posFrom;
		
		iTween.MoveTo(gameObject, iTween.Hash("position",  _posOrig, "islocal",   true, "time",    duration));

		Animator anim			= GetComponent<Animator>();
		if(anim != null)
		{
			anim.Play( "AppearAnim" );
		}
	}
	
	/// <summary>
	/// Plays CloseAnim and leaves the object active; without an Animator, it does nothing.
	/// </summary>
	public void Hide ()
	{
		Animator anim			= GetComponent<Animator>();
		if(anim != null)
		{
			anim.Play( "CloseAnim" );
		}
	}

	/// <summary>
	/// Deactivates the whole panel object.
	/// </summary>
	void delayHide ()
	{
		gameObject.SetActive( false );
	}
}
