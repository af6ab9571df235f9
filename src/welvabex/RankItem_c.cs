/*
 * Holds one ranking entry in a fixed layout for marshaling, with each string stored inline as a
 * null-terminated buffer.
 */
using UnityEngine;
using System.Runtime.InteropServices;



namespace welvabex
{
    internal struct RankItem_c
    {
        public int rankId;
        /// <summary>
        /// Holds at most 63 characters, since the terminator takes one slot; longer text is
        /// truncated.
        /// </summary>
        [MarshalAs(UnmanagedType.ByValTStr, SizeConst = 64)]
        public string userId;
        [MarshalAs(UnmanagedType.ByValTStr, SizeConst = 64)]
        public string userName;
        public int sex;
        [MarshalAs(UnmanagedType.ByValTStr, SizeConst = 256)]
        public string headImgUrl;
        [MarshalAs(UnmanagedType.ByValTStr, SizeConst = 64)]
        public string score;

    }
}
