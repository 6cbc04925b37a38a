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
    /// The object view fed by Form1's own engine callbacks with records in the engine's format
    /// (a struct layout, a global, a stop with two frames, the string-literal range and two heap
    /// blocks), on the object forms Form1 creates. The engine stand-in has no debugged program, so
    /// heap memory reads as zeros.
    /// </summary>
    public class ObjViewTests : ProgramTest
    {
        const int NodeType = 4097;        // struct node { int val; struct node *next; }
        const uint HeapNode = 0x00603000; // pointed to by the local p
        const uint HeapLeak = 0x00604000; // pointed to by nothing
        const uint Literal = 0x08048100;  // g_msg's string literal

        readonly Form1 main_;

        public ObjViewTests()
        {
            main_ = Start();
        }

        #region Records in the engine's format

        /// <summary>
        /// A stop in main (called from nothing) inside helper: the struct layout, a global int and
        /// char pointer, the read-only range, the locals, then the heap.
        /// </summary>
        unsafe void FeedStop(int iValue, uint pTarget = HeapNode)
        {
            EngineRecord structs = new EngineRecord().S("struct node").I1(0).I4(NodeType).I4(8).I4(2)
                .S("val").I4(8).I4(0).I4(32).I1(0).I1(0).I1(0).I1(0)
                .S("next").I4(NodeType).I4(32).I4(32).I1(1).I1(0).I1(1).I1(0);
            structs.SendTo((p, n) => main_.StructInfoCallback((byte*)p, n));

            EngineRecord globals = new EngineRecord()
                .Sym("g_count", "", false, -1, 8, 0, new uint[0], 0x0804A000, false, false, EngineRecord.U4(7))
                .Sym("g_msg", "", false, -1, 2, 1, new uint[0], 0x0804A004, true, false, EngineRecord.U4(Literal));
            globals.SendTo((p, n) => main_.GlobalsCallback((byte*)p, n));

            main_.StringLiteralCallback(0x08048000, 0x08049000);

            string source = Path.Combine(Dir_, "list.c");
            if (!File.Exists(source))
                File.WriteAllText(source, string.Join("\n", Enumerable.Repeat("int x;", 12)) + "\n");
            EngineRecord stop = new EngineRecord().I4(6).S(source)
                .Sym("main", "main", true, 0, 1, 0, new uint[0], 0, false, false)
                .Sym("i", "main", false, 0, 8, 0, new uint[0], 0xBFFF0000, false, false, EngineRecord.U4((uint)iValue))
                .Sym("name", "main", false, 0, 2, 0, new uint[] { 6 }, 0xBFFF0004, false, true,
                    (byte)'h', (byte)'e', (byte)'l', (byte)'l', (byte)'o', 0)
                .Sym("a", "main", false, 0, NodeType, 0, new uint[0], 0xBFFF0010, false, false, EngineRecord.U4(1, 0xBFFF0018))
                .Sym("b", "main", false, 0, NodeType, 0, new uint[0], 0xBFFF0018, false, false, EngineRecord.U4(2, 0))
                .Sym("p", "main", false, 0, NodeType, 1, new uint[0], 0xBFFF0020, true, false, EngineRecord.U4(pTarget))
                .Sym("arr", "main", false, 0, 8, 0, new uint[] { 20 }, 0xBFFF0100, false, true,
                    EngineRecord.U4(Enumerable.Range(0, 20).Select(x => (uint)(x * 10)).ToArray()))
                .Sym("helper", "helper", true, 1, 1, 0, new uint[0], 0, false, false)
                .Sym("k", "helper", false, 1, 8, 0, new uint[0], 0xBFFE0000, false, false, EngineRecord.U4(3));
            stop.SendTo((p, n) => main_.YaccCallback((byte*)p, n));

            EngineRecord heap = new EngineRecord().I4(2).I4(HeapNode).I4(8).I4(0).I4(HeapLeak).I4(16).I4(0);
            heap.SendTo((p, n) => main_.DynamicMemoryCallback((byte*)p, n));
            Application.DoEvents();
        }

        // paints the view once, as the screen would, so the rows know where they are drawn
        static Bitmap Paint(ObjForm of)
        {
            Bitmap bmp = new Bitmap(Math.Max(1, of.Width), Math.Max(1, of.Height));
            of.DrawToBitmap(bmp, new Rectangle(0, 0, bmp.Width, bmp.Height));
            return bmp;
        }

        #endregion

        ObjForm Everything { get { return main_.frmObjectView2; } }

        static MemoryView Frame(ObjForm of, string function)
        {
            return of.StackMemTreeL_.First(mv => mv.Tree_.Data_.Sd_.Symbol_ == function);
        }

        static DynamicMemoryView Block(ObjForm of, uint ptr)
        {
            return of.DynMemTreeL_.Cast<DynamicMemoryView>().First(d => d.Dmi_.Ptr_ == ptr);
        }

        [Fact]
        public void StopShowsLocalsFramesAndGlobalsWithTheirValues()
        {
            FeedStop(42);
            ObjForm of = Everything;

            Assert.Single(of.GlobalsMemTreeL_);
            Assert.Equal("7", Row(of.GlobalsMemTreeL_[0], "g_count").Sd_.Value_);

            // the innermost frame comes first and each frame is titled by its function
            Assert.Equal(new[] { "helper", "main" }, of.StackMemTreeL_.Select(mv => mv.Tree_.Data_.Sd_.Symbol_));
            Assert.Equal("42", Row(Frame(of, "main"), "i").Sd_.Value_);
            Assert.Equal("3", Row(Frame(of, "helper"), "k").Sd_.Value_);

            // all of them are on display, laid out: globals on top, the frames below them
            Assert.Contains(of.GlobalsMemTreeL_[0], of.OrderedMemTreeL_);
            Assert.All(of.StackMemTreeL_, mv => Assert.Contains(mv, of.OrderedMemTreeL_));
            Assert.True(Frame(of, "helper").Bounds_.Top >= of.GlobalsMemTreeL_[0].Bounds_.Bottom);
            Assert.True(Frame(of, "main").Bounds_.Top >= Frame(of, "helper").Bounds_.Bottom);

            // the locals tab shows one frame, the current one
            ObjForm locals = main_.frmObjectView;
            Assert.Equal(new[] { "helper" }, locals.OrderedMemTreeL_.Select(mv => mv.Tree_.Data_.Sd_.Symbol_));
        }

        [Fact]
        public void LocalsShowsTheFramePickedInTheCallstackBoxAndABlockOnceItsPointerIsPressed()
        {
            FeedStop(42);
            ObjForm locals = main_.frmObjectView;
            Assert.Equal(new[] { "helper (0)", "main (1)" }, main_.cmbFunctionList.Items.Cast<string>());

            main_.cmbFunctionList.SelectedIndex = 1;
            Assert.Equal(new[] { "main" }, locals.OrderedMemTreeL_.Select(mv => mv.Tree_.Data_.Sd_.Symbol_));

            // a press on p's landing pad brings the block it points at into the view
            Paint(locals);
            ObjectRow p = Row(Frame(locals, "main"), "p");
            RectangleF pad = locals.ScaleRectangle(p.RightLandingPad_.BoundsNorm_, locals.XScale_, locals.YScale_);
            Point at = Point.Round(new PointF(pad.X + pad.Width / 2, pad.Y + pad.Height / 2));
            locals.ProcessMouseMovement(at, locals.MouseMovement_, 0);
            locals.ProcessLeftButtonDown(at, locals.MouseMovement_);
            locals.ProcessLeftButtonUp(at, locals.MouseMovement_);
            Assert.Contains(Block(locals, HeapNode), locals.OrderedMemTreeL_);
            Assert.DoesNotContain(Block(locals, HeapLeak), locals.OrderedMemTreeL_);
        }

        [Fact]
        public void WatchedVariableStaysInTheWatchListWithItsNewValue()
        {
            FeedStop(42);
            ObjForm watch = main_.frmObjectView3;
            watch.AddToWatchlist(Row(Frame(watch, "main"), "i"));
            FeedStop(43);

            ObjectRow i = Row(watch.WatchlistMemTreeL_[0], "i");
            Assert.Equal("43", i.Sd_.Value_);
            Assert.True(i.ObjRowIs_.IsChanged_);
            Assert.Contains(watch.WatchlistMemTreeL_[0], watch.OrderedMemTreeL_);
        }

        [Fact]
        public void NextStopMarksTheChangedValue()
        {
            FeedStop(42);
            FeedStop(43);
            MemoryView mainFrame = Frame(Everything, "main");

            Assert.True(Row(mainFrame, "i").ObjRowIs_.IsChanged_);
            Assert.False(Row(mainFrame, "a").ObjRowIs_.IsChanged_);
        }

        [Fact]
        public void PointersBecomeArrowsToTheirTargets()
        {
            FeedStop(42);
            ObjForm of = Everything;
            MemoryView mainFrame = Frame(of, "main");

            // a local pointer to a heap block: an arrow from the stack view into the block's view
            PointerPair toHeap = of.PointerPairsList_.Single(pp => pp.Source_ == Row(mainFrame, "p"));
            Assert.Same(Block(of, HeapNode), toHeap.Target_.ParentMemoryView_);

            // a.next points at b, within the frame
            PointerPair next = of.PointerPairsList_.Single(pp => pp.Source_.Sd_.Symbol_ == "next" && pp.Source_.ParentMemoryView_ == mainFrame);
            Assert.Equal("b", next.Target_.Sd_.Symbol_);

            // the global char pointer got a view of its string literal
            PointerPair literal = of.PointerPairsList_.Single(pp => pp.Source_ == Row(of.GlobalsMemTreeL_[0], "g_msg"));
            DynamicMemoryView lit = (DynamicMemoryView)literal.Target_.ParentMemoryView_;
            Assert.True(lit.Dmi_.IsStringLiteral_);
            Assert.Equal(Literal, lit.Dmi_.Ptr_);
        }

        [Fact]
        public void HeapBlocksAreShownAndTheUnreachableOneIsALeak()
        {
            FeedStop(42);
            ObjForm of = Everything;

            DynamicMemoryView node = Block(of, HeapNode);
            DynamicMemoryView leak = Block(of, HeapLeak);
            Assert.Contains(node, of.OrderedMemTreeL_);
            Assert.Contains(leak, of.OrderedMemTreeL_);

            Assert.False(node.IsMemoryLeak_);
            Assert.Equal("struct node", node.Tree_.Data_.Sd_.Symbol_);
            Assert.True(leak.IsMemoryLeak_);
            Assert.True(leak.CurrentView_[0].ObjRowIs_.IsMemoryLeak_);

            // placed right of the stack, clear of each other
            Assert.True(node.Bounds_.Left > Frame(of, "main").Bounds_.Right);
            Assert.False(node.Bounds_.IntersectsWith(leak.Bounds_));
        }

        [Fact]
        public void LeakThatIsPointedToAtTheNextStopIsRecastToThePointersType()
        {
            FeedStop(42);
            FeedStop(42, HeapLeak);
            ObjForm of = Everything;

            DynamicMemoryView block = Block(of, HeapLeak);
            Assert.False(block.IsMemoryLeak_);
            Assert.Equal(NodeType, block.GetValtype());
            Assert.StartsWith("struct node [2]", block.Tree_.Data_.Sd_.Symbol_);
            // and the block p left behind is the leak now
            Assert.True(Block(of, HeapNode).IsMemoryLeak_);
        }

        [Fact]
        public void TheGlobalsMenusRadixChangesEveryViewAndTheDrawnValue()
        {
            FeedStop(42);
            ObjForm of = Everything;
            ObjectRow i = Row(Frame(of, "main"), "i");

            Bitmap dec = DrawRow(i);
            main_.GlobalDataRadixHex_.PerformClick();
            Bitmap hex = DrawRow(i);

            Assert.Equal(DataRadix.HEXIDECIMAL, main_.ObjViewDataRadix_);
            Assert.All(main_.ObjFormManager_.ObjFormLst_, o => Assert.Equal(DataRadix.HEXIDECIMAL, o.DataRadix_));
            Assert.False(SamePixels(dec, hex));
        }

        static Bitmap DrawRow(ObjectRow or)
        {
            Bitmap bmp = new Bitmap(800, 600);
            using (Graphics g = Graphics.FromImage(bmp))
            {
                Graphics gr = g;
                or.Draw(ref gr, or.ObjRowIs_.IsVectorPoint_);
            }
            return bmp;
        }

        static bool SamePixels(Bitmap a, Bitmap b)
        {
            for (int x = 0; x < a.Width; x++)
                for (int y = 0; y < a.Height; y++)
                    if (a.GetPixel(x, y) != b.GetPixel(x, y))
                        return false;
            return true;
        }

        [Fact]
        public void PressOnTheArraysBottomArrowScrollsItDown()
        {
            FeedStop(42);
            ObjForm of = Everything;
            MemoryView mainFrame = Frame(of, "main");
            ObjectRow head = Row(mainFrame, "arr", -2);

            // a click on its plus opens the array: its first ten elements show
            Paint(of);
            Point plus = Point.Round(Centre(head.ObjRowPoints_.ptPMFrameNorm_, of));
            of.ProcessLeftButtonDown(plus, of.MouseMovement_);
            of.ProcessLeftButtonUp(plus, of.MouseMovement_);
            Assert.Equal(Enumerable.Range(0, 10), Elements(mainFrame));

            // hovering an element puts the scroll arrows on the array; a press on the lower one
            // scrolls one element on
            ObjectRow e5 = Row(mainFrame, "arr", 5);
            of.ProcessMouseMovement(Point.Round(Centre(e5.Location_, of)), of.MouseMovement_, 0);
            Assert.True(of.ArrayScroll_.IsUsed_);
            RectangleF down = of.ArrayScroll_.BottomScrollBoundsScaled_;
            Point press = Point.Round(new PointF(down.X + down.Width / 2, down.Y + down.Height / 2));
            of.ProcessLeftButtonDown(press, of.MouseMovement_);
            of.ProcessLeftButtonUp(press, of.MouseMovement_);

            Assert.Equal(Enumerable.Range(1, 10), Elements(mainFrame));
        }

        static PointF Centre(PointF normTopLeft, ObjForm of)
        {
            return new PointF((normTopLeft.X + 5) * of.XScale_, (normTopLeft.Y + 5) * of.YScale_);
        }

        static IEnumerable<int> Elements(MemoryView mv)
        {
            return mv.CurrentView_.Where(o => o.Sd_.Symbol_ == "arr" && o.Sd_.Idx_ >= 0).Select(o => o.Sd_.Idx_).ToList();
        }

        [Fact]
        public void DraggingATitleBarMovesAHeapView()
        {
            FeedStop(42);
            ObjForm of = Everything;
            DynamicMemoryView node = Block(of, HeapNode);
            Point start = node.Position_;
            RectangleF title = node.GetNormalizedBounds(of.Point2ScrollNorm, of.XScale_, of.YScale_);
            Point p = new Point((int)title.X + 30, (int)title.Y + 5);

            of.ProcessLeftButtonDown(p, of.MouseMovement_);
            for (int k = 1; k <= 3; k++)
                of.ProcessMouseMovement(new Point(p.X + 20 * k, p.Y + 10 * k), of.MouseMovement_, 1);
            of.ProcessLeftButtonUp(new Point(p.X + 60, p.Y + 30), of.MouseMovement_);

            Assert.Equal(new Point(start.X + 40, start.Y + 20), node.Position_);
        }
    }
}
