using System;
using UnityEngine;

/// <summary>
/// The app's clock for the scenes: the update callback runs every frame, the time callback once a
/// second with the seconds gone by, which is what the map's building timers count down by. The first
/// scene holds it, so it runs while any scene is up; a scene sets its callbacks when it enters.
/// </summary>
public class AppEvents : MonoBehaviour
{
	static AppEvents _instance = null;

	/// <summary>
	/// Set while a click is being handled; press animations wait for it to end.
	/// </summary>
	public bool isClicking = false;

	private Action<float> _timeUpdateCallBack;
	private Action _updateCallBack;
	private float _elapsed = 0f;

	public static AppEvents Instance()
	{
		return _instance;
	}

	public static AppEvents SharedAppEventManager()
	{
		return _instance;
	}

	void Awake()
	{
		_instance = this;
	}

	public void SetTimeUpdateCallBack(Action<float> cb)
	{
		_timeUpdateCallBack = cb;
	}

	public void SetUpdateCallBack(Action cb)
	{
		_updateCallBack = cb;
	}

	void Update()
	{
		if (_updateCallBack != null)
		{
			_updateCallBack();
		}

		_elapsed += Time.deltaTime;
		if (_elapsed >= 1f)
		{
			float seconds = _elapsed;
			_elapsed = 0f;
			if (_timeUpdateCallBack != null)
			{
				_timeUpdateCallBack(seconds);
			}
		}
	}
}
