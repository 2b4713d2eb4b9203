/*
 * Drives the loading overlay through one shared instance set in Awake. PlayShowAnim shows either
 * the login loading dialog together with a help dialog, or a DragonBones cloud animation, sets
 * _isShow, and schedules the show callback. PlayHideAnim clears _isShow at once and schedules the
 * closing steps (hideLoading2 for the dialogs, hideLoading3 for the clouds) and then
 * playHideAnimDone, which runs the hide callback and calls Hide. The delayed steps check _isShow,
 * so a show started while a hide is still pending keeps the overlay up. Start hides everything and
 * stretches the cloud node to the screen's aspect ratio.
 */
using UnityEngine;
using TTPGameKit;
using System;
using DragonBones;

public class UILoading : MonoBehaviour
{
	public GameObject goLeftCloud;
	public GameObject goRightCloud;
	public DialogLoading dialogLoading;

	public GameObject nodeCloud;

	public static UILoading gIntance;

	private float _HideDuration = 0.9f;
	private float _ShowDuration = 0.65f;
	private float _cloudOpenDuration = 1f;

	private DialogLoadingHelp _dialog;

	private UnityArmatureComponent _armatureCloud;

	private TTPTools.commonCallback _cbShowDone;
	private TTPTools.commonCallback _cbHideDone;

	private bool _isShow;

	#region life cycle
	public static UILoading sharedIntance()
	{
		return gIntance;
	}

	void Awake()
	{
		gIntance = this;
	}

	// Use this for initialization
	void Start()
	{
		Hide();
		initCloudScale();
	}

	#endregion

	public void Hide()
	{
		dialogLoading.gameObject.SetActive(false);
		if(_dialog != null)
		{
			Destroy(_dialog);
		}
		goLeftCloud.SetActive(false);
		goRightCloud.SetActive(false);
		_isShow = false;

		hideCloud();
		hideLoading2();
	}

	void initCloudScale()
	{
		// Only screens wider than 9:16 are stretched, and only along x. Example: 1200x1600 gives
		// 0.75 / 0.5625 = 1.333, rounded to 1.33, plus 0.01, so x-scale 1.34; 1080x1920 is left
		// alone.
		float ratio = 1.0f * Screen.width / Screen.height;
		if(ratio > 0.5625f)
		{
			float scale = (float)Math.Round(ratio / 0.5625f, 2) + 0.01f;
			nodeCloud.transform.localScale = new Vector3(scale, 1.0f, 1.0f);
		}
	}


	//显示登录转场界面
	public void ShowLoginLoading()
	{
		dialogLoading.gameObject.SetActive(true);
		dialogLoading.Show();
	}

	// 飘云
	public void ShowCloudLoading()
	{
		ShowCloud();
	}


	public void PlayShowAnim(TTPTools.commonCallback cb = null, bool isShowHelp = false)
	{
		// A second show while already showing is ignored, and its callback is dropped.
		if(_isShow)
		{
			return;
		}

		float openAnimCloudTime = 0;
		if(isShowHelp)
		{
			ShowLoginLoading();
			showHelpText();

			openAnimCloudTime = 1.0f;
		}
		else
		{
			ShowCloudLoading();
			openAnimCloudTime = _cloudOpenDuration;
		}

		_cbShowDone = cb;
		_isShow = true;

		// With the current values both branches fire the callback after 0.65 + 1.0 = 1.65 seconds.
		Invoke("playShowAnimDone", _ShowDuration + openAnimCloudTime);
	}

	void playShowAnim(GameObject go, Vector3 startPos)
	{
		if(go == null)
		{
			return;
		}
		iTween.Stop(go);
		go.SetActive(true);

		go.transform.localPosition = startPos;
		// Moves the object linearly from startPos to its local origin over _ShowDuration, after
		// stopping any iTween already running on it.
		iTween.MoveTo(go, iTween.Hash("position", Vector3.zero, "islocal", true, "time", _ShowDuration, "easetype", iTween.EaseType.linear));

	}

	void playShowAnimDone()
	{
		if (_cbShowDone != null)
		{
			_cbShowDone();
		}
	}


	public void PlayHideAnim(TTPTools.commonCallback cb = null)
	{
		// When nothing is showing, the callback runs at once instead of waiting for any animation.
		if(!_isShow)
		{
			if(cb != null)
			{
				cb();
			}
			return;
		}

		_cbHideDone = cb;
		float delay = 0.7f; // loading二段角色入场时间
		float hideDelay = delay;
		// Example: with the login dialog active, the dialogs close at 0.7 + 0.3 = 1.0 s and
		// playHideAnimDone runs at 1.9 s; otherwise the cloud closes at 0.7 s and playHideAnimDone
		// runs at 1.6 s.
		if(dialogLoading.gameObject.activeSelf)
		{
			hideDelay += 0.3f;
			Invoke("hideLoading2", hideDelay);
		}
		else
		{
			Invoke("hideLoading3", hideDelay);
		}



		float duration = hideDelay + _HideDuration; 
		Invoke("playHideAnimDone", duration);

		// _isShow is cleared right away, so PlayShowAnim is accepted again during the hide delays.
		_isShow = false;
	}

	void playHideAnimDone()
	{
		if (_cbHideDone != null)
		{
			_cbHideDone();
		}
		// The callback runs before Hide; a show started since (by the callback or before it) stays.
		if(!_isShow)
		{
			Hide();
		}
	}

	void playHideAnim(GameObject go, Vector3 desPos, float delay)
	{
		if(go == null)
		{
			return;
		}
		iTween.Stop(go);
		go.SetActive(true);
		go.transform.localPosition = Vector3.zero;
		// Mirror of playShowAnim: moves from the local origin to desPos over _HideDuration after
		// the given delay.
		iTween.MoveTo(go, iTween.Hash("position", desPos, "islocal", true, "time", _HideDuration, "easetype", iTween.EaseType.linear, "delay", delay));
	}


	void showHelpText()
	{
		// The help dialog is created under this object's parent and kept in _dialog so that Hide
		// and hideLoading2 can close it later.
		GameObject goHelp = TALVOZOSpriteFactory.sharedPrefabManager().CreateDialogLoadingHelp(transform.parent.gameObject);
		DialogLoadingHelp dialogHelp = goHelp.GetComponent<DialogLoadingHelp>();
		dialogHelp.Show();
		_dialog = dialogHelp;
	}

	// A hide still under way closes nothing once a new show has started.
	void hideLoading2()
	{
		if(dialogLoading != null && !_isShow)
		{
			dialogLoading.btnCloseClick(null);
		}
		if(_dialog != null && !_isShow)
		{
			_dialog.btnCloseClick(null);
		}
	}


	/*
	 * 云
	 * 
	 * */
	public void ShowCloud()
	{
		if(_armatureCloud == null)
		{
			createCloud();
		}
		// If the armature could not be built, it is still null here and no cloud plays.
		if(_armatureCloud != null)
		{
			_armatureCloud.animation.Play("cloud1", 1);
		}
	}

	void createCloud()
	{
		int scale = 154;
		// On failure a warning is logged and the field stays null, so the next ShowCloud tries to
		// build the armature again.
		_armatureCloud = UnityFactory.factory.BuildArmatureComponent("cloud");

		if(_armatureCloud == null)
		{
			Debug.LogWarning("Can NOT Find DragonBone wave ");
			return;
		}

		GameObject goCloud = _armatureCloud.gameObject;

		goCloud.transform.parent = nodeCloud.transform;
		goCloud.transform.localPosition = new Vector3(0.0f, 0.0f, 0.0f);
		goCloud.transform.localEulerAngles = Vector3.zero;

		Vector3 localScale = goCloud.transform.localScale;
		// x and y are set to 154 while z keeps the armature's own value.
		goCloud.transform.localScale = new Vector3(scale, scale, localScale.z);

		_armatureCloud.sortingLayerName = TALVOZODefine.TopLayer;
		_armatureCloud.sortingOrder = 3;
	}

	void hideLoading3()
	{
		// "cloud2" is played once, and only if no new show has begun since the hide was requested.
		if(_armatureCloud != null && !_isShow)
		{
			_armatureCloud.animation.Play("cloud2", 1);
		}
	}

	void hideCloud()
	{
		if(_armatureCloud != null)
		{
			_armatureCloud.animation.Stop();
		}

	}
}
