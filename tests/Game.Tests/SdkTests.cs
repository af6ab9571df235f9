/*
 * Exercises the LyGames, LyShare, LyThread and LyAds calls against the values in
 * SdkLoader.settings. Getters return what the settings hold, and actions show up as bracketed log
 * lines such as "[toast]" or "[market]". Callbacks such as the market return, the comment page and
 * actions posted from other threads run on a later tick, so the tests wait before checking them.
 * Some tests need no StartGame because they only read settings or share results.
 */
using System.Collections.Generic;
using System.Threading;
using welvabex;
using Xunit;

namespace Game.Tests
{
    /// <summary>
    /// Tests of the SDK's device, phone, listener, share and thread calls.
    /// </summary>
    public class SdkTests : GameTest
    {
        // The device's and app's facts as the settings give them; the signature check refuses
        [Fact]
        public void DeviceAndAppFacts()
        {
            WelvabexSettings s = SdkLoader.settings;
            s.model = "PX-30";
            s.safeInsets.left = 12;

            // Each getter must return the matching settings field; the model is changed first, so
            // that getter is shown to read the setting live.
            Assert.Equal(new[] { s.userId, s.deviceId, "PX-30", s.osVersion, s.packageName, s.appName, s.versionName, s.versionCode, s.appId, s.projectId, s.channelId },
                new[] { LyGames.getUserId(), LyGames.getDeviceId(), LyGames.getModel(), LyGames.getOSVersion(), LyGames.getPackageName(), LyGames.getAppName(), LyGames.getVersionName(), LyGames.getVersionCode(), LyGames.getAppid(), LyGames.getPrjectId(), LyGames.getChannelId() });
            Rect insets = LyGames.getSafeInsets();
            // Only the left inset is changed; top 44, right 0 and bottom 34 are the settings' own
            // values.
            Assert.Equal(new[] { 12f, 44f, 0f, 34f }, new[] { insets.left, insets.top, insets.right, insets.bottom });
            Assert.False(LyGames.checkSignature());
        }

        // The phone's functions: toast, app installed, more games, exit dialog, bad words, vibration, promoted apps
        [Fact]
        public void PhoneFunctions()
        {
            StartGame();
            bool confirmed = false;
            LyGames.showToast("你好");
            LyGames.checkAppInstalled("com.other.app");
            LyGames.openMoreGame();
            // The exit callback stores isConfirm; the later assertion needs both isExitGame() and
            // a confirmed exit.
            LyGames.openExitGame(isConfirm => confirmed = isConfirm);
            LyGames.vibrate(200, 100);
            LyGames.cancelVibrate();
            IPromoteAppData app = LyGames.fetchPromoteAppData("2");

            Assert.Contains("[toast] 你好", Log);
            Assert.Contains("[app] check installed com.other.app", Log);
            Assert.True(LyGames.isMoreGame());
            Assert.Contains("[more-game] open", Log);
            Assert.True(LyGames.isExitGame() && confirmed);
            // The check is made on a whole sentence, with "BadWord" inside it.
            Assert.True(LyGames.isBadWord("a BadWord here"));
            Assert.False(LyGames.isBadWord("小明"));
            Assert.True(LyGames.hasVibrator());
            Assert.Contains("[vibrate] 200ms amplitude 100", Log);
            Assert.Contains("[vibrate] cancel", Log);
            Assert.Equal(new[] { "飞刀达人", "一刀一个，手感十足", "2", "file:///promo/2.png" }, new[] { app.getTitle(), app.getDesc(), app.getPosition(), app.getIconPath() });
            Assert.True(app.open());
            Assert.Contains("[promote] open 飞刀达人", Log);
            // A position with no promoted app returns null rather than empty data.
            Assert.Null(LyGames.fetchPromoteAppData("9"));
        }

        // Life-cycle listeners and music hooks: leaving for the market and an ad call them in order
        [Fact]
        public void ListenersAndMusicHooks()
        {
            StartGame();
            List<string> calls = new List<string>();
            LyGames.onSplashScreenFinish(() => calls.Add("splash"));
            LyGames.setOnBecameBackgroundListener(() => calls.Add("background"));
            LyGames.setOnBecameForegroundListener(() => calls.Add("foreground"));
            LyGames.setOnAwakenListener(() => calls.Add("awaken"));
            LyGames.onPauseMusic(() => calls.Add("pause"));
            LyGames.onResumeMusic(() => calls.Add("resume"));
            // checkJumpMarket(1) must hold before jumpMarket is called with the same type.
            Assert.True(LyGames.checkJumpMarket(1));
            LyGames.jumpMarket(() => calls.Add("back"), 1, "com.other.app");
            // The wait lets the market's return callbacks run before the ad is opened, so "back"
            // comes before the ad's music hooks.
            Wait(0.25f);
            LyAds.openAd("test", null, null);

            Assert.Contains("[market] open com.other.app type 1", Log);
            // The expected order puts the market round trip (background, foreground, awaken, back)
            // before the ad's pause and resume of the music.
            Assert.Equal(new[] { "splash", "background", "foreground", "awaken", "back", "pause", "resume" }, calls);
        }

        // The comment page's and the market's returns stay apart, each called once on the next tick
        [Fact]
        public void CommentAndMarketReturnsApart()
        {
            StartGame();
            int comment = 0, market = 0;
            Assert.True(LyGames.isComment());
            Assert.True(LyGames.openComment(() => comment++));
            Assert.True(LyGames.jumpMarket(() => market++));
            // Neither callback has run when its call returns.
            Assert.Equal(0, comment + market);

            Wait(0.25f);
            // After one tick each callback has run exactly once, so the two returns are not mixed
            // up or repeated.
            Assert.Equal(1, comment);
            Assert.Equal(1, market);
            Assert.Contains("[market] open comment page of com.evridor.ballrun", Log);
        }

        // The video-share icon path gets file:///, no path stays empty
        [Fact]
        public void WhShareIconPath()
        {
            Assert.True(LyGames.isWhShare());
            Assert.Equal("file:///promo/video_share.png", LyGames.getWhShareIconPath());
            Assert.True(LyGames.openWhShare());

            // With no icon path set, the getter returns an empty string and the share cannot be
            // opened.
            SdkLoader.settings.whShareIconPath = null;
            Assert.Equal(string.Empty, LyGames.getWhShareIconPath());
            Assert.False(LyGames.openWhShare());
        }

        // Quick share: the checks and the result with its reason; no callback is fine
        [Fact]
        public void QuickShare()
        {
            SdkLoader.settings.share = "cancel";
            List<ShareResponse> responses = new List<ShareResponse>();
            // The null callback is passed on purpose and must not throw.
            LyShare.quickShare(response => responses.Add(response));
            LyShare.quickShare(null);

            Assert.True(LyShare.isEnableShare() && LyShare.isSupportShare());
            Assert.True(LyShare.isSupportShare(SharePlatform.QQ));
            Assert.False(LyShare.isSupportShare(SharePlatform.WeChat_Favorite));
            // A single response proves that the first call answered once and the null call added
            // nothing.
            Assert.Single(responses);
            Assert.Equal(ShareResult.Cancel, responses[0].shareResult);
            Assert.Equal("share cancel", responses[0].reason);
        }

        // An action posted from a worker thread runs on the game's thread at the next tick, not before
        [Fact]
        public void WorkerActionRunsOnNextTick()
        {
            StartGame();
            Thread game = Thread.CurrentThread;
            Thread ranOn = null;
            // The worker posts an action that throws and then an action that records its thread.
            Thread worker = new Thread(() =>
            {
                LyThread.runOnAppMainThread(() => throw new System.InvalidOperationException("broken answer"));
                LyThread.runOnAppMainThread(() => ranOn = Thread.CurrentThread);
            });
            worker.Start();
            // Join ensures both actions are posted before the check; a null ranOn then shows that
            // nothing ran inline on the worker.
            worker.Join();
            Assert.Null(ranOn);

            // an action that throws is logged and the others still run
            Wait(0.25f);
            // After the tick the action has run on the test's own thread, even though the action
            // posted before it threw; that exception is logged as an "[error]" line.
            Assert.Same(game, ranOn);
            Assert.Contains("[error] System.InvalidOperationException: broken answer", Log);
        }
    }
}
