using System;
using System.Drawing;
using System.Reflection;
using System.Windows.Forms;

namespace TelnoNia
{
    /// <summary>
    /// The object views' context menus (their items are built in InitializeContextMenus), the
    /// handlers of the globals and watch menus, the menu choice per right-clicked row, the watch
    /// list box of the toolbar and the stack meter window.
    /// </summary>
    public partial class Form1 : Form
    {
        public ToolStripItem ConsoleExpPanel1Expand_;
        public ToolStripItem ConsoleExpPanel1Collapse_;
        public ToolStripItem EditorProjPanel1Expand_;
        public ToolStripItem EditorProjPanel1Collapse_;
        public ToolStripItem EditorTabControlNew_;
        public ToolStripItem EditorTabControlClose_;
        public ToolStripItem SplitEditorAndProjPanel2New_;
        public ToolStripItem SplitEditorAndProjPanel2Close_;
        public ToolStripItem SplitEditorAndProjPanel2ShowObjView_;

        public ToolStripItem ObjectViewAutoArrange_;
        public ToolStripMenuItem ObjectViewPointers_;
        public ToolStripMenuItem ObjectViewPointers_Value_;
        public ToolStripMenuItem ObjectViewDataRadix_;
        public ToolStripMenuItem ObjectViewDataRadixDec_;
        public ToolStripMenuItem ObjectViewDataRadixHex_;
        public ToolStripMenuItem ObjectViewDataRadixBin_;
        public ToolStripMenuItem ObjectViewDataRadixOct_;
        public ToolStripItem ObjectViewPopOut_;
        public ToolStripItem ObjectViewPushIn_;
        public ToolStripItem ObjectViewMove_;
        public ToolStripItem ObjectViewRestore_;
        public ToolStripItem ObjectViewMinimize_;
        public ToolStripItem ObjectViewMaximize_;
        public ToolStripItem ObjectViewRestoreZoom_;
        public ToolStripItem ObjectViewClose_;

        public ToolStripItem AutoArrangeLinkedList_;
        public ToolStripItem SyncLinkedListNode_;
        public ToolStripItem SyncAllLinkedListNodes_;

        public ToolStripItem StringLitViewAscii_;
        public ToolStripItem StringLitViewAllAscii_;
        public ToolStripItem StringLitViewChar_;
        public ToolStripItem StringLitViewAllChar_;
        public ToolStripItem StringLitShowAllData_;
        public ToolStripItem StringLitViewHorizontal_;
        public ToolStripItem StringLitShowElements_;
        public ToolStripItem StringLitAutoArrange_;

        public ToolStripItem VertStringViewAscii_;
        public ToolStripItem VertStringViewAllAscii_;
        public ToolStripItem VertStringViewChar_;
        public ToolStripItem VertStringViewAllChar_;
        public ToolStripItem VertStringShowAllData_;
        public ToolStripItem VertStringViewHorizontal_;
        public ToolStripItem VertStringShowElements_;
        public ToolStripItem VertStringPin_;
        public ToolStripItem VertStringAutoArrange_;

        public ToolStripMenuItem DynDataRadix_;
        public ToolStripMenuItem DynDataRadixDec_;
        public ToolStripMenuItem DynDataRadixHex_;
        public ToolStripMenuItem DynDataRadixBin_;
        public ToolStripMenuItem DynDataRadixOct_;
        public ToolStripItem DynPinView_;
        public ToolStripItem DynBringToFront_;
        public ToolStripItem DynSendToBack_;
        public ToolStripItem DynAddToWatchList_;
        public ToolStripItem DynAddToCurrentGroup_;
        public ToolStripItem DynAutoArrange_;
        public ToolStripItem DynArrayForm_;

        public ToolStripMenuItem StackDataRadix_;
        public ToolStripMenuItem StackDataRadixDec_;
        public ToolStripMenuItem StackDataRadixHex_;
        public ToolStripMenuItem StackDataRadixBin_;
        public ToolStripMenuItem StackDataRadixOct_;
        public ToolStripItem StackPinView_;
        public ToolStripItem StackBringToFront_;
        public ToolStripItem StackSendToBack_;
        public ToolStripItem StackAddToWatchList_;
        public ToolStripItem StackAddToCurrentGroup_;
        public ToolStripItem StackAutoArrange_;
        public ToolStripItem StackArrayForm_;

        public ToolStripMenuItem GlobalDataRadix_;
        public ToolStripMenuItem GlobalDataRadixDec_;
        public ToolStripMenuItem GlobalDataRadixHex_;
        public ToolStripMenuItem GlobalDataRadixBin_;
        public ToolStripMenuItem GlobalDataRadixOct_;
        public ToolStripItem GlobalsPinView_;
        public ToolStripItem GlobalsBringToFront_;
        public ToolStripItem GlobalsSendToBack_;
        public ToolStripItem GlobalsAddToWatchList_;
        public ToolStripItem GlobalsAddToCurrentGroup_;
        public ToolStripItem GlobalsAutoArrange_;
        public ToolStripItem GlobalsArrayForm_;

        public ToolStripItem WatchRemove_;

        /// <summary>
        /// The row under the mouse when a view's context menu was chosen; the menu's commands
        /// act on it.
        /// </summary>
        public ObjectRow ORContextOver_ = null;

        /// <summary>
        /// Number base of the values in every object view.
        /// </summary>
        public DataRadix ObjViewDataRadix_ = DataRadix.DECIMAL;

        /// <summary>
        /// Whether the views draw the mini stack meter.
        /// </summary>
        public bool DrawIgStack_ = false;

        /// <summary>
        /// Whether the stack meter window is shown.
        /// </summary>
        public bool IgVisible_ = false;

        public void AssignNormalContextMenu()
        {
            AssignContextMenu(ObjView_CMS_Normal_);
        }

        public void AssignVerticalStringContextMenu()
        {
            AssignContextMenu(ObjView_CMS_VerticalString);
        }

        public void AssignStringLitContextMenu()
        {
            AssignContextMenu(ObjView_CMS_StringLits_);
        }

        /// <summary>
        /// The current object view shows cms as its context menu.
        /// </summary>
        private void AssignContextMenu(ContextMenuStrip cms)
        {
            try
            {
                ObjForm of = ObjFormManager_.GetCurrentForm();
                if (of == null)
                    return;

                of.ContextMenuStrip = cms;
            }
            catch (Exception e)
            {
                LogComponent.logCritical(e, System.Reflection.MethodBase.GetCurrentMethod().ToString());
                LogComponent.logStack(e, "");
            }
        }

        public void AssignStackContextMenu(MemoryView mv)
        {
            AssignMemoryViewContextMenu(mv, ObjView_CMS_Stack_);
        }

        public void AssignDynamicContextMenu(MemoryView mv)
        {
            AssignMemoryViewContextMenu(mv, ObjView_CMS_DynMem_);
        }

        public void AssignGlobalContextMenu(MemoryView mv)
        {
            AssignMemoryViewContextMenu(mv, ObjView_CMS_Globals_);
        }

        public void AssignWatchlistContextMenu(MemoryView mv)
        {
            AssignMemoryViewContextMenu(mv, ObjView_CMS_Watch_);
        }

        /// <summary>
        /// The right-clicked view's row under the mouse becomes ORContextOver_ and the view's
        /// menu replaces the normal one until it is hidden again.
        /// </summary>
        private void AssignMemoryViewContextMenu(MemoryView mv, ContextMenuStrip cms)
        {
            try
            {
                ObjForm of = ObjFormManager_.GetCurrentForm();
                if (of == null)
                    return;

                ORContextOver_ = (mv != null) ? mv.ORMouseOver_ : null;
                of.ContextMenuStrip = cms;
            }
            catch (Exception e)
            {
                LogComponent.logCritical(e, System.Reflection.MethodBase.GetCurrentMethod().ToString());
                LogComponent.logStack(e, "");
            }
        }

        private void GlobalsPinView__Click(object sender, EventArgs e)
        {
            StackPinView__Click(sender, e);
        }

        private void GlobalsBringToFront__Click(object sender, EventArgs e)
        {
            StackBringToFront__Click(sender, e);
        }

        private void GlobalsSendToBack__Click(object sender, EventArgs e)
        {
            StackSendToBack__Click(sender, e);
        }

        /// <summary>
        /// Same group rule as the stack menu's Add To Current Group.
        /// </summary>
        private void GlobalsAddToCurrentGroup__Click(object sender, EventArgs e)
        {
            StackAddToCurrentGroup__Click(sender, e);
        }

        private void GlobalsArrayForm__Click(object sender, EventArgs e)
        {
            ArrayClick();
        }

        /// <summary>
        /// Adds the right-clicked global to every open watch list, as the stack menu does.
        /// </summary>
        private void AddToWatchListGlobals__Click(object sender, EventArgs e)
        {
            AddToWatchListStack__Click(sender, e);
        }

        /// <summary>
        /// Removes the right-clicked entry from the watch list it was clicked in.
        /// </summary>
        private void WatchRemove__Click(object sender, EventArgs e)
        {
            try
            {
                ObjForm Temp_ObjForm = ObjFormManager_.GetCurrentForm();
                if (Temp_ObjForm == null || ORContextOver_ == null)
                {
                    return;
                }

                if (Temp_ObjForm.ObjectViewType_ == ObjectViewType.WATCHLIST)
                {
                    Temp_ObjForm.RemoveFromWatchlist(ORContextOver_);
                    ORContextOver_ = null;
                    Temp_ObjForm.Invalidate();
                }
            }
            catch (Exception ex)
            {
                LogComponent.logCritical(ex, ((MethodBase)System.Reflection.MethodInfo.GetCurrentMethod()).ToString());
                LogComponent.logStack(ex, "");
            }
        }

        /// <summary>
        /// Same rule for the globals menu.
        /// </summary>
        private void ObjView_CMS_Globals__VisibleChanged(object sender, EventArgs e)
        {
            if (ObjView_CMS_Globals_.Visible == false)
            {
                AssignNormalContextMenu();
            }
        }

        /// <summary>
        /// Same rule for the watch menu.
        /// </summary>
        private void ObjView_CMS_Watch__VisibleChanged(object sender, EventArgs e)
        {
            if (ObjView_CMS_Watch_.Visible == false)
            {
                AssignNormalContextMenu();
            }
        }

        /// <summary>
        /// Enter in the toolbar's watch-list box adds the variable of that name to the watch
        /// lists and empties the box.
        /// </summary>
        private void toolStripTextBox1_KeyDown(object sender, KeyEventArgs e)
        {
            try
            {
                if (e.KeyCode != Keys.Enter)
                {
                    return;
                }

                e.SuppressKeyPress = true;
                AddToWatchListByName(toolStripTextBox1.Text);
                toolStripTextBox1.Text = string.Empty;
            }
            catch (Exception ex)
            {
                LogComponent.logCritical(ex, ((MethodBase)System.Reflection.MethodInfo.GetCurrentMethod()).ToString());
                LogComponent.logStack(ex, "");
            }
        }

        /// <summary>
        /// Each watch list looks the name up among its own globals, then its stack frames, and
        /// adds the first row of that name. A blank name, or one no view holds, adds nothing.
        /// </summary>
        public void AddToWatchListByName(string name)
        {
            try
            {
                name = (name == null) ? string.Empty : name.Trim();
                if (name.Length == 0)
                {
                    return;
                }

                foreach (ObjForm o in ObjFormManager_.ObjFormLst_)
                {
                    if (o.ObjectViewType_ != ObjectViewType.WATCHLIST)
                    {
                        continue;
                    }

                    ObjectRow or = FindRowBySymbol(o.GlobalsMemTreeL_, name);
                    if (or == null)
                    {
                        or = FindRowBySymbol(o.StackMemTreeL_, name);
                    }

                    if (or != null)
                    {
                        o.AddToWatchlist(or);
                        o.Invalidate();
                    }
                }
            }
            catch (Exception ex)
            {
                LogComponent.logCritical(ex, ((MethodBase)System.Reflection.MethodInfo.GetCurrentMethod()).ToString());
                LogComponent.logStack(ex, "");
            }
        }

        private ObjectRow FindRowBySymbol(System.Collections.Generic.List<MemoryView> mvL, string name)
        {
            foreach (MemoryView mv in mvL)
            {
                if (mv.MappedView_ == null)
                {
                    continue;
                }

                foreach (var kv in mv.MappedView_)
                {
                    if (kv.Value != null && kv.Value.Sd_ != null && kv.Value.Sd_.Symbol_ == name)
                    {
                        return kv.Value;
                    }
                }
            }
            return null;
        }

        /// <summary>
        /// Shows the stack meter window at pt in the current object view's coordinates, or only
        /// prepares it (owner, values) when show is false. IgVisible_ follows.
        /// </summary>
        public void InvokeIggyStackForm(Point pt, bool show)
        {
            try
            {
                if (IggyStackForm_ == null)
                {
                    return;
                }

                if (IggyStackForm_.Owner == null)
                {
                    IggyStackForm_.Owner = this;
                }
                IggyStackForm_.StartPosition = FormStartPosition.Manual;
                IggyStackForm_.SetAllStackParameters(StackMeter_);

                IgVisible_ = show;
                if (show)
                {
                    ObjForm of = ObjFormManager_.GetCurrentForm();
                    Point ptScreen = (of != null) ? of.PointToScreen(pt) : PointToScreen(pt);
                    IggyStackForm_.SetLocation(ptScreen);
                    IggyStackForm_.Show();
                    IggyStackForm_.BringToFront();
                    IggyStackForm_.Invalidate();
                }
                else
                {
                    IggyStackForm_.Hide();
                }
            }
            catch (Exception ex)
            {
                LogComponent.logCritical(ex, MethodBase.GetCurrentMethod().ToString());
                LogComponent.logStack(ex, "");
            }
        }
    }
}
