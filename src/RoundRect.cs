/*
 * Draws GDI+ shapes for custom controls. RoundRect works in three steps: DrawRoundedRects first
 * trims the rectangle, then GetRoundingArray turns four corner flags into radii, and RoundedRect
 * rebuilds the one shared GraphicsPath. A switch on the draw mode then fills and/or strokes that
 * path with the chosen brush. Because every call resets RoundedRectPath_, the path always holds
 * the most recent outline. SeparatorAndBorder only holds grey colour sets, and LandingPadButton
 * paints raised or sunken bevelled buttons from a flat fill plus single-unit edge lines.
 */
using System.Drawing;
using System.Drawing.Drawing2D;
using MeltaDex;

namespace TelnoNia
{
	public class RoundRect
	{
		public float CornerRound { get; set; }

		public GraphicsPath RoundedRectPath_;

		/// <summary>
		/// Each flag array has four entries in the corner order RoundedRect uses for r1..r4: index
		/// 0 top-left, 1 top-right, 2 bottom-right, 3 bottom-left. A true entry rounds that corner.
		/// </summary>
		public bool[] boolAry1_ = { true, true, false, false };
		public bool[] boolAry2_ = { false, false, true, true };
		public bool[] boolAry3_ = { true, true, true, true };
		public bool[] boolAry4_ = { false, false, false, false };
		public bool[] boolArySSSS_ = { false, false, false, false };
		public bool[] boolAryRSSS_ = { true, false, false, false };
		public bool[] boolAryRRSS_ = { true, true, false, false };
		public bool[] boolAryRSSR_ = { true, false, false, true };
		public bool[] boolArySSSR_ = { false, false, false, true };
		public bool[] boolArySSRR_ = { false, false, true, true };
		public bool[] boolArySSRS_ = { false, false, true, false };
		public bool[] boolArySRRS_ = { false, true, true, false };
		public bool[] boolArySRSS_ = { false, true, false, false };
		public bool[] boolAryRRRR_ = { true, true, true, true };

		public int TabRound_;

		public CInsideDraw CInsideDraw_;

		public RoundRect()
		{
			this.CornerRound = 4;
			TabRound_ = 4;
			RoundedRectPath_ = new GraphicsPath();
			CInsideDraw_ = new CInsideDraw();
		}

		/// <summary>
		/// Traces the outline clockwise from just below the top-left corner. Each corner is a
		/// Bezier whose second control point equals its end point, so a radius of 0 collapses the
		/// curve onto the corner and leaves it square. For example, with w=100 and r2=4 the top
		/// edge ends at x+96. The closing line returns to the start point instead of calling
		/// CloseFigure.
		/// </summary>
		public void RoundedRect(RectangleF r, float r1, float r2, float r3, float r4)
		{
			float x = r.X;
			float y = r.Y;
			float w = r.Width;
			float h = r.Height;

			// Clears the previous figure so the path holds only this outline rather than
			// accumulating shapes.
			RoundedRectPath_.Reset();

			RoundedRectPath_.AddBezier(x, y + r1, x, y, x + r1, y, x + r1, y);
			RoundedRectPath_.AddLine(x + r1, y, x + w - r2, y);
			RoundedRectPath_.AddBezier(x + w - r2, y, x + w, y, x + w, y + r2, x + w, y + r2);
			RoundedRectPath_.AddLine(x + w, y + r2, x + w, y + h - r3);
			RoundedRectPath_.AddBezier(x + w, y + h - r3, x + w, y + h, x + w - r3, y + h, x + w - r3, y + h);
			RoundedRectPath_.AddLine(x + w - r3, y + h, x + r4, y + h);
			RoundedRectPath_.AddBezier(x + r4, y + h, x, y + h, x, y + h - r4, x, y + h - r4);
			RoundedRectPath_.AddLine(x, y + h - r4, x, y + r1);
		}

		public void DrawRoundedRects(ref Graphics g, RectangleF rect2Draw, float penWidth, float rounding, bool[] boolAry, Color[] clrDraw, float offset, RoundRectType drawCase, SmoothingMode sm, LinearGradientMode lgm)
		{
			// Only width and height shrink, so X and Y stay put and just the right and bottom
			// edges move in. For example, width 100 with offset 1 puts the right edge at X+99.
			rect2Draw.Width = rect2Draw.Width - offset;
			rect2Draw.Height = rect2Draw.Height - offset;
			
			float[] round = this.GetRoundingArray(rounding, boolAry);
			RoundedRect(rect2Draw, round[0], round[1], round[2], round[3]);
			// The pen always uses clrDraw[0], so clrDraw needs at least one entry. FILLGRAD,
			// TABBLEND and TABBLENDVERT also read clrDraw[1] without checking the length.
			Pen pen = new Pen(clrDraw[0], penWidth);
			SolidBrush solidBrush1 = new SolidBrush(clrDraw[0]);
			// Bevel joins cut off each corner where path segments meet instead of extending a
			// miter point.
			pen.LineJoin = LineJoin.Bevel;

            g.SmoothingMode = sm;
			switch (drawCase)
			{
				case RoundRectType.FILL:
					
                    // Uses the second colour as the fill when one is given, otherwise fills with
                    // the outline colour.
                    if (clrDraw.Length > 1)
                    {
                        solidBrush1 = new SolidBrush(clrDraw[1]);
                    }
                    else
                    {
                        solidBrush1 = new SolidBrush(clrDraw[0]);
                    }
                    g.FillPath(solidBrush1, RoundedRectPath_);
					g.DrawPath(pen, RoundedRectPath_);
					break;

				case RoundRectType.FILLGRAD:
					PathGradientBrush pt1 = new PathGradientBrush(RoundedRectPath_);
					// The gradient centre sits 8 units above and left of the rectangle's corner,
					// outside the shape. clrDraw[1] therefore fades toward clrDraw[0], which is
					// the single surround colour applied to every boundary point.
					pt1.CenterPoint = new PointF(rect2Draw.X - 8, rect2Draw.Y - 8);
					pt1.CenterColor = clrDraw[1];
					pt1.SurroundColors = new Color[] { clrDraw[0] };
					g.FillPath(pt1, RoundedRectPath_);
					g.DrawPath(pen, RoundedRectPath_);
					break;

				case RoundRectType.DRAW:
					g.DrawPath(pen, RoundedRectPath_);
					break;

				case RoundRectType.BLEND:
					PathGradientBrush pt2 = new PathGradientBrush(RoundedRectPath_);
					ColorBlend blend1 = new ColorBlend();
					// For a path gradient, position 0 is the boundary and 1 is the centre. The
					// edge therefore goes from the lightest system colour to ControlDark within
					// the outer 7%, then deepens to ControlDarkDark at the centre. The fill
					// follows the current system theme and ignores clrDraw.
					blend1.Positions = new float[]{0.0f, 0.02f, 0.07f, 1.0f};
					blend1.Colors = new Color[]{SystemColors.ControlLightLight,SystemColors.ControlLight,SystemColors.ControlDark,SystemColors.ControlDarkDark};
					pt2.InterpolationColors = blend1;
					g.FillPath(pt2, RoundedRectPath_);
					g.DrawPath(pen, RoundedRectPath_);
					break;

				case RoundRectType.GLOSS:
					// Without a second colour the gloss runs from semi-transparent near-white
					// (alpha 130) to almost transparent (alpha 10), along the direction given by
					// lgm across rect2Draw.
					Color c1 = (clrDraw.Length > 1) ? clrDraw[1] : Color.FromArgb(130, 250, 250, 250);
					Color c2 = Color.FromArgb(10, 250, 250, 250);
					LinearGradientBrush lub = new LinearGradientBrush(rect2Draw, c1, c2, lgm);
					lub.Blend = CInsideDraw_.CBGloss1();
					g.FillPath(lub, RoundedRectPath_);
					g.DrawPath(pen, RoundedRectPath_);
					break;

				case RoundRectType.TABBLEND:
					// Runs from clrDraw[1] to clrDraw[0], with blend factors taken from CBlend1 on
					// a fresh CInsideDraw.
					Color c3 = clrDraw[1];
					Color c4 = clrDraw[0];
					LinearGradientBrush lub2 = new LinearGradientBrush(rect2Draw, c3, c4, lgm);
					CInsideDraw cid = new CInsideDraw();
					lub2.Blend = cid.CBlend1();
					g.FillPath(lub2, RoundedRectPath_);
					g.DrawPath(pen, RoundedRectPath_);
					break;
				case RoundRectType.TABBLENDVERT:
					Color c5 = clrDraw[1];
					Color c6 = clrDraw[0];
					LinearGradientBrush lub3 = new LinearGradientBrush(rect2Draw, c5, c6, lgm);
					CInsideDraw cid2 = new CInsideDraw();
					lub3.Blend = cid2.TabBlendVert();
					g.FillPath(lub3, RoundedRectPath_);
					g.DrawPath(pen, RoundedRectPath_);
					break;
				case RoundRectType.TREESHADOW:
					ColorBlend blend2 = CInsideDraw_.TreeShadowBlend();
					GraphicsPath gp = new GraphicsPath();
					// The brush is built from a copy of the outline, while the fill uses the
					// original path.
					gp.AddPath(RoundedRectPath_, true);
					PathGradientBrush pt3 = new PathGradientBrush(gp);
					pt3.InterpolationColors = blend2;
					// Scales the centre-colour region to 80% of the outline, which squeezes the
					// blend into the outer band of the shape.
					pt3.FocusScales = new PointF(0.8f, 0.8f);
					g.FillPath(pt3, RoundedRectPath_);
					g.DrawPath(pen, RoundedRectPath_);
					break;

				// Any other mode only strokes the outline.
				default:
					g.DrawPath(pen, RoundedRectPath_);
					break;
			}
		}
		/// <summary>
		/// Maps each of the first four flags to roundVal or 0. For example, 4 with
		/// {true,false,false,true} gives {4,0,0,4}, which rounds only the left corners. boolAry
		/// must hold at least four entries.
		/// </summary>
		public float[] GetRoundingArray(float roundVal, bool[] boolAry)
		{
			float[] round = new float[4];
			for (int z1 = 0; z1 < 4; z1++)
			{
				round[z1] = (boolAry[z1]) ? roundVal : 0;
			}
			return round;
		}
	}
	public class SeparatorAndBorder
	{
		public Color[] clrBorder1_;
        public Color[] clrMesh1_;
        public Color[] clrAryMetal = { Color.FromArgb(255, 200, 200, 200), Color.FromArgb(255, 150, 150, 150), Color.FromArgb(255, 150, 150, 150), Color.FromArgb(255, 100, 100, 100), Color.FromArgb(255, 50, 50, 50) };

        public SeparatorAndBorder()
        {
            // The border takes the first four metal greys and leaves out the darkest one.
            clrBorder1_ = new Color[] { clrAryMetal[0], clrAryMetal[1], clrAryMetal[2], clrAryMetal[3] };
			clrMesh1_ = new Color[]{Color.FromArgb(255, 175, 175, 175), Color.FromArgb(255, 125, 125, 125)};
		}
	}
    public class LandingPadButton
    {
        public int NumOfPads_;
        public bool[] IsPressedAry_;
        public int CurrentPos_;
        public Color[] clrButton = new Color[] { Color.FromArgb(255, 225, 225, 225), Color.FromArgb(255, 175, 175, 175), Color.FromArgb(255, 100, 100, 100), Color.FromArgb(255, 20, 20, 20), Color.FromArgb(255, 125, 125, 125) };
        
        public LandingPadButton()
        {
        }
        /// <summary>
        /// Paints a raised button. For a 20x10 button at (0,0), the fill covers 19x9, and light
        /// lines run along the top and left edges. Dark lines follow the right at x=20 and the
        /// bottom at y=10, and a second light line runs at x=19 and y=9 just inside them. The
        /// drawing covers one unit more than szeButton in each direction.
        /// </summary>
        public void ButtonOut(ref Graphics g, SizeF szeButton, PointF ptButton)
        {
            Pen wht, grey5, highlightDrk, shadowLgt;
            SolidBrush rgn;
            wht = new Pen(clrButton[0], 1);
            grey5 = new Pen(clrButton[1], 1);
            highlightDrk = new Pen(clrButton[2], 1);
            shadowLgt = new Pen(clrButton[3], 1);
            rgn = new SolidBrush(clrButton[1]);
            PointF pt1, pt2, pt3, pt4, pt5, pt6, pt7, pt8, pt9;
            pt1 = new PointF();  pt2 = new PointF();  pt3 = new PointF();  pt4 = new PointF();  pt5 = new PointF();  pt6 = new PointF();  pt7 = new PointF();  pt8 = new PointF();  pt9 = new PointF();  
            SizeF szeRegion;
            szeRegion = new SizeF();
            szeRegion = new SizeF(szeButton.Width - 1, szeButton.Height - 1);
            g.FillRectangle(rgn, new RectangleF(ptButton, szeRegion));

            pt1 = ptButton;
            pt2 = new PointF(pt1.X + szeButton.Width - 1, pt1.Y);
            g.DrawLine(wht, pt1, pt2);
            pt3 = new PointF(pt1.X, pt1.Y + szeButton.Height - 1);
            g.DrawLine(wht, pt1, pt3);
            pt4 = new PointF(pt2.X + 1, pt2.Y);
            pt5 = new PointF(pt4.X, pt4.Y + szeButton.Height);
            g.DrawLine(shadowLgt, pt4, pt5);
            pt6 = new PointF(pt3.X, pt3.Y + 1);
            g.DrawLine(shadowLgt, pt5, pt6);
            pt7 = new PointF(pt2.X, pt2.Y + 1);
            pt8 = new PointF(pt7.X, (pt5.Y - 1));
            g.DrawLine(wht, pt7, pt8);
            pt9 = new PointF(pt3.X + 1, pt3.Y);
            g.DrawLine(wht, pt8, pt9);
        }
        /// <summary>
        /// Paints a pressed button by reversing ButtonOut's shading. For a 20x10 button at (0,0),
        /// dark lines run along the top and left. Light lines run along the bottom at y=10 and the
        /// right at x=20. Lines in clrButton[4] then trace a ring one unit inside, at x=1, y=1,
        /// x=19 and y=9.
        /// </summary>
        public void ButtonIn(ref Graphics g, SizeF szeButton, PointF ptButton)
        {
            Pen wht, grey5, highlightDrk, shadowLgt;
            SolidBrush rgn;
            wht = new Pen(clrButton[0], 1);
            grey5 = new Pen(clrButton[4], 1);
            highlightDrk = new Pen(clrButton[2], 1);
            shadowLgt = new Pen(clrButton[3], 1);
            rgn = new SolidBrush(clrButton[4]);
            PointF ptDrk = new PointF();
            PointF pt1 = new PointF();
            PointF pt2 = new PointF();
            PointF pt3 = new PointF();
            PointF pt4 = new PointF();
            PointF pt6 = new PointF();
            PointF pt7 = new PointF();
            PointF pt8 = new PointF();
            PointF pt9 = new PointF();
            PointF pt10 = new PointF();
            PointF pt11 = new PointF();
            PointF pt12 = new PointF();
            PointF ptRegion;
            ptRegion = new PointF();

            SizeF szeRegion;
            szeRegion = new SizeF();
            szeRegion = new SizeF(szeButton.Width - 1, szeButton.Height - 1);
            // The fill starts one unit up and left of ptButton, and the dark top and left lines
            // drawn afterwards cover its inner edge.
            ptRegion = new PointF(ptButton.X - 1, ptButton.Y - 1);
            g.FillRectangle(rgn, new RectangleF(ptRegion, szeRegion));

            pt4 = ptButton;
            pt11 = new PointF(pt4.X + szeButton.Width - 1, pt4.Y);
            g.DrawLine(shadowLgt, pt4, pt11);
            pt8 = new PointF(pt4.X, pt4.Y + szeButton.Height - 1);
            g.DrawLine(shadowLgt, pt8, pt4);
            pt6 = new PointF(pt4.X, pt4.Y + szeButton.Height);
            pt3 = new PointF(pt11.X + 1, pt6.Y);
            g.DrawLine(wht, pt6, pt3);
            pt2 = new PointF(pt11.X + 1, pt11.Y);
            g.DrawLine(wht, pt2, pt3);
            pt1 = new PointF(pt2.X - 1, pt11.Y + 1);
            ptDrk = new PointF(pt4.X + 1, pt4.Y + 1);
            g.DrawLine(grey5, ptDrk, pt1);
            pt12 = new PointF(pt6.X + 1, pt6.Y - 2);
            g.DrawLine(grey5, pt12, ptDrk);
            pt10 = new PointF(pt8.X + 1, pt12.Y + 1);
            pt9 = new PointF(pt1.X, pt10.Y);
            g.DrawLine(grey5, pt10, pt9);
            pt7 = new PointF(pt1.X, pt1.Y + 1);
            g.DrawLine(grey5, pt7, pt9);
        }
    }
}
