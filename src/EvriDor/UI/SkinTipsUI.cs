/*
 * Shows a tip card for one skin. Init reads that skin's state from the item list built by SkinUI,
 * then shows an owned badge, the skin's icon and its unlock condition text. It also offers a
 * video-ad unlock when an ad is ready and the skin is not owned. A rewarded view records the
 * unlock, selects the skin and refreshes its item in SkinUI before closing the card.
 */
using welvabex;
using UnityEngine;
using UnityEngine.UI;
using EvriDor.Managers;


namespace EvriDor.UI
{
	public class SkinTipsUI : MonoBehaviour
	{
		public Text       descText;
		public Button     closeBtn;
		public RawImage   hasGet;
		public RawImage   icon;
		private YTDD_GlobalManager glbMgr;
		
		private bool hasGetSkin;
		private int curIndex;
		private YTDD_SkinData.ItemShowType curItemType;

		public Button limitSkinBtn;

		private void OnEnable()
		{
			if (glbMgr == null)
			{
				glbMgr = WSingleton<YTDD_GlobalManager>.Instance;
			}
		}

		private void Start()
		{
			closeBtn.onClick.AddListener(()=>
			{
				gameObject.SetActive(false);
			});
			
			limitSkinBtn.onClick.AddListener(UnlockSkinByVideo);
		}


		/// <summary>
		/// Needs glbMgr, which is set in OnEnable, and SkinUI.items already filled, since the
		/// skin's state is read from items[idx].
		/// </summary>
		public void Init(int idx)
		{
			curIndex = idx;
			curItemType = glbMgr.resMgr.skinUIGO.GetComponent<SkinUI>().items[curIndex].GetComponent<YTDD_SkinItem>().curType;
			hasGetSkin = curItemType == YTDD_SkinData.ItemShowType.HasGet;
			hasGet.gameObject.SetActive(hasGetSkin);
			SetIcon();
			SetDescText();
			// The ad unlock button appears only when the "skin_unlock" ad is ready and the skin is
			// not already owned.
			if (LyAds.isAdReady("skin_unlock") && !hasGetSkin)
			{
				limitSkinBtn.gameObject.SetActive(true);
			}
			else
			{
				limitSkinBtn.gameObject.SetActive(false);
			}
		}

		private void SetIcon()
		{
			// The texture name is "choose_skin_" followed by the skin's name at this index.
			icon.texture = glbMgr.resMgr.CreateTextureObj("choose_skin_"+YTDD_SkinData.skinName[curIndex]);
		}

		private void SetDescText()
		{
			descText.text = YTDD_SkinData.conditionsChn[curIndex];
		}

		private void UnlockSkinByVideo()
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
			OnAdCloseCallback onAdCloseCallback = isReward =>
			{
				if (isReward)
				{
					// After a rewarded view: the video time is stored, the skin's SkinUnlockShow_
					// flag is set to 1, the skin becomes current, and its list item is redrawn.
					LocalDataMgr.Instance.SetVideoSkinTime(YTDD_SkinData.skinName[curIndex]);
					PlayerPrefs.SetInt("SkinUnlockShow_"+YTDD_SkinData.skinName[curIndex],1);
					glbMgr.dataMgr.CurrentSkinIndex = curIndex;
					glbMgr.resMgr.skinUIGO.GetComponent<SkinUI>().items[curIndex].GetComponent<YTDD_SkinItem>().HasGetShow();
					glbMgr.resMgr.skinUIGO.GetComponent<SkinUI>().items[curIndex].GetComponent<YTDD_SkinItem>().RefreshState();
					gameObject.SetActive(false);
				}
				// Menu music resumes whether or not the reward was earned.
				YTDD_SoundManager.Instance.PlaySfx(YTDD_SoundManager.AudioSourceType.BgMusic, YTDD_SoundManager.Clips.BgMusicMenu.ToString(), true, true);
			};
			LyAds.openAd("skin_unlock", openAdResultCallback, onAdCloseCallback);

		}
	}
}
