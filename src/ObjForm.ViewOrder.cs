/*
 * Manages the form's watchlist, the ordered list of memory views, placement of the array pop-up
 * form and the text shown in string rows. AddToWatchlist and RemoveFromWatchlist edit the tree of
 * WatchlistMemTreeL_[0]. Both then rebuild its MappedView_, regenerate the view, lay it out again
 * and invalidate the form, in that order. The Mem* methods keep each view's Order_ equal to its
 * index in OrderedMemTreeL_, and several of them rely on that. NormalizeArrayForm,
 * IsLocationBreached, IsBreached, FindQuadrant and AdjustBreachedWindowPos are geometry helpers
 * used when positioning pop-up windows.
 */
using System;
using System.Collections.Generic;
using System.Collections;
using System.Windows.Forms;
using System.Drawing;
using System.Linq;

using System.Xml.Linq;
using System.Xml.XPath;
using System.Reflection;
using QlmLicenseLib;
using System.Collections.Concurrent;

namespace TelnoNia
{
   public partial class ObjForm : Form
   {
      /**< Adds an object row and its parent structure to the watchlist> */

      public void AddToWatchlist(ObjectRow or)
      {
         // Symbol data for the chosen rows is gathered into a local queue, a new tree is built
         // from it under the bottom of the watchlist tree, and the new rows' keys are merged into
         // the watchlist map. Any exception is logged and swallowed, so steps already done before
         // it stay in effect.
         try
         {
            if (or == null)
               return;

            // Only the clicked row's own key is checked against the watchlist map, so adding the
            // same row twice does nothing. The map merge further down is what makes this check
            // work for later calls.
            if (WatchlistMemTreeL_[0].MappedView_.ContainsKey(or.Sd_.Key_))
               return;

            List<SymbolData> TempSd = new List<SymbolData>();

            // For an array row whose Idx_ is -2, only the rows of its right subtree are queued, in
            // pre-order; the row itself is not added in this branch.
            if (or.Sd_.IsArr_ && (or.Sd_.Idx_ == -2))
            {
               List<ObjectRow> LOR = new List<ObjectRow>();
               PreOrderTree(or.Tree_.Right_, ref LOR, true);

               foreach (ObjectRow orr in LOR)
               {
                  // When AddToWatchQueue refuses an entry, the method returns before the watchlist
                  // tree or map is touched, and the local TempSd is discarded.
                  if (!AddToWatchQueue(TempSd, orr.Sd_.Clone()))
                  {
                     return;
                  }
               }
            }
            else if ((or.Sd_.ValType_ >= 4097) || (or.Sd_.IsStructField_))
            {
               // Rows with ValType_ of 4097 or more, and struct fields, are widened to the
               // ancestor found by FindUptreeVectorPoint. That ancestor and its whole right
               // subtree are queued, so the watch shows the enclosing structure. The result of
               // this first AddToWatchQueue call is not checked.
               ObjectRow outor = FindUptreeVectorPoint(or);
               AddToWatchQueue(TempSd, outor.Sd_.Clone());

               List<ObjectRow> LOR = new List<ObjectRow>();
               PreOrderTree(outor.Tree_.Right_, ref LOR, true);

               foreach (ObjectRow orr in LOR)
               {
                  if (!AddToWatchQueue(TempSd, orr.Sd_.Clone()))
                  {
                     return;
                  }
               }

               // Entries whose Idx_ is -2 are dropped from the queue, including the ancestor
               // itself if its Idx_ is -2. The loop runs backwards because RemoveAt shifts later
               // items down. Example: [A(-2), B(0), C(-2)] gives i=2 removing C, i=1 keeping B,
               // i=0 removing A, leaving [B].
               for (int i = TempSd.Count - 1; i >= 0; i--)
               {
                  if (TempSd[i].Idx_ == -2)
                  {
                     TempSd.RemoveAt(i);
                  }
               }
            }
            else
            {
               if (!AddToWatchQueue(TempSd, or.Sd_.Clone()))
               {
                  return;
               }
            }
            Parent_.CloneSymbolDataQueue(TempSd);

            // The new subtree is hung on the Left_ link of the bottom node of the existing
            // watchlist tree.
            Tree tr = TreeFxn_.GetTreeBottom(WatchlistMemTreeL_[0].Tree_);
            TreeInfo tf = new TreeInfo();
            tf.ObjectRowInfo_ = new ObjectRowInfo();

            // Field info and widths are copied column by column from the watchlist's own column
            // layout, so new rows line up with the rows already shown. Both arrays have one slot
            // per column.
            FieldInfo[] fi = new FieldInfo[WatchlistMemTreeL_[0].Columns_.ColumnInfo_.Length];
            float[] fw = new float[WatchlistMemTreeL_[0].Columns_.ColumnInfo_.Length];

            for (int i = 0; i < WatchlistMemTreeL_[0].Columns_.ColumnInfo_.Length; i++)
            {
               fi[i] = new FieldInfo(WatchlistMemTreeL_[0].Columns_.ColumnInfo_[i].Percentage_, WatchlistMemTreeL_[0].Columns_.ColumnInfo_[i].Type_);
               fw[i] = WatchlistMemTreeL_[0].Columns_.ColumnInfo_[i].Width_;
            }

            tf.ObjectRowInfo_.FieldInfo_ = fi;
            tf.ObjectRowInfo_.Fields_ = fw;
            // Watch rows use a fixed 500 by 20 size, vertical layout, no header bar and hidden
            // children, and are tagged as WATCHLIST rows belonging to the watchlist view.
            tf.Size_ = new SizeF(500, 20);
            tf.ShowMe_ = true;
            tf.SdQ_ = TempSd;
            tf.ShowChildren_ = false;
            tf.DrawHeaderBar_ = false;
            tf.TitleString_ = null;
            tf.Horizontal_ = false;
            tf.ProportionalSizing_ = false;
            tf.IsDynamic_ = false;
            tf.IsMemoryLeak_ = false;
            tf.MemoryViewType_ = MemoryViewType.WATCHLIST;
            tf.ParentMemoryView_ = WatchlistMemTreeL_[0];
            tf.Parent_ = this;
            tf.FontFace_ = ObjViewFontFace_;
            tf.FontSize_ = ObjViewFontSize_;
            tf.ClosestRightParent_ = null;

            tr.Left_ = TreeFxn_.CreateTreeView(tf);

            // The new subtree's keys are merged into the existing map instead of rebuilding it, so
            // the keys of earlier entries stay in it.
            var dict = TreeFxn_.MapTree(tr.Left_);
            WatchlistMemTreeL_[0].MappedView_ = WatchlistMemTreeL_[0].MappedView_.MergeLeft(dict);

            // The current view must be generated from the updated tree and map before the layout
            // pass below uses it.
            TreeFxn_.GenerateCurrentView(WatchlistMemTreeL_[0]);
            // The rows are laid out again so the changed list is drawn.
            PredrawMemoryViews();
            Invalidate();

         }
         catch (Exception ex)
         {
            // Both the failing method's name and the stack are logged; the caller sees no
            // exception.
            LogComponent.logCritical(ex, MethodBase.GetCurrentMethod().ToString());
            LogComponent.logStack(ex, "");
         }

         return;
      }

      /**< removes an object row subtree from the watchlist> */

      public void RemoveFromWatchlist(ObjectRow or)
      {
         try
         {
            // The root is copied into a local and passed by reference, because RemoveTreeNode can
            // replace the root. Writing it back afterwards keeps the field in step with the tree.
            Tree TrTemp = WatchlistMemTreeL_[0].Tree_;
            // Removal targets the row returned by GetUltimateRightParent, so a whole added group
            // goes at once rather than only the clicked row.
            ObjectRow orp = GetUltimateRightParent(or);

            TreeFxn_.RemoveTreeNode(orp.Sd_, ref TrTemp, ref TrTemp, true, false);
            WatchlistMemTreeL_[0].Tree_ = TrTemp;
            // The map is rebuilt from the remaining tree rather than merged. This drops the
            // removed keys, which lets AddToWatchlist add those rows again later.
            WatchlistMemTreeL_[0].MappedView_ = TreeFxn_.MapTree(WatchlistMemTreeL_[0].Tree_);
            TreeFxn_.GenerateCurrentView(WatchlistMemTreeL_[0]);
            // The rows are laid out again so the changed list is drawn.
            PredrawMemoryViews();
            Invalidate();
         }
         catch (Exception ex)
         {
            LogComponent.logCritical(ex, MethodBase.GetCurrentMethod().ToString());
            LogComponent.logStack(ex, "");
         }

         return;
      }

      /**< finds the slider bar column under a point> */

      public int FindSliderBarPosition(MouseMovement mm, Point p)
      {
         // Returns the index of the column divider under the mouse, or -1 when there is none,
         // including when an exception is caught.
         try
         {
            if (mm.Mv_ == null)
               return -1;

            // A dynamic view showing a string literal that is not laid out vertically has no
            // draggable dividers, so -1 is returned.
            if (mm.Mv_.MemoryViewType_ == MemoryViewType.DYNAMIC)
            {
               DynamicMemoryView dmv = (DynamicMemoryView)mm.Mv_;
               if (dmv.Dmi_.IsStringLiteral_ && (dmv.Slmi_.IsVerticalString_ == false))
               {
                  return -1;
               }
            }

            // Pixel tolerance on each side of a divider line, so the mouse need not sit exactly on
            // it.
            int error = 4;
            Tree tr = mm.Slider_.Tree_;
            ObjectRow orCtrl = tr.Data_;

            for (int i = 0; i < mm.Mv_.Columns_.ColumnInfo_.Length; i++)
            {
               // A divider is hit when p.X lies strictly between (bar X times XScale) minus 4 and
               // ((bar X plus pen width) times XScale) plus 4, and neither column i nor column i+1
               // is a LAND column. Example: bar X 100, pen width 1, XScale 1 gives 96 < p.X < 105.
               // PtsBarsNorm_ is indexed in step with the columns.
               if ((mm.Mv_.Columns_.ColumnInfo_[i].Type_ != Bar.LAND) &&
                  (p.X > orCtrl.PtsBarsNorm_[i].X * XScale_ - error &&
                  p.X < ((orCtrl.PtsBarsNorm_[i].X + orCtrl.WidthPenLine_) * XScale_ + error) &&
                  mm.Mv_.Columns_.ColumnInfo_[i + 1].Type_ != Bar.LAND))
               {
                  // The first matching divider from the left wins.
                  return i;
               }
            }

         }
         catch (Exception ex)
         {
            LogComponent.logCritical(ex, MethodBase.GetCurrentMethod().ToString());
            LogComponent.logStack(ex, "");
         }
         return -1;
      }

      /**< Clears the ordered List of Memory views> */

      public void ClearOrderedMemList()
      {
         OrderedMemTreeL_.Clear();

         // The drop-down entries are removed only when the manager and its button both exist.
         // MemClear, by contrast, clears only the list.
         if (DropButtonManager_ != null && DropButtonManager_.DropDownButton_ != null)
            DropButtonManager_.RemoveAllMemViews();
      }

      /**< places a memory view at the begining of its OrderList> */

      public void MemSendToBack(MemoryView mv)
      {
         try
         {
            // Stack views and NONE views are never reordered.
            if (mv.MemoryViewType_ == MemoryViewType.STACK || mv.MemoryViewType_ == MemoryViewType.NONE)
               return;

            // This assumes mv sits at index Order_ in OrderedMemTreeL_. A view already at index 0
            // is left as it is.
            int startOrder = mv.Order_;

            if (startOrder == 0)
               return;

            // Each entry before mv moves up one slot and is renumbered. Example: [A0, B1, C2] with
            // mv = C: i=2 puts B at 2, i=1 puts A at 1, and then C goes to 0, giving [C0, A1, B2].
            for (int i = startOrder; i > 0; i--)
            {
               OrderedMemTreeL_[i] = OrderedMemTreeL_[i - 1];
               OrderedMemTreeL_[i].Order_ = i;
            }

            mv.Order_ = 0;
            OrderedMemTreeL_[0] = mv;

            int OrderCount = mv.Order_, count = 0, OrderTemp = 0;
            bool brk = false;

            if (OrderCount < 1)
            {
               return;
            }

            OrderTemp = mv.Order_;
            mv.Order_ = -1;

            foreach (MemoryView stackmem in StackMemTreeL_)
            {
               if (stackmem.Order_ > -1 && stackmem.Order_ < OrderTemp)
               {
                  stackmem.Order_++;
                  if (++count == OrderCount)
                  {
                     brk = true;
                     break;
                  }
               }
            }

            if (brk)
            {
               mv.Order_ = 0;
               SortOrderedMemView();
               return;
            }

            foreach (MemoryView globmem in GlobalsMemTreeL_)
            {
               if (globmem.Order_ > -1 && globmem.Order_ < OrderTemp)
               {
                  globmem.Order_++;
                  if (++count == OrderCount)
                  {
                     brk = true;
                     break;
                  }
               }
            }

            if (brk)
            {
               mv.Order_ = 0;
               SortOrderedMemView();
               return;
            }

            foreach (MemoryView dynmem in DynMemTreeL_)
            {
               if (dynmem.Order_ > -1 && dynmem.Order_ < OrderTemp)
               {
                  dynmem.Order_++;
                  if (++count == OrderCount)
                  {
                     brk = true;
                     break;
                  }
               }
            }

            mv.Order_ = 0;
            SortOrderedMemView();
         }
         catch (Exception ex)
         {
            LogComponent.logCritical(ex, MethodBase.GetCurrentMethod().ToString());
            LogComponent.logStack(ex, "");
         }

      }

      /**< places a memory view at the end of its OrderList> */
      public void MemBringToFront(MemoryView mv)
      {
         try
         {
            // Stack views and NONE views are never reordered.
            if (mv.MemoryViewType_ == MemoryViewType.STACK || mv.MemoryViewType_ == MemoryViewType.NONE)
            {
               return;
            }

            // Like MemSendToBack, this relies on mv's Order_ being its index in the list.
            int mvIndex = mv.Order_;

            // Every entry after mv moves down one slot and is renumbered, then mv takes the last
            // slot. Example: [A0, B1, C2] with mv = A gives [B0, C1, A2]. If mv is already last,
            // the loop does not run.
            for (int i = mvIndex; i < OrderedMemTreeL_.Count - 1; i++)
            {
               OrderedMemTreeL_[i] = OrderedMemTreeL_[i + 1];
               OrderedMemTreeL_[i].Order_ = i;
            }

            mv.Order_ = OrderedMemTreeL_.Count - 1;
            OrderedMemTreeL_[OrderedMemTreeL_.Count - 1] = mv;
         }
         catch (Exception ex)
         {
            LogComponent.logCritical(ex, MethodBase.GetCurrentMethod().ToString());
            LogComponent.logStack(ex, "");
         }
      }

      /**< Sorts the Ordered memory View list.> */

      public void SortOrderedMemView()
      {
         // Ascending by Order_. List.Sort is not stable, so views with equal Order_ may swap
         // places.
         OrderedMemTreeL_.Sort((mv1, mv2) => Comparer<int>.Default.Compare(mv1.Order_, mv2.Order_));
      }

      /**< Finds a memory view at a certain index Order in the Ordered List> */
      public MemoryView FindIndexofOrderedList(int index)
      {
         // Matches on the Order_ field rather than the list position, and returns null when no
         // view has that order.
         return OrderedMemTreeL_.Find((s) => index == s.Order_);
      }

      /**< Finds a memory view at a certain index of drop down button order List> */
      public MemoryView FindIndexofDropDownList(int index)
      {
         // Uses DropDownOrder_, a numbering separate from Order_, and returns null when nothing
         // matches.
         return OrderedMemTreeL_.Find((s) => index == s.DropDownOrder_);
      }

      /**< Searches for the firt memory view that reports a collision> */
      public MemoryView FindMemoryViewCollisions()
      {
         // Returns the first flagged view in list order, or null if none is flagged.
         MemoryView mv = OrderedMemTreeL_.Find((s) => s.IsCollided_ == true);
         return mv;
      }

      /**< Brings the top most clicked memory view to front> */
      public MemoryView MemOnClick(Point p)
      {
         // The list is sorted first so that each view's index matches its Order_, which
         // MemBringToFront depends on.
         SortOrderedMemView();

         MemoryView mvclick = SearchOrderedMemList(p, OrderedMemTreeL_);

         // A click that hits no view leaves the order unchanged.
         if (mvclick == null)
         {
            return null;
         }
         
         MemBringToFront(mvclick);

         return mvclick;
      }

      /**< Removes memory view at specified ordered index> */
      public void MemRemoveAt(int Order)
      {
         // Looks the view up by its Order_ value, not by list position, and does nothing when no
         // view has that order.
         try
         {
            MemoryView mv = FindIndexofOrderedList(Order);
            if (mv == null)
               return;

            int index = mv.Order_;

            // The removed view gets Order_ -1. The views after it shift down and are renumbered
            // from the old index, so Order_ again equals position. Example: [A0, B1, C2] with
            // order 1 removed gives [A0, C1].
            mv.Order_ = -1;

            OrderedMemTreeL_.Remove(mv);

            for (int i = index; i < OrderedMemTreeL_.Count; i++)
            {
               OrderedMemTreeL_[i].Order_ = i;
            }
         }
         catch (Exception ex)
         {
            LogComponent.logCritical(ex, MethodBase.GetCurrentMethod().ToString());
            LogComponent.logStack(ex, "");
         }
      }

      /**< Inserts a memory view at the specified ordered index> */
      public void MemInsertAt(MemoryView mv, int index)
      {
         // The index must be between 0 and Count, as List.Insert requires. Views from index + 1
         // onward are renumbered because the insert pushed them back one slot.
         try
         {
            mv.Order_ = index;
            OrderedMemTreeL_.Insert(index, mv);
            for (int i = index + 1; i < OrderedMemTreeL_.Count; i++)
            {
               OrderedMemTreeL_[i].Order_ = i;
            }
         }
         catch (Exception ex)
         {
            LogComponent.logCritical(ex, MethodBase.GetCurrentMethod().ToString());
            LogComponent.logStack(ex, "");
         }
      }

      /**< Inserts a memory view at the end of ordered list> */
      public void MemInsertAtEnd(MemoryView mv)
      {
         try
         {
            // Add goes first so that Count - 1 is the new view's index.
            OrderedMemTreeL_.Add(mv);
            mv.Order_ = OrderedMemTreeL_.Count - 1;
         }
         catch (Exception ex)
         {
            LogComponent.logCritical(ex, MethodBase.GetCurrentMethod().ToString());
            LogComponent.logStack(ex, "");
         }
      }

      /**< Clears the ordered list> */

      public void MemClear()
      {
         // Unlike ClearOrderedMemList, this leaves the drop-down button entries alone.
         OrderedMemTreeL_.Clear();
      }

      /**< Invokes&Sets the array form the table or slider bar tree> */

      public void InvokeArrayForm(Tree tr, string SymbolLabel, Point pObj)
      {
         // Positions the array form next to the clicked row, fills in its label, element count and
         // visible index range, then shows it.
         try
         {

            // With a manual start position, WinForms uses the Location values assigned below.
            ArrayForm_.StartPosition = FormStartPosition.Manual;

            ArrayForm_.SetArrayLabel(SymbolLabel);

            // There are four candidate positions: just right of the row's memory view, just left
            // of it, at the mouse, and at the mouse shifted left by the form's width.
            PointClientAndScreen ptAllCoords = NormalizeArrayForm(tr.Data_, true, pObj, ArrayForm_.Size);
            PointClientAndScreen ptAllCoordsLeft = NormalizeArrayForm(tr.Data_, false, pObj, ArrayForm_.Size);
            PointClientAndScreen ptAllCoordsMouse = NormalizeArrayForm(null, false, pObj, ArrayForm_.Size);
            PointClientAndScreen ptAllCoordsMouseLeft = NormalizeArrayForm(null, false, new Point(pObj.X - ArrayForm_.Width, pObj.Y), ArrayForm_.Size);

            // Horizontal rows count their string literal members; all other rows take the total
            // element count from the symbol data, cast to int.
            if (tr.Data_.ObjRowIs_.IsHorizontal_ == true)
            {
               ArrayForm_.NumArrayElements_ = tr.Data_.GetNumberOfStringLitMembers(tr.Data_);
            }
            else
            {
               ArrayForm_.NumArrayElements_ = (int)tr.Data_.Sd_.GetTotNumElems();
            }

            Rectangle rectWindow = new Rectangle(this.Location, this.Size);
            // The screen test uses only the primary monitor's size, starting at 0,0.
            Rectangle rectScreen = new Rectangle(new Point(0, 0), SystemInformation.PrimaryMonitorSize);
            Rectangle windowView = this.ClientRectangle;

            LocationBreach lbScreenRight1 = IsLocationBreached(rectScreen, new Rectangle(ptAllCoords.PtScreenNormd_, ArrayForm_.Size));
            LocationBreach lbClientRight1 = IsLocationBreached(windowView, new Rectangle(ptAllCoords.PtClientNormd_, ArrayForm_.Size));

            LocationBreach lbScreenLeft1 = IsLocationBreached(rectScreen, new Rectangle(ptAllCoordsLeft.PtScreenNormd_, ArrayForm_.Size));
            LocationBreach lbClientLeft1 = IsLocationBreached(windowView, new Rectangle(ptAllCoordsLeft.PtClientNormd_, ArrayForm_.Size));

            LocationBreach lbScreenRight2 = IsLocationBreached(rectScreen, new Rectangle(ptAllCoordsMouse.PtScreenNormd_, ArrayForm_.Size));
            LocationBreach lbScreenLeft2 = IsLocationBreached(rectScreen, new Rectangle(ptAllCoordsMouseLeft.PtScreenNormd_, ArrayForm_.Size));

            // Candidates are tried in order: right of the view if it fits on the right in both
            // screen and client area, then left of the view under the same test for the left edge,
            // then at the mouse if it fits the screen on the right, and otherwise left of the
            // mouse. Example: form width 300 and mouse at client X 900 place the last option at X
            // 600.
            if (lbScreenRight1.BreachRight_ == false && lbClientRight1.BreachRight_ == false)
            {
               ArrayForm_.Location = ptAllCoords.PtScreenNormd_;
            }
            else if (lbScreenLeft1.BreachLeft_ == false && lbClientLeft1.BreachLeft_ == false)
            {
               ArrayForm_.Location = ptAllCoordsLeft.PtScreenNormd_;
            }
            else if (lbScreenRight2.BreachRight_ == false)
            {
               ArrayForm_.Location = ptAllCoordsMouse.PtScreenNormd2_;
            }
            else
            {
               ArrayForm_.Location = ptAllCoordsMouseLeft.PtScreenNormd2_;
            }

            // Both indexes start at -1 and keep that value unless GetVisibleStartStopIndex changes
            // them.
            int start = -1;
            int stop = -1;

            GetVisibleStartStopIndex(tr.Right_, ref start, ref stop);

            // The range is stored on the row and shown in the From and To boxes before the tree is
            // handed to the form.
            tr.Data_.StartIndex_ = start;
            tr.Data_.StopIndex_ = stop;

            ArrayForm_.FromTextBox.Text = tr.Data_.StartIndex_.ToString();
            ArrayForm_.ToTextBox.Text = tr.Data_.StopIndex_.ToString();
            ArrayForm_.SetTree(tr);

            ArrayFormShow();
         }
         catch (Exception ex)
         {
            LogComponent.logCritical(ex, MethodBase.GetCurrentMethod().ToString());
            LogComponent.logStack(ex, "");
         }
      }

      /**< Shows the string array form> */

      public void ArrayFormShow()
      {
         try
         {
            // TopMost keeps the form above other windows after it is shown.
            ArrayForm_.Show();
            ArrayForm_.BringToFront();
            ArrayForm_.TopMost = true;
         }
         catch (Exception ex)
         {
            LogComponent.logCritical(ex, MethodBase.GetCurrentMethod().ToString());
            LogComponent.logStack(ex, "");
         }
      }

      /**< Normalizes the array form so that it will not breach parent window> */

      public PointClientAndScreen NormalizeArrayForm(ObjectRow or, bool NormRight, Point ptMouse, Size ChildSize)
      {
         // Returns a client point and two screen points. When an exception is caught, only the
         // fields set before it are filled in.
         PointClientAndScreen pAllCoords = new PointClientAndScreen();
         try
         {
            PointF ptFloat;
            // With no row, NormRight is ignored. The client point is the mouse passed through
            // Point2ScrollNorm0, while both screen points are the raw mouse point converted to
            // screen coordinates.
            if (or == null)
            {

               ptFloat = Point2ScrollNorm0(ptMouse);

               pAllCoords.PtClientNormd_ = PointF2PointConverter(ptFloat);
               pAllCoords.PtScreenNormd_ = this.PointToScreen(PointF2PointConverter(ptMouse));
               pAllCoords.PtScreenNormd2_ = this.PointToScreen(PointF2PointConverter(ptMouse));

               return pAllCoords;
            }

            if (NormRight == true)
            {
               // X is the view's right edge minus 1 and Y is the row's top.
               ptFloat = new PointF(or.ParentMemoryView_.Bounds_.Right - 1, or.Location_.Y);
            }
            else//normalize to the left
            {
               // X is chosen so the child's right edge ends one pixel left of the view. Example:
               // view Left 200 and child width 300 give X = -101.
               ptFloat = new PointF(or.ParentMemoryView_.Bounds_.Left - 1 - ChildSize.Width, or.Location_.Y);
            }

            ptFloat = Point2ScrollNorm0(ptFloat);

            pAllCoords.PtClientNormd_ = PointF2PointConverter(ptFloat);
            pAllCoords.PtScreenNormd_ = this.PointToScreen(pAllCoords.PtClientNormd_);
            // PtScreenNormd2_ is always the mouse position, which InvokeArrayForm uses for its
            // mouse-based fallbacks.
            pAllCoords.PtScreenNormd2_ = this.PointToScreen(PointF2PointConverter(ptMouse));
         }
         catch (Exception ex)
         {
            LogComponent.logCritical(ex, MethodBase.GetCurrentMethod().ToString());
            LogComponent.logStack(ex, "");
         }
         return pAllCoords;
      }

      /**< checks to see if the location is breached but does have position coordinates now (FUTURE)> */

      public WindowBreach IsBreached(SizeF WindowSize, PointF PtWindowLoc, Rectangle ParentRect)
      {
         // Breach flags are combined with OR, so a window can report both an X and a Y breach for
         // its quadrant.
         WindowBreach WB = WindowBreach.NONE;   //default No breach
         try
         {
            // Only the right and bottom edges are compared, and only against the parent's size, so
            // PtWindowLoc is treated as relative to the parent's top-left corner.
            float RightXCoord = WindowSize.Width + PtWindowLoc.X;
            float BottomYCoord = WindowSize.Height + PtWindowLoc.Y;

            Size SIzePAr = ParentRect.Size;
            // A quadrant of -1, meaning the point lies outside the parent, matches no case and
            // gives NONE.
            int i = FindQuadrant(PtWindowLoc, ParentRect.Size);

            switch (i)
            {
               case 1:
                  if (RightXCoord > SIzePAr.Width)
                     WB |= WindowBreach.UpperRight_X;
                  if (BottomYCoord > SIzePAr.Height)
                     WB |= WindowBreach.UpperRight_Y;
                  break;
               case 2:
                  if (RightXCoord > SIzePAr.Width)
                     WB |= WindowBreach.UpperLeft_X;
                  if (BottomYCoord > SIzePAr.Height)
                     WB |= WindowBreach.UpperLeft_Y;
                  break;
               case 3:
                  if (RightXCoord > SIzePAr.Width)
                     WB |= WindowBreach.BottomLeft_X;
                  if (BottomYCoord > SIzePAr.Height)
                     WB |= WindowBreach.BottomLeft_Y;
                  break;
               case 4:
                  if (RightXCoord > SIzePAr.Width)
                     WB |= WindowBreach.BottomRight_X;
                  if (BottomYCoord > SIzePAr.Height)
                     WB |= WindowBreach.BottomRight_Y;
                  break;
            }
         }
         catch (Exception ex)
         {
            LogComponent.logCritical(ex, MethodBase.GetCurrentMethod().ToString());
            LogComponent.logStack(ex, "");
         }
         return WB;
      }
      /**< checks to see if the location is breached to the left or right> */

      public LocationBreach IsLocationBreached(Rectangle RectParent, Rectangle RectChild)
      {
         LocationBreach LB = new LocationBreach();
         try
         {
            // Only the horizontal edges are compared. Example: parent Right 1920 and a child at X
            // 1800 with width 300 give Right 2100, so BreachRight_ is set.
            LB.BreachNone_ = true;
            if (RectChild.Right > RectParent.Right)
               LB.BreachRight_ = true;
            if (RectChild.Left < RectParent.Left)
               LB.BreachLeft_ = true;

         }
         catch (Exception ex)
         {
            LogComponent.logCritical(ex, MethodBase.GetCurrentMethod().ToString());
            LogComponent.logStack(ex, "");
         }
         return LB;
      }

      /**< Changes the location of the window if it is breached> */

      public Point AdjustBreachedWindowPos(WindowBreach WB, Rectangle ParentArrayRect, Rectangle ChildRect)
      {
         Point pt = new Point();
         try
         {
            // The switch matches exact values, so a value equal to none of the cases returns the
            // default point (0, 0).
            int XOffset = 10;
            int YOffset = 10;

            switch (WB)
            {
               case WindowBreach.UpperLeft_X:
                  pt.X = ParentArrayRect.Left + XOffset;
                  pt.Y = ChildRect.Y;
                  break;
               case WindowBreach.UpperLeft_Y:
                  pt.X = ParentArrayRect.Left + XOffset;
                  pt.Y = ParentArrayRect.Top + 50;
                  break;
               // Example: parent Right 1000 and child width 300 give X = 690, with Y unchanged.
               case WindowBreach.UpperRight_X:
                  pt.X = ParentArrayRect.Right - ChildRect.Width - 10;
                  pt.Y = ChildRect.Y;
                  break;
               case WindowBreach.UpperRight_Y:
                  pt.X = ChildRect.X;
                  pt.Y = ParentArrayRect.Bottom - ChildRect.Height - 10;
                  break;
               case WindowBreach.BottomLeft_X:
                  pt.X = ChildRect.X;
                  pt.Y = ParentArrayRect.Bottom - ChildRect.Height - YOffset;
                  break;
               case WindowBreach.BottomLeft_Y:
                  pt.X = ChildRect.X;
                  pt.Y = ParentArrayRect.Bottom - ChildRect.Height - YOffset;
                  break;
               case WindowBreach.BottomLeft_XY:
                  pt.X = ParentArrayRect.Right - ChildRect.Width - 10;
                  pt.Y = ParentArrayRect.Bottom - ChildRect.Height - 10;
                  break;
               case WindowBreach.BottomRight_X:
                  pt.X = ParentArrayRect.Right - ChildRect.Width - 10;
                  pt.Y = ChildRect.Y;
                  break;
               case WindowBreach.BottomRight_Y:
                  pt.X = ParentArrayRect.Right - ChildRect.Width - 10;
                  pt.Y = ParentArrayRect.Bottom - ChildRect.Height - 10;
                  break;
            }
         }
         catch (Exception ex)
         {
            LogComponent.logCritical(ex, MethodBase.GetCurrentMethod().ToString());
            LogComponent.logStack(ex, "");
         }
         return pt;
      }

      /**< calculates the quadrant for a point based off a parent size> */

      public int FindQuadrant(PointF Pt, SizeF ParentSize)
      {
         try
         {
            // The parent is split into four half-size rectangles numbered 1 upper right, 2 upper
            // left, 3 lower left and 4 lower right.
            SizeF ss = ParentSize;

            float w = (ss.Width / 2.0f);
            float h = (ss.Height / 2.0f);

            SizeF ss2 = new SizeF(w, h);
            int ret = 0;
            RectangleF[] rArray = { new RectangleF(new PointF(ss.Width - w, 0), ss2), new RectangleF(new PointF(0, 0), ss2), new RectangleF(new PointF(0, ss.Height - h), ss2), new RectangleF(new PointF(ss.Width - w, ss.Height - h), ss2) };
            // RectangleF.Contains includes the left and top edges but not the right and bottom
            // ones. So midline points fall in the right or lower quadrant, and a point at X =
            // Width or Y = Height matches none and returns -1. Example: with an 800 by 600 parent,
            // (400, 100) gives 1 and (100, 100) gives 2.
            for (ret = 1; ret < 5; ret++)
            {
               if (rArray[ret - 1].Contains(Pt))
               {
                  return ret;
               }
            }
         }
         catch (Exception ex)
         {
            LogComponent.logCritical(ex, MethodBase.GetCurrentMethod().ToString());
            LogComponent.logStack(ex, "");
         }
         return -1;
      }

      /**<sync's all dynamic linked list objects> */

      public void SyncAllLinkedListNodes()
      {
         try
         {
            // Only dynamic views flagged as linked list nodes are switched on.
            foreach (MemoryView mv in OrderedMemTreeL_)
            {
               if (mv.MemoryViewType_ == MemoryViewType.DYNAMIC)
               {

                  if (mv.IsLinkedListNode_ == true)
                  {                     
                     SetMemViewToSync(mv, true);
                  }
               }
            }
         }
         catch (Exception ex)
         {
            LogComponent.logCritical(ex, MethodBase.GetCurrentMethod().ToString());
            LogComponent.logStack(ex, "");
         }
      }

      /**< sync's a single linked list node.> */

      public void SyncLinkedListNode(MemoryView mv)
      {
         try
         {
            // Unlike SyncAllLinkedListNodes, the IsLinkedListNode_ flag is not checked here.
            if (mv.MemoryViewType_ == MemoryViewType.DYNAMIC)
            {
               SetMemViewToSync(mv, true);
            }
         }
         catch (Exception ex)
         {
            LogComponent.logCritical(ex, MethodBase.GetCurrentMethod().ToString());
            LogComponent.logStack(ex, "");
         }
      }

      /**< removes the linked list refs on all ordered memory views.> */

      public void RemoveAllLinkedListSync()
      {

         try
         {
            // Mirrors SyncAllLinkedListNodes, passing false to SetMemViewToSync.
            foreach (MemoryView mv in OrderedMemTreeL_)
            {
               if (mv.MemoryViewType_ == MemoryViewType.DYNAMIC)
               {
                  if (mv.IsLinkedListNode_ == true)
                  {
                     SetMemViewToSync(mv, false);
                  }
               }
            }            
         }
         catch (Exception ex)
         {
            LogComponent.logCritical(ex, MethodBase.GetCurrentMethod().ToString());
            LogComponent.logStack(ex, "");
         }
      }

      /**< Removes a single linked list reference arrow.> */
      public void RemoveLinkedListSync(MemoryView mv)
      {
         try
         {
            if (mv.MemoryViewType_ == MemoryViewType.DYNAMIC)
            {
               SetMemViewToSync(mv, false);
            }
         }
         catch (Exception ex)
         {
            LogComponent.logCritical(ex, MethodBase.GetCurrentMethod().ToString());
            LogComponent.logStack(ex, "");
         }
      }

      /// <summary>
      /// Recursively turns every row holding a numeric code (IsAscii_) into the matching character,
      /// for example "65" into "A", and resizes rows that are not vertical. The code must parse as
      /// an integer and be a valid Unicode code point, or Convert and ConvertFromUtf32 throw. The
      /// exception is caught at that node, so that node's children are skipped while its siblings
      /// still run.
      /// </summary>
      public void ChangeToChar(Tree tr)
      {
         try
         {
            if (tr == null)
               return;

            if (tr.Data_.ObjRowIs_.IsAscii_)
            {
               tr.Data_.ObjRowIs_.IsAscii_ = false;
               tr.Data_.Sd_.Value_ = char.ConvertFromUtf32(Convert.ToInt32(tr.Data_.Sd_.Value_));

               if (tr.Data_.ObjRowIs_.IsVerticalString_ == false)
               {
                  Font fnt = tr.Data_.Font_;
                  SizeF s = TextRenderer.MeasureText(tr.Data_.Sd_.Value_, fnt);
                  // String head rows keep their width; other rows become the measured text width
                  // plus 4 pixels.
                  tr.Data_.Size_.Width = tr.Data_.ObjRowIs_.IsStringHead_ == false ? s.Width + 4 : tr.Data_.Size_.Width;
               }

            }

            ChangeToChar(tr.Left_);
            ChangeToChar(tr.Right_);
         }
         catch (Exception ex)
         {
            LogComponent.logCritical(ex, MethodBase.GetCurrentMethod().ToString());
            LogComponent.logStack(ex, "");
         }
      }

      /// <summary>
      /// Reverse of ChangeToChar: the first code point of the text becomes its decimal code, for
      /// example "A" becomes "65". Characters after the first are dropped. A surrogate pair is read
      /// as one code point.
      /// </summary>
      public void ChangeToAscii(Tree tr)
      {
         try
         {
            if (tr == null)
               return;

            if (tr.Data_.ObjRowIs_.IsAscii_ == false)
            {
               tr.Data_.ObjRowIs_.IsAscii_ = true;
               tr.Data_.Sd_.Value_ = char.ConvertToUtf32(tr.Data_.Sd_.Value_, 0).ToString();

               if (tr.Data_.ObjRowIs_.IsVerticalString_ == false)
               {
                  Font fnt = tr.Data_.Font_;
                  SizeF s = TextRenderer.MeasureText(tr.Data_.Sd_.Value_, fnt);
                  tr.Data_.Size_.Width = tr.Data_.ObjRowIs_.IsStringHead_ == false ? s.Width + 4 : tr.Data_.Size_.Width;
               }
            }

            ChangeToAscii(tr.Left_);
            ChangeToAscii(tr.Right_);
         }
         catch (Exception ex)
         {
            LogComponent.logCritical(ex, MethodBase.GetCurrentMethod().ToString());
            LogComponent.logStack(ex, "");
         }
      }

      /// <summary>
      /// Switches every row in the subtree to vertical string layout, then rebuilds the string
      /// literals and the pointer graph. The parent view must be a DynamicMemoryView, or the cast
      /// throws and the exception is logged.
      /// </summary>
      public void ShowFullStringData(Tree tr, int index)
      {
         try
         {
            Stack<Tree> st = new Stack<Tree>();
            st.Push(tr);

            DynamicMemoryView dmv = (DynamicMemoryView)tr.Data_.ParentMemoryView_;
            Tree node = new Tree();

            // Depth-first walk with an explicit stack instead of recursion. Null children are
            // pushed and then skipped when popped.
            while (st.Count != 0)
            {
               node = (Tree)st.Pop();

               if (node != null)
               {
                  // Reaching any string head marks the view's string representation as changed.
                  if (node.Data_.ObjRowIs_.IsStringHead_)
                  {
                     dmv.StringRepChange_ = true;
                  }

                  node.Data_.ObjRowIs_.IsHorizontal_ = false;
                  node.Data_.ObjRowIs_.IsVerticalString_ = true;

                  st.Push(node.Left_);
                  st.Push(node.Right_);
               }
            }

            ModifyStringLiterals(dmv, true, index);

            // The subtree's root is recorded as the head only when the literal info is present and
            // marked vertical after ModifyStringLiterals runs.
            if (dmv.Slmi_ != null && dmv.Slmi_.IsVerticalString_)
            {
               dmv.Slmi_.Head_ = tr;
            }

            // The pointer graph is rebuilt last because the rows' layout has changed.
            ConstructPointerGraph();
         }
         catch (Exception ex)
         {
            LogComponent.logCritical(ex, MethodBase.GetCurrentMethod().ToString());
            LogComponent.logStack(ex, "");
         }
      }

      /// <summary>
      /// Same walk as ShowFullStringData but sets horizontal layout. It neither marks
      /// StringRepChange_ nor updates Slmi_.Head_.
      /// </summary>
      public void ShowHorizontalStringData(Tree tr, int index)
      {
         try
         {
            Stack<Tree> st = new Stack<Tree>();
            st.Push(tr);
            DynamicMemoryView dmv = (DynamicMemoryView)tr.Data_.ParentMemoryView_;

            while (st.Count != 0)
            {
               Tree node = (Tree)st.Pop();

               if (node != null)
               {
                  node.Data_.ObjRowIs_.IsHorizontal_ = true;
                  node.Data_.ObjRowIs_.IsVerticalString_ = false;

                  st.Push(node.Left_);
                  st.Push(node.Right_);
               }
            }

            ModifyStringLiterals(dmv, false, index);
            ConstructPointerGraph();
         }
         catch (Exception ex)
         {
            LogComponent.logCritical(ex, MethodBase.GetCurrentMethod().ToString());
            LogComponent.logStack(ex, "");
         }
      }
      /**< hacky fix for get only pointers.  pretty sure address of is not supported in some expression statements.*/
      public void SearchMemoryViewList(ref List<ObjectRow> lstOR, ref List<ObjectRow> lstMouseOver, int startIndex, bool UpOrDown, ObjectRow baseOR, ref PointF ptUpper, ref PointF ptLower)
      {
         try
         {
            // Going up, rows with the same Symbol_ as baseOR are collected from startIndex back
            // toward 0. The walk stops at the first row whose Idx_ is -2 and takes its location as
            // ptUpper; that row is collected too if its symbol matches.
            if (UpOrDown == true)
            {
               for (int i = startIndex; i >= 0; i--)
               {
                  ObjectRow row = lstOR[i];

                  if (row.Sd_.Symbol_ == baseOR.Sd_.Symbol_)
                  {
                     lstMouseOver.Add(row);
                  }

                  if (row.Sd_.Idx_ == -2)
                  {
                     ptUpper = row.Location_;
                     break;
                  }
               }
            }
            else
            {
               // Going down, the walk always runs to the end of the list, and ptLower ends as the
               // location of the last matching row. Neither point changes when no row qualifies.
               for (int i = startIndex; i < lstOR.Count; i++)
               {
                  ObjectRow row = lstOR[i];

                  if (row.Sd_.Symbol_ == baseOR.Sd_.Symbol_)
                  {
                     lstMouseOver.Add(row);
                     ptLower = row.Location_;
                  }
               }
            }
         }
         catch (Exception ex)
         {
            LogComponent.logCritical(ex, MethodBase.GetCurrentMethod().ToString());
            LogComponent.logStack(ex, "");
         }
      }

      /**< finds the uptree vector point of a node.> */

      public ObjectRow FindUptreeVectorPoint(ObjectRow or)
      {
         try
         {
            // In a dynamic view with slider info, the nearest right parent is returned directly,
            // without walking further up.
            if (or.ParentMemoryView_.MemoryViewType_ == MemoryViewType.DYNAMIC)
            {
               DynamicMemoryView dmv = (DynamicMemoryView)or.ParentMemoryView_;
               if (dmv.Slmi_ != null)//slider bar
               {
                  if (or.ClosestRightParent_ != null)
                  {
                     return or.ClosestRightParent_.Data_;
                  }
               }
            }

            // Otherwise the walk goes up through ClosestRightParent_ until it reaches a row with
            // Idx_ -2 that shows its children. Example: C (Idx_ 3) leads to B (Idx_ -2, children
            // hidden), which leads to A (Idx_ -2, children shown), so A is returned.
            if (or.Sd_.Idx_ == -2 && or.ShowChildren_)
            {
               return or;
            }
            else
            {
               if (or.ClosestRightParent_ != null && or.ClosestRightParent_.Data_ != null)
               {
                  return FindUptreeVectorPoint(or.ClosestRightParent_.Data_);
               }
            }
         }
         catch (Exception ex)
         {
            LogComponent.logCritical(ex, MethodBase.GetCurrentMethod().ToString());
            LogComponent.logStack(ex, "");
         }

         // A row with no parent, or a call that failed and was logged, returns the row it was
         // given.
         return or;
      }
   }
}
