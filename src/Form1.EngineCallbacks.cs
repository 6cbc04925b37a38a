/*
 * Decodes symbol data that the execution engine passes as raw byte buffers and rebuilds each
 * object view's globals or stack list from it, then marshals every UI change onto the form's
 * thread through Invoke. For each executed line, YaccCallback locks drawing, refills the lists,
 * lets the views finish, moves the highlight to the new file and line, then unlocks. The
 * constructor and Load handler read the configuration, check the license and build the object view
 * forms. They also start the timers and store the engine callback delegates. The layout events
 * funnel into ResizeEditor, and a helper pair keeps the recent-projects list ordered newest first.
 */
using QlmLicenseLib;
using System;
using System.Collections.Generic;
using System.ComponentModel;
using System.Drawing;
using System.IO;
using System.IO.Pipes;
using System.Linq;
using System.Reflection;
using System.Runtime.Serialization.Formatters.Binary;
using System.Threading;
using System.Windows.Forms;
using System.Xml.Serialization;

namespace TelnoNia {
	/// <summary>
	/// Description of Form1.
	/// </summary>
	public partial class Form1 : Form {
		
		/// <summary>
		/// Reads one symbol record in a fixed field order, and each Build call advances ptr past
		/// what it consumed, so this order must match the producer's layout byte for byte. Flag
		/// bytes map nonzero to true. The call-stack position is one byte reinterpreted as sbyte,
		/// so 0xFF becomes -1. The caller must pass a fresh SymbolData, because dimension sizes are
		/// appended to NumElems_ rather than replacing it.
		/// </summary>
		private unsafe void ParseSymbolData(BitReader br, SymbolData sd, ref byte* ptr) {
			sd.Symbol_ = br.BuildString(ref ptr);
			sd.FunctionScope_ = br.BuildString(ref ptr);
			sd.Active_ = br.Build1(ref ptr) == 0 ? false : true;
			sd.IsFunction_ = br.Build1(ref ptr) == 0 ? false : true;
			sd.CallstackPos_ = (sbyte)br.Build1(ref ptr);
			sd.ValType_ = br.Build4(ref ptr);
			sd.IndirLevel_ = br.Build1(ref ptr);
			sd.NumDims_ = br.Build1(ref ptr);
			// NumDims_ sets how many 4-byte element counts follow; for example, a value of 2 reads
			// two counts before the address field, and 0 reads none.
			for (int i = 0; i < sd.NumDims_; ++i) {
				uint n = (uint)br.Build4(ref ptr);
				sd.NumElems_.Add(n);
			}
			sd.Address_ = (uint)br.Build4(ref ptr);
			sd.Bitpos_ = br.Build4(ref ptr);
			sd.Bitsize_ = br.Build4(ref ptr);
			sd.IsPtr_ = br.Build1(ref ptr) == 0 ? false : true;
			sd.IsArr_ = br.Build1(ref ptr) == 0 ? false : true;
			return;
		}
		//locks window so that thread doesn't freak out.
		
		private void LockWindow() {
			MethodInvoker mi;
			if (this.InvokeRequired) {
				mi = delegate() {
					LockWindowUpdate(ObjFormManager_.GetCurrentForm().Handle);
				};
				this.Invoke(mi);
			}
			else {
				LockWindowUpdate(ObjFormManager_.GetCurrentForm().Handle);
			}
			return;
		}
		/// <summary>
		/// Releases the drawing lock by passing IntPtr.Zero, then shows the current object form.
		/// Both steps run on the UI thread in that order, so the form is shown only after drawing
		/// is re-enabled.
		/// </summary>
		private void UnlockWindow() {
			MethodInvoker mi;
			if (this.InvokeRequired) {
				mi = delegate() {
					LockWindowUpdate(IntPtr.Zero);
				};
				this.Invoke(mi);
				mi = delegate() {
					ObjFormManager_.GetCurrentForm().Show();
				};
				this.Invoke(mi);
			}
			else {
				LockWindowUpdate(IntPtr.Zero);
				ObjFormManager_.GetCurrentForm().Show();
			}
			return;
		}
		/// <summary>
		/// Runs SetSourceFile on the UI thread when called from another thread, and directly
		/// otherwise.
		/// </summary>
		private void SetSourceF(string s) {
			if (this.InvokeRequired) {
				MethodInvoker mi = delegate() {
					SetSourceFile(s);
				};
				this.Invoke(mi);
			}
			else {
				SetSourceFile(s);
			}
			return;
		}
		/// <summary>
		/// A line of -1 means no line is highlighted, so nothing is sent to the editor. When b is
		/// true the marker takes the step-back colour and alpha from the current editor settings;
		/// when false the line's marker is removed.
		/// </summary>
		private void Highlight(bool b, int line) {
			MethodInvoker mi;
			if (line == -1)
				return;
			if (b) {
				if (this.InvokeRequired) {
					mi = delegate() {
						HighlightLine(line, (uint)ScintillaSettings_.CurrentScintillaSettings_.MarkerStepBackRGB_, ScintillaSettings_.CurrentScintillaSettings_.MarkerAlpha_);
					};
					this.Invoke(mi);
				}
				else {
					HighlightLine(line, (uint)ScintillaSettings_.CurrentScintillaSettings_.MarkerStepBackRGB_, ScintillaSettings_.CurrentScintillaSettings_.MarkerAlpha_);
				}
			}
			else {
				if (this.InvokeRequired) {
					mi = delegate() {
						UnHighlightLine(line);
					};
					this.Invoke(mi);
				}
				else {
					UnHighlightLine(line);
				}
			}
		}
		//==================================================
		public unsafe void GlobalsCallback(byte* buf, int bufLen) {
			foreach (var obj in ObjFormManager_.ObjFormLst_) {
				// The pointer and reader start over for each form because parsing consumes the
				// buffer; reusing them would leave later forms with nothing to read.
				byte* ptr = buf;
				BitReader br = new BitReader();
				br.LoadStream(ptr, bufLen);
				obj.GlobalsQ_ = new List<SymbolData>();
				while (!br.Done()) {
					SymbolData sd = new SymbolData();
					ParseSymbolData(br, sd, ref ptr);
					sd.IsGlobal_ = true;
					AddSymbolData(obj, GetElementList(obj, sd), sd, false, br, ref obj.GlobalsQ_);
				}
			}
		}
		/// <summary>
		/// Lets the object views finalize after their lists are rebuilt, always on the UI thread.
		/// </summary>
		private void FinishCallback() {
			if (this.InvokeRequired) {
				MethodInvoker mi = delegate () {
					ObjView_FinishCallback();
				};
				Invoke(mi);
			}
			else {
				ObjView_FinishCallback();
			}
			return;
		}
		/// <summary>
		/// Handles one executed line. The buffer holds a 4-byte line number and a source path,
		/// followed by symbol records until the reader is done. A null buffer with length -1
		/// signals the end of the run instead.
		/// </summary>
		public unsafe void YaccCallback(byte* buf, int bufLen) {
			LockWindow();
			List<SymbolData> l = new List<SymbolData>();
			// The window was already locked above, so the end-of-run path must unlock it too; it
			// also clears executingLine so the next run starts with no stale highlight.
			if (buf == null && bufLen == -1) {
				//done executing.
				executingLine = -1;
				IsRunning_ = false;
				UnlockWindow();
				return;
			}
			byte* ptr = buf;
			BitReader br = new BitReader();
			br.LoadStream(ptr, bufLen);
			int num = br.Build4(ref ptr) - 1;
			string s = br.BuildString(ref ptr);
			// Double slashes are collapsed first so that each becomes one separator of this
			// system. For example, on Windows "src//a/b.c" becomes "src\a\b.c".
			s = s.Replace(@"//", @"/");
			s = s.Replace("/", Path.DirectorySeparatorChar.ToString());
			// Each form parses its own pass over the whole buffer, so the header fields must be
			// read again and thrown away before the records start.
			foreach (var obj in ObjFormManager_.ObjFormLst_) {
				byte* p = buf;
				br = new BitReader();
				br.LoadStream(p, bufLen);
				//skip the line num and source path for each buffer passed into CallBack.
				br.Build4(ref p);
				br.BuildString(ref p);
				obj.SdQ_ = new List<SymbolData>();
				while (!br.Done()) {
					//add local variables from function scope into stack view, entering into appropriate functions.
					SymbolData sd = new SymbolData();
					// The line number is set before parsing because ParseSymbolData does not touch
					// LineNo_.
					sd.LineNo_ = num;
					ParseSymbolData(br, sd, ref p);
					AddSymbolData(obj, GetElementList(obj, sd), sd, false, br, ref obj.SdQ_);
				}
			}
			// The steps after the lists are rebuilt run in order: views finish, the old marker is
			// removed, the file is shown, and the new line is highlighted and remembered for the
			// next callback's removal.
			FinishCallback();
			if (executingLine != -1) {
				Highlight(false, executingLine);
			}
			SetSourceF(s);
			Highlight(true, num);
			executingLine = num;
			UnlockWindow();
			// The wait cursor is set after unlocking, on the callback's thread.
			Cursor.Current = Cursors.WaitCursor;
		}
		/// <summary>
		/// Builds indented text from the ControlAry entry at TokenCode. The first line gets one
		/// leading space and later lines get FirstIndexOfKeyword spaces, with each line ending in a
		/// newline. For example, "if(x)\n{\n}" with index 4 gives " if(x)\n    {\n    }\n". A
		/// negative index makes PadLeft throw ArgumentOutOfRangeException.
		/// </summary>
		private string ControlFill(int TokenCode, int FirstIndexOfKeyword) {
			string s1 = ControlAry[TokenCode];
			string pad1 = "";
			string[] s2;
			string txt = "";
			string intro;
			char[] c1 = { '\n'};
			int count = 0;
			s2 = s1.Split(c1);
			//pad by first index of keyword.
			pad1 = pad1.PadLeft(FirstIndexOfKeyword, ' ');
			foreach (string ss in s2) {
				if (count == 0)
					intro = ss.Insert(0, " ");
				else
					intro = ss.Insert(0, pad1);
				txt += intro;
				txt += "\n";
				count++;
			}
			s1 = s1.Insert(1, pad1);
			return txt;
		}
		/// <summary>
		/// Returns tabSpace spaces; 4 gives four spaces and 0 gives an empty string, while a
		/// negative count throws from PadLeft.
		/// </summary>
		private string TabSpacing(int tabSpace) {
			string spacing = "";
			spacing = spacing.PadLeft(tabSpace, ' ');
			return spacing;
		}

		/*** 
		 * 
		 * get/set
		 * 
		 **/
		public SplitContainer splitConsole_ {
			get { return splitConsole;}
			set { splitConsole = value; }
		}
		public SplitContainer splitEditAndObj_ {
			get { return splitEditAndObj; }
			set { splitEditAndObj = value; }
		}
		//ObjectView user control instance.
		
		public ContextMenuStrip ObjView_CMS_Normal_ = new ContextMenuStrip();
		public ContextMenuStrip ObjView_CMS_LL_ = new ContextMenuStrip();
		public ContextMenuStrip ObjView_CMS_StringLits_ = new ContextMenuStrip();
		public ContextMenuStrip ObjView_CMS_VerticalString = new ContextMenuStrip();
		public ContextMenuStrip ObjView_CMS_DynMem_ = new ContextMenuStrip();
		public ContextMenuStrip ObjView_CMS_Stack_ = new ContextMenuStrip();
		public ContextMenuStrip ObjView_CMS_Globals_ = new ContextMenuStrip();
		public ContextMenuStrip ObjView_CMS_Watch_ = new ContextMenuStrip();

		//scintilla context menu.
		public ContextMenuStrip Scintilla_CMS_ = new ContextMenuStrip();
		public ContextMenuStrip CDecl_CMS_ = new ContextMenuStrip();

		//string literals context menu handlers - ONLY SHOW WHEN ARRAY/MORE THAN 1 CHAR.
		public ToolStripSeparator StringLitSepElementsHorizontal_ = new ToolStripSeparator();

		public QlmLicense QLMLicense_ = new QlmLicense();
		public string CommunicationEncryptionKey_ = "COMMUNICATION_ENCRYPTION_KEY";
		public string PersistenceKey_ = "PERSISTENCE_KEY";
		public string EncryptionKey_ = "ENCRYPTION_KEY";
		public string ActivationKey_ = "";
		public string ServerSite_ = "http://quicklicensemanager.com/vendor/qlm/qlmservice.asmx";
		public int ProductID_ = 3;
		public int ProductMajor_ = 1;
		/// <summary>
		/// Taken from the machine name once, when the form is constructed.
		/// </summary>
		public string ComputerID_ = Environment.MachineName;
		public string LicFileName = "TCLic.txt";
		public ImageList TenaciousCImageList_ = new ImageList();

		/// <summary>
		/// Index of the highlighted executing line, or -1 when none; YaccCallback sets it and uses
		/// it to remove the previous marker.
		/// </summary>
		int executingLine = -1;
		public string TenaciousCName = "TENACIOUS C!";
		public int Version = 1;
		public TenCLic tcLIC = new TenCLic();
		public bool IsProfEdition_ = true;
		//licence messages.;
		public string BuyNowExpiredDisplay_ = "This copy of Tenacious C has expired and will now run as an evaluation. To gain access to all features of Tenacious C, click on the 'Buy Now' button below to renew your version of Tenacious C from www.vendor-site.example";
		public string BuyNowEvalDisplay_ = "This copy of Tenacious C is an evaluation copy. To gain access to all features of Tenacious C, click on the 'Buy Now' button below to purchase Tenacious C from www.vendor-site.example";
		public string BuyNowEvalLines_ = "This copy of Tenacious C is an evaluation copy and can only compile 50 or less lines. Click on the 'Buy Now' button below to purchase Tenacious C from www.vendor-site.example";
		public string BuyNowEvalSources_ = "This copy of Tenacious C is an evaluation copy and can only compile 1 source file. Click on the 'Buy Now' button below to purchase Tenacious C from www.vendor-site.example";
		public string BuyNowLiteLines_ = "This copy of Tenacious C is the Lite Edition and can only compile 5000 or less lines. Click on the 'Buy Now' button below to purchase Tenacious C Full from www.vendor-site.example";

		//Project window
		//Form1 contains TCM, ProjWin (which contains its own TCM and projectscinwindow)
		//

		//SCint Editor stuff.
		public System.Windows.Forms.Form frmEditor = new Form();
		public CInsideMessageWindow CInMessage_ = new CInsideMessageWindow();
		public ToolTip Form1ToolTip_ = new ToolTip();
		public Feedback frmFeedback_ = new Feedback();

		public TabControlManager TCM_ = new TabControlManager(true);
		public ProjectWindow ProjWin_ = new ProjectWindow();
		public ProjectSettings ProjectSettings_ = new ProjectSettings();
		public TabUserMessages TabUserMessages_ = new TabUserMessages();

		/// <summary>
		/// Five object view forms, each built with its view type and the hint text shown to the
		/// user.
		/// </summary>
		public ObjForm frmObjectView = new ObjForm(ObjectViewType.LOCALS, "Use the combobox above to navigate the stack.");
		public ObjForm frmObjectView2 = new ObjForm(ObjectViewType.EVERYTHING, "Use the drop down menu above to manage memory views");
		public ObjForm frmObjectView3 = new ObjForm(ObjectViewType.WATCHLIST, "Right click on variable to add to watchlist.");
		public ObjForm frmObjectView4 = new ObjForm(ObjectViewType.OBJECTBROWSER, "Click on the nodes to view program structure.");
		public ObjForm frmObjectView5 = new ObjForm(ObjectViewType.CDECL, string.Empty);

		public ObjFormManager ObjFormManager_ = new ObjFormManager();
		/// <summary>
		/// Entries follow the same order as the five view types declared above: locals, everything,
		/// watchlist, object browser, declarations.
		/// </summary>
		public string[] ObjectViewWindowText = { "ObjectViewLocals", "ObjectViewEverything", "ObjectViewWatchlist", "ObjectBrowser", "CDecls" };

		public List<IntPtr> ObjectViewHandles_ = new List<IntPtr>();

		public bool UseStackMarks_ = true;
		public bool ShowPointerValuesAsArrow_ = true;

		public CInsideColorScheme.structClrScheme TCColor_ = new CInsideColorScheme.structClrScheme();
		public CInsideColorScheme.structClrScheme TCColorDefault_ = new CInsideColorScheme.structClrScheme();

		public System.Drawing.Point startPt = new System.Drawing.Point(20, 20);

		public System.Drawing.Text.InstalledFontCollection UserFont_ = new System.Drawing.Text.InstalledFontCollection();
		public string ScintillaFont_ = "";
		public int ScintillaFontSize_ = 10;
		public ScintillaSettings ScintillaSettings_ = new ScintillaSettings();

		public ScintillaThemes ScintillaTheme_ = ScintillaThemes.DARKJUSTICE;

		public int ScintillaTabSize_ = 4;//tab width
		public bool UseSpaceForTab_ = true;//useSpace for tab

		public AutoCompleteType ScintillaAutoComplete_ = AutoCompleteType.ALL;

		public List<uint> ThemeDarkJustice_ = new List<uint>();

		public bool UseFolding_ = true;
		public bool UseVerticalFoldIndicator_ = true;
		public string NumSpaces_ = "";
		public ConfigSerialize ConfigSer_ = new ConfigSerialize();
		public bool DetachConsole_ = true;
		public string CompilerSwitches_ = "";

		public int MaxRecentProjects_ = 10;

		public string appPath = Path.GetDirectoryName(Application.ExecutablePath);

		//for recent projects and files.
		//save to configuration file.

		int SC_MARK_ARROW = 2;
		int SC_MARK_BACKGROUND = 22;

		//call tips should work on mouse hovering as well as tracking typing of open parenthesis.
		public string types = "void struct union enum char short int long double float signed unsigned const static extern auto register volatile";

		public string instructions = "if else switch case default break goto return for while do continue typedef sizeof NULL";


		public StackMeter StackMeter_ = new StackMeter();

		public bool IsValidLicense_ = true;
		public System.Windows.Forms.Timer TimerBrowser_ = new System.Windows.Forms.Timer();

		public string URLFeedback_ = "http://www.vendor-site.example/feedback.html";
		public string URLHomePage_ = "http://www.vendor-site.example";
		public string URLDownload_ = "http://vendor-site.example/?page_id=1629";
		public string URLPricing_ = "http://vendor-site.example/?page_id=3564";

		/// <summary>
		/// These limits, 50 lines, 1 source file and 5000 lines, also appear literally in the
		/// purchase message strings above, so changing one means editing the matching text.
		/// </summary>
		public int TerminalLineCountEval_ = 50;
		public int TerminalSourceCountEval_ = 1;
		public int TerminalHeaderCountEval_ = 1;
		public int TerminalLineCountLite_ = 5000;
		public System.Windows.Forms.Timer MainTimer_ = new System.Windows.Forms.Timer();
		public System.Windows.Forms.Timer CleanUpTimer_ = new System.Windows.Forms.Timer();

		/// <summary>
		/// Builds the form in dependency order. The configuration is read before its colours are
		/// copied, and the license check runs before any views exist. Any exception is logged and
		/// leaves the form partly initialized rather than failing construction.
		/// </summary>
		public unsafe Form1() {
			try {
				CleanUpEvent_ = new System.Threading.ManualResetEvent (false);
				RestartEvent_ = new System.Threading.ManualResetEvent (false);
				TopMost = false;
				InitializeComponent();

				StartPosition = FormStartPosition.Manual;
				this.MinimumSize = new System.Drawing.Size(500, 500);
				//the configuration should be deserilized and set here.
				InitializeConfiguration(ref ConfigSer_);
				TCColor_ = ConfigSer_.CINColor_;
				TCColorDefault_ = ConfigSer_.CINDefault_;

				IsMdiContainer = true;
				Text = TenaciousCName;

				InitializeLicense();
				// An expired license shows the expired dialog; otherwise an invalid one shows the
				// evaluation notice. Both dialogs are modal and block construction until closed.
				if (tcLIC.IsExpired_) {
					BuyNow buyNow = new BuyNow(this, BuyNow.BuyNowReason.EVAL_EXPIRED);
					buyNow.ShowDialog();
				}
				else {
					if (!tcLIC.IsValid_) {
						BuyNow buyNow = new BuyNow(this, BuyNow.BuyNowReason.EVAL_NOTICE);
						buyNow.ShowDialog();
					}
				}

				InitializeTenaciousCWindowText();

				ObjFormTabs_ = new ObjFormTabManager(this);

				frmConsole = new ConsoleForm(this);
				frmExpression = new ConsoleForm(this);
				frmSearch_ = new Search(this);
				
				ProjWin_.Parent_ = this;
				ProjWin_.ProjTCM_.Parent_ = this;
				ProjWin_.ProjTCM_.ScinTab_.Parent_ = ProjWin_.ProjTCM_;

				TCM_.Parent_ = this;

				TabUserMessages_.Parent_ = this;
				CInMessage_.Parent_ = this;
				List<ObjForm> ObjL = new List<ObjForm>();

				frmObjectView.Tag = "Locals";
				frmObjectView.Name = "ObjNLocals";
				frmObjectView.Text = "ObjTeLocals";

				frmObjectView2.Tag = "Everything";

				frmObjectView3.Tag = "Watchlist";

				frmObjectView4.Tag = "Object Browser";

				frmObjectView5.Tag = "C Declarations";

				frmObjectView4.Parent_ = this;

				// The Everything view is added first, so SetCurrentFormIndex(0) below selects it.
				// The browser and declaration views are added only at the FULL feature level.
				ObjL.Add(frmObjectView2);
				ObjL.Add(frmObjectView);
				ObjL.Add(frmObjectView3);
				if (tcFeatures_ == TCFeatures.FULL) {
					ObjL.Add(frmObjectView4);
					ObjL.Add(frmObjectView5);
				}

				//get global stack view form.
				
				IggyStackForm_ = new IggyStack(this);
				
				ObjFormManager_.Parent_ = this;
				ObjFormManager_.AddForms(ObjL);
				ObjFormManager_.SetCurrentFormIndex(0);
				InitializeObjView(ObjL);

				InitializeUserMessageTab();

				ObjFormManager_.SetMemViewVisibility();

				ScintillaSettings_.Parent_ = this;

				InitializeContainers();
				InitializeImageIcons();
				InitializeToolStrip();
				InitializeProjectWindow();
				InitializeTabControlManager();

				frmSearch_.VisibleChanged += new EventHandler(frmSearch__VisibleChanged);
				ProjWin_.ProjTreeView_.AfterSelect += new TreeViewEventHandler(ProjTreeView_AfterSelect);
				contextMenuStrip1.ItemClicked += new ToolStripItemClickedEventHandler(contextMenuStrip1_ItemClicked);
				toolStrip1.MouseEnter += new EventHandler(toolStrip1_MouseEnter);

				MainTimer_ = new System.Windows.Forms.Timer();
				MainTimer_.Tick += new EventHandler(OnTimedEvent);
				// Both timers tick every 5 ms. The starting TimerState_ follows whether the
				// project window is collapsed, and splitEditAndProj_splitterMoved skips resizing
				// while either state is active.
				MainTimer_.Interval = 5;//timer tick every 5ms

				if (ProjWin_.ProjWinTabState_ == TabState.COLLAPSED) TimerState_ = TimerStates.CLOSE_PROJ;
				else TimerState_ = TimerStates.OPEN_PROJ;

				MainTimer_.Enabled = true;

				CleanUpTimer_ = new System.Windows.Forms.Timer();
				CleanUpTimer_.Tick += new EventHandler(OnCleanUpTick);
				CleanUpTimer_.Interval = 5;
				CleanUpTimer_.Enabled = true;

				TimerBrowser_.Tick += new EventHandler(TimerBrowser__Tick);
				TimerBrowser_.Interval = (int)1000;
				TimerBrowser_.Enabled = false;

				// The engine callbacks are wrapped in delegates kept in fields, so each stays
				// referenced for as long as the form lives.
				static_out_callback = new callback(OutCallback);
				static_error_callback = new callback(ErrorCallback);
				static_yacc_callback = new callback(YaccCallback);
				static_globals_callback = new callback(GlobalsCallback);
				static_struct_info_callback = new callback(StructInfoCallback);
				static_dynamic_memory_callback = new callback(DynamicMemoryCallback);
				static_finish_callback = new callback(FinishCallback);
				static_crash_callback = new callback(CrashCallback);
				static_string_literal_callback = new string_literal_callback(StringLiteralCallback);
				static_stackmeter_callback = new callback(StackMeterCallback);

				FormSendMessage_ = new DgtSendMessage(FormSendMessage);
			}
			catch (Exception ex) {
				LogComponent.logCritical(ex, MethodBase.GetCurrentMethod().ToString());
				LogComponent.logStack(ex, "");
			}
		}

		
		/// <summary>
		/// Layout is recomputed on every size change except while the window is minimized.
		/// </summary>
		void Form1_SizeChanged(object sender, EventArgs e) {
			try {
				if (WindowState != FormWindowState.Minimized) {
					try {
						try {
							ResizeEditor();
						}
						catch (Exception ex) {
							LogComponent.logCritical(ex, MethodBase.GetCurrentMethod().ToString());
							LogComponent.logStack(ex, "");
						}
					}
					catch (Exception ex) {
						LogComponent.logCritical(ex, MethodBase.GetCurrentMethod().ToString());
						LogComponent.logStack(ex, "");
					}
				}
			}
			catch (Exception ex) {
				LogComponent.logCritical(ex, MethodBase.GetCurrentMethod().ToString());
				LogComponent.logStack(ex, "");
			}
		}

		void Form1_FormClosed(object sender, FormClosedEventArgs e) {
		}

		/// <summary>
		/// Shutdown order: the applog result is stored, both pipes are stopped, unsaved editor
		/// files are written, and the configuration is serialized. MainClosing_ is set before the
		/// message window closes.
		/// </summary>
		void Form1_FormClosing(object sender, FormClosingEventArgs e) {
			try {
				//need to deal with log files.
				string pth = AppDomain.CurrentDomain.BaseDirectory;
				DisregardApplogError_ = LogComponent.checkAndSend(pth + @"applog.log");
				StopPipeIo();
				StopPipePrompt();
				TCM_.SaveDirtyFiles();
				SerializeCInside();
				
				MainClosing_ = true;						
				CInMessage_.Close();
			}
			catch (Exception ex) {
				LogComponent.logCritical(ex, MethodBase.GetCurrentMethod().ToString());
				LogComponent.logStack(ex, "");
			}
		}
		
		void splitEditAndObj_Panel2_MouseEnter(object sender, EventArgs e) {
		}
		void Form1_Resize(object sender, EventArgs e) {
			try {
				try {
					ResizeEditor();
				}
				catch (Exception ex) {
					LogComponent.logCritical(ex, MethodBase.GetCurrentMethod().ToString());
					LogComponent.logStack(ex, "");
				}
			}
			catch (Exception ex) {
				LogComponent.logCritical(ex, MethodBase.GetCurrentMethod().ToString());
				LogComponent.logStack(ex, "");
			}
		}
		/// <summary>
		/// FormResizing stays true from the start of a drag until Form1_ResizeEnd clears it after
		/// the last layout pass.
		/// </summary>
		void Form1_ResizeBegin(object sender, EventArgs e) {
			FormResizing = true;
			
			try {
				try {
					ResizeEditor();
				}
				catch (Exception ex) {
					LogComponent.logCritical(ex, MethodBase.GetCurrentMethod().ToString());
					LogComponent.logStack(ex, "");
				}
			}
			catch (Exception ex) {
				LogComponent.logCritical(ex, MethodBase.GetCurrentMethod().ToString());
				LogComponent.logStack(ex, "");
			}
		}
		//upon load.
		void Form1_Load(object sender, EventArgs e) {
			try {
				InitializeConfiguration(ref ConfigSer_);

				InvokeIggyStackForm(new Point(0, 0), false);

				LoadTenaciousCFormAndPanelPositions();
				LoadScintillaSettings();

				//moved here for readability.
				ExecutionType_ = ConfigSer_.ExecutionType_;
				CompilerSwitches_ = ConfigSer_.CompilerSwitches_;
				DetachConsole_ = ConfigSer_.DetachConsole_;

				SetObjViewIgStackMeter(ConfigSer_.ObjectViewSettings_.DrawIgStack_);
				SetObjViewPointerValueDisplay(ConfigSer_.ObjectViewSettings_.DrawPointerValuesAsArrows_);
				SetObjViewDataRadix(ConfigSer_.ObjectViewSettings_.DataRadix_);
				SetObjViewStackMarks(ConfigSer_.ObjectViewSettings_.DrawStackMarks_);

				//this is so that when uninstalled, all user settings will still remain.
				ScintillaSettings_.CurrentTheme_ = ScintillaTheme_;

				ObjFormManager_.SetCurrentObjFormVisibility(0);
				ObjFormManager_.SetDockStyleAll();
				LoadTabs();
				InitializeConsole();
				InitializeExpression();
				InitializeObjFormsTab();
				InitializeContextMenus();
				InitializeToolTip();

				//access the handle of C# and store here.
				GetTenaciousCHandle();
				TenaciousCHandle_ = this.Handle;

				//make adjustments to windows one more time.
				ResizeEditor();

				// FULL shows the debug windows and the declarations tab with its menu; EVAL
				// instead shows the modal expired dialog or the evaluation notice, depending on
				// the license.
				if (tcFeatures_ == TCFeatures.FULL) {
					ShowDebugWindows();
					CollapseObjectViewTabs();
					frmObjectView5.InitializeCDeclTab();
					frmObjectView5.ContextMenuStrip = CDecl_CMS_;
				}					
				else if (tcFeatures_ == TCFeatures.EVAL) {
					if (tcLIC.IsExpired_) {
						BuyNow buyNow = new BuyNow(this, BuyNow.BuyNowReason.EVAL_EXPIRED);
						buyNow.ShowDialog();
					}
					else {
						BuyNow buyNow = new BuyNow(this, BuyNow.BuyNowReason.EVAL_NOTICE);
						buyNow.ShowDialog();
					}
				}

				//show start up wizard only if it is dictated to do so.
				if (ConfigSer_.ShowStartUpWizard_) {
					int index = 0;
					StartupWizard startUpWiz = new StartupWizard(this, index);
					Rectangle t = this.ClientRectangle;
					startUpWiz.StartPosition = FormStartPosition.Manual;
					// Centres the wizard on the client rectangle; for example, a 1000x800 client
					// and a 400x300 wizard give a location of (300, 250).
					startUpWiz.Location = new Point(t.Width / 2 - startUpWiz.Size.Width / 2, t.Height / 2 - startUpWiz.Size.Height / 2);
					startUpWiz.ShowDialog();
				}
				ObjFormManager_.SetMemViewVisibility();
				//need this here because the program should not delete it the moment the form loads.	
				DisregardApplogError_ = ConfigSer_.DisregardedError_;
				if (DisregardApplogError_) {//if user decides to disregare the error,
					string pth = AppDomain.CurrentDomain.BaseDirectory;
					pth += @"applog.log";
					//if the log file exists while user is disregarding the file, they are in the same session. 
					//so erase all log information gathered thus far.
					if (File.Exists(pth)) LogComponent.deleteLog(pth);
				}
			}
			catch (Exception ex) {
				LogComponent.logCritical(ex, MethodBase.GetCurrentMethod().ToString());
				LogComponent.logStack(ex, "");
			}
		}
		void Form1_Shown(object sender, EventArgs e) {
		}

		void splitEditAndObj_SplitterMoving(object sender, SplitterCancelEventArgs e) {
			try {
				ResizeEditor();
			}
			catch (Exception ex) {
				LogComponent.logCritical(ex, MethodBase.GetCurrentMethod().ToString());
				LogComponent.logStack(ex, "");
			}
		}

		void splitEditAndProj_splitterMoved(object sender, SplitterEventArgs e) {
			//it should not resize while the project window is in animation
			if (TimerState_ == TimerStates.OPEN_PROJ) return;
			if (TimerState_ == TimerStates.CLOSE_PROJ) return;
			try {
				ResizeEditor();
			}
			catch (Exception ex) {
				LogComponent.logCritical(ex, MethodBase.GetCurrentMethod().ToString());
				LogComponent.logStack(ex, "");
			}
		}
		void splitEditorAndProj_SplitterMoving(object sender, SplitterCancelEventArgs e) {
		}
		/// <summary>
		/// Layout is skipped until Loaded is set, so splitter events raised during start-up do
		/// nothing.
		/// </summary>
		void splitEditAndObj_SplitterMoved(object sender, SplitterEventArgs e) {
			if (Loaded) {
				try {
					ResizeEditor();
				}
				catch (Exception ex) {
					LogComponent.logCritical(ex, MethodBase.GetCurrentMethod().ToString());
					LogComponent.logStack(ex, "");
				}
			}
		}
		void splitConsole_Moving(object sender, SplitterCancelEventArgs e) {
			try {
				ResizeEditor();
			}
			catch (Exception ex) {
				LogComponent.logCritical(ex, MethodBase.GetCurrentMethod().ToString());
				LogComponent.logStack(ex, "");
			}
		}

		void splitConsole_Moved(object sender, SplitterEventArgs e) {
			if (Loaded) {
				try {
					ResizeEditor();
				}
				catch (Exception ex) {
					LogComponent.logCritical(ex, MethodBase.GetCurrentMethod().ToString());
					LogComponent.logStack(ex, "");
				}
			}
		}
		void Form1_ResizeEnd(object sender, EventArgs e) {
			try {
				ResizeEditor();
			}
			catch (Exception ex) {
				LogComponent.logCritical(ex, MethodBase.GetCurrentMethod().ToString());
				LogComponent.logStack(ex, "");
			}

			FormResizing = false;
		}

		/// <summary>
		/// Removes the selected editor tab only when the Remove Tab item is the selected one; other
		/// menu items are ignored here.
		/// </summary>
		void contextMenuStrip1_ItemClicked(object sender, EventArgs e) {
			try {
				if (removeTabToolStripMenuItem.Selected) {
					TCM_.RemoveTab(TCM_.GetSelectedTabIndex());
				}
			}
			catch (Exception ex) {
				LogComponent.logCritical(ex, MethodBase.GetCurrentMethod().ToString());
				LogComponent.logStack(ex, "");
			}
		}
		/// <summary>
		/// Hiding the search window sends SCI_SETFOCUS with wParam 1 to the selected editor, so
		/// keyboard focus returns to the code.
		/// </summary>
		void frmSearch__VisibleChanged(object sender, EventArgs e) {
			try {
				if (!frmSearch_.Visible) {
					FormSendMessage(TCM_.GetSelectedScinHandle(), Sci.SCI_SETFOCUS, (IntPtr)1, (IntPtr)0);
				}
			}
			catch (Exception ex) {
				LogComponent.logCritical(ex, MethodBase.GetCurrentMethod().ToString());
				LogComponent.logStack(ex, "");
			}
		}

		void toolStrip1_MouseEnter(object sender, EventArgs e) {
		}
		/// <summary>
		/// Forwards the message to SendMessage and returns its result unchanged; the constructor
		/// also wraps this method in FormSendMessage_.
		/// </summary>
		public int FormSendMessage(IntPtr hWnd, uint Msg, IntPtr wParam, IntPtr lParam) {
			return SendMessage(hWnd, Msg, wParam, lParam);
		}

		//find check of proj in entire thing.
		int FindRecentProjIndex(List<string> l, string proj) {
			for (int i = 0; i < l.Count; ++i) {
				if (l[i] == proj) return i;
			}
			return -1;
		}
		//order the Recent Projects list by most recent first.
		//if there are more than 10, then the last project is automatically deleted.
		public void AddToRecentProjects(string proj) {
			try {
				//first find the index of the project if it exists.
				if (ConfigSer_.RecentProjects_.Contains(proj)) {
					int i = FindRecentProjIndex(ConfigSer_.RecentProjects_, proj);
					ConfigSer_.RecentProjects_.RemoveAt(i);
					AddAtFrontOfRecentProj(proj);
				}
				else if (ConfigSer_.RecentProjects_.Count == MaxRecentProjects_) {
					ConfigSer_.RecentProjects_.RemoveAt(MaxRecentProjects_ - 1);
					AddAtFrontOfRecentProj(proj);
				}
				else {
					AddAtFrontOfRecentProj(proj);
				}
			}
			catch (Exception ex) {
				LogComponent.logCritical(ex, MethodBase.GetCurrentMethod().ToString());
				LogComponent.logStack(ex, "");
			}
		}
		/// <summary>
		/// Copies the current list, clears it, adds proj, then appends the old entries in their
		/// original order. It does no duplicate check or trimming itself, so AddToRecentProjects
		/// must do those first.
		/// </summary>
		public void AddAtFrontOfRecentProj(string proj) {
			try {
				List<string> Temp = new List<string>();
				Temp.AddRange(ConfigSer_.RecentProjects_);
				int c = ConfigSer_.RecentProjects_.Count;
				ConfigSer_.RecentProjects_.Clear();
				ConfigSer_.RecentProjects_.Add(proj);
				for (int i = 0; i < c; ++i) {
					ConfigSer_.RecentProjects_.Add(Temp[i]);
				}
			}
			catch (Exception ex) {
				LogComponent.logCritical(ex, MethodBase.GetCurrentMethod().ToString());
				LogComponent.logStack(ex, "");
			}
		}
	}
}
