/*
 * Immutable holder for a name count and two offsets, set once by the internal constructor and read
 * through internal properties, with sizeOf giving its 12-byte record size.
 */
namespace TestResultsReader
{
    /// <summary>*
    /// Legacy Results.
    /// </summary>
    internal class LegacyNameTable
    {
        private int _numNames;
        private int _indexOffset;
        private int _dictionaryOffset;
        internal virtual int NumNames
        {
            get
            {
                return _numNames;
            }
        }
        internal virtual int IndexOffset
        {
            get
            {
                return _indexOffset;
            }
        }
        internal virtual int DictionaryOffset
        {
            get
            {
                return _dictionaryOffset;
            }
        }


        /// <summary>
        /// Keeps the values as given; no check ties the offsets to the count or to each other.
        /// </summary>
        internal LegacyNameTable(int numNames, int indexOffset, int dictionaryOffset)
        {
            _numNames = numNames;
            _indexOffset = indexOffset;
            _dictionaryOffset = dictionaryOffset;
        }

        internal static int sizeOf()
        {
            // 3 ints. See the class for comments of what each
            // represents.
            return 4 + 4 + 4;
        }
    }
}
