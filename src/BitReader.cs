/*
 * Reads values out of a raw block of memory, either whole bytes or bit fields of any width up to
 * an int. LoadStream points the reader at the memory; ReadByte takes bytes one at a time into the
 * int bit buffer readData, and Read_internal hands out bits from the bottom of that buffer. Read
 * joins those pieces into wider values. The typed readers copy bytes into a caller's array and
 * decode them with BitConverter, and ReadMemValue picks one of them from a SymbolData's type flags
 * and returns the value as text. Stream_ and ByteCount_ move together, and Align throws away a
 * partly used byte.
 */
using System;
using System.Text;
using System.Reflection;

namespace TelnoNia
{
    public unsafe class BitReader
    {
        /// <summary>
        /// Number of bits loaded into readData but not yet handed out; startPosition is the next
        /// bit to return and endPosition is one past the last loaded bit.
        /// </summary>
        public int InBuffer { get { return this.endPosition - this.startPosition; } }
        /// <summary>
        /// Each new byte is ORed in above the bits already held, so older bits sit at the low end.
        /// Read_internal shifts consumed bits out once startPosition reaches 8, which keeps the
        /// buffer inside an int.
        /// </summary>
        private int readData;
        private int startPosition;
        private int endPosition;

        /// <summary>
        /// Size_ is the byte count LoadStream allows; ByteCount_ counts bytes taken from Stream_,
        /// and ReadByte stops at Size_.
        /// </summary>
        private int Size_;
        private int ByteCount_;

        /// <summary>
        /// Points at the next unread byte and is dereferenced directly, so the memory must stay
        /// valid and in place for as long as reads go on.
        /// </summary>
        private byte* Stream_;
        private byte* SavePoint_;

        public BitReader()
        {
            
        }//Constructor

        public void LoadStream(byte* stream, int size)
        {
            this.Stream_ = stream;
            this.Size_ = size;
            this.ByteCount_ = 0;

            // Empties the bit buffer so that bits left over from an earlier stream do not mix into
            // the first read of this one.
            this.Align();
        }//LoadStream

        public void SetSavePoint()
        {
            // Only the byte position is saved; bits already held in readData are not part of the
            // save point.
            this.SavePoint_ = this.Stream_;
        }//SetSavePoint

        public void RestoreSavePoint()
        {
            // ByteCount_ is rewound by the number of bytes the pointer has moved since the save.
            // Saved at offset 10 and now at 14, the count drops by 4, which keeps Done and
            // ReadByte's end check in step with Stream_.
            this.ByteCount_ -= (int)(this.Stream_ - this.SavePoint_);
            this.Stream_ = this.SavePoint_;
        }//RestoreSavePoint

        /// <summary>
        /// Skips size bits. The odd bits are read through the bit buffer and dropped, then whole
        /// bytes are skipped on the raw pointer. For size 20, four bits are read and two bytes
        /// skipped. The byte skip counts from Stream_, not from the bit position, and is not
        /// checked against Size_.
        /// </summary>
        public void Advance(int size)
        {
            try
            {
                this.Read(size % 8);

                int sizeInBytes = size / 8;
                this.ByteCount_ += sizeInBytes;
                this.Stream_ += sizeInBytes;
            }
            catch (Exception err)
            {
                LogComponent.logCritical(err, MethodBase.GetCurrentMethod().ToString());
                LogComponent.logStack(err, "");
            }

        }//Advance


        /// <summary>
        /// True once every byte has been fetched from the stream; bits still waiting in the buffer
        /// are not counted.
        /// </summary>
        public bool Done()
        {
            return (this.ByteCount_ >= this.Size_);
        }

        /// <summary>
        /// Returns the next byte as 0 to 255, or -1 once Size_ bytes have been taken, so end of
        /// stream can be told apart from a zero byte.
        /// </summary>
        private int ReadByte()
        {
            if (this.ByteCount_ >= this.Size_)
            {
                return -1;
            }

            ++this.ByteCount_;
            return *(this.Stream_++);
        }

        /// <summary>
        /// Loads whole bytes until at least bitCount bits are held. For example, with 3 bits held
        /// and 8 wanted, one byte is read and 11 bits are then held. Returns false at end of
        /// stream; any bytes read before that stay in the buffer.
        /// </summary>
        private bool EnsureData(int bitCount)
        {
            try
            {
                for (int missingPartCount = bitCount - InBuffer; missingPartCount > 0; missingPartCount -= 8)
                {
                    int nextByte = ReadByte();
                    if (nextByte < 0)
                    {
                        return false;
                    }
                    // The new byte goes above the bits already held, so within each byte the bits
                    // come out lowest first.
                    readData |= nextByte << endPosition;
                    endPosition += 8;
                }
            }
            catch (Exception err)
            {
                LogComponent.logCritical(err, MethodBase.GetCurrentMethod().ToString());
                LogComponent.logStack(err, "");
            }
            return true;
        }

        public bool ReadBit()
        {
            return Read(1) > 0;
        }

        /// <summary>
        /// Returns the next bitCount bits (0 to 8 when called from Read) as an unsigned value, or
        /// -1 if the stream ends first. A bitCount of 0 returns 0 without touching the stream.
        /// </summary>
        public int Read_internal(int bitCount)
        {
            if (!EnsureData(bitCount))
            {
                return -1;
            }
            // The mask keeps exactly bitCount bits starting at startPosition; bitCount 3 gives a
            // mask of 7.
            int res = (readData >> startPosition) & ((1 << bitCount) - 1);
            try
            {
                startPosition += bitCount;
                // Every buffered bit has been used, so the buffer goes back to empty.
                if (endPosition == startPosition)
                {
                    endPosition = 0;
                    startPosition = 0;
                    readData = 0;
                }
                else if (startPosition >= 8)
                {
                    // Drops the consumed bits. For example, the buffer held bits 0 to 15 and 11
                    // were used, so readData shifts right by 11, endPosition becomes 5 and
                    // startPosition 0.
                    readData >>= startPosition;
                    endPosition -= startPosition;
                    startPosition = 0;
                }
            }
            catch (Exception err)
            {
                LogComponent.logCritical(err, MethodBase.GetCurrentMethod().ToString());
                LogComponent.logStack(err, "");
            }
            return res;
        }

        /// <summary>
        /// Reads whole bytes first, then the leftover bits, putting earlier pieces in the higher
        /// bits. Read(12) takes a byte b and then 4 bits r and returns (b &lt;&lt; 4) | r; Read(0)
        /// returns 0. A piece that hits end of stream gives -1, and ORing that in sets every bit
        /// gathered so far, so the result comes back negative.
        /// </summary>
        public int Read(int bitCount)
        {
            int bytes = bitCount / 8;
            int remainder = bitCount % 8;

            int v = 0;
            try
            {
                for (int i = 0; i < bytes; i++)
                {
                    v = (v << 8) | Read_internal(8);
                }
                v = (v << remainder) | Read_internal(remainder);
            }
            catch(Exception err)
            {
                LogComponent.logCritical(err, MethodBase.GetCurrentMethod().ToString());
                LogComponent.logStack(err, "");
            }
            return v;
        }

        /// <summary>
        /// Fills b[0..7] in stream order and decodes them with BitConverter, which uses the host's
        /// byte order. b must hold at least 8 bytes, or the index error is logged and -1 is
        /// returned. The other typed readers follow this same pattern.
        /// </summary>
        public long Read8(ref byte[] b)
        {
            try
            {
                for (int i = 0; i < sizeof(long); i++)
                {
                    // At end of stream Read returns -1, which this cast turns into 255.
                    b[i] = (byte)Read(sizeof(byte) * 8);
                }
                return BitConverter.ToInt64(b, 0);
            }
            catch (Exception err)
            {
                LogComponent.logCritical(err, MethodBase.GetCurrentMethod().ToString());
                LogComponent.logStack(err, "");
            }

            return -1;
        }

        public int Read4(ref byte[] b)
        {
            try
            {
                for (int i = 0; i < sizeof(int); i++)
                {
                    b[i] = (byte)Read(sizeof(byte) * 8);
                }

                int retVal = (int)BitConverter.ToInt32(b, 0);

                return retVal;
            }
            catch (Exception err)
            {
                LogComponent.logCritical(err, MethodBase.GetCurrentMethod().ToString());
                LogComponent.logStack(err, "");
            }

            return -1;
        }

        public short Read2(ref byte[] b)
        {
            try
            {
                for (int i = 0; i < sizeof(short); i++)
                {
                    b[i] = (byte)Read(sizeof(byte) * 8);
                }

                short retVal = BitConverter.ToInt16(b, 0);

                return retVal;
            }
            catch (Exception err)
            {
                LogComponent.logCritical(err, MethodBase.GetCurrentMethod().ToString());
                LogComponent.logStack(err, "");
            }

            return -1;
        }

        public byte Read1(ref byte[] b)
        {
            try
            {
                b[0] = (byte)Read(sizeof(byte) * 8);

                // Returns the byte it stored in b[0]. On failure the result is 0, since a byte
                // cannot be -1.
                return b[0];
            }
            catch (Exception err)
            {
                LogComponent.logCritical(err, MethodBase.GetCurrentMethod().ToString());
                LogComponent.logStack(err, "");
            }

            return 0;
        }

        public float ReadFloat(ref byte[] b)
        {
            try
            {
                for (int i = 0; i < sizeof(float); i++)
                {
                    b[i] = (byte)Read(sizeof(byte) * 8);
                }

                float retVal = BitConverter.ToSingle(b, 0);

                return retVal;
            }
            catch (Exception err)
            {
                LogComponent.logCritical(err, MethodBase.GetCurrentMethod().ToString());
                LogComponent.logStack(err, "");
            }

            return -1.0f;
        }

        public double ReadLongDouble(ref byte[] b)
        {
            try
            {
                // Reads all 12 bytes to advance the stream; the first 10 hold the extended value,
                // which is converted to a double.
                for (int i = 0; i < 12; i++)
                {
                    b[i] = (byte)Read(sizeof(byte) * 8);
                }

                double retVal = ExtendedToDouble(b);

                return retVal;
            }
            catch (Exception err)
            {
                LogComponent.logCritical(err, MethodBase.GetCurrentMethod().ToString());
                LogComponent.logStack(err, "");
            }

            return -1.0;
        }

        /// <summary>
        /// Decodes an 80-bit extended value. b[0..7] hold the 64-bit significand with its explicit
        /// integer bit, and b[8..9] hold the sign bit and the 15-bit exponent, biased by 16383. For
        /// example, significand 0x8000000000000000 with exponent 16383 gives 1.0.
        /// </summary>
        private static double ExtendedToDouble(byte[] b)
        {
            ulong mantissa = BitConverter.ToUInt64(b, 0);
            int se = BitConverter.ToUInt16(b, 8);
            int exp = se & 0x7FFF;
            double sign = ((se & 0x8000) != 0) ? -1.0 : 1.0;
            if (exp == 0x7FFF)
            {
                // The exponent is all ones. Shifting out the integer bit leaves the fraction: zero
                // means infinity, anything else means NaN.
                return ((mantissa << 1) == 0) ? sign * double.PositiveInfinity : double.NaN;
            }
            // Dividing by 2^63 turns the integer bit into the units place, which gives m in [0,
            // 2).
            double m = (double)mantissa / 9223372036854775808.0;
            // An exponent of 0 marks a denormal, which uses a power of 1 - 16383. Values outside
            // the double range end up as infinity or zero.
            return sign * m * Math.Pow(2.0, (exp == 0 ? 1 : exp) - 16383);
        }

        public double ReadDouble(ref byte[] b)
        {
            try
            {
                for (int i = 0; i < sizeof(double); i++)
                {
                    b[i] = (byte)Read(sizeof(byte) * 8);
                }

                double retVal = BitConverter.ToDouble(b, 0);

                return retVal;
            }
            catch (Exception err)
            {
                LogComponent.logCritical(err, MethodBase.GetCurrentMethod().ToString());
                LogComponent.logStack(err, "");
            }

            return -1.0;
        }

        public int Build4(ref byte* p)
        {
            byte[] arr = new byte[sizeof(int)];
            int retVal = Read4(ref arr);
            return retVal;
        }

        public short Build2(ref byte* p)
        {
            byte[] arr = new byte[sizeof(short)];       //2
            short retVal = Read2(ref arr);
            return retVal;
        }

        public byte Build1(ref byte* p)
        {
            byte retVal = (byte)Read(sizeof(byte) * 8);
            return retVal;
        }

        public string BuildString(ref byte* p)
        {
            String buildStr = String.Empty;
            try
            {
                // Reads bytes up to a 0 terminator. At the end of the stream Read returns -1,
                // which also ends the string.
                int c = Read(sizeof(byte) * 8);
                while (c > 0)
                {
                    // Each byte is decoded as ASCII on its own, so bytes above 127 become '?'.
                    buildStr += System.Text.Encoding.ASCII.GetString(new byte[1] {(byte)c} );
                    c = Read(sizeof(byte) * 8);
                }
            }
            catch (Exception err)
            {
                LogComponent.logCritical(err, MethodBase.GetCurrentMethod().ToString());
                LogComponent.logStack(err, "");
            }

            return buildStr;
        }

        public int Build(int bitCount)
        {
            return Read(bitCount);
        }

        public void ByteAlign()
        {
            Align();
        }//ByteAlign

        /// <summary>
        /// Discards buffered bits so the next read starts at the next unread stream byte. The
        /// unread bits of a fetched byte are lost, because that byte is already counted in
        /// ByteCount_.
        /// </summary>
        public void Align()
        {
            endPosition = 0;
            startPosition = 0;
            readData = 0;
        }//Align

        /// <summary>
        /// Reads one value described by sd and returns it as text; full-width values also leave
        /// their raw bytes in sd.RawData_. ValType_ combines flags, so the order of the branches
        /// matters: pointer level, then struct ids above QUAL_VOLATILE, then float, double, char,
        /// short and long long, with everything else read as a 4-byte int. Unsigned char (0x102)
        /// reaches the char branch, and long int (0x18) falls to the int default.
        /// </summary>
        public string ReadMemValue(ref SymbolData sd, ref bool isStruct)
        {
            String buildStr = String.Empty;
            try
            {
                if (sd.IndirLevel_ != 0)
                {
                    sd.RawData_ = new byte[sizeof(int)];
                    int v = Read4(ref sd.RawData_);

                    // Pointers are read as 4 bytes and shown as 0x followed by eight hex digits.
                    buildStr += "0x" + (v).ToString("X8");
                }
                else if (sd.ValType_ > (int)TypeInfo.ValType.QUAL_VOLATILE)
                {
                    //Struct
                    buildStr += "struct";
                    // No bytes are consumed here; the caller learns through isStruct that the
                    // value was a struct.
                    isStruct = true;
                }
                else if ((sd.ValType_ & 0x20) != 0)         //Floats
                {
                    sd.RawData_ = new byte[sizeof(float)];
                    float f = ReadFloat(ref sd.RawData_);
                    buildStr += f.ToString();
                }
                else if ((sd.ValType_ & 0x40) != 0)         //double || long double
                {
                    // 0x10 is TYPE_LONG, so long double (0x50) reads 12 bytes and a plain double
                    // reads 8.
                    if ((sd.ValType_ & 0x10) != 0)      //Long double
                    {
                        sd.RawData_ = new byte[12];     //12 bytes
                        double d = ReadLongDouble(ref sd.RawData_);
                        buildStr += d.ToString();
                    }
                    else
                    {
                        sd.RawData_ = new byte[sizeof(double)]; //8 bytes
                        double d = ReadDouble(ref sd.RawData_);
                        buildStr += d.ToString();
                    }
                }
                else if ((sd.ValType_ & 0x2) != 0)          //char
                {
                    sd.RawData_ = new byte[1];

                    // A bit-field of any width other than 8 is read through Read, and its bits are
                    // not stored in RawData_, which stays zeroed. Bitsize_ 3 gives a value from 0
                    // to 7. Arrays always read the full byte.
                    if ((sd.Bitsize_ != 0) && (sd.Bitsize_ != 8) && sd.IsArr_ == false)
                    {
                        int v = Read(sd.Bitsize_);
                        buildStr += v.ToString();
                    }
                    else
                    {
                        byte s = Read1(ref sd.RawData_);
                        buildStr += s.ToString();
                    }

                }
                else if ((sd.ValType_ & 0x4) != 0)          //short
                {
                    sd.RawData_ = new byte[sizeof(short)];

                    if ((sd.Bitsize_ != 0) && (sd.Bitsize_ != 16) && sd.IsArr_ == false)
                    {
                        int v = Read(sd.Bitsize_);
                        buildStr += v.ToString();
                    }
                    else
                    {
                        short s = Read2(ref sd.RawData_);
                        buildStr += s.ToString();
                    }
                }
                else if ((sd.ValType_ & 0x200) != 0)       //Long long
                {
                    sd.RawData_ = new byte[sizeof(long)];
                    long l = Read8(ref sd.RawData_);
                    buildStr += l.ToString();
                }
                else                                        //int? Default case
                {
                    sd.RawData_ = new byte[sizeof(int)];

                    // The same bit-field rule at 32 bits: Bitsize_ 5 reads 5 bits, giving 0 to 31.
                    if ((sd.Bitsize_ != 0) && (sd.Bitsize_ != 32) && sd.IsArr_ == false)
                    {
                        int v = Read(sd.Bitsize_);
                        buildStr += v.ToString();
                    }
                    else
                    {
                        int v = Read4(ref sd.RawData_);
                        buildStr += v.ToString();
                    }
                }
            }
            catch (Exception err)
            {
                LogComponent.logCritical(err, MethodBase.GetCurrentMethod().ToString());
                LogComponent.logStack(err, "");
            }

            // After an exception has been logged, whatever text was built so far is returned,
            // possibly empty.
            return buildStr;

        }//ReadMemValue
    }//BitReader
}
