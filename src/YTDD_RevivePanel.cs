/*
 * Shows a revive offer with a ten-second countdown each time it is enabled. OnEnable reads the
 * player's count of goods 1001 and whether the level_fail_vedio ad is ready. It shows the confirm
 * button when the count is at least 50 and the video button when the ad is ready, and hides each
 * otherwise. It then starts the countdown and hides the parent's child 0, grandchild 5. The
 * countdown deactivates the panel on reaching zero, and OnDisable stops it so the next enable
 * restarts from ten.
 */
using System.Collections;
using System.Collections.Generic;
using UnityEngine;
using UnityEngine.UI;

using EvriDor.Managers;
using EvriDor.Tools;

public class YTDD_RevivePanel : MonoBehaviour {

    public Text txtJiShi;
    /// <summary>
    /// Static, so every instance shares it, and each countdown start resets it to 10.
    /// </summary>
    public static int time = 10;
    public Button ConfirmButton;
    public Button videoResButton;

    // ===============================

    // Global Manager instance
    private YTDD_GlobalManager globalManager;

    // ===============================

    #region MonoBehavior Methods

    void OnEnable() {
        if (welvabex.GameRank.getSelfGoods(Tools.mode_id, 1001, 0) >= 50 && welvabex.LyAds.isAdReady("level_fail_vedio")) {
            ConfirmButton.gameObject.SetActive(true);
            videoResButton.gameObject.SetActive(true);
        } else if (welvabex.GameRank.getSelfGoods(Tools.mode_id, 1001, 0) >= 50 && !welvabex.LyAds.isAdReady("level_fail_vedio")) {
            ConfirmButton.gameObject.SetActive(true);
            videoResButton.gameObject.SetActive(false);
        } else if (welvabex.GameRank.getSelfGoods(Tools.mode_id, 1001, 0) < 50 && welvabex.LyAds.isAdReady("level_fail_vedio")) {
            ConfirmButton.gameObject.SetActive(false);
            videoResButton.gameObject.SetActive(true);
        } else {
            ConfirmButton.gameObject.SetActive(false);
            videoResButton.gameObject.SetActive(false);
        }
        StartCoroutine(JiShi());

        // Hide Header when starting counting
        transform.parent.GetChild(0).GetChild(5).gameObject.SetActive(false);
    }

    void OnDisable() {
        // stop the jishi coroutine and ready for next game mode store/level...
        StopAllCoroutines();
    }

    #endregion

    // ===============================

    #region Regular Methods

    public IEnumerator JiShi() {
        time = 10;
        txtJiShi.text = time + "";
        while (time >= 0) {
            yield return new WaitForSecondsRealtime(1);
            time--;
            txtJiShi.text = time + "";
            if (time == 0) {
                gameObject.SetActive(false);
            }
        }
    }

    #endregion

}
