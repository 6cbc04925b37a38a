/*
 * Event handlers for a find-and-replace form whose tab control switches between text find, replace
 * (index 1) and a mode that disables folder controls (index 2). On load, the form restores its own
 * geometry, the nested inFilesAndProjectForm location, the file-type filters and the checkbox
 * states from an XML file at formSettingsPath; on closing, it writes them back. Find and replace
 * requests go through the OnText callback with a flag that is true while tab index 1 is selected.
 * Result list items carry either a text offset or a SearchResult in Tag, and a double-click uses
 * that to select the match in the current tab or in a newly opened one.
 */
using System;
using System.Collections.Generic;
using System.Drawing;
using System.IO;
using System.Windows.Forms;
using System.Xml;

namespace TC
{
    public partial class FindAndReplace : Form
    {
        #region Variables
        /// <summary>
        /// Callback that receives a text request plus the "replace tab selected" flag; find-next
        /// and replace both call it.
        /// </summary>
        private Action<StringArgs, bool> OnText;
        private Action<ListArgs> OnList;
        private Action<string, StringResultDelegate> OnFile;

        private Navigator navigator;
        private List<SearchResult> results;
        /// <summary>
        /// Its length sets how many characters a double-clicked result selects.
        /// </summary>
        private string searchTerm;
        private ListViewItem item;

        private Finder.RichItem richItem;

        private bool search;
        private bool selected;
        private SearchDirection searchDirection;
        #endregion Variables
        #region Non static methods

        #region Form Control Events

        /// <summary>
        /// Reads every element of the settings XML and applies the ones it recognizes; unknown
        /// elements are ignored. A missing numeric attribute makes Int32.Parse throw, and that
        /// exception is not caught here.
        /// </summary>
        private void OnFormLoad(object sender, EventArgs e)
        {
            using (XmlTextReader reader = new XmlTextReader(FindAndReplace.formSettingsPath))
            {
                // A null resolver means the reader fetches no external resources referenced by the
                // document.
                reader.XmlResolver = null;
                while (reader.Read())
                {
                    if (reader.NodeType == XmlNodeType.Element)
                    {
                        if (reader.Name == "find_and_replace_form")
                        {
                            this.Location = new Point(Int32.Parse(reader.GetAttribute("location_x")), Int32.Parse(reader.GetAttribute("location_y")));
                            this.Width = Int32.Parse(reader.GetAttribute("width"));
                            this.Height = Int32.Parse(reader.GetAttribute("height"));
                        }
                        else if (reader.Name == "in_files_and_project_form")
                        {
                            // location_y is parsed once and reused for both the text field and the
                            // form position, while location_x is copied into its text field as raw
                            // text.
                            int location_y = Int32.Parse(reader.GetAttribute("location_y"));

                            this.location_x_textField.Text = reader.GetAttribute("location_x");
                            this.location_y_textField.Text = location_y.ToString();

                            this.inFilesAndProjectForm.Location = new Point(Int32.Parse(reader.GetAttribute("location_x")), location_y);
                            this.inFilesAndProjectForm.Width = Int32.Parse(reader.GetAttribute("width"));
                            this.inFilesAndProjectForm.Height = Int32.Parse(reader.GetAttribute("height"));
                        }
                        else if (reader.Name == "search_file_type")
                        {
                            this.search_file_type.Text = reader.GetAttribute("text");
                        }
                        else if (reader.Name == "exclude_file_type")
                        {
                            this.exclude_file_textField.Text = reader.GetAttribute("text");
                        }
                        else if (reader.Name == "replace_check_forms")
                        {
                            // Flags are compared case-insensitively with "true", which matches the
                            // "True" written by bool.ToString on closing. Any other value,
                            // including a missing attribute, unchecks the box.
                            this.replace_check_forms.Checked = string.Equals(reader.GetAttribute("is_checked"), "true", StringComparison.OrdinalIgnoreCase);
                        }
                        else if (reader.Name == "replace_check_projects")
                        {
                            this.replace_check_projects.Checked = string.Equals(reader.GetAttribute("is_checked"), "true", StringComparison.OrdinalIgnoreCase);
                        }
                        else if (reader.Name == "replace_check_files")
                        {
                            this.replace_check_files.Checked = string.Equals(reader.GetAttribute("is_checked"), "true", StringComparison.OrdinalIgnoreCase);
                        }
                        else if (reader.Name == "find_with_subfolders")
                        {
                            this.find_with_subfolders.Checked = string.Equals(reader.GetAttribute("is_checked"), "true", StringComparison.OrdinalIgnoreCase);
                        }
                    }
                }
            }
        }

        /// <summary>
        /// Overwrites the settings file (append is false) with a single tc_data root containing the
        /// same elements and attributes that OnFormLoad reads.
        /// </summary>
        private void OnFormClosing(object sender, FormClosingEventArgs e)
        {
            using (var streamWriter = new StreamWriter(FindAndReplace.formSettingsPath, false))
            using (var xmlWriter = new XmlTextWriter(streamWriter))
            {
                xmlWriter.Formatting = Formatting.Indented;
                xmlWriter.Indentation = 2;
                xmlWriter.WriteStartDocument();
                xmlWriter.WriteStartElement("tc_data");

                xmlWriter.WriteStartElement("find_and_replace_form");
                xmlWriter.WriteAttributeString("location_x", this.Location.X.ToString());
                xmlWriter.WriteAttributeString("location_y", this.Location.Y.ToString());
                xmlWriter.WriteAttributeString("width", this.Width.ToString());
                xmlWriter.WriteAttributeString("height", this.Height.ToString());
                xmlWriter.WriteEndElement();

                xmlWriter.WriteStartElement("in_files_and_project_form");
                xmlWriter.WriteAttributeString("location_x", this.inFilesAndProjectForm.Location.X.ToString());
                xmlWriter.WriteAttributeString("location_y", this.inFilesAndProjectForm.Location.Y.ToString());
                xmlWriter.WriteAttributeString("width", this.inFilesAndProjectForm.Width.ToString());
                xmlWriter.WriteAttributeString("height", this.inFilesAndProjectForm.Height.ToString());
                xmlWriter.WriteEndElement();

                xmlWriter.WriteStartElement("search_file_type");
                xmlWriter.WriteAttributeString("text", this.search_file_type.Text);
                xmlWriter.WriteEndElement();

                xmlWriter.WriteStartElement("exclude_file_type");
                xmlWriter.WriteAttributeString("text", this.exclude_file_textField.Text);
                xmlWriter.WriteEndElement();

                xmlWriter.WriteStartElement("replace_check_forms");
                xmlWriter.WriteAttributeString("is_checked", this.replace_check_forms.Checked.ToString());
                xmlWriter.WriteEndElement();

                xmlWriter.WriteStartElement("replace_check_projects");
                xmlWriter.WriteAttributeString("is_checked", this.replace_check_projects.Checked.ToString());
                xmlWriter.WriteEndElement();

                xmlWriter.WriteStartElement("replace_check_files");
                xmlWriter.WriteAttributeString("is_checked", this.replace_check_files.Checked.ToString());
                xmlWriter.WriteEndElement();

                xmlWriter.WriteStartElement("find_with_subfolders");
                xmlWriter.WriteAttributeString("is_checked", this.find_with_subfolders.Checked.ToString());
                xmlWriter.WriteEndElement();

                xmlWriter.WriteEndElement();
                xmlWriter.WriteEndDocument();
            }
        }

        /// <summary>
        /// Tab index 2 disables the folder controls. Index 1 shows the replace buttons and hides
        /// find-previous, and index 0 does the reverse. Index 2 leaves the button visibility as it
        /// was.
        /// </summary>
        private void OnDisabledChange(object sender, EventArgs e)
        {
            if (this.mainTabControl.SelectedIndex == 2)
            {
                this.lookIn_comboBox.Enabled = false;
                this.browse_button.Enabled = false;
                this.find_with_subfolders.Enabled = false;
            }
            else
            {
                this.lookIn_comboBox.Enabled = true;
                this.browse_button.Enabled = true;
                this.find_with_subfolders.Enabled = true;
            }

            if (this.mainTabControl.SelectedIndex == 1)
            {
                this.findReplaceButtonsPanel.Visible = true;
                this.findPreviousButton.Visible = false;
            }
            else if (this.mainTabControl.SelectedIndex == 0)
            {
                this.findReplaceButtonsPanel.Visible = false;
                this.findPreviousButton.Visible = true;
            }
        }
        #endregion Form Control Events


        #region Button Control Events
        //---------ButtonControlHandlers---------------------------------------
        private void OnCancelButtonPressed(object sender, EventArgs e)
        {
            // Copy runs before the form closes, both here and when Escape is pressed in the search
            // field.
            Copy();

            this.Close();
        }

        private void OnFindNextButtonPressed(object sender, EventArgs e)
        {
            // The second argument is true only while tab index 1 is selected.
            this.OnTextResult(this.OnText, this.mainTabControl.SelectedIndex == 1);
        }

        private void OnReplaceButtonPressed(object sender, EventArgs e)
        {
            string replace = this.replace_textField.Text;
            string search = this.lookFor_comboBox.Text;

            // When IsMatch is false for the search text, a find request is sent first; the replace
            // request built below is sent in either case.
            if (!this.IsMatch(search))
            {
                this.OnTextResult(this.OnText, true);
            }

            StringArgs args = new StringArgs(replace, Operation.Select);

            this.OnText(args, this.mainTabControl.SelectedIndex == 1);
        }

        private void OnReplaceAllButtonPressed(object sender, EventArgs e)
        {
            this.ReplaceAll(this.replace_textField.Text);
        }

        private void OnFindPreviousButtonPressed(object sender, EventArgs e)
        {
        }

        private void OnFindAllButtonPressed(object sender, EventArgs e)
        {
            this.FindAll();
        }

        /// <summary>
        /// With exactly one item selected, a Text result holds an int offset in Tag and is selected
        /// in the current tab. Project and form results hold a SearchResult: its file is opened
        /// with AddNewTab, and the selection is made in the last tab of TabInfoL_, which is taken
        /// to be the one just added.
        /// </summary>
        private void OnListViewDoubleClicked(object sender, EventArgs e)
        {
            if (this.messagesListView.SelectedItems.Count == 1)
            {
                switch (this.searchDir)
                {
                    case SearchDirection.Text:
                    {
                        ListViewItem item = this.messagesListView.SelectedItems[0];
                        int selection = (int) item.Tag;
                        TabInfo tabInfo = this.TCM_.TabInfoL_[this.TCM_.CurrentTabIndex_];
                        // The selection length comes from searchTerm, so the highlighted span is
                        // as long as the term that was searched.
                        this.selectInTab(tabInfo.TabPage_, selection, this.searchTerm.Length);

                        break;
                    }
                    case SearchDirection.Project:
                    case SearchDirection.MultipleForms:
                    case SearchDirection.Forms:
                    {
                        var results = this.messagesListView.SelectedItems;
                        var tag = results[0].Tag;

                        SearchResult result = (SearchResult) tag;
                        this.TCM_.AddNewTab(false, result.File, true, true);

                        ScinTabPage page = this.TCM_.GetTabAt(this.TCM_.TabInfoL_.Count - 1);
                        this.selectInTab(page, result.Selection, this.searchTerm.Length);
                    }
                        break;
                }
            }
            else
            {
                // With zero or several items selected, only form searches do anything: each
                // result's file opens in its own tab without a selection. Text and Project
                // searches do nothing.
                switch (this.searchDir)
                {
                    case SearchDirection.MultipleForms:
                    case SearchDirection.Forms:
                    {
                        var results = this.messagesListView.SelectedItems;

                        foreach (ListViewItem result in results)
                        {
                            var searchResult = (SearchResult) result.Tag;
                            this.TCM_.AddNewTab(false, searchResult.File, true, true, false);
                        }
                    }
                        break;
                }
            }
        }

        /// <summary>
        /// Resets the search mode to Text and clears the filters and checkboxes; the search text
        /// and location fields are left unchanged.
        /// </summary>
        private void OnResetButtonPressed(object sender, EventArgs e)
        {
            this.searchDir = SearchDirection.Text;

            this.search_file_type.Text = "";
            this.exclude_file_textField.Text = "";
            this.find_with_subfolders.Checked = false;
            this.replace_check_files.Checked = false;
            this.replace_check_forms.Checked = false;
            this.replace_check_projects.Checked = false;
        }

        private void OnOkButtonPressed(object sender, EventArgs e)
        {
            // When the location input is invalid, the method returns and the location form stays
            // open. Otherwise the parsed coordinates move the form, which is then hidden.
            if (InvalidLocationInput()) return;

            var x = Int32.Parse(location_x_textField.Text);
            var y = Int32.Parse(location_y_textField.Text);

            MoveInFilesAndProjectForm(x, y);
            this.inFilesAndProjectForm.Hide();
        }


        private void OnLocationCancelButtonPressed(object sender, EventArgs e)
        {
            this.inFilesAndProjectForm.Hide();
        }
        #endregion Button Control Events

        #region TextField Control Events
        //---------TextFieldControlHandlers------------------------------
        private void OnFindWhatKeyPressExitNode(object sender, KeyPressEventArgs e)
        {
            // Enter clicks find-next. Escape (27) copies, closes the form and marks the key as
            // handled.
            switch (e.KeyChar)
            {
                case '\r':
                {
                    this.findNextButton.PerformClick();
                }
                    break;
                case (char) 27:
                {
                    Copy();

                    this.Close();
                    e.Handled = true;
                }
                    break;
            }
        }

        /// <summary>
        /// The location fields use the same keys: Enter applies the location as OK does, and Escape
        /// only hides the location form.
        /// </summary>
        private void OnLocationTextFieldKeyPress(object sender, KeyPressEventArgs e)
        {
            switch (e.KeyChar)
            {
                case '\r':
                {
                    this.OnOkButtonPressed(sender, e);
                }
                    break;
                case (char) 27:
                {
                    this.inFilesAndProjectForm.Hide();
                    e.Handled = true;
                }
                    break;
            }
        }

        private void OnKeyDown(object sender, KeyEventArgs e)
        {
            if (e.KeyData == Keys.Enter)
            {
                // SuppressKeyPress stops the KeyPress event that would follow for this Enter, so
                // KeyPress handlers on the same control do not also see '\r'.
                e.SuppressKeyPress = true;
                this.findPreviousButton.PerformClick();
            }
        }
        #endregion TextField Control Events

        #endregion Non static methods
    }
}
