/*
 * Windows API calls and constants for drawing a per-pixel-alpha layered window, reading dropped
 * file names, reading ini integers, and changing window styles, parents and z-order. The layered
 * calls fit one order: the window gets WS_EX_LAYERED, a CreateCompatibleDC memory DC on a GetDC
 * screen DC takes a bitmap through SelectObject, and UpdateLayeredWindow copies it out. Afterwards
 * the old object is selected back before DeleteObject and DeleteDC, and ReleaseDC returns the
 * screen DC.
 */
using System;
using System.Runtime.InteropServices;
using System.Text;

namespace AlsaLia.WindowsInterop
{
    /// <summary>
    /// Windows API declarations for layered-window drawing, dropped files and ini reading.
    /// </summary>
    public static class Win32
    {
        public const byte AC_SRC_OVER = 0x00;
        public const byte BLENDOP_AC_SRC_OVER = AC_SRC_OVER;
        /// <summary>
        /// Set in AlphaFormat when the bitmap has per-pixel alpha, whose colors Windows expects
        /// premultiplied by that alpha.
        /// </summary>
        public const byte AC_SRC_ALPHA = 0x01;
        /// <summary>
        /// UpdateLayeredWindow uses the blend function only when this flag is passed.
        /// </summary>
        public const int ULW_ALPHA = 0x00000002;
        /// <summary>
        /// Passing both flags makes SetWindowPos change only the z-order.
        /// </summary>
        public const int SWP_NOSIZE = 0x0001;
        public const int SWP_NOMOVE = 0x0002;

        [StructLayout(LayoutKind.Sequential)]
        public struct Size
        {
            public int cx;
            public int cy;

            public Size(int cx, int cy)
            {
                this.cx = cx;
                this.cy = cy;
            }
        }

        [StructLayout(LayoutKind.Sequential)]
        public struct Point
        {
            public int x;
            public int y;

            public Point(int x, int y)
            {
                this.x = x;
                this.y = y;
            }
        }

        [StructLayout(LayoutKind.Sequential, Pack = 1)]
        public struct BLENDFUNCTION
        {
            public byte BlendOp;
            public byte BlendFlags;
            /// <summary>
            /// 255 keeps the per-pixel alpha as it is, and smaller values fade the whole window.
            /// </summary>
            public byte SourceConstantAlpha;
            public byte AlphaFormat;
        }

        /// <summary>
        /// Fails unless the window already has WS_EX_LAYERED; SetLastError lets
        /// Marshal.GetLastWin32Error report why it failed.
        /// </summary>
        [DllImport("user32.dll", ExactSpelling = true, SetLastError = true)]
        public static extern bool UpdateLayeredWindow(IntPtr hwnd, IntPtr hdcDst, ref Point pptDst, ref Size psize, IntPtr hdcSrc, ref Point pprSrc, int crKey, ref BLENDFUNCTION pblend, int dwFlags);

        [DllImport("user32.dll", ExactSpelling = true, SetLastError = true)]
        public static extern IntPtr GetDC(IntPtr hWnd);

        [DllImport("user32.dll", ExactSpelling = true)]
        public static extern int ReleaseDC(IntPtr hWnd, IntPtr hDC);

        [DllImport("user32.dll", ExactSpelling = true)]
        public static extern bool SetWindowPos(IntPtr hWnd, IntPtr hWndInsertAfter, int X, int Y, int cx, int cy, int uFlags);

        [DllImport("gdi32.dll", ExactSpelling = true, SetLastError = true)]
        public static extern IntPtr CreateCompatibleDC(IntPtr hDC);

        /// <summary>
        /// Returns the object it replaced, which has to be selected back before the new one can be
        /// deleted.
        /// </summary>
        [DllImport("gdi32.dll", ExactSpelling = true)]
        public static extern IntPtr SelectObject(IntPtr hDC, IntPtr hObject);

        [DllImport("gdi32.dll", ExactSpelling = true, SetLastError = true)]
        public static extern bool DeleteObject(IntPtr hObject);

        [DllImport("gdi32.dll", ExactSpelling = true, SetLastError = true)]
        public static extern bool DeleteDC(IntPtr hdc);

        /// <summary>
        /// With iFile 0xFFFFFFFF it returns the number of dropped files; cch counts characters,
        /// terminator included.
        /// </summary>
        [DllImport("shell32.dll", CharSet = CharSet.Unicode, ExactSpelling = true)]
        public static extern uint DragQueryFileW(IntPtr hDrop, uint iFile, StringBuilder lpszFile, int cch);

        [DllImport("shell32.dll", ExactSpelling = true)]
        public static extern void DragFinish(IntPtr hDrop);

        /// <summary>
        /// Returns nDefault when the section or key is missing; a file name without a path is
        /// looked up in the Windows directory.
        /// </summary>
        [DllImport("kernel32.dll", CharSet = CharSet.Unicode, EntryPoint = "GetPrivateProfileIntW")]
        public static extern uint GetPrivateProfileInt(string lpAppName, string lpKeyName, int nDefault, string lpFileName);
    }

    public static class User32
    {
        public const int GWL_EXSTYLE = -20;
        /// <summary>
        /// During these messages lParam points to a RECT that the handler may change to limit the
        /// drag.
        /// </summary>
        public const int WM_SIZING = 0x0214;
        public const int WM_MOVING = 0x0216;

        public static class ExtendedWindowStyles
        {
            public const int WS_EX_LAYERED = 0x00080000;
        }

        [DllImport("user32.dll", EntryPoint = "GetWindowLongW")]
        public static extern int GetWindowLong(IntPtr hWnd, int nIndex);

        [DllImport("user32.dll", EntryPoint = "SetWindowLongW")]
        public static extern int SetWindowLong(IntPtr hWnd, int nIndex, int dwNewLong);

        [DllImport("user32.dll")]
        public static extern IntPtr SetParent(IntPtr hWndChild, IntPtr hWndNewParent);
    }

    [StructLayout(LayoutKind.Sequential)]
    public struct RECT
    {
        public int Left;
        public int Top;
        public int Right;
        public int Bottom;
    }
}
