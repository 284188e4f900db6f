using System;
using System.Collections.Generic;
using System.IO;
using System.Reflection;
using UnityEngine;
using Xunit;

// The engine stand-in and the game keep their state in statics: one test at a time.
[assembly: CollectionBehavior(DisableTestParallelization = true)]

namespace Game.Tests
{
    /// <summary>Starts of the program (host/) on a data root of their own.</summary>
    static class GameStart
    {
        static readonly List<string> roots = new List<string>();

        public static string NewRoot()
        {
            // The "N" format gives 32 hex digits with no dashes. Each test gets a root of its own,
            // and a rerun never finds old files.
            string root = Path.Combine(Path.GetTempPath(), "game-tests-" + Guid.NewGuid().ToString("N"));
            Directory.CreateDirectory(root);
            roots.Add(root);
            return root;
        }

        /// <summary>Ends the program and removes the data roots made so far.</summary>
        public static void Clean()
        {
            PlayerLoop.Reset();
            // Directory.Delete throws on a missing folder; a root a test already removed is
            // skipped.
            foreach (string root in roots) if (Directory.Exists(root)) Directory.Delete(root, true);
            roots.Clear();
        }

        /// <summary>
        /// Starts the program as a new process would on that data root: the data root is set and the
        /// game's local storage is made again (it reads the files there), then GameHost starts (the game, or a tool's scene).
        /// </summary>
        public static GameHost Run(string root, string scene = "CorpLogo")
        {
            Environment.SetEnvironmentVariable("GAME_DATA_ROOT", root);
            // Clearing the private static instance makes LocalStorage build itself again on first
            // use, so it reads the new root's files instead of keeping the previous start's.
            typeof(LocalStorage).GetField("_inst", BindingFlags.NonPublic | BindingFlags.Static).SetValue(null, null);
            // the bag's data (ItemDataManage) keeps the items of every inventory answer it was given
            typeof(ItemDataManage).GetField("_instance", BindingFlags.NonPublic | BindingFlags.Static).SetValue(null, null);
            // The host's output is thrown away.
            var host = new GameHost(TextWriter.Null);
            host.Start(scene);
            return host;
        }

        /// <summary>Steps frames until the condition holds (true), at most that many frames (false).</summary>
        public static bool StepUntil(Func<bool> condition, int maxFrames)
        {
            // The condition is checked before each frame and once more after the last one. A
            // condition that already holds returns true without stepping, and at most maxFrames
            // frames run.
            for (int i = 0; i < maxFrames; i++)
            {
                if (condition()) return true;
                PlayerLoop.Step();
            }
            return condition();
        }

        /// <summary>The lobby is up: NewLobby is the scene and its map shows the user's levels.</summary>
        public static bool LobbyShown()
        {
            // A level count above zero means the map has been filled, not just that the scene is
            // loaded.
            return LPCommon._curScene == "NewLobby" && NewLobbyControl.instance != null && NewLobbyControl.instance.isAllReady
                && HorizontalStageController.instance != null && HorizontalStageController.instance.GetLevelCount() > 0;
        }
    }
}
