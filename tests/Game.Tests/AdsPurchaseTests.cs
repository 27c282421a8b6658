/*
 * Drives the game through the host's scripted commands to check the shop's rewarded-video heart,
 * store purchases, the trial song, the continue offer after a death, and when interstitials
 * appear. Each test starts the host with Play.Start (or OpenShop, which also opens the premium
 * layer). It then sends call, wait and show commands through Play.Do and asserts on the screen
 * text that show returns, on the profile reached through Data, or on the log that Play.Log
 * captures. Fixtures such as BillingStore.Paid, Engine.InternetReachable and
 * IronSourceIAgent.SkipNextReward are set after the start and before the call whose outcome they
 * decide.
 */
using System;
using System.IO;
using Host;
using UnityEngine;
using UnityEngine.UI;
using Xunit;

namespace Game.Tests
{
    public class AdsPurchaseTests
    {
        /// <summary>
        /// Unity names an instantiated object after its prefab with "(Clone)" appended, so this is
        /// the object that the shop commands are sent to.
        /// </summary>
        const string Shop = "ShopScene(Clone)";
        /// <summary>
        /// The log line that a successfully shown interstitial leaves; tests search captured logs
        /// for it, or for its absence.
        /// </summary>
        const string Shown = "interstitial_ads {from=IronSource,status=show_success}";

        static PlayerDataModel Data
        {
            // This is read again on every access, so a test sees the profile of its latest start
            // rather than one cached from an earlier start.
            get { return PlayerDataService.Instance.GetPlayerData(); }
        }

        static bool Interactable(string button)
        {
            // The shop disables a buy button once its goods are owned, so this flag shows whether
            // a purchase took effect.
            return Runner.Find(button).GetComponent<Button>().interactable;
        }

        /// <summary>Picks the song's list item; once the game scene has loaded, starts the run.</summary>
        static void PlaySong(int item)
        {
            Play.Do("call songItem_" + item + " OnClicked", "wait 3", "call ResultCtrl StartGame");
        }

        /// <summary>Lets the runner fall (no taps), then restarts the song, n times.</summary>
        static void DieAndRestart(int n)
        {
            // Each round is one loss: wait 3 lets the runner fall with no taps, then the song is
            // reset and started again. So n rounds give n losses, and the last round leaves a
            // fresh run going.
            for (int i = 0; i < n; i++)
                Play.Do("wait 3", "call ResultCtrl ResetGame", "wait 1", "call ResultCtrl StartGame");
        }

        /// <summary>The game's auto play runs song 0 to its first star, then stops tapping, so the runner falls.</summary>
        static string DieWithStar()
        {
            MainGameManager.Instance.isAuto = true;
            PlaySong(0);
            // This polls at most 40 times 0.5 s (20 s of game time) until the first star is
            // reached. If the star never comes, it goes on anyway and the caller's screen asserts
            // fail.
            for (int i = 0; i < 40 && PlayerInput.Instance.data.star < 1; i++)
                Play.Do("wait 0.5");
            GameConst.IS_AUTO_PLAY = false;
            // Clearing the auto-play flag stops the taps; wait 1.2 lets the runner fall so the
            // continue offer is on screen when show dumps it.
            return Play.Do("wait 1.2", "show");
        }

        static void OpenShop()
        {
            Play.Start();
            Play.Do("call HUD ShowPremiumLayer", "wait 1");
        }

        [Fact]
        public void FreeHeartByVideoAddsOneLife()
        {
            OpenShop();
            // A fresh profile has 10 lives, so one rewarded video must show 11.
            var screen = Play.Do("call " + Shop + " OnGetFreeLifeClicked", "wait 1", "show");
            Assert.Contains("lbLife: 11", screen);
        }

        [Fact]
        public void FreeHeartWithoutNetworkShowsMessage()
        {
            OpenShop();
            // The network goes down only after the start, so the shop is already open and only the
            // video request meets the offline state.
            Engine.InternetReachable = false;
            var screen = Play.Do("call " + Shop + " OnGetFreeLifeClicked", "wait 1", "show");
            Assert.Contains("lbMessage: You need to connect to internet", screen);
            Assert.Contains("lbLife: 10", screen);
        }

        [Fact]
        public void UnpaidPurchasesGrantNothingAndPricesComeFromStore()
        {
            Play.Start();
            // The price label reads from this product-ID-to-text map, so the screen must show the
            // seeded text.
            BillingStore.Prices["com.evvezo.ttd.removeads"] = "$2.99";
            // BillingStore.Paid is left unset, so all three purchases fail. Lives stay at 10,
            // nothing becomes premium and every buy button stays enabled.
            var screen = Play.Do("call HUD ShowPremiumLayer", "wait 1", "show",
                "call " + Shop + " OnRemoveAdsClicked", "call " + Shop + " OnAdd50LifesClicked",
                "call " + Shop + " On24HourFreeLifesClicked", "wait 1");
            Assert.Contains("priceRemoveAds: $2.99", screen);
            Assert.Equal(10, Data.live);
            Assert.False(Data.isPremiumGame || PlayerDataService.Instance.IsHaveInfinityLife());
            Assert.True(Interactable("btnRemoveAds") && Interactable("btnBuyInfinityHeart") && Interactable("btnBuy50Hearts"));
        }

        [Fact]
        public void PaidPurchasesGrantTheirGoodsAndOwnedDisableButtons()
        {
            OpenShop();
            BillingStore.Paid = true;
            Play.Do("call " + Shop + " OnAdd50LifesClicked", "wait 1");
            // 10 starting lives plus the 50-life pack gives 60.
            Assert.Equal(60, Data.live);
            Play.Do("call " + Shop + " OnRemoveAdsClicked", "call " + Shop + " On24HourFreeLifesClicked", "wait 1");
            Assert.True(Data.isPremiumGame && PlayerDataService.Instance.IsHaveInfinityLife());
            Assert.False(AdsService.Instance.isCanShowAds);
            Assert.False(Interactable("btnRemoveAds") || Interactable("btnBuyInfinityHeart") || Interactable("btnBuy50Hearts"));
            // Two days later the unlimited lives are over, and the shop offers lives again.
            Data.last24HourFreeLifeActive -= 2 * 24 * 3600;
            // SetUpUI is called again so that the buttons are set from the moved time.
            Play.Do("call " + Shop + " SetUpUI");
            Assert.True(Interactable("btnBuyInfinityHeart") && Interactable("btnBuy50Hearts") && Interactable("btnGet1Heart"));
            Play.Do("call HUD OnShowCharacterlayer", "wait 1", "call CharacterItemBuy(Clone) OnBuyItem", "wait 1");
            Assert.True(Data.isBuyPackage);
            Assert.True(Data.IAPLTV > 3.9f);
        }

        [Fact]
        public void TrialSongPlaysVideoThenStartsAndIsRemovedOnNextVisit()
        {
            Play.Start();
            PlaySong(1);
            // Song 1 is not owned, so picking it goes through the trial path. Its run costs one
            // life (10 to 9), stores 1 as the trial mark and adds the song to songDic for now.
            Assert.Contains("SongName: Neon Run", Play.Do("show"));
            Assert.Equal(9, Data.live);
            Assert.Equal(1, PlayerPrefs.GetInt("unlockTemporarySongID", -1));
            Assert.True(Data.gameData.songDic.ContainsKey(1));
            Play.Do("wait 3", "call ResultCtrl BackToMainMenu", "wait 3");
            // Leaving to the menu removes the trial song and the mark; -1 is the default that
            // GetInt returns once the key is gone.
            Assert.False(Data.gameData.songDic.ContainsKey(1));
            Assert.Equal(-1, PlayerPrefs.GetInt("unlockTemporarySongID", -1));
            // A later rewarded video grants only its own reward.
            Play.Do("call HUD ShowPremiumLayer", "wait 1");
            // The log of that video alone must hold no song unlock from the old trial, and lives
            // go from 9 to 10 only.
            Assert.DoesNotContain("Song_unlock", Play.Log(() => Play.Do("call " + Shop + " OnGetFreeLifeClicked", "wait 1")));
            Assert.Equal(10, Data.live);
        }

        [Fact]
        public void TrialRefusedForWantOfLifeLeavesNoTrialMark()
        {
            Play.Start();
            // With no lives the trial is refused, and neither the PlayerPrefs mark nor the songDic
            // entry may be left behind.
            Data.live = 0;
            Assert.Contains("lbMessage: Not enough life", Play.Do("call songItem_1 OnClicked", "wait 1", "show"));
            Assert.Equal(-1, PlayerPrefs.GetInt("unlockTemporarySongID", -1));
            Assert.False(Data.gameData.songDic.ContainsKey(1));
        }

        [Fact]
        public void ContinueAfterDeathWithStarResumesFromMilestone()
        {
            Play.Start();
            Assert.Contains("Text: Continue", DieWithStar());
            var screen = Play.Do("call ResultCtrl ContinueGame", "wait 1", "show");
            Assert.Contains("TapToStart: Tap to start", screen);
            // The resumed run starts at the milestone; a milestone above 0 shows the star was
            // reached before the death.
            Assert.Equal(PlayerInput.Instance.mileStonePointIndex, PlayerInput.Instance.reachedPointIndex);
            Assert.True(PlayerInput.Instance.mileStonePointIndex > 0);
        }

        [Fact]
        public void ContinueTimeoutCountsTheGameOnce()
        {
            Play.Start();
            Assert.Contains("Countdown:", DieWithStar());
            // Four seconds lets the continue countdown run out into the result screen.
            // totalGamePlay of 1 shows the timeout and the result counted the game only once.
            Assert.Contains("CompletePercent", Play.Do("wait 4", "show"));
            Assert.Equal(1, Data.gameData.totalGamePlay);
        }

        [Fact]
        public void SkipTakesOneSecondOffTheContinueCountdown()
        {
            Play.Start();
            DieWithStar();
            // The trailing newline ends the match at the line's end, so only a countdown of
            // exactly 2 passes.
            Assert.Contains("Countdown: 2\n", Play.Do("call ResultCtrl SkipContinue", "wait 0.2", "show"));
        }

        [Fact]
        public void ContinueClosedWithoutRewardRestartsCountdown()
        {
            Play.Start();
            DieWithStar();
            // The next rewarded video closes without a reward. The fill is taken before the video
            // so its level can be compared with the level after it closes.
            IronSourceIAgent.SkipNextReward = true;
            var fill = Runner.Find("ResultCtrl").GetComponent<ResultCtrl>().continueCountDownFill;
            Play.Do("call ResultCtrl ContinueGame", "wait 0.2");
            float atClose = fill.fillAmount;
            Assert.Contains("Text: Continue", Play.Do("wait 0.3", "show"));
            // A smaller fill than at the close means the countdown runs again after the video.
            Assert.True(fill.fillAmount < atClose);
            // The countdown that runs on after the video still ends in the result.
            Assert.Contains("CompletePercent", Play.Do("wait 4", "show"));
        }

        [Fact]
        public void InterstitialAfterEveryThirdLossOnceMoreThanOneGamePlayed()
        {
            Play.Start();
            // The first play plus three restarts give three losses with no interstitial; the
            // fourth loss, reached by the last wait 3, must show one.
            Assert.DoesNotContain(Shown, Play.Log(() => { PlaySong(0); DieAndRestart(3); }));
            Assert.Contains(Shown, Play.Log(() => Play.Do("wait 3")));
        }

        [Fact]
        public void NoInterstitialForPremiumPlayer()
        {
            var data = Play.NewData();
            // The first start makes the data; premium is then set and the host started again on
            // the same folder, so the premium flag comes from saved data at launch.
            Play.Start(data);
            PlayerDataService.Instance.SetPremiumVersion();
            Play.Start(data);
            // Four losses reach the point where a normal player gets an interstitial, yet none may
            // show.
            Assert.DoesNotContain(Shown, Play.Log(() => { PlaySong(0); DieAndRestart(4); }));
        }
    }
}
