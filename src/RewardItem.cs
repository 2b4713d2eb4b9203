using UnityEngine;
using WuZiLianZhu;

public class RewardItem : MonoBehaviour {
	public UISprite sprtIcon;
	public UILabel lblNum;

	/// <summary>
	/// type is cast straight to TALVOZOGameItemType; num is shown with an "x" in front, for example 3
	/// becomes "x3".
	/// </summary>
	public void SetRewardItem(int type, int num)
	{
		TALVOZOGameItemType gameType = (TALVOZOGameItemType)type;
		TALVOZOGameItem cfg = WuZiLianZhu.TALVOZOConfigManager.sharedConfigManager().GetGameItemConfig (gameType);
		sprtIcon.spriteName = cfg._spriteName;
		lblNum.text = "x" + num;
	}

	public void SetPosAndScale(Vector3 pos, float scale)
	{
		transform.localPosition = pos;
		// The same factor is used on every axis.
		transform.localScale = new Vector3 (scale, scale, scale);
	}
}
