/*
 * Floating, borderless control panel that an ObjForm uses to choose which elements of an array
 * node (a Tree) it displays. Show All opens the full range. Show Elements applies the From and To
 * boxes, and the arrow buttons built in the constructor ask the parent to scroll. Clicking a box
 * opens an ArrayIndexForm picker for that box. WndProc handles dragging the form and its painted
 * close button, using the shared fields PtLButtonDown_, IsLButtonDown_ and IsLocationChanged_.
 * SetTree has to be called before any button or box is used, because every handler reads Tree_.
 */
using System;
using System.Drawing;
using System.Reflection;
using System.Windows.Forms;

namespace TelnoNia
{
    public partial class ArrayForm : Form
    {
        /// <summary>
        /// Owning view; this form hands it every scroll, open and close request and invalidates it
        /// so its drawing catches up.
        /// </summary>
        public ObjForm Parent_;
        /// <summary>
        /// Array node being controlled; null until SetTree is called.
        /// </summary>
        public Tree Tree_ = null;
        /// <summary>
        /// The picker that is currently open, if any; ShowIndexChild closes the old one before it
        /// creates a new one, so there is at most one.
        /// </summary>
        public ArrayIndexForm IndexChild_;
        public Button btnScrollUp_ = new Button();
        public Button btnScrollDown_ = new Button();
        public Point Location_ObjViewRelative_;
        /// <summary>
        /// Negated screen position of the parent's client origin; an origin at (200,150) gives
        /// (-200,-150), and adding that to a screen point gives parent-client coordinates.
        /// </summary>
        public Point PtRelativeDiff_;
        /// <summary>
        /// Grab point of a drag in this form's client coordinates, moved along with the cursor
        /// while dragging.
        /// </summary>
        public Point PtLButtonDown_ = new Point();
        public Symbols Syms_ = new Symbols();

        /// <summary>
        /// Element count, so the highest valid index is one less; the paint range label and the
        /// range capping both use count - 1.
        /// </summary>
        public int NumArrayElements_ = 0;
        public bool IsLButtonDown_ = false;
        /// <summary>
        /// Set by SetLocation after the form moves, so that the next mouse move re-bases the grab
        /// point instead of dragging again.
        /// </summary>
        public bool IsLocationChanged_ = false;
        public SizeF SzeCloseButton_;
        public PointF PtCloseButton_;
        public bool IsOver_ = false;
        /// <summary>
        /// Hit-test area of the painted close button in client coordinates; IsOver_ chooses its
        /// hover look.
        /// </summary>
        public RectangleF RectCloseButton_;

        public ArrayForm(ObjForm parent)
        {
            // Set before the window is created, so the form never gets its own taskbar button.
            ShowInTaskbar = false;
            Parent_ = parent;
            InitializeComponent();
            EnableDoubleBuffering();
            
            this.MouseClick += new MouseEventHandler(ArrayForm_MouseClick);
            ToTextBox.MouseClick += new MouseEventHandler(ToTextBox_MouseClick);
            FromTextBox.MouseClick += new MouseEventHandler(FromTextBox_MouseClick);
            Load += new EventHandler(ArrayForm_Load);
            FormClosing += new FormClosingEventHandler(ArrayForm_FormClosing);

            // With the designer sizes, the arrows start at X 218 + 50 + 10 = 278 and Y 41 + 5 =
            // 46, to the right of the To box.
            btnScrollUp_.Location = new Point(ToTextBox.Location.X + ToTextBox.Size.Width + 10, Separator.Location.Y + 5);
            // Fills the rest of the client area minus margins: 310 - 278 - 5 = 27 wide and 81 - 46
            // - 5 = 30 high, giving two stacked 22x15 buttons.
            int Width = this.ClientRectangle.Right - btnScrollUp_.Location.X - 5;
            int Height = this.ClientRectangle.Bottom - btnScrollUp_.Location.Y - 5;
            btnScrollUp_.Size = new Size(Width - 5, Height / 2);
            btnScrollDown_.Location = new Point(btnScrollUp_.Location.X, btnScrollUp_.Location.Y + btnScrollUp_.Size.Height);
            btnScrollDown_.Size = btnScrollUp_.Size;
            btnScrollDown_.Click += new EventHandler(btnScrollDown__Click);
            btnScrollUp_.Click += new EventHandler(btnScrollUp__Click);

            this.Controls.Add(btnScrollUp_);
            this.Controls.Add(btnScrollDown_);          

            btnScrollUp_.Image = ArrowDrawUp();
            btnScrollDown_.Image = ArrowDrawDown();

            SzeCloseButton_ = new SizeF(14, 14);
            // Right-aligns the 14x14 close button with the arrow buttons near the top edge: 278 +
            // 22 - 14 = 286, at Y 5.
            PtCloseButton_ = new Point(btnScrollUp_.Location.X + btnScrollUp_.Width - Convert.ToInt32(SzeCloseButton_.Width), 5);
            RectCloseButton_ = new RectangleF(PtCloseButton_, SzeCloseButton_);
        }

        public void SetArrayLabel(string s)
        {
        }

        public void SetTree(Tree t)
        {
            Tree_ = t;
        }

        /// <summary>
        /// Raising the flag here is what lets the next WM_MOUSEMOVE re-read the cursor position
        /// after the move.
        /// </summary>
        public void SetLocation(Point ptLocation)
        {
            this.Location = ptLocation;
            IsLocationChanged_ = true;
        }

        /// <summary>
        /// Unless Windows is shutting down, closing only hides the form, so the instance and its
        /// state can be shown again; TopMost is cleared in both cases.
        /// </summary>
        private void ArrayForm_FormClosing(object sender, FormClosingEventArgs e)
        {
            if (!Environment.HasShutdownStarted)
            {
                e.Cancel = true;
                this.Hide();
            }
            
            TopMost = false;
        }

        private void ArrayForm_Paint(object sender, PaintEventArgs e)
        {
            Graphics G = e.Graphics;
            Rectangle r = this.ClientRectangle;
            // Shrinks the rectangle by one pixel so the right and bottom border lines fall inside
            // the client area.
            r.Width -= 1;
            r.Height -= 1;

            G.DrawRectangle(new Pen(Color.Black, 1), r.X, r.Y, r.Width, r.Height);

            // Last valid index; 10 elements show "Range: 0 - 9".
            int NumElements = NumArrayElements_ - 1;
            string numArrayElementsText = "Range: 0 - " + NumElements.ToString();
            Font f = new Font("Tahoma", 9);
            Brush b = new SolidBrush(Color.Black);

            Point ptLoc = new Point(ShowAllButton.Location.X + ShowAllButton.Size.Width + 20, ShowAllButton.Location.Y);

            G.DrawString(numArrayElementsText, f, b, ptLoc);

            // The close button image is drawn each paint, in its hover or plain look depending on
            // IsOver_.
            G.DrawImage(Syms_.DrawCloseButton(new PointF(0, 0), SzeCloseButton_, 2, 4, IsOver_), PtCloseButton_);
        }

        /// <summary>
        /// Painting everything through an off-screen buffer stops flicker from the Invalidate that
        /// runs on every mouse move.
        /// </summary>
        public void EnableDoubleBuffering()
        {
            // Set the value of the double-buffering style bits to true.
            this.SetStyle(ControlStyles.UserPaint |
               ControlStyles.AllPaintingInWmPaint |
               ControlStyles.OptimizedDoubleBuffer, true);

            this.SetStyle(ControlStyles.ResizeRedraw, true);
            this.UpdateStyles();
        }

        /// <summary>
        /// Fills a 6x6 triangle with its apex at the top centre, used as the scroll-up arrow.
        /// </summary>
        public Image ArrowDrawUp()
        {
            Image img = new Bitmap(6, 6);
            Graphics G = Graphics.FromImage(img);
            G.SmoothingMode = System.Drawing.Drawing2D.SmoothingMode.HighQuality;

            Point[] pt = new Point[3];
            pt[0] = new Point(0, 6);
            pt[1] = new Point(3, 0);
            pt[2] = new Point(6, 6);
            SolidBrush Brush = new SolidBrush(Color.Black);

            System.Drawing.Drawing2D.GraphicsPath myGraphicsPath = new System.Drawing.Drawing2D.GraphicsPath();
            myGraphicsPath.AddLine(pt[0], pt[1]);
            myGraphicsPath.AddLine(pt[1], pt[2]);
            myGraphicsPath.AddLine(pt[2], pt[0]);

            G.FillPath(Brush, myGraphicsPath);

            return img;
        }

        /// <summary>
        /// Same triangle as ArrowDrawUp, but with its apex at the bottom centre.
        /// </summary>
        public Image ArrowDrawDown()
        {
            Image img = new Bitmap(6, 6);
            Graphics G = Graphics.FromImage(img);
            G.SmoothingMode = System.Drawing.Drawing2D.SmoothingMode.HighQuality;

            Point[] pt = new Point[3];
            pt[0] = new Point(0, 0);
            pt[1] = new Point(6, 0);
            pt[2] = new Point(3, 6);
            SolidBrush Brush = new SolidBrush(Color.Black);

            System.Drawing.Drawing2D.GraphicsPath myGraphicsPath = new System.Drawing.Drawing2D.GraphicsPath();
            myGraphicsPath.AddLine(pt[0], pt[1]);
            myGraphicsPath.AddLine(pt[1], pt[2]);
            myGraphicsPath.AddLine(pt[2], pt[0]);

            G.FillPath(Brush, myGraphicsPath);

            return img;
        }

        /// <summary>
        /// Shows the range the node currently holds, so after a scroll or Show All the boxes match
        /// what the parent chose.
        /// </summary>
        public void UpdateFromToTextBoxes(Tree t)
        {
            FromTextBox.Text = t.Data_.StartIndex_.ToString();
            ToTextBox.Text = t.Data_.StopIndex_.ToString();
        }

        public short LOWORD(int Lparam)
        {
            // Casting to short keeps the low 16 bits as a signed value, so X coordinates left of
            // the client area stay negative; an lParam of 0x0014000A gives X 10.
            return (short)Lparam;
        }

        public short HIWORD(int Lparam)
        {
            // Takes bits 16 to 31 as a signed Y; 0x0014000A gives 20, and 0xFFFF becomes -1.
            return (short)((Lparam >> 16) & 0xffff);
        }

        public void IsOverCloseButton(Point ptMouse)
        {
            if (RectCloseButton_.Contains(ptMouse))
            {
                IsOver_ = true;
            }
            else
            {
                IsOver_ = false;
            }

            // Repaints on every call so the hover look follows the mouse.
            this.Invalidate();
        }

        public void IsCloseButtonClicked(Point ptMouse)
        {
            if (RectCloseButton_.Contains(ptMouse))
            {
                TopMost = true;
                TopMost = false;
                BringToFront();
                Hide();
                Parent_.Invalidate();
                // WndProc set this just before the hit test; clearing it stops later mouse moves
                // from dragging the hidden form.
                IsLButtonDown_ = false;
            }
        }

        public void ArrayForm_Load(object sender, EventArgs e)
        {

        }

        private void btnScrollDown__Click(object sender, EventArgs e)
        {
            // The parent scrolls and rebuilds its rows first, so the boxes then show the updated
            // indices.
            Parent_.ScrollArray(Tree_, ScrollDirection.DOWN);
            Parent_.UpdateArrayScrollUpDownObjRows();
            UpdateFromToTextBoxes(Tree_);
        }

        private void btnScrollUp__Click(object sender, EventArgs e)
        {
            Parent_.ScrollArray(Tree_, ScrollDirection.UP);
            Parent_.UpdateArrayScrollUpDownObjRows();
            UpdateFromToTextBoxes(Tree_);
        }

        private void ShowAllButton_Click(object sender, EventArgs e)
        {
            ClickAll();
        }

        public void ClickAll()
        {
            try
            {
                // Acts only when the node has a child subtree; otherwise the click does nothing.
                if (Tree_.Right_ != null)
                {
                    // Opens every element, from index 0 up to count - 1.
                    Parent_.OpenArray(Tree_, 0, NumArrayElements_ - 1);

                    UpdateFromToTextBoxes(Tree_);
                    Parent_.ClearArrayScrolls();
                    Parent_.IsMouseInMemView_ = false;
                    Parent_.Invalidate();
                }
            }
            catch (Exception ex)
            {
                LogComponent.logCritical(ex, MethodBase.GetCurrentMethod().ToString());
                LogComponent.logStack(ex, "");
            }
        }

        private bool IsTextBoxNumeric(string strTextBox)
        {
            try
            {
                // Whitespace-only or empty text is rejected; a minus sign fails the digit test, so
                // negative indices never get through.
                strTextBox = strTextBox.Trim();
                if (strTextBox.Length < 1)
                {
                    return false;
                }

                for (int i = 0; i < strTextBox.Length; i++)
                {
                    // This digit test alone doesn't guarantee parsing; for example "99999999999"
                    // passes but overflows Int32, which the caller's inner try handles.
                    if (!char.IsNumber(strTextBox[i]))
                    {
                        return false;
                    }
                }
            }
            catch (Exception ex)
            {
                LogComponent.logCritical(ex, MethodBase.GetCurrentMethod().ToString());
                LogComponent.logStack(ex, "");
            }

            return true;
        }

        private void ShowElements_Click(object sender, EventArgs e)
        {
            ShowRangeClick();
        }

        public void ShowRangeClick()
        {
            try
            {
                if (IsTextBoxNumeric(FromTextBox.Text) && IsTextBoxNumeric(ToTextBox.Text))
                {
                    int FromTextBoxInt = 0;
                    int ToTextBoxInt = 0;

                    try
                    {
                        FromTextBoxInt = Convert.ToInt32(FromTextBox.Text);
                        ToTextBoxInt = Convert.ToInt32(ToTextBox.Text);
                    }                     
                    catch (Exception)
                    {
                        // Text that passed the digit test but can't be converted leaves the range
                        // unchanged, with no message.
                        return;
                    }

                    // Both ends are capped at the last index: with 10 elements, 50 becomes 9.
                    if (FromTextBoxInt > NumArrayElements_ - 1)
                    {
                        FromTextBoxInt = NumArrayElements_ - 1;
                    }

                    if (ToTextBoxInt > NumArrayElements_ - 1)
                    {
                        ToTextBoxInt = NumArrayElements_ - 1;
                    }

                    // Reversed input is swapped: From 7 and To 3 open 3 through 7. The boxes swap
                    // their typed text, not the capped values.
                    if (FromTextBoxInt > ToTextBoxInt)
                    {
                        int tmpVal = ToTextBoxInt;
                        string temp = FromTextBox.Text;
                        FromTextBox.Text = ToTextBox.Text;
                        ToTextBox.Text = temp;
                        ToTextBoxInt = FromTextBoxInt;
                        FromTextBoxInt = tmpVal;
                    }

                    Parent_.ClearArrayScrolls();
                    Parent_.IsMouseInMemView_ = false;
                    // The node's existing subtree is closed before the new range is opened.
                    Parent_.CloseTree(Tree_.Right_);
                    Parent_.OpenArray(Tree_, FromTextBoxInt, ToTextBoxInt);
                    // Stores the chosen range on the node, where UpdateFromToTextBoxes reads it
                    // back.
                    Tree_.Data_.StartIndex_ = FromTextBoxInt;
                    Tree_.Data_.StopIndex_ = ToTextBoxInt;

                    if (IndexChild_ != null)
                    {
                        IndexChild_.CloseAndDispose();
                    }
                }
            }
            catch (Exception ex)
            {
                LogComponent.logCritical(ex, MethodBase.GetCurrentMethod().ToString());
                LogComponent.logStack(ex, "");
            }
        }

        private void ToTextBox_MouseClick(object sender, MouseEventArgs e)
        {
            try
            {
                // Recounts on every click: horizontal rows count string-literal members, and other
                // rows use the total element count. A result of -1 is treated as a single element.
                if (Tree_.Data_.ObjRowIs_.IsHorizontal_)
                {
                    NumArrayElements_ = Tree_.Data_.GetNumberOfStringLitMembers(Tree_.Data_);
                }
                else
                {
                    NumArrayElements_ = (int)Tree_.Data_.Sd_.GetTotNumElems();
                }

                if (NumArrayElements_ == -1)
                {
                    NumArrayElements_ = 1;
                }

                ShowIndexChild(ToTextBox);
            }
            catch (Exception ex)
            {
                LogComponent.logCritical(ex, MethodBase.GetCurrentMethod().ToString());
                LogComponent.logStack(ex, "");
            }
        }

        private void FromTextBox_MouseClick(object sender, MouseEventArgs e)
        {
            try
            {
                if (Tree_.Data_.ObjRowIs_.IsHorizontal_)
                {
                    NumArrayElements_ = Tree_.Data_.GetNumberOfStringLitMembers(Tree_.Data_);
                }
                else
                {
                    NumArrayElements_ = (int)Tree_.Data_.Sd_.GetTotNumElems();
                }

                if (NumArrayElements_ == -1)
                {
                    NumArrayElements_ = 1;
                }

                ShowIndexChild(FromTextBox);
            }
            catch (Exception ex)
            {
                LogComponent.logCritical(ex, MethodBase.GetCurrentMethod().ToString());
                LogComponent.logStack(ex, "");
            }
        }

        /// <summary>
        /// Opens the digit picker under the form for the clicked box; the picked index is written
        /// into that box.
        /// </summary>
        private void ShowIndexChild(TextBox box)
        {
            if (IndexChild_ != null)
            {
                IndexChild_.CloseAndDispose();
            }

            // Recomputed on each opening so it matches where the parent is on screen at that
            // moment.
            Point ptOrigin = Parent_.PointToScreen(new Point(0, 0));
            PtRelativeDiff_ = new Point(-ptOrigin.X, -ptOrigin.Y);
            IndexChild_ = new ArrayIndexForm(NumArrayElements_, this, Parent_);
            IndexChild_.ParentTextBox_ = box;
            // Shown with this form as owner, and told which box to write the picked index into.
            IndexChild_.Show(this);
        }

        /// <summary>
        /// Clicking the form's background dismisses any open picker.
        /// </summary>
        public void ArrayForm_MouseClick(object sender, MouseEventArgs e)
        {
            if (IndexChild_ != null)
            {
                IndexChild_.CloseAndDispose();
            }
        }

        protected override bool ProcessCmdKey(ref Message msg, Keys keyData)
        {
            Keys keyCode = keyData;

            // Enter applies the range if either box has focus; it is always consumed, so it never
            // reaches other controls.
            if (keyCode == Keys.Enter)
            {
                if (ToTextBox.Focused)
                {
                    ShowRangeClick();
                }
                else if (FromTextBox.Focused)
                {
                    ShowRangeClick();
                }

                return true;
            }
            else
            {
                return base.ProcessCmdKey(ref msg, keyData);
            }
        }

        protected override void WndProc(ref System.Windows.Forms.Message m)
        {
            try
            {
                WindowsMessages code = (WindowsMessages)m.Msg;
                switch (code)
                {
                    case WindowsMessages.WM_LBUTTONDOWN:
                        {
                            // Records the grab point and hit-tests the close button on each left
                            // press.
                            PtLButtonDown_ = new Point(LOWORD(m.LParam.ToInt32()), HIWORD(m.LParam.ToInt32()));
                            IsLButtonDown_ = true;
                            IsCloseButtonClicked(PtLButtonDown_);
                            break;
                        }
                    case WindowsMessages.WM_LBUTTONUP:
                        {
                            IsLButtonDown_ = false;
                            break;
                        }
                    case WindowsMessages.WM_LBUTTONDBLCLK:
                        {
                            // A double-click hides the parent's anchor for this form and repaints
                            // the parent.
                            Parent_.ArrayFormAnchorVisible_ = false;
                            Parent_.Invalidate();
                            break;
                        }
                    case WindowsMessages.WM_MOUSEMOVE:
                        {
                            Point MousePositionFormRelative = new Point(LOWORD((int)m.LParam.ToInt64()), HIWORD((int)m.LParam.ToInt64()));
                            if (IsLButtonDown_ && !IsLocationChanged_)
                            {
                                // Dragging moves the form by the cursor's offset from the grab
                                // point: grab (50,10) and cursor (55,12) give a difference of
                                // (-5,-2), so the form moves 5 right and 2 down.
                                Point PtDiff = new Point(PtLButtonDown_.X - MousePositionFormRelative.X, PtLButtonDown_.Y - MousePositionFormRelative.Y);
                                PtLButtonDown_.X -= PtDiff.X;
                                PtLButtonDown_.Y -= PtDiff.Y;

                                SetLocation(new Point(this.Location.X - PtDiff.X, this.Location.Y - PtDiff.Y));

                                if (Parent_.ArrayFormAnchorVisible_)
                                {
                                    Parent_.Invalidate();
                                }
                            }
                            else if (IsLocationChanged_)
                            {
                                IsLocationChanged_ = false;
                                PtLButtonDown_ = new Point(LOWORD((int)m.LParam.ToInt64()), HIWORD((int)m.LParam.ToInt64()));
                            }

                            IsOverCloseButton(MousePositionFormRelative);
                            break;
                        }
                }
            }
            catch (Exception ex)
            {
                LogComponent.logCritical(ex, MethodBase.GetCurrentMethod().ToString());
                LogComponent.logStack(ex, "");
            }

            // Every message still reaches the base handler, even after an exception is logged.
            base.WndProc(ref m);
        }
    }
}
