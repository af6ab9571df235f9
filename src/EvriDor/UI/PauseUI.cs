/*
 * Shows the pause overlay. On each enable it opens a mode-specific ad placement, turns off the
 * level's pause button, and fetches a "native_pause" native ad. When that ad exists, the ad panel
 * is shown, the buttons move to the bottom anchor, and the ad's icon, logo and text are downloaded
 * into it; otherwise the panel is hidden and the buttons move to the top. Clicks go through
 * OnBtnClicked, which logs analytics, resumes, restarts or returns to the menu, then hides this
 * overlay and destroys the native ad. OnDisable re-enables the pause button.
 */
using System.Collections.Generic;
using welvabex;
using UnityEngine;
using UnityEngine.SceneManagement;
using UnityEngine.UI;
using Rect = UnityEngine.Rect;
using EvriDor.Managers;
using EvriDor.Tools;

namespace EvriDor.UI
{
    public class PauseUI : MonoBehaviour, IMsgSender
    {
        /// <summary>
        /// Its pause button is switched off in OnEnable and back on in OnDisable, so it can't be
        /// pressed while this overlay is up.
        /// </summary>
        public LevelUI levelUiScript;
        // 声明对象
        private NativeAdData iNativeAdData;

        // 按钮
        public Button resumeBtn;    // 继续游戏
        public Button restartBtn;   // 重新开始
        public Button backMainBtn;  // 返回主页

        /// <summary>
        /// Its anchoredPosition is copied from BtnsTopPos when no native ad is shown, or from
        /// BtnsBottonPos when one is.
        /// </summary>
        public GameObject Btns;    //判断广告状态改变按钮的位置（上为-50onShow ,  下）
        /// <summary>
        /// Children are read by index: 0 icon Image, 1 title Text, 2 description Text, 3 logo
        /// Image; reordering them breaks CheckSDKButtonCoroutine.
        /// </summary>
        public GameObject AdsBtn;   //原生广告具体
        public GameObject imgLineMask;
        public Transform BtnsTopPos;
        public Transform BtnsBottonPos;

        /// <summary>
        /// Assigned in OnEnable; OnBtnClicked uses it without a null check.
        /// </summary>
        private YTDD_GlobalManager glbMgr;   // 获取全局脚本对象

        # region 游戏暂停原生广告

        private enum BtnType
        {
            continueBtn,                // 继续按钮
            restartBtn,                 // 重新开始按钮
            backMainBtn,                // 返回主菜单按钮
        }

        private void OnEnable()
        {
            glbMgr = YTDD_GlobalManager.Instance;
            // Without a global manager no placement ad opens, but the native ad setup below still
            // runs.
            if (glbMgr != null)
            {
                if (glbMgr.gameCtrl.CurrentGameMode == YTDD_GameController.GameMode.Level)
                {
                    // Level and Story both use the "pause" placement but log different events;
                    // Infinite uses "long_pause". No close callback is passed.
                    welvabex.LyAds.openAd("pause", (isSuccess) =>
                    {
                        if (isSuccess)
                        {
                            LyAnalytics.eventNum("count_pause");
                        }
                    }, null);
                }
                else if (glbMgr.gameCtrl.CurrentGameMode == YTDD_GameController.GameMode.Infinite)
                {
                    welvabex.LyAds.openAd("long_pause", (isSuccess) =>
                    {
                        if (isSuccess)
                        {
                            LyAnalytics.eventNum("count_long_pause");
                        }
                    }, null);
                }
                else if (glbMgr.gameCtrl.CurrentGameMode == YTDD_GameController.GameMode.Story)
                {
                    welvabex.LyAds.openAd("pause", (isSuccess) =>
                    {
                        if (isSuccess)
                        {
                            LyAnalytics.eventNum("count_story_pause");
                        }
                    }, null);
                }
            }

            levelUiScript.EnablePauseBtn(false);

            // The fetch happens before the preload, so a pause that finds nothing loaded shows no
            // native ad and requests one for a later fetch.
            iNativeAdData = LyAds.fetchNativeAdData("native_pause");
            if (LyAds.getLoadedNativeAdDataCount("native_pause") == 0)
            {
                LyAds.loadNativeAdData("native_pause", 1);
            }

            if (iNativeAdData != null)
            {
                AdsBtn.SetActive(true);
                imgLineMask.SetActive(false);
                // Moves the buttons down to make room for the native ad panel.
                Btns.GetComponent<RectTransform>().anchoredPosition = BtnsBottonPos.GetComponent<RectTransform>().anchoredPosition;
                LoadAds();
            }
            else
            {
                AdsBtn.SetActive(false);
                imgLineMask.SetActive(true);
                Btns.GetComponent<RectTransform>().anchoredPosition = BtnsTopPos.GetComponent<RectTransform>().anchoredPosition;
            }
        }

        /// <summary>
        /// 判断图标是否下载下来
        /// </summary>
        private System.Collections.IEnumerator CheckSDKButtonCoroutine()
        {
            var targetFile = new WWW(iNativeAdData.getIconUrl());
            var targetLogoFile = new WWW(iNativeAdData.getLogoUrl());


            // Waits for both the icon and the logo downloads before filling any child.
            yield return new WaitUntil(() => targetFile.isDone && targetLogoFile.isDone);
            var iconTexture = targetFile.texture;
            var iconSprite = Sprite.Create(iconTexture, new Rect(0, 0, iconTexture.width, iconTexture.height), new Vector2(0.5f, 0.5f));
            AdsBtn.transform.GetChild(0).GetComponent<Image>().sprite = iconSprite;
            AdsBtn.transform.GetChild(1).GetComponent<Text>().text = iNativeAdData.getTitle();
            AdsBtn.transform.GetChild(2).GetComponent<Text>().text = iNativeAdData.getDesc();

            var logoTexture = targetLogoFile.texture;
            var logoSprite = Sprite.Create(logoTexture, new Rect(0, 0, logoTexture.width, logoTexture.height), new Vector2(0.5f, 0.5f));
            AdsBtn.transform.GetChild(3).GetComponent<Image>().sprite = logoSprite;
            // Both requests are disposed only after their textures have been turned into sprites.
            targetFile.Dispose();
            targetLogoFile.Dispose();
        }

        private void LoadAds()
        {
            LyAnalytics.eventNum("count_native_pause");
            // Exposure is reported as soon as the panel is shown, before the images finish
            // loading.
            iNativeAdData.onExposured();
            StartCoroutine("CheckSDKButtonCoroutine");
            // Clearing first keeps repeated pauses from stacking click handlers, since this runs
            // on every enable that gets an ad.
            AdsBtn.GetComponent<Button>().onClick.RemoveAllListeners();
            AdsBtn.GetComponent<Button>().onClick.AddListener(() =>
            {
                iNativeAdData.onClicked();
            });
        }

        #endregion

        private void Start()
        {
            InitEvent();
        }

        /// <summary>
        /// Start runs once, and clearing before adding leaves exactly one handler per button.
        /// </summary>
        private void InitEvent()
        {
            // 清除所有事件
            resumeBtn.onClick.RemoveAllListeners();
            restartBtn.onClick.RemoveAllListeners();
            backMainBtn.onClick.RemoveAllListeners();

            resumeBtn.onClick.AddListener(() =>
            {
                OnBtnClicked(BtnType.continueBtn);
            });

            restartBtn.onClick.AddListener(() =>
            {
                OnBtnClicked(BtnType.restartBtn);
            });

            backMainBtn.onClick.AddListener(() =>
            {
                OnBtnClicked(BtnType.backMainBtn);
            });
        }

        /// <summary>
        /// After the chosen action, every case deactivates this overlay and destroys the current
        /// native ad data.
        /// </summary>
        private void OnBtnClicked(BtnType type)
        {
            switch (type)
            {
                case BtnType.continueBtn:
                    // 恢复播放（调用全局脚本方法）
                    glbMgr.gameCtrl.OnPlayGame();
                    break;
                case BtnType.restartBtn:
                    // Restarting counts as a failed level in Level mode. Infinite mode logs a
                    // game_score event with PlayerIniScore and PlayerIniTime cast to int.
                    if (glbMgr.gameCtrl.CurrentGameMode == YTDD_GameController.GameMode.Level)
                    {
                        LyAnalytics.failLevel("level_" + glbMgr.dataMgr.CurrentLevelID, glbMgr.PlayerScore + "");
                    }
                    else if (glbMgr.gameCtrl.CurrentGameMode == YTDD_GameController.GameMode.Infinite)
                    {
                        Dictionary<string, string> dic = new Dictionary<string, string>();
                        dic.Add("score", glbMgr.PlayerIniScore + "");
                        LyAnalytics.eventValue("game_score", dic, (int)glbMgr.PlayerIniTime);
                    }
                    // Story mode skips analytics and goes straight to the restart.
                    glbMgr.gameCtrl.OnRestartGame();
                    break;
                // Logs the same analytics as restart, then swaps the level UI for the main menu
                // and sets the normal state.
                case BtnType.backMainBtn:
                    if (glbMgr.gameCtrl.CurrentGameMode == YTDD_GameController.GameMode.Level)
                    {
						LyAnalytics.failLevel("level_" + glbMgr.dataMgr.CurrentLevelID,glbMgr.PlayerScore+"");
                    }
                    else if (glbMgr.gameCtrl.CurrentGameMode == YTDD_GameController.GameMode.Infinite)
                    {
                        Dictionary<string, string> dic = new Dictionary<string, string>();
                        dic.Add("score", glbMgr.PlayerIniScore + "");
                        LyAnalytics.eventValue("game_score", dic, (int)glbMgr.PlayerIniTime);
                    }
                    glbMgr.resMgr.levelUIGO.SetActive(false);
                    glbMgr.resMgr.mainUIGO.SetActive(true);
                    // 设置游戏状态为普通状态
                    glbMgr.gameCtrl.OnNormal();
                    break;
            }
            // Deactivation runs OnDisable at once, re-enabling the pause button before the native
            // ad is destroyed.
            gameObject.SetActive(false);
            if (iNativeAdData != null)
            {
                iNativeAdData.destroy();
            }
        }

        private void OnDisable()
        {
            // Pairs with the EnablePauseBtn(false) in OnEnable.
            levelUiScript.EnablePauseBtn(true);
        }
    }

}
