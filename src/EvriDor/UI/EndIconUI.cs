/*
 * Fills one ranking row from a RankItem: the name, score and rank go into the text fields, and a
 * code in headImgUrl picks an avatar sprite loaded through the global manager's resMgr.
 */
using UnityEngine;
using UnityEngine.UI;
using welvabex;
using EvriDor.Managers;
using EvriDor.Tools;

namespace EvriDor.UI
{
    public class EndIconUI : MonoBehaviour
    {
        public Image icon;
        public Text username;
        public Text score;

        public Text rank;

        /// <summary>
        /// The rank number becomes text by adding an empty string. headImgUrl is read as a code
        /// here, not as an address: "1" selects the female avatar, while "0" and any other value,
        /// including null, select the male one.
        /// </summary>
        public void InitData(RankItem userInfo)
        {
            username.text = userInfo.userName;
            score.text = userInfo.score;
            rank.text = userInfo.rankId + string.Empty;

            switch (userInfo.headImgUrl)
            {
                case "0":
                    icon.sprite = WSingleton<YTDD_GlobalManager>.Instance.resMgr.CreateSpriteObj("set_male");
                    break;
                case "1":
                    icon.sprite = WSingleton<YTDD_GlobalManager>.Instance.resMgr.CreateSpriteObj("set_female");
                    break;
                default:
                    icon.sprite = WSingleton<YTDD_GlobalManager>.Instance.resMgr.CreateSpriteObj("set_male");
                    break;
            }
        }
    }
}
