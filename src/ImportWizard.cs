/*
 * Runs a four-page dialog that lists the *.c and *.h files of a chosen folder, lets the user tick
 * which to import, and copies the ticked files into either the project open in the main form or a
 * newly created project, then registers the copies with that project. The pages are nested Panel
 * subclasses stacked at one spot; ImportWizard keeps them in LstPages_, shows the one at
 * CurrentPage_, and after each move calls DeterminePanelParameters to set the shared buttons and
 * refresh that page's state. Page 2's lists of full paths are shown by file name on page 3, whose
 * checked rows are mapped back by index into lstCompiledProjFiles_, and page 4 supplies the
 * destination that the Import button validates before copying. Two shared flags steer the flow:
 * ImportProject, chosen on page 1, picks page headings, and Page3Panel's IsListSet_ decides
 * whether revisiting pages 2 and 3 rebuilds the lists or keeps the user's choices.
 */
using System;
using System.IO;
using System.Linq;
using System.Windows.Forms;
using System.Collections.Generic;
using System.Reflection;
using System.Drawing;
using System.Drawing.Imaging;

namespace TelnoNia
{
    /// <summary>
    /// Form that hosts the four page panels and the shared Back, Next, Import and Close buttons;
    /// the nested panels read and write its private members (ImportProject, IsScaled_, the page
    /// fields and the buttons) through their Parent_ reference, which C# allows for nested types.
    /// </summary>
    public class ImportWizard : Form
    {
        /// <summary>
        /// Outcome of checking a project name or path; ValidateString tests for invalid characters
        /// before spaces, so text with both reports INVALID_CHAR, and only ValidateName produces
        /// INVALID_EMPTY.
        /// </summary>
        enum ValidNameStatus
        {
            VALID,
            INVALID_CHAR,
            INVALID_SPACES,
            INVALID_EMPTY
        }

        /// <summary>
        /// Pairs a status with the offending characters; the one-argument constructor supplies an
        /// empty list rather than null, so the page 4 error handlers can loop over BadChars_
        /// without a null check.
        /// </summary>
        struct ValidResults
        {
            public ValidNameStatus Status_;
            public List<char> BadChars_;

            public ValidResults(ValidNameStatus status)
            {
                Status_ = status;
                BadChars_ = new List<char>();
            }

            public ValidResults(ValidNameStatus status, List<char> badChars)
            {
                Status_ = status;
                BadChars_ = badChars;
            }
        }

        //**************************************************************
        // Page 1 object
        //**************************************************************
        public class Page1Panel : Panel
        {
            private Form1 TenaciousC_;
            private ImportWizard Parent_;
            private string TitleString_;        // Main title string
            private Font TitleFont_;            // Font for the title
            private SizeF TitleSize_;           // Size of the title font
            private PointF TitlePos_;           // X/Y position for title text
            private Pen OrangePen_;
            private SolidBrush OrangeBrush_;
            private Pen MidnightBluePen_;
            private Point TopLinePoint1_;
            private Point TopLinePoint2_;
            private Rectangle BackgroundRect_;
            private Rectangle OptionOneRect_;
            private Rectangle OptionTwoRect_;
            private string OptionOneString_;
            private Font OptionOneFont_;
            private SizeF OptionOneSize_;
            private PointF OptionOnePos_;
            private string OptionTwoString_;
            private PointF OptionTwoPos_;
            private Button ImportWizardImportDirectoryButton = new Button();
            private Button ImportWizardImportProjectButton = new Button();
            /// <summary>
            /// Horizontal inset of each description line inside its option box, chosen in
            /// InitGraphics: 45 when the wizard detected 120 DPI, otherwise 55.
            /// </summary>
            private int offset;

            /// <summary>
            /// Builds the opening page. Size must be set before InitGraphics because every
            /// rectangle there is derived from ClientRectangle, and InitGraphics must run before
            /// the buttons are placed because their Y positions come from OptionOneRect_ and
            /// OptionTwoRect_. With the 575x440 size the Import Project button lands at (337, 170)
            /// and Import Directory at (337, 330).
            /// </summary>
            public Page1Panel(Form1 tenaciousC, ImportWizard parent)
            {
                TenaciousC_ = tenaciousC;
                Parent_ = parent;
                BackColor = SystemColors.Window;
                Location = new Point(12, 13);
                Name = "Page1Panel";
                Size = new Size(575, 440);
                TabIndex = 1;
                this.Paint += new PaintEventHandler(PaintFunc);
                // All painting happens in PaintFunc during WM_PAINT into a double buffer, so the
                // stacked fills are composed off screen instead of appearing one by one.
                this.SetStyle(ControlStyles.UserPaint | ControlStyles.AllPaintingInWmPaint |
                                ControlStyles.DoubleBuffer, true);
                InitGraphics();

                ImportWizardImportProjectButton.Text = "Import Project";
                ImportWizardImportProjectButton.Location = new Point(ClientRectangle.Width / 2 + 50, OptionOneRect_.Y + 60);
                ImportWizardImportProjectButton.Size = new Size(136, 25);
                ImportWizardImportProjectButton.UseVisualStyleBackColor = true;
                ImportWizardImportProjectButton.Click += ImportWizardImportProjectButton_Click;
                // The project button is added but starts disabled, so from this page only Import
                // Directory can advance the wizard.
                ImportWizardImportProjectButton.Enabled = false;
                this.Controls.Add(ImportWizardImportProjectButton);

                ImportWizardImportDirectoryButton.Text = "Import Directory";
                ImportWizardImportDirectoryButton.Location = new Point(ImportWizardImportProjectButton.Location.X, OptionTwoRect_.Y + 60);
                ImportWizardImportDirectoryButton.Size = new Size(136, 25);
                ImportWizardImportDirectoryButton.UseVisualStyleBackColor = true;
                ImportWizardImportDirectoryButton.Click += ImportWizardImportDirectoryButton_Click;
                this.Controls.Add(ImportWizardImportDirectoryButton);

                // Page 1 advances only through its own two buttons, so the wizard's Back and Next
                // stay disabled here; this relies on the wizard's InitializeComponent having
                // created those buttons before this panel is constructed.
                Parent_.StartupWizardNextButton.Enabled = false;
                Parent_.StartupWizardBackButton.Enabled = false;

                Invalidate();
            }

            /// <summary>
            /// Precomputes fonts, pens and layout rectangles once so PaintFunc only draws. For the
            /// 575-pixel width, OptionOneRect_ starts at x = 575/2 - 20 = 267 (integer division)
            /// with width 287 - 10 = 277, and the title is centred by subtracting half its measured
            /// width from 287. Any exception is logged and the fields not yet set keep their
            /// defaults.
            /// </summary>
            private void InitGraphics()
            {
                try
                {
                    TitleString_ = "Tenacious C Import Wizard";
                    TitleFont_ = new Font(new FontFamily("Arial"), 30, FontStyle.Bold, GraphicsUnit.Pixel);
                    TitleSize_ = TextRenderer.MeasureText(TitleString_, TitleFont_);
                    TitlePos_ = new PointF(ClientRectangle.Width / 2 - TitleSize_.Width / 2, 35);
                    OrangePen_ = new Pen(new SolidBrush(Color.FromArgb(255, 204, 102)));
                    OrangeBrush_ = new SolidBrush(Color.FromArgb(255, 204, 102));
                    MidnightBluePen_ = new Pen(Brushes.MidnightBlue, 1);
                    TopLinePoint1_ = new Point(0, 100);
                    TopLinePoint2_ = new Point(ClientRectangle.Width, 100);
                    BackgroundRect_ = new Rectangle(new Point(0, 100), new Size(ClientRectangle.Width, ClientRectangle.Height - 100));
                    OptionOneRect_ = new Rectangle(new Point(ClientRectangle.Width / 2 - 20, 110), new Size(ClientRectangle.Width / 2 - 10, 140));
                    OptionTwoRect_ = new Rectangle(new Point(ClientRectangle.Width / 2 - 20, 270), new Size(ClientRectangle.Width / 2 - 10, 160));
                    // Only the location of this rectangle is used, placing the first option
                    // heading at (40, 140).
                    Rectangle loadButton = new Rectangle(new Point(40, 110), new Size(100, 100));
                    OptionOneString_ = "Import Project";
                    OptionOneFont_ = new Font(new FontFamily("Arial"), 20, FontStyle.Bold, GraphicsUnit.Pixel);
                    OptionOneSize_ = TextRenderer.MeasureText(OptionOneString_, OptionOneFont_);
                    OptionOnePos_ = new PointF(loadButton.Location.X, loadButton.Y + 30);

                    OptionTwoString_ = "Import Directory";
                    OptionTwoPos_ = new PointF(OptionOnePos_.X, OptionTwoRect_.Y + 20);
                    // IsScaled_ is read from the wizard, which set it before creating this panel.
                    if (Parent_.IsScaled_)
                    {
                        offset = 45;
                    }
                    else
                    {
                        offset = 55;
                    }
                }
                catch (Exception err)
                {
                    LogComponent.logCritical(err, MethodBase.GetCurrentMethod().ToString());
                    LogComponent.logStack(err);
                }
            }

            /// <summary>
            /// Marks the wizard as importing a project and moves to page 2. InitializePanel2 runs
            /// here and again inside GotoNextPage through DeterminePanelParameters; both runs
            /// enable Next and Back and, while page 3's IsListSet_ is false, empty page 2's file
            /// lists.
            /// </summary>
            private void ImportWizardImportProjectButton_Click(object sender, EventArgs e)
            {
                try
                {
                    Parent_.ImportProject = true;
                    Parent_.InitializePanel2();
                    Parent_.GotoNextPage();
                    Parent_.StartupWizardBackButton.Enabled = true;

                }
                catch (Exception err)
                {
                    LogComponent.logCritical(err, MethodBase.GetCurrentMethod().ToString());
                    LogComponent.logStack(err);

                }
            }

            /// <summary>
            /// Same sequence as the project button but sets ImportProject to false, which pages 2
            /// to 4 read when they paint to pick their headings, for example 'Import Directory' and
            /// 'Directory' on page 2.
            /// </summary>
            private void ImportWizardImportDirectoryButton_Click(object sender, EventArgs e)
            {
                try
                {
                    Parent_.ImportProject = false;
                    Parent_.InitializePanel2();
                    Parent_.GotoNextPage();
                    Parent_.StartupWizardBackButton.Enabled = true;
                }
                catch (Exception err)
                {
                    LogComponent.logCritical(err, MethodBase.GetCurrentMethod().ToString());
                    LogComponent.logStack(err);

                }
            }

            /// <summary>
            /// Draws back to front: white background, title, the orange band from y = 100 down with
            /// its dividing line, then the two option boxes with headings and descriptions, and
            /// last a one-pixel black frame. Later fills cover earlier ones, so this order has to
            /// be kept.
            /// </summary>
            private void PaintFunc(object sender, PaintEventArgs e)
            {
                try
                {
                    Graphics dc = e.Graphics;
                    dc.FillRectangle(Brushes.White, ClientRectangle);
                    dc.DrawString(TitleString_, TitleFont_, Brushes.Navy, TitlePos_);
                    dc.FillRectangle(OrangeBrush_, BackgroundRect_);
                    dc.DrawLine(MidnightBluePen_, TopLinePoint1_, TopLinePoint2_);
                    dc.FillRectangle(Brushes.WhiteSmoke, OptionOneRect_);
                    dc.DrawRectangle(MidnightBluePen_, OptionOneRect_);
                    dc.DrawString(OptionOneString_, OptionOneFont_, Brushes.MidnightBlue, OptionOnePos_);

                    string project = "Import an existing project";
                    Font projectFont = new Font(new FontFamily("Arial"), 15, FontStyle.Regular, GraphicsUnit.Pixel);
                    SizeF projectSize = TextRenderer.MeasureText(project, projectFont);
                    PointF projectPos = new PointF(OptionOneRect_.X + offset, OptionOneRect_.Y + 20);
                    dc.DrawString(project, projectFont, Brushes.Black, projectPos);
                    // White 3-pixel separator across the panel at y = 260, between the first box
                    // (y 110 to 250) and the second (y 270 to 430).
                    dc.DrawLine(new Pen(Brushes.White, 3), new Point(0, 260), new Point(ClientRectangle.Width, 260));
                    dc.FillRectangle(Brushes.WhiteSmoke, OptionTwoRect_);
                    dc.DrawRectangle(MidnightBluePen_, OptionTwoRect_);
                    Rectangle createButton = new Rectangle(new Point(40, 250), new Size(100, 100));
                    string open = "Import Directory";
                    Font openFont = new Font(new FontFamily("Arial"), 20, FontStyle.Bold, GraphicsUnit.Pixel);
                    SizeF openSize = TextRenderer.MeasureText(open, openFont);
                    // Places the second heading at (40, 310), inside the left part of the lower
                    // band beside the second option box.
                    PointF openPos = new PointF(createButton.Location.X, createButton.Y + 60);
                    dc.DrawString(open, openFont, Brushes.MidnightBlue, openPos);

                    string openDir = "Import an existing directory";
                    Font openDirFont = new Font(new FontFamily("Arial"), 15, FontStyle.Regular, GraphicsUnit.Pixel);
                    SizeF openDirSize = TextRenderer.MeasureText(openDir, openDirFont);
                    PointF openDirPos = new PointF(OptionTwoRect_.X + offset, OptionTwoRect_.Y + 20);
                    dc.DrawString(openDir, openDirFont, Brushes.Black, openDirPos);
                    Rectangle rect = ClientRectangle;
                    // DrawRectangle outlines width + 1 by height + 1 pixels, so shrinking the
                    // client rectangle by one keeps the right and bottom edges of the frame inside
                    // the panel.
                    rect.Width -= 1;
                    rect.Height -= 1;
                    dc.DrawRectangle(new Pen(Brushes.Black), rect);
                }
                catch (Exception err)
                {
                    LogComponent.logCritical(err, MethodBase.GetCurrentMethod().ToString());
                    LogComponent.logStack(err);

                }
            }

            private void InitializeComponent()
            {
                SuspendLayout();

                ResumeLayout(false);
            }
        }

        //**************************************************************
        // Page 2 object
        //**************************************************************
        public class Page2Panel : Panel
        {
            private Form1 TenaciousC_;
            private ImportWizard Parent_;
            private string TitleString_;        // Main title string
            private Font TitleFont_;            // Font for the title
            private SizeF TitleSize_;           // Size of the title font
            private PointF TitlePos_;           // X/Y position for title text
            public ComboBox CmbProjectTypes_;
            /// <summary>
            /// Folder the file lists are read from; starts as the process's current directory and
            /// is replaced by the Browse result or, in SetFileLists, by the text box content.
            /// </summary>
            private string ProjectPath_ = string.Empty;
            private string ProjectName_ = string.Empty;

            private Rectangle BackgroundRect_;
            private Pen MidnightBluePen_;
            private Point TopLinePoint1_;
            private Point TopLinePoint2_;

            private Rectangle OptionOneRect_;
            private Rectangle OptionTwoRect_;
            private string OptionOneString_;
            private Font OptionOneFont_;
            private Font ErrorFont_;
            private SizeF OptionOneSize_;
            private PointF OptionOnePos_;
            private PointF NameErrorPos_;
            private PointF PathErrorPos_;
            private Pen OrangePen_;
            private Pen RedPen_;
            private SolidBrush OrangeBrush_;
            private SolidBrush ErrorBrush_;
            private Label ProjectNameLabel_;
            private Label ProjectPathLabel_;
            public Label ProjectType_;
            /// <summary>
            /// This box sits under the 'Import Path:' label and holds the source folder;
            /// SetFileLists, BrowseButton_Click and GetProjectName all read or write it as that
            /// folder.
            /// </summary>
            public TextBox ProjectNameTextBox_;
            public TextBox ProjectPathTextBox_;

            private TextBox txtCurrentProjectPath_;
            private Label lblCurrentProjectPath_;
            private string NameErrorText_ = string.Empty;
            private string PathErrorText_ = string.Empty;
            private Button BrowseButton_;
            private CheckBox CreateDirectoryCheckBox_;
            private CheckBox chkImportToCurrentProject_;
            private bool InhibitPathTextBoxUpdate_;

            /// <summary>
            /// Full paths found by SetFileLists, in the order Directory.GetFiles returned them.
            /// Page3Panel shows them by position and CompileValidFiles maps checked rows back by
            /// the same index, so these lists must stay unchanged between PopulateListBoxes and the
            /// import.
            /// </summary>
            public List<string> lstCImportFiles_ = new List<string>();
            public List<string> lstHImportFiles_ = new List<string>();


            /// <summary>
            /// Builds the folder-selection page. The text box is placed 10 pixels right of the
            /// auto-sized label and 2 pixels higher so the text lines up, and Browse is
            /// right-aligned under it, its x being the box's right edge minus its 70-pixel width.
            /// InitGraphics runs last; it reads ClientRectangle and the wizard's ImportProject,
            /// which is still true when the wizard constructs this panel.
            /// </summary>
            public Page2Panel(Form1 tenaciousC, ImportWizard parent)
            {
                TenaciousC_ = tenaciousC;
                Parent_ = parent;

                BackColor = SystemColors.Window;
                Location = new Point(12, 13);
                Name = "Page2Panel";
                Size = new Size(575, 440);
                TabIndex = 1;
                this.Paint += new PaintEventHandler(PaintFunc);
                this.SetStyle(ControlStyles.UserPaint | ControlStyles.AllPaintingInWmPaint |
                                ControlStyles.DoubleBuffer, true);

                string dir = Directory.GetCurrentDirectory();
                ProjectPath_ = dir;

                ProjectPathLabel_ = new Label();
                ProjectPathLabel_.Text = "Import Path:";
                ProjectPathLabel_.Location = new Point(30, (200));
                ProjectPathLabel_.AutoSize = true;
                ProjectPathLabel_.BackColor = Color.WhiteSmoke;
                this.Controls.Add(ProjectPathLabel_);

                ProjectNameTextBox_ = new TextBox();
                ProjectNameTextBox_.Location = new Point(ProjectPathLabel_.Right + 10, ProjectPathLabel_.Location.Y - 2);
                ProjectNameTextBox_.Size = new Size(425, 20);
                ProjectNameTextBox_.Text = "";
                ProjectNameTextBox_.TabIndex = 1;
                this.Controls.Add(ProjectNameTextBox_);

                BrowseButton_ = new Button();
                BrowseButton_.Size = new Size(70, 30);
                BrowseButton_.Location = new Point(ProjectNameTextBox_.Right - BrowseButton_.Size.Width, ProjectNameTextBox_.Bottom + 10);
                BrowseButton_.Text = "Browse...";
                BrowseButton_.Click += BrowseButton_Click;
                BrowseButton_.TabIndex = 3;
                this.Controls.Add(BrowseButton_);
                InitGraphics();
            }

            /// <summary>
            /// Sets up the same header band as page 1 plus one wide box from (20, 150) with width
            /// 575 - 20 - 20 = 535 and height 230, and the positions of the red error text. The
            /// title and heading chosen here are replaced on every paint, but TitlePos_ keeps the
            /// centring computed for the string measured here.
            /// </summary>
            private void InitGraphics()
            {
                try
                {
                    TitleString_ = Parent_.ImportProject ? "Import Project" : "Select Directory";
                    TitleFont_ = new Font(new FontFamily("Arial"), 30, FontStyle.Bold, GraphicsUnit.Pixel);
                    TitleSize_ = TextRenderer.MeasureText(TitleString_, TitleFont_);
                    TitlePos_ = new PointF(ClientRectangle.Width / 2 - TitleSize_.Width / 2, 35);

                    OrangePen_ = new Pen(new SolidBrush(Color.FromArgb(255, 204, 102)));
                    RedPen_ = new Pen(new SolidBrush(Color.FromArgb(255, 0, 0)));
                    OrangeBrush_ = new SolidBrush(Color.FromArgb(255, 204, 102));
                    MidnightBluePen_ = new Pen(Brushes.MidnightBlue, 1);
                    TopLinePoint1_ = new Point(0, 100);
                    TopLinePoint2_ = new Point(ClientRectangle.Width, 100);
                    BackgroundRect_ = new Rectangle(new Point(0, 100), new Size(ClientRectangle.Width, ClientRectangle.Height - 100));
                    Point pointRectOne = new Point(20, 150);
                    Size sizeRectOne = new Size(ClientRectangle.Width - pointRectOne.X - 20, 230);
                    OptionOneRect_ = new Rectangle(pointRectOne, sizeRectOne);
                    OptionTwoRect_ = new Rectangle(new Point(ClientRectangle.Width / 2 - 20, 270), new Size(ClientRectangle.Width / 2 - 10, 160));
                    OptionOneString_ = Parent_.ImportProject ? "Project Name" : "Directory";

                    OptionOneFont_ = new Font(new FontFamily("Arial"), 20, FontStyle.Bold, GraphicsUnit.Pixel);
                    OptionOneSize_ = TextRenderer.MeasureText(OptionOneString_, OptionOneFont_);
                    OptionOnePos_ = new PointF(20, 110);
                    ErrorBrush_ = (SolidBrush)Brushes.Red;
                    ErrorFont_ = new Font(new FontFamily("Arial"), 15, FontStyle.Bold, GraphicsUnit.Pixel);
                    NameErrorPos_ = new PointF(90, 200);
                    PathErrorPos_ = new PointF(90, 280);
                }
                catch (Exception err)
                {
                    LogComponent.logCritical(err, MethodBase.GetCurrentMethod().ToString());
                    LogComponent.logStack(err);
                }
            }


            /// <summary>
            /// Empties both messages and repaints; PaintFunc draws them unconditionally, and an
            /// empty string draws nothing.
            /// </summary>
            public void ClearErrors()
            {
                try
                {
                    NameErrorText_ = string.Empty;
                    PathErrorText_ = string.Empty;

                    Invalidate();
                }
                catch (Exception err)
                {
                    LogComponent.logCritical(err, MethodBase.GetCurrentMethod().ToString());
                    LogComponent.logStack(err);
                }
            }

            /// <summary>
            /// Empties both path lists; SetFileLists only appends, so callers clear first to avoid
            /// duplicate rows when the same folder is listed again.
            /// </summary>
            public void ClearFileLists()
            {
                try
                {
                    lstCImportFiles_.Clear();
                    lstHImportFiles_.Clear();
                }
                catch (Exception err)
                {
                    LogComponent.logCritical(err, MethodBase.GetCurrentMethod().ToString());
                    LogComponent.logStack(err);
                }
            }
            /// <summary>
            /// Rebuilds the lists from the folder in the import-path box. Directory.GetFiles
            /// returns full paths; they are reduced to file names and rejoined with a backslash, so
            /// folder C:\Src containing a.h yields C:\Src\a.h. Headers are listed before sources.
            /// An empty box returns at once with the lists untouched.
            /// </summary>
            public void SetFileLists()
            {
                try
                {
                    ProjectPath_ = ProjectNameTextBox_.Text;
                    if (string.IsNullOrEmpty(ProjectPath_))
                    {
                        return;
                    }
                    // Errors while listing, such as a missing folder, a malformed path or denied
                    // access, are swallowed here without logging, so the lists keep whatever was
                    // added before the failure; if the header listing fails, no source files are
                    // added either.
                    try
                    {
                        List<string> dirContents = System.IO.Directory.GetFiles(ProjectPath_, "*.h")
                                     .Select(Path.GetFileName)
                                     .ToList();

                        foreach (string file in dirContents)
                        {
                            string prefix = ProjectPath_ + "\\";
                            string fileFullPath = prefix + file;
                            lstHImportFiles_.Add(fileFullPath);
                        }

                        List<string> dirContentsC = System.IO.Directory.GetFiles(ProjectPath_, "*.c")
                                     .Select(Path.GetFileName)
                                     .ToList();

                        foreach (string file in dirContentsC)
                        {
                            string prefix = ProjectPath_ + "\\";
                            string fileFullPath = prefix + file;
                            lstCImportFiles_.Add(fileFullPath);
                        }
                    }
                    catch (Exception)
                    {

                    }

                }
                catch (Exception err)
                {
                    LogComponent.logCritical(err, MethodBase.GetCurrentMethod().ToString());
                    LogComponent.logStack(err);
                }
            }

            /// <summary>
            /// Returns the folder text from the import-path box, which the wizard's validation
            /// treats as a name when validating this page.
            /// </summary>
            public string GetProjectName()
            {
                return ProjectNameTextBox_.Text;
            }

            public string GetProjectFullPath()
            {
                try
                {
                    string path = ProjectPathTextBox_.Text;
                    if (path[path.Length - 1] != '\\')
                        path += '\\';
                    path += ProjectNameTextBox_.Text;
                    path += ".proj";
                    return path;
                }
                catch (Exception err)
                {
                    LogComponent.logCritical(err, MethodBase.GetCurrentMethod().ToString());
                    LogComponent.logStack(err);
                }
                return string.Empty;
            }

            public string GetProjectPath()
            {
                return ProjectPathTextBox_.Text;
            }

            public bool CreateDirectory()
            {
                return CreateDirectoryCheckBox_.Checked;
            }

            /// <summary>
            /// Opens a folder picker starting at the last folder remembered in the main form's
            /// configuration, skipped while that value is empty. On OK it stores the choice back
            /// there, shows it in the path box and clears page 3's keep flag so the next visit to
            /// page 3 relists the new folder. Cancel changes nothing.
            /// </summary>
            private void BrowseButton_Click(object sender, EventArgs e)
            {
                try
                {
                    System.Windows.Forms.FolderBrowserDialog dlg = new System.Windows.Forms.FolderBrowserDialog();

                    dlg.Description = "Select folder.  A new project will be created from the *.c and *.h files";
                    dlg.ShowNewFolderButton = false;

                    if (TenaciousC_.ConfigSer_.LastSelectedFolder_ != string.Empty)
                    {
                        dlg.SelectedPath = TenaciousC_.ConfigSer_.LastSelectedFolder_;
                    }

                    DialogResult result = dlg.ShowDialog();

                    if (result == DialogResult.OK)
                    {
                        string selectedFolder = dlg.SelectedPath;
                        TenaciousC_.ConfigSer_.LastSelectedFolder_ = selectedFolder;
                        string selectedDir = selectedFolder;
                        ProjectPath_ = selectedFolder;
                        ProjectNameTextBox_.Text = selectedDir;
                        Parent_.Page3Panel_.PreserveFileList(false);
                    }
                }
                catch (Exception err)
                {
                    LogComponent.logCritical(err, MethodBase.GetCurrentMethod().ToString());
                    LogComponent.logStack(err);
                }
            }

            private void CreateDirectoryCheckBox_Click(object sender, EventArgs e)
            {
                try
                {
                    bool ValidateCreateDir = CreateDirectoryCheckBox_.Checked == true ? false : true;
                }
                catch (Exception err)
                {
                    LogComponent.logCritical(err, MethodBase.GetCurrentMethod().ToString());
                    LogComponent.logStack(err);
                }
            }

            /// <summary>
            /// Refreshes the title and heading from ImportProject on each paint ('Import Directory'
            /// and 'Directory' for a directory import), then draws the shared header band, the wide
            /// box and the two error strings at (90, 200) and (90, 280).
            /// </summary>
            private void PaintFunc(object sender, PaintEventArgs e)
            {
                try
                {
                    Graphics dc = e.Graphics;

                    TitleString_ = Parent_.ImportProject ? "Import Project" : "Import Directory";
                    OptionOneString_ = Parent_.ImportProject ? "Project Name" : "Directory";

                    dc.FillRectangle(Brushes.White, ClientRectangle);
                    dc.DrawString(TitleString_, TitleFont_, Brushes.Navy, TitlePos_);
                    dc.FillRectangle(OrangeBrush_, BackgroundRect_);
                    dc.DrawLine(MidnightBluePen_, TopLinePoint1_, TopLinePoint2_);
                    dc.FillRectangle(Brushes.WhiteSmoke, OptionOneRect_);
                    dc.DrawRectangle(MidnightBluePen_, OptionOneRect_);
                    dc.DrawString(OptionOneString_, OptionOneFont_, Brushes.MidnightBlue, OptionOnePos_);
                    dc.DrawString(NameErrorText_, ErrorFont_, ErrorBrush_, NameErrorPos_);
                    dc.DrawString(PathErrorText_, ErrorFont_, ErrorBrush_, PathErrorPos_);
                    Rectangle rect = ClientRectangle;
                    rect.Width -= 1;
                    rect.Height -= 1;
                    dc.DrawRectangle(new Pen(Brushes.Black), rect);
                }
                catch (Exception err)
                {
                    LogComponent.logCritical(err, MethodBase.GetCurrentMethod().ToString());
                    LogComponent.logStack(err);
                }
            }
        }

        /// <summary>
        /// Third page: shows the file names collected by page 2 in two checked lists, C sources on
        /// the left and headers on the right, and turns the checked rows back into full paths in
        /// lstCompiledProjFiles_ for the import step.
        /// </summary>
        public class Page3Panel : Panel
        {
            private Form1 TenaciousC_;
            private ImportWizard Parent_;
            private string TitleString_;        // Main title string
            private Font TitleFont_;            // Font for the title
            private SizeF TitleSize_;           // Size of the title font
            private PointF TitlePos_;           // X/Y position for title text
            private Pen OrangePen_;
            private SolidBrush OrangeBrush_;
            private Pen MidnightBluePen_;
            private Point TopLinePoint1_;
            private Point TopLinePoint2_;
            private Rectangle BackgroundRect_;
            private Rectangle OptionOneRect_;
            private Rectangle OptionTwoRect_;
            private string OptionOneString_;
            private Font OptionOneFont_;
            private SizeF OptionOneSize_;
            private PointF OptionOnePos_;
            private string OptionTwoString_;
            private PointF OptionTwoPos_;

            private CheckBox ckbSelectAll_ = new CheckBox();

            private CheckedListBox CLBCSourceFiles_ = new CheckedListBox();
            private CheckedListBox CLBHSourceFiles_ = new CheckedListBox();
            private Label LblCFiles = new Label();
            private Label LblHFiles = new Label();
            private Button ImportWizardImportDirectoryButton = new Button();
            private Button ImportWizardImportProjectButton = new Button();

            /// <summary>
            /// When true, InitializePanel2 and InitializePanel3 keep the current lists and check
            /// states instead of rebuilding them. InitializePanel4 sets it on reaching the last
            /// page; Browse on page 2 and Next from page 2 clear it.
            /// </summary>
            public bool IsListSet_;
            /// <summary>
            /// Full paths of the checked files, sources first and then headers; rebuilt from
            /// scratch by each CompileValidFiles call and read by the wizard's Import button.
            /// </summary>
            public List<string> lstCompiledProjFiles_ = new List<string>();
            public string ExtractedCFiles_ = "";
            public string ExtractedHFiles_ = "";

            /// <summary>
            /// Lays out the checked lists inside the wide box from InitGraphics, so that must run
            /// first. With the box at (20, 150) sized 535x230, the C label sits at (50, 170), each
            /// list is 200 pixels wide with its bottom at 380 - 30 = 350, Select All goes directly
            /// below the C list, and the header list copies that size at x = 50 + 200 + 60 = 310.
            /// </summary>
            public Page3Panel(Form1 tenaciousC, ImportWizard parent)
            {
                TenaciousC_ = tenaciousC;
                Parent_ = parent;
                BackColor = SystemColors.Window;
                Location = new Point(12, 13);
                Name = "Page3Panel";
                Size = new Size(575, 440);
                TabIndex = 1;
                this.Paint += new PaintEventHandler(PaintFunc);
                this.SetStyle(ControlStyles.UserPaint | ControlStyles.AllPaintingInWmPaint |
                                ControlStyles.DoubleBuffer, true);
                InitGraphics();


                LblCFiles.AutoSize = true;
                LblCFiles.Location = new Point(OptionOneRect_.X + 30, OptionOneRect_.Y + 20);
                LblCFiles.Text = "Source Files (.c)";
                LblCFiles.BackColor = Color.WhiteSmoke;
                CLBCSourceFiles_.Location = new Point(LblCFiles.Location.X, LblCFiles.Bottom + 5);
                CLBCSourceFiles_.Size = new Size(200, (OptionOneRect_.Bottom - CLBCSourceFiles_.Location.Y) - 30);
                CLBCSourceFiles_.SelectedValueChanged += CLBCSourceFiles__SelectedValueChanged;
                // A single click toggles a row's check instead of only selecting the row.
                CLBCSourceFiles_.CheckOnClick = true;

                LblHFiles.AutoSize = true;
                LblHFiles.Location = new Point(CLBCSourceFiles_.Right + 60, OptionOneRect_.Y + 20);
                LblHFiles.Text = "Header Files (.h)";
                LblHFiles.BackColor = Color.WhiteSmoke;
                CLBHSourceFiles_.Location = new Point(LblHFiles.Location.X, LblHFiles.Bottom + 5);
                CLBHSourceFiles_.Size = CLBCSourceFiles_.Size;
                CLBHSourceFiles_.SelectedValueChanged += CLBHSourceFiles__SelectedValueChanged;
                CLBHSourceFiles_.CheckOnClick = true;

                ckbSelectAll_.AutoSize = true;
                ckbSelectAll_.Text = "Select All";
                ckbSelectAll_.Location = new Point(CLBCSourceFiles_.Left, CLBCSourceFiles_.Bottom);
                ckbSelectAll_.CheckedChanged += ckbSelectAll__CheckedChanged;
                ckbSelectAll_.BackColor = Color.WhiteSmoke;

                Controls.Add(LblCFiles);
                Controls.Add(LblHFiles);
                Controls.Add(CLBCSourceFiles_);
                Controls.Add(CLBHSourceFiles_);
                Controls.Add(ckbSelectAll_);
            }
            /// <summary>
            /// Recomputes the checked-file list whenever the selection in a list moves;
            /// InitializePanel4 recomputes it again on arrival at page 4, so the list used for
            /// import reflects the check states at that moment.
            /// </summary>
            private void CLBCSourceFiles__SelectedValueChanged(object sender, EventArgs e)
            {
                CompileValidFiles();
            }
            private void CLBHSourceFiles__SelectedValueChanged(object sender, EventArgs e)
            {
                CompileValidFiles();
            }
            /// <summary>
            /// Same header band and wide box as page 2; the constructor needs OptionOneRect_ from
            /// here before it positions the lists.
            /// </summary>
            private void InitGraphics()
            {
                try
                {
                    TitleString_ = Parent_.ImportProject ? "Import Project" : "Import Directory";
                    TitleFont_ = new Font(new FontFamily("Arial"), 30, FontStyle.Bold, GraphicsUnit.Pixel);
                    TitleSize_ = TextRenderer.MeasureText(TitleString_, TitleFont_);
                    TitlePos_ = new PointF(ClientRectangle.Width / 2 - TitleSize_.Width / 2, 35);

                    OrangePen_ = new Pen(new SolidBrush(Color.FromArgb(255, 204, 102)));
                    OrangeBrush_ = new SolidBrush(Color.FromArgb(255, 204, 102));
                    MidnightBluePen_ = new Pen(Brushes.MidnightBlue, 1);
                    TopLinePoint1_ = new Point(0, 100);
                    TopLinePoint2_ = new Point(ClientRectangle.Width, 100);
                    BackgroundRect_ = new Rectangle(new Point(0, 100), new Size(ClientRectangle.Width, ClientRectangle.Height - 100));
                    Point pointRectOne = new Point(20, 150);
                    Size sizeRectOne = new Size(ClientRectangle.Width - pointRectOne.X - 20, 230);
                    OptionOneRect_ = new Rectangle(pointRectOne, sizeRectOne);
                    OptionTwoRect_ = new Rectangle(new Point(ClientRectangle.Width / 2 - 20, 270), new Size(ClientRectangle.Width / 2 - 10, 160));
                    OptionOneString_ = Parent_.ImportProject ? "Project Name" : "Directory";

                    OptionOneFont_ = new Font(new FontFamily("Arial"), 20, FontStyle.Bold, GraphicsUnit.Pixel);
                    OptionOneSize_ = TextRenderer.MeasureText(OptionOneString_, OptionOneFont_);
                    OptionOnePos_ = new PointF(20, 110);
                }
                catch (Exception err)
                {
                    LogComponent.logCritical(err, MethodBase.GetCurrentMethod().ToString());
                    LogComponent.logStack(err);
                }
            }

            /// <summary>
            /// Always shows 'Verify Files' and 'Select Files to Import', whatever ImportProject is;
            /// the title is still drawn at the position centred for the string measured in
            /// InitGraphics.
            /// </summary>
            private void PaintFunc(object sender, PaintEventArgs e)
            {
                try
                {
                    Graphics dc = e.Graphics;

                    TitleString_ = "Verify Files";
                    OptionOneString_ = "Select Files to Import";

                    dc.FillRectangle(Brushes.White, ClientRectangle);
                    dc.DrawString(TitleString_, TitleFont_, Brushes.Navy, TitlePos_);
                    dc.FillRectangle(OrangeBrush_, BackgroundRect_);
                    dc.DrawLine(MidnightBluePen_, TopLinePoint1_, TopLinePoint2_);
                    dc.FillRectangle(Brushes.WhiteSmoke, OptionOneRect_);
                    dc.DrawRectangle(MidnightBluePen_, OptionOneRect_);
                    dc.DrawString(OptionOneString_, OptionOneFont_, Brushes.MidnightBlue, OptionOnePos_);
                    Rectangle rect = ClientRectangle;
                    rect.Width -= 1;
                    rect.Height -= 1;
                    dc.DrawRectangle(new Pen(Brushes.Black), rect);
                }
                catch (Exception err)
                {
                    LogComponent.logCritical(err, MethodBase.GetCurrentMethod().ToString());
                    LogComponent.logStack(err);
                }
            }

            /// <summary>
            /// Fills both lists from page 2's paths, showing only the name the main form's
            /// GetFileName returns for each, in the same order, so row i corresponds to
            /// lstCImportFiles_[i] or lstHImportFiles_[i].
            /// </summary>
            public void PopulateListBoxes()
            {
                try
                {
                    List<string> lstCFiles = new List<string>();
                    List<string> lstHFiles = new List<string>();

                    CLBCSourceFiles_.Items.Clear();
                    CLBHSourceFiles_.Items.Clear();
                    // Forcing Select All off first guarantees that switching it on at the end
                    // raises CheckedChanged even when it was already on, so every new row gets
                    // checked and the compiled list is rebuilt.
                    ckbSelectAll_.Checked = false;

                    foreach (string item in Parent_.Page2Panel_.lstCImportFiles_)
                        lstCFiles.Add(TenaciousC_.GetFileName(item));

                    foreach (string item in Parent_.Page2Panel_.lstHImportFiles_)
                        lstHFiles.Add(TenaciousC_.GetFileName(item));

                    CLBCSourceFiles_.Items.AddRange(lstCFiles.ToArray());
                    CLBHSourceFiles_.Items.AddRange(lstHFiles.ToArray());
                    ckbSelectAll_.Checked = true;
                }
                catch (Exception err)
                {
                    LogComponent.logCritical(err, MethodBase.GetCurrentMethod().ToString());
                    LogComponent.logStack(err);
                }
            }

            /// <summary>
            /// Walks each list by row index and copies the full path at that index from page 2's
            /// matching list when the row is checked. Example: source rows a.c and b.c with only
            /// b.c checked, plus a checked header row x.h, yield [full path of b.c, full path of
            /// x.h]. The index mapping holds only while page 2's lists have the rows
            /// PopulateListBoxes was given; any exception is logged and leaves the list as far as
            /// it got.
            /// </summary>
            public void CompileValidFiles()
            {
                try
                {
                    int idx = 0;
                    lstCompiledProjFiles_.Clear();

                    for (idx = 0; idx < CLBCSourceFiles_.Items.Count; ++idx)
                    {
                        if (CLBCSourceFiles_.GetItemCheckState(idx) == CheckState.Checked)
                        {
                            lstCompiledProjFiles_.Add(Parent_.Page2Panel_.lstCImportFiles_[idx]);
                        }

                    }
                    for (idx = 0; idx < CLBHSourceFiles_.Items.Count; ++idx)
                    {
                        if (CLBHSourceFiles_.GetItemCheckState(idx) == CheckState.Checked)
                        {
                            lstCompiledProjFiles_.Add(Parent_.Page2Panel_.lstHImportFiles_[idx]);
                        }
                    }
                }
                catch (Exception err)
                {
                    LogComponent.logCritical(err, MethodBase.GetCurrentMethod().ToString());
                    LogComponent.logStack(err);
                }
            }
            /// <summary>
            /// Applies the Select All state to every row of both lists, so unticking it clears
            /// every check, then rebuilds the compiled list.
            /// </summary>
            private void ckbSelectAll__CheckedChanged(object sender, EventArgs e)
            {
                try
                {
                    int idx = 0;

                    for (idx = 0; idx < CLBCSourceFiles_.Items.Count; ++idx)
                    {
                        CLBCSourceFiles_.SetItemChecked(idx, ckbSelectAll_.Checked);
                    }
                    for (idx = 0; idx < CLBHSourceFiles_.Items.Count; ++idx)
                    {
                        CLBHSourceFiles_.SetItemChecked(idx, ckbSelectAll_.Checked);
                    }

                    CompileValidFiles();
                }
                catch (Exception err)
                {
                    LogComponent.logCritical(err, MethodBase.GetCurrentMethod().ToString());
                    LogComponent.logStack(err);
                }
            }
            /// <summary>
            /// Sets IsListSet_; passing false makes the next InitializePanel3 relist the folder and
            /// refill the boxes, discarding the current check states.
            /// </summary>
            public void PreserveFileList(bool blnSave)
            {
                IsListSet_ = blnSave;
            }
        }

        /// <summary>
        /// Fourth page: chooses the destination, either the project already open in the main form
        /// or a new project with a name and folder, and shows name and path problems found by the
        /// wizard's validation in red text below the path box.
        /// </summary>
        public class Page4Panel : Panel
        {
            private Form1 TenaciousC_;
            private ImportWizard Parent_;
            private string TitleString_;        // Main title string
            private Font TitleFont_;            // Font for the title
            private SizeF TitleSize_;           // Size of the title font
            private PointF TitlePos_;           // X/Y position for title text
            public ComboBox CmbProjectTypes_;
            /// <summary>
            /// Base folder for a new project without the project-name segment; txtNewProjectPath_
            /// shows it with the name appended while Create Project Directory is ticked.
            /// </summary>
            private string ProjectPath_ = string.Empty;
            private string ProjectName_ = string.Empty;

            private Rectangle BackgroundRect_;
            private Pen MidnightBluePen_;
            private Point TopLinePoint1_;
            private Point TopLinePoint2_;

            private Rectangle OptionOneRect_;
            private Rectangle OptionTwoRect_;
            private string OptionOneString_;
            private Font OptionOneFont_;
            private Font ErrorFont_;
            private SizeF OptionOneSize_;
            private PointF OptionOnePos_;
            private PointF NameErrorPos_;
            private PointF PathErrorPos_;
            private Pen OrangePen_;
            private Pen RedPen_;
            private SolidBrush OrangeBrush_;
            private SolidBrush ErrorBrush_;
            public Label ProjectType_ = new Label();
            /// <summary>
            /// Set by the name handler just before it writes the path box, so the path handler
            /// ignores that one programmatic change and does not re-derive ProjectPath_ from it.
            /// </summary>
            private bool InhibitPathTextBoxUpdate_;
            private Label lblCurrentProjectName_ = new Label();
            public TextBox txtCurrentProjectName_ = new TextBox();
            private Label ProjectPathLabel_ = new Label();
            private TextBox txtCurrentProjectPath_ = new TextBox();
            private Label lblCurrentProjectPath_ = new Label();
            public CheckBox chkImportToCurrentProject_ = new CheckBox();
            private Label lblNewProjectHeading_ = new Label();

            private Label lblNewProjectName_ = new Label();
            private TextBox txtNewProjectName_ = new TextBox();
            private Label lblNewProjectPath_ = new Label();
            private TextBox txtNewProjectPath_ = new TextBox();
            private string NameErrorText_ = string.Empty;
            private string PathErrorText_ = string.Empty;
            private Button BrowseButton_ = new Button();
            private CheckBox CreateDirectoryCheckBox_ = new CheckBox();

            /// <summary>
            /// Builds the destination page. ProjectPath_ defaults to the working directory, or to
            /// the open project's directory when the main form reports a project open, and the
            /// current-project boxes are filled from the main form's settings. fCheckControls is
            /// true to match the unticked 'Import Files to Current Project' box, so current-project
            /// controls start disabled and new-project controls enabled.
            /// </summary>
            public Page4Panel(Form1 tenaciousC, ImportWizard parent)
            {
                TenaciousC_ = tenaciousC;
                Parent_ = parent;

                BackColor = SystemColors.Window;
                Location = new Point(12, 13);
                Name = "Page4Panel";
                Size = new Size(575, 440);
                TabIndex = 1;
                this.Paint += new PaintEventHandler(PaintFunc);
                this.SetStyle(ControlStyles.UserPaint | ControlStyles.AllPaintingInWmPaint |
                                ControlStyles.DoubleBuffer, true);

                string dir = Directory.GetCurrentDirectory();
                ProjectPath_ = dir;

                Font verifyFont = lblCurrentProjectName_.Font;
                string curProjectNameString = "Name:";
                string curProjectPathString = "Path:";
                Size curProjectSizeName = TextRenderer.MeasureText(curProjectNameString, verifyFont);
                Size curProjectSizePath = TextRenderer.MeasureText(curProjectPathString, verifyFont);
                bool fCheckControls = false;

                // Text boxes start at the wider of the 'Name:' and 'Path:' widths plus 5 pixels
                // from the label's left edge, so all four boxes line up in one column.
                int offset = Math.Max(curProjectSizeName.Width, curProjectSizePath.Width);


                if (TenaciousC_.ProjWin_.IsProjOpen_)
                {
                    txtCurrentProjectName_.Text = tenaciousC.ProjectSettings_.ProjectName_;
                    txtCurrentProjectPath_.Text = TenaciousC_.GetCurrentProjectDirectory(TenaciousC_.ProjectSettings_.ProjectNameFullPath_);
                    ProjectPath_ = txtCurrentProjectPath_.Text;
                }

                chkImportToCurrentProject_.Checked = false;
                fCheckControls = true;

                chkImportToCurrentProject_.Location = new Point(30, 160);
                chkImportToCurrentProject_.AutoSize = true;
                chkImportToCurrentProject_.Text = "Import Files to Current Project";
                chkImportToCurrentProject_.BackColor = Color.WhiteSmoke;
                chkImportToCurrentProject_.Click += chkImportToCurrentProject__Click;
                Controls.Add(chkImportToCurrentProject_);

                lblCurrentProjectName_.Text = "Name:";
                lblCurrentProjectName_.AutoSize = true;
                lblCurrentProjectName_.Location = new Point(chkImportToCurrentProject_.Left, chkImportToCurrentProject_.Bottom + 20);
                lblCurrentProjectName_.Size = new Size(40, 20);
                lblCurrentProjectName_.BackColor = Color.WhiteSmoke;
                lblCurrentProjectName_.Enabled = !fCheckControls;
                Controls.Add(lblCurrentProjectName_);

                txtCurrentProjectName_.Location = new Point(offset + lblCurrentProjectName_.Left + 5, lblCurrentProjectName_.Top - 2);
                txtCurrentProjectName_.Size = new Size(380, 20);
                txtCurrentProjectName_.ReadOnly = true;
                txtCurrentProjectName_.TabIndex = 1;
                txtCurrentProjectName_.Enabled = !fCheckControls;
                Controls.Add(txtCurrentProjectName_);

                lblCurrentProjectPath_.Text = "Path:";
                lblCurrentProjectPath_.AutoSize = true;
                lblCurrentProjectPath_.Location = new Point(chkImportToCurrentProject_.Left, txtCurrentProjectName_.Bottom + 10);
                lblCurrentProjectPath_.Size = new Size(40, 20);
                lblCurrentProjectPath_.BackColor = Color.WhiteSmoke;
                lblCurrentProjectPath_.Enabled = !fCheckControls;
                Controls.Add(lblCurrentProjectPath_);

                txtCurrentProjectPath_.Location = new Point(offset + lblCurrentProjectName_.Left + 5, lblCurrentProjectPath_.Top - 2);
                txtCurrentProjectPath_.Size = new Size(380, 20);
                txtCurrentProjectPath_.Text = ProjectPath_;
                txtCurrentProjectPath_.ReadOnly = true;
                txtCurrentProjectPath_.TabIndex = 1;
                txtCurrentProjectPath_.Enabled = !fCheckControls;
                Controls.Add(txtCurrentProjectPath_);

                // At 120 DPI the section heading sits 20 pixels below the current-project path box
                // instead of 30; the later scaled branches likewise enlarge the Browse button to
                // 30 pixels high and move Create Project Directory.
                if (Parent_.IsScaled_)
                {
                    lblNewProjectHeading_.Location = new Point(chkImportToCurrentProject_.Left, txtCurrentProjectPath_.Bottom + 20);
                }
                else
                {
                    lblNewProjectHeading_.Location = new Point(chkImportToCurrentProject_.Left, txtCurrentProjectPath_.Bottom + 30);
                }

                lblNewProjectHeading_.AutoSize = true;
                lblNewProjectHeading_.Text = "Create New Project";
                lblNewProjectHeading_.BackColor = Color.WhiteSmoke;
                lblNewProjectHeading_.Enabled = fCheckControls;
                Controls.Add(lblNewProjectHeading_);

                lblNewProjectName_.Location = new Point(lblCurrentProjectName_.Left, lblNewProjectHeading_.Bottom + 20);
                lblNewProjectName_.AutoSize = true;
                lblNewProjectName_.Text = "Name:";
                lblNewProjectName_.BackColor = Color.WhiteSmoke;
                lblNewProjectName_.Enabled = fCheckControls;
                Controls.Add(lblNewProjectName_);

                txtNewProjectName_.Location = new Point(offset + lblCurrentProjectName_.Left + 5, lblNewProjectName_.Top - 2);
                txtNewProjectName_.Size = new Size(380, 20);
                // '<Name>' is a starting value that name validation rejects, since '<' and '>' are
                // among the invalid file-name characters on Windows.
                txtNewProjectName_.Text = "<Name>";
                txtNewProjectName_.Enabled = fCheckControls;
                txtNewProjectName_.TextChanged += txtNewProjectName__TextChanged;
                Controls.Add(txtNewProjectName_);

                lblNewProjectPath_.Location = new Point(lblCurrentProjectName_.Left, txtNewProjectName_.Bottom + 5);
                lblNewProjectPath_.AutoSize = true;
                lblNewProjectPath_.Text = "Path:";
                lblNewProjectPath_.Enabled = fCheckControls;
                lblNewProjectPath_.BackColor = Color.WhiteSmoke;
                Controls.Add(lblNewProjectPath_);

                txtNewProjectPath_.Location = new Point(offset + lblCurrentProjectName_.Left + 5, lblNewProjectPath_.Top - 2);
                txtNewProjectPath_.Size = new Size(380, 20);
                txtNewProjectPath_.Enabled = fCheckControls;
                // The handler is attached before the starting path is assigned below, so that
                // assignment already runs it.
                txtNewProjectPath_.TextChanged += txtNewProjectPath__TextChanged;
                Controls.Add(txtNewProjectPath_);


                BrowseButton_.Location = new Point(txtNewProjectPath_.Right + 10, txtNewProjectPath_.Top);
                if (Parent_.IsScaled_)
                {
                    BrowseButton_.Size = new Size(70, 30);
                }
                else
                {
                    BrowseButton_.Size = new Size(70, 20);
                }

                BrowseButton_.Text = "Browse...";
                BrowseButton_.Click += BrowseButton_Click;
                BrowseButton_.TabIndex = 3;
                BrowseButton_.Enabled = fCheckControls;
                Controls.Add(BrowseButton_);

                CreateDirectoryCheckBox_.AutoSize = true;
                if (Parent_.IsScaled_)
                {
                    CreateDirectoryCheckBox_.Location = new Point(BrowseButton_.Right - CreateDirectoryCheckBox_.Width - 160, txtNewProjectPath_.Bottom + 3);
                }
                else
                {
                    CreateDirectoryCheckBox_.Location = new Point(BrowseButton_.Right - CreateDirectoryCheckBox_.Width - 20, BrowseButton_.Bottom + 5);
                }
                CreateDirectoryCheckBox_.Text = "Create Project Directory";
                CreateDirectoryCheckBox_.Checked = true;
                CreateDirectoryCheckBox_.BackColor = Color.WhiteSmoke;
                CreateDirectoryCheckBox_.Enabled = fCheckControls;
                CreateDirectoryCheckBox_.Click += CreateDirectoryCheckBox_Click;
                Controls.Add(CreateDirectoryCheckBox_);

                // Sets the starting path to ProjectPath_ plus '\<Name>' because Create Project
                // Directory starts ticked. This fires txtNewProjectPath__TextChanged with the
                // inhibit flag clear; the last segment equals the name box, so ProjectPath_ is set
                // back to the same base and stays unchanged.
                txtNewProjectPath_.Text = ProjectPath_ + (CreateDirectoryCheckBox_.Checked ? "\\" + txtNewProjectName_.Text : "");

                // Runs after the controls are placed because NameErrorPos_ is taken from
                // txtNewProjectPath_'s left and bottom edges.
                InitGraphics();
            }

            /// <summary>
            /// Same header band and wide box as pages 2 and 3. Both error positions share the spot
            /// 5 pixels under the new-project path box; that works because ValidateProject stops at
            /// the first failure, so after ClearErrors at most one message is set.
            /// </summary>
            private void InitGraphics()
            {
                try
                {
                    TitleString_ = Parent_.ImportProject ? "Import Project" : "Import Directory";
                    TitleFont_ = new Font(new FontFamily("Arial"), 30, FontStyle.Bold, GraphicsUnit.Pixel);
                    TitleSize_ = TextRenderer.MeasureText(TitleString_, TitleFont_);
                    TitlePos_ = new PointF(ClientRectangle.Width / 2 - TitleSize_.Width / 2, 35);

                    OrangePen_ = new Pen(new SolidBrush(Color.FromArgb(255, 204, 102)));
                    RedPen_ = new Pen(new SolidBrush(Color.FromArgb(255, 0, 0)));
                    OrangeBrush_ = new SolidBrush(Color.FromArgb(255, 204, 102));
                    MidnightBluePen_ = new Pen(Brushes.MidnightBlue, 1);
                    TopLinePoint1_ = new Point(0, 100);
                    TopLinePoint2_ = new Point(ClientRectangle.Width, 100);
                    BackgroundRect_ = new Rectangle(new Point(0, 100), new Size(ClientRectangle.Width, ClientRectangle.Height - 100));
                    Point pointRectOne = new Point(20, 150);
                    Size sizeRectOne = new Size(ClientRectangle.Width - pointRectOne.X - 20, 230);
                    OptionOneRect_ = new Rectangle(pointRectOne, sizeRectOne);
                    OptionTwoRect_ = new Rectangle(new Point(ClientRectangle.Width / 2 - 20, 270), new Size(ClientRectangle.Width / 2 - 10, 160));
                    OptionOneString_ = Parent_.ImportProject ? "Project Name" : "Directory";

                    OptionOneFont_ = new Font(new FontFamily("Arial"), 20, FontStyle.Bold, GraphicsUnit.Pixel);
                    OptionOneSize_ = TextRenderer.MeasureText(OptionOneString_, OptionOneFont_);
                    OptionOnePos_ = new PointF(20, 110);
                    ErrorBrush_ = (SolidBrush)Brushes.Red;
                    ErrorFont_ = new Font(new FontFamily("Arial"), 15, FontStyle.Bold, GraphicsUnit.Pixel);
                    NameErrorPos_ = new PointF(txtNewProjectPath_.Left, txtNewProjectPath_.Bottom + 5);
                    PathErrorPos_ = NameErrorPos_;
                }
                catch (Exception err)
                {
                    LogComponent.logCritical(err, MethodBase.GetCurrentMethod().ToString());
                    LogComponent.logStack(err);
                }
            }


            /// <summary>
            /// Enables exactly one of the two groups: the current-project labels and boxes get the
            /// opposite of enable, while the new-project heading, fields, Browse and Create Project
            /// Directory get enable itself.
            /// </summary>
            public void SetNewProjectControlsEnables(bool enable)
            {
                try
                {
                    lblCurrentProjectPath_.Enabled = !enable;
                    lblCurrentProjectName_.Enabled = !enable;
                    txtCurrentProjectPath_.Enabled = !enable;
                    txtCurrentProjectName_.Enabled = !enable;

                    lblNewProjectHeading_.Enabled = enable;
                    lblNewProjectName_.Enabled = enable;
                    lblNewProjectPath_.Enabled = enable;
                    txtNewProjectName_.Enabled = enable;
                    txtNewProjectPath_.Enabled = enable;
                    BrowseButton_.Enabled = enable;
                    CreateDirectoryCheckBox_.Enabled = enable;
                }
                catch (Exception err)
                {
                    LogComponent.logCritical(err, MethodBase.GetCurrentMethod().ToString());
                    LogComponent.logStack(err);
                }
            }

            /// <summary>
            /// Empties both messages and repaints; the Import button calls it before and after
            /// validation so old messages do not linger.
            /// </summary>
            public void ClearErrors()
            {
                try
                {
                    NameErrorText_ = string.Empty;
                    PathErrorText_ = string.Empty;

                    Invalidate();
                }
                catch (Exception err)
                {
                    LogComponent.logCritical(err, MethodBase.GetCurrentMethod().ToString());
                    LogComponent.logStack(err);
                }
            }

            /// <summary>
            /// Sets the name message and repaints; the message stays until the next ClearErrors.
            /// </summary>
            public void OnNameContainsSpaces()
            {
                try
                {
                    NameErrorText_ = "Sorry, project name cannot contain spaces.";
                    Invalidate();
                }
                catch (Exception err)
                {
                    LogComponent.logCritical(err, MethodBase.GetCurrentMethod().ToString());
                    LogComponent.logStack(err);
                }
            }

            public void OnPathContainsSpaces()
            {
                try
                {
                    PathErrorText_ = "Sorry, project path cannot contains spaces.";
                    Invalidate();
                }
                catch (Exception err)
                {
                    LogComponent.logCritical(err, MethodBase.GetCurrentMethod().ToString());
                    LogComponent.logStack(err);
                }
            }

            /// <summary>
            /// Appends each offending character after a space, in the order ValidateString found
            /// them, which follows the invalid-character table rather than the input. For bad
            /// characters '&lt;' and '&gt;' the text becomes 'Invalid characters in name: &lt;
            /// &gt;'.
            /// </summary>
            public void OnNameContainsInvalidChars(List<char> badChars)
            {
                try
                {
                    NameErrorText_ = "Invalid characters in name:";
                    foreach (char bad in badChars)
                        NameErrorText_ += " " + bad.ToString();
                    Invalidate();
                }
                catch (Exception err)
                {
                    LogComponent.logCritical(err, MethodBase.GetCurrentMethod().ToString());
                    LogComponent.logStack(err);
                }
            }

            /// <summary>
            /// Same format as the name variant, listing characters taken from
            /// Path.GetInvalidPathChars.
            /// </summary>
            public void OnPathContainsInvalidChars(List<char> badChars)
            {
                try
                {
                    PathErrorText_ = "Invalid characters in path:";
                    foreach (char bad in badChars)
                        PathErrorText_ += " " + bad.ToString();

                    Invalidate();
                }
                catch (Exception err)
                {
                    LogComponent.logCritical(err, MethodBase.GetCurrentMethod().ToString());
                    LogComponent.logStack(err);
                }
            }

            /// <summary>
            /// Returns the name from whichever group the current-project checkbox selects; the
            /// Import button validates this value.
            /// </summary>
            public string GetProjectName()
            {
                try
                {
                    return chkImportToCurrentProject_.Checked ? txtCurrentProjectName_.Text : txtNewProjectName_.Text;
                }
                catch (Exception err)
                {
                    LogComponent.logCritical(err, MethodBase.GetCurrentMethod().ToString());
                    LogComponent.logStack(err);
                }
                return string.Empty;
            }

            /// <summary>
            /// Builds the .proj file path from the selected folder and name, adding a backslash
            /// only when the folder lacks one: folder C:\Work\Demo and name Demo give
            /// C:\Work\Demo\Demo.proj. An empty folder makes the last-character index -1; the
            /// exception is logged and an empty string returned.
            /// </summary>
            public string GetProjectFullPath()
            {
                try
                {
                    string path = GetProjectPath();
                    if (path[path.Length - 1] != '\\')
                        path += '\\';
                    path += GetProjectName();
                    path += ".proj";
                    return path;
                }
                catch (Exception err)
                {
                    LogComponent.logCritical(err, MethodBase.GetCurrentMethod().ToString());
                    LogComponent.logStack(err);
                }
                return string.Empty;
            }

            /// <summary>
            /// Returns the folder from whichever group the current-project checkbox selects;
            /// CreateNewPaths and the copy step use it as the destination directory.
            /// </summary>
            public string GetProjectPath()
            {
                try
                {
                    return chkImportToCurrentProject_.Checked ? txtCurrentProjectPath_.Text : txtNewProjectPath_.Text;
                }
                catch (Exception err)
                {
                    LogComponent.logCritical(err, MethodBase.GetCurrentMethod().ToString());
                    LogComponent.logStack(err);

                }

                return string.Empty;
            }

            public bool CreateDirectory()
            {
                return CreateDirectoryCheckBox_.Checked;
            }

            /// <summary>
            /// Runs on click, after the checkbox has toggled, so ticking it passes false and
            /// disables the new-project group.
            /// </summary>
            private void chkImportToCurrentProject__Click(object sender, EventArgs e)
            {
                try
                {
                    SetNewProjectControlsEnables(!chkImportToCurrentProject_.Checked);
                }
                catch (Exception err)
                {
                    LogComponent.logCritical(err, MethodBase.GetCurrentMethod().ToString());
                    LogComponent.logStack(err);

                }
            }

            /// <summary>
            /// While Create Project Directory is ticked, rewrites the path box as ProjectPath_ plus
            /// the name, inserting a backslash only when ProjectPath_ is non-empty and lacks one;
            /// the last assignment's value is what remains. Example: ProjectPath_ C:\Work and name
            /// Demo give C:\Work\Demo. With the box unticked the name does not affect the path.
            /// </summary>
            private void txtNewProjectName__TextChanged(object sender, EventArgs e)
            {
                try
                {
                    if (CreateDirectoryCheckBox_.Checked)
                    {
                        InhibitPathTextBoxUpdate_ = true;
                        string path = ProjectPath_;
                        if (path.Length > 0 && path[path.Length - 1] != '\\')
                            path += "\\";
                        path += txtNewProjectName_.Text;
                        txtNewProjectPath_.Text = ProjectPath_ + "\\" + txtNewProjectName_.Text;
                        txtNewProjectPath_.Text = path;
                    }
                }
                catch (Exception err)
                {
                    LogComponent.logCritical(err, MethodBase.GetCurrentMethod().ToString());
                    LogComponent.logStack(err);
                }
            }

            /// <summary>
            /// For a change made with Create Project Directory ticked, recovers the base folder:
            /// when the text after the last backslash equals the project name it is stripped,
            /// otherwise the whole text becomes the base. With name Demo, typing D:\Src\Demo sets
            /// ProjectPath_ to D:\Src, while D:\Src\Other sets it to D:\Src\Other. With the box
            /// unticked ProjectPath_ is left alone.
            /// </summary>
            private void txtNewProjectPath__TextChanged(object sender, EventArgs e)
            {
                try
                {
                    if (InhibitPathTextBoxUpdate_)
                    {
                        InhibitPathTextBoxUpdate_ = false;
                        return;
                    }

                    if (CreateDirectoryCheckBox_.Checked)
                    {
                        int slash = txtNewProjectPath_.Text.LastIndexOf("\\");
                        if (slash != -1)
                        {
                            string sub = txtNewProjectPath_.Text.Substring(slash + 1);
                            if (sub == txtNewProjectName_.Text)
                                ProjectPath_ = txtNewProjectPath_.Text.Substring(0, slash);
                            else
                                ProjectPath_ = txtNewProjectPath_.Text;
                        }
                        else
                        {
                            ProjectPath_ = txtNewProjectPath_.Text;
                        }
                    }
                }
                catch (Exception err)
                {
                    LogComponent.logCritical(err, MethodBase.GetCurrentMethod().ToString());
                    LogComponent.logStack(err);
                }
            }

            /// <summary>
            /// Stores the picked folder as the new base and reruns the name handler to show base
            /// plus name in the path box; that refresh happens only while Create Project Directory
            /// is ticked. Cancel changes nothing.
            /// </summary>
            private void BrowseButton_Click(object sender, EventArgs e)
            {
                try
                {
                    System.Windows.Forms.FolderBrowserDialog dlg = new System.Windows.Forms.FolderBrowserDialog();
                    if (dlg.ShowDialog() == System.Windows.Forms.DialogResult.OK)
                    {
                        ProjectPath_ = dlg.SelectedPath;
                        txtNewProjectName__TextChanged(sender, e);
                    }
                }
                catch (Exception err)
                {
                    LogComponent.logCritical(err, MethodBase.GetCurrentMethod().ToString());
                    LogComponent.logStack(err);
                }
            }

            private void CreateDirectoryCheckBox_Click(object sender, EventArgs e)
            {
                try
                {
                    bool ValidateCreateDir = CreateDirectoryCheckBox_.Checked == true ? false : true;
                }
                catch (Exception err)
                {
                    LogComponent.logCritical(err, MethodBase.GetCurrentMethod().ToString());
                    LogComponent.logStack(err);
                }
            }

            /// <summary>
            /// Titles follow ImportProject ('Import Files' and 'Choose Action' for a directory
            /// import); the two error strings are drawn at the same point below the new-project
            /// path box.
            /// </summary>
            private void PaintFunc(object sender, PaintEventArgs e)
            {
                try
                {
                    Graphics dc = e.Graphics;

                    TitleString_ = Parent_.ImportProject ? "Import Project" : "Import Files";
                    OptionOneString_ = Parent_.ImportProject ? "Project Name" : "Choose Action";

                    dc.FillRectangle(Brushes.White, ClientRectangle);
                    dc.DrawString(TitleString_, TitleFont_, Brushes.Navy, TitlePos_);
                    dc.FillRectangle(OrangeBrush_, BackgroundRect_);
                    dc.DrawLine(MidnightBluePen_, TopLinePoint1_, TopLinePoint2_);
                    dc.FillRectangle(Brushes.WhiteSmoke, OptionOneRect_);
                    dc.DrawRectangle(MidnightBluePen_, OptionOneRect_);
                    dc.DrawString(OptionOneString_, OptionOneFont_, Brushes.MidnightBlue, OptionOnePos_);
                    dc.DrawString(NameErrorText_, ErrorFont_, ErrorBrush_, NameErrorPos_);
                    dc.DrawString(PathErrorText_, ErrorFont_, ErrorBrush_, PathErrorPos_);
                    Rectangle rect = ClientRectangle;
                    rect.Width -= 1;
                    rect.Height -= 1;
                    dc.DrawRectangle(new Pen(Brushes.Black), rect);
                }
                catch (Exception err)
                {
                    LogComponent.logCritical(err, MethodBase.GetCurrentMethod().ToString());
                    LogComponent.logStack(err);
                }
            }
        }
        //**************************************************************
        // Private Variables
        //**************************************************************

        public Button StartupWizardNextButton;
        public Button ImportWizardImportButton;
        public Button StartupWizardBackButton;
        public Button StartupWizardCloseButton;
        private Form1 TenaciousC_;
        private Page1Panel Page1Panel_;
        private Page2Panel Page2Panel_;
        private Page3Panel Page3Panel_;
        private Page4Panel Page4Panel_;

        /// <summary>
        /// Pages in navigation order; CurrentPage_ is an index into this list, 0 for the opening
        /// page through 3 for the destination page.
        /// </summary>
        private List<Panel> LstPages_ = new List<Panel>();
        private int CurrentPage_;
        /// <summary>
        /// True only when the horizontal DPI measured at construction is exactly 120; the panels
        /// use it to pick tighter offsets and taller buttons.
        /// </summary>
        private bool IsScaled_;
        /// <summary>
        /// Chosen by the page 1 buttons and read by the other pages' InitGraphics and PaintFunc for
        /// their headings; it starts true, so panels built in the constructor measure project-style
        /// titles.
        /// </summary>
        private bool ImportProject = true;
        private System.ComponentModel.IContainer components;

        /// <summary>
        /// Creates the wizard with page 1 showing. The DPI is read from a temporary Graphics that
        /// is disposed in finally even if reading fails.
        /// </summary>
        public ImportWizard(Form1 tenaciousC)
        {
            TenaciousC_ = tenaciousC;
            CurrentPage_ = 0;
            StartPosition = FormStartPosition.CenterScreen;

            float dpi;
            Graphics graphics = this.CreateGraphics();
            try
            {
                dpi = graphics.DpiX;
            }
            finally
            {
                graphics.Dispose();
            }

            // Only exactly 120 DPI counts as scaled; 96, 144 or any other value leaves IsScaled_
            // false.
            if (dpi == 120)
            {
                IsScaled_ = true;
            }

            // Must precede the panel constructors: Page1Panel disables the wizard's Back and Next
            // buttons, which exist only after InitializeComponent.
            InitializeComponent();

            // Turns off the Font-mode automatic scaling that InitializeComponent enabled, so the
            // hard-coded pixel layout of the buttons and panels stays as written and only the
            // IsScaled_ branches adjust it.
            AutoScaleMode = AutoScaleMode.None;

            // All four panels are created up front and share the location (12, 13) and size
            // 575x440, so only visibility tells them apart; their data, such as page 2's lists and
            // page 4's fields, persists while the user moves back and forth.
            Page1Panel_ = new Page1Panel(TenaciousC_, this);
            Page2Panel_ = new Page2Panel(TenaciousC_, this);
            Page3Panel_ = new Page3Panel(TenaciousC_, this);
            Page4Panel_ = new Page4Panel(TenaciousC_, this);

            Controls.Add(Page1Panel_);
            Controls.Add(Page2Panel_);
            Controls.Add(Page3Panel_);
            Controls.Add(Page4Panel_);
            LstPages_.Add(Page1Panel_);
            LstPages_.Add(Page2Panel_);
            LstPages_.Add(Page3Panel_);
            LstPages_.Add(Page4Panel_);
            Page1Panel_.Show();
            Page2Panel_.Hide();
            Page3Panel_.Hide();
            Page4Panel_.Hide();
        }

        private void StartupWizardNextButton_Click(object sender, EventArgs e)
        {
            try
            {
                // Leaving page 2 (index 1) for page 3 relists the folder now in the import-path
                // box; GotoNextPage then reaches InitializePanel3, which lists the folder and
                // fills the boxes again because the keep flag is false.
                if (GetCurrentPage() == 1)
                {
                    Page2Panel_.ClearFileLists();
                    Page2Panel_.SetFileLists();
                    // The lists were just rebuilt, so page 3 must refill its boxes from them.
                    Page3Panel_.PreserveFileList(false);
                }
                    GotoNextPage();
            }
            catch (Exception err)
            {
                LogComponent.logCritical(err, MethodBase.GetCurrentMethod().ToString());
                LogComponent.logStack(err);
            }
        }

        private void StartupWizardBackButton_Click(object sender, EventArgs e)
        {
            try
            {
                GotoPrevPage();
            }
            catch (Exception err)
            {
                LogComponent.logCritical(err, MethodBase.GetCurrentMethod().ToString());
                LogComponent.logStack(err);
            }
        }
        
        /// <summary>
        /// Acts only on the last page. Checks run in order: importing into the current project
        /// needs one open, at least one file must be checked, and the destination name and path
        /// must pass ValidateProject, whose messages appear on page 4. For a new project the main
        /// form starts it at the .proj path and the folder is created when requested; then files
        /// are copied and their destination paths handed to the main form before the wizard closes.
        /// </summary>
        private void ImportWizardImportButton_Click(object sender, EventArgs e)
        {
            try
            {
                if (GetCurrentPage() == LstPages_.Count - 1)
                {
                    // Uses the main form's flag at click time; page 4 only consulted it when
                    // filling the current-project boxes during construction.
                    if ((Page4Panel_.chkImportToCurrentProject_.Checked == true) && !TenaciousC_.ProjWin_.IsProjOpen_)
                    {
                        MessageBox.Show("You cannot import files to your current project because there are currently no open projects", "Alert", MessageBoxButtons.OK, MessageBoxIcon.Warning);
                        return;
                    }
                    if (Page3Panel_.lstCompiledProjFiles_.Count < 1)
                    {
                        MessageBox.Show("You cannot import files to your current project because there are currently no selected files", "Alert", MessageBoxButtons.OK, MessageBoxIcon.Warning);
                        return;
                    }

                    Page4Panel_.ClearErrors();
                    if (!ValidateProject(Page4Panel_.GetProjectPath(), Page4Panel_.GetProjectName()))
                    {
                        return;
                    }

                    Page4Panel_.ClearErrors();

                    // Destination paths are computed from page 4's folder before any copying; they
                    // use the same folder and names, in the same order, that
                    // SaveFilesToNewDirectory copies to.
                    List<string> lstNewFiles = CreateNewPaths(ref Page3Panel_.lstCompiledProjFiles_);

                    if (Page4Panel_.chkImportToCurrentProject_.Checked == false)
                    {
                        // Only a new project is started here; importing into the current project
                        // skips straight to copying into the current project's directory.
                        TenaciousC_.InitiateNewProject_Inner(Page4Panel_.GetProjectFullPath());

                        if (!Directory.Exists(Page4Panel_.GetProjectFullPath()))
                        {
                            if (Page4Panel_.CreateDirectory())
                            {
                                // Directory.CreateDirectory creates any missing parent folders and
                                // does nothing when the folder already exists.
                                Directory.CreateDirectory(Page4Panel_.GetProjectPath());
                            }
                        }

                        // Marks the new project as open in the main form, expands its tree, and
                        // refreshes the recent-projects menu with the new .proj path.
                        TenaciousC_.ProjWin_.IsProjOpen_ = true;
                        TenaciousC_.ProjWin_.ProjTreeView_.ExpandAll();
                        TenaciousC_.AddToRecentProjects(Page4Panel_.GetProjectFullPath());
                        TenaciousC_.ClearRecentToolStip();
                        TenaciousC_.AddRecentProjectsToFileStrip();
                    }

                     // If a copy fails, SaveFilesToNewDirectory logs and rethrows; the outer catch
                     // below swallows it without logging, so the files are not added to the
                     // project and the wizard stays open.
                     SaveFilesToNewDirectory(ref Page3Panel_.lstCompiledProjFiles_, Page4Panel_.GetProjectPath());

                    TenaciousC_.AddExistingSourceFilesToProject(lstNewFiles);
                    try
                    {
                        Close();

                    }
                    catch (Exception err)
                    {
                        LogComponent.logCritical(err, MethodBase.GetCurrentMethod().ToString());
                        LogComponent.logStack(err);

                    }
                }
            }
            catch (Exception)
            {
            }
        }

        private void StartupWizardCloseButton_Click(object sender, EventArgs e)
        {
            try
            {
                Close();
            }
            catch (Exception err)
            {
                LogComponent.logCritical(err, MethodBase.GetCurrentMethod().ToString());
                LogComponent.logStack(err);
            }
        }

        public int GetCurrentPage()
        {
            return CurrentPage_;
        }

        /// <summary>
        /// Stores the index without a range check; GotoNextPage and GotoPrevPage keep it within 0
        /// to 3.
        /// </summary>
        public void SetCurrentPage(int page)
        {
            try
            {
                CurrentPage_ = page;
            }
            catch (Exception err)
            {
                LogComponent.logCritical(err, MethodBase.GetCurrentMethod().ToString());
                LogComponent.logStack(err);
            }
        }

        /// <summary>
        /// Shows the panel whose list position equals CurrentPage_ and hides every other; curPage
        /// is compared before it is incremented, so the first panel is position 0. An index outside
        /// the list hides all four.
        /// </summary>
        public void ChangePanel()
        {
            try
            {
                int curPage = 0;
                foreach (Panel item in LstPages_)
                {
                    if (curPage++ == GetCurrentPage())
                    {
                        item.Show();
                    }
                    else
                    {
                        item.Hide();
                    }
                }
            }
            catch (Exception err)
            {
                LogComponent.logCritical(err, MethodBase.GetCurrentMethod().ToString());
                LogComponent.logStack(err);
            }
        }

        /// <summary>
        /// Hides every page without changing CurrentPage_.
        /// </summary>
        public void HideAllPages()
        {
            try
            {
                foreach (Panel item in LstPages_)
                {
                    item.Hide();
                }
            }
            catch (Exception err)
            {
                LogComponent.logCritical(err, MethodBase.GetCurrentMethod().ToString());
                LogComponent.logStack(err);
            }
        }

        /// <summary>
        /// Moves forward one page unless already on the last, then swaps the visible panel and lets
        /// DeterminePanelParameters set the buttons and page state; the new panel is shown before
        /// its initialisation runs.
        /// </summary>
        public void GotoNextPage()
        {
            try
            {
                int curPage = GetCurrentPage();
                if (curPage == LstPages_.Count - 1)
                {
                    return;
                }
                SetCurrentPage(GetCurrentPage() + 1);
                ChangePanel();
                DeterminePanelParameters();
            }
            catch (Exception err)
            {
                LogComponent.logCritical(err, MethodBase.GetCurrentMethod().ToString());
                LogComponent.logStack(err);
            }
        }

        /// <summary>
        /// Mirror of GotoNextPage that stops at page 0; going back also reruns the target page's
        /// initialisation, which is where IsListSet_ decides whether the lists survive.
        /// </summary>
        public void GotoPrevPage()
        {
            try
            {
                int curPage = GetCurrentPage();
                if (curPage == 0)
                {
                    return;
                }
                SetCurrentPage(GetCurrentPage() - 1);
                ChangePanel();
                DeterminePanelParameters();
            }
            catch (Exception err)
            {
                LogComponent.logCritical(err, MethodBase.GetCurrentMethod().ToString());
                LogComponent.logStack(err);
            }
        }

        /// <summary>
        /// Opening page: only Close stays enabled, because the page's own buttons advance the
        /// wizard.
        /// </summary>
        public void InitializePanel1()
        {
            try
            {
                StartupWizardBackButton.Enabled = false;
                StartupWizardNextButton.Enabled = false;
                ImportWizardImportButton.Enabled = false;
                StartupWizardCloseButton.Enabled = true;
                Invalidate();
            }
            catch (Exception err)
            {
                LogComponent.logCritical(err, MethodBase.GetCurrentMethod().ToString());
                LogComponent.logStack(err);
            }
        }

        /// <summary>
        /// Folder page: Next and Back on, Import off. Unless page 3 was told to keep its lists,
        /// page 2's lists are emptied so paths from an earlier visit are not carried forward.
        /// </summary>
        public void InitializePanel2()
        {
            try
            {
                StartupWizardNextButton.Enabled = true;
                StartupWizardBackButton.Enabled = true;
                ImportWizardImportButton.Enabled = false;
                if (Page3Panel_.IsListSet_ == false)
                {
                    Page2Panel_.ClearFileLists();
                }
            }
            catch (Exception err)
            {
                LogComponent.logCritical(err, MethodBase.GetCurrentMethod().ToString());
                LogComponent.logStack(err);
            }
        }

        /// <summary>
        /// File page: unless the keep flag is set, relists the folder and refills the checked
        /// lists, with every row checked by PopulateListBoxes. Returning from page 4 keeps the
        /// user's checks because InitializePanel4 set the flag.
        /// </summary>
        public void InitializePanel3()
        {
            try
            {
                StartupWizardNextButton.Enabled = true;
                StartupWizardBackButton.Enabled = true;
                ImportWizardImportButton.Enabled = false;
                if (Page3Panel_.IsListSet_ == false)
                {
                    Page2Panel_.ClearFileLists();
                    Page2Panel_.SetFileLists();
                    Page3Panel_.PopulateListBoxes();
                }
            }
            catch (Exception err)
            {
                LogComponent.logCritical(err, MethodBase.GetCurrentMethod().ToString());
                LogComponent.logStack(err);
            }
        }

        /// <summary>
        /// Destination page: Import replaces Next. Setting the keep flag makes a return to pages 2
        /// and 3 preserve the chosen files, and the compiled list is rebuilt from the current check
        /// states for the Import button.
        /// </summary>
        public void InitializePanel4()
        {
            try
            {
                StartupWizardNextButton.Enabled = false;
                StartupWizardBackButton.Enabled = true;
                ImportWizardImportButton.Enabled = true;
                Page3Panel_.IsListSet_ = true;
                Page3Panel_.CompileValidFiles();
            }
            catch (Exception err)
            {
                LogComponent.logCritical(err, MethodBase.GetCurrentMethod().ToString());
                LogComponent.logStack(err);
            }

        }

        public void ValidatePanel2()
        {
            try
            {
                Page2Panel_.ClearErrors();
                if (!ValidateProject(Page2Panel_.GetProjectPath(), Page2Panel_.GetProjectName()))
                {
                    return;
                }
                Page2Panel_.ClearErrors();
            }
            catch (Exception err)
            {
                LogComponent.logCritical(err, MethodBase.GetCurrentMethod().ToString());
                LogComponent.logStack(err);
            }

        }

        public void ValidatePanel3()
        {
           
        }

        /// <summary>
        /// Dispatches on the page index to the matching InitializePanel method; an index outside 0
        /// to 3 does nothing.
        /// </summary>
        public void DeterminePanelParameters()
        {
            try
            {
                switch (GetCurrentPage())
                {
                    case 0:
                        {
                            InitializePanel1();
                            break;
                        }
                    case 1:
                        {
                            InitializePanel2();
                            break;
                        }
                    case 2:
                        {
                            InitializePanel3();
                            break;
                        }
                    case 3:
                        {
                            InitializePanel4();
                            break;
                        }
                }
            }
            catch (Exception err)
            {
                LogComponent.logCritical(err, MethodBase.GetCurrentMethod().ToString());
                LogComponent.logStack(err);
            }
        }

        /// <summary>
        /// Checks the name first, then the path, and stops at the first failure after asking page 4
        /// to show a message; an empty name gets a message box instead. Returns true only when both
        /// pass, and an unexpected exception counts as failure. An empty path passes, because
        /// ValidatePath has no empty check.
        /// </summary>
        private bool ValidateProject(string path, string name)
        {
            try
            {
                ValidResults nameStatus = ValidateName(name);
                if (nameStatus.Status_ != ValidNameStatus.VALID)
                {
                    switch (nameStatus.Status_)
                    {
                        case ValidNameStatus.INVALID_SPACES:
                            Page4Panel_.OnNameContainsSpaces();
                            break;
                        case ValidNameStatus.INVALID_CHAR:
                            Page4Panel_.OnNameContainsInvalidChars(nameStatus.BadChars_);
                            break;
                        case ValidNameStatus.INVALID_EMPTY:
                            MessageBox.Show("Project name cannot be empty.", "Alert", MessageBoxButtons.OK, MessageBoxIcon.Warning);
                            break;
                    }
                    return false;
                }

                ValidResults pathStatus = ValidatePath(path);
                if (pathStatus.Status_ != ValidNameStatus.VALID)
                {
                    switch (pathStatus.Status_)
                    {
                        case ValidNameStatus.INVALID_SPACES:
                            Page4Panel_.OnPathContainsSpaces();
                            break;
                        case ValidNameStatus.INVALID_CHAR:
                            Page4Panel_.OnPathContainsInvalidChars(pathStatus.BadChars_);
                            break;
                    }
                    return false;
                }

                return true;
            }
            catch (Exception err)
            {
                LogComponent.logCritical(err, MethodBase.GetCurrentMethod().ToString());
                LogComponent.logStack(err);
            }
            return false;
        }

        /// <summary>
        /// Collects every character from invalidChars that occurs in the text, so a character
        /// repeated in the input is reported once. Characters take priority over spaces: for a
        /// name, 'a b&lt;' yields INVALID_CHAR with '&lt;' only, while 'a b' yields INVALID_SPACES.
        /// A null argument throws inside the scan and comes back as INVALID_CHAR with an empty
        /// list.
        /// </summary>
        private ValidResults ValidateString(string path, char[] invalidChars)
        {
            try
            {
                List<char> badChars = new List<char>();
                foreach (char n in invalidChars)
                    if (path.Contains(n))
                        badChars.Add(n);
                if (badChars.Count != 0)
                    return new ValidResults(ValidNameStatus.INVALID_CHAR, badChars);
                if (path.Contains(" "))
                    return new ValidResults(ValidNameStatus.INVALID_SPACES);
                return new ValidResults(ValidNameStatus.VALID);
            }
            catch (Exception err)
            {
                LogComponent.logCritical(err, MethodBase.GetCurrentMethod().ToString());
                LogComponent.logStack(err);
            }
            return new ValidResults(ValidNameStatus.INVALID_CHAR);
        }

        /// <summary>
        /// Null or empty names are rejected before the character scan; otherwise the file-name
        /// table applies, which also forbids path separators, so a name cannot contain a backslash.
        /// </summary>
        private ValidResults ValidateName(string name)
        {
            try
            {
                if (string.IsNullOrEmpty(name))
                    return new ValidResults(ValidNameStatus.INVALID_EMPTY);
                return ValidateString(name, Path.GetInvalidFileNameChars());
            }
            catch (Exception err)
            {
                LogComponent.logCritical(err, MethodBase.GetCurrentMethod().ToString());
                LogComponent.logStack(err);
            }
            return new ValidResults(ValidNameStatus.INVALID_CHAR);
        }

        /// <summary>
        /// Uses the path character table, which allows separators and colons, so C:\Work\Demo
        /// passes while any space still fails.
        /// </summary>
        private ValidResults ValidatePath(string path)
        {
            try
            {
                return ValidateString(path, Path.GetInvalidPathChars());
            }
            catch (Exception err)
            {
                LogComponent.logCritical(err, MethodBase.GetCurrentMethod().ToString());
                LogComponent.logStack(err);
            }
            return new ValidResults(ValidNameStatus.INVALID_CHAR);
        }

        /// <summary>
        /// Delegates to page 4, returning whichever name its current-project checkbox selects.
        /// </summary>
        public string GetProjectName()
        {
            try
            {
                return Page4Panel_.GetProjectName();
            }
            catch (Exception err)
            {
                LogComponent.logCritical(err, MethodBase.GetCurrentMethod().ToString());
                LogComponent.logStack(err);
            }
            return string.Empty;
        }

        /// <summary>
        /// Maps each selected source file to its destination in page 4's folder by keeping only the
        /// file name: C:\Src\a.c with folder C:\Work\Demo becomes C:\Work\Demo\a.c. The list passed
        /// by ref is only read. On an exception it logs and returns null.
        /// </summary>
        public List<string> CreateNewPaths(ref List<string> lstCompiledFiles)
        {
            try
            {
                List<string> lstNewPaths = new List<string>();
    
                foreach (string compiledFile in lstCompiledFiles)
                {
                    string fileName = TenaciousC_.GetFileName(compiledFile);
                    lstNewPaths.Add(Page4Panel_.GetProjectPath() + "\\" + fileName);
                }

                return lstNewPaths;

            }
            catch (Exception err)
            {
                LogComponent.logCritical(err, MethodBase.GetCurrentMethod().ToString());
                LogComponent.logStack(err);
            }
            return null;
        }

        /// <summary>
        /// Copies each selected file into newDirectory under its own name, skipping any destination
        /// that already exists, so existing files are never overwritten and a file already in that
        /// folder is left in place. The first failure is logged and rethrown, and copies made
        /// before it stay in place.
        /// </summary>
        public void SaveFilesToNewDirectory(ref List<string> lstCompiledFiles, string newDirectory)
        {
            try
            {
                //----------------------------------------------------------------------
                // Copy all valid c/h files to the new Directory
                //----------------------------------------------------------------------
                foreach (string compiledFile in lstCompiledFiles)
                {
                    string destinationFile = newDirectory + "\\" + TenaciousC_.GetFileName(compiledFile);
                    if (!File.Exists(destinationFile))
                    {
                        System.IO.File.Copy(compiledFile, destinationFile);
                    }
                }
            }
            catch (Exception err)
            {
                LogComponent.logCritical(err, MethodBase.GetCurrentMethod().ToString());
                LogComponent.logStack(err);
                throw;
            }
        }

        #region Windows Form Designer generated code

        /// <summary>
        /// Disposes the designer container when one exists, then the form and its child controls
        /// through the base class.
        /// </summary>
        protected override void Dispose(bool disposing)
        {
            if (disposing && (components != null))
            {
                components.Dispose();
            }
            base.Dispose(disposing);
        }

        /// <summary>
        /// Creates the four shared buttons in a row at y = 473, below the panels, which end at 13 +
        /// 440 = 453, inside a 609x514 fixed tool window kept out of the taskbar. Import starts
        /// disabled, and the constructor later switches AutoScaleMode from Font to None.
        /// </summary>
        private void InitializeComponent()
        {
            this.StartupWizardNextButton = new System.Windows.Forms.Button();
            this.ImportWizardImportButton = new System.Windows.Forms.Button();
            this.StartupWizardBackButton = new System.Windows.Forms.Button();
            this.StartupWizardCloseButton = new System.Windows.Forms.Button();
            this.SuspendLayout();
            // 
            // StartupWizardNextButton
            // 
            this.StartupWizardNextButton.Location = new System.Drawing.Point(283, 473);
            this.StartupWizardNextButton.Name = "StartupWizardNextButton";
            this.StartupWizardNextButton.Size = new System.Drawing.Size(90, 29);
            this.StartupWizardNextButton.TabIndex = 57;
            this.StartupWizardNextButton.Text = "Next >";
            this.StartupWizardNextButton.UseVisualStyleBackColor = true;
            this.StartupWizardNextButton.Click += new System.EventHandler(this.StartupWizardNextButton_Click);
            // 
            // ImportWizardImportButton
            // 
            this.ImportWizardImportButton.Enabled = false;
            this.ImportWizardImportButton.Location = new System.Drawing.Point(379, 473);
            this.ImportWizardImportButton.Name = "ImportWizardImportButton";
            this.ImportWizardImportButton.Size = new System.Drawing.Size(90, 29);
            this.ImportWizardImportButton.TabIndex = 58;
            this.ImportWizardImportButton.Text = "Import";
            this.ImportWizardImportButton.UseVisualStyleBackColor = true;
            this.ImportWizardImportButton.Click += new System.EventHandler(this.ImportWizardImportButton_Click);
            // 
            // StartupWizardBackButton
            // 
            this.StartupWizardBackButton.Location = new System.Drawing.Point(187, 473);
            this.StartupWizardBackButton.Name = "StartupWizardBackButton";
            this.StartupWizardBackButton.Size = new System.Drawing.Size(90, 29);
            this.StartupWizardBackButton.TabIndex = 56;
            this.StartupWizardBackButton.Text = "< Back";
            this.StartupWizardBackButton.UseVisualStyleBackColor = true;
            this.StartupWizardBackButton.Click += new System.EventHandler(this.StartupWizardBackButton_Click);
            // 
            // StartupWizardCloseButton
            // 
            this.StartupWizardCloseButton.Location = new System.Drawing.Point(496, 473);
            this.StartupWizardCloseButton.Name = "StartupWizardCloseButton";
            this.StartupWizardCloseButton.Size = new System.Drawing.Size(90, 29);
            this.StartupWizardCloseButton.TabIndex = 59;
            this.StartupWizardCloseButton.Text = "Close";
            this.StartupWizardCloseButton.UseVisualStyleBackColor = true;
            this.StartupWizardCloseButton.Click += new System.EventHandler(this.StartupWizardCloseButton_Click);
            // 
            // ImportWizard
            // 
            this.AutoScaleDimensions = new System.Drawing.SizeF(6F, 13F);
            this.AutoScaleMode = System.Windows.Forms.AutoScaleMode.Font;
            this.ClientSize = new System.Drawing.Size(609, 514);
            this.Controls.Add(this.StartupWizardNextButton);
            this.Controls.Add(this.ImportWizardImportButton);
            this.Controls.Add(this.StartupWizardBackButton);
            this.Controls.Add(this.StartupWizardCloseButton);
            this.FormBorderStyle = System.Windows.Forms.FormBorderStyle.FixedToolWindow;
            this.Name = "ImportWizard";
            this.ShowInTaskbar = false;
            this.Text = "Import Wizard";
            this.ResumeLayout(false);

        }

        #endregion
    }
}
