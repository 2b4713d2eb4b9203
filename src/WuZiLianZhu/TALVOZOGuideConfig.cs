namespace WuZiLianZhu
{
	/// <summary>
	/// What starts a map guide: trigger type 1 is a building of type triggersTypeParameter standing
	/// ready, type 2 the last stage reaching stage triggersTypeParameter.
	/// </summary>
	public class TALVOZOGuideConfig
	{
		public int triggersType;
		public int triggersTypeParameter;
	}
}
