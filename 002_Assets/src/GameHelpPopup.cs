/*
 * Help popup that shows one illustration for the current mission. InitPop picks it by mission
 * type, and closing or finishing the opening advances the tutorial step.
 */
using UnityEngine;

public class GameHelpPopup : LPCommonPopup
{
    public GameObject[] _missionItem;

    public void ClosePanel()
    {
        OnClosePopupButtonClicked ();
        TutorialManager.instance.NextStep(TutorialManager.TutorialStep.Outside_3);
    }
    
    void OnOpenComplete ()
    {
        TutorialManager.instance.NextStep(TutorialManager.TutorialStep.Outside_3);
    }

    public void InitPop()
    {
        // Every item is hidden first so that at most one stays visible.
        for (int tx = 0; tx < _missionItem.Length; tx++)
        {
            _missionItem[tx].SetActive(false);
        }
        
        // With a mission list, the mission type picks the item, and unmatched types fall back to
        // index 1. The indexes used require at least 11 items.
        if (LPCommon.instance._misList != null)
        {
            if (LPCommon.instance._misType == MissionType.ThiefClear)
                _missionItem[4].SetActive(true);
            else if (LPCommon.instance._misType == MissionType.CakeMove)
                _missionItem[3].SetActive(true);
            else if (LPCommon.instance._misType == MissionType.EggClear)
                _missionItem[5].SetActive(true);
            else if (LPCommon.instance._misType == MissionType.BossClear)
            {
                // Only the first list entry's category is read. An empty list keeps Sally, and
                // Sally or any boss other than the three checked shows no item.
                var bossTy = BossCategory.Sally;
                foreach (var item in LPCommon.instance._misList)
                {
                    bossTy = (BossCategory)item.category;
                    break;
                }
                
                if (bossTy == BossCategory.Star)
                    _missionItem[7].SetActive(true);
                else if (bossTy == BossCategory.Ninja)
                    _missionItem[8].SetActive(true);
                else if (bossTy == BossCategory.Roboot)
                    _missionItem[9].SetActive(true);
            }
            else if (LPCommon.instance._misType == MissionType.HyperClear)
                _missionItem[6].SetActive(true);
            else if (LPCommon.instance._misType == MissionType.Collect)
                _missionItem[10].SetActive(true);
            else
                _missionItem[1].SetActive(true);
        }
        else if (LPCommon.instance._misType == MissionType.Normal)
        {
            // Without a mission list, only Normal and JellyClear show an item; other types leave
            // everything hidden.
            _missionItem[0].SetActive(true);
        }
        else if (LPCommon.instance._misType == MissionType.JellyClear)
        {
            _missionItem[2].SetActive(true);
        }
    }
}
