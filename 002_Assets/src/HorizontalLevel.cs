/*
 * Drives one level node on the lobby map by holding its level index, game mode and medal, and
 * choosing which labels, grade sprite and animations are visible. Init reads a LevelData, sets
 * medal and index, then calls SetEnable. SetEnable picks a label pair by medal colour and, when
 * the player has just come back to the lobby on this level, starts the grade or light coroutine.
 * Main-scene nodes read progress from LPCommon, other nodes from their own lastLevel and lastMapId
 * fields. A click runs OnPlayLevel, which stores the medal as prevGrade for the grade-up check on
 * the next return.
 */
using UnityEngine;
using System.Collections;
using System.Collections.Generic;


public class HorizontalLevel : HorizontalButton
{
    [SerializeField]
    private UILabel _whiteLabel;
    [SerializeField]
    private UILabel _goldLabel;
    [SerializeField]
    private UILabel _silverLabel;
    [SerializeField]
    private UILabel _bronzeLabel;
	[SerializeField]
    private UILabel _goldLabel1;
    [SerializeField]
    private UILabel _silverLabel1;
    [SerializeField]
    private UILabel _bronzeLabel1;
	[SerializeField]
	private GameObject _currentStage;
    [SerializeField]
    private UILabel _bgLabel;
    [SerializeField]
    private UISprite _bgSprite;
	
	/// <summary>
	/// Second label of the medal pair. SetEnable assigns it before currentLabel because the
	/// currentLabel setter writes to it, so that order must be kept.
	/// </summary>
	UILabel _currentLabel1;
	UILabel _currentLabel;
	public UILabel currentLabel
	{
		get
		{ 
			return _currentLabel; 
		}
		// Hides the previously chosen label, then places the new one two steps above the node's
		// depth and writes the level number into it, its pair and the white label. Event indices
		// are offset so that 20023 shows 1 and 20030 shows 8.
		set
		{ 
			if(_currentLabel != null)
				_currentLabel.gameObject.SetActive(false);
			
			_currentLabel = value; 

			if(_currentLabel != null)
			{
				_currentLabel.depth = depth + 2; 
				string str = string.Empty;
				if(_mode == GameMode.Event)
				{
					str = (this._index - 20023 + 1).ToString();
				}
				else
				{
		            str = this._index.ToString();
				}

				setLabelText(currentLabel, str.ToString());
				_currentLabel.gameObject.SetActive(true);	

				setLabelText(_currentLabel1, str.ToString());
				_currentLabel1.gameObject.SetActive(true);	
				
				setLabelText(_whiteLabel, str.ToString());
				_whiteLabel.text = str;
			}
		}
	}
    
    /// <summary>
    /// Hook for filling a label; HorizontalLevelBeer overrides it to write its own number instead
    /// of str.
    /// </summary>
    protected virtual void setLabelText(UILabel lb, string str)
    {
		lb.text = str;
    }

    protected GameMode _mode;
    protected int _index;
    public virtual int index
    {
        get
        {
            return this._index;
        }
        // Resolves the game mode from LPCommon on every set and refreshes the labels with the same
        // numbering as the currentLabel setter; the medal labels are touched only once one has
        // been chosen. Modes other than Event and Normal leave the white label's text as it was
        // and hide the current label.
        set
        {
            this._index = value;
            this._mode = LPCommon.instance.GetGameModeByLevel(this._index);

            string str = string.Empty;
            if (this._mode == GameMode.Event)
            {
                str = (this._index - 20023 + 1).ToString();

                if (this.currentLabel != null)
                {
                    this.currentLabel.text = str;
                    this._currentLabel.gameObject.SetActive(true);

	                _currentLabel1.text = str;
	                _currentLabel1.gameObject.SetActive(true);
                }
                this._whiteLabel.text = str;
            }
            else if (this._mode == GameMode.Normal)
            {
                str = this._index.ToString();
                if (this.currentLabel != null)
                {
                    this.currentLabel.text = str;
                    this._currentLabel.gameObject.SetActive(true);

	                _currentLabel1.text = str;
	                _currentLabel1.gameObject.SetActive(true);
                }

                this._whiteLabel.text = str;
            }
            else if(_currentLabel != null)
            {
                _currentLabel.gameObject.SetActive(false);
            }
        }
    }

    
    /// <summary>
    /// A disabled node, or any node while the level tool exists, shows the background sprite named
    /// by getMedalGold. An enabled in-game node hides that sprite and the white label, and the
    /// medal label pair shows the number instead.
    /// </summary>
    public override void UpdateSpriteTexture()
    {
        if (btn.isEnabled == false || NewStageLevelTool.instance != null)
        {
            SetSpriteTexture(getMedalGold());
        }
        else
        {
            sprite.enabled = false;
            _whiteLabel.gameObject.SetActive(false);
        }
    }

    public bool isMainScene = true;

    /// <summary>
    /// isDefault starts false, so the first click selects medal_levelbg_1, and later clicks
    /// alternate between the two names.
    /// </summary>
    public void OnBtnClickSwitchNameBg()
    {
        if (isDefault == true)
        {
            isDefault = false;
            spriteName = "medal_levelbg_1";
            sprite.spriteName = spriteName;
        }
        else
        {
            spriteName = "medal_levelbg_2";
            sprite.spriteName = spriteName;
            isDefault = true;
        }

        Debug.Log(" OnBtnClickSwitchNameBg nameBg " + spriteName);
    }

	public virtual string getMedalGold()
	{
		return spriteName;
	}

	bool isDefault = false;

    protected int _medal;

    public string grade
    {
        get { return _grade.spriteName; }
        // Keeps _grade and _gradSprite on the same name and resizes each only when its name
        // changes.
        set
        {
            if (_grade.spriteName != value)
            {
                _grade.spriteName = value;
                _grade.MakePixelPerfect();
            }

            if (_gradSprite.spriteName != value)
            {
                _gradSprite.spriteName = value;
                _gradSprite.MakePixelPerfect();
            }
        }
    }


    public int lastLevel;
    public int lastMapId;


    [SerializeField]
    public GameObject _gradEffect;
    [SerializeField]
    public UISprite _gradSprite;
    [SerializeField]
    public UISprite _grade;

    [SerializeField]
    public UISprite _shadow;

    [SerializeField]
    public UISprite _light;
    public UISprite light
    {
        get  { return _light; }
    }

    HorizontalReward _reward;

    public override int depth
    {
        get
        {
            return base.depth;
        }
        // Layers from the base depth: the shadow sits at the base, the white label and grade one
        // above, and the light and current label two above, so any depth change keeps that order.
        set
        {
            base.depth = value;

            _whiteLabel.depth = value + 1;
            _grade.depth = value + 1;
            _shadow.depth = value;
            _light.depth = value + 2;

            if (currentLabel != null)
            {
                currentLabel.depth = value + 2;
            }
        }
    }

    public virtual int medal
    {
        get  { return _medal; }
        // Values 1 to 3 map to bronze, silver and gold. Any other value, such as 0, stores the
        // medal but leaves the grade name as it was.
        set
        {
            _medal = value;

            switch (_medal)
            {
                case 1: grade = "medal_bronze"; break;
                case 2: grade = "medal_silver"; break;
                case 3: grade = "medal_gold"; break;
            }
        }
    }

    /// <summary>
    /// Main-scene nodes compare against LPCommon's selected level, other nodes against the beer
    /// selection.
    /// </summary>
    int getSelectedLevel()
    {
        if (isMainScene == true)
        {
            return LPCommon.instance.selectedLevel;
        }
        else
        {
            return LPCommon.instance.beerSelectedLevel;
        }
    }

    public GameObject _friend;
    public GameObject _weeklyMission;

    /// <summary>
    /// Refreshes the background sprite, then branches on whether the node is enabled and has a
    /// medal. If so, the medal picks the label pair. In the lobby the node then compares itself
    /// with the selected level or event: a completed play whose previous grade is below the current
    /// medal hides the grade and runs the grade effect, and any other match runs the light effect.
    /// Example: prevGrade 1 and medal 3 on the selected level runs the grade effect. All other
    /// cases show the background sprite, hide the grade and light, and may show the current-stage
    /// marker.
    /// </summary>
    public override void SetEnable(bool enable)
    {
        base.SetEnable(enable);

        UpdateSpriteTexture();

        if (btn.isEnabled == true && medal > 0)
        {
            // The old second label is hidden here because the currentLabel setter hides only the
            // old first label.
            if (_currentLabel1 != null)
                _currentLabel1.gameObject.SetActive(false);

            switch (medal)
            {
                case 1: 
				_currentLabel1 = _bronzeLabel1;
				currentLabel = _bronzeLabel;
                break;
                case 2: 
				_currentLabel1 = _silverLabel1;
                currentLabel = _silverLabel;
                break;
                case 3: 
				_currentLabel1 = _goldLabel1;
                currentLabel = _goldLabel; 
                break;
            }

            if (NewStageLevelTool.instance == null)
            {
                light.gameObject.SetActive(false);
                if (LPCommon.instance.hasCameBackLobby == true)
                {
                    if (getSelectedLevel() == index)
                    {
                        if (medal == 3 && index == LPCommon.instance.lastLevel)
                        {
                            // Invoke looks the method up by name, so renaming ShowGoldFly stops
                            // the fly without a compile error.
                            Invoke("ShowGoldFly", 1.5f);
                        }

                        if (LPCommon.instance.isSelectedLevelCompleted == true && LPCommon.instance.prevGrade < medal)
                        {
                            _grade.gameObject.SetActive(false);
                            setSpriteActive(true);

                            ShowGradeEffect();
                        }
                        else
                        {
                            _grade.gameObject.SetActive(true);
                            setSpriteActive(false);
                            ShowLightEffect();
                        }
                    }
                    else if (LPCommon.instance.selectEvent == index)
                    {
                        if (LPCommon.instance.isCompleteEvent == true && LPCommon.instance.prevEventGrade < medal)
                        {
                            _grade.gameObject.SetActive(false);
                            setSpriteActive(true);

                            ShowGradeEffect();
                        }
                        else
                        {
                            _grade.gameObject.SetActive(true);
                            setSpriteActive(false);
                            ShowLightEffect();
                        }
                    }
                    else
                    {
                        _grade.gameObject.SetActive(true);
                        setSpriteActive(false);
                    }
                }
                else
                {
                    _grade.gameObject.SetActive(true);
                    setSpriteActive(false);
                }
            }
            else
            {
                _grade.gameObject.SetActive(true);
            }
        }
        else
        {
            // Marks the node as current when it is the last level, or when it is the last map ID
            // and the last level has reached that ID. For example, with last level 45 and last map
            // ID 40, the nodes with index 40 and 45 are both marked.
            if (index == getLastLevel() || (index == getLastMapId() && getLastLevel() >= getLastMapId()))
            {
                showCurrentState();
            }

            setSpriteActive(true);
            _grade.gameObject.SetActive(false);

            light.gameObject.SetActive(false);
        }
    }

    void ShowGoldFly() {
    	ChapterListGoldFly.instance.Play(_gradSprite.gameObject.transform.position);
    }

    /// <summary>
    /// Main-scene nodes read progress from LPCommon; other nodes use the public fields the caller
    /// sets.
    /// </summary>
    public int getLastLevel()
    {
        if (isMainScene == true)
        {
            return LPCommon.instance.lastLevel;
        }
        else
        {
            return lastLevel;
        }
    }

    public int getLastMapId()
    {
        if (isMainScene == true)
        {
            return LPCommon.instance.stageInfo.lastMapID;
        }
        else
        {
            return lastMapId;
        }
    }

    void setSpriteActive(bool value)
    {
        sprite.gameObject.SetActive(value);
    }

    public override void ShowOpenEffect()
    {
        // Starts the coroutine by name string, so the string must match the method name.
        StartCoroutine("_showOpenEffect");
    }

    /// <summary>
    /// Waits one frame and plays the medal sound. It then takes an object from the lobby's
    /// flyweights with Acquire(10), attaches it at the node's origin with unit scale, restarts its
    /// sprite animation and yields each frame until the animation stops. Finally it hands the
    /// object back with Release.
    /// </summary>
    IEnumerator _showOpenEffect()
    {
        yield return null;

        Speaker.instance.Play(SoundTags.IG_FX_MEDAL);

		if (NewLobbyControl.instance && NewLobbyControl.instance.flyweights)
		{
	        GameObject go = (GameObject)NewLobbyControl.instance.flyweights.Acquire(10);

	    	if (go != null)
			{
	        	go.transform.parent = this.transform;
	        	go.transform.localPosition = Vector3.zero;
	        	go.transform.localScale = Vector3.one;

	        	UISprite sp = go.GetComponent<UISprite>();
	        	sp.ParentHasChanged();

	        	UISpriteAnimation sa = go.GetComponent<UISpriteAnimation>();
			
				sa.Reset();
				while (sa.isPlaying == true) {
                    yield return null;
				}
			
				sa.StopAnimation();
			}
			else
			{
				Logger.Log ("HorizontalMedalEffect is null !!!!!!!!!!!!!!!!!!!!");
			}


			if (NewLobbyControl.instance.flyweights)
			{
			    NewLobbyControl.instance.flyweights.Release(go);
			}
	    }
    }

    public void ShowGradeEffect()
    {
        StartCoroutine("_showGradeEffect");
    }

    [SerializeField]
    private GameObject _stageBase;
    /// <summary>
    /// Waits until the lobby is ready plus one second, then shows the grade and its effect in place
    /// of the stage base and plays the clear clip. The open effect starts 0.1 seconds later. The
    /// effect and background sprite are hidden after a further clip length minus 0.3 seconds, so a
    /// 1.5 second clip is hidden 1.3 seconds after it starts.
    /// </summary>
    IEnumerator _showGradeEffect()
    {
        if (NewLobbyControl.instance.isAllReady == false)
        {
            while (NewLobbyControl.instance.isAllReady == false)
            {
                yield return null;
            }
        }

        yield return new WaitForSeconds(1.0f);

        _grade.gameObject.SetActive(true);
        _gradEffect.gameObject.SetActive(true);
        _stageBase.SetActive(false);

        Animation ani = _gradEffect.GetComponent<Animation>();

        if (ani)
        {
            ani.Play("Motion_map_stageclear");
        }
        yield return new WaitForSeconds(0.1f);
        ShowOpenEffect();

        yield return new WaitForSeconds(ani.GetClip("Motion_map_stageclear").length - 0.3f);
        _gradEffect.gameObject.SetActive(false);
        
        setSpriteActive(false);
    }

    public void ShowLightEffect()
    {
        StartCoroutine("_showLightEffect");
    }

    /// <summary>
    /// Waits until the lobby is ready plus two seconds, shows the light for one run of medal_light,
    /// then hides it. Without an Animation component the light is hidden right away.
    /// </summary>
    IEnumerator _showLightEffect()
    {
        if (NewLobbyControl.instance.isAllReady == false)
        {
            while (NewLobbyControl.instance.isAllReady == false)
            {
                yield return null;
            }
        }
        yield return new WaitForSeconds(2.0f);
        light.gameObject.SetActive(true);

        Animation ani = _light.GetComponent<Animation>();
        if (ani != null)
        {
            ani.Play("medal_light");
            yield return new WaitForSeconds(ani["medal_light"].length);
        }

        light.gameObject.SetActive(false);
    }

    public override void OnDestroy()
    {
        base.OnDestroy();

        _currentStage = null;
        _grade = null;
        _currentLabel = null;
        _whiteLabel = null;
        _goldLabel = null;
        _silverLabel = null;
        _bronzeLabel = null;
        _light = null;
        _reward = null;
        _anchor = null;
        _friend = null;
        _weeklyMission = null;
    }


    /// <summary>
    /// Requires a LevelData. Medal and index are both set before SetEnable reads them. In play, a
    /// locked stage disables the node; otherwise nodes up to the last level are enabled, so with
    /// last level 30, level 30 is enabled and marked current while level 31 stays disabled. In the
    /// level tool every node is enabled. Null data only hides the grade.
    /// </summary>
    public override void Init(LobbyData data, Transform anchor, HorizontalStage stage = null)
    {
        base.Init(data, anchor, stage);
        if (data != null)
        {
			_currentStage.SetActive(false);
            LevelData ld = (LevelData)data;
            medal = ld.medal;
            index = ld.level;
            _bgSprite.spriteName = ld.spriteName;
            _bgLabel.text = ld.level.ToString();
            _weeklyMission.SetActive(ld.isWeeklyMission);
            _lstFriends.Clear();
            if (NewStageLevelTool.instance == null)
            {
                if (_stage.isLocked == true)
                {
                    SetPhoto(index, false, true);
                    SetEnable(false);
                }
                else
                {
                    if (index == getLastLevel() || (index == getLastMapId() && getLastLevel() >= getLastMapId()))
                    {
						showCurrentState();
					}
                    SetPhoto(index, (index == getLastLevel() || (index == getLastMapId() && getLastLevel() >= getLastMapId())), true);
                    SetEnable(getLastLevel() >= ld.level); 
                }
            } 
            else
            {
                SetEnable(true);
            }
        }
        else
        {
            _grade.gameObject.SetActive(false);
        }
    }
	
	public void showCurrentState()
	{
		_currentStage.SetActive(true);
        StartCoroutine("_showStageStartEffect");
	}
	
	/// <summary>
	/// Plays the start motion once, then switches to the idle motion after the start motion's
	/// length.
	/// </summary>
	IEnumerator _showStageStartEffect()
    {
        Animation ani = _currentStage.GetComponent<Animation>();
        ani.Play("Motion_map_stage_start");
        yield return new WaitForSeconds(ani.GetComponent<Animation>()["Motion_map_stage_start"].length);
		ani.Play("Motion_map_stage_idle");
    }
	
	public void showInviteButton(bool val)
	{
		setInviteBtn(val);
	}

	public void hideCurrentState()
	{
		_currentStage.SetActive(false);
	}
	
	// Virtual
    public override LobbyData MakeNewData()
    {
        LevelData ld = new LevelData();
        return ld;
    }

    public override LobbyData GetData()
    {
        LevelData ld = (LevelData)base.GetData();
        ld.level = index;

        return ld;
    }

    // 해당 메소드를 상속한다면 base를 호출해줘야 한다.
    public override void RemoveAll()
    {
        base.RemoveAll();
        RemoveReward();
    }

    /// <summary>
    /// Returns the reward with Release when the lobby and its flyweights exist, and clears the
    /// field so the next SetLevelReward starts fresh.
    /// </summary>
    public void RemoveReward()
    {
        if (_reward != null)
        {
            if (NewLobbyControl.instance && NewLobbyControl.instance.flyweights)
            {
                NewLobbyControl.instance.flyweights.Release(_reward);
            }

            _reward = null;
        }
    }

    /// <summary>
    /// Acts only in the NewLobby scene or in the level tool. In play, Normal and BearPark levels
    /// start OnPlayLevel and Event levels start nothing; in the tool the click toggles the
    /// background name. Main-scene clicks also record clickedLevel and advance the tutorial.
    /// </summary>
    public virtual void OnButtonClickedLevel()
    {
        Logger.Log("OnButtonClickedLevel");
        NewbieDotController.Send("scene", "touch", "lobby", "level" + _index);

        if (LPCommon._curScene != "NewLobby" && NewStageLevelTool.instance == null)
        {
            return;
        }
        
		if (NewStageLevelTool.instance == null)
        {
            switch(this._mode)
            {
                case GameMode.Normal:
                    {
                        StartCoroutine(OnPlayLevel());
                    }
                    break;
                case GameMode.Event:    
                    break;
                case GameMode.BearPark:
                    {
                        StartCoroutine(OnPlayLevel());
                    }
                    break;
            }
        }
        else
        {
            OnBtnClickSwitchNameBg();
        }
        
       	if (isMainScene == true)
        {
            LPCommon.instance.clickedLevel = _index;
            TutorialManager.instance.NextStepByClickLevel(_index);
            if (TutorialManager.instance.isOnGoing && LPCommon.instance.clickedLevel == 1)
            {
            }

            if (LPCommon.instance.clickedLevel == 4 && LPCommon.instance.clickedLevel <= LPCommon.instance.lastLevel)
            {
            }
        } 
    }

    /// <summary>
    /// Blocks lobby input while the press animation starts. It then asks the stage to play this
    /// level, or asks the popup controller when not in the main scene or when there is no stage.
    /// Storing the medal as prevGrade lets SetEnable detect a better medal on return.
    /// </summary>
    IEnumerator OnPlayLevel()
    {
		Speaker.instance.Play(SoundTags.IG_FX_LEVEL_CLICK);

        Animation ani = GetComponent<Animation>();
        if (ani)
        {
            LobbyUIControl.instance.SetInputEnabled(false, true);

            ani.Play();
            yield return new WaitForSeconds(ani["button_press"].length*0f);

            LobbyUIControl.instance.SetInputEnabled(true, true);
        }

		if(isMainScene == true && _stage != null)
        {
			_stage.RequestPlayLevelMain(index);
        }
        else
        {
            LPPopupController.instance.RequestPlayAdvanceLevelMain(index);
        }

        LPCommon.instance.prevGrade = medal;
    }

    public override void OnMouseMove()
    {
        base.OnMouseMove();
    }

    public override void OnButtonDelete()
    {
    }

    public Transform _anchor;

    public List<string> _lstFriends;

    /// <summary>
    /// Replaces any current reward with an object from Acquire(12) placed under the button and
    /// scaled by 1.5 on x and y, then passes the type and amount as unsigned values.
    /// </summary>
    public void SetLevelReward(RENVIVIAFixedReward info, GameMode mod = GameMode.Normal, bool isLeft = false)
    {
        RemoveReward();

        GameObject item = (GameObject)NewLobbyControl.instance.flyweights.Acquire(12);
        item.transform.parent = btn.gameObject.transform;
        //local scale 보정
        item.transform.localScale = new Vector3(1.5f, 1.5f, 1.0f);
        _reward = item.GetComponent<HorizontalReward>();
        _reward.SetLevelReward((uint)info.type, (uint)info.amount, mod, isLeft);
    }

    public void SetLevelReward(LEVEL_CLEAR_REWARD_INFO info, GameMode mod = GameMode.Normal, bool isLeft = false)
    {
        RemoveReward();

		GameObject item = (GameObject)NewLobbyControl.instance.flyweights.Acquire(12);
        item.transform.parent = btn.gameObject.transform;
        //local scale 보정
        item.transform.localScale = new Vector3(1.5f, 1.5f, 1.0f);
        _reward = item.GetComponent<HorizontalReward>();
        _reward.SetLevelReward(info.nCommonRewardType, info.nRewardAmount, mod, isLeft);
    }

}
