/*
 * Announces a newly unlocked function. SetFunc fills the title and description from localization
 * keys built from the function id and loads its downloaded image. Close unloads that image and
 * closes, and the close callback registered in Awake notifies FuncOpenHelper. SetFunc must run
 * before Close, since both read _func.
 */
using UnityEngine;

public class FuncOpenPopup : LPCommonPopup
{
    [SerializeField]
    private UILabel _title;
    [SerializeField]
    private UITexture _img;
    [SerializeField]
    private UILabel _desc;
    
    private FunctionBean _func;
    
    public override void Awake ()
    {
        base.Awake ();
        _closed = OnClosed;
    }
    
    public void SetFunc (FunctionBean func)
    {
        _func = func;
        
        // With id 3, the keys are "lb_func_3_open_title" and "lb_func_3_open_desc".
        _title.text = Localization.Get ("lb_func_" + _func.id + "_open_title");
        _desc.text = Localization.Get ("lb_func_" + _func.id + "_open_desc");
        _img.mainTexture = LPDownload.instance.Load (LPDownload.eResourceType.FUNC_OPEN_IMG, _func.id.ToString ()) as Texture2D;
    }
    
    public void Close ()
    {
        LPDownload.instance.Unload (LPDownload.eResourceType.FUNC_OPEN_IMG, _func.id.ToString ());
        OnClosePopupButtonClicked ();
    }
    
    private void OnClosed ()
    {
        FuncOpenHelper.instance.OnFuncOpenPopupClosed (_func);
    }
}
