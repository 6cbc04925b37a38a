/*
 * Runs ctags.exe from the application directory over C headers and sources, and turns its
 * line-oriented tag output into WinForms TreeView trees used to look up names, members, files and
 * line numbers. The parseCTags overloads fill xView with global tags (unscoped names at the root,
 * scoped entries nested under the root named by their scope) and the dictIntelli name map, and
 * collect typeref entries in refList. processReferences then copies the members of each referenced
 * type under the nodes that use it. The parseLocal overloads fill xLocalView with local and
 * variable tags, attaching the members of each variable's type as found in xView, so they must run
 * after the global parse. The lookup methods then search one or both trees, with '.' as the path
 * separator.
 */
namespace TelnoNia.Intellisense

{
    using System;
    using System.Collections.Generic;
    using System.Text;
    using System.Diagnostics;
    using System.Windows.Forms;
    using System.IO;
    using System.Security.Cryptography;
    using TelnoNia;
    using CdeclUtil;
    using Microsoft.Win32;

    /// <summary>
    /// Holds one parsed tag: its name, source file, declaration text, kind, line number and
    /// reference fields, plus a TreeView and a child list of its own. parseLine and parseLocalLine
    /// fill one per output line and store it in a tree node's Tag, which the lookup methods cast
    /// back.
    /// </summary>
    public class IntelliData
    {

        String intelliName;
        String fileName;
        String declaration;
        String type;
        /// <summary>
        /// Second-to-last colon-separated part of the fifth tab field, set by parseLine together
        /// with PathRef and Reference.
        /// </summary>
        String path;
        String entireDef;
        /// <summary>
        /// Set by parseLocalLine to the second space-separated word of the declaration, used as the
        /// type name to look up in xView.
        /// </summary>
        String definition;
        /// <summary>
        /// Taken from the fifth tab field of the tag line when present; parseLine may overwrite it
        /// with the last colon-separated part of that field.
        /// </summary>
        String reference;
        /// <summary>
        /// First colon-separated part of the fifth field, set only for entries kept in refList.
        /// </summary>
        private String pathref;

        /// <summary>
        /// Parsed from the line:N field; stays 0 when none is read.
        /// </summary>
        private int lineNumber;
        /// <summary>
        /// Each instance owns a separate TreeView, managed through clearTree, addTreeNode and the
        /// TreeViewData property.
        /// </summary>
        private TreeView treeViewData = new TreeView();

        /// <summary>
        /// Result of Cdecl.runCDecl for the declaration or definition text.
        /// </summary>
        private string cDecl;


        /// <summary>
        /// Child entries; processFile appends a struct's members here, while parseLine and
        /// parseLocalLine set it to an empty list.
        /// </summary>
        List<IntelliData> sList;


        public void clearTree()
        {
            treeViewData.Nodes.Clear();
        }
        public void addTreeNode(String node)
        {
            treeViewData.Nodes.Add(node);
        }
        public String CDecl
        {
            get { return cDecl; }
            set { cDecl = value; }
        }
        public String Definition
        {
            get { return definition; }
            set { definition = value; }
        }
        public int LineNumber
        {
            get { return lineNumber; }
            set { lineNumber = value; }
        }
        public String Reference
        {
            get { return reference; }
            set { reference = value; }
        }
        public String PathRef
        {
            get { return pathref; }
            set { pathref = value; }
        }

        public String IntelliName
        {
            get { return intelliName; }
            set { intelliName = value; }
        }
        public String FileName
        {
            get { return fileName; }
            set { fileName = value; }
        }

        public String Declaration
        {
            get { return declaration; }
            set { declaration = value; }
        }

        public String Type
        {
            get { return type; }
            set { type = value; }
        }
        public String Path
        {
            get { return path; }
            set { path = value; }
        }
        public String EntireDef
        {
            get { return entireDef; }
            set { entireDef = value; }
        }
        public List<IntelliData> SList
        {
            get { return sList; }
            set { sList = value; }
        }
        public TreeView TreeViewData
        {
            get { return this.treeViewData; }
            set { treeViewData = value; }
        }

        /// <summary>
        /// Same value as the LineNumber getter.
        /// </summary>
        public int returnLineNumber()
        {
            return lineNumber;
        }
    }




    /// <summary>
    /// Drives ctags and holds the parsed results. Global tags go into xView and dictIntelli, local
    /// ones into xLocalView. Each parse call blocks until the child process exits and its
    /// redirected output has been handled.
    /// </summary>
    public class IntelliSense
    {

        /// <summary>
        /// Name-to-entry map filled by parseLine. A later tag with the same name replaces the
        /// earlier one, so of two functions both named init, only the last one parsed stays.
        /// </summary>
        private Dictionary<string, IntelliData> dictIntelli = new Dictionary<string, IntelliData>();
        public List<IntelliData> lStructure = new List<IntelliData>();
        public IntelliData oStructure = new IntelliData();

        /// <summary>
        /// Tree of global tags: root nodes are unscoped names, and their children are entries whose
        /// scope names that root node.
        /// </summary>
        public TreeView xView = new TreeView();
        /// <summary>
        /// Tree of local variables, one root node per local tag, so a duplicate name gives several
        /// roots.
        /// </summary>
        public TreeView xLocalView = new TreeView();
        /// <summary>
        /// Collects the lines passed to appendLineE.
        /// </summary>
        public StringBuilder emLines;
        /// <summary>
        /// Directory whose *.h and *.c files the parameterless parse methods scan; a relative path
        /// resolves against the process working directory.
        /// </summary>
        String sourcePath = "files";
        /// <summary>
        /// Directory expected to hold ctags.exe; it is also passed to Cdecl.
        /// </summary>
        String currentDir = System.IO.Directory.GetCurrentDirectory();

        /// <summary>
        /// Entries whose fifth field has more than three colon-separated parts, kept for
        /// processReferences.
        /// </summary>
        List<IntelliData> refList = new List<IntelliData>();

        CdeclUtil.Cdecl intellCDecl;

        public Dictionary<string, IntelliData> DictIntelli
        {
            get { return dictIntelli; }
            set { dictIntelli = value; }
        }

        /// <summary>
        /// Uses the process working directory both to find ctags.exe and for Cdecl. Both views use
        /// '.', so the FullPath of member x under root foo reads foo.x, the form findNodeInTree
        /// compares against.
        /// </summary>
        public IntelliSense()
        {
            xView.PathSeparator = ".";
            xLocalView.PathSeparator = ".";
            oStructure.Type = "Function";
            oStructure.SList = new List<IntelliData>();
            emLines = new StringBuilder();
            currentDir = System.IO.Directory.GetCurrentDirectory();
            intellCDecl = new CdeclUtil.Cdecl(currentDir);
        }
        /// <summary>
        /// sPath becomes the scan directory for the parameterless parses, and appPath the directory
        /// of ctags.exe and Cdecl.
        /// </summary>
        public IntelliSense(String sPath, String appPath)
        {
            xView.PathSeparator = ".";
            xLocalView.PathSeparator = ".";
            oStructure.Type = "Function";
            oStructure.SList = new List<IntelliData>();
            emLines = new StringBuilder();
            sourcePath = sPath;
            currentDir = appPath;
            intellCDecl = new CdeclUtil.Cdecl(appPath);
        }
        /// <summary>
        /// Updates Cdecl as well, so ctags lookup and Cdecl both use sPath.
        /// </summary>
        public void setCurrentDirectory(string sPath)
        {
            currentDir = sPath;
            intellCDecl.setPath(sPath);
        }

        public void setSourcePath(string sPath)
        {
            sourcePath = sPath;
        }

        /// <summary>
        /// Runs ctags over the given files, asking only for local and variable kinds with line
        /// numbers, written to standard output. Each output and error line goes to parseLocalLine,
        /// which adds a root node to xLocalView. WaitForExit without a timeout also waits for the
        /// asynchronous readers to reach end of stream, so xLocalView is complete when the call
        /// returns. An empty list passes no file names to ctags.
        /// </summary>
        public void parseLocal(List<string> fileList)
        {
            StringBuilder sFileList = new StringBuilder();
            foreach (String fName in fileList)
            {
                // Each name is quoted, so ctags gets it whole, with its spaces and '\'.
                sFileList.Append(" \"" + fName + "\"");
            }

            {
                Process pProcess = new Process();

                string strCmdText;
                strCmdText = currentDir + "\\ctags.exe";

                string strArguments;
                // -f- sends tags to standard output, --fields=+n adds the line:N field that
                // parseLocalLine reads, and --sort=no keeps source order.
                strArguments = @"--sort=no --c-kinds=+lv-cdefgmnpstux --fields=+n -f- " + sFileList + "";

                pProcess.StartInfo.FileName = strCmdText;
                pProcess.StartInfo.RedirectStandardOutput = true;
                pProcess.StartInfo.RedirectStandardError = true;
                pProcess.EnableRaisingEvents = true;
                pProcess.StartInfo.CreateNoWindow = true;
                pProcess.StartInfo.Arguments = strArguments;
                pProcess.StartInfo.UseShellExecute = false;
                // Standard error is routed to the same parser; lines it cannot split throw inside
                // parseLocalLine and are only written to the console.
                pProcess.OutputDataReceived += new DataReceivedEventHandler(pProcess_OutputDataLocalReceived);
                pProcess.ErrorDataReceived += new DataReceivedEventHandler(pProcess_OutputDataLocalReceived);

                pProcess.Start();
                // Reading can start only after Start; calling BeginOutputReadLine before it
                // throws.
                pProcess.BeginErrorReadLine();
                pProcess.BeginOutputReadLine();
                pProcess.WaitForExit();
            }

        }

        /// <summary>
        /// Same run as parseLocal(List) but over sourcePath\*.h and sourcePath\*.c, each pattern
        /// quoted so that a path with spaces stays one argument.
        /// </summary>
        public void parseLocal()
        {
            Process pProcess = new Process();

            string strCmdText;
            strCmdText = currentDir + "\\ctags.exe";

            string strArguments;
            strArguments = @"--sort=no --c-kinds=+lv-cdefgmnpstux --fields=+n -f- " + "\"" + sourcePath + "\\*.h\" " + "\"" + sourcePath + "\\*.c\"";

            pProcess.StartInfo.FileName = strCmdText;
            pProcess.StartInfo.RedirectStandardOutput = true;
            pProcess.StartInfo.RedirectStandardError = true;
            pProcess.EnableRaisingEvents = true;
            pProcess.StartInfo.CreateNoWindow = true;
            pProcess.StartInfo.Arguments = strArguments;
            pProcess.StartInfo.UseShellExecute = false;
            pProcess.OutputDataReceived += new DataReceivedEventHandler(pProcess_OutputDataLocalReceived);
            pProcess.ErrorDataReceived += new DataReceivedEventHandler(pProcess_OutputDataLocalReceived);

            pProcess.Start();
            pProcess.BeginErrorReadLine();
            pProcess.BeginOutputReadLine();
            pProcess.WaitForExit();

        }

        /// <summary>
        /// Runs ctags in etags mode (-e) on *.h and *.c, resolved against the working directory the
        /// child inherits rather than sourcePath. Lines go to parseLine, which reads tab-separated
        /// fields; a line lacking the fields it indexes makes it throw, and its empty catch drops
        /// that line.
        /// </summary>
        public void parseETags()
        {
            Process pProcess = new Process();

            string strCmdText;
            strCmdText = currentDir + "\\ctags.exe";

            string strArguments;
            strArguments = @"-e --sort=no --c-kinds=-lv --fields=+n -f- *.h *.c";


            pProcess.StartInfo.FileName = strCmdText;
            pProcess.StartInfo.RedirectStandardOutput = true;
            pProcess.StartInfo.RedirectStandardError = true;
            pProcess.EnableRaisingEvents = true;
            pProcess.StartInfo.CreateNoWindow = true;
            pProcess.StartInfo.Arguments = strArguments;
            pProcess.StartInfo.UseShellExecute = false;
            pProcess.OutputDataReceived += new DataReceivedEventHandler(pProcess_OutputDataReceived);
            pProcess.ErrorDataReceived += new DataReceivedEventHandler(pProcess_OutputDataReceived);

            pProcess.Start();
            pProcess.BeginErrorReadLine();
            pProcess.BeginOutputReadLine();
            pProcess.WaitForExit();


        }

        /// <summary>
        /// Runs ctags over the given files without the local and variable kinds or kinds c, e, g
        /// and n, and sends every line to parseLine, which fills xView, dictIntelli and refList.
        /// Returns the path of ctags.exe, not the tag output. Must run before processReferences and
        /// the parseLocal overloads, which look types up in xView.
        /// </summary>
        public String parseCTags(List<string> fileList)
        {
            StringBuilder sFileList = new StringBuilder();
            foreach (String fName in fileList)
            {
                sFileList.Append(" \"" + fName + "\"");
            }

            {
                Process pProcess = new Process();

                string strCmdText;
                strCmdText = currentDir + "\\ctags.exe";

                string strArguments;
                strArguments = @"--sort=no --c-kinds=-lvcegn --fields=+n -f- " + sFileList + "";

                pProcess.StartInfo.FileName = strCmdText;
                pProcess.StartInfo.RedirectStandardOutput = true;
                pProcess.StartInfo.RedirectStandardError = true;
                pProcess.EnableRaisingEvents = true;
                pProcess.StartInfo.CreateNoWindow = true;
                pProcess.StartInfo.Arguments = strArguments;
                pProcess.StartInfo.UseShellExecute = false;
                pProcess.OutputDataReceived += new DataReceivedEventHandler(pProcess_OutputDataReceived);
                pProcess.ErrorDataReceived += new DataReceivedEventHandler(pProcess_OutputDataReceived);

                pProcess.Start();
                pProcess.BeginErrorReadLine();
                pProcess.BeginOutputReadLine();
                pProcess.WaitForExit();

                return strCmdText;
            }
        }
        /// <summary>
        /// Same as parseCTags(List), but over the quoted sourcePath\*.h and sourcePath\*.c
        /// patterns.
        /// </summary>
        public String parseCTags()
        {
            Process pProcess = new Process();

            string strCmdText;
            strCmdText = currentDir + "\\ctags.exe";

            string strArguments;
            strArguments = @"--sort=no --c-kinds=-lvcegn --fields=+n -f- " + "\"" + sourcePath + "\\*.h\" " + "\"" + sourcePath + "\\*.c\"";

            pProcess.StartInfo.FileName = strCmdText;
            pProcess.StartInfo.RedirectStandardOutput = true;
            pProcess.StartInfo.RedirectStandardError = true;
            pProcess.EnableRaisingEvents = true;
            pProcess.StartInfo.CreateNoWindow = true;
            pProcess.StartInfo.Arguments = strArguments;
            pProcess.StartInfo.UseShellExecute = false;
            pProcess.OutputDataReceived += new DataReceivedEventHandler(pProcess_OutputDataReceived);
            pProcess.ErrorDataReceived += new DataReceivedEventHandler(pProcess_OutputDataReceived);

            pProcess.Start();
            pProcess.BeginErrorReadLine();
            pProcess.BeginOutputReadLine();
            pProcess.WaitForExit();

            return strCmdText;

        }
        private void appendLineE(String sLine)
        {
            emLines.AppendLine(sLine);

        }


        /// <summary>
        /// Compares the Text of xView's root nodes only, so a scope is found only if its tag was
        /// added at top level earlier in the output; with --sort=no, a member listed before its
        /// parent finds none. Returns the first match or null.
        /// </summary>
        private TreeNode searchNode(string text)
        {
            TreeNode result = null;
            foreach (TreeNode node in xView.Nodes)
            {
                if (node.Text == text)
                {
                    result = node;
                    break;
                }
            }
            return result;
        }



        /// <summary>
        /// Copies two levels: each child of one, together with its own direct children, by Text
        /// only. Grandchildren, Name and Tag are not copied, so the copies cannot be found by key
        /// with Nodes.Find.
        /// </summary>
        public void Copy(TreeNode one, TreeNode two)
        {
            TreeNode subNode;
            foreach (TreeNode node in one.Nodes)
            {
                subNode = new TreeNode(node.Text);
                CopyChilds(subNode, node);
                two.Nodes.Add(subNode);
            }
        }

        /// <summary>
        /// Adds a Text-only copy of each direct child of willCopied under parent; deeper levels are
        /// not visited.
        /// </summary>
        public void CopyChilds(TreeNode parent, TreeNode willCopied)
        {
            TreeNode subNode;
            foreach (TreeNode node in willCopied.Nodes)
            {
                subNode = new TreeNode(node.Text);
                parent.Nodes.Add(subNode);
            }
        }

        /// <summary>
        /// Copies Nodes with its children from one node to another
        /// </summary>
        /// <param name="searchNode">Search Node</param>
        /// <param name="newParentNode">Destination Node</param>
        private void CopyChildNodes(TreeNode searchNode, TreeNode newParentNode)
        {
            foreach (TreeNode node in searchNode.Nodes)
            {
                TreeNode newNode = new TreeNode(node.Text);
                newParentNode.Nodes.Add(newNode);
                // The recursion copies every level, unlike CopyChilds, which stops after one; as
                // there, only Text is copied.
                CopyChildNodes(node, newNode);
            }
        }

        /// <summary>
        /// Must run after parseCTags has filled xView and refList. For each entry, every node at
        /// any depth whose Name equals its IntelliName receives a clone of each child of the first
        /// node named by its Reference. For example, entry p with Reference node_t, where node_t
        /// has children next and val: each node named p gains clones of next and val, with their
        /// subtrees. Entries are handled in refList order, so a type that gains members from a
        /// later entry passes on only the members it had at its turn.
        /// </summary>
        public void processReferences()
        {
            try
            {
                foreach (IntelliData check in refList)
                {
                    String filePath = check.Path + ":" + check.IntelliName;
                    TreeNode[] nodes = xView.Nodes.Find(check.IntelliName, true);
                    // An entry whose name or referenced type is not in the tree is skipped, and
                    // the later entries are still processed.
                    if (nodes.Length == 0)
                        continue;
                    TreeNode currentNode = nodes[0];

                    TreeNode[] bNodes = xView.Nodes.Find(check.Reference, true);
                    if (bNodes.Length == 0)
                        continue;
                    TreeNode bNode = bNodes[0];
                    TreeNode subNode1 = bNode;

                    foreach (TreeNode reader in subNode1.Nodes)
                    {
                        foreach (TreeNode someNode in nodes)
                        {
                            // Each parent gets a clone of its own.
                            TreeNode writerNode1 = (TreeNode)reader.Clone();
                            someNode.Nodes.Add(writerNode1);

                        }
                    }
                }
            }
            catch (Exception exc)
            {
                // Any exception is written to the console and ends the loop, so the remaining
                // entries are not processed.
                Console.WriteLine(exc.ToString());
            }
        }

        /// <summary>
        /// Parses one ctags line: name, tab, file, tab, /^pattern$/;" and then tab-separated kind,
        /// line:N and optional fields. The kind is read and then replaced by Variable, so
        /// findNodeFunction never matches a local. A line without /^ or the closing $/;" throws on
        /// indexing and is only written to the console.
        /// </summary>
        private void parseLocalLine(String sLine)
        {
            IntelliData xStructure = new IntelliData();
            xStructure.SList = new List<IntelliData>();
            try
            {
                // Example: count\tmain.c\t/^    struct node count;$/;"\tl\tline:12 splits into
                // count\tmain.c\t and the rest. The rest splits into the pattern and \tl\tline:12,
                // giving typeSplit '', l, line:12.
                string[] sSplitLine = sLine.Split(new String[] { @"/^" }, StringSplitOptions.RemoveEmptyEntries);
                string[] sEndLine = sSplitLine[1].Split(new String[] { @"$/;""" }, StringSplitOptions.RemoveEmptyEntries);
                string[] sName = sSplitLine[0].Split(new char[] { '\t' });
                xStructure.IntelliName = sName[0];
                xStructure.FileName = sName[1];
                xStructure.Declaration = sEndLine[0];
                // typeSplit[0] is the empty text before the first tab, so the kind is at index 1
                // and line:N at index 2.
                string[] typeSplit = sEndLine[1].Split(new char[] { '\t' });
                if (typeSplit.Length > 4)
                {
                    xStructure.Reference = typeSplit[4];
                }
                xStructure.Type = typeSplit[1];
                string[] lineSplit = typeSplit[2].Split(new char[] { ':' });
                // Takes N from line:N, so line:12 gives 12.
                xStructure.LineNumber = Convert.ToInt32(lineSplit[1]);

                xStructure.Type = "Variable";

                // Splits on spaces only. In the example, '    struct node count;' gives struct,
                // node and count;, so Definition becomes node. Tabs are not separators, so int\tx;
                // is one word and no Definition is set.
                String[] sLineSplit = xStructure.Declaration.Split(new String[] { " " }, StringSplitOptions.RemoveEmptyEntries);



                {

                    // With fewer than two words, Definition stays null and no CDecl is computed.
                    if (sLineSplit.Length >= 2)
                    {
                        xStructure.Definition = sLineSplit[1];

                        xStructure.CDecl = CdeclUtil.Cdecl.runCDecl(CdeclUtil.Cdecl.Type.explain, xStructure.Definition);
                    }
                    TreeNode newNode = new TreeNode();
                    newNode.Text = xStructure.IntelliName;
                    newNode.Name = xStructure.IntelliName;
                    newNode.Tag = xStructure;
                    // Added with both key and text set to the name, so findNodes and Nodes.Find
                    // locate it by key.
                    TreeNode pathNode = xLocalView.Nodes.Add(xStructure.IntelliName, xStructure.IntelliName);
                    pathNode.Tag = xStructure;

                    if (sLineSplit.Length > 0)
                    {
                        // Looks the type name up anywhere in xView, so the global parse must have
                        // run first.
                        TreeNode[] FoundNodes = findNodes(xStructure.Definition, xView);
                        if (FoundNodes.Length >= 1)
                        {
                            TreeNode currentNode = FoundNodes[0];

                            TreeNode subNode = currentNode;
                            // Clones the members of the first matching type node under the local
                            // node once, so the local shows the members of its type.
                            foreach (TreeNode reader in subNode.Nodes)
                            {
                                TreeNode writerNode = (TreeNode)reader.Clone();
                                pathNode.Nodes.Add(writerNode);
                            }
                        }


                    }

                }


            }
            catch (Exception exc)
            {
                Console.WriteLine(exc.ToString());
            }
        }
        /// <summary>
        /// True when any node at any depth of searchView has the Name keyNode.
        /// </summary>
        public bool isNodePresent(String keyNode, TreeView searchView)
        {
            bool sw = false;

            TreeNode[] foundNode;
            foundNode = searchView.Nodes.Find(keyNode, true);

            if (foundNode.Length == 0)
            {
                return sw;
            }
            else
            {
                return true;
            }
        }
        /// <summary>
        /// Returns every node at any depth whose Name is keyNode, or an empty array when there is
        /// none.
        /// </summary>
        public TreeNode[] findNodes(String keyNode, TreeView searchView)
        {

            TreeNode[] foundNode;
            foundNode = searchView.Nodes.Find(keyNode, true);
            return foundNode;

        }
        /// <summary>
        /// Builds one SelectionPair per matching node from the IntelliData in its Tag. Each match
        /// must carry one, as the nodes made by parseLine and parseLocalLine do. LineContents_
        /// receives the name, not the source line.
        /// </summary>
        public List<SelectionPair> findMultipleLocalPairs(String keyNode, TreeView searchView)
        {
            IntelliData tag = null;

            List<SelectionPair> lStrings = new List<SelectionPair>();
            TreeNode[] foundNode;

            foundNode = findNodes(keyNode, searchView);

            foreach (TreeNode dirList in foundNode)
            {
                tag = (IntelliData)dirList.Tag;
                SelectionPair sPair = new SelectionPair();
                sPair.LineNumber_ = (tag.LineNumber);
                sPair.FileName_ = tag.FileName;
                sPair.StringToFind_ = tag.IntelliName;
                sPair.LineContents_ = tag.IntelliName; 
                lStrings.Add(sPair);

            }
            return lStrings;

        }
        /// <summary>
        /// Formats each match as Name: x Line: n File: f, for example Name: count Line: 12 File:
        /// main.c.
        /// </summary>
        public List<String> findMultipleLocalStrings(String keyNode, TreeView searchView)
        {
            IntelliData tag = null;
            List<String> lStrings = new List<String>();
            TreeNode[] foundNode;

            foundNode = findNodes(keyNode, searchView);

            foreach (TreeNode dirList in foundNode)
            {
                tag = (IntelliData)dirList.Tag;
                lStrings.Add("Name: " + tag.IntelliName + " Line: " + tag.LineNumber + " File: " + tag.FileName);

            }
            return lStrings;

        }


        /// <summary>
        /// Returns the FileName of the first match, or null when nothing matches.
        /// </summary>
        public String getFileName(String name, TreeView searchView)
        {

            TreeNode[] foundNode;
            foundNode = findNodes(name, searchView);

            foreach (TreeNode tNode in foundNode)
            {
                IntelliData tag = (IntelliData)tNode.Tag;
                return tag.FileName;
            }
            return null;

        }
        /// <summary>
        /// Returns the Declaration of the first match, or null.
        /// </summary>
        public String getFunctionDefinition(String name, TreeView searchView)
        {

            TreeNode[] foundNode;
            foundNode = findNodes(name, searchView);

            foreach (TreeNode tNode in foundNode)
            {
                IntelliData tag = (IntelliData)tNode.Tag;
                return tag.Declaration;
            }
            return null;

        }
        /// <summary>
        /// Returns the line number of the first match, or 0 when nothing matches; this cannot be
        /// told apart from a tag whose line was never read.
        /// </summary>
        public int getLineNumber(String name, TreeView searchView)
        {

            TreeNode[] foundNode;
            foundNode = findNodes(name, searchView);

            foreach (TreeNode tNode in foundNode)
            {
                IntelliData tag = (IntelliData)tNode.Tag;
                return tag.LineNumber;
            }
            return 0;

        }

        /// <summary>
        /// Depth-first search that compares each node's FullPath, built with the view's '.'
        /// separator, to path, for example foo.x. findNode is left as passed when nothing matches,
        /// so callers should pass null and test it afterwards.
        /// </summary>
        public void findNodeInTree(ref TreeNode findNode, String path, TreeNodeCollection treeNodes)
        {
            foreach (TreeNode node in treeNodes)
            {
                if (node.FullPath == path)
                {
                    findNode = node;
                    break;
                }
                if (node.Nodes.Count > 0)
                {
                    findNodeInTree(ref findNode, path, node.Nodes);
                }
            }
        }
        /// <summary>
        /// Searches each collection in order with the same FullPath test, descending through
        /// findNodeInTree.
        /// </summary>
        public void findNodeInTrees(ref TreeNode findNode, String path, TreeNodeCollection[] treeNodes)
        {
            for (int i = 0; i < treeNodes.Length; i++)
            {
                TreeNodeCollection tColl = treeNodes[i];

                for (int j = 0; j < tColl.Count; j++)
                {
                    if (tColl[j].FullPath == path)
                    {
                        findNode = tColl[j];
                        break;
                    }
                    if (tColl[j].Nodes.Count > 0)
                    {
                        findNodeInTree(ref findNode, path, tColl[j].Nodes);
                    }

                }
            }
        }
        /// <summary>
        /// Searches xView first, then xLocalView.
        /// </summary>
        public void findNodeInTrees(ref TreeNode findNode, String path)
        {
            TreeNodeCollection[] tColl = new TreeNodeCollection[2];
            tColl[0] = this.xView.Nodes;
            tColl[1] = this.xLocalView.Nodes;
            findNodeInTrees(ref findNode, path, tColl);
        }

        /// <summary>
        /// Returns the declaration when the node at path has a Tag of kind f. Returns null when the
        /// node is not found, has no Tag or is of any other kind. Locals never match, because
        /// parseLocalLine sets their Type to Variable.
        /// </summary>
        public String findNodeFunction(ref TreeNode findNode, String path)
        {
            TreeNodeCollection[] tColl = new TreeNodeCollection[2];
            tColl[0] = this.xView.Nodes;
            tColl[1] = this.xLocalView.Nodes;
            findNodeInTrees(ref findNode, path, tColl);
            IntelliData tag = null;
            if (findNode != null)
            {
                tag = (IntelliData)findNode.Tag;

                if (tag == null)
                {
                    return null;
                }
                if (tag.Type == "f")
                {
                    String sCompleteFunction = tag.Declaration;
                    return sCompleteFunction;
                }
                else
                {
                    return null;
                }
            }
            return null;
        }
        /// <summary>
        /// Same as the other overload but over the caller's collections; treeCollect is only read.
        /// </summary>
        public String findNodeFunction(ref TreeNode findNode, ref TreeNodeCollection[] treeCollect, String path)
        {

            findNodeInTrees(ref findNode, path, treeCollect);
            IntelliData tag = null;
            if (findNode != null)
            {
                tag = (IntelliData)findNode.Tag;

                if (tag == null)
                {
                    return null;
                }
                if (tag.Type == "f")
                {
                    String sCompleteFunction = tag.Declaration;
                    return sCompleteFunction;
                }
                else
                {
                    return null;
                }
            }
            return null;
        }
        /// <summary>
        /// Returns the declaration when the Type of the node at path equals type, such as s for
        /// kinds from parseLine or Variable for locals. The found node must have a Tag.
        /// </summary>
        public String findNodeType(ref TreeNode findNode, String path, String type)
        {
            TreeNodeCollection[] tColl = new TreeNodeCollection[2];
            tColl[0] = this.xView.Nodes;
            tColl[1] = this.xLocalView.Nodes;
            findNodeInTrees(ref findNode, path, tColl);
            IntelliData tag = null;
            if (findNode != null)
            {
                tag = (IntelliData)findNode.Tag;

                if (tag.Type == type)
                {
                    String sCompleteFunction = tag.Declaration;
                    return sCompleteFunction;
                }
                else
                {
                    return null;
                }
            }
            return null;
        }

        /// <summary>
        /// Appends the Name of each direct child followed by delim, so children a and b with ','
        /// give a,b, with a trailing comma. No children give an empty string.
        /// </summary>
        public String returnNodeString(TreeNode sNode, String delim)
        {
            StringBuilder sb = new StringBuilder();
            foreach (TreeNode n in sNode.Nodes)
            {
                sb.Append(n.Name.ToString() + delim);
            }
            return sb.ToString();
        }


        /// <summary>
        /// Parses one ctags output line into an IntelliData and places it in xView. The number of
        /// tab fields after the pattern decides where it goes: three add a root node; four add a
        /// root when the scope field is file:, and otherwise a child under the root named by the
        /// last colon part of the scope; five or six do the same scoped placement and may record a
        /// typeref. More than six add no node. Every entry with a pattern goes to dictIntelli, even
        /// when its parent was not found. Any exception drops the line silently.
        /// </summary>
        private void parseLine(String sLine)
        {


            IntelliData xStructure = new IntelliData();
            xStructure.SList = new List<IntelliData>();
            try
            {
                string[] sSplitLine = sLine.Split(new String[] { @"/^" }, StringSplitOptions.RemoveEmptyEntries);

                if (sSplitLine.Length > 1)
                {
                    string[] sEndLine = sSplitLine[1].Split(new String[] { @"$/;""" }, StringSplitOptions.RemoveEmptyEntries);
                    string[] sName = sSplitLine[0].Split(new char[] { '\t' });
                    xStructure.IntelliName = sName[0];
                    xStructure.FileName = sName[1];
                    // Trims braces, spaces and tabs from both ends, so '    int f(void) {' becomes
                    // 'int f(void)' before it goes to Cdecl.
                    xStructure.Declaration = sEndLine[0].Trim(new Char[] { '{', '}', ' ', '\t' });

                    xStructure.CDecl = CdeclUtil.Cdecl.runCDecl(CdeclUtil.Cdecl.Type.explain, xStructure.Declaration);
                    string[] typeSplit = sEndLine[1].Split(new char[] { '\t' });
                    if (typeSplit.Length > 4)
                    {
                        xStructure.Reference = typeSplit[4];

                    }

                    // Counts the fields after the pattern, including the empty one before the
                    // first tab, so kind and line:N alone give 3.
                    int nParts = typeSplit.Length;


                    xStructure.Type = typeSplit[1];

                    string[] lineSplit = typeSplit[2].Split(new char[] { ':' });
                    xStructure.LineNumber = Convert.ToInt32(lineSplit[1]);





                    switch (nParts)
                    {
                        case 3:


                            TreeNode newNode = new TreeNode();
                            newNode.Text = xStructure.IntelliName;
                            newNode.Name = xStructure.IntelliName;
                            newNode.Tag = xStructure;

                            xView.Nodes.Add(newNode);
                            break;
                        case 4:
                            if (typeSplit[3] == "file:")
                            {
                                newNode = new TreeNode();
                                newNode.Tag = xStructure;
                                newNode.Text = xStructure.IntelliName;
                                newNode.Name = xStructure.IntelliName;

                                xView.Nodes.Add(newNode);

                            }
                            else
                            {

                                // Example: scope struct:node gives node, and struct:outer::inner
                                // gives inner, the last part after splitting on each colon.
                                string[] splitPath = typeSplit[3].Split(new char[] { ':' });
                                TreeNode foundNode = searchNode(splitPath[splitPath.Length - 1]);

                                if (foundNode != null)
                                {
                                    TreeNode tNode = new TreeNode();
                                    tNode.Text = xStructure.IntelliName;
                                    tNode.Tag = xStructure;
                                    tNode.Name = xStructure.IntelliName;
                                    foundNode.Nodes.Add(tNode);
                                }
                            }
                            break;
                        case 5:
                        case 6:
                            string[] xArr = typeSplit[3].Split(new char[] { ':' });
                            TreeNode fNode = searchNode(xArr[xArr.Length - 1]);

                            if (fNode != null)
                            {
                                TreeNode tNode = new TreeNode();
                                tNode.Text = xStructure.IntelliName;
                                tNode.Tag = xStructure;
                                tNode.Name = xStructure.IntelliName;
                                fNode.Nodes.Add(tNode);
                            }
                            String[] reference = { ":" };
                            // Example: typeref:struct:a::b splits, with empty parts dropped, into
                            // typeref, struct, a and b, giving PathRef typeref, Path a and
                            // Reference b. Three parts or fewer leave the entry out of refList and
                            // keep Reference as the whole fifth field.
                            String[] refSplit = typeSplit[4].Split(reference, StringSplitOptions.RemoveEmptyEntries);
                            if (refSplit.Length > 3)
                            {
                                xStructure.Path = refSplit[refSplit.Length - 2];
                                xStructure.Reference = refSplit[refSplit.Length - 1];
                                xStructure.PathRef = refSplit[0];
                                refList.Add(xStructure);
                            }


                            break;


                    }
                    // Runs in every case, including when no node was added.
                    addDictionary(xStructure);

                }
                else
                {
                    // Lines without /^ are read as plain tab fields: name, file, field 3 as the
                    // type and the last colon part of field 4 as the line number. They become root
                    // nodes but are not put in dictIntelli.
                    string[] ssName = sLine.Split(new char[] { '\t' });
                    xStructure.IntelliName = ssName[0];
                    xStructure.FileName = ssName[1];
                    xStructure.Type = ssName[3];

                    string[] addrSplit = ssName[4].Split(new char[] { ':' });
                    if (addrSplit.Length > 1)
                    {
                        xStructure.LineNumber = Convert.ToInt32(addrSplit[addrSplit.Length - 1]);

                    }
                    TreeNode newNode = new TreeNode();
                    newNode.Text = xStructure.IntelliName;

                    newNode.Name = xStructure.IntelliName;

                    newNode.Tag = xStructure;
                    xView.Nodes.Add(newNode);


                }


            }
            catch (Exception)
            {
            }

        }

        /// <summary>
        /// Keeps one entry per name; a duplicate name replaces the stored entry.
        /// </summary>
        private void addDictionary(IntelliData xStructure)
        {
            if (xStructure != null)
            {
                if (dictIntelli.ContainsKey(xStructure.IntelliName))
                {
                    dictIntelli.Remove(xStructure.IntelliName);
                    dictIntelli.Add(xStructure.IntelliName, xStructure);
                }
                else
                {
                    dictIntelli.Add(xStructure.IntelliName, xStructure);
                }
            }
        }



        /// <summary>
        /// Builds root nodes in xView from a text listing. It skips to a line containing .h or .c
        /// and uses the line after it as a root node's text. Following lines are added as children
        /// while they start with a tab; the first line that does not start with a tab is also added
        /// as a child. The next line starts the following round, and the method returns when it is
        /// null. Nodes created here have no Name or Tag.
        /// </summary>
        public void generateTree(StringBuilder xBuilder)
        {
            StringReader srReader = new StringReader(xBuilder.ToString());
            string line = srReader.ReadLine();
            while (line != null)
            {
                int pos = -1;
                int cpos = -1;
                pos = line.IndexOf(".h");
                cpos = line.IndexOf(".c");
                while (pos == -1 && cpos == -1)
                {
                    if ((line = srReader.ReadLine()) == null)
                        break;
                    pos = line.IndexOf(".h");
                    cpos = line.IndexOf(".c");
                }
                string definition = srReader.ReadLine();

                TreeNode putDef = new TreeNode();
                putDef = xView.Nodes.Add(definition);

                int tabPos = 0;
                while (tabPos == 0)
                {
                    line = srReader.ReadLine();
                    if (line == null)
                        break;
                    putDef.Nodes.Add(line);
                    tabPos = line.IndexOf("\t");
                }
                if ((line = srReader.ReadLine()) == null)
                    return;
            }
        }


        /// <summary>
        /// Exact-key lookup in dictIntelli; returns null when the key is absent.
        /// </summary>
        public IntelliData checkIntelli(String inputString)
        {
            if (dictIntelli.ContainsKey(inputString))
            {
                return dictIntelli[inputString];

            }
            return null;
        }


        /// <summary>
        /// Reads a tags file with one ctags line per line and groups entries by source order. An f
        /// entry becomes a Function and is listed, an s entry becomes the open Struct, and m
        /// entries are added to the SList of the open Struct; members met while a Function is open
        /// are dropped. A Struct is listed only when a later f or s entry follows it, so a struct
        /// at the end of the file is not listed. Each line must contain /^ and $/;", or indexing
        /// throws out of the method.
        /// </summary>
        public void processFile(String fileName)
        {
            StreamReader sr = new StreamReader(fileName);
            string fileString = System.IO.File.ReadAllText(fileName);
            string line;
            List<IntelliData> parseList = new List<IntelliData>();
            IntelliData currentParent = new IntelliData();
            currentParent.Type = "Function";
            currentParent.SList = new List<IntelliData>();
            IntelliData xStructure;
            while ((line = sr.ReadLine()) != null)
            {
                xStructure = new IntelliData();
                xStructure.SList = new List<IntelliData>();
                string[] sSplitLine = line.Split(new String[] { @"/^" }, StringSplitOptions.RemoveEmptyEntries);
                string[] sEndLine = sSplitLine[1].Split(new String[] { @"$/;""" }, StringSplitOptions.RemoveEmptyEntries);
                Console.WriteLine(sSplitLine[0]);
                string[] sName = sSplitLine[0].Split(new char[] { '\t' });
                xStructure.IntelliName = sName[0];
                xStructure.FileName = sName[1];
                xStructure.Declaration = sEndLine[0];
                string[] typeSplit = sEndLine[1].Split(new char[] { '\t' });
                switch (typeSplit[1])
                {

                    case "f":
                        {
                            xStructure.Type = "Function";
                            if (currentParent.Type == "Struct")
                            {
                                parseList.Add(currentParent);
                            }
                            currentParent = xStructure;
                            parseList.Add(xStructure);

                            break;
                        }
                    case "s":
                        {
                            xStructure.Type = "Struct";
                            if (currentParent.Type == "Struct")
                            {
                                parseList.Add(currentParent);
                            }
                            currentParent = xStructure;
                            break;
                        }
                    case "m":
                        {
                            xStructure.Type = "Member";
                            if (currentParent.Type == "Struct")
                            {
                                currentParent.SList.Add(xStructure);
                                xStructure = currentParent;
                            }

                            break;
                        }
                }

            }
            for (int i = 0; i < parseList.Count; i++)
            {
                for (int j = 0; j < parseList[i].SList.Count; j++)
                {
                    // Writes the member names of each listed Struct; Functions have none, so they
                    // print nothing.
                    Console.WriteLine("Member: " + j + " " + parseList[i].SList[j].IntelliName);
                }
            }

            sr.Close();

        }

        /// <summary>
        /// Raised for both standard output and standard error. Null Data marks the end of a stream
        /// and is ignored; any other line goes to parseLocalLine.
        /// </summary>
        private void pProcess_OutputDataLocalReceived(Object sender, DataReceivedEventArgs e)
        {

            if (e.Data != null)
            {
                parseLocalLine(e.Data);

            }
        }

        /// <summary>
        /// Same null filter, feeding parseLine.
        /// </summary>
        private void pProcess_OutputDataReceived(Object sender, DataReceivedEventArgs e)
        {

            if (e.Data != null)
            {
                parseLine(e.Data);

            }

        }

        public IntelliData searchDictionary(String searchTerm)
        {
            IntelliData pData = null;

            return pData;
        }

    }
}
