/*
 * Tracks the mouse over the form's memory views and object rows, and routes Win32 mouse,
 * non-client and timer messages to the handlers that use that tracking. MouseMovement keeps a
 * bit-flag MouseState together with the view and rows under the pointer, and its Clear methods
 * reset the hover flags on those objects before dropping them. WndProc decodes each pointer
 * position from LParam with LOWORD and HIWORD. It passes that point and the shared MouseMovement_
 * to ProcessLeftButtonDown, ProcessLeftButtonUp, ProcessRightButtonDown or ProcessMouseMovement,
 * then hands the message to base.WndProc. CheckMemoryView and SearchOrderedMemList turn a point
 * into a memory view by testing it against GetNormalizedBounds, which is given the form's
 * Point2ScrollNorm, XScale_ and YScale_.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using System.Windows.Forms;
using System.Drawing;
using System.Drawing.Drawing2D;

namespace TelnoNia
{
    public partial class ObjForm : Form
    {
        // global members
        public static TreeFuncs TreeFxn_ = new TreeFuncs();
        /// <summary>
        /// Pairs a memory view with a tree node.
        /// </summary>
        public class PointerSourceInfo
        {
            public MemoryView Mv_;
            public Tree Src_;

            public PointerSourceInfo(MemoryView mv, Tree t)
            {
                Mv_ = mv;
                Src_ = t;
            }
        }

        /// <summary>
        /// Pairs a dynamic memory view with the position it is to be given.
        /// </summary>
        public class NodeToChange
        {
            public DynamicMemoryView Dmv_;
            public Point TargetPos_;
            public NodeToChange(DynamicMemoryView dmv, Point targetPos)
            {
                Dmv_ = dmv;
                int maxHeight = 0;
                TreeFxn_.GetTreeSizePixels(dmv.Tree_, ref maxHeight);
                TargetPos_ = targetPos;
            }
        }

        /// <summary>
        /// Holds the mouse position, mouse proportion and scroll position captured when panning
        /// starts.
        /// </summary>
        public class Panning
        {
            public Point StartMousePosition_;
            public PointF StartMouseProportion_;
            public Point StartScrollPosition_;
        }

        public class Slider
        {
            public int LastBar_;
            public Tree Tree_;
            public Slider()
            {
                // A new slider starts with LastBar_ at -1 and no tree.
                LastBar_ = -1;
                Tree_ = null;
            }
        }

        /// <summary>
        /// Each member is its own bit, so several can be set in State_ at once, e.g. IDLE | PANNING
        /// = 0x0005. IDLE is a bit of its own, not zero, and AddState does not clear it, so it
        /// stays set until RemoveState or a plain assignment removes it.
        /// </summary>
        public enum MouseState
        {
            IDLE = 0x0001,
            LEFT_BUTTON_DOWN = 0x0002,
            PANNING = 0x0004,
            SLIDING = 0x0008,
            BREACHED_LEFT = 0x0010,
            BREACHED_RIGHT = 0x0020,
            OVER_SLIDER_BAR = 0x0040,
            OVER_LEFT_BORDER = 0x0080,
            OVER_RIGHT_BORDER = 0x0100,
            OVER_TOP_BORDER = 0x0200,
            OVER_BOTTOM_BORDER = 0x0400,
            OVER_TOP_RIGHT_CORNER = 0x0800,
            OVER_BOTTOM_RIGHT_CORNER = 0x1000,
            OVER_TOP_LEFT_CORNER = 0x2000,
            OVER_BOTTOM_LEFT_CORNER = 0x4000,
            OVER_OPEN_ARRAY = 0x8000,
            OVER_TITLE_BAR = 0x10000
        }

        /// <summary>
        /// Per-form mouse tracking: a state bit set, the hovered memory view, and the current and
        /// previous hovered object rows.
        /// </summary>
        public class MouseMovement
        {
            public MouseMovement()
            {
                State_ = MouseState.IDLE;
                Mv_ = null;
                Panning_ = new Panning();
                Slider_ = new Slider();
                PrevPoint_ = new PointF();
                DeltaPoint_ = new PointF();
                LButtonDown_ = new PointF();
                PredrawFxn_ = null;
                IsMove_ = false;
            }
            public MouseState State_;
            public MemoryView Mv_;
            public Panning Panning_;
            public Slider Slider_;
            public PointF PrevPoint_;
            public PointF DeltaPoint_;
            public bool IsMove_;
            public PointF LButtonDown_;
            public delegate void PredrawFxn();
            public PredrawFxn PredrawFxn_;
            public MemoryView CurrentMemoryView_;
            public ObjectRow CurrentObjRow_;
            public ObjectRow LastObjRow_;
            /// <summary>
            /// Holds the rows whose hover flags the last ClearMouseOverObjectRows call reset; each
            /// such call empties it first.
            /// </summary>
            public List<ObjectRow> LstMouseOverObjRow_ = new List<ObjectRow>();

            /// <summary>
            /// Replaces the whole bit set with IDLE, unlike RemoveState, which clears only the
            /// given bits.
            /// </summary>
            public void Reset()
            {
                State_ = MouseState.IDLE;
            }

            /// <summary>
            /// True if any bit of state is also set in State_, so a combined mask tests for any one
            /// of its flags. Example: State_ 0x0006 and state PANNING | SLIDING (0x000C) give
            /// 0x0004, which is true.
            /// </summary>
            public bool CheckState(MouseState state)
            {
                if ((state & State_) != 0)
                    return true;
                else
                    return false;
            }

            /// <summary>
            /// Clears only the given bits. Example: 0x0006 &amp; ~0x0004 leaves 0x0002
            /// (LEFT_BUTTON_DOWN).
            /// </summary>
            public void RemoveState(MouseState state)
            {
                State_ = State_ & ~(state);
            }

            public void AddState(MouseState state)
            {
                State_ |= state;
            }

            /// <summary>
            /// True while a memory view is recorded; ClearMemoryViews sets it back to null.
            /// </summary>
            public bool IsInAnyTree()
            {
                if (Mv_ == null)
                    return false;
                else
                    return true;
            }

            public void SetLButtonPoint(PointF p)
            {
                LButtonDown_ = p;
            }

            public PointF GetLButtonPoint()
            {
                return LButtonDown_;
            }

            public void ClearLButtonPoint()
            {
                // Resets the point to the default PointF, (0, 0).
                LButtonDown_ = new PointF();
            }

            /// <summary>
            /// Clears the eight border and corner bits. Button, panning, sliding, breach,
            /// slider-bar, open-array and title-bar bits stay as they are.
            /// </summary>
            public void RemoveBorderStates()
            {
                RemoveState(MouseState.OVER_LEFT_BORDER);
                RemoveState(MouseState.OVER_RIGHT_BORDER);
                RemoveState(MouseState.OVER_TOP_BORDER);
                RemoveState(MouseState.OVER_BOTTOM_BORDER);
                RemoveState(MouseState.OVER_TOP_RIGHT_CORNER);
                RemoveState(MouseState.OVER_BOTTOM_RIGHT_CORNER);
                RemoveState(MouseState.OVER_TOP_LEFT_CORNER);
                RemoveState(MouseState.OVER_BOTTOM_LEFT_CORNER);
            }

            /// <summary>
            /// On the first call both fields become or. After that, the old current row becomes
            /// LastObjRow_ and has all its hover flags cleared before or is marked as hovered. If
            /// or is the current row, only IsMouseOver_ ends up set again. A null or throws at the
            /// flag write and is logged; in the second branch LastObjRow_ has been updated and
            /// CurrentObjRow_ set to null by then.
            /// </summary>
            public void AssignCurrentObjectRow(ObjectRow or)
            {
                try
                {
                    if (CurrentObjRow_ == null)
                    {
                        LastObjRow_ = or;
                        CurrentObjRow_ = or;
                        CurrentObjRow_.ObjRowIs_.IsMouseOver_ = true;
                    }
                    else
                    {
                        LastObjRow_ = CurrentObjRow_;
                        LastObjRow_.ObjRowIs_.IsMouseOver_ = false;
                        LastObjRow_.LeftLandingPad_.IsOver_ = false;
                        LastObjRow_.RightLandingPad_.IsOver_ = false;
                        LastObjRow_.ObjRowIs_.IsOverClose_ = false;
                        LastObjRow_.ObjRowIs_.IsOverCollapse_ = false;
                        LastObjRow_.ObjRowIs_.IsOverSymbol_ = false;
                        CurrentObjRow_ = or;
                        CurrentObjRow_.ObjRowIs_.IsMouseOver_ = true;
                    }
                }
                catch (Exception ex)
                {
                    LogComponent.logCritical(ex, System.Reflection.MethodBase.GetCurrentMethod().ToString());
                    LogComponent.logStack(ex, "");
                }
            }

            /// <summary>
            /// Clears only IsMouseOver_ and keeps both row references and their other hover flags,
            /// unlike ClearMouseOverObjectRows.
            /// </summary>
            public void ClearIsOverMembers()
            {
                try
                {
                    if (CurrentObjRow_ != null)
                        CurrentObjRow_.ObjRowIs_.IsMouseOver_ = false;

                    if (LastObjRow_ != null)
                        LastObjRow_.ObjRowIs_.IsMouseOver_ = false;
                }
                catch (Exception ex)
                {
                    LogComponent.logCritical(ex, System.Reflection.MethodBase.GetCurrentMethod().ToString());
                    LogComponent.logStack(ex, "");
                }
            }

            /// <summary>
            /// Resets every hover flag on both tracked rows, records them in LstMouseOverObjRow_,
            /// then forgets them. After a single AssignCurrentObjectRow both fields refer to the
            /// same row, so that row is added to the list twice.
            /// </summary>
            public void ClearMouseOverObjectRows()
            {
                try
                {
                    LstMouseOverObjRow_.Clear();
                    if (CurrentObjRow_ != null)
                    {
                        CurrentObjRow_.ObjRowIs_.IsMouseOver_ = false;
                        CurrentObjRow_.RightLandingPad_.IsOver_ = false;
                        CurrentObjRow_.LeftLandingPad_.IsOver_ = false;
                        CurrentObjRow_.ObjRowIs_.IsOverClose_ = false;
                        CurrentObjRow_.ObjRowIs_.IsOverCollapse_ = false;
                        CurrentObjRow_.ObjRowIs_.IsOverSymbol_ = false;
                        LstMouseOverObjRow_.Add(CurrentObjRow_);
                    }

                    if (LastObjRow_ != null)
                    {
                        LastObjRow_.ObjRowIs_.IsMouseOver_ = false;
                        LastObjRow_.RightLandingPad_.IsOver_ = false;
                        LastObjRow_.LeftLandingPad_.IsOver_ = false;
                        LastObjRow_.ObjRowIs_.IsOverClose_ = false;
                        LastObjRow_.ObjRowIs_.IsOverCollapse_ = false;
                        LastObjRow_.ObjRowIs_.IsOverSymbol_ = false;
                        LstMouseOverObjRow_.Add(LastObjRow_);
                    }

                    CurrentObjRow_ = null;
                    LastObjRow_ = null;
                }
                catch (Exception ex)
                {
                    LogComponent.logCritical(ex, System.Reflection.MethodBase.GetCurrentMethod().ToString());
                    LogComponent.logStack(ex, "");
                }
            }

            /// <summary>
            /// Clears the view's hover and drop-down-button flags before dropping it, so
            /// IsInAnyTree returns false afterwards.
            /// </summary>
            public void ClearMemoryViews()
            {
                try
                {
                    if (Mv_ != null)
                    {
                        Mv_.IsOver_ = false;
                        Mv_.IsOverDropDownButton_ = false;
                        Mv_ = null;
                    }
                }
                catch (Exception ex)
                {
                    LogComponent.logCritical(ex, System.Reflection.MethodBase.GetCurrentMethod().ToString());
                    LogComponent.logStack(ex, "");
                }
            }

            /// <summary>
            /// Rows first, then the view, then the border bits. Other state bits and the
            /// left-button point are left as they are.
            /// </summary>
            public void ClearAllMembers()
            {
                ClearMouseOverObjectRows();
                ClearMemoryViews();
                RemoveBorderStates();
            }

            public bool CheckMouseOverObjRowStates()
            {
                // True while either row reference is set, that is, from the first
                // AssignCurrentObjectRow until ClearMouseOverObjectRows.
                if (LastObjRow_ != null || CurrentObjRow_ != null)
                    return true;
                else
                    return false;
            }

        }

        /// <summary>
        /// Both collections start empty in the constructor.
        /// </summary>
        public class MapOut
        {
            public Dictionary<ObjectRow, ObjectRow> Map_;
            public List<ObjectRow> DeadPtrList_;
            public MapOut()
            {
                Map_ = new Dictionary<ObjectRow, ObjectRow>();
                DeadPtrList_ = new List<ObjectRow>();
            }
        }

        public struct ColumnParameter
        {
            public ObjRowPrototypes ORP;
            public float TotalObjRowWidth;
            public bool UsePct;
        }

        // members
        public enum PointerGraphClickType
        {
            SOURCE,
            TARGET,
            /// <summary>
            /// Has the same underlying value as SOURCE, so the two compare equal and cannot both
            /// label cases in one switch.
            /// </summary>
            SINGLECLICK = SOURCE,
        }

        /// <summary>
        /// Returns its argument unchanged.
        /// </summary>
        public ObjectRow FindUpTreeVectorPoint(ObjectRow or)
        {
            return or;
        }

        /// <summary>
        /// Follows ClosestRightParent_ links recursively up to the row that has none. A row without
        /// a parent returns itself, and the recursion depth equals the length of the chain.
        /// </summary>
        private ObjectRow GetUltimateRightParent(ObjectRow or)
        {
            if (or.ClosestRightParent_ == null)
                return or;

            return GetUltimateRightParent(or.ClosestRightParent_.Data_);
        }

        /// <summary>
        /// Walks up the ClosestRightParent_ chain and returns the first ancestor whose Symbol_
        /// equals SymbolName in an ordinal comparison. The starting row itself is never matched,
        /// and null is returned when the chain ends without a match.
        /// </summary>
        private ObjectRow GetRightParentWithName(ObjectRow or, string SymbolName)
        {
            if (or.ClosestRightParent_ == null)
                return null;

            if (or.ClosestRightParent_.Data_.Sd_.Symbol_ == SymbolName)
                return or.ClosestRightParent_.Data_;
            else
                return GetRightParentWithName(or.ClosestRightParent_.Data_, SymbolName);
        }

        /// <summary>
        /// Finds topOr's position in visibleOrs, then moves bottomOr to the last of the rows right
        /// after it that are indented deeper. Example: indents [0,1,2,1,0] with topOr at index 1
        /// set bottomOr to index 2, and index 3 (indent 1) ends the loop. If topOr is not in the
        /// list, or no deeper row follows it, bottomOr keeps the caller's value.
        /// </summary>
        public void FindTopAndBottomVisibleArrayNodes(ObjectRow currentOr, ref ObjectRow bottomOr, ref ObjectRow topOr, List<ObjectRow> visibleOrs)
        {
            try
            {
                if (IsNestedArray(currentOr))
                    topOr = FindUptreeVectorPoint(currentOr);
                else
                    topOr = FindUptreeVectorPoint(currentOr);

                int startidx = 0;
                foreach (ObjectRow or2 in visibleOrs)
                {
                    if (or2 == topOr)
                        break;

                    ++startidx;
                }

                for (int endidx = startidx + 1; endidx < visibleOrs.Count; endidx++)
                {
                    if (visibleOrs[endidx].Indent_ <= topOr.Indent_)
                        break;

                    bottomOr = visibleOrs[endidx];
                }
            }
            catch (Exception ex)
            {
                LogComponent.logCritical(ex, System.Reflection.MethodBase.GetCurrentMethod().ToString());
                LogComponent.logStack(ex, "");
            }
        }

        /// <summary>
        /// Only an array that is also a struct field counts.
        /// </summary>
        public bool IsNestedArray(ObjectRow or)
        {
            if (or.Sd_.IsArr_ && or.Sd_.IsStructField_)
                return true;

            return false;
        }

        /// <summary>
        /// Returns the first view, in list order, whose normalized bounds contain p. It returns
        /// null if none matches or an exception is logged. SearchOrderedMemList scans in reverse
        /// instead.
        /// </summary>
        public MemoryView CheckMemoryView(Point p, List<MemoryView> memoryViewL)
        {
            RectangleF r;
            MemoryView mv;

            try
            {
                foreach (MemoryView m in memoryViewL)
                {
                    r = m.GetNormalizedBounds(Point2ScrollNorm, XScale_, YScale_);

                    if (r.Contains(p))
                    {
                        mv = m;
                        return mv;
                    }
                }
            }
            catch (Exception ex)
            {
                LogComponent.logCritical(ex, System.Reflection.MethodBase.GetCurrentMethod().ToString());
                LogComponent.logStack(ex, "");
            }
            return null;
        }

        /// <summary>
        /// Scans from the end, so where bounds overlap the view latest in the list wins. With a
        /// count of 3 it checks indexes 2, 1 and 0.
        /// </summary>
        public MemoryView SearchOrderedMemList(Point p, List<MemoryView> SortedMemsL)
        {
            int count;
            RectangleF R;
            try
            {
                count = SortedMemsL.Count;

                for (int i = count - 1; i > -1; i--)
                {
                    R = SortedMemsL[i].GetNormalizedBounds(Point2ScrollNorm, XScale_, YScale_);
                    if (R.Contains(p))
                        return SortedMemsL[i];
                }
            }
            catch (Exception ex)
            {
                LogComponent.logCritical(ex, System.Reflection.MethodBase.GetCurrentMethod().ToString());
                LogComponent.logStack(ex, "");
            }

            return null;
        }

        /// <summary>
        /// Only the origin goes through Point2ScrollNorm; the size is only scaled. Example:
        /// (10,20,30,40) with the origin mapped to (5,15), xscale 2 and yscale 1 gives
        /// (10,15,60,40).
        /// </summary>
        public RectangleF NormalizeRect(RectangleF rNorm, float xscale, float yscale)
        {
            RectangleF r;
            PointF p;

            r = rNorm;
            p = new PointF(r.X, r.Y);
            p = Point2ScrollNorm(p, 0, false);
            r.X = p.X;
            r.Y = p.Y;
            r.X *= xscale;
            r.Y *= yscale;
            r.Width *= xscale;
            r.Height *= yscale;
            return r;
        }

        /// <summary>
        /// Only Left_ is ever pushed, so the stack holds at most one node and the method walks the
        /// Left_ chain like a list. The first loop sets startidx to the first node whose ShowMe_ is
        /// true. If the chain ends before such a node, it returns with both indexes unchanged. The
        /// second loop sets stopidx to each following shown node and stops at the first hidden one
        /// with that node's Idx_ - 1. Example: Idx 0 hidden, 1 and 2 shown, 3 hidden gives start 1
        /// and stop 2.
        /// </summary>
        public void GetVisibleStartStopIndex(Tree t, ref int startidx, ref int stopidx)
        {
            Stack<Tree> S;

            try
            {
                S = new Stack<Tree>();
                S.Push(t);
                while (S.Count != 0)
                {
                    Tree q = S.Pop();
                    if (q == null)
                    {
                        return;
                    }

                    if (!q.Data_.ShowMe_)
                    {
                        S.Push(q.Left_);
                    }
                    else
                    {
                        startidx = q.Data_.Sd_.Idx_;
                        S.Push(q.Left_);
                        break;
                    }
                }

                while (S.Count != 0)
                {
                    Tree q = S.Pop();
                    // If the start node has no left child, the walk ends here and stopidx keeps
                    // the caller's value.
                    if (q == null)
                        break;

                    if (q.Data_.ShowMe_)
                    {
                        stopidx = q.Data_.Sd_.Idx_;
                        S.Push(q.Left_);
                        continue;
                    }
                    else
                    {
                        stopidx = q.Data_.Sd_.Idx_ - 1;
                        break;
                    }
                }
            }
            catch (Exception ex)
            {
                LogComponent.logCritical(ex, System.Reflection.MethodBase.GetCurrentMethod().ToString());
                LogComponent.logStack(ex, "");
            }
        }

        //
        // Gets the low-order word.
        // Macro defined in WinDef.h as 
        // #define LOWORD(i) ((WORD)(i))
        //
        private Int16 LOWORD(Int32 Lparam)
        {
            // The Int16 cast keeps the sign, so screen positions left of or above the origin come
            // out negative. Example: LParam 0x00C80064 gives 100.
            return (Int16)(Lparam);
        }
        //
        // Gets the high-order word.
        // Macro defined in WinDef.h as 
        // #define HIWORD(l)((WORD)((((DWORD)(l)) >> 16) & 0xFFFF))
        //
        private Int16 HIWORD(Int32 Lparam)
        {
            // Example: 0x00C80064 >> 16 gives 0xC8, which is 200; a high word of 0xFFFF casts to
            // -1.
            return (Int16)((Lparam >> 16) & 0xFFFF);
        }

        /// <summary>
        /// Messages whose Msg is set to 0 here still reach base.WndProc, but as WM_NULL, so their
        /// default handling is skipped. An exception logged in the catch block skips the base call
        /// entirely.
        /// </summary>
        protected override void WndProc(ref Message m)
        {
            try
            {
                switch ((WindowsMessages)m.Msg)
                {
                    case WindowsMessages.WM_NCLBUTTONDBLCLK:
                        // pop or push view
                        Parent_.ObjFormManager_.SetCurrentObjFormVisibility(this);

                        if (ObjViewPopState_ == ObjectViewPopState.POPPED)
                            Parent_.PushObjView();
                        else
                            Parent_.PopObjectView();

                        // Turning the double-click into WM_NULL keeps the default non-client
                        // double-click action from running after the pop or push toggle.
                        m.Msg = 0;
                        if (ObjViewPopState_ == ObjectViewPopState.POPPED)
                            TopMost = true;
                        else
                            TopMost = false;
                        this.TopMost = false;
                        this.BringToFront();
                        break;
                    // Only a pushed form with a parent control is affected. Hit-test code 20 is
                    // HTCLOSE: it collapses the editor split's second panel and still reaches
                    // base. Every other non-client press is turned into WM_NULL, so the default
                    // move and size handling does not run.
                    case WindowsMessages.WM_NCLBUTTONDOWN:
                        if ((ObjViewPopState_ == ObjectViewPopState.PUSHED))
                        {
                            if ((Parent != null))
                            {
                                if ((m.WParam.ToInt32() == 20))
                                {
                                    this.Parent_.splitEditAndObj_.Panel2Collapsed = true;
                                    this.Parent_.ResizeEditor();
                                }
                                else
                                {
                                    m.Msg = 0;
                                }
                            }
                        }
                        break;

                    // Non-client mouse messages carry screen coordinates, and
                    // ContextMenuStrip.Show(Point) takes screen coordinates. NCRButton_ stays set
                    // until the button is released, so the WM_CONTEXTMENU that follows is
                    // suppressed.
                    case WindowsMessages.WM_NCRBUTTONDOWN:
                        // show context menu
                        NCRButton_ = true;
                        this.ContextMenuStrip.Show(new System.Drawing.Point(LOWORD(m.LParam.ToInt32()), HIWORD(m.LParam.ToInt32())));

                        break;

                    case WindowsMessages.WM_NCRBUTTONUP:
                        NCRButton_ = false;

                        break;

                    // HideContextMenu_ is reset on every WM_CONTEXTMENU, so it suppresses only one
                    // menu.
                    case WindowsMessages.WM_CONTEXTMENU:
                        if (NCRButton_ || HideContextMenu_)
                            m.Msg = 0;
                        HideContextMenu_ = false;
                        break;

                    // A double-click takes the same path as a single left-button press.
                    case WindowsMessages.WM_LBUTTONDBLCLK:
                        ProcessLeftButtonDown(new System.Drawing.Point(LOWORD(m.LParam.ToInt32()), HIWORD(m.LParam.ToInt32())), MouseMovement_);
                        break;

                    case WindowsMessages.WM_LBUTTONDOWN:
                        ProcessLeftButtonDown(new System.Drawing.Point(LOWORD(m.LParam.ToInt32()), HIWORD(m.LParam.ToInt32())), MouseMovement_);
                        break;

                    case WindowsMessages.WM_LBUTTONUP:
                        // ToInt64 followed by an int cast keeps the low 32 bits without the range
                        // check that ToInt32 applies to a 64-bit IntPtr. The coordinates are the
                        // same either way.
                        ProcessLeftButtonUp(new System.Drawing.Point(LOWORD((int)m.LParam.ToInt64()), HIWORD((int)m.LParam.ToInt64())), MouseMovement_);
                        break;

                    case WindowsMessages.WM_RBUTTONDOWN:
                        NCRButton_ = false;
                        // The press point is stored on the form before the handler runs.
                        RButtonDownPt_ = new System.Drawing.Point(LOWORD(m.LParam.ToInt32()), HIWORD(m.LParam.ToInt32()));
                        ProcessRightButtonDown(RButtonDownPt_, MouseMovement_);
                        break;

                    case WindowsMessages.WM_MOUSEMOVE:

                        // avoid processing mouse move messages already in queue 
                        if (!ProcessMouseMovement(new System.Drawing.Point(LOWORD((int)m.LParam.ToInt64()), HIWORD((int)m.LParam.ToInt64())), MouseMovement_, m.WParam.ToInt32()))
                            m.Msg = 0;

                        break;

                    case WindowsMessages.WM_TIMER:
                        {
                            IntPtr X = m.WParam;
                            int timerEventId = X.ToInt32();
                            switch (timerEventId)
                            {
                                // Only timer id 100 is handled here; the zero Result is set before
                                // the message still goes on to base.WndProc.
                                case 100:
                                    LinkedListTimerProc();
                                    m.Result = IntPtr.Zero;
                                    break;
                                default:
                                    break;
                            }
                            break;
                        }
                    default:
                        {
                            break;
                        }
                }
                base.WndProc(ref m);
            }
            catch (Exception ex)
            {
                LogComponent.logCritical(ex, System.Reflection.MethodBase.GetCurrentMethod().ToString());
                LogComponent.logStack(ex, "");
            }
        }

    }
}
