/*
 * Drives the lobby's slide-out chapter list. It slides the list in and out with iTween, fills a
 * draggable list with one row per chapter, scrolls to the chapter that holds the current level,
 * and marks chapters whose medal rewards can be claimed. UpdateData refreshes the red-dot map
 * before it builds the rows, so each row's UpdateRedDotVisible reads values already set in that
 * pass. A bear Spine animation and an effect object show whether any reward is claimable. Rows
 * call back through the static instance set in Awake.
 */
using System.Collections;
using System.Collections.Generic;
using UnityEngine;
using Spine.Unity;
using RENVIVIA;

public class ChapterList : MonoBehaviour {
    #region AniName
    [SerializeField] [SpineAnimation] private string _BearGetMedelAniName;
    [SerializeField] [SpineAnimation] private string _BearIdleAniName;
    #endregion
    #region property
    /// <summary>
    /// Set in Awake; ChapterListItem reads red-dot state through it.
    /// </summary>
    public static ChapterList instance { get; private set; }
    #endregion

    #region UI Resource
    [SerializeField]
    private GameObject _bg;
    [SerializeField]
    private GameObject _listContainer;
    [SerializeField]
    private GameObject _showBtn;
    [SerializeField]
    private UIDraggablePanel2 _dragPanel;
    [SerializeField]
    private GameObject _receiveEffect;
    [SerializeField]
    private SkeletonAnimation _bearAni;
    [SerializeField]
    private GameObject _getEffect;
    #endregion
    #region private data
    private bool _isShow;
    /// <summary>
    /// Red-dot flag per bonus level, filled by RedDotStatusUpdate and read by GetItemRedDotVisible.
    /// </summary>
    private Dictionary<short, bool> _redDotStatus = new Dictionary<short, bool>();
    #endregion

    #region public method
    private bool isSetAni = true;
    private void Awake() {
        instance = this;
    }
    //领取奖励后出现小熊动画，播放结束后小熊仍会随主页显示其他状态
    public void ShowBearGetAnimation() {
        // Clears the current tracks so the claim animation starts at once, then plays it once
        // without looping. When it completes, the effect is hidden and the bear is reset to its
        // setup pose.
        var fbAni = _bearAni.state;
        fbAni.ClearTracks();
        _getEffect.SetActive(true);
        fbAni.SetAnimation(0, _BearGetMedelAniName, false).Complete += delegate (Spine.AnimationState state1, int trackIndex1, int loopCount1) {
            _getEffect.SetActive(false);
            StopBearAnimation();
        };
    }
    /// <summary>
    /// Loops the idle animation on track 0; used while a reward is claimable.
    /// </summary>
    public void ShowBearIdle() {
        var fbAni = _bearAni.state;
        fbAni.SetAnimation(0, _BearIdleAniName, true);
    }
    public void StopBearAnimation() {
        _bearAni.skeleton.SetToSetupPose();
        var fbAni = _bearAni.state;
        fbAni.ClearTracks();
    }
    public void Show() {
        // The _isShow guard turns repeated Show or Hide calls into no-ops.
        if (!_isShow) {
            NewbieDotController.Send("scene", "show", "lobby", "chapterlist");
            ShowContent();
            _isShow = true;
        }
    }

    public void Hide() {
        if (_isShow) {
            _bg.SetActive(false);
            // Stopping running tweens first keeps a half-finished slide-in from competing with the
            // slide-out.
            iTween.Stop(_listContainer);
            iTween.Stop(_showBtn);
            // OnListHidden is called by name on this object when the slide ends, so the container
            // is deactivated only after it has moved off to the left.
            iTween.MoveTo(_listContainer, iTween.Hash("x", -100, "islocal", true,
                "time", 0.3f, "oncomplete", "OnListHidden", "oncompletetarget", gameObject));
            iTween.MoveTo(_showBtn, iTween.Hash("x", 53, "islocal", true,
                "time", 0.3f));
            // Clears the global touch listener on the tutorial highlight camera when the list
            // closes.
            TutorialManager.instance.highLightCamera.GetComponent<UICamera>().globalTouchListener = null;
            _isShow = false;
        }
    }

    #endregion

    #region private method
    private void ShowContent() {
        _bg.SetActive(true);
        _listContainer.SetActive(true);
        iTween.Stop(_listContainer);
        iTween.Stop(_showBtn);

        iTween.MoveTo(_listContainer, iTween.Hash("x", 135, "islocal", true,
            "time", 0.3f));
        iTween.MoveTo(_showBtn, iTween.Hash("x", 285, "islocal", true,
            "time", 0.3f));
        ShowListAni();
    }

    private void ShowListAni() {
        StartCoroutine(ButtonAni());
    }

    /// <summary>
    /// Resets the scale to 1 first so every show starts from the same size, then pulses to 1.02 and
    /// back with easeOutBack. The second tween starts 0.2 s after the first, and each runs after a
    /// 0.15 s delay.
    /// </summary>
    IEnumerator ButtonAni() {
        _listContainer.transform.localScale = new Vector3(1f, 1f, 1f);
        float tmpTime = 0.1f;
        iTween.ScaleTo(_listContainer.gameObject, iTween.Hash("x", 1.02f, "y", 1.02f, "delay", 0.15f, "time", tmpTime ,"easetype",iTween.EaseType.easeOutBack));
        yield return new WaitForSeconds(tmpTime);
        yield return new WaitForSeconds(tmpTime);
        tmpTime = 0.05f;
        iTween.ScaleTo(_listContainer.gameObject, iTween.Hash("x", 1f, "y", 1f, "delay", 0.15f, "time", tmpTime, "easetype", iTween.EaseType.easeOutBack));
        yield return new WaitForSeconds(tmpTime);
        yield return null;
    }

    private void OnListHidden() {
        _listContainer.SetActive(false);
    }

    #endregion
    #region public method
    public void ChangeStatus() {
        // Toggling is ignored while any popup is enabled.
        if (PopupManager.instance.enabledPopupsCount > 0) {
            return;
        }
        if (_isShow) {
            Hide();
        } else {
            Show();
        }
    }

    public void UpdateData() {
        RedDotStatusUpdate();
        //数据
        List<HorizontalStageData> stageDatas = HorizontalStageController.instance._listItems;
        // The last entry of the stage list gets no row. Rows are built in reverse: with count 4,
        // row 0 shows stageDatas[3] and row 3 shows stageDatas[0].
        int count = stageDatas.Count - 1;
        //设置控件
        _dragPanel.Init(count, delegate (LPUIListItem item, int index) {
            ((ChapterListItem)item).SetData(stageDatas[(count - index - 1)]).list = this;
        });
        //计算当前进度值
        //总高度
        float contentHeight = count * _dragPanel.CellHeight;

        //进度
        int passStageIndex = -1;//最后一个挑战过的关卡
        int playLevel = LPCommon.instance.curLevel; //最后一个挑战过的关卡
        // Finds the first chapter whose startLevel..endLevel range holds the current level; if
        // none does, passStageIndex stays -1 and the progress is 0.
        for (int i = 0; i < count; i++) {
            HorizontalStageData stageData = stageDatas[i];
            if (playLevel >= stageData.startLevel && playLevel <= stageData.endLevel) {
                passStageIndex = i;
                break;
            }
        }
        //当前进度条所在坐标
        float currentProgress = (passStageIndex + 1) * _dragPanel.CellHeight;
        //可见高度
        float viewHeight = _dragPanel.panel.GetViewSize().y;
        //根据当前进度设置控件位置
        Vector3 tmpMp = _dragPanel.transform.localPosition;
        // Example with CellHeight 100, 10 rows (content 1000) and a view of 400: chapter index 1
        // gives progress 200, inside the first view, so y = 600. Index 9 gives 1000, past 900, so
        // y = 0. Index 5 gives 600, so y = 400.
        if (currentProgress <= viewHeight - _dragPanel.CellHeight) { 
            tmpMp.y = (contentHeight - viewHeight);
        } else if (currentProgress >= (contentHeight - _dragPanel.CellHeight)) {
            tmpMp.y = 0;
        } else {
            tmpMp.y = (contentHeight - currentProgress);
        }
        _dragPanel.transform.localPosition = tmpMp;
        // The clip offset moves opposite to the panel's position, so the clipping window stays in
        // place while the content shifts.
        _dragPanel.panel.clipOffset = new Vector2(-1, -tmpMp.y);
        _dragPanel.UpdateCurrentPosition();
        // The container stays inactive unless the list is currently shown.
        _listContainer.gameObject.SetActive(_isShow);
    }

    public void RedDotStatusUpdate() {
        // Without a network connection, the previous red-dot flags and bear state are left as they
        // are.
        if (!NetworkProxy.isNetWorkReachable()) return;
        bool hasReceive = false;
        Dictionary<short, LEVEL_PLAYINFO> levelInfo = LPCommon.instance.userStageLobbyInfo.levelPlayInfo;
        List<HorizontalStageData> stageDatas = HorizontalStageController.instance._listItems;
        int count = stageDatas.Count - 1;
        for (int i = 0; i < count; i++) {
            HorizontalStageData stageData = stageDatas[i];
            if (stageData.bonus == null) {
                continue;
            }
            // A chapter counts as unlocked while its index is below lastUnlockStage; locked
            // chapters always get no red dot.
            bool isLocked = stageData.index >= LPCommon.instance.lastUnlockStage;
            //大关解锁时
            if (!isLocked) {
                //计算折扣点获奖
                byte goldCount = 0;     //获得3颗星的关卡数
                // Counts the levels in the inclusive range startLevel..endLevel that have all
                // three medals.
                for (short j = (short)stageData.startLevel; j <= (short)stageData.endLevel; j++) {
                    if (levelInfo.ContainsKey(j) && levelInfo[j].nMedals == 3) {
                        goldCount++;
                    }
                }

                List<byte> goldCountList = null;//奖励可领取本章收集星星数
                List<byte> rewardReceiveStatus = null;//已领取星星数
                // Both maps are loaded from storage on first use and cached on LPCommon.
                if (LPCommon.instance.chapterRewardMap == null) {
                    LPCommon.instance.chapterRewardMap = NetworkProxy.instance.storage.getBonusLevelRewardMap();
                }
                if (LPCommon.instance.chapterRewardReceiveStatusMap == null) {
                    LPCommon.instance.chapterRewardReceiveStatusMap = NetworkProxy.instance.storage.getBonusLevelRewardStatusMap();
                }
                LPCommon.instance.chapterRewardMap.TryGetValue((short)stageData.bonus.level, out goldCountList);
                LPCommon.instance.chapterRewardReceiveStatusMap.TryGetValue((short)stageData.bonus.level, out rewardReceiveStatus);
                if (goldCountList != null) {
                    // A missing claimed list is created empty, stored in the map and saved at
                    // once.
                    if (rewardReceiveStatus == null) {
                        rewardReceiveStatus= new List<byte>();
                        LPCommon.instance.chapterRewardReceiveStatusMap[(short)stageData.bonus.level] = rewardReceiveStatus;
                        NetworkProxy.instance.storage.saveBonusLevelRewardStatusMap(LPCommon.instance.chapterRewardReceiveStatusMap);
                    }
                    int goldLeft = goldCountList.Count;
                    bool reddot = false;
                    // goldCountList holds medal thresholds and rewardReceiveStatus holds the
                    // thresholds already claimed. Example: thresholds 3, 6, 9 with 7 full-medal
                    // levels and 3 claimed; 6 is reached and unclaimed, so the chapter gets a red
                    // dot.
                    for (int n = 0; n < goldLeft ; n++) {
                        if (goldCount>=goldCountList[n]&&!rewardReceiveStatus.Contains(goldCountList[n])) {
                            hasReceive = true;
                            reddot = true;
                            break;
                        }
                    }
                    _redDotStatus[(short)stageData.bonus.level] = reddot;
                } else {
                    _redDotStatus[(short)stageData.bonus.level] = false;
                }
            }
            else {
                _redDotStatus[(short)stageData.bonus.level] = false;
            }
        }
        UpdateItemsRedDotVisible();

        //如果有可以领取的奖励
        if (hasReceive) {
            ShowBearIdle();
            _receiveEffect.SetActive(true);
        } else {
            StopBearAnimation();
            _receiveEffect.SetActive(false);
        }
    }

    private void UpdateItemsRedDotVisible() {
        // Redraws the dot on every row the drag panel has created.
        int allItem = _dragPanel.mList.Count;
        for (int i = 0; i < allItem; i++) {
            ((ChapterListItem)_dragPanel.mList[i]).UpdateRedDotVisible();
        }
    }

    public bool GetItemRedDotVisible(ChapterListItem listItem) {
        HorizontalStageData stageData = listItem.data;
        // Chapters with no bonus, or whose bonus level has no entry yet, report no dot.
        if (stageData.bonus != null) {
            bool retval = false;
            _redDotStatus.TryGetValue((short)stageData.bonus.level, out retval);
            return retval;
        }
        return false;
    }
    #endregion
}
