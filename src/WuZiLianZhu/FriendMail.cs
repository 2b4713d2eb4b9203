using UnityEngine;

namespace WuZiLianZhu
{
	/// <summary>
	/// A friend's mail. Only the type that OnFriendMailClickDelegate names is here so far; its fields
	/// come with the server's result types.
	/// </summary>
	public class FriendMail
	{
	}
}
