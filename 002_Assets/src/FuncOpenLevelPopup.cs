using UnityEngine;

/// <summary>
/// Shown when a function icon is touched before the function is opened: its name and the level that opens it.
/// </summary>
public class FuncOpenLevelPopup : LPCommonPopup
{
    [SerializeField]
    private UILabel _title;
    [SerializeField]
    private UILabel _desc;

    public void InitPopup(FunctionBean func, System.Action closed = null)
    {
        // The key comes from the id, e.g. id 3 gives "lb_func_3_open_title"; openLevel is the
        // format argument of lb_func_open_level.
        _title.text = Localization.Get("lb_func_" + func.id + "_open_title");
        _desc.text = string.Format(Localization.Get("lb_func_open_level"), func.openLevel);
        SetDelegate(closed);
    }
}
