/*
 * Replays a set of NGUI tweens from their start each time the object is enabled, if isEnablePlay
 * is set.
 */
using UnityEngine;

public class TweenControl : MonoBehaviour {
	
	public bool isEnablePlay;

	public UITweener[] uiTweens;
	
	void OnEnable () {
		if(isEnablePlay)
		{
			Open();
		}
	}
	
	void OnDisable () {
		if(isEnablePlay)
		{
			Close();
		}
	}

	public void Open () {
		playFoward(true);
	}

	public void Close () {
	}

	void playFoward(bool foward)
	{
		foreach (var uiTween in uiTweens)
		{
			if(foward)
			{
				// Each tween is enabled and rewound before PlayForward, so it always runs from its
				// first frame, even if it finished earlier.
				uiTween.enabled = true;
				uiTween.ResetToBeginning();
				uiTween.PlayForward();
			}
			else
			{
				
			}
		}
	}

}
