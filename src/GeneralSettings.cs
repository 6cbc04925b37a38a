/*
 * Builds the General settings page with two check boxes on a titled background panel. One box
 * holds the console-detach flag and the other the startup-wizard flag inside ConfigSer_, both
 * stored two levels up the parent chain. Each box is initialised from its setting and writes back
 * on every toggle, so there is no separate apply step. The boxes start hidden and become visible
 * only through ShowEverything.
 */
using System;
using System.Windows.Forms;
using System.Reflection;
using System.Drawing;

namespace TelnoNia
{
	public class GeneralSettings : TelnoNia.UserSettings<Settings>
	{
		private CheckBox ConsoleCheckBox_;
		private CheckBox StartupWizardCheckBox_;
		private SettingsBackgroundPanel SettingsBackgroundPanel_;

		public GeneralSettings() : base() { }

		public GeneralSettings(Settings parent)
			: base(parent)
		{
			this.ConsoleCheckBox_ = new CheckBox();
			this.SettingsBackgroundPanel_ = new SettingsBackgroundPanel("Settings :: General", "General");
			this.SettingsBackgroundPanel_.Location = this.Parent_.OffsetForPages();
			this.SettingsBackgroundPanel_.Size = this.Parent_.PageSize();

			this.SettingsBackgroundPanel_.InitGraphics();

			//
			// ConsoleCheckBox_
			// 
			this.ConsoleCheckBox_.AutoSize = true;
			this.ConsoleCheckBox_.BackColor = this.SettingsBackgroundPanel_.GetBackColor();
			// GetUseableUpperLeftCorner depends on the panel's inner rectangle, so InitGraphics
			// must have run already.
			this.ConsoleCheckBox_.Location = this.SettingsBackgroundPanel_.GetUseableUpperLeftCorner();
			this.ConsoleCheckBox_.Name = "ConsoleCheckBox";
			this.ConsoleCheckBox_.Size = new System.Drawing.Size(312, 17);
			this.ConsoleCheckBox_.TabIndex = 12;
			this.ConsoleCheckBox_.Text = "Detach console window (needed for scanf functionality, etc.)";
			this.ConsoleCheckBox_.UseVisualStyleBackColor = true;
			this.ConsoleCheckBox_.Visible = false;
			// Checked is set before the handler is attached, so this initial value is not written
			// back.
			this.ConsoleCheckBox_.Checked = this.Parent_.Parent_.DetachConsole_;
			this.ConsoleCheckBox_.CheckedChanged += new System.EventHandler(this.ConsoleCheckBox_CheckedChanged);

			this.StartupWizardCheckBox_ = new CheckBox();
			this.StartupWizardCheckBox_.BackColor = this.SettingsBackgroundPanel_.GetBackColor();
			this.StartupWizardCheckBox_.AutoSize = true;
			// Aligned with the console box and placed 10 px below it.
			this.StartupWizardCheckBox_.Location = new Point(ConsoleCheckBox_.Location.X, ConsoleCheckBox_.Bottom + 10);
			this.StartupWizardCheckBox_.Name = "StartupWizardCheckBox";
			this.StartupWizardCheckBox_.Size = new System.Drawing.Size(312, 17);
			this.StartupWizardCheckBox_.Text = "Show Startup Wizard";
			this.StartupWizardCheckBox_.UseVisualStyleBackColor = true;
			this.StartupWizardCheckBox_.Visible = false;
			this.StartupWizardCheckBox_.CheckedChanged += new System.EventHandler(this.StartupWizardCheckBox_CheckedChanged);
			// The handler is already attached here. If the stored value is true, setting Checked
			// raises CheckedChanged, which writes that same value back to ConfigSer_.
			this.StartupWizardCheckBox_.Checked = this.Parent_.Parent_.ConfigSer_.ShowStartUpWizard_;

			this.Parent_.Controls.Add(this.SettingsBackgroundPanel_);

			this.SettingsBackgroundPanel_.Controls.Add(this.ConsoleCheckBox_);
			this.SettingsBackgroundPanel_.Controls.Add(this.StartupWizardCheckBox_);
		}

		public override void HideEverything()
		{
			this.ConsoleCheckBox_.Hide();
			this.StartupWizardCheckBox_.Hide();
			this.SettingsBackgroundPanel_.Hide();
		}

		public override void ShowEverything()
		{
			this.ConsoleCheckBox_.Show();
			this.StartupWizardCheckBox_.Show();
			this.SettingsBackgroundPanel_.Show();
		}

		private void ConsoleCheckBox_CheckedChanged(object sender, EventArgs e)
		{
			try
			{
				// If the write throws, it is logged and the box keeps its new state.
				this.Parent_.Parent_.DetachConsole_ = this.ConsoleCheckBox_.Checked;
			}
			catch (Exception ex)
			{
				LogComponent.logCritical(ex, MethodBase.GetCurrentMethod().ToString());
				LogComponent.logStack(ex, "");
			}
		}

		private void StartupWizardCheckBox_CheckedChanged(object sender, EventArgs e)
		{
			try
			{
				this.Parent_.Parent_.ConfigSer_.ShowStartUpWizard_ = this.StartupWizardCheckBox_.Checked;
			}
			catch (Exception ex)
			{
				LogComponent.logCritical(ex, MethodBase.GetCurrentMethod().ToString());
				LogComponent.logStack(ex, "");
			}
		}
	}

}
