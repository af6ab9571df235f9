/*
 * Manages one slot of the skin picker, saving its look in PlayerPrefs under keys built from the
 * GameObject name plus _Mask, _Lock, _Tick, _Ball or _Come. SetIcon loads the slot's sprite,
 * checks the skin's unlock condition from YTDD_SkinData and calls HasGetShow, NoGetShow or
 * ChooseShow. These Show methods write the keys, set curType and, except NoSaleShow, the shared
 * SkinUnlockShow_ flag. RefreshState reads the keys to toggle the child objects, so it must follow
 * any Show call. Clicking an obtained skin makes it current and opens the tips; an unobtained one
 * only opens the tips.
 */
using UnityEngine;
using UnityEngine.UI;

using EvriDor.Managers;

// 数据结构说明：因为是从原项目移植内容，原来没有考虑OOP思想，所以包括PlayerPrefs API在内的各种数据存取接口都是
//              直接传string类型作为参数。这里为了和Manager模块整合，把相应的参数以及功能全部改写，使得皮肤购买
//              信息可以保存在数据管理器里，通过磁盘来持久化
namespace EvriDor.UI {
    // 皮肤item的功能
    // 1.记录自身状态
    // 	 1>是否显示
    // 	 2>是否有对钩
    // 	 3>是否是小球
    // 	 4>是否有即将到来的标识
    // 2.存储自身状态,方便播下次播放的适应
    // 	 1>图标所属的位置 
    // 	 2>物体名字
    // 3.对点击标志的处理

    public class YTDD_SkinItem : MonoBehaviour {

        // ========== INSPECTOR FIELDS START ========== //

        //item的蒙版看不见，item看不见，item的钩钩看不见
        public GameObject itemMask;
        public GameObject itemLock;
        public GameObject itemTick;

        //item的Ball看不见然小球Coming才可以看见
        public GameObject itemBall;
        public GameObject itemCome;

        //ball的图片，根据
        public Image iconBall;

        /// <summary>
        /// Written by the Show methods and read by OnItemClick; until one of them runs it keeps the
        /// inspector value.
        /// </summary>
        public YTDD_SkinData.ItemShowType curType;

        // What the index of this item?
        public int itemIndex;

        // ========== INSPECTOR FIELDS END ========== //

        // Global Manager instance
        private YTDD_GlobalManager glbMgr;

        // Tips
        private GameObject tipsObj;

        // ===============================

        #region MonoBehavior Methods
        private void OnEnable() {
            // Both are cached on first enable; tipsObj comes from the resource manager, so the
            // global manager must exist before any item is enabled.
            if (glbMgr == null) {
                glbMgr = YTDD_GlobalManager.Instance;
            }

            if (tipsObj == null) {
                tipsObj = glbMgr.resMgr.skinTipsGO;
            }
        }

        // Use this for initialization
        void Start() {

            // 绑定item的点击事件
            gameObject.GetComponent<Button>().onClick.AddListener(OnItemClick);
        }

        #endregion

        // ===============================

        #region Regular  Methods

        public void SetItemParent(Transform parentObj) {
            // A null parent leaves the item where it is. Scale is reset because SetParent keeps
            // world scale by default, which would otherwise change the local scale.
            if (parentObj != null) {
                transform.SetParent(parentObj);
                transform.localScale = Vector3.one;
            }
        }

        //item里面的各个Image是否显示应该由一个函数来控制
        private bool IsSpriteShow(string name) {
            // The key is the GameObject name plus the part, e.g. an item named Skin3 checks
            // Skin3_Lock; a missing key or any value other than 1 counts as hidden.
            string keyStr = gameObject.name + "_" + name;
            if (PlayerPrefs.HasKey(keyStr)) {
                if (PlayerPrefs.GetInt(keyStr) == 1) {
                    return true;
                }
                return false;
            }
            return false;
        }

        //设置展示和状态，这个方法有点冗余
        public void SetShow(YTDD_SkinData.ItemShowType type) {
            // Unknown types fall back to NoSaleShow. Only keys and curType change here; nothing on
            // screen updates until RefreshState runs.
            switch (type) {
                case YTDD_SkinData.ItemShowType.HasGet:
                    HasGetShow();
                    break;
                case YTDD_SkinData.ItemShowType.NoGet:
                    NoGetShow();
                    break;
                case YTDD_SkinData.ItemShowType.NoSale:
                    NoSaleShow();
                    break;
                default:
                    NoSaleShow();
                    break;
            }
        }

        //icon的名字用来在初始化的时候来设置对应得小球Ball，和它是否该展示
        public void SetIcon(string name) {
            // A null or empty name leaves the item untouched.
            if (!string.IsNullOrEmpty(name)) {

                itemBall.GetComponent<Image>().sprite =
                                    glbMgr.resMgr.CreateSpriteObj("choose_skin_" + name);

                // 区分item的状态，如果不能显示，例如达到一定得要求/分数/游戏次数才可以获得
                string strRes = YTDD_SkinData.GetSkinConditions()[name];
                if (!string.IsNullOrEmpty(strRes)) {
                    string[] conditions = strRes.Split(',');
                    switch (conditions[0]) {
                        case "Level":

                            //1.level:如果历史记录的数据里面有最高记录，或者当前最高记录大于等于要解锁的关卡等级，item展示属性应该是展示
                            //  否则，2：如果是小球，由于小球类型比较多，所以检测的是当前最高记录，来来做装配展示
                            //  否则，3：如果不是小球，那么检查当前是否有展示属性，如何有展示就是HasGet，否则sale
                            if (PlayerPrefs.HasKey("HighestLevel")) {
                                int highestLevel = PlayerPrefs.GetInt("HighestLevel");
                                if (highestLevel >= int.Parse(conditions[1])) {
                                    HasGetShow();
                                }
                                else {
                                    //判断是否是dreammon
                                    if (name == "Minions") {
                                        // Below the threshold, a saved flag of 1 still unlocks,
                                        // which is how the Minions skin granted by the rating
                                        // prompt stays obtained. These breaks leave the switch so
                                        // NoGetShow is not reached.
                                        if (PlayerPrefs.GetInt("SkinUnlockShow_Minions") == 1) {
                                            HasGetShow();
                                            break;
                                        }
                                    }
                                    if (PlayerPrefs.GetInt("SkinUnlockShow_" + name) == 1) {
                                        HasGetShow();
                                        break;
                                    }
                                    NoGetShow();
                                }
                            }
                            else {
                                //检测到表示记录已经被解锁则进入到解锁状态的一次，注意变化
                                if (PlayerPrefs.GetInt("SkinUnlockShow_" + name) == 1) {
                                    HasGetShow();
                                }
                                else {
                                    NoGetShow();
                                }
                            }
                            break;
                        case "IniScore":
                            // Total score is stored as a string; a non-numeric value makes
                            // int.Parse throw FormatException. No user record counts as no score.
                            string scoreStr = glbMgr.dataMgr.UserInfo != null ? glbMgr.dataMgr.UserInfo.score_all : null;
                            if (!string.IsNullOrEmpty(scoreStr)) {
                                if (int.Parse(scoreStr) >= int.Parse(conditions[1])) {
                                    HasGetShow();
                                }
                                else {//检测到表示记录已经被解锁则进入到解锁状态的一次，注意变化
                                    if (PlayerPrefs.GetInt("SkinUnlockShow_" + name) == 1) {
                                        HasGetShow();
                                    }
                                    else {
                                        NoGetShow();
                                    }
                                }
                            }
                            else {//检测到表示记录已经被解锁则进入到解锁状态的一次，注意变化
                                if (PlayerPrefs.GetInt("SkinUnlockShow_" + name) == 1) {
                                    HasGetShow();
                                }
                                else {
                                    NoGetShow();
                                }
                            }

                            break;
                        default:
                            // Unknown condition kinds are treated as locked.
                            NoGetShow();
                            break;
                    }
                }
                else {
                    ChooseShow();
                }
            }
        }


        //刷新状态，和SetShow的调用时机没必要多次重复调用
        public void RefreshState() {
            //mask之前写成了Image之后就是了一定的区别
            itemMask.SetActive(IsSpriteShow("Mask"));
            itemLock.SetActive(IsSpriteShow("Lock"));
            // The tick compares the current skin index directly instead of reading the _Tick key,
            // so only the selected item shows it.
            itemTick.SetActive(
                    glbMgr.dataMgr.CurrentSkinIndex == itemIndex
                    );
            itemBall.SetActive(IsSpriteShow("Ball"));
            itemCome.SetActive(IsSpriteShow("Come"));
        }

        //展示逻辑,已经获取的
        public void HasGetShow() {
            //沿用原来的数据标记
            PlayerPrefs.SetInt(gameObject.name + "_Mask", 0);
            PlayerPrefs.SetInt(gameObject.name + "_Lock", 0);
            // The saved _Tick mirrors whether this item is the current skin; RefreshState does not
            // read it.
            if (glbMgr.dataMgr.CurrentSkinIndex == itemIndex) {
                PlayerPrefs.SetInt(gameObject.name + "_Tick", 1);
            }
            else {
                PlayerPrefs.SetInt(gameObject.name + "_Tick", 0);
            }
            PlayerPrefs.SetInt(gameObject.name + "_Ball", 1);
            PlayerPrefs.SetInt(gameObject.name + "_Come", 0);
            // The flag is keyed by YTDD_SkinData.skinName at itemIndex, not by the icon name given
            // to SetIcon, so both must name the same skin for SetIcon's flag checks to find it.
            PlayerPrefs.SetInt("SkinUnlockShow_" + YTDD_SkinData.skinName[itemIndex], 1);

            curType = YTDD_SkinData.ItemShowType.HasGet;
        }

        //展示逻辑，没有获取
        public void NoGetShow() {
            PlayerPrefs.SetInt(gameObject.name + "_Mask", 1);
            PlayerPrefs.SetInt(gameObject.name + "_Lock", 1);
            PlayerPrefs.SetInt(gameObject.name + "_Ball", 1);
            PlayerPrefs.SetInt(gameObject.name + "_Come", 0);
            // Writes the unlock flag as 0, so on later SetIcon calls the skin stays locked unless
            // its threshold is met or the flag is set to 1 again.
            PlayerPrefs.SetInt("SkinUnlockShow_" + YTDD_SkinData.skinName[itemIndex], 0);

            curType = YTDD_SkinData.ItemShowType.NoGet;
        }

        //展示逻辑
        public void NoSaleShow() {
            // Leaves the unlock flag and _Tick unchanged; the mask shows and the Come marker
            // replaces the ball.
            PlayerPrefs.SetInt(gameObject.name + "_Mask", 1);
            PlayerPrefs.SetInt(gameObject.name + "_Lock", 0);
            PlayerPrefs.SetInt(gameObject.name + "_Ball", 0);
            PlayerPrefs.SetInt(gameObject.name + "_Come", 1);

            curType = YTDD_SkinData.ItemShowType.NoSale;
        }

        //展示逻辑,已经获取的
        public void ChooseShow() {
            // Same visible keys as HasGetShow but no _Tick write; curType becomes HasGet so a
            // click still selects it.
            PlayerPrefs.SetInt(gameObject.name + "_Mask", 0);
            PlayerPrefs.SetInt(gameObject.name + "_Lock", 0);
            PlayerPrefs.SetInt(gameObject.name + "_Ball", 1);
            PlayerPrefs.SetInt(gameObject.name + "_Come", 0);
            PlayerPrefs.SetInt("SkinUnlockShow_" + YTDD_SkinData.skinName[itemIndex], 1);

            curType = YTDD_SkinData.ItemShowType.HasGet;
        }

        //item点击的事件方法
        private void OnItemClick() {
            // NoSale clicks do nothing besides the refresh below.
            switch (curType) {
                case YTDD_SkinData.ItemShowType.HasGet:
                    // Other items' ticks only update when their own RefreshState runs.
                    glbMgr.dataMgr.CurrentSkinIndex = itemIndex;
                    Debug.Log(glbMgr.dataMgr.CurrentSkinIndex);

                    //设置logo是否为当前的皮肤
                    ChooseShow();
                    //show
                    ShowTips();
                    break;
                case YTDD_SkinData.ItemShowType.NoGet:
                    ShowTips();
                    break;

                case YTDD_SkinData.ItemShowType.NoSale:
                    //进入不能购买的情况的时候，逻辑和NoGet的情况完全相同，但是文本展示有区别
                    break;
                default:
                    break;
            }
            // Runs after every click so this item's children match the keys just written.
            RefreshState();
        }

        // 信息展示
        private void ShowTips() {
            // SkinTipsUI.Init receives the index of the clicked item.
            tipsObj.SetActive(true);
            tipsObj.GetComponent<SkinTipsUI>().Init(itemIndex);
        }

        #endregion

    }
}
