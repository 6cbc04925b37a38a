// Stand-in for tp.ShlwapiControlPanel, an outside helper that is not part of the sources: the
// crash report (Form1Functions.cs, CrashCallback) asks it for a Win32-style message box (owner
// window, text, caption, MB_YESNO, language) and compares the answer with IDYES. Here the box is a
// Windows Forms message box over the owner window.
using System;
using System.Windows.Forms;

namespace tp
{
    public static class ShlwapiControlPanel
    {
        public enum MessageBoxButtonFlag : uint { MB_YESNO = 4 }

        public enum MessageBoxResponses { IDYES = 6, IDNO = 7 }

        // The language of the box: STANDARD is the neutral (default) language.
        public enum LongConstant : ushort { STANDARD = 0 }

        public static int MessageBox(IntPtr hWnd, string text, string caption, uint type, LongConstant language)
        {
            DialogResult r = System.Windows.Forms.MessageBox.Show(Control.FromHandle(hWnd), text, caption, MessageBoxButtons.YesNo);
            return r == DialogResult.Yes ? (int)MessageBoxResponses.IDYES : (int)MessageBoxResponses.IDNO;
        }
    }
}
