using System;
using System.Collections.Generic;
using System.IO;
using System.Reflection;
using System.Text;
using System.Windows.Forms;
using TelnoNia.Intellisense;

namespace TelnoNia
{
    /// <summary>
    /// Find and replace helpers, the word helpers behind IntelliSense, and the editor's and the
    /// C declarations pane's context-menu handlers.
    /// </summary>
    public partial class Form1
    {
        /// <summary>
        /// The Find / Replace / Go To form, made once in the constructor and only hidden when closed.
        /// </summary>
        public Search frmSearch_;

        #region CONTEXT MENU ITEMS
        public ToolStripItem ScinUndo_;
        public ToolStripItem ScinRedo_;
        public ToolStripItem ScinCut_;
        public ToolStripItem ScinCopy_;
        public ToolStripItem ScinPaste_;
        public ToolStripItem ScinSelectAll_;
        public ToolStripItem ScinClose_;
        public ToolStripItem ScinFindReferences_;
        public ToolStripItem ScinParseCDecl_;
        public ToolStripItem ScinGotoDefinition_;

        public ToolStripItem CDeclCut_;
        public ToolStripItem CDeclCopy_;
        public ToolStripItem CDeclPaste_;
        public ToolStripItem CDeclSelectAll_;
        public ToolStripItem CDeclClearAll_;
        #endregion

        #region EDITOR TEXT

        /// <summary>
        /// The contents of a file, as its editor holds it if it is open in a tab (what a save
        /// writes), otherwise as it is on disk, each byte taken as one char, so positions in the
        /// string are the editor's positions and a write back byte by byte keeps the file as it
        /// was. A file that cannot be read gives "".
        /// </summary>
        public string GetFileContents(string path)
        {
            try
            {
                int tabIndex = TCM_.FileListSearch(path);
                byte[] bytes = tabIndex != -1 ? GetText(tabIndex) : File.ReadAllBytes(path);
                return BytesToString(bytes, bytes.Length);
            }
            catch (Exception e)
            {
                LogComponent.logCritical(e, MethodBase.GetCurrentMethod().ToString());
                LogComponent.logStack(e, "");
            }
            return "";
        }

        /// <summary>
        /// The first count bytes, each byte taken as one char.
        /// </summary>
        private static string BytesToString(byte[] bytes, int count)
        {
            StringBuilder sb = new StringBuilder();
            for (int i = 0; i < count; i++)
            {
                sb.Append((char)bytes[i]);
            }
            return sb.ToString();
        }

        /// <summary>
        /// The start and end of the selected editor's document: cpMin is 0 and cpMax the length.
        /// </summary>
        public Sci_CharacterRange GetDocStartStopPos()
        {
            Sci_CharacterRange cr = new Sci_CharacterRange();
            try
            {
                cr.cpMin = 0;
                cr.cpMax = FormSendMessage(TCM_.GetSelectedScinHandle(), 2006, IntPtr.Zero, IntPtr.Zero); //SCI_GETLENGTH
            }
            catch (Exception e)
            {
                LogComponent.logCritical(e, MethodBase.GetCurrentMethod().ToString());
                LogComponent.logStack(e, "");
            }
            return cr;
        }
        #endregion

        #region FIND ALL

        /// <summary>
        /// Every occurrence of strToFind in every file of the project, file by file in project
        /// order. Case always matters; with matchWord an occurrence counts only when no word
        /// character touches it on either side.
        /// </summary>
        public List<SelectionPair> FindAllInstances(string strToFind, bool matchWord)
        {
            List<SelectionPair> lstPairs = new List<SelectionPair>();
            try
            {
                foreach (string fileName in ProjectSettings_.Files_)
                {
                    lstPairs.AddRange(FindAllFileInstances(fileName, strToFind, matchWord));
                }
            }
            catch (Exception e)
            {
                LogComponent.logCritical(e, MethodBase.GetCurrentMethod().ToString());
                LogComponent.logStack(e, "");
            }
            return lstPairs;
        }

        /// <summary>
        /// Every occurrence of strToFind in one file. A file open in a tab is searched as its
        /// editor holds it, unsaved changes included; any other file as it is on disk. Each pair
        /// holds the document position and length of the match, its 1-based line, the line's text
        /// and the match's offset within the line. An empty strToFind finds nothing.
        /// </summary>
        public List<SelectionPair> FindAllFileInstances(string fileName, string strToFind, bool matchWord)
        {
            List<SelectionPair> lstPairs = new List<SelectionPair>();
            try
            {
                if (strToFind == null || strToFind == "")
                {
                    return lstPairs;
                }
                string contents = GetFileContents(fileName);

                int line = 1;
                int lineStart = 0;
                int counted = 0;
                int pos = contents.IndexOf(strToFind, 0, StringComparison.Ordinal);
                while (pos != -1)
                {
                    int end = pos + strToFind.Length;
                    bool isMatch = true;
                    if (matchWord)
                    {
                        if ((pos > 0 && IsWord(contents[pos - 1])) || (end < contents.Length && IsWord(contents[end])))
                        {
                            isMatch = false;
                        }
                    }
                    if (isMatch)
                    {
                        // lines are counted from where the previous match left off
                        for (; counted < pos; counted++)
                        {
                            if (contents[counted] == '\n')
                            {
                                line++;
                                lineStart = counted + 1;
                            }
                        }
                        int lineEnd = contents.IndexOf('\n', lineStart);
                        if (lineEnd == -1)
                        {
                            lineEnd = contents.Length;
                        }
                        SelectionPair sp = new SelectionPair(pos, strToFind.Length, fileName);
                        sp.LineNumber_ = line;
                        sp.Offset_ = pos - lineStart;
                        sp.StringToFind_ = strToFind;
                        sp.LineContents_ = contents.Substring(lineStart, lineEnd - lineStart).Trim();
                        lstPairs.Add(sp);
                    }
                    pos = contents.IndexOf(strToFind, pos + 1, StringComparison.Ordinal);
                }
            }
            catch (Exception e)
            {
                LogComponent.logCritical(e, MethodBase.GetCurrentMethod().ToString());
                LogComponent.logStack(e, "");
            }
            return lstPairs;
        }
        #endregion

        #region WORD HELPERS

        /// <summary>
        /// True for the characters a C identifier is made of: letters, digits and '_'.
        /// </summary>
        public bool IsWord(char c)
        {
            return Char.IsLetterOrDigit(c) || c == '_';
        }

        /// <summary>
        /// Walks left from posRelative over word characters and returns the index of the first
        /// one, which is 0 when the word starts the line; -1 on a position outside the line.
        /// </summary>
        public int FindStringWordStart(string strLine, int posRelative)
        {
            List<char> lstOverride = new List<char>();
            return FindStringWordStart(strLine, posRelative, ref lstOverride);
        }

        /// <summary>
        /// As the two-argument form, but the characters in lstOverride count as word characters
        /// too, so "p->q" is read as one word when '-' and '>' are listed.
        /// </summary>
        public int FindStringWordStart(string strLine, int posRelative, ref List<char> lstOverride)
        {
            try
            {
                while (true)
                {
                    if (posRelative < 0)
                    {
                        return 0;
                    }
                    char c = strLine[posRelative];
                    if (IsWord(c) || lstOverride.Contains(c))
                    {
                        posRelative = posRelative - 1;
                        continue;
                    }
                    return posRelative + 1;
                }
            }
            catch (Exception e)
            {
                LogComponent.logCritical(e, MethodBase.GetCurrentMethod().ToString());
                LogComponent.logStack(e, "");
            }
            return -1;
        }

        /// <summary>
        /// As the three-argument form, but the characters in lstOverride count as word characters
        /// too.
        /// </summary>
        public int FindStringWordEnd(string strLine, int posRelative, int max, ref List<char> lstOverride)
        {
            try
            {
                while (posRelative < max)
                {
                    char c = strLine[posRelative];
                    if (IsWord(c) || lstOverride.Contains(c))
                    {
                        posRelative = posRelative + 1;
                        continue;
                    }
                    return posRelative;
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

        #region EDITOR CONTEXT MENU

        private void ScinUndo__Click(object sender, EventArgs e)
        {
            FormSendMessage(TCM_.GetSelectedScinHandle(), 2176, IntPtr.Zero, IntPtr.Zero); //SCI_UNDO
        }

        private void ScinRedo__Click(object sender, EventArgs e)
        {
            FormSendMessage(TCM_.GetSelectedScinHandle(), 2011, IntPtr.Zero, IntPtr.Zero); //SCI_REDO
        }

        private void ScinCut__Click(object sender, EventArgs e)
        {
            FormSendMessage(TCM_.GetSelectedScinHandle(), 2177, IntPtr.Zero, IntPtr.Zero); //SCI_CUT
        }

        private void ScinCopy__Click(object sender, EventArgs e)
        {
            FormSendMessage(TCM_.GetSelectedScinHandle(), 2178, IntPtr.Zero, IntPtr.Zero); //SCI_COPY
        }

        private void ScinPaste__Click(object sender, EventArgs e)
        {
            FormSendMessage(TCM_.GetSelectedScinHandle(), 2179, IntPtr.Zero, IntPtr.Zero); //SCI_PASTE
        }

        private void ScinSelectAll__Click(object sender, EventArgs e)
        {
            FormSendMessage(TCM_.GetSelectedScinHandle(), Scintilla.SCI_SELECTALL, IntPtr.Zero, IntPtr.Zero);
        }

        /// <summary>
        /// Closes the selected editor tab, as the tab strip's Close Tab does.
        /// </summary>
        private void ScinClose__Click(object sender, EventArgs e)
        {
            EditorTabControlClose__Click(sender, e);
        }

        /// <summary>
        /// Parses the project as it stands, unsaved tabs included, and moves to the line where the
        /// word at the caret is defined, opening its file when needed. A word with no definition
        /// leaves the editor as it is.
        /// </summary>
        private void ScinGotoDefinition__Click(object sender, EventArgs e)
        {
            try
            {
                string word = GetCurrentWord();
                if (word == "")
                {
                    return;
                }
                List<DirtyFileComponents> lstDirty = new List<DirtyFileComponents>();
                IntelliSense isense = ParseProjectSymbols(ref lstDirty);
                IntelliData data = isense.checkIntelli(word);
                if (data == null)
                {
                    TreeNode[] locals = isense.findNodes(word, isense.xLocalView);
                    if (locals.Length > 0)
                    {
                        data = (IntelliData)locals[0].Tag;
                    }
                }
                if (data == null)
                {
                    return;
                }
                // a definition found in the temporary copy of an unsaved tab belongs to that tab's file
                string fileName = data.FileName;
                foreach (DirtyFileComponents dfc in lstDirty)
                {
                    if (dfc.IsDirty_ && dfc.GetMaskedFileName() == fileName)
                    {
                        fileName = dfc.FileName_;
                    }
                }
                int index = TCM_.FileListSearch(fileName);
                if (index == -1)
                {
                    TCM_.AddNewTab(true, fileName, false, true, false);
                }
                else
                {
                    TCM_.SetSelectedTabIndex(index);
                }
                IntPtr hWnd = TCM_.GetSelectedScinHandle();
                FormSendMessage(hWnd, Scintilla.SCI_ENSUREVISIBLEENFORCEPOLICY, (IntPtr)(data.LineNumber - 1), IntPtr.Zero);
                FormSendMessage(hWnd, Scintilla.SCI_GOTOLINE, (IntPtr)(data.LineNumber - 1), IntPtr.Zero);
            }
            catch (Exception ex)
            {
                LogComponent.logCritical(ex, MethodBase.GetCurrentMethod().ToString());
                LogComponent.logStack(ex, "");
            }
        }

        /// <summary>
        /// Lists every whole-word use of the word at the caret in the project's files in the
        /// Search Results tab, where a double-click jumps to it.
        /// </summary>
        private void ScinFindReferences__Click(object sender, EventArgs e)
        {
            try
            {
                string word = GetCurrentWord();
                if (word == "")
                {
                    return;
                }
                List<SelectionPair> lstPairs = FindAllInstances(word, true);
                TabUserMessages_.FillDataGrid(lstPairs);
                TabUserMessages_.SelectedIndex = 2;
                ExpandUserTab(true);
            }
            catch (Exception ex)
            {
                LogComponent.logCritical(ex, MethodBase.GetCurrentMethod().ToString());
                LogComponent.logStack(ex, "");
            }
        }

        /// <summary>
        /// Explains the selected declaration, or the caret's line when nothing is selected, in
        /// English through Cdecl, and writes the declaration and its explanation to the C
        /// declarations pane.
        /// </summary>
        private void ScinParseCDecl__Click(object sender, EventArgs e)
        {
            try
            {
                byte[] selected = GetSelectedText(TCM_.GetSelectedTabIndex());
                string declaration = BytesToString(selected, selected.Length - 1);
                if (declaration.Trim() == "")
                {
                    IntPtr hWnd = TCM_.GetSelectedScinHandle();
                    int pos = FormSendMessage(hWnd, Scintilla.SCI_GETCURRENTPOS, IntPtr.Zero, IntPtr.Zero);
                    int line = FormSendMessage(hWnd, Scintilla.SCI_LINEFROMPOSITION, (IntPtr)pos, IntPtr.Zero);
                    int length = FormSendMessage(hWnd, 2350, (IntPtr)line, IntPtr.Zero); //SCI_LINELENGTH
                    byte[] lineText = GetLineText(length, line);
                    declaration = BytesToString(lineText, length);
                }
                declaration = declaration.Trim(new char[] { '{', '}', ' ', '\t', '\r', '\n' });
                if (declaration == "")
                {
                    return;
                }
                string explanation = CdeclUtil.Cdecl.runCDecl(CdeclUtil.Cdecl.Type.explain, declaration);
                if (explanation == null)
                {
                    explanation = "";
                }
                // the pane is read-only (InitializeCDeclTab) except while the program writes to it
                ScintillaFunctions SF = new ScintillaFunctions();
                FormSendMessage(frmObjectView5.hWndCDecl_, 2171, (IntPtr)0, IntPtr.Zero); //SCI_SETREADONLY
                SF.ScintillaAppendText(frmObjectView5.hWndCDecl_, declaration + "\r\n    " + explanation + "\r\n", false);
                FormSendMessage(frmObjectView5.hWndCDecl_, 2171, (IntPtr)1, IntPtr.Zero); //SCI_SETREADONLY
            }
            catch (Exception ex)
            {
                LogComponent.logCritical(ex, MethodBase.GetCurrentMethod().ToString());
                LogComponent.logStack(ex, "");
            }
        }

        /// <summary>
        /// Runs ctags over the project's files the way the editor's call tips do: unsaved tabs
        /// are parsed from temporary copies, which are deleted once the parse is done.
        /// </summary>
        private IntelliSense ParseProjectSymbols(ref List<DirtyFileComponents> lstDirty)
        {
            ScinTabPage tabPage = (ScinTabPage)TCM_.GetTabPageAt(TCM_.GetSelectedTabIndex());
            string projectDir = new FileInfo(ProjectSettings_.ProjectNameFullPath_).Directory.FullName;
            IntelliSense isense = new IntelliSense();
            isense.setSourcePath(projectDir);
            isense.setCurrentDirectory(appPath);
            List<string> files = tabPage.CompileTCFileList("tcTempIntelli", projectDir, ref lstDirty);
            isense.parseCTags(files);
            isense.processReferences();
            isense.parseLocal(files);
            foreach (DirtyFileComponents dfc in lstDirty)
            {
                if (File.Exists(dfc.GetMaskedFileName()))
                {
                    File.Delete(dfc.GetMaskedFileName());
                }
            }
            return isense;
        }
        #endregion

        #region C DECLARATIONS PANE CONTEXT MENU

        private void CDeclCut__Click(object sender, EventArgs e)
        {
            FormSendMessage(frmObjectView5.hWndCDecl_, 2177, IntPtr.Zero, IntPtr.Zero); //SCI_CUT
        }

        private void CDeclCopy__Click(object sender, EventArgs e)
        {
            FormSendMessage(frmObjectView5.hWndCDecl_, 2178, IntPtr.Zero, IntPtr.Zero); //SCI_COPY
        }

        private void CDeclPaste__Click(object sender, EventArgs e)
        {
            FormSendMessage(frmObjectView5.hWndCDecl_, 2179, IntPtr.Zero, IntPtr.Zero); //SCI_PASTE
        }

        private void CDeclSelectAll__Click(object sender, EventArgs e)
        {
            FormSendMessage(frmObjectView5.hWndCDecl_, Scintilla.SCI_SELECTALL, IntPtr.Zero, IntPtr.Zero);
        }

        private void CDeclClearAll__Click(object sender, EventArgs e)
        {
            FormSendMessage(frmObjectView5.hWndCDecl_, 2171, (IntPtr)0, IntPtr.Zero); //SCI_SETREADONLY
            FormSendMessage(frmObjectView5.hWndCDecl_, 2004, IntPtr.Zero, IntPtr.Zero); //SCI_CLEARALL
            FormSendMessage(frmObjectView5.hWndCDecl_, 2171, (IntPtr)1, IntPtr.Zero); //SCI_SETREADONLY
        }
        #endregion
    }
}
