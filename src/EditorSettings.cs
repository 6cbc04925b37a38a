using System;
using System.Collections.Generic;
using System.Windows.Forms;
using System.Drawing;
using System.Drawing.Imaging;
using System.Drawing.Drawing2D;
using System.Reflection;
using System.Text.RegularExpressions;

namespace TelnoNia
{
    /// <summary>
    /// Preferences page for tab width, tab-to-space replacement, indentation guides, intellisense,
    /// auto-completion and text folding. Each control writes its value straight through to the main
    /// window, reached as Parent_.Parent_, so there is no separate apply step.
    /// </summary>
    public class EditorSettings : UserSettings<Preferences>
    {
        private SettingsBackgroundPanel SettingsBackgroundPanel_;
        private Label lblTabWidth_ = new Label();
        public int TabSize_;
        public CheckBox ckbTabOrSpace_ = new CheckBox();
        public CheckBox ckbIndent_ = new CheckBox();
        public CheckBox ckbIntelli_ = new CheckBox();
        public CheckBox ckbAutoCompleteKey_ = new CheckBox();
        public CheckBox ckbAutoCompleteAll_ = new CheckBox();
        public ComboBox cbTabWidth_ = new ComboBox();
        public CheckBox ckbFold_ = new CheckBox();
        public ComboBox cmbFoldSymbols_ = new ComboBox();
        public CheckBox ckbVertIndicator_ = new CheckBox();
        public Label lblFoldSymbols_ = new Label();
        public GroupBox grpIntellisense_ = new GroupBox();
        public GroupBox grpEditorIndicator_ = new GroupBox();

        /// <summary>
        /// Parameterless constructor builds no controls and hooks no events, so HideEverything and
        /// ShowEverything would fail on the null background panel if called on an instance made
        /// this way.
        /// </summary>
        public EditorSettings(){}

        public EditorSettings(Preferences parent)
            :base(parent)
        {
            // Order matters here: controls are built first, then events are hooked, then the saved
            // values are loaded. Loading after hooking means each assignment raises its handler
            // and pushes the saved value back to the editor once.
            InitializeEditorSettings(parent);

            InitializeEditorEvents();

            // If this ran before InitializeEditorEvents, the combo boxes and check boxes would
            // show the saved values but the folding controls would keep the enabled state worked
            // out from the default unchecked fold box.
            InitializeScintillaSettings();
        }

        #region Initializing Settings

        /// <summary>
        /// Builds every control on the page and lays them out relative to the usable upper-left
        /// corner of the background panel. The parent parameter is not used; positioning goes
        /// through Parent_ from the base class.
        /// </summary>
        public void InitializeEditorSettings(Preferences parent)
        {
            SettingsBackgroundPanel_ = new SettingsBackgroundPanel("Global Settings :: Editor Settings", "Editor Settings");
            SettingsBackgroundPanel_.Location = Parent_.OffsetForPages();
            SettingsBackgroundPanel_.Size = Parent_.PageSize();
            SettingsBackgroundPanel_.InitGraphics();

            //Label for the combo box on tab
            lblTabWidth_.AutoSize = true;
            lblTabWidth_.Location = SettingsBackgroundPanel_.GetUseableUpperLeftCorner();
            lblTabWidth_.Name = "lblTabWidth_";
            lblTabWidth_.Size = new System.Drawing.Size(57, 13);
            lblTabWidth_.TabIndex = 33;
            lblTabWidth_.Text = "Tab Width";
            lblTabWidth_.BackColor = SettingsBackgroundPanel_.GetBackColor();

            //Combobox to select tab width
            cbTabWidth_.FlatStyle = FlatStyle.System;
            cbTabWidth_.FormattingEnabled = true;
            // Placed 15 pixels below the label so the label sits directly above the list it names.
            cbTabWidth_.Location = new System.Drawing.Point(lblTabWidth_.Location.X + 1, lblTabWidth_.Location.Y + 15);
            cbTabWidth_.Name = "cbTabWidth_";
            cbTabWidth_.Size = new System.Drawing.Size(161, 21);
            cbTabWidth_.TabIndex = 32;
            cbTabWidth_.DropDownStyle = System.Windows.Forms.ComboBoxStyle.DropDownList;

            //Checkbox to replace tabs by spaces
            ckbTabOrSpace_.AutoSize = true;
            ckbTabOrSpace_.Location = new System.Drawing.Point(cbTabWidth_.Right + 20, cbTabWidth_.Top);
            ckbTabOrSpace_.Name = "ckbTabOrSpace_";
            ckbTabOrSpace_.Size = new System.Drawing.Size(143, 17);
            ckbTabOrSpace_.Text = "Replace by Space";
            ckbTabOrSpace_.BackColor = SettingsBackgroundPanel_.GetBackColor();
            
            //Group box to hold options for intellisense and auto complete
            grpIntellisense_.Controls.Add(ckbAutoCompleteKey_);
            grpIntellisense_.Controls.Add(ckbAutoCompleteAll_);
            grpIntellisense_.Controls.Add(ckbIntelli_);
            grpIntellisense_.Location = new System.Drawing.Point(cbTabWidth_.Location.X + 1, cbTabWidth_.Location.Y + 50);
            grpIntellisense_.Name = "grpIntellisense";
            grpIntellisense_.Size = new System.Drawing.Size(375, 97);
            grpIntellisense_.TabIndex = 32;
            grpIntellisense_.TabStop = false;
            grpIntellisense_.Text = "Intellisense and Auto-Complete";
            grpIntellisense_.BackColor = SettingsBackgroundPanel_.GetBackColor();

            //Checkbox to turn on intellisense and autocomplete
            ckbIntelli_.AutoSize = true;
            // These check boxes are added to the background panel after the group box, so their
            // coordinates are panel coordinates. The offset of 95 puts them inside the area the
            // intellisense group box covers.
            ckbIntelli_.Location = new System.Drawing.Point(SettingsBackgroundPanel_.GetUseableUpperLeftCorner().X + 15, SettingsBackgroundPanel_.GetUseableUpperLeftCorner().Y + 95);
            ckbIntelli_.Name = "ckbIntelli_";
            ckbIntelli_.Size = new System.Drawing.Size(143, 17);
            ckbIntelli_.Text = "Use Intellisense";
            ckbIntelli_.BackColor = SettingsBackgroundPanel_.GetBackColor();

            //Check box to turn on auto complete word
            ckbAutoCompleteAll_.AutoSize = true;
            // Sits to the right of the intellisense check box; because Right is read while that
            // box is still at its autosize width, the gap follows the width of its text.
            ckbAutoCompleteAll_.Location = new System.Drawing.Point(SettingsBackgroundPanel_.GetUseableUpperLeftCorner().X + 15 + ckbIntelli_.Right + 10, SettingsBackgroundPanel_.GetUseableUpperLeftCorner().Y + 95);
            ckbAutoCompleteAll_.Name = "ckbAutoCompleteAll_";
            ckbAutoCompleteAll_.Size = new System.Drawing.Size(143, 17);
            ckbAutoCompleteAll_.TabIndex = 30;
            ckbAutoCompleteAll_.Text = "Auto-Complete All Words";
            ckbAutoCompleteAll_.BackColor = SettingsBackgroundPanel_.GetBackColor();

            //Check box to turn on auto complete keyword
            ckbAutoCompleteKey_.AutoSize = true;
            ckbAutoCompleteKey_.Location = new System.Drawing.Point(SettingsBackgroundPanel_.GetUseableUpperLeftCorner().X + 15 + ckbIntelli_.Right + 10, SettingsBackgroundPanel_.GetUseableUpperLeftCorner().Y + 130);
            ckbAutoCompleteKey_.Name = "ckbAutoCompleteKey_";
            ckbAutoCompleteKey_.Size = new System.Drawing.Size(154, 17);
            ckbAutoCompleteKey_.TabIndex = 29;
            ckbAutoCompleteKey_.Text = "Auto-Complete C Keywords";
            ckbAutoCompleteKey_.BackColor = SettingsBackgroundPanel_.GetBackColor();

            //Group box to hold options for editor indicators
            grpEditorIndicator_.Controls.Add(ckbFold_);
            grpEditorIndicator_.Controls.Add(ckbIndent_);
            grpEditorIndicator_.Controls.Add(ckbVertIndicator_);
            grpEditorIndicator_.Controls.Add(lblFoldSymbols_);
            grpEditorIndicator_.Controls.Add(cmbFoldSymbols_);
            // Placed 180 pixels below the usable corner so the folding and indentation controls at
            // offsets 210 to 300 fall inside this box's 180-pixel height.
            grpEditorIndicator_.Location = new System.Drawing.Point(SettingsBackgroundPanel_.GetUseableUpperLeftCorner().X + 4, SettingsBackgroundPanel_.GetUseableUpperLeftCorner().Y + 180);
            grpEditorIndicator_.Name = "grpEditorIndicator";
            grpEditorIndicator_.Size = new System.Drawing.Size(481, 180);
            grpEditorIndicator_.TabIndex = 39;
            grpEditorIndicator_.TabStop = false;
            grpEditorIndicator_.Text = "Editor Indicators";
            grpEditorIndicator_.BackColor = SettingsBackgroundPanel_.GetBackColor();

            //Checkbox to turn on indenting guide
            ckbIndent_.AutoSize = true;
            ckbIndent_.Location = new System.Drawing.Point(SettingsBackgroundPanel_.GetUseableUpperLeftCorner().X + 200, SettingsBackgroundPanel_.GetUseableUpperLeftCorner().Y + 210);
            ckbIndent_.Name = "ckbIndent_";
            ckbIndent_.Size = new System.Drawing.Size(110, 17);
            ckbIndent_.TabIndex = 28;
            ckbIndent_.Text = "Indentation Guide";
            ckbIndent_.BackColor = SettingsBackgroundPanel_.GetBackColor();

            //Checkbox to turn on folding text
            ckbFold_.AutoSize = true;
            ckbFold_.Location = new System.Drawing.Point(SettingsBackgroundPanel_.GetUseableUpperLeftCorner().X + 15, SettingsBackgroundPanel_.GetUseableUpperLeftCorner().Y + 210);
            ckbFold_.Name = "ckbFold_";
            ckbFold_.Size = new System.Drawing.Size(106, 17);
            ckbFold_.TabIndex = 24;
            ckbFold_.Text = "Use Text Folding";
            ckbFold_.BackColor = SettingsBackgroundPanel_.GetBackColor();

            //Combo box to hold the choice of folding symbols
            cmbFoldSymbols_.FlatStyle = FlatStyle.System;
            // The order of these entries is the fold symbol index sent to ChangeFoldSymbol and
            // read back from FoldSymbolIndex_. Reordering or inserting entries changes which
            // symbol a saved index selects.
            cmbFoldSymbols_.Items.AddRange(new object[] {
			"Arrow",
			"Circle +/-",
			"Connected Circle +/-",
			"Square +/-",
			"Connected Square +/-",
			"Empty +/-"});
            cmbFoldSymbols_.Location = new System.Drawing.Point(SettingsBackgroundPanel_.GetUseableUpperLeftCorner().X + 15, SettingsBackgroundPanel_.GetUseableUpperLeftCorner().Y + 300);
            cmbFoldSymbols_.Name = "cmbFoldSymbols_";
            cmbFoldSymbols_.Size = new System.Drawing.Size(161, 21);
            cmbFoldSymbols_.TabIndex = 25;
            // This text is not one of the listed entries; once a saved index is selected during
            // loading the shown text is replaced.
            cmbFoldSymbols_.Text = "Arrows";
            cmbFoldSymbols_.Font = new Font("Verdana", 10);

            //Check box to turn on vertical fold indicator
            ckbVertIndicator_.AutoSize = true;
            ckbVertIndicator_.Location = new System.Drawing.Point(SettingsBackgroundPanel_.GetUseableUpperLeftCorner().X + 15, SettingsBackgroundPanel_.GetUseableUpperLeftCorner().Y + 250);
            ckbVertIndicator_.Name = "ckbVertIndicator_";
            ckbVertIndicator_.Size = new System.Drawing.Size(135, 17);
            ckbVertIndicator_.TabIndex = 26;
            ckbVertIndicator_.Text = "Show Vertical Indicator";
            ckbVertIndicator_.BackColor = SettingsBackgroundPanel_.GetBackColor();

            //Label for the folding symbols combo box
            lblFoldSymbols_.AutoSize = true;
            lblFoldSymbols_.Location = new System.Drawing.Point(SettingsBackgroundPanel_.GetUseableUpperLeftCorner().X + 15, SettingsBackgroundPanel_.GetUseableUpperLeftCorner().Y + 280);
            lblFoldSymbols_.Name = "lblFoldSymbols";
            lblFoldSymbols_.Size = new System.Drawing.Size(83, 13);
            lblFoldSymbols_.TabIndex = 27;
            lblFoldSymbols_.Text = "Folding Symbols";
            lblFoldSymbols_.BackColor = SettingsBackgroundPanel_.GetBackColor();

            //Check to see wether or not to disable elements depending on folding being on
            if (ckbFold_.Checked)
            {
                ckbVertIndicator_.Enabled = true;
                cmbFoldSymbols_.Enabled = true;
            }
            else
            {
                cmbFoldSymbols_.Enabled = false;
                ckbVertIndicator_.Enabled = false;
            }

            // Each control is added to both its group box and the background panel; a control can
            // have only one parent in Windows Forms, so the later Add to the panel moves it out of
            // the group box. That is why the controls are given panel coordinates.
            Parent_.Controls.Add(SettingsBackgroundPanel_);
            SettingsBackgroundPanel_.Controls.Add(lblTabWidth_);
            SettingsBackgroundPanel_.Controls.Add(ckbIndent_);
            SettingsBackgroundPanel_.Controls.Add(cbTabWidth_);
            SettingsBackgroundPanel_.Controls.Add(ckbTabOrSpace_);
            SettingsBackgroundPanel_.Controls.Add(ckbAutoCompleteKey_);
            SettingsBackgroundPanel_.Controls.Add(ckbAutoCompleteAll_);
            SettingsBackgroundPanel_.Controls.Add(ckbIntelli_);
            SettingsBackgroundPanel_.Controls.Add(grpIntellisense_);
            SettingsBackgroundPanel_.Controls.Add(ckbFold_);
            SettingsBackgroundPanel_.Controls.Add(ckbVertIndicator_);
            SettingsBackgroundPanel_.Controls.Add(cmbFoldSymbols_);
            SettingsBackgroundPanel_.Controls.Add(lblFoldSymbols_);
            // Group boxes are added last so they sit behind the check boxes in z-order and do not
            // cover them.
            SettingsBackgroundPanel_.Controls.Add(grpEditorIndicator_);

            
        }
        public void InitializeEditorEvents()
        {
            cbTabWidth_.SelectedIndexChanged += new EventHandler(cbTabWidth__SelectedIndexChanged);
            ckbTabOrSpace_.CheckedChanged += new EventHandler(ckbTabOrSpace__CheckedChanged);
            ckbIndent_.CheckedChanged += new EventHandler(ckbIndent__CheckedChanged);
            ckbIntelli_.CheckedChanged += new EventHandler(ckbIntelli__CheckedChanged);
            ckbAutoCompleteAll_.CheckedChanged += new EventHandler(ckbAutoCompleteAll__CheckedChanged);
            ckbAutoCompleteKey_.CheckedChanged += new EventHandler(ckbAutoCompleteKey__CheckedChanged);
            ckbVertIndicator_.CheckedChanged += new EventHandler(ckbVertIndicator__CheckedChanged);
            ckbFold_.CheckedChanged += new EventHandler(ckbFold__CheckedChanged);
            cmbFoldSymbols_.SelectedIndexChanged += new EventHandler(cmbFoldSymbols__SelectedIndexChanged);
        }

        /**
         * @brief This function fills the tab width list and sets the controls on this page
         * from the editor settings currently held by the main window.
         * 
         * @param No Parameter
         * 
         * @return void
         * 
         */
        private void InitializeScintillaSettings()
        {
            try
            {
                // Adds the entries "0" to "20", so the selected index equals the tab width in
                // characters, for example index 4 is a width of 4. The handler relies on this and
                // passes SelectedIndex as the size.
                for (int i = 0; i < 21; i++)
                    cbTabWidth_.Items.Add(i.ToString());

                // A stored size outside 0 to 20 throws here, which skips every setting loaded
                // below it; the exception is only logged.
                cbTabWidth_.SelectedIndex = Parent_.Parent_.ScintillaTabSize_;
                ckbTabOrSpace_.Checked = Parent_.Parent_.UseSpaceForTab_;
                ckbIndent_.Checked = Parent_.Parent_.UseIndentGuide_;
                ckbIntelli_.Checked = Parent_.Parent_.ScintillaUseIntelli_;
                // Auto-complete is one value with three states, so at most one of the two boxes is
                // checked. With NONE both stay unchecked.
                ckbAutoCompleteKey_.Checked = (Parent_.Parent_.ScintillaAutoComplete_ == AutoCompleteType.KEY ? true : false);
                ckbAutoCompleteAll_.Checked = (Parent_.Parent_.ScintillaAutoComplete_ == AutoCompleteType.ALL ? true : false);
                ckbFold_.Checked = Parent_.Parent_.UseFolding_;
                ckbVertIndicator_.Checked = Parent_.Parent_.UseVerticalFoldIndicator_;
                // Set last, so an out-of-range stored index throws only after all other controls
                // are loaded. Folding must already be loaded above because ckbFold__CheckedChanged
                // is what enables this list.
                cmbFoldSymbols_.SelectedIndex = Parent_.Parent_.FoldSymbolIndex_;

            }
            catch (Exception e)
            {
                LogComponent.logCritical(e, MethodBase.GetCurrentMethod().ToString());
                LogComponent.logStack(e, "");
            }
        }
        #endregion

        #region Visibility

        /// <summary>
        /// Hides the panel and every control on it so another preferences page can be shown in the
        /// same place.
        /// </summary>
        public override void HideEverything()
        {
            SettingsBackgroundPanel_.Hide();
            lblTabWidth_.Hide();
            ckbIndent_.Hide();
            cbTabWidth_.Hide();
            ckbTabOrSpace_.Hide();
            ckbIntelli_.Hide();
            ckbAutoCompleteKey_.Hide();
            ckbAutoCompleteAll_.Hide();
            grpEditorIndicator_.Hide();
            grpIntellisense_.Hide();
            ckbFold_.Hide();
            ckbVertIndicator_.Hide();
            cmbFoldSymbols_.Hide();
            lblFoldSymbols_.Hide();

        }

        public override void ShowEverything()
        {
            SettingsBackgroundPanel_.Show();
            lblTabWidth_.Show();
            ckbIndent_.Show();
            ckbTabOrSpace_.Show();
            cbTabWidth_.Show();

            ckbIntelli_.Show();
            ckbAutoCompleteKey_.Show();
            ckbAutoCompleteAll_.Show();
            grpEditorIndicator_.Show();
            grpIntellisense_.Show();
            ckbFold_.Show();
            ckbVertIndicator_.Show();
            cmbFoldSymbols_.Show();
            lblFoldSymbols_.Show();
        }

        #endregion

        #region Checkbox "onclick" events

        /**
         * @brief The function that is called when the editor tab size has been changed.
         * 
         * @param [sender] Used to identify the object that called this event.
         * 
         * @param [e] Additional system parameters.
         * 
         * @return void
         * 
         */
        private void cbTabWidth__SelectedIndexChanged(object sender, EventArgs e)
        {
            try
            {
                // The index is the tab width itself because the list holds 0 to 20 in order.
                Parent_.Parent_.SetScintillaTabSize(cbTabWidth_.SelectedIndex);
            }
            catch (Exception ex)
            {
                LogComponent.logCritical(ex, MethodBase.GetCurrentMethod().ToString());
                LogComponent.logStack(ex, "");
            }
        }
        /**
         * @brief The function that is called when the replace tab by space checkbox is checked/unchecked.
         * 
         * @param [sender] Used to identify the object that called this event.
         * 
         * @param [e] Additional system parameters.
         * 
         * @return void
         * 
         */
        private void ckbTabOrSpace__CheckedChanged(object sender, EventArgs e)
        {
            try
            {
                Parent_.Parent_.SetScintillaTabOrSpace(ckbTabOrSpace_.Checked);
            }
            catch (Exception ex)
            {
                LogComponent.logCritical(ex, MethodBase.GetCurrentMethod().ToString());
                LogComponent.logStack(ex, "");
            }
        }
        /**
         * @brief The function that is called when the indentation guide option has been changed.
         * 
         * @param [sender] Used to identify the object that called this event.
         * 
         * @param [e] Additional system parameters.
         * 
         * @return void
         * 
         */
        private void ckbIndent__CheckedChanged(object sender, EventArgs e)
        {
            try
            {
                Parent_.Parent_.SetScintillaIndentGuide(ckbIndent_.Checked);
            }
            catch (Exception ex)
            {
                LogComponent.logCritical(ex, MethodBase.GetCurrentMethod().ToString());
                LogComponent.logStack(ex, "");
            }
        }
        /**
         * @brief The function that is called when use intellisense has been changed.
         * 
         * @param [sender] Used to identify the object that called this event.
         * 
         * @param [e] Additional system parameters.
         * 
         * @return void
         * 
         */
        private void ckbIntelli__CheckedChanged(object sender, EventArgs e)
        {
            try
            {
                // Sends the new state straight to the editor; unchecking turns intellisense off
                // without touching the auto-complete choice.
                if (ckbIntelli_.Checked)
                {
                    Parent_.Parent_.SetScintillaIntellisense(true);
                }
                else
                {
                    Parent_.Parent_.SetScintillaIntellisense(false);
                }
            }
            catch (Exception ex)
            {
                LogComponent.logCritical(ex, MethodBase.GetCurrentMethod().ToString());
                LogComponent.logStack(ex, "");
            }
        }
        /**
         * @brief The function that is called when the auto complete all words option has been changed.
         * 
         * @param [sender] Used to identify the object that called this event.
         * 
         * @param [e] Additional system parameters.
         * 
         * @return void
         * 
         */
        private void ckbAutoCompleteAll__CheckedChanged(object sender, EventArgs e)
        {
            try
            {
                if (ckbAutoCompleteAll_.Checked)
                {
                    // The two auto-complete boxes are mutually exclusive. Unchecking the keyword
                    // box here raises its handler, which sends NONE, and the next line then
                    // overrides that with ALL, so the call order must stay as it is.
                    ckbAutoCompleteKey_.Checked = false;
                    Parent_.Parent_.SetScintillaAutoComplete(AutoCompleteType.ALL);
                }
                else
                {
                    // Reached both when the user unchecks this box and when checking the keyword
                    // box clears it; in the latter case the keyword handler sends KEY after this
                    // NONE.
                    Parent_.Parent_.SetScintillaAutoComplete(AutoCompleteType.NONE);
                }
            }
            catch (Exception ex)
            {
                LogComponent.logCritical(ex, MethodBase.GetCurrentMethod().ToString());
                LogComponent.logStack(ex, "");
            }
        }
        /**
         * @brief The function that is called when the auto complete keywords has been changed.
         * 
         * @param [sender] Used to identify the object that called this event.
         * 
         * @param [e] Additional system parameters.
         * 
         * @return void
         * 
         */
        private void ckbAutoCompleteKey__CheckedChanged(object sender, EventArgs e)
        {
            try
            {
                if (ckbAutoCompleteKey_.Checked)
                {
                    // Same rule as for the all-words box: clear the other box first, so its NONE
                    // is sent before KEY and KEY is the value that stays.
                    ckbAutoCompleteAll_.Checked = false;
                    Parent_.Parent_.SetScintillaAutoComplete(AutoCompleteType.KEY);
                }
                else
                {
                    Parent_.Parent_.SetScintillaAutoComplete(AutoCompleteType.NONE);
                }
            }
            catch (Exception ex)
            {
                LogComponent.logCritical(ex, MethodBase.GetCurrentMethod().ToString());
                LogComponent.logStack(ex, "");
            }
        }
        /**
         * @brief The function that is called when the vertical folding indicator has been checked.
         * 
         * @param [sender] Used to identify the object that called this event.
         * 
         * @param [e] Additional system parameters.
         * 
         * @return void
         * 
         */
        private void ckbVertIndicator__CheckedChanged(object sender, EventArgs e)
        {
            try
            {
                Parent_.Parent_.UseFoldVerticalIndicator(ckbVertIndicator_.Checked);
                
            }
            catch (Exception ex)
            {
                LogComponent.logCritical(ex, MethodBase.GetCurrentMethod().ToString());
                LogComponent.logStack(ex, "");
            }
        }
        /**
         * @brief The function that is called when the use folding checkbox has been changed.
         * 
         * @param [sender] Used to identify the object that called this event.
         * 
         * @param [e] Additional system parameters.
         * 
         * @return void
         * 
         */
        private void ckbFold__CheckedChanged(object sender, EventArgs e)
        {
            try
            {
                // The editor is updated before the dependent controls change. Disabling the fold
                // symbols and vertical indicator leaves their values and the editor settings as
                // they were; it only stops them being edited while folding is off.
                Parent_.Parent_.UseMarginFold(ckbFold_.Checked);
                if (ckbFold_.Checked)
                {
                    ckbVertIndicator_.Enabled = true;
                    cmbFoldSymbols_.Enabled = true;
                }
                else
                {
                    cmbFoldSymbols_.Enabled = false;
                    ckbVertIndicator_.Enabled = false;
                }
            }
            catch (Exception ex)
            {
                LogComponent.logCritical(ex, MethodBase.GetCurrentMethod().ToString());
                LogComponent.logStack(ex, "");
            }
        }
        /**
         *@brief The function that performs a function when a user has selected a different index in the fold symbols list.
         * 
         * @param [sender] Used to identify the object that called this function.
         * 
         * @param [e] Used to identify additional system parameters.
         * 
         * @return void
         * 
         */
        private void cmbFoldSymbols__SelectedIndexChanged(object sender, EventArgs e)
        {
            try
            {
                // The index is the position in the fixed symbol list built in
                // InitializeEditorSettings. When the selection is cleared it is -1, which is
                // passed on unchanged.
                Parent_.Parent_.ChangeFoldSymbol(cmbFoldSymbols_.SelectedIndex);
            }
            catch (Exception ex)
            {
                LogComponent.logCritical(ex, MethodBase.GetCurrentMethod().ToString());
                LogComponent.logStack(ex, "");
            }
        }
        #endregion
    }
}
