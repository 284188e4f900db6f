/*
 * Ruby shop popup shell. InitPopup hides the two legal guide labels and the event tag and shows
 * the loading label; SetInfo does nothing with its data here. changeFirstState and changgePayState
 * pass recharge state to rows found by their child position in the scroll view, so they depend on
 * the order in which rows were added.
 */
using UnityEngine;

public class RubyShopPopup : LPCommonPopup
{
    public GameObject _rubyListItem;
    public UIScrollView _scroll;
    public UILabel _specificGoodsLawGuide;
    public UILabel _fundingLawGuide;
    public GameObject _eventTag;
    public UILabel _loadingLabel;

    RubyListItem.ItemType[] additionalItems = new RubyListItem.ItemType[] { RubyListItem.ItemType.firstRecharge, RubyListItem.ItemType.mouthCard };

    public override void OnDestroy()
    {
        base.OnDestroy();
        _rubyListItem = null;
        _scroll = null;
        _specificGoodsLawGuide = null;
        _fundingLawGuide = null;
        _eventTag = null;
    }

    public void InitPopup()
    {
        _specificGoodsLawGuide.gameObject.SetActive(false);
        _fundingLawGuide.gameObject.SetActive(false);
        _eventTag.SetActive(false);
        _loadingLabel.gameObject.SetActive(true);
    }

    public void SetInfo(RES_GetRubyGoodsList info)
    {
    }

    public void changeFirstState(bool isReceive, bool canReceive)
    {
        // Child 3 is taken as the first-recharge row, so at least four children must exist; the
        // null check only covers a child that lacks RubyListItem.
        RubyListItem item = _scroll.transform.GetChild(3).GetComponent<RubyListItem>();
        if (item != null)
            item.changeFirstState(isReceive, canReceive);
    }

    public void changgePayState(bool isPayment, bool isGetToday)
    {
        // Child 4 is taken as the monthly-card row, which needs at least five children under the
        // scroll view.
        RubyListItem item = _scroll.transform.GetChild(4).GetComponent<RubyListItem>();
        if (item != null)
            item.changgePayState(isPayment, isGetToday);
    }

    public void OnCloseButtonClicked()
    {
        OnClosePopupButtonClicked();
    }

    public void DestroyItem()
    {
        // Destroy is deferred to the end of the frame, so iterating the children while destroying
        // them works.
        foreach (Transform child in _scroll.gameObject.transform)
        {
            Destroy(child.gameObject);
        }
    }
}
