/*
 * Defines the project data that is saved and loaded: ProjectSettings holds the project paths,
 * file, library and breakpoint lists, a console-detach flag and command-line parameters, and
 * BreakpointInfo holds one file and line pair. ProjectSettings is only marked [Serializable].
 * ProjectSettingsSerializer wraps one and writes each field under a fixed string key through
 * ISerializable, and on reading it builds a fresh ProjectSettings from the same keys. The keys in
 * each GetObjectData must match those read in the matching constructor, or
 * SerializationInfo.GetValue throws when the data is read.
 */
using System;
using System.Collections.Generic;
using System.Windows.Forms;
using System.Runtime.Serialization;

namespace TelnoNia
{
    [Serializable]
    public class BreakpointInfo : ISerializable
    {
        public string FileName_;
        public int LineNumber_;

        public BreakpointInfo()
        {
            FileName_ = string.Empty;
            // -1 marks a breakpoint that has no line assigned yet.
            LineNumber_ = -1;
        }

        /// <summary>
        /// Deserialization constructor. It reads the "FileName" and "LineNumber" keys written by
        /// GetObjectData below.
        /// </summary>
        public BreakpointInfo(SerializationInfo info, StreamingContext ctxt)
        {
            this.FileName_ = (string)info.GetValue("FileName", typeof(string));
            this.LineNumber_ = (int)info.GetValue("LineNumber", typeof(int));
        }

        public void GetObjectData(SerializationInfo info, StreamingContext ctxt)
        {
            info.AddValue("FileName", this.FileName_);
            info.AddValue("LineNumber", this.LineNumber_);
        }
    }

    [Serializable]
    public class ProjectSettings
    {
        public string ProjectNameFullPath_;
        public string ProjectName_;
        public List<string> Files_;
        public List<string> Libraries_;
        public List<BreakpointInfo> Breakpoints_;
        public bool DetachConsole_;
        public string CommandLineParams_;

        public ProjectSettings()
        {
            this.ProjectNameFullPath_ = string.Empty;
            this.ProjectName_ = string.Empty;
            this.Files_ = new List<string>();
            this.Libraries_ = new List<string>();
            this.Breakpoints_ = new List<BreakpointInfo>();
            // New projects default to a detached console.
            this.DetachConsole_ = true;
            this.CommandLineParams_ = string.Empty;
        }
    }

    [Serializable]
    public class ProjectSettingsSerializer:ISerializable
    {
        public ProjectSettings ProjectSettings_;

        public ProjectSettingsSerializer(ProjectSettings projectSettings)
        {
            ProjectSettings_ = projectSettings;
        }

        public ProjectSettingsSerializer(SerializationInfo info, StreamingContext ctxt)
        {
            // Starts from a default ProjectSettings, then replaces every field, including the
            // three lists, with the stored values.
            this.ProjectSettings_ = new ProjectSettings();
            this.ProjectSettings_.ProjectNameFullPath_ = (string)info.GetValue("ProjectNameFullPath_", typeof(string));
            this.ProjectSettings_.ProjectName_ = (string)info.GetValue("ProjectName_", typeof(string));
            this.ProjectSettings_.Files_ = (List<string>)info.GetValue("Files_", typeof(List<string>));
            this.ProjectSettings_.Libraries_ = (List<string>)info.GetValue("Libraries_", typeof(List<string>));
            this.ProjectSettings_.Breakpoints_ = (List<BreakpointInfo>)info.GetValue("Breakpoints_", typeof(List<BreakpointInfo>));
            this.ProjectSettings_.DetachConsole_ = (bool)info.GetValue("DetachConsole_", typeof(bool));
            this.ProjectSettings_.CommandLineParams_ = (string)info.GetValue("CommandLineParams_", typeof(string));
        }

        public void GetObjectData(SerializationInfo info, StreamingContext ctxt)
        {
            info.AddValue("ProjectNameFullPath_", this.ProjectSettings_.ProjectNameFullPath_);
            info.AddValue("ProjectName_", this.ProjectSettings_.ProjectName_);
            // The lists are stored as whole objects, and each BreakpointInfo inside them is
            // written through its own GetObjectData.
            info.AddValue("Files_", this.ProjectSettings_.Files_);
            info.AddValue("Libraries_", this.ProjectSettings_.Libraries_);
            info.AddValue("Breakpoints_", this.ProjectSettings_.Breakpoints_);
            info.AddValue("DetachConsole_", this.ProjectSettings_.DetachConsole_);
            info.AddValue("CommandLineParams_", this.ProjectSettings_.CommandLineParams_);
        }
    }
}
