/*
 * Saves and restores the IDE's user settings through the .NET ISerializable pattern. GetObjectData
 * writes each setting under a string key. The special constructor reads each key back inside its
 * own try/catch, so a key that is missing or has the wrong type falls back to a default instead of
 * stopping the whole load. DefaultValues and the Default* helpers supply first-run values, several
 * of them sized from the primary monitor. The file also holds a TraceListener that writes trace
 * text to one file, and a wrapper that sets up an OpenFileDialog for source, header or project
 * files and returns the chosen paths.
 */
using System;
using System.Runtime.Serialization;
using System.IO;
using System.Collections.Generic;
using System.Drawing;
using System.Windows.Forms;

namespace TelnoNia
{
    #region ISerialized Class
    [Serializable]
    public class ConfigSerialize : ISerializable
    {
        #region Variables
        /// <summary>
        /// GetObjectData does not write this field, so after deserialization it is null.
        /// </summary>
        public Form1 Parent_;
        public TabState UserTabState_;
        public TabState ProjWinTabState_;
        public ExecutionType ExecutionType_;
        public bool DisregardedError_;

        public List<string> lstTabs_ = new List<string>();
        /// <summary>
        /// CINColor_ is the scheme that gets saved. CINDefault_ is never written, and it is rebuilt
        /// from CIn_ on every load and in DefaultValues.
        /// </summary>
        public CInsideColorScheme.structClrScheme CINColor_ = new CInsideColorScheme.structClrScheme();
        public CInsideColorScheme.structClrScheme CINDefault_ = new CInsideColorScheme.structClrScheme();
        public CInsideColorScheme CIn_ = new CInsideColorScheme();
        /// <summary>
        /// All zeros until DefaultPosInfo runs or a saved value is loaded.
        /// </summary>
        public PositionInfo posInfo_ = new PositionInfo();

        public Rectangle rectContentWindow_ = new Rectangle();
        public string projFile_;
        public bool ShowStartUpWizard_ = true;
        public bool ShowUpgradeDialog_ = true;
        public bool UseStackMarks_ = true;
        public string LastSelectedFolder_ = string.Empty;
        public List<string> RecentProjects_ = new List<string>();
        public List<string> HeadersDirectories_ = new List<string>();
        public List<string> LibsDirectories_ = new List<string>();

        #region CompilerInfo
        public ScintillaFontSettings ScinFontSettings_ = new ScintillaFontSettings();
        public bool DetachConsole_ = true;

        /// <summary>
        /// Saved as one value under the key "ScintillaFontSettings", so if reading it fails, every
        /// field here is replaced by DefaultFontSettings together.
        /// </summary>
        [Serializable]
        public struct ScintillaFontSettings
        {
            public string FontName;
            public int FontSize;
            public ScintillaThemes EditorTheme;
            public int TabSize_;
            public bool UseSpaceForTabs;
            public bool IndentationGuide;
            public bool UseIntelli_;
            public AutoCompleteType AutoCompleteType;
            public bool UseFold_;
            public bool UseVerticalFoldIndicator_;
            public int FoldSymbolIndex_;
        }
        #endregion

        #region Memory Views
        public string CompilerSwitches_ = "";
        public ObjectViewSettings ObjectViewSettings_=new ObjectViewSettings();

        /// <summary>
        /// Stored and restored as a single value, like ScintillaFontSettings; a failed read resets
        /// all four fields through DefaultObjectViewSettings.
        /// </summary>
        [Serializable]
        public struct ObjectViewSettings
        {
            public bool DrawIgStack_;
            public bool DrawStackMarks_;
            public bool DrawPointerValuesAsArrows_;
            public DataRadix DataRadix_;
        }

        #endregion

        #region ToolStripOptions
        [Serializable]
        public struct ToolStripShowOptions
        {
            public bool FeedbackVisible;
            public bool CommandLineVisible;
            public bool CallstackVisible;
            public bool IgnacioVisible;
            public bool MemoryViewsVisible;
        }
        #endregion

        /// <summary>
        /// state holds a FormWindowState cast to int. DefaultPosInfo derives the window rectangle
        /// and the split* fields from the primary monitor size.
        /// </summary>
        [Serializable]
        public struct PositionInfo
        {
            public int state;
            public int x;
            public int y;
            public int w;
            public int h;
            public int splitCon;
            public int splitPanelCon;
            public int splitEditorAndObj;
            public int splitEditorAndProj;
        }
        #endregion

        /// <summary>
        /// Leaves only the field initializer values in place. DefaultValues is a separate call and
        /// does not run here.
        /// </summary>
        public ConfigSerialize(){}

        /// <summary>
        /// The formatter calls this constructor. Field initializers run before its body, so CIn_
        /// already exists when DefaultColors is called on it. SerializationInfo.GetValue throws
        /// when a key is absent, so a settings file written before a key existed still loads, with
        /// that one setting taking the value in its catch block.
        /// </summary>
        public ConfigSerialize(SerializationInfo info, StreamingContext ctxt)
        {
            #region Deserialization
            // CINDefault_ is never stored, so it has to be rebuilt here on every load.
            this.CINDefault_ = CIn_.DefaultColors();

            /* Starup Wizard */
            try
            {
                ShowStartUpWizard_ = (bool)info.GetValue("ShowStartUpWizard", typeof(bool));

            }
            catch
            {
                ShowStartUpWizard_ = true; 
            }

            /* Upgrade dialog */
            try
            {
                ShowUpgradeDialog_ = (bool)info.GetValue("ShowUpgradeDialog", typeof(bool));
            }
            catch
            {
                ShowUpgradeDialog_ = true;
            }
            
            /*Recent projects*/
            try
            {
                RecentProjects_ = (List<string>)info.GetValue("RecentProjects", typeof(List<string>));
            }
            catch
            {
                RecentProjects_ = new List<string>();
            }

            /*Header Directories*/
            try
            {
                HeadersDirectories_ = (List<string>)info.GetValue("HeadersDirectories", typeof(List<string>));
            }
            catch
            {
                HeadersDirectories_ = new List<string>();            
            }

            /* Libs Directories */
            try
            {
                LibsDirectories_ = (List<string>)info.GetValue("LibsDirectories", typeof(List<string>));
            }
            catch
            {
                LibsDirectories_ = new List<string>();            
            }

            /*Last Project*/
            try
            {
                projFile_ = (string)info.GetValue("ProjectFile", typeof(string));
            }
            catch
            {
                projFile_ = String.Empty;            
            }

            /*Tab List*/
            try
            {
                lstTabs_ = (List<string>)info.GetValue("TabList", typeof(List<string>));
            }
            catch
            {
                lstTabs_ = new List<string>();
            }

            /*Window Position Info*/
            try
            {
                // This fallback is computed from the current primary monitor, not from any saved
                // size.
                posInfo_ = (PositionInfo)info.GetValue("PositionInfo", typeof(PositionInfo));
            }
            catch
            {
                posInfo_ = DefaultPosInfo();
            }


            /*Color Scheme*/
            try
            {
                this.CINColor_ = (CInsideColorScheme.structClrScheme)info.GetValue("ColorScheme", typeof(CInsideColorScheme.structClrScheme));
            }
            catch
            {
                this.CINColor_ = CIn_.DefaultColors();
            }

            /*Position of the content window*/
            try
            {
                rectContentWindow_ = (Rectangle)info.GetValue("ContentWindow", typeof(Rectangle));
            }
            catch
            {
                // DefaultContentRectangle also assigns rectContentWindow_ itself, so this
                // assignment only repeats its result.
                rectContentWindow_ = DefaultContentRectangle();        
            }

            /*User tab state */
            try
            {
                UserTabState_ = (TabState)info.GetValue("UserTabState", typeof(TabState));
            }
            catch
            {
                UserTabState_ = TabState.COLLAPSED;
            }

            /*Project window tab state */
            try
            {
                ProjWinTabState_ = (TabState)info.GetValue("ProjWinTabState", typeof(TabState));
            }
            catch
            {
                ProjWinTabState_ = TabState.COLLAPSED;
            }

            try
            {
                ScinFontSettings_ = (ScintillaFontSettings)info.GetValue("ScintillaFontSettings", typeof(ScintillaFontSettings));
            }
            catch
            {
                ScinFontSettings_ = DefaultFontSettings();
            }

            try
            {
                UseStackMarks_ = (bool)info.GetValue("UseStackMarks", typeof(bool));
            }
            catch
            {
                UseStackMarks_ = true;
            }

            try
            {
                ExecutionType_ = (ExecutionType)info.GetValue("ExecutionType", typeof(ExecutionType));
            }
            catch
            {
                ExecutionType_ = ExecutionType.NONE;
            }

            try
            {
                DetachConsole_ = (bool)info.GetValue("DetachConsole", typeof(bool));
            }
            catch { DetachConsole_ = true; }

            try
            {
                // The key string has to match the one in GetObjectData letter for letter, or this
                // read always falls through to the default switches.
                CompilerSwitches_ = (string)info.GetValue("ComplierSwitches", typeof(string));
            }
            catch
            {
                // Same switch string that DefaultValues assigns, so a failed read and a reset give
                // the same compiler options.
                CompilerSwitches_ = "-fpack-struct -gstabs+ -mthreads -mno-cygwin";
            }

            try
            {
                ObjectViewSettings_ = (ObjectViewSettings)info.GetValue("ObjectViewSettings", typeof(ObjectViewSettings));
            }
            catch { ObjectViewSettings_ = DefaultObjectViewSettings(); }

            try
            {
                DisregardedError_ = (bool)info.GetValue("DisregardError", typeof(bool));
            }
            catch
            {
                DisregardedError_ = false;
            }

            try
            {
                LastSelectedFolder_ = (string)info.GetValue("LastSelectedFolder", typeof(string));
            }
            catch
            {
                LastSelectedFolder_ = string.Empty;
            }
           
            #endregion
        }

        #region Interface Implementation
        /// <summary>
        /// Each key written here has to match a string read in the deserialization constructor.
        /// AddValue order does not matter, because values are looked up by name. A key written here
        /// but never read is ignored on load. A key read there but never written always takes its
        /// catch default.
        /// </summary>
        public void GetObjectData(SerializationInfo info, StreamingContext ctxt)
        {
            #region Serialization
            /*Serialize the startup wizard*/
            info.AddValue("ShowStartUpWizard", ShowStartUpWizard_);
            info.AddValue("ShowUpgradeDialog", ShowUpgradeDialog_);
            info.AddValue("RecentProjects", RecentProjects_);
            info.AddValue("LastSelectedFolder", LastSelectedFolder_); //for file browser
            info.AddValue("HeadersDirectories", HeadersDirectories_);
            info.AddValue("LibsDirectories", LibsDirectories_);
            info.AddValue("ProjectFile", projFile_);
            info.AddValue("TabList", lstTabs_);
            info.AddValue("PositionInfo", posInfo_);
            info.AddValue("ColorScheme", CINColor_);
            info.AddValue("ContentWindow", rectContentWindow_);
            info.AddValue("UserTabState", UserTabState_);
            info.AddValue("ProjWinTabState", ProjWinTabState_);
            info.AddValue("ScintillaFontSettings", ScinFontSettings_);
            info.AddValue("UseStackMarks", UseStackMarks_);

            info.AddValue("ExecutionType", ExecutionType_);
            info.AddValue("DetachConsole", DetachConsole_);
            info.AddValue("ComplierSwitches", CompilerSwitches_);
            info.AddValue("ObjectViewSettings", ObjectViewSettings_);
            info.AddValue("DisregardError", DisregardedError_);
            #endregion
        }

        #endregion

        /// <summary>
        /// Restores first-run values. Some differ from the deserialization fallbacks:
        /// UseStackMarks_ becomes false here but true when its key is missing, and ExecutionType_
        /// becomes FIRST here but NONE when its read fails.
        /// </summary>
        public void DefaultValues()
        {
            //Create the default values here
            CINColor_ = CIn_.DefaultColors();
            CINDefault_ = CIn_.DefaultColors();
            lstTabs_ = new List<string>();
            projFile_ = String.Empty;
            posInfo_ = DefaultPosInfo();
            rectContentWindow_ = DefaultContentRectangle();
            UserTabState_ = TabState.COLLAPSED;
            ProjWinTabState_ = TabState.COLLAPSED;
            ShowStartUpWizard_ = true;
            LastSelectedFolder_ = string.Empty;
            RecentProjects_ = new List<string>();
            HeadersDirectories_ = new List<string>();
            LibsDirectories_ = new List<string>();
            ScinFontSettings_ = DefaultFontSettings();
            UseStackMarks_ = false;
            
            ExecutionType_ = ExecutionType.FIRST;
            DetachConsole_ = true;
            CompilerSwitches_ = "-fpack-struct -gstabs+ -mthreads -mno-cygwin";
            ObjectViewSettings_ = DefaultObjectViewSettings();
            DisregardedError_ = false;
        }

        /// <summary>
        /// Centres a 300x200 rectangle on the primary monitor using integer division. It also
        /// stores the rectangle in rectContentWindow_, so any call overwrites a loaded
        /// content-window position. Example: on a 1920x1080 monitor, (1920-300)/2 = 810 and
        /// (1080-200)/2 = 440, giving (810, 440, 300, 200).
        /// </summary>
        public Rectangle DefaultContentRectangle()
        {
            Size szeDefault = new Size(300, 200);

            Point ptCenterScreen = new Point(
                (SystemInformation.PrimaryMonitorSize.Width - szeDefault.Width) / 2,
                (SystemInformation.PrimaryMonitorSize.Height - szeDefault.Height) / 2);

            rectContentWindow_ = new Rectangle(ptCenterScreen, szeDefault);

            return rectContentWindow_;
        }

        /// <summary>
        /// Makes the main window 40 pixels narrower and 100 pixels shorter than the primary monitor
        /// and centres it. On a 1920x1080 monitor this gives w 1880, h 980, x (1920-1880)/2 = 20
        /// and y (1080-980)/2 = 50.
        /// </summary>
        public PositionInfo DefaultPosInfo()
        {
            PositionInfo defaultInfo = new PositionInfo();

            defaultInfo.state = (int)System.Windows.Forms.FormWindowState.Normal;
            defaultInfo.w = SystemInformation.PrimaryMonitorSize.Width - 40;
            defaultInfo.h = SystemInformation.PrimaryMonitorSize.Height - 100;
            defaultInfo.x = (SystemInformation.PrimaryMonitorSize.Width - defaultInfo.w) / 2;
            defaultInfo.y = (SystemInformation.PrimaryMonitorSize.Height - defaultInfo.h) / 2;

            // splitCon is 80% of the window height, rounded by Convert.ToInt32 (980 * 0.8 = 784).
            // splitEditorAndObj halves the width left after the fixed 30 given to
            // splitEditorAndProj, so (1880 - 30) / 2 = 925.
            float f = defaultInfo.h * 0.8f;
            defaultInfo.splitCon = Convert.ToInt32(f);
            defaultInfo.splitEditorAndProj = 30;
            defaultInfo.splitEditorAndObj = Convert.ToInt32((defaultInfo.w - defaultInfo.splitEditorAndProj) / 2.0f);
            defaultInfo.splitPanelCon = 300;

            return defaultInfo;
        }

        public ScintillaFontSettings DefaultFontSettings()
        {
            ScintillaFontSettings fontSettings = new ScintillaFontSettings();

            fontSettings.FontName = "Courier New";
            fontSettings.FontSize = 10;
            fontSettings.EditorTheme = ScintillaThemes.PAULYP;
            fontSettings.TabSize_ = 4;
            fontSettings.IndentationGuide = false;
            fontSettings.UseSpaceForTabs = true;
            fontSettings.UseIntelli_ = true;
            fontSettings.AutoCompleteType = AutoCompleteType.ALL;
            fontSettings.UseFold_ = true;
            fontSettings.UseVerticalFoldIndicator_ = true;
            fontSettings.FoldSymbolIndex_ = 0;

            return fontSettings;
        }

        public ObjectViewSettings DefaultObjectViewSettings()
        {
            ObjectViewSettings objectSettings = new ObjectViewSettings();

            objectSettings.DrawIgStack_ = false;
            objectSettings.DrawPointerValuesAsArrows_ = true;
            objectSettings.DrawStackMarks_ = true;
            objectSettings.DataRadix_ = DataRadix.DECIMAL;

            return objectSettings;
        }
    }

    #endregion

    #region Trace Stuff
    /// <summary>
    /// Sends Trace output to one file through a single StreamWriter opened in the constructor.
    /// Write and WriteLine pass text straight to that writer, and Flush pushes its buffer out.
    /// </summary>
    public class CustomTrace : System.Diagnostics.TraceListener
    {
        #region Declare Variables
        private string fileName; //set from constructor
        private int fileCount;
        private StreamWriter traceWriter;
        private long fileSizeLimit = 1048576;//1MB
        #endregion

        public CustomTrace(string FileName)
        {

            this.fileName = FileName;
            fileCount = 0;
            // append is false, so an existing file with this name is overwritten each time a
            // listener is created.
            traceWriter = new StreamWriter(fileName, false);
        }

        /// <summary>
        /// Once CloseTrace or Dispose has closed the writer, further Write or WriteLine calls throw
        /// ObjectDisposedException from the StreamWriter.
        /// </summary>
        public void CloseTrace()
        {
            this.traceWriter.Close();
        }

        public override void Write(string vWrite)
        {
            fileSizeCheck();
            traceWriter.Write(vWrite);
        }

        public override void WriteLine(string vWrite)
        {
            fileSizeCheck();
            traceWriter.WriteLine(vWrite);
        }

        protected override void Dispose(bool disposing)
        {
            if (disposing)
            {
                traceWriter.Close();
            }
        }

        #region Helper functions
        private void deleteListener(string fName)
        {
            File.Delete(fName);
        }

        private string generateFName() //not used
        {
            // Builds a local-time stamp of month, day, year, hour, minute and second, two digits
            // each and joined by hyphens.
            return (DateTime.Now.ToString("MM-dd-yy-HH-mm-ss"));
        }

        private string stripFileName(string fileName)
        {
            return Path.GetFileNameWithoutExtension(fileName);
        }

        private void fileSizeCheck()
        {
            return;
        }
        #endregion

        public override void Flush()
        {
            // Flushes under a lock on the listener itself. The null check covers a writer that was
            // never assigned.
            lock (this)
            {
                if (traceWriter != null)
                    traceWriter.Flush();
            }
        }
    }
    #endregion
    /// <summary>
    /// Wraps an OpenFileDialog whose filter and multi-selection are chosen once in the constructor
    /// from a FileOpType. showDialog can then be called to get the selected paths.
    /// </summary>
    class TCOpenFileDialog
    {
        System.Windows.Forms.OpenFileDialog Ofd_;
        string ProjectFilterString_ = "Project Files (*.proj)|*.proj";
        /// <summary>
        /// The three filter pairs make FilterIndex 1, 2 and 3 select C source, header and all
        /// files. FilterIndex counts from 1, not 0.
        /// </summary>
        string SourceFilterString_ = "C Source (*.c)|*.c|Header (*.h)|*.h|All files (*.*)|*.*";

        public TCOpenFileDialog(FileOpType type)
        {
            Ofd_ = new System.Windows.Forms.OpenFileDialog();

            switch (type)
            {
                case FileOpType.FILE_OPEN_SOURCE:
                    Ofd_.Multiselect = true;
                    Ofd_.Filter = SourceFilterString_;
                    Ofd_.FilterIndex = 1;
                    break;
                case FileOpType.FILE_OPEN_HEADER:
                    Ofd_.Multiselect = true;
                    Ofd_.Filter = SourceFilterString_;
                    Ofd_.FilterIndex = 2;
                    break;
                case FileOpType.FILE_OPEN_ALL:
                    Ofd_.Multiselect = true;
                    Ofd_.Filter = SourceFilterString_;
                    Ofd_.FilterIndex = 3;
                    break;
                case FileOpType.FILE_OPEN_PROJECT:
                    Ofd_.Multiselect = false;
                    Ofd_.Filter = ProjectFilterString_;
                    Ofd_.FilterIndex = 1;
                    break;
                // Any other FileOpType leaves the dialog with no filter and with single selection,
                // which is the OpenFileDialog default.
                default:
                    break;
            }


        }

        /// <summary>
        /// Returns an empty list when the user cancels or aborts, so callers can test Count == 0
        /// instead of checking for null. Otherwise it returns every selected path; a single-select
        /// dialog yields one entry.
        /// </summary>
        public List<string> showDialog()
        {
            System.Windows.Forms.DialogResult dlgResult = Ofd_.ShowDialog();

            if (dlgResult == System.Windows.Forms.DialogResult.Cancel 
                || dlgResult == System.Windows.Forms.DialogResult.Abort)
            {
                return new List<string>();
            }

            return new List<string>(Ofd_.FileNames);
        }


    }
}
