using System;
using System.Linq;
using UnityEngine;
using Xunit;
using static Game.Tests.StagePlay;

namespace Game.Tests
{
    /// <summary>
    /// The rules the levels rest on, on boards laid out as level maps (StagePlay.LoadBoard: no two neighbours
    /// alike, so no move is left but the one a test makes), played with the player's drags.
    /// </summary>
    public class StageRulesTests : IDisposable
    {
        /// <summary>
        /// xUnit builds a new instance for every test and disposes it afterwards, so every test
        /// begins from what GameStart.Clean leaves.
        /// </summary>
        public void Dispose() { GameStart.Clean(); }

        static GameHost Level1()
        {
            return NewGuestInLevel1(GameStart.NewRoot());
        }

        // column 4's top three: two brown jewels, and a brown one beside the top cell (3, 9) to drag onto it
        static readonly (int, int, Category)[] ThreeInColumn4 = { (4, 7, Category.Brown), (4, 8, Category.Brown), (3, 9, Category.Brown) };

        [Fact]
        public void ThreeAlikeInALineOfTheHexBoardBreakAndScore()
        {
            GameHost host = Level1();
            // column 4's two brown jewels under the top cell, a brown one to its lower right (5, 9)
            LoadBoard(Goal(100000, 20), (4, 7, Category.Brown), (4, 8, Category.Brown), (5, 9, Category.Brown));
            Assert.NotEqual(Category.Brown, At(4, 9));

            // dragged from the top cell down to the right (LPDirection.SouthEast)
            host.Command("swap 4 9 5 9");
            // Counts and score are read only once the board is playable again; reading them
            // earlier could catch the break halfway.
            Assert.True(GameStart.StepUntil(Playable, 300));

            // three of a line (3 x 20 points), one move spent
            Assert.Equal(3, stage._history.brown);
            // This is a lower bound, not an exact score: 3 x 20 = 60 is the least the line can
            // give. The message shows the actual score when it fails.
            Assert.True(Scoreboard.instance.score >= 60, "score " + Scoreboard.instance.score);
            // Goal's second argument is the move count, so 20 - 1 = 19.
            Assert.Equal(19, StageControl.instance.turn);
        }

        [Fact]
        public void ASwapThatLinesUpFewerThanThreeIsTakenBack()
        {
            GameHost host = Level1();
            LoadBoard(Goal(100000, 20), ThreeInColumn4);
            string before = Colours();

            // neighbours in column 0: no line of three after the swap
            host.Command("swap 0 3 0 4");
            Assert.True(GameStart.StepUntil(Playable, 300));

            // The swap is undone. The colours are the same as before, no move is spent and nothing
            // is scored.
            Assert.Equal(before, Colours());
            Assert.Equal(20, StageControl.instance.turn);
            Assert.Equal(0, Scoreboard.instance.score);
        }

        [Fact]
        public void FiveInALineMakeARainbow()
        {
            GameHost host = Level1();
            // column 4 rows 5, 6, 8, 9 yellow; a yellow one beside row 7 at (3, 7)
            LoadBoard(Goal(100000, 20), (4, 5, Category.Yellow), (4, 6, Category.Yellow), (4, 8, Category.Yellow), (4, 9, Category.Yellow), (3, 7, Category.Yellow));
            // No rainbow exists before the swap, so the one found afterwards can only come from
            // the five.
            Assert.DoesNotContain(stage.CollectJewels(), j => j.IsHyper);

            host.Command("swap 3 7 4 7");
            Assert.True(GameStart.StepUntil(Playable, 300));

            // Single also proves that exactly one rainbow was made.
            Jewel rainbow = stage.CollectJewels().Single(j => j.IsHyper);
            Assert.Equal(HyperCategory.I, rainbow.hyperCategory);
            // Four are counted, not five; the fifth stays on the board as the rainbow jewel.
            Assert.Equal(4, stage._history.yellow);
        }

        [Fact]
        public void WithNoMoveLeftTheBoardIsRefreshed()
        {
            Level1();
            // laid out with no move: when the board has settled (Stage.CheckClear), the game finds none and refreshes it
            LoadBoard(Goal(100000, 20));

            // other colours, and a move on the board, with nothing broken or scored
            Assert.NotEqual(NoMoveColours(), Colours());
            Assert.True(stage.hasValidMove);
            // The refresh breaks nothing: the count is zero across all five colours.
            Assert.Equal(0, stage._history.yellow + stage._history.brown + stage._history.green + stage._history.blue + stage._history.white);
            Assert.Equal(0, Scoreboard.instance.score);
            Assert.Equal(20, StageControl.instance.turn);
        }

        [Fact]
        public void ALineBrokenInTheSameTurnAfterAnotherScoresDouble()
        {
            GameHost host = Level1();
            // column 4 rows 1, 2 yellow and (3, 3) yellow to drag onto row 3; when they break, column 4 falls by three:
            // the brown jewel of row 4 lands on row 1, in line with the brown ones at (5, 2) and (6, 2)
            LoadBoard(Goal(100000, 20), (4, 1, Category.Yellow), (4, 2, Category.Yellow), (3, 3, Category.Yellow),
                (4, 4, Category.Brown), (5, 2, Category.Brown), (6, 2, Category.Brown));

            host.Command("swap 3 3 4 3");
            // The bound is twice the single-line tests' 300, because two breaks and two falls
            // happen in one turn.
            Assert.True(GameStart.StepUntil(Playable, 600));

            // 3 x 20 points for the first line, twice that for the second (the turn's combo); the jewels falling in
            // from the top (seed 1) line up no more
            Assert.Equal(3, stage._history.yellow);
            Assert.Equal(3, stage._history.brown);
            // 60 + 120 = 180 points.
            Assert.Equal(60 + 2 * 60, Scoreboard.instance.score);
            // The chain costs one move in total: 20 - 1 = 19.
            Assert.Equal(19, StageControl.instance.turn);
        }

        [Fact]
        public void TheLobbysHeartTimerCountsDownOnTheFrameClock()
        {
            // half a minute left of the new player's free hearts
            GameHost host = ReturningUser(GameStart.NewRoot(), 2, s => s.setHeartInfiniteTime(NetworkProxy.getUnixTimeStamp() + 30000));
            Assert.True(LPCommon.instance.isTimeBaseHeartEnabled);
            Assert.True(LobbyUIControl.instance._heartTime.gameObject.activeInHierarchy);
            // A "0:00:" prefix means less than a minute is left.
            Assert.StartsWith("0:00:", LobbyUIControl.instance._heartTime.text);
            Assert.False(LobbyUIControl.instance._heartCnt.gameObject.activeInHierarchy);

            // when it runs out, the lobby shows the hearts' count
            Assert.True(GameStart.StepUntil(() => !LPCommon.instance.isTimeBaseHeartEnabled, 30 * 30));
            // The count label is checked two frames after the flag drops.
            host.Command("frames 2");
            Assert.True(LobbyUIControl.instance._heartCnt.gameObject.activeInHierarchy);
            Assert.Equal("99+", LobbyUIControl.instance._heartCnt.text);
        }

        [Fact]
        public void TheContinueOfferedWithTooLittleRubyIsNotBought()
        {
            Level1();
            LocalStorage.instance.setAsset(CommonRewardType.CRT_RUBY, 50);
            // The stored asset and LPCommon's own value are both set to 50, so both reads below
            // start from the same balance.
            LPCommon.instance.ruby = 50;
            // out of moves, the server offers +5 moves for 90 ruby (the answer to Stage.RequestPurchasePopup)
            var offer = new RES_V130_GetGameGoodsListByItemType { itemType = CommonRewardType.IT_FAILMOVE, discountEventId = "", bonusEventId = "" };
            offer.goods.Add(new GAMEGOODS_V120 { no = 7, price = 90, count = 1 });
            NetworkController.instance.OnRelayLobby(new RENVIVIA.IMessage[] { offer });
            Assert.True(GameStart.StepUntil(() => PopupManager.instance.IsPopupShown<ContinuePopup>(), 60));

            Assert.True(UICamera.Click(GameHost.Find(Anchor + "ContinuePopup/_buttonContinue")));
            // This lets the click's handlers run before the dialog is looked up.
            PlayerLoop.Run(10);

            // PurchaseManager finds too little ruby: the shortage dialog (its yes leads to the ruby shop), nothing bought
            LPCommonDialog shortage = GameHost.Find(Anchor + "LPCommonDialog").GetComponent<LPCommonDialog>();
            Assert.Equal(Localization.Get("lobby_shortage_of_ruby"), shortage._message.text);
            // The continue popup stays open under the dialog.
            Assert.True(PopupManager.instance.IsPopupShown<ContinuePopup>());
            Assert.Equal(50, LPCommon.instance.ruby);
            Assert.Equal(50, LocalStorage.instance.getAsset(CommonRewardType.CRT_RUBY));
            // No move item is granted.
            Assert.Empty(LPCommon.instance.dicInstantItems);
        }
    }
}
