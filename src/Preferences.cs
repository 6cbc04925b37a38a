/*
 * Global settings dialog that, on first load, fills a category tree and creates one settings panel
 * per category, then shows only the panel whose tree node is selected. All panels are kept in
 * GlobalSettingsL_ so that a selection can hide every one of them before showing the match.
 * Closing normally hides the form instead of disposing it, so the panels and their edits are kept
 * between openings. Save copies the header and library directory lists into the parent's
 * ConfigSer_, and Cancel puts back the previous color and refreshes.
 */
using System;
using System.Collections.Generic;
using System.Runtime.CompilerServices;
using System.Windows.Forms;
using System.ComponentModel;
using System.Drawing;
using System.IO;
using System.Xml.Serialization;
using Microsoft.Win32;
using System.Reflection;


namespace TelnoNia
{
	public class Preferences : SettingsDialog
	{
		
		public EditorSettings EditorSettings_ ;

		public FontSettings FontSettings_ ;

		public ThemeSettings ThemeSettings_ ;

		public DirectorySettings DirectorySettings_ ;

		public TCEnvironmentSettings TCEnvironmentSettings_ ;

		public ObjectViewSettings ObjViewSettings_ ;

		public ExecutionSettings ExecutionSettings_ ;

		/// <summary>
		/// Filled in Preferences_Load, so it is null until the form has loaded once;
		/// treeView1_AfterSelect walks it to hide all panels.
		/// </summary>
		public List<UserSettings<Preferences>> GlobalSettingsL_ ;
		public int TabSize_ ;
		private Button btnRestore_ = new Button() ;
		private Button btnCancel_ = new Button() ;
		private Button btnSaveClose_ = new Button() ;
		/// <summary>
		/// Parent_ is set last; it is read only by the event handlers.
		/// </summary>
		public Preferences(Form1 parent)
		{
        	ShowInTaskbar = false ;
        	EnableDoubleBuffering() ;
        	InitializeComponents() ;
			Parent_ = parent ;
		}

		/// <summary>
		/// The close is cancelled and the dialog hidden unless the process is shutting down and the
		/// parent also reports its main form closing; only when both hold does the form really
		/// close. TopMost is cleared either way.
		/// </summary>
		private void Preferences_FormClosing(Object sender, FormClosingEventArgs e)
		{
			if (!Environment.HasShutdownStarted || !Parent_.MainClosing_) {
				e.Cancel = true ;
				this.Hide() ;
			}
			TopMost = false ;
		}

		private void btnRestore__Click(System.Object sender, System.EventArgs e)
		{

			TCEnvironmentSettings_.RestoreColors() ;
		}

		/// <summary>
		/// Only CInColor_ is reverted, to the value kept in CInColorOld_, and the panel is
		/// refreshed before the dialog is hidden.
		/// </summary>
		private void btnCancel__Click(System.Object sender, System.EventArgs e)
		{
			try {
				if (TCEnvironmentSettings_ == null) {
					Close() ;
				}

				// canceling color changes
				TCEnvironmentSettings_.CInColor_ = TCEnvironmentSettings_.CInColorOld_ ;
				TCEnvironmentSettings_.PrefRefresh() ;
				Close() ;
			}
			catch(Exception ex) {
				LogComponent.logCritical(ex,MethodBase.GetCurrentMethod().ToString()) ;
				LogComponent.logStack(ex,"") ;
			}

		}


		/// <summary>
		/// Each list is cleared first and refilled from the list view item texts in index order, so
		/// removals made in the dialog carry over and nothing is added twice. If anything throws,
		/// it is logged and Close is skipped, so the dialog stays open.
		/// </summary>
		private void btnSaveClose__Click(System.Object sender, System.EventArgs e)
		{
			try {
				Parent_.ConfigSer_.HeadersDirectories_.Clear() ;
				for (int k = 0;k<DirectorySettings_.HeadersListView_.Items.Count; k++) {
					Parent_.ConfigSer_.HeadersDirectories_.Add(
							DirectorySettings_.HeadersListView_.Items[k].Text) ;
				}
				Parent_.ConfigSer_.LibsDirectories_.Clear() ;
				for (int k = 0;k<DirectorySettings_.LibsListView_.Items.Count; k++) {
					Parent_.ConfigSer_.LibsDirectories_.Add(
							DirectorySettings_.LibsListView_.Items[k].Text) ;
				}

				
				Close() ;
			}
			catch(Exception ex) {
				LogComponent.logCritical(ex,MethodBase.GetCurrentMethod().ToString()) ;
				LogComponent.logStack(ex,"") ;
			}
		}

		private void InitializeComponents()
		{
			this.SuspendLayout() ;
			Size =new Size(844,640) ;
			ClientSize = new Size(836,606) ;
			StartPosition = FormStartPosition.CenterScreen ;
			FormBorderStyle = System.Windows.Forms.FormBorderStyle.FixedToolWindow ;
			Controls.Add(btnCancel_) ;
			Controls.Add(btnRestore_) ;
			Controls.Add(btnSaveClose_) ;
			Text ="Global Settings" ;

			treeView1 = new TreeView() ;
			treeView1.Location = new Point(15,21) ;
			treeView1.Font = new Font("Microsoft Sans Serif",9.75F,FontStyle.Regular
						,GraphicsUnit.Point,0) ;
			treeView1.Name = "treeView1" ;
			treeView1.Size = new Size(228,533) ;
			treeView1.TabIndex = 0 ;
			treeView1.AfterSelect += new TreeViewEventHandler(treeView1_AfterSelect);
			
			Controls.Add(this.treeView1) ;
			Name ="Preferences" ;
			Load += new EventHandler(Preferences_Load);

			this.ResumeLayout(false) ;


			// Buttons are laid out right to left from the bottom-right corner: with the 836x606
			// client area, Cancel sits at (716,561), Save & Close at x 596 and Restore Default at
			// x 476, each 20 pixels apart.
			btnCancel_.Text = "Cancel" ;
			btnCancel_.Size = new Size(100,40) ;
			btnCancel_.Location = new Point(ClientSize.Width - btnCancel_.Size.Width - 20
											,ClientSize.Height - btnCancel_.Size.Height -5) ;
			// The doubled ampersand shows one literal & instead of marking a mnemonic key.
			btnSaveClose_.Text = "Save && Close" ;
			btnSaveClose_.Size = btnCancel_.Size ;
			btnSaveClose_.Location = new Point(btnCancel_.Location.X - 20 - btnCancel_.Size.Width
					,btnCancel_.Location.Y) ;
			btnRestore_.Text = "Restore Default" ;
			btnRestore_.Size = btnCancel_.Size ;
			btnRestore_.Location = new Point(btnSaveClose_.Location.X - 20 - btnSaveClose_.Size.Width
					,btnSaveClose_.Location.Y) ;
			
			treeView1.Visible = true ;
        
			// EventHandlers
			FormClosing += new FormClosingEventHandler(Preferences_FormClosing) ;
			btnRestore_.Click += new EventHandler(btnRestore__Click) ;
			btnCancel_.Click += new EventHandler(btnCancel__Click) ;
			btnSaveClose_.Click += new EventHandler(btnSaveClose__Click) ;

			this.ResumeLayout(false) ;
		}

		/// <summary>
		/// Every panel is hidden first, then the one whose label equals the node text exactly is
		/// shown; a text with no match leaves all panels hidden. TreeViewAction.Collapse is not in
		/// the case list, so a selection made by collapsing changes nothing.
		/// </summary>
		private void treeView1_AfterSelect(object sender, TreeViewEventArgs e)
		{
			try {
				switch(e.Action) {

					case TreeViewAction.Unknown:
					case TreeViewAction.ByKeyboard:
					case TreeViewAction.ByMouse:
					case TreeViewAction.Expand:

						foreach(UserSettings<Preferences> item_ in GlobalSettingsL_) {
							item_.HideEverything() ;
						}
						if (e.Node.Text == "Fonts") {
							FontSettings_.ShowEverything();
						}
						else if (e.Node.Text == "Themes and Colors") {
							ThemeSettings_.ShowEverything() ;
						}
						else if (e.Node.Text == "Editor Settings") {
							EditorSettings_.ShowEverything() ;
						}
						else if (e.Node.Text == "Directory Settings"){
							DirectorySettings_.ShowEverything() ;
						}
						else if (e.Node.Text == "Tenacious C Environment"){
							TCEnvironmentSettings_.ShowColorPanel() ;
						}
						else if (e.Node.Text == "Toolstrip Options"){
							TCEnvironmentSettings_.ShowToolStripPanel() ;
						}
						else if (e.Node.Text == "Object View Settings"){
							ObjViewSettings_.ShowEverything() ;
						}
						else if (e.Node.Text == "Execution Settings"){
							ExecutionSettings_.ShowEverything() ;
						}
						break ;
				}
			}
			catch(Exception ex) {
				LogComponent.logCritical(ex,MethodBase.GetCurrentMethod().ToString()) ;
				LogComponent.logStack(ex,"") ;
			}
		}

		/// <summary>
		/// Runs before the form is first shown; because closing only hides the form, the tree and
		/// panels built here are reused afterwards.
		/// </summary>
		private void Preferences_Load(object sender, EventArgs e)
		{
			try {
				treeView1.Nodes.Add("Editor Settings") ;
				treeView1.Nodes[0].Nodes.Add("Fonts") ;
				treeView1.Nodes[0].Nodes.Add("Themes and Colors") ;
				treeView1.Nodes.Add("Directory Settings") ;
				treeView1.Nodes.Add("Tenacious C Environment") ;
				treeView1.Nodes.Add("Object View Settings") ;
				treeView1.Nodes.Add("Execution Settings") ;

				// highlight selected node when we lose focus of tree
				treeView1.HideSelection = false ;

				
				EditorSettings_ = new EditorSettings(this) ;
				FontSettings_ = new FontSettings(this) ;
				ThemeSettings_ = new ThemeSettings(this) ;
				DirectorySettings_ = new DirectorySettings(this) ;
				TCEnvironmentSettings_ = new TCEnvironmentSettings(this) ;
				ObjViewSettings_ = new ObjectViewSettings(this) ;
				ExecutionSettings_ = new ExecutionSettings(this) ;
				// order does not matter
				GlobalSettingsL_ = new List<UserSettings<Preferences>>() ;
				GlobalSettingsL_.Add(EditorSettings_) ;
				GlobalSettingsL_.Add(FontSettings_) ;
				GlobalSettingsL_.Add(ThemeSettings_) ;
				GlobalSettingsL_.Add(DirectorySettings_) ;
				GlobalSettingsL_.Add(TCEnvironmentSettings_) ;
				GlobalSettingsL_.Add(ObjViewSettings_) ;	
				GlobalSettingsL_.Add(ExecutionSettings_) ;

				// All panels start hidden, so only the one picked by the selection below becomes
				// visible.
				foreach(UserSettings<Preferences> item_ in GlobalSettingsL_) {
					item_.HideEverything() ;
				}
				// Setting the selection from code raises AfterSelect with TreeViewAction.Unknown,
				// which the handler accepts, so the Editor Settings panel is shown as the dialog
				// opens.
				treeView1.SelectedNode = treeView1.Nodes[0] ;
			}
			catch(Exception ex) {
				LogComponent.logCritical(ex,MethodBase.GetCurrentMethod().ToString()) ;
				LogComponent.logStack(ex,"") ;
			}
		}

	}
}
