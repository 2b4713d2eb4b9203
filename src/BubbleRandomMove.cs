/*
 * While enabled, the object drifts between random local points around its starting spot, one
 * linear iTween leg at a time at a random speed; each leg's completion starts the next, and
 * disabling stops it and puts the object back.
 */
using UnityEngine;

public class BubbleRandomMove : MonoBehaviour {

	public Vector3 moveDistance;
	public float minSpeed;
	public float maxSpeed;

	/// <summary>
	/// Captured once in Awake, so every target stays within moveDistance of the start instead of
	/// drifting further with each leg.
	/// </summary>
	private Vector3 _originalPos;

	void Awake(){
		_originalPos = this.transform.localPosition;
	}

	void playRandomMove(){

		float speed = Random.Range (minSpeed,  maxSpeed);
		// Stopping first keeps two tweens from driving the object at once.
		iTween.Stop (this.gameObject);

		iTween.MoveTo (this.gameObject, iTween.Hash("position", getRandomPos(), 
			"islocal", true, 
			"speed", speed,
			"easetype", iTween.EaseType.linear, 
			"oncomplete", "moveDone"
		));
	}

	void moveDone(){
		iTween.Stop (this.gameObject);
		playRandomMove ();
	}

	Vector3 getRandomPos(){
		
		float x = Random.Range (-moveDistance.x, moveDistance.x);
		float y = Random.Range (-moveDistance.y, moveDistance.y);

		return new Vector3 (_originalPos.x + x, _originalPos.y + y, 0);
	}
		
	void stopRandomMove(){
		iTween.Stop (this.gameObject);

	}

	void OnEnable(){
		playRandomMove ();
	}

	void OnDisable(){
		stopRandomMove ();
		this.transform.localPosition = _originalPos;
	}
}
