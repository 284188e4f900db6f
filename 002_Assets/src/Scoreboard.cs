/*
 * Keeps the stage score, combo, grade thresholds and the active mission, and turns each captured
 * piece into mission progress. AddMission attaches a Mission subclass as a component on the same
 * object, and ReadMission and WriteMission convert the level's mission section to and from
 * dictionaries. IsAchieved asks the mission whether the stage is cleared. Capture either flies a
 * pooled copy of the piece to the mission UI and defers the display update to OnBaseHoldCaptured,
 * or updates the counts at once. Awake sets the static instance that Mission's constructor reads,
 * so the Scoreboard must be awake before any mission is added.
 */
using System;
using System.Collections;
using System.Collections.Generic;
using Calvirix;
using UnityEngine;

[ExecuteInEditMode]
public class Scoreboard : MonoBehaviour
{
    private SecInt _gradePointOne;

    private SecInt _gradePointTwo;

    private SecInt _gradePointThree;

    /// <summary>
    /// Highest turn at which IsAchieved has reported a clear; Initialize resets it.
    /// </summary>
    private int _clearTurn = 0;

    /// <summary>
    /// Captures started in the current frame; it staggers flight times and is zeroed in LateUpdate.
    /// </summary>
    private int _captureCountOneFrame;

    [SerializeField]
    private Mission _mission;

    private SecInt _score;

    private SecInt _bonus;

    private SecInt _bonusRatio;

    private SecInt _combo;

    private float _matchTime;

    [SerializeField]
    private Stage _stage;

    [SerializeField]
    private MissionType _missionType = MissionType.None;

    public MissionType missionType
    {
        get
        {
            return this._missionType;
        }
    }

    public int gradePointOne
    {
        get
        {
            return this._gradePointOne;
        }
        set
        {
            this._gradePointOne = value;
        }
    }

    public int gradePointTwo
    {
        get
        {
            return this._gradePointTwo;
        }
        set
        {
            this._gradePointTwo = value;
        }
    }

    public int gradePointThree
    {
        get
        {
            return this._gradePointThree;
        }
        set
        {
            this._gradePointThree = value;
        }
    }

    public int clearTurn
    {
        get
        {
            return this._clearTurn;
        }
        set
        {
            this._clearTurn = value;
        }
    }

    /// <summary>
    /// Flights in progress: raised when an animation starts and lowered when it lands.
    /// </summary>
    public int capturingCount { get; private set; }

    private void OnDestroy()
    {
        instance = null;
        _gradePointOne = null;
        _gradePointTwo = null;
        _gradePointThree = null;
        _mission = null;
        _score = null;
        _combo = null;
        _bonus = null;
        _stage = null;
    }

    /// <summary>
    /// Resets the per-frame counter after all Update calls, so stagger offsets restart each frame.
    /// </summary>
    private void LateUpdate()
    {
        _captureCountOneFrame = 0;
    }

    /// <summary>
    /// Forces one ≤ two ≤ three by clamping downward from the top. For example, (3000, 8000, 5000)
    /// becomes (3000, 5000, 5000), and (9000, 8000, 5000) becomes (5000, 5000, 5000).
    /// </summary>
    public void SetGradePoint(int one, int two, int three)
    {
        if (two > three)
        {
            two = three;
        }
        if (one > two)
        {
            one = two;
        }
        gradePointOne = one;
        gradePointTwo = two;
        gradePointThree = three;
    }

    /// <summary>
    /// Same clamp, but the adjusted values are also written back to the caller's variables.
    /// </summary>
    public void SetGradePoint(ref int one, ref int two, ref int three)
    {
        if (two > three)
        {
            two = three;
        }
        if (one > two)
        {
            one = two;
        }
        gradePointOne = one;
        gradePointTwo = two;
        gradePointThree = three;
    }

    public Mission mission
    {
        get
        {
            return this._mission;

        }
    }

    /// <summary>
    /// Builds {"scores": [one, two, three], "condition": class name, &lt;class name&gt;: mission
    /// data}. ReadMission parses the condition as a MissionType, so a round trip needs the class
    /// name to equal an enum name. If no mission is cached, it looks for a Mission component on
    /// this object before giving up with null.
    /// </summary>
    public object WriteMission()
    {
        Dictionary<string, object> dictionary = new Dictionary<string, object>();
        if (_mission == null)
        {
            _mission = (base.gameObject.GetComponent<Mission>());
        }
        if (_mission == null)
        {
            Logger.LogError("empty condition");
            return null;
        }
        List<object> list = new List<object>();
        list.Add(gradePointOne);
        list.Add(gradePointTwo);
        list.Add(gradePointThree);
        dictionary["scores"] = list;
        string name = _mission.GetType().Name;
        dictionary["condition"] = name;
        dictionary[name] = _mission.Write();
        return dictionary;
    }


    /// <summary>
    /// Defaults are all three grade thresholds at 5000, a GoalScore mission and the clear turn
    /// reset.
    /// </summary>
    public void Initialize()
    {
        SetGradePoint(5000, 5000, 5000);
        AddMission(MissionType.GoalScore);
        _clearTurn = 0;
    }

    /// <summary>
    /// Object.Destroy takes effect later in the frame, so the field is cleared at once to stop
    /// further calls reaching the old mission.
    /// </summary>
    public void RemoveMission()
    {
        _missionType = MissionType.None;
        if ((bool)_mission)
        {
            UnityEngine.Object.Destroy(_mission);
            _mission = null;
        }
    }

    /// <summary>
    /// Replaces any current mission with a new component of the class matching type. None, or a
    /// type with no case, logs an error, leaves _missionType set and _mission null, and returns
    /// null. Callers use that null to skip configuration.
    /// </summary>
    public Mission AddMission(MissionType type)
    {
        RemoveMission();
        Type type2 = null;
        _missionType = type;
        switch (_missionType)
        {
            case MissionType.GoalScore:
                type2 = typeof(GoalScore);
                break;
            case MissionType.BlockClear:
                type2 = typeof(BlockClear);
                break;
            case MissionType.JellyClear:
                type2 = typeof(JellyClear);
                break;
            case MissionType.CakeMove:
                type2 = typeof(CakeMove);
                break;
            case MissionType.EggClear:
                type2 = typeof(EggClear);
                break;
            case MissionType.HyperClear:
                type2 = typeof(HyperClear);
                break;
            case MissionType.ThiefClear:
                type2 = typeof(ThiefClear);
                break;
            case MissionType.BossClear:
                type2 = typeof(BossClear);
                break;
            case MissionType.Collect:
                type2 = typeof(Collect);
                break;
            case MissionType.None:
                break;
        }
        if (type2 == null)
        {
            Logger.LogError("Condition is wrong : " + _missionType);
            return null;
        }
        _mission = gameObject.AddComponent(type2) as Mission;
        if (_mission == null)
        {
            Logger.LogError("AddComponent is Failed  : " + type2);
            return null;
        }
        return _mission;
    }

    public void SetMission(ICollection dict)
    {
        if ((bool)_mission)
        {
            _mission.Read(dict);
        }
    }

    /// <summary>
    /// Expects the shape WriteMission produces, with the scores as boxed longs. The mission is
    /// created before its thresholds and data are applied, because SetMission only forwards to an
    /// existing mission. Inside it, Read calls SetUI, which reads the grade points just set.
    /// </summary>
    public void ReadMission(Dictionary<string, object> dict)
    {
        List<object> list = (List<object>)dict["scores"];
        string text = (string)dict["condition"];
        _missionType = (MissionType)EnumHelper.Parse(typeof(MissionType), text);
        if ((bool)AddMission(missionType))
        {
            SetGradePoint((int)((long)list[0]), (int)((long)list[1]), (int)((long)list[2]));
            SetMission((ICollection)dict[text]);
        }
    }

    /// <summary>
    /// Answers false when no mission is attached; otherwise the mission decides.
    /// </summary>
    public bool Achieve(int category, int count = 0)
    {
        return (this.mission != null) && mission.Achieve(category, count);
    }

    /// <summary>
    /// Called per captured piece, and requires an attached mission because GetMissionInfo is called
    /// first. For each mission type with a UI goal, it picks the objective category. If the goal
    /// position exists and progress remains, it takes a pooled object and styles it like the piece.
    /// JellyClear, BlockClear and CakeMove call UpdateCount here, and HyperClear does so only when
    /// count is positive.
    /// </summary>
    public void Capture(BaseHold baseHold, int category, int count = 0, int hyperCategory = 0, int comboHyperCategory = 0)
    {
        GameObject flyObject = null;
        Vector3 position = Vector3.zero;
        Vector3 goalPosition = Vector3.zero;
        int missionInfo = mission.GetMissionInfo(category);
        MissionType missionType = _missionType;

        int missionCategory = 0;
        switch (_missionType)
        {
            case MissionType.JellyClear:
                missionCategory = 0;
                goalPosition = GameUIControl.instance.background.GetGoalPosition(MissionType.JellyClear, 0);
                if (goalPosition != Vector3.zero && BaseHold.jellyCount > 0)
                {
                    goalPosition.z = -200f;
                    position = baseHold.transform.position;
                    position.z = -200f;
                    flyObject = StageObject.flyweights.Acquire(63).go;
                    if (flyObject != null)
                    {
                        Jelly jelly = flyObject.GetComponent<Jelly>();
                        if (jelly != null)
                        {
                            jelly.durability = 2;
                        }
                    }
                }
                mission.UpdateCount(missionCategory, count);
                break;
            case MissionType.BlockClear:
                missionCategory = category;
                goalPosition = GameUIControl.instance.background.GetGoalPosition(MissionType.BlockClear, category);
                if (goalPosition != Vector3.zero && missionInfo > 0)
                {
                    goalPosition.z = -200f;
                    position = baseHold.transform.position;
                    position.z = -200f;
                    flyObject = StageObject.flyweights.Acquire(0).go;
                    if (flyObject != null)
                    {
                        Jewel jewel = flyObject.GetComponent<Jewel>();
                        if (jewel != null)
                        {
                            jewel.category = (Category)category;
                        }
                    }
                }
                mission.UpdateCount(missionCategory, count);
                break;
            case MissionType.CakeMove:
                missionCategory = category;
                goalPosition = GameUIControl.instance.background.GetGoalPosition(MissionType.CakeMove, category);
                if (goalPosition != Vector3.zero && missionInfo > 0)
                {
                    goalPosition.z = -200f;
                    position = baseHold.transform.position;
                    position.z = -200f;
                    flyObject = StageObject.flyweights.Acquire(0).go;
                    if (flyObject != null)
                    {
                        Jewel jewel = flyObject.GetComponent<Jewel>();
                        if (jewel != null)
                        {
                            jewel.EquipCupCake((Equipment)category, false);
                        }
                    }
                }
                mission.UpdateCount(missionCategory, count);
                break;
            case MissionType.HyperClear:
                // A combo category, when given, takes precedence over the single hyper category.
                // missionInfo is read again because the earlier lookup used the raw category.
                if (comboHyperCategory == 0)
                {
                    missionCategory = (int)HyperClear.GetCategory((HyperCategory)hyperCategory);
                }
                else
                {
                    missionCategory = (int)HyperClear.GetCategory((HyperCategory)comboHyperCategory);
                }
                goalPosition = GameUIControl.instance.background.GetGoalPosition(MissionType.HyperClear, missionCategory);
                missionInfo = mission.GetMissionInfo(missionCategory);
                if (goalPosition != Vector3.zero && missionInfo > 0)
                {
                    goalPosition.z = -200f;
                    position = baseHold.transform.position;
                    position.z = -200f;
                    flyObject = StageObject.flyweights.Acquire(0).go;
                    if (flyObject != null)
                    {
                        Jewel jewel = flyObject.GetComponent<Jewel>();
                        if (jewel != null)
                        {
                            jewel.category = (Category)category;
                            jewel.DisplayHyper((Category)category, (HyperCategory)hyperCategory);
                        }
                    }
                }
                if (count > 0)
                {
                    mission.UpdateCount(missionCategory, count);
                }
                break;
        }
        // With a flight, the path runs through a midpoint 50 units along x toward the goal, and
        // the duration scales with path length. For example, from (0,0) to (240,300) the midpoint
        // is (50,0) and the path is about 50 + 355 = 405. That gives 0.2 × 405 / 120 ≈ 0.675 s,
        // which is kept within 0.6 to 1 s.
        if (flyObject != null)
        {
            flyObject.transform.position = position;
            Vector3 midPoint = position;
            Vector3 direction = goalPosition - position;
            // Replaces the vertical component with the start's y before normalising; the midpoint
            // itself moves only in x.
            direction.y = position.y;
            direction.Normalize();
            midPoint.x += direction.x * 50f;
            float pathLength = Vector3.Distance(position, midPoint) + Vector3.Distance(midPoint, goalPosition);
            Vector3[] path = new Vector3[] { position, midPoint, goalPosition };
            float time = 0.2f * (pathLength / 120f);
            // Adds 0, 0.1 or 0.2 s by order within the frame, so pieces captured together arrive
            // one after another. A third capture would turn 0.675 s into 0.875 s.
            float extraTime = Mathf.Clamp(0.1f * (_captureCountOneFrame % 3), 0f, 0.3f);
            time = (Mathf.Clamp(time, 0.6f, 1f) + extraTime);
            // Carries everything OnBaseHoldCaptured needs, handed over through iTween's
            // oncompleteparams.
            Dictionary<string, object> dictionary = new Dictionary<string, object>();
            dictionary["baseHold"] = baseHold;
            dictionary["target"] = flyObject;
            dictionary["missionType"] = missionType;
            dictionary["category"] = missionCategory;
            dictionary["count"] = count;
            float normalScale = GameUIControl.instance.background.GetNormalScale(missionType, missionCategory);
            dictionary["normalScale"] = new Vector3(normalScale, normalScale, normalScale);
            // Jelly pieces grow from nothing to full size over the flight. Other pieces shrink to
            // 0.6 during the last 60% after a 40% delay; a 0.875 s flight, for example, starts
            // shrinking at 0.35 s and shrinks for 0.525 s.
            if (_missionType == MissionType.JellyClear)
            {
                flyObject.transform.localScale = Vector3.zero;
                iTween.ScaleTo(flyObject, iTween.Hash(new object[]{
							"scale",
							new Vector3(1f, 1f, 1f),
							"time",
							time,
							"easetype",
							iTween.EaseType.easeInSineEx
						}));
            }
            else
            {
                iTween.ScaleTo(flyObject, iTween.Hash(new object[]{
							"scale",
							new Vector3(0.6f, 0.6f, 0.6f),
							"time",
							time * 0.6f,
							"easetype",
							iTween.EaseType.easeInSineEx,
							"delay",
							time * 0.4f
						}));
            }
            // On arrival, iTween calls OnBaseHoldCaptured on this object by name, so renaming that
            // method breaks the callback.
            iTween.MoveTo(flyObject, iTween.Hash(new object[]{
						"path",
						path,
						"orienttopath",
						false,
						"time",
						time,
						"easetype",
						iTween.EaseType.easeInSineEx,
						"oncomplete",
						"OnBaseHoldCaptured",
						"oncompletetarget",
						base.gameObject,
						"oncompleteparams",
						dictionary
					}));
            _captureCountOneFrame++;
            capturingCount++;
        }
        else if (_missionType != MissionType.HyperClear || count > 0)
        {
            // Reached without a flight, and for HyperClear only when count is positive. Mission
            // types outside the switch get their UpdateCount here, since the four handled ones
            // already had it. Every type then gets an immediate display update.
            if (_missionType != MissionType.JellyClear && _missionType != MissionType.BlockClear && _missionType != MissionType.CakeMove && _missionType != MissionType.HyperClear)
            {
                mission.UpdateCount(category, count);
            }
            mission.UpdateCountForDisplay(category, count);
        }
    }

    /// <summary>
    /// Landing handler: ends the flight and restores the pooled object's scale before releasing it,
    /// so its next use starts at full size. It then applies the deferred display update and lets
    /// the piece check for a stage clear. Finally, the mission icon is set to 1.2 times its normal
    /// scale and tweened back over 0.1 s.
    /// </summary>
    private void OnBaseHoldCaptured(Dictionary<string, object> args)
    {
        capturingCount--;
        GameObject gameObject = (GameObject)args["target"];
        iTween.Stop(gameObject);
        gameObject.transform.localScale = Vector3.one;
        StageObject.flyweights.Release(gameObject);
        MissionType missionType = (MissionType)args["missionType"];
        int category = (int)args["category"];
        int count = (int)args["count"];
        if (missionType != MissionType.HyperClear || count > 0)
        {
            mission.UpdateCountForDisplay(category, count);
        }
        ((BaseHold)args["baseHold"]).CheckStageClear();
        Transform transform = GameUIControl.instance.background.GetTransform(missionType, category);
        if (transform != null)
        {
            transform.localScale = (Vector3)args["normalScale"] * 1.2f;
            iTween.ScaleTo(transform.gameObject,(Vector3)args["normalScale"],0.1f);
        }
    }

    public float GetAchivedRatio(int category)
    {
        return this.mission.GetAchivedRatio(category);
    }

    /// <summary>
    /// Asks the mission, passing the stage's controls. On success, it records the larger of the
    /// previous clearTurn and the current turn.
    /// </summary>
    public bool IsAchieved()
    {
        if ((bool)_mission)
        {
            bool flag = _mission.IsAchieved(_stage.controls);
            if (flag)
            {
                _clearTurn = Mathf.Max(_clearTurn, _stage.controls.turn);
            }
            return flag;
        }
        return false;
    }

    public static Scoreboard instance { get; private set; }

    /// <summary>
    /// Sets the singleton before any mission can be added and creates each SecInt so that the
    /// properties have values to read.
    /// </summary>
    private void Awake()
    {
        instance = this;
        _score = new SecInt(0);
        _bonus = new SecInt(0);
        _combo = new SecInt(0);
        _bonusRatio = new SecInt(20);
        _gradePointOne = new SecInt(0);
        _gradePointTwo = new SecInt(0);
        _gradePointThree = new SecInt(0);
    }

    private void Start()
    {
    }

    public void Reset()
    {
        score = 0;
    }

    /// <summary>
    /// Setting the score also pushes it to the UI through the mission's UpdateScore.
    /// </summary>
    public int score
    {
        get
        {
            return (int)this._score;
        }
        set
        {
            this._score = value;
            if (mission)
            {
                mission.UpdateScore(_score);
            }
        }
    }

    /// <summary>
    /// Shows the golden-time bonus gathered by Record since the last call, if there is any, and
    /// starts a new tally.
    /// </summary>
    public void ShowBonusScore()
    {
        if (_bonus > 0)
        {
            Logger.Log("_bonus = " + _bonus);
            GameUIControl.instance.SetBonusScore(_bonus);
        }
        _bonus = 0;
    }

    /// <summary>
    /// Gives 0 below gradePointOne, then 1, 2 or 3 for each threshold met. With thresholds
    /// 3000/5000/5000, a score of 4000 is grade 1 and 5000 jumps straight to 3.
    /// </summary>
    public byte grade
    {
        get
        {
            byte result = 0;
            if (score >= gradePointThree)
            {
                result = 3;
            }
            else if (score >= gradePointTwo)
            {
                result = 2;
            }
            else if (score >= gradePointOne)
            {
                result = 1;
            }
            return result;
        }
    }

    public int combo
    {
        get
        {
            return this._combo;
        }
        set
        {
            this._combo = value;
        }
    }

    /// <summary>
    /// Each match extends the combo and plays one of eleven consecutive SoundTags values at random;
    /// Random.Range with ints excludes the upper bound 11.
    /// </summary>
    public void Match()
    {
        this.combo++;
        this._matchTime = Time.time;
        int index = UnityEngine.Random.Range( 0, 11 );
        Speaker.instance.Play((SoundTags)(88 + index));
    }

    /// <summary>
    /// Base points per piece depend on sequence length, or are 40 when merged, so a plain 4-long
    /// sequence gives 30 × 4 = 120. Lengths other than 3, 4 or 5 that are not merged score 0.
    /// </summary>
    private int SeedPoint(Sequence seq)
    {
        int num = 0;
        int count = seq.Count;
        if (seq.merged)
        {
            num = 40;
        }
        else if (count == 3)
        {
            num = 20;
        }
        else if (count == 4)
        {
            num = 30;
        }
        else if (count == 5)
        {
            num = 40;
        }
        return num * seq.Count;
    }

    /// <summary>
    /// Multiplies by the current combo, so 120 at combo 3 records 360, and at combo 0 it adds
    /// nothing.
    /// </summary>
    public void Record(Sequence seq)
    {
        int num = this.SeedPoint(seq);
        num *= combo;
        this.Record(num);
    }

    /// <summary>
    /// goldenTimeBonus is a percentage added on top. For example, 360 points at 50 gives 180 extra,
    /// 540 in total, and the 180 is also tallied in _bonus for ShowBonusScore.
    /// </summary>
    public void Record(int point)
    {
        if (LPCommon.instance.goldenTimeBonus > 0)
        {
            int num = (int)(point * LPCommon.instance.goldenTimeBonus / 100f);
            point += num;
            _bonus += num;
        }
        this.score += point;
    }

    public int GetMissionInfo(int category)
    {
        return mission.GetMissionInfo(category);
    }

    public void UpdateUI()
    {
        mission.UpdateUI();
    }
}
