/*
 * Creates a native Scintilla editor as a child window of a ScinTabPage and configures it entirely
 * through SendMessage calls. The calls set C-style keyword lists, folding properties, margins and
 * markers, and the font and tab settings taken from the form two Parent_ steps above the tab page.
 * Setup happens only in the constructor that takes a tab page with showScintilla true:
 * InitializeScinWin loads SciLexer.DLL, creates and reparents the window, then calls ClearMargins,
 * InitializeFoldingMargin and DefineFoldingMarkers in that order. PreviousWords_ and
 * PreviousWordCount_ hold the last two typed words, which InsertForLoop replaces with a generated
 * for loop. Exceptions in each setup method are logged through LogComponent and not rethrown.
 */
#region Using Directives
using System;
using System.Text;
using System.Reflection;
using System.Windows.Forms;

using System.Runtime.InteropServices;
#endregion

namespace TelnoNia
{
	/// <summary>
	/// Summary description for ScinWin.
	/// </summary>
	public class ScinWin
	{
		#region External references
		/// <summary>
		/// Returns the module handle as an int; zero means the load failed, which is the value
		/// InitializeScinWin tests.
		/// </summary>
		[DllImport("kernel32", EntryPoint = "LoadLibrary")]
		public static extern int LoadLibrary(String librayName);

		[DllImport("user32.dll", EntryPoint = "CreateWindowEx")]
		public static extern IntPtr CreateWindowEx(int dwExStyle, string lpClassName,
			string lpWindowName, uint dwStyle, int x, int y, int nWidth, int nHeight,
			IntPtr hWndParent, IntPtr hMenu, IntPtr hInstance,  IntPtr lpParam);

		/// <summary>
		/// Used only by SubclassWndProc to pass messages to the stored previous window procedure.
		/// </summary>
		[DllImport( "user32", EntryPoint="CallWindowProc" )]
		private static extern IntPtr CallWindowProc(  IntPtr lpPrevWndFunc, IntPtr hWnd, uint msg, IntPtr wParam, IntPtr lParam );

		[DllImport("user32.dll", EntryPoint = "ShowWindow")]
		public static extern bool ShowWindow(IntPtr hWnd, int nCmdShow);

		[DllImport("user32.dll", EntryPoint = "SetParent")]
		private static extern IntPtr SetParent(IntPtr hWndChild, IntPtr hWndNewParent);

		[DllImport("user32.dll", EntryPoint = "GetParent")]
		private static extern IntPtr GetParent(IntPtr hWnd);

		[DllImport("user32.dll", EntryPoint = "EnableWindow")]
		public static extern bool EnableWindow(IntPtr hWnd, bool bEnable);

		/// <summary>
		/// Synchronous: it returns after the window has handled the message, so a pinned buffer
		/// passed in lParam needs to stay fixed only for the length of the call.
		/// </summary>
		[DllImport("user32.dll", EntryPoint = "SendMessage")]
		public static extern Int32 SendMessage(IntPtr hWnd, uint Msg, IntPtr wParam, IntPtr lParam);

		[DllImport("user32.dll", EntryPoint = "GetWindowThreadProcessId")]
		private static extern IntPtr GetWindowThreadProcessId(IntPtr hWnd, IntPtr ProcessId);

		[DllImport("user32.dll", EntryPoint = "AttachThreadInput")]
		private static extern IntPtr AttachThreadInput(IntPtr idAttach, IntPtr idAttachTo, int fAttach);

		[DllImport("user32.dll", EntryPoint = "SetWindowLong")]
		private static extern uint SetWindowLong(IntPtr hWnd, int nIndex, uint dwNewLong);

		[DllImport("user32.dll", EntryPoint = "SetWindowPos")]
		public static extern bool SetWindowPos(IntPtr hWnd, IntPtr hWndInsertAfter, int X, int Y, int cx, int cy, UInt32 uFlags);

		[DllImport("user32.dll", EntryPoint = "GetKeyState")]
		private static extern short GetKeyState(int nVirtKey);
		#endregion

		// Constants for windows management.
		private const int SW_SHOW = 5;

		/* Window Styles (dwStyle) */
		private const UInt32 WS_CHILD        = 0x40000000;
		private const UInt32 WS_VISIBLE      = 0x08000000;
		private const UInt32 WS_TABSTOP      = 0x00010000;
		/// <summary>
		/// The high bit is set, so this value fits only in an unsigned type, which is why the
		/// styles are UInt32.
		/// </summary>
		private const UInt32 WS_CLIPCHILDREN = 0x80000000;

		/* Window Styles (dwExStyle) */
		private const int WS_EX_TOPMOST      = 0x00000008;

		/* Window Styles (dwStyle) */
		private const UInt32 WS_CAPTION      = 0x00C00000;

		/// <summary>
		/// 0xFE000000 sets the top seven bits (25 to 31); unchecked is needed because the value is
		/// above int.MaxValue and wraps to a negative int. InitializeFoldingMargin sends it as the
		/// mask for margin 2.
		/// </summary>
		private const int SC_MASK_FOLDERS = unchecked((int)0xFE000000);
		/// <summary>
		/// Whether or not the wndproc looks for previous words.
		/// </summary>
		bool NewWord_ = true;
		/// <summary>
		/// Zero means the DLL is not loaded yet or its load failed; it is an instance field, so
		/// every new ScinWin starts at zero.
		/// </summary>
		private int HScintiallaDll_;

		/// <summary>
		/// Whether or not we use space ' ' instead of '\t'.
		/// </summary>
		public bool UseSpaceForTab_=true;

		/// <summary>
		/// Width of the tab size.
		/// </summary>
		public int TabWidthSize_ = 4;

		// Scintilla style constants.
		const int HWND_TOP = 0;
		const int HWND_TOPMOST = -1;
		const int HWND_NOTOPMOST = -2;
		const uint SWP_SHOWWINDOW = 0x0040;
		const int SCE_C_DEFAULT = 0;
		const int SCE_C_COMMENT = 1;
		const int SCE_C_WORD = 5;
		const int SCE_C_PREPROCESSOR = 9;
		const int SCE_C_IDENTIFIER = 11;
		const int SCE_C_COMMENTDOCKEYWORD = 17;
		const int STYLE_DEFAULT = 32;
		const int STYLE_BRACELIGHT = 34;
		/// <summary>
		/// Colours use the Win32 COLORREF layout 0x00BBGGRR, so 0xFF0000 is blue and 0x0000FF is
		/// red.
		/// </summary>
		const int blue = 0xFF0000;
		const int red = 0x0000FF;
		const int dkgreen = 0x009900;
		const int white = 0xFFFFFF;

		/// <summary>
		/// The margin marked for folding code.
		/// </summary>
		const int MARGIN_SCRIPT_FOLD_INDEX = 2;

		// Scintilla boolean string constants.
		string face = "Courier New\0";
		/// <summary>
		/// Keys are sent as key/value string pairs, with "1" or "0" as the value.
		/// </summary>
		string fold = "fold";
		string foldcomment = "fold.comment";
		string foldpreproc = "fold.preprocessor";
		string foldcompact = "fold.compact";
		string one = "1";
		string zero = "0";

		/// <summary>
		/// Default size, replaced by the form's ScintillaFontSize_ when the tab page's Parent_
		/// chain reaches a form.
		/// </summary>
		int fontsize = 10;

		#region Types and Instructions Strings

		// Used for colorizing the c code.
		string types = "void struct union enum char short int long double float signed unsigned const static extern auto register volatile";
		/// <summary>
		/// Space-separated keyword lists: types is sent as keyword set 0 and instructions as set 1.
		/// </summary>
		string instructions = "if else switch case default break goto return for while do continue typedef sizeof NULL";

		#endregion // Types and Instructions strings.

		/// <summary>
		/// The boolean value for whether we are showing Scintilla or not.
		/// </summary>
		public bool ShowScintilla_;

		/// <summary>
		/// Array of the previous two words typed.
		/// </summary>
		PreviousScintillaWord[] PreviousWords_;
		 
		/// <summary>
		/// The number of previous words typed.
		/// </summary>
		public int PreviousWordCount_;

		/// <summary>
		/// The original wndproc for this scintilla window.
		/// </summary>
		public IntPtr OriginalWndProc_;

		/// <summary>
		/// The Win32WndProc delegate handler.
		/// </summary>
		[UnmanagedFunctionPointer( CallingConvention.Cdecl )]
		public delegate IntPtr Win32WndProc( IntPtr hWnd, UInt32 msg, IntPtr wParam, IntPtr lParam );


		/// <summary>
		/// The scintilla window handle
		/// </summary>
		public IntPtr hwndScintilla_;

		/// <summary>
		/// Supplies the window's size and parent handle and the path to the form; it also receives
		/// the new handle in HwndScin_.
		/// </summary>
		private ScinTabPage ContainingTabPage_;

		/// <summary>
		/// Reads and writes the same field as hwndScintilla_ directly.
		/// </summary>
		public IntPtr hwndScintilla
		{
			get { return hwndScintilla_; }
			set { hwndScintilla_ = value; }
		}

		#region Constructors
		/// <summary>
		/// ShowScintilla_ is still false here, so InitializeScinWin returns at once: no window is
		/// created and PreviousWords_ stays null.
		/// </summary>
		public ScinWin()
		{
			InitializeScinWin();
		}
		public ScinWin(bool showScintilla) {

		}

		public ScinWin(ScinTabPage tabPage, bool showScintilla)
		{
			// Both fields must be set before InitializeScinWin, because it reads ShowScintilla_
			// first and then uses the tab page throughout.
			ContainingTabPage_ = tabPage;
			ShowScintilla_ = showScintilla;
			InitializeScinWin();
		}
		#endregion // Constructors

		/// <summary>
		/// Initializes the Scintilla Code Window.
		/// </summary>
		private unsafe void InitializeScinWin()
		{
			try {
				// Returning here leaves PreviousWordCount_ at 0, so InsertForLoop returns at its
				// count check instead of touching the null PreviousWords_.
				if (ShowScintilla_ == false) {
					// Exit function without initializing.
					return;
				}
				// Only load the Scintilla DLL once for the program, not each time this function is called.
				if (HScintiallaDll_ == 0) {
					// Must come before CreateWindowEx, because the "Scintilla" window class used
					// below comes from this DLL; on failure only a message box is shown and setup
					// carries on.
					HScintiallaDll_ = LoadLibrary("SciLexer.DLL");
					// Show a message if scintilla library cannot be loaded.
					if (HScintiallaDll_ == 0) {
						MessageBox.Show("The Scintilla DLL could not be loaded.");
					}
				}

				#region String Initializations
				// Form parent.
				Form1 frm;
				// Set the tab settings from the form.
				if (ContainingTabPage_ != null) {
					// Both links are checked; if either is null, UseSpaceForTab_ stays true and
					// TabWidthSize_ stays 4.
					if (ContainingTabPage_.Parent_ != null && ContainingTabPage_.Parent_.Parent_ != null) {
						frm = ContainingTabPage_.Parent_.Parent_;

						UseSpaceForTab_ = frm.UseSpaceForTab_;
						TabWidthSize_ = frm.ScintillaTabSize_;
					}
				}
				#endregion String Initializations
				// Exactly two slots, each pre-filled so InsertForLoop can read Word_ and Position_
				// without null checks.
				PreviousWords_ = new PreviousScintillaWord[2];
				for (int i = 0; i < 2; ++i) {
					PreviousWords_[i] = new PreviousScintillaWord();
				}

				IntPtr pWnd;
				// Recreates scintilla windows from the same hmodule in an assembly.
				IntPtr hInstance = Marshal.GetHINSTANCE(Assembly.GetExecutingAssembly().GetModules()[0]);

				// The window is inset by 5 pixels on each side: a 400x300 tab page gives a 390x290
				// editor at (5,5). A null ContainingTabPage_ throws at its first use below, which
				// sends control to the catch.
				uint styleToUse = WS_CHILD | WS_VISIBLE | WS_TABSTOP | WS_CLIPCHILDREN;

				/* Create Scintilla Window. */
				hwndScintilla_ = CreateWindowEx(
					0,
					"Scintilla",
					"",
					styleToUse,
					5,
					5,
					(ContainingTabPage_.Width - 10),
					(ContainingTabPage_.Height - 10),
					ContainingTabPage_.Handle,
					IntPtr.Zero,
					hInstance,
					IntPtr.Zero);

				// The window is created with the tab page as parent and then set to it again with
				// SetParent; neither GetParent result is read.
				pWnd = GetParent(hwndScintilla_);
				SetParent(hwndScintilla_, ContainingTabPage_.Handle);
				pWnd = GetParent(hwndScintilla_);

				// Index -16 receives WS_CHILD alone, so WS_VISIBLE, WS_TABSTOP and WS_CLIPCHILDREN
				// from creation are no longer in that value; ShowWindow below makes the window
				// visible again. Index -8 receives the tab page handle.
				SetWindowLong(hwndScintilla_, -16, WS_CHILD);
				SetWindowLong(hwndScintilla_, -8, (uint)ContainingTabPage_.Handle);

				// The tab page keeps the handle, so it can address the same window.
				ContainingTabPage_.HwndScin_ = hwndScintilla_;

				if (ContainingTabPage_.Parent_ != null && ContainingTabPage_.Parent_.Parent_ != null) {
					// The NUL is appended because Encoding.GetBytes adds no terminator, and the
					// face name is passed as a raw byte pointer.
					face = ContainingTabPage_.Parent_.Parent_.ScintillaFont_ + "\0";
					fontsize = ContainingTabPage_.Parent_.Parent_.ScintillaFontSize_;
				}

				ShowWindow(hwndScintilla_, SW_SHOW);
				EnableWindow(hwndScintilla_, true);

				// Setting properties for the Scintilla Window.
				SendMessage(hwndScintilla_, 2005, IntPtr.Zero, IntPtr.Zero);
				SendMessage(hwndScintilla_, 4002, IntPtr.Zero, IntPtr.Zero);
				SendMessage(hwndScintilla_, 4001, (IntPtr)3, IntPtr.Zero);
				SendMessage(hwndScintilla_, 4002, IntPtr.Zero, IntPtr.Zero);

				// fixed pins the array so the garbage collector cannot move it while its address
				// sits in lParam. ASCII encoding turns any non-ASCII character in the font name
				// into '?'.
				fixed (byte* pFace = System.Text.Encoding.ASCII.GetBytes(face)) {
					SendMessage(hwndScintilla_, 2056, (IntPtr)STYLE_DEFAULT, (IntPtr)pFace);
				}

				SendMessage(hwndScintilla_, 2055, (IntPtr)STYLE_DEFAULT, (IntPtr)fontsize);

				// Message 4005 carries the keyword set index in wParam: 0 for types, 1 for
				// instructions.
				fixed (byte* pTypes = System.Text.Encoding.ASCII.GetBytes(types)) {
					SendMessage(hwndScintilla_, 4005, (IntPtr)0, (IntPtr)pTypes);
				}

				fixed (byte* pInstructions = System.Text.Encoding.ASCII.GetBytes(instructions)) {
					SendMessage(hwndScintilla_, 4005, (IntPtr)1, (IntPtr)pInstructions);
				}

				// Each 4004 message sends a key string and a value string: fold, fold.comment and
				// fold.preprocessor get "1", and fold.compact gets "0".
				fixed (byte* pKey = System.Text.Encoding.ASCII.GetBytes(fold), pValue = System.Text.Encoding.ASCII.GetBytes(one)) {
					SendMessage(hwndScintilla_, 4004, (IntPtr)pKey, (IntPtr)pValue);
				}

				fixed (byte* pKey = System.Text.Encoding.ASCII.GetBytes(foldcompact), pValue = System.Text.Encoding.ASCII.GetBytes(zero)) {
					SendMessage(hwndScintilla_, 4004, (IntPtr)pKey, (IntPtr)pValue);
				}
				fixed (byte* pKey = System.Text.Encoding.ASCII.GetBytes(foldcomment), pValue = System.Text.Encoding.ASCII.GetBytes(one)) {
					SendMessage(hwndScintilla_, 4004, (IntPtr)pKey, (IntPtr)pValue);
				}
				fixed (byte* pKey = System.Text.Encoding.ASCII.GetBytes(foldpreproc), pValue = System.Text.Encoding.ASCII.GetBytes(one)) {
					SendMessage(hwndScintilla_, 4004, (IntPtr)pKey, (IntPtr)pValue);
				}
				SendMessage(hwndScintilla_, 2004, IntPtr.Zero, IntPtr.Zero);

				// The order matters: ClearMargins sets margins 0 to 2 to width 0,
				// InitializeFoldingMargin then sets margin 2 to 20, and the next two calls give
				// margins 0 and 1 widths 30 and 20. Calling ClearMargins after these would zero
				// them all again.
				ClearMargins();
				InitializeFoldingMargin();
				DefineFoldingMarkers();

				SendMessage(hwndScintilla_, 2242, IntPtr.Zero, (IntPtr)30);
				SendMessage(hwndScintilla_, 2242, (IntPtr)1, (IntPtr)20);

				// Each of margins 0, 1 and 2 gets the value 1 through the same message.
				SendMessage(hwndScintilla_, 2246, IntPtr.Zero, (IntPtr)1);
				SendMessage(hwndScintilla_, 2246, (IntPtr)1, (IntPtr)1);
				SendMessage(hwndScintilla_, 2246, (IntPtr)2, (IntPtr)1);

				// 2244 is the message InitializeFoldingMargin uses to set margin 2's mask; here
				// margin 0 gets mask 1.
				SendMessage(hwndScintilla_, 2244, (IntPtr)0, (IntPtr)1);
				SendMessage(hwndScintilla_, 2132, (IntPtr)0, IntPtr.Zero);

				SendMessage(hwndScintilla_, 2096, (IntPtr)1, IntPtr.Zero);
				SendMessage(hwndScintilla_, 2078, IntPtr.Zero, IntPtr.Zero);
				SendMessage(hwndScintilla_, 2563, (IntPtr)1, IntPtr.Zero);
				SendMessage(hwndScintilla_, 2260, (IntPtr)1, IntPtr.Zero);

				SendMessage(hwndScintilla_, 2262, (IntPtr)0, IntPtr.Zero);

				// Tab width comes from the form, or stays at the default 4. Message 2124 with 0 is
				// sent only when UseSpaceForTab_ is true; otherwise nothing is sent and the
				// control keeps its own setting.
				SendMessage(hwndScintilla_, 2036, (IntPtr)TabWidthSize_, IntPtr.Zero);
				if (UseSpaceForTab_) {
					SendMessage(hwndScintilla_, 2124, (IntPtr)0, IntPtr.Zero);
				}

				SendMessage(hwndScintilla_, 2371, IntPtr.Zero, IntPtr.Zero);

				SendMessage(hwndScintilla_, 2115, (IntPtr)1, IntPtr.Zero);
				SendMessage(hwndScintilla_, 2118, (IntPtr)1, IntPtr.Zero);

				SendMessage(hwndScintilla_, 2264, (IntPtr)1000, IntPtr.Zero);
				SendMessage(hwndScintilla_, 2076, (IntPtr)300, IntPtr.Zero);
				SendMessage(hwndScintilla_, 2565, (IntPtr)1, IntPtr.Zero);

				// The three values share the low bits 0x54 and differ only in bits 16 and up (3,
				// then 2, then 0); they are sent in that order.
				int v = 0x30054;
				SendMessage(hwndScintilla_, 2071, (IntPtr)v, IntPtr.Zero);
				v = 0x20054;
				SendMessage(hwndScintilla_, 2071, (IntPtr)v, IntPtr.Zero);

				v = 0x54;
				SendMessage(hwndScintilla_, 2071, (IntPtr)v, IntPtr.Zero);

			} catch (Exception Ex) {
				// Errors are logged and swallowed, so the caller is not told, and the window may
				// be left created but only partly configured.
				LogComponent.logCritical(Ex, MethodBase.GetCurrentMethod().ToString());
				LogComponent.logStack(Ex);
			}
		}

		/// <summary>
		/// Initializes the Scintilla Code Window without syntax highlighting.
		/// </summary>
		private unsafe void InitializeCallTipScinWin()
		{
			// Follows InitializeScinWin but with fewer styles, a fixed tab width and a shorter
			// list of settings; it leaves PreviousWords_ unallocated.
			try {
				if (ShowScintilla_ == false) {
					// Exit function without initializing.
					return;
				}
				// Only load the Scintilla DLL once for the program, not each time this function is called.
				if (HScintiallaDll_ == 0) {
					HScintiallaDll_ = LoadLibrary("SciLexer.DLL");
					// Show a message if scintilla library cannot be loaded.
					if (HScintiallaDll_ == 0) {
						MessageBox.Show("The Scintilla DLL could not be loaded.");
					}
				}

				IntPtr pWnd;
				// Recreates scintilla windows from the same hmodule in an assembly.
				IntPtr hInstance = Marshal.GetHINSTANCE(Assembly.GetExecutingAssembly().GetModules()[0]);

				// Only child and visible: no WS_TABSTOP or WS_CLIPCHILDREN.
				uint styleToUse = WS_CHILD | WS_VISIBLE;

				/* Create Scintilla Window. */
				hwndScintilla_ = CreateWindowEx(
					0,
					"Scintilla",
					"",
					styleToUse,
					5,
					5,
					(ContainingTabPage_.Width - 10),
					(ContainingTabPage_.Height - 10),
					ContainingTabPage_.Handle,
					IntPtr.Zero,
					hInstance,
					IntPtr.Zero);

				pWnd = GetParent(hwndScintilla_);
				SetParent(hwndScintilla_, ContainingTabPage_.Handle);
				pWnd = GetParent(hwndScintilla_);

				SetWindowLong(hwndScintilla_, -16, WS_CHILD);
				SetWindowLong(hwndScintilla_, -8, (uint)ContainingTabPage_.Handle);

				ContainingTabPage_.HwndScin_ = hwndScintilla_;

				// Unlike InitializeScinWin, there are no null checks on the Parent_ chain here, so
				// a missing link ends setup in the catch after the window already exists.
				face = ContainingTabPage_.Parent_.Parent_.ScintillaFont_ + "\0";
				fontsize = ContainingTabPage_.Parent_.Parent_.ScintillaFontSize_;

				ShowWindow(hwndScintilla_, SW_SHOW);
				EnableWindow(hwndScintilla_, true);

				// Setting properties for the Scintilla Window.
				SendMessage(hwndScintilla_, 2005, IntPtr.Zero, IntPtr.Zero);
				SendMessage(hwndScintilla_, 4002, IntPtr.Zero, IntPtr.Zero);
				SendMessage(hwndScintilla_, 4001, (IntPtr)3, IntPtr.Zero);
				SendMessage(hwndScintilla_, 4002, IntPtr.Zero, IntPtr.Zero);

				fixed (byte* pFace = System.Text.Encoding.ASCII.GetBytes(face)) {
					SendMessage(hwndScintilla_, 2056, (IntPtr)STYLE_DEFAULT, (IntPtr)pFace);
				}

				SendMessage(hwndScintilla_, 2055, (IntPtr)STYLE_DEFAULT, (IntPtr)fontsize);

				fixed (byte* pTypes = System.Text.Encoding.ASCII.GetBytes(types)) {
					SendMessage(hwndScintilla_, 4005, (IntPtr)0, (IntPtr)pTypes);
				}

				fixed (byte* pInstructions = System.Text.Encoding.ASCII.GetBytes(instructions)) {
					SendMessage(hwndScintilla_, 4005, (IntPtr)1, (IntPtr)pInstructions);
				}

				fixed (byte* pKey = System.Text.Encoding.ASCII.GetBytes(fold), pValue = System.Text.Encoding.ASCII.GetBytes(one)) {
					SendMessage(hwndScintilla_, 4004, (IntPtr)pKey, (IntPtr)pValue);
				}

				fixed (byte* pKey = System.Text.Encoding.ASCII.GetBytes(foldcompact), pValue = System.Text.Encoding.ASCII.GetBytes(zero)) {
					SendMessage(hwndScintilla_, 4004, (IntPtr)pKey, (IntPtr)pValue);
				}
				fixed (byte* pKey = System.Text.Encoding.ASCII.GetBytes(foldcomment), pValue = System.Text.Encoding.ASCII.GetBytes(one)) {
					SendMessage(hwndScintilla_, 4004, (IntPtr)pKey, (IntPtr)pValue);
				}
				fixed (byte* pKey = System.Text.Encoding.ASCII.GetBytes(foldpreproc), pValue = System.Text.Encoding.ASCII.GetBytes(one)) {
					SendMessage(hwndScintilla_, 4004, (IntPtr)pKey, (IntPtr)pValue);
				}
				SendMessage(hwndScintilla_, 2004, IntPtr.Zero, IntPtr.Zero);

				ClearMargins();
				InitializeFoldingMargin();
				DefineFoldingMarkers();

				SendMessage(hwndScintilla_, 2242, IntPtr.Zero, (IntPtr)30);
				SendMessage(hwndScintilla_, 2242, (IntPtr)1, (IntPtr)20);

				SendMessage(hwndScintilla_, 2246, IntPtr.Zero, (IntPtr)1);
				SendMessage(hwndScintilla_, 2246, (IntPtr)1, (IntPtr)1);
				SendMessage(hwndScintilla_, 2246, (IntPtr)2, (IntPtr)1);

				SendMessage(hwndScintilla_, 2244, (IntPtr)0, (IntPtr)1);
				SendMessage(hwndScintilla_, 2132, (IntPtr)0, IntPtr.Zero);

				SendMessage(hwndScintilla_, 2096, (IntPtr)1, IntPtr.Zero);
				SendMessage(hwndScintilla_, 2078, IntPtr.Zero, IntPtr.Zero);
				SendMessage(hwndScintilla_, 2563, (IntPtr)1, IntPtr.Zero);
				SendMessage(hwndScintilla_, 2260, (IntPtr)1, IntPtr.Zero);

				// Sends 1 where InitializeScinWin sends 0 for this message.
				SendMessage(hwndScintilla_, 2262, (IntPtr)1, IntPtr.Zero);

				// Always 4, with no 2124 message; the form's tab settings are not read here.
				SendMessage(hwndScintilla_, 2036, (IntPtr)4, IntPtr.Zero);

				SendMessage(hwndScintilla_, 2371, IntPtr.Zero, IntPtr.Zero);

				SendMessage(hwndScintilla_, 2115, (IntPtr)1, IntPtr.Zero);
				SendMessage(hwndScintilla_, 2118, (IntPtr)1, IntPtr.Zero);

				// Setup stops here, without the 2076, 2565 and 2071 messages that
				// InitializeScinWin sends.
				SendMessage(hwndScintilla_, 2264, (IntPtr)1000, IntPtr.Zero);
			} catch (Exception Ex) {
				LogComponent.logCritical(Ex, MethodBase.GetCurrentMethod().ToString());
				LogComponent.logStack(Ex);
			}
		}

		/// <summary>
		/// Clear all the margins.
		/// </summary>
		public void ClearMargins()
		{
			try {
				// Only margin indexes 0, 1 and 2 are set to width 0; any other margin keeps its
				// width.
				SendMessage(hwndScintilla_, 2242, IntPtr.Zero, (IntPtr)0);
				SendMessage(hwndScintilla_, 2242, (IntPtr)1, (IntPtr)0);
				SendMessage(hwndScintilla_, 2242, (IntPtr)2, (IntPtr)0);
			} catch (Exception Ex) {
				LogComponent.logCritical(Ex, MethodBase.GetCurrentMethod().ToString());
				LogComponent.logStack(Ex);
			}
		}

		/// <summary>
		/// Sets up the folding margin.
		/// </summary>
		public void InitializeFoldingMargin()
		{
			try {
				// Margin 2 gets the SC_MASK_FOLDERS mask, so markers 25 to 31 draw in it, at width
				// 20.
				SendMessage(hwndScintilla_, 2240, (IntPtr)MARGIN_SCRIPT_FOLD_INDEX, IntPtr.Zero);
				SendMessage(hwndScintilla_, 2244, (IntPtr)MARGIN_SCRIPT_FOLD_INDEX, (IntPtr)SC_MASK_FOLDERS);
				SendMessage(hwndScintilla_, 2242, (IntPtr)MARGIN_SCRIPT_FOLD_INDEX, (IntPtr)20);
			} catch (Exception Ex) {
				LogComponent.logCritical(Ex, MethodBase.GetCurrentMethod().ToString());
				LogComponent.logStack(Ex);
			}
		}

		/// <summary>
		/// Define the folding markers.
		/// </summary>
		public void DefineFoldingMarkers()
		{
			try {
				// Each call pairs a marker number with a symbol number; markers 25, 26 and 27 are
				// given as literals, while the others use Scintilla constants.
				SendMessage(hwndScintilla_, Scintilla.SCI_MARKERDEFINE, (IntPtr)Scintilla.SC_MARKNUM_FOLDER, (IntPtr)2);
				SendMessage(hwndScintilla_, Scintilla.SCI_MARKERDEFINE, (IntPtr)Scintilla.SC_MARKNUM_FOLDEROPEN, (IntPtr)6);
				SendMessage(hwndScintilla_, Scintilla.SCI_MARKERDEFINE, (IntPtr)25, (IntPtr)5);
				SendMessage(hwndScintilla_, Scintilla.SCI_MARKERDEFINE, (IntPtr)27, (IntPtr)10);
				SendMessage(hwndScintilla_, Scintilla.SCI_MARKERDEFINE, (IntPtr)26, (IntPtr)5);
				SendMessage(hwndScintilla_, Scintilla.SCI_MARKERDEFINE, (IntPtr)Scintilla.SC_MARKNUM_FOLDERSUB, (IntPtr)9);
				SendMessage(hwndScintilla_, Scintilla.SCI_MARKERDEFINE, (IntPtr)Scintilla.SC_MARKNUM_FOLDERTAIL, (IntPtr)10);
				SendMessage(hwndScintilla_, 2233, (IntPtr)16, IntPtr.Zero);
			} catch (Exception Ex) {
				LogComponent.logCritical(Ex, MethodBase.GetCurrentMethod().ToString());
				LogComponent.logStack(Ex);
			}
		}

		/// <summary>
		/// Insert the c code for a for loop.
		/// </summary>
		public unsafe void InsertForLoop()
		{
			// Needs two tracked words; with fewer, nothing is changed and PreviousWordCount_ keeps
			// its value.
			if (PreviousWordCount_ < 2) {
				return;
			}

			// Word tracking starts fresh after the replacement.
			NewWord_ = true;

			// With Word_ values "i" and "n", the text is "for(i=0; i<n; i++){\n}\n": the first
			// word becomes the loop variable and the second the bound.
			string ForText = "for(" + PreviousWords_[0].Word_ + "=0; " + PreviousWords_[0].Word_ + "<" +
				PreviousWords_[1].Word_ + "; " + PreviousWords_[0].Word_ + "++){\n}\n";
			// The trailing NUL lets the insertion message find the end of the text, since GetBytes
			// adds none.
			ForText += '\0';

			fixed (byte* b = System.Text.Encoding.ASCII.GetBytes(ForText)) {
				int position1 = 0;
				int position2 = 0;

				// The range starts at the first recorded position of the first word; with an empty
				// list it stays 0.
				if (PreviousWords_[0].Position_.Count > 0) {
					position1 = PreviousWords_[0].Position_[0];
				}

				if (PreviousWords_[1].Position_.Count > 0) {
					// Ends one past the last position of the second word: with "i" at 10 and "n"
					// at 12, the target is 10 to 13, so "i n" is removed.
					position2 = PreviousWords_[1].Position_[PreviousWords_[1].Position_.Count - 1] + 1;
				}

				// Delete the previous words pressed so that they can be replaced with the for loop.
				SendMessage(hwndScintilla_, Scintilla.SCI_SETTARGETSTART, (IntPtr)position1, IntPtr.Zero); // Start selection.
				SendMessage(hwndScintilla_, Scintilla.SCI_SETTARGETEND, (IntPtr)position2, IntPtr.Zero); // End selection.
				// Delete the selection.
				string EmptyString = string.Empty;
				EmptyString += '\0';
				fixed (byte* pEmpty = System.Text.Encoding.ASCII.GetBytes(EmptyString)) {
					// A length of -1 makes the replacement read up to its NUL, so the target is
					// replaced with nothing.
					SendMessage(hwndScintilla_, Scintilla.SCI_REPLACETARGET, (IntPtr)(-1), (IntPtr)pEmpty);
				}

				// Insert the for loop and move the cursor to the correct position.
				SendMessage(hwndScintilla_, 2003, (IntPtr)position1, (IntPtr)b);
			}

			// After an expansion, two new words must be tracked before InsertForLoop acts again.
			PreviousWordCount_ = 0;
		}

		/// <summary>
		/// Function which calls the original wndproc.
		/// </summary>
		/// <param name="hWnd"></param>
		/// <param name="msg"></param>
		/// <param name="wParam"></param>
		/// <param name="lParam"></param>
		/// <returns></returns>
		public IntPtr SubclassWndProc(IntPtr hWnd, uint msg, IntPtr wParam, IntPtr lParam)
		{
			// Every message is passed on unchanged, so OriginalWndProc_ must already hold the
			// previous window procedure when this runs.
			return CallWindowProc(OriginalWndProc_, hWnd, msg, wParam, lParam);
		}
	}
}
