/*
 * Holds mode_id, the mode number that the data manager and game controller pass to GameRank.
 */
namespace EvriDor.Tools
{
    public static class Tools
    {
        public const int mode_id = 1;          // 排行和签到服务的模式编号
    }
}
