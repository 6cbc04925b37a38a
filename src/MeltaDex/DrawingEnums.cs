using System.Drawing;

namespace MeltaDex {
    public enum ButtonShape {
        RECTANGLE,
        ROUNDEDRECT,
        CIRCLE
    }
    
    public enum DrawAction {
        NONE = -1,
        FILL,
        DRAW,
        FILLDRAW,
        FILLDRAWGP
    }

    /// <summary>
    /// Inputs for a centre-to-edge gradient brush; SurroundColor_ is an array and starts as null in
    /// a default struct.
    /// </summary>
    public struct GraphicsBrushParams {
        public PointF ptCenter_;
        public Color CenterColor_;
        public Color[] SurroundColor_;
        public Color DrawPathColor_;
    }

    public enum IconShape {
        NONE = -1,
        TRIANGLE,
        STOP_4,
        X,
        CIRCLE,
        ARROW
    }

    public enum RoundRectType {
        NONE = -1,
        FILL,
        FILLGRAD,
        DRAW,
        BLEND,
        GLOSS,
        TABBLEND,
        TABBLENDVERT,
        TREESHADOW
    }

    public enum ShapeDirection {
        NONE = -1,
        UP,
        DOWN,
        LEFT,
        RIGHT
    }

    /// <summary>
    /// Per-button drawing state. RoundArray_ is null until assigned, so a default instance has no
    /// corner radii.
    /// </summary>
    public struct VistaButtonProps {
        public bool IsMouseOver_;
        public bool IsPressed_;
        public bool IsLButtonDown_;
        public float[] RoundArray_;
        public bool IsDrawTriangle_;
        public bool IsDrawCircle_;
        public ShapeDirection ArrowDirection_;
        public IconShape IconShape_;
        public ButtonShape ButtonShape_;
        public ColorThemeComponents ColorTheme_;
    }
}
