using System;
using System.Text;
using AOT;

using IntPtr = System.IntPtr;

namespace welvabex
{
    /// <summary>
    /// SDK
    /// </summary>
	public class LyGames
	{
        private static OnSplashScreenFinishListener s_onSplashScreenFinishListener = null;
        private static OnBecameForegroundListener s_onBecameForegroundListener = null;
        private static OnBecameBackgroundListener s_onBecameBackgroundListener = null;
        private static OnAwakenListener s_onAwakenListener = null;
		private static OpenExitGameCallback s_openExitGameCallback = null;
		private static OnJumpReturnCallback s_onJumpReturnCallback = null;
        private static OnJumpReturnCallback s_onOpenCommentReturnCallback = null;
		private static OnPauseMusicFunc s_onPauseMusicFunc = null;
		private static OnResumeMusicFunc s_onResumeMusicFunc = null;

        [MonoPInvokeCallback(typeof(OnSplashScreenFinishListener))]
        private static void s_COnSplashScreenFinishListener()
        {
            if (s_onSplashScreenFinishListener != null) {
                s_onSplashScreenFinishListener();
                s_onSplashScreenFinishListener = null;
            }
        }
        
        [MonoPInvokeCallback(typeof(OnBecameForegroundListener))]
        private static void s_COnBecameForegroundListener()
        {
            if (s_onBecameForegroundListener != null)
            {
                s_onBecameForegroundListener();
            }
        }

        [MonoPInvokeCallback(typeof(OnBecameBackgroundListener))]
        private static void s_COnBecameBackgroundListener()
        {
            if (s_onBecameBackgroundListener != null)
            {
                s_onBecameBackgroundListener();
            }
        }
        
        [MonoPInvokeCallback(typeof(OnAwakenListener))]
        private static void s_COnAwakenListener()
        {
            if (s_onAwakenListener != null)
            {
                s_onAwakenListener();
            }
        }

        [MonoPInvokeCallback(typeof(OpenExitGameCallback))]
        private static void s_COpenExitGameCallback(bool isConfirmExit)
        {
            if (s_openExitGameCallback != null)
            {
                s_openExitGameCallback(isConfirmExit);
                s_openExitGameCallback = null;
            }
        }
        
        [MonoPInvokeCallback(typeof(OnJumpReturnCallback))]
		private static void s_COnJumpReturnCallback()
		{
			if (s_onJumpReturnCallback != null)
			{
				s_onJumpReturnCallback();
				s_onJumpReturnCallback = null;
			}
		}
        
        [MonoPInvokeCallback(typeof(OnJumpReturnCallback))]
        private static void s_COnOpenCommentReturnCallback()
        {
            if (s_onOpenCommentReturnCallback != null)
            {
                s_onOpenCommentReturnCallback();
                s_onOpenCommentReturnCallback = null;
            }
        }
        
        [MonoPInvokeCallback(typeof(OnPauseMusicFunc))]
		private static void s_COnPauseMusicFunc()
		{
			if (s_onPauseMusicFunc != null)
			{
				s_onPauseMusicFunc();
			}
		}
        
        [MonoPInvokeCallback(typeof(OnResumeMusicFunc))]
		private static void s_COnResumeMusicFunc()
		{
			if (s_onResumeMusicFunc != null)
			{
				s_onResumeMusicFunc();
			}
		}
        
        /// <summary>
        /// 获取安全区域
        /// </summary>
        /// <returns>The safe insets.</returns>
        public static Rect getSafeInsets()
        {
            float left = 0;
            float top = 0;
            float right = 0;
            float bottom = 0;
            LyGames_c.Welvabex_Games_getSafeInsets(ref left, ref top, ref right, ref bottom);
            Rect rect = new Rect(left, top, right, bottom);
            return rect;
        }
        
        /// <summary>
        /// 启动完成监听器
        /// </summary>
        public static void onSplashScreenFinish(OnSplashScreenFinishListener onSplashScreenFinishListener)
        {
            s_onSplashScreenFinishListener = onSplashScreenFinishListener;
            LyGames_c.Welvabex_Games_onSplashScreenFinish(s_COnSplashScreenFinishListener);
        }
        
        /// <summary>
        /// 设置进入前台监听器
        /// </summary>
        public static void setOnBecameForegroundListener(OnBecameForegroundListener onBecameForegroundListener)
        {
            s_onBecameForegroundListener = onBecameForegroundListener;
            LyGames_c.Welvabex_Games_setOnBecameForegroundListener(s_COnBecameForegroundListener);
        }

        /// <summary>
        /// 设置进入后台监听器
        /// </summary>
        /// <param name="onBecameBackgroundListener">On became background listener.</param>
        public static void setOnBecameBackgroundListener(OnBecameBackgroundListener onBecameBackgroundListener)
        {
            s_onBecameBackgroundListener = onBecameBackgroundListener;
            LyGames_c.Welvabex_Games_setOnBecameBackgroundListener(s_COnBecameBackgroundListener);
        }

        /// <summary>
        /// 从后台唤醒后的回调
        /// </summary>
        /// <param name="onAwakenListener">On awaken listener.</param>
        public static void setOnAwakenListener(OnAwakenListener onAwakenListener)
        {
            s_onAwakenListener = onAwakenListener;
            LyGames_c.Welvabex_Games_setOnAwakenListener(s_COnAwakenListener);
        }
        
        /// <summary>
        /// 校验签名
        /// </summary>
        public static bool checkSignature()
        {
            return LyGames_c.Welvabex_Games_checkSignature();
        }
        
        /// <summary>
        /// 检查应用是否安装
        /// </summary>
        public static void checkAppInstalled(String packageName)
        {
            LyGames_c.Welvabex_Games_checkAppInstalled(packageName);
        }
        
        // 打印显示文本
        public static void showToast(String text)
        {
            LyGames_c.Welvabex_Games_showToast(text);
        }
        
        // 是否有更多游戏
        public static bool isMoreGame()
        {
            return LyGames_c.Welvabex_Games_isMoreGame();
        }
        
        // 打开更多游戏
        public static void openMoreGame()
        {
            LyGames_c.Welvabex_Games_openMoreGame();
        }
        
        // 判断是否有退出界面
        public static bool isExitGame()
        {
            return LyGames_c.Welvabex_Games_isExitGame();
        }
        
        // 打开退出界面
        public static void openExitGame(OpenExitGameCallback openExitGameCallback)
        {
            s_openExitGameCallback = openExitGameCallback;
            LyGames_c.Welvabex_Games_openExitGame(s_COpenExitGameCallback);
        }
        
        /// <summary>
        /// 判断是否有给个好评功能
        /// </summary>
        /// <returns></returns>
        public static bool isComment()
        {
            return LyGames_c.Welvabex_Games_isComment();
        }

        /// <summary>
        /// 打开评论
        /// </summary>
        /// <param name="onJumpReturnCallback">On jump return callback.</param>
        public static bool openComment(OnJumpReturnCallback onJumpReturnCallback)
        {
            s_onOpenCommentReturnCallback = onJumpReturnCallback;
            return LyGames_c.Welvabex_Games_openComment(s_COnOpenCommentReturnCallback);
        }
        
        /// <summary>
        /// 检查跳转市场
        /// </summary>
        /// <returns></returns>
        public static bool checkJumpMarket()
        {
            return LyGames_c.Welvabex_Games_checkJumpMarket();
        }
        
        /// <summary>
        /// 检查跳转市场
        /// </summary>
        /// <returns></returns>
        public static bool checkJumpMarket(int jumpType)
        {
            return LyGames_c.Welvabex_Games_checkJumpMarket();
        }
        
        /// <summary>
        /// 跳转市场
        /// </summary>
        public static bool jumpMarket(OnJumpReturnCallback onJumpReturnCallback)
        {
            s_onJumpReturnCallback = onJumpReturnCallback;
            return LyGames_c.Welvabex_Games_jumpMarket(s_COnJumpReturnCallback);
        }

        /// <summary>
        /// 跳转市场
        /// </summary>
        public static bool jumpMarket(OnJumpReturnCallback onJumpReturnCallback, int jumpType)
        {
            s_onJumpReturnCallback = onJumpReturnCallback;
            return LyGames_c.Welvabex_Games_jumpMarket2(s_COnJumpReturnCallback, jumpType);
        }

        /// <summary>
        /// 跳转市场
        /// </summary>
        public static bool jumpMarket(OnJumpReturnCallback onJumpReturnCallback, int jumpType, string packageName)
        {
            s_onJumpReturnCallback = onJumpReturnCallback;
            return LyGames_c.Welvabex_Games_jumpMarket3(s_COnJumpReturnCallback, jumpType, packageName);
        }

        /// <summary>
        /// 检查是否有维护弹窗
        /// </summary>
        public static bool isWhShare()
        {
            return LyGames_c.Welvabex_Games_isWhShare();
        }

        /// <summary>
        /// 获取维护弹窗图标
        /// </summary>
        public static string getWhShareIconPath()
        {
            StringBuilder sb = new StringBuilder(128);
            LyGames_c.Welvabex_Games_getWhShareIconPath(sb, 128);
            String path = sb.ToString();
            if (!String.IsNullOrEmpty(path))
            {
                path = "file:///" + path;
            }
            return path;
        }

        /// <summary>
        /// 打开维护弹窗
        /// </summary>
        public static bool openWhShare()
        {
            return LyGames_c.Welvabex_Games_openWhShare();
        }

        /// <summary>
        /// 检查是否为敏感词
        /// </summary>
        public static bool isBadWord(String text)
        {
            return LyGames_c.Welvabex_Games_isBadWord(text);
        }

        /// <summary>
        /// 暂停音乐
        /// </summary>
        /// <param name="onPauseMusicFunc">On pause music func.</param>
        public static void onPauseMusic(OnPauseMusicFunc onPauseMusicFunc)
		{
			s_onPauseMusicFunc = onPauseMusicFunc;
			LyGames_c.Welvabex_Games_onPauseMusic(s_COnPauseMusicFunc);
		}

        /// <summary>
        /// 恢复音乐
        /// </summary>
        /// <param name="onResumeMusicFunc">On resume music func.</param>
		public static void onResumeMusic(OnResumeMusicFunc onResumeMusicFunc)
		{
			s_onResumeMusicFunc = onResumeMusicFunc;
			LyGames_c.Welvabex_Games_onResumeMusic(s_COnResumeMusicFunc);
		}

        /// <summary>
        /// 是否有震动器
        /// </summary>
		public static bool hasVibrator()
		{
            return LyGames_c.Welvabex_Games_hasVibrator();
		}

        /// <summary>
        /// 震动
        /// </summary>
        /// <param name="milliseconds">震动时间，毫秒</param>
        /// <param name="amplitude">振幅 1至255（iOS不支持振幅，传-1）</param>
		public static void vibrate(int milliseconds, int amplitude = -1)
		{
            LyGames_c.Welvabex_Games_vibrate(milliseconds, amplitude);
		}

        /// <summary>
        /// 取消震动
        /// </summary>
		public static void cancelVibrate()
		{
            LyGames_c.Welvabex_Games_cancelVibrate();
		}
        
        /// <summary>
        /// 获取用户唯一标识
        /// </summary>
        /// <returns>The user identifier.</returns>
        public static String getUserId()
        {
            StringBuilder sb = new StringBuilder(1024);
            LyGames_c.Welvabex_Games_getUserId(sb, 1024);
            return sb.ToString();
        }

        /// <summary>
        /// 获取设备唯一标识
        /// </summary>
        /// <returns>The device identifier.</returns>
        public static String getDeviceId()
        {
            StringBuilder sb = new StringBuilder(1024);
            LyGames_c.Welvabex_Games_getDeviceId(sb, 1024);
            return sb.ToString();
        }
        
        /// <summary>
        /// 获取设备型号
        /// </summary>
        public static String getModel()
        {
            StringBuilder sb = new StringBuilder(1024);
            LyGames_c.Welvabex_Games_getModel(sb, 1024);
            return sb.ToString();
        }
        
        /// <summary>
        /// 获取操作系统版本号
        /// </summary>
        public static String getOSVersion()
        {
            StringBuilder sb = new StringBuilder(1024);
            LyGames_c.Welvabex_Games_getOSVersion(sb, 1024);
            return sb.ToString();
        }
        
        /// <summary>
        /// 获取应用包名
        /// </summary>
        public static String getPackageName()
        {
            StringBuilder sb =  new StringBuilder(1024);
            LyGames_c.Welvabex_Games_getPackageName(sb, 1024);
            return sb.ToString();
        }
        
        /// <summary>
        /// 获取应用名字
        /// </summary>
        public static String getAppName()
        {
            StringBuilder sb = new StringBuilder(1024);
            LyGames_c.Welvabex_Games_getAppName(sb, 1024);
            return sb.ToString();
        }
        
        /// <summary>
        /// 获取版本名
        /// </summary>
        /// <returns></returns>
        public static String getVersionName()
        {
            StringBuilder sb = new StringBuilder(1024);
            LyGames_c.Welvabex_Games_getVersionName(sb, 1024);
            return sb.ToString();
        }

        /// <summary>
        /// 获取版本号
        /// </summary>
        public static String getVersionCode()
        {
            StringBuilder sb = new StringBuilder(1024);
            LyGames_c.Welvabex_Games_getVersionCode(sb, 1024);
            return sb.ToString();
        }

        /// <summary>
        /// 获取Appid
        /// </summary>
        public static String getAppid()
        {
            StringBuilder sb = new StringBuilder(1024);
            LyGames_c.Welvabex_Games_getAppid(sb, 1024);
            return sb.ToString();
        }
        
        /// <summary>
        /// 获取项目Id
        /// </summary>
        public static String getPrjectId()
        {
            StringBuilder sb = new StringBuilder(1024);
            LyGames_c.Welvabex_Games_getPrjectId(sb, 1024);
            return sb.ToString();
        }
        
        /// <summary>
        /// 获取渠道Id
        /// </summary>
        public static String getChannelId()
        {
            StringBuilder sb = new StringBuilder(1024);
            LyGames_c.Welvabex_Games_getChannelId(sb, 1024);
            return sb.ToString();
        }
        
        /// <summary>
        /// 获取推啊推广应用数据
        /// </summary>
        /// <param name="position">YK，ZR，CP，CP_YX，GG，TC，JK，QP，MF，H5，ZRHJ，SLC, ZS, CPZSD, HK, BIRD, TZQ, DLSZ, PUSH, MENU, SQKJ</param>
        public static IPromoteAppData fetchPromoteAppData(String position)
        {
            IPromoteAppData promoteAppData = null;
            int tuia_id = LyGames_c.Welvabex_Games_fetchPromoteAppData(position);
            if (tuia_id > 0)
            {
                promoteAppData = new PromoteAppData(tuia_id);
            }
            return promoteAppData;
        }

	}
}
