// MAssist example: the part of a program that loads MAssist, and no more. It sets up a logger from
// its settings, logs, draws the log viewer and a log popup in its OnGUI, and inspects an object.
using System;
using System.Diagnostics;
using System.IO;
using System.Xml.Serialization;
using MAssist;
using UnityEngine;

class Program
{
    // the logger's settings as MAssist keeps them (XML): levels, categories, writers
    const string Settings = @"<MLogger>
  <name>Example</name>
  <isInfoEnable>true</isInfoEnable>
  <categoryStringList><string>Default</string><string>InGame</string></categoryStringList>
  <LogConsoleWriter />
  <LogFileWriter><fileName>example-log.txt</fileName></LogFileWriter>
  <LogGUIWriter />
</MLogger>";

    class Player { public int hp = 3; public float speed = 1.5f; }

    /// <summary>The program's own behaviour: MAssist's views are drawn in its OnGUI.</summary>
    class Window : MonoBehaviour { public Action draw; void OnGUI() { draw(); } }

    static GameObject Show(Action draw, int frames)
    {
        var go = new GameObject("window");
        go.AddComponent<Window>().draw = draw;
        PlayerLoop.Run(frames);
        return go;
    }

    static void Print(string step) { Console.WriteLine(step + ": " + string.Join(" | ", GUI.shownControls)); }

    static void Click(string text) { GUI.ClickButton(text); PlayerLoop.Run(2); }

    // an entry with the stack of the code that logs it
    static MLogData Entry(MLogLevel level, LogCategory category, string message)
    {
        return new MLogData(level, category, message, new StackTrace(1, true).ToString());
    }

    static void Main()
    {
        string root = Path.Combine(Path.GetTempPath(), "massist-example");
        if (Directory.Exists(root)) Directory.Delete(root, true);
        Environment.SetEnvironmentVariable("GAME_DATA_ROOT", root);

        var logger = (MLogger)new XmlSerializer(typeof(MLogger)).Deserialize(new StringReader(Settings));
        logger.Init();
        logger.WriteLog(Entry(MLogLevel.INFO, LogCategory.Default, "game started"));
        logger.WriteLog(Entry(MLogLevel.WARNING, LogCategory.InGame, "low hearts"));
        MLogData stuck = Entry(MLogLevel.ERROR, LogCategory.InGame, "board stuck");
        logger.WriteLog(stuck);
        logger.WriteLog(Entry(MLogLevel.INFO, LogCategory.Debug, "not in the settings' categories"));
        foreach (string line in File.ReadAllLines(Path.Combine(Application.persistentDataPath, "example-log.txt")))
            Console.WriteLine("log file: " + line);

        GameObject viewer = Show(MLogGUIWriter.logGUI.OnGUI, 2); // the first pass measures the frame
        Print("log viewer");
        Click("Warn");
        Print("Warn clicked");
        Console.WriteLine("PlayerPrefs MLog isShowWarning = " + PlayerPrefs.GetInt("MLog isShowWarning"));
        UnityEngine.Object.Destroy(viewer);
        PlayerLoop.Run(1);

        MLogPopup.Show(stuck);
        PlayerLoop.Run(1);
        Print("log popup");
        Click("X");
        Print("X clicked");

        var player = new Player();
        var container = new MInstanceMemberContainer(MInstanceItem.CreateWithInstance(player), 0);
        Show(() => { container.Update(); container.OnGUI(); }, 1);
        Print("inspector");
        Click("3");
        Print("hp's value clicked");
        GUI.TypeText("Value", "7");
        Click("OK");
        Print("7, OK clicked (player.hp " + player.hp + ")");
        Click("1.5");
        GUI.TypeText("Value", "fast");
        Click("OK");
        Print("speed's value, fast, OK clicked (player.speed " + player.speed + ")");
    }
}
