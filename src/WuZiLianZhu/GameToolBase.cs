using UnityEngine;

namespace WuZiLianZhu
{
	/// <summary>
	/// The kinds of the game scene's tools (TALVOZOGameToolsController).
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
