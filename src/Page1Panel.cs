/*
 * Builds the first page of a startup wizard as a custom-painted panel, with a button that starts a
 * new project and one link label for each of the first six recent projects. The constructor sets
 * the panel's size, adds the button and links from TenaciousC_.ConfigSer_.RecentProjects_, and
 * then calls InitGraphics. InitGraphics fills the font, pen and rectangle fields that PaintFunc
 * reads on every repaint. The button hands off to the wizard's StartNewProject. A link click opens
 * the chosen project through Form1, refreshes its recent-project menu and closes the wizard, and
 * each step logs exceptions through LogComponent instead of rethrowing them.
 */
using System;
using System.Drawing;
using System.Reflection;
using System.Windows.Forms;

namespace TelnoNia
{
    public class Page1Panel : Panel
    {
        /// <summary>
        /// The main form: it supplies the recent-project list and does the project opening and menu
        /// refresh when a link is clicked.
        /// </summary>
        private Form1 TenaciousC_;
        private StartupWizard Parent_;

        /// <summary>
        /// These fields are set only in InitGraphics and are read by PaintFunc, so InitGraphics has
        /// to run before the first paint.
        /// </summary>
        private string TitleString_;
        private Font TitleFont_;
        private SizeF TitleSize_;
        private PointF TitlePos_;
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
        private Button StartupWizardNewProjectButton = new Button();

        public Page1Panel(Form1 tenaciousC, StartupWizard parent)
        {
            TenaciousC_ = tenaciousC;
            Parent_ = parent;

            //prepare the panel
            this.BackColor = System.Drawing.SystemColors.Window;
            this.Location = new Point(12, 13);
            this.Name = "Page1Panel";
            this.Size = new Size(575, 440);
            this.TabIndex = 1;
            this.Paint += new PaintEventHandler(this.PaintFunc);

            // UserPaint and AllPaintingInWmPaint make PaintFunc draw everything with no separate
            // background erase, and DoubleBuffer draws off-screen first so repaints don't flicker.
            this.SetStyle(ControlStyles.UserPaint | ControlStyles.AllPaintingInWmPaint | ControlStyles.DoubleBuffer, true);

            StartupWizardNewProjectButton.Text = "Create New Project";
            // The panel is 575 wide with no border, so the client width is 575 and X is 575/2+50 =
            // 287+50 = 337 by integer division, which puts the button inside the right-hand option
            // box.
            StartupWizardNewProjectButton.Location = new Point(this.ClientRectangle.Width / 2 + 50, 175);
            StartupWizardNewProjectButton.Size = new Size(136, 25);
            StartupWizardNewProjectButton.UseVisualStyleBackColor = true;

            StartupWizardNewProjectButton.Click += new EventHandler(StartupWizardNewProjectButton_Click);

            this.Controls.Add(StartupWizardNewProjectButton);

            //setup a position for labels
            int locationOfElement = 285;

            //initialize label controls for linking
            try
            {
                // i counts links already added, and the check happens before adding, so i runs 0
                // through 5 and at most six links are created even if the list is longer.
                int i = 0;
                foreach (string project in TenaciousC_.ConfigSer_.RecentProjects_)
                {
                    if (i > 5)
                        break;

                    string labelText = project;
                    // The label shows only the part after the last backslash, so "dir\name" is
                    // shown as "name", while linkData keeps the full path so the click handler can
                    // open it.
                    string linkData = labelText;

                    int LastIndexOfBackslash = labelText.LastIndexOf("\\");

                    if (LastIndexOfBackslash != -1)
                        labelText = labelText.Substring(LastIndexOfBackslash + 1);

                    Font defaultFont = new Font(new FontFamily("Arial"), 15, GraphicsUnit.Pixel);

                    SizeF StringBounds = System.Windows.Forms.TextRenderer.MeasureText(labelText, defaultFont);
                    // Each link starts at the horizontal centre (X 287) and one 25-pixel row below
                    // the previous one, so the sixth sits at Y 285+5*25 = 410, inside the second
                    // option box (Y 270 to 430).
                    PointF StringLocation = new PointF(this.ClientRectangle.Width / 2, locationOfElement);

                    LinkLabel projectLink = new LinkLabel();
                    projectLink.LinkClicked += new LinkLabelLinkClickedEventHandler(LinkClicked);
                    projectLink.DisabledLinkColor = Color.Red;
                    projectLink.VisitedLinkColor = Color.Blue;
                    projectLink.LinkBehavior = LinkBehavior.HoverUnderline;
                    projectLink.LinkColor = Color.Navy;
                    projectLink.BackColor = Color.WhiteSmoke;
                    projectLink.TabIndex = 0;
                    projectLink.TabStop = true;
                    projectLink.Location = new Point((int)StringLocation.X, (int)StringLocation.Y);
                    // The link is sized to the text measured in the same 15-pixel Arial, so its
                    // clickable area fits the visible name.
                    projectLink.Size = new Size((int)StringBounds.Width, (int)StringBounds.Height);
                    projectLink.Text = labelText;
                    // The link area covers the whole text, so the entire name is clickable, and
                    // Links[0] carries the full path to LinkClicked.
                    projectLink.LinkArea = new LinkArea(0, projectLink.Text.Length);
                    projectLink.Links[0].LinkData = linkData;
                    projectLink.Enabled = true;

                    this.Controls.AddRange(new System.Windows.Forms.Control[] {
							projectLink});

                    locationOfElement += 25;
                    i++;
                }

                // This runs after the links inside the same try, so any exception from the
                // recent-project loop also skips graphics setup.
                InitGraphics();
            }
            catch (Exception e)
            {
                LogComponent.logCritical(e, MethodBase.GetCurrentMethod().ToString());
                LogComponent.logStack(e, "");
            }
        }//end constructor

        private void InitGraphics()
        {
            try
            {
                //set fonts and set title location coordinates
                TitleString_ = "Welcome to Tenacious C!";
                TitleFont_ = new Font(new FontFamily("Arial"), 45, FontStyle.Bold, GraphicsUnit.Pixel);
                TitleSize_ = System.Windows.Forms.TextRenderer.MeasureText(TitleString_, TitleFont_);
                // Centres the title: half the client width minus half the measured text width,
                // placed 35 pixels from the top above the line at Y 100.
                TitlePos_ = new PointF((this.ClientRectangle.Width / 2) - (TitleSize_.Width / 2), 35);

                //setup brushes and pens
                OrangePen_ = new Pen(new SolidBrush(Color.FromArgb(255, 204, 102)));
                OrangeBrush_ = new SolidBrush(Color.FromArgb(255, 204, 102));
                MidnightBluePen_ = new Pen(Brushes.MidnightBlue, 1);

                //setup points for the line across
                TopLinePoint1_ = new Point(0, 100);
                TopLinePoint2_ = new Point(this.ClientRectangle.Width, 100);

                //setup the background rectangle
                BackgroundRect_ = new Rectangle(new Point(0, 100), new Size(this.ClientRectangle.Width, this.ClientRectangle.Height - 100));

                // setup the rectangles for choosing to create new project or choose recent project.
                OptionOneRect_ = new Rectangle(new Point((this.ClientRectangle.Width / 2) - 20, 110), new Size((this.ClientRectangle.Width / 2) - 10, 140));
                // Both option boxes span X 267 to 544 (287-20, width 287-10). The first runs from
                // Y 110 to 250 and the second from Y 270 to 430, leaving a gap where PaintFunc
                // draws a white line at Y 260.
                OptionTwoRect_ = new Rectangle(new Point((this.ClientRectangle.Width / 2) - 20, 270), new Size((this.ClientRectangle.Width / 2) - 10, 160));

                Rectangle NewProjectRect = new Rectangle(new Point(40, 110), new Size(100, 100));

                OptionOneString_ = "Create New Project";

                OptionOneFont_ = new Font(new FontFamily("Arial"), 20, FontStyle.Bold, GraphicsUnit.Pixel);
                OptionOneSize_ = System.Windows.Forms.TextRenderer.MeasureText(OptionOneString_, OptionOneFont_);
                // NewProjectRect only provides an anchor, so the "Create New Project" heading
                // lands at (40, 140) on the left, across from the button.
                OptionOnePos_ = new PointF(NewProjectRect.Location.X, NewProjectRect.Location.Y + 30);
            }
            catch (Exception e)
            {
                LogComponent.logCritical(e, MethodBase.GetCurrentMethod().ToString());
                LogComponent.logStack(e, "");
            }
        }

        private void StartupWizardNewProjectButton_Click(object sender, System.EventArgs e)
        {
            // Creating the project is left to the wizard, which owns the new-project flow.
            Parent_.StartNewProject();
        }

        private void LinkClicked(object sender, LinkLabelLinkClickedEventArgs e)
        {

            try
            {
                string ProjectPath = (string)e.Link.LinkData;

                // Any open project is closed first so the chosen one replaces it instead of
                // opening on top of it.
                if (TenaciousC_.ProjWin_.IsProjOpen_)
                {
                    TenaciousC_.ProjWin_.CloseCurrentProject();
                }

                TenaciousC_.OpenFile_Project(ProjectPath);

                // The opened path is recorded as recent, and then the menu's recent items are
                // cleared before they are re-added so it is rebuilt from the updated list.
                TenaciousC_.AddToRecentProjects(ProjectPath);
                TenaciousC_.ClearRecentToolStip();
                TenaciousC_.AddRecentProjectsToFileStrip();
                TenaciousC_.ExpandProjWindow();

                // The wizard closes only after every step above succeeds; if any step throws, the
                // exception is logged and the wizard stays open.
                Parent_.Close();
            }
            catch (Exception X)
            {
                LogComponent.logCritical(X, MethodBase.GetCurrentMethod().ToString());
                LogComponent.logStack(X, "");
            }
        }

        private void PaintFunc(object sender, PaintEventArgs e)
        {

            try
            {
                Graphics g = e.Graphics;

                // Needed because AllPaintingInWmPaint skips the normal background erase; the order
                // of the following calls sets which shape ends up on top.
                g.FillRectangle(Brushes.White, this.ClientRectangle);

                g.DrawString(TitleString_, TitleFont_, Brushes.Navy, TitlePos_);
                // Orange fills everything below Y 100, and the MidnightBlue line is drawn
                // afterwards so it stays visible on the boundary.
                g.FillRectangle(OrangeBrush_, BackgroundRect_);
                g.DrawLine(MidnightBluePen_, TopLinePoint1_, TopLinePoint2_);

                //first rectangle with the option to Create New Project
                g.FillRectangle(Brushes.WhiteSmoke, OptionOneRect_);
                g.DrawRectangle(MidnightBluePen_, OptionOneRect_);

                g.DrawString(OptionOneString_, OptionOneFont_, Brushes.MidnightBlue, OptionOnePos_);

                string OptionOneSecondString = "To create a new project, click here:";
                // This font is made on every repaint and disposed right after drawing, unlike the
                // cached fonts from InitGraphics.
                Font OptionOneSecondFont = new Font(new FontFamily("Arial"), 15, GraphicsUnit.Pixel);
                SizeF OptionOneSecondMeasure = System.Windows.Forms.TextRenderer.MeasureText(OptionOneSecondString, OptionOneSecondFont);
                PointF OptTwoPos = new PointF(this.ClientRectangle.Width / 2 + 10, 150);

                g.DrawString(OptionOneSecondString, OptionOneSecondFont, Brushes.Black, OptTwoPos);
                OptionOneSecondFont.Dispose();

                //lightly separate the Create New Project option from the Recent Projects option
                using (Pen whitePen = new Pen(Brushes.White, 3))
                    g.DrawLine(whitePen, new System.Drawing.Point(0, 260), new Point(this.ClientRectangle.Width, 260));

                //second rectangle with the option to select a recent project
                g.FillRectangle(Brushes.WhiteSmoke, OptionTwoRect_);
                g.DrawRectangle(MidnightBluePen_, OptionTwoRect_);

                // A local rectangle used only as an anchor: the "Recent Projects" heading lands at
                // (40, 310), to the left of the recent-project links.
                Rectangle OptionTwoRect = new Rectangle(new Point(40, 250), new Size(100, 100));
                string OptionTwoString = "Recent Projects";

                Font optionTwoFont = new Font(new FontFamily("Arial"), 20, FontStyle.Bold, GraphicsUnit.Pixel);
                SizeF optionTwoSize = System.Windows.Forms.TextRenderer.MeasureText(OptionTwoString, optionTwoFont);
                PointF optionTwoPos = new PointF(OptionTwoRect.Location.X, OptionTwoRect.Location.Y + 60);

                g.DrawString(OptionTwoString, optionTwoFont, Brushes.MidnightBlue, optionTwoPos);
                optionTwoFont.Dispose();

                string SelectRecentProjText = "Recent projects:";

                Font SelectRecentProjFont = new Font(new FontFamily("Arial"), 15, GraphicsUnit.Pixel);
                SizeF SelectRecentProjSize = System.Windows.Forms.TextRenderer.MeasureText(SelectRecentProjText, SelectRecentProjFont);
                PointF optionTwoPos2 = new PointF(this.ClientRectangle.Width, 250);

                g.DrawString(SelectRecentProjText, SelectRecentProjFont, Brushes.Black, optionTwoPos2);
                SelectRecentProjFont.Dispose();

                Rectangle fillRec = this.ClientRectangle;
                // DrawRectangle with a 1-pixel pen covers Width+1 by Height+1 pixels, so shrinking
                // by one keeps the right and bottom edges of the border inside the client area.
                fillRec.Width -= 1;
                fillRec.Height -= 1;
                using (Pen blackPen = new Pen(Brushes.Black))
                    g.DrawRectangle(blackPen, fillRec);

            }//end try
            catch (Exception X)
            {
                // Paint errors are logged, not rethrown, so a failing repaint leaves the panel
                // partly drawn instead of ending the app.
                LogComponent.logCritical(X, MethodBase.GetCurrentMethod().ToString());
                LogComponent.logStack(X, "");
            }
        }//end paintfunc

        private void InitializeComponent()
        {
            this.SuspendLayout();
            this.ResumeLayout(false);

        }
    }//end class
}//end namespace
