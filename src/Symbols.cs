/*
 * Builds small filled symbols with GDI+: a two-part arrow painted onto a caller's Graphics, point
 * lists for arrow outlines, and 20x20 bitmaps for close, expand and collapse buttons. ArrowDraw
 * reads the IsPointingLeft_ field, so that field must be set before each call. Every button method
 * follows one pattern: create the bitmap, draw an outline rounded rectangle and an inset gradient
 * one through the shared RR_, compute a centred origin, then fill a white polygon from
 * CloseButtonOutset_X, ExpandButtonPath or CollapseButtonPath. The path builders are pure geometry
 * and can be used on their own.
 */
using System;

using System.Windows.Forms;
using System.Drawing;
using System.Drawing.Imaging;
using System.Drawing.Printing;
using System.Drawing.Drawing2D;
using MeltaDex;


namespace TelnoNia
{
    public class Symbols
    {
        /// <summary>
        /// Chooses the layout used by ArrowDraw: true puts the triangle tip on the left with the
        /// shaft to its right, and false reverses this.
        /// </summary>
        public bool IsPointingLeft_ = true;
        public PointF[] ptArrow_ = new PointF[3];
        /// <summary>
        /// Rounded-rectangle painter shared by every button method; its own boolAryRRRR_ array is
        /// passed back into each DrawRoundedRects call.
        /// </summary>
        public RoundRect RR_ = new RoundRect();

        #region Constructor


        public Symbols()
        {
        }

        #endregion

        /// <summary>
        /// Fills a triangle head of size szeSym plus a shaft half as tall as the head and as long
        /// as the head is wide, so the whole arrow spans about twice szeSym.Width. The shaft runs
        /// from Height/4 to 3*Height/4 below ptSym.Y, centred on the tip. With szeSym 10x8 at (0,0)
        /// pointing left, the tip is at (0,4), the base corners are at (10,0) and (10,8), and the
        /// shaft runs from (9,2) to (19,6). The shaft starts 1 pixel inside the base, so the two
        /// fills overlap instead of meeting at an edge.
        /// </summary>
        public void ArrowDraw(
                                    ref Graphics g,
                                    SizeF szeSym,
                                    PointF ptSym,
                                    Color clrArrow,
                                    bool TriOnly
            )
        {
            float YMiddle = szeSym.Height / 2.0f;
            float YHalfB = (szeSym.Height - YMiddle) / 2.0f;
            float XBack = szeSym.Width;
            PointF ptTriBaseRight = new PointF();
            PointF ptTriTipLeft = new PointF();
            PointF ptTriTipRight = new PointF();
            PointF[] ptsFillTriangle = new PointF[3];
            PointF ptBackTopLeft = new PointF();
            PointF ptBackBottomLeft = new PointF();
            PointF ptBackTopRight = new PointF();
            PointF ptBackBottomRight = new PointF();
            PointF[] ptsFillRectangle = new PointF[4];
            SolidBrush SB = new SolidBrush(clrArrow);

            if (IsPointingLeft_)
            {
                ptTriTipLeft = new PointF(ptSym.X, ptSym.Y + YMiddle);
                ptTriBaseRight = new PointF(ptSym.X + szeSym.Width, ptSym.Y + szeSym.Height);
                ptTriTipRight = new PointF(ptTriBaseRight.X, ptSym.Y);

                ptBackTopLeft = new PointF(ptTriTipRight.X - 1, ptTriTipRight.Y + YHalfB);
                ptBackBottomLeft = new PointF(ptBackTopLeft.X, ptBackTopLeft.Y + YMiddle);
                ptBackTopRight = new PointF(ptBackTopLeft.X + XBack, ptBackTopLeft.Y);
                ptBackBottomRight = new PointF(ptBackTopRight.X, ptBackBottomLeft.Y);
            }
            else
            {
                // Pointing right, the shaft is laid first from ptSym.X and the triangle base sits
                // 1 pixel inside the shaft's right end. With the same 10x8 input, the shaft runs
                // from (0,2) to (10,6), the base is at X 9 and the tip is at (19,4).
                ptBackTopLeft = new PointF(ptSym.X, ptSym.Y + YHalfB);
                ptBackBottomLeft = new PointF(ptBackTopLeft.X, ptBackTopLeft.Y + YMiddle);
                ptBackTopRight = new PointF(ptBackTopLeft.X + XBack, ptBackTopLeft.Y);
                ptBackBottomRight = new PointF(ptBackTopRight.X, ptBackBottomLeft.Y);

                ptTriTipRight = new PointF(ptBackTopRight.X - 1, ptSym.Y);
                ptTriBaseRight = new PointF(ptTriTipRight.X, ptTriTipRight.Y + szeSym.Height);
                ptTriTipLeft = new PointF(ptTriTipRight.X + szeSym.Width, ptTriTipRight.Y + YMiddle);
            }

            ptsFillTriangle = new PointF[] { ptTriTipLeft, ptTriBaseRight, ptTriTipRight };
            ptsFillRectangle = new PointF[] { ptBackTopLeft, ptBackTopRight, ptBackBottomRight, ptBackBottomLeft };

            // TriOnly draws just the head. A right-pointing head is moved left by the shaft length
            // so it lands where the shaft would start: in the example above diff is 10, the base
            // moves to X -1 and the tip to (9,4). A left-pointing head already starts at ptSym, so
            // its diff is 0.
            if (TriOnly)
            {
                float diff = (IsPointingLeft_ == false) ? ptBackTopRight.X - ptBackTopLeft.X : 0;

                for (int cnt = 0; cnt < ptsFillTriangle.Length; cnt++)
                {
                    ptsFillTriangle[cnt].X -= diff;
                }

                g.FillPolygon(SB, ptsFillTriangle);
            }
            else
            {
                g.FillPolygon(SB, ptsFillTriangle);
                g.FillPolygon(SB, ptsFillRectangle);
            }
        }
        /// <summary>
        /// Returns polygon points for an arrow whose head is an equilateral triangle of side
        /// ArrowSideLen with its tip at ptTriTip; Height is that triangle's height, sin 60° times
        /// the side, about 8.66 for a side of 10. With both base values 0 the result has three
        /// points for the head alone, and otherwise seven, adding a stem ArrowBaseWidth wide and
        /// ArrowBaseHeight long. A Dir outside the four cases returns the array with every point at
        /// (0,0).
        /// </summary>
        public PointF[] Arrow(ArrowDirection Dir,
                                   PointF ptTriTip,
                                   float ArrowSideLen,
                                   float ArrowBaseWidth,
                                   float ArrowBaseHeight)
        {
            PointF[] ptAryDownArrow;
            bool boolHasBase = true;
            double Height = Math.Sin(Math.PI / 3D) * ArrowSideLen;
            // Distance from the head's first base corner inward to the stem's near edge; with
            // ArrowSideLen 10 and ArrowBaseWidth 4 it is 6.
            float WidthAdjustment = ArrowSideLen - ArrowBaseWidth;

            // Only both values being 0 selects the head-only form; a zero in just one of them
            // still yields seven points, with a zero-width or zero-length stem.
            if (ArrowBaseWidth == 0 && ArrowBaseHeight == 0)
            {
                ptAryDownArrow = new PointF[3];
                boolHasBase = false;
            }
            else
            {
                ptAryDownArrow = new PointF[7];
            }
            switch (Dir)
            {
                // Points run from the tip around the outline. For tip (0,0), side 10 and a 4x6
                // base: p1 (5,-8.66), p2 (-1,-8.66), p3 (-1,-14.66), p4 (-5,-14.66), p5
                // (-5,-8.66), p6 (-5,-8.66). DOWN places every other point at a smaller Y than the
                // tip.
                case ArrowDirection.DOWN:
                    {
                        ptAryDownArrow[0] = ptTriTip;
                        ptAryDownArrow[1] = new PointF(ptAryDownArrow[0].X + ArrowSideLen / 2, ptAryDownArrow[0].Y - (float)Height);
                        if (boolHasBase)
                        {
                            ptAryDownArrow[2] = new PointF(ptAryDownArrow[1].X - WidthAdjustment, ptAryDownArrow[1].Y);
                            ptAryDownArrow[3] = new PointF(ptAryDownArrow[2].X, ptAryDownArrow[2].Y - ArrowBaseHeight);
                            ptAryDownArrow[4] = new PointF(ptAryDownArrow[3].X - ArrowBaseWidth, ptAryDownArrow[3].Y);
                            ptAryDownArrow[5] = new PointF(ptAryDownArrow[4].X, ptAryDownArrow[2].Y);
                            ptAryDownArrow[6] = new PointF(ptAryDownArrow[1].X - ArrowSideLen, ptAryDownArrow[1].Y);
                        }
                        else
                        {
                            ptAryDownArrow[2] = new PointF(ptAryDownArrow[1].X - ArrowSideLen, ptAryDownArrow[1].Y);
                        }
                        break;
                    }
                // UP mirrors DOWN through the tip: every X and Y offset changes sign, so the stem
                // lies below the head.
                case ArrowDirection.UP:
                    {
                        ptAryDownArrow[0] = ptTriTip;
                        ptAryDownArrow[1] = new PointF(ptAryDownArrow[0].X - ArrowSideLen / 2, ptAryDownArrow[0].Y + (float)Height);
                        if (boolHasBase)
                        {
                            ptAryDownArrow[2] = new PointF(ptAryDownArrow[1].X + WidthAdjustment, ptAryDownArrow[1].Y);
                            ptAryDownArrow[3] = new PointF(ptAryDownArrow[2].X, ptAryDownArrow[2].Y + ArrowBaseHeight);
                            ptAryDownArrow[4] = new PointF(ptAryDownArrow[3].X + ArrowBaseWidth, ptAryDownArrow[3].Y);
                            ptAryDownArrow[5] = new PointF(ptAryDownArrow[4].X, ptAryDownArrow[2].Y);
                            ptAryDownArrow[6] = new PointF(ptAryDownArrow[1].X + ArrowSideLen, ptAryDownArrow[1].Y);
                        }
                        else
                        {
                            ptAryDownArrow[2] = new PointF(ptAryDownArrow[1].X + ArrowSideLen, ptAryDownArrow[1].Y);
                        }
                        break;
                    }
                // LEFT and RIGHT swap the roles of X and Y: the head's height and the stem's
                // length run along X, and the widths are measured along Y.
                case ArrowDirection.LEFT:
                    {
                        ptAryDownArrow[0] = ptTriTip;
                        ptAryDownArrow[1] = new PointF(ptAryDownArrow[0].X + (float)Height, ptAryDownArrow[0].Y + ArrowSideLen / 2);
                        if (boolHasBase)
                        {
                            ptAryDownArrow[2] = new PointF(ptAryDownArrow[1].X, ptAryDownArrow[1].Y - WidthAdjustment);
                            ptAryDownArrow[3] = new PointF(ptAryDownArrow[2].X + ArrowBaseHeight, ptAryDownArrow[2].Y);
                            ptAryDownArrow[4] = new PointF(ptAryDownArrow[3].X, ptAryDownArrow[3].Y - ArrowBaseWidth);
                            ptAryDownArrow[5] = new PointF(ptAryDownArrow[2].X, ptAryDownArrow[4].Y);
                            ptAryDownArrow[6] = new PointF(ptAryDownArrow[1].X, ptAryDownArrow[1].Y - ArrowSideLen);
                        }
                        else
                        {
                            ptAryDownArrow[2] = new PointF(ptAryDownArrow[1].X, ptAryDownArrow[1].Y - ArrowSideLen);
                        }
                        break;
                    }
                // RIGHT mirrors LEFT: the other corners lie at smaller X than the tip, and the
                // stem extends to the left.
                case ArrowDirection.RIGHT:
                    {
                        ptAryDownArrow[0] = ptTriTip;
                        ptAryDownArrow[1] = new PointF(ptAryDownArrow[0].X - (float)Height, ptAryDownArrow[0].Y - ArrowSideLen / 2);
                        if (boolHasBase)
                        {
                            ptAryDownArrow[2] = new PointF(ptAryDownArrow[1].X, ptAryDownArrow[1].Y + WidthAdjustment);
                            ptAryDownArrow[3] = new PointF(ptAryDownArrow[2].X - ArrowBaseHeight, ptAryDownArrow[2].Y);
                            ptAryDownArrow[4] = new PointF(ptAryDownArrow[3].X, ptAryDownArrow[3].Y + ArrowBaseWidth);
                            ptAryDownArrow[5] = new PointF(ptAryDownArrow[2].X, ptAryDownArrow[4].Y);
                            ptAryDownArrow[6] = new PointF(ptAryDownArrow[1].X, ptAryDownArrow[1].Y + ArrowSideLen);
                        }
                        else
                        {
                            ptAryDownArrow[2] = new PointF(ptAryDownArrow[1].X, ptAryDownArrow[1].Y + ArrowSideLen);
                        }
                        break;
                    }
            }
            return ptAryDownArrow;
        }


        /// <summary>
        /// The bitmap is always 20x20, so any part of the button or symbol beyond that is cut off;
        /// ptButOrigin and szeButtonClose place the drawing inside it. The X uses a fixed arm depth
        /// of LineThickness (2) and a half-width of SymXOff (6).
        /// </summary>
        public Image DrawCloseButton(PointF ptButOrigin, SizeF szeButtonClose)
        {
            Image result = new Bitmap(20, 20);

            Graphics g = Graphics.FromImage(result);
            g.SmoothingMode = System.Drawing.Drawing2D.SmoothingMode.HighQuality;
            float LineThickness = 2.0F;
            float SymXOff = 6.0F;

            Color[] OutlineBrushes = new Color[] { Color.FromArgb(255, 25, 25, 25) };
            Color[] FillBrushes = new Color[] { Color.FromArgb(255, 205, 25, 25), Color.WhiteSmoke };
            // Inner fill rectangle, moved in by half a pixel and 1 pixel smaller overall, so it
            // lies within the outer rectangle drawn first.
            PointF ptIntermediate = new PointF((ptButOrigin.X + 0.5F), ptButOrigin.Y + 0.5F);
            SizeF szeIntermediate = new SizeF(szeButtonClose.Width - 1F, szeButtonClose.Height - 1F);
            // Offset that centres the X, which is 2*SymXOff wide, in the inner rectangle,
            // truncated to whole pixels. For a 20x20 button at (0,0): (19 - 12) / 2 = 3.5, cast to
            // 3, giving ptXOrigin (3.5, 3.5) and an X spanning 3.5 to 15.5. The same width-based
            // offset is used for Y, so the symbol is centred vertically only when the button is
            // square.
            float OutsetHalf = ((szeIntermediate.Width - (2.0F * SymXOff))) / 2.0F;
            PointF ptXOrigin = new PointF(ptIntermediate.X + (int)OutsetHalf, ptIntermediate.Y + (int)OutsetHalf);

            // The outline pass runs first, with the single dark colour and RoundRectType.NONE. The
            // second pass uses RoundRectType.FILLGRAD with the red-to-WhiteSmoke pair over the
            // smaller rectangle. The two calls differ only in rectangle, colour array and type.
            RR_.DrawRoundedRects(ref g,
                                            new RectangleF(ptButOrigin, szeButtonClose),
                                            1.0F,
                                            2,
                                            RR_.boolAryRRRR_,
                                            OutlineBrushes,
                                            0,
                                            RoundRectType.NONE,
                                            System.Drawing.Drawing2D.SmoothingMode.HighQuality,
                                            System.Drawing.Drawing2D.LinearGradientMode.Vertical
                );

            RR_.DrawRoundedRects(ref g,
                                            new RectangleF(ptIntermediate, szeIntermediate),
                                            1.0F,
                                            2,
                                            RR_.boolAryRRRR_,
                                            FillBrushes,
                                            0,
                                            RoundRectType.FILLGRAD,
                                            System.Drawing.Drawing2D.SmoothingMode.HighQuality,
                                            System.Drawing.Drawing2D.LinearGradientMode.Vertical
               );

            // The symbol is filled last, so it lies over both rectangles.
            GraphicsPath GP = CloseButtonOutset_X(ptXOrigin, LineThickness, SymXOff);

            g.FillPath(new SolidBrush(Color.White), GP);

            return result;
        }


        /// <summary>
        /// Uses the same layering as DrawCloseButton. IsOver picks a lighter red as the first fill
        /// colour, and the symbol is the upward triangle from ExpandButtonPath, placed at the
        /// origin centred using SymXOff.
        /// </summary>
        public Image DrawExpandButton(PointF ptButOrigin,
                                                   SizeF szeButtonClose,
                                                   float SymXDepth,
                                                   float SymXOff,
                                                   bool IsOver)
        {
            Image result = new Bitmap(20, 20);

            Graphics g = Graphics.FromImage(result);
            g.SmoothingMode = System.Drawing.Drawing2D.SmoothingMode.HighQuality;
            Color[] OutlineBrushes = new Color[] { Color.FromArgb(255, 25, 25, 25) };
            Color[] FillBrushes;
            if (IsOver)
            {
                FillBrushes = new Color[] { Color.FromArgb(255, 205, 70, 70), Color.WhiteSmoke };
            }
            else
            {
                FillBrushes = new Color[] { Color.FromArgb(255, 205, 25, 25), Color.WhiteSmoke };
            }

            PointF ptIntermediate = new PointF((ptButOrigin.X + 0.5F), ptButOrigin.Y + 0.5F);
            SizeF szeIntermediate = new SizeF(szeButtonClose.Width - 1F, szeButtonClose.Height - 1F);
            float OutsetHalf = ((szeIntermediate.Width - (2.0F * SymXOff))) / 2.0F;
            PointF ptXOrigin = new PointF(ptIntermediate.X + (int)OutsetHalf, ptIntermediate.Y + (int)OutsetHalf);

            RR_.DrawRoundedRects(ref g,
                                            new RectangleF(ptButOrigin, szeButtonClose),
                                            1.0F,
                                            2,
                                            RR_.boolAryRRRR_,
                                            OutlineBrushes,
                                            0,
                                            RoundRectType.NONE,
                                            System.Drawing.Drawing2D.SmoothingMode.HighQuality,
                                            System.Drawing.Drawing2D.LinearGradientMode.Vertical
                );

            RR_.DrawRoundedRects(ref g,
                                            new RectangleF(ptIntermediate, szeIntermediate),
                                            1.0F,
                                            2,
                                            RR_.boolAryRRRR_,
                                            FillBrushes,
                                            0,
                                            RoundRectType.FILLGRAD,
                                            System.Drawing.Drawing2D.SmoothingMode.HighQuality,
                                            System.Drawing.Drawing2D.LinearGradientMode.Vertical
               );

            GraphicsPath GP = ExpandButtonPath(ptXOrigin, SymXDepth, SymXOff);

            g.FillPath(new SolidBrush(Color.White), GP);

            return result;
        }
        /// <summary>
        /// Twin of DrawExpandButton that fills the downward triangle from CollapseButtonPath
        /// instead.
        /// </summary>
        public Image DrawCollapseButton(PointF ptButOrigin,
                                                   SizeF szeButtonClose,
                                                   float SymXDepth,
                                                   float SymXOff,
                                                   bool IsOver)
        {
            Image result = new Bitmap(20, 20);

            Graphics g = Graphics.FromImage(result);
            g.SmoothingMode = System.Drawing.Drawing2D.SmoothingMode.HighQuality;
            Color[] OutlineBrushes = new Color[] { Color.FromArgb(255, 25, 25, 25) };
            Color[] FillBrushes;
            if (IsOver)
            {
                FillBrushes = new Color[] { Color.FromArgb(255, 205, 70, 70), Color.WhiteSmoke };
            }
            else
            {
                FillBrushes = new Color[] { Color.FromArgb(255, 205, 25, 25), Color.WhiteSmoke };
            }

            PointF ptIntermediate = new PointF((ptButOrigin.X + 0.5F), ptButOrigin.Y + 0.5F);
            SizeF szeIntermediate = new SizeF(szeButtonClose.Width - 1F, szeButtonClose.Height - 1F);
            float OutsetHalf = ((szeIntermediate.Width - (2.0F * SymXOff))) / 2.0F;
            PointF ptXOrigin = new PointF(ptIntermediate.X + (int)OutsetHalf, ptIntermediate.Y + (int)OutsetHalf);

            RR_.DrawRoundedRects(ref g,
                                            new RectangleF(ptButOrigin, szeButtonClose),
                                            1.0F,
                                            2,
                                            RR_.boolAryRRRR_,
                                            OutlineBrushes,
                                            0,
                                            RoundRectType.NONE,
                                            System.Drawing.Drawing2D.SmoothingMode.HighQuality,
                                            System.Drawing.Drawing2D.LinearGradientMode.Vertical
                );

            RR_.DrawRoundedRects(ref g,
                                            new RectangleF(ptIntermediate, szeIntermediate),
                                            1.0F,
                                            2,
                                            RR_.boolAryRRRR_,
                                            FillBrushes,
                                            0,
                                            RoundRectType.FILLGRAD,
                                            System.Drawing.Drawing2D.SmoothingMode.HighQuality,
                                            System.Drawing.Drawing2D.LinearGradientMode.Vertical
               );

            GraphicsPath GP = CollapseButtonPath(ptXOrigin, SymXDepth, SymXOff);

            g.FillPath(new SolidBrush(Color.White), GP);

            return result;
        }

        /// <summary>
        /// Overload with hover colouring that draws the X with a caller-chosen arm depth SymXDepth
        /// and half-width SymXOff, where the two-argument overload fixes them at 2 and 6.
        /// </summary>
        public Image DrawCloseButton(PointF ptButOrigin,
                                                   SizeF szeButtonClose,
                                                   float SymXDepth,
                                                   float SymXOff,
                                                   bool IsOver)
        {
            Image result = new Bitmap(20, 20);

            Graphics g = Graphics.FromImage(result);
            g.SmoothingMode = System.Drawing.Drawing2D.SmoothingMode.HighQuality;
            Color[] OutlineBrushes = new Color[] { Color.FromArgb(255, 25, 25, 25) };
            Color[] FillBrushes;
            if (IsOver)
            {
                FillBrushes = new Color[] { Color.FromArgb(255, 205, 70, 70), Color.WhiteSmoke };
            }
            else
            {
                FillBrushes = new Color[] { Color.FromArgb(255, 205, 25, 25), Color.WhiteSmoke };
            }

            PointF ptIntermediate = new PointF((ptButOrigin.X + 0.5F), ptButOrigin.Y + 0.5F);
            SizeF szeIntermediate = new SizeF(szeButtonClose.Width - 1F, szeButtonClose.Height - 1F);
            float OutsetHalf = ((szeIntermediate.Width - (2.0F * SymXOff))) / 2.0F;
            PointF ptXOrigin = new PointF(ptIntermediate.X + (int)OutsetHalf, ptIntermediate.Y + (int)OutsetHalf);

            RR_.DrawRoundedRects(ref g,
                                            new RectangleF(ptButOrigin, szeButtonClose),
                                            1.0F,
                                            2,
                                            RR_.boolAryRRRR_,
                                            OutlineBrushes,
                                            0,
                                            RoundRectType.NONE,
                                            System.Drawing.Drawing2D.SmoothingMode.HighQuality,
                                            System.Drawing.Drawing2D.LinearGradientMode.Vertical
                );

            RR_.DrawRoundedRects(ref g,
                                            new RectangleF(ptIntermediate, szeIntermediate),
                                            1.0F,
                                            2,
                                            RR_.boolAryRRRR_,
                                            FillBrushes,
                                            0,
                                            RoundRectType.FILLGRAD,
                                            System.Drawing.Drawing2D.SmoothingMode.HighQuality,
                                            System.Drawing.Drawing2D.LinearGradientMode.Vertical
               );

            GraphicsPath GP = CloseButtonOutset_X(ptXOrigin, SymXDepth, SymXOff);

            g.FillPath(new SolidBrush(Color.White), GP);

            return result;
        }
        /// <summary>
        /// Twelve-point outline of an X filling a square of side 2*Xoff from ptXOrigin; each arm
        /// end is depth wide along the square's edge, and the four inner notches sit depth/2 from
        /// the centre. For origin (0,0), Xoff 6 and depth 2 the points are (0,0), (2,0), (6,5),
        /// (10,0), (12,0), (7,6), (12,12), (10,12), (6,7), (2,12), (0,12) and (5,6), walking around
        /// the outline.
        /// </summary>
        public GraphicsPath CloseButtonOutset_X(
                                        PointF ptXOrigin,
                                        float depth,
                                        float Xoff
            )
        {
            PointF[] ptsPolyCloseButtonOutset = new PointF[] {
                                    ptXOrigin,
                                    new PointF(ptXOrigin.X + depth, ptXOrigin.Y),
                                    new PointF(ptXOrigin.X + Xoff, ptXOrigin.Y + Xoff - (depth / 2)),
                                    new PointF(ptXOrigin.X + Xoff + Xoff - depth, ptXOrigin.Y),
                                    new PointF(ptXOrigin.X + Xoff + Xoff, ptXOrigin.Y),
                                    new PointF(ptXOrigin.X + Xoff + (depth / 2), ptXOrigin.Y + Xoff),
                                    new PointF(ptXOrigin.X + Xoff + Xoff, ptXOrigin.Y + Xoff + Xoff),
                                    new PointF(ptXOrigin.X + Xoff + Xoff - depth, ptXOrigin.Y + Xoff + Xoff),
                                    new PointF(ptXOrigin.X + Xoff, ptXOrigin.Y + Xoff + (depth / 2)),
                                    new PointF(ptXOrigin.X + depth, ptXOrigin.Y + Xoff + Xoff),
                                    new PointF(ptXOrigin.X, ptXOrigin.Y + Xoff + Xoff),
                                    new PointF(ptXOrigin.X + Xoff - (depth / 2), ptXOrigin.Y + Xoff)
                };
            GraphicsPath GP = new GraphicsPath();
            GP.AddPolygon(ptsPolyCloseButtonOutset);

            return GP;
        }
        /// <summary>
        /// Downward-pointing triangle in fixed pixels relative to ptXOrigin: 8 wide at Y+2, with
        /// its apex at (X+4, Y+9); the fourth point repeats the first.
        /// </summary>
        public GraphicsPath CollapseButtonPath(
                                                PointF ptXOrigin,
                                                float depth,
                                                float Xoff
            )
        {
            PointF[] ptsPolyCloseButtonOutset = new PointF[] {
                                    new PointF(ptXOrigin.X, ptXOrigin.Y + 2.0F),
                                    new PointF(ptXOrigin.X + 8F, ptXOrigin.Y + 2.0F),
                                    new PointF(ptXOrigin.X + 4.0F ,ptXOrigin.Y + 9.0F),
                                    new PointF(ptXOrigin.X, ptXOrigin.Y + 2.0F)
                };
            GraphicsPath GP = new GraphicsPath();
            GP.AddPolygon(ptsPolyCloseButtonOutset);

            return GP;
        }
        /// <summary>
        /// Upward mirror of CollapseButtonPath: the base is 8 wide at Y+8 and the apex is at (X+4,
        /// Y+1).
        /// </summary>
        public GraphicsPath ExpandButtonPath(
                                                PointF ptXOrigin,
                                                float depth,
                                                float Xoff
            )
        {
            PointF[] ptsPolyCloseButtonOutset = new PointF[] {
                                    new PointF(ptXOrigin.X, ptXOrigin.Y + 8.0F),
                                    new PointF(ptXOrigin.X + 8F, ptXOrigin.Y + 8.0F),
                                    new PointF(ptXOrigin.X + 4.0F ,ptXOrigin.Y + 1.0F),
                                    new PointF(ptXOrigin.X, ptXOrigin.Y + 8.0F)
                };
            GraphicsPath GP = new GraphicsPath();
            GP.AddPolygon(ptsPolyCloseButtonOutset);

            return GP;
        }
    }
}
