/*
 * Runs the in-game items on the stage: charging, selecting, highlighting, applying and cancelling
 * them. It also drives the end-of-stage flow and the continue purchase after a failure. UseItem
 * checks the busy and network state and may spend ruby or ask the server for a shop list. It then
 * sets _selectedItem and queues the matching skill with AddFirst. The HIghlightForUsing methods
 * raise hyperBangCount and mark eligible holds. FinishUsingItem undoes all of that, clears
 * _selectedItem and hands input back to PickLhs. RequestUsingItem parks a callback in
 * useItemDelegate, and ExecuteUsingItem later runs it or cancels the item.
 */
using UnityEngine;
using System;
using System.Collections;
using System.Collections.Generic;

public partial class Stage : MonoBehaviour {

    /// <summary>
    /// Only a single pick (rhs null) is checked for a swap. If the previous touch is a different
    /// jewel that neighbours lhs, a swap between them is queued ahead of other events and the touch
    /// state is reset. Otherwise lhs becomes the new last touch. Both jewels are stored in
    /// _pickedJewels on every path.
    /// </summary>
    private void SavePickedJewel(Jewel lhs, Jewel rhs) {
        if (rhs == null) {
            // The jewel reference is tested as a bool, so a null last touch goes straight to
            // setLasetTouch. Touching the same jewel twice also just re-records it.
            if (_LastTouchJw && _LastTouchJw != lhs) {
                if (_LastTouchJw.IsNeighbor(lhs)) {
                    lhs.basehold.RemoveClickHintEffect();
                    // The swap goes in through AddFirst, and input is reset to PickLhs, so the
                    // next touch starts a fresh pick.
                    var evt = new Swap(_LastTouchJw, lhs, false);
                    AddFirst(evt);
                    NewInput(new PickLhs());
                    lhs.OnFocusOut();
                    stopLastTouchState();
                }
                else setLasetTouch(lhs);
            }
            else setLasetTouch(lhs);
        }
        _pickedJewels._lhs = lhs;
        _pickedJewels._rhs = rhs;
    }

    public ItemTypeInGame selectedItem { get { return _selectedItem; } }

    /// <summary>
    /// True for any selection other than None. FinishUsingItem resets the selection to None, so
    /// this turns false again there.
    /// </summary>
    public bool isUsingItem { get { return !selectedItem.Equals(ItemTypeInGame.None); } }

    /// <summary>
    /// Returns on the first bomb-equipped jewel found in the grid. An empty board or a board
    /// without bombs gives false, and UseItem then refuses the bomb trigger.
    /// </summary>
    public bool canBombTriggerUse {
        get {
            for (int i = 0; i < _baseholds.Length; ++i) {
                for (int j = 0; j < _baseholds[i].Length; ++j) {
                    Jewel jewel = _baseholds[i][j].jewel;
                    if (jewel && jewel.equipment == Equipment.Bomb) {
                        return true;
                    }
                }
            }
            return false;
        }
    }

    /// <summary>
    /// A call made while an item is already selected only cancels that item, whatever type is
    /// passed. Ruby costs are 50 by default, 100 for PlusTurn and 125 for BombTrigger. For example,
    /// a BombTrigger with no stock and 120 ruby opens the ruby popup and stops. With 130 ruby, 5 is
    /// left and the stock becomes 1.
    /// </summary>
    public void UseItem(ItemTypeInGame type, bool isLocaluse) {
        if (type == ItemTypeInGame.Hammer) {
            if (isBusy) {
                // While busy, only the hammer can get through, and only at the tutorial step
                // checked here. Every other case returns.
                if (!isTutorialOngoing || !TutorialManager.instance.IsSomeStepIndex(TutorialManager.TutorialStep.Outside_4, 2)) {
                    return;
                }
            }
        }
        else if (isBusy) {
            return;
        }

        // While a purchase request is outstanding, the call does nothing, so two purchases cannot
        // overlap.
        if (NetworkController.isWaitingForResponse) {
            Logger.Log("Waiting for Purchasing.");
            return;
        }

        // A second press on any item button lands here and cancels the current item.
        if (_selectedItem != ItemTypeInGame.None) {
            FinishUsingItem();
        }
        else {
            // The cost and reward type are picked together per item. A type missing from the
            // switch leaves rewardType at NONE and is rejected just below.
            int usingRubyCost = 50;
            CommonRewardType rewardType = CommonRewardType.NONE;
            switch (type) {
                case ItemTypeInGame.Hammer:
                    rewardType = CommonRewardType.CRT_HAMMER;
                    break;
                case ItemTypeInGame.MagicWand:
                    rewardType = CommonRewardType.CRT_MAGICSTICK;
                    break;
                case ItemTypeInGame.PlusTurn:
                    rewardType = CommonRewardType.CRT_ADDMOVE_FIVE;
                    usingRubyCost = 100;
                    break;
                case ItemTypeInGame.Refresh:
                    rewardType = CommonRewardType.CRT_REFRESH;
                    break;
                case ItemTypeInGame.MagicSwap:
                    rewardType = CommonRewardType.CRT_MAGIC_HAND;
                    break;
                case ItemTypeInGame.BombTrigger:
                    rewardType = CommonRewardType.CRT_BOMB_TRIGGER;
                    usingRubyCost = 125;
                    break;
            }

            if (rewardType == CommonRewardType.NONE) {
                Logger.LogError("undefined type");
                return;
            }

            // With no stock, one item is bought for ruby. The stock is set to 1 both in local
            // storage and in the runtime inventory, if it holds the entry. The runtime ruby is
            // written to match the stored value.
            if (LocalStorage.instance._userFile.getInvenItemCount(rewardType) <= 0) {
                if (LPCommon.instance.ruby >= usingRubyCost) {
                    LocalStorage.instance._userFile.setAsset(CommonRewardType.CRT_RUBY, LPCommon.instance.ruby - usingRubyCost);
                    LPCommon.instance.ruby = LPCommon.instance.ruby - usingRubyCost;
                    LocalStorage.instance._userFile.setInvenItemCount(rewardType, 1);
                    if (LPCommon.instance._dicInventory.ContainsKey(rewardType)) {
                        LPCommon.instance._dicInventory[rewardType].nRemainCount = 1;
                    }
                }
                else {
                    AddRubyPopup.Show("4");
                    return;
                }
            }


            // The item counters on the UI are refreshed before the network branch, so a ruby
            // purchase shows up at once.
            StageControl.instance._stage.UpdateItemCount();
            Speaker.instance.Play(SoundTags.LB_FX_COMMON_OK);

            // For a non-local use, the runtime inventory decides. An entry with zero remaining
            // asks the server for the stage item shop list and stops without selecting the item. A
            // missing entry stops with an error.
            if (isLocaluse == false) {
                if (LPCommon.instance._dicInventory.ContainsKey(rewardType)) {
                    Logger.Log("contain item type");

                    if (LPCommon.instance._dicInventory[rewardType].nRemainCount == 0) {
                        // Offline, the hint is shown and nothing is requested.
                        if (NetworkProxy.CheckOfflineAndShowHint("offline_need_network")) {
                            return;
                        }

                        // The wanted reward type is kept in LPCommon while the shop list request
                        // is outstanding.
                        LPCommon.instance.itemType = (int)rewardType;

                        REQ_ShopItemsList req = new REQ_ShopItemsList();
                        req.userNo = LPCommon.instance.user._number;
                        req.stype = 1; //item
                        req.showType = SHOP_CATEGORY_ITEM_SHOW_TYPE.SHOP_CATEGORY_SHOP_ITEM; //스테이지 아이템 리스트
                        NetworkController.instance.HttpAsyncCall(req);
                        return;
                    }
                }
                else {
                    Logger.LogError("not contain item type");
                    return;
                }
            }

            // The bomb trigger is refused when no bomb exists on the board.
            if (type == ItemTypeInGame.BombTrigger && !canBombTriggerUse) {
                LPCommonDialog.ShowOkay(Localization.Get("game_item_no_bomb"));
                return;
            }

            // The selection is set before the skill is queued, so isUsingItem is already true
            // while the skill runs. A later UseItem call then cancels it.
            _selectedItem = type;
            // Hints are cleared so they do not show over the item highlights.
            RemoveHints();

            switch (type) {
                case ItemTypeInGame.Hammer:
                    AddFirst(new SkillHammer(isLocaluse));
                    break;

                case ItemTypeInGame.MagicWand:
                    AddFirst(new SkillMagicWand(isLocaluse));
                    break;

                case ItemTypeInGame.PlusTurn:
                    AddFirst(new SkillShoes(isLocaluse));
                    break;

                case ItemTypeInGame.Refresh:
                    AddFirst(new SkillRefresh(isLocaluse));
                    break;

                case ItemTypeInGame.MagicSwap:
                    AddFirst(new SkillMagicSwap(isLocaluse));
                    break;

                case ItemTypeInGame.BombTrigger:
                    AddFirst(new SkillBombTrigger(isLocaluse));
                    break;
            }
        }
    }

    /// <summary>
    /// The callback is stored first so that ExecuteUsingItem can run it later. For local use, a
    /// time-limited item is spent first: the count drops by one and the callback runs at once.
    /// Otherwise the runtime inventory is checked. Zero remaining cancels the item and asks the
    /// server for goods of this type. A positive count retries as a non-local use. A non-local use
    /// sends REQ_UseGameInven for one unit on the current level.
    /// </summary>
    public void RequestUsingItem(CommonRewardType type, Action next, bool isLocalUse) {
        useItemDelegate = next;
        
        if (isLocalUse == true) {
			if (GameUIControl.instance.GetItemTimeLimitCount(type) > 0) {
				GameUIControl.instance.AddTimeLimitItem(type, -1, GameUIControl.instance.GetItemTimeLimit(type));
				ExecuteUsingItem(true);
			}
            else if (LPCommon.instance._dicInventory.ContainsKey(type)) {
                Logger.Log("contain item type");

                if (LPCommon.instance._dicInventory[type].nRemainCount == 0) {
                    // The item is cancelled before the offline check, so the board is freed even
                    // when no request is sent.
                    FinishUsingItem();

                    if (NetworkProxy.CheckOfflineAndShowHint("offline_need_network")) {
                        return;
                    }

                    REQ_V130_GetGameGoodsListByItemType req = new REQ_V130_GetGameGoodsListByItemType();
                    req.nUserNo = LPCommon.instance.user._number;
                    req.itemType = type;
                    req.nGoodsType = (int)BUY_GOODS_TYPE.STAGE_ITEM;    //스테이지 아이템리스트
                    NetworkController.instance.HttpAsyncCall(req);
                    return;
                }

                // The retry takes the server branch below and stores the same callback again.
                RequestUsingItem(type, next, false);
            }
            else {
                FinishUsingItem();
                Logger.LogError("not contain item type");
                return;
            }
        }
        else {
            REQ_UseGameInven req = new REQ_UseGameInven();
            req.rewardID = type;
            req.num = 1;
            req.levelId = (short)LPCommon.instance.playingLevel;
            NetworkController.instance.HttpAsyncCall(req);
        }
    }

    /// <summary>
    /// The callback runs only when execute is true and one is stored. Every other case cancels the
    /// item. The delegate is cleared either way, so one request runs at most once.
    /// </summary>
    public void ExecuteUsingItem(bool execute) {
        if (execute && useItemDelegate != null) {
            useItemDelegate.Invoke();
        }
        else {
            FinishUsingItem();
        }
        
        useItemDelegate = null;
    }

    /// <summary>
    /// Raising hyperBangCount shows the effect curtain through its setter. FinishUsingItem lowers
    /// it again when it clears a selected item.
    /// </summary>
    public void HIghlightForUsingHammer() {
        hyperBangCount++;

        GameUIControl.instance.ShowUsingItemPopup<UsingHammerPopup>();

        for (int i = 0; i < _baseholds.Length; ++i) {
            for (int j = 0; j < _baseholds[i].Length; ++j) {
                // Only breakable holds are lit, the same test SelectBaseHoldForUsingItem applies
                // to hammer taps.
                if (_baseholds[i][j].isBreakable) {
                    _baseholds[i][j].highlighted = true;
                }
            }
        }
        GameUIControl.instance.DiableAllButtonsExceptHammer();
    }

    public void HIghlightForUsingMagicWand() {
        hyperBangCount++;

        GameUIControl.instance.ShowUsingItemPopup<UsingMagicWandPopup>();

        for (int i = 0; i < _baseholds.Length; ++i) {
            for (int j = 0; j < _baseholds[i].Length; ++j) {
                // Only changeable holds are lit, which matches the magic wand filter in
                // SelectBaseHoldForUsingItem.
                if (_baseholds[i][j].isChangeable) {
                    _baseholds[i][j].highlighted = true;
                }
            }
        }
        GameUIControl.instance.DiableAllButtonsExceptMagic();
    }

    public void HIghlightForUsingMagicSwap() {
        hyperBangCount++;

        GameUIControl.instance.ShowUsingItemPopup<UsingMagicSwapPopup>();

        for (int i = 0; i < _baseholds.Length; ++i) {
            for (int j = 0; j < _baseholds[i].Length; ++j) {
                // Only movable holds are lit, which matches the magic swap filter in
                // SelectBaseHoldForUsingItem.
                if (_baseholds[i][j].isMovable) {
                    _baseholds[i][j].highlighted = true;
                }
            }
        }
        GameUIControl.instance.DiableAllButtonsExceptSwap();
    }

    public void HIghlightForUsingBombTrigger(bool isLocalUse) {
        hyperBangCount++;

        // When the curtain calls back, the bomb trigger is requested, with UseBombTrigger as the
        // action to run once the request is granted.
        _controls._gameUI.ShowBombTriggerCurtain(true, () => {
            RequestUsingItem(CommonRewardType.CRT_BOMB_TRIGGER, () => { UseBombTrigger(); }, isLocalUse);
        });

        GameUIControl.instance.ShowUsingItemPopup<UsingBombTriggerPopup>();

        for (int i = 0; i < _baseholds.Length; ++i) {
            for (int j = 0; j < _baseholds[i].Length; ++j) {
                Jewel jewel = _baseholds[i][j].jewel;
                // Only holds whose jewel carries a bomb are lit, the same test canBombTriggerUse
                // applies.
                if (jewel && jewel.equipment == Equipment.Bomb) {
                    _baseholds[i][j].highlighted = true;
                }
            }
        }
        GameUIControl.instance.DiableAllButtonsExceptBombTrigger();
    }

    /// <summary>
    /// Shoes and refresh act on the whole board, so no hold is highlighted and only the popup and
    /// buttons change.
    /// </summary>
    public void HIghlightForUsingShoes() {
        hyperBangCount++;

        GameUIControl.instance.ShowUsingItemPopup<UsingShoesPopup>();
        GameUIControl.instance.DiableAllButtonsExceptShoes();
    }

    public void HIghlightForUsingRefresh() {
        hyperBangCount++;

        GameUIControl.instance.ShowUsingItemPopup<UsingRefreshPopup>();
        GameUIControl.instance.DiableAllButtonsExceptRefresh();
    }

    /// <summary>
    /// Unity calls this with true when the app is paused. Any item in use is cancelled. The pause
    /// popup opens only in a live stage that is not a preview, tutorial or finished game and has no
    /// other popup open.
    /// </summary>
    void OnApplicationPause(bool pauseStatus) {
        if (pauseStatus) {
            if (selectedItem != ItemTypeInGame.None) {
                FinishUsingItem();
            }
            if (LobbyUIControl.instance && StageControl.instance && !preView && !isTutorialOngoing && (isFinished == false) && PopupManager.instance.enabledPopupsCount == 0) {
                LobbyUIControl.instance.uiState = UIState.None;
                PausePopup popup = PopupManager.instance.ShowPopup<PausePopup>();
                popup.InitPopup();
            }
        }
    }

    /// <summary>
    /// Works with any selection, so it can be called more than once. Later calls only re-enable the
    /// stage and reset input. The counter and highlights are touched only while one of the six
    /// items is selected.
    /// </summary>
    public void FinishUsingItem() {
        Logger.Log("FinishUsingItem");

        if (_selectedItem == ItemTypeInGame.Hammer ||
            _selectedItem == ItemTypeInGame.PlusTurn ||
            _selectedItem == ItemTypeInGame.Refresh ||
            _selectedItem == ItemTypeInGame.MagicWand ||
            _selectedItem == ItemTypeInGame.MagicSwap ||
            _selectedItem == ItemTypeInGame.BombTrigger) {
            // The setter clamps at zero, so an extra decrement cannot push the counter below 0.
            hyperBangCount--;
            for (int i = 0; i < _baseholds.Length; ++i) {
                for (int j = 0; j < _baseholds[i].Length; ++j) {
                    if (_baseholds[i][j].highlighted) {
                        _baseholds[i][j].highlighted = false;
                    }
                }
            }

            if (_selectedItem == ItemTypeInGame.Hammer) {
                GameUIControl.instance.HideUsingItemPopup<UsingHammerPopup>();
            }
            else if (_selectedItem == ItemTypeInGame.MagicWand) {
                GameUIControl.instance.HideUsingItemPopup<UsingMagicWandPopup>();
            }
            else if (_selectedItem == ItemTypeInGame.MagicSwap) {
                GameUIControl.instance.HideUsingItemPopup<UsingMagicSwapPopup>();
                // The magic swap also has marker objects around the picked hold, and they are
                // removed here.
                RemoveMagicGloveArround();
            }
            else if (_selectedItem == ItemTypeInGame.BombTrigger) {
                GameUIControl.instance.HideUsingItemPopup<UsingBombTriggerPopup>();
                // The bomb trigger curtain is closed with no callback, so cancelling does not fire
                // the bomb request.
                _controls._gameUI.ShowBombTriggerCurtain(false, null);
            }
            else if (_selectedItem == ItemTypeInGame.PlusTurn) {
                GameUIControl.instance.HideUsingItemPopup<UsingShoesPopup>();
            }
            else if (_selectedItem == ItemTypeInGame.Refresh) {
                GameUIControl.instance.HideUsingItemPopup<UsingRefreshPopup>();
            }
        }

        // The selection is cleared before EnableStage, because EnableStage re-enables the buttons
        // only when isUsingItem is false.
        _selectedItem = ItemTypeInGame.None;
        EnableStage();
        NewInput(new PickLhs());
    }

    public void UseHammer(BaseHold lhs) {
        NewbieDotController.Send("scene", "stamp", "use", ItemUtils.GetItemName(CommonRewardType.CRT_HAMMER));
        StartCoroutine(_hammerEffect(lhs));
    }

    /// <summary>
    /// The hammer sprite is taken from the flyweight pool only if none is held. It is placed at a
    /// fixed offset from the target hold. The sound plays after 0.1 s and the burst appears after
    /// another 0.3 s. The item finishes only when the burst animation completes.
    /// </summary>
    private IEnumerator _hammerEffect(BaseHold lhs) {
        if (_hammer == null) {
            GameObject go = (GameObject)flyweights.Acquire((int)Fly.Indexer.Hammer);
            _hammer = go.GetComponent<PackedSprite>();
        }
        _hammer.transform.position = lhs.transform.position + new Vector3(-100f, 9f, -155f);
        var ani = _hammer.gameObject.GetComponent<Animation>();
        if (ani) {
            ani.Play("Swing");
        }

        yield return new WaitForSeconds(0.1f);
        Speaker.instance.Play(SoundTags.IG_FX_ITEM_HAMMER);

        yield return new WaitForSeconds(0.3f);
        if (_hammerBurst == null) {
            GameObject go = (GameObject)flyweights.Acquire((int)Fly.Indexer.BoomBang);
            _hammerBurst = go.GetComponent<PackedSprite>();
        }
        Vector3 pos = lhs.transform.position;
        // The burst sits 200 units nearer on z than the hold, so it draws in front of the board.
        pos.z -= 200.00f;
        _hammerBurst.transform.position = pos;
        _hammerBurst.PlayAnim(0);
        _hammerBurst.SetAnimCompleteDelegate((SpriteBase anim) => {
            // The completion handler is cleared first so it runs only once.
            _hammerBurst.SetAnimCompleteDelegate(null);

            // Both pooled objects are released and the fields nulled, so the next use acquires
            // fresh ones.
            flyweights.Release(_hammerBurst.gameObject);
            _hammerBurst = null;

            flyweights.Release(_hammer.gameObject);
            _hammer = null;

            // The flag is cleared before the bang, so it is already false while the bang is
            // handled.
            _makeHoneyTurn = false;
            lhs.Bang(Category.None, true, false);
            FinishUsingItem();
        });
    }

    public void UseShoes() {
        NewbieDotController.Send("scene", "stamp", "use", ItemUtils.GetItemName(CommonRewardType.CRT_ADDMOVE_FIVE));
        // Five turns are queued ahead of other events as a SkillPlusTurn.
        AddFirst(new SkillPlusTurn(5));
    }

    public void UseRefesh() {
        NewbieDotController.Send("scene", "stamp", "use", ItemUtils.GetItemName(CommonRewardType.CRT_REFRESH));
        AddFirst(new SkiilRefreshBlock());
    }

    public void UseMagic(BaseHold lhs) {
        NewbieDotController.Send("scene", "stamp", "use", ItemUtils.GetItemName(CommonRewardType.CRT_MAGICSTICK));
        StartCoroutine(_useMagic(lhs));
    }

    /// <summary>
    /// Same timing as the hammer effect: pooled wand sprite, sound after 0.1 s and burst 0.3 s
    /// later. On completion, the hold's jewel gets the MagicWand hyper instead of being banged. The
    /// hold passed the isChangeable filter when it was tapped.
    /// </summary>
    private IEnumerator _useMagic(BaseHold lhs) {
        if (_magicwand == null) {
            GameObject go = (GameObject)flyweights.Acquire((int)Fly.Indexer.MagicWand);
            _magicwand = go.GetComponent<PackedSprite>();
        }
        _magicwand.transform.position = lhs.transform.position + new Vector3(-100f, 9f, -155f);

        var ani = _magicwand.gameObject.GetComponent<Animation>();
        if (ani) {
            ani.Play("Swing");
        }

        yield return new WaitForSeconds(0.1f);
        Speaker.instance.Play(SoundTags.IG_FX_ITEM_MAGICSTICK);

        yield return new WaitForSeconds(0.3f);
        if (_magicwandBurst == null) {
            GameObject go = (GameObject)flyweights.Acquire((int)Fly.Indexer.MagicBoomBang);
            _magicwandBurst = go.GetComponent<PackedSprite>();
        }
        Vector3 pos = lhs.transform.position;
        pos.z -= 200.00f;
        _magicwandBurst.transform.position = pos;
        _magicwandBurst.PlayAnim(0);
        _magicwandBurst.SetAnimCompleteDelegate((SpriteBase anim) => {
            _magicwandBurst.SetAnimCompleteDelegate(null);

            flyweights.Release(_magicwandBurst.gameObject);
            _magicwandBurst = null;

            flyweights.Release(_magicwand.gameObject);
            _magicwand = null;

            var h = HyperCategory.MagicWand;

            lhs.jewel.EquipHyper(h);
            FinishUsingItem();
        });
    }

    /// <summary>
    /// The item is finished first, which clears every highlight and closes the curtain before the
    /// explosions start. Each bomb jewel's pak, chain or snowflake fixture is removed. The sprite
    /// is hidden while it explodes, and the jewel is unloaded when the explosion finishes.
    /// </summary>
    public void UseBombTrigger() {
        NewbieDotController.Send("scene", "stamp", "use", ItemUtils.GetItemName(CommonRewardType.CRT_BOMB_TRIGGER));

        FinishUsingItem();
        Speaker.instance.Play(SoundTags.IG_FX_BOMBTRIGGER_C);

        for (int i = 0; i < _baseholds.Length; ++i) {
            for (int j = 0; j < _baseholds[i].Length; ++j) {
                Jewel jewel = _baseholds[i][j].jewel;
                if (jewel && jewel.equipment == Equipment.Bomb) {
                    if (_baseholds[i][j].fixtureCategory == FixtureCategory.NormalPak) {
                        _baseholds[i][j].RemovePak();
                    }
                    else if (_baseholds[i][j].fixtureCategory == FixtureCategory.Chain) {
                        _baseholds[i][j].RemoveChain();
                    }
                    else if (_baseholds[i][j].fixtureCategory == FixtureCategory.SnowFlake) {
                        _baseholds[i][j].RemoveSnowFlake();
                    }
                    jewel.sprite.gameObject.SetActive(false);
                    jewel.BombExplosion(() => {
                                                   jewel.sprite.gameObject.SetActive(true);
                                                   jewel.Unload();
                                                   // Several bombs may finish in turn, but only one
                                                   // Fall is queued while one is pending.
                                                   if (!HasEvent(typeof(Fall))) {
                                                       AddLast(new Fall(this));
                                                   }
                    });
                    _baseholds[i][j].highlighted = false;
                }
            }
        }
    }

    /// <summary>
    /// Unlike a normal pick, this swap is created with true. The item finishes 0.3 s after the swap
    /// is queued.
    /// </summary>
    public IEnumerator _useMagicGlove(Jewel lhs, Jewel rhs) {
        var swap = new Swap(lhs, rhs, true);
        AddFirst(swap);
        NewInput(new PickLhs());

        yield return new WaitForSeconds(0.3f);
        FinishUsingItem();
    }

    private BaseHold GetSelectedBaseHoldForUsingItem(ItemTypeInGame type) {
        // A hold is picked only while the primary mouse button is down. Otherwise the result is
        // null.
        if (Input.GetMouseButton(0)) {
            Vector3 pos = Input.mousePosition;
            return SelectBaseHoldForUsingItem(pos, type);
        }
        return null;
    }

    /// <summary>
    /// Returns null when no hold is under the point or the hold fails the item's rule. The hammer
    /// needs a breakable hold that does not hold a BigHammerNew object. The wand needs a changeable
    /// hold and the swap a movable one. Other item types accept any hold.
    /// </summary>
    private BaseHold SelectBaseHoldForUsingItem(Vector3 pos, ItemTypeInGame type) {
        BaseHold lhs = SelectBaseHold(pos);

        if (lhs == null)
            return null;
        
        if ((type == ItemTypeInGame.Hammer && !lhs.isBreakable) ||
            (type == ItemTypeInGame.MagicWand && !lhs.isChangeable) ||
            (type == ItemTypeInGame.MagicSwap && !lhs.isMovable)) {
            return null;
        }
        if (type == ItemTypeInGame.Hammer && lhs.ContainObject(Fly.Indexer.BigHammerNew)) {
            return null;
        }
        Logger.Log("base hold x = " + lhs.posX + ", y = " + lhs.posY);
        return lhs;
    }

    /// <summary>
    /// The pooled turn trail shows frame 0 and clip PlusMoveA for an item use, and frame 1 and
    /// PlusMoveB for an equipped item. The clip length sets the timing of both coroutines, and is 0
    /// when the object has no Animation.
    /// </summary>
    public void ShowTurnTrail(int turn, bool isEquipItem = false) {
        GameObject go = (GameObject)flyweights.Acquire((int)Fly.Indexer.MoveTurn);
        go.transform.localPosition = new Vector3(320.0f, 0f, -300.0f);
        PackedSprite spr = go.GetComponentInChildren<PackedSprite>();
        string animName = string.Empty;
        if (!isEquipItem) {
            animName = "PlusMoveA";
            spr.SetFrame(0, 0);
        }
        else {
            animName = "PlusMoveB";
            spr.SetFrame(0, 1);
        }
        var ani = go.GetComponent<Animation>();
        float t = 0;
        if (ani) {
            ani.Play(animName);
            t = ani[animName].length;
        }

        // The last-five effect is switched off only when the added turns take the count from 5 or
        // below to above 5. For example, 4 + 5 = 9 switches it off, while 8 + 5 leaves it as it
        // is.
        if(_controls.turn <= 5 && _controls.turn + turn > 5)
            GameUIControl.instance.isShowLastFiveEffect = false;

        StartCoroutine(_showTurnTrail(go, t));
        StartCoroutine(_addTurn(turn, t));
    }
    /// <summary>
    /// Turns are added one at a time, 0.1 s apart, after the trail has played. For example, a 1 s
    /// clip waits 0.5 s, plays the sound, waits 0.4 s and then adds five turns over 0.5 s. The item
    /// is finished afterwards, which also re-enables the stage when this follows an equip item.
    /// </summary>
    private IEnumerator _addTurn(int turn, float time) {

        float halfTime = time * 0.5f;
        float delay = 0.1f;

        yield return new WaitForSeconds(halfTime);
        Speaker.instance.Play(SoundTags.IG_FX_ITEM_MOVEPLUS);

        yield return new WaitForSeconds(halfTime - delay);

        for (int i = 0; i < turn; ++i) {
            _controls.turn++;
            yield return new WaitForSeconds(delay);
        }
        _controls._gameUI.HighlightTurn(false);
        FinishUsingItem();
    }
    /// <summary>
    /// The trail object is released after one full clip length.
    /// </summary>
    private IEnumerator _showTurnTrail(GameObject go, float time) {
        yield return new WaitForSeconds(time);
        flyweights.Release(go);
    }

    /// <summary>
    /// The background is dimmed to 82 % black and input is disabled. isFinished is set, which also
    /// stops the pause popup. The result notification is queued 0.4 s later.
    /// </summary>
    public void MissionClear() {
        if (LobbyUIControl.instance) {
            LobbyUIControl.instance._bgCurtain.color = new Color(0f, 0f, 0f, 0.82f);
        }
        if (GameUIControl.instance) {
            GameUIControl.instance.background.ShowAnimationWin();
        }

        inputEnabled = false;
        isFinished = true;
        StartCoroutine(_missionClear());
    }
    /// <summary>
    /// In EveryDay mode a failure is treated as a clear with zero turns. _missionClear then queues
    /// MissionClear rather than PartyTime.
    /// </summary>
    public void MissionFail() {
        if (LPCommon.instance.GetGameModeByLevel(LPCommon.instance.startGameInfo.mapID) == GameMode.EveryDay) {
            StageControl.instance.turn = 0;
            MissionClear();
        }
        else {
            if (GameUIControl.instance) {
                GameUIControl.instance.background.ShowAnimationFail();
            }

            LPCommon.instance.StartProcessStep(LPCommon.ProcessStepCategory.FAIL);

            if (LobbyUIControl.instance) {
                LobbyUIControl.instance._bgCurtain.color = new Color(0f, 0f, 0f, 0.82f);
            }

            inputEnabled = false;
            isFinished = true;
            StartCoroutine(_missionFail());
        }
    }
    public void NoMoreMoves(Action next) {
        StartCoroutine(_noMoreMoves(next));
    }
    /// <summary>
    /// The refresh block gets next to continue with, and MissionFail as the other outcome.
    /// </summary>
    public void Refresh(Action next) {
        AddLast(new RefreshBlock(next, MissionFail));
    }

    /// <summary>
    /// Turns left when the stage is cleared lead to party time. With zero turns, the plain clear
    /// notification is queued.
    /// </summary>
    private IEnumerator _missionClear() {
        yield return new WaitForSeconds(0.4f);

        if (StageControl.instance.turn > 0) {
            AddLast(new ResultNotification(GameUIControl.instance, Notification.PartyTime));
        }
        else {
            AddLast(new ResultNotification(GameUIControl.instance, Notification.MissionClear));
        }
    }
    private IEnumerator _missionFail() {
        yield return new WaitForSeconds(0.4f);

        AddLast(new ResultNotification(GameUIControl.instance, Notification.MissionFail));
    }
    /// <summary>
    /// After 0.4 s the no-more-moves notice is shown, and once it closes the board is refreshed.
    /// </summary>
    private IEnumerator _noMoreMoves(Action next) {
        yield return new WaitForSeconds(0.4f);
        GameUIControl.instance.ShowNoMoreMove(() => {
            Refresh(next);
        });
    }

    /// <summary>
    /// The boss is handled first when the mission is a boss clear. In party time, remaining hypers
    /// are fired before turn bonuses, and the stage ends only when neither is left. Each branch
    /// reports its own process step count.
    /// </summary>
    public void ProcessStageClear() {
        if (_boss != null && Scoreboard.instance.missionType == MissionType.BossClear) {
            ClearBoss();
        }
        else if (isPartyTime) {
            if (HasHyper()) {
                LPCommon.instance.CountProcessStep(1);
                AddLast(new HyperBonus(this, false));
            }
            else if (controls.turn > 0 && HasJewel()) {
                GameUIControl.instance.background.HighlightForPartyTime(true);
                LPCommon.instance.CountProcessStep(2);
                // During the turn bonus, maxCategory is set to 7.
                controls.maxCategory = 7;
                AddLast(new TurnBonus(this));
            }
            else {
                LPCommon.instance.CountProcessStep(3);
                StageEndClear();
            }
        }
        else {
            LPCommon.instance.StartProcessStep(LPCommon.ProcessStepCategory.CLEAR);
            MissionClear();
        }
    }

    /// <summary>
    /// Input stays disabled until next runs or a match starts. After a forced refresh, a new match
    /// is queued if the judge finds one. Otherwise next runs. A null next is allowed.
    /// </summary>
    public void CheckRefresh(Action next) {
        _isRefreshed = true;
        inputEnabled = false;
        if (!hasValidMove) {
            NoMoreMoves(() => {
                                 if (_judge.Query()) {
                                     AddLast(new Match());
                                 }
                                 else if (next != null) {
                                     next();
                                 }
            });
        }
        else if (next != null) {
            next();
        }
    }

    /// <summary>
    /// Every path ends by calling next, when it is given, exactly once. A zero bujangTurn removes
    /// the bujang. If none is held, one is placed. While RemoveTurn returns true, next waits until
    /// BujangTarget calls back. When it returns false, the bujang is removed. If no candidate hold
    /// exists, the stage just continues.
    /// </summary>
    public void CheckBujang(Action next) {
        inputEnabled = false;
        if (_controls.bujangTurn == 0) {
            RemoveBujang();
            if (next != null) {
                next();
            }
        }
        else {
            if (_bujang == null) {
                SetBujang();
            }

            if (_bujang != null) {
                if (_bujang.RemoveTurn()) {
                    _bujang.BujangTarget(() => {
                        if (next != null) {
                            next();
                        }
                    });
                }
                else {
                    RemoveBujang();

                    if (next != null) {
                        next();
                    }
                }
            }
            else if (next != null) {
                next();
            }
        }
    }

    /// <summary>
    /// Resets the turn flags and re-enables input. The buttons and idle animation come back only
    /// when no item is selected, so an item's button lock stays until FinishUsingItem.
    /// </summary>
    public void EnableStage() {
        inputEnabled = true;
        _isRefreshed = false;
        _turnStart = false;
        _turnEndProcess = TurnEndState.NONE;

        if (GameUIControl.instance && (isUsingItem == false)) {
            GameUIControl.instance.EnableAllButtons();
            GameUIControl.instance.background.ShowAnimationIdle();
        }
    }

    /// <summary>
    /// Waits one second, then starts the continue purchase.
    /// </summary>
    public IEnumerator DelayRequestPurchaseContinue(CommonRewardType type) {
        yield return new WaitForSeconds(1.0f);

        RequestPurchaseContinue(type);
    }

    /// <summary>
    /// The number of continues already taken picks the offered package. For example, IT_FAILBOMB
    /// with cnt 2 becomes IT_FAILMOVE_PKG_05, and any cnt of 3 or more uses the last package. Other
    /// types are offered unchanged. When a usable item is in stock, a popup is shown and nothing is
    /// bought. Offline, or with MapInfoTool present, the stage fails.
    /// </summary>
    public void RequestPurchaseContinue(CommonRewardType type) {
        LPCommon.instance.CountProcessStep(1);

        CommonRewardType changeType = CommonRewardType.NONE;
        inputEnabled = false;

        if (MapInfoTool.instance == null) {
            int cnt = 0;

            // Without a created ContinuePopup, cnt stays 0 and the base type is offered.
            if (PopupManager.instance.IsPopupCreated<ContinuePopup>()) {
                cnt = PopupManager.instance.GetPopup<ContinuePopup>()._continueCnt;
            }

            switch (type) {
                case CommonRewardType.IT_FAILMOVE:
                    if (cnt == 0) {
                        changeType = type;
                    }
                    else if (cnt == 1) {
                        changeType = CommonRewardType.IT_FAILMOVE_PKG_01;
                    }
                    else if (cnt == 2) {
                        changeType = CommonRewardType.IT_FAILMOVE_PKG_04;
                    }
                    else if (cnt >= 3) {
                        changeType = CommonRewardType.IT_FAILMOVE_PKG_07;
                    }
                    break;
                case CommonRewardType.IT_FAILBOMB:
                    if (cnt == 0) {
                        changeType = type;
                    }
                    else if (cnt == 1) {
                        changeType = CommonRewardType.IT_FAILMOVE_PKG_02;
                    }
                    else if (cnt == 2) {
                        changeType = CommonRewardType.IT_FAILMOVE_PKG_05;
                    }
                    else if (cnt >= 3) {
                        changeType = CommonRewardType.IT_FAILMOVE_PKG_08;
                    }
                    break;
                case CommonRewardType.IT_FAILMOVE_BOMB:
                    if (cnt == 0) {
                        changeType = type;
                    }
                    else if (cnt == 1) {
                        changeType = CommonRewardType.IT_FAILMOVE_PKG_03;
                    }
                    else if (cnt == 2) {
                        changeType = CommonRewardType.IT_FAILMOVE_PKG_06;
                    }
                    else if (cnt >= 3) {
                        changeType = CommonRewardType.IT_FAILMOVE_PKG_09;
                    }
                    break;
                default:
                    changeType = type;
                    break;
            }

            if (CheckHasItem(type, changeType) == false) {
                if (NetworkProxy.isNetWorkReachable() == false) {
                    MissionFail();
                    return;
                }

                StartCoroutine(_requestPurchasePopup(changeType));
            }
        }
        else {
            MissionFail();
        }
    }

    /// <summary>
    /// Only IT_FAILMOVE and IT_FAILBOMB map to a usable item, so every other type returns false.
    /// The stock is time-limited count plus inventory count. For example, 1 + 2 gives 3, which is
    /// shown in the popup along with the time-limit flag. No Scoreboard instance also returns
    /// false.
    /// </summary>
    private bool CheckHasItem(CommonRewardType type, CommonRewardType currType) {
        CommonRewardType itemType = CommonRewardType.NONE;
        switch (type) {
            case CommonRewardType.IT_FAILMOVE:
                itemType = CommonRewardType.CRT_ADDMOVE_FIVE;
                break;
            case CommonRewardType.IT_FAILBOMB:
                itemType = CommonRewardType.CRT_BOMB_TRIGGER;
                break;
        }

        if (itemType != CommonRewardType.NONE) {
            int timeLimitCount = StageControl.instance._gameUI.GetItemTimeLimitCount(itemType);
            int generalCount = 0;

            if (LPCommon.instance._dicInventory.ContainsKey(itemType)) {
                USER_ITEM userItem = LPCommon.instance._dicInventory[itemType];
                generalCount = (int)userItem.nRemainCount;
            }

            int count = timeLimitCount + generalCount;

            if (count > 0) {
                if (Scoreboard.instance) {
                    PopupManager.instance.ShowPopup<FailureUseItemPopup>().SetInfo(itemType, (uint)count, currType, timeLimitCount > 0);
                    return true;
                }
            }
        }
        return false;
    }

    /// <summary>
    /// The continue buttons are disabled only when the purchase popup request reports success.
    /// </summary>
    public void RetryPurchaseContinue(CommonRewardType type) {
        if (RequestPurchasePopup(type)) {
            if (PopupManager.instance.IsPopupShown<ContinuePopup>()) {
                PopupManager.instance.GetPopup<ContinuePopup>().SetButtonEnable(false);
            }
        }
    }

    /// <summary>
    /// Waits half a second, reports process step 2, then opens the purchase popup.
    /// </summary>
    private IEnumerator _requestPurchasePopup(CommonRewardType type) {
        yield return new WaitForSeconds(0.5f);
        LPCommon.instance.CountProcessStep(2);

        RequestPurchasePopup(type);
    }
}
