/*
 * Mirror of YTDD_FitSafeArea: in Start it pushes this RectTransform's edges outward by the safe
 * insets, adding right and top to offsetMax and taking left and bottom off offsetMin.
 */
using UnityEngine;

public class YTDD_OutFitSafeArea : MonoBehaviour {

    private struct SafeArea {
        public int left;
        public int top;
        public int right;
        public int bottom;
    }

    private RectTransform _selfRect;

    // Use this for initialization
    void Start() {

        _selfRect = GetComponent<RectTransform>();

        // 适配刘海屏
        welvabex.Rect safeInsets = welvabex.LyGames.getSafeInsets();
        _selfRect.offsetMax += new Vector2(safeInsets.right, safeInsets.top);
        _selfRect.offsetMin -= new Vector2(safeInsets.left, safeInsets.bottom);
    }

}
