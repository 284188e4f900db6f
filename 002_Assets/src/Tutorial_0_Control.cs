/*
 * Runs the tutorial dialog. _smallBase slides in and out through EZAnimation tweens, and a "touch
 * screen" label appears 2.4 seconds after both the show tween has finished and tutorialTouch is
 * set. Finger and arrow guides are positioned on request. Skip presses and background taps are
 * forwarded to TutorialManager and its control.
 */
using UnityEngine;
using System.Collections.Generic;
using System.Collections;


public class Tutorial_0_Control : MonoBehaviour {
	public UIButton _skipButton;
	public GameObject _arrowFinger;
	public Transform _arrowLocation;
	public GameObject _smallBase;
	public UILabel _tutorialDesc;
	public UILabel _touchScreen;
	public GameObject _arrowObj;
	public bool ignoreLevelLimit;

	static int _brownCount = 0;

	string[] _brownNames = new string[] { "Tutorial_Brown01", "Tutorial_Brown03", "Tutorial_Brown02" };

	[SerializeField]
	Animation _fingerAnimation;

	/// <summary>
	/// Resting y of _smallBase, set by ShowTutorial; HideTutorial slides down from it.
	/// </summary>
	float _posY = -520.0f;

	/// <summary>
	/// The label's design position captured in Awake; SetTouchScreenPos offsets from it, and
	/// HideTutorial resets it with a zero offset.
	/// </summary>
	Vector2 touchScreenPos;

	AnimatePosition _showAnim;
	AnimatePosition _hideAnim;

	void Awake()
	{
		touchScreenPos = _touchScreen.transform.localPosition;
	}

	void OnDestroy() {

		_skipButton = null;
		_arrowFinger = null;
		_arrowLocation = null;
		_smallBase = null;
		_tutorialDesc = null;

		_touchScreen = null;

		_brownNames = null;
	}

	public void ShowBrownNormal() {
	}

	/// <summary>
	/// Started and stopped by name so touchScreenVisible can cancel a pending reveal.
	/// </summary>
	private IEnumerator _showTouchScreen() {
		yield return new WaitForSeconds(2.4f);
		_touchScreen.gameObject.SetActive(true);
	}

	public void touchScreenVisible(bool visible) {
		// Stopping first keeps two delayed reveals from overlapping. The label is hidden at once
		// either way, and shown 2.4 seconds later only when visible is true.
		StopCoroutine ("_showTouchScreen");

		if (visible) {
			_touchScreen.gameObject.SetActive(false);
			StartCoroutine ("_showTouchScreen");
		} else {
			_touchScreen.gameObject.SetActive(false);
		}
	}

	// 显示text tutorial to touch
	public bool _tutorialTouch = false;
	/// <summary>
	/// Set when the show tween completes and cleared by HideTutorial.
	/// </summary>
	bool _showTutorialComplete = false;

	public bool tutorialTouch {
		set {
			_tutorialTouch = value;
			// Setting true shows the label now only if the show tween is done; otherwise the
			// tween's completion callback shows it. Setting false hides it at once.
			if (_tutorialTouch) {
				if (_showTutorialComplete) {
					touchScreenVisible(_tutorialTouch);
				}
			} else {
				touchScreenVisible(_tutorialTouch);
			}
		}
		get {
			return _tutorialTouch;
		}
	}

	/// press On Skip Button
	public void SkipButtonClicked() {
		Logger.Log("SkipButtonClicked");
        // Sends the skip event and plays a sound. During Outside_11, when no ShopPopup is open,
        // each stage list item is cast to HorizontalStage and rechecked. Then the running tutorial
        // is ended.
        NewbieDotController.Send("tur", "touch", "index" + TutorialManager.instance.control.tutorialNumber, "skip");
        // sound
        Speaker.instance.Play(SoundTags.LB_FX_COMMON_OK);

		if (TutorialManager.instance.currStep == TutorialManager.TutorialStep.Outside_11 &&
            !PopupManager.instance.IsPopupShown<ShopPopup>()) {
			List<LPUIListItem> listItems = HorizontalStageController.instance._scroll.mList;
			int count = listItems.Count;
			for (int i = 0; i < count; i++) {
				((HorizontalStage)listItems[i]).CheckMoveLevel();
			}
		}
		StopAnim();
		TutorialManager.instance.control.GameTutorialEnd(false, true);
	}

	/// press On BackGround
	public void BackGroundTouch() {
		Logger.Log("BackGroundTouch");
		// Taps count only while tutorialTouch is set; clearing it afterwards hides the label, so a
		// second tap does not advance again.
		if (tutorialTouch) {
			/// go On Next Tutorial
			TutorialManager.instance.NextStep(ignoreLevelLimit);
			/// press On BackGround to next step, does not add monster to deal with
			TutorialManager.instance.control.tutorialCheck = true;
			// sound
			Speaker.instance.Play(SoundTags.LB_FX_COMMON_CLOSE);
			tutorialTouch = false;
		}
	}

	/// Play Finger Anim
	public void PlayFingerAnim(FingerAnimState state) {
		// The finger is enabled even when _fingerAnimation is missing. Each direction plays its
		// clip and places and rotates the arrow, Holding hides the arrow, and any other state
		// stops the animation.
		if (!_arrowFinger.activeSelf) {
			_arrowFinger.SetActive(true);
		}

		if (_fingerAnimation) {
			switch (state) {
			case FingerAnimState.UpToDown:
				_fingerAnimation.Play("UptoDown");
				_arrowLocation.gameObject.SetActive(true);
				_arrowLocation.localRotation = Quaternion.Euler(new Vector3(0, 0, 180));
				_arrowLocation.localPosition = new Vector3(-135, 7, 0);
				break;
			case FingerAnimState.DownToUp:
				_fingerAnimation.Play("DownToUp");
				_arrowLocation.gameObject.SetActive(true);
				_arrowLocation.localRotation = Quaternion.Euler(new Vector3(0, 180, 0));
				_arrowLocation.localPosition = new Vector3(-135, 100, 0);
				break;
			case FingerAnimState.LeftDown:
				_fingerAnimation.Play("LeftDown");
				_arrowLocation.gameObject.SetActive(true);
				_arrowLocation.localRotation = Quaternion.Euler(new Vector3(0, 0, 125));
				_arrowLocation.localPosition = new Vector3(-114, 93, 0);
				break;
			case FingerAnimState.LeftUp:
				_fingerAnimation.Play("LeftUp");
				_arrowLocation.gameObject.SetActive(true);
				_arrowLocation.localRotation = Quaternion.Euler(new Vector3(0, 0, 60));
				_arrowLocation.localPosition = new Vector3(36, 130, 0);

				break;
			case FingerAnimState.RightUp:
				_fingerAnimation.Play("RightUp");
				_arrowLocation.gameObject.SetActive(true);
				_arrowLocation.localRotation = Quaternion.Euler(new Vector3(0, -180, 60));
				_arrowLocation.localPosition = new Vector3(-47, 130, 0);
				break;
			case FingerAnimState.RightDown:
				_fingerAnimation.Play("RightDown");
				_arrowLocation.gameObject.SetActive(true);
				_arrowLocation.localRotation = Quaternion.Euler(new Vector3(0, -180, 125));
				_arrowLocation.localPosition = new Vector3(107, 90, 0);
				break;
			case FingerAnimState.Holding:
				_fingerAnimation.Play("Holding");
				_arrowLocation.gameObject.SetActive(false);
				break;
			default:
				_fingerAnimation.Stop();
				break;
			}
		}
	}

	public void InitTutorialControl() {
		_brownCount = 0;
		_smallBase.gameObject.SetActive(true);
	}

	public void ResetY(float value) {
		// Running tweens are stopped first so they do not overwrite the new y.
		StopAnim();
		Vector3 temp = _smallBase.transform.localPosition;
		temp.y = value;
		_smallBase.transform.localPosition = temp;
	}

	public void ShowTutorial(float posY = -520) {
		// Stops tweens, hides a pending touch label, activates the panel, plays a sound after 0.4
		// seconds, and slides _smallBase from y -1000 to posY over 0.8 seconds.
		_posY = posY;
        ShowBrownNormal();

		StopAnim();
		if (_tutorialTouch) {
			touchScreenVisible(!_tutorialTouch);
		}
	
		gameObject.SetActive(true);

		// Invoked by name so CancelShowSound can cancel it before it fires.
		Invoke("PlayShowSound", 0.4f);
		Vector3 from = new Vector3(-10, -1000, 0);
		Vector3 to = new Vector3(-10, _posY, 0);
		float time = 0.8f;
		_showAnim = AnimatePosition.Do(_smallBase.gameObject, EZAnimation.ANIM_MODE.FromTo, from, to, EZAnimation.GetInterpolator(EZAnimation.EASING_TYPE.QuadraticInOut), time, 0, null, (anim)=>{
			_showTutorialComplete = true;
			if (_touchScreen) {
				touchScreenVisible(_tutorialTouch);
				_showAnim = null;
			}
		});
	}

	void PlayShowSound() {
        Speaker.instance.Play(SoundTags.LB_FX_COMMON_OK);
	}

	public void CancelShowSound() {
		CancelInvoke("PlayShowSound");
	}

	public void SetArrowObj(Vector2 pos, Vector2 offset, bool isMirror = false) {

		_arrowObj.SetActive(true);
		// The 2D sum becomes a world position with z 0; mirroring rotates the arrow 180 degrees
		// around z.
		_arrowObj.transform.position = pos + offset;
		if (isMirror) {
			_arrowObj.transform.rotation = Quaternion.Euler(0, 0, 180);
		} else {
			_arrowObj.transform.rotation = Quaternion.Euler(0, 0, 0);
		}
	}

	public void HideArrowObj() {
		_arrowObj.SetActive(false);
		_arrowObj.transform.rotation = Quaternion.Euler(0, 0, 0);
	}

	public void HideTutorial(EZAnimation.CompletionDelegate anim) {

		_showTutorialComplete = false;
		touchScreenVisible(false);
		SetTouchScreenPos(Vector2.zero);

		_arrowFinger.gameObject.SetActive(false);
		_arrowObj.SetActive(false);

		// With a delegate, slides from _posY to -1000 over 0.4 seconds and calls the delegate at
		// the end. With null, the panel snaps down and is deactivated at once.
		if (anim != null) {
			Vector3 from = new Vector3(-10, _posY, 0);
			Vector3 to = new Vector3(-10, -1000, 0);
			float time = 0.4f;
			_hideAnim = AnimatePosition.Do(_smallBase.gameObject, EZAnimation.ANIM_MODE.FromTo, from, to, EZAnimation.GetInterpolator(EZAnimation.EASING_TYPE.Linear), time, 0, null, anim);	
		} else {
			_smallBase.transform.localPosition = new Vector3(-10, -1000, 0);
			gameObject.SetActive(false);
			_hideAnim = null;
		}
	}

	public void HideTutorial(bool useAnim = true) {

		StopAnim();
		if (useAnim) {
			// The animated path deactivates the panel once the slide ends.
			HideTutorial((anim)=>{
				gameObject.SetActive(false);
				_hideAnim = null;
			});
		} else {
			HideTutorial(null);
		}
	}

	public void HideBase() {

		StopAnim();
		// Starts from a fixed -520 rather than _posY, and deactivates only _smallBase.
		Vector3 from = new Vector3(-10, -520, 0);
		Vector3 to = new Vector3(-10, -1000, 0);
		float time = 0.4f;
		_hideAnim = AnimatePosition.Do(_smallBase.gameObject, EZAnimation.ANIM_MODE.FromTo, from, to, EZAnimation.GetInterpolator(EZAnimation.EASING_TYPE.Linear), time, 0, null, (anim)=>{
			_smallBase.gameObject.SetActive(false);
		});	
	}

	public void DestroyHidePopup() {
		// Destroys the whole panel after the slide-out finishes.
		HideTutorial((anim)=> {
			Destroy(gameObject);
		});	
	}

	public void ImmediatelyHide() {
		Destroy(gameObject);
	}

	public void SetTouchScreenPos(Vector2 offset) {
		_touchScreen.transform.localPosition = touchScreenPos + offset;
	}

	public void SetSkipButtonPos(Vector3 offset) {
		_skipButton.transform.localPosition = offset;
	}

	void StopAnim() {
		if (_showAnim != null && _showAnim.running) {
			_showAnim.Stop();
		}
		if (_hideAnim != null && _hideAnim.running) {
			_hideAnim.Stop();
		}
	}

}
