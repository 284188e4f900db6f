/*
 * Shows a won reward with an animation and sound. There are three entry points: SetInfo for a
 * treasure box, SetExchangeItemInfo for a material exchange and SetTurnTableInfo for a turntable
 * spin. Each sets which buttons, labels and texture show, then calls InitData, which resets
 * positions, sets the sprites and text for the type, and starts the animation. Only SetInfo
 * schedules ShowLaterObject to advance the tutorial when the clip ends. The stored turntable or
 * exchange data and the coin and ruby amounts are read by OnTurnTableCloseClick to decide on a
 * mail notice and a currency refresh.
 */
using UnityEngine;

public class FriendPointGachaPopup : LPCommonPopup
{
    public GameObject _showLater;
    public UISprite _resultItem;
    public UISprite _resultItem_glow;
    public UISprite _rubyCount;
    public Animation _halo;
    public Animation _halo_parent;
    public Transform _result_halo_parent;
    public Transform _result;
    public Transform _oven_particle01;
    public Transform _open_door_particle;
    public UILabel _item_desc;
    public GameObject okButton;
    public GameObject _awardTexture;
    public GameObject Ok2Btn;
    public GameObject ShareBtn;
	public UILabel _countLabel;
    /// <summary>
    /// Set only by SetExchangeItemInfo and cleared by SetTurnTableInfo; when non-null at close, a
    /// mail notice is shown.
    /// </summary>
    TurnTableMaterialRewardBean _turnRewardExchangeItem;
    /// <summary>
    /// Set only by SetTurnTableInfo and cleared by SetExchangeItemInfo; a type of 1 at close shows
    /// a mail notice.
    /// </summary>
    RES_ExecuteTurnTable _executeTurnTableItem;
    /// <summary>
    /// Set by SetTurnTableInfo, where at most one of addCoin and addRuby is nonzero, and passed to
    /// the currency refresh on turntable close.
    /// </summary>
    int addCoin;
    int addRuby;
    public override void OnDestroy()
    {
        base.OnDestroy();
        _showLater = null;
        _resultItem = null;
        _resultItem_glow = null;
        _rubyCount = null;
        _item_desc = null;
        _halo = null;
        _halo_parent = null;
        _result_halo_parent = null;
        _result = null;
        _oven_particle01 = null;
        _open_door_particle = null;
        _awardTexture = null;
        _turnRewardExchangeItem = null;
        _executeTurnTableItem = null;
		_countLabel = null;
    }
    public void SetInfo(RES_V120_TreasureBoxOpen info)
    {
        gameObject.SetActive(true);
        okButton.SetActive(true);
        Ok2Btn.SetActive(false);
        ShareBtn.SetActive(false);
		_countLabel.gameObject.SetActive (false);
		_item_desc.gameObject.SetActive (true);
		_resultItem.gameObject.SetActive (true);
        _awardTexture.SetActive(false);
        InitData(info.nRewardType);
        // InitData has just started the animation, so this timer fires as the clip ends.
        Invoke("ShowLaterObject", GetComponent<Animation>().clip.length);
    }
    public void SetExchangeItemInfo(RES_AcceptMaterialReward msg)
    {
        gameObject.SetActive(true);
        okButton.SetActive(false);
        Ok2Btn.SetActive(true);
        ShareBtn.SetActive(true);
		_countLabel.gameObject.SetActive (false);
        _executeTurnTableItem = null;
        _turnRewardExchangeItem = msg.turnTableMaterialReward.turnTableMaterialReward.getTurnTableMaterialRewardBean();
        _awardTexture.GetComponent<UITexture>().mainTexture = null;
        // The texture is named from the numeric reward type, e.g. type 5 loads
        // "TurntableAwarde_5".
        _awardTexture.GetComponent<UITexture>().mainTexture = LPDownload.instance.Load(LPDownload.eResourceType.ACTIVITY, "TurntableAwarde_" + msg.turnTableMaterialReward.turnTableMaterialReward.getTurnTableMaterialRewardBean().getType()) as Texture2D;
        _awardTexture.SetActive(true);
        _resultItem.gameObject.SetActive(false);
        InitData((CommonRewardType)msg.turnTableMaterialReward.turnTableMaterialReward.getTurnTableMaterialRewardBean().getType());
        // InitData re-enables the description, so it is hidden again here, after that call.
        _item_desc.gameObject.SetActive(false);
    }
    public void SetTurnTableInfo(RES_ExecuteTurnTable msg)
    {
        gameObject.SetActive(true);
        okButton.SetActive(false);
        Ok2Btn.SetActive(true);
        // With the share button, the OK button moves to x = -180 to sit beside it; without it, the
        // OK button is centered at x = 0.
        var v = Ok2Btn.transform.localPosition;
        if (FuncOpenHelper.instance.IsFuncShown(FunctionType.SHARE))
        {
            ShareBtn.SetActive(true);
            v.x = -180f;
        }
        else
        {
            ShareBtn.SetActive(false);
            v.x = 0f;
        }
        Ok2Btn.transform.localPosition = v;
        _countLabel.gameObject.SetActive(false);
        _turnRewardExchangeItem = null;
        _executeTurnTableItem = msg;
        addCoin = 0;
        addRuby = 0;
        // Only coin and ruby rewards record an amount; other types leave both at 0.
        if (msg.rewardType == (int)CommonRewardType.CRT_FRIEND_COIN)
        {
            addCoin = msg.rewardAmount;
        }
        else if (msg.rewardType == (int)CommonRewardType.CRT_RUBY)
        {
            addRuby = msg.rewardAmount;
        }
        // Type 2 shows the built-in item sprite; any other type shows the downloaded texture
        // instead.
        if (msg.type == 2)
        {
            _awardTexture.SetActive(false);
            _resultItem.gameObject.SetActive(true);
        }
        else
        {
            _awardTexture.GetComponent<UITexture>().mainTexture = null;
            _awardTexture.GetComponent<UITexture>().mainTexture = LPDownload.instance.Load(LPDownload.eResourceType.ACTIVITY, "TurntableAwarde_" + msg.rewardType) as Texture2D;
            _awardTexture.SetActive(true);
            _resultItem.gameObject.SetActive(false);
        }
        InitData((CommonRewardType)msg.rewardType);
        // Shows the amount as, e.g., "x3". InitData may have enabled the description and ruby
        // count, so lines after it hide both again.
        _countLabel.text = "x" + msg.rewardAmount;
        _countLabel.gameObject.SetActive(true);
        _item_desc.gameObject.SetActive(false);
        _rubyCount.gameObject.SetActive(false);
    }

    void InitData(CommonRewardType type)
    {
        ignoreEscape = true;
        Logger.Log(" type  " + type + " rewardType " + type);
        // These resets undo the 111-unit lift and panel changes made by the ruby and heart cases
        // on an earlier call.
        _rubyCount.gameObject.SetActive(false);
        _result_halo_parent.localPosition = new Vector3(0, 0, 0);
        _result.localPosition = new Vector3(0, 0, 0);
        _oven_particle01.localPosition = new Vector3(0, 0, 0);
        _open_door_particle.localPosition = new Vector3(0, 0, 0);
        _item_desc.gameObject.SetActive(true);
        _item_desc.text = Localization.Get("lobby_luckybox_result_desc");
        string name = string.Empty;
        // The item and its glow use the same sprite name, taken from the reward type.
        _resultItem.spriteName = ItemUtils.GetSpriteNameByRewardType(type);
        _resultItem_glow.spriteName = ItemUtils.GetSpriteNameByRewardType(type);
        switch (type)
        {
            case CommonRewardType.CRT_ADDMOVE_THREE:
                name = "item_text_move3";
                break;
            case CommonRewardType.CRT_ADDMOVE_FIVE:
                name = "item_text_move5";
                break;
            case CommonRewardType.CRT_MIX_BALL:
                name = "item_text_mixball";
                break;
            case CommonRewardType.CRT_HAMMER:
                name = "item_text_Hammer";
                break;
            case CommonRewardType.CRT_MAGICSTICK:
                name = "item_text_magicstick";
                break;
            case CommonRewardType.CRT_RAINBOW_BALL:
                name = "item_text_rainbow";
                break;
            case CommonRewardType.CRT_REFRESH:
                name = "item_text_Refresh";
                break;
            case CommonRewardType.CRT_MAGIC_HAND:
                name = "item_text_magicglove";
                break;
            case CommonRewardType.CRT_FRIEND_COIN:
                name = "item_text_coin";
                break;
            case CommonRewardType.CRT_TIMEBASE_FREEHEART_1HOUR:
                name = "item_text_heart_1h";
                break;
            case CommonRewardType.CRT_MOVE_BUFF_FREE_1HOUR:
                name = "item_text_move3_1h";
                break;
            case CommonRewardType.CRT_BOMB_TRIGGER:
                name = "item_text_bomb";
                break;
            // Ruby and heart raise all result visuals to y = 111 and show the ruby count. Ruby
            // hides the description, while heart swaps in a heart-specific description.
            case CommonRewardType.CRT_RUBY:
                _rubyCount.gameObject.SetActive(true);
                _result_halo_parent.localPosition = new Vector3(0, 111, 0);
                _result.localPosition = new Vector3(0, 111, 0);
                _oven_particle01.localPosition = new Vector3(0, 111, 0);
                _open_door_particle.localPosition = new Vector3(0, 111, 0);
                _item_desc.gameObject.SetActive(false);
                name = "item_text_ruby";
                break;
            case CommonRewardType.CRT_HEART:
                _rubyCount.gameObject.SetActive(true);
                _result_halo_parent.localPosition = new Vector3(0, 111, 0);
                _result.localPosition = new Vector3(0, 111, 0);
                _oven_particle01.localPosition = new Vector3(0, 111, 0);
                _open_door_particle.localPosition = new Vector3(0, 111, 0);
                _item_desc.gameObject.SetActive(true);
                _item_desc.text =  Localization.Get("lobby_luckybox_result_heart");
                name = "item_text_heart";
                break;
            default:
                name = "item_text_reward";
                break;
        }
        _resultItem.MakePixelPerfect();
        _resultItem_glow.MakePixelPerfect();
        // Adds a language suffix, e.g. "item_text_ruby" becomes "item_text_ruby_jp" in Japanese
        // and "item_text_ruby_en" otherwise.
        if (name != string.Empty)
        {
            if (LPLocalization.LPLanguage == SystemLanguage.Japanese)
            {
                name += "_jp";
            }
            else
            {
                name += "_en";
            }
        }
        // The halo parent starts collapsed on x and y, and the popup is hidden, before the
        // animation plays.
        _halo_parent.transform.localScale = new Vector3(0, 0, 1);
        _showLater.SetActive(false);
        GetComponent<Animation>().Play();
        Speaker.instance.Play(SoundTags.IG_FX_WIN_GIFT);
    }
    /// <summary>
    /// Replays the animation at the origin and schedules the tutorial step without setting any
    /// reward data.
    /// </summary>
    public void setTest()
    {
        transform.localPosition = Vector3.zero;
        _halo_parent.transform.localScale = new Vector3(0, 0, 1);
        gameObject.SetActive(true);
        _showLater.SetActive(false);
        GetComponent<Animation>().Play();
        Invoke("ShowLaterObject", GetComponent<Animation>().clip.length);
    }
    void ShowLaterObject()
    {
        Logger.Log("ShowLaterObject");
        // Both this and OnCloseGachaPopup request the same tutorial step.
        TutorialManager.instance.NextStep(TutorialManager.TutorialStep.Outside_6);
    }
    public void OnCloseGachaPopup()
    {
        Logger.Log("OnCloseGachaPopup");
        OnClosePopupButtonClicked();
        gameObject.SetActive(false);
        TutorialManager.instance.NextStep(TutorialManager.TutorialStep.Outside_6);
    }

    public void OnTurnTableCloseClick()
    {
        OnClosePopupButtonClicked();
        gameObject.SetActive(false);
        // Looks up the turntable popup only if it has already been created, so closing never
        // creates it.
        if (PopupManager.instance.IsPopupCreated<TurntableActivityPopup>()) {
            PopupManager.instance.GetPopup<TurntableActivityPopup>().IsShowAwardPanel(false);
        }
        // After either turntable setter, at most one of the two stored items is non-null, so at
        // most one mail notice appears.
        if (_executeTurnTableItem != null && _executeTurnTableItem.type == 1)
        {
            LPCommonDialog.ShowOkay(Localization.Get("lb_Turn_Reward_goMail"),null);
            Logger.Log("");
        }
        if (_turnRewardExchangeItem != null)
        {
            LPCommonDialog.ShowOkay(Localization.Get("lb_Turn_Reward_goMail"),null);
            Logger.Log("");
        }

        // Passes the amounts from the last SetTurnTableInfo call; for non-currency rewards both
        // are 0.
        LPRefreshController.instance.RefreshRubyAndCoinEff(addRuby, addCoin);
    }

    // share
    public void OnShareClick()
    {
    }

}
