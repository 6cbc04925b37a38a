/*
 * Routes keyboard input into the Scintilla editor of the selected tab, and reads the word at the
 * caret back out of it. ProcessCmdKey offers each key first to the project tree flag, then to the
 * open call tip through ProcessCallTipKeys, then to the object view's declaration window. Only
 * then does its switch replay editing keys to the editor or run commands and the search form. A
 * chosen completion is inserted at the caret by AddScintillaText, which turns the string into one
 * byte per char with CreateStringByteArray and sends it as SCI_ADDTEXT. The GetCurrentWord
 * overloads read the caret's line as bytes and bound the word with FindStringWordEnd and
 * FindStringWordStart. Apart from UnHighlightAll, which walks every tab, editor calls go to
 * whichever tab is selected at the moment of the call.
 */
using System;
using System.Collections.Generic;
using System.Drawing;
using System.Windows.Forms;
using System.IO.Ports;
using System.Reflection;
using System.Security.Cryptography;

namespace TelnoNia
{
    public partial class Form1 : Form
    {
        #region DECLARATIONS
        #endregion DECLARATIONS

        #region DEBUGGING

        /// <summary>
        /// Clears marker numbers 4 and 5 from every line of every open tab's Scintilla window.
        /// SCI_MARKERDELETEALL takes the marker number in wParam; lParam is ignored.
        /// </summary>
        private void UnHighlightAll()
        {
            // The loop runs inside one delegate, so the whole walk over TabInfoL_ happens in a
            // single synchronous trip to the UI thread.
            MethodInvoker methodInvokerDelegate = delegate()
            {
                for (int i = 0; i < TCM_.TabInfoL_.Count; i++)
                {
                    FormSendMessage(TCM_.GetScinHandleAt(i), (uint)WindowsMessages.SCI_MARKERDELETEALL, (IntPtr)4, (IntPtr)4);
                    FormSendMessage(TCM_.GetScinHandleAt(i), (uint)WindowsMessages.SCI_MARKERDELETEALL, (IntPtr)5, (IntPtr)5);
                }
            };// while our problem below is because its extremely early in the form creation I think this is the fastest and safest way to walk through the entire loop
            try
            {
                // Invoke blocks until the delegate has run on the thread that owns the form. It
                // throws if the form's handle does not exist yet; that exception and any thrown
                // inside the loop are logged and dropped.
                this.Invoke(methodInvokerDelegate);
            } catch (Exception e) {
                LogComponent.logCritical(e, MethodBase.GetCurrentMethod().ToString());
                LogComponent.logStack(e, "");
            }
        }

        /// <summary>
        /// Removes marker numbers 4 and 5 from one line of the selected tab only. line is a
        /// zero-based Scintilla line index passed as wParam; the marker number goes in lParam.
        /// </summary>
        private void UnHighlightLine(int line)
        {
            MethodInvoker methodInvokerDelegate = delegate()
            {
                FormSendMessage(TCM_.GetSelectedScinHandle(), (uint)WindowsMessages.SCI_MARKERDELETE, (IntPtr)line, (IntPtr)4);
                FormSendMessage(TCM_.GetSelectedScinHandle(), (uint)WindowsMessages.SCI_MARKERDELETE, (IntPtr)line, (IntPtr)5);
            };
            try
            {
                this.Invoke(methodInvokerDelegate);
            }
            catch (Exception e)
            {
                LogComponent.logCritical(e, MethodBase.GetCurrentMethod().ToString());
                LogComponent.logStack(e, "");
            }
        }
        #endregion DEBUGGING

        #region KEYBINDINGS
        /// <summary>
        /// Returning true here consumes the key before the focused control sees it; returning false
        /// or falling to base lets normal dispatch continue. The three early checks are ordered:
        /// the tree flag, then the call tip, then the declaration window. A key taken by one of
        /// them never reaches the editor switch below.
        /// </summary>
        protected override bool ProcessCmdKey(ref Message msg, Keys keyData)
        {
            int VK_BACKSPACE = 0x08;
            int VK_TAB = 0x09;
            int VK_RETURN = 0x0D;
            int VK_DELETE = 0x2E;
            int VK_END = 0x23;
            int VK_HOME = 0x24;
            int VK_LEFT = 0x25;
            int VK_UP = 0x26;
            int VK_RIGHT = 0x27;
            int VK_DOWN = 0x28;

            // The project tree raises this flag for a key it has already acted on. The flag is
            // cleared here so it applies to one key only, and the key is consumed. Delete is the
            // one key that also triggers RemoveSource, so it never deletes editor text while the
            // tree claims it.
            if (ProjWin_.ProjTreeView_.KeyEventHandled_)
            {
                ProjWin_.ProjTreeView_.KeyEventHandled_ = false;
                if (keyData == Keys.Delete)
                {
                    ProjWin_.RemoveSource();
                }
                return true;
            }

            // The call tip comes before the switch so that Up, Down, Tab and Enter move or accept
            // the completion list instead of moving the caret. Keys it does not consume still
            // reach the switch below, even when it acted on them (Space closes the tip and is then
            // typed).
            if (ProcessCallTipKeys(keyData))
            {
                return true;
            }

            // While the object view's declaration window has focus in the FULL feature set, every
            // key is consumed here. None of the editor shortcuts below fire, and the base handler
            // never runs.
            if (tcFeatures_ == TCFeatures.FULL && (frmObjectView5 != null && (IntPtr)frmObjectView5.hWndCDecl_ == GetFocus()))
            {
                return true;
            }
            
            ScinTabPage tabPage;
            int start, end;

            // keyData includes the modifiers, so each case matches exactly one key combination.
            // Editing and navigation keys are replayed as WM_KEYDOWN/WM_KEYUP pairs to the
            // selected tab's Scintilla window whichever control has focus. A focused
            // CommandLineText keeps the key only where a case checks it: Up, Down, Enter and the
            // Shift arrows have no such check. Enter stays in the focused watch-list box.
            switch (keyData)
            {
                case Keys.Down:
                    FormSendMessage(TCM_.GetSelectedScinHandle(), (uint)WindowsMessages.WM_KEYDOWN, (IntPtr)VK_DOWN, IntPtr.Zero);
                    FormSendMessage(TCM_.GetSelectedScinHandle(), (uint)WindowsMessages.WM_KEYUP, (IntPtr)VK_DOWN, IntPtr.Zero);
                    return true;
                case Keys.Up:
                    FormSendMessage(TCM_.GetSelectedScinHandle(), (uint)WindowsMessages.WM_KEYDOWN, (IntPtr)VK_UP, IntPtr.Zero);
                    FormSendMessage(TCM_.GetSelectedScinHandle(), (uint)WindowsMessages.WM_KEYUP, (IntPtr)VK_UP, IntPtr.Zero);
                    return true;
                case Keys.Left:
                    if (CommandLineText.Focused) { return false; }
                    FormSendMessage(TCM_.GetSelectedScinHandle(), (uint)WindowsMessages.WM_KEYDOWN, (IntPtr)VK_LEFT, IntPtr.Zero);
                    FormSendMessage(TCM_.GetSelectedScinHandle(), (uint)WindowsMessages.WM_KEYUP, (IntPtr)VK_LEFT, IntPtr.Zero);
                    return true;
                case Keys.Right:
                    if (CommandLineText.Focused) { return false; }
                    FormSendMessage(TCM_.GetSelectedScinHandle(), (uint)WindowsMessages.WM_KEYDOWN, (IntPtr)VK_RIGHT, IntPtr.Zero);
                    FormSendMessage(TCM_.GetSelectedScinHandle(), (uint)WindowsMessages.WM_KEYUP, (IntPtr)VK_RIGHT, IntPtr.Zero);
                    return true;
                // IsTabPressed_ is set before the key is replayed, so anything reacting to the
                // editor's Tab handling can see that a Tab caused it.
                case Keys.Tab:
                    if (CommandLineText.Focused) { return false; }
                    tabPage = (ScinTabPage)TCM_.GetTabPageAt(TCM_.GetSelectedTabIndex());
                    tabPage.IsTabPressed_ = true;
                    FormSendMessage(TCM_.GetSelectedScinHandle(), (uint)WindowsMessages.WM_KEYDOWN, (IntPtr)VK_TAB, IntPtr.Zero);
                    FormSendMessage(TCM_.GetSelectedScinHandle(), (uint)WindowsMessages.WM_KEYUP, (IntPtr)VK_TAB, IntPtr.Zero);

                    // An empty begin/end undo pair right after the key closes off Scintilla's undo
                    // coalescing. Ctrl+Z then stops at this Tab instead of merging it with the
                    // typing around it.
                    FormSendMessage(TCM_.GetSelectedScinHandle(), (uint)WindowsMessages.SCI_BEGINUNDOACTION, IntPtr.Zero, IntPtr.Zero);
                    FormSendMessage(TCM_.GetSelectedScinHandle(), (uint)WindowsMessages.SCI_ENDUNDOACTION, IntPtr.Zero, IntPtr.Zero);
                    return true;
                // Unlike the other editing keys, Enter is left to the focused control only for
                // toolStripTextBox1. It is sent to the editor even while CommandLineText has
                // focus.
                case Keys.Enter:
                    if (toolStripTextBox1.Focused) { return false; }
                    FormSendMessage(TCM_.GetSelectedScinHandle(), (uint)WindowsMessages.WM_KEYDOWN, (IntPtr)VK_RETURN, IntPtr.Zero);
                    FormSendMessage(TCM_.GetSelectedScinHandle(), (uint)WindowsMessages.WM_KEYUP, (IntPtr)VK_RETURN, IntPtr.Zero);
                    // Same undo boundary as for Tab: the newline becomes its own undo step.
                    FormSendMessage(TCM_.GetSelectedScinHandle(), (uint)WindowsMessages.SCI_BEGINUNDOACTION, IntPtr.Zero, IntPtr.Zero);
                    FormSendMessage(TCM_.GetSelectedScinHandle(), (uint)WindowsMessages.SCI_ENDUNDOACTION, IntPtr.Zero, IntPtr.Zero);
                    return true;
                case Keys.Back:
                    if (CommandLineText.Focused){ return false; }
                    FormSendMessage(TCM_.GetSelectedScinHandle(), (uint)WindowsMessages.WM_KEYDOWN, (IntPtr)VK_BACKSPACE, IntPtr.Zero);
                    FormSendMessage(TCM_.GetSelectedScinHandle(), (uint)WindowsMessages.WM_KEYUP, (IntPtr)VK_BACKSPACE, IntPtr.Zero);
                    return true;
                case Keys.Delete:
                    if (CommandLineText.Focused) { return false; }
                    FormSendMessage(TCM_.GetSelectedScinHandle(), (uint)WindowsMessages.WM_KEYDOWN, (IntPtr)VK_DELETE, IntPtr.Zero);
                    FormSendMessage(TCM_.GetSelectedScinHandle(), (uint)WindowsMessages.WM_KEYUP, (IntPtr)VK_DELETE, IntPtr.Zero);
                    return true;
                case Keys.Home:
                    if (CommandLineText.Focused) { return false; }
                    FormSendMessage(TCM_.GetSelectedScinHandle(), (uint)WindowsMessages.WM_KEYDOWN, (IntPtr)VK_HOME, IntPtr.Zero);
                    FormSendMessage(TCM_.GetSelectedScinHandle(), (uint)WindowsMessages.WM_KEYUP, (IntPtr)VK_HOME, IntPtr.Zero);
                    return true;
                case Keys.End:
                    if (CommandLineText.Focused) { return false; }
                    FormSendMessage(TCM_.GetSelectedScinHandle(), (uint)WindowsMessages.WM_KEYDOWN, (IntPtr)VK_END, IntPtr.Zero);
                    FormSendMessage(TCM_.GetSelectedScinHandle(), (uint)WindowsMessages.WM_KEYUP, (IntPtr)VK_END, IntPtr.Zero);
                    return true;
                // The function keys call their handlers regardless of which control has focus.
                case Keys.F5:
                    Run_Code();
                    return true;
                case Keys.F6:
                    Restart_Code();
                    return true;
                case Keys.F8:// temporarily mapped to run mouse test
                    Run_Mouse_Test();
                    return true;
                case Keys.F9:
                    ToggleBreakpoint();
                    return true;
                case Keys.F10:
                    Step_Code();
                    return true;
                case Keys.F11:
                    Into_Code();
                    return true;
                case Keys.Control | Keys.O:
                    OpenFile();
                    return true;
                case Keys.Control | Keys.N:
                    CreateNewFile();
                    return true;
                case Keys.Control | Keys.S:
                    SaveCurrentlySelectedTab();
                    return true;
                // Ctrl+F seeds the search form with the word at the caret and opens it on tab
                // index 0. Owner is set after Show, so the form stays above this one and is
                // minimized and closed with it.
                case Keys.Control | Keys.F:
                    frmSearch_.SetWord2Search(GetCurrentWord());
                    frmSearch_.tabFind_.SelectedIndex = 0;
                    frmSearch_.SetSelectedTabPageDisplay();
                    frmSearch_.Show();
                    frmSearch_.BringToFront();
                    frmSearch_.Owner = this;
                    return true;
                // Ctrl+G opens tab index 2, resized to szeGotoTab_. It calls InitializeGoto
                // instead of seeding a search word.
                case Keys.Control | Keys.G:
                    frmSearch_.tabFind_.SelectedIndex = 2;
                    frmSearch_.Size = frmSearch_.szeGotoTab_;
                    frmSearch_.InitializeGoto();
                    frmSearch_.Show();
                    frmSearch_.BringToFront();
                    frmSearch_.Owner = this;
                    return true;
                // Ctrl+H is the Ctrl+F path on tab index 1, resized to szeReplaceTab_.
                case Keys.Control | Keys.H:
                    frmSearch_.SetWord2Search(GetCurrentWord());
                    frmSearch_.tabFind_.SelectedIndex = 1;
                    frmSearch_.SetSelectedTabPageDisplay();
                    frmSearch_.Size = frmSearch_.szeReplaceTab_;
                    frmSearch_.Show();
                    frmSearch_.BringToFront();
                    frmSearch_.Owner = this;
                    return true;
                // keyData carries the modifiers, so Shift+F5 lands here rather than in the plain
                // F5 case. Stop_Code is called with false.
                case Keys.F5 | Keys.Shift:
                    Stop_Code(false);
                    return true;
                case Keys.Tab | Keys.Shift:
                    ScintillaBackTab();
                    return true;
                case Keys.Down | Keys.Shift:
                    FormSendMessage(TCM_.GetSelectedScinHandle(), (uint)WindowsMessages.WM_KEYDOWN, (IntPtr)VK_DOWN, IntPtr.Zero);
                    FormSendMessage(TCM_.GetSelectedScinHandle(), (uint)WindowsMessages.WM_KEYUP, (IntPtr)VK_DOWN, IntPtr.Zero);
                    return true;
                case Keys.Up | Keys.Shift:
                    FormSendMessage(TCM_.GetSelectedScinHandle(), (uint)WindowsMessages.WM_KEYDOWN, (IntPtr)VK_UP, IntPtr.Zero);
                    FormSendMessage(TCM_.GetSelectedScinHandle(), (uint)WindowsMessages.WM_KEYUP, (IntPtr)VK_UP, IntPtr.Zero);
                    return true;
                case Keys.Left | Keys.Shift:
                    FormSendMessage(TCM_.GetSelectedScinHandle(), (uint)WindowsMessages.WM_KEYDOWN, (IntPtr)VK_LEFT, IntPtr.Zero);
                    FormSendMessage(TCM_.GetSelectedScinHandle(), (uint)WindowsMessages.WM_KEYUP, (IntPtr)VK_LEFT, IntPtr.Zero);
                    return true;
                case Keys.Right | Keys.Shift:
                    FormSendMessage(TCM_.GetSelectedScinHandle(), (uint)WindowsMessages.WM_KEYDOWN, (IntPtr)VK_RIGHT, IntPtr.Zero);
                    FormSendMessage(TCM_.GetSelectedScinHandle(), (uint)WindowsMessages.WM_KEYUP, (IntPtr)VK_RIGHT, IntPtr.Zero);
                    return true;
                // The copy goes through SCI_COPYRANGE with explicit selection bounds. Bounds below
                // zero are skipped, and the key is consumed either way.
                case Keys.Control | Keys.C:
                    start = FormSendMessage(TCM_.GetSelectedScinHandle(), (uint)WindowsMessages.SCI_GETSELECTIONSTART, IntPtr.Zero, IntPtr.Zero);
                    end = FormSendMessage(TCM_.GetSelectedScinHandle(), (uint)WindowsMessages.SCI_GETSELECTIONEND, IntPtr.Zero, IntPtr.Zero);
                    if (start > -1 && end > -1) { FormSendMessage(TCM_.GetSelectedScinHandle(), (uint)WindowsMessages.SCI_COPYRANGE, (IntPtr)start, (IntPtr)end); }
                    return true;
                case Keys.Control | Keys.Z:
                    FormSendMessage(TCM_.GetSelectedScinHandle(), (uint)WindowsMessages.SCI_UNDO, IntPtr.Zero, IntPtr.Zero);
                    return true;
                case Keys.Control | Keys.Y:
                    FormSendMessage(TCM_.GetSelectedScinHandle(), (uint)WindowsMessages.SCI_REDO, IntPtr.Zero, IntPtr.Zero);
                    return true;
                // The result of GetSelectedScinWin is discarded. The shortcut is consumed whatever
                // the call does.
                case Keys.Shift | Keys.Control | Keys.T:
                    TCM_.GetSelectedScinWin();
                    return true;
                case Keys.Shift | Keys.Control | Keys.O:
                    OpenProject();
                    return true;
                case Keys.Shift | Keys.Control | Keys.N:
                    NewProject();
                    return true;
                case Keys.Shift | Keys.Control | Keys.S:
                    SaveAllProjectFiles();
                    return true;
                case Keys.Shift | Keys.Control | Keys.X:
                    ProjWin_.CloseCurrentProject();
                    return true;
                // Ctrl+Shift+F11 is consumed with no action, so it reaches neither the focused
                // control nor the base handler.
                case Keys.Shift | Keys.F11 | Keys.Control:
                    return true;
                case Keys.Control | Keys.V:
                    FormSendMessage(TCM_.GetSelectedScinHandle(), (uint)WindowsMessages.SCI_PASTE, IntPtr.Zero, IntPtr.Zero);
                    return true;
                default:
                    break;
            }
            // Keys no case matched go to the standard handling, which covers menu shortcuts and
            // dispatch to the focused control.
            return base.ProcessCmdKey(ref msg, keyData);
        }

        /// <summary>
        /// Lets another window push a key through this form's dialog-key handling. The return value
        /// is discarded, and Space is the only key that gets extra handling there.
        /// </summary>
        public void ForwardKeys(Keys keyData)
        {
            ProcessDialogKey(keyData);
        }

        /// <summary>
        /// Only Space does something before the base call: it closes an undo group, so the space
        /// typed next starts a new undo step. Escape, F1 and Alt+F4 are matched but do nothing
        /// extra. Every key, matched or not, then goes to the base method.
        /// </summary>
        protected override bool ProcessDialogKey(Keys keyData)
        {

            
            switch (keyData)
            {

                case Keys.Space:
                    FormSendMessage(TCM_.GetSelectedScinHandle(), (uint)WindowsMessages.SCI_BEGINUNDOACTION, IntPtr.Zero, IntPtr.Zero);
                    FormSendMessage(TCM_.GetSelectedScinHandle(), (uint)WindowsMessages.SCI_ENDUNDOACTION, IntPtr.Zero, IntPtr.Zero);
                    break;
                case Keys.Escape:
                    break;
                case Keys.F1:
                    break;
                case (Keys.F4 | Keys.Alt):
                    break;
                default:
                    break;
            }

            return base.ProcessDialogKey(keyData);
        }


        /// <summary>
        /// Gives the selected tab's call tip first claim on a key. True means the key is fully
        /// handled and ProcessCmdKey stops; false lets it go on to the editor switch, even when the
        /// tip acted on it. With no call tip, or a type other than the three handled ones, the
        /// result is false.
        /// </summary>
        public bool ProcessCallTipKeys(Keys keyData)
        {
            if (((ScinTabPage)TCM_.GetTabPageAt(TCM_.GetSelectedTabIndex())).CallTipForm_ != null)
            {
                // callTip and tabPage both come from the selected tab at this moment, so a tip
                // open on another tab is never affected.
                CallTipForm callTip = ((ScinTabPage)TCM_.GetTabPageAt(TCM_.GetSelectedTabIndex())).CallTipForm_;
                ScinTabPage tabPage = ((ScinTabPage)TCM_.GetTabPageAt(TCM_.GetSelectedTabIndex()));

                switch (callTip.Type_)
                {
                    // Autocomplete and struct-member lists share one path. They differ only in how
                    // much of the chosen item is inserted.
                    case CallTipType.AUTOCOMPLETE:
                    case CallTipType.STRUCT:
                        if (callTip.CallTipListBox_ == null) { return false; }
                        // count is the upper bound for Down. For example, with 3 items and index 2
                        // selected, Down leaves the selection at 2.
                        int count = callTip.CallTipListBox_.Items.Count;
                        CurrentWord currentWord = new CurrentWord();
                        // A hidden list claims no keys, so typing goes on to the editor normally.
                        if (callTip.Visible)
                        {
                            switch (keyData)
                            {
                                case Keys.Back:
                                    // Backspace only sets IsBackButton_ while the tab is
                                    // autocompleting. It returns false, so the editor still
                                    // deletes the character.
                                    if(tabPage.AutoCompleteType_ != AutoCompleteType.NONE)
                                    {
                                        tabPage.IsBackButton_ = true;
                                    }
                                    return false;
                                case Keys.Tab:
                                    
                                    // With nothing selected, Tab is consumed and the list stays
                                    // open; no text is inserted.
                                    if(callTip.CallTipListBox_.SelectedIndex == -1)
                                    { return true; }
                                    // The word at the caret is the prefix already typed. For
                                    // AUTOCOMPLETE only the rest of the item is added: with "pri"
                                    // typed and "printf" chosen, "ntf" is inserted. STRUCT inserts
                                    // the whole item.
                                    currentWord = GetCurrentWord(FormSendMessage(TCM_.GetSelectedScinHandle(), (uint)WindowsMessages.SCI_GETCURRENTPOS, IntPtr.Zero, IntPtr.Zero));                                    
                                    if (callTip.Type_ == CallTipType.STRUCT)
                                    {
                                        AddScintillaText(callTip.CallTipListBox_.SelectedItem.ToString());
                                    }
                                    else
                                    {
                                        AddScintillaText(callTip.CallTipListBox_.SelectedItem.ToString(), currentWord.Word_);
                                    }
                                    // Type_ is reset before Close, so a later key on this tab sees
                                    // no active call tip even if the form object is kept.
                                    callTip.Type_ = CallTipType.NONE;
                                    callTip.Close();
                                    return true;
                                case Keys.Return:
                                    // Return follows the same path as Tab: it is consumed with no
                                    // selection, and otherwise inserts and closes.
                                    if (callTip.CallTipListBox_.SelectedIndex == -1)
                                    { return true; }
                                    currentWord = GetCurrentWord(FormSendMessage(TCM_.GetSelectedScinHandle(), (uint)WindowsMessages.SCI_GETCURRENTPOS, IntPtr.Zero, IntPtr.Zero));
                                    if (callTip.Type_ == CallTipType.STRUCT)
                                    {
                                        AddScintillaText(callTip.CallTipListBox_.SelectedItem.ToString());
                                    }
                                    else
                                    {
                                        AddScintillaText(callTip.CallTipListBox_.SelectedItem.ToString(), currentWord.Word_);
                                    }
                                    callTip.Type_ = CallTipType.NONE;
                                    callTip.Close();
                                    return true;
                                case Keys.Escape:
                                    callTip.Type_ = CallTipType.NONE;
                                    callTip.Close();
                                    return true;
                                case Keys.Up:
                                    // Up stops at index 0. With no selection (-1) it leaves the
                                    // selection as it is.
                                    if (callTip.CallTipListBox_.SelectedIndex > 0) { callTip.CallTipListBox_.SelectedIndex = callTip.CallTipListBox_.SelectedIndex - 1; }; return true;
                                case Keys.Down:
                                    // Down stops at count - 1. From no selection (-1) it selects
                                    // index 0 whenever the list has at least one item.
                                    if (callTip.CallTipListBox_.SelectedIndex < (count - 1)) { callTip.CallTipListBox_.SelectedIndex = callTip.CallTipListBox_.SelectedIndex + 1; }; return true;
                                case Keys.Prior:
                                case Keys.Next:
                                case Keys.Home:
                                // Page and Home/End keys are left for ProcessCmdKey. Home and End
                                // move the editor caret there while the list stays open.
                                case Keys.End: return false;
                                // Space closes the list but returns false, so the space is still
                                // typed into the editor.
                                case Keys.Space:
                                    callTip.Type_ = CallTipType.NONE;
                                    callTip.Close();
                                    return false;
                                case Keys.Delete:
                                    // Delete mirrors Backspace: it flags IsBackButton_ while
                                    // autocompleting and lets the editor delete.
                                    if (tabPage.AutoCompleteType_ != AutoCompleteType.NONE)
                                    {
                                        tabPage.IsBackButton_ = true;
                                    }
                                    return false;
                                // Left and Right close the list and are consumed, so the caret
                                // does not move on that key press.
                                case Keys.Left:
                                    callTip.Type_ = CallTipType.NONE;
                                    callTip.Close();
                                    return true;
                                case Keys.Right:
                                    callTip.Type_ = CallTipType.NONE;
                                    callTip.Close();
                                    return true;
                                default:
                                    return false;
                            }
                        }
                        else
                        {
                            return false;
                        }
                    // For a function call tip every key returns false, so the key always goes on
                    // to the editor. The cases here only notify the tab page or close the tip
                    // first.
                    case CallTipType.FUNCTION:
                        switch (keyData)
                        {
                            case Keys.Back:
                                if (callTip.Visible && callTip.Type_ == CallTipType.FUNCTION)
                                {
                                    // The caret position is read before the key reaches the
                                    // editor. HandleCallTipAction therefore sees where the caret
                                    // was, together with the key about to be applied.
                                    long pos = FormSendMessage(tabPage.HwndScin_, (uint)WindowsMessages.SCI_GETCURRENTPOS, IntPtr.Zero, IntPtr.Zero);
                                    tabPage.HandleCallTipAction(callTip.Type_, "", pos, keyData);
                                }
                                return false;
                            case Keys.Tab:
                                if (callTip.Visible && callTip.Type_ == CallTipType.FUNCTION)
                                {
                                    long pos = FormSendMessage(tabPage.HwndScin_, (uint)WindowsMessages.SCI_GETCURRENTPOS, IntPtr.Zero, IntPtr.Zero);
                                    tabPage.HandleCallTipAction(callTip.Type_, "", pos, keyData);
                                }
                                return false;
                            case Keys.Return:
                                // Return and Escape close the tip without consuming the key. Enter
                                // still reaches the editor through ProcessCmdKey.
                                callTip.Type_ = CallTipType.NONE;
                                callTip.Close();
                                return false;
                            case Keys.Escape:
                                callTip.Type_ = CallTipType.NONE;
                                callTip.Close();
                                return false;
                            case Keys.Left:
                                // While the command line has focus, Left and Right go on without
                                // notifying the tab page.
                                if (CommandLineText.Focused) { return false; }
                                if (callTip.Visible && callTip.Type_ == CallTipType.FUNCTION)
                                {
                                    long pos = FormSendMessage(tabPage.HwndScin_, (uint)WindowsMessages.SCI_GETCURRENTPOS, IntPtr.Zero, IntPtr.Zero);
                                    tabPage.HandleCallTipAction(callTip.Type_, "", pos, keyData);
                                }
                                return false;
                            case Keys.Right:
                                if (CommandLineText.Focused) { return false; }
                                if (callTip.Visible && callTip.Type_ == CallTipType.FUNCTION)
                                {
                                    long pos = FormSendMessage(tabPage.HwndScin_, (uint)WindowsMessages.SCI_GETCURRENTPOS, IntPtr.Zero, IntPtr.Zero);
                                    tabPage.HandleCallTipAction(callTip.Type_, "", pos, keyData);
                                }
                                return false;
                            case Keys.Up:
                                return false;
                            case Keys.Delete:
                                if (callTip.Visible && callTip.Type_ == CallTipType.FUNCTION)
                                {
                                    long pos = FormSendMessage(tabPage.HwndScin_, (uint)WindowsMessages.SCI_GETCURRENTPOS, IntPtr.Zero, IntPtr.Zero);
                                    tabPage.HandleCallTipAction(callTip.Type_, "", pos, keyData);
                                }
                                return false;
                            default:
                                return false;
                        }
                }
            }
            return false;
        }
        #endregion KEYBINDINGS

        #region SCINTILLA MESSAGING

        /// <summary>
        /// Inserts the part of strWord beyond existingWord's length at the caret; SCI_ADDTEXT
        /// leaves the caret after the inserted text. Only lengths are compared, not characters.
        /// Nothing is inserted when existingWord is empty or longer than strWord; equal lengths
        /// give an empty remainder and no message.
        /// </summary>
        public void AddScintillaText(string strWord, string existingWord)
        {
            string remainder = "";

            if (existingWord.Length < 1)
            {
                return;
            }

            if (existingWord.Length > strWord.Length)
            {
                return;
            }
            // For strWord "printf" and existingWord "pri", the remainder is Substring(3) = "ntf"
            // and length is 3.
            remainder = strWord.Substring(existingWord.Length);
            // The char count can serve as the byte length because CreateStringByteArray produces
            // exactly one byte per char.
            int length = remainder.Length;

            byte[] barrWord = CreateStringByteArray(remainder);
            if (barrWord.Length > 0)
            {
                unsafe
                {
                    // The GC cannot move barrWord while Scintilla reads from the pointer, and the
                    // pin ends when the block exits after the synchronous SendMessage returns.
                    fixed (byte* bufferPCh = barrWord)// pin memory for direct unsafe access
                    {
                        SendMessage(TCM_.GetSelectedScinHandle(), (uint)WindowsMessages.SCI_ADDTEXT, (IntPtr)length, (IntPtr)bufferPCh);
                    }
                }
            }
        }

        /// <summary>
        /// Inserts the whole string at the caret. An empty string, or a failed conversion returning
        /// no bytes, sends nothing.
        /// </summary>
        public void AddScintillaText(string strWord)
        {
            int length = strWord.Length;

            byte[] barrWord = CreateStringByteArray(strWord);
            if(barrWord.Length > 0)
            {
                unsafe
                {
                    fixed(byte* bufferPCh = barrWord)// pin memory for direct unsafe access
                    {
                        SendMessage(TCM_.GetSelectedScinHandle(), (uint)WindowsMessages.SCI_ADDTEXT, (IntPtr)length, (IntPtr)bufferPCh);
                    }
                }
            }
        }

        public byte[] CreateStringByteArray(string word)
        {
            char[] carrWord = word.ToCharArray();
            try
            {
                byte[] barrWord = new byte[carrWord.Length];
                for (int i = 0; i < carrWord.Length; i++)
                {
                    barrWord[i] = (byte)(carrWord[i]);// cast char to byte
                }
                return barrWord;
            }catch(Exception e)
            {
                LogComponent.logCritical(e, MethodBase.GetCurrentMethod().ToString());
                LogComponent.logStack(e, "");
            }
            return new byte[0];
        }
        #endregion END SCINTILLA MESSAGING

        #region COMM, MSGS, HANDLERS

        /// <summary>
        /// Every message, changed or not, still goes through base.WndProc. Any exception, including
        /// one from the base handler, is logged and dropped instead of leaving the window
        /// procedure.
        /// </summary>
        protected override void WndProc(ref Message m)
        {
            const int WM_FIRSTSHOW = 0x464;
            try
            {
                WindowsMessages msg = (WindowsMessages)m.Msg;

                switch (msg)
                {
                    case WindowsMessages.WM_CREATE:
                        // PostMessage queues the custom message instead of sending it, so it is
                        // handled only after creation has finished and the message loop picks it
                        // up.
                        PostMessage(m.HWnd, (uint)WM_FIRSTSHOW, 0, 0);
                        break;
                    case WindowsMessages.WM_LBUTTONDOWN:
                        // blnDown is set on any left-button press over the form's own client area.
                        // Nothing in this method clears it.
                        blnDown = true;
                        break;
                    case WindowsMessages.WM_WINDOWPOSCHANGING:
                        break;
                    // *****added for the new mouse UI
                    case WindowsMessages.WM_CHILDACTIVATE:
                        // WM_NCACTIVATE with wParam 0 makes the current object form draw its
                        // non-client area as inactive whenever a child window is activated.
                        FormSendMessage(ObjFormManager_.GetCurrentForm().Handle, (uint)WindowsMessages.WM_NCACTIVATE, (IntPtr)0, (IntPtr)0);
                        break;
                    case WindowsMessages.WM_CONTEXTMENU:
                        // Msg 0 is WM_NULL, so the base handler receives a no-op instead of the
                        // context-menu request.
                        m.Msg = 0x0; // Kill msg.. we handle context ourselves with right click custom implementation
                        break;
                    case WindowsMessages.WM_SYSCOMMAND:
                        break;
                    case (WindowsMessages)WM_FIRSTSHOW:
                        break;
                    default:
                        break;
                }
                base.WndProc(ref m);
            }
            catch (Exception e)
            {
                LogComponent.logCritical(e, MethodBase.GetCurrentMethod().ToString());
                LogComponent.logStack(e, "");
            }
        }
        #endregion COMM, MSGS, HANDLERS

        #region FIND AND REPLACE

        /// <summary>
        /// Reads the selected tab's selection bounds as character positions. If a message call
        /// throws, the failure is logged and the range is returned with whatever fields were
        /// filled.
        /// </summary>
        private Sci_CharacterRange GetSelection()
        {
            Sci_CharacterRange cr = new Sci_CharacterRange();
            try
            {
                cr.cpMin = FormSendMessage(TCM_.GetSelectedScinHandle(), (uint)WindowsMessages.SCI_GETSELECTIONSTART, IntPtr.Zero, IntPtr.Zero);
                cr.cpMax = FormSendMessage(TCM_.GetSelectedScinHandle(), (uint)WindowsMessages.SCI_GETSELECTIONEND, IntPtr.Zero, IntPtr.Zero);
            }catch(Exception e)
            {
                LogComponent.logCritical(e, MethodBase.GetCurrentMethod().ToString());
                LogComponent.logStack(e, "");
            }
            return cr;
        }

        /// <summary>
        /// Returns the caret's zero-based line in the selected tab: the caret's document position
        /// is converted with SCI_LINEFROMPOSITION.
        /// </summary>
        private int GetCurrentLineNumber()
        {
            int currentPos = FormSendMessage(TCM_.GetSelectedScinHandle(), (uint)WindowsMessages.SCI_GETCURRENTPOS, IntPtr.Zero, IntPtr.Zero);
            int lineNumber = FormSendMessage(TCM_.GetSelectedScinHandle(), (uint)WindowsMessages.SCI_LINEFROMPOSITION, (IntPtr)currentPos, IntPtr.Zero);
            return lineNumber;
        }
        #endregion
        #region STRING METHODS
        /// <summary>
        /// Finds the word around the caret in the selected tab. The caret's document position
        /// becomes an offset within its line, and SCI_LINELENGTH counts the line's end-of-line
        /// characters, so s includes them. The end is scanned forward from the caret and the start
        /// backward from the character before it. "" comes back when either scan gives -1, for
        /// example when the end scan runs off the end of s without meeting a non-word character.
        /// </summary>
        public string GetCurrentWord()
        {
            long currentPos = SendMessage(TCM_.GetSelectedScinHandle(), (uint)WindowsMessages.SCI_GETCURRENTPOS, (IntPtr)0, (IntPtr)0);
            int line = SendMessage(TCM_.GetSelectedScinHandle(), (uint)WindowsMessages.SCI_LINEFROMPOSITION, (IntPtr)(currentPos), (IntPtr)0);
            int length = SendMessage(TCM_.GetSelectedScinHandle(), (uint)WindowsMessages.SCI_LINELENGTH, (IntPtr)(line), (IntPtr)0);
            long linePos = SendMessage(TCM_.GetSelectedScinHandle(), (uint)WindowsMessages.SCI_POSITIONFROMLINE, (IntPtr)(line), (IntPtr)0);
            // For a line starting at position 100 with the caret at 106, posRelative is 6: the
            // index in s of the character just after the caret.
            long posRelative = currentPos - linePos;
            int wordStart = 0;
            int wordEnd = 0;
            byte[] bytes = GetLineText(length, line);
            string s = "";
            foreach (var bite in bytes)
            {
                // Each byte becomes the char with the same code, so offsets in s match byte
                // offsets in the line.
                s = s + Convert.ToChar(bite); // add the byte
            }
            wordEnd = FindStringWordEnd(s, Convert.ToInt32(posRelative), s.Length);
            if (wordEnd == -1) { return ""; }
            wordStart = FindStringWordStart(s, Convert.ToInt32(posRelative - 1));
            if (wordStart == -1) { return ""; }
            string word = "";
            try
            {
                // wordEnd is exclusive. With wordStart 4 and wordEnd 9, Substring(4, 5) gives the
                // five characters at indexes 4 through 8.
                word = s.Substring(wordStart, wordEnd - wordStart);// the length of the selected word we want
            }
            catch (Exception e)
            {
                LogComponent.logCritical(e, MethodBase.GetCurrentMethod().ToString());
                LogComponent.logStack(e, "");
            }
            return word;
        }

        /// <summary>
        /// The only difference from GetCurrentWord() is that lstOverride is passed by ref to both
        /// the end scan and the start scan. The line reading, the -1 checks and the substring are
        /// identical.
        /// </summary>
        public string GetCurrentWord(List<char> lstOverride)
        {
            long currentPos = SendMessage(TCM_.GetSelectedScinHandle(), (uint)WindowsMessages.SCI_GETCURRENTPOS, (IntPtr)0, (IntPtr)0);
            int line = SendMessage(TCM_.GetSelectedScinHandle(), (uint)WindowsMessages.SCI_LINEFROMPOSITION, (IntPtr)(currentPos), (IntPtr)0);
            int length = SendMessage(TCM_.GetSelectedScinHandle(), (uint)WindowsMessages.SCI_LINELENGTH, (IntPtr)(line), (IntPtr)0);
            long linePos = SendMessage(TCM_.GetSelectedScinHandle(), (uint)WindowsMessages.SCI_POSITIONFROMLINE, (IntPtr)(line), (IntPtr)0);
            long posRelative = currentPos - linePos;
            int wordStart = 0;
            int wordEnd = 0;
            byte[] bytes = GetLineText(length, line);
            string s = "";
            foreach (var bite in bytes)
            {
                s = s + Convert.ToChar(bite); // add the byte
            }
            wordEnd = FindStringWordEnd(s, Convert.ToInt32(posRelative), s.Length, ref lstOverride);
            if (wordEnd == -1) { return ""; }
            wordStart = FindStringWordStart(s, Convert.ToInt32(posRelative - 1), ref lstOverride);
            if (wordStart == -1) { return ""; }
            string word = "";
            try
            {
                word = s.Substring(wordStart, wordEnd - wordStart);// the length of the selected word we want
            }
            catch (Exception e)
            {
                LogComponent.logCritical(e, MethodBase.GetCurrentMethod().ToString());
                LogComponent.logStack(e, "");
            }
            return word;
        }

        /// <summary>
        /// Like GetCurrentWord(), but for any document position, and it also returns where the word
        /// lies. All positions stay -1 and Word_ stays "" when either scan fails.
        /// ProcessCallTipKeys uses it at the caret to learn how much of a completion is already
        /// typed.
        /// </summary>
        public CurrentWord GetCurrentWord(long pos)
        {
            CurrentWord cw = new CurrentWord();
            cw.Word_ = "";
            cw.FileEndPos_ = -1;
            cw.FileStartPos_ = -1;
            cw.LineStartPos_ = -1;
            cw.LineEndPos_ = -1;
            
            long currentPos = pos;
            int line = SendMessage(TCM_.GetSelectedScinHandle(), (uint)WindowsMessages.SCI_LINEFROMPOSITION, (IntPtr)(currentPos), (IntPtr)0);
            int length = SendMessage(TCM_.GetSelectedScinHandle(), (uint)WindowsMessages.SCI_LINELENGTH, (IntPtr)(line), (IntPtr)0);
            long linePos = SendMessage(TCM_.GetSelectedScinHandle(), (uint)WindowsMessages.SCI_POSITIONFROMLINE, (IntPtr)(line), (IntPtr)0);
            long posRelative = currentPos - linePos;
            int wordStart = 0;
            int wordEnd = 0;
            byte[] bytes = GetLineText(length, line);
            string s = "";
            foreach (var bite in bytes)
            {
                s = s + Convert.ToChar(bite); // add the byte
            }
            wordEnd = FindStringWordEnd(s, Convert.ToInt32(posRelative), s.Length);
            if (wordEnd == -1) { return cw; }
            wordStart = FindStringWordStart(s, Convert.ToInt32(posRelative - 1));
            if (wordStart == -1) { return cw; }
            try
            {
                // Line positions are offsets within the line; file positions add the line's start,
                // and both ends are exclusive. With linePos 100, wordStart 4 and wordEnd 9:
                // LineStartPos_ 4, LineEndPos_ 9, FileStartPos_ 104, FileEndPos_ 109.
                cw.LineStartPos_ = wordStart;
                cw.LineEndPos_ = wordEnd;
                cw.FileStartPos_ = linePos + wordStart;
                cw.FileEndPos_ = cw.FileStartPos_ + wordEnd - wordStart;
                // The positions are assigned before Substring. If Substring throws, they remain
                // set while Word_ stays "".
                cw.Word_ = s.Substring(wordStart, wordEnd - wordStart);// the length of the selected word we want
            }
            catch (Exception e)
            {
                LogComponent.logCritical(e, MethodBase.GetCurrentMethod().ToString());
                LogComponent.logStack(e, "");
            }
            return cw;
        }

        /// <summary>
        /// Scans strLine forward from posRelative while IsWord accepts each character. It returns
        /// the index of the first rejected character, an exclusive word end that equals posRelative
        /// when the first character is already rejected. It returns -1 when the scan reaches max,
        /// when posRelative starts at or past max, or when an exception is caught, such as
        /// Substring with a negative start.
        /// </summary>
        public int FindStringWordEnd(string strLine, int posRelative, int max)
        {
            bool continueLooking = true;// this would be like scroll to end
            string testChar = "";
            try
            {
                while (continueLooking)
                {
                    // If IsWord accepts letters, "abc;" scanned from 0 with max 4 returns 3 (the
                    // ';'). "abc" with max 3 returns -1, because no character after the word stops
                    // the scan.
                    if (posRelative < max)// less than the array size
                    {
                        testChar = strLine.Substring(posRelative, 1);
                        char[] cArrChar = testChar.ToCharArray();
                        if (cArrChar.Length < 1)
                        {
                            continueLooking = true;
                            return posRelative;
                        }
                        else if (IsWord(cArrChar[0]))
                        {
                            posRelative = posRelative + 1;
                            continue;
                        }
                        else
                        {
                            continueLooking = true;
                            return posRelative;
                        }
                    }
                    else
                    {
                        return -1;
                    }
                }
            }
            catch (Exception e)
            {
                LogComponent.logCritical(e, MethodBase.GetCurrentMethod().ToString());
                LogComponent.logStack(e, "");
            }
            return -1;
        }
        #endregion
    }
}
