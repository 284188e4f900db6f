/*
 * Base for item-use popups: they are non-modal, and ignoreEscape is set before base Awake runs.
 */
using UnityEngine;

public class UsingItemPopup : LPCommonPopup
{
    public override bool GetIsModal()
    {
        return false;
    }

    public override void Awake()
    {
        ignoreEscape = true;
        base.Awake();
    }
}
