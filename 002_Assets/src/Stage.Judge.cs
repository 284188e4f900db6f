/*
 * Drives the board's turn events and item inputs on Stage. A Swap checks its two jewels for a
 * hyper combination or asks the Judge for matched lines, then queues follow-up events or a
 * Rollback; item skills install an InputForUsingItem, whose taps lead to Stage.RequestUsingItem.
 * The Judge scans columns and both diagonals for runs of three or more equal categories, merges
 * crossing runs in its own sets and applies the result by banging baseholds. CheckClear and
 * GameOver close a turn, and RefreshBlock reshuffles refreshable jewels around a chosen three-cell
 * line. Judge.Apply reads the sets left by the latest Query, so the two must run back to back.
 */
using System;
using System.Collections.Generic;
using System.Linq;


using UnityEngine;
using UnityEngine.Networking;

public partial class Stage : MonoBehaviour
{
    public partial class Swap : IEvent
    {
        /// <summary>
        /// Gives each jewel of the swap its moveDirection from the direction returned by
        /// lhs.GetNeighborDir(rhs): rhs gets that direction and lhs its opposite. For example, a
        /// North result sets lhs to South and rhs to North. Match calls this only on the paths that
        /// keep the swap (a hyper combination or a match containing one of the jewels), not before
        /// a Rollback.
        /// </summary>
        public void UpdateMoveDirection()
        {
            // Only the North/South and four diagonal directions are handled; any other result
            // falls to default, which logs and leaves both moveDirection values unchanged.
            switch (lhs.GetNeighborDir(rhs))
            {
                case LPDirection.North:
                    {
                        lhs.moveDirection = LPDirection.South;
                        rhs.moveDirection = LPDirection.North;
                        break;
                    }
                case LPDirection.NorthEast:
                    {
                        lhs.moveDirection = LPDirection.SouthWest;
                        rhs.moveDirection = LPDirection.NorthEast;
                        break;
                    }
                case LPDirection.NorthWest:
                    {
                        lhs.moveDirection = LPDirection.SouthEast;
                        rhs.moveDirection = LPDirection.NorthWest;
                        break;
                    }
                case LPDirection.South:
                    {
                        lhs.moveDirection = LPDirection.North;
                        rhs.moveDirection = LPDirection.South;
                        break;
                    }
                case LPDirection.SouthEast:
                    {
                        lhs.moveDirection = LPDirection.NorthWest;
                        rhs.moveDirection = LPDirection.SouthEast;
                        break;
                    }
                case LPDirection.SouthWest:
                    {
                        lhs.moveDirection = LPDirection.NorthEast;
                        rhs.moveDirection = LPDirection.SouthWest;
                        break;
                    }
                default:
                    {
                        Logger.Log("Left hand side jewel  is not a neighbor of right one.");
                        break;
                    }
            }
        }

        /// <summary>
        /// Decides what a finished swap turns into, and only queues events through _stage.AddFirst.
        /// A non-magic swap of two hypers, or of an I-type hyper with a jewel that honey affects,
        /// becomes a HyperCombination; otherwise the Judge is queried and the swap stands only if
        /// lhs or rhs is in a matched line. A failing normal swap is rolled back with a miss sound,
        /// while a failing magic swap still queues TurnStart and, if none is pending, a Fall.
        /// </summary>
        protected virtual void Match()
        {
            // && binds tighter than ||, so this reads (both IsHyper) or (lhs is HyperCategory.I
            // and rhs is not IsNotEffectedByHoney) or the same with the sides exchanged.
            var blockSwapCombination = lhs.IsHyper && rhs.IsHyper == true || (lhs.hyperCategory == HyperCategory.I && !rhs.IsNotEffectedByHoney || !lhs.IsNotEffectedByHoney && rhs.hyperCategory == HyperCategory.I);
            // A magic swap never takes the combination path, even with two hypers; it falls
            // through to the ordinary match query below.
            if (blockSwapCombination && !_magicSwap)
            {
                UpdateMoveDirection();
                _stage.AddFirst(new HyperCombination(lhs, rhs, lhs.category));
                _stage.AddFirst(new TurnStart(_magicSwap));

                Scoreboard.instance.Match();
                return;
            }


            HashSet<Jewel> bangs;
            // Query clears and refills the judge's bangs and sequence sets, and the out variable
            // is that same judge set, not a copy.
            if (_stage.judge.Query(out bangs))
            {
                // lhs is tested first, so when both swapped jewels end up in matched lines the
                // trigger category passed to Apply is lhs.category.
                if (bangs.Contains(lhs))
                {
                    UpdateMoveDirection();
                    // Apply works on the sequences this Query just built, so no other Query may
                    // run in between.
                    _stage.judge.Apply(lhs.category);
                    _stage.AddFirst(new TurnStart(_magicSwap));
                }
                else if (bangs.Contains(rhs))
                {
                    UpdateMoveDirection();
                    _stage.judge.Apply(rhs.category);
                    _stage.AddFirst(new TurnStart(_magicSwap));
                }
                else
                {
                    // 잘못된 스왑이다.
                    if (!_magicSwap)
                    {
                        // Rollback swaps the pair back with the jewels in reverse order; its Match
                        // override only re-enables input, so the undo does not query the Judge.
                        _stage.AddFirst(new Rollback(lhs, rhs));
                        Speaker.instance.Play(SoundTags.MissSwap);
                    }
                    else
                    {
                        // A magic swap keeps its new positions and still starts a turn without a
                        // match; the HasEvent check keeps a second Fall from being queued while
                        // one is already waiting.
                        if (_stage.HasEvent(typeof(Fall)) == false)
                            _stage.AddFirst(new Fall(_stage));

                        _stage.AddFirst(new TurnStart(_magicSwap));
                    }
                }
            }
            else
            {
                // 잘못된 스왑이다.
                if (!_magicSwap)
                {
                    _stage.AddFirst(new Rollback(lhs, rhs));
                    Speaker.instance.Play(SoundTags.MissSwap);
                }
                else
                {
                    if (_stage.HasEvent(typeof(Fall)) == false)
                        _stage.AddFirst(new Fall(_stage));

                    _stage.AddFirst(new TurnStart(_magicSwap));
                }
            }
        }
    }

    /// <summary>
    /// Undo swap for a rejected move: it reuses Swap's movement with lhs and rhs exchanged and
    /// false as the third constructor argument.
    /// </summary>
    public class Rollback : Swap
    {
        public Rollback(Jewel lhs, Jewel rhs)
            : base(rhs, lhs, false)
        {
        }

        /// <summary>
        /// Ends the undo without querying the Judge, so a rollback cannot lead to a match, a Fall
        /// or another Rollback; handing input back to the player is all it does.
        /// </summary>
        protected override void Match()
        {
            _stage.inputEnabled = true;
        }
    }

    /// <summary>
    /// Input state active while an item is being aimed: each Process reads the basehold tapped for
    /// _itemType and, by item, asks Stage to use it, chains to PickMagicSwapRhs, or falls back.
    /// _isLocalUse is passed unchanged to each RequestUsingItem call and to PickMagicSwapRhs.
    /// </summary>
    public class InputForUsingItem : IInput
    {
        ItemTypeInGame _itemType;
        bool _isLocalUse;

        public InputForUsingItem(ItemTypeInGame type, bool isLocaluse)
        {
            _itemType = type;
            _isLocalUse = isLocaluse;
        }

        public void Process(Stage s)
        {
            BaseHold selectedBasehold = s.GetSelectedBaseHoldForUsingItem(_itemType);

            // With no item selected on the stage, the normal swap input PickLhs is restored; when
            // an item is selected but no basehold was tapped, Process does nothing and this input
            // stays installed.
            if (s._selectedItem == ItemTypeInGame.None)
            {
                s.NewInput(new PickLhs());
            }
            else if (selectedBasehold)
            {
                // Except for MagicSwap, each branch that goes ahead with the item first calls
                // NewInput(null) so further taps are ignored, then passes the effect as a callback
                // to RequestUsingItem; the item-use log entry is written right away, not inside
                // the callback.
                switch (_itemType)
                {
                    case ItemTypeInGame.Hammer:
                        // Hammer use is gated by the tutorial: condition starts true and only
                        // CanClick(Outside_4, 3) with an ongoing tutorial can turn it false, after
                        // which only the basehold at TutorialManager.Tutorial_805_BaseHold is
                        // accepted and that tap advances the tutorial step. A refused tap leaves
                        // this input installed so the player can try again.
                        bool condition = true;
                        if (StageControl.instance._stage.CanClick(TutorialManager.TutorialStep.Outside_4, 3))
                        {
                            if (TutorialManager.instance.isOnGoing)
                            {
                                condition = false;

                                // The tutorial grid position is a Vector2 and is truncated to int
                                // before the lookup.
                                Vector2 grid = TutorialManager.Tutorial_805_BaseHold;
                                if (StageControl.instance._stage.GetBaseHold((int)grid.x, (int)grid.y) == selectedBasehold)
                                {
                                    condition = true;
                                    TutorialManager.instance.NextStep(TutorialManager.TutorialStep.Outside_4);
                                }
                            }
                            else
                            {
                                condition = true;
                            }
                        }

                        if (condition)
                        {
                            s.NewInput(null);
                            s.RequestUsingItem(CommonRewardType.CRT_HAMMER, () =>
                            {
                                s.UseHammer(selectedBasehold);
                            }, _isLocalUse);

                            LPCommon.instance.startGameInfo.AddItemUseLog(ItemTypeInGame.Hammer, 1);
                        }

                        break;
                    case ItemTypeInGame.MagicWand:
                        s.NewInput(null);
                        s.RequestUsingItem(CommonRewardType.CRT_MAGICSTICK, () =>
                        {
                            s.UseMagic(selectedBasehold);
                        }, _isLocalUse);

                        LPCommon.instance.startGameInfo.AddItemUseLog(ItemTypeInGame.MagicWand, 1);

                        break;

                    case ItemTypeInGame.MagicSwap:
                        // MagicSwap needs a second jewel, so instead of requesting the item it
                        // hands the tapped jewel to PickMagicSwapRhs and marks around it; nothing
                        // is logged until that second pick succeeds.
                        PickMagicSwapRhs pickRhs = new PickMagicSwapRhs(selectedBasehold.jewel, _isLocalUse);
                        s.NewInput(pickRhs);

                        s.ShowMagicGloveArround(selectedBasehold.jewel);
                        break;

                    case ItemTypeInGame.PlusTurn:
                        s.NewInput(null);
                        s.RequestUsingItem(CommonRewardType.CRT_ADDMOVE_FIVE, () =>
                        {
                            s.UseShoes();
                        }, _isLocalUse);
                        GameUIControl.instance.HideUsingItemPopup<UsingShoesPopup>();
                        LPCommon.instance.startGameInfo.AddItemUseLog(ItemTypeInGame.PlusTurn, 1);
                        break;
                    case ItemTypeInGame.Refresh:
                        s.NewInput(null);
                        s.RequestUsingItem(CommonRewardType.CRT_REFRESH, () =>
                        {
                            s.UseRefesh();
                        }, _isLocalUse);
                        LPCommon.instance.startGameInfo.AddItemUseLog(ItemTypeInGame.Refresh, 1);
                        break;
                    // Any other item type ends item mode through FinishUsingItem without a
                    // RequestUsingItem call.
                    default:
                        s.FinishUsingItem();
                        break;
                }
            }
        }
    }

    /// <summary>
    /// Second step of the magic glove: lhs is the jewel picked first, and each tap either completes
    /// the swap with a neighbor or moves the selection to the tapped jewel.
    /// </summary>
    public class PickMagicSwapRhs : IInput
    {
        bool _isLocalUse;

        public PickMagicSwapRhs(Jewel lhs, bool isLocalUse)
        {
            this.lhs = lhs;
            _isLocalUse = isLocalUse;
        }

        /// <summary>
        /// The private setter exists because Process reassigns lhs when the player taps a jewel
        /// that is not a neighbor.
        /// </summary>
        public Jewel lhs { get; private set; }

        public void Process(Stage s)
        {
            BaseHold basehold = s.GetSelectedBaseHoldForUsingItem(ItemTypeInGame.MagicSwap);

            // Taps on a basehold without a jewel, or across a wall from lhs's basehold, are
            // ignored and leave this input in place.
            if (!basehold || !basehold.jewel || lhs.basehold.hasWall(basehold))
                return;

            Jewel rhs = basehold.jewel;

            // Tapping the jewel already chosen does nothing.
            if (!rhs || lhs == rhs)
                return;

            // Adjacent pick: input is cleared before the request, and the coroutine that performs
            // the swap only starts from the RequestUsingItem callback, together with the analytics
            // event.
            if (lhs.IsNeighbor(rhs) == true)
            {
                s.NewInput(null);
                Logger.Log("(" + lhs.x + ", " + lhs.y + ") swap (" + rhs.x + ", " + rhs.y + ")");

                s.RequestUsingItem(CommonRewardType.CRT_MAGIC_HAND, () =>
                {
                    NewbieDotController.Send("scene", "stamp",
                                         "use", ItemUtils.GetItemName(CommonRewardType.CRT_MAGIC_HAND));
                    s.StartCoroutine(s._useMagicGlove(lhs, rhs));
                }, _isLocalUse);

                LPCommon.instance.startGameInfo.AddItemUseLog(ItemTypeInGame.MagicSwap, 1);
            }
            else
            {
                // A non-neighbor tap re-anchors: the tapped jewel becomes the new lhs and the
                // glove markers are redrawn around it, so the player can choose again without
                // cancelling.
                lhs = rhs;
                s.ShowMagicGloveArround(lhs);
            }
        }
    }

    /// <summary>
    /// One-shot passive: Process plays the equip sound, installs the aiming input for its item,
    /// highlights the board for it and removes itself. SkillMagicWand, SkillHammer, SkillShoes and
    /// SkillRefresh below follow the same steps with their own item type.
    /// </summary>
    public class SkillMagicSwap : IPassive
    {
        bool _isLocalUse;
        public SkillMagicSwap(bool isLocalUse)
        {
            _isLocalUse = isLocalUse;
        }

        public void Process(Stage s)
        {
            Speaker.instance.Play(SoundTags.LB_FX_ITEM_EQUIP);

            s.NewInput(new InputForUsingItem(ItemTypeInGame.MagicSwap, _isLocalUse));
            s.HIghlightForUsingMagicSwap();
            s.Remove(this);
        }
    }

    /// <summary>
    /// Unlike the other skills it installs no input itself; aiming is left to
    /// HIghlightForUsingBombTrigger, which alone receives _isLocalUse.
    /// </summary>
    public class SkillBombTrigger : IPassive
    {
        bool _isLocalUse;
        public SkillBombTrigger(bool isLocalUse)
        {
            _isLocalUse = isLocalUse;
        }

        public void Process(Stage s)
        {
            Speaker.instance.Play(SoundTags.LB_FX_ITEM_EQUIP);
            s.HIghlightForUsingBombTrigger(_isLocalUse);
            s.Remove(this);
        }
    }

    public class SkillMagicWand : IPassive
    {
        bool _isLocalUse;
        public SkillMagicWand(bool isLocalUse)
        {
            _isLocalUse = isLocalUse;
        }

        public void Process(Stage s)
        {
            Speaker.instance.Play(SoundTags.LB_FX_ITEM_EQUIP);
            s.NewInput(new InputForUsingItem(ItemTypeInGame.MagicWand, _isLocalUse));
            s.HIghlightForUsingMagicWand();
            s.Remove(this);
        }
    }

    public class SkillHammer : IPassive
    {
        bool _isLocalUse;

        public SkillHammer(bool isLocalUse)
        {
            _isLocalUse = isLocalUse;
        }

        public void Process(Stage s)
        {
            Speaker.instance.Play(SoundTags.LB_FX_ITEM_EQUIP);
            s.NewInput(new InputForUsingItem(ItemTypeInGame.Hammer, _isLocalUse));
            s.HIghlightForUsingHammer();
            s.Remove(this);
        }
    }

    public class SkillShoes : IPassive
    {
        bool _isLocalUse;

        public SkillShoes(bool isLocalUse)
        {
            _isLocalUse = isLocalUse;
        }

        public void Process(Stage s)
        {
            Speaker.instance.Play(SoundTags.LB_FX_ITEM_EQUIP);
            // Shoes map to ItemTypeInGame.PlusTurn, which InputForUsingItem spends as
            // CRT_ADDMOVE_FIVE.
            s.NewInput(new InputForUsingItem(ItemTypeInGame.PlusTurn, _isLocalUse));
            s.HIghlightForUsingShoes();
            s.Remove(this);
        }
    }

    public class SkillRefresh : IPassive
    {
        bool _isLocalUse;

        public SkillRefresh(bool isLocalUse)
        {
            _isLocalUse = isLocalUse;
        }

        public void Process(Stage s)
        {
            Speaker.instance.Play(SoundTags.LB_FX_ITEM_EQUIP);
            s.NewInput(new InputForUsingItem(ItemTypeInGame.Refresh, _isLocalUse));
            s.HIghlightForUsingRefresh();
            s.Remove(this);
        }
    }

    /// <summary>
    /// Does not touch input: it highlights the turn counter, shows the turn trail with _plusTurn
    /// and removes itself; _stage only keeps the stage it last ran on.
    /// </summary>
    public class SkillPlusTurn : IPassive
    {
        private Stage _stage;
        private int _plusTurn;

        public SkillPlusTurn(int plusTurn)
        {
            _plusTurn = plusTurn;
        }

        public void Process(Stage s)
        {
            _stage = s;

            _stage._controls._gameUI.HighlightTurn(true);
            _stage.ShowTurnTrail(_plusTurn);
            _stage.Remove(this);
        }
    }

    /// <summary>
    /// Queues a RefreshBlock whose success and failure callbacks are identical: both end item use
    /// and, if the Judge then finds any run of three, append a Match event.
    /// </summary>
    public class SkiilRefreshBlock : IPassive
    {
        public SkiilRefreshBlock()
        {
        }

        public void Process(Stage s)
        {
            // The passive removes itself first and appends the RefreshBlock with AddLast, behind
            // whatever is already queued.
            s.Remove(this);
            s.AddLast(new RefreshBlock(
                () =>
                {
                    s.FinishUsingItem();

                    // The parameterless Query is enough here because only the yes/no result
                    // matters; it still replaces the judge's bangs and sequences.
                    if (s.judge.Query())
                    {
                        s.AddLast(new Match());
                    }
                },
                () =>
                {
                    s.FinishUsingItem();
                    if (s.judge.Query())
                    {
                        s.AddLast(new Match());
                    }
                }));
        }
    }

    /// <summary>
    /// Finds matches on the stage's grid. Query fills _bangs with each jewel in a run of three or
    /// more equal categories along South, SouthEast and SouthWest lines and _setOfSequences with
    /// the runs, crossing runs merged; Apply then turns those results into hypers and bangs.
    /// QueryForBaseHoldSequence separately lists three-cell lines of matchable baseholds for
    /// RefreshBlock.
    /// </summary>
    public class Judge
    {
        private readonly Stage stage;

        private List<Sequence> _setOfSequences = new List<Sequence>();
        private List<BaseHoldSequence> _setOfBaseHoldSequences = new List<BaseHoldSequence>();

        private HashSet<Jewel> _bangs = new HashSet<Jewel>();
        /// <summary>
        /// Jewel filter used by Accumulate; AvailableTest normally, swapped to AvailablePass only
        /// while SimulateQuery runs.
        /// </summary>
        private Func<Jewel, bool> acceptable;


        public Judge(Stage s)
        {
            acceptable = AvailableTest;
            stage = s;
        }

        public List<Sequence> setOfSequences { get { return _setOfSequences; } }
        public List<BaseHoldSequence> setOfBaseHoldSequences { get { return _setOfBaseHoldSequences; } }
        public HashSet<Jewel> bangs { get { return _bangs; } }


        /// <summary>
        /// Runs the same scan as Query but with AvailablePass, so jewels whose available flag is
        /// false still count; the filter is set back to AvailableTest before returning. It fills
        /// the same sets Query uses, so it overwrites any earlier result.
        /// </summary>
        public bool SimulateQuery(out HashSet<Jewel> bangs)
        {
            acceptable = AvailablePass;
            var result = Query(out bangs);
            acceptable = AvailableTest;
            return result;
        }

        /// <summary>
        /// Both Query overloads clear the previous result first, then scan columns before
        /// diagonals; a run crossing an earlier one is merged into it by SaveSequence rather than
        /// listed twice. Returns true when at least one jewel was matched.
        /// </summary>
        public bool Query(out HashSet<Jewel> bangs)
        {
            _bangs.Clear();
            _setOfSequences.Clear();
            // The caller receives the judge's own set, so its contents change on the next Query or
            // SimulateQuery.
            bangs = _bangs;

            CheckVertical();
            CheckDiagonal();

            return _bangs.Count > 0;
        }

        public bool Query()
        {
            _bangs.Clear();
            _setOfSequences.Clear();

            CheckVertical();
            CheckDiagonal();

            return _bangs.Count > 0;
        }

        /// <summary>
        /// Consumes the latest Query: each saved sequence may yield a hyper jewel through
        /// MakeHyper, and that jewel is taken out of bangs so it survives; each jewel still in
        /// bangs then has its basehold Bang with trigger.
        /// </summary>
        public void Apply(Category trigger)
        {
            Scoreboard.instance.Match();
            foreach (Sequence sequence in this.setOfSequences)
            {
                // Removing the new hyper before the second loop is what keeps it from being banged
                // along with the rest of its line.
                var hyperJewel = sequence.MakeHyper();
                if (hyperJewel != null)
                {
                    this.bangs.Remove(hyperJewel);
                }
                Scoreboard.instance.Record(sequence);
            }
            foreach (Jewel jewel in this.bangs)
            {
                jewel.basehold.Bang(trigger);
            }
        }

        private bool CheckFiveBlock()
        {
            foreach (Jewel bang in this.bangs)
            {
                if (bang.equipment == Equipment.Hyper && (bang.hyperCategory & HyperCategory.Five) == HyperCategory.Five)
                    return true;
            }

            return false;
        }

        /// <summary>
        /// Diagonal starts are hard-coded: SouthEast lines begin at column 0 for rows 9 down to 0
        /// and at row 9 for columns 2, 4, 6 and 8; SouthWest lines begin at column 8 for every such
        /// row and at row 9 for columns 0, 2, 4 and 6. A start that is not a valid offset adds
        /// nothing, since Accumulate's loop does not run.
        /// </summary>
        private void CheckDiagonal()
        {
            for (int y = 9; y >= 0; --y)
            {
                Accumulate(0, y, LPDirection.SouthEast);
            }

            for (int x = 2; x < 9; x += 2)
            {
                Accumulate(x, 9, LPDirection.SouthEast);
            }

            for (int y = 9; y >= 0; --y)
            {
                Accumulate(8, y, LPDirection.SouthWest);
            }

            for (int x = 0; x < 8; x += 2)
            {
                Accumulate(x, 9, LPDirection.SouthWest);
            }
        }

        /// <summary>
        /// One South walk per entry of stage.baseholds, each starting at row 10; Offset.isValid
        /// ends the walk when it leaves the board.
        /// </summary>
        private void CheckVertical()
        {
            for (int x = 0; x < stage.baseholds.Length; ++x)
            {
                Accumulate(x, 10, LPDirection.South);
            }
        }

        /// <summary>
        /// AvailablePass ignores the jewel's available flag and AvailableTest requires it; both
        /// reject null, Category.None and Category.Random, so those never start or extend a run.
        /// </summary>
        private bool AvailablePass(Jewel j) { return j != null && j.category != Category.None && j.category != Category.Random; }
        private bool AvailableTest(Jewel j) { return j != null && j.available && j.category != Category.None && j.category != Category.Random; }

        /// <summary>
        /// Walks from (x, y) in dir while the offset is valid, growing a run while each next jewel
        /// is acceptable and of the last jewel's category. When the run breaks, SaveSequence keeps
        /// or discards it and the same offset is examined again as a fresh start, so no cell is
        /// skipped. Example: Red, Red, Red, Blue gives a saved run of three Reds, then a one-jewel
        /// Blue run discarded at the end.
        /// </summary>
        private void Accumulate(int x, int y, LPDirection dir)
        {
            Sequence sequence = null;

            Jewel.Offset offset;
            offset.x = x;
            offset.y = y;

            while (offset.isValid)
            {
                if (sequence == null)
                {
                    sequence = new Sequence();
                }

                if (sequence.Count == 0)
                {
                    // Offset converts implicitly to the jewel at that position; when there is
                    // none, acceptable and the truth test below reject it, and an unusable cell is
                    // stepped over without starting a run.
                    Jewel jewel = offset;

                    if (acceptable(jewel) == true)
                    {
                        sequence.AddLast(jewel);
                    }

                    offset = offset.GetDirection(dir);
                }
                else
                {
                    Jewel pioneer = sequence.Last.Value;
                    Jewel succeedor = offset;

                    if (succeedor && acceptable(succeedor) == true
                        && pioneer.category == succeedor.category)
                    {
                        sequence.AddLast(succeedor);
                        offset = offset.GetDirection(dir);
                    }
                    else
                    {
                        // continue without advancing: the breaking cell is retried with an empty
                        // sequence, a new one after a save (SaveSequence nulls the reference) or
                        // the cleared old one after a discard.
                        SaveSequence(ref sequence);
                        continue;
                    }
                }
            }

            // Flushes the run still open when the walk leaves the board.
            if (sequence != null)
            {
                SaveSequence(ref sequence);
            }
        }

        private void SaveSequence(ref Sequence sequence)
        {
            if (sequence.Count < 3)
            {
                sequence.Clear();
                return;
            }

            Sequence mergee = null;

            // Example: five equal jewels in a column give Count 5, so the run is marked
            // HyperCategory.I before any merging.
            if (!sequence.merged && sequence.Count > 4)
            {
                sequence.category = HyperCategory.I;
            }

            foreach (Jewel j in sequence)
            {
                if (_bangs.Add(j) == false)
                {
                    mergee = _setOfSequences.Find(seq => seq.Contains(j));

                    if (mergee != null)
                    {
                        if ((!mergee.merged && mergee.Count > 4) || sequence.category == HyperCategory.I)
                        {
                            mergee.category = HyperCategory.I;
                        }

                        mergee.Merge(j, sequence);
                    }
                }
            }

            // The run is listed on its own only when mergee is still null, meaning no jewel was
            // already in _bangs or the lookup for the last such jewel found nothing. Nulling the
            // ref makes Accumulate allocate a new Sequence instead of reusing this one.
            if (mergee == null)
            {
                _setOfSequences.Add(sequence);
            }
            sequence = null;
        }

        /// <summary>
        /// Lists candidate lines of three matchable baseholds for RefreshBlock; with ignoreJewel
        /// true, baseholds without a jewel are accepted as long as they are matchable.
        /// </summary>
        public bool QueryForBaseHoldSequence(bool ignoreJewel = false)
        {
            _setOfBaseHoldSequences.Clear();

            CheckBaseHoldSequence(ignoreJewel);

            return _setOfBaseHoldSequences.Count > 0;
        }

        /// <summary>
        /// A walk starts from each cell of columns 0 to 8 and rows below MAX_BASE_HEIDHT in all
        /// three directions, so overlapping lines are listed many times.
        /// </summary>
        private void CheckBaseHoldSequence(bool ignoreJewel)
        {
            for (int j = 0; j < 9; ++j)
            {
                for (int k = 0; k < Stage.MAX_BASE_HEIDHT; ++k)
                {
                    AccumulateBaseHold(j, k, LPDirection.SouthEast, ignoreJewel);
                    AccumulateBaseHold(j, k, LPDirection.SouthWest, ignoreJewel);
                    AccumulateBaseHold(j, k, LPDirection.South, ignoreJewel);
                }
            }
        }

        /// <summary>
        /// Collects at most three consecutive usable baseholds along dir. Unusable cells before the
        /// first usable one are skipped; after that the walk stops at the first unusable cell or at
        /// the cell after the third, saving the run there. Example: usable, usable, usable, then
        /// any valid cell saves a three-cell sequence; usable, usable, unusable discards the pair.
        /// </summary>
        private void AccumulateBaseHold(int x, int y, LPDirection dir, bool ignoreJewel)
        {
            BaseHoldSequence sequence = null;

            BaseHold currentBasehold = stage.GetBaseHold(x, y);

            while (currentBasehold && currentBasehold.isValid)
            {
                if (sequence == null)
                {
                    sequence = new BaseHoldSequence();
                }

                if (sequence.Count == 0)
                {
                    if (currentBasehold.jewel || ignoreJewel)
                    {
                        if (currentBasehold.isMatchable)
                        {
                            sequence.AddLast(currentBasehold);
                        }
                    }

                    currentBasehold = currentBasehold.GetDirection(dir);
                }
                else
                {
                    BaseHold pioneer = sequence.Last.Value;

                    if (currentBasehold.jewel || ignoreJewel)
                    {
                        if (currentBasehold.isMatchable && sequence.Count < 3)
                        {
                            sequence.AddLast(currentBasehold);

                            currentBasehold = currentBasehold.GetDirection(dir);
                        }
                        else
                        {
                            SaveBaseHoldSequence(ref sequence);
                            break;
                        }
                    }
                    else
                    {
                        SaveBaseHoldSequence(ref sequence);
                        break;
                    }
                }
            }
        }
        /// <summary>
        /// Only full three-cell runs are kept; AccumulateBaseHold never builds longer ones.
        /// </summary>
        private void SaveBaseHoldSequence(ref BaseHoldSequence sequence)
        {
            if (sequence.Count < 3)
            {
                sequence.Clear();
                return;
            }

            _setOfBaseHoldSequences.Add(sequence);
            sequence = null;
        }
    }

    /// <summary>
    /// Failure event. The constructor already writes the failed result to MapInfoTool when that
    /// tool is present, so this happens when the event is created, not when it runs.
    /// </summary>
    public class GameOver : IEvent
    {
        public GameOver()
        {
            if (MapInfoTool.instance)
            {
                MapInfoTool.instance.SetDescLabel("Mission Fail", string.Empty);
                MapInfoTool.instance.WritePlayInfo();
            }
        }

        /// <summary>
        /// Disables input and removes itself before asking StageControl for a failed result.
        /// </summary>
        public void Process(Stage s)
        {
            LPCommon.instance.CountProcessStep((int)LPCommon.ProcessStepCategory.CHECK_LINE);

            s.inputEnabled = false;
            s.Remove(this);

            StageControl.instance.RequestResult(false);

        }
    }



    /// <summary>
    /// End-of-turn check. It stays queued while capture animations are still playing, then decides
    /// between stage clear, a continue offer when turns ran out or a bomb went off, and re-enabling
    /// play.
    /// </summary>
    public class CheckClear : IEvent
    {
        Stage mStage;
        public CheckClear()
        {

        }

        public void Process(Stage s)
        {
            mStage = s;

            if (s.capturingAnimCount > 0)
                return;

            s.Remove(this);

            if (s.cleared == true)
            {
                s.ProcessStageClear();
            }
            else if (s.isFinished == false)
            {
                // Bomb and zero turns together use IT_FAILMOVE_BOMB and a bomb alone IT_FAILBOMB,
                // both through the DelayRequestPurchaseContinue coroutine started by name; zero
                // turns alone calls RequestPurchaseContinue directly with IT_FAILMOVE. The
                // combined case is tested first so it wins when both hold.
                if (s._controls.isBombed == true && s._controls.turn == 0)
                {
                    LPCommon.instance.StartProcessStep(LPCommon.ProcessStepCategory.CONTINUE);

                    s.StartCoroutine("DelayRequestPurchaseContinue", CommonRewardType.IT_FAILMOVE_BOMB);
                }
                else if (s._controls.isBombed == true)
                {
                    LPCommon.instance.StartProcessStep(LPCommon.ProcessStepCategory.CONTINUE);

                    s.StartCoroutine("DelayRequestPurchaseContinue", CommonRewardType.IT_FAILBOMB);
                }
                else if (s._controls.turn == 0)
                {
                    LPCommon.instance.StartProcessStep(LPCommon.ProcessStepCategory.CONTINUE);
                    s.RequestPurchaseContinue(CommonRewardType.IT_FAILMOVE);
                }

                else
                {
                    // With five or fewer turns left the turn display is highlighted, and exactly
                    // five also shows the last-five effect.
                    if (s._controls.turn <= 5)
                    {
                        GameUIControl.instance.ShowHightLight();
                        if (s._controls.turn == 5)
                            GameUIControl.instance.ShowLastFiveEffect();
                    }


                    // When _turnStart is set and the board was not just refreshed, the flag is
                    // cleared and HoneyCheck, CheckRefresh and CheckBujang run as a chain of
                    // callbacks ending in EnableStage; otherwise only CheckRefresh runs before
                    // EnableStage.
                    if (_turnStart && !s.isRefreshed)
                    {
                        _turnStart = false;


                        s.HoneyCheck(() =>
                        {
                            s.CheckRefresh(() =>
                            {
                                s.CheckBujang(s.EnableStage);
                            });
                        });
                    }
                    else
                    {
                        s.CheckRefresh(s.EnableStage);
                    }
                }


            }
        }
    }

    public partial class RefreshBlock : IEvent
    {
        /// <summary>
        /// Working state filled by Analysis: _list holds baseholds whose jewels may be reshuffled,
        /// _changeableDict counts those jewels per category, and _rainbow and _hyper collect I-type
        /// and other hyper jewels. Analysis only adds to them, and Process removes the event after
        /// its single run.
        /// </summary>
        private Stage _stage;
        private Action _succeeded;
        private Action _failed;
        private List<BaseHold> _list = new List<BaseHold>();
        private Dictionary<Category, int> _changeableDict = new Dictionary<Category, int>();
        private List<Jewel> _rainbow = new List<Jewel>();
        private List<Jewel> _hyper = new List<Jewel>();

        public RefreshBlock()
        {
            _list.Clear();
        }
        /// <summary>
        /// Process calls _failed directly when no line could be prepared.
        /// </summary>
        public RefreshBlock(Action succeeded, Action failed)
        {
            _succeeded = succeeded;
            _failed = failed;
        }

        /// <summary>
        /// Scans each basehold of the stage once. Only matchable jewels on baseholds with no
        /// fixture are considered; refreshable ones are recorded with per-category counts, and
        /// hyper jewels go to _rainbow or _hyper whether or not they are refreshable.
        /// </summary>
        private void Analysis(Stage s)
        {
            BaseHold[][] baseholds = s.baseholds;
            int[] matchableCount = new int[7];
            for (int x = 0; x < baseholds.Length; ++x)
            {
                for (int y = 0; y < baseholds[x].Length; ++y)
                {
                    BaseHold basehold = baseholds[x][y];

                    Jewel jewel = baseholds[x][y].jewel;

                    if (jewel && jewel.IsMatchable && basehold.fixtureCategory == FixtureCategory.None)
                    {
                        if (jewel.isRefreshable)
                        {
                            _list.Add(basehold);
                            if (jewel.category != Category.None)
                            {
                                int count = 0;
                                if (_changeableDict.TryGetValue(jewel.category, out count))
                                {
                                    _changeableDict[jewel.category] = count + 1;
                                }
                                else
                                {
                                    _changeableDict[jewel.category] = 1;
                                }
                            }
                        }

                        if (jewel.hyperCategory == HyperCategory.I)
                            _rainbow.Add(jewel);
                        else if (jewel.hyperCategory != HyperCategory.None)
                            _hyper.Add(jewel);
                    }
                }
            }
        }

        /// <summary>
        /// Picks the category the three-cell sequence could be turned into, or Category.None to
        /// reject it. Cells in _list count as free and are skipped. Immovable cells fix the target:
        /// they must share one real category, onlyOne, counted by normalCount. Movable cells
        /// outside _list are tallied per category in candidates, blanks separately. The target
        /// passes only if enough refreshable jewels of it exist to complete three.
        /// </summary>
        private Category GetAdjustableCategory(BaseHoldSequence sequence)
        {
            Dictionary<Category, int> candidates = new Dictionary<Category, int>();
            Category onlyOne = Category.None;
            Category mostFrequent = Category.Yellow;
            int frequent = 0;
            int normalCount = 0;//선택된 블록에 원래 타입 매치에 쓰이는 게 있으면 카운트된다.
            int candidateBlank = 0;//일반blank만 카운트 된다.
            int count = 0;
            foreach (BaseHold hold in sequence)
            {
                // Any cell without a jewel rejects the sequence at once.
                if (!hold.HasJewel())
                {
                    return Category.None;
                }

                if (_list.Contains(hold))
                    continue;

                Category now = hold.jewel.category;
                if (!hold.isMovable)
                {
                    if (now == Category.None || (onlyOne != Category.None && onlyOne != now))
                    {
                        return Category.None;
                    }
                    onlyOne = hold.jewel.category;
                    ++normalCount;
                }
            }

            foreach (BaseHold hold in sequence)
            {
                if (_list.Contains(hold))
                    continue;

                Category now = hold.jewel.category;

                if (hold.isMovable)
                {
                    if (now != Category.None)
                    {
                        if (candidates.ContainsKey(now))
                        {
                            ++candidates[now];
                        }
                        else
                        {
                            candidates[now] = 1;
                        }

                        if (candidates[now] > frequent)
                        {
                            mostFrequent = now;
                            frequent = candidates[now];
                        }
                        else if (candidates[now] == frequent && onlyOne != Category.None && onlyOne == now)
                        {
                            mostFrequent = now;
                        }
                    }
                    else
                    {
                        ++candidateBlank;
                    }
                }
            }

            // canMatch is true when the immovable category differs from the most common movable
            // one, so fixed and movable cells disagree.
            bool canMatch = onlyOne != Category.None && onlyOne != mostFrequent;

            // Rejects mixes: more than two movable categories, more than two immovable cells, more
            // than one blank, two movable categories together with a conflict or a blank, or any
            // movable category that disagrees with the immovable one while a blank or a repeated
            // movable category is also present.
            if (candidates.Count > 2 || normalCount > 2 || candidateBlank > 1 ||
                (candidates.Count > 1 && (canMatch || candidateBlank > 0)) ||
                (
                    candidates.Count > 0 &&
                    canMatch &&
                    (candidateBlank > 0 || frequent > 1)
                ))//ex)뭔가 많아도 많은5.E.Y.5.B.B
            {
                candidates.Clear();
                return Category.None;
            }
            else if (normalCount == 0)
            {
                // Without immovable cells, a repeated movable category, or a single movable
                // category beside a single blank, sets the target; with two movable categories,
                // one whose refreshable supply plus its count here reaches three is chosen, the
                // last such key winning.
                if (frequent > 1 || (candidates.Count == 1 && candidateBlank == 1))//보라보라B 혹은 p후보 블록 하나에 B 하나
                {
                    onlyOne = mostFrequent;
                }
                else if (candidates.Count == 2)
                {
                    foreach (var candidCategory in candidates.Keys)
                    {
                        if (_changeableDict.TryGetValue(candidCategory, out count) &&
                           count + candidates[candidCategory] >= 3)
                        {
                            onlyOne = candidCategory;
                            mostFrequent = candidCategory;
                            frequent = candidates[candidCategory];
                        }
                    }
                }
            }

            candidates.Clear();

            // Supply check. Example: one immovable Red cell and two refreshable cells give onlyOne
            // Red, normalCount 1 and no candidates; with two refreshable Reds in _changeableDict,
            // 1 + 2 = 3 passes and Red is returned, while with one Red, 1 + 1 = 2 rejects the
            // sequence.
            if (onlyOne != Category.None)
            {
                if (_changeableDict.TryGetValue(onlyOne, out count))
                {
                    if (onlyOne == mostFrequent)
                    {
                        if (normalCount + frequent + count < 3)
                        {
                            return Category.None;
                        }
                    }
                    else if (normalCount + count < 3)
                    {
                        return Category.None;
                    }
                }
                else
                {
                    return Category.None;
                }
            }
            else//Only Blank
            {
                // Reached when no category is fixed, e.g. all three cells are refreshable; any of
                // the first seven Category values with at least three refreshable jewels may be
                // drawn at random.
                List<Category> availableFullSequence = new List<Category>();

                for (int i = 0; i < 7; ++i)//가능한 3개 이상 매치들을 찾아서
                {
                    if (_changeableDict.TryGetValue((Category)i, out count) && count >= 3)
                    {
                        availableFullSequence.Add((Category)i);
                    }
                }
                if (availableFullSequence.Count > 0)
                {
                    onlyOne = availableFullSequence[UnityEngine.Random.Range(0, availableFullSequence.Count)];//같은 블록만 존재하다면 그중 하나로 바꿔준다.
                }
                else
                {
                    return Category.None;
                }
            }
            return onlyOne;
        }

        /// <summary>
        /// Tries to move the line by one cell: a cell of sequence is swapped for a neighboring
        /// refreshable basehold outside it, accepted only when both Stage.HasMatch tests against
        /// the rest of the line come back false and, for movable cells, no wall separates them.
        /// Only the first mismatching movable cell outside _list is tried; if there is none, each
        /// refreshable cell is tried in turn. Returns true when sequence was changed.
        /// </summary>
        private bool MakeValidSequence(BaseHoldSequence sequence, Category category)
        {
            // testSequence is a copy so cells can be taken out for the HasMatch tests without
            // touching sequence until a replacement is chosen.
            BaseHoldSequence testSequence = new BaseHoldSequence();
            foreach (BaseHold hold in sequence)
            {
                testSequence.AddLast(hold);
            }

            foreach (BaseHold block in sequence)
            {
                if (_list.Contains(block))
                    continue;

                if (block.isMovable && block.category != category)
                {
                    testSequence.Remove(block);

                    BaseHold[] blockNeighbors = block.CollectNeighbors();

                    foreach (BaseHold nb in blockNeighbors)
                    {
                        if (nb && _list.Contains(nb) && !sequence.Contains(nb) && !_stage.HasMatch(nb.jewel, testSequence, category) && !_stage.HasMatch(block, testSequence, _list, category) && !block.hasWall(nb))//비교해보고 교체한다.
                        {
                            // sequence is edited inside its own foreach, which is why the method
                            // returns straight after the change.
                            sequence.Remove(block);
                            sequence.AddLast(nb);
                            testSequence.Clear();
                            return true;
                        }
                    }

                    testSequence.Clear();
                    return false;
                }
            }

            foreach (BaseHold hold in sequence)//원래 블록이 없다면
            {
                if (_list.Contains(hold))
                {
                    testSequence.Remove(hold);

                    BaseHold[] neighbor = hold.CollectNeighbors();

                    foreach (BaseHold nb in neighbor)
                    {
                        if (nb && _list.Contains(nb) && !sequence.Contains(nb) && !_stage.HasMatch(nb.jewel, testSequence, category) && !_stage.HasMatch(hold, testSequence, _list, category))
                        {
                            //비교해보고 교체한다.
                            sequence.Remove(hold);
                            sequence.AddLast(nb);
                            testSequence.Clear();
                            return true;
                        }
                    }

                    // A refreshable cell with no suitable neighbor is put back into the copy, at
                    // its end, before the next cell is tried.
                    testSequence.AddLast(hold);
                }
            }

            testSequence.Clear();
            return false;
        }

        /// <summary>
        /// Fills the chosen line with category: each refreshable cell of the line holding another
        /// category calls Exchange with refreshable jewels outside the line that have it; the inner
        /// loop is not broken, and the category test is repeated before each Exchange.
        /// </summary>
        private void SwapBlock(BaseHoldSequence sequence, Category category)
        {
            foreach (BaseHold hold in sequence)
            {
                if (_list.Contains(hold) && hold.jewel.category != category)
                {
                    foreach (BaseHold normalOne in _list)
                    {
                        if (!sequence.Contains(normalOne))
                        {
                            if (normalOne.jewel.category == category)
                                hold.jewel.Exchange(normalOne.jewel);
                        }
                    }
                }
            }
        }

        /// <summary>
        /// Shuffles the remaining refreshable jewels: each one outside sequence, or each one when
        /// sequence is null, is exchanged with the first other such jewel for which neither would
        /// form a match in the other's category, according to Stage.HasMatch. A jewel with no such
        /// partner is left as it is.
        /// </summary>
        private void RandomCategory(Stage s, BaseHoldSequence sequence)
        {
            if (sequence != null)
            {
                for (int a = 0; a < _list.Count; ++a)
                {
                    if (sequence.Contains(_list[a]))
                        continue;

                    Jewel origin = _list[a].jewel;

                    for (int b = 0; b < _list.Count; ++b)
                    {
                        if (a == b || sequence.Contains(_list[b])) continue;

                        Jewel target = _list[b].jewel;

                        if (!s.HasMatch(origin, target.category) && !s.HasMatch(target, origin.category))
                        {
                            origin.Exchange(target);
                            break;
                        }
                    }
                }
            }
            else
            {
                for (int a = 0; a < _list.Count; ++a)
                {
                    Jewel origin = _list[a].jewel;

                    for (int b = 0; b < _list.Count; ++b)
                    {
                        if (a == b) continue;

                        Jewel target = _list[b].jewel;

                        if (!s.HasMatch(origin, target.category) && !s.HasMatch(target, origin.category))
                        {
                            origin.Exchange(target);
                            break;
                        }
                    }
                }
            }
        }

        /// <summary>
        /// Preparation around hyper jewels. With two or more hypers, a refreshable normal-state
        /// neighbor of one hyper is exchanged with another hyper if Stage.HasMatch reports no
        /// match. With a rainbow, true is returned at once if the first rainbow already touches
        /// such a neighbor; otherwise it is exchanged with the jewel of a refreshable normal-state
        /// basehold next to another refreshable one.
        /// </summary>
        private bool MakeHyperCombination(Stage s)
        {
            if (_hyper.Count > 1)
            {
                for (int a = 0; a < _hyper.Count; ++a)
                {
                    BaseHold[] neighbor = _hyper[a].basehold.CollectNeighbors();

                    foreach (BaseHold nb in neighbor)
                    {
                        if (nb && _list.Contains(nb) && nb.baseState == BaseState.NormalBaseHold)
                        {
                            for (int b = 0; b < _hyper.Count; ++b)
                            {
                                if (a == b) continue;

                                if (!s.HasMatch(nb.jewel, _hyper[b].category))
                                {
                                    nb.jewel.Exchange(_hyper[b]);
                                    return true;
                                }
                            }
                        }
                    }
                }
            }

            if (_rainbow.Count > 0)
            {
                BaseHold[] neighbor = _rainbow[0].basehold.CollectNeighbors();

                foreach (BaseHold nb in neighbor)
                {
                    if (nb && _list.Contains(nb) && nb.baseState == BaseState.NormalBaseHold)
                    {
                        return true;
                    }
                }

                foreach (BaseHold block in _list)
                {
                    BaseHold[] blockNeighbors = block.CollectNeighbors();

                    foreach (BaseHold nb in blockNeighbors)
                    {
                        if (nb && _list.Contains(nb) && nb.baseState == BaseState.NormalBaseHold)
                        {
                            nb.jewel.Exchange(_rainbow[0]);
                            return true;
                        }
                    }
                }
            }

            return false;
        }

        /// <summary>
        /// Runs one refresh attempt and then removes itself. Input is turned off, the board is
        /// analysed, and candidate lines from the Judge are tried in random order until one gets a
        /// category and can be moved into place; that line is filled by SwapBlock, the other
        /// refreshable jewels are shuffled and the coroutine starts. If no line works, the shuffle
        /// still happens and _failed is called.
        /// </summary>
        public void Process(Stage s)
        {
            _stage = s;

            Logger.Log("refresh Block!!");

            s.inputEnabled = false;

            Analysis(s);

            bool foundFullSequence = false;

            BaseHoldSequence target = null;
            Category findCategory = Category.None;

            if (s.judge.QueryForBaseHoldSequence())
            {
                // Each pass either breaks or removes one sequence, so the loop ends once the list
                // is exhausted.
                while (s.judge.setOfBaseHoldSequences.Count > 0)
                {
                    int randomIndex = UnityEngine.Random.Range(0, s.judge.setOfBaseHoldSequences.Count);
                    target = s.judge.setOfBaseHoldSequences[randomIndex];

                    findCategory = GetAdjustableCategory(target);

                    if (findCategory == Category.None)
                    {
                        s.judge.setOfBaseHoldSequences.RemoveAt(randomIndex);
                        continue;
                    }

                    foundFullSequence = MakeValidSequence(target, findCategory);

                    if (foundFullSequence)
                    {
                        SwapBlock(target, findCategory);
                        break;
                    }
                    else
                    {
                        s.judge.setOfBaseHoldSequences.Remove(target);
                    }
                }
            }

            // target is whichever sequence was examined last, or null if none was listed, so its
            // cells are kept out of the shuffle even when no line succeeded.
            RandomCategory(s, target);

            if (foundFullSequence)
            {
                string sequenceString = "sequence = ";
                foreach (BaseHold hold in target)
                {
                    sequenceString += hold.name + " : " + hold.category + ", ";
                }
                sequenceString += "category = " + findCategory;
                Logger.Log("refresh Block Success!! : " + sequenceString);
                // The coroutine is started on the stage, so it keeps running after this event is
                // removed below.
                s.StartCoroutine(_refreshBlock());
            }
            else
            {
                Logger.Log("refresh Block Fail!!");

                if (_failed != null)
                    _failed();
            }

            s.Remove(this);
        }
    }
}
