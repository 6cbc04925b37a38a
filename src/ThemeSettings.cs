using System;
using System.Windows.Forms;
using System.Drawing;
using System.Drawing.Imaging;
using System.Drawing.Drawing2D;

namespace TelnoNia
{
    /// <summary>
    /// Preferences page for choosing the editor colour theme.
    /// </summary>
    public class ThemeSettings : UserSettings<Preferences>
    {
        private SettingsBackgroundPanel SettingsBackgroundPanel_;
        private Label lblScintillaThemes_ = new Label();
        public ComboBox cbScintillaTheme_ = new ComboBox();

        public ThemeSettings(Preferences parent)
            : base(parent)
        {
            SettingsBackgroundPanel_ = new SettingsBackgroundPanel("Global Settings :: Editor Settings :: Themes And Colors", "Themes And Colors");
            SettingsBackgroundPanel_.Location = Parent_.OffsetForPages();
            SettingsBackgroundPanel_.Size = Parent_.PageSize();
            SettingsBackgroundPanel_.InitGraphics();

            //Label for combo box
            lblScintillaThemes_.Text = "Editor Themes";
            lblScintillaThemes_.Location = SettingsBackgroundPanel_.GetUseableUpperLeftCorner();
            lblScintillaThemes_.BackColor = SettingsBackgroundPanel_.GetBackColor();

            //Combo Box for different color themes
            cbScintillaTheme_.Location = new Point(lblScintillaThemes_.Location.X, lblScintillaThemes_.Location.Y + lblScintillaThemes_.Height);
            cbScintillaTheme_.Size = new Size(150, cbScintillaTheme_.Size.Height);
            cbScintillaTheme_.Font = new Font("Verdana", 10);
            cbScintillaTheme_.DropDownStyle = ComboBoxStyle.DropDownList;

            //Add event handlers
            cbScintillaTheme_.SelectedIndexChanged += new EventHandler(cbScintillaTheme__SelectedIndexChanged);

            InitializeThemes();

            Parent_.Controls.Add(SettingsBackgroundPanel_);
            SettingsBackgroundPanel_.Controls.Add(lblScintillaThemes_);
            SettingsBackgroundPanel_.Controls.Add(cbScintillaTheme_);
        }

        /**
         * @brief This function initializes the Theme combo boxes and sets the default values.
         * 
         * @param No Parameters
         * 
         * @return void
         * 
         */
        private void InitializeThemes()
        {
            // The saved theme is read as an integer; it is used as the list index below.
            int val = (int)Parent_.Parent_.ScintillaTheme_;

            //Prepopulate the combo box with all the theme colors.
            cbScintillaTheme_.Items.Add("Morning Mist");
            cbScintillaTheme_.Items.Add("Dark Justice");
            cbScintillaTheme_.Items.Add("Programmer's Haze");
            cbScintillaTheme_.Items.Add("Blue Thunder");
            cbScintillaTheme_.Items.Add("Zap Rowsdower");

            
            // A saved value outside the list leaves the selection empty and nothing is sent to the
            // editor.
            if (val > -1 & val < cbScintillaTheme_.Items.Count)
            {
                cbScintillaTheme_.SelectedIndex = val;
            }
        }

        #region Checkbox "onclick" events

        /**
         * @brief This function is called once a user has selected an Editor Theme.
         * 
         * @param [sender] Used to identify the object that this function is called from.
         * 
         * @param [e] Additional system parameters.
         * 
         * @return void
         * 
         */
        void cbScintillaTheme__SelectedIndexChanged(object sender, EventArgs e)
        {
            // This handler has no exception handling, unlike the other pages, so any failure in
            // SetScintillaTheme reaches the caller that changed the selection.
            Parent_.Parent_.SetScintillaTheme(cbScintillaTheme_.SelectedIndex);
        }

        #endregion

        #region Visibility

        public override void HideEverything()
        {
            SettingsBackgroundPanel_.Hide();
            lblScintillaThemes_.Hide();
            cbScintillaTheme_.Hide();
        }

        public override void ShowEverything()
        {
            SettingsBackgroundPanel_.Show();
            lblScintillaThemes_.Show();
            cbScintillaTheme_.Show();
        }
        #endregion

    }
}
