using System;
using System.Collections.Generic;
using System.Drawing;
using System.Windows.Forms;

namespace TelnoNia
{
    /// <summary>
    /// Everything an ObjectRow is built from: the symbol, its tree node and view, the font, the
    /// row size and its flags. TreeFuncs.CreateTreeView fills one per row.
    /// </summary>
    public class ObjectRowInfo
    {
        public ObjForm Parent_;
        public MemoryViewType MemoryViewType_;
        public MemoryView ParentMemoryView_;
        public SymbolData Sd_;
        public Tree Tree_;
        public Tree ClosestRightParent_;

        // Column layout the rows of a tree are built with: kinds and fractions, and the widths.
        public FieldInfo[] FieldInfo_;
        public float[] Fields_;

        public String FontFace_ = "Tahoma";
        public int FontSize_ = 8;
        public SizeF Size_ = new SizeF(500, 20);

        public bool ShowMe_ = true;
        public bool ShowChildren_ = false;
        public bool IsHeaderBar_;
        public bool IsTitleBar_;
        public bool IsDynamicMemory_;
        public bool IsHorizontal_;
        public bool IsVerticalString_;
        public bool IsStringHead_;
        public bool IsStringTail_;
        public bool IsFixed_;
        public bool IsMemoryLeak_;

        public ObjectRowInfo() { }

        /// <summary>
        /// A copy, so the per-row fields can be set without touching the template.
        /// </summary>
        public ObjectRowInfo Copy()
        {
            return (ObjectRowInfo)MemberwiseClone();
        }
    }

    /// <summary>
    /// The bytes of one array as last read from the program, and the tree nodes made so far for
    /// its elements, by element index in ascending order.
    /// </summary>
    public class ArrayMemoryBlock
    {
        public string Key_;
        public uint Address_;
        public uint Size_;
        public byte[] Memory_;
        public SortedDictionary<int, Tree> CreatedIndices_ = new SortedDictionary<int, Tree>();
        public List<ObjectRow> OpenView_ = new List<ObjectRow>();

        public ArrayMemoryBlock(string key, uint address, uint size, byte[] memory)
        {
            Key_ = key;
            Address_ = address;
            Size_ = size;
            Memory_ = memory;
        }

        /// <summary>
        /// Copies size bytes starting at offset. Bytes past the end of the block read as 0.
        /// </summary>
        public byte[] GetIndexMemory(uint offset, uint size)
        {
            byte[] mem = new byte[size];
            if (Memory_ != null && offset < Memory_.Length)
            {
                long count = Math.Min((long)size, Memory_.Length - (long)offset);
                Array.Copy(Memory_, (long)offset, mem, 0, count);
            }
            return mem;
        }
    }

    /// <summary>
    /// One heap block (or string literal) as the engine reports it.
    /// </summary>
    public class DynamicMemoryInfo
    {
        public uint Ptr_;
        public uint Size_;
        public bool IsStringLiteral_;
        // Bytes of one element of the block, set when the block is decoded.
        public int ItemStorage_;

        public DynamicMemoryInfo(uint ptr, uint size, bool isStringLiteral)
        {
            Ptr_ = ptr;
            Size_ = size;
            IsStringLiteral_ = isStringLiteral;
            ItemStorage_ = 0;
        }
    }

    /// <summary>
    /// One pointer arrow: the row holding the pointer, the row it points at, and its flags.
    /// </summary>
    public class PointerPair
    {
        public PointerPairType Type_;
        public ObjectRow Source_;
        public ObjectRow Target_;

        public PointerPair(PointerPairType type)
        {
            Type_ = type;
            Source_ = null;
            Target_ = null;
        }
    }

    /// <summary>
    /// A list used as a stack: Push adds on top, the last element is the top.
    /// </summary>
    public class Vector<T> : List<T>
    {
        public void Push(T item)
        {
            Add(item);
        }
    }

    /// <summary>
    /// One column of a row layout: the fraction of the row width it takes and its kind.
    /// </summary>
    public class FieldInfo
    {
        public float Percentage_;
        public Bar Type_;

        public FieldInfo(float percentage, Bar type)
        {
            Percentage_ = percentage;
            Type_ = type;
        }
    }

    /// <summary>
    /// A row's column origins and the separator bars between them.
    /// </summary>
    public class Fields
    {
        public PointF[] FieldLocations_;
        public PointF[] PtsBars_;
    }

    /// <summary>
    /// The three corners of an up or down array arrow.
    /// </summary>
    public class FieldArrow
    {
        public PointF[] ptArrow_ = new PointF[3];
    }

    /// <summary>
    /// One column of a memory view: its kind, width and offset from the row's left edge, and the
    /// fraction of the row it takes.
    /// </summary>
    public class ColumnInfo
    {
        public Bar Type_;
        public float Width_;
        public float Offset_;
        public float Percentage_;

        public ColumnInfo(Bar type, float width, float offset, float percentage)
        {
            Type_ = type;
            Width_ = width;
            Offset_ = offset;
            Percentage_ = percentage;
        }
    }

    /// <summary>
    /// The columns of a memory view, left to right.
    /// </summary>
    public class Columns
    {
        public ColumnInfo[] ColumnInfo_ = new ColumnInfo[0];
    }

    public class ArrowAtrributes
    {
    }

    public class CallstackInfo
    {
    }

    /// <summary>
    /// The stack's top and bottom addresses and the current stack pointer.
    /// </summary>
    public class StackMeter
    {
        public uint Top_;
        public uint Bottom_;
        public uint Pos_;
    }

    public class LocationBreach
    {
        public bool BreachLeft_;
        public bool BreachRight_;
        public bool BreachNone_;
    }

    /// <summary>
    /// A point in client coordinates and two in screen coordinates (scroll-normalized, and the
    /// raw mouse point).
    /// </summary>
    public class PointClientAndScreen
    {
        public Point PtClientNormd_;
        public Point PtScreenNormd_;
        public Point PtScreenNormd2_;
    }

    public class LastMouseOverObjRow
    {
        public ObjectRow LastOR_;
        public PointF PtMouse_;
    }

    /// <summary>
    /// Which of the selection colours (CInsideColorScheme clrSelected_) are in use for one target
    /// address, so each pointer clicked onto it gets its own colour.
    /// </summary>
    public class ColorMap
    {
        public const int NumColors = 8;
        public bool[] Used_ = new bool[NumColors];

        /// <summary>
        /// Takes the lowest free colour index. When all are taken, 0 is shared.
        /// </summary>
        public int FindFreeColor()
        {
            for (int i = 0; i < NumColors; i++)
            {
                if (!Used_[i])
                {
                    Used_[i] = true;
                    return i;
                }
            }
            return 0;
        }

        public void ReleaseColor(int idx)
        {
            if (idx >= 0 && idx < NumColors)
                Used_[idx] = false;
        }
    }

    /// <summary>
    /// A form timer that counts its ticks in State_: -1 while stopped, 0 when started, then one
    /// more per tick up to MaxState_.
    /// </summary>
    public class TCTimer : System.Windows.Forms.Timer
    {
        public int State_ = -1;
        public int MaxState_;

        public TCTimer(int interval, int maxState)
        {
            Interval = interval;
            MaxState_ = maxState;
        }

        public override bool Enabled
        {
            get { return base.Enabled; }
            set
            {
                if (value != base.Enabled)
                    State_ = value ? 0 : -1;
                base.Enabled = value;
            }
        }

        protected override void OnTick(EventArgs e)
        {
            if (State_ < MaxState_)
                State_++;
            base.OnTick(e);
        }
    }

    public static class DictionaryExtensions
    {
        /// <summary>
        /// A new dictionary holding me's entries and then the others'; on a shared key the later
        /// dictionary wins.
        /// </summary>
        public static T MergeLeft<T, K, V>(this T me, params IDictionary<K, V>[] others)
            where T : IDictionary<K, V>, new()
        {
            T newMap = new T();
            List<IDictionary<K, V>> all = new List<IDictionary<K, V>>();
            all.Add(me);
            all.AddRange(others);
            foreach (IDictionary<K, V> src in all)
            {
                if (src == null)
                    continue;
                foreach (KeyValuePair<K, V> p in src)
                {
                    newMap[p.Key] = p.Value;
                }
            }
            return newMap;
        }
    }

    /// <summary>
    /// Application-wide filter for an object view: a mouse wheel turned over the view is handed
    /// to it even when another window has the focus.
    /// </summary>
    public class MessageFilter : IMessageFilter
    {
        private const int WM_MOUSEWHEEL = 0x020A;

        public ObjForm Parent_;

        public MessageFilter(ObjForm parent)
        {
            Parent_ = parent;
        }

        public bool PreFilterMessage(ref Message m)
        {
            try
            {
                if (m.Msg != WM_MOUSEWHEEL || Parent_ == null || !Parent_.Visible || Parent_.IsDisposed)
                    return false;

                // The view's own wheel messages go the normal way.
                if (Parent_.ContainsFocus)
                    return false;

                // A wheel meant for another window (the array form, say) stays there.
                Control target = Control.FromChildHandle(m.HWnd);
                if (target != null && target.TopLevelControl != Parent_.TopLevelControl)
                    return false;

                Point pt = Parent_.PointToClient(Cursor.Position);
                if (!Parent_.ClientRectangle.Contains(pt))
                    return false;

                int delta = (short)((m.WParam.ToInt64() >> 16) & 0xFFFF);
                Parent_.ObjForm_MouseWheel(Parent_, new MouseEventArgs(MouseButtons.None, 0, pt.X, pt.Y, delta));
                return true;
            }
            catch (Exception ex)
            {
                LogComponent.logCritical(ex, System.Reflection.MethodBase.GetCurrentMethod().ToString());
                LogComponent.logStack(ex, "");
            }
            return false;
        }
    }
}
