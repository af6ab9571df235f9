/*
 * Drives rounds to their end and checks the fail and win screens that follow: texts, pictures,
 * music, analytics and toast lines, and where each button leads. Each test starts from GameTest's
 * reset, so a change made through SdkLoader.settings holds only for that test, because reset drops
 * the cached settings and the next read reloads welvabex.json. Screens are read through object
 * paths and the captured console log. Wait and Click advance the engine's clock, so work done on
 * the server's worker thread and later frames land before the asserts.
 */
using UnityEngine;
using UnityEngine.UI;
using welvabex;
using EvriDor.Managers;
using EvriDor.UI;
using Xunit;

namespace Game.Tests
{
    /// <summary>
    /// Builds on RoundTest. A mode is picked by the name of its menu button, and EndRound takes the
    /// score, the diamond count that Story's end shows and whether the level was passed.
    /// </summary>
    public class EndScreenTests : RoundTest
    {
        // The Classic fail screen: score, best, music, ads, share, replay and close
        [Fact]
        public void FailScreenShowsScoreReplaysAndCloses()
        {
            StartRound("classicalBtn");
            // 120 is the first round's score, so the best shown below is the same 120.
            EndRound(120, 3, false);
            Open("LevelUI/FailUI");

            Assert.Equal("120", TextOf("LevelUI/FailUI/score"));
            Assert.Equal("历史最高分 120", TextOf("LevelUI/FailUI/highScoreTxt"));
            Assert.True(Shown("LevelUI/FailUI/classicEnd"));
            Assert.False(Shown("LevelUI/FailUI/infinEnd"));
            // Music and analytics are checked only as lines in the console text that the
            // constructor redirected into the log.
            Assert.Contains("[audio] BgMusic plays Sounds/GameFailNormal", Log);
            Assert.Contains("[analytics] eventNum count_level_fail", Log);
            // The ad button's title is the first native ad handed out for the level-fail slot.
            Assert.Equal("Ad 1 of native_level_fail", TextOf("LevelUI/FailUI/AdsBtn/title"));

            Click("LevelUI/FailUI/BtnLayout/shareBtn");
            Assert.Contains("[toast] 分享成功", Log);
            Click("LevelUI/FailUI/BtnLayout/replayBtn");
            Assert.False(Shown("LevelUI/FailUI"));
            // Counts occurrences by splitting: two "Round starts" lines give three parts, and 3 -
            // 1 = 2 shows that the replay started a new round.
            Assert.Equal(2, Log.Split("Round starts").Length - 1);

            // The screen is reopened after the replay so the close button is clicked on a shown
            // screen.
            Open("LevelUI/FailUI");
            Click("LevelUI/FailUI/BtnLayout/closeBtn");
            Assert.True(Shown("MainUI"));
            Assert.False(Shown("LevelUI"));
            Assert.DoesNotContain("[error]", Log);
        }

        // The texts by mode; Infinite's best from the user record, or the local best without one
        [Theory]
        [InlineData("classicalBtn", true, "历史最高分 300")]
        [InlineData("infinBtn", true, "历史最高分 500")]
        [InlineData("infinBtn", false, "历史最高分 300")]
        public void FailScreenBestScore(string modeBtn, bool userRecord, string best)
        {
            StartRound(modeBtn);
            // Two rounds, 300 then 80: the score shows the last round and the local best is 300.
            EndRound(300, 0, false);
            EndRound(80, 0, false);
            YTDD_DataManager dataMgr = YTDD_GlobalManager.Instance.dataMgr;
            UserInfo record = dataMgr.UserInfo;
            // 500 stands apart from the local 300. Infinite with the record shows 500, Infinite
            // without one falls back to 300, and Classic shows 300 in both cases.
            record.score_all = "500";
            dataMgr.UserInfo = userRecord ? record : null;
            // The screen is activated while the user record is the chosen value or null.
            Find("LevelUI/FailUI").SetActive(true);
            // back before the score's answer, which reads the user record
            dataMgr.UserInfo = record;

            Assert.Equal("80", TextOf("LevelUI/FailUI/score"));
            Assert.Equal(best, TextOf("LevelUI/FailUI/highScoreTxt"));
            Assert.Equal(modeBtn == "infinBtn", Shown("LevelUI/FailUI/infinEnd"));
            Assert.Equal(modeBtn == "classicalBtn", Shown("LevelUI/FailUI/classicEnd"));
        }

        // The best score of a later Infinite round shows the best sent to the ranking before
        [Fact]
        public void InfiniteBestScoreKeepsLastRound()
        {
            StartRound("infinBtn");
            EndRound(300, 0, false);
            Open("LevelUI/FailUI");
            // Replays from the Infinite panel's own button, then ends a lower round of 100.
            Click("LevelUI/FailUI/infinEnd/BtnLayout/replayBtn");
            EndRound(100, 0, false);
            Open("LevelUI/FailUI");

            // 300 was sent to the ranking in the first round, so it still shows over the later
            // 100.
            Assert.Equal("历史最高分 300", TextOf("LevelUI/FailUI/highScoreTxt"));
        }

        // Each share result's toast; the share button hides when sharing is off
        [Theory]
        [InlineData("success", "[toast] 分享成功")]
        [InlineData("fail", "[toast] 分享失败")]
        [InlineData("cancel", "[toast] 分享取消")]
        public void ShareResultToast(string result, string toast)
        {
            // The reset reread the settings, so this share result applies to this test only.
            SdkLoader.settings.share = result;
            StartRound("classicalBtn");
            Open("LevelUI/FailUI");
            Click("LevelUI/FailUI/BtnLayout/shareBtn");

            Assert.Contains(toast, Log);
            // The success event is logged only when the share succeeds.
            Assert.Equal(result == "success", Log.Contains("[analytics] eventNum share_suces"));

            // The screen is hidden first so that Open shows it anew with sharing turned off.
            Find("LevelUI/FailUI").SetActive(false);
            SdkLoader.settings.shareEnabled = false;
            Open("LevelUI/FailUI");
            Assert.False(Shown("LevelUI/FailUI/BtnLayout/shareBtn"));
        }

        // The Infinite result: top three of the week, the score sent, the full ranking with the own row's new score
        [Fact]
        public void InfiniteResultShowsTopThreeAndSendsScore()
        {
            StartRound("infinBtn");
            EndRound(1000, 0, false);
            Open("LevelUI/FailUI");
            // Before the score is sent, the rows are the top three of the configured players.
            Assert.Equal(new[] { "1 小明 980", "2 阿花 760", "3 Leo 540" }, Rows());

            // A quarter second lets the score reach the server before its record is read.
            Wait(0.25f);
            Assert.Equal("1000", GameRank.getSelfInfo(EvriDor.Tools.Tools.mode_id).score_all);
            // GetInt returns -1 here only when the key is missing, so 0 shows that the sex
            // preference was written.
            Assert.Equal(0, PlayerPrefs.GetInt("SET_SEX", -1));

            Click("LevelUI/FailUI/infinEnd/BtnLayout/showAllRankBtn");
            Assert.True(Shown("RankUI"));
            Assert.Equal("1", TextOf("RankUI/userRankWindow/numRank"));
            Assert.Equal("1000", TextOf("RankUI/userRankWindow/userScore"));

            // a second result replaces the rows, the player now first
            Find("LevelUI/FailUI").SetActive(false);
            Open("LevelUI/FailUI");
            // The player's row has an empty name, hence the double space in "1  1000". 1000 beats
            // 980, so every other player moves down one place.
            Assert.Equal(new[] { "1  1000", "2 小明 980", "3 阿花 760" }, Rows());
            Assert.DoesNotContain("[error]", Log);
        }

        /// <summary>
        /// Joins each iconList child's rank, name and score with spaces in child order, e.g. "2 阿花
        /// 760".
        /// </summary>
        private string[] Rows()
        {
            Transform list = Find("LevelUI/FailUI/infinEnd/iconList").transform;
            string[] rows = new string[list.childCount];
            for (int i = 0; i < rows.Length; i++)
            {
                EndIconUI row = list.GetChild(i).GetComponent<EndIconUI>();
                rows[i] = row.rank.text + " " + row.username.text + " " + row.score.text;
            }
            return rows;
        }

        // The level win picture and music; share, restart and close
        [Fact]
        public void LevelWinShowsPictureRestartsAndCloses()
        {
            StartRound("classicalBtn");
            EndRound(200, 5, true);
            Open("LevelUI/WinUI");

            Assert.True(Shown("LevelUI/WinUI/winImage"));
            // The texture name must be one of the five win pictures, UI/success_1 through
            // UI/success_5.
            Assert.Matches("^UI/success_[1-5]$", Find("LevelUI/WinUI/winImage").GetComponent<RawImage>().texture.name);
            Assert.False(Shown("LevelUI/WinUI/endUI_Story"));
            Assert.Contains("[audio] BgMusic plays Sounds/GameWinNormal", Log);

            Click("LevelUI/WinUI/BtnLayout/shareButton");
            Assert.Contains("[toast] 分享成功", Log);
            Click("LevelUI/WinUI/BtnLayout/restartBtn");
            Assert.False(Shown("LevelUI/WinUI"));
            Assert.Equal(2, Log.Split("Round starts").Length - 1);

            // the second round's end plays the music again once the first has ended
            Wait(3);
            Open("LevelUI/WinUI");
            // Two plays in the log, one for each round's end.
            Assert.Equal(2, Log.Split("plays Sounds/GameWinNormal").Length - 1);
            Click("LevelUI/WinUI/BtnLayout/closeBtn");
            Assert.False(Shown("LevelUI"));
            Assert.True(Shown("MainUI"));
            Assert.DoesNotContain("[error]", Log);
        }

        // Story's end: success or failure picture with the diamonds; failure takes a native ad
        [Theory]
        [InlineData(true, "UI/storyMode_Success")]
        [InlineData(false, "UI/storyMode_Failure")]
        public void StoryEndShowsResultAndDiamonds(bool pass, string picture)
        {
            StartRound("storyBtn");
            // Twelve diamonds, which the story panel shows as x12.
            EndRound(0, 12, pass);
            Open("LevelUI/WinUI");

            Assert.True(Shown("LevelUI/WinUI/endUI_Story"));
            Assert.False(Shown("LevelUI/WinUI/winImage"));
            Assert.Equal(picture, Find("LevelUI/WinUI/endUI_Story/statusImage").GetComponent<RawImage>().texture.name);
            Assert.Equal("x12", TextOf("LevelUI/WinUI/endUI_Story/diamondNum"));
            // The ad button shows only when the story level failed.
            Assert.Equal(!pass, Shown("LevelUI/WinUI/AdsBtn"));

            // a later win shows no ad button
            Click("LevelUI/WinUI/BtnLayout/restartBtn");
            EndRound(0, 5, true);
            Open("LevelUI/WinUI");
            Assert.False(Shown("LevelUI/WinUI/AdsBtn"));
        }

        // Accepting the rating prompt opens the comment page; back, the Minions skin and its notice
        [Fact]
        public void RatingAcceptGivesMinions()
        {
            StartRound("classicalBtn");
            EndRound(200, 0, true);
            Open("LevelUI/WinUI");
            // The rating prompt is opened by hand, then accepted.
            Open("LevelUI/WinUI/commentTip");
            Click("LevelUI/WinUI/commentTip/acceptButton");
            // The wait lets the comment page open and the skin be granted before the checks.
            Wait(0.25f);

            Assert.Contains("[market] open comment page of com.evridor.ballrun", Log);
            Assert.False(Shown("LevelUI/WinUI/commentTip"));
            Assert.Equal(1, PlayerPrefs.GetInt("SkinUnlockShow_Minions"));
            Assert.True(Shown("LevelUI/SkinUnlock"));
            Assert.Equal("UI/choose_skin_Minions", Find("LevelUI/SkinUnlock/icon").GetComponent<Image>().sprite.name);
            // Accepting logs no "[ad] awaken" line.
            Assert.DoesNotContain("[ad] awaken", Log);
            Assert.True(Find("LevelUI/WinUI").GetComponent<WinUI>().IsCommentTipClosed);

            // A mouse press followed by a short wait closes the unlock notice.
            Input.PressMouseButton(0);
            Wait(0.05f);
            Assert.False(Shown("LevelUI/SkinUnlock"));
        }

        // Denying the rating prompt closes it and gives nothing
        [Fact]
        public void RatingDenyGivesNothing()
        {
            StartRound("classicalBtn");
            EndRound(200, 0, true);
            Open("LevelUI/WinUI");
            Open("LevelUI/WinUI/commentTip");
            Click("LevelUI/WinUI/commentTip/denyButton");
            Wait(0.25f);

            Assert.False(Shown("LevelUI/WinUI/commentTip"));
            Assert.DoesNotContain("[market]", Log);
            // 0 is also GetInt's default, so the Minions key is either unset or 0.
            Assert.Equal(0, PlayerPrefs.GetInt("SkinUnlockShow_Minions"));
        }
    }
}
