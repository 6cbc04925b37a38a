/*
 * Provides the memory view used for dynamically allocated objects, changing how rows are laid out
 * when the object is a string literal. When Dmi_ marks a string literal shown horizontally, its
 * head row keeps every column, other rows get one fewer column, and each column there is a value
 * bar almost as wide as the row. CreateTree and SetTree connect the built tree to Slmi_ and choose
 * UserTree_, which GetValtype and GetIndirLevel then read. Dmi_ and Slmi_ are not set by the
 * constructor, so they must be assigned before any of these overrides run.
 */
using System;
using System.Drawing;
using System.Drawing.Drawing2D;
using System.Linq;
using System.Windows.Forms;

namespace TelnoNia
{
    public class DynamicMemoryView : MemoryView
    {
        // Info
        public DynamicMemoryInfo Dmi_;

        // StringLiteral
        public StringLiteralMemoryInfo Slmi_;

        // Animation Stuff
        public bool IsAnimating_;

        // Memory Leak
        public bool IsMemoryLeak_;

        // String Rep Change
        public bool StringRepChange_;

        // Previous Memory
        public Byte[] PrevMemoryCopy_;

        // Current Memory
        public Byte[] CurrentMemoryCopy_;

        /// <summary>
        /// Always registers as MemoryViewType.DYNAMIC, starts with no animation, leak flag or
        /// memory snapshots, and gives a default 500 by 20 bounds at the origin until SetTree calls
        /// SetBounds.
        /// </summary>
        public DynamicMemoryView(int hoff, int voff, MemoryView.Predraw predraw, MemoryView.Normalize normalize, ObjForm parent) :
            base(hoff, voff, MemoryViewType.DYNAMIC, predraw, normalize, parent)
        {
            this.IsAnimating_ = false;
            this.IsMemoryLeak_ = false;

            this.PrevMemoryCopy_ = null;
            this.CurrentMemoryCopy_ = null;
            this.Bounds_ = new RectangleF(new PointF(0.0f, 0.0f), new Size(500, 20));
        }

        /// <summary>
        /// For a horizontal string literal with ColumnInfo_ holding 4 entries, the head row reports
        /// 4 columns and every other row reports 3; any other case uses the base count.
        /// </summary>
        public override int GetNumColumns(ObjectRow or)
        {
            if (Dmi_.IsStringLiteral_ && !(or.ObjRowIs_.IsVerticalString_))
            {
                if (or.ObjRowIs_.IsStringHead_)
                {
                    return (Columns_.ColumnInfo_.Length);
                }
                else
                {
                    return (Columns_.ColumnInfo_.Length - 1);
                }
            }
            return (base.GetNumColumns(or));
        }

        /// <summary>
        /// Non-head rows of a horizontal string literal are drawn only as value bars, whatever the
        /// index.
        /// </summary>
        public override Bar GetColumnTypeAt(int index, ObjectRow or)
        {
            if (Dmi_.IsStringLiteral_ && !(Slmi_.IsVerticalString_))
            {
                if (!(or.ObjRowIs_.IsStringHead_))
                {
                    return (Bar.VALU);
                }
                else
                {
                    return (base.GetColumnTypeAt(index, or));
                }
            }
            return (base.GetColumnTypeAt(index, or));
        }

        /// <summary>
        /// Non-head string rows use the row width less 2 as the width of their single column; a
        /// 120-wide row gives 118.
        /// </summary>
        public override float GetColumnWidthAt(int index, ObjectRow or)
        {
            if (Dmi_.IsStringLiteral_ && (!(or.ObjRowIs_.IsVerticalString_)))
            {
                if (!(or.ObjRowIs_.IsStringHead_))
                {
                    return (or.Size_.Width - 2);
                }
                else
                {
                    return (base.GetColumnWidthAt(index, or));
                }
            }
            return (base.GetColumnWidthAt(index, or));
        }

        /// <summary>
        /// Once the base has built Tree_, a string literal records that root as its head so Slmi_
        /// can reach the whole string tree.
        /// </summary>
        public override void CreateTree(TreeInfo ti, uint minAddress, uint maxAddress)
        {
            base.CreateTree(ti, minAddress, maxAddress);
            if (Dmi_.IsStringLiteral_)
            {
                Slmi_.Head_ = Tree_;
            }
        }

        /// <summary>
        /// Decides the title bar and user tree from the string-literal flags, then finds the first
        /// content row so its orientation sets the bounds.
        /// </summary>
        public override void SetTree(Tree t)
        {
            Tree_ = t;
            // Only a horizontal string literal goes without a title bar; vertical strings and all
            // other objects keep one.
            HasTitleBar_ = (Dmi_.IsStringLiteral_ ? (Slmi_.IsVerticalString_ ? true : false) : true);
            // A horizontal string literal uses the root itself as the user tree; in every other
            // case it is two levels down the left branch, so Tree_.Left_ must not be null there.
            UserTree_ = (Dmi_.IsStringLiteral_ ? (Slmi_.IsVerticalString_ ? Tree_.Left_.Left_ : Tree_) : Tree_.Left_.Left_);
            Level_ = 1;
            Tree tempTree = Tree_;

            // Steps past the title row and, when present, a header bar, so tempTree is the row
            // whose IsHorizontal_ drives SetBounds.
            if(HasTitleBar_ && Tree_.Left_ != null)
            {
                tempTree = Tree_.Left_;

                if (tempTree != null && tempTree.Data_.ObjRowIs_.IsHeaderBar_)
                {
                    tempTree = tempTree.Left_;
                }
            }

            // For backwards compatibility, we need to check if the
            // type is a linked list node.
            IsLinkedListNode_ = MemoryView.TreeFxn_.IsLinkedListNode(tempTree);
            SetBounds(tempTree.IsHorizontal_);
        }

        /// <summary>
        /// Returns -1 when no user tree is set, otherwise the value type stored on that tree's row.
        /// </summary>
        public int GetValtype()
        {
            if (UserTree_ == null)
            {
                return (-1);
            }
            return (UserTree_.Data_.Sd_.ValType_);
        }

        /// <summary>
        /// Returns 0 when no user tree is set, otherwise the indirection level stored on that
        /// tree's row.
        /// </summary>
        public int GetIndirLevel()
        {
            if (UserTree_ == null)
            {
                return (0);
            }
            return (UserTree_.Data_.Sd_.IndirLevel_);
        }
    }


    /// <summary>
    /// Holds the state of one string literal view; Head_ is filled in by
    /// DynamicMemoryView.CreateTree.
    /// </summary>
    public class StringLiteralMemoryInfo
    {
        public Tree Head_;
        public UInt32 HeadPtr_;
        public UInt32 CurrentAddress_;
        public int Length_;
        public int Offset_; // as in start reading from X, so it isn't really an Offset per se
        public String StringLiteral_;
        public bool IsStringLiteral_;
        public bool IsVerticalString_;
        public int ItemStorage_;
        public LandingPad StringHeadLP_;
        public ObjectRow HeadData_;

        public StringLiteralMemoryInfo()
        {}
    }

    /// <summary>
    /// Adds a StringLiteralMemoryInfo field to the dynamic view; the constructor does not assign
    /// it.
    /// </summary>
    public class StringLiteralMemoryView : DynamicMemoryView
    {
        public StringLiteralMemoryInfo StringLitMemInfo_;

        /// <summary>
        /// The MemViewType argument is not passed on, so the base still registers the view as
        /// DYNAMIC.
        /// </summary>
        public StringLiteralMemoryView(int hoff, int voff, MemoryView.Predraw predraw, MemoryView.Normalize normalize, MemoryViewType MemViewType, ObjForm parent) :
            base(hoff, voff, predraw, normalize, parent)
        {}
    }
}
