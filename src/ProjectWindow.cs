/*
 * Drives the project tree panel: a multi-select tree docked in a single tab, with a fixed shape of
 * a root project node whose child 0 is "Source" and child 1 is "Header", each holding file nodes,
 * plus a context menu to add, remove, expand and collapse. Handlers turn clicks and selections
 * into calls on Parent_, which holds ProjectSettings_ with the file list and performs the adding,
 * removing and closing. AddText, SetText and SetNodeImage keep node text and icons in step. Most
 * methods index Nodes[0].Nodes[(int)FileTreeType], so they need the structure that NewProject
 * builds and a FileTreeType value that matches the group's position. Parent_ is not set here and
 * must be assigned before any handler that uses it runs.
 */
using System;
using System.Collections.Generic;
using System.Windows.Forms;

namespace TelnoNia
{    
    public class ProjectWindow
    {
        public Form1 Parent_;
        public TreeViewMS ProjTreeView_ = new TreeViewMS();
        public TabControlManager ProjTCM_ = new TabControlManager(false);
        public ContextMenuStrip conMenuStrip_ = new ContextMenuStrip();
        public ToolStripMenuItem tsi = new ToolStripMenuItem();
        public ToolStripItem addNewSource;
        public ToolStripItem addSource;
        public ToolStripItem removeSource;
        public ToolStripItem expandAll;
        public ToolStripItem collapseAll;
        public ImageList imgList_ = new ImageList();

        public int CurrentSourceIndex_;
        public int CurrentHeaderIndex_;
        public bool IsProjOpen_;
        public TabState ProjWinTabState_;

        public ProjectWindow()
        {
            // Creates the single tab page that the tree is docked into; TabPages[0] on the next
            // line depends on it.
            ProjTCM_.AddNewTab(false,null,true,false,false);
            ProjTCM_.ScinTab_.TabPages[0].Controls.Add(ProjTreeView_);        
            ProjTreeView_.Dock = DockStyle.Fill;
            ProjTreeView_.NodeMouseClick += new TreeNodeMouseClickEventHandler(ProjTreeView_NodeMouseClick);

            // Builds the root, Source and Header nodes before the context menu is attached.
            this.NewProject("Project");
            this.ProjTreeView_.ContextMenuStrip = this.conMenuStrip_;			
            this.addNewSource = this.ProjTreeView_.ContextMenuStrip.Items.Add("Add New Source");
            this.addSource = this.ProjTreeView_.ContextMenuStrip.Items.Add("Add Existing Source");
            this.removeSource = this.ProjTreeView_.ContextMenuStrip.Items.Add("Remove Source");
            this.expandAll = this.ProjTreeView_.ContextMenuStrip.Items.Add("Expand All");
            this.collapseAll = this.ProjTreeView_.ContextMenuStrip.Items.Add("Collapse All");
            this.expandAll.ImageScaling = ToolStripItemImageScaling.None;
            this.addNewSource.ImageScaling = ToolStripItemImageScaling.None;
            this.addSource.ImageScaling = ToolStripItemImageScaling.None;
            this.removeSource.ImageScaling = ToolStripItemImageScaling.None;
            this.addSource.Click += new EventHandler(addSource_Click);
            this.removeSource.Click += new EventHandler(removeSource_Click);
            this.addNewSource.Click += new EventHandler(addNewSource_Click);
            this.expandAll.Click += new EventHandler(expandAll_Click);
            this.collapseAll.Click += new EventHandler(collapseAll_Click);
            this.ProjTreeView_.ContextMenuStrip.ItemClicked += new ToolStripItemClickedEventHandler(conMenuStrip_ItemClicked);

            ProjTreeView_.ClearSelectionList();
        }

        /// <summary>
        /// Opens the header file dialog when the selected node is the "Header" group or a file
        /// under it. With no selection, or with the root selected (its Parent is null), it opens
        /// the source dialog. Whatever paths the dialog returns are passed to Parent_.
        /// </summary>
        void addSource_Click(object sender, EventArgs e)
        {
            List<string> pathNames = new List<string>();
            if((ProjTreeView_.SelectedNode != null)	&&
               (ProjTreeView_.SelectedNode.Parent != null))
            {
                if((ProjTreeView_.SelectedNode.Text == "Header") ||
                        (ProjTreeView_.SelectedNode.Parent.Text == "Header"))
                    pathNames = new TCOpenFileDialog(FileOpType.FILE_OPEN_HEADER).showDialog();
                else
                    pathNames = new TCOpenFileDialog(FileOpType.FILE_OPEN_SOURCE).showDialog();
            }
            else
                pathNames = new TCOpenFileDialog(FileOpType.FILE_OPEN_SOURCE).showDialog();
            this.Parent_.AddExistingSourceFilesToProject(pathNames);
            ProjTreeView_.ClearSelectionList();
        }

        void removeSource_Click(object sender, EventArgs e)
        {
            RemoveSource();
        }

        /// <summary>
        /// Uses the same selection test as addSource_Click to decide whether Parent_ creates a
        /// header or a source file.
        /// </summary>
        void addNewSource_Click(object sender, EventArgs e)
        {
            bool isHeader = false;
            if((this.ProjTreeView_.SelectedNode != null)	&&
               (this.ProjTreeView_.SelectedNode.Parent != null))
            {
                if(this.ProjTreeView_.SelectedNode.Text == "Header" ||
                    this.ProjTreeView_.SelectedNode.Parent.Text == "Header")
                    isHeader = true;
            }
            this.Parent_.AddNewSourceToProject(isHeader);
        }

        void expandAll_Click(object sender, EventArgs e)
        {
            this.ProjTreeView_.ExpandAll();
        }

        void collapseAll_Click(object sender, EventArgs e)
        {
            this.ProjTreeView_.CollapseAll();
        }

        void conMenuStrip_ItemClicked(object sender,ToolStripItemClickedEventArgs e)
        {

        }

        /// <summary>
        /// Linear scan for the clicked item's position in the strip. Returns -1 when the item isn't
        /// one of its items.
        /// </summary>
        int ContextMenuSearch(ContextMenuStrip CMS,ref ToolStripItemClickedEventArgs e)
        {
            for(int i = 0; i < CMS.Items.Count; i++)
            {
                if(e.ClickedItem == CMS.Items[i])
                    return i;
            }
            return -1;
        }

        /// <summary>
        /// Returns the index in Parent_.ProjectSettings_.Files_ of the first match, or -1. With
        /// fullName true it compares whole stored strings, so with Files_ = ["a/x.c", "b/y.c"],
        /// "b/y.c" gives 1. With fullName false it compares against Parent_.GetFileName of each
        /// entry.
        /// </summary>
        public int searchSourceList(string SelectedFile,bool fullName)
        {
            int temp = 0;
            foreach(string Str in this.Parent_.ProjectSettings_.Files_)
            {
                if(fullName == true)
                {
                    if(SelectedFile == Str)
                        return temp;
                }
                else
                {
                    if(SelectedFile == this.Parent_.GetFileName(Str))
                        return temp;
                }
                ++temp;
            }
            return -1;
        }

        private void ProjTreeView_NodeMouseDoubleClick(Object sender, TreeNodeMouseClickEventArgs e) { }
          
        /// <summary>
        /// Replaces the whole tree with one root named NewProjFile, then adds the Source and Header
        /// groups under it.
        /// </summary>
        public void NewProject(string NewProjFile)
        {
            this.ProjTreeView_.Nodes.Clear();
            this.ProjTreeView_.Nodes.Add(NewProjFile);
            NewSource(0, "");
        }

        /// <summary>
        /// Only addCase 0 does anything. Case 1 and any other value leave the tree unchanged.
        /// </summary>
        public void NewSource(int addCase, string SourceName)
        {
            switch (addCase)
            {
                case 0:
                    ProjTreeView_.Nodes[0].Nodes.Add("Source");
                    ProjTreeView_.Nodes[0].Nodes.Add("Header");
                    ProjTreeView_.Nodes[0].ImageIndex = 13;
                    ProjTreeView_.Nodes[0].SelectedImageIndex = 13;
                    // Each group starts with one empty child, so GetSourceCount returns 1 for an
                    // empty project and SetText at index 0 can fill that slot in place.
                    ProjTreeView_.Nodes[0].Nodes[0].Nodes.Add("");
                    ProjTreeView_.Nodes[0].Nodes[1].Nodes.Add("");
                    ProjTreeView_.Nodes[0].Nodes[0].ImageIndex = 18;
                    ProjTreeView_.Nodes[0].Nodes[1].ImageIndex = 19;
                    ProjTreeView_.Nodes[0].Nodes[0].SelectedImageIndex = 18;
                    ProjTreeView_.Nodes[0].Nodes[1].SelectedImageIndex = 19;
                    ProjTreeView_.Nodes[0].Nodes[0].Nodes[0].ImageIndex = 18;
                    ProjTreeView_.Nodes[0].Nodes[1].Nodes[0].ImageIndex = 19;
                    ProjTreeView_.Nodes[0].Nodes[0].Nodes[0].SelectedImageIndex = 18;
                    ProjTreeView_.Nodes[0].Nodes[1].Nodes[0].SelectedImageIndex = 19;                    
                   break;                
                case 1:
                    break;
            }
        }

        /// <summary>
        /// A right click moves the selection only when at most one node is selected, so a
        /// multi-selection survives for the context menu. A left click always selects the node and
        /// notifies Parent_.
        /// </summary>
        public void ProjTreeView_NodeMouseClick(Object sender, TreeNodeMouseClickEventArgs e)
        {
            if(e.Button == MouseButtons.Right)
            {
                if(this.ProjTreeView_.GetSelectionCount() <= 1)
                    this.ProjTreeView_.SelectedNode = e.Node;
            }
            else
            {
                ProjTreeView_.SelectedNode = e.Node;
                Parent_.TreeNodeClick();
            }
        }

        /// <summary>
        /// Renames the node at stringIdx, then re-applies the group icon to the group's last node,
        /// not to the renamed one.
        /// </summary>
        public void SetText(FileTreeType treeIdx,int stringIdx, string f)
        {
            ProjTreeView_.Nodes[0].Nodes[(int)treeIdx].Nodes[stringIdx].Text = f;
            int temp = GetSourceCount(treeIdx);
            SetNodeImage(temp, treeIdx);
        }

        /// <summary>
        /// temp is a 1-based count, so the node at temp - 1 gets the icon. Source and Header each
        /// get their own index, and any other type gets a third. A temp of 0 gives index -1, which
        /// the node collection rejects with an exception.
        /// </summary>
        public void SetNodeImage(int temp,FileTreeType treeIdx)
        {
            if(treeIdx == FileTreeType.SOURCE)
            {
                ProjTreeView_.Nodes[0].Nodes[(int)treeIdx].Nodes[temp - 1].ImageIndex = 18;
                ProjTreeView_.Nodes[0].Nodes[(int)treeIdx].Nodes[temp - 1].SelectedImageIndex = 18;
            }
            else if(treeIdx == FileTreeType.HEADER)
            {
                ProjTreeView_.Nodes[0].Nodes[(int)treeIdx].Nodes[temp - 1].ImageIndex = 19;
                ProjTreeView_.Nodes[0].Nodes[(int)treeIdx].Nodes[temp - 1].SelectedImageIndex = 19;
            }
            else
            {
                ProjTreeView_.Nodes[0].Nodes[(int)treeIdx].Nodes[temp - 1].ImageIndex = 26;
                ProjTreeView_.Nodes[0].Nodes[(int)treeIdx].Nodes[temp - 1].SelectedImageIndex = 26;
            }
        }

        public void AddText(FileTreeType treeIdx,string f)
        {
            ProjTreeView_.Nodes[0].Nodes[(int)treeIdx].Nodes.Add(f);
            // Uses the count after the add, so SetNodeImage targets the node just appended. For
            // example, a group with 3 nodes grows to 4 and node 3 gets the icon.
            int temp = ProjTreeView_.Nodes[0].Nodes[(int)treeIdx].Nodes.Count;
            SetNodeImage(temp, treeIdx);
        }

        public int GetSourceCount(FileTreeType idx)
        {
            return ProjTreeView_.Nodes[0].Nodes[(int)idx].Nodes.Count;
        }
        
        /// <summary>
        /// Gathers the selected file nodes of both groups into one list, then lets Parent_ remove
        /// them. It clears the multi-selection afterwards.
        /// </summary>
        public void RemoveSource()
        {
            int SourceCnt = GetSourceCount(FileTreeType.SOURCE);
            int HeaderCnt = GetSourceCount(FileTreeType.HEADER);
            List<TreeNode> LstNodes = new List<TreeNode>();
            FindSelectedSourceTreeNodes(ref LstNodes, FileTreeType.SOURCE, SourceCnt);
            FindSelectedSourceTreeNodes(ref LstNodes, FileTreeType.HEADER, HeaderCnt);            
            this.Parent_.RemoveSource(ref LstNodes);
            ProjTreeView_.ClearSelectionList();
        }

        /// <summary>
        /// Adds every file node in the group that is in the multi-selection. The fallback runs only
        /// while the shared list is still empty, so on the Header call it is skipped if the Source
        /// call already found nodes.
        /// </summary>
        public void FindSelectedSourceTreeNodes(ref List<TreeNode> LstNodes,FileTreeType ftt, int count)
        {
            for(int i = 0; i < count;i++)
            {
                int Idx = ProjTreeView_.SelectedNodes.IndexOf(ProjTreeView_.Nodes[0].Nodes[(int)ftt].Nodes[i], 0);
                if(Idx != -1) //sourceNode is being selected from tree
                    LstNodes.Add(ProjTreeView_.Nodes[0].Nodes[(int)ftt].Nodes[i]);                                                               
            }
            if(LstNodes.Count == 0 && ProjTreeView_.SelectedNode != null)
            {
                //not including header/source selection in project.prj and main.cs
                string[] extensionChecks = ProjTreeView_.SelectedNode.Text.Split('.');
                // Only a name with exactly one dot and an extension of c or h qualifies. "main.c"
                // splits to ["main","c"] and is added, while "project.prj" or "a.b.c" is not.
                if(extensionChecks.Length == 2)
                {
                    if((extensionChecks[1] == "c") || (extensionChecks[1] == "h"))
                        LstNodes.Add(ProjTreeView_.SelectedNode);
                }                
            }
        }

        /// <summary>
        /// Parent_ closes the project first. The tree is then reset to the empty layout, with each
        /// group holding a single blank placeholder and the root renamed "Project", and IsProjOpen_
        /// is cleared.
        /// </summary>
        public void CloseCurrentProject()
        {
            this.Parent_.CloseCurrentProject();            
            ProjTreeView_.Nodes[0].Nodes[0].Nodes.Clear();
            ProjTreeView_.Nodes[0].Nodes[1].Nodes.Clear();
            ProjTreeView_.Nodes[0].Nodes[0].Nodes.Add("");
            ProjTreeView_.Nodes[0].Nodes[1].Nodes.Add("");
            ProjTreeView_.Nodes[0].Text = "Project";
            ProjTreeView_.CollapseAll();
            IsProjOpen_ = false;
        }
    }
}
