using System;
using System.Collections.Generic;
using System.Drawing;
using System.Linq;
using System.Windows.Forms;

namespace TelnoNia
{
    /// <summary>
    /// Building and walking the row trees of the memory views.
    ///
    /// A view's tree: the title bar row is the root, the header bar (if any) is its Left_, and the
    /// variables follow in the same Left_ chain, so Left_ is the next row at the same level.
    /// Right_ is the first member of a struct or the first element of an array, and the members
    /// or elements are chained by Left_ again; each of them has the row it belongs to as
    /// ClosestRightParent_. An array has a head row (Idx_ -2, value "0", the array's own address)
    /// with the elements under it. Rows are shown in pre-order: a row, its Right_ subtree, then
    /// its Left_ chain.
    /// </summary>
    public class TreeFuncs
    {
        public TreeFuncs() { }

        #region Creation

        /// <summary>
        /// Makes the rows for ti.SdQ_, a list in the engine's order: each variable, with its
        /// struct members (IsStructField_) after it and its array elements (Idx_ 0, 1, ...) one
        /// after the other. With ti.TitleString_ the tree starts with a title bar (a leading
        /// function symbol becomes the title of its frame), with ti.DrawHeaderBar_ a header bar
        /// follows. When ti.ClosestRightParent_ is the head of the array the entries belong to,
        /// the elements are made as a plain chain for splicing under it. Returns the first row.
        /// </summary>
        public Tree CreateTreeView(TreeInfo ti)
        {
            Tree root = null;
            Tree last = null;

            try
            {
                List<SymbolData> sds = ti.SdQ_ != null ? ti.SdQ_ : new List<SymbolData>();
                int pos = 0;

                if (ti.TitleString_ != null)
                {
                    SymbolData titleSd;
                    if (sds.Count > 0 && sds[0].IsFunction_)
                    {
                        titleSd = sds[0];
                        pos = 1;
                    }
                    else
                    {
                        titleSd = new SymbolData();
                        titleSd.Symbol_ = ti.TitleString_;
                        titleSd.CreateKey();
                    }
                    root = NewNode(ti, titleSd, null, RowKind.TITLE);
                    last = root;
                }

                if (ti.DrawHeaderBar_)
                {
                    SymbolData headerSd = new SymbolData();
                    headerSd.Symbol_ = "Identifier";
                    headerSd.Value_ = "Value";
                    headerSd.CreateKey();
                    Tree header = NewNode(ti, headerSd, null, RowKind.HEADER);
                    if (last == null)
                    {
                        root = header;
                    }
                    else
                    {
                        Link(last, header, false);
                    }
                    last = header;
                }

                Tree first = BuildLevel(ti, sds, ref pos, ti.ClosestRightParent_, null);

                if (last == null)
                {
                    root = first;
                }
                else if (first != null)
                {
                    Link(last, first, false);
                }

                if (ti.Horizontal_)
                {
                    MarkStringEnds(root);
                }
            }
            catch (Exception ex)
            {
                LogComponent.logCritical(ex, System.Reflection.MethodBase.GetCurrentMethod().ToString());
                LogComponent.logStack(ex, "");
            }

            return root;
        }

        private enum RowKind
        {
            DATA,
            TITLE,
            HEADER
        }

        /// <summary>
        /// Makes the rows of one level: top level when owner is null (or is the head the entries
        /// are elements of), else the members of the struct row owner. Entries are taken from pos
        /// on while they belong to the level; returns the first row of the chain.
        /// </summary>
        private Tree BuildLevel(TreeInfo ti, List<SymbolData> sds, ref int pos, Tree crp, Tree owner)
        {
            Tree first = null;
            Tree last = null;

            // Elements made for splicing under an existing array head.
            bool underHead = (owner == null && crp != null && crp.Data_ != null && crp.Data_.Sd_ != null &&
                crp.Data_.Sd_.Idx_ == -2);

            while (pos < sds.Count)
            {
                SymbolData sd = sds[pos];

                if (owner != null && !IsMemberOf(sd, owner.Data_.Sd_))
                {
                    break;
                }

                Tree node;
                if (underHead && sd.Symbol_ == crp.Data_.Sd_.Symbol_ && sd.Idx_ >= 0)
                {
                    node = BuildElement(ti, sds, ref pos, crp);
                }
                else if (sd.Idx_ == -2 || (sd.IsArr_ && sd.Idx_ >= 0))
                {
                    node = BuildArray(ti, sds, ref pos, crp, owner);
                }
                else
                {
                    node = BuildElement(ti, sds, ref pos, crp);
                }

                if (first == null)
                {
                    first = node;
                }
                else
                {
                    Link(last, node, false);
                }
                last = node;
            }

            return first;
        }

        /// <summary>
        /// Makes one row and, for a struct, the rows of its members under it.
        /// </summary>
        private Tree BuildElement(TreeInfo ti, List<SymbolData> sds, ref int pos, Tree crp)
        {
            SymbolData sd = sds[pos++];
            Tree node = NewNode(ti, sd, crp, RowKind.DATA);

            if (IsStructValue(sd))
            {
                Tree members = BuildLevel(ti, sds, ref pos, node, node);
                if (members != null)
                {
                    Link(node, members, true);
                }
            }
            return node;
        }

        /// <summary>
        /// Makes an array head (the one given, Idx_ -2, or a new one) and its run of elements.
        /// </summary>
        private Tree BuildArray(TreeInfo ti, List<SymbolData> sds, ref int pos, Tree crp, Tree owner)
        {
            SymbolData headSd;
            if (sds[pos].Idx_ == -2)
            {
                headSd = sds[pos++];
            }
            else
            {
                headSd = sds[pos].Clone();
                headSd.Idx_ = -2;
                headSd.Value_ = "0";
                headSd.CreateKey();
            }

            Tree head = NewNode(ti, headSd, crp, RowKind.DATA);

            Tree first = null;
            Tree last = null;
            int prevIdx = -1;

            while (pos < sds.Count)
            {
                SymbolData sd = sds[pos];
                if (!(sd.IsArr_ && sd.Idx_ > prevIdx && sd.Symbol_ == headSd.Symbol_ && sd.ValType_ == headSd.ValType_))
                {
                    break;
                }
                if (owner != null && !IsMemberOf(sd, owner.Data_.Sd_))
                {
                    break;
                }

                Tree elem = BuildElement(ti, sds, ref pos, head);
                prevIdx = sd.Idx_;

                if (first == null)
                {
                    first = elem;
                }
                else
                {
                    Link(last, elem, false);
                }
                last = elem;
            }

            if (first != null)
            {
                Link(head, first, true);

                // The view keeps the array's memory and its element rows for scrolling.
                if (ti.Parent_ != null)
                {
                    ti.Parent_.UpdateArrayInfo(first);
                }
            }

            return head;
        }

        private Tree NewNode(TreeInfo ti, SymbolData sd, Tree crp, RowKind kind)
        {
            ObjectRowInfo ori = (ti.ObjectRowInfo_ != null ? ti.ObjectRowInfo_.Copy() : new ObjectRowInfo());

            Tree t = new Tree();
            t.IsHorizontal_ = ti.Horizontal_;

            float width = ti.Size_.Width;
            if (ti.ParentMemoryView_ != null && ti.ParentMemoryView_.Columns_.ColumnInfo_.Length > 0)
            {
                width = ti.ParentMemoryView_.Size_.Width;
            }

            ori.Parent_ = ti.Parent_;
            ori.MemoryViewType_ = ti.MemoryViewType_;
            ori.ParentMemoryView_ = ti.ParentMemoryView_;
            ori.Sd_ = sd;
            ori.Tree_ = t;
            ori.ClosestRightParent_ = crp;
            ori.FontFace_ = ti.FontFace_ != null ? ti.FontFace_ : ori.FontFace_;
            ori.FontSize_ = ti.FontSize_ > 0 ? ti.FontSize_ : ori.FontSize_;
            ori.Size_ = new SizeF(width, ti.Size_.Height);
            ori.IsTitleBar_ = (kind == RowKind.TITLE);
            ori.IsHeaderBar_ = (kind == RowKind.HEADER);
            ori.IsFixed_ = (kind == RowKind.TITLE);
            ori.IsMemoryLeak_ = (kind == RowKind.TITLE && ti.IsMemoryLeak_);
            ori.IsDynamicMemory_ = ti.IsDynamic_;
            ori.IsHorizontal_ = ti.Horizontal_;
            ori.IsVerticalString_ = ti.IsVerticalString_;
            ori.IsStringHead_ = (ti.Horizontal_ && sd.Idx_ == -3);
            ori.IsStringTail_ = false;

            if (kind != RowKind.DATA)
            {
                ori.ShowMe_ = true;
            }
            else if (crp == null || crp == ti.ClosestRightParent_)
            {
                ori.ShowMe_ = ti.ShowMe_;
            }
            else
            {
                ori.ShowMe_ = ti.ShowChildren_;
            }
            // A string head's characters are its Left_ chain, shown with the head.
            ori.ShowChildren_ = ori.IsStringHead_ ? ti.ShowMe_ : ti.ShowChildren_;

            ObjectRow or = new ObjectRow(ori);
            or.ObjRowIs_.IsOpen_ = or.ShowMe_;

            // A character of a horizontal string is as wide as its glyph.
            if (ti.Horizontal_ && kind == RowKind.DATA && !ori.IsStringHead_)
            {
                or.Size_.Width = TextRenderer.MeasureText(sd.Value_, or.Font_).Width + 4;
            }

            t.Data_ = or;
            return t;
        }

        private void Link(Tree parent, Tree child, bool right)
        {
            if (right)
            {
                parent.Right_ = child;
            }
            else
            {
                parent.Left_ = child;
            }
            child.Parent_ = parent;
        }

        /// <summary>
        /// The first row of a horizontal string is its head; the last of the chain is its tail.
        /// </summary>
        private void MarkStringEnds(Tree root)
        {
            Tree t = root;
            while (t != null && t.Left_ != null)
            {
                t = t.Left_;
            }
            if (t != null)
            {
                t.Data_.ObjRowIs_.IsStringTail_ = true;
                t.Data_.FillBorderStyleIdx();
            }
        }

        private static bool IsStructValue(SymbolData sd)
        {
            return sd.ValType_ > (int)TypeInfo.ValType.QUAL_VOLATILE && sd.IndirLevel_ == 0 && sd.Idx_ != -2;
        }

        /// <summary>
        /// A member of a struct is a struct field lying inside the struct's bytes. When the
        /// struct's size is not known, every following field counts.
        /// </summary>
        private static bool IsMemberOf(SymbolData sd, SymbolData owner)
        {
            if (!sd.IsStructField_)
            {
                return false;
            }

            uint size = 0;
            try
            {
                size = Form1.Ti_.GetElementStorage(owner) / 8;
            }
            catch (Exception)
            {
                size = 0;
            }

            if (size == 0)
            {
                return true;
            }
            return sd.Address_ >= owner.Address_ && sd.Address_ < owner.Address_ + size;
        }

        #endregion

        #region Mapping and the current view

        /// <summary>
        /// Every row of the tree by its symbol key.
        /// </summary>
        public Dictionary<string, ObjectRow> MapTree(Tree t)
        {
            Dictionary<string, ObjectRow> map = new Dictionary<string, ObjectRow>();
            foreach (Tree n in PreOrder(t))
            {
                map[n.Data_.Sd_.Key_] = n.Data_;
            }
            return map;
        }

        /// <summary>
        /// Rebuilds mv.CurrentView_: the rows with ShowMe_ set, in drawing order (only the title
        /// bar of a collapsed view). Each row gets its place in the view (ShowMeIndex_, -1 when not
        /// shown, IsEven_), its depth (Indent_), the indent levels where no line runs down
        /// (IndentSet_: the ancestor at that level has no shown row after it), IsLastIndent_ (no
        /// shown row follows it at its level) and IsVectorPoint_ (it has members or elements).
        /// Then the top and bottom rows are marked and the view is sized.
        /// </summary>
        public void GenerateCurrentView(MemoryView mv)
        {
            try
            {
                // A new list, so a caller still walking the old one is not disturbed.
                mv.CurrentView_ = new List<ObjectRow>();
                if (mv.Tree_ == null)
                {
                    return;
                }

                Walk(mv, mv.Tree_, 0, new List<Tree>());

                GetTopAndBottomObjectRow(mv.Tree_);
                mv.SetBounds(mv.Tree_.IsHorizontal_);
            }
            catch (Exception ex)
            {
                LogComponent.logCritical(ex, System.Reflection.MethodBase.GetCurrentMethod().ToString());
                LogComponent.logStack(ex, "");
            }
        }

        private void Walk(MemoryView mv, Tree first, int depth, List<Tree> path)
        {
            for (Tree n = first; n != null; n = n.Left_)
            {
                ObjectRow or = n.Data_;
                bool shown = mv.IsCollapsed_ ? (n == mv.Tree_) : or.ShowMe_;

                if (shown)
                {
                    or.ShowMeIndex_ = mv.CurrentView_.Count;
                    or.ObjRowIs_.IsEven_ = (or.ShowMeIndex_ % 2 == 0);
                    or.Indent_ = depth;
                    or.IndentSet_ = new HashSet<int>();
                    for (int i = 0; i < depth - 1; i++)
                    {
                        if (IsLastShown(path[i + 1]))
                        {
                            or.IndentSet_.Add(i);
                        }
                    }
                    or.ObjRowIs_.IsLastIndent_ = IsLastShown(n);
                    or.ObjRowIs_.IsVectorPoint_ = (n.Right_ != null);
                    mv.CurrentView_.Add(or);
                }
                else
                {
                    or.ShowMeIndex_ = -1;
                }

                if (n.Right_ != null)
                {
                    path.Add(n);
                    Walk(mv, n.Right_, depth + 1, path);
                    path.RemoveAt(path.Count - 1);
                }
            }
        }

        private static bool IsLastShown(Tree n)
        {
            for (Tree m = n.Left_; m != null; m = m.Left_)
            {
                if (m.Data_.ShowMe_)
                {
                    return false;
                }
            }
            return true;
        }

        /// <summary>
        /// Marks the first shown row of the tree IsTop_ and the last IsBottom_ (their corners are
        /// rounded), clearing the marks elsewhere, and returns the top row. For a view's own tree
        /// the rows are its current view, and TopObjectRow_ is set.
        /// </summary>
        public ObjectRow GetTopAndBottomObjectRow(Tree t)
        {
            if (t == null || t.Data_ == null)
            {
                return null;
            }

            MemoryView mv = t.Data_.ParentMemoryView_;
            List<ObjectRow> rows;
            if (mv != null && mv.Tree_ == t)
            {
                rows = mv.CurrentView_;
            }
            else
            {
                rows = new List<ObjectRow>();
                foreach (Tree n in PreOrder(t))
                {
                    if (n.Data_.ShowMe_)
                    {
                        rows.Add(n.Data_);
                    }
                }
            }

            foreach (Tree n in PreOrder(t))
            {
                n.Data_.ObjRowIs_.IsTop_ = false;
                n.Data_.ObjRowIs_.IsBottom_ = false;
            }

            ObjectRow top = null;
            if (rows.Count > 0)
            {
                top = rows[0];
                top.ObjRowIs_.IsTop_ = true;
                rows[rows.Count - 1].ObjRowIs_.IsBottom_ = true;
            }

            if (mv != null && mv.Tree_ == t)
            {
                mv.TopObjectRow_ = top;
            }
            return top;
        }

        /// <summary>
        /// Shows every row of the tree with its members and elements.
        /// </summary>
        public void OpenEveryNode(Tree t)
        {
            foreach (Tree n in PreOrder(t))
            {
                n.Data_.ShowMe_ = true;
                n.Data_.ShowChildren_ = true;
                n.Data_.ObjRowIs_.IsOpen_ = true;
            }
        }

        #endregion

        #region Lookups

        /// <summary>
        /// The first row (in drawing order) holding a pointer whose value is address.
        /// </summary>
        public Tree FindTreeNodeByAddress(uint address, Tree t)
        {
            foreach (Tree n in PreOrder(t))
            {
                ObjectRow or = n.Data_;
                SymbolData sd = or.Sd_;
                if (or.ObjRowIs_.IsTitleBar_ || or.ObjRowIs_.IsHeaderBar_)
                {
                    continue;
                }
                if (sd.IndirLevel_ == 0 || sd.Idx_ == -2 || sd.IsFunction_)
                {
                    continue;
                }
                uint value;
                if (GetPointerValue(sd, out value) && value == address)
                {
                    return n;
                }
            }
            return null;
        }

        /// <summary>
        /// The first row (in drawing order) that lies at address; a string head (Idx_ -3) is
        /// passed over, as the pointer graph does.
        /// </summary>
        public Tree FindTreeNodeByRealAddress(uint address, Tree t)
        {
            foreach (Tree n in PreOrder(t))
            {
                SymbolData sd = n.Data_.Sd_;
                if (sd.Idx_ != -3 && sd.Address_ == address)
                {
                    return n;
                }
            }
            return null;
        }

        public ObjectRow FindObjectRowByKey(string key, Tree t)
        {
            foreach (Tree n in PreOrder(t))
            {
                if (n.Data_.Sd_.Key_ == key)
                {
                    return n.Data_;
                }
            }
            return null;
        }

        /// <summary>
        /// A pointer's value: its 4 raw bytes, or its "0x…" text.
        /// </summary>
        private static bool GetPointerValue(SymbolData sd, out uint value)
        {
            value = 0;
            if (sd.RawData_ != null && sd.RawData_.Length >= 4)
            {
                value = BitConverter.ToUInt32(sd.RawData_, 0);
                return true;
            }
            try
            {
                value = Convert.ToUInt32(sd.Value_, 16);
                return true;
            }
            catch (Exception)
            {
                return false;
            }
        }

        #endregion

        #region Updating

        /// <summary>
        /// Puts a fresh symbol in the row with the same key. A row whose value changed is marked
        /// changed and added to changeSet; a clicked pointer that now points elsewhere moves from
        /// its old target's stack of clicked sources to the new one's. Returns false when no row
        /// has the key.
        /// </summary>
        public bool UpdateTreeNode(SymbolData sd, Dictionary<string, ObjectRow> map, ref List<ObjectRow> changeSet, ref Dictionary<uint, Vector<ObjectRow>> clickedAddressStack)
        {
            try
            {
                ObjectRow or;
                if (map == null || !map.TryGetValue(sd.Key_, out or))
                {
                    return false;
                }

                SymbolData old = or.Sd_;
                bool changed = (old.Value_ != sd.Value_);

                if (changed)
                {
                    or.ObjRowIs_.IsChanged_ = true;
                    if (!changeSet.Contains(or))
                    {
                        changeSet.Add(or);
                    }

                    uint oldPtr, newPtr;
                    if (sd.IndirLevel_ > 0 && or.ObjRowIs_.IsClicked_ &&
                        GetPointerValue(old, out oldPtr) && GetPointerValue(sd, out newPtr))
                    {
                        if (clickedAddressStack.ContainsKey(oldPtr))
                        {
                            clickedAddressStack[oldPtr].Remove(or);
                        }
                        if (!clickedAddressStack.ContainsKey(newPtr))
                        {
                            clickedAddressStack.Add(newPtr, new Vector<ObjectRow>());
                        }
                        if (!clickedAddressStack[newPtr].Contains(or))
                        {
                            clickedAddressStack[newPtr].Push(or);
                        }
                    }
                }
                else
                {
                    or.ObjRowIs_.IsChanged_ = false;
                }

                // A title keeps its own text.
                if (or.ObjRowIs_.IsTitleBar_)
                {
                    sd.Symbol_ = old.Symbol_;
                }
                or.Sd_ = sd;
                return true;
            }
            catch (Exception ex)
            {
                LogComponent.logCritical(ex, System.Reflection.MethodBase.GetCurrentMethod().ToString());
                LogComponent.logStack(ex, "");
            }
            return false;
        }

        /// <summary>
        /// Takes the row with sd's key, and everything under it, out of the tree starting at t:
        /// the next row of its chain takes its place. The search runs along the Left_ chain when
        /// searchLeft is set and into members and elements when searchRight is set. When the row
        /// removed is the root, root (and t) move to the next row. Returns whether a row went.
        /// </summary>
        public bool RemoveTreeNode(SymbolData sd, ref Tree root, ref Tree t, bool searchLeft, bool searchRight)
        {
            try
            {
                Tree prev = null;
                Tree cur = t;

                while (cur != null)
                {
                    if (cur.Data_.Sd_.Key_ == sd.Key_)
                    {
                        Tree next = cur.Left_;
                        if (prev == null)
                        {
                            if (next != null)
                            {
                                next.Parent_ = cur.Parent_;
                            }
                            if (ReferenceEquals(root, cur))
                            {
                                root = next;
                            }
                            t = next;
                        }
                        else
                        {
                            prev.Left_ = next;
                            if (next != null)
                            {
                                next.Parent_ = prev;
                            }
                        }
                        cur.Left_ = null;
                        cur.Parent_ = null;
                        return true;
                    }

                    if (searchRight && cur.Right_ != null)
                    {
                        Tree right = cur.Right_;
                        bool removed = RemoveTreeNode(sd, ref root, ref right, true, true);
                        cur.Right_ = right;
                        if (removed)
                        {
                            return true;
                        }
                    }

                    if (!searchLeft)
                    {
                        break;
                    }
                    prev = cur;
                    cur = cur.Left_;
                }
            }
            catch (Exception ex)
            {
                LogComponent.logCritical(ex, System.Reflection.MethodBase.GetCurrentMethod().ToString());
                LogComponent.logStack(ex, "");
            }
            return false;
        }

        #endregion

        #region Linked lists

        /// <summary>
        /// A row is a linked-list node when it holds a struct (not a pointer to one) whose type
        /// has exactly one pointer to its own type.
        /// </summary>
        public bool IsLinkedListNode(Tree t)
        {
            if (t == null || t.Data_ == null || t.Data_.Sd_ == null)
            {
                return false;
            }

            SymbolData sd = t.Data_.Sd_;
            bool isNode = (sd.IndirLevel_ == 0 && Form1.Ti_.IsStruct(sd.ValType_) && Form1.Ti_.IsSelfReferential(sd.ValType_));
            t.IsLinkedListNode_ = isNode;
            return isNode;
        }

        #endregion

        #region Sizes and bounds

        /// <summary>
        /// The last row of t's Left_ chain.
        /// </summary>
        public Tree GetTreeBottom(Tree t)
        {
            if (t == null)
            {
                return null;
            }
            while (t.Left_ != null)
            {
                t = t.Left_;
            }
            return t;
        }

        /// <summary>
        /// Adds the rows of t (the shown ones unless includeHidden) to bounds; an empty bounds
        /// (no width and height) is replaced by the first row. Horizontal rows lie side by side
        /// and vertical ones stacked; the union covers both.
        /// </summary>
        public void GetTreeBounds(Tree t, bool includeHidden, ref RectangleF bounds, bool isHorizontal)
        {
            foreach (Tree n in PreOrder(t))
            {
                ObjectRow or = n.Data_;
                if (!includeHidden && !or.ShowMe_)
                {
                    continue;
                }
                RectangleF r = new RectangleF(or.Location_, or.Size_);
                if (bounds.Width <= 0 && bounds.Height <= 0)
                {
                    bounds = r;
                }
                else
                {
                    bounds = RectangleF.Union(bounds, r);
                }
            }
        }

        /// <summary>
        /// The size of the shown rows of t: side by side for a horizontal tree, stacked
        /// otherwise. maxHeight keeps the largest height seen.
        /// </summary>
        public Size GetTreeSizePixels(Tree t, ref int maxHeight)
        {
            bool horizontal = (t != null && t.IsHorizontal_);
            SizeF extent = MemoryView.RowsExtent(PreOrder(t).Select(n => n.Data_).Where(or => or.ShowMe_), horizontal);
            float width = extent.Width;
            float height = extent.Height;

            maxHeight = Math.Max(maxHeight, (int)Math.Ceiling(height));
            return new Size((int)Math.Ceiling(width), (int)Math.Ceiling(height));
        }

        /// <summary>
        /// Adds the height of t's shown rows to tvt (the total over all trees) and raises tvb to
        /// the lowest bottom edge of those rows.
        /// </summary>
        public void GetTreeViewBottom(Tree t, ref float tvt, ref float tvb)
        {
            foreach (Tree n in PreOrder(t))
            {
                ObjectRow or = n.Data_;
                if (!or.ShowMe_)
                {
                    continue;
                }
                tvt += or.Size_.Height;
                tvb = Math.Max(tvb, or.Location_.Y + or.Size_.Height);
            }
        }

        #endregion

        /// <summary>
        /// The nodes of t in drawing order: a node, its Right_ subtree, then its Left_ chain.
        /// </summary>
        private static IEnumerable<Tree> PreOrder(Tree t)
        {
            Stack<Tree> stack = new Stack<Tree>();
            if (t != null)
            {
                stack.Push(t);
            }
            while (stack.Count != 0)
            {
                Tree n = stack.Pop();
                if (n.Data_ == null)
                {
                    continue;
                }
                yield return n;
                if (n.Left_ != null)
                {
                    stack.Push(n.Left_);
                }
                if (n.Right_ != null)
                {
                    stack.Push(n.Right_);
                }
            }
        }
    }
}
