/*
 * Paints a glossy button shape onto a caller-supplied Graphics and holds colour presets for such
 * buttons. VistaButton.DrawGraphicsPathVista builds a rounded-rectangle or circle path through its
 * ShapeTools and clips to a path one pixel larger. It then layers, in order, a black fill, an
 * optional hover glow, an optional centred triangle, a white gloss gradient and a black outline.
 * VistaButtonColorThemes fills three ColorThemeComponents objects in its constructor, and
 * ColorThemeComponents is a plain set of colours, one per button state, with no behaviour.
 */
using System.Windows.Forms;
using System.Drawing;
using System.Drawing.Imaging;
using System.Drawing.Printing;
using System.Drawing.Drawing2D;

namespace MeltaDex
{
    public class VistaButton
    {
        #region Members

        /// <summary>
        /// Default property set held by the instance; DrawGraphicsPathVista reads its settings from
        /// its VBP argument, not from this field, so callers pass whichever props they want
        /// painted.
        /// </summary>
        public VistaButtonProps VistaProps_ = new VistaButtonProps();

        /// <summary>
        /// Shared helpers: DrawTool_ supplies the glow, the triangle fill and GlossBlend_, and
        /// ShapeTool_ builds the button and triangle paths.
        /// </summary>
        public DrawingTools DrawTool_ = new DrawingTools();
        public ShapeTools ShapeTool_ = new ShapeTools();

        #endregion

        #region Constuctor
        public VistaButton()
        {
        }


        #endregion

        #region Draw Vista Button
        /// <summary>
        /// Draws into the caller's Graphics, ends with ResetClip and leaves SmoothingMode at
        /// HighQuality. For ROUNDEDRECT, VBP.RoundArray_ must hold at least four values, because
        /// indexes 0 to 3 are read.
        /// </summary>
        public void DrawGraphicsPathVista(
                                                    ref Graphics g,
                                                    RectangleF rectVista,
                                                    VistaButtonProps VBP
            )
        {
            // Three concentric rectangles, inset by 2, inset by 1 and outset by 1 pixel per side;
            // a negative Inflate shrinks every side, so a 40x20 rectangle becomes 36x16, 38x18 and
            // 42x22.
            RectangleF rectVistaOutline = rectVista;
            rectVistaOutline.Inflate(-2, -2);

            RectangleF rectVistaOutline1 = rectVista;
            rectVistaOutline1.Inflate(-1, -1);

            RectangleF rectVistaOutline2 = rectVista;
            rectVistaOutline2.Inflate(1, 1);

            // Glow area starts 2 pixels above the vertical middle and reaches 5 pixels past each
            // side, so a 40x20 rectangle at (0,0) gives (-5, 8, 50, 20); whatever falls outside
            // the shape is trimmed by the clip below.
            RectangleF rectVistaBackToBack = rectVista;
            rectVistaBackToBack.Y += rectVistaBackToBack.Height / 2;
            rectVistaBackToBack.Y -= 2;
            rectVistaBackToBack.Width += 10;
            rectVistaBackToBack.X -= 5;

            RectangleF rectTemp = new RectangleF();
            float[] RoundArray = VBP.RoundArray_;

            g.SmoothingMode = SmoothingMode.HighQuality;
            Color clrBackBegin = Color.FromArgb(130, 250, 250, 250);
            Color clrBackEnd = Color.FromArgb(10, 250, 250, 250);
            Color clrMouseOver = Color.FromArgb(200, 163, 207, 253);
            Color clrMouseOverEnd = Color.FromArgb(0, 250, 250, 250);

            // Both paths start empty, so a ButtonShape other than the two handled cases leaves
            // them empty, the clip then admits nothing and the calls below paint nothing.
            GraphicsPath GP = new GraphicsPath();
            GraphicsPath GPBackMostInvisible = new GraphicsPath();
            GraphicsPath GPmiddleInvisible = new GraphicsPath();
            GraphicsPath GPFrontMostInvisible = new GraphicsPath();
            switch (VBP.ButtonShape_)
            {
                case ButtonShape.ROUNDEDRECT:
                    {
                        GP = ShapeTool_.RoundingRect(rectVista, RoundArray[0], RoundArray[1], RoundArray[2], RoundArray[3]);
                        ShapeTool_.RoundingRect(rectVistaOutline1, RoundArray[0] - 1, RoundArray[1] - 1, RoundArray[2] - 1, RoundArray[3] - 1);
                        ShapeTool_.RoundingRect(rectVistaOutline, RoundArray[0] - 2, RoundArray[1] - 2, RoundArray[2] - 2, RoundArray[3] - 2);
                        // The clip path uses the outset rectangle with every radius grown by 1, so
                        // the 1-pixel outline stroked on GP keeps its outer half instead of being
                        // cut at GP's edge.
                        GPFrontMostInvisible = ShapeTool_.RoundingRect(rectVistaOutline2, RoundArray[0] + 1, RoundArray[1] + 1, RoundArray[2] + 1, RoundArray[3] + 1);

                        break;
                    }
                case ButtonShape.CIRCLE:
                    {
                        GP = ShapeTool_.CreateCircle(rectVista);
                        ShapeTool_.CreateCircle(rectVistaOutline1);
                        ShapeTool_.CreateCircle(rectVistaOutline);
                        GPFrontMostInvisible = ShapeTool_.CreateCircle(rectVistaOutline2);

                        break;
                    }
                default:
                    break;

            }

            // Everything up to ResetClip is confined to the slightly enlarged shape, which is what
            // trims the oversized glow rectangle. Black goes down first so the translucent glow,
            // triangle and gloss layered on top show against a dark base.
            g.SetClip(GPFrontMostInvisible);
            g.FillPath(new SolidBrush(Color.Black), GP);
            if (VBP.IsMouseOver_)
            {
                DrawTool_.DrawGlow(g, rectVistaBackToBack, clrMouseOverEnd, clrMouseOver, Point.Empty);
            }
            float newWidth;
            GraphicsPath GPTriangle;
            // The triangle fits a square whose side is half the inset rectangle's height, centred
            // in it; the offsets are computed before Height and Width are overwritten. For an
            // inset rectangle (2, 2, 20, 16): side 8, X = 2 + (20 - 8) / 2 = 8, Y = 2 + (16 - 8) /
            // 2 = 6.
            if (VBP.IsDrawTriangle_)
            {
                rectTemp = rectVistaOutline;
                newWidth = rectTemp.Height * .50F;
                rectTemp.Y += (rectTemp.Height - newWidth) / 2;
                rectTemp.X += (rectTemp.Width - newWidth) / 2;
                rectTemp.Height = newWidth;
                rectTemp.Width = newWidth;
                GPTriangle = ShapeTool_.CreateTriangle(rectTemp, VBP.ArrowDirection_);
                DrawTool_.DrawTriangle(ref g, GPTriangle, DrawAction.FILLDRAW, Color.LightYellow, Color.Gold);
            }
            // Gloss runs vertically over the full button rectangle from white at alpha 130 to
            // alpha 10, shaped by GlossBlend_; it is painted after the triangle, so the sheen
            // covers the triangle too.
            LinearGradientBrush LGBFront = new LinearGradientBrush(rectVista, clrBackBegin, clrBackEnd, LinearGradientMode.Vertical);
            LGBFront.Blend = DrawTool_.GlossBlend_;
            g.FillPath(LGBFront, GP);

            g.DrawPath(new Pen(Color.Black, 1F), GP);

            g.ResetClip();
        }
        #endregion


    }



    /// <summary>
    /// Three ready-made colour sets, filled once by the constructor. Three-argument FromArgb
    /// colours are opaque, and in four-argument calls the first number is alpha. Any field a preset
    /// never assigns keeps the default Color value.
    /// </summary>
    public class VistaButtonColorThemes
    {
        public ColorThemeComponents VistaButtonAlpha_ = new ColorThemeComponents();
        public ColorThemeComponents VistaButtonLPArrow_ = new ColorThemeComponents();
        public ColorThemeComponents VistaButtonAlpha2_ = new ColorThemeComponents();

        public VistaButtonColorThemes()
        {
            InitializeThemes();
        }

        private void InitializeThemes()
        {
            #region VistaButtonAlpha_
            VistaButtonAlpha_.BackColor_ = Color.FromArgb(120, 120, 120, 120);
            VistaButtonAlpha_.BackColorMouseOver_ = Color.FromArgb(200, 20, 10);
            VistaButtonAlpha_.BackColorMouseOverOutline_ = Color.FromArgb(90, 6, 0);
            VistaButtonAlpha_.BackColorPressed_ = Color.FromArgb(88, 27, 24);
            VistaButtonAlpha_.BackColorPressedMouseOver_ = Color.FromArgb(88, 27, 24);
            VistaButtonAlpha_.BackColorOutline_ = Color.FromArgb(40, 0, 0, 0);

            VistaButtonAlpha_.ForeColor_ = Color.White;
            VistaButtonAlpha_.ForeColorMouseOver_ = Color.White;
            VistaButtonAlpha_.ForeColorPressed_ = Color.Empty;
            VistaButtonAlpha_.ForeColorPressedMouseOver_ = Color.Empty;
            VistaButtonAlpha_.ForeColorOutline_ = Color.White;
            #endregion
            #region VistaButtonAlpha2
            VistaButtonAlpha2_.BackColor_ = Color.FromArgb(120, 180, 180, 180);
            VistaButtonAlpha2_.BackColorMouseOver_ = Color.FromArgb(120, 180, 180, 180);
            VistaButtonAlpha2_.BackColorMouseOverOutline_ = Color.FromArgb(40, 0, 0, 0);
            VistaButtonAlpha2_.BackColorPressed_ = Color.FromArgb(80, 20, 20, 20);
            VistaButtonAlpha2_.BackColorPressedMouseOver_ = Color.FromArgb(80, 20, 20, 20);
            VistaButtonAlpha2_.BackColorOutline_ = Color.FromArgb(40, 0, 0, 0);

            VistaButtonAlpha2_.ForeColor_ = Color.White;
            VistaButtonAlpha2_.ForeColorMouseOver_ = Color.White;
            VistaButtonAlpha2_.ForeColorPressed_ = Color.Empty;
            VistaButtonAlpha2_.ForeColorPressedMouseOver_ = Color.Empty;
            VistaButtonAlpha2_.ForeColorOutline_ = Color.White;
            #endregion
            #region VistaButtonLPArrow_
            VistaButtonLPArrow_.BackColor_ = Color.FromArgb(180, 120, 120, 120);
            VistaButtonLPArrow_.BackColorMouseOver_ = Color.FromArgb(27, 141, 61);
            VistaButtonLPArrow_.BackColorMouseOverOutline_ = Color.FromArgb(11, 53, 23);
            VistaButtonLPArrow_.BackColorOutline_ = Color.Empty;
            VistaButtonLPArrow_.BackColorPressed_ = Color.FromArgb(255, 80, 80, 80);
            VistaButtonLPArrow_.BackColorPressedMouseOver_ = Color.FromArgb(200, 20, 10);
            VistaButtonLPArrow_.BackColorPressedMouseOverOutline_ = Color.FromArgb(90, 6, 0);
            VistaButtonLPArrow_.BackColorPressedMouseOverLButtonDown_ = Color.FromArgb(255, 60, 60, 60);
            VistaButtonLPArrow_.BackColorPressedMouseOverLButtonDownOutline_ = Color.FromArgb(30, 30, 30);
            VistaButtonLPArrow_.ForeColor_ = Color.White;
            VistaButtonLPArrow_.ForeColorMouseOver_ = Color.FromArgb(155, 82, 134, 220);
            VistaButtonLPArrow_.ForeColorOutline_ = Color.White;
            VistaButtonLPArrow_.ForeColorMouseOverOutline_ = Color.FromArgb(155, 27, 67, 133);
            VistaButtonLPArrow_.ForeColorOutlinePressed_ = Color.White;
            VistaButtonLPArrow_.ForeColorPressed_ = Color.White;
            VistaButtonLPArrow_.ForeColorPressedMouseOver_ = Color.White;
            #endregion
        }
    }

    /// <summary>
    /// Holds one colour per button state and element, split into back and fore colours; the class
    /// only stores them, and callers decide which field applies to which state.
    /// </summary>
    public class ColorThemeComponents
    {
        public Color BackColor_;
        public Color BackColorPressed_;
        public Color BackColorMouseOver_;
        public Color BackColorMouseOverOutline_;
        public Color BackColorPressedMouseOver_;
        public Color BackColorPressedMouseOverOutline_;
        public Color BackColorOutline_;
        public Color BackColorOutlinePressed_;
        public Color BackColorPressedMouseOverLButtonDown_;
        public Color BackColorPressedMouseOverLButtonDownOutline_;
        public Color ForeColor_;
        public Color ForeColorPressed_;
        public Color ForeColorMouseOver_;
        public Color ForeColorMouseOverOutline_;
        public Color ForeColorPressedMouseOver_;
        public Color ForeColorPressedMouseOverOutline_;
        public Color ForeColorOutline_;
        public Color ForeColorOutlinePressed_;
        public Color ForeColorPressedMouseOverLButtonDown_;

        public ColorThemeComponents()
        {
        }
    }


}
