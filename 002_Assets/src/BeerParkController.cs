/*
 * Drives the scrolling level map: it builds the stage once, lays out its level buttons and gifts
 * from the server's level list, and keeps the scroll view clamped and centred on the current
 * level. The last level list received is held in the static msg and read by nearly every method. A
 * list request goes out through sendAdvanceLevelListMsg, and the reply arrives in
 * RequestAdvanceLevelListMsg, which calls RefreshLevel, SetScrollPosition and RefreshGift in that
 * order. After a level is played, returnFromStage can show a medal effect, move the marker to the
 * next level and then request the list again.
 */
using System.Collections;
using System.Collections.Generic;
using UnityEngine;

public sealed class BeerParkController : MonoBehaviour
{
	/// <summary>
	/// Design height of the whole map before scaling; Start multiplies it by curScale to get the
	/// scroll height.
	/// </summary>
	private const int ALLHEIGHT = 4200;

	/// <summary>
	/// Visible height used in OnDragFinished to find how far the map may scroll.
	/// </summary>
	private const int SCREENHEIGHT = 1136;

    public GameObject beerParkBigGiftTemplete;

    public GameObject beerParkGiftTemplete;

    public GameObject TemplatePrefab;

    private static BeerParkController _instance;
    public static BeerParkController instance => _instance;

    [HideInInspector]
    public int curSelectLevel = -1;

    /// <summary>
    /// Must be set before initStage runs; if it or scroll is null, no stage is built.
    /// </summary>
    public static HorizontalStageData horizontalStageData;

    public BearParkScrollView scroll;

    private HorizontalStage stage;

    /// <summary>
    /// Static level-list reply shared by all methods here; most of them read it without a null
    /// check, so a reply must have arrived first.
    /// </summary>
    private static RES_AdvanceLevelList msg;

    /// <summary>
    /// When true, the next list reply opens the current level by clicking it automatically and then
    /// clears the flag.
    /// </summary>
    public bool gotoNextLevel;

    private bool isFromStage;

    private List<BeerParkGift> listBeerParkGift;

    private BeerParkBigGift beerParkBigGift;

    public static int offsetX = -461;

    public static int offsetY = 3575;

    public Animator animator;

    /// <summary>
    /// Screen width divided by the 920 design width. For example, a width of 1380 gives 1.5.
    /// </summary>
    private float curScale = 1f;

	private void Awake() {
		_instance = this;

		float screen_width = UITools.GetScreenWidth();
		curScale = screen_width / 920f;
	}

	private void Start() {
		// With curScale 1.5, the scroll height is 4200 × 1.5 = 6300.
		scroll.mHeight = (ALLHEIGHT*curScale);
		scroll.onDragFinished= OnDragFinished;
	}

	/// <summary>
	/// Only a successful result (code 0) changes anything, and a stored medal is only ever raised,
	/// never lowered, for the entry whose level ID matches.
	/// </summary>
	public void UpdateLevelInfo(RES_PlayAdvanceLevelResult resultMsg) {
		if (resultMsg.resultCode == 0){
			for (int i=0; i<msg.lstEnter.Count; i++){
				if (msg.lstEnter[i].enterLevelID == resultMsg.levelID){
					if (msg.lstEnter[i].enterMedal < resultMsg.medal){
						msg.lstEnter[i].enterMedal = resultMsg.medal;
						}
				}
			}
		}
	}

	/// <summary>
	/// Hides the icons of every small gift and of the big gift; safe to call before the gifts
	/// exist.
	/// </summary>
	public void removeGiftTip(){
		if(listBeerParkGift != null){
			foreach(BeerParkGift bpg in listBeerParkGift){
				bpg.hideicon();
			}
		}

		if (beerParkBigGift != null){
			beerParkBigGift.hideicon();
		}
	}

	/// <summary>
	/// Springs the map back inside its range after a drag. The top limit is y = 0. The bottom limit
	/// is -(mHeight - 1136) + 5. For example, with mHeight 6300 the bottom limit is -5159.
	/// </summary>
	public void OnDragFinished(bool isAutoScroll){
		float minY = 0;
		float maxY = scroll.mHeight - SCREENHEIGHT;

		Vector3 pos = scroll.transform.localPosition;

		if(pos.y > minY){
			pos = new Vector3(pos.x, minY, pos.z);
			scroll.DisableSpring();
			SpringPanel.Begin(scroll.gameObject, pos, 45f, delegate { }, null);
		}else if(pos.y < (-maxY + 25 - 20)){
			pos = new Vector3(pos.x, -maxY + 25 - 20, pos.z);
			scroll.DisableSpring();
			SpringPanel.Begin(scroll.gameObject, pos, 45f, delegate { }, null);
		}
		// Gift icons are hidden after every drag, whether or not a spring-back started.
		removeGiftTip();
	}

    /// <summary>
    /// Sets the lobby flags, hides the cloud animator and lobby panels, then leaves the map refresh
    /// to a coroutine.
    /// </summary>
    public void returnFromStage()
    {
        LPCommon._advanceProcessState = true;
        LPCommon._advancePanelIsShow = true;
        LobbyUIControl.instance.uiState = UIState.TopUI;
        hideAnimator();
        LobbyUIControl.instance._bottomPanel.gameObject.SetActive(false);
        LobbyUIControl.instance._leftBottomPanel.gameObject.SetActive(false);
        NewLobbyControl.instance._eventRoot.gameObject.SetActive(false);

        StartCoroutine("OnReturnFromStage");
    }

    public IEnumerator OnReturnFromStage()
    {   
        // Waits one frame before building and refreshing the stage.
        yield return 0;
        initStage();
        RefreshLevel();
        SetScrollPosition();

        HorizontalLevel curLevel = null;
        // enterLevelCount is the index in lstLevel of the current level. When it reaches the list
        // length, every level has been entered and there is no current level.
        if (msg.enterLevelCount < msg.lstLevel.Count) {
            curLevel = getLevel(msg.lstLevel[(int)msg.enterLevelCount].level);
        }

        if (LPCommon.instance.isSelectedLevelCompleted)
        {
            // The medal step runs only if the finished level was the current one, or if no current
            // level exists.
            if (curLevel == null || LPCommon.instance.beerSelectedLevel == curLevel.index)
            {
                //可以继续往下一关
                int dest = -1;
                // dest stays -1 when the current level is the last in the list, so there is no
                // next level to move to.
                if (msg.enterLevelCount + 1 < msg.lstLevel.Count)
                {
                    dest = msg.lstLevel[msg.enterLevelCount + 1].level;
                }

                if (curLevel != null)
                {
                    // Input stays blocked through the 1 s grade effect and the marker move. It is
                    // enabled again in both branches of the callback.
                    LobbyUIControl.instance.SetInputEnabled(false);
                    curLevel.ShowGradeEffect();
                    StartCoroutine(_delay(1f, () =>
                    {
                        if (dest == -1)
                        {
                            gotoNextLevel = false;
                            LobbyUIControl.instance.SetInputEnabled(true);
                            sendAdvanceLevelListMsg();
                    }
                        else
                        {
                            curLevel.SetPhoto(curLevel.index, false, false);
                            StartCoroutine(_move(curLevel.index, dest, 0.45f, 0,true, () =>
                            {
                                // Set just before the list request; RequestAdvanceLevelListMsg
                                // clears it again.
                                isFromStage = true;
                                LobbyUIControl.instance.SetInputEnabled(true);
                                sendAdvanceLevelListMsg();
                            }));
                        }
                    }));
                }
                else
                {
                    sendAdvanceLevelListMsg();
                    SetScrollPosition();
                    gotoNextLevel = false;
                }
                LPCommon.instance.isSelectedLevelCompleted = false;
        }
        }

        RefreshGift();
        LPCommon.instance.isLevelGiftsReceived = false;
        LPCommon.instance.gotoNextLevel = false;
        }

	/// <summary>
	/// Moves the road's ignition marker from the start level to the dest level in 0.02 s ticks,
	/// then calls next. If either level is not found, next is still called, but nothing moves.
	/// </summary>
	public IEnumerator _move(int start, int dest, float time, float delay, bool canMyPhotoMove, System.Action next = null)
    {
		// A time of zero or less is raised to one tick, so step is at least 1.
		time = Mathf.Max(0.02f, time);

        HorizontalLevel fromLevel = getLevel(start);
        HorizontalLevel toLevel = getLevel(dest);

        yield return new WaitForSeconds(delay);

		if (canMyPhotoMove){
			stage._myPhotoBox.ShowMyPhoto(true);
		}

        if (fromLevel != null && toLevel != null)
        {
            Transform fromTran = fromLevel.transform;
            Transform toTran = toLevel.transform;

            // For example, a time of 0.4 gives 20 steps, and each step adds one twentieth of the x
            // and y distance between the two levels.
            int step = System.Convert.ToInt32(time / 0.02f);
            float xUnit = (toLevel.transform.localPosition.x - fromTran.transform.localPosition.x) / step;
            float yUnit = (toLevel.transform.localPosition.y - fromTran.transform.localPosition.y) / step;
            Vector3 curVer = fromTran.transform.localPosition;
            while (step > 0)
            {
                yield return new WaitForSeconds(0.02f);
                curVer.x += xUnit;
                curVer.y += yUnit;
				stage.roadControl.changeIgnitionPosition(curVer);
        step--;
            }
        }
        if (next != null)
        {
            next();
        }

        // The player photo is hidden again only one frame after next has run.
        yield return null;
        if (canMyPhotoMove){
            stage._myPhotoBox.ShowMyPhoto(false);
        }
    }

    private IEnumerator _delay(float delay, System.Action next)
    {
        yield return new WaitForSeconds(delay);
        if (next != null)
        {
            next();
        }
    }

    //得到当前level 的button
    public HorizontalLevel getLevel(int index)
    {
        // Linear search of the stage buttons for the level whose index equals the given level ID;
        // returns null if no button matches.
        foreach (HorizontalButton button in this.stage.lstButton)
        {
            HorizontalLevel leve = button as HorizontalLevel;
            if (leve && leve.index == index)
            {
                return leve;
            }
        }
        return null;
    }

	/// <summary>
	/// Requests the list first; the stage can be built before the reply arrives, because initStage
	/// does not read msg.
	/// </summary>
	public void show() {
        sendAdvanceLevelListMsg();
        initStage();
        animator.gameObject.SetActive(true);
        animator.Play("yun_out");
        // Hides the cloud animator after 2.5 s, which leaves room for the yun_out animation to
        // play.
        Invoke("hideAnimator", 2.5f);
    }

    private void hideAnimator() {
        animator.gameObject.SetActive(false);
    }

	/// <summary>
	/// The stage is created only once. Later calls only hide the chapter list and restart the park
	/// music.
	/// </summary>
	private void initStage() {
		if (stage == null) {
			if(horizontalStageData == null || scroll == null)
				return;
			horizontalStageData.isLocked = false;
			horizontalStageData.index = 4000;

			GameObject stageObj = NGUITools.AddChild(scroll.gameObject, TemplatePrefab);
			stageObj.transform.localScale = new Vector3(curScale, curScale, 1);
			// Shifts the scaled stage so it stays vertically centred on the 1136 design height.
			// For example, with curScale 1.5, y = -1136 × (-0.5) / 2 = 284.
			stageObj.transform.localPosition = new Vector3(0, -1136*(1-curScale)/2, 0);

            LPUIListItem uiListItem = stageObj.GetComponent<LPUIListItem>();
            stage = (HorizontalStage)uiListItem;

			stage.SetStageData (horizontalStageData, false, true, true, false);
			scroll.RestrictWithinBounds(true);
		}
		NewLobbyControl.instance.chapterList.gameObject.SetActive (false);
		Speaker.instance.PlayMusic(SoundTags.PARK_MUSIC);
	}

	private void sendAdvanceLevelListMsg()
    {
        REQ_AdvanceLevelList reqMsg = new REQ_AdvanceLevelList();
        reqMsg.userNo = LPCommon.instance.user._number;
        NetworkController.instance.HttpAsyncCall(reqMsg, true, false);
    }

    /// <summary>
    /// Stores the reply in the shared static msg and then rebuilds the levels, the scroll position
    /// and the gifts from it.
    /// </summary>
    public void RequestAdvanceLevelListMsg(RES_AdvanceLevelList _msg)
    {
        msg = _msg;

        RefreshLevel();

        if (gotoNextLevel)
        {
            HorizontalLevel curlevel = null;
            if (msg.enterLevelCount < msg.lstLevel.Count)
            {
                curlevel = getLevel(msg.lstLevel[(int)msg.enterLevelCount].level);
                curlevel.OnButtonClickedLevel();
            }
            gotoNextLevel = false;
        }
			
        SetScrollPosition();
        // Clears the flag that OnReturnFromStage set before this request.
        isFromStage = false;
        RefreshGift();
    }

	/// <summary>
	/// Gift objects are created once, one per level in the first list received. Each later call
	/// reuses them by level index.
	/// </summary>
	private void RefreshGift()
    {

        if (this.listBeerParkGift == null)
        {
            this.listBeerParkGift = new List<BeerParkGift>();
            for (int count = 0; count < msg.lstLevel.Count; count++)
            {
                GameObject instance = UnityEngine.Object.Instantiate<GameObject>(this.beerParkGiftTemplete);
                instance.transform.SetParent(this.stage.transform);
                instance.transform.localScale = Vector3.one;
                BeerParkGift component = instance.GetComponent<BeerParkGift>();
                component.beerParkController = this;
                this.listBeerParkGift.Add(component);
            }
        }

        // Each gift is given the level entry at the same index in lstLevel.
        for (int i = 0; i < msg.lstLevel.Count; i++)
        {
            this.refreshNormalGift(i);
        }


        if (this.beerParkBigGift == null)
        {
            GameObject gameObject2 = UnityEngine.Object.Instantiate<GameObject>(this.beerParkBigGiftTemplete);
            gameObject2.transform.SetParent(this.stage.transform);
            gameObject2.transform.localScale = Vector3.one;
            BeerParkBigGift component2 = gameObject2.GetComponent<BeerParkBigGift>();
            this.beerParkBigGift = component2;
        }
        // The big gift is always given null as its level entry, together with the whole list.
        this.beerParkBigGift.beerParkController = this;
        this.beerParkBigGift.setData(null, msg);

    }

    private void refreshNormalGift(int index)
    {
        this.listBeerParkGift[index].setData(msg.lstLevel[index], msg);
    }

    //刷新活动关卡
    private void RefreshLevel()
    {
        // Does nothing when the server's level count differs from the stage's button count.
        // Buttons and levels are paired by position.
        if (msg != null && msg.lstLevel.Count != this.stage.lstButton.Count)
        {
            return;
        }

        for (int index = 0; index < this.stage.lstButton.Count; index++)
        {
            HorizontalLevel hLevel = this.stage.lstButton[index] as HorizontalLevel;
            hLevel.isMainScene = false;

            hLevel.index = msg.lstLevel[index].level;
            // lastLevel is the current level's ID, or int.MaxValue once every level has been
            // entered.
            if (msg.enterLevelCount >= msg.lstLevel.Count)
            {
                hLevel.lastLevel = int.MaxValue;
            }
            else
            {
                hLevel.lastLevel = msg.lstLevel[(int)msg.enterLevelCount].level;
            }

            hLevel.lastMapId = -1;

            // The current level is enabled, and every level after it is disabled.
            if (index >= msg.enterLevelCount)
            {
                this.stage.lstButton[index].SetEnable(index > msg.enterLevelCount ? false : true);
            }
            else
            {
                // Entered levels get their medal from the lstEnter entry with the matching level
                // ID. If there is no match, the medal is left unchanged.
                for (int j = 0; j < msg.lstEnter.Count; j++)
                {
                    if (msg.lstLevel[index].level == msg.lstEnter[j].enterLevelID)
                    {
                        hLevel.medal = msg.lstEnter[j].enterMedal;
                        break;
                    }
                }
                this.stage.lstButton[index].SetEnable(true);
            }

            // Only the current level shows the current-state marker and the player photo.
            if (index == msg.enterLevelCount)
            {
                hLevel.showCurrentState();
                hLevel.SetPhoto((this.stage.lstButton[index] as HorizontalLevel).index, true);
            }
            else
            {
                hLevel.hideCurrentState();
                hLevel.SetPhoto((this.stage.lstButton[index] as HorizontalLevel).index, false);
            }
       }
        this.stage.isButtonShown = true;

    }

    void Arrived(int stage, int level)
    {
    }

    /// <summary>
    /// Scrolls so the current level, or the last level once all are entered, sits where the first
    /// button sits.
    /// </summary>
    public void SetScrollPosition()
    {
		float y=0;
		if (stage != null && stage.lstButton.Count>0){
			y=stage.lstButton[0].transform.localPosition.y;
		}
		
		HorizontalLevel targetLevel = null;
		if (msg.enterLevelCount >= 0)
		{
			
			if (msg.enterLevelCount < msg.lstLevel.Count)
			{
				targetLevel = getLevel(msg.lstLevel[(int)msg.enterLevelCount].level);
			}else if (msg.enterLevelCount == msg.lstLevel.Count){
				targetLevel=getLevel(msg.lstLevel[(int)msg.enterLevelCount-1].level);
			}
		}

		if (targetLevel == null)
			return;

		// For example, a target at y 800, a first button at y 200 and a scale of 1.5 give destY =
		// 900. The scroll moves to -900 and clipOffset becomes 900, so the clipped area follows
		// the move.
		float destY=(targetLevel.transform.localPosition.y-y)*curScale;
		scroll.transform.localPosition = new Vector2(0,-destY);
		scroll.panel.clipOffset = new Vector2(0,destY);
    }

    /// <summary>
    /// A levelid of -1 stands for the big gift, which marks the list's gift box as received. Any
    /// other ID marks the medal reward of the first gift whose level matches.
    /// </summary>
    public void updateGiftState(int levelid, RES_GetAdvanceReward msgAd)
    {
        if (levelid == -1)
        {
            msg.isGetGiftBox = true;
            this.beerParkBigGift.setData(null, msg);
            Speaker.instance.Play(SoundTags.U_PARK_LASTREWARD);
        }
        else
        {
            Speaker.instance.Play(SoundTags.U_PARK_LEVELREWARD);
            foreach (BeerParkGift gift in this.listBeerParkGift)
            {
                if (gift.levelInfo.level == levelid)
                {
                    if (gift.enterInfo != null)
                    {
                        gift.enterInfo.isGetMedal = true;
                        gift.refreshState();
                    }
                    break;
                }
            }
        }
    }

    /// <summary>
    /// Sends a touch event for the help button before opening the description popup.
    /// </summary>
    public void ShowDesc() {
        NewbieDotController.Send("scene", "touch", "bearpark", "help");
        PopupManager.instance.ShowPopup<BeerParkDescPopup>(null);
    }

    /// <summary>
    /// Sends a touch event for exit and then hands control back to the lobby's park button handler.
    /// </summary>
    public void Exit() {
        NewbieDotController.Send("scene", "touch", "bearpark", "exit");
        NewLobbyControl.instance.OnBearParkButtonClick();
    }
}
