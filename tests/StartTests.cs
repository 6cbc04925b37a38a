using System;
using System.Collections.Generic;
using System.IO;
using System.Windows.Forms;
using Xunit;

namespace TelnoNia.Tests
{
    /// <summary>
    /// The program's start: Form1 built as Program.Main builds it and shown (which runs Form1_Load),
    /// the edition the licence gives, and the About box.
    /// </summary>
    public class StartTests : ProgramTest
    {
        [Fact]
        public void StartBuildsTheMainWindowWithoutLoggedErrors()
        {
            LogComponent.deleteLog(LogComponent.LogPath_);
            Form1 main = Start();
            Assert.Same(main.splitEditorAndProj.Panel1, main.ProjWin_.ProjTCM_.ScinTab_.Parent);
            Assert.Same(main.splitEditAndObj_.Panel1, main.TCM_.ScinTab_.Parent);
            Assert.Same(main.splitEditAndObj_.Panel2, main.ObjFormTabs_.Parent);
            Assert.Same(main.splitCnslExp.Panel1, main.TabUserMessages_.Parent);
            Assert.Same(main.TabUserMessages_.TabBuild_, main.frmConsole.Parent);
            Assert.Same(main.TabUserMessages_.TabOutput_, main.frmExpression.Parent);
            Assert.True(main.TCM_.TabInfoL_.Count > 0);
            string log = File.Exists(LogComponent.LogPath_) ? File.ReadAllText(LogComponent.LogPath_) : "";
            Assert.Equal("", log);
        }

        [Fact]
        public void RefusedLicenceKeyRunsTheEvaluationEdition()
        {
            // A key in the licence file next to the program is still refused.
            string licFile = Path.Combine(Path.GetDirectoryName(Application.ExecutablePath), "TCLic.txt");
            File.WriteAllText(licFile, "ABCD-EFGH-IJKL-MNOP");
            try
            {
                List<string> dialogs = new List<string>();
                Form1 main = Start(dialogs);
                Assert.Equal(Form1.TCFeatures.EVAL, main.tcFeatures_);
                Assert.False(main.tcLIC.IsValid_);
                Assert.Contains("BuyNow", dialogs);
                Assert.DoesNotContain(main.frmObjectView4, main.ObjFormManager_.ObjFormLst_);
                Assert.DoesNotContain(main.frmObjectView5, main.ObjFormManager_.ObjFormLst_);
                Assert.Contains("Evaluation", main.Text);
            }
            finally
            {
                File.Delete(licFile);
            }
        }

        [Fact]
        public void AboutShowsTheVersionAndBuildDate()
        {
            AboutForm about = new AboutForm();
            Assert.Equal("Version: 1.0.0.0", Field<Label>(about, "versionLabel").Text);
            string built = Field<Label>(about, "buildDateLabel").Text;
            Assert.StartsWith("Build Date: ", built);
            Assert.Contains(DateTime.Now.Year.ToString(), built);
        }
    }
}
