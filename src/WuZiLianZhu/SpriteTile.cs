using UnityEngine;

namespace WuZiLianZhu
{
	/// <summary>
	/// A tile's sprite. Only the type is here so far, for GameDefine's delegates; its members come
	/// with the board's view classes.
	/// </summary>
	public class SpriteTile : MonoBehaviour
	{
	}
}
