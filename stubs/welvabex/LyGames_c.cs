/*
 * Stand-in of the SDK's native device functions (LyGames_c) and quick share (LyShare_c): facts and
 * flags come from welvabex.json, what the phone shows is logged. From the market, comment page and
 * more-games page the player returns through a worker thread and LyThread.
 */
using System;
using System.Text;

namespace welvabex
{
    internal static class LyGames_c
    {
        private static OnBecameForegroundListener s_foreground;
        private static OnBecameBackgroundListener s_background;
        private static OnAwakenListener s_awaken;
        private static OnPauseMusicFunc s_pauseMusic;
        private static OnResumeMusicFunc s_resumeMusic;

        private static WelvabexSettings s { get { return SdkLoader.settings; } }

        internal static void clear()
        {
            s_foreground = null;
            s_background = null;
            s_awaken = null;
            s_pauseMusic = null;
            s_resumeMusic = null;
        }

        // 写入至多 capacity 个字符
        private static void write(StringBuilder sb, int capacity, string text)
        {
            text = text ?? string.Empty;
            sb.Clear().Append(text.Length > capacity ? text.Substring(0, capacity) : text);
        }

        #region 监听器

        public static void Welvabex_Games_onSplashScreenFinish(OnSplashScreenFinishListener listener) { listener(); }

        public static void Welvabex_Games_setOnBecameForegroundListener(OnBecameForegroundListener listener) { s_foreground = listener; }
        public static void Welvabex_Games_setOnBecameBackgroundListener(OnBecameBackgroundListener listener) { s_background = listener; }
        public static void Welvabex_Games_setOnAwakenListener(OnAwakenListener listener) { s_awaken = listener; }
        public static void Welvabex_Games_onPauseMusic(OnPauseMusicFunc func) { s_pauseMusic = func; }
        public static void Welvabex_Games_onResumeMusic(OnResumeMusicFunc func) { s_resumeMusic = func; }

        // 广告播放时暂停、结束时恢复游戏音乐
        internal static void pauseMusic() { if (s_pauseMusic != null) s_pauseMusic(); }
        internal static void resumeMusic() { if (s_resumeMusic != null) s_resumeMusic(); }

        // 玩家离开游戏又回来：后台、前台、唤醒，再调返回回调
        private static void leaveAndReturn(OnJumpReturnCallback onReturn)
        {
            SdkLoader.serve(() => LyThread.runOnAppMainThread(() =>
            {
                if (s_background != null) s_background();
                if (s_foreground != null) s_foreground();
                if (s_awaken != null) s_awaken();
                if (onReturn != null) onReturn();
            }));
        }

        #endregion

        #region 设备和应用信息

        public static void Welvabex_Games_getSafeInsets(ref float left, ref float top, ref float right, ref float bottom)
        {
            left = s.safeInsets.left;
            top = s.safeInsets.top;
            right = s.safeInsets.right;
            bottom = s.safeInsets.bottom;
        }

        public static bool Welvabex_Games_checkSignature() { return false; }

        public static void Welvabex_Games_getUserId(StringBuilder sb, int cap) { write(sb, cap, s.userId); }
        public static void Welvabex_Games_getDeviceId(StringBuilder sb, int cap) { write(sb, cap, s.deviceId); }
        public static void Welvabex_Games_getModel(StringBuilder sb, int cap) { write(sb, cap, s.model); }
        public static void Welvabex_Games_getOSVersion(StringBuilder sb, int cap) { write(sb, cap, s.osVersion); }
        public static void Welvabex_Games_getPackageName(StringBuilder sb, int cap) { write(sb, cap, s.packageName); }
        public static void Welvabex_Games_getAppName(StringBuilder sb, int cap) { write(sb, cap, s.appName); }
        public static void Welvabex_Games_getVersionName(StringBuilder sb, int cap) { write(sb, cap, s.versionName); }
        public static void Welvabex_Games_getVersionCode(StringBuilder sb, int cap) { write(sb, cap, s.versionCode); }
        public static void Welvabex_Games_getAppid(StringBuilder sb, int cap) { write(sb, cap, s.appId); }
        public static void Welvabex_Games_getPrjectId(StringBuilder sb, int cap) { write(sb, cap, s.projectId); }
        public static void Welvabex_Games_getChannelId(StringBuilder sb, int cap) { write(sb, cap, s.channelId); }

        public static bool Welvabex_Games_isBadWord(string text)
        {
            return text != null && s.badWords.Exists(word => text.Contains(word, StringComparison.OrdinalIgnoreCase));
        }

        #endregion

        #region 手机显示

        public static void Welvabex_Games_checkAppInstalled(string packageName)
        {
            SdkLoader.log("app", "check installed " + packageName);
        }

        public static void Welvabex_Games_showToast(string text)
        {
            SdkLoader.log("toast", text);
        }

        public static bool Welvabex_Games_hasVibrator() { return s.hasVibrator; }

        public static void Welvabex_Games_vibrate(int milliseconds, int amplitude)
        {
            if (s.hasVibrator)
            {
                SdkLoader.log("vibrate", milliseconds + "ms" + (amplitude > 0 ? " amplitude " + amplitude : string.Empty));
            }
        }

        public static void Welvabex_Games_cancelVibrate()
        {
            if (s.hasVibrator)
            {
                SdkLoader.log("vibrate", "cancel");
            }
        }

        #endregion

        #region 更多游戏、退出、评论、市场

        public static bool Welvabex_Games_isMoreGame() { return s.moreGame; }

        public static void Welvabex_Games_openMoreGame()
        {
            if (s.moreGame)
            {
                SdkLoader.log("more-game", "open");
                leaveAndReturn(null);
            }
        }

        public static bool Welvabex_Games_isExitGame() { return s.exitDialog; }

        // 退出对话框：玩家确认退出
        public static void Welvabex_Games_openExitGame(OpenExitGameCallback callback)
        {
            SdkLoader.log("exit", "dialog shown, player confirms");
            callback(true);
        }

        public static bool Welvabex_Games_isComment() { return s.comment; }

        public static bool Welvabex_Games_openComment(OnJumpReturnCallback callback)
        {
            if (!s.comment)
            {
                return false;
            }
            SdkLoader.log("market", "open comment page of " + s.packageName);
            leaveAndReturn(callback);
            return true;
        }

        // 手机上总有应用市场
        public static bool Welvabex_Games_checkJumpMarket() { return true; }

        public static bool Welvabex_Games_jumpMarket(OnJumpReturnCallback callback)
        {
            return Welvabex_Games_jumpMarket3(callback, 0, s.packageName);
        }

        public static bool Welvabex_Games_jumpMarket2(OnJumpReturnCallback callback, int jumpType)
        {
            return Welvabex_Games_jumpMarket3(callback, jumpType, s.packageName);
        }

        public static bool Welvabex_Games_jumpMarket3(OnJumpReturnCallback callback, int jumpType, string packageName)
        {
            SdkLoader.log("market", "open " + packageName + " type " + jumpType);
            leaveAndReturn(callback);
            return true;
        }

        #endregion

        #region 推广应用和录屏分享

        // 推广应用的 id 是它在设置里的序号加 1
        public static int Welvabex_Games_fetchPromoteAppData(string position)
        {
            return s.promoteApps.FindIndex(app => app.position == position) + 1;
        }

        private static WelvabexSettings.PromoteApp promoteApp(int id) { return s.promoteApps[id - 1]; }

        public static void Welvabex_Games_getPromoteAppTitle(int id, StringBuilder sb, int cap) { write(sb, cap, promoteApp(id).title); }
        public static void Welvabex_Games_getPromoteAppDesc(int id, StringBuilder sb, int cap) { write(sb, cap, promoteApp(id).desc); }
        public static void Welvabex_Games_getPromoteAppPosition(int id, StringBuilder sb, int cap) { write(sb, cap, promoteApp(id).position); }
        public static void Welvabex_Games_getPromoteAppIconUrl(int id, StringBuilder sb, int cap) { write(sb, cap, promoteApp(id).iconUrl); }
        public static void Welvabex_Games_getPromoteAppIconPath(int id, StringBuilder sb, int cap) { write(sb, cap, promoteApp(id).iconPath); }

        public static bool Welvabex_Games_openPromoteApp(int id)
        {
            SdkLoader.log("promote", "open " + promoteApp(id).title);
            return true;
        }

        public static bool Welvabex_Games_isWhShare() { return !string.IsNullOrEmpty(s.whShareIconPath); }

        public static void Welvabex_Games_getWhShareIconPath(StringBuilder sb, int cap) { write(sb, cap, s.whShareIconPath); }

        public static bool Welvabex_Games_openWhShare()
        {
            if (!Welvabex_Games_isWhShare())
            {
                return false;
            }
            SdkLoader.log("wh-share", "open video share");
            return true;
        }

        #endregion
    }

    internal static class LyShare_c
    {
        public static bool Welvabex_Share_isEnableShare()
        {
            return SdkLoader.settings.shareEnabled;
        }

        public static bool Welvabex_Share_isSupportShare()
        {
            return SdkLoader.settings.sharePlatforms.Count > 0;
        }

        public static bool Welvabex_Share_isSupportShare2(int platform)
        {
            return SdkLoader.settings.sharePlatforms.Contains(platform);
        }

        // 结果来自设置 share；未开启分享时失败
        public static void Welvabex_Share_quickShare(CShareResponseCallback callback)
        {
            WelvabexSettings s = SdkLoader.settings;
            ShareResult result = s.shareEnabled ? (ShareResult)Enum.Parse(typeof(ShareResult), s.share, true) : ShareResult.Fail;
            string reason = s.shareEnabled ? "share " + s.share : "share is not enabled";
            SdkLoader.log("share", "quick share: " + reason);
            if (callback != null)
            {
                callback((int)result, reason);
            }
        }
    }
}
