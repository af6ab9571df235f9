/*
 * Runs the main menu. Each time the menu is enabled it refreshes the SDK buttons, the diamond
 * count, the pooled background rain effect and the gradient colours. It also starts a sign-in hint
 * poll and the menu music, resets skins that LocalDataMgr flags as video skins, and starts an
 * endless scale pulse on roundBtn. Start wires the button listeners once. Each mode button sets
 * the mode on the global manager, then shows videoStartUI if the "energy_income" ad is ready, or
 * else restarts the game and hides this menu. OnDisable undoes what OnEnable set up: coroutines,
 * the tween and the pooled effect.
 */
using System.Collections.Generic;
using DG.Tweening;
using welvabex;
using PathologicalGames;
using UnityEngine;
using UnityEngine.SceneManagement;
using UnityEngine.UI;
using Rect = UnityEngine.Rect;
using EvriDor.Managers;
using EvriDor.Modules;
using EvriDor.Tools;

namespace EvriDor.UI
{
    public class MainUI : MonoBehaviour
    {
        public Button ReturnBtn;               // 返回按钮
        public Text diamondNum;                // 钻石数量
        public Button classicalBtn;            // 经典按钮
        public Button infinBtn;                // 无限按钮
        public Button storyBtn;                // 剧情按钮
        public Button settingBtn;              // 设置按钮
        public Button btnVideo;                // 视频赠送钻石
        public Button tipsBtn;                 // 帮助按钮
        public Button skinBtn;                 // 外观按钮
        public Button rankBtn;                 // 排行按钮
        public Button signInBtn;               // 签到按钮
        public Button PromoBtn_1;              // 推广按钮1
        public Button PromoBtn_2;              // 推广按钮2
        public Button videoShareBtn;           // 录屏按钮（启动好友周榜）
        public GameObject signInHint;          // 签到提示
        public RankUI rankUI;                  // 排行界面
        public SkinUI skinUI;                  // 皮肤界面
        public GameObject HelpUI;              // 帮助界面
        public SettingUI settingUI;            // 设置界面
        public SignInUI signInUI;              // 签到界面
        public LevelUI levelUI;                // 关卡界面
        public VideoStartUI videoStartUI;      // 视频开始界面
        public Button roundBtn;
        public YTDD_GradientBgController bgController;      // 背景控制脚本
        [HideInInspector]
        public Transform uiParticleParent;     // UI粒子父节点
        [HideInInspector]
        public Transform bgEffectParent;       // 背景粒子父节点

        /// <summary>
        /// Pooled effect instance spawned in every OnEnable and despawned in OnDisable, so at most
        /// one is live per enabled period.
        /// </summary>
        private Transform bgEffect;
        /// <summary>
        /// Public, but OnEnable overwrites it with YTDD_GlobalManager.Instance before any use here.
        /// </summary>
        public YTDD_GlobalManager globalManager;     // 全局变量
        private YTDD_MatColorManager colorMgr;       // 材质颜色管理类

        // 声明对象
        private IPromoteAppData iPromoteAppData_1;          //推广图标跳转对象1
        /// <summary>
        /// Counterpart of iPromoteAppData_1 for the second promo slot and PromoBtn_2.
        /// </summary>
        private IPromoteAppData iPromoteAppData_2;          //推广图标跳转对象2

        enum MainBtnType
        {
            classicalBtn,               // 经典按钮
            infinBtn,                   // 无限按钮
            storyBtn,                   // 剧情按钮
        }

        /// <summary>
        /// Cleared after the first classical click, so only that click sends the classical
        /// startLevel event for this component.
        /// </summary>
        public bool isFirstIn = true;  // 是否第一次进入主界面

        private void OnEnable()
        {
            LyAnalytics.startLevel("game_main");
            colorMgr = YTDD_MatColorManager.Instance;
            globalManager = YTDD_GlobalManager.Instance;
            Debug.Log("Enable MainUI. isWhShare = " + LyGames.isWhShare());
            // Runs before anything else on enable, so the promo and share buttons are re-evaluated
            // every time the menu reappears.
            CheckSDKButtonStatus();

            // The diamond text is only refreshed once user info exists; otherwise it keeps
            // whatever it showed before.
            if (globalManager.dataMgr.UserInfo != null)
            {
                UpdateDiamondNum();
            }

            InitializeUiEffect();
            SetBgMatColor();
            //更新签到开关
            StartCoroutine("MonitorSignInStatus");

            globalManager.soundMgr.PlaySfx(YTDD_SoundManager.AudioSourceType.BgMusic, YTDD_SoundManager.Clips.BgMusicMenu.ToString(), true, true);

            // For each skin that CheckVideoSkin flags, its deadline and "SkinUnlockShow_" flag are
            // reset. If that skin is the current one, the player falls back to skin 0. Example:
            // with skin 3 flagged and CurrentSkinIndex 3, PlayerPrefs "CurrentSkinIndex" becomes
            // 0, and the material, effect material, splash and blood-block systems are rebuilt
            // from skinName[0].
            for (int i = 0; i < YTDD_SkinData.skinName.Length; i++)
            {
                if (LocalDataMgr.Instance.CheckVideoSkin(YTDD_SkinData.skinName[i]))
                {
                    LocalDataMgr.Instance.SetVideoSkinDeadline(YTDD_SkinData.skinName[i], string.Empty);
                    PlayerPrefs.SetInt("SkinUnlockShow_" + YTDD_SkinData.skinName[i], 0);
                    // The comparison uses dataMgr.CurrentSkinIndex, while the reset writes
                    // PlayerPrefs and the YTDD_DataManager fields directly.
                    if (globalManager.dataMgr.CurrentSkinIndex == i)
                    {
                        PlayerPrefs.SetInt("CurrentSkinIndex", 0);
                        YTDD_DataManager.Instance.CurrentBallMat = YTDD_GlobalManager.Instance.resMgr.GetMaterial("PlayerBall/" + YTDD_SkinData.skinName[0]);
                        YTDD_DataManager.Instance.CurrentBallEffMat = YTDD_GlobalManager.Instance.resMgr.GetBallEffMat(YTDD_SkinData.skinName[0]);
                        YTDD_DataManager.Instance.CurrentBallSplash = YTDD_GlobalManager.Instance.resMgr.CreateParticleSystem("splash_" + YTDD_SkinData.skinName[0]);
                        YTDD_DataManager.Instance.CurrentBallBloodBlock = YTDD_GlobalManager.Instance.resMgr.CreateParticleSystem("bloodBlock_" + YTDD_SkinData.skinName[0]);
                    }
                }
            }

            // Starts the PlayTweenToBig/PlayTweenToSmall chain; OnDisable kills it with DOKill.
            PlayTweenToBig();
        }

        private void Start()
        {
            // Start runs once per component, so these listeners are added once even though
            // OnEnable runs on every reopen.
            roundBtn.onClick.AddListener(OpenRoundUI);
            // 返回按钮的点击事件
            ReturnBtn.onClick.AddListener(ReturnMainScene);
            // 经典按钮的点击事件
            classicalBtn.onClick.AddListener(() =>
            {
                OnBtnClick(MainBtnType.classicalBtn);
            });
            // 无限按钮的点击事件
            infinBtn.onClick.AddListener(() =>
            {
                OnBtnClick(MainBtnType.infinBtn);
            });
            // 剧情按钮的点击事件
            storyBtn.onClick.AddListener(() =>
            {
                OnBtnClick(MainBtnType.storyBtn);
            });
            // 设置按钮的点击事件
            settingBtn.onClick.AddListener(() =>
            {
                settingUI.gameObject.SetActive(true);
            });

            tipsBtn.onClick.AddListener(() =>
            {
                HelpUI.gameObject.SetActive(true);
            });

            skinBtn.onClick.AddListener(() =>
            {
                skinUI.gameObject.SetActive(true);
            });

            rankBtn.onClick.AddListener(() =>
            {
                rankUI.gameObject.SetActive(true);
            });

            signInBtn.onClick.AddListener(() =>
            {
                signInUI.gameObject.SetActive(true);
                // Set after activation, marking this opening as coming from the sign-in button
                // rather than from the round UI.
                signInUI.isOpenRoundUI = false;
            });
            // 推广按钮的点击事件（声明定义对象）
            PromoBtn_1.onClick.AddListener(() =>
            {
                // Reports count_cpht with success "1" or "0" from the open() result. It then calls
                // CheckSDKButtonStatus so both promo slots are refetched and their icons reloaded.
                Dictionary<string, string> dicEvent = new Dictionary<string, string>();
                if (iPromoteAppData_1.@open())
                {
                    dicEvent.Add("success", "1");
                }
                else
                {
                    dicEvent.Add("success", "0");
                }
                LyAnalytics.eventNum("count_cpht", dicEvent);
                CheckSDKButtonStatus();
            });
            // 推广按钮2的点击事件
            PromoBtn_2.onClick.AddListener(() =>
            {
                Dictionary<string, string> dicEvent = new Dictionary<string, string>();
                if (iPromoteAppData_2.@open())
                {
                    dicEvent.Add("success", "1");
                }
                else
                {
                    dicEvent.Add("success", "0");
                }
                LyAnalytics.eventNum("count_cpht", dicEvent);
                CheckSDKButtonStatus();
            });

            btnVideo.onClick.AddListener(() =>
            {
                // The result callback fires when the ad attempt is made. On success the menu music
                // stops and count_video_num is logged; on failure only a toast is shown.
                welvabex.OpenAdResultCallback adResultCall = new welvabex.OpenAdResultCallback((isSucces) =>
                {
                    if (isSucces)
                    {
                        YTDD_SoundManager.Instance.StopSfx(YTDD_SoundManager.AudioSourceType.BgMusic);
                        LyAnalytics.eventNum("count_video_num");
                    }
                    else
                    {
                        LyGames.showToast("暂无视频广告，请稍后再试");
                    }
                });
                // Fires when the ad closes. Only a rewarded close adds 10 of goods 1001 and
                // rereads the total into diamondNum (e.g. 25 becomes 35). Menu music restarts in
                // both branches.
                welvabex.OnAdCloseCallback adCloseCall = new welvabex.OnAdCloseCallback((isRewarded) =>
                {
                    if (isRewarded)
                    {
                        GameRank.addSelfGoods(Tools.Tools.mode_id, 1001, 10, 0);
                        diamondNum.text = GameRank.getSelfGoods(Tools.Tools.mode_id, 1001, 0) + "";
                        welvabex.LyGames.showToast("成功获得10个钻石");
                    }
                    else
                    {
                        welvabex.LyGames.showToast("需要看完视频才能获得钻石");
                    }
                    YTDD_SoundManager.Instance.PlaySfx(YTDD_SoundManager.AudioSourceType.BgMusic, YTDD_SoundManager.Clips.BgMusicMenu.ToString(), true, true);
                });
                // Uses the "home_mfzs" placement, the same key Update polls to decide whether
                // btnVideo is visible.
                welvabex.LyAds.openAd("home_mfzs", adResultCall, adCloseCall);
            });

            videoShareBtn.onClick.AddListener(() =>
            {
                Dictionary<string, string> dicEvent = new Dictionary<string, string>();
                // openWhShare reports whether the share flow opened; a false result also shows an
                // unsupported toast. Both outcomes log count_whfx.
                if (welvabex.LyGames.openWhShare())
                {
                    dicEvent.Add("success", "1");
                }
                else
                {
                    dicEvent.Add("success", "0");
                    welvabex.LyGames.showToast("此功能暂不支持");
                }
                LyAnalytics.eventNum("count_whfx", dicEvent);
            });

            // Puts the game controller in its normal state, then forces the sign-in panel active
            // so CheckAutoPopOut can decide whether it stays.
            globalManager.gameCtrl.OnNormal();
            signInUI.gameObject.SetActive(true);
            signInUI.CheckAutoPopOut();
        }

        private void InitializeUiEffect()
        {
            if (uiParticleParent == null)
            {
                // Looked up by object name; if no such object exists, reading .transform throws a
                // NullReferenceException.
                uiParticleParent = GameObject.Find("ParticleCamera").transform;
            }

            if (bgEffectParent == null)
            {
                bgEffectParent = GameObject.Find("BgEffectCamera").transform;
            }

            // Takes an instance from the "Particles" pool and places it 18.5 units along the
            // parent's local z axis with no rotation.
            bgEffect = PoolManager.Pools["Particles"].Spawn("Background_Rain", bgEffectParent);
            bgEffect.localPosition = new Vector3(0, 0, 18.5f);
            bgEffect.localRotation = Quaternion.identity;
        }

        private System.Collections.IEnumerator MonitorSignInStatus()
        {
            // Polls forever at 5 s intervals, so the hint can lag a sign state change by up to 5
            // s. It stops only through StopAllCoroutines in OnDisable.
            while (true)
            {
                signInHint.SetActive(GameSign.isNeedSign(Tools.Tools.mode_id));
                yield return new WaitForSeconds(5f);
            }
        }

        private void CheckSDKButtonStatus()
        {
            //获取对象
            iPromoteAppData_1 = welvabex.LyGames.fetchPromoteAppData("1");
            iPromoteAppData_2 = welvabex.LyGames.fetchPromoteAppData("2");

            // A null or empty share icon path hides videoShareBtn; otherwise the icon is
            // downloaded and the button enabled.
            string vIconPath = welvabex.LyGames.getWhShareIconPath();
            Debug.Log("PromoIcon Path: ");
            if (!string.IsNullOrEmpty(vIconPath))
            {
                // Each call starts a fresh download. Repeated calls from OnEnable and from promo
                // clicks can overlap, and whichever finishes last sets the sprite.
                StartCoroutine(CheckSDKButtonCoroutine(videoShareBtn, vIconPath));
            }
            else
            {
                Debug.Log("Can't get WhShareIconPath. Won't enable corresponding button.");
                videoShareBtn.gameObject.SetActive(false);
            }

            // 获取广告1的Icon图并启用广告1按钮_推广按钮
            if (iPromoteAppData_1 != null)
            {
                string strIconPath = iPromoteAppData_1.getIconPath();
                StartCoroutine(CheckSDKButtonCoroutine(PromoBtn_1, strIconPath));
            }
            else
            {
                Debug.Log("Can't get PromoIconPath. Won't enable corresponding button.");
                PromoBtn_1.gameObject.SetActive(false);
            }

            // 获取广告2的Icon图并启用广告2按钮_推广按钮
            if (iPromoteAppData_2 != null)
            {
                string strIconPath = iPromoteAppData_2.getIconPath();
                StartCoroutine(CheckSDKButtonCoroutine(PromoBtn_2, strIconPath));
            }
            else
            {
                Debug.Log("Can't get PromoIconPath. Won't enable corresponding button.");
                PromoBtn_2.gameObject.SetActive(false);
            }
        }

        private System.Collections.IEnumerator CheckSDKButtonCoroutine(Button button, string url)
        {
            // Waits on the WWW request without blocking the frame.
            var targetFile = new WWW(url);
            yield return new WaitUntil(() => targetFile.isDone);
            var iconTexture = targetFile.texture;
            // Builds a sprite over the whole texture with a centre pivot. SetNativeSize then sizes
            // the Image to the texture, e.g. a 128×128 icon gives a 128×128 rect.
            var iconSprite = Sprite.Create(iconTexture, new Rect(0, 0, iconTexture.width, iconTexture.height), new Vector2(0.5f, 0.5f));
            // Disposed only after the texture has been read out.
            targetFile.Dispose();
            var iconImage = button.GetComponent<Image>();
            iconImage.sprite = iconSprite;
            iconImage.SetNativeSize();
            // Only turns the button on; it never hides it, which is left to CheckSDKButtonStatus.
            if (!button.gameObject.activeInHierarchy)
            {
                button.gameObject.SetActive(true);
                Debug.Log(button.name + " enabled.");
            }
        }

        /// <summary>
        /// All three cases end the same way. If the "energy_income" ad is ready, videoStartUI is
        /// shown and the menu stays. Otherwise the game restarts at once and the menu is
        /// deactivated, which triggers OnDisable cleanup.
        /// </summary>
        private void OnBtnClick(MainBtnType type)
        {
            switch (type)
            {
                case MainBtnType.classicalBtn:
                    // 设置当前是经典关卡类型
                    globalManager.IsClassical = true;
                    // 将游戏模式设为关卡模式
                    globalManager.gameCtrl.CurrentGameMode = YTDD_GameController.GameMode.Level;

                    // Only the first classical click from this component sends startLevel with the
                    // current level ID.
                    if (isFirstIn)
                    {
                        LyAnalytics.startLevel("level_" + globalManager.dataMgr.CurrentLevelID);
                        isFirstIn = false;
                    }
                    LyAnalytics.eventNum("count_check_mode");

                    if (welvabex.LyAds.isAdReady("energy_income"))
                    {
                        videoStartUI.gameObject.SetActive(true);
                    }
                    else
                    {
                        globalManager.gameCtrl.OnRestartGame();
                        gameObject.SetActive(false);
                    }
                    break;
                case MainBtnType.infinBtn:
                    // 设置当前是非经典关卡类型
                    globalManager.IsClassical = false;
                    // 设置游戏状态为无限状态
                    globalManager.gameCtrl.CurrentGameMode = YTDD_GameController.GameMode.Infinite;

                    LyAnalytics.eventNum("count_endless_mode");

                    if (welvabex.LyAds.isAdReady("energy_income"))
                    {
                        videoStartUI.gameObject.SetActive(true);
                    }
                    else
                    {
                        globalManager.gameCtrl.OnRestartGame();
                        gameObject.SetActive(false);
                    }
                    break;
                // Story mode leaves IsClassical at whatever the last mode set, and logs startLevel
                // on every click.
                case MainBtnType.storyBtn:
                    // 设置游戏状态为剧情状态
                    globalManager.gameCtrl.CurrentGameMode = YTDD_GameController.GameMode.Story;

                    LyAnalytics.startLevel("level_9999");
                    LyAnalytics.eventNum("count_story_mode");
                    if (welvabex.LyAds.isAdReady("energy_income"))
                    {
                        videoStartUI.gameObject.SetActive(true);
                    }
                    else
                    {
                        globalManager.gameCtrl.OnRestartGame();
                        gameObject.SetActive(false);
                    }
                    break;
            }
        }

        // 每帧检查返回键退出状态
        private void Update()
        {
            // On Android the back key arrives as KeyCode.Escape, so pressing back on the menu
            // exits the game.
            if (Application.platform == RuntimePlatform.Android)
            {
                if (Input.GetKeyDown(KeyCode.Escape))
                {
                    globalManager.gameCtrl.OnGameExit();
                }
            }

            //控制视频获取钻石显示
            if (LyAds.isAdReady("home_mfzs"))
            {
                // Ad readiness is polled every frame, so btnVideo appears and disappears as the
                // "home_mfzs" placement becomes ready or not.
                btnVideo.gameObject.SetActive(true);
            }
            else
            {
                btnVideo.gameObject.SetActive(false);
            }
        }

        /* 设置主界面钻石数量 */
        public void UpdateDiamondNum()
        {
            // Prepending string.Empty turns the goods count into text; the same goods 1001 read as
            // in the reward callback.
            diamondNum.text = string.Empty + welvabex.GameRank.getSelfGoods(Tools.Tools.mode_id, 1001, 0);
        }

        /* 设置材质和背景颜色 */
        private void SetBgMatColor()
        {
            // 获取当前正确的材质
            colorMgr.SetBackgroundColor(true);

            // The colours are read after SetBackgroundColor(true), so the gradient uses whatever
            // that call just set.
            bgController.SetColors(colorMgr.BgTopColor, colorMgr.BgBottomColor);
        }

        private void OnDisable()
        {
            // Ends the sign-in poll and any icon downloads still waiting.
            StopAllCoroutines();
            // Killing the scale tween stops its OnComplete from scheduling the next half of the
            // pulse.
            roundBtn.transform.DOKill();
            // Returns the instance spawned in InitializeUiEffect, so each enable/disable cycle
            // spawns and despawns once.
            PoolManager.Pools["Particles"].Despawn(bgEffect);
        }

        public void ReturnMainScene()
        {
            // Loads "LogoScene" in single mode, replacing the current scene.
            SceneManager.LoadScene("LogoScene");
        }

        public void OpenRoundUI()
        {
            // Finds the child named "RoundUI" under this menu by path; a missing child makes this
            // throw.
            transform.Find("RoundUI").gameObject.SetActive(true);
        }

        public void PlayTweenToBig()
        {
            // Grows to scale 1.1 over 1.5 s, then hands off to PlayTweenToSmall, which returns to
            // 1.0 over 1.5 s: a 3 s loop driven by callbacks, not by the call stack.
            roundBtn.transform.DOScale(1.1f, 1.5f).SetEase(Ease.InOutCirc).OnComplete(() => { PlayTweenToSmall(); }).Play();
        }

        public void PlayTweenToSmall()
        {
            // Second half of the pulse; its completion restarts PlayTweenToBig.
            roundBtn.transform.DOScale(1.0f, 1.5f).SetEase(Ease.InOutCirc).OnComplete(() => { PlayTweenToBig(); }).Play();
        }
    }
}
