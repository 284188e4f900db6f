/*
 * Popup that shows the localized park description in its label.
 */
using UnityEngine;

public class BeerParkDescPopup : LPCommonPopup
{
    public UILabel label;

    private void Start(){
        label.text = Localization.Get("lb_beerpark_desc");
    }
}
