/*
 * Shows the achievement popup. InitPopup sends a list request for the current user. The response,
 * given to OnReceiveAchievementDataList, is sorted, stored in _listData and bound to the paged
 * drag panel. _curIndex is the shared cursor: item selection, the left/right buttons and drag-end
 * move it, GoToPosition clamps it and springs the panel to one page per entry, and
 * UpdateDetailView reads it to fill the detail area. The reward button sends a claim request for
 * the entry at _curIndex, and updateItemView swaps in a changed entry by id. Closing resets the
 * cursor and empties the list and the panel.
 */
using System;
using System.Collections.Generic;
using UnityEngine;
using RENVIVIA;

public class AchievementPopup : LPCommonPopup
{
    #region UI Const

    [SerializeField]
    private UILabel _name;

    [SerializeField]
    private UISprite _achievementIcon;

    // 进度条
    [SerializeField]
    private UISlider _progressBar;

    // 进度标签
    [SerializeField]
    private UILabel _progressLabel;

    // 进度条前景
    [SerializeField]
    private UIWidget _foreground;

    [SerializeField]
    private UILabel _desc;

    [SerializeField]
    private UISprite _itemIcon;
    [SerializeField]
    private UILabel _count;

    [SerializeField]
    private UISprite _rewardBg;

    [SerializeField]
    private GameObject _rewardBreath;

    // 成就等级显示栏
    [SerializeField]
    private List<GameObject> _liststar = new List<GameObject>();

    // 标题
    [SerializeField]
    private Transform _title;

    // scrollview
    public UIDraggablePanel2 _dragPanel;

    #endregion

    /// <summary>
    /// Home position of the panel, captured in Start; SetInfoView restores it before rebinding so a
    /// new list starts at page 0 rather than the last scroll offset.
    /// </summary>
    private Vector3 _dragPanelPos;

    // 成就数据
    public List<RES_AchievementListData> _listData = new List<RES_AchievementListData>();

    private int _curIndex;
    /// <summary>
    /// Horizontal distance between pages: GoToPosition puts page n at x = -_pageWidth * n, so index
    /// 2 gives -920.
    /// </summary>
    private float _pageWidth = 460f;
    private float _maxWidth = 460f;

    [SerializeField]
    private Transform _bg;

    public override void Awake()
    {
        base.Awake();

        float height = UITools.GetNGUIRootManualHeight();
        // Background scale is the NGUI root's manual height over 1136; a height of 1136 keeps
        // scale 1, and 1704 gives 1.5.
        float scale = height / 1136;
        _bg.localScale = new Vector3(scale, scale, 1);
    }

    // Use this for initialization
    private void Start()
    {
        _dragPanelPos = _dragPanel.transform.localPosition;
        // Iphone X 适配
        if (UITools.isIphoneX) {
            UITools.RestrictForIphoneXTop(_title);
        }
    }

    public override void OnDestroy()
    {
        base.OnDestroy();
        // All panel items are removed before the reference is dropped.
        if (_dragPanel != null) {
            _dragPanel.RemoveAll();
            _dragPanel = null;
        }
    }

    #region 数据初始化

    public void InitPopup()
    {
        // Only sends the request with the user's number; the UI is filled by
        // OnReceiveAchievementDataList, not here.
        REQ_AchievementList request = new REQ_AchievementList();
        request.nUserNo = LPCommon.instance.user._number;
        NetworkController.instance.HttpAsyncCall(request, true);
    }

    /// <summary>
    /// Comparison for List.Sort: claimable entries come first, then higher finishStarLv. A
    /// claimable 1-star entry precedes an unclaimable 3-star one, and among two unclaimable entries
    /// 3 stars precedes 1. Equal keys return 0, and List.Sort is unstable, so their order is not
    /// kept.
    /// </summary>
    private int SortDataList(RES_AchievementListData data1, RES_AchievementListData data2)
    {
        if (data1.isCanAchieve && !data2.isCanAchieve) {
            return -1;
        }

        if (!data1.isCanAchieve && data2.isCanAchieve) {
            return 1;
        }

        if (data1.finishStarLv > data2.finishStarLv) {
            return -1;
        }

        if (data1.finishStarLv < data2.finishStarLv) {
            return 1;
        }

        return 0;
    }

    public void OnReceiveAchievementDataList(RES_AchievementList msg)
    {
        List<RES_AchievementListData> list = msg.packsDatalst;
        // Sorting in place reorders msg.packsDatalst itself, which is the same list object
        // assigned to _listData below.
        list.Sort(SortDataList);
        // Cursor returns to the first, top-ranked entry because indexes into the old list no
        // longer apply.
        _curIndex = 0;
        _listData = msg.packsDatalst;
        SetInfoView();
    }

    /// <summary>
    /// 用于展示单个成就的详细数据
    /// </summary>
    public void SetInfoView()
    {
        // Position and clip offset are reset together so the panel shows its start before the
        // items are rebound.
        _dragPanel.transform.localPosition = _dragPanelPos;
        _dragPanel.panel.clipOffset = new Vector2(0, 0);

        // Init gets the item count and a fill callback; the bounds check skips indexes outside
        // _listData, and each item receives _curIndex along with its own index.
        _dragPanel.Init(_listData.Count, (item, index) =>
        {
            if (0 <= index && index < _listData.Count) {
                AchievementListItem from = (AchievementListItem)item;
                from.SetInfo(_listData[index], index, _curIndex);
            }
        });

        _dragPanel.ResetPosition();

        _dragPanel.UpdateCurrentPosition();

        UpdateDetailView();
    }

    #endregion

    #region 更新UI

    /// <summary>
    /// 更新成就详细信息的UI
    /// </summary>
    public void UpdateDetailView()
    {
        // Precondition: _listData is non-empty and _curIndex is in range, since the entry is read
        // without a check.
        RES_AchievementListData data = _listData[_curIndex];
        // 名称
        _name.text = data.name;

        // 成就描述
        _desc.text = data.desc;
        // 奖励展示
        _itemIcon.spriteName = ItemUtils.GetSpriteNameByRewardType(data.packsDatalst[0].rewardType);
        // Only the first entry of the reward list is shown, so each achievement needs at least one
        // reward.
        _count.text = string.Format("x {0}", data.packsDatalst[0].rewardAmount.ToString());

        // 星级
        for (int i = 0; i < _liststar.Count; i++) {
            // 对已经获得的成就星星进行明亮化 -- 暂时采取隐藏的方法
            if (i < data.finishStarLv) {
                // Stars at positions below finishStarLv are shown and the rest are hidden; with
                // three star objects and finishStarLv 2, the first two show and the third hides.
                _liststar[i].SetActive(true);
            } else { // 未获得的成就星星进行暗淡
                _liststar[i].SetActive(false);
            }
        }

        // 成就(按钮)状态
        if (data.isCanAchieve) { // 可达成状态
            _rewardBg.spriteName = "anniuhuangse";
            // The button's animation runs only while the reward can be claimed.
            _rewardBreath.GetComponent<Animator>().enabled = true;
        } else { // 不可达成状态，也可能是已经达成过，但是只到2星的情况
            _rewardBg.spriteName = "anniuhuise";
            _rewardBreath.GetComponent<Animator>().enabled = false;
        }

        // 成就图片与所有成就时相同
        if (data.finishStarLv > 0) {
            // The achievement's own image shows once it has at least one star or is claimable;
            // otherwise the "common" sprite is used.
            _achievementIcon.spriteName = data.imageName;
        } else if (data.isCanAchieve) {
            _achievementIcon.spriteName = data.imageName;
        } else {
            _achievementIcon.spriteName = "common";
        }

        // 进度条处理 
        _progressLabel.text = string.Format("{0}/{1}", data.showCount, data.showTotalCount);
        _progressBar.foregroundWidget = _foreground;
        int currentProsess = data.showCount;
        int totalProgress = data.showTotalCount;
        // Progress is showCount over showTotalCount, capped at 1 below; 7 of 5 gives 1.4, which is
        // shown as 1.
        float progressRate = ((float)currentProsess / (float)totalProgress);
        if (progressRate > 1f) {
            progressRate = 1F;
        }
        // At zero or negative progress the foreground is hidden, and the slider value is left
        // unchanged.
        if (currentProsess > 0) {
            _progressBar.value = progressRate;
            _foreground.gameObject.SetActive(true);
        } else {
            _foreground.gameObject.SetActive(false);
        }
    }

    public void updateItemView(RES_AchievementListData updata)
    {
        // Replaces the first entry with a matching id and refreshes only that panel item; the
        // detail area is redrawn either way, from whatever entry _curIndex points at.
        for (int index = 0; index < _listData.Count; index++) {
            if (_listData[index].id == updata.id) {
                _listData[index] = updata;
                _dragPanel.UpdateItemByIndex(index);
                break;
            }
        }
        UpdateDetailView();
    }

    #endregion

    /// <summary>
    /// 选中item:准备页面切换
    /// </summary>
    /// <param name="index"></param>
    public void SelectAchievementItem(int index)
    {
        // Sets the cursor without clamping it or moving the panel; only the detail area changes.
        _curIndex = index; 
        UpdateDetailView();
    }

    #region 关闭弹板

    /// 点击关闭时，执行Close回调动作
    public void OnCloseButtonClicked()
    {
        // CloseCallback is registered through SetDelegate before OnClosePopupButtonClicked runs.
        SetDelegate(() => {
            CloseCallback();
        }, false);
        OnClosePopupButtonClicked();
    }

    private void CloseCallback()
    {
        _curIndex = 0;
        // Empties the panel and the list; SetInfoView with new data is needed to show anything
        // again.
        DestroyItem();
    }

    public void DestroyItem()
    {
        _dragPanel.RemoveAll();
        _listData.Clear();
    }
    #endregion

    #region 成就领取

    public void OnButtonRewardClick()//获得成就
    {
        Speaker.instance.Play(SoundTags.LB_FX_COMMON_OK);

        // 先判断是否断网
        if (NetworkProxy.CheckOfflineAndShowHint("offline_need_network")) {
            if (TutorialManager.instance.isOnGoing) {
                TutorialManager.instance.control.GameTutorialEnd(false, true);
            }
            return;
        }

        RES_AchievementListData data = _listData[_curIndex];
        // A claim is sent only when the selected entry is claimable.
        if (!data.isCanAchieve) {
            return;
        }

        REQ_GetAchievementReward request = new REQ_GetAchievementReward();
        request.nUserNo = LPCommon.instance.user._number;
        request.id = data.id;

        NetworkController.instance.HttpAsyncCall(request, true);
    }

    #endregion

    #region 购买成就向左滚动
    public void OnClickButtonLeft()
    {
        Speaker.instance.Play(SoundTags.LB_FX_COMMON_OK);

        // 减缓动态拖动速度
        float oldX = _dragPanel.currentMomentum.x;
        // Leftover drag momentum is dropped before the spring move starts.
        _dragPanel.currentMomentum = Vector3.zero;

        // Can go below 0; GoToPosition clamps it back.
        _curIndex--;
        GoToPosition(20);
    }
    public void OnClickButtonRight()
    {
        Speaker.instance.Play(SoundTags.LB_FX_COMMON_OK);

        // 减缓动态拖动速度
        float oldX = _dragPanel.currentMomentum.x;
        _dragPanel.currentMomentum = Vector3.zero;

        // Can pass the last index; GoToPosition clamps it back.
        _curIndex++;
        GoToPosition(20);
    }

    /// 拖拽结束
    private void OnDrageFinished(bool isAutoScroll)
    {
        // 减缓拖动速度
        float oldX = _dragPanel.currentMomentum.x;
        _dragPanel.currentMomentum = Vector3.zero;

        // The sign of the momentum picks the page: negative x advances, positive goes back, and
        // zero springs back to the current page.
        if (oldX < 0) {
            _curIndex++;
        } else if (oldX > 0) {
            _curIndex--;
        }
        GoToPosition(20);
    }

    /// 移动到选中的成就位置
    private void GoToPosition(float strength, System.Action next = null)
    {
        // The clamp keeps the cursor in 0..Count-1; with 4 entries, -1 becomes 0 and 5 becomes 3.
        // The detail area is not redrawn here, only the panel's position.
        _curIndex = Mathf.Clamp(_curIndex, 0, _listData.Count - 1);
        // Any running spring is disabled before SpringPanel.Begin starts a new one toward the
        // target.
        _dragPanel.DisableSpring();
        Vector3 position = _dragPanel.transform.localPosition;
        position.x = -_pageWidth * _curIndex;
        // Both axes are rounded to whole units; x is always a multiple of -460.
        position.x = Mathf.Round(position.x);
        position.y = Mathf.Round(position.y);

        // When the spring finishes, the panel's current position is refreshed and then the
        // optional next action runs once.
        SpringPanel.Begin(_dragPanel.gameObject, position, strength, () => {
            // 更新数据
            UpdatePosition();
            
            if (next != null) {
                next();
            }
            next = null;
        }, null);
    }

    public void UpdatePosition()
    {
        _dragPanel.UpdateCurrentPosition();
    }
    #endregion
}
