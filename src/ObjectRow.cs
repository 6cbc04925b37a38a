/*
 * Represents one row of a memory view: it lays out and paints a symbol's name, type, address,
 * value and landing-pad columns, and turns mouse hits on those areas into tree, array and pointer
 * actions on the owning form. Layout runs first: PreDraw or PreDrawFast sets Location_, computes
 * every column origin and text point in unscrolled coordinates, and picks alpha, brushes, colours
 * and the name symbol. Drawing then goes through Draw or DrawColumns, which map those points into
 * scrolled coordinates with Parent_.Point2ScrollNorm and paint each listed column's background and
 * then its content. Clicks arrive in two phases through LeftClick. A button-down call only records
 * LButtonLocation_, so the next paint shows the pressed look, and the release call does the
 * toggle, expansion or pointer routing. State is shared with the parent form through ClickSet_,
 * DeadPointerSet_, AdjacencyList_ and OrderedMemTreeL_.
 */
using System;
using System.Collections.Generic;
using System.Drawing;
using System.Drawing.Drawing2D;
using System.Windows.Forms;

using MeltaDex;

namespace TelnoNia
{
    /// <summary>
    /// This class is the fundamental building block of the MemoryView. Each MemoryView View_ member 
    /// is composed of ObjectRows. The main members to focus on are Sd_, Tree_, and ParentMemoryView_.
    /// </summary>
    public class ObjectRow
    {
        // Variables:

        public ObjectRowPoints ObjRowPoints_ = new ObjectRowPoints();
        /// <summary>
        /// Flag set that nearly every draw and hit-test method reads. The constructor copies the
        /// header, title, string, horizontal and dynamic flags into it. FillBorderStyleIdx reads
        /// IsHorizontal_, IsStringHead_ and IsStringTail_ from it, so those flags must be set
        /// before that call.
        /// </summary>
        public ObjectRowIs ObjRowIs_ = new ObjectRowIs();
        public LandingPad LandingPad_ = new LandingPad();
        /// <summary>
        /// The left and right pads are pressed together: each toggle in this class writes one pad
        /// and copies the value to the other. Column 0 draws with the left pad and every other
        /// landing column draws with the right one.
        /// </summary>
        public LandingPad LeftLandingPad_ = new LandingPad();
        public LandingPad RightLandingPad_ = new LandingPad();
        public FieldArrow FieldArrowUp_ = new FieldArrow();
        public FieldArrow FieldArrowDown_ = new FieldArrow();
        public RoundRect RR_ = new RoundRect();
        public SeparatorAndBorder SepAndBord_ = new SeparatorAndBorder();
        /// <summary>
        /// Holds one pressed flag per LAND column, sized in the constructor, and a cursor,
        /// CurrentPos_. DrawColumns advances the cursor once per landing column it draws and resets
        /// it to 0 afterwards.
        /// </summary>
        public LandingPadButton LandPad_ = new LandingPadButton();
        public Symbols Syms_ = new Symbols();
        public CInsideDraw CInDraw_ = new CInsideDraw();
        /// <summary>
        /// Shared button properties. DrawLandingPad sets all the fields it needs on this object
        /// before each pad button is drawn.
        /// </summary>
        public MeltaDex.VistaButtonProps VistaButtonProp_ = new MeltaDex.VistaButtonProps();
        public MeltaDex.DrawingTools DrawTools_ = new MeltaDex.DrawingTools();
        public MeltaDex.ShapeTools ShapeTools_ = new MeltaDex.ShapeTools();
        /// <summary>
        /// Expanded state of this row's subtree. DrawIndentLines draws a minus box when it is true
        /// and a plus box when it is false, and LeftClickOnName flips it after closing or opening
        /// the tree.
        /// </summary>
        public bool ShowChildren_ = true;
        public bool ShowMe_ = true;
        public int ShowMeIndex_ = -1;
        public int StartIndex_ = -1;
        public int StopIndex_ = -1;
        public Color BackgroundColor_ = new Color();
        public Color ArrowColor_ = new Color();
        public int SelectedOrder_ = -1;
        /// <summary>
        /// These defaults are replaced by the constructor from ObjectRowInfo before Font_ is built
        /// from them.
        /// </summary>
        public String FontFace_ = "Tahoma";
        public int FontSize_ = 8;
        public TreeFuncs TreeFxn_ = new TreeFuncs();
        /// <summary>
        /// Row size in unscrolled pixels. The height drives all vertical centring, the length of
        /// the indent lines and the hit rectangles. The constructor overwrites this default with
        /// the size from ObjectRowInfo.
        /// </summary>
        public SizeF Size_ = new SizeF(580, 32);
        /// <summary>
        /// Top-left corner of the row in unscrolled coordinates, set by PreDraw. Each column's
        /// origin is Location_ plus that column's Offset_.
        /// </summary>
        public PointF Location_ = new Point(0, 0);

        /// <summary>
        /// Size of the plus/minus box. Its width feeds BufferSpace_ (10 + 15 = 25) and
        /// BufferSpace2_ (25 - 5 = 20) in the constructor, and its half-width moves the indent
        /// lines to the centre of the box.
        /// </summary>
        SizeF szePMFrame = new SizeF(10, 10);

        public float WidthPenLine_ { get; set; } // This value is set in the ObjectRow constructor.
        public float FieldMin_ { get; set; }

        /// <summary>
        /// Indent levels whose vertical guide line is left out: PreComputeIndentPoints skips any
        /// level i that this set contains. PreDraw replaces the set with the caller's instance.
        /// </summary>
        public HashSet<int> IndentSet_ = new HashSet<int>();

        private float BufferPMFrame2Name_ = 15; // distance between +- box and Object name.
        private float BufferPMFrame2Sym_ = 5; // distance between +- box and Object name.

        private float BufferOrigin2PMFrame_ = 5; // distance b/t +- box and line origin
        private float BufferLine2String_ = 5; // distance between * to value and type or address.

        /// <summary>
        /// Horizontal step per indent level, computed in the constructor as box width plus name
        /// gap, 10 + 15 = 25. With Indent_ 2 the plus/minus box starts 5 + 2 * 25 = 55 pixels right
        /// of the name column's origin.
        /// </summary>
        private float BufferSpace_;
        /// <summary>
        /// BufferSpace_ minus half the box width, 20 with the defaults. The horizontal elbow in
        /// indent cases 4 and 7 is this value minus 2, so 18 pixels.
        /// </summary>
        private float BufferSpace2_;

        /// <summary>
        /// DrawColumnBackground declares a local array with the same name, so that method does not
        /// read this field.
        /// </summary>
        Color[] clrArray = new Color[4];

        Color clrGlossOpac_ = Color.FromArgb(130, 230, 230, 230);
        Color clrGlossTrans_ = Color.FromArgb(30, 230, 230, 230);

        public float rounding = 12f; // default value.

        /// <summary>
        /// Outline pen for the change-highlight rectangles drawn behind changed names, addresses
        /// and values.
        /// </summary>
        public Pen pnBorder_ = new Pen(Color.FromArgb(180, 20, 20, 20), 1f);

        /// <summary>
        /// Translucent fill (alpha 200) behind a changed name, address or value, and behind the
        /// value of a clicked pointer source.
        /// </summary>
        public Color ChangeColor_ = Color.FromArgb(200, 227, 223, 62);

        /// <summary>
        /// Theme source for the symbol hover border, the title-bar buttons and the landing-pad
        /// arrow button.
        /// </summary>
        public MeltaDex.VistaButtonColorThemes VistaColorTheme_ = new MeltaDex.VistaButtonColorThemes();
        /// <summary>
        /// Stored in unscrolled coordinates by PreComputeCloseAndCollapse and normalized each time
        /// the name column is drawn.
        /// </summary>
        public System.Drawing.RectangleF RectCollapseButton_ = new RectangleF(); // need for ctrl-click-close of array window
        public System.Drawing.RectangleF RectCloseButton_ = new RectangleF(); // need for ctrl-click-close of array window

        /// <summary>
        /// Selects RectGlow's mode. True sizes each highlight from the column cell; false uses the
        /// tight text rectangle. The constructor sets it to true.
        /// </summary>
        public bool ChangeSize_ = true;

        /// <summary>
        /// Area under the last button-down press, recorded by the click handlers when they are
        /// called with the button-down flag. The draw methods compare against it to show pressed
        /// plus/minus boxes, symbol borders, title buttons, landing pads and darkened backgrounds.
        /// </summary>
        public LBtnDownLocation LButtonLocation_ = LBtnDownLocation.NOP;

        // Properties:

        public ObjForm Parent_;
        /// <summary>
        /// Symbol data for this row. It supplies the name, address, value, type code, index and
        /// dimension data that every column draws from.
        /// </summary>
        public SymbolData Sd_;
        public Tree Tree_;
        public ObjectRowInfo ObjectRowInfo_;
        public ObjRowPrototypes FieldTypes_;
        public ObjectRowInfo Ori_;
        public Fields Fields_;
        public Font Font_;
        public Brush Brush_;
        public Tree ClosestRightParent_;
        public MemoryView ParentMemoryView_;
        /// <summary>
        /// Column count, taken from ParentMemoryView_.GetNumColumns in the constructor. All
        /// per-column arrays are sized from it, and the separator arrays have one entry fewer.
        /// </summary>
        public int NumColumns_;
        /// <summary>
        /// Indexed as [top ? 1 : 0, bottom ? 1 : 0, column]. Each entry selects one of the ten
        /// BorderStyle_ corner patterns. Horizontal rows use only the [1, 1, column] plane.
        /// </summary>
        public int[, ,] BorderStyleIdx_;
        /// <summary>
        /// Ten corner-rounding patterns from RR_, stored at the positions that FillBorderStyleIdx
        /// writes. For example, entry 9 is used by a single-column row that is both top and bottom,
        /// and entry 0 by cells between the ends.
        /// </summary>
        public bool[][] BorderStyle_;

        public bool ShowPointerValueAsArrow_ = true;

        public MemoryViewType MemoryViewType_;

        public NameSymbol NameSymbol_;

        public Tree ParentTree_;
        /// <summary>
        /// 50 when the parent view is ghosted, otherwise 255. PreDraw sets it before the brushes
        /// and colours that embed it.
        /// </summary>
        public int Alpha_;
        public bool ShowScroll_;
        public Brush NameBrush_;
        public Brush TypeBrush_;
        public Brush AddrBrush_;
        public Brush ValueBrush_;
        public Brush ArrowBrush_;
        public Pen IndentPen_;
        /// <summary>
        /// Index into the colour scheme's clrSelected_ array, used for highlighted or clicked
        /// pointer rows and for their arrow colour.
        /// </summary>
        public int SelectedColorIndex_;
        /// <summary>
        /// Nesting depth of the row. A depth of 0 shifts the name one indent step further right and
        /// draws no guide lines.
        /// </summary>
        public int Indent_ = 0;

        // For one-to-many arrows...
        public PointF[] FieldLocationsNorm_;
        /// <summary>
        /// FieldLocationsNorm_ and PtsBarsNorm_ hold scrolled copies of the Fields_ points and are
        /// refreshed by PrepDraw and PreDraw. PtsBarsNorm_ has NumColumns_ - 1 entries, one per
        /// boundary between adjacent columns.
        /// </summary>
        public PointF[] PtsBarsNorm_;

        public bool PtrChange_ = false;

        public Graphics g_ = null; // dummy graphics device handle... for Predraw() calculations.

        // Functions:

        public void Draw(ref Graphics g, bool isVectorPoint)
        {
            // Builds the list 0 .. NumColumns_ - 1 so every column is painted in order; with 3
            // columns the list is {0, 1, 2}.
            int[] columnList = new int[NumColumns_];
            for (int i = 0; i < NumColumns_; i++)
            {
                columnList[i] = i;
            }

            DrawColumns(ref g, isVectorPoint, columnList);
        }

        //**************************************************************************************
        public void DrawPlus(ref Graphics g, PointF corner, Pen pen)
        {
            // The box is a fixed 10 x 10 at the given corner, matching szePMFrame. When the press
            // was recorded on this frame, the gradient centre moves to the far corner (+12, +12)
            // and the rim darkens from 210 grey to 150 grey, which gives the pressed look.
            // Otherwise the light centre sits just outside the top-left corner, at (-2, -2).
            PointF origin = new PointF(corner.X, corner.Y);
            g.SmoothingMode = SmoothingMode.HighQuality;

            RectangleF rectS = new RectangleF(origin.X, origin.Y, 10, 10);
            GraphicsPath path = new GraphicsPath();
            Color clrOut = LButtonLocation_ == LBtnDownLocation.PMFRAME ? Color.FromArgb(255, 150, 150, 150) : Color.FromArgb(255, 210, 210, 210);

            path.AddPath(ShapeTools_.RoundingRect(rectS, 1, 1, 1, 1), true);
            PathGradientBrush PGB = new PathGradientBrush(path);
            PGB.CenterColor = Color.WhiteSmoke;
            PGB.SurroundColors = new Color[] { clrOut };
            PGB.CenterPoint = LButtonLocation_ == LBtnDownLocation.PMFRAME ? new PointF(origin.X + 12, origin.Y + 12) : new PointF(origin.X - 2, origin.Y - 2);
            g.SmoothingMode = SmoothingMode.HighQuality;
            g.FillPath(PGB, path);
            g.DrawPath(pen, path);

            // The two strokes run from 2 to 8 inside the box and cross at (5, 5), its centre.
            // DrawMinus draws only the horizontal stroke.
            g.DrawLine(pen, new PointF(origin.X + 2, origin.Y + 5), new PointF(origin.X + 8, origin.Y + 5));
            g.DrawLine(pen, new PointF(origin.X + 5, origin.Y + 2), new PointF(origin.X + 5, origin.Y + 8));

        }
        //**************************************************************************************
        // corner: top left corner.
        public void DrawMinus(ref Graphics g, PointF corner, Pen pen)
        {
            // Uses the same box and pressed-state gradient as DrawPlus but draws only the
            // horizontal stroke, so the two glyphs line up exactly when ShowChildren_ flips.
            PointF origin = new PointF(corner.X, corner.Y);
            g.SmoothingMode = SmoothingMode.HighQuality;

            RectangleF rectS = new RectangleF(origin.X, origin.Y, 10, 10);
            GraphicsPath path = new GraphicsPath();
            path.AddPath(ShapeTools_.RoundingRect(rectS, 1, 1, 1, 1), true);
            Color clrOut = LButtonLocation_ == LBtnDownLocation.PMFRAME ? Color.FromArgb(255, 150, 150, 150) : Color.FromArgb(255, 210, 210, 210);

            PathGradientBrush PGB = new PathGradientBrush(path);
            PGB.CenterColor = Color.WhiteSmoke;
            PGB.SurroundColors = new Color[] { clrOut };
            PGB.CenterPoint = LButtonLocation_ == LBtnDownLocation.PMFRAME ? new PointF(origin.X + 12, origin.Y + 12) : new PointF(origin.X - 2, origin.Y - 2);
            g.SmoothingMode = SmoothingMode.HighQuality;
            g.FillPath(PGB, path);
            g.DrawPath(pen, path);

            g.DrawLine(pen, new PointF(origin.X + 2, origin.Y + 5), new PointF(origin.X + 8, origin.Y + 5));
        }
        //**************************************************************************************
        public void DrawNameSymbol(ref Graphics g, PointF ptSymbol, NameSymbol nameSymbol)
        {
            // Triangles are 6 wide by 8 high. The gradient centre of each shape moves right by
            // this width when the row is a pointer source.
            SizeF sizeTriangle = new SizeF(6, 8);

            // The hover border is drawn before the glyph so that the glyph stays on top of it.
            if (ObjRowIs_.IsOverSymbol_)
            {
                DrawNamesSymbolBorder(ref g, ptSymbol, nameSymbol);
            }

            switch (nameSymbol)
            {
                case NameSymbol.NORMAL:
                    {
                        // Normal rows get an 8 x 8 diamond in green tones.
                        RectangleF rectSym = new RectangleF(ptSymbol, new SizeF(8, 8));
                        GraphicsPath gpDimond = ShapeTools_.Diamond(rectSym);

                        GraphicsBrushParams gbp = new GraphicsBrushParams();
                        gbp.CenterColor_ = Color.FromArgb(255, 220, 220, 220);
                        gbp.DrawPathColor_ = Color.FromArgb(255, 43, 75, 41);
                        gbp.SurroundColor_ = new Color[] { Color.FromArgb(255, 148, 177, 143) };
                        gbp.ptCenter_ = ObjRowIs_.IsPointerSrc_ ? new PointF(ptSymbol.X + sizeTriangle.Width, ptSymbol.Y) : ptSymbol;

                        DrawTools_.DrawTriangle(ref g, gpDimond, DrawAction.FILLDRAWGP, Color.Empty, Color.Empty, gbp);

                        break;
                    }
                case NameSymbol.POINTERSOURCE:
                    {
                        // Pointer-source rows get a right-pointing blue triangle, moved 1 pixel
                        // right of the symbol point.
                        RectangleF rectSym = new RectangleF(new PointF(ptSymbol.X + 1, ptSymbol.Y), sizeTriangle);

                        GraphicsPath gpTriangle = ShapeTools_.CreateTriangle(rectSym, ShapeDirection.RIGHT);

                        GraphicsBrushParams gbp = new GraphicsBrushParams();
                        gbp.CenterColor_ = Color.FromArgb(255, 220, 220, 220);
                        gbp.DrawPathColor_ = Color.FromArgb(255, 27, 67, 133);
                        gbp.SurroundColor_ = new Color[] { Color.FromArgb(255, 82, 134, 220) };
                        gbp.ptCenter_ = ObjRowIs_.IsPointerSrc_ ? new PointF(ptSymbol.X + sizeTriangle.Width, ptSymbol.Y) : ptSymbol;

                        DrawTools_.DrawTriangle(ref g, gpTriangle, DrawAction.FILLDRAWGP, Color.Empty, Color.Empty, gbp);

                        break;
                    }
                case NameSymbol.POINTERTARGET:
                    {
                        // Pointer targets get the mirrored, left-pointing triangle at the symbol
                        // point itself.
                        RectangleF rectSym = new RectangleF(ptSymbol, sizeTriangle);

                        GraphicsPath gpTriangle = ShapeTools_.CreateTriangle(rectSym, ShapeDirection.LEFT);

                        GraphicsBrushParams gbp = new GraphicsBrushParams();
                        gbp.CenterColor_ = Color.FromArgb(255, 220, 220, 220);
                        gbp.DrawPathColor_ = Color.FromArgb(255, 27, 67, 133);
                        gbp.SurroundColor_ = new Color[] { Color.FromArgb(255, 82, 134, 220) };
                        gbp.ptCenter_ = ObjRowIs_.IsPointerSrc_ ? new PointF(ptSymbol.X + sizeTriangle.Width, ptSymbol.Y) : ptSymbol;

                        DrawTools_.DrawTriangle(ref g, gpTriangle, DrawAction.FILLDRAWGP, Color.Empty, Color.Empty, gbp);

                        break;
                    }
                case NameSymbol.POINTER_SOURCE_TARGET:
                    {
                        // A row that is both source and target gets two 4-wide half triangles. The
                        // right-pointing one at +6 turns grey instead of blue when the row is in
                        // DeadPointerSet_. The left-pointing one at the symbol point is always
                        // grey.
                        RectangleF rectSym = new RectangleF(new PointF(ptSymbol.X + 6, ptSymbol.Y), new SizeF(4, 8));

                        GraphicsPath gpTriangle = ShapeTools_.CreateTriangle(rectSym, ShapeDirection.RIGHT);

                        GraphicsBrushParams gbp = new GraphicsBrushParams();
                        gbp.CenterColor_ = Color.FromArgb(255, 220, 220, 220);
                        gbp.DrawPathColor_ = Parent_.DeadPointerSet_.Contains(this) ? Color.FromArgb(255, 140, 140, 140) : Color.FromArgb(255, 27, 67, 133);
                        gbp.SurroundColor_ = new Color[] { Parent_.DeadPointerSet_.Contains(this) ? Color.FromArgb(255, 160, 160, 160) : Color.FromArgb(255, 82, 134, 220) };
                        gbp.ptCenter_ = ObjRowIs_.IsPointerSrc_ ? new PointF(ptSymbol.X + sizeTriangle.Width, ptSymbol.Y) : ptSymbol;

                        DrawTools_.DrawTriangle(ref g, gpTriangle, DrawAction.FILLDRAWGP, Color.Empty, Color.Empty, gbp);

                        RectangleF rectSym1 = new RectangleF(ptSymbol, new SizeF(4, 8));

                        GraphicsPath gpTriangle1 = ShapeTools_.CreateTriangle(rectSym1, ShapeDirection.LEFT);

                        GraphicsBrushParams gbp1 = new GraphicsBrushParams();
                        gbp1.CenterColor_ = Color.FromArgb(255, 220, 220, 220);
                        gbp1.DrawPathColor_ = Color.FromArgb(255, 140, 140, 140);
                        gbp1.SurroundColor_ = new Color[] { Color.FromArgb(255, 160, 160, 160) };
                        gbp1.ptCenter_ = ObjRowIs_.IsPointerSrc_ ? new PointF(ptSymbol.X + sizeTriangle.Width, ptSymbol.Y) : ptSymbol;

                        DrawTools_.DrawTriangle(ref g, gpTriangle1, DrawAction.FILLDRAWGP, Color.Empty, Color.Empty, gbp1);

                        break;
                    }
                case NameSymbol.WARNING:
                    {
                        // Rows in DeadPointerSet_ that are not both source and target get the
                        // WARNING symbol from GetNameSymbol. It is drawn as a maroon exclamation
                        // mark, 1 pixel right of and 5 pixels above the symbol point.
                        g.DrawString("!", new Font("Impact", 10), new SolidBrush(Color.Maroon), new PointF(ptSymbol.X + 1, ptSymbol.Y - 5));

                        break;
                    }
            };
        }
        //**************************************************************************************
        public void DrawNamesSymbolBorder(ref Graphics g, PointF ptSymbol, NameSymbol ns)
        {
            // Draws a 12 x 12 rounded button 2 pixels up and left of the symbol point, which is
            // the same square LeftClickOnName hit-tests through ptNameSymBorderNorm_. The combined
            // source/target symbol gets no border.
            VistaButtonProps vbp;
            vbp = new VistaButtonProps();
            if (ns != NameSymbol.POINTER_SOURCE_TARGET)
            {
                vbp.ButtonShape_ = ButtonShape.ROUNDEDRECT;
                vbp.RoundArray_ = new float[] { 2, 2, 2, 2 };
                vbp.IsMouseOver_ = ObjRowIs_.IsOverSymbol_;
                vbp.ColorTheme_ = VistaColorTheme_.VistaButtonAlpha2_;
                vbp.IconShape_ = IconShape.NONE;
                vbp.IsPressed_ = LButtonLocation_ == LBtnDownLocation.SYMBOL ? true : false;
                DrawTools_.DrawGraphicsPathVista(ref g, new RectangleF(ptSymbol.X - 2, ptSymbol.Y - 2, 12, 12), vbp, Color.Empty);
            }
        }
        //**************************************************************************************
        private void DrawColumnBackground(ref Graphics g, RectangleF columnRect, int casenum, bool clrOverride)
        {
            // Its single grey entry is the gloss colour used while the mouse is over the row.
            Color[] clrArray = new Color[] { Color.FromArgb(130, 170, 170, 170) };

            // A press on the row body darkens the base colour by 40 per channel through
            // GetPressedColor.
            Color clrNoPress = LButtonLocation_ == LBtnDownLocation.OBJECTROW ? GetPressedColor(BackgroundColor_) : BackgroundColor_;

            // Horizontal rows always use the [1, 1] plane. Vertical rows choose the plane from
            // IsTop_ and IsBottom_, so the corner rounding depends on the row's position in the
            // view.
            int style = 0;
            if (ObjRowIs_.IsHorizontal_)
            {
                style = BorderStyleIdx_[1, 1, casenum];
            }
            else
            {
                style = BorderStyleIdx_[ObjRowIs_.IsTop_ ? 1 : 0, ObjRowIs_.IsBottom_ ? 1 : 0, casenum];
            }

            Bar barType = ParentMemoryView_.Columns_.ColumnInfo_[casenum].Type_;

            // The gloss runs from the base colour to a translucent near-white, or to a translucent
            // grey while the mouse is over the row.
            Color[] clrGloss = new Color[2] { clrNoPress, ObjRowIs_.IsMouseOver_ ? clrArray[0] : Color.FromArgb(130, 250, 250, 250) };
            Color[] clrFill = new Color[1] { clrNoPress };

            RectangleF rLower = new RectangleF(columnRect.X, columnRect.Y, columnRect.Width, columnRect.Height / 2);

            // Two passes over the same rounded shape: first a flat fill in the base colour, then
            // the gloss layer. The gloss must come after the fill, or the fill would cover it.
            RR_.DrawRoundedRects(ref g, columnRect, 1, RR_.CornerRound, BorderStyle_[style], clrFill, 0, RoundRectType.FILL, SmoothingMode.HighSpeed, LinearGradientMode.Vertical);

            RR_.DrawRoundedRects(ref g, columnRect, 1, RR_.CornerRound, BorderStyle_[style], clrGloss, 0, RoundRectType.GLOSS, SmoothingMode.HighSpeed, LinearGradientMode.Vertical);

        }
        //**************************************************************************************
        private int GetRectangleSliderOffsetX(int columnIdx)
        {
            // Returns the extra width added to a column rectangle: WidthPenLine_ (2) for a
            // single-column row and for every column except the last, and 0 for the last column.
            // For 3 columns the offsets are 2, 2 and 0, so each non-last cell ends exactly at its
            // field X plus its width, despite starting one pen width to the left.
            int adjSlide = 0;

            if (NumColumns_ == 1) adjSlide = Convert.ToInt32(WidthPenLine_);
            else if (columnIdx == NumColumns_ - 1) adjSlide = 0;
            else adjSlide = Convert.ToInt32(WidthPenLine_);

            return adjSlide;
        }
        //**************************************************************************************

        private void DrawNameAndIndentLines(ref Graphics g, RectangleF columnRect)
        {
            // The displayed name is the symbol, a space and the index suffix from GenArrayIdx. The
            // suffix is empty for rows that are not array elements, so plain names end with a
            // trailing space.
            String newName = Sd_.Symbol_ + " " + GenArrayIdx();
            RectangleF closeRect = RectCloseButton_;
            RectangleF collapseRect = RectCollapseButton_;

            // The button rectangles are stored unscrolled. They are normalized here to place the
            // title-text clip and the buttons themselves.
            closeRect.Location = Parent_.Point2ScrollNorm(closeRect.Location, 0, ParentMemoryView_.IsPinned_);
            collapseRect.Location = Parent_.Point2ScrollNorm(collapseRect.Location, 0, ParentMemoryView_.IsPinned_);

            if (ObjRowIs_.IsTitleBar_)
            {
                // Title bars append a leak marker and, for functions, a frame number counted from
                // the far end of the call stack: with 4 stack views and CallstackPos_ 0 the suffix
                // is (3).
                if (ObjRowIs_.IsMemoryLeak_) newName += " [Mem Leak!]";
                if (Sd_.IsFunction_) newName = newName + " (" + (Parent_.StackMemTreeL_.Count - Sd_.CallstackPos_ - 1).ToString() + ")";
            }

            // All name-column points are normalized again on every draw, so a scroll moves them
            // without a new PreDraw. LeftClickOnName reads the ptNameSymBorderNorm_ and
            // ptPMFrameNorm_ values stored here, so its hit tests use the positions from the last
            // paint.
            ObjRowPoints_.ptNameNorm_ = Parent_.Point2ScrollNorm(ObjRowPoints_.ptName_, 0, ParentMemoryView_.IsPinned_);
            ObjRowPoints_.ptNameIdentifierNorm_ = Parent_.Point2ScrollNorm(ObjRowPoints_.ptNameIdentifier_, 0, ParentMemoryView_.IsPinned_);
            ObjRowPoints_.ptNameSymNorm_ = Parent_.Point2ScrollNorm(ObjRowPoints_.ptNameSym_, 0, ParentMemoryView_.IsPinned_);
            ObjRowPoints_.ptNameSymBorderNorm_ = Parent_.Point2ScrollNorm(ObjRowPoints_.ptNameSymBorder_, 0, ParentMemoryView_.IsPinned_);
            ObjRowPoints_.ptPMFrameNorm_ = Parent_.Point2ScrollNorm(ObjRowPoints_.ptPMFrame_, 0, ParentMemoryView_.IsPinned_);

            // Change highlight behind the name. It is drawn only for changed rows in a view that
            // is not ghosted, only when the row is a pointer target or has IndirLevel_ above 0,
            // and never for a string head. The rectangle is the measured name size placed at the
            // name point.
            if (ObjRowIs_.IsChanged_ && !ParentMemoryView_.IsGhosted_)
            {
                if (ObjRowIs_.IsPointerTarget_ || Sd_.IndirLevel_ > 0)
                {
                    if (!ObjRowIs_.IsStringHead_)
                    {
                        String myidx = GenArrayIdx();

                        SizeF size = g.MeasureString(newName, Font_);

                        RectangleF nameCopy = new RectangleF();
                        nameCopy.Location = ObjRowPoints_.ptNameNorm_;
                        nameCopy.Size = size;

                        g.FillRectangle(new SolidBrush(ChangeColor_), nameCopy);
                        g.DrawRectangle(pnBorder_, nameCopy.X, nameCopy.Y, nameCopy.Width, nameCopy.Height);
                    }
                }
            }


            // The indent lines and the plus/minus box are drawn first so that the symbol and the
            // name paint over them.
            DrawIndentLines(ref g);

            // Header bars and title bars show no name symbol.
            if (!ObjRowIs_.IsHeaderBar_ && !ObjRowIs_.IsTitleBar_)
            {
                DrawNameSymbol(ref g, ObjRowPoints_.ptNameSymNorm_, NameSymbol_);
            }

            if (ObjRowIs_.IsHeaderBar_)
            {
                // The header bar shows a fixed caption at the identifier point, which is 5 pixels
                // into the column, left of where names start.
                g.DrawString("Identifier", Font_, NameBrush_, ObjRowPoints_.ptNameIdentifierNorm_);
            }
            else if (ObjRowIs_.IsTitleBar_)
            {
                // The title text is clipped to end 5 pixels before the collapse button and is
                // trimmed with an ellipsis instead of wrapping. The previous clip region is saved
                // and restored so that the columns drawn later are not clipped.
                StringFormat sf = new StringFormat();
                sf.Trimming = StringTrimming.EllipsisCharacter;
                sf.FormatFlags = StringFormatFlags.NoWrap;
                RectangleF killfloat = new RectangleF(ObjRowPoints_.ptNameNorm_.X, ObjRowPoints_.ptNameNorm_.Y, collapseRect.X - ObjRowPoints_.ptNameNorm_.X - 5, Size_.Height);

                Region killsave = g.Clip;
                g.SetClip(killfloat);
                g.DrawString(newName, Font_, NameBrush_, killfloat, sf);
                g.ResetClip();
                g.SetClip(killsave, CombineMode.Replace);
            }
            else
            {
                // Ordinary rows draw the full name at the name point, with no clipping.
                g.DrawString(newName, Font_, NameBrush_, ObjRowPoints_.ptNameNorm_);
            }

            if (ObjRowIs_.IsTitleBar_) // Display close/collapse buttons on title bar
            {
                // The close and collapse buttons are rebuilt on every draw from the hover and
                // press state. The collapse triangle points right while the view is collapsed and
                // down while it is expanded.
                VistaButtonProps xButtonProps, collapseButtonProps;
                xButtonProps = new VistaButtonProps();
                collapseButtonProps = new VistaButtonProps();

                xButtonProps.IconShape_ = IconShape.X;
                xButtonProps.ButtonShape_ = ButtonShape.ROUNDEDRECT;
                xButtonProps.IsMouseOver_ = ObjRowIs_.IsOverClose_;
                xButtonProps.RoundArray_ = new float[] { 2, 2, 2, 2 };
                xButtonProps.ColorTheme_ = VistaColorTheme_.VistaButtonAlpha_;
                xButtonProps.IsPressed_ = LButtonLocation_ == LBtnDownLocation.CLOSE ? true : false;

                collapseButtonProps.IconShape_ = IconShape.TRIANGLE;
                collapseButtonProps.ButtonShape_ = ButtonShape.ROUNDEDRECT;
                collapseButtonProps.ArrowDirection_ = ParentMemoryView_.IsCollapsed_ ? ShapeDirection.RIGHT : ShapeDirection.DOWN;
                collapseButtonProps.IsMouseOver_ = ObjRowIs_.IsOverCollapse_;
                collapseButtonProps.RoundArray_ = new float[] { 2, 2, 2, 2 };
                collapseButtonProps.ColorTheme_ = VistaColorTheme_.VistaButtonAlpha_;
                collapseButtonProps.IsPressed_ = LButtonLocation_ == LBtnDownLocation.COLLAPSE ? true : false;

                // These writes go to the shared VistaButtonProp_, which DrawLandingPad sets again
                // before it uses it. The two buttons below draw with their own local properties.
                VistaButtonProp_.IconShape_ = IconShape.X;
                VistaButtonProp_.IsMouseOver_ = ObjRowIs_.IsOverClose_;
                VistaButtonProp_.RoundArray_ = new float[4];

                DrawTools_.DrawGraphicsPathVista(ref g, collapseRect, collapseButtonProps, default(Color));
                DrawTools_.DrawGraphicsPathVista(ref g, closeRect, xButtonProps, default(Color));
            }
        }
        //**************************************************************************************
        /// <summary>
        /// This function draws the indent lines next to MemoryView names.
        /// </summary>
        /// <param name="g"></param>
        public void DrawIndentLines(ref Graphics g)
        {
            // The list holds point pairs, and each pair is one segment, so Count / 2 lines are
            // drawn. PreComputeIndentPoints must therefore always add points two at a time.
            IndentPen_.LineJoin = System.Drawing.Drawing2D.LineJoin.Bevel;
            g.SmoothingMode = SmoothingMode.HighQuality;

            int limit = ObjRowPoints_.lstPtsIndent_.Count / 2;

            for (int i = 0; i < limit; i++)
            {
                g.DrawLine(IndentPen_, Parent_.Point2ScrollNorm(ObjRowPoints_.lstPtsIndent_[2 * i], 0, ParentMemoryView_.IsPinned_),
                    Parent_.Point2ScrollNorm(ObjRowPoints_.lstPtsIndent_[2 * i + 1], 0, ParentMemoryView_.IsPinned_));
            }

            // Vector-point rows and string heads get a minus box while their children are shown
            // and a plus box while they are hidden. Other rows get no box.
            if (ObjRowIs_.IsVectorPoint_)
            {
                if (ShowChildren_) DrawMinus(ref g, ObjRowPoints_.ptPMFrameNorm_, IndentPen_);
                else DrawPlus(ref g, ObjRowPoints_.ptPMFrameNorm_, IndentPen_);

                return;
            }

            if (ObjRowIs_.IsStringHead_ && !ShowChildren_)
            {
                DrawPlus(ref g, ObjRowPoints_.ptPMFrameNorm_, IndentPen_);
                return;
            }
            else if (ObjRowIs_.IsStringHead_ && ShowChildren_)
            {
                DrawMinus(ref g, ObjRowPoints_.ptPMFrameNorm_, IndentPen_);
                return;
            }
        }
        //**************************************************************************************
        private void DrawType(ref Graphics g, RectangleF columnRect)
        {
            // The type text comes from the form's FormatTypeString. PreComputeType placed ptType_
            // 5 pixels into the column and centred it vertically.
            String drawStr = Parent_.FormatTypeString(Sd_);

            StringFormat sf = new StringFormat();
            sf.FormatFlags = StringFormatFlags.NoWrap;

            if (ObjRowIs_.IsHeaderBar_)
            {
                g.DrawString("Type", Font_, TypeBrush_, Parent_.Point2ScrollNorm(ObjRowPoints_.ptType_, 0, ParentMemoryView_.IsPinned_));
            }
            else
            {

                g.DrawString(drawStr, Font_, TypeBrush_, Parent_.Point2ScrollNorm(ObjRowPoints_.ptType_, 0, ParentMemoryView_.IsPinned_));
            }
        }
        //**************************************************************************************
        private void DrawAddr(ref Graphics g, RectangleF columnRect)
        {
            // The address is shown as eight upper-case hex digits after a 0x prefix; for example
            // 0x1A2B is shown as 0x00001A2B.
            String newAddr = "0x" + Sd_.Address_.ToString("X8");

            StringFormat sf = new StringFormat();

            float oldWidth = g.MeasureString(newAddr, Font_).Width;
            sf.FormatFlags = StringFormatFlags.NoWrap;

            RectangleF[] grc = null;
            if (ObjRowIs_.IsChanged_ && Sd_.IndirLevel_ > 0)
            {
                grc = new RectangleF[1];
                grc[0] = columnRect;
                grc[0] = new RectangleF(grc[0].Location.X + 1, grc[0].Location.Y + 1, grc[0].Size.Width, grc[0].Size.Height - 2);
            }

            // Active pointer targets in a view that is not ghosted get a highlight that starts 2
            // pixels left of and 1 pixel above the text and extends 4 x 2 pixels beyond its
            // measured size. Their address text is then drawn with a plain black brush that does
            // not carry Alpha_.
            if (ObjRowIs_.IsActiveTarget_ && !ParentMemoryView_.IsGhosted_)
            {
                SizeF size = g.MeasureString(newAddr, Font_);
                RectangleF addrCopy = new RectangleF();
                PointF ptAddr = new PointF(ObjRowPoints_.ptAddress_.X - 2, ObjRowPoints_.ptAddress_.Y - 1);
                addrCopy.Location = Parent_.Point2ScrollNorm(ptAddr, 0, ParentMemoryView_.IsPinned_);
                addrCopy.Size = new SizeF(size.Width + 4, size.Height + 2);

                g.FillRectangle(new SolidBrush(ChangeColor_), addrCopy);
                g.DrawRectangle(pnBorder_, addrCopy.X, addrCopy.Y, addrCopy.Width, addrCopy.Height);
            }

            if (ObjRowIs_.IsHeaderBar_)
            {
                g.DrawString("Address", Font_, AddrBrush_, Parent_.Point2ScrollNorm(ObjRowPoints_.ptAddress_, 0, ParentMemoryView_.IsPinned_));
            }
            else
            {
                if (ObjRowIs_.IsActiveTarget_)
                {
                    g.DrawString(newAddr, Font_, new SolidBrush(Color.Black), Parent_.Point2ScrollNorm(ObjRowPoints_.ptAddress_, 0, ParentMemoryView_.IsPinned_));
                }
                else
                {
                    g.DrawString(newAddr, Font_, AddrBrush_, Parent_.Point2ScrollNorm(ObjRowPoints_.ptAddress_, 0, ParentMemoryView_.IsPinned_));
                }
            }
        }
        //**************************************************************************************
        private void DrawValue(ref Graphics g, RectangleF columnRect)
        {
            // cr is the value cell passed to RectGlow. It starts BufferLine2String_ left of the
            // value point, at the column's top, and takes the column's size. This Point2ScrollNorm
            // call passes 2 as its second argument.
            StringFormat sf = new StringFormat();
            sf.FormatFlags = StringFormatFlags.NoWrap;
            RectangleF cr;

            cr = new RectangleF();
            cr.X = ObjRowPoints_.ptValue_.X - BufferLine2String_;
            cr.Y = columnRect.Y;
            cr.Location = Parent_.Point2ScrollNorm(cr.Location, 2, ParentMemoryView_.IsPinned_);
            cr.Size = columnRect.Size;

            // cansigned is false for type codes 0, 32 and 64 and for any code above 4096. Only the
            // other codes get radix formatting and the signed parse below.
            bool candraw = false;
            bool cansigned = Sd_.ValType_ == 0 || Sd_.ValType_ == 64 ||
                Sd_.ValType_ == 32 || Sd_.ValType_ > 4096 ? false : true;

            // The change highlight is drawn for any changed row that is not a pointer target. For
            // a changed pointer target it is drawn only when the row is not the header and its
            // Idx_ is not -2.
            if (ObjRowIs_.IsChanged_)
            {
                if (ObjRowIs_.IsPointerTarget_)
                {
                    if (!ObjRowIs_.IsHeaderBar_)
                    {
                        if (Sd_.Idx_ != -2) candraw = true;
                    }
                }
                else
                {
                    candraw = true;
                }
            }

            // Branch order: the header caption first, then rows with Idx_ -2, which show a fixed
            // caption, then single characters (type code 2 with no indirection), then every other
            // value.
            if (ObjRowIs_.IsHeaderBar_)
            {
                g.DrawString("Value", Font_, ValueBrush_, Parent_.Point2ScrollNorm(ObjRowPoints_.ptValue_, 0, ParentMemoryView_.IsPinned_));
            }
            else if (Sd_.Idx_ == -2) // if its a string...
            {
                g.DrawString("array", Font_, ValueBrush_, Parent_.Point2ScrollNorm(ObjRowPoints_.ptValue_, 0, ParentMemoryView_.IsPinned_));
            }
            else if (Sd_.ValType_ == 2 && Sd_.IndirLevel_ == 0)
            {
                PointF drawPt = new PointF();
                drawPt.X = ObjRowPoints_.ptValue_.X - BufferLine2String_;
                drawPt.Y = ObjRowPoints_.ptValue_.Y;
                drawPt = Parent_.Point2ScrollNorm(drawPt, 0, ParentMemoryView_.IsPinned_);

                String myStr = String.Empty;

                // Dynamic views that hold a string literal print the stored value as it is, with
                // no radix handling.
                if (ParentMemoryView_.MemoryViewType_ == MemoryViewType.DYNAMIC &&
                    ((DynamicMemoryView)ParentMemoryView_).Dmi_.IsStringLiteral_)
                {
                    myStr += Sd_.Value_;
                }
                else
                {
                    try
                    {
                        // Bit 256 of the type code selects unsigned display. In hex a parsed -1
                        // becomes 0xFFFFFFFF either way, because Int32.ToString("X8") prints the
                        // two's-complement bits. The flag changes the result mainly in decimal
                        // output, where -1 becomes 4294967295.
                        int myFlags = Sd_.ValType_ & 256;

                        // signed stays -1 unless the type code is signable and the row is not a
                        // pointer.
                        int signed = -1;

                        if (cansigned && !Sd_.IsPtr_)
                        {
                            signed = Convert.ToInt32(Sd_.Value_);
                        }

                        if (Parent_.Parent_.ObjViewDataRadix_ == DataRadix.HEXIDECIMAL &&
                            !Sd_.IsPtr_ && cansigned == true)
                        {
                            if (myFlags > 0)
                            {
                                if (signed >= 0)
                                {
                                    myStr += "0x" + Convert.ToUInt32(Sd_.Value_).ToString("X8");
                                }
                                else
                                {
                                    myStr += "0x" + ConvertIntToUnsignedRep(signed).ToString("X8");
                                }
                            }
                            else
                            {
                                myStr += "0x" + Convert.ToInt32(Sd_.Value_).ToString("X8");
                            }
                        }
                        else if (Parent_.Parent_.ObjViewDataRadix_ == DataRadix.OCTAL && !Sd_.IsPtr_ && cansigned == true)
                        {
                            if (myFlags > 0)
                            {
                                if (signed >= 0)
                                {
                                    myStr += "0" + Convert.ToString(Convert.ToUInt32(Sd_.Value_), 8);
                                }
                                else
                                {
                                    myStr += "0" + Convert.ToString(ConvertIntToUnsignedRep(signed), 8);
                                }
                            }
                            else
                            {
                                myStr += "0" + Convert.ToString(Convert.ToInt32(Sd_.Value_), 8);
                            }
                        }
                        else if (Parent_.Parent_.ObjViewDataRadix_ == DataRadix.BINARY && !Sd_.IsPtr_ && cansigned == true)
                        {
                            if (myFlags > 0)
                            {
                                if (signed >= 0)
                                {
                                    myStr += "'b" + Convert.ToString(Convert.ToUInt32(Sd_.Value_), 2);
                                }
                                else
                                {
                                    myStr += "'b" + Convert.ToString(ConvertIntToUnsignedRep(signed), 2);
                                }
                            }
                            else
                            {
                                myStr += "'b" + Convert.ToString(Convert.ToInt32(Sd_.Value_), 2);
                            }
                        }
                        else
                        {
                            // Decimal radix, pointers and codes that cannot be signed show the
                            // character in quotes, then a tab and the raw value; codes 31 and
                            // below appear as a space inside the quotes. A value that does not
                            // parse, or lies outside the Unicode range, throws, and the catch
                            // below falls back to the raw Value_.
                            myStr = "'";

                            if (Convert.ToInt32(Sd_.Value_) <= 31) myStr += " ";
                            else myStr += Char.ConvertFromUtf32(Convert.ToInt32(Sd_.Value_));

                            myStr += "'";
                            myStr += "\t" + Sd_.Value_;
                        }
                    }
                    catch (Exception)
                    {
                        // Any parse or range failure above, including an OverflowException from
                        // Convert.ToUInt32, leaves the raw text on screen.
                        myStr = Sd_.Value_;
                    }
                }

                // RectGlow sizes the highlight; with ChangeSize_ set, the highlight fills the cell
                // instead of fitting the text.
                if (candraw)
                {
                    SizeF size = g.MeasureString(myStr, Font_);
                    RectangleF nameCopy = new RectangleF();
                    nameCopy.Location = Parent_.Point2ScrollNorm(ObjRowPoints_.ptValue_, 0, ParentMemoryView_.IsPinned_);
                    nameCopy.Size = size;

                    nameCopy = RectGlow(cr, nameCopy, size);

                    g.FillRectangle(new SolidBrush(ChangeColor_), nameCopy);
                    g.DrawRectangle(pnBorder_, nameCopy.X, nameCopy.Y, nameCopy.Width, nameCopy.Height);

                }

                g.DrawString(myStr, Font_, ValueBrush_, Parent_.Point2ScrollNorm(ObjRowPoints_.ptValue_, 0, ParentMemoryView_.IsPinned_));
            }
            else
            {
                if (candraw && !ParentMemoryView_.IsGhosted_)
                {
                    SizeF size = g.MeasureString(Sd_.Value_, Font_);
                    RectangleF nameCopy = new RectangleF();
                    nameCopy.Location = Parent_.Point2ScrollNorm(ObjRowPoints_.ptValue_, 0, ParentMemoryView_.IsPinned_);
                    nameCopy.Size = size;

                    nameCopy = RectGlow(cr, nameCopy, size);

                    g.FillRectangle(new SolidBrush(ChangeColor_), nameCopy);
                    g.DrawRectangle(pnBorder_, nameCopy.X, nameCopy.Y, nameCopy.Width, nameCopy.Height);
                }

                // Same radix formatting as the character branch, except for decimal output: it
                // stays the raw text unless bit 256 is set and the parsed value is negative, in
                // which case -5 becomes 4294967291.
                String outStr = "";

                try
                {
                    int myFlags = Sd_.ValType_ & 256;

                    int signed = -1;

                    if (cansigned && !Sd_.IsPtr_)
                    {
                        signed = Convert.ToInt32(Sd_.Value_);
                    }

                    if (Parent_.Parent_.ObjViewDataRadix_ == DataRadix.HEXIDECIMAL &&
                        !Sd_.IsPtr_ && cansigned == true)
                    {
                        if (myFlags > 0)
                        {
                            if (signed >= 0)
                            {
                                outStr += "0x" + Convert.ToUInt32(Sd_.Value_).ToString("X8");
                            }
                            else
                            {
                                outStr += "0x" + ConvertIntToUnsignedRep(signed).ToString("X8");
                            }
                        }
                        else
                        {
                            outStr += "0x" + Convert.ToInt32(Sd_.Value_).ToString("X8");
                        }
                    }
                    else if (Parent_.Parent_.ObjViewDataRadix_ == DataRadix.OCTAL && !Sd_.IsPtr_ && cansigned == true)
                    {
                        if (myFlags > 0)
                        {
                            if (signed >= 0)
                            {
                                outStr += "0" + Convert.ToString(Convert.ToUInt32(Sd_.Value_), 8);
                            }
                            else
                            {
                                outStr += "0" + Convert.ToString(ConvertIntToUnsignedRep(signed), 8);
                            }
                        }
                        else
                        {
                            outStr += "0" + Convert.ToString(Convert.ToInt32(Sd_.Value_), 8);
                        }
                    }
                    else if (Parent_.Parent_.ObjViewDataRadix_ == DataRadix.BINARY && !Sd_.IsPtr_ && cansigned == true)
                    {
                        if (myFlags > 0)
                        {
                            if (signed >= 0)
                            {
                                outStr += "'b" + Convert.ToString(Convert.ToUInt32(Sd_.Value_), 2);
                            }
                            else
                            {
                                outStr += "'b" + Convert.ToString(ConvertIntToUnsignedRep(signed), 2);
                            }
                        }
                        else
                        {
                            outStr += "'b" + Convert.ToString(Convert.ToInt32(Sd_.Value_), 2);
                        }
                    }
                    else
                    {
                        if (myFlags > 0)
                        {
                            if (signed >= 0)
                            {
                                outStr = Sd_.Value_;
                            }
                            else
                            {
                                outStr = ConvertIntToUnsignedRep(signed).ToString();
                            }
                        }
                        else
                        {
                            outStr = Sd_.Value_;
                        }
                    }
                }
                catch (Exception)
                {
                    outStr = Sd_.Value_;
                }

                // With pointer arrows turned on, a pointer row shows its own symbol, a 20-pixel
                // arrow and the target's symbol instead of a number. When the adjacency list holds
                // no target for this row, neither the arrow nor outStr is drawn.
                if (Parent_.Parent_.ShowPointerValuesAsArrow_ && Sd_.IsPtr_)
                {
                    ObjectRow orTarget = GetTargetFromSource(this);

                    if (orTarget != null)
                    {
                        // A clicked pointer source in a view that is not ghosted gets the change
                        // highlight behind the arrow text.
                        if (ObjRowIs_.IsClicked_ && ObjRowIs_.IsPointerSrc_ && !ParentMemoryView_.IsGhosted_)
                        {
                            SizeF gsize = g.MeasureString(Sd_.Value_, Font_);
                            RectangleF nameCopy = new RectangleF();
                            PointF ps = new PointF(ObjRowPoints_.ptValue_.X - 2, ObjRowPoints_.ptValue_.Y - 1);
                            nameCopy.Location = Parent_.Point2ScrollNorm(ps, 0, ParentMemoryView_.IsPinned_);
                            nameCopy.Size = new SizeF(gsize.Width + 4, gsize.Height + 2);

                            nameCopy = RectGlow(cr, nameCopy, gsize);

                            g.FillRectangle(new SolidBrush(ChangeColor_), nameCopy);
                            g.DrawRectangle(pnBorder_, nameCopy.X, nameCopy.Y, nameCopy.Width, nameCopy.Height);
                        }

                        SizeF mySymSize = g.MeasureString(Sd_.Symbol_, Font_);
                        Pen ap = new Pen(Color.Black, 3);
                        ap.EndCap = LineCap.ArrowAnchor;

                        PointF ptLeft = Parent_.Point2ScrollNorm(ObjRowPoints_.ptValue_, 0, ParentMemoryView_.IsPinned_);
                        // The arrow starts 4 pixels past the measured symbol text and runs along
                        // the vertical centre of the cell.
                        PointF ptrad = new PointF(ptLeft.X + mySymSize.Width + 4, cr.Top + Size_.Height / 2F);
                        PointF ptrad1 = new PointF(ptrad.X + 20, ptrad.Y);

                        g.SmoothingMode = SmoothingMode.HighQuality;
                        g.DrawString(Sd_.Symbol_, Font_, ValueBrush_, ptLeft);
                        g.DrawLine(ap, ptrad, ptrad1);
                        g.DrawString(orTarget.Sd_.Symbol_, Font_, ValueBrush_, new PointF(ptrad1.X + 4, ptLeft.Y));
                    }
                }
                else
                {
                    g.DrawString(outStr, Font_, ValueBrush_, Parent_.Point2ScrollNorm(ObjRowPoints_.ptValue_, 0, ParentMemoryView_.IsPinned_));
                }
            }
        }
        /// <summary>
        /// Chooses the highlight rectangle. With ChangeSize_ false it returns the text rectangle r2
        /// unchanged. Otherwise it shrinks the cell r1 by 2 on every side and by 4 more in width,
        /// then widens it to the text width + 4 if that is larger. A 100 x 32 cell at (50, 0)
        /// becomes (52, 2, 92, 28), and a 120-pixel text makes the width 124.
        /// </summary>
        public RectangleF RectGlow(RectangleF r1, RectangleF r2, SizeF size)
        {
            if (ChangeSize_)
            {
                r1.Inflate(-2, -2);
                r1.Width -= 4;

                if (r1.Width < (size.Width + 4))
                {
                    return new RectangleF(r1.Location, new SizeF(size.Width + 4, r1.Height));
                }
                else return r1;
            }
            else return r2;
        }
        //**************************************************************************************
        /// <summary>
        /// This function draws the landing pad at the end of a Memory View.
        /// </summary>
        /// <param name="g"></param>
        /// <param name="IsPressed"></param>
        private void DrawLandingPad(ref Graphics g, int columnIdx, bool IsPressed, LandingPad lp, RectangleF columnRect)
        {
            // The border style is chosen as in DrawColumnBackground; here it is used only to build
            // the rounding array passed to the button.
            g.SmoothingMode = SmoothingMode.HighQuality;
            RectangleF rClip = new RectangleF(columnRect.X, columnRect.Y - 1, columnRect.Width, columnRect.Height);

            int style = 0;

            if (ObjRowIs_.IsHorizontal_)
            {
                style = BorderStyleIdx_[1, 1, columnIdx];
            }
            else
            {
                style = BorderStyleIdx_[
                    ObjRowIs_.IsTop_ ? 1 : 0,
                    ObjRowIs_.IsBottom_ ? 1 : 0,
                    columnIdx];
            }

            float[] rndArray = RR_.GetRoundingArray(2f, BorderStyle_[style]);

            GraphicsPath gp = new GraphicsPath();

            GraphicsBrushParams gbp = new GraphicsBrushParams();
            gbp.CenterColor_ = Color.FromArgb(255, 220, 220, 220);
            gbp.DrawPathColor_ = Parent_.DeadPointerSet_.Contains(this) ? Color.FromArgb(255, 140, 140, 140) : Color.FromArgb(255, 27, 67, 133);
            gbp.SurroundColor_ = new Color[] { Parent_.DeadPointerSet_.Contains(this) ? Color.FromArgb(255, 160, 160, 160) : Color.FromArgb(255, 82, 134, 220) };
            gbp.ptCenter_ = rClip.Location;

            // Insetting the rectangle by 2 keeps the button clear of the cell border, and the
            // circle below keeps this inset top edge.
            rClip.Inflate(-2, -2);


            // Only the right pad of a pointer source that is not in DeadPointerSet_ shows a
            // button. Left pads, rows that are not sources, and dead pointers leave the cell with
            // only its background.
            if (!lp.IsLeft && ObjRowIs_.IsPointerSrc_ && !Parent_.DeadPointerSet_.Contains(this))
            {
                VistaButtonProp_.IsMouseOver_ = lp.IsOver_;
                VistaButtonProp_.IsPressed_ = lp.IsPressed_;
                VistaButtonProp_.IsLButtonDown_ = LButtonLocation_ == LBtnDownLocation.LANDINGPAD ? true : false;
                VistaButtonProp_.RoundArray_ = rndArray;
                VistaButtonProp_.ArrowDirection_ = ShapeDirection.RIGHT;
                VistaButtonProp_.IconShape_ = IconShape.ARROW;
                VistaButtonProp_.ButtonShape_ = ButtonShape.CIRCLE;
                VistaButtonProp_.ColorTheme_ = VistaColorTheme_.VistaButtonLPArrow_;

                if (VistaButtonProp_.ButtonShape_ == ButtonShape.CIRCLE)
                {
                    // The circle is 16 pixels wide and centred horizontally, so in a 30-pixel
                    // column it starts 7 pixels in.
                    float circleWidth = 16;
                    rClip = new RectangleF(columnRect.X + (columnRect.Width - circleWidth) / 2f, rClip.Y, circleWidth, circleWidth);
                }

                if (lp.IsPressed_) DrawTools_.DrawGraphicsPathVista(ref g, rClip, VistaButtonProp_, Color.Empty);
                else DrawTools_.DrawGraphicsPathVista(ref g, rClip, VistaButtonProp_, Color.Empty);
            }
        }
        //**************************************************************************************
        public void NormalizeLandingPads()
        {
            // Maps both pads into the current scroll position, passing the source and target flags
            // and the form's Point2ScrollNorm0.
            LeftLandingPad_.Normalize(ObjRowIs_.IsPointerSrc_, ObjRowIs_.IsPointerTarget_, Parent_.Point2ScrollNorm0);
            RightLandingPad_.Normalize(ObjRowIs_.IsPointerSrc_, ObjRowIs_.IsPointerTarget_, Parent_.Point2ScrollNorm0);
        }
        /// <summary>
        /// Use this function for Predraw() for multiple pointers from the same layout.
        /// </summary>
        public void PrepDraw()
        {
            // Refreshes the scrolled column origins and separator points from Fields_, which
            // PreDraw computed unscrolled. DrawColumns calls this first, so after a scroll the row
            // still paints in the right place without a new layout.
            for (int i = 0; i < NumColumns_; i++)
            {
                FieldLocationsNorm_[i] = Parent_.Point2ScrollNorm(Fields_.FieldLocations_[i], 0, ParentMemoryView_.IsPinned_);
            }

            for (int i = 0; i < NumColumns_ - 1; i++)
            {
                PtsBarsNorm_[i] = Parent_.Point2ScrollNorm(Fields_.PtsBars_[i], 0, ParentMemoryView_.IsPinned_);
            }

            NormalizeLandingPads();
        }

        public RectangleF CalcColumnRect(int columnIdx)
        {
            // The cell starts WidthPenLine_ left of the scrolled field origin and spans the view's
            // width for this column plus the slider offset. A non-last column at X 100 with width
            // 80 gives X 98 and width 82; for the last column the width would stay 80.
            PointF fldLocationNorm = FieldLocationsNorm_[columnIdx];
            float width = ParentMemoryView_.GetColumnWidthAt(columnIdx, this);

            int adjSlide = GetRectangleSliderOffsetX(columnIdx);

            RectangleF locationColumnRect = new RectangleF(
                fldLocationNorm.X - WidthPenLine_, fldLocationNorm.Y,
                width + adjSlide, Size_.Height);

            return locationColumnRect;
        }

        public void DrawColumns(ref Graphics g, bool isVectorPoint, int[] columnList)
        {
            // The vector-point flag is stored first because DrawIndentLines reads it while the
            // name column is drawn.
            ObjRowIs_.IsVectorPoint_ = isVectorPoint;

            PrepDraw();

            // Each listed column paints its background and then the content for its FieldType. UP
            // and DOWN columns get only their background here.
            foreach (int k in columnList)
            {
                RectangleF locationColumnRect = CalcColumnRect(k);
                DrawColumnBackground(ref g, locationColumnRect, k, false);

                int num = (int)ParentMemoryView_.GetColumnTypeAt(k, this);

                switch (num)
                {
                    case (int)FieldType.NAME:
                        DrawNameAndIndentLines(ref g, locationColumnRect);
                        break;
                    case (int)FieldType.TYPE:
                        DrawType(ref g, locationColumnRect);
                        break;
                    case (int)FieldType.VALUE:
                        DrawValue(ref g, locationColumnRect);
                        break;
                    case (int)FieldType.ADDR:
                        DrawAddr(ref g, locationColumnRect);
                        break;
                    case (int)FieldType.LANDING:
                        // Landing columns use IsPressedAry_ entries in draw order through the
                        // post-incremented cursor. Column 0 uses the left pad and any other column
                        // the right pad.
                        DrawLandingPad(
                            ref g,
                            k,
                            LandPad_.IsPressedAry_[LandPad_.CurrentPos_++],
                            k == 0 ? LeftLandingPad_ : RightLandingPad_,
                            locationColumnRect
                            );
                        break;
                }
            }
            // Resetting the cursor makes the next paint start again at the first pad entry.
            LandPad_.CurrentPos_ = 0;
        }
        //**************************************************************************************
        public static string EncodeOctalString(int value)
        {
            // Writes the low 9 bits as a backslash followed by three octal digits, high digit
            // first. For 65: (65 >> 6) & 7 = 1, (65 >> 3) & 7 = 0 and 65 & 7 = 1, which gives
            // \101. Bits above the ninth are dropped.
            int temp = (int)value;
            string octalStr = String.Format("\\{0}{1}{2}",
                					(temp >> 6) & 7,
                					(temp >> 3) & 7,
                					(temp >> 0) & 7);
            return octalStr;
        }
        //**************************************************************************************
        public string ConvertToBinary(int x)
        {
            // Special case for 0 because its wacky...
            if (x == 0)
                return "'b0";

            // Bits are collected least significant first into a 32-slot buffer and then reversed:
            // 6 yields 0, 1, 1, which reverses to 'b110.
            char[] bits = new char[32];
            int length = 0;

            // Start adding the bits we find
            while (x != 0)
            {
                bits[length++] = (x & 1) == 1 ? '1' : '0';
                x >>= 1;
            }

            // Reverse them as we have to them in reverse order
            Array.Reverse(bits, 0, length);

            return "'b" + new string(bits, 0, length);
        }
        //**************************************************************************************
        public uint ConvertIntToUnsignedRep(int val)
        {
            // Get value that is 2^32
            Int64 power = Convert.ToInt64(Math.Pow(2, 32));

            // We are basically finding the equivalent negative version of this number
            // We compliment it with respect to -2^32 such that their absolute values summate to 2^32
            Int64 val1 = power + val;

            // Adding 2^32 to a negative int gives its unsigned bit pattern: -1 becomes 4294967295
            // and -5 becomes 4294967291. The callers in this class pass only negative values; a
            // value of 0 or more would exceed the uint range, and Convert.ToUInt32 would throw
            // OverflowException.
            uint val2 = Convert.ToUInt32(val1);

            return val2;
        }
        //**************************************************************************************

        public ObjectRow() { }

        public ObjectRow(ObjectRowInfo objectRowInfo)
        {
            // Copies identity, layout and state flags from the ObjectRowInfo. Parent_ and
            // ParentMemoryView_ are read by almost everything below.
            Fields_ = new Fields();

            Parent_ = objectRowInfo.Parent_;
            MemoryViewType_ = objectRowInfo.MemoryViewType_;
            ParentMemoryView_ = objectRowInfo.ParentMemoryView_;
            Sd_ = objectRowInfo.Sd_;
            Tree_ = objectRowInfo.Tree_;
            FontSize_ = objectRowInfo.FontSize_;
            FontFace_ = objectRowInfo.FontFace_;
            Size_ = objectRowInfo.Size_;
            ObjRowIs_.IsHeaderBar_ = objectRowInfo.IsHeaderBar_; // need for combo boxes...
            ObjRowIs_.IsTitleBar_ = objectRowInfo.IsTitleBar_;
            ShowChildren_ = objectRowInfo.ShowChildren_;
            ShowMe_ = objectRowInfo.ShowMe_;
            ObjRowIs_.IsDynamicMemory_ = objectRowInfo.IsDynamicMemory_;
            ObjRowIs_.IsHorizontal_ = objectRowInfo.IsHorizontal_;
            ObjRowIs_.IsVerticalString_ = objectRowInfo.IsVerticalString_;
            ObjRowIs_.IsStringHead_ = objectRowInfo.IsStringHead_;
            ObjRowIs_.IsStringTail_ = objectRowInfo.IsStringTail_;
            ObjRowIs_.IsFixed_ = objectRowInfo.IsFixed_;
            ObjRowIs_.IsMemoryLeak_ = objectRowInfo.IsMemoryLeak_;
            ClosestRightParent_ = objectRowInfo.ClosestRightParent_; // closestrightparent can be changed to parent_b pointer.

            // Every row uses a bold font built from the copied face and size.
            Font_ = new Font(FontFace_, FontSize_, FontStyle.Bold);

            Brush_ = (ObjRowIs_.IsTitleBar_ || ObjRowIs_.IsHeaderBar_) ? new SolidBrush(Color.White) : new SolidBrush(Color.Black);

            SolidBrush myBrush = new SolidBrush(Color.Black);
            Pen myPen = new Pen(myBrush, 2);
            // WidthPenLine_ is the width of a 2-pixel pen, so it is 2. It sets how far column
            // cells overlap and how far the separators sit from the next column.
            WidthPenLine_ = myPen.Width;

            // Title bars are always fixed, whatever the info says.
            if (ObjRowIs_.IsTitleBar_) ObjRowIs_.IsFixed_ = true;
            ObjRowIs_.IsClicked_ = false;

            BufferSpace_ = szePMFrame.Width + BufferPMFrame2Name_;
            BufferSpace2_ = BufferSpace_ - szePMFrame.Width / 2;

            FieldMin_ = 40;

            Pen myPen1 = new Pen(Brushes.Black, 2);
            WidthPenLine_ = myPen1.Width;

            // Allocates one pressed flag per LAND column in the view's column definitions.
            for (int i = 0; i < ParentMemoryView_.Columns_.ColumnInfo_.Length; i++)
            {
                if (ParentMemoryView_.Columns_.ColumnInfo_[i].Type_ == Bar.LAND)
                    LandPad_.NumOfPads_++;
            }

            LandPad_.IsPressedAry_ = new bool[LandPad_.NumOfPads_];

            // NumColumns_ must be at least 1: the separator arrays below have NumColumns_ - 1
            // entries, and creating an array with a negative size throws.
            NumColumns_ = ParentMemoryView_.GetNumColumns(this);

            // The unscrolled field origins and separators live in Fields_. The Norm arrays hold
            // scrolled copies and are filled again before each use.
            Fields_.FieldLocations_ = new PointF[NumColumns_];
            Fields_.PtsBars_ = new PointF[NumColumns_ - 1];

            FieldLocationsNorm_ = new PointF[NumColumns_];
            PtsBarsNorm_ = new PointF[NumColumns_ - 1];

            // The style table needs NumColumns_ and the horizontal and string flags copied above,
            // so FillBorderStyleIdx must run after them.
            BorderStyleIdx_ = new int[2, 2, NumColumns_];
            FillBorderStyleIdx();

            BorderStyle_ = new bool[10][];

            BorderStyle_[0] = RR_.boolArySSSS_;
            BorderStyle_[1] = RR_.boolAryRSSS_;
            BorderStyle_[2] = RR_.boolAryRRSS_;
            BorderStyle_[3] = RR_.boolAryRSSR_;
            BorderStyle_[4] = RR_.boolArySSSR_;
            BorderStyle_[5] = RR_.boolArySSRR_;
            BorderStyle_[6] = RR_.boolArySSRS_;
            BorderStyle_[7] = RR_.boolArySRRS_;
            BorderStyle_[8] = RR_.boolArySRSS_;
            BorderStyle_[9] = RR_.boolAryRRRR_;

            ChangeSize_ = true;
        }

        /// <summary>
        /// Fills the style table. For vertical rows, [0,0] is always 0. [1,1] is 9 for a single
        /// column, otherwise 3 for the first column, 7 for the last and 0 between. [1,0] uses 2, 1,
        /// 8 and 0, and [0,1] uses 5, 4, 6 and 0, in the same order. A three-column row that is
        /// both top and bottom therefore gets styles 3, 0 and 7.
        /// </summary>
        public void FillBorderStyleIdx()
        {
            // Horizontal rows fill only the [1, 1] plane. A string that is both head and tail
            // gives column 0 style 3 and the last column style 7. A head alone gives style 3 only
            // to column 0. A tail alone uses 7 in every column. Any other row keeps 0 everywhere.
            if (ObjRowIs_.IsHorizontal_)
            {
                for (int i = 0; i < NumColumns_; i++)
                {
                    BorderStyleIdx_[1, 1, i] = 0;

                    if (ObjRowIs_.IsStringHead_ && ObjRowIs_.IsStringTail_)
                    {
                        if (i == 0) BorderStyleIdx_[1, 1, i] = 3;
                        else if (i == NumColumns_ - 1) BorderStyleIdx_[1, 1, i] = 7;
                        else BorderStyleIdx_[1, 1, i] = 0;
                    }
                    else if (ObjRowIs_.IsStringHead_)
                    {
                        if (i == 0) BorderStyleIdx_[1, 1, i] = 3;
                        else BorderStyleIdx_[1, 1, i] = 0;
                    }
                    else if (ObjRowIs_.IsStringTail_)
                    {
                        BorderStyleIdx_[1, 1, i] = 7;
                    }
                }
            }
            else
            {
                for (int i = 0; i < NumColumns_; i++)
                {
                    BorderStyleIdx_[0, 0, i] = 0;

                    if (NumColumns_ == 1) BorderStyleIdx_[1, 1, i] = 9;
                    else if (i == 0) BorderStyleIdx_[1, 1, i] = 3;
                    else if (i == NumColumns_ - 1) BorderStyleIdx_[1, 1, i] = 7;
                    else BorderStyleIdx_[1, 1, i] = 0;

                    if (NumColumns_ == 1) BorderStyleIdx_[1, 0, i] = 2;
                    else if (i == 0) BorderStyleIdx_[1, 0, i] = 1;
                    else if (i == NumColumns_ - 1) BorderStyleIdx_[1, 0, i] = 8;
                    else BorderStyleIdx_[1, 0, i] = 0;

                    if (NumColumns_ == 1) BorderStyleIdx_[0, 1, i] = 5;
                    else if (i == 0) BorderStyleIdx_[0, 1, i] = 4;
                    else if (i == NumColumns_ - 1) BorderStyleIdx_[0, 1, i] = 6;
                    else BorderStyleIdx_[0, 1, i] = 0;
                }
            }

        }
        //**************************************************************************************
        public bool RightClick(PointF ptLocation, ObjForm parent, float XScale, float YScale, ref int ClickOrder, Tree t)
        {
            // Handles right clicks on rows that show arrays. It tests both the scaled name cell
            // and the whole row, which is offset by the scroll bars. The condition admits visible
            // vector-point rows whose Idx_ is -2, and any row with dimensions.
            float width;
            PointF location;

            int columnIdx;

            columnIdx = ParentMemoryView_.FindColumnIndex((int)FieldType.NAME, this);
            bool result = false;

            if (columnIdx != -1)
            {
                width = ParentMemoryView_.Columns_.ColumnInfo_[columnIdx].Width_;
                location = FieldLocationsNorm_[columnIdx];

                // The name cell is scaled by the view scale: at scale 2, a 100-pixel cell at X 40
                // spans 80 to 280.
                float XNameNorm = location.X * XScale;
                float XSymbolNorm = XNameNorm + width * XScale;
                float YOffNorm = location.Y * YScale;
                float YEndNorm = YOffNorm + (Size_.Height) * YScale;

                RectangleF r_NameRect = new RectangleF(XNameNorm, YOffNorm, XSymbolNorm - XNameNorm, YEndNorm - YOffNorm);

                // The row rectangle subtracts the scroll value times the scroll scale from
                // Location_, the same mapping that LeftClickDefault uses.
                float XOffNorm = (Location_.X - Parent_.Hsb_.Value * Parent_.HsbScale_) * XScale;
                float XEndNorm = Size_.Width * XScale + XOffNorm;
                float YYOffNorm = (Location_.Y - Parent_.Vsb_.Value * Parent_.VsbScale_) * YScale;
                float YYEndNorm = (Size_.Height) * YScale + YYOffNorm;

                RectangleF r_arrayScrollBarRect = new RectangleF(XOffNorm, YYOffNorm, XEndNorm - XOffNorm, YYEndNorm - YYOffNorm);

                if ((ShowMe_ && ObjRowIs_.IsVectorPoint_ && Sd_.Idx_ == -2) || Sd_.NumDims_ > 0)
                {
                    if (r_NameRect.Contains(ptLocation))
                    {
                        System.Drawing.Point ptTemp = new Point((int)ptLocation.X, (int)ptLocation.Y);
                        // The array form opens only when the passed tree node's symbol has Idx_
                        // -2, but the method returns true whenever the point falls inside either
                        // rectangle.
                        if (t.Data_.Sd_.Idx_ == -2) // this is a string based on the parent or grandparent node. Null characters were added if the char array size was bigger than the actual char string.
                        {
                            Parent_.InvokeArrayForm(t, Sd_.Symbol_, ptTemp);
                        }
                        return true;
                    }
                    else if (r_arrayScrollBarRect.Contains(ptLocation))
                    {
                        System.Drawing.Point ptTemp = new Point((int)ptLocation.X, (int)ptLocation.Y);
                        if (t.Data_.Sd_.Idx_ == -2) // this is a string based on the parent or grandparent node. Null characters were added if the char array size was bigger than the actual char string.
                        {
                            Parent_.InvokeArrayForm(t, Sd_.Symbol_, ptTemp);
                        }
                        return true;
                    }
                }


            }
            return result;
        }
        //**************************************************************************************
        public int GetNumberOfStringLitMembers(ObjectRow or)
        {
            // Returns the string-literal length from this row's parent view, cast to
            // DynamicMemoryView, when the given row is dynamic; otherwise returns -1.
            if (or.MemoryViewType_ == MemoryViewType.DYNAMIC)
            {
                DynamicMemoryView dmv = (DynamicMemoryView)this.ParentMemoryView_;
                return dmv.Slmi_.Length_;
            }

            else return -1;
        }
        //**************************************************************************************
        public bool IsRightClickInNameField(System.Drawing.Point p, float XScale, float YScale)
        {
            float width;
            PointF location;
            int columnIdx;

            // The name cell is column 1 for string heads and column 0 otherwise. The test uses
            // that column's defined width and the scrolled origin from the last draw.
            columnIdx = ObjRowIs_.IsStringHead_ ? 1 : 0;

            if (columnIdx != -1)
            {
                width = ParentMemoryView_.Columns_.ColumnInfo_[columnIdx].Width_;
                location = FieldLocationsNorm_[columnIdx];

                float XNameNorm = location.X * XScale;
                float XSymbolNorm = XNameNorm + width * XScale;
                float YOffNorm = location.Y * YScale;
                float YEndNorm = YOffNorm + (Size_.Height) * YScale;

                RectangleF r_NameRect = new RectangleF(XNameNorm, YOffNorm, XSymbolNorm - XNameNorm, YEndNorm - YOffNorm);

                if (r_NameRect.Contains(p)) return true;
                else return false;

            }
            else return false;
        }
        //**************************************************************************************
        public bool IsOverStringLandPad(Point p, float XScale, float YScale)
        {
            float width;
            PointF location;
            int columnIdx;

            // When the view has no landing column the rectangle stays empty, and an empty
            // rectangle contains no point, so the method returns false.
            columnIdx = ParentMemoryView_.FindColumnIndex((int)FieldType.LANDING, this);

            RectangleF r_NameRect = new RectangleF();

            if (columnIdx != -1)
            {
                width = ParentMemoryView_.Columns_.ColumnInfo_[columnIdx].Width_;
                location = FieldLocationsNorm_[columnIdx];

                float XNameNorm = location.X * XScale;
                float XSymbolNorm = XNameNorm + width * XScale;
                float YOffNorm = location.Y * YScale;
                float YEndNorm = YOffNorm + (Size_.Height) * YScale;

                r_NameRect = new RectangleF(XNameNorm, YOffNorm, XSymbolNorm - XNameNorm, YEndNorm - YOffNorm);

            }
            return r_NameRect.Contains(p);
        }
        //**************************************************************************************
        public bool LeftClickOnName(PointF ptLocation, float scaleX, float scaleY, bool LButton)
        {
            // Title bars always use column 0. Other rows look up the NAME column and return false
            // when the view has none.
            int columnIdx = ObjRowIs_.IsTitleBar_ ? 0 : ParentMemoryView_.FindColumnIndex((int)FieldType.NAME, this);

            if (columnIdx == -1) return false;

            PointF location = new PointF();
            float width = 0;

            // The title bar's cell spans the whole view minus one pen width. A horizontal row that
            // is not a string head uses column 0's width.
            if (ObjRowIs_.IsTitleBar_)
            {
                width = ParentMemoryView_.Size_.Width - WidthPenLine_;
                location = FieldLocationsNorm_[0];
            }
            else if (ObjRowIs_.IsHorizontal_ && !ObjRowIs_.IsStringHead_)
            {
                width = ParentMemoryView_.Columns_.ColumnInfo_[0].Width_;
                location = FieldLocationsNorm_[0];
            }
            else
            {
                width = ParentMemoryView_.Columns_.ColumnInfo_[columnIdx].Width_;
                location = FieldLocationsNorm_[columnIdx];
            }

            float XOffNorm = location.X * scaleX;
            float XEndNorm = XOffNorm + width * scaleX;

            float YOffNorm = location.Y * scaleY;
            float YEndNorm = YOffNorm + Size_.Height * scaleY;

            RectangleF r_PMFrameRect = new RectangleF(XOffNorm, YOffNorm, XEndNorm - XOffNorm, YEndNorm - YOffNorm);

            // The symbol border is tested first, as a 12 x 12 square that matches
            // DrawNamesSymbolBorder, scaled with the form's own XScale_ and YScale_. A button-down
            // call only records the location; the release call runs the symbol's action.
            RectangleF r_NameSymbolFrameNorm = new RectangleF(ObjRowPoints_.ptNameSymBorderNorm_, new System.Drawing.SizeF(12, 12));
            r_NameSymbolFrameNorm = Parent_.ScaleRectangle(r_NameSymbolFrameNorm, Parent_.XScale_, Parent_.YScale_);
            if (r_NameSymbolFrameNorm.Contains(ptLocation))
            {
                if (LButton) LButtonLocation_ = LBtnDownLocation.SYMBOL;
                else ProcessNameSymbolClick(ptLocation);

                return true; //type
            }

            // The plus/minus hit square is 14 x 14 and starts 2 pixels up and left of the 10 x 10
            // box, which leaves a 2-pixel margin on every side. String heads skip this test and
            // use the whole name cell below.
            RectangleF r_PMFrameRectNorm = new RectangleF(ObjRowPoints_.ptPMFrameNorm_, new System.Drawing.SizeF(14, 14));
            r_PMFrameRectNorm.X -= 2;
            r_PMFrameRectNorm.Y -= 2;
            r_PMFrameRectNorm = Parent_.ScaleRectangle(r_PMFrameRectNorm, Parent_.XScale_, Parent_.YScale_);

            if (r_PMFrameRectNorm.Contains(ptLocation) && !ObjRowIs_.IsStringHead_)
            {
                if (LButton) LButtonLocation_ = LBtnDownLocation.PMFRAME;
                else
                {
                    Tree tr;

                    if (ObjRowIs_.IsVerticalString_)
                    {
                        tr = Tree_.Right_;
                    }
                    else
                    {
                        tr = Tree_.Right_;
                    }

                    // A row with no right subtree has nothing to toggle, so the click is reported
                    // as not handled.
                    if (tr == null) return false;

                    // Collapsing closes the right subtree, marks the tree node as hidden, rebuilds
                    // the current view, clears the array scrolls and stops the array hover timer,
                    // and only then clears the flag.
                    if (ShowChildren_)
                    {
                        Parent_.CloseTree(tr);
                        Tree_.Data_.ShowChildren_ = false;
                        TreeFxn_.GenerateCurrentView(ParentMemoryView_);
                        Parent_.ClearArrayScrolls(false);

                        if (Parent_.TimerMouseOverArray_.Enabled) Parent_.TimerMouseOverArray_.Enabled = false;
                        ShowChildren_ = false;
                    }
                    else
                    {
                        Tree parent = tr.Data_.ClosestRightParent_;

                        if (parent != null)
                        {
                            // A row with Idx_ -2 opens an array from the closest right parent. The
                            // last index passed is min(total elements, DefaultArrayElems) - 1, so
                            // 5 elements with a larger default give 0 and 4. Other rows reopen
                            // their subtree. When there is no closest right parent nothing is
                            // opened, but ShowChildren_ still becomes true.
                            if (Sd_.Idx_ == -2)
                            {
                                int asize = Math.Min((int)tr.Data_.Sd_.GetTotNumElems(), Form1.DefaultArrayElems);

                                asize = asize > 0 ? asize - 1 : asize;

                                Parent_.OpenArray(parent, 0, asize); // this doesn't need to be / 2.
                            }
                            else
                            {
                                Parent_.OpenTree(tr, false);
                            }
                        }

                        ShowChildren_ = true;

                        // After expanding, the array scroll rows are updated when the form has an
                        // array scroll in use.
                        if (Parent_.ArrayScroll_.IsUsed_)
                            Parent_.UpdateArrayScrollUpDownObjRows();
                    }
                }
                return true;
            }

            // String heads toggle their left subtree from anywhere in the name cell. Opening
            // clears IsStringTail_ and closing sets it, and FillBorderStyleIdx runs again so the
            // corner rounding follows the new head/tail state.
            if (ObjRowIs_.IsStringHead_ && ShowMe_ && r_PMFrameRect.Contains(ptLocation))
            {
                if (LButton)
                {
                    LButtonLocation_ = LBtnDownLocation.PMFRAME;
                    return true;
                }

                if (ShowChildren_)
                {
                    Parent_.CloseTree(Tree_.Left_);
                    TreeFxn_.GenerateCurrentView(ParentMemoryView_);
                    ObjRowIs_.IsStringTail_ = true;
                }
                else
                {
                    int asize = Math.Min((int)Tree_.Data_.Sd_.GetTotNumElems(), 10);

                    asize = asize > 0 ? asize - 1 : asize;

                    asize = asize == 0 ? 3 : asize;

                    Parent_.OpenTree(Tree_.Left_, false);
                    ObjRowIs_.IsStringTail_ = false;
                }

                ShowChildren_ = !ShowChildren_;
                FillBorderStyleIdx();

                return true;
            }

            return false;
        }
        //**************************************************************************************
        public void ProcessNameSymbolClick(PointF ptLocation)
        {
            // Runs on release over the name symbol. Normal rows open an array form, pointer
            // sources toggle their landing pads and pointer targets look up their sources.
            // Source-target and warning symbols do nothing.
            switch (NameSymbol_)
            {
                case NameSymbol.NORMAL:
                    {
                        PressNormalSymbol(ptLocation);

                        break;
                    }
                case NameSymbol.POINTERSOURCE:
                    {
                        PressLandingPad();

                        break;
                    }
                case NameSymbol.POINTERTARGET:
                    {
                        FindTargetToSource(this);

                        break;
                    }
            };
        }
        //**************************************************************************************
        public void PressNormalSymbol(PointF ptLocation)
        {
            // Only array rows with Idx_ -2 react; the click point is converted to an integer Point
            // for the form.
            if (Sd_.Idx_ == -2 && Sd_.IsArr_)
            {
                Parent_.InvokeArrayForm(Tree_, Sd_.Symbol_, Parent_.PointF2PointConverter(ptLocation));
            }
        }
        //**************************************************************************************
        public void FindTargetToSource(ObjectRow or)
        {
            // Collects every source row that points at the given row, then has the form search
            // that list, passed by reference, for collapsed targets.
            List<ObjectRow> lstOR = Parent_.FindAllPointingSources(or);

            // So this is what happens when you find a target:
            // Now find how many sources point to it -- a call to FindAllPointingSources
            Parent_.SearchForCollapsedTargets(ref lstOR, or);
        }
        //**************************************************************************************
        public bool DoProcessClickPointer(ObjectRow orTarget)
        {
            // A missing target is never processed. Only the locals, everything and watch-list view
            // types route pointer clicks; globals, dynamic and any other type return false.
            if (orTarget == null) return false;

            switch (Parent_.ObjectViewType_)
            {
                case ObjectViewType.LOCALS:
                case ObjectViewType.EVERYTHING:
                case ObjectViewType.WATCHLIST:
                    return true;
                case ObjectViewType.GLOBALS:
                case ObjectViewType.DYNAMIC:
                default:
                    return false;
            }
        }

        public bool DoAddTargetToOrderedMemList(ObjectRow orTarget)
        {
            // In locals, watch-list and everything views, the target's view is added only when it
            // is not already in OrderedMemTreeL_, so a view is never listed twice. Other view
            // types never add.
            switch (Parent_.ObjectViewType_)
            {
                case ObjectViewType.LOCALS:
                case ObjectViewType.WATCHLIST:
                    return !Parent_.OrderedMemTreeL_.Contains(orTarget.ParentMemoryView_);
                case ObjectViewType.EVERYTHING:
                    return !Parent_.OrderedMemTreeL_.Contains(orTarget.ParentMemoryView_);
                default:
                    return false;
            }
        }

        public bool DoRemoveTargetFromOrderedList(ObjectRow orTarget)
        {
            // Decides whether releasing a pointer may hide the target's view. In a watch list,
            // only views that are not watch-list views qualify. In locals, only views that are
            // neither stack frames nor the currently selected frame. In everything, only dynamic
            // and string-literal views. Other types keep the view.
            switch (Parent_.ObjectViewType_)
            {
                case ObjectViewType.WATCHLIST:
                    return orTarget.ParentMemoryView_.MemoryViewType_ != MemoryViewType.WATCHLIST;
                case ObjectViewType.LOCALS:
                    return orTarget.ParentMemoryView_.MemoryViewType_ != MemoryViewType.STACK &&
                        (orTarget.ParentMemoryView_ != Parent_.StackMemTreeL_[Parent_.CallstackIndex_]);
                case ObjectViewType.EVERYTHING:
                    return (orTarget.ParentMemoryView_.MemoryViewType_ == MemoryViewType.DYNAMIC ||
                        orTarget.ParentMemoryView_.MemoryViewType_ == MemoryViewType.STRINGLITERAL);
                default: return false;
            }
        }

        public void InsertTargetIntoStack(ObjectRow orTarget)
        {
            // Places a stack view among the stack views already shown, ordered by CallstackPos_.
            // The position is read from the first row of each current view, so every stack view
            // involved needs at least one row.
            List<MemoryView> lstStacks = new List<MemoryView>();

            foreach (MemoryView mv in Parent_.OrderedMemTreeL_)
            {
                if (mv.MemoryViewType_ == MemoryViewType.STACK)
                    lstStacks.Add(mv);
            }

            // With no stack views shown, the target goes to the index found by this scan, which
            // starts at 0.
            if (lstStacks.Count == 0)
            {
                int idx = 0;
                for (int i = 0; i < Parent_.OrderedMemTreeL_.Count; i++)
                {
                    if (Parent_.OrderedMemTreeL_[i].MemoryViewType_ != MemoryViewType.GLOBAL ||
                        Parent_.OrderedMemTreeL_[i].MemoryViewType_ != MemoryViewType.STACK)
                        break;
                    idx = i;
                }
                Parent_.MemInsertAt(orTarget.ParentMemoryView_, idx);
                return;
            }

            MemoryView prevous = null;

            int calloc = orTarget.ParentMemoryView_.CurrentView_[0].Sd_.CallstackPos_;

            // prevous ends up as the last stack view, in list order, whose CallstackPos_ is
            // greater than the target's. For stacks at positions 3, 2 and 0 and a target at 1, it
            // is the view at position 2, and the target goes right after it. If no stack view has
            // a greater position, the target takes the first stack view's Order_.
            for (int i = 0; i < lstStacks.Count; i++)
            {
                if (lstStacks[i].CurrentView_[0].Sd_.CallstackPos_ > calloc)
                    prevous = lstStacks[i];
            }

            if (prevous == null)
            {
                Parent_.MemInsertAt(orTarget.ParentMemoryView_, lstStacks[0].Order_);
                return;
            }
            Parent_.MemInsertAt(orTarget.ParentMemoryView_, prevous.Order_ + 1);

        }

        public void AddTargetToOrderedMemView(ObjectRow orTarget)
        {
            // Stack frames are placed by call-stack position; every other view type is appended at
            // the end.
            if (orTarget.ParentMemoryView_.MemoryViewType_ == MemoryViewType.STACK)
            {
                InsertTargetIntoStack(orTarget);
                return;
            }

            Parent_.MemInsertAtEnd(orTarget.ParentMemoryView_);
        }

        //**************************************************************************************

        public void RemoveTargetFromOrderedMemView(ObjectRow orTarget)
        {
            // Before the view leaves the ordered list, every clicked source that points at any of
            // its rows is unclicked, its drop button is unchecked and the form's
            // ResetSourceLandingPadPress runs for it. The view is then removed by its current
            // Order_.
            foreach (ObjectRow kor in orTarget.ParentMemoryView_.CurrentView_)
            {
                List<ObjectRow> lstOR = Parent_.FindAllPointingSources(kor);

                foreach (ObjectRow tkor in lstOR)
                {
                    if (tkor.ObjRowIs_.IsClicked_) Parent_.UnclickClickedPointer(tkor);
                }
            }

            Parent_.DropButtonManager_.SetCheckState(orTarget.ParentMemoryView_, false);
            Parent_.ResetSourceLandingPadPress(orTarget.ParentMemoryView_);
            Parent_.MemRemoveAt(orTarget.ParentMemoryView_.Order_);
        }
        //**************************************************************************************
        public void LeftClickOnPointerSource()
        {
            ObjectRow orTarget;

            // Runs after a pad toggle. If the target's view is not pointed to, this source's right
            // pad is up and the target lies in another view, the clicked state is cleared and the
            // view is hidden when the view type allows it. If the view is pointed to, it is added
            // when missing, expanded and its drop button checked.
            Parent_.AdjacencyList_.TryGetValue(this, out orTarget);

            if (DoProcessClickPointer(orTarget))
            {
                if (!Parent_.IsMemoryViewPointedTo(orTarget.ParentMemoryView_))
                {
                    if (!RightLandingPad_.IsPressed_ && orTarget.ParentMemoryView_.Order_ != this.ParentMemoryView_.Order_)
                    {
                        if (ObjRowIs_.IsClicked_) Parent_.UnclickClickedPointer(this);

                        if (DoRemoveTargetFromOrderedList(orTarget))
                        {
                            RemoveTargetFromOrderedMemView(orTarget);
                        }
                    }
                }
                else
                {
                    if (DoAddTargetToOrderedMemList(orTarget))
                        AddTargetToOrderedMemView(orTarget);

                    // The clicked state is dropped only when the right pad is up; while the pad is
                    // pressed, the source stays selected.
                    if (!RightLandingPad_.IsPressed_ && ObjRowIs_.IsClicked_) Parent_.UnclickClickedPointer(this);

                    // The view is expanded both through its own flag and through the form's
                    // CollapseMemoryView, and its drop button is checked.
                    orTarget.ParentMemoryView_.IsCollapsed_ = false;
                    Parent_.DropButtonManager_.SetCheckState(orTarget.ParentMemoryView_, true);
                    Parent_.CollapseMemoryView(orTarget.ParentMemoryView_, false);
                }
            }
        }
        //**************************************************************************************
        public void PressLandingPad()
        {
            // Toggles the right pad and copies the state to the left pad, then rebuilds the form's
            // clicked pointer-pair list from PointerPairsList_. The target is routed only when the
            // adjacency list has at least one entry.
            RightLandingPad_.IsPressed_ = !RightLandingPad_.IsPressed_;
            LeftLandingPad_.IsPressed_ = RightLandingPad_.IsPressed_;

            Parent_.BuildClickedPPList(Parent_.PointerPairsList_);

            if (Parent_.AdjacencyList_.Count > 0)
            {
                LeftClickOnPointerSource();
            }
        }
        //**************************************************************************************
        public bool LeftClickOnLandingPad(PointF ptLocation, float scaleX, float scaleY, bool LButtonDown)
        {
            // columnIdx is the number of defined columns, so columnIdx - 1 is the last column.
            int columnIdx = ParentMemoryView_.Columns_.ColumnInfo_.Length;

            // r_LeftBarButtonNorm holds the right pad's bounds and r_RightBarButtonNorm holds the
            // left pad's bounds, both scaled by the given factors.
            RectangleF r_LeftBarButtonNorm = Parent_.ScaleRectangle(RightLandingPad_.BoundsNorm_, scaleX, scaleY);
            RectangleF r_RightBarButtonNorm = Parent_.ScaleRectangle(LeftLandingPad_.BoundsNorm_, scaleX, scaleY);


            // A hit on the right pad counts only when the last column is a landing column, and it
            // runs the full PressLandingPad path. A hit on the left pad needs column 0 to be a
            // landing column, and it only flips both pad flags, without rebuilding the pairs or
            // routing the target.
            if (r_LeftBarButtonNorm.Contains(ptLocation) && ParentMemoryView_.Columns_.ColumnInfo_[columnIdx - 1].Type_ == Bar.LAND)
            {
                if (LButtonDown) LButtonLocation_ = LBtnDownLocation.LANDINGPAD;
                else PressLandingPad();

                return true;
            }
            else if (r_RightBarButtonNorm.Contains(ptLocation) && ParentMemoryView_.Columns_.ColumnInfo_[0].Type_ == Bar.LAND)
            {
                if (LButtonDown) LButtonLocation_ = LBtnDownLocation.LANDINGPAD;
                else
                {
                    LeftLandingPad_.IsPressed_ = !LeftLandingPad_.IsPressed_;
                    RightLandingPad_.IsPressed_ = LeftLandingPad_.IsPressed_;
                }
                return true;
            }

            return false;
        }

        public ObjectRow GetTargetFromSource(ObjectRow orSource)
        {
            ObjectRow orTarget;

            // Looks up this row in the form's adjacency list; TryGetValue leaves orTarget null
            // when there is no entry.
            Parent_.AdjacencyList_.TryGetValue(this, out orTarget);

            return orTarget;
        }
        //**************************************************************************************
        public bool LeftClickDefault(PointF ptLocation, float scaleX, float scaleY, bool LButtonDown)
        {
            // Tests the whole row rectangle, placed by subtracting the scroll value times the
            // scroll scale from Location_ and then scaling. Location_.X 100 with scroll 10 at
            // scroll scale 2 and view scale 1 gives X 80.
            float XOffNorm = (Location_.X - Parent_.Hsb_.Value * Parent_.HsbScale_) * scaleX;
            float XEndNorm = Size_.Width * scaleX + XOffNorm;

            float YOffNorm = (Location_.Y - Parent_.Vsb_.Value * Parent_.VsbScale_) * scaleY;
            float YEndNorm = Size_.Height * scaleY + YOffNorm;

            RectangleF r_ObjectRowRect = new RectangleF(XOffNorm, YOffNorm, XEndNorm - XOffNorm, YEndNorm - YOffNorm);

            // Hidden rows (ShowMe_ false) never take the click.
            if (r_ObjectRowRect.Contains(ptLocation) && ShowMe_)
            {
                if (LButtonDown)
                {
                    LButtonLocation_ = LBtnDownLocation.OBJECTROW;
                    return true;
                }
                else
                {
                    ObjectRow orTarget;
                    Parent_.AdjacencyList_.TryGetValue(this, out orTarget);

                    if (orTarget != null)
                    {
                        // On release, if the target's view is not shown yet, both pads are
                        // pressed, the view is inserted and checked, and the pointer graph and all
                        // views are recomputed. If the view is shown but the pad is up, the pads
                        // are pressed and the graph rebuilt without inserting anything.
                        if (!Parent_.OrderedMemTreeL_.Contains(orTarget.ParentMemoryView_))
                        {
                            LeftLandingPad_.IsPressed_ = true;
                            RightLandingPad_.IsPressed_ = LeftLandingPad_.IsPressed_;

                            AddTargetToOrderedMemView(orTarget);
                            Parent_.DropButtonManager_.SetCheckState(orTarget.ParentMemoryView_, true);
                            Parent_.ConstructPointerGraph();

                            Parent_.PredrawMemoryViews();
                        }

                        else if (!RightLandingPad_.IsPressed_)
                        {
                            LeftLandingPad_.IsPressed_ = true;
                            RightLandingPad_.IsPressed_ = LeftLandingPad_.IsPressed_;
                            Parent_.ConstructPointerGraph();

                            Parent_.PredrawMemoryViews();
                        }
                    }

                    // The pointer-graph click runs for any release inside the row, with or without
                    // a target. The method returns true only for visible vector-point rows.
                    Parent_.ClickPointerGraph(ObjForm.PointerGraphClickType.SOURCE, this, true);

                    if (ObjRowIs_.IsVectorPoint_ && ShowMe_) return true;
                    return false;
                }
            }

            return false;
        }

        //**************************************************************************************
        public bool LeftClick(PointF ptLocation, ObjForm parent, float XScale, float YScale, ref int ClickOrder, bool LButton)
        {
            // Tries the name area, then the landing pads, then the whole row, and stops at the
            // first handler that reports a hit. The name symbol and the plus/minus box therefore
            // take priority over the row body.
            if (LeftClickOnName(ptLocation, XScale, YScale, LButton)) return true;
            else if (LeftClickOnLandingPad(ptLocation, XScale, YScale, LButton)) return true;
            else if (LeftClickDefault(ptLocation, XScale, YScale, LButton)) return true;
            return false;
        }
        //**************************************************************************************
        public void SetClick(bool value)
        {
            // Keeps the form's ClickSet_ in step with IsClicked_: setting the flag adds this row
            // and clearing it removes the row.
            ObjRowIs_.IsClicked_ = value;

            if (ObjRowIs_.IsClicked_) Parent_.ClickSet_.Add(this);
            else Parent_.ClickSet_.Remove(this);
        }
        //**************************************************************************************
        private float FindInnerEquidistantPoint_Y(PointF ptOuter, SizeF szeOuter, SizeF szeInner)
        {
            // Returns the Y at which an inner box is vertically centred in the outer height:
            // 13-pixel text in a 32-pixel row starts 9.5 pixels below ptOuter.Y. An inner box
            // taller than the row gives a point above ptOuter.Y.
            float lineHeight = szeOuter.Height;  // inner distance is found in the y direction.
            float innerHeight = szeInner.Height;
            float equivPt = (lineHeight - innerHeight) / 2;
            equivPt = ptOuter.Y + equivPt;
            return equivPt;
        }
        //**************************************************************************************
        public PointF FindInnerEquidistantPoint(RectangleF rOuter, SizeF szeInner)
        {
            // Centres szeInner in rOuter on each axis separately. On an axis where the inner size
            // is not strictly smaller, the result keeps the -1 sentinel. PreComputeValue checks X
            // for -1 to fall back to left alignment.
            PointF ptInner = new PointF(-1, -1);

            if (rOuter.Size.Width > szeInner.Width)
            {
                float outwidth = rOuter.Size.Width;

                ptInner.X = (outwidth - szeInner.Width) / 2;
                ptInner.X = ptInner.X + rOuter.X;
            }

            if (rOuter.Size.Height > szeInner.Height)
            {
                ptInner.Y = (rOuter.Size.Height - szeInner.Height) / 2;
                ptInner.Y = ptInner.Y + rOuter.Y;
            }

            return ptInner;
        }
        //**************************************************************************************
        /// <summary>
        /// This function checks if the array index needs to be displayed next to the name column.
        /// It will only display the array index if an entire array object is being displayed. If
        /// the array object is expanded (non-root) then it is deemed useless to display the index.
        /// </summary>
        /// <returns>The array index as a string type.</returns>
        public string GenArrayIdx()
        {
            // Idx_ values -1, -2 and -3 give no suffix; 0 gives [0] once per dimension.
            string outIndex = string.Empty;

            if (Sd_.Idx_ == -1) // this is not an array element
            {
                outIndex = string.Empty;
            }
            else if (Sd_.Idx_ == -2) //this is a pointer array element
            {
                outIndex = string.Empty;
            }
            else if (Sd_.Idx_ == 0)
            {
                for (int i = 0; i < Sd_.NumDims_; i++)
                {
                    outIndex += "[0]";
                }
            }
            else if (Sd_.Idx_ != -3)
            {
                // Other indices are split in row-major order: totprod[i] is the product of the
                // element counts of the dimensions after i, and each digit is (Idx_ / totprod[i])
                // % NumElems_[i]. With element counts {3, 4} and Idx_ 7, totprod is {4, 1} and the
                // suffix is [1][3].
                int[] totprod = new int[Sd_.NumDims_];
                int[] tDims = new int[Sd_.NumDims_];

                for (int i = 0; i < Sd_.NumDims_; i++)
                {
                    tDims[i] = (int)Sd_.NumElems_[i];
                    totprod[i] = 1;

                    for (int j = i + 1; j < Sd_.NumDims_; j++)
                    {
                        totprod[i] *= ((int)Sd_.NumElems_[j]);
                    }
                }

                tDims[0] = (int)Sd_.NumElems_[0];
                totprod[Sd_.NumDims_ - 1] = 1;

                for (int i = 0; i < Sd_.NumDims_; i++)
                {
                    int realIdx = ((int)Sd_.Idx_ / totprod[i]) % tDims[i];

                    outIndex += "[" + realIdx.ToString() + "]";
                }
            }

            return outIndex;
        }
        //**************************************************************************************
        public NameSymbol GetNameSymbol()
        {
            // Priority order: a row that is both source and target keeps the combined symbol even
            // when it is in DeadPointerSet_. Otherwise a dead pointer shows the warning before the
            // plain source or target symbols are considered.
            if (ObjRowIs_.IsPointerSrc_ && ObjRowIs_.IsPointerTarget_)
                return NameSymbol.POINTER_SOURCE_TARGET;
            else if (Parent_.DeadPointerSet_.Contains(this)) return NameSymbol.WARNING;
            else if (ObjRowIs_.IsPointerSrc_)
                return NameSymbol.POINTERSOURCE;
            else if (ObjRowIs_.IsPointerTarget_)
                return NameSymbol.POINTERTARGET;
            else return NameSymbol.NORMAL;
        }
        //**************************************************************************************
        public int SelectAlphaValue()
        {
            // Ghosted views paint at alpha 50 out of 255. Every brush and pen below, and most of
            // the colours, embed this value.
            if (ParentMemoryView_.IsGhosted_) return 50;
            else return 255;
        }
        //**************************************************************************************
        public Brush SelectNameBrush()
        {
            // Title and header bars draw white text and other rows black text, both at the current
            // alpha.
            if (ObjRowIs_.IsTitleBar_ || ObjRowIs_.IsHeaderBar_) return new SolidBrush(Color.FromArgb(Alpha_, Color.White));
            else return new SolidBrush(Color.FromArgb(Alpha_, Color.Black));
        }
        //**************************************************************************************
        public Brush SelectTypeBrush()
        {
            // Type text is a mid grey (120, 120, 120) on data rows; the header draws it in white.
            if (ObjRowIs_.IsHeaderBar_) return new SolidBrush(Color.FromArgb(Alpha_, Color.White));
            else return new SolidBrush(Color.FromArgb(Alpha_, Color.FromArgb(255, 120, 120, 120)));
        }
        //**************************************************************************************
        public Brush SelectAddrBrush()
        {
            // Address text uses the same grey as the type text, and white on the header.
            if (ObjRowIs_.IsHeaderBar_) return new SolidBrush(Color.FromArgb(Alpha_, Color.White));
            else return new SolidBrush(Color.FromArgb(Alpha_, Color.FromArgb(255, 120, 120, 120)));
        }
        //**************************************************************************************
        public Brush SelectValueBrush()
        {
            // Value text is black on data rows and white on the header.
            if (ObjRowIs_.IsHeaderBar_) return new SolidBrush(Color.FromArgb(Alpha_, Color.White));
            else return new SolidBrush(Color.FromArgb(Alpha_, Color.Black));
        }
        //**************************************************************************************
        public Brush SelectArrowBrush()
        {
            if (ObjRowIs_.IsHeaderBar_) return new SolidBrush(Color.FromArgb(Alpha_, Color.White));
            else return new SolidBrush(Color.FromArgb(Alpha_, Color.Black));
        }
        //**************************************************************************************
        public Pen SelectIndentPen()
        {
            // Indent lines and plus/minus boxes use a 1-pixel black pen at the row's alpha.
            return new Pen(Color.FromArgb(Alpha_, Color.Black), 1);
        }
        //**************************************************************************************
        public Color SelectBackgroundColor(bool colorOverride)
        {
            // Choice order: title bar first (maroon for a leak, then light blue while Ctrl is
            // pressed, then one colour per memory view type), then the override, the header bar, a
            // highlighted pointer target, a clicked row, and finally alternating even and odd
            // colours.
            CInsideColorScheme.structClrScheme clrs = Parent_.CInColor_;


            if (ObjRowIs_.IsTitleBar_)
            {
                if (ObjRowIs_.IsMemoryLeak_) return Color.FromArgb(Alpha_, Color.Maroon);
                else if (ObjRowIs_.IsCtrlPressed_) return Color.FromArgb(Alpha_, Color.LightBlue);
                else switch (MemoryViewType_)
                    {
                        // Title bars of view types other than global, stack and dynamic fall out
                        // of the switch to the light grey at the end.
                        case MemoryViewType.GLOBAL: return Color.FromArgb(Alpha_, clrs.clrGlobalsTitleBar_);
                        case MemoryViewType.STACK: return Color.FromArgb(Alpha_, clrs.clrStackTitleBar_);
                        case MemoryViewType.DYNAMIC: return Color.FromArgb(Alpha_, clrs.clrDynamicTitleBar_);
                    }
            }
            else if (colorOverride)
            {
                return Color.FromArgb(Alpha_, Color.LightGray);
            }
            else if (ObjRowIs_.IsHeaderBar_) return Color.FromArgb(Alpha_, clrs.clrHeaderBarDark_);
            else if (ObjRowIs_.IsHighlighted_ && ObjRowIs_.IsPointerTarget_) return clrs.clrSelected_[SelectedColorIndex_];
            else if (ObjRowIs_.IsClicked_)
            {
                // Clicked pointer rows that are not dead take the selected colour as stored in the
                // scheme, without Alpha_ applied. Other clicked rows use the dark selected colour.
                if ((ObjRowIs_.IsPointerSrc_ || ObjRowIs_.IsPointerTarget_) && !Parent_.DeadPointerSet_.Contains(this)) return clrs.clrSelected_[SelectedColorIndex_];
                else return Color.FromArgb(Alpha_, clrs.clrObjRowSelectedDark_);
            }
            else if (ObjRowIs_.IsEven_) return Color.FromArgb(Alpha_, clrs.clrObjRowEvenDark_);
            else return Color.FromArgb(Alpha_, clrs.clrObjRowOddDark_);

            return Color.FromArgb(Alpha_, Color.LightGray);
        }

        public Color GetPressedColor(Color clrNoPress)
        {
            byte G = clrNoPress.G;
            byte B = clrNoPress.B;
            byte R = clrNoPress.R;
            byte A = clrNoPress.A;

            // Darkens each RGB channel by 40, with a floor of 30, and keeps the alpha: (200, 100,
            // 50) becomes (160, 60, 30).
            Color result = Color.FromArgb(A, Math.Max(R - 40, 30), Math.Max(G - 40, 30), Math.Max(B - 40, 30));

            return result;
        }
        //**************************************************************************************
        public Color SelectArrowColor()
        {
            // Clicked or highlighted pointer rows take the selected colour, and other clicked or
            // highlighted rows the dark selected colour. Otherwise, changed rows get the active
            // arrow colour and all other rows the inactive one.
            CInsideColorScheme.structClrScheme clrs = Parent_.CInColor_;

            if (ObjRowIs_.IsClicked_ || ObjRowIs_.IsHighlighted_)
            {
                if (ObjRowIs_.IsPointerSrc_ || ObjRowIs_.IsPointerTarget_) return clrs.clrSelected_[SelectedColorIndex_];
                else return clrs.clrObjRowSelectedDark_;
            }
            else if (ObjRowIs_.IsChanged_) return clrs.clrActiveArrowDark_;
            else return clrs.clrInActiveArrowDark_;
        }
        //**************************************************************************************
        public void PreDrawFast(int hoff, int voff)
        {
            // Lays out the row again at a new offset, reusing the stored indent, indent set and
            // vector-point flag.
            PreDraw(Indent_, IndentSet_, hoff, voff, ObjRowIs_.IsVectorPoint_);
        }

        public void PreDraw(int ident, HashSet<int> indentSet, int hoff, int voff, bool isVectorPoint)
        {
            // The order matters: Location_, Indent_ and the vector-point flag must be set before
            // ORPreCompute reads them, and Alpha_ must be set before the brushes, pen and colours
            // that embed it.
            Indent_ = ident;
            IndentSet_ = indentSet;

            Location_ = new PointF(hoff, voff);

            ObjRowIs_.IsVectorPoint_ = isVectorPoint;

            ORPreCompute();

            Alpha_ = SelectAlphaValue();

            NameBrush_ = SelectNameBrush();
            TypeBrush_ = SelectTypeBrush();
            AddrBrush_ = SelectAddrBrush();
            ValueBrush_ = SelectValueBrush();
            ArrowBrush_ = SelectArrowBrush();
            IndentPen_ = SelectIndentPen();
            BackgroundColor_ = SelectBackgroundColor(false);
            ArrowColor_ = SelectArrowColor();
            // The name symbol depends on the pointer flags and on DeadPointerSet_, so it is
            // computed again on every layout.
            NameSymbol_ = GetNameSymbol();

            // These loops repeat PrepDraw's normalization so the scrolled points are valid right
            // after layout, before any draw.
            for (int i = 0; i < NumColumns_; i++)
            {
                FieldLocationsNorm_[i] = Parent_.Point2ScrollNorm(Fields_.FieldLocations_[i], 0, ParentMemoryView_.IsPinned_);
            }

            for (int i = 0; i < NumColumns_ - 1; i++)
            {
                PtsBarsNorm_[i] = Parent_.Point2ScrollNorm(Fields_.PtsBars_[i], 0, ParentMemoryView_.IsPinned_);
            }
        }

        public void ORPreCompute()
        {
            // Column origins are computed first because every per-column step below reads
            // Fields_.FieldLocations_.
            PreComputeColumnLocations();

            // A title bar computes only the name layout, at the field location indexed by the NAME
            // enum value; its landing pads and buttons are laid out inside PreComputeIndentCase.
            if (ObjRowIs_.IsTitleBar_)
            {
                PreComputeIndentCase(Fields_.FieldLocations_[(int)FieldType.NAME], Font_);
            }
            else
            {
                for (int i = 0; i < NumColumns_; i++)
                {
                    float fieldwidth = ParentMemoryView_.GetColumnWidthAt(i, this);

                    int fieldtype = (int)ParentMemoryView_.GetColumnTypeAt(i, this);

                    // Each column's type selects its layout step. Widths come from the view, so
                    // values and up/down arrows can be centred within them.
                    switch (fieldtype)
                    {
                        case (int)FieldType.NAME:
                            PreComputeIndentCase(Fields_.FieldLocations_[i], Font_);
                            break;
                        case (int)FieldType.TYPE:
                            PreComputeType(Fields_.FieldLocations_[i], Font_);
                            break;
                        case (int)FieldType.VALUE:
                            PreComputeValue(Fields_.FieldLocations_[i], Font_, fieldwidth);
                            break;
                        case (int)FieldType.ADDR:
                            PreComputeAddr(Fields_.FieldLocations_[i], Font_);
                            break;
                        case (int)FieldType.LANDING:
                            PreComputeLandingPad();
                            break;
                        case (int)FieldType.UP:
                            PreComputeUpField(Fields_.FieldLocations_[i], fieldwidth);
                            break;
                        case (int)FieldType.DOWN:
                            PreComputeDownField(Fields_.FieldLocations_[i], fieldwidth);
                            break;
                    }
                }
            }
        }
        //**************************************************************************************
        public void PreComputeIndentCase(PointF PtNameOrigin, Font drawFont)
        {
            String drawString = Sd_.Symbol_;

            // The plus/minus box sits 5 pixels in plus one 25-pixel step per indent level, and is
            // centred vertically for its 10-pixel height. With Indent_ 2 in a 32-pixel row it is
            // at origin + (55, 11).
            ObjRowPoints_.ptPMFrame_ = new PointF(PtNameOrigin.X + BufferOrigin2PMFrame_ + (Indent_ * BufferSpace_),
                FindInnerEquidistantPoint_Y(PtNameOrigin, Size_, szePMFrame));

            // The name starts 20 pixels in plus Indent_ steps, with one extra step for vector
            // points and root rows; the ternary applies to the whole || test. Indent_ 0 gives
            // origin + 45 before the adjustment below.
            ObjRowPoints_.ptName_ = new PointF(PtNameOrigin.X + BufferOrigin2PMFrame_ + 15 + ((Indent_ + (ObjRowIs_.IsVectorPoint_ || (Indent_ == 0) ? 1 : 0)) * BufferSpace_),
                FindInnerEquidistantPoint_Y(PtNameOrigin, Size_, TextRenderer.MeasureText(drawString, drawFont)));

            ObjRowPoints_.ptNameIdentifier_ = new PointF(PtNameOrigin.X + BufferOrigin2PMFrame_,
                FindInnerEquidistantPoint_Y(PtNameOrigin, Size_, TextRenderer.MeasureText(drawString, drawFont)));

            // Root rows and vector points put the 8 x 8 symbol 20 pixels left of the name point
            // and move the name 5 left, so Indent_ 0 puts the symbol at 25 and the name at 40.
            // Nested rows put the symbol 10 left and move the name 5 right, so Indent_ 2 turns 70
            // into a symbol at 60 and a name at 75.
            if (ObjRowIs_.IsVectorPoint_ || Indent_ == 0)
            {
                ObjRowPoints_.ptNameSym_ = new PointF(ObjRowPoints_.ptName_.X - 20, FindInnerEquidistantPoint_Y(PtNameOrigin, Size_, new SizeF(8, 8)));
                ObjRowPoints_.ptName_.X -= 5;
            }
            else
            {
                ObjRowPoints_.ptNameSym_ = new PointF(ObjRowPoints_.ptName_.X - 10, FindInnerEquidistantPoint_Y(PtNameOrigin, Size_, new SizeF(8, 8)));
                ObjRowPoints_.ptName_.X = ObjRowPoints_.ptName_.X + 5;
            }

            // The symbol border square starts 2 pixels up and left of the symbol;
            // DrawNamesSymbolBorder paints this square and LeftClickOnName tests it.
            ObjRowPoints_.ptNameSymBorder_ = new PointF(ObjRowPoints_.ptNameSym_.X - 2, ObjRowPoints_.ptNameSym_.Y - 2);

            // Title bars also lay out their landing pads and the close and collapse buttons here,
            // which lets ORPreCompute skip the column loop for them.
            if (ObjRowIs_.IsTitleBar_)
            {
                PreComputeLandingPad();
                PreComputeCloseAndCollapse();
            }


            // Only nested rows get guide lines. The last member of a level uses case 7; vector
            // points use case 6 when expanded and case 5 when collapsed; other rows use case 4.
            if (Indent_ > 0)
            {
                if (ObjRowIs_.IsVectorPoint_)
                {
                    if (ObjRowIs_.IsLastIndent_) PreComputeIndentPoints(7, PtNameOrigin); // Drawcase #7
                    else if (ShowChildren_)  // Drawcase #6
                        PreComputeIndentPoints(6, PtNameOrigin);
                    else  // Drawcase #5
                        PreComputeIndentPoints(5, PtNameOrigin);
                }
                else
                {
                    if (ObjRowIs_.IsLastIndent_)
                    {
                        PreComputeIndentPoints(7, PtNameOrigin);
                    }
                    else
                    {
                        PreComputeIndentPoints(4, PtNameOrigin);
                    }
                }
            }
        }
        //**************************************************************************************
        public void PreComputeCloseAndCollapse()
        {
            float YOffNorm = ((Size_.Height) / 2) - 7;

            RectCloseButton_ = new RectangleF(new PointF(Location_.X + Size_.Width - 20, Location_.Y + YOffNorm), new SizeF(14, 14));
            RectCollapseButton_ = new RectangleF(new PointF(RectCloseButton_.X - RectCloseButton_.Width - 5, RectCloseButton_.Y), new SizeF(14, 14));
        }
        //**************************************************************************************
        /// <summary>
        /// This function computes the indent line points for the given draw case.
        /// </summary>
        /// <param name="drawCase"></param>
        /// <param name="ptOrigin"></param>
        public void PreComputeIndentPoints(int drawCase, PointF ptOrigin)
        {
            // Every point is added as part of a start/end pair, because DrawIndentLines draws
            // points 2i and 2i + 1 as one segment. A shared corner point is added twice so that it
            // also starts the next segment.
            PointF A, B, C, E, F, G;
            A = new PointF();
            B = new PointF();
            C = new PointF();
            E = new PointF();
            F = new PointF();
            G = new PointF();

            // case 4: non-vector fields.
            // cases 5 - 6: vector fields.
            // case 7: last member of an indent.
            ObjRowPoints_.lstPtsIndent_.Clear();

            switch (drawCase) // PointF must be centered about y.
            {
                // Case 4 draws a full-height vertical line at x = origin + 10 + 25 * i for every
                // level not in IndentSet_, then an 18-pixel elbow at mid-height from the last
                // level's line.
                case 4: // Normal root loop:
                    for (int i = 0; i < Indent_; i++)
                    {
                        A = new PointF(ptOrigin.X + ((szePMFrame.Width / 2) + BufferOrigin2PMFrame_) + (i * (BufferSpace_)), ptOrigin.Y - 1);
                        B = new PointF(A.X, A.Y + Size_.Height);

                        if (!IndentSet_.Contains(i))
                        {
                            ObjRowPoints_.lstPtsIndent_.Add(A);
                            ObjRowPoints_.lstPtsIndent_.Add(B);
                        }
                    }

                    // C and E use the A and B from the last loop pass even when that level's line
                    // was skipped, so the elbow always starts at the deepest level's x.
                    C = new PointF(A.X, B.Y - (Size_.Height) / 2);
                    E = new PointF(A.X + (BufferSpace2_) - 2, C.Y);

                    ObjRowPoints_.lstPtsIndent_.Add(C);
                    ObjRowPoints_.lstPtsIndent_.Add(E);
                    break;
                // Case 5 is the same as case 4 except that the elbow is 5 + 15 = 20 pixels long.
                case 5: // Normal maximum loop / vector root loop
                    for (int i = 0; i < Indent_; i++)
                    {
                        A = new PointF(ptOrigin.X + ((szePMFrame.Width / 2) + BufferOrigin2PMFrame_) + (i * (BufferSpace_)), ptOrigin.Y - 1);
                        B = new PointF(A.X, A.Y + Size_.Height);

                        if (!IndentSet_.Contains(i))
                        {
                            ObjRowPoints_.lstPtsIndent_.Add(A);
                            ObjRowPoints_.lstPtsIndent_.Add(B);
                        }
                    }

                    C = new PointF(A.X, B.Y - (Size_.Height) / 2);
                    E = new PointF(A.X + (szePMFrame.Width / 2) + BufferPMFrame2Name_, C.Y);

                    ObjRowPoints_.lstPtsIndent_.Add(C);
                    ObjRowPoints_.lstPtsIndent_.Add(E);
                    break;

                // Case 6, an expanded vector point, draws the 20-pixel elbow one pixel below
                // mid-height, then a short vertical line that starts 5 pixels right of and 5
                // pixels below the elbow's end and runs to the row's bottom edge.
                case 6:

                    for (int i = 0; i < Indent_; i++)
                    {
                        A = new PointF(ptOrigin.X + ((szePMFrame.Width / 2) + BufferOrigin2PMFrame_) + (i * (BufferSpace_)), ptOrigin.Y - 1);
                        B = new PointF(A.X, A.Y + Size_.Height);

                        if (!IndentSet_.Contains(i))
                        {
                            ObjRowPoints_.lstPtsIndent_.Add(A);
                            ObjRowPoints_.lstPtsIndent_.Add(B);
                        }
                    }

                    C = new PointF(A.X, A.Y + (Size_.Height / 2 + 1));
                    E = new PointF(A.X + BufferPMFrame2Name_ + (szePMFrame.Width / 2), C.Y);

                    ObjRowPoints_.lstPtsIndent_.Add(C);
                    ObjRowPoints_.lstPtsIndent_.Add(E);

                    F = new PointF(E.X + (szePMFrame.Width / 2), E.Y + (szePMFrame.Height / 2));
                    G = new PointF(F.X, B.Y);

                    ObjRowPoints_.lstPtsIndent_.Add(F);
                    ObjRowPoints_.lstPtsIndent_.Add(G);
                    break;
                // Case 7, the last member of a level, draws an upper half-height vertical line and
                // an 18-pixel elbow instead of a full line, so nothing continues downward. With
                // Indent_ 1 the corner is at origin + 10. Deeper rows first draw full lines for
                // levels 0 to Indent_ - 2 and put the corner one step right of the last of them.
                case 7: // last indent loop:
                    if (Indent_ == 1)
                    {
                        C = new PointF(ptOrigin.X + (szePMFrame.Width / 2 + BufferOrigin2PMFrame_), ptOrigin.Y - 1);
                        E = new PointF(C.X, C.Y + Size_.Height / 2 + 1);

                        ObjRowPoints_.lstPtsIndent_.Add(C);
                        ObjRowPoints_.lstPtsIndent_.Add(E);

                        F = new PointF(E.X + (BufferSpace2_) - 2, E.Y);

                        ObjRowPoints_.lstPtsIndent_.Add(E);
                        ObjRowPoints_.lstPtsIndent_.Add(F);
                    }
                    else
                    {
                        for (int i = 0; i < Indent_ - 1; i++)
                        {
                            A = new PointF(ptOrigin.X + ((szePMFrame.Width / 2) + BufferOrigin2PMFrame_) + (i * (BufferSpace_)), ptOrigin.Y - 1);
                            B = new PointF(A.X, A.Y + Size_.Height);

                            if (!IndentSet_.Contains(i))
                            {
                                ObjRowPoints_.lstPtsIndent_.Add(A);
                                ObjRowPoints_.lstPtsIndent_.Add(B);
                            }
                        }

                        C = new PointF(A.X + BufferSpace_, A.Y);
                        E = new PointF(C.X, C.Y + (Size_.Height) / 2 + 1);

                        ObjRowPoints_.lstPtsIndent_.Add(C);
                        ObjRowPoints_.lstPtsIndent_.Add(E);

                        F = new PointF(E.X + (BufferSpace2_) - 2, E.Y);

                        ObjRowPoints_.lstPtsIndent_.Add(E);
                        ObjRowPoints_.lstPtsIndent_.Add(F);
                    }

                    break;
            }
        }
        //**************************************************************************************
        public void PreComputeType(PointF PtDrawOrigin, Font drawFont)
        {
            // Only the height of the measured type-code text is used; the x position is fixed at 5
            // pixels into the column.
            String drawString = Sd_.ValType_.ToString();
            float tempY = FindInnerEquidistantPoint_Y(PtDrawOrigin, Size_, TextRenderer.MeasureText(drawString, drawFont));

            ObjRowPoints_.ptType_ = new PointF(PtDrawOrigin.X + BufferLine2String_, tempY);
        }
        //**************************************************************************************
        public void PreComputeAddr(PointF ptAddrOrigin, Font drawFont)
        {
            // The measured text height centres the address vertically; x is 5 pixels into the
            // column.
            String drawString = "0x" + Sd_.Address_.ToString("X8");
            float tempY = FindInnerEquidistantPoint_Y(ptAddrOrigin, Size_, TextRenderer.MeasureText(drawString, drawFont));

            ObjRowPoints_.ptAddress_ = new PointF(ptAddrOrigin.X + BufferLine2String_, tempY);
        }
        //**************************************************************************************
        public void PreComputeValue(PointF ptValueOrigin, Font drawFont, float fieldwidth)
        {
            String drawString = Sd_.Value_;

            // Values are centred in the column only on horizontal rows, and only when the measured
            // text is narrower than the column. Otherwise they start 5 pixels in and keep the
            // computed Y.
            RectangleF rectValueOrigin = new RectangleF(ptValueOrigin, new SizeF(fieldwidth, Size_.Height));

            ObjRowPoints_.ptValue_ = FindInnerEquidistantPoint(rectValueOrigin, TextRenderer.MeasureText(drawString, drawFont));

            if (ObjRowPoints_.ptValue_.X == -1 || !ObjRowIs_.IsHorizontal_)
                ObjRowPoints_.ptValue_ = new PointF(ptValueOrigin.X + BufferLine2String_, ObjRowPoints_.ptValue_.Y);
        }
        //**************************************************************************************
        public void PreComputeLandingPad()
        {
            int idx = -1;

            // Rows outside dynamic memory get pads only when their last column is a landing column
            // or the row is a title bar, and their symbol points left. Dynamic rows always use
            // column 0, and their symbol points right.
            if (!ObjRowIs_.IsDynamicMemory_)
            {
                if (ParentMemoryView_.Columns_.ColumnInfo_[NumColumns_ - 1].Type_ == Bar.LAND || ObjRowIs_.IsTitleBar_)
                {
                    idx = NumColumns_ - 1;

                    Syms_.IsPointingLeft_ = true;
                }
            }
            else if (ObjRowIs_.IsPointerTarget_)
            {
                idx = 0;
                Syms_.IsPointingLeft_ = false;
            }
            else
            {
                idx = 0;
                Syms_.IsPointingLeft_ = false;
            }

            if (idx != -1)
            {

                float offset = 1;
                float offset1 = 1;
                float offset2 = 2;

                // Pad height is the row height minus 1 + 1 + 2 = 4, so 28 for a 32-pixel row. Pad
                // width is the chosen column's full width times 1, and the Y correction is half
                // the height.
                float height = Size_.Height - (2 * offset1) - offset2;
                float width = ParentMemoryView_.Columns_.ColumnInfo_[idx].Width_ * offset;
                float correctionY = height / 2;

                LeftLandingPad_.IsLeft = true;
                // Both pads are laid out whenever either one applies: the left pad from column 0's
                // width and the right pad from the last column's width. Both are then normalized
                // for the current scroll values and scales.
                LeftLandingPad_.PreCompute(offset, offset1, offset2, height, width, correctionY, 0, Fields_.FieldLocations_, ParentMemoryView_.Columns_.ColumnInfo_[0].Width_, Size_, false, ObjRowIs_.IsTitleBar_, Parent_.Point2ScrollNorm0);

                RightLandingPad_.IsLeft = false;
                RightLandingPad_.PreCompute(offset, offset1, offset2, height, width, correctionY, NumColumns_ - 1, Fields_.FieldLocations_, ParentMemoryView_.Columns_.ColumnInfo_[NumColumns_ - 1].Width_, Size_, true, ObjRowIs_.IsTitleBar_, Parent_.Point2ScrollNorm0);
                RightLandingPad_.NormalizeFast(true, true, Parent_.Hsb_.Value, Parent_.Vsb_.Value, Parent_.HsbScale_, Parent_.VsbScale_);
                LeftLandingPad_.NormalizeFast(true, true, Parent_.Hsb_.Value, Parent_.Vsb_.Value, Parent_.HsbScale_, Parent_.VsbScale_);
            }
        }
        //**************************************************************************************
        public void PreComputeUpField(PointF ptUpField, float upWidth)
        {
            // The arrow is a triangle whose size is half the smaller of the row height and the
            // column width, centred in the cell. For a cell 32 high and 20 wide the size is 10 and
            // the centred corner is at (+5, +11); the up arrow's base then drops to +21 and its
            // tip sits back at +11.
            RectangleF mainRect = new RectangleF(ptUpField, new SizeF(upWidth, Size_.Height));

            float fieldArrowDim = 0.5f * Math.Min(Size_.Height, upWidth);
            SizeF szeOut = new SizeF(fieldArrowDim, fieldArrowDim);
            PointF ptOuter = FindInnerEquidistantPoint(mainRect, szeOut);
            ptOuter.Y = ptOuter.Y + fieldArrowDim;
            FieldArrowUp_.ptArrow_ = new PointF[] { ptOuter,
						new PointF(ptOuter.X + fieldArrowDim, ptOuter.Y),
					        new PointF(ptOuter.X + fieldArrowDim * 0.5f, ptOuter.Y - fieldArrowDim) };

        }
        //**************************************************************************************
        public void PreComputeDownField(PointF ptDownField, float downWidth)
        {
            // Same sizing as the up arrow, but the base stays at the centred corner and the tip
            // points down by one size: in a 32 x 20 cell the base is at +11 and the tip at +21.
            RectangleF mainRect = new RectangleF(ptDownField, new SizeF(downWidth, Size_.Height));

            float fieldArrowDim = 0.5f * Math.Min(Size_.Height, downWidth);
            SizeF szeOut = new SizeF(fieldArrowDim, fieldArrowDim);
            PointF ptOuter = FindInnerEquidistantPoint(mainRect, szeOut);

            FieldArrowDown_.ptArrow_ = new PointF[] { ptOuter,
						new PointF(ptOuter.X + fieldArrowDim, ptOuter.Y),
						new PointF(ptOuter.X + fieldArrowDim * 0.5f, ptOuter.Y + fieldArrowDim) };
        }
        //**************************************************************************************
        public void PreComputeColumnLocations()
        {
            // Each column origin is Location_ shifted by that column's Offset_, and each separator
            // sits one pen width left of the next column. Offsets 0, 150 and 300 with Location_
            // (10, 40) give origins at 10, 160 and 310 and separators at 158 and 308.
            for (int i = 0; i < NumColumns_; i++)
            {
                Fields_.FieldLocations_[i] = new PointF(
                    (Location_.X) + ParentMemoryView_.Columns_.ColumnInfo_[i].Offset_,
                    Location_.Y
                    );
            }

            for (int i = 0; i < NumColumns_ - 1; i++)
            {
                Fields_.PtsBars_[i] = new PointF((Fields_.FieldLocations_[i + 1].X) - (WidthPenLine_), Fields_.FieldLocations_[i + 1].Y);
            }
        }
        //**************************************************************************************
        public class ObjectRowPoints
        {
            /// <summary>
            /// Points without the Norm suffix are unscrolled results from the PreCompute methods.
            /// The name column's Norm counterparts are scrolled copies, written while drawing and
            /// read by the click tests.
            /// </summary>
            public PointF ptPMFrame_ = new Point(0, 0);
            public PointF ptNameSym_ = new PointF();
            public PointF ptNameSymBorder_ = new PointF();

            public PointF ptNameSymNorm_ = new PointF();
            public PointF ptNameSymBorderNorm_ = new PointF();

            /// <summary>
            /// Indent segments stored as consecutive start/end pairs and rebuilt by
            /// PreComputeIndentPoints.
            /// </summary>
            public List<PointF> lstPtsIndent_ = new List<PointF>();

            public PointF ptName_ = new PointF();
            public PointF ptNameNorm_ = new PointF();

            public PointF ptNameIdentifier_ = new PointF();
            public PointF ptNameIdentifierNorm_ = new PointF();

            public PointF ptPMFrameNorm_ = new PointF();


            public PointF ptType_ = new PointF();
            public PointF ptTypeNorm_ = new PointF();

            public PointF ptAddress_ = new PointF();
            public PointF ptAddressNorm_ = new PointF();

            public PointF ptValue_ = new PointF();
            public PointF ptValueNorm_ = new PointF();

            public PointF ptUpField_ = new PointF();
            public PointF ptDownField_ = new PointF();

            public PointF ptMouseOver_ = new PointF();
        }
        //**************************************************************************************
        public class ObjectRowIs
        {
            /// <summary>
            /// PreDraw and DrawColumns both reassign IsVectorPoint_, so it holds the value from the
            /// last layout or paint.
            /// </summary>
            public bool IsVectorPoint_ = false;
            public bool IsDynamicMemory_ = false;
            public bool IsMemoryLeak_ = false;
            public bool IsVerticalString_ = false;
            public bool IsAscii_ = false;
            public bool IsOverCollapse_ = false;
            /// <summary>
            /// IsOverClose_ and IsOverCollapse_ give the title-bar buttons their hover look.
            /// </summary>
            public bool IsOverClose_ = false;
            /// <summary>
            /// Set through SetClick so that ClickSet_ stays in step; the constructor clears it.
            /// </summary>
            public bool IsClicked_ = false;
            public bool IsHighlighted_ = false;
            /// <summary>
            /// Turns on the change highlights for name, address and value, and selects the active
            /// arrow colour.
            /// </summary>
            public bool IsChanged_ = false;

            public bool IsEven_ = false;
            public bool IsLastIndent_ = false;
            public bool IsMouseOver_ = false;
            public bool IsMouseOverLP_ = false; // LP is for Landing Pad or Level pointer. 
            public bool IsStringHead_ = false;
            public bool IsStringTail_ = false;
            public bool IsLButtonDown_ = false;
            /// <summary>
            /// IsTop_ and IsBottom_ select the vertical border-style plane; with both set, the row
            /// uses the same plane as horizontal rows.
            /// </summary>
            public bool IsTop_ = false;
            public bool IsBottom_ = false;
            public bool IsHeaderBar_ = false;
            public bool IsTitleBar_ = false;

            public bool IsHorizontal_ = false;
            public bool IsOver_ = false;
            /// <summary>
            /// Shows the hover border behind the name symbol and gives it its mouse-over look.
            /// </summary>
            public bool IsOverSymbol_ = false;
            public bool IsCtrlPressed_ = false;

            public bool IsFixed_ = false;

            public bool IsPointerTarget_ = false;  // for fields or for object rows.
            /// <summary>
            /// Active targets get the address highlight and black address text.
            /// </summary>
            public bool IsActiveTarget_ = false;

            public bool IsPointerSrc_ = false;
            public bool IsOnExecutingLine_ = false;

            public bool IsOpen_ = false; // needed for OverlapPixelCheck().
        }
    }
}
