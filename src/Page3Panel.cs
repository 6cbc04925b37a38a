/*
 * Builds the project options page of the startup wizard. The panel paints its own title banner and
 * option box and holds check boxes for an empty project, skeleton .c and .h files named after the
 * project, and argc/argv parameters. The wizard reads these choices through the accessor methods
 * at the end. Checking Empty Project disables the file choices, and Update refreshes the file
 * names from the wizard's current project name.
 */
using System;
using System.Drawing;
using System.Reflection;
using System.Windows.Forms;

namespace TelnoNia
{
    public class Page3Panel : Panel
    {
        private Form1 TenaciousC_;
        /// <summary>
        /// Supplies the project name used for the file check boxes.
        /// </summary>
        private StartupWizard Parent_;

        private string TitleString_;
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
        private SizeF OptionOneSize_;
        private PointF OptionOnePos_;

        private Pen OrangePen_;
        private SolidBrush OrangeBrush_;

        private Label AddFilesLabel_;
        private Label MiscLabel_;

        public CheckBox EmptyProjectCheckBox_;

        public CheckBox SourceFileCheckBox_;
        public CheckBox HeaderFileCheckBox_;

        public CheckBox CommandLineCheckBox_;

        //Construct, sets location on the parent page of the panel and also sets
        //certain display attributes        
        public Page3Panel(Form1 tenaciousC, StartupWizard parent)
        {
            this.TenaciousC_ = tenaciousC;
            // Parent_ must be set before the check boxes are built, because their captions call
            // GetProjectName on it; a null parent would throw during construction.
            this.Parent_ = parent;
            this.BackColor = SystemColors.Window;
            this.Location = new System.Drawing.Point(12, 13);
            this.Name = "Page1Panel";
            this.Size = new System.Drawing.Size(575, 440);
            this.Paint += PaintFunc;
            // The panel draws everything itself in PaintFunc, double buffered so repaints do not
            // flicker.
            this.SetStyle(ControlStyles.UserPaint | ControlStyles.AllPaintingInWmPaint | ControlStyles.DoubleBuffer, true);

            EmptyProjectCheckBox_ = new CheckBox();
            EmptyProjectCheckBox_.Location = new System.Drawing.Point(30, 170);
            EmptyProjectCheckBox_.Size = new System.Drawing.Size(150, 20);
            EmptyProjectCheckBox_.Text = "Empty Project";
            EmptyProjectCheckBox_.Checked = false;
            // WhiteSmoke matches the option box fill painted in PaintFunc, and every control here
            // sits inside that box (x 20 to 555, y 150 to 380).
            EmptyProjectCheckBox_.BackColor = System.Drawing.Color.WhiteSmoke;
            EmptyProjectCheckBox_.Click += new System.EventHandler(this.EmptyProjectCheckBox_Click);
            // Click and CheckedChanged both run the same enable logic. A mouse click raises both
            // events, and CheckedChanged alone also covers changes made from code.
            EmptyProjectCheckBox_.CheckedChanged += new System.EventHandler(this.EmptyProjectCheckBox__CheckedChanged);
            EmptyProjectCheckBox_.TabIndex = 6;
            this.Controls.Add(EmptyProjectCheckBox_);

            AddFilesLabel_ = new Label();
            AddFilesLabel_.Text = "Add skeleton files to the project:";
            AddFilesLabel_.Location = new System.Drawing.Point(30, 210);
            AddFilesLabel_.Size = new System.Drawing.Size(200, 20);
            AddFilesLabel_.BackColor = System.Drawing.Color.WhiteSmoke;
            this.Controls.Add(AddFilesLabel_);

            SourceFileCheckBox_ = new CheckBox();
            SourceFileCheckBox_.Location = new System.Drawing.Point(30, 230);
            SourceFileCheckBox_.Size = new System.Drawing.Size(150, 20);
            // The file names follow the project name at construction time; Update refreshes them
            // later.
            SourceFileCheckBox_.Text = Parent_.GetProjectName() + ".c";
            SourceFileCheckBox_.Checked = true;
            SourceFileCheckBox_.BackColor = System.Drawing.Color.WhiteSmoke;
            SourceFileCheckBox_.TabIndex = 8;
            this.Controls.Add(SourceFileCheckBox_);

            HeaderFileCheckBox_ = new CheckBox();
            HeaderFileCheckBox_.Location = new System.Drawing.Point(30, 250);
            HeaderFileCheckBox_.Size = new System.Drawing.Size(150, 20);
            HeaderFileCheckBox_.Text = Parent_.GetProjectName() + ".h";
            HeaderFileCheckBox_.Checked = true;
            HeaderFileCheckBox_.BackColor = System.Drawing.Color.WhiteSmoke;
            HeaderFileCheckBox_.TabIndex = 9;
            this.Controls.Add(HeaderFileCheckBox_);

            MiscLabel_ = new Label();
            MiscLabel_.Text = "Miscellaneous:";
            MiscLabel_.Location = new System.Drawing.Point(30, 290);
            MiscLabel_.AutoSize = true;
            MiscLabel_.BackColor = System.Drawing.Color.WhiteSmoke;
            this.Controls.Add(MiscLabel_);

            CommandLineCheckBox_ = new CheckBox();
            CommandLineCheckBox_.Location = new System.Drawing.Point(30, 310);
            CommandLineCheckBox_.AutoSize = true;
            CommandLineCheckBox_.Text = "Include argc and argv Parameters";
            CommandLineCheckBox_.Checked = false;
            CommandLineCheckBox_.TabIndex = 10;
            CommandLineCheckBox_.BackColor = System.Drawing.Color.WhiteSmoke;
            this.Controls.Add(CommandLineCheckBox_);

            // Must run after Size is set, because the layout is computed from ClientRectangle.
            this.InitGraphics();
        }

        /// <summary>
        /// Works out fonts, pens and rectangles once so that PaintFunc only draws. Positions come
        /// from the client size: with a 575-pixel-wide client, the option box spans x 20 to 555 and
        /// y 150 to 380.
        /// </summary>
        private void InitGraphics()
        {
            TitleString_ = "Project Options";

            TitleFont_ = new Font(new FontFamily("Arial"), 40, FontStyle.Bold, GraphicsUnit.Pixel);
            TitleSize_ = TextRenderer.MeasureText(TitleString_, TitleFont_);
            // Centers the title by taking half its measured width from half the client width, 35
            // pixels from the top.
            TitlePos_ = new PointF((ClientRectangle.Width / 2) - (TitleSize_.Width / 2), 35);

            OrangePen_ = new Pen(new SolidBrush(Color.FromArgb(255, 204, 102)));
            OrangeBrush_ = new SolidBrush(Color.FromArgb(255, 204, 102));
            MidnightBluePen_ = new Pen(Brushes.MidnightBlue, 1);

            TopLinePoint1_ = new Point(0, 100);
            TopLinePoint2_ = new Point(this.ClientRectangle.Width, 100);

            // The orange area fills everything below the banner line at y 100.
            BackgroundRect_ = new Rectangle(new Point(0, 100), new Size(this.ClientRectangle.Width, this.ClientRectangle.Height - 100));

            var optionOneDimension = new Point(20, 150);
            var optionOneSize = new Size(ClientRectangle.Width - optionOneDimension.X - 20, 230);
            OptionOneRect_ = new Rectangle(optionOneDimension, optionOneSize);

            OptionTwoRect_ = new Rectangle(new Point(this.ClientRectangle.Width / 2 - 20, 270), new Size(this.ClientRectangle.Width / 2 - 10, 160));
            
            OptionOneString_ = "Project Options";
            OptionOneFont_ = new Font(new FontFamily("Arial"), 20, FontStyle.Bold, GraphicsUnit.Pixel);
            OptionOneSize_ = TextRenderer.MeasureText(OptionOneString_, OptionOneFont_);
            OptionOnePos_ = new PointF(20, 110);
        }

        /// <summary>
        /// Disables the file label and file boxes while Empty Project is checked; their Checked
        /// values stay as they were.
        /// </summary>
        private void EmptyProjectCheckBox_Click(object sender, EventArgs e)
        {
            if (EmptyProjectCheckBox_.Checked == true)
            {
                AddFilesLabel_.Enabled = false;
                SourceFileCheckBox_.Enabled = false;
                HeaderFileCheckBox_.Enabled = false;
            }
            else
            {
                AddFilesLabel_.Enabled = true;
                SourceFileCheckBox_.Enabled = true;
                HeaderFileCheckBox_.Enabled = true;
            }
        }

        private void EmptyProjectCheckBox__CheckedChanged(object sender, EventArgs e)
        {
            if (EmptyProjectCheckBox_.Checked == true)
            {
                AddFilesLabel_.Enabled = false;
                SourceFileCheckBox_.Enabled = false;
                HeaderFileCheckBox_.Enabled = false;
            }
            else
            {
                AddFilesLabel_.Enabled = true;
                SourceFileCheckBox_.Enabled = true;
                HeaderFileCheckBox_.Enabled = true;
            }
        }

        /// <summary>
        /// Refreshes both file names from the wizard's current project name. Declared without
        /// override, it hides Control.Update, so only calls made through a Page3Panel reference
        /// reach it.
        /// </summary>
        public void Update()
        {
            try
            {
                SourceFileCheckBox_.Text = Parent_.GetProjectName() + ".c";
                HeaderFileCheckBox_.Text = Parent_.GetProjectName() + ".h";
            }
            catch (Exception err)
            {
                LogComponent.logCritical(err, MethodBase.GetCurrentMethod().ToString());
                LogComponent.logStack(err, "");
            }
           
        }

        /// <summary>
        /// Paints back to front: white background, title, orange lower area, the divider at y 100,
        /// then the option box and its border. The heading goes last at (20, 110), in the gap
        /// between the divider and the top of the box at 150.
        /// </summary>
        private void PaintFunc(object sender, PaintEventArgs e)
        {
            try
            {
                Graphics g = e.Graphics;

                g.FillRectangle(Brushes.White, this.ClientRectangle);
                g.DrawString(TitleString_, TitleFont_, Brushes.Navy, TitlePos_);
                

                g.FillRectangle(OrangeBrush_, BackgroundRect_);
                g.DrawLine(MidnightBluePen_, TopLinePoint1_, TopLinePoint2_);

                g.FillRectangle(Brushes.WhiteSmoke, OptionOneRect_);
                g.DrawRectangle(MidnightBluePen_, OptionOneRect_);
                g.DrawString(OptionOneString_, OptionOneFont_, Brushes.MidnightBlue, OptionOnePos_);

                Rectangle drawRect = this.ClientRectangle;
                // DrawRectangle draws one pixel beyond the width and height, so both shrink by 1
                // to keep the black border inside the client area.
                drawRect.Width -= 1;
                drawRect.Height -= 1;
                g.DrawRectangle(new Pen(Brushes.Black), drawRect);
            }
            catch (Exception err)
            {
                LogComponent.logCritical(err, MethodBase.GetCurrentMethod().ToString());
                LogComponent.logStack(err, "");
            }
        }

        /// <summary>
        /// The accessors read the controls' current state directly, at the moment they are called.
        /// </summary>
        public bool IsEmptyProject()
        {
            return EmptyProjectCheckBox_.Checked;
        }

        /// <summary>
        /// Returns Checked even while the box is disabled by Empty Project; the two results are
        /// independent.
        /// </summary>
        public bool GenerateSourceFile()
        {
            return SourceFileCheckBox_.Checked;
        }

        public bool GenerateHeaderFile()
        {
            return HeaderFileCheckBox_.Checked;
        }

        /// <summary>
        /// Returns the check box caption, which is the project name plus .c as of construction or
        /// the last Update.
        /// </summary>
        public String SourceFileName()
        {
            return SourceFileCheckBox_.Text;
        }

        public String HeaderFileName()
        {
            return HeaderFileCheckBox_.Text;
        }

        /// <summary>
        /// Reads the same value as GenerateHeaderFile.
        /// </summary>
        public bool IsHeaderChecked()
        {
            return HeaderFileCheckBox_.Checked;
        }

        public bool GetCommandLineParameters()
        {
            return CommandLineCheckBox_.Checked;
        }

    }//Page3Panel
}
