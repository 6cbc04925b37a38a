/*
 * Keeps the project's breakpoint list in ProjectSettings_.Breakpoints_ in step with the native
 * set_breakpoint call and with marker 3 in each tab's Scintilla editor, and provides path helpers
 * for project files. The list stores 0-based editor lines. Each native call gets the same line
 * plus one and a NUL-terminated ASCII path with '/' separators; flag 0 is used where a breakpoint
 * is added or re-sent and flag 1 where one is removed. PackInitialBreakpoints serialises the same
 * list into one byte buffer, and the path helpers turn project file paths into "..."-prefixed
 * relative forms, find a directory above the startup folder, and search a folder tree for moved
 * files. Nearly every method catches its own exceptions and logs them through LogComponent.
 */
using System;
using System.IO;
using System.Net;
using System.Windows.Forms;
using System.Reflection;
using System.Collections.Generic;
using System.Text;
using System.Drawing;

namespace TelnoNia
{
    public partial class Form1 : Form
    {
        /// <summary>
        /// Removes every stored breakpoint for the tab's file, unregistering each one natively with
        /// flag 1. The Scintilla markers in the tab are not touched here.
        /// </summary>
        public unsafe void ClearAllBreakpointsInTab(TabInfo ti)
        {
            try
            {
                // Walks the list from the end so that RemoveAt(i) only shifts entries that have
                // already been visited.
                for (int i = ProjectSettings_.Breakpoints_.Count - 1; i >= 0; i--)
                {
                    if (ti.FileName_ == ProjectSettings_.Breakpoints_[i].FileName_)
                    {
                        // The appended '\0' is encoded with the rest, so the pointer handed to
                        // set_breakpoint points at a NUL-terminated string.
                        string fname = ProjectSettings_.Breakpoints_[i].FileName_ + '\0';
                        fname = fname.Replace("\\", "/");
                        // The list holds the 0-based Scintilla line, and the native side is given
                        // it 1-based: a stored 9 is sent as 10.
                        int line = ProjectSettings_.Breakpoints_[i].LineNumber_ + 1;
                        // fixed pins the byte array for the duration of the call. Encoding.ASCII
                        // turns any non-ASCII character in the path into '?'.
                        fixed (byte* fileName = System.Text.Encoding.ASCII.GetBytes(fname))
                        {
                            set_breakpoint(1, fileName, line);
                        }
                        ProjectSettings_.Breakpoints_.RemoveAt(i);
                    }
                }
            }
            catch (Exception error)
            {
                // Any exception ends the loop, so entries before the failure are already removed
                // and the rest stay in the list.
                LogComponent.logCritical(error, MethodBase.GetCurrentMethod().ToString());
                LogComponent.logStack(error, "");
            }
        }

        /// <summary>
        /// Re-sends every stored breakpoint whose file is open in a tab (flag 0) and draws marker 3
        /// on its line. Breakpoints for files with no open tab are not sent by this method.
        /// </summary>
        public unsafe void AddAllBreakpoints()
        {
            try
            {
                string fname;
                int line;
                int markColor;
                int markerColor;
                // This value is passed as the marker symbol of SCI_MARKERDEFINE, where 0 is
                // Scintilla's circle symbol.
                int alpha = 0;
                foreach (var ti in TCM_.TabInfoL_)
                {
                    foreach (BreakpointInfo bpInfo in ProjectSettings_.Breakpoints_)
                    {
                        //add the break to the proper file
                        if (bpInfo.FileName_ == ti.FileName_)
                        {
                            fname = ti.FileName_ + '\0';
                            fname = fname.Replace("\\", "/");
                            line = bpInfo.LineNumber_ + 1;
                            fixed (byte* fileName = System.Text.Encoding.ASCII.GetBytes(fname))
                            {
                                set_breakpoint(0, fileName, line);
                                // Scintilla takes colours as 0x00BBGGRR. Maroon is ARGB
                                // 0xFF800000; on a little-endian machine HostToNetworkOrder
                                // reverses it to 0x000080FF, and the shift by 8 leaves 0x80, which
                                // is red 0x80 with no green or blue.
                                markColor = Color.Maroon.ToArgb();
                                markerColor = IPAddress.HostToNetworkOrder(markColor);
                                markerColor >>= 8;
                                alpha = 0;
                                // Marker 3 is defined again before every add, always with the same
                                // symbol and colours, so the style stays the same however many
                                // breakpoints are drawn.
                                SendMessage(ti.ScinWin_.hwndScintilla_, Scintilla.SCI_MARKERDEFINE, (IntPtr)3, (IntPtr)alpha);
                                SendMessage(ti.ScinWin_.hwndScintilla_, Scintilla.SCI_MARKERSETFORE, (IntPtr)3, (IntPtr)markerColor);
                                SendMessage(ti.ScinWin_.hwndScintilla_, Scintilla.SCI_MARKERSETBACK, (IntPtr)3, (IntPtr)markerColor);
                                // SCI_MARKERADD uses the 0-based stored line itself, unlike the
                                // native call above it.
                                SendMessage(ti.ScinWin_.hwndScintilla_, Scintilla.SCI_MARKERADD, (IntPtr)bpInfo.LineNumber_, (IntPtr)3);
                            }
                        }
                    }
                }
            }
            catch (Exception error)
            {
                LogComponent.logCritical(error, MethodBase.GetCurrentMethod().ToString());
                LogComponent.logStack(error, "");
            }
        }

        /// <summary>
        /// Does the same as AddAllBreakpoints for a single tab: each stored breakpoint in ti's file
        /// is sent with flag 0 and marked with marker 3.
        /// </summary>
        public unsafe void AddBreakpointsToFile(TabInfo ti)
        {
            try
            {
                string fname;
                int line;
                int markColor;
                int markerColor;
                int alpha;
                foreach (BreakpointInfo bpInfo in ProjectSettings_.Breakpoints_)
                {
                    //add the break to the proper file
                    if (bpInfo.FileName_ == ti.FileName_)
                    {
                        fname = ti.FileName_ + '\0';
                        fname = fname.Replace("\\", "/");
                        line = bpInfo.LineNumber_ + 1;
                        fixed (byte* fileName = System.Text.Encoding.ASCII.GetBytes(fname))
                        {
                            set_breakpoint(0, fileName, line);
                            markColor = Color.Maroon.ToArgb();
                            markerColor = IPAddress.HostToNetworkOrder(markColor);
                            markerColor >>= 8;
                            alpha = 0;
                            SendMessage(ti.ScinWin_.hwndScintilla_, Scintilla.SCI_MARKERDEFINE, (IntPtr)3, (IntPtr)alpha);
                            SendMessage(ti.ScinWin_.hwndScintilla_, Scintilla.SCI_MARKERSETFORE, (IntPtr)3, (IntPtr)markerColor);
                            SendMessage(ti.ScinWin_.hwndScintilla_, Scintilla.SCI_MARKERSETBACK, (IntPtr)3, (IntPtr)markerColor);
                            SendMessage(ti.ScinWin_.hwndScintilla_, Scintilla.SCI_MARKERADD, (IntPtr)bpInfo.LineNumber_, (IntPtr)3);
                        }
                    }
                }
            }
            catch (Exception error)
            {
                LogComponent.logCritical(error, MethodBase.GetCurrentMethod().ToString());
                LogComponent.logStack(error, "");
            }
        }

        //toggle the current line visible in the scin
        public void ToggleBreakpoint()
        {
            try
            {
                // A zero handle means no editor is selected, and then nothing happens.
                IntPtr hScin = TCM_.GetSelectedScinHandle();
                if (hScin != (IntPtr)0)
                {
                    // SCI_GETCURRENTPOS gives the caret's character position, not a line.
                    // SCI_LINEFROMPOSITION on the next line turns it into the 0-based line that is
                    // held in ignore.
                    int currentLine = Form1.SendMessage(hScin, Scintilla.SCI_GETCURRENTPOS, (IntPtr)0, (IntPtr)0);
                    int ignore = Form1.SendMessage(hScin, Scintilla.SCI_LINEFROMPOSITION, (IntPtr)currentLine, (IntPtr)0);
                    // The breakpoint is toggled on the tab at the selected index, using the line
                    // under the caret.
                    this.SetBreakpoint(TCM_.GetTabInfoAt(TCM_.GetSelectedTabIndex()), ignore);
                }
            }
            catch (Exception error)
            {
                LogComponent.logCritical(error, MethodBase.GetCurrentMethod().ToString());
                LogComponent.logStack(error, "");
            }
        }

        /// <summary>
        /// Toggles a breakpoint at the 0-based line in ti's file. An existing entry is
        /// unregistered, unmarked and removed; otherwise a new one is registered, stored and
        /// marked. Calling it twice on the same line adds the breakpoint and then removes it.
        /// </summary>
        public unsafe void SetBreakpoint(TabInfo ti, int line)
        {
            try
            {
                // Tabs without a file name are ignored, so breakpoints only ever refer to named
                // files.
                if (ti.FileName_ == "" || ti.FileName_ == null)
                    return;

                //set info into new breakpoint
                BreakpointInfo bpInfo = new BreakpointInfo();
                bpInfo.LineNumber_ = line;
                bpInfo.FileName_ = ti.FileName_;
                
                //set the breakpoint
                int index = 0;
                bool bFileLineExists = false;
                // Linear search for an entry with the same file and line. On a match, index is
                // that entry's position, and it is used by RemoveAt below.
                foreach (BreakpointInfo tmpbpInfo in ProjectSettings_.Breakpoints_)
                {
                    if (tmpbpInfo.FileName_ == bpInfo.FileName_ && tmpbpInfo.LineNumber_ == bpInfo.LineNumber_)
                    {
                        bFileLineExists = true;
                        break;
                    }
                    ++index;
                }

                String str;
                int lineNumber;
                int markColor;
                int markerColor;
                int alpha;
                str = bpInfo.FileName_ + '\0';
                str = str.Replace("\\", "/");
                lineNumber = bpInfo.LineNumber_ + 1;
                fixed (byte* fileName = System.Text.Encoding.ASCII.GetBytes(str))
                {
                    // Removal order: native flag 1 first, then marker 3 is deleted from the line,
                    // then the list entry goes.
                    if (bFileLineExists)
                    {
                        set_breakpoint(1, fileName, lineNumber);
                        SendMessage(ti.ScinWin_.hwndScintilla_, 2044, (IntPtr)line, (IntPtr)3);            // SCI_MARKERDELETE
                        ProjectSettings_.Breakpoints_.RemoveAt(index);
                    }
                    else
                    {
                        set_breakpoint(0, fileName, lineNumber);
                        // The new entry is stored before the marker is drawn, so a failure in the
                        // SendMessage calls after it still leaves the breakpoint in the list and
                        // registered natively.
                        ProjectSettings_.Breakpoints_.Add(bpInfo);
                        markColor = Color.Maroon.ToArgb();
                        markerColor = IPAddress.HostToNetworkOrder(markColor);
                        markerColor >>= 8;
                        alpha = 0;
                        SendMessage(ti.ScinWin_.hwndScintilla_, Scintilla.SCI_MARKERDEFINE, (IntPtr)3, (IntPtr)alpha);
                        SendMessage(ti.ScinWin_.hwndScintilla_, 2244, (IntPtr)3, (IntPtr)alpha);
                        SendMessage(ti.ScinWin_.hwndScintilla_, Scintilla.SCI_MARKERSETFORE, (IntPtr)3, (IntPtr)markerColor);
                        SendMessage(ti.ScinWin_.hwndScintilla_, Scintilla.SCI_MARKERSETBACK, (IntPtr)3, (IntPtr)markerColor);
                        SendMessage(ti.ScinWin_.hwndScintilla_, Scintilla.SCI_MARKERADD, (IntPtr)line, (IntPtr)3);
                    }
                }
            }
            catch (Exception error)
            {
                LogComponent.logCritical(error, MethodBase.GetCurrentMethod().ToString());
                LogComponent.logStack(error, "");
            }
        }

        private byte[] PackInitialBreakpoints()
        {
            // With no breakpoints the result is just these 4 count bytes. If an exception is
            // thrown, the buffer is returned as built up to that point.
            byte[] bpBytes = new byte[4];
            try
            {
                bpBytes[0] = (byte)(ProjectSettings_.Breakpoints_.Count & 0xFF);
                bpBytes[1] = (byte)((ProjectSettings_.Breakpoints_.Count >> 8) & 0xFF);
                bpBytes[2] = (byte)((ProjectSettings_.Breakpoints_.Count >> 16) & 0xFF);
                bpBytes[3] = (byte)((ProjectSettings_.Breakpoints_.Count >> 24) & 0xFF);

                int currByte = 4;

                foreach (BreakpointInfo bpInfo in ProjectSettings_.Breakpoints_)
                {
                    // The entry size is 4 line bytes, the path characters and the terminator.
                    // ASCII gives one byte per character, and the '\' to '/' swap keeps the
                    // length, so FileName_.Length bytes can be used for both the copy and the
                    // size.
                    int length = 4 + bpInfo.FileName_.Length + 1;
                    // The array grows by one entry on each pass, and currByte always points at the
                    // first byte not yet written.
                    Array.Resize(ref bpBytes, bpBytes.Length + length);
                    int lineNum = bpInfo.LineNumber_ + 1;
                    bpBytes[currByte] = (byte)(lineNum & 0xFF);
                    bpBytes[currByte + 1] = (byte)((lineNum >> 8) & 0xFF);
                    bpBytes[currByte + 2] = (byte)((lineNum >> 16) & 0xFF);
                    bpBytes[currByte + 3] = (byte)((lineNum >> 24) & 0xFF);
                    currByte += 4;

                    //convert file path to use '/'
                    string fname = bpInfo.FileName_.Replace("\\", "/");

                    byte[] bpfname = System.Text.Encoding.ASCII.GetBytes(fname);
                    Array.Copy(bpfname, 0, bpBytes, currByte, bpInfo.FileName_.Length);
                    currByte += bpInfo.FileName_.Length;
                    bpBytes[currByte] = 0;//add null character
                    currByte += 1;
                }
            }
            catch (Exception error)
            {
                LogComponent.logCritical(error, MethodBase.GetCurrentMethod().ToString());
                LogComponent.logStack(error, "");
            }
            return bpBytes;
        }

        public bool GetFileExtension(string fileName, int ext)
        {
            // Only the piece after the last separator in DelimPeriod is compared, in lower case. A
            // name with no separator compares as a whole.
            string[] temp = fileName.Split(DelimPeriod);
            temp[temp.Length - 1] = temp[temp.Length - 1].ToLower();
            // True only when that piece is exactly equal to FileExt[ext]; the entry itself is not
            // lower-cased.
            if (temp[temp.Length - 1] != FileExt[ext])
                return false;
            else
                return true;
        }

        public string GetFileName(string filename, string ext)
        {
            try
            {
                // The split is limited to 2 pieces, so the result is everything before the first
                // occurrence of ext. Example: "main.c.bak" with ".c" gives "main". When ext does
                // not occur, the whole string comes back.
                string[] temp = filename.Split(new string[] { ext }, 2, StringSplitOptions.None);
                if (temp.Length > 0)
                    return temp[0];
            }
            catch (Exception error)
            {
                LogComponent.logCritical(error, MethodBase.GetCurrentMethod().ToString());
                LogComponent.logStack(error, "");
            }
            // Split always returns at least one piece, so this "" is reached only after an
            // exception, such as a null filename.
            return "";
        }

        public string GetFileName(string strFullFileAddress)
        {
            // Either separator counts, so "C:\a/b.c" gives "b.c", and a path ending in a separator
            // gives "".
            string[] temp = strFullFileAddress.Split('\\', '/');
            return temp[temp.Length - 1];
        }

        public string GetCurrentProjectDirectory(string projDir)
        {
            // Takes the text before the first ".proj" and cuts it at its last backslash or slash,
            // so "C:\work\app.proj" gives "C:\work". A path with neither gives "".
            string[] stringParts = projDir.Split(new string[] { ".proj" }, StringSplitOptions.RemoveEmptyEntries);
            // RemoveEmptyEntries drops empty pieces, so an empty input or one made only of ".proj"
            // leaves no parts.
            if (stringParts.Length < 1)
                return "";
            int index = stringParts[0].LastIndexOfAny(new char[] { '\\', '/' });
            if (index < 0)
                return "";
            else
                return stringParts[0].Substring(0, index);
        }

        /// <summary>
        /// Converts each entry of ParentFiles into FindFilePaths' relative form against the full
        /// path of ProjPath, split with DelimFwdSlash. ParentFiles is only read here. If anything
        /// throws, the list built so far is returned.
        /// </summary>
        public List<string> CreateRelativePaths(string ProjPath, ref List<string> ParentFiles)
        {
            DirectoryInfo di = new DirectoryInfo(ProjPath);
            List<string> templist = new List<string>();
            try
            {
                string[] DotNetParentPath = di.FullName.Split(DelimFwdSlash);
                string pp = di.Parent.FullName;
                foreach (var file in ParentFiles)
                {
                    templist.Add(FindFilePaths(file, ref DotNetParentPath));
                }
            }
            catch (Exception error)
            {
                LogComponent.logCritical(error, MethodBase.GetCurrentMethod().ToString());
                LogComponent.logStack(error, "");
            }
            return templist;
        }

        /// <summary>
        /// Builds a path relative to ParentPath from the child components past the matched count,
        /// joined with '\' and prefixed by one "...\" for each parent component past that count.
        /// correctPaths counts the leading positions where the components are equal. Example: parent [C:,
        /// proj, build] and child [C:, proj, src, a.c] give 2 matches and "...\src\a.c". With no
        /// match at all, the file is returned unchanged.
        /// </summary>
        public string FindFilePaths(string file, ref string[] ParentPath)
        {
            string[] ChildPath = file.Split(DelimFwdSlash);
            int minsize = Math.Min(ChildPath.Length, ParentPath.Length);
            string NewPath = "";

            int correctPaths = 0;
            try
            {
                //make count of common paths That can be traversed The difference is the Rel path
                for (int i = 0; i < minsize; i++)
                {
                    if (ChildPath[i] != ParentPath[i])
                        break;
                    correctPaths++;
                }
                if (correctPaths == 0)
                    return file;


                // Builds the path from the last component backwards, adding a '\' after each one,
                // so the components past the matched count keep their order.
                for (int i = 0; i < (ChildPath.Length - correctPaths); i++)
                {
                    NewPath = ChildPath[ChildPath.Length - 1 - i] + "\\" + NewPath;
                }
                // Strips the trailing '\' left by the loop above when the result is longer than 2
                // characters.
                if (NewPath.Length > 2)
                    NewPath = NewPath.Substring(0, NewPath.Length - 1);
                // Adds one "...\" for each parent component beyond the common prefix.
                for (int i = 0; i < ParentPath.Length - correctPaths; i++)
                {
                    NewPath = "...\\" + NewPath;
                }
            }
            catch (Exception error)
            {
                LogComponent.logCritical(error, MethodBase.GetCurrentMethod().ToString());
                LogComponent.logStack(error, "");
            }

            return NewPath;
        }

        /// <summary>
        /// Counts the components of file that are exactly "..." and joins the others with '\'. It
        /// keeps the first parent components, leaving out as many as the count, and puts the joined
        /// part after them. Example: parent [C:, proj, build] and file [..., src, a.c] give
        /// "C:\proj\src\a.c". A file with no "..." is returned unchanged.
        /// </summary>
        public string ExtractRelativePaths(string file, string ParentPath)
        {
            string[] ChildPath = file.Split(DelimFwdSlash);
            string[] PPath = ParentPath.Split(DelimFwdSlash);
            int correction = 0;

            string resFile = "";
            try
            {
                foreach (string part in ChildPath)
                {
                    if (part == "...")
                        correction++;
                    else
                        resFile += part + "\\";
                }
                if (correction == 0)
                    return file;

                for (int i = 0; i < correction; i++)
                {
                    PPath[PPath.Length - 1 - i] = "";
                }
                string PP = "";
                for (int i = 0; i < PPath.Length - correction; i++)
                {
                    PP += (PPath[i] + "\\");
                }
                resFile = PP + resFile;
                // Removes the trailing '\' added after the last joined component.
                if (resFile.Length > 2)
                    resFile = resFile.Substring(0, resFile.Length - 1);
            }
            catch (Exception error)
            {
                LogComponent.logCritical(error, MethodBase.GetCurrentMethod().ToString());
                LogComponent.logStack(error, "");
            }
            return resFile;
        }

        /// <summary>
        /// Looks for a subdirectory named DirToFind in the startup directory, then in each parent
        /// in turn via TrimPath. It returns the full path as GetDirectories gives it, or "" once
        /// TrimPath runs out of levels.
        /// Example: from C:\app\bin it tries C:\app\bin\data, then C:\app\data. Matching compares
        /// the paths GetDirectories returns with '\' and '/' taken as the same separator.
        /// </summary>
        public string FindDirectory(string PathToFind, string DirToFind)
        {
            string sPath = Application.StartupPath;
            string resDir = DirToFind;
            // dir is the candidate full path being looked for. It is compared against the
            // subdirectories of dirToCheck, and it moves up one level with dirToCheck.
            string dir = Application.StartupPath + "\\" + DirToFind;
            string dirToCheck = Application.StartupPath;
            bool bFound = false;
            try
            {
                do
                {
                    string[] stuff = Directory.GetDirectories(dirToCheck);
                    foreach (string s in stuff)
                    {
                        if (s.Replace('\\', '/') == dir.Replace('\\', '/'))
                        {
                            resDir = s;
                            bFound = true;
                            break;
                        }
                    }
                    if (!bFound)
                    {
                        dirToCheck = TrimPath(dirToCheck);
                        if (dirToCheck != "")
                            dir = dirToCheck + "\\" + resDir;
                        else
                        {
                            // Setting bFound here only ends the loop. The empty resDir tells the
                            // caller that nothing was found.
                            resDir = "";
                            bFound = true;
                        }
                    }
                } while (!bFound);
            }
            catch (Exception error)
            {
                LogComponent.logCritical(error, MethodBase.GetCurrentMethod().ToString());
                LogComponent.logStack(error, "");
            }
            // If GetDirectories throws, the error is logged and resDir is returned as it stands,
            // which is still DirToFind unless a match was recorded.
            return resDir;
        }

        /// <summary>
        /// Drops the last '\'-separated component. "C:\app\bin" gives "C:\app", "C:\app" gives
        /// "C:", and a path with no '\' (including one using only '/') gives "", which
        /// FindDirectory treats as having no level left.
        /// </summary>
        public string TrimPath(string path)
        {
            string[] parseDir = path.Split(new char[] { '\\' });
            if (parseDir.Length > 0 && parseDir[0] == path)
                return "";
            string tmpStr = "";
            try
            {
                for (int i = 0; i < parseDir.Length - 1; i++)
                {
                    tmpStr += parseDir[i];
                    tmpStr += "\\";
                }
                // Removes the '\' left after the last kept component. For "C:\app\" the pieces are
                // C:, app and an empty one, so the result is "C:\app".
                if (tmpStr.Length > 1)
                    tmpStr = tmpStr.Substring(0, tmpStr.Length - 1);
                if (parseDir.Length < 1)
                    return "";
            }
            catch (Exception error)
            {
                LogComponent.logCritical(error, MethodBase.GetCurrentMethod().ToString());
                LogComponent.logStack(error, "");
            }
            return tmpStr;
        }

        /// <summary>
        /// Searches the tree under di depth-first, using an explicit stack, for files whose names
        /// equal the last path component of each ParentFiles entry. Each match is added to the
        /// result and also written back into ParentFiles at that entry's position, so the caller's
        /// list is changed. The search ends once every entry has been matched or the tree is
        /// exhausted.
        /// </summary>
        public List<string> NewProjectLocation(DirectoryInfo di, ref List<string> ParentFiles)
        {
            List<string> tmpResult = new List<string>();
            // tmpParentFiles holds the original entries not yet matched. Only its emptiness is
            // used to end the search early.
            List<string> tmpParentFiles = new List<string>();
            try
            {
            tmpParentFiles.AddRange(ParentFiles);
            Stack<DirectoryInfo> stack = new Stack<DirectoryInfo>();
                int fileCount = 0;
                stack.Push(di);
                while (stack.Count != 0)
                {
                    // fileCount stays 0, so this returns at once only when ParentFiles is empty.
                    if (ParentFiles.Count == fileCount)
                        return tmpResult;
                    DirectoryInfo current = stack.Pop();
                    FileInfo[] files = current.GetFiles();

                    int index = 0;
                    // A copy is iterated because ParentFiles[index] is replaced inside the loop,
                    // and writing through the List indexer during a foreach over the list itself
                    // would make its enumerator throw.
                    foreach (string s in ParentFiles.ToArray())
                    {
                        int fileIter = 0;
                        int delIndex = -1;
                        // Files are matched by name only, whatever folder the entry named before.
                        string f = GetFileName(s);
                        foreach (FileInfo fInfo in files)
                        {
                            if (fInfo.Name == f)
                            {
                                tmpResult.Add(fInfo.FullName);
                                ParentFiles[index] = fInfo.FullName;
                                delIndex = fileIter;
                                break;
                            }
                            fileIter++;
                        }
                        if (delIndex != -1)
                        {
                            // Remove takes out one equal string, so duplicate entries in
                            // ParentFiles each need their own match. After an entry has been
                            // overwritten with a full path, s no longer equals the original text
                            // and nothing is removed.
                            tmpParentFiles.Remove(s);
                            if (tmpParentFiles.Count < 1)
                                return tmpResult;
                        }
                        index++;
                    }
                    // Subdirectories are pushed only while names remain unmatched. The stack makes
                    // the last one pushed the next one searched.
                    if (tmpParentFiles.Count > 0)
                    {
                        DirectoryInfo[] dirs = current.GetDirectories();
                        foreach (var d in dirs)
                            stack.Push(d);
                    }
                }
            }
            catch (Exception error)
            {
                // An exception, such as a folder that cannot be listed, ends the whole search, and
                // only the matches found so far are returned.
                LogComponent.logCritical(error, MethodBase.GetCurrentMethod().ToString());
                LogComponent.logStack(error, "");
            }
            return tmpResult;
        }
    }
}
