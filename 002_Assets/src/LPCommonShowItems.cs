/*
 * Shows short floating messages as a non-modal popup kept on top of other popups. SetInfo adds a
 * single cell built from the _flyCell prefab under the scroll view, while showCell adds one cell
 * per entry of _listMailRewardData, one every 0.41 seconds. Both end by scheduling hiddenView,
 * which destroys every cell, resets the index and hides the popup.
 */
using UnityEngine;
using System.Collections.Generic;
using System;

public class LPCommonShowItems : LPCommonPopup
{
    private static LPCommonShowItems _instance;
    public UIDragPanelWithPaging scrollView;
	public GameObject _flyCell;

    /// <summary>
    /// Next entry of _listMailRewardData for showCell; reset to 0 by hiddenView.
    /// </summary>
    private int currentIndex = 0;
    public List<MailRewardData> _listMailRewardData = new List<MailRewardData>();

    /// <summary>
    /// Every spawned cell, so hiddenView can destroy them all at once.
    /// </summary>
    private List<GameObject> _showCells = new List<GameObject>();
    public static LPCommonShowItems instance
    {
        get
        {
            if (_instance == null)
            {
                _instance = PopupManager.instance.GetPopup<LPCommonShowItems>(  );   
            }
            
            return _instance;
        }
    }

    public override bool GetIsModal()
    {
        return false;
    }
    public override bool GetIsAlwaysOnTop()
    {
        return true;
    }

    void Start()
    {
    }

    public void SetInfo(string msg)
    {
        NewbieDotController.Send("popup", "show", GetName(), msg);

        PopupManager.instance.ShowPopup(this);

        GameObject _waitObj = NGUITools.AddChild(scrollView.gameObject, _flyCell);
        LPCommonShowItemsCell cell = _waitObj.transform.GetComponent<LPCommonShowItemsCell>();
        UIPanel _wait = _waitObj.GetComponent<UIPanel>();
        // Copies this popup's sorting layer so the new cell renders in the same layer.
        _wait.sortingLayerName = panel.sortingLayerName;

        cell.SetMessage(msg);
        _showCells.Add(_waitObj);

        // Cancelling first means rapid calls keep the popup open until 1.12 seconds after the last
        // message.
        CancelInvoke("hiddenView");
        Invoke("hiddenView", 1.12f);
    }

    /// <summary>
    /// Reschedules itself until the list is used up. Example with three entries, first call at 0 s:
    /// cells at 0, 0.41 and 0.82 s, the call at 1.23 s finds index 3 and schedules the hide for
    /// 2.35 s.
    /// </summary>
    private void showCell()
    {
        if (currentIndex < _listMailRewardData.Count)
        {
            GameObject _waitObj = NGUITools.AddChild(scrollView.gameObject, _flyCell);
            LPCommonShowItemsCell cell = _waitObj.transform.GetComponent<LPCommonShowItemsCell>();
            UIPanel _wait = _waitObj.GetComponent<UIPanel>();
            _wait.sortingLayerName = panel.sortingLayerName;
           
            cell.SetMessage(_listMailRewardData[currentIndex]);
            _showCells.Add(_waitObj);

            currentIndex++;
            
            Invoke("showCell", 0.41f);
        }
        else
        {
            Invoke("hiddenView", 1.12f);
        }
    }


    public void hiddenView()
    {
        currentIndex = 0;
        for (int i = 0; i < _showCells.Count; i++)
        {
            GameObject obj = _showCells[i];
            // Skips cells that were already destroyed elsewhere.
            if (obj)
            {
                DestroyImmediate(obj);
            }
        }
        _showCells.Clear();
        PopupManager.instance.HidePopup(this);
    }

}
