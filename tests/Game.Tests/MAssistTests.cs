/*
 * Tests MAssist's logger, log viewer and inspector the way a host program drives them. Loggers are
 * built with writers and fed entries, and the tests then check the files, UDP packets or
 * ListWriter lists those writers produce. Viewers and inspector containers are drawn by a Window
 * component's OnGUI. The tests advance frames with PlayerLoop.Run and read the drawn labels from
 * GUI.shownControls, with clicks and typing issued between Run calls so the next frame handles
 * them. The constructor points GAME_DATA_ROOT at a fresh temporary directory, and Dispose restores
 * the earlier value and deletes that directory.
 */
using System;
using System.Collections.Generic;
using System.IO;
using System.Net;
using System.Net.Sockets;
using System.Text;
using MAssist;
using UnityEngine;
using Xunit;

namespace Game.Tests
{
    /// <summary>MAssist as a program uses it: its logger, its log viewer and its inspector.</summary>
    [Collection("Engine")]
    public class MAssistTests : IDisposable
    {
        /// <summary>
        /// savedRoot is read at field initialisation, before the constructor overwrites the
        /// variable, so Dispose can put back the value that was there before.
        /// </summary>
        readonly string root, savedRoot = Environment.GetEnvironmentVariable("GAME_DATA_ROOT");

        public MAssistTests()
        {
            // The loop is reset here and in Dispose, so each test's Run calls start from the same
            // reset state.
            PlayerLoop.Reset();
            // The "N" format gives 32 hex digits with no hyphens, so every test gets its own
            // directory name.
            root = Path.Combine(Path.GetTempPath(), "massist-tests-" + Guid.NewGuid().ToString("N"));
            Environment.SetEnvironmentVariable("GAME_DATA_ROOT", root);
        }

        public void Dispose()
        {
            PlayerLoop.Reset();
            Environment.SetEnvironmentVariable("GAME_DATA_ROOT", savedRoot);
            // The delete is recursive and guarded, because a test may never create the directory.
            if (Directory.Exists(root)) Directory.Delete(root, true);
        }

        /// <summary>What the program hosting MAssist does: draws a view in its OnGUI.</summary>
        class Window : MonoBehaviour
        {
            public Action draw;
            /// <summary>
            /// draw is called on every GUI pass with no null check, so Show always sets it before
            /// any frame runs.
            /// </summary>
            void OnGUI() { draw(); }
        }

        /// <summary>A writer that keeps what it gets.</summary>
        class ListWriter : MLogWriter
        {
            /// <summary>
            /// Entries are kept in write order, so tests can compare the messages as an ordered
            /// sequence.
            /// </summary>
            public readonly List<MLogData> entries = new List<MLogData>();
            protected override void write(MLogData logData) { entries.Add(logData); }
        }

        /// <summary>
        /// hp and nick are writable fields and level is a get-only property; the inspector tests
        /// use these three to show editable and read-only members.
        /// </summary>
        class Player
        {
            public int hp = 3;
            public string nick = "brown";
            public int level { get { return 5; } }
        }

        /// <summary>
        /// Stats is a struct, so reading Hero.stats through reflection yields a copy; the
        /// struct-edit test checks that the change still reaches hero.
        /// </summary>
        struct Stats { public int power; }

        class Hero { public Stats stats; }

        static GameObject Show(Action draw)
        {
            var go = new GameObject("window");
            go.AddComponent<Window>().draw = draw;
            return go;
        }

        /// <summary>
        /// Tests read this as the texts of the controls drawn in the frames just run.
        /// </summary>
        static IReadOnlyList<string> Shown { get { return GUI.shownControls; } }

        /// <summary>
        /// writerList is assigned after SetDefault and before Init, so Init works with exactly the
        /// given writers.
        /// </summary>
        static MLogger Logger(params MLogWriter[] writers)
        {
            var logger = new MLogger();
            logger.SetDefault();
            logger.writerList = new List<MLogWriter>(writers);
            logger.Init();
            return logger;
        }

        static MLogData Entry(MLogLevel level, LogCategory category, string message)
        {
            // The fixed two-line stack trace lets the detail view and popup tests look for either
            // frame's text.
            return new MLogData(level, category, message, "Game:Play() (at Game.cs:10)\nGame:Main() (at Game.cs:3)");
        }

        static MLogGUI NewViewer()
        {
            // The returned viewer already draws in its own window and has run two frames, so
            // entries added to it afterwards need one more Run before they are shown.
            MLogGUI viewer = ScriptableObject.CreateInstance<MLogGUI>();
            Show(viewer.OnGUI);
            PlayerLoop.Run(2); // the first pass measures the frame
            return viewer;
        }

        // --- job 23: the logger

        [Fact]
        public void LoggerRoutesAnEntryToItsWritersByLevelAndCategory()
        {
            // Only the InGame category is listed and INFO is switched off, so a level check and a
            // category check both apply to each entry.
            var logger = new MLogger();
            logger.categoryStringList.Add("InGame");
            logger.isInfoEnable = false;
            logger.writerList.Add(new MLogFileWriter { fileName = "log.txt" });
            logger.writerList.Add(new MLogSpreadsheetWriter { fileName = "log.csv" });
            logger.Init();

            // Of the three entries, only the warning passes: INFO is disabled and Debug is not a
            // listed category.
            logger.WriteLog(new MLogData(MLogLevel.WARNING, LogCategory.InGame, "low hearts", null));
            logger.WriteLog(new MLogData(MLogLevel.INFO, LogCategory.InGame, "tick", null));
            logger.WriteLog(new MLogData(MLogLevel.ERROR, LogCategory.Debug, "not this category", null));

            string[] lines = File.ReadAllLines(Path.Combine(Application.persistentDataPath, "log.txt"));
            // The text log gets exactly one line for the one entry that passed.
            Assert.Single(lines);
            Assert.EndsWith("[WARNING][InGame] low hearts", lines[0]);
            string[] rows = File.ReadAllLines(Path.Combine(Application.persistentDataPath, "log.csv"));
            // The CSV holds two rows, with the warning in rows[1] and another row before it.
            Assert.Equal(2, rows.Length);
            Assert.Contains(",WARNING,InGame,low hearts,", rows[1]);
        }

        [Fact]
        public void LevelTheLoggerTurnedOffIsDropped()
        {
            var writer = new ListWriter();
            MLogger logger = Logger(writer);
            // The flag is turned off after Init, and the warning is still dropped, so the level is
            // checked on each WriteLog.
            logger.isWarnningEnable = false;

            logger.WriteLog(Entry(MLogLevel.INFO, LogCategory.Default, "info"));
            logger.WriteLog(Entry(MLogLevel.WARNING, LogCategory.Default, "warn"));
            logger.WriteLog(Entry(MLogLevel.ERROR, LogCategory.Default, "error"));

            Assert.Equal(new[] { "info", "error" }, writer.entries.ConvertAll(e => e.message));
        }

        [Fact]
        public void UnknownCategoryNameIsDroppedAtInitAndTheOthersStillWork()
        {
            var writer = new ListWriter();
            var logger = new MLogger();
            // "Network" is removed at Init, as the assert below shows, while "Debug" stays and
            // keeps working.
            logger.categoryStringList.AddRange(new[] { "Network", "Debug" });
            logger.writerList.Add(writer);
            logger.Init();

            logger.WriteLog(Entry(MLogLevel.INFO, LogCategory.Debug, "kept"));
            // Default is not in the list, so this entry is dropped.
            logger.WriteLog(Entry(MLogLevel.INFO, LogCategory.Default, "not listed"));

            Assert.Equal(new[] { "Debug" }, logger.categoryStringList);
            Assert.Equal(new[] { "kept" }, writer.entries.ConvertAll(e => e.message));
        }

        [Fact]
        public void EditOnlyLoggerWritesNothing()
        {
            var writer = new ListWriter();
            MLogger logger = Logger(writer);
            // EDIT_ONLY is set after Init, and even an ERROR then reaches no writer.
            logger.loggerType = MLogger.LoggerType.EDIT_ONLY;

            logger.WriteLog(Entry(MLogLevel.ERROR, LogCategory.Default, "error"));

            Assert.Empty(writer.entries);
        }

        [Fact]
        public void SocketWriterSendsEachEntryToTheHostAndPortOfItsSetting()
        {
            // Port 0 makes the OS pick a free loopback port, which is then read back from the
            // bound socket.
            using (var listener = new UdpClient(new IPEndPoint(IPAddress.Loopback, 0)))
            {
                int port = ((IPEndPoint)listener.Client.LocalEndPoint).Port;
                // With a 5000 ms timeout, Receive throws instead of blocking forever if no packet
                // comes.
                listener.Client.ReceiveTimeout = 5000;
                MLogger logger = Logger(new MLogSocketWriter { host = "localhost", port = port });

                logger.WriteLog(Entry(MLogLevel.ERROR, LogCategory.Default, "over the wire"));

                // Receive fills from with the sender's endpoint; the test checks only the
                // payload's ending.
                IPEndPoint from = null;
                Assert.EndsWith("[ERROR][Default] over the wire", Encoding.UTF8.GetString(listener.Receive(ref from)));
            }
        }

        [Fact]
        public void DebugHandsEntriesToActiveLoggersAndUnityLogComesInWithoutMAssistsOwnLines()
        {
            var active = new ListWriter();
            var inactive = new ListWriter();
            MLogger off = Logger(inactive);
            off.isActive = false;
            // MAssist.Debug.loggerList is static, so it is copied here and restored in the finally
            // block to leave other tests unaffected.
            var saved = new List<MLogger>(MAssist.Debug.loggerList);
            MAssist.Debug.loggerList.Clear();
            MAssist.Debug.loggerList.Add(Logger(active));
            MAssist.Debug.loggerList.Add(off);
            // Subscribing the handler routes Unity's own log calls into MAssist; it is
            // unsubscribed in finally, even if a call throws.
            Application.logMessageReceived += MLogCallbackManager.MAssistLogCallbackHandler;
            try
            {
                MAssist.Debug.LogWarning("low hearts");
                UnityEngine.Debug.LogError("board stuck");
                // This line starts with MLogConsoleWriter.PREFIX and must not reach the loggers,
                // as the two-message assert below shows.
                UnityEngine.Debug.Log(MLogConsoleWriter.PREFIX + "written by MAssist");
            }
            finally
            {
                Application.logMessageReceived -= MLogCallbackManager.MAssistLogCallbackHandler;
                MAssist.Debug.loggerList.Clear();
                MAssist.Debug.loggerList.AddRange(saved);
            }

            Assert.Empty(inactive.entries);
            Assert.Equal(new[] { "low hearts", "board stuck" }, active.entries.ConvertAll(e => e.message));
            // The entry from MAssist.Debug carries a stack trace that includes this test method's
            // name.
            Assert.Contains(nameof(DebugHandsEntriesToActiveLoggersAndUnityLogComesInWithoutMAssistsOwnLines), active.entries[0].stackTrace);
            Assert.Equal(MLogLevel.ERROR, active.entries[1].level);
            // The Unity error arrives as an ERROR entry marked as coming from Unity.
            Assert.True(active.entries[1].isUnityError);
        }

        // --- job 24: the log viewer

        [Fact]
        public void ViewerListsEntriesKeepsItsLevelFilterAndAnEntryOpensAPopup()
        {
            // MLogGUIWriter.logGUI is one shared viewer, so it is cleared first to drop entries
            // from earlier tests.
            MLogGUI viewer = MLogGUIWriter.logGUI;
            viewer.Clear();
            MLogger logger = Logger(new MLogGUIWriter());
            MLogData info = Entry(MLogLevel.INFO, LogCategory.Default, "hearts refilled");
            MLogData warning = Entry(MLogLevel.WARNING, LogCategory.InGame, "low hearts");
            logger.WriteLog(info);
            logger.WriteLog(warning);
            GameObject window = Show(viewer.OnGUI);
            PlayerLoop.Run(2);
            Assert.Contains("hearts refilled", Shown);
            Assert.Contains("low hearts", Shown);

            // After the Warn click, warnings are hidden and the prefs key reads 1.
            GUI.ClickButton("Warn");
            PlayerLoop.Run(2);
            Assert.Contains("hearts refilled", Shown);
            Assert.DoesNotContain("low hearts", Shown);
            Assert.Equal(1, PlayerPrefs.GetInt("MLog isShowWarning"));
            UnityEngine.Object.Destroy(window);

            // A newly created viewer also hides the warning, so the filter set on the shared
            // viewer carries over to it.
            MLogGUI second = NewViewer();
            second.addLogData(info);
            second.addLogData(warning);
            PlayerLoop.Run(1);
            Assert.Contains("hearts refilled", Shown);
            Assert.DoesNotContain("low hearts", Shown);
            // The reset drops the second viewer's window before the shared viewer is shown again
            // to switch warnings back on.
            PlayerLoop.Reset();
            Show(viewer.OnGUI);
            GUI.ClickButton("Warn"); // the shared viewer shows warnings again
            PlayerLoop.Run(1);
            PlayerLoop.Reset();

            // The popup writer opens a window titled "Error Popup" showing the message and its
            // stack trace, and X closes it.
            Logger(new MLogPopupWriter()).WriteLog(Entry(MLogLevel.ERROR, LogCategory.InGame, "board stuck"));
            PlayerLoop.Run(1);
            Assert.Contains("Error Popup", Shown);
            Assert.Contains("board stuck", Shown);
            Assert.Contains("Game:Play() (at Game.cs:10)", Shown);
            GUI.ClickButton("X");
            PlayerLoop.Run(2);
            Assert.DoesNotContain("Error Popup", Shown);
        }

        [Fact]
        public void ViewerListsOnlyTheChosenCategoryAndUnityErrorsInEvery()
        {
            MLogGUI viewer = NewViewer();
            viewer.addLogData(Entry(MLogLevel.INFO, LogCategory.Debug, "debug entry"));
            viewer.addLogData(Entry(MLogLevel.INFO, LogCategory.InGame, "in game entry"));
            viewer.addLogData(new MUnityLogData("engine error", string.Empty, LogType.Error));

            // A frame is run after ALL before InGame is clicked, so InGame is only clicked once
            // that frame has been drawn.
            GUI.ClickButton("ALL");
            PlayerLoop.Run(1);
            GUI.ClickButton("InGame");
            PlayerLoop.Run(2);

            // The InGame entry and the Unity error are listed, while the Debug entry is hidden;
            // Unity errors show whatever category is chosen.
            Assert.Contains("in game entry", Shown);
            Assert.Contains("engine error", Shown);
            Assert.DoesNotContain("debug entry", Shown);
        }

        [Fact]
        public void ViewerTextFilterMatchesCaseUnlessToldToIgnoreIt()
        {
            MLogGUI viewer = NewViewer();
            viewer.addLogData(Entry(MLogLevel.INFO, LogCategory.Default, "low hearts"));
            viewer.addLogData(Entry(MLogLevel.INFO, LogCategory.Default, "board stuck"));

            // "HEART" does not match "low hearts" while case is respected.
            GUI.TypeText("Filter", "HEART");
            PlayerLoop.Run(1);
            Assert.DoesNotContain("low hearts", Shown);

            // Once case is ignored, "low hearts" matches and "board stuck" still does not.
            GUI.ClickButton("ignoreCase");
            PlayerLoop.Run(1);
            Assert.Contains("low hearts", Shown);
            Assert.DoesNotContain("board stuck", Shown);
        }

        [Fact]
        public void ViewerRowShowsItsEntryInDetailAndBackReturnsToTheList()
        {
            MLogGUI viewer = NewViewer();
            viewer.addLogData(Entry(MLogLevel.WARNING, LogCategory.InGame, "low hearts"));
            PlayerLoop.Run(1);

            // Clicking a row's message opens its detail view, which shows a back button, the full
            // stack trace and the entry's level.
            GUI.ClickButton("low hearts");
            PlayerLoop.Run(2);
            Assert.Contains("< Back", Shown);
            Assert.Contains("Game:Main() (at Game.cs:3)", Shown);
            Assert.Contains("Warn", Shown);

            GUI.ClickButton("< Back");
            PlayerLoop.Run(2);
            Assert.DoesNotContain("< Back", Shown);
            Assert.Contains("Filter", Shown);
        }

        // --- job 25: the inspector

        [Fact]
        public void InspectorListsAnObjectsFieldsAndAnEditChangesTheObject()
        {
            var player = new Player();
            // A top-level object is wrapped at depth 0 with no parent container.
            var container = new MInstanceMemberContainer(MInstanceItem.CreateWithInstance(player), 0);
            // Update runs before OnGUI on each pass, so the drawn values follow the object's
            // current state.
            Show(() => { container.Update(); container.OnGUI(); });
            PlayerLoop.Run(1);
            Assert.Contains("hp", Shown);
            Assert.Contains("3", Shown);
            Assert.Contains("nick", Shown);
            Assert.Contains("brown", Shown);

            // Clicking a field's value label opens an editor titled with the member name.
            GUI.ClickButton("3");
            PlayerLoop.Run(2);
            Assert.Contains("Edit hp", Shown);
            GUI.TypeText("Value", "7");
            GUI.ClickButton("OK");
            PlayerLoop.Run(2);

            // The typed text is parsed and written into the field, and the editor closes.
            Assert.Equal(7, player.hp);
            Assert.Contains("7", Shown);
            Assert.DoesNotContain("Edit hp", Shown);
        }

        [Fact]
        public void EditWithTextThatIsNoNumberKeepsTheValue()
        {
            var player = new Player();
            var container = new MInstanceMemberContainer(MInstanceItem.CreateWithInstance(player), 0);
            Show(() => { container.Update(); container.OnGUI(); });
            PlayerLoop.Run(1);
            GUI.ClickButton("3");
            PlayerLoop.Run(2);

            // "seven" does not parse as an int, so OK leaves hp at 3 and the editor stays open.
            GUI.TypeText("Value", "seven");
            GUI.ClickButton("OK");
            PlayerLoop.Run(2);
            Assert.Equal(3, player.hp);
            Assert.Contains("Edit hp", Shown);

            // Cancel closes the editor and leaves the value as it was.
            GUI.ClickButton("Cancel");
            PlayerLoop.Run(2);
            Assert.Equal(3, player.hp);
            Assert.DoesNotContain("Edit hp", Shown);
        }

        [Fact]
        public void ReadOnlyPropertyIsShownButNotEditable()
        {
            var container = new MInstanceMemberContainer(MInstanceItem.CreateWithInstance(new Player()), 0);
            Show(() => { container.Update(); container.OnGUI(); });
            PlayerLoop.Run(1);
            Assert.Contains("level", Shown);
            Assert.Contains("5", Shown);

            // level has no setter, so clicking its value opens no editor.
            GUI.ClickButton("5");
            PlayerLoop.Run(2);

            Assert.DoesNotContain("Edit level", Shown);
        }

        [Fact]
        public void EditOfAStructMemberIsWrittenBackToTheObjectHoldingIt()
        {
            var hero = new Hero();
            hero.stats.power = 4;
            var parent = new MInstanceMemberContainer(MInstanceItem.CreateWithInstance(hero), 0);
            // The stats member is built from its FieldInfo, its owner and the parent container at
            // depth 1, so an edit made to the struct copy can be written back into hero.
            var stats = new MInstanceMemberContainer(MInstanceItem.CreateWithMemberInfo(typeof(Hero).GetField("stats"), hero, parent), 1);
            Show(() => { stats.Update(); stats.OnGUI(); });
            PlayerLoop.Run(1);

            GUI.ClickButton("4");
            PlayerLoop.Run(2);
            GUI.TypeText("Value", "9");
            GUI.ClickButton("OK");
            PlayerLoop.Run(2);

            // The new power value reaches hero itself, not just the copy the container reads.
            Assert.Equal(9, hero.stats.power);
            Assert.Contains("9", Shown);
        }

        [Fact]
        public void DestroyedObjectIsShownAsMissing()
        {
            var target = new GameObject("target");
            var container = new MInstanceMemberContainer(MInstanceItem.CreateWithInstance(target), 0);
            Show(() => { container.Update(); container.OnGUI(); });
            PlayerLoop.Run(1);
            Assert.Contains("target", Shown);

            // Destroy finishes within the next frames, after which the container labels the object
            // as missing.
            UnityEngine.Object.Destroy(target);
            PlayerLoop.Run(2);

            Assert.Contains(Shown, s => s.Contains("Missing Instance"));
        }
    }
}
