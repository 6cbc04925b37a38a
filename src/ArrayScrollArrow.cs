/*
 * Computes thin strip rectangles at the top of ORTop_'s VALUE field and the bottom of ORBottom_'s
 * ADDR field, each in normalized and scaled form. FindIndex maps a FieldType to its column
 * position in MVArray_. SetBounds uses that position both for the column width and as the index
 * into the row's field locations.
 */
namespace TelnoNia
{
    using System.Drawing;
 using System.Drawing.Drawing2D;
 using System.Windows.Forms;

 public class ArrayScrollArrow
 {
  public delegate RectangleF ScaleRectangle(RectangleF rUnscaled, float xscale, float yscale);
  
  public MemoryView MVArray_ = default(MemoryView);
  public ObjForm Parent_ = default(ObjForm);

  public ObjectRow ORTop_ = default(ObjectRow);
  public ObjectRow ORBottom_ = default(ObjectRow);
  public ObjectRow ORMouseOver_ = default(ObjectRow);

  public RectangleF TopScrollBounds_;
  public RectangleF BottomScrollBounds_;

  public RectangleF TopScrollBoundsScaled_;
  public RectangleF BottomScrollBoundsScaled_;

  public bool IsUsed_ = false;

  public bool IsOverBottom_ = false;
  public bool IsOverTop_ = false;

  public bool Visible_ = false;

  public ArrayScrollArrow()
        {
            
        }

  /// <summary>
  /// Searches the column info in order, comparing Type_ cast to int, and returns the first match or
  /// -1.
  /// </summary>
  public int FindIndex(int v)
  {
   for (int i = 0; i < MVArray_.Columns_.ColumnInfo_.Length; i++)
   {
    if ((int)MVArray_.Columns_.ColumnInfo_[i].Type_ == v)
    {
     return i;
    }
   }

   return -1;
  }

  public void SetBounds(ArrayScrollArrow.ScaleRectangle ScaleRect)
  {
   
   int indexValue = this.FindIndex((int)FieldType.VALUE);
   int indexAddress = this.FindIndex((int)FieldType.ADDR);
   
   float w;
   PointF topScrollPt;

   float w2;
   PointF bottomScrollPt;

   if (indexValue != -1)
   {
    //found in column info . . . all rows
    //not neccessarily all rows visible

    if (this.ORTop_ == null)
    {
     // Returning here also skips the bottom strip, so both bounds keep their previous values.
     return;
    }

    w = this.MVArray_.Columns_.ColumnInfo_[indexValue].Width_;

    // PointF is a struct, so the shifts below change this copy and not ORTop_'s stored location.
    // The strip starts one unit up and left, is 4 high and is as wide as the column.
    topScrollPt = this.ORTop_.FieldLocationsNorm_[indexValue];
    topScrollPt.Y = topScrollPt.Y - 1f;
    topScrollPt.X = topScrollPt.X - 1f;

    TopScrollBounds_ = new RectangleF(topScrollPt, new SizeF(w, 4f));
    
    // Scaled copies come from the caller's delegate, using Parent_'s XScale_ and YScale_.
    TopScrollBoundsScaled_ = ScaleRect(TopScrollBounds_, Parent_.XScale_, Parent_.YScale_);
   }

   if (indexAddress != -1)
   {
    //found in column info . . . all rows
    //not neccessarily all rows visible

    if (this.ORBottom_ == null)
    {
     return;
    }

    w2 = this.MVArray_.Columns_.ColumnInfo_[indexAddress].Width_;

    bottomScrollPt = this.ORBottom_.FieldLocationsNorm_[indexAddress];
    // The bottom strip starts 4 above the row's bottom edge and is 3 high, so it ends 1 above that
    // edge.
    bottomScrollPt.Y = bottomScrollPt.Y + this.ORBottom_.Size_.Height - 4f;
    bottomScrollPt.X = bottomScrollPt.X - 1f;
    
    BottomScrollBounds_ = new RectangleF(bottomScrollPt, new SizeF(w2, 3f));
    BottomScrollBoundsScaled_ = ScaleRect(new System.Drawing.RectangleF(bottomScrollPt, 
                new System.Drawing.SizeF(w2, 3f)), 
                this.Parent_.XScale_, 
                this.Parent_.YScale_);
   }
  }
 }
}
