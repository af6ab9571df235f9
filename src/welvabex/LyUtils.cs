/*
 * Shared interop helpers: the native library name for bindings, an identity string delegate, and
 * pointer offsetting that picks 32- or 64-bit arithmetic from IntPtr.Size.
 */
using System;

using IntPtr = System.IntPtr;

namespace welvabex
{
    public class LyUtils
    {
        #region 动态库名
        
        public const string WELVABEX_LIB = "welvabex";
        
        #endregion
        
        #region CreateString
        
        internal delegate string CreateStringDelegate(string str);
        internal static CreateStringDelegate createStringDelegate = new CreateStringDelegate(CreateString);
        
        /// <summary>
        /// Returns its argument unchanged, so the delegate maps each string to itself.
        /// </summary>
        private static string CreateString(string cString)
        {
            return (cString);
        }
        
        [System.Runtime.ConstrainedExecution.ReliabilityContract(System.Runtime.ConstrainedExecution.Consistency.WillNotCorruptState, System.Runtime.ConstrainedExecution.Cer.Success)]
        internal static IntPtr IntPtrOffset(IntPtr pbase, int offset)
        {
            // IntPtr.Size is 4 in a 32-bit process. For example, base 4096 with offset 16 gives
            // 4112, and a negative offset steps back.
            if (IntPtr.Size == 4)
            {
                return ((IntPtr) (pbase.ToInt32() + offset));
            }
            
            return ((IntPtr) (pbase.ToInt64() + offset));
        }
        
        #endregion

    }
}
