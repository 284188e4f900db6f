using System;
using System.Collections.Generic;
using System.IO;
using System.Linq;
using System.Reflection;
using UnityEngine;
using UnityEngine.SceneManagement;

/// <summary>
/// The tools' scenes, each started as `dotnet run --project host -- SCENE`: the level
/// editor MapInfoTool over the stage, the lobby map editor NewStageLevelTool over the lobby map, and
/// TextTool; with the inputs, lists and buttons that the tools name only through their scenes.
/// </summary>
public static partial class SceneContent
{
    static partial void RegisterTools()
    {
        // MapInfoTool edits the level on the stage: the Stage scene's objects (its _controls is the scene's StageControl)
        SceneManager.RegisterScene("MapInfoTool", SceneManager.RegisteredObjects("Stage").Concat(new[]
        {
            ("MapInfoTool", typeof(MapInfoTool)),
            // MapInfoTool.InitMapList: the map list's template (UIDraggablePanel2 takes the LPUIListItem of it)
            ("MapInfoTool/_dragPanelForStage/TemplatePrefab", typeof(GameMapListItem)),
            // StageControl.ReadStage highlights the lobby's top bar (LobbyUIControl.instance._topUI, Common's UIControl)
            ("UI_Popup/Camera_UI/UIControl", typeof(LobbyUIControl)),
        }).ToArray());
        // NewStageLevelTool edits the lobby map: the lobby's objects at the paths of NewLobby
        SceneManager.RegisterScene("NewStageLevelTool",
            ("NewStageLevelTool", typeof(NewStageLevelTool)),
            // HorizontalStage.SetStageData acquires the map's objects from NewLobbyControl.flyweights
            ("UI_HLobby/UIControl", typeof(NewLobbyControl)),
            ("UI_HLobby/UIControl/Anchor/StageList", typeof(HorizontalStageController)),
            ("UI_HLobby/UIControl/Anchor/StageList/_scroll/TemplatePrefab", typeof(HorizontalStage)),
            ("UI_HLobby/Flyweights", typeof(Flyweights)),
            // NewStageLevelTool.InitImageBox: the image box's template (UIDraggablePanel2 takes the Ingredient of it)
            ("NewStageLevelTool/_panelImageBox/TemplatePrefab", typeof(Ingredient)),
            // HorizontalStageController.Read takes UnifiedMapInfo from LPDownload's map bundle
            ("LPDownload", typeof(LPDownload)));
        SceneManager.RegisterScene("TextTool",
            ("TextTool", typeof(TextTool)),
            // TextTool.SetListBox: the key list's template
            ("TextTool/_dragPanel/TemplatePrefab", typeof(KeyListItem)),
            // LPLocalization.LPLanguage (TextTool.OnChangeLanguage) takes the scene's Localization as an LPLocalization
            ("LPLocalization", typeof(LPLocalization)));
    }

    /// <summary>The tools' buttons: scene, the button's path (made where the scene holds none), the script (the scene's one), its method.</summary>
    static readonly (string scene, string button, Type script, string method)[] ToolButtons =
    {
        // MapInfoTool: load and save (Read and Write are named only by the scene)
        ("MapInfoTool", "MapInfoTool/_loadButton", typeof(MapInfoTool), "Read"),
        ("MapInfoTool", "MapInfoTool/_saveButton", typeof(MapInfoTool), "Write"),
        // a map of the list opens in the editor (GameMapListItem.OnGameMapEditButtonClicked)
        ("MapInfoTool", "MapInfoTool/_dragPanelForStage/TemplatePrefab/edit_button", typeof(GameMapListItem), "OnGameMapEditButtonClicked"),
        // NewStageLevelTool: load, save, a new chapter
        ("NewStageLevelTool", "NewStageLevelTool/load_button", typeof(NewStageLevelTool), "OnButtonClickedLoad"),
        ("NewStageLevelTool", "NewStageLevelTool/save_button", typeof(NewStageLevelTool), "OnButtonClickedSave"),
        ("NewStageLevelTool", "NewStageLevelTool/add_button", typeof(NewStageLevelTool), "OnButtonClickedAddStage"),
        // the image box of decorations, backgrounds, animations, balloons, effects; an image of it is placed on the chapter (Ingredient.OnButtonClickedCreate)
        ("NewStageLevelTool", "NewStageLevelTool/deco_button", typeof(NewStageLevelTool), "OnButtonClickedDeco"),
        ("NewStageLevelTool", "NewStageLevelTool/bg_button", typeof(NewStageLevelTool), "OnButtonClickedBG"),
        ("NewStageLevelTool", "NewStageLevelTool/ani_button", typeof(NewStageLevelTool), "OnButtonClickedAni"),
        ("NewStageLevelTool", "NewStageLevelTool/balloon_button", typeof(NewStageLevelTool), "OnButtonClickedBalloon"),
        ("NewStageLevelTool", "NewStageLevelTool/effect_button", typeof(NewStageLevelTool), "OnButtonClickedEffect"),
        ("NewStageLevelTool", "NewStageLevelTool/_panelImageBox/TemplatePrefab", typeof(Ingredient), "OnButtonClickedCreate"),
        // TextTool: a key of the list shows its text (KeyListItem.OnButtonPush)
        ("TextTool", "TextTool/_dragPanel/TemplatePrefab", typeof(KeyListItem), "OnButtonPush"),
    };

    /// <summary>The tools' arrays that their scripts index: scene, script, field, count ("field[i]" under the script's object).</summary>
    static readonly (string scene, Type script, string field, int count)[] ToolArrays =
    {
        // MapInfoTool.Start sets the submit of every mission input: 3 scores, 3 cupcakes, 3 eggs, 7 blocks, 9 hyper blocks, 8 bosses
        ("MapInfoTool", typeof(MapInfoTool), "_inputScore", 3),
        ("MapInfoTool", typeof(MapInfoTool), "_inputCupcake", 3),
        ("MapInfoTool", typeof(MapInfoTool), "_inputEgg", 3),
        ("MapInfoTool", typeof(MapInfoTool), "_inputBlock", 7),
        ("MapInfoTool", typeof(MapInfoTool), "_inputHyperBlock", 9),
        ("MapInfoTool", typeof(MapInfoTool), "_inputBoss", 8),
        // TextTool.UpdateContents: a text label per language (Korean, Japanese, English, Chinese, Thai)
        ("TextTool", typeof(TextTool), "_contents", 5),
    };

    /// <summary>
    /// NewStageLevelTool.InitImageBox: the image lists that the image box shows (a placeholder array is empty): field,
    /// the names of its blank textures, which Ingredient.OnButtonClickedCreate gives the placed object as its sprite name.
    /// </summary>
    static readonly (string field, string[] names)[] StageLevelToolTextures =
    {
        // numbered as the tool names its maps (HorizontalStageController.AddStage: "map001")
        ("_textureDecoList", new[] { "deco001", "deco002", "deco003" }),
        ("_textureBGList", new[] { "bg001", "bg002" }),
        ("_textureAniList", new[] { "ani001" }),
        ("_textureBalloonList", new[] { "balloon001" }),
    };

    // TextTool.OnChangeLanguage: the group-1 toggles "LanguageFor_<language>" of the languages it handles
    static readonly string[] TextToolLanguages = { "Korean", "Japanese", "English", "Chinese", "Thai" };

    static partial void ToolsLoaded(Scene scene)
    {
        // Arrays are set before the buttons are wired and before the per-scene steps below.
        foreach (var (sceneName, script, field, count) in ToolArrays.Where(a => a.scene == scene.name))
        {
            ToolArray((Component)UnityEngine.Object.FindObjectOfType(script), field, count);
        }
        foreach (var (sceneName, button, script, method) in ToolButtons.Where(b => b.scene == scene.name))
        {
            GameObject go = ToolObject(button);
            // Every instance of the script in the scene is wired to the same button object.
            foreach (MonoBehaviour target in UnityEngine.Object.FindObjectsOfType(script).Cast<MonoBehaviour>()) Wire(target, go, method);
        }
        switch (scene.name)
        {
            case "MapInfoTool":
                // the map editor's stage is the Stage scene's: its declared content
                StageLoaded(SceneManager.GetSceneByName("Stage"));
                // MapInfoTool.Read: the project's MapData folder, the levels that the game ships (its map bundle's mapdata_N.txt)
                // and MapInfo.bytes listing them as MapInfoTool.WriteMapInfo writes it (their count, then each one's version)
                if (!Directory.Exists("MapData"))
                {
                    Directory.CreateDirectory("MapData");
                    // The bundle is read as a folder holding the level files.
                    string bundle = Path.Combine(Application.streamingAssetsPath, "AssetBundles/Android/lpmapfiles.unity3d");
                    var versions = new List<int>();
                    // Counts up from 1 and stops at the first missing number: with mapdata_1 to 3
                    // and mapdata_5, three levels are copied.
                    for (int i = 1; File.Exists(Path.Combine(bundle, "mapdata_" + i + ".txt")); i++)
                    {
                        string level = File.ReadAllText(Path.Combine(bundle, "mapdata_" + i + ".txt"));
                        File.WriteAllText("MapData/mapdata_" + i + ".txt", level);
                        // Convert.ToInt32 accepts the number however MiniJSON boxed it; a level
                        // without "version" throws here.
                        versions.Add(Convert.ToInt32(((Dictionary<string, object>)MiniJSON.Json.Deserialize(level))["version"]));
                    }
                    using (var writer = new BinaryWriter(File.Create("MapData/MapInfo.bytes")))
                    {
                        // BinaryWriter writes little-endian 4-byte ints: versions 3 and 1 give the
                        // ints 2, 3, 1, in level order.
                        writer.Write(versions.Count);
                        foreach (int version in versions) writer.Write(version);
                    }
                }
                break;
            case "NewStageLevelTool":
                // the lobby map list as NewLobby holds it (SceneContent.Values), its Flyweights' templates
                var controller = UnityEngine.Object.FindObjectOfType<HorizontalStageController>();
                controller._scroll.LineCount = 1;
                controller._scroll.CellHeight = 1136f;
                typeof(Flyweights).GetField("_templates", Fields).SetValue(UnityEngine.Object.FindObjectOfType<Flyweights>(), LobbyFlyweights());
                var stageTool = UnityEngine.Object.FindObjectOfType<NewStageLevelTool>();
                foreach (var (field, names) in StageLevelToolTextures)
                    typeof(NewStageLevelTool).GetField(field, Fields).SetValue(stageTool, names.Select(n => Resources.Load<Texture2D>(n)).ToArray());
                // the effect list: the prefabs that HorizontalEffect.Init loads by the name the list gives ("Prefabs/Effect/<name>")
                typeof(NewStageLevelTool).GetField("_effectList", Fields).SetValue(stageTool, new[] { Resources.Load<GameObject>("Prefabs/Effect/effect001") });
                // HorizontalStageController.Read / Write in the tool: the project's Assets/Resources/StageData/StageInfo.bytes,
                // the lobby map that the game ships (here taken from its map bundle)
                Directory.CreateDirectory("Assets/Resources/StageData");
                // Copied only when missing, so what the tool saved survives the next start.
                if (!File.Exists("Assets/Resources/StageData/StageInfo.bytes"))
                    File.Copy(Path.Combine(Application.streamingAssetsPath, "AssetBundles/Android/lpmapfiles.unity3d/StageInfo.bytes"), "Assets/Resources/StageData/StageInfo.bytes");
                break;
            case "TextTool":
                TextTool tool = UnityEngine.Object.FindObjectOfType<TextTool>();
                foreach (string language in TextToolLanguages)
                {
                    UIToggle toggle = ToolObject("TextTool/language/LanguageFor_" + language).AddComponent<UIToggle>();
                    // Toggles that share a group are exclusive, so only one language is on at a
                    // time.
                    toggle.group = 1;
                    toggle.onChange.Add(new EventDelegate(tool, "OnChangeLanguage"));
                }
                // LPLocalization.LoadText (the language switch) reads "./<language>.txt" of the project folder: the game's Chinese text
                if (!File.Exists("Chinese.txt"))
                    File.Copy(Path.Combine(Application.streamingAssetsPath, "AssetBundles/Android/chinese.unity3d/Chinese.txt"), "Chinese.txt");
                break;
        }
    }

    /// <summary>The scene object at that path, made (a placeholder) where the scene holds none.</summary>
    static GameObject ToolObject(string path)
    {
        // Splits at the first slash: "TextTool/_dragPanel/TemplatePrefab" finds the root
        // "TextTool" and then the child "_dragPanel/TemplatePrefab". A path with no slash throws.
        int slash = path.IndexOf('/');
        return GameHost.FindAny(path.Substring(0, slash)).transform.Find(path.Substring(slash + 1)).gameObject;
    }

    /// <summary>Gives a scene script an array of count components of its element type on the objects "field[0]" ... under it.</summary>
    static void ToolArray(Component owner, string field, int count)
    {
        FieldInfo f = owner.GetType().GetField(field, Fields);
        // Array fields only; a list field has no element type, so element would be null.
        Type element = f.FieldType.GetElementType();
        Array array = Array.CreateInstance(element, count);
        // A child without a component of the element type leaves null in the array, while a
        // missing child throws.
        for (int i = 0; i < count; i++) array.SetValue(owner.transform.Find(field + "[" + i + "]").gameObject.GetComponent(element), i);
        f.SetValue(owner, array);
    }
}
