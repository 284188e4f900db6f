/*
 * Passes the label's text to a static helper, which logs it and shows the localized copy-success
 * notice.
 */
using UnityEngine;

public class CopyLabelController : LPCommonPopup
{

    public UILabel label;


    private void Start()
    {

    }

    private void Update()
    {

    }

    public void CopyMothed()
    {
        string TEXT = label.text;
        CopyTextMothed(TEXT);
    }

    public static void CopyTextMothed(string text)
    {
        Logger.Log("copy text :" + text);
        LPCommonShowItems.instance.SetInfo(Localization.Get("lb_copy_successful"));
    }
}
