/*
 * Starts the menu scene on profiles written as JSON into a new data directory. It then checks the
 * song list, lives, stars, the unlock notice and sound, through screen text and the player data
 * singleton. StartWith builds the profile from a life count, a start of unlimited lives and a
 * songDic of song index to stars. It uses Now for the last life refill, so refill timers start at
 * the moment of the test. Field and Status read private fields through reflection. Tests that
 * start twice on one directory check what the first run saved.
 */
using System;
using System.IO;
using System.Reflection;
using Evvezo.Utils;
using Host;
using UnityEngine;
using UnityEngine.UI;
using Xunit;

namespace Game.Tests
{
    /// <summary>
    /// Issue 5: start and the song list, the saved profile, lives and the unlock notice, through
    /// the host's menu scene.
    /// </summary>
    public class StartTests
    {
        /// <summary>
        /// Whole seconds from TimeHelper.dt1970 to the local DateTime.Now.
        /// </summary>
        static long Now => (long)(DateTime.Now - TimeHelper.dt1970).TotalSeconds;

        /// <summary>Starts on a saved profile: lives, start of the unlimited lives, stars per song.</summary>
        static string StartWith(int live, long freeLifeStart = 0, string songDic = "{\"0\":0}")
        {
            // Example: StartWith(8) writes live 8, free-life start 0, songDic {"0":0} and a song
            // list of song 0 only.
            var dir = Play.NewData();
            File.WriteAllText(Path.Combine(dir, "ProfileService"),
                "{\"deviceId\":\"x\",\"live\":" + live + ",\"lastAddLifeMillisecond\":" + Now +
                ",\"last24HourFreeLifeActive\":" + freeLifeStart + ",\"settingPlayerData\":{\"character\":0,\"song\":0}," +
                "\"gameData\":{\"totalGamePlay\":0,\"songDic\":" + songDic + ",\"characterUnlock\":[]},\"songList\":[0]}");
            // Returns Start's output followed by the screen text.
            return Play.Start(dir) + Play.Do("show");
        }

        static T Field<T>(object target, string name)
        {
            // Throws a NullReferenceException when no private instance field has that name, and an
            // InvalidCastException when the field is not a T.
            return (T)target.GetType().GetField(name, BindingFlags.Instance | BindingFlags.NonPublic).GetValue(target);
        }

        static string Status(int item)
        {
            return Field<Image>(Runner.Find("songItem_" + item).GetComponent<SongItemCtrl>(), "playSprite").sprite.name;
        }

        static PlayerDataModel Profile => Singleton<PlayerDataService>.Instance.GetPlayerData();

        [Fact]
        public void StartShowsSongListAndHud()
        {
            // Default data unlocks 1 of the 5 songs: song 0 plays, song 1 is a trial, song 2 is
            // locked, and there are 10 lives with no countdown.
            var screen = Play.Start() + Play.Do("show");
            Assert.Contains("lbSongObtain: Song Unlocked 1/5", screen);
            foreach (var name in new[] { "First Steps", "Neon Run", "Sky Bridge", "Night Drive", "Last Dash" })
                Assert.Contains("lbSongName: " + name, screen);
            Assert.Contains("difficulty_1: Normal", screen);
            Assert.Contains("difficulty_2: Hard", screen);
            Assert.Equal(new[] { "status_play", "status_trial", "status_lock" }, new[] { Status(0), Status(1), Status(2) });
            Assert.Contains("lbLife: 10", screen);
            Assert.DoesNotContain("lbLifeCountDown", screen);
            // One unlocked song: the list stays at its top.
            Assert.Equal(0f, SelectSongSceneCtrl.Instance.contentParent.anchoredPosition.y);
        }

        [Fact]
        public void StartBelowMaxShowsLifeCountdown()
        {
            var screen = StartWith(8);
            Assert.Contains("lbLife: 8", screen);
            Assert.Contains("lbLifeCountDown", screen);
            // A life refills every 180 s (see the refill test), so right after start the countdown
            // is just below 180.
            Assert.InRange(HUDSceneCtrl.Instance.TimeCountDown, 160, 179);
        }

        [Fact]
        public void StartWithUnlimitedLivesShowsTimer()
        {
            // Unlimited lives started an hour ago. Assuming a 24-hour span, the timer reads
            // 22:59:xx, so only the "22:5" prefix is checked to leave room for seconds spent
            // starting.
            var screen = StartWith(10, Now - 3600);
            Assert.Contains("lbInfinity: Unlimited lives", screen);
            Assert.Contains("lbHeartDuration: 22:5", screen);
        }

        [Fact]
        public void SecondStartReadsSavedProfile()
        {
            var dir = Play.NewData();
            Play.Start(dir);
            // Song 0 gets 2 stars in memory, then opening it spends a life. The second start then
            // shows 9 lives, star_0 and star_1, but no star_2.
            Profile.gameData.songDic[0] = 2;
            Play.Do("call songItem_0 OnClicked", "wait 1");
            var screen = Play.Start(dir) + Play.Do("show");
            Assert.Contains("lbLife: 9", screen);
            Assert.Contains("star_1: *", screen);
            Assert.DoesNotContain("star_2", screen);
        }

        [Fact]
        public void CorruptProfileStartsWithDefaultProfile()
        {
            var dir = Play.NewData();
            // The file is cut off mid-JSON; the start falls back to the default profile with one
            // song unlocked.
            File.WriteAllText(Path.Combine(dir, "ProfileService"), "{\"deviceId\":\"x\",\"live\":");
            var screen = Play.Start(dir) + Play.Do("show");
            Assert.Contains("lbSongObtain: Song Unlocked 1/5", screen);
        }

        /// <summary>The list controls reload a recycled item with another song.</summary>
        [Fact]
        public void RecycledSongItemShowsOnlyItsNewSongsMarkers()
        {
            StartWith(10, 0, "{\"0\":2}");
            // Item 1 now shows song 0 and item 0 shows song 2. Markers left from each item's
            // earlier song (difficulty, vocal, stars) must be hidden.
            Play.Do("call songItem_1 Reload 0", "call songItem_0 Reload 2");
            var item = Runner.Find("songItem_1").transform;
            Assert.False(item.Find("difficulty_1").gameObject.activeSelf || item.Find("vocal").gameObject.activeSelf);
            Assert.False(Runner.Find("songItem_0").transform.Find("star_0").gameObject.activeSelf);
        }

        [Fact]
        public void StartingSongSpendsLifeAndLoadsGamePlay()
        {
            Play.Start();
            var screen = Play.Do("call songItem_0 OnClicked", "wait 2", "show");
            // Opening a song spends one of the 10 lives.
            Assert.Equal(9, Profile.live);
            Assert.Contains("SongName: First Steps", screen);
        }

        [Fact]
        public void NoLifeLeftShowsNotEnoughLife()
        {
            StartWith(0);
            // With 0 lives the message shows and the song list stays on screen.
            var screen = Play.Do("call songItem_0 OnClicked", "wait 2", "show");
            Assert.Contains("lbMessage: Not enough life", screen);
            Assert.Contains("lbSongObtain", screen);
        }

        [Fact]
        public void LockedSongOpensUnlockNotice()
        {
            StartWith(10, 0, "{\"0\":0,\"1\":2}");
            var screen = Play.Do("call songItem_2 OnClicked", "show");
            Assert.Contains("nameSongTMP: Neon Run", screen);
            var notice = Runner.Find("NoticeUnlock").GetComponent<NoticeUnlockCtrl>();
            var stars = Field<Image[]>(notice, "stars");
            // With 2 stars on song 1, the notice for song 2 lights two of its three stars.
            Assert.Equal(new[] { notice.ActiveStar, notice.ActiveStar, notice.DeactiveStar }, Array.ConvertAll(stars, s => s.sprite));
            screen = Play.Do("call NoticeUnlock OnHide", "call songItem_3 OnClickNotice", "show");
            Assert.Contains("nameSongTMP: Sky Bridge", screen);
            Assert.Contains("lbLock", screen);
        }

        [Fact]
        public void LivesRefillAndCountdownRestartsThenHides()
        {
            StartWith(8);
            // Each 180-second wait refills one life; the countdown restarts below 180 at 9 and is
            // hidden at the maximum of 10.
            var screen = Play.Do("wait 180", "show");
            Assert.Contains("lbLife: 9", screen);
            Assert.Contains("lbLifeCountDown", screen);
            Assert.InRange(HUDSceneCtrl.Instance.TimeCountDown, 160, 179);
            screen = Play.Do("wait 180", "show");
            Assert.Contains("lbLife: 10", screen);
            Assert.DoesNotContain("lbLifeCountDown", screen);
        }

        [Fact]
        public void UnlockADayByAdsOffersPreviousSong()
        {
            StartWith(10, 0, "{\"0\":0,\"1\":0}");
            var screen = Play.Do("call songItem_2 UnlockADayByAds", "show");
            // With 0 stars on song 1, the ad unlock for song 2 offers Neon Run instead, and
            // playing it spends a life.
            Assert.Contains("lbMessage: Get 2 stars on Neon Run to unlock this song. Play it now?", screen);
            screen = Play.Do("call btnPlayMessage onClick", "wait 2", "show");
            Assert.Contains("SongName: Neon Run", screen);
            Assert.Equal(9, Profile.live);
        }

        [Fact]
        public void SoundPaletteMusicEffectsAndSavedVolumes()
        {
            var dir = Play.NewData();
            Play.Start(dir);
            var bgm = SoundPalette.Instance.transform.Find("BGM").GetComponent<AudioSource>();
            Assert.True(bgm.isPlaying);
            // StopBGM with 0.5 has stopped the music within the next second.
            Play.Do("call SoundPalette StopBGM 0.5", "wait 1");
            Assert.False(bgm.isPlaying);
            Play.Do("call SoundPalette PlaySoundEffect CROWNCLAPPING");
            Assert.True(SoundPalette.Instance.transform.Find("SoundEffect").GetComponent<AudioSource>().isPlaying);
            PlayerPrefs.SetInt(GameConst.OPTION_MUSIC, 0);
            PlayerPrefs.SetInt(GameConst.OPTION_SOUND, 0);
            // The prefs are set to 0 before the restart, so the new start reads them and sets
            // every volume to 0.
            Play.Start(dir);
            Assert.Equal(0f, SoundPalette.Instance.volumeMultiplier + SoundPalette.Instance.volumeSoundEffect);
            Assert.Equal(0f, SoundPalette.Instance.transform.Find("BGM").GetComponent<AudioSource>().volume);
        }
    }
}
