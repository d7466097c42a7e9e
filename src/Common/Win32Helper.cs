/*
 * Declares the user32 GetCursorPos call. Its point struct lays out two ints in sequence, which
 * matches the native POINT the call fills.
 */
using System.Runtime.InteropServices;

namespace Common
{
    public static class Win32Helper
    {
        [StructLayout(LayoutKind.Sequential)]
        public struct Win32Point
        {
            public int X;
            public int Y;
        }

        /// <summary>
        /// The cursor position in screen pixels.
        /// </summary>
        [DllImport("user32.dll")]
        [return: MarshalAs(UnmanagedType.Bool)]
        public static extern bool GetCursorPos(ref Win32Point pt);
    }
}
