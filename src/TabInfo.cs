/*
 * Holds one editor tab's state: the file name, its ScinTabPage and ScinWin, and two flags. The
 * constructor starts them empty, null or false.
 */
using System;

namespace TelnoNia
{
    public class TabInfo
    {
        public String FileName_;
        public ScinTabPage TabPage_;
        public ScinWin ScinWin_;
        public bool Untitled_;

        public bool ShowScintilla_;

        public TabInfo()
        {
            this.TabPage_ = null;
            this.ScinWin_ = null;

            this.FileName_ = String.Empty;
            this.Untitled_ = false;

            this.ShowScintilla_ = false;
        }
    }//TabInfo
}
