/*
 * Checks the menu's lottery wheel: when it appears after the sign-in pop-up, the free daily spin
 * against a spin paid for by a rotary video, and the prize each result gives. A result is fixed by
 * seeding UnityEngine.Random just before the spin. The daily limit is set up by writing the last
 * spin date to PlayerPrefs before the game starts. Outcomes are read from the wheel's objects, the
 * diamond count and the captured log.
 */
using System;
using System.Globalization;
using UnityEngine;
using UnityEngine.UI;
using welvabex;
using Xunit;

namespace Game.Tests
{
    public class LotteryTests : GameTest
    {
        private const string Wheel = "MainUI/RoundUI";

        // Closing the day's first sign-in pop-up shows the wheel; one free spin, the next through a video
        [Fact]
        public void FreeSpinThenSpinThroughVideo()
        {
            StartGame();
            Click("MainUI/SignInUI/closeButton");
            Assert.True(Shown(Wheel));
            Click(Wheel + "/lotteryBtn");
            Wait(4);
            // The free spin shows no video, and the wheel closes once it has turned.
            Assert.DoesNotContain("[ad] rotary_mfzs", Log);
            Assert.False(Shown(Wheel));

            Click("MainUI/roundBtn");
            Click(Wheel + "/lotteryBtn");
            Wait(3);
            Assert.Contains("[ad] rotary_mfzs shown, watched to the end", Log);
            // Three parts mean two result lines, one from the free spin and one from the video
            // spin.
            Assert.Equal(3, Log.Split("本次随机的结果").Length);
            Assert.True(Shown(Wheel + "/hintText"));
            Assert.Equal(Diamonds.ToString(), TextOf("MainUI/diamondNum"));
            Assert.DoesNotContain("[error]", Log);
        }

        // Each result's prize: 2, 3, 5, 6 give diamonds, 1 and 4 unlock the first two locked skins for a day
        [Theory]
        [InlineData(14, 1, 0, "Football")]
        [InlineData(1, 2, 50, null)]
        [InlineData(5, 3, 20, null)]
        [InlineData(13, 4, 0, "Basketball")]
        [InlineData(0, 5, 100, null)]
        [InlineData(6, 6, 10, null)]
        public void EachResultGivesItsPrize(int seed, int result, int diamonds, string skin)
        {
            StartGame();
            Click("MainUI/roundBtn");
            // Seeded just before the click so the result is fixed: seed 14 gives result 1 here, a
            // day of Football and no diamonds.
            UnityEngine.Random.InitState(seed);
            Click(Wheel + "/lotteryBtn");
            Wait(3);
            Assert.Contains("本次随机的结果： " + result, Log);
            Assert.True(Shown(Wheel + "/dial/light" + result));
            Assert.Equal(diamonds, Diamonds);
            Assert.Equal(diamonds.ToString(), TextOf("MainUI/diamondNum"));
            if (skin != null)
            {
                Assert.Equal("限时皮肤解锁成功", TextOf(Wheel + "/hintText"));
                Assert.Equal(1, PlayerPrefs.GetInt("SkinUnlockShow_" + skin));
                DateTime deadline = DateTime.ParseExact(PlayerPrefs.GetString("VideoSkinDeadline_" + skin), "yyyy-MM-dd HH:mm:ss", CultureInfo.InvariantCulture);
                // More than 23 hours ahead means a one-day unlock, allowing for the time taken
                // since it was granted.
                Assert.True(deadline > DateTime.Now.AddHours(23));
            }
        }

        // The day's first sign leads to the wheel while today's free spin is left; without a video the button is off once it is used
        [Theory]
        [InlineData(0, false)]
        [InlineData(-1, true)]
        public void SpinOnceADayWithoutVideo(int lastSpinDay, bool free)
        {
            // Stores the last spin date as today (0) or yesterday (-1) with a count of 0. With ads
            // off there is no video path, so only the free spin can make the button usable.
            DateTime last = DateTime.Now.AddDays(lastSpinDay);
            PlayerPrefs.SetInt("Year", last.Year);
            PlayerPrefs.SetInt("Month", last.Month);
            PlayerPrefs.SetInt("Day", last.Day);
            PlayerPrefs.SetInt("LotteryFrequency", 0);
            SdkLoader.settings.ads = "off";
            StartGame();
            Click("MainUI/SignInUI/signInButton");
            Wait(3);
            // Yesterday's date leaves a free spin, so the wheel follows the sign-in and its button
            // is usable. Today's date hides the wheel and disables the button.
            Assert.Equal(free, Shown(Wheel));
            Click("MainUI/roundBtn");
            Assert.Equal(free, Find(Wheel + "/lotteryBtn").GetComponent<Button>().interactable);
        }
    }
}
