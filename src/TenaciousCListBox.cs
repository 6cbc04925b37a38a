/*
 * Owner-draws each list entry as an icon followed by its text, taking both from the parallel lists
 * _imageList and _itemList by item index. Items holds copies of the strings so the base list box
 * knows the count and the selection, while MyListBox_DrawItem paints from the two lists rather
 * than from Items. Selection changes trigger a full Refresh. The ItemTextList setter rebuilds
 * Items from the new list.
 */
using System;
using System.Collections.Generic;
using System.Windows.Forms;
using System.Drawing;

namespace TelnoNia
{
    public class TenaciousCListBox : ListBox
    {
        #region PROPERTIES
        /// <summary>
        /// Indexed in step with _itemList: image i is drawn beside text i.
        /// </summary>
        public ImageList _imageList;
        public List<string> _itemList = new List<string>();
        public List<bool> _isDrawList = new List<bool>();
        #endregion

        #region CONSTRUCTORS
        /// <summary>
        /// Starts with empty lists, so DrawItem paints nothing until images and text are supplied.
        /// White pixels in the images are treated as transparent.
        /// </summary>
        public TenaciousCListBox() : base()
        {
            this._imageList = new ImageList();
            this._itemList = new List<string>();
            this._isDrawList = new List<bool>();
            this._imageList.TransparentColor = Color.White;
            this.DrawMode = DrawMode.OwnerDrawFixed;
            this.DrawItem += new DrawItemEventHandler(this.MyListBox_DrawItem);
            this.ItemHeight = 20;
            this.Dock = DockStyle.Fill;
            this.Font = new Font("Arial", 11);

            this.SelectedIndexChanged += new EventHandler(this.MyListBox_SelectedIndexChanged);
        }
        /// <summary>
        /// Keeps the caller's list objects themselves. Later edits to them change what DrawItem
        /// paints, but Items is filled only once here.
        /// </summary>
        public TenaciousCListBox(ImageList imageList, List<string> itemList, List<bool> isDrawList) : base()
        {
            this._imageList = imageList;
            this._itemList = itemList;
            this._isDrawList = isDrawList;
            // With IntegralHeight off, the docked box can take any height rather than being
            // trimmed to whole rows.
            this.SetIntegralHeight(false);
            this.ItemHeight = 20;
            this.Dock = DockStyle.Fill;
            this.Font = new Font("Arial", 11);
            this.DrawMode = System.Windows.Forms.DrawMode.OwnerDrawFixed;
            this.DrawItem += new DrawItemEventHandler(this.MyListBox_DrawItem);
            this.SelectedIndexChanged += new EventHandler(this.MyListBox_SelectedIndexChanged);
            this.Click += new EventHandler(this.TenaciousCListBox_Click);

            //populate the listbox items (strings only without icons) with the arg values
            for (int i = 0; i < this._itemList.Count; i++)
            {
                this.Items.Add(_itemList[i]);
            }
        }
        #endregion

        #region EVENT HANDLERS
        /// <summary>
        /// Refreshes everything rather than a single row, because the previously selected row must
        /// also lose its blue fill.
        /// </summary>
        private void MyListBox_SelectedIndexChanged(object sender, EventArgs e)
        {
            this.Refresh();
        }

        private void TenaciousCListBox_Click(object sender, EventArgs e)
        {
        }

        public void EnableDoubleBuffering()
        {
            try
            {
                this.SetStyle(ControlStyles.UserPaint |
                    ControlStyles.AllPaintingInWmPaint |
                    ControlStyles.DoubleBuffer,
                    true);

                this.UpdateStyles();
            }
            catch (Exception ex)
            {
                LogComponent.logCritical(ex, System.Reflection.MethodInfo.GetCurrentMethod().ToString());
                LogComponent.logStack(ex, "");
            }
        }

        private void MyListBox_DrawItem(object sender, DrawItemEventArgs e)
        {
            // Paints only when both lists have entries; otherwise the handler draws nothing for
            // the row.
            if (this._imageList.Images.Count > 0 && this._itemList.Count > 0)
            {
                Graphics graphics = e.Graphics;

                // Selection is judged by comparing the row index with SelectedIndex, not from the
                // draw state.
                if (e.Index == this.SelectedIndex)
                {
                    graphics.FillRectangle(new SolidBrush(Color.FromArgb(17, 92, 232)), e.Bounds); // color of selected listbox item (blue)
                }
                else
                {
                    graphics.FillRectangle(new SolidBrush(Color.White), e.Bounds); // background color of the listbox (white)
                }

                // The icon is a square 4 pixels smaller than the row height; with ItemHeight 20 it
                // is 16x16 at (X, Y+1). Text starts at X + 22, past the icon.
                Rectangle imageRect = new Rectangle(e.Bounds.X, e.Bounds.Y + 1, e.Bounds.Height - 4, e.Bounds.Height - 4);
                graphics.DrawImage(this._imageList.Images[e.Index], imageRect);

                Point position = new Point(e.Bounds.X + e.Bounds.Height + 2, e.Bounds.Y);
                if (e.Index == this.SelectedIndex)
                {
                    graphics.DrawString(this._itemList[e.Index], this.Font, new SolidBrush(Color.White), position);
                }
                else
                {
                    graphics.DrawString(this._itemList[e.Index], this.Font, new SolidBrush(this.ForeColor), position);
                }

            }
        }
        #endregion

        #region GETTERS_SETTERS
        public ImageList ItemImageList
        {
            get
            {
                return this._imageList;
            }
            set
            {
                this._imageList = value;
            }
        }
        public List<string> ItemTextList
        {
            get
            {
                return this._itemList;
            }
            set
            {
                // Items are replaced, so setting this again rebuilds the entries in the list.
                this._itemList = value;
                this.Items.Clear();
                //populate the listbox items (strings only without icons) with the arg values
                for (int i = 0; i < this._itemList.Count; i++)
                {
                    this.Items.Add(_itemList[i]);
                }
            }
        }

        protected void SetIntegralHeight(bool setMe)
        {
            IntegralHeight = setMe;
        }
        #endregion
    }
}
