using System;
using System.Collections.Generic;
using System.Reflection;
using System.Windows.Forms;

namespace TelnoNia
{
    /// <summary>
    /// Owns the object views of the main window. The list is in tab order (Everything, Locals,
    /// Watchlist, and in the full edition ObjectBrowser and CDecl), so a tab index of
    /// Parent_.ObjFormTabs_ is an index into ObjFormLst_. One form is current: the one the
    /// menus, the toolbar and the pop out / push in commands act on.
    /// </summary>
    public class ObjFormManager
    {
        public Form1 Parent_;
        public List<ObjForm> ObjFormLst_ = new List<ObjForm>();
        private int CurrentIndex_ = -1;

        /// <summary>
        /// Adds the forms in tab order; each one gets the main window as its Parent_.
        /// </summary>
        public void AddForms(List<ObjForm> forms)
        {
            try
            {
                foreach (ObjForm of in forms)
                {
                    of.Parent_ = Parent_;
                    ObjFormLst_.Add(of);
                }
            }
            catch (Exception ex)
            {
                LogComponent.logCritical(ex, MethodBase.GetCurrentMethod().ToString());
                LogComponent.logStack(ex, "");
            }
        }

        /// <summary>
        /// Makes the form at index current. An index outside the list is ignored.
        /// </summary>
        public void SetCurrentFormIndex(int index)
        {
            if (index >= 0 && index < ObjFormLst_.Count)
            {
                CurrentIndex_ = index;
            }
        }

        public int GetCurrentIndex()
        {
            return CurrentIndex_;
        }

        /// <summary>
        /// The current form, or null while there is none.
        /// </summary>
        public ObjForm GetCurrentForm()
        {
            if (CurrentIndex_ >= 0 && CurrentIndex_ < ObjFormLst_.Count)
            {
                return ObjFormLst_[CurrentIndex_];
            }
            return null;
        }

        /// <summary>
        /// Makes the form at index current and shows it: a docked form by selecting its tab, a
        /// popped out form as its own window. The toolbar then follows the form's type.
        /// </summary>
        public void SetCurrentObjFormVisibility(int index)
        {
            try
            {
                if (index < 0 || index >= ObjFormLst_.Count)
                {
                    return;
                }

                CurrentIndex_ = index;
                ObjForm of = ObjFormLst_[index];

                if (of.ObjViewPopState_ == ObjectViewPopState.PUSHED)
                {
                    if (Parent_ != null && Parent_.ObjFormTabs_ != null
                        && index < Parent_.ObjFormTabs_.TabCount
                        && Parent_.ObjFormTabs_.SelectedIndex != index)
                    {
                        Parent_.ObjFormTabs_.SelectedIndex = index;
                    }
                }

                if (!of.Visible)
                {
                    of.Show();
                }

                SetMemViewVisibility();
            }
            catch (Exception ex)
            {
                LogComponent.logCritical(ex, MethodBase.GetCurrentMethod().ToString());
                LogComponent.logStack(ex, "");
            }
        }

        /// <summary>
        /// Same for a form given by reference; the form becomes the current one.
        /// </summary>
        public void SetCurrentObjFormVisibility(ObjForm of)
        {
            SetCurrentObjFormVisibility(ObjFormLst_.IndexOf(of));
        }

        /// <summary>
        /// Docked forms fill their tab page; popped out forms keep their own window size.
        /// </summary>
        public void SetDockStyleAll()
        {
            try
            {
                foreach (ObjForm of in ObjFormLst_)
                {
                    if (of.ObjViewPopState_ == ObjectViewPopState.PUSHED)
                    {
                        of.Dock = DockStyle.Fill;
                    }
                    else
                    {
                        of.Dock = DockStyle.None;
                    }
                }
            }
            catch (Exception ex)
            {
                LogComponent.logCritical(ex, MethodBase.GetCurrentMethod().ToString());
                LogComponent.logStack(ex, "");
            }
        }

        /// <summary>
        /// Shows the toolbar items the current view uses and hides the others: the memory views
        /// drop-down for Everything, the call stack list for Everything and Locals while a
        /// program runs, the watch-list box for Watchlist. While the current form is docked,
        /// the selected tab decides which form is current, and that form is shown.
        /// </summary>
        public void SetMemViewVisibility()
        {
            try
            {
                if (Parent_ == null)
                {
                    return;
                }

                ObjForm of = GetCurrentForm();
                if (of != null && of.ObjViewPopState_ == ObjectViewPopState.PUSHED && Parent_.ObjFormTabs_ != null)
                {
                    int sel = Parent_.ObjFormTabs_.SelectedIndex;
                    if (sel >= 0 && sel < ObjFormLst_.Count)
                    {
                        CurrentIndex_ = sel;
                        of = ObjFormLst_[sel];
                    }
                }

                if (of == null)
                {
                    return;
                }

                if (!of.Visible)
                {
                    of.Show();
                }

                if (of.ObjectViewType_ == ObjectViewType.EVERYTHING)
                {
                    Parent_.ShowDropDownMemoryView();
                }
                else
                {
                    Parent_.HideDropDownMemoryView();
                }

                if ((of.ObjectViewType_ == ObjectViewType.EVERYTHING || of.ObjectViewType_ == ObjectViewType.LOCALS)
                    && Parent_.IsRunning_)
                {
                    Parent_.ShowDropDownCallstack();
                }
                else
                {
                    Parent_.HideDropDownCallstack();
                }

                if (of.ObjectViewType_ == ObjectViewType.WATCHLIST)
                {
                    Parent_.ShowDropDownWatchlistBox();
                }
                else
                {
                    Parent_.HideDropDownWatchlistBox();
                }
            }
            catch (Exception ex)
            {
                LogComponent.logCritical(ex, MethodBase.GetCurrentMethod().ToString());
                LogComponent.logStack(ex, "");
            }
        }
    }
}
