/*
 * Carries one pin's record: the component and pin-name indexes, orientation and subtype, plus
 * optional pixel position, size and shape. The shorter constructor leaves the geometry at -1. The
 * longer constructor chains to it and then fills the geometry in, so -1 in these fields is what an
 * item built without geometry holds.
 */
namespace TestResultsReader
{
	//*************************************************************
	//Pin Results Block Start 
	//*************************************************************

	internal class LegacyPinItem
	{
		private int _componentIndex;
		private int _pinNameIndex;
		private int _degreesOrientation;
		private short _legacySubtype;
		private int _xInPixels;
		private int _yInPixels;
		private int _widthInPixels;
		private int _lengthInPixels;
		private short _shape;

		internal virtual int ComponentIndex
		{
			get
			{
				return _componentIndex;
			}

		}
		internal virtual int PinNameIndex
		{
			get
			{
				return _pinNameIndex;
			}

		}
		internal virtual int DegreesOrientation
		{
			get
			{
				return _degreesOrientation;
			}

		}
		internal virtual short LegacySubtype
		{
			get
			{
				return _legacySubtype;
			}

		}
		internal virtual int XInPixels
		{
			get
			{
				return _xInPixels;
			}

		}
		internal virtual int YInPixels
		{
			get
			{
				return _yInPixels;
			}

		}
		internal virtual int WidthInPixels
		{
			get
			{
				return _widthInPixels;
			}

		}
		internal virtual int LengthInPixels
		{
			get
			{
				return _lengthInPixels;
			}

		}
		internal virtual short Shape
		{
			get
			{
				return _shape;
			}

		}

		internal LegacyPinItem(int componentIndex, int pinNameIndex, int degreesOrientation, short legacySubtype)
		{
			// Every field starts at -1. The four index, orientation and subtype fields are then
			// overwritten, while the geometry fields keep -1 unless the longer constructor sets
			// them.
			_componentIndex = - 1;
			_pinNameIndex = - 1;
			_degreesOrientation = - 1;
			_legacySubtype = - 1;
			_xInPixels = - 1;
			_yInPixels = - 1;
			_widthInPixels = - 1;
			_lengthInPixels = - 1;
			_shape = - 1;

			_componentIndex = componentIndex;
			_pinNameIndex = pinNameIndex;
			_degreesOrientation = degreesOrientation;
			_legacySubtype = legacySubtype;
		}

		internal LegacyPinItem(int componentIndex, int pinNameIndex, int degreesOrientation, short legacySubtype, int xInPixels, int yInPixels, int widthInPixels, int lengthInPixels, short shape) : this(componentIndex, pinNameIndex, degreesOrientation, legacySubtype)
		{
			// Runs after the chained constructor, so these values replace its -1 defaults.
			_xInPixels = xInPixels;
			_yInPixels = yInPixels;
			_widthInPixels = widthInPixels;
			_lengthInPixels = lengthInPixels;
			_shape = shape;
		}

		/// <summary>
		/// The flag selects between two fixed sizes: false returns 9 and true returns 26.
		/// </summary>
		internal static int sizeOf(bool flag)
		{
			if (!flag)
				return 9;
			return 26;
		}
	}
}
