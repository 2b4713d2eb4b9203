/*
 * Stage modes numbered from 0, so an unset value defaults to Endless.
 */
using UnityEngine;

namespace WuZiLianZhu
{
	public enum TALVOZOStageMode
	{
		Endless,
		Score,
		Clear,
		TimeLimit,
		FindStage }
}
