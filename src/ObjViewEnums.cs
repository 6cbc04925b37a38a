using System;

namespace TelnoNia
{
    /// <summary>
    /// Kind of a column (bar) in a memory view's row layout. The values line up one to one with
    /// FieldType, because drawing code compares (int)Bar with (int)FieldType.
    /// </summary>
    public enum Bar
    {
        NAME = 0,
        TYPE = 1,
        VALU = 2,
        ADDR = 3,
        LAND = 4,
        UP = 5,
        DOWN = 6,
        JUMP = 7
    }

    /// <summary>
    /// The field kinds an ObjectRow draws and precomputes; same values as Bar.
    /// </summary>
    public enum FieldType
    {
        NAME = (int)Bar.NAME,
        TYPE = (int)Bar.TYPE,
        VALUE = (int)Bar.VALU,
        ADDR = (int)Bar.ADDR,
        LANDING = (int)Bar.LAND,
        UP = (int)Bar.UP,
        DOWN = (int)Bar.DOWN,
        JUMP = (int)Bar.JUMP
    }

    /// <summary>
    /// Column layouts for a row, named by their columns in order (L landing pad, A address,
    /// N name, T type, V value, U up, D down, J jump). ObjForm.CreateObjRowFields turns each into
    /// FieldInfo widths.
    /// </summary>
    public enum ObjRowPrototypes
    {
        NONE,
        N,
        V,
        LN,
        UD,
        UDJ,
        ANTVL,
        ANVTL,
        LANTV,
        LANTVL,
        LANVTL
    }

    /// <summary>
    /// Flags describing one pointer arrow; several can be combined.
    /// </summary>
    [Flags]
    public enum PointerPairType
    {
        NULL = 0,
        NORMAL = 0x01,
        CLICKED = 0x02,
        CHANGED = 0x04,
        PHANTOMED = 0x08
    }

    public enum ClickType
    {
        ADD,
        SUBTRACT,
        REORDER
    }

    public enum Quadrant
    {
        NONE,
        TL,
        TR,
        BL,
        BR
    }

    /// <summary>
    /// Where on a row the left button went down, so the release can act on the same part.
    /// </summary>
    public enum LBtnDownLocation
    {
        NOP,
        OBJECTROW,
        PMFRAME,
        SYMBOL,
        LANDINGPAD,
        CLOSE,
        COLLAPSE
    }

    public enum PointerType
    {
    }

    public enum LandingPadPosition
    {
    }

    /// <summary>
    /// Whether an object view is docked in the main window (PUSHED) or floats on its own
    /// (POPPED). IN and POPPEDIN are older names of the floating state.
    /// </summary>
    public enum ObjectViewPopState
    {
        PUSHED,
        POPPED,
        IN = POPPED,
        POPPEDIN = POPPED
    }

    public enum MemoryViewType
    {
        NONE,
        STACK,
        GLOBAL,
        DYNAMIC,
        STRINGLITERAL,
        WATCHLIST
    }

    public enum ObjectViewType
    {
        LOCALS,
        GLOBALS,
        DYNAMIC,
        EVERYTHING,
        WATCHLIST,
        OBJECTBROWSER,
        CDECL
    }
}
