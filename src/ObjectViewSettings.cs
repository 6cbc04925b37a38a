/*
 * Builds the Object View Settings page: a background panel sized to the preferences page area that
 * holds three checkboxes, each mirroring one display flag held by Parent_.Parent_.
 * InitializeComponents attaches the handlers first, then loads each box from its flag, and each
 * handler writes the new state back through the matching SetObjView setter. The pointer box is
 * stored inverted: it is checked when ShowPointerValuesAsArrow_ is false, and its handler negates
 * again when it writes. HideEverything and ShowEverything toggle the panel and all three boxes
 * together.
 */
using System.Drawing;
using System;
using System.Windows.Forms;

namespace TelnoNia
{
    public class ObjectViewSettings :UserSettings<Preferences>
    {
        SettingsBackgroundPanel SettingsBackgroundPanel_;
        public CheckBox ckbUseStackMarks_ = new CheckBox();
        public CheckBox ckbDrawIgStack_ = new CheckBox();
        public CheckBox ckbDrawPointerValueArrows_ = new CheckBox();
        public ObjectViewSettings() { }

        public ObjectViewSettings(Preferences parent) 
            : base(parent)
        {
            InitializeComponents(parent);
        }

        /// <summary>
        /// Lays the boxes out in one column from the panel's usable upper-left corner, 20 pixels
        /// apart (offsets 0, 20 and 40), and adds them to the panel rather than to the preferences
        /// form.
        /// </summary>
        void InitializeComponents(Preferences parent)
        {
            this.SettingsBackgroundPanel_ = new SettingsBackgroundPanel("Global Settings :: Object View Settings",
                                                                        "Object View Settings");

            this.SettingsBackgroundPanel_.Location = this.Parent_.OffsetForPages();
            this.SettingsBackgroundPanel_.Size = this.Parent_.PageSize();
            this.SettingsBackgroundPanel_.InitGraphics();
            this.Parent_.Controls.Add(this.SettingsBackgroundPanel_);
            
            this.ckbUseStackMarks_.AutoSize = true;
            this.ckbUseStackMarks_.Location = this.SettingsBackgroundPanel_.GetUseableUpperLeftCorner();
            this.ckbUseStackMarks_.Name = "ckbUseStackMarks_";
            // AutoSize is on, so the box resizes to fit its text and this fixed size is only a
            // starting value.
            this.ckbUseStackMarks_.Size = new System.Drawing.Size(143, 17);
            this.ckbUseStackMarks_.Text = "Use Stack Marks";
            this.ckbUseStackMarks_.CheckedChanged += new EventHandler(ckbUseStackMarks__CheckedChanged);
            this.ckbUseStackMarks_.BackColor = this.SettingsBackgroundPanel_.GetBackColor();

            this.ckbDrawIgStack_.AutoSize = true;
            this.ckbDrawIgStack_.Location = new System.Drawing.Point(this.SettingsBackgroundPanel_.GetUseableUpperLeftCorner().X, 
                                            this.SettingsBackgroundPanel_.GetUseableUpperLeftCorner().Y + 20);
            this.ckbDrawIgStack_.Name = "ckbDrawIgStack_";
            this.ckbDrawIgStack_.Size = new System.Drawing.Size(143, 17);
            this.ckbDrawIgStack_.Text = "Show Mini Stack Meter";
            this.ckbDrawIgStack_.CheckedChanged += new EventHandler(ckbDrawIgStack__CheckedChanged);
            this.ckbDrawIgStack_.BackColor = this.SettingsBackgroundPanel_.GetBackColor();

            this.ckbDrawPointerValueArrows_.AutoSize = true;
            this.ckbDrawPointerValueArrows_.Location = new System.Drawing.Point(this.SettingsBackgroundPanel_.GetUseableUpperLeftCorner().X,
                                                       this.SettingsBackgroundPanel_.GetUseableUpperLeftCorner().Y + 40);
            this.ckbDrawPointerValueArrows_.Name = "ckbDrawPointerValueArrows_";
            this.ckbDrawPointerValueArrows_.Size = new System.Drawing.Size(143, 17);
            this.ckbDrawPointerValueArrows_.Text = "Represent Pointer Values as Address";
            this.ckbDrawPointerValueArrows_.CheckedChanged += new EventHandler(ckbDrawPointerValueArrows__CheckedChanged);
            this.ckbDrawPointerValueArrows_.BackColor = this.SettingsBackgroundPanel_.GetBackColor();

            // set cbk defaults
            this.ckbUseStackMarks_.Checked = this.Parent_.Parent_.UseStackMarks_;
            // Inverted on load: if the parent flag is true (arrows), the box starts unchecked.
            // Because the handlers are already attached, any box that becomes checked here raises
            // CheckedChanged and writes the same value back.
            this.ckbDrawPointerValueArrows_.Checked = !(this.Parent_.Parent_.ShowPointerValuesAsArrow_);
            this.ckbDrawIgStack_.Checked = this.Parent_.Parent_.DrawIgStack_;

            this.SettingsBackgroundPanel_.Controls.Add(this.ckbUseStackMarks_);
            this.SettingsBackgroundPanel_.Controls.Add(this.ckbDrawIgStack_);
            this.SettingsBackgroundPanel_.Controls.Add(this.ckbDrawPointerValueArrows_);
        }
        
        void ckbUseStackMarks__CheckedChanged(object sender,EventArgs e)
        {
            this.Parent_.Parent_.SetObjViewStackMarks(this.ckbUseStackMarks_.Checked);
        }

        void ckbDrawIgStack__CheckedChanged(object sender, EventArgs e)
        {
            this.Parent_.Parent_.SetObjViewIgStackMeter(this.ckbDrawIgStack_.Checked);
        }

        void ckbDrawPointerValueArrows__CheckedChanged(object sender, EventArgs e)
        {
            // Negates again so the parent flag keeps its own meaning. For example, checking the
            // box passes false for ShowPointerValuesAsArrow_.
            this.Parent_.Parent_.SetObjViewPointerValueDisplay(!this.ckbDrawPointerValueArrows_.Checked);
        }

        public override void HideEverything()
        {
            this.SettingsBackgroundPanel_.Hide();
            this.ckbUseStackMarks_.Hide();
            this.ckbDrawIgStack_.Hide();
            this.ckbDrawPointerValueArrows_.Hide();
        }

        public override void ShowEverything()
        {
            this.SettingsBackgroundPanel_.Show();
            this.ckbUseStackMarks_.Show();
            this.ckbDrawIgStack_.Show();
            this.ckbDrawPointerValueArrows_.Show();
        }
    }
}
