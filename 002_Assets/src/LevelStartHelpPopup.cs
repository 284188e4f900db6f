/*
 * Fills the help popup's title and three content labels with localized text, looked up by fixed
 * keys, when the component starts.
 */
using UnityEngine;

public class LevelStartHelpPopup : LPCommonPopup
{

    public UILabel labeltitle;
    public UILabel labelContent1;
    public UILabel labelContent2;
    public UILabel labelContent3;


    /// <summary>
    /// Unity runs this once before the first frame, so the text is fetched only then; each label
    /// field must be assigned.
    /// </summary>
    void Start()
    {
        labeltitle.text = Localization.Get("lb_starthelp_title");
        labelContent1.text = Localization.Get("lb_starthelp_content_1");
        labelContent2.text = Localization.Get("lb_starthelp_content_2");
        labelContent3.text = Localization.Get("lb_starthelp_content_3");
    }

}
