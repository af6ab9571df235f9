/*
 * Pulls this RectTransform's edges inward by the safe insets from welvabex, once in Start: right and
 * top are taken off offsetMax, left and bottom are added to offsetMin.
 */
using UnityEngine;

public class YTDD_FitSafeArea : MonoBehaviour {

    private struct SafeArea {
        public int left;
        public int top;
        public int right;
        public int bottom;
    }

    private RectTransform _selfRect;

	// Use this for initialization
	void Start () {

        _selfRect = GetComponent<RectTransform>();

        // 适配刘海屏
        welvabex.Rect safeInsets = welvabex.LyGames.getSafeInsets();
        _selfRect.offsetMax -= new Vector2(safeInsets.right, safeInsets.top);
        _selfRect.offsetMin += new Vector2(safeInsets.left, safeInsets.bottom);
    }
}
