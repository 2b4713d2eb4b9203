namespace WuZiLianZhu{
	/// <summary>
	/// Where a building is in its upgrade: running, run out and waiting for the player's tap, or none.
	/// </summary>
	public enum BuildingState{
		UPGRADE_IN_PROGRESS,
		UPGRADE_IN_FINISH,
		NORMAL,
	}
}
