/*
 * Stand-in of the SDK's native loader: reads the device's and services' settings from
 * welvabex.json, holds the simulated day offset, and resets the whole stand-in for a fresh start.
 * Shared helpers of the stand-in (the phone's log lines, the server's worker thread) live here.
 */
using System;
using System.Collections.Generic;
using System.IO;
using System.Text.Encodings.Web;
using System.Text.Json;
using System.Threading;

namespace welvabex
{
    public static class SdkLoader
    {
        public static string settingsPath = Path.Combine(AppContext.BaseDirectory, "welvabex.json");
        public static int dayOffset;        // 服务器和设备的时钟比今天快几天

        private static WelvabexSettings s_settings;

        internal static readonly JsonSerializerOptions json = new JsonSerializerOptions
        {
            IncludeFields = true,
            WriteIndented = true,
            Encoder = JavaScriptEncoder.UnsafeRelaxedJsonEscaping
        };

        #region 设置

        public static WelvabexSettings settings
        {
            get
            {
                if (s_settings == null)
                {
                    s_settings = JsonSerializer.Deserialize<WelvabexSettings>(File.ReadAllText(settingsPath), json);
                }
                return s_settings;
            }
        }

        // 今天（含时钟偏移）
        internal static DateTime today { get { return DateTime.Today.AddDays(dayOffset); } }

        #endregion

        #region 生命周期

        // SDK的心跳：替身的回调在工作线程里直接交给 LyThread，这里没有要处理的
        public static void onAppThreadUpdate()
        {
        }

        // 重新读取设置，清空服务器内存状态（再从存档读回）、原生广告队列和保存的监听器
        public static void reset()
        {
            s_settings = null;
            GameServer.reload();
            LyAds.clear();
            LyGames_c.clear();
        }

        #endregion

        #region 替身工具

        // 手机上显示的内容：[tag] text
        internal static void log(string tag, string text)
        {
            UnityEngine.Debug.Log("[" + tag + "] " + text);
        }

        // 在工作线程上运行服务器端的处理（回调经 LyThread 交给游戏），等它结束再返回
        internal static void serve(Action work)
        {
            Thread thread = new Thread(() => work());
            thread.Start();
            thread.Join();
        }

        #endregion
    }

    /// <summary>
    /// welvabex.json 的内容；字段可在代码里修改
    /// </summary>
    public class WelvabexSettings
    {
        public class Insets
        {
            public float left, top, right, bottom;
        }

        public class PromoteApp
        {
            public string position, title, desc, iconUrl, iconPath;
        }

        public class Player
        {
            public string userId, name;
            public int sex, head, weekScore;
        }

        public string ads = "on";                   // on | skip | off
        public string share = "success";            // success | fail | cancel
        public bool shareEnabled = true;
        public List<int> sharePlatforms = new List<int>();      // 支持的 SharePlatform 值
        public Insets safeInsets = new Insets();
        public string userId, deviceId, model, osVersion, packageName, appName;
        public string versionName, versionCode, appId, projectId, channelId;
        public bool hasVibrator, moreGame, exitDialog, comment;
        public List<PromoteApp> promoteApps = new List<PromoteApp>();
        public string whShareIconPath;
        public List<string> badWords = new List<string>();
        public List<Player> players = new List<Player>();      // 排行榜上的其他玩家
    }
}
