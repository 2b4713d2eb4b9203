/*
 * Handles an NGUI click by firing the animator's "Pressed" trigger, playing an optional sound, and
 * then running the lstOnClick delegates after delay seconds.
 */
using UnityEngine;
using System.Collections.Generic;

public class UIAnimatedButton : MonoBehaviour {
	public float delay;

	public List<EventDelegate> lstOnClick = new List<EventDelegate>();

	public AudioClip audioClip;
	[Range(0f, 1f)]
	public float volume = 1f;
	[Range(0f, 2f)]
	public float pitch = 1f;

	private Animator _animator;

	void Start () {
		_animator = GetComponent<Animator>();
		// UIEventListener.Get adds a listener when the object has none, so clicks are always
		// received.
		UIEventListener.Get(gameObject).onClick += OnClickCallback;
	}
	
	public void OnClickCallback(GameObject go){
		if(_animator != null){
			Debug.Log("SetTrigger: Pressed");
			_animator.SetTrigger("Pressed");
		}
		if(audioClip != null){
			NGUITools.PlaySound(audioClip, volume, pitch);
		}
		// Invoke is called by method name, so doOnClick must keep its name; each click within the
		// delay schedules its own run of the delegates.
		Invoke("doOnClick", delay);
	}

	protected void doOnClick(){
		EventDelegate.Execute(lstOnClick);
	}
}
