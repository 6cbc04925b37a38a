using System;
using System.Collections.Generic;
using System.Drawing;
using System.IO;
using System.Reflection;
using System.Runtime.Serialization.Formatters.Binary;
using System.Windows.Forms;

namespace TelnoNia
{
    /// <summary>
    /// Projects, files and editor tabs: the project file on disk, the open/new commands, the
    /// recent-projects list, the text of the editor tabs and the breakpoints that follow their
    /// lines.
    /// </summary>
    public partial class Form1 : Form
    {
        #region PROJECT FILE

        /// <summary>
        /// Writes ProjectSettings_ to fileName through the keyed ProjectSettingsSerializer, the
        /// same format WriteProjectFile writes. A failure is left to the caller.
        /// </summary>
        public void SerializeProjectSettings(string fileName)
        {
            Stream projFileS = File.Open(fileName, FileMode.Create);
            try
            {
                BinaryFormatter bin = new BinaryFormatter();
                bin.Serialize(projFileS, new ProjectSettingsSerializer(ProjectSettings_));
            }
            finally
            {
                projFileS.Close();
            }
        }

        /// <summary>
        /// Reads a project file written by SerializeProjectSettings or WriteProjectFile into
        /// ProjectSettings_. A missing or unreadable file throws to the caller, and
        /// ProjectSettings_ is then left as it was.
        /// </summary>
        public void DeserializeProjectSettings(string fileName)
        {
            Stream projFileS = File.Open(fileName, FileMode.Open, FileAccess.Read);
            try
            {
                BinaryFormatter bin = new BinaryFormatter();
                ProjectSettingsSerializer pss = (ProjectSettingsSerializer)bin.Deserialize(projFileS);
                ProjectSettings_ = pss.ProjectSettings_;
            }
            finally
            {
                projFileS.Close();
            }
        }

        /// <summary>
        /// The inverse of SaveProjectSettings: the project's command-line text goes back into the
        /// command-line box.
        /// </summary>
        public void LoadProjectSettings()
        {
            try
            {
                CommandLineText.Text = ProjectSettings_.CommandLineParams_;
            }
            catch (Exception e)
            {
                LogComponent.logCritical(e, MethodBase.GetCurrentMethod().ToString());
                LogComponent.logStack(e, "");
            }
        }

        #endregion PROJECT FILE

        #region PROJECT AND FILE COMMANDS

        /// <summary>
        /// Ctrl+Shift+N: the start-up wizard opened straight on its project pages.
        /// </summary>
        public void NewProject()
        {
            try
            {
                StartupWizard projectWiz = new StartupWizard(this, 1);
                Rectangle t = this.ClientRectangle;
                projectWiz.StartPosition = FormStartPosition.Manual;
                projectWiz.Location = new Point(t.Width / 2 - projectWiz.Size.Width / 2, t.Height / 2 - projectWiz.Size.Height / 2);
                projectWiz.ShowDialog();
            }
            catch (Exception e)
            {
                LogComponent.logCritical(e, MethodBase.GetCurrentMethod().ToString());
                LogComponent.logStack(e, "");
            }
        }

        /// <summary>
        /// Ctrl+Shift+O: asks for a .proj file and opens it in place of the open project.
        /// </summary>
        public void OpenProject()
        {
            try
            {
                List<string> files = new TCOpenFileDialog(FileOpType.FILE_OPEN_PROJECT).showDialog();
                if (files.Count == 0)
                    return;
                OpenProjectFile(files[0]);
            }
            catch (Exception e)
            {
                LogComponent.logCritical(e, MethodBase.GetCurrentMethod().ToString());
                LogComponent.logStack(e, "");
            }
        }

        /// <summary>
        /// Closes the open project, opens fileName and puts it first in the recent projects. A
        /// file that cannot be read as a project opens nothing and is not added to the list.
        /// </summary>
        public void OpenProjectFile(string fileName)
        {
            try
            {
                if (ProjWin_.IsProjOpen_)
                {
                    ProjWin_.CloseCurrentProject();
                }

                if (this.OpenFile_Project(fileName) == -1)
                    return;

                this.AddToRecentProjects(fileName);
                this.ClearRecentToolStip();
                this.AddRecentProjectsToFileStrip();
                this.ExpandProjWindow();
            }
            catch (Exception e)
            {
                LogComponent.logCritical(e, MethodBase.GetCurrentMethod().ToString());
                LogComponent.logStack(e, "");
            }
        }

        /// <summary>
        /// Ctrl+O: each chosen file opens in a tab, or is selected when it is open already; a
        /// chosen .proj opens as the project.
        /// </summary>
        public void OpenFile()
        {
            try
            {
                List<string> files = new TCOpenFileDialog(FileOpType.FILE_OPEN_ALL).showDialog();
                foreach (string fileName in files)
                {
                    if (this.GetFileExtension(fileName, 0))
                    {
                        OpenProjectFile(fileName);
                    }
                    else
                    {
                        this.PopulateTabFromFile(fileName);
                    }
                }
            }
            catch (Exception e)
            {
                LogComponent.logCritical(e, MethodBase.GetCurrentMethod().ToString());
                LogComponent.logStack(e, "");
            }
        }

        #endregion PROJECT AND FILE COMMANDS

        #region RECENT PROJECTS

        public void ClearRecentToolStip()
        {
            try
            {
                recentProjectsToolStripMenuItem.DropDownItems.Clear();
            }
            catch (Exception e)
            {
                LogComponent.logCritical(e, MethodBase.GetCurrentMethod().ToString());
                LogComponent.logStack(e, "");
            }
        }

        /// <summary>
        /// One item per recent project, in the list's order; the item shows the path and carries
        /// it in Tag.
        /// </summary>
        public void AddRecentProjectsToFileStrip()
        {
            try
            {
                foreach (string project in ConfigSer_.RecentProjects_)
                {
                    ToolStripMenuItem item = new ToolStripMenuItem(project);
                    item.Tag = project;
                    item.Click += new EventHandler(RecentProjectItem_Click);
                    recentProjectsToolStripMenuItem.DropDownItems.Add(item);
                }
            }
            catch (Exception e)
            {
                LogComponent.logCritical(e, MethodBase.GetCurrentMethod().ToString());
                LogComponent.logStack(e, "");
            }
        }

        void RecentProjectItem_Click(object sender, EventArgs e)
        {
            OpenProjectFile((string)((ToolStripItem)sender).Tag);
        }

        #endregion RECENT PROJECTS

        #region TAB TEXT

        /// <summary>
        /// The whole text of tab tabIndex. The page's buffer ends in the terminating zero, which
        /// is dropped, so the bytes can be written to a file as they are.
        /// </summary>
        public byte[] GetText(int tabIndex)
        {
            try
            {
                byte[] text = TCM_.TabInfoL_[tabIndex].TabPage_.GetText(tabIndex);
                if (text.Length > 0)
                    Array.Resize(ref text, text.Length - 1);
                return text;
            }
            catch (Exception e)
            {
                LogComponent.logCritical(e, MethodBase.GetCurrentMethod().ToString());
                LogComponent.logStack(e, "");
            }
            return new byte[0];
        }

        /// <summary>
        /// One line of the selected tab, as the page gives it: linelen bytes and a zero.
        /// </summary>
        public byte[] GetLineText(int linelen, int line)
        {
            try
            {
                return TCM_.TabInfoL_[TCM_.GetSelectedTabIndex()].TabPage_.GetLineText(linelen, line);
            }
            catch (Exception e)
            {
                LogComponent.logCritical(e, MethodBase.GetCurrentMethod().ToString());
                LogComponent.logStack(e, "");
            }
            return new byte[0];
        }

        /// <summary>
        /// The selected text of tab tabIndex followed by a zero byte (only the zero when nothing
        /// is selected).
        /// </summary>
        public unsafe byte[] GetSelectedText(int tabIndex)
        {
            try
            {
                IntPtr hScin = TCM_.GetScinHandleAt(tabIndex);
                // 2143 is SCI_GETSELECTIONSTART, 2145 SCI_GETSELECTIONEND.
                int start = SendMessage(hScin, Scintilla.SCI_GETSELECTIONSTART, IntPtr.Zero, IntPtr.Zero);
                int end = SendMessage(hScin, Scintilla.SCI_GETSELECTIONEND, IntPtr.Zero, IntPtr.Zero);
                byte[] selText = new byte[end - start + 1];
                fixed (byte* p = selText)
                {
                    // SCI_GETSELTEXT copies the selection and a terminating zero.
                    SendMessage(hScin, 2161, IntPtr.Zero, (IntPtr)p);
                }
                return selText;
            }
            catch (Exception e)
            {
                LogComponent.logCritical(e, MethodBase.GetCurrentMethod().ToString());
                LogComponent.logStack(e, "");
            }
            return new byte[0];
        }

        #endregion TAB TEXT

        #region BREAKPOINTS

        /// <summary>
        /// Runs on every editor update. Breakpoint marker 3 moves with its line while text is
        /// edited, so the file's stored breakpoints are set to the marked lines and the
        /// interpreter is told of each line that changed. A tab with no markers yet (its
        /// breakpoints not drawn) is left alone.
        /// </summary>
        public unsafe void UpdateBreakpoints(TabInfo ti)
        {
            try
            {
                if (ti == null || ti.FileName_ == null || ti.FileName_ == "" || ti.ScinWin_ == null)
                    return;

                IntPtr hScin = ti.ScinWin_.hwndScintilla_;
                List<int> markedLines = new List<int>();
                // SCI_MARKERNEXT (2047) gives the first line at or after wParam holding a marker in
                // the mask, or -1.
                int line = SendMessage(hScin, 2047, IntPtr.Zero, (IntPtr)(1 << 3));
                while (line != -1 && !markedLines.Contains(line))
                {
                    markedLines.Add(line);
                    line = SendMessage(hScin, 2047, (IntPtr)(line + 1), (IntPtr)(1 << 3));
                }
                if (markedLines.Count == 0)
                    return;

                List<int> storedLines = new List<int>();
                foreach (BreakpointInfo bpInfo in ProjectSettings_.Breakpoints_)
                {
                    if (bpInfo.FileName_ == ti.FileName_)
                        storedLines.Add(bpInfo.LineNumber_);
                }

                string fname = (ti.FileName_ + '\0').Replace("\\", "/");
                fixed (byte* fileName = System.Text.Encoding.ASCII.GetBytes(fname))
                {
                    // Lines are sent 1-based, as in SetBreakpoint.
                    foreach (int stored in storedLines)
                    {
                        if (!markedLines.Contains(stored))
                        {
                            set_breakpoint(1, fileName, stored + 1);
                            ProjectSettings_.Breakpoints_.RemoveAll(bp => bp.FileName_ == ti.FileName_ && bp.LineNumber_ == stored);
                        }
                    }
                    foreach (int marked in markedLines)
                    {
                        if (!storedLines.Contains(marked))
                        {
                            set_breakpoint(0, fileName, marked + 1);
                            BreakpointInfo bpInfo = new BreakpointInfo();
                            bpInfo.FileName_ = ti.FileName_;
                            bpInfo.LineNumber_ = marked;
                            ProjectSettings_.Breakpoints_.Add(bpInfo);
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

        #endregion BREAKPOINTS
    }
}
