using UnityEngine;

/// <summary>
/// The hammers over a building being upgraded; they strike at random while _active.
/// </summary>
public class HammerRandPlay : MonoBehaviour
{
	public bool _active;
}
