/*
 * ToolStrip item that hosts a regular WinForms Button; TSButtonControlProp gets the hosted control
 * back as a Button and TCFlatStyle reads and writes that button's FlatStyle.
 */
using System.Windows.Forms;

namespace TelnoNia
{
    public class ToolStripTenaciousCButton : ToolStripControlHost
    {
        public ToolStripButton TSButtonControl_;

        public ToolStripTenaciousCButton()
            : base(new Button())
        {

        }
        public Button TSButtonControlProp
        {
            get { return this.Control as Button; }
        }

        public FlatStyle TCFlatStyle
        {
            get {return this.TSButtonControlProp.FlatStyle; }
            set { this.TSButtonControlProp.FlatStyle = value; }
        }
    }
}
