using System;
using System.IO;
using System.Linq;
using System.Windows.Forms;
using Xunit;

namespace TelnoNia.Tests
{
    /// <summary>
    /// Global settings (Preferences) and project settings (Settings) as the menu opens them.
    /// </summary>
    public class SettingsTests : ProgramTest
    {
        static T Page<T>(Settings settings)
        {
            return settings.ProjectSettingsL_.OfType<T>().Single();
        }

        static Settings OpenProjectSettings(Form1 main)
        {
            Settings settings = new Settings(main);
            settings.Show();
            Application.DoEvents();
            return settings;
        }

        [Fact]
        public void GlobalSettingsApplyAtOnceAndAreKeptForTheNextStartAndTheBuild()
        {
            Form1 main = Start();
            Call(main, "Preferences_Click", null, EventArgs.Empty);
            Preferences prefs = Field<Preferences>(main, "Preferences_");
            Application.DoEvents();

            prefs.EditorSettings_.cbTabWidth_.SelectedIndex = 8;
            Assert.Equal(8, main.ScintillaTabSize_);
            Assert.Equal(8, Form1.SendMessage(main.TCM_.GetSelectedScinHandle(), 2121, IntPtr.Zero, IntPtr.Zero)); // SCI_GETTABWIDTH
            prefs.ThemeSettings_.cbScintillaTheme_.SelectedIndex = 1;
            Assert.Equal((ScintillaThemes)1, main.ScintillaTheme_);
            // a colour picked after restoring the default colours leaves the defaults
            System.Drawing.Color selected = main.TCColorDefault_.clrSelected_[0];
            Call(prefs, "btnRestore__Click", null, EventArgs.Empty);
            prefs.TCEnvironmentSettings_.StoreColor(11, System.Drawing.Color.Red); // the colour dialog's pick for row 11
            Call(prefs, "btnRestore__Click", null, EventArgs.Empty);
            Assert.Equal(selected, main.TCColor_.clrSelected_[0]);
            string inc = Path.Combine(Dir_, "inc");
            Directory.CreateDirectory(inc);
            File.WriteAllText(Path.Combine(inc, "answer.h"), "#define ANSWER 42\n");
            prefs.DirectorySettings_.HeadersListView_.Items.Add(inc);
            Call(prefs, "btnSaveClose__Click", null, EventArgs.Empty);
            Assert.Contains(inc, main.ConfigSer_.HeadersDirectories_);

            // The include folder reaches the build: the header is only found through -I.
            OpenProject(main, "#include \"answer.h\"\nint main(void)\n{\n    return ANSWER - 42;\n}\n");
            main.ExecutionType_ = ExecutionType.NONE;
            Call(main, "Run_Code");
            Assert.Equal(BuildStatus.BUILD_SUCCEEDED, main.BuildStatus_);
            Assert.True(Pump(() => !main.IsRunning_));

            // The program writes its configuration when it closes, and the next start reads it.
            main.Close();
            Form1 next = Start();
            Assert.Equal(8, next.ScintillaTabSize_);
            Assert.Equal((ScintillaThemes)1, next.ScintillaTheme_);
            Assert.Contains(inc, next.ConfigSer_.HeadersDirectories_);
        }

        [Fact]
        public void LibraryAddedInProjectSettingsReachesTheProject()
        {
            Form1 main = Start();
            Settings settings = OpenProjectSettings(main);
            ExternalLibrarySettings libs = Page<ExternalLibrarySettings>(settings);
            Field<TextBox>(libs, "TextBox_").Text = "m";
            Call(libs, "Add_Click", null, EventArgs.Empty);
            Assert.Contains("m", main.ProjectSettings_.Libraries_);

            ListView list = Field<ListView>(libs, "ListView_");
            list.Items[0].Selected = true;
            Call(libs, "removebutton_Click", null, EventArgs.Empty);
            Assert.DoesNotContain("m", main.ProjectSettings_.Libraries_);
        }

        [Fact]
        public void BreakpointRemovedFromTheListLeavesTheProjectAndTheEditor()
        {
            Form1 main = Start();
            string source = OpenProject(main, "int main(void)\r\n{\r\n    return 0;\r\n}\r\n");
            main.PopulateTabFromFile(source);
            TabInfo tab = main.TCM_.TabInfoL_.First(t => t.FileName_ == source);
            main.SetBreakpoint(tab, 2);
            Assert.Single(main.ProjectSettings_.Breakpoints_);
            Assert.Equal(2, Form1.SendMessage(tab.ScinWin_.hwndScintilla_, 2047, (IntPtr)2, (IntPtr)(1 << 3))); // SCI_MARKERNEXT: the breakpoint marker

            Settings settings = OpenProjectSettings(main);
            BreakpointSettings page = Page<BreakpointSettings>(settings);
            ListView list = Field<ListView>(page, "ListView_");
            Assert.Equal("3", list.Items[0].SubItems[1].Text); // shown 1-based
            list.Items[0].Selected = true;
            Call(page, "removeselected2_Click", null, EventArgs.Empty);

            Assert.Empty(list.Items);
            Assert.Empty(main.ProjectSettings_.Breakpoints_);
            Assert.NotEqual(2, Form1.SendMessage(tab.ScinWin_.hwndScintilla_, 2047, (IntPtr)2, (IntPtr)(1 << 3))); // SCI_MARKERNEXT
        }
    }
}
