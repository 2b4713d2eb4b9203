/*
 * Holds the 3D map scene's camera and node references, and exposes the most recently awakened
 * instance through a static accessor. Awake registers the instance and subscribes to clicks on the
 * ground collider. Those clicks are forwarded to whichever callback was set last.
 */
using UnityEngine;
using NORDETIAGameKit;
using WuZiLianZhu;

public class PlayerMap3DSceneManager : MonoBehaviour {	

	public static PlayerMap3DSceneManager mInst = null;
	
	public GameObject goCamera3d;
	public GameObject goNodeStage;
	public GameObject goNodeBuilding;
	public GameObject goGroundCollider;
	public GameObject goNodeStagePath;	
	
	private NORDETIATools.commonCallback _cbGroundClick;
	
	/// <summary>
	/// Returns null until an instance has run Awake; a later instance replaces the earlier one.
	/// </summary>
	public static PlayerMap3DSceneManager SharedPlayerMap3DSceneManager() {
		return mInst;
	}
	
	void Awake() {
		mInst = this;
		if(goGroundCollider != null) {
			UIEventListener.Get(goGroundCollider).onClick += onGroundClick;
		}
	}	
	
	public void Hide() {
		gameObject.SetActive(false);
	}
	
	public void Show() {
		gameObject.SetActive(true);
	}
	
	
	
	public void DestorySelf() {
		Destroy(gameObject);
	}
	
	public Camera Get3DCamera() {
		// Returns null when no camera object is assigned, so callers must check the result.
		if(goCamera3d == null) {
			return null;
		}
		return goCamera3d.GetComponent<Camera>();
	}
	
	public void SetGroundClickCallback(NORDETIATools.commonCallback cb) {
		_cbGroundClick = cb;
	}
	
	private void onGroundClick(GameObject go) {		
		Debug.Log("onGroundClick()");
		if(_cbGroundClick != null) {
			_cbGroundClick();
		}
	}
}
