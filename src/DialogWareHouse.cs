using UnityEngine;
using System.Collections.Generic;
using NORDETIAGameKit;
using WuZiLianZhu;

/// <summary>
/// The warehouse: the stored items, one ItemInWareHouse each, and how many kinds it holds of its
/// capacity; a tap shows the item's name and count. ShowSkin lists only the board skins the player
/// owns, and a tap makes that skin the player's and closes the dialog.
/// </summary>
public class DialogWareHouse : NORDETIADialogBase {

	public GameObject prefabItemInWareHouse;
	public UIGrid gridItems;
	public UILabel lblCapacity;
	public UILabel lblItemInfo;

	private bool _isSkin;
	private System.Action _cbUpdateSkin;

	public void Show(int currentCapacity, List<TALVOZOItemData> lstItemData, NORDETIATools.commonCallback cbClose) {
		_cbClose = cbClose;
		_isSkin = false;
		lblCapacity.text = lstItemData.Count + "/" + currentCapacity;
		createItems(lstItemData);
		doShowDialog();
	}

	public void ShowSkin(List<TALVOZOItemData> datas, NORDETIATools.commonCallback cbClose, System.Action updateSkin) {
		_cbClose = cbClose;
		_cbUpdateSkin = updateSkin;
		_isSkin = true;
		List<TALVOZOItemData> lstSkin = datas.FindAll(data => data._type >= TALVOZOGameItemType.SkinOriginalStyle && data._type <= TALVOZOGameItemType.Skin115);
		lblCapacity.text = string.Empty;
		createItems(lstSkin);
		doShowDialog();
	}

	void createItems(List<TALVOZOItemData> lstItemData) {
		lblItemInfo.text = string.Empty;
		NORDETIATools.clearNode(gridItems.gameObject);
		foreach (TALVOZOItemData data in lstItemData) {
			GameObject goItem = NGUITools.AddChild(gridItems.gameObject, prefabItemInWareHouse);
			goItem.name = data._type.ToString();
			goItem.GetComponent<ItemInWareHouse>().Init(data, onItemClick);
		}
		gridItems.Reposition();
	}

	void onItemClick(ItemInWareHouse item) {
		TALVOZOGameItem cfg = TALVOZOConfigManager.sharedConfigManager().GetGameItemConfig(item.Data._type);
		bool isChinese = GameDataManager.Instance().OptionData.GetLanguageType() == LanguageType.Chinese;
		lblItemInfo.text = (isChinese ? cfg._chineseName : cfg._englishName) + " x" + item.Data._count;

		if (_isSkin) {
			GameDataManager.Instance().SetSkin((int)item.Data._type);
			if (_cbUpdateSkin != null) {
				_cbUpdateSkin();
			}
			close();
		}
	}
}
