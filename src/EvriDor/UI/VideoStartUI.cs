/*
 * Pre-game panel offering a direct start or, after a rewarded video, a start with isSprintOnStart
 * set. Both routes restart the game and hide the main UI and this panel. While the panel is open,
 * the confirm button keeps pulsing.
 */
using welvabex;
using DG.Tweening;
using UnityEngine;
using UnityEngine.UI;
using EvriDor.Managers;
using Color = UnityEngine.Color;

namespace EvriDor.UI
{
    public class VideoStartUI : MonoBehaviour
    {
        public Button sureBtn;
        public Button closeBtn;
        public Button startDirectlyBtn;
        public MainUI mainUI;

        private void Awake()
        {
            sureBtn.onClick.AddListener(WatchVideo);
            closeBtn.onClick.AddListener(CloseCurrentPage);
            startDirectlyBtn.onClick.AddListener(StartDirectly);
        }

        private void OnEnable()
        {
            PlayTweenToBig();
        }

        private void OnDisable()
        {
            // Kills the button's scale tween so the pulse loop stops while the panel is hidden;
            // OnEnable starts it again.
            sureBtn.transform.DOKill();
        }

        private void StartDirectly()
        {
            // The flag is cleared so no earlier value carries into a start made without the ad.
            WSingleton<YTDD_GlobalManager>.Instance.isSprintOnStart = false;
            
            mainUI.globalManager.gameCtrl.OnRestartGame();
            
            mainUI.gameObject.SetActive(false);
            gameObject.SetActive(false);
        }

        private void CloseCurrentPage()
        {
            gameObject.SetActive(false);
        }

        private void WatchVideo()
        {
            OpenAdResultCallback openAdResultCallback = isSucces =>
            {
                if (!isSucces)
                {
                    LyGames.showToast("暂无视频广告，请稍后再试");
                    return;
                }
                
                YTDD_SoundManager.Instance.StopSfx(YTDD_SoundManager.AudioSourceType.BgMusic);
            };
            // Only a rewarded view sets the sprint flag and restarts the game. Otherwise the panel
            // stays open and menu music resumes.
            OnAdCloseCallback onAdCloseCallback = isReward =>
            {
                if (isReward)
                {
                    WSingleton<YTDD_GlobalManager>.Instance.isSprintOnStart = true;
                    
                    mainUI.globalManager.gameCtrl.OnRestartGame();
                    
                    mainUI.gameObject.SetActive(false);
                    gameObject.SetActive(false);
                }
                else
                {
                    YTDD_SoundManager.Instance.PlaySfx(YTDD_SoundManager.AudioSourceType.BgMusic, YTDD_SoundManager.Clips.BgMusicMenu.ToString(), true, true);
                }
            };
            LyAds.openAd("energy_income", openAdResultCallback, onAdCloseCallback);
        }

        public void PlayTweenToBig()
        {
            // PlayTweenToBig and PlayTweenToSmall start each other on completion, scaling between
            // 1.3 and 1 over 1.5 s each. One pulse therefore takes 3 s and repeats until OnDisable
            // kills the tween.
            sureBtn.transform.DOScale(1.3f, 1.5f).SetEase(Ease.InOutCirc).OnComplete(() =>
            {
                PlayTweenToSmall();
            }).Play();
        }

        public void PlayTweenToSmall()
        {
            sureBtn.transform.DOScale(1f, 1.5f).SetEase(Ease.InOutCirc).OnComplete(() =>
            {
                PlayTweenToBig();
            }).Play();
        }
    }
}
