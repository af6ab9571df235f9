/*
 * Exposes the native quick-share feature: the availability checks pass straight through to native
 * calls, while quickShare adapts the caller's ShareResponseCallback into the native callback
 * shape. The static list keeps each adapter referenced until it has run once, after which the
 * adapter removes itself.
 */
using System.Collections.Generic;

namespace welvabex
{
    public class LyShare
    {
        private static List<CShareResponseCallback> s_cShareResponseCallbacks = new List<CShareResponseCallback>();
    
#region 检查是否开启快捷分享功能

        public static bool isEnableShare()
        {
            return LyShare_c.Welvabex_Share_isEnableShare();
        }
    
#endregion
    
#region 检查是否支持快捷分享

        public static bool isSupportShare() {
            return LyShare_c.Welvabex_Share_isSupportShare();
        }
        
        /// <summary>
        /// The enum is passed to native as its underlying int value.
        /// </summary>
        public static bool isSupportShare(SharePlatform sharePlatform) {
            return LyShare_c.Welvabex_Share_isSupportShare2((int)sharePlatform);
        }
    
#endregion
    
#region 快捷分享
        
        public static void quickShare(ShareResponseCallback shareResponseCallback)
        {
            CShareResponseCallback cShareResponseCallback = null;
            if (shareResponseCallback != null)
            {
                // Casts the native int result to ShareResult and pairs it with the reason text
                // before calling the caller.
                cShareResponseCallback = delegate(int result, string reason)
                {
                    ShareResponse shareResponse = new ShareResponse();
                    shareResponse.shareResult = (ShareResult)result;
                    shareResponse.reason = reason;
                    shareResponseCallback(shareResponse);
                    s_cShareResponseCallbacks.Remove(cShareResponseCallback);
                };
                s_cShareResponseCallbacks.Add(cShareResponseCallback);
            }
            // With no callback given, null goes to native and nothing is stored in the list.
            LyShare_c.Welvabex_Share_quickShare(cShareResponseCallback);
        }
    
    #endregion
    
    }
}
