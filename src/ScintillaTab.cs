/*
 * Owner-draws a TabControl in one of two modes chosen at construction. In the first, a top strip
 * of document tabs has a narrow add tab last and close buttons on the others. In the second, a
 * right-aligned vertical tab labelled "Project Explorer" expands or collapses a project window.
 * PaintMe, IsNewTabOrClosed, FindTabPageIndex and WndProc all shift GetTabRect results by
 * TabOffsetX_ and treat the last tab as 40 pixels wide, so drawn and clickable areas match only
 * while they agree. Clicks pass through WndProc, which may drop them, then OnMouseDown; OnDragOver
 * reorders pages live.
 */
using System;
using System.Collections.Generic;
using System.Data;
using System.Drawing;
using System.Drawing.Drawing2D;
using System.Reflection;
using System.Runtime.InteropServices;
using System.Text;
using System.Windows.Forms;
using MeltaDex;

namespace TelnoNia
{
    /// <summary>
    /// Layout settings (buffers, offsets, sizes) live in fields, several exposed through plain
    /// properties. IsTop_ decides which branch of initialisation, painting and click handling runs.
    /// Most methods catch every exception, log it through LogComponent.logCritical and logStack,
    /// and return a default such as -1, 0 or false.
    /// </summary>
    public class ScintillaTab : TabControl
    {
        // WndProc 'header' which identifies the WM_HSCROLL event
        const int WM_HSCROLL = 0x0114;
        /// <summary>
        /// Static, so it is shared by every ScintillaTab instance: OnMouseEnter sets it true and
        /// OnMouseLeave sets it false.
        /// </summary>
        private static bool blnEnterOrLeave;
        private static int lastIndex;
        /// <summary>
        /// Owner whose methods this control calls to add, remove, reorder and query tabs; its own
        /// Parent_ holds the project window toggled in side mode. Nothing in the constructor
        /// assigns it.
        /// </summary>
        public TabControlManager Parent_;
        private ScinTabPage scinTabPage1_;
        private ScinTabPage scinTabPageNew_;
        public Image TabNew_;
        private System.Drawing.Size imageSize_;
        /// <summary>
        /// Vertical shift of painted tabs: subtracted from tab tops in top mode and added in side
        /// mode, where WndProc also adds it to the clickable project tab rectangle.
        /// </summary>
        public int TabOffsetY_;
        /// <summary>
        /// Horizontal shift added to every GetTabRect result both when painting and when hit
        /// testing, so changing it moves the drawn tabs and their click areas together.
        /// </summary>
        public int TabOffsetX_;
        /// <summary>
        /// Height of the vertical project tab in side mode, used both for drawing it and for its
        /// click rectangle in WndProc.
        /// </summary>
        public int TabSizeWidth_;
        public bool ClickGood_;
        private int tabBuffer_;
        private int imageBuffer_;
        private int buttonBuffer_;
        private int string2ImageBuffer_;
        private int RemainingTabSizeWidth_;
        /// <summary>
        /// Index of the tab header under the mouse, or -1 when none. OnMouseMove and OnMouseLeave
        /// maintain it, and PaintMe uses it to pick the hover colours.
        /// </summary>
        public int MouseTabIndex_;
        private Point ptStringFileName_;
        private Point ptImage__Close_;
        private System.Drawing.Font fntTabFont_;
        private SizeF szeFTabFont_;
        private System.Drawing.Size szeRectInner_;
        public int splitProjectMax_;
        public int splitProjectMin_;
        public int splitWidth_;
        public bool IsLButton_;
        /// <summary>
        /// True selects the top document strip, false the side project tab; InitializeTabControl
        /// overwrites it from the constructor argument.
        /// </summary>
        public bool IsTop_ = true;
        /// <summary>
        /// Starts as a spare page built during initialisation and is replaced by the moved page
        /// each time OnDragOver reorders the tabs.
        /// </summary>
        public ScinTabPage DraggedTab_;
        public bool WasDragged_;
        /// <summary>
        /// Tab count and, in ClientWidth_, client width as seen at the last paint; PaintMe
        /// repositions and re-evaluates the scroller only when either differs.
        /// </summary>
        public int TotalTabs_;
        public int ClientWidth_;
        public bool AddOffset_;
        /// <summary>
        /// Last tab's header after the TabOffsetX_ shift and trimmed to 40 pixels, as cached by
        /// FindTabPageIndex. IsNewTabOrClosed compares its X with a fresh rectangle to decide
        /// whether to correct for scrolling.
        /// </summary>
        public Rectangle rLast_;
        /// <summary>
        /// Read by GetScinTabBounds and shrunk by RemoveScinTabBound.
        /// </summary>
        private List<Rectangle> lstTabBounds = new List<Rectangle>();
        private ContextMenuStrip contextMenuStrip1 = new ContextMenuStrip();
        private ToolStripMenuItem removeTabToolStripMenuItem = new ToolStripMenuItem();
        private System.Drawing.Size ScinItemSize_ = new System.Drawing.Size();
        private System.Drawing.Size ScinItemSizeDefault_ = new System.Drawing.Size();
        public CInsideDraw CInDraw_ = new CInsideDraw();
        public CInsideColorScheme.structClrScheme CInColor_ = new CInsideColorScheme.structClrScheme();
        /// <summary>
        /// Blend from CInDraw_.CBlend1, assigned to the gradient brushes built in PaintMe.
        /// </summary>
        public Blend blndMainStrip_;
        public Symbols Syms_ = new Symbols();
        public RoundRect RR_ = new RoundRect();
        /// <summary>
        /// 80 by 30: the top strip's starting ItemSize, and the minimum width and fixed height used
        /// by SetScinTabBounds.
        /// </summary>
        System.Drawing.Size szeDefaultItemSize_ = new System.Drawing.Size(80, 30);
        /// <summary>
        /// Last tab's raw GetTabRect result, refreshed on left button down and up; the WM_LBUTTONUP
        /// test keeps using the cached value when there are no tabs.
        /// </summary>
        private Rectangle rLastWnd_ = new Rectangle();
        /// <summary>
        /// Drawn scroll control placed over the strip; its click events scroll the native tab
        /// control and its other events repaint.
        /// </summary>
        private TabScroller Scroller = new TabScroller();
        /// <summary>
        /// Wrapper around the native up-down window the tab control creates. It stays null until
        /// WndProc sees that window created, and ShowScroller shows Scroller only once it is set.
        /// </summary>
        private NativeUpDown UpDown;

        /// <summary>
        /// IsTop picks the top document strip or the side project tab; all setup happens in
        /// InitializeTabControl.
        /// </summary>
        public ScintillaTab(bool IsTop)
        {
            this.InitializeTabControl(IsTop);
        }

        /// <summary>
        /// Sets the mode-specific sizes and offsets first, then the shared drawing settings. The
        /// order matters because ScinItemSize derives szeRectInner from buttonBuffer at the moment
        /// it is assigned.
        /// </summary>
        private void InitializeTabControl(bool IsTop)
        {
            ShowToolTips = true;
            IsTop_ = IsTop;
            splitProjectMax_ = 200;
            splitProjectMin_ = 40;
            splitWidth_ = 4;
            TotalTabs_ = 0;
            ClientWidth_ = 0;
            this.AllowDrop = true;
            // All eight scroller events are wired here; the enter, move and leave events only
            // repaint, while ScrollLeft and ScrollRight scroll.
            Scroller.ScrollLeft += new System.EventHandler(this.Scroller_ScrollLeft);
            Scroller.ScrollRight += new System.EventHandler(this.Scroller_ScrollRight);
            Scroller.ScrollLeftMouseEnter += new System.EventHandler(this.Scroller_ScrollLeftMouseEnter);
            Scroller.ScrollRightMouseEnter += new System.EventHandler(this.Scroller_ScrollRightMouseEnter);
            Scroller.ScrollRightMouseMove += new System.EventHandler(this.Scroller_ScrollRightMouseMove);
            Scroller.ScrollRightMouseLeave += new System.EventHandler(this.Scroller_ScrollRightMouseLeave);
            Scroller.ScrollLeftMouseMove += new System.EventHandler(this.Scroller_ScrollLeftMouseMove);
            Scroller.ScrollLeftMouseLeave += new System.EventHandler(this.Scroller_ScrollLeftMouseLeave);
            if (this.IsTop_)
            {
                Alignment = TabAlignment.Top;
                // Parent_ is still null at this point, so these pages are built without an owner.
                scinTabPage1_ = new ScinTabPage(Parent_);
                scinTabPageNew_ = new ScinTabPage(Parent_);
                DraggedTab_ = new ScinTabPage(Parent_);
                SelectedTab = scinTabPage1_;
                // 80 by 30 until SetScinTabBounds widens the tabs to fit their titles.
                ItemSize = szeDefaultItemSize_;
                Location = new System.Drawing.Point(0, 0);
                // Tabs are drawn 2 pixels higher and 10 pixels further right than the native
                // layout, and clicks are tested with the same 10 pixel X shift.
                TabOffsetY_ = 2;
                TabOffsetX_ = 10;
            }
            else
            {
                // Side mode: one tall tab on the right edge whose header reads Project Explorer.
                Alignment = TabAlignment.Right;
                // ProjectDir
                StringFormat drawFormat1 = new StringFormat(StringFormatFlags.DirectionVertical);
                string name = "Project Explorer";
                Font f1 = new Font("Arial", 10.0f);
                Graphics drawGraphics1 = this.CreateGraphics();
                System.Drawing.SizeF stringSize1 = drawGraphics1.MeasureString(name, f1, Int32.MaxValue, drawFormat1);
                // 600 by 30; with right alignment the header is drawn TabSizeWidth_ = 120 pixels
                // tall, starting TabOffsetY_ = 40 pixels below the native tab top.
                ItemSize = new System.Drawing.Size(600, 30);
                TabSizeWidth_ = 120;
                TabOffsetY_ = 40;
                TabOffsetX_ = 8;
            }
            Dock = DockStyle.Fill;
            TabIndex = 0;
            SelectedIndex = 0;
            // OwnerDrawFixed with Fixed sizing gives every tab the same ItemSize, so a single
            // width set by SetScinTabBounds applies to all headers.
            DrawMode = TabDrawMode.OwnerDrawFixed;
            SizeMode = TabSizeMode.Fixed;
            fntTabFont = new Font("Courier New", 9.0f, FontStyle.Regular);
            this.EnableDoubleBuffering();
            ScinItemSizeDefault_ = new System.Drawing.Size(50, 30);
            // Runs before buttonBuffer is set to 4, so szeRectInner is computed with a buffer of 0
            // and equals ItemSize.
            ScinItemSize = ItemSize;
            imageBuffer = 3;
            tabBuffer = 3;
            string2ImageBuffer = 10;
            buttonBuffer = 4;
            imageSize = new System.Drawing.Size(20, 20);
            MouseTabIndex_ = -1;
            // 2 * 3 + 20 + 10 = 36 pixels: the space a tab needs beyond its text, the same sum
            // SetScinTabBounds uses as xOffsets.
            RemainingTabSizeWidth = 2 * tabBuffer + imageSize.Width + string2ImageBuffer;
            ptImage__Close = new System.Drawing.Point(0, 0);
            ptStringFileName = new System.Drawing.Point(0, 0);
            szeFTabFont = new System.Drawing.SizeF(0, 0);
            szeRectInner = new System.Drawing.Size(0, 0);
            blndMainStrip_ = CInDraw_.CBlend1();
        }

        /// <summary>
        /// Padding on each side of a tab's content, counted twice in the 36 pixel extra width.
        /// </summary>
        public int tabBuffer
        {
            get
            {
                return tabBuffer_;
            }
            set
            {
                tabBuffer_ = value;
            }
        }

        public int imageBuffer
        {
            get
            {
                return imageBuffer_;
            }
            set
            {
                imageBuffer_ = value;
            }
        }

        public int string2ImageBuffer
        {
            get
            {
                return string2ImageBuffer_;
            }
            set
            {
                string2ImageBuffer_ = value;
            }
        }

        /// <summary>
        /// Size of the close button image, used for both its hit box and its drawing position; 20
        /// by 20 from initialisation.
        /// </summary>
        public System.Drawing.Size imageSize
        {
            get
            {
                return imageSize_;
            }
            set
            {
                imageSize_ = value;
            }
        }

        /// <summary>
        /// Inset used for inner rectangles, the text start, and the close button position.
        /// </summary>
        public int buttonBuffer
        {
            get
            {
                return buttonBuffer_;
            }
            set
            {
                buttonBuffer_ = value;
            }
        }

        /// <summary>
        /// Setting it also pushes the size to the native ItemSize and recalculates szeRectInner
        /// through InternalRectSize. For 80 by 30 with buttonBuffer 4 the inner size is 72 by 22.
        /// </summary>
        public System.Drawing.Size ScinItemSize
        {
            get
            {
                return ScinItemSize_;
            }
            set
            {
                ScinItemSize_ = value;
                ItemSize = ScinItemSize;
                szeRectInner = InternalRectSize(ScinItemSize);
            }
        }

        public int RemainingTabSizeWidth
        {
            get
            {
                return RemainingTabSizeWidth_;
            }
            set
            {
                RemainingTabSizeWidth_ = value;
            }
        }

        public System.Drawing.Size ScinItemSizeDefault
        {
            get
            {
                return ScinItemSizeDefault_;
            }
        }

        public System.Drawing.Point ptStringFileName
        {
            get
            {
                return ptStringFileName_;
            }
            set
            {
                ptStringFileName_ = value;
            }
        }

        public System.Drawing.Point ptImage__Close
        {
            get
            {
                return ptImage__Close_;
            }
            set
            {
                ptImage__Close_ = value;
            }
        }

        public System.Drawing.Font fntTabFont
        {
            get
            {
                return fntTabFont_;
            }
            set
            {
                fntTabFont_ = value;
            }
        }

        public SizeF szeFTabFont
        {
            get
            {
                return szeFTabFont_;
            }
            set
            {
                szeFTabFont_ = value;
            }
        }

        public System.Drawing.Size szeRectInner
        {
            get
            {
                return szeRectInner_;
            }
            set
            {
                szeRectInner_ = value;
            }
        }

        /// <summary>
        /// Delegates to the selected page's SetText. No selection, or a page that is not a
        /// ScinTabPage, throws; the exception is caught and logged.
        /// </summary>
        public void SetSelectedText(string text)
        {
            try
            {
                ((ScinTabPage)SelectedTab).SetText(text);
            }
            catch (Exception ex)
            {
                LogComponent.logCritical(ex, MethodInfo.GetCurrentMethod().ToString());
                LogComponent.logStack(ex, "");
            }
        }

        /// <summary>
        /// Same as SetSelectedText for a given index; an index outside TabPages is caught and
        /// logged.
        /// </summary>
        public void SetTextAt(int tabIndex, string text)
        {
            try
            {
                ((ScinTabPage)TabPages[tabIndex]).SetText(text);
            }
            catch (Exception ex)
            {
                LogComponent.logCritical(ex, MethodInfo.GetCurrentMethod().ToString());
                LogComponent.logStack(ex, "");
            }
        }

        /// <summary>
        /// Widens every top tab to fit the longest title. Each title is measured with fntTabFont
        /// and raised to at least 70; the largest, never below 80, plus xOffsets becomes the shared
        /// width. Example: titles 50 and 120 wide give 120 + 36 = 156, so ItemSize becomes 156 by
        /// 30. In side mode it only repaints.
        /// </summary>
        public void SetScinTabBounds(ScinTabPage tp, bool Add)
        {
            try
            {
                System.Drawing.Size minWidth = szeDefaultItemSize_;
                var fontWidth = minWidth.Width;
                int minimumWidth = 70;
                foreach (ScinTabPage stp in TabPages)
                {
                    SizeF ptrF = CalcStringSize(stp.Text, fntTabFont);
                    int dim = Convert.ToInt32(ptrF.Width);
                    if (dim < minimumWidth)
                    {
                        dim = minimumWidth;
                    }
                    fontWidth = fontWidth > dim ? fontWidth : dim;
                }
                int xOffsets = 2 * tabBuffer + imageSize.Width + string2ImageBuffer;
                if (this.IsTop_)
                {
                    this.ItemSize = new System.Drawing.Size(fontWidth + xOffsets, minWidth.Height);
                }
                this.Invalidate();
            }
            catch (Exception ex)
            {
                LogComponent.logCritical(ex, MethodInfo.GetCurrentMethod().ToString());
                LogComponent.logStack(ex, "");
            }
        }

        /// <summary>
        /// Measures with a fresh Graphics from CreateGraphics, disposed by the using block; PaintMe
        /// calls this twice per visible tab on every paint.
        /// </summary>
        public SizeF CalcStringSize(string str, Font fnt)
        {
            using (Graphics g = this.CreateGraphics())
            {
                SizeF ptrF = g.MeasureString(str, fnt);
                return ptrF;
            }
        }

        /// <summary>
        /// Left-aligns text buttonBuffer pixels inside rInner and centres it vertically, truncated
        /// to a whole pixel. Example: Y 5, height 22 and text height 14 give (22 - 14) / 2 + 5 = 9.
        /// </summary>
        private PointF CalcStringPoint(RectangleF rInner, SizeF strSize)
        {
            PointF ptrF = new PointF(rInner.X + buttonBuffer,
                    (float)(int)(((float)rInner.Height - strSize.Height) / 2 + (float)rInner.Y));
            return ptrF;
        }

        /// <summary>
        /// Estimates the strip width for ShowScroller: 40 for the add tab plus the widths of tabs
        /// from index 1 on, so tab 0's width is not added. Example: three tabs 156 wide give 40 +
        /// 156 + 156 = 352; no tabs give 0.
        /// </summary>
        public int CalcTotalTabSpaceX()
        {
            int totalTabSpace = 0;
            try
            {
                if (TabCount > 1)
                {
                    totalTabSpace = 40;
                    for (int i = 1; i < TabCount; i++)
                    {
                        totalTabSpace += GetTabRect(i).Width;
                    }
                }
                else if (TabCount == 1)
                {
                    totalTabSpace = 40;
                }
            }
            catch (Exception ex)
            {
                LogComponent.logCritical(ex, MethodInfo.GetCurrentMethod().ToString());
                LogComponent.logStack(ex, "");
            }
            return totalTabSpace;
        }

        /// <summary>
        /// Returns the larger of the two widths; a tie returns ScinItemWidth.
        /// </summary>
        public int ScinItemSizeCompare(int tabWidth, int ScinItemWidth)
        {
            if (tabWidth <= ScinItemWidth)
                return ScinItemWidth;
            return tabWidth;
        }

        /// <summary>
        /// Indexes past the end return an empty rectangle. Callers must pass a non-negative index,
        /// since only the upper bound is checked.
        /// </summary>
        public Rectangle GetScinTabBounds(int index)
        {
            if (lstTabBounds.Count - 1 < index)
                return new Rectangle(0, 0, 0, 0);
            return lstTabBounds[index];
        }

        /// <summary>
        /// Indexes past the end are ignored; a negative index makes RemoveAt throw, which is caught
        /// and logged.
        /// </summary>
        public void RemoveScinTabBound(int index)
        {
            try
            {
                if (lstTabBounds.Count - 1 >= index)
                {
                    lstTabBounds.RemoveAt(index);
                }
            }
            catch (Exception ex)
            {
                LogComponent.logCritical(ex, MethodInfo.GetCurrentMethod().ToString());
                LogComponent.logStack(ex, "");
            }
        }
        
        public void EnableDoubleBuffering()
        {
            // Sets ControlStyles.UserPaint, AllPaintingInWmPaint and OptimizedDoubleBuffer
            // so the control paints itself double buffered, then calls UpdateStyles to enable them
            this.SetStyle(ControlStyles.UserPaint | ControlStyles.AllPaintingInWmPaint | ControlStyles.OptimizedDoubleBuffer, true);
            // sets ControlStyles.ResizeRedraw to true so the drawing we do after the resize looks ok
            this.SetStyle(ControlStyles.ResizeRedraw, true);
            this.UpdateStyles();
        }

        /// <summary>
        /// Shows Scroller only when the tabs plus TabOffsetX_ are wider than DisplayRectangle and
        /// the native up-down has been captured. If the tabs overflow before that, the scroller
        /// keeps its current visibility. Example: 352 + 10 against a 300 wide display shows it.
        /// </summary>
        public void ShowScroller(int TotalWidth)
        {
            try
            {
                if (TotalWidth + TabOffsetX_ > DisplayRectangle.Width)
                {
                    if (UpDown != null)
                    {
                        Scroller.Show();
                    }
                }
                else
                {
                    Scroller.Hide();
                }
            }
            catch (Exception ex)
            {
                LogComponent.logCritical(ex, MethodInfo.GetCurrentMethod().ToString());
                LogComponent.logStack(ex, "");
            }
        }

        /// <summary>
        /// Shrinks r by buttonBuffer on every side, so width and height each drop by twice the
        /// buffer.
        /// </summary>
        private Rectangle InternalButtonBounds (Rectangle r)
        {
            return new Rectangle(r.X + buttonBuffer,
                r.Y + buttonBuffer,
                r.Width - 2 * buttonBuffer,
                r.Height - 2 * buttonBuffer);
        }

        /// <summary>
        /// Size-only form of InternalButtonBounds, used by the ScinItemSize setter.
        /// </summary>
        private System.Drawing.Size InternalRectSize (System.Drawing.Size OuterSize)
        {
            return new System.Drawing.Size(OuterSize.Width - 2 * buttonBuffer,
                OuterSize.Height - 2 * buttonBuffer);
        }

        /// <summary>
        /// Hit tests the add tab and the close buttons and acts on a hit, returning true so
        /// OnMouseDown stops there. The add tab is the last tab shifted by TabOffsetX_ and trimmed
        /// to 40 pixels. Each other tab's close button is an imageSize square near its right edge,
        /// centred vertically.
        /// </summary>
        public bool IsNewTabOrClosed(Point ptMouse)
        {
            try
            {
                // buffer ends as the X of the last tab before the first one with a non-negative X.
                // It is non-zero only when the strip is scrolled and earlier tabs lie left of the
                // client area.
                int buffer = 0;
                Rectangle rBuffer = new Rectangle();
                for(int i = 0; i < TabCount; i++)
                {
                    if (GetTabRect(i).X >= 0)
                    {
                        break;
                    }
                    buffer = GetTabRect(i).X;
                }
                if(TabCount == 0)
                {
                    if (rBuffer.Contains(ptMouse))
                    {
                        Parent_.AddNewTab(true, null, false, true, false);
                        return true;
                    }
                }
                else
                {
                    Rectangle r = GetTabRect(TabCount - 1);
                    r.X += TabOffsetX_;
                    // When this rectangle differs from the one FindTabPageIndex cached, buffer
                    // (negative when scrolled) is subtracted, pushing the add tab's hit box right
                    // by that amount.
                    if (r.X != rLast_.X)
                    {
                        r.X -= buffer;
                    }
                    r.Width = 40;
                    if (r.Contains(ptMouse))
                    {
                        Parent_.AddNewTab(true, null, false, true, false);
                        return true;
                    }
                    // The last index is skipped because the add tab has no close button.
                    for (int j = 0; j <= TabCount - 1; j++)
                    {
                        if (j != TabCount - 1)
                        {
                            Rectangle r_ = GetTabRect(j);
                            r_.X += TabOffsetX_;
                            // Example with tab X 0, width 156, height 30, Y 2, TabOffsetX_ 10,
                            // buttonBuffer 4 and a 20 pixel image: the button spans X 138 to 158
                            // and Y 7 to 27.
                            Rectangle r1 = new Rectangle(
                                r_.X + r_.Width - 2 * buttonBuffer - imageSize.Width,
                            (int)((r_.Height - imageSize.Height) / 2f + r_.Y),
                            imageSize.Width,
                            imageSize.Height
                                );
                            if (r1.Contains(ptMouse))
                            {
                                // Parent_ removes the tab, given its index in TabPages.
                                Parent_.RemoveTab(j);
                                return true;
                            }
                        }
                    }
                }
            }
            catch (Exception ex)
            {
                LogComponent.logCritical(ex, MethodInfo.GetCurrentMethod().ToString());
                LogComponent.logStack(ex, "");
            }
            return false;
        }

        /// <summary>
        /// Returns the index of the first header containing the point, after the TabOffsetX_ shift
        /// and with the last header trimmed to 40 pixels, or -1. Reaching the last index also
        /// refreshes rLast_, so it is updated only when no earlier tab matched.
        /// </summary>
        private int FindTabPageIndex(Point ptMouse)
        {
            try
            {
                for (int i = 0; i < TabCount; i++)
                {
                    Rectangle bufferRect = GetTabRect(i);
                    bufferRect.X += TabOffsetX_;
                    if (i == TabCount - 1)
                    {
                        bufferRect.Width = 40;
                        rLast_ = bufferRect;
                    }
                    if (bufferRect.Contains(ptMouse))
                    {
                        return i;
                    }
                }
            }
            catch (Exception ex)
            {
                LogComponent.logCritical(ex, MethodInfo.GetCurrentMethod().ToString());
                LogComponent.logStack(ex, "");
            }
            return -1;
        }

        /// <summary>
        /// Linear search by reference. Returns -1 when the page is absent, or when a page is not a
        /// ScinTabPage and the cast throws.
        /// </summary>
        private int FindTabPageByTab(ScinTabPage STP)
        {
            try
            {
                for (int i = 0; i < TabPages.Count; i++)
                {
                    if (((ScinTabPage)TabPages[i]) == STP)
                    {
                        return i;
                    }
                }
            }
            catch (Exception ex)
            {
                LogComponent.logCritical(ex, MethodInfo.GetCurrentMethod().ToString());
                LogComponent.logStack(ex, "");
            }
            return -1;
        }

        /// <summary>
        /// Index of the first tab whose left edge is at or right of 0, which tells how far the
        /// native strip is scrolled. Example: tabs 0 and 1 with negative Left and tab 2 at 4 give
        /// 2. Callers check TabCount first because GetTabRect(0) throws when there are no tabs.
        /// </summary>
        private int ScrollPosition
        {
            get
            {
                int pos = -1;
                Rectangle r;
                do
                {
                    // Get the displayrectangle start
                    r = GetTabRect(pos + 1);
                    pos += 1;
                }
                while (r.Left < 0 && pos < TabCount);
                return pos;
            }
        }

        /// <summary>
        /// Scrolls one tab left by sending WM_HSCROLL with the target index in the high word and
        /// SB_THUMBPOSITION (4), then SB_ENDSCROLL (8), in the low word. Example: ScrollPosition 2
        /// gives 0x10000, sent as 0x10004 then 0x10008. Math.Max keeps position 0 from producing a
        /// negative word.
        /// </summary>
        private void Scroller_ScrollLeft(object sender, EventArgs e)
        {
            try
            {
                if (TabCount == 0)
                    return;
                int wParam = Math.Max(0, (ScrollPosition - 1) * 0x10000);
                SendMessage(Handle, WM_HSCROLL, (IntPtr)(wParam | 4), IntPtr.Zero);
                SendMessage(Handle, WM_HSCROLL, (IntPtr)(wParam | 8), IntPtr.Zero);
                this.Invalidate();
            }
            catch (Exception ex)
            {
                LogComponent.logCritical(ex, MethodInfo.GetCurrentMethod().ToString());
                LogComponent.logStack(ex, "");
            }
        }

        /// <summary>
        /// This and the other enter, move and leave handlers only repaint the control.
        /// </summary>
        private void Scroller_ScrollLeftMouseEnter(object sender, EventArgs e)
        {
            this.Invalidate();
        }

        private void Scroller_ScrollLeftMouseMove (object sender, System.EventArgs e)
        {
            this.Invalidate();
        }

        private void Scroller_ScrollLeftMouseLeave(object sender, System.EventArgs e)
        {
            this.Invalidate();
        }

        private void Scroller_ScrollRightMouseMove(object sender, System.EventArgs e)
        {
            this.Invalidate();
        }

        private void Scroller_ScrollRightMouseLeave(object sender, System.EventArgs e)
        {
            this.Invalidate();
        }

        /// <summary>
        /// Works like ScrollLeft with the index one higher. It does nothing once the last tab's
        /// right edge already sits at or left of the scroller, meaning no tab is hidden behind it.
        /// </summary>
        private void Scroller_ScrollRight(object sender, EventArgs e)
        {
            try
            {
                if (TabCount == 0)
                    return;
                if (GetTabRect(TabCount - 1).Right <= Scroller.Left)
                    return;
                int wParam = Math.Max(0, (ScrollPosition + 1) * 0x10000);
                SendMessage(Handle, WM_HSCROLL, (IntPtr)(wParam | 4), IntPtr.Zero);
                SendMessage(Handle, WM_HSCROLL, (IntPtr)(wParam | 8), IntPtr.Zero);
                this.Invalidate();
            }
            catch (Exception ex)
            {
                LogComponent.logCritical(ex, MethodInfo.GetCurrentMethod().ToString());
                LogComponent.logStack(ex, "");
            }
        }

        private void Scroller_ScrollRightMouseEnter(object sender, EventArgs e)
        {
            this.Invalidate();
        }

        protected override void OnHandleCreated(EventArgs e)
        {
            base.OnHandleCreated(e);
        }

        /// <summary>
        /// Records the hovered header for PaintMe and repaints on every move; FindTabPageIndex also
        /// refreshes rLast_ along the way.
        /// </summary>
        protected override void OnMouseMove(MouseEventArgs e)
        {
            try
            {
                base.OnMouseMove(e);
                bool isOnHeader = false;
                int tabIndex = FindTabPageIndex(e.Location);
                if (tabIndex != -1)
                {
                    MouseTabIndex_ = tabIndex;
                    isOnHeader = true;
                }
                if (isOnHeader == false)
                {
                    MouseTabIndex_ = -1;
                }
                this.Invalidate();
            }
            catch (Exception ex)
            {
                LogComponent.logCritical(ex, MethodInfo.GetCurrentMethod().ToString());
                LogComponent.logStack(ex, "");
            }
        }

        /// <summary>
        /// Repaints so the selected tab's highlight follows the new selection.
        /// </summary>
        protected override void OnSelectedIndexChanged(EventArgs e)
        {
            base.OnSelectedIndexChanged(e);
            this.Invalidate();
        }

        /// <summary>
        /// Reorders tabs live while a ScinTabPage from OnMouseDown is dragged over another header.
        /// The dragged page is taken out and reinserted at the hovered index, all pages are
        /// re-added, Parent_ is told both indexes, and the moved page is selected. Example:
        /// dragging A over C in A, B, C, D plus the add tab gives B, C, A, D. Off any header the
        /// effect is None.
        /// </summary>
        protected override void OnDragOver(DragEventArgs e)
        {
            try
            {
                base.OnDragOver(e);
                System.Drawing.Point mouseLocation = new System.Drawing.Point(e.X, e.Y);
                mouseLocation = this.PointToClient(mouseLocation);
                int index = this.FindTabPageIndex(mouseLocation);
                if (index != -1)
                {
                    ScinTabPage destinationTab = (ScinTabPage)TabPages[index];
                    // Data of any other type leaves Effect unset here.
                    if (e.Data.GetDataPresent(typeof(ScinTabPage)))
                    {
                        e.Effect = DragDropEffects.Move;
                        ScinTabPage draggedTab = (ScinTabPage)e.Data.GetData(typeof(ScinTabPage));
                        int draggedTabIndex = FindTabPageByTab(draggedTab);
                        int destinationTabIndex = FindTabPageByTab(destinationTab);
                        if (draggedTabIndex != destinationTabIndex)
                        {
                            // The last page is the add tab, so nothing is moved onto it.
                            if (destinationTabIndex != TabCount - 1)
                            {
                                List<ScinTabPage> oldTabs = new List<ScinTabPage>();
                                for (int i = 0; i < TabPages.Count; i++)
                                {
                                    if (i != draggedTabIndex)
                                    {
                                        oldTabs.Add((ScinTabPage)TabPages[i]);
                                    }
                                }
                                // The destination index is applied to the list that no longer
                                // holds the dragged page, so the page lands exactly at the hovered
                                // position.
                                oldTabs.Insert(destinationTabIndex, draggedTab);

                                // Empty the tabs and readd them
                                TabPages.Clear();
                                // Clearing and re-adding is what changes the order; afterwards
                                // destinationTabIndex refers to the moved page, which DraggedTab_
                                // picks up.
                                TabPages.AddRange(oldTabs.ToArray());
                                Parent_.ReorderTabList(draggedTabIndex, destinationTabIndex);
                                DraggedTab_ = (ScinTabPage)TabPages[destinationTabIndex];
                                SelectedTab = DraggedTab_;
                            }
                        }
                    }
                }
                else
                {
                    e.Effect = DragDropEffects.None;
                }
            }
            catch (Exception ex)
            {
                LogComponent.logCritical(ex, MethodInfo.GetCurrentMethod().ToString());
                LogComponent.logStack(ex, "");
            }
        }

        /// <summary>
        /// Clears the hover index so PaintMe draws no tab as hovered.
        /// </summary>
        protected override void OnMouseLeave(EventArgs e)
        {
            base.OnMouseLeave(e);
            blnEnterOrLeave = false;
            MouseTabIndex_ = -1;
            this.Invalidate();
        }

        protected override void OnMouseEnter(EventArgs e)
        {
            base.OnMouseEnter(e);
            this.Invalidate();
            blnEnterOrLeave = true;
        }

        /// <summary>
        /// Resets g.Transform to the identity, scales it by 1 by 1 and draws the image at ptDraw
        /// divided by those factors, so the image lands at ptDraw unscaled. The transform stays set
        /// on g afterwards.
        /// </summary>
        private void ScaleIm(ref Graphics g, Image oldImage, PointF ptDraw)
        {
            float newWidth = 1f;
            float newHeight = 1f;
            Matrix myMatrix = new Matrix(1, 0, 0, 1, 0, 0);
            g.Transform = myMatrix;
            myMatrix.Scale(newWidth, newHeight, MatrixOrder.Append);
            g.Transform = myMatrix;
            g.DrawImage(oldImage, new PointF(ptDraw.X / newWidth, ptDraw.Y / newHeight));
        }

        /// <summary>
        /// Draws the whole control: the background, a rounded body around DisplayRectangle, then
        /// the headers. In top mode a header is drawn only if it fits horizontally inside the
        /// client area; in side mode the project tab is drawn vertically.
        /// </summary>
        private void PaintMe(Graphics g)
        {
            try
            {
                // Tab titles are drawn in this family at 9 points, while their position is
                // measured with fntTabFont.
                string fontFamily = "Courier";

                StringFormat vs1 = new StringFormat();
                int top = SystemInformation.Border3DSize.Width;
                RectangleF dr = this.DisplayRectangle;
                System.Drawing.Rectangle clientRect = this.ClientRectangle;

                // The body is grown 4 pixels past DisplayRectangle on each side and trimmed by 1
                // so its right and bottom edges fall inside.
                dr.Inflate(4, 4);
                dr.Width -= 1;
                dr.Height -= 1;

                Color clr = CInColor_.clrTabBorderAndSelected_;
                // clrAry1 and clrAry3 hold the grey outline colour; clrAry2 holds the body fill
                // colour.
                Color[] clrAry1 = new Color[] { Color.FromArgb(255, 130, 130, 130) };
                Color[] clrAry2 = new Color[] { clr };
                Color[] clrAry3 = new Color[] { Color.FromArgb(255, 130, 130, 130) };
                if (IsTop_)
                {
                    // The scroller is moved and its visibility re-evaluated only when the client
                    // width or the tab count changed since the last paint.
                    if (ClientWidth_ != this.ClientRectangle.Width)
                    {
                        ClientWidth_ = this.ClientRectangle.Width;
                        // 40 pixels in from the right, centred vertically in the band between the
                        // client top and the display area.
                        Scroller.Location = new Point(
                            ClientRectangle.Right - 40,
                            ClientRectangle.Top +
                            (DisplayRectangle.Top - ClientRectangle.Top - Scroller.Size.Height) / 2
                        );
                        ShowScroller(CalcTotalTabSpaceX());
                    }

                    if (TabCount != TotalTabs_)
                    {
                        TotalTabs_ = TabCount;
                        ShowScroller(CalcTotalTabSpaceX());
                    }

                    vs1.Alignment = StringAlignment.Near;
                    vs1.LineAlignment = StringAlignment.Center;

                    // Draw the container rectangle
                    g.FillRectangle(new SolidBrush(CInColor_.clrFormBackColor_), clientRect);
                    int bufferY = 0;
                    // bufferY takes the first tab's positive Y and is later subtracted from each
                    // header height.
                    if (TabPages.Count > 0)
                    {
                        Rectangle rbuffer = GetTabRect(0);

                        if (rbuffer.X > 0)
                        {
                            int bufferX = rbuffer.X;
                        }

                        if (rbuffer.Y > 0)
                        {
                            bufferY = rbuffer.Y;
                        }
                    }
                    LinearGradientBrush lgb1 = new LinearGradientBrush(dr, clr, clr, LinearGradientMode.Vertical);
                    lgb1.Blend = blndMainStrip_;
                    Pen pe2 = new Pen(new SolidBrush(Color.FromArgb(255, 130, 130, 130)), 1);
                    // Fill first, then outline, so the grey border stays on top.
                    RR_.DrawRoundedRects(
                        ref g,
                        dr,
                        1,
                        RR_.TabRound_,
                        RR_.boolAryRRRR_,
                        clrAry2,
                        0,
                        RoundRectType.FILL,
                        System.Drawing.Drawing2D.SmoothingMode.HighQuality,
                    LinearGradientMode.Vertical
                        );
                    RR_.DrawRoundedRects(
                        ref g,
                        dr,
                        1,
                        RR_.TabRound_,
                        RR_.boolAryRRRR_,
                        clrAry3,
                        0,
                        RoundRectType.NONE,
                        System.Drawing.Drawing2D.SmoothingMode.HighQuality,
                    LinearGradientMode.Vertical
                        );

                    for (int i = 0; i < TabCount; i++)
                    {
                        ScinTabPage curTab = (ScinTabPage)TabPages[i];
                        FontFamily fontFamily1 = new FontFamily("Arial");
                        System.Drawing.Font f1 = fntTabFont;
                        SolidBrush blackBrush = new SolidBrush(Color.Black);
                        int bold = 1;
                        // The header gets the same X shift used by hit testing and is raised by
                        // TabOffsetY_; the last header is cut to 40 pixels to form the add tab.
                        RectangleF rOuterTab = (RectangleF)GetTabRect(i);
                        rOuterTab.X += TabOffsetX_;
                        rOuterTab.Y -= TabOffsetY_;
                        if (i == TabCount - 1)
                        {
                            rOuterTab.Width = 40;
                        }
                        // Headers partly scrolled off either side are skipped entirely.
                        if (rOuterTab.X >= 0 && rOuterTab.Right <= clientRect.Right)
                        {
                            // Example with tab Y 2, height 30, TabOffsetY_ 2, Margin.Top 3 and
                            // bufferY 2: the area starts at 2 - 2 + 3 + 1 = 4 and is 30 - 2 - 2 =
                            // 26 tall.
                            RectangleF rTabArea = new RectangleF(
                                rOuterTab.X,
                                rOuterTab.Y + Margin.Top + 1,
                                rOuterTab.Width,
                                rOuterTab.Height - TabOffsetY_ - bufferY
                            );
                            // Selection comes from Parent_.GetSelectedTabIndex, not this control's
                            // SelectedIndex. The selected header is filled from the body colour to
                            // the light colour and outlined. Its bottom edge is then redrawn in
                            // the body colour so it joins the body.
                            if (i == this.Parent_.GetSelectedTabIndex())
                            {
                                bold = 0;
                                Color[] clrAry = new Color[] { clr, CInColor_.clrTabLight_ };
                                RR_.DrawRoundedRects(
                                    ref g,
                                    rTabArea,
                                    1,
                                    RR_.TabRound_,
                                    RR_.boolAryRRSS_,
                                    clrAry,
                                    0,
                                    RoundRectType.TABBLEND,
                                    System.Drawing.Drawing2D.SmoothingMode.HighQuality,
                                    LinearGradientMode.Vertical
                                     );
                                RR_.DrawRoundedRects(
                                    ref g,
                                    rTabArea,
                                    1,
                                    RR_.TabRound_,
                                    RR_.boolAryRRSS_,
                                    clrAry1,
                                    0,
                                    RoundRectType.NONE,
                                    System.Drawing.Drawing2D.SmoothingMode.HighQuality,
                                    LinearGradientMode.Vertical
                                     );

                                g.DrawLine(new Pen(new SolidBrush(clr), 1),
                                    new PointF(rTabArea.Left + 1, rTabArea.Bottom),
                                    new PointF(rTabArea.Right - 1, rTabArea.Bottom));
                            }
                            else
                            {
                                // Hovered headers blend from the mouse-over colour; the rest blend
                                // from the plain dark colour.
                                if (i == this.MouseTabIndex_)
                                {
                                    Color[] clrAry = new Color[] { CInColor_.clrTabMouseOverDark_, CInColor_.clrTabLight_ };
                                    RR_.DrawRoundedRects(
                                        ref g,
                                        rTabArea,
                                        1,
                                        RR_.TabRound_,
                                        RR_.boolAryRRSS_,
                                        clrAry,
                                        0,
                                        RoundRectType.TABBLEND,
                                        System.Drawing.Drawing2D.SmoothingMode.HighQuality,
                                        LinearGradientMode.Vertical
                                     );
                                    RR_.DrawRoundedRects(
                                        ref g,
                                        rTabArea,
                                        1,
                                        RR_.TabRound_,
                                        RR_.boolAryRRSS_,
                                        clrAry1,
                                        0,
                                        RoundRectType.NONE,
                                        System.Drawing.Drawing2D.SmoothingMode.HighQuality,
                                        LinearGradientMode.Vertical
                                    );
                                }
                                else
                                {
                                    Color[] clrAry = new Color[] { CInColor_.clrTabDark_, CInColor_.clrTabLight_ };
                                    RR_.DrawRoundedRects(
                                        ref g,
                                        rTabArea,
                                        1,
                                        RR_.TabRound_,
                                        RR_.boolAryRRSS_,
                                        clrAry,
                                        0,
                                        RoundRectType.TABBLEND,
                                        System.Drawing.Drawing2D.SmoothingMode.HighQuality,
                                        LinearGradientMode.Vertical
                                     );
                                    RR_.DrawRoundedRects(
                                        ref g,
                                        rTabArea,
                                        1,
                                        RR_.TabRound_,
                                        RR_.boolAryRRSS_,
                                        clrAry1,
                                        0,
                                        RoundRectType.NONE,
                                        System.Drawing.Drawing2D.SmoothingMode.HighQuality,
                                        LinearGradientMode.Vertical
                                    );
                                }
                            }

                            // CalcStringPoint uses only the measured height, to centre the title
                            // vertically.
                            PointF startStrP = CalcStringPoint(rTabArea, CalcStringSize(curTab.Text, fntTabFont));
                            SizeF strSz = CalcStringSize(curTab.Text, fntTabFont);
                            // bold is 0 only for the selected tab, which gets a bold font.
                            using (Font tabFont = new Font(fontFamily, 9, bold == 1 ? FontStyle.Regular : FontStyle.Bold))
                            {
                                g.DrawString(curTab.Text,
                                    tabFont,
                                    blackBrush,
                                    startStrP);
                            }
                            blackBrush.Dispose();

                            // Every header but the add tab gets a close image, placed buttonBuffer
                            // plus the image width in from the right edge and centred vertically,
                            // 1 pixel lower.
                            if (i != TabCount - 1)
                            {
                                g.DrawImage(
                                    Syms_.DrawCloseButton(
                                        new PointF(0, 0),
                                        new SizeF(18, 18)),
                                    new PointF(
                                        (int)(rTabArea.X + rTabArea.Width - buttonBuffer - imageSize.Width),
                                        Convert.ToInt32((rTabArea.Height - imageSize.Height) / 2 + rTabArea.Y + 1)));
                            }

                            // The add tab shows ImageList image 8 centred in its 40 pixels.
                            // ImageList must hold at least nine images, or the exception ends this
                            // paint through the catch below.
                            if ((i == TabCount - 1) && IsTop_)
                            {
                                ScaleIm(ref g,
                                    ImageList.Images[8],
                                    new PointF(
                                        rTabArea.X + (rTabArea.Width - imageSize.Width) / 2 + 2,
                                        (rTabArea.Height - imageSize.Height) / 2 + rTabArea.Y + 3));
                            }
                        }
                    }
                }
                else
                {
                    if (TabCount > 0)
                    {
                        RectangleF rbf = GetTabRect(0);
                        var rbWidth = dr.Width;
                        var rbLeft = rbf.X;
                        var rbRight = rbf.Width;
                        var rbY = rbf.Y;
                    }

                    // Side mode draws the header text vertically, centred both ways.
                    vs1 = new StringFormat(StringFormatFlags.DirectionVertical);
                    vs1.Alignment = StringAlignment.Center;
                    vs1.LineAlignment = StringAlignment.Center;
                    string name = "Project Explorer";
                    Font f1 = new Font("Arial", 10.0f);
                    SizeF stringSize1 = g.MeasureString(name, f1, Int32.MaxValue, vs1);

                    Rectangle rd = this.DisplayRectangle;
                    System.Drawing.Rectangle cr = this.ClientRectangle;
                    for (int i = 0; i < TabCount; i++)
                    {
                        ScinTabPage curTab = (ScinTabPage)TabPages[i];
                        FontFamily fontFamily1 = new FontFamily("Arial");
                        System.Drawing.Font f = fntTabFont;
                        SolidBrush blackBrush = new SolidBrush(Color.Black);
                        RectangleF rOuterTab = (RectangleF)GetTabRect(i);
                        // The project tab sits 3 pixels right of the display area, starts
                        // TabOffsetY_ below its native top and is TabSizeWidth_ tall.
                        rOuterTab.X = rd.X + rd.Width + 3;
                        rOuterTab.Y += TabOffsetY_;
                        rOuterTab.Height = TabSizeWidth_;
                        LinearGradientBrush lgb1 = new LinearGradientBrush(rOuterTab, CInColor_.clrTabLight_, CInColor_.clrTabBorderAndSelected_, LinearGradientMode.Horizontal);
                        lgb1.Blend = blndMainStrip_;
                        // The whole client is refilled with the form colour inside the loop,
                        // before the body and the tab are drawn.
                        g.FillRectangle(new SolidBrush(CInColor_.clrFormBackColor_), cr);

                        rd.Inflate(4, 4);
                        rd.Width -= 1;
                        rd.Height -= 1;
                        // A negative width here means the display area is too narrow to hold the
                        // body, so a 10 pixel background strip at X -1 is drawn instead of the
                        // rounded body.
                        if (rd.Width < 0)
                        {
                            rd.Width = 10;
                            rd.X = -1;
                            g.FillRectangle(new SolidBrush(CInColor_.clrFormBackColor_), rd);
                        }
                        else
                        {
                            RR_.DrawRoundedRects(
                            ref g,
                            rd,
                            1,
                            RR_.TabRound_,
                            RR_.boolAryRRRR_,
                            clrAry2,
                            0,
                            RoundRectType.FILL,
                            System.Drawing.Drawing2D.SmoothingMode.HighQuality,
                            LinearGradientMode.Vertical
                            );
                            RR_.DrawRoundedRects(
                            ref g,
                            rd,
                            1,
                            RR_.TabRound_,
                            RR_.boolAryRRRR_,
                            clrAry3,
                            0,
                            RoundRectType.NONE,
                            System.Drawing.Drawing2D.SmoothingMode.HighQuality,
                            LinearGradientMode.Vertical
                        );
                        }
                        Color[] clrAry = new Color[] { clr, CInColor_.clrTabLight_ };
                        RectangleF tabVerticalImage = new RectangleF(rOuterTab.X, dr.Y, rOuterTab.Width, rOuterTab.Height);
                        RR_.DrawRoundedRects(
                            ref g,
                            rOuterTab,
                            1,
                            RR_.TabRound_,
                            RR_.boolArySRRS_,
                            clrAry,
                            0,
                            RoundRectType.TABBLENDVERT,
                            System.Drawing.Drawing2D.SmoothingMode.HighQuality,
                            LinearGradientMode.Horizontal
                        );
                        RR_.DrawRoundedRects(
                            ref g,
                            rOuterTab,
                            1,
                            RR_.TabRound_,
                            RR_.boolArySRRS_,
                            clrAry1,
                            0,
                            RoundRectType.NONE,
                            System.Drawing.Drawing2D.SmoothingMode.HighQuality,
                            LinearGradientMode.Horizontal
                        );
                        // A vertical line in the body colour over the tab's left edge joins it to
                        // the body.
                        g.DrawLine(new Pen(new SolidBrush(clr), 1),
                            new PointF(rOuterTab.Left, rOuterTab.Top + 1),
                            new PointF(rOuterTab.Left, rOuterTab.Bottom - 1));
                        g.DrawString("Project Explorer", f1, Brushes.Black, rOuterTab, vs1);
                    }
                }
            }
            catch (Exception ex)
            {
                LogComponent.logCritical(ex, MethodInfo.GetCurrentMethod().ToString());
                LogComponent.logStack(ex, "");
            }
        }

        /// <summary>
        /// The base paint runs first, then PaintMe draws over it.
        /// </summary>
        protected override void OnPaint(PaintEventArgs e)
        {
            base.OnPaint(e);
            System.Drawing.Graphics g = e.Graphics;
            PaintMe (g);
        }

        /// <summary>
        /// Low 16 bits as a signed value, so coordinates left of the control come out negative.
        /// Example: LParam 0x00280064 gives 100.
        /// </summary>
        private short LOWORD(int Lparam)
        {
            return (short)Lparam;
        }

        /// <summary>
        /// Signed high 16 bits; LParam 0x00280064 gives 40.
        /// </summary>
        private short HIWORD(int Lparam)
        {
            return (short)(Lparam >> 0x10);
        }

        /// <summary>
        /// Reached only for clicks WndProc did not drop. In top mode a left click first tries the
        /// add and close buttons. Otherwise it selects the header under the cursor, -1 when none
        /// was hit, and starts a drag for any header except the add tab. Other buttons only select
        /// a header that was hit.
        /// </summary>
        protected override void OnMouseDown(MouseEventArgs e)
        {
            try
            {
                if (e.Button == MouseButtons.Left)
                {
                    if (TabCount > 0)
                    {
                        // Caches the last header for the WM_LBUTTONUP test in WndProc.
                        rLastWnd_ = GetTabRect(TabCount - 1);
                    }
                    int xPos = e.X;
                    int yPos = e.Y;

                    if (IsTop_ && IsNewTabOrClosed(new Point(xPos, yPos)))
                    {
                        return;
                    }
                    IsLButton_ = true;
                    int tabIndex = FindTabPageIndex(new Point(xPos, yPos));
                    if (IsTop_)
                    {
                        SelectedIndex = tabIndex;
                        // check for draggable tabs
                        if ((tabIndex != -1) && (tabIndex != TabCount - 1))
                        {
                            // DoDragDrop runs the drag to completion, and OnDragOver does the
                            // reordering during it.
                            DoDragDrop(((ScinTabPage)TabPages[tabIndex]), DragDropEffects.All);
                        }
                    }
                }
                else
                {
                    int tabIndex = FindTabPageIndex(new Point(e.X, e.Y));
                    if (tabIndex != -1)
                    {
                        SelectedIndex = tabIndex;
                    }
                }
            }
            catch (Exception ex)
            {
                LogComponent.logCritical(ex, MethodInfo.GetCurrentMethod().ToString());
                LogComponent.logStack(ex, "");
            }
        }

        [StructLayout(LayoutKind.Sequential)]
        private struct NMHDR
        {
            public IntPtr hwndFrom;
            public uint idFrom;
            public uint code;
        }

        /// <summary>
        /// Reads a window's class name; WndProc uses it to recognise the native up-down control.
        /// </summary>
        [DllImport("User32", EntryPoint = "RealGetWindowClass", CallingConvention = CallingConvention.StdCall)]
        private static extern int RealGetWindowClass(IntPtr hwnd, StringBuilder pszType, int cchType);

        /// <summary>
        /// Used to move Scroller into this control's window.
        /// </summary>
        [DllImport("user32", EntryPoint = "SetParent")]
        private static extern IntPtr SetParent(IntPtr hWndChild, IntPtr hWndNewParent);

        /// <summary>
        /// Used to send WM_HSCROLL to this control.
        /// </summary>
        [DllImport("user32.dll", EntryPoint = "SendMessage")]
        static extern IntPtr SendMessage(IntPtr hWnd, int Msg, IntPtr wParam, IntPtr lParam);

        // Handle messages this class needs to handle first, before 
        // the OnMouseDown().  Like a "hit test" for Windows.
        protected override void WndProc(ref Message m)
        {
            try
            {
                // Setting m.Msg to 0 turns the message into WM_NULL before base.WndProc runs, so
                // neither the native control nor OnMouseDown acts on that click.
                switch (m.Msg)
                {
                    // LParam packs x in the low word and y in the high word.
                    case (int)0x201: //WM_LBUTTONDOWN = 0x0201,
                        Point ptLeftBtn = new Point(
                            LOWORD((int)m.LParam),
                            HIWORD((int)m.LParam));

                        if (IsTop_)
                        {
                            for (int i = 0; i < TabCount; i++)
                            {
                                // Clicks on the last tab's native area beyond its drawn 40 pixels
                                // are dropped, so that region behaves as empty strip.
                                if (i == TabCount - 1)
                                {
                                    rLastWnd_ = GetTabRect(i);
                                    if ((ptLeftBtn.X > (rLastWnd_.X + 40 + TabOffsetX_)) &&
                                        ptLeftBtn.X < rLastWnd_.X + rLastWnd_.Width + TabOffsetX_)
                                    {
                                        m.Msg = 0;
                                    }
                                }
                                else
                                {
                                    // A fixed box at the top left, TabOffsetX_ + 2 wide and 38
                                    // high, also drops clicks; the same box is tested once per
                                    // non-last tab.
                                    Rectangle rAvoid = new Rectangle(0, 0, 2 + TabOffsetX_, 38);
                                    if (rAvoid.Contains(ptLeftBtn))
                                    {
                                        m.Msg = 0;
                                    }
                                }
                            }
                        }
                        else
                        {
                            // Side mode: a click on the drawn project tab expands or collapses the
                            // project window through Parent_.Parent_ and still reaches the base
                            // handler; any other click is dropped.
                            Rectangle r1 = GetTabRect(0);
                            Rectangle rproj = new Rectangle(
                                new Point(r1.X, r1.Y + TabOffsetY_), new Size(r1.Size.Width, TabSizeWidth_));
                            if (rproj.Contains(ptLeftBtn))
                            {
                                if (Parent_.Parent_.ProjWin_.ProjWinTabState_ == TabState.EXPANDED)
                                {
                                    Parent_.Parent_.CollapseProjWindow();
                                }
                                else
                                {
                                    Parent_.Parent_.ExpandProjWindow();
                                }
                            }
                            else
                            {
                                m.Msg = 0;
                            }
                        }
                        break;

                    // The matching button-up over the same area is dropped too; with no tabs, the
                    // rectangle cached by the last button-down is used.
                    case (int)0x0202: //WM_LBUTTONUP = 0x0202,
                        Point ptUpBtn = new Point(
                            LOWORD((int)m.LParam),
                            HIWORD((int)m.LParam));
                        if (IsTop_)
                        {
                            if (TabCount > 0)
                            {
                                rLastWnd_ = GetTabRect(TabCount - 1);
                            }
                            if ((ptUpBtn.X > (rLastWnd_.X + 40 + TabOffsetX_)) &&
                                ptUpBtn.X < rLastWnd_.X + rLastWnd_.Width + TabOffsetX_)
                            {
                                m.Msg = 0;
                            }
                        }
                        break;

                    // Watches child window creation for the native up-down arrows the tab control
                    // uses for scrolling.
                    case (int)0x0210: //WM_PARENTNOTIFY = 0x0210
                        if ((m.WParam.ToInt32() & 0xFFFF) == 1 /* WM_CREATE */ )
                        {
                            // 16 characters hold the 15-character class name plus its terminator.
                            StringBuilder sb = new StringBuilder(16);
                            RealGetWindowClass(m.LParam, sb, 16);
                            if (sb.ToString() == "msctls_updown32")
                            {
                                // Any earlier wrapper is detached before the new handle is taken.
                                if (UpDown != null)
                                {
                                    UpDown.ReleaseHandle();
                                }
                                UpDown = new NativeUpDown();
                                UpDown.AssignHandle(m.LParam);
                                // Scroller becomes a child of this control and gets its size and
                                // position here; PaintMe repeats the same placement when the width
                                // changes.
                                SetParent(Scroller.Handle, this.Handle);
                                Scroller.Size = new System.Drawing.Size(30, 20);
                                Scroller.Location = new Point(ClientRectangle.Right - 40,
                                    ClientRectangle.Top +
                                    (DisplayRectangle.Top - ClientRectangle.Top - Scroller.Size.Height) / 2
                                );
                                Scroller.BackColor = Color.FromArgb(255, 180, 180, 180);
                            }
                        }
                        break;
                }
                // Every message, including those changed to 0, still reaches the base handler.
                base.WndProc(ref m);
            }
            catch (Exception ex)
            {
                LogComponent.logCritical(ex, MethodInfo.GetCurrentMethod().ToString());
                LogComponent.logStack(ex, "");
            }
        }
    }
}
