/*
 * Owner-draws a tab strip that hosts the Build, Output and Search Results pages of the main form,
 * with a search grid on the last page. The constructor builds the context menu, the pages and the
 * grid, and then wires events. Search results arrive through FillDataGrid, which keeps
 * LstSelectionPair_ in step with the grid rows. A double-click uses the row index to pick the
 * matching pair, open or select that file's editor tab through Parent_.TCM_, and highlight the
 * match. The mouse handlers record the hovered tab in MouseOverIndex_, and OnPaint reads it
 * together with TabState_ to draw the tabs and the expand/collapse arrow.
 */
using System;
using System.Collections.Generic;
using System.ComponentModel;
using System.Drawing;
using System.Drawing.Drawing2D;
using System.Linq;
using System.Windows.Forms;
using MeltaDex;

namespace TelnoNia
{
    public class TabUserMessages : TabControl
    {
        /// <summary>
        /// Owning form. Every handler that opens files, clears windows or expands and collapses
        /// goes through it, so it must be assigned before any of those run.
        /// </summary>
        public Form1 Parent_;
        public TabPage TabBuild_ = new TabPage();
        public TabPage TabSearch_ = new TabPage();
        public TabPage TabOutput_ = new TabPage();
        public TabPage TabConsole_ = new TabPage();

        public DataGridView DataGridSearch_ = new DataGridView();
        /// <summary>
        /// Kept parallel to the grid rows: entry i backs row i. A double-click uses this to find
        /// the file and the text span of a result.
        /// </summary>
        public List<SelectionPair> LstSelectionPair_ = new List<SelectionPair>();

        /// <summary>
        /// Nothing in this class changes it. OnPaint reads it to choose the arrow's direction, and
        /// OnMouseDown reads it to decide whether a tab click asks Parent_ to expand.
        /// </summary>
        public TabState TabState_;

        public ToolStripItem CntxExpand_;
        public ToolStripItem CntxCollapse_;
        public ToolStripItem CntxClearSearch_;

        /// <summary>
        /// Supplies the corner radius and the corner flags passed to every DrawRoundedRects call in
        /// OnPaint.
        /// </summary>
        public RoundRect RR_ = new RoundRect();

        public CInsideColorScheme.structClrScheme CInColor_ = new CInsideColorScheme.structClrScheme();
        /// <summary>
        /// Index of the tab under the pointer, or -1 when there is none. The mouse handlers write
        /// it and OnPaint reads it.
        /// </summary>
        public int MouseOverIndex_;

        public TabUserMessages() : base()
        {
            // Fixed-size owner-drawn tabs of 100x20 leave all tab drawing to OnPaint, with every
            // header the same size.
            this.DrawMode = TabDrawMode.OwnerDrawFixed;
            this.SizeMode = TabSizeMode.Fixed;
            this.ItemSize = new Size(100, 20);
            this.Controls.Add(TabBuild_);
            this.Controls.Add(TabOutput_);
            this.Controls.Add(TabSearch_);

            this.Dock = DockStyle.Fill;

            InitializeContextMenuStrip();

            InitializeTabBuild();
            InitializeTabOutput();
            InitializeTabMessages();

            // Must run after InitializeContextMenuStrip, because it subscribes to the menu items
            // created there; those fields are null until then.
            TabUserEvents();

            EnableDoubleBuffering();
        }

        /// <summary>
        /// Replaces the control's context menu. The three clickable items are kept in fields so
        /// that TabUserEvents can attach their handlers.
        /// </summary>
        public void InitializeContextMenuStrip()
        {
            this.ContextMenuStrip = new ContextMenuStrip();
            CntxExpand_ = ContextMenuStrip.Items.Add("Expand");
            CntxCollapse_ = ContextMenuStrip.Items.Add("Collapse");
            ContextMenuStrip.Items.Add(new ToolStripSeparator());
            CntxClearSearch_ = ContextMenuStrip.Items.Add("Clear Search");
        }
        public void TabUserEvents()
        {
            this.TabSearch_.Resize += new System.EventHandler(TabSearch__Resize);
            this.DataGridSearch_.CellDoubleClick += new System.Windows.Forms.DataGridViewCellEventHandler(DataGridSearch__CellDoubleClick);
            CntxExpand_.Click += new System.EventHandler(this.cntxExpand_Click);
            CntxCollapse_.Click += new System.EventHandler(this.CntxCollapse__Click);
            CntxClearSearch_.Click += new System.EventHandler(this.CntxClearSearch__Click);
        }

        public void InitializeTabBuild()
        {
            TabBuild_.Text = "Build";
        }
        public void InitializeTabOutput()
        {
            TabOutput_.Text = "Output";
        }
        public void InitializeTabMessages()
        {
            TabSearch_.Text = "Search Results";

            // The grid fills the whole Search Results page, so the page's size governs how much of
            // the grid is visible.
            DataGridSearch_.Dock = DockStyle.Fill;
            TabSearch_.Controls.Add(DataGridSearch_);

            InitializeDataGridView();
        }
        public void InitializeDataGridView()
        {
            try
            {
                DataGridSearch_.BackgroundColor = Color.White;
                DataGridSearch_.ReadOnly = true;
                DataGridSearch_.RowHeadersVisible = false;
                DataGridSearch_.SelectionMode = DataGridViewSelectionMode.FullRowSelect;

                // alternating row colors
                DataGridSearch_.AlternatingRowsDefaultCellStyle.BackColor = Color.FromArgb(235, 235, 235);
                // header color
                DataGridSearch_.ColumnHeadersDefaultCellStyle.BackColor = Color.DarkGray;
                // selection color
                DataGridSearch_.DefaultCellStyle.SelectionBackColor = Color.FromArgb(197, 211, 214);
                DataGridSearch_.DefaultCellStyle.SelectionForeColor = Color.Black;

                // add columns to datagridview
                DataGridSearch_.Columns.Add("String", "String");
                DataGridSearch_.Columns.Add("File", "File");
                DataGridSearch_.Columns.Add("Line", "Line");
                DataGridSearch_.Columns.Add("Line Number", "Line Number");

                // This runs from the constructor, so the page width read here is the page's size
                // at construction time. TabSearch__Resize recomputes the column widths when the
                // page is resized.
                int width = TabSearch_.Width;

                DataGridSearch_.Columns[0].Width = Convert.ToInt32(width * .10f);
                DataGridSearch_.Columns[0].Width = Convert.ToInt32(width * .40f);
                DataGridSearch_.Columns[1].Width = Convert.ToInt32(width * .40f);
                DataGridSearch_.Columns[2].Width = Convert.ToInt32(width * .10f);
                // Each column's current width becomes its minimum, so the user cannot drag a
                // column narrower than the share it starts with.
                DataGridSearch_.Columns[0].MinimumWidth = DataGridSearch_.Columns[0].Width;
                DataGridSearch_.Columns[1].MinimumWidth = DataGridSearch_.Columns[1].Width;
                DataGridSearch_.Columns[2].MinimumWidth = DataGridSearch_.Columns[2].Width;
                DataGridSearch_.Columns[3].MinimumWidth = DataGridSearch_.Columns[3].Width;
            }
            catch (Exception ex)
            {
                // Failures are logged with the method name and the stack, then swallowed, so the
                // UI keeps running and the method just returns. The other handlers follow the same
                // pattern.
                LogComponent.logCritical(ex, System.Reflection.MethodInfo.GetCurrentMethod().ToString());
                LogComponent.logStack(ex, "");
            }
        }

        private void TabSearch__Resize(object sender, EventArgs e)
        {
            try
            {
                // Splits the whole control's width, not the page's, 10/40/40/10 percent across
                // String, File, Line and Line Number. For example, an 800-pixel control gives 80,
                // 320, 320 and 80.
                int width = this.Size.Width;
                int width1 = Convert.ToInt32(width * .10f);
                int width2 = Convert.ToInt32(width * .40f);
                int width3 = Convert.ToInt32(width * .40f);
                int width4 = Convert.ToInt32(width * .10f);
                // Minimums are set before widths so that, when the control shrinks, the old and
                // larger minimum does not hold a column above its new width.
                DataGridSearch_.Columns[0].MinimumWidth = width1;
                DataGridSearch_.Columns[1].MinimumWidth = width2;
                DataGridSearch_.Columns[2].MinimumWidth = width3;
                DataGridSearch_.Columns[3].MinimumWidth = width4;
                DataGridSearch_.Columns[0].Width = width1;
                DataGridSearch_.Columns[1].Width = width2;
                DataGridSearch_.Columns[2].Width = width3;
                DataGridSearch_.Columns[3].Width = width4;
            }
            catch (Exception ex)
            {
                LogComponent.logCritical(ex, System.Reflection.MethodInfo.GetCurrentMethod().ToString());
                LogComponent.logStack(ex, "");
            }
        }
        private void DataGridSearch__CellDoubleClick(object sender, DataGridViewCellEventArgs e)
        {
            try
            {
                int currentRow = e.RowIndex;
                // Double-clicking the column header reports row -1, which has no result behind it.
                if (currentRow < 0)
                {
                    return;
                }
                if (DataGridSearch_.Rows[currentRow].Cells[0].Value != "" ||
                    DataGridSearch_.Rows[currentRow].Cells[0].Value != null)
                {
                    // The row index is used directly as an index into LstSelectionPair_. This
                    // guard stops a row without a matching entry from indexing past the list.
                    if (LstSelectionPair_.Count < 1 || currentRow >= LstSelectionPair_.Count)
                    {
                        return;
                    }

                    // get clicked row values
                    string str = LstSelectionPair_[currentRow].FileName_;
                    long pos = LstSelectionPair_[currentRow].StartPos_;
                    int len = LstSelectionPair_[currentRow].Len_;

                    // A result of -1 sends the file to AddNewTab. Any other value is taken as the
                    // index of the tab to select.
                    int index = Parent_.TCM_.FileListSearch(str);

                    if (index == -1)
                    {
                        Parent_.TCM_.AddNewTab(true, str, false, true, false);
                    }
                    else
                    {
                        Parent_.TCM_.SetSelectedTabIndex(index);
                    }

                    // highlight the text
                    ScintillaFunctions SF = new ScintillaFunctions();
                    // The highlight, the scroll message and the nextPos_ update all act on the
                    // editor that GetSelectedScinHandle reports, so they depend on the
                    // open-or-select step above having made this file's tab current. nextPos_
                    // becomes one past the match start; a match at 120 sets it to 121.
                    SF.ScinHighlightText(Parent_.TCM_.GetSelectedScinHandle(), pos, len);

                    // scroll to the text
                    Parent_.FormSendMessage(Parent_.TCM_.GetSelectedScinHandle(), SCI_.SCI_SCROLLCARET, System.IntPtr.Zero, System.IntPtr.Zero);

                    // Reposition search position
                    Parent_.frmSearch_.nextPos_ = pos + 1;
                }
            }
            catch (Exception ex)
            {
                LogComponent.logCritical(ex, System.Reflection.MethodInfo.GetCurrentMethod().ToString());
                LogComponent.logStack(ex, "");
            }
        }

        public void FillDataGrid(List<SelectionPair> ListSelections)
        {
            try
            {
                ClearDataGrid();
                LstSelectionPair_.Clear();
                foreach (SelectionPair pair in ListSelections)
                {
                    string[] RowFields = { pair.StringToFind_, pair.FileName_, pair.LineContents_, pair.LineNumber_.ToString() };
                    // One row per pair, with columns in order: searched string, file name, line
                    // text, and line number as text.
                    DataGridSearch_.Rows.Add(RowFields);
                }
                // Runs only after every row has been added, so entry i lines up with row i. If
                // adding a row throws, the list stays empty and double-clicks on the partial rows
                // stop at the Count guard.
                LstSelectionPair_.AddRange(ListSelections);
            }
            catch (Exception ex)
            {
                LogComponent.logCritical(ex, System.Reflection.MethodInfo.GetCurrentMethod().ToString());
                LogComponent.logStack(ex, "");
            }
        }

        public void ClearDataGrid()
        {
            DataGridSearch_.Rows.Clear();
        }

        /// <summary>
        /// Empties both the console form's output box and its Text.
        /// </summary>
        public void ClearBuildWindow()
        {
            Parent_.frmConsole.rtbOutput.Clear();
            Parent_.frmConsole.Text = "";
        }
        public void ClearOutputWindow()
        {
            Parent_.frmExpression.rtbOutput.Clear();
        }
        /// <summary>
        /// After clearing the grid and both output boxes, invalidates the split panel and this
        /// control so that both repaint.
        /// </summary>
        public void ClearAllWindows()
        {
            ClearDataGrid();
            ClearBuildWindow();
            ClearOutputWindow();

            Parent_.splitCnslExp.Panel2.Invalidate();
            this.Invalidate();
        }

        /// <summary>
        /// UserPaint hands all drawing to OnPaint, AllPaintingInWmPaint skips the separate
        /// background erase, and DoubleBuffer draws off-screen first. Together they keep the
        /// repaint on every mouse move from flickering. UpdateStyles applies the bits to the
        /// existing window.
        /// </summary>
        public void EnableDoubleBuffering()
        {
            // Set the value of the double-buffering style bits to true.
            this.SetStyle(ControlStyles.UserPaint |
               ControlStyles.AllPaintingInWmPaint |
               ControlStyles.DoubleBuffer,
               true);

            this.UpdateStyles();
        }
        // helper function
        private int FindTabPageIndex(Point ptMouse)
        {
            // Returns the first tab whose header rectangle contains the point. Returns -1 when the
            // point is over no header, or when GetTabRect throws and the error is logged.
            try
            {
                for (int i = 0; i < this.TabCount; i++)
                {
                    Rectangle rect = GetTabRect(i);
                    if (rect.Contains(ptMouse))
                        return i;
                }
            }
            catch (Exception ex)
            {
                LogComponent.logCritical(ex, System.Reflection.MethodInfo.GetCurrentMethod().ToString());
                LogComponent.logStack(ex, "");
            }
            return -1;
        }

        private void cntxExpand_Click(object sender, EventArgs e)
        {
            Parent_.ExpandUserTab(false);
        }
        private void CntxCollapse__Click(object sender, EventArgs e)
        {
            Parent_.CollapseUserTab();
        }
        /// <summary>
        /// Removes only the grid rows. LstSelectionPair_ keeps its old entries until the next
        /// FillDataGrid replaces them.
        /// </summary>
        private void CntxClearSearch__Click(object sender, EventArgs e)
        {
            ClearDataGrid();
        }

        protected override void OnMouseDown(System.Windows.Forms.MouseEventArgs e)
        {
            base.OnMouseDown(e);

            try
            {
                // The click has already gone through base.OnMouseDown, so normal tab selection has
                // happened. Only a left click on a tab header while TabState_ is COLLAPSED also
                // asks Parent_ to expand.
                if (e.Button == System.Windows.Forms.MouseButtons.Left && this.TabCount > 0)
                {
                    int tabCnt = FindTabPageIndex(e.Location);
                    if (tabCnt != -1)
                    {
                        if (TabState_ == TabState.COLLAPSED)
                        {
                            Parent_.ExpandUserTab(false);
                        }
                    }
                }
            }
            catch (Exception ex)
            {
                LogComponent.logCritical(ex, System.Reflection.MethodInfo.GetCurrentMethod().ToString());
                LogComponent.logStack(ex, "");
            }
        }
        protected override void OnMouseMove(System.Windows.Forms.MouseEventArgs e)
        {
            base.OnMouseMove(e);
            try
            {
                // MouseOverIndex_ ends as the hovered tab or -1. Invalidate runs on every move,
                // even when the index has not changed, so OnPaint redraws the whole control each
                // time.
                bool bOverTabArea = false;
                int tabIndex = FindTabPageIndex(e.Location);
                if (tabIndex != -1)
                {
                    MouseOverIndex_ = tabIndex;
                    bOverTabArea = true;
                }

                if (!bOverTabArea)
                {
                    MouseOverIndex_ = -1;
                }

                Invalidate();
            }
            catch (Exception ex)
            {
                LogComponent.logCritical(ex, System.Reflection.MethodInfo.GetCurrentMethod().ToString());
                LogComponent.logStack(ex, "");
            }
        }

        protected override void OnMouseLeave(System.EventArgs e)
        {
            base.OnMouseLeave(e);

            try
            {
                // Leaving the control clears the hover, so no tab stays drawn in the hover
                // colours.
                MouseOverIndex_ = -1;
                Invalidate();
            }
            catch (Exception ex)
            {
                LogComponent.logCritical(ex, System.Reflection.MethodInfo.GetCurrentMethod().ToString());
                LogComponent.logStack(ex, "");
            }
        }

        protected override void OnPaint(PaintEventArgs e)
        {
            try
            {
                base.OnPaint(e);
                var g = e.Graphics;

                StringFormat centerFormat = new StringFormat();

                SizeF sizeTab = ItemSize;
                SizeF sizeControl = this.Size;
                RectangleF tabRect = DisplayRectangle;
                Rectangle myRect = ClientRectangle;

                // The page region is drawn 4 pixels larger than DisplayRectangle on each side,
                // then one pixel narrower and shorter. For example, a display rectangle at (4,24)
                // sized 192x72 becomes (0,20) sized 199x79.
                tabRect.Inflate(4, 4);
                tabRect.Width -= 1;
                tabRect.Height -= 1;

                Color clrOuterBorderAndSelectedTab = CInColor_.clrTabBorderAndSelected_;
                Color[] c = { Color.FromArgb(255, 130, 130, 130) };
                Color[] aryColorSelectedTab = { clrOuterBorderAndSelectedTab };
                Color[] aryColorTabPageRegion = { Color.FromArgb(255, 130, 130, 130) };

                centerFormat.Alignment = StringAlignment.Center;
                centerFormat.LineAlignment = StringAlignment.Center;

                // Painting order matters: background first, then the page region, then each tab,
                // then the arrow, so later shapes cover earlier ones.
                using (SolidBrush backBrush = new SolidBrush(CInColor_.clrFormBackColor_))
                    g.FillRectangle(backBrush, ClientRectangle);

                // The page region is filled with the border/selected colour and then outlined in
                // gray. The selected tab's gradient starts from that same colour, so the tab
                // appears to belong to the page.
                RR_.DrawRoundedRects(ref g, tabRect, 1, RR_.TabRound_, RR_.boolAryRRSS_, aryColorSelectedTab, 0, RoundRectType.FILL, SmoothingMode.HighQuality, LinearGradientMode.Vertical);
                RR_.DrawRoundedRects(ref g, tabRect, 1, RR_.TabRound_, RR_.boolAryRRSS_, aryColorTabPageRegion, 0, RoundRectType.NONE, SmoothingMode.HighQuality, LinearGradientMode.Vertical);

                // For each tab, a fresh Arial 10 font, font family and black brush are created and
                // disposed at the end of the iteration. The text area is shifted 2 pixels right
                // and 2 up from GetTabRect.
                for (int i = 0; i < this.TabCount; i++)
                {
                    TabPage page = this.TabPages[i];
                    FontFamily family = new FontFamily("Arial");
                    Font font = new Font(family, 10);
                    SolidBrush br = new SolidBrush(Color.Black);
                    RectangleF tabTextArea = (RectangleF)GetTabRect(i);
                    tabTextArea.X += 2;
                    tabTextArea.Y -= 2;
                    // Selected is tested before hover, so the selected tab keeps its look while
                    // the pointer is over it.
                    if (i == this.SelectedIndex)
                    {
                        Color[] aryColorSelectedTab2 = { clrOuterBorderAndSelectedTab, CInColor_.clrTabLight_ };

                        RR_.DrawRoundedRects(ref g, tabTextArea, 1, RR_.TabRound_, RR_.boolAryRRSS_, aryColorSelectedTab2, 0, RoundRectType.TABBLEND, SmoothingMode.HighQuality, LinearGradientMode.Vertical);
                        RR_.DrawRoundedRects(ref g, tabTextArea, 1, RR_.TabRound_, RR_.boolAryRRSS_, c, 0, RoundRectType.NONE, SmoothingMode.HighQuality, LinearGradientMode.Vertical);
                        // Draws along the tab's bottom edge in the page-region colour, which joins
                        // the tab to the page area below it.
                        using (Pen edgePen = new Pen(clrOuterBorderAndSelectedTab, 1))
                            g.DrawLine(edgePen, new PointF(tabTextArea.Left + 1, tabTextArea.Bottom), new PointF(tabTextArea.Right - 1, tabTextArea.Bottom));
                    }
                    else if (i == this.MouseOverIndex_) // mouse is over tabcontrol index area
                    {
                        // Hovered tabs use the mouse-over dark colour and the same joining bottom
                        // line as the selected tab.
                        Color[] aryColorMouseOverTab2 = { CInColor_.clrTabMouseOverDark_, CInColor_.clrTabLight_ };
                        RR_.DrawRoundedRects(ref g, tabTextArea, 1, RR_.TabRound_, RR_.boolAryRRSS_, aryColorMouseOverTab2,
                            0, RoundRectType.TABBLEND, SmoothingMode.HighQuality, LinearGradientMode.Vertical);
                        RR_.DrawRoundedRects(ref g, tabTextArea, 1, RR_.TabRound_, RR_.boolAryRRSS_, c, 0, RoundRectType.NONE,
                            SmoothingMode.HighQuality, LinearGradientMode.Vertical);
                        using (Pen edgePen = new Pen(clrOuterBorderAndSelectedTab, 1))
                            g.DrawLine(edgePen, new PointF(tabTextArea.Left + 1, tabTextArea.Bottom), new PointF(tabTextArea.Right - 1, tabTextArea.Bottom));
                    }
                    else
                    {
                        // Plain tabs get the dark-to-light gradient and gray outline but no
                        // joining line, so their outline stays between the tab and the page.
                        Color[] aryColorMouseOverTab = { CInColor_.clrTabDark_, CInColor_.clrTabLight_ };

                        RR_.DrawRoundedRects(ref g, tabTextArea, 1, RR_.TabRound_, RR_.boolAryRRSS_, aryColorMouseOverTab, 0, RoundRectType.TABBLEND, SmoothingMode.HighQuality, LinearGradientMode.Vertical);
                        RR_.DrawRoundedRects(ref g, tabTextArea, 1, RR_.TabRound_, RR_.boolAryRRSS_, c, 0, RoundRectType.NONE, SmoothingMode.HighQuality, LinearGradientMode.Vertical);
                    }
                    g.DrawString(page.Text, font, br, tabTextArea, centerFormat);
                    font.Dispose();
                    family.Dispose();
                    br.Dispose();
                }
                centerFormat.Dispose();

                // write the expand collapse arrow
                if (TabCount > 0)
                {
                    Rectangle r = GetTabRect(0);
                    Color arrowColor = Color.FromArgb(255, 150, 22, 7);
                    Color arrowBackgroundColor = Color.WhiteSmoke;

                    // The arrow button is a square as tall as the first tab, placed 30 pixels in
                    // from the client's right edge and 2 pixels above the tab's top. For example,
                    // with client right 600 and a tab at Y 2, height 20, it sits at (570,0), sized
                    // 20x20.
                    Rectangle pos = new Rectangle(myRect.Right - 30, r.Y - 2, r.Height, r.Height);

                    Color[] aryColorArrow = { CInColor_.clrTabBorderAndSelected_, Color.WhiteSmoke };

                    RR_.DrawRoundedRects(ref g, pos, 1, RR_.TabRound_, RR_.boolAryRRSS_, aryColorArrow, 0, RoundRectType.FILLGRAD, SmoothingMode.HighQuality, LinearGradientMode.Vertical);
                    RR_.DrawRoundedRects(ref g, pos, 1, RR_.TabRound_, RR_.boolAryRRSS_, c, 0, RoundRectType.NONE, SmoothingMode.HighQuality, LinearGradientMode.Vertical);
                    using (Pen edgePen = new Pen(clrOuterBorderAndSelectedTab, 1))
                        g.DrawLine(edgePen, new PointF(pos.Left + 1, pos.Bottom), new PointF(pos.Right - 1, pos.Bottom));

                    System.Drawing.Drawing2D.GraphicsPath myPath = new System.Drawing.Drawing2D.GraphicsPath();

                    // EXPANDED draws a 10x6 triangle pointing down; any other state draws it
                    // pointing up. In a 20x20 square at (570,0), down uses (575,7), (585,7),
                    // (580,13), and up uses (575,13), (585,13), (580,7).
                    if (TabState_ == TabState.EXPANDED)
                    {
                        Point p0 = new Point(pos.X + (pos.Width - 10) / 2, pos.Y + (pos.Height - 6) / 2);
                        Point p1 = new Point(p0.X + 10, p0.Y);
                        Point p2 = new Point((p1.X - p0.X) / 2 + p0.X, p0.Y + 6);

                        myPath.AddLine(p0, p1);
                        myPath.AddLine(p1, p2);
                        myPath.AddLine(p2, p0);
                    }
                    else
                    {
                        Point p0 = new Point(pos.X + (pos.Width - 10) / 2, pos.Y + (pos.Height - 6) / 2 + 6);
                        Point p1 = new Point(p0.X + 10, p0.Y);
                        Point p2 = new Point((p1.X - p0.X) / 2 + p0.X, p0.Y - 6);

                        myPath.AddLine(p0, p1);
                        myPath.AddLine(p1, p2);
                        myPath.AddLine(p2, p0);
                    }
                    using (SolidBrush arrowBrush = new SolidBrush(Color.FromArgb(200, 40, 40, 40)))
                        g.FillPath(arrowBrush, myPath);
                    myPath.Dispose();
                }
            }
            catch (Exception ex)
            {
                LogComponent.logCritical(ex, System.Reflection.MethodInfo.GetCurrentMethod().ToString());
                LogComponent.logStack(ex, "");
            }
        }
    }
}
