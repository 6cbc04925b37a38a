/*
 * Handles mouse presses, releases and hovers on the form's memory views. A right press picks the
 * context menu the parent shows for whatever lies under the pointer. A left release finishes
 * clicks, collapse/close actions and slides. Hover tests mark the row, title-bar buttons, landing
 * pads and symbol under the pointer. Most hit tests pass stored rectangles through
 * Point2ScrollNorm and ScaleRectangle with XScale_/YScale_ before comparing them with the mouse
 * point. The MouseMovement argument carries the view under the pointer (Mv_) and a set of state
 * bits. IsOverObjectRow records the hovered row in LastMouseOverOR_, which the click handlers then
 * read. MemMovementTop pushes overlapping views apart with a work list and the collision helpers.
 */
using System;
using System.Collections.Generic;
using System.Drawing;
using System.Drawing.Text;
using System.Linq;
using System.Reflection;
using System.Windows.Forms;
using System.Diagnostics;
using System.Timers;

namespace TelnoNia
{
    public partial class ObjForm : Form
    {
        /// <summary>
        /// Sets the same flag on the view and, as IsCtrlPressed_, on its tree root's row, so the
        /// row state matches the sync state. Predraw_ then Invalidate make the change visible.
        /// VerifySyncdMemViewBounds later clamps every dynamic view that has this flag set. A null
        /// mv fails the Debug.Assert only in debug builds; otherwise the dereference throws and the
        /// exception is logged.
        /// </summary>
        public void SetMemViewToSync(MemoryView mv, bool SetSync)
        {
            try
            {
                Debug.Assert(mv != null);
                mv.SyncWithCurrentlyMovingView_ = SetSync;
                mv.Tree_.Data_.ObjRowIs_.IsCtrlPressed_ = SetSync;
                mv.Predraw_();
                Invalidate();
            }
            catch (Exception e)
            {
                LogComponent.logCritical(e, MethodInfo.GetCurrentMethod().ToString());
                LogComponent.logStack(e);
            }
        }
        /// <summary>
        /// Chooses the parent's context menu for a right press and, for rows, forwards the press to
        /// the row tree. The view under p is stored in mm.Mv_ first, so every later test runs
        /// against that view. The tests run in a fixed order: title bar, then stack region, then
        /// string literal, then object row. Whichever path is taken, mm is cleared at the end.
        /// </summary>
        public void ProcessRightButtonDown(Point p, MouseMovement mm)
        {
            try
            {
                mm.Mv_ = MemOnClick(p);
                SetMouseMovementMv(mm);
                Parent_.ObjFormManager_.SetCurrentObjFormVisibility(this);
                // Filled through ref by IsPointOverStringLiteral; when it comes back true,
                // HideContextMenu_ is set instead of assigning a string menu.
                bool isOverDynMemViewString = false;
                //is contained in any memory view, whether over string lit or under it
                if (mm.IsInAnyTree())
                {
                    //make right clicked selection matter
                    if (IsPointOverTitleBar(mm, new Point((int)p.X, (int)p.Y)))
                    {
                        //Context menu for linked view
                        if (LinkedListGraph_.Contains(mm.Mv_))
                        {
                            // On a title bar, membership in LinkedListGraph_ is checked before the
                            // string and view-type checks, so linked views always get the linked
                            // menu.
                            Parent_.AssignLinkedContextMenu(mm.Mv_);
                        }
                        else if (IsPointOverStringLiteral(mm, p, ref isOverDynMemViewString))
                        {
                            if (isOverDynMemViewString)
                            {
                                HideContextMenu_ = true;
                            }
                            else
                            {
                                Parent_.AssignVerticalStringContextMenu();
                            }
                        }
                        else
                        {
                            // Title bar not over a string: the menu follows the view type. A type
                            // outside these four assigns no menu here.
                            if (mm.Mv_.MemoryViewType_ == MemoryViewType.STACK)
                            {
                                Parent_.AssignStackContextMenu(mm.Mv_);
                            }
                            else if (mm.Mv_.MemoryViewType_ == MemoryViewType.DYNAMIC)
                            {
                                Parent_.AssignDynamicContextMenu(mm.Mv_);
                            }
                            else if (mm.Mv_.MemoryViewType_ == MemoryViewType.GLOBAL)
                            {
                                Parent_.AssignGlobalContextMenu(mm.Mv_);
                            }
                            else if (mm.Mv_.MemoryViewType_ == MemoryViewType.WATCHLIST)
                            {
                                Parent_.AssignWatchlistContextMenu(mm.Mv_);
                            }
                        }
                    }
                    else
                    {
                        // In the stack region only a row hit does anything; a miss assigns no menu
                        // and does not forward the press to ObjRButtonDown.
                        if (IsPointOverStack(mm, p))
                        {
                            //call object row right-click on array head
                            ObjectRow or = new ObjectRow();
                            if (IsOverObjectRow(mm, p, ref or))
                            {
                                // An array row whose Idx_ is -2 suppresses the context menu and
                                // hands the press to the row tree instead.
                                if (or.Sd_.IsArr_ && or.Sd_.Idx_ == -2)
                                {
                                    HideContextMenu_ = true;
                                    ObjRButtonDown(new PointF(p.X, p.Y), mm);
                                }
                                else
                                {
                                    Parent_.AssignStackContextMenu(mm.Mv_);
                                }
                            }
                        }
                        else if (IsPointOverStringLiteral(mm, p, ref isOverDynMemViewString))
                        {
                            if (isOverDynMemViewString)
                            {
                                HideContextMenu_ = true;
                            }
                            else
                            {
                                Parent_.AssignStringLitContextMenu();
                            }
                        }
                        else //not string literal
                        {
                            // Besides returning the hit row, IsOverObjectRow also updates
                            // LastMouseOverOR_ and the view's mouse-over list.
                            ObjectRow or = new ObjectRow();
                            //call object row right-click on array head
                            if (IsOverObjectRow(mm, p, ref or))
                            {
                                // Same Idx_ -2 array test as in the stack branch; other rows get
                                // the menu for their view type.
                                if (or.Sd_.IsArr_ && or.Sd_.Idx_ == -2)
                                {
                                    HideContextMenu_ = true;
                                    ObjRButtonDown(new PointF(p.X, p.Y), mm);
                                }
                                else if (mm.Mv_.MemoryViewType_ == MemoryViewType.STACK)
                                {
                                    Parent_.AssignStackContextMenu(mm.Mv_);
                                }
                                else if (mm.Mv_.MemoryViewType_ == MemoryViewType.DYNAMIC)
                                {
                                    Parent_.AssignDynamicContextMenu(mm.Mv_);
                                }
                                else if (mm.Mv_.MemoryViewType_ == MemoryViewType.GLOBAL)
                                {
                                    Parent_.AssignGlobalContextMenu(mm.Mv_);
                                }
                                else if (mm.Mv_.MemoryViewType_ == MemoryViewType.WATCHLIST)
                                {
                                    Parent_.AssignWatchlistContextMenu(mm.Mv_);
                                }
                            }
                            else
                            {
                                //set normal context menu to outside object row
                                Parent_.AssignNormalContextMenu();
                            }
                            //send regardless of or being null or not
                            ObjRButtonDown(new PointF(p.X, p.Y), mm);
                        }
                    }
                }
                else
                {
                    //set normal context menu to outside memory view
                    Parent_.AssignNormalContextMenu();
                }
                // Runs after every branch, so the next press starts with no stored left-button
                // point and no leftover states.
                mm.ClearLButtonPoint();
                mm.Reset();
            }
            catch (Exception e) { LogComponent.logCritical(e, MethodInfo.GetCurrentMethod().ToString()); LogComponent.logStack(e); }
        }
        /// <summary>
        /// Finishes a left press in order: cursor and pressed-row marker reset, press timer
        /// stopped, view positions clamped, scrollbars resized, then either click handling or the
        /// end of a slide.
        /// </summary>
        public void ProcessLeftButtonUp(Point ptLocation, MouseMovement mm)
        {
            try
            {
                this.Cursor = System.Windows.Forms.Cursors.Arrow;
                
                //turn off clicked rect...
                if (LastMouseOverOR_.LastOR_ != null)
                {
                    // NOP clears the pressed-location marker on the last hovered row.
                    LastMouseOverOR_.LastOR_.LButtonLocation_ = LBtnDownLocation.NOP;
                }

                bool b = false;
                // The flag guards Dispose so the timer is disposed only while it is marked on, and
                // the flag is reset with it.
                if (IsLeftButtonTimerOn_)
                {
                    LeftButtonTimer_.Dispose();
                    IsLeftButtonTimerOn_ = false;
                }

                // The dragged view and any synced dynamic views are clamped to at least (5,5)
                // first, so DetermineMaxVSB_N_HSB computes scrollbar maxima from the clamped
                // positions.
                VerifyMemViewBounds(mm.Mv_);
                VerifySyncdMemViewBounds();
                DetermineMaxVSB_N_HSB();
                
                mm.RemoveState(MouseState.LEFT_BUTTON_DOWN);
               //manage collapse and close: should be mutually exclusive
                b = ManageCollapseCloseButtonUp(ptLocation, mm);
                // Releases that end a slide or pan are drags rather than clicks, so the click
                // handling is skipped for them.
                if (!(mm.CheckState(MouseState.SLIDING))
                    && !(mm.CheckState(MouseState.PANNING)))
                {
                    // false tells ClickArrayScroll this is a release. If it handled the point, the
                    // row click is skipped.
                    if (
                        !ClickArrayScroll(new PointF(ptLocation.X, ptLocation.Y), mm, false)
                        && !b)
                    {
                        // Any State_ other than -1 updates the array-scroll rows before the click
                        // is applied. This is the same -1 test SetBorderStatus uses before
                        // allowing the bottom border.
                        if (TimerMouseOverArray_.State_ != -1)
                        {
                            UpdateArrayScrollUpDownObjRows();
                        }

                        // ClickOrder_ is passed by ref so the row's click handler can change it.
                        // Afterwards the pointer graph is rebuilt and the views are predrawn.
                        LeftClickTreeView(LastMouseOverOR_.LastOR_, new PointF((float)ptLocation.X, (float)ptLocation.Y),
                            XScale_, YScale_, ref ClickOrder_, false);
                        ConstructPointerGraph();
                        //Mini-Predraw cycle
                        PredrawMemoryViews();
                    }
                    Invalidate();
                }
                else
                {
                    // Reached while sliding or panning. Releasing over the meter calls
                    // CallIggyStack. Only SLIDING is removed here.
                    if (IsPointOverIggyStackMeter(ptLocation))
                    {
                        Parent_.CallIggyStack(this);
                    }
                    mm.RemoveState(MouseState.SLIDING);
                    this.Invalidate();
                }
                
                mm.ClearLButtonPoint();
                mm.Reset();
            }
            catch (Exception e) { LogComponent.logCritical(e, MethodInfo.GetCurrentMethod().ToString()); LogComponent.logStack(e); }
        }
        /// <summary>
        /// Applies the same (5,5) clamp to each dynamic view marked by SetMemViewToSync, so views
        /// that move with the dragged one stay on screen too.
        /// </summary>
        public void VerifySyncdMemViewBounds()
        {
            try
            {
                foreach (DynamicMemoryView dmv in DynMemTreeL_)
                {
                    if (dmv.SyncWithCurrentlyMovingView_)
                    {
                        VerifyMemViewBounds(dmv);
                    }
                }

            }
            catch (Exception e) { LogComponent.logCritical(e, MethodInfo.GetCurrentMethod().ToString()); LogComponent.logStack(e); }
        }
        /// <summary>
        /// Enforces only a lower bound on the top-left corner. For example, a position of (-12, 40)
        /// becomes (5, 40). There is no right or bottom limit, and a null view is ignored.
        /// </summary>
        public void VerifyMemViewBounds(MemoryView mv)
        {
            try
            {
                if (mv == null)
                {
                    return;
                }
                if (mv.Position_.X < 5)
                { mv.Position_.X = 5; }
                if (mv.Position_.Y < 5)
                { mv.Position_.Y = 5; }
            }
            catch (Exception e) { LogComponent.logCritical(e, MethodInfo.GetCurrentMethod().ToString()); LogComponent.logStack(e); }
        }
        /// <summary>
        /// Returns true only when the release lands on a title-bar collapse or close button and
        /// that action runs. A Ctrl release on a title bar goes to SetMemViewToSync, and any other
        /// title-bar release adds OVER_TITLE_BAR. Both of those cases return false, so the caller
        /// goes on to its click handling.
        /// </summary>
        public bool ManageCollapseCloseButtonUp(Point ptLocation, MouseMovement mm)
        {
            try
            {
                if (IsPointOverTitleBar(mm, ptLocation))
                {
                    if (IsPointOverCollapseButton(mm, ptLocation, false))
                    {
                        CollapseMemoryView(mm.Mv_);
                        return true;

                    }
                    else if (IsPointOverCloseButton(mm, ptLocation, false))
                    {
                        // Close: RemoveTargetFromOrderedMemView is called on the first row of
                        // CurrentView_ with that same row as its argument. Layout then changes, so
                        // the views are predrawn and scrollbars recomputed. An empty CurrentView_
                        // throws here, which is logged, and the method returns false.
                        mm.Mv_.CurrentView_[0].RemoveTargetFromOrderedMemView(mm.Mv_.CurrentView_[0]);
                        PredrawMemoryViews();
                        DetermineMaxVSB_N_HSB();
                        this.Invalidate();

                        return true;
                    }
                    else if (((System.Windows.Forms.Control.ModifierKeys & Keys.Control) != 0))
                    {
                        //under this conditional, assume we are over a title bar
                        SetMemViewToSync(mm.Mv_);
                    }
                    else
                    {
                        //over title bar, then the title bar button takes precedence.
                        mm.AddState(MouseState.OVER_TITLE_BAR);
                    }
                }

            }
            catch (Exception e) { LogComponent.logCritical(e, MethodInfo.GetCurrentMethod().ToString()); LogComponent.logStack(e); }
            return false;
        }


        /// <summary>
        /// Builds the meter rectangle from IggyStackPoint mapped through Point2ScrollNorm0, with
        /// IggyStackSize as its size. Unlike the row tests, no XScale_/YScale_ scaling is applied.
        /// </summary>
        public bool IsPointOverIggyStackMeter(Point p)
        {
            try
            {
                RectangleF meter = new RectangleF(
                    Point2ScrollNorm0(IggyStackPoint), IggyStackSize);
                if (meter.Contains(p))
                {
                    return true;
                }
            }
            catch (Exception e) { LogComponent.logCritical(e, MethodInfo.GetCurrentMethod().ToString()); LogComponent.logStack(e); }
            return false;
        }
        /// <summary>
        /// Unless a slide is in progress, the array scroll gets the press first (true means press);
        /// otherwise the last hovered row receives the click. While sliding, a press only clears
        /// SLIDING. With no view under the pointer, nothing happens, not even a repaint.
        /// </summary>
        public void ObjLButtonDown(PointF ptLocation, MouseMovement mm)
        {
            try
            {
                if (mm.Mv_ == null)
                {
                    return;
                }
                if (!mm.CheckState(MouseState.SLIDING))
                {
                    if (!ClickArrayScroll(ptLocation, mm, true))
                    {
                        LeftClickTreeView(LastMouseOverOR_.LastOR_, ptLocation, XScale_, YScale_, ref ClickOrder_, true);
                    }
                }
                else
                {
                    mm.RemoveState(MouseState.SLIDING);
                }
                this.Invalidate();

            }
            catch (Exception e) { LogComponent.logCritical(e, MethodInfo.GetCurrentMethod().ToString()); LogComponent.logStack(e); }
        }
        /// <summary>
        /// Passes a right press to the row tree of the view under the pointer; mm.Mv_ must already
        /// be set by ProcessRightButtonDown.
        /// </summary>
        public void ObjRButtonDown(PointF ptLocation, MouseMovement mm)
        {
            try
            {
                Debug.Assert(mm.Mv_ != null);
                RightClickTreeView(mm.Mv_.Tree_, ptLocation, XScale_, YScale_, ref ClickOrder_);
            }
            catch (Exception e) { LogComponent.logCritical(e, MethodInfo.GetCurrentMethod().ToString()); LogComponent.logStack(e); }
        }

        /// <summary>
        /// Delegates the click to the hovered row's LeftClick. A null row, meaning nothing was
        /// hovered, does nothing.
        /// </summary>
        public void LeftClickTreeView(ObjectRow or, PointF ptLocation, float XScale, float YScale, ref int ClickOrder, bool LButtonDown)
        {
            try
            {
                if (or == null)
                {
                    return;
                }
                bool b = or.LeftClick(ptLocation, this, XScale, YScale, ref ClickOrder, LButtonDown);
                if (b)
                {
                    return;
                }
            }
            catch (Exception e) { LogComponent.logCritical(e, MethodInfo.GetCurrentMethod().ToString()); LogComponent.logStack(e); }
        }
        /// <summary>
        /// Walks the tree in preorder: the node's own row, then its left subtree, then its right
        /// subtree. Only a true from this node's RightClick stops descent below it. The recursive
        /// calls' results are not checked, so a row handled in the left subtree still lets the
        /// right subtree be visited.
        /// </summary>
        public void RightClickTreeView(Tree t, PointF ptLocation, float XScale, float YScale, ref int ClickOrder)
        {
            try
            {
                if (t == null)
                {
                    return;
                }
                bool b = t.Data_.RightClick(ptLocation, this, XScale, YScale, ref ClickOrder, t);
                if (b)
                {
                    return;
                }

                RightClickTreeView(t.Left_, ptLocation, XScale, YScale, ref ClickOrder);
                RightClickTreeView(t.Right_, ptLocation, XScale, YScale, ref ClickOrder);
            }
            catch (Exception e) { LogComponent.logCritical(e, MethodInfo.GetCurrentMethod().ToString()); LogComponent.logStack(e); }
        }
        /// <summary>
        /// Sets at most one border or corner state for p. The view's normalized, scaled bounds are
        /// inflated by 4 on each side, and 8-wide bands are cut along each edge. For example,
        /// bounds (100,100,200,150) become (96,96,208,158), so p=(98,100) lies in rTL and gets
        /// OVER_TOP_LEFT_CORNER. Corners are tested before edges, so corner squares win over the
        /// bands they overlap.
        /// </summary>
        public bool SetBorderStatus(MouseMovement mm, Point p)
        {
            try
            {
                // Old border states are removed first, so a pointer that has left the edge ends
                // with no border state and the method returns false.
                mm.RemoveBorderStates();
                if (mm.Mv_ == null)
                {
                    return false;
                }
                
                RectangleF r = mm.Mv_.GetNormalizedBounds(new MemoryView.Normalize(Point2ScrollNorm), XScale_, YScale_);
                r.Inflate(4, 4);

                RectangleF rLeft = new RectangleF(r.Left, r.Top, 8, r.Height);
                RectangleF rRight = new RectangleF(r.Right - 8, r.Top, 8, r.Height);
                RectangleF rTop = new RectangleF(r.Left, r.Top, r.Width, 8);
                RectangleF rBottom = new RectangleF(r.Left, r.Bottom - 8, r.Width, 8);
                RectangleF rBL = new RectangleF(r.Left, r.Bottom - 8, 8, 8);
                RectangleF rBR = new RectangleF(r.Right - 8, r.Bottom - 8, 8, 8);
                RectangleF rTL = new RectangleF(r.Left, r.Top, 8, 8);
                RectangleF rTR = new RectangleF(r.Right - 8, r.Top, 8, 8);

                if (rTL.Contains(p))
                {
                    mm.AddState(MouseState.OVER_TOP_LEFT_CORNER);
                    return true;
                }
                if (rTR.Contains(p))
                {
                    mm.AddState(MouseState.OVER_TOP_RIGHT_CORNER);
                    return true;
                }
                if (rBL.Contains(p))
                {
                    mm.AddState(MouseState.OVER_BOTTOM_LEFT_CORNER);
                    return true;
                }
                if (rBR.Contains(p))
                {
                    mm.AddState(MouseState.OVER_BOTTOM_RIGHT_CORNER);
                    return true;
                }
                if (rLeft.Contains(p))
                {
                    mm.AddState(MouseState.OVER_LEFT_BORDER);
                    return true;
                }
                if (rRight.Contains(p))
                {
                    mm.AddState(MouseState.OVER_RIGHT_BORDER);
                    return true;
                }
                if (rTop.Contains(p))
                {
                    mm.AddState(MouseState.OVER_TOP_BORDER);
                    return true;
                }
                //if the timer is active, don't do the expand and collapse
                if (rBottom.Contains(p) && TimerMouseOverArray_.State_ == -1)
                {
                    mm.AddState(MouseState.OVER_BOTTOM_BORDER);
                    return true;
                }

            }
            catch (Exception e) { LogComponent.logCritical(e, MethodInfo.GetCurrentMethod().ToString()); LogComponent.logStack(e); }
            return false;
        }
        /// <summary>
        /// Maps the border state to a resize cursor, testing left/right, then top/bottom, then the
        /// TR/BL and TL/BR corners. With no border state the cursor is left unchanged;
        /// ProcessLeftButtonUp resets it to Arrow.
        /// </summary>
        public void SetBorderCursor(MouseMovement mm)
        {
            try
            {
                if ((mm.State_ & MouseState.OVER_LEFT_BORDER) != 0
                                || (mm.State_ & MouseState.OVER_RIGHT_BORDER) != 0)
                {
                    Cursor = Cursors.SizeWE;
                }
                else if ((mm.State_ & MouseState.OVER_TOP_BORDER) != 0
                                || (mm.State_ & MouseState.OVER_BOTTOM_BORDER) != 0)
                {
                    Cursor = Cursors.SizeNS;
                }
                else if ((mm.State_ & MouseState.OVER_TOP_RIGHT_CORNER) != 0
                                || ((mm.State_ & MouseState.OVER_BOTTOM_LEFT_CORNER) != 0))
                {
                    Cursor = Cursors.SizeNESW;
                }
                else if ((mm.State_ & MouseState.OVER_TOP_LEFT_CORNER) != 0
                                || ((mm.State_ & MouseState.OVER_BOTTOM_RIGHT_CORNER) != 0))
                {
                    Cursor = Cursors.SizeNWSE;
                }
            }
            catch (Exception e) { LogComponent.logCritical(e, MethodInfo.GetCurrentMethod().ToString()); LogComponent.logStack(e); }
        }
        /// <summary>
        /// Recursive. A row counts as an array if its own Sd_.IsArr_ is set, or if it is a struct
        /// field whose closest right parent counts as an array. Fields nested at any depth inside
        /// an array element therefore count. A row with Idx_ -2 and hidden children returns false
        /// before IsArr_ is checked.
        /// </summary>
        public bool IsObjectRowArray(ObjectRow or)
        {
            try
            {
                if (or.Sd_.Idx_ == -2
                    && !or.ShowChildren_)
                {
                    return false;
                }
                if (or.Sd_.IsArr_)
                {
                    return true;
                }
                if (or.Sd_.IsStructField_
                    && or.ClosestRightParent_ != null
                    && IsObjectRowArray(or.ClosestRightParent_.Data_))
                {
                    return true;
                }

            }
            catch (Exception e) { LogComponent.logCritical(e, MethodInfo.GetCurrentMethod().ToString()); LogComponent.logStack(e); }
            return false;
        }
        /// <summary>
        /// Scans CurrentView_ in order and the first row whose rectangle contains p wins. Each
        /// rectangle's location goes through Point2ScrollNorm, honouring the view's pinned flag,
        /// and is then scaled. The hit row becomes the only mouse-over row of the view and is
        /// recorded in LastMouseOverOR_ and mm, and its button, landing-pad and symbol flags are
        /// refreshed.
        /// </summary>
        public bool IsOverObjectRow(MouseMovement mm, PointF p, ref ObjectRow OR)
        {
            try
            {
                if (mm == null)
                {
                    return false;
                }
                if (mm.Mv_ != null)
                {

                    MemoryView mv = mm.Mv_;
                    foreach (ObjectRow or in mv.CurrentView_)
                    {

                        RectangleF r = new RectangleF(or.Location_, or.Size_);
                        r.Location = Point2ScrollNorm(r.Location, 0, mm.Mv_.IsPinned_);

                        r = ScaleRectangle(r, XScale_, YScale_);

                        if (r.Contains(p))
                        {
                            OR = or;
                            LastMouseOverOR_.LastOR_ = or;
                            LastMouseOverOR_.PtMouse_ = p;
                            // A fresh list on each hit drops any rows mm held from earlier moves.
                            mm.LstMouseOverObjRow_ = new List<ObjectRow>();
                            mm.AssignCurrentObjectRow(or);
                            mm.CurrentObjRow_.ObjRowIs_.IsMouseOver_ = true;
                            ManageCollapseCloseMouseOver(or, p);

                            // Vertical array-like rows and collapsed Idx_ -2 rows keep the
                            // array-scroll state. Any other row first calls
                            // UpdateArrayScrollsOutOfArray. Both branches then mark the row the
                            // same way.
                            if ((IsObjectRowArray(or)
                                    && !or.ObjRowIs_.IsHorizontal_)
                                || (or.Sd_.Idx_ == -2
                                    && !or.ShowChildren_))
                            {
                                // FalsifyMouseOver clears the flags of the previous rows before
                                // the list is emptied, so at most one row per view stays flagged.
                                FalsifyMouseOver(ref mv.MouseOverORs_);
                                if (mv.MouseOverORs_ != null)
                                    mv.MouseOverORs_.Clear();
                                or.ObjRowIs_.IsMouseOver_ = true;
                                or.ObjRowPoints_.ptMouseOver_ = p;


                                mv.ORMouseOver_ = new ObjectRow();
                                mv.ORMouseOver_ = or;
                                mv.MouseOverORs_ = new List<ObjectRow>();
                                mv.MouseOverORs_.Add(or);
                                return true;
                            }
                            else
                            {
                                UpdateArrayScrollsOutOfArray();
                                FalsifyMouseOver(ref mv.MouseOverORs_);
                                if (mv.MouseOverORs_ != null)
                                    mv.MouseOverORs_.Clear();
                                or.ObjRowIs_.IsMouseOver_ = true;
                                or.ObjRowPoints_.ptMouseOver_ = p;


                                mv.ORMouseOver_ = new ObjectRow();
                                mv.ORMouseOver_ = or;
                                mv.MouseOverORs_ = new List<ObjectRow>();
                                mv.MouseOverORs_.Add(or);

                                return true;
                            }
                        }
                    }
                    // A view is under the pointer but no row was hit: the array timer is disabled,
                    // OR is left unchanged, and the method returns false.
                    TimerMouseOverArray_.Enabled = false;
                    return false;
                }
                // No view is under the pointer. The array-scroll state is left, the previous
                // view's hovered rows are cleared, and the array rectangle is reset to
                // (-1,-1,0,0). LastMouseMoverMemView_ is nulled, so this cleanup runs only once
                // after leaving a view.
                UpdateArrayScrollsOutOfArray();
                if (LastMouseMoverMemView_ != null)
                {
                    FalsifyMouseOver(ref LastMouseMoverMemView_.MouseOverORs_);
                    RectArrayElements_ = new RectangleF(-1, -1, 0, 0);
                    LastMouseMoverMemView_ = null;
                    DrawArrayRect_ = false;
                }

                return false;
            }
            catch (Exception e) { LogComponent.logCritical(e, MethodInfo.GetCurrentMethod().ToString()); LogComponent.logStack(e); }
            return false;
        }
        /// <summary>
        /// Title-bar rows refresh their close and collapse flags; other rows refresh their
        /// landing-pad and symbol flags. The boolean results are ignored; only the flags they set
        /// matter.
        /// </summary>
        public void ManageCollapseCloseMouseOver(ObjectRow or, PointF p)
        {
            try
            {
                if (or.ObjRowIs_.IsTitleBar_)
                {
                    IsPointOverTitleBarClose(or, p);
                    IsPointOverTitleBarCollapse(or, p);
                }
                else
                {
                    //landing pads: don't participate in bulk member variable setting
                    IsPointOverLandingPad(or, p);
                    IsPointOverSymbol(or, p);
                }

            }
            catch (Exception e) { LogComponent.logCritical(e, MethodInfo.GetCurrentMethod().ToString()); LogComponent.logStack(e); }
        }
        /// <summary>
        /// Landing pads count only on outer columns: the right pad needs the last column's type to
        /// be Bar.LAND, and the left pad needs the first column's type to be Bar.LAND. The right
        /// pad is tested first. A point over neither pad clears both flags. Pad bounds are already
        /// normalized, so they are only scaled.
        /// </summary>
        public bool IsPointOverLandingPad(ObjectRow or, PointF pt)
        {
            try
            {
                RectangleF rRightLP = ScaleRectangle(or.RightLandingPad_.BoundsNorm_, XScale_, YScale_);
                RectangleF rLeftLP = ScaleRectangle(or.LeftLandingPad_.BoundsNorm_, XScale_, YScale_);
                int Index = or.ParentMemoryView_.Columns_.ColumnInfo_.Length;
                if (rRightLP.Contains(pt) && or.ParentMemoryView_.Columns_.ColumnInfo_[Index - 1].Type_ == Bar.LAND)
                {
                    or.RightLandingPad_.IsOver_ = true;
                    or.LeftLandingPad_.IsOver_ = false;
                    return true;
                }
                else if (rLeftLP.Contains(pt) && or.ParentMemoryView_.Columns_.ColumnInfo_[0].Type_ == Bar.LAND)
                {
                    or.LeftLandingPad_.IsOver_ = true;
                    or.RightLandingPad_.IsOver_ = false;
                    return true;
                }
                else
                {
                    or.RightLandingPad_.IsOver_ = false;
                    or.LeftLandingPad_.IsOver_ = false;
                }
            }
            catch (Exception e) { LogComponent.logCritical(e, MethodInfo.GetCurrentMethod().ToString()); LogComponent.logStack(e); }
            return false;
        }
        /// <summary>
        /// Uses a fixed 10x10 normalized square at ptNameSymNorm_, scaled like the other hit areas.
        /// The result is read from the flag, so after a logged exception the method returns
        /// whatever value the flag already had.
        /// </summary>
        public bool IsPointOverSymbol(ObjectRow or, PointF pt)
        {
            try
            {
                RectangleF rSym = new RectangleF(or.ObjRowPoints_.ptNameSymNorm_, new SizeF(10, 10));
                rSym = ScaleRectangle(rSym, XScale_, YScale_);
                if (rSym.Contains(pt))
                {
                    or.ObjRowIs_.IsOverSymbol_ = true;
                }
                else
                {
                    or.ObjRowIs_.IsOverSymbol_ = false;
                }
            }
            catch (Exception e) { LogComponent.logCritical(e, MethodInfo.GetCurrentMethod().ToString()); LogComponent.logStack(e); }
            return or.ObjRowIs_.IsOverSymbol_;
        }
        /// <summary>
        /// The stored button rectangle goes through Point2ScrollNorm with pinned set to false, then
        /// is scaled. The flag is cleared whenever the point is outside it.
        /// </summary>
        public bool IsPointOverTitleBarClose(ObjectRow or, PointF pt)
        {
            try
            {
                RectangleF rCloseBtn = or.RectCloseButton_;
                rCloseBtn.Location = Point2ScrollNorm(rCloseBtn.Location, 0, false);
                rCloseBtn = ScaleRectangle(rCloseBtn, XScale_, YScale_);
                if (rCloseBtn.Contains(pt))
                {
                    or.ObjRowIs_.IsOverClose_ = true;
                    return true;
                }
                or.ObjRowIs_.IsOverClose_ = false;
            }
            catch (Exception e) { LogComponent.logCritical(e, MethodInfo.GetCurrentMethod().ToString()); LogComponent.logStack(e); }
            return false;
        }
        /// <summary>
        /// Same steps as the close-button test, applied to RectCollapseButton_ and IsOverCollapse_.
        /// </summary>
        public bool IsPointOverTitleBarCollapse(ObjectRow or, PointF pt)
        {
            try
            {
                RectangleF rCollapseBtn = or.RectCollapseButton_;
                rCollapseBtn.Location = Point2ScrollNorm(rCollapseBtn.Location, 0, false);
                rCollapseBtn = ScaleRectangle(rCollapseBtn, XScale_, YScale_);

                if (rCollapseBtn.Contains(pt))
                {
                    or.ObjRowIs_.IsOverCollapse_ = true;
                    return true;
                }
                or.ObjRowIs_.IsOverCollapse_ = false;
            }
            catch (Exception e) { LogComponent.logCritical(e, MethodInfo.GetCurrentMethod().ToString()); LogComponent.logStack(e); }
            return false;
        }
        /// <summary>
        /// A row with Idx_ -2 reports its own ShowChildren_. Any other row reports its closest
        /// right parent's ShowChildren_. A row with no such parent reports false.
        /// </summary>
        public bool ScanForStructElements(ObjectRow or)
        {
            try
            {
                if (or.Sd_.Idx_ == -2)
                {
                    return or.ShowChildren_ ? true : false;
                }
                else if (or.ClosestRightParent_ != null)
                {
                    return or.ClosestRightParent_.Data_.ShowChildren_ ? true : false;
                }
            }
            catch (Exception e) { LogComponent.logCritical(e, MethodInfo.GetCurrentMethod().ToString()); LogComponent.logStack(e); }
            return false;
        }
        /// <summary>
        /// Counts the rows after ORTop_, up to and including ORBottom_, that share ORTop_'s symbol,
        /// and returns true when that count equals GetTotNumElems. For example, with 3 elements and
        /// rows after the top of [a0, a1, x, a2=bottom], the count is 3, so the result is true.
        /// ORTop_ itself is not counted. If ORTop_ is not found, the loop starts past the end and
        /// the count stays 0.
        /// </summary>
        public bool IsEntireArrayVisible()
        {
            int Index;
            uint TotNumElems;
            uint totVis;
            try
            {
                FindTopAndBottomVisibleArrayNodes(ArrayScroll_.ORMouseOver_, ref ArrayScroll_.ORBottom_,
                  ref ArrayScroll_.ORTop_, ArrayScroll_.MVArray_.CurrentView_);

                Index = 0;
                foreach (ObjectRow or in ArrayScroll_.MVArray_.CurrentView_)
                {
                    if (or == ArrayScroll_.ORTop_)
                    {
                        break;
                    }
                    Index++;
                }
                TotNumElems = ArrayScroll_.ORTop_.Sd_.GetTotNumElems();
                totVis = 0;
                for (int i = Index + 1; i < ArrayScroll_.MVArray_.CurrentView_.Count; i++)
                {
                    if (ArrayScroll_.MVArray_.CurrentView_[i].Sd_.Symbol_ == ArrayScroll_.ORTop_.Sd_.Symbol_)
                    {
                        totVis++;
                    }
                    if (ArrayScroll_.MVArray_.CurrentView_[i] == ArrayScroll_.ORBottom_)
                    {
                        break;
                    }
                }
                return totVis == TotNumElems ? true : false;
            }
            catch (Exception e) { LogComponent.logCritical(e, MethodInfo.GetCurrentMethod().ToString()); LogComponent.logStack(e); }
            return false;
        }
        /// <summary>
        /// Checks the row that lies the total element count past the head's ShowMeIndex_. For
        /// example, with the head at 4 and 10 elements, row 14 must carry the head's symbol and
        /// Idx_ 9. A ShowMeIndex_ of -1, or a view too short to reach that row, returns false.
        /// </summary>
        public bool IsEntireArrayVisible(ObjectRow orHead)
        {

            try
            {

                int Index = orHead.ShowMeIndex_;
                if (Index == -1)
                {
                    return false;
                }

                uint uTotNumElems = orHead.Sd_.GetTotNumElems();
                uint Down10OrLess = (uint)Index + uTotNumElems;
                if (orHead.ParentMemoryView_.CurrentView_.Count <= Down10OrLess)
                {

                    return false;
                }
                if (orHead.ParentMemoryView_.CurrentView_[(int)Down10OrLess].Sd_.Symbol_ == orHead.Sd_.Symbol_
                    && orHead.ParentMemoryView_.CurrentView_[(int)Down10OrLess].Sd_.Idx_ == uTotNumElems - 1)
                {
                    return true;
                }

            }
            catch (Exception e) { LogComponent.logCritical(e, MethodInfo.GetCurrentMethod().ToString()); LogComponent.logStack(e); }
            return false;
        }
        /// <summary>
        /// Pushes views apart starting from mv, using l as a work list. Each pass locks the front
        /// view, finds a view it overlaps, and moves the front view to a point derived from the
        /// overlapped bounds and a quadrant. If the new spot is clear of locked and stack views,
        /// the front view is dropped from l and every unlocked view it now overlaps is queued.
        /// Locked views are skipped by GetAllCollisions, so a view that has been moved is not
        /// queued again.
        /// </summary>
        public void MemMovementTop(MemoryView mv)
        {
            try
            {

                if (mv == null)
                {
                    return;
                }
                Quadrant q;

                List<MemoryView> l = new List<MemoryView>();
                l.Add(mv);
                while (l.Count > 0)
                {
                    MemoryView mvControl = l[0];
                    mvControl.IsMovementLocked_ = true;

                    // First tries the overload that takes the view's position, then falls back to
                    // the bounds-only scan, which picks the last intersecting view in
                    // OrderedMemTreeL_.
                    MemoryView mvCollided = SetTopCollision(mvControl, new Point(mvControl.Position_.X, mvControl.Position_.Y));
                    if (mvCollided == null)
                    {
                        mvCollided = SetTopCollision(mvControl);
                    }
                    //there was no colliders
                    if (mvCollided == null)
                    {
                        if (l.Count > 0)
                            l.RemoveAt(0);
                    }
                    else
                    {
                        PointF ptTest = new PointF(mvControl.Bounds_.Left, mvControl.Bounds_.Top);
                        // The quadrant is taken from the front view's top-left corner.
                        q = GetQuadrant(mvCollided.Bounds_, mvControl.Bounds_, ptTest);

                        PointF ptNewSpot = DetermineNewCollisionPoint(mvCollided.Bounds_, q);
                        // Convert.ToInt32 rounds half to even, so 10.5 becomes 10 and 11.5 becomes
                        // 12. Position and bounds are both moved to this point so later
                        // intersection tests use the new spot.
                        Point p_new_spot = new Point(Convert.ToInt32(ptNewSpot.X), Convert.ToInt32(ptNewSpot.Y));
                        mvControl.SetPosition(p_new_spot);
                        mvControl.SetBounds(p_new_spot);



                        // If the new spot still overlaps a locked or stack view, the front view
                        // stays at the head of l and is tried again on the next pass.
                        if (!IsCollidedWithMemLock(mvControl))
                        {
                            mvControl.IsMovementLocked_ = true;
                            if (l.Count > 0)
                            {
                                l.RemoveAt(0);
                            }
                            List<MemoryView> lstCol = new List<MemoryView>();
                            RectangleF r = new RectangleF(mvControl.Position_, mvControl.Bounds_.Size);
                            lstCol = GetAllCollisions(mvControl);

                            l.AddRange(lstCol);
                        }
                    }
                }
                PredrawMemoryViews(false);
                this.Invalidate();
                ClearCollisions();
            }
            catch (Exception e) { LogComponent.logCritical(e, MethodInfo.GetCurrentMethod().ToString()); LogComponent.logStack(e); }
        }
        /// <summary>
        /// Views with the same Order_ are treated as mvTest itself and skipped. Overlapping any
        /// locked view, or any stack view whether locked or not, returns true.
        /// </summary>
        public bool IsCollidedWithMemLock(MemoryView mvTest)
        {
            try
            {
                foreach (MemoryView mv in OrderedMemTreeL_)
                {
                    if (mv.Order_ == mvTest.Order_)
                    {
                        continue;
                    }
                    if (mv.Bounds_.IntersectsWith(mvTest.Bounds_))
                    {
                        if (mv.IsMovementLocked_ || mv.MemoryViewType_ == MemoryViewType.STACK)

                            return true;
                    }
                }
            }
            catch (Exception e) { LogComponent.logCritical(e, MethodInfo.GetCurrentMethod().ToString()); LogComponent.logStack(e); }
            return false;
        }
        /// <summary>
        /// Splits rControl into halves using rounded half sizes and tests which quarter ptTest
        /// falls in; points on the middle line count as left or top. For example, with rControl at
        /// (0,0,100,60), osX is 50 and osY is 30. Then (50,30) gives TL, (51,10) gives TR, and
        /// (20,40) gives BL. Rectangles that do not intersect give NONE.
        /// </summary>
        public Quadrant GetQuadrant(RectangleF rControl, RectangleF rCollided, PointF ptTest)
        {
            try
            {
                if (!rControl.IntersectsWith(rCollided))
                {
                    return Quadrant.NONE;
                }
                int osX = Convert.ToInt32(rControl.Width / 2);
                int osY = Convert.ToInt32(rControl.Height / 2);
                if (ptTest.X >= rControl.Left && ptTest.X <= rControl.Left + osX)
                {
                    if (ptTest.Y >= rControl.Top && ptTest.Y <= rControl.Y + osY)
                    {
                        return Quadrant.TL;
                    }
                    return Quadrant.BL;
                }
                if (ptTest.Y >= rControl.Top && ptTest.Y <= rControl.Y + osY)
                {
                    return Quadrant.TR;
                }
                return Quadrant.BR;
            }
            catch (Exception e) { LogComponent.logCritical(e, MethodInfo.GetCurrentMethod().ToString()); LogComponent.logStack(e); }
            return Quadrant.NONE;
        }
        /// <summary>
        /// Control views are skipped and their IsCollided_ is left untouched, as are locked views
        /// and the view itself. Every other view has IsCollided_ set to whether it intersects
        /// mvControl, and the intersecting ones are returned.
        /// </summary>
        public List<MemoryView> GetAllCollisions(MemoryView mvControl)
        {
            List<MemoryView> lstMem = new List<MemoryView>();
            try
            {
                foreach (MemoryView mvCollided in OrderedMemTreeL_)
                {
                    if (!mvCollided.IsControlView_)
                    {
                        if (mvCollided.IsMovementLocked_)
                        {
                            continue;
                        }
                        if (mvCollided.Order_ == mvControl.Order_)
                        {
                            continue;
                        }
                        if (mvCollided.Bounds_.IntersectsWith(mvControl.Bounds_))
                        {
                            mvCollided.IsCollided_ = true;
                            lstMem.Add(mvCollided);
                        }
                        else
                        {
                            mvCollided.IsCollided_ = false;
                        }
                    }
                }
            }
            catch (Exception e) { LogComponent.logCritical(e, MethodInfo.GetCurrentMethod().ToString()); LogComponent.logStack(e); }
            return lstMem;
        }


        /// <summary>
        /// Scans OrderedMemTreeL_ from the end, so the last intersecting view with a different
        /// Order_ is chosen and marked IsCollided_. Returns null when nothing overlaps.
        /// </summary>
        public MemoryView SetTopCollision(MemoryView mvControl)
        {
            try
            {
                int OrderedMemViewListCount = OrderedMemTreeL_.Count;
                for (int i = OrderedMemViewListCount - 1; i > -1; i--)
                {
                    MemoryView mvCollided = OrderedMemTreeL_[i];

                    if (mvCollided.Bounds_.IntersectsWith(mvControl.Bounds_))
                    {
                        if (mvCollided.Order_ != mvControl.Order_)
                        {
                            mvCollided.IsCollided_ = true;
                            return mvCollided;
                        }
                    }
                }
            }
            catch (Exception e) { LogComponent.logCritical(e, MethodInfo.GetCurrentMethod().ToString()); LogComponent.logStack(e); }
            return null;
        }
    }
}
