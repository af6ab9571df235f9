/*
 * Holds one leaderboard row: rank, user identity, sex, avatar URL, and the score kept as a string.
 */
namespace welvabex
{
    /// <summary>
    /// 排行榜一行（RankItem_c 的托管版本）
    /// </summary>
    public class RankItem
    {
        public int rankId;
        public string userId;
        public string userName;
        public int sex;
        public string headImgUrl;
        public string score;
    }
}
