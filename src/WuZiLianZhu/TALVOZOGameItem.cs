namespace WuZiLianZhu{
	/// <summary>
	/// One kind of game item as the config names it, in both languages, with its icon's sprite.
	/// </summary>
	public class TALVOZOGameItem{
		public string _chineseName;
		public string _englishName;
		public string _spriteName;
	}
}
