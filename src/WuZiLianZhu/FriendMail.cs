namespace WuZiLianZhu
{
    /// <summary>
    /// A friend's mail: stamina a friend sent, with the friend's name and look.
    /// </summary>
    public class FriendMail
    {
        public int Id                   { get; set; }
        public int Type                 { get; set; }
        public int PlayerId             { get; set; }
        public string Username          { get; set; }
        public string Avatar            { get; set; }
        public int AvatarType           { get; set; }
        public int CrtSkin              { get; set; }
        public int Stamina              { get; set; }
    }
}
