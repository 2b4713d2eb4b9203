using UnityEngine;

/// <summary>
/// Plays a UI node's enter animation on its Animator.
/// </summary>
public class UIAnimPlay : MonoBehaviour
{
	public Animator _anim;

	public void PlayerUIEnter()
	{
		_anim.Play("UIEnter");
	}
}
