/*
 * Shows achievement messages as a stack of tip cells under a scroll view and removes them one at a
 * time on a timer. A static instance set in Awake lets any code call ShowAchievementTip. Each
 * message adds a cell below the cells still shown and schedules closeTip. closeTip destroys the
 * oldest cell and reschedules itself while cells remain, then hides and empties the view.
 */
using UnityEngine;
using System.Collections.Generic;

public class LPAchievementTip : LPCommonPopup
{
    #region class Member

    static LPAchievementTip _instance;
    [SerializeField]
    UIDragPanelWithPaging _scrollView;
    [SerializeField]
    GameObject _tipCell;
    bool isInit;

    List<string> _contents = new List<string>();
    List<GameObject> _showCells = new List<GameObject>();

    #endregion

    #region Public Method

    public static LPAchievementTip instance
    {
        get
        {
            return _instance;
        }
    }

    public override void Awake()
    {
        _instance = this;
        _instance.gameObject.transform.localPosition = new Vector3(0,0,0);
        base.Awake();
    }

    void Start()
    {
        gameObject.SetActive(false);
    }

    /// <summary>
    /// 顯示成就提示
    /// </summary>
    /// <param name="msg">提示內容</param>
    public static void ShowAchievementTip(string msg)
    {
        // Does nothing when no instance exists or the instance has been destroyed, because the
        // Unity object test is false in both cases.
        if (instance)
        {
            instance.showMsg(msg);
        }
    }

    #endregion

    #region Local Method
    void showMsg(string msg)
    {
        gameObject.SetActive(true);
        float x = 820.0f;
        float y = 477.0f;
        GameObject item = NGUITools.AddChild(_scrollView.gameObject, _tipCell);
        LPAchievementTipItem cell = item.transform.GetComponent<LPAchievementTipItem>();
        cell.SetInfo(msg);

        // Each new cell sits 60 units lower for every cell still shown. With two cells shown, a
        // third goes at y 477 - 120 = 357.
        item.transform.localPosition = new Vector3(x, y - _showCells.Count * 60f, 0f);
        _showCells.Add(item);
        Invoke("closeTip", 6.2f);
    }

    void HiddenTipView()
    {
        gameObject.SetActive(false);
        _contents.Clear();

        _scrollView.RemoveAll();
        isInit = false;
    }

    void closeTip()
    {
        if (_showCells.Count > 0)
        {
            Destroy(_showCells[0]);
            _showCells.RemoveAt(0);
            // Reschedules itself, so cells keep leaving 6.2 seconds apart while any remain.
            Invoke("closeTip", 6.2f);
        }
        else
        {
            HiddenTipView();
        }
    }
    #endregion
}
