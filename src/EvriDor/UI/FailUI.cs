/*
 * Runs the failure screen for Classic and Infinite modes, and sets itself up again each time it is
 * shown. OnEnable reads the score and best score for the current mode and shows the matching
 * sub-panel. It then ends the round on the game controller, plays the fail music and opens that
 * mode's interstitial if one is ready. It also takes a native ad: when one exists, LoadAds fills
 * AdsBtn and the button row moves to the bottom anchor; otherwise the row moves to the top anchor.
 * Replay and close both release that ad, and Start wires the buttons once.
 */
using System.Collections;
using System.Collections.Generic;
using UnityEngine;
using UnityEngine.UI;
using Rect = UnityEngine.Rect;
using welvabex;
using EvriDor.Managers;

namespace EvriDor.UI
{
    public class FailUI : MonoBehaviour
    {
        public Text score;
        public Text highScoreTxt;

        /// <summary>
        /// Other code can hide or show this button through EnableCloseBtn.
        /// </summary>
        public Button closeBtn;

        public Button replayBtn;

        public Button shareBtn;

        public GameObject infinEnd;

        public GameObject classicEnd;

        /// <summary>
        /// These are markers only: their anchoredPosition is copied onto BtnLayout. The bottom
        /// marker is used when a native ad is shown, the top one when there is none.
        /// </summary>
        public Transform BtnLayoutTopPos;
        public Transform BtnLayoutBottonPos;
        public Transform BtnLayout;

        public GameObject AdsBtn;

        public GameObject imgLineMask;
        YTDD_GlobalManager glbMgr;
        welvabex.UserInfo userInfo;
        /// <summary>
        /// This holds the native ad taken in OnEnable, or null when none was loaded. Replay and
        /// close destroy it before leaving the screen.
        /// </summary>
        NativeAdData iNativeAdData;


        public MainUI mainUI;

        /// <summary>
        /// Listeners are added once here, since Start runs once per component while OnEnable
        /// repeats on every show, so clicks are not handled twice.
        /// </summary>
        void Start()
        {
            closeBtn.onClick.AddListener(() => {OnCloseBtnClicked(); });
          
            replayBtn.onClick.AddListener(
                () =>
                {
                    // The native ad taken for this show is destroyed before the restart, because
                    // the next show fetches a new one.
                    if (iNativeAdData != null)
                    {
                        iNativeAdData.destroy();
                    }
                    glbMgr.gameCtrl.OnRestartGame();
                });
            shareBtn.onClick.AddListener(() => { OnShareBtnClicked(); });
        }

        void OnEnable()
        {
            glbMgr = YTDD_GlobalManager.Instance;
            userInfo = glbMgr.dataMgr.UserInfo;
            // Both sub-panels are hidden first, so only the current mode's panel ends up active.
            // In Story mode both stay hidden.
            classicEnd.SetActive(false);
            infinEnd.SetActive(false);
            if (glbMgr != null)
            {
                if (glbMgr.gameCtrl.CurrentGameMode == YTDD_GameController.GameMode.Classic)
                {
                    score.text = glbMgr.PlayerScore + string.Empty;
                    highScoreTxt.text = string.Format("历史最高分 {0}", glbMgr.PlayerHighestScore);
                    classicEnd.SetActive(true);

                }
                else if (glbMgr.gameCtrl.CurrentGameMode == YTDD_GameController.GameMode.Infinite)
                {
                    score.text = glbMgr.PlayerIniScore + string.Empty;
                    // With no user record, the locally kept infinite best score is shown.
                    // Otherwise score_all from the user record is shown.
                    if (userInfo == null)
                    {
                        highScoreTxt.text = string.Format("历史最高分 {0}", glbMgr.PlayerIniHighScr);
                    }
                    else
                    {
                        highScoreTxt.text = string.Format("历史最高分 {0}", glbMgr.dataMgr.UserInfo.score_all);
                    }
                    infinEnd.SetActive(true);
                }
                else if (glbMgr.gameCtrl.CurrentGameMode == YTDD_GameController.GameMode.Story)          
                {
                    Debug.Log("StoryMode ending shouldn't go to here.");
                }
              
                // This is called for every mode, Story included, once the texts are filled.
                glbMgr.gameCtrl.OnGameEnd();
                glbMgr.soundMgr.PlaySfx(YTDD_SoundManager.AudioSourceType.BgMusic, YTDD_SoundManager.Clips.GameFailNormal.ToString(), false);

                if (glbMgr.gameCtrl.CurrentGameMode == YTDD_GameController.GameMode.Classic)
                {
                    // Each mode has its own interstitial placement. The analytics event is counted
                    // only when the ad callback reports success.
                    if (LyAds.isAdReady("level_fail"))
                    {
                        LyAds.openAd("level_fail", new OpenAdResultCallback(isSuccess => {
                            if (isSuccess)
                            {
                                LyAnalytics.eventNum("count_level_fail");
                            }
                        }), null);
                    }
                }
                else if (glbMgr.gameCtrl.CurrentGameMode == YTDD_GameController.GameMode.Infinite)
                {
                    if (LyAds.isAdReady("long_level_fail"))
                    {
                        LyAds.openAd("long_level_fail", new OpenAdResultCallback(isSuccess => {
                            if (isSuccess)
                            {
                                LyAnalytics.eventNum("count_long_level_fail");
                            }
                        }), null);
                    }
                }               
            }
            shareBtn.gameObject.SetActive(LyShare.isEnableShare() && LyShare.isSupportShare());
            shareBtn.transform.localScale = new Vector3(1, 1, 1);
            replayBtn.transform.localScale = new Vector3(1, 1, 1);
            closeBtn.transform.localScale= new Vector3(1, 1, 1); 
            // One loaded native ad is taken. If the cache is then empty, one more is requested so
            // that a later show can have one. A null result means none was loaded yet, and the
            // layout without the ad is used.
            iNativeAdData = LyAds.fetchNativeAdData("native_level_fail");
            if (LyAds.getLoadedNativeAdDataCount("native_level_fail") == 0)
            {
                LyAds.loadNativeAdData("native_level_fail", 1);
            }
            if (iNativeAdData != null )
            {
                AdsBtn.SetActive(true);
                imgLineMask.SetActive(false);
                BtnLayout.GetComponent<RectTransform>().anchoredPosition = BtnLayoutBottonPos.GetComponent<RectTransform>().anchoredPosition;
                StartCoroutine(LoadAds());

            }
            else
            {
                AdsBtn.SetActive(false);
                imgLineMask.SetActive(true);
                BtnLayout.GetComponent<RectTransform>().anchoredPosition = BtnLayoutTopPos.GetComponent<RectTransform>().anchoredPosition;

            }
        }

        /// <summary>
        /// The exposure is reported first. The icon and logo are then downloaded side by side, and
        /// the coroutine waits until both are done. AdsBtn's children are filled by index: 0 is the
        /// icon image, 1 the title, 2 the description and 3 the logo image. Old click listeners are
        /// removed first, so repeated shows do not report one click more than once.
        /// </summary>
        IEnumerator LoadAds()
        {
            LyAnalytics.eventNum("count_native_level_fail");
            iNativeAdData.onExposured();
            var targetFile = new WWW(iNativeAdData.getIconUrl());
            var targetLogoFile = new WWW(iNativeAdData.getLogoUrl());
            yield return new WaitUntil(() => (targetFile.isDone && targetLogoFile.isDone));
            var iconTexture = targetFile.texture;
            var iconSprite = Sprite.Create(iconTexture, new Rect(0, 0, iconTexture.width, iconTexture.height), new Vector2(0.5f, 0.5f));
            AdsBtn.transform.GetChild(0).GetComponent<Image>().sprite = iconSprite;
            AdsBtn.transform.GetChild(1).GetComponent<Text>().text = iNativeAdData.getTitle();
            AdsBtn.transform.GetChild(2).GetComponent<Text>().text = iNativeAdData.getDesc();
            var logoTexture = targetLogoFile.texture;
            var logoSprite = Sprite.Create(logoTexture, new Rect(0, 0, logoTexture.width, logoTexture.height), new Vector2(0.5f, 0.5f));
            AdsBtn.transform.GetChild(3).GetComponent<Image>().sprite = logoSprite;
            targetFile.Dispose();
            targetLogoFile.Dispose();
            AdsBtn.GetComponent<Button>().onClick.RemoveAllListeners();
            AdsBtn.GetComponent<Button>().onClick.AddListener(() =>
            {
                iNativeAdData.onClicked();
            });

        }

        /// <summary>
        /// Returns to the main menu by swapping the level UI root for the main UI root, and frees
        /// the native ad the same way replay does.
        /// </summary>
        void OnCloseBtnClicked()
        {
            glbMgr.resMgr.levelUIGO.SetActive(false);
            glbMgr.resMgr.mainUIGO.SetActive(true);
            glbMgr.gameCtrl.OnNormal();
            if (iNativeAdData != null)
            {
                iNativeAdData.destroy();
            }
        }

        /// <summary>
        /// A share attempt is counted first, then each result shows a toast. Only success counts
        /// the second event, and any result not listed shows the response's reason text.
        /// </summary>
        void OnShareBtnClicked()
        {
            LyAnalytics.eventNum("share_start");
            LyShare.quickShare(new ShareResponseCallback (shareResponse => {
                switch (shareResponse.shareResult)
                {
                    case ShareResult.Success:
                        LyGames.showToast("分享成功");
                        LyAnalytics.eventNum("share_suces");
                        break;
                    case ShareResult.Fail:
                        LyGames.showToast("分享失败");
                        break;
                    case ShareResult.Cancel:
                        LyGames.showToast("分享取消");
                        break;
                    default:
                        LyGames.showToast(shareResponse.reason);
                        break;
                }
            }));
        }

        public void EnableCloseBtn(bool isEnable)
        {

            closeBtn.gameObject.SetActive(isEnable);
        }
    }
}
