/*
 * Moves a 3D map camera along its local z axis from vertical mouse or touch drags, keeps momentum
 * after release and lets it decay, then settles the camera with iTween and slides a home button
 * and bottom bar in or out. Init must run before Update does anything, and SetActive(false) pauses
 * all input handling. Each frame Update handles press, then release, then the spring, then the
 * drag, and those steps share _momentum and the _is flags. iTween calls onMove, allMoveCameraDone
 * and MoveCameraToStageIconDone back by name on this game object, and the last one fires the
 * single stored callback.
 */
using UnityEngine;
using static TTPGameKit.TTPTools;

public class MapTouchController : MonoBehaviour {
	/// <summary>
	/// Built up by each drag step in moveCamera and spent frame by frame in springCamera after
	/// release.
	/// </summary>
	float _momentum;
	bool _isDraging;
	/// <summary>
	/// Set once a drag or spring frame really moves the camera; a release without it counts as a
	/// click.
	/// </summary>
	bool _isMapMoved;
	bool _isSpring;
	bool _isActive = true;
	
	/// <summary>
	/// Screen-to-world depth used for the press point and every drag point, so their world y
	/// difference is comparable.
	/// </summary>
	float zDistance = 30;
	/// <summary>
	/// Drag and spring pin z with _cameraMaxZ and _cameraMinZ, while endMoveCamera and
	/// MoveCameraToStageIcon settle it with _cameraStartZ and _cameraEndZ.
	/// </summary>
	public float _cameraStartZ = 20f;
	public float _cameraMaxZ = 20.6f;
	public float _cameraEndZ = 100f;
	public float _cameraMinZ = 101f;
	
	Vector3 _lastMousePosition = Vector3.zero;
	public GameObject goHomeButton;
	public GameObject goBottomBg;
	
	/// <summary>
	/// Buttons show when a camera move settles below startShowButtonZ; updateHomeButton
	/// interpolates between these two z values.
	/// </summary>
	float startShowButtonZ = 11.2f;
	float finnishShowButtonZ = 10;
	float buttonStartY = -40;
	float buttonEndY = 40;
	
	PlayerMap3DSceneManager _3DsceneManager;
	PlayerMapSceneController _controller;
	GameObject _goCamera3D;
	Camera _camera3D;
	bool _isInit = false;
	/// <summary>
	/// One callback slot shared by MoveCameraToStageIcon and MoveCameraToLocalPos, so a newer call
	/// replaces a pending one.
	/// </summary>
	commonCallback _cbMoveToLastStageDone;
	
	public float origDistance = 18f;
	public float momentumAmount = 35f;

	/// <summary>
	/// Places the camera at _cameraStartZ before setting _isInit, which Update checks first.
	/// </summary>
	public void Init(PlayerMapSceneController controller, PlayerMap3DSceneManager manager){
		_controller = controller;
		_3DsceneManager = manager;
		_goCamera3D = _3DsceneManager.goCamera3d;
		_camera3D = _goCamera3D.GetComponent<Camera>();

		initCameraPos();
		_isInit = true;
	}
	
	/// <summary>
	/// Letterboxes the camera to a 480:720 aspect. Example: a 1080x1920 screen has aspect 0.5625,
	/// below 0.667, so cutHeight is about 0.156 and the viewport starts at y 0.078 with height
	/// 0.844.
	/// </summary>
	void initCameraSize(){
		float srcAspect = (float)Screen.width / Screen.height;
		float targetAspect = 480.0f / 720.0f;

		if (srcAspect > targetAspect){
			float cutWidth = 1f - (targetAspect / srcAspect);
			_camera3D.rect = new Rect (cutWidth / 2, 0, 1 - cutWidth, 1);
		}else{
			float cutHeight = 1f - (srcAspect / targetAspect);
			_camera3D.rect = new Rect (0, cutHeight / 2, 1, 1 - cutHeight);
		}
	}
	
	void initCameraPos(){
		Vector3 pos = _goCamera3D.transform.localPosition;
		Vector3 newPos = new Vector3(pos.x, pos.y, _cameraStartZ);
		_goCamera3D.transform.localPosition = newPos;
	}
	
	/// <summary>
	/// _momentum is left as is here; the next press zeroes it.
	/// </summary>
	public void Reset(){
		_isDraging = false;
		_isMapMoved = false;
		_isSpring = false;
	}
	
	void Update(){
		if(!_isInit){
			return;
		}
		if(!this._isActive) {
			return; 
		}
		// Press: stop any spring, zero momentum and record the world point under the pointer as
		// the drag origin.
		if (Input.GetMouseButtonDown (0)) {
			_isDraging = true;
			_isSpring = false;
			//mouse down
			_momentum=0;
			Vector3 tmpMousePos = Input.mousePosition;
			Vector3 startMousePosition = new Vector3(tmpMousePos.x, tmpMousePos.y, zDistance);
			Vector3 worldPos = _camera3D.ScreenToWorldPoint(startMousePosition);
			
			_lastMousePosition = worldPos;				
			hideBottomBg();
			hideHomeBtn();
		}
		
		// Release: a press with no camera move counts as a click; then the settle tween starts and
		// the spring runs from this same frame.
		if (Input.GetMouseButtonUp (0)) {
			if(!_isMapMoved){
				mouseClick();
			}
			_isDraging = false;
			endMoveCamera();
			_isMapMoved =false;
			_isSpring = true;
		}	
		
		if(_isSpring){
			springCamera();
		}
		
		// Press and release set _isSpring and _isDraging to opposite values, so only one of these
		// two runs in a frame.
		if (_isDraging) {
			moveCamera();
		}
	}
	
	/// <summary>
	/// Below _cameraEndZ it tweens to _cameraEndZ, above _cameraStartZ to _cameraStartZ, each over
	/// 0.1 s; otherwise it calls the completion handler directly.
	/// </summary>
	void endMoveCamera(){
		Vector3 pos = _goCamera3D.transform.localPosition;
		if(pos.z < _cameraEndZ){
			Vector3 desPos = new Vector3(pos.x, pos.y, _cameraEndZ);
			moveCameraTo(desPos, 0.1f);
		}else if(pos.z > _cameraStartZ){
			Vector3 desPos = new Vector3(pos.x, pos.y, _cameraStartZ);
			moveCameraTo(desPos, 0.1f);
		}else{
			allMoveCameraDone();
		}
	}
	
	void moveCamera(){
		Vector3 tmpMousePos = Input.mousePosition;
		Vector3 currentMousePosition = new Vector3(tmpMousePos.x, tmpMousePos.y, zDistance);
		Vector3 worldPos = _camera3D.ScreenToWorldPoint(currentMousePosition);
		
		Vector3 offset = worldPos-_lastMousePosition;
		float yOffset = offset.y;

		// With the default momentumAmount 35 and t 0.67 this adds 0.2345 times the y step; a step
		// of 2 world units raises momentum by about 0.47.
		_momentum = Mathf.Lerp (_momentum, _momentum + yOffset * (0.01f * momentumAmount), 0.67f);
		// Steps of 0.01 or less keep _lastMousePosition, so slow motion adds up until it crosses
		// the threshold.
		if(yOffset > 0.01f || yOffset < -0.01f){
			Vector3 pos = _goCamera3D.transform.localPosition;
			
			Vector3 newPos = new Vector3(pos.x, pos.y, pos.z+yOffset);
			// z at or above _cameraMaxZ is pinned to it; otherwise z at or below _cameraMinZ is
			// pinned to _cameraMinZ.
			if(newPos.z >=_cameraMaxZ){
				newPos = new Vector3(newPos.x, newPos.y, _cameraMaxZ);
			}else if(newPos.z <= _cameraMinZ){
				newPos = new Vector3(newPos.x, newPos.y, _cameraMinZ);
			}
			_goCamera3D.transform.localPosition = newPos;
			
			_lastMousePosition = worldPos;
				
			
			_controller.OnMapMove();
			_isMapMoved = true;
		}
	}
	
	/// <summary>
	/// Handlers are passed as method names, so renaming onMove or allMoveCameraDone breaks these
	/// tweens without a compile error.
	/// </summary>
	void moveCameraTo(Vector3 pos, float duration){
		iTween.MoveTo(_goCamera3D, iTween.Hash("position", pos,"islocal", true, "time", duration, "easetype", iTween.EaseType.easeOutSine, "onupdate", "onMove", "onupdatetarget", this.gameObject, "oncomplete", "allMoveCameraDone", "oncompletetarget", this.gameObject)); 
	}

	/// <summary>
	/// Runs when a camera tween completes, or directly from endMoveCamera when no tween is needed.
	/// </summary>
	void allMoveCameraDone(){
		if(_goCamera3D.transform.localPosition.z < startShowButtonZ){
			showBottomBg();
			showHomeBtn();
		}else{
			hideBottomBg();
			hideHomeBtn();
		}		
	}
	
	void onMove(){
		_controller.OnMapMove();
	}
	
	/// <summary>
	/// Target z is icon z plus tan(pitch) times camera height plus origDistance, raised to at least
	/// _cameraEndZ. Example: pitch 45°, height 10, icon z 50 give 50 + 10 + 18 = 78, which the
	/// default _cameraEndZ of 100 lifts to 100.
	/// </summary>
	public void MoveCameraToStageIcon(Vector3 pos, commonCallback cb){
		_cbMoveToLastStageDone = cb;
		Vector3 currentAngle =  _goCamera3D.transform.localEulerAngles;
		float ratian = currentAngle.x * Mathf.PI / 180;
		Vector3 currentPos = _goCamera3D.transform.localPosition;
		float height = currentPos.y;
		float yDelta = Mathf.Tan(ratian) * height;
		Debug.Log("MoveCameraToStageIcon: baseZ - "+ yDelta);
		float desZ = pos.z + yDelta + origDistance;
		
		if(desZ < _cameraEndZ){
			desZ = _cameraEndZ;
		}
		
		Vector3 desPos = new Vector3(currentPos.x, currentPos.y, desZ);
		Debug.Log("MoveCameraToStageIcon: " + desPos);
		iTween.MoveTo(_goCamera3D, iTween.Hash("position", desPos, "islocal", true, "time", 0.4f, "easetype", iTween.EaseType.easeOutSine, "onupdate", "onMove", "onupdatetarget", this.gameObject, "oncomplete", "MoveCameraToStageIconDone", "oncompletetarget", this.gameObject)); 
	}
	
	public void MoveCameraToLocalPos(Vector3 pos, float duration, float delay, commonCallback cb){
		_cbMoveToLastStageDone = cb;
		iTween.MoveTo(_goCamera3D, iTween.Hash("position", pos, "islocal", true, "time", duration, "delay", delay ,"easetype", iTween.EaseType.easeOutSine, "onupdate", "onMove", "onupdatetarget", this.gameObject, "oncomplete", "MoveCameraToStageIconDone", "oncompletetarget", this.gameObject)); 
	}
	
	/// <summary>
	/// Public because iTween calls it by name; clearing the slot before the call makes the callback
	/// fire once and keeps a callback that the call stores for another move.
	/// </summary>
	public void MoveCameraToStageIconDone(){
		if(_cbMoveToLastStageDone != null){
			commonCallback cb = _cbMoveToLastStageDone;
			_cbMoveToLastStageDone = null;
			cb();
		}
	}
	
	void mouseClick(){
		Debug.Log("mouseClick");
	}
	
	/// <summary>
	/// Example: z 10.6 lies halfway between 11.2 and 10, so percent is 0.5 and y is -40 + 80 * 0.5
	/// = 0; y is -40 at 11.2 or above and 40 at 10 or below.
	/// </summary>
	void updateHomeButton(){
		Vector3 pos = _goCamera3D.transform.localPosition;
		float newY = -40f;
		if(pos.z >= startShowButtonZ){
			newY = -40;
		}else if(pos.z <startShowButtonZ && pos.z > finnishShowButtonZ){
			float percent = 1-(pos.z-finnishShowButtonZ)/(startShowButtonZ-finnishShowButtonZ);
			newY = buttonStartY + (buttonEndY - buttonStartY) * percent;
		}else{
			newY = 40;
		}
		Vector3 orig = goHomeButton.transform.localPosition;
		goHomeButton.transform.localPosition = new Vector3(orig.x, newY, orig.z);
	}

	void hideBottomBg(){
		// Stopping the bar's tweens first keeps a delayed show from an earlier release from moving
		// it back up afterwards.
		iTween.Stop(goBottomBg);
		Vector3 desPos = new Vector3(0, -80, -30);
		iTween.MoveTo(goBottomBg, iTween.Hash("position", desPos,"islocal", true, "time", 0.4f, "easetype", iTween.EaseType.linear)); 
	}
	
	void showBottomBg(){
		Vector3 desPos = new Vector3(0, 80, -30);
		// The bar starts after 1.0 s and the home button after 1.4 s, so the bar appears first.
		iTween.MoveTo(goBottomBg, iTween.Hash("position", desPos,"islocal", true, "delay", 1.0f, "time", 0.4f, "easetype", iTween.EaseType.linear)); 
	}
	
	void hideHomeBtn(){
		iTween.Stop(goHomeButton);
		Vector3 desPos = new Vector3(0, -40, -30);
		iTween.MoveTo(goHomeButton, iTween.Hash("position", desPos,"islocal", true, "time", 0.3f, "easetype", iTween.EaseType.linear)); 
	}
	
	void showHomeBtn(){
		Vector3 desPos = new Vector3(0, 40, -30);
		iTween.MoveTo(goHomeButton, iTween.Hash("position", desPos,"islocal", true, "delay", 1.4f, "time", 0.1f, "easetype", iTween.EaseType.linear)); 
	}
	
	public void btnHomeClick(){
		moveCameraToHome();
	}
	
	void moveCameraToHome(){
		Vector3 currentPos = _goCamera3D.transform.localPosition;
		Vector3 startPos = new Vector3(currentPos.x, currentPos.y, _cameraStartZ);
		iTween.MoveTo(_goCamera3D, iTween.Hash("position", startPos, "islocal", true, "time", 0.4f, "onupdate", "onMove", "onupdatetarget", this.gameObject, "oncomplete", "allMoveCameraDone", "oncompletetarget", this.gameObject, "easetype", iTween.EaseType.easeOutCirc)); 
	}
	
	/// <summary>
	/// Each frame applies the damped offset; hitting either z pin zeroes momentum, and once
	/// |momentum| is 0.0001 or less the spring ends and endMoveCamera settles the camera.
	/// </summary>
	void springCamera(){
		if(Mathf.Abs(_momentum) > 0.0001f){
			var realTimeDeltaTime = RealTime.deltaTime;
			float yOffset = MapTouchController.SpringDampen(ref _momentum, 9f, realTimeDeltaTime);
			Vector3 pos = _goCamera3D.transform.localPosition;
			Vector3 newPos = new Vector3(pos.x, pos.y, pos.z+yOffset);
			
			if(newPos.z >=_cameraMaxZ){
				newPos = new Vector3(newPos.x, newPos.y, _cameraMaxZ);
				_momentum =0;
			}else if(newPos.z <= _cameraMinZ){
				newPos = new Vector3(newPos.x, newPos.y, _cameraMinZ);
				_momentum = 0;
			}
			_goCamera3D.transform.localPosition = newPos;
	
			_controller.OnMapMove();
			_isMapMoved = true;
		}else{
			_isSpring = false;
			_isMapMoved = false;
			endMoveCamera();
		}
	}

	/// <summary>
	/// Decays velocity in 1 ms steps by 1 - strength/1000 and returns the integral of that decay,
	/// scaled by 0.06. Example: strength 9 over 16 ms gives 0.991^16 ≈ 0.865, so velocity 1 becomes
	/// 0.865 and offset is (0.865 - 1)/ln 0.991 * 0.06 ≈ 0.89. deltaTime is capped at 1 s; strength
	/// must lie strictly between 0 and 1000 for the logarithm to be nonzero.
	/// </summary>
	public static float SpringDampen (ref float velocity, float strength, float deltaTime){
		if (deltaTime > 1f) deltaTime = 1f;
		float dampeningFactor = 1f - strength * 0.001f;
		int ms = Mathf.RoundToInt(deltaTime * 1000f);
		float totalDampening = Mathf.Pow(dampeningFactor, ms);
		float offset = velocity * ((totalDampening - 1f) / Mathf.Log(dampeningFactor));
		velocity = velocity * totalDampening;
		return offset * 0.06f;
	}

	public void SetActive(bool isActive){
		_isActive = isActive;
	}
}
