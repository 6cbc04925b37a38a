/*
 * Shows a code-assist popup in one of two forms, chosen by Type_ when the form loads: a list box
 * of candidate words, or a native Scintilla child window that displays a function signature with
 * part of it given its own style. The constructors record the owning main form and calling tab
 * page and create empty word and image lists. For list tips, callers store a space-separated word
 * string and populate the lists; the Load handler then builds the list box from those same list
 * objects. Double-clicking an entry inserts it into the active editor, closes the popup and
 * returns focus to the tab. For function tips, Load creates and styles the Scintilla window,
 * writes CurrentWord_.Word_ into it and shows it.
 */
using System;
using System.ComponentModel;
using System.Drawing;
using System.Runtime.InteropServices;
using System.Windows.Forms;
using System.Reflection;
using System.Collections.Generic;

namespace TelnoNia
{
    public class CallTipForm : Form
    {
        /// <summary>
        /// Win32 values passed to the user32 imports declared below.
        /// </summary>
        private const Int32 SW_SHOW = 5;
        private const UInt32 WS_CHILD = 0x40000000;
        private const UInt32 WS_VISIBLE = 0x08000000;
        private const UInt32 WS_TABSTOP = 0x00010000;
        private const UInt32 WS_CLIPCHILDREN = 0x80000000;
        private const Int32 WS_EX_TOPMOST = 8;
        private const UInt32 WS_CAPTION = 0x00C00000;
        private const Int32 SC_MASK_FOLDERS = -33554432;
        private const Int32 HWND_TOP = 0;
        private const Int32 HWND_TOPMOST = -1;
        private const Int32 HWND_NOTOPMOST = -2;
        private const UInt32 SWP_SHOWWINDOW = 0x0040;
        public ScinWin SW_;
        /// <summary>
        /// Owning main form; it supplies the active editor handle, the Scintilla settings and
        /// colour conversion, and the text insertion used on double-click.
        /// </summary>
        public Form1 TenaciousC_;
        /// <summary>
        /// Native handle set by InitializeScinWin and IntPtr.Zero before that, so the text and
        /// style methods below only act after that call.
        /// </summary>
        public IntPtr hwndScintilla_;
        public ScinTabPage CallingTabPage_;

        /// <summary>
        /// Created in the Load handler only for the list-type tips; it stays null for FUNCTION tips
        /// and before the form loads.
        /// </summary>
        public TenaciousCListBox CallTipListBox_;
        public int ListBoxMax_ = 0;
        /// <summary>
        /// Raw space-separated word list stored by SetListBoxText and later split by
        /// PopulateListBoxText.
        /// </summary>
        public string ListBoxString_;
        public ImageList _imageList;
        /// <summary>
        /// When this is CHARADDED, the Load handler preselects the first list entry.
        /// </summary>
        public CallTipAction CTA_ = CallTipAction.NONE;

        private System.ComponentModel.IContainer components;

        [DllImport("user32.dll")]
        public static extern IntPtr CreateWindowEx(int dwExStyle, string lpClassName, string lpWindowName, UInt32 dwStyle, int x, int y, int nWidth, int nHeight, IntPtr hWndParent, IntPtr hMenu, IntPtr hInstance, IntPtr lpParam);

        [DllImport("user32.dll")]
        public static extern bool ShowWindow(IntPtr hWnd, Int32 nCmdShow);

        [DllImport("user32.dll")]
        static extern IntPtr SetParent(IntPtr hWndChild, IntPtr hWndNewParent);

        [DllImport("user32.dll")]
        static extern IntPtr GetParent(IntPtr hWnd);

        [DllImport("user32.dll")]
        public static extern bool EnableWindow(IntPtr hWnd, bool bEnable);

        [DllImport("user32.dll")]
        public static extern int SendMessage(IntPtr hWnd, UInt32 Msg,
           IntPtr wParam, IntPtr lParam);

        [DllImport("user32.dll")]
        static extern UInt32 SetWindowLong(IntPtr hWnd, Int32 nIndex,
          UInt32 dwNewLong);

        [DllImport("user32.dll")]
        public static extern bool SetWindowPos(IntPtr hWnd, IntPtr hWndInsertAfter, int X, int Y, int cx, int cy, uint uFlags);

        /// <summary>
        /// PopulateListBoxText adds one image to _imageList for every word it adds here, which
        /// keeps the word and image counts equal.
        /// </summary>
        public List<string> _itemList = new List<string>();
        public List<bool> _isDrawList = new List<bool>();

        /// <summary>
        /// For FUNCTION tips, Word_ is the signature text written into the Scintilla window at
        /// load.
        /// </summary>
        public CurrentWord CurrentWord_ = new CurrentWord();
        public CallTipType Type_ = CallTipType.NONE;
        
        public bool IsFunction_;
        /// <summary>
        /// Changes the height InitializeScinWin gives the Scintilla child window.
        /// </summary>
        public bool ShowHScroll = false;

        /// <summary>
        /// Applied only by DefineCallTipScinStyles, so changes must come before InitializeScinWin
        /// runs in the Load handler.
        /// </summary>
        public string IntellisenseFontName_ = "Arial";
        public float IntellisenseFontSize_ = 12;

        #region Constructors
        /// <summary>
        /// With Type_ left at NONE, the Load handler builds nothing unless a caller sets Type_
        /// before the form is shown.
        /// </summary>
        public CallTipForm(Form1 parent, ScinTabPage tabpage)
        {
            TenaciousC_ = parent;
            Type_ = CallTipType.NONE;
            CallingTabPage_ = tabpage;
            IsFunction_ = false;
            // The Load handler is attached first, and InitializeListBox then replaces the
            // field-initialised lists, so Load always hands the list box the instances created
            // here.
            this.Load += new EventHandler(CallTipForm_Load);
            InitializeComponent();
            InitializeListBox();
        }

        public CallTipForm(Form1 parent, CallTipType ctt, ScinTabPage tabpage)
        {
            TenaciousC_ = parent;
            Type_ = ctt;
            CallingTabPage_ = tabpage;
            IsFunction_ = false;
            this.Load += new System.EventHandler(CallTipForm_Load);
            InitializeComponent();
            InitializeListBox();
        }

        /// <summary>
        /// Picks the UI from Type_; NONE and any other value leave the form empty.
        /// </summary>
        public void CallTipForm_Load(object sender, EventArgs e)
        {
            switch (Type_)
            {
                case CallTipType.AUTOCOMPLETE:
                case CallTipType.STRUCT:
                case CallTipType.MOUSEDWELL:
                    // The list box receives the form's own lists, so the words must be added
                    // through PopulateListBoxText before the form loads.
                    CallTipListBox_ = new TenaciousCListBox(_imageList, _itemList, _isDrawList);
                    CallTipListBox_.DoubleClick += new EventHandler(CallTipListBox__DoubleClick);
                    Controls.Add(this.CallTipListBox_);
                    if (CTA_ == CallTipAction.CHARADDED)
                    {
                        this.CallTipListBox_.SelectedIndex = 0;
                    }
                    break;
                case CallTipType.FUNCTION:
                    // The window must exist before the text is written, and it is shown only after
                    // its text and styles are in place.
                    InitializeScinWin();
                    SetCallTipFunctionText(CurrentWord_.Word_, false);

                    ShowWindow(hwndScintilla_, SW_SHOW);
                    break;
            }
        }

        private void CallTipListBox__DoubleClick(object sender, EventArgs e)
        {
            // An index of -1 means no entry is selected, so nothing is inserted and the popup
            // stays open.
            if (CallTipListBox_.SelectedIndex == -1)
            {
                return;
            }

            // Asks the selected editor for its caret position by message and gets the word at that
            // position.
            CurrentWord CW = TenaciousC_.GetCurrentWord(SendMessage(TenaciousC_.TCM_.GetSelectedScinHandle(), Scintilla.SCI_GETCURRENTPOS, (System.IntPtr)(0), (System.IntPtr)(0)));

            // STRUCT entries are inserted as they are; the other types also pass the word at the
            // caret to AddScintillaText.
            if ((Type_ == CallTipType.STRUCT))
            {
                TenaciousC_.AddScintillaText(CallTipListBox_.SelectedItem.ToString());
            }
            else
            {
                TenaciousC_.AddScintillaText(CallTipListBox_.SelectedItem.ToString(), CW.Word_);
            }

            // Type_ is reset before Close, so this form is left marked as inactive.
            Type_ = CallTipType.NONE;
            Close();

            // Focus goes back to the editor of the currently selected tab.
            CallingTabPage_.SetTabFocus(TenaciousC_.TCM_.GetScinHandleAt(TenaciousC_.TCM_.GetSelectedTabIndex()));
        }

        #endregion

        #region Scintilla Functions

        public void InitializeScinWin()
        {
            SW_ = new ScinWin(true);

            this.SuspendLayout();

            // The module instance handle of the running assembly is passed to CreateWindowEx for
            // the new window.
            IntPtr IP_ = System.Runtime.InteropServices.Marshal.GetHINSTANCE
            (System.Reflection.Assembly.GetExecutingAssembly().GetModules()[0]);

            // The child is made slightly larger than the form: with a Height of 200 it is 195 high
            // when ShowHScroll is set and 210 otherwise, and it is always 10 wider than Width.
            hwndScintilla_ = CreateWindowEx(0, "Scintilla", "",
            WS_CHILD | WS_VISIBLE | WS_CLIPCHILDREN,
            0, 0, Width + 10, ShowHScroll ? this.Height - 5 : this.Height + 10
            , this.Handle, System.IntPtr.Zero, IP_, IntPtr.Zero);

            IntPtr Test = GetParent(hwndScintilla_);
            SetParent(hwndScintilla_, this.Handle);
            Test = GetParent(hwndScintilla_);

            SendMessage(hwndScintilla_, 2242, (System.IntPtr)(0), (System.IntPtr)(0));
            SendMessage(hwndScintilla_, 2242, (System.IntPtr)(1), (System.IntPtr)(0));
            SendMessage(hwndScintilla_, 2005, (System.IntPtr)(0), (System.IntPtr)(0));
            SendMessage(hwndScintilla_, 2004, (System.IntPtr)(0), (System.IntPtr)(0));

            SetWindowLong(hwndScintilla_, -16, (uint)WS_CHILD);
            SetWindowLong(hwndScintilla_, -8, (uint)(int)(this.Handle));

            // The theme is applied before the window's colours are set.
            ScintillaThemes theme = TenaciousC_.ScintillaSettings_.CurrentTheme_;
            TenaciousC_.ScintillaSettings_.DetermineTheme(theme);
            SendMessage(hwndScintilla_, 2090, (System.IntPtr)(6), (System.IntPtr)(0));

            // ConvertRGB turns the three components into the integer value passed as the message's
            // lParam.
            SendMessage(hwndScintilla_, 2051, (System.IntPtr)(32),
                (System.IntPtr)TenaciousC_.ScintillaSettings_.ConvertRGB(10, 10, 10));
            SendMessage(hwndScintilla_, 2052, (System.IntPtr)(32),
                (System.IntPtr)TenaciousC_.ScintillaSettings_.ConvertRGB(244, 237, 202));

            // Styles are defined last, once the window and its theme settings exist.
            DefineCallTipScinStyles();
        }

        public void SetTopLevelForm(bool blnTop)
        {
            SetTopLevel(blnTop);
        }
        #endregion

        #region CallTipListBox
        /// <summary>
        /// Replaces all three lists with new empty ones; this runs in both constructors, before the
        /// Load handler uses them.
        /// </summary>
        public void InitializeListBox()
        {
            _imageList = new ImageList();
            _itemList = new System.Collections.Generic.List<string>();
            _isDrawList = new List<bool>();
        }

        /// <summary>
        /// Only stores the string, so PopulateListBoxText must be called later to turn it into
        /// items.
        /// </summary>
        public void SetListBoxText(ref string strWordList)
        {
            ListBoxString_ = strWordList;
        }

        /// <summary>
        /// Splitting on single spaces leaves empty entries between repeated spaces: "foo  bar "
        /// splits into "foo", "", "bar", "", and only foo and bar are added. A null ListBoxString_
        /// throws here, so SetListBoxText must run first.
        /// </summary>
        public void PopulateListBoxText()
        {
            string[] SplitText = ListBoxString_.Split(' ');

            foreach (string Text in SplitText)
            {
                if (Text != " " && Text.Trim() != "")
                {
                    _itemList.Add(Text);
                    PopulateListBoxImages(Text);
                }
            }
        }

        /// <summary>
        /// Every word gets the same image, loaded from disk on each call, so the image count keeps
        /// pace with the item count. A file that cannot be loaded throws from Image.FromFile, and
        /// that exception passes up through PopulateListBoxText.
        /// </summary>
        public void PopulateListBoxImages(string word)
        {
            Image Img;
            string Path = "";

            Path = TenaciousC_.FindDirectory("source_c.png", "Images");
            Img = Image.FromFile(System.IO.Path.Combine(Path, "source_c.png"));
            _imageList.Images.Add(Img);
        }
        #endregion

        #region AutoComplete Calltips
        /// <summary>
        /// For "int max(int a, int b)", Open is 7 and Close is 20. The text between them, "int a,
        /// int b" with length 12, is written after "int max(" followed by ")", and StyleScinWin is
        /// passed start 9 (Open + 2) and length 12 with styles 20 and 31.
        /// </summary>
        public void SetCallTipFunctionText(String CallTipText, bool UseItalics)
        {
            try
            {
                ScintillaFunctions SF = new ScintillaFunctions();
                
                int Open = CallTipText.IndexOf('(');
                int Close = CallTipText.IndexOf(')');

                // With no '(' or no ')' the window's existing text is left unchanged.
                if (Open == -1 || Close == -1)
                {
                    return;
                }

                string CallTip = "";
                // Adjacent parentheses, as in "f()", give an empty parameter text.
                if ((Close - 1) == Open)
                {
                    CallTip = "";
                }
                else
                {
                    CallTip = CallTipText.Substring(Open + 1, Close - Open - 1);
                }

                string[] SplitString = CallTipText.Split('(');

                if (SplitString.Length > 1)
                {
                    SF.ScintillaSetText(hwndScintilla_, SplitString[0] + "(");
                }
                else
                {
                    return;
                }

                SF.ScintillaAppendText(hwndScintilla_, CallTip + ")", false);
                SF.StyleScinWin(hwndScintilla_, Open + 2, Close - Open - 1, 20, 31);
            }
            catch (Exception eSetCallTipFunction)
            {
                LogComponent.logCritical(eSetCallTipFunction, MethodBase.GetCurrentMethod().ToString());
                LogComponent.logStack(eSetCallTipFunction, "");
            }
        }


        /// <summary>
        /// For LineText_ "f(a, b, c)" with CurrentParam_ 2, the text from '(' splits on commas into
        /// "(a", " b", " c)". The second piece " b" is first found at index 4, so StyleScinWin is
        /// passed start 5 and length 2. A CurrentParam_ larger than the piece count styles the last
        /// piece. A line without '(' or a CurrentParam_ of 0 throws in Substring or the indexing,
        /// and the exception is caught and logged.
        /// </summary>
        public void SetCallTipFunctionText(FunctionParams fp, bool UseItalics)
        {
            try
            {
                int leftParenth = fp.LineText_.IndexOf('(');
                int rightParenth = fp.LineText_.IndexOf(')');

                string fplettextSubstring = fp.LineText_.Substring(leftParenth);
                string[] SplitString = fplettextSubstring.Split(',');

                ScintillaFunctions SF = new ScintillaFunctions();

                if (SplitString.Length > 1)
                {
                    if (SplitString.Length >= fp.CurrentParam_)
                    {
                        int Index = fp.LineText_.IndexOf(SplitString[fp.CurrentParam_ - 1]);
                        SF.ScintillaSetText(hwndScintilla_, fp.LineText_);
                        SF.StyleScinWin(hwndScintilla_, Index + 1, SplitString[fp.CurrentParam_ - 1].Length, 20, 31);
                    }
                    else
                    {
                        int Index = fp.LineText_.IndexOf(SplitString[SplitString.Length - 1]);
                        SF.ScintillaSetText(hwndScintilla_, fp.LineText_);
                        SF.StyleScinWin(hwndScintilla_, Index + 1, SplitString[SplitString.Length - 1].Length, 20, 31);
                    }
                }
                else
                {
                    // With no comma, "g(x)" gives a first piece of "(x". With ')' at 3 this passes
                    // start 2 and length 1. Without a ')', as in "g(x", the length is that of
                    // "(x", which is 2.
                    string[] SplitRightParenth = fplettextSubstring.Split(')');
                    if (SplitRightParenth.Length > 0)
                    {
                        if (SplitRightParenth[0].Trim() != "")
                        {
                            SF.ScintillaSetText(hwndScintilla_, fp.LineText_);
                            int ParamLength = 0;
                            if (rightParenth == -1)
                            {
                                ParamLength = fplettextSubstring.Length;
                                SF.StyleScinWin(hwndScintilla_, leftParenth + 1, ParamLength, 20, 31);
                            }
                            else
                            {
                                ParamLength = rightParenth - (leftParenth + 1);
                                // A ')' placed before the '(' gives a negative length, and that
                                // case is skipped.
                                if (ParamLength > -1)
                                {
                                    SF.StyleScinWin(hwndScintilla_, leftParenth + 1, ParamLength, 20, 31);
                                }
                            }
                        }
                    }
                }
            }
            catch (Exception eSetCallTipFunction)
            {
                LogComponent.logCritical(eSetCallTipFunction, MethodBase.GetCurrentMethod().ToString());
                LogComponent.logStack(eSetCallTipFunction, "");
            }
        }

        /// <summary>
        /// Replaces the whole window text; AppendScintillaText below adds to it instead.
        /// </summary>
        public void SetScintillaText(String text, bool UseItalics)
        {
            ScintillaFunctions ScintillaFunc = new ScintillaFunctions();

            ScintillaFunc.ScintillaSetText(hwndScintilla_, text);
        }

        public void AppendScintillaText(String text, bool UseItalics)
        {
            ScintillaFunctions ScintillaFunc = new ScintillaFunctions();

            ScintillaFunc.ScintillaAppendText(hwndScintilla_, text, false);
        }

        /// <summary>
        /// Gives styles 0 through 30 the intellisense font name, the font size and the same pair of
        /// colours; style 20 also gets two extra messages. The size is cast to long, so a size of
        /// 12.5 is sent as 12.
        /// </summary>
        public unsafe void DefineCallTipScinStyles()
        {
            string STR = IntellisenseFontName_ + '\0';

            SendMessage(hwndScintilla_, 2074, (System.IntPtr)32, (System.IntPtr)1);

            for (int i = 0; i < 31; i++)
            {
                if (i != 32)
                {
                    if (i == 20)
                    {
                        // fixed pins the ASCII bytes of the null-terminated name, so the pointer
                        // stays valid for the length of the synchronous SendMessage call.
                        fixed (byte* s = System.Text.Encoding.ASCII.GetBytes(STR))
                        {
                            SendMessage(hwndScintilla_, 2056, (System.IntPtr)i, (System.IntPtr)s);
                        }
                        SendMessage(hwndScintilla_, 2055, (System.IntPtr)i, (System.IntPtr)(long)(IntellisenseFontSize_));
                        SendMessage(hwndScintilla_, 2054, (System.IntPtr)i, (System.IntPtr)0);
                        SendMessage(hwndScintilla_, 2053, (System.IntPtr)i, (System.IntPtr)1);
                        SendMessage(hwndScintilla_, 2051, (System.IntPtr)20,
                        (System.IntPtr)(TenaciousC_.ScintillaSettings_.ConvertRGB(30, 30, 30)));
                        SendMessage(hwndScintilla_, 2052, (System.IntPtr)20,
                        (System.IntPtr)(TenaciousC_.ScintillaSettings_.ConvertRGB(244, 237, 202)));
                    }
                    else
                    {
                        fixed (byte* s = System.Text.Encoding.ASCII.GetBytes(STR))
                        {
                            SendMessage(hwndScintilla_, 2056, (System.IntPtr)i, (System.IntPtr)s);
                        }
                        SendMessage(hwndScintilla_, 2051, (System.IntPtr)i,
                        (System.IntPtr)(TenaciousC_.ScintillaSettings_.ConvertRGB(30, 30, 30)));
                        SendMessage(hwndScintilla_, 2052, (System.IntPtr)i,
                        (System.IntPtr)(TenaciousC_.ScintillaSettings_.ConvertRGB(244, 237, 202)));
                        SendMessage(hwndScintilla_, 2055, (System.IntPtr)i, (System.IntPtr)(long)(IntellisenseFontSize_));
                    }
                }
            }
        }
        #endregion

        /// <summary>
        /// Moves the given window to the form's top-left corner and sizes it to the form's Width
        /// and Height less 5 each. SWP_SHOWWINDOW also shows it. Failures are logged, not rethrown.
        /// </summary>
        public void ResizeEditor(IntPtr hWnd)
        {
            try
            {
                Int32 topMost = HWND_TOP;
                UInt32 SWP_FLAGS = SWP_SHOWWINDOW;

                this.SuspendLayout();
                SetWindowPos(hWnd, (System.IntPtr)(topMost), 0, 0, Width - 5, Height - 5, SWP_FLAGS);
                this.ResumeLayout();
            }
            catch (Exception eResizeEditor)
            {
                LogComponent.logCritical(eResizeEditor, MethodBase.GetCurrentMethod().ToString());
                LogComponent.logStack(eResizeEditor, "");
            }
        }

        /// <summary>
        /// Takes effect the next time DefineCallTipScinStyles runs.
        /// </summary>
        public void SetCallTipFontName(string fontName)
        {
            IntellisenseFontName_ = fontName + '\0';
        }


        public void SetCallTipFontSize(float fontSize)
        {
            IntellisenseFontSize_ = fontSize;
        }

        #region Component Designer
        /// <summary>
        /// Releases designer components, then lets the base Form dispose its handle and child
        /// controls.
        /// </summary>
        protected override void Dispose(bool disposing)
        {
            if (disposing && (components != null))
            {
                components.Dispose();
            }
            base.Dispose(disposing);
        }

        /// <summary>
        /// Designer setup: a white, borderless-button form with a 284 by 262 client area.
        /// </summary>
        private void InitializeComponent()
        {
            this.SuspendLayout();
            // 
            // CallTipForm
            // 
            this.AutoScaleDimensions = new System.Drawing.SizeF(6F, 13F);
            this.AutoScaleMode = System.Windows.Forms.AutoScaleMode.Font;
            this.BackColor = System.Drawing.Color.White;
            this.ClientSize = new System.Drawing.Size(284, 262);
            this.ControlBox = false;
            this.MaximizeBox = false;
            this.MinimizeBox = false;
            this.Name = "CallTipForm";
            this.ResumeLayout(false);
        }
        #endregion
    }
}
