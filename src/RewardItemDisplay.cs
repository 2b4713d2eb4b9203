/*
 * Lays out up to four stage rewards as child items under this object and can animate them into
 * view. Init first packs the config's non-empty reward slots to the front, dropping stamina unless
 * asked to show it. It then counts the packed slots and uses that count to pick a set of positions
 * and a shared scale from the inspector fields. HideRewardItem shrinks every child to zero, and
 * PlayRewardAnim, called directly or through DelayRewardAnim, grows them back one after another to
 * the scale of the layout that fits the child count.
 */
using UnityEngine;
using System.Collections.Generic;
using NORDETIAGameKit;
using WuZiLianZhu;

public class RewardItemDisplay : MonoBehaviour {

	/// <summary>
	/// Reward type codes: type 3 is stamina, which is filtered out unless shown, and type 0 marks
	/// an empty slot that is neither counted nor displayed.
	/// </summary>
	const int STAMINA_TYPE = 3;
	const int NONE_TYPE = 0;

	public GameObject prefabRewardItem;

	/// <summary>
	/// Each layout has one position per item and one scale. Init uses them for placement, and
	/// PlayRewardAnim uses the scale again as its target.
	/// </summary>
	public Vector3 PosOneReward = new Vector3 (0, 0, 0);
	public float ScaleOneReward = 1f;

	public Vector3 PosTwoReward1 = new Vector3 (0, 0, 0);
	public Vector3 PosTwoReward2 = new Vector3 (0, 0, 0);
	public float ScaleTwoReward = 1f;

	public Vector3 PosThreeReward1 = new Vector3 (0, 0, 0);
	public Vector3 PosThreeReward2 = new Vector3 (0, 0, 0);
	public Vector3 PosThreeReward3 = new Vector3 (0, 0, 0);
	public float ScaleThreeReward = 1f;

	public Vector3 PosFourReward1 = new Vector3 (0, 0, 0);
	public Vector3 PosFourReward2 = new Vector3 (0, 0, 0);
	public Vector3 PosFourReward3 = new Vector3 (0, 0, 0);
	public Vector3 PosFourReward4 = new Vector3 (0, 0, 0);
	public float ScaleFourReward = 1f;

	
	/// <summary>
	/// A null cfg skips packing and gives a count of zero, so nothing is added. Because hideStamina
	/// hands back a packed config, slot N is filled exactly when N or more rewards remain, which is
	/// why the count alone selects the layout.
	/// </summary>
	public void Init(StageRewardConfig cfg, bool hideReward = false, bool isShowStamina=false)
	{
		Clear ();

		if (cfg != null){
			hideStamina (ref cfg, isShowStamina);
		}
		// For example, types (3,0,4,0) with stamina hidden pack to (4,0,0,0), so count is 1 and
		// the single item goes to PosOneReward at ScaleOneReward.
		int count = getRewardCount (cfg);
		if (count == 1) {
			// After hideStamina no slot holds stamina unless it is shown, so this check always
			// passes.
			if (cfg.rewardType1 != STAMINA_TYPE || isShowStamina) {
				GameObject child = NGUITools.AddChild (gameObject, prefabRewardItem);
				RewardItem reward = child.GetComponent<RewardItem> ();
				reward.SetRewardItem (cfg.rewardType1, cfg.rewardNum1);
				reward.SetPosAndScale (PosOneReward, ScaleOneReward);
			}
		} else if (count == 2) {
			if (cfg.rewardType1 != STAMINA_TYPE || isShowStamina) {
				GameObject child = NGUITools.AddChild (gameObject, prefabRewardItem);
				RewardItem reward = child.GetComponent<RewardItem> ();
				reward.SetRewardItem (cfg.rewardType1, cfg.rewardNum1);
				reward.SetPosAndScale (PosTwoReward1, ScaleTwoReward);
			}
			if (cfg.rewardType2 != STAMINA_TYPE || isShowStamina) {
				GameObject child = NGUITools.AddChild (gameObject, prefabRewardItem);
				RewardItem reward = child.GetComponent<RewardItem> ();
				reward.SetRewardItem (cfg.rewardType2, cfg.rewardNum2);
				reward.SetPosAndScale (PosTwoReward2, ScaleTwoReward);
			}

		} else if (count == 3) {
			if (cfg.rewardType1 != STAMINA_TYPE || isShowStamina) {
				GameObject child = NGUITools.AddChild (gameObject, prefabRewardItem);
				RewardItem reward = child.GetComponent<RewardItem> ();
				reward.SetRewardItem (cfg.rewardType1, cfg.rewardNum1);
				reward.SetPosAndScale (PosThreeReward1, ScaleThreeReward);
			}
			if (cfg.rewardType2 != STAMINA_TYPE || isShowStamina) {
				GameObject child = NGUITools.AddChild (gameObject, prefabRewardItem);
				RewardItem reward = child.GetComponent<RewardItem> ();
				reward.SetRewardItem (cfg.rewardType2, cfg.rewardNum2);
				reward.SetPosAndScale (PosThreeReward2, ScaleThreeReward);
			}
			if (cfg.rewardType3 != STAMINA_TYPE || isShowStamina) {
				GameObject child = NGUITools.AddChild (gameObject, prefabRewardItem);
				RewardItem reward = child.GetComponent<RewardItem> ();
				reward.SetRewardItem (cfg.rewardType3, cfg.rewardNum3);
				reward.SetPosAndScale (PosThreeReward3, ScaleThreeReward);
			}
		} else if (count == 4) {
			if (cfg.rewardType1 != STAMINA_TYPE || isShowStamina) {
				GameObject child = NGUITools.AddChild (gameObject, prefabRewardItem);
				RewardItem reward = child.GetComponent<RewardItem> ();
				reward.SetRewardItem (cfg.rewardType1, cfg.rewardNum1);
				reward.SetPosAndScale (PosFourReward1, ScaleFourReward);
			}
			if (cfg.rewardType2 != STAMINA_TYPE || isShowStamina) {
				GameObject child = NGUITools.AddChild (gameObject, prefabRewardItem);
				RewardItem reward = child.GetComponent<RewardItem> ();
				reward.SetRewardItem (cfg.rewardType2, cfg.rewardNum2);
				reward.SetPosAndScale (PosFourReward2, ScaleFourReward);
			}
			if (cfg.rewardType3 != STAMINA_TYPE || isShowStamina) {
				GameObject child = NGUITools.AddChild (gameObject, prefabRewardItem);
				RewardItem reward = child.GetComponent<RewardItem> ();
				reward.SetRewardItem (cfg.rewardType3, cfg.rewardNum3);
				reward.SetPosAndScale (PosFourReward3, ScaleFourReward);
			}
			if (cfg.rewardType4 != STAMINA_TYPE || isShowStamina) {
				GameObject child = NGUITools.AddChild (gameObject, prefabRewardItem);
				RewardItem reward = child.GetComponent<RewardItem> ();
				reward.SetRewardItem (cfg.rewardType4, cfg.rewardNum4);
				reward.SetPosAndScale (PosFourReward4, ScaleFourReward);
			}
		}
	}

	/// <summary>
	/// Packs the non-empty rewards, stamina only when it is kept, into the first slots, keeping their
	/// order. For example, types (3,5,0,2) become (5,2,0,0), or (3,5,2,0) with stamina kept.
	/// </summary>
	void hideStamina(ref StageRewardConfig cfg, bool keepStamina)
	{
		// The result is assembled in a new object and swapped in at the end, so the object the
		// caller passed in is only read and never changed.
		StageRewardConfig rewardCfg = new StageRewardConfig ();
		// Each entry borrows slot 1 of a StageRewardConfig as a plain type and number pair.
		List<StageRewardConfig> validRewards = new List<StageRewardConfig> ();
		if ((keepStamina || cfg.rewardType1 != STAMINA_TYPE) && cfg.rewardType1 != NONE_TYPE) {
			StageRewardConfig cfgValid = new StageRewardConfig ();
			cfgValid.rewardType1 = cfg.rewardType1;
			cfgValid.rewardNum1 = cfg.rewardNum1;
			validRewards.Add (cfgValid);
		}
		if ((keepStamina || cfg.rewardType2 != STAMINA_TYPE) && cfg.rewardType2 != NONE_TYPE) {
			StageRewardConfig cfgValid = new StageRewardConfig ();
			cfgValid.rewardType1 = cfg.rewardType2;
			cfgValid.rewardNum1 = cfg.rewardNum2;
			validRewards.Add (cfgValid);
		}
		if ((keepStamina || cfg.rewardType3 != STAMINA_TYPE) && cfg.rewardType3 != NONE_TYPE) {
			StageRewardConfig cfgValid = new StageRewardConfig ();
			cfgValid.rewardType1 = cfg.rewardType3;
			cfgValid.rewardNum1 = cfg.rewardNum3;
			validRewards.Add (cfgValid);
		}
		if ((keepStamina || cfg.rewardType4 != STAMINA_TYPE) && cfg.rewardType4 != NONE_TYPE) {
			StageRewardConfig cfgValid = new StageRewardConfig ();
			cfgValid.rewardType1 = cfg.rewardType4;
			cfgValid.rewardNum1 = cfg.rewardNum4;
			validRewards.Add (cfgValid);
		}
		// Entry i is written to slot i+1, and slots past the kept count are not written.
		for (int i = 0; i < validRewards.Count; i++) {
			if (i == 0) {
				rewardCfg.rewardType1 = validRewards [i].rewardType1;
				rewardCfg.rewardNum1 = validRewards [i].rewardNum1;
			}
			if (i == 1) {
				rewardCfg.rewardType2 = validRewards [i].rewardType1;
				rewardCfg.rewardNum2 = validRewards [i].rewardNum1;
			}
			if (i == 2) {
				rewardCfg.rewardType3 = validRewards [i].rewardType1;
				rewardCfg.rewardNum3 = validRewards [i].rewardNum1;
			}
			if (i == 3) {
				rewardCfg.rewardType4 = validRewards [i].rewardType1;
				rewardCfg.rewardNum4 = validRewards [i].rewardNum1;
			}
		}
		// Because cfg is passed by ref, this reassigns Init's own variable to the packed copy.
		cfg = rewardCfg;
	}

	public void Clear()
	{
		NORDETIATools.clearNode (gameObject);
	}

	int getRewardCount(StageRewardConfig cfg)
	{
		// Returning zero for a null config keeps Init's branches from touching cfg.
		if (cfg == null) {
			return 0;
		}
		int count = 0;
		if (cfg.rewardType1 != NONE_TYPE) {
			count++;
		}
		if (cfg.rewardType2 != NONE_TYPE) {
			count++;
		}
		if (cfg.rewardType3 != NONE_TYPE) {
			count++;
		}
		if (cfg.rewardType4 != NONE_TYPE) {
			count++;
		}
		return count;
	}

	public void HideRewardItem()
	{
		// Zero scale hides the items while keeping their positions, ready for PlayRewardAnim to
		// grow them back.
		foreach (Transform trans in gameObject.transform) {
			trans.localScale = Vector3.zero;
		}
	}

	public void DelayRewardAnim(float delay)
	{
		// Invoke finds the method by its name, so renaming PlayRewardAnim would silently stop this
		// call.
		Invoke ("PlayRewardAnim", delay);
	}

	public void PlayRewardAnim()
	{
		float delay = 0;
		Vector3 normalScale = Vector3.one;
		// The target scale follows the child count and matches the scale Init used for that
		// layout. Any other count falls back to Vector3.one.
		if (transform.childCount == 1) {
			normalScale = new Vector3 (ScaleOneReward, ScaleOneReward, ScaleOneReward);
		} else if (transform.childCount == 2) {
			normalScale = new Vector3 (ScaleTwoReward, ScaleTwoReward, ScaleTwoReward);
		} else if (transform.childCount == 3) {
			normalScale = new Vector3 (ScaleThreeReward, ScaleThreeReward, ScaleThreeReward);
		} else if (transform.childCount == 4) {
			normalScale = new Vector3 (ScaleFourReward, ScaleFourReward, ScaleFourReward);
		}
		// Each item starts 0.1 s after the previous one and takes 0.38 s. With three items the
		// starts are 0, 0.1 and 0.2 s, and the last one ends at 0.58 s.
		foreach (Transform trans in gameObject.transform) {
			iTween.ScaleTo (trans.gameObject, iTween.Hash ("scale", normalScale, 
				"islocal", true, 
				"delay", delay, 
				"time", 0.38f, 
				"easetype", iTween.EaseType.easeOutBack));
			delay += 0.1f;
		}
	}
}
