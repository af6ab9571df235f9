/*
 * Checks the skins window: how its slots show obtained, locked and coming-soon skins, and how
 * skins get unlocked and chosen. Item builds the path to a slot under the dragBg list. State is
 * seeded and read through PlayerPrefs keys such as CurrentSkinIndex, HighestLevel,
 * SkinUnlockShow_* and VideoSkinDeadline_*. One test instead sends an infinite score through the
 * fail screen. Expiry is forced with LocalDataMgr.SetVideoSkinDeadline, and the window or the menu
 * is then toggled so the fallback is applied.
 */
using UnityEngine;
using welvabex;
using EvriDor.Managers;
using Xunit;

namespace Game.Tests
{
    /// <summary>
    /// Tests of the skin slots, their unlock conditions and the fallback when a limited-time skin
    /// expires.
    /// </summary>
    public class SkinTests : GameTest
    {
        /// <summary>
        /// Slots are addressed by index, as item0, item1 and so on.
        /// </summary>
        private static string Item(int index)
        {
            return "MainUI/SkinUI/viewPort/dragBg/item" + index;
        }

        // Obtained, locked and coming-soon slots, the tips, a skin unlocked for a day through a video, choosing a skin
        [Fact]
        public void SlotsTipsVideoUnlockAndChoice()
        {
            StartGame();
            Click("MainUI/skinBtn");
            // On a fresh start 6 of the 12 slots count as obtained.
            Assert.Equal("6/12", TextOf("MainUI/SkinUI/skinNum"));
            Assert.True(Shown(Item(0) + "/itemTick"));
            Assert.False(Shown(Item(0) + "/itemLock"));
            Assert.True(Shown(Item(1) + "/itemLock"));
            // Slot 6 is a coming-soon slot: it shows itemCome and no ball.
            Assert.True(Shown(Item(6) + "/itemCome"));
            Assert.False(Shown(Item(6) + "/itemBall"));

            Click(Item(1));
            // The tips show slot 1's lock condition and no hasGet mark.
            Assert.Equal("通过第5关解锁", TextOf("MainUI/SkinTipsUI/descText"));
            Assert.False(Shown("MainUI/SkinTipsUI/hasGet"));
            Click("MainUI/SkinTipsUI/limitSkinBtn");
            Assert.Contains("[ad] skin_unlock shown, watched to the end", Log);
            Assert.False(Shown("MainUI/SkinTipsUI"));
            // A whole skin_unlock video makes slot 1 the current skin and stores a deadline under
            // the Football key.
            Assert.Equal(1, PlayerPrefs.GetInt("CurrentSkinIndex"));
            Assert.NotEqual("", PlayerPrefs.GetString("VideoSkinDeadline_Football"));
            Assert.False(Shown(Item(1) + "/itemLock"));
            Assert.True(Shown(Item(1) + "/itemTick"));

            // Picking the owned slot 0 shows hasGet and hides the video unlock button.
            Click(Item(0));
            Assert.Equal(0, PlayerPrefs.GetInt("CurrentSkinIndex"));
            Assert.True(Shown(Item(0) + "/itemTick"));
            Assert.True(Shown("MainUI/SkinTipsUI/hasGet"));
            Assert.False(Shown("MainUI/SkinTipsUI/limitSkinBtn"));
            Assert.DoesNotContain("[error]", Log);
        }

        // Level conditions by the highest level passed; Minions also by its flag below level 30
        [Theory]
        [InlineData(5, 0, 1, false)]
        [InlineData(4, 0, 1, true)]
        [InlineData(29, 1, 3, false)]
        [InlineData(29, 0, 3, true)]
        public void LevelConditionAndMinionsFlag(int highestLevel, int minions, int item, bool locked)
        {
            // The level skin at slot 1 unlocks once HighestLevel reaches 5 (4 keeps it locked). At
            // level 29 the Minions slot 3 unlocks only when its flag is 1.
            PlayerPrefs.SetInt("HighestLevel", highestLevel);
            PlayerPrefs.SetInt("SkinUnlockShow_Minions", minions);
            StartGame();
            Click("MainUI/skinBtn");
            Assert.Equal(locked, Shown(Item(item) + "/itemLock"));
        }

        // An infinite score of 500 sent through the result screen unlocks Watermelon (IniScore 500), not Planet (2000)
        [Fact]
        public void InfiniteScoreUnlocksIniScoreSkin()
        {
            StartGame();
            Click("MainUI/SwitchUI/infinBtn");
            Click("MainUI/VideoStartUI/startDirectlyBtn");
            // The score of 500 is set before FailUI opens; closing the screen sends it, so
            // GameRank then reports a score_all of "500".
            YTDD_GlobalManager.Instance.PlayerIniScore = 500;
            Find("LevelUI/FailUI").SetActive(true);
            Wait(0.5f);
            Click("LevelUI/FailUI/BtnLayout/closeBtn");
            Click("MainUI/skinBtn");
            Assert.Equal("500", GameRank.getSelfInfo(EvriDor.Tools.Tools.mode_id).score_all);
            // A score of 500 unlocks slot 4, while slot 5, which needs 2000, stays locked.
            Assert.False(Shown(Item(4) + "/itemLock"));
            Assert.True(Shown(Item(5) + "/itemLock"));
        }

        // An expired limited-time skin that was current falls back to skin 0, on reopening the menu or the skins window
        [Theory]
        [InlineData("MainUI")]
        [InlineData("MainUI/SkinUI")]
        public void ExpiredSkinFallsBackToDefault(string reopened)
        {
            StartGame();
            Click("MainUI/skinBtn");
            Click(Item(1));
            Click("MainUI/SkinTipsUI/limitSkinBtn");
            // A deadline in the past marks the Football skin unlocked through slot 1 as expired.
            LocalDataMgr.Instance.SetVideoSkinDeadline("Football", "2000-01-01 00:00:00");
            // Turning the object off and on again makes it check the deadline when it is shown
            // again.
            Find(reopened).SetActive(false);
            Find(reopened).SetActive(true);
            Wait(0.25f);
            // If the skins window is not showing after the toggle, it is opened so that slot 1 can
            // be checked.
            if (!Shown("MainUI/SkinUI"))
            {
                Click("MainUI/skinBtn");
            }
            Assert.Equal(0, PlayerPrefs.GetInt("CurrentSkinIndex"));
            // Expiry resets the current skin to 0, clears the Football unlock flag and locks slot
            // 1 again.
            Assert.Equal(0, PlayerPrefs.GetInt("SkinUnlockShow_Football"));
            Assert.True(Shown(Item(1) + "/itemLock"));
            Assert.DoesNotContain("[error]", Log);
        }
    }
}
