/*
 * Sets the help popup's label to the localized everyday-help text once, when the popup starts.
 */
using UnityEngine;

public class EveryDayLevelHelpPopup : LPCommonPopup
{
    public UILabel labelContent;   
    
    private void Start()
    {
        this.labelContent.text = Localization.Get("lb_everyday_help");
    }

    void Update()
    {

    }
}
