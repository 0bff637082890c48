/*
 * Describes how one measurement is stored, using a type code, a divide-by code and a units code.
 * The constructor folds the type and divisor into a single ConvertToFloat code. Size extracts the
 * low bits of the type code, and UnitName maps the units code to a display string. Offset is the
 * only settable value and is left for the caller to fill.
 */
using System;

namespace TestResultsReader
{
	//*************************************************************
	//Measurement Type Block Start 
	//*************************************************************


	internal class LegacyFormatMeasurement
	{
		private short _type;
		private short _divideBy;
		private short _units;
		private short _convertToFloat;
		private short _offset;

		private const short _MEAS_BYTE = 0;
		private const short _MEAS_INT = 1;
		private const short _MEAS_WORD = 2;
		private const short _MEAS_LONG = 3;
		private const short _MEAS_FLOAT = 4;

		/// <summary>
		/// The low four bits of each type code are what Size returns: 1, 2, 2, 4 and 4 for the five
		/// codes listed here.
		/// </summary>
		private const short _MEAS_TYPE_BYTE = 1;
		private const short _MEAS_TYPE_INT = 2;
		private const short _MEAS_TYPE_WORD = 66;
		private const short _MEAS_TYPE_LONG = 4;
		private const short _MEAS_TYPE_FLOAT = 132;
		private const short _MEAS_TYPE_SIZE = 15;


		private const short _MEAS_DIVIDE_BY_1 = 0;
		private const short _MEAS_DIVIDE_BY_10 = 1;
		private const short _MEAS_DIVIDE_BY_100 = 2;
		private const short _MEAS_DIVIDE_BY_1000 = 3;

		private const int _MEAS_UNITS_NONE = 0;
		private const int _MEAS_UNITS_MILS = 1;
		private const int _MEAS_UNITS_MILS_2 = 2;
		private const int _MEAS_UNITS_MM = 3;
		private const int _MEAS_UNITS_MILS_3 = 4;
		private const int _MEAS_UNITS_UM = 5;


		internal virtual short Type
		{
			get
			{
				return _type;
			}

		}
		internal virtual short DivideBy
		{
			get
			{
				return _divideBy;
			}

		}
		internal virtual short Units
		{
			get
			{
				return _units;
			}

		}
		internal virtual short ConvertToFloat
		{
			get
			{
				return _convertToFloat;
			}

		}
		internal virtual short Offset
		{
			get
			{
				return _offset;
			}

			set
			{
				_offset = value;
			}

		}
		internal virtual short Size
		{
			get
			{
				// Example: a FLOAT type of 132 masked with 15 gives 4, and a WORD type of 66
				// masked with 15 gives 2.
				return (short) (_type & _MEAS_TYPE_SIZE);
			}

		}
		internal virtual string UnitName
		{
			get
			{
				// Unit codes that match no case, like the none code, leave the name empty.
				string measureUnitName = "";

				switch (_units)
				{

					case _MEAS_UNITS_NONE: 
						measureUnitName = ""; 
						break;
					
					case _MEAS_UNITS_MILS: 
						measureUnitName = "Mils"; 
						break;
					
					case _MEAS_UNITS_MILS_2: 
						measureUnitName = "Mils2"; 
						break;
					
					case _MEAS_UNITS_MM: 
						measureUnitName = "mm"; 
						break;
					
					case _MEAS_UNITS_MILS_3: 
						measureUnitName = "Mils3"; 
						break;
					
					case _MEAS_UNITS_UM: 
						measureUnitName = "um"; 
						break;
					} // switch


				return measureUnitName;
			}

		}

		internal LegacyFormatMeasurement(short type, short divideBy, short units)
		{
			// A type code that matches no case in the first switch leaves the storage kind at 0,
			// the same as a byte measurement.
			_convertToFloat = 0;

			_type = type;
			_divideBy = divideBy;
			_units = units;

			switch (_type)
			{

				case _MEAS_TYPE_BYTE: 
					_convertToFloat = _MEAS_BYTE; 
					break;
				
				case _MEAS_TYPE_INT: 
					_convertToFloat = _MEAS_INT; 
					break;
				
				case _MEAS_TYPE_WORD: 
					_convertToFloat = _MEAS_WORD; 
					break;
				
				case _MEAS_TYPE_LONG: 
					_convertToFloat = _MEAS_LONG; 
					break;
				
				case _MEAS_TYPE_FLOAT: 
					_convertToFloat = _MEAS_FLOAT; 
					break;
				
				} // switch

			// The divisor code is multiplied by 5 and added to the storage kind (0 to 4), giving
			// codes 0 to 19. For example, WORD with divide-by-100 becomes 2*5+2 = 12. An unknown
			// divisor code leaves the storage kind unchanged.
			switch (_divideBy)
			{

				case _MEAS_DIVIDE_BY_1: 
					_convertToFloat = (short) (_MEAS_DIVIDE_BY_1 * 5 + _convertToFloat); 
					break;
				
				case _MEAS_DIVIDE_BY_10: 
					_convertToFloat = (short) (_MEAS_DIVIDE_BY_10 * 5 + _convertToFloat); 
					break;
				
				case _MEAS_DIVIDE_BY_100: 
					_convertToFloat = (short) (_MEAS_DIVIDE_BY_100 * 5 + _convertToFloat); 
					break;
				
				case _MEAS_DIVIDE_BY_1000: 
					_convertToFloat = (short) (_MEAS_DIVIDE_BY_1000 * 5 + _convertToFloat); 
					break;
				} // switch
		}

		internal static int sizeOf()
		{
			return 4;
		}
	}
}
