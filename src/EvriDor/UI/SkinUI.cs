/*
 * Builds the skin list each time the panel is enabled. It spawns one pooled item per slot under
 * the draggable background, stretches that background to fit the rows, and sets each item's state.
 * The first skinName.Length slots are real skins; the rest show as not on sale. The counter and
 * slider show open skins over total. On disable every item returns to the pool, so the list is
 * rebuilt on the next opening.
 */
using System;
using DG.Tweening;
using welvabex;
using UnityEngine;
using UnityEngine.UI;
using EvriDor.Managers;
using PathologicalGames;

namespace EvriDor.UI
{
	public class SkinUI : MonoBehaviour
	{
		public Transform  dragBg;   //上下拖动的母体
		public Transform  viewPort; //可视范围
		public Slider     skinSlider;   //拖动条
		public Text       skinNum;      //皮肤数量显示，当前数量/总皮肤数量
		public Button     closeBtn;   //关闭按钮
		public GameObject[]  items;      //皮肤Item组列表
		/// <summary>
		/// Overwritten from YTDD_SkinData.itemNum on the first enable.
		/// </summary>
		public int        itemNum;    //皮肤Item个数
		private String    uiPoolName = "UIObjects";
		
		private GameObject  skinItemPrefab;
		
		private int         skinOpenLength;  //已解锁的皮肤数量
		private YTDD_GlobalManager glbMgr;

		private void OnEnable()
		{
			if (glbMgr == null)
			{
				// One-time setup: cache the manager, size the items array and look up the
				// "skinItem" prefab in the pool.
				glbMgr = WSingleton<YTDD_GlobalManager>.Instance;
				itemNum = YTDD_SkinData.itemNum;
				items = new GameObject[itemNum];
				skinItemPrefab = PoolManager.Pools[uiPoolName].prefabs["skinItem"].gameObject;
			}
			Init();
		}

		private void Start()
		{
			closeBtn.onClick.AddListener(()=>
			{
				gameObject.SetActive(false);
			});
		}

		public void Init()
		{
			skinOpenLength = YTDD_SkinData.skinName.Length;
			skinNum.text = string.Format("{0}/{1}",skinOpenLength,itemNum);
			skinSlider.maxValue = itemNum;
			skinSlider.value = skinOpenLength;
			InitItem();
		}

		/// <summary>
		/// 初始化生成对应的皮肤列表
		/// </summary>
		private void InitItem()
		{
			for (int i = 0; i < itemNum; i++)
			{

				var itemGO = PoolManager.Pools[uiPoolName].Spawn(skinItemPrefab).gameObject;
				YTDD_SkinItem item = itemGO.GetComponent<YTDD_SkinItem>();
				item.SetItemParent(dragBg);
				item.itemIndex = i;
				itemGO.name = "item" + i;
				items[i] = itemGO;
			}
			// rowNum uses integer division by 4. With 20 slots that is 5 rows, and the bottom
			// offset becomes -(40*2+80*5) = -480.
			int rowNum = itemNum / 4;
			dragBg.GetComponent<RectTransform>().offsetMin=new Vector2(dragBg.GetComponent<RectTransform>().offsetMin.x,-(40*(rowNum-3)+80*rowNum)); //贴图的往下拉
			StartSetShow();
		}
		
		
		/// <summary>
		/// 设置每个listItem 对应的显示状态
		/// </summary>
		private void StartSetShow()
		{
			for (int i = 0; i < skinOpenLength; i++)
			{
				// Creates the skin's SkinUnlockShow_ flag with 0 the first time that skin is seen.
				if (!PlayerPrefs.HasKey("SkinUnlockShow_" + YTDD_SkinData.skinName[i]))
				{
					PlayerPrefs.SetInt("SkinUnlockShow_"+ YTDD_SkinData.skinName[i],0);
				}

				// When CheckVideoSkin is true for a skin, its deadline is cleared and its flag
				// reset to 0. If that skin was selected, the selection falls back to index 0.
				if (LocalDataMgr.Instance.CheckVideoSkin(YTDD_SkinData.skinName[i]))
				{
					LocalDataMgr.Instance.SetVideoSkinDeadline(YTDD_SkinData.skinName[i], String.Empty);
					PlayerPrefs.SetInt("SkinUnlockShow_"+YTDD_SkinData.skinName[i],0);
					if (glbMgr.dataMgr.CurrentSkinIndex ==i)
					{
						glbMgr.dataMgr.CurrentSkinIndex = 0;
					}
				}
				//设置string表对应资源id的icon
				items[i].GetComponent<YTDD_SkinItem>().SetIcon(YTDD_SkinData.skinName[i]);
				items[i].GetComponent<YTDD_SkinItem>().RefreshState();
			}
			// Slots past the real skins, counted down to skinOpenLength, are shown as not for
			// sale.
			for (int i = items.Length - 1; i >=  skinOpenLength; i--)
			{
				items[i].GetComponent<YTDD_SkinItem>().SetShow(YTDD_SkinData.ItemShowType.NoSale);
				items[i].GetComponent<YTDD_SkinItem>().RefreshState();
			}
		}

		private void OnDisable()
		{
			// Returns every item spawned on this opening to the pool; the next OnEnable spawns a
			// fresh set.
			if (items.Length > 0)
			{
				//牺牲性能以铺上皮肤的解锁状态不会被覆盖保存数据
				for (int i = 0; i < items.Length; i++)
				{
					PoolManager.Pools[uiPoolName].Despawn(items[i].transform);
				}
			}
		}

		/// <summary>
		/// Hides only the tick mark on the item at index.
		/// </summary>
		public void RefreshItemShow(int index)
		{
			items[index].GetComponent<YTDD_SkinItem>().itemTick.SetActive(false);
		}
	}
}
