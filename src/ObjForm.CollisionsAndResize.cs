/*
 * Handles hit-testing, dragging, column resizing, zooming and wheel scrolling for the memory views
 * drawn on the form. Mouse points arrive in scaled form coordinates, so each hit test first passes
 * a stored location through Point2ScrollNorm and then multiplies by XScale_ and YScale_ before
 * calling Contains. OrderedMemTreeL_ is walked from its last index toward 0, so a higher index
 * wins when views overlap; the stack, dynamic, globals and string-literal lists are walked in turn
 * where no order is needed. Moves, resizes, zooms and scrolls change positions or scale, then
 * recompute the scroll bar limits with DetermineMaxVSB_N_HSB and call Invalidate to repaint.
 * Divider drags produce two column widths at a time, and MouseMovement's BREACHED_LEFT and
 * BREACHED_RIGHT states carry between mouse events to hold a column at its minimum. Most methods
 * catch any exception, log it through LogComponent and return a neutral value.
 */
using System;
using System.Collections.Generic;
using System.Drawing;
using System.Linq;
using System.Reflection;
using System.Windows.Forms;
using System.Diagnostics;
using System.Xml.Serialization;

namespace TelnoNia
{
    public partial class ObjForm : Form
    {
        //
        // Collision Functions
        //

        public bool IsMemoryViewCollidedTop(MemoryView mvTest)
        {
            // Returns true when no view with a greater Order_ overlaps mvTest's Bounds_, meaning
            // mvTest sits above everything it touches. Views with the same Order_ as mvTest are
            // skipped, which also skips mvTest itself. Example: if mvTest has Order_ 2 and
            // overlaps a view with Order_ 5, the result is false; if it overlaps only a view with
            // Order_ 1, the result is true. An empty list gives true, and so does an exception,
            // because the catch falls through to the final return.
            try
            {
                int OrderedMemoryTreeCount = this.OrderedMemTreeL_.Count;
                int TestOrder = mvTest.Order_;
                // The first overlapping view with a higher Order_ ends the scan with false; scan
                // direction does not change the answer here.
                for (int ii = OrderedMemoryTreeCount - 1; ii > -1; ii--)
                {
                    MemoryView ordmemView = this.OrderedMemTreeL_[ii];
                    if (ordmemView.Bounds_.IntersectsWith(mvTest.Bounds_) && ordmemView.Order_ != mvTest.Order_)
                    {
                        if (ordmemView.Order_ > TestOrder)
                        {
                            return false;
                        }
                    }
                }
            }
            catch (Exception e)
            {
                LogComponent.logCritical(e, MethodBase.GetCurrentMethod().ToString());
                LogComponent.logStack(e);
            }

            return true;
        }

        public MemoryView SetTopCollision(MemoryView mvControl, Point ptTopLeft)
        {
            // Searches OrderedMemTreeL_ from the end for a view whose Bounds_ contains ptTopLeft,
            // skipping views that share mvControl's Order_. The first such view, which is the
            // highest-indexed one, is marked IsCollided_ and returned. The result is null when no
            // view contains the point or when an exception is logged. The IsCollided_ mark stays
            // set until ClearCollisions resets it.
            try
            {
                int OrderedMemoryTreeCount = this.OrderedMemTreeL_.Count;
                int TestOrder = mvControl.Order_;
                for (int ii = OrderedMemoryTreeCount - 1; ii > -1; ii--)
                {
                    MemoryView ordmemView = this.OrderedMemTreeL_[ii];
                    // Contains tests only the single point, not the whole rectangle of mvControl,
                    // so a view that overlaps mvControl without covering ptTopLeft is not
                    // reported.
                    if (ordmemView.Bounds_.Contains(ptTopLeft) && ordmemView.Order_ != mvControl.Order_)
                    {
                        ordmemView.IsCollided_ = true;
                        return ordmemView;
                    }
                }
            }
            catch (Exception e)
            {
                LogComponent.logCritical(e, MethodBase.GetCurrentMethod().ToString());
                LogComponent.logStack(e);
            }

            return null;
        }

        public void ClearCollisions()
        {
            // Resets IsMovementLocked_ and IsCollided_ on every view in OrderedMemTreeL_, undoing
            // the marks SetTopCollision leaves behind. The if tests only skip writing a value that
            // is already false; the end state is the same either way.
            try
            {
                foreach (MemoryView ordmemView in this.OrderedMemTreeL_)
                {
                    if (ordmemView.IsMovementLocked_)
                    {
                        ordmemView.IsMovementLocked_ = false;
                    }

                    if (ordmemView.IsCollided_)
                    {
                        ordmemView.IsCollided_ = false;
                    }
                }
            }
            catch (Exception e)
            {
                LogComponent.logCritical(e, MethodBase.GetCurrentMethod().ToString());
                LogComponent.logStack(e);
            }
        }

        public PointF DetermineNewCollisionPoint(RectangleF rControl, Quadrant qdrnt)
        {
            // Stays at (0, 0) if the catch is reached, so a failed call returns the origin.
            PointF pt = new PointF();

            try
            {
                // For the TR quadrant the new point is 50 units right of the rectangle at its top
                // edge; for any other quadrant it is 20 units below it at its left edge. Example:
                // rControl at (100, 40) with size 200 by 80 gives (350, 40) for TR, since Right is
                // 300, and (100, 140) otherwise, since Bottom is 120.
                if (qdrnt == Quadrant.TR)
                {
                    pt = new PointF(rControl.Right + 50, rControl.Top);
                }
                else
                {
                    pt = new PointF(rControl.Left, rControl.Bottom + 20);
                }
            }
            catch (Exception e)
            {
                LogComponent.logCritical(e, MethodBase.GetCurrentMethod().ToString());
                LogComponent.logStack(e);
            }

            return pt;
        }
        //
        // Is Point Over Functions
        //

        //
        // Is Point Over TitleBar - 
        //
        // -- Doesn't work for horizontal strings
        //

        public bool IsPointOverTitleBar(MouseMovement mm, Point p)
        {
            // Builds the title bar rectangle from the head row's Location_, the memory view's
            // width and the head row's height, moves it through Point2ScrollNorm with the view's
            // IsPinned_ flag, then scales position and size to match p. A null Mv_ gives false,
            // and so does a head row that is a string head, before any rectangle is built.
            try
            {
                if (mm.Mv_ != null)
                {
                    ObjectRow or = mm.Mv_.Tree_.Data_;
                    if (or.ObjRowIs_.IsStringHead_ == true)
                    {
                        return false;
                    }
                    // Width is taken from the whole memory view and height from the head row
                    // alone, so only the top strip of the view counts as the title bar.
                    SizeF size = new SizeF(mm.Mv_.Size_.Width, mm.Mv_.Tree_.Data_.Size_.Height);
                    RectangleF r = new RectangleF(mm.Mv_.Tree_.Data_.Location_, size);
                    PointF ptF = new PointF(r.X, r.Y);
                    ptF = Point2ScrollNorm(ptF, 0, mm.Mv_.IsPinned_);
                    r.X = ptF.X;
                    r.Y = ptF.Y;
                    // Scaling is applied after normalization and to both position and size.
                    // Example: a normalized rectangle at (10, 20) of 200 by 16 at scale 1.5
                    // becomes (15, 30) of 300 by 24.
                    r.X *= this.XScale_;
                    r.Y *= this.YScale_;

                    r.Width *= this.XScale_;
                    r.Height *= this.YScale_;

                    if (r.Contains(p))
                    {
                        return true;
                    }
                }
            }
            catch (Exception e)
            {
                LogComponent.logCritical(e, MethodBase.GetCurrentMethod().ToString());
                LogComponent.logStack(e);
            }

            return false;
        }

        //
        // Is Point Over Collapse Button - 
        //
        //      Only works for non-horizontal object rows 
        //      -- doesn't work for horizontal strings
        //

        public bool IsPointOverCollapseButton(MouseMovement mm, Point p, bool LButtonDown)
        {
            try
            {
                // Works on CurrentObjRow_ rather than the view's head row, so the test is against
                // the collapse button of whatever row is current; a null current row gives false
                // before anything else happens.
                Debug.Assert(!ReferenceEquals(mm, null));
                if (mm.CurrentObjRow_ == null)
                {
                    return false;
                }
                ObjectRow or = mm.CurrentObjRow_;
                // RectangleF is a struct, so rectCollapse is a copy and moving its Location leaves
                // RectCollapseButton_ on the row unchanged.
                RectangleF rectCollapse = or.RectCollapseButton_;

                PointF nrFCollapse = Point2ScrollNorm(or.RectCollapseButton_.Location, 0, mm.Mv_.IsPinned_);
                rectCollapse.Location = nrFCollapse;

                rectCollapse = ScaleRectangle(rectCollapse, this.XScale_, this.YScale_);

                // LButtonLocation_ becomes COLLAPSE only when the button is down and the point is
                // inside; any other call writes NOP, so a plain hover clears an earlier COLLAPSE.
                // The return value is the hit test alone and does not depend on LButtonDown.
                bool test = rectCollapse.Contains(p);
                if (LButtonDown && (test != false))
                {
                    or.LButtonLocation_ = LBtnDownLocation.COLLAPSE;
                }
                else
                {
                    or.LButtonLocation_ = LBtnDownLocation.NOP;
                }
                return test;
            }
            catch (Exception e)
            {
                LogComponent.logCritical(e, MethodBase.GetCurrentMethod().ToString());
                LogComponent.logStack(e);
            }

            return false;
        }

        //
        // Is Point Over Close Button - 
        //
        //      Only works for non-horizontal object rows 
        //      -- doesn't work for horizontal strings
        //

        public bool IsPointOverCloseButton(MouseMovement mm, Point p, bool LButtonDown)
        {
            try
            {
                // Follows the same normalize-then-scale steps as the collapse test, using
                // RectCloseButton_ on CurrentObjRow_ and a local copy of that rectangle.
                Debug.Assert(!ReferenceEquals(mm, null));
                if (mm.CurrentObjRow_ == null)
                {
                    return false;
                }
                ObjectRow or = mm.CurrentObjRow_;
                RectangleF rectClose = or.RectCloseButton_;

                PointF nrFClose = Point2ScrollNorm(or.RectCloseButton_.Location, 0, mm.Mv_.IsPinned_);
                rectClose.Location = nrFClose;

                rectClose = ScaleRectangle(rectClose, this.XScale_, this.YScale_);

                bool test = rectClose.Contains(p);
                // LButtonLocation_ is written before the focus and watchlist checks below, so it
                // can hold CLOSE even when the method then returns false.
                if (test && (LButtonDown != false))
                {
                    or.LButtonLocation_ = LBtnDownLocation.CLOSE;
                }
                else
                {
                    or.LButtonLocation_ = LBtnDownLocation.NOP;
                }
                // A repaint is requested on every call that gets this far, whether or not the
                // point is over the button.
                this.Invalidate();
                // Cannot close the watchlist for now -- need a better way, like with
                //  an exit button or something -- but right-click ST_WATCHLIST should work
                if (mm.Mv_.HasFocus_)
                {
                    // A view with HasFocus_ set never reports a close hit, whatever test holds.
                    return false;
                }
                // Watchlist views likewise never report a close hit through the mouse.
                if (mm.Mv_.MemoryViewType_ == MemoryViewType.WATCHLIST)
                {
                    return false;
                }
                return test;

            }
            catch (Exception e)
            {
                LogComponent.logCritical(e, MethodBase.GetCurrentMethod().ToString());
                LogComponent.logStack(e);
            }

            return false;
        }

        public bool IsPointOverStringLandPad(MouseMovement mm, Point p)
        {
            try
            {
                // Only a horizontal head row can report a land pad hit; the test itself is done by
                // the row's IsOverStringLandPad with the current scales. Vertical rows, a null Mv_
                // or an exception all give false.
                if (mm.Mv_ == null)
                {
                    return false;
                }
                ObjectRow or = mm.Mv_.Tree_.Data_;

                if (or.ObjRowIs_.IsHorizontal_)
                {
                    return or.IsOverStringLandPad(p, this.XScale_, this.YScale_);
                }
            }
            catch (Exception e)
            {
                LogComponent.logCritical(e, MethodBase.GetCurrentMethod().ToString());
                LogComponent.logStack(e);
            }

            return false;
        }

        public bool IsPointOverStringLiteral(MouseMovement mm, Point p, ref bool IsName)
        {
            try
            {
                // Classifies the view under the mouse rather than the exact point: any point gives
                // true when the head row is horizontal or a vertical string. For a horizontal view
                // it also looks for the row under p. When that row's name field contains p, IsName
                // is set and the array form is opened for the view's tree and the row's symbol.
                // IsName is only ever set to true; otherwise the caller's value is left as it was.
                if (mm.Mv_ != null)
                {
                    if (mm.Mv_.Tree_.Data_.ObjRowIs_.IsHorizontal_)
                    {
                        // A fresh row is needed as the ref argument for IsOverObjectRow; the row
                        // returned through that argument is the one tested below.
                        ObjectRow or = new ObjectRow();
                        if (IsOverObjectRow(mm, p, ref or))
                        {
                            if (or.IsRightClickInNameField(p, this.XScale_, this.YScale_))
                            {
                                IsName = true;
                                InvokeArrayForm(mm.Mv_.Tree_, or.Sd_.Symbol_, p);
                            }
                        }
                        return true;
                    }
                    if (mm.Mv_.Tree_.Data_.ObjRowIs_.IsVerticalString_)
                    {
                        return true;
                    }
                }
            }
            catch (Exception e)
            {
                LogComponent.logCritical(e, MethodBase.GetCurrentMethod().ToString());
                LogComponent.logStack(e);
            }

            return false;
        }

        public bool IsPointOverStack(MouseMovement mm, Point p)
        {
            try
            {
                // The point p is not used; the answer depends only on whether the view under the
                // mouse is a STACK view.
                if ((mm.Mv_ != null))
                {
                    if (mm.Mv_.MemoryViewType_ == MemoryViewType.STACK)
                    {
                        return true;
                    }
                }
            }
            catch (Exception e)
            {
                LogComponent.logCritical(e, MethodBase.GetCurrentMethod().ToString());
                LogComponent.logStack(e);
            }

            return false;
        }

        public void FalsifyMouseOver(ref List<ObjectRow> lstMouseOver)
        {
            try
            {
                // Clears the hover flag and resets ptMouseOver_ to (0, 0) on each row in the list.
                // A null list does nothing. The list itself is not modified, only its rows.
                if (lstMouseOver != null)
                {

                    foreach (ObjectRow or in lstMouseOver)
                    {
                        or.ObjRowIs_.IsMouseOver_ = false;
                        or.ObjRowPoints_.ptMouseOver_ = new PointF(0, 0);
                    }
                }
            }
            catch (Exception e)
            {
                LogComponent.logCritical(e, MethodBase.GetCurrentMethod().ToString());
                LogComponent.logStack(e);
            }

        }

        //
        // IsMouseOverMemoryView() - utilizes the
        //      IsPointInMemoryView() function
        //      to determine if the mouse is over any memoryview
        //
        //      InvalidateIt - if true, indicates that the form needs
        //      to be redrawn
        //

        public MemoryView IsMouseOverMemoryView(PointF ptMouse, ref bool InvalidateIt)
        {
            // Stays null when no list has a view containing the point.
            MemoryView mvOver = null;

            try
            {
                //
                // Walk through all the memory views, and determine which
                //  one the mouse is over, if any.
                //

                if (this.StackMemTreeL_ != null)
                {
                    // The four lists are checked in a fixed order, and each call overwrites mvOver
                    // when it finds a hit. A point inside views from two lists therefore returns
                    // the one from the later list; for example, a string-literal view beats a
                    // globals view. Each call also clears IsOver_ on views that do not contain the
                    // point and sets InvalidateIt when one of them loses hover. A null list is
                    // skipped.
                    IsPointInMemoryView(ptMouse, this.StackMemTreeL_, ref mvOver, ref InvalidateIt);
                }

                if (this.DynMemTreeL_ != null)
                {
                    IsPointInMemoryView(ptMouse, this.DynMemTreeL_, ref mvOver, ref InvalidateIt);
                }

                if (this.GlobalsMemTreeL_ != null)
                {
                    IsPointInMemoryView(ptMouse, this.GlobalsMemTreeL_, ref mvOver, ref InvalidateIt);
                }

                if (this.StringLitMemTreeL_ != null)
                {
                    IsPointInMemoryView(ptMouse, this.StringLitMemTreeL_, ref mvOver, ref InvalidateIt);
                }
            }
            catch (Exception e)
            {
                LogComponent.logCritical(e, MethodBase.GetCurrentMethod().ToString());
                LogComponent.logStack(e);
            }

            return mvOver;
        }

        public int IsPointInMemoryView(PointF pt, List<MemoryView> memoryViewL,
            ref MemoryView MemView, ref bool InvalidateIt)
        {
            // ii counts positions in the list; jj keeps the position of the last hit and stays -1
            // when nothing contains the point.
            int ii = 0;
            int jj = -1;

            try
            {
                RectangleF rfView;    // View of MemoryView

                // Every view is visited and more than one can end up with IsOver_ set. MemView is
                // written only on a hit, so a miss leaves the caller's value unchanged.
                // InvalidateIt is only ever set to true, when a view that was hovered stops being
                // hovered. Example: with three views and pt inside positions 0 and 2, both are
                // flagged, MemView is the view at 2 and the return value is 2.
                foreach (MemoryView mv in memoryViewL)
                {
                    //
                    //      IsPointInMemoryView
                    //
                    //      This function determines if point is in memory view mv,
                    //      and sets its IsOver_ toggle to true.
                    //

                    // 1-15-2014 - re-normalize to current scroll spot
                    rfView = mv.GetNormalizedBounds(Point2ScrollNorm,
                        this.XScale_, this.YScale_);


                    // rfView comes from GetNormalizedBounds with Point2ScrollNorm and both scales,
                    // putting it in the same scaled, scrolled coordinates as pt.
                    if (rfView.Contains(pt))
                    {
                        MemView = mv;
                        mv.IsOver_ = true;
                        jj = ii;
                    }
                    else
                    {
                        if (mv.IsOver_ == true)
                        {
                            InvalidateIt = true;
                        }
                        mv.IsOver_ = false;
                    }

                    ii++;
                }
            }
            catch (Exception e)
            {
                LogComponent.logCritical(e, MethodBase.GetCurrentMethod().ToString());
                LogComponent.logStack(e);
            }

            return jj;
        }

        //
        //  ---  Ordered Tree version
        //

        public MemoryView IsMouseOverOrderedMemoryView(PointF ptMouse, ref bool InvalidateIt)
        {
            // Same as IsPointInOrderedMemoryView with InvalidateIt; it adds nothing of its own.
            return IsPointInOrderedMemoryView(ptMouse, ref InvalidateIt);
        }

        public MemoryView IsPointInOrderedMemoryView(PointF pt, ref bool InvalidateIt)
        {
            // Once the topmost containing view is found, alreadySet keeps views at lower indices
            // from being flagged even if they also contain pt, so at most one view has IsOver_ set
            // after the call.
            bool alreadySet = false;

            MemoryView memViewOver = null;

            try
            {
                // Scanning from the end makes the highest-indexed view under the point win.
                for (int ii = this.OrderedMemTreeL_.Count - 1; ii > -1; ii--)
                {
                    MemoryView memView = this.OrderedMemTreeL_[ii];

                    if (memView.GetNormalizedBounds(Point2ScrollNorm,
                        this.XScale_, this.YScale_).Contains(pt) && !alreadySet)
                    {
                        memViewOver = memView;
                        alreadySet = true;
                        // Unlike the per-list version, a hit always requests a repaint here, so a
                        // mouse resting over a view reports InvalidateIt on every call. Views that
                        // lose hover also request one.
                        InvalidateIt = true;
                        memView.IsOver_ = true;
                    }
                    else
                    {
                        if (memView.IsOver_)
                        {
                            InvalidateIt = true;
                        }
                        memView.IsOver_ = false;
                    }
                }
            }
            catch (Exception e)
            {
                LogComponent.logCritical(e, MethodBase.GetCurrentMethod().ToString());
                LogComponent.logStack(e);
            }

            return memViewOver;
        }

        // 
        // This variant is used to find click on memory view
        // 

        public MemoryView IsPointInOrderedMemoryView(PointF pt)
        {
            // Selects the view the same way as the overload above, but changes no repaint flag; it
            // is meant for clicks rather than hover.
            bool alreadySet = false;

            MemoryView memViewOver = null;

            try
            {
                for (int ii = this.OrderedMemTreeL_.Count - 1; ii > -1; ii--)
                {
                    MemoryView memView = this.OrderedMemTreeL_[ii];

                    if (memView.GetNormalizedBounds(Point2ScrollNorm,
                        this.XScale_, this.YScale_).Contains(pt) && !alreadySet)
                    {
                        memViewOver = memView;
                        alreadySet = true;
                        memView.IsOver_ = true;
                    }
                    else
                    {
                        memView.IsOver_ = false;
                    }
                }
            }
            catch (Exception e)
            {
                LogComponent.logCritical(e, MethodBase.GetCurrentMethod().ToString());
                LogComponent.logStack(e);
            }

            return memViewOver;
        }

        public bool MoveMemoryView(MouseMovement mm)
        {
            try
            {
                // MovementIsValid is not changed on any path, so a move of a movable view returns
                // true. A null Mv_ or a logged exception returns false.
                bool MovementIsValid = true;
                if (mm.Mv_ != null)
                {
                    //
                    // For now, make the stack permanent
                    //      and never able to be freed
                    //

                    if (this.GlobalsMemTreeL_.Contains(mm.Mv_))
                    {
                        // Views in the globals list cannot be moved either, and neither can views
                        // in the stack list below; both return false before any position changes.
                        return false;
                    }
                    if (this.StackMemTreeL_.Contains(mm.Mv_))
                    {
                        return false;
                    }

                    // When the grabbed view is flagged to move with others, every dynamic view
                    // carrying the same flag is moved by the same delta. The grabbed view moves
                    // only if it is in DynMemTreeL_ and flagged, because this branch does not move
                    // it on its own.
                    if (mm.Mv_.SyncWithCurrentlyMovingView_ == true)
                    {
                        //
                        // Move all Synced MVs
                        //
                        foreach (DynamicMemoryView memView in DynMemTreeL_)
                        {
                            if (memView.SyncWithCurrentlyMovingView_ == true)
                            {
                                // The new position is Position_ minus DeltaPoint_, each part cast
                                // to int, which truncates toward zero. Example: position (300,
                                // 200) with delta (12.7, -5.2) gives (300 - 12, 200 + 5) = (288,
                                // 205).
                                memView.SetPosition(new Point(memView.Position_.X
                                    - (int)mm.DeltaPoint_.X, memView.Position_.Y
                                    - (int)mm.DeltaPoint_.Y));
                                // Bounds are rebuilt after the position changes so that hit tests
                                // use the new place.
                                memView.SetBounds(memView.Tree_.IsHorizontal_);
                            }
                        }
                    }
                    else
                    {
                        mm.Mv_.SetPosition(new Point(mm.Mv_.Position_.X -
                            (int)mm.DeltaPoint_.X, mm.Mv_.Position_.Y
                            - (int)mm.DeltaPoint_.Y));

                        mm.Mv_.SetBounds(mm.Mv_.Tree_.IsHorizontal_);
                    }
                    // Scroll limits are recomputed before predrawing and repainting so the scroll
                    // bars cover the moved view.
                    DetermineMaxVSB_N_HSB();
                    PredrawMemoryViews(false);
                    this.Invalidate();
                    return MovementIsValid;
                }
            }
            catch (Exception e)
            {
                LogComponent.logCritical(e, MethodBase.GetCurrentMethod().ToString());
                LogComponent.logStack(e);
            }

            return false;
        }

        public Point VerifyMemoryViewPosition(MouseMovement mm, ref bool ValidMM)
        {
            try
            {
                // Computes the position a drag would produce, Position_ minus DeltaPoint_
                // truncated to int. If either coordinate falls below MinMemoryView_DynX_ or
                // MinMemoryView_DynY_, ValidMM is set false and the current position is returned
                // unchanged, so both axes are refused together. ValidMM is never set true here.
                // Example: minimums of 10, position (15, 50) and delta (8, 0) give (7, 50); X is
                // too small, so the result is (15, 50) and ValidMM is false. Point.Empty is
                // returned after a logged exception.
                Point pt = new Point(mm.Mv_.Position_.X - (int)mm.DeltaPoint_.X,
                    mm.Mv_.Position_.Y - (int)mm.DeltaPoint_.Y);

                if (pt.X < MinMemoryView_DynX_ || pt.Y < MinMemoryView_DynY_)
                {
                    ValidMM = false;
                    return mm.Mv_.Position_;
                }
                return pt;
            }
            catch (Exception e)
            {
                LogComponent.logCritical(e, MethodBase.GetCurrentMethod().ToString());
                LogComponent.logStack(e);
            }

            return Point.Empty;
        }

        public Point VerifyMemoryViewPosition(MouseMovement mm, MemoryView mv, ref bool ValidMM)
        {
            try
            {
                // Same check as the overload above, but applies mm's delta to the given view's own
                // position instead of mm.Mv_'s.
                Point pt = new Point(mv.Position_.X - (int)mm.DeltaPoint_.X,
                    mv.Position_.Y - (int)mm.DeltaPoint_.Y);

                if (pt.X < MinMemoryView_DynX_ || pt.Y < MinMemoryView_DynY_)
                {
                    ValidMM = false;
                    return mv.Position_;
                }
                return pt;
            }
            catch (Exception e)
            {
                LogComponent.logCritical(e, MethodBase.GetCurrentMethod().ToString());
                LogComponent.logStack(e);
            }

            return Point.Empty;
        }

        public void ResizeMemoryView(MouseMovement mm, int newWidth)
        {
            try
            {
                // The view is resized first, so GetColumnWidths below reads the widths as they
                // stand after Resize; those are passed back through the overload that takes an
                // int. Scroll limits are recomputed before the columns change, and the predraw and
                // repaint come last.
                mm.Mv_.Resize(newWidth);
                DetermineMaxVSB_N_HSB();

                ResizeColumns(mm, GetColumnWidths(mm), 4);

                PredrawMemoryViews();
                this.Invalidate();
            }
            catch (Exception e)
            {
                LogComponent.logCritical(e, MethodBase.GetCurrentMethod().ToString());
                LogComponent.logStack(e);
            }
        }

        public float[] GetColumnWidths(MouseMovement mm)
        {
            // The array has one entry per column, in column order. If reading fails partway, the
            // remaining entries stay 0.
            float[] width = new float[mm.Mv_.Columns_.ColumnInfo_.Length];

            try
            {
                int ii = 0;
                foreach (ColumnInfo ci in mm.Mv_.Columns_.ColumnInfo_)
                {
                    width[ii++] = ci.Width_;
                }
            }
            catch (Exception e)
            {
                LogComponent.logCritical(e, MethodBase.GetCurrentMethod().ToString());
                LogComponent.logStack(e);
            }

            return width;
        }

        private void ResizeColumns(MouseMovement mm, float[] newWidths)
        {
            try
            {
                // Applies the widths at the divider index held in the slider's LastBar_.
                mm.Mv_.ChangeColumnWidths(newWidths, mm.Slider_.LastBar_);

                // Each shown row is widened to the right edge of the last column, Offset_ plus
                // Width_, and keeps its height. ORPreCompute runs after the size change. Example:
                // a last column at Offset_ 180 with Width_ 60 gives rows 240 wide. The loop stops
                // at the first horizontal row, so rows after it are not updated.
                foreach (ObjectRow objRow in mm.Mv_.CurrentView_)
                {
                    if (objRow.ObjRowIs_.IsHorizontal_)
                    {
                        return;
                    }
                    if (objRow.ShowMe_)
                    {
                        objRow.Size_ = new SizeF(mm.Mv_.Columns_.ColumnInfo_[mm.Mv_.Columns_.ColumnInfo_.Length - 1].Offset_
                            + mm.Mv_.Columns_.ColumnInfo_[mm.Mv_.Columns_.ColumnInfo_.Length - 1].Width_,
                            objRow.Size_.Height);

                        objRow.ORPreCompute();
                    }
                }
            }
            catch (Exception e)
            {
                LogComponent.logCritical(e, MethodBase.GetCurrentMethod().ToString());
                LogComponent.logStack(e);
            }
        }

        private void ResizeColumns(MouseMovement mm, float[] newWidths, int jj)
        {
            try
            {
                // The loop body runs once, with ii equal to 0, so the widths are applied at
                // divider 0. newWidths needs at least two entries; with fewer, the read of index 1
                // throws, the catch logs it, and neither the columns nor the rows change.
                for (int ii = 0; ii < (1); ii++)
                {
                    float leftWidth = newWidths[ii];
                    float rightWidth = newWidths[ii + 1];
                    mm.Mv_.ChangeColumnWidths(newWidths, ii);
                }

                // Rows are updated the same way as in the two-argument overload: shown rows take
                // the right edge of the last column, and the first horizontal row ends the loop.
                foreach (ObjectRow objRow in mm.Mv_.CurrentView_)
                {
                    if (objRow.ObjRowIs_.IsHorizontal_)
                    {
                        return;
                    }
                    if (objRow.ShowMe_)
                    {
                        objRow.Size_ = new SizeF(mm.Mv_.Columns_.ColumnInfo_[mm.Mv_.Columns_.ColumnInfo_.Length - 1].Offset_
                            + mm.Mv_.Columns_.ColumnInfo_[mm.Mv_.Columns_.ColumnInfo_.Length - 1].Width_,
                            objRow.Size_.Height);

                        objRow.ORPreCompute();
                    }
                }
            }
            catch (Exception e)
            {
                LogComponent.logCritical(e, MethodBase.GetCurrentMethod().ToString());
                LogComponent.logStack(e);
            }
        }

        // 2-17-2013
        private float[] GetNewORWidths(MouseMovement mm, Point p)
        {
            // Computes new widths for the two columns on either side of divider LastBar_ while
            // that divider is dragged. Every returned pair sums to the two columns' original
            // total; only the zero pair after an exception does not. A column is never given less
            // than FieldMin_ through a clamp, and the BREACHED_LEFT and BREACHED_RIGHT states
            // record which side is pinned at that minimum so later events can hold it there or
            // release it.
            PointF pFMouse;
            Tree tr;
            ObjectRow or;
            int divide;
            float leftWidth, rightWidth, newLeftWidth, newRightWidth;
            float minWidth, width, nx, nxx;
            float startOffset;
            float[] newWidths;

            try
            {
                //
                // Divide is - the index just prior to the index where the divider
                //          belongs.
                //

                pFMouse = new PointF(p.X / this.XScale_, p.Y / this.YScale_);
                tr = mm.Slider_.Tree_;
                or = tr.Data_;
                divide = mm.Slider_.LastBar_;
                // divide and divide + 1 must both be valid column indices; the last bar has no
                // column to its right.
                leftWidth = mm.Mv_.Columns_.ColumnInfo_[divide].Width_;
                rightWidth = mm.Mv_.Columns_.ColumnInfo_[divide + 1].Width_;
                newLeftWidth = leftWidth;
                newRightWidth = rightWidth;
                minWidth = or.FieldMin_;
                width = leftWidth + rightWidth;
                // nx is the current X of the dragged bar in the same unscaled space as pFMouse,
                // which is the mouse point divided by the scales.
                nx = or.PtsBarsNorm_[divide].X;
                nxx = or.PtsBarsNorm_[divide + 1].X;

                // The scales are positive, so diffX has the sign of DeltaPoint_.X; only that sign
                // is used, to pick a branch.
                float diffX = this.XScale_ * mm.DeltaPoint_.X;

                if (diffX < 0.0)
                {
                    // With the right column already pinned at its minimum, a negative delta leaves
                    // both widths unchanged.
                    if (mm.CheckState(MouseState.BREACHED_RIGHT))
                    {
                        newWidths = new float[] { newLeftWidth, newRightWidth };
                        return newWidths;
                    }
                    // With the left column pinned, the widths stay unchanged while the mouse is
                    // still left of the bar. Once it passes the bar, the divider either pins the
                    // right column or is released to follow the mouse.
                    if (mm.CheckState(MouseState.BREACHED_LEFT))
                    {
                        newLeftWidth = leftWidth - mm.DeltaPoint_.X;
                        newRightWidth = rightWidth + mm.DeltaPoint_.X;
                        if (pFMouse.X < nx)
                        {
                            newWidths = new float[] { leftWidth, rightWidth };
                            return newWidths;
                        }
                        // Pushing the right column under the minimum flips the state to
                        // BREACHED_RIGHT. The right column is clamped to the minimum, like the
                        // other minimum cases.
                        if (newRightWidth < minWidth)
                        {
                            mm.RemoveState(MouseState.BREACHED_LEFT);
                            mm.AddState(MouseState.BREACHED_RIGHT);
                            newWidths = new float[] { width - minWidth, minWidth };
                            return newWidths;
                        }
                        mm.RemoveState(MouseState.BREACHED_LEFT);
                        mm.RemoveState(MouseState.BREACHED_RIGHT);

                        // startOffset is the left edge of the left column: the row's Location_.X
                        // for the first divider, otherwise the X of the previous bar.
                        startOffset = (divide == 0) ? or.Location_.X : or.PtsBarsNorm_[divide - 1].X;

                        // Places the divider at the mouse. Example: startOffset 10, mouse X 95 and
                        // a total width of 180 give widths 85 and 95.
                        newWidths = new float[] { pFMouse.X - startOffset, width - (pFMouse.X - startOffset) };
                        return newWidths;
                    }
                    // 1-2-2014 - diffX < 0.0
                    newLeftWidth = leftWidth - mm.DeltaPoint_.X;
                    newRightWidth = rightWidth + mm.DeltaPoint_.X;

                    // Default rule: the left column loses DeltaPoint_.X and the right gains it.
                    // Example: widths 100 and 80, minimum 30 and a delta of -20 give 120 and 60. A
                    // delta of -60 would leave the right column at 20, so the pair is clamped to
                    // 150 and 30 and BREACHED_RIGHT is set.
                    if (newRightWidth <= minWidth)
                    {
                        mm.RemoveState(MouseState.BREACHED_LEFT);
                        mm.AddState(MouseState.BREACHED_RIGHT);
                        newWidths = new float[] { width - minWidth, minWidth };
                        return newWidths;
                    }
                    else
                    {
                        // The right side is tested first, so if both columns would be at or under
                        // the minimum, the right one is pinned.
                        if (newLeftWidth <= minWidth)
                        {
                            mm.AddState(MouseState.BREACHED_LEFT);
                            mm.RemoveState(MouseState.BREACHED_RIGHT);
                            newWidths = new float[] { minWidth, width - minWidth };
                            return newWidths;
                        }
                        else
                        {
                            mm.RemoveState(MouseState.BREACHED_RIGHT);
                            newWidths = new float[] { newLeftWidth, width - newLeftWidth };
                            return newWidths;

                        }
                    }
                }
                if (diffX > 0.0)
                {
                    // With the right column pinned and a positive delta, the left column is pinned
                    // instead if it would drop below the minimum. If the mouse is still right of
                    // the bar, the right column stays pinned. Otherwise both states clear and the
                    // divider moves to the mouse.
                    if (mm.CheckState(MouseState.BREACHED_RIGHT))
                    {
                        newLeftWidth = leftWidth - mm.DeltaPoint_.X;
                        newRightWidth = rightWidth + mm.DeltaPoint_.X;
                        if (newLeftWidth < minWidth)
                        {
                            mm.AddState(MouseState.BREACHED_LEFT);
                            mm.RemoveState(MouseState.BREACHED_RIGHT);
                            newWidths = new float[] { minWidth, width - minWidth };
                            return newWidths;
                        }
                        if (nx < pFMouse.X)
                        {
                            mm.RemoveState(MouseState.BREACHED_LEFT);
                            mm.AddState(MouseState.BREACHED_RIGHT);
                            newWidths = new float[] { width - minWidth, minWidth };
                            return newWidths;
                        }
                        mm.RemoveState(MouseState.BREACHED_LEFT);
                        mm.RemoveState(MouseState.BREACHED_RIGHT);

                        startOffset = (divide == 0) ? or.Location_.X : or.PtsBarsNorm_[divide - 1].X;

                        newWidths = new float[] { pFMouse.X - startOffset, width - (pFMouse.X - startOffset) };
                        return newWidths;
                    }
                    // With the left column pinned, a positive delta leaves both widths unchanged.
                    if (mm.CheckState(MouseState.BREACHED_LEFT))
                    {
                        newWidths = new float[] { newLeftWidth, newRightWidth };
                        return newWidths;
                    }
                    // 1-2-2014
                    newLeftWidth = leftWidth - mm.DeltaPoint_.X;
                    newRightWidth = rightWidth + mm.DeltaPoint_.X;

                    if (newRightWidth <= minWidth)
                    {
                        mm.RemoveState(MouseState.BREACHED_LEFT);
                        mm.AddState(MouseState.BREACHED_RIGHT);
                        newWidths = new float[] { width - minWidth, minWidth };
                        return newWidths;
                    }
                    else
                    {
                        if (newLeftWidth <= minWidth)
                        {
                            mm.AddState(MouseState.BREACHED_LEFT);
                            mm.RemoveState(MouseState.BREACHED_RIGHT);
                            newWidths = new float[] { minWidth, width - minWidth };
                            return newWidths;
                        }
                        else
                        {
                            mm.RemoveState(MouseState.BREACHED_LEFT);
                            mm.RemoveState(MouseState.BREACHED_RIGHT);
                            newWidths = new float[] { newLeftWidth, width - newLeftWidth };
                            return newWidths;
                        }
                    }
                }
                else
                {
                    // Reached when diffX is zero. With a zero delta the widths stay the same
                    // unless one already sits at the minimum, because the tests use
                    // less-than-or-equal. Example: a right column of exactly 30 with minimum 30
                    // returns the clamped pair and sets BREACHED_RIGHT.
                    newLeftWidth = leftWidth - mm.DeltaPoint_.X;
                    newRightWidth = rightWidth + mm.DeltaPoint_.X;
                    if (newRightWidth <= minWidth)
                    {
                        mm.RemoveState(MouseState.BREACHED_LEFT);
                        mm.AddState(MouseState.BREACHED_RIGHT);
                        newWidths = new float[] { width - minWidth, minWidth };
                        return newWidths;
                    }
                    else
                    {
                        if (newLeftWidth <= minWidth)
                        {
                            mm.AddState(MouseState.BREACHED_LEFT);
                            mm.RemoveState(MouseState.BREACHED_RIGHT);
                            newWidths = new float[] { minWidth, width - minWidth };
                            return newWidths;
                        }
                        else
                        {
                            mm.RemoveState(MouseState.BREACHED_LEFT);
                            mm.RemoveState(MouseState.BREACHED_RIGHT);
                            newWidths = new float[] { newLeftWidth, width - newLeftWidth };
                            return newWidths;
                        }
                    }
                }
            }
            catch (Exception e)
            {
                LogComponent.logCritical(e, MethodBase.GetCurrentMethod().ToString());
                LogComponent.logStack(e);
            }

            // A logged exception yields two zero widths.
            newWidths = new float[2];
            return newWidths;
        }

        //
        // KeyDown
        //
        // Gets called if a key is pressed - need the current state
        //      of the Control key to determine how to interpret
        //      the MouseWheel command
        //

        public void ObjForm_KeyDown(object sender, KeyEventArgs e)
        {
            // Ctrl is tracked here because the mouse wheel handler reads blnCntrlKeyDown to choose
            // between zooming and scrolling.
            if (e.KeyCode == Keys.ControlKey)
            {
                blnCntrlKeyDown = true;
            }
        }

        public void ObjForm_KeyUp(object sender, KeyEventArgs e)
        {
            // Releasing Ctrl clears the flag and returns, so a Ctrl release never triggers a zoom
            // key action.
            if (e.KeyCode == Keys.ControlKey)
            {
                blnCntrlKeyDown = false;
                return;
            }

            //
            // F3 = Zoom In
            // F4 = Zoom Out
            //

            if (e.KeyCode == Keys.F3)
            {
                ObjViewZoomIn();
            }
            else if (e.KeyCode == Keys.F4)
            {
                ObjViewZoomOut();
            }
        }

        public void ObjViewZoomIn()
        {
            // Each scale grows by 0.1 while it is below 4.0. The test comes before the add, so the
            // last step can end just past 4.0 but always below 4.1. Example: starting at 1.0,
            // thirty steps reach about 4.0.
            if (this.XScale_ < 4.0)
            {
                this.XScale_ += .1F;
            }
            if (this.YScale_ < 4.0)
            {
                this.YScale_ += .1F;
            }

            // Scroll limits are recomputed because the scaled content size changed, then the form
            // is repainted.
            this.DetermineMaxVSB_N_HSB();
            this.Invalidate();
        }

        public void ObjViewZoomOut()
        {
            // Each scale shrinks by 0.1 while it is above 0.2, so the smallest reachable value
            // stays above 0.1.
            if (this.XScale_ > .2F)
            {
                this.XScale_ -= .1F;
            }
            if (this.YScale_ > .2F)
            {
                this.YScale_ -= .1F;
            }

            this.DetermineMaxVSB_N_HSB();
            this.Invalidate();
        }

        //
        // MouseWheel
        //
        // Old version zoomed in/out on the scene, due to
        //  the boundaries of the parent form being resized
        //  in the control was resized
        //
        // New version uses the mouse wheel (in the object display pane
        //  only) as a scroller or vertical scroll bar - with
        //      the control key - continues to resize the object
        //      display
        //
        // Note - the IDE version of this handler does not handle
        //  the ALT-key as certain system components cannot be re-sized.
        //

        public void ObjForm_MouseWheel(object sender, MouseEventArgs e)
        {
            try
            {
                // With Ctrl held, the wheel zooms using the same limits as F3 and F4: a positive
                // Delta zooms in and any other Delta zooms out. Without Ctrl, a wheel turn over an
                // array row scrolls that array. When PrepScrollArray succeeds the handler returns
                // at once, skipping the scroll-limit update and repaint at the end. In every other
                // case the vertical scroll bar moves by SmallChange.
                int itmpPosition = Vsb_.Value;

                if (blnCntrlKeyDown)
                {
                    if (e.Delta > 0)
                    {
                        if (this.XScale_ < 4.0)
                        {
                            this.XScale_ += .1F;
                        }
                        if (this.YScale_ < 4.0)
                        {
                            this.YScale_ += .1F;
                        }
                    }
                    else
                    {
                        if (this.XScale_ > .2F)
                        {
                            this.XScale_ -= .1F;
                        }
                        if (this.YScale_ > .2F)
                        {
                            this.YScale_ -= .1F;
                        }
                    }
                    this.Invalidate();
                }
                else
                {
                    int jj = Vsb_.SmallChange;
                    ObjectRow or = new ObjectRow();
                    // The call's return value is ignored; the IsMouseOver_ flag on the row passed
                    // back by reference decides whether array scrolling is tried.
                    IsOverObjectRow(MouseMovement_, e.Location, ref or);
                    if (or.ObjRowIs_.IsMouseOver_)
                    {
                        if (IsObjectRowArray(or))
                        {
                            // For an array row, the tree found by FindUptreeVectorPoint is the one
                            // scrolled.
                            Tree trArrayHead = FindUptreeVectorPoint(or).Tree_;

                            if (e.Delta > 0)
                            {
                                if (PrepScrollArray(trArrayHead, ScrollDirection.UP, true))
                                    return;
                            }
                            else
                            {
                                if (PrepScrollArray(trArrayHead, ScrollDirection.DOWN, true))
                                    return;
                            }
                        }
                        else if (IsArrayElementChild(or))
                        {
                            Tree trArrayChild = FindUptreeVectorPoint(or).Tree_;

                            // For a field inside an array element, the walk follows
                            // ClosestRightParent_ until a row has none, and the top of that chain
                            // is the tree scrolled.
                            while (trArrayChild != null)
                            {
                                if (trArrayChild.Data_.ClosestRightParent_ == null)
                                {
                                    break;
                                }
                                trArrayChild = trArrayChild.Data_.ClosestRightParent_;
                            }

                            if (e.Delta > 0)
                            {
                                if (PrepScrollArray(trArrayChild, ScrollDirection.UP, true))
                                    return;
                            }
                            else
                            {
                                if (PrepScrollArray(trArrayChild, ScrollDirection.DOWN, true))
                                    return;
                            }
                        }
                    }

                    // A negative Delta increases Value by SmallChange and a positive one decreases
                    // it, clamping at Maximum and Minimum. Example: Value 95, SmallChange 10,
                    // Maximum 100 and a negative Delta give 105, which is not below 100, so Value
                    // becomes 100.
                    if (e.Delta < 0)
                    {
                        if ((itmpPosition + jj) < Vsb_.Maximum)
                        {
                            Vsb_.Value += jj;
                        }
                        else
                        {
                            Vsb_.Value = Vsb_.Maximum;
                        }
                    }
                    else
                    {
                        if ((itmpPosition - jj) > Vsb_.Minimum)
                        {
                            Vsb_.Value -= jj;
                        }
                        else
                        {
                            Vsb_.Value = Vsb_.Minimum;
                        }
                    }
                }

                DetermineMaxVSB_N_HSB();
                this.Invalidate();
            }
            catch (Exception e2)
            {
                LogComponent.logCritical(e2, MethodBase.GetCurrentMethod().ToString());
                LogComponent.logStack(e2);
            }
        }

        public bool IsOverArrayScroll(ObjectRow or)
        {
            try
            {
                // When both ends of ArrayScroll_ are set, the row counts if its ShowMeIndex_ lies
                // between theirs, inclusive; for example, ends at 4 and 9 accept indices 4 through
                // 9. When either end is null, any row whose symbol has NumDims_ above 0 counts.
                if (this.ArrayScroll_.ORTop_ != null && this.ArrayScroll_.ORBottom_ != null)
                {
                    if (or.ShowMeIndex_ >= ArrayScroll_.ORTop_.ShowMeIndex_ &&
                        or.ShowMeIndex_ <= ArrayScroll_.ORBottom_.ShowMeIndex_)
                    {
                        return true;
                    }
                }
                else
                {
                    if (or.Sd_.NumDims_ > 0)
                    {
                        return true;
                    }
                }
            }
            catch (Exception e)
            {
                LogComponent.logCritical(e, MethodBase.GetCurrentMethod().ToString());
                LogComponent.logStack(e);
            }

            return false;
        }

        public bool IsArrayElementChild(ObjectRow or)
        {
            try
            {
                // True only for a struct field whose immediate ClosestRightParent_ row is an
                // array; only that one level up is checked.
                if (or.Sd_.IsStructField_)
                {
                    Tree parent = or.ClosestRightParent_;
                    if (parent != null)
                    {
                        if (parent.Data_.Sd_.IsArr_)
                        {
                            return true;
                        }
                    }
                }
            }
            catch (Exception e)
            {
                LogComponent.logCritical(e, MethodBase.GetCurrentMethod().ToString());
                LogComponent.logStack(e);
            }

            return false;
        }

        // 1-25-2014
        public bool PrepScrollArray(Tree trArrayHead, ScrollDirection scrolldir, bool UpdateArrayForm)
        {
            try
            {
                // Both directions do the same steps with their own ScrollDirection. A null tree or
                // a null Data_ returns false without scrolling. Otherwise the array is scrolled,
                // the array form's from/to boxes are optionally refreshed, and the up/down rows
                // are updated when TimerMouseOverArray_.State_ is 0 or more. The result is then
                // true, which ends the mouse wheel handler early.
                if (scrolldir == ScrollDirection.UP)
                {
                    if (trArrayHead != null)
                    {
                        ObjectRow orParent = trArrayHead.Data_;
                        if (orParent != null)
                        {
                            ScrollArray(trArrayHead, ScrollDirection.UP);
                            if (UpdateArrayForm)
                            {
                                ArrayForm_.UpdateFromToTextBoxes(trArrayHead);
                            }
                            if (this.TimerMouseOverArray_.State_ > -1)
                            {
                                UpdateArrayScrollUpDownObjRows();
                            }
                            return true;
                        }
                    }
                }
                else if (trArrayHead != null)
                {
                    ObjectRow orParent = trArrayHead.Data_;
                    if (orParent != null)
                    {
                        ScrollArray(trArrayHead, ScrollDirection.DOWN);
                        if (UpdateArrayForm)
                        {
                            ArrayForm_.UpdateFromToTextBoxes(trArrayHead);
                        }
                        if (this.TimerMouseOverArray_.State_ > -1)
                        {
                            UpdateArrayScrollUpDownObjRows();
                        }
                        return true;
                    }
                }
            }
            catch (Exception e)
            {
                LogComponent.logCritical(e, MethodBase.GetCurrentMethod().ToString());
                LogComponent.logStack(e);
            }

            return false;
        }


        public void ObjForm_VScroll(object sender, System.Windows.Forms.ScrollEventArgs e)
        {
            // Scroll bar events need only a repaint, since drawing reads the scroll position; the
            // horizontal change handler does nothing.
            this.Invalidate();
        }

        public void ObjForm_HScroll(object sender, System.Windows.Forms.ScrollEventArgs e)
        {
            this.Invalidate();
        }

        public void ObjForm_VScrollMouse(object sender, EventArgs e)
        {
            this.Invalidate();
        }

        public void ObjForm_HScrollMouse(object sender, EventArgs e)
        {
            this.Invalidate();
        }

        public void ObjForm_VScrollChange(object sender, EventArgs e)
        {
            this.Invalidate();
        }

        public void ObjForm_HScrollChange(object sender, EventArgs e)
        {
        }

        //
        // DeterminePointerPairType - Determine if what variety of arrow indicator is
        //      required to indicate what type of reference this is. Reference types:
        //
        //          (1) PHANTOMED - at least one end of the pointer cannot be located
        //              because one or both of its ends are hidden in a collapsed
        //              object row - an arrow to/from the collapsed entity is shown as
        //              a dashed line to represent the phantom object row, and the
        //              ObjectRow containing the pointer/reference is highlighted by
        //              setting a Toggle bit in the ObjectRow.
        //          (2) SELFREF - the reference refers to itself, or is descended from itself,
        //              the toggle is set in the pointer pair and it is necessary to amend the
        //              normal code due to the fact that it can create infinitely long lines in
        //              the display
        //          (3) TOPMV - this indicates whether the source of the reference is in the top
        //              memoryview, either the quad system, stack, global variables or string literals
        //          (4) NORMAL - this represents a vanilla reference indicator
        //
        //

        public PointerPair DeterminePointerPairType(ObjectRow source, ObjectRow target)
        {
            // Debug-only checks: the source must be a pointer, IndirLevel_ above 0, and its Value_
            // text must equal the target address as "0x" plus eight uppercase hex digits; for
            // example, address 0x1A2B must appear as "0x00001A2B".
            System.Diagnostics.Debug.Assert(source.Sd_.IndirLevel_ > 0);
            System.Diagnostics.Debug.Assert(source.Sd_.Value_
                        == "0x" + target.Sd_.Address_.ToString("X8"));

            // Starts as NORMAL; only the PHANTOMED bit is ever added here, and it is OR'd in, so a
            // hidden source and a hidden target together still set one bit.
            PointerPair pp2 = new PointerPair(PointerPairType.NORMAL);

            try
            {
                //
                // Test to see if PHANTOMED is required
                //

                if (!target.ShowMe_)
                {
                    //
                    // make the indicator
                    //
                    ObjectRow orTmp = target;
                    // For a hidden target, the walk goes up through ClosestRightParent_ to the
                    // nearest shown row and marks it as a pointer target so the arrow has
                    // somewhere visible to end. A chain with no shown row reaches a null parent;
                    // the exception is logged and the pair is returned with the bits set so far.
                    while (!orTmp.ShowMe_)
                    {
                        orTmp = orTmp.ClosestRightParent_.Data_;
                    }
                    orTmp.ObjRowIs_.IsPointerTarget_ = true;
                    pp2.Type_ |= PointerPairType.PHANTOMED;
                }

                if (!source.ShowMe_)
                {
                    //
                    // make the indicator
                    //
                    ObjectRow orTmp = source;
                    // The hidden source is handled the same way, marking the nearest shown
                    // ancestor as the pointer source.
                    while (!orTmp.ShowMe_)
                    {
                        orTmp = orTmp.ClosestRightParent_.Data_;
                    }
                    orTmp.ObjRowIs_.IsPointerSrc_ = true;
                    pp2.Type_ |= PointerPairType.PHANTOMED;
                }
            }
            catch (Exception e)
            {
                LogComponent.logCritical(e, MethodBase.GetCurrentMethod().ToString());
                LogComponent.logStack(e);
            }

            return pp2;
        }
    }
}
