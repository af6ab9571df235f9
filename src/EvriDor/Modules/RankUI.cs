/*
 * Builds a weekly leaderboard panel each time it is enabled and tears it down when it is disabled.
 * OnEnable calls LoadResources, InitializeListItems and InitializePlayerRank in that order. The
 * first caches the sprites once and sets up the pooled prefab and the listItems list that the
 * other two depend on. Rows are spawned from the "UIObjects" pool, parented under rankList and
 * recorded in listItems so OnDisable can despawn them. Short or missing rank data is padded with
 * blank rows up to minListItemNum, keeping the dark stripe alternating. While the panel is open,
 * the fail screen's close button is disabled.
 */
using UnityEngine;

namespace EvriDor.Modules
{
    using System.Collections.Generic;
    using UI;
    using Managers;
    using Tools;

    public class RankUI : MonoBehaviour
    {
        public Transform rankList;
        public GameObject userRankWindow;

        public int listItemNum = 20;
        public int minListItemNum = 6;
        public FailUI failUiScript;

        // ==========================================================
        private YTDD_ResourcesManager resManager;
        private YTDD_DataManager dataManager;
        /// <summary>
        /// The fixed row for the local player, fetched from userRankWindow in LoadResources and
        /// filled separately from the pooled rows.
        /// </summary>
        private YTDD_RankListItem playerRankScript;
        /// <summary>
        /// Every row spawned while the panel is open, both real and blank. Its count times the
        /// prefab height sets the container height, and OnDisable despawns each entry.
        /// </summary>
        private List<GameObject> listItems;

        private GameObject listItemPrefab;
        private Sprite[] rankListItemBgs = new Sprite[2]; // 列表背景
        private Sprite[] crownIcons = new Sprite[3]; // 皇冠
        private Sprite[] defaultAvatars = new Sprite[2]; //显示默认头像（男女） 

        private string uiPoolName = "UIObjects";
        /// <summary>
        /// Set after the first LoadResources, so the sprite loads run only once per component
        /// instance.
        /// </summary>
        private bool isResLoaded;

        /// <summary>
        /// 获取所需模块
        /// </summary>
        private void Awake()
        {
            resManager = YTDD_ResourcesManager.Instance;
            dataManager = YTDD_DataManager.Instance;
        }

        /// <summary>
        /// 开启排行榜后，加载UI组件和资源
        /// </summary>
        private void OnEnable()
        {
            LoadResources();
            InitializeListItems();
            InitializePlayerRank();

            // The fail screen's button is touched only when that screen is showing. OnDisable
            // re-enables it under the same check.
            if (failUiScript.gameObject.activeInHierarchy)
            {
                failUiScript.EnableCloseBtn(false);
            }
        }


        /// <summary>
        /// 关闭排行榜后，销毁UI组件
        /// </summary>
        void OnDisable()
        {
            // The loop runs only when the first slot holds an object. Each non-null row is
            // returned to the pool rather than destroyed, so a later OnEnable can spawn it again.
            if (listItems.Count > 0 && listItems[0] != null)
            {
                for (int i = 0; i < listItems.Count; i++)
                {
                    if (listItems[i] != null)
                        PathologicalGames.PoolManager.Pools[uiPoolName].Despawn(listItems[i].transform);
                }
            }

            if (failUiScript.gameObject.activeInHierarchy)
            {
                failUiScript.EnableCloseBtn(true);
            }

        }

        /// <summary>
        /// 加载资源（一次性）
        /// </summary>
        void LoadResources()
        {
            if (!isResLoaded)
            {
                for (int i = 0; i < rankListItemBgs.Length; i++)
                {
                    rankListItemBgs[i] = resManager.CreateSpriteObj("list_case1");
                }

                for (int i = 0; i < crownIcons.Length; i++)
                {
                    crownIcons[i] = resManager.CreateSpriteObj("list_crown" + (i + 1));
                }

                defaultAvatars[0] = resManager.CreateSpriteObj("set_male");
                defaultAvatars[1] = resManager.CreateSpriteObj("set_female");
            }

            // These lines run on every call, not just the first. The prefab is looked up again and
            // listItems is replaced with a new empty list, dropping references to rows despawned
            // in OnDisable.
            listItemPrefab = PathologicalGames.PoolManager.Pools[uiPoolName].prefabs["RankListItem"].gameObject;
            listItems = new List<GameObject>();

            playerRankScript = userRankWindow.GetComponent<YTDD_RankListItem>();
            isResLoaded = true;
        }

        /// <summary>
        /// 画排行榜列表
        /// </summary>
        void InitializeListItems()
        {
            listItems.Clear();
            var rankInfo = dataManager.WeekRankInfo;
            // With no weekly data, the list becomes minListItemNum blank rows (6 by default) with
            // the dark stripe first, and the container is sized to them; rows 80 high would give
            // 480.
            if (rankInfo == null)
            {
                FillEmptyRankList(minListItemNum);
                float listItemheight = listItemPrefab.GetComponent<RectTransform>().rect.height;
                rankList.GetComponent<RectTransform>().SetSizeWithCurrentAnchors(RectTransform.Axis.Vertical, listItems.Count * listItemheight);
                Debug.LogWarning("No week rank infos from BackEnd! Won't show actual rank info.");
                return;
            }
            float itemheight = listItemPrefab.GetComponent<RectTransform>().rect.height;

            for (int i = 0; i < rankInfo.Count; i++)
            {
                GameObject rankItem = PathologicalGames.PoolManager.Pools[uiPoolName].Spawn(listItemPrefab).gameObject;
                rankItem.transform.SetParent(rankList);
                rankItem.transform.localRotation = Quaternion.identity;
                rankItem.transform.localScale = Vector3.one;
                rankItem.name = "RankItem" + i;

                YTDD_RankListItem rankListItem = rankItem.GetComponent<YTDD_RankListItem>();

                //设置列表背景
                if (i % 2 == 0)
                {
                    // Even rows (0, 2, 4, ...) get the stripe sprite and odd rows have their image
                    // cleared, giving alternating stripes.
                    rankListItem.SetBoxImage(rankListItemBgs[0]);
                }
                else
                {
                    rankListItem.SetBoxImage(null);
                }

                // 设置名次
                int rank = rankInfo[i].rankId;
                // Ranks 1 to 3 show a crown at index rank - 1, so rank 2 uses crownIcons[1]. Rank
                // 4 and above, and ids of 0 or less, show the number as text.
                if (rank > crownIcons.Length || rank < 1)
                {
                    rankListItem.SetNumRank(rank.ToString());
                    rankListItem.EnableNumRank(true);
                    rankListItem.EnableCrownRank(false);
                }
                else
                {
                    rankListItem.SetCrownRank(crownIcons[rank - 1]);
                    rankListItem.EnableNumRank(false);
                    rankListItem.EnableCrownRank(true);
                }


                // headImgUrl holds an avatar index as text ("0" or "1", as SettingUI submits it).
                // Text that fails to parse, null included, leaves 0, and numbers outside 0..1 are
                // reset to 0, so any bad value shows the male default.
                int avatarId = 0;
                try
                {
                    avatarId = int.Parse(rankInfo[i].headImgUrl);
                }
                catch { }

                if (avatarId < 0 || avatarId >= defaultAvatars.Length)
                {
                    avatarId = 0;
                }

                // 设置头像
                rankListItem.SetUserAvatar(defaultAvatars[avatarId]);

                // 设置用户名
                rankListItem.SetUserName(rankInfo[i].userName);

                // 设置分数
                rankListItem.SetScore(rankInfo[i].score);

                listItems.Add(rankItem);
            }

            // Padding continues the stripe pattern. After 3 real rows (dark, plain, dark) the
            // count is odd, so the 3 blanks start plain. After 4 rows the count is even, so the 2
            // blanks start dark.
            if (rankInfo.Count < minListItemNum)
            {
                if (rankInfo.Count % 2 == 0)
                {
                    FillEmptyRankList(minListItemNum - rankInfo.Count);
                }
                else
                {
                    FillEmptyRankList(minListItemNum - rankInfo.Count, false);
                }


            }

            //设置RankList容器长度
            rankList.GetComponent<RectTransform>().SetSizeWithCurrentAnchors(RectTransform.Axis.Vertical, listItems.Count * itemheight);
        }

        /// <summary>
        /// 设置玩家排名
        /// </summary>
        void InitializePlayerRank()
        {
            var userInfo = dataManager.UserInfo;
            if (userInfo == null)
            {
                Debug.Log("Can't find userInfo!");
                return;
            }

            // A result of -1 means the player is not on the weekly list, and text is shown instead
            // of a number.
            int rankId = welvabex.GameRank.getSelfRankId(Tools.mode_id, "week");
            // 设置玩家名次
            if (rankId != -1)
            {
                playerRankScript.SetNumRank(rankId.ToString());
            }
            else
            {
                playerRankScript.SetNumRank("未上榜");
            }

            Debug.Log("This UserName: " + userInfo.userName + " This head_id: " + userInfo.headImgUrl);
            // Uses the same avatar parsing as the list rows: unparsable or out-of-range values
            // fall back to index 0.
            int avatarId = 0;
            try
            {
                avatarId = int.Parse(userInfo.headImgUrl);
            }
            catch { }

            if (avatarId < 0 || avatarId >= defaultAvatars.Length)
            {
                avatarId = 0;
            }

            // 设置玩家头像
            playerRankScript.SetUserAvatar(defaultAvatars[avatarId]);

            // 设置玩家用户名
            playerRankScript.SetUserName(userInfo.userName);

            // 设置玩家分数
            playerRankScript.SetScore(userInfo.score_week);
        }

        /// <summary>
        /// 添加空榜单行
        /// </summary>
        /// <param name="length"> 空的个数 </param>
        /// <param name="isDarkBgFirst"> 第一行是否使用深色背景 </param>
        void FillEmptyRankList(int length, bool isDarkBgFirst = true)
        {
            // Blank rows use the same pooled prefab but hide all their info. isDarkBgFirst flips
            // the stripe parity: with false, rows 0 and 2 are plain and row 1 is dark, continuing
            // a list that ended on a dark row.
            for (int i = 0; i < length; i++)
            {

                GameObject rankItem = PathologicalGames.PoolManager.Pools[uiPoolName].Spawn(listItemPrefab).gameObject;
                rankItem.transform.SetParent(rankList);
                rankItem.transform.localRotation = Quaternion.identity;
                rankItem.transform.localScale = Vector3.one;
                rankItem.name = "RankItem_Empty" + i;

                YTDD_RankListItem rankListItem = rankItem.GetComponent<YTDD_RankListItem>();

                //设置列表背景
                if (i % 2 == 0)
                {
                    if (isDarkBgFirst)
                    {
                        rankListItem.SetBoxImage(rankListItemBgs[0]);
                    }
                    else
                    {
                        rankListItem.SetBoxImage(null);
                    }
                }
                else
                {
                    if (isDarkBgFirst)
                    {
                        rankListItem.SetBoxImage(null);
                    }
                    else
                    {
                        rankListItem.SetBoxImage(rankListItemBgs[0]);
                    }
                }

                rankListItem.DisableAllInfo();

                listItems.Add(rankItem);

            }
        }

    }
}
