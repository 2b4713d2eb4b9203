namespace WuZiLianZhu{
	/// <summary>
	/// One building type as the shop lists it; id is the BuildingType value.
	/// </summary>
	public class BuildingConfig{
		public int id;
		public string englishName;
		public string chineseName;
	}
}
