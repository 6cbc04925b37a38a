/*
 * Builds the Execution Settings page of the preferences window: a background panel sized to the
 * parent's page area that holds two checkboxes, one to stop execution on the first line and one to
 * stop it on the last line. Each checkbox handler unchecks the other box, then reports the chosen
 * ExecutionType through Parent_.Parent_.SetExecutionOption, and logs any exception instead of
 * letting it leave the UI event. The last-line box is hidden both at construction and by
 * ShowEverything, so only the first-line option is ever shown.
 */
using System;
using System.Drawing;
using System.Windows.Forms;
using System.Windows.Forms.Layout;
using System.Reflection;

namespace TelnoNia
{
    public class ExecutionSettings : UserSettings<Preferences>
    {
        SettingsBackgroundPanel SettingsBackgroundPanel_;
        CheckBox		        ckbStopLine1_		= new CheckBox();
        CheckBox		        ckbStopLineN_		= new CheckBox();

        public ExecutionSettings() { }

        public ExecutionSettings(Preferences parent)
            : base(parent)
        {
            this.SettingsBackgroundPanel_ = new SettingsBackgroundPanel("Global Settings :: Execution Settings",
                                                                        "Execution Settings");
            this.SettingsBackgroundPanel_.Location = this.Parent_.OffsetForPages();
            this.SettingsBackgroundPanel_.Size = this.Parent_.PageSize();
            this.SettingsBackgroundPanel_.InitGraphics();
            this.Parent_.Controls.Add(this.SettingsBackgroundPanel_);
            this.ckbStopLine1_.Text = "Stop Execution on 1st Line";
            this.ckbStopLine1_.Location = this.SettingsBackgroundPanel_.GetUseableUpperLeftCorner();
            this.ckbStopLine1_.AutoSize = true;
            this.ckbStopLine1_.CheckedChanged += new EventHandler(ckbStopLine1__CheckedChanged);
            // The handler is already attached, so when the stored option is FIRST this assignment
            // raises CheckedChanged and sends FIRST back through SetExecutionOption during
            // construction.
            this.ckbStopLine1_.Checked = parent.Parent_.ExecutionType_ == ExecutionType.FIRST;
            this.ckbStopLine1_.BackColor = this.SettingsBackgroundPanel_.GetBackColor();
            this.ckbStopLineN_.Text = "Stop Execution on Last Line";
            // Stacks the second box at the same X, 10 pixels below the bottom of the first.
            this.ckbStopLineN_.Location = new Point(ckbStopLine1_.Location.X, ckbStopLine1_.Bottom + 10);
            this.ckbStopLineN_.AutoSize = true;
            this.ckbStopLineN_.CheckedChanged += new EventHandler(ckbStopLineN__CheckedChanged);
            this.ckbStopLineN_.Checked = parent.Parent_.ExecutionType_ == ExecutionType.LAST;
            // Stays hidden here, and ShowEverything hides it again, so this option can't be picked
            // from the page.
            this.ckbStopLineN_.Visible = false;
            this.SettingsBackgroundPanel_.Controls.Add(this.ckbStopLine1_);
            this.SettingsBackgroundPanel_.Controls.Add(this.ckbStopLineN_);
        }

        public void AssignExecution()
        {

        }

        /// <summary>
        /// Keeps the two boxes exclusive. The order matters: unchecking ckbStopLineN_ first can
        /// raise its handler, which sends FIRST because this box is already checked.
        /// SetExecutionOption(FIRST) then runs last, so FIRST is the value that stays.
        /// </summary>
        void ckbStopLine1__CheckedChanged(object sender, EventArgs e)
        {
            try
            {
                if (this.ckbStopLine1_.Checked)
                {
                    this.ckbStopLineN_.Checked = false;
                    this.Parent_.Parent_.SetExecutionOption(ExecutionType.FIRST);
                }
                else
                    this.Parent_.Parent_.SetExecutionOption(this.ckbStopLine1_.Checked ?
                                                            ExecutionType.LAST :
                                                            ExecutionType.NONE);
            }
            catch (Exception logEx)
            {
                // The exception is logged as critical under the handler's method signature, with
                // its stack, and is not rethrown.
                LogComponent.logCritical(logEx, MethodBase.GetCurrentMethod().ToString());
                LogComponent.logStack(logEx, "");
            }



        }

        /// <summary>
        /// Unchecking ckbStopLine1_ first raises its handler, which sends NONE. The
        /// SetExecutionOption(LAST) call that follows overwrites it, so LAST is the final value.
        /// </summary>
        void ckbStopLineN__CheckedChanged(object sender, EventArgs e)
        {
            try
            {
                if (this.ckbStopLineN_.Checked)
                {
                    this.ckbStopLine1_.Checked = false;
                    this.Parent_.Parent_.SetExecutionOption(ExecutionType.LAST);
                }
                else
                    this.Parent_.Parent_.SetExecutionOption(this.ckbStopLine1_.Checked ?
                                                            ExecutionType.FIRST :
                                                            ExecutionType.NONE);
            }
            catch (Exception logEx)
            {
                LogComponent.logCritical(logEx, MethodBase.GetCurrentMethod().ToString());
                LogComponent.logStack(logEx, "");
            }

        }

        public override void HideEverything()
        {
            this.SettingsBackgroundPanel_.Hide();
            this.ckbStopLine1_.Hide();
            this.ckbStopLineN_.Hide();
        }

        /// <summary>
        /// Unlike HideEverything, this does not show every control: ckbStopLineN_ is hidden on
        /// purpose.
        /// </summary>
        public override void ShowEverything()
        {
            this.SettingsBackgroundPanel_.Show();
            this.ckbStopLineN_.Hide();
            this.ckbStopLine1_.Show();
        }
    }
}
