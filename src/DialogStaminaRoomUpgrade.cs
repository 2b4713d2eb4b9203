/*
 * Shows and performs a stamina room upgrade. Show casts the building to StaminaRoom, stores the
 * upgrade callback in the base field fw and runs init, which fills the current and next level's
 * output, interval and cost labels from StaminaRoomConfig. Confirming runs canUpgrade, which
 * checks gold, gem, stage and town hall level in that order and alerts on the first shortfall. It
 * then calls consumeCost, UpgradeDone and finally the base OK handling.
 */
using UnityEngine;
using String = System.String;
using WuZiLianZhu;
using TTPGameKit;

public class DialogStaminaRoomUpgrade : TTPDialogBase
{
	public UILabel lblCurrentLevel;
	public UILabel lblNextLevl;
	public UISprite spriteCrtBuildingIcon;
	public UISprite spriteNextBuildingIcon;
	public GameObject goNodeResource;
	public UISprite spriteCrtResourceIcon;
	public UISprite spriteNextResourceIcon;
	public UILabel lblCrtResource;
	public UILabel lblNextResource;
	public GameObject goNodeInterval;
	public UILabel lblCrtInterval;
	public UILabel lblNextInterval;
	
	public UISprite spriteCostGoldIcon;
	public UILabel lblCostGold;
	public UISprite spriteCostGemIcon;
	public UILabel lblCostGem;
	

	private StaminaRoom _staminaRoom;

	
	public void Show(BuildingBase building,TTPTools.commonCallback cbUpgrade,TTPTools.commonCallback cbClose)
	{
		// A building that is not a StaminaRoom makes this cast throw.
		_staminaRoom = (StaminaRoom)building;
		fw = cbUpgrade;
		_cbClose = cbClose;
		doShowDialog();
		init();
	}
	
	
	private void init()
	{
		int level = _staminaRoom._currentLv;
		int nextLevel = level + 1;

		// At or above BUILDING_MAX_LEVEL init returns early, and the labels keep whatever text
		// they already had.
		if (level >= PlayerMapDefine.BUILDING_MAX_LEVEL)
		{
			return;
		}
		
		StaminaRoomConfig staminaRoobBaseCrt = TALVOZOConfigManager.sharedConfigManager().GetStaminaRoomConfig(level);
		StaminaRoomConfig staminaRoobBaseNext = TALVOZOConfigManager.sharedConfigManager().GetStaminaRoomConfig(nextLevel);
		
		
		lblCurrentLevel.text = "Lv" + level;
		lblNextLevl.text = "Lv" + nextLevel;
		
		lblCrtResource.text = "X " + staminaRoobBaseCrt.staminaOutPut;
		
		lblNextResource.text = "X " + staminaRoobBaseNext.staminaOutPut;
		
		// An outputInterval of 300 shows as 5 followed by text 35.
		lblCrtInterval.text = (staminaRoobBaseCrt.outputInterval/60) + LocalTextManager.SharedTextManager().GetText(35);
		lblNextInterval.text = (staminaRoobBaseNext.outputInterval/60) + LocalTextManager.SharedTextManager().GetText(35);
		
		
		lblCostGold.text = "x" + staminaRoobBaseNext.goldCost;
		// A zero gem cost hides both the gem icon and its label, while gold is always shown.
		if (staminaRoobBaseNext.gemCost == 0)
		{
			spriteCostGemIcon.gameObject.SetActive(false);
			lblCostGem.gameObject.SetActive(false);
		}
		else
		{
			spriteCostGemIcon.gameObject.SetActive(true);
			lblCostGem.gameObject.SetActive(true);
			lblCostGem.text = "x" + staminaRoobBaseNext.gemCost;	
		}
		

	}
	
	/// <summary>
	/// Costs are read from _currentLv + 1, so running consumeCost before UpgradeDone charges the
	/// level this dialog displayed; base.btnOkClick then receives this dialog's object.
	/// </summary>
	public override void btnOkClick(GameObject go)
	{
		if (canUpgrade() == false)
			return;
		
		consumeCost();
		_staminaRoom.UpgradeDone();
		base.btnOkClick(this.gameObject);
	}

	/// <summary>
	/// Returns false silently at max level. Otherwise the checks run in order and only the first
	/// failure raises an alert, so a player short on both gold and gem sees only the gold message.
	/// </summary>
	private bool canUpgrade()
	{
		int level = _staminaRoom._currentLv;
		int nextLevel = level + 1;

		if (level >= PlayerMapDefine.BUILDING_MAX_LEVEL)
		{
			return false;
		}
		
		StaminaRoomConfig staminaRoobBaseNext = TALVOZOConfigManager.sharedConfigManager().GetStaminaRoomConfig(nextLevel);
		
		uint goldCount = GameDataManager.Instance().GetGold();
		uint gemCount = GameDataManager.Instance().GetGem();

		int lastStageId = GameDataManager.Instance().GetLastStageId();
		int townHallLv = GameDataManager.Instance().GetTownHallLevel();

		GameObject parent = this.transform.parent.gameObject;
		
		if (goldCount < staminaRoobBaseNext.goldCost)
		{
			GameObject dlgAlert =  TALVOZOSpriteFactory.sharedPrefabManager().CreateDialogAlert(parent);
			DialogAlert dlg = dlgAlert.GetComponent<DialogAlert>();
			String title = LocalTextManager.SharedTextManager().GetText (1);
			String content = LocalTextManager.SharedTextManager().GetText (2,staminaRoobBaseNext.goldCost.ToString(),goldCount.ToString());
			dlg.Show (title, content);
			return false;
		}
		else if (gemCount < staminaRoobBaseNext.gemCost)
		{
			GameObject dlgAlert =  TALVOZOSpriteFactory.sharedPrefabManager().CreateDialogAlert(parent);
			DialogAlert dlg = dlgAlert.GetComponent<DialogAlert>();
			String title = LocalTextManager.SharedTextManager().GetText (36);
			String content = LocalTextManager.SharedTextManager().GetText (37,staminaRoobBaseNext.gemCost.ToString(),gemCount.ToString());
			dlg.Show (title, content);
			return false;
		}
		else if (lastStageId < staminaRoobBaseNext.stage)
		{
			GameObject dlgAlert =  TALVOZOSpriteFactory.sharedPrefabManager().CreateDialogAlert(parent);
			DialogAlert dlg = dlgAlert.GetComponent<DialogAlert>();
			String title = LocalTextManager.SharedTextManager().GetText (38);
			String content = LocalTextManager.SharedTextManager().GetText (39,staminaRoobBaseNext.stage.ToString(),lastStageId.ToString());
			dlg.Show (title, content);
			return false;
		}
		else if (townHallLv < staminaRoobBaseNext.townHallLevel)
		{
			GameObject dlgAlert =  TALVOZOSpriteFactory.sharedPrefabManager().CreateDialogAlert(parent);
			DialogAlert dlg = dlgAlert.GetComponent<DialogAlert>();
			String title = LocalTextManager.SharedTextManager().GetText (40);
			String content = LocalTextManager.SharedTextManager().GetText (41,staminaRoobBaseNext.townHallLevel.ToString(),townHallLv.ToString());
			dlg.Show (title, content);
			return false;
		}

		return true;
	}



	/// <summary>
	/// Takes the next level's gold and gem and also grants its expAdd experience. It makes no
	/// checks of its own and relies on canUpgrade having passed.
	/// </summary>
	private void consumeCost()
	{
		int nextLevel = _staminaRoom._currentLv + 1;
		
		StaminaRoomConfig staminaRoobBaseNext = TALVOZOConfigManager.sharedConfigManager().GetStaminaRoomConfig(nextLevel);
		
		GameDataManager.Instance().ConsumeGold((uint)staminaRoobBaseNext.goldCost);
		GameDataManager.Instance().ConsumeGem((uint)staminaRoobBaseNext.gemCost );
		GameDataManager.Instance().AddExp(staminaRoobBaseNext.expAdd);
	}
	
}
