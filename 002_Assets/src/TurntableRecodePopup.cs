/*
 * Hosts the prize record panel. InitData initialises the panel, registers Clear through
 * SetDelegate and requests the first page. SetRecodeInfo writes the period into the title and
 * hands each page response to the panel.
 */
using UnityEngine;

public class TurntableRecodePopup : LPCommonPopup
{

    public UILabel _label;
    public TurntableRecodePanel pecodePanel;
    public void InitData()
    {
        pecodePanel.Init(panel);
        SetDelegate(Clear,false);
        pecodePanel.ReqData();

    }
    public void SetRecodeInfo(RES_GetTurnTableMaterialRewardRecords msg)
    {
        Logger.Log("msg "+msg.turnTableId);
        // The label's current text is used as the format string, with the period filling its
        // placeholder.
        _label.text = string.Format(_label.text, msg.period);
        pecodePanel.SetPanelData(msg);
    }

    public void Clear()
    {
        pecodePanel.Clear();
    }

    public override void OnDestroy()
    {
        base.OnDestroy();
		// On destroy, the panel's paging counters and record list are reset before the reference
		// is dropped.
		pecodePanel.ClearCurrentStage ();
        pecodePanel = null;
        _label = null;
    }
}
