/*
 * Owner-draws the tab strip that switches between object views and forwards tab clicks, the
 * context menu and the arrow button to Form1. The constructor creates the pages, adds Everything,
 * Locals and Watchlist, adds Object Browser and C Declarations only with the FULL feature set,
 * then wires events and turns on double buffering. A click selects the object form at the same
 * index in ObjFormManager_.ObjFormLst_, so tab order has to match that list. Mouse movement
 * records the hovered tab and OnPaint uses it to shade that tab. OnPaint also places the collapse
 * arrow and stores its rectangle in RectArrow_, which OnMouseDown then hit-tests, so the arrow
 * only responds once a paint has run.
 */
using System;
using System.Collections.Generic;
using System.Windows.Forms;
using System.Drawing;
using System.Drawing.Drawing2D;
using MeltaDex;


namespace TelnoNia
{
    public class ObjFormTabManager : TabControl
    {
        public Form1 Parent_;
        public TabPage TabLocals_;
        public TabPage TabEverything_;
        public TabPage TabCallstack_;
        public TabPage TabDynamic_;
        public TabPage TabWatch_;
        public TabPage TabObjectBrowser_;
        public TabPage TabCDecls_;
        /// <summary>
        /// Read by OnMouseDown to choose collapse or expand and by OnPaint to choose which way the
        /// arrow points.
        /// </summary>
        public TabState TabState_;
        public ToolStripItem CntxExpand_;
        public ToolStripItem CntxCollapse_;
        public List<SelectionPair> LstSelectionPair_;

        /// <summary>
        /// Draws every rounded shape in OnPaint: the page frame, each tab and the arrow box.
        /// </summary>
        public RoundRect RR_;

        public RectangleF RectArrow_;
        public RectangleF RectCollapseArrow_;
        /// <summary>
        /// Supplies the form background, tab gradient and selected-tab colors used by OnPaint.
        /// </summary>
        public CInsideColorScheme.structClrScheme CInColor_;



        /// <summary>
        /// Index of the tab under the mouse, or -1 when none; OnPaint shades that tab unless it is
        /// the selected one.
        /// </summary>
        public int MouseOverIndex_;



        /// <summary>
        /// Fixed 100 by 20 tabs with owner drawing, so OnPaint lays out and paints each tab itself.
        /// </summary>
        public ObjFormTabManager(Form1 parent)
        {
            this.Parent_ = parent;
            this.DrawMode = TabDrawMode.OwnerDrawFixed;
            this.SizeMode = TabSizeMode.Fixed;
            this.ItemSize = new Size(100, 20);


           

            TabLocals_ = new TabPage();
            TabEverything_ = new TabPage();
            TabCallstack_ = new TabPage();
            TabDynamic_ = new TabPage();
            TabWatch_ = new TabPage();
            TabObjectBrowser_ = new TabPage();
            TabCDecls_ = new TabPage();
            // Starts empty, so OnMouseDown's Contains test fails until OnPaint has placed the
            // arrow.
            RectArrow_ = new Rectangle();
            RectCollapseArrow_ = new Rectangle();
            MouseOverIndex_ = -1;
            CInColor_ = new CInsideColorScheme.structClrScheme();
            RR_ = new RoundRect();
            LstSelectionPair_ = new List<SelectionPair>();


            // Pages are added in the order Everything, Locals, Watchlist; the Callstack and
            // Dynamic pages are built and titled but not added here, so they show no tab.
            this.Controls.Add(TabEverything_);
            this.Controls.Add(TabLocals_);
            this.Controls.Add(TabWatch_);

            if (this.Parent_.tcFeatures_ == (Form1.TCFeatures.FULL))
            {
                this.Controls.Add(this.TabObjectBrowser_);
                this.Controls.Add(this.TabCDecls_);
            }

            this.Dock = DockStyle.Fill;



            // The context menu is built before TabUserEvents, which attaches handlers to its
            // Expand and Collapse items.
            this.InitializeContextMenuStrip();

            this.InitializeTabLocals();
            this.InitializeTabEverything();
            this.InitializeTabCallstack();
            this.InitializeTabDynamic();
            this.InitializeWatch();

            if (this.Parent_.tcFeatures_ == (Form1.TCFeatures.FULL))
            {
                this.InitializeObjectBrowser();
                this.InitializeCDecl();
            }

            this.TabUserEvents();
            this.EnableDoubleBuffering();
        }

        public void EnableDoubleBuffering()
        {
            // Set the value of the double-buffering style bits to true.
            this.SetStyle(ControlStyles.UserPaint |
               ControlStyles.AllPaintingInWmPaint |
               ControlStyles.DoubleBuffer,
               true);

            this.UpdateStyles();
        }

        /// <summary>
        /// Keeps the items returned by Add so TabUserEvents can attach their click handlers.
        /// </summary>
        public void InitializeContextMenuStrip()
        {
            this.ContextMenuStrip = new ContextMenuStrip();

            this.CntxExpand_ = this.ContextMenuStrip.Items.Add("Expand");
            this.CntxCollapse_ = this.ContextMenuStrip.Items.Add("Collapse");
        }

        public void InitializeTabLocals()
        {
            this.TabLocals_.Text = "Locals";
        }

        public void InitializeTabEverything()
        {
            this.TabEverything_.Text = "Everything";
        }

        public void InitializeTabCallstack()
        {
            this.TabCallstack_.Text = "Callstack";
        }

        public void InitializeTabDynamic()
        {
            this.TabDynamic_.Text = "Dynamic";
        }

        public void InitializeWatch()
        {
            this.TabWatch_.Text = "Watchlist";
        }

        public void InitializeObjectBrowser()
        {
            this.TabObjectBrowser_.Text = "Object Browser";
        }

        public void InitializeCDecl()
        {
            this.TabCDecls_.Text = "C Declarations";
        }

        /// <summary>
        /// Paint handlers are attached only to the Locals, Everything and Watchlist pages.
        /// </summary>
        public void TabUserEvents()
        {
            this.CntxExpand_.Click += new EventHandler(CntxExpand_Click);
            this.CntxCollapse_.Click += new EventHandler(CntxCollapse__Click);
            this.TabLocals_.Paint += new PaintEventHandler(TabLocals__Paint);
            this.TabEverything_.Paint += new PaintEventHandler(TabEverything__Paint);
            this.TabWatch_.Paint += new PaintEventHandler(TabWatch__Paint);

            this.SelectedIndexChanged += new EventHandler(ObjFormTabManager_SelectedIndexChanged);
        }

        void CntxExpand_Click(object sender, EventArgs e)
        {
            this.Parent_.ExpandObjectViewTabs();
        }

        void CntxCollapse__Click(object sender, EventArgs e)
        {
            this.Parent_.CollapseObjectViewTabs();
        }

        /// <summary>
        /// The fill uses the tab control's client size from the page's origin, which covers at
        /// least the page; painting outside the page is clipped.
        /// </summary>
        void TabLocals__Paint(object sender, PaintEventArgs e)
        {
            // Set the graphics
            Graphics g = e.Graphics;

            Rectangle fillRect = new Rectangle(0, 0, this.ClientSize.Width, this.ClientSize.Height);

            // Draw the brush of this tab
            g.FillRectangle(new SolidBrush(Color.FromArgb(255, 130, 130, 130)), fillRect);

        }

        void TabEverything__Paint(object sender, PaintEventArgs e)
        {
            // Set the graphics
            Graphics g = e.Graphics;

            Rectangle fillRect = new Rectangle(0, 0, this.ClientSize.Width, this.ClientSize.Height);


            // Draw the brush of this tab
            g.FillRectangle(new SolidBrush(Color.FromArgb(255, 130, 130, 130)), fillRect);

        }

        void TabWatch__Paint(object sender, PaintEventArgs e)
        {
            // Set the graphics
            Graphics g = e.Graphics;

            Rectangle fillRect = new Rectangle(0, 0, this.ClientSize.Width, this.ClientSize.Height);


            // Draw the brush of this tab
            g.FillRectangle(new SolidBrush(Color.FromArgb(255, 130, 130, 130)), fillRect);

        }

        /// <summary>
        /// Maps the selected tab to the object form at the same index and sets the pop-out button
        /// image from that form's pop state.
        /// </summary>
        void ObjFormTabManager_SelectedIndexChanged(object sender, EventArgs e)
        {
            if (this.Parent_ == null)
                return;

            if (this.Parent_.ObjFormManager_ == null)
                return;

            // SelectedIndex is -1 when no tab is selected, and the Count check skips tabs that
            // have no matching form.
            if (this.SelectedIndex != -1 && this.SelectedIndex < this.Parent_.ObjFormManager_.ObjFormLst_.Count)
            {
                ObjForm of = this.Parent_.ObjFormManager_.ObjFormLst_[this.SelectedIndex];

                if (of.ObjViewPopState_ == ObjectViewPopState.POPPED)
                {
                    // Image 11 (push in) and 12 (pop out) select the pop-out button's icon for a
                    // popped out and a docked view, as PopObjView and PushObjView set it.
                    this.Parent_.popOutToolStripButton.ImageIndex = 11;
                     
                }
                else
                {
                    this.Parent_.popOutToolStripButton.ImageIndex = 12;
                    
                }
            }
        }

        /// <summary>
        /// Returns the index of the first tab whose rectangle contains the point, or -1 when the
        /// point is over no tab.
        /// </summary>
        int FindTabPageIndex(PointF ptMouse)
        {
            // Loop through all the page tabs
            for (int i = 0; i < this.TabCount; ++i)
            {
                // Set the rectangle of the page
                RectangleF _r = new RectangleF();
                _r = this.GetTabRect(i);

                // Check to see if the rect contains the point
                if (_r.Contains(ptMouse))
                {
                    return (i);
                }
            }

            // The point was not over a page rect
            return (-1);
        }

        /// <summary>
        /// Arrow clicks are handled first and return, so a click on the arrow never changes the
        /// tab.
        /// </summary>
        protected override void OnMouseDown(MouseEventArgs e)
        {
            base.OnMouseDown(e);

            if (e.Button == MouseButtons.Left)
            {
                // The arrow box drawn right of the tabs collapses or expands the object view.
                if (this.RectArrow_.Contains(e.Location))
                {
                    if (this.TabState_ == TabState.EXPANDED)
                    {
                        this.Parent_.CollapseObjectViewTabs();
                    }
                    else
                    {
                        this.Parent_.ExpandObjectViewTabs();
                    }
                    return;
                }

                if (this.TabCount > 0)
                {
                    int TabPageNum = this.FindTabPageIndex(e.Location);

                    if (TabPageNum != -1)
                    {
                        // The current form is read before any change and must not be null, since
                        // its pop state is read below.
                        ObjForm objPrev = this.Parent_.ObjFormManager_.GetCurrentForm();

                        // Get rid of any possible array leaks
                        if (TabPageNum != Parent_.ObjFormManager_.GetCurrentIndex())
                        {
                            Parent_.CloseObjectViewArrayForms();
                        }

                        // A previously PUSHED form keeps the current index, so the click then only
                        // refreshes visibility.
                        if (objPrev.ObjViewPopState_ != ObjectViewPopState.PUSHED)
                        {
                            this.Parent_.ObjFormManager_.SetCurrentFormIndex(TabPageNum);
                        }

                        this.Parent_.ObjFormManager_.SetMemViewVisibility();
                    }
                }
            }
        }

        /// <summary>
        /// Tracks the hovered tab on each move and repaints, so the hover shading follows the
        /// mouse.
        /// </summary>
        protected override void OnMouseMove(MouseEventArgs e)
        {
            base.OnMouseMove(e);
            bool bDraw = false;

            int mouseTabPageIndex = this.FindTabPageIndex(e.Location);

            if (mouseTabPageIndex != -1)
            {
                this.MouseOverIndex_ = mouseTabPageIndex;
                bDraw = true;
            }

            if (bDraw == false)
            {
                this.MouseOverIndex_ = -1;
            }

            this.Invalidate();
        }

        /// <summary>
        /// Clears the hover index on leaving so no tab stays shaded.
        /// </summary>
        protected override void OnMouseLeave(EventArgs e)
        {
            
            base.OnMouseLeave(e);
            this.MouseOverIndex_ = -1;
            this.Invalidate();
        }

        /// <summary>
        /// Paints the control background, then the page frame, then each tab by state with its
        /// centered text, then the arrow button.
        /// </summary>
        protected override void OnPaint(PaintEventArgs e)
        {
            base.OnPaint(e);

            Graphics g = e.Graphics;
            
            // Create string format for drawing the tabs
            StringFormat tabTextFormat = new StringFormat();
            
            // Set our size
            SizeF _sizeTabPage = (SizeF)this.ItemSize;
            SizeF _sizeTabControl = (SizeF)this.Size;

            // We need this to draw the rounded rect below tabs
            // It's basically the drawable section minus some of the tre
            // border section
            RectangleF _rTabPage = (RectangleF)this.DisplayRectangle;
            Rectangle _rTabControl = this.ClientRectangle;
            
            
            // With a DisplayRectangle of (4, 24, 192, 172), Inflate gives (0, 20, 200, 180) and
            // the two decrements make it 199 by 179.
            _rTabPage.Inflate(4, 4);

            _rTabPage.Width -= 1;
            _rTabPage.Height -= 1;

            // Set our border color and back color for the rest
            Color clrTabBorderAndSelected = CInColor_.clrTabBorderAndSelected_;

            // The border and back colors are the same gray the page paint handlers fill with.
            Color[] clrAryBorder = new Color[] { Color.FromArgb(255, 130, 130, 130) };
            Color[] clrArySelected = new Color[] { clrTabBorderAndSelected };
            Color[] clrAryBackColor = new Color[] { Color.FromArgb(255, 130, 130, 130) };

            // Configure the TabText String
            tabTextFormat.Alignment = StringAlignment.Center;
            tabTextFormat.LineAlignment = StringAlignment.Center;
           

            // Global Tab border fill
            g.FillRectangle(new SolidBrush(CInColor_.clrFormBackColor_), this.ClientRectangle);
            // The first pass fills the frame with the selected color; the second draws with
            // RoundRectType.NONE in gray, the same pairing used for each tab below.
            RR_.DrawRoundedRects(ref g, _rTabPage, 1, RR_.TabRound_, RR_.boolAryRRRR_, clrArySelected, 0, RoundRectType.FILL, 
                                    SmoothingMode.HighQuality, LinearGradientMode.Vertical);
            RR_.DrawRoundedRects(ref g, _rTabPage, 1, RR_.TabRound_, RR_.boolAryRRRR_, clrAryBackColor, 0, RoundRectType.NONE,
                                    SmoothingMode.HighQuality, LinearGradientMode.Vertical);

            // Draw/Paint/Fill/Erase Tabpages
            for(int i = 0; i < this.TabCount; i++)
            {
                // Create the page and set the font for the text
                TabPage _page = this.TabPages[i];
                // A font and a black text brush are created for each tab on every paint.
                FontFamily _fontFam = new FontFamily("Arial");
                Font _fontText = new Font("Arial", 10);
                SolidBrush _textBrush = new SolidBrush(Color.Black);



                // Create a rectangle from the tab
                RectangleF _rTab = (RectangleF)this.GetTabRect(i);


                // Compensate for rounded corners
                _rTab.X += 2;
                // Moves each tab 2 right and 2 up from the rectangle the control reports.
                _rTab.Y -= 2;
                
                // If the tab index is the selected one, draw it with a different border color
                if (i == this.SelectedIndex)
                {
                    Color[] clrAry = new Color[] { clrTabBorderAndSelected, CInColor_.clrTabLight_ };
                    RR_.DrawRoundedRects(ref g, _rTab, 1, RR_.TabRound_, RR_.boolAryRRSS_, clrAry, 0, RoundRectType.TABBLEND, 
                                                 SmoothingMode.HighQuality, LinearGradientMode.Vertical);
                    RR_.DrawRoundedRects(ref g, _rTab, 1, RR_.TabRound_, RR_.boolAryRRSS_, clrAryBorder, 0, RoundRectType.NONE,
                                                SmoothingMode.HighQuality, LinearGradientMode.Vertical);
                    // Draws a line in the selected color along the bottom edge, 1 in from each
                    // side, matching the frame fill under the tabs.
                    g.DrawLine(new Pen(new SolidBrush(clrTabBorderAndSelected), 1), 
                                new PointF(_rTab.Left + 1, _rTab.Bottom),
                                new PointF(_rTab.Right - 1, _rTab.Bottom));
                }
                else if(i == MouseOverIndex_)
                {
                    // A hovered tab blends from the mouse-over dark color to the light color and
                    // gets the same bottom line as the selected tab.
                    Color[] clrAry = new Color[] { CInColor_.clrTabMouseOverDark_, CInColor_.clrTabLight_ };
                    RR_.DrawRoundedRects(ref g, _rTab, 1, RR_.TabRound_, RR_.boolAryRRSS_, clrAry, 0, RoundRectType.TABBLEND,
                                                SmoothingMode.HighQuality, LinearGradientMode.Vertical);
                    RR_.DrawRoundedRects(ref g, _rTab, 1, RR_.TabRound_, RR_.boolAryRRSS_, clrAryBorder, 0, RoundRectType.NONE,
                                               SmoothingMode.HighQuality, LinearGradientMode.Vertical);
                    g.DrawLine(new Pen(new SolidBrush(clrTabBorderAndSelected), 1),
                                new PointF(_rTab.Left + 1, _rTab.Bottom),
                                new PointF(_rTab.Right - 1, _rTab.Bottom));
                }
                else
                {
                    // Other tabs blend from the dark tab color to the light color and get no
                    // bottom line.
                    Color[] clrAry = new Color[] { CInColor_.clrTabDark_, CInColor_.clrTabLight_ };
                    RR_.DrawRoundedRects(ref g, _rTab, 1, RR_.TabRound_, RR_.boolAryRRSS_, clrAry, 0, RoundRectType.TABBLEND,
                                                SmoothingMode.HighQuality, LinearGradientMode.Vertical);
                    RR_.DrawRoundedRects(ref g, _rTab, 1, RR_.TabRound_, RR_.boolAryRRSS_, clrAryBorder, 0, RoundRectType.NONE,
                                                SmoothingMode.HighQuality, LinearGradientMode.Vertical);

                }
                g.DrawString(_page.Text, _fontText, _textBrush, _rTab, tabTextFormat);
            }

            // The arrow box is placed only when there is at least one tab, since its size and
            // height come from tab 0.
            if (this.TabCount > 0)
            {
                Rectangle _rTab = this.GetTabRect(0);

                // A square as high as tab 0, 30 left of the right edge; with Right 400, Y 2 and
                // height 20 it becomes (370, 0, 20, 20).
                Rectangle _rArrow = new Rectangle(this.ClientRectangle.Right - 30, _rTab.Y - 2, _rTab.Height, _rTab.Height);
                // Stored for OnMouseDown's hit test.
                RectArrow_ = (RectangleF)_rArrow;

                Color clrMouseOver = Color.FromArgb(255, 150, 22, 7);

                Color[] clrAryArrow = new Color[] { CInColor_.clrTabBorderAndSelected_, Color.WhiteSmoke};

                RR_.DrawRoundedRects(ref g, _rArrow, 1, RR_.TabRound_, RR_.boolAryRRSS_, clrAryArrow, 0, RoundRectType.FILLGRAD,
                                            SmoothingMode.HighQuality, LinearGradientMode.Vertical);
                RR_.DrawRoundedRects(ref g, _rArrow, 1, RR_.TabRound_, RR_.boolAryRRSS_, clrAryBorder, 0, RoundRectType.NONE,
                                                    SmoothingMode.HighQuality, LinearGradientMode.Vertical);

                g.DrawLine(new Pen(new SolidBrush(clrTabBorderAndSelected), 1),
                            new PointF(_rArrow.Left + 1, _rArrow.Bottom),
                            new PointF(_rArrow.Right - 1, _rArrow.Bottom));

                GraphicsPath gpTriangle = new GraphicsPath();

                // Draws a 10 by 6 triangle centered in the box; with the box at (370, 0, 20, 20),
                // expanded gives (375, 7), (385, 7) and (380, 13), pointing down.
                if (this.TabState_ == TabState.EXPANDED)
                {
                    Point p1 = new Point(_rArrow.X + (_rArrow.Width - 10) / 2, _rArrow.Y + (_rArrow.Height - 6) / 2);
                    Point p2 = new Point(p1.X + 10, p1.Y);
                    Point p3 = new Point((p2.X - p1.X) / 2 + p1.X, p1.Y + 6);

                    gpTriangle.AddLine(p1, p2);
                    gpTriangle.AddLine(p2, p3);
                    gpTriangle.AddLine(p3, p1);
                }
                else
                {
                    // The collapsed case mirrors it to (375, 13), (385, 13) and (380, 7), pointing
                    // up.
                    Point p1 = new Point(_rArrow.X + (_rArrow.Width - 10) / 2, (_rArrow.Y + (_rArrow.Height - 6) / 2) + 6);
                    Point p2 = new Point(p1.X + 10, p1.Y);
                    Point p3 = new Point((p2.X - p1.X) / 2 + p1.X, p1.Y - 6);
                    gpTriangle.AddLine(p1, p2);
                    gpTriangle.AddLine(p2, p3);
                    gpTriangle.AddLine(p3, p1);
                }


                // Fills the triangle in dark gray at alpha 200, slightly translucent over the
                // gradient.
                g.FillPath(new SolidBrush(Color.FromArgb(200, 40, 40, 40)), gpTriangle);
            }
        }
    }
}
