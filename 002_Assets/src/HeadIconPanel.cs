/*
 * Shows a row of selectable head icons. Init numbers each HeadIcon from 1 and sends its clicks to
 * a handler that marks only the clicked icon as selected and reports its index through
 * HeadIconClickHandler. Show and Hide move the panel between Close and Show and turn its
 * GameObject on or off. Show first reselects the icon matching LPCommon.HeadID and places the
 * panel one depth above parentPanel. Init must run before Show, because Show uses the UIPanel that
 * Init fetches.
 */
using UnityEngine;
using System;

public class HeadIcon : MonoBehaviour
{
    public UISprite icon;
    public GameObject unselectIcon;
    public GameObject selectIcon;
    public GameObject unselectBg;
    public GameObject selectBg;
    private bool _selected = false;
    [HideInInspector]
    public int Index = 1;

    /// <summary>
    /// Setting this swaps both the background pair and the icon pair, so exactly one object of each
    /// pair is active.
    /// </summary>
    public bool Selected
    {
        set
        {
            this._selected = value;
            this.unselectBg.SetActive(!this._selected);
            this.selectBg.SetActive(this._selected);
            unselectIcon.SetActive(!_selected);
            selectIcon.SetActive(_selected);
        }
        get
        {
            return this._selected;
        }
    }
}

public class HeadIconPanel : MonoBehaviour
{

    public HeadIcon[] btnLst;
    public enum EffectState
    {
        Close,
        Show,
    }

    ///父类panel
    public UIPanel parentPanel;

    private UIPanel mUIPanel;

    /// <summary>
    /// 点击有效的头像时
    /// </summary>
    public Action<int> HeadIconClickHandler;

    /// <summary>
    /// 回调函数
    /// </summary>
    private Action CompleteHandler = null;

    public void Init()
    {

        for (int i = 0; i < btnLst.Length; i++)
        {
            // Example: the third button (i = 2) gets Index 3, the same 1-based numbering that
            // ResetIconSelected compares with LPCommon.HeadID.
            btnLst[i].Index = i + 1;
            UIEventListener.Get(btnLst[i].gameObject).onClick = OnHeadIconClick;

        }
        mUIPanel = GetComponent<UIPanel>();
    }

    /// <summary>
    /// 头像点击
    /// </summary>
    private void OnHeadIconClick(GameObject head)
    {
        HeadIcon h = head.GetComponent<HeadIcon>();
        int index = h.Index;
        for (int i = 0; i < btnLst.Length; i++)
        {
            //通知一下
            btnLst[i].Selected = btnLst[i].Index == index;
        }
        if (index != -1)
        {
            HeadIconClickHandler(index);
        }
    }

    public EffectState CurrState
    {
        set;
        get;
    }
    /// <summary>
    /// 显示头像面板
    /// </summary>
    public void Show(Action startHandler=null, Action completeHandler = null)
    {
        // Show only proceeds from Close; calling it again while shown does nothing and leaves the
        // stored completion callback unchanged.
        if (CurrState != EffectState.Close)
        {
            return;
        }

        //reset selected
        ResetIconSelected();

        // Placing the panel one above the parent's depth makes NGUI draw it over the parent panel.
        mUIPanel.depth = parentPanel.depth + 1;

        if (startHandler != null)
        {
            startHandler();
        }
        //启动一次Start
        this.gameObject.SetActive(true);
        CompleteHandler = completeHandler;
        //设置显示状态
        CurrState = EffectState.Show;

    }

    /// <summary>
    /// 复位头像
    /// </summary>
    private void ResetIconSelected()
    {
        for (int i = 0; i < btnLst.Length; i++)
        {
            btnLst[i].Selected = btnLst[i].Index == LPCommon.HeadID;
        }
    }

    /// <summary>
    /// 隐藏头像信息
    /// </summary>
    public void Hide(Action startHandler=null, Action completeHandler = null)
    {
        // Hide only acts from Show; in any other state neither callback is touched.
        if (CurrState != EffectState.Show)
        {
            return;
        }
        if (startHandler != null)
        {
            startHandler();
        }
        this.gameObject.SetActive(false);
        CompleteHandler = completeHandler;
        CurrState = EffectState.Close;
        Clear();
    }


    /// <summary>
    /// Clear forces the Close state and deactivates the object without running any handler, so it
    /// can reset the panel from any state.
    /// </summary>
    public void Clear()
    {

        if (CurrState != EffectState.Close)
        {
            CurrState = EffectState.Close;
        }
        if (this.gameObject.activeSelf)
        {
            this.gameObject.SetActive(false);
        }

    }

}
