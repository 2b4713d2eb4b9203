namespace WuZiLianZhu
{
    public class FriendItemStruct
    {
        public UserInfo userInfo;
        /// <summary>
        /// 1 while stamina sent to this friend waits unreceived.
        /// </summary>
        public int sendStamina;
    }
}
