/*
 * Runs a six-segment prize wheel that allows one free spin per calendar day, with further spins
 * paid for by rewarded video ads. OnEnable uses dates stored in PlayerPrefs to decide whether
 * today's free spin is still available (LotteryFrequency 1) or used (0), and enables the button to
 * match. Lottery either spends the free spin or plays an ad and spins when the ad grants a reward.
 * TurnTurntable animates the dial to a random segment, grants diamonds or a time-limited skin,
 * then closes the panel after a short timer. GetLimitSkin picks the two skins shown on the wheel,
 * and its skinIndex list decides which skins the skin segments unlock.
 */
using DG.Tweening;
using welvabex;
using System;
using System.Collections.Generic;
using Timers;
using UnityEngine;
using UnityEngine.UI;
using EvriDor.Managers;

namespace EvriDor.UI
{
    using Tools;

    public class RoundUI : MonoBehaviour
    {
        public Button closeBtn; //关闭按钮
        public Button lotteryBtn; //抽奖按钮

        public Image skin1;
        public Image skin2;

        public MainUI mainUI;
        public Transform _dial; //指针
        public Text _hintText; //抽中文字提示
        public GameObject[] lights; //每个中奖选项的背景

        private int _last = 0;//上一次旋转的角度

        /// <summary>
        /// True while the dial is idle. TurnTurntable checks it so a second spin cannot start while
        /// one is running, and the tween's completion sets it back.
        /// </summary>
        private bool _isPause = true;//转盘是否暂停转动

        private int _cyclesNum = 10;//指定圈数

        private float _duration = 3f;//变化持续时间

        [HideInInspector]
        public YTDD_SkinItem skinItem;

        List<int> skinIndex = new List<int>();

        static OpenAdResultCallback gd;

        public void Awake()
        {
            closeBtn.onClick.AddListener(CloseCurrentPage);

            lotteryBtn.onClick.AddListener(Lottery);
        }

        void OnEnable()
        {
            _hintText.gameObject.SetActive(false);
            for (int i = 0; i < lights.Length; i++)
            {
                lights[i].SetActive(false);
            }

            // The free spin resets by calendar date. If the stored Year, Month and Day all match
            // today, the flag is 0 (already spun); any mismatch, or no stored Year, gives 1. The
            // flag is recomputed on every open, overwriting what Lottery saved.
            if (PlayerPrefs.HasKey("Year"))
            {
                if (PlayerPrefs.GetInt("Year") == System.DateTime.Now.Year)
                {
                    if (PlayerPrefs.GetInt("Month") == System.DateTime.Now.Month)
                    {
                        if (PlayerPrefs.GetInt("Day") == System.DateTime.Now.Day)
                        {
                            PlayerPrefs.SetInt("LotteryFrequency", 0);
                        }
                        else
                        {
                            PlayerPrefs.SetInt("LotteryFrequency", 1);
                        }
                    }
                    else
                    {
                        PlayerPrefs.SetInt("LotteryFrequency", 1);
                    }
                }
                else
                {
                    PlayerPrefs.SetInt("LotteryFrequency", 1);
                }
            }
            else
            {
                PlayerPrefs.SetInt("LotteryFrequency", 1);
            }

            // Once the free spin is used, a tap plays an ad, so the button is usable only when
            // that ad slot reports ready.
            if (PlayerPrefs.GetInt("LotteryFrequency") == 0)
            {
                if (LyAds.isAdReady("rotary_mfzs"))
                {
                    lotteryBtn.interactable = true;
                }
                else
                {
                    lotteryBtn.interactable = false;
                }
            }
            else
            {
                lotteryBtn.interactable = true;
            }

            GetLimitSkin();
        }

        /// <summary>
        /// 抽奖
        /// </summary>
        private void Lottery()
        {
            // The flag is cleared and the date recorded right after the spin starts, so reopening
            // the panel the same day offers only the ad path.
            if (PlayerPrefs.GetInt("LotteryFrequency") == 1)
            {
                TurnTurntable();
                PlayerPrefs.SetInt("LotteryFrequency", 0);

                LocalDataMgr.Instance.SetLotteryDateTime();
            }
            else
            {
                // Background music stops once the ad starts playing. The close callback restarts
                // it whether or not the ad granted a reward, and only a rewarded close spins the
                // wheel.
                OpenAdResultCallback showVideoResult = delegate (bool isSucces)
                {
                    if (!isSucces)
                    {
                        LyGames.showToast("暂无视频广告，请稍后再试");
                    }
                    else
                    {
                        YTDD_SoundManager.Instance.StopSfx(YTDD_SoundManager.AudioSourceType.BgMusic);
                    }
                };

                OnAdCloseCallback onAdClose = delegate (bool isReward)
                {
                    if (isReward)
                    {
                        TurnTurntable();
                    }
                    YTDD_SoundManager.Instance.PlaySfx(YTDD_SoundManager.AudioSourceType.BgMusic, YTDD_SoundManager.Clips.BgMusicMenu.ToString(), true, true);//播放
                };

                LyAds.openAd("rotary_mfzs", showVideoResult, onAdClose);
            }
        }

        /// <summary>
        /// 开始转动
        /// </summary>
        private void TurnTurntable()
        {
            for (int i = 0; i < lights.Length; i++)
            {
                lights[i].SetActive(false);
            }
            _hintText.gameObject.SetActive(false);

            if (_isPause == true)
            {
                _isPause = false;
                lotteryBtn.interactable = false;

                //指定结果与转动方向同相
                int rotNum = UnityEngine.Random.Range(1, 7);
                // rotNum is 1 to 6, because Random.Range with int bounds excludes the upper one.
                // The target is ten full turns plus 60 degrees per step: rotNum 4 gives 3600 + 240
                // = 3840, applied as z = -3840 over 3 seconds with easing out. The end angle is
                // absolute, so the segment reached depends only on rotNum.
                int angle = _cyclesNum * 360 + rotNum * 60;
                Debug.Log("本次旋转的度数： " + angle + "\r\n" + "本次随机的结果： " + rotNum);
                _dial.DORotate(new Vector3(0f, 0f, -angle), _duration, RotateMode.FastBeyond360).SetEase(Ease.OutQuad).OnComplete(() =>
                {
                    _isPause = true;
                    _hintText.gameObject.SetActive(true);
                    // Each case lights lights[rotNum - 1]. Segments 1 and 4 unlock the first and
                    // second skins from GetLimitSkin, only when that many were found, by calling
                    // SetVideoSkinTime and marking the skin shown. The other segments add 50, 20,
                    // 100 or 10 of goods 1001, the diamonds.
                    switch (rotNum)
                    {
                        case 1:
                            lights[0].SetActive(true);
                            if (skinIndex.Count >= 1)
                            {
                                _hintText.text = "限时皮肤解锁成功";
                                LocalDataMgr.Instance.SetVideoSkinTime(YTDD_SkinData.skinName[skinIndex[0]]);
                                PlayerPrefs.SetInt("SkinUnlockShow_" + YTDD_SkinData.skinName[skinIndex[0]], 1);
                            }
                            break;
                        case 2:
                            _hintText.text = "恭喜获得50钻石";
                            lights[1].SetActive(true);
                            GameRank.addSelfGoods(Tools.mode_id, 1001, 50, 0);
                            break;
                        case 3:
                            _hintText.text = "恭喜获得20钻石";
                            lights[2].SetActive(true);
                            GameRank.addSelfGoods(Tools.mode_id, 1001, 20, 0);
                            break;
                        case 4:
                            lights[3].SetActive(true);
                            if (skinIndex.Count > 1)
                            {
                                _hintText.text = "限时皮肤解锁成功";
                                LocalDataMgr.Instance.SetVideoSkinTime(YTDD_SkinData.skinName[skinIndex[1]]);
                                PlayerPrefs.SetInt("SkinUnlockShow_" + YTDD_SkinData.skinName[skinIndex[1]], 1);
                            }
                            break;
                        case 5:
                            _hintText.text = "恭喜获得100钻石";
                            lights[4].SetActive(true);
                            GameRank.addSelfGoods(Tools.mode_id, 1001, 100, 0);
                            break;
                        case 6:
                            _hintText.text = "恭喜获得10钻石";
                            lights[5].SetActive(true);
                            GameRank.addSelfGoods(Tools.mode_id, 1001, 10, 0);
                            break;
                        default:
                            break;
                    }

                    // After a spin the free spin is gone, so the button stays enabled only if
                    // another ad is ready.
                    if (LyAds.isAdReady("rotary_mfzs"))
                    {
                        lotteryBtn.interactable = true;
                    }
                    else
                    {
                        lotteryBtn.interactable = false;
                        LyGames.showToast("暂无视频广告");
                    }
                    // Refreshes the main screen's diamond count from the stored goods total.
                    mainUI.diamondNum.text = GameRank.getSelfGoods(Tools.mode_id, 1001, 0).ToString();

                    // After 0.8 seconds the skin list is rebuilt, dropping any skin just marked
                    // shown, and the panel hides itself.
                    TimersManager.Instance.SetTimer(this, 0.8f, () =>
                    {
                        GetLimitSkin();

                        gameObject.SetActive(false);
                    });
                });
            }
        }

        public void GetLimitSkin()
        {
            skinIndex = new List<int>();
            // The scan starts at index 1, so skin 0 is never offered. A missing SkinUnlockShow_
            // key reads as 0 and counts as not yet shown. The loop stops after the first two
            // candidates.
            for (int i = 1; i < YTDD_SkinData.skinName.Length; i++)
            {
                if (PlayerPrefs.GetInt("SkinUnlockShow_" + YTDD_SkinData.skinName[i]) == 0)
                {
                    skinIndex.Add(i);
                    if (skinIndex.Count >= 2)
                    {
                        break;
                    }
                }
            }

            // With two candidates each image shows its own skin, with one both images show it, and
            // with none both show skin 0. If only skin 3 is unshown, both images show skin 3, and
            // segment 4 unlocks nothing because skinIndex has no second entry.
            if (skinIndex.Count > 1)
            {
                skin1.sprite = YTDD_GlobalManager.Instance.resMgr.CreateSpriteObj("choose_skin_" + YTDD_SkinData.skinName[skinIndex[0]]);
                skin2.sprite = YTDD_GlobalManager.Instance.resMgr.CreateSpriteObj("choose_skin_" + YTDD_SkinData.skinName[skinIndex[1]]);
            }
            else if (skinIndex.Count == 1)
            {
                skin1.sprite = YTDD_GlobalManager.Instance.resMgr.CreateSpriteObj("choose_skin_" + YTDD_SkinData.skinName[skinIndex[0]]);
                skin2.sprite = YTDD_GlobalManager.Instance.resMgr.CreateSpriteObj("choose_skin_" + YTDD_SkinData.skinName[skinIndex[0]]);
            }
            else
            {
                skin1.sprite = YTDD_GlobalManager.Instance.resMgr.CreateSpriteObj("choose_skin_" + YTDD_SkinData.skinName[0]);
                skin2.sprite = YTDD_GlobalManager.Instance.resMgr.CreateSpriteObj("choose_skin_" + YTDD_SkinData.skinName[0]);
            }
        }

        private void CloseCurrentPage()
        {
            gameObject.SetActive(false);
        }

    }
}
