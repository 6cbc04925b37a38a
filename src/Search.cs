/*
 * Runs a Find / Replace / Go To tool window over the Scintilla editors of the parent form, sending
 * every editor command through Parent_.FormSendMessage. Single-document Find Next and Replace
 * share ScinFindNext, which keeps nextPos_ and lastPos_ between clicks so each search resumes
 * after the previous match. Project-wide Find Next runs a state machine held in SS_ and dispatched
 * by SearchDecisions: IDLE builds the file list, OP searches the open file, FILEDONE opens the
 * next file containing the text, and SEARCHDONE or NO_FILES report and return to IDLE. Closing
 * only hides the window, so this state survives between uses.
 */
using System;
using System.Runtime.InteropServices;
using System.Windows.Forms;
using System.Reflection;
using System.Collections.Generic;
using System.Drawing;
using System.IO;

namespace TelnoNia
{
	/// <summary>
	/// Summary description for Search.
	/// </summary>
    public class Search : Form
    {
        #region Declarations

        /// <summary>
        /// The owning main form; every editor, tab and project operation in this class goes through
        /// it, so it must be set before any handler runs.
        /// </summary>
        public Form1 Parent_;
        /// <summary>
        /// The page order added in AddControls fixes the indices the rest of the class branches on:
        /// 0 is Find, 1 is Replace, 2 is Go To.
        /// </summary>
        public TabControl tabFind_ = new TabControl();
        public TabPage tabPageFind_ = new TabPage();
        public TabPage tabPageReplace_ = new TabPage();
        public TabPage tabPageGoTo_ = new TabPage();

        private GroupBox grpFind1_ = new GroupBox();
        private Label lblFind1_ = new Label();
        private Label lblLook1_ = new Label();
        /// <summary>
        /// A TextBox rather than a ComboBox, so the Find tab keeps no history of searched text,
        /// unlike the Find box on the Replace tab.
        /// </summary>
        private TextBox cmbFind1_ = new TextBox();
        /// <summary>
        /// Item 0 searches the current document and item 1 the project. Because its SelectedIndex
        /// is never set, it stays at -1 until the user picks an item, and every check uses
        /// SelectedIndex &lt; 1, so -1 also means current document.
        /// </summary>
        private ComboBox cmbLook1_ = new ComboBox();
        private GroupBox grpOptions1_ = new GroupBox();
        private CheckBox chkMatchCase1_ = new CheckBox();
        private CheckBox chkMatchWord1_ = new CheckBox();
        private CheckBox chkSearch1_ = new CheckBox();
        private Button btnFindNext1_ = new Button();
        private Button btnFindAll_ = new Button();
        private Button btnCancel1_ = new Button();

        private GroupBox grpFind2_ = new GroupBox();
        private Label lblFind2_ = new Label();
        private Label lblReplace2_ = new Label();
        private Label lblLook2_ = new Label();
        /// <summary>
        /// Drop-down history of searched text; Find Next, Replace and Replace All insert the search
        /// text at the top.
        /// </summary>
        private ComboBox cmbFind2_ = new ComboBox();
        private ComboBox cmbReplace2_ = new ComboBox();
        /// <summary>
        /// Item 1 makes Replace All work over every project file; any other index limits Replace
        /// All and Find Next to the current document.
        /// </summary>
        private ComboBox cmbLook2_ = new ComboBox();
        private GroupBox grpOptions2_ = new GroupBox();
        private CheckBox chkMatchCase2_ = new CheckBox();
        private CheckBox chkMatchWord2_ = new CheckBox();
        private CheckBox chkSearch2_ = new CheckBox();
        private Button btnFindNext2_ = new Button();
        private Button btnReplace2_ = new Button();
        private Button btnReplaceAll2_ = new Button();
        private Button btnCancel2_ = new Button();

        private Button btnGotoOK_ = new Button();
        private Button btnGotoCancel_ = new Button();
        private TextBox txtLine_ = new TextBox();
        private Label lblLine_ = new Label();

        /// <summary>
        /// Form sizes applied by SetSelectedTabPageDisplay when the matching tab is shown, so each
        /// page gets room for its own controls.
        /// </summary>
        public Size szeGotoTab_ = new Size(360, 170);
        public Size szeFindTab_ = new Size(360, 360);
        public Size szeReplaceTab_ = new Size(360, 450);

        /// <summary>
        /// Progress of a project-wide Find Next, carried between clicks: current state, file being
        /// searched and files still to search.
        /// </summary>
        public SearchStatus SS_ = new SearchStatus();

        /// <summary>
        /// The last search text; SetSelectedTabPageDisplay writes it back into the Find box of
        /// whichever tab is shown, so both tabs start from the same text.
        /// </summary>
        public string Word2Search_ = "";
        /// <summary>
        /// Scintilla search flags built by CompileOptionsFind from one tab's checkboxes; it holds
        /// the options of whichever tab had a checkbox change last, and ScinFindNext sends it
        /// before each search.
        /// </summary>
        public UInt32 searchFlag_;
        /// <summary>
        /// Start of the last match found in the current editor, or -1 after a search that found
        /// nothing; ScinReplace replaces the text starting here.
        /// </summary>
        public Int64 lastPos_;
        /// <summary>
        /// Where the next ScinFindNext target begins; set to one past the last match when searching
        /// down and one before it when searching up.
        /// </summary>
        public Int64 nextPos_;
        public Int32 lastLine_;
        public Int32 nextLine_;
        /// <summary>
        /// Set when the user edits the Find text; ScinFindNext then restarts from the caret instead
        /// of nextPos_, and the Find Next click clears it again.
        /// </summary>
        public bool textChange1_;
        public bool textChange2_;

        /// <summary>
        /// File name of the selected editor tab, captured each time the window becomes visible.
        /// </summary>
        public string FileName0_;

        #endregion

        #region Methods

        #region Constructors/Loads

        /// <summary>
        /// Search Initialize
        /// </summary>
        /// <param name="parent"></param>
        public Search(Form1 parent)
        {
            // A fixed tool window that stays out of the taskbar.
            FormBorderStyle = FormBorderStyle.FixedToolWindow;
            ShowInTaskbar = false;
            Parent_ = parent;
            StartPosition = FormStartPosition.CenterScreen;
            // Search_Load only moves focus to the Find box once the form is loaded.
            Load += new EventHandler(Search_Load);
            // Controls are added before InitializeControls because the Go To layout reads
            // tabFind_.Size, which only takes the form's size once the docked tab control is
            // inside the form.
            AddControls();
            InitializeControls();
            EnableDoubleBuffering();
            // Handlers are attached after the controls get their initial values, so setting the
            // Search Down boxes to checked during layout does not run chkSearch1__CheckedChanged
            // or chkSearch2__CheckedChanged and shift lastPos_.
            SearchEvents();
            // Builds the initial flags from the Find tab; with both boxes unchecked this gives 0,
            // a plain case-insensitive search.
            CompileOptionsFind(true);
            // Starts the project search idle, so the first project Find Next builds a fresh file
            // list.
            InitializeSearchStatus();
        }

        /// <summary>
        /// Builds the control tree: each tab page holds a group of input boxes, a group of option
        /// checkboxes and its buttons.
        /// </summary>
        private void AddControls()
        {
            Controls.Add(tabFind_);
            tabFind_.Controls.Add(tabPageFind_);
            tabFind_.Controls.Add(tabPageReplace_);
            tabFind_.Controls.Add(tabPageGoTo_);

            tabPageFind_.Controls.Add(grpFind1_);
            grpFind1_.Controls.Add(lblFind1_);
            grpFind1_.Controls.Add(lblLook1_);
            grpFind1_.Controls.Add(cmbFind1_);
            grpFind1_.Controls.Add(cmbLook1_);
            tabPageFind_.Controls.Add(grpOptions1_);
            grpOptions1_.Controls.Add(chkMatchCase1_);
            grpOptions1_.Controls.Add(chkMatchWord1_);
            grpOptions1_.Controls.Add(chkSearch1_);
            tabPageFind_.Controls.Add(btnFindNext1_);
            tabPageFind_.Controls.Add(btnFindAll_);
            tabPageFind_.Controls.Add(btnCancel1_);

            tabPageReplace_.Controls.Add(grpFind2_);
            grpFind2_.Controls.Add(lblFind2_);
            grpFind2_.Controls.Add(lblReplace2_);
            grpFind2_.Controls.Add(lblLook2_);
            grpFind2_.Controls.Add(cmbFind2_);
            grpFind2_.Controls.Add(cmbReplace2_);
            grpFind2_.Controls.Add(cmbLook2_);
            tabPageReplace_.Controls.Add(grpOptions2_);
            grpOptions2_.Controls.Add(chkMatchCase2_);
            grpOptions2_.Controls.Add(chkMatchWord2_);
            grpOptions2_.Controls.Add(chkSearch2_);
            tabPageReplace_.Controls.Add(btnFindNext2_);
            tabPageReplace_.Controls.Add(btnReplace2_);
            tabPageReplace_.Controls.Add(btnReplaceAll2_);
            tabPageReplace_.Controls.Add(btnCancel2_);

            tabPageGoTo_.Controls.Add(lblLine_);
            tabPageGoTo_.Controls.Add(txtLine_);
            tabPageGoTo_.Controls.Add(btnGotoOK_);
            tabPageGoTo_.Controls.Add(btnGotoCancel_);
        }

        public void EnableDoubleBuffering()
        {
            // Set the value of the double-buffering style bits to true.
            this.SetStyle(ControlStyles.UserPaint |
               ControlStyles.AllPaintingInWmPaint |
               ControlStyles.DoubleBuffer,
               true);
            // Applies the style bits just set so painting is buffered from the first paint.
            this.UpdateStyles();
        }

        /// <summary>
        /// Wires every UI event to its handler; the checkbox handlers keep searchFlag_ in step with
        /// the boxes and the TextChanged handlers mark the search text as edited.
        /// </summary>
        private void SearchEvents()
        {
            FormClosing += new FormClosingEventHandler(Search_FormClosing);
            VisibleChanged += new EventHandler(Search_VisibleChanged);
            tabFind_.SelectedIndexChanged += new EventHandler(tabFind__SelectedIndexChanged);
            btnCancel1_.Click += new EventHandler(btnCancel1__Click);
            btnCancel2_.Click += new EventHandler(btnCancel2__Click);
            btnFindNext1_.Click += new EventHandler(btnFindNext1__Click);
            btnFindNext2_.Click += new EventHandler(btnFindNext2__Click);
            btnFindAll_.Click += new EventHandler(btnFindAll__Click);
            btnReplace2_.Click += new EventHandler(btnReplace2__Click);
            btnReplaceAll2_.Click += new EventHandler(btnReplaceAll2__Click);
            btnGotoCancel_.Click += new EventHandler(btnGotoCancel__Click);
            btnGotoOK_.Click += new EventHandler(btnGotoOK__Click);
            chkMatchCase1_.CheckedChanged += new EventHandler(chkMatchCase1__CheckedChanged);
            chkMatchCase2_.CheckedChanged += new EventHandler(chkMatchCase2__CheckedChanged);
            chkMatchWord1_.CheckedChanged += new EventHandler(chkMatchWord1__CheckedChanged);
            chkMatchWord2_.CheckedChanged += new EventHandler(chkMatchWord2__CheckedChanged);
            chkSearch1_.CheckedChanged += new EventHandler(chkSearch1__CheckedChanged);
            chkSearch2_.CheckedChanged += new EventHandler(chkSearch2__CheckedChanged);
            cmbFind1_.TextChanged += new EventHandler(cmbFind1__TextChanged);
            cmbFind2_.TextChanged += new EventHandler(cmbFind2__TextChanged);

        }

        /// <summary>
        /// Lays out the Find tab top to bottom, placing each control from the location and size of
        /// the one above it, so moving one control shifts those below it.
        /// </summary>
        private void InitializeFind()
        {
            // Every button on this tab gets width 120 and the default button height.
            Size tempSize = new Size(120, btnCancel1_.Size.Height);

            grpFind1_.Location = new Point(20, 20);
            grpFind1_.Size = new Size(300, 140);
            grpFind1_.Text = "Find and Replace";
            lblFind1_.Location = new Point(10, 20);
            lblFind1_.Text = "Find";
            lblFind1_.AutoSize = false;
            cmbFind1_.Size = new Size(grpFind1_.Size.Width - 20, cmbFind1_.Size.Height);
            cmbFind1_.Location = new Point(lblFind1_.Location.X, lblFind1_.Location.Y + lblFind1_.Size.Height);
            lblLook1_.Location = new Point(lblFind1_.Location.X, cmbFind1_.Location.Y + cmbFind1_.Size.Height + 10);
            lblLook1_.Text = "Look In";
            lblLook1_.AutoSize = false;
            cmbLook1_.Size = cmbFind1_.Size;
            cmbLook1_.Location = new Point(cmbFind1_.Location.X, lblLook1_.Location.Y + lblLook1_.Size.Height);
            // Only the text is set, not SelectedIndex, so the box reads as current document while
            // its index remains -1.
            cmbLook1_.Text = "Current Document";
            cmbLook1_.Items.Add("Current Document");
            cmbLook1_.Items.Add("Current Project");
            grpOptions1_.Location = new Point(20, grpFind1_.Location.Y + grpFind1_.Size.Height + 10);
            grpOptions1_.Size = new Size((grpFind1_.Size.Width / 2), 110);
            grpOptions1_.Text = "Find Options";
            chkMatchCase1_.Location = new Point(10, 20);
            chkMatchCase1_.Text = "Match Case";
            chkMatchWord1_.Location = new Point(10, chkMatchCase1_.Location.Y + chkMatchCase1_.Size.Height + 5);
            chkMatchWord1_.Text = "Match Word";
            chkSearch1_.Location = new Point(10, chkMatchWord1_.Location.Y + chkMatchWord1_.Size.Height + 5);
            chkSearch1_.Text = "Search Down";
            // Search Down starts checked, so a new search runs toward the end of the document.
            chkSearch1_.Checked = true;
            btnCancel1_.Size = tempSize;
            // X is 20 + 110 (the options group height) + 60 = 190, putting the buttons right of
            // the 150-wide options group; Y is 170 + 110 minus the button height, aligning its
            // bottom with the group's bottom.
            btnCancel1_.Location = new Point(grpOptions1_.Location.X + grpOptions1_.Size.Height + 60, grpOptions1_.Location.Y + grpOptions1_.Size.Height - btnCancel1_.Size.Height);
            btnCancel1_.Text = "Cancel";
            btnFindAll_.Size = tempSize;
            // Find All and then Find Next are stacked upward from Cancel with 15 pixel gaps.
            btnFindAll_.Location = new Point(btnCancel1_.Location.X, btnCancel1_.Location.Y - 15 - btnFindAll_.Size.Height);
            btnFindAll_.Text = "Find All";
            btnFindNext1_.Location = new Point(btnCancel1_.Location.X, btnFindAll_.Location.Y - 15 - btnFindNext1_.Size.Height);
            btnFindNext1_.Size = tempSize;
            btnFindNext1_.Text = "Find Next";

        }

        /// <summary>
        /// Lays out the Replace tab like the Find tab but with an extra Replace With row, taller
        /// groups and a column of four buttons.
        /// </summary>
        private void InitializeReplace()
        {
            // All four buttons on this tab share width 120 and the default button height.
            Size tempSize = new Size(120, btnCancel2_.Size.Height);

            grpFind2_.Location = new Point(20, 20);
            grpFind2_.Size = new Size(300, 200);
            grpFind2_.Text = "Find and Replace";
            lblFind2_.Location = new Point(10, 20);
            lblFind2_.Text = "Find";
            lblFind2_.AutoSize = false;
            cmbFind2_.Size = new Size(grpFind2_.Size.Width - 20, cmbFind2_.Size.Height);
            cmbFind2_.Location = new Point(lblFind2_.Location.X, lblFind2_.Location.Y + lblFind2_.Size.Height);
            lblReplace2_.Location = new Point(cmbFind2_.Location.X, cmbFind2_.Location.Y + cmbFind2_.Size.Height + 10);
            lblReplace2_.Text = "Replace With...";
            lblReplace2_.AutoSize = false;
            cmbReplace2_.Size = cmbFind2_.Size;
            cmbReplace2_.Location = new Point(cmbFind2_.Location.X, lblReplace2_.Location.Y + lblReplace2_.Size.Height);
            lblLook2_.Location = new Point(lblFind2_.Location.X, cmbReplace2_.Location.Y + cmbReplace2_.Size.Height + 10);
            lblLook2_.Text = "Look In";
            lblLook2_.AutoSize = false;
            cmbLook2_.Size = cmbFind2_.Size;
            cmbLook2_.Location = new Point(cmbFind2_.Location.X, lblLook2_.Location.Y + lblLook2_.Size.Height);
            cmbLook2_.Text = "Current Document";
            cmbLook2_.Items.Add("Current Document");
            cmbLook2_.Items.Add("Current Project");
            // Unlike the Find tab, this tab selects index 0, so Replace All starts on the current
            // document.
            cmbLook2_.SelectedIndex = 0;
            grpOptions2_.Location = new Point(20, grpFind2_.Location.Y + grpFind2_.Size.Height + 10);
            grpOptions2_.Size = new Size((grpFind2_.Size.Width / 2), 140);
            grpOptions2_.Text = "Find Options";
            chkMatchCase2_.Location = new Point(10, 20);
            chkMatchCase2_.Text = "Match Case";
            chkMatchWord2_.Location = new Point(10, chkMatchCase2_.Location.Y + chkMatchCase2_.Size.Height + 10);
            chkMatchWord2_.Text = "Match Word";
            chkSearch2_.Location = new Point(10, chkMatchWord2_.Location.Y + chkMatchWord2_.Size.Height + 10);
            chkSearch2_.Text = "Search Down";
            chkSearch2_.Checked = true;
            // X is 20 + 150 (half of the 300-wide find group) + 20 = 190, the same button column
            // as the Find tab; each following button sits 13 pixels below the previous one.
            btnFindNext2_.Location = new Point(grpOptions2_.Location.X + grpOptions2_.Size.Width + 20, grpOptions2_.Location.Y + 5);
            btnFindNext2_.Size = tempSize;
            btnFindNext2_.Text = "Find Next";
            btnReplace2_.Location = new Point(btnFindNext2_.Location.X, btnFindNext2_.Location.Y + btnFindNext2_.Size.Height + 13);
            btnReplace2_.Size = tempSize;
            btnReplace2_.Text = "Replace";
            btnReplaceAll2_.Location = new Point(btnReplace2_.Location.X, btnReplace2_.Location.Y + btnReplace2_.Size.Height + 13);
            btnReplaceAll2_.Size = tempSize;
            btnReplaceAll2_.Text = "Replace All";
            btnCancel2_.Location = new Point(btnReplaceAll2_.Location.X, btnReplaceAll2_.Location.Y + btnReplaceAll2_.Size.Height + 13);
            btnCancel2_.Size = tempSize;
            btnCancel2_.Text = "Cancel";

        }

        /// <summary>
        /// Positions the Go To controls from the current tabFind_ size and clears the line box,
        /// which is why SetSelectedTabPageDisplay calls it again after resizing the form to the Go
        /// To size.
        /// </summary>
        public void InitializeGoto()
        {
            lblLine_.AutoSize = false;
            lblLine_.Text = "Enter Line Number";
            lblLine_.Location = new Point(20, 20);
            txtLine_.Text = "";
            txtLine_.Location = new Point(20, lblLine_.Location.Y + lblLine_.Size.Height);
            txtLine_.Size = new Size((tabFind_.Size.Width - 40), txtLine_.Size.Height);
            btnGotoCancel_.Text = "Cancel";
            btnGotoCancel_.Size = new Size(70, btnGotoCancel_.Size.Height);
            // Cancel sits 20 pixels from the right edge of the tab control and 32 pixels above its
            // bottom, leaving room for the tab headers.
            btnGotoCancel_.Location = new Point(tabFind_.Size.Width - 20 - btnGotoCancel_.Size.Width, tabFind_.Size.Height - btnGotoCancel_.Size.Height - 32);
            btnGotoOK_.Text = "OK";
            btnGotoOK_.Size = btnGotoCancel_.Size;
            // OK sits to the left of Cancel with a 10 pixel gap and the same size.
            btnGotoOK_.Location = new Point(btnGotoCancel_.Location.X - 10 - btnGotoOK_.Width, btnGotoCancel_.Location.Y);
        }

        /// <summary>
        /// Puts the project search back to its starting point; SearchIDLE creates the
        /// remaining-file list, so null here means no search is in progress.
        /// </summary>
        private void InitializeSearchStatus()
        {
            SS_.SearchState_ = SearchStatus.SearchState.IDLE;
            SS_.CurrentFile_ = "";
            SS_.lstRemainingFiles_ = null;
        }

        /// <summary>
        /// The starting size equals szeFindTab_ because the Find tab is selected first; the tab
        /// control is docked so it follows later size changes.
        /// </summary>
        private void InitializeControls()
        {
            Size = new Size(360, 360);
            tabFind_.Dock = DockStyle.Fill;
            tabFind_.SelectedIndex = 0;
            tabPageFind_.Text = "Find";
            tabPageReplace_.Text = "Replace";
            tabPageGoTo_.Text = "Go To...";
            InitializeFind();
            InitializeReplace();
            InitializeGoto();
        }

        /// <summary>
        /// Search_Load
        /// </summary>
        /// <param name="sender"></param>
        /// <param name="e"></param>
        public void Search_Load(object sender, EventArgs e)
        {
            // Gives keyboard focus to the Find box when the window first loads.
            ActiveControl = cmbFind1_;
        }

        private void Search_FormClosing(object sender, FormClosingEventArgs e)
        {
            // Only a close caused by the owner form closing goes ahead; any other close request is
            // cancelled and the window is hidden, keeping Word2Search_, SS_ and the positions for
            // the next time it is shown.
            if (e.CloseReason == CloseReason.FormOwnerClosing)
                return;

            e.Cancel = true;
            Hide();
        }

        /// <summary>
        /// On each showing, records the file of the selected editor tab and refreshes the active
        /// tab page; errors are logged and not rethrown.
        /// </summary>
        private void Search_VisibleChanged(object sender, EventArgs e)
        {
            try
            {
                if (Visible)
                {
                    FileName0_ = Parent_.TCM_.GetFileNameAt(Parent_.TCM_.GetSelectedTabIndex());
                    SetSelectedTabPageDisplay();
                }
            }
            catch (Exception exception)
            {
                LogComponent.logCritical(exception, MethodInfo.GetCurrentMethod().ToString());
                LogComponent.logStack(exception, "");
            }
        }

        private void tabFind__SelectedIndexChanged(object sender, EventArgs e)
        {
            SetSelectedTabPageDisplay();
        }

        private void btnCancel1__Click(object sender, EventArgs e)
        {
            Close();
        }

        private void btnCancel2__Click(object sender, EventArgs e)
        {
            Close();
        }

        private void btnFindNext1__Click(object sender, EventArgs e)
        {
            try
            {
                // Records the box text as the current search text before searching.
                if (!IsTextEqualToWord2Search(cmbFind1_.Text))
                {
                    SetWord2Search(cmbFind1_.Text);
                }
                // Look In below 1, including the unselected -1, means one Find Next in the current
                // editor; otherwise the project state machine takes one or more steps.
                if (cmbLook1_.SelectedIndex < 1)
                {
                    ScinFindNext(false);
                }
                else
                {
                    SearchDecisions();
                }

                // Clearing the flag makes the next click continue from nextPos_ rather than
                // restart at the caret.
                textChange1_ = false; 
            }
            catch (Exception exception)
            {
                LogComponent.logCritical(exception, MethodInfo.GetCurrentMethod().ToString());
                LogComponent.logStack(exception, "");
            }
        }

        private void btnFindNext2__Click(object sender, EventArgs e)
        {
            try
            {
                if (!IsTextEqualToWord2Search(cmbFind2_.Text))
                {
                    SetWord2Search(cmbFind2_.Text);
                }
                // Adds the text to the top of the history only when it is not already listed.
                if (cmbFind2_.Items.IndexOf(Word2Search_) == -1)
                {
                    cmbFind2_.Items.Insert(0, Word2Search_);
                }
                if (cmbLook2_.SelectedIndex < 1)
                {
                    ScinFindNext(false);
                }
                else
                {
                    SearchDecisions();
                }
                
                textChange2_ = false; 
            }
            catch (Exception exception)
            {
                LogComponent.logCritical(exception, MethodInfo.GetCurrentMethod().ToString());
                LogComponent.logStack(exception, "");
            }
        }

        /// <summary>
        /// Lists every match at once: results from Parent_.FindAllInstances fill the grid in the
        /// user message area, whose page 2 is selected and expanded so the list is visible.
        /// </summary>
        private void btnFindAll__Click(object sender, EventArgs e)
        {
            try
            {
                if (!IsTextEqualToWord2Search(cmbFind1_.Text))
                {
                    SetWord2Search(cmbFind1_.Text);
                }
                // An empty search text stops here, after Word2Search_ has been cleared to match
                // the box.
                if (cmbFind1_.Text == "")
                {
                    return;
                }

                // ParseSpecials turns typed \t, \r and \n into the real characters before
                // searching.
                List<SelectionPair> temp = Parent_.FindAllInstances(ParseSpecials(cmbFind1_.Text), false);
                Parent_.TabUserMessages_.FillDataGrid(temp);
                Parent_.TabUserMessages_.SelectedIndex = 2;
                Parent_.ExpandUserTab(true);
            }
            catch (Exception exception)
            {
                LogComponent.logCritical(exception, MethodInfo.GetCurrentMethod().ToString());
                LogComponent.logStack(exception, "");
            }
        }

        /// <summary>
        /// Replaces one match in the current editor: ScinReplace replaces the selection if it
        /// already equals the Find text, otherwise it first finds the next match.
        /// </summary>
        private void btnReplace2__Click(object sender, EventArgs e)
        {
            if (!IsTextEqualToWord2Search(cmbFind2_.Text))
            {
                SetWord2Search(cmbFind2_.Text);
            }
            if (cmbFind2_.Items.IndexOf(Word2Search_) == -1)
            {
                cmbFind2_.Items.Insert(0, Word2Search_);
            }
            ScinReplace(false);
        }

        /// <summary>
        /// The scope of the replacement is read from cmbLook2_ inside ReplaceAll.
        /// </summary>
        private void btnReplaceAll2__Click(object sender, EventArgs e)
        {
            if (!IsTextEqualToWord2Search(cmbFind2_.Text))
            {
                SetWord2Search(cmbFind2_.Text);
            }
            cmbFind2_.Items.Insert(0, Word2Search_);
            ReplaceAll();
        }

        private void btnGotoCancel__Click(object sender, EventArgs e)
        {
            Close();
        }

        /// <summary>
        /// Both the OK button and Enter on the Go To tab lead to GotoLine.
        /// </summary>
        private void btnGotoOK__Click(object sender, EventArgs e)
        {
            GotoLine();
        }

        /// <summary>
        /// Each option checkbox rebuilds searchFlag_ from the checkboxes of its own tab: true
        /// selects the Find tab boxes, false the Replace tab boxes.
        /// </summary>
        private void chkMatchCase1__CheckedChanged(object sender, EventArgs e)
        {
            CompileOptionsFind(true);
        }

        private void chkMatchCase2__CheckedChanged(object sender, EventArgs e)
        {
            CompileOptionsFind(false);
        }

        private void chkMatchWord1__CheckedChanged(object sender, EventArgs e)
        {
            CompileOptionsFind(true);
        }

        private void chkMatchWord2__CheckedChanged(object sender, EventArgs e)
        {
            CompileOptionsFind(false);
        }

        /// <summary>
        /// Besides rebuilding the flags, moves lastPos_ one step toward the new direction: up by
        /// one when Search Down is checked, down by one when it is cleared.
        /// </summary>
        private void chkSearch1__CheckedChanged(object sender, EventArgs e)
        {
            CompileOptionsFind(true);
            if (chkSearch1_.Checked)
            {
                lastPos_++;
            }
            else
            {
                lastPos_--;
            }
        }

        private void chkSearch2__CheckedChanged(object sender, EventArgs e)
        {
            CompileOptionsFind(false);
            if (chkSearch2_.Checked)
            {
                lastPos_++;
            }
            else
            {
                lastPos_--;
            }
        }

        /// <summary>
        /// Marks the Find text as edited so ScinFindNext restarts from the caret.
        /// </summary>
        private void cmbFind1__TextChanged(object sender, EventArgs e)
        {
            textChange1_ = true;
        }

        private void cmbFind2__TextChanged(object sender, EventArgs e)
        {
            textChange2_ = true;
        }

        #endregion

        #region MethodsFile

        /// <summary>
        /// Adjusts the window for the selected tab: resizes to that tab's size, focuses its input
        /// box and loads Word2Search_ into it; errors are logged.
        /// </summary>
        public void SetSelectedTabPageDisplay()
        {
            try
            {
                if (tabFind_.SelectedIndex == 0)
                {
                    Size = szeFindTab_;
                    ActiveControl = cmbFind1_;

                    // Clearing and then setting the text raises TextChanged when the text is not
                    // empty, which sets textChange1_, so the next Find Next starts again from the
                    // caret.
                    cmbFind1_.Clear();
                    cmbFind1_.Text = Word2Search_;
                }
                else if (tabFind_.SelectedIndex == 1)
                {
                    Size = szeReplaceTab_;
                    ActiveControl = cmbFind2_;

                    // Adds the current search text to the history when it is missing, then selects
                    // its entry so the box shows it.
                    if (cmbFind2_.Items.IndexOf(Word2Search_) == -1)
                    {
                        cmbFind2_.Items.Insert(0, Word2Search_);
                        cmbFind2_.SelectedIndex = 0;
                    }
                    else
                    {
                        cmbFind2_.SelectedIndex = cmbFind2_.Items.IndexOf(Word2Search_);
                    }
                }
                else
                {
                    // Any index other than 0 and 1 is the Go To tab; the form is resized first so
                    // InitializeGoto lays out against the new tab control size.
                    Size = szeGotoTab_;
                    ActiveControl = txtLine_;
                    InitializeGoto();
                }
            }
            catch (Exception exception)
            {
                LogComponent.logCritical(exception, MethodInfo.GetCurrentMethod().ToString());
                LogComponent.logStack(exception, "");
            }
        }

        public void SetWord2Search(string word)
        {
            Word2Search_ = word;
        }

        /// <summary>
        /// Moves the caret of the selected editor to the line typed in the box and closes, which
        /// hides, the window.
        /// </summary>
        private void GotoLine()
        {
            try
            {
                string temp = txtLine_.Text;

                try
                {
                    // Convert.ToInt32 throws on empty, non-numeric or out-of-range text, and the
                    // inner catch then asks again and selects the box text for retyping.
                    int num = Convert.ToInt32(temp);
                    Parent_.FormSendMessage(Parent_.TCM_.GetSelectedScinHandle(), Scintilla.SCI_ENSUREVISIBLEENFORCEPOLICY, (IntPtr)(num - 1), IntPtr.Zero);
                    Parent_.FormSendMessage(Parent_.TCM_.GetSelectedScinHandle(), Scintilla.SCI_GOTOLINE, (IntPtr)(num - 1), IntPtr.Zero);
                    Close();
                }
                catch
                {
                    MessageBox.Show("Please Enter a Valid Line Number");
                    txtLine_.Focus();
                    txtLine_.SelectAll();
                }
            }
            catch (Exception exception)
            {
                LogComponent.logCritical(exception, MethodInfo.GetCurrentMethod().ToString());
                LogComponent.logStack(exception, "");
            }
        }

        /// <summary>
        /// Builds searchFlag_ from Match Case and Match Word; the two flags are separate bits, so
        /// adding them gives the same value as combining them, and with both checked both bits are
        /// set.
        /// </summary>
        private void CompileOptionsFind(bool IsFind)
        {
            try
            {
                uint temp = 0;
                if(IsFind)
                {
                    if (chkMatchCase1_.Checked)
                    {
                        temp += Scintilla.SCFIND_MATCHCASE;
                    }
                    if (chkMatchWord1_.Checked)
                    {
                        temp += Scintilla.SCFIND_WHOLEWORD;
                    }
                }
                else
                {
                    if (chkMatchCase2_.Checked)
                    {
                        temp += Scintilla.SCFIND_MATCHCASE;
                    }
                    if (chkMatchWord2_.Checked)
                    {
                        temp += Scintilla.SCFIND_WHOLEWORD;
                    }
                }
                searchFlag_ = temp;
            }
            catch (Exception exception)
            {
                LogComponent.logCritical(exception, MethodInfo.GetCurrentMethod().ToString());
                LogComponent.logStack(exception, "");
            }
        }

        /// <summary>
        /// Runs the handler for the current SS_ state. Handlers change the state and call back
        /// here, so one click can pass through several states: for example IDLE picks a file and
        /// sets OP, OP searches it, and a miss there moves on through FILEDONE to the next file,
        /// all before the click returns.
        /// </summary>
        public void SearchDecisions()
        {
            try
            {
                switch (SS_.SearchState_)
                {
                    case SearchStatus.SearchState.IDLE:
                        {
                            SearchIDLE();
                            break;
                        }
                    case SearchStatus.SearchState.OP:
                        {
                            SearchOP();
                            return;
                        }
                    case SearchStatus.SearchState.FILEDONE:
                        {
                            SearchFILEDONE();
                            break;
                        }
                    case SearchStatus.SearchState.SEARCHDONE:
                        {
                            SearchSEARCHDONE();
                            break;
                        }
                    case SearchStatus.SearchState.NO_FILES:
                        {
                            SearchNO_FILES();
                            break;
                        }
                    default:
                        {
                            break;
                        }
                }
            }
            catch (Exception exception)
            {
                LogComponent.logCritical(exception, MethodInfo.GetCurrentMethod().ToString());
                LogComponent.logStack(exception, "");
            }
        }

        /// <summary>
        /// Starts a project search: does nothing when no project is open, reports NO_FILES for an
        /// empty project, and otherwise copies the project file list into SS_.lstRemainingFiles_
        /// and picks the first file to search.
        /// </summary>
        public void SearchIDLE()
        {
            try
            {
                if (!Parent_.ProjWin_.IsProjOpen_)
                {
                    return;
                }
                else
                {
                    if (Parent_.ProjectSettings_.Files_.Count > 0)
                    {
                        SS_.lstRemainingFiles_ = new List<string>();
                        SS_.lstRemainingFiles_.AddRange(Parent_.ProjectSettings_.Files_);
                        // With more than one editor tab open, the search begins in the selected
                        // tab's file if Parent_.ProjWin_.searchSourceList finds it; that file is
                        // removed from the remaining list so it is not visited twice.
                        if (Parent_.TCM_.TabInfoL_.Count > 1)
                        {
                            Int32 tempIndex = Parent_.TCM_.GetSelectedTabIndex();
                            string tempName = Parent_.TCM_.GetFileNameAt(tempIndex);
                            if (tempName != null && tempName != "")
                            {
                                if (Parent_.ProjWin_.searchSourceList(tempName, true) != -1)
                                {
                                    SS_.CurrentFile_ = tempName;
                                    SS_.SearchState_ = SearchStatus.SearchState.OP;
                                    SS_.lstRemainingFiles_.Remove(tempName);
                                    // Dispatches again with state OP, so the same click searches
                                    // the selected file.
                                    SearchDecisions();
                                }
                                else
                                {
                                    // Otherwise SearchProjForMatch opens or selects the first
                                    // remaining file containing the text and sets OP before the
                                    // dispatch.
                                    if (SearchProjForMatch())
                                    {
                                        SearchDecisions();
                                    }
                                    else
                                    {
                                        // No project file contains the text; SEARCHDONE is only
                                        // stored here, so its message appears on the next Find
                                        // Next.
                                        SS_.SearchState_ = SearchStatus.SearchState.SEARCHDONE;
                                    }
                                }
                            }
                            else
                            {
                                if (SearchProjForMatch())
                                {
                                    SearchDecisions();
                                }
                                else
                                {
                                    SS_.SearchState_ = SearchStatus.SearchState.SEARCHDONE;
                                }
                            }
                        }
                        else
                        {
                            if (SearchProjForMatch())
                            {
                                SearchDecisions();
                            }
                            else
                            {
                                SS_.SearchState_ = SearchStatus.SearchState.SEARCHDONE;
                            }
                        }
                    }
                    else
                    {
                        // An empty project is reported at once through the NO_FILES handler, which
                        // also resets to IDLE.
                        SS_.SearchState_ = SearchStatus.SearchState.NO_FILES;
                        SearchDecisions();
                    }
                }
            }
            catch (Exception exception)
            {
                LogComponent.logCritical(exception, MethodInfo.GetCurrentMethod().ToString());
                LogComponent.logStack(exception, "");
            }
        }

        /// <summary>
        /// Searches the open file once; ScinFindNext shows no message in project scope, and a miss
        /// moves to FILEDONE and dispatches at once so the same click goes on to the next file.
        /// </summary>
        public void SearchOP()
        {
            if (!ScinFindNext(false))
            {
                SS_.SearchState_ = SearchStatus.SearchState.FILEDONE;
                SearchDecisions();
            }
        }

        public void SearchFILECHANGE()
        {
            
        }

        public void SearchPROJCHANGE()
        {
            
        }

        /// <summary>
        /// After a file has no more matches: ends the search if no files remain, otherwise moves to
        /// the next remaining file that contains the text, ending the search when none does.
        /// </summary>
        public void SearchFILEDONE()
        { 
            try
            {
                if (SS_.lstRemainingFiles_.Count == 0)
                {
                    SS_.SearchState_ = SearchStatus.SearchState.SEARCHDONE;
                    SearchDecisions();
                }
                else
                {
                    if (SearchProjForMatch())
                    {
                        SearchDecisions();
                    }
                    else
                    {
                        SS_.SearchState_ = SearchStatus.SearchState.SEARCHDONE;
                        SearchDecisions();
                    }
                }
            }
            catch (Exception exception)
            {
                LogComponent.logCritical(exception, MethodInfo.GetCurrentMethod().ToString());
                LogComponent.logStack(exception, "");
            }
        }

        /// <summary>
        /// Resets to IDLE after the message, so the next click starts over.
        /// </summary>
        public void SearchNO_FILES()
        {
            MessageBox.Show("There are no files in your current project");
            SS_.SearchState_ = SearchStatus.SearchState.IDLE;
        }

        /// <summary>
        /// Resets to IDLE after the message, so the next Find Next restarts from a fresh copy of
        /// the project file list.
        /// </summary>
        public void SearchSEARCHDONE()
        {
            MessageBox.Show("There are no more matches in the current project");
            SS_.SearchState_ = SearchStatus.SearchState.IDLE;
        }

        /// <summary>
        /// Returns the index of the first plain occurrence of the text in the file's contents, or
        /// -1 for no match, empty contents or an error; string.IndexOf is case-sensitive here,
        /// whatever the Match Case and Match Word boxes say.
        /// </summary>
        private int IsStringInFile(string fileName, string StrToFind)
        {
            try
            {
                string temp = Parent_.GetFileContents(fileName);
                if(temp != "")
                {
                    return (temp).IndexOf(StrToFind);
                }
                else
                {
                    return -1;
                }
            }
            catch (Exception exception)
            {
                LogComponent.logCritical(exception, MethodInfo.GetCurrentMethod().ToString());
                LogComponent.logStack(exception, "");
            }
            return -1;
        }

        /// <summary>
        /// Moves the project search to the next remaining file that contains the text, bringing it
        /// into an editor tab and setting state OP.
        /// </summary>
        public bool SearchProjForMatch()
        {
            string fileName0 = "";
            try 
	        {
                // When no remaining file contains the text, the list is emptied so FILEDONE ends
                // the search, and false is returned.
                if (!IsValidFile(SS_.lstRemainingFiles_, ref fileName0))
                {
                    SS_.lstRemainingFiles_.Clear();
                    return false;
                }

                // A file already open in a tab is selected; otherwise a new tab is opened for it.
                int index = Parent_.TCM_.FileListSearch(fileName0);
                if (index == -1)
                {
                    Parent_.TCM_.AddNewTab(true, fileName0, false, true, false);
                }
                else
                {
                    Parent_.TCM_.SetSelectedTabIndex(index);
                }
                
                SS_.SearchState_ = SearchStatus.SearchState.OP;
                SS_.CurrentFile_ = fileName0;
                // The chosen file leaves the remaining list so later FILEDONE steps do not return
                // to it.
                SS_.lstRemainingFiles_.Remove(fileName0);
	        }
	        catch (Exception exception)
	        {
                LogComponent.logCritical(exception, MethodInfo.GetCurrentMethod().ToString());
                LogComponent.logStack(exception, "");
	        }
            return true;
        }

        /// <summary>
        /// Finds the first file in lstRemaining whose contents contain the Find text. It reads the
        /// box of the tab that started the search, as ScinFindNext does. On success it
        /// sets filename and returns true. On an empty list it returns false and leaves filename
        /// unchanged.
        /// </summary>
        public bool IsValidFile(List<string> lstRemaining, ref string filename)
        {
            try
            {
                int index = -1;
                foreach (string item in lstRemaining)
                {
                    // ParseSpecials is applied so typed \t, \r and \n match real characters in the
                    // file.
                    index = IsStringInFile(item, ParseSpecials(tabFind_.SelectedIndex == 0 ? cmbFind1_.Text : cmbFind2_.Text));
                    if (index != -1)
                    {
                        filename = item;
                        return true;
                    }
                }  
            }
            catch (Exception exception)
            {
                LogComponent.logCritical(exception, MethodInfo.GetCurrentMethod().ToString());
                LogComponent.logStack(exception, "");
            }
            return false;
        }

        /// <summary>
        /// Replaces every occurrence, either in the current document or, when Look In is the
        /// project, in each project file. Files open in a tab are changed in their editor, while
        /// files not open are rewritten on disk; errors for one file are swallowed so the rest
        /// still run.
        /// </summary>
        public void ReplaceAll()
        {
            try
            {
                List<string> lstFiles2Save = new List<string>();
                // Index 1 is Current Project; any other index, including -1, limits the work to
                // the selected tab.
                if (cmbLook2_.SelectedIndex == 1)
                {
                    foreach (string item in Parent_.ProjectSettings_.Files_)
                    {
                        try
                        {
                            string tempFile = Parent_.GetFileContents(item);
                            int tempIndex = Parent_.TCM_.FileListSearch(item);
                            if (tempIndex == -1)
                            {
                                // Files not containing the text are left untouched on disk.
                                int index = tempFile.IndexOf(ParseSpecials(cmbFind2_.Text));
                                if (index > -1)
                                {
                                    // string.Replace changes every non-overlapping occurrence left
                                    // to right, for example "aa" becomes "b" in "aaa" giving "ba".
                                    string replacement = tempFile.Replace(ParseSpecials(cmbFind2_.Text), ParseSpecials(cmbReplace2_.Text));
                                    char[] charArray = replacement.ToCharArray();
                                    // FileMode.Create truncates the existing file, and each
                                    // character is then written as one byte, its low eight bits.
                                    FileStream tempFS = new FileStream(item, FileMode.Create, FileAccess.Write);
                                    foreach (char cItem in charArray)
                                    {
                                        tempFS.WriteByte((byte)cItem);
                                    }
                                    lstFiles2Save.Add(item);
                                    tempFS.Close();
                                }
                            }
                            else
                            {
                                // An open file is changed in its editor, so the text there,
                                // including unsaved edits, is what gets replaced.
                                ReplaceAllDocument(tempIndex);
                            }
                        }
                        catch
                        {
                         
                        }
                    }
                }
                else
                {
                    try
                    {
                        ReplaceAllDocument(Parent_.TCM_.GetSelectedTabIndex());
                    }
                    catch
                    {
                    }
                
                }
                int cnt = 0;
                // Every file in lstFiles2Save that is shown in a tab is reloaded through
                // PopulateTab; cnt receives that tab's index.
                foreach (string item in lstFiles2Save)
                {
                    if (Parent_.TCM_.GetFileNameAt(Parent_.TCM_.GetSelectedTabIndex()) == item)
                    {
                        Parent_.FormSendMessage(Parent_.TCM_.GetSelectedScinHandle(), Scintilla.SCI_SELECTALL, IntPtr.Zero, IntPtr.Zero);
                        Parent_.TCM_.PopulateTab(Parent_.TCM_.GetTabInfoAt(Parent_.TCM_.GetSelectedTabIndex()));
                    }
                    else if ((cnt = Parent_.TCM_.FileListSearch(item)) != -1)
                    {
                        TabInfo tempTabInfo = Parent_.TCM_.GetTabInfoAt(cnt);
                        Parent_.TCM_.PopulateTab(tempTabInfo);
                    }
                }

            }
            catch (Exception exception)
            {
                LogComponent.logCritical(exception, MethodInfo.GetCurrentMethod().ToString());
                LogComponent.logStack(exception, "");
            }
        }

        /// <summary>
        /// Replaces every occurrence in the editor of tab index by repeatedly searching a target
        /// range from the last replacement to the end of the document. It does not set search
        /// flags, so the flags last sent to that editor apply.
        /// </summary>
        public unsafe void ReplaceAllDocument(int index)
        {
            string tempFind = ParseSpecials(cmbFind2_.Text);
            string tempReplace = ParseSpecials(cmbReplace2_.Text);
            int position = 0;
            // The caret is saved here and restored by SETEMPTYSELECTION, because select-all is
            // used only to read the document length as the selection end.
            int lParam = 
                Parent_.FormSendMessage(Parent_.TCM_.GetScinHandleAt(index), Scintilla.SCI_GETCURRENTPOS, IntPtr.Zero, IntPtr.Zero);
            int wParam = 0;
            Parent_.FormSendMessage(Parent_.TCM_.GetScinHandleAt(index), Scintilla.SCI_SELECTALL, IntPtr.Zero, IntPtr.Zero);
            int length = Parent_.FormSendMessage(Parent_.TCM_.GetScinHandleAt(index), Scintilla.SCI_GETSELECTIONEND, IntPtr.Zero, IntPtr.Zero);
            Parent_.FormSendMessage(Parent_.TCM_.GetScinHandleAt(index), Scintilla.SCI_SETEMPTYSELECTION, (IntPtr)lParam, IntPtr.Zero);
            // The first target covers the whole document, from 0 to that length.
            Parent_.FormSendMessage(Parent_.TCM_.GetScinHandleAt(index), Scintilla.SCI_SETTARGETSTART, (IntPtr)wParam, IntPtr.Zero);
            Parent_.FormSendMessage(Parent_.TCM_.GetScinHandleAt(index), Scintilla.SCI_SETTARGETEND, (IntPtr)length, IntPtr.Zero);

            // The find and replace strings are turned into byte arrays that are pinned with fixed
            // while their addresses are passed to Scintilla.
            TenaciousStrings.TenaciousCStrings tsTemp = new TenaciousStrings.TenaciousCStrings();
            byte[] charFind = tsTemp.CreateStringByteArray(tempFind);
            byte[] charReplace = tsTemp.CreateStringByteArray(tempReplace);

            while (position != -1)
            {
                fixed (byte* cItem = charFind)
                {
                    // SEARCHINTARGET returns the start of the next match inside the target, or -1
                    // when there is none, which ends the loop and the method.
                    position = Parent_.FormSendMessage(
                        Parent_.TCM_.GetScinHandleAt(index), 
                        Scintilla.SCI_SEARCHINTARGET, 
                        (IntPtr)tempFind.Length,
                        (IntPtr)cItem);
                }

                if (position == -1)
                {
                    return;
                }

                // The target is narrowed to exactly the match so REPLACETARGET replaces only it.
                Parent_.FormSendMessage(Parent_.TCM_.GetScinHandleAt(index), Scintilla.SCI_SETTARGETSTART, (IntPtr)position, IntPtr.Zero);
                Parent_.FormSendMessage(Parent_.TCM_.GetScinHandleAt(index), Scintilla.SCI_SETTARGETEND, (IntPtr)(position + tempFind.Length), IntPtr.Zero);
                fixed (byte* cReplace = charReplace)
                {
                    Parent_.FormSendMessage(
                        Parent_.TCM_.GetScinHandleAt(index), 
                        Scintilla.SCI_REPLACETARGET, 
                        (IntPtr)tempReplace.Length,
                        (IntPtr)cReplace);
                }

                // The next search starts after the replaced text. Example: replacing "a" with
                // "aa" at 10 continues from 12, so a replacement that contains the pattern is not
                // found again.
                position += tempReplace.Length;
                // The document length has changed, so the end is read again: replacing "ab" with
                // "xyz" at 10 in a 100-character document gives a new target of 13 to 101.
                Parent_.FormSendMessage(Parent_.TCM_.GetScinHandleAt(index), Scintilla.SCI_SETTARGETSTART, (IntPtr)position, IntPtr.Zero);
                Parent_.FormSendMessage(Parent_.TCM_.GetScinHandleAt(index), Scintilla.SCI_SELECTALL, IntPtr.Zero, IntPtr.Zero);
                length = Parent_.FormSendMessage(Parent_.TCM_.GetScinHandleAt(index), Scintilla.SCI_GETSELECTIONEND, IntPtr.Zero, IntPtr.Zero);
                Parent_.FormSendMessage(Parent_.TCM_.GetScinHandleAt(index), Scintilla.SCI_SETEMPTYSELECTION, (IntPtr)position, IntPtr.Zero);
                Parent_.FormSendMessage(Parent_.TCM_.GetScinHandleAt(index), Scintilla.SCI_SETTARGETEND, (IntPtr)length, IntPtr.Zero);
            }
        }

        #endregion

        /// <summary>
        /// Finds the next match in the selected editor using the options of the Find tab when it is
        /// selected and the Replace tab otherwise. It selects and scrolls to the match and returns
        /// true; it returns false for empty text, no match or an error.
        /// </summary>
        private bool ScinFindNext(bool IsReplaceAll)
        {
            try
            {
                Sci_CharacterRange findrange = new Sci_CharacterRange();
                string toFind;
                bool bSearch_Down = false;
                bool bText_Change = false;
                bool bLook_In = false;

                if (tabFind_.SelectedIndex == 0)
                {
                    toFind = ParseSpecials(cmbFind1_.Text);
                    bSearch_Down = chkSearch1_.Checked;
                    bText_Change = textChange1_;
                    // bLook_In is true for current-document scope and only decides whether a miss
                    // shows a message, so project searches stay silent per file.
                    bLook_In = cmbLook1_.SelectedIndex < 1;
                }
                else
                {
                    toFind = ParseSpecials(cmbFind2_.Text);
                    bSearch_Down = chkSearch2_.Checked;
                    bText_Change = textChange2_;
                    bLook_In = cmbLook2_.SelectedIndex < 1;
                }

                if (toFind == "")
                {
                    return false;
                }
                Parent_.FormSendMessage(Parent_.TCM_.GetSelectedScinHandle(), Scintilla.SCI_GETCURRENTPOS, IntPtr.Zero, IntPtr.Zero);
                Int32 len = toFind.Length;
                // Searching down uses a target from nextPos_ to the end of the document; searching
                // up sets the target end to 0, below its start, and Scintilla then searches
                // backwards.
                if (bSearch_Down)
                {
                    // After the Find text was edited the search restarts from the caret instead of
                    // continuing from the previous match.
                    if (bText_Change)
                    {
                        nextPos_ = Parent_.FormSendMessage(
                            Parent_.TCM_.GetSelectedScinHandle(),
                            Scintilla.SCI_GETCURRENTPOS,
                            IntPtr.Zero, IntPtr.Zero);
                    }
                    findrange = Parent_.GetDocStartStopPos();
                    Parent_.FormSendMessage(
                            Parent_.TCM_.GetSelectedScinHandle(),
                            Scintilla.SCI_SETTARGETSTART, (IntPtr)nextPos_, IntPtr.Zero);
                    Parent_.FormSendMessage(
                        Parent_.TCM_.GetSelectedScinHandle(),
                        Scintilla.SCI_SETTARGETEND, (IntPtr)findrange.cpMax, IntPtr.Zero);
                    
                    Parent_.FormSendMessage(
                        Parent_.TCM_.GetSelectedScinHandle(),
                        Scintilla.SCI_SETSEARCHFLAGS, (IntPtr)searchFlag_, IntPtr.Zero);
                    // The result is the start of the match inside the target, or -1 when none is
                    // found.
                    lastPos_ = (Int32)Parent_.FormSendMessage(
                        Parent_.TCM_.GetSelectedScinHandle(),
                        Scintilla.SCI_SEARCHINTARGET, (IntPtr)len, Marshal.StringToHGlobalAnsi(toFind));

                    if (lastPos_ > -1)
                    {
                        Parent_.FormSendMessage(
                            Parent_.TCM_.GetSelectedScinHandle(),
                            Scintilla.SCI_SETSELECTIONSTART, (IntPtr)lastPos_, IntPtr.Zero);
                        Parent_.FormSendMessage(
                            Parent_.TCM_.GetSelectedScinHandle(),
                            Scintilla.SCI_SETSELECTIONEND, (IntPtr)(lastPos_ + len), IntPtr.Zero);
                        Parent_.FormSendMessage(
                            Parent_.TCM_.GetSelectedScinHandle(),
                            Scintilla.SCI_SCROLLCARET, IntPtr.Zero, IntPtr.Zero);

                        // Continuing one past the match start also finds overlapping matches: "aa"
                        // in "aaaa" is found at 0, then at 1.
                        nextPos_ = lastPos_ + 1;
                        return true;
                    }
                    else
                    {
                        if (IsReplaceAll == false)
                        {
                            if (bLook_In)
                            {
                                MessageBox.Show("There are no more remaining matches.");
                            }
                        }
                        // After a miss lastPos_ is -1, so nextPos_ becomes 0 and the next downward
                        // search starts at the top of the document.
                        nextPos_ = lastPos_ + 1;
                        return false;
                    }
                }
                else
                {
                    if (bText_Change)
                    {
                        nextPos_ = Parent_.FormSendMessage(
                             Parent_.TCM_.GetSelectedScinHandle(),
                             Scintilla.SCI_GETCURRENTPOS,
                             IntPtr.Zero, IntPtr.Zero);
                    }
                    Parent_.FormSendMessage(
                    Parent_.TCM_.GetSelectedScinHandle(),
                    Scintilla.SCI_SETTARGETSTART, (IntPtr)nextPos_, IntPtr.Zero);
                    Parent_.FormSendMessage(
                       Parent_.TCM_.GetSelectedScinHandle(),
                       Scintilla.SCI_SETTARGETEND, (IntPtr)0, IntPtr.Zero);
                    
                    Parent_.FormSendMessage(
                        Parent_.TCM_.GetSelectedScinHandle(),
                        Scintilla.SCI_SETSEARCHFLAGS, (IntPtr)searchFlag_, IntPtr.Zero);
                    lastPos_ = (Int32)Parent_.FormSendMessage(
                        Parent_.TCM_.GetSelectedScinHandle(),
                        Scintilla.SCI_SEARCHINTARGET, (IntPtr)len, Marshal.StringToHGlobalAnsi(toFind));

                    if (lastPos_ > -1)
                    {
                        Parent_.FormSendMessage(
                            Parent_.TCM_.GetSelectedScinHandle(),
                            Scintilla.SCI_SETSELECTIONSTART, (IntPtr)lastPos_, IntPtr.Zero);
                        Parent_.FormSendMessage(
                            Parent_.TCM_.GetSelectedScinHandle(),
                            Scintilla.SCI_SETSELECTIONEND, (IntPtr)(lastPos_ + len), IntPtr.Zero);
                        Parent_.FormSendMessage(
                            Parent_.TCM_.GetSelectedScinHandle(),
                            Scintilla.SCI_SCROLLCARET, IntPtr.Zero, IntPtr.Zero);
                        // The next upward search starts one before this match.
                        nextPos_ = lastPos_ - 1;
                        return true;
                    }
                    else
                    {
                        nextPos_ = lastPos_ - 1;
                        if (IsReplaceAll == false)
                        {
                            if (bLook_In)
                            {
                                MessageBox.Show("There are no more remaining matches.");
                            }
                        }
                        return false;
                    }
                }
            }
            catch (Exception exception)
            {
                LogComponent.logCritical(exception, MethodInfo.GetCurrentMethod().ToString());
                LogComponent.logStack(exception, "");
            }
            return false;
        }

        /// <summary>
        /// Turns the typed two-character sequences \t, \r and \n into tab, carriage return and line
        /// feed, so a search such as a\nb spans a line break; other text is unchanged.
        /// </summary>
        public string ParseSpecials(string temp)
        {
            string x = "";
            x = temp.Replace("\\t", "\t");
            x = x.Replace("\\r", "\r");
            x = x.Replace("\\n", "\n");

            return x;
        }

        /// <summary>
        /// Replaces one match in the selected editor. If the selection is not already the Find
        /// text, it first finds the next match and stops when there is none, so one click both
        /// finds and replaces.
        /// </summary>
        public void ScinReplace(bool IsReplaceAll)
        {
            try
            {
                string Ltext = "";
                string replacement = ParseSpecials(cmbReplace2_.Text);
                Int32 length = replacement.Length;
                Int32 lFind = ParseSpecials(cmbFind2_.Text).Length;
                // The selection comes back as bytes, and each byte becomes one char in Ltext.
                byte[] array = Parent_.GetSelectedText(Parent_.TCM_.GetSelectedTabIndex());
                foreach (byte val in array)
                {
                    Ltext += Convert.ToChar(val);
                }
                // The last element of the returned array (the terminating zero) is dropped before
                // comparing.
                Ltext = Ltext.Remove(Ltext.Length - 1);
                if (Ltext != ParseSpecials(cmbFind2_.Text))
                {
                    if (!ScinFindNext(IsReplaceAll))
                    {
                        return;
                    }
                }
                else
                {
                    // When the selection already matches, lastPos_ is taken from its start so the
                    // replacement lands there.
                    lastPos_ = Parent_.FormSendMessage(
                        Parent_.TCM_.GetSelectedScinHandle(), 
                        Scintilla.SCI_GETSELECTIONSTART,
                        (IntPtr)lastPos_, IntPtr.Zero);
                }
                // The target spans the Find text's length from lastPos_ and is replaced by the
                // Replace text.
                Parent_.FormSendMessage(
                        Parent_.TCM_.GetSelectedScinHandle(),
                        Scintilla.SCI_SETTARGETSTART,
                        (IntPtr)lastPos_, IntPtr.Zero);
                Parent_.FormSendMessage(
                    Parent_.TCM_.GetSelectedScinHandle(),
                    Scintilla.SCI_SETTARGETEND,
                    (IntPtr)(lastPos_ + lFind), IntPtr.Zero);
                Parent_.FormSendMessage(
                    Parent_.TCM_.GetSelectedScinHandle(),
                    Scintilla.SCI_REPLACETARGET,
                    (IntPtr)length, Marshal.StringToHGlobalAnsi(replacement));

                // For a single replacement the new text is selected. Example: with "cat" to "dog",
                // the next click sees "dog" selected, which differs from "cat", so it finds the
                // next "cat" from nextPos_ and replaces that.
                if (IsReplaceAll == false)
                {
                    Parent_.FormSendMessage(
                        Parent_.TCM_.GetSelectedScinHandle(),
                        Scintilla.SCI_GOTOPOS, (IntPtr)lastPos_, IntPtr.Zero);
                    Parent_.FormSendMessage(
                        Parent_.TCM_.GetSelectedScinHandle(),
                        Scintilla.SCI_SETSELECTIONSTART, (IntPtr)lastPos_, IntPtr.Zero);
                    Parent_.FormSendMessage(
                        Parent_.TCM_.GetSelectedScinHandle(),
                        Scintilla.SCI_SETSELECTIONEND, (IntPtr)(lastPos_ + length), IntPtr.Zero);
                }
            }
            catch (Exception exception)
            {
                LogComponent.logCritical(exception, MethodInfo.GetCurrentMethod().ToString());
                LogComponent.logStack(exception, "");
            }
        }

        /// <summary>
        /// Handles keys for the whole window: Escape hides it, and Enter runs the selected tab's
        /// main action unless a checkbox or button has focus.
        /// </summary>
        protected override bool ProcessCmdKey(ref Message msg, Keys keyData)
        {
            try
            {
                switch (keyData)
                {
                    case Keys.Escape:
                        {
                            Hide();
                            return true;
                        }
                    case Keys.Enter:
                        {
                            if (tabFind_.SelectedIndex == 0)
                            {
                                if (!IsTextEqualToWord2Search(cmbFind1_.Text))
                                {
                                    SetWord2Search(cmbFind1_.Text);
                                }

                                // Enter on a focused checkbox toggles it and is consumed, which
                                // also runs its CheckedChanged handler.
                                if (chkMatchCase1_.Focused)
                                {
                                    chkMatchCase1_.Checked = !chkMatchCase1_.Checked;
                                    return true;
                                }
                                else if (chkMatchWord1_.Focused)
                                {
                                    chkMatchWord1_.Checked = !chkMatchWord1_.Checked;
                                    return true;
                                }
                                else if (chkSearch1_.Focused)
                                {
                                    chkSearch1_.Checked = !chkSearch1_.Checked;
                                    return true;
                                }
                                else
                                {
                                    // When one of this tab's buttons has focus, returning false
                                    // leaves Enter to that button; otherwise Enter runs a
                                    // current-document Find Next directly, without the project
                                    // state machine.
                                    if (!HasTab1ButtonFocus())
                                    {
                                        ScinFindNext(false);
                                        return true;
                                    }
                                    return false;
                                }
                            }
                            else if (tabFind_.SelectedIndex == 1)
                            {
                                if (chkMatchCase2_.Focused)
                                {
                                    chkMatchCase2_.Checked = !chkMatchCase2_.Checked;
                                    return true;
                                }
                                else if (chkMatchWord2_.Focused)
                                {
                                    chkMatchWord2_.Checked = !chkMatchWord2_.Checked;
                                    return true;
                                }
                                else if (chkSearch2_.Focused)
                                {
                                    chkSearch2_.Checked = !chkSearch2_.Checked;
                                    return true;
                                }
                                else
                                {
                                    // Enter on the Replace tab runs a single replace unless one of
                                    // its buttons has focus.
                                    if (!HasTab2ButtonFocus())
                                    {
                                        ScinReplace(false);
                                        return true;
                                    }
                                    return false;
                                }
                            }
                            else
                            {
                                // On the Go To tab Enter moves to the typed line unless OK or
                                // Cancel has focus.
                                if (!HasTab3ButtonFocus())
                                {
                                    GotoLine();
                                    return true;
                                }
                                return false;
                            }
                        }
                    default:
                        {
                            break;
                        }

                }
            }
            catch (Exception exception)
            {
                LogComponent.logCritical(exception, MethodInfo.GetCurrentMethod().ToString());
                LogComponent.logStack(exception, "");
            }
            // Keys not handled above go to the default processing.
            return base.ProcessCmdKey(ref msg, keyData);
        }

        /// <summary>
        /// An exact, case-sensitive comparison with the stored search text.
        /// </summary>
        public bool IsTextEqualToWord2Search(string text)
        {
            if (text != Word2Search_)
            {
                return false;
            }
            return true;
        }

        /// <summary>
        /// Used by ProcessCmdKey so Enter on a focused Find tab button activates that button
        /// instead of starting a search.
        /// </summary>
        public bool HasTab1ButtonFocus()
        {
            return (
                btnCancel1_.Focused
                || btnFindAll_.Focused
                || btnFindNext1_.Focused
                );
        }

        /// <summary>
        /// Same check for the four buttons of the Replace tab.
        /// </summary>
        public bool HasTab2ButtonFocus()
        {
            return (
                btnCancel2_.Focused
                || btnFindNext2_.Focused
                || btnReplace2_.Focused
                || btnReplaceAll2_.Focused
                );
        }

        /// <summary>
        /// Same check for the OK and Cancel buttons of the Go To tab.
        /// </summary>
        public bool HasTab3ButtonFocus()
        {
            return (
                btnGotoOK_.Focused
                || btnGotoCancel_.Focused
                );
        }

        #endregion


        private void InitializeComponent()
        {
            this.SuspendLayout();
            // 
            // Search
            // 
            this.ClientSize = new System.Drawing.Size(292, 266);
            this.Name = "Search";
            this.ResumeLayout(false);

        }
    }
}
