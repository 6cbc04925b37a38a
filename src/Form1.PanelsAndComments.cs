/*
 * Window-layout and editor-command helpers for the main form. Most methods wrap their work in a
 * try/catch that logs the exception and its stack, then return normally. The panel methods move
 * splitters between remembered, fixed and computed positions and record each panel's TabState_.
 * The object-view methods move the current ObjForm between its tab page and a separate window,
 * then call ResizeEditor to refit the Scintilla windows. Comment, uncomment and back-tab each copy
 * the selected editor's text into a string with one char per byte, edit it line by line through
 * Scintilla target messages, and update that copy after every edit so later line offsets still
 * match the editor.
 */
using System;
using System.Collections.Generic;
using System.Drawing;
using System.Windows.Forms;
using System.Runtime.InteropServices;
using System.Security.Policy;
using System.Net.NetworkInformation;

namespace TelnoNia
{
    public partial class Form1 : Form
    {
        /// <summary>
        /// Moves the command-line text box contents into ProjectSettings_ and then empties the box;
        /// the copy has to come before the clear or an empty string would be stored.
        /// </summary>
        public void SaveProjectSettings()
        {
            try
            {
                ProjectSettings_.CommandLineParams_ = CommandLineText.Text;
                CommandLineText.Text = String.Empty;
            }
            catch (Exception e)
            {
                LogComponent.logCritical(e, System.Reflection.MethodBase.GetCurrentMethod().ToString());
                LogComponent.logStack(e, "");
            }
        }

        /// <summary>
        /// Scrolls the window behind the handle to the end of its vertical range by sending it a
        /// scroll message directly.
        /// </summary>
        public void ScrollBottom(IntPtr handle)
        {
            // With WM_VSCROLL, SB_BOTTOM is the scroll code for "to the bottom"; it travels in
            // wParam and lParam is zero.
            const int SB_BOTTOM = 7;
            const uint WM_VSCROLL = 0x115;
            try 
            { 
               IntPtr intCommand = new IntPtr(SB_BOTTOM);
               IntPtr intNULL = new IntPtr(0);
               Int32 vertBar = SendMessage(handle, WM_VSCROLL, intCommand, intNULL);
            }
            catch (Exception e)
            {
                LogComponent.logCritical(e, System.Reflection.MethodBase.GetCurrentMethod().ToString());
                LogComponent.logStack(e, "");
            }
        }

        /// <summary>
        /// Fits the Scintilla window of every tab that shows one to the currently selected tab
        /// page, with a 5 pixel margin on each side.
        /// </summary>
        public void ResizeEditor()
        {
            try
            {
                // A zero insert-after handle is HWND_TOP, and SWP_SHOWWINDOW also makes the window
                // visible as it is moved.
                int hwndInsertAfter = 0;
                uint SWP_SHOWWINDOW = 0x40;

                this.SuspendLayout();

                ScinWin sw;

                // Every tab's window gets the selected tab's size, not its own page's size, so
                // tabs that are not in view are sized to match the visible one.
                foreach (TabInfo t in TCM_.TabInfoL_)
                {
                    if (t.ShowScintilla_)
                    {
                        sw = t.ScinWin_;
                        // Example: an 800 by 600 tab page gives a 790 by 590 editor at (5, 5),
                        // which leaves 5 pixels of the page on each side.
                        SetWindowPos(sw.hwndScintilla, (IntPtr)hwndInsertAfter, 5, 5,
                            TCM_.ScinTab_.SelectedTab.Width - 10,
                            TCM_.ScinTab_.SelectedTab.Height - 10,
                            SWP_SHOWWINDOW);
                    }
                }

                this.ResumeLayout();
            }
            catch (Exception e)
            {
                LogComponent.logCritical(e, System.Reflection.MethodBase.GetCurrentMethod().ToString());
                LogComponent.logStack(e, "");
            }
        }

        /* 
          This method is needed because certain Windows components cause
          flickering when resizing / redrawing the form such as the 
          an ION scintilla window. See function resizeEditor.
        */
        public void EnableDoubleBuffering()
        {
            try
            {
            // Set the value of the double-buffering style bits to true.
                this.SetStyle(ControlStyles.UserPaint |
                    ControlStyles.AllPaintingInWmPaint |
                    ControlStyles.DoubleBuffer,
                    true);
                this.UpdateStyles();
            }
            catch (Exception e)
            {
                LogComponent.logCritical(e, System.Reflection.MethodBase.GetCurrentMethod().ToString());
                LogComponent.logStack(e, "");
            }
        }

        /// <summary>
        /// Only forwards to the base class, so activation behaves as it would in a plain Form.
        /// </summary>
        protected override void OnDeactivate(EventArgs e)
        {
            base.OnDeactivate(e);
        }

        /// <summary>
        /// Only forwards to the base class, so activation behaves as it would in a plain Form.
        /// </summary>
        protected override void OnActivated(EventArgs e)
        {
            base.OnActivated(e);
        }

        /// <summary>
        /// Toggles the current object view: a PUSHED view is popped out into its own window, and
        /// any other state is pushed back into its tab. Does nothing when there is no current form.
        /// </summary>
        public void PopObjectView()
        {
            try
            {
                ObjForm ObjFormCurrent = ObjFormManager_.GetCurrentForm();

                if (ObjFormCurrent == null)
                {
                    return;
                }

                if (ObjFormCurrent.ObjViewPopState_ == ObjectViewPopState.PUSHED)
                {
                    PopObjView();
                }
                else
                {
                    PushObjView();
                }
            }
            catch (Exception e)
            {
                LogComponent.logCritical(e, System.Reflection.MethodBase.GetCurrentMethod().ToString());
                LogComponent.logStack(e, "");
            }
        }

        /// <summary>
        /// Takes the current object view out of its tab and shows it as a separate sizable tool
        /// window at a fixed screen position.
        /// </summary>
        public void PopObjView()
        {
            try
            {
                ObjForm ObjFormCurrent = ObjFormManager_.GetCurrentForm();

                if (ObjFormCurrent == null)
                {
                    return;
                }
                ObjFormCurrent.MdiParent = null;
                // What clearing MdiParent does under .NET (the docked view is no MDI child under
                // Mono, so there it does nothing): out of the tab, a window of its own.
                ObjFormCurrent.Parent = null;
                // Turning the form back into a top-level form is what lets it stand as a separate
                // window once its parent is cleared.
                ObjFormCurrent.SetTopLevelForm(true);
                ObjFormCurrent.Visible = true;
                ObjFormCurrent.Location = new Point(500, 300);
                // Recording POPPED here is what makes the next PopObjectView call push the view
                // back in.
                ObjFormCurrent.ObjViewPopState_ = ObjectViewPopState.POPPED;
                ObjFormCurrent.FormBorderStyle = FormBorderStyle.SizableToolWindow;

                // The toolbar button's image shows which state the view is in; PushObjView sets
                // the other index.
                popOutToolStripButton.ImageIndex = 11;
                ResizeEditor();
            }
            catch (Exception e)
            {
                LogComponent.logCritical(e, System.Reflection.MethodBase.GetCurrentMethod().ToString());
                LogComponent.logStack(e, "");
            }
        }

        /// <summary>
        /// Puts the current object view back into the object-view tab whose text matches it,
        /// undoing PopObjView.
        /// </summary>
        public void PushObjView()
        {
            try
            {

                ObjForm ObjFormCurrent = ObjFormManager_.GetCurrentForm();

                if (ObjFormCurrent == null)
                {
                    return;
                }

                // WinForms refuses to give a top-level control a parent, so this must run before
                // FindFormParent sets Parent.
                ObjFormCurrent.SetTopLevelForm(false);
                // FindFormParent moves the form into its matching tab. Mono refuses an MDI child
                // there (and leaves a non-top-level form hidden), so the form goes in directly
                // and is shown again.
                ObjFormCurrent.ObjViewPopState_ = ObjectViewPopState.PUSHED;
                // Switches the pop-out button back to the image it shows for a docked view.
                popOutToolStripButton.ImageIndex = 12;
                FindFormParent(ObjFormCurrent);
                ObjFormCurrent.Visible = true;
                // The editor windows are refitted because the space the object view takes up has
                // changed.
                ResizeEditor();
            }
            catch (Exception e)
            {
                LogComponent.logCritical(e, System.Reflection.MethodBase.GetCurrentMethod().ToString());
                LogComponent.logStack(e, "");
            }
        }

        /// <summary>
        /// Opens the user-message panel by moving the console splitter up and unlocking it.
        /// </summary>
        public void ExpandUserTab(bool IsMessage)
        {
            try
            {
                Size sizeFullConsole = this.splitConsole.Size;

                TabUserMessages_.TabState_ = TabState.EXPANDED;
                this.splitConsole.BorderStyle = System.Windows.Forms.BorderStyle.Fixed3D;

                // ConsoleSplitter_ is the distance CollapseUserTab saved; zero means nothing has
                // been saved yet.
                if (ConsoleSplitter_ != 0)
                { /* Must be a number set in the splitter image */
                    if (IsMessage)
                    {
                        // For a message, the panel opens to a fixed share instead of the saved
                        // distance. Example: a 400 pixel console puts the splitter at 240.
                        this.splitConsole.SplitterDistance = Convert.ToInt32(sizeFullConsole.Height * 0.6f);
                    }
                    else
                    {
                        this.splitConsole.SplitterDistance = ConsoleSplitter_;
                    }
                }
                else
                {
                    // With no saved distance the splitter goes to three quarters of the height.
                    // Example: 400 pixels gives 300.
                    this.splitConsole.SplitterDistance = Convert.ToInt32(sizeFullConsole.Height * 0.75f);
                }

                this.splitConsole.IsSplitterFixed = false;

                // Restores the 5 pixel top gap that CollapseUserTab removes.
                splitCnslExp.Panel1.Padding = new Padding(0, 5, 0, 0);
                splitCnslExp.Panel2.Invalidate();
                TabUserMessages_.Invalidate();
            }
            catch (Exception e)
            {
                LogComponent.logCritical(e, System.Reflection.MethodBase.GetCurrentMethod().ToString());
                LogComponent.logStack(e, "");
            }
        }

        /// <summary>
        /// Shrinks the user-message panel to its tab strip, locks the splitter and keeps the old
        /// distance so ExpandUserTab can restore it.
        /// </summary>
        public void CollapseUserTab()
        {
            try
            {
                TabUserMessages_.TabState_ = TabState.COLLAPSED;
                this.splitConsole.BorderStyle = System.Windows.Forms.BorderStyle.None;
                Size sizeFullConsole = this.splitConsole.Size;

                /* need to record the state of splitter */
                ConsoleSplitter_ = splitConsole.SplitterDistance;
                // Leaves only the tab headers plus 3 pixels below the splitter. Example: a 400
                // pixel console with 22 pixel tab headers puts the splitter at 375.
                this.splitConsole.SplitterDistance = sizeFullConsole.Height - TabUserMessages_.ItemSize.Height - 3;
                // Locked so the collapsed panel cannot be dragged open without going through
                // ExpandUserTab.
                this.splitConsole.IsSplitterFixed = true;

                splitCnslExp.Panel1.Padding = new Padding(0, 0, 0, 0);
                TabUserMessages_.Invalidate();
                splitCnslExp.Panel2.Invalidate();
            }
            catch (Exception e)
            {
                LogComponent.logCritical(e, System.Reflection.MethodBase.GetCurrentMethod().ToString());
                LogComponent.logStack(e, "");
            }
        }

        /// <summary>
        /// Narrows the project window to splitProjWinMin. Both branches end with the panel marked
        /// COLLAPSED.
        /// </summary>
        public void CollapseProjWindow()
        {
             // When the splitter is still wider than the minimum, only the splitter and padding
             // change.
             if (splitEditorAndProj.SplitterDistance > splitProjWinMin)
             {
                 splitEditorAndProj.Panel1.Padding = new System.Windows.Forms.Padding(0, 5, 0, 7);
                 splitEditorAndProj.SplitterDistance = splitProjWinMin;
             }
             else
             {
                // When it is already at or below the minimum, the splitter is set to the minimum
                // again, the main timer is stopped and the editor windows are refitted.
                splitEditorAndProj.SplitterDistance = splitProjWinMin;

                MainTimer_.Enabled = false;
                TimerState_ = TimerStates.DO_NOTHING; /* no need to resize all the time */

                splitEditorAndProj.Panel1.Padding = new System.Windows.Forms.Padding(0, 5, 0, 7);
                try
                {
                    try
                    {
                        ResizeEditor();
                    }
                    catch (Exception e)
                    {
                        LogComponent.logCritical(e, System.Reflection.MethodBase.GetCurrentMethod().ToString());
                        LogComponent.logStack(e, "");
                    }
                }
                catch (Exception e)
                {
                    LogComponent.logCritical(e, System.Reflection.MethodBase.GetCurrentMethod().ToString());
                    LogComponent.logStack(e, "");
                }
            }

            ProjWin_.ProjWinTabState_ = TabState.COLLAPSED;
        }

        /// <summary>
        /// Widens the project window to splitProjWinMax, mirroring CollapseProjWindow. In both
        /// branches the padding and the 5 pixel splitter width are set at the end.
        /// </summary>
        public void ExpandProjWindow()
        {
             // Below the maximum, only the splitter is moved; at or above it, the timer is stopped
             // and the editors are refitted as well.
             if (splitEditorAndProj.SplitterDistance < splitProjWinMax)
             {
                 splitEditorAndProj.SplitterDistance = splitProjWinMax;
             }
             else
             {
                splitEditorAndProj.SplitterDistance = splitProjWinMax;
                MainTimer_.Enabled = false;
                TimerState_ = TimerStates.DO_NOTHING; /* no need to resize all the time */

                try
                {
                    try
                    {
                        ResizeEditor();
                    }
                    catch (Exception e)
                    {
                        LogComponent.logCritical(e, System.Reflection.MethodBase.GetCurrentMethod().ToString());
                        LogComponent.logStack(e, "");
                    }
                }
                catch (Exception e)
                {
                    LogComponent.logCritical(e, System.Reflection.MethodBase.GetCurrentMethod().ToString());
                    LogComponent.logStack(e, "");
                }
            }

            ProjWin_.ProjWinTabState_ = TabState.EXPANDED;
            splitEditorAndProj.Panel1.Padding = new System.Windows.Forms.Padding(5, 5, 5, 7);
            splitEditorAndProj.SplitterWidth = 5;
        }

        /// <summary>
        /// Reopens the object-view tabs by applying the default panel layout.
        /// </summary>
        public void ExpandObjectViewTabs()
        {
            try
            {
                SetDefaultObjectViewPanelState();
            }
            catch (Exception e)
            {
                LogComponent.logCritical(e, System.Reflection.MethodBase.GetCurrentMethod().ToString());
                LogComponent.logStack(e, "");
            }
        }

        /// <summary>
        /// Shows the object-view tabs and marks them EXPANDED. The splitter goes back to a fixed
        /// 665 pixel distance, unlocked, with its second panel shown.
        /// </summary>
        public void SetDefaultObjectViewPanelState()
        {
            try
            {
                ObjFormTabs_.Visible = true;
                ObjFormTabs_.TabState_ = TabState.EXPANDED;
                this.splitEditAndObj.SplitterDistance = 665;
                this.splitEditAndObj.IsSplitterFixed = false;
                this.splitEditAndObj.Panel2Collapsed = false;
            }
            catch (Exception e)
            {
                LogComponent.logCritical(e, System.Reflection.MethodBase.GetCurrentMethod().ToString());
                LogComponent.logStack(e, "");
            }
        }

        /// <summary>
        /// Hides the object-view tabs and pushes the splitter almost to the right edge, locked, so
        /// the panel leaves only a narrow strip.
        /// </summary>
        public void CollapseObjectViewTabs()
        {
            try
            {
                /* set splitter all the way over */
                RectangleF rect = this.splitEditAndObj.ClientRectangle;
                float ActualSplitterLocation = splitEditAndObj.SplitterDistance;
                ObjFormTabs_.Visible = false;
                this.splitEditAndObj.IsSplitterFixed = true;
                // Leaves 35 pixels from the right edge. Example: a client area 1000 pixels wide
                // puts the splitter at 965.
                this.splitEditAndObj.SplitterDistance = Convert.ToInt32(rect.Width) - 35; 
                ObjFormTabs_.TabState_ = TabState.COLLAPSED;
            }
            catch (Exception e)
            {
                LogComponent.logCritical(e, System.Reflection.MethodBase.GetCurrentMethod().ToString());
                LogComponent.logStack(e, "");
            }
        }
    
        /// <summary>
        /// Docks the object form into the first object-view tab that matches it, filling the page
        /// with no border. If no tab matches, the form's parent is left unchanged.
        /// </summary>
        public void FindFormParent(ObjForm frmObj)
        {
            try
            {
                for (int i = 0; i < ObjFormTabs_.TabCount; i++)
                {
                    TabPage thisTab = ObjFormTabs_.TabPages[i];

                    // Casting to object makes this a reference comparison, so the match holds when
                    // Tag refers to the same string object as the tab's Text.
                    if (frmObj.Tag == (object)thisTab.Text)
                    {
                        frmObj.Parent = thisTab;
                        frmObj.FormBorderStyle = FormBorderStyle.None;
                        frmObj.Dock = DockStyle.Fill;
                        break;
                    }
                }
            }
            catch (Exception e)
            {
                LogComponent.logCritical(e, System.Reflection.MethodBase.GetCurrentMethod().ToString());
                LogComponent.logStack(e, "");
            }
        }

        /// <summary>
        /// Opens the feedback address through OpenWebBrowser and then shows the feedback form as a
        /// modal dialog.
        /// </summary>
        public void EvokeFeedback()
        {
            try
            {
                OpenWebBrowser(true, URLFeedback_, TenaciousCBrowsers.FEEDBACK);

                // ShowDialog blocks until the dialog closes; only a Cancel result leads to the
                // explicit Hide below.
                DialogResult result1 = frmFeedback_.ShowDialog();

                if (result1 == DialogResult.Cancel)
                {
                    frmFeedback_.Hide();
                }
            }
            catch (Exception e)
            {
                LogComponent.logCritical(e, System.Reflection.MethodBase.GetCurrentMethod().ToString());
                LogComponent.logStack(e, "");
            }
        }

        /// <summary>
        /// The memory-view drop-down and the separator next to it are shown and hidden together, so
        /// the toolbar keeps no stray separator.
        /// </summary>
        public void ShowDropDownMemoryView()
        {
            try
            {
                MemViewDropDownButton.Visible = true;
                toolStripSeparator6.Visible = true;
            }
            catch (Exception e)
            {
                LogComponent.logCritical(e, System.Reflection.MethodBase.GetCurrentMethod().ToString());
                LogComponent.logStack(e, "");
            }
        }

        public void HideDropDownMemoryView()
        {
            try
            {
                MemViewDropDownButton.Visible = false;
                toolStripSeparator6.Visible = false;
            }
            catch (Exception e)
            {
                LogComponent.logCritical(e, System.Reflection.MethodBase.GetCurrentMethod().ToString());
                LogComponent.logStack(e, "");
            }
        }

        /// <summary>
        /// Hides and shows the function-list combo box; the watchlist methods below do the same for
        /// the toolbar text box.
        /// </summary>
        public void HideDropDownCallstack()
        {
            try
            {
               cmbFunctionList.Visible = false;
            }
            catch (Exception e)
            {
                LogComponent.logCritical(e, System.Reflection.MethodBase.GetCurrentMethod().ToString());
                LogComponent.logStack(e, "");
            }
        }

        public void ShowDropDownCallstack()
        {
            try
            {
               cmbFunctionList.Visible = true;
            }
            catch (Exception e)
            {
                LogComponent.logCritical(e, System.Reflection.MethodBase.GetCurrentMethod().ToString());
                LogComponent.logStack(e, "");
            }
        }

        public void ShowDropDownWatchlistBox()
        {
            try
            {
               toolStripTextBox1.Visible = true;
            }
            catch (Exception e)
            {
                LogComponent.logCritical(e, System.Reflection.MethodBase.GetCurrentMethod().ToString());
                LogComponent.logStack(e, "");
            }
        }

        public void HideDropDownWatchlistBox()
        {
            toolStripTextBox1.Visible = false;
        }

        /// <summary>
        /// Brings the named file into view: selects the first tab whose FileName_ is exactly equal
        /// to the name, or opens a new tab for it when none is.
        /// </summary>
        private void SetSourceFile(string s)
        {

            try
            {
                string SourceDir = string.Empty;
                bool FileFound = false;
                // The comparison is an exact string equality, so names that differ only in case or
                // path form count as different files.
                for (int i = 0; i < TCM_.TabInfoL_.Count; i++)
                {
                    if (TCM_.TabInfoL_[i].FileName_ == s)
                    {
                        TCM_.SetSelectedTabIndex(i);
                        FileFound = true;
                        break;
                    }
                }

                if (!FileFound)
                {
                    TCM_.AddNewTab(true, s, false, true, false);
                }

                // Repaints the form so the newly selected or added tab is drawn.
                Refresh();
            }
            catch (Exception e)
            {
                LogComponent.logCritical(e, System.Reflection.MethodBase.GetCurrentMethod().ToString());
                LogComponent.logStack(e, "");
            }
        }

        /// <summary>
        /// Puts // in front of each line the selection touches, after any leading blanks, and
        /// leaves the target spanning those lines.
        /// </summary>
        public void CommentSelection()
        {
            string CommentText = "//";
            try
            {
                byte[] buffer = GetText(TCM_.GetSelectedTabIndex());
                string Utf8Text = string.Empty;
                // Each byte becomes one char with the same code, so a char index in this string
                // equals a Scintilla byte position, and ScintillaReplace turns the chars back into
                // the same bytes.
                foreach (byte b in buffer) Utf8Text += Convert.ToChar(b);

                // get selected portion of text
                int lineStartSelection, lineStopSelection, lineCurrent;

                IntPtr hwndSelectedTab = TCM_.GetSelectedScinHandle();

                int selectionA = FormSendMessage(hwndSelectedTab, SciMsg.SCI_GETANCHOR, IntPtr.Zero, IntPtr.Zero);
                int selectionP = FormSendMessage(hwndSelectedTab, SciMsg.SCI_GETCURRENTPOS, IntPtr.Zero, IntPtr.Zero);
                // The anchor lies after the caret when the selection was made backwards; swapping
                // puts the lower position first. Example: anchor 40 and caret 10 become 10 and 40.
                if (selectionA > selectionP)
                {
                    int swap = selectionP;
                    selectionP = selectionA;
                    selectionA = swap;
                }

                // interpret start of selection text as line number
                lineStartSelection = FormSendMessage(hwndSelectedTab, SciMsg.SCI_LINEFROMPOSITION, (IntPtr)selectionA, IntPtr.Zero);

                // interpret end of selection text as line number
                lineStopSelection = FormSendMessage(hwndSelectedTab, SciMsg.SCI_LINEFROMPOSITION, (IntPtr)selectionP, IntPtr.Zero);

                // replace text a line at a time
                for (lineCurrent = lineStartSelection; lineCurrent < lineStopSelection + 1; lineCurrent++)
                {
                    // Compute Scintilla's absolute internal position for this line 
                    int posStartLine = 0;
                    int posEndLine = 0;
                    int lineLen = 0;
                    // The line's end comes from the editor too, so the length excludes the line
                    // ending.
                    if (lineCurrent != 0)
                    {
                        // Each line's start is taken from the editor, so LF and CR LF line ends
                        // both work. Line 0 always starts at 0.
                        posStartLine = FormSendMessage(hwndSelectedTab, SciMsg.SCI_POSITIONFROMLINE, (IntPtr)lineCurrent, IntPtr.Zero);
                    }

                    // Get absolute end position of this line
                    posEndLine =
                        FormSendMessage(hwndSelectedTab, SciMsg.SCI_GETLINEENDPOSITION, (IntPtr)(lineCurrent), IntPtr.Zero);
                    // length = Absolute End - Absolute Start.
                    lineLen = posEndLine - posStartLine;

                    // get the text between the start and end of the line
                    string StrText = Utf8Text.Substring(posStartLine, lineLen);
                    // lineIndex counts the leading spaces and tabs so the // can go after them.
                    int lineIndex = 0;

                    // An empty line becomes just //, inserted at its start.
                    if (StrText == "")
                    {
                        StrText = "//";
                        ScintillaReplace(posStartLine, posEndLine, posStartLine, ref Utf8Text, ref StrText, ref CommentText);
                    }
                    else
                    {
                        // check for leading tabs or spaces
                        bool commented = false;
                        // If the line is all blanks, the loop stops when lineIndex reaches the
                        // length, before it can index past the end, and puts // after the blanks.
                        while (StrText[lineIndex] == ' ' || StrText[lineIndex] == '\t')
                        {
                            // if that's all there is to the line, 
                            //     just place a // at the line beginning
                            lineIndex++;
                            if (lineLen == lineIndex)
                            {
                                StrText = "//";
                                ScintillaReplace(posStartLine + lineIndex, posEndLine, posStartLine + lineIndex, ref Utf8Text, ref StrText, ref CommentText);
                                commented = true;
                                break;
                            }
                        }
                        if (!commented)
                        {
                            // otherwise, add a // in front of the leading spaces in the text 
                            if (lineLen == lineIndex)
                            {
                                StrText = StrText.Insert(0, "//");
                            }
                            else
                            {
                                // Example: "\tint a;" has one leading tab, so the line becomes
                                // "\t//int a;".
                                StrText = StrText.Insert(lineIndex, "//");
                            }
                            // The whole line is replaced with its edited copy, and the
                            // two-character comment text is inserted into Utf8Text at the line
                            // start, so later lines' offsets in the copy shift by two just as they
                            // do in the editor.
                            ScintillaReplace(posStartLine, posEndLine, posStartLine, ref Utf8Text, ref StrText, ref CommentText);
                        }
                    }
                }

                // set target to the lines
                int Start =
                    FormSendMessage(hwndSelectedTab, SciMsg.SCI_POSITIONFROMLINE, (IntPtr)lineStartSelection, IntPtr.Zero);
                // Start and End are read after the edits, so the target covers the lines including
                // the added characters.
                int End =
                    FormSendMessage(hwndSelectedTab, SciMsg.SCI_GETLINEENDPOSITION, (IntPtr)lineStopSelection, IntPtr.Zero);
                FormSendMessage(hwndSelectedTab, SciMsg.SCI_SETTARGETSTART, (IntPtr)Start, IntPtr.Zero);
                FormSendMessage(hwndSelectedTab, SciMsg.SCI_SETTARGETEND, (IntPtr)End, IntPtr.Zero);
            }
            catch (Exception e)
            {
                LogComponent.logCritical(e, System.Reflection.MethodBase.GetCurrentMethod().ToString());
                LogComponent.logStack(e, "");
            }
        }

        /// <summary>
        /// Replaces startposition to endposition in the selected editor with StrReplace, then
        /// inserts FileContentsReplace into FileContents at FileStartPos to keep the local copy's
        /// offsets in step with the editor.
        /// </summary>
        public unsafe void ScintillaReplace(int startposition, int endposition, int FileStartPos, ref string FileContents, ref string StrReplace, ref string FileContentsReplace)
        {
            try
            {
                IntPtr hwndSelectedTab = TCM_.GetSelectedScinHandle();

                // target a line
                FormSendMessage(hwndSelectedTab, SciMsg.SCI_SETTARGETSTART, (IntPtr)startposition, IntPtr.Zero);
                FormSendMessage(hwndSelectedTab, SciMsg.SCI_SETTARGETEND, (IntPtr)endposition, IntPtr.Zero);
                // replace with the modified text, one byte per char as it was read
                byte[] line = Array.ConvertAll(StrReplace.ToCharArray(), c => (byte)c);
                // The array is pinned so the editor gets a stable pointer to the bytes for the
                // duration of the replace message.
                fixed (byte* text = line)
                    FormSendMessage(hwndSelectedTab, SciMsg.SCI_REPLACETARGET, (IntPtr)line.Length, (IntPtr)text);
                // replace it in entire copy
                FileContents = FileContents.Insert(FileStartPos, FileContentsReplace);
            }
            catch (Exception e)
            {
                LogComponent.logCritical(e, System.Reflection.MethodBase.GetCurrentMethod().ToString());
                LogComponent.logStack(e, "");
            }
        }

        /// <summary>
        /// Removes the first // that follows a line's leading blanks from each line the selection
        /// touches, using the same copy-and-replace scheme as CommentSelection.
        /// </summary>
        public void UncommentSelection()
        {
            string CommentText = "//";
            try
            {
                byte[] buffer = GetText(TCM_.GetSelectedTabIndex());
                string Utf8Text = string.Empty;
                // One char per byte, so string indexes match Scintilla byte positions as in
                // CommentSelection.
                foreach (byte b in buffer) Utf8Text += Convert.ToChar(b);

                // get selected portion of text
                int lineStartSelection, lineStopSelection, lineCurrent;

                IntPtr hwndSelectedTab = TCM_.GetSelectedScinHandle();

                int selectionA = FormSendMessage(hwndSelectedTab, SciMsg.SCI_GETANCHOR, IntPtr.Zero, IntPtr.Zero);
                int selectionP = FormSendMessage(hwndSelectedTab, SciMsg.SCI_GETCURRENTPOS, IntPtr.Zero, IntPtr.Zero);
                if (selectionA > selectionP)
                {
                    int swap = selectionP;
                    selectionP = selectionA;
                    selectionA = swap;
                }

                // interpret start of selection text as line number
                lineStartSelection = FormSendMessage(hwndSelectedTab, SciMsg.SCI_LINEFROMPOSITION, (IntPtr)selectionA, IntPtr.Zero);

                // interpret end of selection text as line number
                lineStopSelection = FormSendMessage(hwndSelectedTab, SciMsg.SCI_LINEFROMPOSITION, (IntPtr)selectionP, IntPtr.Zero);

                // replace text a line at a time
                for (lineCurrent = lineStartSelection; lineCurrent < lineStopSelection + 1; lineCurrent++)
                {
                    // Compute Scintilla's absolute internal position for this line 
                    int posStartLine = 0;
                    int posEndLine = 0;
                    int lineLen = 0;
                    if (lineCurrent != 0)
                    {
                        posStartLine = FormSendMessage(hwndSelectedTab, SciMsg.SCI_POSITIONFROMLINE, (IntPtr)lineCurrent, IntPtr.Zero);
                    }

                    // Get absolute end position of this line
                    posEndLine =
                        FormSendMessage(hwndSelectedTab, SciMsg.SCI_GETLINEENDPOSITION, (IntPtr)(lineCurrent), IntPtr.Zero);
                    // length = Absolute End - Absolute Start.
                    lineLen = posEndLine - posStartLine;

                    // get the text between the start and end of the line
                    string StrText = Utf8Text.Substring(posStartLine, lineLen);
                    // backsCounted counts consecutive slashes; posFound ends up on the second one.
                    bool foundCommentText = false;
                    int backsCounted = 0;
                    int posFound = 0;
                    // This looks for two adjacent slashes after the line's leading blanks, where
                    // Comment Selection puts them; any other character ends the search.
                    for (int i = 0; i < StrText.Length; i++)
                    {
                        // Example: for "  // x", the spaces are skipped, the slashes at 2 and 3
                        // give a count of two, and posFound is 3. A line such as "a//" or "/x"
                        // stops before a count of two and is left alone.
                        if (StrText[i] == '/')
                        {
                            backsCounted++;
                        }
                        else if (backsCounted > 0 || (StrText[i] != ' ' && StrText[i] != '\t'))
                        {
                            break;
                        }
                        if (backsCounted == 2)
                        {
                            foundCommentText = true;
                            posFound = i;
                            break;
                        }
                    }

                    if (foundCommentText)
                    {
                        // posFound - 1 is the first slash, so both slashes are removed: "  // x"
                        // becomes "   x".
                        StrText = StrText.Remove(posFound - 1, 2);
                        // The copy loses as many characters as the comment text is long, matching
                        // the editor's shift for later lines.
                        ScintillaUncomment(posStartLine, posEndLine, posStartLine, ref Utf8Text, ref StrText, ref CommentText);
                    }
                }

                // set target to the lines
                int Start =
                    FormSendMessage(hwndSelectedTab, SciMsg.SCI_POSITIONFROMLINE, (IntPtr)lineStartSelection, IntPtr.Zero);
                int End =
                    FormSendMessage(hwndSelectedTab, SciMsg.SCI_GETLINEENDPOSITION, (IntPtr)lineStopSelection, IntPtr.Zero);
                FormSendMessage(hwndSelectedTab, SciMsg.SCI_SETTARGETSTART, (IntPtr)Start, IntPtr.Zero);
                FormSendMessage(hwndSelectedTab, SciMsg.SCI_SETTARGETEND, (IntPtr)End, IntPtr.Zero);
            }
            catch (Exception e)
            {
                LogComponent.logCritical(e, System.Reflection.MethodBase.GetCurrentMethod().ToString());
                LogComponent.logStack(e, "");
            }
        }

        /// <summary>
        /// Same target replacement as ScintillaReplace, but the local copy then loses
        /// FileContentsReplace.Length characters at FileStartPos instead of gaining them.
        /// </summary>
        public unsafe void ScintillaUncomment(int startposition, int endposition, int FileStartPos, ref string FileContents, ref string StrReplace, ref string FileContentsReplace)
        {
            try
            {
                IntPtr hwndSelectedTab = TCM_.GetSelectedScinHandle();

                // target a line
                FormSendMessage(hwndSelectedTab, SciMsg.SCI_SETTARGETSTART, (IntPtr)startposition, IntPtr.Zero);
                FormSendMessage(hwndSelectedTab, SciMsg.SCI_SETTARGETEND, (IntPtr)endposition, IntPtr.Zero);
                // replace with the modified text, one byte per char as it was read
                byte[] line = Array.ConvertAll(StrReplace.ToCharArray(), c => (byte)c);
                fixed (byte* text = line)
                    FormSendMessage(hwndSelectedTab, SciMsg.SCI_REPLACETARGET, (IntPtr)line.Length, (IntPtr)text);
                // replace it in entire copy
                FileContents = FileContents.Remove(FileStartPos, FileContentsReplace.Length);
            }
            catch (Exception e)
            {
                LogComponent.logCritical(e, System.Reflection.MethodBase.GetCurrentMethod().ToString());
                LogComponent.logStack(e, "");
            }
        }

        /// <summary>
        /// Overload taking the number of characters to drop from the local copy directly, used by
        /// ScintillaBackTab, where that count varies by line.
        /// </summary>
        public unsafe void ScintillaUncomment(int startposition, int endposition, int FileStartPos, ref string FileContents, ref string StrReplace, int ReplaceLen)
        {
            try
            {
                IntPtr hwndSelectedTab = TCM_.GetSelectedScinHandle();

                // target a line
                FormSendMessage(hwndSelectedTab, SciMsg.SCI_SETTARGETSTART, (IntPtr)startposition, IntPtr.Zero);
                FormSendMessage(hwndSelectedTab, SciMsg.SCI_SETTARGETEND, (IntPtr)endposition, IntPtr.Zero);
                // replace with the modified text, one byte per char as it was read
                byte[] line = Array.ConvertAll(StrReplace.ToCharArray(), c => (byte)c);
                fixed (byte* text = line)
                    FormSendMessage(hwndSelectedTab, SciMsg.SCI_REPLACETARGET, (IntPtr)line.Length, (IntPtr)text);
                // replace it in entire copy
                FileContents = FileContents.Remove(FileStartPos, ReplaceLen);
            }
            catch (Exception e)
            {
                LogComponent.logCritical(e, System.Reflection.MethodBase.GetCurrentMethod().ToString());
                LogComponent.logStack(e, "");
            }
        }

        /// <summary>
        /// Removes one indent level from each line the selection touches and then reselects those
        /// whole lines with the caret on the side where it started.
        /// </summary>
        public void ScintillaBackTab()
        {
            try
            {
                ScinTabPage currentScinTabPage = (ScinTabPage)TCM_.GetTabPageAt(TCM_.GetSelectedTabIndex());
                // Flags the current tab page before any text is changed.
                currentScinTabPage.IsBackTab_ = true;

                IntPtr hwndSelectedTab = TCM_.GetSelectedScinHandle();
                FormSendMessage(hwndSelectedTab, SciMsg.SCI_GETSELECTIONSTART, IntPtr.Zero, IntPtr.Zero);
                int curLineEnd = FormSendMessage(hwndSelectedTab, SciMsg.SCI_GETSELECTIONEND, IntPtr.Zero, IntPtr.Zero);
                int curPosition = FormSendMessage(hwndSelectedTab, SciMsg.SCI_GETCURRENTPOS, IntPtr.Zero, IntPtr.Zero);
                
                // The caret sits at the selection end when the selection was made forwards; this
                // decides which end the caret returns to.
                bool atEnd = ((int)curPosition == (int)curLineEnd) ? true : false;

                byte[] buffer = GetText(TCM_.GetSelectedTabIndex());
                string Utf8Text = string.Empty;
                foreach (byte b in buffer) Utf8Text += Convert.ToChar(b);

                // get selected portion of text
                int lineStartSelection, lineStopSelection, lineCurrent;

                int selectionA = FormSendMessage(hwndSelectedTab, SciMsg.SCI_GETANCHOR, IntPtr.Zero, IntPtr.Zero);

                int selectionP = FormSendMessage(hwndSelectedTab, SciMsg.SCI_GETCURRENTPOS, IntPtr.Zero, IntPtr.Zero);

                if (selectionA > selectionP)
                {
                    int swap = selectionP;
                    selectionP = selectionA;
                    selectionA = swap;
                }

                // interpret start of selection text as line number
                lineStartSelection = FormSendMessage(hwndSelectedTab, SciMsg.SCI_LINEFROMPOSITION, (IntPtr)selectionA, IntPtr.Zero);

                // interpret end of selection text as line number
                lineStopSelection = FormSendMessage(hwndSelectedTab, SciMsg.SCI_LINEFROMPOSITION, (IntPtr)selectionP, IntPtr.Zero);

                // replace text a line at a time
                for (lineCurrent = lineStartSelection; lineCurrent < lineStopSelection + 1; lineCurrent++)
                {
                    // Compute Scintilla's absolute internal position for this line 
                    int posStartLine = 0;
                    int posEndLine = 0;
                    int lineLen = 0;
                    if (lineCurrent != 0)
                    {
                        posStartLine = FormSendMessage(hwndSelectedTab, SciMsg.SCI_POSITIONFROMLINE, (IntPtr)lineCurrent, IntPtr.Zero);
                    }

                    // Get absolute end position of this line
                    posEndLine =
                        FormSendMessage(hwndSelectedTab, SciMsg.SCI_GETLINEENDPOSITION, (IntPtr)(lineCurrent), IntPtr.Zero);
                    // length = Absolute End - Absolute Start.
                    lineLen = posEndLine - posStartLine;

                    // get the text between the start and end of the line
                    string StrText = Utf8Text.Substring(posStartLine, lineLen);
                    // foundTabOrSpace becomes true only when a non-blank character is found, and
                    // offset is its index; lines that are empty or all blank are left unchanged.
                    bool foundTabOrSpace = false;
                    int tabs = 0;
                    int spaces = 0;
                    int offset = 0;
                    int numTabToDelete = 0;

                    for (int i = 0; i < StrText.Length; i++)
                    {
                        if (StrText[i] == ' ')
                        {
                            spaces++;
                        }
                        else if (StrText[i] == '\t')
                        {
                            // A tab resets the space count, so spaces counts only the blanks after
                            // the last tab.
                            spaces = 0;
                            tabs++;
                        }
                        else
                        {
                            offset = i;
                            foundTabOrSpace = true;
                            break;
                        }
                    }
                    if (foundTabOrSpace)
                    {
                        // Without tabs, up to one tab size of spaces is removed; a line with no
                        // leading blanks is skipped.
                        if (tabs == 0)
                        {
                            if (spaces == 0)
                            {
                                continue;
                            }
                            // Example: with a tab size of 4, "      x" loses 4 of its 6 spaces and
                            // "  x" loses both.
                            numTabToDelete = Math.Min(ScintillaTabSize_, spaces);
                        }
                        else
                        {
                            if (spaces == 0)
                            {
                                // When the last blank before the text is a tab, that single tab is
                                // removed. Example: "\t\tx" becomes "\tx".
                                numTabToDelete = 1;
                            }
                            else
                            {
                                numTabToDelete = Math.Min(ScintillaTabSize_, spaces);
                            }
                        }
                        // The blanks are removed just before the first non-blank character.
                        // Example: "\t  x" with a tab size of 4 loses its two spaces, from index
                        // 1.
                        StrText = StrText.Remove(offset - numTabToDelete, numTabToDelete);

                        // The count removed from the editor is also removed from the local copy,
                        // so the next line's offsets still line up.
                        ScintillaUncomment(posStartLine, posEndLine, posStartLine, ref Utf8Text, ref StrText, numTabToDelete);
                    }
                }

                // set selection
                int Start =
                    FormSendMessage(hwndSelectedTab, SciMsg.SCI_POSITIONFROMLINE, (IntPtr)lineStartSelection, IntPtr.Zero);
                int End =
                    FormSendMessage(hwndSelectedTab, SciMsg.SCI_GETLINEENDPOSITION, (IntPtr)lineStopSelection, IntPtr.Zero);

                // A forward selection gets its anchor at the start and its caret at the end; a
                // backward one is restored the other way round.
                if (atEnd)
                {
                    FormSendMessage(hwndSelectedTab, SciMsg.SCI_SETANCHOR, (IntPtr)Start, IntPtr.Zero);
                    FormSendMessage(hwndSelectedTab, SciMsg.SCI_SETCURRENTPOS, (IntPtr)End, IntPtr.Zero);
                }
                else
                {
                    FormSendMessage(hwndSelectedTab, SciMsg.SCI_SETANCHOR, (IntPtr)End, IntPtr.Zero);
                    FormSendMessage(hwndSelectedTab, SciMsg.SCI_SETCURRENTPOS, (IntPtr)Start, IntPtr.Zero);
                }
            }
            catch (Exception e)
            {
                LogComponent.logCritical(e, System.Reflection.MethodBase.GetCurrentMethod().ToString());
                LogComponent.logStack(e, "");
            }
        }

        #region MarkerStuff
        /// <summary>
        /// On the UI thread, marks a line with an arrow marker and a coloured background marker and
        /// scrolls the editor when the line is outside the visible rows.
        /// </summary>
        private void HighlightLine(int line, uint color, int alpha)
        {

            MethodInvoker d = null;

            try
            {
                if (d == null)
                {
                    d = delegate
                    {
                        // Marker 5 is redefined as a white-on-black arrow on every call before
                        // being added to the line.
                        FormSendMessage(TCM_.GetSelectedScinHandle(), SciMsg.SCI_MARKERDEFINE, (IntPtr)5, (IntPtr)SC_MARK_ARROW);
                        FormSendMessage(TCM_.GetSelectedScinHandle(), SciMsg.SCI_MARKERSETFORE, (IntPtr)5, (IntPtr)0xFFFFFF);
                        FormSendMessage(TCM_.GetSelectedScinHandle(), SciMsg.SCI_MARKERSETBACK, (IntPtr)5, (IntPtr)0x000000);
                        FormSendMessage(TCM_.GetSelectedScinHandle(), SciMsg.SCI_MARKERSETALPHA, (IntPtr)5, (IntPtr)alpha);
                        FormSendMessage(TCM_.GetSelectedScinHandle(), SciMsg.SCI_MARKERADD, (IntPtr)line, (IntPtr)5);

                        // Marker 4 fills the line's background with the given colour. Scintilla
                        // colours are packed as 0xBBGGRR, and alpha sets how strongly it shows
                        // through.
                        FormSendMessage(TCM_.GetSelectedScinHandle(), SciMsg.SCI_MARKERDEFINE, (IntPtr)4, (IntPtr)SC_MARK_BACKGROUND);
                        FormSendMessage(TCM_.GetSelectedScinHandle(), SciMsg.SCI_MARKERSETFORE, (IntPtr)4, (IntPtr)0x000000);
                        FormSendMessage(TCM_.GetSelectedScinHandle(), SciMsg.SCI_MARKERSETBACK, (IntPtr)4, (IntPtr)(long)color);
                        FormSendMessage(TCM_.GetSelectedScinHandle(), SciMsg.SCI_MARKERSETALPHA, (IntPtr)4, (IntPtr)alpha);
                        FormSendMessage(TCM_.GetSelectedScinHandle(), SciMsg.SCI_MARKERADD, (IntPtr)line, (IntPtr)4);

                        // The last visible line is the first visible line plus the number of lines
                        // on screen. Example: 100 plus 40 gives 140.
                        int lastVisibleLine =
                            FormSendMessage(TCM_.GetSelectedScinHandle(), SciMsg.SCI_GETFIRSTVISIBLELINE, (IntPtr)line, (IntPtr)0) +
                            FormSendMessage(TCM_.GetSelectedScinHandle(), SciMsg.SCI_LINESONSCREEN, (IntPtr)line, (IntPtr)0);
                        int firstVisibleLine =
                            FormSendMessage(TCM_.GetSelectedScinHandle(), SciMsg.SCI_GETFIRSTVISIBLELINE, (IntPtr)line, (IntPtr)0);

                        // Beyond the bottom edge, the editor moves to the line and then scrolls 5
                        // lines further down so the line is not at the last row; the delegate
                        // returns here.
                        if (line >= lastVisibleLine)
                        {
                            FormSendMessage(TCM_.GetSelectedScinHandle(), SciMsg.SCI_ENSUREVISIBLEENFORCEPOLICY, (IntPtr)line, (IntPtr)0);
                            FormSendMessage(TCM_.GetSelectedScinHandle(), SciMsg.SCI_GOTOLINE, (IntPtr)line, (IntPtr)0);
                            FormSendMessage(TCM_.GetSelectedScinHandle(), SciMsg.SCI_LINESCROLL, (IntPtr)0, (IntPtr)5);
                            return;
                        }

                        // At or above the top edge, the editor moves to the line and then scrolls
                        // 5 lines back up so some context above it is visible.
                        if (line <= firstVisibleLine)
                        {
                            FormSendMessage(TCM_.GetSelectedScinHandle(), SciMsg.SCI_ENSUREVISIBLEENFORCEPOLICY, (IntPtr)line, (IntPtr)0);
                            FormSendMessage(TCM_.GetSelectedScinHandle(), SciMsg.SCI_GOTOLINE, (IntPtr)line, (IntPtr)0);
                            FormSendMessage(TCM_.GetSelectedScinHandle(), SciMsg.SCI_LINESCROLL, (IntPtr)0, (IntPtr)(-5));
                        }
                    };
                }

                // Invoke runs the delegate on the form's thread and waits for it, so this method
                // can be called from other threads.
                this.Invoke(d);
                // CurrentLine_ is set only after the marker calls have finished; if Invoke throws,
                // the catch below logs it and the value is not updated.
                CurrentLine_ = line;

            }
            catch (Exception q)
            {
                LogComponent.logCritical(q, System.Reflection.MethodBase.GetCurrentMethod().ToString());
                LogComponent.logStack(q, "");
            }
        }

       #endregion
    }
}
