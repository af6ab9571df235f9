/*
 * Holds the current game mode and game state and moves between states. OnRestartGame resets the
 * round values on the global manager and the player, hides the level panels, shows the level UI,
 * enters Play and, in Story mode, starts the opening cut-scene. Revival goes through diamonds or a
 * rewarded video and then back to Play. OnGameExit quits directly or after the player confirms.
 */
using UnityEngine;
using welvabex;
using EvriDor.UI;

namespace EvriDor.Managers
{
    /* 游戏流程：模式和状态的切换 */
    public class YTDD_GameController : MonoBehaviour
    {
        public enum GameMode
        {
            Level,                     // 关卡模式
            /// <summary>
            /// Classic shares Level's value, so any comparison with Classic also matches Level
            /// rounds.
            /// </summary>
            Classic = Level,           // 经典模式，即关卡模式
            Infinite,                  // 无限模式
            Story,                     // 剧情模式
        }

        public enum GameState
        {
            Normal,                    // 主界面
            Play,                      // 游戏中
            End,                       // 结束
            CutScene,                  // 过场动画
        }

        public GameMode CurrentGameMode;
        public GameState CurGameState;

        public void OnNormal()
        {
            CurGameState = GameState.Normal;
        }

        /* 按当前模式开始新的一局 */
        public void OnRestartGame()
        {
            YTDD_GlobalManager glbMgr = YTDD_GlobalManager.Instance;
            // Resetting through the score setters cannot lower the stored high scores, because
            // each setter keeps the maximum.
            glbMgr.PlayerScore = 0;
            glbMgr.PlayerIniScore = 0;
            glbMgr.PlayerIniTime = 0;
            glbMgr.playerScript.IsLevelPass = false;
            glbMgr.playerScript.CurrentCollectedDiamond = 0;

            // The end panels are hidden before the level UI is switched on, so a new round never
            // opens on a leftover pause, fail, win or revive panel.
            LevelUI levelUI = glbMgr.resMgr.levelUIGO.GetComponent<LevelUI>();
            levelUI.pauseUI.gameObject.SetActive(false);
            levelUI.failUI.gameObject.SetActive(false);
            levelUI.winUI.gameObject.SetActive(false);
            levelUI.revivePanel.gameObject.SetActive(false);
            glbMgr.resMgr.levelUIGO.SetActive(true);

            OnPlayGame();
            Debug.Log("Round starts: " + CurrentGameMode + (glbMgr.isSprintOnStart ? ", sprint on start" : string.Empty));
            if (CurrentGameMode == GameMode.Story)
            {
                levelUI.cutScene.PlayOpeningCutScene();
            }
        }

        public void OnPlayGame()
        {
            CurGameState = GameState.Play;
        }

        /* 复活：花50钻石 */
        public void OnReviveByDiamond()
        {
            // Passes -50 to GameRank.addSelfGoods and revives straight after the call.
            GameRank.addSelfGoods(Tools.Tools.mode_id, 1001, -50, 0);
            OnRevive("50 diamonds");
        }

        /* 复活：看完视频才复活，提前关闭则继续倒计时 */
        public void OnReviveByVideo()
        {
            LyAds.openAd("level_fail_vedio", null, isReward =>
            {
                // Only a finished reward revives the player. Otherwise nothing here changes, and
                // the revive panel stays open.
                if (isReward)
                {
                    OnRevive("video");
                }
            });
        }

        private void OnRevive(string by)
        {
            // The revive panel is hidden before the state returns to Play.
            YTDD_GlobalManager.Instance.resMgr.levelUIGO.GetComponent<LevelUI>().revivePanel.gameObject.SetActive(false);
            OnPlayGame();
            Debug.Log("Round revived: " + by);
        }

        public void OnGameEnd()
        {
            CurGameState = GameState.End;
        }

        public void OnCutScene()
        {
            CurGameState = GameState.CutScene;
        }

        /* 有退出界面时由玩家确认，否则直接退出 */
        public void OnGameExit()
        {
            if (LyGames.isExitGame())
            {
                LyGames.openExitGame(isConfirmExit =>
                {
                    if (isConfirmExit)
                    {
                        Application.Quit();
                    }
                });
            }
            else
            {
                Application.Quit();
            }
        }
    }
}
