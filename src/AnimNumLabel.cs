using UnityEngine;

/// <summary>
/// The scene's score label that counts up to a new value; the scene shows the score only in endless
/// mode (UIEndlessMode), so nothing drives it.
/// </summary>
public class AnimNumLabel : MonoBehaviour
{
}
