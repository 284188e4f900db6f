using System;
using System.Collections.Generic;
using System.Linq;
using System.Reflection;
using UnityEngine;
using UnityEngine.SceneManagement;

/// <summary>
/// The Stage scene's content beyond the scripts on its objects (GameHost.RegisterScenes): the board
/// cell prefab, the stage's Flyweights templates, the HUD's references and arrays, the stage's buttons,
/// and the popups of a level (start, tutorial, pause, out of moves). Only what playing a level needs.
/// </summary>
public static partial class SceneContent
{
    /// <summary>
    /// RegisterStage and StageLoaded both take the cell prefab by this path, so the two must stay
    /// the same.
    /// </summary>
    const string BaseHoldPrefab = "Prefabs/Stage/BaseHold";

    /// <summary>
    /// Edits the loaded prefab itself, not an instance, so every later Resources.Load of it and
    /// every cell that Stage instantiates from it has the collider size and the cleared fields.
    /// </summary>
    static partial void RegisterStage()
    {
        // Stage.InitBaseHold instantiates Stage._baseholdPrefab for each of the 9 x 11 cells; Stage.SelectBaseHold
        // finds the touched cell by its collider (Physics.Raycast), a cell of the board (Stage.BASE_DIS_X x BASE_DIS_Y)
        Resources.RegisterPrefab(BaseHoldPrefab, (string.Empty, typeof(BaseHold)), (string.Empty, typeof(BoxCollider)));
        BaseHold cell = Resources.Load<GameObject>(BaseHoldPrefab).GetComponent<BaseHold>();
        // With the collider as wide and high as the cell spacing, neighbouring cells touch without
        // overlap, so a ray anywhere on the board hits one cell; the depth of 1 gives the ray a
        // volume to hit.
        cell.GetComponent<BoxCollider>().size = new Vector3(Stage.BASE_DIS_X, Stage.BASE_DIS_Y, 1f);
        // a cell starts empty: BaseHold's _jewel, _conveyor, _oppositeEntrance and _oppositeExit are what
        // AddJewel / EquipConveyor / SetMapData set at run time (Stage.UpdateBaseHoldInfo pairs the holes); the prefab holds None
        foreach (string field in new[] { "_jewel", "_conveyor", "_oppositeEntrance", "_oppositeExit" })
        {
            // The names must match BaseHold's fields: for an unknown name f is null and GetValue
            // throws.
            FieldInfo f = typeof(BaseHold).GetField(field, Fields);
            // Read before clearing, so whatever the registration put there can still be destroyed
            // below.
            UnityEngine.Object made = (UnityEngine.Object)f.GetValue(cell);
            f.SetValue(cell, null);
            // Only a Component is destroyed, together with its GameObject; a null value is only
            // cleared. DestroyImmediate removes it at once, where Destroy would wait for the end
            // of the frame.
            if (made is Component c) UnityEngine.Object.DestroyImmediate(c.gameObject);
        }
        RegisterLevelPopups();
    }

    /// <summary>The level start popup's buttons, named only by the popup prefab: path in the prefab, LevelStartPopup's method.</summary>
    static readonly (string button, string method)[] LevelStartButtons =
    {
        // play (TutorialControl finds it at Popup/prot/play_button) and close
        ("Popup/prot/play_button", "OnPlayButtonClicked"),
        ("Popup/close_button", "OnCloseButtonClicked"),
    };

    /// <summary>The popups and prefabs of a level: its start, the tutorial's steps, pause, out of moves.</summary>
    static void RegisterLevelPopups()
    {
        GameObject levelStart = Resources.Load<GameObject>("Prefabs/Popup/LevelStartPopup");
        var popup = levelStart.GetComponent<LevelStartPopup>();
        // Find returns null for a path the prefab lacks, so a renamed button throws here rather
        // than going unwired.
        foreach (var (button, method) in LevelStartButtons) Wire(popup, levelStart.transform.Find(button).gameObject, method);
        // LevelStartPopup.ShowAni (the level start tutorials, TutorialManager.TutorialByOpenStartPanel) has no caller in code: an event of the popup's appear animation
        levelStart.AddComponent<AppearAnimationEvent>().function = "ShowAni";
        // the boosters' toggles (+3 moves, rainbow ball, mix ball: LevelStartPopup.getItemIndex) call SelectItem01..03 when switched
        for (int i = 0; i < popup._itemToggle.Length; i++) popup._itemToggle[i].onChange.Add(new EventDelegate(popup, "SelectItem0" + (i + 1)));
        // TutorialControl shows the tutorials' steps in this prefab: a touch on its background goes on to the
        // next step (Tutorial_0_Control.BackGroundTouch), its skip button ends the tutorial; neither is named by code
        const string tutorialPrefab = "Prefabs/Stage/Tutorial/Tutorial_0_Control";
        // Registered before the Load below, so the loaded prefab already carries
        // Tutorial_0_Control.
        Resources.RegisterPrefab(tutorialPrefab, (string.Empty, typeof(Tutorial_0_Control)));
        GameObject tutorial = Resources.Load<GameObject>(tutorialPrefab);
        Wire(tutorial.GetComponent<Tutorial_0_Control>(), tutorial.transform.Find("bg").gameObject, "BackGroundTouch");
        Wire(tutorial.GetComponent<Tutorial_0_Control>(), "_skipButton", "SkipButtonClicked");
        // PausePopup's sound switches: each state shows its own button (On / Off), named only by the prefab
        GameObject pause = Resources.Load<GameObject>("Prefabs/Popup/PausePopup");
        foreach (string button in new[] { "_BGMOn", "_BGMOff", "_EFFOn", "_EFFOff" })
        {
            // The method name is built from the field name without its underscore: "_BGMOn" gives
            // "OnBGMOnButtonClicked", "_EFFOff" gives "OnEFFOffButtonClicked".
            Wire(pause.GetComponent<PausePopup>(), button, "On" + button.Substring(1) + "ButtonClicked");
        }
        // out of moves: FailureUseItemPopup (continue with a +5 moves item) and ContinuePopup (+5 moves for ruby);
        // their continue and stop buttons are named only by the prefabs
        foreach (var (outOfMoves, script, method) in new[]
        {
            ("Prefabs/Popup/FailureUseItemPopup", typeof(FailureUseItemPopup), "UseItem"),
            ("Prefabs/Popup/ContinuePopup", typeof(ContinuePopup), "OnButtonClickedPurchaseMove"),
        })
        {
            // GetComponent(Type) is typed Component, hence the cast; both popup scripts are
            // MonoBehaviours.
            var owner = (MonoBehaviour)Resources.Load<GameObject>(outOfMoves).GetComponent(script);
            Wire(owner, "_buttonContinue", method);
            // Both popups stop through a method of the same name.
            Wire(owner, "_buttonStop", "OnButtonClickedStop");
        }
        // ContinuePopup.itemType shows the goods offered: the +5 moves and a package's two more items
        SetArray("Prefabs/Popup/ContinuePopup", typeof(ContinuePopup), "_items", 3);
    }

    static partial void StageLoaded(Scene scene)
    {
        // Every loaded scene reaches this method; only the Stage scene gets this content.
        if (scene.name != "Stage") return;
        // FindObjectOfType returns the first Stage found, so the scene is taken to hold only one.
        Stage stage = UnityEngine.Object.FindObjectOfType<Stage>();
        // Stage._baseholdPrefab: the cell prefab (not an object of the scene)
        Replace(stage, "_baseholdPrefab", Resources.Load<GameObject>(BaseHoldPrefab).GetComponent<BaseHold>());
        // StageObject.flyweights (the scene's "Flyweights"): the board's pieces, obstacles and effects by Fly.Indexer
        typeof(Flyweights).GetField("_templates", Fields).SetValue(GameHost.FindAny("Flyweights").GetComponent<Flyweights>(), StageFlyweights());
        // CollectPack.Initialize / SetMissionCollect: the one collect item
        SetSceneArray(UnityEngine.Object.FindObjectOfType<CollectPack>(), "items", 1);
        foreach (var (script, field, path) in StageReferences)
        {
            // A script missing from the scene makes owner null and the next line throw.
            Component owner = UnityEngine.Object.FindObjectOfType(script) as Component;
            // The field's declared type chooses the component: the first component of that type on
            // the object at the path, and First throws if the object has none.
            Replace(owner, field, GameHost.FindAny(path).GetComponents(owner.GetType().GetField(field, Fields).FieldType).First());
        }
        // the in-game items' buttons (EZGUI buttons calling GameUIControl.OnButtonItemA..F, named only by the scene)
        GameUIControl ui = UnityEngine.Object.FindObjectOfType<GameUIControl>();
        foreach (var (button, method) in ItemButtons) Wire(ui, button, method);
        // the stage's camera is the main one (Camera.main in Stage.SelectBaseHold)
        GameHost.FindAny("Main Camera").tag = "MainCamera";
        Background hud = UnityEngine.Object.FindObjectOfType<Background>();
        // Background.Initialize: the backgrounds (a chapter's 1 or 2, bear park 2, the daily level 3) and the bear and its decoration per actor 1..3
        SetSceneArray(hud, "_BGList", 4);
        SetSceneArray(hud, "_bearList", 3);
        SetSceneArray(hud, "_zhuangshiList", 3);
    }

    /// <summary>GameUIControl's item buttons and the methods they call: hammer, magic stick, +5 moves (shoes), refresh, magic glove, bomb trigger.</summary>
    static readonly (string button, string method)[] ItemButtons =
    {
        ("_itemHammerButton", "OnButtonItemA"),
        ("_itemRainbowButton", "OnButtonItemB"),
        ("_itemMovePlusButton", "OnButtonItemC"),
        ("_itemRefreshButton", "OnButtonItemD"),
        ("_itemMagicSwapButton", "OnButtonItemE"),
        ("_itemBombTriggerButton", "OnButtonItemF"),
    };

    /// <summary>
    /// The trailing slash lets a path below be appended directly: MissionTarget + "Mission
    /// Score/Score".
    /// </summary>
    const string MissionTarget = "Game/GameUIControl/Bg_2/MissionInfo/MissionTarget/Anchor For Mission/";

    /// <summary>Stage scene objects that a script's field refers to: script, field, path.</summary>
    static readonly (Type script, string field, string path)[] StageReferences =
    {
        // the hammer's button, which TutorialControl (the level 9 hammer tutorial) finds at "Game/GameUIControl/Button For ItemA"
        (typeof(GameUIControl), "_itemHammerButton", "Game/GameUIControl/Button For ItemA"),
        // MissionScore.SetMissionScore writes the labels that MissionPopup.startAnimation finds at these paths
        (typeof(MissionScore), "_score", MissionTarget + "Mission Score/Score"),
        (typeof(MissionScore), "_destScore", MissionTarget + "Mission Score/Dest Score"),
    };

    /// <summary>Sets a scene script's field, removing the placeholder object the field held.</summary>
    static void Replace(Component owner, string field, UnityEngine.Object value)
    {
        FieldInfo f = owner.GetType().GetField(field, Fields);
        // Destroys only an old Component on another GameObject, so a field pointing at the owner's
        // own object never destroys the owner; the immediate destroy keeps the old object out of
        // path lookups made in the same frame.
        if (f.GetValue(owner) is Component old && old.gameObject != owner.gameObject) UnityEngine.Object.DestroyImmediate(old.gameObject);
        f.SetValue(owner, value);
    }

    /// <summary>Gives a scene script an array (or list) of count objects under it, "field[0]" ...</summary>
    static void SetSceneArray(Component owner, string field, int count)
    {
        FieldInfo f = owner.GetType().GetField(field, Fields);
        // An array gives its element type, a List<T> gives T; any other field type has no generic
        // argument and throws.
        Type element = f.FieldType.IsArray ? f.FieldType.GetElementType() : f.FieldType.GetGenericArguments()[0];
        Array array = Array.CreateInstance(element, count);
        for (int i = 0; i < count; i++)
        {
            // The objects are children named "field[0]", "field[1]" and so on; a missing one
            // throws.
            GameObject go = owner.transform.Find(field + "[" + i + "]").gameObject;
            // A GameObject element takes the object itself, any other type its component, which is
            // null when absent.
            array.SetValue(element == typeof(GameObject) ? go : (object)go.GetComponent(element), i);
        }
        // A list field is built from the array through the List<T>(IEnumerable<T>) constructor.
        f.SetValue(owner, f.FieldType.IsArray ? array : Activator.CreateInstance(f.FieldType, array));
    }

    /// <summary>
    /// The script on the prefab of each Fly.Indexer, as the code that acquires the index takes it
    /// (StageObject.GetObject&lt;T&gt;(index) in BaseHold, Jewel and the Codes/ obstacles; Flyweights.Acquire
    /// in BaseHold.AddJewel, Jewel.ShowBurst, ScorePack, Scoreboard.Capture, HyperCombination). The
    /// other indexes are effects the code only places and animates (art: sprites, animations).
    /// </summary>
    static readonly Dictionary<Fly.Indexer, Type> FlyScripts = new Dictionary<Fly.Indexer, Type>
    {
        { Fly.Indexer.Jewel, typeof(Jewel) },
        { Fly.Indexer.BurstNormalS, typeof(BurstNormal) },
        { Fly.Indexer.Bujang, typeof(Bujang) },
        { Fly.Indexer.RainbowTrail, typeof(TrailAnimation) },
        { Fly.Indexer.SuperRainbowTrail, typeof(TrailAnimation) },
        { Fly.Indexer.HyperXCombiEff, typeof(HyperXCombiEff) },
        { Fly.Indexer.BreakBigChain, typeof(BreakBigChain) },
        { Fly.Indexer.SnowFlakeTrail, typeof(SnowFlakeTrail) },
        { Fly.Indexer.BonusScore, typeof(BonusScore) },
        { Fly.Indexer.Jelly, typeof(Jelly) },
        { Fly.Indexer.Stone, typeof(Stone) },
        { Fly.Indexer.Egg, typeof(Egg) },
        { Fly.Indexer.DamagePoint, typeof(DamagePoint) },
        { Fly.Indexer.BigHammer, typeof(BigHammer) },
        { Fly.Indexer.SnowFlake, typeof(SnowFlake) },
        { Fly.Indexer.ChainLock, typeof(ChainLock) },
        { Fly.Indexer.BigChain, typeof(BigChain) },
        { Fly.Indexer.Weather, typeof(Weather) },
        { Fly.Indexer.Wing, typeof(Wing) },
        { Fly.Indexer.ThiefWall, typeof(ThiefWall) },
        { Fly.Indexer.ThiefA, typeof(Thief) },
        { Fly.Indexer.ThiefB, typeof(Thief) },
        { Fly.Indexer.ThiefC, typeof(Thief) },
        { Fly.Indexer.FoundThief, typeof(FoundThief) },
        { Fly.Indexer.Conveyor, typeof(Conveyor) },
        { Fly.Indexer.Coin, typeof(Coin) },
        { Fly.Indexer.BigHammerNew, typeof(BigHammerNew) },
        { Fly.Indexer.FingerBase, typeof(FingerBase) },
    };

    /// <summary>Effects whose sprite the code takes from a child (GetComponentInChildren).</summary>
    static readonly Dictionary<Fly.Indexer, (string, Type)> FlyChildren = new Dictionary<Fly.Indexer, (string, Type)>
    {
        // Stage.ShowTurnTrail: the "+moves" sprite (the +3 moves booster, the +5 moves item, the buff)
        { Fly.Indexer.PlusMove, ("Sprite", typeof(PackedSprite)) },
    };

    static object StageFlyweights()
    {
        var templates = new List<Flyweights.Template>();
        // One template per value from 0 to the largest, so a template's position equals its index
        // even if the enum skips values; this needs an int-based enum with no negative values.
        int count = Enum.GetValues(typeof(Fly.Indexer)).Cast<int>().Max() + 1;
        for (int i = 0; i < count; i++)
        {
            var index = (Fly.Indexer)i;
            // A value the enum does not name prints as its number, so a gap at 7 gives
            // "Prefabs/Stage/Fly/7".
            string path = "Prefabs/Stage/Fly/" + index;
            var objects = new List<(string, Type)>();
            // An index with neither a script nor a child gets a prefab with no scripts.
            if (FlyScripts.TryGetValue(index, out Type script)) objects.Add((string.Empty, script));
            if (FlyChildren.TryGetValue(index, out var child)) objects.Add(child);
            Resources.RegisterPrefab(path, objects.ToArray());
            var template = new Flyweights.Template { prefab = Resources.Load<GameObject>(path) };
            // Flyweights._TransitIdleState destroys a released object beyond the pool's capacity, and a destroyed
            // StageObject clears the stage for all (StageObject.OnDestroy): the jewels' pool holds the whole board
            if (index == Fly.Indexer.Jewel) template.capacity = Stage.MAX_BASE_WIDTH * Stage.MAX_BASE_HEIDHT;
            templates.Add(template);
        }
        // Returned as object because it is set by reflection; the list's type must match
        // Flyweights._templates.
        return templates;
    }
}

/// <summary>
/// A popup prefab's appear animation and the event at its end: LPCommonPopup.ShowPopup plays _popupAni's
/// popup_appear (ShowAction waits its default clip's length) and HidePopup its popup_disappear. The stand-in's
/// Animation keeps no events: this sends the event's method to the popup's scripts when popup_appear has run
/// to its end on the frame clock (not when it was stopped before).
/// </summary>
public class AppearAnimationEvent : MonoBehaviour
{
    const string Appear = "popup_appear";
    /// <summary>
    /// ShowAction waits the default clip's length, so both clips last 0.2 seconds.
    /// </summary>
    const float Length = 0.2f;

    public string function;
    bool playing;

    /// <summary>
    /// Looked up on each use; the LPCommonPopup must be on this same object.
    /// </summary>
    Animation clips { get { return GetComponent<LPCommonPopup>()._popupAni; } }

    void Awake()
    {
        // Set as the default clip, whose length ShowAction waits.
        clips.clip = new AnimationClip { name = Appear, length = Length };
        // Added so that HidePopup finds a clip named popup_disappear.
        clips.AddClip(new AnimationClip { name = "popup_disappear", length = Length }, "popup_disappear");
    }

    void Update()
    {
        bool now = clips.IsPlaying(Appear);
        // Fires once, on the frame popup_appear stops playing, and only if it reached its end; a
        // clip stopped early sends nothing. SendMessage reaches every script on this object and
        // logs an error if none has the method.
        if (playing && !now && clips[Appear].normalizedTime >= 1f) SendMessage(function);
        // Remembered so the next frame can tell when the clip stops.
        playing = now;
    }
}
