using Xunit;

namespace Game.Tests
{
    public class StartTests : GameTest
    {
        // Job 1: the menu shows diamonds, the rain effect, menu music, and pops the sign-in window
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
    }
}
