/*
 * Holds one check-in entry's data: an id, icon names for unlocked and locked states, and six
 * reward id and count pairs.
 */
using UnityEngine;

public class CheckInItemConfig  {
	public int id;
	public string	iconUnlockName;
	public string	iconLockName;

	public int	rewardID1;
	public int 	rewardCount1;

	public int	rewardID2;
	public int 	rewardCount2;

	public int	rewardID3;
	public int 	rewardCount3;

	public int	rewardID4;
	public int 	rewardCount4;

	public int	rewardID5;
	public int 	rewardCount5;

	public int	rewardID6;
	public int 	rewardCount6;
}
