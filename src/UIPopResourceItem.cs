using UnityEngine;
using WuZiLianZhu;

/// <summary>
/// The "+value" with the resource's icon that pops up over a building when it is collected: it rises
/// and goes after a second.
/// </summary>
public class UIPopResourceItem : MonoBehaviour
{
	public UISprite spIcon;
	public UILabel lblNum;

	public void PopResource(TALVOZOResourceType type, int value)
	{
		TALVOZOGameItem item = TALVOZOConfigManager.sharedConfigManager().GetGameItemConfig((TALVOZOGameItemType)type);
		if (item != null) {
			spIcon.spriteName = item._spriteName;
		}
		lblNum.text = "+" + value;

		iTween.MoveTo(gameObject, iTween.Hash("position", transform.localPosition + new Vector3(0f, 40f, 0f), "islocal", true, "time", 1f));
		Destroy(gameObject, 1f);
	}
}
