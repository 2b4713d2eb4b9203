/*
 * Plays "Open" and "Close" animations on a list of Animators, with per-child delay and speed read
 * from an optional UIPopupChildParameter. A click-blocking object from the sprite factory covers
 * the screen while a transition runs and is destroyed when OpenDone or CloseDone fires. isOpening
 * records the last request, so a CloseDone that fires after a newer Open leaves the children
 * active.
 */
using UnityEngine;
using System.Collections;

public class UIPopupChildParameter : MonoBehaviour{
	public float openAnimDelay = 0f;
	public float closeAnimDelay = 0f;
	public float openAnimSpeed = 1f;
	/// <summary>
	/// A close speed of -1 (the default) and an open speed of 1 mean that the animator's current
	/// speed is kept.
	/// </summary>
	public float closeAnimSpeed = -1f;
}

public class UIPopup : MonoBehaviour {
	public Animator[] anims;
	public float openDuration = 1.0f;
	public float closeDuration = 1.0f;

	GameObject goScreenCollider;

	bool isOpening;

	public void Open(float openTime = 0, bool clickDisable = true){
		isOpening = true;

		foreach(Animator anim in anims){
			if(clickDisable)
				setClickDisable(true);

			// set speed and delay
			float delay = 0;
			float speed = 1f;

			if(anim == null)
				continue;

			if(anim.GetComponent<UIPopupChildParameter>()){
				delay = anim.GetComponent<UIPopupChildParameter>().openAnimDelay;
				speed = anim.GetComponent<UIPopupChildParameter>().openAnimSpeed;
			}

			// Each child is hidden first, then shown again after its delay, so the open animation
			// starts from a freshly activated object.
			anim.gameObject.SetActive(false);
			StartCoroutine(delayOpen(anim, delay, speed));

			if(openTime != 0)
				openDuration = openTime;

			Invoke("OpenDone", openDuration);
		}
	}

	void OpenDone(){
		setClickDisable(false);
	}

	public void Close(float closeTime = 0, bool clickDisable = true){
		isOpening = false;

		if(clickDisable)
			setClickDisable(true);

		// A negative closeTime leaves the blocker up and isOpening false, but plays no animation
		// and schedules no CloseDone.
		if(closeTime < 0)
			return;

		foreach(Animator anim in anims){
			// set speed and delay
			float delay = 0;
			float speed = 1f;

			if(anim == null)
				continue;

			if(anim.GetComponent<UIPopupChildParameter>()){
				delay = anim.GetComponent<UIPopupChildParameter>().closeAnimDelay;
				speed = anim.GetComponent<UIPopupChildParameter>().closeAnimSpeed;
			}
			// A close speed of 0 skips that child's close animation, but CloseDone still
			// deactivates it.
			if(speed == 0){
				continue;
			}
			StartCoroutine(delayClose(anim, delay, speed));
		}

		if(closeTime != 0)
			closeDuration = closeTime;

		Invoke("CloseDone", closeDuration);
	}


	void CloseDone(){
		if(isOpening){
			return;
		}
		setClickDisable(false);
		foreach(Animator anim in anims){
			if(anim == null)
				continue;
			anim.gameObject.SetActive(false);
		}
	}

	IEnumerator delayOpen(Animator anim, float delay, float speed){
		yield return new WaitForSeconds(delay);

		if(speed != 1.0f)
			anim.speed = speed;

		anim.gameObject.SetActive(true);
		anim.Play("Open");
	}

	IEnumerator delayClose(Animator anim, float delay, float speed){
		yield return new WaitForSeconds(delay);

		if(speed != -1.0f)
			anim.speed = speed;

		anim.Play("Close");
	}

	void setClickDisable(bool active){
		if(active){
			if(goScreenCollider == null){
				// The blocker goes under the parent when there is one, otherwise under this
				// object; setting it to false destroys it, so the next call creates a new one.
				if(transform.parent){
					goScreenCollider = TALVOZOSpriteFactory.sharedPrefabManager().CreateClickBlock(transform.parent.gameObject);
				}else{
					goScreenCollider = TALVOZOSpriteFactory.sharedPrefabManager().CreateClickBlock(this.gameObject);
				}
			}else{
				goScreenCollider.SetActive(true);
			}
		}else{
			if(goScreenCollider == null)
				return;
			Destroy(goScreenCollider);
		}
	}

	public bool IsOpen(){
		return isOpening;
	}
}
