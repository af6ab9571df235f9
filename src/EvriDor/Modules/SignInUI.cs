/***
 * 每日签到界面
 * 每天只能签一次。连续签到满7天后的下一次签到前，或距离上次签到间隔超过一天时，重置连续签到次数。
 */
using System.Collections;
using DG.Tweening;
using welvabex;
using PathologicalGames;
using UnityEngine;
using UnityEngine.UI;
using EvriDor.Managers;
using EvriDor.UI;
using EvriDor.Tools;

namespace EvriDor.Modules
{
    /// <summary>
    /// Daily sign-in panel. Each time it is enabled, it re-reads the streak and sign-in state from
    /// GameSign and marks the seven day items. It then offers either the plain sign-in button or
    /// the ad-backed double button. A successful sign-in grants diamonds, plays a short effect and
    /// hides the panel, possibly opening the round panel.
    /// </summary>
    public class SignInUI : MonoBehaviour
    {
        /// <summary>
        /// Indexed by day. Item i also takes its label from Diamond_SignInRewards[i], so that
        /// reward array needs at least as many entries as this one.
        /// </summary>
        public YTDD_SignInItem[] itemScripts;           //一周7天的签到item对应脚本
        public Button           closeButton;            //关闭按钮
        public Button           signInButton;           //签到按钮
        public Toggle           doubleDiaBtn;
        /// <summary>
        /// Index 0 is the not-yet-signed look and index 1 the signed look, as CheckItemStatus uses
        /// them.
        /// </summary>
        public Sprite[]         stateImages;            //签到状态图片
        public RoundUI          roundUI;                //每日签到后 跳转到的二级界面
        /// <summary>
        /// Set by CheckAutoPopOut. Both PlaySignInVfx and OnCloseButton read it to decide whether
        /// the round panel opens.
        /// </summary>
        public bool             isOpenRoundUI;          //是否打开每日签到后的二级界面
        public Button           signInDoubleBtn;
        
        private YTDD_GlobalManager globalManager;
        
        /// <summary>
        /// The streak as read before signing. It also indexes the reward granted, so with a streak
        /// of 0 the reward at index 0 is paid.
        /// </summary>
        private int             continuousSignTimes;    //已连续登录次数
        
        private void Awake()
        {
            // Listeners are attached once in Awake rather than in OnEnable, so reopening the panel
            // does not stack duplicate handlers.
            signInDoubleBtn.onClick.AddListener(DoubleDiaButton);
            signInButton.onClick.AddListener(OnSignInButton);
        }
        
        private void OnEnable()
        {
            // The manager is fetched on the first enable and reused on later openings.
            if(globalManager == null)
            {
                globalManager = WSingleton<YTDD_GlobalManager>.Instance;
            }

            closeButton.gameObject.SetActive(true);
            // Status is checked before the items. A failed streak read inside CheckItemStatus can
            // then still disable both buttons after CheckSignInStatus has enabled them.
            CheckSignInStatus();
            CheckItemStatus();

            //如果广告准备好，就可以双倍领取
            if (LyAds.isAdReady("sign_double"))
            {
                // With an ad ready, the toggle starts on and the double button replaces the plain
                // one. The player can switch back through OnValueChange.
                doubleDiaBtn.gameObject.SetActive(true);
                doubleDiaBtn.isOn = true;
                signInButton.gameObject.SetActive(false);
                signInDoubleBtn.gameObject.SetActive(true);
            }
            else
            {
                // With no ad ready, the toggle is hidden and turned off, and only the plain
                // sign-in button is shown.
                doubleDiaBtn.gameObject.SetActive(false);
                doubleDiaBtn.isOn = false;
                signInDoubleBtn.gameObject.SetActive(false);
                signInButton.gameObject.SetActive(true);
            }
        }
        
        /// <summary>
        /// 检查签到物品状态：钻石数量，签到状态，确定是否已签到
        /// </summary>
        private void CheckItemStatus()
        {
            for (int i = 0; i < itemScripts.Length; i++)
            {
                // Each label is "x" plus that day's reward; a reward of 20 shows "x20".
                itemScripts[i].SetDiamondNum("x" + globalManager.dataMgr.Diamond_SignInRewards[i]);
            }
            continuousSignTimes = GameSign.getSignNum(Tools.Tools.mode_id);
            // -1 means the streak could not be read. Both buttons are disabled and the day marks
            // keep their previous look.
            if(continuousSignTimes == -1)
            {
                signInButton.interactable = false;
                signInDoubleBtn.interactable = false;
                Debug.Log("Can't acquire continuous signTimes! SignIn forbidden.");
                return;
            }
            // A completed week (7 or more) is only cleared once a new sign-in is due, so the last
            // day stays ticked for the rest of that day.
            if (continuousSignTimes >= 7 && GameSign.isNeedSign(Tools.Tools.mode_id))
            {
                //签到次数重置为0，并重新获取当前已签到次数
                GameSign.resetSignNum(Tools.Tools.mode_id);
                continuousSignTimes = GameSign.getSignNum(Tools.Tools.mode_id);
                if(continuousSignTimes == -1)
                {
                    signInButton.interactable = false;
                    signInDoubleBtn.interactable = false;
                    Debug.Log("Reset: Can't acquire continuous signTimes! SignIn forbidden.");
                    return;
                }
            }
            // This is the gap in days between the last sign-in and today. A last sign-in two days
            // ago gives 2 and breaks the streak; yesterday gives 1 and keeps it.
            if (GameSign.getLastAndCurrentIntervalSignDay(Tools.Tools.mode_id) > 1)
            {
                //签到次数重置为0，并重新获取当前已签到次数
                GameSign.resetSignNum(Tools.Tools.mode_id);
                continuousSignTimes = GameSign.getSignNum(Tools.Tools.mode_id);
                if(continuousSignTimes == -1)
                {
                    signInButton.interactable = false;
                    signInDoubleBtn.interactable = false;
                    Debug.Log("Reset: Can't acquire continuous signTimes! SignIn forbidden.");
                    return;
                }
            }

            for (int i = 0; i < itemScripts.Length; i++)
            {
                // With a streak of 3, items 0–2 get the signed image and tick, and items 3–6 keep
                // showing their reward.
                if (i < continuousSignTimes)
                {
                    itemScripts[i].SetItemImage(stateImages[1]);
                    itemScripts[i].SetContentActive(false);
                    itemScripts[i].SetTickActive(true);
                }
                else
                {
                    itemScripts[i].SetItemImage(stateImages[0]);
                    itemScripts[i].SetContentActive(true);
                    itemScripts[i].SetTickActive(false);
                }
            }
        }

        /// <summary>
        /// Toggle handler that keeps exactly one sign-in button visible: the double button when the
        /// toggle is on, the plain one when it is off.
        /// </summary>
        public void OnValueChange()
        {
            if (doubleDiaBtn.isOn)
            {
                signInButton.gameObject.SetActive(false);
                signInDoubleBtn.gameObject.SetActive(true);
            }
            else
            {
                signInDoubleBtn.gameObject.SetActive(false);
                signInButton.gameObject.SetActive(true);
            }
        }
        
        /// <summary>
        /// 播放签到特效 并执行相关操作
        /// </summary>
        /// <returns></returns>
        private IEnumerator PlaySignInVfx()
        {
            // The close button is hidden while the effect plays, so the panel cannot be closed
            // through it mid-sequence.
            closeButton.gameObject.SetActive(false);
            string vfxName = "SignIn_AddDiamond_1";

            // The effect is spawned from the "Particles" pool under the main UI's particle parent
            // and returned to the pool after three seconds.
            var signInVfx = PoolManager.Pools["Particles"].Spawn(vfxName,globalManager.mainUiScript.uiParticleParent);
            signInVfx.localPosition = new Vector3(0, 0, 50);
            signInVfx.localRotation = Quaternion.Euler(new Vector3(-90,0,0));
            yield return new WaitForSeconds(3);
            PoolManager.Pools["Particles"].Despawn(signInVfx);

            // The diamond counter on the main UI is refreshed only after the effect ends, and the
            // main UI's sign-in hint is hidden.
            globalManager.mainUiScript.UpdateDiamondNum();
            globalManager.mainUiScript.signInHint.SetActive(false);
            
            //最后只有第一次打开会调用，所以弹不弹出二级界面只根据首次打开来决定
            if (isOpenRoundUI)
            {
                // The round panel opens when the LotteryFrequency key is missing or holds 1; any
                // other stored value keeps it closed.
                if (PlayerPrefs.HasKey("LotteryFrequency"))
                {
                    if (PlayerPrefs.GetInt("LotteryFrequency") == 1)
                    {
                        roundUI.gameObject.SetActive(true);
                    }
                    else
                    {
                        roundUI.gameObject.SetActive(false);
                    }
                }
                else
                {
                    roundUI.gameObject.SetActive(true);
                }
            }
            else
            {
                roundUI.gameObject.SetActive(false);
            }

            // The panel is hidden, then OnCloseButton applies the same round-panel rule and hides
            // the panel again.
            gameObject.SetActive(false);
            
            OnCloseButton();
            Debug.Log("Sign in SUCCESS! Days: " + (continuousSignTimes+1));
        }
        
        /// <summary>
        /// 检查签到状态
        /// </summary>
        private void CheckSignInStatus()
        {
            // Both buttons are usable only while GameSign reports that a sign-in is still due.
            if (GameSign.isNeedSign(Tools.Tools.mode_id))
            {
                signInButton.interactable = true;
                signInDoubleBtn.interactable = true;
            }
            else
            {
                signInButton.interactable = false;
                signInDoubleBtn.interactable = false;
            }
        }

        /// <summary>
        /// 检查是否需要自动弹窗
        /// </summary>
        public void CheckAutoPopOut()
        {
            // Logs the last and current dates before deciding whether the panel stays up.
            Debug.Log("Last signIn date: " + GameSign.getLastSignDate(Tools.Tools.mode_id));
            Debug.Log("Current date: " + GameSign.getCurrentDate());
            // When a sign-in is due, the panel stays and the round panel will follow it. Otherwise
            // the panel hides itself at once and the round panel is suppressed.
            if (GameSign.isNeedSign(Tools.Tools.mode_id))
            {
                signInButton.interactable = true;
                signInDoubleBtn.interactable = true;
                isOpenRoundUI = true;
            }
            else
            {
                signInButton.interactable = false;
                signInDoubleBtn.interactable = false;
                isOpenRoundUI = false;
                gameObject.SetActive(false);
            }
        }
        
        public void OnCloseButton()
        {
            // Same round-panel rule as at the end of PlaySignInVfx: open if LotteryFrequency is
            // absent or 1, but only when isOpenRoundUI is set.
            if (isOpenRoundUI)
            {
                if (PlayerPrefs.HasKey("LotteryFrequency"))
                {
                    if (PlayerPrefs.GetInt("LotteryFrequency") == 1)
                    {
                        roundUI.gameObject.SetActive(true);
                    }
                    else
                    {
                        roundUI.gameObject.SetActive(false);
                    }
                }
                else
                {
                    roundUI.gameObject.SetActive(true);
                }
            }
            else
            {
                roundUI.gameObject.SetActive(false);
            }

            gameObject.SetActive(false);

        }
       
        /// <summary>
        /// 签到按钮
        /// </summary>
        public void OnSignInButton()
        {
            // The result arrives in the callback. Code 0 grants goods 1001 in the amount of the
            // reward for the current streak index, then disables both buttons so the player cannot
            // sign in twice, and starts the effect. Codes -1 and 1 only show a toast; any other
            // code does nothing.
            GameSign.sign(Tools.Tools.mode_id, delegate(int retCode) {
                if (retCode == 0)
                {
                    //签到成功
                    GameRank.addSelfGoods(Tools.Tools.mode_id, 1001, globalManager.dataMgr.Diamond_SignInRewards[continuousSignTimes], 0);  
                    signInButton.interactable = false;
                    signInDoubleBtn.interactable = false;
                    StartCoroutine(PlaySignInVfx());
                }
                else if (retCode == -1)
                {
                    Debug.Log("Network Error. Sign in FAILED!");
                    LyGames.showToast("网络异常，签到失败");
                }
                else if(retCode == 1)
                {
                    Debug.Log("Sign in FAILED!");
                    LyGames.showToast("签到失败");
                }
            });
        }

        private void DoubleDiaButton()
        {
            // If the ad fails to open, a toast is shown; if it opens, the background music is
            // stopped while it plays.
            OpenAdResultCallback openAdResultCallback = isSucces =>
            {
                if (!isSucces)
                {
                    LyGames.showToast("暂无视频广告，请稍后再试");
                    return;
                }
                YTDD_SoundManager.Instance.StopSfx(YTDD_SoundManager.AudioSourceType.BgMusic);
            };
            // The sign-in runs only when the ad was watched through to its reward, and the reward
            // is doubled, so 30 becomes 60. Menu music restarts whether or not the reward was
            // earned.
            OnAdCloseCallback onAdCloseCallback = isReward =>
            {
                if (isReward)
                {
                    //看完广告后进行签到
                    GameSign.sign(Tools.Tools.mode_id, delegate(int retCode) {
                        if (retCode == 0)
                        {
                            //签到双倍领取钻石
                            int reward = globalManager.dataMgr.Diamond_SignInRewards[continuousSignTimes] * 2;
                            GameRank.addSelfGoods(Tools.Tools.mode_id, 1001, reward, 0);  
                            signInButton.interactable = false;
                            signInDoubleBtn.interactable = false;
                            StartCoroutine(PlaySignInVfx());
                        }
                        else if (retCode == -1)
                        {
                            Debug.Log("Network Error. Sign in FAILED!");
                            LyGames.showToast("网络异常，签到失败");
                        }
                        else if(retCode == 1)
                        {
                            Debug.Log("Sign in FAILED!");
                            LyGames.showToast("签到失败");
                        }
                    });                    
                }
                YTDD_SoundManager.Instance.PlaySfx(YTDD_SoundManager.AudioSourceType.BgMusic, YTDD_SoundManager.Clips.BgMusicMenu.ToString(), true, true);
            };
            LyAds.openAd("sign_double", openAdResultCallback, onAdCloseCallback);
        }

        private void OnDisable()
        {
            // Stops the effect coroutine if the panel is disabled before the coroutine finishes.
            StopAllCoroutines();
        }
    }
}
