/*
 * Stand-in of the SDK's ad service (LyAds, NativeAdData) and analytics (LyAnalytics). Settings
 * "ads": "on" shows every video to its end, "skip" closes it early (no reward), "off" has none.
 * Native ads load per placement and are handed out one at a time. Analytics logs each event.
 */
using System.Collections.Generic;
using System.Linq;

namespace welvabex
{
    public static class LyAds
    {
        private static Dictionary<string, int> s_loaded = new Dictionary<string, int>();    // 每个位置已加载的原生广告数
        private static int s_served;                                                        // 已发出的原生广告数

        private static bool adsOff { get { return SdkLoader.settings.ads == "off"; } }

        internal static void clear()
        {
            s_loaded.Clear();
            s_served = 0;
        }

        #region 视频和插屏广告

        public static bool isAdReady(string placement)
        {
            return !adsOff;
        }

        public static void openAd(string placement, OpenAdResultCallback resultCallback, OnAdCloseCallback closeCallback)
        {
            if (adsOff)
            {
                SdkLoader.log("ad", placement + " no ad ready");
                if (resultCallback != null) resultCallback(false);
                return;
            }
            bool reward = SdkLoader.settings.ads != "skip";
            SdkLoader.log("ad", placement + (reward ? " shown, watched to the end" : " shown, closed early"));
            LyGames_c.pauseMusic();
            if (resultCallback != null) resultCallback(true);
            LyGames_c.resumeMusic();
            if (closeCallback != null) closeCallback(reward);
        }

        #endregion

        #region 原生广告

        // 广告未关闭时每个位置一开始已加载一条
        public static int getLoadedNativeAdDataCount(string placement)
        {
            if (!s_loaded.ContainsKey(placement))
            {
                s_loaded[placement] = adsOff ? 0 : 1;
            }
            return s_loaded[placement];
        }

        public static void loadNativeAdData(string placement, int count)
        {
            getLoadedNativeAdDataCount(placement);
            if (!adsOff)
            {
                s_loaded[placement] += count;
            }
        }

        public static NativeAdData fetchNativeAdData(string placement)
        {
            if (getLoadedNativeAdDataCount(placement) == 0)
            {
                return null;
            }
            s_loaded[placement]--;
            return new NativeAdData(placement, ++s_served);
        }

        #endregion
    }

    public class NativeAdData
    {
        private string placement;
        private int number;         // 发出的第几条

        internal NativeAdData(string placement, int number)
        {
            this.placement = placement;
            this.number = number;
        }

        public string getTitle()
        {
            return "Ad " + number + " of " + placement;
        }

        public string getDesc()
        {
            return "A sample native ad for " + placement;
        }

        public string getIconUrl()
        {
            return "https://ads.example.com/" + number + "/icon.png";
        }

        public string getLogoUrl()
        {
            return "https://ads.example.com/" + number + "/logo.png";
        }

        public void onExposured()
        {
            SdkLoader.log("native-ad", "exposured " + getTitle());
        }

        public void onClicked()
        {
            SdkLoader.log("native-ad", "clicked " + getTitle());
        }

        public void destroy()
        {
            SdkLoader.log("native-ad", "destroyed " + getTitle());
        }
    }

    public static class LyAnalytics
    {
        private static void log(string function, string name, params string[] args)
        {
            SdkLoader.log("analytics", string.Join(" ", new[] { function, name }.Concat(args)));
        }

        // 参数表写成 key=value,key=value
        private static string text(Dictionary<string, string> dic)
        {
            return string.Join(",", dic.Select(pair => pair.Key + "=" + pair.Value));
        }

        public static void eventNum(string eventName)
        {
            log("eventNum", eventName);
        }

        public static void eventNum(string eventName, Dictionary<string, string> dic)
        {
            log("eventNum", eventName, text(dic));
        }

        public static void eventValue(string eventName, Dictionary<string, string> dic, int value)
        {
            log("eventValue", eventName, text(dic), value.ToString());
        }

        public static void startLevel(string level)
        {
            log("startLevel", level);
        }

        public static void failLevel(string level, string score)
        {
            log("failLevel", level, score);
        }
    }
}
