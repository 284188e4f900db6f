/*
 * Fills four help labels from localization keys ending in 0 to 3, then stacks labels 1 to 3 under
 * the label before each. For example, a label at y 0 with height 30 puts the next one at y -40.
 */
using System.Collections.Generic;
using UnityEngine;

public class InviteFriendInfoPopup : LPCommonPopup
{

    public List<UILabel> _infoList;

    void Start()
    {
    }
    void Update()
    {
    }
    public void setInfo()
    {
        for (int i = 0; i < 4; i++)
        {
            _infoList[i].text = Localization.Get("lb_invite_helpInfo_" + i);
        }
        for (int i = 1; i < 4; ++i)
        {
            _infoList[i].transform.localPosition = _infoList[i - 1].transform.localPosition - new Vector3(0, _infoList[i - 1].height + 10);
        }
    }
}
