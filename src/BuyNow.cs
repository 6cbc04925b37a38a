using System;
using System.Drawing;
using System.Windows.Forms;

namespace TelnoNia
{
    /// <summary>
    /// The licence notice: hosts an UpgradePanel whose title and text are chosen by Reason_, and a
    /// Continue button that dismisses it.
    /// </summary>
    public class BuyNow : Form
    {
        /// <summary>
        /// In the order of UpgradePanel's TitleStrings_ and ContentStrings_, which Reason_ indexes.
        /// </summary>
        public enum BuyNowReason
        {
            EVAL_NOTICE,
            EVAL_LINE_LIMITATION,
            EVAL_SOURCE_LIMITATION,
            LITE_LINE_LIMITATION,
            EVAL_EXPIRED
        }

        public BuyNowReason Reason_;
        Form1 TenaciousC_;
        UpgradePanel UpgradePanel_;
        Button ContinueButton_ = new Button();

        public BuyNow(Form1 tenaciousC, BuyNowReason reason)
        {
            TenaciousC_ = tenaciousC;
            // Reason_ must be set before the panel is built: its constructor reads it.
            Reason_ = reason;

            SuspendLayout();
            FormBorderStyle = FormBorderStyle.FixedDialog;
            MaximizeBox = false;
            MinimizeBox = false;
            ShowInTaskbar = false;
            StartPosition = FormStartPosition.CenterScreen;
            ClientSize = new Size(599, 316);
            Text = TenaciousC_.TenaciousCName;

            UpgradePanel_ = new UpgradePanel(TenaciousC_, this);
            Controls.Add(UpgradePanel_);

            ContinueButton_.Text = "Continue";
            ContinueButton_.Size = new Size(100, 25);
            ContinueButton_.Location = new Point(ClientSize.Width - ContinueButton_.Width - 12, 281);
            ContinueButton_.DialogResult = DialogResult.OK;
            Controls.Add(ContinueButton_);
            AcceptButton = ContinueButton_;
            CancelButton = ContinueButton_;
            ResumeLayout(false);
        }
    }
}
