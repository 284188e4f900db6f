/*
 * Shows and hides a popup panel, stacking it above the popup currently on top by raising its NGUI
 * panel depth and its numeric sorting layer name, then playing one entry effect: a side slide, a
 * slide down, a scale, NGUI tweeners or a legacy Animation. Showing registers the popup with
 * PopupManager. Hiding unregisters it, reparents it under PopupManager.instance.popupTrs and
 * deactivates it after the exit effect. The close delegate collected through SetDelegate runs once
 * when hiding finishes, and the close flag blocks repeated hides until the next ShowPopup resets
 * it. While a show effect plays, ignoreEscape reports true.
 */
using System;
using System.Collections;
using System.Collections.Generic;
using UnityEngine;
using UnityEngine.SceneManagement;

[RequireComponent(typeof(LPRenderGroup))]
public class LPCommonPopup : LPDailyRefresh
{
    string _popupName;
    public GameObject _popup;
    public GameObject _ranking;
    public Animation _popupAni;

    public bool _slideSideEff = false;
    public bool _scaleEff = false;
    public bool _slideDownEff = false;
    public bool _doOnlyDelegate = false;

    /// <summary>
    /// Set true when hiding starts and cleared by ShowPopup; HidePopup, OnClosePopupButtonClicked
    /// and OnApplicationPause all check it, so a popup that is already closing ignores further
    /// close requests.
    /// </summary>
    protected bool close = false;                  // animation start flag
    protected bool needDayRefresh = false;

    [HideInInspector]
    public UIPanel panel;
    [HideInInspector]
    public float builtInShowEffectDelay = 0;

    protected Transform _popupTrans;
    protected System.Action _closed;                 // after popup hide, delegate action.
    LPRenderGroup _renerGroup;

    /// <summary>
    /// _ignoreEscape is set from outside. _ignoreEscapeAutoSet is raised by ShowPopup and
    /// ShowAction for the length of the show effect and delay, and is cleared just before completed
    /// runs.
    /// </summary>
    bool _ignoreEscape;
    bool _ignoreEscapeAutoSet;
    public bool ignoreEscape
    {
        get { return _ignoreEscape || _ignoreEscapeAutoSet ; }
        set { _ignoreEscape = value; }
    }

    /// <summary>
    /// Caches the required LPRenderGroup on first access, so it also works if read before Awake.
    /// </summary>
    public LPRenderGroup renderGroup
    {
        get
        {
            if (_renerGroup == null)
            {
                _renerGroup = gameObject.GetComponent<LPRenderGroup>();
            }
            return _renerGroup; 
        }
    }

    /// <summary>
    /// Longest delay plus duration among the UITweener components started by the last tween-based
    /// show, or -1 if none ran; hiding uses it both to choose reverse tweens and to know how long
    /// to wait.
    /// </summary>
    float _NGUIRunTS = -1;

    public virtual void Awake()
    {
        panel = gameObject.GetComponent<UIPanel>();

        _popupTrans = transform;
        // GetName returns the runtime type name, so each subclass is identified by its own class
        // name, e.g. "LoginEventPopup".
        _popupName = GetType().Name;
    }

    public virtual void OnDestroy()
    {
        _popup = null;
        panel = null;
        _ranking = null;
        panel = null;
        _popupTrans = null;
    }
        
    public virtual bool GetIsModal() { return true; }
    public virtual bool GetIsAlwaysOnTop() { return false; }
    public virtual string GetName() { return _popupName; }

    /// <summary>
    /// Adds closed to the multicast delegate instead of replacing it, so several callers can each
    /// be notified; doOnlyDelegate is overwritten on every call, even when closed is null, and
    /// defaults to false.
    /// </summary>
    public void SetDelegate(System.Action closed, bool doOnlyDelegate = false)
    {
        if (closed != null)
        {
            if (_closed == null)
            {
                _closed = closed;
            }
            else
            {
                _closed = (_closed + closed);
            }
        }
        _doOnlyDelegate = doOnlyDelegate;
    }

    /// <summary>
    /// Invokes and then clears the delegate, so each registered action runs at most once per
    /// registration.
    /// </summary>
    public void DoDelegate()
    {
        if (_closed != null)
        {
            _closed();
            _closed = null;
        }
    }

    public void ClearDelegate()
    {
        _closed = null;
    }

    public void HidePopup()
    {
        HidePopup(false, false);
    }

    /// <summary>
    /// Returns at once if the object is inactive or already closing, so repeated hide calls do
    /// nothing; the analytics event is sent only when hiding actually proceeds.
    /// </summary>
    public void HidePopup(bool ignoreDelegate, bool ignoreAnim)
    {
        if (gameObject == null || !gameObject.activeSelf || close) return;
        
        NewbieDotController.Send("popup", "hide", GetName(), "");
        if (ignoreAnim)
        {
            HidePopupNoAnim(ignoreDelegate);
        }
        else
        {
            HidePopup(ignoreDelegate);
        }
    }

    /// <summary>
    /// With _doOnlyDelegate set and delegates allowed, only the delegate runs: the popup stays
    /// visible, registered and not marked closed.
    /// </summary>
    void HidePopupNoAnim(bool ignoreDelegate)
    {
        if (!ignoreDelegate && _doOnlyDelegate)
        {
            DoDelegate();
            return;
        }

        // Unregisters and reparents before deactivating, so PopupManager's top lookup no longer
        // sees this popup.
        PopupManager.instance.RemoveEnablePopup(this);
        _popupTrans.parent = PopupManager.instance.popupTrs;

        StopDailyRefresh();

        if(gameObject)
        {
            gameObject.SetActive(false);
        }
        close = true;

        if (!ignoreDelegate)
        {
            DoDelegate();            // delegate
        }
    }

    /// <summary>
    /// Unlike the no-animation path, close is set before the _doOnlyDelegate check, so after a
    /// delegate-only hide further HidePopup calls are ignored until ShowPopup runs again.
    /// </summary>
    void HidePopup(bool ignoreDelegate)
    {
        StopDailyRefresh();

        close = true;

        if (!ignoreDelegate && _doOnlyDelegate)
        {
            DoDelegate();
            return;
        }

        if (_slideSideEff)
        {
            // Moves _popup to x = -800 over 0.4 s, then finishes in HideAction(bool), which runs
            // the delegate itself.
            AnimatePosition.Do(_popup, EZAnimation.ANIM_MODE.To, new Vector3(-800f, 0f, 0f), EZAnimation.GetInterpolator(EZAnimation.EASING_TYPE.CircEaseOut), 0.4f, 0f, null,
                (anim) =>
                {
                    StartCoroutine(HideAction(ignoreDelegate));
                }
            );
        }
        else if (_slideDownEff)
        {
            AnimatePosition.Do(_popup, EZAnimation.ANIM_MODE.To, new Vector3(0f, 1200f, 0f), EZAnimation.GetInterpolator(EZAnimation.EASING_TYPE.CircEaseOut), 0.4f, 0f, null,
                (anim) =>
                {
                    StartCoroutine(HideAction(ignoreDelegate));
                }
            );
        }
        else if (_scaleEff)
        {
            // Shrinks from the current scale to zero over 0.3 s.
            AnimateScale.Do(_popup, EZAnimation.ANIM_MODE.FromTo, _popup.transform.localScale, new Vector3(0f, 0f, 0f), EZAnimation.GetInterpolator(EZAnimation.EASING_TYPE.CircEaseOut), 0.3f, 0f, null,
                (anim2) =>
                {
                    StartCoroutine(HideAction(ignoreDelegate));
                }
            );
        }
        else
        {
            // A negative _NGUIRunTS means the last show did not use tweeners, so the legacy
            // Animation plays popup_disappear if it exists, or its default clip otherwise.
            if (_NGUIRunTS < 0)
            {
                if (_popupAni)
                {
                    AnimationClip hide = _popupAni.GetClip("popup_disappear");
                    if (hide)
                    {
                        _popupAni.Play(hide.name);
                    }
                    else
                    {
                        _popupAni.Play();
                    }
                }
            }
            else
            {
                // Tween-based shows are undone by playing each tweener backwards.
                UITweener[] tws = gameObject.GetComponents<UITweener>();
                if (tws.Length > 0)
                {
                    for (int i = 0; i < tws.Length; i++)
                    {
                        tws[i].PlayReverse();
                    }
                }
            }

            // This overload waits for the exit effect before tearing down; the delegate is wrapped
            // so ignoreDelegate is still honoured after the wait.
            StartCoroutine(HideAction(() => 
            {
                if (!ignoreDelegate)
                {
                    DoDelegate();            // delegate
                }
            }));
        }
    }

    /// <summary>
    /// Shared teardown for the EZAnimation exit effects: unregisters, reparents, parks the root at
    /// y = 1200 for one frame, then deactivates and runs the delegate unless ignored.
    /// </summary>
    protected IEnumerator HideAction(bool ignoreDelegate)
    {
        PopupManager.instance.RemoveEnablePopup(this);
        _popupTrans.parent = PopupManager.instance.popupTrs;
        if (gameObject)
        {
            gameObject.transform.localPosition = new Vector3(0f, 1200f, 0f);
        }
        // Waits one frame between moving the root out of view and deactivating it.
        yield return 0;
        if (gameObject)
        {
            gameObject.SetActive(false);
        }
        if (!ignoreDelegate)
        {
            DoDelegate();            // delegate
        }
    }

    /// <summary>
    /// Routes through PopupManager.instance.HidePopup instead of hiding directly, and plays the
    /// close sound only when not already closing.
    /// </summary>
    public virtual void OnClosePopupButtonClicked()
    {
        if (!close)
        {
            Speaker.instance.Play(SoundTags.LB_FX_COMMON_CLOSE);

            PopupManager.instance.HidePopup(this, false, false);
        }
    }

    /// <summary>
    /// Does nothing if the object is already active, so a second call cannot register the popup
    /// twice or restart its effect. completed runs after the show effect plus completedDelay
    /// seconds.
    /// </summary>
    public virtual void ShowPopup(System.Action completed = null, float completedDelay = 0f, 
        bool needDayRefresh = false, bool ignoreAnim = false)
    {
        if (gameObject.activeSelf == true)
        {
            return;
        }

        if (GetName() != "LPCommonDialog" && GetName() != "LPCommonShowItems")
        {
            NewbieDotController.Send("popup", "show", GetName(), "");
        }

        this.needDayRefresh = needDayRefresh;
        close = false;

        if (panel == null)
        {
            panel = gameObject.GetComponent<UIPanel>();
        }

        // Depth stacking, e.g. a top popup at depth 20 with sorting layer "1" gives this one depth
        // 30 and layer "2"; with no top popup it gets 10 and "0". The top popup's sorting layer
        // name must parse as an integer.
        LPCommonPopup top = PopupManager.instance.GetTop();

        if (top == null || !top.GetIsAlwaysOnTop())
        {
            if (top == null)
            {
                panel.depth = 10;
                renderGroup.SetSortingLayerName("0");
            }
            else
            {
                panel.depth = 10 + top.panel.depth;
                renderGroup.SetSortingLayerName((int.Parse(top.renderGroup.GetSortingLayerName()) + 1).ToString());
            }
        }
        else
        {
            // When the top popup must stay on top, this popup takes its depth and layer and the
            // top popup moves up, e.g. a top at 50/"3" gives this popup 50/"3" and the top 60/"4".
            panel.depth = top.panel.depth;
            renderGroup.SetSortingLayerName(top.renderGroup.GetSortingLayerName());

            top.panel.depth += 10;
            top.renderGroup.SetSortingLayerName((int.Parse(top.renderGroup.GetSortingLayerName()) + 1).ToString());
        }

        if (_popupTrans == null)
        {
            _popupTrans = transform;
        }
        // Resets the position because hiding parks the root at y = 1200.
        _popupTrans.localPosition = Vector3.zero;

        gameObject.SetActive(true);

        // StartDayCoroutine
        if (this.needDayRefresh)
        {
            StartDailyRefresh();
        }
        PopupManager.instance.AddEnablePopup(this);

        // With ignoreAnim, no effect plays and completed waits only for completedDelay.
        if (ignoreAnim)
        {
            StartCoroutine(ShowIPhoneAction(completed, completedDelay));
            return;
        }

        _ignoreEscapeAutoSet = true;

        if (_slideSideEff)
        {
            // Starts at x = 800 and slides to the centre with elastic easing over 0.6 s after
            // builtInShowEffectDelay; the callback re-checks activeSelf because the popup may have
            // been hidden in the meantime.
            _popup.transform.localPosition = new Vector3(800, 0, 0);
            AnimatePosition.Do(_popup, EZAnimation.ANIM_MODE.To, Vector3.zero, EZAnimation.GetInterpolator(EZAnimation.EASING_TYPE.ElasticOut), 0.6f, builtInShowEffectDelay, null,
                (end) =>
                {
                    _popup.transform.localPosition = Vector3.zero;
                    if (gameObject.activeSelf)
                    {
                        StartCoroutine(ShowAction(completed, completedDelay));
                    }
                }
            );
        }
        else if(_slideDownEff)
        {
            _popup.transform.localPosition = new Vector3(0, 1200, 0);

            AnimatePosition.Do(_popup, EZAnimation.ANIM_MODE.To, Vector3.zero, EZAnimation.GetInterpolator(EZAnimation.EASING_TYPE.ElasticOut), 0.6f, builtInShowEffectDelay, null,
                (end) =>
                {
                    _popup.transform.localPosition = Vector3.zero;
                    if (gameObject.activeSelf)
                    {
                        StartCoroutine(ShowAction(completed, completedDelay));
                    }
                }
            );
        }
        else if (_scaleEff)
        {
            _popup.transform.localPosition = Vector3.zero;
            _popup.transform.localScale = new Vector3(0,0,0);

            AnimateScale.Do(_popup, EZAnimation.ANIM_MODE.FromTo, new Vector3(0, 0, 0), new Vector3(1, 1, 1), EZAnimation.GetInterpolator(EZAnimation.EASING_TYPE.ElasticOut), 0.3f, builtInShowEffectDelay, null,
                     (end2) =>
                     {
                         StartCoroutine(ShowAction(completed, completedDelay));
                     }
                 );
        }
        else
        {
            // Keeps the longest delay + duration, e.g. tweeners with 0.1 + 0.3 and 0 + 0.5 give
            // _NGUIRunTS = 0.5.
            UITweener[] tws = gameObject.GetComponents<UITweener>();
            if (tws.Length > 0)
            {
                for (int i = 0; i < tws.Length; i++)
                {
                    tws[i].PlayForward();

                    float ts = tws[i].delay + tws[i].duration;
                    if (ts > _NGUIRunTS)
                    {
                        _NGUIRunTS = ts;
                    }
                }
            }
            else if (_popupAni)
            {
                AnimationClip show = _popupAni.GetClip("popup_appear");
                
                if(show)
                {
                    _popupAni.Play(show.name);
                }
                else
                {
                    _popupAni.Play();
                }
            }

            StartCoroutine(ShowAction(completed, completedDelay));
        }
    }

    /// <summary>
    /// Waits _NGUIRunTS if the object has tweeners, otherwise the length of the Animation's default
    /// clip, then runs the same teardown as HideAction(bool).
    /// </summary>
    protected IEnumerator HideAction(System.Action completed)
    {
        UITweener[] tws = gameObject.GetComponents<UITweener>();
        if (tws.Length > 0)
        {
            yield return new WaitForSeconds(_NGUIRunTS);
        }
        else if (_popupAni && _popupAni.clip)
        {
            yield return new WaitForSeconds(_popupAni.clip.length);
        }

        PopupManager.instance.RemoveEnablePopup(this);
        _popupTrans.parent = PopupManager.instance.popupTrs;
        if (gameObject)
        {
            gameObject.transform.localPosition = new Vector3(0f, 1200f, 0f);
        }
        yield return 0;
        if (gameObject)
        {
            gameObject.SetActive(false);
        }
        if (completed != null) completed();
    }

    /// <summary>
    /// Keeps escape ignored through the show wait: waits _NGUIRunTS when positive, otherwise the
    /// default clip length if the Animation is still playing, then completedDelay.
    /// </summary>
    protected IEnumerator ShowAction(System.Action completed, float completedDelay = 0f)
    {
        _ignoreEscapeAutoSet = true;

        if (_NGUIRunTS > 0f)
        {
            yield return new WaitForSeconds(_NGUIRunTS);
        }
        else if (_popupAni && _popupAni.isPlaying)
        {
            yield return new WaitForSeconds(_popupAni.clip.length);
        }

        yield return new WaitForSeconds(completedDelay);

        _ignoreEscapeAutoSet = false;

        if (completed != null) completed();
    }

    protected IEnumerator ShowIPhoneAction(System.Action completed, float completedDelay = 0f)
    {
        _ignoreEscapeAutoSet = true;
        yield return new WaitForSeconds(completedDelay);
        _ignoreEscapeAutoSet = false;

        if (completed != null) completed();
    }

    /// <summary>
    /// Stops the daily refresh while the app is paused and restarts it on resume, only for popups
    /// opened with needDayRefresh that are not closing.
    /// </summary>
    void OnApplicationPause(bool pauseStatus)
    {
        if (needDayRefresh && !close)
        {
            if (pauseStatus)
            {
                StopDailyRefresh();
            }
            else
            {
                StartDailyRefresh();
            }
        }
    }

    /// <summary>
    /// Predicts the panel depth for a popup on top of the current stack: 10 with no top popup, top
    /// depth + 10 normally, and 10 when the top popup is always-on-top.
    /// </summary>
    public int getTopDepth()
    {
        LPCommonPopup top = PopupManager.instance.GetTop();

        if (top == null || !top.GetIsAlwaysOnTop())
        {
            if (top == null)
            {
                return 10;
            }
            else
            {
                return 10 + top.panel.depth;
            }
        }
        else
        {
            return 10;
        }
    }
}
