/*
 * Creates the Debugger Options page as a single titled background panel. The panel gets the
 * parent's page offset and size and is added to its controls, and hide and show act on that panel
 * only.
 */
using System.Windows.Forms;
using System.Drawing;

namespace TelnoNia
{
	public class DebuggerSettings : TelnoNia.UserSettings<Settings>
	{
		private SettingsBackgroundPanel SettingsBackgroundPanel_;

		public DebuggerSettings() : base() { }

		public DebuggerSettings(Settings parent)
			: base(parent)
		{
			this.SettingsBackgroundPanel_ = new SettingsBackgroundPanel("Settings :: Debugger Options", "Debugger Options");
			this.SettingsBackgroundPanel_.Location = this.Parent_.OffsetForPages();
			this.SettingsBackgroundPanel_.Size = this.Parent_.PageSize();

			// This must follow the Size assignment, since the drawn layout uses the client size.
			this.SettingsBackgroundPanel_.InitGraphics();

			this.Parent_.Controls.Add(this.SettingsBackgroundPanel_);
		}

		public override void HideEverything()
		{
			this.SettingsBackgroundPanel_.Hide();
		}

		public override void ShowEverything()
		{
			this.SettingsBackgroundPanel_.Show();
		}
	}

}
