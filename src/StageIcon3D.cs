/*
 * Controls one stage button on the map: Init stores the click callback and sets the lock, open and
 * current visuals, stars and difficulty markers from the stage's record. Awake attaches
 * onClickThis to the collider, which plays the click animation and reports StageId to the
 * callback. While a guide is running, only the stage the guide points at responds.
 */
using UnityEngine;
using WuZiLianZhu;
using NORDETIAGameKit;

public class StageIcon3D : MonoBehaviour
{
	public delegate void StageClickDelegate(int stage);

	/// <summary>
	/// Defaults to 1; SetStageId updates it together with the label.
	/// </summary>
	public int StageId = 1;
	
	public UILabel lblStageId;
	
	public GameObject goCollider;
	
	public GameObject goOpenState;
	public GameObject goCurrentState;
	public GameObject goLockState;
	
	public GameObject goStar1;
	public GameObject goStar2;
	public GameObject goStar3;
	
	public GameObject goHard;
	public GameObject goSuperStart;

    StageClickDelegate _callback;

    /// <summary>
    /// rec may be null for a stage without a record, which hides all stars and difficulty markers.
    /// </summary>
    public void Init(int lastStageId, StageIcon3D.StageClickDelegate cb,
		             TALVOZOStageRecord rec = null)
    {	
		_callback = cb;
		updatePassStage(lastStageId);
		updateStar(rec);
		updateDifficult(rec);
    }
	
	/// <summary>
	/// With lastStageId 5, stage 3 is shown open, stage 5 open and current with a red number, and
	/// stage 7 locked with a grey number. If any state object is unassigned nothing changes,
	/// including the label colour.
	/// </summary>
	private void updatePassStage(int lastStageId) {
		if (goOpenState == null ||
			goCurrentState == null ||
			goLockState == null) {
			return;
		}

		if (StageId < lastStageId) {
			goOpenState.SetActive(true);
			goCurrentState.SetActive(false);
			goLockState.SetActive(false);
			lblStageId.color = NORDETIATools.HexToColor("FF8600FF");
		}
		else if (StageId == lastStageId) {
			goOpenState.SetActive(true);
			goCurrentState.SetActive(true);
			goLockState.SetActive(false);
			lblStageId.color = Color.red;
		}
		else {
			goOpenState.SetActive(false);
			goCurrentState.SetActive(false);
			goLockState.SetActive(true);
			lblStageId.color = Color.gray;
		}
	}
	
	/// <summary>
	/// Ratings 1 to 3 light that many stars; zero, negative ratings and a null record light none.
	/// </summary>
	private void updateStar(TALVOZOStageRecord rec) {
		if (goStar1 == null ||
			goStar2 == null ||
			goStar3 == null) {
			return;
		}
		
		if (rec == null) {
		 	goStar1.SetActive(false);
			goStar2.SetActive(false);
			goStar3.SetActive(false);
			return;
		}
		
		int star = rec.star;
		if (star == 3) {
			goStar1.SetActive(true);
			goStar2.SetActive(true);
			goStar3.SetActive(true);
		} else if (star == 2) {
			goStar1.SetActive(true);
			goStar2.SetActive(true);
			goStar3.SetActive(false);
		} else if (star == 1) {
			goStar1.SetActive(true);
			goStar2.SetActive(false);
			goStar3.SetActive(false);
		} else if (star > 3) {
			goStar1.SetActive(true);
			goStar2.SetActive(false);
			goStar3.SetActive(false);
		} else {
			goStar1.SetActive(false);
			goStar2.SetActive(false);
			goStar3.SetActive(false);
		}
	}
	
	/// <summary>
	/// Both markers follow the record's flags directly.
	/// </summary>
	private void updateDifficult(TALVOZOStageRecord rec) {
		if (goHard == null ||
			goSuperStart == null) {
			return;
		}
		
		if (rec == null) {
			goHard.SetActive(false);
			goSuperStart.SetActive(false);
			return;
		}
		
		goHard.SetActive(rec.hard);
		goSuperStart.SetActive(rec.superStar);
	}

    public int GetStageId()
    {
        return StageId;
    }

    void Awake()
    {	
        // Registered on Awake with +=, so goCollider must already be assigned when the component
        // wakes.
        UIEventListener.Get(goCollider).onClick += onClickThis;
    }
	
	public void SetStageId(int id)
	{
		StageId = id;
		lblStageId.text = string.Empty + StageId;
	}

	private void onPress(GameObject go, bool press) {
		var guideMgr = GuideManager.SharedGuideManager();
		PlayerMapSceneController playerMapSceneController = GameObject.Find("UI Root (2D)/Camera/Anchor/Panel/PlayerMapScene")
				.GetComponent<PlayerMapSceneController>();
		if (guideMgr.HasGuideRunning() && !playerMapSceneController.isCloseguide) {
			if (guideMgr.GetClickStage() != StageId) {
				return;
			}
		}
		
		if (press) {
			playOnClickAnim();
		}
		
		if (!press && _callback != null) {
			_callback.Invoke(StageId);
		}
	}

	/// <summary>
	/// During a guide, a click on any stage other than the one the guide expects is ignored, with
	/// no animation and no callback.
	/// </summary>
	private void onClickThis(GameObject go)
	{	
		var guideMgr = GuideManager.SharedGuideManager();
		if (guideMgr.HasGuideRunning()) {
			if (guideMgr.GetClickStage() != StageId) {
				return;
			}
		}
		
		playOnClickAnim();
		
		if (_callback != null) {
			_callback.Invoke(StageId);
		}
	}
	
	private void playOnClickAnim() {
		Animation ani = gameObject.GetComponent<Animation>();
		if (ani != null) {
			ani.Play("ClickAnimLegacy");
		}
	}
}
