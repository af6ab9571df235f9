/*
 * Fills one row of a ranking list through setters that each write a value. The avatar, name and
 * score setters also make that part visible. DisableAllInfo hides every part except the box, so a
 * reused row can be cleared and then filled. The crown and number appear only through their Enable
 * methods, letting a row show either one.
 */
using UnityEngine;
using UnityEngine.UI;

namespace EvriDor.Modules {
    public class YTDD_RankListItem : MonoBehaviour {

        // ========== INSPECTOR FIELDS START ========== //

        public Image boxImage;
        public Image crownRank;
        public Text numRank;
        public Image avatar;
        public Image avatarFrame;
        public Text userName;
        public Text userScore;

        // ========== INSPECTOR FIELDS END ========== //

        // ===============================

        #region Regular Methods

        public void SetBoxImage(Sprite image) {
            // A null sprite leaves the box transparent instead of drawing a white rectangle; any
            // other sprite is drawn untinted.
            boxImage.sprite = image;
            boxImage.color = Color.white;
            if (image == null) {
                boxImage.color = Color.clear;
            }
        }

        public void SetCrownRank(Sprite crownSprite) {
            crownRank.sprite = crownSprite;
        }

        public void EnableCrownRank(bool enable) {
            crownRank.gameObject.SetActive(enable);
        }

        public void SetNumRank(string rankNum) {
            numRank.text = rankNum;
        }

        public void EnableNumRank(bool enable) {
            numRank.gameObject.SetActive(enable);
        }

        public void SetUserAvatar(Sprite avatarSprite) {
            avatar.sprite = avatarSprite;
            // Shows the frame, which is the part DisableAllInfo hides.
            avatarFrame.gameObject.SetActive(true);
        }

        public void SetUserName(string name) {
            userName.text = name;
            userName.gameObject.SetActive(true);
        }

        public void SetScore(string score) {
            userScore.text = score;
            userScore.gameObject.SetActive(true);
        }

        public void DisableAllInfo() {
            crownRank.gameObject.SetActive(false);
            numRank.gameObject.SetActive(false);
            avatarFrame.gameObject.SetActive(false);
            userName.gameObject.SetActive(false);
            userScore.gameObject.SetActive(false);
        }

        #endregion
    }
}
