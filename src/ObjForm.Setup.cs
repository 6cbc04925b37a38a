/*
 * Sets up and drives a scrollable, custom-painted view of memory: it creates the form's
 * collections, hosts a native Scintilla window for the CDECL view, sizes the scroll bars from the
 * bounds of the memory views, and converts between content and screen coordinates. The memory-view
 * lists (stack, dynamic, globals, string literals) and the Vsb_/Hsb_ scroll bars with their scale
 * factors are the state most methods share. Initialize must run before symbols are queued, and
 * InitializeCDeclTab must create hWndCDecl_ before styling or resizing it. Most view changes end
 * with the same rebuild sequence: regenerate the tree view, rebuild the pointer graph, predraw and
 * invalidate.
 */
using System;
using System.Collections.Generic;
using System.Drawing;
using System.Reflection.Emit;
using System.Text;
using System.Windows.Forms;
using System.Reflection;
using Color = System.Drawing.Color;
using Pen = System.Drawing.Pen;
using Point = System.Drawing.Point;
using Rectangle = System.Drawing.Rectangle;
using Brush = System.Drawing.Brush;
using System.Runtime.InteropServices;

namespace TelnoNia
{
    public partial class ObjForm : Form
    {

        /// <summary>
        /// Allocates every queue, view list, map and set as new empty collections, so calling it
        /// again drops all previous contents; HandleSymbolData and the view methods below add to
        /// the collections made here.
        /// </summary>
        public void Initialize()
        {
            this.SdQ_ = new List<SymbolData>();
            this.GlobalsQ_ = new List<SymbolData>();
            this.DynMemTreeL_ = new List<MemoryView>();
            this.StackMemTreeL_ = new List<MemoryView>();
            this.GlobalsMemTreeL_ = new List<MemoryView>();
            this.StringLitMemTreeL_ = new List<MemoryView>();
            this.WatchlistMemTreeL_ = new List<MemoryView>();
            this.PointerPairsList_ = new List<PointerPair>();
            this.AdjacencyList_ = new Dictionary<ObjectRow, ObjectRow>();
            this.CallStack_ = new List<CallstackInfo>();
            this.ClickedAddressStack_ = new Dictionary<uint, Vector<ObjectRow>>();
            this.LinkedListGraph_ = new List<MemoryView>();
            this.ClickSet_ = new HashSet<ObjectRow>();
            this.ChangeSet_ = new List<ObjectRow>();
            this.DeadPointerSet_ = new List<ObjectRow>();
            this.ClickedColorMap_ = new Dictionary<uint, ColorMap>();
            this.ArrayMemoryBlockL_ = new List<ArrayMemoryBlock>();

            Invalidate();
        }

        public void InitializeCDeclTab()
        {
            // The editor is created as a raw Win32 child window, not a WinForms control, so its
            // size and visibility must be managed by hand through its handle.
            SW_ = new ScinWin(true);
            SuspendLayout();
            // The instance handle comes from the first module of the running assembly and is
            // passed as the owner module of the new window.
            IntPtr hInstance = Marshal.GetHINSTANCE(Assembly.GetExecutingAssembly().GetModules()[0]);
            // The editor starts 2 pixels in from each edge of the form; ResizeCDecl uses the same
            // inset. Creation needs the "Scintilla" window class to be registered, otherwise the
            // handle is zero.
            hWndCDecl_ = ObjForm.CreateWindowEx(0, "Scintilla", "", 0x40000000u + 0x80000000u + 0x8000000u,
                    2, 2, this.Width - 4, this.Height - 4,
                    this.Handle, IntPtr.Zero, hInstance, IntPtr.Zero);
            // On failure nothing else is configured, and hWndCDecl_ stays zero for later calls.
            if (hWndCDecl_ == IntPtr.Zero)
            {
                return;
            }
            IntPtr p = GetParent(hWndCDecl_);
            // Makes this form the editor's parent explicitly after creation.
            IntPtr p3 = SetParent(hWndCDecl_, this.Handle);
            IntPtr p2 = GetParent(hWndCDecl_);

            // The editor is configured only through numeric messages sent to its handle; the order
            // below is the order the control receives them in.
            SendMessage(hWndCDecl_, 2242, IntPtr.Zero, (IntPtr)0);

            SendMessage(hWndCDecl_, 2242, (IntPtr)1, (IntPtr)0);

            SendMessage(hWndCDecl_, 2005, IntPtr.Zero, IntPtr.Zero);
            SendMessage(hWndCDecl_, 2004, IntPtr.Zero, IntPtr.Zero);

            ObjForm.SetWindowLong(hWndCDecl_, -16, 0x40000000);
            ObjForm.SetWindowLong(hWndCDecl_, -8, (UInt32)this.Handle);

            SendMessage(hWndCDecl_, 2090, (IntPtr)6, (IntPtr)0);

            // Style 32 is the one DefineCDeclsStyle names STYLE_DEFAULT; its colour pair is set
            // here before the per-style loop runs.
            SendMessage(hWndCDecl_, 2051, (IntPtr)32, (IntPtr)ConvertRGB(10, 10, 10));
            SendMessage(hWndCDecl_, 2052, (IntPtr)32, (IntPtr)ConvertRGB(240, 240, 240));
            SendMessage(hWndCDecl_, 2268, (IntPtr)1, (IntPtr)0);
            SendMessage(hWndCDecl_, 2371, (IntPtr)0, IntPtr.Zero);
            
            SendMessage(hWndCDecl_, 2171, (IntPtr)1, (IntPtr)0);

            // Per-style fonts and colours are applied after the general setup, and the window is
            // shown and enabled only after that.
            DefineCDeclsStyle();
            ShowWindow(hWndCDecl_, SW_SHOW);
            EnableWindow(hWndCDecl_, true);
        }

        //for Win32 interaction with the global cdecls
        public unsafe void DefineCDeclsStyle()
        {

            // The trailing null character makes the ASCII byte array a null-terminated C string,
            // because the native control receives only a pointer to the bytes.
            string fonts = "Arial\0";

            int STYLE_DEFAULT = 32;

            // This message goes to the default style once, before the individual styles get their
            // own settings.
            SendMessage(hWndCDecl_, 2074, (IntPtr)STYLE_DEFAULT, (IntPtr)1);

            // The loop bound is STYLE_DEFAULT - 1 with a strict comparison, so it covers styles 0
            // through 30.
            for (int i = 0; i < STYLE_DEFAULT - 1; i++)
            {
                if(i== STYLE_DEFAULT)
                {
                    continue;
                }

                // Style 20 gets the same font, size and colours as the others, plus two extra
                // messages with values 0 and 1.
                if (i == 20)
                {
                    // fixed pins the byte array so its address cannot move while SendMessage runs;
                    // the pointer is valid only inside this block.
                    fixed (byte* font = System.Text.Encoding.ASCII.GetBytes(fonts))
                    {
                        SendMessage(hWndCDecl_, 2056, (IntPtr)i, (IntPtr)font);
                    }
                    SendMessage(hWndCDecl_, 2055, (IntPtr)i, (IntPtr)11);
                    SendMessage(hWndCDecl_, 2054, (IntPtr)i, (IntPtr)0);
                    SendMessage(hWndCDecl_, 2053, (IntPtr)i, (IntPtr)1);
                    SendMessage(hWndCDecl_, 2051, (IntPtr)20, (IntPtr)ConvertRGB(30, 30, 30));
                    SendMessage(hWndCDecl_, 2052, (IntPtr)20, (IntPtr)ConvertRGB(240, 240, 240));
                }
                else
                {
                    fixed (byte* font = System.Text.Encoding.ASCII.GetBytes(fonts))
                    {
                        SendMessage(hWndCDecl_, 2056, (IntPtr)i, (IntPtr)font);
                    }

                    SendMessage(hWndCDecl_, 2051, (IntPtr)i, (IntPtr)ConvertRGB(30, 30, 30));
                    SendMessage(hWndCDecl_, 2052, (IntPtr)i, (IntPtr)ConvertRGB(240, 240, 240));

                    SendMessage(hWndCDecl_, 2055, (IntPtr)i, (IntPtr)11);
                }
            }
        }


        /// <summary>
        /// Only the CDECL view hosts the native editor, and since it is not a docked WinForms
        /// control it must be resized by hand whenever the form changes size.
        /// </summary>
        private void ObjForm_SizeChanged(object sender, EventArgs e)
        {
            if (ObjectViewType_ == ObjectViewType.CDECL)
            {
                ResizeCDecl();
            }
        }

        /// <summary>
        /// Applies the same 2-pixel inset used at creation, so the editor fills the form except for
        /// the border. Exceptions are logged and not rethrown.
        /// </summary>
        public void ResizeCDecl()
        {
            try
            {
                int x = 0;
                UInt32 flags = 0x0040;

                this.SuspendLayout();
                SetWindowPos(hWndCDecl_, (IntPtr)x, 2, 2, this.Width - 4, this.Height - 4, flags);
                this.ResumeLayout();
            }
            catch (Exception ex)
            {
                LogComponent.logCritical(ex, MethodBase.GetCurrentMethod().ToString());
                LogComponent.logStack(ex, logIt.logCritical);
            }
        }

        /// <summary>
        /// Packs the channels into the Win32 colour layout: red in the low byte, green in the next,
        /// blue in the third. For example (10, 10, 10) gives 10 | 2560 | 655360 = 657930, and (240,
        /// 240, 240) gives 15790320.
        /// </summary>
        public int ConvertRGB(int red, int green, int blue)
        {
            if (red < 0 || red > 255)
            {
                red = 0x100;
            }
            if (green < 0 || green > 255)
            {
                green = 0x100;
            }
            if (blue < 0 || blue > 255)
            {
                blue = 0x100;
            }

            
            return (red) | (green << 8) | (blue << 16);
        }

        /// <summary>
        /// Focusing on mouse entry makes key and wheel events go to this form. The pop-out button
        /// shows image 11 while the view is popped in and 12 otherwise, and this form becomes the
        /// manager's current one.
        /// </summary>
        public void ObjForm_MouseEnter(object sender, EventArgs e)
        {
            Focus();
            Parent_.popOutToolStripButton.ImageIndex = (ObjViewPopState_ == ObjectViewPopState.POPPEDIN) ? 11 : 12;
            Parent_.ObjFormManager_.SetCurrentObjFormVisibility(this);
        }

        /// <summary>
        /// Sorts symbols by scope: those with IsGlobal_ go to GlobalsQ_ and all others to SdQ_,
        /// keeping arrival order within each queue.
        /// </summary>
        public void HandleSymbolData(SymbolData sd, int idx)
        {
            if (sd.IsGlobal_)
            {
                GlobalsQ_.Add(sd);
            }
            else
            {
                SdQ_.Add(sd);
            }
        }

        /// <summary>
        /// Passing -1 to JumpToFunction selects frame 0 in the LOCALS view. In the EVERYTHING view
        /// it does nothing unless CallstackChangedSize_ is set.
        /// </summary>
        public void PrepareDisplay()
        {
            PredrawMemoryViews();
            JumpToFunction(-1);
            Invalidate();
        }

        /// <summary>
        /// Applies only to the EVERYTHING view and marks the first stack entry as focused. Every
        /// stack entry is assumed to be a CallstackMemoryView; any other type throws
        /// InvalidCastException, which is logged.
        /// </summary>
        public void SetFunctionFocus()
        {
            try
            {
                if (ObjectViewType_ == ObjectViewType.EVERYTHING)
                {
                    if (StackMemTreeL_.Count == 0)
                    {
                        return;
                    }
                    CallstackMemoryView csmv = (CallstackMemoryView)StackMemTreeL_[0];
                    csmv.HasFocus_ = true;
                }
            }
            catch (Exception ex)
            {

                LogComponent.logCritical(ex, MethodBase.GetCurrentMethod().ToString());
                LogComponent.logStack(ex, logIt.logCritical);
            }

        }

        /// <summary>
        /// Returns the columns of a row as fractions of its width, in the order listed. In each
        /// prototype the fractions add up to 1.0; for example ANTVL gives 0.2 + 0.35 + 0.1 + 0.3 +
        /// 0.05. When UsePct is false, or an exception occurs, the result is a single NAME field at
        /// full width.
        /// </summary>
        public FieldInfo[] CreateObjRowFields(ObjRowPrototypes orp, bool UsePct)
        {
            try
            {

                if (UsePct)
                {
                    switch (orp)
                    {
                        case ObjRowPrototypes.N:
                            {
                                return new FieldInfo[]{new FieldInfo(1.0f, Bar.NAME)};
                            }
                        case ObjRowPrototypes.V:
                            {
                                return new FieldInfo[] { new FieldInfo(1.0f, Bar.VALU) };
                            }
                        case ObjRowPrototypes.LN:
                            {
                                return new FieldInfo[]{new FieldInfo(0.5f, Bar.LAND), 
                                    new FieldInfo(0.5f, Bar.NAME)};
                            }
                        case ObjRowPrototypes.UD:
                            {
                                return new FieldInfo[]{new FieldInfo(0.5f, Bar.UP), 
                                    new FieldInfo(0.5f, Bar.DOWN)};
                            }
                        case ObjRowPrototypes.UDJ:
                            {
                                return new FieldInfo[]{new FieldInfo(0.25f, Bar.UP), 
                                    new FieldInfo(0.25f, Bar.DOWN),
                                    new FieldInfo(0.5f, Bar.JUMP)};
                            }
                        case ObjRowPrototypes.ANTVL:
                            {
                                return new FieldInfo[]{new FieldInfo(0.2f, Bar.ADDR), 
                                    new FieldInfo(0.35f, Bar.NAME),
                                    new FieldInfo(.1f, Bar.TYPE), 
                                    new FieldInfo(.3f, Bar.VALU), 
                                    new FieldInfo(.05f, Bar.LAND) };
                            }

                        case ObjRowPrototypes.ANVTL:
                            {
                                return new FieldInfo[]{new FieldInfo(0.22f, Bar.ADDR), 
                                    new FieldInfo(0.35f, Bar.NAME),
                                    new FieldInfo(.25f, Bar.VALU), 
                                    new FieldInfo(.13f, Bar.TYPE),
                                    new FieldInfo(.05f, Bar.LAND) };
                            }

                        case ObjRowPrototypes.LANTV:
                            {
                                return new FieldInfo[]{new FieldInfo(0.05f, Bar.LAND),
                                    new FieldInfo(0.25f, Bar.ADDR), 
                                    new FieldInfo(0.35f, Bar.NAME),
                                    new FieldInfo(.1f, Bar.TYPE), 
                                    new FieldInfo(.25f, Bar.VALU) };
                            }

                        case ObjRowPrototypes.LANTVL:
                            {
                                return new FieldInfo[]{new FieldInfo(0.05f, Bar.LAND),
                                    new FieldInfo(0.22f, Bar.ADDR), 
                                    new FieldInfo(0.35f, Bar.NAME),
                                    new FieldInfo(.13f, Bar.TYPE), 
                                    new FieldInfo(.20f, Bar.VALU),
                                    new FieldInfo(.05f, Bar.LAND) };
                            }
                        case ObjRowPrototypes.LANVTL:
                            {
                                return new FieldInfo[]{new FieldInfo(0.05f, Bar.LAND),
                                    new FieldInfo(0.22f, Bar.ADDR), 
                                    new FieldInfo(0.35f, Bar.NAME),
                                    new FieldInfo(.2f, Bar.VALU), 
                                    new FieldInfo(.13f, Bar.TYPE),
                                    new FieldInfo(.05f, Bar.LAND) };
                            }
                        // NONE and any value not listed fall back to a single full-width NAME
                        // column.
                        case ObjRowPrototypes.NONE:
                        default:
                            {
                                return new FieldInfo[]{new FieldInfo(1.0f, Bar.NAME)};
                            }
                    }
                }
                
            }
            catch (Exception ex)
            {

                LogComponent.logCritical(ex, MethodBase.GetCurrentMethod().ToString());
                LogComponent.logStack(ex, logIt.logCritical);
            }

            return new FieldInfo[]{new FieldInfo(1.0f, Bar.NAME)};
        }

        /// <summary>
        /// In the LOCALS view only one stack frame is shown at a time, and -1 stands for frame 0.
        /// An index past the end returns without change (with two frames, idx 2 fails 2 &lt; 3).
        /// Choosing the frame already shown also returns, which avoids a needless rebuild.
        /// </summary>
        public void JumpToFunction(int idx)
        {
            try
            {
                if (ObjectViewType_ == ObjectViewType.LOCALS)
                {
                    if (idx == -1)
                    {
                        idx = 0;
                    }

                    if (StackMemTreeL_.Count < idx + 1)
                    {
                        return;
                    }
                    if (CallstackIndex_ == idx)
                    {
                        return;
                    }
                    CallstackIndex_ = idx;
                    // Landing-pad presses are cleared on all views currently shown before they are
                    // swapped out, so no stale press survives the frame change.
                    foreach (MemoryView mv in OrderedMemTreeL_)
                    {
                        ResetSourceLandingPadPress(mv);
                    }
                    MemClear();
                    MemInsertAtEnd(StackMemTreeL_[idx]);
                    PredrawMemoryViews();
                    Invalidate();
                }
                else if (ObjectViewType_ == ObjectViewType.EVERYTHING)
                {
                    if (StackMemTreeL_.Count == 0)
                    {
                        return;
                    }
                    // When the call stack has not changed size, -1 means "no specific frame" and
                    // the scroll position is left alone.
                    if (!CallstackChangedSize_)
                    {
                        if (idx == -1)
                        {
                            return;
                        }
                    }
                    if (idx == -1)
                    {
                        idx = 0;
                    }

                    CallstackMemoryView csmv = (CallstackMemoryView)StackMemTreeL_[idx];
                    RectangleF rectWindow = (RectangleF)ClientRectangle;
                    // If the frame's bounds already lie inside the client rectangle, no scrolling
                    // is needed.
                    if (rectWindow.Contains(csmv.Bounds_))
                    {
                    }
                    else
                    {
                        // Centres the frame's top half a screen below the top edge and converts
                        // the result to scroll units. For example, with Top 1000, client height
                        // 400, YScale_ 1 and VsbScale_ 2: 1000 - 200 = 800, and 800 / 2 gives
                        // Vsb_.Value 400. Negative results are clamped to 0.
                        float cur = csmv.Bounds_.Top;
                        float height = ClientRectangle.Height / YScale_;
                        cur = cur - height / 2;
                        cur = (cur < 0) ? 0 : cur;
                        cur /= VsbScale_;
                        // Values outside [Minimum, Maximum) are skipped, because setting
                        // ScrollBar.Value outside its range throws ArgumentOutOfRangeException.
                        if (cur < Vsb_.Minimum)
                        {

                        }
                        else if (cur >= Vsb_.Maximum)
                        {

                        }
                        else
                        {
                            Vsb_.Value = (int)cur;
                        }
                    }
                }
            }
            catch (Exception ex)
            {
                LogComponent.logCritical(ex, MethodBase.GetCurrentMethod().ToString());
                LogComponent.logStack(ex, logIt.logCritical);
            }
        }

        public void ObjForm_SetStyle()
        {
            // Turns on user painting with double buffering, and with AllPaintingInWmPaint
            // background erasing is skipped, which reduces flicker when the views are redrawn.
            SetStyle(ControlStyles.UserPaint | ControlStyles.AllPaintingInWmPaint | ControlStyles.DoubleBuffer, true);
            UpdateStyles();
        }


        /// <summary>
        /// Sets the scroll step to 2.5% of the extent that GetTreeViewBottom accumulates over the
        /// stack, dynamic and string-literal trees. For example, tvt 2000 gives a step of 50. At or
        /// below 400 the step is 10 or less, and the defaults from InitializeComponent stay.
        /// </summary>
        private void DetermineVSBStep()
        {
            try
            {

                float tvb = 0.0f;
                float tvt = 0.0f;
                // A typed foreach casts each item, so a list entry of another view type throws
                // InvalidCastException, which is logged.
                foreach (CallstackMemoryView csmv in StackMemTreeL_)
                {
                    TreeFxn_.GetTreeViewBottom(csmv.Tree_, ref tvt, ref tvb);
                }
                foreach (DynamicMemoryView dmv in DynMemTreeL_)
                {
                    TreeFxn_.GetTreeViewBottom(dmv.Tree_, ref tvt, ref tvb);
                }
                foreach (StringLiteralMemoryView smv in StringLitMemTreeL_)
                {
                    TreeFxn_.GetTreeViewBottom(smv.Tree_, ref tvt, ref tvb);
                }
                float tvbigstep = 0.025f * (float)tvt;
                if (tvbigstep > 10.0f)
                {
                    Vsb_.LargeChange = (int)tvbigstep;
                    Vsb_.SmallChange = (int)tvbigstep;
                }
            }
            catch (Exception ex)
            {
                LogComponent.logCritical(ex, MethodBase.GetCurrentMethod().ToString());
                LogComponent.logStack(ex, logIt.logCritical);
            }
        }



        /// <summary>
        /// Builds the visible area in scaled content coordinates, with margins of 800 units
        /// horizontally and 100 vertically. For example, with Hsb 0, Vsb 50, a 600x400 client area
        /// and scale 1, it yields x from -800 to 1400 and y from -50 to 550.
        /// </summary>
        public void DetermineNormClientRect()
        {
            try
            {

                const int horizOffset = 800;
                const int vertOffset = 100;
                float x = Hsb_.Value;
                float y = Vsb_.Value;
                float x1 = (x - horizOffset) * XScale_;
                float x2 = (x + horizOffset + ClientRectangle.Width) * XScale_;

                float y1 = (y - vertOffset) * YScale_;
                float y2 = (y + vertOffset + ClientRectangle.Height) * YScale_;

                RectWindow_ = new RectangleF(x1, y1, x2 - x1, y2 - y1);
                // If scaling makes the window smaller than the client area in either direction,
                // the plain client rectangle is used instead.
                if ((RectWindow_.Size.Width < ClientRectangle.Size.Width) ||
                    (RectWindow_.Size.Height < ClientRectangle.Size.Height))
                {
                    RectWindow_ = (RectangleF)ClientRectangle;
                }

            }
            catch (Exception ex)
            {
                LogComponent.logCritical(ex, MethodBase.GetCurrentMethod().ToString());
                LogComponent.logStack(ex, logIt.logCritical);
            }
        }

        /// <summary>
        /// Finds the largest Right and Bottom over all memory views and turns them into scroll
        /// maxima. For example, a Bottom of 3000 with VsbScale_ 2 gives Vsb_.Maximum 1500. The
        /// outer test does not count string-literal views, so with only those present the maxima
        /// stay unchanged.
        /// </summary>
        public void DetermineMaxVSB_N_HSB()
        {
            try
            {

                float lowestObjHeight = 0;
                float lowestObjWidth = 0;

                if ((StackMemTreeL_.Count > 0) ||
                    (DynMemTreeL_.Count > 0) || (GlobalsMemTreeL_.Count > 0))
                {
                    if (StackMemTreeL_.Count > 0)
                    {
                        for (int i = 0; i < StackMemTreeL_.Count; i++)
                        {
                            lowestObjWidth = lowestObjWidth > StackMemTreeL_[i].Bounds_.Right ? lowestObjWidth : StackMemTreeL_[i].Bounds_.Right;
                            lowestObjHeight = lowestObjHeight > StackMemTreeL_[i].Bounds_.Bottom ? lowestObjHeight : StackMemTreeL_[i].Bounds_.Bottom;
                        }
                    }
                    if (DynMemTreeL_.Count > 0)
                    {
                        for (int i = 0; i < DynMemTreeL_.Count; i++)
                        {
                            lowestObjWidth = lowestObjWidth > DynMemTreeL_[i].Bounds_.Right ? lowestObjWidth : DynMemTreeL_[i].Bounds_.Right;
                            lowestObjHeight = lowestObjHeight > DynMemTreeL_[i].Bounds_.Bottom ? lowestObjHeight : DynMemTreeL_[i].Bounds_.Bottom;
                        }
                    }
                    if (GlobalsMemTreeL_.Count > 0)
                    {
                        for (int i = 0; i < GlobalsMemTreeL_.Count; i++)
                        {
                            lowestObjWidth = lowestObjWidth > GlobalsMemTreeL_[i].Bounds_.Right ? lowestObjWidth : GlobalsMemTreeL_[i].Bounds_.Right;
                            lowestObjHeight = lowestObjHeight > GlobalsMemTreeL_[i].Bounds_.Bottom ? lowestObjHeight : GlobalsMemTreeL_[i].Bounds_.Bottom;
                        }
                    }
                    if (StringLitMemTreeL_.Count > 0)
                    {
                        for (int i = 0; i < StringLitMemTreeL_.Count; i++)
                        {
                            lowestObjWidth = lowestObjWidth > StringLitMemTreeL_[i].Bounds_.Right ? lowestObjWidth : StringLitMemTreeL_[i].Bounds_.Right;
                            lowestObjHeight = lowestObjHeight > StringLitMemTreeL_[i].Bounds_.Bottom ? lowestObjHeight : StringLitMemTreeL_[i].Bounds_.Bottom;
                        }
                    }
                    {
                        // Invoke runs the assignment on the thread that owns the form's handle and
                        // waits for it to finish; it throws if the handle has not been created
                        // yet.
                        MethodInvoker mi = delegate
                        {
                            Vsb_.Maximum = (int)(lowestObjHeight / VsbScale_);
                            Hsb_.Maximum = (int)(lowestObjWidth / HsbScale_);
                        };
                        this.Invoke(mi);
                    }

                }
            }
            catch (Exception ex)
            {
                LogComponent.logCritical(ex, MethodBase.GetCurrentMethod().ToString());
                LogComponent.logStack(ex, logIt.logCritical);
            }
        }

        /// <summary>
        /// Builds a C-style type name. If the base string were "int", with IndirLevel_ 1, Idx_ -2
        /// and NumElems_ {3, 4}, the result is "int *[3][4]". GetTypeString runs outside the try,
        /// so its exceptions reach the caller.
        /// </summary>
        public string FormatTypeString(SymbolData sd)
        {
            string type_str = Form1.Ti_.GetTypeString(sd.ValType_);
            try
            {

                for (int j = 0; j < sd.IndirLevel_; j++)
                {
                    type_str += " *";
                }

                // Array dimensions are added only when Idx_ equals -2, and the loop reads NumDims_
                // entries of NumElems_.
                if (sd.Idx_ == -2)
                {
                    for (int i = 0; i < sd.NumDims_; i++)
                    {
                        type_str += "[";
                        type_str += sd.NumElems_[i].ToString();
                        type_str += "]";
                    }
                }
            }
            catch (Exception ex)
            {
                LogComponent.logCritical(ex, MethodBase.GetCurrentMethod().ToString());
                LogComponent.logStack(ex, logIt.logCritical);
            }
            return type_str;
        }

        #region InitializeForm_and_events


        /// <summary>
        /// Scroll positions are in units of 2 content pixels (VsbScale_ and HsbScale_), which is
        /// the factor that Point2ScrollNorm and DetermineMaxVSB_N_HSB use. The bars dock to the
        /// right and bottom, and all scroll, key and wheel handlers are wired here.
        /// </summary>
        private void InitializeComponent()
        {
            SuspendLayout();
            Name = "ObjForm";
            ResumeLayout(false);
            Vsb_ = new VScrollBar();
            Hsb_ = new HScrollBar();
            VsbScale_ = 2;
            HsbScale_ = 2;

            Vsb_.Dock = DockStyle.Right;
            Hsb_.Dock = DockStyle.Bottom;
            Vsb_.Minimum = 0;
            Hsb_.Minimum = 0;

            Vsb_.Size = new Size(15, ClientSize.Height);
            Hsb_.Size = new Size(ClientSize.Width, 15);

            Vsb_.SmallChange = 10;
            Hsb_.SmallChange = 10;
            Vsb_.LargeChange = 20;
            Hsb_.LargeChange = 20;

            Controls.Add(Vsb_);
            Controls.Add(Hsb_);

            Vsb_.Scroll += new ScrollEventHandler(ObjForm_VScroll);
            FormClosing += new FormClosingEventHandler(ObjForm_FormClosing);

            Hsb_.Scroll += new ScrollEventHandler(ObjForm_HScroll);

            Vsb_.ValueChanged += new EventHandler(ObjForm_VScrollChange);
            Hsb_.ValueChanged += new EventHandler(ObjForm_HScrollChange);

            KeyDown += new KeyEventHandler(ObjForm_KeyDown);
            KeyUp += new KeyEventHandler(ObjForm_KeyUp);

            Vsb_.MouseCaptureChanged += new EventHandler(ObjForm_VScrollMouse);
            Hsb_.MouseCaptureChanged += new EventHandler(ObjForm_HScrollMouse);

            MouseWheel += new MouseEventHandler(ObjForm_MouseWheel);
        }

        private void ObjForm_FormClosing(object sender, FormClosingEventArgs e)
        {
                        
            // The form really closes only during system shutdown while the main form is closing as
            // well. Any other close request is cancelled and turned into a push or pop of the
            // object view.
            if (Environment.HasShutdownStarted && Parent_.MainClosing_)
            {

            }
            else
            {
                e.Cancel = true;
                Parent_.ObjFormManager_.SetCurrentObjFormVisibility(this);
                if (ObjViewPopState_ == ObjectViewPopState.POPPEDIN)
                {
                    Parent_.PushObjView();
                }
                else
                {
                    Parent_.PopObjectView();
                }
            }
        }

        #endregion //InitializeForm_and_events


        /// <summary>
        /// Converts content coordinates to screen coordinates by subtracting the scaled scroll
        /// offsets. For example, (100, 500) with Hsb 10, Vsb 100 and scale 2 gives (80, 300).
        /// </summary>
        public PointF Point2ScrollNorm0(PointF pt)
        {
            return new PointF(pt.X - Hsb_.Value * HsbScale_, pt.Y - Vsb_.Value * VsbScale_);
        }

        /// <summary>
        /// nullOp returns the point unchanged. normCase 0 shifts both axes, 1 shifts only Y, and
        /// any other value shifts only X.
        /// </summary>
        public PointF Point2ScrollNorm(PointF pt, int normCase, bool nullOp)
        {
            if (nullOp)
            {
                return pt;
            }
            switch (normCase)
            {
                case 0:
                    {
                        return new PointF(pt.X - Hsb_.Value * HsbScale_, pt.Y - Vsb_.Value * VsbScale_);
                    }
                case 1:
                    {
                        return new PointF(pt.X, pt.Y - Vsb_.Value * VsbScale_);
                    }
                default:
                    {
                        return new PointF(pt.X - Hsb_.Value * HsbScale_, pt.Y);
                    }
            }
        }

        public void SetTopLevelForm(bool blnTop)
        {
            SetTopLevel(blnTop);
            // .NET makes the window again for a form turned top-level; Mono keeps the child
            // window it had, which never shows on its own.
            if (blnTop && IsHandleCreated)
            {
                RecreateHandle();
            }
        }

        #region ArrayAndPointerRowFuncs

        /// <summary>
        /// Moves the visible window of an array by one element. StartIndex_ and StopIndex_ hold -1
        /// until first computed from the visible nodes of the right subtree, and they are cached on
        /// the node afterwards.
        /// </summary>
        public void ScrollArray(Tree t, ScrollDirection scrolldir)
        {
            try
            {
                TreeIndexes ti;
                ti = new TreeIndexes();

                int start = t.Data_.StartIndex_;
                int end = t.Data_.StopIndex_;
                if (start == -1 || end == -1)
                {
                    GetVisibleStartStopIndex(t.Right_, ref start, ref end);
                    t.Data_.StartIndex_ = start;
                    t.Data_.StopIndex_ = end;
                }
                ti.PreStart_ = start;
                ti.PreStop_ = end;

                if (scrolldir == ScrollDirection.DOWN)
                {
                    //should never happen
                    if (t.Data_.Sd_.NumElems_.Count <= 0)
                        return;

                    // Down stops at the last element of the first dimension. With 10 elements, a
                    // window of 3..7 moves to 4..8, while a window of 5..9 stays where it is.
                    if (end == t.Data_.Sd_.NumElems_[0] - 1)
                    {

                    }
                    else
                    {
                        start++;
                        end++;
                    }
                }
                else if (scrolldir == ScrollDirection.UP)
                {
                    // Up stops once the window starts at element 0.
                    if(start != 0 )
                    {
                        start--;
                        end--;
                    }
                }

                // After the move the new indices are stored and the full rebuild runs, because the
                // shown rows and the pointer arrows both depend on which elements are visible.
                MoveArray(t, start, end, scrolldir);

                t.Data_.StartIndex_ = start;
                t.Data_.StopIndex_ = end;
                TreeFxn_.GenerateCurrentView(t.Data_.ParentMemoryView_);
                ConstructPointerGraph();
                PredrawMemoryViews();
                Invalidate();
            }
            catch (Exception ex)
            {
                LogComponent.logCritical(ex, MethodBase.GetCurrentMethod().ToString());
                LogComponent.logStack(ex, logIt.logCritical);
            }
        }

        /// <summary>
        /// Takes the text between the first pair of brackets as an index. "s[12]" splits into "s"
        /// and "12" and gives 12, while "[12]" leaves one piece and gives -1. Non-numeric text
        /// throws, which is logged, and the method returns -1.
        /// </summary>
        private int GetStringLitIndex(string stringlit)
        {
            try
            {
                if (stringlit.Length < 1)
                {
                    return -1;
                }
                string[] delimiters = new string[] { "[", "]" };
                string[] split_str = stringlit.Split(delimiters, StringSplitOptions.RemoveEmptyEntries);
                if (split_str.Length > 1)
                {
                    return Convert.ToInt32(split_str[1]);
                }

                return -1;
            }
            catch (Exception ex)
            {
                LogComponent.logCritical(ex, MethodBase.GetCurrentMethod().ToString());
                LogComponent.logStack(ex, logIt.logCritical);
            }
            return -1;
        }

        /// <summary>
        /// Walks the chain of Left_ links from trHead and adds one for each node that has a left
        /// child. For example, a chain of three nodes adds 2. The recursion depth equals the chain
        /// length.
        /// </summary>
        public void GetStringLitIndex(Tree trHead, ref int count)
        {
            try
            {
                if (trHead == null)
                {
                    return;
                }

                if (trHead.Left_ != null)
                {
                    count = count + 1;
                }

                GetStringLitIndex(trHead.Left_, ref count);
            }
            catch (Exception ex)
            {
                LogComponent.logCritical(ex, MethodBase.GetCurrentMethod().ToString());
                LogComponent.logStack(ex, logIt.logCritical);
            }

        }


        /// <summary>
        /// Changes at most one node per call, using a depth-first walk with an explicit stack. With
        /// ShowMore it passes through shown nodes and reveals the first hidden one; without it, it
        /// hides the first shown one and passes through hidden ones. It returns false if no node
        /// changes.
        /// </summary>
        public bool FindVisibleArrayElement(Tree trI, bool ShowMore)
        {
            try
            {

                Stack<Tree> stack = new Stack<Tree>();
                stack.Push(trI);

                while (stack.Count != 0)
                {
                    Tree node = stack.Pop();
                    if (node != null)
                    {
                        if (ShowMore)
                        {
                            if (node.Data_.ShowMe_)
                            {
                                // Right is pushed last, so it is popped first and the right
                                // subtree is searched before the left. Null children are popped
                                // and skipped.
                                stack.Push(node.Left_);
                                stack.Push(node.Right_);
                            }
                            else
                            {
                                node.Data_.ShowMe_ = true;
                                return true;
                            }
                        }
                        else
                        {
                            if (node.Data_.ShowMe_)
                            {
                                node.Data_.ShowMe_ = false;
                                return true;
                            }
                            else
                            {
                                stack.Push(node.Left_);
                                stack.Push(node.Right_);
                            }
                        }
                    }
                }

            }
            catch (Exception ex)
            {
                LogComponent.logCritical(ex, MethodBase.GetCurrentMethod().ToString());
                LogComponent.logStack(ex, logIt.logCritical);
            }

            return false;
        }

        /// <summary>
        /// prev is the node most recently walked through; with this push order it is not always the
        /// parent of the current node. ShowMore walks through hidden nodes and reveals prev when a
        /// shown node appears; the opposite mode hides prev when a hidden node appears. If the
        /// first node popped already stops the walk, prev is null and nothing changes.
        /// </summary>
        public bool FindVisibleArrayElement2(Tree trI, bool ShowMore)
        {
            try
            {

                Stack<Tree> stack = new Stack<Tree>();
                stack.Push(trI);
                Tree prev = null;
                bool success = false;
                while (stack.Count != 0)
                {
                    Tree node = stack.Pop();
                    if (node != null)
                    {
                        if (ShowMore)
                        {
                            if (node.Data_.ShowMe_)
                            {
                                if (prev == null)
                                {
                                    break;
                                }
                                prev.Data_.ShowMe_ = true;
                                success = true;
                                break;
                            }
                            else
                            {
                                prev = node;
                                stack.Push(node.Left_);
                                stack.Push(node.Right_);
                            }
                        }
                        else
                        {
                            if (node.Data_.ShowMe_)
                            {
                                prev = node;
                                stack.Push(node.Left_);
                                stack.Push(node.Right_);
                            }
                            else
                            {
                                if (prev == null)
                                {
                                    break;
                                }
                                prev.Data_.ShowMe_ = false;
                                success = true;
                                break;
                            }
                        }
                    }
                }
                // When the walk ends without a stopping node, prev (the last node walked through)
                // is still changed, so the method returns false only if no node was walked
                // through. Exceptions make it return true.
                if (ShowMore == false)
                {
                    if (success == false)
                    {
                        if (prev != null)
                        {
                            prev.Data_.ShowMe_ = false;
                            return true;
                        }
                        else
                        {
                            return false;
                        }
                    }
                    else
                    {
                        return true;
                    }
                }
                else if (success == false)
                {
                    if (prev != null)
                    {
                        prev.Data_.ShowMe_ = true;
                        return true;
                    }
                    else
                    {
                        return false;
                    }
                }
                else
                {
                    return true;
                }

            }
            catch (Exception ex)
            {
                LogComponent.logCritical(ex, MethodBase.GetCurrentMethod().ToString());
                LogComponent.logStack(ex, logIt.logCritical);
            }
            return true;
        }



        /// <summary>
        /// Toggles the collapsed state and then rebuilds. Landing-pad presses are cleared only when
        /// collapsing, since the rows that held them are no longer shown.
        /// </summary>
        public void CollapseMemoryView(MemoryView mv)
        {
            try
            {
                mv.IsCollapsed_ = !mv.IsCollapsed_;
                TreeFxn_.GenerateCurrentView(mv);
                ConstructPointerGraph();
                if (mv.IsCollapsed_)
                {
                    ResetSourceLandingPadPress(mv);
                }
                TreeFxn_.GetTopAndBottomObjectRow(mv.Tree_);    //for collapsed
                PredrawMemoryViews();
                Invalidate();
            }
            catch (Exception ex)
            {

                LogComponent.logCritical(ex, MethodBase.GetCurrentMethod().ToString());
                LogComponent.logStack(ex, logIt.logCritical);
            }
        }

        /// <summary>
        /// Rebuilds using the current IsCollapsed_ without toggling it, so the caller sets the
        /// state first. Passing false skips the repaint, which lets the caller repaint once after
        /// several views.
        /// </summary>
        public void CollapseMemoryView(MemoryView mv, bool InvalidateIt)
        {
            try
            {
                TreeFxn_.GenerateCurrentView(mv);
                ConstructPointerGraph();
                if (mv.IsCollapsed_)
                {
                    ResetSourceLandingPadPress(mv);
                }
                TreeFxn_.GetTopAndBottomObjectRow(mv.Tree_);    //for collapsed
                PredrawMemoryViews();
                if (InvalidateIt)
                {
                    Invalidate();
                }
            }
            catch (Exception ex)
            {
                LogComponent.logCritical(ex, MethodBase.GetCurrentMethod().ToString());
                LogComponent.logStack(ex, logIt.logCritical);
            }
        }

        /// <summary>
        /// Toggles pinning on the view stored in MouseMovement_.Mv_. If Mv_ is null, the exception
        /// is logged and nothing changes.
        /// </summary>
        public void PinMemoryView()
        {
            try
            {
                MouseMovement_.Mv_.IsPinned_ = !MouseMovement_.Mv_.IsPinned_;
                PredrawMemoryViews();
                Invalidate();
            }
            catch (Exception ex)
            {
                LogComponent.logCritical(ex, MethodBase.GetCurrentMethod().ToString());
                LogComponent.logStack(ex, logIt.logCritical);
            }
        }
        #endregion //ArrayAndPointerRowFuncs

        /// <summary>
        /// Looks up sd.Key_ in the globals views first and then in the stack views; the first match
        /// wins and the rest are not searched. It appends the Clone() of the mapped entry's Sd_,
        /// not sd itself. Dynamic and string-literal views are not searched, and the return value
        /// tells whether anything was added.
        /// </summary>
        public bool AddToWatchQueue(List<SymbolData> sdq, SymbolData sd)
        {
            bool found = false;
            try
            {
                foreach (MemoryView mv in GlobalsMemTreeL_)
                {
                    if (mv.MappedView_.ContainsKey(sd.Key_))
                    {
                        sdq.Add(mv.MappedView_[sd.Key_].Sd_.Clone());
                        found = true;
                        break;
                    }
                }
                if (!found)
                {
                    foreach (MemoryView mv in StackMemTreeL_)
                    {
                        if (mv.MappedView_.ContainsKey(sd.Key_))
                        {
                            sdq.Add(mv.MappedView_[sd.Key_].Sd_.Clone());
                            found = true;
                            break;
                        }
                    }
                }
            }
            catch (Exception ex)
            {
                LogComponent.logCritical(ex, MethodBase.GetCurrentMethod().ToString());
                LogComponent.logStack(ex, logIt.logCritical);
            }
            return found;
        }

    }
}
