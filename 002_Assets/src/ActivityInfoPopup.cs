/*
 * Shows one activity's detail text in a popup and, depending on the activity's goto type, offers a
 * button that either moves the lobby to a stage or opens a web address. SetInfo stores the
 * activity in _data, and onGotoButtonClicked reads that same _data, so SetInfo must run before the
 * button can be clicked.
 */
using UnityEngine;

public class ActivityInfoPopup : LPCommonPopup
{
    public UILabel _ActivityInfoLabel;
    public UIButton _GotoButton;
    private ActivityInfo _data;
    private void OnDestory()
    {

    }

    public void SetInfo(ActivityInfo msg)
    {
        _data = msg;
        _ActivityInfoLabel.text = _data.getDetailContent();
        // Types 1 and 2 show the goto button; type 0 and any other value hide it.
        if(_data.getGotoType() == 0)
        {
            _GotoButton.gameObject.SetActive(false);
        }
        else if(_data.getGotoType() == 2)
        {
            _GotoButton.gameObject.SetActive(true);
        }
        else if (_data.getGotoType() == 1)
        {
            _GotoButton.gameObject.SetActive(true);
        }
        else
        {
            _GotoButton.gameObject.SetActive(false);
        }
    }
    public void SetOneByOneInfo(RES_V236_ActivityInfo msg)
    {

    }

    public void onGotoButtonClicked()
    {
        if(_data.getGotoType() == 2)
        {
            // For type 2 the argument string is a stage number, and int.Parse throws if it is not
            // a plain integer.
            int stage = int.Parse(_data.getGotoTypeArgs());
            int index = HorizontalStageController.instance.GetStageIndex(stage);
            HorizontalStageData stageData = HorizontalStageController.instance.GetStageData(index);
            // A stage whose start level is above the player's current level only shows the locked
            // message and leaves every popup open.
            if (LPCommon.instance.curLevel < stageData.startLevel)
            {
                LPCommonShowItems.instance.SetInfo(Localization.Get("lb_stage_locked"));
                return;
            }
            HorizontalStageController.instance.GoToPosition(index, stage, int.MaxValue);
            // After the lobby moves, this popup and the activity list popup are both hidden.
            PopupManager.instance.HidePopup(this);
            PopupManager.instance.HidePopup<ActivityPopup>();
        }
        else if (_data.getGotoType() == 1)
        {
            // For type 1 the argument string is handed to the platform as a URL to open.
            Application.OpenURL(_data.getGotoTypeArgs());
        }
    }
}
