using System;
using System.Collections.Generic;
using System.IO;
using System.Linq;
using System.Text;
using UnityEngine;
using UnityEngine.SceneManagement;

/// <summary>
/// Unity's part for the game: the scenes with the project's scripts on their objects, the
/// project's Resources and StreamingAssets, the frame loop and the player's input.
/// </summary>
public class GameHost
{
    /// <summary>Frames run after the start before the first command (the logo and the intro).</summary>
    public const int StartFrames = 90;

    readonly TextWriter output;

    public GameHost(TextWriter output)
    {
        this.output = output;
    }

    /// <summary>The folder holding Assembly-CSharp.csproj.</summary>
    public static string ProjectRoot
    {
        get
        {
            for (var dir = new DirectoryInfo(AppContext.BaseDirectory); dir != null; dir = dir.Parent)
            {
                if (File.Exists(Path.Combine(dir.FullName, "Assembly-CSharp.csproj"))) return dir.FullName;
            }
            return Directory.GetCurrentDirectory();
        }
    }

    /// <summary>The scenes and the objects that carry the project's scripts in them.</summary>
    public static void RegisterScenes()
    {
        // CorpLogo.Start loads Intro additively and calls Intro.instance.InitLoginScene
        SceneManager.RegisterScene("CorpLogo",
            ("CorpLogo", typeof(CorpLogo)));
        // Intro.Start asks GameObject.Find("UI_Popup") whether Common is up: Intro sits on its own root
        SceneManager.RegisterScene("Intro",
            // TutorialManager's cameras (TransPos), mask and exceptSteps are inspector content: a scene object (kept
            // across scenes), up before Intro.Awake takes TutorialManager.instance
            ("TutorialManager", typeof(TutorialManager)),
            ("UI_Intro", typeof(Intro)));
        // Intro.StartLoad loads Common additively; everything in it stays (DontDestroyOnLoad)
        SceneManager.RegisterScene("Common",
            // LPPopupController: OnLobbyRelay and the login; its UIControl holds the lobby UI and the popups
            ("UI_Popup", typeof(LPPopupController)),
            ("UI_Popup/Camera_UI/UIControl", typeof(LobbyUIControl)),
            ("UI_Popup/Camera_UI/UIControl", typeof(PopupManager)),
            // the Anchor: GameObject.Find("UI_Popup/Camera_UI/UIControl/Anchor...") in LPPopupController and TutorialControl
            ("UI_Popup/Camera_UI/UIControl/Anchor/Top_Panel", typeof(LobbyTopUI)),
            // LobbyUIControl.SetFriendCount / SetTaskCount: the badges the count labels sit on (SceneContent.References)
            ("UI_Popup/Camera_UI/UIControl/Anchor/Top_Panel/FriendBadge", typeof(UISprite)),
            ("UI_Popup/Camera_UI/UIControl/Anchor/Top_Panel/FriendBadge/Count", typeof(UILabel)),
            ("UI_Popup/Camera_UI/UIControl/Anchor/Bottom_Panel", typeof(NewLobbyBottomPanel)),
            ("UI_Popup/Camera_UI/UIControl/Anchor/Bottom_Panel/TaskBadge", typeof(UISprite)),
            ("UI_Popup/Camera_UI/UIControl/Anchor/Bottom_Panel/TaskBadge/Count", typeof(UILabel)),
            ("UI_Popup/Camera_UI/UIControl/Anchor/LeftBottom_Panel", typeof(NewLeftBottomPanel)),
            ("UI_Popup/Camera_UI/UIControl/Anchor/AchievementTip", typeof(LPAchievementTip)),
            // NetworkController (and the NetworkProxy it adds): every request, offline
            ("NetworkController", typeof(NetworkController)),
            ("LPRefreshController", typeof(LPRefreshController)),
            // LPDownload: the StreamingAssets bundles (map data, language, tutorial data)
            ("LPDownload", typeof(LPDownload)),
            ("LPDownload", typeof(LPSimpleDownload)),
            ("LPLoading", typeof(LPLoading)),
            // LPLocalization.instance takes the scene's Localization as an LPLocalization (without it: null, asked again and again)
            ("LPLocalization", typeof(LPLocalization)),
            // the tutorials' root (Tutorial_Root.instance.anchor in TutorialControl), kept across scenes
            ("ToturialObject", typeof(AutoDonotDestroy)),
            ("ToturialObject/Tutorial_Root", typeof(Tutorial_Root)));
        // LPPopupController.CheckLoadScene and LPCommon.ChangeScene load NewLobby
        SceneManager.RegisterScene("NewLobby",
            ("UI_HLobby/UIControl", typeof(NewLobbyControl)),
            ("UI_HLobby/UIControl/Anchor/StageList", typeof(HorizontalStageController)),
            ("UI_HLobby/UIControl/Anchor/ChapterList", typeof(ChapterList)),
            // the lists' templates carry their item scripts (UIDraggablePanel(2) take the LPUIListItem of the template)
            ("UI_HLobby/UIControl/Anchor/ChapterList/_dragPanel/TemplatePrefab", typeof(ChapterListItem)),
            ("UI_HLobby/UIControl/Anchor/StageList/_scroll/TemplatePrefab", typeof(HorizontalStage)),
            ("UI_HLobby/UIControl/Anchor/Buff", typeof(TimeBaseItem)),
            ("UI_HLobby/UIControl/Anchor/BeerPark", typeof(BeerParkController)),
            ("UI_HLobby/UIControl/Anchor/OpenBonusLevel", typeof(OpenBonusLevel)),
            // HorizontalLevel.ShowGoldFly: a level's new medal flies to the chapter list (ChapterListGoldFly.instance)
            ("UI_HLobby/UIControl/Anchor/ChapterListGoldFly", typeof(ChapterListGoldFly)),
            // NewLobbyControl.flyweights: the lobby map's buttons and decorations (SceneContent.Values: its templates)
            ("UI_HLobby/Flyweights", typeof(Flyweights)));
        // LPCommon.ChangeScene("Stage") after a level start
        SceneManager.RegisterScene("Stage",
            ("Game", typeof(StageControl)),
            ("Game/Stage", typeof(Stage)),
            ("Game/GameUIControl", typeof(GameUIControl)),
            // GameUIControl._background: the HUD (mission, moves, score) that MissionPopup and TutorialControl find at "Game/GameUIControl/Bg_2/..."
            ("Game/GameUIControl/Bg_2", typeof(Background)),
            // Background._mission*: the mission boards, at the paths MissionPopup.startAnimation finds them
            ("Game/GameUIControl/Bg_2/MissionInfo/MissionTarget/Anchor For Mission/Mission Score", typeof(MissionScore)),
            ("Game/GameUIControl/Bg_2/MissionInfo/MissionTarget/Anchor For Mission/Mission Score/Score", typeof(SpriteText)),
            ("Game/GameUIControl/Bg_2/MissionInfo/MissionTarget/Anchor For Mission/Mission Score/Dest Score", typeof(SpriteText)),
            ("Game/GameUIControl/Bg_2/MissionInfo/MissionTarget/Anchor For Mission/Mission Choco", typeof(MissionChoco)),
            // MissionPopup.startAnimation: the jelly mission's items fly to this image
            ("Game/GameUIControl/Bg_2/MissionInfo/MissionTarget/Anchor For Mission/Mission Choco/Block/Image", typeof(PackedSprite)),
            ("Game/GameUIControl/Bg_2/MissionInfo/MissionTarget/Anchor For Mission/Mission Block", typeof(MissionBlock)),
            ("Game/GameUIControl/Bg_2/MissionInfo/MissionTarget/Anchor For Mission/Mission Thief", typeof(MissionThief)),
            ("Game/GameUIControl/Bg_2/MissionInfo/MissionTarget/Anchor For Mission/Mission Boss", typeof(MissionBoss)),
            ("Game/GameUIControl/Bg_2/MissionInfo/MissionTarget/Anchor For Mission/MIssion Collect", typeof(MissionCollect)),
            // MissionPopup: the star particles and the panel its flying items are drawn in
            ("Game/GameUIControl/Bg_2/MissionInfo/MissionTarget/mubiao_effect", null),
            ("Game/GameUIControl/Bg_2/MissionInfo/MissionTarget/AnimationPanel", typeof(UIPanel)),
            // GameUIControl._itemHammerButton, at the path TutorialControl.PlayTutorial805 finds it
            ("Game/GameUIControl/Button For ItemA", typeof(EZUIButton)),
            // the stage's camera (Camera.main; MissionPopup.createAnimation finds "Main Camera")
            ("Main Camera", typeof(Camera)),
            ("Game/Scoreboard", typeof(Scoreboard)),
            ("Flyweights", typeof(Flyweights)));
    }

    /// <summary>Starts the game (CorpLogo), or a tool in its own scene (SceneContent.Tools).</summary>
    public void Start(string scene = "CorpLogo")
    {
        PlayerLoop.Reset();
        string root = ProjectRoot;
        string resources = Path.Combine(root, "002_Assets", "Resources");
        if (!Resources.folders.Contains(resources)) Resources.folders.Add(resources);
        CopyFolder(Path.Combine(root, "002_Assets", "StreamingAssets"), Application.streamingAssetsPath);
        RegisterScenes();
        SceneContent.Register();
        if (scene != "CorpLogo")
        {
            // Unity's editor runs the tools in the project folder: here the data root, so that their files land there
            Environment.SetEnvironmentVariable("GAME_DATA_ROOT", Application.dataRoot);
            Directory.SetCurrentDirectory(Application.dataRoot);
        }
        SceneManager.LoadScene(scene);
        PlayerLoop.Run(StartFrames);
    }

    /// <summary>Unity installs StreamingAssets with the game: copies the project's into the data root.</summary>
    static void CopyFolder(string from, string to)
    {
        if (!Directory.Exists(from)) return;
        foreach (string file in Directory.GetFiles(from, "*", SearchOption.AllDirectories))
        {
            string target = Path.Combine(to, Path.GetRelativePath(from, file));
            Directory.CreateDirectory(Path.GetDirectoryName(target));
            File.Copy(file, target, true);
        }
    }

    public void Quit()
    {
        Application.Quit();
    }

    /// <summary>Runs one command; false when the host should stop.</summary>
    public bool Command(string line)
    {
        string[] words = line.Trim().Split(' ', 3, StringSplitOptions.RemoveEmptyEntries);
        if (words.Length == 0) return true;
        switch (words[0])
        {
            case "frames":
                PlayerLoop.Run(words.Length > 1 && int.TryParse(words[1], out int n) ? n : 1);
                break;
            case "click":
                output.WriteLine(Click(line.Trim().Substring(5).Trim()));
                PlayerLoop.Step();
                break;
            case "type":
                output.WriteLine(words.Length < 3 ? "type PATH TEXT" : Type(words[1], words[2]));
                PlayerLoop.Step();
                break;
            case "screen":
                output.Write(Screen());
                break;
            case "seed":
                // a session played again with the same seed deals the same jewels
                UnityEngine.Random.InitState(words.Length > 1 && int.TryParse(words[1], out int seed) ? seed : 0);
                break;
            case "board":
                output.Write(StageInput.Board());
                break;
            case "swap":
            case "tap":
                int[] cells = line.Trim().Split(' ', StringSplitOptions.RemoveEmptyEntries).Skip(1).Select(w => int.TryParse(w, out int v) ? v : -1).ToArray();
                if (words[0] == "swap") output.WriteLine(cells.Length == 4 ? StageInput.Swap(cells[0], cells[1], cells[2], cells[3]) : "swap X1 Y1 X2 Y2");
                else output.WriteLine(cells.Length == 2 ? StageInput.Tap(cells[0], cells[1]) : "tap X Y");
                break;
            case "quit":
                return false;
            default:
                output.WriteLine("commands: frames N | click PATH | type PATH TEXT | screen | board | swap X1 Y1 X2 Y2 | tap X Y | seed N | quit");
                break;
        }
        return !Application.quitRequested;
    }

    /// <summary>The active object at that hierarchy path ("Root/Child/..."), or null.</summary>
    public static GameObject Find(string path)
    {
        string[] parts = path.Trim('/').Split('/');
        foreach (GameObject root in SceneRoots().Where(r => r.name == parts[0] && r.activeInHierarchy))
        {
            Transform t = root.transform;
            foreach (string part in parts.Skip(1))
            {
                // "Name#N": the N-th active child of that name (screen numbers the second and later ones)
                string name = part;
                int nth = 1, hash = part.LastIndexOf('#');
                if (hash > 0 && int.TryParse(part.Substring(hash + 1), out int n))
                {
                    name = part.Substring(0, hash);
                    nth = n;
                }
                t = Children(t).Where(c => c.name == name && c.gameObject.activeInHierarchy).Skip(nth - 1).FirstOrDefault();
                if (t == null) break;
            }
            if (t != null) return t.gameObject;
        }
        return null;
    }

    /// <summary>The object at that hierarchy path, active or not, or null.</summary>
    public static GameObject FindAny(string path)
    {
        string[] parts = path.Split('/');
        foreach (GameObject root in SceneRoots().Where(r => r.name == parts[0]))
        {
            Transform t = root.transform;
            foreach (string part in parts.Skip(1))
            {
                t = Children(t).FirstOrDefault(c => c.name == part);
                if (t == null) break;
            }
            if (t != null) return t.gameObject;
        }
        return null;
    }

    /// <summary>A click on the object at that path (NGUI's OnClick), or on the IMGUI button with that text.</summary>
    public string Click(string path)
    {
        GameObject go = Find(path);
        if (go == null)
        {
            GUI.ClickButton(path);
            return "clicked GUI button \"" + path + "\"";
        }
        return UICamera.Click(go) ? "clicked " + path : "not clickable: " + path;
    }

    public string Type(string path, string text)
    {
        GameObject go = Find(path);
        UIInput input = go == null ? null : go.GetComponents<UIInput>().FirstOrDefault();
        if (input == null) return "no input at " + path;
        input.value = text;
        input.Submit();
        return "typed into " + path;
    }

    /// <summary>The active objects, indented by depth, with their label texts and sprite names.</summary>
    public static string Screen()
    {
        var sb = new StringBuilder();
        foreach (GameObject root in SceneRoots().Where(r => r.activeInHierarchy)) List(root.transform, 0, sb);
        if (GUI.shownControls.Count > 0) sb.AppendLine("GUI: " + string.Join(" | ", GUI.shownControls));
        return sb.ToString();
    }

    static void List(Transform t, int depth, StringBuilder sb)
    {
        sb.Append(' ', depth * 2).Append(t.name);
        int nth = t.parent == null ? 1 : Children(t.parent).Where(c => c.name == t.name && c.gameObject.activeSelf).TakeWhile(c => c != t).Count() + 1;
        if (nth > 1) sb.Append('#').Append(nth);
        foreach (UILabel label in t.gameObject.GetComponents<UILabel>())
        {
            if (label.enabled && !string.IsNullOrEmpty(label.text)) sb.Append(" \"").Append(label.text.Replace("\n", "\\n")).Append('"');
        }
        // the stage's HUD is EZGUI: its texts too (moves, score, the mission)
        foreach (SpriteText text in t.gameObject.GetComponents<SpriteText>())
        {
            if (text.enabled && !string.IsNullOrEmpty(text.Text)) sb.Append(" \"").Append(text.Text.Replace("\n", "\\n")).Append('"');
        }
        foreach (UISprite sprite in t.gameObject.GetComponents<UISprite>())
        {
            if (sprite.enabled && !string.IsNullOrEmpty(sprite.spriteName)) sb.Append(" [").Append(sprite.spriteName).Append(']');
        }
        sb.AppendLine();
        foreach (Transform c in Children(t)) if (c.gameObject.activeSelf) List(c, depth + 1, sb);
    }

    static IEnumerable<GameObject> SceneRoots()
    {
        return UnityEngine.Object.FindObjectsOfType<Transform>().Where(t => t.parent == null).Select(t => t.gameObject);
    }

    static IEnumerable<Transform> Children(Transform t)
    {
        for (int i = 0; i < t.childCount; i++) yield return t.GetChild(i);
    }
}
