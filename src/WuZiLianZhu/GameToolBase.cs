using UnityEngine;

namespace WuZiLianZhu
{
	/// <summary>
	/// Only the tool kinds are used so far; the tools themselves come with the game scene's tools.
	/// </summary>
	public class GameToolBase
	{
		public enum ToolType
		{
			Hammer,
			Wand,
			ChainBomb,
			Hourglass,
			CrossBomb,
			ChangePlace,
			BigBang,
			TimeMachine
		}
	}
}
