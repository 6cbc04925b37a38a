using System;
using System.IO;
using System.Windows.Forms;
using System.Drawing;
using System.Drawing.Drawing2D;
using System.Timers;

using System.Collections.Generic;
using System.Linq;
using System.Text;


namespace TelnoNia
{
    public partial class ObjForm : Form
    {
        public List<NodeToChange> LLChangeList_ = new List<NodeToChange>();

        /// <summary>
        /// Pairs rows from the new (orQ1) and old (orQ2) snapshots by symbol, address and element
        /// index, and stops at the first match. The cost is O(n*m), so each new row is compared
        /// against the whole old list until it finds its partner. Rows with no partner in orQ2 keep
        /// whatever IsChanged_ value they already had.
        /// </summary>
        public void DiffTrees(List<ObjectRow> orQ1, List<ObjectRow> orQ2, ref List<ObjectRow> changeSet)
        {
            try
            {
                foreach (var row in orQ1)
                {
                    foreach (var row2 in orQ2)
                    {
                        if ((row.Sd_.Symbol_ == row2.Sd_.Symbol_) &&
                            (row.Sd_.Address_ == row2.Sd_.Address_) &&
                            (row.Sd_.Idx_ == row2.Sd_.Idx_))
                        {
                            // The values are compared as strings, so a change only in formatting
                            // also counts as a change.
                            if (row.Sd_.Value_ != row2.Sd_.Value_)
                            {
                                changeSet.Add(row);
                                row.ObjRowIs_.IsChanged_ = true;

                                // Only pointer rows the user has clicked take part in arrow
                                // tracking. row holds the value it points to now, and row2 the
                                // one it pointed to before.
                                if ((row.Sd_.IndirLevel_ > 0) && row.ObjRowIs_.IsClicked_ == true)
                                {
                                    // The value is parsed as hex. A value that is not hex throws,
                                    // and the catch below then skips every remaining row in this
                                    // diff.
                                    uint temp = Convert.ToUInt32(row.Sd_.Value_, 16); //this is the new pointer value - key into dictionary
                                    if (!ClickedAddressStack_.ContainsKey(temp))
                                    {
                                        // Creates a stack the first time an address is seen, so
                                        // that the Push below always has a target.
                                        ClickedAddressStack_.Add(temp, new Vector<ObjectRow>());
                                    }
                                    // The row is pushed onto the stack of the address it now
                                    // points to, so that address's newest pointer is the one on
                                    // top.
                                    ClickedAddressStack_[temp].Push(row);

                                    uint temp2 = Convert.ToUInt32(row2.Sd_.Value_, 16); //this is the old pointer value - key into dictionary
                                    if (ClickedAddressStack_.ContainsKey(temp2))
                                    {
                                        // The old-side row is taken off the stack of its old
                                        // target. If that target has never been recorded, nothing
                                        // is removed.
                                        ClickedAddressStack_[temp2].Remove(row2);
                                    }
                                }

                            }
                            else
                            {
                                row.ObjRowIs_.IsChanged_ = false;
                            }

                            // Only the first matching row in orQ2 is used for each old row.
                            break;
                        }
                    }
                }
            }
            catch (Exception e)
            {
                // Any failure is logged and swallowed, so changeSet may hold only part of the
                // diff.
                LogComponent.logCritical(e, System.Reflection.MethodBase.GetCurrentMethod().ToString());
                LogComponent.logStack(e, "");
            }
        }

        #region arrays

        /// <summary>
        /// Rebuilds the backing memory block for an array node and then indexes the node's sibling
        /// chain. The block key joins the symbol, the value type and the address of the closest
        /// right parent. Lookups elsewhere must build the same string, or they will not find this
        /// block.
        /// </summary>
        public unsafe void UpdateArrayInfo(Tree t)
		{
		    try
		    {
                // Memory is read from the target only when the node is element 0, so one read
                // covers the whole array. For other elements, amb is just the block that was
                // found, and it may be null.
                var sd = t.Data_.Sd_;
                StringBuilder sb = new StringBuilder();
                sb.Append(sd.Symbol_);
                sb.Append(sd.ValType_.ToString());
                sb.Append(t.Data_.ClosestRightParent_.Data_.Sd_.Address_.ToString());
                var key = sb.ToString();

                //try to find memory from the memory block list with memory address
                ArrayMemoryBlock amb = ArrayMemoryBlockL_.Find((ArrayMemoryBlock a) => { return a.Key_ == key; });

                //if it doesnt exist then create this block of memory
                if (sd.Idx_ == 0)
                {
                    // Element storage is in bits, so the total is divided by 8. For example, 10
                    // elements of 32 bits give 10*32/8 = 40 bytes.
                    uint sz = (sd.GetTotNumElems() * Form1.Ti_.GetElementStorage(sd)) / 8;
                    byte[] mem = new byte[sz]; //size in bytes

                    // The buffer is pinned so that read_memory can write through a raw pointer.
                    fixed (byte* ptr = mem)
                    {
                        read_memory(sd.Address_, ptr, sz);
                    }

                    // The block is looked up again by the same key. An existing block keeps its
                    // CreatedIndices_ and only has its memory bytes replaced.
                    int index = ArrayMemoryBlockL_.FindIndex((ArrayMemoryBlock a) => { return a.Key_ == key; });
                    if (index == -1)
                    {
                        amb = new ArrayMemoryBlock(key, sd.Address_, sz, mem);
                        ArrayMemoryBlockL_.Add(amb);
                    }
                    else
                    {
                        ArrayMemoryBlockL_[index].Memory_ = mem;
                    }
                }

                //add tree node to the index dictionary
                IndexArrayElement(amb, t);
		    }
		    catch (Exception e)
		    {
		        LogComponent.logCritical(e, System.Reflection.MethodBase.GetCurrentMethod().ToString());
		        LogComponent.logStack(e, "");
		    }
		}

        /// <summary>
        /// Returns the created node with the largest index that is not above idx. The loop stops at
        /// the first key greater than idx, so this is correct only if CreatedIndices_ enumerates
        /// its keys in ascending order.
        /// </summary>
        Tree FindArrayInsertionPoint(ArrayMemoryBlock amb, int idx)
        {
            Tree tr = new Tree();

            // If every key is greater than idx, key stays 0, and entry 0 must exist or the indexer
            // throws.
            int key = 0;
            foreach (var i in amb.CreatedIndices_.Keys)
            {
                if (i > idx)
                {
                    break;
                }
                key = i;
            }

            tr = amb.CreatedIndices_[key];
            
            return tr; 
        }


		//this adds a tree node to the index dictionary that keeps track of all the 
		//nodes of the arrays
        public void IndexArrayElement(ArrayMemoryBlock amb, Tree t)
        {
			// Walks the Left_ sibling chain recursively. Each node registers under its own element
			// index, and a later node with the same index replaces the earlier one.
			if(t == null){
				return;
			}

            if (!amb.CreatedIndices_.ContainsKey(t.Data_.Sd_.Idx_))
            {
                amb.CreatedIndices_.Add(t.Data_.Sd_.Idx_, t);
            }
            else
            {
                amb.CreatedIndices_[t.Data_.Sd_.Idx_] = t;
            }

            IndexArrayElement(amb, t.Left_);
        }


        //this generates subtrees for an indexed array element
        public void CreateArrayElements(Tree t, int startIdx, int stopIdx, bool ShowMe) 
        {
            // Builds tree rows for elements startIdx..stopIdx that do not exist yet and splices
            // them into the sibling chain after the nearest existing element.
            try
            {
                if (t == null)
                {
                    return;
                }

                //now get the background memory block
                var sd = t.Data_.Sd_;
                StringBuilder sb = new StringBuilder();
                sb.Append(sd.Symbol_);
                sb.Append(sd.ValType_.ToString());
                sb.Append(sd.Address_.ToString());
                var key = sb.ToString();

                //try to find memory from the memory block list with memory address
                ArrayMemoryBlock amb = ArrayMemoryBlockL_.Find((ArrayMemoryBlock a) => { return a.Key_ == key; });
                // No block means UpdateArrayInfo has not run for this array, so nothing can be
                // built.
                if (amb == null)
                {
                    return;
                }

                List<int> ArrayIndices = new List<int>();

				//make sure this node doesnt exist
                for (int i = startIdx; i <= stopIdx; ++i)
                {
                    // Indices past the array's element count are dropped silently, so stopIdx may
                    // overshoot.
                    if (i < t.Data_.Sd_.GetTotNumElems())
                    {
                        if (!amb.CreatedIndices_.ContainsKey(i))
                        {
                            ArrayIndices.Add(i);
                        }
                        else if (ArrayIndices.Count > 0)
                        {
                            break;
                        }
                    }
                }
                
				//stop if all these node range indices are indexed already
                if (ArrayIndices.Count == 0) 
                {
                    return;
                }

                List<SymbolData> sdq = new List<SymbolData>();

                //create subtrees on this set of array elements
                uint elemSzInBytes = Form1.Ti_.GetElementStorage(t.Data_.Sd_) / 8;

                int numElems = ArrayIndices.Count;
                // The memory slice starts at the first missing index and is treated as contiguous.
                // For example, with missing indices 5..7 and 4-byte elements, the offset is 20 and
                // the size is 12.
                uint offset = (uint)ArrayIndices[0] * elemSzInBytes;
                uint size = (uint)numElems * elemSzInBytes;

                byte[] arrIndexMemory = amb.GetIndexMemory(offset, size);

                // String-literal arrays in dynamic memory are flagged so that AddSymbolData can
                // treat them as strings.
                bool IsStr = false;
                if (t.Data_.ParentMemoryView_.MemoryViewType_ == MemoryViewType.DYNAMIC)
                {
                    var mv = (DynamicMemoryView)t.Data_.ParentMemoryView_;
                    if (mv.Slmi_ != null)
                    {
                        if (mv.Slmi_.IsStringLiteral_)
                        {
                            IsStr = true;
                        }
                    }
                }

                unsafe
                {
                    fixed (byte* ptr = arrIndexMemory)
                    {
                        var ptrMem = ptr;
                        var br = new BitReader();

                        br.LoadStream(ptrMem, (int)size);

                        // A clone is used so the template row keeps its own index and address.
                        // Address_ is set to the array's base address, that is, the closest right
                        // parent's address.
                        SymbolData sdTemp = t.Data_.Sd_.Clone();
                        sdTemp.Idx_ = ArrayIndices[0];
                        sdTemp.Address_ = t.Data_.ClosestRightParent_.Data_.Sd_.Address_;

                        Parent_.AddSymbolData(this, ArrayIndices, sdTemp, IsStr, br, ref sdq);
                    }
                }

                // Column layout is copied from the parent memory view so that the new rows line up
                // with the existing ones.
                var ti = new TreeInfo();
                ti.ObjectRowInfo_ = new ObjectRowInfo();
                var objFi = new FieldInfo[t.Data_.ParentMemoryView_.Columns_.ColumnInfo_.Length];
                var objColSizes = new float[t.Data_.ParentMemoryView_.Columns_.ColumnInfo_.Length];
                for (int i = 0; i < t.Data_.ParentMemoryView_.Columns_.ColumnInfo_.Length; ++i)
                {
                    objFi[i] = new FieldInfo(t.Data_.ParentMemoryView_.Columns_.ColumnInfo_[i].Percentage_, t.Data_.ParentMemoryView_.Columns_.ColumnInfo_[i].Type_);
                    objColSizes[i] = t.Data_.ParentMemoryView_.Columns_.ColumnInfo_[i].Width_;
                }

                ti.ObjectRowInfo_.FieldInfo_ = objFi;
                ti.ObjectRowInfo_.Fields_ = objColSizes;
                ti.Size_ = new SizeF(500, 20);
                ti.ShowMe_ = ShowMe;
                ti.SdQ_ = sdq;
                ti.ShowChildren_ = false;
                ti.DrawHeaderBar_ = false;
                ti.TitleString_ = null;
                ti.Horizontal_ = false;
                ti.ProportionalSizing_ = false;
                ti.IsDynamic_ = false;
                ti.IsMemoryLeak_ = false;
                // The rows are built as a stack-style view, with the real parent view attached
                // below.
                ti.MemoryViewType_ = MemoryViewType.STACK;
                ti.ParentMemoryView_ = t.Data_.ParentMemoryView_;
                ti.Parent_ = this;
                ti.FontFace_ = ObjViewFontFace_;
                ti.FontSize_ = ObjViewFontSize_;
                ti.ClosestRightParent_ = t.Data_.ClosestRightParent_;
                
				//squeeze the array elements back into the main tree
				//splice these array elements in to the main tree
                Tree arrInsertPoint = FindArrayInsertionPoint(amb, ArrayIndices[0]);
                // Saves the old tail of the chain before it is overwritten, so that it can be
                // reattached under the new rows.
                Tree tempL = arrInsertPoint.Left_;

                arrInsertPoint.Left_ = TreeFxn_.CreateTreeView(ti);
                
                //open all these children.
                for (Tree ind = arrInsertPoint.Left_; ind != null; ind = ind.Left_)
                {
                    ind.Data_.ObjRowIs_.IsOpen_ = true;
                }

                var mapTree = TreeFxn_.MapTree(arrInsertPoint.Left_);
                // The new rows are merged into the view's lookup map, so that mouse and hit
                // lookups can find them.
                arrInsertPoint.Data_.ParentMemoryView_.MappedView_ = DictionaryExtensions.MergeLeft(arrInsertPoint.Data_.ParentMemoryView_.MappedView_, mapTree);

                // Reattaches the saved tail below the last new row, so that no existing elements
                // are lost.
                Tree bottom = TreeFxn_.GetTreeBottom(arrInsertPoint);
                bottom.Left_ = tempL;
                
                //these same array indices can be added again
			    IndexArrayElement(amb, arrInsertPoint.Left_);

                //build the remaining missing runs after the next existing element
                CreateArrayElements(t, ArrayIndices[ArrayIndices.Count - 1] + 1, stopIdx, ShowMe);
			}
		    catch(Exception e)
		    {
                LogComponent.logCritical(e, System.Reflection.MethodBase.GetCurrentMethod().ToString());
                LogComponent.logStack(e, "");
            }
        }

        //This just returns the open view cache rows for a particular array index.
        public List<ObjectRow> GetArrayOpenView(Tree t)
        {
            // The key is built from the node's own address. This matches UpdateArrayInfo only when
            // that address equals the address of the closest right parent used there.
            StringBuilder sb = new StringBuilder();
            sb.Append(t.Data_.Sd_.Symbol_);
            sb.Append(t.Data_.Sd_.ValType_.ToString());
            sb.Append(t.Data_.Sd_.Address_.ToString());
            var key = sb.ToString();

            //try to find memory from the memory block list with memory address
            ArrayMemoryBlock amb = ArrayMemoryBlockL_.Find((a) => { return a.Key_ == key; });
            if (amb == null)
            {
                return null;
            }

            return amb.OpenView_;
        }

        //recursively cache the open data views for a particular array index.
        public void GenerateArrayOpenView(Tree t)
        {
            try
            {
                StringBuilder sb = new StringBuilder();
                sb.Append(t.Data_.Sd_.Symbol_);
                sb.Append(t.Data_.Sd_.ValType_.ToString());
                sb.Append(t.Data_.Sd_.Address_.ToString());
                var key = sb.ToString();

                //try to find memory from the memory block list with memory address
                ArrayMemoryBlock amb = ArrayMemoryBlockL_.Find((a) => { return a.Key_ == key; });
                if (amb == null)
                {
                    return;
                }

                amb.OpenView_ = new List<ObjectRow>();

                //This is basically GenerateOpenView for a particular array index
                Stack<Tree> stk = new Stack<Tree>();
                stk.Push(t);

                while (stk.Count != 0)
                {
                    Tree tr = stk.Pop();

                    if (tr == null)
                    {
                        continue;
                    }

                    if (tr.Data_.ObjRowIs_.IsOpen_)
                    {
                        amb.OpenView_.Add(tr.Data_);
                    }

                    stk.Push(tr.Left_);
                    stk.Push(tr.Right_);
                }

            }
            catch (Exception e)
            {
                LogComponent.logCritical(e, System.Reflection.MethodBase.GetCurrentMethod().ToString());
                LogComponent.logStack(e, "");
            }
        }

        //this opens up all these array nodes to render onscreen
        public void OpenArray(Tree tr, int startIdx, int stopIdx)
        {
            try
            {
                //create elements
                CreateArrayElements(tr.Right_, startIdx, stopIdx, ShowMe:false);
                MemoryView mv = tr.Data_.ParentMemoryView_;

                for (Tree i = tr.Right_; i != null; i = i.Left_)
                {
                    ObjectRow tmpOR = i.Data_;
                    SymbolData sdTemp = i.Data_.Sd_;

                    if ((sdTemp.Idx_ >= startIdx) && (sdTemp.Idx_ <= stopIdx))
                    {
                        tmpOR.ShowMe_ = true;
                        tmpOR.ObjRowIs_.IsOpen_ = true;
                    }
                    else
                    {
                        tmpOR.ObjRowIs_.IsOpen_ = false;
                    }

                    if (sdTemp.Idx_ > stopIdx)
                    {
                        break;
                    }
                }

                tr.Data_.ShowChildren_ = true;
                tr.Data_.StartIndex_ = startIdx;
                tr.Data_.StopIndex_ = stopIdx;

                //cache the view for this array index.
                GenerateArrayOpenView(tr);
                TreeFxn_.GenerateCurrentView(tr.Data_.ParentMemoryView_);

                PredrawMemoryViews();
                DetermineMaxVSB_N_HSB();
                Invalidate();

            }
            catch (Exception e)
            {
                LogComponent.logCritical(e, System.Reflection.MethodBase.GetCurrentMethod().ToString());
                LogComponent.logStack(e, "");
            }
        }

        //functions for actually scrolling through this array, and moving the array in the tree.

        public void MoveArrayDown(List<ObjectRow> currentView, List<ObjectRow> openView, int arrayIndent, int lastVisibleIdx)
        {
            try
            {
                //guaranteed to be an array
                Tree tempTr = currentView[lastVisibleIdx].Tree_;

                //find corresponding node in cached openView.
                var currentArrayCacheIndex = openView.FindIndex((a) => { return a.Sd_.Key_ == tempTr.Data_.Sd_.Key_; });
                if (currentArrayCacheIndex == -1)
                {
                    return; //error.
                }

                if ((currentArrayCacheIndex + 1) == openView.Count)
                {
                    return; //at the end.
                }

                ObjectRow orNext = openView[currentArrayCacheIndex + 1];
                // Indent greater than arrayIndent + 1 means a nested array, deeper than the direct
                // elements of this array.
                if (orNext.Sd_.IsArr_ && orNext.Indent_ > (arrayIndent + 1) && orNext.Sd_.Idx_ < orNext.ClosestRightParent_.Data_.StartIndex_)
                {
                    var orNextArrayCacheIndex = currentArrayCacheIndex + 1;
                    for (int i = orNextArrayCacheIndex; i < openView.Count; ++i)
                    {
                        orNext = openView[i];
                        if (orNext.Sd_.IsArr_ && orNext.Indent_ > (arrayIndent + 1) && orNext.Sd_.Idx_ == orNext.ClosestRightParent_.Data_.StartIndex_)
                        {
                            orNext.ShowMe_ = true;
                            return;
                        }
                    }
                }

                openView[currentArrayCacheIndex + 1].ShowMe_ = true;
            }
            catch (Exception e)
            {
                LogComponent.logCritical(e, System.Reflection.MethodBase.GetCurrentMethod().ToString());
                LogComponent.logStack(e, "");
            }
        }

        /// <summary>
        /// Mirrors MoveArrayDown. When the previous row is a nested array element before its start
        /// index, the nested array's own header row is shown instead of the element.
        /// </summary>
        public void MoveArrayUp(List<ObjectRow> currentView, List<ObjectRow> openView, int arrayIndent, int firstVisibleIdx)
        {
            try
            {
                //guaranteed to be an array
                Tree tempTr = currentView[firstVisibleIdx].Tree_;

                //find corresponding node in cached openView.
                var currentArrayCacheIndex = openView.FindIndex((a) => { return a.Sd_.Key_ == tempTr.Data_.Sd_.Key_; });
                if (currentArrayCacheIndex == -1)
                {
                    return; //error.
                }

                if (currentArrayCacheIndex == 0)
                {
                    return; //at the start.
                }

                ObjectRow orNext = openView[currentArrayCacheIndex - 1];
                // Rows with Idx_ == -2 are excluded from the nested-array case.
                if (orNext.Sd_.IsArr_ && orNext.Indent_ > (arrayIndent + 1) && orNext.Sd_.Idx_ != -2 && orNext.Sd_.Idx_ < orNext.ClosestRightParent_.Data_.StartIndex_)
                {
                    orNext.ClosestRightParent_.Data_.ShowMe_ = true;
                }
                else
                {
                    openView[currentArrayCacheIndex - 1].ShowMe_ = true;
                }
            }
            catch (Exception e)
            {
                LogComponent.logCritical(e, System.Reflection.MethodBase.GetCurrentMethod().ToString());
                LogComponent.logStack(e, "");
            }
        }

        /// <summary>
        /// Returns true when there is more to scroll down into. This is the case when there are
        /// elements after the last visible one, or when the next open-view row is nested deeper
        /// than the last array row.
        /// </summary>
        public bool DoScrollDown(List<ObjectRow> currentView, List<ObjectRow> openView,
            int lastVisibleIdx, int lastArrayElement, int lastArrayIdx, int numArrayElements)
        {
            //in the last scrolling view in this array
            if (lastArrayElement < numArrayElements - 1)
            {
                return true;
            }

            Tree tempTr = currentView[lastVisibleIdx].Tree_;
            var currentArrayCacheIndex = openView.FindIndex((a) => { return a.Sd_.Key_ == tempTr.Data_.Sd_.Key_; });

            if (currentArrayCacheIndex == -1)
            {
                return false;
            }

            if ((currentArrayCacheIndex + 1) == openView.Count)
            {
                return false; //at the end.
            }

            int currentIndent = currentView[lastArrayIdx].Indent_;
            int nextIndent = openView[currentArrayCacheIndex + 1].Indent_;

            //scroll only if the next item within the openview is nested deeper than the last array row
            return nextIndent > currentIndent;
        }

        /// <summary>
        /// Marks the element at the edge being scrolled toward as open, using stopIdx for DOWN and
        /// startIdx for UP, and then rebuilds the cache. For any other direction, nothing happens.
        /// </summary>
        void UpdateOpenView(Tree t, int startIdx, int stopIdx, ScrollDirection scrollDir)
        {
            try
            {
                var sd = t.Data_.Sd_;
                var sb = new StringBuilder();
                sb.Append(sd.Symbol_);
                sb.Append(sd.ValType_.ToString());
                sb.Append(sd.Address_.ToString());
                var key = sb.ToString();

                //try to find memory from the memory block list with memory address
                ArrayMemoryBlock amb = ArrayMemoryBlockL_.Find((a) => { return a.Key_ == key; });
                if (amb == null)
                {
                    return;
                }

                if (scrollDir == ScrollDirection.DOWN)
                {
                    Tree elemTree = FindArrayInsertionPoint(amb, stopIdx);
                    if (!elemTree.Data_.ObjRowIs_.IsOpen_)
                    {
                        elemTree.Data_.ObjRowIs_.IsOpen_ = true;
                    }
                    GenerateArrayOpenView(t);
                }
                else if (scrollDir == ScrollDirection.UP)
                {
                    Tree elemTree = FindArrayInsertionPoint(amb, startIdx);
                    if (!elemTree.Data_.ObjRowIs_.IsOpen_)
                    {
                        elemTree.Data_.ObjRowIs_.IsOpen_ = true;
                    }
                    GenerateArrayOpenView(t);
                }
            }
            catch (Exception e)
            {
                LogComponent.logCritical(e, System.Reflection.MethodBase.GetCurrentMethod().ToString());
                LogComponent.logStack(e, "");
            }
        }

        //this function moves the array along by one element 
        //and opens up the corresponding node that the middle of the array view represents.
        public List<ObjectRow> MoveArray(Tree tr, int startIdx, int stopIdx, ScrollDirection scrolldir)
        {
            var changeList = new List<ObjectRow>();

            try
            {
                //open up the tree child elements.
                CreateArrayElements(tr.Right_, startIdx, stopIdx, ShowMe:false);

                UpdateOpenView(tr, startIdx, stopIdx, scrolldir);
                var openView = GetArrayOpenView(tr);

                ObjectRow or = tr.Data_;
                SymbolData sdTrArray = tr.Data_.Sd_;
                var mv = tr.Data_.ParentMemoryView_;
                int idx = mv.CurrentView_.FindIndex((a) => { return a.Sd_.Key_ == sdTrArray.Key_; });
                if (idx == -1)
                {
                    return null;
                }

                //have count, find first and last array indices
                //then get first and last node. normally a backwards move will
                //pop out a node when the range start-end is at the start..

                //else statement for scroll down. Have last element idx=4(-1) and totalnumelements =9(-1)
                //check last element, and all possible indices from [4,9].
                //see if the next row in the table is an array row that is to the right of
                // current last array row in the scrolling view

                var tempView = new List<ObjectRow>();
                int indent = mv.CurrentView_[idx].Indent_;
                // This assumes a row follows the array row. If not, the indexer throws, and the
                // exception is logged and caught.
                int nextIndent = mv.CurrentView_[++idx].Indent_;

                int startRow = idx;
                int lastRow = idx;

                int firstArrayRow = -1;
                int lastArrayRow = -1;
                int firstArrayElemIdx = -1;
                int lastArrayElemIdx = -1;
                int totalNumberOfElements = (int)tr.Data_.Sd_.GetTotNumElems();

                // get bounds for scrolling
                while (indent < nextIndent)
                {
                    if (nextIndent == (indent + 1))
                    {
                        if (firstArrayRow == -1)
                        {
                            firstArrayRow = idx;
                            firstArrayElemIdx = mv.CurrentView_[idx].Sd_.Idx_;
                        }

                        lastArrayRow = idx;
                        lastArrayElemIdx = mv.CurrentView_[idx].Sd_.Idx_;
                    }

                    lastRow = idx;
                    tempView.Add(mv.CurrentView_[idx]);
                    ++idx;

                    if (idx == mv.CurrentView_.Count)
                    {
                        break;
                    }
                    nextIndent = mv.CurrentView_[idx].Indent_;
                }

                //push the first element out if scrolling down.
                if (scrolldir == ScrollDirection.DOWN)
                {
                    if (DoScrollDown(mv.CurrentView_, openView, lastRow, lastArrayElemIdx, lastArrayRow, totalNumberOfElements))
                    {
                        
                        mv.CurrentView_[startRow].ShowMe_ = false;
                        MoveArrayDown(mv.CurrentView_, openView, indent, lastRow);
                    }
                }
                else if (scrolldir == ScrollDirection.UP)
                {
                    // Up is blocked only when the first row is element 0 and sits directly under
                    // the header.
                    if (firstArrayRow != startRow || firstArrayElemIdx != 0)
                    {
                        // Shows the new row before hiding the old one, so the window keeps its
                        // size.
                        MoveArrayUp(mv.CurrentView_, openView, indent, startRow);
                        mv.CurrentView_[lastRow].ShowMe_ = false;
                    }
                }
                else
                {
                    //horizontal arrays are not scrolled.
                }

                GenerateArrayOpenView(tr);
            }
            catch (Exception e)
            {
                LogComponent.logCritical(e, System.Reflection.MethodBase.GetCurrentMethod().ToString());
                LogComponent.logStack(e, "");
            }
            return changeList;
        }



        #endregion

        //converted.
        public void OpenTree(Tree tr, bool openChildren)
        {
			try{
				Stack<Tree> stk = new Stack<Tree>();

				stk.Push(tr);

				while(stk.Count != 0)
				{
					Tree tempTr = stk.Pop();
					if(tempTr == null)
					{
						continue;
					}

					tempTr.Data_.ShowMe_ = true;
					tempTr.Data_.ObjRowIs_.IsOpen_ = true;
					tempTr.Data_.ShowChildren_ = openChildren;

					//push right is only if openChildren is true
					stk.Push(tempTr.Left_);

                    if (openChildren == true)
					{
						stk.Push(tempTr.Right_);
					}

				}
				
				// After the flags change, the view, drawing and scrollbars must be rebuilt in this
				// order before repainting.
				TreeFxn_.GenerateCurrentView( tr.Data_.ParentMemoryView_ );
				PredrawMemoryViews();
				DetermineMaxVSB_N_HSB();
				Invalidate();
			}
			catch(Exception e)
			{
			    LogComponent.logCritical(e, System.Reflection.MethodBase.GetCurrentMethod().ToString());
			    LogComponent.logStack(e, "");
			}
        }


        //converted.
        public void CloseTree( Tree tr )
        {
			try{
				Stack<Tree> stk = new Stack<Tree>();

				stk.Push(tr);

				while(stk.Count != 0)
				{
					Tree tempTr = stk.Pop();
					if(tempTr == null)
					{
						continue;
					}

					tempTr.Data_.ShowMe_ = false;
					tempTr.Data_.ObjRowIs_.IsOpen_ = false;

                    // Horizontal rows keep ShowChildren_, so their children still lay out in a
                    // row.
                    if (tempTr.Data_.ObjRowIs_.IsHorizontal_ == false)
					{
						tempTr.Data_.ShowChildren_ = false;
					}

					tempTr.Data_.StopIndex_ = 0;
					tempTr.Data_.StartIndex_ = 0;
					
					stk.Push(tempTr.Left_);
					stk.Push(tempTr.Right_);

				}
			}
			catch(Exception e)
			{
			    LogComponent.logCritical(e, System.Reflection.MethodBase.GetCurrentMethod().ToString());
			    LogComponent.logStack(e, "");
			}
        }

        public string ObjViewFontFace_ = "Tahoma";
        public int ObjViewFontSize_ = 8;
        public int CallstackIndex_ = -1;
        public string BackgroundText_ = string.Empty;
        public StackMeter StackMeter_ = new StackMeter();
        public List<MemoryView> WatchlistMemTreeL_ = new List<MemoryView>();
        public List<MemoryView> DynMemTreeL_ = new List<MemoryView>();
        public List<MemoryView> StackMemTreeL_ = new List<MemoryView>();
        public List<MemoryView> GlobalsMemTreeL_ = new List<MemoryView>();
        public List<MemoryView> StringLitMemTreeL_ = new List<MemoryView>();
        public List<MemoryView> OrderedMemTreeL_ = new List<MemoryView>();
        public List<ArrayMemoryBlock> ArrayMemoryBlockL_ = new List<ArrayMemoryBlock>();

        public List<ObjectRow> ChangeSet_ = new List<ObjectRow>();
        public HashSet<ObjectRow> ClickSet_ = new HashSet<ObjectRow>();
        public List<ObjectRow> DeadPointerSet_ = new List<ObjectRow>();

        public Dictionary<ObjectRow, ObjectRow> AdjacencyList_ = new Dictionary<ObjectRow, ObjectRow>();
        public List<PointerPair> PointerPairsList_ = new List<PointerPair>();
        public List<PointerPair> ClickedPPList_ = new List<PointerPair>();

        //Each clicked address can have various addresses that point to it: we need to track the newest ones
        //such that we really only have to change one row's indirection arrows rather than all of them.
        public Dictionary<uint, Vector<ObjectRow>> ClickedAddressStack_= new Dictionary<uint, Vector<ObjectRow>>();

        //Maps a clicked address to its color map
        public Dictionary<uint, ColorMap> ClickedColorMap_ = new Dictionary<uint, ColorMap>();

        //Maps every mouse clicked address with the possible pointers to it. newer pointers are moved
        // to overwrite old pointers when clicked addressess space dont have enough room for addresses
        public Dictionary<uint, Vector<PointerPair>> TargetInfoSet_ = new Dictionary<uint, Vector<PointerPair>>();

        public List<MemoryView> LinkedListGraph_ = new List<MemoryView>();

        //object for serializing dynamic memory view
        private readonly object DynamicMemoryTreeLock_ = new object();

        public TCTimer TimerMouseOverArray_ = new TCTimer(20, 50);
        public List<Point> ElectricPencilPath_ = new List<Point>();
        public SeparatorAndBorder SepAndBord_ = new SeparatorAndBorder();
        public RoundRect RR_ = new RoundRect();
        public CInsideColorScheme.structClrScheme CInColor_ = new CInsideColorScheme().DefaultColors();
        public Symbols Syms_ = new Symbols();
        public MeltaDex.DrawingTools DrawTools_ = new MeltaDex.DrawingTools();
        public List<ArrowAtrributes> lstArrowAttr_ = new List<ArrowAtrributes>();
        public List<ArrowAtrributes> ArrowPtListSorted_ = new List<ArrowAtrributes>();
        public RectangleF RectArrayElements_ = new RectangleF();

        public ArrayScrollArrow ArrayScroll_ = new ArrayScrollArrow();
        public int Midx_ = 15;
        public int ClickOrder_ = -1;
        public RectangleF RectWindow_ = new RectangleF();
        public float XScale_ = 1, YScale_ = 1;
        public int DefaultGlobalsVOff_ = 25;
        public int DefaultGlobalsHOff_ = 40;
        public int DefaultStackVOff_ = 25;
        public int DefaultStackHOff_ = 40;
        public int DefaultDynamicVOff_ = 25;
        public int DefaultDynamicHOff_ = 500;
        public int MinMemoryView_DynX_ = 400;
        public int MinMemoryView_DynY_ = 1;
        public int StackVSpace_ = 20;
        public int DynVSpace_ = 20;

        public List<RectangleF> lstDynSt_ = new List<RectangleF>();

        public List<RectangleF> lstStackSt_ = new List<RectangleF>();

        public RectangleF rectGlobSt_ = new RectangleF();

        public Point RButtonDownPt_ = new Point(0, 0);
        public LastMouseOverObjRow LastMouseOverOR_ = new LastMouseOverObjRow();
        public SizeF IggyStackSize = new SizeF(20, 100);
        public PointF IggyStackPoint = new PointF(5, 30);

        public DropButtonManager DropButtonManager_ = new DropButtonManager();
        public DropButtonManager DropButtonManagerToolStrip_ = new DropButtonManager();

        public ToolStrip ToolStripObjView_ = new ToolStrip();
        public ToolStripButton TSBLocals_ = new ToolStripButton();
        public ToolStripButton TSBEverything_ = new ToolStripButton();
        public ToolStripButton TSBCallStack_ = new ToolStripButton();
        public ToolStripDropDownButton TSDDBMemViews_ = new ToolStripDropDownButton();
        public ToolStripButton TSBWatchlist_ = new ToolStripButton();
        public MeltaDex.ShapeTools ShapeTools_ = new MeltaDex.ShapeTools();

        /// <summary>
        /// Builds a child form for one view type. It cannot be top-level, because it is placed
        /// inside Parent_ as an MDI child.
        /// </summary>
        public ObjForm(ObjectViewType type, string backgroundText)
        {
            ObjectViewType_ = type;
            BackgroundText_ = backgroundText;
            DynMemTreeL_ = new List<MemoryView>();
            StackMemTreeL_ = new List<MemoryView>();
            GlobalsMemTreeL_ = new List<MemoryView>();
            StringLitMemTreeL_ = new List<MemoryView>();
            WatchlistMemTreeL_ = new List<MemoryView>();
            CallStack_ = new List<CallstackInfo>();
            InitializeComponent();

            // This must run before MdiParent is set, because an MDI child cannot be a top-level
            // window.
            SetTopLevel(false);
            MdiParent = Parent_;
            ObjForm_SetStyle();
            ObjViewPopState_ = ObjectViewPopState.PUSHED;
            StackDir_ = (StackDir)get_stack_dir();
            // The stream backs the cursor, so it is kept in a field rather than disposed here.
            HmoveMemoryStream_ = new MemoryStream(TelnoNia.Properties.Resources.hmove);
            HmoveCursor_ = new Cursor(HmoveMemoryStream_);
            MouseMovement_ = new MouseMovement();
            ArrayForm_ = new ArrayForm(this);
            ArrayForm_.Visible = false;
            BackgroundBrush_ = new SolidBrush(Color.FromArgb(255, 130, 130, 130));
            // The mouse-over timer starts stopped and is only run on demand.
            TimerMouseOverArray_.Stop();
            DropButtonManager_.Parent_ = this;
            DropButtonManagerToolStrip_.Parent_ = this;

            this.MouseEnter += new EventHandler(this.ObjForm_MouseEnter);
            SizeChanged += new EventHandler(ObjForm_SizeChanged);
            // Drag and drop is enabled only for the watchlist view.
            if (ObjectViewType_ == ObjectViewType.WATCHLIST)
            {
                AllowDrop = true;
                AutoScroll = true;
                this.DragEnter += new DragEventHandler(ObjForm_DragEnter);
                this.DragDrop += new DragEventHandler(ObjForm_DragDrop);
            }

            if (ObjectViewType_ == ObjectViewType.OBJECTBROWSER)
                ObjectBrowserTreeView_ = new TreeView();

            // The CDECL view hides both scrollbars. All other views use AutoScroll.
            if (ObjectViewType_ == ObjectViewType.CDECL)
            {
                InitializeCDeclTab();
                Vsb_.Visible = false;
                Hsb_.Visible = false;                
            }
            else
            {
                AutoScroll = true;
            }

            // Add the message filter to the application.
            MFilter_ = new MessageFilter(this);
            // The filter is registered for the whole application, so it sees messages for every
            // window, not just this form.
            Application.AddMessageFilter(MFilter_);
        }


        //converted. nothing to do.
        public void frmObjectView_Load( Object sender, EventArgs e)
        {
        }

        private void ObjForm_DragEnter(object sender, DragEventArgs e)
        {
            // Only text drops are accepted, and they are copied rather than moved.
            if (e.Data.GetDataPresent(DataFormats.Text))
                e.Effect = DragDropEffects.Copy;
            else
                e.Effect = DragDropEffects.None;
        }

        //converted. This is just for the watchlist view currently
        private void ObjForm_DragDrop(object sender, DragEventArgs e)
        {
            string str = e.Data.GetData(DataFormats.Text).ToString();
        }
    }
}
