/*
 * Holds a draggable panel and a data list for a RES_OpenDailyLevel reply. SetData and InitScroview
 * have empty bodies, so calling them leaves the panel as it is.
 */
using UnityEngine;
using System.Collections.Generic;

public class EveryDayRewardInfoPopupPanel : MonoBehaviour
{
    [SerializeField]
    private UIDraggablePanel2 _dragPanel;
    private RES_OpenDailyLevel _data;
    private List<DailyLevelRewardInfoBean> _dataList = new List<DailyLevelRewardInfoBean>();

    #region UNITY_CALLBACK
    
    // Use this for initialization
    void Start()
    {
      
    }

    public void SetData(RES_OpenDailyLevel data, UIPanel panel)
    {
    }

    public void InitScroview(UIPanel panel)
    {
    }

    // Update is called once per frame
    void Update()
    {

    }

    #endregion


}
