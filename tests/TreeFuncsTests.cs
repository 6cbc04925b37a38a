using System;
using System.Collections.Generic;
using System.Drawing;
using System.Linq;
using TelnoNia;
using Xunit;

namespace TelnoNia.Tests
{
    /// <summary>
    /// The memory views' row trees: building them from a symbol list in the engine's order, the
    /// rows shown, and the lookups by pointer value, by address and by key.
    /// </summary>
    public class TreeFuncsTests
    {
        // struct node { int v; struct node *next; } - 8 bytes
        const int NodeType = 0x5101;
        // struct pair { int a; int b; } - 8 bytes
        const int PairType = 0x5102;

        // The type table is shared and the struct-info callback clears it, so each test adds
        // its layouts again.
        public TreeFuncsTests()
        {
            Form1.Ti_.AddStructData(new StructData
            {
                Name_ = "node", Valtype_ = NodeType, Storage_ = 8,
                Fields_ = new List<SymbolData> { Field("v", 8, 0, 0), Field("next", NodeType, 32, 1) }
            });
            Form1.Ti_.AddStructData(new StructData
            {
                Name_ = "pair", Valtype_ = PairType, Storage_ = 8,
                Fields_ = new List<SymbolData> { Field("a", 8, 0, 0), Field("b", 8, 32, 0) }
            });
        }

        static SymbolData Field(string name, int valtype, int bitpos, byte indir)
        {
            return new SymbolData { Symbol_ = name, ValType_ = valtype, Bitpos_ = bitpos, IndirLevel_ = indir };
        }

        // One entry as the engine's parsing leaves it: key made, pointers with their 4 raw bytes.
        static SymbolData Sd(string name, int valtype, uint addr, string value, int idx = -1, byte indir = 0, bool field = false, bool arr = false, bool func = false)
        {
            SymbolData sd = new SymbolData
            {
                Symbol_ = name, ValType_ = valtype, Address_ = addr, Value_ = value, Idx_ = idx,
                IndirLevel_ = indir, IsStructField_ = field, IsArr_ = arr, IsFunction_ = func, IsPtr_ = indir > 0
            };
            if (arr)
            {
                sd.NumDims_ = 1;
                sd.NumElems_.Add(3);
            }
            if (indir > 0)
            {
                sd.RawData_ = BitConverter.GetBytes(Convert.ToUInt32(value, 16));
            }
            sd.CreateKey();
            return sd;
        }

        // main's frame: int x; struct node n; int arr[3];
        static List<SymbolData> Frame()
        {
            return new List<SymbolData>
            {
                Sd("main", 1, 0x400000, "", func: true),
                Sd("x", 8, 0x1000, "5"),
                Sd("n", NodeType, 0x1010, "struct"),
                Sd("v", 8, 0x1010, "7", field: true),
                Sd("next", NodeType, 0x1014, "0x00002000", indir: 1, field: true),
                Sd("arr", 8, 0x1020, "1", idx: 0, arr: true),
                Sd("arr", 8, 0x1024, "2", idx: 1, arr: true),
                Sd("arr", 8, 0x1028, "3", idx: 2, arr: true),
            };
        }

        static MemoryView Build(List<SymbolData> sds, string title = "main", bool header = true)
        {
            MemoryView mv = new CallstackMemoryView(40, 25, null, null, null);
            TreeInfo ti = new TreeInfo();
            ti.ObjectRowInfo_ = new ObjectRowInfo();
            ti.ObjectRowInfo_.FieldInfo_ = new FieldInfo[] {
                new FieldInfo(0.05f, Bar.LAND), new FieldInfo(0.22f, Bar.ADDR), new FieldInfo(0.35f, Bar.NAME),
                new FieldInfo(0.13f, Bar.TYPE), new FieldInfo(0.20f, Bar.VALU), new FieldInfo(0.05f, Bar.LAND) };
            ti.Size_ = new SizeF(500, 20);
            ti.SdQ_ = sds;
            ti.TitleString_ = title;
            ti.DrawHeaderBar_ = header;
            ti.ShowMe_ = true;
            ti.ShowChildren_ = false;
            ti.FontFace_ = "Tahoma";
            ti.FontSize_ = 8;
            mv.CreateTree(ti, 0x1000, 0x1030);
            return mv;
        }

        static Tree Find(MemoryView mv, string key)
        {
            return mv.MappedView_[key].Tree_;
        }

        [Fact]
        public void CreateTree_FrameBecomesTitleHeaderVariablesWithMembersAndArrayUnderThem()
        {
            List<SymbolData> sds = Frame();
            MemoryView mv = Build(sds);

            // The function names the frame; the variables follow the header, members and elements
            // hang under their variable, and only the top level is shown at first.
            Assert.True(mv.Tree_.Data_.ObjRowIs_.IsTitleBar_);
            Assert.Same(sds[0], mv.Tree_.Data_.Sd_);
            Assert.Equal(new[] { "main", "Identifier", "x", "n", "arr" }, mv.CurrentView_.Select(r => r.Sd_.Symbol_).ToArray());
            Assert.Same(Find(mv, sds[1].Key_), mv.UserTree_);

            Tree n = Find(mv, sds[2].Key_);
            Assert.Equal(new[] { "v", "next" }, new[] { n.Right_.Data_.Sd_.Symbol_, n.Right_.Left_.Data_.Sd_.Symbol_ });
            Assert.Same(n, n.Right_.Left_.Data_.ClosestRightParent_);

            Tree arr = n.Left_;
            Assert.Equal(-2, arr.Data_.Sd_.Idx_);
            Assert.Equal(0x1020u, arr.Data_.Sd_.Address_);
            Assert.Equal(new[] { 0, 1, 2 }, new[] { arr.Right_, arr.Right_.Left_, arr.Right_.Left_.Left_ }.Select(t => t.Data_.Sd_.Idx_).ToArray());
            Assert.Null(arr.Right_.Left_.Left_.Left_);
            Assert.Equal(10, mv.MappedView_.Count);
        }

        [Fact]
        public void CreateTreeView_SplitsArrayOfStructsByTheElementsAddresses()
        {
            // A heap block of two struct pairs: each element's members are the fields inside it.
            List<SymbolData> sds = new List<SymbolData>
            {
                Sd("dynamic", PairType, 0x2000, "struct", idx: 0, arr: true),
                Sd("a", 8, 0x2000, "1", field: true),
                Sd("b", 8, 0x2004, "2", field: true),
                Sd("dynamic", PairType, 0x2008, "struct", idx: 1, arr: true),
                Sd("a", 8, 0x2008, "3", field: true),
                Sd("b", 8, 0x200C, "4", field: true),
            };
            MemoryView mv = Build(sds, "block", true);

            Tree e0 = Find(mv, sds[0].Key_);
            Tree e1 = Find(mv, sds[3].Key_);
            Assert.Same(e1, e0.Left_);
            Assert.Equal(new[] { "1", "2" }, new[] { e0.Right_.Data_.Sd_.Value_, e0.Right_.Left_.Data_.Sd_.Value_ });
            Assert.Null(e0.Right_.Left_.Left_);
            Assert.Equal(new[] { "3", "4" }, new[] { e1.Right_.Data_.Sd_.Value_, e1.Right_.Left_.Data_.Sd_.Value_ });
        }

        [Fact]
        public void Lookups_FindPointerByValueRowByAddressAndRowByKey()
        {
            List<SymbolData> sds = Frame();
            MemoryView mv = Build(sds);
            TreeFuncs tf = MemoryView.TreeFxn_;

            Assert.Equal("next", tf.FindTreeNodeByAddress(0x2000, mv.Tree_).Data_.Sd_.Symbol_);
            Assert.Null(tf.FindTreeNodeByAddress(0x1010, mv.Tree_));
            Assert.Same(sds[6], tf.FindTreeNodeByRealAddress(0x1024, mv.Tree_).Data_.Sd_);
            // A struct and its first member share an address: the struct comes first.
            Assert.Same(sds[2], tf.FindTreeNodeByRealAddress(0x1010, mv.Tree_).Data_.Sd_);
            Assert.Same(sds[3], tf.FindObjectRowByKey(sds[3].Key_, mv.Tree_).Sd_);
            Assert.Null(tf.FindObjectRowByKey("nokey", mv.Tree_));
        }

        [Fact]
        public void GenerateCurrentView_OpenedTreeShowsMembersIndentedAndCollapsedOnlyTheTitle()
        {
            List<SymbolData> sds = Frame();
            MemoryView mv = Build(sds);

            MemoryView.TreeFxn_.OpenEveryNode(mv.Tree_);
            MemoryView.TreeFxn_.GenerateCurrentView(mv);

            Assert.Equal(10, mv.CurrentView_.Count);
            ObjectRow next = mv.MappedView_[sds[4].Key_];
            ObjectRow v = mv.MappedView_[sds[3].Key_];
            Assert.Equal(1, next.Indent_);
            Assert.True(next.ObjRowIs_.IsLastIndent_);
            Assert.False(v.ObjRowIs_.IsLastIndent_);
            Assert.True(mv.MappedView_[sds[2].Key_].ObjRowIs_.IsVectorPoint_);
            Assert.True(mv.CurrentView_[0].ObjRowIs_.IsTop_);
            Assert.True(mv.CurrentView_[9].ObjRowIs_.IsBottom_);
            Assert.Equal(200f, mv.Bounds_.Height);

            mv.IsCollapsed_ = true;
            MemoryView.TreeFxn_.GenerateCurrentView(mv);
            Assert.Single(mv.CurrentView_);
            Assert.Equal(-1, v.ShowMeIndex_);
        }

        [Fact]
        public void UpdateTreeNode_ChangedValueMarksRowAndUnknownKeyIsNotFound()
        {
            List<SymbolData> sds = Frame();
            MemoryView mv = Build(sds);
            List<ObjectRow> changeSet = new List<ObjectRow>();
            Dictionary<uint, Vector<ObjectRow>> clicked = new Dictionary<uint, Vector<ObjectRow>>();
            TreeFuncs tf = MemoryView.TreeFxn_;

            Assert.True(tf.UpdateTreeNode(Sd("x", 8, 0x1000, "6"), mv.MappedView_, ref changeSet, ref clicked));
            ObjectRow x = mv.MappedView_[sds[1].Key_];
            Assert.Equal("6", x.Sd_.Value_);
            Assert.True(x.ObjRowIs_.IsChanged_);
            Assert.Same(x, changeSet.Single());

            Assert.True(tf.UpdateTreeNode(Sd("x", 8, 0x1000, "6"), mv.MappedView_, ref changeSet, ref clicked));
            Assert.False(x.ObjRowIs_.IsChanged_);

            Assert.False(tf.UpdateTreeNode(Sd("y", 8, 0x1004, "1"), mv.MappedView_, ref changeSet, ref clicked));
        }

        [Fact]
        public void UpdateTreeNode_ClickedPointerMovesToItsNewTargetsStack()
        {
            List<SymbolData> sds = Frame();
            MemoryView mv = Build(sds);
            ObjectRow next = mv.MappedView_[sds[4].Key_];
            next.ObjRowIs_.IsClicked_ = true;
            List<ObjectRow> changeSet = new List<ObjectRow>();
            Dictionary<uint, Vector<ObjectRow>> clicked = new Dictionary<uint, Vector<ObjectRow>>();
            clicked[0x2000] = new Vector<ObjectRow> { next };

            MemoryView.TreeFxn_.UpdateTreeNode(Sd("next", NodeType, 0x1014, "0x00003000", indir: 1, field: true), mv.MappedView_, ref changeSet, ref clicked);

            Assert.Empty(clicked[0x2000]);
            Assert.Same(next, clicked[0x3000].Single());
        }

        [Fact]
        public void RemoveTreeNode_TakesATopLevelEntryWithItsMembersOut()
        {
            List<SymbolData> sds = Frame();
            MemoryView mv = Build(sds);
            Tree root = mv.Tree_;

            Assert.True(MemoryView.TreeFxn_.RemoveTreeNode(sds[2], ref root, ref root, true, false));

            Dictionary<string, ObjectRow> map = MemoryView.TreeFxn_.MapTree(root);
            Assert.False(map.ContainsKey(sds[3].Key_));
            Assert.Equal("arr", Find(mv, sds[1].Key_).Left_.Data_.Sd_.Symbol_);
            // Members are not searched when searchRight is off.
            Assert.False(MemoryView.TreeFxn_.RemoveTreeNode(sds[6], ref root, ref root, true, false));
        }

        [Fact]
        public void IsLinkedListNode_StructWithOnePointerToItsOwnType()
        {
            MemoryView mv = Build(Frame());
            TreeFuncs tf = MemoryView.TreeFxn_;

            Assert.True(tf.IsLinkedListNode(Find(mv, Frame()[2].Key_)));
            Assert.False(tf.IsLinkedListNode(Find(mv, Frame()[1].Key_)));
            MemoryView pairs = Build(new List<SymbolData> { Sd("p", PairType, 0x3000, "struct") }, "g", false);
            Assert.False(tf.IsLinkedListNode(pairs.UserTree_));
        }
    }
}
