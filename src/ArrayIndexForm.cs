/*
 * Shows a borderless grid of digit boxes for picking a number: one column per decimal digit of
 * NumberOfElements_, with the ones digit on the right. Ordinary columns offer rows 0 to 9, and the
 * leading column offers 0 up to the leading digit. InitializeDisplay sizes the form and lays out
 * RectArray_. When Parent_ is set, it also uses IsBreached, FindQuadrant and
 * AdjustBreachedWindowPos to move the form back inside Parent_, and shifts ArrayFormParent_ by the
 * same amount. Mouse handlers set IsClicked_ and IsOver_ on the boxes; UpdateNumber and OnPaint
 * both read those flags, with UpdateNumber writing CurrentNumber_, lblIndex_ and ParentTextBox_.
 */
using MeltaDex;
namespace TelnoNia
{
    using System;
    using System.Drawing;
    using System.Drawing.Drawing2D;
    using System.Windows.Forms;
    
    public class ArrayIndexForm : Form
    {
        /// <summary>
        /// Value whose decimal digits shape the grid: its digit count gives the columns, and its
        /// first digit limits the leading column.
        /// </summary>
        public long NumberOfElements_ = 0;
        /// <summary>
        /// Form this popup is anchored under; its bottom-right corner sets the start position, and
        /// it is moved along when the popup is repositioned.
        /// </summary>
        public ArrayForm ArrayFormParent_ = default(ArrayForm);
        /// <summary>
        /// Form whose size bounds the breach test; the one-argument constructor leaves it null,
        /// which skips that test.
        /// </summary>
        public ObjForm Parent_ = default(ObjForm);
        public RoundRect RR_ = new RoundRect();
        public int NumberOfRectangles_ = 0;
        public int Columns_ = 0;
        public int Rows_ = 0;
        /// <summary>
        /// Selectable rows in the leading column, the first digit plus one: 347 gives 4, for digits
        /// 0 to 3. Painting, hit testing and UpdateNumber use this count for the last column.
        /// </summary>
        public int RowMin_ = 0;
        public int RowMax_ = 0;
        /// <summary>
        /// Subtracted from a digit character's code to get its value, since '0' has code 48.
        /// </summary>
        public int CharDifference = 48;
        public int IndexSpacing_ = 7;
        public string CurrentNumber_ = "";

        public Font FormFont = new Font("Arial", 10f);
        public Size RectIndexSize_ = new Size(16, 16);
        /// <summary>
        /// Anchor shifted by ArrayFormParent_.PtRelativeDiff_; the breach test uses this point, not
        /// Location, against Parent_'s size.
        /// </summary>
        public Point PtLocObjViewRelative = new Point();

        /// <summary>
        /// Indexed [column, row], where column 0 is the ones digit at the right edge. It starts
        /// with zero elements, so ClearMembers has nothing to clear before InitializeDisplay.
        /// </summary>
        public ArrayIndexRectangle[,] RectArray_ = new ArrayIndexRectangle[1, 0];

        public Label lblCurrentNum_ = new Label();
        public Label lblIndex_ = new Label();
        public TextBox ParentTextBox_ = new TextBox();

        public ArrayIndexForm()
        {
        }

        /// <summary>
        /// Lays out immediately in the constructor; Parent_ stays null, so no breach test or
        /// repositioning happens.
        /// </summary>
        public ArrayIndexForm(long NumberOfElements)
        {
            this.NumberOfElements_ = NumberOfElements;
            this.FormClosing += new FormClosingEventHandler(this.ArrayIndexForm_FormClosing);

            EnableDoubleBuffering();
              
            this.InitializeDisplay();
      
         } //constructor

        public ArrayIndexForm(long NumberOfElements, ArrayForm arrayparent, ObjForm parent)
        {
            this.NumberOfElements_ = NumberOfElements;
            this.StartPosition = FormStartPosition.Manual;

            ArrayFormParent_ = arrayparent;
            Parent_ = parent;

            this.FormBorderStyle = FormBorderStyle.None;


            // Starts at ArrayFormParent_'s right edge, one pixel above its bottom edge;
            // InitializeDisplay later shifts the form left by its own width.
            Point LocRelToObjView = new Point(
                ArrayFormParent_.Location.X + ArrayFormParent_.Size.Width, 
                ArrayFormParent_.Location.Y + ArrayFormParent_.Size.Height - 1);

            PtLocObjViewRelative = new Point(LocRelToObjView.X + ArrayFormParent_.PtRelativeDiff_.X,
                     LocRelToObjView.Y + ArrayFormParent_.PtRelativeDiff_.Y);

            this.Location = LocRelToObjView;

            this.FormClosing += new FormClosingEventHandler(this.ArrayIndexForm_FormClosing);
            this.MouseLeave += new EventHandler(this.ArrayIndexForm_MouseLeave);
            // Here the layout waits for Load, after Location and both parents have been set.
            this.Load += new EventHandler(this.ArrayIndexForm_Load);

            EnableDoubleBuffering();

        } //constructor

        /// <summary>
        /// Builds the grid from NumberOfElements_. For 347 it gives three columns, Rows_ 10,
        /// RowMin_ 4, NumberOfRectangles_ 2*10+4+1 = 25, width 10+10+3*16+2*7 = 82 and height
        /// 10*16+9*7+20 = 243.
        /// </summary>
        public void InitializeDisplay()
        {
        
            string strNum = NumberOfElements_.ToString();
            char[] charAry = strNum.ToCharArray();
            int numAryLength = strNum.Length;
            
            //how many columns needed? length of number
            //columns length determind by highest value
            int extra = 10;
            int extraIndex = 0;

            Size RectScreen = SystemInformation.PrimaryMonitorSize;

            // long.ToString always yields at least one character, so this branch always runs.
            if (numAryLength > 0)
            {
             // '3' (code 51) minus CharDifference gives 3.
             extraIndex = System.Convert.ToInt32(charAry[0]) - CharDifference;
            
             Columns_ = numAryLength;
             Rows_ = 10;
             
             //extra columns consist of single digit number
             RowMin_ = extraIndex + 1;

             //must add the value of row (+1) digit in first column
             NumberOfRectangles_ = ((numAryLength - 1) * 10) + RowMin_ + 1;
             
             int width  = extra + extra + (numAryLength * RectIndexSize_.Width);
             
             if (numAryLength > 1)
             {
               width += ((numAryLength - 1) * IndexSpacing_);
             }

             int height;
             
             // A single digit sizes the height to its RowMin_ rows only: 5 gives RowMin_ 6 and a
             // height of 6*16+5*7+20 = 151.
             if (numAryLength == 1)
             {
               height = (RowMin_* RectIndexSize_.Height) + ((RowMin_ - 1) * IndexSpacing_) + (extra + extra);
               
               this.Size  = new Size(width, height);
             }
             else if (numAryLength > 1)
             {
               height = (Rows_ * RectIndexSize_.Height) + ((Rows_ - 1) * IndexSpacing_) + (extra + extra);

               this.Size = new Size(width, height);
             }

             ArrayIndexRectangle[,] RectArray = new ArrayIndexRectangle[numAryLength, 10];
             
             for (int col = 0; col < numAryLength; col++)
             {
               int numRows = 10;
               
               // The leading column is given min(RowMin_ + 1, 10) boxes, for example 5 for 347;
               // every other column gets ten.
               if (col == numAryLength - 1)
               {
                numRows = Math.Min(RowMin_ + 1, Rows_);
               }
                
               RowMax_ = Math.Max(RowMax_, numRows);
               
               for (int row = 0; row < numRows; row++)
               {
                 // Columns are placed from the right edge: with width 82, column 0 starts at x 56,
                 // column 1 at 33 and column 2 at 10. Rows step down by 16+7 = 23 from y 10.
                 Point LocRect = new Point(Size.Width - extra - ((col + 1) * RectIndexSize_.Width) - (col * IndexSpacing_), extra + (row * RectIndexSize_.Height) + (row * IndexSpacing_));
                 
                 RectArray[col, row] = new ArrayIndexRectangle();
                 RectArray[col, row].RectIndex_ = new Rectangle(LocRect, RectIndexSize_);   
                 
                 // Each column starts with digit 0 selected, so the first UpdateNumber gives 0.
                 if (row == 0)
                 {
                   RectArray[col, row].IsClicked_ = true;
                 }
               }
             }
             
             // Shifting left by the width puts this form's right edge on ArrayFormParent_'s right
             // edge.
             this.Location = new Point(Location.X - Size.Width,Location.Y);

             // Saved so that any move made below can be applied to ArrayFormParent_ as well.
             Point PtCoorRef = this.Location;

             // The same left shift is applied to the relative anchor, giving the rectangle to test
             // against Parent_'s size.
             Rectangle testRectScrn = new Rectangle(new Point(PtLocObjViewRelative.X - Size.Width, PtLocObjViewRelative.Y), this.Size);
             WindowBreach wb = (Parent_ == null) ? WindowBreach.NONE : IsBreached(testRectScrn.Size, testRectScrn.Location); 
             
             if (wb != WindowBreach.NONE)
             {
               Rectangle Parent = new Rectangle(new Point(0, 0), Parent_.Size);
               
               Point LocInParamScreenCnvrt = AdjustBreachedWindowPos(wb, Parent, testRectScrn);
               // The adjusted point is in Parent_ coordinates, so it is converted to screen
               // coordinates before setting Location.
               Location = Parent_.PointToScreen(LocInParamScreenCnvrt);

               // PtAry is the old location minus the new one; subtracting it moves
               // ArrayFormParent_ by the same amount, keeping the two forms together.
               Point PtAry = new Point(PtCoorRef.X - Location.X, PtCoorRef.Y - Location.Y);
               
               ArrayFormParent_.Location = new Point(ArrayFormParent_.Location.X - PtAry.X, ArrayFormParent_.Location.Y - PtAry.Y);
             }

             // RectArray_ must be assigned before UpdateNumber, which reads it.
             RectArray_ = RectArray;
             UpdateNumber();
            }
        } //InitializeDisplay

        /// <summary>
        /// UserPaint, AllPaintingInWmPaint and DoubleBuffer make painting go through an off-screen
        /// buffer, which matters because every mouse move invalidates the whole form.
        /// </summary>
        public void EnableDoubleBuffering()
        {
         //Set the value of the double-buffering style bits to true.
         this.SetStyle(ControlStyles.UserPaint 
           | ControlStyles.AllPaintingInWmPaint 
           | ControlStyles.DoubleBuffer, true);
         this.UpdateStyles();
        }

        public void ClearMembers()
        {
         // Sets every box in the two-dimensional array to null, since Length counts the elements
         // of both dimensions; OnPaint skips null boxes.
         Array.Clear(RectArray_, 0, RectArray_.Length);
        }

        public void CloseAndDispose()
        {
         ClearMembers();

         this.Dispose();
        }

        /// <summary>
        /// Prepends the clicked row index of each column, starting from the ones column, so column
        /// 0 ends up rightmost. For 347 with rows 2, 0 and 1 clicked in columns 0, 1 and 2, it
        /// builds "102".
        /// </summary>
        public void UpdateNumber()
        {
         string strNumber = "";

            //selected = 1 number . . .
         for (int i = 0; i < Columns_; i++)
         {
            int numRows = Rows_;
            
         if (i == Columns_ - 1)
           {
            numRows = RowMin_;
           }

            for (int j = 0; j < numRows; j++)
            {
              if (RectArray_[i, j] != null && RectArray_[i, j].IsClicked_ == true)
              {
               strNumber = j.ToString() + strNumber;
              }
            }
         }
            
         // The string is empty only when no box is clicked, and then nothing is updated.
         if (strNumber != "")
         {
           // Convert.ToInt32 drops leading zeros ("007" becomes 7) and throws OverflowException
           // beyond int range, which an eleven-digit NumberOfElements_ can reach.
           int value = System.Convert.ToInt32(strNumber);
           CurrentNumber_ = value.ToString();
              
           lblIndex_.Text = CurrentNumber_;
           
           ParentTextBox_.Text = CurrentNumber_;
         }
        } //UpdateNumber

        /// <summary>
        /// Reports which of Parent_'s edges a window of WindowSize at PtWindowLoc crosses, testing
        /// only the right and bottom edges. The flag names follow the quadrant of the top-left
        /// corner, and a corner outside every quadrant gives NONE. Example: in an 800x600 parent,
        /// an 82x243 window at (100, 450) is in quadrant 3, its bottom of 693 exceeds 600, and the
        /// result is BottomLeft_Y.
        /// </summary>
        public  WindowBreach IsBreached(SizeF WindowSize, PointF PtWindowLoc)
        {
         float winRight = WindowSize.Width + PtWindowLoc.X;
         float winBottom = WindowSize.Height + PtWindowLoc.Y;
         Size ScreenSize = Parent_.Size;

         WindowBreach wb = WindowBreach.NONE;
   
         int quad = FindQuadrant(PtWindowLoc, WindowSize);

         switch(quad)
         {
           case(1): //upper right
             if (winRight > ScreenSize.Width)
             { 
               wb |= WindowBreach.UpperRight_X;
             }
             if (winBottom > ScreenSize.Height)
             {
               wb |= WindowBreach.UpperRight_Y; 
             }
             break;
           case(2): //upper left
             
             if (winRight > ScreenSize.Width)
             {
               wb |= WindowBreach.UpperLeft_X;
             }
             if (winBottom > ScreenSize.Height)
             {
               wb |= WindowBreach.UpperLeft_Y;
             }

             break;
           case(3): //lower left
            
             if (winRight > ScreenSize.Width)
             {
               wb |= WindowBreach.BottomLeft_X;
             }
             if (winBottom > ScreenSize.Height)
             {
               wb |= WindowBreach.BottomLeft_Y;
             }

             break;
           case(4): //lower right
             if (winRight > ScreenSize.Width)
             {
               wb |= WindowBreach.BottomRight_X;
             }
             if (winBottom > ScreenSize.Height)
             {
               wb |= WindowBreach.BottomRight_Y;
             }
             break;
         }

         return wb;
        }

        /// <summary>
        /// Returns a new top-left point in the parent's coordinates. An X breach moves the window
        /// 10 inside the right edge, and a Y breach moves it to 10 above the bottom; the untouched
        /// coordinate keeps ChildRect's value. Each value IsBreached can return besides NONE has a
        /// case, and anything else yields (0, 0).
        /// </summary>
        public Point AdjustBreachedWindowPos(WindowBreach WB, Rectangle ParentArrayRect, Rectangle ChildRect)
        {
         Point LocResult = new Point();
         int threshold = 10;
         int extraOffset = 10;

         switch(WB)
         {
           case(WindowBreach.UpperLeft_Y):
             LocResult.X = ChildRect.X;
             LocResult.Y = ParentArrayRect.Bottom - ChildRect.Height - 10;
             break;
           case(WindowBreach.UpperLeft_X):
             LocResult.X = ParentArrayRect.Left + extraOffset;
             LocResult.Y = ChildRect.Y;
             break;
           // Both flags in the upper-left quadrant show a message and fall back to a fixed spot,
           // 10 in from the left and 50 down from the top.
           case(WindowBreach.UpperLeft_X | WindowBreach.UpperLeft_Y):
             
             MessageBox.Show("Upper Left Protrusion...should not happen");
             LocResult.X = ParentArrayRect.Left + extraOffset;
             LocResult.Y = ParentArrayRect.Top + 50;
            
             break;
           case(WindowBreach.UpperRight_Y):
             LocResult.X = ChildRect.X;
             LocResult.Y = ParentArrayRect.Bottom - ChildRect.Height - 10;
             break;
           case(WindowBreach.UpperRight_X):
             LocResult.X = ParentArrayRect.Right - ChildRect.Width - 10;
             LocResult.Y = ChildRect.Y;
             break;
           case(WindowBreach.UpperRight_X | WindowBreach.UpperRight_Y):
             LocResult.X = ParentArrayRect.Right - ChildRect.Width - 10;
             LocResult.Y = ParentArrayRect.Bottom - ChildRect.Height - 10;
             break;
           case(WindowBreach.BottomLeft_X):
             LocResult.X = ParentArrayRect.Right - ChildRect.Width - 10;
             LocResult.Y = ChildRect.Y;
             break;
           // For the 82x243 window at (100, 450) in an 800x600 parent, Y becomes 600-243-10 = 347.
           case(WindowBreach.BottomLeft_Y):
             LocResult.X = ChildRect.X;
             LocResult.Y = ParentArrayRect.Bottom - ChildRect.Height - 10;
             break;
           case(WindowBreach.BottomLeft_X | WindowBreach.BottomLeft_Y):
             LocResult.X = ParentArrayRect.Right - ChildRect.Width - 10;
             LocResult.Y = ParentArrayRect.Bottom - ChildRect.Height - 10;
             break;
           case(WindowBreach.BottomRight_X):
             LocResult.X = ParentArrayRect.Right - ChildRect.Width - threshold;
             LocResult.Y = ChildRect.Y;
             break;
           case(WindowBreach.BottomRight_Y):
             LocResult.X = ChildRect.X;
             LocResult.Y = ParentArrayRect.Bottom - ChildRect.Height - threshold;
             break;
           // Only Y is moved here; X keeps ChildRect.X.
           case(WindowBreach.BottomRight_X | WindowBreach.BottomRight_Y):
             LocResult.X = ChildRect.X;
             LocResult.Y = ParentArrayRect.Bottom - ChildRect.Height - threshold;
             break;
         }

         return LocResult;
        }

        /// <summary>
        /// Splits Parent_'s size into halves numbered 1 upper right, 2 upper left, 3 lower left and
        /// 4 lower right. Returns the first one whose RectangleF.Contains accepts Pt, with left and
        /// top edges inclusive and right and bottom exclusive. Returns -1 when Pt lies outside all
        /// four, for example at negative coordinates.
        /// </summary>
        public int FindQuadrant(PointF Pt, SizeF WindowSize)
        {
          int QDnt = 0;

            Size Screen = (Size)this.Parent_.Size;

            float w = (float)Screen.Width / 2f;
            float h = (float)Screen.Height / 2f;

            SizeF HalfScreenSize = new SizeF(w, h);
   
            RectangleF[] Quadrants = {new RectangleF(new PointF(Screen.Width - w, 0), HalfScreenSize),
                  new RectangleF(new PointF(0, 0), HalfScreenSize),
                  new RectangleF(new PointF(0, Screen.Height - h), HalfScreenSize),
                  new RectangleF(new PointF(Screen.Width - w, Screen.Height - h), HalfScreenSize)
                                };

            for (QDnt = 1; QDnt < 5; QDnt++)
            {
              if (Quadrants[QDnt - 1].Contains(Pt) == true)
              {
                return QDnt;
              }
            }

            return -1;
        }


        /// <summary>
        /// Unless the process is shutting down, the close is cancelled and replaced by ClearMembers
        /// followed by Dispose.
        /// </summary>
        void ArrayIndexForm_FormClosing(object sender, FormClosingEventArgs e)
        {
        
         if (System.Environment.HasShutdownStarted == false)
         {
           e.Cancel = true;
           CloseAndDispose();
         }
        }

        void ArrayIndexForm_Load(object sender, EventArgs e)
        {
          InitializeDisplay();
        }
         
        void ArrayIndexForm_MouseLeave(object sender, EventArgs e)
        {
        }

        /// <summary>
        /// Draws only the rows that hit testing uses, RowMin_ rows in the leading column, and skips
        /// boxes nulled by ClearMembers.
        /// </summary>
        protected override void OnPaint(PaintEventArgs e)
        {
            base.OnPaint(e);
    
            Graphics g = e.Graphics;
            Font font = new Font("Arial", 10f, FontStyle.Regular);

            for (int i = 0; i < Columns_; i++)
            {
             int numRows = Rows_;
             
             if (i == Columns_ - 1)
             {
               numRows = RowMin_;
             }

             for (int j = 0; j < numRows; j++)
             {
                if (RectArray_[i, j] != null)
                {
                  
                  Color ColorRect;

                  // Clicked takes priority over hover: dark red when clicked, light blue when
                  // hovered, grey otherwise.
                  ColorRect = (RectArray_[i, j].IsClicked_ == true) ?
                         Color.FromArgb(255, 124 , 18, 3) : 
                         (RectArray_[i, j].IsOver_ == true) ? 
                          Color.LightBlue : 
                          Color.FromArgb(255, 150, 150, 150);


                 Color[] ClrRectInner = {ColorRect, Color.FromArgb(200, 220, 220, 220)};
                 Color[] ClrRectOuter = {Color.FromArgb(255, 20, 20, 20)};
                     
                 // Two passes over the same rectangle: first FILLGRAD with the state color and a
                 // translucent light grey, then DRAW with the near-black color.
                 RR_.DrawRoundedRects(ref g, RectArray_[i,j].RectIndex_, 1f, 2f, RR_.boolAryRRRR_, ClrRectInner, 0f, RoundRectType.FILLGRAD, SmoothingMode.HighQuality, LinearGradientMode.ForwardDiagonal);
                 RR_.DrawRoundedRects(ref g, RectArray_[i,j].RectIndex_, 1f, 2f, RR_.boolAryRRRR_, ClrRectOuter, 0f, RoundRectType.DRAW, SmoothingMode.HighQuality, LinearGradientMode.ForwardDiagonal);

                 string strDraw = j.ToString();
                 SizeF sizeF = g.MeasureString(strDraw, font);
                 // Centers the digit within a box-sized area, then moves it to the box's corner
                 // with a half-pixel nudge to the right.
                 PointF pf = new PointF((this.RectIndexSize_.Width - sizeF.Width) / 2f, (this.RectIndexSize_.Height - sizeF.Height) / 2f);
                 g.DrawString(strDraw, font, new SolidBrush(Color.White), new PointF(RectArray_[i, j].RectIndex_.X + pf.X + 0.5f, RectArray_[i, j].RectIndex_.Y + pf.Y));
                }
             }
            }




            Rectangle RectArrayForm = this.ClientRectangle;

            // DrawRectangle's outline reaches x + Width, so using the full client size would put
            // the right and bottom lines outside the client area.
            RectArrayForm.Width -= 1;
            RectArrayForm.Height -= 1;

          g.DrawRectangle(new Pen(new SolidBrush(Color.Black), 1f), RectArrayForm);
            
        }

        /// <summary>
        /// Finds the column whose row-0 box spans the click's X, with both edges inclusive. It then
        /// selects the box under the pointer and clears the rest of that column. A click inside the
        /// column's span that hits no box, such as in a gap, reselects row 0, so the column keeps a
        /// selected digit. A click outside every column changes no flags but still repaints.
        /// </summary>
        protected override void OnMouseDown(MouseEventArgs e)
        {
         base.OnMouseDown(e);

         int col = -1;
         for (int i = 0; i < Columns_; i++)
         {
           if (e.Location.X >= RectArray_[i, 0].RectIndex_.X  && 
            
            e.Location.X <= RectArray_[i, 0].RectIndex_.Right)
            {
              col = i;
              break;
            }
         }

         bool Clicked = false;

         if (col != -1)
         {
           
           int numRows = 10;
           
           if (col == Columns_ - 1)
           {
             numRows = RowMin_;
           }

           Clicked = false;

           for (int j = 0; j < numRows; j++)
           {
             if (RectArray_[col, j].RectIndex_.Contains(e.Location) == true)
             {
               RectArray_[col, j].IsClicked_ = true;
               Clicked = true;
             }
             else
             {
               RectArray_[col, j].IsClicked_ = false;
             }
           }
           
           if (Clicked == false)
           {
             RectArray_[col, 0].IsClicked_ = true;
           }

          }

          UpdateNumber();
          
          this.Invalidate();
        }

        /// <summary>
        /// Sets IsOver_ on the box under the pointer, clears it on the others, and then repaints
        /// the whole form on every move.
        /// </summary>
        protected override void OnMouseMove(MouseEventArgs e)
        {
            base.OnMouseMove(e);
    
            for (int i = 0; i < Columns_; i++)
            {
             int numRows = 10;
             
             if (i == Columns_ - 1)
             {
               numRows = RowMin_;
             }
            
             for (int j = 0; j < numRows; j++)
             {
               if (RectArray_[i, j].RectIndex_.Contains(e.Location) == true)
               {
                 RectArray_[i, j].IsOver_ = true;
               }
               else
               {
                 RectArray_[i, j].IsOver_ = false;
               }
             }
            }

          this.Invalidate(); 
        } //OnMouseMove
    }  
}
