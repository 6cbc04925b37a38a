using System;

namespace TelnoNia
{
    /// <summary>
    /// Kind of pop-up a CallTipForm shows: a completion list, a function signature, a struct's
    /// members or a mouse-dwell tip. NONE means no tip is up.
    /// </summary>
    public enum CallTipType
    {
        NONE = 0,
        AUTOCOMPLETE,
        FUNCTION,
        STRUCT,
        MOUSEDWELL
    }

    /// <summary>
    /// What raised the call tip: a typed character or the mouse resting over a word.
    /// </summary>
    public enum CallTipAction
    {
        NONE = 0,
        CHARADDED,
        MOUSEDWELL
    }

    /// <summary>
    /// Symbol drawn beside an object row's name in the object view.
    /// </summary>
    public enum NameSymbol
    {
        NORMAL = 0,
        POINTERSOURCE,
        POINTERTARGET,
        POINTER_SOURCE_TARGET,
        WARNING
    }

    /// <summary>
    /// The word around a position: its text, its offsets within the line and its document
    /// positions.
    /// </summary>
    public class CurrentWord
    {
        public string Word_ = "";
        public int LineStartPos_;
        public int LineEndPos_;
        public long FileStartPos_;
        public long FileEndPos_;
    }

    /// <summary>
    /// The call the caret is in: the function's name, where the name starts on the line, the
    /// line's text (or the function's declaration), the caret's offset in the line and the
    /// 1-based number of the parameter it is in.
    /// </summary>
    public class FunctionParams
    {
        public string FuncName_ = "";
        public string LineText_ = "";
        public int FuncLeftBracePos_;
        public int CurrentLinePos_;
        public int CurrentParam_;
    }

    /// <summary>
    /// Sizes that decide the height of a call-tip list box.
    /// </summary>
    public struct CallTipListBoxParams
    {
        public int BorderWidth_;
        public int Count_;
        public int ItemHeight_;
        public int MaxDisplay_;
    }

    /// <summary>
    /// Caret position, its line and the line's start position.
    /// </summary>
    public struct CurrentLinePosParams
    {
        public long CurrentPos_;
        public long CurrentLine_;
        public long LineStartPos_;
    }

    /// <summary>
    /// A project file as the IntelliSense parse sees it: when its tab holds unsaved text, that
    /// text is written to a temporary (masked) file which is parsed in its place.
    /// </summary>
    public class DirtyFileComponents
    {
        public string FileName_ = "";
        public string MaskedFileName_ = "";
        public bool IsDirty_ = false;
        public int TabIndex_ = -1;

        public void SetFileName(string fileName)
        {
            FileName_ = fileName;
        }

        public void SetMaskedFileName(string maskedFileName)
        {
            MaskedFileName_ = maskedFileName;
        }

        public string GetMaskedFileName()
        {
            return MaskedFileName_;
        }

        public void SetTabIndex(int tabIndex)
        {
            TabIndex_ = tabIndex;
        }
    }
}
