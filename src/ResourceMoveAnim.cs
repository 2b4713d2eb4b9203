/*
 * Animates a collected resource icon in two stages. PlayAnim, or Play, which picks a fixed target
 * by item type, starts a bounce driven by hand in Update: the icon hops and drifts 100 units right
 * over 0.8 seconds. When the bounce ends, Update calls FlyToDes, which tweens the icon along a
 * curved three-point path to the target. On arrival, animationaDone gives a landing point, type
 * and amount to the callback, swaps the move effect for the arrive effect, hides the icon and
 * destroys the object 0.3 seconds later.
 */
using System;
using UnityEngine;
using NORDETIAGameKit;
using WuZiLianZhu;

public class ResourceMoveAnim : MonoBehaviour
{
	public UISprite sprtIcon;
	public GameObject goMoveEffect = null;
	public GameObject goArriveEffect = null;

	private NORDETIATools.commonCallbackResource _callback;
	private Vector3 desPos = Vector3.zero;

	private int _resourceType ;
	private int _resourceNum ;

	private float deviation = 0; 
	private float flyToDuration = 0; 
	private float delay = 0; 

	private float totalTime = 0 ;
	private float duration = 0 ;

	private float startX = 0 ; // 记录位置
	private float startY = 0 ; // 记录位置

	private float endX = 0 ; // 记录位置
	private float endY = 0 ; // 记录位置

	/// <summary>
	/// _isStartAnim gates the bounce in Update; _isMoveDone marks its last frame so FlyToDes runs
	/// only once.
	/// </summary>
	private bool _isMoveDone = false; 
	private bool _isStartAnim = false; 
	private float offsetY = 100;

	/// <summary>
	/// Both effects are optional, and every use checks them for null.
	/// </summary>
	void Awake() { 
		if (goMoveEffect != null) {
			goMoveEffect.SetActive (false);
		}

		if (goArriveEffect != null) {
			goArriveEffect.SetActive (false);
		}
	}

	public void Play (int resourceType,int resourceNum,float duration,float delayTime,float devi, NORDETIATools.commonCallbackResource cb = null){

		_resourceType = resourceType;
		_resourceNum = resourceNum;

		// When the config has no entry for the type, the prefab's sprite stays.
		TALVOZOGameItem item = TALVOZOConfigManager.sharedConfigManager ().GetGameItemConfig ((TALVOZOGameItemType)resourceType);

		if (item != null) {
			sprtIcon.spriteName = item._spriteName;
		}

		Vector3 destination = Vector3.zero;

		if (resourceType == (int)TALVOZOGameItemType.Star)
		{
			//星星位置
			destination = new Vector3 (-400.0f, 910, 0.0f);

		} else if (resourceType == (int)TALVOZOGameItemType.Rainbow) {
			//彩虹位置
			destination = new Vector3 (85, 910, 0.0f);

		} else if (resourceType == (int)TALVOZOGameItemType.Wing) {
			//羽毛位置
			destination = new Vector3 (-231, 910, 0.0f);

		}
		else if (resourceType == (int)TALVOZOGameItemType.BlueEgg) {
			//蓝蛋
			destination = new Vector3 (-494, 772, 0.0f);

		}else if (resourceType == (int)TALVOZOGameItemType.GreenEgg) {
			//绿蛋
			destination = new Vector3 (-494, 691, 0.0f);

		}else if (resourceType == (int)TALVOZOGameItemType.RedEgg) {
			//红蛋
			destination = new Vector3 (-494, 624, 0.0f);

		}else {
			// Any type other than the six listed flies to this shared point.
			destination = new Vector3 (442.0f, -829, 0.0f);
		}

		PlayAnim (destination,duration,delayTime,devi, cb);
	}

	public void PlayAnim(Vector3 des,float duration,float delayTime,float devi,NORDETIATools.commonCallbackResource cb = null){

		desPos = des;
		deviation = devi;
		this.flyToDuration = duration;
		this.delay = delayTime;

		this.PlayBounce();

		// A null cb leaves any earlier callback in place.
		if (cb != null) {
			_callback = cb;
		}
	}

	public void FlyToDes()
	{
		if (goMoveEffect != null) {
			goMoveEffect.SetActive (true);
		}
		Vector3 current = this.transform.localPosition;

		// deviation is set to 100 here whatever devi was. The midpoint therefore lies 70 to 100
		// units left or right of the start, picked by a coin flip, and 100 units above it.
		deviation = 100;
		float x ;

		if (UnityEngine.Random.value > 0.5f) {
			x = current.x +  UnityEngine.Random.Range (deviation - 30, deviation);
		} else {
			x = current.x - UnityEngine.Random.Range (deviation - 30, deviation);
		}

		float y =  current.y + UnityEngine.Random.Range(-deviation,-deviation+20);

		Vector3 mid = new Vector3 (x, current.y + 100, desPos.z);

		Vector3[] path = new Vector3[]{current,mid,desPos};

		Debug.Log ("current:" + current);
		Debug.Log ("mid:" + mid);
		Debug.Log ("desPos:" + desPos);

		// time is the duration field, which PlayBounce set to 0.8, and delay is the value given to
		// PlayAnim; oncompletetarget sends the completion to this object.
		iTween.MoveTo (this.gameObject,
			iTween.Hash (
				"path", path,
				"islocal", true, 
				"delay", delay, 
				"time", duration,
				"easetype", iTween.EaseType.easeInQuad, 
				"oncompletetarget", this.gameObject,
				"oncomplete", "animationaDone"
			)
		);
	}

	public void animationaDone(){

		if (_callback != null) {

			Vector3 targetPos = Vector3.zero;
			// The landing point passed to the callback differs for each type from the flight
			// target chosen in Play.
			if (_resourceType == (int)TALVOZOGameItemType.Star)
			{
				//星星位置
				targetPos = new Vector3 (-400.0f, 860, 0.0f);

			} else if (_resourceType == (int)TALVOZOGameItemType.Rainbow) {
				//彩虹位置
				targetPos = new Vector3 (155, 840, 0.0f);

			} else if (_resourceType == (int)TALVOZOGameItemType.Wing) {
				//羽毛位置
				targetPos = new Vector3 (-181, 840, 0.0f);

			}
			else if (_resourceType == (int)TALVOZOGameItemType.BlueEgg) {
				//蓝蛋
				targetPos = new Vector3 (-433, 803, 0.0f);

			}else if (_resourceType == (int)TALVOZOGameItemType.GreenEgg) {
				//绿蛋
				targetPos = new Vector3 (-433, 721, 0.0f);

			}else if (_resourceType == (int)TALVOZOGameItemType.RedEgg) {
				//红蛋
				targetPos = new Vector3 (-433, 660, 0.0f);

			}else {
				//记分属性
				targetPos = new Vector3 (-455.0f, -920, 0.0f);
			}

			_callback (targetPos, _resourceType, _resourceNum);
		}

		if (goMoveEffect != null) {
			goMoveEffect.SetActive (false);
		}

		if (goArriveEffect != null) {
			goArriveEffect.SetActive (true);
		}

		if (sprtIcon != null) {
			if (sprtIcon.gameObject != null) {
				sprtIcon.gameObject.SetActive (false);
			}
		}

		// Destroying after 0.3 seconds leaves the arrive effect visible for that long before the
		// object is removed.
		GameObject.Destroy (gameObject,0.3f);
	}

	public void PlayBounce(){

		startX = this.transform.localPosition.x;
		startY = this.transform.localPosition.y;

		endX = startX + 100;
		endY = startY + 50;

		// A hop height between 90 and 110 makes the first bounce differ between icons.
		offsetY = UnityEngine.Random.Range(90,110);

		_isStartAnim = true;
		_isMoveDone = false;
		duration = 0.8f;
	}

	void Update (){
		
		if (_isStartAnim == false)
		{
			return;
		}

		// totalTime adds up frame time and is clamped at duration, so valuePos ends exactly at 1,
		// where bounce returns startY.
		float time = Time.deltaTime;
		totalTime = totalTime + time;

		if (totalTime >= duration)
		{
			totalTime = duration;
			_isStartAnim = false;
			_isMoveDone = true;
		}

		// 根据时间计算出需要播放到的位置（坐标）
		float valuePos = totalTime / duration;

		float posY = bounce(startY, offsetY, valuePos);
		float posX = Mathf.Lerp (startX, endX, valuePos);


		Vector3 newPos = new Vector3 (posX, posY, this.transform.localPosition.z);

		this.transform.localPosition = newPos;

		if (_isMoveDone)
		{
			this.FlyToDes ();

			_isMoveDone = false;
		}
	}

	/// <summary>
	/// Draws four shrinking parabolic hops as value runs from 0 to 1, with heights offset,
	/// offset/4, offset/16 and offset/64, each returning to start. With offset 100, value 0.1818
	/// gives start+100, 0.5454 gives start+25, and 1 gives start.
	/// </summary>
	float bounce( float start , float offset ,float value ){
		float position = 0 ;

		if( value < 0.363636f )
		{
			position = ( -30.25f * ( value - 0.18181819f ) * ( value - 0.18181819f ) + 1 ) * offset + start ;
		}
		else if( value < 0.727272f )
		{
			position = ( -7.5625f * ( value - 0.545454f ) * ( value - 0.545454f ) + 0.25f ) * offset + start ;
		}
		else if( value < 0.90909f )
		{
			position = ( -7.5625f * ( value - 0.818181f ) * ( value - 0.818181f ) + 0.0625f ) * offset + start ;
		}
		else
		{
			position = ( -7.5625f * ( value - 0.9545454f ) * ( value - 0.9545454f ) + 0.015625f ) * offset + start ;
		}

		return position;
	}

	float easeOutCubic(float start, float end, float value)
	{
		value--;
		end -= start;
		return end * (value * value * value + 1) + start;
	}

	float easeOutQuad(float start, float end, float value)
	{
		end -= start;
		return -end * value * (value - 2) + start;
	}
}
