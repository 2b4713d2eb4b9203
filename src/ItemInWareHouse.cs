using UnityEngine;
using WuZiLianZhu;

/// <summary>
/// An item in the warehouse dialog: its icon and count. A tap hands the item to the dialog.
/// </summary>
public class ItemInWareHouse : MonoBehaviour
{
	public UISprite sprtIcon;
	public UILabel lblNum;

	private TALVOZOItemData _data;
	private cbItemInWareHouseClick _cbClick;

	public TALVOZOItemData Data
	{
		get { return _data; }
	}

	public void Init(TALVOZOItemData data, cbItemInWareHouseClick cbClick)
	{
		_data = data;
		_cbClick = cbClick;
		TALVOZOGameItem cfg = TALVOZOConfigManager.sharedConfigManager().GetGameItemConfig(data._type);
		sprtIcon.spriteName = cfg._spriteName;
		lblNum.text = "x" + data._count;
		UIEventListener.Get(gameObject).onClick = onClick;
	}

	void onClick(GameObject go)
	{
		if (_cbClick != null)
		{
			_cbClick(this);
		}
	}
}
