/*
 * Implements a mission whose objectives count special combinations, each objective holding a
 * HyperCategory and a remaining count. Incoming hyper categories are first collapsed by
 * GetCategory into group representatives, so Achieve, UpdateCount and UpdateCountForDisplay all
 * compare objectives against the grouped value. Scoreboard calls UpdateCount when a capture
 * happens and UpdateCountForDisplay when the flying animation lands, so count and countForDisplay
 * fall separately and can briefly differ. Read must run before the others, since it builds
 * _objectives from level data and pushes the grade thresholds to the UI.
 */
using System.Collections;
using System.Collections.Generic;
using UnityEngine;

public class HyperClear : Mission
{
    private void Start()
    {

    }

    /// <summary>
    /// Collapses specific shapes into the group an objective is counted under. Four and its four
    /// variants map to Four, and L, T and X map to T. CombFL, CombFT and CombFX map to CombFT.
    /// CombLL, LT, LX, TT, TX and XX map to CombLX, and CombLI, TI and XI map to CombLI. I, CombFF,
    /// CombFI and CombII map to themselves, and anything else, including Normal, yields Normal.
    /// Only these representatives can come out, so an objective configured as L or CombTT can never
    /// match.
    /// </summary>
    public static HyperCategory GetCategory(HyperCategory category)
    {
        HyperCategory category2 = HyperCategory.Normal;
        switch (category)
        {
            case HyperCategory.Four:
                category2 = HyperCategory.Four;
                break;
            case HyperCategory.FourAsc:
                category2 = HyperCategory.Four;
                break;
            case HyperCategory.FourDsc:
                category2 = HyperCategory.Four;
                break;
            case HyperCategory.FourVrt:
                category2 = HyperCategory.Four;
                break;
            case HyperCategory.FourDia:
                category2 = HyperCategory.Four;
                break;
            case HyperCategory.L:
                category2 = HyperCategory.T;
                break;
            case HyperCategory.T:
                category2 = HyperCategory.T;
                break;
            case HyperCategory.X:
                category2 = HyperCategory.T;
                break;
            case HyperCategory.I:
                category2 = HyperCategory.I;
                break;
            case HyperCategory.CombFF:
                category2 = HyperCategory.CombFF;
                break;
            case HyperCategory.CombFL:
                category2 = HyperCategory.CombFT;
                break;
            case HyperCategory.CombFT:
                category2 = HyperCategory.CombFT;
                break;
            case HyperCategory.CombFX:
                category2 = HyperCategory.CombFT;
                break;
            case HyperCategory.CombFI:
                category2 = HyperCategory.CombFI;
                break;
            case HyperCategory.CombLL:
                category2 = HyperCategory.CombLX;
                break;
            case HyperCategory.CombLT:
                category2 = HyperCategory.CombLX;
                break;
            case HyperCategory.CombLX:
                category2 = HyperCategory.CombLX;
                break;
            case HyperCategory.CombLI:
                category2 = HyperCategory.CombLI;
                break;
            case HyperCategory.CombTT:
                category2 = HyperCategory.CombLX;
                break;
            case HyperCategory.CombTX:
                category2 = HyperCategory.CombLX;
                break;
            case HyperCategory.CombTI:
                category2 = HyperCategory.CombLI;
                break;
            case HyperCategory.CombXX:
                category2 = HyperCategory.CombLX;
                break;
            case HyperCategory.CombXI:
                category2 = HyperCategory.CombLI;
                break;
            case HyperCategory.CombII:
                category2 = HyperCategory.CombII;
                break;
            default:
                break;
        }
        return category2;
    }

    /// <summary>
    /// Reports whether any objective counts the grouped category, and count is not used. With no
    /// objectives it logs and answers false.
    /// </summary>
    public override bool Achieve(int category, int count)
    {
        if (_objectives == null)
        {
            Logger.LogError("Objective is null, please check HyperClear mission setting.");
            return false;
        }
        int count2 = _objectives.Count;
        for (int i = 0; i < count2; i++)
        {
            Objective objective = _objectives[i];
            if (objective.category == (int)GetCategory((HyperCategory)category))
            {
                return true;
            }
        }
        return false;
    }

    /// <summary>
    /// Lowers every matching objective by exactly one per call, whatever count is. Points follow
    /// real progress: an objective at 2 goes to 1 and records 100 points, while one already at 0
    /// drops to -1, is reset to 0 and records nothing. _objectives must already be set by Read.
    /// </summary>
    public override void UpdateCount(int category, int count)
    {
        int count2 = _objectives.Count;
        for (int i = 0; i < count2; i++)
        {
            Objective objective = _objectives[i];
            if (objective.category == (int)GetCategory((HyperCategory)category))
            {
                objective.count--;
                if (objective.count < 0)
                {
                    objective.count = 0;
                }
                else
                {
                    _scoreboard.Record(100);
                }
            }
        }
    }

    /// <summary>
    /// Mirrors UpdateCount on the display counter; the mission block UI refreshes only when the
    /// displayed value actually fell.
    /// </summary>
    public override void UpdateCountForDisplay(int category, int count)
    {
        int count2 = _objectives.Count;
        for (int i = 0; i < count2; i++)
        {
            Objective objective = _objectives[i];
            if (objective.category == (int)GetCategory((HyperCategory)category))
            {
                objective.countForDisplay--;
                if (objective.countForDisplay < 0)
                {
                    objective.countForDisplay = 0;
                }
                else
                {
                    UpdateUI();
                }
            }
        }
    }

    /// <summary>
    /// The stage counts as cleared once no objective has anything left, and control is not
    /// consulted. A missing objective list is logged and treated as cleared.
    /// </summary>
    public override bool IsAchieved(StageControl control)
    {
        if (_objectives == null)
        {
            Logger.LogError("Objective is null, please check HyperClear mission setting.");
            return true;
        }
        foreach (Objective objective in _objectives)
        {
            if (objective.count > 0)
            {
                return false;
            }
        }
        return true;
    }

    public override void SetUI()
    {
        _gameUI.SetGrade(_scoreboard.gradePointOne, _scoreboard.gradePointTwo, _scoreboard.gradePointThree);
        _gameUI.SetMissionType(MissionType.HyperClear);
    }

    public override void ShowMissionInfo(System.Action next)
    {
        if (GameUIControl.instance)
        {
            GameUIControl.instance.ShowMissionPopup(MissionType.HyperClear, _objectives, next);
        }
    }

    public override void ShowContinuePopup(RES_V130_GetGameGoodsListByItemType msg)
    {
        if (GameUIControl.instance)
        {
            GameUIControl.instance.ShowContinuePopup(MissionType.HyperClear, _objectives, msg);
        }
    }

    public override void UpdateUI()
    {
        _gameUI.SetMissionBlock(MissionType.HyperClear, _objectives);
    }

    /// <summary>
    /// Rebuilds the objectives from level data: a List&lt;object&gt; of dictionaries, each holding
    /// a "threshold" boxed as long and a "category" string naming a HyperCategory. Any other
    /// collection is logged and leaves the old objectives in place. Both counters start at the
    /// threshold, so {threshold: 5, category: "Four"} gives count 5 and countForDisplay 5.
    /// </summary>
    public override void Read(ICollection collection)
    {
        List<object> list = collection as List<object>;
        if (list == null)
        {
            Logger.LogError("Objective is null, please check HyperClear mission setting.");
            return;
        }
        if (_objectives != null)
        {
            _objectives.Clear();
            _objectives = null;
        }
        _objectives = new List<Objective>();
        foreach (object obj in list)
        {
            Dictionary<string, object> dictionary = (Dictionary<string, object>)obj;
            Objective objective = new Objective();
            // The value must be unboxed as long first; a threshold boxed as int would throw here.
            objective.count = (int)((long)dictionary["threshold"]);
            objective.countForDisplay = objective.count;
            objective.category = (int)((HyperCategory)EnumHelper.Parse(typeof(HyperCategory), (string)dictionary["category"]));
            _objectives.Add(objective);
        }
        // Pushes the grade thresholds and mission type to the UI now that objectives exist.
        SetUI();
    }

    /// <summary>
    /// Stores each objective's current count as "threshold" and its category as a HyperCategory
    /// value. Returns null when there are no objectives.
    /// </summary>
    public override object Write()
    {
        List<object> list = new List<object>();
        if (_objectives == null)
        {
            Logger.LogError("Objective is null, please check HyperClear mission setting.");
            return null;
        }
        foreach (Objective objective in _objectives)
        {
            Dictionary<string, object> dictionary = new Dictionary<string, object>();
            dictionary["threshold"] = objective.count;
            dictionary["category"] = (HyperCategory)objective.category;
            list.Add(dictionary);
        }
        return list;
    }
}
