/*
 * Builds five fixed colour themes once, in the constructor, and hands one out by enum value. Each
 * builder fills a fresh ScintillaTheme with colours that ConvertRGB packs into single ints, plus a
 * few alpha numbers, and the constructor stores the results in private fields. DetermineTheme maps
 * a ScintillaThemes value to one of those fields. The SetTheme overloads pass the chosen theme to
 * the owning Form1 through Parent_, which has to be assigned before either overload is called.
 */
using System;
using System.Linq;

namespace TelnoNia
{
    // used to simplify work with themes
    public class ScintillaSettings
    {

        /// <summary>
        /// Set only by the one-argument SetTheme. The overload taking a window handle leaves this
        /// field and CurrentTheme_ unchanged.
        /// </summary>
        public ScintillaTheme CurrentScintillaSettings_;
        public ScintillaThemes CurrentTheme_;
        
        /// <summary>
        /// Cached themes, one per case in DetermineTheme. Field initializers run before the
        /// constructor body, so the objects created here are replaced by the builders' results
        /// before any method can read them.
        /// </summary>
        private ScintillaTheme PaulyP_;
        private ScintillaTheme DarkJustice_ = new ScintillaTheme();
        private ScintillaTheme ProgrammerHaze_ = new ScintillaTheme();
        private ScintillaTheme BlueThunder_ = new ScintillaTheme();
        private ScintillaTheme Rowsdower_ = new ScintillaTheme();

        /// <summary>
        /// Owner form that writes a theme to the editor. Both SetTheme overloads dereference it, so
        /// it must be set after construction and before the first SetTheme call.
        /// </summary>
        public Form1 Parent_;


        /// <summary>
        /// Every builder runs up front, so DetermineTheme only picks among prebuilt themes and
        /// never builds one per call.
        /// </summary>
        public ScintillaSettings()
        {
            DarkJustice_ = SetDarkJustice();
            PaulyP_ = SetPaulyP();
            ProgrammerHaze_ = SetProgrammerHaze();
            BlueThunder_ = SetBlueThunder();
            Rowsdower_ = SetRowsdower();
           

        }
        /// <summary>
        /// Packs three 0..255 channels into one int with red in the low byte, green in the next and
        /// blue in the third, the same order as a Win32 COLORREF. For example, (241, 124, 33) gives
        /// 241 + 124*256 + 33*65536 = 2194673.
        /// </summary>
        public int ConvertRGB(int red, int green, int blue)
        {
            if (red < 0 || red > 255)
            {
                red = 256;
            }
            if (green < 0 || green > 255)
            {
                green = 256;
            }
            if (blue < 0 || blue > 255)
            {
                blue = 256;
            }
            return red | (green << 8) | (blue << 16);
        }

        /// <summary>
        /// Dark theme on the background (41, 49, 52), which packs to 41 + 12544 + 3407872 =
        /// 3420457.
        /// </summary>
        private ScintillaTheme SetDarkJustice()
        {
            ScintillaTheme DarkJustice = new ScintillaTheme();

            DarkJustice.AddSelectionA_ = 40;
            DarkJustice.AddSelectionBackRGB_ = ConvertRGB(238, 238, 238);
            DarkJustice.BackgroundRGB_ = ConvertRGB(41, 49, 52);
            // Copies the already packed background, so braces get no background colour of their
            // own. BackgroundRGB_ has to be assigned above this line for the copy to take the
            // theme colour.
            DarkJustice.BracesBackRGB_ = DarkJustice.BackgroundRGB_;
            DarkJustice.BracesForeRGB_ = ConvertRGB(241, 124, 33);
            DarkJustice.CaretA_ = 40;
            DarkJustice.CaretBackRGB_ = ConvertRGB(238, 238, 238);
            DarkJustice.CaretForeRGB_ = ConvertRGB(255, 255, 255);
            DarkJustice.CharacterRGB_ = ConvertRGB(241, 115, 0);
            DarkJustice.CommentRGB_ = ConvertRGB(151, 111, 108);
            // Each comment variant reuses CommentRGB_, so changing the triple on the line above
            // recolours all of them. The copies depend on CommentRGB_ being set first.
            DarkJustice.CommentLineRGB_ = DarkJustice.CommentRGB_;
            DarkJustice.CommentDocKeywordRGB_ = DarkJustice.CommentRGB_;
            DarkJustice.CommentLineDocRGB_ = DarkJustice.CommentRGB_;
            DarkJustice.CommentDocRGB_ = DarkJustice.CommentRGB_;
            DarkJustice.COMMENTDOCKEYWORDERRORRGB_ = DarkJustice.CommentRGB_; 
            DarkJustice.DefaultTextRGB_ = ConvertRGB(224, 226, 228);
            DarkJustice.GlobalClassRGB_ = ConvertRGB(224, 226, 228);
            DarkJustice.IdentifierRGB_ = ConvertRGB(83, 133, 193);
            DarkJustice.LinenumberRGB_ = ConvertRGB(70, 70, 70);
            DarkJustice.MainSelectionA_ = 40;
            DarkJustice.MainSelectionBackRGB_ = ConvertRGB(238, 238, 238);
            DarkJustice.MainSelectionForeRGB_ = ConvertRGB(224, 226, 228);
            DarkJustice.NumberRGB_ = ConvertRGB(249, 194, 6);
            DarkJustice.OperatorRGB_ = ConvertRGB(205, 198, 152);
            DarkJustice.PreprocessorRGB_ = ConvertRGB(142, 128, 174);
            DarkJustice.RegexRGB_ = ConvertRGB(224, 226, 228);
            DarkJustice.StringEOLRGB_ = ConvertRGB(224, 226, 228);
            DarkJustice.StringRGB_ = ConvertRGB(241, 115, 0);
            DarkJustice.UuidRGB_ = ConvertRGB(224, 226, 228);
            DarkJustice.VerbatimRGB_ = ConvertRGB(224, 226, 228);
            DarkJustice.Word2RGB_ = ConvertRGB(132, 191, 79);
            DarkJustice.WordRGB_ = ConvertRGB(83, 133, 193);
            DarkJustice.IndentationGuideForeRGB_ = ConvertRGB(224, 226, 228);
            DarkJustice.IndentationGuideBackRGB_ = ConvertRGB(41, 49, 52);
            // DarkJustice uses 20 for marker alpha, as do ProgrammerHaze, BlueThunder and
            // Rowsdower. PaulyP uses 256.
            DarkJustice.MarkerAlpha_ = 20;
            DarkJustice.MarkerStepBackRGB_ = ConvertRGB(255, 255, 0);
            DarkJustice.MarkerErrorBackRGB_ = ConvertRGB(255, 0, 0);
            // The goto marker is (0, 220, 0), which packs to 220*256 = 56320. The other four
            // themes use (0, 255, 0), which packs to 65280.
            DarkJustice.MarkerGotoBackRGB_ = ConvertRGB(0, 220, 0);
            DarkJustice.MarkerFoldBack_ = ConvertRGB(175, 175, 175);
            DarkJustice.MarkerFoldFore_ = ConvertRGB(30, 30, 30);
            DarkJustice.MarkerVLineFore_ = ConvertRGB(30, 30, 30);
            DarkJustice.FoldMarginBack_ = ConvertRGB(80, 80, 80);


            return DarkJustice;
        }
        /// <summary>
        /// Light theme on a white background. (255, 255, 255) packs to 16777215, with all three low
        /// bytes set.
        /// </summary>
        private ScintillaTheme SetPaulyP()
        {
            ScintillaTheme PaulyP = new ScintillaTheme();

            // PaulyP uses 256 for its additional-selection, caret, main-selection and marker
            // alphas, where DarkJustice uses 40, 40, 40 and 20.
            PaulyP.AddSelectionA_ = 256;
            PaulyP.AddSelectionBackRGB_ = ConvertRGB(200, 200, 200);
            PaulyP.BackgroundRGB_ = ConvertRGB(255, 255, 255);
            PaulyP.BracesBackRGB_ = ConvertRGB(220, 220, 175);
            PaulyP.BracesForeRGB_ = ConvertRGB(255, 0, 0);
            PaulyP.CaretA_ = 256;
            PaulyP.CaretBackRGB_ = ConvertRGB(238, 238, 220);
            PaulyP.CaretForeRGB_ = ConvertRGB(0, 0, 0);
            PaulyP.CharacterRGB_ = ConvertRGB(226, 18, 29);
            PaulyP.CommentRGB_ = ConvertRGB(0, 153, 0);
            // As in the other builders, the comment variants copy CommentRGB_, here (0, 153, 0) =
            // 153*256 = 39168.
            PaulyP.CommentLineRGB_ = PaulyP.CommentRGB_;
            PaulyP.CommentDocKeywordRGB_ = PaulyP.CommentRGB_;
            PaulyP.CommentLineDocRGB_ = PaulyP.CommentRGB_;
            PaulyP.CommentDocRGB_ = PaulyP.CommentRGB_;
            PaulyP.COMMENTDOCKEYWORDERRORRGB_ = PaulyP.CommentRGB_;
            PaulyP.DefaultTextRGB_ = ConvertRGB(0, 0, 0);
            PaulyP.GlobalClassRGB_ = ConvertRGB(0, 0, 0);
            PaulyP.IdentifierRGB_ = ConvertRGB(0, 0, 0);
            PaulyP.LinenumberRGB_ = ConvertRGB(240, 240, 240);
            PaulyP.MainSelectionA_ = 256;
            PaulyP.MainSelectionBackRGB_ = ConvertRGB(180, 180, 180);
            PaulyP.MainSelectionForeRGB_ = ConvertRGB(0, 0, 0);
            PaulyP.NumberRGB_ = ConvertRGB(0, 0, 0);
            PaulyP.OperatorRGB_ = ConvertRGB(0, 0, 0);
            PaulyP.PreprocessorRGB_ = ConvertRGB(45, 0, 89);
            PaulyP.RegexRGB_ = ConvertRGB(0, 0, 0);
            PaulyP.StringEOLRGB_ = ConvertRGB(0, 0, 0);
            PaulyP.StringRGB_ = ConvertRGB(226, 18, 29);
            PaulyP.UuidRGB_ = ConvertRGB(0, 0, 0);
            PaulyP.VerbatimRGB_ = ConvertRGB(0, 0, 0);
            PaulyP.Word2RGB_ = ConvertRGB(0, 0, 255);
            PaulyP.WordRGB_ = ConvertRGB(0, 0, 255);
            PaulyP.IndentationGuideForeRGB_ = ConvertRGB(0, 0, 0);
            PaulyP.IndentationGuideBackRGB_ = ConvertRGB(255, 255, 255);
            PaulyP.MarkerAlpha_ = 256;
            PaulyP.MarkerStepBackRGB_ = ConvertRGB(255, 255, 0);
            PaulyP.MarkerErrorBackRGB_ = ConvertRGB(255, 0, 0);
            PaulyP.MarkerGotoBackRGB_ = ConvertRGB(0, 255, 0);
            PaulyP.MarkerFoldBack_ = ConvertRGB(0, 0, 0);
            PaulyP.MarkerFoldFore_ = ConvertRGB(150, 150, 150);
            PaulyP.MarkerVLineFore_ = ConvertRGB(30, 30, 30);
            PaulyP.FoldMarginBack_ = ConvertRGB(230, 230, 230);

            return PaulyP;
        }
        /// <summary>
        /// Grey dark theme whose background (63, 63, 63) packs to 63 + 16128 + 4128768 = 4144959.
        /// </summary>
        private ScintillaTheme SetProgrammerHaze()
        {
            ScintillaTheme ProgrammerHaze = new ScintillaTheme();

            ProgrammerHaze.AddSelectionA_ = 256;
            ProgrammerHaze.AddSelectionBackRGB_ = ConvertRGB(68, 117, 53);
            ProgrammerHaze.BackgroundRGB_ = ConvertRGB(63, 63, 63);
            ProgrammerHaze.BracesBackRGB_ = ConvertRGB(60, 131, 206);
            ProgrammerHaze.BracesForeRGB_ = ConvertRGB(240, 240, 250);
            ProgrammerHaze.CaretA_ = 256;
            ProgrammerHaze.CaretBackRGB_ = ConvertRGB(12, 12, 12);
            ProgrammerHaze.CaretForeRGB_ = ConvertRGB(143, 175, 159);
            ProgrammerHaze.CharacterRGB_ = ConvertRGB(204, 147, 147);
            ProgrammerHaze.CommentRGB_ = ConvertRGB(127, 159, 127);
            // These copies read CommentRGB_ from the line above, so that assignment must stay
            // ahead of them.
            ProgrammerHaze.CommentLineRGB_ = ProgrammerHaze.CommentRGB_;
            ProgrammerHaze.CommentDocKeywordRGB_ = ProgrammerHaze.CommentRGB_;
            ProgrammerHaze.CommentLineDocRGB_ = ProgrammerHaze.CommentRGB_;
            ProgrammerHaze.CommentDocRGB_ = ProgrammerHaze.CommentRGB_;
            ProgrammerHaze.DefaultTextRGB_ = ConvertRGB(220, 220, 204);
            ProgrammerHaze.GlobalClassRGB_ = ConvertRGB(220, 220, 204);
            ProgrammerHaze.IdentifierRGB_ = ConvertRGB(220, 220, 204);
            // Line numbers use (12, 12, 12), the same triple as the caret background. Each is a
            // separate ConvertRGB call, so changing one does not change the other.
            ProgrammerHaze.LinenumberRGB_ = ConvertRGB(12, 12, 12);
            ProgrammerHaze.MainSelectionA_ = 256;
            ProgrammerHaze.MainSelectionBackRGB_ = ConvertRGB(121, 185, 102);
            ProgrammerHaze.MainSelectionForeRGB_ = ConvertRGB(220, 220, 204);
            ProgrammerHaze.NumberRGB_ = ConvertRGB(140, 208, 211);
            ProgrammerHaze.OperatorRGB_ = ConvertRGB(159, 157, 109);
            ProgrammerHaze.PreprocessorRGB_ = ConvertRGB(255, 207, 175);
            ProgrammerHaze.RegexRGB_ = ConvertRGB(220, 220, 204);
            ProgrammerHaze.StringEOLRGB_ = ConvertRGB(220, 220, 204);
            ProgrammerHaze.StringRGB_ = ConvertRGB(204, 147, 147);
            ProgrammerHaze.UuidRGB_ = ConvertRGB(220, 220, 204);
            ProgrammerHaze.VerbatimRGB_ = ConvertRGB(220, 220, 204);
            ProgrammerHaze.Word2RGB_ = ConvertRGB(176, 199, 129);
            ProgrammerHaze.WordRGB_ = ConvertRGB(223, 196, 125);
            ProgrammerHaze.IndentationGuideForeRGB_ = ConvertRGB(225, 225, 225);
            ProgrammerHaze.IndentationGuideBackRGB_ = ConvertRGB(70, 70, 70);
            ProgrammerHaze.MarkerAlpha_ = 20;
            ProgrammerHaze.MarkerStepBackRGB_ = ConvertRGB(255, 255, 0);
            ProgrammerHaze.MarkerErrorBackRGB_ = ConvertRGB(255, 0, 0);
            ProgrammerHaze.MarkerGotoBackRGB_ = ConvertRGB(0, 255, 0);
            ProgrammerHaze.MarkerFoldBack_ = ConvertRGB(100, 100, 100);
            ProgrammerHaze.MarkerFoldFore_ = ConvertRGB(0, 0, 0);
            ProgrammerHaze.MarkerVLineFore_ = ConvertRGB(70, 70, 70);
            ProgrammerHaze.FoldMarginBack_ = ConvertRGB(32, 32, 32);


            return ProgrammerHaze;
        }

        /// <summary>
        /// Theme on a deep blue background. (0, 0, 64) leaves the red and green bytes zero and
        /// packs to 64 &lt;&lt; 16 = 4194304.
        /// </summary>
        private ScintillaTheme SetBlueThunder()
        {
            ScintillaTheme BlueThunder = new ScintillaTheme();

            BlueThunder.AddSelectionA_ = 256;
            BlueThunder.AddSelectionBackRGB_ = ConvertRGB(0, 0, 135);
            BlueThunder.BackgroundRGB_ = ConvertRGB(0, 0, 64);
            // The braces background repeats the background triple through its own ConvertRGB call
            // rather than copying BackgroundRGB_. If only the line above changes, braces keep the
            // old colour until this triple is changed too.
            BlueThunder.BracesBackRGB_ = ConvertRGB(0, 0, 64);
            BlueThunder.BracesForeRGB_ = ConvertRGB(128, 255, 128);
            // The caret alpha is 50 here and in Rowsdower, while both selection alphas stay at
            // 256.
            BlueThunder.CaretA_ = 50;
            BlueThunder.CaretBackRGB_ = ConvertRGB(137, 171, 209);
            BlueThunder.CaretForeRGB_ = ConvertRGB(255, 255, 255);
            BlueThunder.CharacterRGB_ = ConvertRGB(255, 242, 193);
            BlueThunder.CommentRGB_ = ConvertRGB(128, 160, 255);
            
            BlueThunder.CommentLineRGB_ = BlueThunder.CommentRGB_;
            BlueThunder.CommentDocKeywordRGB_ = BlueThunder.CommentRGB_;
            BlueThunder.CommentLineDocRGB_ = BlueThunder.CommentRGB_;
            BlueThunder.CommentDocRGB_ = BlueThunder.CommentRGB_;

            BlueThunder.DefaultTextRGB_ = ConvertRGB(255, 255, 255);
            BlueThunder.GlobalClassRGB_ = ConvertRGB(255, 255, 255);
            BlueThunder.IdentifierRGB_ = ConvertRGB(255, 255, 0);
            // Line numbers, and the fold margin further down, use the same (0, 0, 64) as the
            // background, so they blend into it. Each is an independent literal.
            BlueThunder.LinenumberRGB_ = ConvertRGB(0, 0, 64);
            BlueThunder.MainSelectionA_ = 256;
            BlueThunder.MainSelectionBackRGB_ = ConvertRGB(32, 80, 208);
            BlueThunder.MainSelectionForeRGB_ = ConvertRGB(255, 255, 255);
            BlueThunder.NumberRGB_ = ConvertRGB(242, 168, 149);
            BlueThunder.OperatorRGB_ = ConvertRGB(255, 215, 155);
            BlueThunder.PreprocessorRGB_ = ConvertRGB(254, 192, 48);
            BlueThunder.RegexRGB_ = ConvertRGB(255, 255, 255);
            BlueThunder.StringEOLRGB_ = ConvertRGB(255, 255, 255);
            BlueThunder.StringRGB_ = ConvertRGB(255, 242, 193);
            BlueThunder.UuidRGB_ = ConvertRGB(255, 255, 255);
            BlueThunder.VerbatimRGB_ = ConvertRGB(255, 255, 255);
            BlueThunder.Word2RGB_ = ConvertRGB(244, 244, 0);
            BlueThunder.WordRGB_ = ConvertRGB(244, 244, 0);
            BlueThunder.IndentationGuideForeRGB_ = ConvertRGB(225, 225, 225);
            BlueThunder.IndentationGuideBackRGB_ = ConvertRGB(70, 70, 70);
            BlueThunder.MarkerAlpha_ = 20;
            BlueThunder.MarkerStepBackRGB_ = ConvertRGB(255, 255, 0);
            BlueThunder.MarkerErrorBackRGB_ = ConvertRGB(255, 0, 0);
            BlueThunder.MarkerGotoBackRGB_ = ConvertRGB(0, 255, 0);
            BlueThunder.MarkerFoldBack_ = ConvertRGB(160, 160, 160);
            BlueThunder.MarkerFoldFore_ = ConvertRGB(0, 0, 0);
            BlueThunder.MarkerVLineFore_ = ConvertRGB(70, 70, 70);
            BlueThunder.FoldMarginBack_ = ConvertRGB(0, 0, 64);

            return BlueThunder;
        }

        /// <summary>
        /// Navy theme on (17, 36, 53), packed as 17 + 9216 + 3473408 = 3482641.
        /// </summary>
        private ScintillaTheme SetRowsdower()
        {
            ScintillaTheme Rowsdower = new ScintillaTheme();

            Rowsdower.AddSelectionA_ = 256;
            Rowsdower.AddSelectionBackRGB_ = ConvertRGB(30, 62, 91);
            Rowsdower.BackgroundRGB_ = ConvertRGB(17, 36, 53);
            // The braces background and the indentation-guide background both repeat the (17, 36,
            // 53) background triple as literals. A background change has to be made in all three
            // places to keep them matching.
            Rowsdower.BracesBackRGB_ = ConvertRGB(17, 36, 53);
            Rowsdower.BracesForeRGB_ = ConvertRGB(128, 255, 128);
            Rowsdower.CaretA_ = 50;
            Rowsdower.CaretBackRGB_ = ConvertRGB(137, 171, 209);
            Rowsdower.CaretForeRGB_ = ConvertRGB(255, 255, 255);
            Rowsdower.CharacterRGB_ = ConvertRGB(255, 242, 193);
            Rowsdower.CommentRGB_ = ConvertRGB(88, 132, 184);
            // Comment variants copy CommentRGB_ (88, 132, 184), which packs to 88 + 33792 +
            // 12058624 = 12092504.
            Rowsdower.CommentLineRGB_ = Rowsdower.CommentRGB_;
            Rowsdower.CommentDocKeywordRGB_ = Rowsdower.CommentRGB_;
            Rowsdower.CommentLineDocRGB_ = Rowsdower.CommentRGB_;
            Rowsdower.CommentDocRGB_ = Rowsdower.CommentRGB_;
            Rowsdower.DefaultTextRGB_ = ConvertRGB(255, 255, 255);
            Rowsdower.GlobalClassRGB_ = ConvertRGB(255, 255, 255);
            Rowsdower.IdentifierRGB_ = ConvertRGB(255, 255, 0);
            Rowsdower.LinenumberRGB_ = ConvertRGB(31, 70, 91);
            Rowsdower.MainSelectionA_ = 256;
            Rowsdower.MainSelectionBackRGB_ = ConvertRGB(32, 80, 208);
            Rowsdower.MainSelectionForeRGB_ = ConvertRGB(255, 255, 255);
            Rowsdower.NumberRGB_ = ConvertRGB(253, 240, 0);
            Rowsdower.OperatorRGB_ = ConvertRGB(255, 245, 205);
            Rowsdower.PreprocessorRGB_ = ConvertRGB(20, 224, 86);
            Rowsdower.RegexRGB_ = ConvertRGB(255, 255, 255);
            Rowsdower.StringEOLRGB_ = ConvertRGB(255, 255, 255);
            Rowsdower.StringRGB_ = ConvertRGB(255, 242, 193);
            Rowsdower.UuidRGB_ = ConvertRGB(255, 255, 255);
            Rowsdower.VerbatimRGB_ = ConvertRGB(255, 255, 255);
            Rowsdower.Word2RGB_ = ConvertRGB(160, 223, 254);
            Rowsdower.WordRGB_ = ConvertRGB(255, 177, 15);
            Rowsdower.IndentationGuideForeRGB_ = ConvertRGB(0, 128, 255);
            Rowsdower.IndentationGuideBackRGB_ = ConvertRGB(17, 36, 53);
            Rowsdower.MarkerAlpha_ = 20;
            Rowsdower.MarkerStepBackRGB_ = ConvertRGB(255, 255, 0);
            Rowsdower.MarkerErrorBackRGB_ = ConvertRGB(255, 0, 0);
            Rowsdower.MarkerGotoBackRGB_ = ConvertRGB(0, 255, 0);
            Rowsdower.MarkerFoldBack_ = ConvertRGB(220, 220, 230);
            Rowsdower.MarkerFoldFore_ = ConvertRGB(0, 50, 100);
            Rowsdower.MarkerVLineFore_ = ConvertRGB(70, 70, 70);
            Rowsdower.FoldMarginBack_ = ConvertRGB(40, 90, 117);

            return Rowsdower;
        }
        /// <summary>
        /// Delivers theme struct from input (but supports adding another theme).
        /// </summary>
        /// <param name="scinTheme">Enumerated theme value</param>
        /// <returns>ScintillaTheme struct</returns>
        public ScintillaTheme DetermineTheme(ScintillaThemes scinTheme)
        {
            // Picks among the fields filled by the constructor; no builder runs here.
            switch (scinTheme)
            {
                case ScintillaThemes.DARKJUSTICE :
                    return DarkJustice_;
                case ScintillaThemes.PAULYP :
                    return PaulyP_;
                case ScintillaThemes.PROGRAMMERSHAZE :
                    return ProgrammerHaze_;
                case ScintillaThemes.BLUETHUNDER:
                    return BlueThunder_;
                case ScintillaThemes.ROWSDOWER:
                    return Rowsdower_;
                // Any enum value without a case of its own falls back to PaulyP_, so an unmatched
                // value still yields a usable theme instead of failing.
                default :
                    return PaulyP_;
                    
            }
        }
        /// <summary>
        /// Makes a theme current: records both the theme and its enum value, then has Parent_ write
        /// it to the editor. Both fields are assigned before the call, so they already name the new
        /// theme even if WriteScinTheme throws.
        /// </summary>
        public void SetTheme(ScintillaThemes scinTheme)
        {
            ScintillaTheme scintillaTheme = DetermineTheme(scinTheme);
            CurrentScintillaSettings_ = scintillaTheme;
            CurrentTheme_ = scinTheme;
            Parent_.WriteScinTheme(scintillaTheme);
        }

        /// <summary>
        /// Writes a theme to the one window given by ScinHandle without updating
        /// CurrentScintillaSettings_ or CurrentTheme_. The recorded current theme can therefore
        /// differ from what that window shows.
        /// </summary>
        public void SetTheme(ScintillaThemes scinTheme, IntPtr ScinHandle)
        {
            ScintillaTheme scintillaTheme = DetermineTheme(scinTheme);
            Parent_.WriteScinTheme(scintillaTheme, ScinHandle);
        }

    }

}
