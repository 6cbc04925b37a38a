/*
 * Maps C type codes to names and storage sizes. Primitive codes are bit flags, combined by adding
 * them, and they index a name table. Any code above QUAL_VOLATILE is a struct id looked up in
 * StructList_, which AddStructData fills and Clear empties. The storage methods return sizes in
 * bits: GetTotalStorage multiplies GetElementStorage, which branches to the primitive or the
 * struct size, by the symbol's total element count.
 */
using System;
using System.Collections.Generic;
using System.Linq;

namespace TelnoNia
{
    public class TypeInfo
    {
        /// <summary>
        /// Indexed directly by a combined flag value, so it has 0x1001 slots to reach QUAL_VOLATILE
        /// (0x1000). Codes with no entry give null.
        /// </summary>
        String[] ValTypeStrings = new String[0x1001];
        List<StructData> StructList_ = new List<StructData>();

        public enum ValType
        {
	        TYPE_VOID		    = 0x001,
	        TYPE_CHAR		    = 0x002,
	        TYPE_SHORT		    = 0x004,
	        TYPE_INT	    	= 0x008,
	        TYPE_LONG		    = 0x010,
	        TYPE_FLOAT	    	= 0x020,
	        TYPE_DOUBLE		    = 0x040,
	        TYPE_SIGNED		    = 0x080,
	        TYPE_UNSIGNED		= 0x100,
	        TYPE_LONG_LONG      = 0x200,
	        TYPE_ENUM		    = 0x400,
	        QUAL_CONST		    = 0x800,        //These need to be 0x800 and 0x1000 for comparison
	        QUAL_VOLATILE	    = 0x1000        //reasons in CaretCalculation.cs
        };//ValType

        public TypeInfo()
        {
            ValTypeStrings[(int)ValType.TYPE_VOID] = "void";
            ValTypeStrings[(int)ValType.TYPE_CHAR] = "char"; 
            ValTypeStrings[(int)ValType.TYPE_SHORT] = "short"; 
            ValTypeStrings[(int)ValType.TYPE_INT] = "int"; 
            // The flags are distinct bits, so adding them is the same as ORing them; short int is
            // 0x004 + 0x008 = 0x00C.
            ValTypeStrings[(int)ValType.TYPE_SHORT + (int)ValType.TYPE_INT] = "short int"; 
            ValTypeStrings[(int)ValType.TYPE_LONG] = "long"; 
            ValTypeStrings[(int)ValType.TYPE_LONG + (int)ValType.TYPE_INT] = "long int"; 
            ValTypeStrings[(int)ValType.TYPE_FLOAT] = "float"; 
            ValTypeStrings[(int)ValType.TYPE_DOUBLE] = "double"; 
            ValTypeStrings[(int)ValType.TYPE_SIGNED] = "signed"; 
            ValTypeStrings[(int)ValType.TYPE_UNSIGNED] = "unsigned"; 
            ValTypeStrings[(int)ValType.TYPE_UNSIGNED + (int)ValType.TYPE_INT] = "unsigned int"; 
            ValTypeStrings[(int)ValType.TYPE_UNSIGNED + (int)ValType.TYPE_CHAR] = "unsigned char"; 
            ValTypeStrings[(int)ValType.TYPE_UNSIGNED + (int)ValType.TYPE_SHORT] = "unsigned short"; 
            ValTypeStrings[(int)ValType.TYPE_UNSIGNED + (int)ValType.TYPE_LONG] = "unsigned long"; 
            ValTypeStrings[(int)ValType.TYPE_DOUBLE + (int)ValType.TYPE_LONG] = "long double";
            ValTypeStrings[(int)ValType.TYPE_LONG_LONG] = "long long";
            ValTypeStrings[(int)ValType.TYPE_LONG_LONG + (int)ValType.TYPE_INT] = "long long int";
            // 0x200 + 0x100 + 0x008 = 0x308.
            ValTypeStrings[(int)ValType.TYPE_LONG_LONG + (int)ValType.TYPE_UNSIGNED + (int)ValType.TYPE_INT] = "long long unsigned int";
            ValTypeStrings[(int)ValType.TYPE_ENUM] = "enum";
            ValTypeStrings[(int)ValType.QUAL_CONST] = "const";
            ValTypeStrings[(int)ValType.QUAL_VOLATILE] = "volatile";
        }//constructor

        public void AddStructData(StructData sd)
        {
            StructList_.Add(sd);
        }

        public String GetStructTypeString(int valtype)
        {
            // List.Find returns null when no struct has this code, and reading Name_ then throws
            // NullReferenceException to the caller.
            return StructList_.Find(sd => sd.Valtype_ == valtype).Name_;
        }

        /// <summary>
        /// Codes above QUAL_VOLATILE go to the struct list; all other codes index ValTypeStrings
        /// and must lie between 0 and 0x1000.
        /// </summary>
        public String GetTypeString(int valtype)
        {
            if (valtype > (int)ValType.QUAL_VOLATILE)
            {
                return GetStructTypeString(valtype);
            }
            else
            {
                return ValTypeStrings[valtype];
            }
        }

        public int GetNumFields(int valtype)
        {
           StructData sd = StructList_.Find(strd => strd.Valtype_ == valtype);
           // An unknown code throws here just as it does in GetStructTypeString.
           return sd.Fields_.Count;
        }

        /// <summary>
        /// Counts the elements across all fields of a struct, recursing into fields that hold a
        /// struct by value. Each field adds its own element count times one plus the nested
        /// struct's count. For fields int x[3] and struct B b, where B has two ints, x gives 3 and
        /// b gives 1 × (1 + 2) = 3, for a total of 6.
        /// </summary>
        public uint GetTotNumFieldElems(int valtype)
        {
            StructData sd = StructList_.Find(strd => strd.Valtype_ == valtype);
            uint totnumelems = 0, numelems;

            try
            {
                foreach (SymbolData fieldsd in sd.Fields_)
                {
                    numelems = 1;

                    //If a struct, then find the num of elems for that struct then multiply 
                    if (this.IsStruct(fieldsd.ValType_) && fieldsd.IndirLevel_ == 0)
                    {
                        // Pointers to structs are not followed, so a struct that points to itself
                        // does not recurse without end.
                        numelems += GetTotNumFieldElems(fieldsd.ValType_);
                    }

                    totnumelems += (fieldsd.GetTotNumElems() * numelems);
                }
                //totnumelems, at this point, holds the # of elements including the # of array elems
            }
            catch (Exception err)
            {
                LogComponent.logCritical(err, System.Reflection.MethodBase.GetCurrentMethod().ToString());
                LogComponent.logStack(err, "");
            }
            return totnumelems;
        }//GetTotNumFieldElems


        public bool IsStruct(int valtype)
        {
            return (valtype > (int)ValType.QUAL_VOLATILE);
        }

        /// <summary>
        /// Returns bits: 32 for any pointer, otherwise the registered struct's Storage_ times 8.
        /// </summary>
        public unsafe uint GetStructStorage(SymbolData sd)
        {
            if (sd.IndirLevel_ != 0)
            {
                // A pointer takes the engine's 4 bytes, 32 bits, whatever the host's pointer size.
                return 32;
            }

            //We get the struct info from the valtype.  The idx 
            //keeps track of the current idx of each struct in the StructList.
            //So match up with the current idx and get the total size of the
            //stuct
            StructData data = StructList_.Find(strd => strd.Valtype_ == sd.ValType_);

            return data.Storage_ * 8;
        }

        /// <summary>
        /// Returns bits. Flags are tested in the same order as in BitReader.ReadMemValue: float
        /// first, then double, char, short and long long. Anything else, such as int, long or enum,
        /// takes 4 bytes.
        /// </summary>
        public unsafe uint GetPrimitiveStorage(SymbolData sd)
        {
            uint storage = 0;
            try
            {
                if (sd.IndirLevel_ != 0)        //Pointer
                {
                    storage = 4;        //the engine's pointers are 4 bytes
                } 
                else if (sd.Bitsize_ > 0 && sd.IsArr_ == false)
                {
                    // A bit-field outside an array returns its width as it is, already in bits,
                    // and skips the multiply by 8 below; Bitsize_ 3 gives 3.
                    return (uint)sd.Bitsize_;
                }
                else
                {
                    if ((sd.ValType_ & 0x20) != 0)            //float
                    {
                        storage = 4;
                    }
                    else if ((sd.ValType_ & 0x40) != 0)       //double
                    {
                        storage = 8;
                    }
                    else if ((sd.ValType_ & 0x2) != 0)        //char
                    {
                        storage = 1;
                    }
                    else if ((sd.ValType_ & 0x4) != 0)        //short
                    {
                        storage = 2;
                    }
                    else if ((sd.ValType_ & 0x200) != 0)
                    {
                        //Long long
                        storage = 8;
                    }
                    else
                    {
                        storage = 4;
                    }
                }
            }
            catch (Exception err)
            {
                LogComponent.logCritical(err, System.Reflection.MethodBase.GetCurrentMethod().ToString());
                LogComponent.logStack(err, "");
            }
            //This is bits
            return storage * 8;
        }

        public uint GetTotalStorage(SymbolData sd)
        {
            uint elemstorage = GetElementStorage(sd);

            // An int array with dimensions 2 and 3 gives 32 × 6 = 192 bits.
            return elemstorage * sd.GetTotNumElems();
        }

        public uint GetElementStorage(SymbolData sd)
        {
            if (this.IsStruct(sd.ValType_) == false)
            {
                return GetPrimitiveStorage(sd);
            }
            else
            {
                return GetStructStorage(sd);
            }
        }

        /// <summary>
        /// True only when exactly one field is a pointer to this same struct type. Primitives, and
        /// structs with no such pointer or with two or more, return false. An unknown struct code
        /// leaves data null; the resulting exception is logged, and the method also returns false.
        /// </summary>
        public bool IsSelfReferential(int valtype)
        {
            try
            {
                if (valtype <= (int)ValType.QUAL_VOLATILE)
                {
                    return false;
                }

                StructData data = StructList_.Find(new Predicate<StructData>((strd) => strd.Valtype_ == valtype));
                int count = 0;

                foreach(SymbolData fd in data.Fields_)
                {
                    if (fd.ValType_ == valtype && fd.IndirLevel_ > 0)
                    {
                        count++;
                    }
                }

                return (count == 1);
            }
            catch (Exception err)
            {
                LogComponent.logCritical(err, System.Reflection.MethodBase.GetCurrentMethod().ToString());
                LogComponent.logStack(err, "");
            }

            return false;
        }//IsSelfReferential

        public void Clear()
        {
            // Removes only the struct definitions; the primitive name table stays.
            StructList_.Clear();
        }

    }//TypeInfo
}
