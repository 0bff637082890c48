/*
 * Packs a defective flag into the top bit of a 32-bit offset, alongside two short sizes: Offset
 * masks that bit away and Defective tests it.
 */
namespace TestResultsReader
{
    /// <summary>*
    /// Legacy Results.
    /// </summary>
    internal class LegacyResultsIndexItem
	{
		private int _IDENTIFICATION_MASK=0x7fffffff;
		private uint _DEFECTIVE_IDENTIFICATION_MASK=0x80000000;

		private int _offset;
		private short _statisticalProcessControlSize;
		private short _defectSize;

		internal virtual int Offset
		{
			
			get
			{
				// For a raw value of 0x80001000, masking gives 4096 and Defective is true; for
				// 0x00001000 the offset is the same and Defective is false.
				return (_offset & _IDENTIFICATION_MASK);
			}
		}
		internal virtual short StatisticalProcessControlSize
		{
			
			get
			{
				return _statisticalProcessControlSize;
			}
		}
		internal virtual short DefectSize
		{
			
			get
			{
				return _defectSize;
			}
		}
		internal virtual bool Defective
		{
			
			get
			{
				return (((_offset & _DEFECTIVE_IDENTIFICATION_MASK) == 0)?false:true);
			}
		}

		internal LegacyResultsIndexItem(int offset, short statisticalProcessControlSize, short defectSize)
		{
			_offset = offset;
			_statisticalProcessControlSize = statisticalProcessControlSize;
			_defectSize = defectSize;
		}

		internal static int sizeOf()
		{
			// 1 int, 1 short, 1 short
			// See class for details.
			return 4 + 2 + 2;
		}
	}
}
