using UnityEngine;

public class PageViewTips : LPUIListItem
{
    public UISprite _selected;
    public UISprite _Unselected;
    /// <summary>
    /// 是否选中
    /// </summary>
    /// <param name="val">If set to <c>true</c> value.</param>
    public void setState(bool val)
    {
        // Only the selected sprite is toggled. _Unselected keeps whatever state it already has.
        _selected.gameObject.SetActive(val);
    }
}
