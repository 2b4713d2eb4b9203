/*
 * Shows and hides a waiting overlay with a spinning icon, and exposes the last instance to wake
 * through a static accessor.
 */
using UnityEngine;

public class UIWaitingMask : MonoBehaviour
{	
	public GameObject goWaitingIcon = null;
	
	public GameObject goNode = null;
	
	public static UIWaitingMask gIntance = null;

	private bool _isShow = false;

	public static UIWaitingMask Intance()
	{
		return gIntance;
	}

	void Awake()
	{
		// Awake runs before Start, so the accessor returns this object from then on.
		gIntance = this;
	}

	void Start()
	{
		Hide();
	}
	
	public void Show()
	{
		goNode.SetActive(true);
		_isShow = true;
		
		// Rotates the icon a full turn clockwise about local z each second, looping at constant
		// speed.
		iTween.RotateAdd(goWaitingIcon,
		                 iTween.Hash(  "amount", new Vector3(0, 0, -360),
		                          "time", 1f,
		                          "islocal", true,
		                          "loopType", iTween.LoopType.loop,
		                          "easetype", iTween.EaseType.linear  ));
	}
	
	public void Hide()
	{
		goNode.SetActive(false);
		_isShow = false;
	}

	public bool IsShow()
	{
		return _isShow;
	}
}
