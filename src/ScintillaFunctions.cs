/*
 * Drives a Scintilla editor window by sending it user32 SendMessage calls through its handle:
 * selecting a character range, replacing or appending text, and styling a run of characters. Text
 * is first turned into a byte array by TenaciousCStrings, then pinned with fixed so its address
 * can go out as lParam while the call runs.
 */
using System;
using System.Runtime.InteropServices;
using TenaciousStrings;
using System.Windows.Forms;
using System.Reflection;

namespace TelnoNia
{
    /// <summary>
    /// ScintillaFunctions better encapsulated all these functions at a glance.
    /// </summary>
    public class ScintillaFunctions
    {
        [DllImport("user32.dll")]
        public static extern int SendMessage(IntPtr hWnd, uint Msg, IntPtr wParam, IntPtr lParam);

        public void ScinHighlightText(IntPtr hWnd, long charPos, int length)
        {
            SendMessage(hWnd, Scintilla.SCI_SETSELECTIONSTART, (IntPtr)charPos, IntPtr.Zero);
            // The selection ends at charPos + length, so a length of 0 leaves an empty selection
            // at charPos.
            SendMessage(hWnd, Scintilla.SCI_SETSELECTIONEND, (IntPtr)(charPos + length), IntPtr.Zero);
        }
        public unsafe void ScintillaSetText(IntPtr hWnd, string str)
        {
            TenaciousCStrings u = new TenaciousCStrings();
            byte[] rawStr = u.CreateStringByteArray(str);
            // An empty byte array returns before any message is sent, which leaves the window's
            // text unchanged.
            if (rawStr.Length < 1)
                return;
            fixed (byte* raw = rawStr) SendMessage(hWnd, Scintilla.SCI_SETTEXT, IntPtr.Zero, (IntPtr)raw);
        }
        public unsafe void ScintillaAppendText(IntPtr hWnd, string text, bool UseItalics)
        {

            TenaciousCStrings u = new TenaciousCStrings();

            byte[] rawStr = u.CreateStringByteArray(text);

            if (rawStr.Length < 1)
                return;
            
            // The byte count goes out as wParam next to the pointer.
            fixed (byte* raw = rawStr) SendMessage(hWnd, 2282, (IntPtr)rawStr.Length, (IntPtr)raw);
        }

        public void StyleScinWin(IntPtr hWnd, long pos, int len, int styleNum, int mask)
        {
            try
            {
                // The start position is sent before the length and style number. Any exception is
                // logged with the method name and stack instead of propagating to the caller.
                SendMessage(hWnd, 2032, (IntPtr)pos, (IntPtr)mask);
                SendMessage(hWnd, 2033, (IntPtr)len, (IntPtr)styleNum);
            }
            catch (Exception ex)
            {
                LogComponent.logCritical(ex, MethodBase.GetCurrentMethod().ToString() );
                LogComponent.logStack(ex, "");
            }
        }
    }
}
