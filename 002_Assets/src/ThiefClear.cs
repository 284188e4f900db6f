/*
 * Implements a mission with ThiefCategory objectives, each carrying a remaining count that must
 * reach zero. Unlike HyperClear, it matches categories directly and works on one counter.
 * UpdateCount lowers count and refreshes the thief UI straight away, while countForDisplay is only
 * set by Read. Read must run first, since it builds _objectives and shows the grade thresholds.
 */
using System.Collections;
using System.Collections.Generic;
using UnityEngine;

public class ThiefClear : Mission
{
    /// <summary>
    /// Uses an exact category match and ignores count. A missing list is logged and answers false.
    /// </summary>
    public override bool Achieve(int category, int count)
    {
        if (_objectives == null)
        {
            Logger.LogError("Objective is null, please check ThiefClear mission setting.");
            return false;
        }
        int count2 = _objectives.Count;
        for (int i = 0; i < count2; i++)
        {
            Objective objective =  _objectives[i];
            if (objective.category == category)
            {
                return true;
            }
        }
        return false;
    }

    /// <summary>
    /// Subtracts count, or 1 when count is zero or negative, from every matching objective and
    /// clamps at zero, so 3 remaining minus 5 gives 0, not -2. The UI refreshes after each matching
    /// objective, and _objectives must already exist.
    /// </summary>
    public override void UpdateCount(int category, int count)
    {
        int count2 = _objectives.Count;
        for (int i = 0; i < count2; i++)
        {
            Objective objective = _objectives[i];
            if (objective.category == category)
            {
                objective.count -= ((count > 0) ? count : 1);
                if (objective.count < 0)
                {
                    objective.count = 0;
                }
                UpdateUI();
            }
        }
    }

    /// <summary>
    /// The stage counts as cleared once no objective has anything left. A missing list is logged
    /// and treated as cleared.
    /// </summary>
    public override bool IsAchieved(StageControl control)
    {
        if (_objectives == null)
        {
            Logger.LogError("Objective is null, please check ThiefClear mission setting.");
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
        _gameUI.SetMissionType(MissionType.ThiefClear);
    }

    public override void ShowMissionInfo(System.Action next)
    {
        if (GameUIControl.instance)
        {
            GameUIControl.instance.ShowMissionPopup(MissionType.ThiefClear, _objectives, next);
        }
    }

    public override void ShowContinuePopup(RES_V130_GetGameGoodsListByItemType msg)
    {
        if (GameUIControl.instance)
        {
            GameUIControl.instance.ShowContinuePopup(MissionType.ThiefClear, _objectives, msg);
        }
    }

    /// <summary>
    /// A mission without level data only logs here instead of passing null to the thief UI.
    /// </summary>
    public override void UpdateUI()
    {
        if (_objectives == null)
        {
            Logger.LogError("Objective is null, please check ThiefClear mission setting.");
            return;
        }
        _gameUI.SetMissionThief(_objectives);
    }

    /// <summary>
    /// Expects a List&lt;object&gt; of dictionaries, each with a long "threshold" and a "category"
    /// string naming a ThiefCategory. Any other collection is logged and the old objectives remain.
    /// initCount, count and countForDisplay all start at the threshold, so a threshold of 4 sets
    /// all three to 4.
    /// </summary>
    public override void Read(ICollection collection)
    {
        List<object> list = collection as List<object>;
        if (list == null)
        {
            Logger.LogError("Objective is null, please check ThiefClear mission setting.");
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
            objective.initCount = (int)((long)dictionary["threshold"]);
            objective.count = objective.initCount;
            objective.countForDisplay = objective.count;
            objective.category = (int)((ThiefCategory)EnumHelper.Parse(typeof(ThiefCategory), (string)dictionary["category"]));
            _objectives.Add(objective);
        }
        SetUI();
    }

    /// <summary>
    /// Writes each objective's current count as its threshold and its category as a ThiefCategory
    /// value, or returns null when there are no objectives.
    /// </summary>
    public override object Write()
    {
        List<object> list = new List<object>();
        if (_objectives == null)
        {
            Logger.LogError("Objective is null, please check ThiefClear mission setting.");
            return null;
        }
        foreach (Objective objective in _objectives)
        {
            Dictionary<string, object> dictionary = new Dictionary<string, object>();
            dictionary["threshold"] = objective.count;
            dictionary["category"] = (ThiefCategory)objective.category;
            list.Add(dictionary);
        }
        return list;
    }
}
