/*
 * Shows a horizontal level ranking with two tabs, server and friends, backed by two lists handed
 * in through SetPanelData. OnToggle swaps the tab visuals, rebuilds the scroll view from the
 * chosen list and springs it to the current user's entry; NetworkReachView switches between the
 * list and an offline notice. The friends list is capped at its first five entries.
 */
using System;
using System.Collections.Generic;
using UnityEngine;

public class LevelRankingPanel : MonoBehaviour 
{	
	public GameObject serverSelectObj;
	public GameObject serverUnselectObj;
	public GameObject friendSelectObj;
	public GameObject friendUnselectObj;

	public UIGrid _grid;
	public GameObject emptyObj;
	public GameObject networkObj;
	public UIPanel _panel {get;set;}
	public GameObject scrollViewObj;
	public GameObject itemPrefab;

	public UILabel _message;
	public GameObject _addContainer;

	/// <summary>
	/// Set to zero in Awake and used as the scroll view's reset position and as the x origin in
	/// GoToPosition.
	/// </summary>
	private Vector3 _dragPanelPos; 				//save dragpanel position	
    private UIDraggablePanel2 scrollView;
	private float _cellWidth = 80;
    private List<FRIEND_LEVEL_SCORE_RANKINGINFO> friendLst;
    private List<FRIEND_LEVEL_SCORE_RANKINGINFO> serverLst;

    void Awake()
    {
		_message.text = Localization.Get("lb_wurenchuangguan");
        scrollView = scrollViewObj.GetComponent<UIDraggablePanel2>();
        _dragPanelPos = Vector3.zero;

    }

	/// <summary>
	/// Offline hides the list, empty notice and add container and shows the network notice. Online
	/// shows the list and add container but leaves the empty notice for OnToggle to decide.
	/// </summary>
	void NetworkReachView()
	{
		if (!NetworkProxy.isNetWorkReachable())
		{
			scrollViewObj.SetActive(false);
			emptyObj.SetActive(false);
			networkObj.SetActive(true);
			_addContainer.SetActive(false);
		}
		else
		{
			scrollViewObj.SetActive(true);
			networkObj.SetActive(false);
			_addContainer.SetActive(true);
		}
	}

	void OnEnable()
	{
	}
	
	public void OnRecoBtnClick()
    {
        NewbieDotController.Send("popup", "touch", "levelranking", "recommand");
		if (NetworkProxy.CheckOfflineAndShowHint("offline_need_network"))return;
        if (LobbyUIControl.instance)
        {
            PopupManager.instance.ShowPopup<PartnerRecoPopup>();
        }
    }

    public void OnServerBtnClick()
    { 
        NewbieDotController.Send( "popup","touch", "levelranking", "server");
        NetworkReachView();
        Speaker.instance.Play(SoundTags.LB_FX_COMMON_OK);
		OnToggle(true);
    }
	public void OnPartnerBtnClick()
	{
        NewbieDotController.Send("popup","touch", "levelranking", "friend");
        NetworkReachView();
        Speaker.instance.Play(SoundTags.LB_FX_COMMON_OK);
        OnToggle(false);
	}

	/// <summary>
	/// Copies at most the first five friend entries into a new list; the server list is kept as
	/// given. isResult opens the friends tab, otherwise the server tab.
	/// </summary>
	public void SetPanelData(List<FRIEND_LEVEL_SCORE_RANKINGINFO> friendLst_, List<FRIEND_LEVEL_SCORE_RANKINGINFO> serverLst_, bool isResult = false)
	{
        friendLst = new List<FRIEND_LEVEL_SCORE_RANKINGINFO>();
        int friendSum = 5;
        if (friendLst_.Count < friendSum)
        {
            friendSum = friendLst_.Count;
        }

        for (int i = 0; i < friendSum; i++)
        {
            FRIEND_LEVEL_SCORE_RANKINGINFO data = friendLst_[i];
            friendLst.Add(data);
        }

        serverLst = serverLst_;

        NetworkReachView();

        if (isResult)
        {
            OnToggle(false);
        }
        else
        {
            OnToggle(true);
        }
	}

    /// <summary>
    /// isServer picks the list and its empty message. With entries, the scroll view is rebuilt at
    /// the start position one depth above _panel and then scrolled to the first entry whose userNo
    /// matches the current user. With none, the empty notice is shown only while online.
    /// </summary>
    public void OnToggle(bool isServer)
    {
        List<FRIEND_LEVEL_SCORE_RANKINGINFO> currLst = null;

        if (isServer)
        {
            serverSelectObj.SetActive(false);
            serverUnselectObj.SetActive(true);
            friendSelectObj.SetActive(true);
            friendUnselectObj.SetActive(false);

            currLst = serverLst;
            _message.text = Localization.Get("lb_wurenchuangguan");
        }
        else
        {
            serverSelectObj.SetActive(true);
            serverUnselectObj.SetActive(false);
            friendSelectObj.SetActive(false);
            friendUnselectObj.SetActive(true);

            currLst = friendLst;
            _message.text = Localization.Get("lb_nofriendpass");
        }
        
        NetworkReachView();
        int _count = currLst != null ? currLst.Count : 0;
        if (_count > 0)
        {
            scrollViewObj.SetActive(true);
            emptyObj.SetActive(false);
            scrollView.RemoveAll();
            scrollView.panel.clipOffset = new Vector2(0, 0);
            scrollView.transform.localPosition = _dragPanelPos;
            scrollView.panel.depth = _panel.depth + 1;
            scrollView.Init(_count, (item, index) => {
                LevelRankingListItem multiple_item = item as LevelRankingListItem;
                multiple_item.SetInfo(currLst[index]);
            });
            scrollView.ResetPosition();
            if (!scrollView.enabled) 
            {
                scrollView.DisableSpring();
            }
            for (int i = 0; i < _count; i++)
            {
                if (LPCommon.instance.user._number == currLst[i].userNo)
                {
                    GoToPosition(i, _count, 20);
                    break;
                }
            }
        }
        else
        {
            scrollViewObj.SetActive(false);
            if (NetworkProxy.isNetWorkReachable())
            {
                emptyObj.SetActive(true);
            }
        }
    }
	public void Clear()
	{
        scrollView.RemoveAll();
	}
	/// <summary>
	/// Entries before index 5 need no scroll. Otherwise x = −(80 × (index + 1) + startX − width /
	/// 2); for example, index 8 and width 400 give −520. Entries among the last three are clamped
	/// to the end: 10 entries and width 400 give −400.
	/// </summary>
	void GoToPosition(float index , int Count, float strength, System.Action next = null)
	{
        if (index < 5)
        {
            return;
        }
		scrollView.DisableSpring();
		Vector3 pos = scrollView.transform.localPosition;
        pos.x = -((_cellWidth * (index + 1) + _dragPanelPos.x) - scrollView.panel.width / 2);
        if (index >= Count - 3)
        {
            pos.x = -((_cellWidth * (Count) + _dragPanelPos.x) - scrollView.panel.width);
		}
        pos.x = Mathf.Round(pos.x);
        pos.y = Mathf.Round(pos.y);
		SpringPanel.Begin(scrollView.gameObject, pos, strength, () =>
		{
			scrollView.UpdateCurrentPosition();
			if (next != null)
                next();

			next = null;
		});
	}
}
