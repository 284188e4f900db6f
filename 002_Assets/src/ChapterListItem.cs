/*
 * Renders one chapter row: its title, full-medal progress, lock state, a checkmark when every
 * level has three medals, and a red dot read from ChapterList. Clicking an unlocked chapter that
 * has a bonus scrolls the stage view, requests that chapter's reward info and closes the list.
 */
using System.Collections.Generic;
using UnityEngine;
using RENVIVIA;

public class ChapterListItem : LPUIListItem {
    #region item components
    public ChapterList list;
    [SerializeField]
    private UISprite _bg;
    [SerializeField]
    private GameObject _checkmark;
    [SerializeField]
    private UILabel _chapterName;
    [SerializeField]
    private GameObject _gold;
    [SerializeField]
    private UILabel _goldProcess;
    [SerializeField]
    private GameObject _rope1;
    [SerializeField]
    private GameObject _reddot;
    #endregion


    #region private data
    private bool _isLocked;
    private HorizontalStageData _data;
    //黄金关卡数
    private int _goldLevelCount;
    #endregion

    #region property
    public HorizontalStageData data { get { return _data; } }
    #endregion


    #region public method
    /************************************************************************
    * 功能：设置item数据
    ************************************************************************/
    public ChapterListItem SetData(HorizontalStageData data) {
        _data = data;
        _chapterName.text = string.Format(Localization.Get("lb_chapter_name"),data.index+1);

        // count is the chapter's level count; the checkmark shows only when the number of
        // three-medal levels in startLevel..endLevel equals it.
        int count = data.levelCount;
        Dictionary<short, LEVEL_PLAYINFO> levelInfo = LPCommon.instance.userStageLobbyInfo.levelPlayInfo;
        _goldLevelCount = 0;

        _isLocked = true;
        //内部关卡解锁情况

        _isLocked = data.index >= LPCommon.instance.lastUnlockStage;
        for (short i = (short)data.startLevel; i <= (short)data.endLevel; i++) {
            if (levelInfo.ContainsKey(i) && levelInfo[i].nMedals == 3) {
                _goldLevelCount++;
            }
        }
        if (_goldLevelCount == count) {
            _checkmark.SetActive(true);
            _goldProcess.text = string.Format(Localization.Get("lb_chapter_process_full"), _goldLevelCount.ToString(), count.ToString());
        } else {
            _checkmark.SetActive(false);
            _goldProcess.text = string.Format(Localization.Get("lb_chapter_process"), _goldLevelCount.ToString(), count.ToString());
        }
        //底图
        if (_isLocked) {
            _bg.spriteName = "guankadiweikaishi";
            _gold.SetActive(false);
            _goldProcess.gameObject.SetActive(false);
        } else {
            _bg.spriteName = "guankadi";
            _gold.SetActive(true);
            _goldProcess.gameObject.SetActive(true);
        }
        // Only the first chapter has no rope.
        _rope1.SetActive(data.index > 0);
        // Reads ChapterList.instance, so a ChapterList must have run Awake before rows are filled.
        UpdateRedDotVisible();
        return this;

    }

    #endregion
    #region event
    public void OnClicked() {
        NewbieDotController.Send("scene", "touch", "chapterlistitem", _data.index.ToString());
        // The touch is logged on every click, but only unlocked chapters with a bonus go on to
        // act.
        if (!_isLocked && _data.bonus != null) {
            if (!NetworkProxy.isNetWorkReachable()) {
                LPCommonDialog.ShowOkay(Localization.Get("offline_need_network"), null);
                return;
            }
            // Scrolls the horizontal stage view to this chapter before the reward info request is
            // posted.
            HorizontalStageController.instance.SetScrollPosition(_data.index, _data.startLevel + 5, HorizontalStageController.instance._listItems.Count);
            REQ_GetMapRewardInfo request = new REQ_GetMapRewardInfo();
            request.nUserNo = LPCommon.instance.user._number;
            request.nPlayLevel =(short) _data.bonus.level;
            NetworkController.instance.HttpAsyncCall(request, true, false, -1, "rest/");

            // The list closes right after the request is posted; the reply is not awaited here.
            list.Hide();
        }

    }
    #endregion
    #region public method
    public void UpdateRedDotVisible() {
        _reddot.SetActive(ChapterList.instance.GetItemRedDotVisible(this));
    }
    #endregion
}
