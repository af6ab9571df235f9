/*
 * Drives the end-of-round screen each time it is enabled: it reads the manager singletons, loads
 * the success and story textures once, then branches on the game mode. Level mode shows a random
 * success texture, plays the win clip and resets the rating-tip flag. Story mode picks the success
 * or failure texture. On failure it fetches a native ad, and when one exists it moves the button
 * row down and fills the ad button in a coroutine. Closing or restarting destroys any fetched ad
 * before deactivating, and OnDisable hides the win image and story panel so each enable starts
 * hidden.
 */
using System.Collections;
using System.Collections.Generic;
using UnityEngine;
using UnityEngine.UI;

using EvriDor.Managers;
using EvriDor.UI;

using PathologicalGames; // PoolManager

public class WinUI : MonoBehaviour {

    // ========== INSPECTOR FIELDS START ========== //

    public GameObject endUI_Story;
    public Text diamondNum;
    public RawImage statusImage;
    public Button shareButton;
    public GameObject commentTip;
    public Button denyButton;
    public Button acceptButton;
    public LevelUI levelUIScript;
    /// <summary>
    /// Count of success textures to load. Names are 1-based, so the default 5 loads success_1
    /// through success_5, and it must be at least 1 for SetRandomWinSprite to pick one.
    /// </summary>
    public int spriteAmount = 5;
    public RawImage winImage;

    // Button layout positions with and without the native ad
    public Transform BtnLayoutTopPos;
    /// <summary>
    /// Positions copied into BtnLayout: the bottom one when the ad button is shown, the top one
    /// when it is hidden.
    /// </summary>
    public Transform BtnLayoutBottonPos;
    public Transform BtnLayout;
    public GameObject AdsBtn;

    // ========== INSPECTOR FIELDS END ========== //

    // The manager instances.
    private YTDD_GlobalManager glbMgr;
    private YTDD_ResourcesManager resourcesManager;

    // ===============================

    // Flexible storage for win sprites: can detect what's in and inside actually.
    private List<Texture> winSprites;

    // The list for ending graphics for story mode
    private List<Texture> endImages_Story;

    // Are win sprites loaded?
    private bool isSpritesLoaded;

    // Native ad shown on the story failure screen
    private welvabex.NativeAdData iNativeAdData;

    // ===============================

    #region CommentTip

    public bool IsCommentTipClosed { get; set; }

    #endregion

    // ===============================

    #region MonoBehavior Methods

    private void OnEnable() {
        glbMgr = YTDD_GlobalManager.Instance;
        resourcesManager = YTDD_ResourcesManager.Instance;

        // Lazy-Loading: only load these assets when needed.
        if (!isSpritesLoaded) {
            // The lists survive disable, so later win screens reuse the textures already loaded.
            LoadTextures();
            isSpritesLoaded = true;
        }

        if (glbMgr.gameCtrl.CurrentGameMode == YTDD_GameController.GameMode.Level) {
            DisplayUI_Level();
        } else if (glbMgr.gameCtrl.CurrentGameMode == YTDD_GameController.GameMode.Story) {
            DisplayUI_Story();
        }
    }

    private void LoadTextures() {

        // Load images for the success logo:
        winSprites = new List<Texture>();
        for (int i = 0; i < spriteAmount; i++) {
            winSprites.Add(resourcesManager.CreateTextureObj("success_" + (i + 1)));
        }

        // For both ending images in story mode
        endImages_Story = new List<Texture>();
        // Index 0 is success and index 1 is failure; DisplayUI_Story depends on this order.
        endImages_Story.Add(resourcesManager.CreateTextureObj("storyMode_Success"));
        endImages_Story.Add(resourcesManager.CreateTextureObj("storyMode_Failure"));
    }

    private void DisplayUI_Level() {
        SetRandomWinSprite();
        glbMgr.soundMgr.PlaySfx(YTDD_SoundManager.AudioSourceType.BgMusic, YTDD_SoundManager.Clips.GameWinNormal.ToString(), false);
        // Reset on every level win; DenyRating and AcceptRating set it back to true.
        IsCommentTipClosed = false;
    }

    private void DisplayUI_Story() {

        if (glbMgr.playerScript.IsLevelPass) {
            statusImage.texture = endImages_Story[0];
            // A win shows no ad: the button of an earlier failure is hidden and the row moves up.
            AdsBtn.SetActive(false);
            BtnLayout.GetComponent<RectTransform>().anchoredPosition = BtnLayoutTopPos.GetComponent<RectTransform>().anchoredPosition;
        } else {
            statusImage.texture = endImages_Story[1];

            // The fetched ad, possibly null, decides the layout below. The load request only runs
            // when no ad is left loaded for this placement, and it does not change iNativeAdData.
            iNativeAdData = welvabex.LyAds.fetchNativeAdData("native_level_fail");
            if (welvabex.LyAds.getLoadedNativeAdDataCount("native_level_fail") == 0) {
                welvabex.LyAds.loadNativeAdData("native_level_fail", 1);
            }

            if (iNativeAdData != null) {
                AdsBtn.SetActive(true);
                BtnLayout.GetComponent<RectTransform>().anchoredPosition = BtnLayoutBottonPos.GetComponent<RectTransform>().anchoredPosition;
                StartCoroutine(LoadAds());
            } else {
                AdsBtn.SetActive(false);
                BtnLayout.GetComponent<RectTransform>().anchoredPosition = BtnLayoutTopPos.GetComponent<RectTransform>().anchoredPosition;
            }
        }

        // Shown as x plus the count, e.g. 12 diamonds gives x12.
        diamondNum.text = "x" + glbMgr.playerScript.CurrentCollectedDiamond;

        shareButton.gameObject.SetActive(welvabex.LyShare.isEnableShare() && welvabex.LyShare.isSupportShare());

        endUI_Story.SetActive(true);
    }

    /// <summary>
    /// Reports an exposure and downloads icon and logo together. It then fills the ad button's
    /// children by index: 0 icon image, 1 title, 2 description, 3 logo image, so the prefab's child
    /// order must match.
    /// </summary>
    private IEnumerator LoadAds() {

        // Analytics Purposes:
        welvabex.LyAnalytics.eventNum("count_native_level_fail");

        iNativeAdData.onExposured();

        WWW iconFile = new WWW(iNativeAdData.getIconUrl());
        WWW logoFile = new WWW(iNativeAdData.getLogoUrl());
        // Unity stops this coroutine if the object is deactivated before both downloads finish.
        yield return new WaitUntil(() => iconFile.isDone && logoFile.isDone);

        Texture2D iconTexture = iconFile.texture;
        Sprite iconSprite = Sprite.Create(iconTexture, new Rect(0, 0, iconTexture.width, iconTexture.height), new Vector2(0.5f, 0.5f));
        AdsBtn.transform.GetChild(0).GetComponent<Image>().sprite = iconSprite;
        AdsBtn.transform.GetChild(1).GetComponent<Text>().text = iNativeAdData.getTitle();
        AdsBtn.transform.GetChild(2).GetComponent<Text>().text = iNativeAdData.getDesc();

        Texture2D logoTexture = logoFile.texture;
        Sprite logoSprite = Sprite.Create(logoTexture, new Rect(0, 0, logoTexture.width, logoTexture.height), new Vector2(0.5f, 0.5f));
        AdsBtn.transform.GetChild(3).GetComponent<Image>().sprite = logoSprite;

        Button adsButton = AdsBtn.GetComponent<Button>();
        // Cleared first so a repeated failure screen does not stack click handlers.
        adsButton.onClick.RemoveAllListeners();
        adsButton.onClick.AddListener(() => {
            iNativeAdData.onClicked();
        });
        iconFile.Dispose();
        logoFile.Dispose();
    }

    private void SetRandomWinSprite() {
        int r = Random.Range(0, winSprites.Count);
        winImage.texture = winSprites[r];
        // Resizes the RawImage to the chosen texture's pixel size.
        winImage.SetNativeSize();
        winImage.gameObject.SetActive(true);
    }

    #endregion

    // ===============================

    #region Regular Methods

    public void EnableCommentTip(bool isEnable) {
        commentTip.SetActive(isEnable);
    }

    public void DenyRating() {
        EnableCommentTip(false);
        IsCommentTipClosed = true;
    }

    public void AcceptRating() {
        // The rating callback writes SkinUnlockShow_Minions, the flag YTDD_SkinItem.SetIcon reads,
        // so that skin shows as obtained; it then shows the unlock notice through LevelUI.
        YTDD_DataManager.allowAwakenAds = false;
        welvabex.LyGames.openComment(() => {
            Debug.Log("Market for rating jumped.");

            PlayerPrefs.SetInt("SkinUnlockShow_" + "Minions", 1);
            levelUIScript.DisplaySkinUnlock("Minions");
        });
        EnableCommentTip(false);
        IsCommentTipClosed = true;
    }

    public void OnCloseBtnClicked() {
        // Returns to the main UI and normal state; the fetched ad is released before this screen
        // hides.
        glbMgr.resMgr.levelUIGO.SetActive(false);
        glbMgr.resMgr.mainUIGO.SetActive(true);
        glbMgr.gameCtrl.OnNormal();
        if (iNativeAdData != null) {
            iNativeAdData.destroy();
        }
        gameObject.SetActive(false);
    }

    public void OnRestartButton() {
        // Restart skips the UI switch done on close but still releases the ad.
        glbMgr.gameCtrl.OnRestartGame();
        if (iNativeAdData != null) {
            iNativeAdData.destroy();
        }
        gameObject.SetActive(false);
    }

    public void OnShareBtnClicked() {

        // Analytics Purposes:
        welvabex.LyAnalytics.eventNum("share_start");

        // Each result shows a toast; only success logs share_suces, and unknown results show the
        // response's reason text.
        welvabex.LyShare.quickShare((shareResponse) => {
            switch (shareResponse.shareResult) {
                case welvabex.ShareResult.Success:
                    welvabex.LyGames.showToast("分享成功");

                    // Analytics Purposes:
                    welvabex.LyAnalytics.eventNum("share_suces");
                    break;
                case welvabex.ShareResult.Fail:
                    welvabex.LyGames.showToast("分享失败");
                    break;
                case welvabex.ShareResult.Cancel:
                    welvabex.LyGames.showToast("分享取消");
                    break;
                default:
                    welvabex.LyGames.showToast(shareResponse.reason);
                    break;
            }
        });
    }

    private void OnDisable() {
        // Level mode turns winImage back on in SetRandomWinSprite, and Story mode turns
        // endUI_Story on in DisplayUI_Story.
        winImage.gameObject.SetActive(false);
        endUI_Story.SetActive(false);
    }

    #endregion
}
