using UnityEngine;

/// <summary>
/// An item a reward gives, and how many.
/// </summary>
public class TALVOZORewardItemData
{
	public TALVOZOGameItemType _type;
	public int _count;
}
