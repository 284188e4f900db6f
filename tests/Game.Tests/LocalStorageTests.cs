/*
 * Tests that LocalStorage keeps the last user id and each user's stage medals, scores, current
 * level and assets across instances. Open sets the process-wide GAME_DATA_ROOT before
 * constructing, so a second instance opened on the same root reads back only what the first one
 * wrote to disk. Dispose calls GameStart.Clean after every test.
 */
using System;
using System.IO;
using UnityEngine;
using Xunit;

namespace Game.Tests
{
    /// <summary>LocalStorage: the game file (last user) and the user files under persistentDataPath.</summary>
    public class LocalStorageTests : IDisposable
    {
        public void Dispose() { GameStart.Clean(); }

        /// <summary>
        /// The variable is set before the constructor runs, so every instance opened with the same
        /// root shares that root's files.
        /// </summary>
        static LocalStorage Open(string root)
        {
            Environment.SetEnvironmentVariable("GAME_DATA_ROOT", root);
            return new LocalStorage();
        }

        [Fact]
        public void TheLastUserAndTheUsersProgressAreReadBackAfterSaving()
        {
            string root = GameStart.NewRoot();
            LocalStorage storage = Open(root);
            storage.saveLastUserId(4242);
            storage.LoadUserConfig(4242);
            storage.changeStage(1, 3, 9000);
            storage.changeStage(2, 1, 1500);
            storage.setCurrentLevel(3);
            storage.setAsset(CommonRewardType.CRT_RUBY, 120);
            storage.setAsset(CommonRewardType.CRT_FRIEND_COIN, 3456);
            storage.SaveAll();

            // A fresh instance holds no in-memory state, so the asserts below check only what
            // SaveAll wrote.
            LocalStorage again = Open(root);
            Assert.Equal(4242, again.getLastUserId());
            again.LoadUserConfig(again.getLastUserId());
            Assert.Equal(3, again.getStageInfo(1).medal);
            Assert.Equal(9000, again.getStageInfo(1).score);
            Assert.Equal(1, again.getStageInfo(2).medal);
            // Stage 3 was never changed, so it has no record and reads back as null rather than as
            // an empty entry.
            Assert.Null(again.getStageInfo(3));
            Assert.Equal(3, again.getCurrentLevel());
            Assert.Equal(120, again.getAsset(CommonRewardType.CRT_RUBY));
            Assert.Equal(3456, again.getAsset(CommonRewardType.CRT_FRIEND_COIN));
            // the lobby's level info is built from the stages kept
            var lobbyInfo = new RES_UserStageLobbyInfo_v244();
            again.loadUserStageLobbyInfo(lobbyInfo);
            // Two stages were changed, so there are two level entries, and the one read at [1]
            // carries stage 1's 3 medals.
            Assert.Equal(2, lobbyInfo.levelPlayInfo.Count);
            Assert.Equal(3, lobbyInfo.levelPlayInfo[1].nMedals);
        }

        [Fact]
        public void LoadingANewUserGivesFullHeartsAndSavesTheUserBefore()
        {
            string root = GameStart.NewRoot();
            LocalStorage storage = Open(root);
            storage.LoadUserConfig(1);
            storage.setAsset(CommonRewardType.CRT_HEART, 2);
            storage.changeStage(1, 2, 3000);

            // switching to another user writes the first one's file
            storage.LoadUserConfig(2);
            // User 2 is new, so it gets 999 hearts and not the 2 set for user 1.
            Assert.Equal(999, storage.getAsset(CommonRewardType.CRT_HEART));

            // No SaveAll was called, yet user 1's hearts and medal come back, because
            // LoadUserConfig(2) wrote user 1's file.
            LocalStorage again = Open(root);
            again.LoadUserConfig(1);
            Assert.Equal(2, again.getStageInfo(1).medal);
            Assert.Equal(2, again.getAsset(CommonRewardType.CRT_HEART));
        }

        [Fact]
        public void AFileShorterThanItsCheckIsIgnored()
        {
            string root = GameStart.NewRoot();
            LocalStorage storage = Open(root);
            // A 10-byte file of zeros is written under the game file's name.
            File.WriteAllBytes(Path.Combine(Application.persistentDataPath, "game_xxaxc.bin"), new byte[10]);

            // The short file is treated as absent, so the last user id reads as 0.
            Assert.Equal(0, Open(root).getLastUserId());
        }
    }
}
