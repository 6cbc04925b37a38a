using System.Windows.Forms;

namespace TelnoNia {
    /// <summary>
    /// NONE is -1 so that DOWN and UP keep the values 0 and 1.
    /// </summary>
    public enum ScrollDirection {
        NONE = -1,
        DOWN,
        UP
    }

    public enum StackDir {
        DOWN,
        UP
    }

    public enum TimerStates {
        DO_NOTHING,
        ANIMATE_STEP,
        OPEN_PROJ,
        CLOSE_PROJ,
        DEBUG_FINISHED
    }

    /// <summary>
    /// Bit flags: each corner axis has its own bit, so several breaches can be OR-ed together, for
    /// example UpperLeft_X plus BottomLeft_Y gives 65.
    /// </summary>
    public enum WindowBreach {
        NONE = 0,
        UpperLeft_X = 1,
        UpperLeft_Y = 2,
        UpperRight_X = 4,
        UpperRight_Y = 8,
        BottomRight_X = 16,
        BottomRight_Y = 32,
        BottomLeft_X = 64,
        BottomLeft_Y = 128,
        BottomLeft_XY = BottomLeft_X | BottomLeft_Y
    }

    /// <summary>
    /// Plain values rather than flags; the numbering does not follow the order of declaration.
    /// </summary>
    public enum WindowQuadrant {
        NONE = -1,
        UpperLeft = 2,
        UpperRight = 1,
        BottomRight = 4,
        BottomLeft = 3,
    }

    public enum AutoCompleteType {
        NONE,
        KEY,
        ALL
    }

    /// <summary>
    /// Passed to the debugger as a byte: where execution stops (nowhere, first line, last line).
    /// </summary>
    public enum ExecutionType {
        NONE = 0,
        FIRST = 1,
        LAST = 2
    }

    public enum BuildStatus {
        BUILD_IDLE,
        BUILD_SUCCEEDED,
        BUILD_FAILED
    }

    public enum FileOpType {
        FILE_OPEN_SOURCE,
        FILE_OPEN_HEADER,
        FILE_OPEN_ALL,
        FILE_OPEN_PROJECT
    }

    /// <summary>
    /// Used as the child index of the project tree node, so the values must stay 0 and 1.
    /// </summary>
    public enum FileTreeType {
        SOURCE = 0,
        HEADER = 1
    }

    public enum AlertTypes {
        NOP,
        COLLAPSE,
        EXPAND,
        SHOWSOURCE,
        SHOWTARGET,
        UNINIT,
        MEMLEAK,
        CUSTOM
    }

    public enum InformationTypes {
        NOP,
        ARRAY,
        NORMAL,
        STRUCT
    }

    /// <summary>
    /// Stored in the saved settings: keep the values.
    /// </summary>
    public enum DataRadix {
        DECIMAL = 0,
        HEXIDECIMAL = 1,
        BINARY = 2,
        OCTAL = 3
    }

    public enum ArrowDirection {
        DOWN,
        UP,
        LEFT,
        RIGHT
    }

    public enum SearchDirection {
        Text,
        Project,
        MultipleForms,
        Forms
    }
}
