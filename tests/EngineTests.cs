using System;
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
