/*
 * Types that report the outcome of a share attempt, its result and reason, through a callback
 * delegate.
 */
namespace welvabex
{
    public struct ShareResponse
    {
        public ShareResult shareResult;
        public string reason;
    }

    public enum ShareResult
    {
        /// <summary>
        /// Success is zero, so a default ShareResponse reads as Success.
        /// </summary>
        Success,
        Fail,
        Cancel
    }

    public delegate void ShareResponseCallback(ShareResponse shareResponse);

    public enum SharePlatform
    {
        WeChat = 1, // 微信
        WeChat_Circle, // 微信朋友圈
        WeChat_Favorite, // 微信收藏
        QQ, // QQ
        QZONE // QQ空间
    }
}
