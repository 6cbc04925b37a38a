/*
 * Holds one grid box: its bounds plus the clicked and hover flags that ArrayIndexForm sets.
 */
namespace TelnoNia
{
    using System.Drawing;

    public class ArrayIndexRectangle
    {
     public bool IsClicked_ = false;
        public bool IsOver_ = false;
        
     public Rectangle RectIndex_ = new Rectangle();

        public ArrayIndexRectangle()
        {
        }

  } //class
}
