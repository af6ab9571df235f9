/*
 * Describes the skins as parallel arrays indexed by skin number: skinName, the display text in
 * conditionsChn and the unlock rule in conditions. The arrays must keep the same length and order.
 * GetSkinConditions pairs names with rules. itemNum is 12 slots, so with 6 skins, 6 slots show as
 * not on sale.
 */
using System.Collections.Generic;

namespace EvriDor.Managers
{
    /* 皮肤数据：名字、解锁条件和格子数 */
    public class YTDD_SkinData
    {
        public enum ItemShowType
        {
            HasGet,                    // 已获得
            NoGet,                     // 未获得
            NoSale,                    // 敬请期待
        }

        // 第0个是免费的默认皮肤
        public static string[] skinName = { "Default", "Football", "Basketball", "Minions", "Watermelon", "Planet" };

        // 格子数，多出皮肤数的格子显示为敬请期待
        public static int itemNum = 12;

        // 每个皮肤的解锁说明
        public static string[] conditionsChn =
        {
            "默认皮肤",
            "通过第5关解锁",
            "通过第10关解锁",
            "通过第30关或给个好评解锁",
            "无限模式累计500分解锁",
            "无限模式累计2000分解锁",
        };

        // 皮肤名 -> "Level,N"、"IniScore,N"，免费的为空
        private static string[] conditions = { "", "Level,5", "Level,10", "Level,30", "IniScore,500", "IniScore,2000" };

        public static Dictionary<string, string> GetSkinConditions()
        {
            Dictionary<string, string> dic = new Dictionary<string, string>();
            for (int i = 0; i < skinName.Length; i++)
            {
                // Add throws on a duplicate skin name, and a conditions array shorter than
                // skinName would run out of range here.
                dic.Add(skinName[i], conditions[i]);
            }
            return dic;
        }
    }
}
