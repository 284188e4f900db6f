/*
 * Runs the game's step-by-step tutorials: each call to CheckTutorial plays one step of the
 * tutorial whose number it is given, then advances tutorialStep so the next call plays the
 * following step. Tutorials 800 to 822 are scripted in their own PlayTutorial methods. Other
 * numbers are played from step tables that LoadTutorialData parses from the downloaded
 * TutorialData XML, picked by the Stage or LevelStart type. Every step drives a Tutorial_0_Control
 * overlay and TutorialManager's mask and highlights, and board steps can limit which jewels may be
 * picked and queue fixed jewel colours per column. GameTutorialEnd clears all of that state,
 * restores stage input and the pause button, and sets tutorialStep back to -1.
 */
using System.Collections;
using System.Collections.Generic;
using System.Xml;
using UnityEngine;

public class TutorialControl : MonoBehaviour
{
    /// <summary>
    /// Chooses how a tutorial number without its own scripted method is played. Stage reads the XML
    /// stage step tables and LevelStart reads the MissionStart tables. With None or OutSide, the
    /// default branch of CheckTutorial plays nothing. Only Stage tutorials are recorded as studied
    /// by GameTutorialEnd.
    /// </summary>
    public enum TutorialType
    {
        None = -1,
        Stage = 0,
        LevelStart = 1,
        OutSide = 2,
    }

    /// <summary>
    /// Static, so one stage set through NewStage is shared by every instance. The highlight, arrow
    /// and board methods index its baseholds, and GetManualCategory reads its maxCategory, so
    /// NewStage must have run before any board tutorial step.
    /// </summary>
    private static Stage _stage = null;
    /// <summary>
    /// The overlay built at case 0 of a scripted tutorial or at step 1 of a table tutorial. Later
    /// steps read it without checking it, so they depend on the first step having run.
    /// GameTutorialEnd hides it and sets this field back to null.
    /// </summary>
    private Tutorial_0_Control _tutorial0Control = null;

    /// <summary>
    /// One-based step counter for the XML-driven tutorials, kept apart from tutorialStep.
    /// PlayTutorialStageMain and PlayTutorialLevelStartMain look up the table entry whose iStep
    /// equals it and then increment it. GameTutorialEnd resets it to 1.
    /// </summary>
    public int step = 1;
    /// <summary>
    /// Set when a stage table step asks for a two-jewel swap. The next PlayTutorialStageMain call
    /// only hides the mask and overlay through swapWait and clears this flag, without reading a
    /// table entry or advancing step.
    /// </summary>
    public bool swapState = false;
    /// <summary>
    /// Vertical offset last given to the overlay by a table step. A later step with the same value
    /// calls ShowTutorial again, while a different value goes through ResetY. GameTutorialEnd
    /// resets it to 0.
    /// </summary>
    public float offsetY = 0.0f;

    /// <summary>
    /// Stage step tables grouped by stage ID and filled by LoadTutorialData. CheckTutorial loads
    /// the XML only while this list is empty, so the file is parsed once and reused for later
    /// tutorials.
    /// </summary>
    public List<TutorialStepInfos> _tutorialStepInfoLists = new List<TutorialStepInfos>();
    /// <summary>
    /// Highlight sets from the XML, matched by iID against a stage step's iHighLightJewel_ID.
    /// </summary>
    public List<TutorialHighLightJewelInfo> _tutorialHighJewels = new List<TutorialHighLightJewelInfo>();
    /// <summary>
    /// Per-column jewel queues from the XML, matched by iID against a stage step's iJewelStack_ID.
    /// </summary>
    public List<TutorialJewelStackInfo> _tutorialJewelStacks = new List<TutorialJewelStackInfo>();

    /// <summary>
    /// Searched by AddJewelData with string keys such as "0_1" and "12_3". No code in this class
    /// adds to it. As a public list of a serializable struct, Unity can fill it from the
    /// component's saved inspector data.
    /// </summary>
    public List<TutorialData> _tutorialLists = new List<TutorialData>();

    /// <summary>
    /// Zero-based index that the scripted methods switch on. A value of -1 means no tutorial is
    /// running, as isOngoing reports. CheckTutorial increments it after each step that did not end
    /// the tutorial, so the scripted methods only reach their case 0 if it is 0 on the first call.
    /// </summary>
    public int _tutorialStep = -1;
    /// <summary>
    /// Number of the active tutorial. CheckTutorial stores it, the table methods match it against
    /// stage and level IDs, and GameTutorialEnd records it as studied when the type is Stage.
    /// </summary>
    private int _tutorialNumber = -1;
    /// <summary>
    /// Kept across calls. CheckTutorial overwrites it only when a type other than None is passed,
    /// so later steps can pass None and still reach the same table method.
    /// </summary>
    public TutorialType _tutorialType = TutorialType.None;

    /// <summary>
    /// Every path through CheckTutorial leaves this false; nothing in this class sets it to true.
    /// </summary>
    public bool tutorialCheck = false;
    /// <summary>
    /// Set by GameTutorialEnd and cleared at the start of CheckTutorial's main path. CheckTutorial
    /// uses it to tell whether the step it just played ended the tutorial, so it can skip the step
    /// increment and fire callback.
    /// </summary>
    private bool isEnd = false;

    /// <summary>
    /// Fired and then cleared only by the CheckTutorial call whose step ends the tutorial. When
    /// GameTutorialEnd is called directly from outside CheckTutorial, the callback stays in place.
    /// </summary>
    public System.Action callback;

    /// <summary>
    /// Exposed read-only as makeJewelManual. It is set true when a step loads a jewel stack into
    /// the column queues. The closing steps of several scripted tutorials and GameTutorialEnd set
    /// it false.
    /// </summary>
    bool _makeJewelManual = false;


    /// <summary>
    /// One queue of jewel categories per basehold column, indexed by the column number from 0 to 8.
    /// The slots stay null until InitManualJewelStack creates them, so pushing or reading a queue
    /// before that call throws NullReferenceException.
    /// </summary>
    private Queue<Category>[] _manualJewelStack = new Queue<Category>[9];

    /// <summary>
    /// Baseholds that carry an arrow decoration. RemoveHighLightArrow takes the decorations off and
    /// empties this list.
    /// </summary>
    private List<Vector2> _highLightArrowlList = new List<Vector2>();
    /// <summary>
    /// Board cells whose tutorial highlight is on, stored as (x, y). removeHighLightJewel turns
    /// each one off and then empties the list, so each new step starts from an unlit board.
    /// </summary>
    private List<Vector2> _highLightJewelList = new List<Vector2>();

    /// <summary>
    /// Cells the player may pick while _pickCheck is true. They are stored as Vector2 so that
    /// CheckPickJewel can compare them with a jewel's integer x and y converted to float.
    /// </summary>
    private List<Vector2> _pickJewelList = new List<Vector2>();
    /// <summary>
    /// When false, CheckPickJewel allows every jewel. When true, it allows only the cells in
    /// _pickJewelList, and with an empty list it allows none.
    /// </summary>
    private bool _pickCheck = false;

    /// <summary>
    /// Stays -1 until the StageInputEnable setter runs, which sets it to 1 whatever value is
    /// assigned. GameTutorialEnd re-enables stage input only when it sees 1, then sets this back to
    /// -1.
    /// </summary>
    private int _stageInputEnable = -1;

    /// <summary>
    /// Level-start step tables grouped by level ID, filled by LoadLevelStartTutorialData from the
    /// same XML document.
    /// </summary>
    private List<LevelStartTutorialDatas> _TutorialLevelStartInfoList = new List<LevelStartTutorialDatas>();

    /// <summary>
    /// Optional action that GameTutorialEnd runs through ExcuteExtandOperate; it is cleared after
    /// it runs.
    /// </summary>
    private System.Action extandOperate;



    /// <summary>
    /// One-call tutorial: it lifts the pick restriction and ends at once with an immediate hide.
    /// </summary>
    void PlayTutorial809()
    {
        Logger.Log("PlayTutorial809  step: " + tutorialStep);
        _pickCheck = false;

        GameTutorialEnd(true);
    }

    /// <summary>
    /// Switches on the parity of the step. Even steps show the daily-task hint if a reward can be
    /// received, and odd steps end. If no reward is ready, the even step ends immediately, so a
    /// first call at step 0 goes straight to GameTutorialEnd. Unlike the other scripted tutorials,
    /// it builds the overlay only when none is held.
    /// </summary>
    void PlayTutorial810()
    {
        Logger.Log("PlayTutorial810  step: " + tutorialStep);
        _pickCheck = false;

        switch (tutorialStep % 2)
        {
            case 0:

                if (PopupManager.instance.GetPopup<DayTaskPop>().IsRewardCanReceive())
                {
                    // After GameTutorialEnd the field is null, so a new run builds a fresh
                    // overlay, while a second even step within the same run reuses this one.
                    if (_tutorial0Control == null)
                    {
                        GameObject RPrefab = Resources.Load("Prefabs/Stage/Tutorial/Tutorial_0_Control") as GameObject;
                        GameObject RObjc = Instantiate(RPrefab) as GameObject;

                        RObjc.name = "Tutorial_0_Control";
                        RObjc.transform.parent = Tutorial_Root.instance.anchor;
                        RObjc.transform.localPosition = new Vector3(0, 0, -50.0f);
                        RObjc.transform.localScale = Vector3.one;

                        _tutorial0Control = RObjc.GetComponent<Tutorial_0_Control>();
                        _tutorial0Control.InitTutorialControl();
                        _tutorial0Control.gameObject.SetActive(false);
                    }

                    TutorialManager.instance.TutorialMaskShow();
       
                    _tutorial0Control.ShowTutorial(-100.0f);
                    _tutorial0Control.CancelShowSound();
                    _tutorial0Control.tutorialTouch = false;

                    _tutorial0Control._arrowFinger.gameObject.SetActive(false);

                    // The popup's first get button is lit above the mask. TransPos converts its
                    // position into the overlay's space so the arrow can point at it, offset by
                    // (0.05, 0.230).
                    GameObject itemObject = PopupManager.instance.GetPopup<DayTaskPop>().GetFirstGetButton();
                    TutorialManager.instance.HightLightOutsideObj(itemObject);

                    _tutorial0Control._tutorialDesc.text = Localization.Get("lb_tutorial_810_0");
                    _tutorial0Control.SetArrowObj(TutorialManager.instance.TransPos(itemObject, false), new Vector2(0.05f, 0.230f), false);
                }
                else
                {
                    GameTutorialEnd(false);
                }
                break;
            case 1:

                GameTutorialEnd(false);
                break;
        }
    }

    /// <summary>
    /// Two steps: step 0 builds the overlay and shows text only, with no arrow and no highlight;
    /// step 1 ends the tutorial.
    /// </summary>
    void PlayTutorial811()
    {
        Logger.Log("PlayTutorial811  step: " + tutorialStep);


        switch (tutorialStep)
        {
            case 0:
                GameObject RPrefab = Resources.Load("Prefabs/Stage/Tutorial/Tutorial_0_Control") as GameObject;
                GameObject RObjc = Instantiate(RPrefab) as GameObject;

                RObjc.name = "Tutorial_0_Control";
                RObjc.transform.parent = Tutorial_Root.instance.anchor;
                RObjc.transform.localPosition = new Vector3(0, 0, -50.0f);
                RObjc.transform.localScale = Vector3.one;

                _tutorial0Control = RObjc.GetComponent<Tutorial_0_Control>();
                _tutorial0Control.InitTutorialControl();
                _tutorial0Control.gameObject.SetActive(false);
                
                TutorialManager.instance.TutorialMaskShow();
                
                _tutorial0Control.ShowTutorial(-520.0f);
                _tutorial0Control.CancelShowSound();
                _tutorial0Control.tutorialTouch = true;
                
                _tutorial0Control._arrowFinger.gameObject.SetActive(false);

                _tutorial0Control._tutorialDesc.text = Localization.Get("tt_811_0");
                break;
            case 1:
                GameTutorialEnd(false);
                break;
        }
    }

    /// <summary>
    /// Four steps over two screens. Step 0 points at the heart button in the top panel. Step 1
    /// cancels the highlight and hides the mask and overlay. Step 2 shows the overlay again over
    /// the shop popup's item button. Step 3 clears ignoreLevelLimit and ends.
    /// </summary>
    void PlayTutorial812()
    {
        Logger.Log("PlayTutorial812  step: " + tutorialStep);

        GameObject target = null;

        switch (tutorialStep)
        {
            case 0:
                GameObject RPrefab = Resources.Load("Prefabs/Stage/Tutorial/Tutorial_0_Control") as GameObject;
                GameObject RObjc = Instantiate(RPrefab) as GameObject;

                RObjc.name = "Tutorial_0_Control";
                RObjc.transform.parent = Tutorial_Root.instance.anchor;
                RObjc.transform.localPosition = new Vector3(0, 0, -50.0f);
                RObjc.transform.localScale = Vector3.one;
                
                _tutorial0Control = RObjc.GetComponent<Tutorial_0_Control>();
                _tutorial0Control.InitTutorialControl();
                _tutorial0Control.gameObject.SetActive(false);
                
                TutorialManager.instance.TutorialMaskShow();
                
                _tutorial0Control.ShowTutorial(-520.0f);
                _tutorial0Control.CancelShowSound();
                _tutorial0Control.tutorialTouch = false;
                
                _tutorial0Control._arrowFinger.gameObject.SetActive(false);
                _tutorial0Control._tutorialDesc.text = Localization.Get("tt_812_1");
                
                // GameObject.Find with a full hierarchy path returns only an active object at
                // exactly that path. If the Heart object is missing or inactive, target is null
                // when it is passed on to the highlight and position calls.
                target = GameObject.Find("UI_Popup/Camera_UI/UIControl/Anchor/Top_Panel/Heart");
                TutorialManager.instance.HightLightOutsideObj(target);
                _tutorial0Control.SetArrowObj(TutorialManager.instance.TransPos(target, false), new Vector2(0.0f, -0.163f), true);
                break;
            case 1:
                TutorialManager.instance.CancelAllHighLight();
                TutorialManager.instance.TutorialMaskHide();
                _tutorial0Control.HideTutorial(true);
                break;
            case 2:
                TutorialManager.instance.TutorialMaskShow();
                
                // Step 2 reuses the overlay built at step 0 and moves it to offset -250 for the
                // shop popup.
                _tutorial0Control.ShowTutorial(-250.0f);
                _tutorial0Control.CancelShowSound();
                _tutorial0Control.tutorialTouch = true;
                
                _tutorial0Control._tutorialDesc.text = Localization.Get("tt_812_3");
                
                target = GameObject.Find("UI_Popup/Camera_UI/UIControl/Anchor/ShopPopup/Popup/BlockPanel/Item_Button");
                TutorialManager.instance.HightLightOutsideObj(target);
                _tutorial0Control.SetArrowObj(TutorialManager.instance.TransPos(target, false), new Vector2(0.0f, 0.163f), false);
                break;
            case 3:
                _tutorial0Control.ignoreLevelLimit = false;
                GameTutorialEnd(false);
                break;
        }
    }

    /// <summary>
    /// Four steps: step 0 points at the OK button of the common dialog, step 1 hides everything,
    /// step 2 points at the message button in the bottom panel, and step 3 ends.
    /// </summary>
    void PlayTutorial813()
    {
        Logger.Log("PlayTutorial813  step: " + tutorialStep);

        GameObject target = null;

        switch (tutorialStep)
        {
            case 0:
                GameObject RPrefab = Resources.Load("Prefabs/Stage/Tutorial/Tutorial_0_Control") as GameObject;
                GameObject RObjc = Instantiate(RPrefab) as GameObject;

                RObjc.name = "Tutorial_0_Control";
                RObjc.transform.parent = Tutorial_Root.instance.anchor;
                RObjc.transform.localPosition = new Vector3(0, 0, -50.0f);
                RObjc.transform.localScale = Vector3.one;

                _tutorial0Control = RObjc.GetComponent<Tutorial_0_Control>();
                _tutorial0Control.InitTutorialControl();
                _tutorial0Control.gameObject.SetActive(false);

                TutorialManager.instance.TutorialMaskShow();

                _tutorial0Control.ShowTutorial(-520.0f);
                _tutorial0Control.CancelShowSound();
                _tutorial0Control.tutorialTouch = false;
                
                _tutorial0Control._arrowFinger.gameObject.SetActive(false);
                _tutorial0Control._tutorialDesc.text = Localization.Get("tt_813_1");

                target = GameObject.Find("LPCommonDialog/Popup/ok_style/ok_button");
                TutorialManager.instance.HightLightOutsideObj(target);
                _tutorial0Control.SetArrowObj(TutorialManager.instance.TransPos(target, false), new Vector2(0.0f, -0.163f), true);
                break;
            case 1:
                TutorialManager.instance.CancelAllHighLight();
                TutorialManager.instance.TutorialMaskHide();
                _tutorial0Control.HideTutorial(true);
                break;
            case 2:
                TutorialManager.instance.TutorialMaskShow();
                _tutorial0Control.ShowTutorial(-340.0f);
                _tutorial0Control.CancelShowSound();
                _tutorial0Control.tutorialTouch = false;
                
                _tutorial0Control._arrowFinger.gameObject.SetActive(false);

                // Both lobby bottom panels are hidden before the message button is looked up and
                // highlighted.
                NewLobbyBottomPanel.instance.Show(false);
                NewLeftBottomPanel.instance.Show(false);
                target = GameObject.Find("UI_Popup/Camera_UI/UIControl/Anchor/Bottom_Panel/hPanel/h/Message_Btn");
                TutorialManager.instance.HightLightOutsideObj(target);
                _tutorial0Control._tutorialDesc.text = Localization.Get("tt_813_2");
                _tutorial0Control.SetArrowObj(TutorialManager.instance.TransPos(target, false), new Vector2(0.0f, 0.2f), false);
                break;
            case 3:
                GameTutorialEnd(false);
                break;
        }
    }

    /// <summary>
    /// Two steps: step 0 points at the activity button in the lobby event anchor, and step 1 ends
    /// the tutorial.
    /// </summary>
    void PlayTutorial817()
    {

        GameObject target = null;

        switch (tutorialStep)
        {
            case 0:
                GameObject RPrefab = Resources.Load("Prefabs/Stage/Tutorial/Tutorial_0_Control") as GameObject;
                GameObject RObjc = Instantiate(RPrefab) as GameObject;

                RObjc.name = "Tutorial_0_Control";
                RObjc.transform.parent = Tutorial_Root.instance.anchor;
                RObjc.transform.localPosition = new Vector3(0, 0, -50.0f);
                RObjc.transform.localScale = Vector3.one;

                _tutorial0Control = RObjc.GetComponent<Tutorial_0_Control>();
                _tutorial0Control.InitTutorialControl();
                _tutorial0Control.gameObject.SetActive(false);

                TutorialManager.instance.TutorialMaskShow();

                _tutorial0Control.ShowTutorial(-165.0f);
                _tutorial0Control.CancelShowSound();
                _tutorial0Control.tutorialTouch = false;

                _tutorial0Control._arrowFinger.gameObject.SetActive(false);
                _tutorial0Control._tutorialDesc.text = Localization.Get("lb_tutorial_out817_1");

                target = GameObject.Find("UI_HLobby/UIControl/Anchor/Event/Anchor/right/ActivityButton");
                TutorialManager.instance.HightLightOutsideObj(target);
                _tutorial0Control.SetArrowObj(TutorialManager.instance.TransPos(target, false), new Vector2(0.0f, -0.2f), true);
                break;
            case 1:
                GameTutorialEnd(false);
                break;
        }
    }

    /// <summary>
    /// Four steps over the partner popup. Step 0 lights the recommend button, step 1 the add button
    /// and step 2 the request toggle; each step updates the text on the same overlay. Step 3 clears
    /// ignoreLevelLimit and ends.
    /// </summary>
    void PlayTutorial818()
    {
        GameObject target = null;

        switch (tutorialStep)
        {
            case 0:
                GameObject RPrefab = Resources.Load("Prefabs/Stage/Tutorial/Tutorial_0_Control") as GameObject;
                GameObject RObjc = Instantiate(RPrefab) as GameObject;

                RObjc.name = "Tutorial_0_Control";
                RObjc.transform.parent = Tutorial_Root.instance.anchor;
                RObjc.transform.localPosition = new Vector3(0, 0, -50.0f);
                RObjc.transform.localScale = Vector3.one;

                _tutorial0Control = RObjc.GetComponent<Tutorial_0_Control>();
                _tutorial0Control.InitTutorialControl();
                _tutorial0Control.gameObject.SetActive(false);

                TutorialManager.instance.TutorialMaskShow();

                _tutorial0Control.ShowTutorial(-265.0f);
                _tutorial0Control.CancelShowSound();

                // ignoreLevelLimit stays set on the overlay across all steps of this walk-through
                // and is cleared only at the last step, just before GameTutorialEnd.
                _tutorial0Control.ignoreLevelLimit = true;
                _tutorial0Control.tutorialTouch = true;

                _tutorial0Control._tutorialDesc.text = Localization.Get("lb_tutorial_out818_1");
                // The skip button goes to (293, 628, 0), the same position GameTutorialEnd
                // restores.
                _tutorial0Control.SetSkipButtonPos(new Vector3(293, 628, 0));

                target = GameObject.Find("UI_Popup/Camera_UI/UIControl/Anchor/PartnerPopup/Popup/lstContainer/tuijian_button");
                TutorialManager.instance.HightLightOutsideObj(target);

                break;
            case 1:
                TutorialManager.instance.TutorialMaskShow();

                _tutorial0Control.tutorialTouch = true;
                _tutorial0Control._tutorialDesc.text = Localization.Get("lb_tutorial_out818_2");

                target = GameObject.Find("UI_Popup/Camera_UI/UIControl/Anchor/PartnerPopup/Popup/lstContainer/tianjia_button");
                TutorialManager.instance.HightLightOutsideObj(target);

                // Invoke finds ChangeTurorialTouchToTrue by its name at run time and calls it
                // after 0.02 seconds, which sets tutorialTouch true again a short moment after
                // this step. The string must keep matching the method name exactly.
                Invoke("ChangeTurorialTouchToTrue", 0.02f);

                break;
            case 2:
                TutorialManager.instance.TutorialMaskShow();

                _tutorial0Control.tutorialTouch = true;
                _tutorial0Control._tutorialDesc.text = Localization.Get("lb_tutorial_out818_3");

                target = GameObject.Find("UI_Popup/Camera_UI/UIControl/Anchor/PartnerPopup/Popup/otherContainer/reqBtn/request_uncheck");
                TutorialManager.instance.HightLightOutsideObj(target);

                Invoke("ChangeTurorialTouchToTrue", 0.02f);

                break;
            case 3:
                _tutorial0Control.ignoreLevelLimit = false;
                GameTutorialEnd(false);
                break;
        }
    }

    /// <summary>
    /// Four steps over the chapter popup: step 0 shows text only, step 1 lights the help button and
    /// step 2 the keys button, and step 3 clears ignoreLevelLimit and ends.
    /// </summary>
    void PlayTutorial819()
    {
        GameObject target = null;

        switch (tutorialStep)
        {
            case 0:
                GameObject RPrefab = Resources.Load("Prefabs/Stage/Tutorial/Tutorial_0_Control") as GameObject;
                GameObject RObjc = Instantiate(RPrefab) as GameObject;

                RObjc.name = "Tutorial_0_Control";
                RObjc.transform.parent = Tutorial_Root.instance.anchor;
                RObjc.transform.localPosition = new Vector3(0, 0, -50.0f);
                RObjc.transform.localScale = Vector3.one;

                _tutorial0Control = RObjc.GetComponent<Tutorial_0_Control>();
                _tutorial0Control.InitTutorialControl();
                _tutorial0Control.gameObject.SetActive(false);

                TutorialManager.instance.TutorialMaskShow();

                _tutorial0Control.ShowTutorial(-250.0f);
                _tutorial0Control.CancelShowSound();
                _tutorial0Control.ignoreLevelLimit = true;
                _tutorial0Control.tutorialTouch = true;

                _tutorial0Control._tutorialDesc.text = Localization.Get("lb_tutorial_out819_1");
                break;
            case 1:
                TutorialManager.instance.TutorialMaskShow();
                _tutorial0Control.tutorialTouch = true;

                _tutorial0Control._tutorialDesc.text = Localization.Get("lb_tutorial_out819_2");

                target = GameObject.Find("UI_Popup/Camera_UI/UIControl/Anchor/ChapterPopup/Popup/Anchor For Button/Button For Help");
                TutorialManager.instance.HightLightOutsideObj(target);
                
                Invoke("ChangeTurorialTouchToTrue", 0.02f);
                
                break;
            case 2:
                TutorialManager.instance.TutorialMaskShow();
                _tutorial0Control.tutorialTouch = true;

                _tutorial0Control._tutorialDesc.text = Localization.Get("lb_tutorial_out819_3");

                target = GameObject.Find("UI_Popup/Camera_UI/UIControl/Anchor/ChapterPopup/Popup/Anchor For Button/Button For Keys");
                TutorialManager.instance.HightLightOutsideObj(target);

                Invoke("ChangeTurorialTouchToTrue", 0.02f);
                
                break;
            case 3:
                _tutorial0Control.ignoreLevelLimit = false;
                GameTutorialEnd(false);
                break;
        }
    }

    /// <summary>
    /// Two steps: text only at offset -265, then ignoreLevelLimit is cleared and the tutorial ends.
    /// </summary>
    void PlayTutorial820()
    {
        switch (tutorialStep)
        {
            case 0:
                GameObject RPrefab = Resources.Load("Prefabs/Stage/Tutorial/Tutorial_0_Control") as GameObject;
                GameObject RObjc = Instantiate(RPrefab) as GameObject;

                RObjc.name = "Tutorial_0_Control";
                RObjc.transform.parent = Tutorial_Root.instance.anchor;
                RObjc.transform.localPosition = new Vector3(0, 0, -50.0f);
                RObjc.transform.localScale = Vector3.one;

                _tutorial0Control = RObjc.GetComponent<Tutorial_0_Control>();
                _tutorial0Control.InitTutorialControl();
                _tutorial0Control.gameObject.SetActive(false);

                TutorialManager.instance.TutorialMaskShow();

                _tutorial0Control.ShowTutorial(-265.0f);
                _tutorial0Control.CancelShowSound();
                _tutorial0Control.tutorialTouch = true;

                _tutorial0Control._tutorialDesc.text = Localization.Get("lb_tutorial_out820_1");
                break;
            case 1:
                _tutorial0Control.ignoreLevelLimit = false;
                GameTutorialEnd(false);
                break;
        }
    }

    /// <summary>
    /// Three steps over the daily task popup. Step 0 lights the task list, and step 1 moves the
    /// text to -250 with ResetY and lights the active reward board. Step 2 clears ignoreLevelLimit
    /// and tutorialTouch before it ends.
    /// </summary>
    void PlayTutorial821()
    {
        GameObject target = null;

        switch (tutorialStep)
        {
            case 0:
                GameObject RPrefab = Resources.Load("Prefabs/Stage/Tutorial/Tutorial_0_Control") as GameObject;
                GameObject RObjc = Instantiate(RPrefab) as GameObject;

                RObjc.name = "Tutorial_0_Control";
                RObjc.transform.parent = Tutorial_Root.instance.anchor;
                RObjc.transform.localPosition = new Vector3(0, 0, -50.0f);
                RObjc.transform.localScale = Vector3.one;

                _tutorial0Control = RObjc.GetComponent<Tutorial_0_Control>();
                _tutorial0Control.InitTutorialControl();
                _tutorial0Control.gameObject.SetActive(false);

                TutorialManager.instance.TutorialMaskShow();

                _tutorial0Control.ShowTutorial(-565.0f);
                _tutorial0Control.CancelShowSound();
                _tutorial0Control.tutorialTouch = true;
                _tutorial0Control.ignoreLevelLimit = true;
                _tutorial0Control._arrowFinger.gameObject.SetActive(false);

                _tutorial0Control._tutorialDesc.text = Localization.Get("lb_tutorial_out821_1");

                target = GameObject.Find("UI_Popup/Camera_UI/UIControl/Anchor/DayTaskPop/Popup/day/MessageBox/draggablePanel");
                TutorialManager.instance.HightLightOutsideObj(target);
                _tutorial0Control.SetSkipButtonPos(new Vector3(293, 628, 0));
                break;
            case 1:
                TutorialManager.instance.TutorialMaskShow();
                // ResetY moves the existing overlay to the new offset instead of calling
                // ShowTutorial again.
                _tutorial0Control.ResetY(-250.0f);
                _tutorial0Control.tutorialTouch = true;

                _tutorial0Control._tutorialDesc.text = Localization.Get("lb_tutorial_out821_2");

                target = GameObject.Find("UI_Popup/Camera_UI/UIControl/Anchor/DayTaskPop/Popup/day/ActiveRewardBord");
                TutorialManager.instance.HightLightOutsideObj(target);

                Invoke("ChangeTurorialTouchToTrue", 0.02f);

                break;
            case 2:
                _tutorial0Control.ignoreLevelLimit = false;
                _tutorial0Control.tutorialTouch = false;
                GameTutorialEnd(false);

                break;
        }
    }

    /// <summary>
    /// Two steps: text only at offset -315, then ignoreLevelLimit is cleared and the tutorial ends.
    /// </summary>
    void PlayTutorial822()
    {
        switch (tutorialStep)
        {
            case 0:
                GameObject RPrefab = Resources.Load("Prefabs/Stage/Tutorial/Tutorial_0_Control") as GameObject;
                GameObject RObjc = Instantiate(RPrefab) as GameObject;

                RObjc.name = "Tutorial_0_Control";
                RObjc.transform.parent = Tutorial_Root.instance.anchor;
                RObjc.transform.localPosition = new Vector3(0, 0, -50.0f);
                RObjc.transform.localScale = Vector3.one;

                _tutorial0Control = RObjc.GetComponent<Tutorial_0_Control>();
                _tutorial0Control.InitTutorialControl();
                _tutorial0Control.gameObject.SetActive(false);

                TutorialManager.instance.TutorialMaskShow();

                _tutorial0Control.ShowTutorial(-315.0f);
                _tutorial0Control.CancelShowSound();
                _tutorial0Control.tutorialTouch = true;

                _tutorial0Control._tutorialDesc.text = Localization.Get("lb_tutorial_out822_1");
                break;
            case 1:
                _tutorial0Control.ignoreLevelLimit = false;
                GameTutorialEnd(false);
                break;
        }
    }

    /// <summary>
    /// Board tutorial that uses the "45_1" entry. Step 0 hides the description and the small base,
    /// leaving only the mask and the board hints, and restricts picks. Step 1 hides the overlay.
    /// Step 2 blocks stage input and points at the mission anchor. Step 3 hides the overlay and
    /// ends.
    /// </summary>
    void PlayTutoria45()
    {
        switch (tutorialStep)
        {
            case 0:
                GameObject RPrefab = Resources.Load("Prefabs/Stage/Tutorial/Tutorial_0_Control") as GameObject;
                GameObject RObjc = Instantiate(RPrefab) as GameObject;

                RObjc.name = "Tutorial_0_Control";
                RObjc.transform.parent = Tutorial_Root.instance.anchor;
                RObjc.transform.localPosition = new Vector3(0, 0, -50.0f);
                RObjc.transform.localScale = Vector3.one;

                _tutorial0Control = RObjc.GetComponent<Tutorial_0_Control>();
                _tutorial0Control.InitTutorialControl();
                _tutorial0Control.gameObject.SetActive(false);
                _tutorial0Control.tutorialTouch = false;

                TutorialManager.instance.TutorialMaskShow();


                _tutorial0Control.ShowTutorial(-520.0f);
                _tutorial0Control.CancelShowSound();
                _tutorial0Control._tutorialDesc.gameObject.SetActive(false);
                _tutorial0Control._smallBase.gameObject.SetActive(false);

                // With _pickCheck set, only the cells AddJewelData puts into _pickJewelList can be
                // picked. If _tutorialLists has no "45_1" entry, the pick list keeps whatever it
                // held before.
                _pickCheck = true;

                AddJewelData("45_1");
                break;
            case 1:

                TutorialManager.instance.TutorialMaskHide();
                _tutorial0Control.HideTutorial(true);
                break;
            case 2:
                TutorialManager.instance.TutorialMaskShow();

                _tutorial0Control.ShowTutorial(-520.0f);
                _tutorial0Control.CancelShowSound();
                _tutorial0Control._tutorialDesc.gameObject.SetActive(false);
                _tutorial0Control._smallBase.gameObject.SetActive(false);
                _tutorial0Control._arrowFinger.gameObject.SetActive(false);

                _tutorial0Control.tutorialTouch = true;


                // The setter also marks input as changed, so GameTutorialEnd turns stage input
                // back on when this tutorial ends.
                StageInputEnable = false;

                GameObject target = GameObject.Find("Game/GameUIControl/Bg_2/Biscuit/Anchor For Mission");
                TutorialManager.instance.HighLight(target);
                _tutorial0Control.SetArrowObj(TutorialManager.instance.TransPos(target, true), new Vector2(0, 0.17f), false);
                break;
            case 3:
                TutorialManager.instance.TutorialMaskHide();
                _tutorial0Control.HideTutorial(true);
                GameTutorialEnd(false);
                break;
        }
    }

    /// <summary>
    /// Two board lessons. Steps 0 and 2 show text and load the "0_1" and "0_2" jewel data, and
    /// steps 1 and 3 hide the mask and overlay. Step 4 lifts the pick restriction and shows closing
    /// text, and step 5 ends.
    /// </summary>
    void PlayTutorial0()
    {
        Logger.Log("PlayTutorial0  step: " + tutorialStep);

        switch (tutorialStep)
        {
            case 0:
                _pickCheck = true;

                GameObject RPrefab = Resources.Load("Prefabs/Stage/Tutorial/Tutorial_0_Control") as GameObject;
                GameObject RObjc = Instantiate(RPrefab) as GameObject;

                RObjc.name = "Tutorial_0_Control";
                RObjc.transform.parent = Tutorial_Root.instance.anchor;
                RObjc.transform.localPosition = new Vector3(0, 0, -50.0f);
                RObjc.transform.localScale = Vector3.one;

                _tutorial0Control = RObjc.GetComponent<Tutorial_0_Control>();
                _tutorial0Control.InitTutorialControl();
                _tutorial0Control.gameObject.SetActive(false);
                
                _pickCheck = true;
                AddJewelData("0_1");
                // Queues a TutorialOne event at the front of the stage's events. When processed,
                // it only logs and removes itself.
                _stage.AddFirst(new TutorialOne(_stage));
                
                TutorialManager.instance.TutorialMaskShow();

                _tutorial0Control.ShowTutorial(-520.0f);
                _tutorial0Control._tutorialDesc.text = Localization.Get("tt_0_2");

                break;
            case 1:
                TutorialManager.instance.TutorialMaskHide();
                _tutorial0Control.HideTutorial(true);
                break;
            case 2:
                TutorialManager.instance.TutorialMaskShow();

                _tutorial0Control.ShowTutorial(-520.0f);

                _pickCheck = true;
                AddJewelData("0_2");

                _tutorial0Control._tutorialDesc.text = Localization.Get("tt_0_3");
                break;
            case 3:
                TutorialManager.instance.TutorialMaskHide();
                _tutorial0Control.HideTutorial(true);
                break;
            case 4:
                TutorialManager.instance.TutorialMaskShow();

                _tutorial0Control.ShowTutorial(-520.0f);
                // From here on CheckPickJewel lets every jewel through, because _pickCheck is
                // false.
                _pickCheck = false;
                _tutorial0Control._arrowFinger.gameObject.SetActive(false);
                _tutorial0Control._tutorialDesc.text = Localization.Get("tt_0_5");
                _tutorial0Control.tutorialTouch = true;
                break;
            case 5:
                GameTutorialEnd(false);
                break;
        }
    }
    /// <summary>
    /// Step 0 loads "1_1" with picks restricted, step 1 hides the overlay, step 2 shows closing
    /// text and clears the manual jewel flag, and step 3 ends.
    /// </summary>
    void PlayTutorial1()
    {
        Logger.Log("PlayTutorial1  step: " + tutorialStep);
        switch (tutorialStep)
        {
            case 0:
                GameObject RPrefab = Resources.Load("Prefabs/Stage/Tutorial/Tutorial_0_Control") as GameObject;
                GameObject RObjc = Instantiate(RPrefab) as GameObject;

                RObjc.name = "Tutorial_0_Control";
                RObjc.transform.parent = Tutorial_Root.instance.anchor;
                RObjc.transform.localPosition = new Vector3(0, 0, -50.0f);
                RObjc.transform.localScale = Vector3.one;

                _pickCheck = true;

                _tutorial0Control = RObjc.GetComponent<Tutorial_0_Control>();
                _tutorial0Control.InitTutorialControl();

                _pickCheck = true;

                AddJewelData("1_1");

                TutorialManager.instance.TutorialMaskShow();

                _tutorial0Control.ShowTutorial(-520.0f);
                _tutorial0Control._tutorialDesc.text = Localization.Get("tt_1_3");


                break;
            case 1:
                TutorialManager.instance.TutorialMaskHide();
                _tutorial0Control.HideTutorial(true);

                break;
            case 2:
                TutorialManager.instance.TutorialMaskShow();

                _tutorial0Control.ShowTutorial(-520.0f);
                _tutorial0Control._arrowFinger.gameObject.SetActive(false);
                _tutorial0Control.tutorialTouch = true;
                // Clears the flag that AddJewelData set if its entry carried jewel stacks, so
                // makeJewelManual reports false from this step on.
                _makeJewelManual = false;
                _tutorial0Control._tutorialDesc.text = Localization.Get("tt_1_4");

                break;
            case 3:
                GameTutorialEnd(false);
                break;
        }
    }
    /// <summary>
    /// Step 0 loads "10_1" with picks restricted, step 1 hides the overlay, step 2 shows closing
    /// text and clears the manual jewel flag, and step 3 ends.
    /// </summary>
    void PlayTutorial10()
    {
        Logger.Log("PlayTutorial10 step: " + tutorialStep);
        switch (tutorialStep)
        {
            case 0:
                GameObject RPrefab = Resources.Load("Prefabs/Stage/Tutorial/Tutorial_0_Control") as GameObject;
                GameObject RObjc = Instantiate(RPrefab) as GameObject;

                RObjc.name = "Tutorial_0_Control";
                RObjc.transform.parent = Tutorial_Root.instance.anchor;
                RObjc.transform.localPosition = new Vector3(0, 0, -50.0f);
                RObjc.transform.localScale = Vector3.one;

                _tutorial0Control = RObjc.GetComponent<Tutorial_0_Control>();
                _tutorial0Control.InitTutorialControl();
                _tutorial0Control.gameObject.SetActive(false);

                TutorialManager.instance.TutorialMaskShow();

                _tutorial0Control.ShowTutorial(-520.0f);
                _tutorial0Control.CancelShowSound();

                TutorialManager.instance.TutorialMaskShow();

                _tutorial0Control.ShowTutorial(-520.0f);

                _pickCheck = true;

                AddJewelData("10_1");

                _tutorial0Control._tutorialDesc.text = Localization.Get("tt_10_2");

                break;
            case 1:
                TutorialManager.instance.TutorialMaskHide();
                _tutorial0Control.HideTutorial(true);
                break;
            case 2:
                TutorialManager.instance.TutorialMaskShow();

                _tutorial0Control.ShowTutorial(-520.0f);
                _tutorial0Control._arrowFinger.gameObject.SetActive(false);
                _tutorial0Control.tutorialTouch = true;
                _makeJewelManual = false;

                _tutorial0Control._tutorialDesc.text = Localization.Get("tt_10_4");
                break;
            case 3:
                GameTutorialEnd(false);
                break;
        }
    }
    /// <summary>
    /// Two lessons, "11_1" at step 0 and "11_2" at step 2, each followed by a hiding step. Step 4
    /// shows closing text and clears the manual jewel flag, and step 5 ends.
    /// </summary>
    void PlayTutorial11()
    {
        Logger.Log("PlayTutorial11 step: " + tutorialStep);
        switch (tutorialStep)
        {
            case 0:
                GameObject RPrefab = Resources.Load("Prefabs/Stage/Tutorial/Tutorial_0_Control") as GameObject;
                GameObject RObjc = Instantiate(RPrefab) as GameObject;

                RObjc.name = "Tutorial_0_Control";
                RObjc.transform.parent = Tutorial_Root.instance.anchor;
                RObjc.transform.localPosition = new Vector3(0, 0, -50.0f);
                RObjc.transform.localScale = Vector3.one;

                _tutorial0Control = RObjc.GetComponent<Tutorial_0_Control>();
                _tutorial0Control.InitTutorialControl();
                _tutorial0Control.gameObject.SetActive(false);

                TutorialManager.instance.TutorialMaskShow();

                _tutorial0Control.ShowTutorial(-520.0f);
                _tutorial0Control.CancelShowSound();
                _tutorial0Control.tutorialTouch = false;

                TutorialManager.instance.TutorialMaskShow();

                _tutorial0Control.ShowTutorial(-520.0f);

                _pickCheck = true;

                AddJewelData("11_1");

                _tutorial0Control._tutorialDesc.text = Localization.Get("tt_11_2");

                break;
            case 1:
                TutorialManager.instance.TutorialMaskHide();
                _tutorial0Control.HideTutorial(true);
                break;
            case 2:
                TutorialManager.instance.TutorialMaskShow();

                _tutorial0Control.ShowTutorial(-520.0f);

                _pickCheck = true;
                AddJewelData("11_2");

                _tutorial0Control._tutorialDesc.text = Localization.Get("tt_11_3");

                break;
            case 3:
                TutorialManager.instance.TutorialMaskHide();
                _tutorial0Control.HideTutorial(true);
                break;
            case 4:
                TutorialManager.instance.TutorialMaskShow();

                _tutorial0Control.ShowTutorial(-520.0f);
                _tutorial0Control._arrowFinger.gameObject.SetActive(false);
                _tutorial0Control.tutorialTouch = true;
                _makeJewelManual = false;


                _tutorial0Control._tutorialDesc.text = Localization.Get("tt_11_4");
                break;
            case 5:
                GameTutorialEnd(false);
                break;
        }
    }

    /// <summary>
    /// Ten steps. Steps 0 and 1 are text only, and steps 2, 4 and 6 load "12_1" to "12_3". Steps 3,
    /// 5 and 7 hide the overlay, step 8 brings the small base back for closing text, and step 9
    /// ends.
    /// </summary>
    void PlayTutorial12()
    {
        Logger.Log("PlayTutorial12 step: " + tutorialStep);

        switch (tutorialStep)
        {
            case 0:

                GameObject RPrefab = Resources.Load("Prefabs/Stage/Tutorial/Tutorial_0_Control") as GameObject;
                GameObject RObjc = Instantiate(RPrefab) as GameObject;

                RObjc.name = "Tutorial_0_Control";
                RObjc.transform.parent = Tutorial_Root.instance.anchor;
                RObjc.transform.localPosition = new Vector3(0, 0, -50.0f);
                RObjc.transform.localScale = Vector3.one;

                _tutorial0Control = RObjc.GetComponent<Tutorial_0_Control>();
                _tutorial0Control.InitTutorialControl();
                _tutorial0Control.gameObject.SetActive(false);

                TutorialManager.instance.TutorialMaskShow();
                _tutorial0Control.ShowTutorial(-520.0f);


                _tutorial0Control.CancelShowSound();
                _tutorial0Control.tutorialTouch = true;
                _tutorial0Control._arrowFinger.gameObject.SetActive(false);
                // With _pickCheck true and the pick list cleared just below, CheckPickJewel
                // rejects every jewel during the text-only steps. removeHighLightJewel also turns
                // off any cells still lit from earlier.
                _pickCheck = true;

                _pickJewelList.Clear();

                removeHighLightJewel();

                _tutorial0Control._tutorialDesc.text = Localization.Get("tt_12_1");

                break;
            case 1:
                TutorialManager.instance.TutorialMaskShow();

                _tutorial0Control.ShowTutorial(-520.0f);
                _tutorial0Control._arrowFinger.gameObject.SetActive(false);
                _tutorial0Control.tutorialTouch = true;
                _tutorial0Control._tutorialDesc.text = Localization.Get("tt_12_2");
                break;
            case 2:
                TutorialManager.instance.TutorialMaskShow();

                // Step 2 hides the base through HideBase, so only the mask and the "12_1" board
                // hints are shown. Step 8 turns the small base back on.
                _tutorial0Control.HideBase();

                _pickCheck = true;

                AddJewelData("12_1");
                break;
            case 3:
                TutorialManager.instance.TutorialMaskHide();
                _tutorial0Control.HideTutorial(true);


                break;
            case 4:
                TutorialManager.instance.TutorialMaskShow();


                _tutorial0Control.ShowTutorial(-520.0f);

                _pickCheck = true;
                AddJewelData("12_2");

                break;
            case 5:
                TutorialManager.instance.TutorialMaskHide();
                _tutorial0Control.HideTutorial(true);


                break;
            case 6:
                TutorialManager.instance.TutorialMaskShow();

                _tutorial0Control.ShowTutorial(-520.0f);

                _pickCheck = true;
                AddJewelData("12_3");

                break;
            case 7:
                TutorialManager.instance.TutorialMaskHide();
                _tutorial0Control.HideTutorial(true);

                break;
            case 8:
                TutorialManager.instance.TutorialMaskShow();
                _tutorial0Control._smallBase.gameObject.SetActive(true);
                _tutorial0Control.ShowTutorial(-520.0f);
                _tutorial0Control._arrowFinger.gameObject.SetActive(false);
                _tutorial0Control.tutorialTouch = true;
                _makeJewelManual = false;

                _tutorial0Control._tutorialDesc.text = Localization.Get("tt_12_3");

                break;
            case 9:
                GameTutorialEnd(false);
                break;
        }
    }

    /// <summary>
    /// Step 0 loads "13_1" with picks restricted, step 1 hides the overlay, step 2 shows closing
    /// text, and step 3 ends.
    /// </summary>
    void PlayTutorial13()
    {
        Logger.Log("PlayTutorial13 step: " + tutorialStep);

        switch (tutorialStep)
        {
            case 0:
                GameObject RPrefab = Resources.Load("Prefabs/Stage/Tutorial/Tutorial_0_Control") as GameObject;
                GameObject RObjc = Instantiate(RPrefab) as GameObject;

                RObjc.name = "Tutorial_0_Control";
                RObjc.transform.parent = Tutorial_Root.instance.anchor;
                RObjc.transform.localPosition = new Vector3(0, 0, -50.0f);
                RObjc.transform.localScale = Vector3.one;

                _tutorial0Control = RObjc.GetComponent<Tutorial_0_Control>();
                _tutorial0Control.InitTutorialControl();
                _tutorial0Control.gameObject.SetActive(false);

                TutorialManager.instance.TutorialMaskShow();

                _tutorial0Control.ShowTutorial(-520.0f);
                _tutorial0Control.CancelShowSound();
                _tutorial0Control._arrowFinger.gameObject.SetActive(false);

                TutorialManager.instance.TutorialMaskShow();

                _tutorial0Control.ShowTutorial(-520.0f);

                _pickCheck = true;

                AddJewelData("13_1");
                _tutorial0Control._tutorialDesc.text = Localization.Get("tt_13_2");

                break;
            case 1:
                TutorialManager.instance.TutorialMaskHide();
                _tutorial0Control.HideTutorial(true);

                break;
            case 2:
                TutorialManager.instance.TutorialMaskShow();

                _tutorial0Control.ShowTutorial(-520.0f);
                _tutorial0Control._arrowFinger.gameObject.SetActive(false);
                _tutorial0Control.tutorialTouch = true;
                _tutorial0Control._tutorialDesc.text = Localization.Get("tt_13_3");
                break;
            case 3:
                GameTutorialEnd(false);
                break;
        }
    }

    /// <summary>
    /// Steps 0 and 1 load "14_1" and "14_2", step 2 hides the overlay, step 3 loads "14_3" with
    /// closing text, and step 4 ends. Step 3 leaves _pickCheck as the earlier steps set it.
    /// </summary>
    void PlayTutorial14()
    {
        Logger.Log("PlayTutorial14 step: " + tutorialStep);

        switch (tutorialStep)
        {
            case 0:
                GameObject RPrefab = Resources.Load("Prefabs/Stage/Tutorial/Tutorial_0_Control") as GameObject;
                GameObject RObjc = Instantiate(RPrefab) as GameObject;

                RObjc.name = "Tutorial_0_Control";
                RObjc.transform.parent = Tutorial_Root.instance.anchor;
                RObjc.transform.localPosition = new Vector3(0, 0, -50.0f);
                RObjc.transform.localScale = Vector3.one;

                _tutorial0Control = RObjc.GetComponent<Tutorial_0_Control>();
                _tutorial0Control.InitTutorialControl();
                _tutorial0Control.gameObject.SetActive(false);

                TutorialManager.instance.TutorialMaskShow();

                _tutorial0Control.ShowTutorial(-520.0f);
                _tutorial0Control.CancelShowSound();
                _tutorial0Control.tutorialTouch = true;
                _tutorial0Control._arrowFinger.gameObject.SetActive(false);
                _pickCheck = true;

                AddJewelData("14_1");

                _tutorial0Control._tutorialDesc.text = Localization.Get("tt_14_1");
                break;
            case 1:
                TutorialManager.instance.TutorialMaskShow();
                
                _tutorial0Control.ShowTutorial(-520.0f);
                
                _pickCheck = true;
                AddJewelData("14_2");
                _tutorial0Control._tutorialDesc.text = Localization.Get("tt_14_2");
                break;
            case 2:
                TutorialManager.instance.TutorialMaskHide();
                _tutorial0Control.HideTutorial(true);
                break;
            case 3:

                TutorialManager.instance.TutorialMaskShow();

                _tutorial0Control.ShowTutorial(-520.0f);
                AddJewelData("14_3");
                _tutorial0Control._arrowFinger.gameObject.SetActive(false);
                _tutorial0Control.tutorialTouch = true;
                _tutorial0Control._tutorialDesc.text = Localization.Get("tt_14_3");

                break;
            case 4:
                GameTutorialEnd(false);
                break;
        }
    }

    /// <summary>
    /// Ends at once with the overlay hidden through DestroyHidePopup rather than immediately.
    /// </summary>
    void PlayTutorial15()
    {
        Logger.Log("PlayTutorial15 step: " + tutorialStep);

        GameTutorialEnd(false);
    }

    /// <summary>
    /// Ends at once with the overlay hidden through DestroyHidePopup rather than immediately.
    /// </summary>
    void PlayTutorial2()
    {
        Logger.Log("PlayTutorial2  step: " + tutorialStep);

        GameTutorialEnd(false);
    }


    /// <summary>
    /// Steps 0 and 1 load "20_1" and "20_2", step 2 hides the overlay, step 3 shows closing text,
    /// and step 4 ends.
    /// </summary>
    void PlayTutorial20()
    {
        Logger.Log("PlayTutorial20 step: " + tutorialStep);
        switch (tutorialStep)
        {
            case 0:
                GameObject RPrefab = Resources.Load("Prefabs/Stage/Tutorial/Tutorial_0_Control") as GameObject;
                GameObject RObjc = Instantiate(RPrefab) as GameObject;

                RObjc.name = "Tutorial_0_Control";
                RObjc.transform.parent = Tutorial_Root.instance.anchor;
                RObjc.transform.localPosition = new Vector3(0, 0, -50.0f);
                RObjc.transform.localScale = Vector3.one;

                _tutorial0Control = RObjc.GetComponent<Tutorial_0_Control>();
                _tutorial0Control.InitTutorialControl();
                _tutorial0Control.gameObject.SetActive(false);

                TutorialManager.instance.TutorialMaskShow();

                _tutorial0Control.ShowTutorial(-520.0f);
                _tutorial0Control.CancelShowSound();
                _tutorial0Control.tutorialTouch = true;
                _tutorial0Control._arrowFinger.gameObject.SetActive(false);

                _pickCheck = true;
                AddJewelData("20_1");

                // Turns on the mission highlight in the game background. GameTutorialEnd turns it
                // off again whenever GameUIControl exists.
                GameUIControl.instance.background.isHighlightMission = true;

                _tutorial0Control._tutorialDesc.text = Localization.Get("tt_20_1");

                break;
            case 1:
                TutorialManager.instance.TutorialMaskShow();

                _tutorial0Control.ShowTutorial(-520.0f);

                _pickCheck = true;
                AddJewelData("20_2");

                _tutorial0Control._tutorialDesc.text = Localization.Get("tt_20_2");

                break;
            case 2:
                TutorialManager.instance.TutorialMaskHide();
                _tutorial0Control.HideTutorial(true);
                break;
            case 3:
                TutorialManager.instance.TutorialMaskShow();

                _tutorial0Control.ShowTutorial(-520.0f);
                _tutorial0Control._arrowFinger.gameObject.SetActive(false);
                _tutorial0Control.tutorialTouch = true;

                _tutorial0Control._tutorialDesc.text = Localization.Get("tt_20_3");
                break;
            case 4:
                GameTutorialEnd(false);
                break;
        }
    }

    /// <summary>
    /// Two steps: step 0 loads "21_1" with the text at offset -320, and step 1 ends.
    /// </summary>
    void PlayTutorial21()
    {
        Logger.Log("PlayTutorial21 step: " + tutorialStep);
        switch (tutorialStep)
        {
            case 0:
                GameObject RPrefab = Resources.Load("Prefabs/Stage/Tutorial/Tutorial_0_Control") as GameObject;
                GameObject RObjc = Instantiate(RPrefab) as GameObject;

                RObjc.name = "Tutorial_0_Control";
                RObjc.transform.parent = Tutorial_Root.instance.anchor;
                RObjc.transform.localPosition = new Vector3(0, 0, -50.0f);
                RObjc.transform.localScale = Vector3.one;

                _tutorial0Control = RObjc.GetComponent<Tutorial_0_Control>();
                _tutorial0Control.InitTutorialControl();
                _tutorial0Control.gameObject.SetActive(false);

                TutorialManager.instance.TutorialMaskShow();

                _tutorial0Control.ShowTutorial(-320.0f);
                _tutorial0Control.CancelShowSound();
                _tutorial0Control.tutorialTouch = true;
                _tutorial0Control._arrowFinger.gameObject.SetActive(false);

                _pickCheck = true;
                AddJewelData("21_1");

                _tutorial0Control._tutorialDesc.text = Localization.Get("tt_21_1");

                break;
            case 1:
                GameTutorialEnd(false);
                break;
        }
    }

    /// <summary>
    /// Step 0 loads "3_1" and step 2 loads "3_3", each followed by a hiding step, and step 4 ends
    /// without a closing text step.
    /// </summary>
    void PlayTutorial3()
    {
        Logger.Log("PlayTutorial3  step: " + tutorialStep);

        switch (tutorialStep)
        {
            case 0:
                GameObject RPrefab = Resources.Load("Prefabs/Stage/Tutorial/Tutorial_0_Control") as GameObject;
                GameObject RObjc = Instantiate(RPrefab) as GameObject;

                RObjc.name = "Tutorial_0_Control";
                RObjc.transform.parent = Tutorial_Root.instance.anchor;
                RObjc.transform.localPosition = new Vector3(0, 0, -50.0f);
                RObjc.transform.localScale = Vector3.one;

                _tutorial0Control = RObjc.GetComponent<Tutorial_0_Control>();
                _tutorial0Control.InitTutorialControl();
                _tutorial0Control.gameObject.SetActive(false);

                _tutorial0Control.tutorialTouch = false;

                _pickCheck = true;

                AddJewelData("3_1");

                TutorialManager.instance.TutorialMaskShow();

                _tutorial0Control.ShowTutorial(-520.0f);
                _tutorial0Control.CancelShowSound();
                _tutorial0Control._tutorialDesc.text = Localization.Get("tt_3_1");

                break;
            case 1:
                TutorialManager.instance.TutorialMaskHide();
                _tutorial0Control.HideTutorial(true);
                break;
            case 2:
                TutorialManager.instance.TutorialMaskShow();

                _tutorial0Control.ShowTutorial(-520.0f);

                _pickCheck = true;

                AddJewelData("3_3");

                _tutorial0Control._tutorialDesc.text = Localization.Get("tt_3_3");

                break;
            case 3:
                TutorialManager.instance.TutorialMaskHide();
                _tutorial0Control.HideTutorial(true);
                break;
            case 4:

                GameTutorialEnd(false);

                break;
        }
    }

    /// <summary>
    /// Steps 0 and 2 load "4_1" and "4_2", and steps 1 and 3 hide the overlay. Step 4 clears the
    /// picks and highlights so that no jewel can be picked, and step 5 ends.
    /// </summary>
    void PlayTutorial4()
    {
        Logger.Log("PlayTutorial4  step: " + tutorialStep);

        switch (tutorialStep)
        {
            case 0:
                _pickCheck = true;
                GameObject RPrefab = Resources.Load("Prefabs/Stage/Tutorial/Tutorial_0_Control") as GameObject;
                GameObject RObjc = Instantiate(RPrefab) as GameObject;

                RObjc.name = "Tutorial_0_Control";
                RObjc.transform.parent = Tutorial_Root.instance.anchor;
                RObjc.transform.localPosition = new Vector3(0, 0, -50.0f);
                RObjc.transform.localScale = Vector3.one;

                _tutorial0Control = RObjc.GetComponent<Tutorial_0_Control>();
                _tutorial0Control.InitTutorialControl();

                TutorialManager.instance.TutorialMaskShow();

                _tutorial0Control.ShowTutorial(-520.0f);
                _tutorial0Control.CancelShowSound();
                _tutorial0Control.tutorialTouch = false;


                _pickCheck = true;

                AddJewelData("4_1");

                _tutorial0Control._tutorialDesc.text = Localization.Get("tt_4_2");

                break;
            case 1:
                TutorialManager.instance.TutorialMaskHide();
                _tutorial0Control.HideTutorial(true);

                break;
            case 2:
                TutorialManager.instance.TutorialMaskShow();

                _tutorial0Control.ShowTutorial(-520.0f);
                _pickCheck = true;

                AddJewelData("4_2");
                _tutorial0Control.tutorialTouch = false;

                _tutorial0Control._tutorialDesc.text = Localization.Get("tt_4_3");


                break;
            case 3:
                TutorialManager.instance.TutorialMaskHide();
                _tutorial0Control.HideTutorial(true);
                break;
            case 4:
                TutorialManager.instance.TutorialMaskShow();


                _tutorial0Control.ShowTutorial(-520.0f);
                _pickCheck = true;
                _pickJewelList.Clear();

                removeHighLightJewel();

                _tutorial0Control._arrowFinger.gameObject.SetActive(false);
                _tutorial0Control.tutorialTouch = true;
                _tutorial0Control._tutorialDesc.text = Localization.Get("tt_4_4");
                break;
            case 5:
                GameTutorialEnd(false);
                
                break;
        }
    }

    /// <summary>
    /// Steps 0 and 2 load "5_1" and "5_3", and steps 1 and 3 hide the overlay. Step 4 blocks every
    /// pick with an empty list, and step 5 ends.
    /// </summary>
    void PlayTutorial5()
    {
        Logger.Log("PlayTutorial5  step: " + tutorialStep);

        switch (tutorialStep)
        {
            case 0:
                GameObject RPrefab = Resources.Load("Prefabs/Stage/Tutorial/Tutorial_0_Control") as GameObject;
                GameObject RObjc = Instantiate(RPrefab) as GameObject;

                RObjc.name = "Tutorial_0_Control";
                RObjc.transform.parent = Tutorial_Root.instance.anchor;
                RObjc.transform.localPosition = new Vector3(0, 0, -50.0f);
                RObjc.transform.localScale = Vector3.one;

                _tutorial0Control = RObjc.GetComponent<Tutorial_0_Control>();
                _tutorial0Control.InitTutorialControl();
                _tutorial0Control.gameObject.SetActive(false);

                TutorialManager.instance.TutorialMaskShow();

                _tutorial0Control.ShowTutorial(-520.0f);
                _tutorial0Control.CancelShowSound();
                _tutorial0Control.tutorialTouch = false;

                _pickCheck = true;

                AddJewelData("5_1");

                _tutorial0Control._tutorialDesc.text = Localization.Get("tt_5_1");

                break;
            case 1:
                TutorialManager.instance.TutorialMaskHide();
                _tutorial0Control.HideTutorial(true);

                break;
            case 2:
                TutorialManager.instance.TutorialMaskShow();

                _tutorial0Control.ShowTutorial(-520.0f);

                _pickCheck = true;

                AddJewelData("5_3");

                _tutorial0Control._tutorialDesc.text = Localization.Get("tt_5_3");


                break;
            case 3:
                TutorialManager.instance.TutorialMaskHide();
                _tutorial0Control.HideTutorial(true);
                break;
            case 4:
                TutorialManager.instance.TutorialMaskShow();

                _tutorial0Control.ShowTutorial(-520.0f);
                _pickCheck = true;
                _pickJewelList.Clear();

                removeHighLightJewel();

                _tutorial0Control._arrowFinger.gameObject.SetActive(false);
                _tutorial0Control.tutorialTouch = true;
                _tutorial0Control._tutorialDesc.text = Localization.Get("tt_5_4");
                break;
            case 5:
                GameTutorialEnd(false);
                break;
        }
    }

    /// <summary>
    /// Step 0 loads "6_1", step 1 hides the overlay, step 2 loads "6_2" with closing text and
    /// clears the manual jewel flag, and step 3 ends.
    /// </summary>
    void PlayTutorial6()
    {
        Logger.Log("PlayTutorial6  step: " + tutorialStep);

        switch (tutorialStep)
        {
            case 0:
                GameObject RPrefab = Resources.Load("Prefabs/Stage/Tutorial/Tutorial_0_Control") as GameObject;
                GameObject RObjc = Instantiate(RPrefab) as GameObject;

                RObjc.name = "Tutorial_0_Control";
                RObjc.transform.parent = Tutorial_Root.instance.anchor;
                RObjc.transform.localPosition = new Vector3(0, 0, -50.0f);
                RObjc.transform.localScale = Vector3.one;

                _tutorial0Control = RObjc.GetComponent<Tutorial_0_Control>();
                _tutorial0Control.InitTutorialControl();
                _tutorial0Control.gameObject.SetActive(false);

                _tutorial0Control.tutorialTouch = false;

                _pickCheck = true;

                AddJewelData("6_1");

                TutorialManager.instance.TutorialMaskShow();

                _tutorial0Control.ShowTutorial(-520.0f);
                _tutorial0Control.CancelShowSound();
                _tutorial0Control._tutorialDesc.text = Localization.Get("tt_6_1");
                break;
            case 1:
                TutorialManager.instance.TutorialMaskHide();
                _tutorial0Control.HideTutorial(true);

                break;
            case 2:
                TutorialManager.instance.TutorialMaskShow();

                _tutorial0Control.ShowTutorial(-520.0f);

                AddJewelData("6_2");

                _tutorial0Control._arrowFinger.gameObject.SetActive(false);
                _tutorial0Control.tutorialTouch = true;
                _makeJewelManual = false;
                _tutorial0Control._tutorialDesc.text = Localization.Get("tt_6_2");
                break;
            case 3:
                GameTutorialEnd(false);
                break;
        }
    }

    /// <summary>
    /// Step 0 loads "7_1", step 1 loads "7_2", step 2 hides the overlay, step 3 loads "7_3" with
    /// closing text, and step 4 ends.
    /// </summary>
    void PlayTutorial7()
    {
        Logger.Log("PlayTutorial7  step: " + tutorialStep);

        switch (tutorialStep)
        {
            case 0:
                GameObject RPrefab = Resources.Load("Prefabs/Stage/Tutorial/Tutorial_0_Control") as GameObject;
                GameObject RObjc = Instantiate(RPrefab) as GameObject;

                RObjc.name = "Tutorial_0_Control";
                RObjc.transform.parent = Tutorial_Root.instance.anchor;
                RObjc.transform.localPosition = new Vector3(0, 0, -50.0f);
                RObjc.transform.localScale = Vector3.one;

                _tutorial0Control = RObjc.GetComponent<Tutorial_0_Control>();
                _tutorial0Control.InitTutorialControl();
                _tutorial0Control.gameObject.SetActive(false);

                TutorialManager.instance.TutorialMaskShow();

                _tutorial0Control.ShowTutorial(-520.0f);
                _tutorial0Control.CancelShowSound();
                AddJewelData("7_1");
                _tutorial0Control.tutorialTouch = true;
                _tutorial0Control._arrowFinger.gameObject.SetActive(false);


                // At step 0 the pick list is cleared after AddJewelData has run, so the "7_1" swap
                // cells stay highlighted but cannot be picked.
                _pickCheck = true;
                _pickJewelList.Clear();

                removeHighLightJewel();

                _tutorial0Control._tutorialDesc.text = Localization.Get("tt_7_1");

                break;
            case 1:
                TutorialManager.instance.TutorialMaskShow();

                _tutorial0Control.ShowTutorial(-520.0f);

                _pickCheck = true;

                // Turns off the current highlights first. AddJewelData clears the highlight list
                // only when a "7_2" entry exists.
                HighLightSelectJewel(_highLightJewelList, false);
                AddJewelData("7_2");
                _tutorial0Control._tutorialDesc.text = Localization.Get("tt_7_2");
                break;
            case 2:
                TutorialManager.instance.TutorialMaskHide();
                _tutorial0Control.HideTutorial(true);

                break;
            case 3:
                TutorialManager.instance.TutorialMaskShow();

                _tutorial0Control.ShowTutorial(-520.0f);
                AddJewelData("7_3");

                _tutorial0Control._arrowFinger.gameObject.SetActive(false);
                _tutorial0Control.tutorialTouch = true;
                _makeJewelManual = false;
                _tutorial0Control._tutorialDesc.text = Localization.Get("tt_7_3");
                break;
            case 4:
                GameTutorialEnd(false);
                break;
        }
    }

    void PlayTutorial8()
    {
        Logger.Log("PlayTutorial8  step: " + tutorialStep);
        // 망치가 없으면 튜토리얼 종료.
        if( 0 >= LPCommon.instance._dicInventory[CommonRewardType.CRT_HAMMER].nRemainCount )
        {
            // Before any step runs, this ends the tutorial without triggering equipment use and
            // starts the Outside_4 tutorial instead; returning here skips the switch.
            GameTutorialEnd( false, false );
            TutorialManager.instance.StartTutorial( TutorialManager.TutorialStep.Outside_4, false );
            return;
        }

        switch (tutorialStep)
        {
            // Case 1 comes first in the switch, but cases are matched by value. A call at step 0
            // ends the tutorial at once, and the overlay is shown only when the step is 1.
            case 1:
                GameObject RPrefab = Resources.Load("Prefabs/Stage/Tutorial/Tutorial_0_Control") as GameObject;
                GameObject RObjc = Instantiate(RPrefab) as GameObject;

                RObjc.name = "Tutorial_0_Control";
                RObjc.transform.parent = Tutorial_Root.instance.anchor;
                RObjc.transform.localPosition = new Vector3(0, 0, -50.0f);
                RObjc.transform.localScale = Vector3.one;

                _pickCheck = true;

                _tutorial0Control = RObjc.GetComponent<Tutorial_0_Control>();
                _tutorial0Control.InitTutorialControl();
                _tutorial0Control.gameObject.SetActive(false);

                TutorialManager.instance.TutorialMaskShow();

                _tutorial0Control.ShowTutorial(-520.0f);
                _tutorial0Control.CancelShowSound();
                _tutorial0Control._arrowFinger.gameObject.SetActive(false);
                _tutorial0Control.tutorialTouch = true;
                _makeJewelManual = false;

                _tutorial0Control._tutorialDesc.text = Localization.Get("tt_8_1");
                break;
            case 0:
                GameTutorialEnd(true);
                break;
        }
    }

    //////////////////////////////////////
    /////// 스토리 튜토리얼
    //////////////////////////////////////

    void PlayTutorial800()
    {
        // Four steps on the stage map. Step 0 hides the popup background and points at item 1 of
        // the first stage page. Step 1 removes that highlight and hides the overlay. Step 2 lights
        // three parts of the level start popup. Step 3 ends with an immediate hide.
        Logger.Log("PlayTutorial800  step: " + tutorialStep);
        _pickCheck = false;

        GameObject target = null;
        GameObject popup = null;
        string parPath = "LevelStartPopup";
        GameObject[] lightObjList = null;

        switch (tutorialStep)
        {
            case 0:

                PopupManager.instance.bgPanel.gameObject.SetActive(false);

                GameObject RPrefab = Resources.Load("Prefabs/Stage/Tutorial/Tutorial_0_Control") as GameObject;
                GameObject RObjc = Instantiate(RPrefab) as GameObject;

                RObjc.name = "Tutorial_0_Control";
                RObjc.transform.parent = Tutorial_Root.instance.anchor;
                RObjc.transform.localPosition = new Vector3(0, 0, -50.0f);
                RObjc.transform.localScale = Vector3.one;

                _tutorial0Control = RObjc.GetComponent<Tutorial_0_Control>();
                _tutorial0Control.InitTutorialControl();
                _tutorial0Control.gameObject.SetActive(false);

                TutorialManager.instance.TutorialMaskShow();

                _tutorial0Control.ShowTutorial(-520.0f);
                _tutorial0Control.CancelShowSound();
                _tutorial0Control._arrowFinger.gameObject.SetActive(false);

                // The first scroll entry is cast with as. If it is not a HorizontalStage, the cast
                // gives null and GetItemAt throws NullReferenceException.
                target = (HorizontalStageController.instance._scroll.mList[0] as HorizontalStage).GetItemAt(1).gameObject;
                TutorialManager.instance.HightLightOutsideObj(target);
                _tutorial0Control._tutorialDesc.text = Localization.Get("lb_tutorial_stage1_1");
                _tutorial0Control.SetArrowObj(TutorialManager.instance.TransPos(target, false), new Vector2(0.0f, 0.326f), false);
                break;
            case 1:

                target = (HorizontalStageController.instance._scroll.mList[0] as HorizontalStage).GetItemAt(1).gameObject;
                TutorialManager.instance.CancelHighLight(target);
                TutorialManager.instance.TutorialMaskHide();
                _tutorial0Control.HideTutorial(true);

                break;
            case 2:
                _tutorial0Control.tutorialTouch = false;
                TutorialManager.instance.TutorialMaskShow();

                _tutorial0Control.ShowTutorial(-520.0f);
                popup = GameObject.Find("UI_Popup/Camera_UI/UIControl/Anchor/" + parPath);
                target = popup.transform.Find("Popup/prot/play_button").gameObject;
                // All three objects are passed in one call, so the background, the condition row
                // and the play button show above the mask together.
                lightObjList = new GameObject[3] { popup.transform.Find("Popup/prot/BG/BG_02").gameObject, popup.transform.Find("Popup/prot/items/condition").gameObject, target };
                TutorialManager.instance.HightLightOutsideObj(lightObjList);

                // ResetY moves the text to -570 after ShowTutorial placed it at -520, so the text
                // clears the popup's lit area.
                _tutorial0Control.ResetY(-570.0f);
                
                _tutorial0Control._tutorialDesc.text = Localization.Get("lb_tutorial_stage1_2_new");
                _tutorial0Control.SetArrowObj(TutorialManager.instance.TransPos(target, false), new Vector2(0.0f, 0.2f), false);
                break;
            case 3:
                GameTutorialEnd(true);
                break;
        }
    }

    /// <summary>
    /// Two steps: step 0 points at the next button of the level result popup with the text at -670,
    /// and step 1 ends with an immediate hide.
    /// </summary>
    void PlayTutorial801()
    {
        Logger.Log("PlayTutorial801  step: " + tutorialStep);
        _pickCheck = false;

        GameObject target = null;
        string parPath = "LevelResultPopup";

        switch (tutorialStep)
        {
            case 0:

                GameObject RPrefab = Resources.Load("Prefabs/Stage/Tutorial/Tutorial_0_Control") as GameObject;
                GameObject RObjc = Instantiate(RPrefab) as GameObject;

                RObjc.name = "Tutorial_0_Control";
                RObjc.transform.parent = Tutorial_Root.instance.anchor;
                RObjc.transform.localPosition = new Vector3(0, 0, -50.0f);
                RObjc.transform.localScale = Vector3.one;

                _tutorial0Control = RObjc.GetComponent<Tutorial_0_Control>();
                _tutorial0Control.InitTutorialControl();
                _tutorial0Control.gameObject.SetActive(false);
                
                TutorialManager.instance.TutorialMaskShow();
                
                _tutorial0Control.ShowTutorial(-670.0f);
                _tutorial0Control.CancelShowSound();
                _tutorial0Control._arrowFinger.gameObject.SetActive(false);

                GameObject popup = GameObject.Find("UI_Popup/Camera_UI/UIControl/Anchor/" + parPath);
                target = GameObject.Find("UI_Popup/Camera_UI/UIControl/Anchor/LevelResultPopup/Popup/prot/BG/level_clear/normal/Buttons/Next_button");
                TutorialManager.instance.HightLightOutsideObj(target);
                _tutorial0Control._tutorialDesc.text = Localization.Get("lb_tutorial_stage1_4");
                _tutorial0Control.SetArrowObj(TutorialManager.instance.TransPos(target, false), new Vector2(0.0f, 0.2f), false);
                break;
            case 1:
                GameTutorialEnd(true);
                break;
        }
    }

    /// <summary>
    /// Two steps: step 0 points at the play button of the level start popup with the text at -570,
    /// and step 1 ends with an immediate hide.
    /// </summary>
    void PlayTutorial802()
    {
        Logger.Log("PlayTutorial802  step: " + tutorialStep);
        _pickCheck = false;

        GameObject target = null;
        GameObject popup = null;

        const string parPath = "LevelStartPopup";

        switch (tutorialStep)
        {
            case 0:

                GameObject RPrefab = Resources.Load("Prefabs/Stage/Tutorial/Tutorial_0_Control") as GameObject;
                GameObject RObjc = Instantiate(RPrefab) as GameObject;

                RObjc.name = "Tutorial_0_Control";
                RObjc.transform.parent = Tutorial_Root.instance.anchor;
                RObjc.transform.localPosition = new Vector3(0, 0, -50.0f);
                RObjc.transform.localScale = Vector3.one;

                _tutorial0Control = RObjc.GetComponent<Tutorial_0_Control>();
                _tutorial0Control.InitTutorialControl();
                _tutorial0Control.gameObject.SetActive(false);
                
                TutorialManager.instance.TutorialMaskShow();

                _tutorial0Control.ShowTutorial(-570.0f);
                _tutorial0Control.CancelShowSound();
                _tutorial0Control._arrowFinger.gameObject.SetActive(false);

                if (popup == null)
                {
                    popup = GameObject.Find("UI_Popup/Camera_UI/UIControl/Anchor/" + parPath);
                }

                // transform.Find searches below the popup by relative path and also finds inactive
                // children. If the path does not match, it returns null and .gameObject throws.
                target = popup.transform.Find("Popup/prot/play_button").gameObject;
                TutorialManager.instance.HightLightOutsideObj(target);

                TutorialManager.instance.TutorialMaskShow();
                _tutorial0Control._tutorialDesc.text = Localization.Get("lb_tutorial_stage2_1");
                _tutorial0Control.SetArrowObj(TutorialManager.instance.TransPos(target, false), new Vector2(0.0f, 0.2f), false);
                break;
            case 1:
                GameTutorialEnd(true);
                break;
        }
    }

    /// <summary>
    /// Two steps: step 0 finds the level result popup and points at its next button, and step 1
    /// ends with an immediate hide.
    /// </summary>
    void PlayTutorial803()
    {
        Logger.Log("PlayTutorial803  step: " + tutorialStep);
        _pickCheck = false;

        GameObject target = null;
        string parPath = "LevelResultPopup";

        switch (tutorialStep)
        {
            case 0:

                GameObject RPrefab = Resources.Load("Prefabs/Stage/Tutorial/Tutorial_0_Control") as GameObject;
                GameObject RObjc = Instantiate(RPrefab) as GameObject;

                RObjc.name = "Tutorial_0_Control";
                RObjc.transform.parent = Tutorial_Root.instance.anchor;
                RObjc.transform.localPosition = new Vector3(0, 0, -50.0f);
                RObjc.transform.localScale = Vector3.one;

                _tutorial0Control = RObjc.GetComponent<Tutorial_0_Control>();
                _tutorial0Control.InitTutorialControl();
                _tutorial0Control.gameObject.SetActive(false);

                TutorialManager.instance.TutorialMaskShow();

                _tutorial0Control.ShowTutorial(-670.0f);
                _tutorial0Control.CancelShowSound();
                _tutorial0Control._arrowFinger.gameObject.SetActive(false);

                GameObject popup = GameObject.Find("UI_Popup/Camera_UI/UIControl/Anchor/" + parPath);
                target = popup.transform.Find("Popup/prot/BG/level_clear/normal/Buttons/Next_button").gameObject;
                TutorialManager.instance.HightLightOutsideObj(target);

                _tutorial0Control._tutorialDesc.text = Localization.Get("lb_tutorial_stage2_2");
                _tutorial0Control.SetArrowObj(TutorialManager.instance.TransPos(target, false), new Vector2(0.0f, 0.2f), false);
                break;
            case 1:
                GameTutorialEnd(true);
                break;
        }
    }

    /// <summary>
    /// Three in-game steps with the text at offset 50. Step 0 points at the mission info and blocks
    /// stage input, step 1 changes the text, and step 2 restores input, clears ignoreLevelLimit and
    /// ends.
    /// </summary>
    void PlayTutorial804()
    {
        Logger.Log("PlayTutorial804  step: " + tutorialStep);
        _pickCheck = false;

        GameObject target = null;

        switch (tutorialStep)
        {
            case 0:
                GameObject RPrefab = Resources.Load("Prefabs/Stage/Tutorial/Tutorial_0_Control") as GameObject;
                GameObject RObjc = Instantiate(RPrefab) as GameObject;

                RObjc.name = "Tutorial_0_Control";
                RObjc.transform.parent = Tutorial_Root.instance.anchor;
                RObjc.transform.localPosition = new Vector3(0, 0, -50.0f);
                RObjc.transform.localScale = Vector3.one;

                _tutorial0Control = RObjc.GetComponent<Tutorial_0_Control>();
                _tutorial0Control.InitTutorialControl();
                _tutorial0Control.gameObject.SetActive(false);
                
                TutorialManager.instance.TutorialMaskShow();

                _tutorial0Control.ShowTutorial(50.0f);
                _tutorial0Control.CancelShowSound();
                _tutorial0Control.SetSkipButtonPos(new Vector3(293, 628, 0));

                _tutorial0Control.ignoreLevelLimit = true;
                _tutorial0Control.tutorialTouch = true;

                _tutorial0Control._tutorialDesc.text = Localization.Get("lb_tutorial_stage3_1");

                target = GameObject.Find("Game/GameUIControl/Bg_2/MissionInfo");
                // HighLight is used here for an in-game object instead of HightLightOutsideObj,
                // which the popup steps use.
                TutorialManager.instance.HighLight(target);

                StageInputEnable = false;

                _tutorial0Control.SetArrowObj(TutorialManager.instance.TransPos(target, false), new Vector2(0.0f, -0.2f), true);
                break;
            case 1:
                StageInputEnable = false;
                TutorialManager.instance.TutorialMaskShow();
                _tutorial0Control.tutorialTouch = true;
                _tutorial0Control._tutorialDesc.text = Localization.Get("lb_tutorial_stage3_2");

                Invoke("ChangeTurorialTouchToTrue", 0.02f);
                break;
            case 2:
                _tutorial0Control.ignoreLevelLimit = false;
                StageInputEnable = true;
                GameTutorialEnd(false);
                break;
        }
    }

    /// <summary>
    /// Four in-game steps about the hammer item. Step 0 shows text, step 1 points at the item A
    /// button, step 2 points at the basehold given by TutorialManager.Tutorial_805_BaseHold, and
    /// step 3 ends. Stage input stays blocked throughout.
    /// </summary>
    void PlayTutorial805()
    {
        Logger.Log("PlayTutorial805  step: " + tutorialStep);
        _pickCheck = false;

        GameObject target = null;

        // The hammer count is checked on every call. If it drops to zero partway through, the next
        // step ends the tutorial instead of continuing.
        if (0 >= LPCommon.instance._dicInventory[CommonRewardType.CRT_HAMMER].nRemainCount)
        {
            GameTutorialEnd(false);
            return;
        }

        switch (tutorialStep)
        {
            case 0:
                GameObject RPrefab = Resources.Load("Prefabs/Stage/Tutorial/Tutorial_0_Control") as GameObject;
                GameObject RObjc = Instantiate(RPrefab) as GameObject;

                RObjc.name = "Tutorial_0_Control";
                RObjc.transform.parent = Tutorial_Root.instance.anchor;
                RObjc.transform.localPosition = new Vector3(0, 0, -50.0f);
                RObjc.transform.localScale = Vector3.one;

                _tutorial0Control = RObjc.GetComponent<Tutorial_0_Control>();
                _tutorial0Control.InitTutorialControl();
                _tutorial0Control.gameObject.SetActive(false);
                TutorialManager.instance.TutorialMaskShow();
                _tutorial0Control.ShowTutorial(-520.0f);
                _tutorial0Control.CancelShowSound();
                _tutorial0Control.tutorialTouch = true;
                _tutorial0Control._arrowFinger.gameObject.SetActive(false);
                _tutorial0Control._tutorialDesc.text = Localization.Get("lb_tutorial_stage9_1");

                StageInputEnable = false;
                break;
            case 1:
                StageInputEnable = false;
                _tutorial0Control.tutorialTouch = false;
                _tutorial0Control.ResetY(-350.0f);
                target = GameObject.Find("Game/GameUIControl/Button For ItemA");
                TutorialManager.instance.HighLight(target);
                _tutorial0Control._tutorialDesc.text = Localization.Get("lb_tutorial_stage9_2");
                _tutorial0Control.SetArrowObj(TutorialManager.instance.TransPos(target, true), new Vector2(0.0f, 0.17f), false);

                break;
            case 2:
                StageInputEnable = false;
                // The basehold coordinates are stored as a Vector2 and cast to int. For example,
                // (3, 5) selects GetBaseHold(3, 5).
                Vector2 basehold = TutorialManager.Tutorial_805_BaseHold;
                target = StageControl.instance._stage.GetBaseHold((int)basehold.x, (int)basehold.y).gameObject;
                _tutorial0Control.ResetY(-670.0f);
                TutorialManager.instance.HighLight(target);
                _tutorial0Control._tutorialDesc.text = Localization.Get("lb_tutorial_stage9_3");
                _tutorial0Control.SetArrowObj(TutorialManager.instance.TransPos(target, true), new Vector2(0.0f, 0.17f), false);

                break;
            case 3:
                GameTutorialEnd(false);
                break;
        }
    }


    /// <summary>
    /// Three steps on the level start popup: step 0 points at the first item slot, step 1 moves the
    /// highlight to the help button, and step 2 ends with an immediate hide. CheckTutorial ends
    /// this tutorial at once when the network is unreachable.
    /// </summary>
    void PlayTutorial807()
    {
        Logger.Log("PlayTutorial807  step: " + tutorialStep);
        _pickCheck = false;

        GameObject target = null;

        switch (tutorialStep)
        {
            case 0:
                GameObject RPrefab = Resources.Load("Prefabs/Stage/Tutorial/Tutorial_0_Control") as GameObject;
                GameObject RObjc = Instantiate(RPrefab) as GameObject;

                RObjc.name = "Tutorial_0_Control";
                RObjc.transform.parent = Tutorial_Root.instance.anchor;
                RObjc.transform.localPosition = new Vector3(0, 0, -50.0f);
                RObjc.transform.localScale = Vector3.one;

                _tutorial0Control = RObjc.GetComponent<Tutorial_0_Control>();
                _tutorial0Control.InitTutorialControl();
                _tutorial0Control.gameObject.SetActive(false);
                
                TutorialManager.instance.TutorialMaskShow();

                _tutorial0Control.ShowTutorial(-520.0f);
                _tutorial0Control.CancelShowSound();
                _tutorial0Control.tutorialTouch = false;
                _tutorial0Control._arrowFinger.gameObject.SetActive(false);

                target = GameObject.Find("UI_Popup/Camera_UI/UIControl/Anchor/LevelStartPopup/Popup/prot/items/item_slot_01");
                TutorialManager.instance.HightLightOutsideObj(target);
                _tutorial0Control._tutorialDesc.text = Localization.Get("lb_tutorial_new_stage17_1");
                _tutorial0Control.SetArrowObj(TutorialManager.instance.TransPos(target, false), new Vector2(0.0f, 0.26f), false);
                break;
            case 1:
                // The item slot highlight is cancelled before the help button is lit, so only one
                // target shows above the mask.
                TutorialManager.instance.CancelAllHighLight();
                _tutorial0Control.ShowTutorial(-520.0f);

                target = GameObject.Find("UI_Popup/Camera_UI/UIControl/Anchor/LevelStartPopup/Popup/prot/Help_button");
                TutorialManager.instance.HightLightOutsideObj(target);

                TutorialManager.instance.TutorialMaskShow();

                _tutorial0Control.SetArrowObj(TutorialManager.instance.TransPos(target, false), new Vector2(0, 0.2f), false);
                _tutorial0Control._tutorialDesc.text = Localization.Get("lb_tutorial_new_stage17_2");
                break;
            case 2:
                GameTutorialEnd(true);
                break;
        }
    }
    /// <summary>
    /// Two steps: step 0 points at item 4 of the first stage page, and step 1 ends. The overlay is
    /// placed at local z -500 here, while the other tutorials use -50.
    /// </summary>
    void PlayTutorial808()
    {
        Logger.Log("PlayTutorial808  step: " + tutorialStep);
        _pickCheck = false;

        GameObject target = null;

        switch (tutorialStep)
        {
            case 0:
                GameObject RPrefab = Resources.Load("Prefabs/Stage/Tutorial/Tutorial_0_Control") as GameObject;
                GameObject RObjc = Instantiate(RPrefab) as GameObject;

                RObjc.name = "Tutorial_0_Control";
                RObjc.transform.parent = Tutorial_Root.instance.anchor;
                RObjc.transform.localPosition = new Vector3(0, 0, -500.0f);
                RObjc.transform.localScale = Vector3.one;

                _tutorial0Control = RObjc.GetComponent<Tutorial_0_Control>();
                _tutorial0Control.InitTutorialControl();
                _tutorial0Control.gameObject.SetActive(false);
                
                TutorialManager.instance.TutorialMaskShow();

                _tutorial0Control.ShowTutorial(-520.0f);

                target = (HorizontalStageController.instance._scroll.mList[0] as HorizontalStage).GetItemAt(4).gameObject;
                TutorialManager.instance.HightLightOutsideObj(target);
                _tutorial0Control._tutorialDesc.text = Localization.Get("lb_00024");
                _tutorial0Control.SetArrowObj(TutorialManager.instance.TransPos(target, false), new Vector2(0.0f, -0.2f), true);
                break;
            case 1:
                GameTutorialEnd(false);
                break;
        }
    }

    //////////////////////////////////////

    void PlayTutorial9()
    {
        // Steps 0 and 2 load "9_1" and "9_2", and steps 1 and 3 hide the overlay. Step 4 shows
        // closing text and clears the manual jewel flag, and step 5 ends.
        Logger.Log("PlayTutorial9  step: " + tutorialStep);

        switch (tutorialStep)
        {
            case 0:
                GameObject RPrefab = Resources.Load("Prefabs/Stage/Tutorial/Tutorial_0_Control") as GameObject;
                GameObject RObjc = Instantiate(RPrefab) as GameObject;

                RObjc.name = "Tutorial_0_Control";
                RObjc.transform.parent = Tutorial_Root.instance.anchor;
                RObjc.transform.localPosition = new Vector3(0, 0, -50.0f);
                RObjc.transform.localScale = Vector3.one;

                _tutorial0Control = RObjc.GetComponent<Tutorial_0_Control>();
                _tutorial0Control.InitTutorialControl();
                _tutorial0Control.gameObject.SetActive(false);

                TutorialManager.instance.TutorialMaskShow();

                _tutorial0Control.ShowTutorial(-520.0f);
                _tutorial0Control.CancelShowSound();
                _tutorial0Control.tutorialTouch = false;
                _pickCheck = true;

                _pickJewelList.Clear();


                TutorialManager.instance.TutorialMaskShow();

                _tutorial0Control.ShowTutorial(-520.0f);

                _pickCheck = true;

                AddJewelData("9_1");

                _tutorial0Control._tutorialDesc.text = Localization.Get("tt_9_2");

                break;
            case 1:
                TutorialManager.instance.TutorialMaskHide();
                _tutorial0Control.HideTutorial(true);

                break;
            case 2:
                TutorialManager.instance.TutorialMaskShow();

                _tutorial0Control.ShowTutorial(-520.0f);

                _pickCheck = true;
                AddJewelData("9_2");

                _tutorial0Control._tutorialDesc.text = Localization.Get("tt_9_3");


                break;
            case 3:
                TutorialManager.instance.TutorialMaskHide();
                _tutorial0Control.HideTutorial(true);
                break;
            case 4:
                TutorialManager.instance.TutorialMaskShow();



                _tutorial0Control.ShowTutorial(-520.0f);
                _tutorial0Control._arrowFinger.gameObject.SetActive(false);
                _tutorial0Control.tutorialTouch = true;
                _makeJewelManual = false;
                _tutorial0Control._tutorialDesc.text = Localization.Get("tt_9_4");
                break;
            case 5:
                GameTutorialEnd(false);
                break;
        }
    }

    /// <summary>
    /// Plays one level-start table step per call. It finds the table for the tutorial number, then
    /// the entry whose iStep equals step, and ends the tutorial if either search fails. Then it
    /// builds the overlay on step 1, places the text, lights the entry's path and advances step.
    /// </summary>
    void PlayTutorialLevelStartMain()
    {
        GameObject target = null;
        bool check = false;

        LevelStartTutorialDatas data = new LevelStartTutorialDatas();

        // Searches linearly for the table whose iLevel equals the tutorial number. The loader
        // merges entries with the same ID, so each level has at most one table.
        foreach (LevelStartTutorialDatas temp in _TutorialLevelStartInfoList)
        {
            if (temp.iLevel == tutorialNumber)
            {
                data = temp;
                check = true;
                break;
            }
        }

        if (!check)
        {
            GameTutorialEnd(false);
            return;
        }

        check = false;

        LevelStartTutorialData stepData = new LevelStartTutorialData();
        // Running past the last entry is how a table tutorial finishes. For example, a level with
        // steps 1 and 2 shows them on two calls, and on the third call step is 3, nothing matches,
        // and the tutorial ends.
        foreach (LevelStartTutorialData temp in data.dataList)
        {
            if (temp.iStep == step)
            {
                stepData = temp;
                check = true;
                break;
            }
        }

        if (!check)
        {
            GameTutorialEnd(false);
            return;
        }

        // Only step 1 builds the overlay; every later step uses the one built here.
        if (step == 1)
        {
            GameObject RPrefab = Resources.Load("Prefabs/Stage/Tutorial/Tutorial_0_Control") as GameObject;
            GameObject RObjc = Instantiate(RPrefab) as GameObject;

            RObjc.name = "Tutorial_0_Control";
            RObjc.transform.parent = Tutorial_Root.instance.anchor;
            RObjc.transform.localPosition = new Vector3(0, 0, -50.0f);
            RObjc.transform.localScale = Vector3.one;

            _tutorial0Control = RObjc.GetComponent<Tutorial_0_Control>();
            _tutorial0Control.InitTutorialControl();
        }

        TutorialManager.instance.TutorialMaskShow();
        _tutorial0Control.CancelShowSound();

        // Step 1 shows the overlay at the entry's PosY. Later steps call ResetY only when the
        // offset changes. For example, PosY values of -520, -520 and -300 give ShowTutorial(-520)
        // twice and then ResetY(-300).
        if (step == 1)
        {
            offsetY = stepData.iPosY;
            _tutorial0Control.ShowTutorial(offsetY);
        }
        else
        {
            if (offsetY != stepData.iPosY)
            {
                offsetY = stepData.iPosY;
                _tutorial0Control.ResetY(offsetY);
            }
            else
            {
                _tutorial0Control.ShowTutorial(offsetY);
            }
        }

        // An empty Text attribute keeps the previous step's text on screen.
        if (stepData.strText != string.Empty)
        {
            _tutorial0Control._tutorialDesc.text = Localization.Get(stepData.strText);
        }

        // All highlights are cancelled first, so only this step's target stays lit.
        TutorialManager.instance.CancelAllHighLight();
        if (stepData.isButton)
        {
            _tutorial0Control.tutorialTouch = false;
            // Button steps pass the path and the ButtonEnable flag to getButtonForTutorial.
            TutorialManager.instance.getButtonForTutorial(stepData.strButtonPath, stepData.isButtonJump);
        }
        else
        {
            _tutorial0Control.tutorialTouch = true;
        }

        // This runs for non-button steps too, so a path alone lights an object without handing it
        // to getButtonForTutorial.
        if (stepData.strButtonPath != string.Empty)
        {
            target = GameObject.Find(stepData.strButtonPath);
            TutorialManager.instance.HightLightOutsideObj(target);
        }

        step++;
    }

    void PlayTutorialStageMain()
    {
        // A swap step is followed by this one call, which only hides the overlay and clears the
        // flag. For example, step 1 with a swap sets swapState and step 2, the next call hides the
        // overlay, and the call after that shows step 2.
        if (swapState)
        {
            swapWait();
            swapState = false;
            return;
        }

        bool check = false;

        TutorialStepInfos data = new TutorialStepInfos();

        // The first table whose iStageID equals the tutorial number is used. When none matches,
        // the tutorial ends.
        foreach (TutorialStepInfos temp in _tutorialStepInfoLists)
        {
            if (temp.iStageID == tutorialNumber)
            {
                data = temp;
                check = true;
                break;
            }
        }

        if (!check)
        {
            GameTutorialEnd(false);
            return;
        }

        check = false;

        TutorialStepInfo stepData = new TutorialStepInfo();
        foreach (TutorialStepInfo temp in data.StepInfos)
        {
            if (temp.iStep == step)
            {
                stepData = temp;
                check = true;
                break;
            }
        }

        if (!check)
        {
            GameTutorialEnd(false);
            return;
        }

        // Step 1 builds the overlay, keeps it inactive and puts the skip button at the default
        // position.
        if (step == 1)
        {
            GameObject RPrefab = Resources.Load("Prefabs/Stage/Tutorial/Tutorial_0_Control") as GameObject;
            GameObject RObjc = Instantiate(RPrefab) as GameObject;

            RObjc.name = "Tutorial_0_Control";
            RObjc.transform.parent = Tutorial_Root.instance.anchor;
            RObjc.transform.localPosition = new Vector3(0, 0, -50.0f);
            RObjc.transform.localScale = Vector3.one;

            _tutorial0Control = RObjc.GetComponent<Tutorial_0_Control>();
            _tutorial0Control.InitTutorialControl();
            _tutorial0Control.gameObject.SetActive(false);

            _tutorial0Control.SetSkipButtonPos(new Vector3(293, 628, 0));
        }

        // A step counts as a swap only when all four pick coordinates are not -1. With (2, 3) and
        // (2, 4) both cells become pickable. With (2, 3) and (-1, 4) it is a plain step:
        // _pickCheck is still set and the list stays empty, so no jewel can be picked.
        _pickJewelList.Clear();
        // 스왑 스텝이면
        if (stepData.ePickJewel_1.x != -1 && stepData.ePickJewel_1.y != -1 && stepData.ePickJewel_2.x != -1 && stepData.ePickJewel_2.y != -1)
        {
            AddPickJewel(stepData.ePickJewel_1.x, stepData.ePickJewel_1.y);
            AddPickJewel(stepData.ePickJewel_2.x, stepData.ePickJewel_2.y);

            _pickCheck = true;
            swapState = true;
            _tutorial0Control.tutorialTouch = false;
        }
            // 스왑 없는 스텝.
        else
        {
            _pickCheck = true;
            swapState = false;
            _tutorial0Control.tutorialTouch = true;
        }

        // The old highlights are turned off first. Then the swap cells are added to the highlight
        // list, so they light up together with any cells from the referenced highlight set.
        removeHighLightJewel();

        if (_pickJewelList.Count > 0)
        {
            _highLightJewelList.AddRange(_pickJewelList);
        }

        // An ID of 0 or less means no highlight set. The first set with a matching iID is used,
        // and its cells are added one by one.
        if (stepData.iHighLightJewel_ID > 0)
        {
            foreach (TutorialHighLightJewelInfo highLightInfo in _tutorialHighJewels)
            {
                if (highLightInfo.iID == stepData.iHighLightJewel_ID)
                {
                    foreach (TutorialPos pos in highLightInfo.HighLightJewels)
                    {
                        AddHighLightJewel(pos.x, pos.y);
                    }

                    break;
                }
            }
        }

        if (_highLightJewelList.Count > 0)
        {
            HighLightSelectJewel(_highLightJewelList, true);
        }

        // FingerAnimState.None hides the finger. Any other state places it at the entry's finger
        // position and plays that animation.
        if (stepData.eState != FingerAnimState.None)
        {
            _tutorial0Control._arrowFinger.gameObject.SetActive(true);
            _tutorial0Control._arrowFinger.transform.localPosition = new Vector3(stepData.eFingerPos.x, stepData.eFingerPos.y, 0);
            _tutorial0Control.PlayFingerAnim(stepData.eState);
        }
        else
        {
            _tutorial0Control._arrowFinger.gameObject.SetActive(false);
        }

        // An ID of 0 or less leaves the column queues as they are. Otherwise all nine queues are
        // emptied and refilled from the first matching stack, and makeJewelManual turns true.
        if (stepData.iJewelStack_ID > 0)
        {
            _makeJewelManual = true;
            InitManualJewelStack();
            foreach (TutorialJewelStackInfo stackInfo in _tutorialJewelStacks)
            {
                if (stackInfo.iID == stepData.iJewelStack_ID)
                {
                    foreach (JewelStack stack in stackInfo.JewelStacks)
                    {
                        PushManualJewelStack(stack.eColor, stack.pos);
                    }

                    break;
                }
            }
        }

        TutorialManager.instance.TutorialMaskShow();

        // Only the y of TextPos is used for the overlay, in the same way as PosY in the
        // level-start tables.
        if (step == 1)
        {
            offsetY = stepData.TextPos.y;
            _tutorial0Control.ShowTutorial(offsetY);
        }
        else
        {
            if (offsetY != stepData.TextPos.y)
            {
                offsetY = stepData.TextPos.y;
                _tutorial0Control.ResetY(offsetY);

                // The overlay object is turned back on if it is inactive, as it can be after an
                // earlier step hid it.
                if (!_tutorial0Control.gameObject.activeSelf)
                {
                    _tutorial0Control.gameObject.SetActive(true);
                }
            }
            else
            {
                _tutorial0Control.ShowTutorial(offsetY);
            }
        }

        if (stepData.strText != string.Empty)
        {
            _tutorial0Control._tutorialDesc.text = Localization.Get(stepData.strText);
        }

        // Incremented only on the path that showed an entry. The swap-wait call and the ending
        // paths return before reaching this line.
        step++;
    }

    /// <summary>
    /// Uncovers the board for the swap by hiding the mask and the overlay. PlayTutorialStageMain
    /// calls it in place of a step while swapState is set.
    /// </summary>
    public void swapWait()
    {
        TutorialManager.instance.TutorialMaskHide();

        _tutorial0Control.HideTutorial(true);
    }

    /// <summary>
    /// Because _stage is static, clearing it here clears it for every instance until NewStage runs
    /// again.
    /// </summary>
    void Destroy()
    {
        _stage = null;
        _tutorial0Control = null;

        _highLightArrowlList.Clear();
        removeHighLightJewel();
        _pickJewelList.Clear();
    }

    void Update()
    {
    }

    /// <summary>
    /// Sets the shared stage that every board method in this class works on.
    /// </summary>
    public static void NewStage(Stage s)
    {
        _stage = s;
    }

    ///////////////////////
    // 프로퍼티
    ///////////////////////

    public int tutorialStep
    {
        // Plain wrapper over _tutorialStep, which the scripted methods switch on and CheckTutorial
        // increments.
        set { _tutorialStep = value; }
        get { return _tutorialStep; }
    }
    public int tutorialNumber
    {
        set { _tutorialNumber = value; }
        get { return _tutorialNumber; }
    }


    /// <summary>
    /// True from the moment tutorialStep leaves -1 until GameTutorialEnd sets it back to -1.
    /// </summary>
    public bool isOngoing
    {
        get { return tutorialStep != -1; }
    }

    /// <summary>
    /// Plays one step of the given tutorial and, unless that step ended it, moves tutorialStep on
    /// by one. Callers run a tutorial by calling this once per step. The ignoreLevelLimit argument
    /// bypasses the level check, and type chooses the table method for numbers without a scripted
    /// method.
    /// </summary>
    public void CheckTutorial(int tutorialNumber, bool ignoreLevelLimit = false, TutorialType type = TutorialType.None)
    {
        // Number -1 with a non-Stage type only triggers equipment use when a StageControl exists.
        // No tutorial state is touched.
        if (tutorialNumber == -1 && type != TutorialType.Stage)
        {
            if (StageControl.instance != null)
            {
                StageControl.instance.useEquipment();
            }
            tutorialCheck = false;
            return;
        }

        // 이미 본 튜토리얼이면
        if (type == TutorialType.Stage && TutorialManager.instance.IsStudyed((TutorialManager.TutorialStep)tutorialNumber))
        {
            // A Stage tutorial that TutorialManager already records as studied is skipped. The
            // stage's tutorialIndex is cleared and equipment use goes ahead.
            tutorialCheck = false;
            StageControl.instance.tutorialIndex = -1;
            StageControl.instance.useEquipment();
            return;
        }

        // The tutorial root is activated and earlier highlights are cancelled before any step is
        // built. GameTutorialEnd deactivates the root again.
        Tutorial_Root.instance.gameObject.SetActive(true);
        TutorialManager.instance.CancelAllHighLight();
        bool check = true;

        _tutorialNumber = tutorialNumber;

        isEnd = false;

        int clickLevel = LPCommon.instance.clickedLevel;
        int lastLevel = LPCommon.instance.lastLevel;

        if (type != TutorialType.None)
        {
            _tutorialType = type;
        }

        // 뒤로가기 버튼 비활성화
        if (GameUIControl.instance)
        {
            GameUIControl.instance.DisableRecordPauseButton();
        }

        // The tutorial plays only when lastLevel is at or below clickedLevel, or when the caller
        // waives the check. For example, lastLevel 12 with clickedLevel 10 ends at once, and
        // clickedLevel 12 plays.
        if (lastLevel <= clickLevel || ignoreLevelLimit)
        {
            // The XML is loaded on first use. Stage and level-start tables come from the same
            // document in one pass.
            if (_tutorialStepInfoLists.Count == 0)
            {
                LoadTutorialData();
            }

            switch (tutorialNumber)
            {
                //story
                case 800:
                    PlayTutorial800();
                    break;
                case 802:
                    PlayTutorial802();
                    break;
                case 804:
                    PlayTutorial804();
                    break;
                case 805:
                    PlayTutorial805();
                    break;
                case 807:

                    // Tutorial 807 ends immediately without a network connection, before any
                    // overlay is built.
                    if (!NetworkProxy.isNetWorkReachable())
                    {
                        GameTutorialEnd(true);
                        break;
                    }

                    PlayTutorial807();
                    break;
                case 808:
                    PlayTutorial808();
                    break;
                case 809:
                    PlayTutorial809();
                    break;
                case 810:
                    PlayTutorial810();
                    break;
                case 811:
                    PlayTutorial811();
                    break;
                case 812:
                    PlayTutorial812();
                    break;
                case 813:
                    PlayTutorial813();
                    break;
                case 817:
                    PlayTutorial817();
                    break;
                case 818:
                    PlayTutorial818();
                    break;
                case 819:
                    PlayTutorial819();
                    break;
                case 820:
                    PlayTutorial820();
                    break;
                case 821:
                    PlayTutorial821();
                    break;
                case 822:
                    PlayTutorial822();
                    break;
                    // trigger step
                default:
                    // Numbers without a scripted case are played from the tables only for the
                    // Stage and LevelStart types. For any other type nothing runs, yet
                    // tutorialStep is still incremented.
                    if (_tutorialType == TutorialType.Stage)
                    {
                        PlayTutorialStageMain();
                    }
                    else if (_tutorialType == TutorialType.LevelStart)
                    {
                        PlayTutorialLevelStartMain();
                    }
                    break;
            }
        }
        else
        {
            GameTutorialEnd(true);
        }

        // When the step ended the tutorial, GameTutorialEnd has already set tutorialStep to -1, so
        // it is not incremented.
        if (check && !isEnd)
        {
            tutorialStep++;
        }

        tutorialCheck = false;

        // The callback fires once, only on the call that ended the tutorial, and is cleared so
        // that a later tutorial does not fire it again.
        if (isEnd && callback != null)
        {
            callback();
            callback = null;
        }

        // Here tutorialNumber is the parameter, not the property. Nothing is sent after an ending
        // step, because tutorialStep is then -1. For example, after step 0 of 812 it sends
        // "index812" and "step1".
        if (tutorialNumber != -1 && tutorialStep > 0)
        {
            NewbieDotController.Send("tur", "show", "index" + tutorialNumber, "step" + tutorialStep);
        }
    }

    /// <summary>
    /// Read-only view of _makeJewelManual, true while a step's jewel stack is loaded into the
    /// column queues.
    /// </summary>
    public bool makeJewelManual
    {
        get { return _makeJewelManual; }
    }

    /// <summary>
    /// Can be called any number of times. It allocates a queue only for a null slot and then
    /// empties all nine queues.
    /// </summary>
    public void InitManualJewelStack()
    {
        for (int i = 0; i < _manualJewelStack.Length; i++)
        {
            if (_manualJewelStack[i] == null)
            {
                _manualJewelStack[i] = new Queue<Category>();
            }
            _manualJewelStack[i].Clear();
        }
    }

    /// <summary>
    /// baseholdX is used directly as the array index, so values outside 0 to 8 throw
    /// IndexOutOfRangeException. The value comes from a JewelStackPos attribute or from a
    /// _tutorialLists entry.
    /// </summary>
    private void PushManualJewelStack(Category category, int baseholdX)
    {
        _manualJewelStack[baseholdX].Enqueue(category);
    }

    /// <summary>
    /// Returns queued categories for a column in first-in, first-out order. For example, if column
    /// 2 holds Red and then Blue, the calls return Red, then Blue, and the third logs a warning and
    /// returns a random category from 0 up to maxCategory minus 1.
    /// </summary>
    public Category GetManualCategory(int baseholdX)
    {
        if (_manualJewelStack[baseholdX].Count > 0)
        {
            return _manualJewelStack[baseholdX].Dequeue();
        }
        else
        {
            Logger.LogWarning("have not jewel into stack[] X = " + baseholdX);
            return (Category)Random.Range(0, _stage.controls.maxCategory);
        }
    }

    /// <summary>
    /// With _pickCheck off, every jewel passes. With it on, the jewel's grid position must equal a
    /// listed cell. For example, with picks (2, 3) and (2, 4), a jewel at (2, 3) passes and one at
    /// (3, 3) is refused.
    /// </summary>
    public bool CheckPickJewel(Jewel jewel)
    {
        if (_pickCheck)
        {
            Vector2 jewelPos = new Vector2();
            jewelPos.x = (float)jewel.x;
            jewelPos.y = (float)jewel.y;

            if (_pickJewelList.Contains(jewelPos))
            {
                return true;
            }
            else
            {
                return false;
            }
        }
        else
        {
            return true;
        }
    }

    /// <summary>
    /// Only records the cell. HighLightSelectJewel is what turns the highlight on.
    /// </summary>
    private void AddHighLightJewel(int x, int y)
    {
        _highLightJewelList.Add(new Vector2(x, y));
    }

    /// <summary>
    /// Each recorded (x, y) is cast back to int and used to index baseholds[x][y], so every
    /// recorded cell must exist on the current stage.
    /// </summary>
    public void removeHighLightJewel()
    {
        foreach (Vector2 temp in _highLightJewelList)
        {
            _stage.baseholds[(int)temp.x][(int)temp.y].TutorialHighLight(false);
        }

        _highLightJewelList.Clear();
    }

    /// <summary>
    /// The cell goes into both lists, so removeHighLightJewel turns off its highlight and
    /// RemoveHighLightArrow takes its decoration off.
    /// </summary>
    private void AddHighLightArrow(int x, int y)
    {
        _highLightJewelList.Add(new Vector2(x, y));
        _highLightArrowlList.Add(new Vector2(x, y));
        _stage.baseholds[x][y].EquipCakeArrowDeco();
    }

    /// <summary>
    /// Removes the decoration from every recorded basehold and then empties the list.
    /// </summary>
    private void RemoveHighLightArrow()
    {
        for (int i = 0; i < _highLightArrowlList.Count; i++)
        {
            Vector2 arrow = _highLightArrowlList[i];
            _stage.baseholds[(int)arrow.x][(int)arrow.y].DestroyCakeArrowDeco();
        }

        _highLightArrowlList.Clear();
    }

    private void AddPickJewel(int x, int y)
    {
        _pickJewelList.Add(new Vector2(x, y));
    }

    /// <summary>
    /// Turns highlights on or off for each listed cell, depending on highlighted, without changing
    /// the list.
    /// </summary>
    private void HighLightSelectJewel(List<Vector2> jewelList, bool highlighted = true)
    {
        for (int i = 0; i < jewelList.Count; i++)
        {
            Vector2 temp = jewelList[i];

            _stage.baseholds[(int)temp.x][(int)temp.y].TutorialHighLight(highlighted);
        }
    }

    /// <summary>
    /// Ends the running tutorial and clears all of its state. With immediately set, the overlay is
    /// hidden at once; otherwise DestroyHidePopup is used. isUseEquipment false stops the equipment
    /// use at the end, as PlayTutorial8 needs when it chains into another tutorial.
    /// </summary>
    public void GameTutorialEnd(bool immediately = false, bool isUseEquipment = true)
    {

        if (GameUIControl.instance)
        {
            GameUIControl.instance.background.isHighlightMission = false;
        }

        // This must run before _tutorialType is reset to None below, or Stage tutorials would
        // never be recorded as studied.
        if (_tutorialType == TutorialType.Stage)
        {
            TutorialManager.instance.AddTutorialStep((TutorialManager.TutorialStep)_tutorialNumber);
        }

        step = 1;
        swapState = false;
        offsetY = 0.0f;
        _tutorialType = TutorialType.None;

        removeHighLightJewel();

        RemoveHighLightArrow();

        // Every basehold on the stage is unhighlighted, not only those recorded in the highlight
        // lists.
        if (_stage)
        {
            List<BaseHold> baseholds = _stage.CollectBaseHold();

            foreach (BaseHold baseHold in baseholds)
            {
                baseHold.highlighted = false;
            }
        }

        if (GameUIControl.instance)
        {
            GameUIControl.instance.background.SetAvatorState(AvatorState.Idle);
            GameUIControl.instance.EnableRecordPauseButton();
        }
        _pickCheck = false;
        _pickJewelList.Clear();

        removeHighLightJewel();

        _makeJewelManual = false;
        InitManualJewelStack();

        // The stage's tutorialIndex is cleared so that the stage no longer reports a tutorial in
        // progress.
        if (_stage)
        {
            _stage.controls.tutorialIndex = -1;
        }

        tutorialStep = -1;
        _highLightArrowlList.Clear();
        TutorialManager.instance.Clear();

        if (_tutorial0Control)
        {
            // The skip button goes back to its default position before the overlay is hidden,
            // undoing steps that moved it.
            _tutorial0Control.SetSkipButtonPos(new Vector3(293, 628, 0));

            if (immediately)
            {
                _tutorial0Control.ImmediatelyHide();
            }
            else
            {
                _tutorial0Control.DestroyHidePopup();
            }

            _tutorial0Control = null;
        }
        // isEnd is set for CheckTutorial, which uses it to skip the step increment and fire the
        // callback.
        isEnd = true;

        // Stage input is re-enabled only if a step changed it through the StageInputEnable setter.
        // For example, 804 sets it false at step 0, and this turns it back on.
        if (_stageInputEnable != -1)
        {
            StageInputEnable = true;
            _stageInputEnable = -1;
        }

        ExcuteExtandOperate();

        // Equipment use runs only when StageControl's tutorialIndex is -1 and the caller allows
        // it.
        if (StageControl.instance != null && StageControl.instance.tutorialIndex == -1 && isUseEquipment)
        {
            StageControl.instance.useEquipment();
        }

        Tutorial_Root.instance.gameObject.SetActive(false);
    }

    /// <summary>
    /// The action is cleared after it runs, so a second GameTutorialEnd does not repeat it.
    /// </summary>
    private void ExcuteExtandOperate()
    {
        if (extandOperate != null)
        {
            extandOperate();
        }

        extandOperate = null;
    }

    /// <summary>
    /// Write-only. Any assignment marks input as changed for GameTutorialEnd, and it sets the
    /// stage's inputEnabled only when StageControl and its stage exist.
    /// </summary>
    public bool StageInputEnable
    {
        set
        {
            _stageInputEnable = 1;

            if (StageControl.instance && StageControl.instance._stage)
            {
                StageControl.instance._stage.inputEnabled = value;
            }
        }
    }

    //튜토리얼 1

    public class TutorialOne : Stage.IEvent
    {
        System.Action<Stage> _action;

        public TutorialOne(Stage s)
        {
            Logger.Log("TutorialOne(Stage s) ");
        }


        /// <summary>
        /// Removes itself the first time the stage processes it, so it runs once and only logs.
        /// </summary>
        public void Process(Stage s)
        {
            Logger.Log("Process(Stage s) ");
            s.Remove(this);
        }
    }


    ///////////////////////
    // 파싱
    ///////////////////////

    public TutorialStepInfo LoadStepInfo(XmlNode StageInfo)
    {
        // Builds one step from the attributes of one Stage node. Every attribute read here must
        // exist: a missing one makes the indexer return null and .Value throw
        // NullReferenceException, and a non-integer value makes int.Parse throw FormatException.
        // Pick coordinates of -1 mark a step without a swap.
        TutorialStepInfo tempInfo = new TutorialStepInfo();

        tempInfo.iStep = int.Parse(StageInfo.Attributes["Step"].Value);
        tempInfo.strText = StageInfo.Attributes["Text"].Value;
        tempInfo.ePickJewel_1.x = int.Parse(StageInfo.Attributes["PickJewel_1_X"].Value);
        tempInfo.ePickJewel_1.y = int.Parse(StageInfo.Attributes["PickJewel_1_Y"].Value);
        tempInfo.ePickJewel_2.x = int.Parse(StageInfo.Attributes["PickJewel_2_X"].Value);
        tempInfo.ePickJewel_2.y = int.Parse(StageInfo.Attributes["PickJewel_2_Y"].Value);

        tempInfo.eFingerPos.x = int.Parse(StageInfo.Attributes["FingerPos_X"].Value);
        tempInfo.eFingerPos.y = int.Parse(StageInfo.Attributes["FingerPos_Y"].Value);

        // The number is mapped case by case to FingerAnimState. A number matching no case leaves
        // eState at the enum's default value.
        switch (int.Parse(StageInfo.Attributes["FingerAnimState"].Value))
        {
            case (int)FingerAnimState.None:
                tempInfo.eState = FingerAnimState.None;
                break;
            case (int)FingerAnimState.UpToDown:
                tempInfo.eState = FingerAnimState.UpToDown;
                break;
            case (int)FingerAnimState.DownToUp:
                tempInfo.eState = FingerAnimState.DownToUp;
                break;
            case (int)FingerAnimState.LeftDown:
                tempInfo.eState = FingerAnimState.LeftDown;
                break;
            case (int)FingerAnimState.LeftUp:
                tempInfo.eState = FingerAnimState.LeftUp;
                break;
            case (int)FingerAnimState.RightUp:
                tempInfo.eState = FingerAnimState.RightUp;
                break;
            case (int)FingerAnimState.RightDown:
                tempInfo.eState = FingerAnimState.RightDown;
                break;
            // The literal 6 maps to Holding.
            case 6:
                tempInfo.eState = FingerAnimState.Holding;
                break;

        }

        // IDs of 0 or less mean the step has no highlight set or no jewel stack, as
        // PlayTutorialStageMain checks with greater than 0.
        tempInfo.iHighLightJewel_ID = int.Parse(StageInfo.Attributes["HighLightJewel_ID"].Value);
        tempInfo.iJewelStack_ID = int.Parse(StageInfo.Attributes["JewelStack_ID"].Value);

        tempInfo.TextPos.x = int.Parse(StageInfo.Attributes["TextPosX"].Value);
        tempInfo.TextPos.y = int.Parse(StageInfo.Attributes["TextPosY"].Value);

        return tempInfo;
    }

    /// <summary>
    /// Parses the downloaded TutorialData XML into the stage tables, highlight sets and jewel
    /// stacks, then the level-start tables. The three stage lists are cleared first, so a reload
    /// replaces them. If the download returns no TextAsset, ta.text throws.
    /// </summary>
    public void LoadTutorialData()
    {
        TextAsset ta = LPDownload.instance.Load(LPDownload.eResourceType.XML, "TutorialData") as TextAsset;

        XmlDocument doc = new XmlDocument();
        doc.LoadXml(ta.text);

        _tutorialStepInfoLists.Clear();
        _tutorialHighJewels.Clear();
        _tutorialJewelStacks.Clear();

        #region GatherData

        XmlNodeList Stages = doc.SelectNodes("/TutorialData/Stages/Stage");

        if (Stages != null)
        {
            foreach (XmlNode StageInfo in Stages)
            {
                int tempstagenum = int.Parse(StageInfo.Attributes["ID"].Value);
                bool tempcheck = false;

                foreach (TutorialStepInfos temp in _tutorialStepInfoLists)
                {
                    if (temp.iStageID == tempstagenum)
                    {

                        // TutorialStepInfos is a struct, so temp is a copy. Adding to it still
                        // reaches the stored table because StepInfos is a shared List reference.
                        temp.StepInfos.Add(LoadStepInfo(StageInfo));
                        tempcheck = true;

                        break;
                    }
                }

                // Each Stage node is one step. The first node with a new ID starts a table, and
                // later nodes with that ID are appended in document order.
                if (!tempcheck)
                {
                    TutorialStepInfos temp = new TutorialStepInfos();
                    temp.iStageID = tempstagenum;
                    temp.StepInfos = new List<TutorialStepInfo>();
                    temp.StepInfos.Clear();
                    temp.StepInfos.Add(LoadStepInfo(StageInfo));

                    _tutorialStepInfoLists.Add(temp);
                }

            }


        }

        #endregion

        #region Highlights
        XmlNodeList HighLights = doc.SelectNodes("/TutorialData/HighLightJewels/HighLightJewel");

        if (HighLights != null)
        {
            foreach (XmlNode Info in HighLights)
            {
                TutorialHighLightJewelInfo temp = new TutorialHighLightJewelInfo();
                temp.iID = int.Parse(Info.Attributes["ID"].Value);
                temp.HighLightJewels = new List<TutorialPos>();
                temp.HighLightJewels.Clear();

                // Reads numbered coordinate pairs until the first missing or empty pair. For
                // example, HighLightJewel_1_X/Y and _2_X/Y followed by no _3 gives two positions.
                // At most 998 pairs are read.
                for (int i = 1; i < 999; i++)
                {
                    string strX = "HighLightJewel_" + i + "_X";
                    string strY = "HighLightJewel_" + i + "_Y";

                    if (Info.Attributes[strX] == null || Info.Attributes[strY] == null)
                    {
                        break;
                    }

                    if (Info.Attributes[strX].Value == string.Empty || Info.Attributes[strY].Value == string.Empty)
                    {
                        break;
                    }
                    TutorialPos tempPos;
                    tempPos.x = int.Parse(Info.Attributes[strX].Value);
                    tempPos.y = int.Parse(Info.Attributes[strY].Value);

                    temp.HighLightJewels.Add(tempPos);

                    _tutorialHighJewels.Add(temp);
                }
            }
        }
        #endregion

        #region JewelStacks
        XmlNodeList JewelStacks = doc.SelectNodes("/TutorialData/JewelStacks/JewelStack");
        if (JewelStacks != null)
        {
            foreach (XmlNode Info in JewelStacks)
            {
                TutorialJewelStackInfo temp = new TutorialJewelStackInfo();
                temp.iID = int.Parse(Info.Attributes["ID"].Value);
                temp.JewelStacks = new List<JewelStack>();
                temp.JewelStacks.Clear();



                // Reads numbered colour and column pairs in the same way, stopping at the first
                // gap. For example, JewelStackColor_1 "Green" with JewelStackPos_1 "4" queues
                // Green in column 4.
                for (int i = 1; i < 999; i++)
                {
                    string strC = "JewelStackColor_" + i;
                    string strP = "JewelStackPos_" + i;

                    if (Info.Attributes[strC] == null || Info.Attributes[strP] == null)
                    {
                        break;
                    }

                    if (Info.Attributes[strC].Value == string.Empty || Info.Attributes[strP].Value == string.Empty)
                    {
                        break;
                    }

                    JewelStack tempStack;

                    tempStack.pos = int.Parse(Info.Attributes[strP].Value);
                    // Yellow is the default, so a colour string that matches none of the names
                    // below is read as Yellow.
                    tempStack.eColor = Category.Yellow;
                    string colorStr = Info.Attributes[strC].Value;

                    if (colorStr == "Yellow")
                        tempStack.eColor = Category.Yellow;
                    else if (colorStr == "Brown")
                        tempStack.eColor = Category.Brown;
                    else if (colorStr == "Green")
                        tempStack.eColor = Category.Green;
                    else if (colorStr == "Blue")
                        tempStack.eColor = Category.Blue;
                    else if (colorStr == "White")
                        tempStack.eColor = Category.White;
                    else if (colorStr == "Pink")
                        tempStack.eColor = Category.Pink;
                    else if (colorStr == "Red")
                        tempStack.eColor = Category.Red;


                    temp.JewelStacks.Add(tempStack);
                }

                _tutorialJewelStacks.Add(temp);
            }
        }
        #endregion

        // The level-start tables are read from the same parsed document.
        LoadLevelStartTutorialData(doc);

    }

    /// <summary>
    /// Builds one level-start step. Only the exact text "1" counts as true for isButton and
    /// ButtonEnable, and every attribute must be present.
    /// </summary>
    private LevelStartTutorialData LoadLevelStartData(XmlNode LevelStartInfo)
    {
        LevelStartTutorialData tempInfo = new LevelStartTutorialData();

        tempInfo.iStep = int.Parse(LevelStartInfo.Attributes["Step"].Value);
        tempInfo.strText = LevelStartInfo.Attributes["Text"].Value;
        tempInfo.isButton = LevelStartInfo.Attributes["isButton"].Value == "1" ? true : false;
        bool tmpCheck = false;
        tmpCheck = LevelStartInfo.Attributes["ButtonEnable"].Value == "1" ? true : false;
        tempInfo.isButtonJump = tmpCheck;
        tempInfo.strButtonPath = LevelStartInfo.Attributes["path"].Value;
        tempInfo.iPosY = int.Parse(LevelStartInfo.Attributes["PosY"].Value);

        return tempInfo;
    }

    /// <summary>
    /// Groups MissionStart nodes by ID in document order in the same way the stage tables are
    /// grouped, replacing any previous level-start tables.
    /// </summary>
    void LoadLevelStartTutorialData(XmlDocument doc)
    {
        _TutorialLevelStartInfoList.Clear();

        XmlNodeList LevelStarts = doc.SelectNodes("/TutorialData/MissionStarts/MissionStart");

        if (LevelStarts != null)
        {
            foreach (XmlNode LevelStartInfo in LevelStarts)
            {
                int tempstagenum = int.Parse(LevelStartInfo.Attributes["ID"].Value);
                bool tempcheck = false;

                foreach (LevelStartTutorialDatas temp in _TutorialLevelStartInfoList)
                {
                    if (temp.iLevel == tempstagenum)
                    {

                        temp.dataList.Add(LoadLevelStartData(LevelStartInfo));
                        tempcheck = true;

                        break;
                    }
                }

                if (!tempcheck)
                {
                    LevelStartTutorialDatas temp = new LevelStartTutorialDatas();
                    temp.iLevel = tempstagenum;
                    temp.dataList = new List<LevelStartTutorialData>();
                    temp.dataList.Clear();
                    temp.dataList.Add(LoadLevelStartData(LevelStartInfo));

                    _TutorialLevelStartInfoList.Add(temp);
                }
            }
        }
    }

    /// <summary>
    /// Applies the _tutorialLists entry whose stageID equals the key. When no entry matches,
    /// nothing changes. If several match, each is applied in turn and the last one decides the pick
    /// cells.
    /// </summary>
    public void AddJewelData(string stageID)
    {
        foreach (TutorialData temp in _tutorialLists)
        {
            if (temp.stageID == stageID)
            {
                _pickJewelList.Clear();

                // Both pick cells are added only when none of the four coordinates is -1;
                // otherwise the pick list stays empty.
                if (temp.PickJewel_1.x != -1 && temp.PickJewel_1.y != -1 && temp.PickJewel_2.x != -1 && temp.PickJewel_2.y != -1)
                {
                    AddPickJewel(temp.PickJewel_1.x, temp.PickJewel_1.y);
                    AddPickJewel(temp.PickJewel_2.x, temp.PickJewel_2.y);
                }

                removeHighLightJewel();


                if (_pickJewelList.Count > 0)
                {
                    _highLightJewelList.AddRange(_pickJewelList);
                }

                if (temp.HighLightJewels.Count > 0)
                {
                    foreach (TutorialPos pos in temp.HighLightJewels)
                    {
                        AddHighLightJewel(pos.x, pos.y);
                    }
                }

                HighLightSelectJewel(_highLightJewelList, true);

                // Sets the finger's position and animation without activating the finger object.
                // Several scripted steps turn that object off afterwards.
                if (temp.state != FingerAnimState.None)
                {
                    _tutorial0Control._arrowFinger.transform.localPosition = new Vector3(temp.FingerPos.x, temp.FingerPos.y, 0);
                    _tutorial0Control.PlayFingerAnim(temp.state);
                }

                // A non-empty stack empties and refills the column queues and turns
                // makeJewelManual on.
                if (temp.JewelStacks.Count > 0)
                {
                    _makeJewelManual = true;
                    InitManualJewelStack();
                    foreach (JewelStack stack in temp.JewelStacks)
                    {
                        PushManualJewelStack(stack.eColor, stack.pos);
                    }
                }
            }
        }
    }

    /// <summary>
    /// Called by name through Invoke from the scripted steps, so its name must not change.
    /// </summary>
    public void ChangeTurorialTouchToTrue()
    {
        _tutorial0Control.tutorialTouch = true;
    }
    #region Structures
    /// <summary>
    /// Integer grid or pixel position. In pick fields, -1 marks an unused coordinate.
    /// </summary>
    public struct TutorialPos
    {
        public int x;
        public int y;
    }

    [System.Serializable]
    public struct TutorialStepInfo
    {
        /// <summary>
        /// Matched against the one-based step counter, not tutorialStep.
        /// </summary>
        public int iStep;
        public string strText;
        public TutorialPos ePickJewel_1;
        public TutorialPos ePickJewel_2;
        public TutorialPos eFingerPos;
        public FingerAnimState eState;
        public int iHighLightJewel_ID;
        public int iJewelStack_ID;
        public TutorialPos TextPos;

        public TutorialManager.TutorialStep eNext;
    }

    [System.Serializable]
    public struct TutorialStepInfos
    {
        public int iStageID;
        /// <summary>
        /// Copies of this struct share the same List, which is what lets the loader append steps
        /// through a copy.
        /// </summary>
        public List<TutorialStepInfo> StepInfos;
    }

    [System.Serializable]
    public struct LevelStartTutorialData
    {
        public int iStep;
        public string strText;
        public int iPosY;
        /// <summary>
        /// When true, the step's path goes to getButtonForTutorial and tutorialTouch is turned off.
        /// </summary>
        public bool isButton;
        public bool isButtonJump;
        /// <summary>
        /// Full hierarchy path for GameObject.Find. An empty path lights nothing.
        /// </summary>
        public string strButtonPath;
    }

    [System.Serializable]
    public struct LevelStartTutorialDatas
    {
        public int iLevel;
        public List<LevelStartTutorialData> dataList;
    }

    [System.Serializable]
    public struct TutorialHighLightJewelInfo
    {
        public int iID;
        public List<TutorialPos> HighLightJewels;
    }

    [System.Serializable]
    public struct JewelStack
    {
        public Category eColor;
        /// <summary>
        /// Column index into the nine manual jewel queues, from 0 to 8.
        /// </summary>
        public int pos;
    }

    [System.Serializable]
    public struct TutorialJewelStackInfo
    {
        public int iID;
        public List<JewelStack> JewelStacks;
    }

    [System.Serializable]
    public struct TutorialData
    {
        /// <summary>
        /// Key such as "0_1" that the scripted tutorials pass to AddJewelData.
        /// </summary>
        public string stageID;
        public TutorialPos PickJewel_1;
        public TutorialPos PickJewel_2;
        public TutorialPos FingerPos;
        public FingerAnimState state;
        public List<TutorialPos> HighLightJewels;
        public List<JewelStack> JewelStacks;
    }
    #endregion
}
