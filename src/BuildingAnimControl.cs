using UnityEngine;

/// <summary>
/// Switches a building model's idle and pop animations; the map turns both off while the building
/// is upgrading, and the pop off when a new level's model is spawned.
/// </summary>
public class BuildingAnimControl : MonoBehaviour
{
	public bool playIdleAnim = true;
	public bool playPopAnim = true;

	public void StopPopAnim()
	{
		playPopAnim = false;
	}
}
