/*
 * Shows one day slot of the sign-in calendar. SignInPopup calls SetStampInfo with the day's
 * reward, its stamp state and its animation parameters. Init then decides whether the coin, or the
 * gift and its base, are visible, and whether to schedule a staggered drop-in. PlayAni drops the
 * pieces from 200 units above into place, and an iTween callback sets _bAnimationFinish. HideAni
 * cancels an unfinished drop and snaps the pieces back. Taps go to the parent popup to open or
 * close the reward tip.
 */
using System;
using System.Collections.Generic;
using UnityEngine;

public class SignStampSlot : LPCommonPopup
{
    SignReward _signRewardDta;
    private int _index;
    public SignInPopup _parent;
    public UISprite _gift;

    public GameObject _coin;
    public GameObject _yingzi;

    public GameObject _dizuo;

    public GameObject _libao;

    public List<Reward> packsDatalst = new List<Reward>();
    private STAMP_TYPE _stampType = STAMP_TYPE.FUTURE;

    /// <summary>
    /// 1-based order among special days, or -1 for a normal day; it picks the gift sprite's suffix.
    /// </summary>
    private int _RewardIndex = -1;
    /// <summary>
    /// Days after today, or -1 for past days; it staggers the start of the drop.
    /// </summary>
    private int _AniIndex = -1;
    private bool _bAnimationFinish = false;

    public void SetStampSlot(RENVIVIANewbieStampReward info, STAMP_TYPE stampType, int index)
    {
        packsDatalst = info.packsDatalst;
        // The child named "Label" shows the day number passed in.
        transform.Find("Label").GetComponent<UILabel>().text = index.ToString();
        if (stampType == STAMP_TYPE.TODAY)
            OnSingTnItemClick();
    }

    public void OnSingTnItemClick()
    {
    }

    public override void OnDestroy()
    {
        base.OnDestroy();
        _signRewardDta = null;
        _index = 0;
        _stampType = STAMP_TYPE.FUTURE;
    }

    /// <summary>
    /// Sets the sign stamp info.
    /// </summary>
    /// <param name="data">Data.</param>
    /// <param name="stampType">Stamp type.</param>
    /// <param name="index">Index.</param>
    public void SetStampInfo(SignReward data, STAMP_TYPE stampType, int index, int AniIndex = -1, int rewardIndex = -1, bool bAnimation = false, bool bShow = false)
    {
        _signRewardDta = data;
        _index = index;
        _stampType = stampType;
        _RewardIndex = rewardIndex;
        _AniIndex = AniIndex;

        Init(bAnimation, bShow);
    }

    private void AnimationFunc(GameObject obj, Vector3 pos)
    {
        _bAnimationFinish = false;
        // Moves for 0.15 seconds, squashes x to 0.7 over the next 0.1 seconds, then restores it
        // over the last 0.1 seconds. Only the final tween calls onAniFinish on this slot. obj
        // needs both TweenAlpha and UIPlayTween.
        iTween.MoveTo(obj, iTween.Hash("x", pos.x, "y", pos.y, "time", 0.15f, "islocal", true, "easetype", iTween.EaseType.linear));
        iTween.ScaleTo(obj, iTween.Hash("x", 0.7f, "time", 0.1f, "delay", 0.15f, "easetype", iTween.EaseType.linear));
        iTween.ScaleTo(obj, iTween.Hash("x", 1, "time", 0.1f, "delay", 0.25f, "easetype", iTween.EaseType.linear, "oncompletetarget", gameObject, "oncomplete", "onAniFinish"));
        obj.GetComponent<TweenAlpha>().ResetToBeginning();
        obj.GetComponent<UIPlayTween>().Play(true);
    }

    public void onAniFinish()
    {
        _bAnimationFinish = true;
    }

    public void PlayAni()
    {
        // Reactivates the slot, which Init hid while the drop was waiting.
        gameObject.SetActive(true);
        int posY = 200;

        if (_coin != null)
        {
            Vector3 pos = Vector3.zero;
            _coin.transform.localPosition = new Vector3(0, posY, 0);
            AnimationFunc(_coin, pos);
        }
        else if ((_libao != null) && (_dizuo != null))
        {
            // The gift rests 33 above its base, so it starts at 233 and the base starts at 200.
            Vector3 pos = new Vector3(0, 33, 0);
            _libao.transform.localPosition = new Vector3(0, posY + pos.y, 0);
            AnimationFunc(_libao, pos);

            pos = Vector3.zero;
            _dizuo.transform.localPosition = new Vector3(0, posY, 0);
            AnimationFunc(_dizuo, pos);
        }
    }

    public void HideAni()
    {
        // Finished drops are left in place. A slot without a coin must have both _libao and
        // _dizuo.
        if (!_bAnimationFinish)
        {
            CancelInvoke("PlayAni");
            if (_coin != null)
            {
                iTween.Stop(_coin.gameObject);
                _coin.transform.localPosition = Vector3.zero;
            }
            else
            {
                iTween.Stop(_libao.gameObject);
                iTween.Stop(_dizuo.gameObject);
                _libao.transform.localPosition = new Vector3(0, 33, 0);
                _dizuo.transform.localPosition = Vector3.zero;
            }
        }
    }

    private void Init(bool bAnimation, bool bShow)
    {
        if (bAnimation)
        {
            // Special days get a gift sprite numbered by their order, for example
            // "qiandao_libao_2".
            if ((_gift != null) && (_RewardIndex != -1))
                _gift.spriteName = "qiandao_libao_" + _RewardIndex;

            if (_coin != null)
                _coin.gameObject.SetActive(true);

            if (_dizuo != null)
                _dizuo.gameObject.SetActive(true);

            if (_libao != null)
                _libao.gameObject.SetActive(true);

            // The pieces start fully transparent; the TweenAlpha played in AnimationFunc fades
            // them in.
            if (_coin != null)
                _coin.GetComponent<UISprite>().color = new Vector4(255, 255, 255, 0);

            if (_dizuo != null)
                _dizuo.GetComponent<UISprite>().color = new Vector4(255, 255, 255, 0);

            if (_libao != null)
                _libao.GetComponent<UISprite>().color = new Vector4(255, 255, 255, 0);

            if (!bShow)
            {
                if (_coin != null)
                    _coin.gameObject.SetActive(false);

                if (_dizuo != null)
                    _dizuo.gameObject.SetActive(false);

                if (_libao != null)
                    _libao.gameObject.SetActive(false);
            }
            else
            {
                // The whole slot stays inactive until PlayAni runs.
                this.gameObject.SetActive(false);
            }

            if (bShow)
            {
                CancelInvoke("PlayAni");
                // Delay is 0.4 + AniIndex × 0.05 seconds. Example: AniIndex 2 gives 0.5 seconds,
                // so later days land one after another.
                Invoke("PlayAni", 0.4f + _AniIndex * 3f / 60f);
            }
        }
        else
        {
            // Without animation, the pieces are simply shown or hidden according to bShow.
            if (!bShow)
            {
                if (_coin != null)
                    _coin.gameObject.SetActive(false);

                if (_dizuo != null)
                    _dizuo.gameObject.SetActive(false);

                if (_libao != null)
                    _libao.gameObject.SetActive(false);
            }
            else
            {
                if (_coin != null)
                    _coin.gameObject.SetActive(true);

                if (_dizuo != null)
                    _dizuo.gameObject.SetActive(true);

                if (_libao != null)
                    _libao.gameObject.SetActive(true);
            }
        }


    }

    public void OnClicked()
    {
        // Past days close any open tip; every other state opens the tip for this day.
        if (_stampType == STAMP_TYPE.PAST)
        {
            _parent.CloseTips();
        }
        else
        {
            _parent.showTips(_index);
        }

    }
}
