/*
 * Checks the cross-promotion panel against a local TestServer, and the analytics counters kept in
 * PlayerPrefs. Player builds a fresh data folder whose game config points crossSettingLink at the
 * server; the query picks the rotation type and the number of promoted items. The server records
 * what the game posts. Reports reads those records back by path, and Shown keeps only the
 * impressions and returns their bundle IDs in order. Tests start the host, wait for the panel's
 * downloads, then assert on scene objects, cached files and the reports.
 */
using System;
using System.IO;
using System.Linq;
using System.Text.Json.Nodes;
using System.Threading;
using Evvezo.Utils;
using Host;
using UnityEngine;
using UnityEngine.UI;
using Xunit;

namespace Game.Tests
{
    /// <summary>
    /// Issue 11: the cross-promotion panel against the server stand-in, and the analytics counters.
    /// </summary>
    public class CrossPromotionTests
    {
        /// <summary>
        /// xUnit makes a new instance for each test, so each test gets its own server and its own
        /// record of reports.
        /// </summary>
        readonly TestServer server = new TestServer();

        [Fact]
        public void PanelShowsFirstItemNotInstalledWithCachedImageAndVideo()
        {
            Runner.Start(Player("loop3", 4));
            // With game1 marked installed, the first item not installed is game2. Eight seconds
            // leave time for its image and video to download before the panel is checked.
            CheckBundleId.Installed.Add("com.example.game1");
            Play.Do("wait 8");
            Assert.NotNull(Runner.Find("PanelCR"));
            Assert.NotNull(Runner.Find("ImageCross").GetComponent<Image>().sprite);
            Assert.NotNull(Runner.Find("VideoImage").GetComponent<RawImage>().texture);
            // Exactly one cached image for game2 is expected in the cache folder.
            Assert.Single(Directory.GetFiles(Path.Combine(Application.persistentDataPath, "AmaCross"), "game2_*.jpg"));
            Assert.Equal(new[] { "com.example.game2" }, Shown());
        }

        [Fact]
        public void VideoThatCannotBeCachedPlaysFromItsLink()
        {
            var dir = Player("loop", 2);
            // A folder where the cached video goes makes its write fail.
            Directory.CreateDirectory(Path.Combine(dir, "AmaCross", "video.mp4"));
            Runner.Start(dir);
            Play.Do("wait 8");
            Assert.NotNull(Runner.Find("VideoImage").GetComponent<RawImage>().texture);
        }

        [Fact]
        public void ImpressionAndInstallAreReportedOnce()
        {
            var dir = Player("loop", 2);
            Play.Start(dir);
            Play.Do("wait 8");
            // The second start on the same folder gives a second impression, but the install must
            // not be reported again.
            Play.Start(dir);
            Play.Do("wait 8");
            var installs = Reports("addInstalled");
            Assert.Equal(SystemInfo.deviceUniqueIdentifier, (string)installs.Single()["body"]["adsID"]);
            Assert.Equal(2, Shown().Length);
        }

        [Fact]
        public void ClickOpensLinkEachTimeAndReportsOncePerShow()
        {
            Play.Start(Player("loop", 2));
            Play.Do("wait 6");
            var log = Play.Log(() => Play.Do("call ImageCross onClick", "call ImageCross onClick"));
            // Splitting on the URL gives one more piece than it has occurrences: two opens split
            // into three pieces, so 3 - 1 = 2.
            Assert.Equal(2, log.Split("OpenURL: https://store.example/apps/com.example.game1").Length - 1);
            // An interaction of type 1 is a click, and two clicks within one show report it only
            // once.
            Assert.Single(Reports("addInteraction"), r => (int)r["body"]["interact"]["type"] == 1);
        }

        [Fact]
        public void CloseHidesPanelAndNextStartShowsNextItemOfLoop3()
        {
            var dir = Player("loop3", 4);
            for (int i = 0; i < 4; i++)
            {
                Play.Start(dir);
                Play.Do("wait 6", "call btnCrossClose onClick");
                Assert.Null(Runner.Find("PanelCR"));
            }
            // With loop3, the index moves on at each start and wraps after 3 items, so the fourth
            // start shows game1 again and game4 never appears.
            Assert.Equal(new[] { "com.example.game1", "com.example.game2", "com.example.game3", "com.example.game1" }, Shown());
        }

        /// <summary>
        /// The shown item is the one after the stored index, wrapping at the loop's length. loop
        /// wraps at its 4 items, but loop5 and loop10 wrap at 5 and 10 even with 6 and 11 items:
        /// loop5 at index 4 gives game5, at index 5 game1.
        /// </summary>
        [Theory]
        [InlineData("loop", 4, 3, "com.example.game4")]
        [InlineData("loop", 4, 4, "com.example.game1")]
        [InlineData("loop5", 6, 4, "com.example.game5")]
        [InlineData("loop5", 6, 5, "com.example.game1")]
        [InlineData("loop10", 11, 9, "com.example.game10")]
        [InlineData("loop10", 11, 10, "com.example.game1")]
        public void RotationWrapsAtItsLength(string type, int items, int index, string shown)
        {
            Runner.Start(Player(type, items));
            PlayerPrefs.SetInt("Ama_CR_Index", index);
            Play.Do("wait 8");
            Assert.Equal(new[] { shown }, Shown());
        }

        [Fact]
        public void SecondStartUsesCachedImage()
        {
            var dir = Player("loop", 2);
            Play.Start(dir);
            Play.Do("wait 6");
            // The cached image may be taken within the start's first frame
            Assert.Contains("Use Cache Image CR", Play.Log(() => Play.Start(dir)));
            Play.Do("wait 6");
            Assert.NotNull(Runner.Find("PanelCR"));
        }

        [Fact]
        public void WithoutSettingLinkPanelNeverShows()
        {
            Play.Start();
            // Without crossSettingLink in the config, even 12 seconds bring no panel.
            Play.Do("wait 12");
            Assert.Null(Runner.Find("PanelCR"));
        }

        [Fact]
        public void SongStartResultAndPlayingTimeAreCounted()
        {
            Play.Start();
            // wait 4 covers the song scene's load, and 20 seconds let the run end so that both
            // counters move.
            Play.Do("call songItem_0 OnClicked", "wait 4", "call ResultCtrl StartGame", "wait 20");
            Assert.Equal(1, PlayerPrefs.GetInt("BQ_SongStart"));
            Assert.Equal(1, PlayerPrefs.GetInt("BQ_SongEnd"));
            // The range runs from the load wait to the whole time waited after the click.
            Assert.InRange(PlayerPrefs.GetFloat("BQ_PlayingTime"), 4f, 24f);
        }

        [Fact]
        public void PauseAndResumeCountTotalTime()
        {
            Play.Start();
            Play.Do("pause", "wait 30", "resume");
            // The total time matches realtimeSinceStartup, so the 30 seconds spent paused count
            // too.
            Assert.Equal(Time.realtimeSinceStartup, PlayerPrefs.GetFloat("BQ_TotalTime"), 0.1f);
        }

        [Fact]
        public void InterstitialAndRewardedVideoAreCountedOnce()
        {
            Play.Start();
            // Baselines are read first, because the start may already have counted ads; each
            // counter must then grow by exactly one.
            int ads = PlayerPrefs.GetInt("BQ_NumberAds");
            int rewards = PlayerPrefs.GetInt("BQ_NumberRewards");
            Play.Do("call AdsService ShowInterstitialAds", "wait 1", "call AdsService ShowRewardedVideoAds Ruby", "wait 1");
            Assert.Equal(ads + 1, PlayerPrefs.GetInt("BQ_NumberAds"));
            Assert.Equal(rewards + 1, PlayerPrefs.GetInt("BQ_NumberRewards"));
        }

        // A new data folder whose gameconfig carries crossSettingLink at the server's setting.
        string Player(string type, int items)
        {
            // For example, type loop3 with 4 items gives the server URL followed by
            // "cross/setting?type=loop3&items=4".
            return Play.NewData(("crossSettingLink", server.Url + "cross/setting?type=" + type + "&items=" + items));
        }

        // The reports the server got; the game's last posts are given a moment to arrive.
        JsonNode[] Reports(string path)
        {
            Thread.Sleep(200);
            // The server's reports come back as a JSON array whose entries carry the posted path
            // and body.
            return JsonNode.Parse(server.Get("reports")).AsArray().Where(r => (string)r["path"] == path).ToArray();
        }

        // The promoted bundle of each impression, in order.
        string[] Shown()
        {
            return Reports("addInteraction").Where(r => (int)r["body"]["interact"]["type"] == 0)
                .Select(r => (string)r["body"]["to"]["bundleID"]).ToArray();
        }
    }
}
