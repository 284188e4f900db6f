/*
 * Each test builds a fresh game root with GameStart, drives the game by stepping its loop until a
 * condition holds or a step limit runs out, and then checks download state. The first two tests
 * run the whole start from the guest button, one with the bundles in place and one after deleting
 * the map bundle. The last two skip the game flow: ChapterItem builds a zipped chapter item whose
 * base URL is a local folder given as a file URI, and Fetch runs one SimpleJob on it until it is
 * done. Dispose cleans the shared game state after every test.
 */
using System;
using System.IO;
using System.IO.Compression;
using System.Linq;
using UnityEngine;
using Xunit;

namespace Game.Tests
{
    /// <summary>
    /// Job 26: the resource download. The start's resource check (LPDownload.DownloadMUL) loads the
    /// StreamingAssets bundles; the lobby starts LPSimpleDownload's chapter prefetch, whose jobs fetch
    /// UDownload's late items and unzip them into the cache.
    /// </summary>
    public class DownloadTests : IDisposable
    {
        /// <summary>
        /// Relative to the game root; the tests read, add and delete files under this folder.
        /// </summary>
        const string Bundles = "StreamingAssets/AssetBundles/Android";

        /// <summary>
        /// xUnit makes a new instance of the class for each test and disposes it afterwards, so
        /// GameStart.Clean runs after every test, including failed ones.
        /// </summary>
        public void Dispose() { GameStart.Clean(); }

        [Fact]
        public void TheStartLoadsTheBundlesAndTheLobbyStartsTheChapterPrefetch()
        {
            string root = GameStart.NewRoot();
            GameHost host = GameStart.Run(root);
            host.Command("click UI_Intro/_guestButton");

            // The lobby has to appear within the 300 limit given to StepUntil, or the test fails
            // here.
            Assert.True(GameStart.StepUntil(GameStart.LobbyShown, 300));
            Assert.True(LPDownload.instance.isDownloaded);
            var level = (TextAsset)LPDownload.instance.Load(LPDownload.eResourceType.MAPDATA, "mapdata_1");
            // The expected text is read straight from the bundle folder, so a MAPDATA load must
            // give back that file's content unchanged.
            Assert.Equal(File.ReadAllText(Path.Combine(root, Bundles, "lpmapfiles.unity3d/mapdata_1.txt")), level.text);
            var tutorial = (TextAsset)LPDownload.instance.Load(LPDownload.eResourceType.XML, "TutorialData");
            Assert.Contains("<TutorialData>", tutorial.text);
            // The file is written only after startup, and the following load must still return its
            // bytes under the name Hint.
            File.WriteAllText(Path.Combine(root, Bundles, "hint.lua"), "return 1");
            Assert.Equal(File.ReadAllBytes(Path.Combine(root, Bundles, "hint.lua")), (byte[])LPDownload.instance.Load(LPDownload.eResourceType.LUA, "Hint"));
            // on lobby entry the prefetch runs over UDownload's late list (nothing is late offline) and waits for the network
            Assert.Same(UDownload._lateDownloadList, LPSimpleDownload.instance.totalItems);
            Assert.True(LPSimpleDownload.instance.IsInvoking("CheckDownload"));
            // With int.MaxValue as the limit, every priority must count as loaded, which holds
            // because no item is late offline.
            Assert.True(LPSimpleDownload.instance.IsPriprityAllLoaded(int.MaxValue));
        }

        [Fact]
        public void AMissingMapBundleEndsInTheInvalidFileDialog()
        {
            string root = GameStart.NewRoot();
            GameHost host = GameStart.Run(root);
            // The map bundle folder is removed before the guest click, so the resource check runs
            // without it.
            Directory.Delete(Path.Combine(root, Bundles, "lpmapfiles.unity3d"), true);
            host.Command("click UI_Intro/_guestButton");

            // the resource check (LPDownload.DownloadCompleter) shows it, before the lobby is loaded
            Assert.True(GameStart.StepUntil(() => UnityEngine.Object.FindObjectsOfType<LPCommonDialog>().Any(d => d._message.text == "lb_invalid_file"), 120));
            Assert.Null(GameHost.FindAny("UI_HLobby"));
            // After the failed check, no map data can be loaded.
            Assert.Null(LPDownload.instance.Load(LPDownload.eResourceType.MAPDATA, "mapdata_1"));
        }

        static UDownloadList.Item ChapterItem(string baseUrl, string cache)
        {
            // The version here is 3 and the priority is 5; the version reappears as the suffix of
            // the unzipped file name.
            return new UDownloadList.Item("AssetBundles/Chapter/Lock_Chapter005", 3, UDownloadList.Bundle.ZippedBundle)
            {
                _baseUrl = baseUrl,
                _cachePath = cache,
                _priority = 5,
            };
        }

        static LPSimpleDownload.SimpleJob Fetch(UDownloadList.Item item)
        {
            // The job is returned without Done or Stop, so each caller decides how to finish it
            // after inspecting isError.
            var job = new LPSimpleDownload.SimpleJob(item);
            job.Start();
            Assert.True(GameStart.StepUntil(job.isDone, 60));
            return job;
        }

        [Fact]
        public void APrefetchJobUnzipsTheChapterIntoTheCache()
        {
            string root = GameStart.NewRoot();
            string server = Path.Combine(root, "server");
            Directory.CreateDirectory(server);
            // a zipped bundle's cache path is <cache>/<md5>.unity3d (UDownload.IterateList); on the server: <md5>.unity3d.bytes.unity3d
            using (ZipArchive zip = ZipFile.Open(Path.Combine(server, "c5d1.unity3d.bytes.unity3d"), ZipArchiveMode.Create))
            using (StreamWriter entry = new StreamWriter(zip.CreateEntry("chapter005").Open()))
            {
                entry.Write("chapter 5 art");
            }
            string cache = Path.Combine(root, "cache/Caramel/c5d1.unity3d");
            // AbsoluteUri gives a file URL, and the trailing slash lets the job append the server
            // file name to it.
            UDownloadList.Item item = ChapterItem(new Uri(server).AbsoluteUri + "/", cache);

            LPSimpleDownload.SimpleJob job = Fetch(item);
            Assert.False(job.isError());
            // The cache checks below hold only after Done has run on the finished job.
            job.Done();

            // unzipped into the cache folder as <size>.<version>, and kept in the download history
            Assert.Equal(cache + "/13.3", item._cachePath);
            Assert.Equal("chapter 5 art", File.ReadAllText(item._cachePath));
            Assert.Same(item, UDownloadList._history["AssetBundles/Chapter/Lock_Chapter005"]);
        }

        [Fact]
        public void APrefetchJobOfAMissingFileFailsAndIsReadyAgain()
        {
            string root = GameStart.NewRoot();
            // The missing folder is never created, so the fetch finds no file and ends in an
            // error.
            UDownloadList.Item item = ChapterItem(new Uri(root).AbsoluteUri + "/missing/", Path.Combine(root, "cache/Caramel/c5d1.unity3d"));

            LPSimpleDownload.SimpleJob job = Fetch(item);

            Assert.True(job.isError());
            // Stop after an error has to put the job back to Ready and drop its request, and no
            // cache file may be left behind.
            job.Stop();
            Assert.Equal(UDownload.State.Ready, job.state);
            Assert.Null(job.www);
            Assert.False(File.Exists(item._cachePath));
        }
    }
}
