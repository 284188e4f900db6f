/*
 * Builds the horizontal strip of collect-reward milestones. SetData keeps the milestones still
 * above the player's collect sum. InitScroview recreates one EveryDayLevelReward per milestone
 * under _RewardLayer, while the drag panel only supplies scrolling. Update moves _RewardLayer
 * against the clip offset so the milestones follow the drag.
 */
using UnityEngine;
using System.Collections.Generic;

public class EveryDayRewardPanel : MonoBehaviour
{
    public GameObject _RewardLayer;
    public int _collectRewardMin = 0;

    public int _collectRewardMax = 9999;
    [SerializeField]
    private UIDraggablePanel2 _dragPanel;
    private Vector3 _dragPanelPos;
    private UIPanel _panel;
    private RES_V244_OpenDailyLevel _data;
    private List<DailyLevelRewardInfoBean> _dataList = new List<DailyLevelRewardInfoBean>();
    public List<DailyLevelCollectRewardInfo> _RewardList = new List<DailyLevelCollectRewardInfo>();
    private List<EveryDayLevelReward> _EveryDayLevelRewardList = new List<EveryDayLevelReward>();

    #region UNITY_CALLBACK

    // Use this for initialization
    void Start()
    {

    }

    public GameObject prefab;

    public void SetData(RES_V244_OpenDailyLevel data, UIPanel panel)
    {
        _data = data;
        _RewardList.Clear();
        for (int i = 0; i < _data.collectRewardList.Count; i++)
        {
            // Only unreached milestones stay. For example, keys 100, 300 and 600 with collect_sum
            // 120 keep 300 and 600.
            if (_data.collectRewardList[i]._key > _data.myCollectRewardReceiveStatus.collect_sum)
            {
                _RewardList.Add(_data.collectRewardList[i]);
            }
        }
        InitScroview(panel);
    }

    public void InitScroview(UIPanel panel)
    {        
        _dragPanel.RemoveAll();
        _panel = panel;
        // The drag panel is drawn one depth above the popup's panel.
        _dragPanel.panel.depth = _panel.depth + 1;
        _dragPanel.transform.localPosition = Vector3.zero;
        // The drag panel gets one more cell than there are milestones and no fill callback. Its
        // cells give the scroll extent, and ItemClicked maps cell n to milestone n - 1.
        _dragPanel.Init(_RewardList.Count + 1, (LPUIListItem item, int index) => {            
        });
        _dragPanel.ResetPosition();
        // Milestones from the previous call are destroyed before new ones are made.
        for (int i = 0; i < _EveryDayLevelRewardList.Count; i++)
        {
            Destroy(_EveryDayLevelRewardList[i].gameObject);
        }
        _EveryDayLevelRewardList.Clear();
        for(int i = 0; i < _RewardList.Count; i++)
        {
            EveryDayLevelReward mEvr = NGUITools.AddChild(_RewardLayer, prefab).GetComponent<EveryDayLevelReward>();
            // Milestones are placed 220 units apart, so the third sits at x 440.
            mEvr.transform.localPosition = new Vector2(i * 220, 0);
            mEvr.SetInfo(_RewardList[i],_data.myCollectRewardReceiveStatus.collect_sum, i);
            _EveryDayLevelRewardList.Add(mEvr);
        }
    }

    public bool GetTipsActive()
    {
        // Walks the count of the unfiltered collectRewardList and checks only drag cells that are
        // EveryDayLevelReward. Any open tip returns true.
        for (var i = 0; i < _data.collectRewardList.Count; i++)
        {
            var mItem = _dragPanel.GetItem(i) as EveryDayLevelReward;
            if (mItem == null)
            {
                continue;
            }

            if (mItem._TipsPanel.gameObject.activeSelf)
            {
                return true;
            }
        }

        return false;
    }

    // Update is called once per frame
    void Update()
    {
        // Offsetting by the negative clip offset keeps the milestones aligned with the scrolled
        // cells.
        _RewardLayer.transform.localPosition = new Vector2(-_dragPanel.panel.clipOffset.x, 0); ;
    }

    public void ItemClicked(int index)
    {
        // Cell 0 has no milestone, so a click there does nothing.
        if (index > 0)
        {
            _EveryDayLevelRewardList[index - 1].onGiftPressed();
        }
    }

    public void Clear()
    {        
        _dragPanel.RemoveAll();
        // Zeroing the clip offset also returns the strip to its start on the next Update.
        _dragPanel.panel.clipOffset = new Vector2(0, 0);
        for (int i = 0; i < _EveryDayLevelRewardList.Count; i++)
        {
            Destroy(_EveryDayLevelRewardList[i].gameObject);
        }
        _EveryDayLevelRewardList.Clear();
    }

    #endregion
}
