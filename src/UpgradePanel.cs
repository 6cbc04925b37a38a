/*
 * Paints a notice panel inside its BuyNow parent, whose Reason_ picks both the title and the body
 * text, and offers an Upgrade button that opens a pricing page in the browser. The constructor
 * fixes the size and paint style, adds the button and calls InitGraphics, which computes the
 * title, colours and rectangles once from the client size. PaintFunc then draws from those fields
 * on every paint and builds the smaller texts' fonts each time. Reason_ must be set before
 * construction, because the title is cached while the body text is read again on each paint.
 */
using System;
using System.Windows.Forms;
using System.Drawing;
using System.Diagnostics;
using System.IO;
using System.Reflection;
using QlmLicenseLib;

namespace TelnoNia
{
    public class UpgradePanel : Panel
    {
        Form1 TenaciousC_;
        BuyNow Parent_;

        Button UpgradeButton_ = new Button();
        Button ActivateButton_ = new Button();

        string TitleString_;
        Font TitleFont_;
        SizeF TitleSize_;
        PointF TitlePos_;

        Pen OrangePen_;
        SolidBrush OrangeBrush_;

        Pen MidnightBluePen_;

        Point TopLinePoint1_;
        Point TopLinePoint2_;

        Rectangle BackgroundRect_;

        Rectangle OptionOneRect_;
        Rectangle OptionTwoRect_;

        string OptionOneString_;
        Font OptionOneFont_;
        SizeF OptionOneSize_;
        PointF OptionOnePos_;


        /// <summary>
        /// ContentStrings_ and TitleStrings_ are indexed by the same Reason_ value, so both need
        /// six entries in matching order; indexes 1 and 3 share a title but have different text.
        /// </summary>
        public string[] ContentStrings_ = { "You are running an evaluation copy of\nTenacious C.  To upgrade to the\nunrestricted version, click here:",
                                              "The evaluation version of Tenacious C\nlimits total source length to 50 lines.\nTo upgrade to the unrestricted version,\nclick here:",
                                              "The evaluation version of Tenacious C\nis limitied to 1 source file and\n1 header file.  To upgrade to the\nunrestricted version, click here:",
                                              "The lite version of Tenacious C does not\nallow source files longer than 5000\nlines.  To upgrade to the unrestricted\nversion, click here:",
                                              "This copy of Tenacious C has expired\nand will now run as an evaluation version.\nTo renew your license, click here:",
                                              "To activate your Tenacious C license,\nclick here:"
                                           };

        public string[] TitleStrings_ = { "Evaluation Notice", "Line Count Notice", "File Count Notice", "Line Count Notice", "Expiration Notice", "Activation Notice" };

        public UpgradePanel(Form1 tenaciousC, BuyNow parent)
        {
            TenaciousC_ = tenaciousC;
            Parent_ = parent;

            this.BackColor = System.Drawing.SystemColors.Window;
            this.Location = new System.Drawing.Point(12, 13);
            this.Name = "UpgradePanel";
            this.Size = new System.Drawing.Size(575, 260);
            this.TabIndex = 1;
            this.Paint += new System.Windows.Forms.PaintEventHandler(this.PaintFunc);

            // UserPaint with AllPaintingInWmPaint routes all drawing through the Paint handler and
            // skips the separate background erase; DoubleBuffer draws off-screen first, so
            // repaints do not flicker.
            this.SetStyle(ControlStyles.UserPaint | ControlStyles.AllPaintingInWmPaint | ControlStyles.DoubleBuffer, true);

            UpgradeButton_.Text = "Upgrade";
            // With the 575-pixel width set above, x is 575 / 2 + 50 = 337 by integer division,
            // just right of centre, and y is 200, inside the orange band that starts at 100.
            UpgradeButton_.Location = new System.Drawing.Point(this.ClientRectangle.Width / 2 + 50, 205 - 5);
            UpgradeButton_.Size = new System.Drawing.Size(136, 25);
            UpgradeButton_.UseVisualStyleBackColor = true;
            UpgradeButton_.Click += new System.EventHandler(this.UpgradeButton_Click);
            this.Controls.Add(UpgradeButton_);


            InitGraphics();

        }

        void InitGraphics()
        {
            try
            {
                float dpiX, dpiY;
                Graphics graphics = CreateGraphics();

                dpiX = graphics.DpiX;
                dpiY = graphics.DpiY;
                // Reason_ cast to int must be 0 to 5; otherwise the index throws, the catch logs
                // it and the fields below stay unset.
                TitleString_ = TitleStrings_[(int)(Parent_.Reason_)];

                TitleFont_ = new Font(new FontFamily("Arial"), 45, FontStyle.Bold, GraphicsUnit.Pixel);
                TitleSize_ = TextRenderer.MeasureText(TitleString_, TitleFont_);
                // Centres the title: with a 575-pixel client width, a title measured at 300 pixels
                // starts at x = 287.5 - 150 = 137.5, 35 pixels from the top.
                TitlePos_ = new PointF((float)this.ClientRectangle.Width / 2 - TitleSize_.Width / 2, 35);

                OrangePen_ = new Pen(new SolidBrush(Color.FromArgb(255, 204, 102)));
                OrangeBrush_ = new SolidBrush(Color.FromArgb(255, 204, 102));
                MidnightBluePen_ = new Pen(Brushes.MidnightBlue, 1);

                TopLinePoint1_ = new Point(0, 100);
                TopLinePoint2_ = new Point(this.ClientRectangle.Width, 100);
                // Everything below y = 100 is orange; with the 260-pixel height this band is 160
                // pixels tall, and the title sits in the white strip above it.
                BackgroundRect_ = new Rectangle(new Point(0, 100), new Size(this.ClientRectangle.Width, this.ClientRectangle.Height - 100));
                // Both boxes start at x = 287 - 20 = 267 with width 287 - 10 = 277. The first
                // spans y 105 to 245; the second begins at 265, below the 260-pixel height, so it
                // shows only on a taller panel.
                OptionOneRect_ = new Rectangle(new Point((int)(this.ClientRectangle.Width) / 2 - 20, 110 - 5), new Size(this.ClientRectangle.Width / 2 - 10, 140));
                OptionTwoRect_ = new Rectangle(new Point((int)(this.ClientRectangle.Width) / 2 - 20, 270 - 5), new Size(this.ClientRectangle.Width / 2 - 10, 160));

                Rectangle TitleRect = new Rectangle(new Point(40, 110 - 5), new Size(100, 100));
                OptionOneString_ = "Unlock Tenacious C";
                OptionOneFont_ = new Font(new FontFamily("Arial"), 20, FontStyle.Bold, GraphicsUnit.Pixel);
                OptionOneSize_ = TextRenderer.MeasureText(OptionOneString_, OptionOneFont_);
                OptionOnePos_ = new PointF(TitleRect.Location.X, TitleRect.Y + 30);


            }
	    catch (Exception ex) { 
		LogComponent.logCritical(ex, MethodBase.GetCurrentMethod().ToString());
		LogComponent.logStack(ex, "");
	    }
        }
        void UpgradeButton_Click(object sender, EventArgs e) 
        {
            try
            {
                String URL = "http://www.product-site.example/pricing";
                // Passing a URL to Process.Start relies on shell execution to open it in the
                // default browser; a failure is logged, not shown to the user.
                Process launchProcess = Process.Start(URL);
            }
	    catch (Exception ex) { 
	        LogComponent.logCritical(ex, MethodBase.GetCurrentMethod().ToString());
		LogComponent.logStack(ex, "");
	    }
        }
        void PaintFunc(Object sender, PaintEventArgs e) 
        {
            try
            {
                Graphics formGraphics = e.Graphics;

                // Drawing order decides what stays visible: white fill, title, orange band, the
                // divider at y = 100, then the option boxes with their text on top, each covering
                // what came before.
                formGraphics.FillRectangle(Brushes.White, this.ClientRectangle);


                formGraphics.DrawString(TitleString_, TitleFont_, Brushes.Navy, TitlePos_);

                formGraphics.FillRectangle(OrangeBrush_, BackgroundRect_);
                formGraphics.DrawLine(MidnightBluePen_, TopLinePoint1_, TopLinePoint2_);
                formGraphics.FillRectangle(Brushes.WhiteSmoke, OptionOneRect_);
                formGraphics.DrawRectangle(MidnightBluePen_, OptionOneRect_);
                formGraphics.DrawString(OptionOneString_, OptionOneFont_, Brushes.MidnightBlue, OptionOnePos_);


                string OptionTwoString = ContentStrings_[(int)(Parent_.Reason_)];
                float PixelSize = 96.0f / formGraphics.DpiX;

                Font OptionTwoFont = new Font(new FontFamily("Arial"), 15, GraphicsUnit.Pixel);
                SizeF OptionTwoSize = TextRenderer.MeasureText(OptionTwoString, OptionTwoFont);
                // The body text starts at the horizontal centre, x = 287 and y = 120, inside the
                // first option box.
                PointF OptionTwoPos = new PointF((this.ClientRectangle.Width) / 2, 120);


                formGraphics.DrawString(OptionTwoString, OptionTwoFont, Brushes.Black, OptionTwoPos);

                Pen WhitePen = new Pen(Brushes.White, 3);

                // A 3-pixel white line at y = 265 separates the two option areas.
                formGraphics.DrawLine(WhitePen, new Point(0, 265), new Point(this.ClientRectangle.Width, 265));
                formGraphics.FillRectangle(Brushes.WhiteSmoke, OptionTwoRect_);
                formGraphics.DrawRectangle(MidnightBluePen_, OptionTwoRect_);

                Rectangle ActivateRect = new Rectangle(new Point(40, 250), new Size(100, 100));
                string ActivateString = "Activate Tenacious C";
                Font ActivateFont = new Font(new FontFamily("Arial"), 15, FontStyle.Bold);
                SizeF ActivateSize = TextRenderer.MeasureText(ActivateString, ActivateFont);
                // The activation heading lands at (40, 310), 60 pixels below its rectangle's top
                // at 250.
                PointF ActivatePos = new PointF(ActivateRect.Location.X, ActivateRect.Y + 60);

                formGraphics.DrawString(ActivateString, ActivateFont, Brushes.MidnightBlue, ActivatePos);

                string RecentProjects = "Recent projects:";
                Font RecentProjectsFont = new Font(new FontFamily("Arial"), 10);
                SizeF RecentProjectsSize = TextRenderer.MeasureText(RecentProjects, RecentProjectsFont);
                PointF RecentProjectsPos = new PointF((float)this.ClientRectangle.Width, 250);


                formGraphics.DrawString(RecentProjects, RecentProjectsFont, Brushes.Black, RecentProjectsPos);

                Rectangle rect = ClientRectangle;
                // DrawRectangle draws the right and bottom edges at X + Width and Y + Height, so
                // shrinking each by one pixel keeps the black border inside the client area.
                rect.Width -= 1;
                rect.Height -= 1;
                Pen blackPen = new Pen(Brushes.Black);
                formGraphics.DrawRectangle(blackPen, rect);
            }
	    catch (Exception ex) { 
		LogComponent.logCritical(ex, MethodBase.GetCurrentMethod().ToString());
		LogComponent.logStack(ex, "");
	    }
        }
    }




}
