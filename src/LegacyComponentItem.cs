/*
 * Describes one component record from a legacy report CAD table. Each instance holds the
 * name-table indices, the first-pin index and the pin counts, and optionally a pixel rectangle and
 * a shape code. LegacyReportCadFile.getComponentItem reads the record's fields from the buffer and
 * passes them to one of the two constructors. The choice depends on whether the file's header says
 * location data is used. The static sizeOf gives the byte stride between records, so the caller
 * can jump straight to the record for a given 1-based index.
 */
namespace TestResultsReader
{
    class LegacyComponentItem
    {
        /// <summary>
        /// Record strides for the two layouts. The location layout adds four longs and an unsigned
        /// char after the basic fields. Each value must equal the bytes getComponentItem reads per
        /// record, or every record after the first is read from the wrong place.
        /// </summary>
        private const int _OFF_SIZE = 22;
        private const int _OFF_LOC_DATA_SIZE = 39;

        /// <summary>
        /// Every field starts at -1. A value of -1 in the location fields therefore means the
        /// record was built without location data.
        /// </summary>
        private int _layerIndex = -1;
        private int _packageNameIndex = -1;
        private int _componentNameIndex = -1;
        private int _algorithmFamilyNameIndex = -1;
        private int _firstPinIndex = -1;
        private int _numPins = -1;
        private int _numActualPins = -1;
        private int _xInPixels = -1;
        private int _yInPixels = -1;
        private int _widthInPixels = -1;
        private int _lengthInPixels = -1;
        private short _shape = -1;

        internal virtual int LayerIndex
        {
            get
            {
                return _layerIndex;
            }
        }

        internal virtual int PackageNameIndex
        {
            get
            {
                return _packageNameIndex;
            }
        }

        internal virtual int ComponentNameIndex
        {
            get
            {
                return _componentNameIndex;
            }
        }

        internal virtual int AlgorithmFamilyNameIndex
        {
            get
            {
                return _algorithmFamilyNameIndex;
            }
        }

        internal virtual int FirstPinIndex
        {
            get
            {
                return _firstPinIndex;
            }
        }

        internal virtual int NumPins  
        {
            get
            {
                return _numPins;
            }
        }

        internal virtual int NumActualPins
        {
            get
            {
                return _numActualPins;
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

        /// <summary>
        /// Basic layout: it leaves XInPixels, YInPixels, WidthInPixels, LengthInPixels and Shape at
        /// -1.
        /// </summary>
        internal LegacyComponentItem(int layerIndex, int packageNameIndex,
                               int componentNameIndex, int algorithmFamilyNameIndex,
                               int firstPinIndex, int numPins, int numActualPins)
        {
            _layerIndex = layerIndex;
            _packageNameIndex = packageNameIndex;
            _componentNameIndex = componentNameIndex;
            _algorithmFamilyNameIndex = algorithmFamilyNameIndex;
            _firstPinIndex = firstPinIndex;
            _numPins = numPins;
            _numActualPins = numActualPins;
        }

        /// <summary>
        /// Location layout: it chains to the basic constructor first, then fills the rectangle and
        /// the shape.
        /// </summary>
        internal LegacyComponentItem(int layerIndex, int packageNameIndex,
                               int componentNameIndex, int algorithmFamilyNameIndex,
                               int firstPinIndex, int numPins, int numActualPins,
                               int xInPixels, int yInPixels, int widthInPixels,
                               int lengthInPixels, short shape)
            : this(layerIndex, packageNameIndex, componentNameIndex,
                   algorithmFamilyNameIndex, firstPinIndex, numPins, numActualPins)
        {
            _xInPixels = xInPixels;
            _yInPixels = yInPixels;
            _widthInPixels = widthInPixels;
            _lengthInPixels = lengthInPixels;
            _shape = shape;
        }

        /// <summary>
        /// flag is true when the file's LocationDataUsed byte is nonzero. For example, without
        /// location data, record 3 starts at ComponentTableOffset + 2 * 22 = ComponentTableOffset +
        /// 44.
        /// </summary>
        internal static int sizeOf(bool flag)
        {
            if (flag)
            {
                return _OFF_LOC_DATA_SIZE;
            }
            else
            {
                return _OFF_SIZE;
            }
        }
    }
}
