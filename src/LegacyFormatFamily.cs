/*
 * Immutable holder for two start-index and count pairs, one for characteristics and one for
 * algorithms, set once by the internal constructor and exposed through internal read-only
 * properties.
 */
namespace TestResultsReader
{
    /// <summary>*
    /// Legacy Results.
    /// </summary>
    internal class LegacyFormatFamily
    {
        private int _startCharacteristicIndex;
        private int _numCharacteristics;
        private int _startAlgIndex;
        private int _numAlgs;

        internal virtual int StartCharacteristicIndex
        {
            get
            {
                return _startCharacteristicIndex;
            }
        }
        internal virtual int NumCharacteristics
        {
            get
            {
                return _numCharacteristics;
            }
        }
        internal virtual int StartAlgIndex
        {
            get
            {
                return _startAlgIndex;
            }
        }
        internal virtual int NumAlgs
        {
            get
            {
                return _numAlgs;
            }
        }

       

        /// <summary>
        /// Stores the four values as given without range checks, so a zero count or a negative
        /// start index is kept as is.
        /// </summary>
        internal LegacyFormatFamily(int startCharacteristicIndex, int numCharacteristics, int startAlgIndex, int numAlgs)
        {
            _startCharacteristicIndex = startCharacteristicIndex;
            _numCharacteristics = numCharacteristics;
            _startAlgIndex = startAlgIndex;
            _numAlgs = numAlgs;

        }

        /// <summary>
        /// Returns the constant 8 as the record size in bytes, independent of the fields.
        /// </summary>
        internal static int sizeOf()
        {
            return 8;
        }
    }
}
