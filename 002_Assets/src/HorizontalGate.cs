/*
 * Drives the chapter gate on the lobby map. Init hides the gate when its stage is already unlocked
 * and places a photo, marked as the player's own in the level tool or on the locked stage that
 * holds the last played level. ShowOpenEffect reactivates the gate to play the unlock sound,
 * animation, Animator, part object and a pooled effect. A tap sends a request for the next stage's
 * friend help times.
 */
using System.Collections;
using UnityEngine;

public class HorizontalGate : HorizontalButton
{
    [SerializeField] private GameObject _lockEffect;
    [SerializeField] private GameObject _partObj;
    private string _lockedName;
    private string _unlockedName;

    public bool isLocked
    {
        // With no stage, the gate counts as locked.
        get { return _stage == null ? true : _stage.isLocked; }
    }

    public override void OnDestroy()
    {
        base.OnDestroy();
        _lockEffect = null;
        _partObj = null;
    }

    public override int depth
    {
        get { return base.depth; }
        set { base.depth = value; }
    }

    public override void Init(LobbyData data, Transform anchor, HorizontalStage control = null)
    {
        base.Init(data, anchor, control);

        _partObj.SetActive(false);

        if (NewStageLevelTool.instance != null ||
            (_stage != null && _stage.isLocked && _stage.Index == _stage._controller.GetStageIndex(LPCommon.instance.lastLevel)))
            SetPhoto(0, true);
        else
            SetPhoto(0);

        // An unlocked stage needs no gate, so the object is turned off after setup.
        if (_stage != null && _stage.isLocked == false)
        {
            gameObject.SetActive(false);
        }
    }

    /// <summary>
    /// Left empty, so the sprite name from GateData is never applied to the sprite.
    /// </summary>
    public override void UpdateSpriteTexture()
    {
    }

    public void OpenGate()
    {
        Speaker.instance.Play(SoundTags.IG_FX_OPEN_GATE);
        gameObject.SetActive(false);
    }

    /// <summary>
    /// Empty, so ActivateButton does not animate the gate; _showOpenEffect calls base.playAni to
    /// play the unlock animation.
    /// </summary>
    public override void playAni()
    {
    }

    public override void ShowOpenEffect()
    {
        gameObject.SetActive(true);
        StartCoroutine("_showOpenEffect");
    }

    private IEnumerator _showOpenEffect()
    {
        yield return null;
        Speaker.instance.Play(SoundTags.U_UNLOCKAREA);
        base.playAni();
        // Enabling the Animator starts the lock effect animation.
        _lockEffect.GetComponent<Animator>().enabled = true;
        _partObj.SetActive(true);

        if (NewLobbyControl.instance && NewLobbyControl.instance.flyweights)
        {
            GameObject go = (GameObject) NewLobbyControl.instance.flyweights.Acquire((int) EFW.EFFECT_ROBI);
            if (go != null)
            {
                go.transform.parent = transform;
                go.transform.localPosition = Vector3.zero;
                go.transform.localScale = Vector3.one;

                var sp = go.GetComponent<UISprite>();
                sp.ParentHasChanged();
                var sa = go.GetComponent<UISpriteAnimation>();
                sa.Reset();

                while (sa.isPlaying)
                {
                    yield return null;
                }

                sa.StopAnimation();
            }
            else
            {
                Logger.Log("HorizontalMedalEffect is null !!!!!!!!!!!!!!!!!!!!");
            }

            if (NewLobbyControl.instance.flyweights)
            {
                NewLobbyControl.instance.flyweights.Release(go);
            }
        }
    }

    public override LobbyData MakeNewData()
    {
        var newData = new GateData();
        return newData;
    }

    public override LobbyData GetData()
    {
        var data = (GateData) base.GetData();
        return data;
    }

    public void OnButtonClickedGate()
    {
        if (NewStageLevelTool.instance == null)
            StartCoroutine(OnOpenChapter());
    }

    /// <summary>
    /// Input is held for only half of the "button_press" clip before the request is sent.
    /// </summary>
    private IEnumerator OnOpenChapter()
    {
        Speaker.instance.Play(SoundTags.IG_FX_LEVEL_CLICK);
        Animation ani = GetComponent<Animation>();
        if (ani)
        {
            LobbyUIControl.instance.SetInputEnabled(false, true);
            ani.Play();
            yield return new WaitForSeconds(ani["button_press"].length * 0.5f);
            LobbyUIControl.instance.SetInputEnabled(true, true);
        }

        REQ_GetStageOpenFriendHelpTimes req = new REQ_GetStageOpenFriendHelpTimes();
        req.nUserNo = LPCommon.instance.user._number;
        // Asks about the stage after this one. For example, stage data index 4 sends 5.
        req.nUnlockStage = (ushort) (_stage.GetStageData().index + 1);

        NetworkController.instance.HttpAsyncCall(req, true, false, -1L, "rest/");
    }

    public override void OnMouseMove()
    {
        base.OnMouseMove();
    }

    public override void OnButtonDelete()
    {
    }
}
