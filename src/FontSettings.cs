using System;
using System.Windows.Forms;
using System.Drawing;
using System.Drawing.Imaging;
using System.Drawing.Drawing2D;
using System.Reflection;

namespace TelnoNia
{
    /// <summary>
    /// Preferences page for the editor font and font size. Selections are sent straight to the main
    /// window.
    /// </summary>
    public class FontSettings : UserSettings<Preferences>
    {
        private SettingsBackgroundPanel SettingsBackgroundPanel_;
        private Label lblFont_ = new Label();
        private Label lblFontSize_ = new Label();
        public ComboBox cbFont_ = new ComboBox();
        public ComboBox cbFontSize_ = new ComboBox();

        public FontSettings(Preferences parent)
            : base(parent)
        {
            SettingsBackgroundPanel_ = new SettingsBackgroundPanel("Global Settings :: Editor Settings :: Fonts", "Fonts");
            SettingsBackgroundPanel_.Location = Parent_.OffsetForPages();
            SettingsBackgroundPanel_.Size = Parent_.PageSize();
            SettingsBackgroundPanel_.InitGraphics();

            //Font Label
            lblFont_.Location = SettingsBackgroundPanel_.GetUseableUpperLeftCorner();
            lblFont_.Text = "Font";
            lblFont_.AutoSize = false;
            lblFont_.BackColor = SettingsBackgroundPanel_.GetBackColor();

            //Font Combo Box
            cbFont_.Size = new Size(200, cbFont_.Size.Height);
            // The list sits directly under its label, with no gap: the label's top plus its
            // height.
            cbFont_.Location = new Point(lblFont_.Location.X, (lblFont_.Location.Y + lblFont_.Size.Height));
            cbFont_.DropDownStyle = ComboBoxStyle.DropDownList;


            //Font Size Label
            lblFontSize_.Text = "Font Size";
            lblFontSize_.BackColor = SettingsBackgroundPanel_.GetBackColor();
            lblFontSize_.AutoSize = false;
            // Places the size label 30 pixels below the font list to set the two pairs apart.
            lblFontSize_.Location = new Point(lblFont_.Location.X, cbFont_.Location.Y + cbFont_.Size.Height + 30);

            //Font Size Combo Box
            cbFontSize_.Size = cbFont_.Size;
            cbFontSize_.Location = new Point(lblFont_.Location.X, lblFontSize_.Location.Y + lblFontSize_.Size.Height);
            cbFontSize_.DropDownStyle = ComboBoxStyle.DropDownList;


            //Add event handlers
            cbFont_.Click += new EventHandler(cbFont__Click);
            cbFont_.SelectedIndexChanged += new EventHandler(cbFont__SelectedIndexChanged);
            cbFontSize_.SelectedIndexChanged += new EventHandler(cbFontSize__SelectedIndexChanged);


            // Lists are filled and the saved values selected after the handlers are hooked, so
            // selecting the saved font and size also sends them back to the editor once.
            InitializeFonts();
            InitializeFontSizes();
            SetComboBoxFont();
            SetComboBoxFontSize();

            Parent_.Controls.Add(SettingsBackgroundPanel_);
            SettingsBackgroundPanel_.Controls.Add(lblFont_);
            SettingsBackgroundPanel_.Controls.Add(lblFontSize_);
            SettingsBackgroundPanel_.Controls.Add(cbFont_);
            SettingsBackgroundPanel_.Controls.Add(cbFontSize_);
        }

        /**
         * @brief This function initializes the font size combo box.
         * 
         * @param No Parameters
         * 
         * @return void
         * 
         */
        private void InitializeFontSizes()
        {

            // Only these sizes can be chosen. A saved size not in this list matches nothing in
            // SetComboBoxFontSize and leaves the list with no selection.
            cbFontSize_.Items.Add("6");
            cbFontSize_.Items.Add("7");
            cbFontSize_.Items.Add("8");
            cbFontSize_.Items.Add("9");
            cbFontSize_.Items.Add("10");
            cbFontSize_.Items.Add("11");
            cbFontSize_.Items.Add("12");
            cbFontSize_.Items.Add("14");
            cbFontSize_.Items.Add("16");
            cbFontSize_.Items.Add("18");
            cbFontSize_.Items.Add("20");
            cbFontSize_.Items.Add("24");
            cbFontSize_.Items.Add("28");
            cbFontSize_.Items.Add("32");
            cbFontSize_.Items.Add("36");
            cbFontSize_.Items.Add("40");
            cbFontSize_.Items.Add("48");
            cbFontSize_.Items.Add("72");
            cbFontSize_.Items.Add("96");
        }
        /**
	    * @brief This function initializes all the fonts.
	    * 
	    * @param No Parameters
	    * 
	    * @return void
	    * 
	    */
        private void InitializeFonts()
        {
            try
            {
                //Iterate through each of the custom font families for tenacious c and add the name to a new string combobox
                //each of the fonts are added
                foreach (FontFamily family in Parent_.Parent_.UserFont_.Families)
                {
                    // Only the families held in UserFont_ are listed, not the fonts installed on
                    // the system.
                    cbFont_.Items.Add(family.Name);
                }
            }
            catch (Exception e)
            {
                LogComponent.logCritical(e, MethodBase.GetCurrentMethod().ToString());
                LogComponent.logStack(e, "");
            }

        }

        /**
        * @brief This function selects the proper font in the combo box.
        * 
        * @param No Parameters.
        * 
        * @return void
        * 
        * Called By: FontSettings.
        * 
        * Calls: None.
        */
        public void SetComboBoxFont()
        {
            try
            {
                // Matching is on the whole name, ignoring case. A saved font name not in the list
                // leaves nothing selected instead of throwing.
                int index = cbFont_.FindStringExact(Parent_.Parent_.ScintillaFont_);
                if (index != -1)
                    cbFont_.SelectedIndex = index;
            }
            catch (Exception e)
            {
                LogComponent.logCritical(e, MethodBase.GetCurrentMethod().ToString());
                LogComponent.logStack(e, "");
            }
        }

        /**
        * @brief This function selects the proper font size in the combo box.
        * 
        * @param No Parameters.
        * 
        * @return void
        * 
        * Called By: FontSettings.
        * 
        * Calls: None.
        */
        public void SetComboBoxFontSize()
        {
            try
            {
                // The size is turned into text to match the list entries, so only sizes that
                // appear exactly, such as "10", are found.
                int index = cbFontSize_.FindStringExact(Parent_.Parent_.ScintillaFontSize_.ToString());
                if (index != -1)
                    cbFontSize_.SelectedIndex = index;
            }
            catch (Exception e)
            {
                LogComponent.logCritical(e, MethodBase.GetCurrentMethod().ToString());
                LogComponent.logStack(e, "");
            }
        }

        #region Checkbox "onclick" events

        /**
         * @brief This function is called when the font combo box is clicked.
         * 
         * @param [sender] Used to identify the object that called this function.
         * 
         * @param [e] Used to identify additional system parameters.
         * 
         * @return void
         * 
         */
        void cbFont__Click(object sender, EventArgs e)
        {

        }
        /**
         *@brief The function that performs a function when a user has selected a different index in font list.
         * 
         * @param [sender] Used to identify the object that called this function.
         * 
         * @param [e] Used to identify additional system parameters.
         * 
         * @return void
         * 
         */
        void cbFont__SelectedIndexChanged(object sender, EventArgs e)
        {
            try
            {
                //Retreive the string that was chosen from the combo box 
                String str = cbFont_.Items[cbFont_.SelectedIndex].ToString();

                //Call the set font function
                Parent_.Parent_.SetScintillaWindowFont(cbFont_.SelectedIndex, str);

            }
            catch (Exception ex)
            {
                LogComponent.logCritical(ex, MethodBase.GetCurrentMethod().ToString());
                LogComponent.logStack(ex, "");
            }

        }
        /**
         *@brief The function that performs a function when a user has selected a different index in font size list.
         * 
         * @param [sender] Used to identify the object that called this function.
         * 
         * @param [e] Used to identify additional system parameters.
         * 
         * @return void
         * 
         */
        void cbFontSize__SelectedIndexChanged(object sender, EventArgs e)
        {
            try
            {
                // The list holds only whole-number strings, so the conversion succeeds for any
                // selected entry.
                Int32 fontSize = Convert.ToInt32(cbFontSize_.SelectedItem);
                Parent_.Parent_.SetScintillaWindowFontSize(fontSize);
            }
            catch (Exception ex)
            {
                LogComponent.logCritical(ex, MethodBase.GetCurrentMethod().ToString());
                LogComponent.logStack(ex, "");
            }
        }

        #endregion

        #region Visibility

        public override void HideEverything()
        {
            SettingsBackgroundPanel_.Hide();
            lblFont_.Hide();
            lblFontSize_.Hide();
            cbFont_.Hide();
            cbFontSize_.Hide();
        }

        public override void ShowEverything()
        {
            SettingsBackgroundPanel_.Show();
            lblFont_.Show();
            lblFontSize_.Show();
            cbFont_.Show();
            cbFontSize_.Show();
        }
        #endregion

    }
}
