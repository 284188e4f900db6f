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
