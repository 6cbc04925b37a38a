/*
 * Hosts one editor window inside a tab page and turns its WM_NOTIFY notifications into C editing
 * help: call tips for functions and struct members, word autocomplete, margin clicks and
 * double-click multi-selection. Typed characters flow from WndProc to HandleCallTipAction. For
 * '(', '.' and '->' it writes unsaved tabs to temporary files, reparses the project into a fresh
 * IntelliSense index and looks the name up. For other characters it either refreshes the open
 * function tip or builds an autocomplete list from the document's words plus a fixed C keyword
 * list. Every tip is a new CallTipForm stored in CallTipForm_ and made a child of the main form's
 * editor panel by InitializeCallTipFormParams, then sized by SetCallTipHeight and placed by
 * SetCallTipLocation. The caret line and position recorded on each UI update decide when an open
 * tip is closed, and the unsaved flag kept from save-point notifications decides which files get
 * temporary copies.
 */
using TelnoNia.Intellisense;
using System;
using System.Collections.Generic;
using System.Data;
using System.Drawing;
using System.IO;
using System.Linq;
using System.Reflection;
using System.Runtime.InteropServices;
using System.Text;
using System.Windows.Forms;

namespace TelnoNia
{
    /// <summary>
    /// A tab page that owns one editor child window (HwndScin_) and receives that window's
    /// WM_NOTIFY messages in WndProc. HwndScin_ has to be assigned by the code that creates the
    /// editor before the SendMessage calls here reach anything; until then they go to a zero
    /// handle. Several members address the selected tab through Parent_ rather than this page's own
    /// handle, so they act on whichever tab is selected at the time.
    /// </summary>
    public class ScinTabPage : TabPage
    {
        /// <summary>
        /// All editor queries and commands go through this. The result is an int, so positions and
        /// lengths read back are 32-bit values even where the code keeps them in long locals, and
        /// long positions passed in are cast to IntPtr.
        /// </summary>
        [DllImport("user32.dll")]
        public static extern int SendMessage(IntPtr hWnd, uint Msg, IntPtr wParam, IntPtr lParam);
        /// <summary>
        /// Called only from HandleAutoIndent, with the typed character and this page's editor
        /// handle, after call-tip handling for the same keystroke has run.
        /// </summary>
        [DllImport("ijp.dll", CallingConvention = CallingConvention.Cdecl)]
        private static extern void AutomaticIndentation(byte ch, IntPtr hWnd);
        [DllImport("cdecl.dll")]
        private static extern unsafe byte* create_decl_tooltip(byte* text, int x, int y, IntPtr hwndParent, IntPtr* hWndParent);
        [DllImport("user32.dll")]
        public static extern IntPtr SetFocus(IntPtr hwnd);
        /// <summary>
        /// Used in OnHandleCreated to put the editor window back under this page's current handle.
        /// </summary>
        [DllImport("user32.dll")]
        private static extern IntPtr SetParent(IntPtr hWndChild, IntPtr hWndNewParent);
        [DllImport("cdecl.dll")]
        private static extern unsafe void delete_decl_tooltip(byte* pTi, IntPtr hWndTip);

        /// <summary>
        /// Result slot for the struct lookup in the '.' and '-&gt;' branch of HandleCallTipAction:
        /// it is set to null before each lookup and filled through findNodeInTree's ref parameter,
        /// so a value left from an earlier keystroke is not reused.
        /// </summary>
        private TreeNode tn;

        /// <summary>
        /// Pixels added into BorderWidth_ by CharAddedCallTip and subtracted again from the
        /// computed height; StructCallTip subtracts it too but adds a literal 4 to its border.
        /// MouseDwellCallTip does not subtract it.
        /// </summary>
        private int CallTipMargin = 4;

        public Form1 TenaciousC_;

        /// <summary>
        /// Tab title without the unsaved marker. SetText stores it, and the save-point
        /// notifications rebuild Text from it, appending '*' when the document leaves its save
        /// point, so the marker is never doubled.
        /// </summary>
        public string RealText_ = string.Empty;

        /// <summary>
        /// Caret line and position as of the last SCN_UPDATEUI; both start at -1 so the first
        /// update always differs. WndProc compares new values against them to decide whether an
        /// open call tip should be closed.
        /// </summary>
        public int CurrentLine_ = -1;

        public int CurrentPos_ = -1;

        public char CurrentChar_;

        private unsafe byte* ToolTipInfo_ = null;

        private IntPtr HwndToolTip_;

        public bool IsMouseOver_ = false;

        /// <summary>
        /// True between SCN_SAVEPOINTLEFT and SCN_SAVEPOINTREACHED. CompileTCFileList reads it on
        /// every open tab to pick the files that get temporary copies for parsing, so unsaved edits
        /// are what the IntelliSense lookups see.
        /// </summary>
        public bool Dirty_ = false;

        public TabControlManager Parent_ = null;

        /// <summary>
        /// The one call tip this page keeps a reference to. Each show method assigns a new form
        /// here, and WndProc reads its Type_ to tell HandleCallTipAction which kind of tip is open;
        /// it stays null until the first tip is created.
        /// </summary>
        public CallTipForm CallTipForm_ = null;

        public bool WasOverwritten_ = false;

        /// <summary>
        /// One-shot flags set outside this class and consumed by the next SCN_UPDATEUI: HandleTab
        /// or HandleBackTab clears the first two, and the backspace flag is cleared after
        /// autocomplete runs, which happens only while autocomplete is enabled.
        /// </summary>
        public bool IsTabPressed_ = false;

        public bool IsBackButton_ = false;

        public bool IsBackTab_ = false;

        public int LastListIndex_;

        public List<SelectionPair> lstSelections_ = new List<SelectionPair>();

        public string LastSelectedWord_ = "";

        /// <summary>
        /// Keyword list that is always added to the autocomplete list
        /// </summary>
        private string autocomplete = "auto break case char const continue default double else enum EOF extern float for goto int long NULL register return short signed sizeof static struct switch typedef union unsigned void volatile while";

        /// <summary>
        /// Internal Autocomplete list of what is currently in the document
        /// </summary>
        private List<string> LstAutoComplete_ = new List<string>();

        /// <summary>
        /// Master Document Word List
        /// </summary>
        private List<string> LstDocumentWords = new List<string>();

        /// <summary>
        /// The type of autocomplete to use
        /// </summary>
        public AutoCompleteType AutoCompleteType_ = AutoCompleteType.ALL;

        /// <summary>
        /// IntelliSense reference for scintilla
        /// The files in the project are first processed for a project listing
        /// </summary>
        public IntelliSense intel_ = new IntelliSense();

        /// <summary>
        /// Handle of the editor window this page hosts; zero until assigned. Methods that read this
        /// page's own text or caret use it, while SetCallTipLocation, GetMouseDwellPosition and
        /// GetText go through Parent_ to the selected tab's editor instead.
        /// </summary>
        public IntPtr HwndScin_ = IntPtr.Zero;

        /// <summary>
        /// Length of the word at the caret as last measured by GetCurrentCharCount in
        /// PerformAutoComplete, or -1 when no word was found.
        /// </summary>
        public int CharacterCount_ = 0;

        public long LastPos_;

        public bool UseIntelli_;

        /// <summary>
        /// Intellisense is built here only when a parent is given and that parent's Parent_ is
        /// non-null; otherwise TenaciousC_ stays null. The page starts clean in every case, since
        /// Dirty_ is reset last.
        /// </summary>
        public ScinTabPage(TabControlManager parent)
        {
            Parent_ = parent;
            if (parent != null)
            {
                TenaciousC_ = parent.Parent_;
                if (TenaciousC_ != null)
                {
                    InitializeIntellisense(TenaciousC_);
                }
            }
            Dirty_ = false;
        }

        /// <summary>
        /// Reads selection start and end into a character range. If a call throws, the exception is
        /// logged and the range is returned with any unset field left at zero. HandleAutoIndent
        /// uses it to tell an empty selection from a real one.
        /// </summary>
        private Sci_CharacterRange GetSelection()
        {
            Sci_CharacterRange cr = new Sci_CharacterRange();
            try
            {
                cr.cpMin = SendMessage(HwndScin_, Scintilla.SCI_GETSELECTIONSTART, IntPtr.Zero, IntPtr.Zero);
                cr.cpMax = SendMessage(HwndScin_, Scintilla.SCI_GETSELECTIONEND, IntPtr.Zero, IntPtr.Zero);
            }
            catch (Exception ex)
            {
                LogComponent.logCritical(ex, MethodBase.GetCurrentMethod().ToString());
                LogComponent.logStack(ex, "");
            }
            return cr;
        }

        /// <summary>
        /// The same string goes to RealText_ and the visible title, so a freshly titled tab shows
        /// no unsaved marker.
        /// </summary>
        public void SetText(string text)
        {
            RealText_ = text;
            this.Text = text;
        }

        public void SetCurrentChar(int c)
        {
            CurrentChar_ = (char)c;
        }

        public void SetCurrentLine(int line)
        {
            CurrentLine_ = line;
        }

        public void SetCurrentPos(int pos)
        {
            CurrentPos_ = pos;
        }

        /// <summary>
        /// Decides, for one typed character, which tip or list to show. '(' rebuilds an
        /// IntelliSense index and shows a function signature; '.' and '-&gt;' rebuild it and show
        /// struct members; any other character either refreshes an open function tip or falls
        /// through to word autocomplete. keyData only shifts the caret column used by
        /// GetLineFunction; WndProc passes Keys.Z, which leaves it unshifted.
        /// </summary>
        public void HandleCallTipAction(CallTipType ctt, string charAdded, long lPos, Keys keyData)
        {
            // Computed before branching because the fall-through branches choose between a
            // function tip and autocomplete on whether the caret sits inside a call, that is
            // whether FuncName_ is empty.
            FunctionParams fp = GetLineFunction(HwndScin_, keyData);
            // With no saved project there is no project directory; no project file then needs a
            // temporary copy there.
            string strCurrentSourceFileName = TenaciousC_.ProjectSettings_.ProjectNameFullPath_ == "" ? "" : new FileInfo(TenaciousC_.ProjectSettings_.ProjectNameFullPath_).Directory.FullName;
            // A fresh IntelliSense is built from the current project text rather than updating
            // intel_, and only after the lookup does it replace intel_, so later keystrokes inside
            // the same call reuse this index without reparsing.
            if (charAdded == "(")
            {
                if (CallTipForm_ != null)
                {
                    CallTipForm_.Close();
                }
                TreeNode myTreeNode = new TreeNode();
                IntelliSense testISense = new IntelliSense();
                List<DirtyFileComponents> DirtyFileLst = new List<DirtyFileComponents>();
                // Unsaved tabs are written to temporary files in the project directory and their
                // names substituted into the list, so ctags and the local parser see the editor
                // text. DirtyFileLst records those temporary names for deletion below.
                List<string> projectFilesDirt = CompileTCFileList("tcTempIntelli", strCurrentSourceFileName, ref DirtyFileLst);
                testISense.parseCTags(projectFilesDirt);
                testISense.processReferences();
                testISense.parseLocal(projectFilesDirt);

                TreeView TVGlobal = new TreeView();
                TreeView TVLocal = new TreeView();
                // Global nodes go in slot 0 and local nodes in slot 1 of the collections handed to
                // findNodeFunction.
                TreeNodeCollection[] TVnDirt = new TreeNodeCollection[2];
                TVnDirt[0] = testISense.xView.Nodes;
                TVnDirt[1] = testISense.xLocalView.Nodes;
                fp.LineText_ = testISense.findNodeFunction(ref myTreeNode, ref TVnDirt, fp.FuncName_);
                intel_ = testISense;
                // An empty or null result from the lookup means the name before '(' was not found
                // in the index, and no tip is shown.
                if (fp.LineText_ != "" && fp.LineText_ != null)
                    FunctionCallTip(fp);
                // The temporary copies are removed once the lookup is done; only files that exist
                // on disk are deleted.
                foreach (DirtyFileComponents dfc in DirtyFileLst)
                {
                    if (File.Exists(dfc.GetMaskedFileName()))
                    {
                        File.Delete(dfc.GetMaskedFileName());
                    }
                }
            }
            else if (charAdded == "." || charAdded == ">")
            {
                if (CallTipForm_ != null)
                {
                    CallTipForm_.Close();
                }
                // A '>' counts only when it closes a "->": every occurrence of "->" in the
                // selected tab's file is located, and the caret must sit right after one. An
                // occurrence at StartPos_ 10 with Len_ 2 ends at 12 and matches a caret at 12; a
                // comparison such as a > b finds no match and the method returns without any tip.
                bool isArrow = false;
                // check '.' pos
                if (charAdded == ">")
                {
                    // Only struct pointers '->' are handled for '>'
                    List<SelectionPair> lstPair = TenaciousC_.FindAllFileInstances(TenaciousC_.TCM_.GetFileNameAt(TenaciousC_.TCM_.GetSelectedTabIndex()), "->", false);
                    for (int ii = 0; ii < lstPair.Count; ii++)
                    {
                        if (lPos == lstPair[ii].StartPos_ + lstPair[ii].Len_)
                        {
                            isArrow = true;
                            break;
                        }
                    }
                    if (!isArrow)
                        return;
                }
                TreeView TVGlobal = new TreeView();
                TreeView TVLocal = new TreeView();
                List<DirtyFileComponents> DirtyFileLst = new List<DirtyFileComponents>();
                IntelliSense testISense = new IntelliSense();
                List<string> projectFilesDirt = CompileTCFileList("tcTempIntelli", strCurrentSourceFileName, ref DirtyFileLst);
                testISense.parseCTags(projectFilesDirt);
                testISense.processReferences();
                testISense.parseLocal(projectFilesDirt);
                // Here the temporary copies are deleted right after parsing, before the lookups,
                // since the struct search below only walks the trees already built in memory.
                foreach (DirtyFileComponents dfc in DirtyFileLst)
                {
                    if (File.Exists(dfc.GetMaskedFileName()))
                    {
                        File.Delete(dfc.GetMaskedFileName());
                    }
                }
                TVGlobal = testISense.xView;
                TVLocal = testISense.xLocalView;
                // The merged tree holds clones of the global nodes under a single [Global] root,
                // leaving the index's own nodes where they are. It is put on screen only in FULL
                // mode, in the fourth ObjForm.
                TreeView TVMerged = new TreeView();
                TVMerged.Font = new Font("Arial", 12);
                TreeNode tnMerge = new TreeNode("[Global]");
                foreach (TreeNode tnGlobal in TVGlobal.Nodes)
                {
                    tnMerge.Nodes.Add(tnGlobal.Clone() as TreeNode);
                }
                TVMerged.Nodes.Add(tnMerge);
                if (TenaciousC_.tcFeatures_ == Form1.TCFeatures.FULL)
                {
                    ObjForm of = Parent_.Parent_.ObjFormManager_.ObjFormLst_[3];
                    TVMerged.Dock = DockStyle.Fill;
                    // The new tree takes the place of the last one.
                    foreach (TreeView old in of.Controls.OfType<TreeView>().ToList())
                        old.Dispose();
                    of.Controls.Add(TVMerged);
                }
                tn = null;
                string wordDirt = "";
                // The word before the trigger becomes a dotted path. For "->" the characters -, >
                // and . count as part of the word; the trailing "->" is dropped and inner ones
                // become dots, so p->next-> becomes p.next. For '.' only dots join the word and
                // one trailing dot is dropped, so s.inner. becomes s.inner.
                if (charAdded == ">")
                {
                    wordDirt = TenaciousC_.GetCurrentWord(new List<char>() { '-', '>', '.' });
                    if (wordDirt.Length > 1 && wordDirt.Substring(wordDirt.Length - 2, 2) == "->")
                    {
                        wordDirt = wordDirt.Substring(0, wordDirt.Length - 2).Replace("->", ".");
                    }
                }
                else
                {
                    wordDirt = TenaciousC_.GetCurrentWord(new List<char>() { '.' });
                    if (wordDirt.Length > 0 && wordDirt.Substring(wordDirt.Length - 1, 1) == ".")
                    {
                        wordDirt = wordDirt.Substring(0, wordDirt.Length - 1);
                    }
                }
                string displayText = "";
                // The same ref slot is passed to both searches, the local one after the global
                // one.
                intel_.findNodeInTree(ref tn, wordDirt, TVGlobal.Nodes);
                intel_.findNodeInTree(ref tn, wordDirt, TVLocal.Nodes);
                if (tn != null)
                {
                    // returnNodeString joins the node's entries with single spaces; StructCallTip
                    // splits that string on spaces to fill its list, and an empty string shows
                    // nothing.
                    displayText = intel_.returnNodeString(tn, " ");
                }
                if (displayText != "")
                {
                    StructCallTip(ref displayText);
                }
            }
            else
            {
                // With a tip already open, a function tip is closed and looked up again through
                // intel_ from the last '(' rebuild, so the tip follows the caret from parameter to
                // parameter; it is marked NONE once the caret has left every call. Any other open
                // tip type goes straight to autocomplete when that is enabled.
                if (ctt != CallTipType.NONE)
                {
                    if (CallTipForm_.Type_ == CallTipType.FUNCTION)
                    {
                        CallTipForm_.Close();
                        TreeNode tn = new TreeNode();
                        if (fp.FuncName_ == "")
                        {
                            CallTipForm_.Type_ = CallTipType.NONE;
                            CallTipForm_.Close();
                            return;
                        }
                        fp.LineText_ = intel_.findNodeFunction(ref tn, fp.FuncName_);
                        if (fp.LineText_ != "" && fp.LineText_ != null)
                        {
                            FunctionCallTip(fp);
                            return;
                        }
                        else
                        {
                            if (AutoCompleteType_ != AutoCompleteType.NONE)
                            {
                                PerformAutoComplete(lPos);
                                return;
                            }
                            // Reached only with autocomplete off and no signature found; marking
                            // the form NONE makes the next keystroke take the no-tip branch.
                            CallTipForm_.Type_ = CallTipType.NONE;
                        }
                    }
                    else
                    {
                        if (AutoCompleteType_ != AutoCompleteType.NONE)
                        {
                            PerformAutoComplete(lPos);
                            return;
                        }
                    }
                }
                else
                {
                    // With no tip open, a caret still inside a call gets its function tip back
                    // from intel_, for example after WndProc closed it on a caret jump; outside a
                    // call, or when the lookup fails, autocomplete runs if enabled.
                    if (fp.FuncName_ != "")
                    {
                        if (CallTipForm_ != null)
                        {
                            CallTipForm_.Close();
                        }
                        TreeNode tn = new TreeNode();
                        fp.LineText_ = intel_.findNodeFunction(ref tn, fp.FuncName_);
                        if (fp.LineText_ != "" && fp.LineText_ != null)
                        {
                            FunctionCallTip(fp);
                            return;
                        }
                        else
                        {
                            if (AutoCompleteType_ != AutoCompleteType.NONE)
                            {
                                PerformAutoComplete(lPos);
                                return;
                            }
                        }
                    }
                    else
                    {
                        if (AutoCompleteType_ != AutoCompleteType.NONE)
                        {
                            PerformAutoComplete(lPos);
                        }
                    }
                }
            }
        }

        /// <summary>
        /// Only a mouse dwell does work here; tips for typed characters go through
        /// HandleCallTipAction from WndProc instead. Exceptions are logged and no tip is shown.
        /// </summary>
        public unsafe void ShowCallTip(SCNotification* pScn, CallTipAction callTipAction)
        {
            try
            {
                CallTipAction cta = callTipAction;
                switch (cta)
                {
                    case CallTipAction.MOUSEDWELL:
                        MouseDwellCallTip(pScn);
                        break;
                    case CallTipAction.CHARADDED:
                        break;
                    default:
                        break;
                }
            }
            catch (Exception ex)
            {
                LogComponent.logCritical(ex, MethodBase.GetCurrentMethod().ToString());
                LogComponent.logStack(ex, "");
            }
        }

        /// <summary>
        /// Shows the autocomplete list for a space-separated word string. The string is
        /// de-duplicated in place through RemoveLikeWords before it reaches the form, and the form
        /// is placed at the start of the word under the caret.
        /// </summary>
        public void CharAddedCallTip(ref string strWordList)
        {
            try
            {
                long curPos = SendMessage(HwndScin_, Scintilla.SCI_GETCURRENTPOS, IntPtr.Zero, IntPtr.Zero);
                CurrentWord cw = TenaciousC_.GetCurrentWord(curPos);
                if ( CallTipForm_ != null && CallTipForm_.Visible)
                {
                    CallTipForm_ = new CallTipForm(TenaciousC_, CallTipType.AUTOCOMPLETE, this);

                    CallTipForm_.CurrentWord_ = cw;
                }
                else
                {
                    CallTipForm_ = new CallTipForm(TenaciousC_, CallTipType.AUTOCOMPLETE, this);
                }
                InitializeCallTipFormParams(CallTipAction.CHARADDED, FormBorderStyle.Sizable);
                int h = 50;
                // remove like words
                RemoveLikeWords(ref strWordList);
                CallTipForm_.SetListBoxText(ref strWordList);
                CallTipForm_.PopulateListBoxText();
                CallTipListBoxParams cltbp = new CallTipListBoxParams();
                // Height comes from the item count: with a frame border height of 4 the border
                // width is 4*2 + 4 = 12, and three items give 3*20 + 2*12 = 84, less
                // CallTipMargin, 80 pixels. Seven or more items are capped at 7*20 + 24 - 4 = 160.
                cltbp.BorderWidth_ = SystemInformation.FrameBorderSize.Height * 2 + CallTipMargin;
                cltbp.Count_ = CallTipForm_._itemList.Count;
                cltbp.ItemHeight_ = 20;
                cltbp.MaxDisplay_ = 7;
                h = SetCallTipHeight(ref cltbp) - CallTipMargin;
                CallTipForm_.ControlBox = false;
                if (h == -1)
                    return;
                // Width is fixed at 200 whatever the word lengths.
                CallTipForm_.Size = new Size(200, h);
                Size szTabPage = ((ScinTabPage)(Parent_.GetTabPageAt(Parent_.GetSelectedTabIndex()))).Size;

                // MOUSEDWELL is passed because only that branch of SetCallTipLocation computes a
                // position; the anchor is the word's FileStartPos_.
                CallTipForm_.Location = SetCallTipLocation(CallTipAction.MOUSEDWELL, cw.FileStartPos_, -1, CallTipForm_.Size);
                CallTipForm_.CurrentWord_ = cw;
                CallTipForm_.Show();
                CallTipForm_.BringToFront();
                // Keyboard focus is handed back to the selected tab's editor so typing continues
                // in the document while the list is on screen.
                SetFocus(Parent_.GetScinHandleAt(Parent_.GetSelectedTabIndex()));
            }
            catch (Exception ex)
            {
                LogComponent.logCritical(ex, MethodBase.GetCurrentMethod().ToString());
                LogComponent.logStack(ex, "");
            }
        }

        /// <summary>
        /// Shows a function signature for fp, and does nothing while ScintillaUseIntelli_ is off.
        /// The tip is anchored at the start of the caret's line, sized from the measured signature
        /// text, and filled only after it is shown.
        /// </summary>
        public void FunctionCallTip(FunctionParams fp)
        {
            try
            {
                if (!TenaciousC_.ScintillaUseIntelli_)
                    return;
                long curPos = SendMessage(HwndScin_, Scintilla.SCI_GETCURRENTPOS, IntPtr.Zero, IntPtr.Zero);

                int LineNum = SendMessage(HwndScin_, Scintilla.SCI_LINEFROMPOSITION, (IntPtr)curPos, IntPtr.Zero);
                long LineStartPos = SendMessage(HwndScin_, Scintilla.SCI_POSITIONFROMLINE, (IntPtr)LineNum, IntPtr.Zero);

                CurrentWord cw = TenaciousC_.GetCurrentWord(curPos);
                
                CallTipForm_ = new CallTipForm(TenaciousC_, CallTipType.FUNCTION, this);

                // Setup CallTip
                InitializeCallTipFormParams(CallTipAction.CHARADDED, FormBorderStyle.Fixed3D);
                // Height stays 70; only the width depends on the text.
                int iHeight = 70;
                int iWidth = 400;

                CallTipForm_.SetCallTipFontName("Verdana");
                CallTipForm_.SetCallTipFontSize(12);

                // Measured with the form's IntellisenseFontName_ and IntellisenseFontSize_ after
                // the setter calls above. Text wider than 400 pixels gets width 420 and a
                // horizontal scroll bar; narrower text gets its width plus 20, so a 250-pixel
                // signature makes iWidth 270 and the form 280 by 70 once 10 is added below.
                SizeF sz = TextRenderer.MeasureText(fp.LineText_, new Font(CallTipForm_.IntellisenseFontName_, CallTipForm_.IntellisenseFontSize_));
                if (sz.Width > 400)
                {
                    iWidth = 420;
                    SendMessage(CallTipForm_.hwndScintilla_, 2130, (IntPtr)1, IntPtr.Zero); //SCI_SETHSCROLLBAR 
                    CallTipForm_.ShowHScroll = true;
                }
                else
                {
                    iWidth = Convert.ToInt32(sz.Width) + 20;
                    SendMessage(CallTipForm_.hwndScintilla_, 2130, (IntPtr)0, IntPtr.Zero); //SCI_SETHSCROLLBAR 
                    CallTipForm_.ShowHScroll = false;
                }
                CallTipForm_.Size = new Size(iWidth + 10, iHeight);
                Size szScint = ((ScinTabPage)(Parent_.GetTabPageAt(Parent_.GetSelectedTabIndex()))).Size;
                Size szCallTip = CallTipForm_.Parent.Size;
                // Anchored at LineStartPos, so the tip's x follows the line start rather than the
                // function name.
                CallTipForm_.Location = SetCallTipLocation(CallTipAction.MOUSEDWELL, LineStartPos, -1, CallTipForm_.Size); 
                
                CallTipForm_.CurrentWord_ = cw;
                CallTipForm_.Show();
                CallTipForm_.BringToFront();
                CallTipForm_.SetCallTipFunctionText(fp, true);
                SetFocus(Parent_.GetScinHandleAt(Parent_.GetSelectedTabIndex()));
            }
            catch (Exception ex)
            {
                LogComponent.logCritical(ex, MethodBase.GetCurrentMethod().ToString());
                LogComponent.logStack(ex, "");
            }
        }

        /// <summary>
        /// Same layout as CharAddedCallTip but for struct members: the list comes from the
        /// space-joined member string built in HandleCallTipAction, the form type is STRUCT, and
        /// nothing is shown while ScintillaUseIntelli_ is off.
        /// </summary>
        public void StructCallTip(ref string strWordList)
        {
            try
            {
                if (!TenaciousC_.ScintillaUseIntelli_)
                    return;
                long curPos = SendMessage(HwndScin_, Scintilla.SCI_GETCURRENTPOS, IntPtr.Zero, IntPtr.Zero);

                CurrentWord cw = TenaciousC_.GetCurrentWord(curPos);

                if (CallTipForm_ != null && CallTipForm_.Visible)
                {
                    CallTipForm_ = new CallTipForm(TenaciousC_, CallTipType.STRUCT, this);

                    CallTipForm_.CurrentWord_ = cw;
                }
                else
                {
                    CallTipForm_ = new CallTipForm(TenaciousC_, CallTipType.STRUCT, this);
                }
                InitializeCallTipFormParams(CallTipAction.CHARADDED, FormBorderStyle.Sizable);

                List<string> lstAutoComplete = new List<string>();
                // remove like words
                RemoveLikeWords(ref strWordList);
                CallTipForm_.SetListBoxText(ref strWordList);
                CallTipForm_.PopulateListBoxText();
                int iHeight;
                CallTipListBoxParams cltbp = new CallTipListBoxParams();
                // The border uses a literal 4 where CharAddedCallTip adds CallTipMargin; both are
                // 4, so the two lists come out the same height for the same count.
                cltbp.BorderWidth_ = SystemInformation.FrameBorderSize.Height * 2 + 4;
                cltbp.Count_ = CallTipForm_._itemList.Count;
                cltbp.ItemHeight_ = 20;
                cltbp.MaxDisplay_ = 7;
                iHeight = SetCallTipHeight(ref cltbp) - CallTipMargin;
                CallTipForm_.ControlBox = false;
                if (iHeight == -1)
                    return;
                CallTipForm_.Size = new Size(200, iHeight);
                Size szScint = ((ScinTabPage)(Parent_.GetTabPageAt(Parent_.GetSelectedTabIndex()))).Size;
                CallTipForm_.Location = SetCallTipLocation(CallTipAction.MOUSEDWELL, cw.FileStartPos_, -1, CallTipForm_.Size);
                CallTipForm_.CurrentWord_ = cw;
                CallTipForm_.Show();
                CallTipForm_.BringToFront();
                SetFocus(Parent_.GetScinHandleAt(Parent_.GetSelectedTabIndex()));
            }
            catch (Exception ex)
            {
                LogComponent.logCritical(ex, MethodBase.GetCurrentMethod().ToString());
                LogComponent.logStack(ex, "");
            }
        }

        public void SetTabFocus(IntPtr hWnd)
        {
            SetFocus(hWnd);
        }

        /// <summary>
        /// Must run after CallTipForm_ is assigned and before Size or Location are set:
        /// SetCallTipLocation and FunctionCallTip read CallTipForm_.Parent, which is only set here.
        /// </summary>
        public void InitializeCallTipFormParams(CallTipAction cta, FormBorderStyle frmBorderStyle)
        {
            CallTipForm_.CTA_ = cta;
            // The form is placed in the editor panel as a child, so Location is relative to that
            // panel. (Made an MDI child of the main window first, as under .NET, Mono refuses it
            // in a panel that is not its MDI parent, so it goes in as a plain child form.)
            CallTipForm_.TopLevel = false;
            // As a child of Panel2, the form's Location from SetCallTipLocation is in that panel's
            // client coordinates, and the parent's Bottom is the limit the placement checks
            // against.
            CallTipForm_.Parent = TenaciousC_.splitEditorAndProj.Panel2;
            CallTipForm_.StartPosition = FormStartPosition.Manual;
            CallTipForm_.FormBorderStyle = frmBorderStyle;
        }

        /// <summary>
        /// Shows the word under a resting mouse pointer in a list. A dwell position of -1 ends here
        /// without a tip.
        /// </summary>
        public unsafe void MouseDwellCallTip(SCNotification* pScn)
        {
            try
            {
                long dwellPos = GetMouseDwellPosition(pScn);
                if (dwellPos == -1)
                    return;

                CurrentWord cw = TenaciousC_.GetCurrentWord(dwellPos);

                CallTipForm_ = new CallTipForm(TenaciousC_, CallTipType.MOUSEDWELL, this);
                InitializeCallTipFormParams(CallTipAction.MOUSEDWELL, FormBorderStyle.Sizable);
                CallTipForm_.SetListBoxText(ref cw.Word_);
                CallTipForm_.PopulateListBoxText();
                CallTipListBoxParams cltbp = new CallTipListBoxParams();
                cltbp.BorderWidth_ = SystemInformation.FrameBorderSize.Height * 2 + 4;
                cltbp.Count_ = CallTipForm_._itemList.Count;
                cltbp.ItemHeight_ = 20;
                // Up to 15 rows are allowed here, and CallTipMargin is not subtracted, so one
                // entry gives 20 + 2 * border pixels.
                cltbp.MaxDisplay_ = 15;
                int iHeight = SetCallTipHeight(ref cltbp);
                if (iHeight == -1)
                    return;
                CallTipForm_.Size = new Size(200, iHeight);
                Size szScint = ((ScinTabPage)(Parent_.GetTabPageAt(Parent_.GetSelectedTabIndex()))).Size;
                CallTipForm_.Location = SetCallTipLocation(CallTipAction.MOUSEDWELL, cw.FileStartPos_, -1, CallTipForm_.Size);
                CallTipForm_.FormBorderStyle = FormBorderStyle.Sizable;
                CallTipForm_.Show();
                CallTipForm_.BringToFront();
                SetFocus(Parent_.GetScinHandleAt(Parent_.GetSelectedTabIndex()));
            }
            catch (Exception ex)
            {
                LogComponent.logCritical(ex, MethodBase.GetCurrentMethod().ToString());
                LogComponent.logStack(ex, "");
            }
        }

        /// <summary>
        /// Returns -1 for an empty list, otherwise the rows shown times ItemHeight_ plus the border
        /// on both sides, with rows capped at MaxDisplay_. For example 10 items, MaxDisplay_ 7,
        /// ItemHeight_ 20 and BorderWidth_ 12 give 7*20 + 24 = 164; with 5 items the result is 5*20
        /// + 24 = 124.
        /// </summary>
        public int SetCallTipHeight(ref CallTipListBoxParams callTipListBoxParam)
        {
            if (callTipListBoxParam.Count_ < 1)
            {
                return -1;
            }
            else if (callTipListBoxParam.Count_ <= callTipListBoxParam.MaxDisplay_)
            {
                return callTipListBoxParam.Count_ * callTipListBoxParam.ItemHeight_ + (2 * callTipListBoxParam.BorderWidth_);
            }
            else
            {
                return callTipListBoxParam.MaxDisplay_ * callTipListBoxParam.ItemHeight_ + (2 * callTipListBoxParam.BorderWidth_);
            }
        }

        /// <summary>
        /// Same rule for a list box, using its own ItemHeight; borderWidth is added once here, not
        /// doubled.
        /// </summary>
        public int SetCallTipHeight(ref TenaciousCListBox tclb, int maxItemDisplay, int borderWidth)
        {
            if (tclb.Items.Count < 1)
            {
                return -1;
            }
            else if (tclb.Items.Count <= maxItemDisplay)
            {
                return tclb.Items.Count * tclb.ItemHeight + borderWidth;
            }
            else
            {
                return maxItemDisplay * tclb.ItemHeight + borderWidth;
            }
        }

        /// <summary>
        /// Places a tip just below the text at dwellPos and moves it above the line when it would
        /// run past the parent's bottom. Any exception, and any action other than MOUSEDWELL,
        /// yields the panel origin; every caller in this class passes MOUSEDWELL.
        /// </summary>
        public Point SetCallTipLocation(CallTipAction cta, long dwellPos, long cursorPos, Size CallTipSize)
        {
            try
            {
                int iEnd = 0;
                if (cta == CallTipAction.MOUSEDWELL)
                {
                    iEnd = SendMessage(Parent_.GetSelectedScinHandle(), Scintilla.SCI_LINEFROMPOSITION, (IntPtr)dwellPos, IntPtr.Zero);

                    int height = SendMessage(Parent_.GetSelectedScinHandle(), 2279, (IntPtr)iEnd, IntPtr.Zero);

                    int CallTipHeight = CallTipSize.Height;

                    int XStart = SendMessage(Parent_.GetSelectedScinHandle(), 2164, (IntPtr)IntPtr.Zero, (IntPtr)dwellPos);

                    int pointYRef = SendMessage(Parent_.GetSelectedScinHandle(), 2165, (IntPtr)IntPtr.Zero, (IntPtr)dwellPos);
                    // Y is the position's y plus 42, plus the value read into height, plus 5. With
                    // y 100, height 16 and a tip 80 high, YStart is 163; if the parent's Bottom is
                    // 250, 163 + 80 + 20 = 263 overflows, so YStart becomes 163 - 16 - 85 = 62,
                    // above the line.
                    int YStart = pointYRef + 42 + height + 5;
                    if ((YStart + CallTipHeight + 20) > CallTipForm_.Parent.Bottom)
                    {
                        YStart = YStart - height - (CallTipHeight + 5);
                    }

                    // The tip starts 15 pixels right of the position's x.
                    Point p = new Point(XStart + 15, YStart);
                    return p;
                }
                else
                {
                    if (cursorPos != -1)
                    {
                        SendMessage(Parent_.GetSelectedScinHandle(), Scintilla.SCI_LINEFROMPOSITION, (IntPtr)cursorPos, IntPtr.Zero);
                        iEnd = SendMessage(Parent_.GetSelectedScinHandle(), Scintilla.SCI_LINEFROMPOSITION, (IntPtr)dwellPos, IntPtr.Zero);
                        return new Point(0, 0);
                    }
                }
            }
            catch (Exception)
            {
            }
            return Point.Empty;
        }

        /// <summary>
        /// Converts the notification's x and y into a position in the selected tab's editor;
        /// MouseDwellCallTip treats -1 as no position.
        /// </summary>
        public unsafe long GetMouseDwellPosition(SCNotification* pScn)
        {
            return SendMessage(Parent_.GetSelectedScinHandle(), 2562, (IntPtr)(*pScn).x, (IntPtr)(*pScn).y);
        }

        /// <summary>
        /// Creates a byte array from the characters of a string for transfer across Scintilla boundary
        /// </summary>
        /// <param name="word"></param>
        /// <returns></returns>
        public byte[] CreateStringByteArray(string word)
        {
            // Each UTF-16 character is cast to a byte, keeping only its low 8 bits: 'A' becomes
            // 65, while a character above 255 such as U+20AC becomes 0xAC. No terminating zero is
            // added, and a null word throws before the try block.
            char[] belongingsArray = word.ToCharArray();
            try
            {
                byte[] bAry = new byte[belongingsArray.Length];
                for (int i = 0; i < belongingsArray.Length; i++)
                {
                    bAry[i] = (byte)belongingsArray[i];
                }
                return bAry;
            }
            catch (Exception ex)
            {
                LogComponent.logCritical(ex, MethodBase.GetCurrentMethod().ToString());
                LogComponent.logStack(ex, "");
            }
            return new byte[0];
        }

        /// <summary>
        /// Saves the selected tab, then lists the project's files with the selected tab's file
        /// removed and curDir + tempFile appended at the end. If the selected file is not among the
        /// project files, FindIndex gives -1, RemoveAt throws, the exception is logged, and the
        /// list comes back with every project file and no temporary name.
        /// </summary>
        public List<string> CompileTCFileList(string tempFile)
        {
            List<string> lstProjectFiles = new List<string>();
            try
            {
                string curDir = Environment.CurrentDirectory + "\\";
                TenaciousC_.SaveTabToFile(Parent_.GetSelectedTabIndex());    // save selected tab
                lstProjectFiles.AddRange(TenaciousC_.ProjectSettings_.Files_);
                string fileToRemove = TenaciousC_.TCM_.GetFileNameAt(TenaciousC_.TCM_.GetSelectedTabIndex());
                int iIndex = lstProjectFiles.FindIndex(item => item == fileToRemove);
                lstProjectFiles.RemoveAt(iIndex);

                lstProjectFiles.Add(curDir + tempFile);
            }
            catch (Exception ex)
            {
                LogComponent.logCritical(ex, MethodBase.GetCurrentMethod().ToString());
                LogComponent.logStack(ex, "");
            }
            return lstProjectFiles;
        }

        /// <summary>
        /// Builds the file list the parsers read, with each unsaved tab's file replaced in place by
        /// a temporary copy of its editor text. lstDFC gets one entry per project file, appended to
        /// what the caller passed, and dirty entries are marked with their tab index and temporary
        /// name so the caller can delete the copies afterwards.
        /// </summary>
        public List<string> CompileTCFileList(string tempFile, string curDir, ref List<DirtyFileComponents> lstDFC)
        {

            List<string> lstProjectFiles = new List<string>();
            List<TabInfo> lstTabInfoIn = new List<TabInfo>();
            try
            {
                int count = 0;
                // The system's separator: the temporary names go to ctags on a command line, where
                // Mono reads a '\' as an escape and drops it.
                curDir = curDir + Path.DirectorySeparatorChar;
                foreach (TabInfo ti in TenaciousC_.TCM_.TabInfoL_)
                {
                    if (ti.TabPage_.Dirty_ == true)
                    {
                        lstTabInfoIn.Add(ti);
                    }
                }
                lstProjectFiles.AddRange(TenaciousC_.ProjectSettings_.Files_);
                // add filenames to list. Find corresponding index
                foreach (string fileName in lstProjectFiles)
                {
                    DirtyFileComponents df = new DirtyFileComponents();
                    df.SetFileName(fileName);
                    lstDFC.Add(df);
                }
                foreach (TabInfo ti in lstTabInfoIn)
                {
                    // The extension follows whether the name contains ".h" anywhere, not only at
                    // its end. Copies are numbered in the order dirty tabs are met: dirty main.c
                    // and util.h with tempFile tcTempIntelli become tcTempIntelli0.c and
                    // tcTempIntelli1.h. A dirty tab whose file is not in the project is skipped
                    // and takes no number.
                    string fileExt = ".c";
                    if (ti.FileName_.Contains(".h"))
                        fileExt = ".h";
                    int iDirtyFileInd = lstProjectFiles.FindIndex(item => item == ti.FileName_);
                    if (iDirtyFileInd != -1)
                    {
                        int iTabIndex = TenaciousC_.TCM_.TabInfoL_.FindIndex(item => item.FileName_ == ti.FileName_);
                        string newMaskedFileN = curDir + tempFile + count.ToString() + fileExt;
                        // GetText returns the editor text plus one trailing zero byte, and those
                        // bytes are what WriteBytesToFile receives.
                        byte[] dirtyText = GetText(iTabIndex);
                        int dirtyFileIndex = lstDFC.FindIndex(item => item.FileName_ == ti.FileName_);
                        if (dirtyFileIndex != -1)
                        {
                            lstDFC[dirtyFileIndex].IsDirty_ = true;
                            lstDFC[dirtyFileIndex].SetTabIndex(iTabIndex);
                            lstDFC[dirtyFileIndex].SetMaskedFileName(newMaskedFileN);
                        }
                        TenaciousC_.WriteBytesToFile(newMaskedFileN, dirtyText);
                        // Replacing at the same index keeps the list in the project's file order.
                        lstProjectFiles.RemoveAt(iDirtyFileInd);
                        lstProjectFiles.Insert(iDirtyFileInd, newMaskedFileN);
                        count++;
                    }
                }
            }
            catch (Exception ex)
            {
                LogComponent.logCritical(ex, MethodBase.GetCurrentMethod().ToString());
                LogComponent.logStack(ex, "");
            }
            return lstProjectFiles;
        }

        /// <summary>
        /// Fills a buffer of linelen + 1 bytes with the given line; the buffer is pinned with fixed
        /// so the editor can write into it. The caller must pass a length that covers the whole
        /// line, since the buffer size comes only from it; GetCurrentCharCount passes the length it
        /// has just queried.
        /// </summary>
        public unsafe byte[] GetLineText(int linelen, int line)
        {
            byte[] dirtLine = new byte[linelen + 1];
            try
            {
                fixed (byte* d = dirtLine)
                {
                    SendMessage(HwndScin_, 2153, (IntPtr)line, (IntPtr)d);
                }
            }
            catch (Exception ex)
            {
                LogComponent.logCritical(ex, MethodBase.GetCurrentMethod().ToString());
                LogComponent.logStack(ex, "");
            }
            return dirtLine;
        }

        /// <summary>
        /// Reads one line as text. The requested length is raised to the line's actual length when
        /// that is larger, so callers passing 200 get the full line either way. Trim(new char[1])
        /// strips zero characters from both ends, removing the unused tail of the buffer, and ASCII
        /// decoding turns every byte above 127 into '?'.
        /// </summary>
        public unsafe string GetLineTextAsString(int linelen, int line)
        {
            int actualLineLength = SendMessage(HwndScin_, 2350, (IntPtr)line, IntPtr.Zero);
            if (actualLineLength > linelen)
                linelen = actualLineLength;
            byte[] dirtLine = new byte[linelen + 1];
            string strLine = "";
            try
            {
                fixed (byte* d = dirtLine)
                {
                    SendMessage(HwndScin_, 2153, (IntPtr)line, (IntPtr)d);
                }
                strLine = Encoding.ASCII.GetString(dirtLine).Trim(new char[1]);
            }
            catch (Exception ex)
            {
                LogComponent.logCritical(ex, MethodBase.GetCurrentMethod().ToString());
                LogComponent.logStack(ex, "");
            }
            return strLine;
        }

        /// <summary>
        /// Returns the whole text of the tab at tabIndex, read after a length query into a buffer
        /// one byte longer; the length passed in is also one more, so the last byte is zero.
        /// GetDocumentWords splits on '\0' among its delimiters, which absorbs that byte.
        /// </summary>
        public unsafe byte[] GetText(int tabIndex)
        {
            int textlen = SendMessage(Parent_.GetScinHandleAt(tabIndex), 2183, IntPtr.Zero, IntPtr.Zero);
            byte[] dirtText = new byte[textlen + 1];
            try
            {
                fixed (byte* d = dirtText)
                {
                    SendMessage(Parent_.GetScinHandleAt(tabIndex), 2182, (IntPtr)(textlen + 1), (IntPtr)d);
                }
            }
            catch (Exception ex)
            {
                LogComponent.logCritical(ex, MethodBase.GetCurrentMethod().ToString());
                LogComponent.logStack(ex, "");
            }
            return dirtText;
        }

        /// <summary>
        /// Scans forward from posRelative and returns the index of the first whitespace, zero, '(',
        /// ')' or ';', which may be posRelative itself. Reaching max first returns -1. In foo(bar)
        /// starting at 0 the result is 3.
        /// </summary>
        public int FindStringWordEnd(string strLine, int posRelative, int max)
        {
            try
            {
                bool bLoop = true;
                string cDirt = "";
                while (bLoop)
                {
                    if (posRelative < max)
                    {
                        cDirt = strLine.Substring(posRelative, 1);
                        if (cDirt == "\r" || cDirt == "\n" || cDirt == " " || cDirt == "\t" || cDirt == "\0" || cDirt == "(" || cDirt == ")" || cDirt == ";")
                        {
                            bLoop = true;
                            return posRelative;
                        }
                        posRelative = posRelative + 1;
                    }
                    else
                    {
                        return -1;
                    }
                }
            }
            catch (Exception ex)
            {
                LogComponent.logCritical(ex, MethodBase.GetCurrentMethod().ToString());
                LogComponent.logStack(ex, "");
            }
            return -1;
        }

        /// <summary>
        /// Scans backward from posRelative and returns the index just after the first whitespace,
        /// '(', ')', '&amp;', '&gt;' or '.', or 0 when it runs off the start. In "  p-&gt;val"
        /// starting at 7 it stops at '&gt;' (index 4) and returns 5. Its delimiter set differs from
        /// FindStringWordEnd's: ';' and zero are not included here.
        /// </summary>
        public int FindStringWordStart(string strLine, int posRelative)
        {
            try
            {
                bool bLoop = true;
                string cDirt = "";
                while (bLoop)
                {
                    if (posRelative < 0)
                    {
                        return 0;
                    }
                    cDirt = strLine.Substring(posRelative, 1);
                    if (cDirt == "\r" || cDirt == "\n" || cDirt == " " || cDirt == "\t" || cDirt == "(" || cDirt == ")" || cDirt == "&" || cDirt == ">" || cDirt == ".")
                    {
                        bLoop = true;
                        return posRelative + 1;
                    }
                    posRelative = posRelative - 1;
                }
            }
            catch (Exception ex)
            {
                LogComponent.logCritical(ex, MethodBase.GetCurrentMethod().ToString());
                LogComponent.logStack(ex, "");
            }
            return -1;
        }

        static char[] DelimPeriod = new char[]{'.'};
        /// <summary>
        /// Split set for document words. '.', '-' and '&gt;' are included, so member accesses such
        /// as p-&gt;next.val yield p, next and val as separate words.
        /// </summary>
        static char[] DelimWhite = new char[]{' ','\n', '\r', '\t', '\0', ';', '"' ,',', '(', ')', '<', '>', '[',']', '{', '}', ':', '#', '.', '\\', '/', '%', '=', '&', '+', '-', '*'};

        /// <summary>
        /// Replaces lstWords with a new sorted list. With AutoCompleteType ALL it first takes every
        /// distinct word of the selected tab longer than one character other than the word being
        /// typed; then each keyword from the autocomplete field not already present is added, even
        /// one equal to the word being typed. With any other type only the keywords are listed.
        /// </summary>
        public void GetDocumentWords(ref List<string> lstWords, ref CurrentWord crntword)
        {
            try
            {
                byte[] byteLine = GetText(Parent_.GetSelectedTabIndex());
                string strWord = "";
                lstWords = new List<string>();
                foreach (byte b in byteLine)
                {
                    // Each byte becomes the char with the same code, so bytes above 127 map to
                    // Latin-1 characters rather than being decoded as UTF-8.
                    strWord = strWord + System.Convert.ToChar(b);
                }
                string[] words = strWord.Split(DelimWhite);
                if (AutoCompleteType_ == AutoCompleteType.ALL)
                {
                    foreach (string s in words)
                    {
                        if (s != "" && s.Length > 1 && s != crntword.Word_)
                        {
                            // Duplicates are found by a linear scan per word, so the cost grows
                            // with the square of the word count.
                            if (!SearchListWords(s, ref lstWords, ref crntword))
                            {
                                lstWords.Add(s);
                            }
                        }
                    }
                }
                string[] wordAuto = autocomplete.Split(DelimWhite);
                foreach (string s in wordAuto)
                {
                    if (!SearchListWords(s, ref lstWords, ref crntword))
                    {
                        lstWords.Add(s);
                    }
                }

                lstWords.Sort();
            }
            catch (Exception ex)
            {
                LogComponent.logCritical(ex, MethodBase.GetCurrentMethod().ToString());
                LogComponent.logStack(ex, "");
            }
        }

        /// <summary>
        /// Clears lstReduced and refills it with the words that start with currentstr, ignoring
        /// case under the current culture (the null CultureInfo). With currentstr st, static,
        /// struct and Stack are kept. lstReduced keeps its identity, so LstAutoComplete_ is the
        /// same list across calls.
        /// </summary>
        public void ReduceList(ref List<string> lstWords, ref List<string> lstReduced, string currentstr)
        {
            try
            {
                lstReduced.Clear();
                bool set = false;
                foreach (string str in lstWords)
                {
                    if (str.StartsWith(currentstr.ToString(), true, null))
                    {
                        lstReduced.Add(str);
                        set = true;
                    }
                    else
                    {
                    }
                }
            }
            catch (Exception ex)
            {
                LogComponent.logCritical(ex, MethodBase.GetCurrentMethod().ToString());
                LogComponent.logStack(ex, "");
            }
        }

        /// <summary>
        /// Removes duplicates by sorting first and then deleting the first of each equal adjacent
        /// pair; the sort is what brings repeats next to each other. [b, a, b] sorts to [a, b, b]
        /// and ends as [a, b].
        /// </summary>
        public void RemoveLikeWords(ref List<string> lstWords)
        {
            try
            {
                lstWords.Sort();
                int iCount = 0;
                while (iCount < (lstWords.Count - 1))
                {
                    if (lstWords[iCount] == lstWords[iCount + 1])
                    {
                        lstWords.RemoveAt(iCount);
                    }
                    else
                    {
                        iCount++;
                    }
                }
            }
            catch (Exception ex)
            {
                LogComponent.logCritical(ex, MethodBase.GetCurrentMethod().ToString());
                LogComponent.logStack(ex, "");
            }
        }

        /// <summary>
        /// String version of the same rule: splits on spaces dropping empty entries, sorts, removes
        /// equal neighbours and rejoins with a space after every word, so "b a  b" becomes "a b "
        /// with a trailing space. Equality is case-sensitive, so Foo and foo both stay.
        /// </summary>
        public void RemoveLikeWords(ref string strWords)
        {
            try
            {
                List<string> lstWords = new List<string>();
                string strTemp = "";
                lstWords.AddRange(strWords.Split(new char[] { ' ' }, StringSplitOptions.RemoveEmptyEntries));
                lstWords.Sort();
                int iCount = 0;
                while (iCount < (lstWords.Count - 1))
                {
                    if (lstWords[iCount] == lstWords[iCount + 1])
                    {
                        lstWords.RemoveAt(iCount);
                    }
                    else
                    {
                        iCount++;
                    }
                }
                foreach (string str in lstWords)
                {
                    strTemp = strTemp + str + " ";
                }
                strWords = strTemp;
            }
            catch (Exception ex)
            {
                LogComponent.logCritical(ex, MethodBase.GetCurrentMethod().ToString());
                LogComponent.logStack(ex, "");
            }
        }

        /// <summary>
        /// Exact, case-sensitive linear membership test over lstWords.
        /// </summary>
        public bool SearchListWords(string str, ref List<string> lstWords, ref CurrentWord crntword)
        {
            try
            {
                foreach (string s in lstWords)
                {
                    if (s == str)
                    {
                        return true;
                    }
                }
            }
            catch (Exception ex)
            {
                LogComponent.logCritical(ex, MethodBase.GetCurrentMethod().ToString());
                LogComponent.logStack(ex, "");
            }
            return false;
        }

        /// <summary>
        /// Shows the list only when the selected tab's text is non-empty, lPos is past position 0
        /// and strAutoComplete has content, closing any visible tip first; otherwise a visible tip
        /// is just closed. The text is read through the main form's GetText.
        /// </summary>
        public void AutoComplete(int CharacterCount, long lPos, ref List<string> lstAutoComplete, string strAutoComplete)
        {
            try
            {
                int ii = Math.Max(2, CharacterCount);
                byte[] arr = Parent_.Parent_.GetText(Parent_.GetSelectedTabIndex());
                if (arr.Length > 0 && lPos > 0 && strAutoComplete != "")
                {
                    if (CallTipForm_ != null && CallTipForm_.Visible)
                    {
                        CallTipForm_.Close();

                    }
                    CharAddedCallTip(ref strAutoComplete);
                }
                else
                {
                    if (CallTipForm_ != null && CallTipForm_.Visible)
                    {
                        CallTipForm_.Close();
                    }
                }
            }
            catch (Exception ex)
            {
                LogComponent.logCritical(ex, MethodBase.GetCurrentMethod().ToString());
                LogComponent.logStack(ex, "");
            }
        }

        /// <summary>
        /// Joins the words with a space after each; TrimEnd with an empty array trims white space,
        /// so the last space is dropped: [static, struct] gives "static struct". An empty list
        /// gives an empty string, which AutoComplete treats as nothing to show.
        /// </summary>
        public string CreateAutoCompleteString(ref List<string> lstAutoComplete)
        {
            string sparkline = "";
            try
            {
                foreach (string str in lstAutoComplete)
                {
                    sparkline = sparkline + str + " ";
                }
            }
            catch (Exception ex)
            {
                LogComponent.logCritical(ex, MethodBase.GetCurrentMethod().ToString());
                LogComponent.logStack(ex, "");
            }
            return sparkline.TrimEnd(new char[0]);
        }

        /// <summary>
        /// On a double click, adds every occurrence of the selected text in the current file as
        /// further selections. The selected bytes end with a zero, which is dropped before
        /// trimming; an empty or whitespace-only selection does nothing.
        /// </summary>
        public void PerformMultipleSelection()
        {
            try
            {
                byte[] btSelText = Parent_.Parent_.GetSelectedText(Parent_.GetSelectedTabIndex());
                if (btSelText.Length == 0) // No selected text
                {
                    return;
                }
                string strFileName = Parent_.Parent_.TCM_.GetFileNameAt(Parent_.GetSelectedTabIndex());
                string strSelText = "";
                List<SelectionPair> lstSelections = new List<SelectionPair>();
                foreach (byte b in btSelText)
                {
                    strSelText = strSelText + System.Convert.ToChar(b);
                }
                strSelText = strSelText.Substring(0, strSelText.Length - 1); // drop the trailing "\0" of the selected string
                strSelText = strSelText.Trim();
                if (strSelText != "")
                    lstSelections = Parent_.Parent_.FindAllFileInstances(strFileName, strSelText, true);
                else
                    return;
                // Before ranges are added, one message with no arguments is sent, then
                // iCurrMainSel and a position for it, curPos, are read; iCurrMainSel is sent back
                // once every occurrence has been added.
                SendMessage(HwndScin_, 2608, IntPtr.Zero, IntPtr.Zero);
                int iCurrMainSel = SendMessage(HwndScin_, 2575, IntPtr.Zero, IntPtr.Zero);
                int curPos = SendMessage(HwndScin_, 2579, (IntPtr)iCurrMainSel, IntPtr.Zero);
                for (int i = 0; i < lstSelections.Count; i++)
                {
                    long startPos = lstSelections[i].StartPos_;
                    int len = lstSelections[i].Len_;
                    // An occurrence whose start equals curPos is not sent again; each other one is
                    // sent as the pair start, start + Len_.
                    if (curPos != lstSelections[i].StartPos_)
                    {
                        SendMessage(HwndScin_, 2573, (IntPtr)startPos, (IntPtr)(startPos + len));
                    }
                }
                SendMessage(HwndScin_, 2574, (IntPtr)iCurrMainSel, IntPtr.Zero);
            }
            catch (Exception ex)
            {
                LogComponent.logCritical(ex, MethodBase.GetCurrentMethod().ToString());
                LogComponent.logStack(ex, "");
            }
        }

        // Mono makes the page a new window when a parent's window is remade (ExpandUserTab's
        // border change); the editor's notifications follow it there.
        protected override void OnHandleCreated(EventArgs e)
        {
            base.OnHandleCreated(e);
            // Nothing happens on a creation before the editor handle is set; afterwards each new
            // page handle takes the existing editor window as its child, so the editor stays
            // inside the page.
            if (HwndScin_ != IntPtr.Zero)
                SetParent(HwndScin_, Handle);
        }

        /// <summary>
        /// Handles the editor's notifications that arrive as WM_NOTIFY; every other message goes
        /// straight to the base class. Any exception, including one from the base handler, is
        /// logged and swallowed here.
        /// </summary>
        protected override unsafe void WndProc(ref Message m)
        {
            try
            {
                WindowsMessages windows = (WindowsMessages)m.Msg;


                if (windows == WindowsMessages.WM_NOTIFY)
                {
                    // LParam points at the notification record; it is only read during this call.
                    SCNotification* pScn = (SCNotification*)m.LParam;
                    ScintillaNotifications scintNum = (ScintillaNotifications)pScn->nmhdr.code;
                    switch (scintNum)
                    {
                        // A click in margin 2 goes to HandleCodeFoldClick; a click in any other
                        // margin passes the clicked line to Parent_.SetBreakpoint.
                        case ScintillaNotifications.SCN_MARGINCLICK:
                            int pos = pScn->position;
                            int line = SendMessage(pScn->nmhdr.hwndFrom, Scintilla.SCI_LINEFROMPOSITION, (IntPtr)pos, IntPtr.Zero);
                            if (!HandleCodeFoldClick(line, pScn->margin))
                            {
                                Parent_.SetBreakpoint(line, this);
                            }
                            break;
                        case ScintillaNotifications.SCN_UPDATEUI:
                            DetermineLineNumberMarginWidth();
                            long curPos = SendMessage(pScn->nmhdr.hwndFrom, Scintilla.SCI_GETCURRENTPOS, IntPtr.Zero, IntPtr.Zero);
                            int curPosLine = SendMessage(pScn->nmhdr.hwndFrom, Scintilla.SCI_LINEFROMPOSITION, (IntPtr)curPos, IntPtr.Zero);
                            // A move of one position on the same line keeps the tip, which is what
                            // typing or deleting one character does; a jump to another line or by
                            // more than one position closes it. With CurrentPos_ 50, a caret at 51
                            // keeps the tip and one at 53 closes it.
                            if (curPosLine != CurrentLine_ || (Math.Abs(curPos - CurrentPos_) > 1)) // Used in case of main selection change so that the intellisense doesn't redisplay
                            {
                                if (CallTipForm_ != null)
                                {
                                    CallTipForm_.Close();
                                    CallTipForm_.Type_ = CallTipType.NONE;
                                }
                            }
                            // Recorded after the comparison so the next update compares against
                            // this one.
                            SetCurrentLine(curPosLine);
                            SetCurrentPos((int)curPos);

                            // When both flags are set in the same update only the tab is handled,
                            // and the back-tab flag waits for the next update.
                            if (IsTabPressed_)
                            {
                                HandleTab();
                            }
                            else if (IsBackTab_)
                            {
                                HandleBackTab();
                            }

                            // Autocomplete reruns after a backspace so the list follows the
                            // shortened word.
                            if (AutoCompleteType_ != AutoCompleteType.NONE && IsBackButton_)
                            {
                                PerformAutoComplete(curPos);
                                IsBackButton_ = false;
                            }
                            HandleBraceHighlight();
                            Parent_.UpdateBreakpoints(this);
                            
                            break;
                        case ScintillaNotifications.SCN_CHARADDED:
                            long curPos1 = SendMessage(HwndScin_, Scintilla.SCI_GETCURRENTPOS, IntPtr.Zero, IntPtr.Zero);
                            // Only the low byte of the added character is taken and decoded as
                            // ASCII, so anything above 127 becomes '?'; HandleCallTipAction
                            // compares the result against '(', '.' and '>'.
                            string charAdded = System.Text.Encoding.ASCII.GetString(new byte[] { (byte)pScn->ch });
                            SetCurrentChar(pScn->ch);
                            CallTipType ctt = CallTipType.NONE;
                            if (CallTipForm_ != null)
                            {
                                ctt = CallTipForm_.Type_;
                            }

                            // Keys.Z matches none of the Left, Right or Back cases in
                            // GetLineFunction, so the caret column is used as it is. Auto-indent
                            // runs after tip handling for the same character.
                            HandleCallTipAction(ctt, charAdded, curPos1, Keys.Z);
                            HandleAutoIndent(pScn);
                            
                            break;
                        case ScintillaNotifications.SCN_SAVEPOINTREACHED:
                            this.Text = RealText_;
                            Dirty_ = false;
                            break;
                        case ScintillaNotifications.SCN_SAVEPOINTLEFT:
                            this.Text = RealText_ + "*";
                            Dirty_ = true;
                            break;
                        case ScintillaNotifications.SCN_DOUBLECLICK:
                            PerformMultipleSelection();
                            break;
                        case ScintillaNotifications.SCN_NEEDSHOWN:
                            break;
                        case ScintillaNotifications.SCN_MODIFIED:
                            break;
                        case ScintillaNotifications.SCN_PAINTED:
                            break;
                        case ScintillaNotifications.SCN_USERLISTSELECTION:
                            break;
                        case ScintillaNotifications.SCN_URIDROPPED:
                            break;
                        case ScintillaNotifications.SCN_DWELLSTART:
                            ShowCallTip(pScn, CallTipAction.MOUSEDWELL);
                            break;
                        case ScintillaNotifications.SCN_DWELLEND:
                            break;
                        default:
                            break;
                    }
                    m.HWnd = IntPtr.Zero;
                }
                base.WndProc(ref m);
            }
            catch (Exception ex)
            {
                LogComponent.logCritical(ex, MethodBase.GetCurrentMethod().ToString());
                LogComponent.logStack(ex, "");
            }
        }

        /// <summary>
        /// Finds the word at the caret, rebuilds the document word list, filters it by that word as
        /// a prefix and hands the joined result to AutoComplete. With no word at the caret, or a
        /// length of -1, an open tip is closed instead. lPos only reaches AutoComplete's position
        /// check.
        /// </summary>
        public void PerformAutoComplete(long lPos)
        {
            try
            {
                CurrentWord crntword = new CurrentWord();
                CharacterCount_ = GetCurrentCharCount(ref crntword);
                if (crntword.Word_ != "" && CharacterCount_ != -1)
                {
                    GetDocumentWords(ref LstDocumentWords, ref crntword);
                    ReduceList(ref LstDocumentWords, ref LstAutoComplete_, crntword.Word_);
                    string strAutoComplete = CreateAutoCompleteString(ref LstAutoComplete_);
                    if (CharacterCount_ > -1)
                    {
                        AutoComplete(CharacterCount_, lPos, ref LstAutoComplete_, strAutoComplete);
                    }
                    else
                    {
                        if (CallTipForm_ != null)
                        {
                            CallTipForm_.Close();
                        }
                    }
                }
                else
                {
                    if (CallTipForm_ != null)
                    {
                        CallTipForm_.Close();
                    }
                }
            }
            catch (Exception ex)
            {
                LogComponent.logCritical(ex, MethodBase.GetCurrentMethod().ToString());
                LogComponent.logStack(ex, "");
            }
        }

        /// <summary>
        /// Finds the word around the caret on its line and returns its length, or -1 when there is
        /// none. The end is searched forward from the caret column and the start backward from the
        /// column before it. On "  foo(bar)" with the caret after fo (column 4), the end is '(' at
        /// 5 and the start 2, so Word_ is foo and 3 is returned. With the caret between two spaces
        /// both ends meet and -1 comes back.
        /// </summary>
        public int GetCurrentCharCount(ref CurrentWord crntword)
        {
            try
            {
                long curPos = SendMessage(HwndScin_, Scintilla.SCI_GETCURRENTPOS, IntPtr.Zero, IntPtr.Zero);
                int LineNum = SendMessage(HwndScin_, Scintilla.SCI_LINEFROMPOSITION, (IntPtr)curPos, IntPtr.Zero);
                int CurrentLineLength = SendMessage(HwndScin_, 2350, (IntPtr)LineNum, IntPtr.Zero);
                long LineStartPos = SendMessage(HwndScin_, Scintilla.SCI_POSITIONFROMLINE, (IntPtr)LineNum, IntPtr.Zero);
                long RelativeEndPos = curPos - LineStartPos;
                int strStartPos = 0;
                int strEndPos = 0;
                byte[] dirtyLine = GetLineText(CurrentLineLength, LineNum);
                string lineDirt = "";
                foreach (byte b in dirtyLine)
                {
                    lineDirt = lineDirt + System.Convert.ToChar(b);
                }
                strEndPos = FindStringWordEnd(lineDirt, System.Convert.ToInt32(RelativeEndPos), lineDirt.Length);
                if (strEndPos == -1)
                {
                    return -1;
                }
                strStartPos = FindStringWordStart(lineDirt, System.Convert.ToInt32(RelativeEndPos - 1));
                if (strStartPos == -1)
                {
                    return -1;
                }
                string strTemp = lineDirt.Substring(strStartPos, strEndPos - strStartPos);
                // LineStartPos_ and LineEndPos_ are columns within the line, not document
                // positions.
                crntword.LineStartPos_ = strStartPos;
                crntword.LineEndPos_ = strEndPos;
                crntword.Word_ = lineDirt.Substring(strStartPos, strEndPos - strStartPos).Trim();
                return strEndPos - strStartPos > 0 ? strEndPos - strStartPos : -1;
            }
            catch (Exception ex)
            {
                LogComponent.logCritical(ex, MethodBase.GetCurrentMethod().ToString());
                LogComponent.logStack(ex, "");
            }
            return -1;
        }

        public void DetermineLineNumberMarginWidth()
        {
            try
            {
                int linecount = SendMessage(HwndScin_, 2154, IntPtr.Zero, IntPtr.Zero);
                if (linecount < 1000)
                {
                    SendMessage(HwndScin_, 2242, IntPtr.Zero, (IntPtr)30);
                }
                else if (linecount < 10000)
                {
                    SendMessage(HwndScin_, 2242, IntPtr.Zero, (IntPtr)40);
                }
                else if (linecount < 100000)
                {
                    SendMessage(HwndScin_, 2242, IntPtr.Zero, (IntPtr)50);
                }
                else if (linecount < 1000000)
                {
                    SendMessage(HwndScin_, 2242, IntPtr.Zero, (IntPtr)60);
                }
                else if (linecount < 10000000)
                {
                    SendMessage(HwndScin_, 2242, IntPtr.Zero, (IntPtr)70);
                }
            }
            catch (Exception ex)
            {
                LogComponent.logCritical(ex, MethodBase.GetCurrentMethod().ToString());
                LogComponent.logStack(ex, "");
            }
        }

        /// <summary>
        /// Queries the character before the caret first, then the one at the caret; the first
        /// non-negative answer is sent together with its own position, and when both are negative
        /// -1, -1 is sent. So with a candidate on both sides, the one before the caret wins.
        /// </summary>
        public void HandleBraceHighlight()
        {
            long curse = SendMessage(HwndScin_, Scintilla.SCI_GETCURRENTPOS, IntPtr.Zero, IntPtr.Zero);
            long leftbrace = SendMessage(HwndScin_, 2353, (IntPtr)(curse - 1), IntPtr.Zero);
            long rightbrace = SendMessage(HwndScin_, 2353, (IntPtr)curse, IntPtr.Zero);
            long currline = SendMessage(HwndScin_, Scintilla.SCI_LINEFROMPOSITION, (IntPtr)curse, IntPtr.Zero);
            if (leftbrace >= 0)
            {
                SendMessage(HwndScin_, 2351, (IntPtr)(curse - 1), (IntPtr)(leftbrace));
            }
            else if (rightbrace >= 0)
            {
                SendMessage(HwndScin_, 2351, (IntPtr)curse, (IntPtr)(rightbrace));
            }
            else
            {
                SendMessage(HwndScin_, 2351, (IntPtr)(-1), (IntPtr)(-1));
            }
        }

        public bool HandleCodeFoldClick(int line, int margin)
        {
            if (margin == 2)
            {
                int level = SendMessage(HwndScin_, 2225, (IntPtr)(line + 1), IntPtr.Zero);
                if (level == line)
                {
                    SendMessage(HwndScin_, 2231, (IntPtr)line, (IntPtr)0);
                }

                return true;
            }
            return false;
        }

        /// <summary>
        /// Runs once per tab press, on the following UI update. Only a selection spanning several
        /// lines is adjusted: with the caret before the selection end, the anchor goes to SelStop_
        /// - 2 and the caret back to SelStart_; otherwise the caret moves to SelStop_ - 2. For a
        /// selection 100..160 with the caret at 100 the result is anchor 158, caret 100.
        /// </summary>
        public void HandleTab()
        {
            try
            {
                IsTabPressed_ = false;
                SelectionParams sp = PopulateSelectionParameters();
                if (sp.SelStartLine_ - sp.SelStopLine_ != 0)
                {
                    if (sp.SelCurrent_ < sp.SelStop_)
                    {
                        SendMessage(HwndScin_, Scintilla.SCI_SETANCHOR, (IntPtr)(sp.SelStop_-2), IntPtr.Zero);
                        SendMessage(HwndScin_, Scintilla.SCI_SETCURRENTPOS, (IntPtr)sp.SelStart_, IntPtr.Zero);
                    }
                    else
                    {
                        SendMessage(HwndScin_, Scintilla.SCI_SETCURRENTPOS, (IntPtr)(sp.SelStop_-2), IntPtr.Zero);
                    }
                }
            }
            catch (Exception ex)
            {
                LogComponent.logCritical(ex, MethodBase.GetCurrentMethod().ToString());
                LogComponent.logStack(ex, "");
            }
        }

        /// <summary>
        /// Collects start, end, their lines and the caret in one structure; if a call throws, the
        /// fields filled so far are returned and the rest stay at their defaults.
        /// </summary>
        public SelectionParams PopulateSelectionParameters()
        {
            SelectionParams sp = new SelectionParams();
            try
            {
                long selStart = SendMessage(HwndScin_, 2585, (IntPtr)0, IntPtr.Zero);
                long selStop = SendMessage(HwndScin_, Scintilla.SCI_GETSELECTIONEND, (IntPtr)0, IntPtr.Zero);
                long selStartLine = SendMessage(HwndScin_, Scintilla.SCI_LINEFROMPOSITION, (IntPtr)selStart, IntPtr.Zero);
                long selStopLine = SendMessage(HwndScin_, Scintilla.SCI_LINEFROMPOSITION, (IntPtr)selStop, IntPtr.Zero);
                long selCurrent = SendMessage(HwndScin_, Scintilla.SCI_GETCURRENTPOS, (IntPtr)0, IntPtr.Zero);
                sp.SelStart_ = selStart;
                sp.SelStop_ = selStop;
                sp.SelStartLine_ = selStartLine;
                sp.SelStopLine_ = selStopLine;
                sp.SelCurrent_ = selCurrent;
            }
            catch (Exception ex)
            {
                LogComponent.logCritical(ex, MethodBase.GetCurrentMethod().ToString());
                LogComponent.logStack(ex, "");
            }
            return sp;
        }

        /// <summary>
        /// Only clears the flag so the next update does not see it again.
        /// </summary>
        public void HandleBackTab()
        {
            IsBackTab_ = false;
        }

        /// <summary>
        /// Indentation runs only with an empty selection whose position is past 0.
        /// </summary>
        public unsafe void HandleAutoIndent(SCNotification* pScn)
        {
            Sci_CharacterRange cp = GetSelection();
            long selStart = cp.cpMin;
            long selEnd = cp.cpMax;
            if (selEnd == selStart && selStart > 0)
            {
                AutomaticIndentation((byte)pScn->ch, HwndScin_);
            }
        }

        /// <summary>
        /// Builds intel_ from the saved project files; without a project path it returns at once
        /// and intel_ stays unparsed. The source path is the project file's directory and the
        /// current directory is the application path; ctags parsing comes before processReferences
        /// and the local pass, the same order HandleCallTipAction uses. Any exception is swallowed
        /// without logging.
        /// </summary>
        public void InitializeIntellisense(Form1 tenaciousC)
        {
            try
            {
                string strCurrentProjectFileName = tenaciousC.ProjectSettings_.ProjectNameFullPath_;
                if (strCurrentProjectFileName == "")
                {
                    return;
                }
                string strCurrentSourceFileName = new FileInfo(tenaciousC.ProjectSettings_.ProjectNameFullPath_).Directory.FullName;

                intel_.setSourcePath(strCurrentSourceFileName);
                intel_.setCurrentDirectory(tenaciousC.appPath);
                intel_.parseCTags(tenaciousC.ProjectSettings_.Files_);
                intel_.processReferences();
                intel_.parseLocal(tenaciousC.ProjectSettings_.Files_);
                
                TreeView TVGlobal;
                TreeView TVLocal;
                TreeView TVMerged = new TreeView();
                TVMerged.Font = new Font("Arial", 12);
                
                TVGlobal = intel_.xView;
                TVLocal = intel_.xLocalView;
                TreeNode tn = new TreeNode("[Global]");
                foreach (TreeNode t in TVGlobal.Nodes)
                {
                    tn.Nodes.Add(t.Clone() as TreeNode);
                } 
                // In FULL mode the merged tree is docked into the fourth ObjForm.
                TVMerged.Nodes.Add(tn);
                {
                    if (Parent_.Parent_.tcFeatures_ == Form1.TCFeatures.FULL)
                    {
                        ObjForm of = Parent_.Parent_.ObjFormManager_.ObjFormLst_[3];
                        TVMerged.Dock = DockStyle.Fill;
                        of.Controls.Add(TVMerged);
                    }
                }
            }
            catch (Exception )
            {
            }
        }

        public bool IsInFunctionBounds(IntPtr hWnd)
        {
            try
            {
                CurrentLinePosParams clpp = SetCurrentLineAndPos(hWnd);
                long relativeCurrPos = clpp.CurrentPos_ - clpp.LineStartPos_;
                string strLine = GetLineTextAsString(200, (int)clpp.CurrentLine_);
                List<string> lst = GetAllLineFunctions(strLine, (int)relativeCurrPos);
            }
            catch (Exception ex)
            {
                LogComponent.logCritical(ex, MethodBase.GetCurrentMethod().ToString());
                LogComponent.logStack(ex, "");
            }
            return false;
        }

        /// <summary>
        /// Caret position, its line and that line's start are read in this order, since each query
        /// feeds the next; the caret column is CurrentPos_ minus LineStartPos_.
        /// </summary>
        public CurrentLinePosParams SetCurrentLineAndPos(IntPtr hWnd)
        {
            CurrentLinePosParams clpp = new CurrentLinePosParams();
            clpp.CurrentPos_ = SendMessage(hWnd, Scintilla.SCI_GETCURRENTPOS, IntPtr.Zero, IntPtr.Zero);
            clpp.CurrentLine_ = SendMessage(hWnd, Scintilla.SCI_LINEFROMPOSITION, (IntPtr)clpp.CurrentPos_, IntPtr.Zero);
            clpp.LineStartPos_ = SendMessage(hWnd, Scintilla.SCI_POSITIONFROMLINE, (IntPtr)clpp.CurrentLine_, IntPtr.Zero);
            return clpp;
        }

        /// <summary>
        /// Finds the innermost call the caret is inside on its line and which argument it is in.
        /// keyData shifts the column one left for Left or Back and one right for Right. Two cases
        /// return an empty result at once: Right two characters before the line string's end, and
        /// Left at column 0.
        /// </summary>
        public FunctionParams GetLineFunction(IntPtr hWnd, Keys keydata)
        {
            CurrentLinePosParams clpp = SetCurrentLineAndPos(hWnd);
            string strLine = GetLineTextAsString(200, (int)clpp.CurrentLine_);
            long relativeCurrPos = clpp.CurrentPos_ - clpp.LineStartPos_;

            if (relativeCurrPos == strLine.Length-2 && keydata == Keys.Right )
            {
                return new FunctionParams();
            }
            if (relativeCurrPos == 0 && keydata == Keys.Left )
            {
                return new FunctionParams();
            }

            if (keydata == Keys.Left || keydata == Keys.Back)
            {
                relativeCurrPos = relativeCurrPos - 1;
            }
            else if (keydata == Keys.Right)
            {
                relativeCurrPos = relativeCurrPos + 1;
            }
            int iStartPos = 0;
            string strWord = "";
            string strEnd = "";
            FunctionParams fp = new FunctionParams();
            fp.FuncName_ = "";
            fp.LineText_ = strLine;
            bool bFoundName = false;
            try
            {
                string c = "";
                bool funcCall = false;
                iStartPos = 0;
                int funcStart = 0;
                // Scans left from the character before the caret. Each ')' raises a nesting count
                // that the next '(' lowers, so closed inner calls are skipped; the first '(' met
                // at depth zero starts name collection. Letters, digits and '_' then build the
                // name right to left until any other character ends it.
                for (int i = (int)relativeCurrPos - 1; i > -1; i--)
                {
                    c = strLine.Substring(i, 1);
                    if (c == "(")
                    {
                        if (!funcCall || (funcCall && strWord == ""))
                        {
                            strWord = "";
                            if (iStartPos > 0)
                            {
                                iStartPos--;
                                funcCall = false;
                            }
                            else
                            {
                                funcCall = true;
                            }
                            continue;
                        }
                        else
                        {
                            if (funcCall && strWord != "")
                            {
                                strEnd = strWord;
                                strWord = "";
                                funcStart = i;
                                bFoundName = true;
                                break;
                            }
                        }
                    }
                    else if (c == ")")
                    {
                        strWord = "";
                        funcCall = false;
                        iStartPos++;
                    }
                    else if (Char.IsDigit(c, 0))
                    {
                        if (funcCall)
                            strWord = c + strWord;
                    }
                    else if (Char.IsLetter(c, 0) || c == "_" )
                    {
                        if (funcCall)
                            strWord = c + strWord;
                    }
                    else if (c == ",")
                    {
                        // A comma met after the opening '(' clears the name collected so far and
                        // cancels the pending call, so scanning continues left in search of an
                        // outer '('.
                        if (funcCall != false)
                        {
                            strWord = "";
                            funcCall = false;
                        }
                    }
                    else if (funcCall && strWord != "")
                    {
                        strEnd = strWord;
                        strWord = "";
                        funcStart = i;
                        bFoundName = true;
                        break;
                    }
                }
                // A name that reaches the start of the line ends the loop without a delimiter; it
                // is still taken, with bFoundName false and funcStart 0.
                if(strWord != "")
                {
                    strEnd = strWord;
                }
                if (strEnd != "")
                {
                    // FuncLeftBracePos_ ends up as the column where the name starts: one past the
                    // delimiter that stopped the scan, or 0 when the name begins the line.
                    fp.FuncLeftBracePos_ = bFoundName ? funcStart + 1 : funcStart;
                    fp.FuncName_ = strEnd;
                    fp.LineText_ = strLine;
                    fp.CurrentLinePos_ = (int)relativeCurrPos;
                    
                    string afterUp = strLine.Substring(fp.FuncLeftBracePos_);
                    string afterName = strLine.Substring(fp.FuncLeftBracePos_ + fp.FuncName_.Length);
                    int unclosedPar = 0;
                    int funcP = -1;
                    int addComma = 0;
                    // wordLen is the caret's distance past the name, in the same units as
                    // addComma, which counts characters from the name's end. Each comma at depth
                    // one records its offset, and the first one at or beyond the caret fixes the
                    // parameter number; otherwise the number is the count of such commas plus one.
                    int wordLen = fp.CurrentLinePos_ - (fp.FuncLeftBracePos_ + fp.FuncName_.Length);
                    bool bStart = false;
                    List<int> lstCounter = new List<int>();
                    foreach (char ch in afterName)
                    {
                        if (bStart == false)
                        {
                            if (ch.ToString() == "(")
                            {
                                unclosedPar++;
                                bStart = true;
                            }
                        }
                        else
                        {
                            if (ch.ToString() == "(")
                                unclosedPar++;
                            else if (ch.ToString() == ")")
                                unclosedPar--;
                            else if (ch.ToString() == "," && unclosedPar == 1)
                            {
                                lstCounter.Add(addComma);
                                if (wordLen <= addComma)
                                {
                                    funcP = lstCounter.Count;
                                    break;
                                }
                            }
                        }
                        if (bStart && unclosedPar == 0)
                        {
                            break;
                        }
                        addComma++;
                    }
                    // For "x = max(a, min(b, c), d" with the caret at the end (column 23), the
                    // name is max at column 4 and wordLen is 16. Depth-one commas sit at offsets 2
                    // and 13, neither reaches 16, so CurrentParam_ is 3; the comma inside min( is
                    // at depth 2 and is not counted.
                    if (funcP == -1)
                    {
                        fp.CurrentParam_ = lstCounter.Count + 1;
                    }
                    else
                    {
                        fp.CurrentParam_ = funcP;
                    }
                }
            }
            catch (Exception ex)
            {
                LogComponent.logCritical(ex, MethodBase.GetCurrentMethod().ToString());
                LogComponent.logStack(ex, "");
            }
            return fp;
        }

        /// <summary>
        /// Runs the same backward scan as GetLineFunction over strLine from currentOffset, stopping
        /// at the same points.
        /// </summary>
        public List<string> GetAllLineFunctions(string strLine, int currentOffset)
        {
            int iStartPos = 0;
            string strWord = "";
            List<string> lstFunc = new List<string>();
            try
            {
                string c = "";
                bool funcCall = false;
                iStartPos = 0;
                for (int i = currentOffset - 1; i > -1; i--)
                {
                    c = strLine.Substring(i, 1);
                    if (c == "(")
                    {
                        if (!funcCall || (funcCall && strWord == ""))
                        {
                            strWord = "";
                            if (iStartPos > 0)
                            {
                                iStartPos--;
                                funcCall = false;
                            }
                            else
                            {
                                funcCall = true;
                            }
                        }
                        else
                        {
                            if (funcCall && strWord != "")
                            {
                                strWord = "";
                                break;
                            }
                        }
                    }
                    else if (c == ")")
                    {
                        strWord = "";
                        funcCall = false;
                        iStartPos++;
                    }
                    else if (Char.IsDigit(c, 0))
                    {
                        if (funcCall)
                            strWord = c + strWord;
                    }
                    else if (Char.IsLetter(c, 0) || c == "_")
                    {
                        if (funcCall)
                            strWord = c + strWord;
                    }
                    else if (c == ",")
                    {
                        if (funcCall != false)
                        {
                            strWord = "";
                            funcCall = false;
                        }
                    }
                    else if (funcCall && strWord != "")
                    {
                        strWord = "";
                        break;
                    }
                }
            }
            catch (Exception ex)
            {
                LogComponent.logCritical(ex, MethodBase.GetCurrentMethod().ToString());
                LogComponent.logStack(ex, "");
            }
            return lstFunc;
        }
    }
}
