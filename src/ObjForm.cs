using System;
using System.Collections.Generic;
using System.Linq;
using System.Windows.Forms;
using System.Drawing;
using System.Diagnostics;
using QlmLicenseLib;

namespace TelnoNia
{
    public partial class ObjForm : Form
    {
        #region Methods
        // I focused only on preserving changes to existing memory, not on handling all severe user defined misalignments yet
        public unsafe void CastDynamicMemory(DynamicMemoryView dmv, int castValType, int castIndirLevel)
        {
            try
            {
                // no casting for string literals, the program will not know about their valtypes
                if (dmv.Dmi_.IsStringLiteral_)
                    return;

                // do not cast if nothing changed
                if (IsSameType(dmv, castValType) && IsSameIndirLevel(dmv, castIndirLevel))
                    return;

                // store the tree of the unmodified dynamic memory for later
                Tree srcRoot;
                // The source root is chosen before the trees are rebuilt, so the new value type is
                // written back onto the node the view was showing at entry.
                if (dmv.Slmi_ != null)
                    srcRoot = dmv.Slmi_.Head_;
                else
                    srcRoot = dmv.HasTitleBar_ ? dmv.UserTree_ : dmv.Tree_;

                // The cast level names the pointer, while the memory holds the pointee, so one
                // level is removed before decoding, the same way CreateDynamicMemory does with
                // ptrLevel-1.
                int castPtrLevel = castIndirLevel - 1;

                unsafe
                {
                    // store the previous tree
                    byte[] ms = dmv.PrevMemoryCopy_;
                    // The previous snapshot is decoded with the new type first so that its
                    // flattened tree can be compared against the live memory decoded the same way;
                    // both sides of the diff then share one layout.
                    fixed (byte* msPtr = ms)
                    {
                        // Find the modified tree in memory
                        List<SymbolData> sdsNew = GenerateDynamicSymbolData(msPtr, dmv, castValType, castPtrLevel, false);
                        PopulateDynamicTree(dmv, sdsNew, castValType, castPtrLevel);
                    }
                }

                // Only one archived row list is built on each side, so the nested loops below run
                // DiffTrees exactly once.
                List<List<ObjectRow>> l = new List<List<ObjectRow>>();

                // copy the unmodified tree to an archive
                {
                    List<ObjectRow> row = new List<ObjectRow>();
                    // This walk runs after the tree was rebuilt from the previous snapshot, so it
                    // captures the old values under the new type.
                    PreOrderTree(dmv.Tree_, ref row, true);
                    l.Add(row);
                }

                {
                    // Live memory is read fresh here rather than taken from CurrentMemoryCopy_, so
                    // the diff compares the previous snapshot against the process as it is now.
                    byte[] ms = new byte[dmv.Dmi_.Size_];
                    fixed (byte* msPtr = ms)
                    {
                        // find the current tree in memory
                        read_memory(dmv.Dmi_.Ptr_, msPtr, dmv.Dmi_.Size_);
                        List<SymbolData> sds = GenerateDynamicSymbolData(msPtr, dmv, castValType, castPtrLevel, false);
                        PopulateDynamicTree(dmv, sds, castValType, castPtrLevel);
                    }
                }

                // archive the modified tree
                {
                    List<List<ObjectRow>> lcmp = new List<List<ObjectRow>>();
                    List<ObjectRow> rcmp = new List<ObjectRow>();
                    // Differences between old and current values land in ChangeSet_, which lets a
                    // cast block still highlight what changed since the last update.
                    PreOrderTree(dmv.Tree_, ref rcmp, false);
                    lcmp.Add(rcmp);

                    foreach (List<ObjectRow> rl in lcmp)
                        foreach (List<ObjectRow> r in l)
                            DiffTrees(rl, r, ref ChangeSet_);
                }

                // importantly, store this valtype in the actual tree for later
                srcRoot.Data_.Sd_.ValType_ = castValType;
            }

            catch (Exception ex)
            {
                LogComponent.logCritical(ex, System.Reflection.MethodBase.GetCurrentMethod().ToString());
                LogComponent.logStack(ex, "");
            }
        }

        // Find the parent who points to the struct
        // Linked lists will have to repatch and recheck again after such fixes
        public PointerSourceInfo FindPointerSource(List<MemoryView> memTreeL, uint address)
        {
            try
            {
                foreach (MemoryView mv in memTreeL)
                {
                    Tree t = TreeFxn_.FindTreeNodeByAddress(address, mv.Tree_);

                    if (t != null)
                    {
                        // the best answer is a stack or global source. If not, searches dynamic
                        PointerSourceInfo psi = new PointerSourceInfo(mv, t);
                        return psi;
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

        // Find the parent who points to the struct
        // Linked lists will have to repatch and recheck again after such fixes
        public DynamicMemoryView FindLinkedListNodeTarget(DynamicMemoryView dmvSrc, List<MemoryView> potentialTargetsL)
        {
            try
            {
                foreach (DynamicMemoryView dmv in potentialTargetsL)
                {
                    UInt32 address = dmv.Dmi_.Ptr_;
                    Tree t = TreeFxn_.FindTreeNodeByAddress(address, dmvSrc.Tree_);

                    if (t != null)
                    {
                        return dmv;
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

        // parse byte-by-byte
        public unsafe DynamicMemoryView CreateDynamicMemory(DynamicMemoryInfo dmi, StringLiteralMemoryInfo slmi, bool isChanging, int index, int oldOrder)
        {
            int source = -1;

            // there is no way to know the pointer level on creation based off the memory blob
            byte ptrLevel = 0;

            bool isLeak = false;

            // search in two ways for the pointer of dmi.
            // the best case is one of the static sections. If not, search in dynamic memory
            PointerSourceInfo src = FindPointerSource(StackMemTreeL_, dmi.Ptr_);
            if (src == null)
                src = FindPointerSource(GlobalsMemTreeL_, dmi.Ptr_);
            if (src == null)
                src = FindPointerSource(DynMemTreeL_, dmi.Ptr_);

            // Hail mary to try to find a pointer. voidstar a safe bet. There is no guarantee here
            if (src == null)
            {
                // With no pointer found anywhere, the block is shown as type 258 at indirection
                // level 1 and flagged as a leak; PatchLinkedLists later recasts it once some
                // stack, global or heap node is found holding its address.
                source = 258;
                ptrLevel = 1; // it is likely a voidptr, any methods can cast this later
                isLeak = true;
            }
            else
            {
                source = src.Src_.Data_.Sd_.ValType_;
                ptrLevel = src.Src_.Data_.Sd_.IndirLevel_;
            }

            DynamicMemoryView dmv = new DynamicMemoryView(DefaultDynamicHOff_, DefaultDynamicVOff_, PredrawDynamic, Point2ScrollNorm, this);
            // copied in this style because of string handling of deallocation
            dmv.Dmi_ = (dmi == null ? null : new DynamicMemoryInfo(dmi.Ptr_, dmi.Size_, dmi.IsStringLiteral_));

            try
            {
                dmv.Slmi_ = slmi;
                dmv.Tree_ = new Tree();

                // needs to be declared as the mem leak to support casting
                dmv.IsMemoryLeak_ = isLeak;

                dmv.PrevMemoryCopy_ = new byte[dmv.Dmi_.Size_];
                dmv.CurrentMemoryCopy_ = new byte[dmv.Dmi_.Size_];

                fixed (byte* ptr = dmv.CurrentMemoryCopy_)
                {
                    read_memory(dmv.Dmi_.Ptr_, ptr, dmv.Dmi_.Size_);
                }
                
                {
                    byte[] ms = new byte[dmv.Dmi_.Size_];
                    fixed (byte* msPtr = ms)
                    {
                        read_memory(dmv.Dmi_.Ptr_, msPtr, dmv.Dmi_.Size_);

                        // Symbols are generated one indirection level below the source pointer,
                        // because the block holds what the pointer points at; the tree itself is
                        // populated with that same level.
                        List<SymbolData> sds = GenerateDynamicSymbolData(msPtr, dmv, source, ptrLevel-1, false);
                        PopulateDynamicTree(dmv, sds, source, ptrLevel-1);
                    }

                    // this should only be the case when it is being rewritten during mem updates
                    if (isChanging)
                    {
                        // changes what the display list contains, but do not delete the original order element: this is required on reconstruction
                        dmv.Order_ = oldOrder;
                        // The old order slot is removed, and the view is added at the end of the
                        // display list while keeping its old order value, which reconstruction
                        // needs.
                        MemRemoveAt(dmv.Order_);
                        // The replacement takes the same index in DynMemTreeL_, so callers holding
                        // that index still reach this block.
                        DynMemTreeL_.RemoveAt(index);
                        DynMemTreeL_.Insert(index, dmv);
                        MemInsertAtEnd(dmv);
                        // same rules always apply about the vertical string

                        // sets new title information
                        dmv.Slmi_.IsVerticalString_ = dmv.Tree_.Data_.ObjRowIs_.IsVerticalString_;
                    }
                    else
                    {
                        DynMemTreeL_.Add(dmv);
                        // this buffers the highest-end renderers that are not autonomously orderable
                        if (ObjectViewType_ == ObjectViewType.DYNAMIC || ObjectViewType_ == ObjectViewType.EVERYTHING)
                            MemInsertAtEnd(dmv);
                    }
                }
            }
            catch (Exception ex)
            {
                LogComponent.logCritical(ex, System.Reflection.MethodBase.GetCurrentMethod().ToString());
                LogComponent.logStack(ex, "");
            }

            return dmv;
        }


        private SymbolData ConstructStringLitSymbolData(DynamicMemoryView dmv, int valtype, int indirLevel, List<UInt32> numElems)
        {
            SymbolData sd = new SymbolData();
            try
            {
                sd.Symbol_ = dmv.Slmi_.IsVerticalString_ ? "string literal" : "";
                sd.ValType_ = valtype;
                sd.Value_ = "0";
                sd.IndirLevel_ = Convert.ToByte(indirLevel);
                sd.Address_ = dmv.Dmi_.Ptr_;
                // The index -3 marks this symbol as the head of a horizontal string literal rather
                // than an element of an array.
                sd.Idx_ = -3;
                sd.NumDims_ = (byte)numElems.Count;
                sd.NumElems_ = numElems;
            }

            catch (Exception ex)
            {
                LogComponent.logCritical(ex, System.Reflection.MethodBase.GetCurrentMethod().ToString());
                LogComponent.logStack(ex, "");
            }


            return sd;
        }

        // populate the tree with the memory stream decoded as a struct
        public unsafe List<SymbolData> GenerateDynamicStructData(byte* ptr, DynamicMemoryView dmv, int valtype, int indirLevel, bool createArrayHead)
        {
            List<SymbolData> dynSdLine = new List<SymbolData>();

            try
            {
                // get the element storage-- it will not be ambiguous
                // probably could restructure this better so it is not later used as a checking link in /UpdateDynamicMemory()
                uint storageSize = Parent_.GetElementStorage(valtype, indirLevel);

                // empirically, the length of an unordered stream of structs can be approximated using ceil( N(0) / N(elemsize) + 1)
                uint numElemsAsDim = 0;

                // A size that divides evenly gives an exact count; otherwise the count is rounded
                // up so the trailing partial struct is still shown. For a 20-byte block of 8-byte
                // structs, 20/8 + 0.5 = 3.0, so 3 elements.
                if (dmv.Dmi_.Size_ % storageSize == 0)
                    numElemsAsDim = dmv.Dmi_.Size_ / storageSize;
                else
                    numElemsAsDim = (uint)(Math.Round(((float)dmv.Dmi_.Size_ / (float)storageSize + 0.5f)));

                // Keeps at least one element when the block is smaller than one struct, so the
                // dummy array is never empty.
                if (numElemsAsDim == 0) numElemsAsDim = 1;

                List<uint> numElems = new List<uint>();
                numElems.Add(numElemsAsDim);

                // Add array to maintain consistency
                SymbolData parentsd = Parent_.CreateDummyArraySymbolData("dynamic", valtype, (byte)indirLevel, dmv.Dmi_.Ptr_, numElems);

                BitReader br = new BitReader();
                br.LoadStream(ptr, (int)dmv.Dmi_.Size_);
                Parent_.GenerateArrayData(this, parentsd, 0, createArrayHead, false, br, dynSdLine);
                dmv.Dmi_.ItemStorage_ = ((int)storageSize);
            }
            catch (Exception ex)
            {
                LogComponent.logCritical(ex, System.Reflection.MethodBase.GetCurrentMethod().ToString());
                LogComponent.logStack(ex, "");
            }

            return dynSdLine;
        }

        public unsafe List<SymbolData> GenerateDynamicScalarData(byte* ptr, DynamicMemoryView dmv, int valtype, int indirLevel, bool createArrayHead)
        {
            List<SymbolData> dynSdLine = new List<SymbolData>();

            try
            {
                // Tailor this to scalars
                uint storageSize = Parent_.GetElementStorage(valtype, indirLevel);
                // Integer division drops a trailing partial element; a 10-byte block of 4-byte
                // elements shows 2 elements.
                uint numElemsAsDim = (uint)(dmv.Dmi_.Size_ / storageSize);

                List<uint> numElems = new List<uint>();
                numElems.Add(numElemsAsDim);

                if (dmv.Dmi_.IsStringLiteral_)
                {
                    SymbolData parentsd = new SymbolData();

                    // Vertical string literals get a titled dummy array like other heap blocks,
                    // while horizontal ones get a single concrete head symbol followed by a
                    // string-literal dummy array.
                    if (dmv.Slmi_.IsVerticalString_)
                    {
                        // Add array to maintain consistency
                        parentsd = Parent_.CreateDummyArraySymbolData("string literal", valtype, (byte)indirLevel, dmv.Dmi_.Ptr_, numElems);
                    }

                    else
                    {
                        // Mantain one concrete string literal symboldata that well corresponds to the head
                        SymbolData concreteSD = ConstructStringLitSymbolData(dmv, valtype, indirLevel, numElems);
                        dynSdLine.Add(concreteSD);

                        // constructed, imaginary array for consistency
                        parentsd = Parent_.CreateDummyArrayStringLitData("string literal", valtype, (byte)indirLevel, dmv.Dmi_.Ptr_, numElems);
                    }

                    BitReader br = new BitReader();
                    br.LoadStream(ptr, (int)dmv.Dmi_.Size_);
                    Parent_.GenerateArrayData(this, parentsd, 0, createArrayHead, true, br, dynSdLine);
                }

                else
                {
                    // Add array to maintain consistency
                    SymbolData parentsd = Parent_.CreateDummyArraySymbolData("dynamic", valtype, (byte)indirLevel, dmv.Dmi_.Ptr_, numElems);

                    BitReader br = new BitReader();
                    br.LoadStream(ptr, (int)dmv.Dmi_.Size_);
                    Parent_.GenerateArrayData(this, parentsd, 0, createArrayHead, false, br, dynSdLine);
                }

                dmv.Dmi_.ItemStorage_ = ((int)storageSize);
            }
            catch (Exception ex)
            {
                LogComponent.logCritical(ex, System.Reflection.MethodBase.GetCurrentMethod().ToString());
                LogComponent.logStack(ex, "");
            }

            return dynSdLine;
        }

        public unsafe List<SymbolData> GenerateDynamicSymbolData(byte* ptr, DynamicMemoryView dmv, int valtype, int indirLevel, bool createArrayHead)
        {
            // Value types up to 4096 are decoded as scalars and anything above as structs, so the
            // type number alone picks the path.
            if (valtype <= 4096)
                return (GenerateDynamicScalarData(ptr, dmv, valtype, indirLevel, createArrayHead));
            else
                return (GenerateDynamicStructData(ptr, dmv, valtype, indirLevel, createArrayHead));
        }

        // only called in a UDM(), increments the internal size and title in dmv
        public void ResizeIfNecessary(DynamicMemoryView dmv, DynamicMemoryInfo dmi)
        {
            try
            {
                if (dmv.Dmi_.Size_ != dmi.Size_)
                {
                    dmv.Dmi_.Size_ = dmi.Size_;
                    // Both snapshot buffers are resized together so the Array.Copy of current into
                    // previous in DynamicMemory always copies matching lengths.
                    Array.Resize(ref dmv.CurrentMemoryCopy_, (int)dmv.Dmi_.Size_);
                    Array.Resize(ref dmv.PrevMemoryCopy_, (int)dmv.Dmi_.Size_);

                    // because this was done in creation with an obsolete dmi, redo it
                    string title = GenerateDynamicTitle(dmv, dmv.GetValtype(), GetDynamicNumElems(dmv), dmv.GetIndirLevel());
                    dmv.ChangeTitleString(title);
                }
            }
            catch (Exception ex)
            {
                LogComponent.logCritical(ex, System.Reflection.MethodBase.GetCurrentMethod().ToString());
                LogComponent.logStack(ex, "");
            }
    }

    public unsafe void UpdateDynamicMemory(DynamicMemoryView dmv, DynamicMemoryInfo newDmi)
    {
        /* Get all of the info from memory */
        try
        {
                // if the size is different, it needs to be repopulated
                // this is safe because of the high level check in DynamicMemory()
                // this has no memory, so it should have already fixed itself
                ResizeIfNecessary(dmv, newDmi);

                /* get the tree according to its root struct */
                Tree chRoot = dmv.HasTitleBar_ ? dmv.UserTree_ : dmv.Tree_;

                // The buffer is sized after ResizeIfNecessary, so a block whose allocation grew or
                // shrank is read at its new size rather than the stale one.
                fixed (byte* bPtr = new byte[dmv.Dmi_.Size_])
                {
                    read_memory(dmv.Dmi_.Ptr_, bPtr, dmv.Dmi_.Size_);

                    // The type and indirection level come from the displayed root, so a cast
                    // applied earlier by CastDynamicMemory is kept on every update instead of
                    // reverting to the creation-time guess.
                    List<SymbolData> sds = GenerateDynamicSymbolData(bPtr, dmv, chRoot.Data_.Sd_.ValType_, chRoot.Data_.Sd_.IndirLevel_, true);

                    foreach (SymbolData sd in sds)
                        TreeFxn_.UpdateTreeNode(sd, dmv.MappedView_, ref ChangeSet_, ref ClickedAddressStack_);
                }
            }
            catch (Exception ex)
            {
                LogComponent.logCritical(ex, System.Reflection.MethodBase.GetCurrentMethod().ToString());
                LogComponent.logStack(ex, "");
            }
    }
        public void PatchLinkedLists()
        {
            try
            {
                foreach (DynamicMemoryView amIMissing in DynMemTreeL_)
                {

                    // The outer loop variable is not used inside, so the inner pass repeats once
                    // per heap view; each pass can resolve leaks whose pointer sits in a block
                    // recast by an earlier pass.
                    foreach (DynamicMemoryView dmv in DynMemTreeL_)
                    {
                        // only want to attempt this if there is a mem leak
                        if (dmv.Slmi_ != null)
                            continue;
                        if (!dmv.IsMemoryLeak_)
                            continue;

                        PointerSourceInfo src = FindPointerSource(StackMemTreeL_, dmv.Dmi_.Ptr_);
                        if (src == null)
                            src = FindPointerSource(GlobalsMemTreeL_, dmv.Dmi_.Ptr_);
                        if (src == null)
                            src = FindPointerSource(DynMemTreeL_, dmv.Dmi_.Ptr_);

                        if (src != null)
                        {
                            int source = src.Src_.Data_.Sd_.ValType_;
                            int ptrLevel = src.Src_.Data_.Sd_.IndirLevel_;

                            // trigger the cast and fix the node as no longer a memory leak
                            dmv.IsMemoryLeak_ = false;
                            CastDynamicMemory(dmv, source, ptrLevel);

                            // extraneous if the init is already open
                            if (dmv.IsLinkedListNode_)
                            {
                                TreeFxn_.OpenEveryNode(dmv.Tree_);
                                TreeFxn_.GenerateCurrentView(dmv);
                            }
                        }
                    }
                }
            }
            catch (Exception ex)
            {
                LogComponent.logCritical(ex, System.Reflection.MethodBase.GetCurrentMethod().ToString());
                LogComponent.logStack(ex, "");
            }
        }

        public void BuildLinkedListGraphs()
        {
            try
            {
                LinkedListGraph_.Clear();

                List<MemoryView> potentialLL = new List<MemoryView>();
                foreach (DynamicMemoryView g in DynMemTreeL_)
                {
                    if (g.IsLinkedListNode_)
                        potentialLL.Add(g);
                }
                foreach (DynamicMemoryView potentialHead in potentialLL)
                {
                    // determines whether or not this is a head node
                    PointerSourceInfo pSrc = FindPointerSource(DynMemTreeL_, potentialHead.Dmi_.Ptr_);
                    PointerSourceInfo sSrc = FindPointerSource(StackMemTreeL_, potentialHead.Dmi_.Ptr_);
                    if (sSrc == null)
                        sSrc = FindPointerSource(GlobalsMemTreeL_, potentialHead.Dmi_.Ptr_);

                    if (pSrc == null && sSrc != null)
                    {
                        potentialHead.IsLinkedListNode_ = true;
                        LinkedListGraph_.Add(potentialHead);
                        break;
                    }
                }

                // Start marching
                while (true)
                {
                    if (LinkedListGraph_.Count == 0)
                        break;

                    DynamicMemoryView currNode = (DynamicMemoryView)LinkedListGraph_[LinkedListGraph_.Count - 1];
                    // Each step follows the last node to a candidate whose address appears in that
                    // node's tree; the march stops when it reaches a node already in the graph.
                    DynamicMemoryView nextNode = FindLinkedListNodeTarget(currNode, potentialLL);

                    if (nextNode == null || LinkedListGraph_.Contains(nextNode))
                        break;

                    nextNode.IsLinkedListNode_ = true;
                    LinkedListGraph_.Add(nextNode);
                }
            }

            catch (Exception ex)
            {
                LogComponent.logCritical(ex, System.Reflection.MethodBase.GetCurrentMethod().ToString());
                LogComponent.logStack(ex, "");
            }
        }

        // places fresh dynamic memory views to the right of all globals and stack views

        public void PositionDynamicMemory()
        {
            try
            {
                int maxOff = DefaultDynamicHOff_;

                // get the max of all other structures for their normalized position
                foreach (GlobalsMemoryView g in GlobalsMemTreeL_)
                {
                    // Views are placed right of globals with a 10-pixel gap and of stack views
                    // with 50, plus 7 pixels per pointer to leave room for the arrows.
                    int offset = g.Position_.X + (int)g.Bounds_.Width + 10 + TotalPointers_ * 7;
                    if (offset > maxOff) maxOff = offset;
                }

                foreach (CallstackMemoryView s in StackMemTreeL_)
                {
                    int offset = s.Position_.X + (int)s.Bounds_.Width + 50 + TotalPointers_ * 7;
                    if (offset > maxOff) maxOff = offset;
                }

                // now apply the max to any fresh memory views
                foreach (DynamicMemoryView d in DynMemTreeL_)
                {
                    // Only views still at the default horizontal offset count as fresh, so views
                    // the user has dragged elsewhere keep their place.
                    if (d.Position_.X == DefaultDynamicHOff_)
                        d.SetPosition(new Point(maxOff, d.Position_.Y));
                }
            }
            catch (Exception ex)
            {
                LogComponent.logCritical(ex, System.Reflection.MethodBase.GetCurrentMethod().ToString());
                LogComponent.logStack(ex, "");
            }
        }

        // Iterates through all valid dynamic memory views, and for each one that is found again, updates it
        // creates a new memory view if it does not exist in the base DynMemTreeL_ memory template.
        // determined by using the pointer position as a unification heuristic
        public unsafe void DynamicMemory(List<DynamicMemoryInfo> dynL)
        {
            try
            {
                // first clean up any unused blocks
                CollectGarbage(dynL);

                // No longer fixed: string lits and dynamic memory do not have hashes
                // which minimizes the ability to rerender them intelligently
                // Remove all stringlit, then populate.
                CreateStringLiterals(GlobalsMemTreeL_, false);
                CreateStringLiterals(StackMemTreeL_, false);
                CreateStringLiterals(DynMemTreeL_, false);

                foreach (DynamicMemoryInfo dmi in dynL)
                {
                    // try to find the memory view that references this dynamic memory
                    DynamicMemoryView dmv = null;
                    foreach (DynamicMemoryView amv in DynMemTreeL_)
                    {
                        // Views are matched to blocks only by start address; a block freed and
                        // reallocated at the same address reuses the old view and its cast.
                        if (amv.Dmi_.Ptr_ == dmi.Ptr_)
                        {
                            dmv = amv;
                            break;
                        }
                    }

                    // update where there is (pointer) parity
                    if (dmv != null)
                    {
                        // The view is updated before the snapshots shift, so UpdateDynamicMemory
                        // still compares against the previous round's buffers.
                        UpdateDynamicMemory(dmv, dmi);
                        // after it has been updated, push current to prev
                        Array.Copy(dmv.CurrentMemoryCopy_, dmv.PrevMemoryCopy_, dmv.Dmi_.Size_);
                        // Search for delta in memory between existing and new memory in Change Updates()
                        fixed (byte* ptr = dmv.CurrentMemoryCopy_)
                        {
                            read_memory(dmv.Dmi_.Ptr_, ptr, dmv.Dmi_.Size_);
                        }
                        continue;
                    }

                    // there is no dynamic memory view here-- hang onto it for later
                    DynamicMemoryView dmvAppend = CreateDynamicMemory(dmi, null, false, 0, -1);

                    // look for casting, and if it is a linked list cast, open and populate it
                    if (dmvAppend.IsLinkedListNode_)
                    {
                        TreeFxn_.OpenEveryNode(dmvAppend.Tree_);
                        TreeFxn_.GenerateCurrentView(dmvAppend);
                    }
                }

                // no longer as singlecast
                // Address mem leaks that are actually within linked lists
                PatchLinkedLists();
                // Graphs are built after patching so that nodes recast into linked lists this
                // round are counted as linked-list nodes.
                BuildLinkedListGraphs();

                // Construct a graph of pointers
                ConstructPointerGraph();

                // Detect and handle memory leaks
                DetectMemoryLeaks();

                // if this will display locals only, then inject the dynlist into the display list
                // populate locals on the memory graph
                if (ObjectViewType_ == ObjectViewType.LOCALS)
                {
                    // In locals-only mode, heap views are added only when something points to
                    // them, and Contains stops a view from being inserted twice.
                    foreach (MemoryView mv in DynMemTreeL_)
                        if (IsMemoryViewPointedTo(mv) && !OrderedMemTreeL_.Contains(mv))
                            MemInsertAtEnd(mv);
                }

                MethodInvoker del = () =>
                {
                    PrepareDisplay();
                    DropButtonManager_.Initialize(OrderedMemTreeL_);
                };


                // Display work is marshalled to the form's thread with Invoke, because this method
                // may run off the UI thread and controls must only be touched from the thread that
                // created them.
                this.Invoke(del);
            }
            catch (Exception ex)
            {
                LogComponent.logCritical(ex, System.Reflection.MethodBase.GetCurrentMethod().ToString());
                LogComponent.logStack(ex, "");
            }
        }

        // This dragging class pivots between horizontal and vertical slider bars
        // handled by orientation context switches. This sets the state and drawing inheritance for bar views
        public void SetMousemovementTree(MouseMovement MM)
        {
            try
            {
                if (MM.Mv_ != null)
                {
                    Tree newRoot = MM.Mv_.Tree_;

                    // if the root has an index node itself, set it to be compatible with findclosesttn9()
                    if (newRoot.Data_.ObjRowIs_.IsFixed_ && newRoot.Left_ != null)
                        newRoot = newRoot.Left_;

                    MM.Slider_.Tree_ = newRoot;
                }
            }
            catch (Exception ex)
            {
                LogComponent.logCritical(ex, System.Reflection.MethodBase.GetCurrentMethod().ToString());
                LogComponent.logStack(ex, "");
            }
        }

        public void SetMousemovementDraw(MouseMovement MM)
        {
            Debug.Assert(MM.Mv_ != null);

            try
            {

                if (MM.Mv_.MemoryViewType_ == MemoryViewType.STACK)
                    MM.PredrawFxn_ = new MouseMovement.PredrawFxn(PredrawStack);

                else if (MM.Mv_.MemoryViewType_ == MemoryViewType.DYNAMIC)
                    MM.PredrawFxn_ = new MouseMovement.PredrawFxn(PredrawDynamic);

                else if (MM.Mv_.MemoryViewType_ == MemoryViewType.GLOBAL)
                    MM.PredrawFxn_ = new MouseMovement.PredrawFxn(PredrawGlobals);
            }
            catch (Exception ex)
            {
                LogComponent.logCritical(ex, System.Reflection.MethodBase.GetCurrentMethod().ToString());
                LogComponent.logStack(ex, "");
            }
        }

        private void SetMouseMovementMv(MouseMovement mm)
        {
            try
            {
                if (mm.Mv_ != null)
                {
                    SetMousemovementDraw(mm);
                    SetMousemovementTree(mm);
                }
            }
            catch (Exception ex)
            {
                LogComponent.logCritical(ex, System.Reflection.MethodBase.GetCurrentMethod().ToString());
                LogComponent.logStack(ex, "");
            }
        }

        public Rectangle GetSliderRefreshRect(MouseMovement mm)
        {
            // max values for scrollbars are determined by a normalization scheme which, while topologically sound, is semantically incoherent
            // However, it should always be a safe bet to assume that the scroll bar mins and offsets are good
            DetermineMaxVSB_N_HSB();
            DetermineVSBStep();

            // the usable bounds are relative to root unless modified
            RectangleF treeOffsetBounds = new RectangleF(12345, 12345, 0, 0);
            TreeFxn_.GetTreeBounds(mm.Slider_.Tree_, false, ref treeOffsetBounds, mm.Slider_.Tree_.IsHorizontal_);

            // normalize this value, and attach it to its corner with proper scaling
            PointF normMvPos = new PointF(treeOffsetBounds.X, treeOffsetBounds.Y);

            // conversion
            normMvPos = Point2ScrollNorm(normMvPos, 0, mm.Mv_.IsPinned_);
            treeOffsetBounds.X = normMvPos.X;
            treeOffsetBounds.Y = normMvPos.Y;

            // scale and normalize by the scrollbar base and steps
            treeOffsetBounds.X *= XScale_;
            treeOffsetBounds.Y *= YScale_;
            treeOffsetBounds.Width *= XScale_;
            treeOffsetBounds.Height *= YScale_;

            // that was shockingly easy-- now find the footprint of the tree and get its end point
            ObjectRow or = mm.Slider_.Tree_.Data_;

            // root object row's footprint (including meta data)
            PointF orBounds = or.Location_;

            // normalize this value
            orBounds = Point2ScrollNorm(orBounds, 0, mm.Mv_.IsPinned_);

            // this is for the x-dominant tree
            orBounds.X *= XScale_;
            orBounds.Y *= YScale_; // technically not needed

            // bounding region for the dragging region starts at the tn->object row corner
            Rectangle r = new Rectangle();

            r.Y = (int)(treeOffsetBounds.Y);
            r.Height = (int)treeOffsetBounds.Height;

            r.X = (int)orBounds.X + (int)(mm.Mv_.Columns_.ColumnInfo_[mm.Slider_.LastBar_].Offset_ * XScale_);

            float tNWidth;
            // The right edge of the dragged column is the offset two bars on; past the last column
            // the row's full width is used instead.
            if (mm.Slider_.LastBar_ + 2 >= mm.Mv_.Columns_.ColumnInfo_.Length)
                tNWidth = or.Size_.Width;
            else
                tNWidth = mm.Mv_.Columns_.ColumnInfo_[mm.Slider_.LastBar_ + 2].Offset_;

            // The width runs from the bar to that edge, less the row's pen line, all in scaled
            // units.
            r.Width = (int)orBounds.X + (int)(tNWidth * XScale_) - r.X - (int)(or.WidthPenLine_ * XScale_);

            Debug.Assert(r.X != 0);

            return r;
        }
        // place in the handler for mousedown-mouseup-up
        private bool ProcessSliderBars(MouseMovement mm, Point pos, int LBTN)
        {
            try
            {
                // do not process if there is nothing to process
                if (mm.Mv_ == null)
                    return false;

                // else check to look if the mouse has moved into the territory without RBTN/LBTN pressed
                // may not be awkward
                if (mm.CheckState(MouseState.LEFT_BUTTON_DOWN) && (!mm.CheckState(MouseState.OVER_SLIDER_BAR)))
                {
                    int col = FindSliderBarPosition(mm, pos);

                    CursorSelect(col);

                    // if we are pressing down while moving in the right location, then set slide state
                    if (col > -1 && mm.CheckState(MouseState.LEFT_BUTTON_DOWN))
                    {
                        mm.AddState(MouseState.OVER_SLIDER_BAR);
                        mm.Slider_.LastBar_ = col;
                        // Entering a slider bar only records which bar it is; resizing starts with
                        // the next move while the button stays down.
                        return false;
                    }

                    else
                    {
                        mm.RemoveState(MouseState.OVER_SLIDER_BAR);
                        return false;
                    }
                }

                else if (mm.CheckState(MouseState.LEFT_BUTTON_DOWN) && mm.CheckState(MouseState.OVER_SLIDER_BAR))
                // else this is a direct pass-through from trackbarhit->LMB->slider state->found track bar
                {
                    CursorSelect(1);
                    mm.AddState(MouseState.SLIDING);

                    float[] ors = new float[2];
                    ors = GetNewORWidths(mm, pos);

                    // this sets the mm's table of truth
                    ResizeColumns(mm, ors);

                    // refreshes the bar from the top down minus tHeight (because of rounding on the FillRectangle) to the bottom
                    Rectangle refreshRect = GetSliderRefreshRect(mm);
                    this.Invalidate(refreshRect);
                    return true;
                }

                mm.RemoveState(MouseState.OVER_SLIDER_BAR);
                mm.RemoveState(MouseState.BREACHED_LEFT);
                mm.RemoveState(MouseState.BREACHED_RIGHT);

                int col2 = FindSliderBarPosition(mm, pos);
                CursorSelect(col2);
            }

            catch (Exception ex)
            {
                LogComponent.logCritical(ex, System.Reflection.MethodBase.GetCurrentMethod().ToString());
                LogComponent.logStack(ex, "");
            }
            return false;
        }

        private void CursorSelect(int cursorCase)
        {
            try
            {
                switch (cursorCase)
                {
                    case -1:
                        this.Cursor = System.Windows.Forms.Cursors.Arrow;
                        break;
                    case 0:
                    case 1:
                    case 2:
                    case 3:
                    case 4:
                        // Slider columns 0 to 4 show the split cursor; -1 and anything else show
                        // the arrow.
                        this.Cursor = System.Windows.Forms.Cursors.VSplit;
                        break;
                    default:
                        this.Cursor = System.Windows.Forms.Cursors.Arrow;
                        break;
                }
            }

            catch (Exception ex)
            {
                LogComponent.logCritical(ex, System.Reflection.MethodBase.GetCurrentMethod().ToString());
                LogComponent.logStack(ex, "");
            }
        }

        public PointF SetDeltaPoint(Point p, MouseMovement mm)
        {
            // The delta is the previous point minus the current one in unscaled units, so moving
            // right or down gives negative values.
            return new PointF((mm.PrevPoint_.X - (float)p.X) / XScale_, (mm.PrevPoint_.Y - (float)p.Y) / YScale_);
        }

        public bool DoStartPan(Point p, MouseMovement mm)
        {
            // Panning starts only once the mouse has left a 4-pixel box around the left-button
            // point and no slider, border or title drag is in progress.
            return !IsInPanRange(p, 4, mm) &&
                (mm.PrevPoint_ != p) &&
                (mm.CheckState(MouseState.LEFT_BUTTON_DOWN)) &&
                (!mm.CheckState(MouseState.PANNING)) &&
                (!mm.CheckState(MouseState.OVER_SLIDER_BAR)) &&
                (!mm.CheckState(MouseState.OVER_RIGHT_BORDER)) &&
                (!mm.CheckState(MouseState.OVER_TITLE_BAR));
        }
        // this uses the suboptimal coordinate system, as it is in the range of Scr2WindowPos
        public bool IsInPanRange(Point p, int buffer, MouseMovement mm)
        {
            // The box spans buffer pixels each way, 8×8 for a buffer of 4.
            RectangleF rF = new RectangleF(new Point(p.X - buffer, p.Y - buffer), new Size(buffer * 2, buffer * 2));
            // contains is exclusive
            if (rF.Contains(mm.GetLButtonPoint()))
                return true;
            else
                return false;
        }

        public void StartPan(Point p, MouseMovement mm)
        {
            try
            {
                // on first (down) click, set parameters for panning
                this.Cursor = HmoveCursor_; // indicate panning
                mm.Reset();
                mm.AddState(MouseState.PANNING);

                // set drag start position for upcoming panning
                mm.Panning_.StartMousePosition_ = p;

                // inside this client zone, scaled by current offsets
                PointF mouseProportion = new PointF((float)p.X / (float)this.ClientSize.Width, (float)p.Y / (float)this.ClientSize.Height);
                mm.Panning_.StartMouseProportion_ = mouseProportion;

                mm.Panning_.StartScrollPosition_.X = Hsb_.Value;
                mm.Panning_.StartScrollPosition_.Y = Vsb_.Value;
            }
            catch (Exception ex)
            {
                LogComponent.logCritical(ex, System.Reflection.MethodBase.GetCurrentMethod().ToString());
                LogComponent.logStack(ex, "");
            }
        }

        private void ProcessSlideState(Point p, MouseMovement mm, int leftButton)
        {
            // invalidate if and only if the mouse has moved that has advanced (somehow)
            // This should not be correct yet because the slider can now be bounded by its width owners
            bool redraw = !ProcessSliderBars(mm, p, leftButton);
            if (redraw)
                this.Invalidate();
        }

        private void ProcessPanningState(Point p, MouseMovement mm, int leftButton)
        {
            // pan deltas are defined: The distance your mouse moves relative to where it started is the distance to move
            int deltax = mm.Panning_.StartMousePosition_.X - p.X;
            int deltay = mm.Panning_.StartMousePosition_.Y - p.Y;

            // these will finally determine the new valueagy
            int newValueX = mm.Panning_.StartScrollPosition_.X + deltax;
            // Pan moves the scroll value by the mouse distance from the start, so dragging right
            // scrolls left.
            int newValueY = mm.Panning_.StartScrollPosition_.Y + deltay;

            // truncate these to the minimum and maximum allowed points for the scrollbar
            if (newValueX < 0) newValueX = 0;
            if (newValueY < 0) newValueY = 0;
            // Values are clamped to the scrollbar range, since assigning a ScrollBar value outside
            // its range throws.
            if (newValueX > Hsb_.Maximum) newValueX = Hsb_.Maximum;
            if (newValueY > Vsb_.Maximum) newValueY = Vsb_.Maximum;

            Hsb_.Value = newValueX;
            Vsb_.Value = newValueY;

            this.Invalidate();
        }

        private void ProcessRightBorderState(Point p, MouseMovement mm, int leftButton)
        {
            try
            {
                // this cannot resize strings not stored vertically
                if (mm.Mv_.MemoryViewType_ == MemoryViewType.DYNAMIC)
                {
                    DynamicMemoryView dmv = (DynamicMemoryView)mm.Mv_;

                    // Horizontal string literals have no column layout to resize, so border drags
                    // on them are ignored.
                    if (dmv.Slmi_ != null && !dmv.Slmi_.IsVerticalString_)
                        return;
                }

                RectangleF mvBounds = mm.Mv_.GetNormalizedBounds(Point2ScrollNorm, XScale_, YScale_);

                // a temporary offset from this memory view to the endpoint
                int newWidth = (int)(p.X / XScale_) - (int)(mvBounds.Left / XScale_);
                // Views cannot be narrowed below 350 unscaled pixels.
                newWidth = (newWidth < 350 ? 350 : newWidth);
                this.ResizeMemoryView(mm, newWidth);
                this.Invalidate();
            }
            catch (Exception ex)
            {
                LogComponent.logCritical(ex, System.Reflection.MethodBase.GetCurrentMethod().ToString());
                LogComponent.logStack(ex, "");
            }
        }

        // return true if a mouseup is required.
        private bool ProcessTitleBarState(Point p, MouseMovement mm, int leftButton)
        {
            bool retVal = true;
            try
            {
                // The first call only arms the move and returns true, so a mouse-up is processed;
                // later calls perform the move.
                if (mm.IsMove_ == true)
                    retVal = MoveMemoryView(mm);

                // this means that the left button breached the text zone, so the click is to reset the
                // drag handling-- it needs to indicate to process MBUTTONUP
                else
                    mm.IsMove_ = true;

                // this is a mess because of conditional rendering
                MemViewInvalidate_ = mm.Mv_;
                this.Invalidate();
            }
            catch (Exception ex)
            {
                LogComponent.logCritical(ex, System.Reflection.MethodBase.GetCurrentMethod().ToString());
                LogComponent.logStack(ex, "");
            }
            return retVal;
        }

        #endregion
    }
}
