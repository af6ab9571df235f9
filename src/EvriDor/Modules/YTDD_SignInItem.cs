/*
 * Exposes setters for one daily sign-in slot: toggling its tick and content, setting its item
 * sprite at native size, and writing its diamond text, keeping no state of its own.
 */
using UnityEngine;
using UnityEngine.UI;

namespace EvriDor.Modules {
    public class YTDD_SignInItem : MonoBehaviour {

        //*** Variables ***       
        public RawImage tickImage;
        public GameObject content;
        public Image itemImage;
        public Text diamondNum;

        #region Regular Methods

        public void SetTickActive(bool isActive) {
            tickImage.gameObject.SetActive(isActive);
        }

        public void SetContentActive(bool isActive) {
            content.SetActive(isActive);
        }

        public void SetItemImage(Sprite image) {
            itemImage.sprite = image;
            itemImage.SetNativeSize();
        }

        public void SetDiamondNum(string num) {
            diamondNum.text = num;
        }

        #endregion

    }
}
