using System;
using System.Runtime.InteropServices;

namespace TelnoNia
{
    /// <summary>
    /// The header of a Scintilla notification, laid out like Win32's NMHDR: the sending editor
    /// window, its control id and the SCN_ code.
    /// </summary>
    [StructLayout(LayoutKind.Sequential)]
    public struct Sci_NotifyHeader
    {
        public IntPtr hwndFrom;
        public IntPtr idFrom;
        public uint code;
    }

    /// <summary>
    /// What Scintilla passes in lParam of WM_NOTIFY, in the editor's own unmanaged layout
    /// (pointer-sized header, text, wParam and lParam; int positions), so it is read straight
    /// through the pointer.
    /// </summary>
    [StructLayout(LayoutKind.Sequential)]
    public struct SCNotification
    {
        public Sci_NotifyHeader nmhdr;
        public int position;
        public int ch;
        public int modifiers;
        public int modificationType;
        public IntPtr text;
        public int length;
        public int linesAdded;
        public int message;
        public IntPtr wParam;
        public IntPtr lParam;
        public int line;
        public int foldLevelNow;
        public int foldLevelPrev;
        public int margin;
        public int listType;
        public int x;
        public int y;
        public int token;
        public int annotationLinesAdded;
        public int updated;
        public int listCompletionMethod;
    }

    /// <summary>
    /// A range of document positions: cpMin is the start and cpMax the end.
    /// </summary>
    [StructLayout(LayoutKind.Sequential)]
    public struct Sci_CharacterRange
    {
        public int cpMin;
        public int cpMax;
    }
}
