/*
 * Paints buttons and button images with GDI+. DrawGraphicsPathVista draws a themed button onto a
 * caller's Graphics: a fill, an optional icon, a top gloss and an outline, all clipped to a
 * slightly enlarged copy of the button shape. The close, expand and collapse methods each build a
 * new bitmap from two nested rounded rectangles and a white symbol, and return it. The RR_
 * instance is shared: RR_.RoundedRect fills RR_.boolAryRRRR_ and RR_.RoundedRectPath_, which
 * DrawRoundedRects then reads, so each RoundedRect call has to come right before its
 * DrawRoundedRects call. The constructor must build the blend fields first, because the gloss and
 * tab fills read them.
 */
using System;
using System.Windows.Forms;
using System.Drawing;

using System.Drawing.Drawing2D;
namespace MeltaDex
{
    /// <summary>
    /// Holds the precomputed gradient blends and the shape helpers that all drawing methods share;
    /// one instance is not tied to any single control.
    /// </summary>
    public class DrawingTools
    {

        /// <summary>
        /// Used only by the GLOSS case of DrawRoundedRects; set by InitializeGlossBlend from
        /// GlossBlend().
        /// </summary>
        public Blend GlossBlend_;
        /// <summary>
        /// Shapes the vertical gloss in DrawGraphicsPathVista; its factors reach 1 at position 0.5,
        /// so the gloss fades out over the top half of the button.
        /// </summary>
        public Blend GlossBlend2_;
        /// <summary>
        /// Interpolation colors for the TREESHADOW fill; for a PathGradientBrush, position 0 is the
        /// path edge and 1 is the center.
        /// </summary>
        public ColorBlend TreeShadowBlend_;

        /// <summary>
        /// Holds the same factors and positions that TabBlendVert() returns, built once for the
        /// TABBLENDVERT case.
        /// </summary>
        public Blend VerticalTabBlend_;

        public ShapeTools ShapeTool_ = new ShapeTools();


        /// <summary>
        /// Shared mutable state: RoundedRect stores the rounding flags and path here, and
        /// DrawRoundedRects reads that path. Calls on one instance from more than one thread would
        /// mix up those values.
        /// </summary>
        public RoundRect RR_ = new RoundRect();




        /// <summary>
        /// All three initializers must run before any drawing method that uses the blend fields;
        /// without them the brushes would be given null blends.
        /// </summary>
        public DrawingTools()
        {
            InitializeGlossBlend();
            InitializeTreeShadowBlend();
            InitializeVerticalTabBlend();
        }

        /// <summary>
        /// Draws in a fixed order: clip, background fill, icon, gloss, outline, then restore the
        /// clip. Each later layer paints over the earlier ones, so changing the order changes what
        /// shows. VBP.RoundArray_ must hold at least four radii when the shape is ROUNDEDRECT. A
        /// ButtonShape other than ROUNDEDRECT or CIRCLE leaves the paths empty, so nothing visible
        /// is drawn.
        /// </summary>
        public  void DrawGraphicsPathVista(ref Graphics g, RectangleF rectVista, VistaButtonProps VBP, Color clrBackOverride)
        {
            RectangleF rectVista_Back = rectVista;
            RectangleF rectVista_BackFill = rectVista;

            RectangleF rectVista_InnerBorder = rectVista;

            RectangleF rectVista_GlossPerimeter = rectVista;

            float[] rArray = VBP.RoundArray_;

            g.SmoothingMode = SmoothingMode.HighQuality;
            Color clrGlossTop = Color.FromArgb(255, 250, 250, 250);
            Color clrGlossMid = Color.FromArgb(10, 250, 250, 250);

            // Any override other than Color.Empty wins. Otherwise the first true state wins, in
            // this order: left button down, then pressed with mouse over, then pressed, then mouse
            // over, then the default. For example, with IsPressed_ true and both IsMouseOver_ and
            // IsLButtonDown_ false, the result is BackColorPressed_.
            Color clrBack = clrBackOverride != Color.Empty ?
                            clrBackOverride :
                            (VBP.IsLButtonDown_ ? VBP.ColorTheme_.BackColorPressedMouseOverLButtonDown_ :
                             VBP.IsMouseOver_ && VBP.IsPressed_ ? VBP.ColorTheme_.BackColorPressedMouseOver_ :
                            VBP.IsPressed_ ? VBP.ColorTheme_.BackColorPressed_ :
                            VBP.IsMouseOver_ ? VBP.ColorTheme_.BackColorMouseOver_ : VBP.ColorTheme_.BackColor_);

            // Follows the same priority order as clrBack, but there is no override, so the outline
            // always follows the button state.
            Color clrInnerBorder = VBP.IsLButtonDown_ ? VBP.ColorTheme_.BackColorPressedMouseOverLButtonDownOutline_ :
                    VBP.IsMouseOver_ && VBP.IsPressed_ ? VBP.ColorTheme_.BackColorPressedMouseOverOutline_ :
                                    VBP.IsPressed_ ? VBP.ColorTheme_.BackColorOutlinePressed_ :
                                    VBP.IsMouseOver_ ? VBP.ColorTheme_.BackColorMouseOverOutline_ : VBP.ColorTheme_.BackColorOutline_;

            Color clrIcon = Color.White;
            Color clrIcon1;
            Color clrIcon2 = Color.Empty;
            Color clrIcon3 = Color.Empty;
            Color clrIcon4 = Color.Empty;




            // The glow colors clrIcon2 to clrIcon4 are only set while pressed. When not pressed
            // they stay Color.Empty, so the CIRCLE icon gets Empty colors, and DrawCircleWithGlow
            // then skips its outline.
            if (VBP.IsPressed_)
            {
                clrIcon1 = VBP.IsMouseOver_ ? VBP.ColorTheme_.ForeColor_ : VBP.ColorTheme_.ForeColor_;
                clrIcon = VBP.IsMouseOver_ ? VBP.ColorTheme_.ForeColorOutline_ : VBP.ColorTheme_.ForeColorOutline_;


                clrIcon2 = VBP.IsMouseOver_ ? Color.Maroon : Color.FromArgb(255, 20, 2, 0);
                clrIcon4 = VBP.IsMouseOver_ ? Color.FromArgb(255, 240, 240, 240) : Color.FromArgb(255, 100, 100, 100);
                clrIcon3 = VBP.IsMouseOver_ ? Color.Red : Color.FromArgb(255, 92, 0, 11);
               
            }
            else
            {
                clrIcon1 = VBP.IsMouseOver_ ? VBP.ColorTheme_.ForeColor_ : VBP.ColorTheme_.ForeColor_;
                clrIcon = VBP.IsMouseOver_ ? VBP.ColorTheme_.ForeColorOutline_ : VBP.ColorTheme_.ForeColorOutline_;
            }


            // Each shape rectangle is offset from the button rectangle by a pixel or two. The back
            // fill grows by 1 on every side, so the clip path from it is 2 px larger than the
            // button, and antialiased edges of the outline are not cut off.
            rectVista_InnerBorder.Inflate(-2, -2);
            rectVista_Back.Inflate(-1, -1);
            rectVista_BackFill.Inflate(1, 1);

            rectVista_GlossPerimeter.Y += rectVista_GlossPerimeter.Height / 2f;
            rectVista_GlossPerimeter.Y -= 2;
            rectVista_GlossPerimeter.Width += 10;
            rectVista_GlossPerimeter.X -= 5;


            GraphicsPath gp = new GraphicsPath();
            GraphicsPath gp1 = new GraphicsPath();
            GraphicsPath gp3 = new GraphicsPath();

            // The radii are adjusted by the same amount as each rectangle's inflate (-1, -2, +1),
            // so the nested corners stay parallel. For example, radii of 5 give 4 for the back
            // path and 6 for the fill path.
            switch (VBP.ButtonShape_)
            {
                case ButtonShape.ROUNDEDRECT:

                    gp = ShapeTool_.RoundingRect(rectVista, rArray[0], rArray[1], rArray[2], rArray[3]);
                    gp1 = ShapeTool_.RoundingRect(rectVista_Back, rArray[0] - 1, rArray[1] - 1, rArray[2] - 1, rArray[3] - 1);
                    ShapeTool_.RoundingRect(rectVista_InnerBorder, rArray[0] - 2, rArray[1] - 2, rArray[2] - 2, rArray[3] - 2);
                    gp3 = ShapeTool_.RoundingRect(rectVista_BackFill, rArray[0] + 1, rArray[1] + 1, rArray[2] + 1, rArray[3] + 1);

                    break;

                case ButtonShape.CIRCLE:

                    gp = ShapeTool_.CreateCircle(rectVista);
                    gp1 = ShapeTool_.CreateCircle(rectVista_Back);
                    ShapeTool_.CreateCircle(rectVista_InnerBorder);
                    gp3 = ShapeTool_.CreateCircle(rectVista_BackFill);

                    break;
            }

            // Keeps the caller's clip region so it can be put back at the end; the drawing below
            // must not leave the Graphics with the button's clip.
            Region rgn = g.Clip;

            // Limits every later fill and stroke to the enlarged button shape, so the gloss and
            // icons can't spill outside the button.
            g.SetClip(gp3);




            g.FillPath(new SolidBrush(clrBack), gp);




            #region draw small arrow
            //Draw a side arrow
            if (VBP.IconShape_ == IconShape.TRIANGLE)
            {
                RectangleF rectCircleIcon = rectVista_InnerBorder;
                // The icon is a square 60% of the inner border height, centered in it. For
                // example, a 40x20 button at (0,0) gives an inner rect of (2,2,36,16): side 9.6, Y
                // = 2 + 3.2 = 5.2, X = 2 + 13.2 = 15.2.
                float iconSide = rectCircleIcon.Height * 0.6f;
                rectCircleIcon.Y += (rectCircleIcon.Height - iconSide) / 2f;
                rectCircleIcon.X += (rectCircleIcon.Width - iconSide) / 2f;
                rectCircleIcon.Height = iconSide;
                rectCircleIcon.Width = iconSide;

                GraphicsPath gpTriangle = ShapeTool_.CreateTriangle(rectCircleIcon, VBP.ArrowDirection_);
                DrawTriangle(ref g, gpTriangle, DrawAction.FILLDRAW, clrIcon1, clrIcon);
            }
            #endregion
            #region draw circle
            else if (VBP.IconShape_ == IconShape.CIRCLE)
            {
                // Uses the same centering as the triangle icon. The gradient center is set 2.5 px
                // up and left of the icon's corner, so the light spot sits toward the top-left.
                RectangleF rectCircleIcon = rectVista_InnerBorder;
                float iconSide = rectCircleIcon.Height * 0.6f;
                rectCircleIcon.Y += (rectCircleIcon.Height - iconSide) / 2f;
                rectCircleIcon.X += (rectCircleIcon.Width - iconSide) / 2f;
                rectCircleIcon.Height = iconSide;
                rectCircleIcon.Width = iconSide;

                GraphicsPath gpCircle = new GraphicsPath();
                gpCircle.AddEllipse(rectCircleIcon);
                DrawCircleWithGlow(ref g, gpCircle, clrIcon2, clrIcon3, clrIcon4, new PointF(rectCircleIcon.X - 2.5f, rectCircleIcon.Y - 2.5f));

            }
            #endregion

                #region draw X
            else if (VBP.IconShape_ == IconShape.X)
            {
                // Centers a box 8 px wide on the whole button, not the inner border. For a 40x20
                // button at (0,0) the origin is (16,6).
                PointF ptOriginX = new PointF((rectVista.Width - 8) / 2f + rectVista.X, (rectVista.Height - 8) / 2f + rectVista.Y);
                GraphicsPath gpX = ShapeTool_.CloseButtonOutset_X(ptOriginX, 2, 4);
                g.FillPath(new SolidBrush(Color.White), gpX);
            }
            #endregion
            #region draw ">"
            else if (VBP.IconShape_ == IconShape.ARROW)
            {
                // The arrow fills the button less 3 px at each side and 4 px at top and bottom, so
                // it scales with the button and is not a fixed-size icon.
                RectangleF rectTri = rectVista;
                rectTri.Inflate(-3, -4);

                GraphicsPath gpTriangle = ShapeTool_.Arrow(ShapeDirection.RIGHT, rectTri);
                DrawTriangle(ref g, gpTriangle, DrawAction.FILLDRAW, clrIcon1, clrIcon);
            }
            #endregion


            // draw the gloss part
            LinearGradientBrush lgb2 = new LinearGradientBrush(rectVista_Back, clrGlossTop, clrGlossMid, LinearGradientMode.Vertical);
            // The gloss is drawn after the icon, so its near-white top layer also lightens the
            // icon.
            lgb2.Blend = GlossBlend2_;
            g.FillPath(lgb2, gp1);


            // draw the border
            g.DrawPath(new Pen(clrInnerBorder, 1), gp);

            // ResetClip followed by Replace puts back the region saved before drawing. It is the
            // same as setting the saved region directly, but it also makes sure nothing of the
            // button clip is kept.
            g.ResetClip();
            g.SetClip(rgn, CombineMode.Replace);


        }


        /// <summary>
        /// Fills an ellipse with a radial gradient: clrHighAlpha at the center fading to
        /// clrLowAlpha at the edge. The path and brush are disposed on exit.
        /// </summary>
        public void DrawGlow(Graphics g, RectangleF rectEll, Color clrLowAlpha, Color clrHighAlpha, PointF ptCenterColor)
        {
            using (GraphicsPath gpRadial = new GraphicsPath())
            {
                gpRadial.AddEllipse(rectEll.X, rectEll.Y, rectEll.Width, rectEll.Height);

                using (PathGradientBrush pthGrBrush = new PathGradientBrush(gpRadial))
                {
                    // PointF.Empty (0,0) keeps the brush's default center, the middle of the
                    // ellipse. So a glow whose center really lies at the origin can't be asked
                    // for.
                    if (ptCenterColor != PointF.Empty) { pthGrBrush.CenterPoint = ptCenterColor; }
                    pthGrBrush.CenterColor = clrHighAlpha;

                    pthGrBrush.SurroundColors = new Color[] { clrLowAlpha };
                    g.FillPath(pthGrBrush, gpRadial);
                }
            }

        }

        /// <summary>
        /// Any DrawAction that is not DRAW, FILL or FILLDRAW draws nothing here, including
        /// FILLDRAWGP; use the overload with GraphicsBrushParams for that.
        /// </summary>
        public void DrawTriangle(ref Graphics g, GraphicsPath gpTri, DrawAction da, Color clrFill, Color clrDraw)
        {
            switch (da)
            {
                case DrawAction.DRAW:

                    g.DrawPath(new Pen(clrDraw, 1), gpTri);
                    break;


                case DrawAction.FILL:

                    g.FillPath(new SolidBrush(clrFill), gpTri);
                    break;

                case DrawAction.FILLDRAW:

                    g.FillPath(new SolidBrush(clrFill), gpTri);
                    g.DrawPath(new Pen(clrDraw, 1), gpTri);
                    break;
            }
        }

        /// <summary>
        /// The first three cases match the shorter overload; gbparams is read only by FILLDRAWGP.
        /// </summary>
        public void DrawTriangle(ref Graphics g, GraphicsPath gpTri, DrawAction da, Color clrFill, Color clrDraw, GraphicsBrushParams gbparams)
        {
            switch (da)
            {
                case DrawAction.DRAW:

                    g.DrawPath(new Pen(clrDraw, 1), gpTri);
                    break;


                case DrawAction.FILL:

                    g.FillPath(new SolidBrush(clrFill), gpTri);
                    break;

                case DrawAction.FILLDRAW:

                    g.FillPath(new SolidBrush(clrFill), gpTri);
                    g.DrawPath(new Pen(clrDraw, 1), gpTri);
                    break;

                // Fills with a path gradient from gbparams, then strokes with its DrawPathColor_.
                // SurroundColor_ must not be empty and must not hold more colors than the path has
                // points, or GDI+ rejects it.
                case DrawAction.FILLDRAWGP:

                    PathGradientBrush pthGrBrushT = new PathGradientBrush(gpTri);
                    pthGrBrushT.CenterPoint = gbparams.ptCenter_;
                    pthGrBrushT.CenterColor = gbparams.CenterColor_;

                    Color[] clrAry = gbparams.SurroundColor_;

                    pthGrBrushT.SurroundColors = clrAry;
                    g.FillPath(pthGrBrushT, gpTri);
                    g.DrawPath(new Pen(gbparams.DrawPathColor_, 1), gpTri); // light draw on top

                    break;
            }
        }


        /// <summary>
        /// Paints a warning badge: a WhiteSmoke-to-amber fill with its center at 4 px in from the
        /// rect corner, a 1.5 px dark outline, and a "!" in 8-point Arial offset (5,1) from the
        /// corner. It also sets the caller's SmoothingMode to HighQuality and leaves it that way.
        /// </summary>
        public void DrawRoundedTriangle(ref Graphics g, GraphicsPath gpRoundTri, RectangleF rectTri)
        {
            PathGradientBrush pthGrBrushT = new PathGradientBrush(gpRoundTri);
            pthGrBrushT.CenterColor = Color.WhiteSmoke;
            pthGrBrushT.SurroundColors = new Color[] { Color.FromArgb(255, 223, 156, 0) };
            pthGrBrushT.CenterPoint = new PointF(rectTri.X + 4, rectTri.Y + 4);
            g.SmoothingMode = SmoothingMode.HighQuality;
            g.FillPath(pthGrBrushT, gpRoundTri);
            g.DrawPath(new Pen(Color.FromArgb(53, 37, 0), 1.5f), gpRoundTri);


            Font f = new Font("Arial", 8.0F);
            g.DrawString("!", f, new SolidBrush(Color.Black), new PointF(rectTri.X + 5, rectTri.Y + 1));
        }

        /// <summary>
        /// Same as the overload above, but with a 5-point glyph at offset (3.5,1), for smaller
        /// triangles; the bool is never read.
        /// </summary>
        public void DrawRoundedTriangle(ref Graphics g, GraphicsPath gpRoundTri, RectangleF rectTri, bool test)
        {
            PathGradientBrush pthGrBrushT = new PathGradientBrush(gpRoundTri);
            pthGrBrushT.CenterColor = Color.WhiteSmoke;
            pthGrBrushT.SurroundColors = new Color[] { Color.FromArgb(255, 223, 156, 0) };
            pthGrBrushT.CenterPoint = new PointF(rectTri.X + 4, rectTri.Y + 4);
            g.SmoothingMode = SmoothingMode.HighQuality;
            g.FillPath(pthGrBrushT, gpRoundTri);
            g.DrawPath(new Pen(Color.FromArgb(53, 37, 0), 1.5f), gpRoundTri);


            Font f = new Font("Arial", 5.0F);
            g.DrawString("!", f, new SolidBrush(Color.Black), new PointF(rectTri.X + 3.5f, rectTri.Y + 1));
        }



        /// <summary>
        /// clrGlow is the center color and clrDark the edge color. ptCenterColor is used as it is,
        /// so (0,0) really puts the center at the origin, unlike in DrawGlow.
        /// </summary>
        public void DrawCircleWithGlow(ref Graphics g, GraphicsPath gpCircle, Color clrOutline, Color clrDark, Color clrGlow, PointF ptCenterColor)
        {
            PathGradientBrush pthGrBrushT = new PathGradientBrush(gpCircle);
            pthGrBrushT.CenterColor = clrGlow;
            pthGrBrushT.SurroundColors = new Color[] { clrDark };
            pthGrBrushT.CenterPoint = ptCenterColor;
            g.SmoothingMode = SmoothingMode.HighQuality;
            g.FillPath(pthGrBrushT, gpCircle);
            // Passing Color.Empty as the outline draws only the gradient fill.
            if (clrOutline != Color.Empty) { g.DrawPath(new Pen(clrOutline, 1), gpCircle); }

        }

        /// <summary>
        /// Returns a new bitmap the size of szeButtonClose that the caller owns. ptButOrigin is in
        /// bitmap coordinates, so an origin of (0,0) fills the image. IsOver only brightens the red
        /// of the inner gradient.
        /// </summary>
        public Image DrawCloseButton(PointF ptButOrigin, SizeF szeButtonClose, float SymXDepth, float SymXOff, bool IsOver)
        {
            Size siz = ShapeTool_.SizeFToSize(szeButtonClose);
            Image img = new Bitmap(siz.Width, siz.Height);
            Graphics g1 = Graphics.FromImage(img);

            g1.SmoothingMode = SmoothingMode.HighQuality;

            Color[] outer = new Color[] { Color.FromArgb(255, 25, 25, 25) };
            Color clr = IsOver ? Color.FromArgb(255, 205, 70, 70) : Color.FromArgb(255, 205, 25, 25);
            Color[] innerx = new Color[] { clr, Color.WhiteSmoke };


            // The inner face starts half a pixel in and is 1 px smaller, so the outer 1 px outline
            // stays visible around it.
            PointF ptOrigin = new PointF(ptButOrigin.X + .5f, ptButOrigin.Y + .5f);
            SizeF szeInner = new SizeF(szeButtonClose.Width - 1, szeButtonClose.Height - 1);
            // Puts the symbol's corner so that a symbol of width 2*SymXOff is centered, rounding
            // down to whole pixels. For a 16 px button with SymXOff 2: inner width 15, (15 - 4)/2
            // = 5.5, truncated to 5, so the corner is at origin + 0.5 + 5.
            float offsetsym = (szeInner.Width - 2 * SymXOff) / 2f;
            PointF ptCenterSym = new PointF(ptOrigin.X + (int)offsetsym, ptOrigin.Y + (int)offsetsym);


            // The outer pass uses RoundRectType.NONE, which matches no fill case in
            // DrawRoundedRects, so only the dark outline is stroked.
            RR_.RoundedRect(new RectangleF(ptButOrigin, szeButtonClose), 2, 2, 2, 2);
            DrawRoundedRects(ref g1, new RectangleF(ptButOrigin, szeButtonClose), 1f, 2, RR_.boolAryRRRR_, outer, 0, RoundRectType.NONE, SmoothingMode.HighQuality, LinearGradientMode.Vertical);

            RR_.RoundedRect(new RectangleF(ptOrigin, szeInner), 2, 2, 2, 2);
            DrawRoundedRects(ref g1, new RectangleF(ptOrigin, szeInner), 1f, 2, RR_.boolAryRRRR_, innerx, 0, RoundRectType.FILLGRAD, SmoothingMode.HighQuality, LinearGradientMode.Vertical);

            GraphicsPath gp = ShapeTool_.CloseButtonOutset_X(ptCenterSym, SymXDepth, SymXOff);
            g1.FillPath(new SolidBrush(Color.White), gp);

            return img;
        }

        //[obsolete] method has hard coded values
        public Image DrawCloseButton(PointF ptButOrigin, SizeF szeButtonClose)
        {
            // Hard-codes the symbol sizes to offset 2 and depth 6, and always uses the plain red.
            // The centering below uses the depth, not the offset.
            Size siz = ShapeTool_.SizeFToSize(szeButtonClose);
            Image img = new Bitmap(siz.Width, siz.Height);
            Graphics g1 = Graphics.FromImage(img);

            g1.SmoothingMode = SmoothingMode.HighQuality;

            float sXOff = 2;
            float sXDepth = 6;

            Color[] outer = new Color[] { Color.FromArgb(255, 25, 25, 25) };
            Color[] inner = new Color[] { Color.FromArgb(255, 205, 25, 25), Color.WhiteSmoke };



            PointF ptOrigin = new PointF(ptButOrigin.X + .5f, ptButOrigin.Y + .5f);
            SizeF szeInner = new SizeF(szeButtonClose.Width - 1, szeButtonClose.Height - 1);
            // With depth 6 on a 16 px button: (15 - 12)/2 = 1.5, truncated to 1.
            float offsetsym = (szeInner.Width - 2 * sXDepth) / 2f;
            PointF ptCenterSym = new PointF(ptOrigin.X + (int)offsetsym, ptOrigin.Y + (int)offsetsym);


            RR_.RoundedRect(new RectangleF(ptButOrigin, szeButtonClose), 2, 2, 2, 2);
            DrawRoundedRects(ref g1, new RectangleF(ptButOrigin, szeButtonClose), 1f, 2, RR_.boolAryRRRR_, outer, 0, RoundRectType.NONE, SmoothingMode.HighQuality, LinearGradientMode.Vertical);

            RR_.RoundedRect(new RectangleF(ptOrigin, szeInner), 2, 2, 2, 2);
            DrawRoundedRects(ref g1, new RectangleF(ptOrigin, szeInner), 1f, 2, RR_.boolAryRRRR_, inner, 0, RoundRectType.FILLGRAD, SmoothingMode.HighQuality, LinearGradientMode.Vertical);

            GraphicsPath gp = ShapeTool_.CloseButtonOutset_X(ptCenterSym, sXOff, sXDepth);
            g1.FillPath(new SolidBrush(Color.White), gp);

            return img;
        }

        /// <summary>
        /// Builds the same frame as DrawCloseButton, with the expand symbol from
        /// ShapeTools.ExpandButtonPath in white.
        /// </summary>
        public Image DrawExpandButton(PointF ptButOrigin, SizeF szeButtonClose, float SymXDepth, float SymXOff, bool IsOver)
        {
            // The bitmap is always 20x20, whatever szeButtonClose is, so any part of a larger
            // button past 20 px is cut off at the image edge.
            Image img = new Bitmap(20, 20);
            Graphics g1 = Graphics.FromImage(img);

            g1.SmoothingMode = SmoothingMode.HighQuality;


            Color[] outer = new Color[] { Color.FromArgb(255, 25, 25, 25) };

            Color clr = IsOver ? Color.FromArgb(255, 205, 70, 70) : Color.FromArgb(255, 205, 25, 25);
            Color[] inner = new Color[] { clr, Color.WhiteSmoke };



            PointF ptOrigin = new PointF(ptButOrigin.X + .5f, ptButOrigin.Y + .5f);
            SizeF szeInner = new SizeF(szeButtonClose.Width - 1, szeButtonClose.Height - 1);
            float offsetsym = (szeInner.Width - 2 * SymXOff) / 2f;
            PointF ptCenterSym = new PointF(ptOrigin.X + (int)offsetsym, ptOrigin.Y + (int)offsetsym);


            // RoundedRect runs before each DrawRoundedRects call so the path drawn is the one
            // just built for the given rectangle.
            RR_.RoundedRect(new RectangleF(ptButOrigin, szeButtonClose), 2, 2, 2, 2);
            DrawRoundedRects(ref g1, new RectangleF(ptButOrigin, szeButtonClose), 1f, 2, RR_.boolAryRRRR_, outer, 0, RoundRectType.NONE, SmoothingMode.HighQuality, LinearGradientMode.Vertical);
            RR_.RoundedRect(new RectangleF(ptOrigin, szeInner), 2, 2, 2, 2);
            DrawRoundedRects(ref g1, new RectangleF(ptOrigin, szeInner), 1f, 2, RR_.boolAryRRRR_, inner, 0, RoundRectType.FILLGRAD, SmoothingMode.HighQuality, LinearGradientMode.Vertical);

            GraphicsPath gp = ShapeTool_.ExpandButtonPath(ptCenterSym, SymXDepth, SymXOff);
            g1.FillPath(new SolidBrush(Color.White), gp);

            return img;
        }

        /// <summary>
        /// Builds the same frame as DrawExpandButton, also on a fixed 20x20 bitmap, with the symbol
        /// from ShapeTools.CollapseButtonPath.
        /// </summary>
        public Image DrawCollapseButton(PointF ptButOrigin, SizeF szeButtonClose, float SymXDepth, float SymXOff, bool IsOver)
        {
            Image img = new Bitmap(20, 20);
            Graphics g1 = Graphics.FromImage(img);

            g1.SmoothingMode = SmoothingMode.HighQuality;


            Color[] outer = new Color[] { Color.FromArgb(255, 25, 25, 25) };
            Color clr = IsOver ? Color.FromArgb(255, 205, 70, 70) : Color.FromArgb(255, 205, 25, 25);
            Color[] inner = new Color[] { clr, Color.WhiteSmoke };



            PointF ptOrigin = new PointF(ptButOrigin.X + .5f, ptButOrigin.Y + .5f);
            SizeF szeInner = new SizeF(szeButtonClose.Width - 1, szeButtonClose.Height - 1);
            float offsetsym = (szeInner.Width - 2 * SymXOff) / 2f;
            PointF ptCenterSym = new PointF(ptOrigin.X + (int)offsetsym, ptOrigin.Y + (int)offsetsym);


            RR_.RoundedRect(new RectangleF(ptButOrigin, szeButtonClose), 2, 2, 2, 2);
            DrawRoundedRects(ref g1, new RectangleF(ptButOrigin, szeButtonClose), 1f, 2, RR_.boolAryRRRR_, outer, 0, RoundRectType.NONE, SmoothingMode.HighQuality, LinearGradientMode.Vertical);
            RR_.RoundedRect(new RectangleF(ptOrigin, szeInner), 2, 2, 2, 2);
            DrawRoundedRects(ref g1, new RectangleF(ptOrigin, szeInner), 1f, 2, RR_.boolAryRRRR_, inner, 0, RoundRectType.FILLGRAD, SmoothingMode.HighQuality, LinearGradientMode.Vertical);

            GraphicsPath gp = ShapeTool_.CollapseButtonPath(ptCenterSym, SymXDepth, SymXOff);
            g1.FillPath(new SolidBrush(Color.White), gp);

            return img;
        }

        /// <summary>
        /// depth is not read. IsOver switches between a grey look and a red look with a light
        /// center and a dark red border.
        /// </summary>
        public void DrawDeadX(ref Graphics g, RectangleF rX, GraphicsPath pthDead, float depth, bool IsOver)
        {
            PathGradientBrush pthGrBrushDead = new PathGradientBrush(pthDead);
            Color clrBorder = IsOver ? Color.FromArgb(255, 40, 0, 0) : Color.FromArgb(255, 40, 40, 40);
            Color clrSur = (IsOver ? Color.Red : Color.FromArgb(255, 150, 150, 150));
            Color clrCtr = IsOver ? Color.FromArgb(255, 230, 230, 230) : Color.FromArgb(255, 150, 150, 150);
            pthGrBrushDead.SurroundColors = new Color[] { clrSur };
            pthGrBrushDead.CenterColor = clrCtr;
            // The gradient center sits 10 px above and to the left of rX, outside the shape, so
            // the fill shades along a diagonal instead of glowing from the middle.
            pthGrBrushDead.CenterPoint = new PointF(rX.X - 10, rX.Y - 10);

            g.SmoothingMode = SmoothingMode.HighQuality;
            g.FillPath(pthGrBrushDead, pthDead);
            g.DrawPath(new Pen(clrBorder, 1.5f), pthDead);


        }

        /// <summary>
        /// GlossBlend_ and GlossBlend2_ both end up holding the blends returned by GlossBlend() and
        /// GlossBlend2().
        /// </summary>
        public void InitializeGlossBlend()
        {
            GlossBlend_ = new Blend();
            GlossBlend_ = GlossBlend();
            GlossBlend2_ = new Blend();
            GlossBlend2_ = GlossBlend2();
        }
        /// <summary>
        /// Colors and Positions must have the same length (five here) and run from 0 to 1, or GDI+
        /// throws when the blend is given to a brush. Translucent grey sits at the edge, turns blue
        /// within the outer 2.5%, and reaches near-white from 15% inward.
        /// </summary>
        public void InitializeTreeShadowBlend()
        {
            TreeShadowBlend_ = new ColorBlend();

            Color[] Colors = { 
                             Color.FromArgb(70, 70, 70, 70),
                             Color.FromArgb(70, 12, 92, 173), 
                             Color.FromArgb(70, 112, 179, 245),
                             Color.FromArgb(70, 225, 239, 253),
                             Color.FromArgb(70, 249, 252, 255)};
            // Keep each position in step with the color at the same index; adding a color without
            // a position breaks the blend.
            float[] positions = { 0.0f, .01f, .025f, .15f, 1f };

            TreeShadowBlend_.Colors = Colors;
            TreeShadowBlend_.Positions = positions;

        }

        /// <summary>
        /// Has twelve factors and twelve positions, which must stay the same length. The factors
        /// dip to 0.6 at the middle and rise to 0.8 at the bottom.
        /// </summary>
        public void InitializeVerticalTabBlend()
        {
            VerticalTabBlend_ = new Blend();

            float[] factors = { 1f, 1f, .9f, .9f, .85f, .82f, .75f, .6f, .65f, .7f, .75f, .8f };
            float[] positions = { 0.0f, 0.05f, .08f, .1f, .13f, .15f, .2f, .5f, .65f, .8f, .9f, 1f };


            VerticalTabBlend_.Factors = factors;
            VerticalTabBlend_.Positions = positions;

        }

        /// <summary>
        /// For a LinearGradientBrush, a factor is the share of the end color at that position. For
        /// example, at 0.2 the factor 0.4 means 40% end color, the lowest point, before it climbs
        /// back to all end color at the bottom.
        /// </summary>
        public Blend GlossBlend()
        {
            Blend blend = new Blend();
            float[] factors = { .8f, .75f, .7f, .65f, .6f, .5f, .4f, .5f, .65f, .75f, .9f, 1f };
            float[] positions = { 0.0f, 0.05f, .08f, .1f, .13f, .15f, .2f, .5f, .65f, .8f, .9f, 1f };


            blend.Factors = factors;
            blend.Positions = positions;
            return blend;
        }

        /// <summary>
        /// Starts as all start color (factor 0) and reaches all end color at position 0.5, then
        /// stays there. In DrawGraphicsPathVista this puts the bright part in the top half only.
        /// </summary>
        public Blend GlossBlend2()//IE8 Gloss
        {
            Blend blend = new Blend();
            float[] factors = { 0f, .025f, .65f, .75f, .95f, 1f, 1f, 1f };
            float[] positions = { 0f, .02f, .15f, .43f, .45f, .5f, .8f, 1f };


            blend.Factors = factors;
            blend.Positions = positions;
            return blend;
        }

        /// <summary>
        /// Returns a new Blend with the same values as VerticalTabBlend_, for callers that need
        /// their own copy.
        /// </summary>
        public Blend TabBlendVert()
        {
            Blend blend = new Blend();
            float[] factors = {1f, 1f, .9f, .9f, .85f, .82f, .75f, .6f, .65f, .7f, .75f, .8f };
            float[] positions = { 0.0f, 0.05f, .08f, .1f, .13f, .15f, .2f, .5f, .65f, .8f, .9f, 1f };


            blend.Factors = factors;
            blend.Positions = positions;
            return blend;
        }

        /// <summary>
        /// Has the same factors and positions as GlossBlend(); the TABBLEND case builds a new one
        /// on every call.
        /// </summary>
        public Blend CBlend1()//Vertical Blue Chrome
        {
            Blend blend = new Blend();
            float[] factors = { .8f, .75f, .7f, .65f, .6f, .5f, .4f, .5f, .65f, .75f, .9f, 1f };
            float[] positions = { 0.0f, 0.05f, .08f, .1f, .13f, .15f, .2f, .5f, .65f, .8f, .9f, 1f };


            blend.Factors = factors;
            blend.Positions = positions;
            return blend;
        }

        /// <summary>
        /// Eleven evenly spaced positions with factors rising from 0 to 1, slowly at first: only
        /// 30% end color at the 40% mark.
        /// </summary>
        public Blend GYRGloss()//Grayscale,Yellow,Red
        {
            Blend blend = new Blend();
            float[] factors = { 0f, .05f, .1f, .2f, .3f, .5f, .65f, .75f, .9f, .95f, 1f };
            float[] positions = { 0f, .1f, .2f, .3f, .4f, .5f, .6f, .7f, .8f, .9f, 1f };


            blend.Factors = factors;
            blend.Positions = positions;
            return blend;
        }

        /// <summary>
        /// Draws RR_.RoundedRectPath_ as it is when called, so RR_.RoundedRect must already have
        /// been run for the intended rectangle. clrDraw[0] is always required; FILLGRAD, TABBLEND
        /// and TABBLENDVERT also read clrDraw[1]. Any drawCase without a case below, such as NONE,
        /// only strokes the outline.
        /// </summary>
        public void DrawRoundedRects(ref Graphics g, RectangleF rect2Draw, float penWidth, float rounding, bool[] boolAry, Color[] clrDraw, float offset, RoundRectType drawCase, SmoothingMode sm, LinearGradientMode lgm)
        {

            // offset only shrinks the rectangle that the linear gradients and the FILLGRAD center
            // are set from, not the path itself.
            rect2Draw.Width -= offset;
            rect2Draw.Height -= offset;

            // Sets RR_.RoundArray_ from rounding and boolAry as a side effect, so the shared RR_
            // keeps these values after the call.
            RR_.RoundArray_ = RR_.GetRoundingArray(rounding, boolAry);
            Pen pn = new Pen(clrDraw[0], penWidth);
            SolidBrush sb = new SolidBrush(clrDraw[0]);

            pn.LineJoin = LineJoin.Bevel;
            g.SmoothingMode = sm;
            // The outline is stroked before the fill, so fills paint over the inner half of the
            // pen. Only the outer half of the line stays visible.
            g.DrawPath(pn, RR_.RoundedRectPath_);

            // Every case fills the same path, so a case can only change the brush.
            switch (drawCase)
            {

                case RoundRectType.FILL:
                    g.FillPath(sb, RR_.RoundedRectPath_);
                    break;

                case RoundRectType.FILLGRAD:

                    PathGradientBrush pthGrBrush = new PathGradientBrush(RR_.RoundedRectPath_);
                    // Puts the center 8 px up and left of the rect, outside the path, so
                    // clrDraw[1] shades in from the top-left corner toward clrDraw[0].
                    pthGrBrush.CenterPoint = new PointF(rect2Draw.X - 8, rect2Draw.Y - 8);
                    pthGrBrush.CenterColor = clrDraw[1];
                    Color[] surrounds1 = new Color[] { clrDraw[0] };
                    pthGrBrush.SurroundColors = surrounds1;

                    g.FillPath(pthGrBrush, RR_.RoundedRectPath_);
                    break;

                case RoundRectType.DRAW:
                    g.DrawPath(pn, RR_.RoundedRectPath_);
                    break;

                // Uses system colors, so it follows the user's theme: the lightest at the edge,
                // going to the darkest at the center over the inner 93%.
                case RoundRectType.BLEND:

                    PathGradientBrush plb = new PathGradientBrush(RR_.RoundedRectPath_);

                    ColorBlend ccbl = new ColorBlend();

                    // Path gradient positions count from the boundary (0) to the center (1); the
                    // four colors below must line up with these four positions.
                    float[] position = new float[4];
                    position[0] = 0;
                    position[1] = 0.02f;
                    position[2] = 0.07f;
                    position[3] = 1f;

                    Color[] clrs = new Color[4];

                    clrs[2] = SystemColors.ControlDark;
                    clrs[0] = SystemColors.ControlLightLight;
                    clrs[1] = SystemColors.ControlLight;
                    clrs[3] = SystemColors.ControlDarkDark;

                    ccbl.Colors = clrs;
                    ccbl.Positions = position;

                    plb.InterpolationColors = ccbl;
                    g.FillPath(plb, RR_.RoundedRectPath_);


                    break;


                // A single-color array uses a default translucent near-white as the top. The fill
                // fades to almost clear along lgm and is shaped by GlossBlend_.
                case RoundRectType.GLOSS:

                    // Only this case checks clrDraw.Length; the other cases that read clrDraw[1]
                    // need two entries.
                    Color u = clrDraw.Length > 1 ? clrDraw[1] : Color.FromArgb(130, 250, 250, 250);
                    Color t = Color.FromArgb(10, 250, 250, 250);
                    LinearGradientBrush lbr = new LinearGradientBrush(rect2Draw, u, t, lgm);
                    lbr.Blend = GlossBlend_;
                    g.FillPath(lbr, RR_.RoundedRectPath_);

                    break;


                // clrDraw[1] is the start (top when vertical) and clrDraw[0] the end. The blend is
                // a new CBlend1 on each call.
                case RoundRectType.TABBLEND:

                    Color topR = clrDraw[1];
                    Color botR = clrDraw[0];

                    LinearGradientBrush lbr2 = new LinearGradientBrush(rect2Draw, topR, botR, lgm);
                    lbr2.Blend = CBlend1();
                    g.FillPath(lbr2, RR_.RoundedRectPath_);

                    break;

                // Uses the same color roles as TABBLEND, but with the cached VerticalTabBlend_.
                case RoundRectType.TABBLENDVERT:

                    Color topR2 = clrDraw[1];
                    Color botR2 = clrDraw[0];

                    LinearGradientBrush lbr3 = new LinearGradientBrush(rect2Draw, topR2, botR2, lgm);
                    lbr3.Blend = VerticalTabBlend_;
                    g.FillPath(lbr3, RR_.RoundedRectPath_);

                    break;

                // Fills with the shared TreeShadowBlend_, so a change to that field changes every
                // later tree shadow.
                case RoundRectType.TREESHADOW:


                    ColorBlend sblend = TreeShadowBlend_;

                    GraphicsPath gp = new GraphicsPath();
                    // Copies the rounded path into a new closed path for the brush, so the brush
                    // is not built on the shared RR_ path.
                    gp.AddPath(RR_.RoundedRectPath_, true);

                    PathGradientBrush brshpath23 = new PathGradientBrush(gp);
                    brshpath23.InterpolationColors = sblend;
                    // The focus scale of 0.8 stretches the center color over the middle 80% of the
                    // shape, which squeezes the blue-to-grey colors into a thin band along the
                    // edge.
                    brshpath23.FocusScales = new PointF(.8f, .8f);

                    g.FillPath(brshpath23, RR_.RoundedRectPath_);

                    break;
            }
        }
    }
}
