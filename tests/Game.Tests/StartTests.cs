using UnityEngine;
using welvabex;
using Xunit;

namespace Game.Tests
{
    public class StartTests : GameTest
    {
        // The menu shows diamonds, the rain effect, menu music, and pops the sign-in window
        [Fact]
        public void MenuShowsDiamondsMusicAndPopsSignIn()
        {
            StartGame();

            Assert.Equal("0", TextOf("MainUI/diamondNum"));
            Assert.True(Shown("BgEffectCamera/Background_Rain(Clone)"));
            Assert.Contains("[audio] BgMusic plays Sounds/BgMusicMenu", Log);
            Assert.True(Shown("MainUI/SignInUI"));
            Assert.DoesNotContain("[error]", Log);
        }

        // MainUI is pulled in by the safe insets, its background pushed out by them
        [Fact]
        public void SafeAreaFitting()
        {
            WelvabexSettings.Insets insets = SdkLoader.settings.safeInsets;
            insets.left = 12;
            insets.right = 20;
            StartGame();
            RectTransform main = Find("MainUI").GetComponent<RectTransform>();
            RectTransform background = Find("MainUI/Background").GetComponent<RectTransform>();
            Assert.Equal(new Vector2(-50 + 12, -50 + 34), main.offsetMin);
            Assert.Equal(new Vector2(50 - 20, 50 - 44), main.offsetMax);
            Assert.Equal(new Vector2(-50 - 12, -50 - 34), background.offsetMin);
            Assert.Equal(new Vector2(50 + 20, 50 + 44), background.offsetMax);
        }

        // The background's gradient takes the current level's colours
        [Fact]
        public void GradientColoursByLevel()
        {
            PlayerPrefs.SetInt("CurrentLevelID", 2);
            StartGame();
            Material material = Find("MainUI/Background").GetComponent<UnityEngine.UI.RawImage>().material;
            Assert.Equal(new Color(0.98f, 0.69f, 0.42f), material.GetColor("_TopColor"));
            Assert.Equal(new Color(0.85f, 0.26f, 0.38f), material.GetColor("_BottomColor"));
        }
    }
}
