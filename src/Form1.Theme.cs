/*
 * Sends the colours of a ScintillaTheme into Scintilla editor controls as window messages, one
 * setting per message. One WriteScinTheme overload walks every tab counted by TCM_.TabInfoL_ and
 * gets each tab's editor handle from TCM_.GetScinHandleAt. The other themes a single handle passed
 * in by the caller. Both send the same style, caret, selection, brace, indentation-guide and
 * fold-marker colours, then finish with a ChangeMarkerColors call, which picks fold-symbol colours
 * from the shared FoldSymbolIndex_ field. The form stores no theme itself: the colours live only
 * inside each editor, so an editor created later has to be themed again.
 */
#region USING_DIRECTIVES

using System;
using System.Timers;
using System.Reflection;
using System.Windows.Forms;

using System.Drawing.Drawing2D;
using System.Security.Cryptography;
using System.Media;
using Microsoft.Win32;
using QlmLicenseLib;
#endregion
namespace TelnoNia
{
    public partial class Form1 : Form
    {
        #region THEME
        /// <summary>
        /// Themes every open tab. For each index from 0 to TabInfoL_.Count - 1 it gets the editor
        /// handle and sends the full message set, and with no tabs the loop never runs and nothing
        /// is sent. Style colours go in lParam and style numbers in wParam. Caret and
        /// additional-selection colours and the alphas go in wParam with lParam 0. Scintilla reads
        /// a colour integer with red in the low byte and blue in the third, so pure red is 0x0000FF
        /// and pure blue is 0xFF0000.
        /// </summary>
        public void WriteScinTheme(ScintillaTheme Theme)
        {
            // One try spans the whole loop. An exception while theming tab k leaves tabs 0 to k-1
            // fully themed, tab k partly themed and later tabs untouched. It is then logged and
            // not rethrown.
            try
            {
                // The same index i bounds the loop through TabInfoL_.Count and selects the editor
                // through GetScinHandleAt, so the two have to line up tab for tab. The handle is
                // fetched again for every message rather than kept in a local.
                for (int i = 0; i < TCM_.TabInfoL_.Count; i++)
                {
                    // 2051 is SCI_STYLESETFORE and 2052 is SCI_STYLESETBACK, and style 32 is
                    // STYLE_DEFAULT. Changing style 32 alone does not recolour the lexer styles
                    // that already exist. That is why each style below is given BackgroundRGB_
                    // explicitly.
                    SendMessage(TCM_.GetScinHandleAt(i), (uint)2051, (IntPtr)32, (IntPtr)Theme.DefaultTextRGB_);
                    // BACKGROUND
                    SendMessage(TCM_.GetScinHandleAt(i), (uint)2052, (IntPtr)32, (IntPtr)Theme.BackgroundRGB_);
                    // LINENUMBER
                    SendMessage(TCM_.GetScinHandleAt(i), (uint)2051, (IntPtr)33, (IntPtr)Theme.DefaultTextRGB_);
                    // LINENUMBER BACKGROUND
                    SendMessage(TCM_.GetScinHandleAt(i), (uint)2052, (IntPtr)33, (IntPtr)Theme.LinenumberRGB_);
                    // FOLD FORE
                    SendMessage(TCM_.GetScinHandleAt(i), (uint)2290, (IntPtr)1, (IntPtr)Theme.LinenumberRGB_);
                    // 2290 sets the fold margin colour and 2291 its highlight colour. Both treat
                    // wParam as an on/off flag, so the 1 here and the 2 below both mean on. The
                    // FOLD BACK pair sent next therefore replaces these LinenumberRGB_ values.
                    SendMessage(TCM_.GetScinHandleAt(i), (uint)2291, (IntPtr)1, (IntPtr)Theme.LinenumberRGB_);
                    // FOLD BACK
                    SendMessage(TCM_.GetScinHandleAt(i), (uint)2290, (IntPtr)2, (IntPtr)Theme.FoldMarginBack_);
                    // After this pair, FoldMarginBack_ is both the margin colour and the highlight
                    // colour. The margin's pattern of the two colours then shows as one flat fill.
                    SendMessage(TCM_.GetScinHandleAt(i), (uint)2291, (IntPtr)2, (IntPtr)Theme.FoldMarginBack_);

                    // WORD 1
                    SendMessage(TCM_.GetScinHandleAt(i), (uint)2051, (IntPtr)5, (IntPtr)Theme.WordRGB_);
                    // WORD BACKGROUND
                    SendMessage(TCM_.GetScinHandleAt(i), (uint)2052, (IntPtr)5, (IntPtr)Theme.BackgroundRGB_);

                    // WORD 2
                    SendMessage(TCM_.GetScinHandleAt(i), (uint)2051, (IntPtr)16, (IntPtr)Theme.Word2RGB_);
                    // WORD2 BACKGROUND
                    SendMessage(TCM_.GetScinHandleAt(i), (uint)2052, (IntPtr)16, (IntPtr)Theme.BackgroundRGB_);

                    // DEFAULT
                    SendMessage(TCM_.GetScinHandleAt(i), (uint)2051, (IntPtr)Scintilla.SCE_CPP_DEFAULT, (IntPtr)Theme.DefaultTextRGB_);
                    // DEFAULT BACKGROUND
                    SendMessage(TCM_.GetScinHandleAt(i), (uint)2052, (IntPtr)Scintilla.SCE_CPP_DEFAULT, (IntPtr)Theme.BackgroundRGB_);
                    // IDENTIFIER
                    SendMessage(TCM_.GetScinHandleAt(i), (uint)2051, (IntPtr)Scintilla.SCE_CPP_IDENTIFIER, (IntPtr)Theme.DefaultTextRGB_);
                    // IDENTIFIER BACKGROUND
                    SendMessage(TCM_.GetScinHandleAt(i), (uint)2052, (IntPtr)Scintilla.SCE_CPP_IDENTIFIER, (IntPtr)Theme.BackgroundRGB_);

                    // PREPROCESSOR
                    SendMessage(TCM_.GetScinHandleAt(i), (uint)2051, (IntPtr)Scintilla.SCE_CPP_PREPROCESSOR, (IntPtr)Theme.PreprocessorRGB_);
                    // PREPROCESSOR BACKGROUND
                    SendMessage(TCM_.GetScinHandleAt(i), (uint)2052, (IntPtr)Scintilla.SCE_CPP_PREPROCESSOR, (IntPtr)Theme.BackgroundRGB_);

                    // COMMENT 
                    SendMessage(TCM_.GetScinHandleAt(i), (uint)2051, (IntPtr)Scintilla.SCE_CPP_COMMENT, (IntPtr)Theme.CommentRGB_);
                    // COMMENT BACKGROUND
                    SendMessage(TCM_.GetScinHandleAt(i), (uint)2052, (IntPtr)Scintilla.SCE_CPP_COMMENT, (IntPtr)Theme.BackgroundRGB_);
                    // COMMENTLINE
                    SendMessage(TCM_.GetScinHandleAt(i), (uint)2051, (IntPtr)Scintilla.SCE_CPP_COMMENTLINE, (IntPtr)Theme.CommentLineRGB_);
                    // COMMENTLINE BACKGROUND
                    SendMessage(TCM_.GetScinHandleAt(i), (uint)2052, (IntPtr)Scintilla.SCE_CPP_COMMENTLINE, (IntPtr)Theme.BackgroundRGB_);
                    // COMMENTDOC  
                    SendMessage(TCM_.GetScinHandleAt(i), (uint)2051, (IntPtr)Scintilla.SCE_CPP_COMMENTDOC, (IntPtr)Theme.CommentDocRGB_);
                    // COMMENTDOC BACKGROUND
                    SendMessage(TCM_.GetScinHandleAt(i), (uint)2052, (IntPtr)Scintilla.SCE_CPP_COMMENTDOC, (IntPtr)Theme.BackgroundRGB_);
                    // COMMENTDOCKEYWORD  
                    SendMessage(TCM_.GetScinHandleAt(i), (uint)2051, (IntPtr)Scintilla.SCE_CPP_COMMENTDOCKEYWORD, (IntPtr)Theme.CommentDocKeywordRGB_);
                    // COMMENTDOCKEYWORD BACKGROUND
                    SendMessage(TCM_.GetScinHandleAt(i), (uint)2052, (IntPtr)Scintilla.SCE_CPP_COMMENTDOCKEYWORD, (IntPtr)Theme.BackgroundRGB_);
                    // COMMENTLINEDOC 
                    SendMessage(TCM_.GetScinHandleAt(i), (uint)2051, (IntPtr)Scintilla.SCE_CPP_COMMENTLINEDOC, (IntPtr)Theme.CommentLineDocRGB_);
                    // COMMENTLINEDOC BACKGROUND
                    SendMessage(TCM_.GetScinHandleAt(i), (uint)2052, (IntPtr)Scintilla.SCE_CPP_COMMENTLINEDOC, (IntPtr)Theme.BackgroundRGB_);
                    // COMMENTDOCKEYWORDERROR
                    SendMessage(TCM_.GetScinHandleAt(i), (uint)2051, (IntPtr)Scintilla.SCE_CPP_COMMENTDOCKEYWORDERROR, (IntPtr)Theme.COMMENTDOCKEYWORDERRORRGB_);
                    // COMMENTDOCKEYWORDERROR BACKGROUND
                    SendMessage(TCM_.GetScinHandleAt(i), (uint)2052, (IntPtr)Scintilla.SCE_CPP_COMMENTDOCKEYWORDERROR, (IntPtr)Theme.BackgroundRGB_);

                    // STRING
                    SendMessage(TCM_.GetScinHandleAt(i), (uint)2051, (IntPtr)Scintilla.SCE_CPP_STRING, (IntPtr)Theme.StringRGB_);
                    // STRING BACKGROUND
                    SendMessage(TCM_.GetScinHandleAt(i), (uint)2052, (IntPtr)Scintilla.SCE_CPP_STRING, (IntPtr)Theme.BackgroundRGB_);
                    // CHARACTER
                    SendMessage(TCM_.GetScinHandleAt(i), (uint)2051, (IntPtr)Scintilla.SCE_CPP_CHARACTER, (IntPtr)Theme.CharacterRGB_);
                    // CHARACTER BACKGROUND
                    SendMessage(TCM_.GetScinHandleAt(i), (uint)2052, (IntPtr)Scintilla.SCE_CPP_CHARACTER, (IntPtr)Theme.BackgroundRGB_);

                    // OPERATOR
                    SendMessage(TCM_.GetScinHandleAt(i), (uint)2051, (IntPtr)Scintilla.SCE_CPP_OPERATOR, (IntPtr)Theme.OperatorRGB_);
                    // OPERATOR BACKGROUND
                    SendMessage(TCM_.GetScinHandleAt(i), (uint)2052, (IntPtr)Scintilla.SCE_CPP_OPERATOR, (IntPtr)Theme.BackgroundRGB_);
                    // NUMBER
                    SendMessage(TCM_.GetScinHandleAt(i), (uint)2051, (IntPtr)Scintilla.SCE_CPP_NUMBER, (IntPtr)Theme.NumberRGB_);
                    // NUMBER BACKGROUND
                    SendMessage(TCM_.GetScinHandleAt(i), (uint)2052, (IntPtr)Scintilla.SCE_CPP_NUMBER, (IntPtr)Theme.BackgroundRGB_);

                    // GLOBALCLASS
                    SendMessage(TCM_.GetScinHandleAt(i), (uint)2051, (IntPtr)Scintilla.SCE_CPP_GLOBALCLASS, (IntPtr)Theme.GlobalClassRGB_);
                    // GLOBALCLASS BACKGROUND
                    SendMessage(TCM_.GetScinHandleAt(i), (uint)2052, (IntPtr)Scintilla.SCE_CPP_GLOBALCLASS, (IntPtr)Theme.BackgroundRGB_);

                    // REGEX
                    SendMessage(TCM_.GetScinHandleAt(i), (uint)2051, (IntPtr)Scintilla.SCE_CPP_REGEX, (IntPtr)Theme.RegexRGB_);
                    // REGEX BACKGROUND
                    SendMessage(TCM_.GetScinHandleAt(i), (uint)2052, (IntPtr)Scintilla.SCE_CPP_REGEX, (IntPtr)Theme.BackgroundRGB_);
                    // STRINGEOL
                    SendMessage(TCM_.GetScinHandleAt(i), (uint)2051, (IntPtr)Scintilla.SCE_CPP_STRINGEOL, (IntPtr)Theme.StringEOLRGB_);
                    // STRINGEOL BACKGROUND
                    SendMessage(TCM_.GetScinHandleAt(i), (uint)2052, (IntPtr)Scintilla.SCE_CPP_STRINGEOL, (IntPtr)Theme.BackgroundRGB_);
                    // UUID
                    SendMessage(TCM_.GetScinHandleAt(i), (uint)2051, (IntPtr)Scintilla.SCE_CPP_UUID, (IntPtr)Theme.UuidRGB_);
                    // UUID BACKGROUND
                    SendMessage(TCM_.GetScinHandleAt(i), (uint)2052, (IntPtr)Scintilla.SCE_CPP_UUID, (IntPtr)Theme.BackgroundRGB_);
                    // VERBATIM
                    SendMessage(TCM_.GetScinHandleAt(i), (uint)2051, (IntPtr)Scintilla.SCE_CPP_VERBATIM, (IntPtr)Theme.VerbatimRGB_);
                    // VERBATIM BACKGROUND
                    SendMessage(TCM_.GetScinHandleAt(i), (uint)2052, (IntPtr)Scintilla.SCE_CPP_VERBATIM, (IntPtr)Theme.BackgroundRGB_);

                    // CARET
                    SendMessage(TCM_.GetScinHandleAt(i), Scintilla.SCI_SETCARETLINEBACK, (IntPtr)Theme.CaretBackRGB_, (IntPtr)0x0);
                    // CARET ALPHA
                    SendMessage(TCM_.GetScinHandleAt(i), Scintilla.SCI_SETCARETLINEBACKALPHA, (IntPtr)Theme.CaretA_, (IntPtr)0x0);
                    // CARET FORE
                    SendMessage(TCM_.GetScinHandleAt(i), Scintilla.SCI_SETCARETFORE, (IntPtr)Theme.CaretForeRGB_, (IntPtr)0x0);

                    // MAIN SELECTION FORE
                    SendMessage(TCM_.GetScinHandleAt(i), Scintilla.SCI_SETSELFORE, (IntPtr)0, (IntPtr)Theme.DefaultTextRGB_);
                    // MAIN SELECTION BACK
                    SendMessage(TCM_.GetScinHandleAt(i), Scintilla.SCI_SETSELBACK, (IntPtr)1, (IntPtr)Theme.MainSelectionBackRGB_);
                    // ALPHA
                    SendMessage(TCM_.GetScinHandleAt(i), Scintilla.SCI_SETSELALPHA, (IntPtr)Theme.MainSelectionA_, (IntPtr)0x0);
                    // ADD SELECTION BACK
                    SendMessage(TCM_.GetScinHandleAt(i), Scintilla.SCI_SETADDITIONALSELBACK, (IntPtr)Theme.AddSelectionBackRGB_, (IntPtr)0x0);
                    // ADD SELECTION ALPHA
                    SendMessage(TCM_.GetScinHandleAt(i), Scintilla.SCI_SETADDITIONALSELALPHA, (IntPtr)Theme.AddSelectionA_, (IntPtr)0x0);

                    // BRACE BACK
                    SendMessage(TCM_.GetScinHandleAt(i), (uint)2052, (IntPtr)34, (IntPtr)Theme.BracesBackRGB_);
                    // BRACE FORE
                    SendMessage(TCM_.GetScinHandleAt(i), (uint)2051, (IntPtr)34, (IntPtr)Theme.BracesForeRGB_);

                    // INDENTATION GUIDE BACK
                    SendMessage(TCM_.GetScinHandleAt(i), (uint)2052, (IntPtr)37, (IntPtr)Theme.IndentationGuideBackRGB_);
                    // INDENTATION GUIDE FORE
                    SendMessage(TCM_.GetScinHandleAt(i), (uint)2051, (IntPtr)37, (IntPtr)Theme.IndentationGuideForeRGB_);

                    // FOLDING MARKER
                    // FOLDEREND
                    SendMessage(TCM_.GetScinHandleAt(i), Scintilla.SCI_MARKERSETFORE, (IntPtr)25, (IntPtr)Theme.MarkerFoldFore_);
                    // Markers 25, 27 and 26 are SC_MARKNUM_FOLDEREND, SC_MARKNUM_FOLDERMIDTAIL and
                    // SC_MARKNUM_FOLDEROPENMID. They mark the ends and middles of nested folds and
                    // always get MarkerFoldFore_ and MarkerFoldBack_. The outer fold markers are
                    // coloured afterwards in ChangeMarkerColors.
                    SendMessage(TCM_.GetScinHandleAt(i), Scintilla.SCI_MARKERSETBACK, (IntPtr)25, (IntPtr)Theme.MarkerFoldBack_);
                    // FOLDMIDTAIL
                    SendMessage(TCM_.GetScinHandleAt(i), Scintilla.SCI_MARKERSETFORE, (IntPtr)27, (IntPtr)Theme.MarkerFoldFore_);
                    // The mid-tail marker takes the same fore and back as the fold-end marker
                    // above, so nested fold lines draw in one colour pair.
                    SendMessage(TCM_.GetScinHandleAt(i), Scintilla.SCI_MARKERSETBACK, (IntPtr)27, (IntPtr)Theme.MarkerFoldBack_);
                    // FOLDOPENMID
                    SendMessage(TCM_.GetScinHandleAt(i), Scintilla.SCI_MARKERSETFORE, (IntPtr)26, (IntPtr)Theme.MarkerFoldFore_);
                    // This is the last nested-fold marker. ChangeMarkerColors may then give the
                    // outer folder symbols a different foreground, depending on FoldSymbolIndex_.
                    SendMessage(TCM_.GetScinHandleAt(i), Scintilla.SCI_MARKERSETBACK, (IntPtr)26, (IntPtr)Theme.MarkerFoldBack_);

                    // LINE STATE BACK COLOR
                    SendMessage(TCM_.GetScinHandleAt(i), (uint)2051, (IntPtr)20, (IntPtr)Theme.DefaultTextRGB_);
                    // Style 20 takes the theme's default text and background colours, so text
                    // drawn in that style looks like plain code apart from the weight set below.
                    SendMessage(TCM_.GetScinHandleAt(i), (uint)2052, (IntPtr)20, (IntPtr)Theme.BackgroundRGB_);
                    // 2054 is SCI_STYLESETITALIC. 0 turns italics off for style 20.
                    SendMessage(TCM_.GetScinHandleAt(i), (uint)2054, (IntPtr)20, (IntPtr)0);
                    // 2074 is SCI_STYLESETVISIBLE. 1 keeps text in style 20 drawn instead of
                    // hidden.
                    SendMessage(TCM_.GetScinHandleAt(i), (uint)2074, (IntPtr)20, (IntPtr)1);
                    // 2053 is SCI_STYLESETBOLD. 1 draws style 20 in bold.
                    SendMessage(TCM_.GetScinHandleAt(i), (uint)2053, (IntPtr)20, (IntPtr)1);
                    // This runs last for each tab and passes the tab index rather than the handle.
                    // ChangeMarkerColors catches its own exceptions, so a failure there does not
                    // end this loop early.
                    ChangeMarkerColors(Theme, i);
                }
            }
            catch (Exception ex)
            {
                // GetCurrentMethod().ToString() gives a signature string that includes the
                // parameter types, so the two WriteScinTheme overloads can be told apart in the
                // log.
                LogComponent.logCritical(ex, System.Reflection.MethodBase.GetCurrentMethod().ToString());
                // The stack is logged with an empty second argument. The exception is swallowed,
                // so the caller gets no sign that some tabs were left unthemed.
                LogComponent.logStack(ex, "");
            }
        }
        /// <summary>
        /// Themes one editor identified by its window handle. It sends the same colours as the loop
        /// overload, except that the style 20 block comes second instead of last. Nothing in this
        /// method reads TCM_, so the handle does not have to belong to a tab counted in TabInfoL_.
        /// </summary>
        public void WriteScinTheme(ScintillaTheme Theme, IntPtr ScinHandle)
        {
            // Any exception skips the messages still to come for this handle. The editor is left
            // partly themed, and the error is logged the same way as in the loop overload.
            try
            {
                // STYLE_DEFAULT (style 32) gets its foreground first, the same as the first step
                // of the loop overload.
                SendMessage(ScinHandle, (uint)2051, (IntPtr)32, (IntPtr)Theme.DefaultTextRGB_);
                // BACKGROUND
                SendMessage(ScinHandle, (uint)2052, (IntPtr)32, (IntPtr)Theme.BackgroundRGB_);

                // LINE STATE BACK COLOR
                SendMessage(ScinHandle, (uint)2051, (IntPtr)20, (IntPtr)Theme.DefaultTextRGB_);
                // Style 20 gets its colours right after the default style here. The loop overload
                // sets it only at the end.
                SendMessage(ScinHandle, (uint)2052, (IntPtr)20, (IntPtr)Theme.BackgroundRGB_);
                // SCI_STYLESETITALIC with 0: style 20 is not italic.
                SendMessage(ScinHandle, (uint)2054, (IntPtr)20, (IntPtr)0);
                // SCI_STYLESETVISIBLE with 1: style 20 stays visible.
                SendMessage(ScinHandle, (uint)2074, (IntPtr)20, (IntPtr)1);
                // SCI_STYLESETBOLD with 1: style 20 is bold, the only weight change this file
                // makes.
                SendMessage(ScinHandle, (uint)2053, (IntPtr)20, (IntPtr)1);

                // LINENUMBER
                SendMessage(ScinHandle, (uint)2051, (IntPtr)33, (IntPtr)Theme.DefaultTextRGB_);
                // LINENUMBER BACKGROUND
                SendMessage(ScinHandle, (uint)2052, (IntPtr)33, (IntPtr)Theme.LinenumberRGB_);
                // FOLD FORE
                SendMessage(ScinHandle, (uint)2290, (IntPtr)1, (IntPtr)Theme.LinenumberRGB_);
                // The fold margin colour and highlight colour are both switched on with
                // LinenumberRGB_. The FOLD BACK pair that follows replaces them, because any
                // nonzero wParam counts as on.
                SendMessage(ScinHandle, (uint)2291, (IntPtr)1, (IntPtr)Theme.LinenumberRGB_);
                // FOLD BACK
                SendMessage(ScinHandle, (uint)2290, (IntPtr)2, (IntPtr)Theme.FoldMarginBack_);
                // The margin colour and highlight colour now both end up as FoldMarginBack_, the
                // same result as in the loop overload.
                SendMessage(ScinHandle, (uint)2291, (IntPtr)2, (IntPtr)Theme.FoldMarginBack_);

                // WORD 1
                SendMessage(ScinHandle, (uint)2051, (IntPtr)5, (IntPtr)Theme.WordRGB_);
                // WORD BACKGROUND
                SendMessage(ScinHandle, (uint)2052, (IntPtr)5, (IntPtr)Theme.BackgroundRGB_);

                // WORD 2
                SendMessage(ScinHandle, (uint)2051, (IntPtr)16, (IntPtr)Theme.Word2RGB_);
                // WORD2 BACKGROUND
                SendMessage(ScinHandle, (uint)2052, (IntPtr)16, (IntPtr)Theme.BackgroundRGB_);

                // DEFAULT
                SendMessage(ScinHandle, (uint)2051, (IntPtr)Scintilla.SCE_CPP_DEFAULT, (IntPtr)Theme.DefaultTextRGB_);
                // DEFAULT BACKGROUND
                SendMessage(ScinHandle, (uint)2052, (IntPtr)Scintilla.SCE_CPP_DEFAULT, (IntPtr)Theme.BackgroundRGB_);
                // IDENTIFIER
                SendMessage(ScinHandle, (uint)2051, (IntPtr)Scintilla.SCE_CPP_IDENTIFIER, (IntPtr)Theme.DefaultTextRGB_);
                // IDENTIFIER BACKGROUND
                SendMessage(ScinHandle, (uint)2052, (IntPtr)Scintilla.SCE_CPP_IDENTIFIER, (IntPtr)Theme.BackgroundRGB_);

                // PREPROCESSOR
                SendMessage(ScinHandle, (uint)2051, (IntPtr)Scintilla.SCE_CPP_PREPROCESSOR, (IntPtr)Theme.PreprocessorRGB_);
                // PREPROCESSOR BACKGROUND
                SendMessage(ScinHandle, (uint)2052, (IntPtr)Scintilla.SCE_CPP_PREPROCESSOR, (IntPtr)Theme.BackgroundRGB_);

                // COMMENT 
                SendMessage(ScinHandle, (uint)2051, (IntPtr)Scintilla.SCE_CPP_COMMENT, (IntPtr)Theme.CommentRGB_);
                // COMMENT BACKGROUND
                SendMessage(ScinHandle, (uint)2052, (IntPtr)Scintilla.SCE_CPP_COMMENT, (IntPtr)Theme.BackgroundRGB_);
                // COMMENTLINE
                SendMessage(ScinHandle, (uint)2051, (IntPtr)Scintilla.SCE_CPP_COMMENTLINE, (IntPtr)Theme.CommentLineRGB_);
                // COMMENTLINE BACKGROUND
                SendMessage(ScinHandle, (uint)2052, (IntPtr)Scintilla.SCE_CPP_COMMENTLINE, (IntPtr)Theme.BackgroundRGB_);
                // COMMENTDOC  
                SendMessage(ScinHandle, (uint)2051, (IntPtr)Scintilla.SCE_CPP_COMMENTDOC, (IntPtr)Theme.CommentDocRGB_);
                // COMMENTDOC BACKGROUND
                SendMessage(ScinHandle, (uint)2052, (IntPtr)Scintilla.SCE_CPP_COMMENTDOC, (IntPtr)Theme.BackgroundRGB_);
                // COMMENTDOCKEYWORD  
                SendMessage(ScinHandle, (uint)2051, (IntPtr)Scintilla.SCE_CPP_COMMENTDOCKEYWORD, (IntPtr)Theme.CommentDocKeywordRGB_);
                // COMMENTDOCKEYWORD BACKGROUND
                SendMessage(ScinHandle, (uint)2052, (IntPtr)Scintilla.SCE_CPP_COMMENTDOCKEYWORD, (IntPtr)Theme.BackgroundRGB_);
                // COMMENTLINEDOC 
                SendMessage(ScinHandle, (uint)2051, (IntPtr)Scintilla.SCE_CPP_COMMENTLINEDOC, (IntPtr)Theme.CommentLineDocRGB_);
                // COMMENTLINEDOC BACKGROUND
                SendMessage(ScinHandle, (uint)2052, (IntPtr)Scintilla.SCE_CPP_COMMENTLINEDOC, (IntPtr)Theme.BackgroundRGB_);
                // COMMENTDOCKEYWORDERROR
                SendMessage(ScinHandle, (uint)2051, (IntPtr)Scintilla.SCE_CPP_COMMENTDOCKEYWORDERROR, (IntPtr)Theme.COMMENTDOCKEYWORDERRORRGB_);
                // COMMENTDOCKEYWORDERROR BACKGROUND
                SendMessage(ScinHandle, (uint)2052, (IntPtr)Scintilla.SCE_CPP_COMMENTDOCKEYWORDERROR, (IntPtr)Theme.BackgroundRGB_);

                // STRING
                SendMessage(ScinHandle, (uint)2051, (IntPtr)Scintilla.SCE_CPP_STRING, (IntPtr)Theme.StringRGB_);
                // STRING BACKGROUND
                SendMessage(ScinHandle, (uint)2052, (IntPtr)Scintilla.SCE_CPP_STRING, (IntPtr)Theme.BackgroundRGB_);
                // CHARACTER
                SendMessage(ScinHandle, (uint)2051, (IntPtr)Scintilla.SCE_CPP_CHARACTER, (IntPtr)Theme.CharacterRGB_);
                // CHARACTER BACKGROUND
                SendMessage(ScinHandle, (uint)2052, (IntPtr)Scintilla.SCE_CPP_CHARACTER, (IntPtr)Theme.BackgroundRGB_);

                // OPERATOR
                SendMessage(ScinHandle, (uint)2051, (IntPtr)Scintilla.SCE_CPP_OPERATOR, (IntPtr)Theme.OperatorRGB_);
                // OPERATOR BACKGROUND
                SendMessage(ScinHandle, (uint)2052, (IntPtr)Scintilla.SCE_CPP_OPERATOR, (IntPtr)Theme.BackgroundRGB_);
                // NUMBER
                SendMessage(ScinHandle, (uint)2051, (IntPtr)Scintilla.SCE_CPP_NUMBER, (IntPtr)Theme.NumberRGB_);
                // NUMBER BACKGROUND
                SendMessage(ScinHandle, (uint)2052, (IntPtr)Scintilla.SCE_CPP_NUMBER, (IntPtr)Theme.BackgroundRGB_);

                // GLOBALCLASS
                SendMessage(ScinHandle, (uint)2051, (IntPtr)Scintilla.SCE_CPP_GLOBALCLASS, (IntPtr)Theme.GlobalClassRGB_);
                // GLOBALCLASS BACKGROUND
                SendMessage(ScinHandle, (uint)2052, (IntPtr)Scintilla.SCE_CPP_GLOBALCLASS, (IntPtr)Theme.BackgroundRGB_);

                // REGEX
                SendMessage(ScinHandle, (uint)2051, (IntPtr)Scintilla.SCE_CPP_REGEX, (IntPtr)Theme.RegexRGB_);
                // REGEX BACKGROUND
                SendMessage(ScinHandle, (uint)2052, (IntPtr)Scintilla.SCE_CPP_REGEX, (IntPtr)Theme.BackgroundRGB_);
                // STRINGEOL
                SendMessage(ScinHandle, (uint)2051, (IntPtr)Scintilla.SCE_CPP_STRINGEOL, (IntPtr)Theme.StringEOLRGB_);
                // STRINGEOL BACKGROUND
                SendMessage(ScinHandle, (uint)2052, (IntPtr)Scintilla.SCE_CPP_STRINGEOL, (IntPtr)Theme.BackgroundRGB_);
                // UUID
                SendMessage(ScinHandle, (uint)2051, (IntPtr)Scintilla.SCE_CPP_UUID, (IntPtr)Theme.UuidRGB_);
                // UUID BACKGROUND
                SendMessage(ScinHandle, (uint)2052, (IntPtr)Scintilla.SCE_CPP_UUID, (IntPtr)Theme.BackgroundRGB_);
                // VERBATIM
                SendMessage(ScinHandle, (uint)2051, (IntPtr)Scintilla.SCE_CPP_VERBATIM, (IntPtr)Theme.VerbatimRGB_);
                // VERBATIM BACKGROUND
                SendMessage(ScinHandle, (uint)2052, (IntPtr)Scintilla.SCE_CPP_VERBATIM, (IntPtr)Theme.BackgroundRGB_);

                // CARET
                SendMessage(ScinHandle, Scintilla.SCI_SETCARETLINEBACK, (IntPtr)Theme.CaretBackRGB_, (IntPtr)0x0);
                // CARET ALPHA
                SendMessage(ScinHandle, Scintilla.SCI_SETCARETLINEBACKALPHA, (IntPtr)Theme.CaretA_, (IntPtr)0x0);
                // CARET FORE
                SendMessage(ScinHandle, Scintilla.SCI_SETCARETFORE, (IntPtr)Theme.CaretForeRGB_, (IntPtr)0x0);

                // MAIN SELECTION FORE
                SendMessage(ScinHandle, Scintilla.SCI_SETSELFORE, (IntPtr)0, (IntPtr)Theme.DefaultTextRGB_);
                // MAIN SELECTION BACK
                SendMessage(ScinHandle, Scintilla.SCI_SETSELBACK, (IntPtr)1, (IntPtr)Theme.MainSelectionBackRGB_);
                // ALPHA
                SendMessage(ScinHandle, Scintilla.SCI_SETSELALPHA, (IntPtr)Theme.MainSelectionA_, (IntPtr)0x0);
                // ADD SELECTION BACK
                SendMessage(ScinHandle, Scintilla.SCI_SETADDITIONALSELBACK, (IntPtr)Theme.AddSelectionBackRGB_, (IntPtr)0x0);
                // ADD SELECTION ALPHA
                SendMessage(ScinHandle, Scintilla.SCI_SETADDITIONALSELALPHA, (IntPtr)Theme.AddSelectionA_, (IntPtr)0x0);

                // BRACE BACK
                SendMessage(ScinHandle, (uint)2052, (IntPtr)34, (IntPtr)Theme.BracesBackRGB_);
                // BRACE FORE
                SendMessage(ScinHandle, (uint)2051, (IntPtr)34, (IntPtr)Theme.BracesForeRGB_);

                // INDENTATION GUIDE BACK
                SendMessage(ScinHandle, (uint)2052, (IntPtr)37, (IntPtr)Theme.IndentationGuideBackRGB_);
                // INDENTATION GUIDE FORE
                SendMessage(ScinHandle, (uint)2051, (IntPtr)37, (IntPtr)Theme.IndentationGuideForeRGB_);

                // FOLDING MARKER
                // FOLDEREND
                SendMessage(ScinHandle, Scintilla.SCI_MARKERSETFORE, (IntPtr)25, (IntPtr)Theme.MarkerFoldFore_);
                // Fold-end marker 25 gets MarkerFoldFore_ and MarkerFoldBack_, matching the loop
                // overload.
                SendMessage(ScinHandle, Scintilla.SCI_MARKERSETBACK, (IntPtr)25, (IntPtr)Theme.MarkerFoldBack_);
                // FOLDMIDTAIL
                SendMessage(ScinHandle, Scintilla.SCI_MARKERSETFORE, (IntPtr)27, (IntPtr)Theme.MarkerFoldFore_);
                // Mid-tail marker 27 gets the same pair as marker 25.
                SendMessage(ScinHandle, Scintilla.SCI_MARKERSETBACK, (IntPtr)27, (IntPtr)Theme.MarkerFoldBack_);
                // FOLDOPENMID
                SendMessage(ScinHandle, Scintilla.SCI_MARKERSETFORE, (IntPtr)26, (IntPtr)Theme.MarkerFoldFore_);
                // Open-mid marker 26 completes the nested-fold markers. The four outer fold
                // markers are left to the next call.
                SendMessage(ScinHandle, Scintilla.SCI_MARKERSETBACK, (IntPtr)26, (IntPtr)Theme.MarkerFoldBack_);
                // The IntPtr argument selects the handle-taking ChangeMarkerColors overload, not
                // the index-taking one in this file, because no tab index is known here.
                ChangeMarkerColors(Theme, ScinHandle);
                
            }
            catch (Exception ex)
            {
                // The signature string logged here includes System.IntPtr among its parameters,
                // which separates it from the loop overload's entries.
                LogComponent.logCritical(ex, System.Reflection.MethodBase.GetCurrentMethod().ToString());
                // The error is logged and swallowed like in the loop overload, so the caller
                // cannot tell whether this editor was fully themed.
                LogComponent.logStack(ex, "");
            }
        }
        /// <summary>
        /// Colours the four outer fold markers of tab i's editor, reading FoldSymbolIndex_ at call
        /// time. Cases 0 and 5 give the folder and open-folder symbols MarkerFoldFore_ as
        /// foreground. Cases 1 to 4 give them FoldMarginBack_. Every case fills FOLDER, FOLDEROPEN,
        /// FOLDERSUB and FOLDERTAIL with MarkerFoldBack_. An index outside 0 to 5 matches no case,
        /// sends nothing, and leaves whatever marker colours the editor already had.
        /// </summary>
        private void ChangeMarkerColors(ScintillaTheme Theme, int i)
        {
            // This try catches marker failures here, so the caller's loop over tabs keeps going.
            try
            {
                // Individual
                switch (FoldSymbolIndex_)
                {
                    // Case 0 uses MarkerFoldFore_ for the symbol foreground, the same colour the
                    // nested markers 25 to 27 already received.
                    case (0):
                        {
                            // 2041 is SCI_MARKERSETFORE and 2042 is SCI_MARKERSETBACK. Each takes
                            // the marker number in wParam and the colour in lParam, and the handle
                            // is fetched again from TCM_ for every message.
                            SendMessage(TCM_.GetScinHandleAt(i), (uint)(2041), (IntPtr)Scintilla.SC_MARKNUM_FOLDER, (IntPtr)Theme.MarkerFoldFore_);
                            // The folder symbol's back colour is MarkerFoldBack_ in every case, so
                            // only the foreground differs between symbol styles.
                            SendMessage(TCM_.GetScinHandleAt(i), (uint)(2042), (IntPtr)Scintilla.SC_MARKNUM_FOLDER, (IntPtr)Theme.MarkerFoldBack_);
                            // The open-folder symbol gets the same foreground as the closed one,
                            // so expanding a fold does not change its foreground colour.
                            SendMessage(TCM_.GetScinHandleAt(i), (uint)(2041), (IntPtr)Scintilla.SC_MARKNUM_FOLDEROPEN, (IntPtr)Theme.MarkerFoldFore_);
                            // This back colour matches the closed folder symbol's.
                            SendMessage(TCM_.GetScinHandleAt(i), (uint)(2042), (IntPtr)Scintilla.SC_MARKNUM_FOLDEROPEN, (IntPtr)Theme.MarkerFoldBack_);
                            // FOLDERSUB and FOLDERTAIL get only a back colour. Their foreground is
                            // left at whatever value was set before.
                            SendMessage(TCM_.GetScinHandleAt(i), (uint)(2042), (IntPtr)Scintilla.SC_MARKNUM_FOLDERSUB, (IntPtr)Theme.MarkerFoldBack_);
                            // The tail marker gets the same back colour as the sub marker, so the
                            // vertical fold line and its end draw in one colour.
                            SendMessage(TCM_.GetScinHandleAt(i), (uint)(2042), (IntPtr)Scintilla.SC_MARKNUM_FOLDERTAIL, (IntPtr)Theme.MarkerFoldBack_);
                            // The break ends case 0. Without it C# would not compile, since every
                            // switch section must end in a jump.
                            break;
                        }
                    // Cases 1 to 4 send identical messages. The folder symbols take
                    // FoldMarginBack_ as foreground, the same colour the margin behind them is
                    // filled with. Any part of a symbol drawn in its foreground therefore blends
                    // into the margin.
                    case (1):
                        {
                            // The closed folder's foreground is the fold margin fill colour, not
                            // MarkerFoldFore_.
                            SendMessage(TCM_.GetScinHandleAt(i), (uint)(2041), (IntPtr)Scintilla.SC_MARKNUM_FOLDER, (IntPtr)Theme.FoldMarginBack_);
                            // The back colour is the same as in every other case.
                            SendMessage(TCM_.GetScinHandleAt(i), (uint)(2042), (IntPtr)Scintilla.SC_MARKNUM_FOLDER, (IntPtr)Theme.MarkerFoldBack_);
                            // The open folder mirrors the closed folder, using the margin fill as
                            // its foreground.
                            SendMessage(TCM_.GetScinHandleAt(i), (uint)(2041), (IntPtr)Scintilla.SC_MARKNUM_FOLDEROPEN, (IntPtr)Theme.FoldMarginBack_);
                            SendMessage(TCM_.GetScinHandleAt(i), (uint)(2042), (IntPtr)Scintilla.SC_MARKNUM_FOLDEROPEN, (IntPtr)Theme.MarkerFoldBack_);
                            // Sub and tail markers get only a back colour, the same as in case 0.
                            SendMessage(TCM_.GetScinHandleAt(i), (uint)(2042), (IntPtr)Scintilla.SC_MARKNUM_FOLDERSUB, (IntPtr)Theme.MarkerFoldBack_);
                            SendMessage(TCM_.GetScinHandleAt(i), (uint)(2042), (IntPtr)Scintilla.SC_MARKNUM_FOLDERTAIL, (IntPtr)Theme.MarkerFoldBack_);
                            break;
                        }
                    // Case 2 sends exactly the messages of case 1.
                    case (2):
                        {
                            // The same foreground choice as case 1: the fold margin fill.
                            SendMessage(TCM_.GetScinHandleAt(i), (uint)(2041), (IntPtr)Scintilla.SC_MARKNUM_FOLDER, (IntPtr)Theme.FoldMarginBack_);
                            SendMessage(TCM_.GetScinHandleAt(i), (uint)(2042), (IntPtr)Scintilla.SC_MARKNUM_FOLDER, (IntPtr)Theme.MarkerFoldBack_);
                            SendMessage(TCM_.GetScinHandleAt(i), (uint)(2041), (IntPtr)Scintilla.SC_MARKNUM_FOLDEROPEN, (IntPtr)Theme.FoldMarginBack_);
                            SendMessage(TCM_.GetScinHandleAt(i), (uint)(2042), (IntPtr)Scintilla.SC_MARKNUM_FOLDEROPEN, (IntPtr)Theme.MarkerFoldBack_);
                            SendMessage(TCM_.GetScinHandleAt(i), (uint)(2042), (IntPtr)Scintilla.SC_MARKNUM_FOLDERSUB, (IntPtr)Theme.MarkerFoldBack_);
                            SendMessage(TCM_.GetScinHandleAt(i), (uint)(2042), (IntPtr)Scintilla.SC_MARKNUM_FOLDERTAIL, (IntPtr)Theme.MarkerFoldBack_);
                            break;
                        }
                    // Case 3 sends exactly the messages of case 1.
                    case (3):
                        {
                            // The same foreground choice as case 1: the fold margin fill.
                            SendMessage(TCM_.GetScinHandleAt(i), (uint)(2041), (IntPtr)Scintilla.SC_MARKNUM_FOLDER, (IntPtr)Theme.FoldMarginBack_);
                            SendMessage(TCM_.GetScinHandleAt(i), (uint)(2042), (IntPtr)Scintilla.SC_MARKNUM_FOLDER, (IntPtr)Theme.MarkerFoldBack_);
                            SendMessage(TCM_.GetScinHandleAt(i), (uint)(2041), (IntPtr)Scintilla.SC_MARKNUM_FOLDEROPEN, (IntPtr)Theme.FoldMarginBack_);
                            SendMessage(TCM_.GetScinHandleAt(i), (uint)(2042), (IntPtr)Scintilla.SC_MARKNUM_FOLDEROPEN, (IntPtr)Theme.MarkerFoldBack_);
                            SendMessage(TCM_.GetScinHandleAt(i), (uint)(2042), (IntPtr)Scintilla.SC_MARKNUM_FOLDERSUB, (IntPtr)Theme.MarkerFoldBack_);
                            SendMessage(TCM_.GetScinHandleAt(i), (uint)(2042), (IntPtr)Scintilla.SC_MARKNUM_FOLDERTAIL, (IntPtr)Theme.MarkerFoldBack_);
                            break;
                        }
                    // Case 4 sends exactly the messages of case 1, the last index to do so.
                    case (4):
                        {
                            // The same foreground choice as case 1: the fold margin fill.
                            SendMessage(TCM_.GetScinHandleAt(i), (uint)(2041), (IntPtr)Scintilla.SC_MARKNUM_FOLDER, (IntPtr)Theme.FoldMarginBack_);
                            SendMessage(TCM_.GetScinHandleAt(i), (uint)(2042), (IntPtr)Scintilla.SC_MARKNUM_FOLDER, (IntPtr)Theme.MarkerFoldBack_);
                            SendMessage(TCM_.GetScinHandleAt(i), (uint)(2041), (IntPtr)Scintilla.SC_MARKNUM_FOLDEROPEN, (IntPtr)Theme.FoldMarginBack_);
                            SendMessage(TCM_.GetScinHandleAt(i), (uint)(2042), (IntPtr)Scintilla.SC_MARKNUM_FOLDEROPEN, (IntPtr)Theme.MarkerFoldBack_);
                            SendMessage(TCM_.GetScinHandleAt(i), (uint)(2042), (IntPtr)Scintilla.SC_MARKNUM_FOLDERSUB, (IntPtr)Theme.MarkerFoldBack_);
                            SendMessage(TCM_.GetScinHandleAt(i), (uint)(2042), (IntPtr)Scintilla.SC_MARKNUM_FOLDERTAIL, (IntPtr)Theme.MarkerFoldBack_);
                            break;
                        }
                    // Case 5 sends exactly the messages of case 0, with MarkerFoldFore_ as the
                    // symbol foreground again.
                    case (5):
                        {
                            // The closed folder's foreground is back to MarkerFoldFore_, matching
                            // the nested-fold markers.
                            SendMessage(TCM_.GetScinHandleAt(i), (uint)(2041), (IntPtr)Scintilla.SC_MARKNUM_FOLDER, (IntPtr)Theme.MarkerFoldFore_);
                            SendMessage(TCM_.GetScinHandleAt(i), (uint)(2042), (IntPtr)Scintilla.SC_MARKNUM_FOLDER, (IntPtr)Theme.MarkerFoldBack_);
                            SendMessage(TCM_.GetScinHandleAt(i), (uint)(2041), (IntPtr)Scintilla.SC_MARKNUM_FOLDEROPEN, (IntPtr)Theme.MarkerFoldFore_);
                            SendMessage(TCM_.GetScinHandleAt(i), (uint)(2042), (IntPtr)Scintilla.SC_MARKNUM_FOLDEROPEN, (IntPtr)Theme.MarkerFoldBack_);
                            // Sub and tail markers get only a back colour, the same as in every
                            // case.
                            SendMessage(TCM_.GetScinHandleAt(i), (uint)(2042), (IntPtr)Scintilla.SC_MARKNUM_FOLDERSUB, (IntPtr)Theme.MarkerFoldBack_);
                            SendMessage(TCM_.GetScinHandleAt(i), (uint)(2042), (IntPtr)Scintilla.SC_MARKNUM_FOLDERTAIL, (IntPtr)Theme.MarkerFoldBack_);
                            // 5 is the highest index handled. Larger values, or negative ones,
                            // fall through the switch without sending anything.
                            break;
                        }
                }
            }
            catch (Exception ex)
            {
                // The log records the index-taking ChangeMarkerColors signature, so this failure
                // is told apart from one in WriteScinTheme.
                LogComponent.logCritical(ex, System.Reflection.MethodBase.GetCurrentMethod().ToString());
                // The error is logged and swallowed, so WriteScinTheme cannot see that this tab's
                // fold symbols may be only partly recoloured.
                LogComponent.logStack(ex, "");
            }
        }
        #endregion
    }
}
