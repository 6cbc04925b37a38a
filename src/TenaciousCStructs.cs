using System.Collections.Generic;

namespace TelnoNia {
    /// <summary>
    /// PostStop has no trailing underscore, unlike the other fields, so code referring to it must
    /// use that exact name.
    /// </summary>
    public struct TreeIndexes {
        public int PreStart_;
        public int PostStart_;
        public int PreStop_;
        public int PostStop;
    }

    public enum TabState {
        COLLAPSED,
        EXPANDED,
        SHUT = COLLAPSED,
    }

    public struct StructData {
        public string Name_;
        public bool IsUnion_;
        public int Valtype_;
        public uint Storage_;
        /// <summary>
        /// Fields_ is null in a default StructData and has to be created before adding members.
        /// </summary>
        public List<SymbolData> Fields_;
    }

    /// <summary>
    /// Order sets the values FEEDBACK 0 to MANUAL 3; code that depends on these numbers breaks if
    /// entries are reordered.
    /// </summary>
    public enum TenaciousCBrowsers {
        FEEDBACK = 0,
        DOWNLOAD,
        HOME,
        MANUAL
    }

    public enum TimerMouseOverState {
        NOP = -1,
        IDLE = 0,
        APPEAR,
        BREACH,
        AUTOSCROLL
    }

    /// <summary>
    /// Positions are long, which keeps wide document offsets in range; line fields hold line
    /// numbers, not positions.
    /// </summary>
    public struct SelectionParams {
        public long SelStart_;
        public long SelStop_;
        public long SelCurrent_;
        public long SelStartLine_;
        public long SelStopLine_;
    }

    /// <summary>
    /// Values run from 0 in declaration order and presumably index an image list, so new icons go
    /// at the end.
    /// </summary>
    public enum TenaciousCIcon16x16 {
        ADDEXISTINGSOURCE = 0,
        CLOSEPROJECT,
        COLLAPSE,
        COMMENT,
        EXPAND,
        MAXIMIZE,
        MINIMIZE,
        MOVE,
        NEWSOURCE,
        OPENFILE,
        OPENPROJECT,
        POPIN,
        POPOUT,
        PROJECT,
        REMOVESOURCE,
        RESTORE,
        SAVE,
        SAVEALL,
        SOURCEC,
        SOURCEH,
        UNCOMMENT,
        PIN,
        GHOST,
        CMD,
        CLOSE,
        WINDOW,
        FILEDNE
    }
}
