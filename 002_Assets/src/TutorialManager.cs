/*
 * Keeps one persistent manager that records which tutorial steps the current user has already
 * seen, starts and advances steps through the TutorialControl added in Awake, and highlights scene
 * or UI objects by moving them onto highlight layers. Studied flags sit in an in-memory map and
 * are written to PlayerPrefs under keys made from the user number, "Tutorial_" and the step's
 * integer value. Highlighting saves each object's original layer so that CancelHighLight and
 * CancelAllHighLight can put it back. A tutorial can also take over a button's click handlers so
 * that a click first advances the step and then runs the saved handlers.
 */
using System;
using System.Collections.Generic;

using UnityEngine;

public class TutorialManager : MonoBehaviour
{
	/// <summary>
	/// The integer values become part of PlayerPrefs key names, so renumbering a member changes
	/// which saved progress it reads.
	/// </summary>
	public enum TutorialStep
	{
		None = 0,
		Outside_1 = 800,
		Outside_1_nextlevel = 801,
		Outside_2 = 802,
		Outside_2_nextlevel = 803,
		Outside_3 = 804,
		Outside_4 = 805,
		Outside_6 = 807,
		Outside_7 = 808,
		Outside_8 = 809,
		Outside_9 = 810,
		Outside_10 = 811,
		Outside_11 = 812,
		Outside_12 = 813,
		Outside_16 = 817,
		Outside_17 = 818,
        Outside_18 = 819,
        Outside_19 = 820,
        Outside_20 = 821,
        Outside_21 = 822,
		Outside_StartLevel = 50000,
	}

	public static Vector2 Tutorial_805_BaseHold = new Vector2 (5, 3);

	public Camera uiCamera;
	public Camera highLightCamera;
	public Camera battleHighLightCamera;

	private static TutorialManager _instance;

	public const string PanelPath = "UI_Popup/Camera_UI/UIControl/Anchor/";
	[SerializeField]
	private Animator mask;

	const string Prefix = "Tutorial_";
	/// <summary>
	/// Maps a step to whether it has been studied; StartTutorial and AddTutorialStep set entries to
	/// true.
	/// </summary>
	Dictionary<TutorialStep, bool> map;

	/// <summary>
	/// Each entry pairs x, a StageControl tutorialIndex, with y, a control.tutorialStep;
	/// HighLightBaseHold skips matching pairs while no outside step is current.
	/// </summary>
	public Vector2[] exceptSteps;

	/// <summary>
	/// Creates a persistent GameObject on first access when none exists; AddComponent runs Awake,
	/// which sets _instance to the same component.
	/// </summary>
	public static TutorialManager instance
	{
		get
		{
			if (_instance == null)
			{
				var go = new GameObject("TutorialManager");
				DontDestroyOnLoad(go);
				_instance = go.AddComponent<TutorialManager>();
			}
			return _instance;
		}
	}

	public TutorialControl control { get; private set; }

	public TutorialStep currStep { get; private set; }

	/// <summary>
	/// Targets highlighted through HighLightBaseHold with a BaseHold; CancelAllHighLight switches
	/// these off through the BaseHold instead of calling CancelHighLight.
	/// </summary>
	Dictionary<GameObject, BaseHold> baseHoldMap;
	/// <summary>
	/// Original layer of every highlighted object; an object counts as highlighted exactly while it
	/// has an entry here.
	/// </summary>
	Dictionary<GameObject, int> layers;
	/// <summary>
	/// Objects that HightLightOutsideObj gave a new UIPanel, so CancelHighLight removes only panels
	/// this class added.
	/// </summary>
	List<GameObject> uiPanels;

	/// <summary>
	/// Builds the map from keys without the user number prefix, and None is skipped so it never
	/// counts as studied; InitTutorialStep later reloads the map with per-user keys.
	/// </summary>
	void Awake()
	{
		_instance = this;
		DontDestroyOnLoad(gameObject);
		control = gameObject.AddComponent<TutorialControl>();
		map = new Dictionary<TutorialStep, bool>();
		layers = new Dictionary<GameObject, int>();
		uiPanels = new List<GameObject>();
		baseHoldMap = new Dictionary<GameObject, BaseHold>();
		currStep = TutorialStep.None;
		// Only defined members are loaded, so LevelStart keys such as 50800 are not in the map
		// after a restart; StartTutorial's direct PlayerPrefs lookup covers that case.
		var keys = (TutorialStep[])System.Enum.GetValues(typeof(TutorialStep));
		foreach (var key in keys)
		{
			if (key == TutorialStep.None) continue;
			var pref = $"{Prefix}{(int)key}";
			// A missing key reads as not studied, and only a stored value of 1 counts as studied.
			bool studyed = PlayerPrefs.HasKey (pref) ? PlayerPrefs.GetInt (pref) == 1 : false;
			map.Add(key, studyed);
		}
	}

	/// <summary>
	/// Clears the map and reloads it with per-user keys; for example, user number 123 and Outside_1
	/// give the key "123Tutorial_800". LPCommon.instance.user must already be set.
	/// </summary>
	public void InitTutorialStep() 
	{
		if (map == null)
		{
			map = new Dictionary<TutorialStep, bool>();
		} else
		{
			map.Clear();
		}
		var keys = (TutorialStep[])System.Enum.GetValues(typeof(TutorialStep));
		foreach (var key in keys)
		{
			if (key == TutorialStep.None) continue;
			string userNumber = LPCommon.instance.user._number.ToString();
			var str = userNumber + $"{Prefix}{(int)key}";
			bool studyed = PlayerPrefs.HasKey (str) ? PlayerPrefs.GetInt (str) == 1 : false;
			map.Add (key, studyed);
		}
	}

	/// <summary>
	/// Deletes the per-user key of every enum member except None, plus "Open_Pop15". The in-memory
	/// map is left unchanged, so IsStudyed keeps returning the old values until InitTutorialStep
	/// runs again.
	/// </summary>
	public static void ClearAllInEditor()
	{
		var keys = (TutorialStep[])System.Enum.GetValues(typeof(TutorialStep));
		foreach (var key in keys)
		{
			if (key == TutorialStep.None) continue;
			string userNumber = LPCommon.instance.user._number.ToString();
			var str = userNumber + $"{Prefix}{(int)key}";
			if (PlayerPrefs.HasKey(str))
			{
				PlayerPrefs.DeleteKey(str);
			}
		}
		if(PlayerPrefs.HasKey ("Open_Pop15"))
		{
			PlayerPrefs.DeleteKey ("Open_Pop15");
		}
	}

	void OnDestroy()
	{
		// Clearing the static reference lets the instance getter build a fresh manager on its next
		// access.
		_instance = null;
		map = null;
		layers = null;
		control = null;
		baseHoldMap = null;
		currStep = TutorialStep.None;
	}

	/// <param name="ignoreLevelLimit"> 有些时候关卡没有打到刚好这一关(意外触发这一关)不再提示</param>
	public bool StartTutorial(TutorialStep step, bool ignoreLevelLimit = false, TutorialControl.TutorialType type = TutorialControl.TutorialType.None)
	{
		// Returns false for None or for a step that was already studied. For the LevelStart type,
		// the check uses the offset key instead: Outside_2 (802) becomes 50802, looked up in the
		// map and in PlayerPrefs. Otherwise the method ends any running tutorial, hands the step
		// to CheckTutorial, and then saves it as studied. A step therefore counts as studied as
		// soon as it starts, even if it is later skipped.
		if (step == TutorialStep.None)
			return false;
		if (type == TutorialControl.TutorialType.LevelStart)
		{
			if(IsStudyed(step+50000) || PlayerPrefs.GetInt(LPCommon.instance.user._number.ToString() + $"{Prefix}{(int)(step+50000)}") == 1)
				return false;
		}
		else
		{
			if (IsStudyed (step))
				return false;
		}
		if (control.isOngoing)
		{
			control.GameTutorialEnd(false, true);
		}

		currStep = step;
		// The sub-step counter is reset before CheckTutorial reads the new current step.
		control.tutorialStep = 0;
		control.CheckTutorial((int)currStep, ignoreLevelLimit, type);
		// LevelStart runs are stored under step+50000, so they are tracked separately from a
		// normal run of the same step.
		var value = (type == TutorialControl.TutorialType.LevelStart) ? step+50000 : step;

		if (map.ContainsKey(value))
		{
			map[value] = true;
		}
		else
		{
			map.Add(value, true);
		}
		string userNumber = LPCommon.instance.user._number.ToString();
		var str = userNumber + $"{Prefix}{(int)value}";
		PlayerPrefs.SetInt(str, 1);
		return true;
	}

	/// <param name="ignoreLevelLimit"> 有些时候关卡没有打到刚好这一关(意外触发这一关)不再提示</param>
	public bool NextStep(TutorialStep step, bool ignoreLevelLimit = false)
	{
		// Advances only when the given step is the current one, so a call meant for an older step
		// does nothing.
		if (currStep == TutorialStep.None)
			return false;
		if (currStep != step) 
			return false;
		control.CheckTutorial((int)currStep, ignoreLevelLimit);
		return true;
	}

	/// <summary>
	/// Performs the same test as IsSomeStep.
	/// </summary>
	public bool checkstep(TutorialStep step)
	{
		if (currStep == TutorialStep.None)
			return false;
		if (currStep != step)
			return false;
		return true;
	}

	/// <summary>
	/// Advances whatever step is current, and returns false while none is set.
	/// </summary>
	public bool NextStep(bool ignoreLevelLimit = false)
	{
		return NextStep(currStep, ignoreLevelLimit);
	}

	/// <summary>
	/// Steps missing from the map, such as offset keys not started in this session, read as not
	/// studied.
	/// </summary>
	public bool IsStudyed(TutorialStep step)
	{
		if (map.ContainsKey(step))
		{
			return map[step];
		}
		return false;
	}

	/// <summary>
	/// Marks a step as studied in memory only; unlike StartTutorial, it writes nothing to
	/// PlayerPrefs.
	/// </summary>
	public void AddTutorialStep(TutorialStep step)
	{
		if (map.ContainsKey(step))
		{
			map[step] = true;
		}
		else
		{
			map.Add(step, true);
		}
	}

	public void TutorialMaskShow()
	{
		if (mask)
		{
			// The activeSelf guard stops repeated calls from restarting the fade animation.
			if (mask.gameObject.activeSelf) return;
			mask.gameObject.SetActive(true);
			mask.Play("tutorialTransparency");
		}
	}

	public void TutorialMaskHide()
	{
		if (mask)
		{
			mask.gameObject.SetActive(false);
		}
	}

	//HighLight start////////////////////////////////////////////

	/// <summary>
	/// battle中某个对象layer改动，提示使用
	/// </summary>
	/// <param name="target"></param>
	public void HighLightBaseHold(GameObject target, BaseHold baseHold = null)
	{
		Debug.Log ("HighLightBaseHold " + isOnGoing);
		// Acts only while a tutorial is running. For stage tutorials (currStep None), an
		// exceptSteps entry matching the stage index and sub-step suppresses the highlight: entry
		// (3,2) skips it at stage tutorial 3, sub-step 2. Outside_4 never highlights here.
		if(isOnGoing)
		{
			if(currStep == TutorialStep.None)
			{
				if(StageControl.instance && StageControl.instance.tutorialIndex != -1)
				{
					if(exceptSteps != null)
					{
						for(int i = 0; i < exceptSteps.Length; ++i)
						{
							if(exceptSteps[i].x == StageControl.instance.tutorialIndex && exceptSteps[i].y == control.tutorialStep)
							{
								return;
							}
						}
					}
				}
			}
			else
			{
				if(currStep == TutorialStep.Outside_4)
				{
					return;
				} 
			}
			HighLight(target);

			if (baseHold != null)
			{
				// The BaseHold is recorded only the first time, and CancelAllHighLight later uses
				// it to switch the highlight off.
				if (!baseHoldMap.ContainsKey(target))
				{
					baseHoldMap.Add(target, baseHold);
				}
			}
		}
	}
	/// <summary>
	/// battle中某个对象layer改动，提示使用
	/// </summary>
	/// <param name="target"></param>
	public void HighLight(GameObject target)
	{
		// The layer changes only when the target is newly recorded, so the saved layer is always
		// the one it had before highlighting.
		if (PushInLayerMap(target))
		{
			LPUtilities.ChangeLayer(target, LayerManager.instance.BattleHighLightLayer);
		}
	}

	/// <summary>
	/// Returns true only for a non-null target not yet recorded; callers change layers only in that
	/// case.
	/// </summary>
	public bool PushInLayerMap(GameObject target)
	{
		if (target == null)
		{
			return false;
		}
		if (layers.ContainsKey(target))
		{
			return false;
		}
		layers.Add(target, target.layer);
		return true;
	}

	/// <summary>
	/// outside游戏界面中对象layer改动，提示使用
	/// </summary>
	/// <param name="target"></param>
	public void HightLightOutsideObj(GameObject target, int depth = 0)
	{
		// The object stays inactive while a missing UIPanel is added with the given depth and its
		// layer is switched, then it is re-enabled. Only objects that received a new panel are
		// listed in uiPanels.
		if (PushInLayerMap(target))
		{
			target.SetActive(false);
			UIPanel panel = target.GetComponent<UIPanel>();
			if (panel == null)
			{
				panel = target.AddComponent<UIPanel>();
				panel.depth = depth;
				if (uiPanels.IndexOf(target) == -1)
				{
					uiPanels.Add(target);
				}
			}
			LPUtilities.ChangeLayer(target, LayerManager.instance.OutsideHighLightLayer);
			target.SetActive(true);
		}
	}
	
	public void HightLightOutsideObj(GameObject[] targets)
	{
		// Each target's depth is its index, so three targets get depths 0, 1 and 2.
		int len = targets.Length;
		for (int i = 0; i < len; i++)
		{
			HightLightOutsideObj(targets[i], i);
		}
	}

	/// <summary>
	/// 取消layer改动
	/// </summary>
	/// <param name="target"></param>
	public void CancelHighLight(GameObject target)
	{
		Logger.Log ("CancelHighLight start1");
		// A destroyed or null target returns at once and keeps its layers entry. Otherwise the
		// saved layer is restored and the entry removed; if the layer already equals the saved
		// one, an error is logged instead, but the entry is still removed.
		if (MUtilUnity.IsNullOrDestroyed(target))
		{
			return;
		}
		if (layers.ContainsKey(target))
		{
			Logger.Log ("CancelHighLight start2");
			bool isDestroyed = MUtilUnity.IsNullOrDestroyed(target);
			if (!isDestroyed && target.layer != layers[target])
			{
				Logger.Log ("CancelHighLight start3 change layer");
				Logger.Log ("CancelHighLight  layer----------" + layers [target]);
				LPUtilities.ChangeLayer(target, layers[target]);
			}
			else
			{
				Logger.LogError("CancelHighLight error"); 
			}
			layers.Remove(target);
			if (uiPanels.IndexOf(target) != -1)
			{
				// Removes the UIPanel and Rigidbody on objects listed in uiPanels.
				if (!isDestroyed)
				{
					Destroy(target.GetComponent<UIPanel>());
					Destroy(target.GetComponent<Rigidbody>());
				}
				// remove from tutorial list
				uiPanels.Remove(target);
			}
		}
	}

	/// <summary>
	/// 取消所有layer改动
	/// </summary>
	public void CancelAllHighLight()
	{
		// The keys are copied because CancelHighLight removes entries from layers during the loop.
		// Destroyed keys are skipped.
		var keys = new List<GameObject>(layers.Keys);
		for (int i = keys.Count - 1; i >= 0; i--)
		{
			if (MUtilUnity.IsNullOrDestroyed(keys[i]))
			{
				continue;
			}
			if (baseHoldMap.ContainsKey(keys[i]))
			{
				baseHoldMap[keys[i]].TutorialHighLight(false);
                baseHoldMap.Remove(keys[i]);
			}
			else
			{
				CancelHighLight(keys[i]);
			}
		}

		// Also clears the control's jewel highlight.
		control.removeHighLightJewel ();
	}


	public void NextStepByClickLevel(int level)
	{
		// Maps the clicked level to its start-panel step and advances it only if that step is
		// current.
		ExcuteNextStep(GetStartPanelStep(level), level);
	}

	void ExcuteNextStep(TutorialStep step, int level)
	{
		if(step != TutorialStep.None)
		{
			NextStep(step);
		}
		else
		{
			Logger.Log("没有找到Level = " + level + " 的引导！");
		}
	}

	/// <summary>
	/// Level 1 maps to Outside_1, 2 to Outside_2, 17 to Outside_6 and 4 to Outside_7; every other
	/// level maps to None.
	/// </summary>
	public TutorialStep GetStartPanelStep(int level)
	{		
		TutorialStep step = TutorialStep.None;
		switch(level)
		{
		case 1:
			step = TutorialStep.Outside_1;
			break;
		case 2:
			step = TutorialStep.Outside_2;
			break;
		case 17:
			step = TutorialStep.Outside_6;
			break;
		case 4:
			step = TutorialStep.Outside_7;
			break;
		}
		return step;
	}

	public void NextStepByClickPlay(int level)
	{
		NextStepByClickLevel(level);
	}
	
	/// <summary>
	/// Level 1 only advances a step that is already running. Levels 2 and 17 start their mapped
	/// step. Level 4 starts Outside_8, while Outside_7 is the step that NextStepByClickLevel(4)
	/// advances.
	/// </summary>
	public void TutorialByOpenStartPanel(int level)
	{
		if(level == 1)
		{
			NextStepByClickLevel(level);
		}
		else if(level == 2 || level == 17 || level == 4)
		{
			if(level == 4)
			{
				StartTutorial(TutorialStep.Outside_8);

			}
			else
			{
				StartTutorial(GetStartPanelStep(level));

			}
		}
	}

	/// <summary>
	/// 当前关卡过关，在结束界面 -- 点击下个关卡按钮
	/// </summary>
	/// <param name="level">下个关卡index</param>
	public void NextStepByClickNextLevel(int level)
	{
		ExcuteNextStep(GetResultPanelStep(level), level);
	}

	public void StartTutorialByOpenResultPanel(int level)
	{
		StartTutorial(GetResultPanelStep(level));
	}

	TutorialStep GetResultPanelStep(int level)
	{
		TutorialStep step = TutorialStep.None;
		return step;
	}
	
	/// <summary>
	/// Drops the current step, restores highlights and hides the mask; studied flags stay as they
	/// are.
	/// </summary>
	public void Clear()
	{
		currStep = TutorialStep.None;
		CancelAllHighLight();
		TutorialMaskHide();
	}

	/// <summary>
	/// Projects the target through the highlight camera to screen space, then back through
	/// uiCamera; the screen-space z from the first camera is reused as depth.
	/// </summary>
	public Vector2 TransPos(GameObject target, bool inBattle = false)
	{
		var camera = inBattle ? battleHighLightCamera : highLightCamera;
		var temPos = camera.WorldToScreenPoint(target.transform.position);
		return uiCamera.ScreenToWorldPoint(temPos);
	}

	/// <summary>
	/// Adds a check of control's sub-step to the IsSomeStep test.
	/// </summary>
	public bool IsSomeStepIndex(TutorialStep step, int index)
	{
		if (currStep == TutorialStep.None)
			return false;
		if (currStep != step)
			return false;
		if (control.tutorialStep != index)
			return false;
		return true;
	}

	public bool IsSomeStep(TutorialStep step)
	{
		if (currStep == TutorialStep.None)
			return false;
		if (currStep != step)
			return false;
		return true;
	}

	public bool isOnGoing
	{
		get
		{
			// Because && binds tighter than ||, this reads ((stage tutorial set) || currStep !=
			// None) && control.isOngoing, so control.isOngoing is required in both cases.
			return (StageControl.instance && StageControl.instance.tutorialIndex != -1 || currStep != TutorialManager.TutorialStep.None) && control.isOngoing;
		}
	}

	/// <summary>
	/// Holds the button intercepted by getButtonForTutorial and its saved click lists until
	/// TutorialButtonClick restores them.
	/// </summary>
	public UIButton _tutorialButton;
	public List<EventDelegate> _tutorialCallback;
	public List<EventDelegate> _tutorialButtonDelegate;

	/// <summary>
	/// When true, TutorialButtonClick restores the saved handlers without running them.
	/// </summary>
	public bool _isJump;
    
	public void TutorialButtonClick()
	{
		// Advances the current step. Each saved list is then run unless _isJump is set, with
		// UIEventTrigger.current or UIButton.current pointing at the button during the run, and
		// put back so later clicks reach the original handlers directly.
		NextStep(false);
		UIEventTrigger eventTrigger = _tutorialButton.GetComponent<UIEventTrigger>();
		
		if(_tutorialCallback != null)
		{
			UIEventTrigger.current = eventTrigger;
			if(!_isJump)
				EventDelegate.Execute(_tutorialCallback);
			eventTrigger.onClick = _tutorialCallback;
			UIEventTrigger.current = null; 
			_tutorialCallback = null;
		}
        
		// If the button is disabled, its saved delegates stay stored and onClick still calls
		// TutorialButtonClick.
		if(_tutorialButtonDelegate != null && _tutorialButton.isEnabled)
		{
			UIButton.current = _tutorialButton;
			if(!_isJump)
				EventDelegate.Execute(_tutorialButtonDelegate); 
			UIButton.current = null;

			_tutorialButton.onClick = _tutorialButtonDelegate;
			_tutorialButtonDelegate = null;
		}
		_isJump = false;
	}
	
	/// <summary>
	/// Finds the button by scene path and replaces the click lists on its UIEventTrigger, and on
	/// the UIButton when that list is not empty, with a single call to TutorialButtonClick, saving
	/// the originals. Does nothing if no UIButton is found.
	/// </summary>
	public void getButtonForTutorial(string path, bool isJump)
	{
        _isJump = isJump;
        _tutorialButton = GameObject.Find(path)?.GetComponent<UIButton>();
		if (_tutorialButton == null) return;
		GameObject go = GameObject.Find (path);

		UIEventTrigger eventTrigger = _tutorialButton.GetComponent<UIEventTrigger>();
		if (eventTrigger != null)
		{
			_tutorialCallback = eventTrigger.onClick;
			List<EventDelegate> btnClick = new List<EventDelegate>();
			btnClick.Add(new EventDelegate(this, "TutorialButtonClick"));
			eventTrigger.onClick = btnClick;
		}

		if(_tutorialButton.onClick.Count > 0)
		{
			_tutorialButtonDelegate = _tutorialButton.onClick;
			List<EventDelegate> btnDelegate = new List<EventDelegate>();
			btnDelegate.Add(new EventDelegate(this, "TutorialButtonClick"));
			_tutorialButton.onClick = btnDelegate;
		}
	}

}
