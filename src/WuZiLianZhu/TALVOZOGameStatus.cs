/*
 * Game states numbered from 0, so a default value is ReadyToStart.
 */
using UnityEngine;

namespace WuZiLianZhu
{
	public enum TALVOZOGameStatus
	{
		ReadyToStart,
		InProgress,
		Lose,
		Win }
}
