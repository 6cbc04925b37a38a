using System;
using System.Collections.Generic;
using System.IO;
using System.Windows.Forms;
using Xunit;

namespace TelnoNia.Tests
{
    /// <summary>
    /// Find, replace and go to line through the Search form the program makes, opened with the
    /// program's own keys (Ctrl+F, Ctrl+H, Ctrl+G) over a project of two sources with main.c open.
    /// </summary>
    public class SearchTests
    {
        static readonly string MainC = SearchIntelliProgram.MainC;

        static T Ctl<T>(SearchIntelliProgram p, string name)
        {
            return SearchIntelliProgram.Field<T>(p.Main.frmSearch_, name);
        }

        static void FindNext(SearchIntelliProgram p, string what)
        {
            p.Key(Keys.Control | Keys.F);
            Ctl<TextBox>(p, "cmbFind1_").Text = what;
            Ctl<Button>(p, "btnFindNext1_").PerformClick();
        }

        static int SelStart(SearchIntelliProgram p) { return p.Send(p.Editor, 2143, 0, 0); }
        static int SelEnd(SearchIntelliProgram p) { return p.Send(p.Editor, 2145, 0, 0); }

        [Fact]
        public void FindNextSelectsEachFollowingMatchInTheDocument()
        {
            using (SearchIntelliProgram p = new SearchIntelliProgram(false))
            {
                p.Caret(0);
                FindNext(p, "count");
                // case is ignored unless asked for: the comment's "Count" comes first
                Assert.Equal(SearchIntelliProgram.PosOf(MainC, "Count"), SelStart(p));
                Assert.Equal(SearchIntelliProgram.PosOf(MainC, "Count") + 5, SelEnd(p));
                Ctl<Button>(p, "btnFindNext1_").PerformClick();
                Assert.Equal(SearchIntelliProgram.PosOf(MainC, "count = 0"), SelStart(p));
                Assert.Empty(p.Dialogs);
            }
        }

        [Fact]
        public void FindNextOfAnAbsentWordSaysSoAndKeepsTheSelection()
        {
            using (SearchIntelliProgram p = new SearchIntelliProgram(false))
            {
                p.Caret(5);
                FindNext(p, "absent");
                Assert.Equal(new List<string> { "MessageBoxForm" }, p.Dialogs);
                Assert.Equal(5, SelStart(p));
                Assert.Equal(5, SelEnd(p));
            }
        }

        [Fact]
        public void MatchCaseSkipsOtherCases()
        {
            using (SearchIntelliProgram p = new SearchIntelliProgram(false))
            {
                p.Caret(0);
                p.Key(Keys.Control | Keys.F);
                Ctl<CheckBox>(p, "chkMatchCase1_").Checked = true;
                FindNext(p, "count");
                Assert.Equal(SearchIntelliProgram.PosOf(MainC, "count = 0"), SelStart(p));
            }
        }

        [Fact]
        public void MatchWordSkipsLongerWords()
        {
            using (SearchIntelliProgram p = new SearchIntelliProgram(false))
            {
                p.Caret(SearchIntelliProgram.PosOf(MainC, "int counter"));
                p.Key(Keys.Control | Keys.F);
                Ctl<CheckBox>(p, "chkMatchWord1_").Checked = true;
                FindNext(p, "count");
                Assert.Equal(SearchIntelliProgram.PosOf(MainC, "count = count"), SelStart(p));
            }
        }

        [Fact]
        public void SearchUpFindsThePreviousMatch()
        {
            using (SearchIntelliProgram p = new SearchIntelliProgram(false))
            {
                p.Caret(MainC.Length);
                p.Key(Keys.Control | Keys.F);
                Ctl<CheckBox>(p, "chkSearch1_").Checked = false;
                FindNext(p, "count");
                Assert.Equal(SearchIntelliProgram.PosOf(MainC, "count;"), SelStart(p));
            }
        }

        [Fact]
        public void FindAllListsEveryFileAndLineInTheSearchResults()
        {
            using (SearchIntelliProgram p = new SearchIntelliProgram(false))
            {
                p.Key(Keys.Control | Keys.F);
                Ctl<TextBox>(p, "cmbFind1_").Text = "count";
                Ctl<Button>(p, "btnFindAll_").PerformClick();
                Assert.Equal(new List<Tuple<string, int>> {
                    Tuple.Create("main.c", 12), Tuple.Create("main.c", 13), Tuple.Create("main.c", 15),
                    Tuple.Create("main.c", 15), Tuple.Create("main.c", 16),
                    Tuple.Create("util.c", 3), Tuple.Create("util.c", 4) }, p.Results());
                Assert.Equal(2, p.Main.TabUserMessages_.SelectedIndex);

                // a double-click on util.c's first hit opens util.c with the match selected
                DataGridView grid = p.Main.TabUserMessages_.DataGridSearch_;
                ProgramTest.Call(grid, "OnCellDoubleClick", new DataGridViewCellEventArgs(1, 5));
                Assert.Equal(p.UtilPath, p.Main.TCM_.GetFileNameAt(p.Main.TCM_.GetSelectedTabIndex()));
                Assert.Equal(SearchIntelliProgram.PosOf(SearchIntelliProgram.UtilC, "count"), SelStart(p));
                Assert.Equal(SearchIntelliProgram.PosOf(SearchIntelliProgram.UtilC, "count") + 5, SelEnd(p));
            }
        }

        [Fact]
        public void ReplaceChangesTheNextOccurrenceOnly()
        {
            using (SearchIntelliProgram p = new SearchIntelliProgram(false))
            {
                p.Caret(SearchIntelliProgram.PosOf(MainC, "int main"));
                p.Key(Keys.Control | Keys.H);
                Ctl<ComboBox>(p, "cmbFind2_").Text = "count";
                Ctl<ComboBox>(p, "cmbReplace2_").Text = "total";
                // Find Next selects the match, Replace replaces the selection and selects the new text
                Ctl<Button>(p, "btnFindNext2_").PerformClick();
                Ctl<Button>(p, "btnReplace2_").PerformClick();
                Assert.Equal(MainC.Replace("int count = 0", "int total = 0"), p.Text(p.Editor));
                Assert.Equal(SearchIntelliProgram.PosOf(MainC, "count = 0"), SelStart(p));
                Assert.Equal(SearchIntelliProgram.PosOf(MainC, "count = 0") + 5, SelEnd(p));
            }
        }

        [Fact]
        public void FindNextInTheProjectFromTheReplaceTabOpensTheFileThatHoldsTheText()
        {
            using (SearchIntelliProgram p = new SearchIntelliProgram(false))
            {
                p.Key(Keys.Control | Keys.H);
                Ctl<TextBox>(p, "cmbFind1_").Text = "absent"; // left in the Find tab
                Ctl<ComboBox>(p, "cmbLook2_").SelectedIndex = 1;
                Ctl<ComboBox>(p, "cmbFind2_").Text = "a + b";
                Ctl<Button>(p, "btnFindNext2_").PerformClick();
                Assert.Equal(p.UtilPath, p.Main.TCM_.GetFileNameAt(p.Main.TCM_.GetSelectedTabIndex()));
                Assert.Equal(SearchIntelliProgram.PosOf(SearchIntelliProgram.UtilC, "a + b"), SelStart(p));
            }
        }

        [Fact]
        public void ReplaceAllInTheProjectRewritesFilesThatAreNotOpen()
        {
            using (SearchIntelliProgram p = new SearchIntelliProgram(false))
            {
                p.Key(Keys.Control | Keys.H);
                Ctl<ComboBox>(p, "cmbLook2_").SelectedIndex = 1;
                Ctl<ComboBox>(p, "cmbFind2_").Text = "add";
                Ctl<ComboBox>(p, "cmbReplace2_").Text = "sum";
                Ctl<Button>(p, "btnReplaceAll2_").PerformClick();
                Assert.Equal(MainC.Replace("add", "sum"), p.Text(p.Editor));
                Assert.Equal(-1, p.Main.TCM_.FileListSearch(p.UtilPath));
                Assert.Equal(SearchIntelliProgram.UtilC.Replace("add", "sum"), File.ReadAllText(p.UtilPath));
            }
        }

        [Fact]
        public void ReplaceAllWithTextThatHoldsThePatternEnds()
        {
            using (SearchIntelliProgram p = new SearchIntelliProgram(false))
            {
                p.Key(Keys.Control | Keys.H);
                Ctl<ComboBox>(p, "cmbFind2_").Text = "int";
                Ctl<ComboBox>(p, "cmbReplace2_").Text = "uint";
                Ctl<Button>(p, "btnReplaceAll2_").PerformClick();
                Assert.Equal(MainC.Replace("int", "uint"), p.Text(p.Editor));
            }
        }

        [Fact]
        public void GoToLineMovesTheCaretToThatLine()
        {
            using (SearchIntelliProgram p = new SearchIntelliProgram(false))
            {
                p.Key(Keys.Control | Keys.G);
                Ctl<TextBox>(p, "txtLine_").Text = "14";
                Ctl<Button>(p, "btnGotoOK_").PerformClick();
                Assert.Equal(13, p.CaretLine());
                Assert.False(p.Main.frmSearch_.Visible);
            }
        }
    }
}
