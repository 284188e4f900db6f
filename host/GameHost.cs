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
        SceneManager.RegisterScene("CorpLogo",
            ("CorpLogo", typeof(CorpLogo)));
    }

    public void Start()
    {
        PlayerLoop.Reset();
        string root = ProjectRoot;
        string resources = Path.Combine(root, "002_Assets", "Resources");
        if (!Resources.folders.Contains(resources)) Resources.folders.Add(resources);
        CopyFolder(Path.Combine(root, "002_Assets", "StreamingAssets"), Application.streamingAssetsPath);
        RegisterScenes();
        SceneManager.LoadScene("CorpLogo");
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
            case "quit":
                return false;
            default:
                output.WriteLine("commands: frames N | click PATH | type PATH TEXT | screen | quit");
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
                t = Children(t).FirstOrDefault(c => c.name == part && c.gameObject.activeInHierarchy);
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
        foreach (UILabel label in t.gameObject.GetComponents<UILabel>())
        {
            if (label.enabled && !string.IsNullOrEmpty(label.text)) sb.Append(" \"").Append(label.text.Replace("\n", "\\n")).Append('"');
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
