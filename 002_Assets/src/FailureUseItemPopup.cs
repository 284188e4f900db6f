/*
 * Offers a continue-after-failure item, five extra moves or a bomb trigger, with its remaining
 * count. SetInfo stores the item data, fills the icon, count and texts, clears the close delegate
 * and enables both buttons. UseItem asks the current stage to use the item, and the callback
 * applies the effect and closes when use is local. Every close through the override registers the
 * stage's MissionFail as the popup delegate before the base close runs, then disables the buttons.
 */
using System.Collections;
using System.Collections.Generic;
using UnityEngine;

public class FailureUseItemPopup : LPCommonPopup {
    [SerializeField] private UIButton _buttonContinue = null;
    [SerializeField] private UIButton _buttonStop = null;
    [SerializeField] private UISprite _spriteContinue = null;
    [SerializeField] private BoxCollider _colliderContinue = null;

    [SerializeField]
    private UILabel _tipDesc;
    [SerializeField]
    private UISprite _itemIcon;
    [SerializeField]
    private UILabel _itemCount;
    [SerializeField]
    private UILabel _useItemDesc;
    [SerializeField]
    private UILabel _btnTitle;

    private CommonRewardType _itemType;
    private CommonRewardType _useItemType;
    private uint _itemRemainCount;
    private bool _isLocalUse;
    /// <summary>
    /// Holds MissionItem objects whose game objects RemoveMissionItem destroys.
    /// </summary>
    private List<MissionItem> _lstMission = new List<MissionItem>();

    public void SetInfo(CommonRewardType itemType, uint remainCount, CommonRewardType useItemType, bool isLocaluse)
    {
        _itemType = itemType;
        _itemRemainCount = remainCount;
        _useItemType = useItemType;
        _isLocalUse = isLocaluse;
        SetItemInfo();
        SetUseItemDesc();
        SetMsg();

        // Clears the delegate so a reused popup does not still carry the MissionFail delegate set
        // by an earlier close.
        SetDelegate(null, false);
        SetButtonEnable(true);

        _btnTitle.text = Localization.Get("game_fail_button_title");
    }

    private void SetMsg()
    {
        // The default branch covers every type except the bomb trigger, including the five-move
        // item.
        switch(_itemType) {
            default:
                _tipDesc.text = Localization.Get("game_continue_move_title_1");
                break;
            case CommonRewardType.CRT_BOMB_TRIGGER:
                _tipDesc.text = Localization.Get("game_continue_bomb_title_1");
                break;
        }
    }

    private void SetItemInfo()
    {
        _itemCount.text = _itemRemainCount.ToString();
        // Types other than the two listed leave the icon's sprite name empty.
        string spriteName = string.Empty;
        switch(_itemType) {
            case CommonRewardType.CRT_ADDMOVE_FIVE:
                spriteName = "move5";
                break;
            case CommonRewardType.CRT_BOMB_TRIGGER:
                spriteName = "bombtrigger";
                break;
        }
        _itemIcon.spriteName = spriteName;
    }

    private void SetUseItemDesc()
    {
        // The remaining count fills {0}, e.g. a count of 2 is formatted into the itemall text.
        _useItemDesc.text = string.Format(Localization.Get("game_continue_itemall"), _itemRemainCount);
    }

    

    public void UseItem()
    {
        // The touch is reported before the stage checks, so it is sent even when no stage exists.
        NewbieDotController.Send("popup", "touch", GetName(), "use");
        if(StageControl.instance == null) {
            return;
        }
		Stage _stage = StageControl.instance._stage;
		if (_stage == null) {
			return;
		}

        // Only these two types do anything. When _isLocalUse is false the callback applies the
        // effect but leaves the popup open.
        switch(_itemType) {
            case CommonRewardType.CRT_ADDMOVE_FIVE:
                _stage.RequestUsingItem(_itemType, delegate() {
                    _stage.FailureUseItem(_useItemType);
                    if (_isLocalUse) {
                        OnClosePopupButtonClicked();
                    }
                }, _isLocalUse);
                break;
            case CommonRewardType.CRT_BOMB_TRIGGER:
                _stage.RequestUsingItem(_itemType, delegate() {
                    // isBombed is cleared before UseBombTrigger runs.
                    _stage.controls.isBombed = false;
                    _stage.UseBombTrigger();
                    if (_isLocalUse) {
                        OnClosePopupButtonClicked();
                    }
                }, _isLocalUse);
                break;
        }
    }

    public override void OnDestroy()
    {
        base.OnDestroy();
        // RemoveMissionItem must run before _lstMission is nulled, because it returns early on
        // null.
        RemoveMissionItem();
        _buttonContinue = null;
        _buttonStop = null;
        _spriteContinue = null;
        _colliderContinue = null;
        _lstMission.Clear();
        _lstMission = null;
    }

    public void RemoveMissionItem()
    {
        if (_lstMission == null)
            return;

        foreach (var item in _lstMission)
        {
            // Null entries, such as already destroyed items, are skipped.
            if (item == null) continue;

            Object.Destroy(item.gameObject);
        }

        _lstMission.Clear();
    }

    public void SetMissionItem(MissionType type, List<Mission.Objective> list)
    {
    }
    public void SetButtonEnable(bool enable)
    {
        // If either button reference is missing, neither button is changed.
        if(_buttonContinue == null || _buttonStop == null) {
            return;
        }
        _buttonContinue.isEnabled = enable;
        _buttonStop.isEnabled = enable;
    }

    /// <summary>
    /// Waits the given seconds, then applies SetButtonEnable.
    /// </summary>
    IEnumerator _setButtonEnable(bool enable, float delay)
    {
        yield return new WaitForSeconds(delay);
        SetButtonEnable(enable);
    }

    public void OnButtonClickedStop()
    {
        Speaker.instance.Play(SoundTags.LB_FX_COMMON_CLOSE);
        OnClosePopupButtonClicked();
    }

    public override void OnClosePopupButtonClicked()
    {
        // The close flag guards against a second close re-registering the delegate and re-running
        // the base close.
        if (close == false)
        {
            SetDelegate(StageControl.instance._stage.MissionFail, false);
            base.OnClosePopupButtonClicked();
            // Buttons are disabled after the base close so no further clicks are taken while the
            // popup goes away.
            SetButtonEnable(false);
        }
    }
}
