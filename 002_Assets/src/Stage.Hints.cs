/*
 * Runs the continue-after-failure purchase flow, applies continue rewards to the board, plays the
 * end-of-stage coroutines that turn leftover turns and hyper jewels into bangs, and searches the
 * hex board for valid moves and hints. RequestPurchasePopup sends a goods request,
 * ShowContinuePopup and CompleteBuyItem act on server responses, and both CompleteBuyItem and
 * FailureUseItem go through ContinueLevel before refreshing the board and resuming play. The move
 * search reuses two shared lists, _pairsForMatching and _sequenceForHint, so their contents change
 * on every call. It also tries swaps by exchanging two jewels and checking the result, and every
 * path swaps them back so the board ends as it started. The two coroutines share the
 * isRemainBlockBanging flag so that only one runs at a time.
 */
using System;
using System.Collections;
using System.Collections.Generic;
using UnityEngine;
using static Fly;
using DRAVARIA2_ERROR_CODE = LINEPOP2_ERROR_CODE;

public partial class Stage : MonoBehaviour
{
    #region Item
    /// <summary>
    /// Returns true only when a goods-list request was sent. GOLD never sends one and returns
    /// false, and any other type returns false when the offline check fires.
    /// </summary>
    public bool RequestPurchasePopup(CommonRewardType type)
    {
        if (type != CommonRewardType.GOLD)
        {
            // When CheckOfflineAndShowHint returns true it has already shown the offline hint, so
            // the method only reports that nothing was sent.
            if (NetworkProxy.CheckOfflineAndShowHint("offline_need_network"))
            {
                return false;
            }

            // The request carries the user number, the reward type and the STAGE_ITEM goods type.
            // Its reply arrives asynchronously, so a true result means "request sent", not "item
            // bought".
            REQ_V130_GetGameGoodsListByItemType req = new REQ_V130_GetGameGoodsListByItemType()
            {
                nUserNo = LPCommon.instance.user._number,
                itemType = type,
                nGoodsType = (int)BUY_GOODS_TYPE.STAGE_ITEM
            };

            NetworkController.instance.HttpAsyncCall(req);
            return true;
        }

        return false;
    }

    /// <summary>
    /// Takes the goods-list response and picks the next screen from its item type. The fail-move,
    /// fail-bomb and move-package types open the mission's continue popup, and every other type
    /// ends the stage.
    /// </summary>
    public void ShowContinuePopup(RES_V130_GetGameGoodsListByItemType msg)
    {
        Logger.Log("ShowContinuePopup = " + msg.itemType);
        LPCommon.instance.CountProcessStep(3);

        switch (msg.itemType)
        {
            case CommonRewardType.IT_FAILMOVE:
            case CommonRewardType.IT_FAILBOMB:
            case CommonRewardType.IT_FAILMOVE_BOMB:
            case CommonRewardType.IT_FAILMOVE_PKG_01:
            case CommonRewardType.IT_FAILMOVE_PKG_02:
            case CommonRewardType.IT_FAILMOVE_PKG_03:
            case CommonRewardType.IT_FAILMOVE_PKG_04:
            case CommonRewardType.IT_FAILMOVE_PKG_05:
            case CommonRewardType.IT_FAILMOVE_PKG_06:
            case CommonRewardType.IT_FAILMOVE_PKG_07:
            case CommonRewardType.IT_FAILMOVE_PKG_08:
            case CommonRewardType.IT_FAILMOVE_PKG_09:
                // If the scoreboard has no mission object, these item types do nothing here: no
                // popup opens and MissionFail is not called.
                if (Scoreboard.instance.mission)
                {
                    Scoreboard.instance.mission.ShowContinuePopup(msg);
                }
                break;

            // Any type not listed above, including the hyper packages, fails the mission at once
            // instead of offering a continue.
            default:
                MissionFail();
                break;
        }
    }

    /// <summary>
    /// Takes the buy result. A nonzero error code shows a dialog and leaves the stage paused. Zero
    /// applies the bought item, takes the server's ruby balance and resumes play.
    /// </summary>
    public void CompleteBuyItem(RES_V130_BuyGameItemGoods msg)
    {
        Logger.Log("CompleteBuyItem msg.nItemType = " + msg.nItemType + " nRemainCount = " + msg.nItemCount);

        if (msg.nErrCode != 0)
        {
            switch ((DRAVARIA2_ERROR_CODE)msg.nErrCode)
            {
                case DRAVARIA2_ERROR_CODE.ERR_INVALID_GOODSNO:
                    LPCommonDialog.ShowOkay
                    (
                        Localization.Get("lobby_request_fail"),
                        null
                    );
                    break;

                // For an invalid event key, pressing OK retries the continue purchase for the same
                // item type. Every other error dialog is either informational or routes to the
                // ruby shop.
                case DRAVARIA2_ERROR_CODE.ERR_INVALID_EVENT_KEY:
                    LPCommonDialog.ShowOkay
                    (
                        Localization.Get("lb_event_invalid"),
                        delegate ()
                        {
                            RetryPurchaseContinue(msg.nItemType);
                        }
                    );
                    break;

                case DRAVARIA2_ERROR_CODE.ERR_EXCEED_MAX_ITEM:
                    LPCommonDialog.ShowOkay
                    (
                        Localization.Get("lobby_exceed_max_item"),
                        null
                    );
                    break;

                // A ruby shortage offers the ruby shop through the Yes button, while No just
                // closes the dialog.
                case DRAVARIA2_ERROR_CODE.ERR_NOT_ENOUGH_RUBY:
                    LPCommonDialog.ShowYesNo
                    (
                        Localization.Get("lobby_shortage_of_ruby"),
                        LobbyUIControl.instance.OnRubyShopButtonClicked,
                        null,
                        "msg_btn_yes",
                        "msg_btn_no"
                    );
                    break;

                default:
                    LPCommonDialog.ShowOkay
                    (
                        Localization.Get("lobby_request_fail"),
                        null
                    );
                    break;
            }

            // After any error the continue popup's buttons are enabled again, presumably so the
            // player can pick another option or retry.
            if (PopupManager.instance.IsPopupShown<ContinuePopup>())
            {
                PopupManager.instance.GetPopup<ContinuePopup>().SetButtonEnable(true);
            }
            return;
        }

        int rubyDiff = (int)msg.nRuby - LPCommon.instance.ruby;
        // The reward goes onto the board first. Then the local ruby count is overwritten with the
        // server's value, not changed by a delta.
        ContinueLevel(msg.nItemType);
        LPCommon.instance.ruby = (int)msg.nRuby;
        LobbyUIControl.instance._topUI.SetHighLight(true);
        PopupManager.instance.HidePopup<ContinuePopup>(false);

        // The board refresh runs first, and CheckBujang runs only from its callback, with
        // EnableStage as the final step. The order of these nested callbacks matters.
        CheckRefresh(
            delegate ()
            {
                CheckBujang(EnableStage);
            });

        // Play resumes right away, while the refresh callbacks above may still be pending.
        _controls.PlayGame(true);
    }

    /// <summary>
    /// Applies a continue item the player already owns. It follows the same steps as a successful
    /// purchase, but does not touch rubies or the continue popup.
    /// </summary>
    public void FailureUseItem(CommonRewardType type)
    {
        ContinueLevel(type);
        
        CheckRefresh(
            delegate ()
            {
                CheckBujang(EnableStage);
            });
        
        _controls.PlayGame(true);
    }

    /// <summary>
    /// Applies a continue reward. Move types add 5 turns, bomb types add 5 to every bomb timer, and
    /// the combined types do both. Hyper packages then place hyper jewels on random board jewels.
    /// </summary>
    public void ContinueLevel(CommonRewardType type)
    {
        switch (type)
        {
            case CommonRewardType.IT_FAILMOVE:

            case CommonRewardType.IT_FAILMOVE_PKG_01:
            case CommonRewardType.IT_FAILMOVE_PKG_04:
            case CommonRewardType.IT_FAILMOVE_PKG_07:
                _controls.turn += 5;
                break;

            case CommonRewardType.IT_FAILBOMB:

            case CommonRewardType.IT_FAILMOVE_PKG_02:
            case CommonRewardType.IT_FAILMOVE_PKG_05:
            case CommonRewardType.IT_FAILMOVE_PKG_08:
                PlusBombCount(5);
                break;

            case CommonRewardType.IT_FAILMOVE_BOMB:

            case CommonRewardType.IT_FAILMOVE_PKG_03:
            case CommonRewardType.IT_FAILMOVE_PKG_06:
            case CommonRewardType.IT_FAILMOVE_PKG_09:
                _controls.turn += 5;
                PlusBombCount(5);
                break;
        }

        // This relies on enum order: every hyper package value must be at or above
        // IT_FAILHYPER_PKG_01. The fail-move types must sit below it, or they would also get
        // hypers.
        if (type < CommonRewardType.IT_FAILHYPER_PKG_01)
        {
            return;
        }

        // 하이퍼 지급 아이템의 경우

        List<Jewel> remainNormal = new List<Jewel>();
        List<Jewel> remainPuzzle = new List<Jewel>();
        List<Jewel> remainNormalWithFixtures = new List<Jewel>();
        List<HyperCategory> hyperTable = new List<HyperCategory>();

        // One of the three four-line hyper kinds is picked at random to be the last entry in the
        // table.
        List<HyperCategory> hypers = new List<HyperCategory>()
        {
            HyperCategory.FourAsc, HyperCategory.FourDsc, HyperCategory.FourVrt
        };

        // The table is built cumulatively. PKG_01 gives [T, Four], values from PKG_02 up to below
        // PKG_04 give [I, T, Four], and PKG_04 and above give [I, I, T, Four], since both checks
        // pass.
        if(type >= CommonRewardType.IT_FAILHYPER_PKG_04)
        {
            hyperTable.Add(HyperCategory.I);
        }

        if (type >= CommonRewardType.IT_FAILHYPER_PKG_02)
        {
            hyperTable.Add(HyperCategory.I);
        }

        hyperTable.Add(HyperCategory.T);

        hyperTable.Add(hypers[UnityEngine.Random.Range(0, hypers.Count)]);

        {
            // Scans the whole board once and sorts candidate jewels into three buckets by fixture
            // and equipment. Empty baseholds are skipped.
            for (int i = 0; i < _baseholds.Length; ++i)
            {
                for (int j = 0; j < _baseholds[i].Length; ++j)
                {
                    BaseHold bh = _baseholds[i][j];

                    Jewel jewel = bh.jewel;

                    if (jewel == null)
                    {
                        continue;
                    }

                    Equipment equipment = jewel.equipment;
                    HyperCategory hypercategory = jewel.hyperCategory;
                    FixtureCategory fixtureCategory = bh.fixtureCategory;

                    // Plain jewels on normal fixtures come first. Bomb or mystery jewels on normal
                    // fixtures come second. Unequipped jewels under chain, pak or snowflake
                    // fixtures come last, and equipped jewels under fixtures are never picked.
                    if (fixtureCategory == FixtureCategory.Normal)
                    {
                        if (equipment == Equipment.None)
                        {
                            remainNormal.Add(jewel);
                        }
                        else if (equipment == Equipment.Bomb || equipment == Equipment.Mistery)
                        {
                            remainPuzzle.Add(jewel);
                        }
                    }
                    else if (fixtureCategory == FixtureCategory.Chain || fixtureCategory == FixtureCategory.NormalPak || fixtureCategory == FixtureCategory.SnowFlake)
                    {
                        if (equipment == Equipment.None)
                        {
                            remainNormalWithFixtures.Add(jewel);
                        }
                    }
                }
            }
        }

        while(remainNormal.Count > 0 && hyperTable.Count > 0)
        {
            int randIndex = UnityEngine.Random.Range(0, remainNormal.Count);
            remainNormal[randIndex].EquipHyper(hyperTable[0]);
            remainNormal.RemoveAt(randIndex);
            hyperTable.RemoveAt(0);
        }

        // The returns stop early once the table is used up. If the buckets run out first, the
        // remaining hypers are simply not placed.
        if (hyperTable.Count == 0)
        {
            return;
        }

        while (remainPuzzle.Count > 0 && hyperTable.Count > 0)
        {
            int randIndex = UnityEngine.Random.Range(0, remainPuzzle.Count);
            remainPuzzle[randIndex].EquipHyper(hyperTable[0]);
            remainPuzzle.RemoveAt(randIndex);
            hyperTable.RemoveAt(0);
        }

        if (hyperTable.Count == 0)
        {
            return;
        }

        // In this last bucket NormalBang(false) is called on the basehold before the hyper is
        // equipped on that jewel.
        while (remainNormalWithFixtures.Count > 0 && hyperTable.Count > 0)
        {
            int randIndex = UnityEngine.Random.Range(0, remainNormalWithFixtures.Count);
            remainNormalWithFixtures[randIndex].basehold.NormalBang(false);
            remainNormalWithFixtures[randIndex].EquipHyper(hyperTable[0]);
            remainNormalWithFixtures.RemoveAt(randIndex);
            hyperTable.RemoveAt(0);
        }
    }

    /// <summary>
    /// Adds count to the timer of every bomb jewel on the board. It then clears the controls'
    /// isBombed flag, so a bomb that was due this turn is no longer treated as triggered.
    /// </summary>
    private void PlusBombCount(int count)
    {
        for (int i = 0; i < _baseholds.Length; ++i)
        {
            for (int j = 0; j < _baseholds[i].Length; ++j)
            {
                Jewel jewel = _baseholds[i][j].jewel;
                if (jewel && jewel.equipment == Equipment.Bomb)
                {
                    jewel.bombTimer += count;
                }
            }
        }

        _controls.isBombed = false;
    }
    #endregion

    #region Stage
    /// <summary>
    /// Coroutine that spends each remaining turn by sending a trail from the turn counter to a
    /// random unbanged, non-hyper jewel and banging it. The waits between picks get shorter as it
    /// goes.
    /// </summary>
    IEnumerator _bangRemainTurn()
    {
        // A second start while either remain-bang coroutine is running exits at once. The flag is
        // cleared only at the very end.
        if (isRemainBlockBanging)
        {
            yield break;
        }

        isRemainBlockBanging = true;

        // hyperBangCount and Jewel.readyCount are raised for the whole run and lowered just before
        // the flag is cleared. Both must stay paired on every path that sets the flag.
        ++hyperBangCount;
        ++Jewel.readyCount;

        List<Jewel> normals = CollectJewels();

        bool isShowParty = false;
        if ((null != normals))
        {
            float delta = 0.4f;
            int len = 0;
            // The loop ends when jewels run out or turns reach zero, whichever comes first.
            while (normals.Count > 0 && _controls.turn > 0)
            {
                len = UnityEngine.Random.Range(0, normals.Count);
                // isShowParty is set even if the picked jewel is then skipped. So the party
                // highlight is turned off whenever the list was non-empty and a turn remained.
                isShowParty = true;
                // Hyper or already-banged jewels are dropped from the list without using up a
                // turn.
                if (normals[len].basehold.IsHyper || normals[len].isAlreadyBang)
                {
                    normals.RemoveAt(len);
                    continue;
                }

                // If the basehold gives no TurnTrail object, the jewel is still removed and a turn
                // is still used, but nothing is banged.
                TurnTrail trail = normals[len].basehold.GetObject<TurnTrail>(Indexer.TurnTrail);
                if (trail)
                {
                    // The target jewel is stored on the trail itself, so the delayed callback
                    // finds it through the GameObject and not through loop variables that have
                    // changed by then.
                    trail.target = normals[len];
                    trail.Fly(StageControl.instance._gameUI.GetTurnPosition(), normals[len].basehold.transform.position, 0.2f);
                    // After the 0.2s flight, the trail is stopped and reset and its object is
                    // released. The jewel is then highlighted, banged, scored as a party change,
                    // and given a burst effect.
                    trail.DelayCall(
                        delegate (System.Object go)
                        {
                            TurnTrail trail2 = ((GameObject)go).GetComponent<TurnTrail>();
                            iTween.Stop((GameObject)go);
                            trail2.Clear();
                            trail2.SetTrails(false);
                            trail2.transform.position = StageControl.instance._gameUI.GetTurnPosition();
                            trail2.target.basehold.RemoveObject(Indexer.TurnTrail);
                            trail2.target.basehold.highlighted = true;
                            trail2.target.basehold.burstPartyTime = true;
                            trail2.target.basehold.SetCombiEffectEnable();
                            trail2.target.basehold.RemoveAllPeripherals();
                            trail2.target.basehold.Bang(trail2.target.category, false, true);

                            Speaker.instance.Play(SoundTags.IG_FX_PARTY_AUTO_BREAK);

                            // 스코어 기록
                            Scoreboard.instance.Record((int)ScoreType.PartyChanged);

                            LPBehaviourDelayCall effect = trail2.target.basehold.GetObject<LPBehaviourDelayCall>(Indexer.TurnTrailBurst);
                            if (effect)
                            {
                                effect.target = trail2.target;
                                Vector3 pos = effect.target.basehold._platform.position;
                                // The burst is placed 50 units toward the camera on z so it draws
                                // in front of the platform.
                                pos.z -= 50.0f;
                                effect.transform.position = (pos);

                                // The burst object is released 0.45s after it is placed.
                                effect.DelayCall(
                                    delegate (System.Object go1)
                                    {
                                        LPBehaviourDelayCall fx = ((GameObject)go1).GetComponent<LPBehaviourDelayCall>();
                                        fx.target.basehold.RemoveObject(Indexer.TurnTrailBurst);
                                    }, 0.45f, effect.gameObject);
                            }

                        }
                        , 0.2f, trail.gameObject
                    );
                }

                // Each pass that reaches this point costs one turn, whether or not a trail was
                // available.
                normals.Remove(normals[len]);
                --_controls.turn;
                yield return new WaitForSeconds(delta);
                // The delay shrinks by 30% while above 0.2s. Starting from 0.4, the waits are 0.4,
                // 0.28, 0.196, then 0.2 for every later pick.
                delta = delta > 0.2f ? delta * 0.7f : 0.2f;
            }
        }

        // This extra 0.7s lets the last trail callbacks (0.2s) and bursts (0.45s) finish before
        // the completion sound plays.
        yield return new WaitForSeconds(0.7f);
        Speaker.instance.Play(SoundTags.IG_FX_HYPER_BREAK_RAINBOW_COMPLETE);

        if (isShowParty)
        {
            GameUIControl.instance.background.HighlightForPartyTime(false);
        }

        yield return null;

        --hyperBangCount;
        --Jewel.readyCount;

        isRemainBlockBanging = false;
    }

    /// <summary>
    /// Coroutine that bangs every hyper jewel left on the board, one every 0.5s, scanning baseholds
    /// row by row. It then sets maxCategory back to Category.Max.
    /// </summary>
    IEnumerator _bangRemainHyper(bool remainTurn)
    {
        if (isRemainBlockBanging)
        {
            yield break;
        }

        isRemainBlockBanging = true;

        ++Jewel.readyCount;
        ++hyperBangCount;

        for (int i = 0; i < _baseholds.Length; ++i)
        {
            for (int j = 0; j < _baseholds[i].Length; ++j)
            {
                BaseHold bh = _baseholds[i][j];
                // The wait comes before each bang, so the first hyper also bangs only after 0.5s.
                if (bh.IsHyper)
                {
                    yield return new WaitForSeconds(0.5f);
                    bh.Bang(bh.jewel.category, false, true);
                }
            }
        }

        {
            yield return null;
        }

        // This runs after one extra frame once all hypers have banged.
        controls.maxCategory = (int)Category.Max;

        --hyperBangCount;
        --Jewel.readyCount;

        isRemainBlockBanging = false;
    }

    /// <summary>
    /// True when the scoreboard reports the stage goal as achieved.
    /// </summary>
    public bool cleared
    {
        get
        {
            return Scoreboard.instance.IsAchieved();
        }
    }
    #endregion

    #region Userful
    /// <summary>
    /// Queues a hint skill at the front of the skill list via AddFirst.
    /// </summary>
    public void Hint()
    {
        AddFirst(new Skills.Hint(1));
    }

    /// <summary>
    /// Moves (x, y) one step on a hex grid whose columns alternate in height. Odd and even columns
    /// use different y offsets for the diagonals. For example, from odd (3,4) NorthEast gives (4,4)
    /// and SouthEast gives (4,3), while from even (2,4) they give (3,5) and (3,4).
    /// </summary>
    public static void Coordinate(LPDirection dir, ref int x, ref int y)
    {
        bool isOdd = (x % 2) == 1;
        if (isOdd == true)
        {
            switch (dir)
            {
                case LPDirection.North: y = y + 1; break;              // North            NW   \  / NE
                case LPDirection.NorthWest: x = x - 1; break;          // Nortwest         W     \/
                case LPDirection.NorthEast: x = x + 1; break;          // NorthEast

                case LPDirection.SouthWest: x = x - 1; y = y - 1; break;            // SouthWest
                case LPDirection.SouthEast: x = x + 1; y = y - 1; break;            // SouthEast
                case LPDirection.South: y = y - 1; break;              // South            SE    /\
                default:                                               // SW  E  NE       SW     /  \ SE
                    // Any other direction sets both coordinates to -1, so callers can spot it as
                    // off-board.
                    x = y = -1;
                    break;
            }
        }
        else
        {
            switch (dir)
            {
                case LPDirection.North: y = y + 1; break;     // North          NW   \  / NE
                case LPDirection.NorthWest: x = x - 1; y = y + 1; break;      // Nortwest       W     \/
                case LPDirection.NorthEast: x = x + 1; y = y + 1; break;      // NorthEast

                case LPDirection.SouthWest: x = x - 1; break;     // SouthWest
                case LPDirection.SouthEast: x = x + 1; break;     // SouthEast
                case LPDirection.South: y = y - 1; break;     // South          SE    /\
                default:                                    // SW  E  NE     SW    /  \ SE
                    x = y = -1;
                    break;
            }
        }
    }

    /// <summary>
    /// True when at least one swap or special pair would make a match. It uses FindValidMatch with
    /// a threshold of one pair.
    /// </summary>
    public bool hasValidMove
    {
        get
        {
            List<Jewel> pairs;
            return FindValidMatch(out pairs);
        }
    }

    /// <summary>
    /// Looks for swappable pairs that would produce a match, appending each pair as two entries
    /// (jewel, neighbour). The returned list is the shared _pairsForMatching, so it is cleared and
    /// refilled on every call.
    /// </summary>
    public bool FindValidMatch(out List<Jewel> pairs, int threshold = 1)
    {
        pairs = _pairsForMatching;
        pairs.Clear();

        for (int i = 0; i < baseholds.Length; ++i)
        {
            for (int j = 0; j < baseholds[i].Length; ++j)
            {
                Jewel j1 = baseholds[i][j].jewel;

                // Jewel 이 없거나 무적인 경우
                if (!j1 || !j1.IsMovable)
                {
                    continue;
                }

                // threshold is passed anew for each jewel, so it counts pairs found around a
                // single jewel, not across the board. The scan stops at the first jewel that
                // reaches it.
                if (_MatchNeighbors(pairs, threshold, j1))
                {
                    return pairs.Count > 0;
                }
            }
        }

        // Pairs from jewels that did not reach the threshold stay in the list. So the result is
        // true whenever any pair was found at all.
        return pairs.Count > 0;
    }

    /// <summary>
    /// Checks j against each neighbour and returns true once threshold pairs have been added. Walls
    /// and immovable or missing jewels are ignored, and swaps are only tried between different
    /// categories.
    /// </summary>
    bool _MatchNeighbors(List<Jewel> pairs, int threshold, Jewel j)
    {
        Jewel[] neighbors = j.CollectNeighbors();
        foreach (Jewel n in neighbors)
        {
            // Jewel 이 없거나 무적인 경우
            if (!n || !n.IsMovable)
            {
                continue;
            }

            // A wall between the two baseholds blocks the swap, so that pair is never counted.
            if (j.basehold && n.basehold && j.basehold.hasWall(n.basehold))
            {
                continue;
            }

            // 이퀍평잴의 경우
            if ((j.hyperCategory == HyperCategory.I && n.category != Category.None)
                || (n.hyperCategory == HyperCategory.I && j.category != Category.None))
            {
                pairs.Add(j);
                pairs.Add(n);
                if (--threshold == 0)
                {
                    return true;
                }
                continue;
            }

            // 하이퍼와 하이퍼가 만나면 -> 제거 !
            if (j.IsHyper && n.IsHyper)
            {
                pairs.Add(j);
                pairs.Add(n);
                if (--threshold == 0)
                {
                    return true;
                }
                continue;
            }

            // Swapping two jewels of the same category cannot change the board, so it is skipped.
            if (j.category == n.category)
            {
                continue;
            }

            // Trial swap: the exchange is undone in both branches, so the board is unchanged when
            // the method returns.
            j.Exchange(n);
            if (j.IsMatched())
            {
                j.Exchange(n);
                pairs.Add(j);
                pairs.Add(n);
                if (--threshold == 0)
                {
                    return true;
                }
            }
            else
            {
                j.Exchange(n);
            }
        }
        return false;
    }


    /// <summary>
    /// Finds one move to suggest, trying passes in a fixed priority order. It returns at the first
    /// pass that succeeds, with the jewels in the shared _sequenceForHint list. direction receives
    /// the swap direction from the last trial swap, so on failure it holds whatever was tried last.
    /// </summary>
    public bool FindHint(out List<Jewel> hint, ref LPDirection direction)
    {
        hint = _sequenceForHint;
        hint.Clear();

        for (int i = 0; i < baseholds.Length; ++i)
        {
            for (int j = 0; j < baseholds[i].Length; ++j)
            {
                // Only baseholds that are part of the map are used as starting jewels in every
                // pass.
                if (!baseholds[i][j].isMap)
                {
                    continue;
                }

                Jewel j1 = baseholds[i][j].jewel;

                // Jewel 이 없거나 무적인 경우
                if (!j1 || !j1.IsMovable)
                {
                    continue;
                }

                // 하이퍼플렉스는 우선 순위에 배치
                if (j1.equipment != Equipment.Hyper)
                {
                    continue;
                }

                // First pass: only jewels with Hyper equipment, checked for hyper pairs or plain
                // matches.
                if (_MatchNeighborsForHint(hint, j1, ref direction))
                {
                    return hint.Count > 0;
                }
            }
        }

        for (int i = 0; i < baseholds.Length; ++i)
        {
            for (int j = 0; j < baseholds[i].Length; ++j)
            {
                if (!baseholds[i][j].isMap)
                {
                    continue;
                }

                Jewel j1 = baseholds[i][j].jewel;

                // Jewel 이 없거나 무적인 경우
                if (!j1 || !j1.IsMovable)
                {
                    continue;
                }

                // Second pass: swaps of two normal jewels that would make a line of four or more
                // containing a Hyper-equipped jewel.
                if (_MatchNeighborsForNormalWithHyperHint(hint, j1, ref direction))
                {
                    return hint.Count > 0;
                }
            }
        }

        // 이퀍평잴이 먼저 배치되도록 한다
        for (int i = 0; i < baseholds.Length; ++i)
        {
            for (int j = 0; j < baseholds[i].Length; ++j)
            {
                if (!baseholds[i][j].isMap)
                {
                    continue;
                }

                Jewel j1 = baseholds[i][j].jewel;

                // Jewel 이 없거나 무적인 경우
                if (!j1 || !j1.IsMovable)
                {
                    continue;
                }

                // The next passes look for swaps that would form special shapes, in the order I,
                // L, X, T, then the four-line check, so the most valuable shape is suggested
                // first.
                if (_MatchNeighborsForHyperHint(hint, j1, ref direction, HyperCategory.I))
                {
                    return hint.Count > 0;
                }
            }
        }

        for (int i = 0; i < baseholds.Length; ++i)
        {
            for (int j = 0; j < baseholds[i].Length; ++j)
            {
                if (!baseholds[i][j].isMap)
                {
                    continue;
                }

                Jewel j1 = baseholds[i][j].jewel;

                // Jewel 이 없거나 무적인 경우
                if (!j1 || !j1.IsMovable)
                {
                    continue;
                }

                if (_MatchNeighborsForHyperHint(hint, j1, ref direction, HyperCategory.L))
                {
                    return hint.Count > 0;
                }
            }
        }

        for (int i = 0; i < baseholds.Length; ++i)
        {
            for (int j = 0; j < baseholds[i].Length; ++j)
            {
                if (!baseholds[i][j].isMap)
                {
                    continue;
                }

                Jewel j1 = baseholds[i][j].jewel;

                // Jewel 이 없거나 무적인 경우
                if (!j1 || !j1.IsMovable)
                {
                    continue;
                }

                if (_MatchNeighborsForHyperHint(hint, j1, ref direction, HyperCategory.X))
                {
                    return hint.Count > 0;
                }
            }
        }

        for (int i = 0; i < baseholds.Length; ++i)
        {
            for (int j = 0; j < baseholds[i].Length; ++j)
            {
                if (!baseholds[i][j].isMap)
                {
                    continue;
                }

                Jewel j1 = baseholds[i][j].jewel;

                // Jewel 이 없거나 무적인 경우
                if (!j1 || !j1.IsMovable)
                {
                    continue;
                }

                if (_MatchNeighborsForHyperHint(hint, j1, ref direction, HyperCategory.T))
                {
                    return hint.Count > 0;
                }
            }
        }

        for (int i = 0; i < baseholds.Length; ++i)
        {
            for (int j = 0; j < baseholds[i].Length; ++j)
            {
                if (!baseholds[i][j].isMap)
                {
                    continue;
                }

                Jewel j1 = baseholds[i][j].jewel;

                // Jewel 이 없거나 무적인 경우
                if (!j1 || !j1.IsMovable)
                {
                    continue;
                }

                if (_MatchNeighborsForHyperHint(hint, j1, ref direction, HyperCategory.Normal))
                {
                    return hint.Count > 0;
                }
            }
        }

        // Final pass for any plain match. Rows are scanned forward on odd turn counts and backward
        // on even ones, so repeated hints can differ from turn to turn.
        if (controls.turn % 2 != 0)
        {
            for (int i = 0; i < baseholds.Length; ++i)
            {
                for (int j = 0; j < baseholds[i].Length; ++j)
                {
                    if (!baseholds[i][j].isMap)
                    {
                        continue;
                    }

                    Jewel j1 = baseholds[i][j].jewel;

                    // Jewel 이 없거나 무적인 경우
                    if (!j1 || !j1.IsMovable)
                    {
                        continue;
                    }

                    if (_MatchNeighborsForHint(hint, j1, ref direction))
                    {
                        return hint.Count > 0;
                    }
                }
            }
        }
        else
        {
            for (int i = baseholds.Length - 1; i > -1; --i)
            {
                for (int j = 0; j < baseholds[i].Length; ++j)
                {
                    if (!baseholds[i][j].isMap)
                    {
                        continue;
                    }

                    Jewel j1 = baseholds[i][j].jewel;

                    // Jewel 이 없거나 무적인 경우
                    if (!j1 || !j1.IsMovable)
                    {
                        continue;
                    }

                    if (_MatchNeighborsForHint(hint, j1, ref direction))
                    {
                        return hint.Count > 0;
                    }
                }
            }
        }

        // Reached only when no pass found anything. The list may still hold entries left over from
        // failed shape checks.
        return hint.Count > 0;
    }

    /// <summary>
    /// For each valid neighbour, tries the swap and accepts it only if it forms a line of four or
    /// more that includes a Hyper-equipped jewel.
    /// </summary>
    bool _MatchNeighborsForNormalWithHyperHint(List<Jewel> hint, Jewel j, ref LPDirection dir)
    {
        Jewel[] neighbors = j.CollectNeighbors();
        foreach (Jewel n in neighbors)
        {
            // Jewel 이 없거나 무적인 경우
            if (!n || !n.IsMovable)
            {
                continue;
            }

            // Both jewels must be non-hyper, j must have a category, and their categories must
            // differ, or the swap is not considered.
            if (j.IsHyper || n.IsHyper || j.category == Category.None || (j.category == n.category))
            {
                continue;
            }

            if (j.basehold && n.basehold && j.basehold.hasWall(n.basehold))
            {
                continue;
            }

            if (n.IsHyper == true && n.basehold.IsContainBlockPak() == true)
            {
                continue;
            }

            j.Exchange(n);
            // The direction is read while the jewels are swapped and is kept even if this
            // neighbour fails.
            dir = n.GetNeighborDir(j);

            // HasMatchCanMoveHyper fills hint with the line. The swap is undone before the line is
            // checked for a Hyper-equipped jewel.
            if (HasMatchCanMoveHyper(j, hint))
            {
                j.Exchange(n);
                // If the line has no Hyper-equipped jewel, the loop moves on to the next
                // neighbour. hint keeps this line until the next check clears it.
                for (int i = 0; i < hint.Count; ++i)
                {
                    if (hint[i].equipment == Equipment.Hyper)
                    {
                        return true;
                    }
                }
            }
            else
            {
                j.Exchange(n);
            }
        }
        return false;
    }

    /// <summary>
    /// For each valid neighbour, tries the swap and tests whether it would form the given hyper
    /// shape. It uses the same filters as the normal-with-hyper check, apart from the block-pak
    /// test.
    /// </summary>
    bool _MatchNeighborsForHyperHint(List<Jewel> hint, Jewel j, ref LPDirection dir, HyperCategory catgory = HyperCategory.Normal)
    {
        Jewel[] neighbors = j.CollectNeighbors();
        foreach (Jewel n in neighbors)
        {
            // Jewel 이 없거나 무적인 경우
            if (!n || !n.IsMovable)
            {
                continue;
            }

            if (j.IsHyper || n.IsHyper || j.category == Category.None || (j.category == n.category))
            {
                continue;
            }

            if (j.basehold && n.basehold && j.basehold.hasWall(n.basehold))
            {
                continue;
            }

            j.Exchange(n);
            dir = n.GetNeighborDir(j);
            // Each shape branch undoes the swap on both outcomes before returning or trying the
            // next neighbour.
            if (catgory == HyperCategory.I)
            {
                if (HasMatchHyperI(j, hint))
                {
                    j.Exchange(n);
                    return true;
                }
                else
                {
                    j.Exchange(n);
                }
            }
            else if (catgory == HyperCategory.L)
            {
                if (HasMatchHyperL(j, hint))
                {
                    j.Exchange(n);
                    // The L, X and T checks collect only the jewels around j, so j is added here
                    // so that the hint includes the jewel being moved.
                    if (!hint.Contains(j))
                    {
                        hint.Add(j);
                    }

                    return true;
                }
                else
                {
                    j.Exchange(n);
                }
            }
            else if (catgory == HyperCategory.X)
            {
                if (HasMatchHyperX(j, hint))
                {
                    j.Exchange(n);

                    if (!hint.Contains(j))
                    {
                        hint.Add(j);
                    }
                    return true;
                }
                else
                {
                    j.Exchange(n);
                }
            }
            else if (catgory == HyperCategory.T)
            {
                if (HasMatchHyperT(j, hint))
                {
                    j.Exchange(n);

                    if (!hint.Contains(j))
                    {
                        hint.Add(j);
                    }
                    return true;
                }
                else
                {
                    j.Exchange(n);
                }
            }
            else
            {
                // Any category other than I, L, X or T falls through to the four-line check.
                if (HasMatchHyperFour(j, hint))
                {
                    j.Exchange(n);
                    return true;
                }
                else
                {
                    j.Exchange(n);
                }
            }
        }
        return false;
    }

    /// <summary>
    /// Tries each valid neighbour for a hint. I-hyper and hyper-hyper pairs are accepted directly,
    /// and anything else needs a plain match after a trial swap.
    /// </summary>
    bool _MatchNeighborsForHint(List<Jewel> hint, Jewel j, ref LPDirection dir)
    {
        Jewel[] neighbors = j.CollectNeighbors();
        foreach (Jewel n in neighbors)
        {
            // Jewel 이 없거나 무적인 경우
            if (!n || !n.IsMovable)
            {
                continue;
            }

            if (j.category == n.category)
            {
                continue;
            }

            if (j.basehold && n.basehold && j.basehold.hasWall(n.basehold))
            {
                continue;
            }

            // 이퀍평잴의 경우
            if ((j.hyperCategory == HyperCategory.I && n.category != Category.None)
                || (n.hyperCategory == HyperCategory.I && j.category != Category.None))
            {
                // These direct returns do not update dir, so direction keeps the value from an
                // earlier trial swap.
                hint.Add(j);
                hint.Add(n);
                return true;
            }

            // 하이퍼와 하이퍼가 만나면 -> 제거 !
            if (j.IsHyper && n.IsHyper)
            {
                hint.Add(j);
                hint.Add(n);
                return true;
            }

            // A jewel without a category cannot form a plain match, so no trial swap is made for
            // it.
            if (j.category == Category.None)
            {
                continue;
            }

            // The swap is undone on both outcomes. HasMatch leaves the matched jewels in hint.
            j.Exchange(n);
            dir = n.GetNeighborDir(j);
            if (HasMatch(j, hint))
            {
                j.Exchange(n);
                return true;
            }
            else
            {
                j.Exchange(n);
            }
        }
        return false;
    }

    /// <summary>
    /// True if j sits in a straight same-category run of five or more along any axis. Each axis
    /// counts both directions plus j itself.
    /// </summary>
    public bool HasMatchHyperI(Jewel j, List<Jewel> sequence)
    {
        for (int i = 0; i <= (int)LPDirection.NorthEast; ++i)
        {
            sequence.Clear();

            Jewel j1 = j.GetDirection((LPDirection)i);
            while (j1 && j1.category == j.category)
            {
                sequence.Add(j1);
                j1 = j1.GetDirection((LPDirection)i);
            }

            // Only three directions have an opposite here. Any other value of i leaves opposite as
            // None.
            LPDirection opposite = LPDirection.None;
            switch ((LPDirection)i)
            {
                case LPDirection.North: opposite = LPDirection.South; break;
                case LPDirection.NorthEast: opposite = LPDirection.SouthWest; break;
                case LPDirection.NorthWest: opposite = LPDirection.SouthEast; break;
            }

            j1 = j.GetDirection(opposite);
            while (j1 && j1.category == j.category)
            {
                sequence.Add(j1);
                j1 = j1.GetDirection(opposite);
            }

            // Example: two matching jewels to the north, two to the south, plus j makes five,
            // which returns true and leaves those five in sequence.
            sequence.Add(j);
            const int threshold = 5;
            if (sequence.Count >= threshold)
            {
                return true;
            }


        }
        // On failure the list is cleared, so callers get an empty hint.
        sequence.Clear();
        return false;
    }

    /// <summary>
    /// True only when all four diagonal neighbours have j's category. sequence holds those four,
    /// not j.
    /// </summary>
    public bool HasMatchHyperX(Jewel j, List<Jewel> sequence)
    {
        sequence.Clear();

        int count = 0;

        Jewel j1 = j.GetDirection(LPDirection.NorthEast);

        // A missing diagonal neighbour ends the check at once, so jewels on the board edge never
        // qualify. Entries already added stay in sequence.
        if (j1 == null)
        {
            return false;
        }

        if (j1.category == j.category)
        {
            sequence.Add(j1);
            count++;
        }

        Jewel j2 = j.GetDirection(LPDirection.NorthWest);

        if (j2 == null)
        {
            return false;
        }

        if (j2.category == j.category)
        {
            sequence.Add(j2);
            count++;
        }

        Jewel j3 = j.GetDirection(LPDirection.SouthEast);

        if (j3 == null)
        {
            return false;
        }

        if (j3.category == j.category)
        {
            sequence.Add(j3);
            count++;
        }

        Jewel j4 = j.GetDirection(LPDirection.SouthWest);

        if (j4 == null)
        {
            return false;
        }

        if (j4.category == j.category)
        {
            sequence.Add(j4);
            count++;
        }

        if (count >= 4)
        {
            return true;
        }

        return false;
    }

    /// <summary>
    /// Finds an L: j must have exactly two same-category neighbours, and the run must continue past
    /// each of them in the same direction.
    /// </summary>
    public bool HasMatchHyperL(Jewel j, List<Jewel> sequence)
    {
        sequence.Clear();

        for (int i = 0; i <= (int)LPDirection.SouthWest; ++i)
        {
            Jewel j1 = j.GetDirection((LPDirection)i);

            if (j1 && j1.category == j.category)
            {
                sequence.Add(j1);
            }
        }

        // Three or more matching neighbours fail this test, so a crowded spot is not treated as an
        // L.
        if (sequence.Count == 2)
        {
            int validDirectionLine = 0;

            {
                // Each arm is extended from its neighbour in the direction from j to that
                // neighbour. The angle between the two arms is not checked.
                LPDirection direction = j.GetNeighborDir(sequence[0]);
                Jewel neighbor = sequence[0].GetDirection(direction);

                if (neighbor && neighbor.category == j.category)
                {
                    while (neighbor && neighbor.category == j.category)
                    {
                        sequence.Add(neighbor);
                        neighbor = neighbor.GetDirection(direction);
                    }

                    ++validDirectionLine;
                }
            }

            {
                LPDirection direction = j.GetNeighborDir(sequence[1]);
                Jewel neighbor = sequence[1].GetDirection(direction);

                if (neighbor && neighbor.category == j.category)
                {
                    while (neighbor && neighbor.category == j.category)
                    {
                        sequence.Add(neighbor);
                        neighbor = neighbor.GetDirection(direction);
                    }

                    ++validDirectionLine;
                }
            }

            // Example: matching neighbours to the north and southeast, each followed by one more,
            // give two valid arms and four jewels in sequence.
            if (validDirectionLine >= 2)
            {
                return true;
            }

            return false;
        }

        return false;
    }

    /// <summary>
    /// Finds a T: a three-jewel bar through j along one axis, plus a stem of at least two matching
    /// jewels in another direction.
    /// </summary>
    public bool HasMatchHyperT(Jewel j, List<Jewel> sequence)
    {
        for (int i = 0; i <= (int)LPDirection.SouthWest; ++i)
        {
            sequence.Clear();
            Jewel j1 = j.GetDirection((LPDirection)i);
            LPDirection dir = LPDirection.None;

            switch ((LPDirection)i)
            {
                case LPDirection.North: dir = LPDirection.South; break;
                case LPDirection.NorthEast: dir = LPDirection.SouthWest; break;
                case LPDirection.NorthWest: dir = LPDirection.SouthEast; break;
                case LPDirection.South: dir = LPDirection.North; break;
                case LPDirection.SouthEast: dir = LPDirection.NorthWest; break;
                case LPDirection.SouthWest: dir = LPDirection.NorthEast; break;
            }

            Jewel j2 = j.GetDirection(dir);
            // The bar needs matching jewels on both sides of j along direction i and its opposite.
            if (j1 && j1.category == j.category && j2 && j2.category == j.category)
            {
                sequence.Add(j1);
                sequence.Add(j2);

                // Stems are tried in every direction except the bar's two. Runs shorter than two
                // stay in sequence while later directions are tried.
                for (int k = 0; k <= (int)LPDirection.SouthWest; ++k)
                {
                    if (k != i && k != (int)dir)
                    {
                        int count = 0;
                        Jewel others = j.GetDirection((LPDirection)k);
                        while (others && others.category == j.category)
                        {
                            sequence.Add(others);
                            others = others.GetDirection((LPDirection)k);
                            ++count;
                        }

                        // Example: matching jewels north and south of j, with two more going
                        // northeast, return true.
                        if (count >= 2)
                        {
                            return true;
                        }
                    }

                }
            }

        }
        return false;
    }

    /// <summary>
    /// Like a four-line check, but an axis is rejected outright when its run reaches a hyper jewel
    /// sitting on a basehold that contains a block pak.
    /// </summary>
    public bool HasMatchCanMoveHyper(Jewel j, List<Jewel> sequence)
    {
        for (int i = 0; i <= (int)LPDirection.NorthEast; ++i)
        {
            sequence.Clear();

            Jewel j1 = j.GetDirection((LPDirection)i);

            // A blocked hyper right next to j rejects the axis before any jewels are collected.
            if(j1 && j1.IsHyper && j1.basehold.IsContainBlockPak())
            {
                continue;
            }

            bool hasHyper = false;
            while (j1 && j1.category == j.category)
            {
                if (j1 && j1.IsHyper && j1.basehold.IsContainBlockPak())
                {
                    hasHyper = true;
                    break;
                }

                sequence.Add(j1);
                j1 = j1.GetDirection((LPDirection)i);
            }

            if (hasHyper)
            {
                continue;
            }

            LPDirection opposite = LPDirection.None;
            switch ((LPDirection)i)
            {
                case LPDirection.North: opposite = LPDirection.South; break;
                case LPDirection.NorthEast: opposite = LPDirection.SouthWest; break;
                case LPDirection.NorthWest: opposite = LPDirection.SouthEast; break;
            }

            j1 = j.GetDirection(opposite);

            if (j1 && j1.IsHyper && j1.basehold.IsContainBlockPak())
            {
                continue;
            }

            while (j1 && j1.category == j.category)
            {
                if (j1 && j1.IsHyper && j1.basehold.IsContainBlockPak())
                {
                    hasHyper = true;
                    break;
                }

                sequence.Add(j1);
                j1 = j1.GetDirection(opposite);
            }

            if (hasHyper)
            {
                continue;
            }

            // j is counted with both runs. For example, two matching jewels on one side and one on
            // the other give four, which is enough.
            sequence.Add(j);
            const int threshold = 4;
            if (sequence.Count >= threshold)
            {
                return true;
            }
        }
        // On failure the list is cleared, so the caller's check for a Hyper-equipped jewel sees
        // nothing.
        sequence.Clear();

        return false;
    }
    #endregion

}
