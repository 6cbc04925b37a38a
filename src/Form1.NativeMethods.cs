using System;
using System.Runtime.InteropServices;

namespace TelnoNia
{
    public partial class Form1
    {
        [DllImport("user32.dll", EntryPoint = "SendMessage")]
        public static extern Int32 SendMessage(IntPtr hWnd, uint Msg, IntPtr wParam, IntPtr lParam);

        [DllImport("user32.dll", EntryPoint = "PostMessage")]
        public static extern bool PostMessage(IntPtr hWnd, uint Msg, int wParam, int lParam);

        [DllImport("user32.dll", EntryPoint = "GetFocus")]
        public static extern IntPtr GetFocus();

        [DllImport("user32.dll", EntryPoint = "LockWindowUpdate")]
        public static extern bool LockWindowUpdate(IntPtr hWndLock);

        [DllImport("user32.dll", EntryPoint = "SetWindowPos")]
        public static extern bool SetWindowPos(IntPtr hWnd, IntPtr hWndInsertAfter, int X, int Y, int cx, int cy, UInt32 uFlags);

        // Scintilla messages sent by Form1 under their bare names.
        const uint SCI_SETSAVEPOINT = 2014;
        const uint SCI_SETTABWIDTH = 2036;
        const uint SCI_STYLESETFONT = 2056;
        const uint SCI_SETUSETABS = 2124;
        const uint SCI_SETINDENTATIONGUIDES = 2132;

        // Mouse messages and the left-button flag of their wParam.
        const uint WM_MOUSEMOVE = 0x0200;
        const uint WM_LBUTTONDOWN = 0x0201;
        const uint WM_LBUTTONUP = 0x0202;
        const uint WM_MOUSEWHEEL = 0x020A;
        const int MK_LBUTTON = 0x0001;
    }
}
