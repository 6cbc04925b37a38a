using System;
using System.Collections.Generic;
using System.Drawing;

namespace TelnoNia
{
    /// <summary>
    /// One diagram in the object view: a stack frame, the globals, a heap block, a string literal
    /// or the watch list. Tree_ holds its rows (a title bar on top, an optional header bar under
    /// it, then the variables chained by Left_ with members and elements under Right_),
    /// CurrentView_ the rows shown now in drawing order, MappedView_ every row by symbol key, and
    /// Columns_ the column layout its rows share.
    /// </summary>
    public class MemoryView
    {
        /// <summary>
        /// Lays out the view's rows (ObjForm.PredrawStack, PredrawGlobals, PredrawDynamic).
        /// </summary>
        public delegate void Predraw();

        /// <summary>
        /// Maps a point from tree space to scrolled client space (ObjForm.Point2ScrollNorm).
        /// </summary>
        public delegate PointF Normalize(PointF pt, int normCase, bool nullOp);

        public static TreeFuncs TreeFxn_ = new TreeFuncs();

        public ObjForm Parent_;
        public Predraw Predraw_;
        public Normalize Normalize_;
        public MemoryViewType MemoryViewType_;

        public Tree Tree_;
        // The first variable row, below the title and header bars.
        public Tree UserTree_;
        public Columns Columns_ = new Columns();
        public List<ObjectRow> CurrentView_ = new List<ObjectRow>();
        public Dictionary<string, ObjectRow> MappedView_ = new Dictionary<string, ObjectRow>();
        public ObjectRow TopObjectRow_;

        public Point Position_;
        public RectangleF Bounds_;
        public SizeF Size_;
        public int Order_ = -1;
        public int DropDownOrder_ = -1;
        public int Level_;
        public String TitleString_;

        // Address range of the program memory the view shows.
        public uint MinAddress_;
        public uint MaxAddress_;

        // Mouse-over state.
        public ObjectRow ORMouseOver_;
        public List<ObjectRow> MouseOverORs_ = new List<ObjectRow>();
        public bool IsOver_;
        public bool IsOverDropDownButton_;

        public bool HasTitleBar_;
        public bool HasFocus_;
        public bool HighlightBorder_;
        public int LinkedListColorIndex_;
        public bool IsLinkedListNode_;
        public bool IsCollapsed_;
        public bool IsCollided_;
        public bool IsControlView_;
        public bool IsGhosted_;
        public bool IsMovementLocked_;
        public bool IsPinned_;
        public bool SyncWithCurrentlyMovingView_;

        public MemoryView(int hoff, int voff, MemoryViewType memViewType, Predraw predraw, Normalize normalize, ObjForm parent)
        {
            Position_ = new Point(hoff, voff);
            MemoryViewType_ = memViewType;
            Predraw_ = predraw;
            Normalize_ = normalize;
            Parent_ = parent;
            Bounds_ = new RectangleF(Position_, new SizeF(0, 0));
            Size_ = new SizeF(0, 0);
        }

        #region Columns

        /// <summary>
        /// A title bar is one name field across the whole row; other rows have every column.
        /// </summary>
        public virtual int GetNumColumns(ObjectRow or)
        {
            if (or != null && or.ObjRowIs_.IsTitleBar_)
            {
                return 1;
            }
            return Columns_.ColumnInfo_.Length;
        }

        public virtual Bar GetColumnTypeAt(int index, ObjectRow or)
        {
            if (or != null && or.ObjRowIs_.IsTitleBar_ && index == 0)
            {
                return Bar.NAME;
            }
            return Columns_.ColumnInfo_[index].Type_;
        }

        public virtual float GetColumnWidthAt(int index, ObjectRow or)
        {
            if (or != null && or.ObjRowIs_.IsTitleBar_ && index == 0)
            {
                return or.Size_.Width;
            }
            return Columns_.ColumnInfo_[index].Width_;
        }

        /// <summary>
        /// The index of the row's first column of the given FieldType, or -1.
        /// </summary>
        public int FindColumnIndex(int fieldType, ObjectRow or)
        {
            int num = GetNumColumns(or);
            for (int i = 0; i < num; i++)
            {
                if ((int)GetColumnTypeAt(i, or) == fieldType)
                {
                    return i;
                }
            }
            return -1;
        }

        /// <summary>
        /// Builds Columns_ for a new tree: the kinds and fractions from the TreeInfo's row info (a
        /// horizontal string takes its head layout), the widths from its Fields_ when given, else
        /// each fraction of the row width.
        /// </summary>
        public void SetColumns(TreeInfo ti)
        {
            FieldInfo[] fi = null;
            float[] widths = null;

            if (ti.ObjectRowInfo_ != null)
            {
                fi = ti.ObjectRowInfo_.FieldInfo_;
                widths = ti.ObjectRowInfo_.Fields_;
            }
            if (ti.Horizontal_ && ti.StringLiteralFieldInfoHead_ != null)
            {
                fi = ti.StringLiteralFieldInfoHead_;
                widths = null;
            }
            if (fi == null)
            {
                fi = Parent_ != null ? Parent_.CreateObjRowFields(ti.FieldTypes_, true) : new FieldInfo[] { new FieldInfo(1.0f, Bar.NAME) };
            }
            if (widths == null || widths.Length != fi.Length || ti.ProportionalSizing_)
            {
                widths = new float[fi.Length];
                for (int i = 0; i < fi.Length; i++)
                {
                    widths[i] = fi[i].Percentage_ * ti.Size_.Width;
                }
            }

            ColumnInfo[] ci = new ColumnInfo[fi.Length];
            float offset = 0;
            for (int i = 0; i < fi.Length; i++)
            {
                ci[i] = new ColumnInfo(fi[i].Type_, widths[i], offset, fi[i].Percentage_);
                offset += widths[i];
            }
            Columns_.ColumnInfo_ = ci;
            Size_ = new SizeF(offset, ti.Size_.Height);
        }

        /// <summary>
        /// Sets the widths of the two columns either side of a bar (widths[0] left of bar,
        /// widths[1] right of it), then moves the later columns and keeps each column's fraction
        /// of the row.
        /// </summary>
        public void ChangeColumnWidths(float[] widths, int bar)
        {
            ColumnInfo[] ci = Columns_.ColumnInfo_;
            if (bar < 0 || bar + 1 >= ci.Length || widths.Length < 2)
            {
                return;
            }

            ci[bar].Width_ = widths[0];
            ci[bar + 1].Width_ = widths[1];

            UpdateColumnOffsets();
        }

        /// <summary>
        /// Makes the view newWidth wide: every column keeps its fraction of the row.
        /// </summary>
        public void Resize(int newWidth)
        {
            foreach (ColumnInfo c in Columns_.ColumnInfo_)
            {
                c.Width_ = c.Percentage_ * newWidth;
            }
            UpdateColumnOffsets();

            foreach (ObjectRow or in MappedView_.Values)
            {
                if (!or.ObjRowIs_.IsHorizontal_)
                {
                    or.Size_ = new SizeF(Size_.Width, or.Size_.Height);
                }
            }
            Bounds_.Width = Size_.Width;
        }

        private void UpdateColumnOffsets()
        {
            ColumnInfo[] ci = Columns_.ColumnInfo_;
            float offset = 0;
            for (int i = 0; i < ci.Length; i++)
            {
                ci[i].Offset_ = offset;
                offset += ci[i].Width_;
            }
            if (offset > 0)
            {
                for (int i = 0; i < ci.Length; i++)
                {
                    ci[i].Percentage_ = ci[i].Width_ / offset;
                }
            }
            Size_.Width = offset;
        }

        #endregion

        #region Tree

        /// <summary>
        /// Builds the view's rows from ti (the view becomes their parent view), maps them, and
        /// makes the current view and the bounds.
        /// </summary>
        public virtual void CreateTree(TreeInfo ti, uint minAddress, uint maxAddress)
        {
            SetMemoryBounds(minAddress, maxAddress);

            ti.ParentMemoryView_ = this;
            if (ti.MemoryViewType_ == MemoryViewType.NONE)
            {
                ti.MemoryViewType_ = MemoryViewType_;
            }
            if (ti.Parent_ == null)
            {
                ti.Parent_ = Parent_;
            }
            TitleString_ = ti.TitleString_;

            SetColumns(ti);

            Tree t = TreeFxn_.CreateTreeView(ti);
            MappedView_ = TreeFxn_.MapTree(t);
            Tree_ = t;
            TreeFxn_.GenerateCurrentView(this);
            SetTree(t);
        }

        /// <summary>
        /// Takes t as the view's tree: notes whether it starts with a title bar and where the
        /// variables start, and sizes the view.
        /// </summary>
        public virtual void SetTree(Tree t)
        {
            Tree_ = t;
            HasTitleBar_ = (t != null && t.Data_ != null && t.Data_.ObjRowIs_.IsTitleBar_);

            Tree user = t;
            if (HasTitleBar_)
            {
                user = t.Left_;
                if (user != null && user.Data_.ObjRowIs_.IsHeaderBar_)
                {
                    user = user.Left_;
                }
            }
            UserTree_ = user;

            SetBounds(t != null && t.IsHorizontal_);
        }

        public void SetMemoryBounds(uint minAddress, uint maxAddress)
        {
            MinAddress_ = minAddress;
            MaxAddress_ = maxAddress;
        }

        public void ChangeTitleString(string title)
        {
            TitleString_ = title;
            if (Tree_ != null && Tree_.Data_ != null && Tree_.Data_.ObjRowIs_.IsTitleBar_)
            {
                Tree_.Data_.Sd_.Symbol_ = title;
            }
        }

        #endregion

        #region Position and bounds

        public void SetPosition(Point p)
        {
            Position_ = p;
        }

        /// <summary>
        /// Moves the bounds to p, keeping their size.
        /// </summary>
        public void SetBounds(Point p)
        {
            Bounds_.Location = p;
        }

        /// <summary>
        /// Sizes the view from the rows shown now (side by side when horizontal, stacked
        /// otherwise) and puts it at Position_.
        /// </summary>
        public void SetBounds(bool isHorizontal)
        {
            SizeF extent = RowsExtent(CurrentView_, isHorizontal);
            float width = extent.Width;
            float height = extent.Height;

            if (CurrentView_.Count > 0)
            {
                Size_.Height = height;
                if (isHorizontal)
                {
                    Size_.Width = width;
                }
            }
            else
            {
                width = Size_.Width;
                height = Size_.Height;
            }

            Bounds_ = new RectangleF(Position_, new SizeF(width, height));
        }

        /// <summary>
        /// The size of rows side by side (horizontal) or stacked: widths add up and the tallest
        /// row gives the height, or the widest row gives the width and heights add up.
        /// </summary>
        public static SizeF RowsExtent(IEnumerable<ObjectRow> rows, bool isHorizontal)
        {
            float width = 0;
            float height = 0;

            foreach (ObjectRow or in rows)
            {
                if (isHorizontal)
                {
                    width += or.Size_.Width;
                    height = Math.Max(height, or.Size_.Height);
                }
                else
                {
                    width = Math.Max(width, or.Size_.Width);
                    height += or.Size_.Height;
                }
            }
            return new SizeF(width, height);
        }

        /// <summary>
        /// The bounds in scrolled (unless pinned) and zoomed client coordinates.
        /// </summary>
        public RectangleF GetNormalizedBounds(Normalize norm, float xscale, float yscale)
        {
            PointF p = norm(Bounds_.Location, 0, IsPinned_);
            return new RectangleF(p.X * xscale, p.Y * yscale, Bounds_.Width * xscale, Bounds_.Height * yscale);
        }

        #endregion
    }

    /// <summary>
    /// The locals of one stack frame.
    /// </summary>
    public class CallstackMemoryView : MemoryView
    {
        public CallstackMemoryView(int hoff, int voff, MemoryView.Predraw predraw, MemoryView.Normalize normalize, ObjForm parent) :
            base(hoff, voff, MemoryViewType.STACK, predraw, normalize, parent)
        {
        }
    }

    /// <summary>
    /// The program's global variables.
    /// </summary>
    public class GlobalsMemoryView : MemoryView
    {
        public GlobalsMemoryView(int hoff, int voff, MemoryView.Predraw predraw, MemoryView.Normalize normalize, ObjForm parent) :
            base(hoff, voff, MemoryViewType.GLOBAL, predraw, normalize, parent)
        {
        }
    }
}
