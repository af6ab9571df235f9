/*
 * Holds a user's identity, sex and avatar URL, with the weekly and all-time scores kept as
 * strings.
 */
namespace welvabex
{
    /// <summary>
    /// 用户信息（UserInfo_c 的托管版本）
    /// </summary>
    public class UserInfo
    {
        public string userId;
        public string userName;
        public int sex;
        public string headImgUrl;
        public string score_week;
        public string score_all;
    }
}
