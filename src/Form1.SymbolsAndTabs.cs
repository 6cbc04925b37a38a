/*
 * Decodes variable memory sent by the running program into flat lists of SymbolData for display.
 * It also loads the window's icons, opens the feedback or download browser, and saves, closes and
 * opens editor tabs. StructInfoCallback fills StructList_ and Ti_ with struct and union layouts,
 * and the decoding methods query them, so InitializeCodeWorks must create both first and a layout
 * must arrive before values of that type are decoded. Decoding runs from GenerateArrayData into
 * AddSymbolData, which reads each element from a BitReader through AddArrayElement or AddElement,
 * and struct values recurse through AddStructFields back into AddSymbolData. Each step returns the
 * bits it consumed so the caller keeps its bit offset in step with the reader.
 */
using System;
using System.Collections.Generic;
using System.Drawing;
using System.Linq;
using System.Reflection;
using System.Windows.Forms;
using System.Text;
using System.IO;

namespace TelnoNia
{
    public partial class Form1 : Form
    {
        /// <summary>
        /// Both browser controls are created and wired on every call, and the one matching browser
        /// is shown. FEEDBACK in a window, or DOWNLOAD, fills frmFeedback_ with a docked control,
        /// FEEDBACK outside a window opens a browser tab, and any other value does nothing.
        /// </summary>
        public void OpenWebBrowser(bool IsWindow, string WebPage, TenaciousCBrowsers browser)
        {
            System.Windows.Forms.WebBrowser feedBack = new System.Windows.Forms.WebBrowser();
            System.Windows.Forms.WebBrowser download = new System.Windows.Forms.WebBrowser();

            // The "Loading..." title set below stays until the matching DocumentCompleted handler
            // replaces it.
            feedBack.DocumentCompleted += new WebBrowserDocumentCompletedEventHandler(feedback_DocumentCompleted);
            download.DocumentCompleted += new WebBrowserDocumentCompletedEventHandler(download_DocumentCompleted);
            
            switch (browser)
            {
                case TenaciousCBrowsers.FEEDBACK:
                    {
                        if(IsWindow)
                        {
                            feedBack.Navigate(WebPage);
                            feedBack.Dock = DockStyle.Fill;
                            frmFeedback_.Text = "Loading...";
                            
                            frmFeedback_.Controls.Add(feedBack);
                        }
                        else
                        {
                            // WebPage is not used in this branch; AddNewTab with isBrowser true
                            // creates the tab.
                            TCM_.AddNewTab(/*IsProjectSource*/false, "Tenacious C"/*fileName*/, /*createFile*/false, /*reloadFromFile*/false, /*isBrowser*/true);
                        }
                        break;
                    }
                // DOWNLOAD ignores IsWindow and always hosts the control in frmFeedback_.
                case TenaciousCBrowsers.DOWNLOAD:
                    {
                        download.Navigate(WebPage);
                        download.Dock = DockStyle.Fill;
                        frmFeedback_.Text = "Loading...";

                        frmFeedback_.Controls.Add(download);
                        break;
                    }
                default:
                    break;
            }
        }

        /// <summary>
        /// Runs when the feedback page finishes loading; the download handler below sets only the
        /// title and leaves IsBrowserLoaded_ alone.
        /// </summary>
        public void feedback_DocumentCompleted(object sender, WebBrowserDocumentCompletedEventArgs e)
        {
            frmFeedback_.Text = "Tenacious C Feedback";
            IsBrowserLoaded_ = true;
        }
        public void download_DocumentCompleted(object sender, WebBrowserDocumentCompletedEventArgs e)
        {
            frmFeedback_.Text = "Tenacious C Download";
        }

        /// <summary>
        /// Hack to get image from resource directory on initialization
        /// 1) Relies on execution from within the solution
        /// 2) Assumes popout.bmp is contained in resource directory
        /// </summary>
        private void InitializeImageIcons()
        {
            // Each icon below follows one pattern: FindDirectory locates the file under Images,
            // Image.FromFile loads it, and a failed load falls back to the image from
            // drawPopOutImage, so a missing file still yields the drawn image.
            TenaciousCImageList_.ImageSize = new Size(16, 16);

            string directory = FindDirectory("popout.bmp", "Images");
            try
            {
                // The pop-out button reverses the order: the drawn image is tried first and the
                // file is only the fallback.
                popOutToolStripButton.Image = drawPopOutImage();
            }
            catch
            {
                popOutToolStripButton.Image = Image.FromFile(Path.Combine(directory, "popout.bmp"));
            }

            directory = FindDirectory("add_source.png", "Images");
            try
            {
                IconAddSource_ = Image.FromFile(Path.Combine(directory, "add_source.png"));
            }
            catch
            {
                IconAddSource_ = drawPopOutImage();
            }

            directory = FindDirectory("NewTab.png", "Images");
            try
            {
                IconNewSource_ = Image.FromFile(Path.Combine(directory, "NewTab.png"));
            }
            catch
            {
                IconNewSource_ = drawPopOutImage();
            }

            // NewTab.png is loaded a second time into a separate Image object,
            // IconNewSourceSmall_; that one, not IconNewSource_, goes into the image list.
            directory = FindDirectory("NewTab.png", "Images");
            try
            {
                IconNewSourceSmall_ = Image.FromFile(Path.Combine(directory, "NewTab.png"));
            }
            catch
            {
                IconNewSourceSmall_ = drawPopOutImage();
            }

            directory = FindDirectory("source_c.png", "Images");
            try
            {
                IconSourceC_ = Image.FromFile(Path.Combine(directory, "source_c.png"));
            }
            catch
            {
                IconSourceC_ = drawPopOutImage();
            }

            directory = FindDirectory("source_h.png", "Images");
            try
            {
                IconSourceH_ = Image.FromFile(Path.Combine(directory, "source_h.png"));
            }
            catch
            {
                IconSourceH_ = drawPopOutImage();
            }

            directory = FindDirectory("project.png", "Images");
            try
            {
                IconProject_ = Image.FromFile(Path.Combine(directory, "project.png"));
            }
            catch
            {
                IconProject_ = drawPopOutImage();
            }

            directory = FindDirectory("open_folder.png", "Images");
            try
            {
                IconOpenFile_ = Image.FromFile(Path.Combine(directory, "open_folder.png"));
            }
            catch
            {
                IconOpenFile_ = drawPopOutImage();
            }

            directory = FindDirectory("minimize.png", "Images");
            try
            {
                IconMinimize_ = Image.FromFile(Path.Combine(directory, "minimize.png"));
            }
            catch
            {
                IconMinimize_ = drawPopOutImage();
            }

            directory = FindDirectory("maximize.png", "Images");
            try
            {
                IconMaximize_ = Image.FromFile(Path.Combine(directory, "maximize.png"));
            }
            catch
            {
                IconMaximize_ = drawPopOutImage();
            }

            directory = FindDirectory("restore_new.png", "Images");
            try
            {
                IconRestore_ = Image.FromFile(Path.Combine(directory, "restore_new.png"));
            }
            catch
            {
                IconRestore_ = drawPopOutImage();
            }

            directory = FindDirectory("move.png", "Images");
            try
            {
                IconMove_ = Image.FromFile(Path.Combine(directory, "move.png"));
            }
            catch
            {
                IconMove_ = drawPopOutImage();
            }

            directory = FindDirectory("pop_out.png", "Images");
            try
            {
                IconPopOut_ = Image.FromFile(Path.Combine(directory, "pop_out.png"));
            }
            catch
            {
                IconPopOut_ = drawPopOutImage();
            }

            directory = FindDirectory("push_in.png", "Images");
            try
            {
                IconPopIn_ = Image.FromFile(Path.Combine(directory, "push_in.png"));
            }
            catch
            {
                IconPopIn_ = drawPopOutImage();
            }

            directory = FindDirectory("save_16X16.png", "Images");
            try
            {
                IconSave_ = Image.FromFile(Path.Combine(directory, "save_16X16.png"));
            }
            catch
            {
                IconSave_ = drawPopOutImage();
            }

            directory = FindDirectory("save_all_16X16.png", "Images");
            try
            {
                IconSaveAll_ = Image.FromFile(Path.Combine(directory, "save_all_16X16.png"));
            }
            catch
            {
                IconSaveAll_ = drawPopOutImage();
            }

            directory = FindDirectory("comment3.png", "Images");
            try
            {
                IconComment_ = Image.FromFile(Path.Combine(directory, "comment3.png"));
            }
            catch
            {
                IconComment_ = drawPopOutImage();
            }

            directory = FindDirectory("uncomment3.png", "Images");
            try
            {
                IconUncomment_ = Image.FromFile(Path.Combine(directory, "uncomment3.png"));
            }
            catch
            {
                IconUncomment_ = drawPopOutImage();
            }
            
            directory = FindDirectory("openProject.png", "Images");
            try
            {
                IconOpenProject_ = Image.FromFile(Path.Combine(directory, "openProject.png"));
            }
            catch
            {
                IconOpenProject_ = drawPopOutImage();
            }

            directory = FindDirectory("closeProject.png", "Images");
            try
            {
                IconCloseProject_ = Image.FromFile(Path.Combine(directory, "closeProject.png"));
            }
            catch
            {
                IconCloseProject_ = drawPopOutImage();
            }

            directory = FindDirectory("removeSource.png", "Images");
            try
            {
                IconRemoveSource_ = Image.FromFile(Path.Combine(directory, "removeSource.png"));
            }
            catch
            {
                IconRemoveSource_ = drawPopOutImage();
            }

            directory = FindDirectory("expand_all.png", "Images");
            try
            {
                IconExpand_ = Image.FromFile(Path.Combine(directory, "expand_all.png"));
            }
            catch
            {
                IconExpand_ = drawPopOutImage();
            }

            directory = FindDirectory("collapse_all.png", "Images");
            try
            {
                IconCollapse_ = Image.FromFile(Path.Combine(directory, "collapse_all.png"));
            }
            catch
            {
                IconCollapse_ = drawPopOutImage();
            }

            directory = FindDirectory("pin.png", "Images");
            try
            {
                IconPin_ = Image.FromFile(Path.Combine(directory, "pin.png"));
            }
            catch
            {
                IconPin_ = drawPopOutImage();
            }

            directory = FindDirectory("ghost.png", "Images");
            try
            {
                IconGhost_ = Image.FromFile(Path.Combine(directory, "ghost.png"));
            }
            catch
            {
                IconGhost_ = drawPopOutImage();
            }

            directory = FindDirectory("cmd_window.png", "Images");
            try
            {
                IconCmd_ = Image.FromFile(Path.Combine(directory, "cmd_window.png"));
            }
            catch
            {
                IconCmd_ = drawPopOutImage();
            }

            directory = FindDirectory("close.png", "Images");
            try
            {
                IconClose_ = Image.FromFile(Path.Combine(directory, "close.png"));
            }
            catch
            {
                IconClose_ = drawPopOutImage();
            }

            directory = FindDirectory("ms_window.png", "Images");
            try
            {
                IconWindow_ = Image.FromFile(Path.Combine(directory, "ms_window.png"));
            }
            catch
            {
                IconWindow_ = drawPopOutImage();
            }

            directory = FindDirectory("fileDNE.png", "Images");
            try
            {
                IconFileDNE_ = Image.FromFile(Path.Combine(directory, "fileDNE.png"));
            }
            catch
            {
                IconFileDNE_ = drawPopOutImage();
            }

            directory = FindDirectory("TC_1_256x256.png", "Images");
            // Unlike the icons above, the window icon load has no fallback, so a missing
            // TC_1_256x256.png throws out of this method before the image list is filled.
            Bitmap bmp = new Bitmap(Path.Combine(directory, "TC_1_256x256.png"));
            IntPtr Hicon = bmp.GetHicon();
            Icon newIcon = Icon.FromHandle(Hicon);
            this.Icon = newIcon;

            //Leave this at the end
            Image[] img = new Image[]
            {
                IconAddSource_,
                IconCloseProject_,
                IconCollapse_,
                IconComment_,
                IconExpand_,
                IconMaximize_,
                IconMinimize_,
                IconMove_,
                IconNewSourceSmall_,
                IconOpenFile_,
                IconOpenProject_,
                IconPopIn_,
                IconPopOut_,
                IconProject_,
                IconRemoveSource_,
                IconRestore_,
                IconSave_,
                IconSaveAll_,
                IconSourceC_,
                IconSourceH_,
                IconUncomment_,
                IconPin_,
                IconGhost_,
                IconCmd_,
                IconClose_,
                IconWindow_,
                IconFileDNE_
            };
            // AddRange keeps array order, so an image's position in the array above is its index
            // in TenaciousCImageList_: IconAddSource_ is 0, IconNewSourceSmall_ is 8 and
            // IconFileDNE_ is 26. Inserting or reordering entries shifts every later index. The
            // array must come after all loads because it captures the field values as they are at
            // this point.
            TenaciousCImageList_.Images.AddRange(img);
        }

        /// <summary>
        /// Builds a new list holding sd.Clone() of each entry in order. If a Clone throws, or sdq
        /// is null, the exception is logged and the entries copied so far are returned, which is an
        /// empty list for null.
        /// </summary>
        public List<SymbolData> CloneSymbolDataQueue(List<SymbolData> sdq)
        {
            List<SymbolData> ret = new List<SymbolData>();
            try
            {
                foreach (SymbolData sd in sdq)
                {
                    SymbolData newSd = sd.Clone();
                    ret.Add(newSd);
                }
            }
            catch(Exception exc)
            {
                LogComponent.logCritical(exc, MethodBase.GetCurrentMethod().ToString());
                LogComponent.logStack(exc, "");
            }
            return ret;
        }

        /// <summary>
        /// Adds one SymbolData per field of the layout GetStructData finds for sd.ValType_, reading
        /// each field's value from br, and returns the bits consumed. Each field clone inherits
        /// sd's call-stack position and its active, global and function-scope settings and is
        /// marked as a struct field. If no layout is found, the first access to its fields throws,
        /// which is logged, and 0 is returned. Fields go through AddSymbolData, so nested structs,
        /// arrays and unions are expanded in place.
        /// </summary>
        public uint AddStructFields(ObjForm context, SymbolData sd, int idx, bool convertToChar, BitReader br, ref List<SymbolData> sdq)
        {
            StructData sdat = GetStructData(sd.ValType_);
            // currAddress stays the struct's base address; every field address is an offset from
            // it.
            uint currAddress = sd.Address_;
            uint maxStorage = 0;
            uint bitOffset = 0;

            try
            {
                foreach (SymbolData fld in sdat.Fields_)
                {
                    SymbolData fldClone = fld.Clone();
                    fldClone.CallstackPos_ = sd.CallstackPos_;
                    fldClone.Active_ = sd.Active_;
                    fldClone.IsGlobal_ = sd.IsGlobal_;
                    fldClone.FunctionScope_ = sd.FunctionScope_;
                    fldClone.IsStructField_ = true;

                    // Padding: when the next field starts past the bits read so far, the reader
                    // skips the gap. Example: after an 8-bit field, a field at Bitpos_ 32 advances
                    // the reader 24 bits and bitOffset becomes 32.
                    if (bitOffset < fldClone.Bitpos_)
                    {
                        br.Advance((int)(fldClone.Bitpos_ - bitOffset));
                        bitOffset += (uint)(fldClone.Bitpos_ - bitOffset);
                    }

                    // Field addresses are byte addresses, so the bit offset is divided by 8:
                    // Bitpos_ 32 from base 0x1000 gives 0x1004, and bit fields within one byte
                    // share one address.
                    fldClone.Address_ = currAddress + bitOffset / 8;

                    uint fldStorage = 0;
                    // Types above 4096 are treated as structs and get no declared storage; for
                    // others fldStorage is Ti_'s total storage for the field, used only by the
                    // union case below.
                    bool isStruct = fldClone.ValType_ > 4096; //default to considering others as structs
                    if (!isStruct)
                    {
                        uint storage = Ti_.GetTotalStorage(fldClone);
                        fldStorage = storage;
                    }


                    // Union members all start at the same place: bitOffset is reset to 0, and the
                    // save point taken before reading a member is restored afterwards so the next
                    // member reads the same bits again. maxStorage keeps the largest of the bits
                    // read and the declared storage across members.
                    if (sdat.IsUnion_)
                    {
                        bitOffset = 0;
                        br.SetSavePoint();
                        uint elemOffset = AddSymbolData(context, GetElementList(context, fldClone), fldClone, convertToChar, br, ref sdq);
                        br.RestoreSavePoint();
                        if (elemOffset > maxStorage)
                            maxStorage = elemOffset;

                        //handling case of union with elements of bitstorage < size of the field, this 
                        //acts as a proto-padding that allows us to place fields into them
                        if (fldStorage > maxStorage)
                            maxStorage = fldStorage;
                    }
                    else
                    {

                        // In a struct, members follow one another, so the bits each one consumed
                        // are added to bitOffset and the reader is left after it.
                        bitOffset += AddSymbolData(context, GetElementList(context, fldClone), fldClone, convertToChar, br, ref sdq);
                    }
                }

                //need to advance the max amount of storage 
                if (sdat.IsUnion_)
                {
                    // A union as a whole occupies its largest member, so the reader, restored to
                    // the union's start, skips maxStorage bits at once. Example: members of 8 and
                    // 32 bits advance it 32.
                    br.Advance((int)maxStorage);
                    bitOffset += maxStorage;
                }

                // The reader is aligned after the fields of either kind; nothing ByteAlign skips
                // is added to the returned bitOffset.
                br.ByteAlign();
            }
            catch (Exception exc)
            {
                LogComponent.logCritical(exc, MethodBase.GetCurrentMethod().ToString());
                LogComponent.logStack(exc, "");
            }

            return bitOffset;
        }

        /// <summary>
        /// Places element idx of sd's array and passes through AddElement's result, the bits the
        /// element consumed. If the address calculation throws, the clone keeps sd's base address
        /// and is still added.
        /// </summary>
        public uint AddArrayElement(ObjForm context, SymbolData sd, int idx, bool isStruct, bool convertToChar, BitReader br, ref List<SymbolData> sdq)
        {
            //need to clone here, as changing the address which could be shared between nodes, creating a bug but related to below comment in AddSymbolData
            SymbolData clone = sd.Clone();
            try
            {
                // GetElementStorage gives bits, so dividing by 8 yields bytes: 32-bit elements at
                // 0x1000 put idx 3 at 0x1000 + 3 * 4 = 0x100C.
                clone.Address_ = (uint)(sd.Address_ + idx * (Ti_.GetElementStorage(sd) / 8));
            }
            catch (Exception exc)
            {
                LogComponent.logCritical(exc, MethodBase.GetCurrentMethod().ToString());
                LogComponent.logStack(exc, "");
            }

            return AddElement(context, clone, idx, isStruct, convertToChar, br, ref sdq);
        }

        /// <summary>
        /// Records one element in sdq and returns the bits it covers: for a struct value, whatever
        /// AddStructFields consumed reading its fields; otherwise Ti_'s element storage for sd. The
        /// object added is the sd passed in, except for string literals, which are cloned first.
        /// The struct expansion sits outside the try, so it still runs when adding the element
        /// itself failed.
        /// </summary>
        public uint AddElement(ObjForm context, SymbolData sd, int idx, bool isStruct, bool convertToChar, BitReader br, ref List<SymbolData> sdq)
        {
            try
            {
                //string literals will always have multiple entries?
                if(sd.IsStringLiteral_)
                {
                    // Each string literal character gets its own copy at the address of character
                    // idx while Idx_ stays -1; AddSymbolData passes the character's position as
                    // idx. Example: idx 2 of a literal at 0x2000 with 8-bit characters lands at
                    // 0x2002.
                    sd = sd.Clone();
                    sd.Address_ = (uint)(sd.Address_ + idx * (Ti_.GetElementStorage(sd) / 8));
                    sd.Idx_ = -1;
                }
                else
                {
                    sd.Idx_ = idx;
                }

                // Value_ is parsed as a number and replaced by that Unicode code point as text, so
                // "65" becomes "A". A value that is not an integer or not a valid code point
                // throws here, and the element is then neither keyed nor added.
                if (convertToChar)
                    sd.Value_ = Char.ConvertFromUtf32(Convert.ToInt32(sd.Value_));

                sd.CreateKey();
                sdq.Add(sd);
            }
            catch (Exception exc)
            {
                LogComponent.logCritical(exc, MethodBase.GetCurrentMethod().ToString());
                LogComponent.logStack(exc, "");
            }

            if (isStruct)
                return AddStructFields(context, sd, idx, convertToChar, br, ref sdq);
            else
                return Ti_.GetElementStorage(sd);
        }

        /// <summary>
        /// Lists the indices AddSymbolData should read for sd, in the order the reader meets them.
        /// An array gives its default element count as 0, 1, 2 and so on, or as that many -1
        /// entries for a string literal, followed by user-created indices from the matching
        /// ArrayMemoryBlock at or past that count. Example: three defaults plus created indices 1
        /// and 7 give 0, 1, 2, 7. On error the entries gathered so far are returned.
        /// </summary>
        public List<int> GetElementList(ObjForm context, SymbolData sd)
        {
            List<int> indexList = new List<int>();
            try
            {
                if (!sd.IsArr_)
                {
                    // A non-array yields the single entry -1, so exactly one value is read for it.
                    indexList.Add(-1);
                }
                else
                {
                    //get predefined array indices from the sd
                    int defaultNumElems = (int)sd.GetDefaultNumElems();
                    for (int i = 0; i < defaultNumElems; ++i)
                    {
                        if (sd.IsStringLiteral_)
                            indexList.Add(-1);
                        else
                            indexList.Add(i);
                    }

                    //collect the user defined indices stored in the mem block
                    StringBuilder arrKey = new StringBuilder();
                    // The key is symbol, value type and address run together as text with no
                    // separator: symbol "a", type 3 and address 4096 give "a34096". The lookup
                    // only matches a block whose key was built the same way.
                    arrKey.Append(sd.Symbol_);
                    arrKey.Append(sd.ValType_.ToString());
                    arrKey.Append(sd.Address_.ToString());
                    string key = arrKey.ToString() ;

                    ArrayMemoryBlock amb = context.ArrayMemoryBlockL_.Find(x => x.Key_ == key);
                    if (amb != null)
                    {
                        foreach (KeyValuePair<int, Tree> cIdxKVP in amb.CreatedIndices_)
                        {
                            // AddSymbolData skips forward by the gap between consecutive indices,
                            // so created indices are expected to come out of CreatedIndices_ in
                            // ascending order.
                            if (cIdxKVP.Key >= defaultNumElems)
                                indexList.Add(cIdxKVP.Key);
                        }
                    }
                }
            }
            catch(Exception exc)
            {
                LogComponent.logCritical(exc, MethodBase.GetCurrentMethod().ToString());
                LogComponent.logStack(exc, "");
            }
            
            return indexList;
        }

        /// <summary>
        /// Advances the reader past the elements strictly between prevIdx and currIdx and returns
        /// the bits skipped. Example: 32-bit elements with prevIdx 2 and currIdx 7 skip 4 elements,
        /// 128 bits; consecutive indices skip nothing. currIdx must be greater than prevIdx because
        /// the difference is taken as unsigned.
        /// </summary>
        public uint JumpToArrayElement(BitReader br, SymbolData sd, int prevIdx, int currIdx)
        {
            uint storageSize = Ti_.GetElementStorage(sd);
            uint diff = (uint)(currIdx - prevIdx - 1);
            uint bitOffset = diff * storageSize;

            try
            {
                br.Advance((int)bitOffset);
            }
            catch (Exception exc)
            {
                LogComponent.logCritical(exc, MethodBase.GetCurrentMethod().ToString());
                LogComponent.logStack(exc, "");
            }

            return bitOffset;
        }

        //this method adds the SymbolData entries to the list and returns the total bit offset
        public uint AddSymbolData(ObjForm context, List<int> elementList, SymbolData sd, bool convertToChar, BitReader br, ref List<SymbolData> sdq)
        {
            // Reads one value per entry of elementList from br into sd and records each through
            // AddArrayElement or AddElement, returning the bits consumed including skipped gaps.
            // isStruct is set by ReadMemValue and carried across entries.
            bool isStruct = false;
            uint bitOffset = 0;
            try
            {
                //indicates the elements in this array are not contiguous, will need to advance the bit reader.
                int lastIdx = -1;

                // For ValType_ 1 with no indirection nothing is read from br: the value is fixed
                // at "0" and a single element with index -1 is added, though its storage still
                // counts toward the returned offset.
                if (sd.ValType_ != 1 || sd.IndirLevel_ > 0)
                {
                    int prevIdx = -1;
                    int currIdx;
                    uint currentIndex = 0;
                    for (int eIdx = 0; eIdx < elementList.Count; ++eIdx)
                    {
                        // Gaps are skipped only between two real indices; -1 entries, used for
                        // non-arrays and string literals, are read back to back with no skip.
                        currIdx = elementList[eIdx];
                        //if we skip over any indexes we need to advance the bit reader appropriately
                        if (currIdx != -1 && prevIdx != -1)
                            bitOffset += JumpToArrayElement(br, sd, prevIdx, currIdx);

                        // ReadMemValue fills sd.Value_ and may set isStruct; a struct value comes
                        // back as the text "struct", and its layout decides whether it is shown as
                        // "union". With no layout for the type the lookup gives null, and the
                        // exception that follows ends the loop early.
                        sd.Value_ = br.ReadMemValue(ref sd, ref isStruct);
                        if (sd.Value_ == "struct")
                        {
                            StructData sdat = GetStructData(sd.ValType_);
                            if (sdat.IsUnion_)
                                sd.Value_ = "union";
                        }

                        // A real index goes through AddArrayElement, which offsets the address; a
                        // -1 entry is added at sd's address, except that a string literal receives
                        // its position in the list as idx so each character gets its own address.
                        if (currIdx != -1)
                            bitOffset += AddArrayElement(context, sd, currIdx, isStruct, convertToChar, br, ref sdq);
                        else
                        {
                            //indices for string literals should be their actual index, 
                            //non-initialized indices are -1
                            int indexToUse = sd.IsStringLiteral_ ? (int)currentIndex : -1;
                            bitOffset += AddElement(context, sd, indexToUse, isStruct, convertToChar, br, ref sdq);
                        }
                        prevIdx = currIdx;
                        lastIdx = currIdx;
                        ++currentIndex;
                    }
                }
                else
                  {
                      sd.Value_ = "0";
                      bitOffset += AddElement(context, sd, -1, isStruct, convertToChar, br, ref sdq);
                  }

                // After the last real index, the rest of the array up to GetTotNumElems is skipped
                // so the reader ends past the whole array. Example: 10 elements with last read
                // index 7 skip indices 8 and 9.
                if (lastIdx != -1)
                {
                    bitOffset += JumpToArrayElement(br, sd, lastIdx, (int)sd.GetTotNumElems());
                }
            }
            catch (Exception exc)
            {
                LogComponent.logCritical(exc, MethodBase.GetCurrentMethod().ToString());
                LogComponent.logStack(exc, "");
            }

            return bitOffset;
        }

        /// <summary>
        /// Expands seedSd into sdq and, when createHead is set, puts a head entry first: a clone of
        /// the first entry with Idx_ -2, value "0" and the seed's own address. sdq is filled in
        /// place, so the caller sees the entries.
        /// </summary>
        public void GenerateArrayData(ObjForm context, SymbolData seedSd, int startIdx, bool createHead, bool convertToChar, BitReader br, List<SymbolData> sdq)
        {
            AddSymbolData(context, GetElementList(context, seedSd), seedSd, convertToChar, br, ref sdq);

            try
            {
                // The head is cloned from sdq[0], so an empty list gets none; if sdq already held
                // entries before the call, the clone is of the caller's first entry.
                if (createHead && sdq.Count != 0)
                {
                    SymbolData head = sdq[0].Clone();
                    head.Idx_ = -2;
                    head.Value_ = "0";
                    head.Address_ = seedSd.Address_;
                    head.CreateKey();
                    sdq.Insert(0, head);
                }
            }
            catch (Exception exc)
            {
                LogComponent.logCritical(exc, MethodBase.GetCurrentMethod().ToString());
                LogComponent.logStack(exc, "");
            }
        }

        /// <summary>
        /// Builds an array SymbolData from the given shape, with NumDims_ equal to numElems.Count
        /// and Idx_ 0. A null numElems throws at the count, which is logged, and the partly filled
        /// object is returned.
        /// </summary>
        public SymbolData CreateDummyArraySymbolData(string symbol, int valtype, byte indirLevel, uint address, List<uint> numElems)
        {
            SymbolData sd = new SymbolData();
            try
            {
                sd.Symbol_ = symbol;
                sd.ValType_ = valtype;
                sd.IndirLevel_ = indirLevel;
                sd.NumElems_ = numElems;
                sd.NumDims_ = (byte)numElems.Count;
                sd.Address_ = address;
                sd.IsArr_ = true;
                sd.Idx_ = 0;
            }
            catch(Exception exc)
            {
                LogComponent.logCritical(exc, MethodBase.GetCurrentMethod().ToString());
                LogComponent.logStack(exc, "");
            }
            return sd;
        }

        //similar to CreateDummyArraySymbolData but simply needed to prevent recreation of the head node 
        //when adding string literal data since it could use actual idx 0 for one of its elems
        public SymbolData CreateDummyArrayStringLitData(string symbol, int valtype, byte indirLevel, uint address, List<uint> numElems)
        {
            // Differs from CreateDummyArraySymbolData in marking the data as a string literal with
            // Idx_ -1; NumDims_ is first set to 0 and then overwritten by numElems.Count.
            SymbolData sd = new SymbolData();
            try
            {
                sd.IsArr_ = true;
                sd.Symbol_ = symbol;
                sd.ValType_ = valtype;
                sd.IndirLevel_ = Convert.ToByte(indirLevel);
                sd.NumDims_ = 0;
                sd.Address_ = address;
                sd.Idx_ = -1;
                sd.IsStringLiteral_ = true;
                sd.NumElems_ = numElems;
                sd.NumDims_ = (byte)numElems.Count;
            }
            catch (Exception exc)
            {
                LogComponent.logCritical(exc, MethodBase.GetCurrentMethod().ToString());
                LogComponent.logStack(exc, "");
            }
            return sd;
        }

        /// <summary>
        /// Sets only the type and indirection level, enough for storage queries. Convert.ToByte
        /// throws for levels outside 0 to 255; that is logged and IndirLevel_ keeps the value a new
        /// SymbolData starts with.
        /// </summary>
        private SymbolData ConstructDummySymbolData(int valtype, int indirLevel)
        {
            SymbolData dummy = new SymbolData();
            try
            {
                dummy.ValType_ = valtype;
                dummy.IndirLevel_ = Convert.ToByte(indirLevel);
            }
            catch(Exception exc)
            {
                LogComponent.logCritical(exc, MethodBase.GetCurrentMethod().ToString());
                LogComponent.logStack(exc, "");
            }

            return dummy;
        }

        unsafe public uint GetElementStorage(int valtype, int indirLevel)
        {
            // Levels 0 and 1 both go to Ti_ with this dummy, so Ti_ decides the size of a single
            // pointer.
            SymbolData sd = ConstructDummySymbolData(valtype, indirLevel);
            // Returns bytes, while Ti_ works in bits: 32 bits gives 4. Past one level of
            // indirection the size is the engine's pointer size, 4 bytes.
            uint num = indirLevel > 1 ? 4 : Ti_.GetElementStorage(sd) / 8;

            return num;
        }

        /// <summary>
        /// Saves the currently selected tab
        /// </summary>
        public void SaveCurrentlySelectedTab()
        {
            // Saves under the tab's recorded file name; SaveTabAt prompts only when that name is
            // missing on an untitled tab or is empty.
            int tabIdx = TCM_.GetSelectedTabIndex();
            string fileName = TCM_.GetFileNameAt(tabIdx);
            SaveTabAt(tabIdx, fileName);
        }

        /// <summary>
        /// A null name on an untitled tab, or an empty name on any tab, opens the save dialog;
        /// SaveCurrentlySelectedTabAs relies on the empty-name case to force the prompt. Cancelling
        /// returns without saving. Otherwise SaveTabToFile writes the text and the Scintilla save
        /// point is set, so the editor reports the buffer as unmodified.
        /// </summary>
        public void SaveTabAt(int tabIndex, string fileName)
        {
            try
            {
                //if the tab is untitled and doesn't have a defined name yet
                if ((fileName == null && TCM_.IsUntitled(tabIndex)) || (fileName == ""))
                {
                    TCSaveFileDialog sfd = new TCSaveFileDialog(FileOpType.FILE_OPEN_SOURCE);

                    //record result using ShowDialog()
                    fileName = sfd.ShowDialog();
                    if (fileName == String.Empty)
                        return;

                    //assign tab info FileName_, TabText and file ext
                    TCM_.SetFileNameAt(fileName, tabIndex);
                    // The tab header shows what GetFileName returns for the chosen path, while the
                    // full path is stored as the tab's file name.
                    TCM_.ScinTab_.SetTextAt(tabIndex, GetFileName(fileName));
                }

                // SaveTabToFile chooses the path from the tab info's Untitled_ flag, not from
                // fileName, and prompts again itself if that flag is still set.
                SaveTabToFile(tabIndex);
                FormSendMessage(TCM_.GetScinHandleAt(tabIndex), SCI_SETSAVEPOINT, IntPtr.Zero, IntPtr.Zero);
            }
            catch(Exception exc)
            {
                LogComponent.logCritical(exc, MethodBase.GetCurrentMethod().ToString());
                LogComponent.logStack(exc, "");
            }
        }

        public void SaveCurrentlySelectedTabAs()
        {
            SaveTabAt(TCM_.GetSelectedTabIndex(), string.Empty);
        }

        /// <summary>
        /// Writes the tab's text, taken as raw bytes from ProjWin_.Parent_.GetText(idx), to the
        /// tab's stored file name, or to a path chosen in the dialog when the tab is untitled;
        /// cancelling that dialog writes nothing. A path chosen here is not stored back on the tab.
        /// </summary>
        public void SaveTabToFile(int idx)
        {
            string fileName=string.Empty;

            //if the file does not have a name, must get a new one from user by launching the file dialog. 
            //This case is required since we can't just make a file out of nothing
            if(TCM_.GetTabInfoAt(idx).Untitled_)
            {
                TCSaveFileDialog sfd = new TCSaveFileDialog(FileOpType.FILE_OPEN_SOURCE);
                //record result
                fileName = sfd.ShowDialog();
                    
                //if the user closes the file dialog prematurely
                if (fileName == String.Empty)
                    return;
            }
            //file has an existing name so use it.
            else
            {
                fileName = TCM_.GetTabInfoAt(idx).FileName_;
            }

            try
            {
                byte[] text = ProjWin_.Parent_.GetText(idx);
                WriteBytesToFile(fileName, text);                
            }
            catch(Exception exc)
            {
                LogComponent.logCritical(exc, MethodBase.GetCurrentMethod().ToString());
                LogComponent.logStack(exc, "");
            }
        }

        /// <summary>
        /// Closes every tab whose file name exactly equals an entry of ProjectSettings_.Files_.
        /// </summary>
        public void CloseAllProjectTabs()
        {
            try
            {
                // The loop runs backwards so that, when RemoveTab drops entry i from TabInfoL_,
                // the entries still to be checked, all below i, keep their indices.
                for (int i = TCM_.TabInfoL_.Count - 1; i >= 0; --i)
                {
                    for (int j = 0; j < ProjectSettings_.Files_.Count; ++j)
                    {
                        if (TCM_.TabInfoL_[i].FileName_ == ProjectSettings_.Files_[j])
                        {
                            TCM_.RemoveTab(i);
                            // break stops comparing a tab that has just been removed.
                            break;
                        }
                    }
                }
            }
            catch(Exception exc)
            {
                LogComponent.logCritical(exc, MethodBase.GetCurrentMethod().ToString());
                LogComponent.logStack(exc, "");
            }
        }

        public void SaveAllTabs()
        {
            try
            {
                //save from top to bottom
                for (int tabIdx = 0; tabIdx < TCM_.TabInfoL_.Count - 1; ++tabIdx)
                {
                    // The loop bound stops one short of TabInfoL_.Count, so the last tab is never
                    // saved here; PopulateTabFromFile likewise treats the last tab as the browser
                    // tab. Each save prompts for a name if the tab has none.
                    if (TCM_.IsDirtyAt(tabIdx))
                    {
                        string fileName = TCM_.GetFileNameAt(tabIdx);
                        SaveTabAt(tabIdx, fileName);
                        FormSendMessage(TCM_.GetScinHandleAt(tabIdx), SCI_SETSAVEPOINT, IntPtr.Zero, IntPtr.Zero);
                    }
                }
            }
            catch(Exception exc)
            {
                LogComponent.logCritical(exc, MethodBase.GetCurrentMethod().ToString());
                LogComponent.logStack(exc, "");
            }
        }

        /// <summary>
        /// An existing tab for fileName is just selected. Otherwise the file goes into the first
        /// tab with an empty name, else into the tab FindUntitledTab reports, and only when both
        /// are missing into a new project-source tab loaded from disk. The last tab is never
        /// reused, as it is taken to be the browser tab.
        /// </summary>
        public void PopulateTabFromFile(string fileName)
        {
            try
            {
                //if file is already in an open tab, goto that tab
                int samefileIdx = TCM_.FileListSearch(fileName);
                if (samefileIdx != -1)
                {
                    TCM_.SetSelectedTabIndex(samefileIdx);
                    return;
                }

                // FileListSearch with an empty string finds a tab that has no file name yet.
                int untitledIdx = TCM_.FileListSearch("");
                int numTabs = TCM_.ScinTab_.TabCount;
                int indexBrowserTab = numTabs - 1;

                int unusedInitialTab = TCM_.FindUntitledTab();

                //if there is a NEW untitled tab, populate it with the filename
                if ((untitledIdx != -1) && (untitledIdx != indexBrowserTab))
                {
                    //goto tab
                    TCM_.SetSelectedTabIndex(untitledIdx);

                    //set the File Name for the NEW tab
                    TCM_.SetFileNameAt(fileName, TCM_.GetSelectedTabIndex());

                    //populate it, with looking at NOTHING!
                    TCM_.PopulateTab(TCM_.TabInfoL_[TCM_.GetSelectedTabIndex()]);
                }
                //if there is an unused initial tab, use it 
                else if ((unusedInitialTab != -1) && (unusedInitialTab != indexBrowserTab))
                {
                    //goto tab
                    TCM_.SetSelectedTabIndex(unusedInitialTab);

                    //set the File Name for the NEW tab
                    TCM_.SetFileNameAt(fileName, TCM_.GetSelectedTabIndex());

                    //populate it, with looking at NOTHING!
                    TCM_.AdjustTabInfo(TCM_.TabInfoL_[TCM_.GetSelectedTabIndex()], fileName, true);
                    // Unlike the empty-name branch, AdjustTabInfo has just updated this tab's info
                    // for the new file name before it is populated.
                    TCM_.PopulateTab(TCM_.TabInfoL_[TCM_.GetSelectedTabIndex()]);
                }
                else
                {
                    TCM_.AddNewTab(/*IsProjectSource*/true, fileName, /*createFile*/false, /*reloadFromFile*/true, /*isBrowser*/false);
                }
            }
            catch(Exception exc)
            {
                LogComponent.logCritical(exc, MethodBase.GetCurrentMethod().ToString());
                LogComponent.logStack(exc, "");
            }
        }

        /// <summary>
        /// Must run before any struct callback or decoding, since StructInfoCallback clears and
        /// fills these two objects and the decoding methods query them.
        /// </summary>
        void InitializeCodeWorks()
        {
            StructList_ = new List<StructData>();
            Ti_ = new TypeInfo();
        }

        /// <summary>
        /// Callback for error text
        /// </summary>
        unsafe public void ErrorCallback(byte* buf, int bufLen)
        {
            try
            {
                // Copies bufLen bytes from the native buffer into managed memory before use; a
                // negative bufLen throws here and is only logged.
                byte[] stringBuf = new byte[bufLen];

                //fill buffer straight from pointer
                for (int i = 0; i < bufLen; ++i)
                    stringBuf[i] = buf[i];

                // ASCII decoding turns each byte above 127 into '?'.
                string errText = Encoding.ASCII.GetString(stringBuf, 0, bufLen);
                // Invoke runs ErrorHandler on the UI thread and blocks the calling thread until it
                // returns.
                if (this.InvokeRequired)
                {

                    MethodInvoker f = new MethodInvoker(() => { ErrorHandler(errText); });
                    this.Invoke(f);
                }
                else
                {
                    ErrorHandler(errText);
                }
            }
            catch (Exception exc)
            {
                LogComponent.logCritical(exc, MethodBase.GetCurrentMethod().ToString());
                LogComponent.logStack(exc, "");
            }
        }

        /// <summary>
        /// Appends native output text to the console box and scrolls it to the bottom, using the
        /// same copy and ASCII decoding as ErrorCallback.
        /// </summary>
        unsafe public void OutCallback(byte* buf, int bufLen)
        {
            try
            {
                byte[] stringBuf = new byte[bufLen];

                //fill buffer straight from pointer
                for (int i = 0; i < bufLen; ++i)
                    stringBuf[i] = buf[i];

                string newText = Encoding.ASCII.GetString(stringBuf, 0, bufLen);
                if (this.InvokeRequired)
                {

                    // Off the UI thread the append and the scroll are two separate blocking
                    // Invokes, the scroll running after the text is set.
                    MethodInvoker g = new MethodInvoker(() =>
                    {
                        // Assigning Text replaces the box's whole content with the old text plus
                        // the new piece.
                        frmConsole.rtbOutput.Text += newText;
                    });
                    this.Invoke(g);

                    MethodInvoker f = new MethodInvoker(() => { ScrollBottom(frmConsole.rtbOutput.Handle); });
                    this.Invoke(f);

                }
                else
                {
                    frmConsole.rtbOutput.Text += newText;
                    ScrollBottom(frmConsole.rtbOutput.Handle);
                }
            }
            catch (Exception exc)
            {
                LogComponent.logCritical(exc, MethodBase.GetCurrentMethod().ToString());
                LogComponent.logStack(exc, "");
            }
        }

        /// <summary>
        /// Decodes a list of dynamic memory blocks and hands it to every ObjForm. The stream holds
        /// a count, then per block an address, a size and a third value that is read and discarded;
        /// each block is recorded with false as its flag.
        /// </summary>
        unsafe public void DynamicMemoryCallback(byte* buf, int bufLen)
        {
            try
            {
                // The window stays locked for the whole update and is unlocked on both the normal
                // and the error path.
                LockWindow();

                byte* start = buf;

                BitReader br = new BitReader();
                br.LoadStream(start, bufLen);

                int num = br.Build4(ref start);

                List<DynamicMemoryInfo> dynL = new List<DynamicMemoryInfo>();
                for (int i = 0; i < num; ++i)
                {
                    uint localAddr = (uint)br.Build4(ref start);
                    uint memSize = (uint)br.Build4(ref start);
                    br.Build4(ref start);

                    dynL.Add(new DynamicMemoryInfo(localAddr, memSize, false));
                }

                foreach(ObjForm of in ObjFormManager_.ObjFormLst_)
                {
                    // Every form gets the same list object, delivered on the UI thread with one
                    // blocking Invoke per form.
                    Invoke((MethodInvoker)delegate
                    {
                        of.DynamicMemory(dynL);
                    });
                }


                UnlockWindow();
            }
            catch(Exception exc)
            {
                LogComponent.logCritical(exc, MethodBase.GetCurrentMethod().ToString());
                LogComponent.logStack(exc, "");
                UnlockWindow();
            }
        }

        /// <summary>
        /// Gives every ObjForm open now the same read-only address range, addr1 to addr2, set
        /// directly on the calling thread; forms created later do not receive it here.
        /// </summary>
        public void StringLiteralCallback(uint addr1, uint addr2)
        {
            try
            {
                foreach (ObjForm f in ObjFormManager_.ObjFormLst_)
                {
                    f.ReadOnlyStartAddr_ = addr1;
                    f.ReadOnlyEndAddr_ = addr2;
                }
            }
            catch(Exception exc)
            {
                LogComponent.logCritical(exc, MethodBase.GetCurrentMethod().ToString());
                LogComponent.logStack(exc, "");
            }
        }

        /// <summary>
        /// Replaces all struct and union layouts: StructList_ and Ti_ are cleared, then each record
        /// in the stream is parsed and added to both, so GetStructData and Ti_ see the same set. If
        /// parsing fails partway, the layouts read before the failure stay.
        /// </summary>
        unsafe public void StructInfoCallback(byte* buf, int bufLen)
        {
            try
            {
                StructList_.Clear();
                Ti_.Clear();

                BitReader Breader = new BitReader();
                Breader.LoadStream(buf, bufLen);

                byte* brorig = buf;
                
                // Each record holds a name, a union flag, the type number, the storage, a field
                // count, then per field its name, type, bit position, bit size, pointer and array
                // flags, indirection level, dimension count and one element count per dimension.
                while (!Breader.Done())
                {
                    StructData sd = new StructData();
                    sd.Name_ = Breader.BuildString(ref brorig);
                    // Any nonzero byte marks a union, while the pointer and array flags below are
                    // true only for exactly 1.
                    sd.IsUnion_ = Breader.Build1(ref brorig) == 0 ? false : true;
                    sd.Valtype_ = Breader.Build4(ref brorig);
                    sd.Storage_ = (uint)Breader.Build4(ref brorig);
                    
                    int NumFields = Breader.Build4(ref brorig);
                    sd.Fields_ = new List<SymbolData>();
                    for (int i = 0; i < NumFields; ++i)
                    {
                        SymbolData fld = new SymbolData();

                        fld.Symbol_ = Breader.BuildString(ref brorig);
                        fld.ValType_ = Breader.Build4(ref brorig);
                        fld.Bitpos_ = Breader.Build4(ref brorig);
                        fld.Bitsize_ = Breader.Build4(ref brorig);
                        fld.IsPtr_ = Breader.Build1(ref brorig) == 1 ? true : false;
                        fld.IsArr_ = Breader.Build1(ref brorig) == 1 ? true : false;
                        fld.IndirLevel_ = Breader.Build1(ref brorig);
                        fld.NumDims_ = Breader.Build1(ref brorig);
                        fld.NumElems_ = new List<uint>();
                        uint elems = 1;
                        for (int j = 0; j < fld.NumDims_; ++j)
                        {
                            uint val = (uint)Breader.Build4(ref brorig);
                            fld.NumElems_.Add(val);
                            elems *= val;
                        }
                        // Fields start with value "0"; AddStructFields reads the displayed values
                        // into clones, leaving these layout entries unchanged.
                        fld.Value_ = "0";

                        sd.Fields_.Add(fld);
                    }

                    StructList_.Add(sd);
                    Ti_.AddStructData(sd);
                }
            }
            catch (Exception exc)
            {
                LogComponent.logCritical(exc, MethodBase.GetCurrentMethod().ToString());
                LogComponent.logStack(exc, "");
            }
        }

        /// <summary>
        /// Unlike callers of GetStructData, nothing here handles a missing layout, so an unknown
        /// valtype throws a NullReferenceException to the caller.
        /// </summary>
        public uint GetStructStorage(int valtype)
        {
            StructData sd = StructList_.Find(x => x.Valtype_ == valtype);
            return sd.Storage_;
        }

        /// <summary>
        /// Returns the first layout whose Valtype_ equals valtype, or null when none matches.
        /// </summary>
        public StructData GetStructData(int valtype)
        {
            return StructList_.Find(x => x.Valtype_ == valtype);
        }
    }
}
