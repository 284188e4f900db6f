/*
 * Implements a mission that is cleared when the static BaseHold.jellyCount reaches zero, so it
 * keeps no objectives and Read, Write and UpdateCount carry no data. UpdateUI copies jellyCount
 * into mCount, and each UpdateCountForDisplay call then counts that copy down by one on screen,
 * stopping at zero.
 */
using System.Collections;
using System.Collections.Generic;
using UnityEngine;

public class JellyClear : Mission
{
    /// <summary>
    /// Displayed remaining count, set from jellyCount by UpdateUI.
    /// </summary>
    int mCount = 0;
    private void Start()
    {
    }

    public override bool Achieve(int category, int count)
    {
        return true;
    }

    public override void UpdateCount(int category, int count)
    {
    }
    public override void UpdateCountForDisplay(int category, int count)
    {
        if(mCount > 0)
        {
            mCount--;
            _gameUI.SetMissionChoco(mCount);
        }
    }
    /// <summary>
    /// Progress lives entirely in BaseHold.jellyCount; control is not consulted.
    /// </summary>
    public override bool IsAchieved(StageControl control)
    {
        if(BaseHold.jellyCount > 0)
        {
            return false;
        }
        return true;
    }

    public override void SetUI()
    {
        _gameUI.SetGrade(_scoreboard.gradePointOne, _scoreboard.gradePointTwo, _scoreboard.gradePointThree);
        _gameUI.SetMissionType(MissionType.JellyClear);
    }

    public override void ShowMissionInfo(System.Action next)
    {
        if (GameUIControl.instance)
        {
            GameUIControl.instance.ShowMissionPopup(MissionType.JellyClear, null, next);
        }
    }

    public override void ShowContinuePopup(RES_V130_GetGameGoodsListByItemType msg)
    {
        if (GameUIControl.instance)
        {
            GameUIControl.instance.ShowContinuePopup(MissionType.JellyClear, null, msg);
        }
    }

    public override void UpdateUI()
    {
        mCount = BaseHold.jellyCount;
        _gameUI.SetMissionChoco(BaseHold.jellyCount);
    }

    public override void Read(ICollection collection)
    {
        Logger.Log("Read = " + BaseHold.jellyCount);
        SetUI();
    }

    public override object Write()
    {
        // Nothing is serialised, so WriteMission stores null under this mission's name.
        return null;
    }
}
