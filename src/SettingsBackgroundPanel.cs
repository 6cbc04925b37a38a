/*
 * Draws a settings page background: breadcrumb text on white, an orange band from y = 40 carrying
 * a large title, and a bordered light inner box for page controls. InitGraphics derives the fonts,
 * pens and rectangles from the current client size, and Paint only draws those stored values.
 * InitGraphics must therefore run after sizing and before the first paint.
 */
using System.Windows.Forms;
using System.Drawing;

namespace TelnoNia
{
	public class SettingsBackgroundPanel : Panel
	{
		private string TitleString_;
		private Font TitleFont_;
		private SizeF TitleSize_;		
		private PointF TitlePos_;
		
		private string BreadCrumbsString_;
		private Font BreadCrumbsFont_;
		private SizeF BreadCrumbsSize_;
		private PointF BreadCrumbsPos_;

		private Pen OrangePen_;
		private SolidBrush OrangeBrush_;
		private Pen MidnightBluePen_;

		private Point TopLinePoint1_;
		private Point TopLinePoint2_;

		private Rectangle BackgroundRect_;
		private Rectangle InnerRect_;

		private Color BackColor_;

		public SettingsBackgroundPanel(string breadCrumbsString, string titleString)
			: base()
		{
			BreadCrumbsString_ = breadCrumbsString;
			TitleString_ = titleString;
			BackColor_ = Color.WhiteSmoke;

			Paint += new PaintEventHandler(SettingsBackgroundPanel_Paint);
		}

		public Color GetBackColor()
		{
			return this.BackColor_;
		}

		public Point GetUseableUpperLeftCorner()
		{
			return new Point(this.InnerRect_.Left + 15, this.InnerRect_.Top + 15);
		}

		public Size GetUseableSize()
		{
			return new Size(this.InnerRect_.Width - 30, this.InnerRect_.Height - 30);
		}

		public void InitGraphics()
		{	
			this.BreadCrumbsFont_ = new Font(new FontFamily("Arial"), 10, FontStyle.Bold);
			this.BreadCrumbsSize_ = TextRenderer.MeasureText(BreadCrumbsString_, BreadCrumbsFont_);
			this.BreadCrumbsPos_ = new PointF(15, 10);
			
			this.TitleFont_ = new Font(new FontFamily("Arial"), 20, FontStyle.Bold);
			this.TitleSize_ = TextRenderer.MeasureText(TitleString_, TitleFont_);
			this.TitlePos_ = new PointF(15, 55);

			this.OrangePen_ = new Pen(new SolidBrush(Color.FromArgb(255, 204, 102)));
			this.OrangeBrush_ = new SolidBrush(Color.FromArgb(255, 204, 102));

			this.MidnightBluePen_ = new Pen(Brushes.MidnightBlue, 1);
			this.TopLinePoint1_ = new Point(0, 40);
			this.TopLinePoint2_ = new Point(this.ClientRectangle.Width, 40);

			// Example with a 600 by 400 client area. The background is (0,40), 600 by 360.
			// Inflating by -15, -35 gives (15,75), 570 by 290, and the shift moves it to (15,95).
			// The usable corner is then (30,110) and the usable size 540 by 260.
			this.BackgroundRect_= new Rectangle(new Point(0, 40), new Size(this.ClientRectangle.Width, this.ClientRectangle.Height - 40));
			this.InnerRect_ = BackgroundRect_;
			this.InnerRect_.Inflate(-15, -35);
			this.InnerRect_.Location = new Point(this.InnerRect_.Location.X, this.InnerRect_.Location.Y + 20);
		}

		private void SettingsBackgroundPanel_Paint(object sender, PaintEventArgs e)
		{
			Graphics g = e.Graphics;
			g.FillRectangle(Brushes.White, this.ClientRectangle);
			g.DrawString(this.BreadCrumbsString_, this.BreadCrumbsFont_, Brushes.Navy, this.BreadCrumbsPos_);
			g.FillRectangle(this.OrangeBrush_, this.BackgroundRect_);

			g.DrawLine(this.MidnightBluePen_, this.TopLinePoint1_, this.TopLinePoint2_);
			g.DrawString(this.TitleString_, this.TitleFont_, Brushes.Navy, this.TitlePos_);
			g.FillRectangle(Brushes.WhiteSmoke, this.InnerRect_);
			g.DrawRectangle(this.MidnightBluePen_, this.InnerRect_);


			//Border
			Rectangle Inflated = this.ClientRectangle;
			// DrawRectangle covers one pixel past the width and height, so shrinking by one keeps
			// the right and bottom lines inside the panel.
			Inflated.Width -= 1;
			Inflated.Height -= 1;
			g.DrawRectangle(new Pen(Brushes.Black), Inflated);
		}
	}

}
