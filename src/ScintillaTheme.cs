namespace TelnoNia {
    /// <summary>
    /// Colour settings for one editor theme. Fields ending in RGB_ hold packed colour ints, and the
    /// fields ending in A_ or Alpha_ hold alpha levels.
    /// </summary>
    public struct ScintillaTheme {
        public int DefaultTextRGB_;
        public int CommentRGB_;
        public int CommentLineRGB_;
        public int CommentDocRGB_;
        public int NumberRGB_;
        public int WordRGB_;
        public int StringRGB_;
        public int CharacterRGB_;
        public int UuidRGB_;
        public int PreprocessorRGB_;
        public int OperatorRGB_;
        public int IdentifierRGB_;
        public int StringEOLRGB_; 
        public int VerbatimRGB_;
        public int RegexRGB_;
        public int CommentLineDocRGB_;
        public int Word2RGB_;
        public int CommentDocKeywordRGB_;
        public int COMMENTDOCKEYWORDERRORRGB_;
        public int GlobalClassRGB_;
        public int BackgroundRGB_;
        public int LinenumberRGB_;
        public int BracesBackRGB_;
        public int BracesForeRGB_;
        public int CaretBackRGB_;
        public int CaretForeRGB_;
        /// <summary>
        /// Caret alpha, applied together with the caret colours above.
        /// </summary>
        public int CaretA_;
        public int MainSelectionForeRGB_;
        public int MainSelectionBackRGB_;
        /// <summary>
        /// Alpha for the main selection; AddSelectionA_ does the same for additional selections.
        /// </summary>
        public int MainSelectionA_;
        public int AddSelectionBackRGB_;
        public int AddSelectionA_;
        public int IndentationGuideForeRGB_;
        public int IndentationGuideBackRGB_;
        public int MarkerStepBackRGB_;
        public int MarkerErrorBackRGB_;
        public int MarkerGotoBackRGB_;
        /// <summary>
        /// One alpha shared by the step, error and goto marker backgrounds.
        /// </summary>
        public int MarkerAlpha_;
        public int MarkerFoldFore_;
        public int MarkerFoldBack_;
        public int MarkerVLineFore_;
        public int FoldMarginBack_;
    }
}
