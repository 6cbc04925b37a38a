using System;
using System.Collections.Generic;
using System.Drawing;
using System.IO;
using System.Reflection;
using System.Threading;
using System.Windows.Forms;
using QlmLicenseLib;

namespace TelnoNia
{
    public partial class Form1 : Form
    {
        //------------------------------------------------
        //	Start-up state
        //------------------------------------------------
        public ManualResetEvent CleanUpEvent_;
        public ManualResetEvent RestartEvent_;
        public bool IsRunning_ = false;
        public bool IsCompiled_ = false;
        public bool IsCmdTop_ = false;
        public bool MainClosing_ = false;
        public TCFeatures tcFeatures_ = TCFeatures.EVAL;
        public BuildStatus BuildStatus_ = BuildStatus.BUILD_IDLE;
        public ExecutionType ExecutionType_;
        public TimerStates TimerState_ = TimerStates.DO_NOTHING;
        public bool DisregardApplogError_ = false;
        public bool IsBrowserLoaded_ = false;
        public IntPtr TenaciousCHandle_ = IntPtr.Zero;
        public DgtSendMessage FormSendMessage_;
        /// <summary>
        /// Splitter distance of the user-messages area before it was collapsed; 0 until then.
        /// </summary>
        public int ConsoleSplitter_ = 0;

        public IggyStack IggyStackForm_;
        Preferences Preferences_;
        public ObjFormTabManager ObjFormTabs_;
        /// <summary>The Build pane of the user-messages tabs; the program's output goes here too (OutCallback).</summary>
        public ConsoleForm frmConsole;
        /// <summary>The Output pane of the user-messages tabs.</summary>
        public ConsoleForm frmExpression;

        //icons, loaded by InitializeImageIcons in the order of TenaciousCImageList_.
        public Image IconAddSource_;
        public Image IconCloseProject_;
        public Image IconCollapse_;
        public Image IconComment_;
        public Image IconExpand_;
        public Image IconMaximize_;
        public Image IconMinimize_;
        public Image IconMove_;
        public Image IconNewSource_;
        public Image IconNewSourceSmall_;
        public Image IconOpenFile_;
        public Image IconOpenProject_;
        public Image IconPopIn_;
        public Image IconPopOut_;
        public Image IconProject_;
        public Image IconRemoveSource_;
        public Image IconRestore_;
        public Image IconSave_;
        public Image IconSaveAll_;
        public Image IconSourceC_;
        public Image IconSourceH_;
        public Image IconUncomment_;
        public Image IconPin_;
        public Image IconGhost_;
        public Image IconCmd_;
        public Image IconClose_;
        public Image IconWindow_;
        public Image IconFileDNE_;

        /// <summary>
        /// The program's start: runs the constructor, then opens a project file (.proj) given as
        /// the first argument.
        /// </summary>
        public Form1(string[] args) : this()
        {
            try
            {
                if (args != null && args.Length > 0 && GetFileExtension(args[0], 0))
                {
                    OpenFile_Project(args[0]);
                }
            }
            catch (Exception ex)
            {
                LogComponent.logCritical(ex, MethodBase.GetCurrentMethod().ToString());
                LogComponent.logStack(ex, "");
            }
        }

        /// <summary>
        /// Asks the licence library about the activation key kept in LicFileName next to the
        /// program and fills tcLIC and tcFeatures_: a valid key gives the full edition, anything
        /// else the evaluation edition.
        /// </summary>
        private void InitializeLicense()
        {
            try
            {
                string licPath = Path.Combine(appPath, LicFileName);
                if (File.Exists(licPath))
                {
                    ActivationKey_ = File.ReadAllText(licPath).Trim();
                }
                QLMLicense_.ValidateLicenseEx(ActivationKey_, ComputerID_);
                ELicenseStatus status = QLMLicense_.GetStatus();

                tcLIC.IsValid_ = (status & ELicenseStatus.EKeyValid) != 0;
                tcLIC.IsExpired_ = (status & ELicenseStatus.EKeyExpired) != 0;
                tcLIC.IsEval_ = !tcLIC.IsValid_;
                IsValidLicense_ = tcLIC.IsValid_;
                tcFeatures_ = tcLIC.IsValid_ ? TCFeatures.FULL : TCFeatures.EVAL;
            }
            catch (Exception ex)
            {
                LogComponent.logCritical(ex, MethodBase.GetCurrentMethod().ToString());
                LogComponent.logStack(ex, "");
            }
        }

        /// <summary>
        /// Whether the licence lets a debug session start: a valid licence, or the evaluation
        /// edition, whose limits Run_Code applies.
        /// </summary>
        public bool CheckLicense()
        {
            return tcLIC.IsValid_ || tcLIC.IsEval_;
        }

        /// <summary>
        /// The window title names the edition when it is not the full one.
        /// </summary>
        private void InitializeTenaciousCWindowText()
        {
            Text = TenaciousCName;
            if (tcFeatures_ == TCFeatures.EVAL)
                Text += " - Evaluation Edition";
            else if (tcFeatures_ == TCFeatures.LITE)
                Text += " - Lite Edition";
        }

        /// <summary>
        /// Joins each object view to the main window: parent, context menu and the toolbar's
        /// memory-view button, then docks it into its tab of ObjFormTabs_.
        /// </summary>
        private void InitializeObjView(List<ObjForm> ObjL)
        {
            try
            {
                foreach (ObjForm of in ObjL)
                {
                    of.Parent_ = this;
                    of.ContextMenuStrip = ObjView_CMS_Normal_;
                    // Only Everything manages its views from the toolbar's button (Start_Code
                    // empties it through that view alone); the others keep a button of their own.
                    if (of.ObjectViewType_ == ObjectViewType.EVERYTHING)
                        of.DropButtonManager_.DropDownButton_ = MemViewDropDownButton;
                    FindFormParent(of);
                }
            }
            catch (Exception ex)
            {
                LogComponent.logCritical(ex, MethodBase.GetCurrentMethod().ToString());
                LogComponent.logStack(ex, "");
            }
        }

        /// <summary>
        /// The Build, Output and Search Results tabs go below the editor, in splitCnslExp's first
        /// panel, in the state the configuration saved.
        /// </summary>
        private void InitializeUserMessageTab()
        {
            try
            {
                TabUserMessages_.CInColor_ = TCColor_;
                TabUserMessages_.TabState_ = ConfigSer_.UserTabState_;
                splitCnslExp.Panel1.Controls.Add(TabUserMessages_);
            }
            catch (Exception ex)
            {
                LogComponent.logCritical(ex, MethodBase.GetCurrentMethod().ToString());
                LogComponent.logStack(ex, "");
            }
        }

        private void InitializeContainers()
        {
            try
            {
                splitConsole.SplitterWidth = splitWidth;
                splitEditorAndProj.SplitterWidth = splitWidth;
                splitEditAndObj.SplitterWidth = splitWidth;
                splitCnslExp.SplitterWidth = splitWidth;
                AssignColors2Panels();
            }
            catch (Exception ex)
            {
                LogComponent.logCritical(ex, MethodBase.GetCurrentMethod().ToString());
                LogComponent.logStack(ex, "");
            }
        }

        /// <summary>
        /// The form and every panel take the colour scheme's form background.
        /// </summary>
        public void AssignColors2Panels()
        {
            Color clr = TCColor_.clrFormBackColor_;
            BackColor = clr;
            foreach (SplitContainer sc in new SplitContainer[] { splitConsole, splitEditorAndProj, splitEditAndObj, splitCnslExp })
            {
                sc.BackColor = clr;
                sc.Panel1.BackColor = clr;
                sc.Panel2.BackColor = clr;
            }
        }

        /// <summary>
        /// Toolbar images: the file commands take their icons from TenaciousCImageList_ (indices
        /// as InitializeImageIcons fills it), the debug commands are drawn. The memory-view button,
        /// the call stack list and the watch-list box show only while they are in use.
        /// </summary>
        private void InitializeToolStrip()
        {
            try
            {
                toolStrip1.ImageList = TenaciousCImageList_;
                newFileToolStripButton.ImageIndex = 8;
                openFileToolStripButton.ImageIndex = 9;
                saveToolStripButton.ImageIndex = 16;
                saveAllToolStripButton.ImageIndex = 17;
                openProjectToolStripButton.ImageIndex = 10;
                closeProjectToolStripButton.ImageIndex = 1;
                commentToolStripButton.ImageIndex = 3;
                uncommentToolStripButton.ImageIndex = 20;

                runToolStripButton.Image = drawRunButton();
                restartToolStripButton.Image = StartOver();
                stopToolStripButton.Image = drawStopIcon();
                stepOverToolStripButton.Image = drawStepOver();
                stepIntoToolStripButton.Image = drawStepInta();
                stepOutToolStripButton.Image = drawStepOutta();
                breakToolStripButton.Image = drawStepButton();
                stackMeterToolStripButton.Image = DrawIggyThermometer();

                HideDropDownMemoryView();
                HideDropDownCallstack();
                HideDropDownWatchlistBox();

                // The File menu lists the recent projects kept in the configuration.
                AddRecentProjectsToFileStrip();
            }
            catch (Exception ex)
            {
                LogComponent.logCritical(ex, MethodBase.GetCurrentMethod().ToString());
                LogComponent.logStack(ex, "");
            }
        }

        /// <summary>
        /// The project explorer goes into splitEditorAndProj's first panel; its tree and context
        /// menu use TenaciousCImageList_, and it starts in the state the configuration saved.
        /// </summary>
        private void InitializeProjectWindow()
        {
            try
            {
                ProjWin_.ProjTreeView_.ImageList = TenaciousCImageList_;
                ProjWin_.conMenuStrip_.ImageList = TenaciousCImageList_;
                ProjWin_.addNewSource.ImageIndex = 8;
                ProjWin_.addSource.ImageIndex = 0;
                ProjWin_.removeSource.ImageIndex = 14;
                ProjWin_.expandAll.ImageIndex = 4;
                ProjWin_.collapseAll.ImageIndex = 2;

                ProjWin_.ProjTCM_.ScinTab_.ImageList = TenaciousCImageList_;
                ProjWin_.ProjTCM_.ScinTab_.CInColor_ = TCColor_;
                ProjWin_.ProjTCM_.ScinTab_.Dock = DockStyle.Fill;
                splitEditorAndProj.Panel1.Controls.Add(ProjWin_.ProjTCM_.ScinTab_);

                ProjWin_.ProjWinTabState_ = ConfigSer_.ProjWinTabState_;
            }
            catch (Exception ex)
            {
                LogComponent.logCritical(ex, MethodBase.GetCurrentMethod().ToString());
                LogComponent.logStack(ex, "");
            }
        }

        /// <summary>
        /// The editor tabs go into splitEditAndObj's first panel, with contextMenuStrip1 as their
        /// tab menu.
        /// </summary>
        private void InitializeTabControlManager()
        {
            try
            {
                TCM_.conMenuStrip_ = contextMenuStrip1;
                TCM_.ScinTab_.Parent_ = TCM_;
                TCM_.ScinTab_.ImageList = TenaciousCImageList_;
                TCM_.ScinTab_.CInColor_ = TCColor_;
                TCM_.ScinTab_.Dock = DockStyle.Fill;
                splitEditAndObj.Panel1.Controls.Add(TCM_.ScinTab_);
            }
            catch (Exception ex)
            {
                LogComponent.logCritical(ex, MethodBase.GetCurrentMethod().ToString());
                LogComponent.logStack(ex, "");
            }
        }

        /// <summary>
        /// The Build pane lives in the Build tab of the user-messages tabs.
        /// </summary>
        private void InitializeConsole()
        {
            try
            {
                frmConsole.Text = "";
                DockIntoTab(frmConsole, TabUserMessages_.TabBuild_);
            }
            catch (Exception ex)
            {
                LogComponent.logCritical(ex, MethodBase.GetCurrentMethod().ToString());
                LogComponent.logStack(ex, "");
            }
        }

        /// <summary>
        /// The Output pane lives in the Output tab.
        /// </summary>
        private void InitializeExpression()
        {
            try
            {
                frmExpression.Text = "";
                DockIntoTab(frmExpression, TabUserMessages_.TabOutput_);
            }
            catch (Exception ex)
            {
                LogComponent.logCritical(ex, MethodBase.GetCurrentMethod().ToString());
                LogComponent.logStack(ex, "");
            }
        }

        void DockIntoTab(Form frm, TabPage tab)
        {
            frm.TopLevel = false;
            frm.FormBorderStyle = FormBorderStyle.None;
            frm.Dock = DockStyle.Fill;
            tab.Controls.Add(frm);
            frm.Show();
        }

        /// <summary>
        /// The object-view tabs fill splitEditAndObj's second panel.
        /// </summary>
        private void InitializeObjFormsTab()
        {
            try
            {
                ObjFormTabs_.CInColor_ = TCColor_;
                splitEditAndObj.Panel2.Controls.Add(ObjFormTabs_);
            }
            catch (Exception ex)
            {
                LogComponent.logCritical(ex, MethodBase.GetCurrentMethod().ToString());
                LogComponent.logStack(ex, "");
            }
        }

        /// <summary>
        /// Hover help for the panels whose right-click menus are not otherwise visible.
        /// </summary>
        private void InitializeToolTip()
        {
            try
            {
                Form1ToolTip_.ShowAlways = true;
                SetToolTipControl(TabUserMessages_, "Right click to expand or collapse the user tabs");
                SetToolTipControl(ObjFormTabs_, "Right click to expand or collapse the object view");
                SetToolTipControl(ProjWin_.ProjTreeView_, "Right click to add or remove sources");
            }
            catch (Exception ex)
            {
                LogComponent.logCritical(ex, MethodBase.GetCurrentMethod().ToString());
                LogComponent.logStack(ex, "");
            }
        }

        /// <summary>
        /// Window bounds and state, splitter positions and the message window's bounds from the
        /// configuration, as SerializeCInside saved them; a collapsed user-messages area is
        /// collapsed again.
        /// </summary>
        private void LoadTenaciousCFormAndPanelPositions()
        {
            try
            {
                ConfigSerialize.PositionInfo pos = ConfigSer_.posInfo_;
                Bounds = new Rectangle(pos.x, pos.y, pos.w, pos.h);
                // SerializeCInside saves 1 for a maximized window and 0 otherwise.
                WindowState = (pos.state == 1) ? FormWindowState.Maximized : FormWindowState.Normal;

                splitConsole.SplitterDistance = pos.splitCon;
                splitCnslExp.SplitterDistance = pos.splitPanelCon;
                splitEditorAndProj.SplitterDistance = pos.splitEditorAndProj;
                splitEditAndObj.SplitterDistance = pos.splitEditorAndObj;

                CInMessage_.StartPosition = FormStartPosition.Manual;
                CInMessage_.DesktopBounds = ConfigSer_.rectContentWindow_;

                if (TabUserMessages_.TabState_ == TabState.COLLAPSED)
                {
                    CollapseUserTab();
                }
            }
            catch (Exception ex)
            {
                LogComponent.logCritical(ex, MethodBase.GetCurrentMethod().ToString());
                LogComponent.logStack(ex, "");
            }
        }

        /// <summary>
        /// Editor settings from the configuration, the mirror of what SerializeCInside saves. New
        /// tabs take them up when they are created.
        /// </summary>
        private void LoadScintillaSettings()
        {
            try
            {
                ConfigSerialize.ScintillaFontSettings fs = ConfigSer_.ScinFontSettings_;
                ScintillaFont_ = fs.FontName;
                ScintillaFontSize_ = fs.FontSize;
                ScintillaTheme_ = fs.EditorTheme;
                ScintillaTabSize_ = fs.TabSize_;
                UseSpaceForTab_ = fs.UseSpaceForTabs;
                UseIndentGuide_ = fs.IndentationGuide;
                ScintillaUseIntelli_ = fs.UseIntelli_;
                ScintillaAutoComplete_ = fs.AutoCompleteType;
                UseFolding_ = fs.UseFold_;
                UseVerticalFoldIndicator_ = fs.UseVerticalFoldIndicator_;
                FoldSymbolIndex_ = fs.FoldSymbolIndex_;
                UseStackMarks_ = ConfigSer_.UseStackMarks_;
            }
            catch (Exception ex)
            {
                LogComponent.logCritical(ex, MethodBase.GetCurrentMethod().ToString());
                LogComponent.logStack(ex, "");
            }
        }

        /// <summary>
        /// Reopens the tabs of the last session (TabControlManager.InitializeTabView).
        /// </summary>
        private void LoadTabs()
        {
            TCM_.InitializeTabView();
        }

        /// <summary>
        /// Makes sure the object views have their window handles and records them.
        /// </summary>
        private void GetTenaciousCHandle()
        {
            ObjectViewHandles_.Clear();
            foreach (ObjForm of in ObjFormManager_.ObjFormLst_)
            {
                // A docked view's tab page gets its window first: under Mono a view whose window
                // is made before its page's shows at the screen's corner, not in the tab.
                if (of.Parent != null && !of.Parent.IsHandleCreated)
                {
                    IntPtr page = of.Parent.Handle;
                }
                ObjectViewHandles_.Add(of.Handle);
            }
        }

        /// <summary>
        /// The window handle of the object view with the given title, or zero.
        /// </summary>
        private IntPtr GetObjectViewWindowHandle(string windowText)
        {
            foreach (ObjForm of in ObjFormManager_.ObjFormLst_)
            {
                if (of.Text == windowText) return of.Handle;
            }
            return IntPtr.Zero;
        }

        /// <summary>
        /// Records which project file the selection in the project explorer names (opening it is
        /// left to the click, ProjectWindow.ProjTreeView_NodeMouseClick).
        /// </summary>
        void ProjTreeView_AfterSelect(object sender, TreeViewEventArgs e)
        {
            try
            {
                string fileName = "";
                if (!IsSource(ProjWin_.ProjTreeView_, ref fileName) && !IsHeader(ProjWin_.ProjTreeView_, ref fileName))
                {
                    ProjWin_.CurrentSourceIndex_ = -1;
                    ProjWin_.CurrentHeaderIndex_ = -1;
                }
            }
            catch (Exception ex)
            {
                LogComponent.logCritical(ex, MethodBase.GetCurrentMethod().ToString());
                LogComponent.logStack(ex, "");
            }
        }

        /// <summary>
        /// The browser timer waits for the feedback page: once it has loaded, the timer stops.
        /// </summary>
        void TimerBrowser__Tick(object sender, EventArgs e)
        {
            if (IsBrowserLoaded_)
            {
                TimerBrowser_.Enabled = false;
            }
        }

        //------------------------------------------------
        //	Menu and toolbar commands
        //------------------------------------------------
        void NewProject_Click(object sender, EventArgs e) { NewProject(); }
        void OpenProject_Click(object sender, EventArgs e) { OpenProject(); }
        void CloseProject_Click(object sender, EventArgs e) { ProjWin_.CloseCurrentProject(); }
        void NewFile_Click(object sender, EventArgs e) { CreateNewFile(); }
        void OpenFile_Click(object sender, EventArgs e) { OpenFile(); }
        void Save_Click(object sender, EventArgs e) { SaveCurrentlySelectedTab(); }
        void SaveAs_Click(object sender, EventArgs e) { SaveCurrentlySelectedTabAs(); }
        void SaveAll_Click(object sender, EventArgs e) { SaveAllTabs(); }
        void SaveProjectAs_Click(object sender, EventArgs e) { SaveProjectAs(); }
        void Import_Click(object sender, EventArgs e)
        {
            try
            {
                new ImportWizard(this).ShowDialog(this);
            }
            catch (Exception ex)
            {
                LogComponent.logCritical(ex, MethodBase.GetCurrentMethod().ToString());
                LogComponent.logStack(ex, "");
            }
        }
        void Exit_Click(object sender, EventArgs e) { Close(); }

        /// <summary>
        /// Find, Replace and Go To Line do what Ctrl+F, Ctrl+H and Ctrl+G do (ProcessCmdKey): open
        /// the search form on its tabs 0, 1 and 2.
        /// </summary>
        void Find_Click(object sender, EventArgs e) { PressKeys(Keys.Control | Keys.F); }
        void Replace_Click(object sender, EventArgs e) { PressKeys(Keys.Control | Keys.H); }
        void GoToLine_Click(object sender, EventArgs e) { PressKeys(Keys.Control | Keys.G); }
        void PressKeys(Keys keys)
        {
            Message msg = new Message();
            ProcessCmdKey(ref msg, keys);
        }
        void Comment_Click(object sender, EventArgs e) { CommentSelection(); }
        void Uncomment_Click(object sender, EventArgs e) { UncommentSelection(); }

        void AddNewSource_Click(object sender, EventArgs e) { AddNewSourceToProject(); }
        /// <summary>
        /// Asks for source files and adds them, as the project explorer's "Add Existing Source" does.
        /// </summary>
        void AddExistingSource_Click(object sender, EventArgs e)
        {
            try
            {
                AddExistingSourceFilesToProject(new TCOpenFileDialog(FileOpType.FILE_OPEN_SOURCE).showDialog());
            }
            catch (Exception ex)
            {
                LogComponent.logCritical(ex, MethodBase.GetCurrentMethod().ToString());
                LogComponent.logStack(ex, "");
            }
        }
        void ProjectSettings_Click(object sender, EventArgs e)
        {
            try
            {
                new Settings(this).ShowDialog(this);
            }
            catch (Exception ex)
            {
                LogComponent.logCritical(ex, MethodBase.GetCurrentMethod().ToString());
                LogComponent.logStack(ex, "");
            }
        }

        void Run_Click(object sender, EventArgs e) { Run_Code(); }
        void Restart_Click(object sender, EventArgs e) { Restart_Code(); }
        void Stop_Click(object sender, EventArgs e) { Stop_Code(false); }
        void StepOver_Click(object sender, EventArgs e) { Step_Code(); }
        void StepInto_Click(object sender, EventArgs e) { Into_Code(); }
        void StepOut_Click(object sender, EventArgs e) { Outta_Code(); }
        void Break_Click(object sender, EventArgs e) { Break_Code(); }
        void ToggleBreakpoint_Click(object sender, EventArgs e) { ToggleBreakpoint(); }

        void PopOut_Click(object sender, EventArgs e) { PopObjectView(); }
        void StackMeter_Click(object sender, EventArgs e) { CallIggyStack(ObjFormManager_.GetCurrentForm()); }
        /// <summary>
        /// One preferences window, shown on top of the main window; closing it only hides it
        /// (Preferences_FormClosing), so it is shown again with its pages as they were.
        /// </summary>
        void Preferences_Click(object sender, EventArgs e)
        {
            try
            {
                if (Preferences_ == null) Preferences_ = new Preferences(this);
                Preferences_.TopMost = true;
                Preferences_.Show();
            }
            catch (Exception ex)
            {
                LogComponent.logCritical(ex, MethodBase.GetCurrentMethod().ToString());
                LogComponent.logStack(ex, "");
            }
        }
        void Feedback_Click(object sender, EventArgs e) { EvokeFeedback(); }
        void About_Click(object sender, EventArgs e)
        {
            try
            {
                new AboutForm().ShowDialog(this);
            }
            catch (Exception ex)
            {
                LogComponent.logCritical(ex, MethodBase.GetCurrentMethod().ToString());
                LogComponent.logStack(ex, "");
            }
        }
    }
}
