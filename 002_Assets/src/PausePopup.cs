/*
 * The in-level pause popup. It shows music and effect toggles that match the saved preferences and
 * handles continue, restart and exit. Restart sends a start request for the current level that
 * depends on the game mode. Exit reports a give-up to the server and loads the lobby scene. The
 * toggles store 1 or 0 under "soundBGM" and "soundEff" and set the Speaker volumes to match.
 */
using System;
using UnityEngine;
using System.Collections;

public class PausePopup : LPCommonPopup
{
    public UIButton _BGMOn;
    public UIButton _BGMOff;
    public UIButton _EFFOn;
    public UIButton _EFFOff;

    public void InitPopup()
    {
        // Clears any close delegate left from a restart, so reopening the popup starts without
        // one.
        SetDelegate(null);

        // A missing key defaults to 1, so sound counts as on until the player turns it off. Any
        // nonzero stored value converts to true.
        var soundOn = System.Convert.ToBoolean(PlayerPrefs.GetInt("soundEff", 1));
        _EFFOn.gameObject.SetActive(soundOn);
        _EFFOff.gameObject.SetActive(!soundOn);

        soundOn = System.Convert.ToBoolean(PlayerPrefs.GetInt("soundBGM", 1));
        _BGMOn.gameObject.SetActive(soundOn);
        _BGMOff.gameObject.SetActive(!soundOn);
    }

    IEnumerator UpdateHeartTime()
    {
        yield return null;
    }
    
    public void OnButtonClickedContinue()
    {
        NewbieDotController.Send("popup", "touch", GetName(), "close");
        Speaker.instance.Play(SoundTags.LB_FX_COMMON_OK);
        OnClosePopupButtonClicked();
    }

    public void OnButtonClickedRestart()
    {
        // Taps are ignored while a network response is pending, so a second request cannot start
        // on top of the first.
        if(NetworkController.isWaitingForResponse == true)
        {
            return;
        }

        NewbieDotController.Send("popup", "touch", GetName(), "restartlevel");
        GameUIControl.instance.stopIosRecord();
        Speaker.instance.Play(SoundTags.LB_FX_COMMON_OK);
        // Restart is handed to SetDelegate before the popup closes, and InitPopup later clears it
        // with null.
        SetDelegate(Restart);
        OnClosePopupButtonClicked();
    }

    public void OnButtonClickedExit()
    {
        if (NetworkController.isWaitingForResponse == true)
        {
            return;
        }
        NewbieDotController.Send("popup", "touch", GetName(), "exitlevel");
        GameUIControl.instance.stopIosRecord();
        Speaker.instance.Play(SoundTags.LB_FX_COMMON_CLOSE);
        REQ_V200_GiveUp req_GiveUp = new REQ_V200_GiveUp();
        // The reference point is 1970-01-01 shifted forward by TimeUtils.gzHour hours. With gzHour
        // = 8, the point is 08:00 on that day.
        DateTime dateTime = new DateTime(1970, 1, 1, 0, 0, 0, 0).AddHours(TimeUtils.gzHour);
        // txId is the number of milliseconds from that shifted epoch to the local time, cast down
        // to a long.
        req_GiveUp.txId = (long)(TimeManager.instance.GetLocalDateTime() - dateTime).TotalMilliseconds;
        req_GiveUp.reason = 2;
        req_GiveUp.levelNo = LPCommon.instance.startGameInfo.mapID;
        req_GiveUp.inGameStat = StageControl.instance.GetGameStat();
        NetworkController.instance.HttpAsyncCall(req_GiveUp);

        if (Scoreboard.instance && StageControl.instance)
        {
            double abandonTime = StageControl.instance.GetUseTime();
            string useItem = StageControl.instance.GetUseItemForString();
            bool isMain = false;

            if (LPCommon.instance.lastLevel == LPCommon.instance.startGameInfo.mapID)
            {
                isMain = true;
            }
        }
        
        // The lobby view and return flag are set before the scene change. The playing level and
        // stage are reset to -1 afterwards.
        LPCommon.instance._lobbyView = LOBBY_VIEW.LEVEL_LOBBY;
        LPCommon.instance.hasCameBackLobby = true;
        LPCommon.ChangeScene("NewLobby");
        LPCommon.instance.playingLevel = -1;
        LPCommon.instance.playingStage = -1;
    }

    /// <summary>
    /// Tapping the "off" button turns music on, and tapping the "on" button turns it off. Each
    /// visible button shows the current state, and a tap flips it.
    /// </summary>
    public void OnBGMOffButtonClicked()
    {
        SetBGM(true);
    }
    public void OnBGMOnButtonClicked()
    {
        SetBGM();
    }
    public void OnEFFOffButtonClicked()
    {
        SetEFF(true);
    }
    public void OnEFFOnButtonClicked()
    {
        SetEFF();
    }

    /// <summary>
    /// Shows the button that matches the new state, then sets music to the default volume or to 0.
    /// The state is saved as 1 or 0, and InitPopup reads it back.
    /// </summary>
    void SetBGM(bool bOn = false)
    {
        Speaker.instance.Play(SoundTags.LB_FX_COMMON_OK);
        _BGMOn.gameObject.SetActive(bOn);
        _BGMOff.gameObject.SetActive(!bOn);

        // The volume is written directly, so the new setting takes effect without waiting for a
        // restart.
        Speaker.instance.MusicVolume = (bOn) ? Speaker.DEFAULT_VOLUME : 0.0f;

        // The same key and 1 or 0 encoding that InitPopup reads.
        PlayerPrefs.SetInt("soundBGM", System.Convert.ToInt32(bOn));
    }

    void SetEFF(bool bOn = false)
    {
        Speaker.instance.Play(SoundTags.LB_FX_COMMON_OK);
        _EFFOn.gameObject.SetActive(bOn);
        _EFFOff.gameObject.SetActive(!bOn);
        Speaker.instance.EffectVolume = (bOn) ? Speaker.DEFAULT_VOLUME : 0.0f;

        PlayerPrefs.SetInt("soundEff", System.Convert.ToInt32(bOn));
    }

    public void Restart()
    {
        if (StageControl.instance == null)
        {
            return;
        }


        // Clears firstload and restarts play before the server request for the same level is sent.
        StageControl.instance._stage.firstload = false;
        StageControl.instance.PlayGame(false);
        // Each mode sends its own request type. Modes not listed send nothing, but play has still
        // been restarted.
        switch (StageControl.instance.mode)
        {
            case GameMode.Normal:
            case GameMode.BearPark:
                {
                    var req = new REQ_PlayLevelMain();
                    // mapID is narrowed to ushort here and for Event. Bonus uses short, so a map
                    // ID must fit the range of the chosen type.
                    req.nPlayLevel = (ushort)LPCommon.instance.startGameInfo.mapID;
                    NetworkController.instance.HttpAsyncCall(req);
                    break;
                }
            case GameMode.Bonus:
                {
                    var req = new REQ_V120_PlayBonusLevelMain();
                    req.nPlayBonusLevel = (short)LPCommon.instance.startGameInfo.mapID;
                    NetworkController.instance.HttpAsyncCall(req);
                    break;
                }
            case GameMode.Event:
                {
                    var req = new REQ_V140_EventPlayLevelMain();
                    req.nUserNo = LPCommon.instance.user._number;
                    req.nPlayLevel = (ushort)LPCommon.instance.startGameInfo.mapID;
                    NetworkController.instance.HttpAsyncCall(req);
                    break;
                }

            case GameMode.EveryDay:
                {
                    // The daily request carries no level number.
                    var req = new REQ_PlayDailyLevelLevelMain();
                    NetworkController.instance.HttpAsyncCall(req);
                    break;
                }



            default:
                break;
        }


        if (Scoreboard.instance && StageControl.instance)
        {
            double abandonTime = StageControl.instance.GetUseTime();
            string useItem = StageControl.instance.GetUseItemForString();
            bool isMain = false;

            if (LPCommon.instance.lastLevel == LPCommon.instance.startGameInfo.mapID)
            {
                isMain = true;
            }
        }


    }

    /// <summary>
    /// The base cleanup runs before the button references are dropped.
    /// </summary>
    public override void OnDestroy()
    {
        base.OnDestroy();

        _BGMOn = null;
        _BGMOff = null;
        _EFFOn = null;
        _EFFOff = null;
    }
}
