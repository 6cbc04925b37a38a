namespace TelnoNia
{
	partial class Form1
	{
		/// <summary>
		/// Designer variable used to keep track of non-visual components.
		/// </summary>
		private System.ComponentModel.IContainer components = null;

		/// <summary>
		/// Disposing: release the components and the controls.
		/// </summary>
		protected override void Dispose(bool disposing)
		{
			if (disposing) {
				if (components != null) {
					components.Dispose();
				}
			}
			base.Dispose(disposing);
		}

		/// <summary>
		/// The main window: menu strip and toolbar at the top; below them splitConsole, whose
		/// Panel1 holds splitEditorAndProj (project window in Panel1, and in Panel2 splitEditAndObj
		/// with the editor tabs in its Panel1 and the object view in its Panel2) and whose Panel2
		/// holds splitCnslExp with the user-messages tabs. The panels are filled at start-up
		/// (InitializeContainers, InitializeProjectWindow, InitializeTabControlManager,
		/// InitializeUserMessageTab, InitializeObjFormsTab).
		/// </summary>
		private void InitializeComponent()
		{
			this.components = new System.ComponentModel.Container();
			this.menuStrip1 = new System.Windows.Forms.MenuStrip();
			this.fileToolStripMenuItem = new System.Windows.Forms.ToolStripMenuItem();
			this.newProjectToolStripMenuItem = new System.Windows.Forms.ToolStripMenuItem();
			this.openProjectToolStripMenuItem = new System.Windows.Forms.ToolStripMenuItem();
			this.closeProjectToolStripMenuItem = new System.Windows.Forms.ToolStripMenuItem();
			this.fileSeparator1 = new System.Windows.Forms.ToolStripSeparator();
			this.newFileToolStripMenuItem = new System.Windows.Forms.ToolStripMenuItem();
			this.openFileToolStripMenuItem = new System.Windows.Forms.ToolStripMenuItem();
			this.fileSeparator2 = new System.Windows.Forms.ToolStripSeparator();
			this.saveToolStripMenuItem = new System.Windows.Forms.ToolStripMenuItem();
			this.saveAsToolStripMenuItem = new System.Windows.Forms.ToolStripMenuItem();
			this.saveAllToolStripMenuItem = new System.Windows.Forms.ToolStripMenuItem();
			this.saveProjectAsToolStripMenuItem = new System.Windows.Forms.ToolStripMenuItem();
			this.fileSeparator3 = new System.Windows.Forms.ToolStripSeparator();
			this.importToolStripMenuItem = new System.Windows.Forms.ToolStripMenuItem();
			this.fileSeparator4 = new System.Windows.Forms.ToolStripSeparator();
			this.recentProjectsToolStripMenuItem = new System.Windows.Forms.ToolStripMenuItem();
			this.fileSeparator5 = new System.Windows.Forms.ToolStripSeparator();
			this.exitToolStripMenuItem = new System.Windows.Forms.ToolStripMenuItem();
			this.editToolStripMenuItem = new System.Windows.Forms.ToolStripMenuItem();
			this.findToolStripMenuItem = new System.Windows.Forms.ToolStripMenuItem();
			this.replaceToolStripMenuItem = new System.Windows.Forms.ToolStripMenuItem();
			this.goToLineToolStripMenuItem = new System.Windows.Forms.ToolStripMenuItem();
			this.editSeparator1 = new System.Windows.Forms.ToolStripSeparator();
			this.commentToolStripMenuItem = new System.Windows.Forms.ToolStripMenuItem();
			this.uncommentToolStripMenuItem = new System.Windows.Forms.ToolStripMenuItem();
			this.projectToolStripMenuItem = new System.Windows.Forms.ToolStripMenuItem();
			this.addNewSourceToolStripMenuItem = new System.Windows.Forms.ToolStripMenuItem();
			this.addExistingSourceToolStripMenuItem = new System.Windows.Forms.ToolStripMenuItem();
			this.projectSeparator1 = new System.Windows.Forms.ToolStripSeparator();
			this.projectSettingsToolStripMenuItem = new System.Windows.Forms.ToolStripMenuItem();
			this.debugToolStripMenuItem = new System.Windows.Forms.ToolStripMenuItem();
			this.runToolStripMenuItem = new System.Windows.Forms.ToolStripMenuItem();
			this.restartToolStripMenuItem = new System.Windows.Forms.ToolStripMenuItem();
			this.stopToolStripMenuItem = new System.Windows.Forms.ToolStripMenuItem();
			this.debugSeparator1 = new System.Windows.Forms.ToolStripSeparator();
			this.stepOverToolStripMenuItem = new System.Windows.Forms.ToolStripMenuItem();
			this.stepIntoToolStripMenuItem = new System.Windows.Forms.ToolStripMenuItem();
			this.stepOutToolStripMenuItem = new System.Windows.Forms.ToolStripMenuItem();
			this.breakToolStripMenuItem = new System.Windows.Forms.ToolStripMenuItem();
			this.debugSeparator2 = new System.Windows.Forms.ToolStripSeparator();
			this.toggleBreakpointToolStripMenuItem = new System.Windows.Forms.ToolStripMenuItem();
			this.viewToolStripMenuItem = new System.Windows.Forms.ToolStripMenuItem();
			this.popOutObjectViewToolStripMenuItem = new System.Windows.Forms.ToolStripMenuItem();
			this.stackMeterToolStripMenuItem = new System.Windows.Forms.ToolStripMenuItem();
			this.toolsToolStripMenuItem = new System.Windows.Forms.ToolStripMenuItem();
			this.preferencesToolStripMenuItem = new System.Windows.Forms.ToolStripMenuItem();
			this.helpToolStripMenuItem = new System.Windows.Forms.ToolStripMenuItem();
			this.feedbackToolStripMenuItem = new System.Windows.Forms.ToolStripMenuItem();
			this.aboutToolStripMenuItem = new System.Windows.Forms.ToolStripMenuItem();
			this.toolStrip1 = new System.Windows.Forms.ToolStrip();
			this.newFileToolStripButton = new System.Windows.Forms.ToolStripButton();
			this.openFileToolStripButton = new System.Windows.Forms.ToolStripButton();
			this.saveToolStripButton = new System.Windows.Forms.ToolStripButton();
			this.saveAllToolStripButton = new System.Windows.Forms.ToolStripButton();
			this.toolStripSeparator1 = new System.Windows.Forms.ToolStripSeparator();
			this.openProjectToolStripButton = new System.Windows.Forms.ToolStripButton();
			this.closeProjectToolStripButton = new System.Windows.Forms.ToolStripButton();
			this.toolStripSeparator2 = new System.Windows.Forms.ToolStripSeparator();
			this.commentToolStripButton = new System.Windows.Forms.ToolStripButton();
			this.uncommentToolStripButton = new System.Windows.Forms.ToolStripButton();
			this.toolStripSeparator3 = new System.Windows.Forms.ToolStripSeparator();
			this.runToolStripButton = new System.Windows.Forms.ToolStripButton();
			this.restartToolStripButton = new System.Windows.Forms.ToolStripButton();
			this.stopToolStripButton = new System.Windows.Forms.ToolStripButton();
			this.toolStripSeparator4 = new System.Windows.Forms.ToolStripSeparator();
			this.stepOverToolStripButton = new System.Windows.Forms.ToolStripButton();
			this.stepIntoToolStripButton = new System.Windows.Forms.ToolStripButton();
			this.stepOutToolStripButton = new System.Windows.Forms.ToolStripButton();
			this.breakToolStripButton = new System.Windows.Forms.ToolStripButton();
			this.toolStripSeparator5 = new System.Windows.Forms.ToolStripSeparator();
			this.popOutToolStripButton = new System.Windows.Forms.ToolStripButton();
			this.stackMeterToolStripButton = new System.Windows.Forms.ToolStripButton();
			this.toolStripSeparator6 = new System.Windows.Forms.ToolStripSeparator();
			this.MemViewDropDownButton = new System.Windows.Forms.ToolStripDropDownButton();
			this.cmbFunctionList = new System.Windows.Forms.ToolStripComboBox();
			this.toolStripTextBox1 = new System.Windows.Forms.ToolStripTextBox();
			this.toolStripSeparator7 = new System.Windows.Forms.ToolStripSeparator();
			this.CommandLineLabel = new System.Windows.Forms.ToolStripLabel();
			this.CommandLineText = new System.Windows.Forms.ToolStripTextBox();
			this.contextMenuStrip1 = new System.Windows.Forms.ContextMenuStrip(this.components);
			this.removeTabToolStripMenuItem = new System.Windows.Forms.ToolStripMenuItem();
			this.splitConsole = new System.Windows.Forms.SplitContainer();
			this.splitEditorAndProj = new System.Windows.Forms.SplitContainer();
			this.splitEditAndObj = new System.Windows.Forms.SplitContainer();
			this.splitCnslExp = new System.Windows.Forms.SplitContainer();
			this.menuStrip1.SuspendLayout();
			this.toolStrip1.SuspendLayout();
			this.contextMenuStrip1.SuspendLayout();
			this.splitConsole.Panel1.SuspendLayout();
			this.splitConsole.Panel2.SuspendLayout();
			this.splitConsole.SuspendLayout();
			this.splitEditorAndProj.Panel2.SuspendLayout();
			this.splitEditorAndProj.SuspendLayout();
			this.splitEditAndObj.SuspendLayout();
			this.splitCnslExp.SuspendLayout();
			this.SuspendLayout();
			// 
			// menuStrip1
			// 
			this.menuStrip1.Items.AddRange(new System.Windows.Forms.ToolStripItem[] {
			this.fileToolStripMenuItem,
			this.editToolStripMenuItem,
			this.projectToolStripMenuItem,
			this.debugToolStripMenuItem,
			this.viewToolStripMenuItem,
			this.toolsToolStripMenuItem,
			this.helpToolStripMenuItem});
			this.menuStrip1.Location = new System.Drawing.Point(0, 0);
			this.menuStrip1.Name = "menuStrip1";
			this.menuStrip1.Size = new System.Drawing.Size(1008, 24);
			this.menuStrip1.TabIndex = 0;
			this.menuStrip1.Text = "menuStrip1";
			// 
			// fileToolStripMenuItem
			// 
			this.fileToolStripMenuItem.DropDownItems.AddRange(new System.Windows.Forms.ToolStripItem[] {
			this.newProjectToolStripMenuItem,
			this.openProjectToolStripMenuItem,
			this.closeProjectToolStripMenuItem,
			this.fileSeparator1,
			this.newFileToolStripMenuItem,
			this.openFileToolStripMenuItem,
			this.fileSeparator2,
			this.saveToolStripMenuItem,
			this.saveAsToolStripMenuItem,
			this.saveAllToolStripMenuItem,
			this.saveProjectAsToolStripMenuItem,
			this.fileSeparator3,
			this.importToolStripMenuItem,
			this.fileSeparator4,
			this.recentProjectsToolStripMenuItem,
			this.fileSeparator5,
			this.exitToolStripMenuItem});
			this.fileToolStripMenuItem.Name = "fileToolStripMenuItem";
			this.fileToolStripMenuItem.Text = "&File";
			// 
			// newProjectToolStripMenuItem
			// 
			this.newProjectToolStripMenuItem.Name = "newProjectToolStripMenuItem";
			this.newProjectToolStripMenuItem.ShortcutKeyDisplayString = "Ctrl+Shift+N";
			this.newProjectToolStripMenuItem.Text = "New Project...";
			this.newProjectToolStripMenuItem.Click += new System.EventHandler(this.NewProject_Click);
			// 
			// openProjectToolStripMenuItem
			// 
			this.openProjectToolStripMenuItem.Name = "openProjectToolStripMenuItem";
			this.openProjectToolStripMenuItem.ShortcutKeyDisplayString = "Ctrl+Shift+O";
			this.openProjectToolStripMenuItem.Text = "Open Project...";
			this.openProjectToolStripMenuItem.Click += new System.EventHandler(this.OpenProject_Click);
			// 
			// closeProjectToolStripMenuItem
			// 
			this.closeProjectToolStripMenuItem.Name = "closeProjectToolStripMenuItem";
			this.closeProjectToolStripMenuItem.ShortcutKeyDisplayString = "Ctrl+Shift+X";
			this.closeProjectToolStripMenuItem.Text = "Close Project";
			this.closeProjectToolStripMenuItem.Click += new System.EventHandler(this.CloseProject_Click);
			// 
			// newFileToolStripMenuItem
			// 
			this.newFileToolStripMenuItem.Name = "newFileToolStripMenuItem";
			this.newFileToolStripMenuItem.ShortcutKeyDisplayString = "Ctrl+N";
			this.newFileToolStripMenuItem.Text = "New File";
			this.newFileToolStripMenuItem.Click += new System.EventHandler(this.NewFile_Click);
			// 
			// openFileToolStripMenuItem
			// 
			this.openFileToolStripMenuItem.Name = "openFileToolStripMenuItem";
			this.openFileToolStripMenuItem.ShortcutKeyDisplayString = "Ctrl+O";
			this.openFileToolStripMenuItem.Text = "Open File...";
			this.openFileToolStripMenuItem.Click += new System.EventHandler(this.OpenFile_Click);
			// 
			// saveToolStripMenuItem
			// 
			this.saveToolStripMenuItem.Name = "saveToolStripMenuItem";
			this.saveToolStripMenuItem.ShortcutKeyDisplayString = "Ctrl+S";
			this.saveToolStripMenuItem.Text = "Save";
			this.saveToolStripMenuItem.Click += new System.EventHandler(this.Save_Click);
			// 
			// saveAsToolStripMenuItem
			// 
			this.saveAsToolStripMenuItem.Name = "saveAsToolStripMenuItem";
			this.saveAsToolStripMenuItem.Text = "Save As...";
			this.saveAsToolStripMenuItem.Click += new System.EventHandler(this.SaveAs_Click);
			// 
			// saveAllToolStripMenuItem
			// 
			this.saveAllToolStripMenuItem.Name = "saveAllToolStripMenuItem";
			this.saveAllToolStripMenuItem.Text = "Save All";
			this.saveAllToolStripMenuItem.Click += new System.EventHandler(this.SaveAll_Click);
			// 
			// saveProjectAsToolStripMenuItem
			// 
			this.saveProjectAsToolStripMenuItem.Name = "saveProjectAsToolStripMenuItem";
			this.saveProjectAsToolStripMenuItem.Text = "Save Project As...";
			this.saveProjectAsToolStripMenuItem.Click += new System.EventHandler(this.SaveProjectAs_Click);
			// 
			// importToolStripMenuItem
			// 
			this.importToolStripMenuItem.Name = "importToolStripMenuItem";
			this.importToolStripMenuItem.Text = "Import...";
			this.importToolStripMenuItem.Click += new System.EventHandler(this.Import_Click);
			// 
			// recentProjectsToolStripMenuItem
			// 
			this.recentProjectsToolStripMenuItem.Name = "recentProjectsToolStripMenuItem";
			this.recentProjectsToolStripMenuItem.Text = "Recent Projects";
			// 
			// exitToolStripMenuItem
			// 
			this.exitToolStripMenuItem.Name = "exitToolStripMenuItem";
			this.exitToolStripMenuItem.Text = "Exit";
			this.exitToolStripMenuItem.Click += new System.EventHandler(this.Exit_Click);
			// 
			// editToolStripMenuItem
			// 
			this.editToolStripMenuItem.DropDownItems.AddRange(new System.Windows.Forms.ToolStripItem[] {
			this.findToolStripMenuItem,
			this.replaceToolStripMenuItem,
			this.goToLineToolStripMenuItem,
			this.editSeparator1,
			this.commentToolStripMenuItem,
			this.uncommentToolStripMenuItem});
			this.editToolStripMenuItem.Name = "editToolStripMenuItem";
			this.editToolStripMenuItem.Text = "&Edit";
			// 
			// findToolStripMenuItem
			// 
			this.findToolStripMenuItem.Name = "findToolStripMenuItem";
			this.findToolStripMenuItem.ShortcutKeyDisplayString = "Ctrl+F";
			this.findToolStripMenuItem.Text = "Find...";
			this.findToolStripMenuItem.Click += new System.EventHandler(this.Find_Click);
			// 
			// replaceToolStripMenuItem
			// 
			this.replaceToolStripMenuItem.Name = "replaceToolStripMenuItem";
			this.replaceToolStripMenuItem.ShortcutKeyDisplayString = "Ctrl+H";
			this.replaceToolStripMenuItem.Text = "Replace...";
			this.replaceToolStripMenuItem.Click += new System.EventHandler(this.Replace_Click);
			// 
			// goToLineToolStripMenuItem
			// 
			this.goToLineToolStripMenuItem.Name = "goToLineToolStripMenuItem";
			this.goToLineToolStripMenuItem.ShortcutKeyDisplayString = "Ctrl+G";
			this.goToLineToolStripMenuItem.Text = "Go To Line...";
			this.goToLineToolStripMenuItem.Click += new System.EventHandler(this.GoToLine_Click);
			// 
			// commentToolStripMenuItem
			// 
			this.commentToolStripMenuItem.Name = "commentToolStripMenuItem";
			this.commentToolStripMenuItem.Text = "Comment Selection";
			this.commentToolStripMenuItem.Click += new System.EventHandler(this.Comment_Click);
			// 
			// uncommentToolStripMenuItem
			// 
			this.uncommentToolStripMenuItem.Name = "uncommentToolStripMenuItem";
			this.uncommentToolStripMenuItem.Text = "Uncomment Selection";
			this.uncommentToolStripMenuItem.Click += new System.EventHandler(this.Uncomment_Click);
			// 
			// projectToolStripMenuItem
			// 
			this.projectToolStripMenuItem.DropDownItems.AddRange(new System.Windows.Forms.ToolStripItem[] {
			this.addNewSourceToolStripMenuItem,
			this.addExistingSourceToolStripMenuItem,
			this.projectSeparator1,
			this.projectSettingsToolStripMenuItem});
			this.projectToolStripMenuItem.Name = "projectToolStripMenuItem";
			this.projectToolStripMenuItem.Text = "&Project";
			// 
			// addNewSourceToolStripMenuItem
			// 
			this.addNewSourceToolStripMenuItem.Name = "addNewSourceToolStripMenuItem";
			this.addNewSourceToolStripMenuItem.Text = "Add New Source";
			this.addNewSourceToolStripMenuItem.Click += new System.EventHandler(this.AddNewSource_Click);
			// 
			// addExistingSourceToolStripMenuItem
			// 
			this.addExistingSourceToolStripMenuItem.Name = "addExistingSourceToolStripMenuItem";
			this.addExistingSourceToolStripMenuItem.Text = "Add Existing Source...";
			this.addExistingSourceToolStripMenuItem.Click += new System.EventHandler(this.AddExistingSource_Click);
			// 
			// projectSettingsToolStripMenuItem
			// 
			this.projectSettingsToolStripMenuItem.Name = "projectSettingsToolStripMenuItem";
			this.projectSettingsToolStripMenuItem.Text = "Project Settings...";
			this.projectSettingsToolStripMenuItem.Click += new System.EventHandler(this.ProjectSettings_Click);
			// 
			// debugToolStripMenuItem
			// 
			this.debugToolStripMenuItem.DropDownItems.AddRange(new System.Windows.Forms.ToolStripItem[] {
			this.runToolStripMenuItem,
			this.restartToolStripMenuItem,
			this.stopToolStripMenuItem,
			this.debugSeparator1,
			this.stepOverToolStripMenuItem,
			this.stepIntoToolStripMenuItem,
			this.stepOutToolStripMenuItem,
			this.breakToolStripMenuItem,
			this.debugSeparator2,
			this.toggleBreakpointToolStripMenuItem});
			this.debugToolStripMenuItem.Name = "debugToolStripMenuItem";
			this.debugToolStripMenuItem.Text = "&Debug";
			// 
			// runToolStripMenuItem
			// 
			this.runToolStripMenuItem.Name = "runToolStripMenuItem";
			this.runToolStripMenuItem.ShortcutKeyDisplayString = "F5";
			this.runToolStripMenuItem.Text = "Run";
			this.runToolStripMenuItem.Click += new System.EventHandler(this.Run_Click);
			// 
			// restartToolStripMenuItem
			// 
			this.restartToolStripMenuItem.Name = "restartToolStripMenuItem";
			this.restartToolStripMenuItem.ShortcutKeyDisplayString = "F6";
			this.restartToolStripMenuItem.Text = "Restart";
			this.restartToolStripMenuItem.Click += new System.EventHandler(this.Restart_Click);
			// 
			// stopToolStripMenuItem
			// 
			this.stopToolStripMenuItem.Name = "stopToolStripMenuItem";
			this.stopToolStripMenuItem.ShortcutKeyDisplayString = "Shift+F5";
			this.stopToolStripMenuItem.Text = "Stop";
			this.stopToolStripMenuItem.Click += new System.EventHandler(this.Stop_Click);
			// 
			// stepOverToolStripMenuItem
			// 
			this.stepOverToolStripMenuItem.Name = "stepOverToolStripMenuItem";
			this.stepOverToolStripMenuItem.ShortcutKeyDisplayString = "F10";
			this.stepOverToolStripMenuItem.Text = "Step Over";
			this.stepOverToolStripMenuItem.Click += new System.EventHandler(this.StepOver_Click);
			// 
			// stepIntoToolStripMenuItem
			// 
			this.stepIntoToolStripMenuItem.Name = "stepIntoToolStripMenuItem";
			this.stepIntoToolStripMenuItem.ShortcutKeyDisplayString = "F11";
			this.stepIntoToolStripMenuItem.Text = "Step Into";
			this.stepIntoToolStripMenuItem.Click += new System.EventHandler(this.StepInto_Click);
			// 
			// stepOutToolStripMenuItem
			// 
			this.stepOutToolStripMenuItem.Name = "stepOutToolStripMenuItem";
			this.stepOutToolStripMenuItem.Text = "Step Out";
			this.stepOutToolStripMenuItem.Click += new System.EventHandler(this.StepOut_Click);
			// 
			// breakToolStripMenuItem
			// 
			this.breakToolStripMenuItem.Name = "breakToolStripMenuItem";
			this.breakToolStripMenuItem.Text = "Break";
			this.breakToolStripMenuItem.Click += new System.EventHandler(this.Break_Click);
			// 
			// toggleBreakpointToolStripMenuItem
			// 
			this.toggleBreakpointToolStripMenuItem.Name = "toggleBreakpointToolStripMenuItem";
			this.toggleBreakpointToolStripMenuItem.ShortcutKeyDisplayString = "F9";
			this.toggleBreakpointToolStripMenuItem.Text = "Toggle Breakpoint";
			this.toggleBreakpointToolStripMenuItem.Click += new System.EventHandler(this.ToggleBreakpoint_Click);
			// 
			// viewToolStripMenuItem
			// 
			this.viewToolStripMenuItem.DropDownItems.AddRange(new System.Windows.Forms.ToolStripItem[] {
			this.popOutObjectViewToolStripMenuItem,
			this.stackMeterToolStripMenuItem});
			this.viewToolStripMenuItem.Name = "viewToolStripMenuItem";
			this.viewToolStripMenuItem.Text = "&View";
			// 
			// popOutObjectViewToolStripMenuItem
			// 
			this.popOutObjectViewToolStripMenuItem.Name = "popOutObjectViewToolStripMenuItem";
			this.popOutObjectViewToolStripMenuItem.Text = "Pop Out / Push In Object View";
			this.popOutObjectViewToolStripMenuItem.Click += new System.EventHandler(this.PopOut_Click);
			// 
			// stackMeterToolStripMenuItem
			// 
			this.stackMeterToolStripMenuItem.Name = "stackMeterToolStripMenuItem";
			this.stackMeterToolStripMenuItem.Text = "Stack Meter";
			this.stackMeterToolStripMenuItem.Click += new System.EventHandler(this.StackMeter_Click);
			// 
			// toolsToolStripMenuItem
			// 
			this.toolsToolStripMenuItem.DropDownItems.AddRange(new System.Windows.Forms.ToolStripItem[] {
			this.preferencesToolStripMenuItem});
			this.toolsToolStripMenuItem.Name = "toolsToolStripMenuItem";
			this.toolsToolStripMenuItem.Text = "&Tools";
			// 
			// preferencesToolStripMenuItem
			// 
			this.preferencesToolStripMenuItem.Name = "preferencesToolStripMenuItem";
			this.preferencesToolStripMenuItem.Text = "Preferences...";
			this.preferencesToolStripMenuItem.Click += new System.EventHandler(this.Preferences_Click);
			// 
			// helpToolStripMenuItem
			// 
			this.helpToolStripMenuItem.DropDownItems.AddRange(new System.Windows.Forms.ToolStripItem[] {
			this.feedbackToolStripMenuItem,
			this.aboutToolStripMenuItem});
			this.helpToolStripMenuItem.Name = "helpToolStripMenuItem";
			this.helpToolStripMenuItem.Text = "&Help";
			// 
			// feedbackToolStripMenuItem
			// 
			this.feedbackToolStripMenuItem.Name = "feedbackToolStripMenuItem";
			this.feedbackToolStripMenuItem.Text = "Feedback...";
			this.feedbackToolStripMenuItem.Click += new System.EventHandler(this.Feedback_Click);
			// 
			// aboutToolStripMenuItem
			// 
			this.aboutToolStripMenuItem.Name = "aboutToolStripMenuItem";
			this.aboutToolStripMenuItem.Text = "About...";
			this.aboutToolStripMenuItem.Click += new System.EventHandler(this.About_Click);
			// 
			// toolStrip1
			// 
			this.toolStrip1.Items.AddRange(new System.Windows.Forms.ToolStripItem[] {
			this.newFileToolStripButton,
			this.openFileToolStripButton,
			this.saveToolStripButton,
			this.saveAllToolStripButton,
			this.toolStripSeparator1,
			this.openProjectToolStripButton,
			this.closeProjectToolStripButton,
			this.toolStripSeparator2,
			this.commentToolStripButton,
			this.uncommentToolStripButton,
			this.toolStripSeparator3,
			this.runToolStripButton,
			this.restartToolStripButton,
			this.stopToolStripButton,
			this.toolStripSeparator4,
			this.stepOverToolStripButton,
			this.stepIntoToolStripButton,
			this.stepOutToolStripButton,
			this.breakToolStripButton,
			this.toolStripSeparator5,
			this.popOutToolStripButton,
			this.stackMeterToolStripButton,
			this.toolStripSeparator6,
			this.MemViewDropDownButton,
			this.cmbFunctionList,
			this.toolStripTextBox1,
			this.toolStripSeparator7,
			this.CommandLineLabel,
			this.CommandLineText});
			this.toolStrip1.Location = new System.Drawing.Point(0, 24);
			this.toolStrip1.Name = "toolStrip1";
			this.toolStrip1.Size = new System.Drawing.Size(1008, 25);
			this.toolStrip1.TabIndex = 1;
			this.toolStrip1.Text = "toolStrip1";
			// 
			// newFileToolStripButton
			// 
			this.newFileToolStripButton.DisplayStyle = System.Windows.Forms.ToolStripItemDisplayStyle.Image;
			this.newFileToolStripButton.Name = "newFileToolStripButton";
			this.newFileToolStripButton.ToolTipText = "New File (Ctrl+N)";
			this.newFileToolStripButton.Click += new System.EventHandler(this.NewFile_Click);
			// 
			// openFileToolStripButton
			// 
			this.openFileToolStripButton.DisplayStyle = System.Windows.Forms.ToolStripItemDisplayStyle.Image;
			this.openFileToolStripButton.Name = "openFileToolStripButton";
			this.openFileToolStripButton.ToolTipText = "Open File (Ctrl+O)";
			this.openFileToolStripButton.Click += new System.EventHandler(this.OpenFile_Click);
			// 
			// saveToolStripButton
			// 
			this.saveToolStripButton.DisplayStyle = System.Windows.Forms.ToolStripItemDisplayStyle.Image;
			this.saveToolStripButton.Name = "saveToolStripButton";
			this.saveToolStripButton.ToolTipText = "Save (Ctrl+S)";
			this.saveToolStripButton.Click += new System.EventHandler(this.Save_Click);
			// 
			// saveAllToolStripButton
			// 
			this.saveAllToolStripButton.DisplayStyle = System.Windows.Forms.ToolStripItemDisplayStyle.Image;
			this.saveAllToolStripButton.Name = "saveAllToolStripButton";
			this.saveAllToolStripButton.ToolTipText = "Save All";
			this.saveAllToolStripButton.Click += new System.EventHandler(this.SaveAll_Click);
			// 
			// openProjectToolStripButton
			// 
			this.openProjectToolStripButton.DisplayStyle = System.Windows.Forms.ToolStripItemDisplayStyle.Image;
			this.openProjectToolStripButton.Name = "openProjectToolStripButton";
			this.openProjectToolStripButton.ToolTipText = "Open Project (Ctrl+Shift+O)";
			this.openProjectToolStripButton.Click += new System.EventHandler(this.OpenProject_Click);
			// 
			// closeProjectToolStripButton
			// 
			this.closeProjectToolStripButton.DisplayStyle = System.Windows.Forms.ToolStripItemDisplayStyle.Image;
			this.closeProjectToolStripButton.Name = "closeProjectToolStripButton";
			this.closeProjectToolStripButton.ToolTipText = "Close Project (Ctrl+Shift+X)";
			this.closeProjectToolStripButton.Click += new System.EventHandler(this.CloseProject_Click);
			// 
			// commentToolStripButton
			// 
			this.commentToolStripButton.DisplayStyle = System.Windows.Forms.ToolStripItemDisplayStyle.Image;
			this.commentToolStripButton.Name = "commentToolStripButton";
			this.commentToolStripButton.ToolTipText = "Comment Selection";
			this.commentToolStripButton.Click += new System.EventHandler(this.Comment_Click);
			// 
			// uncommentToolStripButton
			// 
			this.uncommentToolStripButton.DisplayStyle = System.Windows.Forms.ToolStripItemDisplayStyle.Image;
			this.uncommentToolStripButton.Name = "uncommentToolStripButton";
			this.uncommentToolStripButton.ToolTipText = "Uncomment Selection";
			this.uncommentToolStripButton.Click += new System.EventHandler(this.Uncomment_Click);
			// 
			// runToolStripButton
			// 
			this.runToolStripButton.DisplayStyle = System.Windows.Forms.ToolStripItemDisplayStyle.Image;
			this.runToolStripButton.Name = "runToolStripButton";
			this.runToolStripButton.ToolTipText = "Run (F5)";
			this.runToolStripButton.Click += new System.EventHandler(this.Run_Click);
			// 
			// restartToolStripButton
			// 
			this.restartToolStripButton.DisplayStyle = System.Windows.Forms.ToolStripItemDisplayStyle.Image;
			this.restartToolStripButton.Name = "restartToolStripButton";
			this.restartToolStripButton.ToolTipText = "Restart (F6)";
			this.restartToolStripButton.Click += new System.EventHandler(this.Restart_Click);
			// 
			// stopToolStripButton
			// 
			this.stopToolStripButton.DisplayStyle = System.Windows.Forms.ToolStripItemDisplayStyle.Image;
			this.stopToolStripButton.Name = "stopToolStripButton";
			this.stopToolStripButton.ToolTipText = "Stop (Shift+F5)";
			this.stopToolStripButton.Click += new System.EventHandler(this.Stop_Click);
			// 
			// stepOverToolStripButton
			// 
			this.stepOverToolStripButton.DisplayStyle = System.Windows.Forms.ToolStripItemDisplayStyle.Image;
			this.stepOverToolStripButton.Name = "stepOverToolStripButton";
			this.stepOverToolStripButton.ToolTipText = "Step Over (F10)";
			this.stepOverToolStripButton.Click += new System.EventHandler(this.StepOver_Click);
			// 
			// stepIntoToolStripButton
			// 
			this.stepIntoToolStripButton.DisplayStyle = System.Windows.Forms.ToolStripItemDisplayStyle.Image;
			this.stepIntoToolStripButton.Name = "stepIntoToolStripButton";
			this.stepIntoToolStripButton.ToolTipText = "Step Into (F11)";
			this.stepIntoToolStripButton.Click += new System.EventHandler(this.StepInto_Click);
			// 
			// stepOutToolStripButton
			// 
			this.stepOutToolStripButton.DisplayStyle = System.Windows.Forms.ToolStripItemDisplayStyle.Image;
			this.stepOutToolStripButton.Name = "stepOutToolStripButton";
			this.stepOutToolStripButton.ToolTipText = "Step Out";
			this.stepOutToolStripButton.Click += new System.EventHandler(this.StepOut_Click);
			// 
			// breakToolStripButton
			// 
			this.breakToolStripButton.DisplayStyle = System.Windows.Forms.ToolStripItemDisplayStyle.Image;
			this.breakToolStripButton.Name = "breakToolStripButton";
			this.breakToolStripButton.ToolTipText = "Break";
			this.breakToolStripButton.Click += new System.EventHandler(this.Break_Click);
			// 
			// popOutToolStripButton
			// 
			this.popOutToolStripButton.DisplayStyle = System.Windows.Forms.ToolStripItemDisplayStyle.Image;
			this.popOutToolStripButton.Name = "popOutToolStripButton";
			this.popOutToolStripButton.ToolTipText = "Pop Out / Push In Object View";
			this.popOutToolStripButton.Click += new System.EventHandler(this.PopOut_Click);
			// 
			// stackMeterToolStripButton
			// 
			this.stackMeterToolStripButton.DisplayStyle = System.Windows.Forms.ToolStripItemDisplayStyle.Image;
			this.stackMeterToolStripButton.Name = "stackMeterToolStripButton";
			this.stackMeterToolStripButton.ToolTipText = "Stack Meter";
			this.stackMeterToolStripButton.Click += new System.EventHandler(this.StackMeter_Click);
			// 
			// MemViewDropDownButton
			// 
			this.MemViewDropDownButton.DisplayStyle = System.Windows.Forms.ToolStripItemDisplayStyle.Text;
			this.MemViewDropDownButton.Name = "MemViewDropDownButton";
			this.MemViewDropDownButton.Text = "Memory Views";
			this.MemViewDropDownButton.ToolTipText = "Show or hide memory views";
			// 
			// cmbFunctionList
			// 
			this.cmbFunctionList.DropDownStyle = System.Windows.Forms.ComboBoxStyle.DropDownList;
			this.cmbFunctionList.Name = "cmbFunctionList";
			this.cmbFunctionList.Size = new System.Drawing.Size(160, 25);
			this.cmbFunctionList.Text = "Callstack";
			this.cmbFunctionList.ToolTipText = "Callstack";
			// 
			// toolStripTextBox1
			// 
			this.toolStripTextBox1.AutoSize = false;
			this.toolStripTextBox1.Name = "toolStripTextBox1";
			this.toolStripTextBox1.Size = new System.Drawing.Size(120, 25);
			this.toolStripTextBox1.TextBox.MinimumSize = new System.Drawing.Size(120, 0);
			this.toolStripTextBox1.ToolTipText = "Add to watch list";
			// 
			// CommandLineLabel
			// 
			this.CommandLineLabel.Name = "CommandLineLabel";
			this.CommandLineLabel.Text = "Arguments:";
			// 
			// CommandLineText
			// 
			this.CommandLineText.AutoSize = false;
			this.CommandLineText.Name = "CommandLineText";
			this.CommandLineText.Size = new System.Drawing.Size(160, 25);
			this.CommandLineText.TextBox.MinimumSize = new System.Drawing.Size(160, 0);
			this.CommandLineText.ToolTipText = "Command line arguments for the program";
			// 
			// contextMenuStrip1
			// 
			this.contextMenuStrip1.Items.AddRange(new System.Windows.Forms.ToolStripItem[] {
			this.removeTabToolStripMenuItem});
			this.contextMenuStrip1.Name = "contextMenuStrip1";
			this.contextMenuStrip1.Size = new System.Drawing.Size(138, 26);
			// 
			// removeTabToolStripMenuItem
			// 
			this.removeTabToolStripMenuItem.Name = "removeTabToolStripMenuItem";
			this.removeTabToolStripMenuItem.Size = new System.Drawing.Size(137, 22);
			this.removeTabToolStripMenuItem.Text = "Remove Tab";
			// 
			// splitConsole
			// 
			this.splitConsole.Dock = System.Windows.Forms.DockStyle.Fill;
			this.splitConsole.Location = new System.Drawing.Point(0, 49);
			this.splitConsole.Name = "splitConsole";
			this.splitConsole.Orientation = System.Windows.Forms.Orientation.Horizontal;
			// 
			// splitConsole.Panel1
			// 
			this.splitConsole.Panel1.Controls.Add(this.splitEditorAndProj);
			// 
			// splitConsole.Panel2
			// 
			this.splitConsole.Panel2.Controls.Add(this.splitCnslExp);
			this.splitConsole.Size = new System.Drawing.Size(1008, 681);
			this.splitConsole.SplitterDistance = 540;
			this.splitConsole.TabIndex = 2;
			this.splitConsole.SplitterMoving += new System.Windows.Forms.SplitterCancelEventHandler(this.splitConsole_Moving);
			this.splitConsole.SplitterMoved += new System.Windows.Forms.SplitterEventHandler(this.splitConsole_Moved);
			// 
			// splitEditorAndProj
			// 
			this.splitEditorAndProj.Dock = System.Windows.Forms.DockStyle.Fill;
			this.splitEditorAndProj.FixedPanel = System.Windows.Forms.FixedPanel.Panel1;
			this.splitEditorAndProj.Location = new System.Drawing.Point(0, 0);
			this.splitEditorAndProj.Name = "splitEditorAndProj";
			// 
			// splitEditorAndProj.Panel2
			// 
			this.splitEditorAndProj.Panel2.Controls.Add(this.splitEditAndObj);
			this.splitEditorAndProj.Size = new System.Drawing.Size(1008, 540);
			this.splitEditorAndProj.SplitterDistance = 30;
			this.splitEditorAndProj.TabIndex = 0;
			this.splitEditorAndProj.SplitterMoving += new System.Windows.Forms.SplitterCancelEventHandler(this.splitEditorAndProj_SplitterMoving);
			this.splitEditorAndProj.SplitterMoved += new System.Windows.Forms.SplitterEventHandler(this.splitEditAndProj_splitterMoved);
			// 
			// splitEditAndObj
			// 
			this.splitEditAndObj.Dock = System.Windows.Forms.DockStyle.Fill;
			this.splitEditAndObj.Location = new System.Drawing.Point(0, 0);
			this.splitEditAndObj.Name = "splitEditAndObj";
			this.splitEditAndObj.Size = new System.Drawing.Size(974, 540);
			this.splitEditAndObj.SplitterDistance = 487;
			this.splitEditAndObj.TabIndex = 0;
			this.splitEditAndObj.SplitterMoving += new System.Windows.Forms.SplitterCancelEventHandler(this.splitEditAndObj_SplitterMoving);
			this.splitEditAndObj.SplitterMoved += new System.Windows.Forms.SplitterEventHandler(this.splitEditAndObj_SplitterMoved);
			this.splitEditAndObj.Panel2.MouseEnter += new System.EventHandler(this.splitEditAndObj_Panel2_MouseEnter);
			// 
			// splitCnslExp
			// 
			this.splitCnslExp.Dock = System.Windows.Forms.DockStyle.Fill;
			this.splitCnslExp.Location = new System.Drawing.Point(0, 0);
			this.splitCnslExp.Name = "splitCnslExp";
			this.splitCnslExp.Panel2Collapsed = true;
			this.splitCnslExp.Size = new System.Drawing.Size(1008, 137);
			this.splitCnslExp.SplitterDistance = 300;
			this.splitCnslExp.TabIndex = 0;
			// 
			// Form1
			// 
			this.AutoScaleDimensions = new System.Drawing.SizeF(6F, 13F);
			this.AutoScaleMode = System.Windows.Forms.AutoScaleMode.Font;
			this.ClientSize = new System.Drawing.Size(1008, 730);
			this.Controls.Add(this.splitConsole);
			this.Controls.Add(this.toolStrip1);
			this.Controls.Add(this.menuStrip1);
			this.MainMenuStrip = this.menuStrip1;
			this.Name = "Form1";
			this.Text = "Form1";
			this.Load += new System.EventHandler(this.Form1_Load);
			this.Shown += new System.EventHandler(this.Form1_Shown);
			this.FormClosing += new System.Windows.Forms.FormClosingEventHandler(this.Form1_FormClosing);
			this.FormClosed += new System.Windows.Forms.FormClosedEventHandler(this.Form1_FormClosed);
			this.ResizeBegin += new System.EventHandler(this.Form1_ResizeBegin);
			this.ResizeEnd += new System.EventHandler(this.Form1_ResizeEnd);
			this.SizeChanged += new System.EventHandler(this.Form1_SizeChanged);
			this.Resize += new System.EventHandler(this.Form1_Resize);
			this.menuStrip1.ResumeLayout(false);
			this.menuStrip1.PerformLayout();
			this.toolStrip1.ResumeLayout(false);
			this.toolStrip1.PerformLayout();
			this.contextMenuStrip1.ResumeLayout(false);
			this.splitConsole.Panel1.ResumeLayout(false);
			this.splitConsole.Panel2.ResumeLayout(false);
			this.splitConsole.ResumeLayout(false);
			this.splitEditorAndProj.Panel2.ResumeLayout(false);
			this.splitEditorAndProj.ResumeLayout(false);
			this.splitEditAndObj.ResumeLayout(false);
			this.splitCnslExp.ResumeLayout(false);
			this.ResumeLayout(false);
			this.PerformLayout();
		}

		private System.Windows.Forms.MenuStrip menuStrip1;
		private System.Windows.Forms.ToolStripMenuItem fileToolStripMenuItem;
		private System.Windows.Forms.ToolStripMenuItem newProjectToolStripMenuItem;
		private System.Windows.Forms.ToolStripMenuItem openProjectToolStripMenuItem;
		private System.Windows.Forms.ToolStripMenuItem closeProjectToolStripMenuItem;
		private System.Windows.Forms.ToolStripSeparator fileSeparator1;
		private System.Windows.Forms.ToolStripMenuItem newFileToolStripMenuItem;
		private System.Windows.Forms.ToolStripMenuItem openFileToolStripMenuItem;
		private System.Windows.Forms.ToolStripSeparator fileSeparator2;
		private System.Windows.Forms.ToolStripMenuItem saveToolStripMenuItem;
		private System.Windows.Forms.ToolStripMenuItem saveAsToolStripMenuItem;
		private System.Windows.Forms.ToolStripMenuItem saveAllToolStripMenuItem;
		private System.Windows.Forms.ToolStripMenuItem saveProjectAsToolStripMenuItem;
		private System.Windows.Forms.ToolStripSeparator fileSeparator3;
		private System.Windows.Forms.ToolStripMenuItem importToolStripMenuItem;
		private System.Windows.Forms.ToolStripSeparator fileSeparator4;
		/// <summary>The File menu's list of recent projects (AddRecentProjectsToFileStrip fills it).</summary>
		public System.Windows.Forms.ToolStripMenuItem recentProjectsToolStripMenuItem;
		private System.Windows.Forms.ToolStripSeparator fileSeparator5;
		private System.Windows.Forms.ToolStripMenuItem exitToolStripMenuItem;
		private System.Windows.Forms.ToolStripMenuItem editToolStripMenuItem;
		private System.Windows.Forms.ToolStripMenuItem findToolStripMenuItem;
		private System.Windows.Forms.ToolStripMenuItem replaceToolStripMenuItem;
		private System.Windows.Forms.ToolStripMenuItem goToLineToolStripMenuItem;
		private System.Windows.Forms.ToolStripSeparator editSeparator1;
		private System.Windows.Forms.ToolStripMenuItem commentToolStripMenuItem;
		private System.Windows.Forms.ToolStripMenuItem uncommentToolStripMenuItem;
		private System.Windows.Forms.ToolStripMenuItem projectToolStripMenuItem;
		private System.Windows.Forms.ToolStripMenuItem addNewSourceToolStripMenuItem;
		private System.Windows.Forms.ToolStripMenuItem addExistingSourceToolStripMenuItem;
		private System.Windows.Forms.ToolStripSeparator projectSeparator1;
		private System.Windows.Forms.ToolStripMenuItem projectSettingsToolStripMenuItem;
		private System.Windows.Forms.ToolStripMenuItem debugToolStripMenuItem;
		private System.Windows.Forms.ToolStripMenuItem runToolStripMenuItem;
		private System.Windows.Forms.ToolStripMenuItem restartToolStripMenuItem;
		private System.Windows.Forms.ToolStripMenuItem stopToolStripMenuItem;
		private System.Windows.Forms.ToolStripSeparator debugSeparator1;
		private System.Windows.Forms.ToolStripMenuItem stepOverToolStripMenuItem;
		private System.Windows.Forms.ToolStripMenuItem stepIntoToolStripMenuItem;
		private System.Windows.Forms.ToolStripMenuItem stepOutToolStripMenuItem;
		private System.Windows.Forms.ToolStripMenuItem breakToolStripMenuItem;
		private System.Windows.Forms.ToolStripSeparator debugSeparator2;
		private System.Windows.Forms.ToolStripMenuItem toggleBreakpointToolStripMenuItem;
		private System.Windows.Forms.ToolStripMenuItem viewToolStripMenuItem;
		private System.Windows.Forms.ToolStripMenuItem popOutObjectViewToolStripMenuItem;
		private System.Windows.Forms.ToolStripMenuItem stackMeterToolStripMenuItem;
		private System.Windows.Forms.ToolStripMenuItem toolsToolStripMenuItem;
		private System.Windows.Forms.ToolStripMenuItem preferencesToolStripMenuItem;
		private System.Windows.Forms.ToolStripMenuItem helpToolStripMenuItem;
		private System.Windows.Forms.ToolStripMenuItem feedbackToolStripMenuItem;
		private System.Windows.Forms.ToolStripMenuItem aboutToolStripMenuItem;
		public System.Windows.Forms.ToolStrip toolStrip1;
		private System.Windows.Forms.ToolStripButton newFileToolStripButton;
		private System.Windows.Forms.ToolStripButton openFileToolStripButton;
		private System.Windows.Forms.ToolStripButton saveToolStripButton;
		private System.Windows.Forms.ToolStripButton saveAllToolStripButton;
		private System.Windows.Forms.ToolStripSeparator toolStripSeparator1;
		private System.Windows.Forms.ToolStripButton openProjectToolStripButton;
		private System.Windows.Forms.ToolStripButton closeProjectToolStripButton;
		private System.Windows.Forms.ToolStripSeparator toolStripSeparator2;
		private System.Windows.Forms.ToolStripButton commentToolStripButton;
		private System.Windows.Forms.ToolStripButton uncommentToolStripButton;
		private System.Windows.Forms.ToolStripSeparator toolStripSeparator3;
		public System.Windows.Forms.ToolStripButton runToolStripButton;
		private System.Windows.Forms.ToolStripButton restartToolStripButton;
		private System.Windows.Forms.ToolStripButton stopToolStripButton;
		private System.Windows.Forms.ToolStripSeparator toolStripSeparator4;
		private System.Windows.Forms.ToolStripButton stepOverToolStripButton;
		private System.Windows.Forms.ToolStripButton stepIntoToolStripButton;
		private System.Windows.Forms.ToolStripButton stepOutToolStripButton;
		private System.Windows.Forms.ToolStripButton breakToolStripButton;
		private System.Windows.Forms.ToolStripSeparator toolStripSeparator5;
		public System.Windows.Forms.ToolStripButton popOutToolStripButton;
		private System.Windows.Forms.ToolStripButton stackMeterToolStripButton;
		public System.Windows.Forms.ToolStripSeparator toolStripSeparator6;
		public System.Windows.Forms.ToolStripDropDownButton MemViewDropDownButton;
		public System.Windows.Forms.ToolStripComboBox cmbFunctionList;
		public System.Windows.Forms.ToolStripTextBox toolStripTextBox1;
		private System.Windows.Forms.ToolStripSeparator toolStripSeparator7;
		private System.Windows.Forms.ToolStripLabel CommandLineLabel;
		public System.Windows.Forms.ToolStripTextBox CommandLineText;
		private System.Windows.Forms.ContextMenuStrip contextMenuStrip1;
		private System.Windows.Forms.ToolStripMenuItem removeTabToolStripMenuItem;
		private System.Windows.Forms.SplitContainer splitConsole;
		public System.Windows.Forms.SplitContainer splitEditorAndProj;
		private System.Windows.Forms.SplitContainer splitEditAndObj;
		public System.Windows.Forms.SplitContainer splitCnslExp;
	}
}
