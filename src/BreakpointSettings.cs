/*
 * Builds the Breakpoints settings page: a two-column list of the project's breakpoints and a
 * Remove Selected button beneath it, all inside a titled background panel. The constructor reads
 * Parent_.Parent_.ProjectSettings_.Breakpoints_ once to fill the list. The click handler maps each
 * selected row back to a tab through TCM_ and a zero-based line, then passes both to SetBreakpoint
 * before dropping the row. HideEverything and ShowEverything switch this page's controls off and
 * on together.
 */
using System;
using System.Windows.Forms;
using System.Reflection;

namespace TelnoNia
{
    /// <summary> Breakpoint window
    /// </summary>
    public class BreakpointSettings : UserSettings<Settings>
    {
        ListView ListView_;
        Button RemoveButton_;

        SettingsBackgroundPanel SettingsBackgroundPanel_;

        /// <summary>
        /// Creates no controls, so HideEverything and ShowEverything need the fields that the other
        /// constructor sets.
        /// </summary>
        public BreakpointSettings()
        {
        }

        public BreakpointSettings(Settings parent)
            : base(parent)
        {
            // Any exception during setup is logged and then swallowed, which can leave the page
            // only partly built.
            try
            {
                ListView_ = new ListView();
                RemoveButton_ = new Button();

                SettingsBackgroundPanel_ = new SettingsBackgroundPanel("Settings :: Debugger Options :: Breakpoints", "Breakpoints");
                // The panel takes its position and size from the parent window. The list and the
                // button go inside the panel, not directly on the parent.
                SettingsBackgroundPanel_.Location = Parent_.OffsetForPages();
                SettingsBackgroundPanel_.Size = Parent_.PageSize();
                SettingsBackgroundPanel_.InitGraphics();
                Parent_.Controls.Add(SettingsBackgroundPanel_);

                // 
                // listView2
                // 
                ListView_.GridLines = true;
                ListView_.Location = SettingsBackgroundPanel_.GetUseableUpperLeftCorner();
                ListView_.Name = "listView2";
                ListView_.Width = SettingsBackgroundPanel_.GetUseableSize().Width;
                // The list fills the panel's usable area except for a 30-pixel strip at the
                // bottom, which is kept for the button row.
                ListView_.Height = SettingsBackgroundPanel_.GetUseableSize().Height - 30;
                ListView_.TabIndex = 10;
                ListView_.UseCompatibleStateImageBehavior = false;
                ListView_.View = System.Windows.Forms.View.Details;
                ListView_.Columns.Add("Source File");
                ListView_.Columns.Add("Line Number");
                ListView_.Columns[0].Width = 500;
                // -2 makes WinForms size this last column to fill the width left after the
                // 500-pixel file column.
                ListView_.Columns[1].Width = -2;

                // Each row keeps the file name in column 0 and the 1-based line as text in column 1.
                // The remove handler reads them back by those positions.
                foreach (BreakpointInfo currentBreakpoint in Parent_.Parent_.ProjectSettings_.Breakpoints_)
                {
                    ListViewItem item1 = new ListViewItem(currentBreakpoint.FileName_);
                    // Stored lines are zero-based and shown one-based, so a LineNumber_ of 0
                    // appears as "1".
                    item1.SubItems.Add((currentBreakpoint.LineNumber_ + 1).ToString());

                    ListView_.Items.Add(item1);
                }

                // 
                // Breakpoint_Delete_Button
                // 
                RemoveButton_.Location = new System.Drawing.Point(ListView_.Location.X, ListView_.Location.Y + ListView_.Height + 10);
                RemoveButton_.Name = "removeselected2";
                RemoveButton_.Size = new System.Drawing.Size(169, 30);
                RemoveButton_.TabIndex = 11;
                RemoveButton_.Text = "Remove Selected";
                RemoveButton_.UseVisualStyleBackColor = true;
                RemoveButton_.Click += new System.EventHandler(this.removeselected2_Click);
                SettingsBackgroundPanel_.Controls.Add(ListView_);
                SettingsBackgroundPanel_.Controls.Add(RemoveButton_);
            }
            catch (Exception err)
            {
                LogComponent.logCritical(err, MethodInfo.GetCurrentMethod().ToString());
                LogComponent.logStack(err, "");
            }
        }

        private void removeselected2_Click(object sender, EventArgs e)
        {
            try
            {
                ListView.SelectedIndexCollection itemsSelected = ListView_.SelectedIndices;

                // Walking from the last selected index down means each RemoveAt shifts only rows
                // already handled. For example, with rows 1 and 3 selected, row 3 goes first and
                // row 1 keeps its index.
                for (int i = itemsSelected.Count - 1; i >= 0; i--)
                {
                    int index = itemsSelected[i];
                    ListViewItem item = ListView_.Items[index];
                    TabInfo tabInfo = Parent_.Parent_.TCM_.GetTabInfoForFile(item.SubItems[0].Text);
                    // Undoes the +1 used for display. If a cell does not hold a number,
                    // Convert.ToInt32 throws, the catch logs it, and the remaining rows stay in
                    // the list.
                    int line_number = Convert.ToInt32(item.SubItems[1].Text) - 1;

                    Parent_.Parent_.SetBreakpoint(tabInfo, line_number);
                    ListView_.Items.RemoveAt(index);
                }
            }
            catch (Exception err)
            {
                LogComponent.logCritical(err, MethodInfo.GetCurrentMethod().ToString());
                LogComponent.logStack(err, "");
            }
        }

        public override void HideEverything()
        {
            ListView_.Hide();
            RemoveButton_.Hide();
            SettingsBackgroundPanel_.Hide();
        }

        public override void ShowEverything()
        {
            ListView_.Show();
            RemoveButton_.Show();
            SettingsBackgroundPanel_.Show();
        }
    }
}
