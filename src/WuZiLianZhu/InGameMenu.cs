/*
 * Runs the in-game menu popup and relays its buttons to the scene controller found in Awake. Show
 * cancels any pending close, syncs the toggles, switches and restart button from the stored
 * options, and opens the popup. Hide plays the close animation and deactivates the menu after the
 * popup's close duration. Option changes are written straight to GameDataManager's OptionData.
 */
using System.Collections.Generic;
using NORDETIAGameKit;
using UnityEngine;

namespace WuZiLianZhu
{
	public class InGameMenu : MonoBehaviour
	{
		public UIToggle toggleOptionDoubleCheck;
		public UIToggle toggleOptionOnClick;
		
		public GameObject _goMusic;
		public GameObject _goSound;
		public UISprite _spMusic;
		public UISprite _spSound;

		public GameObject goCharge;
		public GameObject goDebug;
		public GameObject goSkip;

		private bool _musicSwitch = false;
		private bool _soundSwitch = false;


		public UIButton btnRestart;


		public TALVOZOGameSceneController _contrller;

		void Awake()
		{
			// Falls back to the parent's controller when none is assigned in the inspector.
			if (_contrller == null) {
				_contrller = transform.parent.gameObject.GetComponent<TALVOZOGameSceneController> ();
			}
		}

		public void Show()
		{
			// Cancels the CloseMenu that a recent Hide scheduled, so reopening during the close
			// animation isn't shut again when that delay ends.
			CancelInvoke ();
			gameObject.SetActive (true);

			updateOption ();
			initDebugBtn ();

			UIPopup popup = gameObject.GetComponent<UIPopup> ();
			popup.Open (0, true);

		}

		public void Hide()
		{
			UIPopup popup = gameObject.GetComponent<UIPopup> ();
			popup.Close (0, true);
			Invoke ("CloseMenu", popup.closeDuration);
		}

		public void CloseMenu()
		{
			gameObject.SetActive (false);
		}

		public void OnBtnResetClick()
		{
			_contrller.RestartGame ();
			// Reset and End close the menu at once, without the popup close animation that Hide
			// plays.
			CloseMenu ();
		}

		public void OnBtnEndClick()
		{
			_contrller.QuitGame ();
			CloseMenu ();
		}

		public void OnBtnResumeClick()
		{
			Hide ();
		}

		public void OnBtnSkinClick()
		{
			int lastStageId = GameDataManager.Instance ().GetLastStageId ();
			// The bag opens only when lastStageId is at least OpenBag + 1; below that an alert is
			// shown instead.
			if (lastStageId-1 < TALVOZODefine.OpenBag) {
				GameObject goAlert = TALVOZOSpriteFactory.sharedPrefabManager().CreateDialogAlert(transform.parent.gameObject);
				DialogAlert dialog = goAlert.GetComponent<DialogAlert> ();
				string titleStr = LocalTextManager.SharedTextManager().GetText(153);
				string confirmStr = LocalTextManager.SharedTextManager().GetText(154, TALVOZODefine.OpenBag.ToString() );
				dialog.Show (titleStr, confirmStr, null, null, false, 1.3f);
			} else {
				List<TALVOZOItemData> datas = GameDataManager.Instance ().GetGameItemList ();
				GameObject go = NORDETIATools.createDialogObject(transform.parent.gameObject, 
					TALVOZOSpriteFactory.sharedPrefabManager().prefabDialogSkin, 
					PlayerMapDefine.DIALOG_ZPOS, 0.1f);
				// UpdateSkin on the controller is passed as the dialog's callback.
				go.GetComponent<DialogWareHouse> ().ShowSkin (datas, null, _contrller.UpdateSkin);
				CloseMenu ();
			}
		}

		void updateOption()
		{
			OptionData option = GameDataManager.Instance ().OptionData;
			TALVOZOGameOperationType operationType = option.GetOperationType ();
			// Any other operation type leaves both toggles unchanged.
			if (operationType == TALVOZOGameOperationType.DoubleCheck) {
				toggleOptionDoubleCheck.value = true;
				toggleOptionOnClick.value = false;
			} else if (operationType == TALVOZOGameOperationType.OneClick) {
				toggleOptionDoubleCheck.value = false;
				toggleOptionOnClick.value = true;
			}

			_musicSwitch = GameDataManager.Instance ().OptionData.GetMusicSwitch ();
			setMusicSwitch (_musicSwitch);

			_soundSwitch = GameDataManager.Instance ().OptionData.GetSoundSwitch ();
			setSoundSwitch (_soundSwitch);

			// The restart button is recomputed on every Show, so it tracks the current stage mode.
			if (_contrller.GetStageConfig().stageMode == TALVOZOStageMode.FindStage) {
				btnRestart.isEnabled = false;
			} else {
				btnRestart.isEnabled = true;
			}
		}

		void initDebugBtn()
		{
			goCharge.SetActive (TALVOZODefine.isDebugMode);
			goDebug.SetActive (TALVOZODefine.isDebugMode);
			goSkip.SetActive (TALVOZODefine.isDebugMode);
		}

		public void OnToggleChangeToDoubleCheck()
		{
			// Both toggles call in on every change. Only the one being turned on writes, so
			// switching stores the new type once.
			if (UIToggle.current.value) {
				OptionData option = GameDataManager.Instance ().OptionData;
				option.SetOperationType (TALVOZOGameOperationType.DoubleCheck);
			}
		}

		public void OnToggleOneClick()
		{
			if (UIToggle.current.value) {
				OptionData option = GameDataManager.Instance ().OptionData;
				option.SetOperationType (TALVOZOGameOperationType.OneClick);
			}
		}

		public void OnBtnMusicChange()
		{
			// Flips the cached state; setMusicSwitch applies and stores it.
			if (_musicSwitch) {
				setMusicSwitch (false);
			} else {
				setMusicSwitch (true);
			}
		}


		void setMusicSwitch(bool isOpen)
		{
			if (isOpen) {
				_musicSwitch = true;
				// Any running tween on the knob is stopped before the knob snaps to x=70 when on
				// or -70 when off.
				iTween.Stop (_goMusic);
				_goMusic.transform.localPosition = new Vector3 (70, 0, 0);
				_spMusic.spriteName = "OpenButtonBg";
			} else {
				_musicSwitch = false;
				iTween.Stop (_goMusic);
				_goMusic.transform.localPosition = new Vector3 (-70, 0, 0);
				_spMusic.spriteName = "CloseButtonBg";
			}
			// Music is applied to the player and persisted, while setSoundSwitch below only
			// persists its value.
			BackGroundMusicManager.sharedMusicManager().MusicSwitch(_musicSwitch);
			GameDataManager.Instance ().OptionData.SetMusicSwitch(_musicSwitch);
		}

		public void OnBtnSoundChange()
		{
			if (_soundSwitch) {
				setSoundSwitch (false);
			} else {
				setSoundSwitch (true);
			}
		}

		void setSoundSwitch(bool isOpen)
		{
			if (isOpen) {
				_soundSwitch = true;
				iTween.Stop (_goSound);
				_goSound.transform.localPosition = new Vector3 (70, 0, 0);
				_spSound.spriteName = "OpenButtonBg";
			} else {
				_soundSwitch = false;
				iTween.Stop (_goSound);
				_goSound.transform.localPosition = new Vector3 (-70, 0, 0);
				_spSound.spriteName = "CloseButtonBg";
			}
			GameDataManager.Instance ().OptionData.SetSoundSwitch(_soundSwitch);
		}

		public void OnBtnDebugClick()
		{
			Debug.Log ("OnBtnDebugClick");
		}

		public void OnBtnSkipClick()
		{
			_contrller.SkipToWin ();
			Hide ();
		}

		/// <summary>
		/// This is one of the buttons shown only when initDebugBtn finds TALVOZODefine.isDebugMode
		/// set. It adds 10 power through the controller's skill object.
		/// </summary>
		public void OnBtnCharge()
		{
			_contrller._gameSkill.AddPower (10);
			Hide ();
		}
	}
}
