/*
 * Builds System.Drawing GraphicsPath outlines: rounded rectangles with a separate radius per
 * corner, triangles pointing four ways, a rounded triangle, an X glyph, small collapse and expand
 * markers, a diamond, a right arrow and a circle. Most shape methods allocate and return a new
 * path that the caller fills or strokes and then owns. RoundRect.RoundedRect instead rebuilds the
 * single path kept in RoundedRectPath_. RoundRect's bool masks feed GetRoundingArray, whose four
 * radii go to the rounded-rectangle builders as r1 to r4.
 */
using System;
using System.Drawing;
using System.Drawing.Drawing2D;

namespace MeltaDex
{
    public class ShapeTools
    {
        public RoundRect RR_ = new RoundRect();

        public ShapeTools()
        {
        }

        /// <summary>
        /// Traces the outline clockwise from the top-left corner; r1 to r4 are the radii of the
        /// top-left, top-right, bottom-right and bottom-left corners. Each corner is a Bezier whose
        /// two control points are the sharp corner and the curve's end point, so a radius of 0
        /// shrinks it to a point and leaves a square corner. If two radii on one side add up to
        /// more than that side, the straight segment between them runs backwards.
        /// </summary>
        public GraphicsPath RoundingRect(RectangleF r, float r1, float r2, float r3, float r4)
        {
            float x = r.X;
            float y = r.Y;
            float width = r.Width;
            float height = r.Height;
            
            GraphicsPath path = new GraphicsPath();
            path.Reset();

            // Example: rect (0,0,100,50) with radii 8,8,0,0 gives a top edge from x 8 to 92, with
            // curves down to y 8 on both sides and square bottom corners. The last line ends back
            // at (x, y + r1), where this curve starts.
            path.AddBezier(x, y + r1, x, y, x + r1, y, x + r1, y);
            path.AddLine(x + r1, y, x + width - r2, y);
            path.AddBezier(x + width - r2, y, x + width, y, x + width, y + r2, x + width, y + r2);
            path.AddLine(x + width, y + r2, x + width, y + height - r3);
            path.AddBezier(x + width, y + height - r3, x + width, y + height, x + width - r3, y + height, x + width - r3, y + height);
            path.AddLine(x + width - r3, y + height, x + r4, y + height);
            path.AddBezier(x + r4, y + height, x, y + height, x, y + height - r4, x, y + height - r4);
            path.AddLine(x, y + height - r4, x, y + r1);

            return path;
        }

        public GraphicsPath CreateTriangle(System.Drawing.RectangleF rectTri, ShapeDirection Direction)
        {
            GraphicsPath p = new GraphicsPath();

            // Returns null rather than an empty path when either side is under 4 units, so callers
            // need to check before drawing.
            if (rectTri.Width < 4f || rectTri.Height < 4f)
                return null;
     
            if (Direction == ShapeDirection.LEFT)
            {
                // LEFT uses the right edge as the base and puts the tip at the middle of the left
                // edge; rect (0,0,10,8) gives (10,0), (10,8), (0,4). The other branches mirror
                // this. A direction that matches none of the four returns an empty path.
                p.AddLine(new PointF(rectTri.Right, rectTri.Y), new PointF(rectTri.Right, rectTri.Bottom));
                p.AddLine(new PointF(rectTri.Right, rectTri.Bottom), new PointF(rectTri.Right - rectTri.Width, rectTri.Bottom - rectTri.Height / 2f));
                p.AddLine(new PointF(rectTri.Right - rectTri.Width, rectTri.Bottom - rectTri.Height / 2f), new PointF(rectTri.Right, rectTri.Y));
            }
            else if (Direction == ShapeDirection.RIGHT)
            {
                p.AddLine(new PointF(rectTri.X, rectTri.Y), new PointF(rectTri.X, rectTri.Bottom));
                p.AddLine(new PointF(rectTri.X, rectTri.Bottom), new PointF(rectTri.X + rectTri.Width, rectTri.Bottom - rectTri.Height / 2f));
                p.AddLine(new PointF(rectTri.X + rectTri.Width, rectTri.Bottom - rectTri.Height / 2f), new PointF(rectTri.X, rectTri.Y));
            }
            else if (Direction == ShapeDirection.DOWN)
            {
                p.AddLine(new PointF(rectTri.X, rectTri.Y), new PointF(rectTri.Right, rectTri.Y));
                p.AddLine(new PointF(rectTri.Right, rectTri.Y), new PointF(rectTri.X + rectTri.Width / 2f, rectTri.Bottom));
                p.AddLine(new PointF(rectTri.X + rectTri.Width / 2f, rectTri.Bottom), new PointF(rectTri.X, rectTri.Y));
            }
            else if (Direction == ShapeDirection.UP)
            {
                p.AddLine(new PointF(rectTri.X, rectTri.Bottom), new PointF(rectTri.Right, rectTri.Bottom));
                p.AddLine(new PointF(rectTri.Right, rectTri.Bottom), new PointF(rectTri.X + rectTri.Width / 2f, rectTri.Y));
                p.AddLine(new PointF(rectTri.X + rectTri.Width / 2f, rectTri.Y), new PointF(rectTri.X, rectTri.Bottom));
            }


            return p;
        }

        /// <summary>
        /// Draws a triangle with rounded corners: the tip is at the top centre and the base lies at
        /// y + height + r, so the shape reaches r below the rectangle's bottom. Example: rect
        /// (0,0,20,20) with r = 2 puts the base from (16,22) to (4,22) and rounds the tip between
        /// (8,2) and (12,2).
        /// </summary>
        public GraphicsPath RoundTri(RectangleF rect, float r)
        {
            float x = rect.X;
            float y = rect.Y;
            float width = rect.Width;
            float height = rect.Height;

            // Holds half the width: the tip's x offset from rect.X.
            float quarter = rect.Width / 2f;
            GraphicsPath p = new GraphicsPath();



            p.AddLine(x + width - r - r, y + height + r, x + r + r, y + height + r);
            p.AddBezier(x + r + r, y + height + r, x, y + height + r, x + r, y + height - r, x + r, y + height - r);
            p.AddLine(x + r, y + height - r, (x + quarter) - r, y + r);
            p.AddBezier((x + quarter) - r, y + r, x + quarter, y, x + quarter + r, y + r, x + quarter + r, y + r);
            p.AddLine(x + quarter + r, y + r, x + width - r, y + height - r);
            p.AddBezier(x + width - r, y + height - r, x + width, y + height + r, x + width - r - r, y + height + r, x + width - r - r, y + height + r);

            return p;
        }

        /// <summary>
        /// Builds a 12-point polygon shaped like an X that covers the square from ptXOrigin to
        /// ptXOrigin plus 2 * Xoff. depth sets how wide each arm is where it meets the edge, and
        /// the inner notches sit at Xoff plus or minus depth/2. Example: Xoff 5 and depth 2 give
        /// (0,0),(2,0),(5,4),(8,0),(10,0),(6,5),(10,10),(8,10),(5,6),(2,10),(0,10),(4,5).
        /// </summary>
        public GraphicsPath CloseButtonOutset_X(PointF ptXOrigin, float depth, float Xoff)
        {     
            PointF[] aPoints = new PointF[] {
                ptXOrigin,
                new PointF(ptXOrigin.X + depth, ptXOrigin.Y),
                new PointF(ptXOrigin.X + Xoff, ptXOrigin.Y + Xoff - depth / 2f),
                new PointF(ptXOrigin.X + Xoff + Xoff - depth, ptXOrigin.Y),
                new PointF(ptXOrigin.X + Xoff + Xoff, ptXOrigin.Y),
                new PointF(ptXOrigin.X + Xoff + depth / 2f, ptXOrigin.Y + Xoff),
                new PointF(ptXOrigin.X + Xoff + Xoff, ptXOrigin.Y + Xoff + Xoff),
                new PointF(ptXOrigin.X + Xoff + Xoff - depth, ptXOrigin.Y + Xoff + Xoff),
                new PointF(ptXOrigin.X + Xoff, ptXOrigin.Y + Xoff + depth / 2f),
                new PointF(ptXOrigin.X + depth, ptXOrigin.Y + Xoff + Xoff),
                new PointF(ptXOrigin.X, ptXOrigin.Y + Xoff + Xoff),
                new PointF(ptXOrigin.X + Xoff - depth / 2f, ptXOrigin.Y + Xoff)
            };

            GraphicsPath p = new GraphicsPath();
            p.AddPolygon(aPoints);
            

            return p;
        }

        /// <summary>
        /// A downward triangle 8 units wide, with its top edge at y + 2 and its tip at (x + 4, y +
        /// 9). The last point repeats the first one.
        /// </summary>
        public GraphicsPath CollapseButtonPath(PointF ptXOrigin, float depth, float Xoff)
        {
            PointF[] aPoints = new PointF[] {
                new PointF(ptXOrigin.X, ptXOrigin.Y + 2),
                new PointF(ptXOrigin.X + 8, ptXOrigin.Y + 2),
                new PointF(ptXOrigin.X + 4, ptXOrigin.Y + 9),
                new PointF(ptXOrigin.X, ptXOrigin.Y + 2)
            };

            GraphicsPath p = new GraphicsPath();
            p.AddPolygon(aPoints);

            return p;
        }

        /// <summary>
        /// The upward counterpart of CollapseButtonPath: the base is at y + 8 and the tip at (x +
        /// 4, y + 1).
        /// </summary>
        public GraphicsPath ExpandButtonPath(PointF ptXOrigin, float depth, float Xoff)
        {
            PointF[] aPoints = new PointF[] {
                new PointF(ptXOrigin.X, ptXOrigin.Y + 8),
                new PointF(ptXOrigin.X + 8, ptXOrigin.Y + 8),
                new PointF(ptXOrigin.X + 4, ptXOrigin.Y + 1),
                new PointF(ptXOrigin.X, ptXOrigin.Y + 8)
            };

            GraphicsPath p = new GraphicsPath();
            p.AddPolygon(aPoints);

            return p;
        }

        public GraphicsPath DeadPointerX(RectangleF rectX, float depth)
        {
            // The X covers a square of side 2 * depth that starts at rectX's top-left corner, with
            // arms depth/2 wide at their ends.
            GraphicsPath p = CloseButtonOutset_X(rectX.Location, depth / 2, depth);
            return p;
        }

        public GraphicsPath Diamond(RectangleF rectDiamond)
        {
            // The vertices are the midpoints of the four edges, in order top, right, bottom, left.
            PointF[] aPoints = new PointF[] {
                new PointF(rectDiamond.X + rectDiamond.Width / 2f, rectDiamond.Y),
                new PointF(rectDiamond.Right, rectDiamond.Y + rectDiamond.Height / 2f),
                new PointF(rectDiamond.X + rectDiamond.Width / 2f, rectDiamond.Y + rectDiamond.Height),
                new PointF(rectDiamond.X, rectDiamond.Y + rectDiamond.Height / 2f)
            };

            GraphicsPath p = new GraphicsPath();
            p.AddPolygon(aPoints);

            return p;
        }

        /// <summary>
        /// Builds a seven-point right-pointing arrow. The shaft runs from the left edge across the
        /// middle third of the height, the head starts at 66% of the width, and the tip is at the
        /// middle of the right edge. Example: rect (0,0,30,30) gives a shaft from y 9.9 to 19.8, a
        /// head base at x 19.8 and a tip at (30,15).
        /// </summary>
        public GraphicsPath Arrow(ShapeDirection Dir, RectangleF rArrow)
        {
            PointF[] ptAry = new PointF[7];
            float depth, depthX;
            float armWidth;

            switch (Dir)
            { 
                case ShapeDirection.RIGHT:
                    depth = 0.33f * rArrow.Height;
                    depthX = depth;
                    armWidth = 0.66f * rArrow.Width;

                    ptAry[0] = new PointF(rArrow.Location.X, rArrow.Top + depth);
                    ptAry[1] = new PointF(ptAry[0].X + armWidth, ptAry[0].Y);
                    ptAry[2] = new PointF(ptAry[1].X, rArrow.Top);
                    ptAry[3] = new PointF(rArrow.Right, rArrow.Y + rArrow.Height / 2f);
                    ptAry[4] = new PointF(ptAry[2].X, rArrow.Bottom);
                    // Sits one more depth below ptAry[1], so the shaft is depth thick.
                    ptAry[5] = new PointF(ptAry[1].X, ptAry[1].Y + depthX);
                    ptAry[6] = new PointF(ptAry[0].X, ptAry[5].Y);
                    break;
            }

            GraphicsPath p = new GraphicsPath();
            p.AddPolygon(ptAry);
            return p;
        }

        public GraphicsPath CreateCircle(RectangleF rectCircle)
        {
            GraphicsPath p = new GraphicsPath();
            p.AddEllipse(rectCircle);
            return p;
        }

        /// <summary>
        /// Convert.ToInt32 rounds to the nearest integer, with ties going to the even value, so 2.5
        /// becomes 2 and 3.5 becomes 4. A plain cast would truncate instead.
        /// </summary>
        public Size SizeFToSize(SizeF szeF)
        {
            Size szet = new Size(Convert.ToInt32(szeF.Width), Convert.ToInt32(szeF.Height));
            return szet;
        }
    }

    public class RoundRect
    {
        public float[] RoundArray_;
        public GraphicsPath RoundedRectPath_;
        /// <summary>
        /// Each mask has one entry per corner, in top-left, top-right, bottom-right, bottom-left
        /// order. GetRoundingArray gives each true corner the radius; for example boolAryRSSR_
        /// rounds the top-left and bottom-left corners only.
        /// </summary>
        public bool[] boolAry1_ = new bool[] { true, true, false, false };
        public bool[] boolAry2_ = new bool[] { false, false, true, true };
        public bool[] boolAry3_ = new bool[] { true, true, true, true };
        public bool[] boolAry4_ = new bool[] { false, false, false, false };

        public bool[] boolArySSSS_ = new bool[] { false, false, false, false };
        public bool[] boolAryRSSS_ = new bool[] { true, false, false, false };
        public bool[] boolAryRRSS_ = new bool[] { true, true, false, false };
        public bool[] boolAryRSSR_ = new bool[] { true, false, false, true };

        public bool[] boolArySSSR_ = new bool[] { false, false, false, true };
        public bool[] boolArySSRR_ = new bool[] { false, false, true, true };
        public bool[] boolArySSRS_ = new bool[] { false, false, true, false };

        public bool[] boolArySRRS_ = new bool[] { false, true, true, false };
        public bool[] boolArySRSS_ = new bool[] { false, true, false, false };
        public bool[] boolAryRRRR_ = new bool[] { true, true, true, true };
        public int TabRound_ = 4;

        public RoundRect()
        {
            CornerRound = 4f;
            RoundedRectPath_ = new GraphicsPath();
        }

        public float CornerRound
        {
            get;
            set;
        }

        /// <summary>
        /// Produces the same geometry as RoundingRect but rebuilds the shared RoundedRectPath_ in
        /// place. Reset discards the previous figure, so anyone still holding that path sees it
        /// change on the next call.
        /// </summary>
        public void RoundedRect(RectangleF r, float r1, float r2, float r3, float r4)
        {

            float x = r.X;
            float y = r.Y;
            float width = r.Width;
            float height = r.Height;

            RoundedRectPath_.Reset();

            RoundedRectPath_.AddBezier(x, y + r1, x, y, x + r1, y, x + r1, y);
            RoundedRectPath_.AddLine(x + r1, y, x + width - r2, y);
            RoundedRectPath_.AddBezier(x + width - r2, y, x + width, y, x + width, y + r2, x + width, y + r2);
            RoundedRectPath_.AddLine(x + width, y + r2, x + width, y + height - r3);
            RoundedRectPath_.AddBezier(x + width, y + height - r3, x + width, y + height, x + width - r3, y + height, x + width - r3, y + height);
            RoundedRectPath_.AddLine(x + width - r3, y + height, x + r4, y + height);
            RoundedRectPath_.AddBezier(x + r4, y + height, x, y + height, x, y + height - r4, x, y + height - r4);
            RoundedRectPath_.AddLine(x, y + height - r4, x, y + r1);
        }

        public GraphicsPath RoundingRect(RectangleF r, float r1, float r2, float r3, float r4)
        {

            float x = r.X;
            float y = r.Y;
            float width = r.Width;
            float height = r.Height;

            GraphicsPath path = new GraphicsPath();
            path.Reset();

            path.AddBezier(x, y + r1, x, y, x + r1, y, x + r1, y);
            path.AddLine(x + r1, y, x + width - r2, y);
            path.AddBezier(x + width - r2, y, x + width, y, x + width, y + r2, x + width, y + r2);
            path.AddLine(x + width, y + r2, x + width, y + height - r3);
            path.AddBezier(x + width, y + height - r3, x + width, y + height, x + width - r3, y + height, x + width - r3, y + height);
            path.AddLine(x + width - r3, y + height, x + r4, y + height);
            path.AddBezier(x + r4, y + height, x, y + height, x, y + height - r4, x, y + height - r4);
            path.AddLine(x, y + height - r4, x, y + r1);

            return path;
        }

        /// <summary>
        /// Turns a four-entry mask into radii for r1 to r4. Example: GetRoundingArray(4f,
        /// boolArySSRR_) returns {0, 0, 4, 4}, which rounds only the two bottom corners. A mask
        /// shorter than 4 throws IndexOutOfRangeException; entries after the fourth are ignored.
        /// </summary>
        public float[] GetRoundingArray(float roundVal, bool[] boolAry)
        {
            float[] ary = new float[4];

            for (int i = 0; i < 4; i++)
            {
                ary[i] = (boolAry[i]) ? roundVal : 0f;
            }

            return ary;
        }
    }

}
