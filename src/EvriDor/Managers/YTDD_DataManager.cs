/*
 * Holds the player's server-side user info, which Awake fetches through GameRank.getSelfInfo with
 * Tools.mode_id. It also holds the seven sign-in rewards and the weekly ranking, which is fetched
 * again on every read. CurrentLevelID and CurrentSkinIndex live in PlayerPrefs, and setting the
 * skin index also loads the ball's material, effect material and two particle systems for that
 * skin.
 */
using System.Collections.Generic;
using UnityEngine;
using welvabex;

namespace EvriDor.Managers
{
    /* 数据管理：用户信息、周榜、签到奖励、关卡和皮肤 */
    public class YTDD_DataManager : WSingleton<YTDD_DataManager>
    {
        public static bool allowAwakenAds = true;       // 回到游戏时是否弹插屏广告

        public UserInfo UserInfo;                       // 服务器上的用户信息
        /// <summary>
        /// Seven entries, one per day of the week, so the seventh day pays 100.
        /// </summary>
        public int[] Diamond_SignInRewards = { 10, 20, 30, 40, 50, 60, 100 };   // 一周7天的签到钻石

        public Material CurrentBallMat;                 // 当前小球材质
        public Material CurrentBallEffMat;              // 当前小球特效材质
        public ParticleSystem CurrentBallSplash;        // 当前小球溅射粒子
        public ParticleSystem CurrentBallBloodBlock;    // 当前小球血块粒子

        private void Awake()
        {
            UserInfo = GameRank.getSelfInfo(Tools.Tools.mode_id);
        }

        // 周榜每次都从服务器读取，刚提交的分数也能显示
        public List<RankItem> WeekRankInfo
        {
            // Every read makes a new service call, so read it once into a local when it is needed
            // more than once.
            get { return GameRank.getRankList(Tools.Tools.mode_id, "week"); }
        }

        public int CurrentLevelID
        {
            // Defaults to 1, so levels count from 1. YTDD_MatColorManager subtracts 1 before using
            // it as an index.
            get { return PlayerPrefs.GetInt("CurrentLevelID", 1); }
            set { PlayerPrefs.SetInt("CurrentLevelID", value); }
        }

        // 设置当前皮肤时同时换上它的材质和粒子
        public int CurrentSkinIndex
        {
            get { return PlayerPrefs.GetInt("CurrentSkinIndex"); }
            set
            {
                PlayerPrefs.SetInt("CurrentSkinIndex", value);
                // value must be a valid index into YTDD_SkinData.skinName, which runs from 0 to 5.
                string skin = YTDD_SkinData.skinName[value];
                YTDD_ResourcesManager resMgr = YTDD_ResourcesManager.Instance;
                // For skin "Football" these load Materials/PlayerBall/Football,
                // Materials/BallEffect/Football, Particles/splash_Football and
                // Particles/bloodBlock_Football.
                CurrentBallMat = resMgr.GetMaterial("PlayerBall/" + skin);
                CurrentBallEffMat = resMgr.GetBallEffMat(skin);
                CurrentBallSplash = resMgr.CreateParticleSystem("splash_" + skin);
                CurrentBallBloodBlock = resMgr.CreateParticleSystem("bloodBlock_" + skin);
            }
        }
    }
}
