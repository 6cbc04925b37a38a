using System;
using System.Collections.Generic;
using System.IO;
using System.Linq;
using System.Runtime.InteropServices;
using System.Text;
using System.Windows.Forms;
using Xunit;

namespace TelnoNia.Tests
{
    /// <summary>
    /// The program as the find/replace and IntelliSense tests use it: started as Program.Main
    /// starts it (dialogs that pop up are closed and their types recorded), with a project of two
    /// sources opened, main.c open in a tab, and keys "typed" the way the editor types them: the
    /// character goes into the document and SCN_CHARADDED goes to the page.
    /// </summary>
    public sealed class SearchIntelliProgram : ProgramTest
    {
        public const string MainC =
            "/* Count the points */\n" +            // 1
            "int add(int a, int b);\n" +            // 2
            "\n" +                                  // 3
            "struct point {\n" +                    // 4
            "    int x;\n" +                        // 5
            "    int y;\n" +                        // 6
            "};\n" +                                // 7
            "\n" +                                  // 8
            "int main(void)\n" +                    // 9
            "{\n" +                                 // 10
            "    struct point s;\n" +               // 11
            "    int count = 0;\n" +                // 12
            "    int counter = 1;\n" +              // 13
            "    s.x = add(1, 2);\n" +              // 14
            "    count = count + s.x;\n" +          // 15
            "    return count;\n" +                 // 16
            "}\n" +                                 // 17
            "int (*fp)(char *);\n";                 // 18
        public const string UtilC =
            "int add(int a, int b)\n" +             // 1
            "{\n" +                                 // 2
            "    int count = a + b;\n" +            // 3
            "    return count;\n" +                 // 4
            "}\n";                                  // 5

        public readonly string MainPath;
        public readonly string UtilPath;
        public readonly List<string> Dialogs = new List<string>();
        public readonly Form1 Main;
        readonly Timer closer_;

        public SearchIntelliProgram(bool fullEdition)
        {
            MainPath = Path.Combine(Dir_, "main.c");
            UtilPath = Path.Combine(Dir_, "util.c");
            File.WriteAllText(MainPath, MainC);
            File.WriteAllText(UtilPath, UtilC);
            string proj = Path.Combine(Dir_, "demo.proj");
            WriteProject(proj, MainPath, UtilPath);

            Main = Start();
            // dialogs of the test (message boxes, questions on closing) are closed too
            closer_ = CloseDialogs(Dialogs);
            if (fullEdition)
            {
                // Behind the licence: what the constructor does for the full edition.
                Main.tcFeatures_ = Form1.TCFeatures.FULL;
                Main.ObjFormManager_.AddForms(new List<ObjForm> { Main.frmObjectView4, Main.frmObjectView5 });
                Main.frmObjectView5.InitializeCDeclTab();
                Main.ScinParseCDecl_.Enabled = true;
            }
            Main.OpenProjectFile(proj);
            Main.TCM_.AddNewTab(true, MainPath, false, true, false);
            Dialogs.Clear();
        }

        public override void Dispose()
        {
            closer_.Dispose();
            base.Dispose();
        }

        public ScinTabPage Page
        {
            get { return (ScinTabPage)Main.TCM_.GetTabPageAt(Main.TCM_.GetSelectedTabIndex()); }
        }

        public IntPtr Editor
        {
            get { return Main.TCM_.GetSelectedScinHandle(); }
        }

        public int Send(IntPtr hWnd, int msg, long wParam, long lParam)
        {
            return Main.FormSendMessage(hWnd, (uint)msg, (IntPtr)wParam, (IntPtr)lParam);
        }

        public string Text(IntPtr hWnd)
        {
            int len = Send(hWnd, 2183, 0, 0); //SCI_GETTEXTLENGTH
            IntPtr buf = Marshal.AllocHGlobal(len + 1);
            try
            {
                Send(hWnd, 2182, len + 1, (long)buf); //SCI_GETTEXT
                return Marshal.PtrToStringAnsi(buf, len);
            }
            finally { Marshal.FreeHGlobal(buf); }
        }

        /// <summary>The start of main.c's empty line 8, between the struct and main.</summary>
        public static readonly int EmptyLine8 = PosOf(MainC, "};\n") + 3;

        /// <summary>Document position of the n-th (0-based) occurrence of what in text.</summary>
        public static int PosOf(string text, string what, int n = 0)
        {
            int pos = -1;
            for (int i = 0; i <= n; i++)
                pos = text.IndexOf(what, pos + 1, StringComparison.Ordinal);
            return pos;
        }

        public void Caret(int pos)
        {
            Send(Editor, 2025, pos, 0); //SCI_GOTOPOS
        }

        public int CaretLine()
        {
            return Send(Editor, 2166, Send(Editor, 2008, 0, 0), 0); //SCI_LINEFROMPOSITION of SCI_GETCURRENTPOS
        }

        /// <summary>
        /// Types text at the caret as the editor does: each character is added to the document
        /// and then notified to the page as SCN_CHARADDED.
        /// </summary>
        public void Type(string text)
        {
            foreach (char c in text)
            {
                IntPtr ch = Marshal.StringToHGlobalAnsi(c.ToString());
                Send(Editor, 2001, 1, (long)ch); //SCI_ADDTEXT
                Marshal.FreeHGlobal(ch);
                Notify(2001, c); //SCN_CHARADDED
            }
        }

        public void Notify(uint code, int ch, int x = 0, int y = 0)
        {
            SCNotification scn = new SCNotification();
            scn.nmhdr.hwndFrom = Editor;
            scn.nmhdr.code = code;
            scn.ch = ch;
            scn.x = x;
            scn.y = y;
            scn.position = Send(Editor, 2008, 0, 0);
            IntPtr p = Marshal.AllocHGlobal(Marshal.SizeOf(typeof(SCNotification)));
            try
            {
                Marshal.StructureToPtr(scn, p, false);
                Call(Page, "WndProc", Message.Create(Page.Handle, 0x4E, IntPtr.Zero, p)); //WM_NOTIFY
            }
            finally { Marshal.FreeHGlobal(p); }
        }

        /// <summary>Presses a key combination in the main window (its ProcessCmdKey).</summary>
        public void Key(Keys keys)
        {
            Call(Main, "ProcessCmdKey", new Message(), keys);
            Application.DoEvents();
        }

        /// <summary>Rows of the Search Results grid as (file, line).</summary>
        public List<Tuple<string, int>> Results()
        {
            List<Tuple<string, int>> rows = new List<Tuple<string, int>>();
            foreach (DataGridViewRow r in Main.TabUserMessages_.DataGridSearch_.Rows)
            {
                if (r.IsNewRow) continue;
                rows.Add(Tuple.Create(Path.GetFileName((string)r.Cells[1].Value), int.Parse((string)r.Cells[3].Value)));
            }
            return rows;
        }
    }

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
