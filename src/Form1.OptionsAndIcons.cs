/*
 * Applies fold-margin options to every open editor tab, draws small icon images in memory with
 * GDI+, and loads the saved configuration at startup. The fold methods loop over
 * TCM_.TabInfoL_.Count tabs, get each tab's editor window from TCM_.GetScinHandleAt and send it
 * Scintilla messages through SendMessage, storing the chosen option in a form field before
 * sending. ChangeMarkerColors reads FoldSymbolIndex_, which ChangeFoldSymbol sets, so the symbol
 * index must be current before colors are applied. Each drawing method builds a new bitmap, fills
 * gradient paths and returns it, and StartOver uses XVector and YVector for its geometry. The fold
 * and configuration methods catch exceptions, log them through LogComponent and return without
 * rethrowing.
 */
using System;
using System.Drawing;
using System.IO;
using System.Windows.Forms;
using System.Reflection;
using System.Drawing.Drawing2D;
using QlmLicenseLib;

namespace TelnoNia
{
    public partial class Form1 : System.Windows.Forms.Form
    {

        /// <summary>
        /// Sets the folder marker colors on one editor window, choosing the colors by the
        /// FoldSymbolIndex_ field rather than by a parameter. Only indexes 0 through 5 are handled,
        /// and any other value sends nothing. FOLDER and FOLDEROPEN get a foreground and a
        /// background, while FOLDERSUB and FOLDERTAIL get only a background. Cases 1 to 4 send
        /// identical messages, as do cases 0 and 5, so the case only decides which theme color
        /// becomes the marker foreground.
        /// </summary>
        private void ChangeMarkerColors(ScintillaTheme Theme, IntPtr ScinHandle)
        {
            try
            {
                // 2041: marker foreground, 2042: marker background
                switch (FoldSymbolIndex_)
                {
                    // For the arrow style the symbol foreground uses the theme's MarkerFoldFore_.
                    // Case 5 below sends these same six messages.
                    case 0: //arrow
                        SendMessage(ScinHandle, Scintilla.SCI_MARKERSETFORE, (IntPtr)Scintilla.SC_MARKNUM_FOLDER, (IntPtr)Theme.MarkerFoldFore_);
                        SendMessage(ScinHandle, Scintilla.SCI_MARKERSETBACK, (IntPtr)Scintilla.SC_MARKNUM_FOLDER, (IntPtr)Theme.MarkerFoldBack_);
                        SendMessage(ScinHandle, Scintilla.SCI_MARKERSETFORE, (IntPtr)Scintilla.SC_MARKNUM_FOLDEROPEN, (IntPtr)Theme.MarkerFoldFore_);
                        SendMessage(ScinHandle, Scintilla.SCI_MARKERSETBACK, (IntPtr)Scintilla.SC_MARKNUM_FOLDEROPEN, (IntPtr)Theme.MarkerFoldBack_);
                        SendMessage(ScinHandle, Scintilla.SCI_MARKERSETBACK, (IntPtr)Scintilla.SC_MARKNUM_FOLDERSUB, (IntPtr)Theme.MarkerFoldBack_);
                        SendMessage(ScinHandle, Scintilla.SCI_MARKERSETBACK, (IntPtr)Scintilla.SC_MARKNUM_FOLDERTAIL, (IntPtr)Theme.MarkerFoldBack_);
                        break;
                    // Cases 1 through 4 draw the marker foreground in FoldMarginBack_, the fold
                    // margin's own background color, instead of MarkerFoldFore_.
                    case 1: //circle minus+
                        SendMessage(ScinHandle, Scintilla.SCI_MARKERSETFORE, (IntPtr)Scintilla.SC_MARKNUM_FOLDER, (IntPtr)Theme.FoldMarginBack_);
                        SendMessage(ScinHandle, Scintilla.SCI_MARKERSETBACK, (IntPtr)Scintilla.SC_MARKNUM_FOLDER, (IntPtr)Theme.MarkerFoldBack_);
                        SendMessage(ScinHandle, Scintilla.SCI_MARKERSETFORE, (IntPtr)Scintilla.SC_MARKNUM_FOLDEROPEN, (IntPtr)Theme.FoldMarginBack_);
                        SendMessage(ScinHandle, Scintilla.SCI_MARKERSETBACK, (IntPtr)Scintilla.SC_MARKNUM_FOLDEROPEN, (IntPtr)Theme.MarkerFoldBack_);
                        SendMessage(ScinHandle, Scintilla.SCI_MARKERSETBACK, (IntPtr)Scintilla.SC_MARKNUM_FOLDERSUB, (IntPtr)Theme.MarkerFoldBack_);
                        SendMessage(ScinHandle, Scintilla.SCI_MARKERSETBACK, (IntPtr)Scintilla.SC_MARKNUM_FOLDERTAIL, (IntPtr)Theme.MarkerFoldBack_);
                        break;
                    case 2: //circle tree node
                        SendMessage(ScinHandle, Scintilla.SCI_MARKERSETFORE, (IntPtr)Scintilla.SC_MARKNUM_FOLDER, (IntPtr)Theme.FoldMarginBack_);
                        SendMessage(ScinHandle, Scintilla.SCI_MARKERSETBACK, (IntPtr)Scintilla.SC_MARKNUM_FOLDER, (IntPtr)Theme.MarkerFoldBack_);
                        SendMessage(ScinHandle, Scintilla.SCI_MARKERSETFORE, (IntPtr)Scintilla.SC_MARKNUM_FOLDEROPEN, (IntPtr)Theme.FoldMarginBack_);
                        SendMessage(ScinHandle, Scintilla.SCI_MARKERSETBACK, (IntPtr)Scintilla.SC_MARKNUM_FOLDEROPEN, (IntPtr)Theme.MarkerFoldBack_);
                        SendMessage(ScinHandle, Scintilla.SCI_MARKERSETBACK, (IntPtr)Scintilla.SC_MARKNUM_FOLDERSUB, (IntPtr)Theme.MarkerFoldBack_);
                        SendMessage(ScinHandle, Scintilla.SCI_MARKERSETBACK, (IntPtr)Scintilla.SC_MARKNUM_FOLDERTAIL, (IntPtr)Theme.MarkerFoldBack_);
                        break;
                    case 3: //box minus +
                        SendMessage(ScinHandle, Scintilla.SCI_MARKERSETFORE, (IntPtr)Scintilla.SC_MARKNUM_FOLDER, (IntPtr)Theme.FoldMarginBack_);
                        SendMessage(ScinHandle, Scintilla.SCI_MARKERSETBACK, (IntPtr)Scintilla.SC_MARKNUM_FOLDER, (IntPtr)Theme.MarkerFoldBack_);
                        SendMessage(ScinHandle, Scintilla.SCI_MARKERSETFORE, (IntPtr)Scintilla.SC_MARKNUM_FOLDEROPEN, (IntPtr)Theme.FoldMarginBack_);
                        SendMessage(ScinHandle, Scintilla.SCI_MARKERSETBACK, (IntPtr)Scintilla.SC_MARKNUM_FOLDEROPEN, (IntPtr)Theme.MarkerFoldBack_);
                        SendMessage(ScinHandle, Scintilla.SCI_MARKERSETBACK, (IntPtr)Scintilla.SC_MARKNUM_FOLDERSUB, (IntPtr)Theme.MarkerFoldBack_);
                        SendMessage(ScinHandle, Scintilla.SCI_MARKERSETBACK, (IntPtr)Scintilla.SC_MARKNUM_FOLDERTAIL, (IntPtr)Theme.MarkerFoldBack_);
                        break;
                    case 4: //box tree node
                        SendMessage(ScinHandle, Scintilla.SCI_MARKERSETFORE, (IntPtr)Scintilla.SC_MARKNUM_FOLDER, (IntPtr)Theme.FoldMarginBack_);
                        SendMessage(ScinHandle, Scintilla.SCI_MARKERSETBACK, (IntPtr)Scintilla.SC_MARKNUM_FOLDER, (IntPtr)Theme.MarkerFoldBack_);
                        SendMessage(ScinHandle, Scintilla.SCI_MARKERSETFORE, (IntPtr)Scintilla.SC_MARKNUM_FOLDEROPEN, (IntPtr)Theme.FoldMarginBack_);
                        SendMessage(ScinHandle, Scintilla.SCI_MARKERSETBACK, (IntPtr)Scintilla.SC_MARKNUM_FOLDEROPEN, (IntPtr)Theme.MarkerFoldBack_);
                        SendMessage(ScinHandle, Scintilla.SCI_MARKERSETBACK, (IntPtr)Scintilla.SC_MARKNUM_FOLDERSUB, (IntPtr)Theme.MarkerFoldBack_);
                        SendMessage(ScinHandle, Scintilla.SCI_MARKERSETBACK, (IntPtr)Scintilla.SC_MARKNUM_FOLDERTAIL, (IntPtr)Theme.MarkerFoldBack_);
                        break;
                    case 5: //caliente
                        SendMessage(ScinHandle, Scintilla.SCI_MARKERSETFORE, (IntPtr)Scintilla.SC_MARKNUM_FOLDER, (IntPtr)Theme.MarkerFoldFore_);
                        SendMessage(ScinHandle, Scintilla.SCI_MARKERSETBACK, (IntPtr)Scintilla.SC_MARKNUM_FOLDER, (IntPtr)Theme.MarkerFoldBack_);
                        SendMessage(ScinHandle, Scintilla.SCI_MARKERSETFORE, (IntPtr)Scintilla.SC_MARKNUM_FOLDEROPEN, (IntPtr)Theme.MarkerFoldFore_);
                        SendMessage(ScinHandle, Scintilla.SCI_MARKERSETBACK, (IntPtr)Scintilla.SC_MARKNUM_FOLDEROPEN, (IntPtr)Theme.MarkerFoldBack_);
                        SendMessage(ScinHandle, Scintilla.SCI_MARKERSETBACK, (IntPtr)Scintilla.SC_MARKNUM_FOLDERSUB, (IntPtr)Theme.MarkerFoldBack_);
                        SendMessage(ScinHandle, Scintilla.SCI_MARKERSETBACK, (IntPtr)Scintilla.SC_MARKNUM_FOLDERTAIL, (IntPtr)Theme.MarkerFoldBack_);
                        break;
                }
            }
            catch (Exception caught)
            {
                // A failure while sending is logged with the current method's signature and a
                // stack trace, and the method returns normally. Markers set before the failure
                // keep their new colors.
                LogComponent.logCritical(caught, System.Reflection.MethodBase.GetCurrentMethod().ToString());
                LogComponent.logStack(caught, "");
            }
        }


        /// <summary>
        /// Switches the FOLDERSUB, marker 27 and FOLDERTAIL definitions on every tab open at call
        /// time. They get symbols 9, 10 and 10 when usevert is true, and 5 for all three otherwise.
        /// The choice is stored in UseVerticalFoldIndicator_ before any message is sent, so the
        /// field holds the new value even if a send throws partway through the loop.
        /// </summary>
        public void UseFoldVerticalIndicator(Boolean usevert)
        {
            try
            {
                UseVerticalFoldIndicator_ = usevert;
                if (usevert)
                {
                    //enable vertical lines next to code's fold
                    for (int I = 0; I < TCM_.TabInfoL_.Count; I++)
                    {
                        SendMessage(TCM_.GetScinHandleAt(I), Scintilla.SCI_MARKERDEFINE, (IntPtr)Scintilla.SC_MARKNUM_FOLDERSUB, (IntPtr)9);
                        SendMessage(TCM_.GetScinHandleAt(I), Scintilla.SCI_MARKERDEFINE, (IntPtr)27, (IntPtr)10);
                        SendMessage(TCM_.GetScinHandleAt(I), Scintilla.SCI_MARKERDEFINE, (IntPtr)Scintilla.SC_MARKNUM_FOLDERTAIL, (IntPtr)10);
                    }
                }
                else
                {
                    //disable use of markers as vertical lines, set markers back to empty.
                    for (int I = 0; I < TCM_.TabInfoL_.Count; I++)
                    {
                        SendMessage(TCM_.GetScinHandleAt(I), Scintilla.SCI_MARKERDEFINE, (IntPtr)Scintilla.SC_MARKNUM_FOLDERSUB, (IntPtr)5);
                        SendMessage(TCM_.GetScinHandleAt(I), Scintilla.SCI_MARKERDEFINE, (IntPtr)27, (IntPtr)5);
                        SendMessage(TCM_.GetScinHandleAt(I), Scintilla.SCI_MARKERDEFINE, (IntPtr)Scintilla.SC_MARKNUM_FOLDERTAIL, (IntPtr)5);
                    }
                }

            }
            catch (Exception caught)
            {
                LogComponent.logCritical(caught, System.Reflection.MethodBase.GetCurrentMethod().ToString());
                LogComponent.logStack(caught, "");
            }

        }

        /// <summary>
        /// Shows or hides the fold margin on every open tab, storing the choice in UseFolding_
        /// first. Turning folding on sends message 2242 for margin 2 with 20. Turning it off first
        /// expands every line, then sends the same message with 0, which the comment below
        /// describes as hiding the fold margin.
        /// </summary>
        public void UseMarginFold(Boolean usefold)
        {
            try
            {
                UseFolding_ = usefold;
                if (usefold)
                {
                    for (int I = 0; I < TCM_.TabInfoL_.Count; I++)
                    {
                        // Margin index 2 and the value 20 here pair with the 0 sent on the hiding
                        // path, so both paths must change together if the fold margin moves to
                        // another index.
                        SendMessage(TCM_.GetScinHandleAt(I), 2242, (IntPtr)2, (IntPtr)20);
                    }
                }
                else {
                    //Set margins back to default;
                    for (int I = 0; I < TCM_.TabInfoL_.Count; I++)
                    {
                        // The result of message 2154 is used as this tab's line count. The caret
                        // position is read before any line is expanded so it can be restored
                        // afterward.
                        int lineCount = SendMessage(TCM_.GetScinHandleAt(I), 2154, (IntPtr)0, (IntPtr)0);
                        int POS = SendMessage(TCM_.GetScinHandleAt(I), Scintilla.SCI_GETCURRENTPOS, (IntPtr)0, (IntPtr)0);
                        // Each line is made visible in turn, so no text stays collapsed inside a
                        // fold once the margin that would expand it is hidden. This costs one
                        // message per line per tab. For example, three tabs of 5,000 lines each
                        // send 15,000 messages.
                        for (int n = 0; n < lineCount; n++)
                        {
                            SendMessage(TCM_.GetScinHandleAt(I), Scintilla.SCI_ENSUREVISIBLEENFORCEPOLICY, (IntPtr)n, (IntPtr)0);
                        }
                        // Making lines visible under the enforce-policy message can scroll the
                        // view, so GOTOPOS puts the caret back at the saved position and scrolls
                        // it into view.
                        SendMessage(TCM_.GetScinHandleAt(I), Scintilla.SCI_GOTOPOS, (IntPtr)POS, IntPtr.Zero);
                    }
                    //Hide the fold margin
                    for (int I = 0; I < TCM_.TabInfoL_.Count; I++)
                    {
                        // Margins are hidden in a second pass, only after the loop above has
                        // expanded every tab.
                        SendMessage(TCM_.GetScinHandleAt(I), 2242, (IntPtr)2, (IntPtr)0);
                    }
                }
            }
            catch (Exception caught)
            {
                LogComponent.logCritical(caught, System.Reflection.MethodBase.GetCurrentMethod().ToString());
                LogComponent.logStack(caught, "");
            }
        }

        /// <summary>
        /// Redefines the FOLDER and FOLDEROPEN marker symbols on every open tab for index 0 through
        /// 5, then passes the current Scintilla settings to WriteScinTheme. The index is saved to
        /// FoldSymbolIndex_ before the switch, so an out-of-range value is still stored even though
        /// no marker is redefined for it. ChangeMarkerColors later reads this field and also skips
        /// unknown values.
        /// </summary>
        public void ChangeFoldSymbol(int index)
        {
            try
            {
                FoldSymbolIndex_ = index;
                switch(index) {
                    case 0: //arrow
                        for (int I = 0; I < TCM_.TabInfoL_.Count; I++)
                        {
                            SendMessage(TCM_.GetScinHandleAt(I), Scintilla.SCI_MARKERDEFINE, (IntPtr)Scintilla.SC_MARKNUM_FOLDER, (IntPtr)2);
                            SendMessage(TCM_.GetScinHandleAt(I), Scintilla.SCI_MARKERDEFINE, (IntPtr)Scintilla.SC_MARKNUM_FOLDEROPEN, (IntPtr)6);
                        }
                        break;
                    case 1: //circle minus+
                        for (int I = 0; I < TCM_.TabInfoL_.Count; I++)
                        {
                            SendMessage(TCM_.GetScinHandleAt(I), Scintilla.SCI_MARKERDEFINE, (IntPtr)Scintilla.SC_MARKNUM_FOLDER, (IntPtr)18);
                            SendMessage(TCM_.GetScinHandleAt(I), Scintilla.SCI_MARKERDEFINE, (IntPtr)Scintilla.SC_MARKNUM_FOLDEROPEN, (IntPtr)20);
                        }
                        break;
                    case 2: //circle tree
                        for (int I = 0; I < TCM_.TabInfoL_.Count; I++)
                        {
                            SendMessage(TCM_.GetScinHandleAt(I), Scintilla.SCI_MARKERDEFINE, (IntPtr)Scintilla.SC_MARKNUM_FOLDER, (IntPtr)19);
                            SendMessage(TCM_.GetScinHandleAt(I), Scintilla.SCI_MARKERDEFINE, (IntPtr)Scintilla.SC_MARKNUM_FOLDEROPEN, (IntPtr)21);
                        }
                        break;
                    case 3: //box minus
                        for (int I = 0; I < TCM_.TabInfoL_.Count; I++)
                        {
                            SendMessage(TCM_.GetScinHandleAt(I), Scintilla.SCI_MARKERDEFINE, (IntPtr)Scintilla.SC_MARKNUM_FOLDER, (IntPtr)12);
                            SendMessage(TCM_.GetScinHandleAt(I), Scintilla.SCI_MARKERDEFINE, (IntPtr)Scintilla.SC_MARKNUM_FOLDEROPEN, (IntPtr)14);
                        }
                        break;
                    case 4://box tree
                        for (int I = 0; I < TCM_.TabInfoL_.Count; I++)
                        {
                            SendMessage(TCM_.GetScinHandleAt(I), Scintilla.SCI_MARKERDEFINE, (IntPtr)Scintilla.SC_MARKNUM_FOLDER, (IntPtr)13);
                            SendMessage(TCM_.GetScinHandleAt(I), Scintilla.SCI_MARKERDEFINE, (IntPtr)Scintilla.SC_MARKNUM_FOLDEROPEN, (IntPtr)15);
                        }
                        break;
                    case 5: //caliente tree
                        for (int I = 0; I < TCM_.TabInfoL_.Count; I++)
                        {
                            SendMessage(TCM_.GetScinHandleAt(I), Scintilla.SCI_MARKERDEFINE, (IntPtr)Scintilla.SC_MARKNUM_FOLDER, (IntPtr)8);
                            SendMessage(TCM_.GetScinHandleAt(I), Scintilla.SCI_MARKERDEFINE, (IntPtr)Scintilla.SC_MARKNUM_FOLDEROPEN, (IntPtr)7);
                        }
                        break;
                }
                // Runs after the switch for every index, including one no case matches, with the
                // current settings taken from ScintillaSettings_.
                this.WriteScinTheme(this.ScintillaSettings_.CurrentScintillaSettings_);
            }
            catch(Exception caught) {
                // A failure in any tab's send or in WriteScinTheme is logged here. Tabs already
                // updated keep their new symbols.
                LogComponent.logCritical(caught, System.Reflection.MethodBase.GetCurrentMethod().ToString());
                LogComponent.logStack(caught, "");
            }
        }

        public void SetExecutionOption(ExecutionType exe)
        {
            ExecutionType_ = exe;
        }
        /// <summary>
        /// Stores the string exactly as passed, including null or empty. GetCompilerSwitches
        /// returns that same stored value.
        /// </summary>
        public void SetCompilerSwitches(string compilerswitches)
        {
            CompilerSwitches_ = compilerswitches;
        }
        public string GetCompilerSwitches()
        {
            return CompilerSwitches_;
        }
        /// <summary>
        /// ToolTip.SetToolTip replaces any caption already attached to the same control, so calling
        /// this again updates the tooltip rather than adding a second one.
        /// </summary>
        public void SetToolTipControl(Control c, string caption)
        {
            Form1ToolTip_.SetToolTip(c, caption);
        }

        /// <summary>
        /// Draws a 35 by 35 bitmap holding a 30-pixel circle inset 2 pixels from the top-left
        /// corner. The circle is shaded from a near-white center to a maroon edge.
        /// </summary>
        private Image drawAnimateButton()
        {
            // Step 1 - Create the image and graphics objects.
            var bmpMan = new Bitmap(35, 35);
            var graph = Graphics.FromImage(bmpMan);

            // Step 2 - Create a circle.
            Rectangle rect = new Rectangle(2, 2, 30, 30);

            // Step 3 - Create the path and brush
            GraphicsPath path = new GraphicsPath();
            path.AddEllipse(rect);

            // The brush is built from the same path it fills. The gradient therefore runs from
            // CenterColor at the center point out to the single SurroundColors entry on the
            // circle's edge.
            PathGradientBrush pgBrush = new PathGradientBrush(path);
            pgBrush.CenterColor = Color.WhiteSmoke;
            pgBrush.SurroundColors = new Color[] { Color.Maroon };

            // Step 4 - Move the focus point to the upper left.
            // You may have to adjust these values.
            pgBrush.CenterPoint = new PointF(-5, -5);

            // Step 5 - Smooth the rendering for higher quality.
            graph.SmoothingMode = SmoothingMode.HighQuality;

            // Step 6 - Fill the path.
            graph.FillPath(pgBrush, path);
            return bmpMan;
        }
        /// <summary>
        /// Draws a 50 by 50 bitmap with a right-pointing triangle. It is light green toward the
        /// center and fades to dark green at its edges, with no outline drawn.
        /// </summary>
        private Image drawRunButton()
        {
            Color clrLt = Color.FromArgb(255, 0, 115, 0);
            Color clrDk = Color.FromArgb(255, 5, 170, 5);
            // The vertices span x 15 to 35 and y 5 to 45, with the tip at (35, 25). The gradient
            // center (25, 25) lies halfway between the base and the tip.
            Point[] triangle = new Point[] { new Point(15, 5), new Point(15, 45), new Point(35, 25) };
            GraphicsPath path = new GraphicsPath();


            path.AddPolygon(triangle);

            PathGradientBrush pgb = new PathGradientBrush(path);
            pgb.CenterPoint = new Point(25, 25);
            pgb.CenterColor = Color.FromArgb(255, 145, 225, 129); //color of inside triangle
            pgb.SurroundColors = new Color[] { clrLt };
            
            Pen p = new Pen(Color.Black, (float)3);


            Bitmap bm = new Bitmap(50, 50);
            Graphics g = Graphics.FromImage(bm);
            g.SmoothingMode = SmoothingMode.HighQuality;
            g.FillPath(pgb, path);

            return bm;
        }
        /// <summary>
        /// Draws a 50 by 50 bitmap with a gold block arrow pointing right. The shaft runs from x 0
        /// to 22 between y 15 and 35, and the head widens to y 5 and 45 with its tip at (42, 25).
        /// </summary>
        private Image drawStepButton()
        {
            var clrLt = Color.FromArgb(255, 50, 90, 138);
            var clrDk = Color.FromArgb(255, 151, 184, 255);


            PointF[] upper = new PointF[] { new PointF(0, 15), new PointF(22, 15), new PointF(22, 5),
                                    new PointF(42, 25), new PointF(22, 45), new PointF(22, 35),
                                    new PointF(0, 35)};

            GraphicsPath path1 = new GraphicsPath();
            path1.AddPolygon(upper);

            PathGradientBrush pgb1 = new PathGradientBrush(path1);

            // The center point (30, 25) lies inside the arrow head, so the pale yellow sits near
            // the tip and the outer edges turn gold.
            pgb1.CenterPoint = new Point(30, 25);
            pgb1.CenterColor = Color.FromArgb(243, 247, 210); //color of inside triangle
            pgb1.SurroundColors = new Color[] { Color.Gold };

            Pen p = new Pen(Color.Black, 2.2f);
            var blk = Brushes.Black;

            Image bm = new Bitmap(50, 50);
            Graphics g = Graphics.FromImage(bm);
            g.FillPath(pgb1, path1);

            // The outline is drawn after the fill, so the 2.2-pixel black pen lies on top of the
            // gradient's edge.
            g.DrawPath(p, path1);
            return bm;
        }
        /// <summary>
        /// Draws a 50 by 50 bitmap with a gold arrow that runs down from the top-left corner and
        /// then turns right into a blue square. The square is filled and outlined first, then the
        /// arrow is filled and outlined over it. The arrow head, with its tip at x 36, therefore
        /// covers the square's left part from x 30.
        /// </summary>
        private Image drawStepInta()
        {
            var clrLt = Color.FromArgb(255, 50, 90, 138);
            var clrDk = Color.FromArgb(255, 151, 184, 255);

            PointF[] upper = new PointF[] {     new PointF(0, 0), new PointF(10, 0), new PointF(10, 28), 
                                                new PointF(21, 28), new PointF(21, 19), new PointF(36, 33), 
                                                new PointF(21, 47), new PointF(21, 38), new PointF(0, 38)};

            // The blue square's polygon spans x 30 to 48 and y 23 to 43. Both gradients are
            // centered on (30, 30), where the arrow head overlaps the square's left edge.
            PointF[] lower = new PointF[] { new PointF(30, 23), new PointF(48, 23), 
                                            new PointF(48, 43), new PointF(30, 43)};

            GraphicsPath path1 = new GraphicsPath();
            GraphicsPath path2 = new GraphicsPath();
            path1.AddPolygon(upper);
            path2.AddPolygon(lower);

            PathGradientBrush pgb1 = new PathGradientBrush(path1);
            PathGradientBrush pgb2 = new PathGradientBrush(path2);

            pgb1.CenterPoint = new Point(30, 30);
            pgb2.CenterPoint = new Point(30, 30);
            pgb1.CenterColor = Color.White; //color of inside triangle
            pgb2.CenterColor = Color.FromArgb(255, 171, 204, 255);
            pgb1.SurroundColors = new Color[] { Color.Gold };
            pgb2.SurroundColors = new Color[] { Color.FromArgb(255, 120, 120, 235) };

            Rectangle rect = new Rectangle((int)lower[0].X, (int)lower[0].Y, 18, 18);

            Pen p = new Pen(Color.Black, 2.2f);

            Image bm = new Bitmap(50, 50);
            Graphics g = Graphics.FromImage(bm);
            // Order matters: the square is painted first so the arrow drawn next lies on top of
            // it.
            g.FillPath(pgb2, path2);
            g.DrawRectangle(p, rect);

            // The arrow's outline follows its own fill, so its black edge stays visible where it
            // crosses the square and the square's outline.
            g.FillPath(pgb1, path1);
            g.DrawPath(p, path1);
            return bm;
        }
        /// <summary>
        /// Draws a 50 by 50 bitmap with a blue box at the top right and a gold arrow. The arrow
        /// starts inside the box's left part, runs left between y 8 and 18, then turns down with
        /// its head's tip at (15, 48). The box spans x 28 to 48 and y 1 to 25, so the arrow's first
        /// stretch, x 28 to 37, lies over the box.
        /// </summary>
        public Image drawStepOutta()
        {
            var clrLt = Color.FromArgb(255, 50, 90, 138);
            var clrDk = Color.FromArgb(255, 151, 184, 255);

            PointF[] upper = new PointF[] {      new PointF(37, 8), new PointF(10, 8), new PointF(10, 33), 
                                                 new PointF(1, 33), new PointF(15, 48), new PointF(29, 33), 
                                                 new PointF(20, 33), new PointF(20, 18), new PointF(37, 18)};

            PointF[] lower = new PointF[] {  new PointF(48, 1), new PointF(28, 1),
                                          new PointF(28, 25), new PointF(48, 25)};

            GraphicsPath path1 = new GraphicsPath();
            GraphicsPath path2 = new GraphicsPath();
            path1.AddPolygon(upper);
            path2.AddPolygon(lower);

            PathGradientBrush pgb1 = new PathGradientBrush(path1);
            PathGradientBrush pgb2 = new PathGradientBrush(path2);


            // Each brush has its own center. (20, 48) sits at the bottom of the arrow's outline,
            // and (22, 12) lies outside the box, to its left.
            pgb1.CenterPoint = new Point(20, 48);
            pgb2.CenterPoint = new Point(22, 12);
            pgb1.CenterColor = Color.White; //color of inside triangle
            pgb2.CenterColor = Color.FromArgb(255, 171, 204, 255);
            pgb1.SurroundColors = new Color[] { Color.Gold };
            pgb2.SurroundColors = new Color[] { Color.FromArgb(255, 120, 120, 235) };

            Pen p = new Pen(Color.Black, 2.2f);

            Image bm = new Bitmap(50, 50);
            Graphics g = Graphics.FromImage(bm);
            // The box is filled and outlined before the arrow, so the arrow's fill and outline
            // cover the part where they overlap.
            g.FillPath(pgb2, path2);
            g.DrawPath(p, path2);

	        g.FillPath(pgb1, path1);
            g.DrawPath(p, path1);
            return bm;
        }
        /// <summary>
        /// Draws a 50 by 50 bitmap with the same down-then-right gold arrow as drawStepInta, with
        /// its head 2 pixels further left (tip at x 34). A small blue square with a black frame
        /// sits at the top right.
        /// </summary>
        private Image drawStepOver()
        {
            var clrLt = Color.FromArgb(255, 50, 90, 138);
            var clrDk = Color.FromArgb(255, 151, 184, 255);

            PointF[] upper = new PointF[] {     new PointF(0, 0), new PointF(10, 0), new PointF(10, 28), 
                                                new PointF(19, 28), new PointF(19, 19), new PointF(34, 33), 
                                                new PointF(19, 47), new PointF(19, 38), new PointF(0, 38)};
            
            PointF[] lower = new PointF[] { new PointF(30, 1), new PointF(48, 1), 
                                          new PointF(48, 17), new PointF(30, 17)};

            GraphicsPath path1 = new GraphicsPath();
            GraphicsPath path2 = new GraphicsPath();
            path1.AddPolygon(upper);
            path2.AddPolygon(lower);

            PathGradientBrush pgb1 = new PathGradientBrush(path1);
            PathGradientBrush pgb2 = new PathGradientBrush(path2);

            pgb1.CenterPoint = new Point(30, 30);
            pgb2.CenterPoint = new Point(28, 20);
            pgb1.CenterColor = Color.White; //color of inside triangle
            pgb2.CenterColor = clrDk;
            pgb1.SurroundColors = new Color[] { Color.Gold };
            pgb2.SurroundColors = new Color[] { Color.FromArgb(255, 120, 120, 235) };

            // The frame is a black 20 by 20 square starting at (27.8, 0). The 16 by 16 gradient
            // square drawn over it at (30, 1) leaves about 2.2 pixels of black on the left, 1 at
            // the top, about 1.8 on the right (47.8 against 46) and 3 at the bottom (20 against
            // 17).
            RectangleF rect = new RectangleF(lower[0].X-2.2f, lower[0].Y-1f, 20, 20);

            var blk = new SolidBrush(Color.Black);

            Pen p = new Pen(Color.Black, 2.2f);

            Image bm = new Bitmap(50, 50);
            Graphics g = Graphics.FromImage(bm);
            // The black goes down first, so the gradient square painted next leaves only the frame
            // showing. The arrow is painted last.
            g.FillRectangle(blk, rect);
            g.FillRectangle(pgb2, new RectangleF(lower[0].X, lower[0].Y, 16, 16));
            g.FillPath(pgb1, path1);
            g.DrawPath(p, path1);
            return bm;
        }
        /// <summary>
        /// Draws a 30 by 30 bitmap with a blue, antialiased ring-and-arrow shape built from two
        /// arcs and straight lines. It is filled with a gradient but not outlined. The geometry
        /// follows from outerRadius 10 and innerRadius 5 around the origin (14, 14). The outer
        /// circle's box is (4, 4, 20, 20) and the inner one's is (9, 9, 10, 10).
        /// </summary>
        public Image StartOver()
        {
            int penWidth = 4;
            // Step 1 - Create the image and the graphics context.
            var bmp = new Bitmap(30, 30);
            var graph = Graphics.FromImage(bmp);

            // Step 2 - Compute the rectangles for the
            // circle and the inner circle.

            int outerCirDiameter = 20;
            int innerCirDiameter = 10;

            // Integer division gives 20 / 2 = 10 and 10 / 2 = 5. The difference is then 5, and
            // arrowTipOrigin = 5 / 2 + 5 = 7.5, halfway between the two circles.
            int outerRadius = outerCirDiameter / 2;
            int innerRadius = innerCirDiameter / 2;


            float difference = (float)(outerRadius - innerRadius);

            float arrowTipOrigin = difference / 2f + innerRadius;

            Rectangle outerCirRect = new Rectangle(penWidth, penWidth,
                                outerCirDiameter, outerCirDiameter);

            // The inner circle is centered inside the outer one. Its offset is penWidth plus half
            // the diameter difference: 4 + 10 / 2 = 9.
            Rectangle innerCirRect = new Rectangle(
                            penWidth + (outerCirDiameter - innerCirDiameter) / 2,
                            penWidth + (outerCirDiameter - innerCirDiameter) / 2,
                            innerCirDiameter, innerCirDiameter);

            // Step 4 - Compute some points
            double radiansHalfPi = 0.5 * Math.PI;
            double radiansPi = 1 * Math.PI;
            double radians29Frac36Pi = 29.0 / 36.0 * Math.PI;

            // origin is the outer box's center, 4 + 20 * 5 / 10 = 14 on both axes.
            PointF origin = new PointF(outerCirRect.X + outerCirRect.Width * 5 / 10f,
                                       outerCirRect.Y + outerCirRect.Height * 5 / 10f);

            // The left-most location on the circle.
            PointF right = new PointF(
                                origin.X + (float)(XVector(radiansPi,
                                (float)outerRadius)),
                                origin.Y - (float)(YVector(radiansPi,
                                (float)outerRadius)));

            // The top of the circle.
            PointF top = new PointF(
                                origin.X + (float)(XVector(radiansHalfPi,
                                (float)outerRadius)),
                                origin.Y - (float)(YVector(radiansHalfPi,
                                (float)outerRadius)));

            // The top of the inner circle.
            PointF topInner = new PointF(
                                origin.X + (float)(XVector(radiansHalfPi,
                                (float)innerRadius)),
                                origin.Y - (float)(YVector(radiansHalfPi,
                                (float)innerRadius)));

            // Y offsets are subtracted from origin.Y because screen y grows downward, so a
            // positive sine moves a point up. The point named right uses angle π, where cos is -1,
            // giving (4, 14). top uses π/2, giving about (14, 4). topInner comes to (14, 9) and
            // rightInner to (9, 14).
            PointF rightInner = new PointF(
                                origin.X + (float)(XVector(radiansPi,
                                (float)innerRadius)),
                                origin.Y - (float)(YVector(radiansPi,
                                (float)innerRadius)));


            // At 29/36 π (145 degrees) with radius 7.5, cos ≈ -0.819 and sin ≈ 0.574. That gives
            // about (14 - 6.14, 14 - 4.30 - 2) = (7.86, 7.70), and the extra -2 lifts the tip two
            // pixels.
            PointF arrowTip = new PointF(
                                origin.X + (float)(XVector(radians29Frac36Pi,
                                (float)arrowTipOrigin)),
                                origin.Y - (float)(YVector(radians29Frac36Pi,
                                (float)arrowTipOrigin)) - 2);

            // This point adds the Y offset instead of subtracting it, and its radius is 5 - 4 = 1.
            // It therefore lands about one pixel below origin, at (14, 15).
            PointF arrowHead = new PointF(
                                origin.X + (float)(XVector(radiansHalfPi,
                                (float)innerRadius - (int)4)),
                                origin.Y + (float)(YVector(radiansHalfPi,
                                (float)innerRadius - (int)4)));


            // Radius 10 + 4 = 14 straight up from origin gives about (14, 0), four pixels above
            // the outer circle's top.
            PointF arrowUp = new PointF(
                                origin.X + (float)(XVector( radiansHalfPi,
                                (float)outerRadius + 4)),
                                origin.Y - (float)(YVector(radiansHalfPi,
                                (float)outerRadius + 4)));


            float xt = right.X;
            float xt2 = topInner.X;

            float yt = right.Y;
            float yt2 = topInner.Y;

            var path = new GraphicsPath();
            Pen whitePen = new Pen(new SolidBrush(Color.FromArgb(2, 0, 1)), 1.75f); // darker

            // The inner arc starts at 270 degrees (the top) and sweeps 270 clockwise through right
            // and bottom to 180 (the left). A line then joins out to the outer circle's left
            // point, and the outer arc sweeps 270 counterclockwise through bottom and right back
            // to the top. This leaves a three-quarter ring whose gap is the top-left quadrant, and
            // the lines that follow place the arrow in that gap.
            path.AddArc(innerCirRect, 270, 270);
            path.AddLine(rightInner, right);
            path.AddArc(outerCirRect, 180, -270);

            // GraphicsPath joins each new line to the previous end point, so the outer arc's end
            // at top connects to topInner here. The arrow outline then runs top, arrowUp,
            // arrowTip, arrowHead and back to topInner.
            path.AddLine(topInner, top);
            path.AddLine(top, arrowUp);
            path.AddLine(arrowUp, arrowTip);
            path.AddLine(arrowTip, arrowHead);
            path.AddLine(arrowHead, topInner);

            var brush = new PathGradientBrush(path);

            brush.SurroundColors = new Color[] { Color.FromArgb(30, 35, 235) };

            brush.CenterColor = Color.White;
            // The gradient is white five pixels left of the arrow tip, at about (2.86, 7.70), and
            // blue at the path's edges.
            brush.CenterPoint = new PointF(arrowTip.X - 5, arrowTip.Y);

            // ... but make the image appear crisp with
            // antialias
            graph.SmoothingMode = SmoothingMode.AntiAlias;

            // fill the interior
            graph.FillPath(brush, path);

            return bmp;
        }

        /// <summary>
        /// Convert an angle in radians and a radius into screen offsets: YVector returns radius·sin
        /// and XVector returns radius·cos. At π/2 with radius 10, XVector returns a tiny nonzero
        /// value near 6e-16 rather than exactly 0, and the float points above carry it unchanged.
        /// </summary>
        public double YVector(double radians, double radius)
        {
            return (radius * Math.Sin(radians));
        }
        public double XVector(double radians, double radius)
        {
            return (radius * Math.Cos(radians));
        }
        /// <summary>
        /// Draws a 26 by 26 bitmap holding a blue 16-pixel square with a pale inner panel, with the
        /// square's top-left corner at (1, 8).
        /// </summary>
        private Image drawPopOutImage()
        {
            // Step 1 - Create the image and graphics objects.
            var bm = new Bitmap(26, 26);
            var g = Graphics.FromImage(bm);
            // Step 3 - Draw the objects.
            Point logoTopLeft = new Point(1, 8);
            // The helper paints through this bitmap's Graphics, so its shapes land on the bitmap
            // at the given offset.
            DrawMicrosoftClientLogo(logoTopLeft, ref g);
            return bm;
        }
        /// <summary>
        /// Draws onto the given graphics at ptLogoSt. It paints a blue 16 by 16 square with a black
        /// outline, then a 14 by 12 pale panel offset 1 right and 3 down, leaving a 3-pixel blue
        /// band across the top. With ptLogoSt at (1, 8) the panel sits at (2, 11) and ends at (16,
        /// 23), inside the square's (17, 24). The panel is painted after the square so it covers
        /// that part of the blue.
        /// </summary>
        void DrawMicrosoftClientLogo(Point ptLogoSt, ref Graphics g2)
        {
            Size outerRectangle = new Size(16,16);
            Size innerRectangle = new Size(14, 12);
            Rectangle Background = new Rectangle(ptLogoSt, outerRectangle);
            Rectangle Foreground = new Rectangle(new Point(ptLogoSt.X + 1, ptLogoSt.Y + 3), innerRectangle);

            g2.FillRectangle(new SolidBrush(Color.FromArgb(0, 128, 255)), Background);
            g2.DrawRectangle(new Pen(new SolidBrush(Color.Black), 1), Background);
            g2.FillRectangle(new SolidBrush(Color.FromArgb(235, 235, 255)), Foreground);
            g2.DrawRectangle(new Pen(new SolidBrush(Color.FromArgb(177, 233, 233)), 1), Foreground);
        }

        /// <summary>
        /// Draws a 20 by 20 bitmap with a red square. A one-pixel black outline goes at (1, 1, 16,
        /// 16), then a 15 by 15 gradient fill from (2, 2) is painted after it, inside the outline's
        /// top and left edges.
        /// </summary>
        private Image drawStopIcon() {
  	        // Step 1 - Create the image and graphics objects.
            var bm = new Bitmap(20, 20);
            var g = Graphics.FromImage(bm);

            // Step 2 - Draw/Fill in the square.
            Rectangle rect1 = new Rectangle(1, 1, 16, 16);
            Rectangle rect2 = new Rectangle(2, 2, 15, 15);
            GraphicsPath gp = new GraphicsPath();
            gp.AddRectangle(rect2);
            PathGradientBrush pgb = new PathGradientBrush(gp);
            Color[] surrounding = new Color[] { Color.FromArgb(180, 22, 2) };
            Color center = Color.FromArgb(253, 181, 168);
            pgb.SurroundColors = surrounding;
            pgb.CenterColor = center;
            // A center point of (-5, -5) lies outside the square, beyond its top-left corner, so
            // the pale center color sits off that corner.
            pgb.CenterPoint = new PointF(-5, -5);


            g.DrawRectangle(new Pen(new SolidBrush(Color.Black)), rect1);
            g.FillPath(pgb, gp);

            return bm;
        }
        /// <summary>
        /// Draws a 20 by 20 bitmap with a vertical bar shaded from dark green at the top through
        /// yellow to red at the bottom. The bar is built from two gradient halves and has a black
        /// border.
        /// </summary>
        private Image DrawIggyThermometer()
        {

            Image bm = new Bitmap(20, 20);
            Graphics g = Graphics.FromImage(bm);

            Rectangle rect1 = new Rectangle(4, 0, 12, 18);
            Rectangle upperthreshold = rect1;
            // The 18-pixel bar is split into halves of 18 / 2 + 1 = 10 pixels. The upper half is
            // (4, 0, 12, 10), and the lower starts at Y 0 + 10 - 1 = 9, giving (4, 9, 12, 10). The
            // two halves overlap on row 9, where both gradients are yellow.
            upperthreshold.Height /= 2;
            upperthreshold.Height += 1;
            Rectangle lowerthreshold = upperthreshold;
            lowerthreshold.Y += upperthreshold.Height - 1;
            Rectangle border = new Rectangle(upperthreshold.X, upperthreshold.Y, 12, 18);


            LinearGradientBrush uppergbrush = new LinearGradientBrush(upperthreshold, Color.DarkGreen, Color.Yellow, LinearGradientMode.Vertical);
            LinearGradientBrush lowergbrush = new LinearGradientBrush(lowerthreshold, Color.Yellow, Color.Red, LinearGradientMode.Vertical);


            // The lower half is filled first, so the upper fill owns the shared row 9. The border
            // is drawn last and sits on top of both halves.
            g.FillRectangle(lowergbrush, lowerthreshold);
            g.FillRectangle(uppergbrush, upperthreshold);
            g.DrawRectangle(new Pen(Color.Black, 1), border);

            return bm;
        }
        /// <summary>
        /// Loads the configuration into ConfigSer_. It prefers NEW_CONFIG_NAME in a "Tenacious C"
        /// folder under the user's roaming application data, then OLD_CONFIG_NAME beside the
        /// executable, and otherwise applies DefaultValues. Parent_ is set first, so it is in place
        /// before DeserializeCInside or DefaultValues runs.
        /// </summary>
        public void InitializeConfiguration(ref ConfigSerialize ConfigSer_)
        {
            try
            {
                ConfigSer_.Parent_ = this;
                string StartupPath = Application.StartupPath;
                String OldFileName_ = StartupPath + "\\" + OLD_CONFIG_NAME;
                String AppDataFolder = Environment.GetFolderPath(System.Environment.SpecialFolder.ApplicationData);
                String ConfigPath = AppDataFolder + "\\Tenacious C";

                // CreateDirectory also creates any missing parent folders on the way to the path.
                if (!Directory.Exists(ConfigPath))
                {
                    Directory.CreateDirectory(ConfigPath);
                }
                // ConfigPath_ points at the new location even when the settings end up read from
                // the old file or come from defaults.
                ConfigPath_ = ConfigPath + "\\" + NEW_CONFIG_NAME;

                // The new file wins when both exist. The old file is read only when the new one is
                // absent.
                if (File.Exists(ConfigPath_))
                {
                    DeserializeCInside(ConfigPath_, ref ConfigSer_);
                }
                else if (File.Exists(OldFileName_))
                {
                    DeserializeCInside(OldFileName_, ref ConfigSer_);
                }
                else
                {
                    // Defaults apply when neither file exists. If reading a file throws, the
                    // error is logged and defaults are applied in the catch.
                    ConfigSer_.DefaultValues();
                }
            }
            catch (Exception caught)
            {
                // Failing to create the folder also lands here, before ConfigPath_ is assigned, so
                // in that case the field keeps whatever value it had before this call.
                LogComponent.logCritical(caught, System.Reflection.MethodBase.GetCurrentMethod().ToString());
                LogComponent.logStack(caught, "");
                ConfigSer_.DefaultValues();
            }
        }
    }
}
