/*
 * Declares the callback signatures for splash finish, foreground and background changes, wake-up,
 * exit confirmation, return from market pages, music pause and resume, native share results and
 * ads.
 */
namespace welvabex
{
    // 启动、前后台和唤醒监听器
    public delegate void OnSplashScreenFinishListener();
    public delegate void OnBecameForegroundListener();
    public delegate void OnBecameBackgroundListener();
    public delegate void OnAwakenListener();

    // 退出界面：玩家是否确认退出
    public delegate void OpenExitGameCallback(bool isConfirmExit);

    // 从市场或评论页返回
    public delegate void OnJumpReturnCallback();

    // 暂停、恢复音乐
    public delegate void OnPauseMusicFunc();
    public delegate void OnResumeMusicFunc();

    // 原生分享结果：ShareResult 的整数值和原因
    public delegate void CShareResponseCallback(int result, string reason);

    // 广告：是否打开成功；关闭时是否给奖励
    public delegate void OpenAdResultCallback(bool isSuccess);
    /// <summary>
    /// Reports when the ad closes whether a reward is due; OpenAdResultCallback only reports
    /// whether the ad opened.
    /// </summary>
    public delegate void OnAdCloseCallback(bool isReward);
}
