/*
 * Builds two pages of a preferences window: one edits lists of header and library directories, the
 * other edits a 20-entry color scheme. Each page lays out its controls once, in the constructor
 * that takes the Preferences owner, and adds them to that owner. The owner then toggles them with
 * HideEverything and ShowEverything. On the directory page a combo box chooses which of two
 * stacked ListViews is visible and receives Add and Remove. On the color page the selected list
 * index is used as the index into clrArray_, ColorDialog picks a new color, StoreColor writes it
 * into CInColor_, and PrefRefresh pushes CInColor_ to the main window's views and repaints them.
 */
using System;
using System.Collections;
using System.Collections.Generic;
using System.Linq;
using System.Windows.Forms;
using System.Reflection;

namespace TelnoNia
{
    /// <summary>
    /// Directory page: two stacked ListViews filled from ConfigSer_ when the page is built, and a
    /// row of controls that edit whichever list CurrentListView_ points to.
    /// </summary>
    public class DirectorySettings : UserSettings<Preferences>
    {
        #region Members

        // parent components
        private SettingsBackgroundPanel SettingsBackgroundPanel_;

        // children
        public GroupBox DirectoriesGroupBox_ = new GroupBox();
        /// <summary>
        /// The headers list and the libs list get the same location and size, so only the visible
        /// one is seen; the combo box handler swaps their visibility.
        /// </summary>
        public ListView HeadersListView_ = new ListView();
        public ListView LibsListView_ = new ListView();
        /// <summary>
        /// Replaced in InitializeComponents by HeadersListView_. From then on it always refers to
        /// one of the two lists, and the Add and Remove handlers act on it.
        /// </summary>
        public ListView CurrentListView_ = new ListView();
        public TextBox DirectoryTextBox_ = new TextBox();
        public Button DotDotDotButton_ = new Button();    // for user to look for directories they want to add
        public Button AddButton_ = new Button();
        public Button RemoveSelectedButton_ = new Button();
        /// <summary>
        /// Item index 0 stands for header directories and 1 for library directories; the
        /// SelectedIndexChanged handler relies on this order.
        /// </summary>
        public ComboBox WhichDirectoryComboBox_ = new ComboBox(); // for headers or libs
        public Label WhichDirectoryLabel_ = new Label();

        #endregion

        #region Constructors

        /// <summary>
        /// Builds no controls; only the constructor that takes a Preferences owner lays out the
        /// page.
        /// </summary>
        public DirectorySettings() { }

        /// <summary>
        /// The base constructor runs before this body, and InitializeComponents reads the inherited
        /// Parent_ rather than its parameter.
        /// </summary>
        public DirectorySettings(Preferences parent)
            : base(parent)
        {
            InitializeComponents(parent);
        }

        #endregion

        #region Member Methods

        // create all visible objects and set their properties
        private void InitializeComponents(Preferences parent)
        {
            // The background panel takes its position and size from the owner's page offset and
            // page size, and InitGraphics is called before any usable area is read from it.
            SettingsBackgroundPanel_ = new SettingsBackgroundPanel("Global Settings :: Directory Settings", "Directory Settings");
            SettingsBackgroundPanel_.Location = Parent_.OffsetForPages();
            SettingsBackgroundPanel_.Size = Parent_.PageSize();
            SettingsBackgroundPanel_.InitGraphics();

            // the encapsulating GroupBox
            DirectoriesGroupBox_.Location = SettingsBackgroundPanel_.GetUseableUpperLeftCorner();
            // The group box fills the panel's usable area, and every later position in this method
            // is relative to the group box.
            DirectoriesGroupBox_.Size = new System.Drawing.Size(SettingsBackgroundPanel_.GetUseableSize().Width, SettingsBackgroundPanel_.GetUseableSize().Height);
            DirectoriesGroupBox_.Text = "Directories";
            DirectoriesGroupBox_.BackColor = SettingsBackgroundPanel_.GetBackColor();
            DirectoriesGroupBox_.Controls.Add(HeadersListView_);
            DirectoriesGroupBox_.Controls.Add(LibsListView_);
            DirectoriesGroupBox_.Controls.Add(DirectoryTextBox_);
            DirectoriesGroupBox_.Controls.Add(DotDotDotButton_);
            DirectoriesGroupBox_.Controls.Add(AddButton_);
            DirectoriesGroupBox_.Controls.Add(RemoveSelectedButton_);
            DirectoriesGroupBox_.Controls.Add(WhichDirectoryComboBox_);
            DirectoriesGroupBox_.Controls.Add(WhichDirectoryLabel_);

            // the headers directories list
            HeadersListView_.Location = new System.Drawing.Point(15, 40);
            // Both lists keep a 15-pixel margin on each side and leave 90 pixels for the combo row
            // above and the button row below. For example, a 600x400 group box gives a 570x310
            // list spanning y 40 to 350, and the button row sits at y 370.
            HeadersListView_.Size = new System.Drawing.Size(DirectoriesGroupBox_.Size.Width - 30, DirectoriesGroupBox_.Size.Height - 90);
            HeadersListView_.Columns.Add("Directory name");
            // A width of -2 makes the ListView size the column to its header; as the last column
            // it also stretches to fill the remaining width.
            HeadersListView_.Columns[0].Width = -2;

            HeadersListView_.GridLines = true;
            HeadersListView_.View = View.Details;
            HeadersListView_.FullRowSelect = true;

            // Each configured header directory becomes one row whose text is that string. Edits
            // made on this page change only the list views.
            foreach (var item in Parent_.Parent_.ConfigSer_.HeadersDirectories_)
            {
                HeadersListView_.Items.Add(item); // each item is a string 
            }

            // the libs directories list
            LibsListView_.Location = new System.Drawing.Point(15, 40);
            LibsListView_.Size = new System.Drawing.Size(DirectoriesGroupBox_.Size.Width - 30, DirectoriesGroupBox_.Size.Height - 90);
            LibsListView_.Columns.Add("Directory name");
            LibsListView_.Columns[0].Width = -2;
            LibsListView_.GridLines = true;
            LibsListView_.View = View.Details;
            LibsListView_.FullRowSelect = true;
            // The libs list starts hidden so that it matches combo index 0, which shows the
            // headers list.
            LibsListView_.Hide();
            foreach (var item in Parent_.Parent_.ConfigSer_.LibsDirectories_)
            {
                LibsListView_.Items.Add(item); // each item is a string 
            }

            // set the default displayed listview to be the headers
            CurrentListView_ = HeadersListView_;

            // the text box to enter directory names
            DirectoryTextBox_.Location = new System.Drawing.Point(15, DirectoriesGroupBox_.Size.Height - 30);
            // The bottom row is chained left to right with 5-pixel gaps: text box 15 to 315, "..."
            // 320 to 350, Add 355 to 400, Remove Selected 405 to 505, all at Height - 30.
            DirectoryTextBox_.Size = new System.Drawing.Size(300, 20);
            // to set this textbox' text as a directory
            DotDotDotButton_.Location = new System.Drawing.Point(DirectoryTextBox_.Right + 5, DirectoriesGroupBox_.Size.Height - 30);
            DotDotDotButton_.Size = new System.Drawing.Size(30, 20);
            DotDotDotButton_.Text = "...";
            DotDotDotButton_.Click += new EventHandler(DotDotDotButton_Click);

            // Placed relative to the "..." button's Right, so resizing an earlier control in the
            // row shifts this one.
            AddButton_.Location = new System.Drawing.Point(DotDotDotButton_.Right + 5, DirectoriesGroupBox_.Size.Height - 30);
            AddButton_.Size = new System.Drawing.Size(45, 20);
            AddButton_.Text = "Add";
            AddButton_.Click += new EventHandler(AddButton_Click);

            // to remove a selected item
            RemoveSelectedButton_.Location = new System.Drawing.Point(AddButton_.Right + 5, DirectoriesGroupBox_.Size.Height - 30);
            RemoveSelectedButton_.Size = new System.Drawing.Size(100, 20);
            RemoveSelectedButton_.Text = "Remove Selected";
            RemoveSelectedButton_.Click += new EventHandler(RemoveSelectedButton_Click);

            // to display headers or libs directory listview
            WhichDirectoryComboBox_.Size = new System.Drawing.Size(150, 20);
            // Right-aligned 5 pixels inside the list's right edge. With a 570-wide list at x 15,
            // Right is 585, so the combo starts at 585 - 5 - 150 = 430.
            WhichDirectoryComboBox_.Location = new System.Drawing.Point(LibsListView_.Right - 5 - WhichDirectoryComboBox_.Width,15);
            // DropDownList blocks typed text, so SelectedIndex can only be one of the two added
            // items.
            WhichDirectoryComboBox_.DropDownStyle = ComboBoxStyle.DropDownList;
            WhichDirectoryComboBox_.Items.Add("Header files");
            WhichDirectoryComboBox_.Items.Add("Library files");
            // Set before the handler is attached, so no SelectedIndexChanged handling runs during
            // construction; index 0 agrees with CurrentListView_ already being the headers list.
            WhichDirectoryComboBox_.SelectedIndex = 0;
            WhichDirectoryComboBox_.SelectedIndexChanged += new EventHandler(WhichDirectoryComboBox__SelectedIndexChanged);
            
            // label for combobox
            WhichDirectoryLabel_.Size = new System.Drawing.Size(120, 20);
            // Placed 10 pixels left of the combo box; with the combo at 430 the 120-wide label
            // starts at 300.
            WhichDirectoryLabel_.Location = new System.Drawing.Point(WhichDirectoryComboBox_.Left - 10 - WhichDirectoryLabel_.Width,20);
            WhichDirectoryLabel_.Text = "Show directories for:";

            // add to panel
            SettingsBackgroundPanel_.Controls.Add(DirectoriesGroupBox_);

            // add to the parent tabpage
            Parent_.Controls.Add(SettingsBackgroundPanel_);
        }

        // let the user browse for a directory and put it in the textbox
        private void DotDotDotButton_Click(object sender, EventArgs e)
        {
            try
            {
                // Only an OK result copies the chosen path; cancelling leaves the text box
                // unchanged.
                var result = new FolderBrowserDialog();
                if (result.ShowDialog() == DialogResult.OK)
                {
                    DirectoryTextBox_.Text = result.SelectedPath;
                }
            }
            catch (Exception ex)
            {
                // Exceptions are logged with the method name and stack rather than passed on to
                // the UI event loop.
                LogComponent.logCritical(ex, MethodBase.GetCurrentMethod().ToString());
                LogComponent.logStack(ex, "");
            }
        }

        // add the directory in the textbox to the current list
        private void AddButton_Click(object sender, EventArgs e)
        {
            // Adds the text exactly as typed to whichever list is showing. No check is made for
            // empty text, duplicates or whether the directory exists.
            CurrentListView_.Items.Add(DirectoryTextBox_.Text);
        }

        // remove selected item
        private void RemoveSelectedButton_Click(object sender, EventArgs e)
        {
            try
            {
                var  SelectedItemsCollection =  CurrentListView_.SelectedItems;
                // Removes every selected row from the current list only; rows in the hidden list
                // are never touched.
                foreach(ListViewItem item in SelectedItemsCollection)
                {
                    CurrentListView_.Items.Remove(item);
                }
            }
            catch (Exception ex)
            {
                LogComponent.logCritical(ex, MethodBase.GetCurrentMethod().ToString());
                LogComponent.logStack(ex, "");
            }
        }

        // display headers or libs listview based on combobox selected index
        private void WhichDirectoryComboBox__SelectedIndexChanged(object sender, EventArgs e)
        {
            // Only indexes 0 and 1 change the view; any other value leaves CurrentListView_ and
            // visibility as they were.
            if (WhichDirectoryComboBox_.SelectedIndex  == 0) // header files
            {
                CurrentListView_ = HeadersListView_;
                HeadersListView_.Show();
                LibsListView_.Hide();
            }
            else if (WhichDirectoryComboBox_.SelectedIndex == 1) // lib files
            {
                CurrentListView_ = LibsListView_;
                HeadersListView_.Hide();
                LibsListView_.Show();
            }
        } // end WhichDirectoryComboBox__SelectedIndexChanged

        /// <summary>
        /// Hides every control on the page. The hidden list is hidden again, which has no effect.
        /// </summary>
        public override void  HideEverything()
        {
            SettingsBackgroundPanel_.Hide();
            DirectoriesGroupBox_.Hide();
            HeadersListView_.Hide();
            LibsListView_.Hide();
            CurrentListView_.Hide();
            DirectoryTextBox_.Hide();
            DotDotDotButton_.Hide();
            AddButton_.Hide();
            RemoveSelectedButton_.Hide();
            WhichDirectoryComboBox_.Hide();
            WhichDirectoryLabel_.Hide();

        } // end HideEverything

        /// <summary>
        /// Only the list the combo box selects is shown here.
        /// </summary>
        public override void  ShowEverything()
        {
            SettingsBackgroundPanel_.Show();
            DirectoriesGroupBox_.Show();
            // Visibility is derived from CurrentListView_ so that the list hidden by the combo box
            // stays hidden after the page is shown again.
            HeadersListView_.Visible = CurrentListView_ == HeadersListView_;
            LibsListView_.Visible = CurrentListView_ == LibsListView_;
            CurrentListView_.Show();
            DirectoryTextBox_.Show();
            DotDotDotButton_.Show();
            AddButton_.Show();
            RemoveSelectedButton_.Show();
            WhichDirectoryComboBox_.Show();
            WhichDirectoryLabel_.Show();
        } // ShowEverything
        #endregion
    } // end DirectorySettings

    /// <summary>
    /// Color page: a list of 20 color-scheme items and a small group box that paints a swatch for
    /// the selected item. Clicking the top swatch opens a color picker, and the result is written
    /// into CInColor_ and pushed to the rest of the window.
    /// </summary>
    public class TCEnvironmentSettings : UserSettings<Preferences>
    {
        #region Members

        // parent components
        private SettingsBackgroundPanel SettingsBackgroundPanel_;
        /// <summary>
        /// Replaced during construction by the owner's TCColor_; ChangeColor, StoreColor,
        /// RestoreColors and PrefRefresh all read or write this field.
        /// </summary>
        public CInsideColorScheme.structClrScheme CInColor_ = new CInsideColorScheme.structClrScheme(); // holds the current Cin scheme
        public CInsideColorScheme.structClrScheme CInColorOld_ = new CInsideColorScheme.structClrScheme(); // holds the scheme as it was when the page was built
        public CInsideColorScheme CIn_ = new CInsideColorScheme(); // needed to get colors from scheme


        // children components
        public Label lblColorSettings_ = new Label();
        /// <summary>
        /// Shares the color label's location, so ShowColorPanel and ShowToolStripPanel choose which
        /// heading is seen.
        /// </summary>
        public Label lblToolstripSettings_ = new Label();
        public GroupBox gbItems_ = new GroupBox();
        public GroupBox gbColor_ = new GroupBox();
        public ListBox lbItems_ = new ListBox();
        private Label lblItem_ = new Label();
        private Label lblForeColor_ = new Label();
        private Label lblBackColor_ = new Label();
        /// <summary>
        /// Top-left corners of the two swatches, computed in InitializeComponents; gbColor__Paint
        /// draws at them and gbColor__MouseClick hit-tests against them.
        /// </summary>
        public System.Drawing.Point ptFore_ = new System.Drawing.Point();
        public System.Drawing.Point ptBack_ = new System.Drawing.Point();
        /// <summary>
        /// The 160x20 value is overwritten during layout with (gbColor_ width - 40) x 20, which is
        /// 80x20 for the 120-wide box.
        /// </summary>
        public System.Drawing.Size szeColor_ = new System.Drawing.Size(160, 20);
        /// <summary>
        /// Entry i holds the color of list item i. Item i, StoreColor case i and this index must
        /// stay in the same order, for example 11 to 18 map to clrSelected_[0] to [7].
        /// </summary>
        public System.Drawing.Color[] clrArray_ = new System.Drawing.Color[20];
        /// <summary>
        /// A second 20-entry array that DetermineColorArray copies to or from clrArray_, and that
        /// AssignAllColors reads into CInColor_.
        /// </summary>
        public System.Drawing.Color[] clrArrayTemp_ = new System.Drawing.Color[20];

        #endregion

        #region Constructors

        /// <summary>
        /// Builds no controls; only the constructor that takes a Preferences owner lays out the
        /// page.
        /// </summary>
        public TCEnvironmentSettings() { }

        public TCEnvironmentSettings(Preferences parent)
            : base(parent)
        {
            InitializeComponents(parent);
        }
        #endregion

        #region Member Methods


        // create all visible objects and set their properties
        private void InitializeComponents(Preferences parent)
        {
            // As on the directory page, the panel takes the owner's page offset and size, and
            // InitGraphics runs before the usable area is queried.
            SettingsBackgroundPanel_ = new SettingsBackgroundPanel("Global Settings :: Tenacious C Environment", "Tenacious C Environment");
            SettingsBackgroundPanel_.Location = Parent_.OffsetForPages();
            SettingsBackgroundPanel_.Size = Parent_.PageSize();
            SettingsBackgroundPanel_.InitGraphics();

            ////the top label
            Parent_.Controls.Add(lblColorSettings_);
            // The two heading labels go on Parent_ itself, not on the panel, and come before the
            // panel in its Controls collection, so they draw above the panel where they overlap.
            Parent_.Controls.Add(lblToolstripSettings_);

            Parent_.Controls.Add(SettingsBackgroundPanel_);

            // Both group boxes are children of the panel, so the positions computed below are
            // panel coordinates.
            SettingsBackgroundPanel_.Controls.Add(gbItems_);
            SettingsBackgroundPanel_.Controls.Add(gbColor_);

            ////////////////////////// TOP LABEL   /////////////////////////////////
            lblColorSettings_.Location = SettingsBackgroundPanel_.GetUseableUpperLeftCorner();
            lblColorSettings_.AutoSize = true;
            lblColorSettings_.Text = "Tenacious C Color Settings";
            // Copies the color label's location so that both headings sit in the same place.
            lblToolstripSettings_.Location = lblColorSettings_.Location;
            lblToolstripSettings_.AutoSize = true;
            lblToolstripSettings_.Text = "Toolstrip Settings";

            ////////////////////////// ITEMS GROUPBOX //////////////////////////////
            gbItems_.Location = new System.Drawing.Point(SettingsBackgroundPanel_.GetUseableUpperLeftCorner().X + 5, SettingsBackgroundPanel_.GetUseableUpperLeftCorner().Y + 5);
            // Inset 5 pixels from the panel's usable corner; the 270x310 size sets the list box
            // size below.
            gbItems_.Size = new System.Drawing.Size(270, 310);
            gbItems_.Text = "Items";
            gbItems_.Controls.Add(lblItem_);
            gbItems_.Controls.Add(lbItems_);
            gbItems_.BackColor = SettingsBackgroundPanel_.GetBackColor();

            ////////////////////////// COLOR GROUPBOX //////////////////////////////
            gbColor_.Size = new System.Drawing.Size(120, 160);
            // Sits 20 pixels right of the items box: its X is the items box X + 270 + 20, on the
            // same top line.
            gbColor_.Location = new System.Drawing.Point(gbItems_.Location.X + gbItems_.Size.Width + 20, gbItems_.Location.Y);
            gbColor_.Controls.Add(lblBackColor_);
            gbColor_.Controls.Add(lblForeColor_);
            gbColor_.Text = "Colors";
            gbColor_.BackColor = SettingsBackgroundPanel_.GetBackColor();

            /////inside gbitems_
            // the item "Items" label
            lblItem_.Text = "Items";
            lblItem_.AutoSize = true;
            lblItem_.Location = new System.Drawing.Point(20, 20);
            // the listbox showing all the items
            lbItems_.Size = new System.Drawing.Size(gbItems_.Width - 40, gbItems_.Height - 40);
            // The list box is 230x270 (group box size minus 40 each way) and starts 20 pixels
            // below the "Items" label at (20, 40).
            lbItems_.Location = new System.Drawing.Point(lblItem_.Location.X, lblItem_.Location.Y + 20);
            lbItems_.Font = new System.Drawing.Font("Arial ", 10, System.Drawing.FontStyle.Regular);

            /////inside gbcolor_
            // the "Forecolor" label
            lblForeColor_.Text = "Forecolor";
            lblForeColor_.AutoSize = false;
            // AutoSize is turned off so that the label keeps a fixed width of 120 - 40 = 80 and
            // its current height.
            lblForeColor_.Size = new System.Drawing.Size(gbColor_.Size.Width - 40, lblForeColor_.Size.Height);
            lblForeColor_.Location = new System.Drawing.Point(20, 20);
            // The fore swatch starts directly under the Forecolor label.
            ptFore_ = new System.Drawing.Point(lblForeColor_.Location.X, lblForeColor_.Location.Y + lblForeColor_.Size.Height);
            // Swatch size: the same 80-pixel width as the labels, 20 high, used for both swatches.
            szeColor_ = new System.Drawing.Size(gbColor_.Size.Width - 40, 20);

            // the backcolor label
            lblBackColor_.Text = "Backcolor";
            lblBackColor_.AutoSize = false;
            lblBackColor_.Size = lblForeColor_.Size;
            // The Backcolor label starts 30 pixels below the bottom of the fore swatch: ptFore_.Y
            // + 20 + 30.
            lblBackColor_.Location = new System.Drawing.Point(lblForeColor_.Location.X, ptFore_.Y + szeColor_.Height + 30);
            ptBack_ = new System.Drawing.Point(ptFore_.X, lblBackColor_.Location.Y + lblBackColor_.Size.Height);

            ////// initialize
            InitializeItems();
            // Items have to be added first, because setting index 0 on an empty list box throws;
            // index 0 gives the Paint handler a valid entry to draw.
            lbItems_.SelectedIndex = 0;
            // Loads clrArray_ from the saved configuration's scheme; case 0 then copies it into
            // clrArrayTemp_.
            InitializeColors(false, 0);
            // CInColor_ is replaced only after clrArray_ has been filled, since the false branch
            // of InitializeColors reads ConfigSer_ and not CInColor_.
            CInColor_ = Parent_.Parent_.TCColor_;
            CInColorOld_ = CInColor_;

            ////// event handlers
            lbItems_.SelectedIndexChanged += new EventHandler(lbItems__SelectedIndexChanged);
            gbColor_.Paint += new PaintEventHandler(gbColor__Paint);
            gbColor_.MouseClick += new MouseEventHandler(gbColor__MouseClick);

            // draws the colored rectangles since the panel was just added
            gbColor_.Invalidate();

        } // end InitializeComponents

        /// <summary>
        /// Pushes CInColor_ to every object form, the main window's TCColor_, both ScinTab views
        /// and the user-messages tab, recolors the panels, then invalidates each so that the new
        /// colors are repainted.
        /// </summary>
        public void PrefRefresh()
        {
            try
            {
                // Each open object form gets the scheme before any repaint is requested further
                // down.
                foreach (ObjForm item in Parent_.Parent_.ObjFormManager_.ObjFormLst_)
                    item.CInColor_ = CInColor_;

                Parent_.Parent_.TCColor_ = CInColor_;
                Parent_.Parent_.TCM_.ScinTab_.CInColor_ = CInColor_;
                Parent_.Parent_.ProjWin_.ProjTCM_.ScinTab_.CInColor_ = CInColor_;
                Parent_.Parent_.TabUserMessages_.CInColor_ = CInColor_;

                // set the backcolors for all the panels
                Parent_.Parent_.AssignColors2Panels();

                // refresh the graphics colors
                gbColor_.Invalidate();
                // Invalidation comes after every assignment, so no view repaints with a mix of old
                // and new colors.
                Parent_.Parent_.Invalidate();
                foreach (ObjForm item in Parent_.Parent_.ObjFormManager_.ObjFormLst_)
                    item.Invalidate();
                Parent_.Parent_.TCM_.ScinTab_.Invalidate();
                Parent_.Parent_.ProjWin_.ProjTCM_.ScinTab_.Invalidate();
                Parent_.Parent_.TabUserMessages_.Invalidate();


            }
            catch (Exception ex)
            {
                LogComponent.logCritical(ex, MethodBase.GetCurrentMethod().ToString());
                LogComponent.logStack(ex, "");
            }
        }

        // fills the list of items whose color can be changed
        public void InitializeItems()
        {
            // The order of these 20 entries is the index contract shared with clrArray_,
            // InitializeColors and StoreColor; inserting or reordering an item means updating all
            // of them.
            lbItems_.Items.Add("Project Backcolor");
            lbItems_.Items.Add("Tab Border And Selected Tab");
            lbItems_.Items.Add("Inactive Tabs");
            lbItems_.Items.Add("Mouse-Over Tab");
            lbItems_.Items.Add("Stack Memory Title Bar");
            lbItems_.Items.Add("Dynamic Memory Title Bar");
            lbItems_.Items.Add("Global Memory Title Bar");
            lbItems_.Items.Add("Header Bar");
            lbItems_.Items.Add("Object Row Even");
            lbItems_.Items.Add("Object Row Odd");
            lbItems_.Items.Add("Object Row Changed");
            lbItems_.Items.Add("Object Row Selected: Color 1");
            lbItems_.Items.Add("Object Row Selected: Color 2");
            lbItems_.Items.Add("Object Row Selected: Color 3");
            lbItems_.Items.Add("Object Row Selected: Color 4");
            lbItems_.Items.Add("Object Row Selected: Color 5");
            lbItems_.Items.Add("Object Row Selected: Color 6");
            lbItems_.Items.Add("Object Row Selected: Color 7");
            lbItems_.Items.Add("Object Row Selected: Color 8");
            lbItems_.Items.Add("Error/Memory Leak");

        }

        // sets up to handle color choices
        public void InitializeColors(bool blnDefault, int arrayCase)
        {
            try
            {
                // False loads the saved configuration's scheme; true loads the in-memory
                // CInColor_, which RestoreColors has just set to the default scheme.
                if (!blnDefault)
                {
                    clrArray_[0] = Parent_.Parent_.ConfigSer_.CINColor_.clrFormBackColor_;
                    clrArray_[1] = Parent_.Parent_.ConfigSer_.CINColor_.clrTabBorderAndSelected_;
                    clrArray_[2] = Parent_.Parent_.ConfigSer_.CINColor_.clrTabDark_;
                    clrArray_[3] = Parent_.Parent_.ConfigSer_.CINColor_.clrTabMouseOverDark_;
                    clrArray_[4] = Parent_.Parent_.ConfigSer_.CINColor_.clrStackTitleBar_;
                    clrArray_[5] = Parent_.Parent_.ConfigSer_.CINColor_.clrDynamicTitleBar_;

                    clrArray_[6] = Parent_.Parent_.ConfigSer_.CINColor_.clrGlobalsTitleBar_;
                    clrArray_[7] = Parent_.Parent_.ConfigSer_.CINColor_.clrHeaderBarDark_;
                    clrArray_[8] = Parent_.Parent_.ConfigSer_.CINColor_.clrObjRowEvenDark_;
                    clrArray_[9] = Parent_.Parent_.ConfigSer_.CINColor_.clrObjRowOddDark_;
                    clrArray_[10] = Parent_.Parent_.ConfigSer_.CINColor_.clrObjRowChangedDark_;
                    clrArray_[11] = Parent_.Parent_.ConfigSer_.CINColor_.clrSelected_[0];
                    clrArray_[12] = Parent_.Parent_.ConfigSer_.CINColor_.clrSelected_[1];
                    clrArray_[13] = Parent_.Parent_.ConfigSer_.CINColor_.clrSelected_[2];
                    clrArray_[14] = Parent_.Parent_.ConfigSer_.CINColor_.clrSelected_[3];
                    clrArray_[15] = Parent_.Parent_.ConfigSer_.CINColor_.clrSelected_[4];
                    clrArray_[16] = Parent_.Parent_.ConfigSer_.CINColor_.clrSelected_[5];
                    clrArray_[17] = Parent_.Parent_.ConfigSer_.CINColor_.clrSelected_[6];
                    clrArray_[18] = Parent_.Parent_.ConfigSer_.CINColor_.clrSelected_[7];
                    clrArray_[19] = Parent_.Parent_.ConfigSer_.CINColor_.clrError_;
                }
                else
                {
                    clrArray_[0] = CInColor_.clrFormBackColor_;
                    clrArray_[1] = CInColor_.clrTabBorderAndSelected_;
                    clrArray_[2] = CInColor_.clrTabDark_;
                    clrArray_[3] = CInColor_.clrTabMouseOverDark_;
                    clrArray_[4] = CInColor_.clrStackTitleBar_;
                    clrArray_[5] = CInColor_.clrDynamicTitleBar_;
                    clrArray_[6] = CInColor_.clrGlobalsTitleBar_;
                    clrArray_[7] = CInColor_.clrHeaderBarDark_;
                    clrArray_[8] = CInColor_.clrObjRowEvenDark_;
                    clrArray_[9] = CInColor_.clrObjRowOddDark_;
                    clrArray_[10] = CInColor_.clrObjRowChangedDark_;
                    clrArray_[11] = CInColor_.clrSelected_[0];
                    clrArray_[12] = CInColor_.clrSelected_[1];
                    clrArray_[13] = CInColor_.clrSelected_[2];
                    clrArray_[14] = CInColor_.clrSelected_[3];
                    clrArray_[15] = CInColor_.clrSelected_[4];
                    clrArray_[16] = CInColor_.clrSelected_[5];
                    clrArray_[17] = CInColor_.clrSelected_[6];
                    clrArray_[18] = CInColor_.clrSelected_[7];
                    clrArray_[19] = CInColor_.clrError_;
                }
                // arrayCase 0 copies the freshly loaded array into clrArrayTemp_, 1 copies the
                // other way, and any other value, such as the -1 from RestoreColors, copies
                // nothing.
                DetermineColorArray(arrayCase);
            }
            catch (Exception ex)
            {
                LogComponent.logCritical(ex, MethodBase.GetCurrentMethod().ToString());
                LogComponent.logStack(ex, "");
            }
        }


        private void gbColor__Paint(object sender, PaintEventArgs e)
        {
            System.Drawing.Graphics gr = e.Graphics;

            // When no item is selected (index -1) only the two black outlines are drawn, which
            // also keeps -1 from being used as an array index.
            if (lbItems_.SelectedIndex > -1)
            {
                // draw the foreclear rectangle
                gr.FillRectangle(
                new System.Drawing.SolidBrush(clrArray_[lbItems_.SelectedIndex]),
                new System.Drawing.Rectangle(ptFore_, szeColor_));

                // draw the backclear rectangle
                gr.FillRectangle(
                    new System.Drawing.SolidBrush(System.Drawing.Color.Gray),
                    new System.Drawing.Rectangle(ptBack_, szeColor_));
            }
            // draw black boxes around each rectangle.

            gr.DrawRectangle(
                new System.Drawing.Pen(System.Drawing.Color.Black, 1),
                new System.Drawing.Rectangle(ptFore_, szeColor_));

            // draw the backclear rectangle
            gr.DrawRectangle(
                new System.Drawing.Pen(System.Drawing.Color.Black, 1),
                new System.Drawing.Rectangle(ptBack_, szeColor_));
        } // end gbColor__Paint

        private void gbColor__MouseClick(object sender, MouseEventArgs e)
        {
            try
            {
                // Hit-tests the click against the same rectangles Paint uses. A click on the top
                // swatch passes the selected item index, so with item 3 selected clrArray_[3] is
                // edited.
                if (new System.Drawing.Rectangle(ptFore_, szeColor_).Contains(e.Location)) // forecolor
                {
                    ChangeColor(lbItems_.SelectedIndex);
                }
                else if (new System.Drawing.Rectangle(ptBack_, szeColor_).Contains(e.Location)) // backcolor
                {
                    // Passes -1, which ChangeColor treats as "no change"; the lower swatch is only
                    // painted gray.
                    ChangeColor(-1);
                }
            }
            catch (Exception ex)
            {
                LogComponent.logCritical(ex, MethodBase.GetCurrentMethod().ToString());
                LogComponent.logStack(ex, "");
            }
        } // end gbColor__MouseClick

        private void lbItems__SelectedIndexChanged(object sender, EventArgs e)
        {
            // Repaints the swatch so that it shows the color of the newly selected item.
            gbColor_.Invalidate();

        }

        // assigns the temporary array colors to the Cin colors
        public void AssignAllColors()
        {
            try
            {
                // assign all the new color scheme colors to the global color
                CInColor_.clrFormBackColor_ = clrArrayTemp_[0];
                CInColor_.clrTabBorderAndSelected_ = clrArrayTemp_[1];
                CInColor_.clrTabDark_ = clrArrayTemp_[2];
                CInColor_.clrTabMouseOverDark_ = clrArrayTemp_[3];
                CInColor_.clrStackTitleBar_ = clrArrayTemp_[4];
                CInColor_.clrDynamicTitleBar_ = clrArrayTemp_[5];

                CInColor_.clrGlobalsTitleBar_ = clrArrayTemp_[6];
                CInColor_.clrHeaderBarDark_ = clrArrayTemp_[7];
                CInColor_.clrObjRowEvenDark_ = clrArrayTemp_[8];
                CInColor_.clrObjRowOddDark_ = clrArrayTemp_[9];
                CInColor_.clrObjRowChangedDark_ = clrArrayTemp_[10];
                CInColor_.clrSelected_[0] = clrArrayTemp_[11];
                CInColor_.clrSelected_[1] = clrArrayTemp_[12];
                CInColor_.clrSelected_[2] = clrArrayTemp_[13];
                CInColor_.clrSelected_[3] = clrArrayTemp_[14];
                CInColor_.clrSelected_[4] = clrArrayTemp_[15];
                CInColor_.clrSelected_[5] = clrArrayTemp_[16];
                CInColor_.clrSelected_[6] = clrArrayTemp_[17];
                CInColor_.clrSelected_[7] = clrArrayTemp_[18];
                CInColor_.clrError_ = clrArrayTemp_[19];

                // Case 1 copies clrArrayTemp_ back into clrArray_, so the swatch shows the same
                // colors that were just assigned to CInColor_.
                DetermineColorArray(1);
            }
            catch (Exception ex)
            {
                LogComponent.logCritical(ex, MethodBase.GetCurrentMethod().ToString());
                LogComponent.logStack(ex, "");
            }
        }


        /*                          */
        /*          FUNCTIONS       */
        /*                          */
        public void ChangeColor(int clrCase)
        {

            try
            {
                // -1 comes from the lower swatch click and from an empty list selection; both
                // leave every color unchanged.
                if (clrCase != -1) // user has selected the foreclear area
                {

                    var clrDialog = new ColorDialog();

                    clrDialog.AllowFullOpen = true;
                    clrDialog.AnyColor = true;
                    clrDialog.FullOpen = true;
                    clrDialog.Color = clrArray_[clrCase]; // set initial color
                    // The dialog result is not checked. After Cancel, Color still holds the
                    // initial value set above, so the existing color is written back unchanged.
                    clrDialog.ShowDialog(); // show the dialog box

                    System.Drawing.Color newColor = clrDialog.Color;

                    clrArray_[clrCase] = newColor; // set the foreColor to the chosen color
                    // Writes the same color into the matching CInColor_ field, so clrArray_ and
                    // CInColor_ stay in step for this index.
                    StoreColor(clrCase, newColor);
                    Parent_.Parent_.TCColor_ = CInColor_; // drop into main CInColor


                    gbColor_.Invalidate();
                    // The swatch is invalidated first, then PrefRefresh pushes CInColor_
                    // everywhere else and repaints those views.
                    PrefRefresh();
                }

            }
            catch (Exception ex)
            {
                LogComponent.logCritical(ex, MethodBase.GetCurrentMethod().ToString());
                LogComponent.logStack(ex, "");
            }


        } // end ChangeColor

        private void DetermineColorArray(int arrayCase)
        {
            // copy between the working array and the temporary array
            try
            {
                int indexVar = 0;
                // For example, DetermineColorArray(0) makes clrArrayTemp_[i] = clrArray_[i] for i
                // 0 to 19, and DetermineColorArray(1) does the reverse. Both arrays have 20
                // entries, so indexVar never runs past the end.
                switch (arrayCase)
                {
                    case 0: // simply update array from begin to setting stack
                        foreach (System.Drawing.Color clr in clrArray_)
                            clrArrayTemp_[indexVar++] = clr;
                        break;
                    case 1: // simply update array from setting items to global
                        foreach (System.Drawing.Color clr in clrArrayTemp_)
                            clrArray_[indexVar++] = clr;
                        break;
                    // Any other case value, such as -1, leaves both arrays as they are.
                    default:
                        break;
                }

            }
            catch (Exception ex)
            {
                LogComponent.logCritical(ex, MethodBase.GetCurrentMethod().ToString());
                LogComponent.logStack(ex, "");
            }
        }

        // restores the colors to the default color scheme
        // used when a user no longer wants to make changes to colors 
        public void RestoreColors()
        {
            try
            {
                // restore the default color
                CInColor_ = Parent_.Parent_.TCColorDefault_;
                // The selection colours are an array: the working scheme gets its own copy, so a
                // colour picked later leaves the defaults unchanged.
                CInColor_.clrSelected_ = (System.Drawing.Color[])CInColor_.clrSelected_.Clone();
                Parent_.Parent_.TCColor_ = CInColor_;
                // Reloads clrArray_ from the default scheme now in CInColor_. The -1 leaves
                // clrArrayTemp_ untouched, and PrefRefresh then spreads the defaults to every
                // view.
                InitializeColors(true, -1);
                PrefRefresh(); // refreshes project/CIn/ObjForms

            }
            catch (Exception ex)
            {
                LogComponent.logCritical(ex, MethodBase.GetCurrentMethod().ToString());
                LogComponent.logStack(ex, "");
            }
        } // end RestoreColors

        // used to take the array colors and store them into the CinColor (in memory)
        public void StoreColor(int clrCase, System.Drawing.Color newColor)
        {
            try
            {
                // The case numbers mirror clrArray_ indexes and the list item order; a value
                // outside 0 to 19 falls to default and changes nothing.
                switch (clrCase)
                {
                    case 0:
                        CInColor_.clrFormBackColor_ = newColor;
                        break;
                    case 1:
                        CInColor_.clrTabBorderAndSelected_ = newColor;
                        break;
                    case 2:
                        CInColor_.clrTabDark_ = newColor;
                        break;
                    case 3:
                        CInColor_.clrTabMouseOverDark_ = newColor;
                        break;
                    case 4:
                        CInColor_.clrStackTitleBar_ = newColor;
                        break;
                    case 5:
                        CInColor_.clrDynamicTitleBar_ = newColor;
                        break;
                    case 6:
                        CInColor_.clrGlobalsTitleBar_ = newColor;
                        break;
                    case 7:
                        CInColor_.clrHeaderBarDark_ = newColor;
                        break;
                    case 8:
                        CInColor_.clrObjRowEvenDark_ = newColor;
                        break;
                    case 9:
                        CInColor_.clrObjRowOddDark_ = newColor;
                        break;
                    case 10:
                        CInColor_.clrObjRowChangedDark_ = newColor;
                        break;
                    case 11:
                        CInColor_.clrSelected_[0] = newColor;
                        break;
                    case 12:
                        CInColor_.clrSelected_[1] = newColor;
                        break;
                    case 13:
                        CInColor_.clrSelected_[2] = newColor;
                        break;
                    case 14:
                        CInColor_.clrSelected_[3] = newColor;
                        break;
                    case 15:
                        CInColor_.clrSelected_[4] = newColor;
                        break;
                    case 16:
                        CInColor_.clrSelected_[5] = newColor;
                        break;
                    case 17:
                        CInColor_.clrSelected_[6] = newColor;
                        break;
                    case 18:
                        CInColor_.clrSelected_[7] = newColor;
                        break;
                    case 19:
                        CInColor_.clrError_ = newColor;
                        break;
                    default:
                        break;
                }
            }
            catch (Exception ex)
            {
                LogComponent.logCritical(ex, MethodBase.GetCurrentMethod().ToString());
                LogComponent.logStack(ex, "");
            }
        }

        /// <summary>
        /// Hides both heading labels, so neither heading is left showing when another page is
        /// displayed.
        /// </summary>
        public override void HideEverything()
        {
            SettingsBackgroundPanel_.Hide();
            gbItems_.Hide();
            gbColor_.Hide();
            lbItems_.Hide();
            lblItem_.Hide();
            lblForeColor_.Hide();
            lblBackColor_.Hide();
            lblColorSettings_.Hide();
            lblToolstripSettings_.Hide();
        }

        /// <summary>
        /// Shows the color heading but not the toolstrip heading, because the two labels overlap;
        /// ShowToolStripPanel is the only method here that shows the toolstrip heading.
        /// </summary>
        public override void ShowEverything()
        {
            SettingsBackgroundPanel_.Show();
            gbItems_.Show();
            gbColor_.Show();
            lbItems_.Show();
            lblItem_.Show();
            lblForeColor_.Show();
            lblBackColor_.Show();
            lblColorSettings_.Show();
        }

        /// <summary>
        /// Performs the same steps as ShowEverything.
        /// </summary>
        public void ShowColorPanel()
        {
            SettingsBackgroundPanel_.Show();
            gbItems_.Show();
            gbColor_.Show();
            lbItems_.Show();
            lblItem_.Show();
            lblForeColor_.Show();
            lblBackColor_.Show();
            lblColorSettings_.Show();
        }
        /// <summary>
        /// Shows only the toolstrip heading; nothing here hides the color controls or the color
        /// heading, which share its location.
        /// </summary>
        public void ShowToolStripPanel() {
            lblToolstripSettings_.Show();
        }

        #endregion
    } // end TCEnvironmentSettings
} // end namespace
