/*
 * Holds a binary tree of object rows and the settings that go with one tree. Tree links each node
 * to its left, right and parent nodes and carries one ObjectRow. TreeInfo is a plain bag of
 * display and data settings with no behaviour.
 */
using System;
using System.Collections.Generic;

namespace TelnoNia
{
    public class Tree
    {
        public Tree Left_;
        public Tree Right_;
        public Tree Parent_;
        public ObjectRow Data_;
        public bool IsLinkedListNode_;

        public bool IsHorizontal_;

        /// <summary>
        /// A new node is detached and empty; IsLinkedListNode_ keeps its default of false.
        /// </summary>
        public Tree()
        {
            Left_ = null;
            Right_ = null;
            Parent_ = null;
            Data_ = null;
            IsHorizontal_ = false;
        }
    }

    public class TreeInfo
    {
        public ObjectRowInfo ObjectRowInfo_;
        public FieldInfo[] StringLiteralFieldInfoHead_;
        public ObjRowPrototypes FieldTypes_;

        public List<SymbolData> SdQ_;

        public System.Drawing.SizeF Size_;
        public String TitleString_;

        public bool ShowMe_;
        public bool ShowChildren_;
        public bool DrawHeaderBar_;
        public bool Horizontal_;
        public bool ProportionalSizing_;
        public bool IsDynamic_;
        public bool IsMemoryLeak_;

        public bool IsVerticalString_;

        public MemoryViewType MemoryViewType_;
        public MemoryView ParentMemoryView_;

        public ObjForm Parent_;

        public String FontFace_;
        public int FontSize_;

        public Tree ClosestRightParent_;

        public TreeInfo() { }
    }
}
