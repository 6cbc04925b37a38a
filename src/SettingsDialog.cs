using System.Drawing;
using System.Windows.Forms;

namespace TelnoNia
{
	/// <summary>
	/// What Preferences (global settings) and Settings (project settings) share: the owner, the
	/// page tree on the left and where the pages sit beside it.
	/// </summary>
	public class SettingsDialog : System.Windows.Forms.Form
	{
		public Form1 Parent_ ;

		public TreeView treeView1 ;

		/*************************************************************************
		* THIS METHOD IS CALLED IN THE CONSTRUCTOR OF THIS FORM
		* AND WILL CONTAIN ALL OF THE DOUBLEBUFFERING SYNTAX
		* THE METHOD IS USED TO CLEAN UP THE LOOKS OF OUR FORM
		*
		* **********************************************************************/
		public void EnableDoubleBuffering()
		{
			this.SetStyle(ControlStyles.UserPaint | ControlStyles.AllPaintingInWmPaint |
							  ControlStyles.DoubleBuffer,true) ;
			this.UpdateStyles() ;
		}


		/// <summary>
		/// Pages sit 10 px to the right of the tree and level with its top edge.
		/// </summary>
		public Point OffsetForPages()
		{
			Point tmp = treeView1.Location ;
			return 
			new Point(tmp.X + treeView1.Width + 10,treeView1.Location.Y) ;
		}

		/// <summary>
		/// The page width fills the space from the tree's right edge to 20 px short of the client
		/// edge. With a client width of 836 that is 836 - 20 - (15 + 228) = 573. The height matches
		/// the tree.
		/// </summary>
		public Size PageSize()
		{
			Size tmp = new Size() ;
			tmp.Width = this.ClientSize.Width - 20 - (
								treeView1.Location.X + treeView1.Width) ;
			tmp.Height = treeView1.Height ; 
			return tmp ;
		}
	}
}
