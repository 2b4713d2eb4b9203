/*
 * Shows the effect after a delay and destroys it time seconds after it appears; Start sets its
 * scale to 500.
 */
using UnityEngine;

public class TALVOZOBoomEffect : MonoBehaviour
{
	public float time = 1.6f;

	public void Show(float delay){
		this.gameObject.SetActive (false);
		Invoke ("delayShow", delay);
		Invoke ("delayDestroySelf", delay + time);
	}

	void delayShow(){
		this.gameObject.SetActive (true);
	}

	void Start(){
		transform.localScale = new Vector3 (500, 500, 0);
	}

	void delayDestroySelf(){
		GameObject.Destroy (this.gameObject);
	}
}
