/*
 * Declares user32 calls that list the top-level windows through a callback, read a window's title,
 * change its show state and bring it to the foreground.
 */
using System;
using System.Runtime.InteropServices;
using System.Text;

namespace Melretro.SQLtoolbox.DesktopClient
{
    /// <summary>
    /// The user32 functions SingleApplication uses to bring a running copy forward.
    /// </summary>
    internal static class NativeMethods
    {
        /// <summary>
        /// The callback returns true to go on to the next window; false stops EnumWindows.
        /// </summary>
        public delegate bool EnumWinCallBack(int hwnd, int lParam);

        [DllImport("user32.dll")]
        public static extern int EnumWindows(EnumWinCallBack callback, int lParam);

        /// <summary>
        /// count is the buffer's capacity in characters, so the StringBuilder needs at least that
        /// much room.
        /// </summary>
        [DllImport("user32.dll", CharSet = CharSet.Auto)]
        public static extern int GetWindowText(int hWnd, StringBuilder text, int count);

        [DllImport("user32.dll")]
        public static extern bool ShowWindow(IntPtr hWnd, int nCmdShow);

        [DllImport("user32.dll")]
        public static extern bool SetForegroundWindow(IntPtr hWnd);
    }
}
