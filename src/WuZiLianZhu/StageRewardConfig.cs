namespace WuZiLianZhu{
	/// <summary>
	/// The rewards a stage gives, up to four: each rewardTypeN is a TALVOZOGameItemType value (0 an
	/// empty slot, 3 stamina) and rewardNumN how many.
	/// </summary>
	public class StageRewardConfig{
		public int id;
		public int rewardType1;
		public int rewardNum1;
		public int rewardType2;
		public int rewardNum2;
		public int rewardType3;
		public int rewardNum3;
		public int rewardType4;
		public int rewardNum4;
	}
}
