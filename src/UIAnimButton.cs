/*
 * Plays "PressDown" and "PressUp" animator states in response to NGUI press events, ignoring them
 * while AppEvents reports a click in progress.
 */
using UnityEngine;

public class UIAnimButton : MonoBehaviour {
	public float _delayClick;
	public Animator _anim;

	UIEventListener _listener;

	// Use this for initialization
	void Start () {
		init();
	}

	void init()
	{
		// Only a UIEventListener already on the object is used; without one, press events are
		// never subscribed and the button does not animate.
		if(gameObject.GetComponent<UIEventListener>())
		{
			_listener = gameObject.GetComponent<UIEventListener>();
			_listener.onPress += press;
		}

		// An Animator assigned in the inspector wins; otherwise the object's own Animator is used,
		// if any.
		if(_anim == null && gameObject.GetComponent<Animator>())
		{
			_anim = gameObject.GetComponent<Animator>();
		}
	}

	void press(GameObject go, bool isPressed)
	{
		if (AppEvents.Instance().isClicking)
		{
			return;
		}
		if(_anim != null)
		{
			if(isPressed)
			{
				_anim.Play("PressDown");
			}
			else
			{
				_anim.Play("PressUp");
			}
		}
	}


}
