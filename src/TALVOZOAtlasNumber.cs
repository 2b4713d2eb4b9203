/*
 * Draws an unsigned number as a row of digit sprites under nodeScale, centred on the parent, with
 * an optional leading plus sign. It can also float the label upward while fading it, then destroy
 * it or return it to the object pool.
 */
using UnityEngine;
using NORDETIAGameKit;

public class TALVOZOAtlasNumber : MonoBehaviour
{
	public GameObject nodeScale;
	public GameObject prefabDigit;

	public UILabel labelScore;

	public float width = 45;

	private bool _isObjectPool;

	public void setScale(float scale){
		nodeScale.transform.localScale = new Vector3 (scale, scale, scale);
	}

	public void SetNumber(uint number,bool isDisplayPlus=false)
	{
		// 移除之前的数字
		ClearCurrentNum ();

		int digitNum = 1;

		// Counts digits by repeated division by 10; 0 still counts as one digit.
		for (uint divNum = number / 10 ; divNum > 0; divNum /= 10)
		{
			digitNum++;
		}

		// Digits are placed right to left from startX, width apart, which centres the row. For
		// 305, startX is 45, and the ones, tens and hundreds digits sit at 45, 0 and -45.
		float startX = (digitNum - 1) * width / 2;

		for (int i = 0; i < digitNum; ++i)
		{
			uint digit = (uint)(number / Mathf.Pow(10, i) % 10);

			GameObject goDigit = NGUITools.AddChild (nodeScale, prefabDigit);

			goDigit.transform.localScale = new Vector3 (1, 1, 0);

			goDigit.transform.localPosition = new Vector3 (startX - i * width, 0, 0);

			UISprite sprtNumber = goDigit.GetComponent<UISprite> ();

			sprtNumber.spriteName = string.Empty + digit;

			sprtNumber.depth = 103;
		}

		if (isDisplayPlus) {
			GameObject goDigit = NGUITools.AddChild (nodeScale, prefabDigit);
			goDigit.transform.localScale = new Vector3 (1, 1, 0);

			// The plus sign takes the next slot left of the highest digit, which is -90 for 305.
			goDigit.transform.localPosition = new Vector3 (startX - digitNum * width, 0, 0);

			UISprite sprtNumber = goDigit.GetComponent<UISprite> ();

			sprtNumber.spriteName = "+";
			sprtNumber.depth = 103;
		}
	}

	public void ClearCurrentNum()
	{
		NORDETIATools.clearNode (nodeScale);
	}

	public void BubbleAndDestory(float offset = 25,float duration = 0.5f,float delay = 0f,bool isObjectPool = false)
	{
		Vector3 desPos = new Vector3(this.transform.localPosition.x,
			                 this.transform.localPosition.y + offset,
			                 this.transform.localPosition.z);

		_isObjectPool = isObjectPool;

		iTween.MoveTo (
			this.gameObject,
			iTween.Hash (
				"position", desPos , 
				"islocal", true, 
				"delay", delay, 
				"time", duration));

		// The fade lasts 0.2 seconds longer than the rise, and only its end triggers
		// animationaDone, which waits another 0.5 seconds before removal.
		iTween.FadeTo(this.gameObject, iTween.Hash("alpha",0, "time",duration+0.2f, "delay", delay, "oncompletetarget", this.gameObject, "oncomplete", "animationaDone"));
	}

	public void animationaDone()
	{
		Invoke ("destorySelf", 0.5f);
	}

	private void destorySelf(){
		if (_isObjectPool) {
			ObjectPoolManager.DestroyPooled (this.gameObject, 1);
		} else {
			GameObject.Destroy (transform.gameObject);
		}
	}
		
}
