/*
 * Plays levels end to end on a fresh game root per test, driving it with host commands (click,
 * swap, tap, frames) and waiting with GameStart.StepUntil, which steps frames until a condition
 * holds or a frame budget runs out. The tests then check local storage, LPCommon's in-memory
 * state, popups and HUD labels. Dispose runs GameStart.Clean after each test. Text reads a label
 * whichever of the two UI text components it carries, and BlockCount reads a HUD block's count by
 * reflection. Level1 builds a map edit that swaps in a mission and extra cells before a guest
 * starts.
 */
using System;
using System.Linq;
using UnityEngine;
using Xunit;
using static Game.Tests.StagePlay;

namespace Game.Tests
{
    /// <summary>Jobs 5 to 12: a level from the start (host/), with the player's clicks, drags and taps.</summary>
    public class StageTests : IDisposable
    {
        /// <summary>
        /// xUnit builds a new instance for each test and disposes it afterwards, so Clean runs
        /// after every test, whether it passed or failed.
        /// </summary>
        public void Dispose() { GameStart.Clean(); }

        /// <summary>
        /// Reads the stored asset, not LPCommon.instance.ruby, so tests that seed ruby by hand set
        /// both values.
        /// </summary>
        static int Ruby { get { return LocalStorage.instance.getAsset(CommonRewardType.CRT_RUBY); } }

        static string Text(string path)
        {
            GameObject go = GameHost.Find(path);
            // A SpriteText, if present, wins; only without one is a UILabel looked for.
            SpriteText sprite = go.GetComponents<SpriteText>().FirstOrDefault();
            // Single throws unless the object carries exactly one UILabel, so a label path that
            // lands on the wrong object fails the test here.
            return sprite != null ? sprite.Text : go.GetComponents<UILabel>().Single().text;
        }

        /// <summary>The count a HUD block item shows (BlockItem.SetCount).</summary>
        static string BlockCount(BlockItem block)
        {
            // The count sits in BlockItem's private _text field. If that field is renamed,
            // GetField returns null and GetValue throws, so this helper must follow the field's
            // name.
            var text = (SpriteText)typeof(BlockItem).GetField("_text", System.Reflection.BindingFlags.NonPublic | System.Reflection.BindingFlags.Instance).GetValue(block);
            return text.Text;
        }

        [Fact]
        public void Job5_ALevelIsPlayedToItsResultAndTheLobbyShowsTheProgress()
        {
            GameHost host = NewGuestInLevel1(GameStart.NewRoot());
            // the board is full of jewels
            Assert.All(stage.CollectBaseHold(), b => Assert.NotNull(b.jewel));
            // Taken before the swap, so the wait below can look for exactly one move spent.
            int moves = StageControl.instance.turn;

            // idle, the game shows a move
            Assert.True(GameStart.StepUntil(() => stage.hints.Count > 0, 400));
            // HintMove gives the hinted swap's two cells in the x1 y1 x2 y2 order that the swap
            // command takes.
            var (x1, y1, x2, y2) = HintMove();
            host.Command("swap " + x1 + " " + y1 + " " + x2 + " " + y2);
            // the move is counted as the swap's line breaks
            Assert.True(GameStart.StepUntil(() => StageControl.instance.turn == moves - 1, 60));
            // Score is awaited on its own after the move is counted, each with a 60-frame budget.
            Assert.True(GameStart.StepUntil(() => Scoreboard.instance.score > 0, 60));

            PlayToResult(host);
            // cleared: the result (REQ_V200_PlayLevelResult, offline) is kept
            Assert.NotNull(GameHost.Find(Result + "/_levelClear"));
            // The label and the expected text both use "N0" formatting, so they agree under any
            // culture; for example, 3000 gives "3,000" with comma grouping.
            Assert.Equal(Scoreboard.instance.score.ToString("N0"), Text(Result + "/_score"));
            // A medal above zero on level 1's saved info shows that the clear was written to local
            // storage.
            Assert.True(LocalStorage.instance.getStageInfo(1).medal > 0);

            host.Command("frames 120");
            host.Command("click " + Result + "/_nextButton");
            Assert.True(GameStart.StepUntil(GameStart.LobbyShown, 600));
            // the lobby shows level 1's medal and opens the next level, with its start tutorial
            Assert.True(GameStart.StepUntil(() => PopupManager.instance.IsPopupShown<LevelStartPopup>(), 300));
            Assert.True(LevelButton(1).medal > 0);
            // Clearing level 1 advances the last opened level to 2.
            Assert.Equal(2, LPCommon.instance.lastLevel);
            Assert.True(GameStart.StepUntil(() => TutorialManager.instance.currStep == TutorialManager.TutorialStep.Outside_2, 120));
            Assert.Equal(Localization.Get("lb_tutorial_stage2_1"), Text(Tutorial + "/_tutorialDesc"));
        }

        [Fact]
        public void Job6_ABoosterChosenAtTheLevelStartIsBoughtWithRubyAndActs()
        {
            // The action edits the stored user data before the user comes back; here it seeds 500
            // ruby on a player at level 2.
            GameHost host = ReturningUser(GameStart.NewRoot(), 2, s => s.setAsset(CommonRewardType.CRT_RUBY, 500));
            Assert.Equal("500", LobbyUIControl.instance._ruby.text);

            // The action is run while the level start popup is open, which its click on the
            // LevelStart item toggle needs.
            PlayFromLobby(host, 2, h =>
            {
                // +3 moves (75 ruby)
                h.Command("click " + LevelStart + "/_itemToggle[0]");
                // The charge is taken when the toggle is clicked: 500 - 75 = 425, in storage and
                // on the lobby label alike.
                Assert.Equal(425, Ruby);
                Assert.Equal("425", LobbyUIControl.instance._ruby.text);
            });

            // the level starts with its moves, +3 (and +3 of the new player's move buff)
            int expected = StageControl.instance.turnInitializer + 3 + (LPCommon.instance.buffRemainTime > 0 ? 3 : 0);
            Assert.Equal(expected, StageControl.instance.turn);
            // Starting the level charges nothing beyond the toggle's 75.
            Assert.Equal(425, Ruby);
        }

        [Fact]
        public void Job7_InGameItemsBoughtWithRubyActOnTheBoard()
        {
            GameHost host = NewGuestInLevel1(GameStart.NewRoot());
            LocalStorage.instance.setAsset(CommonRewardType.CRT_RUBY, 500);
            // The storage value, which Ruby reads, and the in-memory value are set together so
            // both hold 500.
            LPCommon.instance.ruby = 500;
            // Kept to show that the hammer spends no move and that the shoes add exactly five.
            int moves = StageControl.instance.turn;

            // the hammer (none left: 50 ruby), then a tap on a jewel breaks it
            host.Command("click Game/GameUIControl/Button For ItemA");
            host.Command("frames 5");
            // The jewel is held before the tap. Afterwards it is either marked as banged or no
            // longer on cell (4, 4) after the falls, and the assertion below accepts either.
            Jewel hit = stage.GetBaseHold(4, 4).jewel;
            host.Command("tap 4 4");
            Assert.True(GameStart.StepUntil(Playable, 300));
            // 500 - 50 = 450, with the hammer count still 0, so the hammer was bought and spent in
            // one step.
            Assert.Equal(450, Ruby);
            Assert.Equal(0, LocalStorage.instance.getItemCount(CommonRewardType.CRT_HAMMER));
            Assert.True(hit.isAlreadyBang || hit.basehold != stage.GetBaseHold(4, 4));
            Assert.True(Scoreboard.instance.score > 0);
            Assert.Equal(moves, StageControl.instance.turn);

            // the shoes: +5 moves (100 ruby)
            host.Command("click Game/GameUIControl/_itemMovePlusButton");
            host.Command("frames 5");
            host.Command("tap 2 2");
            // The wait needs both the +5 moves and a settled board; on timeout the message shows
            // the turn count reached.
            Assert.True(GameStart.StepUntil(() => StageControl.instance.turn == moves + 5 && Playable(), 300), "moves " + StageControl.instance.turn);
            // 450 - 100 = 350.
            Assert.Equal(350, Ruby);
        }

        [Fact]
        public void Job7_AHeldHammerIsUsedWithoutLosingTheOthers()
        {
            GameHost host = ReturningUser(GameStart.NewRoot(), 2, s => s.saveInventoryItem(CommonRewardType.CRT_HAMMER, 3));
            PlayFromLobby(host, 2);

            host.Command("click Game/GameUIControl/Button For ItemA");
            host.Command("frames 5");
            // The count is a uint (3u) and is still 3 after the hammer is chosen; only the tap on
            // a jewel spends one.
            Assert.Equal(3u, LPCommon.instance._dicInventory[CommonRewardType.CRT_HAMMER].nRemainCount);
            host.Command("tap 4 4");
            Assert.True(GameStart.StepUntil(Playable, 300));
            // 3 - 1 = 2 are left in local storage.
            Assert.Equal(2, LocalStorage.instance.getItemCount(CommonRewardType.CRT_HAMMER));
        }

        [Fact]
        public void Job8_OutOfMovesAPlusFiveItemContinuesTheLevelThenStopFailsIt()
        {
            GameHost host = ReturningUser(GameStart.NewRoot(), 2, s => s.saveInventoryItem(CommonRewardType.CRT_ADDMOVE_FIVE, 1));
            PlayFromLobby(host, 2);
            // A 100000-point goal with a single move cannot be cleared, so the one valid swap
            // below spends the last move and triggers the out-of-moves offer.
            LoadBoard(Goal(100000, 1), (4, 7, Category.Brown), (4, 8, Category.Brown), (3, 9, Category.Brown));

            // the last move: out of moves short of the goal, the game offers the +5 moves item held
            host.Command("swap 3 9 4 9");
            Assert.True(GameStart.StepUntil(() => PopupManager.instance.IsPopupShown<FailureUseItemPopup>(), 600));
            host.Command("click " + Anchor + "FailureUseItemPopup/_buttonContinue");
            Assert.True(GameStart.StepUntil(Playable, 600));
            // 0 moves left plus the item's 5.
            Assert.Equal(5, StageControl.instance.turn);
            Assert.Equal(0, LocalStorage.instance.getItemCount(CommonRewardType.CRT_ADDMOVE_FIVE));

            // out of moves again with nothing left to continue with (offline no continue is sold): the level fails
            StageControl.instance.turn = 1;
            PlayHint(host);
            Assert.True(GameStart.StepUntil(() => PopupManager.instance.IsPopupShown<LevelResultPopup>(), 1800));
            Assert.NotNull(GameHost.Find(Result + "/_levelFail"));
            // The failed level 2 leaves no saved stage info.
            Assert.Null(LocalStorage.instance.getStageInfo(2));
        }

        [Fact]
        public void Job9_ThePausePopupKeepsTheSoundSwitchesRestartsAndExitsToTheLobby()
        {
            GameHost host = NewGuestInLevel1(GameStart.NewRoot());
            // Root path of the pause popup, reused for its buttons.
            string pause = Anchor + "PausePopup";
            host.Command("click " + PauseButton);
            Assert.True(PopupManager.instance.IsPopupShown<PausePopup>());
            host.Command("click " + pause + "/_BGMOn");
            host.Command("click " + pause + "/_EFFOn");
            // The default of 1 makes a missing key fail the check, so the 0 read here was written
            // by the clicks.
            Assert.Equal(0, PlayerPrefs.GetInt("soundBGM", 1));
            Assert.Equal(0, PlayerPrefs.GetInt("soundEff", 1));
            host.Command("click " + pause + "/Popup/continue_button");
            host.Command("frames 20");
            Assert.False(PopupManager.instance.IsPopupShown<PausePopup>());

            // kept: the popup shows them off the next time
            host.Command("click " + PauseButton);
            // The Off buttons are present and BGM On is gone, so the switches' state is shown from
            // what was kept.
            Assert.NotNull(GameHost.Find(pause + "/_BGMOff"));
            Assert.NotNull(GameHost.Find(pause + "/_EFFOff"));
            Assert.Null(GameHost.Find(pause + "/_BGMOn"));

            // restart: the level start popup, then the level from its start
            host.Command("click " + pause + "/Popup/restart_button");
            Assert.True(GameStart.StepUntil(() => PopupManager.instance.IsPopupShown<LevelStartPopup>(), 120));
            host.Command("frames 10");
            host.Command("click " + LevelStart + "/Popup/prot/play_button");
            // Up to 900 frames are allowed for the restarted level to settle with a score of 0.
            Assert.True(GameStart.StepUntil(() => Playable() && Scoreboard.instance.score == 0, 900));

            // exit: the lobby
            host.Command("click " + PauseButton);
            host.Command("click " + pause + "/Popup/exit_button");
            Assert.True(GameStart.StepUntil(GameStart.LobbyShown, 600));
        }

        [Fact]
        public void Job10_TheMissionIsReadFromTheLevelAndCountedOnTheHud()
        {
            GameHost host = NewGuestInLevel1(GameStart.NewRoot());
            // Path prefix of the score mission widget on the HUD.
            string score = "Game/GameUIControl/Bg_2/MissionInfo/MissionTarget/Anchor For Mission/Mission Score/";
            // level 1's clearCondition: a score of 3,000
            Assert.Equal(MissionType.GoalScore, Scoreboard.instance.missionType);
            Assert.Equal("/ 3,000", Text(score + "Dest Score"));
            PlayHint(host);
            // "n0" formats the same way as "N0" above, so the label tracks the score after one
            // hinted move.
            Assert.Equal(Scoreboard.instance.score.ToString("n0"), Text(score + "Score"));

            // a level of blocks to clear: six brown ones; three break
            LoadBoard(map =>
            {
                // Goal's edit is applied first, then its clearCondition is replaced by a
                // BlockClear goal of six brown blocks. Numbers are boxed as long, as in every map
                // edit in these tests.
                Goal(1000, 20)(map);
                map["clearCondition"] = new System.Collections.Generic.Dictionary<string, object>
                {
                    { "scores", new System.Collections.Generic.List<object> { 1000L, 2000L, 3000L } },
                    { "condition", "BlockClear" },
                    { "BlockClear", new System.Collections.Generic.List<object> { new System.Collections.Generic.Dictionary<string, object> { { "threshold", 6L }, { "category", "Brown" } } } },
                };
            }, (4, 7, Category.Brown), (4, 8, Category.Brown), (3, 9, Category.Brown));
            Assert.Equal(MissionType.BlockClear, Scoreboard.instance.missionType);
            // The HUD mission shows a single block item, and its count starts at the threshold of
            // 6.
            Assert.Equal("6", BlockCount(UnityEngine.Object.FindObjectOfType<MissionBlock>()._block.Single()));

            host.Command("swap 3 9 4 9");
            Assert.True(GameStart.StepUntil(Playable, 600));
            // three (or more, with what falls in) counted down, on the HUD too
            int left = Scoreboard.instance.GetMissionInfo((int)Category.Brown);
            // At least three of the six break, so 3 or fewer are left; falls can break more.
            Assert.True(left <= 3, "left " + left);
            // The HUD can lag behind the Scoreboard, so it is given 120 frames to show the same
            // count.
            Assert.True(GameStart.StepUntil(() => left.ToString() == BlockCount(UnityEngine.Object.FindObjectOfType<MissionBlock>()._block.Single()), 120));
        }

        /// <summary>Level 1's map with that mission ("clearCondition": the condition and its goal), without its tutorial, and these cells.</summary>
        static Action<System.Collections.Generic.Dictionary<string, object>> Level1(string condition, object goal, params object[] cells)
        {
            // The returned edit turns the map's tutorial off (-1), replaces clearCondition with
            // the given condition and its goal under that condition's key, and appends the cells
            // to baseHolds. For example, ("JellyClear", an empty dictionary, row) yields a jelly
            // mission over nine extra cells. The cast throws if baseHolds is not a List<object>.
            return map =>
            {
                map["tutorialIndex"] = -1L;
                map["clearCondition"] = new System.Collections.Generic.Dictionary<string, object>
                {
                    { "scores", new System.Collections.Generic.List<object> { 1000L, 2000L, 3000L } }, { "condition", condition }, { condition, goal },
                };
                ((System.Collections.Generic.List<object>)map["baseHolds"]).AddRange(cells);
            };
        }

        [Fact]
        public void Job10_BlockAndJellyMissionsOfTheLevelMapAreCountedDownOnTheHudAndCleared()
        {
            var exceptions = new System.Collections.Generic.List<string>();
            // Only log entries of type Exception are kept, with their stack, across both levels;
            // the test asserts at the end that none were logged.
            Action<string, string, LogType> log = (text, stack, type) => { if (type == LogType.Exception) exceptions.Add(text + stack); };
            // The handler is removed in finally, so a failed assertion cannot leave it attached
            // for later tests.
            Application.logMessageReceived += log;
            try
            {
                // brown blocks to clear: after the mission popup the HUD counts them down as lines break them
                var blocks = new System.Collections.Generic.Dictionary<string, object> { { "threshold", 12L }, { "category", "Brown" } };
                // Level 1's map with a goal of 12 brown blocks, played as a new guest.
                GameHost host = NewGuest(GameStart.NewRoot(), 1, Level1("BlockClear", new System.Collections.Generic.List<object> { blocks }));
                LevelStarted(host);
                Func<string> hud = () => BlockCount(UnityEngine.Object.FindObjectOfType<MissionBlock>()._block.Single());
                Assert.Equal("12", hud());
                // Hinted moves need not break brown, so up to five are played, stopping once the
                // count drops below 12.
                for (int i = 0; i < 5 && Scoreboard.instance.GetMissionInfo((int)Category.Brown) == 12; i++) PlayHint(host);
                int left = Scoreboard.instance.GetMissionInfo((int)Category.Brown);
                // At least one is broken and not all, so the HUD count checked next is a mid-level
                // value.
                Assert.InRange(left, 1, 11);
                Assert.True(GameStart.StepUntil(() => hud() == left.ToString(), 120));
                PlayToResult(host);
                Assert.NotNull(GameHost.Find(Result + "/_levelClear"));

                // a row of jelly: the HUD counts it; pause, restart and play start the level again
                string jelly = "Game/GameUIControl/Bg_2/MissionInfo/MissionTarget/Anchor For Mission/Mission Choco/_count";
                // Nine cells, x 0 to 8 on row 2, each with one layer of jelly, which makes the HUD
                // start at "9".
                object[] row = Enumerable.Range(0, 9).Select(x => (object)new System.Collections.Generic.Dictionary<string, object> { { "x", (long)x }, { "y", 2L }, { "jelly", 1L } }).ToArray();
                // A new root and guest replace the first level's host.
                host = NewGuest(GameStart.NewRoot(), 1, Level1("JellyClear", new System.Collections.Generic.Dictionary<string, object>(), row));
                LevelStarted(host);
                Assert.Equal("9", Text(jelly));
                host.Command("click " + PauseButton);
                host.Command("click " + Anchor + "PausePopup/Popup/restart_button");
                Assert.True(GameStart.StepUntil(() => PopupManager.instance.IsPopupShown<LevelStartPopup>(), 120));
                host.Command("frames 10");
                host.Command("click " + LevelStart + "/Popup/prot/play_button");
                LevelStarted(host);
                // After restart the jelly count is back to 9.
                Assert.Equal("9", Text(jelly));
                PlayHint(host);
                // The label shows the remaining jelly, or an empty string once none is left; for
                // example, 7 left gives "7".
                Assert.True(GameStart.StepUntil(() => Text(jelly) == (BaseHold.jellyCount > 0 ? BaseHold.jellyCount.ToString() : ""), 120));
                Assert.True(BaseHold.jellyCount < 9);
                PlayToResult(host);
                Assert.NotNull(GameHost.Find(Result + "/_levelClear"));
                Assert.Empty(exceptions);
            }
            finally
            {
                Application.logMessageReceived -= log;
            }
        }

        [Fact]
        public void Job11_APlaySpendsAHeartAndTheTimerRefillsIt()
        {
            // the new player's hour of free hearts has run out; a login keeps the hearts the file holds (LocalStorage.LoadUserConfig)
            GameHost host = ReturningUser(GameStart.NewRoot(), 2, s =>
            {
                // The free-hearts end is set in the past, so hearts are counted rather than timed.
                s.setHeartInfiniteTime(NetworkProxy.getUnixTimeStamp() - 1000);
                s.setAsset(CommonRewardType.CRT_HEART, 5);
            });
            Assert.False(LPCommon.instance.isTimeBaseHeartEnabled);
            Assert.Equal(5, LPCommon.instance.heartCount);
            Assert.False(LobbyUIControl.instance._heartTime.gameObject.activeInHierarchy);

            // the timer runs below the full 5: the lobby is given 5 by the asset answer
            LocalStorage.instance.setAsset(CommonRewardType.CRT_HEART, 5);
            // The asset sync answer is what brings the lobby label to 5 within 30 frames.
            NetworkController.instance.HttpAsyncCall(new REQ_V190_AssetSync());
            Assert.True(GameStart.StepUntil(() => LobbyUIControl.instance._heartCnt.text == "5", 30));

            // a play spends one; in the lobby the next one's half hour counts down
            PlayFromLobby(host, 2);
            // 5 - 1 = 4 after one play.
            Assert.Equal(4, LocalStorage.instance.getAsset(CommonRewardType.CRT_HEART));
            host.Command("click " + PauseButton);
            host.Command("click " + Anchor + "PausePopup/Popup/exit_button");
            Assert.True(GameStart.StepUntil(GameStart.LobbyShown, 600));
            Assert.Equal("4", LobbyUIControl.instance._heartCnt.text);
            int left = LPCommon.instance.remainingForHeart;
            // The next heart takes half an hour (1800 s); the lower bound allows for time spent in
            // the level.
            Assert.InRange(left, 1700, 1800);
            host.Command("frames 60");
            Assert.True(LPCommon.instance.remainingForHeart < left);
            // The label is the remaining seconds as minutes and seconds; for example, 1745 shows
            // "29:05".
            Assert.Equal(TimeSpan.FromSeconds(LPCommon.instance.remainingForHeart).ToString(@"mm\:ss"), LobbyUIControl.instance._heartTime.text);

            // its end refills one (half an hour of frames is too long here: the heart refresh answer with 2 s left)
            NetworkController.instance.OnRelayLobby(new RENVIVIA.IMessage[] { new RES_RefreshHeart { heart = 4, heartRemainSecs = 2 } });
            Assert.True(GameStart.StepUntil(() => LPCommon.instance.heartCount == 5, 90));
            Assert.Equal("5", LobbyUIControl.instance._heartCnt.text);
            Assert.False(LobbyUIControl.instance._heartTime.gameObject.activeInHierarchy);
        }

        [Fact]
        public void Job11_InTheFirstHoursFreeHeartsALevelStartsWithNoHeartLeft()
        {
            // The stored hearts are zero, but the free-hearts window is still on.
            GameHost host = ReturningUser(GameStart.NewRoot(), 2, s => s.setAsset(CommonRewardType.CRT_HEART, 0));
            Assert.True(LPCommon.instance.isTimeBaseHeartEnabled);
            // PlayFromLobby completing is the test's check: the level starts despite no hearts.
            PlayFromLobby(host, 2);
        }

        [Fact]
        public void Job12_TheFirstLevelsRunTheirTutorials()
        {
            // level 1: after the mission popup, its map's tutorial (tutorialIndex 1) shows the tutorial data's steps; the board waits
            GameHost host = NewGuest(GameStart.NewRoot());
            Assert.True(GameStart.StepUntil(() => GameHost.Find(Tutorial) != null, 900));
            // The tutorial text shows the step key tt_1_1 as the label's text.
            Assert.Equal("tt_1_1", Text(Tutorial + "/_tutorialDesc"));
            host.Command("frames 30");
            // After 30 frames the board is still not playable while the tutorial is up.
            Assert.False(Playable());
            host.Command("click " + Tutorial + "/bg");
            Assert.Equal("tt_1_2", Text(Tutorial + "/_tutorialDesc"));
            host.Command("click " + Tutorial + "/bg");
            Assert.True(GameStart.StepUntil(Playable, 300));
            // Step 1 is recorded as studied once the second click closes the tutorial.
            Assert.True(TutorialManager.instance.IsStudyed((TutorialManager.TutorialStep)1));

            // level 2: at the end of the start popup's appear animation (LevelStartPopup.ShowAni) its tutorial points at play
            host = ReturningUser(GameStart.NewRoot(), 2);
            // Opens level 2's start popup from the lobby's level button.
            UICamera.Click(LevelButton(2)._colliderButton.gameObject);
            Assert.True(GameStart.StepUntil(() => TutorialManager.instance.currStep == TutorialManager.TutorialStep.Outside_2, 120));
            Assert.Equal("lb_tutorial_stage2_1", Text(Tutorial + "/_tutorialDesc"));
            host.Command("click " + LevelStart + "/Popup/prot/play_button");
            // Clicking play ends the start popup's tutorial step at once.
            Assert.Equal(TutorialManager.TutorialStep.None, TutorialManager.instance.currStep);
            LevelStarted(host);
        }

        [Fact]
        public void Job12_TheHammerTutorialOfLevel9GuidesStepByStep()
        {
            // Level 9 with one hammer held, which the tutorial makes the player use.
            GameHost host = ReturningUser(GameStart.NewRoot(), 9, s => s.saveInventoryItem(CommonRewardType.CRT_HAMMER, 1));
            UICamera.Click(LevelButton(9)._colliderButton.gameObject);
            Assert.True(GameStart.StepUntil(() => PopupManager.instance.IsPopupShown<LevelStartPopup>(), 120));
            host.Command("frames 10");
            host.Command("click " + LevelStart + "/Popup/prot/play_button");

            // after the mission popup: the hammer tutorial (TutorialManager.TutorialStep.Outside_4)
            string desc = "ToturialObject/Tutorial_Root/_anchor/Tutorial_0_Control/_tutorialDesc";
            Assert.True(GameStart.StepUntil(() => TutorialManager.instance.currStep == TutorialManager.TutorialStep.Outside_4, 900));
            Assert.Equal("lb_tutorial_stage9_1", Text(desc));
            host.Command("frames 60");
            host.Command("click ToturialObject/Tutorial_Root/_anchor/Tutorial_0_Control/bg");
            Assert.Equal("lb_tutorial_stage9_2", Text(desc));
            // The hammer button itself advances the tutorial to its third step.
            host.Command("click Game/GameUIControl/Button For ItemA");
            host.Command("frames 30");
            Assert.Equal("lb_tutorial_stage9_3", Text(desc));
            // the cell the tutorial shows (TutorialManager.Tutorial_805_BaseHold)
            host.Command("tap 5 3");
            Assert.True(GameStart.StepUntil(() => TutorialManager.instance.currStep == TutorialManager.TutorialStep.None, 300));

            Assert.True(TutorialManager.instance.IsStudyed(TutorialManager.TutorialStep.Outside_4));
            // The tutorial's tap spends the one held hammer: 1 - 1 = 0.
            Assert.Equal(0, LocalStorage.instance.getItemCount(CommonRewardType.CRT_HAMMER));
            Assert.True(GameStart.StepUntil(Playable, 300));
        }
    }
}
