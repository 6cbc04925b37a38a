/*
 * Keeps a list of TabInfo records that runs parallel, by position, to the pages of a ScintillaTab
 * control, and offers bounds-checked lookups by index or file name. New tabs go in at the front of
 * both the control's page collection and the list, so index 0 holds the newest tab. File contents
 * are read from disk and pushed into a tab's Scintilla window through messages sent via the parent
 * form, after which the save point and undo history are reset. Removing a tab offers to save
 * unsaved edits, resizes the tab items to fit the widest title, and adds an untitled tab when one
 * entry is left. Most methods catch and log exceptions instead of passing them on.
 */
#define VERSION
using System;
using System.Collections.Generic;
using System.IO;
using System.Drawing;
using System.Windows.Forms;
using System.Drawing.Drawing2D;
using System.Reflection;
using System.Text;
using System.Diagnostics.CodeAnalysis;

using Npp;
namespace TelnoNia {
#region TabControlManager
	public class TabControlManager {
		#region Fields
			public ScintillaTab			    ScinTab_;
			/// <summary>
			/// Entry i describes page i of ScinTab_; every index-based lookup below relies on that
			/// match.
			/// </summary>
			public List<TabInfo>			TabInfoL_ = new List<TabInfo>();
			public ContextMenuStrip         conMenuStrip_;
			/// <summary>
			/// Must be set before InitializeTabView, PopulateTab or RemoveTab run, since they call
			/// into it without a null check.
			/// </summary>
			public Form1                    Parent_;
			static int			            Counter_;
		#endregion
		#region Constructor/Destructor
			public TabControlManager(Boolean IsTop) {
				ScinTab_ = new ScintillaTab(IsTop);
			}
		#endregion
		#region IsDirtyAt 
			public bool IsDirtyAt(int idx) {
			    // An out-of-range index reads as clean, so callers looping over indices never
			    // prompt for a missing tab.
			    if (idx < 0 || idx >= TabInfoL_.Count)
				    return false;

				return TabInfoL_[idx].TabPage_.Dirty_;
			}
		#endregion
		#region GetTabInfoXX 
			/// <summary>
			/// Exact, case-sensitive match on the first entry found; passing null matches an
			/// untitled entry, whose FileName_ is null.
			/// </summary>
			public TabInfo GetTabInfoForFile(string fileName) {
				try {
					foreach (TabInfo p in TabInfoL_) {
						if (fileName == p.FileName_)
							return p;
					}
				} catch (Exception e) {
					LogComponent.logCritical(e, MethodBase.GetCurrentMethod().ToString());
					LogComponent.logStack(e);
				}
				return null;
			}

			public TabInfo GetTabInfoAt(int idx) {
			    if (idx < 0 || idx >= TabInfoL_.Count)
				    return null;

				return TabInfoL_[idx];
			}

			public int GetSelectedTabIndex() {
				return ScinTab_.SelectedIndex;
			}
			
			public void SetSelectedTabIndex(int idx) {
			    if (idx >=0 && idx < ScinTab_.TabCount) {
					ScinTab_.SelectedIndex = idx;
				}
			}

			public IntPtr GetSelectedScinHandle() {
				try {
					if (ScinTab_.SelectedIndex == -1) 
						return IntPtr.Zero;
					// SelectedIndex is a page index and is used directly on the list, which only
					// works while both are in the same order.
					return TabInfoL_[ScinTab_.SelectedIndex].TabPage_.HwndScin_;
				} catch (Exception e) {
					LogComponent.logCritical(e, MethodBase.GetCurrentMethod().ToString());
					LogComponent.logStack(e);
				}
				return IntPtr.Zero;
			}
			public IntPtr GetScinHandleAt(int idx) {
				try {
					// No bounds check here: a bad index throws, is logged, and the caller gets
					// IntPtr.Zero.
					return TabInfoL_[idx].TabPage_.HwndScin_;
				} catch (Exception e) {
					LogComponent.logCritical(e, MethodBase.GetCurrentMethod().ToString());
					LogComponent.logStack(e);
				}
				return IntPtr.Zero;
			}

			public ScinWin GetSelectedScinWin() {
				try {
					if (ScinTab_.SelectedIndex == -1) 
						return null;
					return TabInfoL_[ScinTab_.SelectedIndex].ScinWin_;
				} catch (Exception e) {
					LogComponent.logCritical(e, MethodBase.GetCurrentMethod().ToString());
					LogComponent.logStack(e);
				}
				return null;
			}
			public ScinWin GetScinWinAt(int idx) {
			    if (idx < 0 || idx >= TabInfoL_.Count)
				    return null;

				return TabInfoL_[idx].ScinWin_;
			}

			public TabPage GetTabPageAt(int idx) {
			    if (idx < 0 || idx >= TabInfoL_.Count)
				    return null;

				return TabInfoL_[idx].TabPage_;
			}

			public string GetFileNameAt(int idx) {
			    if (idx < 0 || idx >= TabInfoL_.Count)
				    return String.Empty;

				return TabInfoL_[idx].FileName_;
			}

			public bool IsUntitled(int idx) {
			    if (idx < 0 || idx >= TabInfoL_.Count)
				    return false;

				return TabInfoL_[idx].Untitled_;
			}

		#endregion
		#region List Sorting/Populating
			/// <summary>
			/// The drop index counts positions in the list with the dragged entry taken out.
			/// Example: A,B,C,D with drag 0 and drop 2 gives B,C,D, then A goes in at 2, giving
			/// B,C,A,D.
			/// </summary>
			public void ReorderTabList(int item_drag_index, int drop_location_index) {
				try {
				    List<TabInfo> tabInfoTemp = new List<TabInfo>();

				    for (int i=0; i<TabInfoL_.Count; i++) {
				        if (i != item_drag_index) {// the dragged object
				            tabInfoTemp.Add(TabInfoL_[i]);
				        }
				    }
				    tabInfoTemp.Insert(drop_location_index, TabInfoL_[item_drag_index]);

				    // The list is only cleared after Insert succeeds, so an out-of-range index
				    // leaves the old order in place.
				    TabInfoL_.Clear();
				    TabInfoL_.AddRange(tabInfoTemp);
				    ScinTab_.IsTop_ = true;
				} catch (Exception e) {
					LogComponent.logCritical(e, MethodBase.GetCurrentMethod().ToString());
					LogComponent.logStack(e);
				}
			}
		#endregion

		#region Parent/Tab Refresh
			public void InvParent() {
				Parent_.Refresh();
				Parent_.TCM_.ScinTab_.Invalidate();
			}
		#endregion

		#region Misc
			/// <summary>
			/// Follows tab order and includes null for untitled entries.
			/// </summary>
			public List<string> GenerateFileList() {
				List<string> lstFiles = new List<string>();
				try {	
					int count = TabInfoL_.Count;
					for (int i=0; i<count; i++) {
						lstFiles.Add(TabInfoL_[i].FileName_);
					}
				} catch (Exception e) {
					LogComponent.logCritical(e, MethodBase.GetCurrentMethod().ToString());
					LogComponent.logStack(e);
				}
				return lstFiles;
			}
			public void SetFileNameAt(string fileName, int idx) {
			    if (idx < 0 || idx >= TabInfoL_.Count)
				    return;

				TabInfoL_[idx].FileName_ = fileName;
			}
		#endregion

		#region Initialize Tabs
			/// <summary>
			/// Starts with a tab that has no Scintilla view shown. Every later tab goes in front of
			/// it, so it ends up as the last page, which RemoveTab never removes.
			/// </summary>
			public void InitializeTabView() {
				try {
					ScinTab_.ContextMenuStrip = conMenuStrip_;
					AddNewTab(true, null, true, false, false);
					int filesOpened = 0;
					int size = Parent_.ConfigSer_.lstTabs_.Count;
					try {
						// Saved paths are walked from last to first because each new tab goes to
						// the front. Saved a,b,c adds c, then b before it, then a, ending in the
						// order a,b,c.
						for (int i=size-1; i>-1; i--) {
							string path = Parent_.ConfigSer_.lstTabs_[i];
							if (File.Exists(path) && path != null && path != "") {
								// Files that the parent's extension check accepts are opened as
								// projects. Any other file gets a plain editor tab.
								if (Parent_.GetFileExtension(path, 0)) {
									Parent_.OpenFile_Project(path);
								} else {
									AddNewTab(true, path, true, true, false);
								}
								filesOpened++;
							}
						}
					} catch (Exception) {
					}
					// Adds an untitled editor tab when no saved file could be opened, so there is
					// always one to type in.
					if (filesOpened == 0) {
						AddNewTab(true, null, true, true, false);
					}
					SetSelectedTabIndex(0);
				} catch (Exception e) {
					LogComponent.logCritical(e, MethodBase.GetCurrentMethod().ToString());
					LogComponent.logStack(e);
				}
			}
			/// <summary>
			/// Only the currently selected page's title is changed, so the new page needs to be the
			/// selected one when this runs. A missing file leaves the tab blank, and any exception
			/// is swallowed without logging.
			/// </summary>
			public unsafe void PopulateTab(TabInfo ti) {
				try {				
					if (ti.Untitled_) {
						// An untitled tab with no Scintilla view gets an empty title.
						ScinTab_.SetSelectedText(ti.ShowScintilla_ ? "(untitled)" : "");
						ScinTab_.SetScinTabBounds((ScinTabPage)ScinTab_.SelectedTab, true);
					}
					else if (File.Exists(ti.FileName_)) {
						SetTabToolTip(ti, ti.FileName_);

						String data = "";
						String file_name = ti.FileName_;
						FileStream fs = new FileStream(file_name, FileMode.Open, FileAccess.Read);
						BinaryReader br = new BinaryReader(fs);
						br.BaseStream.Seek(0, SeekOrigin.Begin);
						long data_length = fs.Length;
						Byte[] tmp_data = br.ReadBytes((int)data_length);
						br.Close();
						fs.Close();
						// Bytes are decoded as UTF-8, so accented and other non-ASCII characters
						// reach the editor intact.
						data = Encoding.UTF8.GetString(tmp_data);

						if (TabInfoL_.Count > 0) {
							ScinTab_.SetSelectedText(Parent_.GetFileName(ti.FileName_));
							ScinTab_.SetScinTabBounds((ScinTabPage)ScinTab_.SelectedTab, true);
							// SCI_SETTEXT reads a nul-terminated string, hence the appended "\0".
							// The fixed block pins the byte array so the pointer stays valid while
							// the message is sent.
							fixed (Byte* p = Encoding.UTF8.GetBytes(data + "\0")) {
								Parent_.FormSendMessage(ti.TabPage_.HwndScin_, NppMsg.SCI_SETTEXT, IntPtr.Zero, (IntPtr)p);
							}
							// Marks the loaded text as unmodified, so it is not reported as dirty.
							Parent_.FormSendMessage(ti.TabPage_.HwndScin_, NppMsg.SCI_SETSAVEPOINT, IntPtr.Zero, IntPtr.Zero);
							// Clears undo history so the load itself can't be undone, then turns
							// undo recording on for the user's edits.
							Parent_.FormSendMessage(ti.TabPage_.HwndScin_, NppMsg.SCI_EMPTYUNDOBUFFER, IntPtr.Zero, IntPtr.Zero);
							Parent_.FormSendMessage(ti.TabPage_.HwndScin_, NppMsg.SCI_SETUNDOCOLLECTION, (IntPtr)1, IntPtr.Zero);
						}
					}
				} catch (Exception) {

				}
			}
		#endregion

		#region Unhandled Functions from Parent
			/// <summary>
			/// Every populated tab passes through here, picking up the parent's current theme,
			/// indent guide, completion and folding settings, then any breakpoints recorded for the
			/// file.
			/// </summary>
			public void PopulateScintillaSettings(TabInfo ti) { 
				try {
					Parent_.ScintillaSettings_.SetTheme(Parent_.ScintillaSettings_.CurrentTheme_);
					Parent_.SetScintillaIndentGuide(Parent_.UseIndentGuide_);					
					Parent_.SetScintillaIntellisense(Parent_.ScintillaUseIntelli_);
					Parent_.SetScintillaAutoComplete(Parent_.ScintillaAutoComplete_);
					Parent_.UseFoldVerticalIndicator(Parent_.UseVerticalFoldIndicator_);
					Parent_.UseMarginFold(Parent_.UseFolding_);
					Parent_.ChangeFoldSymbol(Parent_.FoldSymbolIndex_);

					Parent_.AddBreakpointsToFile(ti);
				} catch (Exception e) {
					LogComponent.logCritical(e, MethodBase.GetCurrentMethod().ToString());
					LogComponent.logStack(e);
				}
			}
		#endregion

		#region Move tabs to front
			/// <summary>
			/// The page collection is snapshotted, cleared and rebuilt with the new page first.
			/// That puts the page at index 0, in line with AddAtFrontL putting its entry at the
			/// front of the list.
			/// </summary>
			public void AddAtFront(ScinTabPage tempScinTabPage) {
				try {
					int sizeControls = ScinTab_.Controls.Count;
					Control[] ctlArr = new Control[sizeControls];
					ScinTab_.Controls.CopyTo(ctlArr, 0);
					ScinTab_.Controls.Clear();
					ScinTab_.Controls.Add(tempScinTabPage);
					for (int i=0; i<sizeControls; i++) {
						ScinTab_.Controls.Add(ctlArr[i]);
					}
				} catch (Exception e) {
					LogComponent.logCritical(e, MethodBase.GetCurrentMethod().ToString());
					LogComponent.logStack(e);
				}
			}
			/// <summary>
			/// Mirrors AddAtFront for the list so that page i and entry i keep matching.
			/// </summary>
			public void AddAtFrontL(TabInfo ti) {
				try {
					List<TabInfo> tempList = new List<TabInfo>();
					int sizeTi = TabInfoL_.Count;
					for (int i=0; i<sizeTi; i++) {
						tempList.Add(TabInfoL_[i]);
					}
					TabInfoL_.Clear();
					TabInfoL_.Add(ti);
					for (int i=0; i<sizeTi; i++) {
						TabInfoL_.Add(tempList[i]);
					}
				} catch (Exception e) {
					LogComponent.logCritical(e, MethodBase.GetCurrentMethod().ToString());
					LogComponent.logStack(e);
				}
			}
		#endregion

		#region Main Tab Control
			/// <summary>
			/// The page is always added, but only populate creates a TabInfo. A null fileName makes
			/// the tab untitled. With addBrowser instead, the page hosts a web browser at the
			/// parent's feedback URL.
			/// </summary>
			public void AddNewTab(bool populate, string fileName, bool loading, bool showScintilla, bool addBrowser) {
				try {
					ScinTabPage newTabPage = new ScinTabPage(this);
					newTabPage.BorderStyle = BorderStyle.Fixed3D;
					newTabPage.Margin = new Padding(20);
					if (Parent_ != null) {
						newTabPage.ContextMenuStrip = Parent_.Scintilla_CMS_;
					}

					AddAtFront(newTabPage);

					if (populate) {
						TabInfo tabInfo = new TabInfo();
						tabInfo.TabPage_ = newTabPage;
						tabInfo.ScinWin_ = new ScinWin(newTabPage, showScintilla);
						tabInfo.FileName_ = fileName;
						tabInfo.Untitled_ = (fileName == null);
						tabInfo.ShowScintilla_ = showScintilla;

						SetTabToolTip(tabInfo, fileName);
						// Must come before PopulateTab, which checks that the list is not empty
						// before sending text to the editor.
						AddAtFrontL(tabInfo);
						PopulateTab(tabInfo);
						PopulateScintillaSettings(tabInfo);
					} else if (addBrowser) {
						WebBrowser webBrowser = new WebBrowser();
						webBrowser.Navigate(Parent_.URLFeedback_);
						webBrowser.Dock = DockStyle.Fill;
						newTabPage.Controls.Add(webBrowser);
						newTabPage.Text = "Feedback";
					}
					SetSelectedTabIndex(0);
				} catch (Exception e) {
					LogComponent.logCritical(e, MethodBase.GetCurrentMethod().ToString());
					LogComponent.logStack(e);
				}
			}
			/// <summary>
			/// Tooltip shows the path. If there is none, it reads "Untitled" for editor tabs and
			/// "New Tab" for tabs without a Scintilla view.
			/// </summary>
			public void SetTabToolTip(TabInfo c, string filename) {
				if (c.ShowScintilla_)
					c.TabPage_.ToolTipText = filename == null ? "Untitled" : filename;
				else
					c.TabPage_.ToolTipText = filename == null ? "New Tab" : filename;
			}
			/// <summary>
			/// Changes only the record; the page title and tooltip stay as they are.
			/// </summary>
			public void AdjustTabInfo(TabInfo ti, string fileName, bool showScintilla) {
				ti.FileName_ = fileName;
				ti.Untitled_ = (fileName == null);
				ti.ShowScintilla_ = showScintilla;
			}
		/// <summary>
		/// Yes saves through the parent; No returns without saving. An out-of-range index gives a
		/// null entry, and the exception is logged.
		/// </summary>
		public void SaveDirtyFile(int idx) {
			try {
				TabInfo ti = GetTabInfoAt(idx);
				DialogResult dlgResult = 
						MessageBox.Show("Save changes before closing?", "File Modified: " +
						(ti.Untitled_ ? "(untitled)" : GetFileNameAt(idx)), MessageBoxButtons.YesNo);
				if (dlgResult == DialogResult.Yes) {
					Parent_.SaveTabToFile(idx);
				}
			} catch (Exception e) {
				LogComponent.logCritical(e, MethodBase.GetCurrentMethod().ToString());
				LogComponent.logStack(e);
			}
		}
		/// <summary>
		/// Asks about each dirty tab in turn, from index 0.
		/// </summary>
		public void SaveDirtyFiles() {
			try {
				for (int i=0; i<TabInfoL_.Count; i++) {
					if (IsDirtyAt(i)) {
						SaveDirtyFile(i);
					}
				}
			} catch (Exception e) {
				LogComponent.logCritical(e, MethodBase.GetCurrentMethod().ToString());
				LogComponent.logStack(e);
			}
		}
		
		public void RemoveTab(int intIndexRemove) {
			try {
				if (IsDirtyAt(intIndexRemove)) {
					SaveDirtyFile(intIndexRemove);
				}
				// The last page is never removed, so the tab created first in InitializeTabView
				// stays.
				if (intIndexRemove != ScinTab_.TabCount- 1) {
					TabInfo tabTemp = TabInfoL_[intIndexRemove];
					TabInfoL_.Remove(tabTemp);
					ScinTab_.Controls.RemoveAt(intIndexRemove);
				}
				if (ScinTab_.TabCount > 1) {
					// The width starts from the selected page's title, falls back to the default
					// size if that is under one pixel, then grows to the widest title. Example:
					// titles measuring 40 and 75 give 75 plus RemainingTabSizeWidth, at the
					// default height.
					SizeF newSize = new SizeF(ScinTab_.CalcStringSize(ScinTab_.SelectedTab.Text, 
															ScinTab_.fntTabFont));
					if (newSize.Width < 1f) {
						newSize = ScinTab_.ScinItemSizeDefault;
					}
					foreach (TabInfo ti in TabInfoL_) {
						ScinTabPage tempScinTabTemp = ti.TabPage_;
						SizeF tempSize =ScinTab_.CalcStringSize(tempScinTabTemp.Text, 
															ScinTab_.fntTabFont);
						if (tempSize.Width > newSize.Width)
							newSize = tempSize;
					}
					ScinTab_.ScinItemSize = new Size((int)newSize.Width + ScinTab_.RemainingTabSizeWidth,
														ScinTab_.ScinItemSizeDefault.Height);
				}
				// Moves the selection back off the last page, the one RemoveTab keeps, unless it
				// is the only page.
				if (ScinTab_.SelectedIndex == ScinTab_.TabCount - 1 && ScinTab_.SelectedIndex > 0) {
					SetSelectedTabIndex(ScinTab_.SelectedIndex - 1);
				}
				// One entry left means only the kept last tab remains, so a fresh untitled editor
				// tab is added in front of it.
				if (TabInfoL_.Count == 1) {
					AddNewTab(true, null, false, true, false);
				}
			} catch (Exception e) {
				LogComponent.logCritical(e, MethodBase.GetCurrentMethod().ToString());
				LogComponent.logStack(e);
			}
		}
		#endregion

		#region Miscellaneous
			/// <summary>
			/// Returns the index of the first exact match, or -1.
			/// </summary>
			public int FileListSearch(string FileName) {
			    try {
					int idx = 0;
					foreach (TabInfo t in TabInfoL_) {
						if (t.FileName_ == FileName)
							return idx;
						++idx;
					}
				} catch (Exception e) {
					LogComponent.logCritical(e, MethodBase.GetCurrentMethod().ToString());
					LogComponent.logStack(e);
				}
				return -1;
			}
			/// <summary>
			/// Returns the first untitled tab with no unsaved edits, or -1. The tab created first
			/// in InitializeTabView is also untitled, so it can match.
			/// </summary>
			public int FindUntitledTab() {
				int iOut = -1;
				try {
					int idx = 0;
					foreach (TabInfo t in TabInfoL_) {
						if (t.Untitled_ && !t.TabPage_.Dirty_) {
							return idx;
						}
						++idx;
					}
				} catch (Exception e) {
					LogComponent.logCritical(e, MethodBase.GetCurrentMethod().ToString());
					LogComponent.logStack(e);
				}
				return iOut;
			}
		#endregion

		#region Breakpoints
			/// <summary>
			/// Finds the record by page reference and passes the line to the parent. A page with no
			/// record is ignored.
			/// </summary>
			public void SetBreakpoint(int line, ScinTabPage instance) {
				try {
					TabInfo tabInfo = null;
					foreach (TabInfo ti in TabInfoL_) {
						if (ti.TabPage_ == instance) {
							tabInfo = ti;
							break;
						}
					}
					if (tabInfo != null) {
						Parent_.SetBreakpoint(tabInfo, line);
					}
				} catch (Exception e) {
					LogComponent.logCritical(e, MethodBase.GetCurrentMethod().ToString());
					LogComponent.logStack(e);
				}
			}
			public void UpdateBreakpoints(ScinTabPage instance) {
				try {
					TabInfo tabInfo = null;
					foreach (TabInfo ti in TabInfoL_) {
						if (ti.TabPage_ == instance) {
							tabInfo = ti;
							break;
						}
					}
					if (tabInfo != null) {
						Parent_.UpdateBreakpoints(tabInfo);
					}
				} catch (Exception e) {
					LogComponent.logCritical(e, MethodBase.GetCurrentMethod().ToString());
					LogComponent.logStack(e);
				}
			}
		#endregion
	}
#endregion
}
