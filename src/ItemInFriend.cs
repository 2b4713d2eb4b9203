using UnityEngine;

/// <summary>
/// A row of the friend list; the friend dialog itself is not in this tree, so only the type that
/// OnFriendItemCbDelegate names is here.
/// </summary>
public class ItemInFriend : MonoBehaviour
{
}
