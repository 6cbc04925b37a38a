/*
 * Implements Form1's command handlers for debugging, project and file management, editor settings
 * and object-view settings. Most debug commands require an open project and then call break, run,
 * stop or step routines; restart also requires a valid license. Project operations keep
 * ProjectSettings_.Files_ (full paths) in step with the ProjWin_ tree (file names only): opening
 * deserializes settings, rewrites paths, relocates missing files and fills the source and header
 * branches, while adding or removing files updates both. SerializeCInside copies window, editor
 * and object-view state into ConfigSer_, writes it with BinaryFormatter, then saves the project
 * settings. Setting methods store a value in a Form1 field and then either send it to every open
 * Scintilla tab or redraw every ObjForm.
 */
using System;
using System.Drawing;
using System.IO;
using System.Collections.Generic;
using System.Reflection;
using System.Windows.Forms;
using System.Xml.Serialization;
using QlmLicenseLib;

namespace TelnoNia
{
    public partial class Form1 : Form
    {
		//------------------------------------------------
		//	IJP Members
		//------------------------------------------------
        private void Break_Code()
        {
            // Unlike the step commands, this runs with no open-project or running check and goes
            // straight to break_debug.
            break_debug();
        }
        /// <summary>
        /// Toggles execution: if the program is running it is stopped through Stop_Code(true),
        /// otherwise Run_Code starts it. Nothing happens when no project is open or the license
        /// check fails.
        /// </summary>
        private void Restart_Code()
        {
            try
            {
				if (!ProjWin_.IsProjOpen_)
				{
					return;
				}

                // Check for a valid license before allowing to debug.
				if (!this.CheckLicense())
				{
					return;
				}
				
				if (IsRunning_)
				{
					Stop_Code(true);
				}
				else
				{
					Run_Code();
				}
				
                // Runs after both the stop and the start branch, so dependent object-view windows
                // are closed and the IggyStack form is hidden either way.
                CloseObjectViewDependentWindows();

                this.IggyStackForm_.Hide();
            }
            catch(System.Exception ex)
            {
                // Failures are logged at critical level with the method signature, then the stack
                // trace is logged. The exception is not rethrown, so the caller sees a normal
                // return; most handlers below follow this same pattern.
                LogComponent.logCritical(ex, MethodBase.GetCurrentMethod().ToString());
                LogComponent.logStack(ex, "");
            }
        }

        /// <summary>
        /// Step, into and out share one guard: they do nothing unless a project is open and the
        /// program is running, then delegate to step, into or outta.
        /// </summary>
        private void Step_Code()
        {
			if (!ProjWin_.IsProjOpen_)
			{
				return;
			}
			
			if (this.IsRunning_)
			{
				step();
			}
        }
        private void Into_Code()
        {
			if (!ProjWin_.IsProjOpen_)
			{
				return;
			}
			
			if (this.IsRunning_)
			{
				into();
			}
        }
        private void Outta_Code()
        {
			if (!ProjWin_.IsProjOpen_)
			{
				return;
			}
			
			if (this.IsRunning_)
			{
				outta();
			}
        }

  

        /// <summary>
        /// Adds up line counts over every project file by splitting each file's contents on '\n'. A
        /// file ending in '\n' gains one empty entry, so "a\nb\n" counts 3 and "a\nb" counts 2.
        /// CRLF files count the same, because only '\n' is split on. When CountOverride is true,
        /// the method returns -1 without reading any file.
        /// </summary>
        public int GetTotalLineCount(bool CountOverride)
        {
            if (CountOverride)
            {
                return -1;
            }

            int totalLine = 0;

            try
            {
                string contents;
                string[] buffer;
                foreach (string fileName in ProjectSettings_.Files_)
                {
                    contents = this.GetFileContents(fileName);
                    buffer = contents.Split('\n');
                    totalLine += buffer.Length;
                }
            }
            catch (Exception e)
            {
                LogComponent.logCritical(e, MethodBase.GetCurrentMethod().ToString());
                LogComponent.logStack(e, "");
            }
            
            // If reading any file throws, the method returns the partial sum gathered from the
            // files before it.
            return totalLine;
        }

        public int GetTotalSourceCount(bool CountOverride, string type)
        {
            if (CountOverride)
            {
                return -1;
            }

            return this.GetSourceTypeCount(type);
        }

        /// <summary>
        /// Matches type anywhere in the path, not only as a suffix. With type ".c", both "main.c"
        /// and "x.cpp" are counted, because LastIndexOf finds any occurrence. An empty project
        /// gives 0.
        /// </summary>
        public int GetSourceTypeCount(string type)
        {
            int count = 0;

            foreach (string fileName in ProjectSettings_.Files_)
            {
                if (fileName.LastIndexOf(type) != -1)
                {
                    count++;
                }
            }

            return count;
        }

        /// <summary>
        /// Writes a zero-length file, which truncates any existing contents. WriteBytesToFile
        /// rethrows on failure; that exception is caught and logged here, so CreateNewFile and
        /// AddNewSourceToProject still go on to open a tab after a failed write.
        /// </summary>
        public void SaveEmptyFile(string fileName)
        {
            try
            {
                byte[] content = new byte[0];
                this.WriteBytesToFile(fileName, content);
            }
            catch (Exception e)
            {
                LogComponent.logCritical(e, MethodBase.GetCurrentMethod().ToString());
                LogComponent.logStack(e, "");
            }
        }

        public void WriteBytesToFile(string fileName, byte[] b)
        {
            try
            {
                // File.Delete does not throw when the file is absent, so this also works for a
                // path that does not exist yet.
                File.Delete(fileName);
                FileStream FS = new FileStream(fileName, FileMode.Create, FileAccess.Write);
                BinaryWriter BW = new BinaryWriter(FS);
                BW.Write(b);
                BW.Close();
                FS.Close();
            }
            catch (Exception e)
            {
                LogComponent.logCritical(e, MethodBase.GetCurrentMethod().ToString());
                LogComponent.logStack(e, "");
                // The exception is rethrown after logging, so the caller's own catch also sees the
                // failure.
                throw;
            }
        }

        /// <summary>
        /// Returns the whole file as a byte array, or null when opening or reading fails;
        /// SaveProjectAs treats null as "stop".
        /// </summary>
        public byte[] ReadBytesFromFile(string fileName)
        {
            byte[] data = null;
            try
            {
                FileStream FS = new FileStream(fileName, FileMode.Open, FileAccess.Read);
                BinaryReader BR = new BinaryReader(FS);

                long numBytes = new FileInfo(fileName).Length;
                // The long length is cast to int in an unchecked context. A file of 2^31 bytes or
                // more gives a negative count, ReadBytes throws, and null is returned after
                // logging.
                data = BR.ReadBytes((int)numBytes);
                FS.Close();
                FS.Dispose();
                BR.Close();
                
            }
            catch (Exception e)
            {
                LogComponent.logCritical(e, MethodBase.GetCurrentMethod().ToString());
                LogComponent.logStack(e, "");
            }
            return data;
        }

        /// <summary>
        /// Loads a project file and rebuilds the project tree. Returns -1 only when deserializing
        /// or loading the settings throws; every other path returns 0, including one where a later
        /// step fails and is only logged.
        /// </summary>
        public int OpenFile_Project(string fileName)
        {
            try
            {
                List<string> newList = new List<string>();

                try
                {
                    this.DeserializeProjectSettings(fileName);
                    // The stored full path is replaced by the path actually opened, so the
                    // settings point at the file's current location.
                    if (ProjectSettings_.ProjectNameFullPath_ != fileName)
                    {
                        ProjectSettings_.ProjectNameFullPath_ = fileName;
                    }
                    this.LoadProjectSettings();
                }
                catch (Exception e)
                {
                    return -1;
                }

                string full = ProjectSettings_.ProjectNameFullPath_;
                string part = this.GetFileName(fileName);
                // Derives the project directory by cutting the file name plus one separator off
                // the end of the full path. For full "C:\p\a.proj" and part "a.proj", this yields
                // "C:\p"; the -1 removes the backslash.
                DirectoryInfo info = new DirectoryInfo(full.Substring(0, full.Length - part.Length - 1));

                // Every stored path is passed through ExtractRelativePaths with the project path,
                // and the results are collected in the same order.
                foreach (string file in ProjectSettings_.Files_)
                {
                    newList.Add(this.ExtractRelativePaths(file, ProjectSettings_.ProjectNameFullPath_));
                }
                // Clear followed by AddRange keeps the same List object, so any reference already
                // held to Files_ sees the rewritten paths.
                ProjectSettings_.Files_.Clear();
                ProjectSettings_.Files_.AddRange(newList);

                // If the project was moved, locate each missing file and, when found,
                // update the project's file list with the new location.
                int i = 0;
                // i tracks the position in Files_, which has the same order as newList, so a
                // relocated file overwrites the entry at the same index. When NewProjectLocation
                // finds nothing, the old path is kept; when it finds several, only the first is
                // used.
                foreach (string fileName2 in newList)
                {
                    if (!File.Exists(fileName2))
                    {
                        List<string> missingFile = new List<string>();
                        List<string> result = new List<string>();
                        missingFile.Add(fileName2);
                        result = this.NewProjectLocation(info, ref missingFile);
                        if (result.Count > 0)
                        {
                            ProjectSettings_.Files_[i] = result[0];
                        }
                        missingFile.Clear();
                        result.Clear();
                    }
                    i++;
                }

                int SourceCount = 0;
                int HeaderCount = 0;

                // The existing node counts let the loop reuse nodes with SetText before appending
                // new ones with AddText. For example, with 2 source nodes and 3 .c files, the
                // first two nodes are renamed and the third file is added.
                int numOfC = ProjWin_.GetSourceCount(FileTreeType.SOURCE);
                int numOfH = ProjWin_.GetSourceCount(FileTreeType.HEADER);
                // The tree is filled and IsProjOpen_ is set only when the opened name contains
                // ".proj". Otherwise the settings are loaded but the tree is left alone.
                if (part.LastIndexOf(".proj") != -1)
                {
                    // The root node shows the project file name.
                    ProjWin_.ProjTreeView_.Nodes[0].Text = part;
                    ProjWin_.IsProjOpen_ = true;

                    foreach (string fileName2 in ProjectSettings_.Files_)
                    {
                        // ".h" is tested first as a suffix, so a header path is never counted as a
                        // source. Any remaining path containing ".c" anywhere goes to the source
                        // branch, and other files are not shown.
                        if (fileName2.EndsWith(".h"))
                        {
                            if (HeaderCount > numOfH - 1)
                            {
                                ProjWin_.AddText(FileTreeType.HEADER, this.GetFileName(fileName2));
                            }
                            else
                            {
                                ProjWin_.SetText(FileTreeType.HEADER, HeaderCount, this.GetFileName(fileName2));
                            }
                            HeaderCount++;
                        }
                        else if (fileName2.LastIndexOf(".c") != -1)
                        {
                            if (SourceCount > numOfC - 1)
                            {
                                ProjWin_.AddText(FileTreeType.SOURCE, this.GetFileName(fileName2));
                            }
                            else
                            {
                                ProjWin_.SetText(FileTreeType.SOURCE, SourceCount, this.GetFileName(fileName2));
                            }
                            SourceCount++;
                        }
                    }

                }

                ProjWin_.ProjTreeView_.ExpandAll();
            }
            catch (Exception e)
            {
                LogComponent.logCritical(e, MethodBase.GetCurrentMethod().ToString());
                LogComponent.logStack(e, "");
            }
            return 0;
        }

        /// <summary>
        /// Writes the current project, copies its file bytes to the chosen path, reopens the
        /// project from the copy, and refreshes the recent-projects menu.
        /// </summary>
        public void SaveProjectAs()
        {
            try
            {
                if (!ProjWin_.IsProjOpen_)
                {
                    return;
                }

                TCSaveFileDialog saveProj = new TCSaveFileDialog(FileOpType.FILE_OPEN_PROJECT);
                string fileName = saveProj.ShowDialog();
                if (fileName == string.Empty) return;

                // The command-line text is copied into the settings before WriteProjectFile, so
                // the file that gets copied includes it.
                ProjectSettings_.CommandLineParams_ = CommandLineText.Text;
                WriteProjectFile();
                byte[] b = this.ReadBytesFromFile(ProjectSettings_.ProjectNameFullPath_);
                // A null read means the current project file could not be read; the copy is
                // skipped and the current project stays open.
                if (b == null) return;
                this.WriteBytesToFile(fileName, b);
                // The current project is closed before reopening, so OpenFile_Project rebuilds the
                // tree for the new path and replaces ProjectNameFullPath_ with fileName.
                ProjWin_.CloseCurrentProject();
                this.OpenFile_Project(fileName);
                // This is set regardless of OpenFile_Project's return value or whether the name
                // contains ".proj".
                ProjWin_.IsProjOpen_ = true;
                this.AddToRecentProjects(fileName);
                // The recent-project menu items are cleared and then rebuilt from the updated
                // list.
                this.ClearRecentToolStip();
                this.AddRecentProjectsToFileStrip();
                ProjWin_.ProjTreeView_.ExpandAll();
            }
            catch (Exception e)
            {
                LogComponent.logCritical(e, MethodBase.GetCurrentMethod().ToString());
                LogComponent.logStack(e, "");
            }
        }

        public void CreateNewFile()
        {
            try
            {
                // Open a save file dialog box and acquire the entered filename.  If the filename exists,
                // the user will be informed and asked to overwrite.  If yes, this will basically
                // double as an empty file save.

                TCSaveFileDialog saveOpt = new TCSaveFileDialog(FileOpType.FILE_OPEN_SOURCE);
                string fileName = saveOpt.ShowDialog();
                if (fileName == string.Empty) return;

                // The new file is only created and opened in a tab; it is not added to Files_ or
                // the project tree, unlike AddNewSourceToProject.
                this.SaveEmptyFile(fileName);

                // We then call the AddNewTab() method of TabControlManager that has the
                // forceAddNew argument and pass true.  This will bypass the standard checks
                int resultA = TCM_.FileListSearch("");
                // The assertion expects no tab to be registered under an empty name. It is only
                // evaluated in debug builds.
                System.Diagnostics.Debug.Assert(resultA == -1);

                TCM_.AddNewTab(true, fileName, false, true, false);
            }
            catch (Exception e)
            {
                LogComponent.logCritical(e, MethodBase.GetCurrentMethod().ToString());
                LogComponent.logStack(e, "");
            }
        }

        /// <summary>
        /// Method to receive a list of source file names and the loops
        /// through the list calling AddFileToProject() for each name.
        /// </summary>
        /// <param name="files">
        /// List of source type file names.
        /// </param>
        public void AddExistingSourceFilesToProject(List<string> files)
        {
            // Every name is checked against the project before any file is added, so one collision
            // shows a message and is skipped while the rest are still added. Names repeated inside
            // files itself are not compared with each other, because none of them are in the
            // project yet when the check runs.
            List<string> validFiles = new List<string>();

            // Check for name collisions.
            foreach (string fileName in files)
            {
                // A result of -1 from searchSourceList means no project entry matched this name.
                if (-1 != ProjWin_.searchSourceList(fileName, true))
                {
                    MessageBox.Show("The file: " + fileName + " cannot be added because "
                        + "it already exists in the project!", "Alert", MessageBoxButtons.OK,
                        MessageBoxIcon.Exclamation);
                    continue;
                }
                else
                {
                    validFiles.Add(fileName);
                }
            }

            foreach(string fileName in validFiles)
            {
                this.AddFileToProject(fileName);
            }
        }

        /// <summary>
        /// Requires an open project. Creates an empty file at the chosen path, registers it in the
        /// tree and in Files_, then opens it in a new tab.
        /// </summary>
        public void AddNewSourceToProject()
        {
            try
            {
                if (!ProjWin_.IsProjOpen_)
                {
                    return;
                }

                TCSaveFileDialog saveOpt = new TCSaveFileDialog(FileOpType.FILE_OPEN_SOURCE);
                string fileName = saveOpt.ShowDialog();
                if (fileName == string.Empty) return;

                this.SaveEmptyFile(fileName);
                this.AddFileToProject(fileName);

                int resultA = TCM_.FileListSearch("");
                System.Diagnostics.Debug.Assert(resultA == -1);

                TCM_.AddNewTab(true, fileName, false, true, false);
            }
            catch (Exception e)
            {
                LogComponent.logCritical(e, MethodBase.GetCurrentMethod().ToString());
                LogComponent.logStack(e, "");
            }
        }

        /// <summary>
        /// Same sequence as the parameterless overload, but isHeader only chooses the dialog type.
        /// AddFileToProject later picks the tree branch from the file name, not from isHeader.
        /// </summary>
        public void AddNewSourceToProject(bool isHeader)
        {
            try
            {
                if (!ProjWin_.IsProjOpen_)
                {
                    return;
                }

                string fileName;
                if (isHeader)
                {
                    TCSaveFileDialog saveOpt = new TCSaveFileDialog(FileOpType.FILE_OPEN_HEADER);
                    fileName = saveOpt.ShowDialog();
                }
                else
                {
                    TCSaveFileDialog saveOpt = new TCSaveFileDialog(FileOpType.FILE_OPEN_SOURCE);
                    fileName = saveOpt.ShowDialog();
                }

                if (fileName == string.Empty) return;

                this.SaveEmptyFile(fileName);
                this.AddFileToProject(fileName);

                int resultA = TCM_.FileListSearch("");
                System.Diagnostics.Debug.Assert(resultA == -1);

                TCM_.AddNewTab(true, fileName, false, true, false);
            }
            catch (Exception e)
            {
                LogComponent.logCritical(e, MethodBase.GetCurrentMethod().ToString());
                LogComponent.logStack(e, "");
            }
        }

        public void AddFileToProject(string fileName)
        {
            try
            {
                // When GetFileExtension(fileName, 1) is true the name goes under the SOURCE branch
                // (Nodes[0].Nodes[0]); otherwise it goes under HEADER (Nodes[0].Nodes[1]), the
                // same branches that IsSource and IsHeader scan.
                if (this.GetFileExtension(fileName, 1))
                {
                    // If a branch holds exactly one node and that node's text is empty, the node
                    // is renamed instead of a second one being added. This keeps a fresh project
                    // from showing a blank entry above its first file.
                    if (ProjWin_.GetSourceCount(FileTreeType.SOURCE) == 1)
                    {
                        if (ProjWin_.ProjTreeView_.Nodes[0].Nodes[0].Nodes[0].Text == "")
                        {
                            ProjWin_.SetText(FileTreeType.SOURCE, 0, this.GetFileName(fileName));
                        }
                        else
                        {
                            ProjWin_.AddText(FileTreeType.SOURCE, this.GetFileName(fileName));
                        }
                    }
                    else
                    {
                        ProjWin_.AddText(FileTreeType.SOURCE, this.GetFileName(fileName));
                    }
                }
                else
                {
                    if (ProjWin_.GetSourceCount(FileTreeType.HEADER) == 1)
                    {
                        if (ProjWin_.ProjTreeView_.Nodes[0].Nodes[1].Nodes[0].Text == "")
                        {
                            ProjWin_.SetText(FileTreeType.HEADER, 0, this.GetFileName(fileName));
                        }
                        else
                        {
                            ProjWin_.AddText(FileTreeType.HEADER, this.GetFileName(fileName));
                        }
                    }
                    else
                    {
                        ProjWin_.AddText(FileTreeType.HEADER, this.GetFileName(fileName));
                    }
                }

                // Files_ gets the full path while the tree shows only the file name. Other methods
                // map tree text back to a Files_ index through searchSourceList.
                ProjectSettings_.Files_.Add(fileName);
            }
            catch (Exception e)
            {
                LogComponent.logCritical(e, MethodBase.GetCurrentMethod().ToString());
                LogComponent.logStack(e, "");
            }
        }

        /// <summary>
        /// Rejects paths containing a space and returns false. Otherwise it closes the current
        /// project, creates new ProjectSettings and builds an empty tree named after the file. It
        /// returns true even when a later step throws and is only logged.
        /// </summary>
        public bool InitiateNewProject_Inner(string projectFullPath)
        {
            try
            {
                // A space anywhere in the full path, including directory names, rejects the
                // project.
                if (projectFullPath.Contains( " " ))
                {
                    MessageBox.Show("Cannot save this file.  The compiler does not support spaces in file names.",
                        "Spaces in filename");
                    return false;
                }

                ProjWin_.CloseCurrentProject();
                ProjectSettings_ = new ProjectSettings();

                ProjectSettings_.ProjectNameFullPath_ = projectFullPath;

                // The project name is the text after the last backslash. "C:\w\demo.proj" gives
                // "demo.proj"; with no backslash, index is -1 and the whole path is used.
                int index = projectFullPath.LastIndexOf('\\');
                ProjectSettings_.ProjectName_ = projectFullPath.Substring(index + 1);

                ProjWin_.NewProject(ProjectSettings_.ProjectName_);
                ProjWin_.ProjTreeView_.ClearSelectionList();
            }
            catch (Exception e)
            {
                LogComponent.logCritical(e, MethodBase.GetCurrentMethod().ToString());
                LogComponent.logStack(e, "");
            }
            return true;
        }

        /// <summary>
        /// Saves only tabs whose file name exactly equals a Files_ entry and whose editor is dirty.
        /// Tabs for files outside the project are never saved here.
        /// </summary>
        public void SaveAllProjectFiles()
        {
            try
            {
                // The outer loop runs over tabs and the inner loop over project files. Names are
                // compared by exact string equality, so the same file written with a different
                // path string does not match.
                for (int tabIndex = 0; tabIndex < TCM_.TabInfoL_.Count; tabIndex++)
                {
                    for (int i = 0; i < ProjectSettings_.Files_.Count; i++)
                    {
                        if (TCM_.TabInfoL_[tabIndex].FileName_ == ProjectSettings_.Files_[i])
                        {
                            // A matching tab that is not dirty ends the inner search without
                            // saving.
                            if (false == TCM_.IsDirtyAt(tabIndex))
                                break;

                            string fileName = TCM_.GetFileNameAt(tabIndex);

                            SaveTabAt(tabIndex, fileName);
                            // SCI_SETSAVEPOINT marks the Scintilla document as unmodified after
                            // saving, so the tab no longer reports itself dirty.
                            FormSendMessage(TCM_.GetScinHandleAt(tabIndex), SCI_SETSAVEPOINT, IntPtr.Zero, IntPtr.Zero);

                            break;
                        }
                    }
                }

            }
            catch (Exception e)
            {
                LogComponent.logCritical(e, MethodBase.GetCurrentMethod().ToString());
                LogComponent.logStack(e, "");
            }
        }

        /// <summary>
        /// For each node, the node is removed from the tree, its text is resolved to a Files_
        /// index, that entry is removed, and any tab open on that path is closed. Nodes whose text
        /// finds no entry are only removed from the tree.
        /// </summary>
        public void RemoveSource(ref List<TreeNode> LstFiles)
        {
            try
            {
                if (!ProjWin_.IsProjOpen_)
                {
                    return;
                }

                int count = 0;
                foreach (TreeNode tn in LstFiles)
                {
                    tn.Remove();

                    // Files_ shifts down after each RemoveAt, so the index is looked up fresh for
                    // every node instead of being cached.
                    count = ProjWin_.searchSourceList(tn.Text, false);
                    if (count != -1)
                    {
                        // The path is read before RemoveAt so the matching tab can still be found
                        // afterwards.
                        string tempFileName = this.ProjectSettings_.Files_[count];
                        this.ProjectSettings_.Files_.RemoveAt(count);
                        int index = TCM_.FileListSearch(tempFileName);
                        if (index != -1)
                        {
                            TCM_.RemoveTab(index);
                        }
                    }
                }
            }
            catch (Exception e)
            {
                LogComponent.logCritical(e, MethodBase.GetCurrentMethod().ToString());
                LogComponent.logStack(e, "");
            }
        }

        /// <summary>
        /// Scans the source branch for the selected node. On a hit it records the node's position
        /// as CurrentSourceIndex_, sets CurrentHeaderIndex_ to -1, and returns the node's text
        /// through fileName. If the branch is missing, the exception is logged and false is
        /// returned.
        /// </summary>
        public bool IsSource(TreeView tv, ref string fileName)
        {
            int index;
            try
            {
                index = 0;
                foreach (TreeNode tn in tv.Nodes[0].Nodes[0].Nodes)
                {
                    if (tn.IsSelected)
                    {
                        ProjWin_.CurrentSourceIndex_ = index;
                        ProjWin_.CurrentHeaderIndex_ = -1;
                        fileName = tv.Nodes[0].Nodes[0].Nodes[index].Text;
                        return true;
                    }
                    index++;
                }
            }
            catch (Exception e)
            {
                LogComponent.logCritical(e, MethodBase.GetCurrentMethod().ToString());
                LogComponent.logStack(e, "");
            }
            return false;
        }

        /// <summary>
        /// Works like IsSource for the header branch Nodes[0].Nodes[1], setting CurrentHeaderIndex_
        /// and clearing CurrentSourceIndex_ to -1.
        /// </summary>
        public bool IsHeader(TreeView tv, ref string fileName)
        {
            int index;
            try
            {
                index = 0;
                foreach (TreeNode tn in tv.Nodes[0].Nodes[1].Nodes)
                {
                    if (tn.IsSelected)
                    {
                        ProjWin_.CurrentHeaderIndex_ = index;
                        ProjWin_.CurrentSourceIndex_ = -1;
                        fileName = tv.Nodes[0].Nodes[1].Nodes[index].Text;

                        return true;
                    }
                    index++;
                }
            }
            catch (Exception e)
            {
                LogComponent.logCritical(e, MethodBase.GetCurrentMethod().ToString());
                LogComponent.logStack(e, "");
            }
            return false;
        }

        /// <summary>
        /// Opens the selected tree file in a tab. It resolves the node text to a Files_ path; if
        /// that path is missing, it keeps asking the user to locate the file until one exists or
        /// the user gives up.
        /// </summary>
        public void TreeNodeClick()
        {
            try
            {
                TreeView tv = ProjWin_.ProjTreeView_;
                string itemFileName = "";
                string itemActualFileName = "";
                int index = -1;

                // IsSource runs first, and IsHeader runs only when no source node is selected.
                // Both results go through the same searchSourceList lookup, which gives an index
                // into Files_.
                if (this.IsSource(tv, ref itemFileName))
                {
                    index = ProjWin_.searchSourceList(itemFileName, false);
                }
                else if (this.IsHeader(tv, ref itemFileName))
                {
                    index = ProjWin_.searchSourceList(itemFileName, false);
                }

                if (index != -1)
                {
                    itemActualFileName = this.ProjectSettings_.Files_[index];
                }
                else
                {
                    // With no resolvable selection, both current indexes are reset to -1 and
                    // nothing is opened.
                    ProjWin_.CurrentSourceIndex_ = -1;
                    ProjWin_.CurrentHeaderIndex_ = -1;
                    return;
                }

                bool isFound = false;
                isFound = File.Exists(itemActualFileName); 

                // The loop ends only when a path exists. Answering No, cancelling the file dialog,
                // or choosing a path with a space returns without opening anything.
                while (!isFound)
                {
                    DialogResult response = MessageBox.Show("This file does not exist at "
                        + "this location:\n\n" + itemActualFileName
                        + "\nWould you like to locate it?\n", "Alert",
                        MessageBoxButtons.YesNo, MessageBoxIcon.Exclamation);
                    if (response == DialogResult.No)
                    {
                        return;
                    }
                    else
                    {
                        OpenFileDialog openF = new OpenFileDialog();
                        // The dialog offers only .c and .h files.
                        openF.Filter = "C Source (*.c)|*.c|Header (*.h)|*.h";

                        string fileSelect = "";
                        openF.Title = "Locate File " + itemFileName;
                        DialogResult openResponse = openF.ShowDialog();
                        if (openResponse == DialogResult.Cancel || openResponse == DialogResult.Abort)
                        {
                            return;
                        }

                        if (openF.FileName.Contains(" "))
                        {
                            MessageBox.Show("Cannot load this file.  The compiler does not support spaces in file names.",
                                "Spaces in filename");
                            return;
                        }

                        fileSelect = openF.FileName;

                        // A file with a different name needs confirmation; declining restarts the
                        // loop at the "locate it?" prompt.
                        if (itemFileName != this.GetFileName(fileSelect))
                        {
                            DialogResult response1 = MessageBox.Show("You choose a file with different names. "
                                + "Are you sure that you want to access this file?", "Alert", MessageBoxButtons.YesNo, MessageBoxIcon.Exclamation);
                            if (response1 == DialogResult.No) continue;
                        }
                        isFound = File.Exists(fileSelect);
                        if (isFound)
                        {
                            itemActualFileName = fileSelect;
                        }
                        // Files_ is written on every pass. If the chosen file does not exist, the
                        // old path is written back unchanged and the prompt repeats.
                        this.ProjectSettings_.Files_[index] = itemActualFileName;
                    }
                }

                this.PopulateTabFromFile(itemActualFileName);
            }
            catch (Exception e)
            {
                LogComponent.logCritical(e, MethodBase.GetCurrentMethod().ToString());
                LogComponent.logStack(e, "");
            }
        }

        /// <summary>
        /// Reads a ConfigSerialize from ConfigPath with BinaryFormatter into CS. On any failure,
        /// ConfigSer_ is reset to its defaults and CS keeps whatever it held before the call.
        /// </summary>
        private void DeserializeCInside(string ConfigPath, ref ConfigSerialize CS)
        {
            try
            {
                Stream file = File.Open(ConfigPath, FileMode.Open);
                file.Position = 0;
                var bin = new System.Runtime.Serialization.Formatters.Binary.BinaryFormatter();
                CS = (ConfigSerialize)bin.Deserialize(file);
                file.Close();
            }
            catch (Exception e)
            {
                LogComponent.logCritical(e, MethodBase.GetCurrentMethod().ToString());
                LogComponent.logStack(e, "");
                ConfigSer_.DefaultValues();
            }
        }

        private void SerializeCInside()
        {
            // An empty projFile_ records that no project was open.
            if (ProjWin_.IsProjOpen_)
            {
                ConfigSer_.projFile_ = ProjectSettings_.ProjectNameFullPath_;
            }
            else
            {
                ConfigSer_.projFile_ = "";
            }

            // The tab list is rebuilt from scratch, and empty names returned by GenerateFileList
            // are dropped.
            ConfigSer_.lstTabs_.Clear();
            List<string> FileList = TCM_.GenerateFileList();
            foreach (string fileName in FileList)
            {
                if (fileName != "")
                    ConfigSer_.lstTabs_.Add(fileName);
            }

            // state 1 records a maximized window and 0 any other state, including minimized.
            if (this.WindowState == FormWindowState.Maximized)
            {
                ConfigSer_.posInfo_.state = 1;
            }
            else
            {
                ConfigSer_.posInfo_.state = 0;
            }

            // Bounds and splitter positions are captured only when the window is not minimized, so
            // a minimized window keeps the values from the previous save.
            if (this.WindowState != FormWindowState.Minimized)
            {
                ConfigSer_.posInfo_.x = this.DesktopBounds.X;
                ConfigSer_.posInfo_.y = this.DesktopBounds.Y;
                ConfigSer_.posInfo_.w = this.DesktopBounds.Width;
                ConfigSer_.posInfo_.h = this.DesktopBounds.Height;

                ConfigSer_.posInfo_.splitCon = this.splitConsole.SplitterDistance;
                ConfigSer_.posInfo_.splitPanelCon = this.splitCnslExp.SplitterDistance;
                ConfigSer_.posInfo_.splitEditorAndObj = this.splitEditAndObj.SplitterDistance;
                ConfigSer_.posInfo_.splitEditorAndProj = this.splitEditorAndProj.SplitterDistance;
            }

            // The colour and the message window bounds are saved in every window state.
            ConfigSer_.CINColor_ = this.TCColor_;
            ConfigSer_.rectContentWindow_ = CInMessage_.DesktopBounds;

            ConfigSer_.UserTabState_ = this.TabUserMessages_.TabState_;
            ConfigSer_.ProjWinTabState_ = this.ProjWin_.ProjWinTabState_;

            ConfigSer_.ScinFontSettings_.EditorTheme = ScintillaSettings_.CurrentTheme_; ;
            ConfigSer_.ScinFontSettings_.FontName = ScintillaFont_;
            ConfigSer_.ScinFontSettings_.FontSize = ScintillaFontSize_;
            ConfigSer_.ScinFontSettings_.TabSize_ = ScintillaTabSize_;
            ConfigSer_.ScinFontSettings_.UseSpaceForTabs = UseSpaceForTab_;
            ConfigSer_.ScinFontSettings_.IndentationGuide = this.UseIndentGuide_;
            ConfigSer_.ScinFontSettings_.UseIntelli_ = ScintillaUseIntelli_;
            ConfigSer_.ScinFontSettings_.AutoCompleteType = ScintillaAutoComplete_;
            ConfigSer_.ScinFontSettings_.UseFold_ = UseFolding_;
            ConfigSer_.ScinFontSettings_.UseVerticalFoldIndicator_ = UseVerticalFoldIndicator_;
            ConfigSer_.ScinFontSettings_.FoldSymbolIndex_ = FoldSymbolIndex_;
            ConfigSer_.UseStackMarks_ = UseStackMarks_;
            ConfigSer_.ExecutionType_ = ExecutionType_;
            ConfigSer_.DetachConsole_ = DetachConsole_;
            ConfigSer_.CompilerSwitches_ = CompilerSwitches_;

            ConfigSer_.ObjectViewSettings_.DrawIgStack_ = DrawIgStack_;
            ConfigSer_.ObjectViewSettings_.DrawPointerValuesAsArrows_ = ShowPointerValuesAsArrow_;
            // The stack-marks flag is stored twice, here and as UseStackMarks_ above, both from
            // UseStackMarks_.
            ConfigSer_.ObjectViewSettings_.DrawStackMarks_ = UseStackMarks_;
            ConfigSer_.ObjectViewSettings_.DataRadix_ = ObjViewDataRadix_;
            ConfigSer_.DisregardedError_ = DisregardApplogError_;

            try
            {
                // FileMode.Create overwrites any existing config file. A failure shows the
                // exception text in a message box instead of logging it.
                Stream file = File.Open(ConfigPath_, FileMode.Create);
                var bin = new System.Runtime.Serialization.Formatters.Binary.BinaryFormatter();
                bin.Serialize(file, ConfigSer_);
                file.Position = 0;
                file.Close();
            }
            catch (Exception e)
            {
                MessageBox.Show(e.ToString());
            }

            try
            {
                // Files_ is replaced by the list from CreateRelativePaths before
                // SerializeProjectSettings, and it stays replaced in memory after this call.
                // Exceptions from this block are caught with no logging.
                SaveProjectSettings();
                List<string> relativePath = CreateRelativePaths(ProjectSettings_.ProjectNameFullPath_, ref ProjectSettings_.Files_);
                ProjectSettings_.Files_.Clear();
                ProjectSettings_.Files_.AddRange(relativePath);
                SerializeProjectSettings(ProjectSettings_.ProjectNameFullPath_);
            }
            catch (Exception e)
            {
            }
        }

        public void CallIggyStack(ObjForm frmObj)
        {
            try
            {
                // Shows the IggyStack form at (0,0) when IgVisible_ is false; otherwise it clears
                // the flag and hides the form.
                if (!this.IgVisible_)
                    this.InvokeIggyStackForm(new Point(0, 0), true);
                else
                {
                    IgVisible_ = false;
                    this.IggyStackForm_.Hide();
                }
            }
            catch (Exception e)
            {
                LogComponent.logCritical(e, MethodBase.GetCurrentMethod().ToString());
                LogComponent.logStack(e, "");
            }
        }

        public void SetScintillaWindowFont(int index, string font)
        {
            try
            {
                ScintillaFont_ = font;
                // The appended '\0' makes the buffer NUL-terminated, because Scintilla reads the
                // font name as a C string through the lParam pointer.
                string myString = ScintillaFont_ + '\0';
                unsafe
                {
                    // fixed pins the byte array, so the pointer stays valid while the same buffer
                    // is sent to every tab. Non-ASCII characters in the name become '?' under
                    // ASCII encoding.
                    fixed(byte *_stringBuffer = System.Text.Encoding.ASCII.GetBytes(myString))
                    {
                        for (int i = 0; i < TCM_.TabInfoL_.Count; i++)
                        {
                            //SCI_STYLESETFONT  =  2056
                            FormSendMessage(TCM_.GetScinHandleAt(i), SCI_STYLESETFONT, (IntPtr)32, (IntPtr)_stringBuffer);
                        }
                    }
                }
            }
            catch (Exception e)
            {
                LogComponent.logCritical(e, MethodBase.GetCurrentMethod().ToString());
                LogComponent.logStack(e, "");
            }
        }

        /// <summary>
        /// Stores the size and sends it to every tab as lParam, using the same per-tab loop as the
        /// font name.
        /// </summary>
        public void SetScintillaWindowFontSize(int size)
        {
            try
            {
                ScintillaFontSize_ = size;
                for (int i = 0; i < TCM_.TabInfoL_.Count; i++)
                {
                    FormSendMessage(TCM_.GetScinHandleAt(i), 2055u, (IntPtr)32, (IntPtr)size);
                }
            }
            catch (Exception e)
            {
                LogComponent.logCritical(e, MethodBase.GetCurrentMethod().ToString());
                LogComponent.logStack(e, "");
            }
        }

        /// <summary>
        /// Maps 0 to 4 onto the five ScintillaThemes values. Any other number leaves
        /// ScintillaTheme_ unchanged but still reapplies it through SetTheme.
        /// </summary>
        public void SetScintillaTheme(int theme)
        {
            try
            {
                switch (theme)
                {
                    case 0:
                        {
                            ScintillaTheme_ = ScintillaThemes.PAULYP;
                        }
                        break;
                    case 1:
                        {
                            ScintillaTheme_ = ScintillaThemes.DARKJUSTICE;
                        }
                        break;
                    case 2:
                        {
                            ScintillaTheme_ = ScintillaThemes.PROGRAMMERSHAZE;
                        }
                        break;
                    case 3:
                        {
                            ScintillaTheme_ = ScintillaThemes.BLUETHUNDER;
                        }
                        break;
                    case 4:
                        {
                            ScintillaTheme_ = ScintillaThemes.ROWSDOWER;
                        }
                        break;
                }

                ScintillaSettings_.SetTheme(ScintillaTheme_);
            }
            catch (Exception e)
            {
                LogComponent.logCritical(e, MethodBase.GetCurrentMethod().ToString());
                LogComponent.logStack(e, "");
            }

        }

        /// <summary>
        /// Stores the width and sends it as wParam to every open tab.
        /// </summary>
        public void SetScintillaTabSize(int tabsize)
        {
            try
            {
                ScintillaTabSize_ = tabsize;
                for (int i = 0; i < TCM_.TabInfoL_.Count; i++)
                {
                    FormSendMessage(TCM_.GetScinHandleAt(i), SCI_SETTABWIDTH, (IntPtr)ScintillaTabSize_, IntPtr.Zero);
                }
            }
            catch (Exception e)
            {
                LogComponent.logCritical(e, MethodBase.GetCurrentMethod().ToString());
                LogComponent.logStack(e, "");
            }
        }

        public void SetScintillaTabOrSpace(bool useSpaces)
        {
            try
            {
                UseSpaceForTab_ = useSpaces;
                // The value is inverted: SCI_SETUSETABS takes 1 to indent with tab characters, so
                // useSpaces true sends 0.
                int flag = (useSpaces == true) ? 0 : 1;
                for (int i = 0; i < TCM_.TabInfoL_.Count; i++)
                {
                    FormSendMessage(TCM_.GetScinHandleAt(i), SCI_SETUSETABS, (IntPtr)flag, IntPtr.Zero);
                }
            }
            catch (Exception e)
            {
                LogComponent.logCritical(e, MethodBase.GetCurrentMethod().ToString());
                LogComponent.logStack(e, "");
            }
        }

        public void SetScintillaIndentGuide(bool useIndent)
        {
            try
            {
                UseIndentGuide_ = useIndent;
                int flag = (useIndent == true) ? 3 : 0;
                for (int i = 0; i < TCM_.TabInfoL_.Count; i++)
                {
                    FormSendMessage(TCM_.GetScinHandleAt(i), SCI_SETINDENTATIONGUIDES, (IntPtr)flag, IntPtr.Zero);
                }
            }
            catch (Exception e)
            {
                LogComponent.logCritical(e, MethodBase.GetCurrentMethod().ToString());
                LogComponent.logStack(e, "");
            }
        }

        /// <summary>
        /// Intellisense and autocomplete are applied by setting properties on each ScinTabPage, not
        /// by sending Scintilla messages.
        /// </summary>
        public void SetScintillaIntellisense(bool useIntelli)
        {
            try
            {
                ScintillaUseIntelli_ = useIntelli;
                for (int i = 0; i < TCM_.TabInfoL_.Count; i++)
                {
                    ScinTabPage page = TCM_.TabInfoL_[i].TabPage_;
                    page.UseIntelli_ = useIntelli;
                }
            }
            catch (Exception e)
            {
                LogComponent.logCritical(e, MethodBase.GetCurrentMethod().ToString());
                LogComponent.logStack(e, "");
            }
        }

        public void SetScintillaAutoComplete(AutoCompleteType act)
        {
            try
            {
                ScintillaAutoComplete_ = act;
                for (int i = 0; i < TCM_.TabInfoL_.Count; i++)
                {
                    ScinTabPage page = TCM_.TabInfoL_[i].TabPage_;
                    page.AutoCompleteType_ = act;
                }
            }
            catch (Exception e)
            {
                LogComponent.logCritical(e, MethodBase.GetCurrentMethod().ToString());
                LogComponent.logStack(e, "");
            }
        }

        /// <summary>
        /// Object-view options only update a Form1 field and invalidate each ObjForm, so the new
        /// value takes effect when the form repaints.
        /// </summary>
        public void SetObjViewStackMarks(bool usestacks)
        {
            try
            {
                UseStackMarks_ = usestacks;
                foreach (ObjForm frm in ObjFormManager_.ObjFormLst_)
                {
                    frm.Invalidate();
                }
            }
            catch (Exception e)
            {
                LogComponent.logCritical(e, MethodBase.GetCurrentMethod().ToString());
                LogComponent.logStack(e, "");
            }
        }

        public void SetObjViewIgStackMeter(bool igvisible)
        {
            try
            {
                DrawIgStack_ = igvisible;
                foreach (ObjForm frm in ObjFormManager_.ObjFormLst_)
                {
                    frm.Invalidate();
                }
            }
            catch (Exception e)
            {
                LogComponent.logCritical(e, MethodBase.GetCurrentMethod().ToString());
                LogComponent.logStack(e, "");
            }
        }

        public void SetObjViewPointerValueDisplay(bool useArrow)
        {
            try
            {
                ShowPointerValuesAsArrow_ = useArrow;
                foreach (ObjForm frm in ObjFormManager_.ObjFormLst_)
                {
                    frm.Invalidate();
                }
            }
            catch (Exception e)
            {
                LogComponent.logCritical(e, MethodBase.GetCurrentMethod().ToString());
                LogComponent.logStack(e, "");
            }
        }

        /// <summary>
        /// The radix is also copied onto each ObjForm before it is invalidated, unlike the other
        /// object-view setters.
        /// </summary>
        public void SetObjViewDataRadix(DataRadix dr)
        {
            try
            {
                ObjViewDataRadix_ = dr;
                foreach (ObjForm frm in ObjFormManager_.ObjFormLst_)
                {
                    frm.DataRadix_ = dr;
                    frm.Invalidate();
                }
            }
            catch (Exception e)
            {
                LogComponent.logCritical(e, MethodBase.GetCurrentMethod().ToString());
                LogComponent.logStack(e, "");
            }
        }
    }
}
