using System;
using System.Linq;
using UnityEngine;
using Xunit;

namespace Game.Tests
{
    /// <summary>Jobs 1 to 3: the start to the lobby, the lobby map's chapters, and progress kept from one start to the next.</summary>
    public class StartTests : IDisposable
    {
        /// <summary>
        /// Each test starts the game on a fresh root, so whatever a run leaves behind is cleared
        /// here after every test.
        /// </summary>
        public void Dispose() { GameStart.Clean(); }

        [Fact]
        public void GuestLoginReachesTheLobbyWithHeartsRubyAndCoinsFromLocalStorage()
        {
            var host = GameStart.Run(GameStart.NewRoot());
            Assert.NotNull(GameHost.Find("UI_Intro/_guestButton"));

            host.Command("click UI_Intro/_guestButton");

            // StepUntil returns false if the lobby is not shown within its bound of 300, and the
            // assert then fails.
            Assert.True(GameStart.StepUntil(GameStart.LobbyShown, 300));
            LobbyUIControl ui = LobbyUIControl.instance;
            // "N0" groups thousands and drops decimals in the current culture, so 12345 rubies
            // shows as "12,345" under en-US.
            Assert.Equal(LocalStorage.instance.getAsset(CommonRewardType.CRT_RUBY).ToString("N0"), ui._ruby.text);
            Assert.Equal(LocalStorage.instance.getAsset(CommonRewardType.CRT_FRIEND_COIN).ToString("N0"), ui._friendCoin.text);
            // The hearts show on one of two labels, and the test takes whichever is active.
            UILabel heart = ui._heartCnt.gameObject.activeSelf ? ui._heartCnt : ui._heartTime;
            Assert.True(heart.gameObject.activeSelf && heart.text.Length > 0);
            // the lobby map: chapter 1 and 2 of the shipped lobby data, 15 levels each
            Assert.Equal(30, HorizontalStageController.instance.GetLevelCount());
            host.Quit();
        }

        [Fact]
        public void TheChapterListShowsEachChaptersLockAndGoldWhenOpened()
        {
            // every level of chapter 1 at three medals, on the file a new player starts with: the lobby comes up with the chapter's gold
            GameHost host = StagePlay.ReturningUser(GameStart.NewRoot(), 16);
            Assert.NotNull(UnityEngine.Object.FindObjectOfType<HorizontalStageAllGoldEff>());
            string list = "UI_HLobby/UIControl/Anchor/ChapterList/";
            Assert.Null(GameHost.Find(list + "_listContainer"));

            // the cash-out's offline notice that each login shows, then the list
            host.Command("click UI_Popup/Camera_UI/UIControl/Anchor/LPCommonDialog/_okStyle/ok_button");
            host.Command("click " + list + "_showBtn");
            host.Command("frames 30");
            // Only items with data that are active in the hierarchy count, so that Single below
            // finds exactly one item per chapter.
            ChapterListItem[] items = UnityEngine.Object.FindObjectsOfType<ChapterListItem>().Where(i => i.data != null && i.gameObject.activeInHierarchy).ToArray();
            // Chapter indexes start at 0: 0 is chapter 1, played to gold, and 1 is chapter 2,
            // which has not been played.
            Func<int, string, GameObject> part = (chapter, name) => items.Single(i => i.data.index == chapter).transform.Find(name).gameObject;
            Assert.Equal("guankadi", part(0, "_bg").GetComponent<UISprite>().spriteName);
            Assert.True(part(0, "_checkmark").activeSelf);
            Assert.Equal("guankadiweikaishi", part(1, "_bg").GetComponent<UISprite>().spriteName);

            // hidden again: its items with it
            host.Command("click " + list + "_showBtn");
            host.Command("frames 30");
            Assert.Null(GameHost.Find(list + "_listContainer"));
            // Hiding leaves no item active, not just no container.
            Assert.DoesNotContain(UnityEngine.Object.FindObjectsOfType<ChapterListItem>(), i => i.gameObject.activeInHierarchy);
        }

        [Fact]
        public void ALevelClearedIsShownOnTheNextStartAndALevelButtonOpensTheLevelStartPopup()
        {
            string root = GameStart.NewRoot();
            var host = GameStart.Run(root);
            host.Command("click UI_Intro/_guestButton");
            Assert.True(GameStart.StepUntil(GameStart.LobbyShown, 300));
            // A new guest starts at level 1.
            Assert.Equal(1, LPCommon.instance.lastLevel);
            // what the stage sends when level 1 is cleared with three medals
            NetworkController.instance.HttpAsyncCall(new REQ_V200_PlayLevelResult { levelId = 1, isComplete = true, medal = 3, score = 9000 });
            host.Command("frames 5");
            host.Quit();

            // Same root, so the stored user and the cleared level carry over into the second
            // start.
            host = GameStart.Run(root);

            // no guest button this time: the stored user logs in, and the lobby stays (level 1 is done)
            Assert.True(GameStart.StepUntil(GameStart.LobbyShown, 300));
            host.Command("frames 60");
            Assert.Equal("NewLobby", LPCommon._curScene);
            Assert.Equal(2, LPCommon.instance.lastLevel);
            // Only buttons under "_buttonTrans" are level buttons on the map.
            HorizontalLevel[] buttons = UnityEngine.Object.FindObjectsOfType<HorizontalLevel>().Where(l => l.transform.parent.name == "_buttonTrans").ToArray();
            // Level indexes here start at 1, unlike chapter indexes: index 1 is the level just
            // cleared.
            Assert.Equal(3, buttons.Single(l => l.index == 1).medal);

            // Level 2 is the new lastLevel, the one now open to play.
            UICamera.Click(buttons.Single(l => l.index == 2)._colliderButton.gameObject);
            host.Command("frames 30");

            Assert.True(PopupManager.instance.IsPopupShown<LevelStartPopup>());
            Assert.NotNull(GameHost.Find("UI_Popup/Camera_UI/UIControl/Anchor/LevelStartPopup"));
            host.Quit();
        }
    }
}
