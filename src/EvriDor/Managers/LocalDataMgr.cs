/*
 * Keeps two kinds of dated state in PlayerPrefs: a deadline string per skin under
 * "VideoSkinDeadline_" plus the skin name, and the year, month and day of the last lottery spin.
 * Awake turns the stored day into LotteryFrequency, and SetLotteryDateTime writes today so a later
 * Awake on the same day gives 0. Deadlines are written and read in DateFormat with the invariant
 * culture, so CheckVideoSkin parses exactly what SetVideoSkinTime stored.
 */
using System;
using System.Globalization;
using UnityEngine;

namespace EvriDor.Managers
{
    /* 本地数据：限时皮肤的截止时间和抽奖日期 */
    public class LocalDataMgr : WSingleton<LocalDataMgr>
    {
        private const string DateFormat = "yyyy-MM-dd HH:mm:ss";

        // 开始游戏时：上次抽奖不是今天，今天的免费抽奖还在
        private void Awake()
        {
            DateTime now = DateTime.Now;
            // Missing keys read as 0, so on a first run no day matches and the free spin is
            // granted.
            bool spunToday = PlayerPrefs.GetInt("Year") == now.Year && PlayerPrefs.GetInt("Month") == now.Month && PlayerPrefs.GetInt("Day") == now.Day;
            PlayerPrefs.SetInt("LotteryFrequency", spunToday ? 0 : 1);
        }

        // 看视频或抽奖解锁的皮肤限时一天
        public void SetVideoSkinTime(string skin)
        {
            SetVideoSkinDeadline(skin, DateTime.Now.AddDays(1).ToString(DateFormat, CultureInfo.InvariantCulture));
        }

        // 空字符串清除截止时间
        public void SetVideoSkinDeadline(string skin, string deadline)
        {
            PlayerPrefs.SetString("VideoSkinDeadline_" + skin, deadline);
        }

        // 截止时间已设置且已过期
        public bool CheckVideoSkin(string skin)
        {
            DateTime deadline;
            // A missing or unparsable value fails TryParseExact, so a cleared deadline counts as
            // not expired.
            return DateTime.TryParseExact(PlayerPrefs.GetString("VideoSkinDeadline_" + skin), DateFormat, CultureInfo.InvariantCulture, DateTimeStyles.None, out deadline)
                && DateTime.Now > deadline;
        }

        // 记录今天已抽奖
        public void SetLotteryDateTime()
        {
            PlayerPrefs.SetInt("Year", DateTime.Now.Year);
            PlayerPrefs.SetInt("Month", DateTime.Now.Month);
            PlayerPrefs.SetInt("Day", DateTime.Now.Day);
        }
    }
}
