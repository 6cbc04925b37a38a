using System;
using System.Collections.Generic;
using System.Linq;
using System.Text;

namespace TelnoNia
{
    /// <summary>
    /// Describes one C program variable: its type bits, pointer level, array dimensions, address,
    /// bit-field position, its value as a string and its raw bytes.
    /// </summary>
    public class SymbolData
    {
        //Generic Information
        public bool Active_;
        public bool IsFunction_;
        public bool IsGlobal_;
        /// <summary>
        /// This is signed, so it can hold a negative position.
        /// </summary>
        public sbyte CallstackPos_;
        public bool IsStructField_;
        public int LineNo_;
        public String Symbol_;
        public String FunctionScope_;//Function where the var is defined

        //Variable Type and Location Information
        public int ValType_;
        public byte IndirLevel_;
        public byte NumDims_;
        public uint Address_;        //Base Address where the var is located/allocated
        public int Bitpos_;
        public int Bitsize_;

        public bool IsStringLiteral_;
        
        //Value
        public String Value_;   //Holds the value of the symbol in String form
        
        //Array stuff
        //These come into play for a) pointer arithmetic
        //                         b) arrays
        //                         c) structs
        

        public int Idx_;      //Value of an index into the array.  Base element is 0 

        /// <summary>
        /// Values of -1 mean "not set": LineNo_ and Idx_ are initialised to -1 in the constructor.
        /// </summary>
        public int Length_;         //Length until the EOF. Used for strings, holds
                                        //how many characters until EOF

        public List<uint> NumElems_; //Stores the # of elements in each dimension.  Dimension i
                                        //is stored in NumElems_[i].         

        public bool IsPtr_;
        public bool IsArr_;

        public byte[] RawData_;
        public String Key_;         //Key used in MemoryMap

        //Constructors	
        public SymbolData()
        {
            Active_ = false;
            IsStructField_ = false;
            IsGlobal_ = false;
            IsFunction_ = false;

            IsStringLiteral_ = false;

            LineNo_ = -1;
            Symbol_ = String.Empty;
            FunctionScope_ = String.Empty;
            IndirLevel_ = 0;
            NumDims_ = 0;
            Address_ = 0;
            Bitpos_ = 0;
            Bitsize_ = 0;

            Idx_ = -1;

            Value_ = String.Empty;

            NumElems_ = new List<uint>();

            // Starts as a one-byte buffer so it is never null. BitReader.ReadMemValue replaces it
            // with an array sized for the type.
            RawData_ = new byte[1];
            Key_ = String.Empty;
        }//Constructor

        /// <summary>
        /// Makes a deep copy. The strings, the NumElems_ list and the RawData_ array are all
        /// copied, so changing the clone does not affect the original.
        /// </summary>
        public SymbolData Clone()
        {
            //Create new SymbolData struct
            SymbolData sd = new SymbolData();

            //Copy all values
            sd.Active_ = this.Active_;	
            sd.IsFunction_ = this.IsFunction_;
            sd.IsGlobal_ = this.IsGlobal_;
            sd.CallstackPos_ = this.CallstackPos_;
            sd.IsStructField_ = this.IsStructField_;
            sd.IsStringLiteral_ = this.IsStringLiteral_;
            sd.LineNo_ = this.LineNo_;

            sd.Symbol_ = String.Copy(this.Symbol_);
            sd.FunctionScope_ = String.Copy(this.FunctionScope_);
            sd.ValType_ = this.ValType_;
            sd.IndirLevel_ = this.IndirLevel_;
            sd.NumDims_ = this.NumDims_;
            sd.Address_ = this.Address_;
            sd.Bitpos_ = this.Bitpos_;
            sd.Bitsize_ = this.Bitsize_;
            sd.IsArr_ = this.IsArr_;
            sd.IsPtr_ = this.IsPtr_;
            sd.Value_ = String.Copy(this.Value_);
            sd.Idx_ = this.Idx_;
            sd.Length_ = this.Length_;
            // Key_ is copied as it stands and not rebuilt, so the clone keeps the original's key
            // until CreateKey is called again.
            sd.Key_ = this.Key_;

            sd.NumElems_ = new List<uint>();
            for (int i = 0; i < this.NumElems_.Count; i++)
            {
                sd.NumElems_.Add(this.NumElems_[i]);
            }

            sd.RawData_ = new byte[this.RawData_.Length];
            for (int i = 0; i < this.RawData_.Length; i++)
            {
                sd.RawData_[i] = this.RawData_[i];
            }

            return sd;
        }//Clone

        /// <summary>
        /// A string literal shows every element. Any other array is capped at
        /// Form1.DefaultArrayElems, so a [1000] array shows at most that many elements.
        /// </summary>
        public uint GetDefaultNumElems()
        {
            if (this.IsStringLiteral_ == true)
            {
                return GetTotNumElems();
            }
            else
            {
                return (uint)System.Math.Min((int)GetTotNumElems(), Form1.DefaultArrayElems);
            }
        }//GetDefaulNumElems
        
        /// <summary>
        /// Returns the product of the dimension sizes. For example, int a[3][4] gives 12. A
        /// non-array gives 1. If NumDims_ is larger than the NumElems_ list, the exception is
        /// logged and the product so far is returned.
        /// </summary>
        public uint GetTotNumElems()
        {
            uint totnumelems = 1;
            try
            {
                if (this.IsArr_)
                {
                    //Add up number of elements in each dimension
                    for (int i = 0; i < this.NumDims_; i++)
                    {
                        // Uint multiplication wraps silently on very large arrays, since the code
                        // is unchecked.
                        totnumelems = totnumelems * (this.NumElems_[i]);
                    }
                }
            }
            catch (Exception err)
            {
                LogComponent.logCritical(err, System.Reflection.MethodBase.GetCurrentMethod().ToString());
                LogComponent.logStack(err, "");
            }
            //totnumelems, at this point, holds the # of elements if it was an array
            return totnumelems;
        }//GetTotNumElems

        /// <summary>
        /// The key is the symbol, index and address joined with no separator. For example, "x", 2
        /// and 100 give "x2100", which means different values can produce the same key.
        /// </summary>
        public void CreateKey()
        {
            StringBuilder buf = new StringBuilder();

            buf.Append(this.Symbol_);
            buf.Append(this.Idx_);
            buf.Append(this.Address_);

            this.Key_ = buf.ToString();
        }
    }//SymbolData
}
