using System.IO;

namespace TestResultsReader
{
	
	/// <summary>*
	/// Reads values from a stream, adding the ability
	/// to get values that are unsigned and
	/// that are consistent with what comes out of a C program.
	/// </summary>
	public class CDataByteBufferUtil
	{
        private BinaryReader _bufferRead;
		// Constructors.
		
		public CDataByteBufferUtil(Stream stream)
		{
            // Latin1 maps each byte to the char with the same code, 0 to 255. So ReadChars in
            // getString takes exactly one byte per char, and no byte is rejected.
            _bufferRead = new BinaryReader(stream, System.Text.Encoding.Latin1);
		}
		
		
		// Read position methods.
		/// <summary>
		/// Gets the read position.
		/// It is returned as a long since test results
		/// files can be larger than 2 gigs.
		/// </summary>
		public virtual long position()
		{
            return _bufferRead.BaseStream.Position;
        }
        /// <summary>
        /// Sets the read position.
        /// It is taken as a long since test results
        /// files can be larger than 2 gigs.
        /// </summary>
		public virtual void  position(long pos)
		{
		    // This setter skips the seek when there is no reader; the other positional reads do
		    // not check.
		    if ( _bufferRead != null )
		    {
                bufferReadPosition(pos);
            }

        }
		
		
		// Wrapper method for buffer position control.
		private void  bufferReadPosition(long pos)
		{
			    // Positions are absolute, counted from the start of the stream.
			    _bufferRead.BaseStream.Seek(pos, SeekOrigin.Begin);
		}
		
		
		// Reads below this point.
		/// <summary>
		/// Reads the unsigned char at the current position
		/// and returns it as a C unsigned char.
		/// Thus, there is no use of the sign bit.
		/// </summary>
		public virtual char getUnsignedByte()
		{
            // ReadByte throws EndOfStreamException at the end of the stream; the result is always
            // 0 to 255.
            return (char)(0xff & _bufferRead.ReadByte());
		}
		/// <summary> From this position.
		/// 
		/// </summary>
		public virtual char getUnsignedByte(long i)
		{
            bufferReadPosition(i);
			return getUnsignedByte();
		}
		
		public virtual bool getBoolean()
		{
			// Reads one byte, and any nonzero byte is true.
			return _bufferRead.ReadBoolean();
		}
		/// <summary> From this position.
		/// 
		/// </summary>
		/// <returns> 
		/// </returns>
		public virtual bool getBoolean(long i)
		{
            bufferReadPosition(i);
			return getBoolean();
		}

		/// <summary>
		/// Returns short here but char from the positional overload; both hold 0 to 255.
		/// </summary>
		public virtual short getUnsignedChar()
		{
			return (short) getUnsignedByte();
		}
		/// <summary> From this position.
		/// 
		/// </summary>
		public virtual char getUnsignedChar(long i)
		{
			return getUnsignedByte(i);
		}
		
		/// <summary>
		/// Reads the lsb unsigned short at the current position
		/// and returns it as a C unsigned short that
		/// has been expanded and stored in an int.
		/// Thus, there is no use of the sign bit.
		/// </summary>
		public virtual int getUnsignedShort()
		{
            // Make sure these are unsigned.
            return 0xffff & _bufferRead.ReadUInt16();
        }
        /// <summary> From this position.
        /// 
        /// </summary>
        public virtual int getUnsignedShort(long i)
		{
            // Positional overloads seek and then read, leaving the position just past the value,
            // so later reads continue from there.
            bufferReadPosition(i);
			return getUnsignedShort();
		}
		
		/// <summary>
		/// Reads the lsb int at the current position
		/// and returns it as a C unsigned int that
		/// has been expanded and stored in a long.
		/// Thus, there is no use of the sign bit.
		/// </summary>
		public virtual long getUnsignedInt()
		{
			// Make sure it is unsigned.
			return 0xffffffffL & _bufferRead.ReadUInt32();
		}
		/// <summary> From this position.
		/// 
		/// </summary>
		public virtual long getUnsignedInt(long i)
		{
            bufferReadPosition(i);
			return getUnsignedInt();
		}
		
		/// <summary>
		/// Reads the lsb long at the current position
		/// and returns it as a C long.
		/// </summary>
		public virtual int getLong()
		{
			// Four bytes, little-endian and signed: bytes 01 00 00 00 give 1, and FF FF FF FF give
			// -1.
			return _bufferRead.ReadInt32();
		}
		/// <summary> From this position.
		/// 
		/// </summary>
		public virtual int getLong(long i)
		{
            bufferReadPosition(i);
			return getLong();
		}
		
		
		/// <summary> Reads a string at a set position.
		/// the length is not a Pascal string length.
		/// </summary>
		public virtual string getString(long pos, int maxLength, int length)
		{
            // Every string reader here interns its result, so repeated names share one instance
            // that lives for the rest of the process.
            bufferReadPosition(pos);
            /* Here, the length defines the number of chars
             * to read, limited by the max length.
             */
            int lenForArr = length;
            // The count is clamped, not rejected: length 100 with maxLength 80 reads 80 chars.
            if (lenForArr > maxLength)
            {
                lenForArr = maxLength;
            }
            // Read the chars.
            char[] readArr = _bufferRead.ReadChars(lenForArr);
            // Return after interning.
            return (System.String.Intern(new System.String(readArr)));
        }
		
		/// <summary> No stop character.</summary>
		public virtual string getCharArrayString(int length)
		{
			// Passing length as stopPos keeps every byte read, trailing zero bytes included, so an
			// 8-byte field holding "AB" comes back 8 chars long.
			return getCharArrayString(length, length);
		}
		
		/// <summary> Reads length bytes and keeps the chars before stopPos.
		/// </summary>
		public virtual string getCharArrayString(int length, int stopPos)
		{
            // Read the bytes.
            byte[] readBytes = _bufferRead.ReadBytes(length);
            // Create the destination char array.
            char[] charArr = new char[readBytes.Length];
            // Copy the chars to the destination char array.
            readBytes.CopyTo(charArr, 0);
            // Return after interning.
            return (System.String.Intern(new System.String(charArr, 0, stopPos)));
        }
		/// <summary> From this position.
		/// 
		/// </summary>
		public virtual string getCharArrayString(long pos, int maxLength, int stopPos)
		{
			// All maxLength bytes are read, so the position ends past the whole field even when
			// stopPos is shorter. A stopPos beyond the bytes actually read throws
			// ArgumentOutOfRangeException.
			bufferReadPosition(pos);
			return getCharArrayString(maxLength, stopPos);
		}
		
		/// <summary> When the first byte specifies how many characters to follow.
		/// The length passed in (which is the max length) is the total size
		/// of the array that was made as a Pascal string.
		/// </summary>
		public virtual string getPascalString(int length)
		{
            // Read the bytes.
            byte[] readBytes = _bufferRead.ReadBytes(length);
            // The count excludes the count byte itself, so an 80-byte field holds at most 79
            // chars, and a larger count throws. The position ends past all length bytes whatever
            // the count.
            byte charCount = readBytes[0];
            // Create the destination char array.
            char[] charArr = new char[readBytes.Length];
            // Copy the chars to the destination char array.
            readBytes.CopyTo(charArr, 0);
            // Return after interning, skipping the first byte.
            return (System.String.Intern(new System.String(charArr, 1, charCount)));
        }
		/// <summary> When the first byte specifies how many characters to follow.
		/// The length passed in (which is the max length) is the total size
		/// of the array that was made as a Pascal string.
		/// 
		/// </summary>
		public virtual string getPascalString(long pos, int length)
		{
			bufferReadPosition(pos);
			return getPascalString(length);
		}
		
		public virtual short getShort()
		{
			return _bufferRead.ReadInt16();
		}
		
		/// <summary> The first byte specifies how many characters to follow.
		/// 
		/// </summary>
		public virtual string getPascalString()
		{
            // Reads 1 + count bytes, at most 256, and leaves the position right after the string
            // rather than at the end of a fixed field. If the stream ends early, the string
            // constructor throws.
            byte charCount = _bufferRead.ReadByte();
            // Read the rest.
            byte[] readBytes = _bufferRead.ReadBytes(charCount);
            // Create the destination char array.
            char[] charArr = new char[readBytes.Length];
            // Copy the chars to the destination char array.
            readBytes.CopyTo(charArr, 0);
            // Return after interning.
            return (string.Intern(new string(charArr, 0, charCount)));
        }
		/// <summary> A packed array of chars that is stored as a single byte, has
		/// a stop char when there is no more stuff.  This is created
		/// by a pascal program.
		/// </summary>
		public virtual string getPascalPackedArray(int length)
		{
			return getCharArrayString(length);
		}
		
		/// <summary> A simple byte reader.</summary>
		public virtual byte[] getRawBytes(int length)
		{
            // Read the bytes.
            byte[] readBytes = _bufferRead.ReadBytes(length);
            // Near the end of the stream, fewer than length bytes may come back.
            return readBytes;
		}
		/// <summary> A packed array of chars that is stored as a single byte.
		/// </summary>
		public virtual string getPascalPackedArray(int length, int stopPos)
		{
			return getCharArrayString(length, stopPos);
		}
		/// <summary> A packed array of chars that is stored as a single byte,
		/// jumped to in the buffer.
		/// </summary>
		public virtual string getPascalPackedArray(long pos, int length, int stopPos)
		{
			bufferReadPosition(pos);
			return getCharArrayString(length, stopPos);
		}
	}
}
