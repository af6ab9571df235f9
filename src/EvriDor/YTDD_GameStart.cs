/*
 * Builds the whole game in code. An inactive Managers object receives every manager component and
 * its wiring and is then activated; after that the UI object pools, the level UI, the main UI and
 * the rank UI are built and linked to each other and to the resource manager. Roots come from
 * Root, which leaves them inactive, and children come from Make, so the fields of the UI scripts
 * are filled before their Awake or Start runs. Build order matters: the level UI reads the game
 * controller and a pool prefab, and the main and rank UIs take the level UI and its fail panel.
 */
using PathologicalGames;
using UnityEngine;
using UnityEngine.UI;
using EvriDor.Managers;
using EvriDor.Modules;
using EvriDor.UI;

namespace EvriDor
{
    /* 游戏启动：用代码搭建场景和预制体，设置各脚本在检视面板上的字段，然后激活 */
    public static class YTDD_GameStart
    {
        /// <summary>
        /// Can run more than once, since the host calls it again after a scene load, and each call
        /// builds a new set of objects.
        /// </summary>
        public static void Run()
        {
            // 管理器
            YTDD_GlobalManager glbMgr = Root<YTDD_GlobalManager>("Managers");
            // Managers is still inactive, so none of the components added below gets Awake until
            // the SetActive call further down.
            GameObject managers = glbMgr.gameObject;
            glbMgr.gameCtrl = managers.AddComponent<YTDD_GameController>();
            glbMgr.resMgr = managers.AddComponent<YTDD_ResourcesManager>();
            glbMgr.dataMgr = managers.AddComponent<YTDD_DataManager>();
            managers.AddComponent<YTDD_MatColorManager>();
            managers.AddComponent<LocalDataMgr>();
            managers.AddComponent<YTDD_MsgDispatcher>();
            glbMgr.soundMgr = managers.AddComponent<YTDD_SoundManager>();
            // The array order must match AudioSourceType: BgMusic at 0 and Sfx at 1. It is
            // assigned before activation because YTDD_SoundManager.Awake indexes it.
            glbMgr.soundMgr.AudioSources = new AudioSource[] { Make<AudioSource>("BgMusic", managers.transform), Make<AudioSource>("Sfx", managers.transform) };
            glbMgr.playerScript = new GameObject("Player").AddComponent<YTDD_PlayerController>();
            new GameObject("ParticleCamera");
            new GameObject("BgEffectCamera");
            managers.SetActive(true);

            // Pools come before the level UI, because the infinite fail panel takes the
            // EndIconItem prefab from the UIObjects pool.
            BuildPools();
            LevelUI levelUI = BuildLevelUI();
            MainUI mainUI = BuildMainUI(levelUI);
            RankUI rankUI = BuildRankUI(levelUI.failUI);
            // These two links close a loop that neither builder could make alone: the main UI gets
            // the rank UI, and the fail panel gets the main UI.
            mainUI.rankUI = rankUI;
            levelUI.failUI.mainUI = mainUI;
            glbMgr.mainUiScript = mainUI;
            glbMgr.resMgr.levelUIGO = levelUI.gameObject;
            glbMgr.resMgr.mainUIGO = mainUI.gameObject;
            glbMgr.resMgr.rankUIGO = rankUI.gameObject;
            glbMgr.resMgr.skinUIGO = mainUI.skinUI.gameObject;
            // SkinTipsUI is found by name because BuildSkinTipsUI returns nothing. Renaming it
            // there would make Find return null and this line throw.
            glbMgr.resMgr.skinTipsGO = mainUI.transform.Find("SkinTipsUI").gameObject;
            // Only the main UI is switched on here. The level UI root waits for OnRestartGame, and
            // the rank UI root stays inactive.
            mainUI.gameObject.SetActive(true);
        }

        #region 对象池

        private static void BuildPools()
        {
            // 预制体放在未激活的节点下，克隆出的对象是激活的
            Transform prefabs = new GameObject("Prefabs").transform;
            // The templates sit under an inactive parent, so their own scripts never run.
            prefabs.gameObject.SetActive(false);

            // The key strings used here are the names the pools hand out. The level UI builder
            // reads "EndIconItem" by that key.
            SpawnPool uiPool = PoolManager.Pools.Create("UIObjects");
            YTDD_RankListItem rankItem = Make<YTDD_RankListItem>("RankListItem", prefabs);
            // Each rank row is 100 units tall.
            rankItem.GetComponent<RectTransform>().SetSizeWithCurrentAnchors(RectTransform.Axis.Vertical, 100);
            FillRankListItem(rankItem);
            uiPool.prefabs.Add("RankListItem", rankItem.transform);

            YTDD_SkinItem skinItem = Make<YTDD_SkinItem>("skinItem", prefabs);
            skinItem.gameObject.AddComponent<Button>();
            skinItem.itemMask = Make<Image>("itemMask", skinItem.transform).gameObject;
            skinItem.itemLock = Make<Image>("itemLock", skinItem.transform).gameObject;
            skinItem.itemTick = Make<Image>("itemTick", skinItem.transform).gameObject;
            skinItem.iconBall = Make<Image>("itemBall", skinItem.transform);
            // iconBall and itemBall are the same child, once as its Image and once as its
            // GameObject.
            skinItem.itemBall = skinItem.iconBall.gameObject;
            skinItem.itemCome = Make<Image>("itemCome", skinItem.transform).gameObject;
            uiPool.prefabs.Add("skinItem", skinItem.transform);

            EndIconUI endIcon = Make<EndIconUI>("EndIconItem", prefabs);
            endIcon.icon = Make<Image>("icon", endIcon.transform);
            endIcon.username = Make<Text>("username", endIcon.transform);
            endIcon.score = Make<Text>("score", endIcon.transform);
            endIcon.rank = Make<Text>("rank", endIcon.transform);
            uiPool.prefabs.Add("EndIconItem", endIcon.transform);

            SpawnPool particlePool = PoolManager.Pools.Create("Particles");
            // Each name becomes both the child's name and its key in the Particles pool.
            foreach (string name in new string[] { "SignIn_AddDiamond_1", "Background_Rain", "uiTransitionMask_toBlack", "uiTransitionMask_toWhite" })
            {
                particlePool.prefabs.Add(name, Make<ParticleSystem>(name, prefabs).transform);
            }
        }

        /// <summary>
        /// Shared by the pooled rank row and the player's own row in the rank UI, so both have the
        /// same children. The avatar sits inside avatarFrame.
        /// </summary>
        private static void FillRankListItem(YTDD_RankListItem item)
        {
            item.boxImage = item.gameObject.AddComponent<Image>();
            item.crownRank = Make<Image>("crownRank", item.transform);
            item.numRank = Make<Text>("numRank", item.transform);
            item.avatarFrame = Make<Image>("avatarFrame", item.transform);
            item.avatar = Make<Image>("avatar", item.avatarFrame.transform);
            item.userName = Make<Text>("userName", item.transform);
            item.userScore = Make<Text>("userScore", item.transform);
        }

        #endregion

        #region 关卡界面

        private static LevelUI BuildLevelUI()
        {
            // Stays inactive until OnRestartGame activates levelUIGO.
            LevelUI levelUI = Root<LevelUI>("LevelUI");
            // 顶栏：第6个子节点是复活时隐藏的标题
            Transform topBar = Make<RectTransform>("TopBar", levelUI.transform);
            levelUI.pauseBtn = Make<Button>("pauseBtn", topBar);
            Make<Text>("score", topBar);
            Make<Text>("diamond", topBar);
            Make<Text>("level", topBar);
            Make<Image>("progress", topBar);
            // Header is created sixth, at index 5, after the five children above. Adding a child
            // before it moves that index.
            Make<Text>("Header", topBar);

            // 暂停界面
            PauseUI pauseUI = Make<PauseUI>("PauseUI", levelUI.transform);
            levelUI.pauseUI = pauseUI;
            // The pause panel keeps a reference back to the level UI.
            pauseUI.levelUiScript = levelUI;
            pauseUI.Btns = Make<RectTransform>("Btns", pauseUI.transform).gameObject;
            pauseUI.resumeBtn = Make<Button>("resumeBtn", pauseUI.Btns.transform);
            pauseUI.restartBtn = Make<Button>("restartBtn", pauseUI.Btns.transform);
            pauseUI.backMainBtn = Make<Button>("backMainBtn", pauseUI.Btns.transform);
            pauseUI.AdsBtn = MakeAdsBtn(pauseUI.transform);
            pauseUI.imgLineMask = Make<Image>("imgLineMask", pauseUI.transform).gameObject;
            // The top and bottom layout markers sit at y = -50 and y = -300, and the fail,
            // infinite and win panels repeat the same pair.
            pauseUI.BtnsTopPos = MakePos("BtnsTopPos", pauseUI.transform, -50);
            pauseUI.BtnsBottonPos = MakePos("BtnsBottonPos", pauseUI.transform, -300);

            // 失败界面，无限模式的结果面板在infinEnd上
            FailUI failUI = Make<FailUI>("FailUI", levelUI.transform);
            levelUI.failUI = failUI;
            failUI.score = Make<Text>("score", failUI.transform);
            failUI.highScoreTxt = Make<Text>("highScoreTxt", failUI.transform);
            failUI.classicEnd = Make<RectTransform>("classicEnd", failUI.transform).gameObject;
            failUI.BtnLayout = Make<RectTransform>("BtnLayout", failUI.transform);
            failUI.closeBtn = Make<Button>("closeBtn", failUI.BtnLayout);
            failUI.replayBtn = Make<Button>("replayBtn", failUI.BtnLayout);
            failUI.shareBtn = Make<Button>("shareBtn", failUI.BtnLayout);
            failUI.BtnLayoutTopPos = MakePos("BtnLayoutTopPos", failUI.transform, -50);
            failUI.BtnLayoutBottonPos = MakePos("BtnLayoutBottonPos", failUI.transform, -300);
            failUI.AdsBtn = MakeAdsBtn(failUI.transform);
            failUI.imgLineMask = Make<Image>("imgLineMask", failUI.transform).gameObject;
            InfinFailUI infinFailUI = Make<InfinFailUI>("infinEnd", failUI.transform);
            failUI.infinEnd = infinFailUI.gameObject;
            // The infinite panel writes its score into the same Text as the fail panel's score.
            infinFailUI.scoreTxt = failUI.score;
            infinFailUI.iconList = Make<RectTransform>("iconList", infinFailUI.transform).gameObject;
            // iconItem is the pool template itself, an inactive object under Prefabs, which is why
            // BuildPools must run first.
            infinFailUI.iconItem = PoolManager.Pools["UIObjects"].prefabs["EndIconItem"].gameObject;
            infinFailUI.BtnLayout = Make<RectTransform>("BtnLayout", infinFailUI.transform);
            infinFailUI.replayBtn = Make<Button>("replayBtn", infinFailUI.BtnLayout);
            infinFailUI.shareBtn = Make<Button>("shareBtn", infinFailUI.BtnLayout);
            infinFailUI.showAllRankBtn = Make<Button>("showAllRankBtn", infinFailUI.BtnLayout);
            infinFailUI.BtnLayoutTopPos = MakePos("BtnLayoutTopPos", infinFailUI.transform, -50);
            infinFailUI.BtnLayoutBottonPos = MakePos("BtnLayoutBottonPos", infinFailUI.transform, -300);
            infinFailUI.AdsBtn = MakeAdsBtn(infinFailUI.transform);

            // 胜利界面
            WinUI winUI = Make<WinUI>("WinUI", levelUI.transform);
            levelUI.winUI = winUI;
            winUI.levelUIScript = levelUI;
            winUI.winImage = Make<RawImage>("winImage", winUI.transform);
            winUI.endUI_Story = Make<RectTransform>("endUI_Story", winUI.transform).gameObject;
            winUI.statusImage = Make<RawImage>("statusImage", winUI.endUI_Story.transform);
            winUI.diamondNum = Make<Text>("diamondNum", winUI.endUI_Story.transform);
            winUI.BtnLayout = Make<RectTransform>("BtnLayout", winUI.transform);
            winUI.shareButton = Make<Button>("shareButton", winUI.BtnLayout);
            // These two buttons are not stored on winUI; they are reached only through the
            // listeners added here.
            Make<Button>("closeBtn", winUI.BtnLayout).onClick.AddListener(winUI.OnCloseBtnClicked);
            Make<Button>("restartBtn", winUI.BtnLayout).onClick.AddListener(winUI.OnRestartButton);
            winUI.shareButton.onClick.AddListener(winUI.OnShareBtnClicked);
            winUI.BtnLayoutTopPos = MakePos("BtnLayoutTopPos", winUI.transform, -50);
            winUI.BtnLayoutBottonPos = MakePos("BtnLayoutBottonPos", winUI.transform, -300);
            winUI.AdsBtn = MakeAdsBtn(winUI.transform);
            winUI.commentTip = Make<RectTransform>("commentTip", winUI.transform).gameObject;
            winUI.denyButton = Make<Button>("denyButton", winUI.commentTip.transform);
            winUI.acceptButton = Make<Button>("acceptButton", winUI.commentTip.transform);
            winUI.denyButton.onClick.AddListener(winUI.DenyRating);
            winUI.acceptButton.onClick.AddListener(winUI.AcceptRating);
            // The comment tip, win image, story ending and ad button start hidden.
            winUI.commentTip.SetActive(false);
            winUI.winImage.gameObject.SetActive(false);
            winUI.endUI_Story.SetActive(false);
            winUI.AdsBtn.SetActive(false);

            // 复活界面
            YTDD_RevivePanel revivePanel = Make<YTDD_RevivePanel>("RevivePanel", levelUI.transform);
            levelUI.revivePanel = revivePanel;
            revivePanel.txtJiShi = Make<Text>("txtJiShi", revivePanel.transform);
            revivePanel.ConfirmButton = Make<Button>("ConfirmButton", revivePanel.transform);
            revivePanel.videoResButton = Make<Button>("videoResButton", revivePanel.transform);
            // YTDD_GlobalManager.Instance.gameCtrl was set in Run before this builder is called,
            // so both revive buttons get a live controller.
            revivePanel.ConfirmButton.onClick.AddListener(YTDD_GlobalManager.Instance.gameCtrl.OnReviveByDiamond);
            revivePanel.videoResButton.onClick.AddListener(YTDD_GlobalManager.Instance.gameCtrl.OnReviveByVideo);

            // 过场动画
            YTDD_CutSceneController cutScene = Make<YTDD_CutSceneController>("CutScene", levelUI.transform);
            levelUI.cutScene = cutScene;
            cutScene.background = Make<RawImage>("background", cutScene.transform);
            // The cut-scene background starts fully transparent.
            cutScene.background.color = Color.clear;
            cutScene.openingCutScenes = new RawImage[3];
            for (int i = 0; i < cutScene.openingCutScenes.Length; i++)
            {
                // For i = 0 this makes "opening_1" with its texture from UI/opening_1, and so on
                // up to opening_3.
                cutScene.openingCutScenes[i] = Make<RawImage>("opening_" + (i + 1), cutScene.transform);
                cutScene.openingCutScenes[i].texture = YTDD_ResourcesManager.Instance.CreateTextureObj("opening_" + (i + 1));
                cutScene.openingCutScenes[i].gameObject.SetActive(false);
            }
            cutScene.combineCutScene = Make<RawImage>("combine", cutScene.transform);
            cutScene.combineCutScene.texture = YTDD_ResourcesManager.Instance.CreateTextureObj("combine");
            cutScene.combineCutScene.gameObject.SetActive(false);
            cutScene.skipText = Make<Text>("skipText", cutScene.transform);
            cutScene.skipText.text = "点击屏幕跳过";
            cutScene.skipText.gameObject.SetActive(false);

            // 皮肤解锁提示
            levelUI.skinUnlock = Make<RectTransform>("SkinUnlock", levelUI.transform).gameObject;
            levelUI.skinUnlockIcon = Make<Image>("icon", levelUI.skinUnlock.transform);
            levelUI.skinUnlock.SetActive(false);
            return levelUI;
        }

        #endregion

        #region 主界面

        private static MainUI BuildMainUI(LevelUI levelUI)
        {
            MainUI mainUI = Root<MainUI>("MainUI");
            Transform root = mainUI.transform;
            mainUI.gameObject.AddComponent<YTDD_FitSafeArea>();
            mainUI.levelUI = levelUI;

            // 渐变背景
            YTDD_GradientBgController bgController = Make<YTDD_GradientBgController>("Background", root);
            bgController.gameObject.AddComponent<YTDD_OutFitSafeArea>();
            bgController.bgImage = bgController.gameObject.AddComponent<RawImage>();
            bgController.bgImage.material = new Material("GradientBg");
            mainUI.bgController = bgController;

            mainUI.ReturnBtn = Make<Button>("ReturnBtn", root);
            mainUI.diamondNum = Make<Text>("diamondNum", root);
            mainUI.settingBtn = Make<Button>("settingBtn", root);
            mainUI.btnVideo = Make<Button>("btnVideo", root);
            mainUI.tipsBtn = Make<Button>("tipsBtn", root);
            mainUI.skinBtn = Make<Button>("skinBtn", root);
            mainUI.rankBtn = Make<Button>("rankBtn", root);
            mainUI.signInBtn = Make<Button>("signInBtn", root);
            mainUI.signInHint = Make<Image>("signInHint", mainUI.signInBtn.transform).gameObject;
            mainUI.roundBtn = Make<Button>("roundBtn", root);
            mainUI.PromoBtn_1 = Make<Button>("PromoBtn_1", root);
            mainUI.PromoBtn_1.gameObject.AddComponent<Image>();
            mainUI.PromoBtn_2 = Make<Button>("PromoBtn_2", root);
            mainUI.PromoBtn_2.gameObject.AddComponent<Image>();
            mainUI.videoShareBtn = Make<Button>("videoShareBtn", root);
            mainUI.videoShareBtn.gameObject.AddComponent<Image>();

            // 模式选择，左右拖动
            SwitchUI switchUI = Make<SwitchUI>("SwitchUI", root);
            mainUI.classicalBtn = Make<Button>("classicalBtn", switchUI.transform);
            mainUI.infinBtn = Make<Button>("infinBtn", switchUI.transform);
            mainUI.storyBtn = Make<Button>("storyBtn", switchUI.transform);
            // The three mode buttons are listed in the order they were created: classic, infinite,
            // story.
            switchUI.elems = new RectTransform[] { mainUI.classicalBtn.GetComponent<RectTransform>(), mainUI.infinBtn.GetComponent<RectTransform>(), mainUI.storyBtn.GetComponent<RectTransform>() };
            switchUI.center = Make<RectTransform>("center", switchUI.transform);
            switchUI.toLeft = Make<Image>("toLeft", switchUI.transform).gameObject;
            switchUI.toRight = Make<Image>("toRight", switchUI.transform).gameObject;

            // 各个窗口，开始时隐藏
            mainUI.signInUI = BuildSignInUI(root);
            // The lottery panel is a child of the main UI but is referenced from the sign-in
            // panel.
            mainUI.signInUI.roundUI = BuildRoundUI(mainUI);
            mainUI.settingUI = BuildSettingUI(root);
            mainUI.skinUI = BuildSkinUI(root);
            BuildSkinTipsUI(root);
            mainUI.HelpUI = Make<RectTransform>("HelpUI", root).gameObject;
            Button helpCloseBtn = Make<Button>("closeBtn", mainUI.HelpUI.transform);
            // The help panel's close button is wired here, and the panel starts hidden.
            helpCloseBtn.onClick.AddListener(() => mainUI.HelpUI.SetActive(false));
            mainUI.HelpUI.SetActive(false);

            VideoStartUI videoStartUI = Make<VideoStartUI>("VideoStartUI", root);
            videoStartUI.sureBtn = Make<Button>("sureBtn", videoStartUI.transform);
            videoStartUI.closeBtn = Make<Button>("closeBtn", videoStartUI.transform);
            videoStartUI.startDirectlyBtn = Make<Button>("startDirectlyBtn", videoStartUI.transform);
            videoStartUI.mainUI = mainUI;
            videoStartUI.gameObject.SetActive(false);
            mainUI.videoStartUI = videoStartUI;
            return mainUI;
        }

        private static SignInUI BuildSignInUI(Transform root)
        {
            SignInUI signInUI = Make<SignInUI>("SignInUI", root);
            // Seven day slots, Day1 to Day7, matching the seven rewards in Diamond_SignInRewards.
            signInUI.itemScripts = new YTDD_SignInItem[7];
            for (int i = 0; i < signInUI.itemScripts.Length; i++)
            {
                YTDD_SignInItem item = Make<YTDD_SignInItem>("Day" + (i + 1), signInUI.transform);
                item.itemImage = item.gameObject.AddComponent<Image>();
                item.tickImage = Make<RawImage>("tick", item.transform);
                item.content = Make<RectTransform>("content", item.transform).gameObject;
                item.diamondNum = Make<Text>("diamondNum", item.content.transform);
                signInUI.itemScripts[i] = item;
            }
            // Index 0 is the normal slot image and index 1 the signed one, both loaded from UI/.
            signInUI.stateImages = new Sprite[] { YTDD_ResourcesManager.Instance.CreateSpriteObj("sign_item_normal"), YTDD_ResourcesManager.Instance.CreateSpriteObj("sign_item_signed") };
            signInUI.closeButton = Make<Button>("closeButton", signInUI.transform);
            signInUI.closeButton.onClick.AddListener(signInUI.OnCloseButton);
            signInUI.signInButton = Make<Button>("signInButton", signInUI.transform);
            signInUI.signInDoubleBtn = Make<Button>("signInDoubleBtn", signInUI.transform);
            signInUI.doubleDiaBtn = Make<Toggle>("doubleDiaBtn", signInUI.transform);
            // The toggle's new value is dropped, and OnValueChange is called without it.
            signInUI.doubleDiaBtn.onValueChanged.AddListener(isOn => signInUI.OnValueChange());
            signInUI.gameObject.SetActive(false);
            return signInUI;
        }

        private static RoundUI BuildRoundUI(MainUI mainUI)
        {
            RoundUI roundUI = Make<RoundUI>("RoundUI", mainUI.transform);
            roundUI.mainUI = mainUI;
            roundUI.closeBtn = Make<Button>("closeBtn", roundUI.transform);
            roundUI.lotteryBtn = Make<Button>("lotteryBtn", roundUI.transform);
            roundUI._dial = Make<RectTransform>("dial", roundUI.transform);
            roundUI.skin1 = Make<Image>("skin1", roundUI._dial);
            roundUI.skin2 = Make<Image>("skin2", roundUI._dial);
            roundUI._hintText = Make<Text>("hintText", roundUI.transform);
            // Six lights, light1 to light6, placed on the dial.
            roundUI.lights = new GameObject[6];
            for (int i = 0; i < roundUI.lights.Length; i++)
            {
                roundUI.lights[i] = Make<Image>("light" + (i + 1), roundUI._dial).gameObject;
            }
            roundUI.gameObject.SetActive(false);
            return roundUI;
        }

        private static SettingUI BuildSettingUI(Transform root)
        {
            SettingUI settingUI = Make<SettingUI>("SettingUI", root);
            settingUI.closeBtn = Make<Button>("closeBtn", settingUI.transform);
            settingUI.confirmBtn = Make<Button>("confirmBtn", settingUI.transform);
            settingUI.maleSelect = Make<Button>("maleSelect", settingUI.transform);
            settingUI.maleSelect.gameObject.AddComponent<Image>();
            settingUI.femaleSelect = Make<Button>("femaleSelect", settingUI.transform);
            settingUI.femaleSelect.gameObject.AddComponent<Image>();
            settingUI.icon = Make<Image>("icon", settingUI.transform);
            settingUI.musicSld = Make<Slider>("musicSld", settingUI.transform);
            settingUI.soundSld = Make<Slider>("soundSld", settingUI.transform);
            settingUI.nameInput = Make<InputField>("nameInput", settingUI.transform);
            // The settings panel, like the skin and skin tips panels, starts hidden until opened.
            settingUI.gameObject.SetActive(false);
            return settingUI;
        }

        private static SkinUI BuildSkinUI(Transform root)
        {
            SkinUI skinUI = Make<SkinUI>("SkinUI", root);
            skinUI.viewPort = Make<RectTransform>("viewPort", skinUI.transform);
            skinUI.dragBg = Make<RectTransform>("dragBg", skinUI.viewPort);
            skinUI.skinSlider = Make<Slider>("skinSlider", skinUI.transform);
            skinUI.skinNum = Make<Text>("skinNum", skinUI.transform);
            skinUI.closeBtn = Make<Button>("closeBtn", skinUI.transform);
            skinUI.gameObject.SetActive(false);
            return skinUI;
        }

        private static void BuildSkinTipsUI(Transform root)
        {
            SkinTipsUI skinTipsUI = Make<SkinTipsUI>("SkinTipsUI", root);
            skinTipsUI.descText = Make<Text>("descText", skinTipsUI.transform);
            skinTipsUI.closeBtn = Make<Button>("closeBtn", skinTipsUI.transform);
            skinTipsUI.icon = Make<RawImage>("icon", skinTipsUI.transform);
            skinTipsUI.hasGet = Make<RawImage>("hasGet", skinTipsUI.transform);
            skinTipsUI.limitSkinBtn = Make<Button>("limitSkinBtn", skinTipsUI.transform);
            skinTipsUI.gameObject.SetActive(false);
        }

        #endregion

        #region 排行界面

        private static RankUI BuildRankUI(FailUI failUI)
        {
            // The rank root stays inactive, and its close button deactivates it again.
            RankUI rankUI = Root<RankUI>("RankUI");
            rankUI.failUiScript = failUI;
            rankUI.rankList = Make<RectTransform>("rankList", rankUI.transform);
            YTDD_RankListItem userRank = Make<YTDD_RankListItem>("userRankWindow", rankUI.transform);
            FillRankListItem(userRank);
            // The crown is turned off on the player's own row.
            userRank.EnableCrownRank(false);
            rankUI.userRankWindow = userRank.gameObject;
            Make<Button>("closeBtn", rankUI.transform).onClick.AddListener(() => rankUI.gameObject.SetActive(false));
            return rankUI;
        }

        #endregion

        #region 工具

        // 未激活的根节点，激活前先设置字段
        private static T Root<T>(string name) where T : Component
        {
            // The object is deactivated before AddComponent, so Awake of T is deferred until the
            // caller activates it after filling fields.
            GameObject go = new GameObject(name);
            go.SetActive(false);
            return go.AddComponent<T>();
        }

        // 在parent下创建一个带组件T的子节点
        private static T Make<T>(string name, Transform parent) where T : Component
        {
            GameObject go = new GameObject(name);
            go.transform.SetParent(parent);
            T component = go.GetComponent<T>();
            // GetComponent is tried first, so asking for a component the new object already has,
            // such as Transform, returns that one instead of adding a second. Under an inactive
            // root the new child is inactive in the hierarchy too.
            return component != null ? component : go.AddComponent<T>();
        }

        // 原生广告按钮：图标、标题、描述、广告标志
        private static GameObject MakeAdsBtn(Transform parent)
        {
            // A button holding four children: icon, title, desc and logo. The button's GameObject
            // is returned.
            Button adsBtn = Make<Button>("AdsBtn", parent);
            Make<Image>("icon", adsBtn.transform);
            Make<Text>("title", adsBtn.transform);
            Make<Text>("desc", adsBtn.transform);
            Make<Image>("logo", adsBtn.transform);
            return adsBtn.gameObject;
        }

        // 按钮布局的位置标记
        private static Transform MakePos(string name, Transform parent, float y)
        {
            RectTransform pos = Make<RectTransform>(name, parent);
            // Only y is set, for example -50 for a top marker or -300 for a bottom one.
            pos.anchoredPosition = new Vector2(0, y);
            return pos;
        }

        #endregion
    }
}
