/*
 * Central hub that holds the manager references YTDD_GameStart.Run fills in, plus the numbers of
 * the current round. The two score properties keep round scores in fields but push any new maximum
 * into the PlayerPrefs high scores on every set, so a reset to 0 keeps the record. Awake installs
 * the awaken listener.
 */
using UnityEngine;
using welvabex;
using EvriDor.UI;

namespace EvriDor.Managers
{
    /* 全局管理：各管理器的引用和一局的数值 */
    public class YTDD_GlobalManager : WSingleton<YTDD_GlobalManager>
    {
        public YTDD_GameController gameCtrl;           // 游戏流程
        public YTDD_SoundManager soundMgr;             // 声音
        public YTDD_ResourcesManager resMgr;           // 资源
        public YTDD_DataManager dataMgr;               // 数据
        public YTDD_PlayerController playerScript;     // 玩家小球
        public MainUI mainUiScript;                    // 主界面

        public float PlayerIniTime;                    // 无限模式本局时长
        public bool IsClassical;                       // 是否经典模式
        public bool isSprintOnStart;                   // 开局是否冲刺

        private int playerScore;
        private int playerIniScore;

        private void Awake()
        {
            // SDK的回调需要在主线程执行
            LyThread.init();
            // 从后台回到游戏时弹插屏广告，跳转市场前会关掉一次
            LyGames.setOnAwakenListener(() =>
            {
                // A cleared flag skips one awaken ad. The flag is then set back to true, so the
                // next return to the game shows the ad again.
                if (YTDD_DataManager.allowAwakenAds)
                {
                    LyAds.openAd("awaken", null, null);
                }
                YTDD_DataManager.allowAwakenAds = true;
            });
        }

        // 关卡模式本局分数，超过最高分时记下
        public int PlayerScore
        {
            get { return playerScore; }
            set
            {
                playerScore = value;
                // For example, a high score of 300 stays 300 when 120 is set, and becomes 450 when
                // 450 is set.
                PlayerHighestScore = System.Math.Max(PlayerHighestScore, value);
            }
        }

        // 无限模式本局分数，超过最高分时记下
        public int PlayerIniScore
        {
            get { return playerIniScore; }
            set
            {
                playerIniScore = value;
                PlayerIniHighScr = System.Math.Max(PlayerIniHighScr, value);
            }
        }

        public int PlayerHighestScore
        {
            // Reads 0 until a score has been stored.
            get { return PlayerPrefs.GetInt("PlayerHighestScore"); }
            set { PlayerPrefs.SetInt("PlayerHighestScore", value); }
        }

        public int PlayerIniHighScr
        {
            get { return PlayerPrefs.GetInt("PlayerIniHighScr"); }
            set { PlayerPrefs.SetInt("PlayerIniHighScr", value); }
        }
    }
}
