/*
 * Shows a short notice after a building upgrade. It displays the building sprite, the experience
 * from its current level's config, and a title that differs between level 1 and higher levels.
 * Show plays the appear animation and schedules Close after two seconds, which closes the notice
 * through the normal close-button handler.
 */
using UnityEngine;
using NORDETIAGameKit;
using WuZiLianZhu;

public class DialogUpgradeComplete : NORDETIADialogBase {

	public UILabel lblExp;
	public UISprite spBuilding;
	
	public void Show(BuildingBase building, NORDETIATools.commonCallback cbClose) {
	
		_cbClose = cbClose;
		
		BuildingConfig bConfig = TALVOZOConfigManager.sharedConfigManager().GetBuildingConfig((int)building._type);
		spBuilding.spriteName = bConfig.englishName;
		
		
		BuildingConfigBase cc = TALVOZOConfigManager.sharedConfigManager().GetConfigBase(building._type, building._currentLv);		
		lblExp.text = LocalTextManager.SharedTextManager().GetText(119, cc.expAdd.ToString());
		string sName;
		if(GameDataManager.Instance().OptionData.GetLanguageType() == LanguageType.Chinese) {
			sName = bConfig.chineseName;
		} else {
			sName = bConfig.englishName;
		}
		
		if(building._currentLv > 1) {
			lblTitle.text = LocalTextManager.SharedTextManager().GetText(117);
		} else {
			lblTitle.text = LocalTextManager.SharedTextManager().GetText(118);
		}
		
		
		doShowDialog();
				
		Invoke("Close", 2.0f);
		
			
        
	}
	
	public void Close() {
		btnCloseClick(btnClose.gameObject);
	}
};
