/*
 * The final gift box of a level list, built from RES_AdvanceLevelList instead of from a single
 * level. It reuses the click handling and request of BeerParkGift but overrides the state: opened
 * once the box was taken, animated and claimable once the medal count reaches the maximum, and
 * index -1, so the claim request carries level -1.
 */
using UnityEngine;

public class BeerParkBigGift : BeerParkGift {

    private RES_AdvanceLevelList _curMsg;

	void Start () {
	
	}

    public override void setData(RES_AdvanceLevelInfo res_AdvanceGiftBox, RES_AdvanceLevelList msg)
    {
        _curMsg = msg;
        isAward = msg.isGetGiftBox;
        openIcon.SetActive(isAward);
        closeIcon.SetActive(!isAward);
        iconUIScript.gameObject.SetActive(false);

        // Only the first box entry is shown; when there are none, the count label and sprite keep
        // their previous values.
        if (msg.lstGiftBox.Count > 0)
        {
            num.text = msg.lstGiftBox[0].giftCount.ToString();
            ItemUtils.SetRewardTypeSprite(msg.lstGiftBox[0].giftType, iconUIScript);
        }

        this.iconUIScript.SetDimensions(80, 80);

        // Y is flipped against offsetY: offsetY 300 and giftY 100 give 200.
        transform.localPosition = new Vector3(msg.giftX + BeerParkController.offsetX, BeerParkController.offsetY - msg.giftY, 0);
        refreshState();
    }

    public override void refreshState()
    {
        // 10 of 10 medals with the box not taken animates; 9 of 10 does not.
        if (_curMsg.currentMedalCount >= _curMsg.maxMedalCount && !_curMsg.isGetGiftBox)
        {
            ani.enabled = true;
            ani.Play("beerGift");
            ani.wrapMode = WrapMode.Loop;
        }
        else
        {
            ani.enabled = false;
        }
        iconUIScript.gameObject.SetActive(false);
    }

    public override int getIndex()
    {
        return -1;
    }

    public override bool canOpenAward()
    {
        if (_curMsg.currentMedalCount >= _curMsg.maxMedalCount && !_curMsg.isGetGiftBox)
        {
            return true;
        }
        return false;
    }
}
