using System.Drawing;
using System.Windows.Forms;


namespace TelnoNia
{
	public class LandingPad
	{
		public bool IsPressed_= false;
		
		public bool IsTitleBar_ = false;
		public PointF PtLandSt_= new PointF(0,0); 
		public PointF PtLandDst_= new PointF(0,0);
		public PointF PtLandEnd_ = new PointF(0,0); 
		public PointF PtLandMidSt_= new PointF(0,0);
		public PointF PtLandMidEnd_ = new PointF(0,0);
		
		
		
		public RectangleF RectLandSt_ = new RectangleF(0,0,0,0);
		public RectangleF RectLandEnd_ = new RectangleF(0,0,0,0);
		public RectangleF RectOutArrow_ = new RectangleF(0,0,0,0);
		public RectangleF RectInnerArrow_ = new RectangleF(0,0,0,0);
		
		//Normalized Versions of these Points and Recs
		public PointF PtLandStNorm_ = new PointF(0,0);
		public PointF PtLandEndNorm_ = new PointF(0,0);
		public PointF PtLandMidStNorm_ = new PointF(0,0);
		public PointF PtLandMidEndNorm_ = new PointF(0,0);
		
		public PointF[] PtLandEndArrow_ = new PointF[7];
		public PointF[] PtLandEndArrowNorm_ = new PointF[7];
		
		
		
		public RectangleF RectLandStNorm_ = new RectangleF(0,0,0,0);
		public RectangleF RectLandEndNorm_ = new RectangleF(0,0,0,0);
		public RectangleF RectOutArrowNorm_ = new RectangleF(0,0,0,0);
		public RectangleF RectInnerArrowNorm_ = new RectangleF(0,0,0,0);
		
		public RectangleF Bounds_ = new RectangleF(0,0,0,0);
		public RectangleF BoundsNorm_ = new RectangleF(0,0,0,0);
		
		public PointF LPPtNorm_ = new PointF(0,0);
		
		public bool IsLeft = false;
		public bool IsOver_ = false;
		
		
		//Normalize Returns a PointF based on various offsets, scrollbars, and past operations on our d3d world.
		public delegate PointF Norm(PointF pt, int normCase, bool nullOp);
		public delegate PointF Norm0(PointF pt);
		//We only build the *Norms if we absolutely have to! (When we have a pointer going to a target or alternatively there is a pointer from another window to this one!)
		public void Normalize(bool isPtrSrc, bool isPtrTarget, Norm0 norm)
		{
		    if(isPtrSrc || isPtrTarget)
		    {
			    PtLandEndNorm_ = norm(PtLandEnd_);
			    PtLandStNorm_ = norm(PtLandSt_);
			    PtLandMidEndNorm_ = norm(PtLandMidEnd_);
			    PtLandMidStNorm_ = norm(PtLandMidSt_);
		    }
			
			// Bounds are re-normalized on every call, even when neither flag is set and the arrow
			// points are left stale.
			BoundsNorm_.Location = norm(Bounds_.Location);
		}
		
		/// <summary>
		/// Shifts the already normalized points by the scroll amount times its scale, so each call
		/// stacks on the last result; calling it twice without renormalizing moves points twice.
		/// </summary>
		public void NormalizeFast(bool isPtrSrc, bool isPtrTarget, int hsbScroll, int vsbScroll, float hsbScale, float vsbScale)
		{
			if(isPtrSrc || isPtrTarget)
			{ // we are in this function because this correlation has one or more pointers sent from its window
				// With hsbScroll 3 and hsbScale 2.5, X drops by 7.5.
				PtLandEndNorm_.X = PtLandEndNorm_.X - hsbScroll  * hsbScale;
				PtLandEndNorm_.Y = PtLandEndNorm_.Y - vsbScroll  * vsbScale;
				
				PtLandStNorm_.X = PtLandStNorm_.X - hsbScroll  * hsbScale;
				PtLandStNorm_.Y = PtLandStNorm_.Y - vsbScroll  * vsbScale;
				
				PtLandMidEndNorm_.X = PtLandMidEndNorm_.X - hsbScroll  * hsbScale;
				PtLandMidEndNorm_.Y = PtLandMidEndNorm_.Y - vsbScroll  * vsbScale;
				
				PtLandMidStNorm_.X = PtLandMidStNorm_.X - hsbScroll  * hsbScale;
				PtLandMidStNorm_.Y = PtLandMidStNorm_.Y - vsbScroll  * vsbScale;
			}

			// Unlike the points above, LPPtNorm_ starts from raw Bounds_ each time, so it does not
			// build up over calls.
			LPPtNorm_.X = Bounds_.X - hsbScroll  * hsbScale;
			LPPtNorm_.Y = Bounds_.Y - vsbScroll  * vsbScale;
		}
		
		
		
		//Calcs Sizes and sets the destinations for where to draw the object based on what we are given from ptrgrid.
		public void PreCompute(float spaceOffsetX, float spaceOffsetY, float selfOffset, float usableY, float usableX, float padY, int index, 
		                       PointF[]fieldLocations, float columnWidth, SizeF szeLand, bool isPointingLeft, bool IsTitleBar, Norm0 norm)
		{
			IsTitleBar_ = IsTitleBar;

			PointF ptFieldLoc = fieldLocations[index];
			
			
			
			Bounds_ = new RectangleF(new PointF( ptFieldLoc.X, ptFieldLoc.Y),
				                new SizeF(columnWidth, szeLand.Height));
			
			BoundsNorm_ = Bounds_; // That's all we do here!
			LPPtNorm_ = Bounds_.Location;
			

			if(IsTitleBar)
			{
				
				// A title bar anchors X on the last field location, not on index, while Y still
				// comes from index.
				int histidx = fieldLocations.Length -1;
                          
				PtLandEnd_ = new PointF(fieldLocations[histidx].X + columnWidth - 8, fieldLocations[index].Y + spaceOffsetY);
				// PtLandSt_ sits padY + selfOffset below the end, so selfOffset separates several
				// arrows landing on one pad.
				PtLandSt_ = new PointF(PtLandEnd_.X - 10, PtLandEnd_.Y + padY + selfOffset);
				PtLandMidSt_ = new PointF(PtLandEnd_.X,PtLandSt_.Y + padY/2);

				

				if(isPointingLeft)
				{
					// The one-unit X shift gives the middle segment its direction; a title bar's
					// shift runs opposite to a normal field's for the same isPointingLeft.
					PtLandMidEnd_ = new PointF(PtLandEnd_.X - 1,PtLandEnd_.Y + padY/2);
				}
				else
				{
					PtLandMidEnd_ = new PointF(PtLandEnd_.X + 1,PtLandEnd_.Y + padY/2);
				}
				
				
			}
			else
			{
				// Pointing left lands on the field's right edge (X + columnWidth); otherwise it
				// lands on the left edge.
				if(isPointingLeft)
					PtLandEnd_ = new PointF(fieldLocations[index].X + columnWidth, fieldLocations[index].Y + spaceOffsetY);
				else
					PtLandEnd_ = new PointF(fieldLocations[index].X, fieldLocations[index].Y + spaceOffsetY);
				
				
				PtLandSt_ = new PointF(PtLandEnd_.X, PtLandEnd_.Y + padY + selfOffset);
				PtLandMidSt_ = new PointF(PtLandEnd_.X,PtLandSt_.Y + padY/2);

				if(isPointingLeft)
					PtLandMidEnd_ = new PointF(PtLandEnd_.X + 1,PtLandEnd_.Y + padY/2);
				else
					PtLandMidEnd_ = new PointF(PtLandEnd_.X - 3,PtLandEnd_.Y + padY/2);
			}
		}
		
	}
}
