using System;
using System.Collections.Generic;
using System.Diagnostics;
using System.Drawing;
using System.IO;
using System.Linq;
using System.Windows.Forms;
using Xunit;

namespace TelnoNia.Tests
{
    /// <summary>
    /// Build, run and debug through the engine (the stand-in hands the work to gcc and gdb),
    /// driven through the main form's own methods.
    /// </summary>
    public class EngineTests : ProgramTest
    {
        const string TwoLines =
            "#include <stdio.h>\n" +
            "int main(void)\n" +
            "{\n" +
            "    int x = 1;\n" +
            "    printf(\"first line\\n\");\n" +
            "    x = x + 1;\n" +
            "    printf(\"second line %d\\n\", x);\n" +
            "    return 0;\n" +
            "}\n";

        static int ExecutingLine(Form1 form)
        {
            return Field<int>(form, "executingLine");
        }

        [Fact]
        public void BuildWithASyntaxErrorShowsTheErrorInTheBuildPane()
        {
            Form1 form = Start();
            OpenProject(form, "int main(void)\n{\n    int x = 1\n    return x;\n}\n");

            Call(form, "Run_Code");

            Assert.Equal(BuildStatus.BUILD_FAILED, form.BuildStatus_);
            Assert.False(form.IsRunning_);
            string text = form.frmConsole.rtbOutput.Text;
            Assert.StartsWith("====== Build Failed ======", text);
            Assert.Contains("main.c:4: error:", text);
        }

        [Fact]
        public void RunShowsTheProgramsOutputAndEnds()
        {
            Form1 form = Start();
            OpenProject(form, TwoLines);
            form.DetachConsole_ = false;

            form.ExecutionType_ = ExecutionType.NONE;
            Call(form, "Run_Code");
            Assert.Equal(BuildStatus.BUILD_SUCCEEDED, form.BuildStatus_);
            Assert.True(Pump(() => !form.IsRunning_));

            string text = form.frmConsole.rtbOutput.Text;
            Assert.Contains("first line\n", text);
            Assert.Contains("second line 2\n", text);
            Assert.True(form.runToolStripButton.Enabled);
        }

        [Fact]
        public void BreakpointStopsThereAndStepOverMovesToTheNextLine()
        {
            Form1 form = Start();
            string main = OpenProject(form, TwoLines);
            form.PopulateTabFromFile(main);
            TabInfo tab = form.TCM_.TabInfoL_.First(t => t.FileName_ == main);
            form.SetBreakpoint(tab, 4);
            form.DetachConsole_ = false;
            form.ExecutionType_ = ExecutionType.NONE;

            Call(form, "Run_Code");
            Assert.True(Pump(() => ExecutingLine(form) == 4));
            Assert.Equal(main, form.TCM_.TabInfoL_[form.TCM_.GetSelectedTabIndex()].FileName_);
            Assert.Equal(4, Form1.SendMessage(form.TCM_.GetSelectedScinHandle(), 2047, (IntPtr)4, (IntPtr)(1 << 4))); // SCI_MARKERNEXT: the current-line marker

            Call(form, "Step_Code");
            Assert.True(Pump(() => ExecutingLine(form) == 5));
            Assert.Contains("first line\n", form.frmConsole.rtbOutput.Text);

            Call(form, "Stop_Code", false);
            Assert.True(Pump(() => !form.IsRunning_));
        }

        [Fact]
        public void StopsShowTheProgramsLiveHeapBlocksWithTheirContents()
        {
            Form1 form = Start();
            string main = OpenProject(form, "#include <stdlib.h>\n#include <string.h>\nint main(void)\n{\n" +
                "    char *a = malloc(8);\n    char *b = malloc(16);\n    strcpy(a, \"heap\");\n    free(b);\n    a = 0;\n    return a != 0;\n}\n");
            form.PopulateTabFromFile(main);
            form.SetBreakpoint(form.TCM_.TabInfoL_.First(t => t.FileName_ == main), 7);
            form.ExecutionType_ = ExecutionType.NONE;
            ObjForm of = form.frmObjectView2;
            Func<DynamicMemoryView[]> blocks = () => of.DynMemTreeL_.Cast<DynamicMemoryView>().ToArray();

            Call(form, "Run_Code");
            Assert.True(Pump(() => ExecutingLine(form) == 7 && blocks().Length == 2));
            Assert.Equal(new uint[] { 8, 16 }, blocks().Select(d => d.Dmi_.Size_));
            Assert.Equal("heap\0", System.Text.Encoding.ASCII.GetString(blocks()[0].CurrentMemoryCopy_, 0, 5));
            Assert.All(blocks(), d => Assert.Contains(d, of.OrderedMemTreeL_));

            // b freed: its block is gone at the next stop; a's block, with a's arrow to it, is no leak
            uint a = blocks()[0].Dmi_.Ptr_;
            Call(form, "Step_Code");
            Assert.True(Pump(() => ExecutingLine(form) == 8 && blocks().Length == 1));
            Assert.Equal(a, blocks()[0].Dmi_.Ptr_);
            Assert.Same(blocks()[0], of.PointerPairsList_.Single(pp => pp.Source_ == Row(of.StackMemTreeL_[0], "a")).Target_.ParentMemoryView_);
            Assert.False(blocks()[0].IsMemoryLeak_);

            // a dropped: nothing points at the live block any more, it is a leak
            Call(form, "Step_Code");
            Assert.True(Pump(() => ExecutingLine(form) == 9 && blocks()[0].IsMemoryLeak_));

            Call(form, "Stop_Code", false);
            Assert.True(Pump(() => !form.IsRunning_));
        }

        [Fact]
        public void AStopShowsTheProgramsGlobalsFramesStructAndPointerTargets()
        {
            Form1 form = Start();
            string main = OpenProject(form,
                "struct point { int x; int y; };\n" +
                "int count = 7;\n" +
                "char *msg = \"hi\";\n" +
                "int twice(int a)\n" +
                "{\n" +
                "    int r = a * 2;\n" +      // line 5 (from 0)
                "    return r;\n" +
                "}\n" +
                "int main(void)\n" +
                "{\n" +
                "    int n = 5;\n" +
                "    int arr[4] = {1, 2, 3, 4};\n" +
                "    int *p = &n;\n" +
                "    struct point pt = {3, 4};\n" +
                "    n = twice(n);\n" +
                "    return n + *p + pt.y + arr[0];\n" +
                "}\n");
            form.PopulateTabFromFile(main);
            form.SetBreakpoint(form.TCM_.TabInfoL_.First(t => t.FileName_ == main), 5);
            form.ExecutionType_ = ExecutionType.NONE;

            Call(form, "Run_Code");
            Assert.True(Pump(() => ExecutingLine(form) == 5));
            Call(form, "Step_Code");
            Assert.True(Pump(() => ExecutingLine(form) == 6));

            ObjForm of = form.frmObjectView2;
            Assert.Equal("7", Row(of.GlobalsMemTreeL_[0], "count").Sd_.Value_);
            Assert.Equal(new[] { "twice", "main" }, of.StackMemTreeL_.Select(mv => mv.Tree_.Data_.Sd_.Symbol_));
            MemoryView callee = of.StackMemTreeL_[0], caller = of.StackMemTreeL_[1];
            Assert.Equal("10", Row(callee, "r").Sd_.Value_);
            Assert.True(Row(callee, "r").ObjRowIs_.IsChanged_);
            Assert.Equal(new[] { "1", "2", "3", "4" }, Enumerable.Range(0, 4).Select(i => Row(caller, "arr", i).Sd_.Value_));
            Assert.Equal("4", Row(caller, "y").Sd_.Value_);
            Assert.Equal("n", of.PointerPairsList_.Single(pp => pp.Source_ == Row(caller, "p")).Target_.Sd_.Symbol_);
            Assert.True(((DynamicMemoryView)of.PointerPairsList_.Single(pp => pp.Source_ == Row(of.GlobalsMemTreeL_[0], "msg")).Target_.ParentMemoryView_).Dmi_.IsStringLiteral_);

            Call(form, "Stop_Code", false);
            Assert.True(Pump(() => !form.IsRunning_));
        }

        [Fact]
        public void WhatIsTypedInTheProgramsConsoleWindowIsItsInput()
        {
            Form1 form = Start();
            string sum = Path.Combine(Dir_, "sum.txt");
            OpenProject(form, "#include <stdio.h>\nint main(void)\n{\n    int a, b;\n    printf(\"Two numbers: \");\n" +
                "    scanf(\"%d %d\", &a, &b);\n    fprintf(fopen(\"" + sum + "\", \"w\"), \"%d\", a + b);\n    return 0;\n}\n");
            form.ExecutionType_ = ExecutionType.NONE;

            Call(form, "Run_Code");
            Assert.True(form.DetachConsole_);
            Process.Start("xdotool", "search --sync --onlyvisible --class XTerm windowfocus --sync type \"3 4\n\"").WaitForExit();

            Assert.True(Pump(() => !form.IsRunning_));
            Assert.Equal("7", File.ReadAllText(sum));
        }

        [Fact]
        public void StopEndsARunningProgram()
        {
            Form1 form = Start();
            OpenProject(form, "int main(void)\n{\n    volatile int i = 0;\n    for (;;) i++;\n}\n");
            form.ExecutionType_ = ExecutionType.NONE;

            Call(form, "Run_Code");
            Assert.True(form.IsRunning_);
            Pump(() => false, 1000);
            Assert.True(form.IsRunning_);

            Call(form, "Stop_Code", false);
            Assert.True(Pump(() => !form.IsRunning_));
            Assert.True(form.runToolStripButton.Enabled);
        }

        [Fact]
        public void YesToTheCrashQuestionEndsTheRun()
        {
            Form1 form = Start();
            OpenProject(form, "int main(void)\n{\n    *(volatile int *)0 = 1;\n    return 0;\n}\n");
            form.ExecutionType_ = ExecutionType.NONE;
            int asked = 0;
            using (Timer yes = new Timer { Interval = 100 })
            {
                // the crash report's box is answered with its own Yes button
                yes.Tick += (s, e) =>
                {
                    foreach (Form f in Application.OpenForms.Cast<Form>().Where(f => f.Modal && f.Text == "Do you want to quit?").ToList())
                    {
                        asked++;
                        f.Controls.OfType<Button>().First(b => b.Text == "Yes").PerformClick();
                    }
                };
                yes.Start();
                Call(form, "Run_Code");
                Assert.True(Pump(() => asked > 0 && !form.IsRunning_));
                Pump(() => asked > 1 || form.IsRunning_, 3000);
            }
            Assert.Equal(1, asked);
            Assert.False(form.IsRunning_);
        }

        [Fact]
        public void UnsavedLinesOverTheEvaluationLimitAreRefused()
        {
            Form1 form = Start();
            string main = OpenProject(form, new string('\n', 44) + "int main(void)\n{\n    return 0;\n}\n");
            form.PopulateTabFromFile(main);
            form.AddScintillaText(new string('\n', 40));
            List<string> dialogs = new List<string>();

            using (CloseDialogs(dialogs))
                Call(form, "Run_Code");

            Assert.Equal(new[] { "BuyNow" }, dialogs);
            Assert.Equal(BuildStatus.BUILD_IDLE, form.BuildStatus_);
            Assert.False(form.IsRunning_);
        }

        [Fact]
        public void InitialBreakpointsArePackedAsCountLinePathAndNul()
        {
            Form1 form = Start();
            form.ProjectSettings_.Breakpoints_.Add(new BreakpointInfo { FileName_ = "a\\b.c", LineNumber_ = 9 });

            byte[] pack = (byte[])Call(form, "PackInitialBreakpoints");

            Assert.Equal(new byte[] { 1, 0, 0, 0, 10, 0, 0, 0, (byte)'a', (byte)'/', (byte)'b', (byte)'.', (byte)'c', 0 }, pack);
        }

        [Fact]
        public void AnErrorTextOpensItsFileAndMarksTheLine()
        {
            Form1 form = Start();
            string main = OpenProject(form, TwoLines);

            Assert.True(form.ParseErrorText(main + ":3: error: expected ';' before 'return'"));

            Assert.Equal(main, form.TCM_.TabInfoL_[form.TCM_.GetSelectedTabIndex()].FileName_);
            Assert.Equal(2, Form1.SendMessage(form.TCM_.GetSelectedScinHandle(), 2047, (IntPtr)2, (IntPtr)(1 << 4))); // SCI_MARKERNEXT
        }

        [Fact]
        public void ATextWithoutLowerCaseErrorIsNotParsed()
        {
            Form1 form = Start();

            Assert.False(form.ParseErrorText("main.c:3: Error: expected ';'"));
        }

        [Fact]
        public void ErrorLinesAreHighlightedUpToErrorColon()
        {
            Form1 form = Start();
            RichTextBox rtb = form.frmConsole.rtbOutput;
            rtb.Text = "main.c: In function 'main':\nmain.c:4: error: expected ';'\n";

            form.HighlightErrorText(rtb.Text);

            rtb.Select(rtb.Text.IndexOf("main.c:4"), 3);
            Assert.Equal(Color.White, rtb.SelectionColor);
            rtb.Select(rtb.Text.IndexOf(" expected"), 3);
            Assert.NotEqual(Color.White, rtb.SelectionColor);
        }
    }
}
