using UnityEngine;

/// <summary>
/// A day in the check-in dialog; the dialog itself is not in this tree, so only the type that
/// cbItemInSignClick names is here.
/// </summary>
public class UiItemInSign : MonoBehaviour
{
}
