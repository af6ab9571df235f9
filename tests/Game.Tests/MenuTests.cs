using UnityEngine;
using UnityEngine.EventSystems;
using UnityEngine.SceneManagement;
using UnityEngine.UI;
using welvabex;
using EvriDor.UI;
using Xunit;

namespace Game.Tests
{
    public class MenuTests : GameTest
    {
        /// <summary>
        /// Every GameRank read and write in these tests uses this mode id.
        /// </summary>
        private const int Mode = EvriDor.Tools.Tools.mode_id;

        // Free diamonds after a whole video on the menu's video button; none after a skipped one
        [Theory]
        [InlineData("on", 10, "[toast] 成功获得10个钻石")]
        [InlineData("skip", 0, "[toast] 需要看完视频才能获得钻石")]
        public void FreeDiamondsThroughVideo(string ads, int diamonds, string toast)
        {
            // "skip" serves the video without it being watched to the end, so no diamonds are
            // paid.
            SdkLoader.settings.ads = ads;
            StartGame();
            Click("MainUI/btnVideo");
            Assert.Contains("[ad] home_mfzs shown", Log);
            Assert.Contains(toast, Log);
            Assert.Equal(diamonds, Diamonds);
            Assert.Equal(diamonds.ToString(), TextOf("MainUI/diamondNum"));
        }

        // Name, sex and volumes: saved to the server and PlayerPrefs, the volumes applied
        [Fact]
        public void SettingsSavedToServer()
        {
            StartGame();
            Click("MainUI/settingBtn");
            Find("MainUI/SettingUI/nameInput").GetComponent<InputField>().text = "Tom";
            // Choosing female becomes sex 1 and head code "1" on the server.
            Click("MainUI/SettingUI/femaleSelect");
            Find("MainUI/SettingUI/musicSld").GetComponent<Slider>().value = 0.5f;
            Find("MainUI/SettingUI/soundSld").GetComponent<Slider>().value = 0.25f;
            Click("MainUI/SettingUI/confirmBtn");

            UserInfo user = GameRank.getSelfInfo(Mode);
            Assert.Equal("Tom", user.userName);
            Assert.Equal(1, user.sex);
            Assert.Equal("1", user.headImgUrl);
            Assert.False(Shown("MainUI/SettingUI"));
            Assert.Equal(0.5f, PlayerPrefs.GetFloat("SET_MUSIC"));
            // Each slider value reaches its own source: music to BgMusic and sound to Sfx.
            Assert.Equal(0.5f, Find("Managers/BgMusic").GetComponent<AudioSource>().volume);
            Assert.Equal(0.25f, Find("Managers/Sfx").GetComponent<AudioSource>().volume);
            Click("MainUI/settingBtn");
            Assert.Equal("Tom", Find("MainUI/SettingUI/nameInput").GetComponent<InputField>().text);
            Assert.Equal("UI/set_female", Find("MainUI/SettingUI/icon").GetComponent<Image>().sprite.name);
            Assert.DoesNotContain("[error]", Log);
        }

        // A bad name is refused with its toast and nothing is sent
        [Fact]
        public void BadNameRefused()
        {
            StartGame();
            Click("MainUI/settingBtn");
            Find("MainUI/SettingUI/nameInput").GetComponent<InputField>().text = "a BadWord";
            // The name is refused: a toast, no name sent, and the window stays open.
            Click("MainUI/SettingUI/confirmBtn");
            Assert.Contains("[toast] 请勿输入非法字符", Log);
            Assert.Equal("", GameRank.getSelfInfo(Mode).userName);
            Assert.True(Shown("MainUI/SettingUI"));
        }

        // Rows by score, crowns for ranks 1 to 3 and numbers after, a filler row, "未上榜" for the unranked player
        [Fact]
        public void RankingCrownsFillerAndOwnRow()
        {
            StartGame();
            Click("MainUI/rankBtn");
            // Ranked rows are named RankItem plus their index and filler rows RankItem_Empty plus
            // theirs, e.g. RankItem4 and RankItem_Empty0.
            string row = "RankUI/rankList/RankItem";
            Assert.Equal("小明", TextOf(row + "0/userName"));
            Assert.Equal("980", TextOf(row + "0/userScore"));
            Assert.Equal("跑跑", TextOf(row + "4/userName"));
            for (int i = 0; i < 5; i++)
            {
                // Rows 0 to 2 show a crown and hide the number; rows 3 and 4 do the opposite.
                Assert.Equal(i < 3, Shown(row + i + "/crownRank"));
                Assert.Equal(i >= 3, Shown(row + i + "/numRank"));
            }
            Assert.Equal("UI/list_crown2", Find(row + "1/crownRank").GetComponent<Image>().sprite.name);
            Assert.Equal("4", TextOf(row + "3/numRank"));
            // A filler row is shown, but it has no name.
            Assert.True(Shown(row + "_Empty0"));
            Assert.False(Shown(row + "_Empty0/userName"));
            Assert.Equal("未上榜", TextOf("RankUI/userRankWindow/numRank"));
            Assert.DoesNotContain("[error]", Log);
        }

        // Fewer than 6 rows are filled up with rows keeping the dark/clear alternation
        [Theory]
        [InlineData(3)]
        [InlineData(4)]
        public void FillerRowsAlternate(int players)
        {
            // Keeps only the first players entries, so the list must hold at least five. For 3,
            // RemoveRange(3, 2) drops entries 3 and 4.
            SdkLoader.settings.players.RemoveRange(players, 5 - players);
            StartGame();
            Click("MainUI/rankBtn");
            for (int i = 0; i < 6; i++)
            {
                string row = i < players ? "RankItem" + i : "RankItem_Empty" + (i - players);
                // Every row of the six alternates: even rows have alpha 1 and odd rows alpha 0.
                // With 3 players, row 3 is RankItem_Empty0 and clear.
                Assert.Equal(i % 2 == 0 ? 1f : 0f, Find("RankUI/rankList/" + row).GetComponent<Image>().color.a);
            }
        }

        // The player's rank and avatar: head 1 is female, a non-number or unknown code the male avatar
        [Theory]
        [InlineData("1", "UI/set_female")]
        [InlineData("x", "UI/set_male")]
        [InlineData("7", "UI/set_male")]
        public void HeadCodeFallsBackToMale(string head, string avatar)
        {
            // The record and the score 200 are stored before the game starts, and the empty
            // callbacks ignore the result codes.
            GameRank.submitUserInfo(Mode, new UserInfo { userName = "Me", sex = 1, headImgUrl = head }, code => { });
            GameRank.submitRankScore(Mode, "200", code => { });
            StartGame();
            Click("MainUI/rankBtn");
            Assert.Equal("Me", TextOf("RankUI/rankList/RankItem4/userName"));
            Assert.Equal(avatar, Find("RankUI/rankList/RankItem4/avatarFrame/avatar").GetComponent<Image>().sprite.name);
            // A score of 200 ranks fifth, the row shown under RankItem4.
            Assert.Equal("5", TextOf("RankUI/userRankWindow/numRank"));
            Assert.Equal(avatar, Find("RankUI/userRankWindow/avatarFrame/avatar").GetComponent<Image>().sprite.name);
        }

        // The help window opens and closes
        [Fact]
        public void HelpOpensAndCloses()
        {
            StartGame();
            Click("MainUI/tipsBtn");
            Assert.True(Shown("MainUI/HelpUI"));
            Click("MainUI/HelpUI/closeBtn");
            Assert.False(Shown("MainUI/HelpUI"));
        }

        // Promoted apps show their icons and open; the video-share button opens the share
        [Fact]
        public void PromotedAppsAndVideoShare()
        {
            StartGame();
            // The sprite's name carries the first promoted app's icon location.
            Assert.Equal("file:///promo/1.png", Find("MainUI/PromoBtn_1").GetComponent<Image>().sprite.name);
            Click("MainUI/PromoBtn_2");
            Assert.Contains("[promote] open 飞刀达人", Log);
            Assert.Contains("[analytics] eventNum count_cpht success=1", Log);
            Click("MainUI/videoShareBtn");
            Assert.Contains("[wh-share] open video share", Log);
            Assert.Contains("[analytics] eventNum count_whfx success=1", Log);
        }

        // Without promoted apps or a share icon their buttons are hidden
        [Fact]
        public void SdkButtonsHiddenWithoutData()
        {
            SdkLoader.settings.promoteApps.Clear();
            // An empty icon path counts as no share icon, so the video-share button hides.
            SdkLoader.settings.whShareIconPath = "";
            StartGame();
            Assert.False(Shown("MainUI/PromoBtn_1"));
            Assert.False(Shown("MainUI/PromoBtn_2"));
            Assert.False(Shown("MainUI/videoShareBtn"));
        }

        // The return button leaves the scene for the logo scene, which starts the menu again once
        [Fact]
        public void ReturnLoadsLogoScene()
        {
            StartGame();
            Click("MainUI/ReturnBtn");
            Assert.Contains("[scene] LoadScene LogoScene", Log);
            // Leaving loads the logo scene and empties the active scene of root objects.
            Assert.Empty(SceneManager.GetActiveScene().GetRootGameObjects());

            StartGame();
            GameObject[] roots = SceneManager.GetActiveScene().GetRootGameObjects();
            foreach (string name in new[] { "Managers", "MainUI", "LevelUI", "RankUI" })
            {
                // Starting again must create each root exactly once, not beside leftovers.
                Assert.Single(roots, root => root.name == name);
            }
            // The menu music was played once for each of the two starts.
            Assert.Equal(2, Log.Split("plays Sounds/BgMusicMenu").Length - 1);
            Assert.True(Shown("MainUI/SignInUI"));
            Click("MainUI/SignInUI/closeButton");
            Click("MainUI/settingBtn");
            Assert.True(Shown("MainUI/SettingUI"));
            Assert.DoesNotContain("[error]", Log);
        }

        // SwitchUI's arrows hide while dragging and come back after
        [Fact]
        public void DragHidesArrows()
        {
            StartGame();
            SwitchUI switchUI = Find("MainUI/SwitchUI").GetComponent<SwitchUI>();
            // The drag handlers are called directly, without a real pointer.
            switchUI.OnBeginDrag(new PointerEventData());
            Assert.False(Shown("MainUI/SwitchUI/toLeft"));
            Assert.False(Shown("MainUI/SwitchUI/toRight"));
            switchUI.OnEndDrag(new PointerEventData());
            Assert.True(Shown("MainUI/SwitchUI/toLeft"));
            Assert.True(Shown("MainUI/SwitchUI/toRight"));
        }
    }
}
