/*
 * Sets up, fills and tears down the stage board and applies free reward items to it. InitBaseHold
 * builds a 9-column grid of BaseHold cells, each column parented under a line object. Initialize
 * resets flags and static counters, then calls RemoveAll to empty the working collections and
 * unload every cell. InitStageObjects then fills random jewel slots through _judge's sequence
 * queries, picks colours for random chain locks, and sets up thieves or the boss according to the
 * mission type. The remaining members apply free items, draw or clear boundary and magic-glove
 * overlays, index jewels by grid position, and queue passives.
 */
using System;
using System.Collections.Generic;
using UnityEngine;

public partial class Stage : MonoBehaviour {

    /// <summary>
    /// Applies every entry of LPCommon.instance.FreeUseItem in list order. Each case works like the
    /// matching case in SetFreeItem. One difference: a return here leaves the whole method, so once
    /// a jewel search comes up empty, later entries in the list are not applied.
    /// </summary>
    public void SetFreeStageLevelEquipItem()
    {
        Logger.Log("SetEquipItem()");
        // The switch has cases only for the three item types, so any other reward type in the list
        // is passed over without a log.
        foreach (CommonRewardType item in LPCommon.instance.FreeUseItem)
        {
            switch (item)
            {
                case CommonRewardType.CRT_ADDMOVE_THREE:
                    ShowTurnTrail(3, true);
                    break;
                case CommonRewardType.CRT_RAINBOW_BALL:
                    // Candidates are chosen in two passes. The strict pass takes movable,
                    // non-hyper jewels with no equipment. The loose pass runs only if the strict
                    // pass finds nothing, and takes any non-hyper jewel whose category is not
                    // None, whether or not it is movable or equipped.
                    List<Jewel> lstJ = CollectJewels();
                    if (lstJ != null && lstJ.Count > 0)
                    {
                        List<Jewel> lstNormalJewel = new List<Jewel>();
                        for (int i = 0; i < lstJ.Count; i++)
                        {
                            if (lstJ[i].basehold.isMovable && !lstJ[i].IsHyper && lstJ[i].equipment == Equipment.None)
                            {
                                lstNormalJewel.Add(lstJ[i]);
                            }
                        }
                        if (lstNormalJewel.Count == 0)
                        {
                            Logger.Log("can not find normal Jewel. ");
                            for (int i = 0; i < lstJ.Count; i++)
                            {
                                if (lstJ[i].category != Category.None && !lstJ[i].IsHyper)
                                {
                                    lstNormalJewel.Add(lstJ[i]);
                                }
                            }
                        }

                        if (lstNormalJewel.Count == 0)
                        {
                            Logger.LogError("can not find jewel");
                            return;
                        }
                        // Random.Range with int arguments excludes the upper bound, so n always
                        // indexes a valid element of the candidate list.
                        int n = UnityEngine.Random.Range(0, lstNormalJewel.Count);
                        lstNormalJewel[n].EquipHyper(HyperCategory.I);
                        lstNormalJewel[n].basehold.ShowHyperEquipEffect();
                        // Each hyper equipped is counted once in the history, so a mix ball adds
                        // two.
                        _history.AddEquipHyperCount();


                    }
                    else
                    {
                        Logger.LogError("equip rainbow item Error");
                    }
                    break;
                case CommonRewardType.CRT_MIX_BALL:
                    // Same candidate search as the rainbow case, but two different jewels are
                    // equipped: one with HyperCategory.Four, then one with HyperCategory.Five.
                    List<Jewel> lstJ1 = CollectJewels();
                    if (lstJ1 != null && lstJ1.Count > 0)
                    {
                        List<Jewel> lstNormalJewel = new List<Jewel>();
                        for (int i = 0; i < lstJ1.Count; i++)
                        {
                            if (lstJ1[i].basehold.isMovable && !lstJ1[i].IsHyper && lstJ1[i].equipment == Equipment.None)
                            {
                                lstNormalJewel.Add(lstJ1[i]);
                            }
                        }
                        if (lstNormalJewel.Count == 0)
                        {
                            Logger.Log("can not find normal Jewel. ");
                            for (int i = 0; i < lstJ1.Count; i++)
                            {
                                if (lstJ1[i].category != Category.None && !lstJ1[i].IsHyper)
                                {
                                    lstNormalJewel.Add(lstJ1[i]);
                                }
                            }
                        }
                        if (lstNormalJewel.Count == 0)
                        {
                            Logger.LogError("can not find jewel");
                            return;
                        }
                        int n = UnityEngine.Random.Range(0, lstNormalJewel.Count);
                        lstNormalJewel[n].EquipHyper(HyperCategory.Four);
                        lstNormalJewel[n].basehold.ShowHyperEquipEffect();
                        // Removing the first pick means the second draw can never land on the
                        // jewel that already got Four.
                        lstNormalJewel.RemoveAt(n);
                        _history.AddEquipHyperCount();


                        // With only one candidate, the Four jewel stays equipped, the error is
                        // logged and the method returns without the Five.
                        if (lstNormalJewel.Count == 0)
                        {
                            Logger.LogError("can not find jewel");
                            return;
                        }
                        n = UnityEngine.Random.Range(0, lstNormalJewel.Count);
                        lstNormalJewel[n].EquipHyper(HyperCategory.Five);
                        lstNormalJewel[n].basehold.ShowHyperEquipEffect();
                        lstNormalJewel.Clear();
                        _history.AddEquipHyperCount();

                    }
                    else
                    {
                        Logger.LogError("equip mixball item Error");
                    }
                    break;
            }
        }
    }

    /// <summary>
    /// Applies a single free item to the board. For CRT_ADDMOVE_THREE it calls ShowTurnTrail with
    /// 3. For the rainbow ball it equips one random jewel with HyperCategory.I. For the mix ball it
    /// equips two different random jewels with Four and Five. Any other type only produces the log
    /// line.
    /// </summary>
    public void SetFreeItem(CommonRewardType type)
    {
        Logger.Log("SetFreeItem type = " + type);

        switch (type)
        {
            case CommonRewardType.CRT_ADDMOVE_THREE:
                ShowTurnTrail(3, true);
                break;
            case CommonRewardType.CRT_RAINBOW_BALL:
                List<Jewel> lstJ = CollectJewels();
                if (lstJ != null && lstJ.Count > 0)
                {
                    List<Jewel> lstNormalJewel = new List<Jewel>();
                    for (int i = 0; i < lstJ.Count; i++)
                    {
                        // The strict filter prefers plain jewels: movable cell, not already hyper,
                        // no equipment.
                        if (lstJ[i].basehold.isMovable && !lstJ[i].IsHyper && lstJ[i].equipment == Equipment.None)
                        {
                            lstNormalJewel.Add(lstJ[i]);
                        }
                    }
                    // Fallback when no plain jewel exists: any non-hyper jewel with a real
                    // category, even if it is immovable or equipped.
                    if (lstNormalJewel.Count==0)
                    {
                        Logger.Log("can not find normal Jewel. ");
                        for (int i = 0; i < lstJ.Count; i++)
                        {
                            if (lstJ[i].category != Category.None && !lstJ[i].IsHyper)
                            {
                                lstNormalJewel.Add(lstJ[i]);
                            }
                        }
                    }
                    
                    // Here an empty candidate list only logs an error and still reaches the break.
                    // The mix-ball case below returns instead.
                    if (lstNormalJewel.Count == 0)
                    {
                        Logger.LogError("can not find jewel");
                    }
                    else
                    {
                        int n = UnityEngine.Random.Range(0, lstNormalJewel.Count);
                        lstNormalJewel[n].EquipHyper(HyperCategory.I);
                        lstNormalJewel[n].basehold.ShowHyperEquipEffect();
                        _history.AddEquipHyperCount();

                    }
                }
                else {
                    Logger.LogError("equip rainbow item Error");            
                }
                break;
            case CommonRewardType.CRT_MIX_BALL:
                // Picks two distinct jewels from the same filtered pool. The first gets
                // HyperCategory.Four and is removed from the pool before the second draw, which
                // gets Five. Each equip is recorded in _history.
                List<Jewel> lstJ1 = CollectJewels();
                if (lstJ1 != null && lstJ1.Count > 0)
                {
                    List<Jewel> lstNormalJewel = new List<Jewel>();
                    for (int i = 0; i < lstJ1.Count; i++)
                    {
                        if (lstJ1[i].basehold.isMovable && !lstJ1[i].IsHyper && lstJ1[i].equipment == Equipment.None)
                        {
                            lstNormalJewel.Add(lstJ1[i]);
                        }
                    }
                    if (lstNormalJewel.Count == 0)
                    {
                        Logger.Log("can not find normal Jewel. ");
                        for (int i = 0; i < lstJ1.Count; i++)
                        {
                            if (lstJ1[i].category != Category.None && !lstJ1[i].IsHyper)
                            {
                                lstNormalJewel.Add(lstJ1[i]);
                            }
                        }
                    }
                    if (lstNormalJewel.Count == 0)
                    {
                        Logger.LogError("can not find jewel");
                        return;
                    }
                    int n = UnityEngine.Random.Range(0, lstNormalJewel.Count);
                    lstNormalJewel[n].EquipHyper(HyperCategory.Four);                  
                    lstNormalJewel[n].basehold.ShowHyperEquipEffect();
                    lstNormalJewel.RemoveAt(n);
                    _history.AddEquipHyperCount();


                    // A pool of exactly one jewel ends here: Four has been equipped and counted,
                    // Five is skipped.
                    if (lstNormalJewel.Count == 0)
                    {
                        Logger.LogError("can not find jewel");
                        return;
                    }
                    n = UnityEngine.Random.Range(0, lstNormalJewel.Count);  
                    lstNormalJewel[n].EquipHyper(HyperCategory.Five);
                    lstNormalJewel[n].basehold.ShowHyperEquipEffect();
                    lstNormalJewel.Clear();
                    _history.AddEquipHyperCount();

                }
                else
                {
                    Logger.LogError("equip mixball item Error");
                }
                break;
        }
    }

    /// <summary>
    /// The cached control is fetched from TutorialManager only the first time.
    /// TutorialControl.NewStage runs on every call.
    /// </summary>
    void AddTutorialControl()
    {
        if (_tutorialControl == null)
        {
            _tutorialControl = TutorialManager.instance.control;
        }
        TutorialControl.NewStage(this);
    }

    /// <summary>
    /// Creates one holder GameObject per entry of _line, then a 9-by-MAX_BASE_HEIDHT grid of
    /// BaseHold instances, with column i parented under _line[i]. _line must therefore hold at
    /// least 9 entries.
    /// </summary>
    void InitBaseHold()
    {

        Logger.Log("InitBaseHold");
        for (int i = 0; i < _line.Length; i++)
        {
            // Each line holder is parented to _anchor at local position Vector3.one and named by
            // its index, for example "line[3]".
            _line[i] = new GameObject();
            _line[i].transform.parent = _anchor;
            _line[i].transform.localPosition = Vector3.one;
            _line[i].name = string.Format("line[{0}]", i);
        }       
        _baseholds = new BaseHold[9][];               
        // Clears the flag that StageEndClear sets, so a rebuilt board starts with falling allowed
        // again.
        isForbidCreateFall = false;
        for (int i = 0; i < _baseholds.Length; i++)
        {
            _baseholds[i] = new BaseHold[MAX_BASE_HEIDHT];
            for (int j = 0; j < _baseholds[i].Length; j++)
            {
                // Each cell is a fresh prefab instance told its grid coordinates through SetXY.
                // The name "Base[i][j]" follows the same column and row order as the
                // _baseholds[i][j] array.
                _baseholds[i][j] = GameObject.Instantiate(_baseholdPrefab);
                _baseholds[i][j].name = string.Format("Base[{0}][{1}]", i, j);
                _baseholds[i][j].transform.parent = _line[i].transform;
                _baseholds[i][j].SetXY(i, j);
                bool isOdd = false;
                // Odd columns sit BASE_DIS_Y_HALF lower than even ones, which staggers
                // neighbouring columns by half a row. For example, column 1, row 2 lands at
                // (BASE_DIS_X, 2*BASE_DIS_Y - BASE_DIS_Y_HALF - 60), while column 2, row 2 lands
                // at (2*BASE_DIS_X, 2*BASE_DIS_Y - 60).
                if (i % 2 == 1)
                {
                    isOdd = true;
                }
                if (isOdd)
                {
                    _baseholds[i][j].transform.localPosition = new Vector3(BASE_DIS_X * i, BASE_DIS_Y * j - BASE_DIS_Y_HALF - 60);
                    _baseholds[i][j].isOdd = true;
                }
                else
                {
                    _baseholds[i][j].transform.localPosition = new Vector3(BASE_DIS_X * i, BASE_DIS_Y * j - 60);
                    _baseholds[i][j].isOdd = false;
                }
            }
            
        }
    }

    /// <summary>
    /// Empties the pending event collection. It does nothing if the collection was never created.
    /// </summary>
    public void RemoveEvent()
    {
        if (_events != null)
        {
            _events.Clear();
        }
    }

    /// <summary>
    /// Clears per-stage state: the chain counter, the item delegate, the boss reference, the static
    /// shield and armor counters, every break and lock collection, events, boundary overlays and
    /// Bujang. Collections that are null are skipped. The collections are cleared even when no
    /// board exists yet, because the board null check only comes after them.
    /// </summary>
    public void RemoveAll()
    {
        chainCount = 0;
        useItemDelegate = null;
        _boss = null;
        Shild.shildCount = 0;
        Armor.armorCount = 0;
        if (_multiBaseObjects != null)
        {
            _multiBaseObjects.Clear();
        }
        if (_breakHypers != null)
        {
            _breakHypers.Clear();
        }
        if (_breakJewels != null)
        {
            _breakJewels.Clear();
        }
        if (_breakBaseHolds != null)
        {
            _breakBaseHolds.Clear();
        }
        if (_chainLocks != null)
        {
            _chainLocks.Clear();
        }
        if (_impacted != null)
        {
            _impacted.Clear();
        }
        if (_pared != null)
        {
            _pared.Clear();
        }
        RemoveEvent();
        RemoveBoundary();
        RemoveBujang();

        if (_baseholds == null)
        {
            return;
        }
        // Every cell is unloaded and then refreshed through UpdateBaseHoldInfo. The cell objects
        // stay in _baseholds and can be refilled without calling InitBaseHold again.
        for (int i = 0; i < _baseholds.Length; i++)
        {
            for (int j = 0; j < _baseholds[i].Length; j++)
            {
                BaseHold b = _baseholds[i][j];
                b.Unload();
            }
        }
        UpdateBaseHoldInfo();
    }

    /// <summary>
    /// Resets all per-stage flags, timers and static jewel and jelly counters, reinitialises the
    /// history, and only then calls RemoveAll. This leaves the stage with no objects and zeroed
    /// counters, ready for a new layout.
    /// </summary>
    public void Initialize()
    {
        _isRefreshed = false;
        isFinished = false;
        isPartyTime = false;
        isRemainBlockBanging = false;
        makeHoneyTurn = true;
        _isAlphaRising = false;
        _warnSound = false;

        Jewel.readyCount = 0;
        Jewel.cupCakeCountA = 0;
        Jewel.cupCakeCountB = 0;
        Jewel.cupCakeCountC = 0;
        BaseHold.jellyCount = 0;
        hyperBangCount = 0;

        _warningTime = 0;
        _warningValue = 0;
        _alphaTime = 0;
        _alphaValue = 0;

        firstload = false;
        _history.Init();

        RemoveAll();
    }

    /// <summary>
    /// Returns a 9-by-MAX_BASE_HEIDHT count grid, or null when no board exists. Each cell holding a
    /// ThiefWall that appears in another ThiefWall cell's CollectNeighborsForThief set gets one
    /// added per such appearance. Cells without a ThiefWall stay at 0.
    /// </summary>
    public int[][] GetPseudoMapForThief()
    {

        if (_baseholds == null)
        {
            return null;
        }
        // The row count is fixed at 9 to match the 9 columns built by InitBaseHold. The loop below
        // reads _baseholds' own lengths, so those lengths must not exceed this grid.
        int[][] map = new int[][]{
            new int[Stage.MAX_BASE_HEIDHT],
            new int[Stage.MAX_BASE_HEIDHT],
            new int[Stage.MAX_BASE_HEIDHT],
            new int[Stage.MAX_BASE_HEIDHT],
            new int[Stage.MAX_BASE_HEIDHT],
            new int[Stage.MAX_BASE_HEIDHT],
            new int[Stage.MAX_BASE_HEIDHT],
            new int[Stage.MAX_BASE_HEIDHT],
            new int[Stage.MAX_BASE_HEIDHT]
        };

        for (int x = 0; x < _baseholds.Length; x++)
        {
            for (int y = 0; y < _baseholds[x].Length; y++)
            {
                BaseHold b = _baseholds[x][y];
                if (b != null && b.ContainObject(Fly.Indexer.ThiefWall) == true)
                {
                    HashSet<BaseHold> lstNeighbors = b.CollectNeighborsForThief();
                    foreach (BaseHold b2 in lstNeighbors)
                    {
                        if (b2 != null && b2.ContainObject(Fly.Indexer.ThiefWall) == true)
                        {
                            map[b2.posX][b2.posY]++;
                        }
                    }
                    // The neighbour set is cleared after use only to drop its references; the map
                    // keeps no link to it.
                    lstNeighbors.Clear();
                }
            }
        }
        return map;
    }

    /// <summary>
    /// Places thief objects on ThiefWall cells to satisfy the mission counts. Mission info 0, 1 and
    /// 2 give the large, middle and small targets, placed with EquipThiefA, EquipThiefB(0) and
    /// EquipThiefC(0). Placement needs the board to exist, because the map from
    /// GetPseudoMapForThief is used without a null check.
    /// </summary>
    public void CalculateThiefArea()
    {
        Logger.Log("CalculateThiefArea");
        List<BaseHold> lstLargeArea = new List<BaseHold>();
        List<BaseHold> lstMiddleArea = new List<BaseHold>();
        List<BaseHold> lstSmallArea = new List<BaseHold>();
        int[][] map = GetPseudoMapForThief();

        // Sorts cells into candidate lists by their map count. A cell can be in more than one
        // list. Large needs a count of at least 19. Middle needs at least 7 and also at least 6
        // ThiefWall cells among its direct CollectNeighbors. Small needs at least 1, which every
        // ThiefWall cell reached by another wall's thief neighbourhood has.
        for (int i = 0; i < map.Length; i++)
        {
            if (i >= 0 && i < this.baseholds.Length)
            {
                for (int j = 0; j < map[i].Length; j++)
                {
                    if (j >= 0 && j < this.baseholds[i].Length)
                    {
                        int n = map[i][j];

                        if (n >= 19)
                        {
                            lstLargeArea.Add(this._baseholds[i][j]);
                        }
                        if (n >= 7)
                        {
                            BaseHold[] arr = this._baseholds[i][j].CollectNeighbors();
                            int tot = 0;
                            foreach (BaseHold b2 in arr)
                            {
                                if (b2 != null && b2.ContainObject(Fly.Indexer.ThiefWall) == true)
                                {
                                    tot++;
                                }
                            }
                            arr = null;
                            if (tot >= 6)
                            {
                                lstMiddleArea.Add(this._baseholds[i][j]);
                            }
                        }
                        if (n >= 1)
                        {
                            lstSmallArea.Add(this._baseholds[i][j]);
                        }
                    }
                }
            }
        }
        Logger.Log("lstLargeArea.Count = " + lstLargeArea.Count
            + ", lstMiddleArea = " + lstMiddleArea.Count + ", lstSmallArea = " + lstSmallArea.Count);
        map = null;
        // Negative mission values are clamped to 0, so a missing objective counts as needing no
        // thieves of that size.
        int c = Mathf.Max(Scoreboard.instance.GetMissionInfo(0), 0);
        int c2 = Mathf.Max(Scoreboard.instance.GetMissionInfo(1), 0);
        int c3 = Mathf.Max(Scoreboard.instance.GetMissionInfo(2), 0);



        // Too few candidates only produces a log and an on-screen notice. Placement still runs
        // below and, depending on the branch, places fewer pieces or none.
        if(c > lstLargeArea.Count || c2 > lstMiddleArea.Count || c3 > lstSmallArea.Count)
        {
            if(MapInfoTool.instance)
                MapInfoTool.instance.SetDescLabel("Initializing failure", "Please check mission objectives.");
            Logger.Log("lstLargeArea.Count = " + lstLargeArea.Count + ", lstMiddleArea.Count = " + lstMiddleArea.Count + ", lstSmallArea.Count = " + lstSmallArea.Count);
            Logger.LogError("objective is wrong.");
        }


        bool flag = false;
        BaseHold target = null;
        List<BaseHold> middleAreaUsed = new List<BaseHold>();
        List<BaseHold> smallAreaUsed = new List<BaseHold>();
        List<BaseHold> tmp = new List<BaseHold>();


        // With a large target, random large candidates are tried one at a time until one leaves
        // room for enough middle and small pieces. Each failed candidate is removed from the list,
        // so the loop always ends. If every candidate fails, target is null and nothing at all is
        // equipped.
        if (c > 0)
        {
            while (lstLargeArea.Count > 0)
            {
                int n2 = UnityEngine.Random.Range(0, lstLargeArea.Count);
                target = lstLargeArea[n2];
                HashSet<BaseHold> lstNeighbors = lstLargeArea[n2].CollectNeighborsForThief();
                smallAreaUsed.Clear();
                middleAreaUsed.Clear();
                tmp.Clear();
                // tmp collects cells already claimed: the large target, its thief neighbourhood,
                // and each accepted middle's direct neighbours.
                tmp.Add(target);
                tmp.AddRange(lstNeighbors);

                if (c2 > 0)
                {
                    foreach (BaseHold b in lstMiddleArea)
                    {
                        if (b != target)
                        {
                            // A middle candidate is taken only if none of its direct neighbours is
                            // already claimed. Its neighbours are then claimed, so accepted
                            // middles never touch each other or the large area. Candidates are
                            // scanned in list order, so the accepted set is greedy rather than
                            // random.
                            if (tmp.Contains(b) == false)
                            {
                                flag = false;
                                BaseHold[] arr = b.CollectNeighbors();
                                foreach (BaseHold b2 in arr)
                                {
                                    if (tmp.Contains(b2) == true)
                                    {
                                        flag = true;
                                        break;
                                    }
                                }
                                if (flag == false)
                                {
                                    tmp.AddRange(arr);
                                    middleAreaUsed.Add(b);
                                }
                                arr = null;
                            }
                        }
                    }
                }

                if (c3 > 0)
                {
                    foreach (BaseHold b in lstSmallArea)
                    {
                        if (b != target)
                        {
                            // Small candidates only have to avoid the large target and its thief
                            // neighbourhood. Overlap with the chosen middles is removed further
                            // down, once the middles have been trimmed.
                            if (lstNeighbors.Contains(b) == false)
                            {
                                smallAreaUsed.Add(b);
                            }
                        }
                    }
                }

                lstNeighbors.Clear();

                // When c2 is 0 this test passes at once and middleAreaUsed is already empty.
                // Otherwise extra middles are dropped at random until exactly c2 remain.
                if (middleAreaUsed.Count >= c2)
                {
                    while (middleAreaUsed.Count > c2)
                    {
                        int n3 = UnityEngine.Random.Range(0, middleAreaUsed.Count);
                        Logger.Log("middles.Count = " + middleAreaUsed.Count + "i = " + n3);
                        middleAreaUsed.RemoveAt(n3);
                    }

                    // Any small candidate that is a kept middle, or a direct neighbour of one, is
                    // discarded, so small pieces never sit next to middle pieces.
                    foreach (BaseHold b in middleAreaUsed)
                    {
                        if (smallAreaUsed.Contains(b) == true)
                        {
                            smallAreaUsed.Remove(b);
                        }
                        BaseHold[] arr = b.CollectNeighbors();
                        foreach (BaseHold b2 in arr)
                        {
                            if (smallAreaUsed.Contains(b2) == true)
                            {
                                smallAreaUsed.Remove(b2);
                            }
                        }
                        arr = null;
                    }

                    // Success: smalls are trimmed at random to exactly c3, and the break keeps
                    // target set for the equip step. Too few smalls rejects this large candidate
                    // instead.
                    if (smallAreaUsed.Count >= c3)
                    {
                        while (smallAreaUsed.Count > c3)
                        {

                            int n3 = UnityEngine.Random.Range(0, smallAreaUsed.Count);
                            smallAreaUsed.RemoveAt(n3);
                        }
                        break;
                    }
                    else
                    {
                        target = null;
                        lstLargeArea.RemoveAt(n2);
                    }
                }
                else
                {
                    target = null;
                    lstLargeArea.RemoveAt(n2);
                }
            }
            tmp.Clear();

            if (target != null)
            {
                target.EquipThiefA();

                for (int i = 0; i < middleAreaUsed.Count; i++)
                {
                    middleAreaUsed[i].EquipThiefB(0);
                }
                for (int i = 0; i < smallAreaUsed.Count; i++)
                {
                    smallAreaUsed[i].EquipThiefC(0);
                }
            }
        }
        else if (c2 > 0)
        {
            // Without a large target, middles are chosen greedily in list order, with the same
            // rule that no middle's neighbours may overlap cells already claimed.
            foreach (BaseHold b in lstMiddleArea)
            {
                if (tmp.Contains(b) == false)
                {
                    flag = false;
                    BaseHold[] arr = b.CollectNeighbors();
                    foreach (BaseHold b2 in arr)
                    {
                        if (tmp.Contains(b2) == true)
                        {
                            flag = true;
                            break;
                        }
                    }
                    if (flag == false)
                    {
                        tmp.AddRange(arr);
                        middleAreaUsed.Add(b);
                    }
                    arr = null;
                }
            }

            tmp.Clear();

            // Every small candidate starts in the pool. The same neighbour exclusion against the
            // kept middles is applied after trimming.
            if (c3 > 0)
            {
                foreach (BaseHold b in lstSmallArea)
                {
                    if (b != null)
                    {
                        smallAreaUsed.Add(b);
                    }
                }
            }
            if (middleAreaUsed.Count >= c2)
            {
                while (middleAreaUsed.Count > c2)
                {
                    int n2 = UnityEngine.Random.Range(0, middleAreaUsed.Count);
                    middleAreaUsed.RemoveAt(n2);
                }

                foreach (BaseHold b in middleAreaUsed)
                {
                    if (smallAreaUsed.Contains(b) == true)
                    {
                        smallAreaUsed.Remove(b);
                    }
                    BaseHold[] arr = b.CollectNeighbors();
                    foreach (BaseHold b2 in arr)
                    {
                        if (smallAreaUsed.Contains(b2) == true)
                        {
                            smallAreaUsed.Remove(b2);
                        }
                    }
                    arr = null;
                }

                if (smallAreaUsed.Count >= c3)
                {
                    while (smallAreaUsed.Count > c3)
                    {
                        int n2 = UnityEngine.Random.Range(0, smallAreaUsed.Count);
                        smallAreaUsed.RemoveAt(n2);
                    }
                }
                else
                {
                    // Too few smalls clears the middles. The equality test below then fails,
                    // because c2 is positive here, so this branch equips nothing rather than a
                    // partial set.
                    middleAreaUsed.Clear();
                }
            }
            // Equipping happens only when exactly c2 middles survived. Fewer candidates than c2
            // from the start also leads to nothing being placed.
            if (middleAreaUsed.Count == c2)
            {
                for (int i = 0; i < middleAreaUsed.Count; i++)
                {
                    middleAreaUsed[i].EquipThiefB(0);
                }
                for (int i = 0; i < smallAreaUsed.Count; i++)
                {
                    smallAreaUsed[i].EquipThiefC(0);
                }
            }
        }
        else if (c3 > 0)
        {
            // With only small targets, candidates are removed at random down to c3. Pieces are
            // placed only if that many candidates existed; for example, 5 candidates with c3 = 3
            // gives 3 placements, and 2 candidates with c3 = 3 gives none.
            while (lstSmallArea.Count > c3)
            {
                int n2 = UnityEngine.Random.Range(0, lstSmallArea.Count);
                lstSmallArea.RemoveAt(n2);
            }
            if (lstSmallArea.Count == c3)
            {
                for (int i = 0; i < lstSmallArea.Count; i++)
                {
                    lstSmallArea[i].EquipThiefC(0);
                }
            }
        }
        target = null;
        middleAreaUsed.Clear();
        smallAreaUsed.Clear();
        lstLargeArea.Clear();
        lstMiddleArea.Clear();
        lstSmallArea.Clear();
    }

    /// <summary>
    /// Order matters: random jewels are placed before chain lock colours are chosen, and the
    /// mission-specific setup runs last. Only ThiefClear and BossClear missions get extra setup.
    /// </summary>
    public void InitStageObjects()
    {
        PlaceRandomJewels();
        PlaceRandomChainLock();
        if (Scoreboard.instance.missionType == MissionType.ThiefClear)
        {
            CalculateThiefArea();
        }
        else if (Scoreboard.instance.missionType == MissionType.BossClear)
        {
            InitBoss();
        }
    }

    /// <summary>
    /// Chain locks marked Category.Random get colours drawn without replacement from
    /// Category.Yellow up to maxCategory - 1, leaving out colours already used by fixed locks. This
    /// way no two locks share a colour. For example, with maxCategory 5 and a fixed lock already
    /// using one of those colours, the random locks draw from the rest.
    /// </summary>
    public void PlaceRandomChainLock()
    {
        List<Category> lstCategory = new List<Category>();
        for (Category i = Category.Yellow; (int)i < _controls.maxCategory; i++)
        {
            lstCategory.Add(i);
        }
        ChainLock cl;
        foreach (BaseHold b in _chainLocks)
        {
            cl = b.GetObject<ChainLock>(Fly.Indexer.ChainLock);
            if (cl)
            {
                lstCategory.Remove(cl.category);
            }

        }
        foreach (BaseHold b in _chainLocks)
        {
            cl = b.GetObject<ChainLock>(Fly.Indexer.ChainLock);
            if (cl && cl.category == Category.Random)
            {
                // Each drawn category is removed at once, so later random locks cannot receive it.
                int i = UnityEngine.Random.Range(0, lstCategory.Count);
                cl.category = lstCategory[i];
                lstCategory.RemoveAt(i);
            }
        }
    }

    /// <summary>
    /// Fills every matchable cell that has no jewel, or a Random-category jewel, and resets
    /// non-matchable Empty cells to Normal. It first tries to arrange one jewel group from _judge's
    /// sequences, then colours the remaining open cells one by one so that HasMatch stays false
    /// where possible.
    /// </summary>
    public void PlaceRandomJewels()
    {
        List<BaseHold> emptyBaseHold = new List<BaseHold>();
        for (int i = 0; i < _baseholds.Length; i++)
        {
            for (int j = 0; j < _baseholds[i].Length; j++)
            {
                BaseHold b = _baseholds[i][j];
                if (b.isMatchable)
                {
                    if (!b.jewel || b.jewel.category == Category.Random)
                    {
                        emptyBaseHold.Add(b);
                    }
                    // Conveyor entrances also get a random jewel queued on the conveyor, whether
                    // or not their own slot was open.
                    if (b.isConveyorEntrance)
                    {
                        b.AddRandomJewelToConveyor();
                    }
                }
                else if (b.baseState == BaseHoldState.Empty)
                {
                    b.baseState = BaseHoldState.Normal;
                }
            }
        }
        bool flag = false;
        // _judge.QueryForBaseHoldSequence(true) fills setOfBaseHoldSequences. Pass one only uses
        // sequences made entirely of open cells. It picks them in random order, and each index is
        // removed after one attempt, so the loop ends.
        if (_judge.QueryForBaseHoldSequence(true))
        {
            List<int> indexList = new List<int>();
            List<BaseHold> tmp = new List<BaseHold>();
            for (int i = 0; i < _judge.setOfBaseHoldSequences.Count; i++)
            {
                indexList.Add(i);
            }
            while (flag == false && 0 < indexList.Count)
            {
                int index = UnityEngine.Random.Range(0, indexList.Count);
                BaseHoldSequence bhu = _judge.setOfBaseHoldSequences[indexList[index]];
                bool holeFlag = false;
                foreach (BaseHold b in bhu)
                {
                    if (!emptyBaseHold.Contains(b))
                    {
                        holeFlag = true;
                    }
                }
                if (holeFlag)
                {
                    indexList.RemoveAt(index);
                }
                else
                {
                    // Swaps one Normal cell of the sequence for an adjacent open Normal cell with
                    // no wall between them, outside the sequence. The sequence object itself is
                    // changed, through Remove and AddLast, so the set becomes one step off its
                    // original shape.
                    foreach (BaseHold b in bhu)
                    {
                        if (b.baseState == BaseHoldState.Normal)
                        {
                            BaseHold[] neighbors = b.CollectNeighbors();
                            foreach (BaseHold b2 in neighbors)
                            {
                                if (b2 && !bhu.Contains(b2) && emptyBaseHold.Contains(b2) && b2.baseState == BaseHoldState.Normal && !b.hasWall(b2))
                                {
                                    bhu.Remove(b);
                                    bhu.AddLast(b2);
                                    flag = true;
                                    break;
                                }
                            }
                        }
                        if (flag)
                        {
                            break;
                        }
                    }
                    if (flag)
                    {
                        flag = false;
                        // Tries each category from 0 up to maxCategory - 1 on every cell of the
                        // changed set. A category is accepted only when _judge.Query() returns
                        // false, and the set's cells then leave the open list so the final fill
                        // will not recolour them.
                        for (int w = 0; w < _controls.maxCategory; w++)
                        {
                            Logger.Log("Category = " + (Category)w);
                            foreach (BaseHold b in bhu)
                            {
                                if (!b.HasJewel())
                                {
                                    b.AddJewel((Category)w);
                                    tmp.Add(b);
                                }
                                else
                                {
                                    b.jewel.category = (Category)w;
                                }
                            }
                            if (!_judge.Query())
                            {
                                foreach (BaseHold b in bhu)
                                {
                                    if (emptyBaseHold.Contains(b))
                                    {
                                        emptyBaseHold.Remove(b);
                                    }
                                }
                                flag = true;
                                break;
                            }
                        }
                    }
                    indexList.RemoveAt(index);
                    // On failure, jewels newly added for this attempt, tracked in tmp, are
                    // unloaded. Cells that already held a jewel keep the category last written to
                    // them.
                    if (!flag)
                    {
                        foreach (BaseHold b in tmp)
                        {
                            b.UnloadJewel();
                        }
                    }
                    tmp.Clear();
                }
            }
            indexList.Clear();
            // Pass two runs only if pass one placed nothing. It accepts sequences that mix fixed
            // jewels, meaning cells that are not open but have a jewel, with open cells. A cell
            // that is neither ends the attempt through failFlag.
            if (!flag)
            {
                for (int i = 0; i < _judge.setOfBaseHoldSequences.Count; i++)
                {
                    indexList.Add(i);
                }
                while (flag == false && 0 < indexList.Count)
                {
                    int index = UnityEngine.Random.Range(0, indexList.Count);
                    BaseHoldSequence bhu = _judge.setOfBaseHoldSequences[indexList[index]];
                    BaseHold lastBaseHold = null;
                    BaseHold bh1 = null;
                    BaseHold bh2 = null;
                    BaseHold bh3 = null;
                    Category lastCategory = Category.None;
                    bool failFlag = false;

                    foreach (BaseHold b in bhu)
                    {
                        if (!emptyBaseHold.Contains(b) && b.HasJewel())
                        {
                            // The first two fixed jewels fill bh1 and bh2. bh3 ends up holding
                            // whichever cell came last among a third fixed jewel or any open cell,
                            // because later cells overwrite it.
                            if (bh1 == null)
                            {
                                bh1 = b;
                            }
                            else if (bh2 == null)
                            {
                                bh2 = b;
                            }
                            else
                            {
                                bh3 = b;
                            }
                            continue;
                        }
                        else if (emptyBaseHold.Contains(b))
                        {
                            bh3 = b;
                            continue;
                        }
                        else
                        {
                            failFlag = true;
                            break;
                        }
                    }
                    if (!failFlag && bh1 != null)
                    {
                        // Chooses which cell to move out and which colour to use. With one fixed
                        // jewel, bh1 moves and every colour is tried. If bh1 and bh2 match, bh3
                        // moves and takes bh1's colour. If bh1 agrees with bh3, or bh3 is open,
                        // bh2 moves with bh1's colour. If bh2 agrees with bh3, or bh3 is open, bh1
                        // moves with bh2's colour. The moved cell must be Normal.
                        if (bh2 == null)
                        {
                            if (bh1.baseState == BaseHoldState.Normal)
                            {
                                lastBaseHold = bh1;
                            }
                        }
                        else
                        {
                            if (bh3 != null)
                            {
                                if (bh1.category != Category.None && bh1.category == bh2.category)
                                {
                                    if (bh3.baseState == BaseHoldState.Normal)
                                    {
                                        lastBaseHold = bh3;
                                        lastCategory = bh1.category;
                                    }
                                }
                                else if (bh1.category != Category.None && (emptyBaseHold.Contains(bh3) || bh1.category == bh3.category))
                                {
                                    if (bh2.baseState == BaseHoldState.Normal)
                                    {
                                        lastBaseHold = bh2;
                                        lastCategory = bh1.category;
                                    }
                                }
                                else if (bh2.category != Category.None && (emptyBaseHold.Contains(bh3) || bh2.category == bh3.category))
                                {
                                    if (bh1.baseState == BaseHoldState.Normal)
                                    {
                                        lastBaseHold = bh1;
                                        lastCategory = bh2.category;
                                    }
                                }
                            }                           
                        }
                    }   
                    if (lastBaseHold == null)
                    {
                        indexList.RemoveAt(index);
                    }
                    else
                    {
                        BaseHold[] neighbors = lastBaseHold.CollectNeighbors();

                        foreach (BaseHold b2 in neighbors)
                        {
                            if (b2 && !bhu.Contains(b2) && emptyBaseHold.Contains(b2) && b2.baseState == BaseHoldState.Normal && !lastBaseHold.hasWall(b2))
                            {
                                bhu.Remove(lastBaseHold);
                                bhu.AddLast(b2);
                                flag = true;
                                break;
                            }
                        }
                        if (flag)
                        {
                            flag = false;
                            if (lastCategory != Category.None)
                            {
                                // Only open cells are given lastCategory. Fixed jewels keep their
                                // own colour, which already equals lastCategory in these cases.
                                foreach (BaseHold b in bhu)
                                {
                                    if (emptyBaseHold.Contains(b))
                                    {
                                        if (!b.HasJewel())
                                        {
                                            b.AddJewel(lastCategory);
                                            tmp.Add(b);
                                        }
                                        else
                                        {
                                            b.jewel.category = lastCategory;
                                        }
                                    }
                                }

                                // When the moved-out cell is itself open and already coloured, its
                                // jewel category is set to None only for the _judge.Query() check
                                // and restored right after, so its leftover colour does not affect
                                // the result.
                                bool bl = (emptyBaseHold.Contains(lastBaseHold) && lastBaseHold.category != Category.None);
                                if (bl)
                                {
                                    Category tmpCategory = lastBaseHold.category;
                                    lastBaseHold.jewel._category = Category.None;

                                    if (!_judge.Query())
                                    {
                                        foreach (BaseHold b2 in bhu)
                                        {
                                            if (emptyBaseHold.Contains(b2))
                                            {
                                                emptyBaseHold.Remove(b2);
                                            }
                                        }
                                        flag = true;
                                    }
                                    lastBaseHold.jewel._category = tmpCategory;
                                }
                                else if (!_judge.Query())
                                {
                                    foreach (BaseHold b2 in bhu)
                                    {
                                        if (emptyBaseHold.Contains(b2))
                                        {
                                            emptyBaseHold.Remove(b2);
                                        }
                                    }
                                    flag = true;
                                }
                            }
                            else
                            {
                                // With no colour forced by fixed jewels, each category is tried
                                // over the whole set, as in pass one.
                                for (int w = 0; w < _controls.maxCategory; w++)
                                {
                                    foreach (BaseHold b in bhu)
                                    {
                                        if (!b.HasJewel())
                                        {
                                            b.AddJewel((Category)w);
                                            tmp.Add(b);
                                        }
                                        else
                                        {
                                            b.jewel.category = (Category)w;
                                        }
                                    }
                                    if (!_judge.Query())
                                    {
                                        foreach (BaseHold b in bhu)
                                        {
                                            if (emptyBaseHold.Contains(b))
                                            {
                                                emptyBaseHold.Remove(b);
                                            }
                                        }
                                        flag = true;
                                        break;
                                    }
                                }
                            }

                        }

                        // The index is dropped whether or not the attempt worked. New jewels from
                        // a failed attempt are unloaded so the final fill sees those cells as
                        // empty again.
                        indexList.RemoveAt(index);
                        if (!flag)
                        {
                            foreach (BaseHold b in tmp)
                            {
                                b.UnloadJewel();
                            }
                        }
                        tmp.Clear();
                    }


                }
            }

            indexList.Clear();
        }


        List<Category> lstCategory = new List<Category>();
        for (int i = 0; i < _controls.maxCategory; i++)
        {
            lstCategory.Add((Category)i);
        }
        // Final fill for every cell still open. For each cell the category list is shuffled
        // (Fisher-Yates), and the first category for which HasMatch is false is applied. If every
        // category would match, the jewel keeps the category it already had, or the one
        // AddRandomJewel gave it.
        foreach (BaseHold b in emptyBaseHold)
        {
            for (int i = 0; i < lstCategory.Count; i++)
            {
                // Random.Range(i, Count) excludes Count, so r runs from i to the last index, and
                // each position swaps only with itself or a later one.
                int r = UnityEngine.Random.Range(i, lstCategory.Count);
                Category t = lstCategory[i];
                lstCategory[i] = lstCategory[r];
                lstCategory[r] = t;
            }
            for (int i = 0; i < lstCategory.Count; i++)
            {
                if (!b.HasJewel())
                {
                    b.AddRandomJewel(false);
                }
                if (!HasMatch(b.jewel, lstCategory[i]))
                {
                    b.jewel.category = lstCategory[i];
                    break;
                }
            }
        }
    }

    /// <summary>
    /// Resets the state of every cell. It does nothing before InitBaseHold has built the grid.
    /// </summary>
    public void InitBaseHoldState()
    {

        if (_baseholds == null)
        {
            return;
        }
        for (int i = 0; i < _baseholds.Length; i++)
        {
            for (int j = 0; j < _baseholds[i].Length; j++)
            {
                _baseholds[i][j].InitBaseHoldState();
            }
        }
    }

    /// <summary>
    /// Refreshes every cell's info. It does nothing when the grid does not exist.
    /// </summary>
    public void UpdateBaseHoldInfo()
    {
        if (_baseholds == null)
        {
            return;
        }
        for (int i = 0; i < _baseholds.Length; i++)
        {
            for (int j = 0; j < _baseholds[i].Length; j++)
            {
                _baseholds[i][j].UpdateBaseHoldInfo();
            }
        }
    }

    /// <summary>
    /// A clearMode of 0 queues a LaunchClear. Any other value blocks new falls and replaces
    /// clearMode with a random value from 1 to 3, since the upper bound 4 is excluded, then starts
    /// the matching clear coroutine. Because of that overwrite, clearMode never returns to 0 here.
    /// </summary>
    public void StageEndClear()
    {
        if (clearMode == 0)
        {
            AddLast(new Stage.LaunchClear());
        }
        else
        {
            isForbidCreateFall = true;
            clearMode = UnityEngine.Random.Range(1, 4);
            if (clearMode == 1)
            {
                StartCoroutine(StageClear1());
            }
            else if (clearMode == 2)
            {
                StartCoroutine(StageClear2());
            }
            else if (clearMode == 3)
            {
                StartCoroutine(StageClear3());
            }
        }
    }

    /// <summary>
    /// Does nothing when the boundary list was never created. Otherwise old overlay objects are
    /// released first, so repeated calls do not stack overlays, and each cell then builds its own
    /// boundary.
    /// </summary>
    public void MakeBoundary()
    {
        if (_boundary == null)
        {
            return;
        }
        if (_boundary.Count != 0)
        {
            RemoveBoundary();
        }
        for (int i = 0; i < _baseholds.Length; i++)
        {
            for (int j = 0; j < _baseholds[i].Length; j++)
            {
                _baseholds[i][j].MakeBoundary();
            }
        }
    }

    /// <summary>
    /// Hands each boundary GameObject back to the flyweights pool before clearing the list, so the
    /// objects are reused rather than left behind.
    /// </summary>
    public void RemoveBoundary()
    {
        if (_boundary != null && _boundary.Count > 0)
        {
            foreach (GameObject b in _boundary)
            {
                flyweights.Release(b);
            }
            _boundary.Clear();
        }
    }

    /// <summary>
    /// Returns glove overlay objects to the flyweights pool and empties the list.
    /// </summary>
    public void RemoveMagicGloveArround()
    {
        if (_magicgloveArround == null)
        {
            return;
        }
        if (_magicgloveArround.Count != 0)
        {
            foreach (GameObject g in _magicgloveArround)
            {
                flyweights.Release(g);
            }
            _magicgloveArround.Clear();
        }
    }

    /// <summary>
    /// Clears any previous glove overlay and the highlight on every cell, then asks the given
    /// jewel's cell to draw the selection. jewel and its basehold must not be null. Nothing happens
    /// if the overlay list was never created.
    /// </summary>
    public void ShowMagicGloveArround(Jewel jewel)
    {

        if (_magicgloveArround == null)
        {
            return;
        }
        if (_magicgloveArround.Count != 0)
        {
            RemoveMagicGloveArround();
        }
        for (int i = 0; i < _baseholds.Length; i++)
        {
            for (int j = 0; j < _baseholds[i].Length; j++)
            {
                if (_baseholds[i][j].highlighted == true)
                {
                    _baseholds[i][j].highlighted = false;
                }
            }
        }
        jewel.basehold.MakeMagicGloveSelect();
    }

    /// <summary>
    /// Routes to MakeBoundary or RemoveBoundary. Both are skipped when the boundary list does not
    /// exist.
    /// </summary>
    public void ShowBoundary(bool show)
    {
        if (_boundary == null)
        {
            return;
        }
        if (show)
        {
            MakeBoundary();
        }
        else
        {
            RemoveBoundary();
        }
    }

    /// <summary>
    /// Read-only lookup by column x and row y.
    /// </summary>
    public Jewel this[int x, int y]
    {
        // Coordinates off the grid give null instead of an exception. An in-range cell can also
        // return null when it holds no jewel.
        get {
            if (x >= 0 && x < _baseholds.Length && y >= 0 && y < _baseholds[x].Length)
            {
                return this._baseholds[x][y].jewel;
            }
            else
            {
                return null;
            }
        }
    }

    /// <summary>
    /// Replaces the current input handler; the previous one is simply dropped.
    /// </summary>
    void NewInput(Stage.IInput input) {
        _input = input;
    }

    /// <summary>
    /// Wraps the passive in a PassiveInserter and passes it to the AddFirst overload for that
    /// wrapper, so the insertion is queued at the front rather than done here.
    /// </summary>
    public void AddFirst(Stage.IPassive passive) {
        this.AddFirst(new Stage.PassiveInserter(passive));
    }

    /// <summary>
    /// Removal is not done directly: a PassiveRemover is queued at the front through AddFirst, so
    /// the passive stays active until that entry is processed.
    /// </summary>
    public void Remove(Stage.IPassive passive) {
        Logger.Log("Remove");
        this.AddFirst(new PassiveRemover(passive));
    }
}
