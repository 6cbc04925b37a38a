/*
 * Builds the wizard page where a new project's name and folder are entered, drawing its title,
 * orange backdrop and framed input area itself and showing error text that callers set. The
 * constructor creates the controls, then InitGraphics fixes the drawing geometry from the panel's
 * client size, and PaintFunc reuses it on each repaint. ProjectPath_ holds the base folder: while
 * the create-directory box is checked, name edits and Browse rebuild the path box as base plus
 * name, and user edits to the path box are fed back into ProjectPath_. InhibitPathTextBoxUpdate_
 * keeps those two handlers from undoing each other, and callers read the result through the getter
 * methods.
 */
using System;
using System.Collections.Generic;
using System.Windows.Forms;
using System.Drawing;
using System.Reflection;

namespace TelnoNia
{
    public class Page2Panel : Panel
    {
        /// <summary>
        /// Lays out the labels, text boxes, button and checkbox at fixed pixel positions inside a
        /// 575 by 440 panel, then prepares the painted parts.
        /// </summary>
        public Page2Panel(Form1 tenaciousC, StartupWizard parent)
        {
            TenaciousC_ = tenaciousC;
            Parent_ = parent;

            this.BackColor = SystemColors.Window;
            this.Location = new System.Drawing.Point(12, 13);
            this.Name = "Page2Panel";
            this.Size = new System.Drawing.Size(575, 440);
            this.TabIndex = 1;
            this.Paint += new System.Windows.Forms.PaintEventHandler(PaintFunc);

            // The panel paints its whole client area itself in PaintFunc, so background erasing is
            // skipped and double buffering stops flicker on each Invalidate.
            SetStyle(
                ControlStyles.AllPaintingInWmPaint |
                ControlStyles.DoubleBuffer |
                ControlStyles.UserPaint,
                true);

            // The working directory is the starting base folder until the user browses or edits
            // the path box.
            String projPath = System.IO.Directory.GetCurrentDirectory();
            ProjectPath_ = projPath;

            ProjectNameLabel_ = new Label();
            ProjectNameLabel_.Text = "Name:";
            ProjectNameLabel_.Location = new Point(30, 180);
            ProjectNameLabel_.Size = new Size(40, 20);
            ProjectNameLabel_.BackColor = Color.WhiteSmoke;
            this.Controls.Add(ProjectNameLabel_);

            ProjectNameTextBox_ = new TextBox();
            ProjectNameTextBox_.Location = new Point(90, 180);
            ProjectNameTextBox_.Size = new Size(360, 20);
            // The text is set before the TextChanged handler is attached, so the handler does not
            // run here, when ProjectPathTextBox_ does not yet exist.
            ProjectNameTextBox_.Text = "<Name>";
            ProjectNameTextBox_.TextChanged += new System.EventHandler(this.ProjectNameTextBox_TextChanged);
            ProjectNameTextBox_.TabIndex = 1;
            this.Controls.Add(ProjectNameTextBox_);

            ProjectPathLabel_ = new Label();
            ProjectPathLabel_.Text = "Path:";
            ProjectPathLabel_.Location = new Point(30, 250);
            ProjectPathLabel_.Size = new Size(40, 20);
            ProjectPathLabel_.BackColor = Color.WhiteSmoke;
            this.Controls.Add(ProjectPathLabel_);

            BrowseButton_ = new Button();
            BrowseButton_.Location = new Point(470, 250);
            BrowseButton_.Size = new Size(70, 30);
            BrowseButton_.Text = "Browse...";
            BrowseButton_.Click += new System.EventHandler(this.BrowseButton_Click);
            BrowseButton_.TabIndex = 3;
            this.Controls.Add(BrowseButton_);

            CreateDirectoryCheckBox_ = new CheckBox();
            CreateDirectoryCheckBox_.Location = new Point(400, 280);
            CreateDirectoryCheckBox_.Size = new Size(150, 20);
            CreateDirectoryCheckBox_.Text = "Create Project Directory";
            CreateDirectoryCheckBox_.Checked = true;
            CreateDirectoryCheckBox_.BackColor = Color.WhiteSmoke;
            CreateDirectoryCheckBox_.Click += new System.EventHandler(this.CreateDirectoryCheckBox_Click);
            this.Controls.Add(CreateDirectoryCheckBox_);

            ProjectPathTextBox_ = new TextBox();
            ProjectPathTextBox_.Location = new Point(90, 250);
            ProjectPathTextBox_.Size = new Size(360, 20);
            // The checkbox starts checked, so with a working directory of C:\Work the path box
            // first shows "C:\Work\<Name>".
            if (CreateDirectoryCheckBox_.Checked)
                ProjectPathTextBox_.Text = ProjectPath_ + "\\" + ProjectNameTextBox_.Text;
            else
                ProjectPathTextBox_.Text = ProjectPath_;
            // Attached after the initial text is set, so that assignment does not send the default
            // path back into ProjectPath_.
            ProjectPathTextBox_.TextChanged += new System.EventHandler(this.ProjectPathTextBox_TextChanged);
            ProjectPathTextBox_.TabIndex = 2;
            this.Controls.Add(ProjectPathTextBox_);

            // Must follow the Size assignment, because InitGraphics reads ClientRectangle to place
            // everything.
            InitGraphics();
        }

        private void InitGraphics()
        {
            TitleString_ = "Create New Project";
            TitleFont_ = new System.Drawing.Font(new FontFamily("Arial"), 40, FontStyle.Bold, GraphicsUnit.Pixel);
            TitleSize_ = TextRenderer.MeasureText(TitleString_, TitleFont_);
            // Centres the title horizontally: with a 575-pixel width the left edge is 287 minus
            // half the measured title width.
            TitlePos_ = new System.Drawing.PointF(this.ClientRectangle.Width / 2 - TitleSize_.Width / 2, 35);

            OrangePen_ = new Pen(new SolidBrush(Color.FromArgb(255, 204, 102)), 1);
            RedPen_ = new Pen(new SolidBrush(Color.FromArgb(255, 0, 0)), 1);
            OrangeBrush_ = new SolidBrush(Color.FromArgb(255, 204, 102));

            MidnightBluePen_ = new Pen(Brushes.MidnightBlue, 1);

            TopLinePoint1_ = new Point(0, 100);
            TopLinePoint2_ = new Point(this.ClientRectangle.Width, 100);

            // Covers everything below the dividing line at y = 100, here 575 by 340 pixels.
            BackgroundRect_ = new Rectangle(new Point(0, 100), new Size(this.ClientRectangle.Width, this.ClientRectangle.Height - 100));

            System.Drawing.Point loc = new Point(20, 150);
            // Width is 575 - 20 - 20 = 535, so the framed area spans y 150 to 380 and holds the
            // labels, text boxes and checkbox.
            Size size = new Size(ClientRectangle.Width - loc.X - 20, 230);

            OptionOneRect_ = new Rectangle(loc, size);
            OptionTwoRect_ = new Rectangle(new Point((ClientRectangle.Width / 2) - 20, 270), new Size(ClientRectangle.Width / 2 - 10, 160));

            OptionOneString_ = "Project Name";
            OptionOneFont_ = new Font(new FontFamily("Arial"), 20, FontStyle.Bold, GraphicsUnit.Pixel);
            OptionOneSize_ = TextRenderer.MeasureText(OptionOneString_, OptionOneFont_);
            OptionOnePos_ = new Point(20, 110);

            // The brushes from Brushes are SolidBrush instances, which makes this cast succeed.
            ErrorBrush_ = (SolidBrush)Brushes.Red;
            ErrorFont_ = new Font(new FontFamily("Arial"), 15, FontStyle.Bold, GraphicsUnit.Pixel);

            // Each error line sits just under its text box; the name box spans y 180 to 200.
            NameErrorPos_ = new Point(90, 200);
            PathErrorPos_ = new Point(90, 280);

            return;
        }

        /// <summary>
        /// Invalidate only schedules a repaint; PaintFunc then draws the now empty error strings,
        /// which shows nothing.
        /// </summary>
        public void ClearErrors()
        {
            NameErrorText_ = String.Empty;
            PathErrorText_ = String.Empty;
            Invalidate();
        }

        public void OnNameContainsSpaces()
        {
            NameErrorText_ = "Sorry, project name cannot contain spaces.";
            Invalidate();
        }

        public void OnPathContainsSpaces()
        {
            PathErrorText_ = "Sorry, project path cannot contain spaces.";
            Invalidate();
        }

        /// <summary>
        /// Builds a space-separated list, so bad characters '?' and '*' give "Invalid characters in
        /// name: ? *"; an empty list leaves only the prefix.
        /// </summary>
        public void OnNameContainsInvalidChars(List<char> badChars)
        {
            NameErrorText_ = "Invalid characters in name:";
            foreach (char c in badChars)
            {
                NameErrorText_ += " " + c;
            }
            Invalidate();
        }

        public void OnPathContainsInvalidChars(List<char> badChars)
        {
            PathErrorText_ = "Invalid characters in path:";
            foreach (char c in badChars)
            {
                PathErrorText_ += " " + c;
            }
            Invalidate();
        }

        public String GetProjectName()
        {
            return ProjectNameTextBox_.Text;
        }

        /// <summary>
        /// Adds a backslash only when the path text lacks one, then the name and ".proj". With the
        /// box checked the path already ends in the name, so "C:\Work\Demo" and name "Demo" give
        /// "C:\Work\Demo\Demo.proj".
        /// </summary>
        public String GetProjectFullPath()
        {
            String fullPath = ProjectPathTextBox_.Text;

            if (fullPath[fullPath.Length - 1] != '\\')
                fullPath += "\\";

            fullPath += ProjectNameTextBox_.Text;
            fullPath += ".proj";

            return fullPath;
        }

        public String GetProjectPath()
        {
            return ProjectPathTextBox_.Text;
        }

        public bool CreateDirectory()
        {
            return CreateDirectoryCheckBox_.Checked;
        }

        /// <summary>
        /// Only while the box is checked, rebuilds the path box as ProjectPath_ plus the name; with
        /// ProjectPath_ "C:\Work" and name "Demo" it shows "C:\Work\Demo".
        /// </summary>
        private void ProjectNameTextBox_TextChanged(object sender, EventArgs e)
        {
            if (CreateDirectoryCheckBox_.Checked)
            {
                // Setting ProjectPathTextBox_.Text below raises its TextChanged at once; this flag
                // tells that handler to skip recomputing ProjectPath_ from text this method just
                // built.
                InhibitPathTextBoxUpdate_ = true;
                String appendPath = ProjectPath_;

                // An empty ProjectPath_ gets no backslash; a root such as
                // "C:\" already ends in a backslash, so none is added.
                if (appendPath.Length > 0 && appendPath[appendPath.Length - 1] != '\\')
                    appendPath += "\\";

                appendPath += ProjectNameTextBox_.Text;

                ProjectPathTextBox_.Text = appendPath;
            }
        }

        /// <summary>
        /// Turns a user edit of the path box back into a base folder in ProjectPath_, so later name
        /// edits append to that folder; with the box unchecked ProjectPath_ is left as it is.
        /// </summary>
        private void ProjectPathTextBox_TextChanged(object sender, EventArgs e)
        {
            try
            {
                if (InhibitPathTextBoxUpdate_) // IE: when ProjectNameTextBox_TextChanged() triggers this method
                {
                    // The flag covers only one change event, so it is reset before returning and
                    // the next user edit is handled normally.
                    InhibitPathTextBoxUpdate_ = false;
                    return;
                }

                if (CreateDirectoryCheckBox_.Checked)
                {
                    // Finds the last path segment to test whether it is the project name.
                    int lastSlashPos = ProjectPathTextBox_.Text.LastIndexOf("\\");

                    if (lastSlashPos != -1)
                    {
                        String lastDirString = ProjectPathTextBox_.Text.Substring(lastSlashPos + 1);

                        // With name "Demo", "D:\Src\Demo" gives ProjectPath_ "D:\Src", while
                        // "D:\Src\Other" is kept whole as the base folder.
                        if (lastDirString == ProjectNameTextBox_.Text)
                        {
                            ProjectPath_ = ProjectPathTextBox_.Text.Substring(0, lastSlashPos);
                        }
                        else
                            ProjectPath_ = ProjectPathTextBox_.Text;
                    }
                    else
                        ProjectPath_ = ProjectPathTextBox_.Text;
                }
            }
            catch (Exception e1)
            {
                // Exceptions are logged with this method's signature and stack rather than
                // rethrown into the Windows Forms event loop.
                LogComponent.logCritical(e1, MethodInfo.GetCurrentMethod().ToString());
                LogComponent.logStack(e1, "");
            }
        }

        /// <summary>
        /// Shows a folder picker; Cancel leaves everything unchanged.
        /// </summary>
        private void BrowseButton_Click(object sender, EventArgs e)
        {
            try
            {
                FolderBrowserDialog folderDlg = new FolderBrowserDialog();
                DialogResult result = folderDlg.ShowDialog();

                if (result == DialogResult.OK)
                {
                    ProjectPath_ = folderDlg.SelectedPath;
                    // Reuses the name handler to rebuild the path box from the chosen folder; with
                    // the box unchecked only ProjectPath_ changes and the path box keeps its text.
                    ProjectNameTextBox_TextChanged(sender, e);
                }
            }
            catch (Exception e1)
            {
                LogComponent.logCritical(e1, MethodInfo.GetCurrentMethod().ToString());
                LogComponent.logStack(e1, "");
            }
        }

        private void CreateDirectoryCheckBox_Click(object sender, EventArgs e)
        {
        }

        /// <summary>
        /// Draws in layers, each over the last: white page, title, orange backdrop, dividing line,
        /// framed input area with its heading, error lines, and finally the outer border.
        /// </summary>
        private void PaintFunc(object sender, PaintEventArgs e)
        {
            try
            {
                System.Drawing.Graphics graphics = e.Graphics;

                graphics.FillRectangle(Brushes.White, ClientRectangle);
                graphics.DrawString(TitleString_, TitleFont_, Brushes.Navy, TitlePos_);

                graphics.FillRectangle(OrangeBrush_, BackgroundRect_);
                graphics.DrawLine(MidnightBluePen_, TopLinePoint1_, TopLinePoint2_);

                // WhiteSmoke matches the labels' and checkbox's BackColor, so those controls blend
                // into the framed area.
                graphics.FillRectangle(Brushes.WhiteSmoke, OptionOneRect_);

                graphics.DrawRectangle(MidnightBluePen_, OptionOneRect_);
                graphics.DrawString(OptionOneString_, OptionOneFont_, Brushes.MidnightBlue, OptionOnePos_);


                // Both error strings are drawn on every paint; when empty they show nothing.
                graphics.DrawString(NameErrorText_, ErrorFont_, ErrorBrush_, NameErrorPos_);
                graphics.DrawString(PathErrorText_, ErrorFont_, ErrorBrush_, PathErrorPos_);

                // DrawRectangle puts the right and bottom edges at x + width and y + height, so
                // shrinking by one keeps the border inside the visible client area.
                Rectangle clientRect = ClientRectangle;
                clientRect.Width -= 1;
                clientRect.Height -= 1;
                graphics.DrawRectangle(new Pen(Brushes.Black), clientRect);
            }
            catch (Exception e1)
            {
                LogComponent.logCritical(e1, MethodInfo.GetCurrentMethod().ToString());
                LogComponent.logStack(e1, "");
            }
        }

        private Form1 TenaciousC_;
        private StartupWizard Parent_;

        private String TitleString_;
        private Font TitleFont_;
        private SizeF TitleSize_;
        private PointF TitlePos_;
        private Rectangle BackgroundRect_;
        private Pen MidnightBluePen_;
        private Point TopLinePoint1_;
        private Point TopLinePoint2_;
        private Rectangle OptionOneRect_;
        private Rectangle OptionTwoRect_;
        private String OptionOneString_;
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

        /// <summary>
        /// Base folder the project directory is built under; set from the working directory,
        /// Browse, or edits to the path box.
        /// </summary>
        private String ProjectPath_ = String.Empty;
        private String ProjectName_ = String.Empty;
        private String NameErrorText_ = String.Empty;
        private String PathErrorText_ = String.Empty;

        private Label ProjectNameLabel_;
        private Label ProjectPathLabel_;
        /// <summary>
        /// Public, so code outside the panel can reach the text boxes directly as well as through
        /// the getters.
        /// </summary>
        public TextBox ProjectNameTextBox_;
        public TextBox ProjectPathTextBox_;
        private Button BrowseButton_;
        private CheckBox CreateDirectoryCheckBox_;

        /// <summary>
        /// Set only by the name handler just before it writes the path box, and cleared by the path
        /// handler on the change that follows.
        /// </summary>
        private Boolean InhibitPathTextBoxUpdate_;
    }
}
