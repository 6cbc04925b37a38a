using System;
using System.Drawing;
using System.Reflection;
using System.Runtime.InteropServices;
using System.Windows.Forms;

namespace TelnoNia
{
    /// <summary>
    /// The pair of scroll arrows the editor tab strip shows over its header when the tabs do not
    /// fit. The left half raises ScrollLeft and the right half ScrollRight when clicked; mouse
    /// enter, move and leave over each half are passed on as their own events.
    /// </summary>
    public class TabScroller : UserControl
    {
        public event EventHandler ScrollLeft;
        public event EventHandler ScrollRight;
        public event EventHandler ScrollLeftMouseEnter;
        public event EventHandler ScrollLeftMouseMove;
        public event EventHandler ScrollLeftMouseLeave;
        public event EventHandler ScrollRightMouseEnter;
        public event EventHandler ScrollRightMouseMove;
        public event EventHandler ScrollRightMouseLeave;

        private ArrowPanel LeftArrow_ = new ArrowPanel(true);
        private ArrowPanel RightArrow_ = new ArrowPanel(false);

        public TabScroller()
        {
            this.Size = new Size(30, 20);
            LeftArrow_.Dock = DockStyle.Left;
            RightArrow_.Dock = DockStyle.Fill;
            this.Controls.Add(RightArrow_);
            this.Controls.Add(LeftArrow_);
            this.Resize += new EventHandler(TabScroller_Resize);

            LeftArrow_.Click += delegate(object s, EventArgs e) { Raise(ScrollLeft, e); };
            RightArrow_.Click += delegate(object s, EventArgs e) { Raise(ScrollRight, e); };
            LeftArrow_.MouseEnter += delegate(object s, EventArgs e) { LeftArrow_.Hot_ = true; LeftArrow_.Invalidate(); Raise(ScrollLeftMouseEnter, e); };
            RightArrow_.MouseEnter += delegate(object s, EventArgs e) { RightArrow_.Hot_ = true; RightArrow_.Invalidate(); Raise(ScrollRightMouseEnter, e); };
            LeftArrow_.MouseMove += delegate(object s, MouseEventArgs e) { Raise(ScrollLeftMouseMove, e); };
            RightArrow_.MouseMove += delegate(object s, MouseEventArgs e) { Raise(ScrollRightMouseMove, e); };
            LeftArrow_.MouseLeave += delegate(object s, EventArgs e) { LeftArrow_.Hot_ = false; LeftArrow_.Invalidate(); Raise(ScrollLeftMouseLeave, e); };
            RightArrow_.MouseLeave += delegate(object s, EventArgs e) { RightArrow_.Hot_ = false; RightArrow_.Invalidate(); Raise(ScrollRightMouseLeave, e); };
        }

        private void Raise(EventHandler handler, EventArgs e)
        {
            try
            {
                if (handler != null)
                    handler(this, e);
            }
            catch (Exception ex)
            {
                LogComponent.logCritical(ex, MethodBase.GetCurrentMethod().ToString());
                LogComponent.logStack(ex, "");
            }
        }

        void TabScroller_Resize(object sender, EventArgs e)
        {
            LeftArrow_.Width = this.ClientSize.Width / 2;
        }

        /// <summary>
        /// One half of the scroller: a triangle pointing left or right, drawn darker while the
        /// mouse is over it.
        /// </summary>
        private class ArrowPanel : Control
        {
            private bool PointsLeft_;
            public bool Hot_;

            public ArrowPanel(bool pointsLeft)
            {
                PointsLeft_ = pointsLeft;
                SetStyle(ControlStyles.UserPaint | ControlStyles.AllPaintingInWmPaint | ControlStyles.OptimizedDoubleBuffer | ControlStyles.ResizeRedraw, true);
            }

            protected override void OnPaint(PaintEventArgs e)
            {
                Graphics g = e.Graphics;
                Rectangle r = ClientRectangle;
                using (SolidBrush back = new SolidBrush(Parent != null ? Parent.BackColor : BackColor))
                    g.FillRectangle(back, r);
                int h = Math.Max(2, Math.Min(r.Width, r.Height) / 2);
                int cx = r.Left + r.Width / 2;
                int cy = r.Top + r.Height / 2;
                Point[] tri = PointsLeft_ ?
                    new Point[] { new Point(cx - h / 2, cy), new Point(cx + h / 2, cy - h / 2), new Point(cx + h / 2, cy + h / 2) } :
                    new Point[] { new Point(cx + h / 2, cy), new Point(cx - h / 2, cy - h / 2), new Point(cx - h / 2, cy + h / 2) };
                g.FillPolygon(Hot_ ? Brushes.Black : Brushes.DimGray, tri);
            }
        }
    }

    /// <summary>
    /// Wraps the up-down arrows the native tab control creates when its tabs overflow, and keeps
    /// them hidden so that the TabScroller is the only scroll control shown.
    /// </summary>
    public class NativeUpDown : NativeWindow
    {
        const int WM_NCDESTROY = 0x0082;
        const int WM_WINDOWPOSCHANGING = 0x0046;
        const int SWP_SHOWWINDOW = 0x0040;
        const int SWP_HIDEWINDOW = 0x0080;

        protected override void WndProc(ref Message m)
        {
            if (m.Msg == WM_NCDESTROY)
            {
                // The native control is going away, so the wrapper lets go of it after the
                // message has been handled.
                base.WndProc(ref m);
                ReleaseHandle();
                return;
            }
            if (m.Msg == WM_WINDOWPOSCHANGING && m.LParam != IntPtr.Zero)
            {
                Form1.WINDOWPOS wp = (Form1.WINDOWPOS)Marshal.PtrToStructure(m.LParam, typeof(Form1.WINDOWPOS));
                wp.flags = (wp.flags & ~SWP_SHOWWINDOW) | SWP_HIDEWINDOW;
                Marshal.StructureToPtr(wp, m.LParam, false);
            }
            base.WndProc(ref m);
        }
    }
}
