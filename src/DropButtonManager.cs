/*
 * Fills a toolbar drop-down button with one menu item per memory view and keeps each item's check
 * mark in step with whether that view is drawn on the parent ObjForm. Initialize rebuilds the menu
 * from the parent's globals, stack and dynamic lists through AddItems, which numbers every item in
 * DropDownOrder_ through a shared running count. Clicking an item adds its view to or removes it
 * from the parent's ordered draw list, then rebuilds and repaints the form. Hovering only flags
 * the view and repaints. The other public methods let the form remove items or set check marks
 * from outside the menu.
 */
using System.Collections.Generic;
using System.Windows.Forms;
using System.Drawing;
using System;

namespace TelnoNia
{
    public class DropButtonManager
    {
        /// <summary>
        /// Owning form; it supplies the view lists, the ordered draw list and the redraw methods
        /// called by the handlers below, so it must be set through the two-argument constructor
        /// before any of them run.
        /// </summary>
        public ObjForm Parent_;
        /// <summary>
        /// Replaced by the button passed to the two-argument constructor; the default instance is
        /// only used by the parameterless constructor.
        /// </summary>
        public ToolStripDropDownButton DropDownButton_ = new ToolStripDropDownButton();

        public DropButtonManager()
        {
        }

        public DropButtonManager(ToolStripDropDownButton TSDDB, ObjForm parent)
        {
            DropDownButton_ = TSDDB;
            Parent_ = parent;
        }

        /// <summary>
        /// flat globals list.  only elements of MemoryViewType.GLOBAL
        /// </summary>
        public List<MemoryView> GenerateGlobalsList(List<MemoryView> LstMV)
        {
            // New list holding the same view objects as the input, in input order; the input list
            // itself is not changed.
            List<MemoryView> lst = new List<MemoryView>();

            foreach (MemoryView mv in LstMV)
            {
                if (mv.MemoryViewType_ == MemoryViewType.GLOBAL)
                {
                    lst.Add(mv);
                }
            }
            return lst;
        }

        /// <summary>
        /// flat callstack list.  only elements of MemoryViewType.stack    
        /// </summary>
        public List<MemoryView> GenerateCallstackList(List<MemoryView> LstMV)
        {
            // Same filter pattern as GenerateGlobalsList, keeping only STACK views.
            List<MemoryView> lst = new List<MemoryView>();

            foreach (MemoryView mv in LstMV)
            {
                if (mv.MemoryViewType_ == MemoryViewType.STACK)
                {
                    lst.Add(mv);
                }
            }
            return lst;
        }

        /// <summary>
        /// Gathers both DYNAMIC and STRINGLITERAL views, in input order, into one list, the group
        /// that AddItems shows with addresses.
        /// </summary>
        public List<MemoryView> GenerateDynamicList(List<MemoryView> LstMV)
        {
            List<MemoryView> lst = new List<MemoryView>();

            foreach (MemoryView mv in LstMV)
            {
                if (mv.MemoryViewType_ == MemoryViewType.DYNAMIC || mv.MemoryViewType_ == MemoryViewType.STRINGLITERAL)
                {
                    lst.Add(mv);
                }
            }
            return lst;
        }

        /// <summary>
        /// add items to the dropdownlist
        /// take a flattened list like callstack or globallist,  no fatpointers in this case.
        /// </summary>
        /// <param name="mvL"></param>
        public void AddItems(List<MemoryView> mvL, bool drawSeparator, ref int count)
        {
            try
            {
                // Menu text width in characters; text of 30 or more characters is cut to 27 plus
                // "..." so that it is exactly 30.
                int i = 30;
                int maxCharStrLen = i;
                for (int x = 0; x < mvL.Count; x++)
                {
                    ToolStripMenuItem b = new ToolStripMenuItem();

                    //for when the user sees the ItemArray
                    mvL[x].DropDownOrder_ = count;

                    // The item's Name is the symbol key, which is what the ToolStrip key lookups
                    // in this class match against.
                    b.Name = CreateItemName(mvL[x]);
                    b.Tag = mvL[x];

                    // Only the first row of the view decides the label and its color.
                    bool memLeak = mvL[x].CurrentView_[0].ObjRowIs_.IsMemoryLeak_;
                    b.ForeColor = memLeak ? Color.DarkRed : Color.Black;
                    // Label precedence: a memory leak wins over a horizontal row, which wins over
                    // the symbol name.
                    b.Text = memLeak ? "Memory Leak!!!" : mvL[x].CurrentView_[0].ObjRowIs_.IsHorizontal_ ? "string literal" : mvL[x].CurrentView_[0].Sd_.Symbol_;
                    if (b.Text.Length >= maxCharStrLen)
                    {
                        b.Text = b.Text.Substring(0, maxCharStrLen - 3) + "...";
                    }

                    // Dynamic views get their address appended; the label is padded to 30
                    // characters first so addresses line up, e.g. "buf" gets 27 spaces before "
                    // ADDR: 0x" and the 8-digit uppercase hex pointer.
                    if (mvL[x].MemoryViewType_ == MemoryViewType.DYNAMIC)
                    {
                        string ptr = ((DynamicMemoryView)mvL[x]).Dmi_.Ptr_.ToString("X8");
                        if (b.Text.Length >= maxCharStrLen)
                        {
                            b.Text += "   ADDR: 0x" + ptr;
                        }
                        else
                        {
                            int leftJustify = (maxCharStrLen - b.Text.Length);
                            b.Text = InsertSpaces(b.Text, leftJustify ) + "   ADDR: 0x" + ptr;
                        }
                    }
                    
                    // Each new item gets its own click and hover handlers; the handlers recover
                    // the view from Tag.
                    b.Click += new EventHandler(DropDownItem_Click);

                    //mouse enter and mouse leave
                    b.MouseEnter += new EventHandler(DropDownItem_MouseEnter);
                    b.MouseLeave += new EventHandler(DropDownItem_MouseLeave);

                    // Shows a check mark when the view is already in the parent's ordered draw
                    // list.
                    b.Checked = Parent_.OrderedMemTreeL_.Contains(mvL[x]);

                    this.DropDownButton_.DropDownItems.Add(b);

                    // The separator goes after the last item of this list, so an empty list adds
                    // no separator.
                    if (drawSeparator && x == (mvL.Count - 1))
                    {
                        this.DropDownButton_.DropDownItems.Add(new ToolStripSeparator());
                    }

                    //count of how many items total will get counted
                    count++;
                }
            }
            catch (Exception e)
            {
                // Any exception stops the loop; items added before it stay in the menu.
                LogComponent.logCritical(e, System.Reflection.MethodBase.GetCurrentMethod().ToString());
                LogComponent.logStack(e, "");
            }
        }

        public void Initialize(List<MemoryView> LstMV)
        {
            try
            {
                // An empty argument leaves the current menu untouched; otherwise the argument is
                // not used and the items come from the parent's three lists.
                if (LstMV.Count < 1)
                {
                    return;
                }
                this.DropDownButton_.DropDownItems.Clear();

                int count = 0;
                AddItems(Parent_.GlobalsMemTreeL_, true, ref count);
                // A separator follows the stack group only if dynamic items will come after it.
                AddItems(Parent_.StackMemTreeL_, (Parent_.DynMemTreeL_.Count != 0), ref count);
                AddItems(Parent_.DynMemTreeL_, false, ref count);
            }
            catch (Exception ex)
            {
                LogComponent.logCritical(ex, System.Reflection.MethodBase.GetCurrentMethod().ToString());
                LogComponent.logStack(ex, "");
            }
        }

        //item lookup,  so we know what is at which index
        public string CreateItemName(MemoryView mv)
        {
            // Key of the view's first row; it throws if CurrentView_ has no rows.
            return mv.CurrentView_[0].Sd_.Key_;
        }
        public string InsertSpaces(string str, int num)
        {
            // Pads on the right with num spaces, so the result length is str.Length + num.
            return str = str.PadRight(str.Length + num, ' '); 
        }
        /// <summary>
        /// remove a toolstripitem from dropdownmenu
        /// </summary>
        /// <param name="mv"></param>
        public void RemoveMemView(MemoryView mv)
        {
            try
            {
                // Nothing happens for a null view, a view without rows or a view without a title
                // bar.
                if (mv == null)
                {
                    return;
                }
                if (mv.CurrentView_.Count < 1 || !mv.HasTitleBar_)
                {
                    return;
                }
                // Builds the key from the first row's symbol, an underscore and the view's stored
                // menu position.
                string searchKey = mv.CurrentView_[0].Sd_.Symbol_ + "_" + mv.DropDownOrder_;
                ToolStripItem[] items = this.SearchDropDownItems(searchKey);
                if (items != null)
                {
                    // RemoveByKey removes the first item whose Name equals the key.
                    DropDownButton_.DropDownItems.RemoveByKey(searchKey);
                }
            }
            catch (Exception e)
            {
                LogComponent.logCritical(e, System.Reflection.MethodBase.GetCurrentMethod().ToString());
                LogComponent.logStack(e, "");
            }
        }

        public void RemoveAllMemViews()
        {
            try
            {
                // Resets the menu position of every view in the parent's ordered list to -1 before
                // the items are dropped.
                foreach (MemoryView mv in Parent_.OrderedMemTreeL_)
                {
                    mv.DropDownOrder_ = -1;
                }
                DropDownButton_.DropDownItems.Clear();
            }
            catch (Exception e)
            {
                LogComponent.logCritical(e, System.Reflection.MethodBase.GetCurrentMethod().ToString());
                LogComponent.logStack(e, "");
            }
        }

        public ToolStripItem[] SearchDropDownItems(string dropKey)
        {
            // Matches item Names against dropKey and also searches nested drop-down items; the
            // result is an array of every match.
            return DropDownButton_.DropDownItems.Find(dropKey, true);
        }

        public ToolStripItem FindToolStripItem(MemoryView mv)
        {
            // Linear scan that returns the first item whose Tag is the given view, or null when
            // none is.
            foreach (ToolStripItem v in DropDownButton_.DropDownItems)
            {
                if ((MemoryView)v.Tag == mv)
                {
                    return v;
                }
            }
            return null;
        }

        /// <summary>
        ///
        /// MOST IMPORTANT METHOD WITH REGARDS TO THE ORDER WHICH ITEM GET DRAWN.
        /// 
        /// 
        /// contex: if a memview is already present,  set it to NOT visible.
        ///         if a memview is not present,      reinsert it into the memorytreeOrdered.
        /// 
        ///  if user reclicks a dropdownItem,  simply insert itemto front.  doest matter.
        ///  the user can simply click events and drag down to get the order how they want.
        ///  
        ///  meaning, they do not have to consider the original order when predrawing.
        /// </summary>
        public void DropDownItem_Click(object sender, EventArgs e)
        {
            try
            {
                ToolStripMenuItem b = (ToolStripMenuItem)sender;
                if (b.Name != "")
                {
                    MemoryView mv = (MemoryView)b.Tag;
                    if (mv == null)
                    {
                        return;
                    }
             
                    // A checked item is being hidden: pointers clicked in its rows are released
                    // first, then its first row is taken out of the ordered draw list.
                    if (b.Checked)
                    {
                        foreach (ObjectRow obtr in mv.CurrentView_)
                        {
                            if (obtr.ObjRowIs_.IsClicked_)
                            {
                                this.Parent_.UnclickClickedPointer(obtr);
                            }
                        }
                        mv.CurrentView_[0].RemoveTargetFromOrderedMemView(mv.CurrentView_[0]);
                        b.Checked = false;
                    }
                    else
                    {
                        // An unchecked item is being shown: its first row is put back into the
                        // ordered draw list.
                        mv.CurrentView_[0].AddTargetToOrderedMemView(mv.CurrentView_[0]);
                        b.Checked = true;
                    }

                    // After either change the pointer graph is rebuilt, the views are predrawn,
                    // the scrollbar limits are recomputed and the form is repainted, in that
                    // order.
                    this.Parent_.ConstructPointerGraph();
                    this.Parent_.PredrawMemoryViews();
                    this.Parent_.DetermineMaxVSB_N_HSB();
                    this.Parent_.Invalidate();
                }
            }
            catch (Exception ex)
            {
                LogComponent.logCritical(ex, System.Reflection.MethodBase.GetCurrentMethod().ToString());
                LogComponent.logStack(ex, "");
            }
        }

        public void DropDownItem_MouseEnter(object sender, EventArgs e)
        {
            try
            {
                ToolStripMenuItem b = (ToolStripMenuItem)sender;
                if (b.Name != "")
                {
                    MemoryView mv = (MemoryView)b.Tag;
                    if (mv == null)
                    {
                        return;
                    }
                    // Flags the view so the next predraw can highlight it; the flag is cleared
                    // again in DropDownItem_MouseLeave.
                    mv.IsOverDropDownButton_ = true;
                    // Hovering changes no view set, so only the predraw and repaint steps run and
                    // the pointer graph is not rebuilt.
                    this.Parent_.PredrawMemoryViews();
                    this.Parent_.Invalidate();
                }
            }
            catch (Exception ex)
            {
                LogComponent.logCritical(ex, System.Reflection.MethodBase.GetCurrentMethod().ToString());
                LogComponent.logStack(ex, "");
            }
        }
        public void DropDownItem_MouseLeave(object sender, EventArgs e)
        {
            try
            {
                ToolStripMenuItem b = (ToolStripMenuItem)sender;
                if (b.Name != "")
                {
                    MemoryView mv = (MemoryView)b.Tag;
                    if (mv == null)
                    {
                        return;
                    }
                    // Clears the hover flag set by DropDownItem_MouseEnter and repaints without
                    // it.
                    mv.IsOverDropDownButton_ = false;
                    this.Parent_.PredrawMemoryViews();
                    this.Parent_.Invalidate();
                }
            }
            catch (Exception ex)
            {
                LogComponent.logCritical(ex, System.Reflection.MethodBase.GetCurrentMethod().ToString());
                LogComponent.logStack(ex, "");
            }
        }

        /// <summary>
        /// toggles the item's check state; when hidden, invokes Parent_.ResetSourceLandingPadPress.
        /// </summary>
        /// <param name="mv"></param>
        /// <param name="visible"></param>
        public void SetMemoryViewVisibility(MemoryView mv, bool visible)
        {
            try
            {
                if (mv == null)
                {
                    return;
                }
                // Views without rows are ignored.
                if (mv.CurrentView_.Count < 1)
                {
                    return;
                }
                string key = CreateItemName(mv);
                ToolStripItem tsi = this.FindToolStripItem(mv);
                if (tsi != null)
                {
                    ToolStripMenuItem tsmi = (ToolStripMenuItem)tsi;
                    // The check mark is flipped whatever visible says; visible only decides
                    // whether the parent's landing pad state is reset.
                    tsmi.Checked = !tsmi.Checked;
                }
                if (!visible)
                {
                    this.Parent_.ResetSourceLandingPadPress(mv);
                }
            }
            catch (Exception e)
            {
                LogComponent.logCritical(e, System.Reflection.MethodBase.GetCurrentMethod().ToString());
                LogComponent.logStack(e, "");
            }
        }

        /// <summary>
        /// Returns the first view in mvL whose first row has the given key; null when no view
        /// matches or when the scan throws, for example on a view without rows.
        /// </summary>
        private MemoryView FindKeyInMemoryView(List<MemoryView> mvL, string key)
        {
            try
            {
                foreach (MemoryView m in mvL)
                {
                    if (m.CurrentView_[0].Sd_.Key_ == key)
                    {
                        return m;
                    }
                }
            }
            catch (Exception e)
            {
                LogComponent.logCritical(e, System.Reflection.MethodBase.GetCurrentMethod().ToString());
                LogComponent.logStack(e, "");
            }
            return null;
        }

        /// <summary>
        /// Unlike SetMemoryViewVisibility, this sets the check mark to an explicit value instead of
        /// flipping it.
        /// </summary>
        public void SetCheckState(MemoryView mv, bool check)
        {
            try
            {
                if (mv == null)
                {
                    return;
                }
                // The key is computed here, but the item is located by FindToolStripItem, which
                // compares the item's Tag with the view.
                string key = CreateItemName(mv);
                ToolStripItem tsi = this.FindToolStripItem(mv);
                if (tsi != null)
                {
                    ToolStripMenuItem tsmi = (ToolStripMenuItem)tsi;
                    tsmi.Checked = check;
                }
            }
            catch (Exception e)
            {
                LogComponent.logCritical(e, System.Reflection.MethodBase.GetCurrentMethod().ToString());
                LogComponent.logStack(e, "");
            }
        }
    }
}
