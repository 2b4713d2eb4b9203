/*
 * Plays a two-stage effect toward a score display. After the given delay it turns on the break
 * effect. 0.1 s later it plays two sounds, swaps the tile effect for the star and tweens the star
 * to scoreObj's world position, then destroys this whole object when the star arrives.
 */
using UnityEngine;
using System.Collections;

public class ScoreLightEffect : MonoBehaviour {

	public GameObject tileEffect;
	public GameObject starEffect;
	public GameObject tileBreak;

	public void FlyToScore(float delay, GameObject scoreObj)
	{
		StartCoroutine (delayHideTileEffect (delay, scoreObj));
	}

	IEnumerator delayHideTileEffect(float delay, GameObject scoreObj)
	{
		yield return new WaitForSeconds (delay);
		tileBreak.SetActive (true);
		StartCoroutine (delayFlyToScore (0.1f, scoreObj));
	}

	IEnumerator delayFlyToScore(float delay, GameObject scoreObj)
	{
		yield return new WaitForSeconds (delay);
		SoundEffectManager.sharedSoundManager ().PlaySoundEffect ("Bubble2", 0.8f, 0.1f);
		SoundEffectManager.sharedSoundManager ().PlaySoundEffect ("AddScore",0.1f,0.2f);
		tileEffect.SetActive (false);
		starEffect.SetActive (true);
		iTween.MoveTo (starEffect, iTween.Hash ("position", scoreObj.transform.position,
			"islocal", false,
			"speed", 3.8f,
			"time", 0.3f,
			"easetype", iTween.EaseType.linear,
			"oncomplete", "LightFlyDone",
			"oncompletetarget", this.gameObject));
	}

	/// <summary>
	/// Reached by name through iTween's oncomplete.
	/// </summary>
	void LightFlyDone()
	{
		Destroy (gameObject);
	}
}
