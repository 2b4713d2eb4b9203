using UnityEngine;

/// <summary>
/// An item in the warehouse dialog; the dialog itself is not in this tree, so only the type that
/// cbItemInWareHouseClick names is here.
/// </summary>
public class ItemInWareHouse : MonoBehaviour
{
}
