using System;
using System.Collections.Generic;
using System.Drawing;
using System.Drawing.Drawing2D;
using System.IO;
using System.Linq;
using System.Reflection;
using System.Text;
using System.Windows.Forms;

namespace TelnoNia
{
    /// <summary>
    /// The object view's state, its layout and painting, the mouse state machine, the per-stop
    /// rebuild of the stack, globals and watch views, and the heap and string-literal steps.
    /// </summary>
    public partial class ObjForm : Form
    {
        #region Fields

        public Form1 Parent_;
        public ObjectViewType ObjectViewType_;
        public ObjectViewPopState ObjViewPopState_;

        public VScrollBar Vsb_;
        public HScrollBar Hsb_;
        // one scroll unit covers this many drawing units
        public float VsbScale_;
        public float HsbScale_;

        // filled by Form1's yacc and globals callbacks, consumed by FinishCallback
        public List<SymbolData> SdQ_ = new List<SymbolData>();
        public List<SymbolData> GlobalsQ_ = new List<SymbolData>();
        public List<CallstackInfo> CallStack_ = new List<CallstackInfo>();
        public bool CallstackChangedSize_ = false;
        public StackDir StackDir_;

        // the read-only section of the debugged program, where its string literals live
        public uint ReadOnlyStartAddr_ = 0;
        public uint ReadOnlyEndAddr_ = 0;

        public DataRadix DataRadix_ = DataRadix.DECIMAL;
        public bool ShowAllPointerValuesAsArrow_ = true;

        public ArrayForm ArrayForm_;
        public bool ArrayFormAnchorVisible_ = true;
        public bool IsMouseInMemView_ = false;
        public bool DrawArrayRect_ = false;

        public MouseMovement MouseMovement_;
        public MemoryView LastMouseMoverMemView_;
        public MemoryView MemViewInvalidate_;
        public bool HideContextMenu_ = false;
        public bool NCRButton_ = false;
        public bool blnCntrlKeyDown = false;

        // repeats an array scroll while the left button is held on a scroll arrow
        public Timer LeftButtonTimer_;
        public bool IsLeftButtonTimerOn_ = false;
        private ScrollDirection LeftButtonScrollDir_ = ScrollDirection.NONE;

        // moves the nodes of an auto-arranged linked list step by step
        private Timer LinkedListTimer_;

        public Cursor HmoveCursor_;
        public MemoryStream HmoveMemoryStream_;
        public Brush BackgroundBrush_;
        public MessageFilter MFilter_;

        public int TotalPointers_ = 0;

        public TreeView ObjectBrowserTreeView_;

        // the C declarations tab's editor window
        public ScinWin SW_;
        public IntPtr hWndCDecl_ = IntPtr.Zero;

        // space between a pointer source and its target block when a linked list is arranged
        private const int LinkedListSpacing_ = 50;

        #endregion

        #region Geometry

        public RectangleF ScaleRectangle(RectangleF rUnscaled, float xscale, float yscale)
        {
            return new RectangleF(rUnscaled.X * xscale, rUnscaled.Y * yscale, rUnscaled.Width * xscale, rUnscaled.Height * yscale);
        }

        public Point PointF2PointConverter(PointF pt)
        {
            return new Point((int)Math.Round(pt.X), (int)Math.Round(pt.Y));
        }

        public void RestoreZoomScale()
        {
            try
            {
                XScale_ = 1;
                YScale_ = 1;
                DetermineMaxVSB_N_HSB();
                Invalidate();
            }
            catch (Exception ex)
            {
                LogComponent.logCritical(ex, MethodBase.GetCurrentMethod().ToString());
                LogComponent.logStack(ex, "");
            }
        }

        /// <summary>
        /// Toggles the view in or out of the group that moves with the dragged view.
        /// </summary>
        public void SetMemViewToSync(MemoryView mv)
        {
            SetMemViewToSync(mv, !mv.SyncWithCurrentlyMovingView_);
        }

        #endregion

        #region Layout

        /// <summary>
        /// Places the visible rows of a view one below the other from its position; the cells of
        /// a horizontal string run left to right on one line. The view's bounds follow the rows.
        /// </summary>
        private void LayoutMemoryView(MemoryView mv)
        {
            if (mv == null || mv.Tree_ == null || mv.CurrentView_ == null)
                return;

            int x = mv.Position_.X;
            int y = mv.Position_.Y;
            int rowX = x;
            float lineHeight = 0;
            bool inLine = false;

            foreach (ObjectRow or in mv.CurrentView_)
            {
                if (!or.ShowMe_)
                    continue;

                bool isVectorPoint = or.ObjRowIs_.IsVectorPoint_;

                if (or.ObjRowIs_.IsHorizontal_)
                {
                    or.PreDraw(or.Indent_, or.IndentSet_, rowX, y, isVectorPoint);
                    rowX += (int)Math.Ceiling(or.Size_.Width);
                    lineHeight = Math.Max(lineHeight, or.Size_.Height);
                    inLine = true;
                }
                else
                {
                    if (inLine)
                    {
                        y += (int)Math.Ceiling(lineHeight);
                        rowX = x;
                        lineHeight = 0;
                        inLine = false;
                    }
                    or.PreDraw(or.Indent_, or.IndentSet_, x, y, isVectorPoint);
                    y += (int)Math.Ceiling(or.Size_.Height);
                }

                // a collapsed view shows its title bar only
                if (mv.IsCollapsed_)
                    break;
            }

            mv.SetBounds(mv.Tree_.IsHorizontal_);
        }

        private bool IsShown(MemoryView mv)
        {
            return mv.Order_ > -1 && OrderedMemTreeL_.Contains(mv);
        }

        public void PredrawGlobals()
        {
            try
            {
                foreach (MemoryView mv in GlobalsMemTreeL_)
                {
                    mv.SetPosition(new Point(DefaultGlobalsHOff_, DefaultGlobalsVOff_));
                    LayoutMemoryView(mv);
                }
            }
            catch (Exception ex)
            {
                LogComponent.logCritical(ex, MethodBase.GetCurrentMethod().ToString());
                LogComponent.logStack(ex, "");
            }
        }

        /// <summary>
        /// Stack frames sit in one column below the globals, the current frame on top. The locals
        /// view shows one frame at a time, so each of its frames takes the top place.
        /// </summary>
        public void PredrawStack()
        {
            try
            {
                int y = DefaultStackVOff_;
                foreach (MemoryView g in GlobalsMemTreeL_)
                {
                    if (IsShown(g))
                        y = Math.Max(y, (int)g.Bounds_.Bottom + StackVSpace_);
                }

                foreach (MemoryView mv in StackMemTreeL_)
                {
                    if (ObjectViewType_ == ObjectViewType.LOCALS)
                    {
                        mv.SetPosition(new Point(DefaultStackHOff_, DefaultStackVOff_));
                        LayoutMemoryView(mv);
                        continue;
                    }

                    mv.SetPosition(new Point(DefaultStackHOff_, y));
                    LayoutMemoryView(mv);
                    y = (int)mv.Bounds_.Bottom + StackVSpace_;
                }
            }
            catch (Exception ex)
            {
                LogComponent.logCritical(ex, MethodBase.GetCurrentMethod().ToString());
                LogComponent.logStack(ex, "");
            }
        }

        /// <summary>
        /// Heap blocks and string literals keep the place they have (the user drags them), only
        /// their rows are laid out again.
        /// </summary>
        public void PredrawDynamic()
        {
            try
            {
                foreach (MemoryView mv in DynMemTreeL_)
                    LayoutMemoryView(mv);
                foreach (MemoryView mv in StringLitMemTreeL_)
                    LayoutMemoryView(mv);
            }
            catch (Exception ex)
            {
                LogComponent.logCritical(ex, MethodBase.GetCurrentMethod().ToString());
                LogComponent.logStack(ex, "");
            }
        }

        /// <summary>
        /// After a string changed between its horizontal and vertical form its view has another
        /// size, so it is pushed clear of the views it now overlaps.
        /// </summary>
        public void PredrawDynamicStringRep()
        {
            try
            {
                PredrawDynamic();
                foreach (DynamicMemoryView dmv in DynMemTreeL_.ToList())
                {
                    if (dmv.StringRepChange_)
                    {
                        dmv.StringRepChange_ = false;
                        if (IsShown(dmv))
                            MemMovementTop(dmv);
                    }
                }
                DetermineMaxVSB_N_HSB();
            }
            catch (Exception ex)
            {
                LogComponent.logCritical(ex, MethodBase.GetCurrentMethod().ToString());
                LogComponent.logStack(ex, "");
            }
        }

        private void PredrawWatchlist()
        {
            foreach (MemoryView mv in WatchlistMemTreeL_)
            {
                mv.SetPosition(new Point(DefaultStackHOff_, DefaultStackVOff_));
                LayoutMemoryView(mv);
            }
        }

        /// <summary>
        /// Lays out every view. With arrange set, heap blocks still at their default place are put
        /// right of the globals and stack and pushed clear of the views they overlap.
        /// </summary>
        public void PredrawMemoryViews(bool arrange = true)
        {
            try
            {
                PredrawGlobals();
                PredrawStack();
                PredrawWatchlist();

                List<MemoryView> fresh = new List<MemoryView>();
                if (arrange)
                {
                    foreach (MemoryView mv in DynMemTreeL_)
                        if (mv.Position_.X == DefaultDynamicHOff_)
                            fresh.Add(mv);
                    PositionDynamicMemory();
                }

                PredrawDynamic();

                foreach (MemoryView mv in fresh)
                {
                    if (IsShown(mv))
                        MemMovementTop(mv);
                }

                DetermineNormClientRect();
            }
            catch (Exception ex)
            {
                LogComponent.logCritical(ex, MethodBase.GetCurrentMethod().ToString());
                LogComponent.logStack(ex, "");
            }
        }

        /// <summary>
        /// Auto arrange: every heap block goes back to its default place and is arranged again.
        /// </summary>
        public void ResetDynamicMemPositions()
        {
            try
            {
                foreach (MemoryView mv in DynMemTreeL_)
                {
                    mv.SetPosition(new Point(DefaultDynamicHOff_, DefaultDynamicVOff_));
                    mv.SetBounds(mv.Tree_.IsHorizontal_);
                }
                PredrawMemoryViews();
                DetermineMaxVSB_N_HSB();
                Invalidate();
            }
            catch (Exception ex)
            {
                LogComponent.logCritical(ex, MethodBase.GetCurrentMethod().ToString());
                LogComponent.logStack(ex, "");
            }
        }

        /// <summary>
        /// Lines the nodes of the linked list up in a row right of its head, then lets the timer
        /// move them there.
        /// </summary>
        public void AutoArrangeLinkedList()
        {
            try
            {
                BuildLinkedListGraphs();
                LLChangeList_.Clear();
                if (LinkedListGraph_.Count == 0)
                    return;

                MemoryView head = LinkedListGraph_[0];
                int x = head.Position_.X;
                int y = head.Position_.Y;
                foreach (DynamicMemoryView dmv in LinkedListGraph_)
                {
                    LLChangeList_.Add(new NodeToChange(dmv, new Point(x, y)));
                    x += (int)dmv.Bounds_.Width + LinkedListSpacing_ + TotalPointers_ * 2;
                }

                if (LinkedListTimer_ == null)
                {
                    LinkedListTimer_ = new Timer();
                    LinkedListTimer_.Interval = 20;
                    LinkedListTimer_.Tick += (s, e) => LinkedListTimerProc();
                }
                LinkedListTimer_.Start();
            }
            catch (Exception ex)
            {
                LogComponent.logCritical(ex, MethodBase.GetCurrentMethod().ToString());
                LogComponent.logStack(ex, "");
            }
        }

        /// <summary>
        /// One animation step: each node moves a quarter of its remaining way (at least a pixel).
        /// When all have arrived the list is emptied and the timer stops.
        /// </summary>
        public void LinkedListTimerProc()
        {
            try
            {
                bool done = true;
                foreach (NodeToChange n in LLChangeList_)
                {
                    Point p = n.Dmv_.Position_;
                    int dx = n.TargetPos_.X - p.X;
                    int dy = n.TargetPos_.Y - p.Y;
                    if (dx == 0 && dy == 0)
                    {
                        n.Dmv_.IsAnimating_ = false;
                        continue;
                    }

                    done = false;
                    n.Dmv_.IsAnimating_ = true;
                    int sx = dx / 4;
                    int sy = dy / 4;
                    if (sx == 0) sx = Math.Sign(dx);
                    if (sy == 0) sy = Math.Sign(dy);
                    n.Dmv_.SetPosition(new Point(p.X + sx, p.Y + sy));
                    n.Dmv_.SetBounds(n.Dmv_.Tree_.IsHorizontal_);
                }

                PredrawMemoryViews(false);
                if (done)
                {
                    if (LinkedListTimer_ != null)
                        LinkedListTimer_.Stop();
                    LLChangeList_.Clear();
                    DetermineMaxVSB_N_HSB();
                }
                Invalidate();
            }
            catch (Exception ex)
            {
                LogComponent.logCritical(ex, MethodBase.GetCurrentMethod().ToString());
                LogComponent.logStack(ex, "");
            }
        }

        #endregion

        #region Painting

        protected override void OnPaint(PaintEventArgs e)
        {
            try
            {
                Graphics g = e.Graphics;
                g.FillRectangle(BackgroundBrush_, ClientRectangle);

                if (ObjectViewType_ == ObjectViewType.CDECL || ObjectViewType_ == ObjectViewType.OBJECTBROWSER)
                    return;

                if (OrderedMemTreeL_.Count == 0)
                {
                    DrawBackgroundText(g);
                    return;
                }

                g.SmoothingMode = SmoothingMode.HighQuality;
                g.TextRenderingHint = System.Drawing.Text.TextRenderingHint.AntiAlias;
                g.ScaleTransform(XScale_, YScale_);

                RectangleF visible = new RectangleF(0, 0, ClientRectangle.Width / XScale_, ClientRectangle.Height / YScale_);

                // back to front
                foreach (MemoryView mv in OrderedMemTreeL_.ToList())
                    DrawMemoryView(g, mv, visible);

                DrawPointerArrows(g);
                DrawArrayScroll(g);

                g.ResetTransform();
                DrawArrayFormAnchor(g);
                DrawStackMeter(g);
            }
            catch (Exception ex)
            {
                LogComponent.logCritical(ex, MethodBase.GetCurrentMethod().ToString());
                LogComponent.logStack(ex, "");
            }
        }

        private void DrawBackgroundText(Graphics g)
        {
            if (string.IsNullOrEmpty(BackgroundText_))
                return;
            using (Font f = new Font(ObjViewFontFace_, 10, FontStyle.Italic))
            using (StringFormat sf = new StringFormat())
            {
                sf.Alignment = StringAlignment.Center;
                sf.LineAlignment = StringAlignment.Center;
                g.DrawString(BackgroundText_, f, Brushes.WhiteSmoke, ClientRectangle, sf);
            }
        }

        private RectangleF NormalizedUnscaledBounds(MemoryView mv)
        {
            RectangleF r = mv.Bounds_;
            r.Location = Point2ScrollNorm(r.Location, 0, mv.IsPinned_);
            return r;
        }

        private void DrawMemoryView(Graphics g, MemoryView mv, RectangleF visible)
        {
            if (mv.Tree_ == null || mv.CurrentView_ == null)
                return;

            RectangleF bounds = NormalizedUnscaledBounds(mv);
            if (!bounds.IntersectsWith(visible) && !bounds.IsEmpty)
                return;

            foreach (ObjectRow or in mv.CurrentView_)
            {
                if (!or.ShowMe_ || or.Font_ == null || or.NameBrush_ == null)
                    continue;

                RectangleF r = new RectangleF(Point2ScrollNorm(or.Location_, 0, mv.IsPinned_), or.Size_);
                if (r.IntersectsWith(visible))
                    or.Draw(ref g, or.ObjRowIs_.IsVectorPoint_);

                if (mv.IsCollapsed_)
                    break;
            }

            // linked-list nodes and synced views get a coloured frame
            Color frame = Color.Empty;
            if (mv.HighlightBorder_ && CInColor_.clrSelected_ != null)
                frame = CInColor_.clrSelected_[mv.LinkedListColorIndex_ % CInColor_.clrSelected_.Length];
            else if (mv.SyncWithCurrentlyMovingView_)
                frame = Color.LightBlue;

            if (frame != Color.Empty)
            {
                using (Pen p = new Pen(frame, 3))
                {
                    RectangleF r = bounds;
                    r.Inflate(2, 2);
                    g.DrawRectangle(p, r.X, r.Y, r.Width, r.Height);
                }
            }
        }

        private bool IsRowDrawn(ObjectRow or)
        {
            return or.ParentMemoryView_ != null && IsShown(or.ParentMemoryView_);
        }

        // the visible row that stands for a row hidden in a collapsed parent
        private ObjectRow ShownRow(ObjectRow or)
        {
            ObjectRow r = or;
            while (r != null && !r.ShowMe_ && r.ClosestRightParent_ != null)
                r = r.ClosestRightParent_.Data_;
            if (r != null && r.ParentMemoryView_ != null && r.ParentMemoryView_.IsCollapsed_ && r.ParentMemoryView_.Tree_ != null)
                r = r.ParentMemoryView_.Tree_.Data_;
            return r;
        }

        /// <summary>
        /// Each pointer runs from the right end of its row to the left end of its target's row. A
        /// clicked pointer is drawn in its selection colour, a phantom one (an end hidden in a
        /// collapsed row) dashed.
        /// </summary>
        private void DrawPointerArrows(Graphics g)
        {
            if (!ShowAllPointerValuesAsArrow_)
                return;

            foreach (PointerPair pp in PointerPairsList_)
            {
                if (pp.Source_ == null || pp.Target_ == null)
                    continue;
                if (!IsRowDrawn(pp.Source_) || !IsRowDrawn(pp.Target_))
                    continue;

                ObjectRow src = ShownRow(pp.Source_);
                ObjectRow tgt = ShownRow(pp.Target_);
                if (src == null || tgt == null)
                    continue;

                PointF ps = new PointF(src.Location_.X + src.Size_.Width, src.Location_.Y + src.Size_.Height / 2);
                PointF pt = new PointF(tgt.Location_.X, tgt.Location_.Y + tgt.Size_.Height / 2);
                ps = Point2ScrollNorm(ps, 0, src.ParentMemoryView_.IsPinned_);
                pt = Point2ScrollNorm(pt, 0, tgt.ParentMemoryView_.IsPinned_);

                Color c = CInColor_.clrInActiveArrowDark_;
                float width = 1.5f;
                if ((pp.Type_ & PointerPairType.CLICKED) != 0 && CInColor_.clrSelected_ != null)
                {
                    c = CInColor_.clrSelected_[pp.Source_.SelectedColorIndex_ % CInColor_.clrSelected_.Length];
                    width = 2.5f;
                }
                else if ((pp.Type_ & PointerPairType.CHANGED) != 0)
                {
                    c = CInColor_.clrActiveArrowDark_;
                }
                if (c.A == 0)
                    c = Color.DimGray;

                using (Pen pen = new Pen(c, width))
                {
                    if ((pp.Type_ & PointerPairType.PHANTOMED) != 0)
                        pen.DashStyle = DashStyle.Dash;
                    pen.CustomEndCap = new AdjustableArrowCap(4, 5);

                    if (pt.X <= ps.X)
                    {
                        // a pointer within its view or back to the left loops round the right
                        // and comes into the target's right end
                        PointF pr = Point2ScrollNorm(new PointF(tgt.Location_.X + tgt.Size_.Width, tgt.Location_.Y + tgt.Size_.Height / 2), 0, tgt.ParentMemoryView_.IsPinned_);
                        float loop = Math.Max(ps.X, pr.X) + 40;
                        g.DrawBezier(pen, ps, new PointF(loop, ps.Y), new PointF(loop, pr.Y), pr);
                    }
                    else
                    {
                        float bend = Math.Max(30, (pt.X - ps.X) / 2);
                        g.DrawBezier(pen, ps, new PointF(ps.X + bend, ps.Y), new PointF(pt.X - bend, pt.Y), pt);
                    }
                }
            }
        }

        private void DrawArrayScroll(Graphics g)
        {
            if (DrawArrayRect_ && RectArrayElements_.Width > 0)
            {
                RectangleF r = RectArrayElements_;
                r.Location = Point2ScrollNorm(r.Location, 0, ArrayScroll_.MVArray_ != null && ArrayScroll_.MVArray_.IsPinned_);
                using (Pen p = new Pen(Color.FromArgb(200, 65, 135, 186), 2))
                    g.DrawRectangle(p, r.X, r.Y, r.Width, r.Height);
            }

            if (!ArrayScroll_.Visible_ || ArrayScroll_.ORTop_ == null || ArrayScroll_.ORBottom_ == null)
                return;

            // the strips are kept normalized but unscaled here, the transform scales them
            DrawScrollStrip(g, ArrayScroll_.TopScrollBounds_, true, ArrayScroll_.IsOverTop_);
            DrawScrollStrip(g, ArrayScroll_.BottomScrollBounds_, false, ArrayScroll_.IsOverBottom_);
        }

        private void DrawScrollStrip(Graphics g, RectangleF r, bool up, bool isOver)
        {
            if (r.Width <= 0)
                return;
            Color c = isOver ? Color.FromArgb(230, 255, 165, 0) : Color.FromArgb(160, 65, 135, 186);
            using (SolidBrush b = new SolidBrush(c))
            {
                g.FillRectangle(b, r);
                float cx = r.X + r.Width / 2;
                PointF[] tri = up
                    ? new PointF[] { new PointF(cx - 5, r.Y), new PointF(cx + 5, r.Y), new PointF(cx, r.Y - 5) }
                    : new PointF[] { new PointF(cx - 5, r.Bottom), new PointF(cx + 5, r.Bottom), new PointF(cx, r.Bottom + 5) };
                g.FillPolygon(b, tri);
            }
        }

        // a line from the array form to the array it shows
        private void DrawArrayFormAnchor(Graphics g)
        {
            if (!ArrayFormAnchorVisible_ || ArrayForm_ == null || !ArrayForm_.Visible || ArrayForm_.Tree_ == null)
                return;
            ObjectRow or = ShownRow(ArrayForm_.Tree_.Data_);
            if (or == null || !IsRowDrawn(or))
                return;

            PointF row = Point2ScrollNorm(new PointF(or.Location_.X + or.Size_.Width, or.Location_.Y + or.Size_.Height / 2), 0, or.ParentMemoryView_.IsPinned_);
            row = new PointF(row.X * XScale_, row.Y * YScale_);
            Point form = PointToClient(new Point(ArrayForm_.Left, ArrayForm_.Top + ArrayForm_.Height / 2));
            using (Pen p = new Pen(Color.FromArgb(180, 65, 135, 186), 1.5f))
            {
                p.DashStyle = DashStyle.Dot;
                g.DrawLine(p, row, form);
            }
        }

        // the small stack meter in the view, shown when the main form asks for it
        private void DrawStackMeter(Graphics g)
        {
            if (Parent_ == null || !Parent_.DrawIgStack_)
                return;
            if (ObjectViewType_ != ObjectViewType.LOCALS && ObjectViewType_ != ObjectViewType.EVERYTHING)
                return;

            RectangleF meter = new RectangleF(Point2ScrollNorm0(IggyStackPoint), IggyStackSize);
            g.FillRectangle(Brushes.DarkGray, meter);
            uint total = StackMeter_.Top_ > StackMeter_.Bottom_ ? StackMeter_.Top_ - StackMeter_.Bottom_ : StackMeter_.Bottom_ - StackMeter_.Top_;
            if (total > 0)
            {
                float used = Math.Abs((float)StackMeter_.Top_ - (float)StackMeter_.Pos_) / total;
                used = Math.Min(1, Math.Max(0, used));
                RectangleF r = new RectangleF(meter.X, meter.Y, meter.Width, meter.Height * used);
                g.FillRectangle(Brushes.SteelBlue, r);
            }
            g.DrawRectangle(Pens.Black, meter.X, meter.Y, meter.Width, meter.Height);
        }

        #endregion

        #region Mouse

        public void ProcessLeftButtonDown(Point p, MouseMovement mm)
        {
            try
            {
                mm.Reset();
                mm.AddState(MouseState.LEFT_BUTTON_DOWN);
                mm.SetLButtonPoint(p);
                mm.PrevPoint_ = p;
                mm.IsMove_ = false;

                mm.Mv_ = MemOnClick(p);
                SetMouseMovementMv(mm);

                if (mm.Mv_ == null)
                {
                    Invalidate();
                    return;
                }

                // the border strips come first, the right one resizes the view
                if (SetBorderStatus(mm, p))
                {
                    SetBorderCursor(mm);
                    return;
                }

                ObjectRow or = new ObjectRow();
                IsOverObjectRow(mm, p, ref or);

                if (IsPointOverTitleBar(mm, p))
                {
                    bool overButton = IsPointOverCollapseButton(mm, p, true);
                    if (!overButton)
                        overButton = IsPointOverCloseButton(mm, p, true);
                    if (!overButton && (Control.ModifierKeys & Keys.Control) == 0)
                        mm.AddState(MouseState.OVER_TITLE_BAR);
                    Invalidate();
                    return;
                }

                // a press on a column bar starts resizing the columns
                ProcessSliderBars(mm, p, 1);
                if (mm.CheckState(MouseState.OVER_SLIDER_BAR))
                    return;

                if (ClickArrayScroll(new PointF(p.X, p.Y), mm, true))
                    return;

                ObjLButtonDown(new PointF(p.X, p.Y), mm);
            }
            catch (Exception ex)
            {
                LogComponent.logCritical(ex, MethodBase.GetCurrentMethod().ToString());
                LogComponent.logStack(ex, "");
            }
        }

        /// <summary>
        /// Returns false when the move needs no further handling. With the left button held it
        /// drives the state the press started (pan, column slide, right border, title drag);
        /// otherwise it tracks what the mouse is over.
        /// </summary>
        public bool ProcessMouseMovement(Point p, MouseMovement mm, int wParam)
        {
            try
            {
                bool leftButton = (wParam & 0x0001) != 0;
                mm.DeltaPoint_ = SetDeltaPoint(p, mm);

                if (leftButton && mm.CheckState(MouseState.PANNING))
                {
                    ProcessPanningState(p, mm, wParam);
                }
                else if (leftButton && mm.CheckState(MouseState.LEFT_BUTTON_DOWN))
                {
                    if (mm.CheckState(MouseState.OVER_SLIDER_BAR) || mm.CheckState(MouseState.SLIDING))
                        ProcessSlideState(p, mm, wParam);
                    else if (mm.CheckState(MouseState.OVER_RIGHT_BORDER) && mm.Mv_ != null)
                        ProcessRightBorderState(p, mm, wParam);
                    else if (mm.CheckState(MouseState.OVER_TITLE_BAR) && mm.Mv_ != null)
                        ProcessTitleBarState(p, mm, wParam);
                    else if (DoStartPan(p, mm))
                        StartPan(p, mm);
                }
                else
                {
                    if (!leftButton && mm.CheckState(MouseState.LEFT_BUTTON_DOWN | MouseState.PANNING))
                        mm.Reset();
                    ProcessHover(p, mm);
                }

                mm.PrevPoint_ = p;
            }
            catch (Exception ex)
            {
                LogComponent.logCritical(ex, MethodBase.GetCurrentMethod().ToString());
                LogComponent.logStack(ex, "");
            }
            return true;
        }

        private void ProcessHover(Point p, MouseMovement mm)
        {
            bool invalidateIt = false;
            MemoryView mv = IsMouseOverOrderedMemoryView(new PointF(p.X, p.Y), ref invalidateIt);

            if (mv != mm.Mv_)
                mm.ClearMouseOverObjectRows();
            mm.Mv_ = mv;
            SetMouseMovementMv(mm);

            if (mv == null)
            {
                ObjectRow none = new ObjectRow();
                IsOverObjectRow(mm, new PointF(p.X, p.Y), ref none);
                if (IsMouseInMemView_)
                    invalidateIt = true;
                IsMouseInMemView_ = false;
                Cursor = Cursors.Arrow;
            }
            else
            {
                IsMouseInMemView_ = true;
                LastMouseMoverMemView_ = mv;

                ObjectRow or = null;
                ObjectRow hit = new ObjectRow();
                if (IsOverObjectRow(mm, new PointF(p.X, p.Y), ref hit))
                    or = hit;

                if (or != null && ((IsObjectRowArray(or) && !or.ObjRowIs_.IsHorizontal_) || IsArrayElementChild(or)))
                {
                    ObjectRow head = FindUptreeVectorPoint(or);
                    if (head.Sd_.Idx_ == -2 && head.ShowChildren_)
                    {
                        ArrayScroll_.Parent_ = this;
                        ArrayScroll_.MVArray_ = mv;
                        ArrayScroll_.ORMouseOver_ = or;
                        if (!TimerMouseOverArray_.Enabled)
                            TimerMouseOverArray_.Enabled = true;
                        UpdateArrayScrollUpDownObjRows();
                    }
                }

                if (ArrayScroll_.IsUsed_)
                {
                    bool top = ArrayScroll_.TopScrollBoundsScaled_.Contains(p);
                    bool bottom = ArrayScroll_.BottomScrollBoundsScaled_.Contains(p);
                    if (top != ArrayScroll_.IsOverTop_ || bottom != ArrayScroll_.IsOverBottom_)
                        invalidateIt = true;
                    ArrayScroll_.IsOverTop_ = top;
                    ArrayScroll_.IsOverBottom_ = bottom;
                }

                if (SetBorderStatus(mm, p))
                    SetBorderCursor(mm);
                else
                    CursorSelect(FindSliderBarPosition(mm, p));
                invalidateIt = true;
            }

            if (invalidateIt)
                Invalidate();
        }

        #endregion

        #region Arrays

        /// <summary>
        /// A press on the array's top or bottom scroll strip scrolls it one element and, while the
        /// button stays down, again and again; the release only ends the repeat.
        /// </summary>
        public bool ClickArrayScroll(PointF pt, MouseMovement mm, bool LButtonDown)
        {
            try
            {
                if (!ArrayScroll_.IsUsed_ || ArrayScroll_.ORTop_ == null || ArrayScroll_.ORBottom_ == null)
                    return false;

                ScrollDirection dir = ScrollDirection.NONE;
                if (ArrayScroll_.TopScrollBoundsScaled_.Contains(pt))
                    dir = ScrollDirection.UP;
                else if (ArrayScroll_.BottomScrollBoundsScaled_.Contains(pt))
                    dir = ScrollDirection.DOWN;

                if (dir == ScrollDirection.NONE)
                    return false;

                if (!LButtonDown)
                    return true;

                ScrollArrayScrollHead(dir);

                LeftButtonScrollDir_ = dir;
                LeftButtonTimer_ = new Timer();
                LeftButtonTimer_.Interval = 400;
                LeftButtonTimer_.Tick += LeftButtonTimer_Tick;
                LeftButtonTimer_.Start();
                IsLeftButtonTimerOn_ = true;
                return true;
            }
            catch (Exception ex)
            {
                LogComponent.logCritical(ex, MethodBase.GetCurrentMethod().ToString());
                LogComponent.logStack(ex, "");
            }
            return false;
        }

        private void LeftButtonTimer_Tick(object sender, EventArgs e)
        {
            if (!IsLeftButtonTimerOn_ || sender != LeftButtonTimer_)
            {
                ((Timer)sender).Stop();
                return;
            }
            LeftButtonTimer_.Interval = 100;
            ScrollArrayScrollHead(LeftButtonScrollDir_);
        }

        private void ScrollArrayScrollHead(ScrollDirection dir)
        {
            ObjectRow head = FindUptreeVectorPoint(ArrayScroll_.ORTop_);
            if (head == null || head.Tree_ == null)
                return;
            PrepScrollArray(head.Tree_, dir, ArrayForm_ != null && ArrayForm_.Visible && ArrayForm_.Tree_ == head.Tree_);
        }

        /// <summary>
        /// Finds the first and last visible rows of the array under the mouse and puts the scroll
        /// strips on them.
        /// </summary>
        public void UpdateArrayScrollUpDownObjRows()
        {
            try
            {
                if (ArrayScroll_.MVArray_ == null || ArrayScroll_.ORMouseOver_ == null)
                    return;

                ArrayScroll_.Parent_ = this;
                ArrayScroll_.ORTop_ = null;
                ArrayScroll_.ORBottom_ = null;
                FindTopAndBottomVisibleArrayNodes(ArrayScroll_.ORMouseOver_, ref ArrayScroll_.ORBottom_,
                    ref ArrayScroll_.ORTop_, ArrayScroll_.MVArray_.CurrentView_);

                if (ArrayScroll_.ORTop_ == null || ArrayScroll_.ORBottom_ == null || ArrayScroll_.ORTop_.FieldLocationsNorm_ == null)
                {
                    ArrayScroll_.IsUsed_ = false;
                    ArrayScroll_.Visible_ = false;
                    return;
                }

                ArrayScroll_.SetBounds(ScaleRectangle);
                ArrayScroll_.IsUsed_ = true;
                ArrayScroll_.Visible_ = !IsEntireArrayVisible(ArrayScroll_.ORTop_);

                RectangleF top = new RectangleF(ArrayScroll_.ORTop_.Location_, ArrayScroll_.ORTop_.Size_);
                RectangleF bottom = new RectangleF(ArrayScroll_.ORBottom_.Location_, ArrayScroll_.ORBottom_.Size_);
                RectArrayElements_ = RectangleF.Union(top, bottom);
                DrawArrayRect_ = true;
                Invalidate();
            }
            catch (Exception ex)
            {
                LogComponent.logCritical(ex, MethodBase.GetCurrentMethod().ToString());
                LogComponent.logStack(ex, "");
            }
        }

        public void UpdateArrayScrollsOutOfArray()
        {
            if (ArrayScroll_.IsUsed_ || DrawArrayRect_ || TimerMouseOverArray_.State_ != -1)
                ClearArrayScrolls(true);
        }

        public void ClearArrayScrolls(bool invalidate = true)
        {
            try
            {
                ArrayScroll_.IsUsed_ = false;
                ArrayScroll_.Visible_ = false;
                ArrayScroll_.IsOverTop_ = false;
                ArrayScroll_.IsOverBottom_ = false;
                ArrayScroll_.ORTop_ = null;
                ArrayScroll_.ORBottom_ = null;
                ArrayScroll_.ORMouseOver_ = null;
                ArrayScroll_.MVArray_ = null;
                ArrayScroll_.TopScrollBounds_ = RectangleF.Empty;
                ArrayScroll_.BottomScrollBounds_ = RectangleF.Empty;
                ArrayScroll_.TopScrollBoundsScaled_ = RectangleF.Empty;
                ArrayScroll_.BottomScrollBoundsScaled_ = RectangleF.Empty;
                TimerMouseOverArray_.Enabled = false;
                RectArrayElements_ = new RectangleF(-1, -1, 0, 0);
                DrawArrayRect_ = false;
                if (invalidate)
                    Invalidate();
            }
            catch (Exception ex)
            {
                LogComponent.logCritical(ex, MethodBase.GetCurrentMethod().ToString());
                LogComponent.logStack(ex, "");
            }
        }

        #endregion

        #region Stop

        private TreeInfo CreateTreeInfo(List<SymbolData> sdq, string title, MemoryViewType type, MemoryView parent, ObjRowPrototypes orp)
        {
            TreeInfo ti = new TreeInfo();
            ti.ObjectRowInfo_ = new ObjectRowInfo();
            FieldInfo[] fi = CreateObjRowFields(orp, true);
            float[] widths = new float[fi.Length];
            for (int i = 0; i < fi.Length; i++)
                widths[i] = fi[i].Percentage_ * DefaultViewWidth_;
            ti.ObjectRowInfo_.FieldInfo_ = fi;
            ti.ObjectRowInfo_.Fields_ = widths;
            ti.FieldTypes_ = orp;
            ti.Size_ = new SizeF(DefaultViewWidth_, 20);
            ti.ShowMe_ = true;
            ti.SdQ_ = sdq;
            ti.ShowChildren_ = false;
            ti.DrawHeaderBar_ = title != null;
            ti.TitleString_ = title;
            ti.Horizontal_ = false;
            ti.ProportionalSizing_ = true;
            ti.IsDynamic_ = type == MemoryViewType.DYNAMIC;
            ti.IsMemoryLeak_ = false;
            ti.MemoryViewType_ = type;
            ti.ParentMemoryView_ = parent;
            ti.Parent_ = this;
            ti.FontFace_ = ObjViewFontFace_;
            ti.FontSize_ = ObjViewFontSize_;
            ti.ClosestRightParent_ = null;
            return ti;
        }

        private const float DefaultViewWidth_ = 500;

        private static void AddressRange(List<SymbolData> sdq, out uint min, out uint max)
        {
            min = uint.MaxValue;
            max = 0;
            foreach (SymbolData sd in sdq)
            {
                if (sd.IsFunction_)
                    continue;
                if (sd.Address_ < min) min = sd.Address_;
                if (sd.Address_ > max) max = sd.Address_;
            }
            if (min > max)
                min = max = 0;
        }

        // the rows of a view as they were before this stop, for marking what changed
        private static Dictionary<string, List<ObjectRow>> RowsByTitle(List<MemoryView> views)
        {
            Dictionary<string, List<ObjectRow>> d = new Dictionary<string, List<ObjectRow>>();
            foreach (MemoryView mv in views)
            {
                if (mv.Tree_ == null || mv.MappedView_ == null)
                    continue;
                string key = mv.Tree_.Data_.Sd_.Symbol_ + "#" + mv.Tree_.Data_.Sd_.CallstackPos_;
                if (!d.ContainsKey(key))
                    d.Add(key, mv.MappedView_.Values.ToList());
            }
            return d;
        }

        /// <summary>
        /// Rebuilds the views for a stop from the symbols the callbacks delivered: the globals
        /// view, one stack view per frame (the current frame first) and the watch list, marks the
        /// values that changed since the last stop, keeps the clicked pointers and the watched
        /// variables, and puts the views on display as this tab shows them.
        /// </summary>
        public void FinishCallback()
        {
            try
            {
                if (ObjectViewType_ == ObjectViewType.CDECL || ObjectViewType_ == ObjectViewType.OBJECTBROWSER)
                    return;

                Dictionary<string, List<ObjectRow>> oldRows = RowsByTitle(StackMemTreeL_.Concat(GlobalsMemTreeL_).ToList());
                List<string> clickedKeys = ClickSet_.Select(o => o.Sd_.Key_).ToList();
                List<string> pressedKeys = new List<string>();
                foreach (MemoryView mv in StackMemTreeL_.Concat(GlobalsMemTreeL_))
                    if (mv.MappedView_ != null)
                        foreach (ObjectRow or in mv.MappedView_.Values)
                            if (or.RightLandingPad_.IsPressed_)
                                pressedKeys.Add(or.Sd_.Key_);
                List<SymbolData> watched = WatchedSymbols();
                List<ObjectRow> oldWatchRows = WatchlistMemTreeL_.Count > 0 && WatchlistMemTreeL_[0].MappedView_ != null ? WatchlistMemTreeL_[0].MappedView_.Values.ToList() : new List<ObjectRow>();
                int oldFrames = StackMemTreeL_.Count;

                ClearArrayScrolls(false);
                ClearOrderedMemList();
                MouseMovement_.ClearAllMembers();
                LastMouseOverOR_.LastOR_ = null;
                ChangeSet_ = new List<ObjectRow>();
                ClickSet_ = new HashSet<ObjectRow>();
                ClickedAddressStack_ = new Dictionary<uint, Vector<ObjectRow>>();
                ClickedColorMap_ = new Dictionary<uint, ColorMap>();

                // globals
                GlobalsMemTreeL_ = new List<MemoryView>();
                if (GlobalsQ_ != null && GlobalsQ_.Count > 0)
                {
                    GlobalsMemoryView gmv = new GlobalsMemoryView(DefaultGlobalsHOff_, DefaultGlobalsVOff_, PredrawGlobals, Point2ScrollNorm, this);
                    uint min, max;
                    AddressRange(GlobalsQ_, out min, out max);
                    gmv.CreateTree(CreateTreeInfo(Parent_ != null ? Parent_.CloneSymbolDataQueue(GlobalsQ_) : GlobalsQ_, "Globals", MemoryViewType.GLOBAL, gmv, ObjRowPrototypes.ANVTL), min, max);
                    GlobalsMemTreeL_.Add(gmv);
                }

                // the stack, one view per frame, the innermost frame first
                StackMemTreeL_ = new List<MemoryView>();
                CallStack_ = new List<CallstackInfo>();
                List<SymbolData> sdq = SdQ_ ?? new List<SymbolData>();
                List<int> frames = sdq.Select(s => (int)s.CallstackPos_).Distinct().OrderByDescending(i => i).ToList();
                foreach (int pos in frames)
                {
                    SymbolData fn = sdq.FirstOrDefault(s => s.CallstackPos_ == pos && s.IsFunction_);
                    List<SymbolData> locals = sdq.Where(s => s.CallstackPos_ == pos && !s.IsFunction_).Select(s => s.Clone()).ToList();
                    string name = fn != null ? fn.Symbol_ : (locals.Count > 0 ? locals[0].FunctionScope_ : string.Empty);
                    // the function's own record leads its frame and becomes the title
                    if (fn != null)
                        locals.Insert(0, fn.Clone());

                    CallstackMemoryView cmv = new CallstackMemoryView(DefaultStackHOff_, DefaultStackVOff_, PredrawStack, Point2ScrollNorm, this);
                    uint min, max;
                    AddressRange(locals, out min, out max);
                    cmv.CreateTree(CreateTreeInfo(locals, name, MemoryViewType.STACK, cmv, ObjRowPrototypes.ANVTL), min, max);
                    if (fn == null && cmv.Tree_ != null && cmv.Tree_.Data_ != null && cmv.Tree_.Data_.ObjRowIs_.IsTitleBar_)
                    {
                        cmv.Tree_.Data_.Sd_.IsFunction_ = true;
                        cmv.Tree_.Data_.Sd_.CallstackPos_ = (sbyte)pos;
                        cmv.Tree_.Data_.Sd_.FunctionScope_ = name;
                        cmv.Tree_.Data_.Sd_.CreateKey();
                    }
                    StackMemTreeL_.Add(cmv);
                }
                CallstackChangedSize_ = oldFrames != StackMemTreeL_.Count;

                // what changed since the last stop
                foreach (MemoryView mv in StackMemTreeL_.Concat(GlobalsMemTreeL_))
                {
                    if (mv.Tree_ == null || mv.MappedView_ == null)
                        continue;
                    string key = mv.Tree_.Data_.Sd_.Symbol_ + "#" + mv.Tree_.Data_.Sd_.CallstackPos_;
                    if (oldRows.ContainsKey(key))
                        DiffTrees(mv.MappedView_.Values.ToList(), oldRows[key], ref ChangeSet_);
                }

                // the watch list keeps what it watched, with this stop's values
                WatchlistMemTreeL_ = new List<MemoryView>();
                if (ObjectViewType_ == ObjectViewType.WATCHLIST)
                {
                    CreateWatchlist(watched);
                    DiffTrees(WatchlistMemTreeL_[0].MappedView_.Values.ToList(), oldWatchRows, ref ChangeSet_);
                }

                // clicked variables and pressed landing pads stay as they were
                foreach (MemoryView mv in StackMemTreeL_.Concat(GlobalsMemTreeL_))
                {
                    if (mv.MappedView_ == null)
                        continue;
                    foreach (ObjectRow or in mv.MappedView_.Values)
                    {
                        if (clickedKeys.Contains(or.Sd_.Key_))
                            or.SetClick(true);
                        if (pressedKeys.Contains(or.Sd_.Key_))
                            or.RightLandingPad_.IsPressed_ = true;
                    }
                }

                // what this tab shows
                switch (ObjectViewType_)
                {
                    case ObjectViewType.EVERYTHING:
                        foreach (MemoryView mv in GlobalsMemTreeL_)
                            MemInsertAtEnd(mv);
                        foreach (MemoryView mv in StackMemTreeL_)
                            MemInsertAtEnd(mv);
                        foreach (MemoryView mv in DynMemTreeL_)
                            MemInsertAtEnd(mv);
                        break;
                    case ObjectViewType.GLOBALS:
                        foreach (MemoryView mv in GlobalsMemTreeL_)
                            MemInsertAtEnd(mv);
                        break;
                    case ObjectViewType.DYNAMIC:
                        foreach (MemoryView mv in DynMemTreeL_)
                            MemInsertAtEnd(mv);
                        break;
                    case ObjectViewType.LOCALS:
                        // JumpToFunction puts the chosen frame up
                        CallstackIndex_ = -1;
                        foreach (MemoryView mv in DynMemTreeL_)
                            mv.Order_ = -1;
                        JumpToFunction(-1);
                        break;
                    case ObjectViewType.WATCHLIST:
                        foreach (MemoryView mv in WatchlistMemTreeL_)
                            MemInsertAtEnd(mv);
                        break;
                }

                ConstructPointerGraph();
                SetFunctionFocus();
                PredrawMemoryViews();
                DropButtonManager_.Initialize(OrderedMemTreeL_);
                FillFunctionList();
                Invalidate();
            }
            catch (Exception ex)
            {
                LogComponent.logCritical(ex, MethodBase.GetCurrentMethod().ToString());
                LogComponent.logStack(ex, "");
            }
        }

        /// <summary>
        /// The main window's callstack box lists the frames, the current one first; picking one
        /// shows it in the locals view and scrolls the everything view to it.
        /// </summary>
        private void FillFunctionList()
        {
            if (Parent_ == null || Parent_.cmbFunctionList == null)
                return;
            if (ObjectViewType_ != ObjectViewType.LOCALS && ObjectViewType_ != ObjectViewType.EVERYTHING)
                return;

            if (!IsFunctionListHooked_)
            {
                Parent_.cmbFunctionList.SelectedIndexChanged += CmbFunctionList_SelectedIndexChanged;
                IsFunctionListHooked_ = true;
            }

            if (ObjectViewType_ != ObjectViewType.LOCALS)
                return;

            IsFillingFunctionList_ = true;
            Parent_.cmbFunctionList.Items.Clear();
            for (int i = 0; i < StackMemTreeL_.Count; i++)
                Parent_.cmbFunctionList.Items.Add(StackMemTreeL_[i].Tree_.Data_.Sd_.Symbol_ + " (" + i.ToString() + ")");
            if (StackMemTreeL_.Count > 0)
                Parent_.cmbFunctionList.SelectedIndex = 0;
            IsFillingFunctionList_ = false;
        }

        private bool IsFunctionListHooked_ = false;
        private static bool IsFillingFunctionList_ = false;

        private void CmbFunctionList_SelectedIndexChanged(object sender, EventArgs e)
        {
            try
            {
                if (IsFillingFunctionList_ || Parent_.cmbFunctionList.SelectedIndex < 0)
                    return;
                JumpToFunction(Parent_.cmbFunctionList.SelectedIndex);
                DetermineMaxVSB_N_HSB();
                Invalidate();
            }
            catch (Exception ex)
            {
                LogComponent.logCritical(ex, MethodBase.GetCurrentMethod().ToString());
                LogComponent.logStack(ex, "");
            }
        }

        // the top-level entries of the watch list
        private List<SymbolData> WatchedSymbols()
        {
            List<SymbolData> l = new List<SymbolData>();
            if (WatchlistMemTreeL_.Count == 0 || WatchlistMemTreeL_[0].MappedView_ == null)
                return l;
            foreach (ObjectRow or in WatchlistMemTreeL_[0].MappedView_.Values)
            {
                if (or.ObjRowIs_.IsTitleBar_ || or.ObjRowIs_.IsHeaderBar_ || or.ClosestRightParent_ != null)
                    continue;
                l.Add(or.Sd_.Clone());
            }
            return l;
        }

        /// <summary>
        /// The watch list is one view; each watched variable is looked up again in this stop's
        /// globals and frames, and one that has gone out of scope drops out.
        /// </summary>
        private void CreateWatchlist(List<SymbolData> watched)
        {
            MemoryView wmv = new MemoryView(DefaultStackHOff_, DefaultStackVOff_, MemoryViewType.WATCHLIST, () => PredrawMemoryViews(), Point2ScrollNorm, this);
            wmv.CreateTree(CreateTreeInfo(new List<SymbolData>(), "Watch List", MemoryViewType.WATCHLIST, wmv, ObjRowPrototypes.ANVTL), 0, 0);
            WatchlistMemTreeL_.Add(wmv);

            foreach (SymbolData sd in watched)
            {
                ObjectRow or = null;
                foreach (MemoryView mv in GlobalsMemTreeL_.Concat(StackMemTreeL_))
                {
                    if (mv.MappedView_ != null && mv.MappedView_.ContainsKey(sd.Key_))
                    {
                        or = mv.MappedView_[sd.Key_];
                        break;
                    }
                }
                if (or != null)
                    AddToWatchlist(or);
            }
        }

        #endregion

        #region Heap

        /// <summary>
        /// Drops the views of blocks that were freed, and every string-literal view: those are
        /// made again from the pointers of this stop.
        /// </summary>
        public void CollectGarbage(List<DynamicMemoryInfo> dynL)
        {
            try
            {
                HashSet<uint> live = new HashSet<uint>(dynL.Select(d => d.Ptr_));
                foreach (DynamicMemoryView dmv in DynMemTreeL_.ToList())
                {
                    if (dmv.Slmi_ == null && !dmv.Dmi_.IsStringLiteral_ && live.Contains(dmv.Dmi_.Ptr_))
                        continue;

                    if (dmv.Order_ > -1)
                        MemRemoveAt(dmv.Order_);
                    DynMemTreeL_.Remove(dmv);
                    LinkedListGraph_.Remove(dmv);
                    if (dmv.MappedView_ != null)
                        foreach (ObjectRow or in dmv.MappedView_.Values)
                            ClickSet_.Remove(or);
                }
            }
            catch (Exception ex)
            {
                LogComponent.logCritical(ex, MethodBase.GetCurrentMethod().ToString());
                LogComponent.logStack(ex, "");
            }
        }

        private bool IsReadOnlyAddress(uint addr)
        {
            return ReadOnlyEndAddr_ > ReadOnlyStartAddr_ && addr >= ReadOnlyStartAddr_ && addr < ReadOnlyEndAddr_;
        }

        // reads a NUL-terminated string; the length counts the NUL
        private unsafe string ReadString(uint addr, out uint size)
        {
            StringBuilder sb = new StringBuilder();
            size = 0;
            byte[] chunk = new byte[64];
            uint limit = ReadOnlyEndAddr_ > addr ? ReadOnlyEndAddr_ - addr : 4096;
            if (limit > 4096) limit = 4096;
            while (size < limit)
            {
                uint n = Math.Min((uint)chunk.Length, limit - size);
                fixed (byte* p = chunk)
                {
                    read_memory(addr + size, p, n);
                }
                for (int i = 0; i < n; i++)
                {
                    size++;
                    if (chunk[i] == 0)
                        return sb.ToString();
                    sb.Append((char)chunk[i]);
                }
            }
            return sb.ToString();
        }

        /// <summary>
        /// Every char pointer in the views that points into the read-only section gets a view of
        /// its string literal (one per address).
        /// </summary>
        public void CreateStringLiterals(List<MemoryView> memL, bool isVertical)
        {
            try
            {
                foreach (MemoryView mv in memL.ToList())
                {
                    if (mv.MappedView_ == null)
                        continue;
                    if (mv.MemoryViewType_ == MemoryViewType.DYNAMIC && ((DynamicMemoryView)mv).Slmi_ != null)
                        continue;

                    foreach (ObjectRow or in mv.MappedView_.Values.ToList())
                    {
                        SymbolData sd = or.Sd_;
                        if ((sd.ValType_ & 0xFF) != 2 || sd.IndirLevel_ != 1 || sd.Idx_ == -2 || sd.RawData_.Length < 4)
                            continue;

                        uint addr = BitConverter.ToUInt32(sd.RawData_, 0);
                        if (!IsReadOnlyAddress(addr))
                            continue;
                        if (DynMemTreeL_.Any(d => ((DynamicMemoryView)d).Dmi_.IsStringLiteral_ && ((DynamicMemoryView)d).Dmi_.Ptr_ == addr))
                            continue;

                        uint size;
                        string s = ReadString(addr, out size);
                        if (size == 0)
                            continue;

                        StringLiteralMemoryInfo slmi = new StringLiteralMemoryInfo();
                        slmi.HeadPtr_ = addr;
                        slmi.CurrentAddress_ = addr;
                        slmi.Length_ = (int)size;
                        slmi.Offset_ = 0;
                        slmi.StringLiteral_ = s;
                        slmi.IsStringLiteral_ = true;
                        slmi.IsVerticalString_ = isVertical;
                        slmi.ItemStorage_ = 1;

                        DynamicMemoryView dmv = CreateDynamicMemory(new DynamicMemoryInfo(addr, size, true), slmi, false, 0, -1);
                        if (dmv.Tree_ != null)
                            slmi.HeadData_ = dmv.Tree_.Data_;
                    }
                }
            }
            catch (Exception ex)
            {
                LogComponent.logCritical(ex, MethodBase.GetCurrentMethod().ToString());
                LogComponent.logStack(ex, "");
            }
        }

        /// <summary>
        /// Rebuilds a string literal's view in its other form (vertical: one row per character;
        /// horizontal: the characters side by side) in the same place.
        /// </summary>
        public void ModifyStringLiterals(DynamicMemoryView dmv, bool isVertical, int index)
        {
            try
            {
                if (dmv == null || dmv.Slmi_ == null)
                    return;

                int idx = DynMemTreeL_.IndexOf(dmv);
                if (idx == -1)
                    idx = index;
                if (idx < 0 || idx >= DynMemTreeL_.Count)
                    return;

                Point pos = dmv.Position_;
                StringLiteralMemoryInfo slmi = new StringLiteralMemoryInfo();
                slmi.HeadPtr_ = dmv.Slmi_.HeadPtr_;
                slmi.CurrentAddress_ = dmv.Slmi_.CurrentAddress_;
                slmi.Length_ = dmv.Slmi_.Length_;
                slmi.Offset_ = dmv.Slmi_.Offset_;
                slmi.StringLiteral_ = dmv.Slmi_.StringLiteral_;
                slmi.IsStringLiteral_ = dmv.Slmi_.IsStringLiteral_;
                slmi.ItemStorage_ = dmv.Slmi_.ItemStorage_;
                slmi.IsVerticalString_ = isVertical;
                int order = dmv.Order_;
                DynamicMemoryView ndmv = CreateDynamicMemory(dmv.Dmi_, slmi, order > -1, idx, order);
                if (order == -1)
                {
                    DynMemTreeL_.Remove(ndmv);
                    DynMemTreeL_.RemoveAt(idx);
                    DynMemTreeL_.Insert(idx, ndmv);
                }
                ndmv.SetPosition(pos);
                ndmv.StringRepChange_ = true;
                if (ndmv.Tree_ != null)
                    ndmv.Slmi_.HeadData_ = ndmv.Tree_.Data_;

                if (MouseMovement_.Mv_ == dmv)
                    MouseMovement_.Mv_ = ndmv;
            }
            catch (Exception ex)
            {
                LogComponent.logCritical(ex, MethodBase.GetCurrentMethod().ToString());
                LogComponent.logStack(ex, "");
            }
        }

        // the value of a pointer row
        private static bool PointerValue(ObjectRow or, out uint value)
        {
            value = 0;
            SymbolData sd = or.Sd_;
            if (sd.IndirLevel_ < 1 || sd.Idx_ == -2 || sd.IsFunction_ || sd.RawData_ == null || sd.RawData_.Length < 4)
                return false;
            value = BitConverter.ToUInt32(sd.RawData_, 0);
            return value != 0;
        }

        /// <summary>
        /// A heap block is leaked when no pointer reaches it from the stack or the globals,
        /// directly or through other blocks that are reached. Leaked blocks are flagged on the
        /// view and its title bar.
        /// </summary>
        public void DetectMemoryLeaks()
        {
            try
            {
                List<DynamicMemoryView> blocks = DynMemTreeL_.Cast<DynamicMemoryView>().Where(d => d.Slmi_ == null && !d.Dmi_.IsStringLiteral_).ToList();
                HashSet<DynamicMemoryView> reached = new HashSet<DynamicMemoryView>();
                Queue<MemoryView> todo = new Queue<MemoryView>();
                foreach (MemoryView mv in StackMemTreeL_.Concat(GlobalsMemTreeL_))
                    todo.Enqueue(mv);

                while (todo.Count > 0)
                {
                    MemoryView mv = todo.Dequeue();
                    if (mv.MappedView_ == null)
                        continue;
                    foreach (ObjectRow or in mv.MappedView_.Values)
                    {
                        uint ptr;
                        if (!PointerValue(or, out ptr))
                            continue;
                        foreach (DynamicMemoryView b in blocks)
                        {
                            if (reached.Contains(b) || b == mv)
                                continue;
                            if (ptr >= b.Dmi_.Ptr_ && ptr < b.Dmi_.Ptr_ + Math.Max(1u, b.Dmi_.Size_))
                            {
                                reached.Add(b);
                                todo.Enqueue(b);
                            }
                        }
                    }
                }

                foreach (DynamicMemoryView b in blocks)
                {
                    bool leak = !reached.Contains(b);
                    b.IsMemoryLeak_ = leak;
                    if (b.Tree_ != null && b.Tree_.Data_ != null)
                        b.Tree_.Data_.ObjRowIs_.IsMemoryLeak_ = leak;
                    if (b.MappedView_ != null)
                        foreach (ObjectRow or in b.MappedView_.Values)
                            or.ObjRowIs_.IsMemoryLeak_ = leak && or.ObjRowIs_.IsTitleBar_;
                }
            }
            catch (Exception ex)
            {
                LogComponent.logCritical(ex, MethodBase.GetCurrentMethod().ToString());
                LogComponent.logStack(ex, "");
            }
        }

        /// <summary>
        /// Builds the heap block's view tree from its decoded symbols: a titled block of rows, or
        /// for a horizontal string literal one line of characters without a title.
        /// </summary>
        public void PopulateDynamicTree(DynamicMemoryView dmv, List<SymbolData> sds, int valtype, int ptrLevel)
        {
            try
            {
                bool isString = dmv.Slmi_ != null;
                bool vertical = isString && dmv.Slmi_.IsVerticalString_;
                bool horizontal = isString && !vertical;

                int level = sds.Count > 0 ? sds[0].IndirLevel_ : Math.Max(0, ptrLevel);
                string title = horizontal ? null : GenerateDynamicTitle(dmv, valtype, GetDynamicNumElems(dmv), level);

                TreeInfo ti = CreateTreeInfo(sds, title, MemoryViewType.DYNAMIC, dmv, horizontal ? ObjRowPrototypes.LN : ObjRowPrototypes.LANVTL);
                ti.ProportionalSizing_ = false;
                ti.Horizontal_ = horizontal;
                ti.IsVerticalString_ = vertical;
                ti.IsMemoryLeak_ = dmv.IsMemoryLeak_;
                if (horizontal)
                    ti.StringLiteralFieldInfoHead_ = CreateObjRowFields(ObjRowPrototypes.LN, true);

                dmv.SetMemoryBounds(dmv.Dmi_.Ptr_, dmv.Dmi_.Ptr_ + dmv.Dmi_.Size_);
                dmv.CreateTree(ti, dmv.Dmi_.Ptr_, dmv.Dmi_.Ptr_ + dmv.Dmi_.Size_);
                if (dmv.Tree_ != null && dmv.Tree_.Data_ != null)
                    dmv.Tree_.Data_.ObjRowIs_.IsMemoryLeak_ = dmv.IsMemoryLeak_;
            }
            catch (Exception ex)
            {
                LogComponent.logCritical(ex, MethodBase.GetCurrentMethod().ToString());
                LogComponent.logStack(ex, "");
            }
        }

        /// <summary>
        /// The title of a heap block: the type it is read as and, for more than one element, the
        /// count, e.g. "struct node" or "int [4]".
        /// </summary>
        public string GenerateDynamicTitle(DynamicMemoryView dmv, int valtype, uint numElems, int indirLevel)
        {
            StringBuilder sb = new StringBuilder();
            try
            {
                if (dmv.Slmi_ != null)
                    sb.Append("string literal");
                else
                {
                    sb.Append(Form1.Ti_.GetTypeString(valtype));
                    for (int i = 0; i < indirLevel; i++)
                        sb.Append(" *");
                }
                if (numElems > 1)
                    sb.Append(" [" + numElems.ToString() + "]");
            }
            catch (Exception ex)
            {
                LogComponent.logCritical(ex, MethodBase.GetCurrentMethod().ToString());
                LogComponent.logStack(ex, "");
            }
            return sb.ToString();
        }

        /// <summary>
        /// How many elements of its type the block holds; a trailing part counts as one.
        /// </summary>
        public uint GetDynamicNumElems(DynamicMemoryView dmv)
        {
            if (dmv.Dmi_ == null || dmv.Dmi_.ItemStorage_ <= 0)
                return 1;
            uint storage = (uint)dmv.Dmi_.ItemStorage_;
            uint n = (dmv.Dmi_.Size_ + storage - 1) / storage;
            return n == 0 ? 1 : n;
        }

        public bool IsSameType(DynamicMemoryView dmv, int valtype)
        {
            return dmv.GetValtype() == valtype;
        }

        // the block holds what the pointer points at, one level below the pointer's own
        public bool IsSameIndirLevel(DynamicMemoryView dmv, int indirLevel)
        {
            return dmv.GetIndirLevel() == indirLevel - 1;
        }

        #endregion
    }
}
