/*
 * Plays song 0 in the game scene in simulated time, taps road points at computed moments and
 * checks the rendered screen text and the saved data. Begin opens the song from the list and waits
 * for loading. Go then stores the current time in the static start and starts the round. Tap turns
 * a point's timeAppear and the road's pitchRate into a moment measured from start. PauseAndResume
 * moves start forward by each paused span, so Tap calls made after a pause still land on the beat.
 * Go overwrites start, so every test must call Go, directly or through Begin, before its first
 * Tap.
 */
using System;
using System.Collections.Generic;
using System.Globalization;
using Host;
using UnityEngine;
using Xunit;

namespace Game.Tests
{
    /// <summary>
    /// Issue 7: a song started from the list is played in the host's GamePlay scene, in simulated time.
    /// </summary>
    public class GamePlayTests
    {
        /// <summary>
        /// Time.time at the last Go, moved later by every PauseAndResume; every Tap measures its
        /// beat from this value.
        /// </summary>
        static float start;

        /// <summary>
        /// Read afresh on every access, so it always reflects the song that is loaded at that
        /// moment.
        /// </summary>
        static List<RoadPointData> Points => RoadManager.Instance.RoadPoint.pointDatas;

        /// <summary>
        /// Maps a song index to the stars saved for it; a missing key means no entry has been saved
        /// for that song.
        /// </summary>
        static Dictionary<int, int> Saved => PlayerDataService.Instance.GetPlayerData().gameData.songDic;

        /// <summary>Song 0 from the list, past loading, then tap to start.</summary>
        static void Begin(bool auto = false)
        {
            // isAuto is set after Play.Start has built the singletons but before the song is
            // opened; the three seconds of waiting let loading finish before Go.
            Play.Start();
            MainGameManager.Instance.isAuto = auto;
            Play.Do("call songItem_0 OnClicked", "wait 3");
            Go();
        }

        static void Go()
        {
            // Read just before StartGame, so beats count from the moment the round starts.
            start = Time.time;
            Play.Do("call ResultCtrl StartGame");
        }

        /// <summary>Taps point i, late seconds after its beat; returns the screen.</summary>
        static string Tap(int i, float late = 0f)
        {
            // The 0.1 s offset is scaled by pitchRate, but late is not, so late is always in real
            // seconds. Example: timeAppear 2.0, pitchRate 2, late 0.075 gives start + 1.05 +
            // 0.075. Math.Max runs zero time when that moment has already passed.
            float at = start + (Points[i].timeAppear + 0.1f) / RoadManager.Instance.pitchRate + late;
            Engine.Run(Math.Max(0f, at - Time.time));
            return Play.Do("tap", "show");
        }

        /// <summary>
        /// Index of the first MILESTONE point with that star count, or -1 if there is none.
        /// </summary>
        static int Milestone(int star) => Points.FindIndex(p => p.type == PointType.MILESTONE && p.star == star);

        /// <summary>
        /// The invariant culture keeps 0.1 as "0.1" under locales that use a decimal comma.
        /// </summary>
        static string Wait(float seconds) => Play.Do("wait " + seconds.ToString(CultureInfo.InvariantCulture), "show");

        [Fact]
        public void PlayRatesTapsScoresAndLightsStars()
        {
            // Before any tap, the road is already built from the notes, clones included.
            Begin();
            // Road from the notes: points, lines and decorations.
            Assert.NotNull(Runner.Find("Point(Clone)#5"));
            Assert.NotNull(Runner.Find("Line(Clone)#2"));
            Assert.Contains(Points, p => p.decoration != null);
            Assert.Contains("effect_scoreText(Clone): PERFECT!", Tap(1));
            var screen = Tap(2);
            Assert.Contains("PERFECT! x2", screen);
            // Two Perfects score 10, i.e. 5 per hit.
            Assert.Contains("Score: 10", screen);
            // 0.075 s late rates Good and 0.15 s late rates Bad; these offsets sit on either side
            // of the rating bounds.
            Assert.Contains("GOOD!", Tap(3, 0.075f));
            Assert.Contains("BAD!", Tap(4, 0.15f));
            // Taps continue on the beat through the star-2 milestone. The expected score of 5 per
            // tap, for taps 1 to Milestone(2), also counts the Good and Bad taps.
            for (int i = 5; i <= Milestone(2); i++)
                screen = Tap(i);
            Assert.Contains("Score: " + 5 * Milestone(2), screen);
            Assert.Contains("effect_percent(Clone): 50%", screen);
            Assert.Equal(2, PlayerInput.Instance.data.star);
            // At two stars, milestone sprite 1 is lit and milestone sprite 2 is not.
            Assert.Equal(RoadManager.Instance.starActiveSprite, RoadManager.Instance.milestones[1].sprite);
            Assert.NotEqual(RoadManager.Instance.starActiveSprite, RoadManager.Instance.milestones[2].sprite);
            // A tap far off the beat is Missing: no score, the combo breaks.
            Assert.Contains("Score: " + 5 * Milestone(2), Tap(Milestone(2) + 1, -0.25f));
            // The Missing tap resets the current combo to zero.
            Assert.Equal(0, EffectController.instance.curCombo);
        }

        [Fact]
        public void DyingShowsResultOrContinueSavesStarsAndUnlocksNext()
        {
            Begin();
            // With no taps the player dies within three seconds, so the result shows 0% and song 0
            // is saved with 0 stars.
            var screen = Wait(3);
            Assert.Contains("CompletePercent: Completed: 0%", screen);
            Assert.Contains("MaxCombo: Max Combo: X0", screen);
            Assert.Equal(0, Saved[0]);
            // The one-second wait lets the reset finish before Go takes a new start.
            Play.Do("call ResultCtrl ResetGame", "wait 1");
            Go();
            for (int i = 1; i <= Milestone(2); i++)
                Tap(i);
            // Dying after reaching a milestone first offers a Countdown to continue. Only after it
            // runs out (four more seconds) does the result appear with two stars.
            screen = Wait(2);
            Assert.Contains("Countdown:", screen);
            Assert.DoesNotContain("CompletePercent", screen);
            screen = Wait(4);
            Assert.Contains("PerfectPercent: Perfect:", screen);
            Assert.Contains("Star2", screen);
            Assert.DoesNotContain("Star3", screen);
            Assert.Equal(2, Saved[0]);
            // Two stars on song 0 add an entry for song 1, which unlocks it.
            Assert.True(Saved.ContainsKey(1));
        }

        [Fact]
        public void ComboEffectIsNotCutByItsEarlierTweens()
        {
            Play.Start();
            // Fading out and then, 0.1 s later, fading back in must leave the combo text fully
            // opaque. The earlier fade-out tween must not finish on top of the fade-in.
            Play.Do("example", "call MultiScore setFade false", "wait 0.1", "call MultiScore setFade true", "wait 0.3");
            var combo = Runner.Find("MultiScore").GetComponent<effect_MultiScore>();
            Assert.Equal(1f, combo.textCompoment.color.a);
            // A second pop 0.15 s into the first runs on when the first would have ended.
            Play.Do("call MultiScore AddCombo", "wait 0.15", "call MultiScore AddCombo", "wait 0.08");
            // 0.08 s after the second pop the scale is still above 1.2, so the first pop's ending
            // did not reset it.
            Assert.True(combo.transform.localScale.x > 1.2f);
        }

        [Fact]
        public void AutoPlayFinishesThenEndlessRunsFasterAndDyingGivesThreeStars()
        {
            Begin(auto: true);
            // Waiting one second past the last point's beat assumes the first round runs at
            // pitchRate 1.
            var screen = Wait(Points[Points.Count - 1].timeAppear + 1f);
            Assert.Contains("CrownText: CROWN", screen);
            Assert.Equal(3, Saved[0]);
            // Seven seconds after the crown, an endless round waits for TapToStart at a faster
            // pitch. Run speed is scaled with it (4 × pitchRate, to 3 decimals), and the player is
            // back at point 0.
            screen = Wait(7);
            Assert.Contains("TapToStart", screen);
            Assert.True(RoadManager.Instance.pitchRate > 1f);
            Assert.Equal(4f * RoadManager.Instance.pitchRate, PlayerInput.Instance.Controller.runSpeed, 3);
            Assert.Equal(0, PlayerInput.Instance.reachedPointIndex);
            // Auto play is switched off, so the untapped endless round ends in death within the
            // next eight seconds.
            GameConst.IS_AUTO_PLAY = false;
            Go();
            screen = Wait(8);
            Assert.Contains("Star3", screen);
            Assert.Contains("CompletePercent", screen);
            // The endless round counts its own Perfects: none
            Assert.Contains("PerfectPercent: Perfect: 0%", screen);
        }

        [Fact]
        public void RestartCountsPerfectAndComboOfTheNewAttemptOnly()
        {
            Begin();
            // The first attempt taps six points and then dies during "wait 3" before the reset.
            for (int i = 1; i <= 6; i++)
                Tap(i);
            Play.Do("wait 3", "call ResultCtrl ResetGame", "wait 1");
            Go();
            for (int i = 1; i <= 4; i++)
                Tap(i);
            var screen = Wait(3);
            Assert.Contains("MaxCombo: Max Combo: X4", screen);
            // Only the second attempt's four Perfects count, over Count − 2 points. With 52 points
            // that is 4/50 × 100 = 8%.
            Assert.Contains("PerfectPercent: Perfect: " + Math.Round(4f / (Points.Count - 2) * 100f) + "%", screen);
        }

        /// <summary>Pauses after some seconds and resumes a second later; the beats move by the paused span.</summary>
        static void PauseAndResume(float after)
        {
            // The time read at pause plus one second paused plus 0.5 s of wait is added to start.
            // StartGame then resumes the round from the TapToStart state.
            Wait(after);
            float at = Time.time;
            Play.Do("call ResultCtrl PauseGame", "wait 1", "call ResultCtrl ResumeGame", "wait 0.5");
            start += Time.time - at;
            Play.Do("call ResultCtrl StartGame");
        }

        [Fact]
        public void PauseHoldsTheAssistGlideAndAJumpInProgress()
        {
            Begin();
            // A Good tap at point 1 starts the assist glide; the first pause lands 0.1 s into it.
            Assert.Contains("GOOD!", Tap(1, 0.075f));
            PauseAndResume(0.1f);
            Assert.Contains("PERFECT!", Tap(2));
            Tap(3);
            // This pause lands 0.25 s after point 3 is tapped, while that jump is still in
            // progress.
            PauseAndResume(0.25f);
            // x3 counts the Perfects at points 2, 3 and 4; the Good at point 1 is not part of the
            // streak.
            Assert.Contains("PERFECT! x3", Tap(4));
        }

        [Fact]
        public void PauseResumeRestartHomeAndTutorial()
        {
            Begin();
            Assert.NotNull(Runner.Find("effect_tutorial(Clone)"));
            Tap(1);
            Assert.Contains("PauseTitle", Play.Do("call ResultCtrl PauseGame", "show"));
            // Position taken while paused. It must stay the same through ResumeGame, which only
            // returns to TapToStart, and change only after StartGame.
            var at = PlayerInput.Instance.transform.position;
            Assert.Contains("TapToStart", Play.Do("wait 1", "call ResultCtrl ResumeGame", "show"));
            Assert.Equal(at, PlayerInput.Instance.transform.position);
            Assert.Contains("Score: 5", Play.Do("call ResultCtrl StartGame", "wait 0.2", "show"));
            Assert.NotEqual(at, PlayerInput.Instance.transform.position);
            // Reset clears the score and the reached point and waits again for TapToStart.
            var screen = Play.Do("call ResultCtrl ResetGame", "wait 1", "show");
            Assert.Contains("Score: 0", screen);
            Assert.Contains("TapToStart", screen);
            Assert.Equal(0, PlayerInput.Instance.reachedPointIndex);
            screen = Play.Do("call ResultCtrl BackToMainMenu", "wait 2", "show");
            Assert.Contains("lbSongName: First Steps", screen);
            Assert.Contains("lbLife:", screen);
            // The Home button on the loading screen, pressed mid-load, also returns to the song
            // list.
            screen = Play.Do("call songItem_0 OnClicked", "wait 0.5", "call LoadingCtrl OnClickHome", "wait 2", "show");
            Assert.Contains("lbSongName: First Steps", screen);
        }

        [Fact]
        public void BackKeyPausesAndResumeButtonResumes()
        {
            Begin();
            Assert.Contains("PauseTitle", Play.Do("key escape", "show"));
            // Resume through the button leaves the pause layer and waits for TapToStart.
            var screen = Play.Do("call btnResume onClick", "show");
            Assert.Contains("TapToStart", screen);
            Assert.DoesNotContain("PauseTitle", screen);
        }

        [Fact]
        public void NinePerfectTapsInOneFrameEachShowTheirEffect()
        {
            Begin();
            Tap(1);
            // Eight more presses raised in the same frame as the tap each count as their own
            // Perfect, which brings the combo to x9.
            for (int i = 0; i < 8; i++)
                TouchScript.Gestures.PressGesture.RaisePressed();
            Assert.Contains("PERFECT! x9", Wait(0.1f));
        }

        /// <summary>Song 0 tapped on the beat up to its last point, which is tapped late seconds after its beat.</summary>
        static string TapToLastPoint(float late)
        {
            Begin();
            // Points 1 up to the second-to-last are tapped on the beat; only the last point gets
            // the offset.
            for (int i = 1; i < Points.Count - 1; i++)
                Tap(i);
            return Tap(Points.Count - 1, late);
        }

        [Fact]
        public void DoubleTapOnTheLastPointFinishesTheSong()
        {
            // 0.08 s early on the last point still rates Perfect. The extra tap after it, with no
            // point left, must not stop the song from finishing.
            Assert.Contains("PERFECT!", TapToLastPoint(-0.08f));
            Play.Do("tap");
            Assert.Contains("CrownText: CROWN", Wait(2));
        }

        [Fact]
        public void EarlyTapOnTheLastPointOfAnEasySongFinishesIt()
        {
            // A Bad tap in an easy song starts the assist glide, which has no next point here.
            Assert.Contains("BAD!", TapToLastPoint(-0.2f));
            // Even with the glide, the song still reaches the crown within two seconds.
            Assert.Contains("CrownText: CROWN", Wait(2));
        }

        [Fact]
        public void BridgeGetsAHeadCapWhereItJoinsTheRoad()
        {
            Play.Start();
            MainGameManager.Instance.isAuto = true;
            // Song 1 auto-plays for twelve seconds so that its bridges are built.
            Play.Do("call songItem_1 OnClicked", "wait 3", "call ResultCtrl StartGame", "wait 12");
            var holder = RoadManager.Instance.lineObjHolder;
            var bridges = new List<LineObj>();
            for (int i = 0; i < holder.childCount; i++)
                if (holder.GetChild(i).gameObject.activeSelf && holder.GetChild(i).GetComponent<LineObj>().lineType == LineType.BRIDGE)
                    bridges.Add(holder.GetChild(i).GetComponent<LineObj>());
            Assert.NotEmpty(bridges);
            Assert.All(bridges, b => Assert.Equal(b.info.fullHeadSprite, b.headSprite.sprite));
        }

    }
}
