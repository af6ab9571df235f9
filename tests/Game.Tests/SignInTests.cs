using UnityEngine.UI;
using welvabex;
using EvriDor.Modules;
using Xunit;

namespace Game.Tests
{
    public class SignInTests : GameTest
    {
        private const int Mode = EvriDor.Tools.Tools.mode_id;

        // Signs on the server on each of the first `days` days, then moves "today" on by `gap`
        private static void SignedDays(int days, int gap)
        {
            for (int day = 0; day < days; day++)
            {
                SdkLoader.dayOffset = day;
                GameSign.sign(Mode, code => { });
            }
            SdkLoader.dayOffset = days - 1 + gap;
        }

        private int Ticks()
        {
            int ticks = 0;
            for (int day = 1; day <= 7; day++)
            {
                ticks += Shown("MainUI/SignInUI/Day" + day + "/tick") ? 1 : 0;
            }
            return ticks;
        }

        // Sign, the effect, the day's diamonds, then the wheel; the day shows its tick
        [Fact]
        public void SignGivesDayRewardThenWheelAndTick()
        {
            SdkLoader.settings.ads = "off";
            StartGame();
            Click("MainUI/SignInUI/signInButton");
            Assert.True(Shown("ParticleCamera/SignIn_AddDiamond_1(Clone)"));
            Wait(3);

            Assert.Equal(10, Diamonds);
            Assert.Equal("10", TextOf("MainUI/diamondNum"));
            Assert.False(Shown("MainUI/signInBtn/signInHint"));
            Assert.False(Shown("MainUI/SignInUI"));
            Assert.True(Shown("MainUI/RoundUI"));
            Click("MainUI/RoundUI/closeBtn");
            Click("MainUI/signInBtn");
            Assert.True(Shown("MainUI/SignInUI/Day1/tick"));
            Assert.Equal(1, Ticks());
            Assert.DoesNotContain("[error]", Log);
        }

        // The streak goes on day after day; a gap or a full week (day 8) starts it again; day 7 keeps its seven ticks
        [Theory]
        [InlineData(1, 1, 1, 20)]
        [InlineData(1, 2, 0, 10)]
        [InlineData(6, 1, 6, 100)]
        [InlineData(7, 1, 0, 10)]
        public void StreakResetsAfterGapOrFullWeek(int days, int gap, int ticks, int reward)
        {
            SignedDays(days, gap);
            SdkLoader.settings.ads = "off";
            StartGame();
            Assert.Equal(ticks, Ticks());
            Click("MainUI/SignInUI/signInButton");
            Wait(3);
            Assert.Equal(reward, Diamonds);
            Click("MainUI/RoundUI/closeBtn");
            Click("MainUI/signInBtn");
            Assert.Equal(ticks + 1, Ticks());
            Assert.DoesNotContain("[error]", Log);
        }

        // Signed today: no pop-up, the buttons are off and the server refuses a second sign
        [Fact]
        public void SecondSignSameDayRefused()
        {
            SignedDays(1, 0);
            StartGame();
            Assert.False(Shown("MainUI/SignInUI"));
            Click("MainUI/signInBtn");
            Assert.False(Find("MainUI/SignInUI/signInDoubleBtn").GetComponent<Button>().interactable);
            Find("MainUI/SignInUI").GetComponent<SignInUI>().OnSignInButton();
            Wait(0.25f);
            Assert.Contains("[toast] 签到失败", Log);
            Assert.Equal(0, Diamonds);
        }

        // The double sign gives twice the day's reward after a whole video, nothing after a skipped one
        [Theory]
        [InlineData("on", 40)]
        [InlineData("skip", 0)]
        public void DoubleSignThroughVideo(string ads, int reward)
        {
            SignedDays(1, 1);
            SdkLoader.settings.ads = ads;
            StartGame();
            Click("MainUI/SignInUI/signInDoubleBtn");
            Wait(3);
            Assert.Contains("[ad] sign_double shown", Log);
            Assert.Equal(reward, Diamonds);
            Assert.Equal(reward == 0, Shown("MainUI/SignInUI"));
        }
    }
}
