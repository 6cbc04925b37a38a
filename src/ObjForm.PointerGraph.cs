/*
 * Builds and maintains a graph of pointers between the rows of the form's memory views, and
 * handles clicks on pointer rows. ConstructPointerGraph clears the old marks, then
 * BuildAdjacencyList pairs each pointer row with the row at the address it holds (via Map and
 * Reduce). BuildPointerPairsList then wraps each pair with its type, changed and clicked flags,
 * and UpdateLinkedLists spreads highlight colors along linked-list views. Clicking goes through
 * ClickPointerGraph, which classifies a click as add, subtract or reorder against
 * ClickedAddressStack_, a per-target-address stack of clicking sources. ClickIt, Unclick and
 * ToTheTop then adjust that stack, the per-address color maps and the flags, and may recast
 * dynamic memory and rebuild the whole graph.
 */
#region Using_Directives

using System;
using System.Collections.Generic;
using System.Collections;
using System.Diagnostics; // Trace, EventLog
using System.Drawing;
using System.IO; // Path
using System.Reflection;
using System.Reflection.Emit;
using System.Resources; // ResourceManager
using System.Text; // StringBuilder
using System.Threading; // Thread
using System.Windows.Forms;
using System.Xml; // XmlDocument

using QlmLicenseLib; // QlmLicense
using System.Linq;

#endregion

namespace TelnoNia
{
    public partial class ObjForm : System.Windows.Forms.Form
    {
        #region Pointer_Graph_Variables

        /// <summary>
        /// Returns pp with the CHANGED flag added when the source row appears in ChangeSet_,
        /// marking both rows changed as well. Otherwise, or if an exception is logged, pp comes
        /// back with its flags as they were.
        /// </summary>
        public PointerPair UpdateChanged(ObjectRow source, ObjectRow target, PointerPair pp)
        {
            try
            {
                // Pointers into string-literal dynamic memory are never flagged as changed, so pp
                // is returned untouched.
                if (target.ParentMemoryView_.MemoryViewType_ == MemoryViewType.DYNAMIC && 
                    ((DynamicMemoryView)target.ParentMemoryView_).Dmi_.IsStringLiteral_)
                    return pp;

                // Matches on the symbol, address and index values rather than on reference, so a
                // ChangeSet_ row counts even when it is a different object from source.
                ObjectRow obj = ChangeSet_.Find(
                delegate (ObjectRow cs)
                {
                    return (cs.Sd_.Symbol_ == source.Sd_.Symbol_
                        && cs.Sd_.Address_ == source.Sd_.Address_
                        && cs.Sd_.Idx_ == source.Sd_.Idx_);
                });


                // Find returns null when no entry matches, which leaves every flag unchanged.
                if (obj != null)
                {
                    target.ObjRowIs_.IsChanged_ = true;
                    source.ObjRowIs_.IsChanged_ = true;
                    pp.Type_ |= PointerPairType.CHANGED;
                }
            }
            catch (Exception e)
            {
                LogComponent.logCritical(e, MethodInfo.GetCurrentMethod().ToString());
                LogComponent.logStack(e, "");
            }
            return pp;
        }
        /// <summary>
        /// Re-applies a click that survived a rebuild: if source is in ClickSet_, the target
        /// inherits the source's color, both rows get their click and highlight marks, and pp gains
        /// CLICKED.
        /// </summary>
        public PointerPair UpdateClicked(ObjectRow source, ObjectRow target, PointerPair pp)
        {
            try
            {
                bool foundClicked = false;
                // Compared with == against every entry, with no early exit, so a source listed
                // twice is handled the same as one listed once.
                foreach (ObjectRow odd in ClickSet_)
                    if (odd == source)
                        foundClicked = true;
                if (foundClicked)
                {
                    // For a linked-list node, the color goes on the whole view and turns on its
                    // border, which UpdateLinkedLists later spreads to the following nodes.
                    if (source.ParentMemoryView_.IsLinkedListNode_)
                    {
                        source.ParentMemoryView_.LinkedListColorIndex_ = source.SelectedColorIndex_;
                        source.ParentMemoryView_.HighlightBorder_ = true;
                    }

                    // The target row and its view both take the source's color, so the pointer and
                    // the node it reaches are drawn alike.
                    if (target.ParentMemoryView_.IsLinkedListNode_)
                    {
                        target.SelectedColorIndex_ = source.SelectedColorIndex_;
                        target.ParentMemoryView_.LinkedListColorIndex_ = source.SelectedColorIndex_;
                        target.ParentMemoryView_.HighlightBorder_ = true;
                    }
                    source.SetClick(true);
                    target.ObjRowIs_.IsHighlighted_ = true;
                    target.ObjRowIs_.IsActiveTarget_ = true;
                    pp.Type_ |= PointerPairType.CLICKED;
                }
            }
            catch (Exception e)
            {
                LogComponent.logCritical(e, MethodInfo.GetCurrentMethod().ToString());
                LogComponent.logStack(e, "");
            }
            return pp;
        }

        /// <summary>
        /// Finds the first view in LinkedListGraph_ with a highlighted border and carries its color
        /// to that view and every later one. It also marks as CLICKED each pointer pair whose
        /// target sits at a node's head address and whose source view is highlighted. Example: with
        /// four nodes where only index 1 is highlighted in color 3, nodes 1 to 3 get color 3 and
        /// node 0 is left alone.
        /// </summary>
        void UpdateLinkedLists()
        {
            try
            {
                int clickedListIndex = -1;
                int clrIdx = 0;

                // Only the first highlighted node is used; any later highlighted node takes that
                // first node's color.
                for (int listIdx = 0; listIdx < LinkedListGraph_.Count; listIdx++)
                {
                    if (LinkedListGraph_[listIdx].HighlightBorder_)
                    {
                        clrIdx = LinkedListGraph_[listIdx].LinkedListColorIndex_;
                        clickedListIndex = listIdx;

                        break;
                    }
                }

                // With no highlighted node, nothing changes.
                if (clickedListIndex != -1)
                {
                    // Borders are turned on in list order, so a node highlighted here makes
                    // pointers whose sources lie in it qualify when the later nodes are checked.
                    for (int listIdx = clickedListIndex; listIdx < LinkedListGraph_.Count; listIdx++)
                    {
                        LinkedListGraph_[listIdx].LinkedListColorIndex_ = clrIdx;
                        LinkedListGraph_[listIdx].HighlightBorder_ = true;

                        foreach (var item in AdjacencyList_)
                        {
                            ObjectRow source = item.Key;
                            ObjectRow target = item.Value;

                            // Every entry of LinkedListGraph_ is treated as a DynamicMemoryView;
                            // Dmi_.Ptr_ is the node's start address.
                            DynamicMemoryView dmv = (DynamicMemoryView)LinkedListGraph_[listIdx];

                            // A pair qualifies only when it points at the node's head address and
                            // its source view already has a highlighted border.
                            if (target.Sd_.Address_ == dmv.Dmi_.Ptr_ && source.ParentMemoryView_.HighlightBorder_)
                            {
                                foreach (PointerPair pp in PointerPairsList_)
                                {
                                    if (pp.Source_ == source && pp.Target_ == target)
                                        pp.Type_ |= PointerPairType.CLICKED;
                                }
                                target.SelectedColorIndex_ = dmv.LinkedListColorIndex_;
                                source.SelectedColorIndex_ = dmv.LinkedListColorIndex_;
                            }
                        }
                    }

                }
            }
            catch (Exception e)
            {
                LogComponent.logCritical(e, MethodInfo.GetCurrentMethod().ToString());
                LogComponent.logStack(e, "");
            }
        }

        /// <summary>
        /// Matches every pointer row of the source views against the rows of the target views by
        /// address, producing source-to-target pairs plus the pointer rows that found nothing.
        /// Collapsed source views and ghosted target views are skipped. Within one target view, the
        /// first row in PreOrderTree order whose Address_ equals the pointer value wins.
        /// </summary>
        public MapOut Map(List<MemoryView> sourceList, List<MemoryView> targetList)
        {
            MapOut mapOut = new MapOut();
            List<ObjectRow> Otree = new List<ObjectRow>();
            List<ObjectRow> Otree2 = new List<ObjectRow>();

            try
            {
                foreach (var mv1 in sourceList)
                {
                    // Otree is reused across source views and is cleared first because
                    // PreOrderTree only appends.
                    if (!mv1.IsCollapsed_)
                    {
                        Otree.Clear();
                        PreOrderTree(mv1.Tree_, ref Otree, false);

                        foreach (var mv2 in targetList)
                        {
                            // Otree2 is rebuilt for every source view in turn, since it is cleared
                            // and filled here.
                            if (!mv2.IsGhosted_)
                            {
                                Otree2.Clear();
                                PreOrderTree(mv2.Tree_, ref Otree2, false);

                                foreach (var o1 in Otree)
                                {
                                    // Only pointer rows count, meaning an indirection level of at
                                    // least 1, not a function, and an Idx_ other than -2.
                                    if (o1.Sd_.IndirLevel_ >= 1 && o1.Sd_.Idx_ != -2 && !o1.Sd_.IsFunction_)
                                    {
                                        // The pointer value is the first four bytes of the raw
                                        // data, read in the machine's byte order, so pointers are
                                        // handled as 32-bit addresses.
                                        uint address1 = BitConverter.ToUInt32(o1.Sd_.RawData_, 0);

                                        bool found = false;

                                        foreach (var o2 in Otree2)
                                        {
                                            // Rows with an Idx_ of -3 can never be targets, nor
                                            // can title and header bars, which hold no memory.
                                            if (o2.Sd_.Idx_ != -3 && !o2.ObjRowIs_.IsTitleBar_ && !o2.ObjRowIs_.IsHeaderBar_)
                                            {
                                                // Example: a row whose raw bytes give 0x1000 pairs
                                                // with the first eligible target row whose Address_
                                                // is 0x1000; the inner loop then stops.
                                                if (address1 == o2.Sd_.Address_)
                                                {
                                                    found = true;
                                                    mapOut.Map_.Add(o1, o2);
                                                    break;
                                                }
                                            }
                                        }
                                        // A miss is recorded for this one target view, so one
                                        // pointer can be listed dead several times; Reduce drops
                                        // those that matched in another view.
                                        if(!found)
                                        {
                                            mapOut.DeadPtrList_.Add(o1);
                                        }
                                    }
                                }
                            }
                        }
                    }
                }
            }
            catch (Exception e)
            {
                LogComponent.logCritical(e, MethodInfo.GetCurrentMethod().ToString());
                LogComponent.logStack(e, "");
            }

            return mapOut;
        }

        /// <summary>
        /// Merges the per-view-pair results into one map and one dead list. Within the map, a later
        /// MapOut's entry for the same source row replaces an earlier one.
        /// </summary>
        public MapOut Reduce(List<MapOut> map)
        {
            MapOut mapOut = new MapOut();

            try
            {
                foreach (MapOut m in map)
                {
                    foreach (var pair in m.Map_)
                    {
                        // Last writer wins: if a pointer matched in both the dynamic and the
                        // watchlist groups, the watchlist row is kept, because that MapOut comes
                        // later.
                        if (mapOut.Map_.ContainsKey(pair.Key))
                        {
                            mapOut.Map_[pair.Key] = pair.Value;
                        }
                        else
                        {
                            mapOut.Map_.Add(pair.Key, pair.Value);
                        }
                    }
                }
                // Dead pointers are gathered only after the whole map is merged, so one that
                // matched in any view is not reported as dead.
                foreach (MapOut m in map)
                {
                    foreach (var d in m.DeadPtrList_)
                    {
                        // A dead pointer is still flagged as a pointer source, so it is drawn as a
                        // pointer even though it has no target.
                        if (!mapOut.Map_.ContainsKey(d)) // dead pointer is not in the map
                        {
                            d.ObjRowIs_.IsPointerSrc_ = true;
                            mapOut.DeadPtrList_.Add(d);
                        }
                    }
                }
            }
            catch (Exception e)
            {
                LogComponent.logCritical(e, MethodInfo.GetCurrentMethod().ToString());
                LogComponent.logStack(e, "");
            }

            return mapOut;
        }

        /// <summary>
        /// Runs Map over every ordered pair of the five view groups, 5 × 5 = 25 calls, including
        /// each group against itself, then merges the results with Reduce. The group order sets
        /// which target wins in Reduce when a pointer matches in more than one group.
        /// </summary>
        public MapOut BuildAdjacencyList()
        {
            var groupList = new List<List<MemoryView>>()
            {
                GlobalsMemTreeL_,
                StackMemTreeL_,
                DynMemTreeL_,
                StringLitMemTreeL_,
                WatchlistMemTreeL_
            };

            // Both loops walk the same list, so pointers from any group can reach rows in any
            // group, including their own.
            var tree1 = groupList;
            var tree2 = groupList;

            var mapOut = new List<MapOut>();

            foreach (var tr1 in tree1)
            {
                foreach (var tr2 in tree2)
                {
                    mapOut.Add(Map(tr1, tr2));
                }
            }

            return Reduce(mapOut);
        }

        /// <summary>
        /// Turns each source-to-target entry into a PointerPair, marks both rows, applies the
        /// changed and clicked flags, and files the pair under its target address in
        /// TargetInfoSet_. The caller must have emptied TargetInfoSet_ first, since this only adds
        /// to it.
        /// </summary>
        public List<PointerPair> BuildPointerPairsList(Dictionary<ObjectRow, ObjectRow> adjList)
        {
            List<PointerPair> l = new List<PointerPair>();

            try
            {

                foreach (var kvp in adjList)
                {
                    ObjectRow source = kvp.Key;
                    ObjectRow target = kvp.Value;

                    // DeterminePointerPairType supplies the pair and its base type; in debug
                    // builds a NULL type trips the assertion.
                    PointerPair pp = DeterminePointerPairType(kvp.Key, kvp.Value);

                    Debug.Assert(pp.Type_ != PointerPairType.NULL);

                    if (target.ParentMemoryView_.MemoryViewType_ == MemoryViewType.DYNAMIC)
                    {
                        DynamicMemoryView dmv = (DynamicMemoryView)target.ParentMemoryView_;

                        // For a string-literal block, the literal's head row is also marked as a
                        // pointer target, in addition to the matched row.
                        if (dmv.Dmi_.IsStringLiteral_)
                        {
                            dmv.Slmi_.HeadData_.ObjRowIs_.IsPointerTarget_ = true;
                        }
                    }

                    source.ObjRowIs_.IsPointerSrc_ = true;
                    target.ObjRowIs_.IsPointerTarget_ = true;
                    pp.Source_ = source;
                    pp.Target_ = target;

                    // Order is fixed: changed, then clicked, each adding its flag onto the pair
                    // returned by the previous step.
                    pp = UpdateChanged(source, target, pp);
                    pp = UpdateClicked(source, target, pp);

                    // Several pointers can share one target address; they collect in a single
                    // vector under that address.
                    if (!TargetInfoSet_.ContainsKey(target.Sd_.Address_))
                        TargetInfoSet_.Add(target.Sd_.Address_, new Vector<PointerPair>());

                    TargetInfoSet_[target.Sd_.Address_].Push(pp);

                    l.Add(pp); // list
                }
            }
            catch (Exception e)
            {
                LogComponent.logCritical(e, MethodInfo.GetCurrentMethod().ToString());
                LogComponent.logStack(e, "");
            }

            return l;
        }

        /// <summary>
        /// Rebuilds ClickedPPList_ from scratch out of PointerPairsList_, keeping only pairs whose
        /// source's right landing pad is pressed. It must run after PointerPairsList_ is rebuilt,
        /// or it holds stale pairs.
        /// </summary>
        public void BuildClickedPPList(List<PointerPair> lstPointerPairs)
        {
            ClickedPPList_ = new List<PointerPair>();

            foreach (PointerPair pp in PointerPairsList_)
            {
                if (pp.Source_.RightLandingPad_.IsPressed_)
                    ClickedPPList_.Add(pp);
            }
        }

        /// <summary>
        /// Clears the source, target, highlight and active-target marks on every row of every view
        /// in the five groups. ConstructPointerGraph calls it first because BuildPointerPairsList
        /// only ever sets these marks.
        /// </summary>
        public void ClearPointerSrcTgt()
        {
            try
            {
                var memTreeLists = new List<List<MemoryView>>()
                {
                    GlobalsMemTreeL_,
                    StackMemTreeL_,
                    DynMemTreeL_,
                    StringLitMemTreeL_,
                    WatchlistMemTreeL_
                };

                foreach (List<MemoryView> MemTreeL in memTreeLists)
                {
                    foreach (MemoryView mv in MemTreeL)
                    {
                        // MappedView_ is walked, so every mapped row is reset, not only those
                        // currently shown.
                        foreach (ObjectRow collectionObjectRow in mv.MappedView_.Values)
                        {  // Reset Source_ and Target_ marks
                            collectionObjectRow.ObjRowIs_.IsPointerSrc_ = false;
                            collectionObjectRow.ObjRowIs_.IsPointerTarget_ = false;
                            collectionObjectRow.ObjRowIs_.IsHighlighted_ = false;
                            collectionObjectRow.ObjRowIs_.IsActiveTarget_ = false;
                        }
                    }
                }
            }
            catch (Exception e)
            {
                LogComponent.logCritical(e, MethodInfo.GetCurrentMethod().ToString());
                LogComponent.logStack(e, "");
            }
        }

        /// <summary>
        /// Collects each distinct row, by symbol key, that points at a row with the same key as
        /// objTarget. It returns null for a null target and an empty list when nothing points
        /// there. It also refreshes ClickedPPList_ as a side effect.
        /// </summary>
        public List<ObjectRow> FindAllPointingSources(ObjectRow objTarget)
        {
            if(objTarget == null)
            {
                return null;
            }

            // Matching is by key, not by reference, so a target row rebuilt since the last graph
            // pass still matches.
            string strTargetKey = objTarget.Sd_.Key_;
            var lstSources = new List<ObjectRow>();

            try
            {
                foreach (PointerPair pp in PointerPairsList_)
                {
                    if (pp.Target_.Sd_.Key_ == strTargetKey)
                    {
                        // Skips a source whose key is already listed, so two pairs from the same
                        // symbol add it once.
                        if (this.SearchObjRowListForSymbolKey(ref lstSources, pp.Source_) == null)
                        {
                            lstSources.Add(pp.Source_);
                        }
                    }
                }
                // Update pointer pairs list with clicked/unclicked
                this.BuildClickedPPList(PointerPairsList_);
            }
            catch (Exception e)
            {
                LogComponent.logCritical(e, MethodInfo.GetCurrentMethod().ToString());
                LogComponent.logStack(e, "");
            }
            return lstSources;
        }

        /// <summary>
        /// Presses the landing pad of every source in lstObjSources. A source whose view is not
        /// placed (Order_ of -1) first has its view reinserted among the stack views and its drop
        /// button checked. When the list comes in empty, it is first filled with every source that
        /// points anywhere inside objTarget's tree.
        /// </summary>
        public void SearchForCollapsedTargets(ref List<ObjectRow> lstObjSources, ObjectRow objTarget)
        {
            try
            {
                if (objTarget == null)
                {
                    return;
                }

                // An empty list means the caller supplied no sources, so any pair whose target key
                // occurs in objTarget's tree counts; this reaches pointers into members of a
                // collapsed target as well as the target itself.
                if (lstObjSources.Count == 0)
                {
                    foreach (PointerPair pp in PointerPairsList_)
                    {
                        ObjectRow objrow =
                            TreeFxn_.FindObjectRowByKey(pp.Target_.Sd_.Key_, objTarget.Tree_);

                        if (objrow != null)
                        {
                            if (SearchObjRowListForSymbolKey(ref lstObjSources, pp.Source_) == null)
                                lstObjSources.Add(pp.Source_);
                        }
                    }
                }

                foreach (ObjectRow sources in lstObjSources)
                {
                    // Only sources whose view has Order_ -1 are reinserted; the others are pressed
                    // in place.
                    if (sources.ParentMemoryView_.Order_ == -1)
                    {
                        int count = 0;

                        // Walks StackMemTreeL_ from the end, counting the views passed. Example:
                        // with four stack views and a match at index 2, count is 1, so the view is
                        // inserted at position 1.
                        for (int i = StackMemTreeL_.Count - 1; i > -1; i--)
                        {
                            if (StackMemTreeL_[i].TopObjectRow_.Sd_.Key_ == sources.ParentMemoryView_.TopObjectRow_.Sd_.Key_)
                            {
                                // If no stack view has a matching top row key, nothing is
                                // inserted, but the landing pad is still pressed below.
                                MemInsertAt(sources.ParentMemoryView_, count);
                                this.DropButtonManager_.SetCheckState(sources.ParentMemoryView_, true);
                                break;
                            }
                            count++;
                        }

                        // The pad is pressed only when the source's key appears among the view's
                        // current rows, so a row not shown stays unpressed.
                        foreach (ObjectRow source in sources.ParentMemoryView_.CurrentView_)
                        {
                            if (sources.Sd_.Key_ == source.Sd_.Key_)
                            {
                                sources.PressLandingPad();
                            }
                        }
                    }
                    else
                    {
                        foreach (ObjectRow source in sources.ParentMemoryView_.CurrentView_)
                        {
                            if (sources.Sd_.Key_ == source.Sd_.Key_)
                            {
                                sources.PressLandingPad();
                            }
                        }
                    } // if
                } // foreach
                // Pressing pads changes which pairs count as clicked, so ClickedPPList_ is rebuilt
                // last.
                this.BuildClickedPPList(PointerPairsList_);
            }
            catch (Exception e)
            {
                LogComponent.logCritical(e, MethodInfo.GetCurrentMethod().ToString());
                LogComponent.logStack(e, "");
            }
        }

        /// <summary>
        /// Returns the first row in lstObjRows with the same symbol key as orTest, or null when
        /// none has it.
        /// </summary>
        public ObjectRow SearchObjRowListForSymbolKey(ref List<ObjectRow> lstObjRows, ObjectRow orTest)
        {
            ObjectRow or = lstObjRows.Find(
                delegate (ObjectRow objrow)
                {
                    return (orTest.Sd_.Key_ == objrow.Sd_.Key_);
                }
                );
            return or;
        }

        #region Pointer_Graph_Construction

        /// <summary>
        /// Rebuilds the whole pointer graph from the current views, keeping the click state held in
        /// ClickSet_, ClickedAddressStack_ and the color maps. ClickIt, Unclick and the
        /// dynamic-memory recasts call it, and exceptions are logged instead of thrown.
        /// </summary>
        public void ConstructPointerGraph()
        {
            try
            {
                // Marks must be cleared before pairs are built, since building only turns marks
                // on.
                ClearPointerSrcTgt();

                DeadPointerSet_.Clear();
                TargetInfoSet_.Clear();
                PointerPairsList_.Clear();

                // The merged map becomes the adjacency list, keyed by source row, so each source
                // has at most one target.
                MapOut st = BuildAdjacencyList();
                AdjacencyList_ = st.Map_;
                DeadPointerSet_ = st.DeadPtrList_;

                // AdjacencyList_ must be set first, and UpdateClicked inside reads ClickSet_ to
                // restore clicks on the new pairs.
                PointerPairsList_ = BuildPointerPairsList(AdjacencyList_);
                BuildClickedPPList(PointerPairsList_);

                TotalPointers_ = PointerPairsList_.Count;

                // Runs last because it needs both AdjacencyList_ and the new PointerPairsList_.
                UpdateLinkedLists();
            }
            catch (Exception e)
            {
                LogComponent.logCritical(e, MethodInfo.GetCurrentMethod().ToString());
                LogComponent.logStack(e, "");
            }
        }

        #endregion Pointer_Graph_Construction

        #region Pointer_Clickers

        /// <summary>
        /// True when some row of mv is the target of a clicked pair whose source lies in another
        /// view, so a view pointed to only from inside itself returns false. Rows are matched by
        /// ShowMeIndex_ and view Order_, not by reference.
        /// </summary>
        public bool IsMemoryViewPointedTo(MemoryView mv)
        {
            try
            {
                var lstObjRowTargets = this.CreateMemoryViewTargetList(mv);

                foreach(ObjectRow or in lstObjRowTargets)
                {
                    // Only the first clicked pair reaching each target row is checked, so a later
                    // clicked pair from another view is not seen if the first one comes from mv
                    // itself.
                    PointerPair pp = ClickedPPList_.Find(
                        delegate(PointerPair s)
                        {
                            return (or.ShowMeIndex_ == s.Target_.ShowMeIndex_ && 
                                or.ParentMemoryView_.Order_ == s.Target_.ParentMemoryView_.Order_);
                        }
                        );

                    if (pp != null)
                    {
                        if (pp.Source_.ParentMemoryView_ != mv)
                        {
                            return true;
                        }
                    }
                }
            }
            catch (Exception e)
            {
                LogComponent.logCritical(e, MethodInfo.GetCurrentMethod().ToString());
                LogComponent.logStack(e, "");
            }
            return false;
        }

        /// <summary>
        /// Returns the target rows of every adjacency entry whose target view has the same Order_
        /// as mv; a row appears once per pointer aimed at it.
        /// </summary>
        public List<ObjectRow> CreateMemoryViewTargetList(MemoryView mv)
        {
            var lstTarget = new List<ObjectRow>();

            foreach (KeyValuePair<ObjectRow, ObjectRow> kvp in AdjacencyList_)
            {
                if (kvp.Value.ParentMemoryView_.Order_ == mv.Order_)
                    lstTarget.Add(kvp.Value);
            }
            return lstTarget;
        }

        /// <summary>
        /// Despite the name, these are the rows pointing into mv: sources of pairs whose target
        /// view has mv's Order_, wherever those sources live.
        /// </summary>
        public List<ObjectRow> CreateMemoryViewSourceList(MemoryView mv)
        {
            var lstSource = new List<ObjectRow>();

            foreach (KeyValuePair<ObjectRow, ObjectRow> kvp in AdjacencyList_)
            {
                if (kvp.Value.ParentMemoryView_.Order_ == mv.Order_)
                    lstSource.Add(kvp.Key);
            }
            return lstSource;
        }

        /// <summary>
        /// Releases the right landing pad of every source whose pair targets a row of mv, matched
        /// by view Order_ and ShowMeIndex_.
        /// </summary>
        public void ResetSourceLandingPadPress(MemoryView mv)
        {
            try
            {
                var lstObjRowTargets = this.CreateMemoryViewTargetList(mv);

                foreach(PointerPair pp in PointerPairsList_)
                {
                    for(int i = 0; i < lstObjRowTargets.Count; i++)
                    {
                        if(pp.Target_.ParentMemoryView_.Order_ == lstObjRowTargets[i].ParentMemoryView_.Order_ && 
                            pp.Target_.ShowMeIndex_ == lstObjRowTargets[i].ShowMeIndex_)
                        {
                            pp.Source_.RightLandingPad_.IsPressed_ = false;
                        }
                    }
                }
            }
            catch (Exception e)
            {
                LogComponent.logCritical(e, MethodInfo.GetCurrentMethod().ToString());
                LogComponent.logStack(e, "");
            }
        }

        /// <summary>
        /// Colors are allocated per target address, so two different targets can hand out the same
        /// index. The ColorMap for an address is created on first use.
        /// </summary>
        public int FindFreeColorIndex(uint address)
        {
            if (!ClickedColorMap_.ContainsKey(address))
            {
                ClickedColorMap_.Add(address, new ColorMap());
            }

            return ClickedColorMap_[address].FindFreeColor();
        }

        /// <summary>
        /// Does nothing for an address that never had a color map.
        /// </summary>
        public void ReleaseColorIndex(uint address, int idx)
        {
            if (ClickedColorMap_.ContainsKey(address))
            {
                ClickedColorMap_[address].ReleaseColor(idx);
            }
        }

        /// <summary>
        /// Classifies a click of source on target using the stack of sources that clicked the
        /// target's address, whose top is the last element. Example with stack [A, B, C]: clicking
        /// D gives ADD, C (the top) gives SUBTRACT, and A or B gives REORDER.
        /// </summary>
        public ClickType GetClickType(ObjectRow source, ObjectRow target)
        {
            ClickType cType;

            // No stack for the address means nothing has clicked it yet, so it is always an add.
            if (ClickedAddressStack_.ContainsKey(target.Sd_.Address_))
            {
                bool foundSourceClick = false;
                foreach (ObjectRow or in ClickedAddressStack_[target.Sd_.Address_])
                {
                    if (source == or)
                        foundSourceClick = true;
                }

                if (!foundSourceClick)
                    cType = ClickType.ADD;
                else if (ClickedAddressStack_[target.Sd_.Address_][ClickedAddressStack_[target.Sd_.Address_].Count - 1] == source)
                    cType = ClickType.SUBTRACT;
                else
                    cType = ClickType.REORDER; //Its somewhere on the stack
            }
            else
            {
                cType = ClickType.ADD;
            }
            return cType;
        }

        /// <summary>
        /// Marks source as clicked onto target. With recurse, it recasts a dynamic target to the
        /// source's type and indirection, rebuilds the graph, looks the new target row up again,
        /// and repeats once without recurse. Without recurse, it pushes the source onto the target
        /// address's stack and takes a fresh color unless keepColor is set, then sets the click
        /// marks, linked-list colors and stack order.
        /// </summary>
        void ClickIt(ObjectRow source, ObjectRow target, bool recurse, bool keepColor)
        {
            try
            {
                // A source has at most one pair because the adjacency list is keyed by source, so
                // the loop stops at the first match.
                foreach (PointerPair pp in PointerPairsList_)
                {
                    if (pp.Source_ == source)
                    {
                        pp.Type_ |= PointerPairType.CLICKED;
                        break;
                    }
                }

                // On this path the CLICKED flag just set is on a pair that ConstructPointerGraph
                // discards; the nested call sets it again on the rebuilt pair.
                if (recurse)
                {
                    if (target.ParentMemoryView_.MemoryViewType_ == MemoryViewType.DYNAMIC)
                    {
                        DynamicMemoryView dmv = (DynamicMemoryView)target.ParentMemoryView_;

                        // The block is reinterpreted with the clicking pointer's value type and
                        // indirection level, so its rows can change.
                        this.CastDynamicMemory(dmv, source.Sd_.ValType_, source.Sd_.IndirLevel_);
                    }

                    this.ConstructPointerGraph();

                    // The target is re-read because the rebuild may have replaced the row objects;
                    // a source no longer in the map throws here and is logged.
                    target = AdjacencyList_[source];

                    target.SelectedColorIndex_ = source.SelectedColorIndex_;
                    this.ClickIt(source, target, false, keepColor);
                }
                else
                {
                    // keepColor is set by ToTheTop, which has already moved the source within the
                    // stack, so no push or new color is wanted.
                    if (!keepColor)
                    {
                        // Color is going to be updated
                        if (!ClickedAddressStack_.ContainsKey(target.Sd_.Address_))
                        {
                            ClickedAddressStack_.Add(target.Sd_.Address_, new Vector<ObjectRow>());
                        }

                        // Add source onto stack for target
                        ClickedAddressStack_[target.Sd_.Address_].Push(source);

                        // Source and target share the newly allocated color, which
                        // ReleaseColorIndex frees again in Unclick.
                        int colorIndex = FindFreeColorIndex(target.Sd_.Address_);
                        source.SelectedColorIndex_ = colorIndex;
                        target.SelectedColorIndex_ = colorIndex;
                    }

                    source.ObjRowIs_.IsClicked_ = true;
                    target.ObjRowIs_.IsActiveTarget_ = true;
                    ClickSet_.Add(source);

                    if (source.ParentMemoryView_.IsLinkedListNode_)
                    {
                        source.ParentMemoryView_.LinkedListColorIndex_ = source.SelectedColorIndex_;
                        source.ParentMemoryView_.HighlightBorder_ = true;
                    }

                    if (target.ParentMemoryView_.IsLinkedListNode_)
                    {
                        target.SelectedColorIndex_ = source.SelectedColorIndex_;
                        target.ParentMemoryView_.LinkedListColorIndex_ = source.SelectedColorIndex_;
                        target.ParentMemoryView_.HighlightBorder_ = true;
                    }

                    // SelectedOrder_ becomes the source's position in the stack, 0 being the
                    // oldest click; after ToTheTop it is the top index.
                    for (int i = 0; i < ClickedAddressStack_[target.Sd_.Address_].Count; i++)
                    {
                        if (source == ClickedAddressStack_[target.Sd_.Address_][i])
                        {
                            source.SelectedOrder_ = i;
                        }
                    }

                    // Every adjacency target at the same address is activated, since several rows
                    // can share one address.
                    foreach (var kvp in AdjacencyList_)
                    {
                        if (kvp.Value.Sd_.Address_ == target.Sd_.Address_)
                        {
                            kvp.Value.ObjRowIs_.IsActiveTarget_ = true;
                        }
                    }

                    // Runs last so highlights set above on linked-list nodes spread along the
                    // list.
                    UpdateLinkedLists();
                }
            }
            catch (Exception e)
            {
                LogComponent.logCritical(e, MethodInfo.GetCurrentMethod().ToString());
                LogComponent.logStack(e, "");
            }
        }

        /// <summary>
        /// Undoes a click. With recurse and more than one source stacked on the target address, it
        /// pops this source through a nested non-recursive call, then restores the target to the
        /// state set by the new top source. That means its color, and for dynamic memory its recast
        /// type, followed by a graph rebuild and a change of which view is in front. Otherwise it
        /// releases the color, clears the marks and pops the source.
        /// </summary>
        void Unclick(ObjectRow source, ObjectRow target, bool recurse)
        {
            try
            {
                uint lat = target.Sd_.Address_;

                // The stack path needs recurse, an existing stack and at least two sources, so
                // that another source remains to take over once this one is popped.
                bool unclickFromStack = true;
                unclickFromStack = unclickFromStack && recurse;
                unclickFromStack = unclickFromStack && ClickedAddressStack_.ContainsKey(lat);

                if (unclickFromStack)
                {
                    unclickFromStack = unclickFromStack && (ClickedAddressStack_[lat].Count > 1);
                }

                // CLICKED is cleared only on the pair from this source to this exact target row.
                foreach (PointerPair pp in PointerPairsList_)
                {
                    if (pp.Source_ == source && pp.Target_ == target)
                    {
                        pp.Type_ = pp.Type_ & ~PointerPairType.CLICKED;
                        break;
                    }
                }

                // Example: with stack [A, B], unclicking B pops B, recolors the target with A's
                // color, recasts dynamic memory to A's type, and brings A's view to the front.
                if (unclickFromStack)
                {
                    foreach (KeyValuePair<ObjectRow, ObjectRow> kvp in AdjacencyList_)
                    {
                        if (kvp.Value.Sd_.Address_ == target.Sd_.Address_)
                            kvp.Value.ObjRowIs_.IsActiveTarget_ = false;
                    }

                    DynamicMemoryView dmv = null;
                    if (target.ParentMemoryView_.MemoryViewType_ == MemoryViewType.DYNAMIC)
                        dmv = (DynamicMemoryView)target.ParentMemoryView_;

                    // The nested call takes the else branch, which pops the source, so the top
                    // read below is the remaining source.
                    Unclick(source, target, false);

                    if (dmv != null)
                    {
                        if (dmv.Dmi_.IsStringLiteral_)
                        {
                            target.SelectedColorIndex_ = ClickedAddressStack_[lat][
                                ClickedAddressStack_[lat].Count - 1].SelectedColorIndex_;
                        }

                        // A string literal keeps its form and only changes color; other dynamic
                        // blocks are recast and the graph is rebuilt.
                        if (!dmv.Dmi_.IsStringLiteral_)
                        {
                            this.CastDynamicMemory(dmv, ClickedAddressStack_[lat][
                                ClickedAddressStack_[lat].Count - 1].Sd_.ValType_,
                                ClickedAddressStack_[lat][ClickedAddressStack_[lat].Count - 1].Sd_.IndirLevel_);

                            this.ConstructPointerGraph();

                            // The rebuild may drop the source's pair, so the target is re-read and
                            // recolored only when the source is still mapped.
                            if (AdjacencyList_.ContainsKey(source))
                            {
                                target = AdjacencyList_[source];

                                target.SelectedColorIndex_ = ClickedAddressStack_[lat][
                                    ClickedAddressStack_[lat].Count - 1].SelectedColorIndex_;
                            }
                        }
                    }
                    else
                    {
                        target.SelectedColorIndex_ = ClickedAddressStack_[lat][
                            ClickedAddressStack_[lat].Count - 1].SelectedColorIndex_;
                    }

                    // Send-to-back and bring-to-front run only while a source remains on the
                    // stack.
                    if (ClickedAddressStack_[lat].Count > 0)
                    {
                        MemSendToBack(source.ParentMemoryView_);

                        MemBringToFront(ClickedAddressStack_[lat][ClickedAddressStack_[lat].Count - 1].ParentMemoryView_);
                    }
                }
                else
                {
                    RemoveFromClickSet(source);
                    
                    // Releases the color while SelectedColorIndex_ still holds it; the row is not
                    // recolored here.
                    this.ReleaseColorIndex(target.Sd_.Address_, source.SelectedColorIndex_);

                    source.ObjRowIs_.IsClicked_ = false;
                    target.ObjRowIs_.IsHighlighted_ = false;
                    target.ObjRowIs_.IsActiveTarget_ = false;
                    
                    if (source.Sd_.IndirLevel_ > 0)
                    {
                        //pops the source off the targets vector stack.
                        if (ClickedAddressStack_.ContainsKey(lat))
                        {
                            // Sources above the removed one move down by one. Example: in [A(0),
                            // B(1), C(2)], removing B leaves C at 1, and B's order becomes -1.
                            foreach (ObjectRow or in ClickedAddressStack_[lat])
                            {
                                if (or.SelectedOrder_ > source.SelectedOrder_)
                                    or.SelectedOrder_--;
                            }

                            ClickedAddressStack_[lat].Remove(source);
                            source.SelectedOrder_ = -1;
                        }
                    }
                }
            }
            catch (Exception e)
            {
                LogComponent.logCritical(e, MethodInfo.GetCurrentMethod().ToString());
                LogComponent.logStack(e, "");
            }
        }

        /// <summary>
        /// Moves source to the top of its target address's stack, shifting the entries above it
        /// down by one and lowering their SelectedOrder_. It then re-clicks with keepColor so
        /// colors stay and only the cast and graph follow the new top.
        /// </summary>
        void ToTheTop(ObjectRow source, ObjectRow target)
        {
            try
            {
                uint address = target.Sd_.Address_;
                int currentIndex = 0;

                currentIndex = 0;
                // GetClickType's REORDER case guarantees source is on the stack, so this stops at
                // its index.
                for (; currentIndex < ClickedAddressStack_[address].Count; currentIndex++)
                {
                    if (source == ClickedAddressStack_[address][currentIndex])
                        break;
                }

                // Example: [A, B, C] with A clicked gives [B, C, C] after the shift, B at order 0
                // and C at 1; A is written over the last slot next.
                for (int i = currentIndex; i < ClickedAddressStack_[address].Count - 1; i++)
                {
                    ClickedAddressStack_[address][i] = ClickedAddressStack_[address][i + 1];
                    ClickedAddressStack_[address][i].SelectedOrder_--;
                }

                // ClickIt then sets A's SelectedOrder_ to the top index, 2 in the example.
                ClickedAddressStack_[target.Sd_.Address_][ClickedAddressStack_[target.Sd_.Address_].Count - 1] = source;
                
                // Keep colors, no need to re-color, we did a reorder not a subtract
                ClickIt(source, target, true, true);
            }
            catch (Exception e)
            {
                LogComponent.logCritical(e, MethodInfo.GetCurrentMethod().ToString());
                LogComponent.logStack(e, "");
            }
        }

        /// <summary>
        /// Unclicks a row that was clicked as a pointer source. A row with no mapped target only
        /// loses its click mark and its ClickSet_ entry.
        /// </summary>
        public void UnclickClickedSource(ObjectRow or)
        {
            ObjectRow target = null;

            if (AdjacencyList_.ContainsKey(or))
                target = AdjacencyList_[or];

            if (target == null)
            {
                or.ObjRowIs_.IsClicked_ = false;
                RemoveFromClickSet(or);
            }
            else
                Unclick(or, target, true);
        }

        /// <summary>
        /// Unclicks every source stacked on the row's address, oldest first, then removes the
        /// address from ClickedAddressStack_.
        /// </summary>
        public void UnclickClickedTarget(ObjectRow or)
        {
            try
            {
                uint lat = or.Sd_.Address_;

                if (ClickedAddressStack_.ContainsKey(lat))
                {
                    // The loop ends only once Unclick has taken each source off the stack; while
                    // two or more remain, each removal recasts the target to the next source's
                    // type.
                    while (ClickedAddressStack_[lat].Count > 0)
                    {
                        ObjectRow source = ClickedAddressStack_[lat][0];
                        Unclick(source, or, true);
                        // The removed source's color index is reset to 0 after its color was
                        // released in Unclick.
                        source.SelectedColorIndex_ = 0;
                    }

                    ClickedAddressStack_.Remove(lat);
                }
            }
            catch (Exception e) 
            { 
                LogComponent.logCritical(e, MethodInfo.GetCurrentMethod().ToString());
                LogComponent.logStack(e, "");
            }
        }

        /// <summary>
        /// A row can be both a target of other pointers and a pointer itself; the target side is
        /// cleared first, then its own click.
        /// </summary>
        public void UnclickClickedPointer(ObjectRow or)
        {
            // Unclick pointer was clicked as target
            this.UnclickClickedTarget(or);
            // Unclick pointer was clicked as source
            this.UnclickClickedSource(or);
        }

        /// <summary>
        /// Handles a single click on a row. A row with no mapped target just toggles its clicked
        /// mark and ClickSet_ entry and returns false. A mapped pointer is added, removed or moved
        /// to the top of its target's stack and returns true. Any other click type, or a logged
        /// exception, returns false.
        /// </summary>
        public bool ClickPointerGraph(PointerGraphClickType t, ObjectRow or, bool recurse)
        {
            try
            {
                if (t == PointerGraphClickType.SINGLECLICK) // user clicked a variable
                {
                    ObjectRow target = null;

                    if (AdjacencyList_.ContainsKey(or))
                        target = AdjacencyList_[or];

                    // Covers non-pointer rows and dead pointers, which are absent from the
                    // adjacency list.
                    if (target == null)
                    {
                        or.ObjRowIs_.IsClicked_ = !or.ObjRowIs_.IsClicked_;

                        if (or.ObjRowIs_.IsClicked_)
                            ClickSet_.Add(or);
                        else
                            RemoveFromClickSet(or);

                        return false;
                    }

                    // The ClickType decides among ClickIt, Unclick and ToTheTop; each of them may
                    // rebuild the whole graph.
                    ClickType ct = GetClickType(or, target);

                    switch (ct)
                    {
                        case ClickType.ADD:
                            ClickIt(or, target, true, false);
                            return true;

                        case ClickType.SUBTRACT:
                            Unclick(or, target, true);
                            return true;

                        case ClickType.REORDER:
                            ToTheTop(or, target);
                            return true;

                        default:
                            break;
                    }
                }
            }
            catch (Exception e)
            {
                LogComponent.logCritical(e, MethodInfo.GetCurrentMethod().ToString());
                LogComponent.logStack(e, "");
            }
            return false;
        }

        /// <summary>
        /// Removes the row from ClickSet_. For a pointer, it also clears the click on the row found
        /// at the pointer's value in the stack views and in the dynamic views. When the dynamic
        /// block hit is part of the linked list, it turns off every node's border and clears
        /// CLICKED on pairs that target each node's head row.
        /// </summary>
        public void RemoveFromClickSet(ObjectRow or)
        {
            try
            {
                ClickSet_.Remove(or);
                // Only rows with indirection above 0 hold an address to follow.
                if (or.Sd_.IndirLevel_ > 0)
                {
                    foreach (CallstackMemoryView cmv in StackMemTreeL_)
                    {
                        // Value_ is parsed as hexandecimal text; text that does not parse throws
                        // and is logged, leaving the row already removed from ClickSet_.
                        uint address = System.Convert.ToUInt32(or.Sd_.Value_, 16);
                        Tree t = TreeFxn_.FindTreeNodeByRealAddress(address, cmv.Tree_);
                        if (t != null)
                        {
                            t.Data_.SetClick(false);
                            break;
                        }
                    }
                    // The dynamic views are searched even when a stack view already matched, since
                    // the break above leaves only the stack loop.
                    foreach (DynamicMemoryView dmv in DynMemTreeL_)
                    {
                        uint address = System.Convert.ToUInt32(or.Sd_.Value_, 16);
                        Tree t = TreeFxn_.FindTreeNodeByRealAddress(address, dmv.Tree_);
                        if (t != null)
                        {
                            t.Data_.SetClick(false);
                            dmv.HighlightBorder_ = false;
                            if (LinkedListGraph_.Contains(dmv))
                            {
                                foreach (DynamicMemoryView dmv_ in LinkedListGraph_)
                                {
                                    dmv_.HighlightBorder_ = false;
                                    // Each node is looked up at its own start address, so pairs
                                    // into the head of every node lose CLICKED, not only pairs
                                    // into the node first hit.
                                    Tree t2 = TreeFxn_.FindTreeNodeByRealAddress(dmv_.Dmi_.Ptr_, dmv_.Tree_);
                                    if(t2 != null)
                                    {
                                        foreach (PointerPair pp in PointerPairsList_)
                                        {
                                            if (pp.Target_ == t2.Data_ && (pp.Type_ & PointerPairType.CLICKED) != 0)
                                                pp.Type_ = pp.Type_ & ~PointerPairType.CLICKED;
                                        }
                                    }
                                }
                            }
                            break;
                        }

                    }
                }
            }
            catch (Exception e)
            {
                LogComponent.logCritical(e, MethodInfo.GetCurrentMethod().ToString());
                LogComponent.logStack(e, "");
            }
        }

        /// <summary>
        /// Appends every row of tr to orQ, either the row objects themselves or, with copy, new
        /// rows holding a clone of their Sd_. It does not clear orQ, and a null tree adds nothing.
        /// </summary>
        public void PreOrderTree(Tree tr, ref List<ObjectRow> orQ, bool copy)
        {
            Stack<Tree> stack = new Stack<Tree>();
            // An explicit stack replaces recursion, so deep trees do not grow the call stack.
            stack.Push(tr);
            try
            {
                while (stack.Count != 0)
                {
                    Tree tr_ = stack.Pop();
                    if (tr_ != null)
                    {
                        // Copied rows carry only the cloned Sd_; every other field stays at what
                        // the ObjectRow constructor sets.
                        if (copy)
                        {
                            ObjectRow objectRow = new ObjectRow();
                            objectRow.Sd_ = tr_.Data_.Sd_.Clone();
                            orQ.Add(objectRow);
                        }
                        else
                        {
                            orQ.Add(tr_.Data_);
                        }
                        // Left_ is pushed before Right_, so the right child is popped first: the
                        // order is node, right subtree, then left subtree. Map's first-match rule
                        // depends on this order when rows share an address.
                        stack.Push(tr_.Left_);
                        stack.Push(tr_.Right_);
                    }
                }
            }
            catch (Exception e)
            {
                LogComponent.logCritical(e, MethodInfo.GetCurrentMethod().ToString());
                LogComponent.logStack(e, "");
            }
        }
        #endregion Pointer_Clickers
        #endregion Pointer_Graph_Variables
    } // class ObjForm
} // namespace TelnoNia
