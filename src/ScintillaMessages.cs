namespace TelnoNia {
    /// <summary>
    /// Window messages and the Scintilla messages that are sent or matched as window messages.
    /// An enum, because WndProc code casts Message.Msg to it and switches on it. Values are the
    /// published Win32 and Scintilla numbers.
    /// </summary>
    public enum WindowsMessages {
        WM_CREATE = 0x0001,
        WM_CHILDACTIVATE = 0x0022,
        WM_WINDOWPOSCHANGING = 0x0046,
        WM_NOTIFY = 0x004E,
        WM_CONTEXTMENU = 0x007B,
        WM_NCACTIVATE = 0x0086,
        WM_NCLBUTTONDOWN = 0x00A1,
        WM_NCLBUTTONDBLCLK = 0x00A3,
        WM_NCRBUTTONDOWN = 0x00A4,
        WM_NCRBUTTONUP = 0x00A5,
        WM_KEYDOWN = 0x0100,
        WM_KEYUP = 0x0101,
        WM_SYSCOMMAND = 0x0112,
        WM_TIMER = 0x0113,
        WM_MOUSEMOVE = 0x0200,
        WM_LBUTTONDOWN = 0x0201,
        WM_LBUTTONUP = 0x0202,
        WM_LBUTTONDBLCLK = 0x0203,
        WM_RBUTTONDOWN = 0x0204,

        SCI_ADDTEXT = 2001,
        SCI_GETCURRENTPOS = 2008,
        SCI_REDO = 2011,
        SCI_MARKERDELETE = 2044,
        SCI_MARKERDELETEALL = 2045,
        SCI_BEGINUNDOACTION = 2078,
        SCI_ENDUNDOACTION = 2079,
        SCI_GETSELECTIONSTART = 2143,
        SCI_GETSELECTIONEND = 2145,
        SCI_LINEFROMPOSITION = 2166,
        SCI_POSITIONFROMLINE = 2167,
        SCI_UNDO = 2176,
        SCI_PASTE = 2179,
        SCI_LINELENGTH = 2350,
        SCI_COPYRANGE = 2419
    }

    /// <summary>
    /// Scintilla message numbers, search flags, lexer styles and fold marker numbers, as published
    /// in Scintilla.h and SciLexer.h. Constants, so they pass uncast where a uint message is taken.
    /// </summary>
    public class Scintilla {
        public const uint SCI_GETCURRENTPOS = 2008;
        public const uint SCI_GETANCHOR = 2009;
        public const uint SCI_SETUNDOCOLLECTION = 2012;
        public const uint SCI_SELECTALL = 2013;
        public const uint SCI_SETSAVEPOINT = 2014;
        public const uint SCI_GOTOLINE = 2024;
        public const uint SCI_GOTOPOS = 2025;
        public const uint SCI_SETANCHOR = 2026;
        public const uint SCI_MARKERDEFINE = 2040;
        public const uint SCI_MARKERSETFORE = 2041;
        public const uint SCI_MARKERSETBACK = 2042;
        public const uint SCI_MARKERADD = 2043;
        public const uint SCI_MARKERDELETEALL = 2045;
        public const uint SCI_SETSELFORE = 2067;
        public const uint SCI_SETSELBACK = 2068;
        public const uint SCI_SETCARETFORE = 2069;
        public const uint SCI_SETCARETLINEBACK = 2098;
        public const uint SCI_GETLINEENDPOSITION = 2136;
        public const uint SCI_SETCURRENTPOS = 2141;
        public const uint SCI_SETSELECTIONSTART = 2142;
        public const uint SCI_GETSELECTIONSTART = 2143;
        public const uint SCI_SETSELECTIONEND = 2144;
        public const uint SCI_GETSELECTIONEND = 2145;
        public const uint SCI_GETFIRSTVISIBLELINE = 2152;
        public const uint SCI_LINEFROMPOSITION = 2166;
        public const uint SCI_POSITIONFROMLINE = 2167;
        public const uint SCI_LINESCROLL = 2168;
        public const uint SCI_SCROLLCARET = 2169;
        public const uint SCI_EMPTYUNDOBUFFER = 2175;
        public const uint SCI_SETTEXT = 2181;
        public const uint SCI_SETTARGETSTART = 2190;
        public const uint SCI_SETTARGETEND = 2192;
        public const uint SCI_REPLACETARGET = 2194;
        public const uint SCI_SEARCHINTARGET = 2197;
        public const uint SCI_SETSEARCHFLAGS = 2198;
        public const uint SCI_ENSUREVISIBLEENFORCEPOLICY = 2234;
        public const uint SCI_LINESONSCREEN = 2370;
        public const uint SCI_SETFOCUS = 2380;
        public const uint SCI_SETCURSOR = 2386;
        public const uint SCI_SETCARETLINEBACKALPHA = 2470;
        public const uint SCI_MARKERSETALPHA = 2476;
        public const uint SCI_SETSELALPHA = 2478;
        public const uint SCI_SETEMPTYSELECTION = 2556;
        public const uint SCI_SETADDITIONALSELBACK = 2601;
        public const uint SCI_SETADDITIONALSELALPHA = 2602;

        public const uint SCFIND_WHOLEWORD = 2;
        public const uint SCFIND_MATCHCASE = 4;

        public const int SC_MARKNUM_FOLDERTAIL = 28;
        public const int SC_MARKNUM_FOLDERSUB = 29;
        public const int SC_MARKNUM_FOLDER = 30;
        public const int SC_MARKNUM_FOLDEROPEN = 31;

        // Styles of the C/C++ lexer (SCE_C_* in SciLexer.h).
        public const int SCE_CPP_DEFAULT = 0;
        public const int SCE_CPP_COMMENT = 1;
        public const int SCE_CPP_COMMENTLINE = 2;
        public const int SCE_CPP_COMMENTDOC = 3;
        public const int SCE_CPP_NUMBER = 4;
        public const int SCE_CPP_STRING = 6;
        public const int SCE_CPP_CHARACTER = 7;
        public const int SCE_CPP_UUID = 8;
        public const int SCE_CPP_PREPROCESSOR = 9;
        public const int SCE_CPP_OPERATOR = 10;
        public const int SCE_CPP_IDENTIFIER = 11;
        public const int SCE_CPP_STRINGEOL = 12;
        public const int SCE_CPP_VERBATIM = 13;
        public const int SCE_CPP_REGEX = 14;
        public const int SCE_CPP_COMMENTLINEDOC = 15;
        public const int SCE_CPP_COMMENTDOCKEYWORD = 17;
        public const int SCE_CPP_COMMENTDOCKEYWORDERROR = 18;
        public const int SCE_CPP_GLOBALCLASS = 19;
    }

    // The other names the code reads the same Scintilla numbers under.
    public class SciMsg : Scintilla { }
    public class ScintillaMsg : Scintilla { }
    public class Sci : Scintilla { }
    public class SCI_ : Scintilla { }
}

namespace Npp {
    public class NppMsg : TelnoNia.Scintilla { }
}
