/*
 * Requests the wheel's notice text using the period and wheel id held by TurntableActivityPopup.
 * UpdataIntroduced then shows the returned content in a scrolling label.
 */
using UnityEngine;

public class TurntableIntroducedPopup : LPCommonPopup
{
    public UILabel _label;
    public UIScrollView _sv;

    void Start()
    {

    }

    public void InitData()
    {
        REQ_GetTurnTableNotice req = new REQ_GetTurnTableNotice();
        req.nUserNo = LPCommon.instance.user._number;
        TurntableActivityPopup popup = PopupManager.instance.GetPopup<TurntableActivityPopup>();
        req.period = popup._period;
        req.turnTableId = popup._turnTableId;
        NetworkController.instance.HttpAsyncCall(req, true, false);
    }
    public void UpdataIntroduced(RES_GetTurnTableNotice msg)
    {
        // The label is emptied and the scroll view reset before the new content is set, so the
        // reset happens before the new text is laid out.
        _label.text = string.Empty;
        _sv.ResetPosition();
        _label.text = msg.content;
    }
    public override void OnDestroy()
    {
        base.OnDestroy();
        _label = null;
        _sv = null;
    }
}
