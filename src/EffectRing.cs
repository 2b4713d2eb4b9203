/*
 * Shows the object at a local position and hides it again 0.4 seconds later through Invoke.
 */
using UnityEngine;

public class EffectRing : MonoBehaviour {

	public void ShowAt(Vector3 pos){
		this.gameObject.SetActive (true);
		this.transform.localPosition = pos;

		this.Invoke ("Hide", 0.4f);
	}

	public void Hide(){
		this.gameObject.SetActive (false);
	}

}
