/*
 * Infinite-mode result panel. Each time it is shown, it sets the share button's visibility,
 * rebuilds the row of the top three weekly players and submits the shown score to the online
 * ranking. It takes a native ad the same way the failure screen does. The week ranking and user
 * record come from the global manager's dataMgr, and the full ranking is opened through resMgr.
 * The rows built are kept in items so the next show can destroy them before building new ones.
 */
using System.Collections;
using System.Collections.Generic;
using UnityEngine;
using UnityEngine.UI;
using Rect = UnityEngine.Rect;
using welvabex;
using EvriDor.Managers;

using EvriDor.Tools;

namespace EvriDor.UI
{
    public class InfinFailUI : MonoBehaviour
    {
        public Text scoreTxt;

        /// <summary>
        /// iconItem is instantiated under iconList and must carry an EndIconUI component.
        /// </summary>
        public GameObject iconList;

        public GameObject iconItem;

        public Button replayBtn;

        public Button shareBtn;

        public Button showAllRankBtn;

        YTDD_GlobalManager glbMgr;
        NativeAdData iNativeAdData;

        public Transform BtnLayoutTopPos;
        public Transform BtnLayoutBottonPos;
        public Transform BtnLayout;

        public GameObject AdsBtn;

        /// <summary>
        /// Holds up to three rank rows from the last show. Slots past the number of rows built are
        /// not cleared.
        /// </summary>
        GameObject[] items = new GameObject[3]; 

        void OnEnable()
        {
            // The manager is looked up only on the first show and reused after that.
            if (glbMgr == null)
            {
                glbMgr = YTDD_GlobalManager.Instance;
            }
            InitData();
            InitRankData();
            SetUserScore();
            // This is the same native-ad flow as FailUI, but without the line mask.
            iNativeAdData = LyAds.fetchNativeAdData("native_level_fail");
            if (LyAds.getLoadedNativeAdDataCount("native_level_fail") == 0)
            {
                LyAds.loadNativeAdData("native_level_fail", 1);
            }

            if (iNativeAdData != null)
            {
                AdsBtn.SetActive(true);
                BtnLayout.GetComponent<RectTransform>().anchoredPosition = BtnLayoutBottonPos.GetComponent<RectTransform>().anchoredPosition;
                StartCoroutine(LoadAds());

            }
            else
            {
                AdsBtn.SetActive(false);
                 BtnLayout.GetComponent<RectTransform>().anchoredPosition = BtnLayoutTopPos.GetComponent<RectTransform>().anchoredPosition;
              
            }
            
        
        }


        /// <summary>
        /// Same steps as FailUI.LoadAds: report the exposure, download the icon and logo, fill
        /// AdsBtn's children 0 to 3, then rebind the click.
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
        /// The buttons are wired once here, while the panel data is refreshed in OnEnable on every
        /// show.
        /// </summary>
        void Start()
        {
            replayBtn.onClick.AddListener(
              () =>
              {
                  if (iNativeAdData != null)
                  {
                      iNativeAdData.destroy();
                  }
                  glbMgr.gameCtrl.OnRestartGame();
              });
            shareBtn.onClick.AddListener(() => { OnShareBtnClicked(); });
            showAllRankBtn.onClick.AddListener(() => { OpenAllRank(); });
        }

        /// <summary>
        /// Only the rank UI root is activated, and this panel stays active beneath it.
        /// </summary>
        void OpenAllRank() {
            glbMgr.resMgr.rankUIGO.SetActive(true);
        }

        void InitData()
        {
            shareBtn.gameObject.SetActive(LyShare.isEnableShare() && LyShare.isSupportShare());
        }
        void OnShareBtnClicked()
        {
            LyAnalytics.eventNum("share_start");
            LyShare.quickShare(new ShareResponseCallback(shareResponse => {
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

        /// <summary>
        /// The rows from the previous show are destroyed first, then at most three are created. For
        /// example, 5 entries give 3 rows and 2 entries give 2 rows. A null or empty list leaves
        /// the row empty.
        /// </summary>
        void InitRankData()
        {
          
            if (items.Length > 0) {

                for (int i = 0; i < items.Length; i++) {
                    Destroy(items[i]);
                }
            }
            List<welvabex.RankItem> weekRank = glbMgr.dataMgr.WeekRankInfo;

            if (weekRank == null)
            {
                Debug.Log("WeekRank is null!");
                return;
            }
			int count = weekRank.Count;
            if (count <= 0)
                return;
            if (count > 3)
            {
                count = 3;
            }
            for (int i = 0; i < count; i++)
            {
                welvabex.RankItem rankInfo = weekRank[i];
                // Each copy is parented to iconList and its scale is set to one before it is
                // filled.
                GameObject rankIcon = GameObject.Instantiate(iconItem, iconList.transform);
                rankIcon.transform.localScale = Vector3.one;
                rankIcon.GetComponent<EndIconUI>().InitData(rankInfo);
                items[i] = rankIcon;
            }
        }

        /// <summary>
        /// The current text of scoreTxt is submitted as the score; this class never writes it. On
        /// retcode 0 with a user record, the user's name, if not empty, and sex are saved to
        /// PlayerPrefs. Codes -1 and 1 are only logged, and other codes are ignored.
        /// </summary>
        void SetUserScore()
        {
            GameRank.submitRankScore(Tools.Tools.mode_id, scoreTxt.text, new GameRank.SubmitRankScoreCallback((int retcode) => {

                if (retcode == 0 && glbMgr.dataMgr.UserInfo != null)
                {
                    UserInfo user = glbMgr.dataMgr.UserInfo;

                    if (!string.IsNullOrEmpty(user.userName))
                    {
                        PlayerPrefs.SetString("SET_NAME", user.userName);
                    }
                    PlayerPrefs.SetInt("SET_SEX", user.sex);
                }
                else if (retcode == -1)
                {
                    Debug.Log("NETWORK ERROR!!!");
                }
                else if (retcode == 1)
                {
                    Debug.Log("SUBMIT RANK SCORE ERROR!!!");
                }
            }));
        }
    }
}
