using System;
using System.Collections.Generic;
using System.IO;
using System.Linq;
using System.Runtime.Serialization;
using System.Runtime.Serialization.Formatters.Binary;
using System.Text;
using System.Windows.Forms;
using Xunit;

namespace TelnoNia.Tests
{
    /// <summary>
    /// Projects, files and editor tabs, driven through the main form and its wizards.
    /// </summary>
    public class ProjectTests : ProgramTest
    {
        /// <summary>
        /// The main form with a two-line main.c in a new folder open in the selected tab.
        /// </summary>
        Form1 NewForm1WithFile(out string file, out int tab)
        {
            string dir = NewFolder();
            file = Path.Combine(dir, "main.c");
            File.WriteAllBytes(file, Encoding.ASCII.GetBytes("int a;\r\nint b;\r\n"));
            Form1 form = Start();
            form.PopulateTabFromFile(file);
            tab = form.TCM_.FileListSearch(file);
            form.TCM_.SetSelectedTabIndex(tab);
            return form;
        }

        /// <summary>A new empty folder in the test's folder (which also holds the configuration).</summary>
        string NewFolder()
        {
            string dir = Path.Combine(Dir_, "files");
            Directory.CreateDirectory(dir);
            return dir;
        }

        [Fact]
        public void NewProjectFromTheWizardIsWrittenAndOpensWithItsFiles()
        {
            string dir = NewFolder();
            Form1 form = Start();
            StartupWizard wizard = new StartupWizard(form, 1);
            wizard.Show();
            Page2Panel page2 = wizard.Controls.OfType<Page2Panel>().Single();
            // A name typed after the path box is emptied, then Finish with no name: no project.
            page2.ProjectPathTextBox_.Text = "";
            page2.ProjectNameTextBox_.Text = "x";
            page2.ProjectPathTextBox_.Text = dir;
            page2.ProjectNameTextBox_.Text = "";
            using (CloseDialogs())
                wizard.StartupWizardFinishButton.PerformClick();
            Assert.False(form.ProjWin_.IsProjOpen_);

            page2.ProjectNameTextBox_.Text = "demo";
            wizard.StartupWizardFinishButton.PerformClick();

            string proj = dir + "\\demo\\demo.proj";
            Assert.Equal(proj, form.ProjectSettings_.ProjectNameFullPath_);
            Assert.True(File.Exists(Path.Combine(dir, "demo", "demo.c")));
            Assert.Equal(2, form.ProjectSettings_.Files_.Count);

            form.ProjWin_.CloseCurrentProject();
            Assert.True(File.Exists(Path.Combine(dir, "demo", "demo.proj")));
            Assert.Empty(form.ProjectSettings_.Files_);

            Assert.Equal(0, form.OpenFile_Project(proj));
            Assert.Equal(new List<string> { dir + "\\demo\\demo.h", dir + "\\demo\\demo.c" }, form.ProjectSettings_.Files_);
            TreeNode project = form.ProjWin_.ProjTreeView_.Nodes[0];
            Assert.Equal("demo.proj", project.Text);
            Assert.Equal("demo.c", project.Nodes[0].Nodes[0].Text);
            Assert.Equal("demo.h", project.Nodes[1].Nodes[0].Text);
        }

        [Fact]
        public void OpeningAFileThatIsNotAProjectOpensNothing()
        {
            string dir = NewFolder();
            string notProj = Path.Combine(dir, "broken.proj");
            File.WriteAllText(notProj, "not a project");
            Form1 form = Start();

            Assert.Equal(-1, form.OpenFile_Project(notProj));
            Assert.False(form.ProjWin_.IsProjOpen_);
        }

        [Fact]
        public void BreakpointFollowsItsLineWhenALineIsInsertedAbove()
        {
            string file;
            int tab;
            Form1 form = NewForm1WithFile(out file, out tab);
            form.SetBreakpoint(form.TCM_.GetTabInfoAt(tab), 1);

            // A new line typed at the top of the file (the caret is at position 0).
            form.AddScintillaText("\r\n");

            BreakpointInfo bp = form.ProjectSettings_.Breakpoints_.Single();
            Assert.Equal(file, bp.FileName_);
            Assert.Equal(2, bp.LineNumber_);
        }

        [Fact]
        public void ImportWizardCollectsTheFoldersSourcesAndHeaders()
        {
            string dir = NewFolder();
            foreach (string name in new[] { "a.c", "b.c", "x.h", "notes.txt" })
                File.WriteAllText(Path.Combine(dir, name), "");
            Form1 form = Start();
            ImportWizard wizard = new ImportWizard(form);
            ImportWizard.Page2Panel page2 = wizard.Controls.OfType<ImportWizard.Page2Panel>().Single();
            ImportWizard.Page3Panel page3 = wizard.Controls.OfType<ImportWizard.Page3Panel>().Single();

            wizard.GotoNextPage();
            page2.ProjectNameTextBox_.Text = dir;
            wizard.GotoNextPage();

            List<string> collected = page3.lstCompiledProjFiles_;
            Assert.Equal(3, collected.Count);
            Assert.Equal(new[] { "a.c", "b.c" }, collected.Take(2).Select(form.GetFileName).OrderBy(n => n));
            Assert.Equal(dir + "\\x.h", collected[2]);
        }

        [Fact]
        public void BreakpointsAreKeptInTheProjectFile()
        {
            ProjectSettings settings = new ProjectSettings();
            settings.ProjectName_ = "demo";
            settings.Breakpoints_.Add(new BreakpointInfo { FileName_ = "main.c", LineNumber_ = 5 });

            MemoryStream stream = new MemoryStream();
            new BinaryFormatter().Serialize(stream, new ProjectSettingsSerializer(settings));
            stream.Position = 0;
            ProjectSettings read = ((ProjectSettingsSerializer)new BinaryFormatter().Deserialize(stream)).ProjectSettings_;

            BreakpointInfo bp = read.Breakpoints_.Single();
            Assert.Equal("main.c", bp.FileName_);
            Assert.Equal(5, bp.LineNumber_);
        }

        [Fact]
        public void ConfigurationRoundTripFallsBackToDefaultForAMissingKey()
        {
            ConfigSerialize config = new ConfigSerialize();
            config.DefaultValues();
            config.RecentProjects_.Add("/work/demo.proj");
            config.CompilerSwitches_ = "-O2";
            config.ShowStartUpWizard_ = false;

            StreamingContext context = new StreamingContext(StreamingContextStates.File);
            SerializationInfo written = new SerializationInfo(typeof(ConfigSerialize), new FormatterConverter());
            config.GetObjectData(written, context);
            // An older file without the compiler switches key.
            SerializationInfo older = new SerializationInfo(typeof(ConfigSerialize), new FormatterConverter());
            foreach (SerializationEntry entry in written)
            {
                if (entry.Name != "ComplierSwitches")
                    older.AddValue(entry.Name, entry.Value, entry.ObjectType);
            }
            ConfigSerialize read = new ConfigSerialize(older, context);

            Assert.Equal(new List<string> { "/work/demo.proj" }, read.RecentProjects_);
            Assert.False(read.ShowStartUpWizard_);
            Assert.Equal("-fpack-struct -gstabs+ -mthreads -mno-cygwin", read.CompilerSwitches_);
        }
    }
}
