/*
 * Holds one stored measurement record, made of family, characteristic, size and defect-degree
 * shorts plus a raw byte block, and turns bytes in that block into a float through getValue. A
 * LegacyFormatMeasurement supplies the byte offset and a format code. The code picks the width and
 * signedness of the value and whether it is then divided by 10, 100 or 1000. All multi-byte values
 * are assembled least significant byte first. Items can be chained through Next, which only its
 * setter changes.
 */
using System;

namespace TestResultsReader
{
	
	/// <summary>*
	/// Legacy Results.
	/// </summary>
	// Measurements as they are stored on the disk.
	internal class LegacyResultsMeasurementItem
	{

		/// <summary>
		/// Distinct single-bit values (1, 2, 4), so they can be combined and tested with bitwise
		/// operators.
		/// </summary>
		public const short  DF_ACCEPT=1;
		public const short  DF_REJECT=2;
		public const short  DF_MARGINAL=4;

        private short _family;
        private short _characteristic;
        private short _size;
        private short _defDegree;
        private byte[] _rawMeasurements=null;
        /// <summary>
        /// Link to another item; it stays null until the Next setter assigns one, so a chain of
        /// these ends at the item whose Next is still null.
        /// </summary>
        private LegacyResultsMeasurementItem _next=null;
		/// <summary>
		/// bit fields used to specify which meas to 
		///  include during averaging/averaging/etc measurements
		/// 
		/// </summary>
		public const short CF_SPC = 1;                // 2^0
		public const short CF_DEF = 2;                // 2^1 (same as R_VIEW_TYPE_DEFECTIVE)
		public const short CF_DIAG = 16; // 2^4
		public const short CF_SLICE = 32; // 2^5
		/// <summary>
		/// Combines the SPC and DEF bits into 3.
		/// </summary>
		public const short CF_LOC = CF_SPC | CF_DEF;  // default
		public const short CF_NONE = 0;

		internal virtual short Family
		{
			get
			{
				return _family;
			}
			
		}
		internal virtual short Characteristic
		{
			get
			{
				return _characteristic;
			}
			
		}
		internal virtual short Size
		{
			get
			{
				return _size;
			}
			
		}
		internal virtual short DefDegree
		{
			get
			{
				return _defDegree;
			}
			
		}
		internal virtual byte[] RawMeasurements
		{
			get
			{
				return _rawMeasurements;
			}
            
		}
		internal virtual LegacyResultsMeasurementItem Next
		{
			get
			{
				return _next;
			}
			
			set
			{
				_next = value;
			}
            
		}

		/// <summary>
		/// Format codes compared against ConvertToFloat. Codes 0 to 4 are byte, signed 16-bit,
		/// unsigned 16-bit, 32-bit and float, and each later group of five repeats that order with
		/// a divisor of 10, 100 and then 1000.
		/// </summary>
		private const short _MEAS_BYTE=0;
		private const short _MEAS_INT=1;
		private const short _MEAS_WORD=2;
		private const short _MEAS_LONG=3;
		private const short _MEAS_FLOAT=4;
		private const short _MEAS_BYTE_DIV10=5;
		private const short _MEAS_INT_DIV10=6;
		private const short _MEAS_WORD_DIV10=7;
		private const short _MEAS_LONG_DIV10=8;
		private const short _MEAS_FLOAT_DIV10=9;
		private const short _MEAS_BYTE_DIV100=10;
		private const short _MEAS_INT_DIV100=11;
		private const short _MEAS_WORD_DIV100=12;
		private const short _MEAS_LONG_DIV100=13;
		private const short _MEAS_FLOAT_DIV100=14;
		private const short _MEAS_BYTE_DIV1000=15;
		private const short _MEAS_INT_DIV1000=16;
		private const short _MEAS_WORD_DIV1000=17;
		private const short _MEAS_LONG_DIV1000=18;
		private const short _MEAS_FLOAT_DIV1000=19;

		private const float _MMS_PER_MIL=0.0254f;
		private const float _MICRONS_PER_MIL=25.4f;
		
		
		internal LegacyResultsMeasurementItem(short family, short characteristic, short size, short defDegree, byte[] rawMeasurements)
		{
			_family=family;
			_characteristic=characteristic;
			_size=size;
			_defDegree=defDegree;
			_rawMeasurements=rawMeasurements;
		}
		
		
		/// <summary>
		/// Returns -999 when the format is null, when the offset lies past the block or when too
		/// few bytes remain. A code outside 0 to 19 also leaves -999, since no case and no divisor
		/// test matches it. The early returns skip the divisions, so the -999 is never scaled.
		/// </summary>
		internal virtual float getValue(LegacyFormatMeasurement formatMeasurement)
		{
			float value=- 999;
			if (formatMeasurement == null)
			{
				return value;
			}
			int offset=formatMeasurement.Offset;
			if (offset >= _rawMeasurements.Length)
			{
				return value;
			}
			
				switch (formatMeasurement.ConvertToFloat)
				{
					
					case TestResultsReader.LegacyResultsMeasurementItem._MEAS_BYTE: 
                    case TestResultsReader.LegacyResultsMeasurementItem._MEAS_BYTE_DIV10: 
                    case TestResultsReader.LegacyResultsMeasurementItem._MEAS_BYTE_DIV100: 
                    case TestResultsReader.LegacyResultsMeasurementItem._MEAS_BYTE_DIV1000: 
						// Single unsigned byte, so 0xFF gives 255.0.
						int byteVal=_rawMeasurements[offset++] & 0xff;
						value=(float) byteVal;
						break;

					
                    case TestResultsReader.LegacyResultsMeasurementItem._MEAS_INT: 
                    case TestResultsReader.LegacyResultsMeasurementItem._MEAS_INT_DIV10: 
                    case TestResultsReader.LegacyResultsMeasurementItem._MEAS_INT_DIV100: 
                    case TestResultsReader.LegacyResultsMeasurementItem._MEAS_INT_DIV1000: 
						// Needs offset and offset + 1 both inside the block; with a 4-byte block,
						// an offset of 3 fails this test.
						if (offset + 1 >= _rawMeasurements.Length)
						{
							return value;
						}
						int intLowByteVal=_rawMeasurements[offset++] & 0xff;
						int intHighByteVal=_rawMeasurements[offset++] & 0xff;
						// The cast to short sign-extends, so bytes 0xFE then 0xFF give 0xFFFE,
						// read as -2.
						int intVal=(short) ((intHighByteVal << 8) + intLowByteVal);
						value=(float) intVal;
						break;

					
                    case TestResultsReader.LegacyResultsMeasurementItem._MEAS_WORD: 
                    case TestResultsReader.LegacyResultsMeasurementItem._MEAS_WORD_DIV10: 
                    case TestResultsReader.LegacyResultsMeasurementItem._MEAS_WORD_DIV100: 
                    case TestResultsReader.LegacyResultsMeasurementItem._MEAS_WORD_DIV1000: 
						if (offset + 1 >= _rawMeasurements.Length)
						{
							return value;
						}
						int wordLowByteVal=_rawMeasurements[offset++] & 0xff;
						int wordHighByteVal=_rawMeasurements[offset++] & 0xff;
						// Same two bytes as the signed case, but without the cast, so 0xFE then
						// 0xFF give 65534.
						int wordVal=(wordHighByteVal << 8) + wordLowByteVal;
						value=(float) wordVal;
						break;

					
                    case TestResultsReader.LegacyResultsMeasurementItem._MEAS_LONG: 
                    case TestResultsReader.LegacyResultsMeasurementItem._MEAS_LONG_DIV10: 
                    case TestResultsReader.LegacyResultsMeasurementItem._MEAS_LONG_DIV100: 
                    case TestResultsReader.LegacyResultsMeasurementItem._MEAS_LONG_DIV1000: 
						// Needs four bytes from offset onward, so offset + 3 must be a valid
						// index.
						if (offset + 3 >= _rawMeasurements.Length)
						{
							return value;
						}
						int longByte0Val=_rawMeasurements[offset++] & 0xff;
						int longByte1Val=_rawMeasurements[offset++] & 0xff;
						int longByte2Val=_rawMeasurements[offset++] & 0xff;
						int longByte3Val=_rawMeasurements[offset++] & 0xff;
						// Byte 3 shifted by 24 fills the sign bit, so the result is a signed
						// 32-bit value; 0xFF in all four bytes gives -1.
						int longVal=(longByte3Val << 24) + (longByte2Val << 16) + (longByte1Val << 8) + longByte0Val;
						value=(float) longVal;
						break;


					
                    case TestResultsReader.LegacyResultsMeasurementItem._MEAS_FLOAT: 
                    case TestResultsReader.LegacyResultsMeasurementItem._MEAS_FLOAT_DIV10: 
                    case TestResultsReader.LegacyResultsMeasurementItem._MEAS_FLOAT_DIV100: 
                    case TestResultsReader.LegacyResultsMeasurementItem._MEAS_FLOAT_DIV1000: 
						if (offset + 3 >= _rawMeasurements.Length)
						{
							return value;
						}
						int val0=_rawMeasurements[offset++] & 0xff;
						int val1=_rawMeasurements[offset++] & 0xff;
						int val2=_rawMeasurements[offset++] & 0xff;
						int val3=_rawMeasurements[offset++] & 0xff;
						// The four bytes are read as an IEEE 754 single-precision bit pattern: 1
						// sign bit, 8 exponent bits and 23 mantissa bits.
						int valAsInt=(val3 << 24) + (val2 << 16) + (val1 << 8) + val0;
						int sign=((valAsInt >> 31) == 0)?1:- 1;
						int exponentUnbiased=(valAsInt >> 23) & 0xff;
						// A zero exponent marks a subnormal, so no implicit leading 1 is added,
						// and the shift doubles the fraction to match the 2^-150 scale below;
						// otherwise bit 23 is set as the hidden 1.
						int mantissa=(exponentUnbiased == 0)?((valAsInt & 0x7fffff) << 1):((valAsInt & 0x7fffff) | 0x800000);
						// Example: bytes 00 00 80 3F give 0x3F800000, with exponent 127 and
						// mantissa 0x800000 (2^23), so 2^23 times 2^(127-150) is 1.0.
						value=(float) (sign * mantissa * System.Math.Pow(2.0, exponentUnbiased - 150));
						break;
				}
				
				// Convert to float for display and storage.
				if (formatMeasurement.ConvertToFloat == TestResultsReader.LegacyResultsMeasurementItem._MEAS_BYTE_DIV10 || formatMeasurement.ConvertToFloat == TestResultsReader.LegacyResultsMeasurementItem._MEAS_INT_DIV10 || formatMeasurement.ConvertToFloat == TestResultsReader.LegacyResultsMeasurementItem._MEAS_WORD_DIV10 || formatMeasurement.ConvertToFloat == TestResultsReader.LegacyResultsMeasurementItem._MEAS_LONG_DIV10 || formatMeasurement.ConvertToFloat == TestResultsReader.LegacyResultsMeasurementItem._MEAS_FLOAT_DIV10)
				{
					// Scaling is applied after decoding, so a _MEAS_INT_DIV100 raw value of 1234
					// becomes 12.34.
					value /= 10.0f;
				}
				if (formatMeasurement.ConvertToFloat == TestResultsReader.LegacyResultsMeasurementItem._MEAS_BYTE_DIV100 || formatMeasurement.ConvertToFloat == TestResultsReader.LegacyResultsMeasurementItem._MEAS_INT_DIV100 || formatMeasurement.ConvertToFloat == TestResultsReader.LegacyResultsMeasurementItem._MEAS_WORD_DIV100 || formatMeasurement.ConvertToFloat == TestResultsReader.LegacyResultsMeasurementItem._MEAS_LONG_DIV100 || formatMeasurement.ConvertToFloat == TestResultsReader.LegacyResultsMeasurementItem._MEAS_FLOAT_DIV100)
				{
					value /= 100.0f;
				}
				if (formatMeasurement.ConvertToFloat == TestResultsReader.LegacyResultsMeasurementItem._MEAS_BYTE_DIV1000 || formatMeasurement.ConvertToFloat == TestResultsReader.LegacyResultsMeasurementItem._MEAS_INT_DIV1000 || formatMeasurement.ConvertToFloat == TestResultsReader.LegacyResultsMeasurementItem._MEAS_WORD_DIV1000 || formatMeasurement.ConvertToFloat == TestResultsReader.LegacyResultsMeasurementItem._MEAS_LONG_DIV1000 || formatMeasurement.ConvertToFloat == TestResultsReader.LegacyResultsMeasurementItem._MEAS_FLOAT_DIV1000)
				{
					value /= 1000.0f;
				}
			// The values stored in the legacy formatted results files
			// need no further unit conversion.
			return value;
		}
	}
}
