/*
 * Decides from the current level which level-gated functions are shown and opened, merges function
 * lists by id, and keeps per user the ids already shown or opened in PlayerPrefs as
 * comma-separated text. The Init methods record from _funcList, so calling them before a list is
 * set saves an empty record and later updates treat every reached function as new. On a user's
 * first run Init records what is already reached without queuing notices; later UpdateNewOpenFunc
 * and OpenNewFunc queue only newly opened functions with isShowOpenNotice. Queued functions are
 * shown one popup at a time, and closing one shows the next.
 */
using System.Collections.Generic;
using UnityEngine;

/// <summary>
/// 功能开启：功能列表（RES_UserStageLobbyInfo_v244.functionList）按当前关卡判断功能是否显示、是否开启，
/// 记录已经显示/开启过的功能（按用户存 PlayerPrefs），新开启的功能依次弹出 FuncOpenPopup。
/// </summary>
public class FuncOpenHelper
{
    /// <summary>
    /// Each prefix is joined with the user number, so user 123 stores its shown ids under
    /// "FuncShown_123".
    /// </summary>
    private const string SHOWN_KEY = "FuncShown_";
    private const string OPENED_KEY = "FuncOpened_";

    private static FuncOpenHelper _instance = null;

    private List<FunctionBean> _funcList = new List<FunctionBean>();
    private List<int> _shownFuncs = new List<int>();
    private List<int> _openedFuncs = new List<int>();
    /// <summary>
    /// Opened functions still waiting for their popup, oldest first; ShowFuncOpenPopup shows index
    /// 0.
    /// </summary>
    private List<FunctionBean> _newFuncs = new List<FunctionBean>();

    public static FuncOpenHelper instance
    {
        get
        {
            // Created on first use; ClearData only empties the lists and keeps the instance.
            if (_instance == null)
                _instance = new FuncOpenHelper();
            return _instance;
        }
    }

    private int curLevel
    {
        get { return LPCommon.instance.curLevel; }
    }

    public void ClearData()
    {
        _funcList.Clear();
        _shownFuncs.Clear();
        _openedFuncs.Clear();
        _newFuncs.Clear();
    }

    public void SetAdditionalFuncList(List<FunctionBean> functionList)
    {
        if (functionList == null)
            return;

        foreach (FunctionBean func in functionList)
        {
            // A function with a known id replaces the old entry in place, so later lists override
            // values while keeping their first position.
            int index = _funcList.FindIndex(f => f.id == func.id);
            if (index >= 0)
                _funcList[index] = func;
            else
                _funcList.Add(func);
        }
    }

    public FunctionBean GetFunc(FunctionType type)
    {
        return GetFunc((int)type);
    }

    private FunctionBean GetFunc(int id)
    {
        return _funcList.Find(f => f.id == id);
    }

    public bool IsFuncShown(FunctionType type)
    {
        FunctionBean func = GetFunc(type);
        // Example: with showLevel 5 the function shows from level 5 on; an unknown type gives
        // false.
        return func != null && curLevel >= func.showLevel;
    }

    public bool IsFuncOpened(FunctionType type)
    {
        FunctionBean func = GetFunc(type);
        return func != null && curLevel >= func.openLevel;
    }

    /// <summary>
    /// 第一次（该用户没有记录）时把当前已显示的功能记下来，返回 true；已有记录时载入记录，返回 false。
    /// </summary>
    public bool InitShownFunc()
    {
        return InitRecord(SHOWN_KEY, _shownFuncs, f => curLevel >= f.showLevel);
    }

    public void UpdateShownFunc()
    {
        foreach (FunctionBean func in _funcList)
        {
            // Shown ids only accumulate; one stays recorded even if curLevel later falls below its
            // showLevel.
            if (curLevel >= func.showLevel && !_shownFuncs.Contains(func.id))
                _shownFuncs.Add(func.id);
        }
        SaveRecord(SHOWN_KEY, _shownFuncs);
    }

    /// <summary>
    /// 第一次（该用户没有记录）时把当前已开启的功能记下来，返回 true；已有记录时载入记录，返回 false。
    /// </summary>
    public bool InitOpenedFunc()
    {
        return InitRecord(OPENED_KEY, _openedFuncs, f => curLevel >= f.openLevel);
    }

    public void UpdateNewOpenFunc()
    {
        foreach (FunctionBean func in _funcList)
        {
            // AddOpenedFunc skips ids already recorded, so only functions reached since the last
            // save become new notices.
            if (curLevel >= func.openLevel)
                AddOpenedFunc(func);
        }
        SaveRecord(OPENED_KEY, _openedFuncs);
    }

    public void OpenNewFunc(int funcID)
    {
        FunctionBean func = GetFunc(funcID);
        // An unknown id is ignored and nothing is saved.
        if (func == null)
            return;

        AddOpenedFunc(func);
        SaveRecord(OPENED_KEY, _openedFuncs);
    }

    public bool HasNewFunc()
    {
        return _newFuncs.Count > 0;
    }

    public void ShowFuncOpenPopup()
    {
        if (!HasNewFunc())
            return;

        // Each call shows a single popup; the rest wait until OnFuncOpenPopupClosed removes the
        // one shown.
        FuncOpenPopup popup = PopupManager.instance.ShowPopup<FuncOpenPopup>(null);
        popup.SetFunc(_newFuncs[0]);
    }

    public void OnFuncOpenPopupClosed(FunctionBean func)
    {
        // Removing before showing again walks the queue one function per popup.
        _newFuncs.Remove(func);

        if (HasNewFunc())
            ShowFuncOpenPopup();
    }

    public void OnFirstChargeRewardPopupClosed()
    {
        // Nothing is removed here, so notices held back while that popup was open resume in order.
        if (HasNewFunc())
            ShowFuncOpenPopup();
    }

    private void AddOpenedFunc(FunctionBean func)
    {
        if (_openedFuncs.Contains(func.id))
            return;

        _openedFuncs.Add(func.id);
        if (func.isShowOpenNotice && !_newFuncs.Contains(func))
            _newFuncs.Add(func);
    }

    private bool InitRecord(string key, List<int> record, System.Predicate<FunctionBean> reached)
    {
        string prefKey = key + LPCommon.instance.user._number;
        // The record is cleared first so a second Init does not duplicate ids.
        record.Clear();

        if (!PlayerPrefs.HasKey(prefKey))
        {
            foreach (FunctionBean func in _funcList)
            {
                if (reached(func))
                    record.Add(func.id);
            }
            SaveRecord(key, record);
            return true;
        }

        // Pieces that do not parse are skipped, so an empty saved record loads as an empty list.
        foreach (string id in PlayerPrefs.GetString(prefKey).Split(','))
        {
            int value;
            if (int.TryParse(id, out value))
                record.Add(value);
        }
        return false;
    }

    private void SaveRecord(string key, List<int> record)
    {
        // Example: ids 1, 3 and 8 are stored as "1,3,8"; PlayerPrefs.Save writes them at once.
        PlayerPrefs.SetString(key + LPCommon.instance.user._number, string.Join(",", record.ConvertAll(id => id.ToString()).ToArray()));
        PlayerPrefs.Save();
    }
}
