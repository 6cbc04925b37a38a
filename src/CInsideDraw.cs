using System.Drawing;
using System.Windows.Forms;
using System.Drawing.Drawing2D;


using C = System.Drawing.Color;
using MeltaDex;
namespace TelnoNia
{
    public class CInsideDraw
	{
		#region data members
		public Blend GlossBlend_;
		public ColorBlend TreeShadowBlend_;
		#endregion

		#region public methods
		public CInsideDraw() 
		{
			// initialize colors and blends.
			InitializeGlossBlend();
			InitializeTreeShadowBlend();
		}

		public void InitializeGlossBlend()
		{		
			GlossBlend_ = new Blend();
			// Factors and positions must have equal length, with positions running from 0 to 1;
			// the gloss reaches full end colour at the halfway point and stays there.
			float[] f =      { .01f, .25f, .50f,.75f, 1.0f, 1.0f, 1.0f };
			float[] pos = {0.0f, .12f,  .25f, .36f, .50f, .6f, 1.0f }; 

			GlossBlend_.Factors = f;
			GlossBlend_.Positions = pos;
		}

		public void InitializeTreeShadowBlend()
		{
			// fill out outer areas with darker shades, inner area with lighter shades
			TreeShadowBlend_ = new ColorBlend();
	
			// Every stop shares alpha 70, so the shadow is equally translucent throughout and only
			// the hue changes.
			C[] colors = { C.FromArgb(70, 70, 70, 70),
							 C.FromArgb(70,C.FromArgb(12, 92, 173)), 
							 C.FromArgb(70, C.FromArgb(112, 179, 245)), 
							 C.FromArgb(70, C.FromArgb(225, 239, 253)), 
							 C.FromArgb(70, C.FromArgb(249, 252, 255))};
    				 
			// Four of the five stops fall within the first 15% of the gradient, so the dark edge
			// is narrow and the light inner colour fills the rest.
			float[] positions = {0.0f, 0.01f, 0.025f, .15f, 1.0f};
            TreeShadowBlend_.Colors = colors;
			TreeShadowBlend_.Positions = positions;
		}

        

        public Blend CBlend1()
        {
            Blend gBlend = new Blend();
            // The factors dip to 0.4 at position 0.2 and rise back to 1 at the end, giving a
            // highlight band near the top.
            float[] factors = { .8f, .75f, .7f, .65f, .6f, .5f, .4f, .5f, .65f, .75f, .9f, 1f };
            float[] pos = { 0f, .05f, .08f, .10f, .13f, .15f, .2f, .5f, .65f, .8f, .9f, 1f };
            gBlend.Factors = factors;
            gBlend.Positions = pos;

            return gBlend;
        }

        public Blend TabBlendVert()
        {
            Blend gBlend = new Blend();
            // Shares the positions of CBlend1 but starts at full strength and bottoms out at 0.6
            // at the middle.
            float[] factors = { 1f, 1f, .9f, .9f, .85f, .82f, .75f, .6f, .65f, .7f, .75f , .8f};         
            float[] pos = { 0f, .05f, .08f, .10f, .13f, .15f, .2f, .5f, .65f, .8f, .9f, 1f };
            gBlend.Factors = factors;
            gBlend.Positions = pos;

            return gBlend;
        }

		public Blend CBGloss1()
		{
            return GlossBlend_;
			
		}

		public ColorBlend TreeShadowBlend()
		{
			return TreeShadowBlend_;
		}

		#endregion

		#region interface methods
		public void PredrawVistaButton()
		{

		}


		/// <summary>
		/// Rounding must hold four corner radii, upper left first and then clockwise; radii of 2 or
		/// less give zero or negative radii on the inner path.
		/// </summary>
		public void DrawGraphicsPathVista(ref Graphics g, RectangleF rectVista,			
											float[] Rounding, 
											  bool DrawArrow,
											  bool IsPointingLeft,
											  bool IsMouseOver)											  
		{
			
            RectangleF rectOuter = rectVista;
			RectangleF rectInner = rectVista;
			RectangleF rectTopper = rectVista;
            RectangleF rectGlow = rectVista;
			RectangleF rectTri;  // to be used for drawingtriangle

			g.SmoothingMode = SmoothingMode.HighQuality;

			// low alpha version
			Color clrTop = Color.FromArgb(130, 250, 250, 250); 
			// nearly transparent white
			Color clrBottom = Color.FromArgb(10, 250, 250, 250); 
 
			Color clrGlowLow = Color.FromArgb(0, 250, 250, 250);
            Color clrGlowHi = Color.FromArgb(200, Color.FromArgb(163, 207, 253));
			
			// shrink draw position by a few pixels
			rectInner.Inflate(-2, -2); 

			// shrink the outer area, enlargen the clipping area and move the glow area to the lower half
			rectOuter.Inflate(-1, -1);
					rectTopper.Inflate(1,1);
		// The glow starts 2 pixels above the vertical middle and overhangs each side by 5 pixels.
		rectGlow.Y += rectGlow.Height/2;
			rectGlow.Y -= 2;
			rectGlow.Width += 10;
			rectGlow.X -= 5;

            //*****************************
            // Get Graphics Paths
            //****************************
            GraphicsPath outerPath = RoundingRect(rectVista, Rounding[0], Rounding[1], Rounding[2], Rounding[3]);
            // Each nested rectangle changes its radius by the same amount as its inset, so the
            // corners stay concentric.
            GraphicsPath shadowPath = RoundingRect(rectOuter, Rounding[0] - 1, Rounding[1] - 1, Rounding[2] - 1, Rounding[3] - 1);
            GraphicsPath innerPath = RoundingRect(rectInner, Rounding[0] - 2, Rounding[1] - 2, Rounding[2] - 2, Rounding[3] - 2);
            GraphicsPath topperPath = RoundingRect(rectTopper, Rounding[0] + 1, Rounding[1] + 1, Rounding[2] + 1, Rounding[3] + 1);
		
			// limit drawing to inside this path
			g.SetClip(topperPath);

			// fill the button body
			g.FillPath(new SolidBrush(Color.Black), outerPath);

			if (IsMouseOver)
			{
				// The glow is drawn after the black body and before the gloss, so the gloss covers
				// it.
				DrawGlow(g, rectGlow, clrGlowLow, clrGlowHi);
			}

			// make arrow 1/2 size of button if it is to be drawn
			if (DrawArrow == true)
			{
				rectTri = rectInner;
				float smallSize = rectTri.Height * 0.5f;
				// Both sides use the height, so the arrow is a centred square half the inner
				// height, e.g. an inner height of 20 gives a 10 by 10 box inset 5 from the top.
				rectTri.Y += (rectTri.Height - smallSize)/2;
				rectTri.X += (rectTri.Width - smallSize) / 2;
				rectTri.Height = smallSize;
				rectTri.Width = smallSize;
				DrawTriangle(ref g, rectTri, IsPointingLeft, DrawAction.FILLDRAW, Color.LightYellow, C.Gold);
			}

			// The brush spans the full button rectangle, so its blend positions map onto the whole
			// height.
			LinearGradientBrush brushGloss = new LinearGradientBrush(rectVista, clrTop, clrBottom, LinearGradientMode.Vertical);
			brushGloss.Blend = CBGloss1();
			g.FillPath(brushGloss, outerPath);

			g.DrawPath(new Pen(Color.Black, 1), outerPath);

			// reset clipping region... to clear for text area
			g.ResetClip();
		}
		#endregion
		#region private methods

		/// <summary>
		/// Returns a round-cornered rectangle path.
		/// </summary>
		/// <param name="r">Dimensions of target area for drawing</param>
		/// <param name="r1">Radius of upper left round corner</param>
		/// <param name="r2">Radius of upper right round corner</param>
		/// <param name="r3">Radius of bottom right round corner</param>
		/// <param name="r4">Radius of bottom left round corner</param>
		public GraphicsPath RoundingRect(RectangleF r, float r1, float r2, float r3, float r4)
		{
			float left = r.X;
			float top = r.Y;
			float w = r.Width;
			float h = r.Height;
			GraphicsPath path = new GraphicsPath();
			path.Reset();
			// Each corner is a Bezier whose control points sit at the sharp corner, giving a
			// rounded approximation; radius 0 produces a square corner.
			path.AddBezier(left, top + r1, left, top, left + r1, top, left + r1, top);//Upper left corner
			path.AddLine(left + r1, top, left + w - r2, top); //Top edge
			path.AddBezier(left + w - r2, top, left + w, top, left + w, top + r2, left + w, top + r2);//upper right corner
			path.AddLine(left + w, top + r2, left + w, top + h - r3); //Right edge
			path.AddBezier(left + w, top + h - r3, left + w, top + h, left + w - r3, top + h, left + w - r3, top + h);//Lower right corner
			path.AddLine(left + w - r3, top + h, left + r4, top + h); //Bottom edge
			path.AddBezier(left + r4, top + h, left, top + h, left, top + h - r4, left, top + h - r4);//Lower left corner
			// The left edge ends where the first curve began, but the figure is not explicitly
			// closed.
			path.AddLine(left, top + h - r4, left, top + r1);
			return path;		}

		/// <summary>
		///  Fills an ellipse with a radial gradient from the high-alpha color at its center to the low-alpha color at its edge.
		/// </summary>
		public void DrawGlow(Graphics g, RectangleF rectEll, Color clrLowAlpha, Color clrHighAlpha)
		{
			using (GraphicsPath path = new GraphicsPath())
			{
				path.AddEllipse(rectEll.X, rectEll.Y, rectEll.Width, rectEll.Height);

				using (PathGradientBrush brush = new PathGradientBrush(path))
				{
					brush.CenterColor = clrHighAlpha;
					// A single surround colour is applied to every boundary point of the ellipse.
					brush.SurroundColors = new Color[] { clrLowAlpha };
				
					g.FillPath(brush, path);
				}
			}
		}

		/// <summary>
		/// Relies on DrawAction enumeration to determine what type of fill to use.
		/// </summary>
		public void DrawTriangle(ref Graphics g, RectangleF rectTri, bool IsPointingLeft, DrawAction da, Color clrFill,
								   Color clrDraw)
		{						 
		 GraphicsPath path = new GraphicsPath();

		// Boxes narrower or shorter than 4 pixels draw nothing.
		if (rectTri.Width < 4 || rectTri.Height < 4)
			return;

		if (IsPointingLeft == true)
		{			
			path.AddLine(new PointF(rectTri.Right, rectTri.Y), new PointF(rectTri.Right, rectTri.Bottom));			
			// The tip lies at the left edge, vertically centred.
			path.AddLine(new PointF(rectTri.Right, rectTri.Bottom), new PointF(rectTri.Right - rectTri.Width, rectTri.Bottom - rectTri.Height/2f));	
			path.AddLine(new PointF(rectTri.Right - rectTri.Width, rectTri.Bottom - rectTri.Height/2f), new PointF(rectTri.Right, rectTri.Y));	
			
	  } 
	  else  // else draw a right-pointing arraow
	  {
		// half of the height is the width of the largest line
			path.AddLine(new PointF(rectTri.X, rectTri.Y), new PointF(rectTri.X, rectTri.Bottom));			
			path.AddLine(new PointF(rectTri.X, rectTri.Bottom), new PointF(rectTri.X + rectTri.Width, rectTri.Bottom - rectTri.Height/2f));	
			path.AddLine(new PointF(rectTri.X + rectTri.Width, rectTri.Bottom - rectTri.Height/2f), new PointF(rectTri.X, rectTri.Y));	
		}
			
			// Any DrawAction value other than these three draws nothing.
			switch (da)
			{			
					case DrawAction.DRAW:
						g.DrawPath(new Pen(clrDraw, 1), path);
						break;
					case DrawAction.FILL:
						g.FillPath(new SolidBrush(clrFill), path);
						break;
					case DrawAction.FILLDRAW:
						g.FillPath(new SolidBrush(clrFill), path);
						g.DrawPath(new Pen(clrDraw, 1), path);
						break;
			}
		}
		#endregion
	}
}
