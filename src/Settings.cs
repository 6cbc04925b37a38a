using System;
using System.Collections.Generic;
using System.Drawing;
using System.Reflection;
using System.Windows.Forms;

namespace TelnoNia
{
	/// <summary>
	/// Project settings: the twin of Preferences, hosting the pages whose breadcrumbs read
	/// "Settings :: …". The pages write their changes straight to the main window and the project.
	/// </summary>
	public class Settings : SettingsDialog
	{
		public List<UserSettings<Settings>> ProjectSettingsL_ ;

		public Settings(Form1 parent)
		{
			ShowInTaskbar = false ;
			EnableDoubleBuffering() ;
			Parent_ = parent ;
			InitializeComponents() ;
		}

		private void InitializeComponents()
		{
			this.SuspendLayout() ;
			ClientSize = new Size(836,606) ;
			StartPosition = FormStartPosition.CenterScreen ;
			FormBorderStyle = System.Windows.Forms.FormBorderStyle.FixedToolWindow ;
			Text ="Settings" ;
			Name ="Settings" ;

			treeView1 = new TreeView() ;
			treeView1.Location = new Point(15,21) ;
			treeView1.Font = new Font("Microsoft Sans Serif",9.75F,FontStyle.Regular
						,GraphicsUnit.Point,0) ;
			treeView1.Size = new Size(228,533) ;
			treeView1.HideSelection = false ;
			treeView1.AfterSelect += new TreeViewEventHandler(treeView1_AfterSelect);
			Controls.Add(this.treeView1) ;
			Load += new EventHandler(Settings_Load);
			this.ResumeLayout(false) ;
		}

		private void treeView1_AfterSelect(object sender, TreeViewEventArgs e)
		{
			try {
				if (e.Action == TreeViewAction.Collapse) return ;
				// The nodes are in the order of the pages in ProjectSettingsL_.
				foreach(UserSettings<Settings> item_ in ProjectSettingsL_) {
					item_.HideEverything() ;
				}
				ProjectSettingsL_[(int)e.Node.Tag].ShowEverything() ;
			}
			catch(Exception ex) {
				LogComponent.logCritical(ex,MethodBase.GetCurrentMethod().ToString()) ;
				LogComponent.logStack(ex,"") ;
			}
		}

		private void Settings_Load(object sender, EventArgs e)
		{
			try {
				ProjectSettingsL_ = new List<UserSettings<Settings>>() ;
				AddPage(treeView1.Nodes, "General", new GeneralSettings(this)) ;
				TreeNode compiler = AddPage(treeView1.Nodes, "Compiler Options", new CompilerSettings(this)) ;
				AddPage(compiler.Nodes, "Switches", new CompilerSwitchSettings(this)) ;
				TreeNode linker = AddPage(treeView1.Nodes, "Linker Options", new LinkerSettings(this)) ;
				AddPage(linker.Nodes, "External Libraries", new ExternalLibrarySettings(this)) ;
				TreeNode debugger = AddPage(treeView1.Nodes, "Debugger Options", new DebuggerSettings(this)) ;
				AddPage(debugger.Nodes, "Breakpoints", new BreakpointSettings(this)) ;
				treeView1.ExpandAll() ;
				// Selecting the first node raises AfterSelect, which shows the General page.
				treeView1.SelectedNode = treeView1.Nodes[0] ;
			}
			catch(Exception ex) {
				LogComponent.logCritical(ex,MethodBase.GetCurrentMethod().ToString()) ;
				LogComponent.logStack(ex,"") ;
			}
		}

		private TreeNode AddPage(TreeNodeCollection nodes, string text, UserSettings<Settings> page)
		{
			page.HideEverything() ;
			TreeNode node = nodes.Add(text) ;
			node.Tag = ProjectSettingsL_.Count ;
			ProjectSettingsL_.Add(page) ;
			return node ;
		}
	}
}
