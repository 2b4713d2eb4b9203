using UnityEngine;

/// <summary>
/// The explosion that follows a space bomb's swallow.
/// </summary>
public class SpaceBombExplodeAnimMono : MonoBehaviour
{
    public const float Duration = 0.5f;
}
