/*
 * Shows a paged list of activities from a server message, with one indicator dot per page, left
 * and right paging buttons, an info button and a get-reward button whose visibility and placement
 * follow the current page. SetInfo copies the activities into activityDatalst, which every handler
 * indexes by page. The scrollView item callback fills each page. Its stop callback moves the
 * indicator, refreshes the reward button and redoes the button layout. PageViewIndex holds the
 * page whose layout was last applied, so the layout runs once per page change; the reward handlers
 * index by PageViewIndex and the info handler by scrollView.curPage.
 */
using UnityEngine;
using System.Collections.Generic;
using System.Xml.Serialization;
using System;

public class ActivityPopup : LPCommonPopup
{
	public LPPageView scrollView;
	public UIDraggablePanel2 _pageviewList;
	public GameObject _PageViewTipsListBox;
	public UIPanel LeftAndRightButtonPanel;
	public UIButton _ActivityInfoButton;
	public UIButton _GetRewardButton;

	[SerializeField]
	private UISprite _rewardSprite;

	[SerializeField]
	private UILabel _rewardLabel;

	/// <summary>
	/// -1 means no page has been laid out yet; every real page index differs from it, so the next
	/// callback applies the layout.
	/// </summary>
	private int _pageViewIndex=-1;
	public int PageViewIndex{
		get{ return _pageViewIndex;}
		set{ _pageViewIndex = value;}
	}

	private bool isSetOffset;
	public List<ActivityItem> activityList = new List<ActivityItem>();
	public List<ActivityInfo> activityDatalst = new List<ActivityInfo>();
	public ActivityPopup SetInfo(RES_V236_ActivityInfo msg)
	{
		// Both views and both lists are emptied first, so calling SetInfo again replaces the
		// activities rather than appending to them.
		_pageviewList.RemoveAll();
		scrollView.RemoveAll();
		activityList.Clear ();
		activityDatalst.Clear();
		foreach(ActivityInfo temp in msg.activityList){
			activityDatalst.Add(temp);
		}
		Logger.Log(activityDatalst.Count);

		// One indicator item per activity; this fill callback does nothing, and each dot's state
		// is set later by the stop callback.
		_pageviewList.Init (activityDatalst.Count, (item, index) => {
		} );
		// The paging buttons are shown only when there are at least two activities.
		LeftAndRightButtonPanel.gameObject.SetActive(activityDatalst.Count>1);
		// Shifts the indicator row left by 12.5 per activity to keep it centred: 1 activity gives
		// x = 187.5 and 4 give 150.
		_PageViewTipsListBox.gameObject.transform.localPosition=new Vector3(200-activityDatalst.Count*12.5f,290,0);
		// Reset so that the first page filled below always triggers the button layout.
		PageViewIndex = -1;
		scrollView.Init(activityDatalst.Count, (item, index)=>{
			ActivityItem Item = item as ActivityItem;

			Item.SetInfo(activityDatalst[index]);

			// This runs for every filled item but tests curPage, not index, so buttons are laid
			// out for the visible page only, and only once until the page changes.
			if (PageViewIndex != scrollView.curPage) {
				bool isNull = string.IsNullOrEmpty(activityDatalst [scrollView.curPage].getDetailContent ());
				bool isZeroType = (activityDatalst [scrollView.curPage].getType () == ActivityType.SIGN_IN);
				_ActivityInfoButton.gameObject.SetActive (!isNull);
				_GetRewardButton.gameObject.SetActive (!isZeroType);
				// With both buttons shown they sit at x -125 and 125; with only one, it is centred
				// at 0. Sign-in activities have no reward button, and empty detail text hides the
				// info button.
				if (!isNull && !isZeroType) {
					_ActivityInfoButton.gameObject.transform.localPosition = new Vector3 (-125, -365, 0);
					_GetRewardButton.gameObject.transform.localPosition = new Vector3 (125, -365, 0);
				} else if (!isNull) {
					_ActivityInfoButton.gameObject.transform.localPosition = new Vector3 (0, -365, 0);
				} else if (!isZeroType) {
					_GetRewardButton.gameObject.transform.localPosition = new Vector3 (0, -365, 0);
				}
				PageViewIndex = scrollView.curPage;
			}

		},(int curPage)=>{//当前停止索引值所调用的回调unction
			for (int i = 0; i < activityDatalst.Count; i++) {
				PageViewTips Item = _pageviewList.GetItem(i) as PageViewTips;
				Item.setState(i==curPage);
			}
				
			
			// Called before the page check, so the reward sprite and label refresh on every stop,
			// even when the page has not changed.
			UpdateRewardButton(curPage);

			if (PageViewIndex != scrollView.curPage) {
				bool isZeroType = (activityDatalst [scrollView.curPage].getType () == ActivityType.SIGN_IN);
				// Unlike the fill callback, this branch places the info button at -125 for every
				// non-sign-in page and only afterwards decides its visibility from the detail
				// text.
				if (isZeroType) {
					_ActivityInfoButton.gameObject.transform.localPosition = new Vector3 (0, -365, 0);
					_GetRewardButton.gameObject.SetActive (false);
				} else {
					_ActivityInfoButton.gameObject.transform.localPosition = new Vector3 (-125, -365, 0);
					_GetRewardButton.gameObject.SetActive (true);
				}
				_ActivityInfoButton.gameObject.SetActive(!string.IsNullOrEmpty(activityDatalst [scrollView.curPage].getDetailContent ()));
				PageViewIndex = scrollView.curPage;
			}
		});
		return this;
	}

	static UIDraggablePanel2.ChangeIndexDelegate aab;
	/// <summary>
	/// Sets SignInPopup.IsCheck before closing the popup.
	/// </summary>
	public void OnCloseButtonClicked()
	{
		SignInPopup.IsCheck = true;
		OnClosePopupButtonClicked();
	}
	void OnDestory(){
		_pageviewList=null;
		_PageViewTipsListBox=null;
		LeftAndRightButtonPanel=null;
		_ActivityInfoButton=null;
		_GetRewardButton=null;
		_rewardSprite=null;
		_rewardLabel=null;
	}

	public void OnReceiveReadActivity (RES_ReadActivity msg)
	{
	}
	/// <summary>
	/// Changes the button only when the activity's reward can be received: a received reward gets
	/// one sprite and label, an unreceived one the other. Otherwise the previous look is kept.
	/// </summary>
	public void UpdateRewardButton(int page)
	{
		if (activityDatalst [page].getIsRewardCanReceive()==true) {
			if (activityDatalst[page].getAlreadyReceive () == true) {
				_rewardSprite.spriteName = "anniuhuiseda";
				_rewardLabel.text = Localization.Get ("lb_yi_ling_qu");
			} else {
				_rewardSprite.spriteName = "anniuhuangseda";
				_rewardLabel.text = Localization.Get ("lb_get_reward");
			}
		} 
	}

				/// <summary>
				/// Moves scrollView; its stop callback then updates the indicator and the buttons.
				/// </summary>
				public void OnLeftClicked(){
				scrollView.PrevPage();
		}
		public void OnRightClicked(){
				scrollView.NextPage();
		}
		/// <summary>
		/// Marks the activity at PageViewIndex as received and redraws its reward button.
		/// </summary>
		public void OnReceiveReward(){
				List<ActivityInfo.RewardInfo> rewardList = activityDatalst [PageViewIndex].getRewardList ();
				for(int i=0;i<rewardList.Count;i++){
						CommonRewardType itemType = (CommonRewardType)rewardList [i].id;
				}
				activityDatalst[PageViewIndex].setAlreadyReceive(true);
				UpdateRewardButton (PageViewIndex);
		}
		public void OnActivityInfoClicked(){
				// Opens the detail popup for the page scrollView currently shows.
				PopupManager.instance.ShowPopup<ActivityInfoPopup>().SetInfo(activityDatalst[scrollView.curPage]);
		}

		/// <summary>
		/// A claim request is sent only when progress has reached the target value, the reward is
		/// not yet received and it is receivable. For example, progress 3 against a target of 5
		/// shows the unfinished hint unless the reward was already received.
		/// </summary>
		public void OnGetRewardClicked(){
				if (activityDatalst [PageViewIndex].getProgress () >= activityDatalst [PageViewIndex].getTypeValue () &&
				    activityDatalst [PageViewIndex].getAlreadyReceive () == false &&
				    activityDatalst [PageViewIndex].getIsRewardCanReceive() == true) {
						REQ_ReceiveActivity req = new REQ_ReceiveActivity ();
						req.iActivityID = activityDatalst [PageViewIndex].getId ();
						NetworkController.instance.HttpAsyncCall (req, true, false, -1, "rest/");
				} else if (activityDatalst [PageViewIndex].getAlreadyReceive () == true) {
					LPCommonShowItems.instance.SetInfo (Localization.Get ("lb_activity_Finish"));
				} else {
						LPCommonShowItems.instance.SetInfo (Localization.Get ("lb_activity_UnFinish"));
				}
		}
}
