using UnityEngine;

namespace WuZiLianZhu
{
	/// <summary>
	/// A goal of a stage: type is a TALVOZOClearModeType, value the number of targets still left.
	/// </summary>
	public class TALVOZOStageClearGoal
	{
		public int type;
		public int value;

		public TALVOZOStageClearGoal(int type, int value){
			this.type = type;
			this.value = value;
		}
	}
}
