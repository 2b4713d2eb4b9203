/*
 * Shows a sprite at a world position and lets it grow from scale 1 to desScale while fading out,
 * then hides it. Alpha is worked out on each tween update from how far the x scale has grown.
 */
using System.Collections;
using UnityEngine;

public class SpritePathStopAnim : MonoBehaviour
{
	public float ScaleTime = 1.0f;
	public float FadeOutTime = 1.0f;
	public Vector3 desScale = new Vector3(1.5f, 1.5f, 1.5f);

	public void Hide()
	{
		gameObject.SetActive (false);
	}

	public void ShowFadeOutAnim(Vector3 pos)
	{
		gameObject.SetActive (true);
		gameObject.transform.position = pos;
		// Resetting scale and colour first lets the effect replay on an object that is reused.
		gameObject.transform.localScale = new Vector3 (1, 1, 1);

		UISprite sprite = gameObject.GetComponent<UISprite> ();
		sprite.color = Color.white;

		Hashtable ht = iTween.Hash ("scale", desScale, 
			"time", ScaleTime, 
			"easetype", iTween.EaseType.linear, 
			"onupdate", "onAnimUpdate",
			"onupdatetarget", gameObject,
			"oncomplete", "onAnimComplete",
			"oncompletetarget", gameObject
		);

		// Scales linearly to desScale over ScaleTime, fading as it grows, then onAnimComplete hides the object.
		iTween.ScaleTo (gameObject, ht);
	}

	void onAnimUpdate()
	{
		Vector3 scale = gameObject.transform.localScale;


		// With desScale 1.5, scale 1 gives a ratio of about 0.67 and so alpha about 0.33; at full
		// scale, alpha reaches 0.
		float scaleRatio = scale.x / desScale.x;

		Debug.Log("OnUpdate： " + scaleRatio);
		Color color = Color.white;
		color.a = 1.0f - scaleRatio;

		UISprite sprite = gameObject.GetComponent<UISprite> ();

		sprite.color = color;
	}

	void onAnimComplete()
	{
		Debug.Log("onAnimUpdate");
		gameObject.SetActive (false);
	}

}
