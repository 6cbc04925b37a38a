using System;
using System.Windows.Forms;

namespace TelnoNia
{
    /// <summary>
    /// The message window. Its bounds are kept in the configuration (rectContentWindow_). Closing
    /// it only hides it, except while the main window is closing (MainClosing_).
    /// </summary>
    public class CInsideMessageWindow : Form
    {
        public Form1 Parent_;

        public CInsideMessageWindow()
        {
            FormBorderStyle = FormBorderStyle.SizableToolWindow;
            ShowInTaskbar = false;
            Text = "Messages";
            FormClosing += new FormClosingEventHandler(CInsideMessageWindow_FormClosing);
        }

        void CInsideMessageWindow_FormClosing(object sender, FormClosingEventArgs e)
        {
            if (Parent_ == null || !Parent_.MainClosing_)
            {
                e.Cancel = true;
                Hide();
            }
        }
    }
}
