/*
 * Holds a size together with an additive and an XOR checksum, all settable, plus a constant record
 * size reported by sizeOf.
 */
namespace TestResultsReader
{
	//*************************************************************
	//Check Sum Block Start 
	//*************************************************************


	internal class LegacyCheckSum
	{
		private int _size;
		private int _addCheckSum;
		private int _xorCheckSum;

		internal virtual int Size
		{
			get
			{
				return _size;
			}

			set
			{
				_size = value;
			}

		}
		internal virtual int AddCheckSum
		{
			get
			{
				return _addCheckSum;
			}

			set
			{
				_addCheckSum = value;
			}

		}
		internal virtual int XORCheckSum
		{
			get
			{
				return _xorCheckSum;
			}

			set
			{
				_xorCheckSum = value;
			}

		}

		internal LegacyCheckSum(int size, int addCheckSum, int xorCheckSum)
		{

			// The -1 presets are replaced at once by the arguments, so a constructed object holds
			// the passed values.
			_size = - 1;
			_addCheckSum = - 1;
			_xorCheckSum = - 1;

			_size = size;
			_addCheckSum = addCheckSum;
			_xorCheckSum = xorCheckSum;
		}

		internal static int sizeOf()
		{
			return 12;
		}
	}
}
