using System;
using System.Drawing;
using System.Windows.Forms;

namespace TelnoNia
{
    /// <summary>
    /// The feedback window: Form1.OpenWebBrowser puts a browser showing URLFeedback_ into it, and
    /// EvokeFeedback shows it.
    /// </summary>
    public class Feedback : Form
    {
        public Feedback()
        {
            ClientSize = new Size(800, 600);
            StartPosition = FormStartPosition.CenterScreen;
            ShowInTaskbar = false;
            Text = "Feedback";
        }
    }
}
