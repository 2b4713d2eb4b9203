using UnityEngine;

/// <summary>
/// One achievement's row in the achievements dialog; its reward button reports through
/// OnAchievementRewardClickDelegate.
/// </summary>
public class AchievementItem : MonoBehaviour
{
}
