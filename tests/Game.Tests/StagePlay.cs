using System;
using System.Collections.Generic;
using System.IO;
using System.Linq;
using UnityEngine;
using Xunit;

namespace Game.Tests
{
    /// <summary>A player on the stage: starts into a level, moves as the hint shows, boards laid out as a level map.</summary>
    static class StagePlay
    {
        public const string Anchor = "UI_Popup/Camera_UI/UIControl/Anchor/";
        public const string PauseButton = "Game/GameUIControl/_pauseButton";
        public const string LevelStart = Anchor + "LevelStartPopup";
        public const string Result = Anchor + "LevelResultPopup";

        /// <summary>
        /// Null while there is no StageControl, so callers can test the stage before any level is
        /// loaded.
        /// </summary>
        public static Stage stage { get { return StageControl.instance ? StageControl.instance._stage : null; } }

        /// <summary>The board takes a move: the level is loaded, no popup is over it, nothing falls or breaks.</summary>
        public static bool Playable()
        {
            // The checks short-circuit in this order, so the stage is only read once StageControl
            // exists and is loaded.
            return LPCommon._curScene == "Stage" && StageControl.instance && StageControl.instance._isLoaded && stage.baseholds != null
                && !stage.isBusy && !stage.isFinished && PopupManager.instance.enabledPopupsCount == 0;
        }

        public const string Tutorial = "ToturialObject/Tutorial_Root/_anchor/Tutorial_0_Control";

        /// <summary>
        /// A new guest: the login goes straight into level 1 (LPCommon.StartTutorialLevel1); the seed deals the jewels. level1 changes
        /// level 1's map ("stage") in the data root's map bundle before the login loads it.
        /// </summary>
        public static GameHost NewGuest(string root, int seed = 1, Action<Dictionary<string, object>> level1 = null)
        {
            GameHost host = Start(root);
            // The map file is changed after Start and before the guest button, since the login
            // loads it.
            if (level1 != null)
            {
                string file = Path.Combine(root, "StreamingAssets/AssetBundles/Android/lpmapfiles.unity3d/mapdata_1.txt");
                var map = (Dictionary<string, object>)MiniJSON.Json.Deserialize(File.ReadAllText(file));
                level1((Dictionary<string, object>)map["stage"]);
                File.WriteAllText(file, MiniJSON.Json.Serialize(map));
            }
            // The seed is set before the login, so the first board is dealt from it.
            host.Command("seed " + seed);
            host.Command("click UI_Intro/_guestButton");
            return host;
        }

        /// <summary>A new guest in level 1, past its tutorial (the map's tutorialIndex: each step goes on at a touch on the background).</summary>
        public static GameHost NewGuestInLevel1(string root, int seed = 1)
        {
            GameHost host = NewGuest(root, seed);
            Assert.True(GameStart.StepUntil(() => GameHost.Find(Tutorial) != null, 900), "level 1's tutorial does not show");
            // At most five touches, stopping as soon as the tutorial is no longer ongoing.
            for (int i = 0; i < 5 && TutorialManager.instance.control.isOngoing; i++) host.Command("click " + Tutorial + "/bg");
            LevelStarted(host);
            return host;
        }

        /// <summary>
        /// A start as a new process: the game's statics that a level changes (the scene LPCommon is in, the stage's
        /// first-start flags, the pieces' counters, the requests waiting) as the game starts with them.
        /// </summary>
        static GameHost Start(string root)
        {
            // Running a type initializer again resets its static fields; TypeInitializer is null
            // for a type that has none.
            foreach (Type type in new[] { typeof(LPCommon), typeof(Stage), typeof(Jewel), typeof(BaseHold) })
            {
                type.TypeInitializer?.Invoke(null, null);
            }
            // no request waits for its answer (a purchase or an item waits for none: Stage.UseItem)
            NetworkController.waitingCount = 0;
            return GameStart.Run(root);
        }

        /// <summary>Waits out a level's start: the mission popup, then what the level start gives (StageControl.useEquipment: boosters, the move buff).</summary>
        public static void LevelStarted(GameHost host)
        {
            Assert.True(GameStart.StepUntil(() => Playable() && !Stage.FirstIn, 900), "the level is not up");
            host.Command("frames 60");
            Assert.True(GameStart.StepUntil(Playable, 300), "the level does not settle");
        }

        /// <summary>
        /// A user who has cleared the levels before that one: the first start makes the guest (and plays into
        /// level 1), then the user's file gets the progress and what setup gives; the second start shows the lobby.
        /// </summary>
        public static GameHost ReturningUser(string root, int level, Action<LocalStorage> setup = null, int seed = 1)
        {
            GameHost host = NewGuestInLevel1(root, seed);
            // The game is stopped so the user's file is changed between two runs.
            host.Quit();
            var storage = new LocalStorage();
            // The last user is the guest the first start just made.
            storage.LoadUserConfig(storage.getLastUserId());
            // Example: level 4 marks levels 1, 2 and 3.
            for (int i = 1; i < level; i++) storage.changeStage(i, 3, 9000);
            storage.setCurrentLevel(level);
            setup?.Invoke(storage);
            // Saved before the second Start, which loads the user from this file.
            storage.SaveAll();

            host = Start(root);
            host.Command("seed " + seed);
            Assert.True(GameStart.StepUntil(GameStart.LobbyShown, 600), "no lobby");
            host.Command("frames 30");
            return host;
        }

        /// <summary>The lobby map's button of that level.</summary>
        public static HorizontalLevel LevelButton(int level)
        {
            // Single throws unless exactly one lobby button has that index.
            return UnityEngine.Object.FindObjectsOfType<HorizontalLevel>().Single(l => l.transform.parent.name == "_buttonTrans" && l.index == level);
        }

        /// <summary>From the lobby: the level's button, then the level start popup's play button; the level is up.</summary>
        public static void PlayFromLobby(GameHost host, int level, Action<GameHost> onStartPopup = null)
        {
            UICamera.Click(LevelButton(level)._colliderButton.gameObject);
            Assert.True(GameStart.StepUntil(() => PopupManager.instance.IsPopupShown<LevelStartPopup>(), 120), "no level start popup");
            // the popup's appear animation, then what it starts (LevelStartPopup.ShowAni: the level's tutorial at the start popup)
            host.Command("frames 30");
            onStartPopup?.Invoke(host);
            host.Command("click " + LevelStart + "/Popup/prot/play_button");
            LevelStarted(host);
        }

        /// <summary>The move the game's hint shows (Skills.Hint: the last jewel of the hint, dragged the finger's way).</summary>
        public static (int x1, int y1, int x2, int y2) HintMove()
        {
            LPDirection dir = LPDirection.None;
            Assert.True(stage.FindHint(out List<Jewel> hint, ref dir), "no move on the board");
            BaseHold from = hint[hint.Count - 1].basehold;
            // With three or more hint jewels the last one moves toward dir; with two it swaps with
            // the other one.
            BaseHold to = hint.Count >= 3 ? from.GetDirection(dir) : hint[hint.Count - 2].basehold;
            return (from.posX, from.posY, to.posX, to.posY);
        }

        /// <summary>The player drags as the hint shows; the board settles.</summary>
        public static void PlayHint(GameHost host)
        {
            var (x1, y1, x2, y2) = HintMove();
            host.Command("swap " + x1 + " " + y1 + " " + x2 + " " + y2);
            // Also stops when a popup shows, such as the result, and asserts nothing itself.
            GameStart.StepUntil(() => Playable() || PopupManager.instance.enabledPopupsCount > 0, 600);
        }

        /// <summary>The player plays the hints until the level's result shows.</summary>
        public static void PlayToResult(GameHost host)
        {
            // At most 40 turns, each a hint move or 30 frames of waiting.
            for (int i = 0; i < 40 && !PopupManager.instance.IsPopupShown<LevelResultPopup>(); i++)
            {
                if (Playable()) PlayHint(host);
                else host.Command("frames 30");
            }
            Assert.True(GameStart.StepUntil(() => PopupManager.instance.IsPopupShown<LevelResultPopup>(), 1800), "no result");
        }

        /// <summary>
        /// Colours with no two neighbours alike on any of the board's three lines (so no move is left): cell (x, y)
        /// in axial terms q = x, r = y - (x + 1) / 2 gets colour q + 2r (mod 5).
        /// </summary>
        public static Category NoMove(int x, int y)
        {
            // Integer division: x = 3, y = 4 gives r = 4 - 2 = 2, so colour (3 + 4) mod 5 = 2.
            int r = y - (x + 1) / 2;
            // The added 5 keeps the result within 0 to 4 even for a negative sum, since C#'s %
            // keeps the sign.
            return (Category)(((x + 2 * r) % 5 + 5) % 5);
        }

        /// <summary>
        /// Lays the board out as a level map does (a "jewel" on each cell, StageControl.LoadMapData): level 1's map
        /// with the NoMove colours, these cells changed, and its mission and moves changed by edit.
        /// </summary>
        public static void LoadBoard(Action<Dictionary<string, object>> edit, params (int x, int y, Category c)[] cells)
        {
            Dictionary<string, object> map = LPCommon.instance.GetStage(0);
            // a board of its own: without level 1's tutorial
            map["tutorialIndex"] = -1L;
            var holds = (List<object>)map["baseHolds"];
            for (int x = 0; x < Stage.MAX_BASE_WIDTH; x++)
            {
                // Odd columns hold rows 2 to 9 and even columns rows 1 to 9, the same cells
                // NoMoveColours lists.
                for (int y = x % 2 == 1 ? 2 : 1; y <= 9; y++)
                {
                    // The first listed change for a cell wins; a cell that is not listed keeps its
                    // NoMove colour.
                    Category c = cells.Where(m => m.x == x && m.y == y).Select(m => (Category?)m.c).FirstOrDefault() ?? NoMove(x, y);
                    holds.Add(new Dictionary<string, object>
                    {
                        { "x", (long)x }, { "y", (long)y },
                        { "jewel", new Dictionary<string, object> { { "category", c.ToString() } } },
                    });
                }
            }
            edit?.Invoke(map);
            // as the stage starts a level again (LPPopupController.StartLevel on the stage: OnActivated, StartGameUI)
            StageControl.instance.LoadMapData(map);
            StageControl.instance.StartGameUI();
            Assert.True(GameStart.StepUntil(Playable, 600), "the board does not settle");
        }

        /// <summary>A score mission of that many points and that many moves (a level map's "clearCondition" and "turn").</summary>
        public static Action<Dictionary<string, object>> Goal(int score, int moves)
        {
            return map =>
            {
                // the moves the level start answer gives (RES_V180_LevelStart.turnCount: the map's "turn")
                LPCommon.instance.startGameInfo.turn = moves;
                map["turn"] = (long)moves;
                map["clearCondition"] = new Dictionary<string, object>
                {
                    { "scores", new List<object> { (long)score, (long)score * 2, (long)score * 3 } },
                    { "condition", "GoalScore" },
                    { "GoalScore", new Dictionary<string, object> { { "score", (long)score } } },
                };
            };
        }

        public static Category At(int x, int y)
        {
            Jewel j = stage.GetBaseHold(x, y).jewel;
            return j ? j.category : Category.None;
        }

        /// <summary>The NoMove colours, as Colours gives them.</summary>
        public static string NoMoveColours()
        {
            return string.Join("|", Enumerable.Range(0, Stage.MAX_BASE_WIDTH).Select(x =>
                string.Concat(Enumerable.Range(x % 2 == 1 ? 2 : 1, x % 2 == 1 ? 8 : 9).Select(y => (char)('0' + (int)NoMove(x, y))))));
        }

        /// <summary>The board's colours, column by column.</summary>
        public static string Colours()
        {
            // Only map cells are shown, a digit for a jewel's category and '.' for a cell with no
            // jewel.
            return string.Join("|", stage.baseholds.Select(column => string.Concat(column.Where(b => b.isMap).Select(b => b.jewel ? (char)('0' + (int)b.jewel.category) : '.'))));
        }
    }
}
