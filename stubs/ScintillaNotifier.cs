// STAND-IN, managed half of stubs/user32.c (libuser32.so, the user32/kernel32 and Scintilla
// editor stand-in). That editor does not draw and cannot take typed keys. A native library cannot
// reach Mono's message queue, so this part, compiled into the program, registers a host callback
// with the library as soon as the program's assembly starts (module initializer, before any window
// is made). Through it the library
//  - delivers WM_NOTIFY with an SCNotification to the editor's parent window (the handle given to
//    CreateWindowEx/SetParent), and any message sent or posted to a window that is not its own
//    (Mono's windows: a RichTextBox's WM_VSCROLL, WM_NCACTIVATE, ...), through Mono's own
//    message path (XplatUI.SendMessage/PostMessage, which calls the window's WndProc);
//  - reads the state of Shift for the editing keys, and Mono's focus for GetFocus/SetFocus.
// Off Mono (real Windows with the real user32 and Scintilla) it registers nothing.
using System;
using System.Reflection;
using System.Runtime.InteropServices;
using System.Windows.Forms;

namespace System.Runtime.CompilerServices
{
    [AttributeUsage(AttributeTargets.Method, Inherited = false)]
    internal sealed class ModuleInitializerAttribute : Attribute
    {
    }
}

namespace TelnoNia
{
    internal static class ScintillaNotifier
    {
        [UnmanagedFunctionPointer(CallingConvention.Cdecl)]
        private delegate IntPtr HostCallback(int op, IntPtr hWnd, uint msg, IntPtr wParam, IntPtr lParam);

        [DllImport("user32.dll", EntryPoint = "SciStandInSetHost")]
        private static extern void SciStandInSetHost(HostCallback host);

        // The operations the library asks for (same numbers as in user32.c).
        private const int HOST_SEND = 0;
        private const int HOST_POST = 1;
        private const int HOST_KEYSTATE = 2;
        private const int HOST_GETFOCUS = 3;
        private const int HOST_SETFOCUS = 4;

        private const int VK_SHIFT = 0x10;

        // Held for the life of the program: the library keeps the function pointer.
        private static HostCallback Host_;
        private static Type MsgType_;
        private static MethodInfo Send_;
        private static MethodInfo Post_;
        private static MethodInfo GetFocus_;
        private static MethodInfo SetFocus_;

        [System.Runtime.CompilerServices.ModuleInitializer]
        internal static void Attach()
        {
            if (Type.GetType("Mono.Runtime") == null || Host_ != null)
                return;
            try
            {
                Assembly swf = typeof(Control).Assembly;
                Type xplat = swf.GetType("System.Windows.Forms.XplatUI");
                MsgType_ = swf.GetType("System.Windows.Forms.Msg");
                BindingFlags flags = BindingFlags.Static | BindingFlags.Public | BindingFlags.NonPublic;
                Type[] msgArgs = new Type[] { typeof(IntPtr), MsgType_, typeof(IntPtr), typeof(IntPtr) };
                Send_ = xplat.GetMethod("SendMessage", flags, null, msgArgs, null);
                Post_ = xplat.GetMethod("PostMessage", flags, null, msgArgs, null);
                GetFocus_ = xplat.GetMethod("GetFocus", flags, null, Type.EmptyTypes, null);
                SetFocus_ = xplat.GetMethod("SetFocus", flags, null, new Type[] { typeof(IntPtr) }, null);
                Host_ = new HostCallback(Host);
                SciStandInSetHost(Host_);
            }
            catch (Exception ex)
            {
                LogComponent.logCritical(ex, MethodBase.GetCurrentMethod().ToString());
                LogComponent.logStack(ex, "");
            }
        }

        private static IntPtr Host(int op, IntPtr hWnd, uint msg, IntPtr wParam, IntPtr lParam)
        {
            // Nothing may be thrown back into the native caller.
            try
            {
                switch (op)
                {
                    case HOST_SEND:
                        return (IntPtr)Send_.Invoke(null, new object[] { hWnd, Enum.ToObject(MsgType_, (int)msg), wParam, lParam });
                    case HOST_POST:
                        return (bool)Post_.Invoke(null, new object[] { hWnd, Enum.ToObject(MsgType_, (int)msg), wParam, lParam }) ? (IntPtr)1 : IntPtr.Zero;
                    case HOST_KEYSTATE:
                        bool down = (int)msg == VK_SHIFT && (Control.ModifierKeys & Keys.Shift) != 0;
                        return (IntPtr)(down ? 0x8000 : 0);
                    case HOST_GETFOCUS:
                        return (IntPtr)GetFocus_.Invoke(null, null);
                    case HOST_SETFOCUS:
                        SetFocus_.Invoke(null, new object[] { hWnd });
                        return IntPtr.Zero;
                }
            }
            catch (Exception ex)
            {
                LogComponent.logCritical(ex, MethodBase.GetCurrentMethod().ToString());
                LogComponent.logStack(ex, "");
            }
            return IntPtr.Zero;
        }
    }
}
