/*
 * Holds four public, mutable float edges set by the constructor; LyGames.getSafeInsets returns one
 * filled with the native safe-area insets.
 */
namespace welvabex
{
    /// <summary>
    /// 矩形
    /// </summary>
    public class Rect
    {
        public float left;
        public float top;
        public float right;
        public float bottom;
        
        public Rect(float left, float top, float right, float bottom)
        {
            this.left = left;
            this.top = top;
            this.right = right;
            this.bottom = bottom;
        }
    }
}
