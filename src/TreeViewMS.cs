using System;
using System.Collections.Generic;
using System.Drawing;
using System.Reflection;
using System.Windows.Forms;

namespace TelnoNia
{
    /// <summary>
    /// Project explorer tree with multiple selection. A plain click selects one node, Ctrl+click
    /// adds or removes a node, and Shift+click selects the run of siblings from the last clicked
    /// node. The selection is kept in SelectedNodes and drawn on the highlight colour.
    /// KeyEventHandled_ is raised when Delete is pressed in the tree, before the form's own key
    /// handling sees the key; the form clears it and removes the selected sources.
    /// </summary>
    public class TreeViewMS : TreeView
    {
        public List<TreeNode> SelectedNodes = new List<TreeNode>();
        public bool KeyEventHandled_ = false;
        private TreeNode LastNode_ = null;

        public TreeViewMS()
        {
        }

        public void ClearSelectionList()
        {
            try
            {
                foreach (TreeNode tn in SelectedNodes)
                {
                    UnPaintNode(tn);
                }
                SelectedNodes.Clear();
                LastNode_ = null;
            }
            catch (Exception ex)
            {
                LogComponent.logCritical(ex, MethodBase.GetCurrentMethod().ToString());
                LogComponent.logStack(ex, "");
            }
        }

        public int GetSelectionCount()
        {
            return SelectedNodes.Count;
        }

        protected override bool ProcessCmdKey(ref Message msg, Keys keyData)
        {
            if (keyData == Keys.Delete)
            {
                KeyEventHandled_ = true;
            }
            return base.ProcessCmdKey(ref msg, keyData);
        }

        protected override void OnBeforeSelect(TreeViewCancelEventArgs e)
        {
            try
            {
                // Ctrl+click on a node already in the selection takes it out again.
                if ((ModifierKeys & Keys.Control) == Keys.Control && SelectedNodes.Contains(e.Node))
                {
                    e.Cancel = true;
                    UnPaintNode(e.Node);
                    SelectedNodes.Remove(e.Node);
                    LastNode_ = e.Node;
                }
            }
            catch (Exception ex)
            {
                LogComponent.logCritical(ex, MethodBase.GetCurrentMethod().ToString());
                LogComponent.logStack(ex, "");
            }
            base.OnBeforeSelect(e);
        }

        protected override void OnAfterSelect(TreeViewEventArgs e)
        {
            try
            {
                bool control = (ModifierKeys & Keys.Control) == Keys.Control;
                bool shift = (ModifierKeys & Keys.Shift) == Keys.Shift;

                if (control)
                {
                    if (!SelectedNodes.Contains(e.Node))
                    {
                        SelectedNodes.Add(e.Node);
                    }
                }
                else if (shift && LastNode_ != null && LastNode_.Parent == e.Node.Parent)
                {
                    // Only siblings are taken, from the last clicked node to this one.
                    int first = Math.Min(LastNode_.Index, e.Node.Index);
                    int last = Math.Max(LastNode_.Index, e.Node.Index);
                    TreeNodeCollection siblings = e.Node.Parent == null ? Nodes : e.Node.Parent.Nodes;
                    ClearPaint();
                    SelectedNodes.Clear();
                    for (int i = first; i <= last; i++)
                    {
                        SelectedNodes.Add(siblings[i]);
                    }
                }
                else
                {
                    ClearPaint();
                    SelectedNodes.Clear();
                    SelectedNodes.Add(e.Node);
                }
                if (!shift)
                {
                    LastNode_ = e.Node;
                }
                foreach (TreeNode tn in SelectedNodes)
                {
                    PaintNode(tn);
                }
            }
            catch (Exception ex)
            {
                LogComponent.logCritical(ex, MethodBase.GetCurrentMethod().ToString());
                LogComponent.logStack(ex, "");
            }
            base.OnAfterSelect(e);
        }

        private void ClearPaint()
        {
            foreach (TreeNode tn in SelectedNodes)
            {
                UnPaintNode(tn);
            }
        }

        private void PaintNode(TreeNode tn)
        {
            tn.BackColor = SystemColors.Highlight;
        }

        private void UnPaintNode(TreeNode tn)
        {
            tn.BackColor = Color.Empty;
        }
    }
}
