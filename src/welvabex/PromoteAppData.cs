#if (UNITY_IOS || UNITY_IPHONE) && !UNITY_EDITOR
#define C_SDK
#elif UNITY_ANDROID && !UNITY_EDITOR
#define C_SDK
#endif

using System;
using System.Text;

namespace welvabex
{
    /// <summary>
    /// 推啊推广应用数据
    /// </summary>
    class PromoteAppData : IPromoteAppData
    {
        private int id = 0;
        
        public PromoteAppData(int id)
        {
            this.id = id;
        }
        
        ///<summary>
        ///获取标题
        ///</summary>
        public string getTitle()
        {
            StringBuilder sb = new StringBuilder(256);
            LyGames_c.Welvabex_Games_getPromoteAppTitle(id, sb, 256);
            return sb.ToString();
        }
        
        ///<summary>
        ///获取描述
        ///</summary>
        public string getDesc()
        {
            StringBuilder sb = new StringBuilder(256);
            LyGames_c.Welvabex_Games_getPromoteAppDesc(id, sb, 256);
            return sb.ToString();
        }
        
        ///<summary>
        /// 获取位置,YK，ZR，CP，CP_YX，GG，TC，JK，QP，MF，H5，ZRHJ，SLC, ZS, CPZSD, HK, BIRD, TZQ, DLSZ, PUSH, MENU, SQKJ
        ///</summary>
        public string getPosition()
        {
            StringBuilder sb = new StringBuilder(256);
            LyGames_c.Welvabex_Games_getPromoteAppPosition(id, sb, 256);
            return sb.ToString();
        }
        
        /// <summary>
        /// 获取图片地址
        /// </summary>
        public string getIconUrl()
        {
            StringBuilder sb = new StringBuilder(256);
            LyGames_c.Welvabex_Games_getPromoteAppIconUrl(id, sb, 256);
            return sb.ToString();
        }
        
        ///<summary>
        /// 获取图片路径
        ///</summary>
        public string getIconPath()
        {
            StringBuilder sb = new StringBuilder(256);
            LyGames_c.Welvabex_Games_getPromoteAppIconPath(id, sb, 256);
            string path = sb.ToString();
            if (!String.IsNullOrEmpty(path))
            {
                path = "file:///" + path;
            }
            return path;
        }
        
        // 打开应用
        public bool open()
        {
            return LyGames_c.Welvabex_Games_openPromoteApp(id);
        }
    }
}
