/*
 * Stand-in of the game's ranking (GameRank) and daily sign-in (GameSign) server: one record per
 * mode and user id, in memory and, when Application.persistentDataPath is set, in
 * welvabex-server.json there. The ranking's other players come from welvabex.json. Callbacks come
 * from a worker thread through LyThread.runOnAppMainThread.
 */
using System;
using System.Collections.Generic;
using System.Globalization;
using System.IO;
using System.Linq;
using System.Text.Json;

namespace welvabex
{
    internal class UserRecord
    {
        public string userName = "";
        public int sex;
        public string headImgUrl = "0";
        public string score_week = "";
        public string weekDate = "";        // 周最高分所在那一周的周一
        public string score_all = "0";
        public Dictionary<int, int> goods = new Dictionary<int, int> { { 1001, 0 } };
        public string lastSignDate = "";
        public int signNum;
    }

    internal static class GameServer
    {
        private static Dictionary<string, UserRecord> s_records;
        private static Dictionary<int, UserInfo> s_infos = new Dictionary<int, UserInfo>();

        private static string file
        {
            get { return string.IsNullOrEmpty(UnityEngine.Application.persistentDataPath) ? null : Path.Combine(UnityEngine.Application.persistentDataPath, "welvabex-server.json"); }
        }

        // 清空内存状态，有存档时读回
        internal static void reload()
        {
            s_records = file != null && File.Exists(file)
                ? JsonSerializer.Deserialize<Dictionary<string, UserRecord>>(File.ReadAllText(file), SdkLoader.json)
                : new Dictionary<string, UserRecord>();
            s_infos.Clear();
        }

        internal static void save()
        {
            if (file != null)
            {
                File.WriteAllText(file, JsonSerializer.Serialize(s_records, SdkLoader.json));
            }
        }

        // 本机用户在该模式的记录
        internal static UserRecord self(int modeId)
        {
            if (s_records == null)
            {
                reload();
            }
            string key = modeId + "/" + SdkLoader.settings.userId;
            UserRecord record;
            if (!s_records.TryGetValue(key, out record))
            {
                s_records[key] = record = new UserRecord();
            }
            return record;
        }

        // 本机用户在该模式的用户信息：同一个对象，随记录更新，如 SDK 里已登录的用户
        internal static UserInfo info(int modeId)
        {
            UserRecord record = self(modeId);
            UserInfo info;
            if (!s_infos.TryGetValue(modeId, out info))
            {
                s_infos[modeId] = info = new UserInfo();
            }
            info.userId = SdkLoader.settings.userId;
            info.userName = record.userName;
            info.sex = record.sex;
            info.headImgUrl = record.headImgUrl;
            info.score_week = weekScore(record);
            info.score_all = record.score_all;
            return info;
        }

        internal static string date(DateTime day)
        {
            return day.ToString("yyyy-MM-dd", CultureInfo.InvariantCulture);
        }

        // 本周一
        internal static string weekDate()
        {
            DateTime today = SdkLoader.today;
            return date(today.AddDays(-(((int)today.DayOfWeek + 6) % 7)));
        }

        // 上一周的周分数算作没有
        internal static string weekScore(UserRecord record)
        {
            return record.weekDate == weekDate() ? record.score_week : "";
        }
    }

    public static class GameRank
    {
        public delegate void SubmitUserInfoCallback(int retcode);
        public delegate void SubmitRankScoreCallback(int retcode);

        #region 用户信息

        public static UserInfo getSelfInfo(int modeId)
        {
            return GameServer.info(modeId);
        }

        // 保存名字、性别和头像；0 成功
        public static void submitUserInfo(int modeId, UserInfo info, SubmitUserInfoCallback callback)
        {
            SdkLoader.serve(() =>
            {
                UserRecord record = GameServer.self(modeId);
                record.userName = info.userName ?? "";
                record.sex = info.sex;
                record.headImgUrl = info.headImgUrl;
                GameServer.save();
                GameServer.info(modeId);
                LyThread.runOnAppMainThread(() => callback(0));
            });
        }

        // 周最高分和总最高分各保留较高的；0 成功，1 分数不是数字
        public static void submitRankScore(int modeId, string score, SubmitRankScoreCallback callback)
        {
            SdkLoader.serve(() =>
            {
                int retcode = 1;
                long value;
                if (long.TryParse(score, out value))
                {
                    UserRecord record = GameServer.self(modeId);
                    string week = GameServer.weekScore(record);
                    if (week == "" || value > long.Parse(week))
                    {
                        record.score_week = value.ToString();
                        record.weekDate = GameServer.weekDate();
                    }
                    if (record.score_all == "" || value > long.Parse(record.score_all))
                    {
                        record.score_all = value.ToString();
                    }
                    GameServer.save();
                    GameServer.info(modeId);
                    retcode = 0;
                }
                LyThread.runOnAppMainThread(() => callback(retcode));
            });
        }

        #endregion

        #region 物品

        public static int getSelfGoods(int modeId, int goodsId, int defaultValue)
        {
            int count;
            return GameServer.self(modeId).goods.TryGetValue(goodsId, out count) ? count : defaultValue;
        }

        // type：调用方都传 0，替身不用
        public static void addSelfGoods(int modeId, int goodsId, int count, int type)
        {
            Dictionary<int, int> goods = GameServer.self(modeId).goods;
            goods[goodsId] = (goods.ContainsKey(goodsId) ? goods[goodsId] : 0) + count;
            GameServer.save();
        }

        #endregion

        #region 排行榜

        // 周榜：本周有分数的玩家，分数高的在前，名次从 1 开始；游戏只用 "week"
        public static List<RankItem> getRankList(int modeId, string rankType)
        {
            List<RankItem> list = new List<RankItem>();
            if (rankType != "week")
            {
                return list;
            }
            foreach (WelvabexSettings.Player player in SdkLoader.settings.players)
            {
                list.Add(new RankItem { userId = player.userId, userName = player.name, sex = player.sex, headImgUrl = player.head.ToString(), score = player.weekScore.ToString() });
            }
            UserInfo self = getSelfInfo(modeId);
            if (self.score_week != "")
            {
                list.Add(new RankItem { userId = self.userId, userName = self.userName, sex = self.sex, headImgUrl = self.headImgUrl, score = self.score_week });
            }
            list = list.OrderByDescending(item => long.Parse(item.score)).ToList();
            for (int i = 0; i < list.Count; i++)
            {
                list[i].rankId = i + 1;
            }
            return list;
        }

        // 不在榜上时 -1
        public static int getSelfRankId(int modeId, string rankType)
        {
            RankItem item = getRankList(modeId, rankType).Find(rank => rank.userId == SdkLoader.settings.userId);
            return item == null ? -1 : item.rankId;
        }

        #endregion
    }

    public static class GameSign
    {
        public delegate void SignCallback(int retCode);

        public static bool isNeedSign(int modeId)
        {
            return GameServer.self(modeId).lastSignDate != getCurrentDate();
        }

        // 0 签到成功，1 今天已签过
        public static void sign(int modeId, SignCallback callback)
        {
            SdkLoader.serve(() =>
            {
                int retCode = 1;
                if (isNeedSign(modeId))
                {
                    UserRecord record = GameServer.self(modeId);
                    record.lastSignDate = getCurrentDate();
                    record.signNum++;
                    GameServer.save();
                    retCode = 0;
                }
                LyThread.runOnAppMainThread(() => callback(retCode));
            });
        }

        public static int getSignNum(int modeId)
        {
            return GameServer.self(modeId).signNum;
        }

        public static void resetSignNum(int modeId)
        {
            GameServer.self(modeId).signNum = 0;
            GameServer.save();
        }

        // 上次签到到今天的天数；从未签到为 0
        public static int getLastAndCurrentIntervalSignDay(int modeId)
        {
            string last = getLastSignDate(modeId);
            if (last == "")
            {
                return 0;
            }
            return (SdkLoader.today - DateTime.ParseExact(last, "yyyy-MM-dd", CultureInfo.InvariantCulture)).Days;
        }

        public static string getLastSignDate(int modeId)
        {
            return GameServer.self(modeId).lastSignDate;
        }

        public static string getCurrentDate()
        {
            return GameServer.date(SdkLoader.today);
        }
    }
}
