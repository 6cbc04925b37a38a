/*
 * Runs a modal wizard that collects a new project's name, folder and starter files, then creates
 * the project through the main form. Three page panels share the window, and a stack records the
 * path taken through them: its top is always the one visible page. The Next, Back and Finish
 * handlers push or pop that stack and show or hide the buttons to match. Finish validates the name
 * and path, creates the project and directory, then writes any requested .h and .c files and opens
 * them as tabs. The constructor either stays on page 1 or jumps straight to page 2 in
 * project-wizard mode.
 */
using System;
using System.Collections.Generic;
using System.ComponentModel;
using System.Windows.Forms;
using System.Drawing;
using System.IO;
using System.Linq;
using System.Diagnostics;
using System.Reflection;
using System.Runtime.Remoting.Lifetime;
using System.Text;

namespace TelnoNia
{
    /// <summary>
    /// Dialog form that owns the three wizard pages and their shared Back, Next, Finish and Close
    /// buttons, and talks to the main form for configuration and project creation.
    /// </summary>
    public class StartupWizard : Form
    {
        private IContainer components = null;
        private CheckBox StartupWizardCheckBox;
        public Button StartupWizardCloseButton;
        public Button StartupWizardBackButton;
        public Button StartupWizardFinishButton;
        public Button StartupWizardNextButton;

        // Main form
        Form1 TenaciousC_;

        // Flow chain
        Page1Panel Page1Panel_ = null;
        Page2Panel Page2Panel_ = null;
        Page3Panel Page3Panel_ = null;
        /// <summary>
        /// Navigation history of shown pages; Page1Panel_ is pushed first and stays at the bottom,
        /// because Back is hidden whenever popping would remove it.
        /// </summary>
        Stack<Panel> Flow_ = null;

        /// <summary>
        /// Set only by StartProjectWizard; in this mode page 2 is the first page, so Back must stay
        /// hidden there.
        /// </summary>
        bool IsProjectWizard_; // is running project wizard

        /*
         * Wizard for displaying project creation options
         */
        public StartupWizard(Form1 tenaciousC, int startPage)
        {
            // ShowInTaskbar and AutoScaleMode are set again by InitializeComponent, which runs
            // next, so the designer values are the ones that last.
            ShowInTaskbar = false;
            AutoScaleMode = AutoScaleMode.None;
            TenaciousC_ = tenaciousC;

            InitializeComponent();
            // The checkbox mirrors the stored show-on-startup setting; StartupWizardCheckBox_Click
            // writes changes back.
            StartupWizardCheckBox.Checked = TenaciousC_.ConfigSer_.ShowStartUpWizard_;

            // Create panels
            Page1Panel_ = new Page1Panel(TenaciousC_, this);
            Page2Panel_ = new Page2Panel(TenaciousC_, this);
            Page3Panel_ = new Page3Panel(TenaciousC_, this);

            // Add controls
            this.Controls.Add(Page1Panel_);
            // The panels are added after the designer controls, so the buttons and checkbox
            // created by InitializeComponent are already in Controls.
            this.Controls.Add(Page2Panel_);
            this.Controls.Add(Page3Panel_);

            // Show panels
            Page1Panel_.Show();
            // Only page 1 starts visible, which keeps the stack top and the visible page in step.
            Page2Panel_.Hide();
            Page3Panel_.Hide();

            // Hide buttons
            StartupWizardBackButton.Hide();
            // Page 1 has no Back, Next or Finish; these buttons appear only once a page-2 flow
            // starts.
            StartupWizardNextButton.Hide();
            StartupWizardFinishButton.Hide();

            // Setup Flow Control
            Flow_ = new Stack<Panel>();
            Flow_.Push(Page1Panel_);

            // Any startPage other than 1 leaves the wizard on page 1.
            if (startPage == 1)
            {
                this.Text = "Project Wizard";
                StartProjectWizard();
            }
        }

        /*
         * Process command keys
         */
        protected override bool ProcessCmdKey(ref Message msg, Keys keyData)
        {
            try
            {
                // Enter is routed by focus: text boxes and a visible page advance the wizard,
                // focused checkboxes toggle, and focused buttons are left to handle Enter
                // themselves.
                switch (keyData)
                {
                    case Keys.Return:
                        {
                            // Enter in either page-2 text box acts as Next, so the user can type a
                            // name and press Enter without tabbing to a button.
                            if (Page2Panel_.ProjectNameTextBox_.Focused)
                            {
                                StartupWizardNextButton.PerformClick();
                                return true;
                            }
                            else if (Page2Panel_.ProjectPathTextBox_.Focused)
                            {
                                StartupWizardNextButton.PerformClick();
                                return true;
                            }
                            else if (Page2ButtonFocus())
                            {
                                return false;
                            }
                            else if (Page2Panel_.Visible == true) // page2
                            {
                                StartupWizardNextButton.PerformClick();
                                return true;
                            }
                            // page3
                            else if (Page3Panel_.SourceFileCheckBox_.Focused)
                            {
                                // Enter flips the focused page-3 checkbox instead of finishing, so
                                // the user can change options from the keyboard.
                                Page3Panel_.SourceFileCheckBox_.Checked = !Page3Panel_.SourceFileCheckBox_.Checked;
                                return true;
                            }

                            else if (Page3Panel_.HeaderFileCheckBox_.Focused)
                            {
                                Page3Panel_.HeaderFileCheckBox_.Checked = !Page3Panel_.HeaderFileCheckBox_.Checked;
                                return true;
                            }
                            else if (Page3Panel_.EmptyProjectCheckBox_.Focused)
                            {
                                Page3Panel_.EmptyProjectCheckBox_.Checked = !Page3Panel_.EmptyProjectCheckBox_.Checked;
                                return true;
                            }
                            else if (Page3Panel_.CommandLineCheckBox_.Focused)
                            {
                                Page3Panel_.CommandLineCheckBox_.Checked = !Page3Panel_.CommandLineCheckBox_.Checked;
                                return true;
                            }
                            else if (Page3ButtonFocus())
                            {
                                return false;
                            }
                            else if (Page3Panel_.Visible == true)
                            {
                                // Enter anywhere else on page 3 acts as Finish.
                                StartupWizardFinishButton.PerformClick();
                                return true;
                            }
                            else
                            {
                                // On page 1 Enter falls through to the base handler for normal
                                // processing.
                                break;
                            }
                        }

                    case Keys.Escape:
                        {
                            // Escape closes the wizard from any page without creating anything.
                            this.Close();
                            return true;
                        }
                }
            }
            catch (Exception e0)
            {
                // An exception is logged and the key still goes to the base handler below.
                LogComponent.logCritical(e0, MethodBase.GetCurrentMethod().ToString());
                LogComponent.logStack(e0, "");
            }

            return base.ProcessCmdKey(ref msg, keyData);
        }

        /*
         * Page3 toggle between buttons focus
         */
        public bool Page3ButtonFocus()
        {
            // True when Back or Close has focus, letting Enter activate that button on page 3.
            if (StartupWizardBackButton.Focused)
            {
                return true;
            }
            else if (StartupWizardCloseButton.Focused)
            {
                return true;
            }

            return false;
        }

        /*
         * Page2 toggle between buttons focus
         */
        public bool Page2ButtonFocus()
        {
            // True when Next or Close has focus; checked before the page-2 visibility test in
            // ProcessCmdKey.
            if (StartupWizardNextButton.Focused)
            {
                return true;
            }
            else if (StartupWizardCloseButton.Focused)
            {
                return true;
            }

            return false;
        }

        /*
         * Start Project Wizard
         */
        private void StartProjectWizard()
        {
            try
            {
                // Marks project-wizard mode so the Back handler keeps Back hidden on page 2.
                IsProjectWizard_ = true;

                // The show-on-startup checkbox is hidden in this mode, and Back is never shown on
                // page 2.
                StartupWizardCheckBox.Hide();
                StartupWizardNextButton.Show();
                StartupWizardFinishButton.Show();

                // Hide the current top, push page 2, then show the new top, keeping the stack top
                // equal to the visible page.
                Flow_.Peek().Hide();
                Flow_.Push(Page2Panel_);
                Flow_.Peek().Show();
            }
            catch (Exception e0)
            {
                LogComponent.logCritical(e0, MethodBase.GetCurrentMethod().ToString());
                LogComponent.logStack(e0, "");
            }
        }

        /*
         * Start 'New Project' wizard
         */
        public void StartNewProject()
        {
            try
            {
                // Unlike StartProjectWizard, this flow shows Back because page 1 is underneath to
                // return to.
                StartupWizardBackButton.Show();
                StartupWizardNextButton.Show();
                StartupWizardFinishButton.Show();

                Flow_.Peek().Hide();
                Flow_.Push(Page2Panel_);
                Flow_.Peek().Show();
            }
            catch (Exception e0)
            {
                LogComponent.logCritical(e0, MethodBase.GetCurrentMethod().ToString());
                LogComponent.logStack(e0, "");
            }
        }

        /*
         * Close button
         */
        private void StartupWizardCloseButton_Click(System.Object sender, System.EventArgs e)
        {
            this.Close();
        }

        /*
         * Back button
         */
        private void StartupWizardBackButton_Click(System.Object sender, System.EventArgs e)
        {
            try
            {
                // Hide before popping so the page being left is the one hidden, then show
                // whichever page is now on top.
                Flow_.Peek().Hide();
                Flow_.Pop();
                Flow_.Peek().Show();

                // Returning to page 1 restores its bare state with no navigation buttons.
                if (Flow_.Peek() == Page1Panel_)
                {
                    StartupWizardBackButton.Hide();
                    StartupWizardNextButton.Hide();
                    StartupWizardFinishButton.Hide();
                }
                if (Flow_.Peek() == Page2Panel_)
                {
                    // Next was disabled on page 3, so coming back to page 2 turns it on again.
                    StartupWizardNextButton.Enabled = true;
                    if (IsProjectWizard_)
                    {
                        // In project-wizard mode page 2 is the first page, so there is nothing to
                        // go back to.
                        StartupWizardBackButton.Hide();
                    }
                }
            }
            catch (Exception e0)
            {
                LogComponent.logCritical(e0, MethodBase.GetCurrentMethod().ToString());
                LogComponent.logStack(e0, "");
            }
        }

        /*
         * Next button
         */
        private void StartupWizardNextButton_Click(System.Object sender, System.EventArgs e)
        {
            try
            {
                Panel currentPanel = Flow_.Peek();
                // Next does something only on page 2; page 3 is the last page, and Next is
                // disabled there.
                if (currentPanel == Page2Panel_)
                {
                    // Old error marks are cleared before validating so only the current problems
                    // are shown.
                    Page2Panel_.ClearErrors();
                    // Validation failure leaves the wizard on page 2; ValidateProject has already
                    // reported the problem to the user.
                    if (!ValidateProject(Page2Panel_.GetProjectPath(), Page2Panel_.GetProjectName()))
                    {
                        return;
                    }
                    Page2Panel_.ClearErrors();

                    // change panels
                    Flow_.Peek().Hide();

                    // update information
                    Page3Panel_.Update();
                    // Page3Panel_.Update is called before the page is pushed and shown.
                    Flow_.Push(Page3Panel_);
                    Flow_.Peek().Show();

                    // update buttons
                    StartupWizardBackButton.Show();
                    // Page 3 is the last page, so Next is disabled until Back returns to page 2.
                    StartupWizardNextButton.Enabled = false;
                    this.Focus();
                }
            }
            catch (Exception e0)
            {
                LogComponent.logCritical(e0, MethodBase.GetCurrentMethod().ToString());
                LogComponent.logStack(e0, "");
            }
        }

        /*
         * Finish button
         */
        private void StartupWizardFinishButton_Click(System.Object sender, System.EventArgs e)
        {
            try
            {
                // validate information and create project
                Page2Panel_.ClearErrors();
                // Finish can be pressed straight from page 2 without running Next, so the name and
                // path are checked again here.
                if (!ValidateProject(Page2Panel_.GetProjectPath(), Page2Panel_.GetProjectName()))
                {
                    return;
                }
                CreateProject();

                // The visible page decides the setup: page 3 supplies the user's options, while
                // page 2 first gets default file names.
                if (Flow_.Peek() == Page3Panel_)
                {
                    ApplyProjectSettings();
                }
                else if (Flow_.Peek() == Page2Panel_)
                {
                    // Finishing from page 2 skips the Next handler and its Page3Panel_.Update
                    // call, so the page-3 checkbox texts are set here from the project name; for
                    // example, "demo" gives "demo.c" and "demo.h".
                    Page3Panel_.SourceFileCheckBox_.Text = GetProjectName() + ".c";
                    Page3Panel_.HeaderFileCheckBox_.Text = GetProjectName() + ".h";
                    ApplyProjectSettings();
                }
                TenaciousC_.ExpandProjWindow();

                // Only this path sets DialogResult to OK, so the caller of ShowDialog can tell a
                // project was created from a plain close.
                this.DialogResult = System.Windows.Forms.DialogResult.OK;
                this.Close();
            }
            catch (Exception e0)
            {
                LogComponent.logCritical(e0, MethodBase.GetCurrentMethod().ToString());
                LogComponent.logStack(e0, "");
            }
        }

        /*
         * create project from the information given to this class.
         */
        private void CreateProject()
        {
            try
            {
                // Create Project File
                string filename = Page2Panel_.GetProjectFullPath();
                // The project file is set up from the full path before its directory is checked
                // below.
                TenaciousC_.InitiateNewProject_Inner(filename);

                // create directory if it does not exist
                string path = Page2Panel_.GetProjectPath();
                // A missing directory is created only when Page2Panel_.CreateDirectory returns
                // true; otherwise no directory is made.
                if (!Directory.Exists(path))
                {
                    bool result = Page2Panel_.CreateDirectory();
                    if (result)
                    {
                        Directory.CreateDirectory(path);
                    }
                }

                // Marks the project open in the project window and expands its tree so the new
                // project is shown.
                TenaciousC_.ProjWin_.IsProjOpen_ = true;
                TenaciousC_.ProjWin_.ProjTreeView_.ExpandAll();
                TenaciousC_.AddToRecentProjects(TenaciousC_.ProjectSettings_.ProjectNameFullPath_);
                // The recent-projects menu is cleared and rebuilt from the list that now holds the
                // new project.
                TenaciousC_.ClearRecentToolStip();
                TenaciousC_.AddRecentProjectsToFileStrip();
            }
            catch (Exception e0)
            {
                LogComponent.logCritical(e0, MethodBase.GetCurrentMethod().ToString());
                LogComponent.logStack(e0, "");
            }
        }

        /*
         * Create and generate project with user options.
         */
        private void ApplyProjectSettings()
        {
            try
            {
                // order tab to bottom
                Page3Panel_.TabIndex = 1;
                // An empty project gets no generated files, so nothing below runs.
                if (Page3Panel_.IsEmptyProject())
                {
                    return;
                }

                // generate header file
                if (Page3Panel_.GenerateHeaderFile())
                {
                    string path = Page2Panel_.GetProjectPath();
                    string filename = Page3Panel_.HeaderFileName();
                    // Files are placed directly under the project path, joined with a backslash.
                    string filepath = path + "\\" + filename;
                    try
                    {
                        // File.Create overwrites any existing file of the same name.
                        using (FileStream fs = File.Create(filepath))
                        {
                            // temporarily remove '.h'
                            string filenameWithoutExt = Page3Panel_.HeaderFileName();
                            // Builds the include-guard token from the header name: any folder part
                            // and the extension are removed, then the rest is upper-cased; for
                            // example, "inc\\my_proj.h" gives "MY_PROJ" and the guard
                            // "__MY_PROJ__H__".
                            int nIndex = filenameWithoutExt.LastIndexOf("\\");
                            if (nIndex != -1)
                            {
                                filenameWithoutExt = filenameWithoutExt.Substring(nIndex + 1);
                            }
                            nIndex = filenameWithoutExt.LastIndexOf(".");
                            if (nIndex != -1)
                            {
                                filenameWithoutExt = filenameWithoutExt.Substring(0, nIndex);
                            }
                            filenameWithoutExt = filenameWithoutExt.ToUpper();

                            string contents =
                                "#ifndef __" + filenameWithoutExt + "__H__" + "\n" +
                                "#define __" + filenameWithoutExt + "__H__" + "\n\n" +
                                "#endif" + "\n\n";
                            Byte[] info = Encoding.ASCII.GetBytes(contents);
                            // With ASCII encoding the byte count equals the array length, so the
                            // whole text is written.
                            fs.Write(info, 0, Encoding.ASCII.GetByteCount(contents));
                        }
                    }
                    catch (Exception)
                    {
                        // If the header cannot be written, the method returns, so no source file
                        // is generated either.
                        return;
                    }
                    // The header is opened as a tab and added to the project only after the file
                    // was written successfully.
                    TenaciousC_.TCM_.AddNewTab(true, filepath, false, true, false);
                    TenaciousC_.AddFileToProject(filepath);
                }


                // generate source file
                if (Page3Panel_.GenerateSourceFile())
                {
                    string path = Page2Panel_.GetProjectPath();
                    string filename = Page3Panel_.SourceFileName();
                    string filepath = path + "\\" + filename;

                    // Command-line option on gives "int main(int argc, char * argv[])"; off gives
                    // "int main()".
                    string parameters = Page3Panel_.GetCommandLineParameters() ? "int argc, char * argv[]" : "";
                    // The include is added only when the header checkbox is ticked, using the same
                    // header name that was written above.
                    string header = Page3Panel_.IsHeaderChecked() ? "#include \"" + Page3Panel_.HeaderFileName() + "\"\n\n" : "";

                    // write file
                    using (FileStream fs = File.Create(filepath))
                    {
                        // The source holds the optional include followed by an empty main body.
                        string contents =
                            "" + header +
                            "int main(" + parameters + ")\n" +
                            "{\n\n" +
                            "}\n";
                        Byte[] info = Encoding.ASCII.GetBytes(contents);
                        fs.Write(info, 0, Encoding.ASCII.GetByteCount(contents));
                    }
                    // Like the header, the source file is opened in a tab and added to the
                    // project.
                    TenaciousC_.TCM_.AddNewTab(true, filepath, false, true, false);
                    TenaciousC_.AddFileToProject(filepath);
                }
            }
            catch (Exception e0)
            {
                LogComponent.logCritical(e0, MethodBase.GetCurrentMethod().ToString());
                LogComponent.logStack(e0, "");
                return;
            }
        }

        /*
         * Validates project path and name
         */
        private bool ValidateProject(string path, string name)
        {
            try
            {
                // The name is checked first; the path is checked only once the name is valid, so
                // at most one problem is reported per attempt.
                ValidResults results = ValidateName(name);
                if (results.Status_ != ValidNameStatus.VALID)
                {
                    switch (results.Status_)
                    {
                        case ValidNameStatus.INVALID_SPACES:
                            {
                                // Each failed status calls its own page-2 handler, and an empty
                                // name gets a message box instead.
                                Page2Panel_.OnNameContainsSpaces();
                            }
                            break;

                        case ValidNameStatus.INVALID_CHAR:
                            {
                                Page2Panel_.OnNameContainsInvalidChars(results.BadChars_);
                            }
                            break;

                        case ValidNameStatus.INVALID_EMPTY:
                            {
                                MessageBox.Show(this, "Project name cannot be empty.", this.Text);
                            }
                            break;
                    }

                    // Any non-VALID name status fails validation, even a status with no case
                    // above.
                    return false;
                }


                // The path check has no empty case, because ValidatePath never returns
                // INVALID_EMPTY.
                results = ValidatePath(path);
                if (results.Status_ != ValidNameStatus.VALID)
                {
                    switch (results.Status_)
                    {
                        case ValidNameStatus.INVALID_SPACES:
                            {
                                Page2Panel_.OnPathContainsSpaces();
                            }
                            break;

                        case ValidNameStatus.INVALID_CHAR:
                            {
                                Page2Panel_.OnPathContainsInvalidChars(results.BadChars_);
                            }
                            break;
                    }

                    return false;
                }
            }
            catch (Exception e0)
            {
                LogComponent.logCritical(e0, MethodBase.GetCurrentMethod().ToString());
                LogComponent.logStack(e0, "");
            }

            // Reached when both checks pass.
            return true;
        }

        /*
         * Checks if file path has invalid chars
         */
        private ValidResults ValidateString(string path, char[] invalidChars)
        {
            try
            {
                // Collects every listed invalid character found in the string, so the user sees
                // all of them at once.
                List<char> badChars = new List<char>();

                // check for bad characters
                foreach (char c in invalidChars)
                {
                    if (path.Contains(c))
                    {
                        badChars.Add(c);
                    }
                }

                // if the filestring contains bad characters
                if (badChars.Count != 0)
                {
                    return new ValidResults(ValidNameStatus.INVALID_CHAR, badChars);
                }
                // check for spaces
                else if (path.Contains(" "))
                {
                    return new ValidResults(ValidNameStatus.INVALID_SPACES);
                }

                return new ValidResults(ValidNameStatus.VALID);
            }
            catch (Exception e0)
            {
                LogComponent.logCritical(e0, MethodBase.GetCurrentMethod().ToString());
                LogComponent.logStack(e0, "");
            }

            return new ValidResults(ValidNameStatus.INVALID_SPACES);
        }

        /*
         * Checks if file name or path has invalid chars
         */
        private ValidResults ValidateName(string name)
        {
            // A null or empty name is caught here, before the character scan.
            if (string.IsNullOrEmpty(name))
            {
                return new ValidResults(ValidNameStatus.INVALID_EMPTY);
            }
            // The name uses the stricter file-name character set, which also rejects separators
            // such as '\\'.
            return ValidateString(name, Path.GetInvalidFileNameChars());
        }

        /*
         * Checks if file name or path has invalid chars
         */
        private ValidResults ValidatePath(string path)
        {
            // The path uses the path character set, so separators are allowed here.
            return ValidateString(path, Path.GetInvalidPathChars());
        }

        /*
         * Gets project name
         */
        public string GetProjectName()
        {
            return Page2Panel_.GetProjectName();
        }

        private void StartupWizardCheckBox_Click(object sender, EventArgs e)
        {
            try
            {
                // Saves the checkbox state straight into the configuration object on each click.
                TenaciousC_.ConfigSer_.ShowStartUpWizard_ = StartupWizardCheckBox.Checked;
            }
            catch (Exception e0)
            {
                LogComponent.logCritical(e0, MethodBase.GetCurrentMethod().ToString());
                LogComponent.logStack(e0, "");
            }
        }

        protected override void Dispose(bool disposing)
        {
            // Disposes the designer component container only during an explicit dispose.
            if (disposing && (components != null))
            {
                components.Dispose();
            }
            base.Dispose(disposing);
        }

        /// <summary>
        /// Designer layout: the buttons sit in one row along the bottom of a fixed 599x500 dialog,
        /// and the checkbox is at the left.
        /// </summary>
        private void InitializeComponent()
        {
            this.StartupWizardCheckBox = new System.Windows.Forms.CheckBox();
            this.StartupWizardCloseButton = new System.Windows.Forms.Button();
            this.StartupWizardBackButton = new System.Windows.Forms.Button();
            this.StartupWizardFinishButton = new System.Windows.Forms.Button();
            this.StartupWizardNextButton = new System.Windows.Forms.Button();
            this.SuspendLayout();
            // 
            // StartupWizardCheckBox
            // 
            this.StartupWizardCheckBox.AutoSize = true;
            this.StartupWizardCheckBox.Location = new System.Drawing.Point(12, 466);
            this.StartupWizardCheckBox.Name = "StartupWizardCheckBox";
            this.StartupWizardCheckBox.Size = new System.Drawing.Size(136, 17);
            this.StartupWizardCheckBox.TabIndex = 0;
            this.StartupWizardCheckBox.Text = "Show wizard on startup";
            this.StartupWizardCheckBox.UseVisualStyleBackColor = true;
            this.StartupWizardCheckBox.Click += new System.EventHandler(this.StartupWizardCheckBox_Click);
            // 
            // StartupWizardCloseButton
            // 
            this.StartupWizardCloseButton.Location = new System.Drawing.Point(497, 459);
            this.StartupWizardCloseButton.Name = "StartupWizardCloseButton";
            this.StartupWizardCloseButton.Size = new System.Drawing.Size(90, 29);
            this.StartupWizardCloseButton.TabIndex = 55;
            this.StartupWizardCloseButton.Text = "Close";
            this.StartupWizardCloseButton.UseVisualStyleBackColor = true;
            this.StartupWizardCloseButton.Click += new System.EventHandler(this.StartupWizardCloseButton_Click);
            // 
            // StartupWizardBackButton
            // 
            this.StartupWizardBackButton.Location = new System.Drawing.Point(188, 459);
            this.StartupWizardBackButton.Name = "StartupWizardBackButton";
            this.StartupWizardBackButton.Size = new System.Drawing.Size(90, 29);
            this.StartupWizardBackButton.TabIndex = 52;
            this.StartupWizardBackButton.Text = "< Back";
            this.StartupWizardBackButton.UseVisualStyleBackColor = true;
            this.StartupWizardBackButton.Click += new System.EventHandler(this.StartupWizardBackButton_Click);
            // 
            // StartupWizardFinishButton
            // 
            this.StartupWizardFinishButton.Location = new System.Drawing.Point(380, 459);
            this.StartupWizardFinishButton.Name = "StartupWizardFinishButton";
            this.StartupWizardFinishButton.Size = new System.Drawing.Size(90, 29);
            this.StartupWizardFinishButton.TabIndex = 54;
            this.StartupWizardFinishButton.Text = "Finish";
            this.StartupWizardFinishButton.UseVisualStyleBackColor = true;
            this.StartupWizardFinishButton.Click += new System.EventHandler(this.StartupWizardFinishButton_Click);
            // 
            // StartupWizardNextButton
            // 
            this.StartupWizardNextButton.Location = new System.Drawing.Point(284, 459);
            this.StartupWizardNextButton.Name = "StartupWizardNextButton";
            this.StartupWizardNextButton.Size = new System.Drawing.Size(90, 29);
            this.StartupWizardNextButton.TabIndex = 53;
            this.StartupWizardNextButton.Text = "Next >";
            this.StartupWizardNextButton.UseVisualStyleBackColor = true;
            this.StartupWizardNextButton.Click += new System.EventHandler(this.StartupWizardNextButton_Click);
            // 
            // StartupWizard
            // 
            this.AutoScaleDimensions = new System.Drawing.SizeF(6F, 13F);
            this.AutoScaleMode = System.Windows.Forms.AutoScaleMode.Font;
            this.ClientSize = new System.Drawing.Size(599, 500);
            this.Controls.Add(this.StartupWizardNextButton);
            this.Controls.Add(this.StartupWizardFinishButton);
            this.Controls.Add(this.StartupWizardBackButton);
            this.Controls.Add(this.StartupWizardCloseButton);
            this.Controls.Add(this.StartupWizardCheckBox);
            this.FormBorderStyle = System.Windows.Forms.FormBorderStyle.FixedDialog;
            this.Name = "StartupWizard";
            this.ShowInTaskbar = false;
            this.Text = "StartupWizard";
            this.ResumeLayout(false);
            this.PerformLayout();
        }

        // Status of validation
        private enum ValidNameStatus
        {
            VALID,
            INVALID_CHAR,
            INVALID_SPACES,
            INVALID_EMPTY
        };

        // Struct returned to caller for validation
        private struct ValidResults
        {
            public ValidNameStatus Status_;
            public List<char> BadChars_;

            /// <summary>
            /// Gives BadChars_ an empty list so callers never see null for statuses without
            /// characters.
            /// </summary>
            public ValidResults(ValidNameStatus status)
            {
                Status_ = status;
                BadChars_ = new List<char>();
            }

            public ValidResults(ValidNameStatus status, List<char> badChars)
            {
                Status_ = status;
                BadChars_ = badChars;
            }
        };
    }
}
