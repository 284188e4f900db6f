/*
 * Runs a collapsible lobby panel whose toggle button shows or hides a background sprite with bag,
 * setting and sign buttons, animating them with iTween scale tweens. When it opens, it closes
 * NewLobbyBottomPanel so at most one of the two is expanded. isShow changes as soon as Show or
 * Hide is called, but the background and _hPanel are only deactivated in OnHideTweenComplete,
 * which runs directly or from the bag button's tween callback. While the panel is collapsed,
 * LateUpdate polls the count labels each frame to light a red dot on the toggle.
 */
using System.Collections;
using System.Collections.Generic;
using UnityEngine;

public class NewLeftBottomPanel : LobbyUIBase {
    /// <summary>
    /// Assigned in Awake so other panels and code can reach this panel without holding a reference.
    /// </summary>
    public static NewLeftBottomPanel instance { get; private set; }
    public GameObject _hPanel;

    [SerializeField]
    private GameObject _openLBCloseBtn;
    [SerializeField]
    private GameObject _openLBCloseBtnRedDot;
    [SerializeField]
    private UISprite _openedBg;
    [SerializeField]
    private UILabel[] _counts;
    [SerializeField]
    private GameObject _signBtn;
    [SerializeField]
    public GameObject _bagBtn; 
    [SerializeField]
    public UIButton _settingBtn;    
    /// <summary>
    /// Reports the requested state rather than what is visible, since it flips before any tween
    /// finishes.
    /// </summary>
    private bool isShow = default;

    public LPFunctionIcon[] functionIcons;


    private void Awake()
    {
        instance = this;
    }

    private void Start()
    {
        // Collapses the panel at startup without animation, which deactivates the background and
        // _hPanel.
        OnHideTweenComplete();
    }

    /// <summary>
    /// The panel stays active when highlighted or when LobbyUIControl's uiState has the BottomUI
    /// flag; for example, value false with BottomUI set still leaves it active.
    /// </summary>
    public override void SetHighLight(bool value)
    {
        base.SetHighLight(value);

        // 强制显示底部UI
        gameObject.SetActive(value || ((LobbyUIControl.instance.uiState & UIState.BottomUI) == UIState.BottomUI));
    }

    public void OnOpenCloseBtnClicked()
    {
        // While block_leftBottom is set, clicks are ignored and isShow stays as it was.
        if (LPCommon.instance.block_leftBottom)
        {
            return;
        }

        if (isShow)
        {
            Hide(true);
        }
        else
        {
            Show(true);
            // Opening this panel closes the bottom panel, but closing it leaves the bottom panel
            // alone.
            if (NewLobbyBottomPanel.instance.GetIsShow())
            {
                NewLobbyBottomPanel.instance.Hide(true);
            }
        }
    }

    /// <summary>
    /// The background pops from zero scale through 1.1, 0.9 and 1.05 to 1.0 over 0.25 seconds (0.1
    /// + 0.05 + 0.05 + 0.05). Each wait matches its step's time, so each ScaleTo starts when the
    /// previous one should end.
    /// </summary>
    private IEnumerator openedBgAnimation()
    {
        _openedBg.transform.localScale = new Vector3(0.0f, 0.0f, 1.0f);

        float tmpTime = 0.1f;
        iTween.ScaleTo(_openedBg.gameObject, iTween.Hash("x", 1.1f, "y", 1.1f, "time", tmpTime, "easetype", iTween.EaseType.easeOutBack));
        yield return new WaitForSeconds(tmpTime);
        tmpTime = 0.05f;
        iTween.ScaleTo(_openedBg.gameObject, iTween.Hash("x", 0.9f, "y", 0.9f, "time", tmpTime, "easetype", iTween.EaseType.easeOutBack));
        yield return new WaitForSeconds(tmpTime);
        tmpTime = 0.05f;
        iTween.ScaleTo(_openedBg.gameObject, iTween.Hash("x", 1.05f, "y", 1.05f, "time", tmpTime, "easetype", iTween.EaseType.easeOutBack));
        yield return new WaitForSeconds(tmpTime);
        tmpTime = 0.05f;
        iTween.ScaleTo(_openedBg.gameObject, iTween.Hash("x", 1.0f, "y", 1.0f, "time", tmpTime, "easetype", iTween.EaseType.easeOutBack));
        yield return new WaitForSeconds(tmpTime);
        yield return null;
    }

    public void Show(bool useTween)
    {
        _hPanel.gameObject.SetActive(true);
        _openedBg.gameObject.SetActive(true);
        _openLBCloseBtnRedDot.SetActive(false);
        isShow = true;

        // Activation, clearing the red dot and setting isShow happen before this check, so both
        // paths leave the panel logically open.
        if (!useTween)
            return;

        StartCoroutine(openedBgAnimation());

        // Each assigned, active button is reset to zero scale and grows back over 0.15 seconds.
        // The setting and sign buttons start 0.1 seconds after the bag button.
        float tmpTime = 0.15f;
        if(_bagBtn != null && _bagBtn.activeSelf)
        {
            _bagBtn.transform.localScale = new Vector3(0.0f, 0.0f, 1.0f);
            iTween.ScaleTo(_bagBtn, iTween.Hash("x", 1.0f, "y", 1.0f, "time", tmpTime, "delay",  0.0f, "easetype", iTween.EaseType.easeOutBack));
        }

        if (_settingBtn != null &&  _settingBtn.gameObject.activeSelf)
        {
            _settingBtn.transform.localScale = new Vector3(0.0f, 0.0f, 1.0f);
            iTween.ScaleTo( _settingBtn.gameObject, iTween.Hash("x", 1.0f, "y", 1.0f, "time", tmpTime, "delay", 0.1f, "easetype", iTween.EaseType.easeOutBack));
        }

        if(_signBtn != null && _signBtn.activeSelf)
        {
            _signBtn.transform.localScale = new Vector3(0.0f, 0.0f, 1.0f);
            iTween.ScaleTo(_signBtn, iTween.Hash("x", 1.0f, "y", 1.0f, "time", tmpTime, "delay", 0.1f, "easetype", iTween.EaseType.easeOutBack));
        }
    }

    public void Hide(bool useTween)
    {
        // An already inactive background returns early, so isShow is not reset in that case.
        if (!_openedBg.gameObject.activeSelf)
            return;

        if (useTween)
        {
            float tmpTime = 0.15f;
            if (_bagBtn != null && _bagBtn.activeSelf)
            {
                _bagBtn.transform.localScale = new Vector3(1.0f, 1.0f, 1.0f);
                // Only this tween carries the completion callback, so OnHideTweenComplete fires
                // 0.075 + 0.15 = 0.225 seconds after the call. The other buttons and the
                // background shrink at once over 0.15 seconds.
                iTween.ScaleTo(_bagBtn, iTween.Hash("x", 0, "y", 0, "time", tmpTime, "delay", tmpTime * 0.5f, "easetype", iTween.EaseType.easeOutBack,
                "oncomplete", "OnHideTweenComplete", "oncompletetarget", gameObject));
            }

            if (_settingBtn != null && _settingBtn.gameObject.activeSelf)
            {
                _settingBtn.transform.localScale = new Vector3(1.0f, 1.0f, 1.0f);
                iTween.ScaleTo(_settingBtn.gameObject, iTween.Hash("x", 0, "y", 0, "time", tmpTime, "delay", 0, "easetype", iTween.EaseType.easeOutBack));
            }
            if (_signBtn != null && _signBtn.activeSelf)
            {
                _signBtn.transform.localScale = new Vector3(1.0f, 1.0f, 1.0f);
                iTween.ScaleTo(_signBtn, iTween.Hash("x", 0, "y", 0, "time", tmpTime, "delay", 0, "easetype", iTween.EaseType.easeOutBack));
            }
            iTween.ScaleTo(_openedBg.gameObject, iTween.Hash("x", 0, "y", 0, "time", 0.15f, "easetype", iTween.EaseType.easeOutBack));            
        }
        else
        {
            OnHideTweenComplete();
        }
        isShow = false;
    }

    public void OnShowTweenComplete()
    {
        CheckButtonComponent();
    }

    /// <summary>
    /// iTween calls this by its string name from the bag button's oncomplete, so renaming it breaks
    /// the hide path.
    /// </summary>
    void OnHideTweenComplete()
    {
        _openedBg.gameObject.SetActive(false);
        _hPanel.gameObject.SetActive(false);
        CheckButtonComponent();
    }

    void CheckButtonComponent()
    {
    }

    public void LateUpdate()
    {
        // The red dot is only recomputed while the panel is collapsed; Show clears it.
        if (_openedBg.gameObject.activeSelf)
        {
            return;
        }

        bool isCountAvailable = false;
        for (int i = 0, imax = _counts.Length; i < imax; i++)
        {
            // Counts under an inactive parent are ignored.
            if (!_counts[i].transform.parent.gameObject.activeSelf)
            {
                continue;
            }

            int tmpCount = 0;
            // Text that is not a number parses to 0 and does not light the dot. The first positive
            // count ends the scan.
            int.TryParse(_counts[i].text, out tmpCount);

            if (tmpCount > 0)
            {
                isCountAvailable = true;
                break;
            }
        }

        _openLBCloseBtnRedDot.SetActive(isCountAvailable);
    }

    public bool GetIsShow()
    {
        return isShow;
    }

    public Vector3 GetCloseBtnPostion()
    {
        return _openLBCloseBtn.gameObject.transform.position;
    }

    public void SetSignBtnShow(bool isShow)
    {
        if (_signBtn != null)
            _signBtn.SetActive(isShow);

        // The height is 286 with the sign button and 195 without it, and it is set even when
        // _signBtn is unassigned.
        _openedBg.height = isShow ? 286 : 195;
    }

    public Vector3 GetBagButtonPosition()
    {
        return _bagBtn.gameObject.transform.position;
    }
}
