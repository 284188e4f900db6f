/*
 * Drives one bonus reward node on the horizontal lobby map. Init copies layout fields from
 * BonusData and, outside the level tool, finds the HorizontalStageData whose bonus level matches.
 * It then calls SetEnable, which runs UpdateStatus. UpdateStatus counts fully medalled stages in
 * that stage's range, compares the count with the reward thresholds cached in LPCommon, and picks
 * a grade that decides which of the closed, claimable and received visuals show. The editor button
 * handlers cycle flip, direction and rotation, then re-place the dots, and GetData writes these
 * back. The effect coroutines wait for NewLobbyControl to be ready before they play.
 */
using System.Collections;
using System.Collections.Generic;
using UnityEngine;

public class HorizontalBonus : HorizontalButton
{
    /// <summary>
    /// UpdatePosition writes _dot[0] to _dot[3], so this array needs at least four entries; the
    /// rotate and depth setters also walk every entry.
    /// </summary>
    [SerializeField] private UISprite[] _dot;
    [SerializeField] private UISprite _lightOpen;
    [SerializeField] private UISprite _lightMedal;
    [SerializeField] private GameObject _dotAnchor;
    [SerializeField] private GameObject _anchor;
    [SerializeField] private GameObject _openEffect;
    [SerializeField] private GameObject _closedStatic;
    [SerializeField] private UISprite _bonusGrade;
    [SerializeField] private GameObject _bonusSprite;
    [SerializeField] private GameObject _bonusImage;

    /// <summary>
    /// The setter stores the flag, activates the dot anchor whatever the value, and refreshes the
    /// sprite.
    /// </summary>
    public bool isLineShown
    {
        get { return _isLineShown; }
        set
        {
            _isLineShown = value;
            _dotAnchor.SetActive(true);
            UpdateSpriteTexture();
        }
    }

    public int index
    {
        get { return _index; }
        set { _index = value; }
    }

    public UISprite.Flip flip { get; set; }
    /// <summary>
    /// The setter applies the negated angle to _anchor and to each dot. For example, a rotate of
    /// (0,0,90) gives them (0,0,-90), so the two rotations cancel.
    /// </summary>
    public override Vector3 rotate
    {
        get { return _rotate.localEulerAngles; }
        set
        {
            _rotate.localEulerAngles = value;
            _anchor.transform.localEulerAngles = -value;
            foreach (var d in _dot)
                d.transform.localEulerAngles = -value;
        }
    }

    public enum RoadDirection
    {
        None,
        Right,
        Left
    };

    public RoadDirection direction
    {
        get { return _direction; }
        set { _direction = value; }
    }

    /// <summary>
    /// Stacks the child widgets above the base depth. At depth 10 the dots get 11, the sprite 12,
    /// the open light 13, the grade 14 and the medal light 15.
    /// </summary>
    public override int depth
    {
        get { return _depth; }
        set
        {
            _depth = value;
            foreach (var d in _dot)
                d.depth = value + 1;
            sprite.depth = value + 2;
            _lightOpen.depth = value + 3;
            _grade.depth = value + 4;
            _lightMedal.depth = value + 5;
        }
    }

    private bool _isLineShown = false;
    private int _index;
    /// <summary>
    /// 0 is RoadDirection.None.
    /// </summary>
    [SerializeField] private RoadDirection _direction = 0;
    private int _depth;
    [SerializeField] public UISprite _grade;
    private int _medal;
    private HorizontalStageData _stageData;
    public int medal{ get {return _medal;} set {_medal = value;} }

    /// <summary>
    /// Places the four dots at fixed offsets mirrored by flip. Horizontally negates x, Vertically
    /// negates y and Both negates both, so dot 0 at (10,-23) becomes (-10,-23), (10,23) or
    /// (-10,23). Any other flip value leaves the positions unchanged.
    /// </summary>
    public void UpdatePosition()
    {
        switch (flip)
        {
            case UISprite.Flip.Nothing:
                _dot[0].transform.localPosition = new Vector3(10f, -23f);
                _dot[1].transform.localPosition = new Vector3(-14f, -14f);
                _dot[2].transform.localPosition = new Vector3(-22f, 10f);
                _dot[3].transform.localPosition = new Vector3(-38f, 30f);
                break;
            case UISprite.Flip.Horizontally:
                _dot[0].transform.localPosition = new Vector3(-10f, -23f);
                _dot[1].transform.localPosition = new Vector3(14f, -14f);
                _dot[2].transform.localPosition = new Vector3(22f, 10f);
                _dot[3].transform.localPosition = new Vector3(38f, 30f);
                break;
            case UISprite.Flip.Vertically:
                _dot[0].transform.localPosition = new Vector3(10f, 23f);
                _dot[1].transform.localPosition = new Vector3(-14f, 14f);
                _dot[2].transform.localPosition = new Vector3(-22f, -10f);
                _dot[3].transform.localPosition = new Vector3(-38f, -30f);
                break;
            case UISprite.Flip.Both:
                _dot[0].transform.localPosition = new Vector3(-10f, 23f);
                _dot[1].transform.localPosition = new Vector3(14f, 14f);
                _dot[2].transform.localPosition = new Vector3(22f, -10f);
                _dot[3].transform.localPosition = new Vector3(38f, -30f);
                break;
        }
    }

    public void UpdateRoadSprite()
    {
    }

    public override void UpdateSpriteTexture()
    {
        if (isLineShown)
        {
            SetSpriteTexture("reward_level_base");
        }
        else
        {
            SetSpriteTexture("reward_level_base");
        }
    }

    public override void SetEnable(bool enable)
    {
        isLineShown = enable;
        UpdateStatus();
    }

    /// <summary>
    /// Under the level tool Init never sets _stageData, so this method returns before reading it.
    /// </summary>
    public void UpdateStatus()
    {
        if (NewStageLevelTool.instance)
        {
            return;
        }

        // 0 : 전부 획득하지 못함
        // 1 : 리워드를 받을 수 있음
        // 2 : 리워드를 받음
        int grade = -1;

        // Counts stages, not medals. A stage counts only when it is in the map and has all three
        // medals. With levels 1 to 5 and levels 1, 2 and 4 at three medals, the count is 3.
        int acquiredMedal = 0;
        var map = LPCommon.instance.userStageLobbyInfo.levelPlayInfo;
        // The bounds are inclusive and are cast to short because the map is keyed by short.
        for (short i = (short) _stageData.startLevel; i <= (short) _stageData.endLevel; i++)
        {
            // 스테이지 정보가 있으면서 클리어를 한 스테이지(한 스테이지에 세개 다 획득한 경우만 클리어로 간주한다.)
            if (map.ContainsKey(i) &&
                map[i].nMedals == 3)
            {
                ++acquiredMedal;
            }
        }

        List<byte> rewardMedalNum = null;
        List<byte> rewardStatusMedalNum = null;

        // The reward map is loaded from storage on first need and cached in LPCommon, so later
        // nodes reuse it.
        if (LPCommon.instance.chapterRewardMap == null)
            LPCommon.instance.chapterRewardMap = NetworkProxy.instance.storage.getBonusLevelRewardMap();

        // Both maps are keyed by this node's index, which Init sets from the bonus level.
        if(LPCommon.instance.chapterRewardMap != null)
            LPCommon.instance.chapterRewardMap.TryGetValue((short) index, out rewardMedalNum);

        if (LPCommon.instance.chapterRewardReceiveStatusMap != null)
            LPCommon.instance.chapterRewardReceiveStatusMap.TryGetValue((short) index, out rewardStatusMedalNum);

        if (rewardMedalNum != null && rewardMedalNum.Count > 0)
        {
            if (rewardStatusMedalNum != null)
            {
                // 리워드를 받은 내역이 있는 경우
                // 최대 리워드 개수까지 검사한다.
                for (int i = rewardMedalNum.Count, j = 0; j < i; j++)
                {
                    if (rewardStatusMedalNum.Contains(rewardMedalNum[j]) != true)
                    {
                        // 안받은 일등 항목 검사
                        if (acquiredMedal >= rewardMedalNum[j])
                        {
                            grade = (int) 1;
                        }
                        else
                        {
                            grade = (int) 0;
                        }

                        break;
                    }
                }

                // 다 받기는 한 상태
                if (grade == -1)
                {
                    grade = (int) 2;
                }
            }
            else
            {
                //리워드를 받은 내역이 없는 경우 - 첫번째꺼만검사
                if (acquiredMedal >= rewardMedalNum[0])
                {
                    grade = (int) 1;
                }
                else
                {
                    grade = (int) 0;
                }
            }
        }
        else
        {
            // A missing or empty reward list counts as not yet earned.
            grade = (int) 0;
        }

        bool isOpen = false;

        // Grades 0 and -1 show the closed static object. Grade 1 shows the button sprite, meaning
        // the reward can be claimed. Grade 2 shows the grade widget, meaning the reward was
        // received. Only grades 1 and 2 mark the node as open.
        if (grade == -1)
        {
            _closedStatic.SetActive(true);
            sprite.gameObject.SetActive(false);
            _grade.gameObject.SetActive(false);
        }
        else if (grade == 0)
        {
            _closedStatic.SetActive(true);
            sprite.gameObject.SetActive(false);
            _grade.gameObject.SetActive(false);
        }
        else if (grade == 1)
        {
            _closedStatic.SetActive(false);
            sprite.gameObject.SetActive(true);
            _grade.gameObject.SetActive(false);
            isOpen = true;
        }
        else if (grade == 2)
        {
            _closedStatic.SetActive(false);
            sprite.gameObject.SetActive(false);
            _grade.gameObject.SetActive(true);
            isOpen = true;
        }

        if (isOpen)
        {
            // Medals 1 to 3 choose the bronze, silver or gold sprite and hide the bonus sprite and
            // image. Any other medal value turns isOpen back off, so no medal grade is shown.
            switch (_stageData.bonus.medal)
            {
                case 1:
                    _bonusGrade.spriteName = "medal_bronze";
                    _bonusSprite.GetComponent<UISprite>().enabled = false;
                    _bonusImage.GetComponent<UISprite>().enabled = false;
                    break;
                case 2:
                    _bonusGrade.spriteName = "medal_silver";
                    _bonusSprite.GetComponent<UISprite>().enabled = false;
                    _bonusImage.GetComponent<UISprite>().enabled = false;
                    break;
                case 3:
                    _bonusGrade.spriteName = "medal_gold";
                    _bonusSprite.GetComponent<UISprite>().enabled = false;
                    _bonusImage.GetComponent<UISprite>().enabled = false;
                    break;
                default:
                    isOpen = false;
                    _bonusSprite.GetComponent<UISprite>().enabled = true;
                    _bonusImage.GetComponent<UISprite>().enabled = true;
                    break;
            }
        }
        else
        {
            _bonusSprite.GetComponent<UISprite>().enabled = true;
            _bonusImage.GetComponent<UISprite>().enabled = true;
        }

        // The medal grade appears only when the node is open and the stage bonus has a medal from
        // 1 to 3.
        _bonusGrade.gameObject.SetActive(isOpen);
    }

    public void ShowGradeEffect()
    {
        // The coroutine is started by name, so it can also be stopped by name.
        StartCoroutine("_showGradeEffect");
    }

    /// <summary>
    /// Polls once per frame until the lobby reports ready, waits one second, then swaps the button
    /// sprite for the open effect.
    /// </summary>
    private IEnumerator _showGradeEffect()
    {
        if (NewLobbyControl.instance.isAllReady == false)
        {
            while (NewLobbyControl.instance.isAllReady == false)
            {
                yield return null;
            }
        }
        
        yield return new WaitForSeconds(1f);
        _openEffect.SetActive(true);
        sprite.gameObject.SetActive(false);
    }

    public void ShowLightEffect()
    {
        StartCoroutine("_showLightEffect");
    }

    /// <summary>
    /// Waits two seconds after the lobby is ready and plays "medal_light" for its clip length
    /// before hiding the light. Without an Animation component the light is shown and hidden in the
    /// same frame.
    /// </summary>
    private IEnumerator _showLightEffect()
    {
        if (NewLobbyControl.instance.isAllReady == false)
        {
            while (NewLobbyControl.instance.isAllReady == false)
            {
                yield return null;
            }
        }
        
        yield return new WaitForSeconds(2f);
        _lightMedal.gameObject.SetActive(true);
        Animation ani = _lightMedal.GetComponent<Animation>();
        if (ani != null)
        {
            ani.Play("medal_light");
            yield return new WaitForSeconds(ani["medal_light"].length);
        }
        _lightMedal.gameObject.SetActive(false);
    }

    public void ConnectLine(float time, System.Action next)
    {
        // The wrapper sets the backing field directly, not through the isLineShown setter, so
        // finishing does not refresh the texture again. It then calls the caller's callback if one
        // was given.
        StartCoroutine(_connectLine(time, () => { _isLineShown = true; if (next != null) next(); }));
    }

    /// <summary>
    /// Fades the dots out in 0.2 second steps. When time is over 0.2, unit is time/0.2; otherwise
    /// unit is 0.2. For time 1.0, unit is 5 and delta is 0.2, so the dot alpha goes 0.8, 0.6, 0.4,
    /// 0.2, about 0 over five steps. For time 0.1, delta is 5 and one step ends the loop.
    /// </summary>
    private IEnumerator _connectLine(float time, System.Action next)
    {
        UpdateSpriteTexture();
        SetSpriteTexture("reward_level_base");

        _dotAnchor.SetActive(true);

        float alpha = 0f;
        float unit = time > 0.2f ? time / 0.2f : 0.2f;
        float delta = 1f / unit;
        while (alpha < 1f)
        {
            alpha += delta;
            for (int i = 0; i < _dot.Length; i++)
            {
                _dot[i].alpha = 1f - alpha;
            }

            yield return new WaitForSeconds(0.2f);
        }

        _dotAnchor.SetActive(true);
        // The open light is turned on only after the fade loop ends, just before the callback
        // runs.
        _lightOpen.gameObject.SetActive(true);

        if (next != null) next();
    }

    public override void InitButtonAnim()
    {
        // The base method stops the animation and resets the button scale; this override also
        // resets the node's own scale.
        base.InitButtonAnim();
        transform.localScale = Vector3.one;
    }

    public override void OnDestroy()
    {
        base.OnDestroy();
        _lightOpen = null;
        _lightMedal = null;
        _grade = null;
        _dot = null;
        _dotAnchor = null;
        _anchor = null;
    }

    public override void Init(LobbyData data, Transform anchor, HorizontalStage control = null)
    {
        base.Init(data, anchor, control);
        if (data != null)
        {
            // data must be a BonusData, or this cast throws.
            var bd = (BonusData) data;
            index = bd.level;
            flip = bd.flip;
            medal = bd.medal;
            direction = bd.direction;
            if (NewStageLevelTool.instance == false)
            {
                // A linear search keeps the first stage whose bonus level equals this node's
                // level. UpdateStatus, reached through SetEnable below, reads the entry found
                // here.
                List<HorizontalStageData> list = HorizontalStageController.instance._listItems;
                for (int i = list.Count, j = 0; j < i; j++)
                {
                    if (list[j].bonus != null && list[j].bonus.level == bd.level)
                    {
                        _stageData = list[j];
                        break;
                    }
                }
            }

            // _stage was set by the base Init, because data is non-null on this path.
            SetEnable(!_stage.isLocked);
            UpdatePosition();
            UpdateRoadSprite();
        }
        gameObject.transform.localScale = Vector3.one;
    }

    public override LobbyData MakeNewData()
    {
        var newData = new BonusData();
        return newData;
    }

    public override LobbyData GetData()
    {
        var data = (BonusData) base.GetData();
        // The saved level is derived from the stage, not from index. For example, stage index 2
        // saves level 10003. The medal is not written back.
        data.level = 10001 + _stage.Index;
        data.flip = flip;
        data.direction = direction;
        return data;
    }

    public void OnButtonClickedBonus()
    {
        if (_stage.isLocked)
            return;

        // Stages at or beyond the last unlocked stage ignore taps.
        if (_stageData.index >= LPCommon.instance.lastUnlockStage)
            return;

        NewbieDotController.Send("scene", "touch", "lobby", "level" + _index);

        // When the helper reports the device as offline, it shows the hint and the tap ends here.
        if (NetworkProxy.CheckOfflineAndShowHint("offline_need_network"))
        {
            return;
        }

        if (NewStageLevelTool.instance == null)
        {
            // The current medal is stored before the reward request, so LPCommon can compare it
            // later.
            LPCommon.instance.prevGrade = medal;
            StartCoroutine(OnPlayBonus());
        }
    }

    /// <summary>
    /// Input stays disabled for the length of the "button_press" clip so the press cannot repeat.
    /// Without an Animation component the reward request is sent at once.
    /// </summary>
    private IEnumerator OnPlayBonus()
    {
        Speaker.instance.Play(SoundTags.IG_FX_LEVEL_CLICK);
        Animation ani = _anchor.GetComponent<Animation>();
        if (ani)
        {
            LobbyUIControl.instance.SetInputEnabled(false, true);
            ani.Play();
            yield return new WaitForSeconds(ani["button_press"].length);
            LobbyUIControl.instance.SetInputEnabled(true, true);
        }

        _stage.REQGetMapRewardInfo();
    }

    public override void OnButtonC()
    {
        // The flip cycles Nothing, Horizontally, Vertically, Both, then back to Nothing.
        switch (flip)
        {
            case UISprite.Flip.Nothing:
                flip = UISprite.Flip.Horizontally;
                break;
            case UISprite.Flip.Horizontally:
                flip = UISprite.Flip.Vertically;
                break;
            case UISprite.Flip.Vertically:
                flip = UISprite.Flip.Both;
                break;
            case UISprite.Flip.Both:
                flip = UISprite.Flip.Nothing;
                break;
        }

        UpdatePosition();
        UpdateRoadSprite();
        Logger.Log("sprite.flip = " + sprite.flip);
    }

    public override void OnButtonD()
    {
        // The direction cycles None, Left, Right, None. OnButtonA cycles in the opposite order.
        switch (direction)
        {
            case RoadDirection.None:
                direction = RoadDirection.Left;
                break;
            case RoadDirection.Left:
                direction = RoadDirection.Right;
                break;
            case RoadDirection.Right:
                direction = RoadDirection.None;
                break;
        }

        UpdatePosition();
        UpdateRoadSprite();
    }

    public override void OnButtonA()
    {
        switch (direction)
        {
            case RoadDirection.None:
                direction = RoadDirection.Right;
                break;
            case RoadDirection.Left:
                direction = RoadDirection.None;
                break;
            case RoadDirection.Right:
                direction = RoadDirection.Left;
                break;
        }

        UpdatePosition();
        UpdateRoadSprite();
    }

    public override void OnButtonLeftArrow()
    {
        // Adds 90 degrees and wraps at 360, so 270 becomes 0.
        float angle = rotate.z;
        angle += 90f;
        if (angle >= 360) angle -= 360;
        rotate = new Vector3(0f, 0f, angle);
        UpdatePosition();
        UpdateRoadSprite();
    }

    public override void OnButtonRightArrow()
    {
        // Subtracts 90 degrees and wraps below 0, so 0 becomes 270.
        float angle = rotate.z;
        angle -= 90f;
        if (angle < 0) angle += 360;
        rotate = new Vector3(0f, 0f, angle);
        UpdatePosition();
        UpdateRoadSprite();
    }

    public override void ShowOpenEffect()
    {
        StartCoroutine("_showOpenEffect");
    }

    /// <summary>
    /// Waits one frame, then borrows a pooled effect and parents it here at zero offset and unit
    /// scale. It waits for the sprite animation to finish before returning the effect to the pool.
    /// </summary>
    private IEnumerator _showOpenEffect()
    {
        yield return null;
        Speaker.instance.Play(SoundTags.IG_FX_MEDAL);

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
}
