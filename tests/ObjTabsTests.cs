using System;
using System.Collections.Generic;
using System.Drawing;
using System.IO;
using System.Linq;
using System.Windows.Forms;
using Xunit;

namespace TelnoNia.Tests
{
    /// <summary>
    /// The object-view tabs, their windows and menus, the watch list, the array form and the
    /// stack meter, on the main window as the program builds it. Variable data comes in through
    /// the engine callbacks (GlobalsCallback, YaccCallback, StackMeterCallback) in the engine's
    /// record format.
    /// </summary>
    public class ObjTabsTests : ProgramTest
    {
        readonly string src_;

        public ObjTabsTests()
        {
            src_ = Path.Combine(Dir_, "main.c");
            File.WriteAllText(src_, "int g = 7;\nint arr[3] = {1, 2, 3};\nint main(void)\n{\n    int x = 5;\n    return x;\n}\n");
        }

        /// <summary>
        /// A stop in main: globals int g = 7 and int arr[3] = {1, 2, 3}, local int x = 5.
        /// </summary>
        unsafe void FeedStop(Form1 main)
        {
            new EngineRecord()
                .Sym("g", "", false, 0, 8, 0, new uint[0], 0x0804A000, false, false, EngineRecord.U4(7))
                .Sym("arr", "", false, 0, 8, 0, new uint[] { 3 }, 0x0804A010, false, true, EngineRecord.U4(1, 2, 3))
                .SendTo((p, n) => main.GlobalsCallback((byte*)p, n));
            new EngineRecord().I4(5).S(src_)
                .Sym("main", "main", true, 0, 1, 0, new uint[0], 0x08048400, false, false)
                .Sym("x", "main", false, 0, 8, 0, new uint[0], 0xBFFFF000, false, false, EngineRecord.U4(5))
                .SendTo((p, n) => main.YaccCallback((byte*)p, n));
            Application.DoEvents();
        }

        static bool Watched(ObjForm watch, string symbol)
        {
            return watch.WatchlistMemTreeL_.Count > 0
                && watch.WatchlistMemTreeL_[0].MappedView_.Values.Any(r => r.Sd_.Symbol_ == symbol);
        }

        // ---- tests ----

        [Fact]
        public void ClickingATabMakesItsViewCurrentWithItsToolbarItems()
        {
            Form1 main = Start();
            Rectangle tab = main.ObjFormTabs_.GetTabRect(2);
            Call(main.ObjFormTabs_, "OnMouseDown", new MouseEventArgs(MouseButtons.Left, 1, tab.X + tab.Width / 2, tab.Y + tab.Height / 2, 0));

            Assert.Equal(2, main.ObjFormTabs_.SelectedIndex);
            Assert.Same(main.frmObjectView3, main.ObjFormManager_.GetCurrentForm());
            Assert.True(main.toolStripTextBox1.Available);
            Assert.False(main.MemViewDropDownButton.Available);

            main.ObjFormManager_.SetCurrentObjFormVisibility(main.frmObjectView2);
            Assert.Equal(0, main.ObjFormTabs_.SelectedIndex);
            Assert.True(main.MemViewDropDownButton.Available);
            Assert.False(main.toolStripTextBox1.Available);
        }

        [Fact]
        public void TheTabStripsArrowCollapsesTheObjectViewAndItsMenuExpandsIt()
        {
            Form1 main = Start();
            main.ExpandObjectViewTabs();
            RectangleF arrow = main.ObjFormTabs_.RectArrow_;
            Call(main.ObjFormTabs_, "OnMouseDown", new MouseEventArgs(MouseButtons.Left, 1, (int)arrow.X + 3, (int)arrow.Y + 3, 0));
            Assert.Equal(TabState.COLLAPSED, main.ObjFormTabs_.TabState_);
            Assert.False(main.ObjFormTabs_.Visible);

            main.ObjFormTabs_.CntxExpand_.PerformClick();
            Assert.Equal(TabState.EXPANDED, main.ObjFormTabs_.TabState_);
            Assert.True(main.ObjFormTabs_.Visible);
        }

        [Fact]
        public void PopOutMakesTheViewItsOwnWindowAndPushPutsItBackInItsTab()
        {
            Form1 main = Start();
            ObjForm of = main.ObjFormManager_.GetCurrentForm();
            TabPage page = (TabPage)of.Parent;

            main.ObjectViewPopOut_.PerformClick();
            Assert.Equal(ObjectViewPopState.POPPED, of.ObjViewPopState_);
            Assert.True(of.TopLevel);
            Assert.Equal(11, main.popOutToolStripButton.ImageIndex);

            main.ObjectViewPushIn_.PerformClick();
            Assert.Equal(ObjectViewPopState.PUSHED, of.ObjViewPopState_);
            Assert.False(of.TopLevel);
            Assert.Same(page, of.Parent);
            Assert.Equal(12, main.popOutToolStripButton.ImageIndex);
        }

        [Fact]
        public void AStackVariableIsAddedToTheWatchListAndRemovedFromIt()
        {
            Form1 main = Start();
            FeedStop(main);
            ObjForm every = main.frmObjectView2;
            ObjForm watch = main.frmObjectView3;
            MemoryView stack = every.StackMemTreeL_[0];
            stack.ORMouseOver_ = Row(stack, "x");
            main.AssignStackContextMenu(stack);
            main.StackAddToWatchList_.PerformClick();
            Assert.True(Watched(watch, "x"));

            main.ObjFormManager_.SetCurrentObjFormVisibility(watch);
            MemoryView wl = watch.WatchlistMemTreeL_[0];
            wl.ORMouseOver_ = Row(wl, "x");
            main.AssignWatchlistContextMenu(wl);
            Assert.Same(main.ObjView_CMS_Watch_, watch.ContextMenuStrip);
            main.WatchRemove_.PerformClick();
            Assert.False(Watched(watch, "x"));
        }

        [Fact]
        public void AnEmptyNameInTheWatchListBoxAddsNothingAndANameAddsThatVariable()
        {
            Form1 main = Start();
            FeedStop(main);
            ObjForm watch = main.frmObjectView3;
            int before = watch.WatchlistMemTreeL_[0].MappedView_.Count;

            main.toolStripTextBox1.Text = "   ";
            Call(main, "toolStripTextBox1_KeyDown", main.toolStripTextBox1, new KeyEventArgs(Keys.Enter));
            Assert.Equal(before, watch.WatchlistMemTreeL_[0].MappedView_.Count);

            main.toolStripTextBox1.Text = "g";
            Call(main, "toolStripTextBox1_KeyDown", main.toolStripTextBox1, new KeyEventArgs(Keys.Enter));
            Assert.True(Watched(watch, "g"));
            Assert.Equal("", main.toolStripTextBox1.Text);
        }

        [Fact]
        public void HidingAViewFromTheDropDownTakesItOffTheDisplayAndShowingPutsItBack()
        {
            Form1 main = Start();
            FeedStop(main);
            ObjForm every = main.frmObjectView2;
            main.ObjFormManager_.SetCurrentObjFormVisibility(every);
            ToolStripMenuItem item = main.MemViewDropDownButton.DropDownItems.OfType<ToolStripMenuItem>()
                .First(i => i.Tag == every.GlobalsMemTreeL_[0]);
            Assert.True(item.Checked);

            item.PerformClick();
            Assert.False(item.Checked);
            Assert.DoesNotContain(every.GlobalsMemTreeL_[0], every.OrderedMemTreeL_);

            item.PerformClick();
            Assert.True(item.Checked);
            Assert.Contains(every.GlobalsMemTreeL_[0], every.OrderedMemTreeL_);
        }

        [Fact]
        public void TheArrayFormShowsOnlyThePickedRange()
        {
            Form1 main = Start();
            FeedStop(main);
            ObjForm every = main.frmObjectView2;
            MemoryView globals = every.GlobalsMemTreeL_[0];
            Tree head = Row(globals, "arr", -2).Tree_;
            every.InvokeArrayForm(head, "arr", new Point(10, 10));
            Assert.True(every.ArrayForm_.Visible);

            every.ArrayForm_.FromTextBox.Text = "2";
            every.ArrayForm_.ToTextBox.Text = "1";
            every.ArrayForm_.ShowRangeClick();

            Assert.Equal(1, head.Data_.StartIndex_);
            Assert.Equal(2, head.Data_.StopIndex_);
            List<int> shown = globals.CurrentView_.Where(r => r.Sd_.Symbol_ == "arr" && r.Sd_.Idx_ >= 0).Select(r => r.Sd_.Idx_).ToList();
            Assert.Equal(new List<int> { 1, 2 }, shown);

            // An end past the array stops at its last element.
            every.ArrayForm_.ToTextBox.Text = "50";
            every.ArrayForm_.ShowRangeClick();
            Assert.Equal(2, head.Data_.StopIndex_);
        }

        [Fact]
        public void TheDigitPickerWritesThePickedIndexIntoTheClickedBox()
        {
            Form1 main = Start();
            FeedStop(main);
            ObjForm every = main.frmObjectView2;
            Tree head = Row(every.GlobalsMemTreeL_[0], "arr", -2).Tree_;
            every.InvokeArrayForm(head, "arr", new Point(10, 10));
            ArrayForm af = every.ArrayForm_;

            Call(af, "ToTextBox_MouseClick", af.ToTextBox, new MouseEventArgs(MouseButtons.Left, 1, 1, 1, 0));
            ArrayIndexForm picker = af.IndexChild_;
            Application.DoEvents();
            Assert.True(picker.Visible);

            // one column (3 elements): the cell for digit 2
            Rectangle cell = picker.RectArray_[0, 2].RectIndex_;
            Call(picker, "OnMouseDown", new MouseEventArgs(MouseButtons.Left, 1, cell.X + 2, cell.Y + 2, 0));
            Assert.Equal("2", af.ToTextBox.Text);

            af.ArrayForm_MouseClick(af, new MouseEventArgs(MouseButtons.Left, 1, 1, 1, 0));
            Assert.True(picker.IsDisposed);
        }

        [Fact]
        public unsafe void TheStackMeterWindowShowsTheLastStackMeterRecord()
        {
            Form1 main = Start();
            byte[] rec = new byte[12];
            BitConverter.GetBytes(0x0022FF00u).CopyTo(rec, 0);
            BitConverter.GetBytes(0x00200000u).CopyTo(rec, 4);
            BitConverter.GetBytes(0x0022FE00u).CopyTo(rec, 8);
            fixed (byte* p = rec)
                main.StackMeterCallback(p, rec.Length);

            Call(main, "StackMeter_Click", main, EventArgs.Empty);
            Assert.True(main.IgVisible_);
            Assert.True(main.IggyStackForm_.Visible);
            Assert.Equal("0x0022FE00", main.IggyStackForm_.TxtPosAddress_.Text);
            Assert.Equal("64", main.IggyStackForm_.TxtUsed_.Text);

            Call(main, "StackMeter_Click", main, EventArgs.Empty);
            Assert.False(main.IgVisible_);
            Assert.False(main.IggyStackForm_.Visible);
        }
    }
}
