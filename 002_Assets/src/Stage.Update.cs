/*
 * Runs the per-frame loop of the partial Stage class and the helpers it calls. Update first feeds
 * the current input handler and the tutorial checks. It then processes only the head of the
 * _events linked list and every passive. In frames where Jewel.readyCount is zero, it breaks all
 * queued jewels, holds and fixtures together, plays sounds, damages bosses and queues a Fall at
 * the front. The three StageClear coroutines sweep _baseholds in different orders, clearing each
 * hold, and finally append LaunchClear. The input helpers raycast touches to holds, while the last
 * touched jewel gets a preview of its trail or a repeating blink driven by Invoke.
 */
using System.Collections;
using System.Collections.Generic;
using UnityEngine;

public partial class Stage : MonoBehaviour
{
    /// <summary>
    /// Serpentine sweep. At each step bangIndex, odd columns clear index bangIndex and even columns
    /// clear index Length-1-bangIndex. For two columns of length 3, step 0 clears [0][2] and
    /// [1][0], step 1 clears [0][1] and [1][1], and step 2 clears [0][0] and [1][2]. A step pauses
    /// 0.05s only if some jewel banged, so steps over empty holds cost no time.
    /// </summary>
    IEnumerator StageClear3()
    {
        // Columns can differ in length, so the sweep runs to the longest one and shorter columns
        // drop out once exhausted.
        var maxLen = 0;

        for (var a = 0; a < _baseholds.Length; ++a)
        {
            if (maxLen < _baseholds[a].Length)
                maxLen = _baseholds[a].Length;
        }

        int bangIndex = 0;
        while (bangIndex < maxLen)
        {
            bool IsBang = false;
            for (int i = 0; i < _baseholds.Length; ++i) // x축
            {
                if (i % 2 == 1) // 우측으로 이동.
                {
                    // Skips odd columns that are shorter than the current step.
                    if (bangIndex < _baseholds[i].Length)
                    {
                        var basehold = _baseholds[i][bangIndex];
                        if (basehold.jewel != null)
                        {
                            IsBang = true;
                            basehold.jewel.ClearBangJewel();
                        }
                        // ClearUnLoad runs on every visited hold, whether or not it held a jewel.
                        basehold.ClearUnLoad();
                    }
                }
                else // 좌측으로 이동.
                {
                    var p = _baseholds[i].Length - 1;
                    // Keeps the reversed index in range: for a column of length 4, bangIndex 0
                    // gives index 3, bangIndex 3 gives 0, and bangIndex 4 is skipped.
                    if (p - bangIndex >= 0)
                    {
                        var thisIndex = p - bangIndex;
                        var basehold = _baseholds[i][thisIndex];
                        if (basehold.jewel != null)
                        {
                            IsBang = true;
                            basehold.jewel.ClearBangJewel();
                        }
                        basehold.ClearUnLoad();
                    }
                }
            }

            if (IsBang)
                yield return new WaitForSeconds(0.05f);

            bangIndex++;
        }

        // Here the flag is cleared before the final 0.1s wait; StageClear2 and StageClear1 clear
        // it after the wait.
        isForbidCreateFall = false;
        yield return new WaitForSeconds(0.1f);
        AddLast(new LaunchClear());
    }

    /// <summary>
    /// Sweeps rows from the highest index down to 0. Within each row it clears all even columns
    /// first and then all odd columns, with up to two 0.05s pauses per row, one for each half that
    /// banged a jewel.
    /// </summary>
    IEnumerator StageClear2()
    {
        var maxLen = 0;

        for (var a = 0; a < _baseholds.Length; ++a)
        {
            if (maxLen < _baseholds[a].Length)
                maxLen = _baseholds[a].Length;
        }

        // Starts at the last index of the longest column, so the first rows touch only columns
        // that are that long.
        int curAnimRow = maxLen - 1;
        while (curAnimRow >= 0)
        {
            bool hasBang = false;

            for (int i = 0; i < _baseholds.Length; ++i)
            {
                if (i % 2 == 0)
                {
                    for (int j = 0; j < _baseholds[i].Length; ++j)
                    {
                        // Columns shorter than the current row are skipped entirely; a column of
                        // length 3 is untouched while curAnimRow is 4.
                        if (curAnimRow <= _baseholds[i].Length - 1)
                        {
                            // The inner j loop only acts when j equals curAnimRow, so each
                            // qualifying column clears exactly one hold per row.
                            if (j == curAnimRow)
                            {
                                var basehold = _baseholds[i][j];
                                if (basehold.jewel != null)
                                {
                                    hasBang = true;
                                    basehold.jewel.ClearBangJewel();
                                }
                                basehold.ClearUnLoad();
                            }
                        }
                    }
                }
            }

            if (hasBang)
                yield return new WaitForSeconds(0.05f);

            // Reset so the second pause depends only on whether an odd column banged.
            hasBang = false;

            for (int i = 0; i < _baseholds.Length; ++i)
            {
                if (i % 2 == 1)
                {
                    for (int j = 0; j < _baseholds[i].Length; ++j)
                    {
                        if (curAnimRow <= _baseholds[i].Length - 1)
                        {
                            if (j == curAnimRow)
                            {
                                var basehold = _baseholds[i][j];
                                if (basehold.jewel != null)
                                {
                                    hasBang = true;
                                    basehold.jewel.ClearBangJewel();
                                }
                                basehold.ClearUnLoad();
                            }
                        }
                    }

                }
            }

            if (hasBang)
                yield return new WaitForSeconds(0.05f);

            curAnimRow--;
        }

        yield return new WaitForSeconds(0.1f);
        isForbidCreateFall = false;
        AddLast(new LaunchClear());
    }

    /// <summary>
    /// Mirror of StageClear2: rows run from 0 upward, and odd columns clear before even columns in
    /// each row.
    /// </summary>
    IEnumerator StageClear1()
    {
        int maxLen = 0;
        for (int a = 0; a < _baseholds.Length; ++a)
        {
            if (maxLen < _baseholds[a].Length)
                maxLen = _baseholds[a].Length;
        }

        int curAnimRow = 0;
        // Ends after the longest column's last index; shorter columns are skipped by the length
        // check below.
        while (curAnimRow < maxLen)
        {
            bool hasBang = false;

            for (int i = 0; i < _baseholds.Length; ++i)
            {
                if (i % 2 == 1)
                {
                    for (int j = 0; j < _baseholds[i].Length; ++j)
                    {
                        if (curAnimRow <= _baseholds[i].Length - 1)
                        {
                            if (j == curAnimRow)
                            {
                                var basehold = _baseholds[i][j];
                                if (basehold.jewel != null)
                                {
                                    hasBang = true;
                                    basehold.jewel.ClearBangJewel();
                                }
                                basehold.ClearUnLoad();
                            }
                        }
                    }
                }
            }

            if (hasBang)
                yield return new WaitForSeconds(0.05f);

            hasBang = false;

            for (int i = 0; i < _baseholds.Length; ++i)
            {
                if (i % 2 == 0)
                {
                    for (int j = 0; j < _baseholds[i].Length; ++j)
                    {
                        if (curAnimRow <= _baseholds[i].Length - 1)
                        {
                            if (j == curAnimRow)
                            {
                                var basehold = _baseholds[i][j];
                                if (basehold.jewel != null)
                                {
                                    hasBang = true;
                                    basehold.jewel.ClearBangJewel();
                                }
                                basehold.ClearUnLoad();
                            }
                        }
                    }

                }
            }

            if (hasBang)
                yield return new WaitForSeconds(0.05f);

            curAnimRow++;
        }

        // Waits 0.1s after the last row, then allows falls again before queueing LaunchClear.
        yield return new WaitForSeconds(0.1f);
        isForbidCreateFall = false;
        AddLast(new LaunchClear());
    }

    public void AddLast(IEvent evt)
    {
        // Update only processes _events.First, so an appended event waits until every event ahead
        // of it is removed.
        _events.AddLast(evt);
    }

    public void AddFirst(IEvent evt)
    {
        // Places the event at the head, so it is the one Update processes next.
        _events.AddFirst(evt);
    }

    public void Remove(IEvent evt)
    {
        _events.Remove(evt);
    }

    public void RemoveAllEvent()
    {
        _events.Clear();
    }

    public void PumpEvent(IEvent evt)
    {
        // A finished event removes itself here. If that empties the queue, a Match is appended, so
        // this path never leaves the queue empty.
        _events.Remove(evt);
        if (_events.Count == 0)
            _events.AddLast(new Match());
    }

    public bool HasEvent(System.Type type)
    {
        // An empty queue returns false without scanning.
        if (_events.Count == 0)
            return false;

        foreach (var iEvent in _events)
        {
            // IsInstanceOfType also matches subclasses of the requested type.
            if (type.IsInstanceOfType(iEvent))
                return true;
        }

        return false;
    }
    public bool HasEvent()
    {
        return _events.Count > 0;
    }

    /// <summary>
    /// 조건 없이 무조건 생성 해야 하는 경우.
    /// </summary>
    public void AddFallFirstly()
    {
        // Prevents queueing a second Fall while one is already pending anywhere in the queue.
        if (HasEvent(typeof(Fall)) == false)
            AddFirst(new Fall(this));
    }

    public int bombTime { get { return _bombTime; } }

    public void AddStartAction(System.Action action)
    {
        // Each Add/Remove pair combines or removes a delegate on a multicast field; removing a
        // delegate that was never added leaves the field unchanged.
        _turnStartAction += action;
    }

    public void RemoveStartAction(System.Action action)
    {
        _turnStartAction -= action;
    }

    public void AddEndAction(System.Action action)
    {
        _turnEndAction += action;
    }

    public void RemoveEndAction(System.Action action)
    {
        _turnEndAction -= action;
    }

    public void AddBombStartAction(System.Action action)
    {
        _bombStartAction += action;
    }

    public void RemoveBombStartAction(System.Action action)
    {
        _bombStartAction -= action;
    }

    public void AddBombEndAction(System.Action action)
    {
        _bombEndAction += action;
    }

    public void RemoveBombEndAction(System.Action action)
    {
        _bombEndAction -= action;
    }

    public void AddConveyorAction(System.Action action)
    {
        _conveyorAction += action;
    }

    public void RemoveConveyorAction(System.Action action)
    {
        _conveyorAction -= action;
    }

    public void AddFreezeSnowFlake(System.Action action)
    {
        _freezeSnowFlakeAction += action;
    }

    public void RemoveFreezeSnowFlake(System.Action action)
    {
        _freezeSnowFlakeAction -= action;
    }

    public void AddMultiplySnowFlake(System.Action action)
    {
        _multiplySnowFlakeAction += action;
    }

    public void RemoveMultiplySnowFlake(System.Action action)
    {
        _multiplySnowFlakeAction -= action;
    }

    public void AddEquipFireflyLight(System.Action action)
    {
        _equipFireflyLightAction += action;
    }

    public void RemoveEquipFireflyLight(System.Action action)
    {
        _equipFireflyLightAction -= action;
    }

    public IEnumerator _delay(System.Action next)
    {
        // Always yields at least one frame, even when nothing is ready.
        yield return null;
        // Waits until no jewel is in the ready state.
        while (Jewel.readyCount > 0)
            yield return null;

        // 폭탄에 맞으면 새로 생성하여 던지기 때문에 조금 더 시간을 준다.
        // 준비 채널에서 다른 오브젝트를 생성 하여도 같은 채널로 간주한다.
        yield return new WaitForSeconds(0.2f);

        // next may be null; nothing is called then.
        if (next != null)
            next();
    }

    public IEnumerator _delay(float time, System.Action next)
    {
        // Plain timed delay with no readiness check.
        yield return new WaitForSeconds(time);
        if (next != null)
            next();
    }

    /// <summary>
    /// Spreads honey once per turn. Honey holds and honey pots are collected first, and a neighbour
    /// jewel of a honey hold is chosen at random. Pot neighbours are used only when honey yields
    /// none, and non-hyper jewels are preferred over hyper ones. If a hold is chosen, next is
    /// handed to its IncreaseHoney and not called here; otherwise next is called directly.
    /// </summary>
    void HoneyCheck(System.Action next)
    {
        var honies = new List<BaseHold>();
        var pots = new List<BaseHold>();

        foreach (var baseholds in _baseholds)
        {
            foreach (var basehold in baseholds)
            {
                if (basehold.fixtureCategory == FixtureCategory.Honey)
                {
                    // Honey made a moment ago is skipped once, and its flag is reset so it counts
                    // on the next check.
                    if (basehold.momentAgoMakeHoney)
                        basehold.momentAgoMakeHoney = false;
                    else
                        honies.Add(basehold);
                }
                else if (basehold.fixtureCategory == FixtureCategory.HoneyPot)
                    pots.Add(basehold);
            }
        }

        if (honies.Count > 0 || pots.Count > 0)
        {
            if (_makeHoneyTurn)
            {
                // HashSets drop jewels adjacent to several honey holds, so each candidate jewel
                // appears once in the draw.
                var jewels = new HashSet<Jewel>();
                var hypers = new HashSet<Jewel>();
                BaseHold[] neighbors = null;

                for (var i = 0; i < honies.Count; ++i)
                {
                    neighbors = honies[i].CollectNeighbors();
                    foreach (var basehold in neighbors)
                    {
                        // Neighbours must be real map holds that are not Chain, NormalPak or
                        // SnowFlake, and must hold a jewel that honey can affect.
                        if (basehold && basehold.isMap && basehold.fixtureCategory != FixtureCategory.Chain
                            && basehold.fixtureCategory != FixtureCategory.NormalPak && basehold.fixtureCategory != FixtureCategory.SnowFlake
                            && basehold.HasJewel() && !basehold.jewel.IsNotEffectedByHoney)
                        {
                            if (basehold.jewel.IsHyper)
                                hypers.Add(basehold.jewel);
                            else
                                jewels.Add(basehold.jewel);
                        }
                    }
                }

                // Pot neighbours are consulted only when honey neighbours gave no candidate of
                // either kind.
                if (jewels.Count == 0 && hypers.Count == 0)
                {
                    for (var i = 0; i < pots.Count; ++i)
                    {
                        neighbors = pots[i].CollectNeighbors();
                        foreach (var basehold in neighbors)
                        {
                            if (basehold && basehold.isMap && basehold.fixtureCategory != FixtureCategory.Chain
                                && basehold.fixtureCategory != FixtureCategory.NormalPak && basehold.fixtureCategory != FixtureCategory.SnowFlake
                                && basehold.HasJewel() && !basehold.jewel.IsNotEffectedByHoney)
                            {
                                if (basehold.jewel.IsHyper)
                                    hypers.Add(basehold.jewel);
                                else
                                    jewels.Add(basehold.jewel);
                            }
                        }
                    }
                }

                BaseHold what = null;
                if (jewels.Count > 0)
                {
                    // The integer Random.Range excludes its upper bound, giving 0..Count-1; the
                    // loop counts down to that position. With 3 jewels and index 2, the third
                    // enumerated jewel is picked.
                    var index = Random.Range(0, jewels.Count);
                    foreach (var jewel in jewels)
                    {
                        if (index == 0)
                        {
                            what = jewel.basehold;
                            break;
                        }
                        index--;
                    }
                }
                else if (hypers.Count > 0)
                {
                    var index = Random.Range(0, hypers.Count);
                    foreach (var hyper in hypers)
                    {
                        if (index == 0)
                        {
                            what = hyper.basehold;
                            break;
                        }
                        index--;
                    }
                }

                // When a hold is chosen, next is passed along and the method returns without
                // calling next itself.
                if (what)
                {
                    what.IncreaseHoney(next);
                    _makeHoneyTurn = true;
                    return;
                }
            }
        }

        // Reached when there is no honey or pot, when _makeHoneyTurn is false, or when no
        // candidate was found; the flag is set and next runs immediately.
        _makeHoneyTurn = true;
        if (next != null)
            next();
    }

    public BaseHold GetWormHoleEntrance(int index)
    {
        // Returns the first hold in column-major order that has the WormholeEntrance bit and the
        // matching entranceIndex, or null if none matches.
        for (int i = 0; i < _baseholds.Length; ++i)
        {
            for (int j = 0; j < _baseholds[i].Length; ++j)
            {
                var basehold = _baseholds[i][j];
                if ((basehold.baseState & BaseHoldState.WormholeEntrance) == BaseHoldState.WormholeEntrance)
                {
                    if (basehold.entranceIndex == index)
                        return basehold;
                }
            }
        }

        return null;
    }

    public Conveyor GetOppositeCoveyor(Conveyor conveyor)
    {
        // Finds the other conveyor end that shares this conveyor's index, or null if there is
        // none.
        if (conveyor == null) return null;

        for (int i = 0; i < _baseholds.Length; ++i)
        {
            for (int j = 0; j < _baseholds[i].Length; ++j)
            {
                var basehold = _baseholds[i][j];
                if (basehold.isConveyorEnd)
                {
                    var item = basehold.GetObject<Conveyor>(Fly.Indexer.Conveyor);
                    // The reference comparison excludes the conveyor that was passed in, so only
                    // its partner can match.
                    if (item != conveyor && item.index == conveyor.index)
                        return item;
                }
            }
        }

        return null;
    }

    /// <summary>
    /// 젤리들 무빙.
    /// </summary>
    public int MoveJewel(float tick)
    {
        // Collects entrances and movable holds, then lets each advance by tick and sums what
        // updateMove returns.
        var movables = new List<BaseHold>();

        // The integer Random.Range(0, 2) yields 0 or 1, so columns are visited forward or backward
        // with equal chance; within a column, rows always run upward.
        if (Random.Range(0, 2) == 0)
        {
            for (int i = 0; i < _baseholds.Length; ++i)
            {
                for (int j = 0; j < _baseholds[i].Length; ++j)
                {
                    if (_baseholds[i][j].isNormalEntrance || _baseholds[i][j].isMovable)
                        movables.Add(_baseholds[i][j]);
                }
            }
        }
        else
        {
            for (int i = _baseholds.Length - 1; i >= 0; --i)
            {
                for (int j = 0; j < _baseholds[i].Length; ++j)
                {
                    if (_baseholds[i][j].isNormalEntrance || _baseholds[i][j].isMovable)
                        movables.Add(_baseholds[i][j]);
                }
            }
        }

        int result = 0;
        for (int i = 0; i < movables.Count; ++i)
            result += movables[i].updateMove(tick);

        return result;
    }

    public bool isTutorialOngoing
    {
        get
        {
            // True only when a tutorial index or manager step is set, and a tutorial control
            // exists and reports itself ongoing.
            return (controls.tutorialIndex != -1 || TutorialManager.instance.currStep != TutorialManager.TutorialStep.None) && _tutorialControl && _tutorialControl.isOngoing;
        }
    }

    public void StartTutorial()
    {
        // Sets the flag that Update checks to show mission info or run the tutorial.
        _tutorialControl.tutorialCheck = true;
    }

    public bool HasJewelsToBreak()
    {
        // True while any jewel, hold, pared fixture or impacted fixture is waiting for the next
        // batch break in Update.
        return breakJewels.Count > 0 || breakBaseHolds.Count > 0 || _pared.Count > 0 || _impacted.Count > 0;
    }


    public bool CanClick(TutorialManager.TutorialStep step, int index)
    {
        // Clicks are allowed whenever the stage is idle. The stage checked is
        // StageControl.instance._stage, not necessarily this one.
        bool result = true;

        // Stage가 Busy한 경우.
        if (StageControl.instance._stage.isBusy)
        {
            result = false;

            // 튜토리얼이 돌아가는 상황에서, 클릭을 푸는 단계.
            if (StageControl.instance._stage.isTutorialOngoing)
            {
                // While busy, a click is allowed only during a tutorial and only at the step and
                // index the manager expects.
                if (TutorialManager.instance.IsSomeStepIndex(step, index))
                    result = true;
            }
        }

        return result;
    }

    void Update()
    {
        // Does nothing before the board exists or in preview.
        if (_baseholds == null || preView)
            return;

        // Input is handled before events, so a pick made this frame is seen by the event processed
        // below.
        if (_input != null)
            _input.Process(this);

        // Runs only when there is no MapInfoTool instance, the stage is not in preview, and a
        // tutorial control has tutorialCheck set.
        if (MapInfoTool.instance == null && _preView == false && _tutorialControl && _tutorialControl.tutorialCheck) // When test stage(Intro)
        {
            if (FirstIn)
            {
                // On the first pass, mission info is shown and tutorialCheck is cleared only if
                // StageControl exists. Later passes run CheckTutorial unless playingLevel is 9.
                FirstIn = false;
                if (StageControl.instance != null)
                {
                    StageControl.instance.ShowMissionInfo();
                    _tutorialControl.tutorialCheck = false;
                }
            }
            else
            {
                if (LPCommon.instance.playingLevel != 9)
                    _tutorialControl.CheckTutorial(controls.tutorialIndex, false, TutorialControl.TutorialType.Stage);
            }
        }

        // Only the head event runs; it stays at the head until it is removed, for example through
        // PumpEvent.
        if (_events.Count > 0)
            _events.First.Value.Process(this);

        foreach (IPassive passive in _passives)
            passive.Process(this);

        // 욕심..욕심..폭탄..
        if (Jewel.readyCount == 0 && _breakHypers.Count > 0)
        {
            foreach (var hyperJewel in _breakHypers)
                hyperJewel.Bang(hyperJewel._savedTrigger, true, true);

            _breakHypers.Clear();
        }

        // obstacle과 normal을 준비 상태가 아니면서, 같은 프레임에 깨도록 한다.
        if (Jewel.readyCount == 0 && HasJewelsToBreak())
        {
            foreach (var breakBaseHold in _breakBaseHolds)
            {
                // Each hold loses either its jelly or its thief wall in a pass, with jelly checked
                // first.
                if (breakBaseHold.ContainObject(Fly.Indexer.Jelly))
                    breakBaseHold.RemoveJelly();
                else if (breakBaseHold.ContainObject(Fly.Indexer.ThiefWall))
                    breakBaseHold.RemoveThiefWall();
            }
            _breakBaseHolds.Clear();

            foreach (var breakJewel2 in _breakJewels)
            {
                breakJewel2.NormalBreak();
            }
            _breakJewels.Clear();

            // Plays at most one hyper sound for the accumulated categories and resets them.
            BreakSoundPlay();

            {
                ChainLock item;
                // Chain locks whose durability has reached 0 are moved into _pared.
                foreach (var chainLock in _chainLocks)
                {
                    item = chainLock.GetObject<ChainLock>(Fly.Indexer.ChainLock);
                    if (item && item.durability == 0)
                        _pared.Add(chainLock);
                }
            }

            {
                int stoneCount = 0;
                foreach (var impacted in _pared)
                {
                    if (impacted.fixtureCategory == FixtureCategory.Stone)
                        ++stoneCount;

                    impacted.ParePeripheral();
                    // Pared holds are removed from _impacted and _chainLocks, so they are not also
                    // impacted below.
                    _impacted.Remove(impacted);
                    _chainLocks.Remove(impacted);
                }
                _pared.Clear();

                foreach (var impacted in _impacted)
                {
                    if (impacted.fixtureCategory == FixtureCategory.Stone)
                        ++stoneCount;

                    impacted.Impact();
                }

                // Stones from both pared and impacted holds share one count: 1-2 plays sound A,
                // 3-4 plays B, and 5 or more plays C. For example, 4 stones play B.
                if (stoneCount >= 5)
                    Speaker.instance.Play(SoundTags.IG_FX_STONE_BREAK_C);

                else if (stoneCount >= 3)
                    Speaker.instance.Play(SoundTags.IG_FX_STONE_BREAK_B);

                else if (stoneCount >= 1)
                    Speaker.instance.Play(SoundTags.IG_FX_STONE_BREAK_A);
                _impacted.Clear();
            }

            // The bonus score shows once, and the boss and every multi-base object each take one
            // hit per batch.
            Scoreboard.instance.ShowBonusScore();

            if (_boss != null)
                _boss.TakeDamage();

            if (_multiBaseObjects != null)
            {
                foreach (var multiBaseObject in _multiBaseObjects)
                    multiBaseObject.TakeDamage();
            }

            // A Fall goes to the head unless one is already queued or a clear sweep forbids it.
            if (HasEvent(typeof(Fall)) == false && !isForbidCreateFall)
                AddFirst(new Fall(this));
        }
    }

    private void BreakSoundPlay()
    {
        // 참조 HyperCategory
        if ((breakHyperTurn & (HyperCategory.Four | HyperCategory.Five | HyperCategory.I | HyperCategory.Comb)) == (HyperCategory.Four | HyperCategory.Five | HyperCategory.I | HyperCategory.Comb))
            Speaker.instance.Play(SoundTags.IG_FX_HYPER_COMBI_RAINBOW_COMPLETE);
        else if ((breakHyperTurn & HyperCategory.CombII) == HyperCategory.CombII)
            Speaker.instance.Play(SoundTags.IG_FX_HYPER_COMBI_RAINBOW_RAINBOW_COMPLETE);
        else if ((breakHyperTurn & HyperCategory.I) == HyperCategory.I)
            Speaker.instance.Play(SoundTags.IG_FX_HYPER_BREAK_RAINBOW_COMPLETE);
        else if ((breakHyperTurn & HyperCategory.Comb) == HyperCategory.Comb)
            Speaker.instance.Play(SoundTags.IG_FX_HYPER_COMBI_BREAK_COMPLETE);
        else if ((breakHyperTurn & HyperCategory.Four) == HyperCategory.Four)
            Speaker.instance.Play(SoundTags.IG_FX_HYPER_BREAK_SPECIAL1_COMPLETE);
        else if ((breakHyperTurn & HyperCategory.Five) == HyperCategory.Five)
            Speaker.instance.Play(SoundTags.IG_FX_HYPER_BREAK_SPECIAL2_COMPLETE);

        breakHyperTurn = HyperCategory.Normal;
    }

    /// <summary>
    /// User inputs and event planner will be locked.
    /// </summary>
    public bool isBusy
    {
        get
        {
            // Any single condition makes the stage busy. This includes any queued event, so the
            // Match that PumpEvent leaves in the queue keeps it busy.
            return Jewel.readyCount != 0
                || isTutorialOngoing
                || HasEvent()
                || HasJewelsToBreak()
                || inputEnabled == false;
        }
    }

    public void RemoveHints()
    {
        // Each hint hold loses both its finger effect and its hint effect before the list is
        // emptied.
        if (_hints.Count > 0)
        {
            foreach (BaseHold hint in _hints)
            {
                hint.RemoveFingerBaseEffect();
                hint.RemoveHintEffect();
            }
        }

        _hints.Clear();
    }

    public int GetBreakableCount(Category c)
    {
        // Counts jewels of category c still on the board, leaving out those already banged.
        int result = 0;
        for (int i = 0; i < baseholds.Length; ++i)
        {
            for (int j = 0; j < baseholds[i].Length; ++j)
            {
                Jewel lastJewel = baseholds[i][j].jewel;
                if (lastJewel && c == lastJewel.category && lastJewel.isAlreadyBang == false)
                    ++result;
            }
        }

        return result;
    }

    public bool inputEnabled
    {
        get { return _inputEnabled; }
        set { _inputEnabled = value; }
    }

    ///////////////////////////////////////////////////////////////////////////
    // Input Control
    ///////////////////////////////////////////////////////////////////////////
    BaseHold SelectBaseHold(Vector3 pos)
    {
        // Casts a ray from the main camera through the screen point and returns the BaseHold on
        // the first collider hit. The result is null if nothing is hit or the hit object has no
        // BaseHold.
        var ray = Camera.main.ScreenPointToRay(pos);
        RaycastHit hitInfo;
        if (Physics.Raycast(ray, out hitInfo))
        {
            var obj = hitInfo.collider.gameObject;
            var basehold = obj.GetComponent<BaseHold>();
            return basehold;
        }

        return null;
    }

    Jewel Select(Vector3 pos)
    {
        // No selection while input is off or any jewel is still ready.
        if (!inputEnabled || Jewel.readyCount > 0)
            return null;

        var basehold = SelectBaseHold(pos);
        if (basehold == null)
            return null;

        if (!basehold.isSwapable)
            return null;

        // With a tutorial control present, the jewel is returned only if CheckPickJewel accepts
        // it.
        if (_tutorialControl) // Manual
        {
            if (_tutorialControl.CheckPickJewel(basehold.jewel))
                return basehold.jewel;

            return null;
        }
        else // Auto, pass if tutorialControl not set.
        {
            return basehold.jewel;
        }
    }

    Jewel PollMouse()
    {
        // A press records its start point and selects once. While the button is held and the input
        // is PickRhs, dragging farther than SqrDragThreshold, compared as a squared length,
        // selects under the current point.
        if (Input.GetMouseButton(0))
        {
            if (_holded == false)
            {
                _touchBegan = Input.mousePosition;
                _holded = true;
                return Select(_touchBegan);
            }
            else if (_input is PickRhs)
            {
                if ((Input.mousePosition - _touchBegan).sqrMagnitude > SqrDragThreshold) // Mouse drag
                    return Select(Input.mousePosition);
            }
        }
        else if (_holded)
        {
            // On release, the hold state resets and a fresh PickLhs input starts.
            _holded = false;
            _touchBegan = Vector3.zero;
            NewInput(new PickLhs());
        }

        return null;
    }

    bool TryAdjustSwap(Jewel lhs, ref Jewel rhs, Vector3 begin, Vector3 end)
    {
        // Calls Exchange twice in a row with the same pair.
        lhs.Exchange(rhs);

        lhs.Exchange(rhs);

        var vector = end - begin;
        // Atan2 gives the drag angle in radians, which is bucketed in 0.5-radian steps. A
        // rightward drag of (1,0) gives 0 and maps to SouthEast. Angles of 3 or more, or below -3,
        // match no bucket and stay None.
        var tan = Mathf.Atan2(vector.y, vector.x);

        var direction = LPDirection.None;
        if (0 <= tan && tan < 0.5)
            direction = LPDirection.SouthEast;
        else if (0.5 <= tan && tan < 1)
            direction = LPDirection.North;
        else if (1 <= tan && tan < 1.5)
            direction = LPDirection.NorthEast;
        else if (1.5 <= tan && tan < 2)
            direction = LPDirection.NorthWest;
        else if (2 <= tan && tan < 2.5)
            direction = LPDirection.North;
        else if (2.5 <= tan && tan < 3)
            direction = LPDirection.SouthWest;
        else if (-3 <= tan && tan < -2.5)
            direction = LPDirection.NorthWest;
        else if (-2.5 <= tan && tan < -2)
            direction = LPDirection.South;
        else if (-2 <= tan && tan < -1.5)
            direction = LPDirection.SouthWest;
        else if (-1.5 <= tan && tan < -1)
            direction = LPDirection.SouthEast;
        else if (-1 <= tan && tan < -0.5)
            direction = LPDirection.South;
        else if (-0.5 <= tan && tan < 0)
            direction = LPDirection.NorthEast;

        var newrhs = lhs.GetDirection(direction);
        return true;
    }

    /// <summary>
    /// Read-only access to the swap animation time.
    /// </summary>
    public float swapDuration { get { return _swapDuration; } }

    void setLasetTouch(Jewel lhs)
    {
        // Clears the previous touch first, so only one hold shows the click hint.
        cancelLastTouchState();
        _LastTouchJw = lhs;

        _LastTouchJw.basehold.ShowClickHintEffect();
        // A plain jewel is Normal hyper, has no equipment and has a category from 0 to 6.
        bool JewelNormalStatus = _LastTouchJw.hyperCategory == HyperCategory.Normal
                                            && _LastTouchJw.equipment == Equipment.None
                                            && (int)_LastTouchJw.category < 7
                                            && (int)_LastTouchJw.category >= 0;

        if (JewelNormalStatus)
        {
            // Cancelling first keeps only one blink chain scheduled.
            CancelInvoke("showNictation");
            showNictation();
        }
        else
        {
            showTrail();
        }
    }

    void showTrail()
    {
        switch (_LastTouchJw.hyperCategory)
        {
            case HyperCategory.FourAsc: showFourTrail(); break;
            case HyperCategory.FourDsc: showFourTrail(); break;
            case HyperCategory.FourVrt: showFourTrail(); break;
            case HyperCategory.I: break;
            case HyperCategory.L: showTrailL(); break;
            case HyperCategory.T: showTrailT(); break;
            case HyperCategory.X: showTrailX(); break;
        }
    }

    void showFourTrail()
    {
        // Gets two directions for the hyper's line and collects the holds reached along each of
        // them from the touched hold.
        var directions = Sequence.GetDirections(_LastTouchJw.hyperCategory);

        BaseHold center = _LastTouchJw.basehold;
        List<BaseHold> aries = new List<BaseHold>();
        List<BaseHold> taurus = new List<BaseHold>();

        //반대편으로 진행해 나가는 basehold검색.
        aries.AddRange(center.CollectExceptBaram(directions[0]));
        taurus.AddRange(center.CollectExceptBaram(directions[1]));

        int ariesCount = aries.Count;
        int taurusCount = taurus.Count;
        // Runs to the longer list, showing the preview on every collected hold except the centre.
        for (int i = 0, count = taurusCount; i < count || i < ariesCount; ++i)
        {
            if (i < ariesCount && aries[i] != center)
            {
                if (aries[i].jewel && aries[i].jewel.IsHyper)
                    aries[i].ShowPreviewHintEffect();
                else
                    aries[i].ShowPreviewHintEffect();
            }

            if (i < taurusCount && taurus[i] != center)
            {
                if (taurus[i].jewel && taurus[i].jewel.IsHyper)
                    taurus[i].ShowPreviewHintEffect();
                else
                    taurus[i].ShowPreviewHintEffect();
            }
        }
    }
    void showTrailL()
    {
        List<BaseHold> aries = new List<BaseHold>();

        BaseHold center = _LastTouchJw.basehold;
        // The preview covers the immediate neighbours plus three holds two steps away.
        BaseHold[] current = center.CollectNeighbors();
        aries.AddRange(current);

        BaseHold hint = center.GetDirection(LPDirection.SouthEast);
        // The ternary stops the second step when the first step has no hold.
        hint = hint ? hint.GetDirection(LPDirection.NorthEast) : null;
        if (hint && hint.isMap)
        {
            aries.Add(hint);
        }
        hint = center.GetDirection(LPDirection.South);
        hint = hint ? hint.GetDirection(LPDirection.SouthWest) : null;
        if (hint && hint.isMap)
        {
            aries.Add(hint);
        }
        hint = center.GetDirection(LPDirection.North);
        hint = hint ? hint.GetDirection(LPDirection.NorthWest) : null;
        if (hint && hint.isMap)
        {
            aries.Add(hint);
        }

        foreach (BaseHold currHold in aries)
        {
            // Only holds whose floor is active and enabled show the preview.
            if (currHold && currHold._floor.isActiveAndEnabled)
                currHold.ShowPreviewHintEffect();
        }
    }

    void showTrailT()
    {
        List<BaseHold> aries = new List<BaseHold>();

        BaseHold center = _LastTouchJw.basehold;
        // The preview covers the immediate neighbours plus six holds two steps away.
        BaseHold[] current = center.CollectNeighbors();
        aries.AddRange(current);

        BaseHold hint = center.GetDirection(LPDirection.North);
        hint = hint ? hint.GetDirection(LPDirection.NorthEast) : null;
        if (hint && hint.isMap)
        {
            aries.Add(hint);
        }
        hint = center.GetDirection(LPDirection.North);
        hint = hint ? hint.GetDirection(LPDirection.NorthWest) : null;
        if (hint && hint.isMap)
        {
            aries.Add(hint);
        }
        hint = center.GetDirection(LPDirection.South);
        hint = hint ? hint.GetDirection(LPDirection.SouthEast) : null;
        if (hint && hint.isMap)
        {
            aries.Add(hint);
        }
        hint = center.GetDirection(LPDirection.South);
        hint = hint ? hint.GetDirection(LPDirection.SouthWest) : null;
        if (hint && hint.isMap)
        {
            aries.Add(hint);
        }
        hint = center.GetDirection(LPDirection.SouthEast);
        hint = hint ? hint.GetDirection(LPDirection.NorthEast) : null;
        if (hint && hint.isMap)
        {
            aries.Add(hint);
        }
        hint = center.GetDirection(LPDirection.SouthWest);
        hint = hint ? hint.GetDirection(LPDirection.NorthWest) : null;
        if (hint && hint.isMap)
        {
            aries.Add(hint);
        }

        foreach (BaseHold currHold in aries)
        {
            if (currHold && currHold._floor.isActiveAndEnabled)
                currHold.ShowPreviewHintEffect();
        }
    }

    void showTrailX()
    {
        List<BaseHold> aries = new List<BaseHold>();

        BaseHold hint = null;

        // Casts 0 through 5 to LPDirection and walks up to two steps each way.
        for (int dir = 0; dir <= 5; ++dir)
        {
            hint = _LastTouchJw.basehold;

            for (int count = 0; count < 2; ++count)
            {
                hint = hint.GetDirection((LPDirection)dir);

                // A missing hold ends that direction; a non-map hold is skipped, but the walk
                // continues past it.
                if (hint == null)
                    break;

                if (hint.isMap)
                {
                    aries.Add(hint);
                }
            }
        }

        foreach (BaseHold currHold in aries)
        {
            if (currHold && currHold._floor.isActiveAndEnabled)
                currHold.ShowPreviewHintEffect();
        }
    }

    void cancelLastTouchState()
    {
        // Removes the click hint, and for a plain jewel stops the blink and restores frame 0. The
        // reference itself is kept.
        if (_LastTouchJw == null) return;
        if (_LastTouchJw.basehold != null)
            _LastTouchJw.basehold.RemoveClickHintEffect();

        bool JewelNormalStatus = _LastTouchJw.hyperCategory == HyperCategory.Normal
                                            && _LastTouchJw.equipment == Equipment.None
                                            && (int)_LastTouchJw.category < 7
                                            && (int)_LastTouchJw.category >= 0;
        if (JewelNormalStatus)//일반 리틀젤리 INDEX는 0~6사이값이다.
        {
            CancelInvoke("showNictation");
            _LastTouchJw.sprite.SetFrame((int)(_LastTouchJw.category), 0);
        }
    }

    public void stopLastTouchState()
    {
        if (_LastTouchJw == null) return;
        // Unlike cancelLastTouchState, this also drops the reference, so later blink calls return
        // early.
        cancelLastTouchState();
        _LastTouchJw = null;
    }

    void showNictation()
    {
        // Rechecks the jewel on every call, so the loop stops once the jewel is no longer plain.
        if (_LastTouchJw == null) return;

        bool JewelNormalStatus = _LastTouchJw.hyperCategory == HyperCategory.Normal
                                            && _LastTouchJw.equipment == Equipment.None
                                            && (int)_LastTouchJw.category < 7
                                            && (int)_LastTouchJw.category >= 0;


        if (!JewelNormalStatus) return;

        // Two-state loop: frame 1 is shown for 0.3s, then frame 0 for 2s, repeating every 2.3s.
        // Any other _Nictationstate value schedules nothing, so the loop stops.
        if (_Nictationstate == 1)
        {
            _Nictationstate = 2;
            _LastTouchJw.sprite.SetFrame((int)(_LastTouchJw.category), 1);
            Invoke("showNictation", 0.3f);
        }
        else if (_Nictationstate == 2)
        {
            _Nictationstate = 1;
            _LastTouchJw.sprite.SetFrame((int)(_LastTouchJw.category), 0);
            Invoke("showNictation", 2f);
        }
    }

}
