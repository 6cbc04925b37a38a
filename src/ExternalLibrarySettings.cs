/*
 * Builds the External Libraries settings page: a single-column list of library names with a text
 * box, an Add button and a Remove Selected button in a row beneath it. The list is filled once
 * from Parent_.Parent_.ProjectSettings_.Libraries_. Each add or remove then edits both the visible
 * list and that collection, so the two stay in step. HideEverything and ShowEverything toggle all
 * five controls together, and setup here has no exception handling.
 */
using System;
using System.Windows.Forms;
using System.Collections.Generic;

namespace TelnoNia
{

    /// <summary>Lets the user manage the list of libraries to link their program against.</summary>
    public class ExternalLibrarySettings : UserSettings<Settings>
    {
        ListView ListView_;
        TextBox TextBox_;
        Button AddButton_, RemoveButton_;

        SettingsBackgroundPanel SettingsBackgroundPanel_;

        /// <summary>
        /// Creates no controls, so HideEverything and ShowEverything need the fields that the other
        /// constructor sets.
        /// </summary>
        public ExternalLibrarySettings()
        {
        }

        public ExternalLibrarySettings(Settings parent)
            : base(parent)
        {
            TextBox_ = new TextBox();
            AddButton_ = new Button();
            RemoveButton_ = new Button();
            ListView_ = new ListView();

            SettingsBackgroundPanel_ = new SettingsBackgroundPanel("Settings :: Linker Options :: External Libraries", "External Libraries");
            SettingsBackgroundPanel_.Location = Parent_.OffsetForPages();
            SettingsBackgroundPanel_.Size = Parent_.PageSize();
            SettingsBackgroundPanel_.InitGraphics();
            Parent_.Controls.Add(SettingsBackgroundPanel_);

            // 
            // listView1
            // 
            ListView_.Location = SettingsBackgroundPanel_.GetUseableUpperLeftCorner();
            ListView_.GridLines = true;
            ListView_.View = System.Windows.Forms.View.Details;
            ListView_.Width = SettingsBackgroundPanel_.GetUseableSize().Width;
            // Leaves a 30-pixel strip under the list for the row of text box and buttons.
            ListView_.Height = SettingsBackgroundPanel_.GetUseableSize().Height - 30;
            ListView_.Columns.Add("Library name");
            // -2 lets WinForms stretch the only column across the list's width.
            ListView_.Columns[0].Width = -2;
            foreach (string item in Parent_.Parent_.ProjectSettings_.Libraries_)
            {
                // Each item's Text is the plain library name, which is the value removal later
                // looks up in Libraries_.
                ListView_.Items.Add(item);
            }

            // 
            // AddTextbox
            // 
            TextBox_.Location = new System.Drawing.Point(ListView_.Location.X, ListView_.Location.Y + ListView_.Height + 10);
            TextBox_.Name = "textBox1";
            TextBox_.Size = new System.Drawing.Size(210, 30);
            // 
            // AddButton
            // 
            AddButton_.Location = new System.Drawing.Point(TextBox_.Location.X + TextBox_.Width + 10, ListView_.Location.Y + ListView_.Height + 10);
            AddButton_.Name = "Add";
            AddButton_.Size = new System.Drawing.Size(96, 30);
            AddButton_.Text = "Add";
            AddButton_.UseVisualStyleBackColor = true;
            AddButton_.Click += new System.EventHandler(this.Add_Click);
            // 
            // removebutton
            // 
            RemoveButton_.Cursor = System.Windows.Forms.Cursors.Default;
            RemoveButton_.Location = new System.Drawing.Point(AddButton_.Location.X + AddButton_.Width + 10, ListView_.Location.Y + ListView_.Height + 10);
            RemoveButton_.Name = "removebutton";
            RemoveButton_.Size = new System.Drawing.Size(169, 30);
            RemoveButton_.TabIndex = 8;
            RemoveButton_.Text = "Remove Selected";
            RemoveButton_.UseVisualStyleBackColor = true;
            RemoveButton_.Click += new System.EventHandler(this.removebutton_Click);

            SettingsBackgroundPanel_.Controls.Add(ListView_);
            SettingsBackgroundPanel_.Controls.Add(TextBox_);
            SettingsBackgroundPanel_.Controls.Add(AddButton_);
            SettingsBackgroundPanel_.Controls.Add(RemoveButton_);
        }

        /// <summary>
        /// Hides all of this page's controls so another settings page can use the same area;
        /// ShowEverything reverses it.
        /// </summary>
        public override void HideEverything()
        {
            ListView_.Hide();
            TextBox_.Hide();
            AddButton_.Hide();
            RemoveButton_.Hide();
            SettingsBackgroundPanel_.Hide();
        }

        public override void ShowEverything()
        {
            ListView_.Show();
            TextBox_.Show();
            AddButton_.Show();
            RemoveButton_.Show();
            SettingsBackgroundPanel_.Show();
        }

        private void Add_Click(object sender, EventArgs e)
        {
            // Empty text is ignored. Any other text, including spaces alone or a name already
            // listed, is added to both the list and Libraries_, and the box keeps its text.
            if (TextBox_.Text != "")
            {
                ListView_.Items.Add(TextBox_.Text);
                Parent_.Parent_.ProjectSettings_.Libraries_.Add(TextBox_.Text);
            }

        }


        private void removebutton_Click(object sender, EventArgs e)
        {
            ListView.SelectedListViewItemCollection itemsSelected = ListView_.SelectedItems;

            // Each selected row is removed from the view and its text from Libraries_, so entries
            // are matched by value, not by position.
            foreach (ListViewItem item in itemsSelected)
            {
                ListView_.Items.Remove(item);
                Parent_.Parent_.ProjectSettings_.Libraries_.Remove(item.Text);
            }
        }
    }
}
