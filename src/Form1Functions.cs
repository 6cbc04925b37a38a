/*
 * Drives the debugger front end from the main window: it builds and runs the project, moves
 * between the editing state and the debugging state, and handles menu actions and callbacks for
 * the object views. Run_Code checks the edition's limits and enters the wait state, then
 * Start_Code compiles the non-header sources through compile and, when there are no errors, starts
 * a session through debug with a set of static callbacks. Raw byte buffers come back through
 * CrashCallback, StackMeterCallback and FinishCallback. FinishCallback only sets CleanUpEvent_,
 * and OnCleanUpTick later notices it, tears the session down in CleanUpDebug, and reruns the code
 * if Stop_Code has set RestartEvent_. The context-menu handlers work on whichever ObjForm
 * ObjFormManager_ reports as current, found at the point where the right button went down.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using System.Text;
using System.IO;
using System.Drawing;
using System.Text.RegularExpressions;
using System.Threading;
using System.Windows.Forms;

namespace TelnoNia
{
    public partial class Form1 : Form
    {
        
        /// <summary>
        /// Sets the labels of the linked-list context menu for the given view and attaches that
        /// menu to the current object form. Items 1 and 2 are switched between their sync and
        /// unsync wording by mv.SyncWithCurrentlyMovingView_, so the menu must have at least three
        /// items. Nothing changes when no object form is current.
        /// </summary>
        public void AssignLinkedContextMenu(MemoryView mv)
        {
            try
            {
                ObjForm of = ObjFormManager_.GetCurrentForm();
                if (of == null)
                    return;
                if (mv.SyncWithCurrentlyMovingView_)
                {
                    ObjView_CMS_LL_.Items[1].Text = "Remove Sync";
                }
                else
                {
                    ObjView_CMS_LL_.Items[1].Text = "Sync Linked List Node";
                }

                if (mv.SyncWithCurrentlyMovingView_)
                {
                    ObjView_CMS_LL_.Items[2].Text = "Unsync All Nodes";
                }
                else
                {
                    ObjView_CMS_LL_.Items[2].Text = "Sync All Linked List Nodes";
                }

                of.ContextMenuStrip = ObjView_CMS_LL_;
            }
            catch (Exception e)
            {
                LogComponent.logCritical(e, System.Reflection.MethodBase.GetCurrentMethod().ToString());
                LogComponent.logStack(e, "");
            }
        }

        private void ChangeToAscii()
        {
            try
            {
                ObjForm of = ObjFormManager_.GetCurrentForm();
                if (of == null)
                    return;
                bool isInTopLevel = false;
                // The view is found at RButtonDownPt_, the point where the right button went down,
                // not at the mouse's present position. This ties the action to where the context
                // menu was opened.
                MemoryView mf = of.IsMouseOverMemoryView(of.RButtonDownPt_, ref isInTopLevel);
                // Only dynamic memory views can be switched. Any other view type returns at once,
                // before the redraw.
                if (mf.MemoryViewType_ != MemoryViewType.DYNAMIC)
                    return;
                DynamicMemoryView dmv = (DynamicMemoryView)mf;
                if (dmv != null && dmv.Slmi_ != null)
                {
                    Tree t = dmv.Tree_;
                    // of.ChangeToAscii works on the tree in place. The same tree is then stored
                    // back as the list head, so Slmi_ and the view keep pointing at one structure.
                    of.ChangeToAscii(t);
                    dmv.Slmi_.Head_ = t;
                }
                // The dynamic views are drawn again in advance and the form is invalidated, so the
                // new representation shows on the next paint.
                of.PredrawDynamic();
                of.Invalidate();
            }
            catch (Exception e)
            {
                LogComponent.logCritical(e, System.Reflection.MethodBase.GetCurrentMethod().ToString());
                LogComponent.logStack(e, "");
            }
        }

        /// <summary>
        /// Does the same as ChangeToAscii but switches the single dynamic view under the
        /// right-click point to character display.
        /// </summary>
        private void ChangeToChar()
        {
            try
            {
                bool isInTopLevel = false;
                ObjForm of = ObjFormManager_.GetCurrentForm();
                if (of == null)
                    return;
                MemoryView mf = of.IsMouseOverMemoryView(of.RButtonDownPt_, ref isInTopLevel);
                if (mf.MemoryViewType_ != MemoryViewType.DYNAMIC)
                    return;
                DynamicMemoryView dmv = (DynamicMemoryView)mf;
                if (dmv != null && dmv.Slmi_ != null)
                {
                    Tree t = dmv.Tree_;
                    of.ChangeToChar(t);
                    dmv.Slmi_.Head_ = t;
                }
                of.PredrawDynamic();
                of.Invalidate();
            }
            catch (Exception e)
            {
                LogComponent.logCritical(e, System.Reflection.MethodBase.GetCurrentMethod().ToString());
                LogComponent.logStack(e, "");
            }
        }

        /// <summary>
        /// Switches every dynamic view of the current form to ASCII display, not just the one that
        /// was clicked. The clicked view only decides whether anything happens at all: it must be a
        /// dynamic view.
        /// </summary>
        private void ChangeToViewAllAscii()
        {
            try
            {
                ObjForm of = ObjFormManager_.GetCurrentForm();
                if (of == null)
                    return;
                bool isInTopLevel = false;
                MemoryView mf = of.IsMouseOverMemoryView(of.RButtonDownPt_, ref isInTopLevel);
                if (mf.MemoryViewType_ != MemoryViewType.DYNAMIC)
                    return;
                DynamicMemoryView dmv = (DynamicMemoryView)mf;
                if (dmv != null)
                {
                    // Views whose Slmi_ is null are skipped and keep their current representation.
                    foreach (DynamicMemoryView dmv2 in of.DynMemTreeL_)
                    {
                        if (dmv2.Slmi_ != null)
                        {
                            Tree t = dmv2.Tree_;
                            of.ChangeToAscii(t);
                            dmv2.Slmi_.Head_ = t;
                        }
                    }
                }
                of.PredrawDynamic();
                of.Invalidate();
            }
            catch (Exception e)
            {
                LogComponent.logCritical(e, System.Reflection.MethodBase.GetCurrentMethod().ToString());
                LogComponent.logStack(e, "");
            }
        }

        /// <summary>
        /// Does the same as ChangeToViewAllAscii but switches every dynamic view of the current
        /// form to character display.
        /// </summary>
        private void ChangeToViewAllChar()
        {
            try
            {
                ObjForm of = ObjFormManager_.GetCurrentForm();
                if (of == null)
                    return;
                bool isInTopLevel = false;
                MemoryView mf = of.IsMouseOverMemoryView(of.RButtonDownPt_, ref isInTopLevel);
                if (mf.MemoryViewType_ != MemoryViewType.DYNAMIC)
                    return;
                DynamicMemoryView dmv = (DynamicMemoryView)mf;
                if (dmv != null)
                {
                    foreach (DynamicMemoryView dmv2 in of.DynMemTreeL_)
                    {
                        if (dmv2.Slmi_ != null)
                        {
                            Tree t = dmv2.Tree_;
                            of.ChangeToChar(t);
                            dmv2.Slmi_.Head_ = t;
                        }
                    }
                }
                of.PredrawDynamic();
                of.Invalidate();
            }
            catch (Exception e)
            {
                LogComponent.logCritical(e, System.Reflection.MethodBase.GetCurrentMethod().ToString());
                LogComponent.logStack(e, "");
            }
        }

        /// <summary>
        /// Shows the full string data for the dynamic view under the right-click point. It then
        /// rebuilds the layout of every dynamic view, because the string representation can change
        /// their size.
        /// </summary>
        private void ShowAllStringData()
        {
            try
            {
                ObjForm of = ObjFormManager_.GetCurrentForm();
                if (of == null)
                    return;
                bool isInTopLevel = false;
                MemoryView mf = null;
                // IsPointInMemoryView searches only DynMemTreeL_ and returns the index of the view
                // it finds. It passes the view itself back through mf, so mf stays null when no
                // view is hit, and casting null leaves dmv null.
                int viewNum = of.IsPointInMemoryView(of.RButtonDownPt_, of.DynMemTreeL_, ref mf, ref isInTopLevel);
                DynamicMemoryView dmv = (DynamicMemoryView)mf;
                if (dmv != null && dmv.Slmi_ != null)
                {
                    of.ShowFullStringData(dmv.Tree_, viewNum);
                    dmv.Slmi_.Head_ = dmv.Tree_;
                }

                foreach (DynamicMemoryView dmv2 in of.DynMemTreeL_)
                {
                    // Each view's bounds are reset to the range from Dmi_.Ptr_ up to Ptr_ + Size_.
                    // For example, Ptr_ 0x1000 with Size_ 16 gives 0x1000 to 0x1010. The tree is
                    // then set again, so the view is laid out over the new string data.
                    dmv2.SetMemoryBounds(dmv2.Dmi_.Ptr_, dmv2.Dmi_.Ptr_ + dmv2.Dmi_.Size_);
                    dmv2.SetTree(dmv2.Tree_);
                }
                of.PredrawDynamicStringRep();
                // The drop buttons are built again from OrderedMemTreeL_ after the redraw, so they
                // match the new view positions.
                of.DropButtonManager_.Initialize(of.OrderedMemTreeL_);
                of.Invalidate();
            }
            catch (Exception e)
            {
                LogComponent.logCritical(e, System.Reflection.MethodBase.GetCurrentMethod().ToString());
                LogComponent.logStack(e, "");
            }
        }

        /// <summary>
        /// Works like ShowAllStringData but uses horizontal string layout. The difference is that
        /// ShowHorizontalStringData is still called when no suitable view is under the point, with
        /// a null tree.
        /// </summary>
        private void ShowHorizontalStringData()
        {
            try
            {
                ObjForm of = ObjFormManager_.GetCurrentForm();
                if (of == null)
                    return;
                bool isInTopLevel = false;
                MemoryView mf = null;
                int viewNum = of.IsPointInMemoryView(of.RButtonDownPt_, of.DynMemTreeL_, ref mf, ref isInTopLevel);
                DynamicMemoryView dmv = (DynamicMemoryView)mf;
                Tree t = null;
                if (dmv != null && dmv.Slmi_ != null)
                {
                    t = dmv.Tree_;
                }
                of.ShowHorizontalStringData(t, viewNum);

                foreach (DynamicMemoryView dmv2 in of.DynMemTreeL_)
                {
                    dmv2.SetMemoryBounds(dmv2.Dmi_.Ptr_, dmv2.Dmi_.Ptr_ + dmv2.Dmi_.Size_);
                    dmv2.SetTree(dmv2.Tree_);
                }
                of.PredrawDynamicStringRep();
                of.DropButtonManager_.Initialize(of.OrderedMemTreeL_);
                of.Invalidate();
            }
            catch (Exception e)
            {
                LogComponent.logCritical(e, System.Reflection.MethodBase.GetCurrentMethod().ToString());
                LogComponent.logStack(e, "");
            }
        }

        /// <summary>
        /// Returns the menu label for a data radix. Any value that is not handled gets the decimal
        /// label.
        /// </summary>
        public string GetDataRadixString(DataRadix dr)
        {
            switch (dr)
            {
                case DataRadix.DECIMAL:
                    return "View Data As Decimal";
                case DataRadix.HEXIDECIMAL:
                    return "View Data As Hexidecimal";
                case DataRadix.BINARY:
                    return "View Data As Binary";
                case DataRadix.OCTAL:
                    return "View Data As Octal";
                default:
                    return "View Data As Decimal";
            }

        }

        /// <summary>
        /// Stress-tests the current object view window by sending it 10000 rounds of synthetic
        /// mouse input. Each round is a left-button down, a move, an up and a wheel message at
        /// coordinates from 0 to 999, followed by an Update to force a repaint.
        /// </summary>
        private void Run_Mouse_Test()
        {
            IntPtr hWnd = GetObjectViewWindowHandle(ObjFormManager_.GetCurrentForm().Text);


            for (int i = 0; i < 10000; i++)
            {
                Random rnd = new Random();
                Random rnd2 = new Random();
                int x_coord = rnd.Next();
                int y_coord = rnd2.Next();
                x_coord %= 1000;
                y_coord %= 1000;

                // The mouse position is packed as y in the high 16 bits and x in the low 16 bits.
                // For example, x 300 and y 200 give (200 << 16) | 300 = 13107500.
                int LPARAM = y_coord << 16 | x_coord;

                SendMessage(hWnd, WM_LBUTTONDOWN, (IntPtr)MK_LBUTTON, (IntPtr)LPARAM);

                x_coord = rnd.Next();
                y_coord = rnd2.Next();
                x_coord %= 1000;
                y_coord %= 1000;

                LPARAM = y_coord << 16 | x_coord;
                SendMessage(hWnd, WM_MOUSEMOVE, (IntPtr)MK_LBUTTON, (IntPtr)LPARAM);

                x_coord = rnd.Next();
                y_coord = rnd2.Next();
                x_coord %= 1000;
                y_coord %= 1000;

                LPARAM = y_coord << 16 | x_coord;
                SendMessage(hWnd, WM_LBUTTONUP, (IntPtr)MK_LBUTTON, (IntPtr)LPARAM);

                x_coord = rnd.Next();
                y_coord = rnd2.Next();
                x_coord %= 1000;
                y_coord %= 1000;

                LPARAM = y_coord << 16 | x_coord;
                // The wheel amount is a value from 0 to 119. Even values are made negative to
                // scroll the other way, and the amount is shifted into the high word of wParam.
                // For example, 40 becomes -40 and then -2621440, while 41 stays positive and
                // becomes 2686976.
                int LWPARAM = rnd.Next() % 120;
                LWPARAM = (LWPARAM % 2) == 0 ? -LWPARAM : LWPARAM;
                LWPARAM <<= 16;
                SendMessage(hWnd, WM_MOUSEWHEEL, (IntPtr)LWPARAM, (IntPtr)LPARAM);

                ObjFormManager_.GetCurrentForm().Update();
            }
        }

        /// <summary>
        /// Opens the upgrade dialog modally with the reason passed in. Control returns only when
        /// the dialog is closed.
        /// </summary>
        private void ShowUpgradeDialog(BuyNow.BuyNowReason reason)
        {
            BuyNow bn = new BuyNow(this, reason);
            bn.ShowDialog();
        }

        /// <summary>
        /// Puts the UI into its busy state: the application wait cursor is on, the Scintilla editor
        /// shows its wait cursor (value 4) and the run button is disabled so a second run cannot
        /// start. ExitWaitState undoes all three steps.
        /// </summary>
        private void EnterWaitState()
        {
            try
            {
                Application.UseWaitCursor = true;
                FormSendMessage(TCM_.GetSelectedScinHandle(), ScintillaMsg.SCI_SETCURSOR, (IntPtr)4, (IntPtr)0);
                runToolStripButton.Enabled = false;
            }
            catch (Exception e)
            {
                LogComponent.logCritical(e, System.Reflection.MethodBase.GetCurrentMethod().ToString());
                LogComponent.logStack(e, "");
            }
        }

        private void ExitWaitState()
        {
            try
            {
                Application.UseWaitCursor = false;
                // In Scintilla, -1 selects the normal cursor, which undoes the wait cursor set in
                // EnterWaitState.
                FormSendMessage(TCM_.GetSelectedScinHandle(), ScintillaMsg.SCI_SETCURSOR, (IntPtr)(-1), (IntPtr)0);
                runToolStripButton.Enabled = true;
            }
            catch (Exception e)
            {
                LogComponent.logCritical(e, System.Reflection.MethodBase.GetCurrentMethod().ToString());
                LogComponent.logStack(e, "");
            }
        }

        /// <summary>
        /// Finds the first file:line location in a compiler message, opens that file and highlights
        /// the line. It returns true only when a location was found and handled. Text without the
        /// exact lowercase word "error", a message with no location, or a line number that does not
        /// convert all give false.
        /// </summary>
        public bool ParseErrorText(string errorText)
        {
            try
            {
                if (errorText.Contains("error"))
                {
                    Regex reg = new Regex(@"[^ ]+:\d+");
                    Match m = reg.Match(errorText);
                    if (m.Success)
                    {
                        string loc = m.Value;
                        // The split is made at the last colon, so a drive-letter path such as
                        // "C:\src\a.c:7" keeps "C:\src\a.c" as the file and 7 as the line.
                        int lastC = loc.LastIndexOf(':');
                        string line = loc.Substring(lastC + 1);
                        string finalFile = loc.Substring(0, lastC);
                        int ln = Convert.ToInt32(line);
                        // The compiler's line numbers start at 1, but HighlightLine takes a
                        // zero-based line, so 12 becomes 11.
                        --ln;
                        SetSourceFile(finalFile);
                        // Existing highlights are removed first, so only the line for this error
                        // stays marked.
                        UnHighlightAll();
                        HighlightLine(ln, (uint)ScintillaSettings_.CurrentScintillaSettings_.MarkerGotoBackRGB_, ScintillaSettings_.CurrentScintillaSettings_.MarkerAlpha_);
                        return true;
                    }
                }
            }
            catch (Exception e)
            {
                LogComponent.logCritical(e, System.Reflection.MethodBase.GetCurrentMethod().ToString());
                LogComponent.logStack(e, "");
            }
            return false;
        }

        /// <summary>
        /// Resets the whole console output to the default colours and a 10-point Courier New font,
        /// then paints every error span maroon on white. The text is read back from the console
        /// itself, so errText is not used.
        /// </summary>
        public void HighlightErrorText(string errText)
        {
            try
            {
                frmConsole.rtbOutput.Select(0, frmConsole.rtbOutput.TextLength);
                frmConsole.rtbOutput.SelectionBackColor = frmConsole.DefaultSelectionBackgroundColor_;
                frmConsole.rtbOutput.SelectionColor = frmConsole.DefaultSelectionColor_;
                frmConsole.rtbOutput.SelectionFont = frmConsole.DefaultFont_;
                System.Drawing.Font boldFont = new Font("Courier New", 10, FontStyle.Regular);
                frmConsole.rtbOutput.SelectionFont = boldFont;
                // The dot does not match a newline, so each match stays within one line. It runs
                // from the start of the line to the last "error:" on that line.
                Regex reg = new Regex(@".*error:");
                MatchCollection mc = reg.Matches(frmConsole.rtbOutput.Text);
                foreach (Match curMat in mc)
                {
                    frmConsole.rtbOutput.Select(curMat.Index, curMat.Length);
                    frmConsole.rtbOutput.SelectionBackColor = Color.Maroon;
                    frmConsole.rtbOutput.SelectionColor = Color.White;
                }
            }
            catch (Exception e)
            {
                LogComponent.logCritical(e, System.Reflection.MethodBase.GetCurrentMethod().ToString());
                LogComponent.logStack(e, "");
            }
        }

        /// <summary>
        /// Puts the UI into its build-failed state. It re-enables running, marks the build as
        /// failed, shows the console info strip and selects the first user-messages tab.
        /// </summary>
        private void ErrorHandler(string errText)
        {
            try
            {
                Application.UseWaitCursor = false;
                FormSendMessage(TCM_.GetSelectedScinHandle(), ScintillaMsg.SCI_SETCURSOR, (IntPtr)(-1), (IntPtr)0);
                runToolStripButton.Enabled = true;
            }
            catch (Exception e)
            {
                LogComponent.logCritical(e, System.Reflection.MethodBase.GetCurrentMethod().ToString());
                LogComponent.logStack(e, "");
            }
            // ExitWaitState repeats the steps in the try block above.
            ExitWaitState();
            BuildStatus_ = BuildStatus.BUILD_FAILED;
            frmConsole.Text = "Build: Failed";
            frmConsole.ShowInfoStrip(true);
            TabUserMessages_.SelectedIndex = 0;
            // An empty errText leaves the console output as it is. Otherwise the output is
            // replaced with a header line followed by the error text.
            if (errText != "")
            {
                frmConsole.rtbOutput.SelectionBackColor = frmConsole.DefaultSelectionBackgroundColor_;
                frmConsole.rtbOutput.SelectionColor = frmConsole.DefaultSelectionColor_;
                frmConsole.rtbOutput.SelectionFont = frmConsole.DefaultFont_;
                frmConsole.rtbOutput.Text = "====== Build Failed ======" + "\n";
                frmConsole.rtbOutput.Text += errText;
                // Lines[0] is the header written just above, so only that line is selected and
                // styled.
                string boldLine = frmConsole.rtbOutput.Lines[0];
                frmConsole.rtbOutput.Select(0, boldLine.Length);
                frmConsole.rtbOutput.SelectionBackColor = Color.Maroon;
                frmConsole.rtbOutput.SelectionColor = Color.White;
                System.Drawing.Font boldFont = new Font("Courier New", 10, FontStyle.Bold);
                frmConsole.rtbOutput.SelectionFont = boldFont;
                // The header styling is applied before HighlightErrorText runs, and
                // HighlightErrorText then resets the formatting of the whole output before marking
                // the error spans.
                HighlightErrorText(frmConsole.rtbOutput.Text);
            }
        }

        /// <summary>
        /// Handles a runtime-crash report from a raw buffer. It opens the source file, highlights
        /// the line, and asks on the UI thread whether to stop. The buffer holds, in order: one
        /// byte whose value is discarded, the file name, a four-byte line number and the message.
        /// Each Build call moves p_buf past the field it reads.
        /// </summary>
        public unsafe void CrashCallback(byte* buf, int bufLen)
        {
            
            try
            {
                byte* p_buf = buf;
                BitReader bitReader = new BitReader();
                bitReader.LoadStream(buf, bufLen);
                bitReader.Build1(ref p_buf);
                string fullFileName = bitReader.BuildString(ref p_buf);
                int lineNumber = bitReader.Build4(ref p_buf);
                string msg = bitReader.BuildString(ref p_buf);
                msg += "\n";
                msg += "Do you want to quit?";

                // The line number is made zero-based. A reported line of 0 or less gives a
                // negative value, and then the file is not opened and no line is highlighted,
                // though existing highlights are still cleared.
                --lineNumber;
                // Forward slashes in the reported path are changed to the platform's directory
                // separator before the file is opened.
                fullFileName = fullFileName.Replace("/", Path.DirectorySeparatorChar.ToString());
                if (lineNumber >= 0)
                {
                    SetSourceF(fullFileName);
                }
                UnHighlightAll();
                if (lineNumber >= 0)
                {
                    HighlightLine(lineNumber, (uint)ScintillaSettings_.CurrentScintillaSettings_.MarkerErrorBackRGB_, ScintillaSettings_.CurrentScintillaSettings_.MarkerAlpha_);
                }
                // The dialog runs through Invoke, so it is shown on the thread that owns the form,
                // and this callback waits until the user answers.
                this.Invoke(new MethodInvoker(delegate() 
                {

                    if (HiddenDebugPlus_)
                        HiddenDebugPlus_ = false;

                    if (HiddenDebugNoStop_)
                        HiddenDebugNoStop_ = false;

                    // Answering Yes calls Stop_Code(false), which ends the session without setting
                    // RestartEvent_, so the program is not run again.
                    if (tp.ShlwapiControlPanel.MessageBox(this.Handle, ("Runtime Exception\n" + msg), "Do you want to quit?", (uint)tp.ShlwapiControlPanel.MessageBoxButtonFlag.MB_YESNO, tp.ShlwapiControlPanel.LongConstant.STANDARD) == (int)tp.ShlwapiControlPanel.MessageBoxResponses.IDYES)
                        Stop_Code(false);
                }));
            }
            catch(Exception e)
            {
                LogComponent.logCritical(e, System.Reflection.MethodBase.GetCurrentMethod().ToString());
                LogComponent.logStack(e, "");
            }
        }

        /// <summary>
        /// Reads three 32-bit values from the buffer: top at offset 0, bottom at offset 4 and
        /// position at offset 8. It copies them into the stack meter of every object form that
        /// shows locals or everything.
        /// </summary>
        public unsafe void StackMeterCallback(byte* buf, int bufLen)
        {
            try
            {
                // The bytes are put together little-endian, lowest byte first. For example, the
                // bytes 0x10 0x00 0x20 0x00 give 0x00200010.
                uint top = (uint)(*(buf + 3)) << 24 | (uint)(*(buf + 2)) << 16 | (uint)(*(buf + 1)) << 8 | (uint)*buf;
                uint bottom = (uint)(*(buf + 7)) << 24 | (uint)(*(buf + 6)) << 16 | (uint)(*(buf + 5)) << 8 | (uint)*(buf + 4);
                uint pos = (uint)(*(buf + 11)) << 24 | (uint)(*(buf + 10)) << 16 | (uint)(*(buf + 9)) << 8 | (uint)*(buf + 8);
               
                foreach (ObjForm of in ObjFormManager_.ObjFormLst_)
                {
                    if(of.ObjectViewType_ == ObjectViewType.LOCALS || of.ObjectViewType_ == ObjectViewType.EVERYTHING)
                    {
                        of.StackMeter_.Top_ = top;
                        of.StackMeter_.Bottom_ = bottom;
                        of.StackMeter_.Pos_ = pos;
                        // The main form's StackMeter_ ends up referring to the meter of the last
                        // matching form in ObjFormLst_. When no form matches, it is left
                        // unchanged.
                        StackMeter_ = of.StackMeter_;
                    }
                }
            }
            catch(Exception e)
            {
                LogComponent.logCritical(e, System.Reflection.MethodBase.GetCurrentMethod().ToString());
                LogComponent.logStack(e, "");
            }
        }

        /// <summary>
        /// Only sets CleanUpEvent_. The teardown itself happens when OnCleanUpTick next sees the
        /// event.
        /// </summary>
        public unsafe void FinishCallback(byte* buf, int bufLen)
        {
            CleanUpEvent_.Set();
        }

        /// <summary>
        /// Returns the UI from debugging to editing. It clears the running flag and the editor
        /// markers, then waits for both pipe threads to end, since Stop and Join are called on
        /// each. After that it puts the breakpoints back, resets the code view and object forms,
        /// hides the debug panes and empties the memory-view and callstack lists.
        /// </summary>
        public void CleanUpDebug()
        {
            try
            {
                IsRunning_ = false;
                runToolStripButton.Enabled = true;
                // All markers are deleted before AddAllBreakpoints, so only the breakpoint markers
                // are drawn again.
                SendMessage(TCM_.GetSelectedScinHandle(), ScintillaMsg.SCI_MARKERDELETEALL, (IntPtr)(-1), (IntPtr)(-1));
                StopPipeIo();
                StopPipePrompt();
                AddAllBreakpoints();
                InitializeCodeWorks();
                InitializeAllObjForms();
                HideDebugWindows();
                MemViewDropDownButton.DropDown.Items.Clear();
                cmbFunctionList.Items.Clear();
                cmbFunctionList.Text = "Callstack";
                cmbFunctionList.Visible = false;
            }
            catch (Exception e)
            {
                LogComponent.logCritical(e, System.Reflection.MethodBase.GetCurrentMethod().ToString());
                LogComponent.logStack(e, "");
            }
        }

        /// <summary>
        /// Calls Initialize on each object form in the order of ObjFormLst_.
        /// </summary>
        public void InitializeAllObjForms()
        {
            foreach (ObjForm of in ObjFormManager_.ObjFormLst_)
            {
                of.Initialize();
            }
        }

        /// <summary>
        /// Polls for the end of a debug session. WaitOne(0) tests CleanUpEvent_ without blocking,
        /// so a tick when the session is still running does nothing.
        /// </summary>
        public void OnCleanUpTick(Object source, EventArgs e)
        {
            try
            {
                if (source == CleanUpTimer_)
                {
                    if (CleanUpEvent_.WaitOne(0))
                    {
                        // The event is reset before cleanup, so one finish signal leads to exactly
                        // one teardown.
                        CleanUpEvent_.Reset();
                        CleanUpDebug();
                        ExitWaitState();
                        // RestartEvent_ is set only by Stop_Code with restart true. That turns a
                        // stop into a stop followed by a new run, which starts only after cleanup
                        // has finished.
                        if (RestartEvent_.WaitOne(0))
                        {
                            RestartEvent_.Reset();
                            Run_Code();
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

        /// <summary>
        /// Saves the project to its project file with BinaryFormatter. Before writing, the file
        /// paths are made relative to the project file's location. Files_ is replaced with those
        /// relative paths and keeps them after the call. FileMode.Create truncates any existing
        /// file.
        /// </summary>
        public void WriteProjectFile()
        {
            List<string> relativePaths = CreateRelativePaths(ProjectSettings_.ProjectNameFullPath_, ref ProjectSettings_.Files_);
            ProjectSettings_.Files_.Clear();
            ProjectSettings_.Files_.AddRange(relativePaths);
            Stream projFileS = File.Open(ProjectSettings_.ProjectNameFullPath_, System.IO.FileMode.Create);
            System.Runtime.Serialization.Formatters.Binary.BinaryFormatter bin = new System.Runtime.Serialization.Formatters.Binary.BinaryFormatter();
            bin.Serialize(projFileS, new ProjectSettingsSerializer(ProjectSettings_));
            projFileS.Close();
        }

        /// <summary>
        /// Stops any session without a restart, closes the project tabs, saves the settings and the
        /// project file, and then starts with fresh ProjectSettings. Errors while saving are
        /// dropped without logging, so the settings are reset even when the save fails. Nothing
        /// happens when no project is open.
        /// </summary>
        public void CloseCurrentProject()
        {
            try
            {
                if (ProjWin_.IsProjOpen_ == false)
                    return;
                Stop_Code(false);
                CloseAllProjectTabs();
                try
                {
                    SaveProjectSettings();
                    WriteProjectFile();
                }
                catch (Exception)
                {
                }
                ProjectSettings_ = new ProjectSettings();
            }
            catch (Exception e)
            {
                LogComponent.logCritical(e, System.Reflection.MethodBase.GetCurrentMethod().ToString());
                LogComponent.logStack(e, "");
            }
        }

        /// <summary>
        /// Returns true at the first file name that contains a space, and false for an empty list.
        /// Start_Code uses it to refuse to compile such projects.
        /// </summary>
        private bool ContainsSpaces(List<string> stringList)
        {
            try
            {
                foreach (string s in stringList)
                {
                    if (s.Contains(" "))
                    {
                        return true;
                    }
                }
            }
            catch (Exception e)
            {
                LogComponent.logCritical(e, System.Reflection.MethodBase.GetCurrentMethod().ToString());
                LogComponent.logStack(e, "");
            }
            return false;

        }



        /// <summary>
        /// Creates the pipe I/O worker and runs its Worker method on its own thread. CleanUpDebug
        /// stops that thread later through StopPipeIo.
        /// </summary>
        private void StartPipeIo()
        {
            try
            {
                PipeIo_ = new PipeIo(this);
                PipeIoThread_ = new Thread(new ThreadStart(PipeIo_.Worker));
                PipeIoThread_.Start();
                // The thread is given 200 ms and is then polled until it has started before this
                // returns; a worker that has already ended also counts as started.
                System.Threading.Thread.Sleep(200);
                do { }
                while ((PipeIoThread_.ThreadState & ThreadState.Unstarted) != 0);
            }
            catch (Exception e)
            {
                LogComponent.logCritical(e, System.Reflection.MethodBase.GetCurrentMethod().ToString());
                LogComponent.logStack(e, "");
            }


        }

        /// <summary>
        /// Creates the prompt pipe worker and runs its Worker method on its own thread.
        /// StopPipePrompt ends it.
        /// </summary>
        private void StartPipePrompt()
        {
            try
            {
                PipePrompt_ = new PipePrompt(this);
                PipePromptThread_ = new Thread(new ThreadStart(PipePrompt_.Worker));
                PipePromptThread_.Start();
                // Spins without sleeping until the new thread has started (it may have ended).
                do { }
                while ((PipePromptThread_.ThreadState & ThreadState.Unstarted) != 0);
            }
            catch (Exception e)
            {
                LogComponent.logCritical(e, System.Reflection.MethodBase.GetCurrentMethod().ToString());
                LogComponent.logStack(e, "");
            }

        }

        /// <summary>
        /// Asks the I/O worker to stop and then blocks until its thread has ended. Either step is
        /// skipped when the matching field is null.
        /// </summary>
        private void StopPipeIo()
        {
            try
            {
                if (PipeIo_ != null)
                {
                    PipeIo_.Stop();
                }
                if (PipeIoThread_ != null)
                {
                    PipeIoThread_.Join();
                }
            }
            catch (Exception e)
            {
                LogComponent.logCritical(e, System.Reflection.MethodBase.GetCurrentMethod().ToString());
                LogComponent.logStack(e, "");
            }
        }

        /// <summary>
        /// Asks the prompt worker to stop and then blocks until its thread has ended. Either step
        /// is skipped when the matching field is null.
        /// </summary>
        private void StopPipePrompt()
        {
            try
            {
                if (PipePrompt_ != null)
                {
                    PipePrompt_.Stop();
                }
                if (PipePromptThread_ != null)
                {
                    PipePromptThread_.Join();
                }
            }
            catch (Exception e)
            {
                LogComponent.logCritical(e, System.Reflection.MethodBase.GetCurrentMethod().ToString());
                LogComponent.logStack(e, "");
            }
        }

        /// <summary>
        /// Compiles the project and, when there are no errors, starts a debug session. Each early
        /// exit calls ExitWaitState to undo the wait state set by Run_Code, except the return taken
        /// when the project path is empty.
        /// </summary>
        private unsafe void Start_Code()
        {
            try
            {
                if (ProjWin_.IsProjOpen_ == false)
                {
                    MessageBox.Show("Please open or create a project.\n\nFile->New Project\n\t- or -\nFile->Open Project", "No Project Loaded");
                    ExitWaitState();
                    return;
                }
                if (ProjectSettings_.Files_.Count == 0)
                {
                    MessageBox.Show("Please add some files to the project.\n\nProject->Add New Source\n\t- or -\nProject->Add Existing Source", "No Files In Project");
                    ExitWaitState();
                    return;
                }
                if (ContainsSpaces(ProjectSettings_.Files_))
                {
                    MessageBox.Show("The compiler cannot handle spaces in file names.  Compilation aborted.", "Spaces in one or more project files");
                    ExitWaitState();
                    return;

                }
                BuildStatus_ = BuildStatus.BUILD_IDLE;
                int numErrors = 0;
                frmExpression.rtbOutput.Text = "";
                foreach (ObjForm of in ObjFormManager_.ObjFormLst_)
                {
                    // Memory-view drop buttons are removed only from the form tagged "Everything".
                    // Every form has its ordered memory list and array scrolls cleared.
                    if (of.Tag.ToString() == "Everything")
                        of.DropButtonManager_.RemoveAllMemViews();
                    of.ClearOrderedMemList();
                    of.ClearArrayScrolls();
                }

                string allSource = "";
                foreach (string s in ProjectSettings_.Files_)
                {
                    if (s.Length == 0)
                        continue;
                    // Entries ending in 'h' or 'H' are treated as headers and are not passed to
                    // the compiler, and empty entries are skipped. For example, ["a.c", "b.h",
                    // "c.c"] gives "a.c c.c ".
                    if (s[s.Length - 1] != 'h' && s[s.Length - 1] != 'H')
                    {
                        allSource += s;
                        allSource += " ";
                    }
                }


                // All files are saved before compiling, so the compiler reads what is in the
                // editor.
                SaveAllProjectFiles();
                frmConsole.rtbOutput.SelectionBackColor = frmConsole.DefaultSelectionBackgroundColor_;
                frmConsole.rtbOutput.SelectionColor = frmConsole.DefaultSelectionColor_;
                frmConsole.rtbOutput.SelectionFont = frmConsole.DefaultFont_;
                frmConsole.rtbOutput.Clear();
                TabUserMessages_.ClearAllWindows();
                UnHighlightAll();

                string outName = "";
                if (ProjectSettings_.ProjectNameFullPath_.Length > 0)
                {
                    // The output name is the project path without its last five characters, with
                    // ".exe" added. For example, "C:\w\app.proj" becomes "C:\w\app.exe", and its
                    // backslashes are turned into forward slashes next.
                    outName = ProjectSettings_.ProjectNameFullPath_.Substring(0, ProjectSettings_.ProjectNameFullPath_.Length - 5);
                    outName += ".exe";
                }
                else
                    return;

                outName = outName.Replace("\\", "/");
                string allLibs = "";
                foreach (string s in ProjectSettings_.Libraries_)
                {
                    allLibs += s;
                    allLibs += " ";
                }
                string allIncs = " ";
                foreach (string s in ConfigSer_.HeadersDirectories_)
                {
                    // Each header directory becomes a quoted -I switch, so directories with spaces
                    // stay one argument. For example, [inc] gives " -I"inc" ".
                    allIncs += "-I"+'"'+s+'"';
                    allIncs += " ";
                }
                string allLibDirs = " ";
                foreach (String s in ConfigSer_.LibsDirectories_)
                {
                    allLibDirs += "-L" + '"' + s + '"';
                    allLibDirs += " ";
                }

                // GetBytes replaces characters outside ASCII with '?'. Each string ends in a NUL,
                // which is where the engine finds its end, so an empty one is still a valid pointer.
                fixed(byte* b_all_source = System.Text.Encoding.ASCII.GetBytes(allSource + '\0'))
                fixed (byte* b_all_libs = System.Text.Encoding.ASCII.GetBytes(allLibs + '\0'))
                fixed (byte* b_out_name = System.Text.Encoding.ASCII.GetBytes(outName + '\0'))
                fixed (byte* b_all_incs = System.Text.Encoding.ASCII.GetBytes(allIncs + '\0'))
                fixed (byte* b_lib_dirs = System.Text.Encoding.ASCII.GetBytes(allLibDirs + '\0'))
                fixed (byte* p_extra_switches = System.Text.Encoding.ASCII.GetBytes(GetCompilerSwitches() + '\0'))
                {
                    // compile returns the number of errors. The arrays stay pinned only until the
                    // fixed block ends. DetachConsole_ is passed as the byte 1 or 0.
                    numErrors = compile(b_all_source, b_all_libs, b_out_name, b_all_incs, b_lib_dirs, DetachConsole_ == true ? (byte)1 : (byte)0, p_extra_switches, static_out_callback, static_error_callback);
                }
                if (numErrors == 0)
                {
                    BuildStatus_ = BuildStatus.BUILD_SUCCEEDED;
                    frmConsole.Text = "Build: Succeeded";
                    // On success the breakpoints and views are reset before debug is called, so
                    // the session starts with a clean view state and the breakpoints in the
                    // editor.
                    Cursor.Current = Cursors.WaitCursor;
                    FormSendMessage(TCM_.GetSelectedScinHandle(), ScintillaMsg.SCI_MARKERDELETEALL, (IntPtr)(-1), (IntPtr)(-1));
                    AddAllBreakpoints();
                    InitializeCodeWorks();
                    InitializeAllObjForms();
                    IsRunning_ = true;
                    fixed (byte* v_exe_name = System.Text.Encoding.ASCII.GetBytes(outName + '\0'))
                    fixed (byte* v_execmd = System.Text.Encoding.ASCII.GetBytes(CommandLineText.Text + '\0'))
                    fixed (byte* initBreakpoints = PackInitialBreakpoints())
                    {
                        debug(v_exe_name, v_execmd, (byte)(int)ExecutionType_, initBreakpoints, static_yacc_callback, static_globals_callback, static_out_callback
                            , static_struct_info_callback, static_dynamic_memory_callback, static_finish_callback, static_string_literal_callback
                            , static_crash_callback, static_stackmeter_callback);
                    }
                    // The pipe worker threads are started only after debug has been called, and
                    // each Start method spins until its thread has started.
                    StartPipeIo();
                    StartPipePrompt();
                    ShowDebugWindows();
                }
                else
                {
                    // On a failed build the user-messages tab is expanded so the errors can be
                    // seen.
                    ExpandUserTab(true);
                }
                ObjFormManager_.SetCurrentObjFormVisibility(0);
                IsCompiled_ = false;
                IsCmdTop_ = false;
                cmbFunctionList.Visible = true;
            }
            catch (Exception e)
            {
                LogComponent.logCritical(e, System.Reflection.MethodBase.GetCurrentMethod().ToString());
                LogComponent.logStack(e, "");
            }
        }

        /// <summary>
        /// Expands the object panel and its view tabs and then resizes the editor to fit the new
        /// layout.
        /// </summary>
        public void ShowDebugWindows()
        {
            try
            {
                splitEditAndObj.Panel2Collapsed = false;
                ExpandObjectViewTabs();
                ResizeEditor();
            }
            catch (Exception e)
            {
                LogComponent.logCritical(e, System.Reflection.MethodBase.GetCurrentMethod().ToString());
                LogComponent.logStack(e, "");
            }
        }

        /// <summary>
        /// Collapses the object view tabs and resizes the editor. In the FULL edition the object
        /// panel itself stays open.
        /// </summary>
        public void HideDebugWindows()
        {
            try
            {
                if (tcFeatures_ != TCFeatures.FULL)
                {
                    splitEditAndObj.Panel2Collapsed = true;
                }
                CollapseObjectViewTabs();
                ResizeEditor();
            }
            catch (Exception e)
            {
                LogComponent.logCritical(e, System.Reflection.MethodBase.GetCurrentMethod().ToString());
                LogComponent.logStack(e, "");
            }
        }

        /// <summary>
        /// Runs the action chosen by TimerState_ on each MainTimer_ tick. In ANIMATE_STEP the first
        /// tick starts a run and each later tick steps while the code is running. DO_NOTHING turns
        /// the timer off.
        /// </summary>
        public void OnTimedEvent(Object source, EventArgs e)
        {
            try
            {
                if (source == MainTimer_)
                {
                    switch (TimerState_)
                    {
                        case TimerStates.ANIMATE_STEP:
                            if (!IsRunning_)
                            {
                                Run_Code();
                            }
                            else
                            {
                                Step_Code();
                            }
                            break;
                        case TimerStates.OPEN_PROJ:
                            ExpandProjWindow();
                            break;
                        case TimerStates.CLOSE_PROJ:
                            CollapseProjWindow();
                            break;
                        case TimerStates.DO_NOTHING:
                            MainTimer_.Enabled = false;
                            break;
                    }
                }
            }
            catch (Exception ex)
            {
                LogComponent.logCritical(ex, System.Reflection.MethodBase.GetCurrentMethod().ToString());
                LogComponent.logStack(ex, "");
            }
        }

        /// <summary>
        /// Ends a running session and closes the windows that depend on it. With restart true,
        /// RestartEvent_ is set before stop_debug, so OnCleanUpTick runs the code again after
        /// cleanup.
        /// </summary>
        private void Stop_Code(Boolean restart = true)
        {
            try
            {
                // The build status goes back to idle even when no project is open and the method
                // returns at once.
                BuildStatus_ = BuildStatus.BUILD_IDLE;
                if (ProjWin_.IsProjOpen_ == false)
                    return;
                foreach (ObjForm of in ObjFormManager_.ObjFormLst_)
                {
                    of.ClearOrderedMemList();
                }
                // RestartEvent_ and stop_debug are used only while a session is running. Otherwise
                // only the lists are cleared and the windows closed.
                if (IsRunning_ == true)
                {
                    if (restart)
                    {
                        RestartEvent_.Set();
                    }
                    stop_debug();
                }
                CloseObjectViewDependentWindows();
                IggyStackForm_.Hide();
            }
            catch (Exception e)
            {
                LogComponent.logCritical(e, System.Reflection.MethodBase.GetCurrentMethod().ToString());
                LogComponent.logStack(e, "");
            }
        }

        /// <summary>
        /// Closes the array form of each object form whose array form is visible.
        /// </summary>
        public void CloseObjectViewDependentWindows()
        {
            try
            {
                foreach (ObjForm of in ObjFormManager_.ObjFormLst_)
                {
                    if (of.ArrayForm_.Visible == true)
                    {
                        of.ArrayForm_.Close();
                    }
                }
            }
            catch (Exception e)
            {
                LogComponent.logCritical(e, System.Reflection.MethodBase.GetCurrentMethod().ToString());
                LogComponent.logStack(e, "");
            }
        }

        /// <summary>
        /// Closes the array form of each object form whose array form is visible.
        /// </summary>
        public void CloseObjectViewArrayForms()
        {
            try
            {
                foreach (ObjForm of in ObjFormManager_.ObjFormLst_)
                {
                    if (of.ArrayForm_.Visible == true)
                    {
                        of.ArrayForm_.Close();
                    }
                }
            }
            catch (Exception e)
            {
                LogComponent.logCritical(e, System.Reflection.MethodBase.GetCurrentMethod().ToString());
                LogComponent.logStack(e, "");
            }
        }

        /// <summary>
        /// Entry point for running the code. It enforces the edition's limits, enters the wait
        /// state, and then either continues the session that is running or starts a new build
        /// through Start_Code. The wait state is ended later by ExitWaitState, which is called from
        /// Start_Code's early exits, from ErrorHandler and from OnCleanUpTick.
        /// </summary>
        private void Run_Code()
        {
            try
            {
                frmConsole.ShowInfoStrip(false);
                if (ProjWin_.IsProjOpen_ == false)
                {
                    MessageBox.Show("Please open or create a project.\n\nFile->New Project\n\t- or -\nFile->Open Project", "No Project Loaded");
                    return;
                }

                // The evaluation edition limits the total line count, the number of .c files and
                // the number of .h files. Going over any limit opens the upgrade dialog and the
                // run does not start.
                if (tcFeatures_ == TCFeatures.EVAL)
                {
                    if (GetTotalLineCount(false) > TerminalLineCountEval_)
                    {
                        ShowUpgradeDialog(BuyNow.BuyNowReason.EVAL_LINE_LIMITATION);
                        return;
                    }

                    if (GetTotalSourceCount(false, ".c") > TerminalSourceCountEval_)
                    {
                        ShowUpgradeDialog(BuyNow.BuyNowReason.EVAL_SOURCE_LIMITATION);
                        return;
                    }
                    if (GetTotalSourceCount(false, ".h") > TerminalHeaderCountEval_)
                    {
                        ShowUpgradeDialog(BuyNow.BuyNowReason.EVAL_SOURCE_LIMITATION);
                        return;
                    }

                    // CompileNum_ counts only evaluation runs that passed all three limit checks.
                    CompileNum_++;
                }
                else if (tcFeatures_ == Form1.TCFeatures.LITE)
                {
                    // The LITE edition checks only the total line count against its own limit.
                    if (GetTotalLineCount(false) > TerminalLineCountLite_)
                    {
                        BuyNow bn = new BuyNow(this, BuyNow.BuyNowReason.LITE_LINE_LIMITATION);
                        bn.ShowDialog();
                        return;
                    }
                }
                EnterWaitState();
                if (IsRunning_ == true)
                {
                    continue_debug();
                }
                else
                {
                    Start_Code();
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
