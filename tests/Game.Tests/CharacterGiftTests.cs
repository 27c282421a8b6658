using System;
using System.Collections.Generic;
using Evvezo.Push;
using Host;
using UnityEngine;
using UnityEngine.UI;
using Xunit;

namespace Game.Tests
{
    /// <summary>
    /// Issue 9: the character layer, unlock by stars and the gift popups, the daily reward and
    /// the local pushes, through the host's menu and gameplay scenes.
    /// </summary>
    public class CharacterGiftTests
    {
        /// <summary>
        /// This is read again on each use, so it always reflects the profile of the current start.
        /// </summary>
        static PlayerDataModel Profile => PlayerDataService.Instance.GetPlayerData();

        static Color Tick(string item) => Runner.Find(item).GetComponent<CharacterItem>().imgTick.color;

        /// <summary>Song 0 already has 3 stars; a run that dies at once is the result.</summary>
        static string DieInSong0WithThreeStars()
        {
            Play.Start();
            // songDic maps a song ID to its stars; 3 meets the "Unlock with 3 stars" threshold
            // that the layer shows.
            Profile.gameData.songDic[0] = 3;
            // wait 3 lets the game scene load; wait 5 with no taps lets the run die so the result
            // is on screen.
            return Play.Do("call songItem_0 OnClicked", "wait 3", "call ResultCtrl StartGame", "wait 5", "show");
        }

        [Fact]
        public void CharacterLayerShowsLocksKeepsLastCheckAndUnpaidPackStays()
        {
            Play.Start();
            var screen = Play.Do("call SelectSongScene(Clone) OnShowCharacterLayer", "call 0_Dash ToggleCheckItem",
                "call 1_Luna ToggleCheckItem", "call CharacterItemBuy(Clone) OnBuyItem", "wait 1", "show");
            Assert.Contains("starTMP: Unlock with 3 stars", screen);
            Assert.Contains("starTMP: Unlock by Premium Package", screen);
            Assert.Equal(Color.white, Tick("0_Dash"));
            // Luna is locked, so toggling her leaves her tick clear. Dash, the only checked
            // character, stays checked when toggled, keeping the count at 1.
            Assert.Equal(Color.clear, Tick("1_Luna"));
            Assert.Equal(1, GameConst.CountCharacterChecked);
            // The unpaid pack leaves its buy button gray.
            Assert.Equal(Color.gray, Runner.Find("CharacterItemBuy(Clone)").transform.Find("buyBtn").GetComponent<Image>().color);
        }

        [Fact]
        public void PaidPackUnlocksItsCharactersWhichThenUncheck()
        {
            Play.Start();
            BillingStore.Paid = true;
            Play.Do("call SelectSongScene(Clone) OnShowCharacterLayer", "call CharacterItemBuy(Clone) OnBuyItem", "wait 1");
            // After a paid pack, four characters are checked.
            Assert.Equal(4, GameConst.CountCharacterChecked);
            Play.Do("call 5_Nova ToggleCheckItem", "call 0_Dash ToggleCheckItem");
            Assert.Equal(Color.clear, Tick("5_Nova"));
            // Toggling Nova and Dash unchecks both, taking the count from 4 to 2.
            Assert.Equal(2, GameConst.CountCharacterChecked);
        }

        [Fact]
        public void StarsUnlockCharacterGiftShownOnReturnAndEquipChecksIt()
        {
            DieInSong0WithThreeStars();
            // A character unlocked during the run is announced only back in the menu.
            var screen = Play.Do("call ResultCtrl BackToMainMenu", "wait 3", "show");
            Assert.Contains("nameCharacterTMP: Luna", screen);
            Play.Do("call GiftCharacter Equip");
            Assert.True(Profile.gameData.characterUnlock[1].isUnlock && Profile.gameData.characterUnlock[1].isCheck);
            // Equip marks character 1 unlocked and checked, and removes the popup from the scene.
            Assert.Null(Runner.Find("GiftCharacter"));
        }

        [Fact]
        public void GiftSongShowsInResultOnceAndPlaySongStartsIt()
        {
            var screen = DieInSong0WithThreeStars();
            Assert.Contains("titleTMP: New song unlocked!", screen);
            Assert.Contains("songNameTMP: Neon Run", screen);
            // The gift flag is cleared once the result shows, so the song gift does not come back.
            Assert.False(Profile.isGiftSong);
            Assert.Contains("SongName: Neon Run", Play.Do("call GiftSong PlaySong", "wait 3", "show"));
        }

        [Fact]
        public void StartADayLaterAddsSongShowsGiftAndSchedulesReminders()
        {
            var data = Play.NewData();
            Play.Start(data);
            Assert.True(PlayerPrefs.HasKey(GameConst.PREFER_DateTimeClose));
            // The close time is stored as an int in MMddHHmm form; writing a time from two days
            // ago makes the next start count as a later day.
            PlayerPrefs.SetInt(GameConst.PREFER_DateTimeClose, int.Parse(DateTime.Now.AddDays(-2).ToString("MMddHHmm")));
            PlayerPrefs.Save();

            // The second start on the same folder reads that close time.
            var screen = Play.Start(data) + Play.Do("show");
            Assert.Contains("Song Unlocked 2/5", screen);
            Assert.Contains("songNameTMP: Neon Run", screen);
            // A sorted set compares the scheduled notification IDs regardless of their order.
            Assert.Equal(new[] { 11, 12, 13 }, new SortedSet<int>(NotificationManager.Instance.Scheduled.Keys));
            // Backing out of the gift must not bring up the result's song gift text.
            Assert.DoesNotContain("New song unlocked!", Play.Do("call GiftSong OnBack", "show"));
        }

        [Fact]
        public void PauseRecordsCloseTimeAndSchedulesReminders()
        {
            Play.Start();
            // Any earlier value works here: the assert checks only that pausing replaces it.
            PlayerPrefs.SetInt(GameConst.PREFER_DateTimeClose, 1010000);
            // The schedule is cleared so that only what pausing adds is counted.
            NotificationManager.Instance.Scheduled.Clear();
            Play.Do("pause");
            Assert.NotEqual(1010000, PlayerPrefs.GetInt(GameConst.PREFER_DateTimeClose));
            Assert.Equal(new[] { 11, 12, 13 }, new SortedSet<int>(NotificationManager.Instance.Scheduled.Keys));
        }

        [Fact]
        public void LocalPushSchedulesAndCancelsThroughTheStandIn()
        {
            Play.Start();
            Play.Do("call LocalPushManager AddLocalPush Hi 2030-01-01T12:00:00 Magic 3",
                "call LocalPushManager AddLocalPush Hi 2030-01-01T12:00:00 Magic 7", "call LocalPushManager CancelLocalPush 7");
            // The last argument is the push ID: cancelling 7 leaves only 3.
            Assert.Equal(new[] { 3 }, LocalNotification.Scheduled.Keys);
            Play.Do("call LocalPushManager SetTurnNotification 2030-01-01T12:00:00 Turn");
            Assert.Empty(LocalNotification.Scheduled);
        }
    }
}
