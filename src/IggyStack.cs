/*
 * Shows a stack region in a borderless form: a gradient meter with labeled leader lines, plus
 * read-only fields for addresses and counts. The owner pushes values through
 * SetAllStackParameters, which stores the StackMeter that Paint reads and fills the text boxes.
 * Paint then draws the title bar, frame, meter, indicators and close button in that order. With no
 * system border, WndProc handles left press, move and release itself to drag the window by its
 * 21-pixel title strip and to hit-test the close button. A user close only hides the form and
 * clears the owner's IgVisible_ flag.
 */
using System;
using System.Drawing;
using System.Drawing.Drawing2D;
using System.Reflection;
using System.ComponentModel;
using System.Windows.Forms;


namespace TelnoNia {
	public class IggyStack : Form {
		/// <summary>
		/// Client coordinates of the last left press; during a title drag it is moved along with
		/// the cursor so it stays the drag anchor.
		/// </summary>
		public Point PtLButtonDown_ = new Point();
		/// <summary>
		/// Latest cursor point from WM_MOUSEMOVE, paired with PtLButtonDown_ to span the selection
		/// rectangle.
		/// </summary>
		public Point PtMouseMove_ = new Point();

		// access
		public Form1 Parent_;
		public Point Location_ObjViewRelative_ = new Point();
		public Point PtRelativeDiff_ = new Point();
		public bool IsLButtonDownTitle_ = false;
		public bool IsLButtonDownClient_ = false;
		/// <summary>
		/// Set by SetLocation; the next WM_MOUSEMOVE clears it and re-anchors instead of moving
		/// again, so drag moves and re-anchors alternate.
		/// </summary>
		public bool IsLocationChanged_ = false;
		public SizeF SzeCloseButton_ = new SizeF();
		public PointF PtCloseButton_ = new PointF();
		/// <summary>
		/// Hover state passed to the close-button image so it can draw a highlighted look.
		/// </summary>
		public bool IsOver_ = false;
		/// <summary>
		/// Hit-test area for the close button, fixed once in Initialize; with a 220-wide client it
		/// is 14x14 at (201, 3).
		/// </summary>
		public RectangleF RectCloseButton_ = new RectangleF();
		/// <summary>
		/// Fixed meter area in client coordinates; DrawStack and the indicator points are all
		/// derived from it.
		/// </summary>
		public RectangleF RectStackMeter_ = new RectangleF();
		public RectangleF RectStackView_ = new RectangleF();
		public PointF[] PtsIndicatorTop_ = null;
		public PointF[] PtsIndicatorBottom_ = null;
		public PointF[] PtsIndicatorCurrent_ = null;
		public Symbols Syms_ = new Symbols();
		private Label LblStartAddress_ = new Label();
		private Label LblStopAddress_ = new Label();
		private Label LblPosAddress_ = new Label();
		private Label LblRemain_ = new Label();
		private Label LblUsed_ = new Label();
		private Label Separator = new Label();
		private Label Separator2 = new Label();

		public TextBox TxtStartAddress_ = new TextBox();
		public TextBox TxtStopAddress_ = new TextBox();
		public TextBox TxtPosAddress_ = new TextBox();
		public TextBox TxtRemain_ = new TextBox();
		public TextBox TxtUsed_ = new TextBox();

		public MeltaDex.DrawingTools DrawTools_ = new MeltaDex.DrawingTools();
		/// <summary>
		/// Replaced by SetStackMeter; while Top_ equals Bottom_ the meter is not drawn.
		/// </summary>
		public StackMeter StackMeter_ = new StackMeter();
		public PointF PtTop_ = new PointF();
		public PointF PtBottom_ = new PointF();
		public PointF PtCurrent_ = new PointF();
		/// <summary>
		/// Grows by 0.2 on each title-strip press and shrinks by 0.2 on each client press; YScale_
		/// is kept equal so scaling stays uniform.
		/// </summary>
		public float XScale_ = 1;
		public float YScale_ = 1;

		// constructors
		public IggyStack(Form1 parent) {
			this.ShowInTaskbar = false;

			Parent_ = parent;

			// Set before any painting so every frame is composed off-screen and repainted on
			// resize.
			this.EnableDoubleBuffering();

			Initialize();

			this.Disposed += new EventHandler(IggyStack_Disposed);
			this.Paint += new PaintEventHandler(IggyStack_Paint);

			Load += new EventHandler(IggyStack_Load);
		}

		private void Initialize() {
			this.AutoScaleDimensions = new System.Drawing.SizeF(6F, 13F);
			this.AutoScaleMode = System.Windows.Forms.AutoScaleMode.Font;
			this.AutoValidate = System.Windows.Forms.AutoValidate.EnablePreventFocusChange;
			// The rows below are laid out from the form's bottom edge upward, each placed relative
			// to the row beneath it, so moving one row shifts all rows above it.
			this.ClientSize = new System.Drawing.Size(220, 420);
			this.FormClosing += new System.Windows.Forms.FormClosingEventHandler(this.IggyStack_FormClosing);
			this.FormBorderStyle = System.Windows.Forms.FormBorderStyle.None;
			this.MaximizeBox = false;
			this.Name = "IggyStackForm";
			this.Text = "IggyStackForm";
			// Label width; each text box starts at its label's right edge, x = 110.
			int fieldw = 100;
			Font fnt = new Font("Arial", 9.25f);

			// place holder used in tabbing
			Button btnPlaceHolder = new Button();
			// TabIndex 0 makes this 1x1 button first in tab order; it is later moved onto
			// TxtStartAddress_'s position so it stays out of the way.
			btnPlaceHolder.TabIndex = 0;
			btnPlaceHolder.Visible = true;
			btnPlaceHolder.Size = new Size(1, 1);
			

			// design form
			LblRemain_.Text = "Remaining Bytes";
			LblRemain_.AutoSize = false;
			LblRemain_.Size = new Size(fieldw, 20);
			// Bottom row: Remaining sits 5 pixels above the form's bottom edge.
			LblRemain_.Location = new Point(10, this.Bottom - LblRemain_.Height - 5);

			TxtRemain_.Location = new Point(LblRemain_.Right, LblRemain_.Top - 2);
			TxtRemain_.Size = new Size(100, LblRemain_.Height);
			TxtRemain_.ReadOnly = true;
			TxtRemain_.Font = fnt;

			LblUsed_.Text = "Used Bytes";
			LblUsed_.AutoSize = false;
			LblUsed_.Size = new Size(fieldw, 20);
			// Each row sits one label height plus 5 pixels above the previous one.
			LblUsed_.Location = new Point(10, LblRemain_.Top - 5 - LblRemain_.Height);

			TxtUsed_.Location = new Point(LblUsed_.Right, LblUsed_.Top - 2);
			TxtUsed_.Size = new Size(100, LblUsed_.Height);
			TxtUsed_.ReadOnly = true;
			TxtUsed_.Font = fnt;

			Separator.BorderStyle = BorderStyle.Fixed3D;
			// The 2-pixel 3D line sits 10 pixels above the Used row and spans the width less 5
			// pixels per side.
			Separator.Location = new Point(5, LblUsed_.Top - 10);
			Separator.Name = "Separator";
			Separator.Size = new Size(Size.Width - 10, 2);

			LblPosAddress_.Text = "Current Address";
			LblPosAddress_.AutoSize = false;
			LblPosAddress_.Size = new Size(fieldw, 20);
			LblPosAddress_.Location = new Point(10, Separator.Top - 5 - LblPosAddress_.Height);

			TxtPosAddress_.Location = new Point(LblPosAddress_.Right, LblPosAddress_.Top - 2);
			TxtPosAddress_.Size = new Size(100, LblPosAddress_.Height);
			TxtPosAddress_.ReadOnly = true;
			TxtPosAddress_.Font = fnt;

			LblStopAddress_.Text = "Top Address";
			LblStopAddress_.AutoSize = false;
			LblStopAddress_.Size = new Size(fieldw, 20);
			LblStopAddress_.Location = new Point(10, LblPosAddress_.Top - 5 - LblPosAddress_.Height);

			TxtStopAddress_.Location = new Point(LblStopAddress_.Right, LblStopAddress_.Top - 2);
			TxtStopAddress_.Size = new Size(100, LblStopAddress_.Height);
			TxtStopAddress_.ReadOnly = true;
			TxtStopAddress_.Font = fnt;

			LblStartAddress_.Text = "Bottom Address";
			LblStartAddress_.AutoSize = false;
			LblStartAddress_.Size = new Size(fieldw, 20);
			// Uses the Top row's Left, which is the same x = 10 as every other label.
			LblStartAddress_.Location = new Point(LblStopAddress_.Left, LblStopAddress_.Top - 5 - LblStopAddress_.Height);

			TxtStartAddress_.Location = new Point(LblStartAddress_.Right, LblStartAddress_.Top - 2);
			TxtStartAddress_.Size = new Size(100, LblStartAddress_.Height);
			TxtStartAddress_.ReadOnly = true;
			TxtStartAddress_.Font = fnt;
			TxtStartAddress_.TabIndex = 1;

			Separator2.BorderStyle = BorderStyle.Fixed3D;
			Separator2.Location = new Point(5, LblStartAddress_.Top - 10);
			Separator2.Name = "Separator2";
			Separator2.Size = new Size(Size.Width - 10, 2);

			// placeholder still at start
			btnPlaceHolder.Location = TxtStartAddress_.Location;

			// Pass everything into this Form's Controls property to see it
			this.Controls.Add(LblStopAddress_);
			this.Controls.Add(LblStartAddress_);
			this.Controls.Add(TxtStopAddress_);
			this.Controls.Add(btnPlaceHolder);
			this.Controls.Add(TxtStartAddress_);
			this.Controls.Add(LblRemain_);
			this.Controls.Add(TxtRemain_);
			this.Controls.Add(LblPosAddress_);
			this.Controls.Add(TxtPosAddress_);
			this.Controls.Add(LblUsed_);
			this.Controls.Add(TxtUsed_);
			this.Controls.Add(Separator);
			this.Controls.Add(Separator2);

			SzeCloseButton_ = new SizeF(14, 14);
			// Right-aligned with a 5-pixel margin and 3 pixels down, inside the 21-pixel title
			// strip.
			PtCloseButton_ = new PointF(ClientSize.Width - 5 - SzeCloseButton_.Width, 3);
			RectCloseButton_ = new RectangleF(PtCloseButton_, SzeCloseButton_);

			// top | bottom | pos | size
			RectStackMeter_ = new RectangleF(10, 30, 80, 220);
		}

		public void EnableDoubleBuffering() {
			this.SetStyle(ControlStyles.ResizeRedraw |
				ControlStyles.OptimizedDoubleBuffer |
				ControlStyles.AllPaintingInWmPaint |
				ControlStyles.UserPaint, true);

			this.UpdateStyles();
		}

		private void IggyStack_Load(Object sender, EventArgs e) {
			// Focus is requested once the form loads, so keystrokes reach it.
			this.Focus();
		}

		private void IggyStack_FormClosing(object sender, FormClosingEventArgs e) {
			// Shown or hidden from main form?
			if(e.CloseReason == CloseReason.FormOwnerClosing || e.CloseReason == CloseReason.WindowsShutDown || e.CloseReason == CloseReason.ApplicationExitCall) {
				// Owner closing, shutdown or an exit call are let through, so the form really
				// closes with the application.
				return;
			}

			// Any other close is cancelled and the form is hidden instead; IgVisible_ is cleared
			// so the owner's flag matches the hidden state.
			e.Cancel = true;
			Parent_.IgVisible_ = false;
			this.Hide();
		}

		private void IggyStack_Paint(Object sender, PaintEventArgs e) {
			Graphics g = e.Graphics;

			// full client size
			Rectangle clientrect = this.ClientRectangle;
			// DrawRectangle covers width+1 by height+1 pixels, so shrinking by one keeps the right
			// and bottom edges of the frame inside the client area.
			clientrect.Width -= 1;
			clientrect.Height -= 1;

			// Draw order sets the layering: title bar, then frame over it, then meter, then the
			// close button on top.
			this.DrawTitleBar(ref g);

			// draw black frame around client
			g.DrawRectangle(new Pen(Color.Black, 1), clientrect.X, clientrect.Y, clientrect.Width, clientrect.Height);

			// draw stack meter
			this.DrawStack(ref g);

			// draw close button
			g.DrawImage(Syms_.DrawCloseButton(new PointF(0, 0), SzeCloseButton_, 2, 4, IsOver_), PtCloseButton_);
		}

		public void IggyStack_Disposed(Object senter, EventArgs e) {
		}

		public void DrawStack(ref Graphics g) {
			try {
				// Unsigned difference of Top_ and Bottom_; Top_ should be at least Bottom_. Equal
				// values skip all drawing, which also avoids dividing by zero below.
				uint totallength = StackMeter_.Top_ - StackMeter_.Bottom_;

				if(totallength != 0) {
					float m11 = 1;
					float m12 = 0;
					float m21 = 0;
					float m22 = 1;

					// offset for form client
					Matrix offset = new Matrix(m11, m12, m21, m22, this.AutoScrollPosition.X, this.AutoScrollPosition.Y);
					offset.Scale(XScale_, YScale_, MatrixOrder.Append);
					
					// relative values
					float relativecur = (StackMeter_.Pos_ - StackMeter_.Bottom_) / (float)totallength;
					float relativeavail = 1 - relativecur;

					RectangleF rectavail = new RectangleF();

					PointF rectavailpos = new PointF(10, 30);
					// Upper part of the meter, 220 * relativeavail tall; at 0.5 that is 110 pixels
					// from y = 30.
					RectangleF rectcur = new RectangleF(rectavailpos, new SizeF(RectStackMeter_.Width, RectStackMeter_.Height * relativeavail));

					// Lower part, starting one pixel below rectcur; at 0.5 it runs from y = 141
					// and is 110 tall. It is later painted gray, so only the upper part shows
					// color.
					rectavail = new RectangleF(RectStackMeter_.X, rectavailpos.Y + rectcur.Height + 1, RectStackMeter_.Width, RectStackMeter_.Height - rectcur.Height);

					// define color blends
					Blend bl1 = DrawTools_.GYRGloss();
					Blend bl2 = DrawTools_.GYRGloss();
					
					// fill entire rectangle with dark gray base color
					g.FillRectangle(new SolidBrush(Color.DarkGray), RectStackMeter_);

					// upper and lower gradient halves
					RectangleF rect = RectStackMeter_;
					// Each half is 111 tall; rect2 starts at y = 140, so the halves overlap by one
					// pixel and leave no seam.
					rect.Height = (rect.Height / 2) + 1;

					RectangleF rect2 = rect;
					rect2.Y += rect.Height - 1;

					// Top half runs green to yellow and bottom half yellow to red, each shaped by
					// a Blend from DrawTools_.
					LinearGradientBrush b1 = new LinearGradientBrush(rect, Color.DarkGreen, Color.Yellow, LinearGradientMode.Vertical);
					b1.Blend = bl1;
					LinearGradientBrush b2 = new LinearGradientBrush(rect2, Color.Yellow, Color.Red, LinearGradientMode.Vertical);
					b2.Blend = bl2;

					// fill stack work rectangles
					g.FillRectangle(b2, rect2);
					// Painting the top half last makes the shared overlap row take its color.
					g.FillRectangle(b1, rect);
					// Gray over rectavail hides the gradient below the fill level. Pos_ near
					// Bottom_ leaves the meter fully colored; Pos_ near Top_ leaves it gray.
					g.FillRectangle(new SolidBrush(Color.DarkGray), rectavail.X, rectavail.Y, rectavail.Width, rectavail.Height);

					// draw image outline
					g.DrawRectangle(new Pen(Color.FromArgb(20, 20, 20)), RectStackMeter_.X, RectStackMeter_.Y, RectStackMeter_.Width, RectStackMeter_.Height);

					// calculate indicator points
					PointF[] pts = {
						new PointF(RectStackMeter_.Right, RectStackMeter_.Y),
						new PointF(rectavail.Right, rectavail.Y),
						new PointF(RectStackMeter_.Right, RectStackMeter_.Bottom)
					};
					
					// reset matrix to identity
					g.ResetTransform();

					// draw cursor indicators
					this.DrawIndicators(ref g, pts);
				}
			}
			catch(Exception ex) {
				// Errors are logged with the method name and stack but not rethrown, so this part
				// of the frame is skipped while the rest of Paint still runs.
				LogComponent.logCritical(ex, MethodInfo.GetCurrentMethod().ToString());
				LogComponent.logStack(ex, "");
			}
		}

		/// <summary>
		/// Builds a rectangle with positive size from the anchor and the current point. Each branch
		/// picks the corner nearest the origin. Example: press (50,80) and move (20,30) take the
		/// third branch, giving (20,30) at 30x50.
		/// </summary>
		public void DrawSelectionRectangle(ref Graphics g) {
			try {
				if(IsLButtonDownClient_) {
					Rectangle rect = new Rectangle();

					// gen based on current, latest mouse position
					if(PtMouseMove_.Y < PtLButtonDown_.Y && PtMouseMove_.X > PtLButtonDown_.X) {
						rect = new Rectangle(PtLButtonDown_.X, PtMouseMove_.Y, PtMouseMove_.X - PtLButtonDown_.X, PtLButtonDown_.Y - PtMouseMove_.Y);
					}
					else if(PtMouseMove_.Y > PtLButtonDown_.Y && PtMouseMove_.X > PtLButtonDown_.X) {
						rect = new Rectangle(PtLButtonDown_.X, PtLButtonDown_.Y, PtMouseMove_.X - PtLButtonDown_.X, PtMouseMove_.Y - PtLButtonDown_.Y);
					}
					else if(PtMouseMove_.Y < PtLButtonDown_.Y && PtMouseMove_.X < PtLButtonDown_.X) {
						rect = new Rectangle(PtMouseMove_.X, PtMouseMove_.Y, PtLButtonDown_.X - PtMouseMove_.X, PtLButtonDown_.Y - PtMouseMove_.Y);
					}
					else {
						rect = new Rectangle(PtMouseMove_.X, PtLButtonDown_.Y, PtLButtonDown_.X - PtMouseMove_.X, PtMouseMove_.Y - PtLButtonDown_.Y);
					}

					// fill selection rectangle
					g.FillRectangle(new SolidBrush(Color.FromArgb(175, 140, 198, 232)), rect);
					g.DrawRectangle(new Pen(Color.FromArgb(23, 81, 115), 1), rect);
				}
			}
			catch(Exception ex) {
				LogComponent.logCritical(ex, MethodInfo.GetCurrentMethod().ToString());
				LogComponent.logStack(ex, "");
			}
		}

		public void DrawTitleBar(ref Graphics g) {
			try {
				// The 21-pixel height matches the title strip that WndProc hit-tests; the top 10
				// pixels get a white gloss fading from alpha 130 to 10.
				Rectangle rectbase = new Rectangle(0, 0, this.Size.Width, 21);
				Rectangle rectgloss = new Rectangle(0, 0, rectbase.Width, 10);

				LinearGradientBrush br = new LinearGradientBrush(rectbase, Color.FromArgb(31, 101, 152), Color.FromArgb(19, 65, 98), LinearGradientMode.Vertical);
				LinearGradientBrush br2 = new LinearGradientBrush(rectgloss, Color.FromArgb(130, 250, 250, 250), Color.FromArgb(10, 250, 250, 250), LinearGradientMode.Vertical);

				// apply windows-like gradient
				Blend Bl = DrawTools_.GlossBlend();
				br2.Blend = Bl;

				// draw rectangles
				g.FillRectangle(br, rectbase);
				g.FillRectangle(br2, rectgloss);
			}
			catch(Exception ex) {
				LogComponent.logCritical(ex, MethodInfo.GetCurrentMethod().ToString());
				LogComponent.logStack(ex, "");
			}
		}

		public void DrawIndicators(ref Graphics g, PointF[] pts) {
			try {
				Font fnt = new Font("Arial", 10.0f);
				g.SmoothingMode = SmoothingMode.AntiAlias;

				// define labels
				string topstr = "Bottom Address";
				string curstr = "Current Address";
				string botstr = "Top Address";
				IndicatorBreach breach = IndicatorBreach.NONE;

				Brush brBlack = Brushes.Black;
				Pen pnBlack = new Pen(Color.Black, 1.0f);

				// measure label size
				SizeF strsize = g.MeasureString(topstr, fnt);

				// place top label next to the top point, bottom label next to the bottom point
				PointF pttop = new PointF(pts[0].X + 20, pts[0].Y);
				// All labels sit 20 pixels right of their point; the bottom one is raised by its
				// height less 2 so it ends near the meter's bottom.
				PointF ptbot = new PointF(pts[2].X + 20, pts[2].Y - strsize.Height + 2);

				// place current label based on if there's a collision at top/bottom
				PointF ptcur;
				// If the middle label would overlap the top label, it is pushed 10 pixels below
				// it. If it would overlap the bottom label, it is lifted 10 pixels above. Example
				// with a height of 16: pts[0].Y 30 and pts[1].Y 40 gives 40 < 46, so TOP applies
				// and ptcur.Y becomes 56.
				if(pts[1].Y < pttop.Y + strsize.Height) {
					// collides with top, place below the top label
					ptcur = new PointF(pts[1].X + 20, pttop.Y + strsize.Height + 10);
					breach = IndicatorBreach.TOP;
				}
				else if(pts[1].Y + strsize.Height > ptbot.Y) {
					// collides with bottom, place above the bottom label
					ptcur = new PointF(pts[1].X + 20, ptbot.Y - strsize.Height - 10);
					breach = IndicatorBreach.BOT;
				}
				else {
					// safe, just draw it next to the pts[1]
					ptcur = new PointF(pts[1].X + 20, pts[1].Y);
				}

				// define indicator points
				PointF ptindlefttop = new PointF(pts[0].X + 2, pts[0].Y);
				PointF ptindleftmidtop = new PointF(pts[0].X + 10, pts[0].Y);
				PointF ptindrt = new PointF(pttop.X - 2, pttop.Y + (strsize.Height / 2));

				PointF ptindleftmidcur = new PointF(pts[1].X + 2, pts[1].Y);
				PointF ptindrtmidcur = new PointF(ptcur.X - 2, ptcur.Y + (strsize.Height / 2));

				PointF ptindleftmidcurjt;
				// Both breach cases put the elbow at the displaced label's mid-height, so the
				// leader rises or falls vertically before turning. Without a breach the elbow
				// stays level with pts[1].
				if(breach == IndicatorBreach.TOP) {
					ptindleftmidcurjt = new PointF(pts[1].X + 10, ptindrtmidcur.Y);
				}
				else if(breach == IndicatorBreach.BOT) {
					ptindleftmidcurjt = new PointF(pts[1].X + 10, ptindrtmidcur.Y);
				}
				else {
					ptindleftmidcurjt = new PointF(pts[1].X + 10, pts[1].Y);
				}
				
				PointF ptindleftbot = new PointF(pts[2].X + 2, pts[2].Y);
				PointF ptindleftmidbot = new PointF(pts[2].X + 10, pts[2].Y);
				PointF ptindrtbot = new PointF(ptbot.X - 2, ptbot.Y + (strsize.Height / 2));

				// draw the indicator jumps
				g.DrawLine(pnBlack, ptindlefttop, ptindleftmidtop);
				g.DrawLine(pnBlack, ptindleftmidtop, ptindrt);

				g.DrawLine(pnBlack, ptindleftmidcur, ptindleftmidcurjt);
				g.DrawLine(pnBlack, ptindleftmidcurjt, ptindrtmidcur);

				g.DrawLine(pnBlack, ptindleftbot, ptindleftmidbot);
				g.DrawLine(pnBlack, ptindleftmidbot, ptindrtbot);

				// draw text
				g.DrawString(topstr, fnt, brBlack, pttop);
				g.DrawString(botstr, fnt, brBlack, ptbot);
				g.DrawString(curstr, fnt, brBlack, ptcur);
			}
			catch(Exception ex) {
				LogComponent.logCritical(ex, MethodInfo.GetCurrentMethod().ToString());
				LogComponent.logStack(ex, "");
			}
		}

		protected override bool ProcessCmdKey(ref Message msg, Keys keyData) {
			Keys key = keyData;

			switch(key) {
				case Keys.Return:
					// absorbs keystroke
					return true;
			}

			return base.ProcessCmdKey(ref msg, keyData);
		}

		public void SetLocation(Point ptLocation) {
			this.Location = ptLocation;
			// Lets the next WM_MOUSEMOVE re-anchor instead of applying a second move.
			IsLocationChanged_ = true;
		}

		public void SetStackMeter(StackMeter stackmeter) {
			try {
				// Only the reference is stored; the meter changes on the next repaint, as no
				// Invalidate is issued here.
				StackMeter_ = stackmeter;
			}
			catch(Exception ex) {
				LogComponent.logCritical(ex, MethodInfo.GetCurrentMethod().ToString());
				LogComponent.logStack(ex, "");
			}
		}

		public void SetStartAddress(string start) {
			TxtStartAddress_.Text = start;
		}

		public void SetStartAddress(uint start) {
			// "0x" plus eight uppercase hex digits; 4096 becomes "0x00001000".
			TxtStartAddress_.Text = "0x" + start.ToString("X8");
		}

		public void SetStopAddress(string stop) {
			TxtStopAddress_.Text = stop;
		}

		public void SetStopAddress(uint stop) {
			TxtStopAddress_.Text = "0x" + stop.ToString("X8");
		}

		public void SetCurrentAddress(string current) {
			TxtPosAddress_.Text = current;
		}

		public void SetCurrentAddress(uint current) {
			TxtPosAddress_.Text = "0x" + current.ToString("X8");
		}

		public void SetRemainingSpace(uint pos, uint bot) {
			try {
				// Difference divided by 4, with thousands separators. pos 0x1800 and bot 0x1000
				// give 2048 / 4 = "512". pos should be at least bot.
				uint remain = pos - bot;
				remain = remain / 4;

				TxtRemain_.Text = remain.ToString("#,##0");
			}
			catch(Exception ex) {
				LogComponent.logCritical(ex, MethodInfo.GetCurrentMethod().ToString());
				LogComponent.logStack(ex, "");
			}
		}

		public void SetUsedSpace(uint pos, uint top) {
			try {
				// Same scheme measured from the top; top 0x2000 and pos 0x1800 give "512". top
				// should be at least pos.
				uint used = top - pos;
				used = used / 4;

				TxtUsed_.Text = used.ToString("#,##0");
			}
			catch(Exception ex) {
				LogComponent.logCritical(ex, MethodInfo.GetCurrentMethod().ToString());
				LogComponent.logStack(ex, "");
			}
		}

		public void SetAllStackParameters(StackMeter stack) {
			try {
				// The meter is stored first so the drawing and the fields come from the same
				// stack. The Start field receives Top_ and the Stop field Bottom_.
				SetStackMeter(stack);
				SetStartAddress(stack.Top_);
				SetStopAddress(stack.Bottom_);
				SetCurrentAddress(stack.Pos_);
				SetRemainingSpace(stack.Pos_, stack.Bottom_);
				SetUsedSpace(stack.Pos_, stack.Top_);
			}
			catch(Exception ex) {
				LogComponent.logCritical(ex, MethodInfo.GetCurrentMethod().ToString());
				LogComponent.logStack(ex, "");
			}
		}

		public short LOWORD(int Lparam) {
			// The cast to short keeps the sign, so points left of or above the client area come
			// out negative. For lParam 0x0014000A this gives X 10, and HIWORD gives Y 20.
			return (short)Lparam;
		}

		public short HIWORD(int Lparam) {
			return (short)((Lparam >> 16) & 0xFFFF);
		}

		public void IsOverCloseButton(Point ptMouse) {
			if(RectCloseButton_.Contains(ptMouse) == true) {
				IsOver_ = true;
			}
			else {
				IsOver_ = false;
			}

			// The whole form is invalidated on each call so the hover look of the close button
			// follows the cursor.
			this.Invalidate();
		}

		public void IsCloseButtonClicked(Point ptMouse) {
			try {
				// owning form invalidate, visual hack
				if(RectCloseButton_.Contains(ptMouse) == true) {
					TopMost = true;
					TopMost = false;

					this.BringToFront();

					Parent_.Invalidate();

					// The drag flags are cleared before Close, and Close routes through
					// FormClosing, which hides the form rather than disposing it.
					IsLButtonDownTitle_ = false;
					IsLButtonDownClient_ = false;

					this.Close();
				}
			}
			catch(Exception ex) {
				LogComponent.logCritical(ex, MethodInfo.GetCurrentMethod().ToString());
				LogComponent.logStack(ex, "");
			}
		}

		protected override void WndProc(ref Message m) {
			try {
				// Each message, handled or not, still reaches base.WndProc after the custom
				// handling.
				WindowsMessages MSG = (WindowsMessages)m.Msg;

				switch(MSG) {
					case WindowsMessages.WM_LBUTTONDOWN:
						PtLButtonDown_ = new Point(LOWORD(m.LParam.ToInt32()), HIWORD(m.LParam.ToInt32()));

						// is within titlebar
						if(new Rectangle(0, 0, this.ClientSize.Width, 21).Contains(PtLButtonDown_) == true) {
							this.IsLButtonDownTitle_ = true;
							// Example: starting at 1, two title presses give 1.4; one client press
							// then gives 1.2.
							XScale_ += 0.2f;
							YScale_ = XScale_;
						}
						else {
							this.IsLButtonDownClient_ = true;
							XScale_ -= 0.2f;
							YScale_ = XScale_;
						}

						this.IsCloseButtonClicked(PtLButtonDown_);

						break;
					case WindowsMessages.WM_LBUTTONUP:
						this.IsLButtonDownClient_ = false;
						this.IsLButtonDownTitle_ = false;
						break;
					case WindowsMessages.WM_MOUSEMOVE:
						Point ptMouse = new Point(LOWORD((int)m.LParam.ToInt64()), HIWORD((int)m.LParam.ToInt64()));

						// record current point for rectangle operation
						PtMouseMove_ = ptMouse;

						if(IsLButtonDownTitle_ && !IsLocationChanged_) {
							// Example: anchor (50,10) and cursor (60,12) give a difference of
							// (-10,-2). The window moves right 10 and down 2, and the anchor
							// becomes (60,12).
							Point ptDiff = new Point(PtLButtonDown_.X - ptMouse.X, PtLButtonDown_.Y - ptMouse.Y);

							// on successive WM_MOUSEMOVE calls, the LButtonDown reposition is updated
							PtLButtonDown_.X -= ptDiff.X;
							PtLButtonDown_.Y -= ptDiff.Y;

							this.SetLocation(new Point(this.Location.X - ptDiff.X, this.Location.Y - ptDiff.Y));
						}
						else if(IsLocationChanged_) {
							IsLocationChanged_ = false;
							// After a move the client origin has shifted, so the anchor is reset
							// to this message's point instead of moving again.
							PtLButtonDown_ = new Point(LOWORD((int)m.LParam.ToInt64()), HIWORD((int)m.LParam.ToInt64()));
						}

						IsOverCloseButton(ptMouse);

						break;
					case WindowsMessages.WM_LBUTTONDBLCLK:
						break;
				}

				base.WndProc(ref m);
			}
			catch(Exception ex) {
				LogComponent.logCritical(ex, MethodInfo.GetCurrentMethod().ToString());
				LogComponent.logStack(ex, "");
			}
		}

		/// <summary>
		/// Records which overlap DrawIndicators resolved: NONE draws the middle label beside its
		/// point, TOP pushes it below the top label, BOT above the bottom label.
		/// </summary>
		public enum IndicatorBreach {
			NONE = -1,
			TOP = 0,
			BOT = 1,
		}
	}
}
