using System;
using System.Collections.Generic;
using System.Linq;
using System.Reflection;
using UnityEngine;
using UnityEngine.SceneManagement;

/// <summary>
/// What Unity's scenes and prefabs hold beyond the scripts on their objects (GameHost.RegisterScenes)
/// and that the code cannot do without: prefab children, references to objects elsewhere in the
/// scene, inspector values, list templates and the buttons' click wiring. Only what the jobs need.
/// </summary>
public static partial class SceneContent
{
    const BindingFlags Fields = BindingFlags.Instance | BindingFlags.Public | BindingFlags.NonPublic;

    public static void Register()
    {
        // LPCommonDialog.Awake: _bg = GameObject.Find("Popup/bg")
        Resources.RegisterPrefab("Prefabs/Popup/LPCommonDialog", ("Popup/bg", null));
        // Speaker.instance instantiates this prefab when no Speaker is up and takes the Speaker it holds
        Resources.RegisterPrefab("Prefabs/Stage/Speaker", (string.Empty, typeof(Speaker)));
        // Speaker.TagClips: the prefab's _audioClips (inspector content), a blank clip for each AddClip call, by the name it looks up
        typeof(Speaker).GetField("_audioClips", Fields).SetValue(Resources.Load<GameObject>("Prefabs/Stage/Speaker").GetComponent<Speaker>(), (
            "linepop_2_bgm_lobby LinePOP2_BGM01 Pop2_fx_blockreturn Pop2_fx_blockdrop Pop2_fx_star Pop2_fx_selectbuild Pop2_fx_selectlevel Pop2_fx_startpopup " +
            "Pop2_fx_play Pop2_fx_button1 Pop2_fx_button2 Pop2_fx_button3 Pop2_fx_avatamove Pop2_fx_itemselect Pop2_fx_itemcancel Pop2_fx_openladder Pop2_fx_fail " +
            "Pop2_fx_levelclear Pang_fx_popup Pop2_fx_blockparty Pop2_fx_c_stripe Pop2_fx_c_tfs Pop2_fx_c_rainbow Pop2_fx_stripe Pop2_fx_triangle Pop2_fx_flower " +
            "Pop2_fx_snowflake Pop2_fx_specialblock1 Pop2_fx_specialblock2 Pop2_fx_rainbow Pop2_fx_rainbowblock1 Pop2_fx_stripe2 Pop2_fx_flower2 Pop2_fx_snowflake2 " +
            "Pop2_fx_triangle2 Pop2_fx_rainbow_stfs Pop2_fx_rainbowblock2 Pop2_fx_rainbowblock3 Pop2_fx_rainbow_rainbow Pop2_fx_stripe_stripe Pop2_fx_stripe_tfs " +
            "Pop2_fx_triangle_tfs Pop2_fx_specialblock3 Pop2_fx_bar Pop2_fx_bomb_alert Pop2_fx_bomb Pop2_fx_wafer1_re Pop2_fx_wafer3_re Pop2_fx_wafer5_re " +
            "Pop2_fx_fortune Pop2_fx_honey Pop2_fx_honeyfill Pop2_fx_ice Pop2_fx_jelly Pop2_fx_pinwheel_re Pop2_fx_egg1 Pop2_fx_egg2 Pop2_fx_egg3 Pop2_fx_egg4 " +
            "Pop2_fx_cake Pop2_fx_jar Pang_fx_hint Pop2_vo_nice3_g Pop2_vo_good4_b Pop2_vo_great3_g Pop2_vo_excellent2_b Pop2_vo_awesome3_g Pop2_vo_partytime " +
            "Pop2_fx_in_levelclear Pop2_fx_in_fail Pop2_fx_refresh Pop2_fx_movealert_re Pop2_fx_hammer Pop2_fx_magicstick Pop2_fx_item_move Pop2_fx_mission " +
            "Pop2_fx_friends_appear Pop2_fx_combo1 Pop2_fx_combo2 Pop2_fx_combo3 Pop2_fx_combo4 Pop2_fx_combo5 Pop2_fx_combo6 Pop2_fx_combo7 Pop2_fx_combo8 " +
            "Pop2_fx_combo9 Pop2_fx_combo10 Pop2_fx_combo11 Pop2_fx_selectlevel Pop2_fx_result_rank Pop2_fx_levelover Pop2_fx_riffle Pop2_fx_lvcmedal Pop2_fx_oven " +
            "Pop2_fx_ovenopen Pop2_fx_presentwin Pop2_fx_openbuild Pang_fx_btn Pop2_fx_bonusmedal Pop2_fx_bonusopen Pop2_fx_bonusstage2 Pop2_fx_bonusstage1 " +
            "Pop2_fx_heartcharge Pop2_fx_cart Pop2_fx_chameleon Pop2_fx_chain1 Pop2_fx_chain2 Pop2_fx_bombswitch1 Pop2_fx_bombswitch2 Pop2_fx_bombswitch3 " +
            "Pop2_fx_chief1 Pop2_fx_chief2 Pop2_fx_iceflower1 Pop2_fx_iceflower2 Pop2_fx_iceflower3 Pop2_fx_hammer_1 Pop2_fx_hammer_2 Pop2_fx_hammer_3_v2 " +
            "Pop2_fx_hammer_4 Pop2_fx_cloud Pop2_fx_rain Pop2_fx_lightning Pop2_fx_sun1 Pop2_fx_sun2 Pop2_bg_park Pop2_vo_park_lastreward Pop2_vo_park_levelreward " +
            "Pop2_vo_sign_reward Pop2_vo_unlockarea Pop2_vo_mysteryaward").Split(' ').Select(name => Resources.Load<AudioClip>(name)).ToList());

        foreach (var (prefab, script, field, count) in PrefabArrays) SetArray(prefab, script, field, count);
        foreach (var (prefab, script, button, method) in PrefabButtons)
        {
            GameObject root = Resources.Load<GameObject>(prefab);
            Wire(root.GetComponent(script) as MonoBehaviour, root.transform.Find(button).gameObject, method);
        }

        RegisterStage();
        RegisterLobbyPopups();
        RegisterTools();

        SceneManager.sceneLoaded -= OnSceneLoaded;
        SceneManager.sceneLoaded += OnSceneLoaded;
    }

    // each part of the game declares its own content in a file of its own (SceneContent.<part>.cs)
    static partial void RegisterStage();
    static partial void RegisterLobbyPopups();
    static partial void RegisterTools();
    static partial void StageLoaded(Scene scene);
    static partial void LobbyPopupsLoaded(Scene scene);
    static partial void ToolsLoaded(Scene scene);

    /// <summary>
    /// The sizes of a prefab's arrays that its script indexes: prefab, script, field, count. The
    /// elements are the prefab's objects "field[i]" (placeholders).
    /// </summary>
    static readonly (string prefab, Type script, string field, int count)[] PrefabArrays =
    {
        // LevelStartPopup.InitPopup: the two backgrounds; SetInfo / SetInventory: the three boosters (+3 moves, rainbow ball, mix ball)
        ("Prefabs/Popup/LevelStartPopup", typeof(LevelStartPopup), "_bgSpriteObj", 2),
        ("Prefabs/Popup/LevelStartPopup", typeof(LevelStartPopup), "_items", 3),
        ("Prefabs/Popup/LevelStartPopup", typeof(LevelStartPopup), "_itemEffects", 3),
        ("Prefabs/Popup/LevelStartPopup", typeof(LevelStartPopup), "_events", 3),
        ("Prefabs/Popup/LevelStartPopup", typeof(LevelStartPopup), "_itemButton", 3),
        ("Prefabs/Popup/LevelStartPopup", typeof(LevelStartPopup), "_itemToggle", 3),
        ("Prefabs/Popup/LevelStartPopup", typeof(LevelStartPopup), "_itemDisable", 3),
        ("Prefabs/Popup/LevelStartPopup", typeof(LevelStartPopup), "_InventoryCnt", 3),
        ("Prefabs/Popup/LevelStartPopup", typeof(LevelStartPopup), "_freeCnt", 3),
        ("Prefabs/Popup/LevelStartPopup", typeof(LevelStartPopup), "_countSprites", 3),
        ("Prefabs/Popup/LevelStartPopup", typeof(LevelStartPopup), "_selectItemAni", 3),
        ("Prefabs/Popup/LevelStartPopup", typeof(LevelStartPopup), "_selectItemLight", 3),
        // LevelStartPopup.RandomActorIcon: an actor for each of the _anims indexes 1..3; the mission's blocks (up to 4) and eggs (up to 3)
        ("Prefabs/Popup/LevelStartPopup", typeof(LevelStartPopup), "_actors", 3),
        ("Prefabs/Popup/LevelStartPopup", typeof(LevelStartPopup), "_normalBlock", 4),
        ("Prefabs/Popup/LevelStartPopup", typeof(LevelStartPopup), "_friends", 3),
        // LPCommonFriendInfo.SetSendBtnState / SetIniviteBtnState: the send and invite buttons' two titles each
        ("Prefabs/Popup/LPCommonFriendInfo", typeof(LPCommonFriendInfo), "_buttonTitles", 4),
    };

    /// <summary>Gives the prefab's script an array of count objects of the prefab, "field[0]" ...</summary>
    static void SetArray(string prefabPath, Type script, string field, int count)
    {
        GameObject prefab = Resources.Load<GameObject>(prefabPath);
        Component owner = prefab.GetComponent(script);
        FieldInfo f = script.GetField(field, Fields);
        Type element = f.FieldType.GetElementType();
        Array array = Array.CreateInstance(element, count);
        for (int i = 0; i < count; i++)
        {
            GameObject go = prefab.transform.Find(field + "[" + i + "]").gameObject;
            array.SetValue(element == typeof(GameObject) ? go : (object)go.GetComponent(element), i);
        }
        f.SetValue(owner, array);
    }

    /// <summary>
    /// The scene's button wiring that the code names only through the scene (UIButton onClick
    /// EventDelegates): scene, script, the script's button field ("" its own object), the script's method it calls.
    /// </summary>
    static readonly (string scene, Type script, string button, string method)[] Buttons =
    {
        // Intro: the login buttons (Intro.GuestLogin / WxLogin / OnLoginButtonClicked have no caller in code)
        ("Intro", typeof(Intro), "_guestButton", "GuestLogin"),
        ("Intro", typeof(Intro), "_wxButton", "WxLogin"),
        ("Intro", typeof(Intro), "_startButton", "OnLoginButtonClicked"),
        // the lobby's chapter list: its show/hide button and its items (ChapterListItem.OnClicked: the chapter reward)
        ("NewLobby", typeof(ChapterList), "_showBtn", "ChangeStatus"),
        ("NewLobby", typeof(ChapterListItem), "", "OnClicked"),
        // the stage's pause button (an EZGUI button calling GameUIControl.OnButtonSetting)
        ("Stage", typeof(GameUIControl), "_pauseButton", "OnButtonSetting"),
    };

    /// <summary>The prefabs' button wiring: prefab, its script, the button's path in the prefab, the script's method it calls.</summary>
    static readonly (string prefab, Type script, string button, string method)[] PrefabButtons =
    {
        // LPCommonDialog.OnOkay / OnDeny: the dialog's ok button (TutorialControl finds it as ok_style/ok_button) and its no button
        ("Prefabs/Popup/LPCommonDialog", typeof(LPCommonDialog), "_okStyle/ok_button", "OnOkay"),
        ("Prefabs/Popup/LPCommonDialog", typeof(LPCommonDialog), "_yesnoStyle/yes_button", "OnOkay"),
        ("Prefabs/Popup/LPCommonDialog", typeof(LPCommonDialog), "_yesnoStyle/no_button", "OnDeny"),
        // PausePopup: continue, restart, exit to the lobby
        ("Prefabs/Popup/PausePopup", typeof(PausePopup), "Popup/continue_button", "OnButtonClickedContinue"),
        ("Prefabs/Popup/PausePopup", typeof(PausePopup), "Popup/restart_button", "OnButtonClickedRestart"),
        ("Prefabs/Popup/PausePopup", typeof(PausePopup), "Popup/exit_button", "OnButtonClickedExit"),
    };

    /// <summary>
    /// References to objects that sit elsewhere in the scene than under the script (a placeholder
    /// would be its child): scene, script, field, path of the object it refers to.
    /// </summary>
    static readonly (string scene, Type script, string field, string path)[] References =
    {
        // LobbyUIControl.SetFriendCount / SetTaskCount show and hide the label's parent: the badge it sits on
        ("Common", typeof(LobbyUIControl), "_friendCount", "UI_Popup/Camera_UI/UIControl/Anchor/Top_Panel/FriendBadge/Count"),
        ("Common", typeof(LobbyUIControl), "_taskCount", "UI_Popup/Camera_UI/UIControl/Anchor/Bottom_Panel/TaskBadge/Count"),
        // the popups sit under the Anchor (the code finds them at "UI_Popup/Camera_UI/UIControl/Anchor/<popup>/...")
        ("Common", typeof(PopupManager), "popupTrs", "UI_Popup/Camera_UI/UIControl/Anchor"),
    };

    /// <summary>Objects of a script's fields that sit inside another of its objects: scene, script, field, the path of that object under the script's.</summary>
    static readonly (string scene, Type script, string field, string parent)[] Nested =
    {
        // the chapter list's items are in the container that ChapterList.Hide / UpdateData hide and show
        ("NewLobby", typeof(ChapterList), "_dragPanel", "_listContainer"),
    };

    /// <summary>Inspector values: scene, script, field (a dotted path through its fields), value (a Func is called at load).</summary>
    static readonly (string scene, Type script, string field, object value)[] Values =
    {
        // HorizontalStageController.InitStageList: the lobby map list shows a chapter a screen (UIDraggablePanel.maxRow divides by CellHeight)
        ("NewLobby", typeof(HorizontalStageController), "_scroll.LineCount", 1),
        ("NewLobby", typeof(HorizontalStageController), "_scroll.CellHeight", 1136f),
        // HorizontalStage / HorizontalLevel ... Acquire the lobby map's objects from the Flyweights by index
        ("NewLobby", typeof(Flyweights), "_templates", (Func<object>)LobbyFlyweights),
    };

    static void OnSceneLoaded(Scene scene, LoadSceneMode mode)
    {
        foreach (var (sceneName, script, field, path) in References.Where(r => r.scene == scene.name))
        {
            GameObject go = GameHost.FindAny(path);
            foreach (UnityEngine.Object target in UnityEngine.Object.FindObjectsOfType(script))
            {
                FieldInfo f = script.GetField(field, Fields);
                f.SetValue(target, f.FieldType == typeof(GameObject) ? go : (object)go.GetComponents(f.FieldType).FirstOrDefault());
            }
        }
        foreach (var (sceneName, script, field, value) in Values.Where(v => v.scene == scene.name))
        {
            foreach (UnityEngine.Object target in UnityEngine.Object.FindObjectsOfType(script))
            {
                object owner = target;
                string[] names = field.Split('.');
                foreach (string name in names.Take(names.Length - 1)) owner = owner.GetType().GetField(name, Fields).GetValue(owner);
                owner.GetType().GetField(names.Last(), Fields).SetValue(owner, value is Func<object> make ? make() : value);
            }
        }
        foreach (var (sceneName, script, field, parent) in Nested.Where(n => n.scene == scene.name))
        {
            foreach (Component target in UnityEngine.Object.FindObjectsOfType(script).Cast<Component>()) Nest(target, field, parent);
        }
        foreach (var (sceneName, script, button, method) in Buttons.Where(b => b.scene == scene.name))
        {
            foreach (MonoBehaviour target in UnityEngine.Object.FindObjectsOfType(script).Cast<MonoBehaviour>()) Wire(target, button, method);
        }
        StageLoaded(scene);
        LobbyPopupsLoaded(scene);
        ToolsLoaded(scene);
    }

    /// <summary>Puts the object of the script's field under the object at that path under the script's (made where there is none).</summary>
    static void Nest(Component owner, string field, string parent)
    {
        object value = FieldValue(owner, field);
        (value is Component c ? c.transform : ((GameObject)value).transform).SetParent(owner.transform.Find(parent), false);
    }

    /// <summary>The object of the script's field ("" its own object) clicks to that method of the script.</summary>
    static void Wire(MonoBehaviour target, string button, string method)
    {
        object value = button.Length == 0 ? target.gameObject : target.GetType().GetField(button, Fields).GetValue(target);
        Wire(target, value is Component c ? c.gameObject : value as GameObject, method);
    }

    static void Wire(MonoBehaviour target, GameObject go, string method)
    {
        UIButton uiButton = go.GetComponents<UIButton>().FirstOrDefault() ?? go.AddComponent<UIButton>();
        uiButton.onClick.Add(new EventDelegate(target, method));
    }

    static readonly Dictionary<Type, GameObject> lobbyPrefabs = new Dictionary<Type, GameObject>();

    /// <summary>
    /// The lobby's Flyweights templates, by the index its users Acquire (HorizontalStage.SetStageData,
    /// HorizontalRoadController, HorizontalPhotoBox, HorizontalPhotoPanel, HorizontalLevel, EFW): a
    /// prefab holding what they take from it; no prefab where no code names what the index holds.
    /// </summary>
    static object LobbyFlyweights()
    {
        Type[] scripts =
        {
            typeof(HorizontalGate), typeof(HorizontalBonus), typeof(HorizontalLevel), typeof(HorizontalDeco),
            typeof(HorizontalBG), typeof(HorizontalPhoto), typeof(HorizontalAni), typeof(HorizontalSprite),
            typeof(HorizontalRoad), typeof(HorizontalBalloon), typeof(UISpriteAnimation), typeof(UISprite),
            typeof(HorizontalReward), null, null, typeof(HorizontalStageAllGoldEff), null, typeof(HorizontalPhotoInfo),
            typeof(HorizontalMap), typeof(HorizontalLevelBeer), typeof(HorizontalEffect),
        };
        var templates = new List<Flyweights.Template>();
        foreach (Type script in scripts)
        {
            if (script == null)
            {
                templates.Add(new Flyweights.Template());
                continue;
            }
            if (!lobbyPrefabs.TryGetValue(script, out GameObject prefab) || !prefab)
            {
                string path = "Prefabs/Lobby/" + script.Name;
                (string, Type)[] objects = { (string.Empty, script) };
                // the chapter's all-gold effect: HorizontalStageAllGoldEff.InitGoldEff walks the effects under its first child, and each one's first child
                if (script == typeof(HorizontalStageAllGoldEff)) objects = objects.Append(("Effects/Effect/Sprite", null)).ToArray();
                Resources.RegisterPrefab(path, objects);
                prefab = Resources.Load<GameObject>(path);
                // the level button: HorizontalLevel.OnButtonClickedLevel has no caller in code
                if (prefab.GetComponent(script) is HorizontalLevel level) Wire(level, "_colliderButton", "OnButtonClickedLevel");
                lobbyPrefabs[script] = prefab;
            }
            templates.Add(new Flyweights.Template { prefab = prefab });
        }
        return templates;
    }
}
