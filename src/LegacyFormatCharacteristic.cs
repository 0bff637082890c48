/*
 * Immutable holder for four values describing one characteristic: a start index with a count of
 * measurements, a flags word and an algorithm index. All four are set once by the internal
 * constructor and read back through internal properties.
 */
namespace TestResultsReader
{
    /// <summary>*
    /// Legacy Results.
    /// </summary>
    internal class LegacyFormatCharacteristic
    {
        private int _startMeasIndex;
        private short _numMeas;
        private short _characteristicFlags;
        private short _algIndex;

        internal virtual int StartMeasIndex
        {

            get
            {
                return _startMeasIndex;
            }
        }
        internal virtual short NumMeas
        {

            get
            {
                return _numMeas;
            }
        }
        internal virtual short CharacteristicFlags
        {

            get
            {
                return _characteristicFlags;
            }
        }
        internal virtual short AlgIndex
        {

            get
            {
                return _algIndex;
            }
        }

        /// <summary>
        /// Stores the values as given, without range checks.
        /// </summary>
        internal LegacyFormatCharacteristic(int startMeasIndex, short numMeas, short characteristicFlags, short algIndex)
        {
            _startMeasIndex = startMeasIndex;
            _numMeas = numMeas;
            _characteristicFlags = characteristicFlags;
            _algIndex = algIndex;
        }

        /// <summary>
        /// Returns the constant 8 as the record size in bytes; it is not computed from the fields.
        /// </summary>
        internal static int sizeOf()
        {
            return 8;
        }
    }
}
