using UnityEngine;

namespace WuZiLianZhu
{
	/// <summary>
	/// An endless-mode entry as the game scene shows it.
	/// </summary>
	public class EndlessConfig
	{
		public string Name;
	}
}
