/*
 * Picks the top and bottom background colours from a table of four pairs, indexed by
 * (CurrentLevelID - 1) % 4, so level 1 gets the first pair and level 6 gets the second. With
 * byLevel false the first pair is always used. CurrentLevelID must be at least 1, or the index
 * would be negative.
 */
using UnityEngine;

namespace EvriDor.Managers
{
    /* 背景颜色：按关卡从颜色表取上下两种颜色 */
    public class YTDD_MatColorManager : WSingleton<YTDD_MatColorManager>
    {
        public Color BgTopColor;
        public Color BgBottomColor;

        // 每关的上方和下方颜色，关卡循环使用
        private Color[,] bgColors =
        {
            { new Color(0.36f, 0.78f, 0.96f), new Color(0.16f, 0.32f, 0.72f) },
            { new Color(0.98f, 0.69f, 0.42f), new Color(0.85f, 0.26f, 0.38f) },
            { new Color(0.55f, 0.91f, 0.62f), new Color(0.10f, 0.52f, 0.47f) },
            { new Color(0.80f, 0.62f, 0.98f), new Color(0.35f, 0.20f, 0.66f) },
        };

        /* byLevel为true时取当前关卡的颜色，否则取第一组 */
        public void SetBackgroundColor(bool byLevel)
        {
            int index = byLevel ? (YTDD_DataManager.Instance.CurrentLevelID - 1) % bgColors.GetLength(0) : 0;
            BgTopColor = bgColors[index, 0];
            BgBottomColor = bgColors[index, 1];
        }
    }
}
