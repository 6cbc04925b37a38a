using System;
using System.Windows.Forms;
using System.Runtime.InteropServices;
using System.Collections.Generic;
using System.Text;
namespace TelnoNia
{
  public partial class Form1
  {
    private void InitializeContextMenus()
    {
      splitCnslExp.Panel1.ContextMenuStrip = new ContextMenuStrip();
      splitCnslExp.Panel1.ContextMenuStrip.ImageList = TenaciousCImageList_;
      ConsoleExpPanel1Expand_ = splitCnslExp.Panel1.ContextMenuStrip.Items.Add("Expand User Tabs");
      ConsoleExpPanel1Collapse_ = splitCnslExp.Panel1.ContextMenuStrip.Items.Add("Collapse User Tabs");
      ConsoleExpPanel1Collapse_.ImageScaling = ToolStripItemImageScaling.None;
      ConsoleExpPanel1Expand_.ImageScaling = ToolStripItemImageScaling.None;
      ConsoleExpPanel1Expand_.ImageIndex = 4;
      ConsoleExpPanel1Collapse_.ImageIndex = 2;
      ConsoleExpPanel1Expand_.Click += new EventHandler(ConsoleExpPanel1Expand__Click);
      ConsoleExpPanel1Collapse_.Click += new EventHandler(ConsoleExpPanel1Collapse__Click);

      splitEditorAndProj.Panel1.ContextMenuStrip = new ContextMenuStrip();
      splitEditorAndProj.Panel1.ContextMenuStrip.ImageList = TenaciousCImageList_;
      EditorProjPanel1Expand_ = splitEditorAndProj.Panel1.ContextMenuStrip.Items.Add("Expand Project Window");
      EditorProjPanel1Collapse_ = splitEditorAndProj.Panel1.ContextMenuStrip.Items.Add("Collapse Project Window");
      EditorProjPanel1Collapse_.ImageScaling = ToolStripItemImageScaling.None;
      EditorProjPanel1Expand_.ImageScaling = ToolStripItemImageScaling.None;
      EditorProjPanel1Collapse_.ImageIndex = 2;
      EditorProjPanel1Expand_.ImageIndex = 4;
      EditorProjPanel1Expand_.Click += new EventHandler(EditorProjPanel1Expand__Click);
      EditorProjPanel1Collapse_.Click += new EventHandler(EditorProjPanel1Collapse__Click);

      TCM_.ScinTab_.ContextMenuStrip = new ContextMenuStrip();
      TCM_.ScinTab_.ContextMenuStrip.ImageList = TenaciousCImageList_;
      EditorTabControlNew_ = TCM_.ScinTab_.ContextMenuStrip.Items.Add("New Tab");
      EditorTabControlClose_ = TCM_.ScinTab_.ContextMenuStrip.Items.Add("Close Tab");
      EditorTabControlClose_.ImageScaling = ToolStripItemImageScaling.None;
      EditorTabControlNew_.ImageScaling = ToolStripItemImageScaling.None;
      EditorTabControlClose_.ImageIndex = 24;
      EditorTabControlNew_.ImageIndex = 8;
      EditorTabControlNew_.Click += new EventHandler(EditorTabControlNew__Click);
      EditorTabControlClose_.Click += new EventHandler(EditorTabControlClose__Click);

      ScinUndo_ = Scintilla_CMS_.Items.Add("Undo");
      ScinRedo_ = Scintilla_CMS_.Items.Add("Redo");
      Scintilla_CMS_.Items.Add(new ToolStripSeparator());
      ScinFindReferences_ = Scintilla_CMS_.Items.Add("Find All References");
      ScinParseCDecl_ = Scintilla_CMS_.Items.Add("Parse C Decl");
      ScinGotoDefinition_ = Scintilla_CMS_.Items.Add("Go To Definition");
      Scintilla_CMS_.Items.Add(new ToolStripSeparator());
      ScinCut_ = Scintilla_CMS_.Items.Add("Cut");
      ScinCopy_ = Scintilla_CMS_.Items.Add("Copy");
      ScinPaste_ = Scintilla_CMS_.Items.Add("Paste");
      ScinSelectAll_ = Scintilla_CMS_.Items.Add("Select All");
      Scintilla_CMS_.Items.Add(new ToolStripSeparator());
      ScinClose_ = Scintilla_CMS_.Items.Add("Close");

      ScinUndo_.Click += new EventHandler(ScinUndo__Click);
      ScinRedo_.Click += new EventHandler(ScinRedo__Click);
      ScinCut_.Click += new EventHandler(ScinCut__Click);
      ScinCopy_.Click += new EventHandler(ScinCopy__Click);
      ScinPaste_.Click += new EventHandler(ScinPaste__Click);
      ScinSelectAll_.Click += new EventHandler(ScinSelectAll__Click);
      ScinClose_.Click += new EventHandler(ScinClose__Click);
      ScinFindReferences_.Click += new EventHandler(ScinFindReferences__Click);
      ScinParseCDecl_.Click += new EventHandler(ScinParseCDecl__Click);
      ScinGotoDefinition_.Click += new EventHandler(ScinGotoDefinition__Click);
      ScinGotoDefinition_.Enabled = true;
      if(tcFeatures_ != TCFeatures.FULL) ScinParseCDecl_.Enabled = false;

      foreach(TabInfo Info in TCM_.TabInfoL_)
      {
        Info.TabPage_.ContextMenuStrip = Scintilla_CMS_;
      }

      CDeclCut_ = CDecl_CMS_.Items.Add("Cut");
      CDeclCopy_ = CDecl_CMS_.Items.Add("Copy");
      CDeclPaste_ = CDecl_CMS_.Items.Add("Paste");
      CDecl_CMS_.Items.Add(new ToolStripSeparator());
      CDeclSelectAll_ = CDecl_CMS_.Items.Add("Select All");
      CDeclClearAll_ = CDecl_CMS_.Items.Add("Clear All");

      CDeclCut_.Click += new EventHandler(CDeclCut__Click);
      CDeclPaste_.Click += new EventHandler(CDeclPaste__Click);
      CDeclCopy_.Click += new EventHandler(CDeclCopy__Click);
      CDeclSelectAll_.Click += new EventHandler(CDeclSelectAll__Click);
      CDeclClearAll_.Click += new EventHandler(CDeclClearAll__Click);

      splitEditorAndProj.Panel2.ContextMenuStrip = new ContextMenuStrip();
      splitEditorAndProj.Panel2.ContextMenuStrip.ImageList = TenaciousCImageList_;
      SplitEditorAndProjPanel2New_ = splitEditorAndProj.Panel2.ContextMenuStrip.Items.Add("New Tab");
      SplitEditorAndProjPanel2Close_ = splitEditorAndProj.Panel2.ContextMenuStrip.Items.Add("Close Tab");
      SplitEditorAndProjPanel2ShowObjView_ = splitEditorAndProj.Panel2.ContextMenuStrip.Items.Add("Show Object View");
      SplitEditorAndProjPanel2Close_.ImageScaling = ToolStripItemImageScaling.None;
      SplitEditorAndProjPanel2New_.ImageScaling = ToolStripItemImageScaling.None;
      SplitEditorAndProjPanel2ShowObjView_.ImageScaling = ToolStripItemImageScaling.None;
      SplitEditorAndProjPanel2Close_.ImageIndex = 24;
      SplitEditorAndProjPanel2New_.ImageIndex = 8;
      SplitEditorAndProjPanel2ShowObjView_.ImageIndex = 0;
      SplitEditorAndProjPanel2New_.Click += new EventHandler(SplitEditorAndProjPanel2New__Click);
      SplitEditorAndProjPanel2Close_.Click += new EventHandler(SplitEditorAndProjPanel2Close__Click);
      SplitEditorAndProjPanel2ShowObjView_.Click += new EventHandler(SplitEditorAndProjPanel2ShowObjView__Click);

      ObjView_CMS_Normal_.VisibleChanged += new EventHandler(ContextMenuStrip_VisibleChanged);
      ObjView_CMS_Normal_.ImageList = TenaciousCImageList_;
      ObjectViewAutoArrange_ = ObjView_CMS_Normal_.Items.Add("Auto Arrange");
      ObjectViewPointers_ = new ToolStripMenuItem();
      ObjectViewPointers_Value_ = new ToolStripMenuItem();
      ObjView_CMS_Normal_.Items.Add(ObjectViewPointers_);
      ObjectViewPointers_.Text = "Pointers";
      ObjectViewPointers_Value_.Text = ShowPointerValuesAsArrow_ ? "View Pointer Value As Address" : "View Pointer Value As Arrow";
      ObjectViewPointers_.DropDownItems.AddRange(new ToolStripItem[] { ObjectViewPointers_Value_ });
      ObjView_CMS_Normal_.Items.Add(new ToolStripSeparator());
      ObjectViewDataRadix_ = new ToolStripMenuItem();
      ObjectViewDataRadixDec_ = new ToolStripMenuItem();
      ObjectViewDataRadixHex_ = new ToolStripMenuItem();
      ObjectViewDataRadixBin_ = new ToolStripMenuItem();
      ObjectViewDataRadixOct_ = new ToolStripMenuItem();
      ObjView_CMS_Normal_.Items.Add(ObjectViewDataRadix_);
      ObjectViewDataRadix_.Text = "Data Radix";
      ObjectViewDataRadix_.Enabled = true;
      ObjectViewDataRadixBin_.Text = GetDataRadixString(DataRadix.BINARY);
      ObjectViewDataRadixHex_.Text = GetDataRadixString(DataRadix.HEXIDECIMAL);
      ObjectViewDataRadixDec_.Text = GetDataRadixString(DataRadix.DECIMAL);
      ObjectViewDataRadixOct_.Text = GetDataRadixString(DataRadix.OCTAL);
      ObjectViewDataRadix_.DropDownItems.AddRange(
              new ToolStripItem[] { ObjectViewDataRadixDec_, ObjectViewDataRadixHex_  ,
                                     ObjectViewDataRadixBin_, ObjectViewDataRadixOct_});
      ObjView_CMS_Normal_.Items.Add(new ToolStripSeparator());
      ObjectViewPopOut_ = ObjView_CMS_Normal_.Items.Add("Pop Out Object View");
      ObjectViewPushIn_ = ObjView_CMS_Normal_.Items.Add("Push Object View");
      ObjView_CMS_Normal_.Items.Add(new ToolStripSeparator());
      ObjectViewMove_ = ObjView_CMS_Normal_.Items.Add("Move");
      ObjectViewRestore_ = ObjView_CMS_Normal_.Items.Add("Restore");
      ObjectViewMinimize_ = ObjView_CMS_Normal_.Items.Add("Minimize");
      ObjectViewMaximize_ = ObjView_CMS_Normal_.Items.Add("Maximize");
      ObjView_CMS_Normal_.Items.Add(new ToolStripSeparator());
      ObjectViewRestoreZoom_ = ObjView_CMS_Normal_.Items.Add("Restore Zoom");
      ObjView_CMS_Normal_.Items.Add(new ToolStripSeparator());
      ObjectViewClose_ = ObjView_CMS_Normal_.Items.Add("Close");
      ObjectViewClose_.ImageScaling = ToolStripItemImageScaling.None;
      ObjectViewPopOut_.ImageScaling = ToolStripItemImageScaling.None;
      ObjectViewPushIn_.ImageScaling = ToolStripItemImageScaling.None;
      ObjectViewMove_.ImageScaling = ToolStripItemImageScaling.None;
      ObjectViewMinimize_.ImageScaling = ToolStripItemImageScaling.None;
      ObjectViewRestore_.ImageScaling = ToolStripItemImageScaling.None;
      ObjectViewMaximize_.ImageScaling = ToolStripItemImageScaling.None;
      ObjectViewClose_.ImageIndex = 24;
      ObjectViewPopOut_.ImageIndex = 12;
      ObjectViewPushIn_.ImageIndex = 11;
      ObjectViewMove_.ImageIndex = 7;
      ObjectViewMinimize_.ImageIndex = 6;
      ObjectViewRestore_.ImageIndex = 15;
      ObjectViewMaximize_.ImageIndex = 5;

      ObjectViewAutoArrange_.Click += new EventHandler(ObjectViewAutoArrange__Click);
      ObjectViewPointers_Value_.Click += new EventHandler(ObjectViewPointers_Value__Click);
      ObjectViewDataRadixDec_.Click += new EventHandler(ObjectViewDataRadixDec_Click);
      ObjectViewDataRadixHex_.Click += new EventHandler(ObjectViewDataRadixHex_Click);
      ObjectViewDataRadixBin_.Click += new EventHandler(ObjectViewDataRadixBin_Click);
      ObjectViewDataRadixOct_.Click += new EventHandler(ObjectViewDataRadixOct_Click);
      ObjectViewPopOut_.Click += new EventHandler(ObjectViewPopOut__Click);
      ObjectViewPushIn_.Click += new EventHandler(ObjectViewPushIn__Click);
      ObjectViewMove_.Click += new EventHandler(ObjectViewMove__Click);
      ObjectViewMinimize_.Click += new EventHandler(ObjectViewMinimize__Click);
      ObjectViewRestore_.Click += new EventHandler(ObjectViewRestore__Click);
      ObjectViewMaximize_.Click += new EventHandler(ObjectViewMaximize__Click);
      ObjectViewRestoreZoom_.Click += new EventHandler(ObjectViewRestoreZoom__Click);
      ObjectViewClose_.Click += new EventHandler(ObjectViewClose__Click);

      ObjView_CMS_LL_.ImageList = TenaciousCImageList_;
      AutoArrangeLinkedList_ = ObjView_CMS_LL_.Items.Add("Auto Arrange Linked List");
      SyncLinkedListNode_ = ObjView_CMS_LL_.Items.Add("Sync Linked List Node");
      SyncAllLinkedListNodes_ = ObjView_CMS_LL_.Items.Add("Sync All Nodes");

      AutoArrangeLinkedList_.Click += new EventHandler(AutoArrangeLinkedList__Click);
      SyncLinkedListNode_.Click += new EventHandler(SyncLinkedListNode__Click);
      SyncAllLinkedListNodes_.Click += new EventHandler(SyncAllLinkedListNodes__Click);
      ObjView_CMS_LL_.VisibleChanged += new EventHandler(ObjView_CMS_LL__VisibleChanged);

      ObjView_CMS_StringLits_.ImageList = TenaciousCImageList_;
      StringLitViewAscii_ = ObjView_CMS_StringLits_.Items.Add("View As Ascii");
      StringLitViewAllAscii_ = ObjView_CMS_StringLits_.Items.Add("View All Visible Strings As Ascii");
      StringLitViewChar_ = ObjView_CMS_StringLits_.Items.Add("View As Character");
      StringLitViewAllChar_ = ObjView_CMS_StringLits_.Items.Add("View All As Character");
      ObjView_CMS_StringLits_.Items.Add(new ToolStripSeparator());
      StringLitShowAllData_ = ObjView_CMS_StringLits_.Items.Add("Show Full String Data");
      StringLitViewHorizontal_ = ObjView_CMS_StringLits_.Items.Add("View Horizontal String Data");
      ObjView_CMS_StringLits_.Items.Add(new ToolStripSeparator());
      StringLitShowElements_ = ObjView_CMS_StringLits_.Items.Add("Show Elements...");
      StringLitAutoArrange_ = ObjView_CMS_StringLits_.Items.Add("Auto Arrange");
      ObjView_CMS_StringLits_.VisibleChanged += new EventHandler(ObjView_CMS_StringLits_VisibleChanged);

      StringLitAutoArrange_.Click += new EventHandler(StringLitAutoArrange__Click);
      StringLitViewAscii_.Click += new EventHandler(StringLitViewAscii__Click);
      StringLitViewChar_.Click += new EventHandler(StringLitViewChar__Click);
      StringLitViewAllAscii_.Click += new EventHandler(StringLitViewAllAscii__Click);
      StringLitViewAllChar_.Click += new EventHandler(StringLitViewAllChar__Click);
      StringLitShowElements_.Click += new EventHandler(StringLitShowElements__Click);
      StringLitShowAllData_.Click += new EventHandler(StringLitShowAllData__Click);
      StringLitViewHorizontal_.Click += new EventHandler(StringLitViewHorizontal__Click);

      ObjView_CMS_VerticalString.ImageList = TenaciousCImageList_;
      VertStringViewAscii_ = ObjView_CMS_VerticalString.Items.Add("View As Ascii");
      VertStringViewAllAscii_ = ObjView_CMS_VerticalString.Items.Add("View All Visible Strings As Ascii");
      VertStringViewChar_ = ObjView_CMS_VerticalString.Items.Add("View As Character");
      VertStringViewAllChar_ = ObjView_CMS_VerticalString.Items.Add("View All Visible Strings As Characters");
      ObjView_CMS_VerticalString.Items.Add(new ToolStripSeparator());
      VertStringShowAllData_ = ObjView_CMS_VerticalString.Items.Add("Show Full String Data");
      VertStringViewHorizontal_ = ObjView_CMS_VerticalString.Items.Add("View Horizontal String Data");
      VertStringShowElements_ = ObjView_CMS_VerticalString.Items.Add("Show Elements...");
      ObjView_CMS_VerticalString.Items.Add(new ToolStripSeparator());
      VertStringPin_ = ObjView_CMS_VerticalString.Items.Add("Pin This Block");
      VertStringAutoArrange_ = ObjView_CMS_VerticalString.Items.Add("Auto Arrange");
      ObjView_CMS_VerticalString.VisibleChanged += new EventHandler(ObjView_CMS_VerticalString_VisibleChanged);

      VertStringAutoArrange_.Click += new EventHandler(VertStringAutoArrange__Click);
      VertStringViewAscii_.Click += new EventHandler(VertStringViewAscii__Click);
      VertStringViewAllAscii_.Click += new EventHandler(VertStringViewAllAscii__Click);
      VertStringViewChar_.Click += new EventHandler(VertStringViewChar__Click);
      VertStringViewAllChar_.Click += new EventHandler(VertStringViewAllChar__Click);
      VertStringShowAllData_.Click += new EventHandler(VertStringShowAllData__Click);
      VertStringViewHorizontal_.Click += new EventHandler(VertStringViewHorizontal__Click);
      VertStringShowElements_.Click += new EventHandler(VertStringShowElements__Click);
      VertStringPin_.Click += new EventHandler(VertStringPin__Click);

      ObjView_CMS_DynMem_.ImageList = TenaciousCImageList_;
      DynDataRadix_ = new ToolStripMenuItem();
      DynDataRadixDec_ = new ToolStripMenuItem();
      DynDataRadixHex_ = new ToolStripMenuItem();
      DynDataRadixBin_ = new ToolStripMenuItem();
      DynDataRadixOct_ = new ToolStripMenuItem();

      DynPinView_ = ObjView_CMS_DynMem_.Items.Add("Pin this memory view");
      ObjView_CMS_DynMem_.Items.Add(new ToolStripSeparator());
      DynDataRadix_.Text = "Data Radix";
      DynDataRadix_.Enabled = true;
      DynDataRadixBin_.Text = GetDataRadixString(DataRadix.BINARY);
      DynDataRadixHex_.Text = GetDataRadixString(DataRadix.HEXIDECIMAL);
      DynDataRadixDec_.Text = GetDataRadixString(DataRadix.DECIMAL);
      DynDataRadixOct_.Text = GetDataRadixString(DataRadix.OCTAL);
      DynDataRadix_.DropDownItems.AddRange(
              new ToolStripItem[] { DynDataRadixDec_, DynDataRadixHex_  ,
                                     DynDataRadixBin_, DynDataRadixOct_});
      ObjView_CMS_DynMem_.Items.Add(DynDataRadix_);
      ObjView_CMS_DynMem_.Items.Add(new ToolStripSeparator());
      DynBringToFront_ = ObjView_CMS_DynMem_.Items.Add("Bring To Front");
      DynSendToBack_ = ObjView_CMS_DynMem_.Items.Add("Send To Back");
      ObjView_CMS_DynMem_.Items.Add(new ToolStripSeparator());
      DynAddToWatchList_ = ObjView_CMS_DynMem_.Items.Add("Add This to Watch List");
      DynAddToCurrentGroup_ = ObjView_CMS_DynMem_.Items.Add("Add This to Current Group");
      ObjView_CMS_DynMem_.Items.Add(new ToolStripSeparator());
      DynAutoArrange_ = ObjView_CMS_DynMem_.Items.Add("Auto Arrange");
      DynArrayForm_ = ObjView_CMS_DynMem_.Items.Add("Select Array Elements...");

      DynAutoArrange_.Click += new EventHandler(DynAutoArrange__Click);
      DynBringToFront_.Click += new EventHandler(DynBringToFront__Click);
      DynBringToFront_.Click += new EventHandler(DynBringToFront__Click);
      DynSendToBack_.Click += new EventHandler(DynSendToBack__Click);
      DynPinView_.Click += new EventHandler(Pin__Click);
      DynAddToWatchList_.Click += new EventHandler(AddToWatchListDyn__Click);
      DynAddToCurrentGroup_.Click += new EventHandler(DynAddToCurrentGroup__Click);
      DynArrayForm_.Click += new EventHandler(DynArrayForm__Click);
      DynDataRadixDec_.Click += new EventHandler(ObjectViewDataRadixDec_Click);
      DynDataRadixHex_.Click += new EventHandler(ObjectViewDataRadixHex_Click);
      DynDataRadixBin_.Click += new EventHandler(ObjectViewDataRadixBin_Click);
      DynDataRadixOct_.Click += new EventHandler(ObjectViewDataRadixOct_Click);
      ObjView_CMS_DynMem_.VisibleChanged += new EventHandler(ObjView_CMS_DynMem__VisibleChanged);

      ObjView_CMS_Stack_.ImageList = TenaciousCImageList_;
      StackDataRadix_ = new ToolStripMenuItem();
      StackDataRadixDec_ = new ToolStripMenuItem();
      StackDataRadixHex_ = new ToolStripMenuItem();
      StackDataRadixBin_ = new ToolStripMenuItem();
      StackDataRadixOct_ = new ToolStripMenuItem();

      StackDataRadix_.Text = "Data Radix";
      StackDataRadix_.Enabled = true;
      StackDataRadixBin_.Text = GetDataRadixString(DataRadix.BINARY);
      StackDataRadixHex_.Text = GetDataRadixString(DataRadix.HEXIDECIMAL);
      StackDataRadixDec_.Text = GetDataRadixString(DataRadix.DECIMAL);
      StackDataRadixOct_.Text = GetDataRadixString(DataRadix.OCTAL);
      StackDataRadix_.DropDownItems.AddRange(
              new ToolStripItem[] { StackDataRadixDec_, StackDataRadixHex_  ,
                                     StackDataRadixBin_, StackDataRadixOct_});

      StackPinView_ = ObjView_CMS_Stack_.Items.Add("Pin this memory view");
      ObjView_CMS_Stack_.Items.Add(new ToolStripSeparator());
      ObjView_CMS_Stack_.Items.Add(StackDataRadix_);
      ObjView_CMS_Stack_.Items.Add(new ToolStripSeparator());
      StackBringToFront_ = ObjView_CMS_Stack_.Items.Add("Bring To Front");
      StackSendToBack_ = ObjView_CMS_Stack_.Items.Add("Send To Back");
      ObjView_CMS_Stack_.Items.Add(new ToolStripSeparator());
      StackAddToWatchList_ = ObjView_CMS_Stack_.Items.Add("Add Item to Watch List");
      StackAddToCurrentGroup_ = ObjView_CMS_Stack_.Items.Add("Add to Current Group");
      ObjView_CMS_Stack_.Items.Add(new ToolStripSeparator());
      StackAutoArrange_ = ObjView_CMS_Stack_.Items.Add("Auto Arrange");
      StackArrayForm_ = ObjView_CMS_Stack_.Items.Add("Select Array Elements...");

      StackAutoArrange_.Click += new EventHandler(StackAutoArrange__Click);
      StackAddToWatchList_.Click += new EventHandler(AddToWatchListStack__Click);
      StackSendToBack_.Click += new EventHandler(StackSendToBack__Click);
      StackBringToFront_.Click += new EventHandler(StackBringToFront__Click);
      StackPinView_.Click += new EventHandler(StackPinView__Click);
      StackAddToCurrentGroup_.Click += new EventHandler(StackAddToCurrentGroup__Click);
      StackArrayForm_.Click += new EventHandler(StackArrayForm__Click);
      StackDataRadixDec_.Click += new EventHandler(ObjectViewDataRadixDec_Click);
      StackDataRadixHex_.Click += new EventHandler(ObjectViewDataRadixHex_Click);
      StackDataRadixBin_.Click += new EventHandler(ObjectViewDataRadixBin_Click);
      StackDataRadixOct_.Click += new EventHandler(ObjectViewDataRadixOct_Click);
      ObjView_CMS_Stack_.VisibleChanged += new EventHandler(ObjView_CMS_Stack__VisibleChanged);

      ObjView_CMS_Globals_.ImageList = TenaciousCImageList_;
      GlobalDataRadix_ = new ToolStripMenuItem();
      GlobalDataRadixDec_ = new ToolStripMenuItem();
      GlobalDataRadixHex_ = new ToolStripMenuItem();
      GlobalDataRadixBin_ = new ToolStripMenuItem();
      GlobalDataRadixOct_ = new ToolStripMenuItem();

      GlobalDataRadix_.Text = "Data Radix";
      GlobalDataRadix_.Enabled = true;
      GlobalDataRadixBin_.Text = GetDataRadixString(DataRadix.BINARY);
      GlobalDataRadixHex_.Text = GetDataRadixString(DataRadix.HEXIDECIMAL);
      GlobalDataRadixDec_.Text = GetDataRadixString(DataRadix.DECIMAL);
      GlobalDataRadixOct_.Text = GetDataRadixString(DataRadix.OCTAL);
      GlobalDataRadix_.DropDownItems.AddRange(
              new ToolStripItem[] { GlobalDataRadixDec_, GlobalDataRadixHex_  ,
                                     GlobalDataRadixBin_, GlobalDataRadixOct_});

      GlobalsPinView_ = ObjView_CMS_Globals_.Items.Add("Pin this memory view");
      ObjView_CMS_Globals_.Items.Add(new ToolStripSeparator());
      ObjView_CMS_Globals_.Items.Add(GlobalDataRadix_);
      ObjView_CMS_Globals_.Items.Add(new ToolStripSeparator());
      GlobalsBringToFront_ = ObjView_CMS_Globals_.Items.Add("Bring To Front");
      GlobalsSendToBack_ = ObjView_CMS_Globals_.Items.Add("Send To Back");
      ObjView_CMS_Globals_.Items.Add(new ToolStripSeparator());
      GlobalsAddToWatchList_ = ObjView_CMS_Globals_.Items.Add("Add Item to Watch List");
      GlobalsAddToCurrentGroup_ = ObjView_CMS_Globals_.Items.Add("Add to Current Group");
      ObjView_CMS_Globals_.Items.Add(new ToolStripSeparator());
      GlobalsAutoArrange_ = ObjView_CMS_Globals_.Items.Add("Auto Arrange");
      GlobalsArrayForm_ = ObjView_CMS_Globals_.Items.Add("Select Array Elements...");

      GlobalsAutoArrange_.Click += new EventHandler(GlobalsAutoArrange__Click);
      GlobalsAddToWatchList_.Click += new EventHandler(AddToWatchListGlobals__Click);
      GlobalsSendToBack_.Click += new EventHandler(GlobalsSendToBack__Click);
      GlobalsBringToFront_.Click += new EventHandler(GlobalsBringToFront__Click);
      GlobalsPinView_.Click += new EventHandler(GlobalsPinView__Click);
      GlobalsAddToCurrentGroup_.Click += new EventHandler(GlobalsAddToCurrentGroup__Click);
      GlobalsArrayForm_.Click += new EventHandler(GlobalsArrayForm__Click);
      GlobalDataRadixDec_.Click += new EventHandler(ObjectViewDataRadixDec_Click);
      GlobalDataRadixHex_.Click += new EventHandler(ObjectViewDataRadixHex_Click);
      GlobalDataRadixBin_.Click += new EventHandler(ObjectViewDataRadixBin_Click);
      GlobalDataRadixOct_.Click += new EventHandler(ObjectViewDataRadixOct_Click);
      ObjView_CMS_Globals_.VisibleChanged += new EventHandler(ObjView_CMS_Globals__VisibleChanged);

      ObjView_CMS_Watch_.ImageList = TenaciousCImageList_;
      WatchRemove_ = ObjView_CMS_Watch_.Items.Add("Remove From List");

      WatchRemove_.Click += new EventHandler(WatchRemove__Click);
      ObjView_CMS_Watch_.VisibleChanged += new EventHandler(ObjView_CMS_Watch__VisibleChanged);
      toolStripTextBox1.KeyDown += new KeyEventHandler(toolStripTextBox1_KeyDown);

      ObjForm ObjForm = ObjFormManager_.GetCurrentForm();
      if(ObjForm != null)
      {
        ObjForm.ContextMenuStrip = ObjView_CMS_Normal_;
      }
    }

  }
}
