using System;
using System.Collections.Generic;
using System.Linq;
using System.Windows.Forms;
using Xunit;

namespace TelnoNia.Tests
{
    public class IntelliTests
    {
        [Fact]
        public void DotAfterAStructVariableListsItsMembers()
        {
            using (SearchIntelliProgram p = new SearchIntelliProgram(false))
            {
                p.Caret(SearchIntelliProgram.EmptyLine8);
                p.Type("s.");
                Assert.Equal(CallTipType.STRUCT, p.Page.CallTipForm_.Type_);
                Assert.Equal(new List<string> { "x", "y" }, p.Page.CallTipForm_._itemList);
            }
        }

        [Fact]
        public void OpenParenthesisShowsTheCallTipAndACommaMovesToTheNextParameter()
        {
            using (SearchIntelliProgram p = new SearchIntelliProgram(false))
            {
                p.Caret(SearchIntelliProgram.EmptyLine8);
                p.Type("add(");
                CallTipForm tip = p.Page.CallTipForm_;
                Assert.Equal(CallTipType.FUNCTION, tip.Type_);
                Assert.Equal("int add(int a, int b)", p.Text(tip.hwndScintilla_));
                Assert.Equal(1, p.Page.GetLineFunction(p.Editor, Keys.Z).CurrentParam_);

                p.Type("1,");
                Assert.Equal(CallTipType.FUNCTION, p.Page.CallTipForm_.Type_);
                Assert.Equal("int add(int a, int b)", p.Text(p.Page.CallTipForm_.hwndScintilla_));
                Assert.Equal(2, p.Page.GetLineFunction(p.Editor, Keys.Z).CurrentParam_);
            }
        }

        [Fact]
        public void MouseDwellOnAWordShowsItsTip()
        {
            using (SearchIntelliProgram p = new SearchIntelliProgram(false))
            {
                int pos = SearchIntelliProgram.PosOf(SearchIntelliProgram.MainC, "counter");
                p.Notify(2016, 0, p.Send(p.Editor, 2164, 0, pos), p.Send(p.Editor, 2165, 0, pos)); //SCN_DWELLSTART at SCI_POINTX/YFROMPOSITION
                Assert.Equal(CallTipType.MOUSEDWELL, p.Page.CallTipForm_.Type_);
                Assert.Equal(new List<string> { "counter" }, p.Page.CallTipForm_._itemList);
                Assert.True(p.Page.CallTipForm_.Visible);
            }
        }

        [Fact]
        public void TypedLettersListTheDocumentWordsTheyBegin()
        {
            using (SearchIntelliProgram p = new SearchIntelliProgram(false))
            {
                p.Caret(SearchIntelliProgram.EmptyLine8);
                p.Type("cou");
                Assert.Equal(CallTipType.AUTOCOMPLETE, p.Page.CallTipForm_.Type_);
                // case is ignored: the comment's "Count" begins with "cou" too
                Assert.Equal(new List<string> { "Count", "count", "counter" }, p.Page.CallTipForm_._itemList.OrderBy(w => w, StringComparer.Ordinal).ToList());

                // a file opened with no project open
                p.Main.ProjWin_.CloseCurrentProject();
                p.Main.TCM_.AddNewTab(true, p.UtilPath, false, true, false);
                p.Caret(SearchIntelliProgram.UtilC.Length);
                p.Type("cou");
                Assert.Equal(CallTipType.AUTOCOMPLETE, p.Page.CallTipForm_.Type_);
                Assert.Equal(new List<string> { "count" }, p.Page.CallTipForm_._itemList);
            }
        }

        [Fact]
        public void GoToDefinitionOpensTheFileThatDefinesTheFunctionAtItsLine()
        {
            using (SearchIntelliProgram p = new SearchIntelliProgram(false))
            {
                p.Caret(SearchIntelliProgram.PosOf(SearchIntelliProgram.MainC, "add(1") + 1);
                p.Main.ScinGotoDefinition_.PerformClick();
                Assert.Equal(p.UtilPath, p.Main.TCM_.GetFileNameAt(p.Main.TCM_.GetSelectedTabIndex()));
                Assert.Equal(0, p.CaretLine());
            }
        }

        [Fact]
        public void GoToDefinitionOfAWordWithNoDefinitionStaysPut()
        {
            using (SearchIntelliProgram p = new SearchIntelliProgram(false))
            {
                int pos = SearchIntelliProgram.PosOf(SearchIntelliProgram.MainC, "return") + 2;
                p.Caret(pos);
                p.Main.ScinGotoDefinition_.PerformClick();
                Assert.Equal(p.MainPath, p.Main.TCM_.GetFileNameAt(p.Main.TCM_.GetSelectedTabIndex()));
                Assert.Equal(pos, p.Send(p.Editor, 2008, 0, 0));
                Assert.Empty(p.Dialogs);
            }
        }

        [Fact]
        public void FindReferencesListsEveryWholeWordUseInTheProject()
        {
            using (SearchIntelliProgram p = new SearchIntelliProgram(false))
            {
                p.Caret(SearchIntelliProgram.PosOf(SearchIntelliProgram.MainC, "count = 0") + 2);
                p.Main.ScinFindReferences_.PerformClick();
                Assert.Equal(new List<Tuple<string, int>> {
                    Tuple.Create("main.c", 12), Tuple.Create("main.c", 15), Tuple.Create("main.c", 15),
                    Tuple.Create("main.c", 16), Tuple.Create("util.c", 3), Tuple.Create("util.c", 4) }, p.Results());
            }
        }

        [Fact]
        public void ObjectBrowserOfTheFullEditionShowsTheProjectSymbols()
        {
            using (SearchIntelliProgram p = new SearchIntelliProgram(true))
            {
                TreeView tree = p.Main.frmObjectView4.Controls.OfType<TreeView>().Last();
                TreeNode global = tree.Nodes[0];
                Assert.Equal("[Global]", global.Text);
                List<string> names = global.Nodes.Cast<TreeNode>().Select(n => n.Text).ToList();
                Assert.Contains("point", names);
                Assert.Contains("main", names);
                Assert.Contains("add", names);
                TreeNode point = global.Nodes.Cast<TreeNode>().First(n => n.Text == "point");
                Assert.Equal(new List<string> { "x", "y" }, point.Nodes.Cast<TreeNode>().Select(n => n.Text).ToList());

                // each member access shows the new parse in place of the last one
                p.Caret(SearchIntelliProgram.EmptyLine8);
                p.Type("s.");
                p.Type("s.");
                Assert.Single(p.Main.frmObjectView4.Controls.OfType<TreeView>());
            }
        }

        [Fact]
        public void ParseCDeclExplainsTheSelectedDeclarationInTheDeclarationsPane()
        {
            using (SearchIntelliProgram p = new SearchIntelliProgram(true))
            {
                int start = SearchIntelliProgram.PosOf(SearchIntelliProgram.MainC, "int (*fp)(char *)");
                p.Send(p.Editor, 2142, start, 0); //SCI_SETSELECTIONSTART
                p.Send(p.Editor, 2144, start + "int (*fp)(char *)".Length, 0); //SCI_SETSELECTIONEND
                p.Main.ScinParseCDecl_.PerformClick();
                Assert.Contains("declare fp as pointer to function (pointer to char) returning int", p.Text(p.Main.frmObjectView5.hWndCDecl_));
            }
        }

        [Fact]
        public void IntelliSenseExplainsEachParsedDeclarationThroughCdecl()
        {
            using (SearchIntelliProgram p = new SearchIntelliProgram(false))
            {
                Assert.Equal("declare main as function (void) returning int", p.Page.intel_.checkIntelli("main").CDecl);
            }
        }
    }
}
