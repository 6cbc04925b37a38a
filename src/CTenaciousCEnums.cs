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
        BottomLeft_Y = 128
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
}
