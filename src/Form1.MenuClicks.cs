/*
 * Handles the main window's menu and context-menu clicks: expanding or collapsing the console and
 * project panes, opening and closing editor tabs, and driving the object views that
 * ObjFormManager_ holds. Most object-view actions first fetch the current ObjForm and return
 * quietly when there is none. They then act on whatever lies under that form's stored right-click
 * point, RButtonDownPt_. Display settings such as pointer style and data radix are kept on Form1,
 * copied onto every ObjForm in ObjFormLst_, and each view is invalidated so it repaints. The
 * type-specific context menus hand control back to the normal menu through AssignNormalContextMenu
 * when they hide, and most handlers log exceptions through LogComponent and swallow them.
 */
using System;
using System.Windows.Forms;
using QlmLicenseLib;
using System.Reflection;

namespace TelnoNia
{
    public partial class Form1 : System.Windows.Forms.Form
    {
        /// <summary>
        /// Expands the console message tab only from the SHUT state. A click while the tab is
        /// EXPANDED, or in any other TabState, does nothing, so repeated clicks are harmless.
        /// </summary>
        private void ConsoleExpPanel1Expand__Click(System.Object sender, System.EventArgs e)
        {
            try
            {
                if (TabUserMessages_.TabState_ == TabState.SHUT)
                {
                    this.ExpandUserTab(false);
                }
            }
            catch (Exception ex)
            {
                // The shared error pattern: the running method's signature is logged as context,
                // then the stack trace. The exception is not rethrown, so a failed menu action
                // returns normally to the message loop instead of ending the event dispatch.
                LogComponent.logCritical(ex, ((MethodBase)MethodInfo.GetCurrentMethod()).ToString());
                LogComponent.logStack(ex, "");
                
            }
           
        }

        /// <summary>
        /// Mirror of the expand handler: it collapses the console tab only when it is currently
        /// EXPANDED, so a click on an already shut tab is a no-op.
        /// </summary>
        private void ConsoleExpPanel1Collapse__Click(System.Object sender, System.EventArgs e)
        {
            try
            {
                if (TabUserMessages_.TabState_ == TabState.EXPANDED)
                {
                    CollapseUserTab();
                }
            }
            catch(Exception ex)
            {
                LogComponent.logCritical(ex, ((MethodBase)MethodInfo.GetCurrentMethod()).ToString());
                LogComponent.logStack(ex, "");
            }
            
        }

        /// <summary>
        /// Expands the project window, guarded on ProjWin_'s own state field rather than the
        /// console tab's. Only a SHUT project window is expanded.
        /// </summary>
        private void EditorProjPanel1Expand__Click(object sender, System.EventArgs e)
        {
            try
            {
                if (ProjWin_.ProjWinTabState_ == TabState.SHUT)
                {
                    this.ExpandProjWindow();
                }
            }
            catch(Exception ex)
            {
                LogComponent.logCritical(ex, ((MethodBase)MethodInfo.GetCurrentMethod()).ToString());
                LogComponent.logStack(ex, "");
            }
            
        }

        /// <summary>
        /// Collapses the project window only from EXPANDED. This keeps the expand and collapse
        /// calls paired, so neither runs twice in a row from these menu items.
        /// </summary>
        private void EditorProjPanel1Collapse__Click(System.Object sender, System.EventArgs e)
        {
            try
            {
                if (ProjWin_.ProjWinTabState_ == TabState.EXPANDED)
                {
                    CollapseProjWindow();
                }
            }
            catch (Exception ex)
            {
                LogComponent.logCritical(ex, ((MethodBase)MethodInfo.GetCurrentMethod()).ToString());
                LogComponent.logStack(ex, "");
            }
            
        }

        /// <summary>
        /// Opens a new editor tab through TCM_. The argument list is identical to the one in
        /// SplitEditorAndProjPanel2New__Click, so both menu entries create the same kind of tab,
        /// and a change to one call should be matched in the other.
        /// </summary>
        private void EditorTabControlNew__Click(System.Object sender, System.EventArgs e)
        {
            try
            {
                try
                {
                    TCM_.AddNewTab(true, null, false, true, false);
                }
                catch (Exception ex)
                {
                    LogComponent.logCritical(ex, (MethodBase.GetCurrentMethod()).ToString());
                    LogComponent.logStack(ex, "");
                }
            }
            catch (Exception ex)
            {
                LogComponent.logCritical(ex, (MethodBase.GetCurrentMethod()).ToString());
                LogComponent.logStack(ex, "");
            }
        }

        private void EditorTabControlClose__Click(object sender, System.EventArgs e)
        {
            try
            {
                try
                {
                    // The selected index is captured once before removal, so the selection change
                    // that RemoveTab may cause cannot alter which tab is targeted.
                    int i = TCM_.ScinTab_.SelectedIndex;

                    // RemoveTab is only reached when the captured index is below the current tab
                    // count. For example, with three tabs and index 2 selected, 3 > 2 holds and
                    // the third tab is removed.
                    if (TCM_.ScinTab_.TabCount > i)
                    {
                        TCM_.RemoveTab(i);
                    }

                }
                catch (Exception ex)
                {
                    LogComponent.logCritical(ex, ((MethodBase)System.Reflection.MethodInfo.GetCurrentMethod()).ToString());
                    LogComponent.logStack(ex, "");
                }
            }
            catch (Exception ex)
            {
                LogComponent.logCritical(ex, ((MethodBase)System.Reflection.MethodInfo.GetCurrentMethod()).ToString());
                LogComponent.logStack(ex, "");
            }
        }

        /// <summary>
        /// Second entry point for a new editor tab, from the split editor/project panel menu. It
        /// makes the same AddNewTab call as EditorTabControlNew__Click.
        /// </summary>
        private void SplitEditorAndProjPanel2New__Click(System.Object sender, System.EventArgs e)
        {
            try
            {
                try
                {
                    TCM_.AddNewTab(true, null, false, true, false);
                }
                catch (Exception ex)
                {
                    LogComponent.logCritical(ex, System.Reflection.MethodBase.GetCurrentMethod().ToString());
                    LogComponent.logStack(ex, "");
                }
            }
            catch (Exception ex)
            {
                LogComponent.logCritical(ex, System.Reflection.MethodBase.GetCurrentMethod().ToString());
                LogComponent.logStack(ex, "");
            }
        }

        /// <summary>
        /// Same close-tab logic as EditorTabControlClose__Click, wrapped in a single try instead of
        /// two. The index is read from ScinTab_ before RemoveTab runs, and the tab count bounds it.
        /// </summary>
        private void SplitEditorAndProjPanel2Close__Click(object sender, System.EventArgs e)
        {
            try
            {
                int i = TCM_.ScinTab_.SelectedIndex;

                if (TCM_.ScinTab_.TabCount > i)
                {
                    TCM_.RemoveTab(i);
                }

            }
            catch (Exception ex)
            {
                LogComponent.logCritical(ex, ((MethodBase)System.Reflection.MethodInfo.GetCurrentMethod()).ToString());
                LogComponent.logStack(ex, "");
            }
        }

        /// <summary>
        /// Shows the object view side of splitEditAndObj by un-collapsing its second panel.
        /// </summary>
        private void SplitEditorAndProjPanel2ShowObjView__Click(object sender, System.EventArgs e)
        {
            try
            {
                this.splitEditAndObj.Panel2Collapsed = false;
                // The editor is resized after the panel becomes visible, so its layout is computed
                // against the space that is left.
                ResizeEditor();
            }
            catch (Exception ex)
            {
                LogComponent.logCritical(ex, ((MethodBase)System.Reflection.MethodInfo.GetCurrentMethod()).ToString());
                LogComponent.logStack(ex, "");
            }
        }

        /// <summary>
        /// Runs when the object view context menu is shown or hidden and sets which items are
        /// enabled from the current form's pop state. With no current ObjForm nothing changes.
        /// </summary>
        private void ContextMenuStrip_VisibleChanged(System.Object sender, System.EventArgs e)
        {
            try
            {
                ObjForm Temp_ObjForm = ObjFormManager_.GetCurrentForm();
                if (Temp_ObjForm != null)
                {
                    // Items 1 and 2 are addressed by position, not by reference, so reordering the
                    // menu changes which entries these lines toggle. In the IN state item 1 is
                    // disabled and item 2 enabled; PUSHED reverses this.
                    if (Temp_ObjForm.ObjViewPopState_ == ObjectViewPopState.IN)
                    {
                        Temp_ObjForm.ContextMenuStrip.Items[1].Enabled = false;
                        Temp_ObjForm.ContextMenuStrip.Items[2].Enabled = true;
                    }

                    if (Temp_ObjForm.ObjViewPopState_ == ObjectViewPopState.PUSHED)
                    {
                        Temp_ObjForm.ContextMenuStrip.Items[2].Enabled = false;
                        Temp_ObjForm.ContextMenuStrip.Items[1].Enabled = true;
                    }

                    // A second PUSHED test decides the four window operations. Its else branch
                    // runs for IN and for any other pop state, so only PUSHED disables them.
                    if (Temp_ObjForm.ObjViewPopState_ == ObjectViewPopState.PUSHED)
                    {
                        //push in state disable all operations
                        int j = Temp_ObjForm.ContextMenuStrip.Items.IndexOf(ObjectViewMinimize_);
                        // IndexOf returns -1 when the item is not on this form's menu. Each lookup
                        // is guarded, so a menu lacking one of the four items is skipped rather
                        // than indexed.
                        if (j != -1)
                        {
                            Temp_ObjForm.ContextMenuStrip.Items[j].Enabled = false;
                        }

                        j = Temp_ObjForm.ContextMenuStrip.Items.IndexOf(ObjectViewMaximize_);
                        if (j != -1)
                        {
                            Temp_ObjForm.ContextMenuStrip.Items[j].Enabled = false;
                        }

                        j = Temp_ObjForm.ContextMenuStrip.Items.IndexOf(ObjectViewRestore_);
                        if (j != -1)
                        {
                            Temp_ObjForm.ContextMenuStrip.Items[j].Enabled = false;
                        }

                        j = Temp_ObjForm.ContextMenuStrip.Items.IndexOf(ObjectViewMove_);
                        if (j != -1)
                        {
                            Temp_ObjForm.ContextMenuStrip.Items[j].Enabled = false;
                        }


                    }
                    else
                    {
                        //simple out view mode - allow all ops
                        int j = Temp_ObjForm.ContextMenuStrip.Items.IndexOf(ObjectViewMinimize_);
                        // Same four lookups as the PUSHED branch, with each item found re-enabled,
                        // so switching back from PUSHED restores minimize, maximize, restore and
                        // move.
                        if (j != -1)
                        {
                            Temp_ObjForm.ContextMenuStrip.Items[j].Enabled = true;
                        }

                        j = Temp_ObjForm.ContextMenuStrip.Items.IndexOf(ObjectViewMaximize_);
                        if (j != -1)
                        {
                            Temp_ObjForm.ContextMenuStrip.Items[j].Enabled = true;
                        }

                        j = Temp_ObjForm.ContextMenuStrip.Items.IndexOf(ObjectViewRestore_);
                        if (j != -1)
                        {
                            Temp_ObjForm.ContextMenuStrip.Items[j].Enabled = true;
                        }

                        j = Temp_ObjForm.ContextMenuStrip.Items.IndexOf(ObjectViewMove_);
                        if (j != -1)
                        {
                            Temp_ObjForm.ContextMenuStrip.Items[j].Enabled = true;
                        }

                       

                    }
                }
            }
            catch (Exception ex)
            {
                LogComponent.logCritical(ex, ((MethodBase)System.Reflection.MethodInfo.GetCurrentMethod()).ToString());
                LogComponent.logStack(ex, "");
            }
        } 

        /// <summary>
        /// Resets the dynamic memory view positions on the current object view. The same reset is
        /// reached from the string literal, vertical string, dynamic, stack and globals menus.
        /// </summary>
        private void ObjectViewAutoArrange__Click(System.Object sender, System.EventArgs e)
        {
            try
            {
                try
                {
                    ObjForm Temp_ObjForm = ObjFormManager_.GetCurrentForm();

                    if (Temp_ObjForm == null)
                    {
                        return;
                    }

                    Temp_ObjForm.ResetDynamicMemPositions();
                }
                catch (Exception ex)
                {
                    LogComponent.logCritical(ex, ((MethodBase)System.Reflection.MethodInfo.GetCurrentMethod()).ToString());
                    LogComponent.logStack(ex, "");
                }
            }
            catch(Exception ex)
            {
                LogComponent.logCritical(ex, ((MethodBase)MethodInfo.GetCurrentMethod()).ToString());
                LogComponent.logStack(ex, "");
            }
            
        }

        /// <summary>
        /// Flips the pointer display mode and pushes it to every open object view.
        /// </summary>
        private void ObjectViewPointers_Value__Click(System.Object sender, System.EventArgs e)
        {
            try
            {

                this.ShowPointerValuesAsArrow_ = !this.ShowPointerValuesAsArrow_;
                // The caption names the mode the next click will switch to, the opposite of the
                // one now active. After the flip sets ShowPointerValuesAsArrow_ to true, the item
                // reads "View Pointer Value As Address".
                this.ObjectViewPointers_Value_.Text = this.ShowPointerValuesAsArrow_ ? "View Pointer Value As Address" : "View Pointer Value As Arrow";

                //apply to all open object views
                foreach (ObjForm o in ObjFormManager_.ObjFormLst_)
                {
                    // Each view receives the Form1-level flag rather than toggling its own, so all
                    // views end in the same mode even if some previously disagreed.
                    o.ShowAllPointerValuesAsArrow_ = this.ShowPointerValuesAsArrow_;
                    // Invalidate queues a repaint, so the new pointer style shows without waiting
                    // for another redraw trigger.
                    o.Invalidate();
                }
            }
            catch (Exception ex)
            {
                LogComponent.logCritical(ex, (((MethodBase)System.Reflection.MethodInfo.GetCurrentMethod()).ToString()));
                LogComponent.logStack(ex, "");
            }
            
        }

        /// <summary>
        /// Sets decimal radix on Form1 and copies it to each open view. The hex, binary and octal
        /// handlers below differ only in the DataRadix value they store.
        /// </summary>
        private void ObjectViewDataRadixDec_Click(System.Object sender, System.EventArgs e)
        {
            try
            {
                this.ObjViewDataRadix_ = DataRadix.DECIMAL;

                //apply to all open object views
                foreach (ObjForm o in ObjFormManager_.ObjFormLst_)
                {
                    // The view's radix is assigned from the Form1 field just set, so Form1 and
                    // every listed view hold the same value after the loop.
                    o.DataRadix_ = this.ObjViewDataRadix_;
                    o.Invalidate();
                }
            }
            catch (Exception ex)
            {
                LogComponent.logCritical(ex, (((MethodBase)System.Reflection.MethodInfo.GetCurrentMethod()).ToString()));
                LogComponent.logStack(ex, "");
            }
        }

        private void ObjectViewDataRadixHex_Click(System.Object sender, System.EventArgs e)
        {
            try
            {
                this.ObjViewDataRadix_ = DataRadix.HEXIDECIMAL;

                //apply to all open object views
                foreach (ObjForm o in ObjFormManager_.ObjFormLst_)
                {
                    o.DataRadix_ = this.ObjViewDataRadix_;
                    o.Invalidate();
                }
            }
            catch (Exception ex)
            {
                LogComponent.logCritical(ex, (((MethodBase)System.Reflection.MethodInfo.GetCurrentMethod()).ToString()));
                LogComponent.logStack(ex, "");
            }
        }

        private void ObjectViewDataRadixBin_Click(System.Object sender, System.EventArgs e)
        {
            try
            {
                this.ObjViewDataRadix_ = DataRadix.BINARY;

                //apply to all open object views
                foreach (ObjForm o in ObjFormManager_.ObjFormLst_)
                {
                    o.DataRadix_ = this.ObjViewDataRadix_;
                    o.Invalidate();
                }
            }
            catch (Exception ex)
            {
                LogComponent.logCritical(ex, (((MethodBase)System.Reflection.MethodInfo.GetCurrentMethod()).ToString()));
                LogComponent.logStack(ex, "");
            }
        }

        private void ObjectViewDataRadixOct_Click(System.Object sender, System.EventArgs e)
        {
            try
            {
                this.ObjViewDataRadix_ = DataRadix.OCTAL;

                //apply to all open object views
                foreach (ObjForm o in ObjFormManager_.ObjFormLst_)
                {
                    o.DataRadix_ = this.ObjViewDataRadix_;
                    o.Invalidate();
                }
            }
            catch (Exception ex)
            {
                LogComponent.logCritical(ex, (((MethodBase)System.Reflection.MethodInfo.GetCurrentMethod()).ToString()));
                LogComponent.logStack(ex, "");
            }
        }

        /// <summary>
        /// Delegates to PopObjectView. Any exception is logged under this handler's signature.
        /// </summary>
        private void ObjectViewPopOut__Click(System.Object sender, System.EventArgs e)
        {
            try
            {
                this.PopObjectView();
            }
            catch (Exception ex)
            {
                LogComponent.logCritical(ex, ((MethodBase)System.Reflection.MethodInfo.GetCurrentMethod()).ToString());
                LogComponent.logStack(ex, "");
            }
            
        }

        /// <summary>
        /// Delegates to PushObjView, the counterpart of the pop-out handler above.
        /// </summary>
        private void ObjectViewPushIn__Click(System.Object sender, System.EventArgs e)
        {
            try
            {
                this.PushObjView();
            }
            catch (Exception ex)
            {
                LogComponent.logCritical(ex, ((MethodBase)System.Reflection.MethodInfo.GetCurrentMethod()).ToString());
                LogComponent.logStack(ex, "");
            }
        }

        private void ObjectViewMove__Click(System.Object sender, System.EventArgs e)
        {
        }

        /// <summary>
        /// Returns the current object view window to normal size. It needs a current form and does
        /// nothing when none exists.
        /// </summary>
        private void ObjectViewRestore__Click(System.Object sender, System.EventArgs e)
        {
            try
            {
                ObjForm Temp_ObjForm = ObjFormManager_.GetCurrentForm();
                if (Temp_ObjForm == null)
                {
                    return;
                }

                Temp_ObjForm.WindowState = FormWindowState.Normal;
            }
             catch (Exception ex)
            {
                LogComponent.logCritical(ex, ((MethodBase)System.Reflection.MethodInfo.GetCurrentMethod()).ToString());
                LogComponent.logStack(ex, "");
            }
        }

        /// <summary>
        /// Minimizes the current object view window through its WindowState. It returns early when
        /// there is no current form.
        /// </summary>
        private void ObjectViewMinimize__Click(System.Object sender, System.EventArgs e)
        {
            try
            {
                ObjForm Temp_ObjForm = ObjFormManager_.GetCurrentForm();
                if (Temp_ObjForm == null)
                {
                    return;
                }

                Temp_ObjForm.WindowState = FormWindowState.Minimized;
            }
            catch (Exception ex)
            {
                LogComponent.logCritical(ex, ((MethodBase)System.Reflection.MethodInfo.GetCurrentMethod()).ToString());
                LogComponent.logStack(ex, "");
            }
            
        }

        /// <summary>
        /// Maximizes the current object view window. Restore, minimize and maximize all act only on
        /// the form returned by GetCurrentForm.
        /// </summary>
        private void ObjectViewMaximize__Click(System.Object sender, System.EventArgs e)
        {
            try
            {
                ObjForm Temp_ObjForm = ObjFormManager_.GetCurrentForm();
                if (Temp_ObjForm == null)
                {
                    return;
                }

                Temp_ObjForm.WindowState = FormWindowState.Maximized;
            }
             catch (Exception ex)
            {
                LogComponent.logCritical(ex, ((MethodBase)System.Reflection.MethodInfo.GetCurrentMethod()).ToString());
                LogComponent.logStack(ex, "");
            }
        }

        /// <summary>
        /// Asks the current object view to restore its zoom scale. It does nothing without a
        /// current form.
        /// </summary>
        private void ObjectViewRestoreZoom__Click(object sender, System.EventArgs e)
        {
            try
            {
                ObjForm Temp_ObjForm = ObjFormManager_.GetCurrentForm();
                if (Temp_ObjForm == null)
                {
                    return;
                }

                Temp_ObjForm.RestoreZoomScale();
            }
            catch (Exception ex)
            {
                LogComponent.logCritical(ex, ((MethodBase)System.Reflection.MethodInfo.GetCurrentMethod()).ToString());
                LogComponent.logStack(ex, "");
            }
        }

        private void ObjectViewClose__Click(System.Object sender, System.EventArgs e)
        {
            // The current-form lookup and the layout steps below sit outside any try block. Only
            // the push-in call is guarded and logged.
            ObjForm Temp_ObjForm = ObjFormManager_.GetCurrentForm();
            if (Temp_ObjForm == null)
            {
                return;
            }

            // A popped-out view (IN state) is pushed back first, so the layout collapse below
            // applies to a view docked in the main window.
            if (Temp_ObjForm.ObjViewPopState_ == ObjectViewPopState.IN)
            {
                try
                {
                    PushObjView();
                }
                catch (Exception ex)
                {
                    LogComponent.logCritical(ex, ((MethodBase)System.Reflection.MethodInfo.GetCurrentMethod()).ToString());
                    LogComponent.logStack(ex, "");
                }
            }
            // With the FULL feature set the object view tabs are collapsed. Otherwise the object
            // side of splitEditAndObj is hidden directly.
            if (this.tcFeatures_ == TCFeatures.FULL)
            {
                this.CollapseObjectViewTabs();
            }
            else
            {

                this.splitEditAndObj.Panel2Collapsed = true;
            }

            // The editor is resized after either branch so it takes up the space the object view
            // gave up.
            ResizeEditor();

        }

        /// <summary>
        /// Auto-arranges the linked list in the current object view and then switches back to the
        /// normal context menu.
        /// </summary>
        public void AutoArrangeLinkedList__Click(object sender, EventArgs e)
        {
            try
            {
                ObjForm Temp_ObjForm = ObjFormManager_.GetCurrentForm();
                if (Temp_ObjForm == null)
                {
                    return;
                }


                Temp_ObjForm.AutoArrangeLinkedList();


                // The normal menu is restored after the arrange call returns. If
                // AutoArrangeLinkedList throws, this line is skipped and the exception is logged.
                AssignNormalContextMenu();
            }
            catch (Exception ex)
            {
                LogComponent.logCritical(ex, ((MethodBase)System.Reflection.MethodInfo.GetCurrentMethod()).ToString());
                LogComponent.logStack(ex, "");
            }
        }

        /// <summary>
        /// Toggles sync for the single linked list node under the stored right-click point.
        /// </summary>
        private void SyncLinkedListNode__Click(object sender, EventArgs e)
        {
           
            try
            {
                 ObjForm Temp_ObjForm = ObjFormManager_.GetCurrentForm();
                if (Temp_ObjForm == null)
                {
                    return;
                }

                // The node is looked up at RButtonDownPt_, the point stored on the form, so the
                // action targets that stored point whatever the mouse position is by the time the
                // item is clicked.
                MemoryView MemView = Temp_ObjForm.IsPointInOrderedMemoryView(
                    Temp_ObjForm.RButtonDownPt_);

                if (MemView != null)
                {
                    // The node's own SyncWithCurrentlyMovingView_ flag chooses the action: an
                    // unsynced node is synced and a synced node is unsynced, so the same item
                    // works as an on/off switch.
                    if (!MemView.SyncWithCurrentlyMovingView_)
                    {
                        Temp_ObjForm.SyncLinkedListNode(MemView);
                    }
                    else
                    {
                        Temp_ObjForm.RemoveLinkedListSync(MemView);
                    }
                }
            }
            catch (Exception ex)
            {
                LogComponent.logCritical(ex, ((MethodBase)System.Reflection.MethodInfo.GetCurrentMethod()).ToString());
                LogComponent.logStack(ex, "");
            }
           

        }

        /// <summary>
        /// Toggles sync for all linked list nodes, but the clicked node decides the direction.
        /// </summary>
        private void SyncAllLinkedListNodes__Click(object sender, EventArgs e)
        {
            try
            {
                 ObjForm Temp_ObjForm = ObjFormManager_.GetCurrentForm();
                if (Temp_ObjForm == null)
                {
                    return;
                }

                MemoryView MemView = Temp_ObjForm.IsPointInOrderedMemoryView(
                    Temp_ObjForm.RButtonDownPt_);

                if (MemView != null)
                {
                    // If the node under the right-click point is unsynced, every node is synced;
                    // if it is already synced, all sync is removed. The result depends on the
                    // clicked node, not on the state of the rest.
                    if (!MemView.SyncWithCurrentlyMovingView_)
                    {
                        Temp_ObjForm.SyncAllLinkedListNodes();
                    }
                    else
                    {
                        Temp_ObjForm.RemoveAllLinkedListSync();
                    }
                }
              
            }
            catch (Exception ex)
            {
                LogComponent.logCritical(ex, ((MethodBase)System.Reflection.MethodInfo.GetCurrentMethod()).ToString());
                LogComponent.logStack(ex, "");
            }
        }

        /// <summary>
        /// Once the linked list context menu hides, the normal object view menu is put back, so the
        /// special menu only lasts for one right-click.
        /// </summary>
        private void ObjView_CMS_LL__VisibleChanged(object sender, EventArgs e)
        {
            try
            {
                if (ObjView_CMS_LL_.Visible == false)
                {
                    AssignNormalContextMenu();
                }
            }
            catch (Exception ex)
            {
                LogComponent.logCritical(ex, ((MethodBase)System.Reflection.MethodInfo.GetCurrentMethod()).ToString());
                LogComponent.logStack(ex, "");
            }
        }

        
        /// <summary>
        /// The string literal menu's auto-arrange item uses the same dynamic memory position reset
        /// as the other auto-arrange handlers.
        /// </summary>
        private void StringLitAutoArrange__Click(object sender, EventArgs e)
        {
            try
            {
                try
                {
                    ObjForm Temp_ObjForm = ObjFormManager_.GetCurrentForm();

                    if (Temp_ObjForm == null)
                    {
                        return;
                    }

                    Temp_ObjForm.ResetDynamicMemPositions();
                }
                catch (Exception ex)
                {
                    LogComponent.logCritical(ex, ((MethodBase)System.Reflection.MethodInfo.GetCurrentMethod()).ToString());
                    LogComponent.logStack(ex, "");
                }
            }
            catch(Exception ex)
            {
                LogComponent.logCritical(ex, ((MethodBase)System.Reflection.MethodInfo.GetCurrentMethod()).ToString());
                LogComponent.logStack(ex, "");
            }
            
        }

        /// <summary>
        /// Switches string display to ASCII. VertStringViewAscii__Click makes the same call, so
        /// horizontal and vertical string menus share one behaviour.
        /// </summary>
        private void StringLitViewAscii__Click(object sender, EventArgs e)
        {
            try
            {
                ChangeToAscii();
            }
            catch (Exception ex)
            {
                LogComponent.logCritical(ex, ((MethodBase)System.Reflection.MethodInfo.GetCurrentMethod()).ToString());
                LogComponent.logStack(ex, "");
            }
        }

        /// <summary>
        /// Switches string display to characters, the same call as VertStringViewChar__Click.
        /// </summary>
        private void StringLitViewChar__Click(object sender, EventArgs e)
        {
            try
            {
                ChangeToChar();
            }
            catch (Exception ex)
            {
                LogComponent.logCritical(ex, ((MethodBase)System.Reflection.MethodInfo.GetCurrentMethod()).ToString());
                LogComponent.logStack(ex, "");
            }
        }

        /// <summary>
        /// Applies the ASCII view to all strings through ChangeToViewAllAscii, shared with the
        /// vertical string menu.
        /// </summary>
        private void StringLitViewAllAscii__Click(object sender, EventArgs e)
        {
             try
            {
                ChangeToViewAllAscii();
            }
            catch (Exception ex)
            {
                LogComponent.logCritical(ex, ((MethodBase)System.Reflection.MethodInfo.GetCurrentMethod()).ToString());
                LogComponent.logStack(ex, "");
            }
        }

        /// <summary>
        /// Applies the character view to all strings, shared with VertStringViewAllChar__Click.
        /// </summary>
        private void StringLitViewAllChar__Click(object sender, EventArgs e)
        {
            try
            {
                ChangeToViewAllChar();
            }
            catch (Exception ex)
            {
                LogComponent.logCritical(ex, ((MethodBase)System.Reflection.MethodInfo.GetCurrentMethod()).ToString());
                LogComponent.logStack(ex, "");
            }
        }

        private void AddToWatchListString__Click(object sender, EventArgs e)
        {
           
        }

        /// <summary>
        /// Opens the array form for the memory view under the stored right-click point.
        /// IsMouseOverMemoryView also reports through the ref flag whether the point is on a wide
        /// handle, but that flag is not read afterwards.
        /// </summary>
        private void StringLitShowElements__Click(object sender, EventArgs e)
        {
            try
            {
                try
                {
                    bool IsOnWideHandle = false;
                    ObjForm Temp_ObjForm = ObjFormManager_.GetCurrentForm();
                    if (Temp_ObjForm == null)
                    {
                        return;
                    }

                    MemoryView SearchMemoryView = Temp_ObjForm.IsMouseOverMemoryView(Temp_ObjForm.RButtonDownPt_,
                        ref IsOnWideHandle);

                    // Only DYNAMIC memory views continue. Any other view type returns without
                    // opening a form.
                    if (SearchMemoryView.MemoryViewType_ != MemoryViewType.DYNAMIC)
                    {
                        return;
                    }

                    DynamicMemoryView DynMemView = (DynamicMemoryView)SearchMemoryView;

                    if (DynMemView != null)
                    {
                        // The dynamic view's Tree_ is passed together with the right-click point,
                        // so the array form is built from that view's tree.
                        Temp_ObjForm.InvokeArrayForm(DynMemView.Tree_, "Test",
                            Temp_ObjForm.RButtonDownPt_);
                    }
                }
                catch (Exception ex)
                {
                    LogComponent.logCritical(ex, ((MethodBase)System.Reflection.MethodInfo.GetCurrentMethod()).ToString());
                    LogComponent.logStack(ex, "");
                }
            }
            catch (Exception ex)
            {
                LogComponent.logCritical(ex, ((MethodBase)System.Reflection.MethodInfo.GetCurrentMethod()).ToString());
                LogComponent.logStack(ex, "");
            }
        }

        /// <summary>
        /// Shows all string data. There is no try here, so exceptions from ShowAllStringData are
        /// not logged by this handler.
        /// </summary>
        private void StringLitShowAllData__Click(object sender, EventArgs e)
        {
            ShowAllStringData();
        }

        /// <summary>
        /// Switches to horizontal string layout, the same call the vertical string menu makes.
        /// </summary>
        private void StringLitViewHorizontal__Click(object sender, EventArgs e)
        {
            ShowHorizontalStringData();
        }

        /// <summary>
        /// Restores the normal context menu when the string literal menu hides. This works like the
        /// linked list and vertical string menus.
        /// </summary>
        private void ObjView_CMS_StringLits_VisibleChanged(object sender, EventArgs e)
        {
            try
            {
                if (ObjView_CMS_StringLits_.Visible == false)
                {
                    AssignNormalContextMenu();
                }
            }
            catch (Exception ex)
            {
                LogComponent.logCritical(ex, ((MethodBase)System.Reflection.MethodInfo.GetCurrentMethod()).ToString());
                LogComponent.logStack(ex, "");
            }
        }

        /// <summary>
        /// Auto-arrange for the vertical string menu: the same position reset on the current object
        /// view.
        /// </summary>
        private void VertStringAutoArrange__Click(object sender, EventArgs e)
        {
            try
            {
                ObjForm Temp_ObjForm = ObjFormManager_.GetCurrentForm();

                if (Temp_ObjForm == null)
                {
                    return;
                }

                Temp_ObjForm.ResetDynamicMemPositions();
            }
            catch (Exception ex)
            {
                LogComponent.logCritical(ex, ((MethodBase)System.Reflection.MethodInfo.GetCurrentMethod()).ToString());
                LogComponent.logStack(ex, "");
            }
        }

        /// <summary>
        /// Hides of the vertical string menu hand back to the normal menu. Unlike the string
        /// literal version, this has no try block.
        /// </summary>
        private void ObjView_CMS_VerticalString_VisibleChanged(object sender, EventArgs e)
        {
            if (ObjView_CMS_VerticalString.Visible == false)
            {
                AssignNormalContextMenu();
            }
        }

        private void VertStringViewAscii__Click(object sender, EventArgs e)
        {
            try
            {
                ChangeToAscii();
            }
            catch (Exception ex)
            {
                LogComponent.logCritical(ex, ((MethodBase)System.Reflection.MethodInfo.GetCurrentMethod()).ToString());
                LogComponent.logStack(ex, "");
            }

        }

        private void VertStringViewAllAscii__Click(object sender, EventArgs e)
        {
            try
            {
                ChangeToViewAllAscii();
            }
            catch (Exception ex)
            {
                LogComponent.logCritical(ex, ((MethodBase)System.Reflection.MethodInfo.GetCurrentMethod()).ToString());
                LogComponent.logStack(ex, "");
            }
        }

        private void VertStringViewChar__Click(object sender, EventArgs e)
        {
            try
            {
                ChangeToChar();
            }
            catch (Exception ex)
            {
                LogComponent.logCritical(ex, ((MethodBase)System.Reflection.MethodInfo.GetCurrentMethod()).ToString());
                LogComponent.logStack(ex, "");
            }

        }

        private void VertStringViewAllChar__Click(object sender, EventArgs e)
        {
            try
            {
                ChangeToViewAllChar();
            }
            catch (Exception ex)
            {
                LogComponent.logCritical(ex, ((MethodBase)System.Reflection.MethodInfo.GetCurrentMethod()).ToString());
                LogComponent.logStack(ex, "");
            }
        }

        private void VertStringShowAllData__Click(object sender, EventArgs e)
        {
            ShowAllStringData();
        }

        private void VertStringViewHorizontal__Click(object sender, EventArgs e)
        {
            ShowHorizontalStringData();
        }

        /// <summary>
        /// Same array-form logic as StringLitShowElements__Click, with one try level. Only DYNAMIC
        /// memory views under RButtonDownPt_ open the form.
        /// </summary>
        private void VertStringShowElements__Click(object sender, EventArgs e)
        {
            try
            {
                bool IsOnWideHandle = false;
                ObjForm Temp_ObjForm = ObjFormManager_.GetCurrentForm();
                if (Temp_ObjForm == null)
                {
                    return;
                }

                MemoryView SearchMemoryView = Temp_ObjForm.IsMouseOverMemoryView(Temp_ObjForm.RButtonDownPt_,
                    ref IsOnWideHandle);

                if (SearchMemoryView.MemoryViewType_ != MemoryViewType.DYNAMIC)
                {
                    return;
                }

                DynamicMemoryView DynMemView = (DynamicMemoryView)SearchMemoryView;

                if (DynMemView != null)
                {
                    Temp_ObjForm.InvokeArrayForm(DynMemView.Tree_, "Test",
                        Temp_ObjForm.RButtonDownPt_);
                }
            }
            catch (Exception ex)
            {
                LogComponent.logCritical(ex, ((MethodBase)System.Reflection.MethodInfo.GetCurrentMethod()).ToString());
                LogComponent.logStack(ex, "");
            }
        }

        /// <summary>
        /// Pins the current memory view on the current object view. It makes the same call as
        /// Pin__Click and StackPinView__Click.
        /// </summary>
        private void VertStringPin__Click(object sender, EventArgs e)
        {
            ObjForm Temp_ObjForm = ObjFormManager_.GetCurrentForm();
            if (Temp_ObjForm == null)
            {
                return;
            }

            Temp_ObjForm.PinMemoryView();
        }
        
        /// <summary>
        /// Searches the ordered memory tree list at the right-click point; the returned view is not
        /// used by this handler.
        /// </summary>
        private void DynHide__Click(object sender, EventArgs e)
        {
            ObjForm Temp_ObjForm = ObjFormManager_.GetCurrentForm();
            if (Temp_ObjForm == null)
            {
                return;
            }

            Temp_ObjForm.SearchOrderedMemList(Temp_ObjForm.RButtonDownPt_, 
                Temp_ObjForm.OrderedMemTreeL_);
        }

        /// <summary>
        /// Auto-arrange for the dynamic memory menu: the same reset of dynamic memory positions.
        /// </summary>
        private void DynAutoArrange__Click(System.Object sender, System.EventArgs e)
        {
            try
            {
                ObjForm Temp_ObjForm = ObjFormManager_.GetCurrentForm();

                if (Temp_ObjForm == null)
                {
                    return;
                }

                Temp_ObjForm.ResetDynamicMemPositions();
            }
            catch (Exception ex)
            {
                LogComponent.logCritical(ex, ((MethodBase)System.Reflection.MethodInfo.GetCurrentMethod()).ToString());
                LogComponent.logStack(ex, "");
            }
            
        }
        /// <summary>
        /// Once the dynamic memory menu hides, the normal context menu is reassigned.
        /// </summary>
        private void ObjView_CMS_DynMem__VisibleChanged(object sender, EventArgs e)
        {
            if (ObjView_CMS_DynMem_.Visible == false)
            {
                AssignNormalContextMenu();
            }
        }

        /// <summary>
        /// Public pin handler, identical in effect to the vertical string and stack pin handlers.
        /// </summary>
        public void Pin__Click(object sender, EventArgs e)
        {
            ObjForm Temp_ObjForm = ObjFormManager_.GetCurrentForm();
            if (Temp_ObjForm == null)
            {
                return;
            }

            Temp_ObjForm.PinMemoryView();
        }

        /// <summary>
        /// Brings the memory view under the right-click point to the front. The search result goes
        /// straight to MemBringToFront.
        /// </summary>
        private void DynBringToFront__Click(object sender, EventArgs e)
        {
            try
            {
                try
                {
                    try
                    {
                        ObjForm Temp_ObjForm = ObjFormManager_.GetCurrentForm();
                        if (Temp_ObjForm == null)
                        {
                            return;
                        }

                        // SearchOrderedMemList looks through OrderedMemTreeL_ for the view at
                        // RButtonDownPt_. Its result is passed on without a null check, unlike
                        // DynAddToCurrentGroup__Click.
                        Temp_ObjForm.MemBringToFront(Temp_ObjForm.SearchOrderedMemList(Temp_ObjForm.RButtonDownPt_,
                            Temp_ObjForm.OrderedMemTreeL_));
                    }
                    catch (Exception ex)
                    {
                        LogComponent.logCritical(ex, ((MethodBase)System.Reflection.MethodInfo.GetCurrentMethod()).ToString());
                        LogComponent.logStack(ex, "");
                    }
                }
                catch (Exception ex)
                {
                    LogComponent.logCritical(ex, ((MethodBase)System.Reflection.MethodInfo.GetCurrentMethod()).ToString());
                    LogComponent.logStack(ex, "");
                }
            }
            catch (Exception ex)
            {
                LogComponent.logCritical(ex, ((MethodBase)System.Reflection.MethodInfo.GetCurrentMethod()).ToString());
                LogComponent.logStack(ex, "");
            }
        }

        /// <summary>
        /// Sends the memory view under the right-click point to the back, using the same lookup as
        /// the bring-to-front handler.
        /// </summary>
        private void DynSendToBack__Click(object sender, EventArgs e)
        {
            try
            {
                try
                {
                    try
                    {
                        ObjForm Temp_ObjForm = ObjFormManager_.GetCurrentForm();
                        if (Temp_ObjForm == null)
                        {
                            return;
                        }

                        Temp_ObjForm.MemSendToBack(Temp_ObjForm.SearchOrderedMemList(Temp_ObjForm.RButtonDownPt_,
                            Temp_ObjForm.OrderedMemTreeL_));
                    }
                    catch (Exception ex)
                    {
                        LogComponent.logCritical(ex, ((MethodBase)System.Reflection.MethodInfo.GetCurrentMethod()).ToString());
                        LogComponent.logStack(ex, ""); 
                    }
                }
                catch (Exception ex)
                {
                    LogComponent.logCritical(ex, ((MethodBase)System.Reflection.MethodInfo.GetCurrentMethod()).ToString());
                    LogComponent.logStack(ex, "");
                }
            }
            catch (Exception ex)
            {
                LogComponent.logCritical(ex, ((MethodBase)System.Reflection.MethodInfo.GetCurrentMethod()).ToString());
                LogComponent.logStack(ex, "");
            }
        }

        private void AddToWatchListDyn__Click(object sender, System.EventArgs e)
        {
            try
            {
                ObjForm Temp_ObjForm = ObjFormManager_.GetCurrentForm();
                if (Temp_ObjForm == null)
                {
                    return;
                }

              MessageBox.Show(this.ORContextOver_.Sd_.Symbol_);
            }
            catch (Exception ex)
            {
                LogComponent.logCritical(ex, ((MethodBase)System.Reflection.MethodInfo.GetCurrentMethod()).ToString());
                LogComponent.logStack(ex, "");
            }
        }

        /// <summary>
        /// Routes to ArrayClick, shared with the stack menu, which decides between the hovered
        /// object and its closest parent.
        /// </summary>
        private void DynArrayForm__Click(object sender, System.EventArgs e)
        {
            ArrayClick();
        }

        /// <summary>
        /// Adds the memory view under the right-click point to the current sync group.
        /// </summary>
        private void DynAddToCurrentGroup__Click(object sender, EventArgs e)
        {
            try
            {
                ObjForm Temp_ObjForm = ObjFormManager_.GetCurrentForm();

                if (Temp_ObjForm == null)
                {
                    return;
                }

                MemoryView SearchMemoryView = Temp_ObjForm.SearchOrderedMemList(
                    Temp_ObjForm.RButtonDownPt_, Temp_ObjForm.OrderedMemTreeL_);

                // SetMemViewToSync is only called when the search found a view, so a right-click
                // on empty space changes nothing.
                if (SearchMemoryView != null)
                {
                    Temp_ObjForm.SetMemViewToSync(SearchMemoryView);
                }
            }
            catch (Exception ex)
            {
                LogComponent.logCritical(ex,  ((MethodBase)System.Reflection.MethodInfo.GetCurrentMethod()).ToString());
                LogComponent.logStack(ex, "");
            }
           
        }

        /// <summary>
        /// Auto-arrange for the stack menu resets dynamic memory positions, the same as the other
        /// auto-arrange items.
        /// </summary>
        private void StackAutoArrange__Click(object sender, EventArgs e)
        {
            try
            {
                ObjForm Temp_ObjForm = ObjFormManager_.GetCurrentForm();

                if (Temp_ObjForm == null)
                {
                    return;
                }

                Temp_ObjForm.ResetDynamicMemPositions();
            }
            catch (Exception ex)
            {
                LogComponent.logCritical(ex, ((MethodBase)System.Reflection.MethodInfo.GetCurrentMethod()).ToString());
                LogComponent.logStack(ex, "");
            }
        }

        /// <summary>
        /// Adds the object under the context pointer, ORContextOver_, to every open watch list
        /// view.
        /// </summary>
        private void AddToWatchListStack__Click(object sender, EventArgs e)
        {
            try
            {
                try
                {
                    ObjForm Temp_ObjForm = ObjFormManager_.GetCurrentForm();
                    // The current form is checked but not used in the loop. When there is no
                    // current form, nothing is added to any watch list.
                    if (Temp_ObjForm == null)
                    {
                        return;
                    }

                    //add to every open watch list
                    foreach (ObjForm o in ObjFormManager_.ObjFormLst_)
                    {
                        // Only views whose type is WATCHLIST receive the object. With no watch
                        // list open the loop does nothing, and with two open each gets its own
                        // add.
                        if (o.ObjectViewType_ == ObjectViewType.WATCHLIST)
                        {
                            o.AddToWatchlist(ORContextOver_);
                            
                        }
                    }
                }
                catch (Exception ex)
                {
                    LogComponent.logCritical(ex, ((MethodBase)System.Reflection.MethodInfo.GetCurrentMethod()).ToString());
                    LogComponent.logStack(ex, "");
                }
            }
            catch (Exception ex)
            {
                LogComponent.logCritical(ex, ((MethodBase)System.Reflection.MethodInfo.GetCurrentMethod()).ToString());
                LogComponent.logStack(ex, "");
            }
            
        }

        /// <summary>
        /// Stack menu version of send-to-back, the same lookup and call as DynSendToBack__Click.
        /// </summary>
        private void StackSendToBack__Click(object sender, EventArgs e)
        {
            try
            {
                try
                {
                    try
                    {
                        ObjForm Temp_ObjForm = ObjFormManager_.GetCurrentForm();
                        if (Temp_ObjForm == null)
                        {
                            return;
                        }

                        Temp_ObjForm.MemSendToBack(Temp_ObjForm.SearchOrderedMemList(Temp_ObjForm.RButtonDownPt_,
                            Temp_ObjForm.OrderedMemTreeL_));
                    }
                    catch (Exception ex)
                    {
                        LogComponent.logCritical(ex, ((MethodBase)System.Reflection.MethodInfo.GetCurrentMethod()).ToString());
                        LogComponent.logStack(ex, "");
                    }
                }
                catch (Exception ex)
                {
                    LogComponent.logCritical(ex, ((MethodBase)System.Reflection.MethodInfo.GetCurrentMethod()).ToString());
                    LogComponent.logStack(ex, "");
                }
            }
            catch (Exception ex)
            {
                LogComponent.logCritical(ex, ((MethodBase)System.Reflection.MethodInfo.GetCurrentMethod()).ToString());
                LogComponent.logStack(ex, "");
            }
        }

        /// <summary>
        /// Stack menu version of bring-to-front, the same as DynBringToFront__Click.
        /// </summary>
        private void StackBringToFront__Click(object sender, EventArgs e)
        {
            try
            {
                try
                {
                    try
                    {
                        ObjForm Temp_ObjForm = ObjFormManager_.GetCurrentForm();
                        if (Temp_ObjForm == null)
                        {
                            return;
                        }

                        Temp_ObjForm.MemBringToFront(Temp_ObjForm.SearchOrderedMemList(Temp_ObjForm.RButtonDownPt_,
                            Temp_ObjForm.OrderedMemTreeL_));
                    }
                    catch (Exception ex)
                    {
                        LogComponent.logCritical(ex, ((MethodBase)System.Reflection.MethodInfo.GetCurrentMethod()).ToString());
                        LogComponent.logStack(ex, "");
                    }
                }
                catch (Exception ex)
                {
                    LogComponent.logCritical(ex, ((MethodBase)System.Reflection.MethodInfo.GetCurrentMethod()).ToString());
                    LogComponent.logStack(ex, "");
                }
            }
            catch (Exception ex)
            {
                LogComponent.logCritical(ex, ((MethodBase)System.Reflection.MethodInfo.GetCurrentMethod()).ToString());
                LogComponent.logStack(ex, "");
            }
        }

        /// <summary>
        /// Pins the memory view from the stack menu through the current object view.
        /// </summary>
        private void StackPinView__Click(object sender, EventArgs e)
        {
            ObjForm Temp_ObjForm = ObjFormManager_.GetCurrentForm();
            if (Temp_ObjForm == null)
            {
                return;
            }

            Temp_ObjForm.PinMemoryView();
        }

        /// <summary>
        /// Shares ArrayClick with the dynamic memory menu.
        /// </summary>
        private void StackArrayForm__Click(object sender, EventArgs e)
        {
            ArrayClick();
        }

        /// <summary>
        /// Opens the array form either for the right-clicked object or for its closest right
        /// parent, depending on the symbol index. It needs a current form, a context object and a
        /// memory view under RButtonDownPt_.
        /// </summary>
        private void ArrayClick()
        {
            try
            {
                bool IsOnWideHandle = false;
                ObjForm Temp_ObjForm = ObjFormManager_.GetCurrentForm();
                if (Temp_ObjForm == null)
                {
                    return;
                }

                // ORContextOver_ supplies the tree and symbol, so without it there is nothing to
                // open and the method returns.
                if (this.ORContextOver_ == null)
                {
                    return;
                }

                MemoryView SearchMemoryView = Temp_ObjForm.IsMouseOverMemoryView(Temp_ObjForm.RButtonDownPt_,
                    ref IsOnWideHandle);

                // The memory view found at the point is only used as a gate: the array form is
                // built from ORContextOver_, not from SearchMemoryView.
                if (SearchMemoryView != null)
                {
                    // When the context object's Sd_.Idx_ is -2, its own tree is opened. Any other
                    // index falls to the parent path below.
                    if (this.ORContextOver_.Sd_.Idx_ == -2)
                    {
                        //invoke array form on this object
                        Temp_ObjForm.InvokeArrayForm(this.ORContextOver_.Tree_, this.ORContextOver_.Sd_.Symbol_,
                            Temp_ObjForm.RButtonDownPt_);


                    }
                    else
                    {
                        //invoke array form for closest parent
                        Tree ParentTree = this.ORContextOver_.ClosestRightParent_;

                        // Without a closest right parent, or when that parent's index is not -2,
                        // no form opens. The form is titled with the child's symbol even when the
                        // parent's tree is used.
                        if (ParentTree != null)
                        {
                            if (ParentTree.Data_.Sd_.Idx_ == -2)
                            {
                                Temp_ObjForm.InvokeArrayForm(ParentTree, this.ORContextOver_.Sd_.Symbol_,
                                    Temp_ObjForm.RButtonDownPt_);
                            }
                        }
                    }
                }
            }
            catch (Exception ex)
            {
                LogComponent.logCritical(ex, ((MethodBase)System.Reflection.MethodInfo.GetCurrentMethod()).ToString());
                LogComponent.logStack(ex, "");
            }
        }

        /// <summary>
        /// Restores the normal context menu once the stack menu hides.
        /// </summary>
        private void ObjView_CMS_Stack__VisibleChanged(object sender, EventArgs e)
        {
            if (ObjView_CMS_Stack_.Visible == false)
            {
                AssignNormalContextMenu();
            }
        }

        /// <summary>
        /// Stack menu version of add-to-group: it syncs the found memory view and skips when the
        /// search returns null.
        /// </summary>
        private void StackAddToCurrentGroup__Click(object sender, EventArgs e)
        {
            try
            {
                ObjForm Temp_ObjForm = ObjFormManager_.GetCurrentForm();

                if (Temp_ObjForm == null)
                {
                    return;
                }

                MemoryView SearchMemoryView = Temp_ObjForm.SearchOrderedMemList(
                    Temp_ObjForm.RButtonDownPt_, Temp_ObjForm.OrderedMemTreeL_);

                if (SearchMemoryView != null)
                {
                    Temp_ObjForm.SetMemViewToSync(SearchMemoryView);
                }
            }
            catch (Exception ex)
            {
                LogComponent.logCritical(ex, ((MethodBase)System.Reflection.MethodInfo.GetCurrentMethod()).ToString());
                LogComponent.logStack(ex, "");
            }
        }

        /// <summary>
        /// Auto-arrange for the globals menu, the same dynamic memory position reset as the other
        /// menus.
        /// </summary>
        private void GlobalsAutoArrange__Click(object sender, EventArgs e)
        {
            try
            {
                ObjForm Temp_ObjForm = ObjFormManager_.GetCurrentForm();

                if (Temp_ObjForm == null)
                {
                    return;
                }

                Temp_ObjForm.ResetDynamicMemPositions();
            }
            catch (Exception ex)
            {
                LogComponent.logCritical(ex, ((MethodBase)System.Reflection.MethodInfo.GetCurrentMethod()).ToString());
                LogComponent.logStack(ex, "");
            }
        }
    }
}
