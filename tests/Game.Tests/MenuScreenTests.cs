/*
 * Drives the menu scene through the Host helpers: settings and sound toggles, language choice and
 * its reuse at the next start, the back key and exit layer, the storage permission prompt, the
 * rate-us row, statistics and the buy-diamond layer. xUnit builds a new instance for every test,
 * so the constructor resets GameConst.RateLater and the language observer before each one. Those
 * statics would otherwise carry values over from earlier tests in the same process. Tests that
 * call Play.Start twice on one data directory check what was saved in between.
 */
using System;
using System.IO;
using Host;
using ObserverPattern;
using UnityEngine;
using Xunit;

namespace Game.Tests
{
    /// <summary>
    /// Issue 6: settings and language, back key and exit layer, permission, rate us, statistics and
    /// the buy-diamond layer, through the host's menu scene.
    /// </summary>
    public class MenuScreenTests
    {
        public MenuScreenTests()
        {
            // Static state a new process starts without.
            GameConst.RateLater = 0;
            SettingSceneCtrl.languageObsever = new ObseverSubject();
        }

        static void StartSongs(int count)
        {
            // Each pass opens song 0 and goes back to the main menu, so it counts as one song
            // start toward the rate-us prompt.
            for (int i = 0; i < count; i++)
                Play.Do("call songItem_0 OnClicked", "wait 1", "call ResultCtrl BackToMainMenu", "wait 1");
        }

        [Fact]
        public void SettingsMusicToggleRateAndClose()
        {
            Play.Start();
            var screen = Play.Do("call HUD OnSettingClicked", "show");
            Assert.Contains("lbToggle: On", screen);
            // While settings are open, the HUD's lbSetting label is not on screen.
            Assert.DoesNotContain("lbSetting:", screen);
            Play.Do("call MusicToggle OnChangeStatus");
            Assert.Equal(0f, SoundPalette.Instance.volumeMultiplier + SoundPalette.Instance.volumeSoundEffect);
            // Default 1 is used for both keys, so the sum is 0 only when both keys are written as
            // 0.
            Assert.Equal(0, PlayerPrefs.GetInt("OPTION_MUSIC", 1) + PlayerPrefs.GetInt("OPTION_SOUND", 1));
            // Play.Log collects the log written during the action; the rate button logs an
            // OpenURL.
            Assert.Contains("OpenURL: http://studio.example", Play.Log(() => Play.Do("call SettingScene(Clone) OnRateClicked")));
            Assert.Contains("lbSetting: Settings", Play.Do("call SettingScene(Clone) OnClose", "show"));
            Assert.Contains("lbToggle: Off", Play.Do("call HUD OnSettingClicked", "show"));
            Play.Do("call MusicToggle OnChangeStatus");
            // A second toggle turns music and effects back to 1 each.
            Assert.Equal(2f, SoundPalette.Instance.volumeMultiplier + SoundPalette.Instance.volumeSoundEffect);
        }

        [Fact]
        public void LanguageChosenIsMarkedSavedAndUsedAtStart()
        {
            // The same directory is passed to the second Play.Start to show that the language
            // choice was saved.
            var data = Play.NewData();
            Play.Start(data);
            var popup = Play.Do("call HUD OnSettingClicked", "call SettingScene(Clone) OnLanguageClicked", "wait 1", "show");
            Assert.Contains("lbLanguageName: Spanish", popup);
            Assert.DoesNotContain("Vietnamese", popup);
            // The second item is Spanish (index 3; Vietnamese is left out).
            Runner.Find("LanguageContent").transform.GetChild(1).GetComponent<LanguageItemCtrl>().OnClick();
            var screen = Play.Do("show", "call btnCloseLanguage onClick", "wait 1", "show");
            // The selected marker directly follows the Spanish name label in the screen text.
            Assert.Contains("lbLanguageName: Spanish\npressIcon: (selected)", screen);
            Assert.Contains("lbCurrentLanguage: Spanish", screen);
            Assert.Equal(3, PlayerPrefs.GetInt(GameConst.OPTION_LANGUAGE));

            Play.Start(data);
            // The second start uses the saved language for text in the character layer.
            Assert.Contains("Desbloquea con 3 estrellas", Play.Do("call SelectSongScene(Clone) OnShowCharacterLayer", "wait 1", "show"));
        }

        [Fact]
        public void BackKeyOpensExitLayerThatGoesBackOrQuits()
        {
            Play.Start();
            // Over Settings the back key closes them; on the song list it opens the exit layer, then closes it.
            var screen = Play.Do("call btnSetting onClick", "key escape", "show");
            Assert.DoesNotContain("lbTitle: Settings", screen);
            Assert.DoesNotContain("lbExitQuestion", screen);
            Assert.Contains("lbExitQuestion", Play.Do("key escape", "show"));
            Assert.DoesNotContain("lbExitQuestion", Play.Do("key escape", "show"));
            // A fourth escape opens the exit layer again; its exit button asks the engine to quit.
            Play.Do("key escape", "call btnExit onClick");
            Assert.True(Engine.QuitRequested);
        }

        [Fact]
        public void PermissionNoShowsConsiderPanelAndYesGrants()
        {
            Play.Start();
            // Answering No replaces the request panel with the consider panel.
            var screen = Play.Do("call btnNo onClick", "wait 1", "show");
            Assert.Contains("lbConsider", screen);
            Assert.DoesNotContain("lbRequest", screen);

            // A fresh start shows the request again; Yes closes it and grants the storage
            // permission.
            Play.Start();
            Assert.DoesNotContain("lbRequest", Play.Do("call btnYes onClick", "wait 1", "show"));
            Assert.True(AndroidPermissionsManager.IsPermissionGranted(GameConst.STORAGE_PERMISSION));
        }

        [Fact]
        public void PermissionDeniedForeverIsNotAskedAgain()
        {
            var data = Play.NewData();
            Play.Start(data);
            // The answer is set before Yes is pressed, so the request returns it. The saved flag
            // then keeps the next start on this data from asking again.
            AndroidPermissionsManager.RequestAnswer = AndroidPermissionsManager.Answer.DenyAndDontAskAgain;
            Assert.Contains("lbConsider", Play.Do("call btnYes onClick", "wait 1", "show"));
            Assert.Equal(1, PlayerPrefs.GetInt(GameConst.PERMISSION_REQUEST));

            Play.Start(data);
            Assert.DoesNotContain("lbRequest", Play.Do("show"));
        }

        [Fact]
        public void RateUsShowsAfterSongsStartedNoHidesYesRates()
        {
            Play.Start();
            // After RateMaxLate starts, the rate-us row is the second child of its parent.
            StartSongs(GameConst.RateMaxLate);
            Assert.Equal(1, Runner.Find("RateUsItem(Clone)").transform.GetSiblingIndex());
            Play.Do("call RateUsItem(Clone) OnClickedNo");
            Assert.Null(Runner.Find("RateUsItem(Clone)"));
            // No removes the row and leaves RateLater at 0, so after the same number of starts it
            // shows again.
            Assert.Equal(0, GameConst.RateLater);

            StartSongs(GameConst.RateMaxLate);
            Assert.Contains("OpenURL: http://studio.example", Play.Log(() => Play.Do("call RateUsItem(Clone) OnClickedYes")));
            Assert.Equal(1, PlayerPrefs.GetInt("RATEUS"));
        }

        [Fact]
        public void StatisticsShowGamesPlayed()
        {
            Play.Start();
            // Eight seconds without taps ends the round, SkipContinue passes the continue offer,
            // and the main menu then counts one game played.
            Play.Do("call songItem_0 OnClicked", "wait 1", "call ResultCtrl StartGame", "wait 8",
                "call ResultCtrl SkipContinue", "wait 1", "call ResultCtrl BackToMainMenu", "wait 1");
            Assert.Contains("lbGamePlay: 1", Play.Do("call btnStatistic onClick", "wait 1", "show"));
        }

        [Fact]
        public void BuyDiamondLayerShowsHidesAndLeadsToShop()
        {
            Play.Start();
            Assert.Contains("lbGetMore", Play.Do("call HUD ShowBuyDiamondLayer", "wait 1", "show"));
            Assert.DoesNotContain("lbGetMore", Play.Do("call HUD HideBuyDiamondLayer", "wait 1", "show"));
            // Get More closes the layer and opens the shop, which shows the Remove Ads label.
            var screen = Play.Do("call HUD ShowBuyDiamondLayer", "wait 1", "call BuyDiamondLayer(Clone) OnGetMore", "wait 1", "show");
            Assert.DoesNotContain("lbGetMore", screen);
            Assert.Contains("lbRemoveAds: Remove Ads", screen);
        }
    }
}
