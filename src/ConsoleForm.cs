using System;
using System.Drawing;
using System.Windows.Forms;

namespace TelnoNia
{
    /// <summary>
    /// A text pane of the user-messages tabs: the Build pane (Form1.frmConsole), which also takes
    /// the program's output, and the Output pane (Form1.frmExpression). The text is in
    /// rtbOutput; the Default* members keep the look that highlighted text is set back to. The info strip above the text shows the pane's
    /// Text (e.g. "Build: Failed").
    /// </summary>
    public class ConsoleForm : Form
    {
        public Form1 Parent_;
        public RichTextBox rtbOutput = new RichTextBox();
        public Color DefaultSelectionBackgroundColor_;
        public Color DefaultSelectionColor_;
        public Font DefaultFont_;

        ToolStrip InfoStrip_ = new ToolStrip();
        ToolStripLabel InfoLabel_ = new ToolStripLabel();

        public ConsoleForm(Form1 parent)
        {
            Parent_ = parent;

            SuspendLayout();
            rtbOutput.Dock = DockStyle.Fill;
            rtbOutput.ReadOnly = true;
            rtbOutput.BackColor = Color.White;
            rtbOutput.BorderStyle = BorderStyle.None;
            rtbOutput.Font = new Font("Courier New", 9F);
            rtbOutput.WordWrap = false;

            InfoStrip_.Dock = DockStyle.Top;
            InfoStrip_.GripStyle = ToolStripGripStyle.Hidden;
            InfoStrip_.Items.Add(InfoLabel_);
            InfoStrip_.Visible = false;

            Controls.Add(rtbOutput);
            Controls.Add(InfoStrip_);
            ShowInTaskbar = false;
            ResumeLayout(false);

            DefaultSelectionBackgroundColor_ = rtbOutput.BackColor;
            DefaultSelectionColor_ = rtbOutput.ForeColor;
            DefaultFont_ = rtbOutput.Font;
        }

        /// <summary>
        /// Shows the info strip with the pane's current Text, or hides it.
        /// </summary>
        public void ShowInfoStrip(bool show)
        {
            InfoLabel_.Text = Text;
            InfoStrip_.Visible = show;
        }
    }
}
