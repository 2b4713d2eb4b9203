using UnityEngine;

/// <summary>
/// An item the player holds, and how many.
/// </summary>
public class TALVOZOItemData
{
	public TALVOZOGameItemType _type;
	public uint _count;
}
