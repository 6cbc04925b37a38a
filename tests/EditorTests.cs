using System;
using System.IO;
using System.Text;
using Xunit;

namespace TelnoNia.Tests
{
    /// <summary>
    /// The editor tabs from the program's start, against the editor stand-in (stubs/user32.c).
    /// </summary>
    public class EditorTests : ProgramTest
    {
        [Fact]
        public void OpenedCrlfFileReadsBackExactlyAndAnEditDirtiesTheTabUntilSaved()
        {
            string path = Path.Combine(Dir_, "main.c");
            string source = "int main() // café\r\n{\r\n\treturn 0;\r\n}\r\n";
            File.WriteAllBytes(path, Encoding.UTF8.GetBytes(source));
            Form1 main = Start();
            // Opened as the program opens a source file into a new tab.
            main.TCM_.AddNewTab(true, path, false, true, false);
            int idx = main.TCM_.GetSelectedTabIndex();
            Assert.Equal(path, main.TCM_.GetFileNameAt(idx));
            Assert.Equal(source, Encoding.UTF8.GetString(main.GetText(idx)));
            Assert.False(main.TCM_.IsDirtyAt(idx));

            // Comment the third line (caret put there as go-to-line does).
            main.FormSendMessage(main.TCM_.GetSelectedScinHandle(), Scintilla.SCI_GOTOLINE, (IntPtr)2, IntPtr.Zero);
            main.CommentSelection();
            string commented = "int main() // café\r\n{\r\n\t//return 0;\r\n}\r\n";
            Assert.Equal(commented, Encoding.UTF8.GetString(main.GetText(idx)));
            Assert.True(main.TCM_.IsDirtyAt(idx));
            Assert.EndsWith("*", main.TCM_.TabInfoL_[idx].TabPage_.Text);

            main.SaveCurrentlySelectedTab();
            Assert.False(main.TCM_.IsDirtyAt(idx));
            Assert.False(main.TCM_.TabInfoL_[idx].TabPage_.Text.EndsWith("*"));
            Assert.Equal(commented, File.ReadAllText(path));
        }

        [Fact]
        public void AnEditAfterTheBottomPaneExpandsStillDirtiesTheTab()
        {
            Form1 main = Start();
            string path = OpenProject(main, "int a;\n");
            main.TCM_.AddNewTab(true, path, false, true, false);
            int idx = main.TCM_.GetSelectedTabIndex();
            // as Find All, Find References and a build do; Mono then remakes the tab pages' windows
            main.ExpandUserTab(true);
            main.CommentSelection();
            Assert.True(main.TCM_.IsDirtyAt(idx));
            Assert.EndsWith("*", main.TCM_.TabInfoL_[idx].TabPage_.Text);
        }

        [Fact]
        public void CommentAndUncommentSelectionOverLinesWithLfEnds()
        {
            Form1 main = Start();
            // The first line's "é" is two bytes in the editor and must come back unchanged.
            string path = OpenProject(main, "int a; /* café */\nint b;\n");
            main.TCM_.AddNewTab(true, path, false, true, false);
            int idx = main.TCM_.GetSelectedTabIndex();
            main.FormSendMessage(main.TCM_.GetSelectedScinHandle(), Scintilla.SCI_SETSELECTIONEND, (IntPtr)22, IntPtr.Zero);
            main.CommentSelection();
            Assert.Equal(Encoding.UTF8.GetBytes("//int a; /* café */\n//int b;\n"), main.GetText(idx));
            main.UncommentSelection();
            Assert.Equal(Encoding.UTF8.GetBytes("int a; /* café */\nint b;\n"), main.GetText(idx));
            // lines that do not start with "//" keep their other slashes
            main.UncommentSelection();
            Assert.Equal(Encoding.UTF8.GetBytes("int a; /* café */\nint b;\n"), main.GetText(idx));
        }
    }
}
