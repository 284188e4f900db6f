/*
 * Starts each editor tool in its own scene with GameStart.Run(root, scene) and drives it with
 * host.Command clicks and typed input. Each test then checks both the labels the tool shows and
 * the JSON or bytes files it writes under a fresh root from GameStart.NewRoot. Text and Json read
 * a label's text and parse a written file. EditFirstLevel and EditLobbyMap replay the
 * load-and-edit steps that several tests share. Dispose undoes the shared state a run leaves
 * behind, so the next test starts from the same folder and flags.
 */
using System;
using System.Collections.Generic;
using System.IO;
using System.Linq;
using UnityEngine;
using Xunit;

namespace Game.Tests
{
    /// <summary>
    /// Jobs 20-22: the level editor, the lobby map editor and the text tool, each started from the host in
    /// its own scene (the working folder is then the data root, where their files go).
    /// </summary>
    public class ToolTests : IDisposable
    {
        /// <summary>
        /// Relative to the data root. The shipped level files are read from here, and
        /// TheLobbyReadsTheStageInfoTheToolWrote copies the tool's StageInfo.bytes into it.
        /// </summary>
        const string Bundle = "StreamingAssets/AssetBundles/Android/lpmapfiles.unity3d";
        /// <summary>
        /// Captured when the instance is built, before any tool run changes the current directory;
        /// xUnit builds a new instance for each test.
        /// </summary>
        readonly string folder = Directory.GetCurrentDirectory();

        public void Dispose()
        {
            // a new process each run: back to the test's folder, and the map editor's flag off
            Directory.SetCurrentDirectory(folder);
            LPCommon._mapEditor = false;
            GameStart.Clean();
        }

        /// <summary>
        /// Reads the text of the UILabel on the object at the given path; the tools report status
        /// and counts through such labels.
        /// </summary>
        static string Text(string path)
        {
            return GameHost.Find(path).GetComponent<UILabel>().text;
        }

        /// <summary>
        /// MiniJSON turns objects into Dictionary&lt;string, object&gt;, arrays into
        /// List&lt;object&gt; and whole numbers into long, so the casts and comparisons below
        /// follow that shape.
        /// </summary>
        static Dictionary<string, object> Json(string file)
        {
            return (Dictionary<string, object>)MiniJSON.Json.Deserialize(File.ReadAllText(file));
        }

        /// <summary>
        /// Load must come first so the stage panel holds template clones; the first clone's edit
        /// button then opens that level in the tool.
        /// </summary>
        static GameHost EditFirstLevel(string root)
        {
            GameHost host = GameStart.Run(root, "MapInfoTool");
            host.Command("click MapInfoTool/_loadButton");
            host.Command("click MapInfoTool/_dragPanelForStage/TemplatePrefab(Clone)/edit_button");
            return host;
        }

        [Fact]
        public void MapInfoToolReadsTheLevelsAndWritesTheEditedOne()
        {
            string root = GameStart.NewRoot();
            GameHost host = EditFirstLevel(root);
            Assert.Equal("Total Map : 15", Text("MapInfoTool/_villageLabel"));
            Assert.Equal("Turn : 20", Text("MapInfoTool/_selectMapTurn"));

            // Changes the level's turn count from 20 to 25 before saving, so both the written file
            // and the reloaded label can be checked for the new value.
            host.Command("type MapInfoTool/_inputPlayTurn 25");
            host.Command("click MapInfoTool/_saveButton");

            // The label carries an NGUI colour tag in front of the message, so the whole string is
            // compared.
            Assert.Equal("[00FF00]Save is completed", Text("MapInfoTool/_systemDescLabel"));
            // 25L, not 25: the parsed number is a long.
            Assert.Equal(25L, ((Dictionary<string, object>)Json(Path.Combine(root, "MapData/mapdata_1.txt"))["stage"])["turn"]);
            host.Command("click MapInfoTool/_loadButton");
            host.Command("click MapInfoTool/_dragPanelForStage/TemplatePrefab(Clone)/edit_button");
            Assert.Equal("Turn : 25", Text("MapInfoTool/_selectMapTurn"));
        }

        [Fact]
        public void TheMapFileKeepsTheLevelsMissionAndBoardAndReadsBackTheSame()
        {
            string root = GameStart.NewRoot();
            GameHost host = EditFirstLevel(root);
            host.Command("click MapInfoTool/_saveButton");

            var shipped = (Dictionary<string, object>)Json(Path.Combine(root, Bundle, "mapdata_1.txt"))["stage"];
            var written = (Dictionary<string, object>)Json(Path.Combine(root, "MapData/mapdata_1.txt"))["stage"];
            // Serialized to strings because the parsed dictionaries and lists compare by
            // reference, not by content.
            Assert.Equal(MiniJSON.Json.Serialize(shipped["clearCondition"]), MiniJSON.Json.Serialize(written["clearCondition"]));
            // every cell of the board with its state (the entrances on the top row); "worm" is read, not written
            Func<object, string> cell = c => { var d = (Dictionary<string, object>)c; return d["x"] + "," + d["y"] + "," + (d.TryGetValue("state", out object s) ? s : "") + "," + d["wall"]; };
            List<object> board = (List<object>)written["baseHolds"];
            Assert.Equal(((List<object>)shipped["baseHolds"]).Select(cell), board.Select(cell));
            Assert.Contains(board, c => cell(c) == "0,10,Entrance,0");

            // read back into the stage, the level is what was written
            host.Command("click MapInfoTool/_loadButton");
            host.Command("click MapInfoTool/_dragPanelForStage/TemplatePrefab(Clone)/edit_button");
            // Write returns the stage now in the editor as the same dictionary shape the file
            // holds, so the loaded level can be compared with the written one.
            Dictionary<string, object> read = StageControl.instance.Write();
            Assert.Equal(MiniJSON.Json.Serialize(written["clearCondition"]), MiniJSON.Json.Serialize(read["clearCondition"]));
            Assert.Equal(MiniJSON.Json.Serialize(written["baseHolds"]), MiniJSON.Json.Serialize(read["baseHolds"]));
        }

        /// <summary>
        /// Load, name a new chapter Forest, add it and save. The host stays running, so
        /// HorizontalStageController.instance still points at the edited chapter.
        /// </summary>
        static GameHost EditLobbyMap(string root)
        {
            GameHost host = GameStart.Run(root, "NewStageLevelTool");
            host.Command("click NewStageLevelTool/load_button");
            host.Command("type NewStageLevelTool/_title Forest");
            host.Command("click NewStageLevelTool/add_button");
            host.Command("click NewStageLevelTool/save_button");
            return host;
        }

        [Fact]
        public void NewStageLevelToolEditsAndWritesTheLobbyMap()
        {
            string root = GameStart.NewRoot();
            GameHost host = GameStart.Run(root, "NewStageLevelTool");
            host.Command("click NewStageLevelTool/load_button");
            // Counts before any edit: three chapters holding 30 levels.
            Assert.Equal("Total Chapter : 3", Text("NewStageLevelTool/_stageCnt"));
            Assert.Equal("Total Level : 30", Text("NewStageLevelTool/_levelCnt"));

            host.Command("type NewStageLevelTool/_title Forest");
            host.Command("click NewStageLevelTool/add_button");
            host.Command("click NewStageLevelTool/save_button");

            Assert.Equal("History : Save is succeeded.", Text("NewStageLevelTool/_history"));
            var chapters = (List<object>)Json(Path.Combine(root, "Assets/Resources/StageData/UnifiedLobbyInfo.txt"))["chapters"];
            // After save, UnifiedLobbyInfo.txt still lists three chapters, yet a reload counts
            // four, so the added chapter comes back from what save wrote elsewhere.
            Assert.Equal(3, chapters.Count);
            host.Command("click NewStageLevelTool/load_button");
            Assert.Equal("Total Chapter : 4", Text("NewStageLevelTool/_stageCnt"));
            Assert.Equal("Forest", HorizontalStageController.instance.GetCurrentStageData().title);
        }

        [Fact]
        public void TheLobbyReadsTheStageInfoTheToolWrote()
        {
            string root = GameStart.NewRoot();
            EditLobbyMap(root);
            string written = Path.Combine(root, "Assets/Resources/StageData/StageInfo.bytes");
            // Read before the second Run, while the tool's controller still holds the chapter just
            // added.
            int edited = HorizontalStageController.instance.GetCurrentIndex();
            // The tool run changed the working directory; GameStart.Run is called again from the
            // test's own folder.
            Directory.SetCurrentDirectory(folder);

            GameHost host = GameStart.Run(root);
            // the lobby map shipped in the map bundle is the one the tool wrote
            File.Copy(written, Path.Combine(root, Bundle, "StageInfo.bytes"), true);
            host.Command("click UI_Intro/_guestButton");

            Assert.True(GameStart.StepUntil(GameStart.LobbyShown, 300));
            // The three shipped chapters plus Forest.
            Assert.Equal(4, HorizontalStageController.instance.GetStageCount());
            Assert.Equal("Forest", HorizontalStageController.instance.GetStageData(edited).title);
        }

        [Fact]
        public void NewStageLevelToolPlacesADecorationThatIsWrittenAndReadBack()
        {
            string root = GameStart.NewRoot();
            GameHost host = GameStart.Run(root, "NewStageLevelTool");
            host.Command("click NewStageLevelTool/load_button");
            host.Command("click NewStageLevelTool/deco_button");
            // The first image in the picker is placed as a decoration on the chapter being edited,
            // here chapter 1 (index 0).
            host.Command("click NewStageLevelTool/_panelImageBox/TemplatePrefab(Clone)");
            host.Command("click NewStageLevelTool/save_button");
            host.Command("click NewStageLevelTool/load_button");

            // load reads the StageInfo.bytes that save wrote: chapter 1 holds the decoration and shows it
            DecoData deco = Assert.Single(HorizontalStageController.instance.GetStageData(0).lstIntroDeco);
            Assert.Equal("deco001", deco.spriteName);
            // The scroll's items are cast to HorizontalStage to find the shown chapter at index 0,
            // whose intro decoration must use the same sprite as the data.
            var shown = HorizontalStageController.instance._scroll.mList.Cast<HorizontalStage>().Single(s => s.Index == 0);
            Assert.Equal("deco001", shown.introDecoTrans.GetComponentInChildren<HorizontalDeco>().spriteName);
        }

        [Fact]
        public void TextToolLaysOutAKeysTextBySizeAndLanguage()
        {
            string root = GameStart.NewRoot();
            GameHost host = GameStart.Run(root, "TextTool");
            TextTool tool = UnityEngine.Object.FindObjectOfType<TextTool>();
            // Written after the tool starts, with a single key, so the English view below can only
            // show this file's text.
            File.WriteAllText(Path.Combine(root, "English.txt"), "lb_default_name = Guest\n");

            // Two frames let the language switch take effect before the key in the list is
            // clicked.
            host.Command("click TextTool/language/LanguageFor_Chinese");
            host.Command("frames 2");
            host.Command("click TextTool/_dragPanel/TemplatePrefab(Clone)");
            host.Command("type TextTool/_fontSize 40");
            host.Command("type TextTool/_width 300");
            host.Command("type TextTool/_height 120");

            Assert.Equal("lb_default_name", Text("TextTool/_dragPanel/TemplatePrefab(Clone)/_key"));
            Assert.Equal("游客", Text("TextTool/_contents[3]"));
            // The font size typed in applies to every content label, not only the selected
            // language's.
            Assert.All(tool._contents, label => Assert.Equal(40, label.fontSize));
            Assert.Equal(300, tool._area.width);
            Assert.Equal(120, tool._area.height);

            host.Command("click TextTool/language/LanguageFor_English");
            host.Command("frames 2");
            Assert.Equal("Guest", Text("TextTool/_contents[2]"));
            // With English chosen, there is no fourth content label left.
            Assert.Null(GameHost.Find("TextTool/_contents[3]"));
        }
    }
}
