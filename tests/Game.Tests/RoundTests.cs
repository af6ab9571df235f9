/*
 * Drives rounds through the menu and checks what each step shows, where the scene objects are
 * addressed by hierarchy path. Each test first sets SdkLoader.settings (ads "on", "off" or "skip",
 * exitDialog) and any stored goods, then calls StartGame, clicks and waits. It then asserts on
 * what is shown, on texts, on the controller's state and on bracketed log lines. RoundTest adds
 * the shared steps: StartRound enters a mode, EndRound writes a result into YTDD_GlobalManager the
 * way a round would, Open activates a panel, and State reads the current game state.
 */
using UnityEngine;
using UnityEngine.UI;
using welvabex;
using EvriDor.Managers;
using Xunit;

namespace Game.Tests
{
    /* A round as the player starts it from the menu; its result set as the round would */
    public abstract class RoundTest : GameTest
    {
        /// <summary>
        /// Passes the sprint-video prompt with startDirectlyBtn, so the prompt must appear after
        /// the mode button. ModeStartsRound shows that it does with ads "on" and not with ads
        /// "off".
        /// </summary>
        protected void StartRound(string modeBtn)
        {
            StartGame();
            Click("MainUI/SwitchUI/" + modeBtn);
            Click("MainUI/VideoStartUI/startDirectlyBtn");
        }

        // As the host's round command: the mode's score, the diamonds collected, pass or fail
        protected void EndRound(int score, int diamonds, bool pass)
        {
            // EndRound writes straight into the shared manager, so the values stay in place until
            // the next step reads them, as restartBtn does in PauseResumesRestartsAndReturns.
            YTDD_GlobalManager glbMgr = YTDD_GlobalManager.Instance;
            // Infinite mode keeps its score in PlayerIniScore and every other mode in PlayerScore.
            // For example, EndRound(40, 0, false) in the classical mode sets PlayerScore to 40,
            // and the restart then logs "failLevel level_1 40".
            if (glbMgr.gameCtrl.CurrentGameMode == YTDD_GameController.GameMode.Infinite)
            {
                glbMgr.PlayerIniScore = score;
            }
            else
            {
                glbMgr.PlayerScore = score;
            }
            glbMgr.playerScript.CurrentCollectedDiamond = diamonds;
            glbMgr.playerScript.IsLevelPass = pass;
        }

        /// <summary>
        /// Activates the object at the path and then advances 0.1 s before the caller asserts on
        /// it.
        /// </summary>
        protected void Open(string path)
        {
            Find(path).SetActive(true);
            Wait(0.1f);
        }

        /// <summary>
        /// Read fresh from gameCtrl on each access, so an assertion sees the state at that moment.
        /// </summary>
        protected YTDD_GameController.GameState State
        {
            get { return YTDD_GlobalManager.Instance.gameCtrl.CurGameState; }
        }
    }

    /// <summary>
    /// Tests for how rounds start, pause, revive and play their cut scenes, built on the RoundTest
    /// steps.
    /// </summary>
    public class RoundTests : RoundTest
    {
        // Each mode starts from the menu, directly, through the sprint video or at once without ads
        [Theory]
        [InlineData("classicalBtn", "on", "startDirectlyBtn", "Round starts: Level\n")]
        [InlineData("infinBtn", "on", "sureBtn", "Round starts: Infinite, sprint on start")]
        [InlineData("storyBtn", "off", null, "Round starts: Story\n")]
        public void ModeStartsRound(string modeBtn, string ads, string choice, string expected)
        {
            // The ads setting is applied before StartGame; it decides whether the video prompt
            // appears after the mode button.
            SdkLoader.settings.ads = ads;
            StartGame();
            Click("MainUI/SwitchUI/" + modeBtn);
            // The prompt shows exactly when a choice is given: for the classical and infinite
            // modes with ads on, and not for Story with ads off.
            Assert.Equal(choice != null, Shown("MainUI/VideoStartUI"));
            if (choice != null)
            {
                // startDirectlyBtn starts without a video; sureBtn plays the sprint video, which
                // the infinite row expects as "sprint on start".
                Click("MainUI/VideoStartUI/" + choice);
            }

            // "\r" is stripped so the "\n" in the expected text matches on any line ending. The
            // newline also stops "Level" from matching a line that goes on, such as one ending in
            // ", sprint on start".
            Assert.Contains(expected, Log.Replace("\r", ""));
            Assert.False(Shown("MainUI"));
            Assert.True(Shown("LevelUI/TopBar/pauseBtn"));
            // Only the Story mode opens on its cut scene.
            Assert.Equal(modeBtn == "storyBtn", Shown("LevelUI/CutScene/opening_1"));
            Assert.DoesNotContain("[error]", Log);

            // the hidden menu's buttons stop pulsing
            Vector3 round = Find("MainUI/roundBtn").transform.localScale;
            // Two scales taken one second apart must be equal; a button that is still pulsing
            // would change its scale in between.
            Vector3 sure = Find("MainUI/VideoStartUI/sureBtn").transform.localScale;
            Wait(1);
            Assert.Equal(round, Find("MainUI/roundBtn").transform.localScale);
            Assert.Equal(sure, Find("MainUI/VideoStartUI/sureBtn").transform.localScale);
        }

        // A video closed early starts nothing
        [Fact]
        public void SkippedSprintVideoStartsNoRound()
        {
            // With "skip" the sprint video is closed before its end.
            SdkLoader.settings.ads = "skip";
            StartGame();
            Click("MainUI/SwitchUI/classicalBtn");
            Click("MainUI/VideoStartUI/sureBtn");

            // Neither a round start nor a hidden prompt is accepted: the player stays on the video
            // prompt.
            Assert.DoesNotContain("Round starts", Log);
            Assert.True(Shown("MainUI/VideoStartUI"));
        }

        // The back key on the menu opens the exit dialog, or quits at once without one
        [Theory]
        [InlineData(true, "[exit] dialog shown")]
        [InlineData(false, null)]
        public void BackKeyExits(bool exitDialog, string dialog)
        {
            // The setting picks between the two rows: with exitDialog true the dialog is logged,
            // with false no "[exit]" line appears.
            SdkLoader.settings.exitDialog = exitDialog;
            StartGame();
            Input.PressKey(KeyCode.Escape);
            // Gives the Escape press a short time to be handled before the log is read.
            Wait(0.05f);

            if (dialog != null)
            {
                Assert.Contains(dialog, Log);
            }
            else
            {
                Assert.DoesNotContain("[exit]", Log);
            }
            // Both rows end with the app quitting; only the dialog in between differs.
            Assert.Contains("[app] Quit", Log);
        }

        // Pause shows its ads; resume, restart and back to the menu
        [Fact]
        public void PauseResumesRestartsAndReturns()
        {
            StartRound("classicalBtn");
            Click("LevelUI/TopBar/pauseBtn");
            Assert.True(Shown("LevelUI/PauseUI"));
            Assert.False(Shown("LevelUI/TopBar/pauseBtn"));
            Assert.Contains("[ad] pause shown", Log);
            Assert.Contains("[analytics] eventNum count_pause", Log);
            // The pause panel's ad button carries the title of the first native pause ad.
            Assert.Equal("Ad 1 of native_pause", TextOf("LevelUI/PauseUI/AdsBtn/title"));

            Click("LevelUI/PauseUI/Btns/resumeBtn");
            Assert.False(Shown("LevelUI/PauseUI"));
            Assert.True(Shown("LevelUI/TopBar/pauseBtn"));
            Assert.Equal(YTDD_GameController.GameState.Play, State);

            // A failed result with score 40 is set before the restart, so the restart can report
            // the failed level together with that score.
            EndRound(40, 0, false);
            Click("LevelUI/TopBar/pauseBtn");
            Click("LevelUI/PauseUI/Btns/restartBtn");
            Assert.Contains("[analytics] failLevel level_1 40", Log);
            // Splitting on "Round starts" gives one more piece than there are matches, so 2 means
            // the first start plus the restart.
            Assert.Equal(2, Log.Split("Round starts").Length - 1);

            Click("LevelUI/TopBar/pauseBtn");
            Click("LevelUI/PauseUI/Btns/backMainBtn");
            Assert.True(Shown("MainUI"));
            Assert.False(Shown("LevelUI"));
            // Going back to the menu leaves the controller in Normal, not Play.
            Assert.Equal(YTDD_GameController.GameState.Normal, State);
            Assert.DoesNotContain("[error]", Log);
        }

        // Each mode's pause ad, and no native ad with ads off
        [Theory]
        [InlineData("infinBtn", "on", "[ad] long_pause shown", "count_long_pause")]
        [InlineData("storyBtn", "on", "[ad] pause shown", "count_story_pause")]
        [InlineData("classicalBtn", "off", "[ad] pause no ad ready", "count_pause")]
        public void PauseAdByMode(string modeBtn, string ads, string ad, string count)
        {
            SdkLoader.settings.ads = ads;
            StartGame();
            Click("MainUI/SwitchUI/" + modeBtn);
            // With ads off no video prompt is shown, so the round has already started after the
            // mode button.
            if (ads == "on")
            {
                Click("MainUI/VideoStartUI/startDirectlyBtn");
            }
            Click("LevelUI/TopBar/pauseBtn");

            Assert.Contains(ad, Log);
            // The analytics count, the ad button and imgLineMask follow the ads setting: the first
            // two show only with ads on, and the mask only with ads off.
            Assert.Equal(ads == "on", Log.Contains("[analytics] eventNum " + count));
            Assert.Equal(ads == "on", Shown("LevelUI/PauseUI/AdsBtn"));
            Assert.Equal(ads == "off", Shown("LevelUI/PauseUI/imgLineMask"));
        }

        // The revive offer counts down from 10, hides the header and closes at 0
        [Fact]
        public void ReviveCountsDownAndCloses()
        {
            StartRound("classicalBtn");
            // The offer opens at "10" and hides the header.
            Open("LevelUI/RevivePanel");
            Assert.Equal("10", TextOf("LevelUI/RevivePanel/txtJiShi"));
            Assert.False(Shown("LevelUI/TopBar/Header"));

            // After 3 s the counter reads 10 - 3 = 7 and the panel is still open.
            Wait(3f);
            Assert.Equal("7", TextOf("LevelUI/RevivePanel/txtJiShi"));
            Assert.True(Shown("LevelUI/RevivePanel"));

            // After 3 + 7.5 = 10.5 s in all, past the 10 s countdown, the panel has closed at "0".
            Wait(7.5f);
            Assert.False(Shown("LevelUI/RevivePanel"));
            Assert.Equal("0", TextOf("LevelUI/RevivePanel/txtJiShi"));
        }

        // The revive buttons by diamonds (50) and video readiness; neither without both
        [Theory]
        [InlineData(50, "on", true, true)]
        [InlineData(50, "off", true, false)]
        [InlineData(49, "on", false, true)]
        [InlineData(0, "off", false, false)]
        public void ReviveButtonsByDiamondsAndVideo(int diamonds, string ads, bool confirm, bool video)
        {
            SdkLoader.settings.ads = ads;
            // Seeds the stored goods with `diamonds` through GameRank before StartGame.
            GameRank.addSelfGoods(EvriDor.Tools.Tools.mode_id, 1001, diamonds, 0);
            StartGame();
            Click("MainUI/SwitchUI/classicalBtn");
            if (ads == "on")
            {
                Click("MainUI/VideoStartUI/startDirectlyBtn");
            }
            Open("LevelUI/RevivePanel");

            // The confirm button needs at least 50 diamonds (49 hides it), and the video button
            // needs ads on; with 0 diamonds and ads off, neither shows.
            Assert.Equal(confirm, Shown("LevelUI/RevivePanel/ConfirmButton"));
            Assert.Equal(video, Shown("LevelUI/RevivePanel/videoResButton"));
        }

        // 50 diamonds or a whole video revive and the round goes on; a video closed early leaves the countdown
        [Theory]
        [InlineData("ConfirmButton", "off", 0, true)]
        [InlineData("videoResButton", "on", 50, true)]
        [InlineData("videoResButton", "skip", 50, false)]
        public void ReviveByDiamondsOrVideo(string button, string ads, int diamondsLeft, bool revived)
        {
            SdkLoader.settings.ads = ads;
            // Every row starts with exactly 50 diamonds, enough for one paid revive.
            GameRank.addSelfGoods(EvriDor.Tools.Tools.mode_id, 1001, 50, 0);
            StartRound("classicalBtn");
            Open("LevelUI/RevivePanel");
            Click("LevelUI/RevivePanel/" + button);

            // ConfirmButton spends the 50 and leaves 0; a video revive, whole or skipped, leaves
            // all 50.
            Assert.Equal(diamondsLeft, Diamonds);
            Assert.Equal(button == "videoResButton", Log.Contains("[ad] level_fail_vedio shown"));
            Assert.Equal(!revived, Shown("LevelUI/RevivePanel"));
            Assert.Equal(revived, Log.Contains("Round revived"));
            // The state is Play in every row, so a skipped video does not end the round either.
            Assert.Equal(YTDD_GameController.GameState.Play, State);
            Wait(1);
            // A revive resets the counter to "10"; after a skipped video it kept running and reads
            // "9" one second later.
            Assert.Equal(revived ? "10" : "9", TextOf("LevelUI/RevivePanel/txtJiShi"));

            // the next offer shows the confirm only with 50 diamonds left
            Open("LevelUI/RevivePanel");
            // The next offer shows the confirm button for the video rows (50 left) and hides it
            // for the paid row (0 left).
            Assert.Equal(diamondsLeft >= 50, Shown("LevelUI/RevivePanel/ConfirmButton"));
        }

        // The Story opening shows three images over time, then play goes on
        [Fact]
        public void OpeningShowsImagesThenPlays()
        {
            // The Story opening holds the controller in CutScene and shows skipText.
            StartRound("storyBtn");
            Assert.Equal(YTDD_GameController.GameState.CutScene, State);
            Assert.True(Shown("LevelUI/CutScene/skipText"));
            Assert.False(Shown("LevelUI/CutScene/opening_2"));

            // opening_2 appears at 2 s and opening_3 at 4 s.
            Wait(2f);
            Assert.True(Shown("LevelUI/CutScene/opening_2"));
            Assert.False(Shown("LevelUI/CutScene/opening_3"));
            Wait(2f);
            Assert.True(Shown("LevelUI/CutScene/opening_3"));

            // By 7.5 s in all the opening is over, play has resumed and the background has faded
            // to Color.clear.
            Wait(3.5f);
            Assert.False(Shown("LevelUI/CutScene/opening_1"));
            Assert.False(Shown("LevelUI/CutScene/skipText"));
            Assert.Equal(YTDD_GameController.GameState.Play, State);
            Assert.Equal(Color.clear, Find("LevelUI/CutScene/background").GetComponent<RawImage>().color);
            Assert.DoesNotContain("[error]", Log);
        }

        // The combine scene shows for two seconds, then play goes on
        [Fact]
        public void CombineShowsThenPlays()
        {
            StartRound("infinBtn");
            // The combine scene is started by calling the controller component directly, in the
            // middle of an infinite round.
            Find("LevelUI/CutScene").GetComponent<EvriDor.UI.YTDD_CutSceneController>().PlayCombineCutScene();
            Wait(0.1f);
            Assert.True(Shown("LevelUI/CutScene/combine"));
            Assert.Equal(YTDD_GameController.GameState.CutScene, State);

            // Two seconds later the scene is hidden and play has resumed.
            Wait(2f);
            Assert.False(Shown("LevelUI/CutScene/combine"));
            Assert.Equal(YTDD_GameController.GameState.Play, State);
        }

        // A tap skips the opening at once and it does not come back, also during the transition
        [Theory]
        [InlineData(2f)]
        [InlineData(7f)]
        public void TapSkipsCutScene(float tapAfter)
        {
            StartRound("storyBtn");
            // A tap at 2 s falls while the images are showing; a tap at 7 s falls in the
            // transition after them.
            Wait(tapAfter);
            Input.PressMouseButton(0);
            Wait(0.05f);

            Assert.False(Shown("LevelUI/CutScene/opening_1"));
            Assert.False(Shown("LevelUI/CutScene/opening_2"));
            Assert.False(Shown("LevelUI/CutScene/skipText"));
            Assert.Equal(YTDD_GameController.GameState.Play, State);
            // The 3 s wait shows that the skipped scene does not come back later, for example as
            // opening_3.
            Wait(3f);
            Assert.False(Shown("LevelUI/CutScene/opening_3"));
            Transform particles = Find("ParticleCamera").transform;
            for (int i = 0; i < particles.childCount; i++)
            {
                // Every ParticleCamera child must be inactive; the child's name is passed as the
                // message so a failure says which one.
                Assert.False(particles.GetChild(i).gameObject.activeSelf, particles.GetChild(i).name);
            }
        }
    }
}
