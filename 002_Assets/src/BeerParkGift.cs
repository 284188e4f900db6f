/*
 * A gift marker on the level map that shows a level's reward and claims it. setData finds the
 * entry record for the marker's level. refreshState turns that record into canOpen and isAward and
 * picks the icon and animation. onButtonClick then either sends the claim through getAward or
 * toggles a reward tooltip, and subclasses override setData, refreshState, getIndex and
 * canOpenAward to change where state comes from.
 */
using UnityEngine;

public class BeerParkGift : LPCommonPopup
{
    public GameObject openIcon;
    public GameObject closeIcon;
    public UISprite iconUIScript;
    public Animation ani;
    public UILabel num;

	public BeerParkController beerParkController;
    public bool canOpen;
    public bool isAward;

    public RES_AdvanceLevelInfo levelInfo;
    public RES_AdvanceEnter enterInfo;

    public virtual void setData(RES_AdvanceLevelInfo res_AdvanceGiftBox, RES_AdvanceLevelList msg)
    {
        levelInfo = res_AdvanceGiftBox;
        enterInfo = null;
        // enterInfo stays null when no entry matches this level, which leaves the gift closed and
        // unclaimable.
        foreach (RES_AdvanceEnter cur in msg.lstEnter)
        {
            if (cur.enterLevelID == levelInfo.level)
            {
                enterInfo = cur;
                break;
            }
        }
        // Runs before the reward icon is filled in; refreshState hides the icon, so it stays
        // hidden until tapped.
        refreshState();

        num.text = (levelInfo.rewardAmount).ToString();
        ItemUtils.SetRewardTypeSprite(levelInfo.rewardType, iconUIScript);

            this.iconUIScript.SetDimensions(80, 80);

        // X adds offsetX, and Y is offsetY minus posy, so a larger posy places the gift lower.
        transform.localPosition = new Vector3(levelInfo.posx + BeerParkController.offsetX, BeerParkController.offsetY - levelInfo.posy, 0);
    }

    public virtual void refreshState()
    {
        // The gift is openable once its level has an entry record, and awarded when that record
        // has its medal.
        canOpen = enterInfo == null ? false : true;
        isAward = enterInfo == null ? false : enterInfo.isGetMedal;
        openIcon.SetActive(isAward);
        closeIcon.SetActive(!isAward);
        if (!isAward && canOpen)
        {
            ani.enabled = true;
            ani.Play("beerGift");
            ani.wrapMode = WrapMode.Loop;
        }
        else
        {
            ani.enabled=false;
        }
        iconUIScript.gameObject.SetActive(false);
    }

    public void onButtonClick()
    {
        Speaker.instance.Play(SoundTags.LB_FX_COMMON_OK);
        if (NetworkProxy.CheckOfflineAndShowHint("offline_need_network"))
			return;
		
		// Already claimed gifts ignore taps once the sound has played and the offline check has
		// passed.
		if (isAward)
			return;
		
		if (canOpenAward())
            getAward();
        else
        {
            // The previous visibility is read first, the controller clears its tip, and then this
            // icon is flipped, so one tap shows it and the next hides it.
            bool isActiveAlready = iconUIScript.gameObject.activeSelf;
			beerParkController.removeGiftTip();
            iconUIScript.gameObject.SetActive(!isActiveAlready);
        }
    }

    public virtual void getAward()
    {
        int applyLayer = getIndex();
        // The claimed level is stored on LPCommon before the request is sent, and it is cast to
        // short for the request.
        LPCommon._clickAdvanceGiftBoxLevelId = applyLayer;
        REQ_GetAdvanceReward reward = new REQ_GetAdvanceReward();
        reward.userNo = LPCommon.instance.user._number;
        reward.levelID = (short)applyLayer;

        NetworkController.instance.HttpAsyncCall(reward, true, false, -1, "rest/");
    }

    public virtual int getIndex()
    {
        return levelInfo.level;
    }

    /// <summary>
    /// A gift is claimable when it is openable and not yet awarded.
    /// </summary>
    public virtual bool canOpenAward()
    {
        if (canOpen && !isAward)
        {
            return true;
        }
        return false;
    }

    public void hideicon()
    {
        iconUIScript.gameObject.SetActive(false);
    }
}
