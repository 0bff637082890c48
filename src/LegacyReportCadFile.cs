/*
 * Reads a legacy report CAD file through a shared CDataByteBufferUtil cursor. The buffer comes
 * either from a read-only memory map of a whole file or from a larger buffer, where the CAD block
 * starts at _cadOffset. The static constructor lays out the fixed header by adding field sizes in
 * order. Each getter moves the cursor to _cadOffset plus a header offset and reads one value.
 * Table offsets read from the header are relative to the block start and lead to fixed-size layer,
 * component and pin records, which are addressed by 1-based index. The name tables are index
 * arrays of offsets into a dictionary of Pascal strings. Some header values, the name tables, the
 * last record of each kind and the names already read are cached on the instance.
 */
using System;
using System.IO;
using Winterdom.IO.FileMap;

namespace TestResultsReader
{
    class LegacyReportCadFile
    {
        /// <summary>
        /// Three longs of padding. The constructor skips them between the extension-header offset
        /// and the first name-table header.
        /// </summary>
        private static int _RESERVED_SIZE;

        private static int _SOFTWARE_VERSION_OFFSET;
        private const String _FILE_ID = "RPTCAD  ";
        private const int _FILE_ID_SIZE = 8;
        private const int _FILE_ID_OFFSET = 0;
        /// <summary>
        /// The checksum block (size, add and xor longs) follows the 8-byte file id directly.
        /// </summary>
        private const int _CHECKSUM_OFFSET = _FILE_ID_SIZE;
        private static int _LEGACY_PANEL_PROGRAM_VERSION_OFFSET;
        private static int _LOC_DATA_USED_OFFSET;
        private static int _ALPHA_PIN_NAMES_OFFSET;
        private static int _FLAGS_OFFSET;
        private const int _BOARD_NAME_SIZE = 80;
        private const int _DERIVED_BOARD_NAME_SIZE = 80;
        private static int _BOARD_NAME_OFFSET;
        private static int _DERIVED_BOARD_NAME_OFFSET;
        private static int _BOARD_WIDTH_OFFSET;
        private static int _BOARD_LENGTH_OFFSET;
        private static int _BOARD_THICKNESS_OFFSET;
        private static int _NUM_LAYERS_OFFSET;
        private static int _NUM_COMPONENTS_OFFSET;
        private static int _TOTAL_NUM_PINS_OFFSET;
        private static int _ACTUAL_NUM_PINS_OFFSET;
        private static int _LAYER_TABLE_OFFSET_OFFSET;
        private static int _COMPONENT_TABLE_OFFSET_OFFSET;
        private static int _PIN_TABLE_OFFSET_OFFSET;

        private static int _EXTENSION_HEADER_OFFSET_OFFSET;

        /// <summary>
        /// Single-entry caches: asking twice in a row for the same index returns the same object
        /// without reading the buffer again. The -1 start value makes the first request always
        /// read.
        /// </summary>
        private LegacyLayerItem _layer = null;
        private int _lastLayerIndex = -1;
        private LegacyComponentItem _component = null;
        private int _lastComponentIndex = -1;
        private LegacyPinItem _pin = null;
        private int _lastPinIndex = -1;

        private static int _LAYER_NAME_TABLE_OFFSET;
        private static int _PACKAGE_NAME_TABLE_OFFSET;
        private static int _COMPONENT_NAME_TABLE_OFFSET;
        private static int _PIN_NAME_TABLE_OFFSET;
        private static int _ALGORITHM_FAMILY_NAME_TABLE_OFFSET;

        private const int _NAME_SIZE = 80;
        /// <summary>
        /// Created on first access from a three-long header (count, index offset, dictionary
        /// offset) and then kept for the life of the instance.
        /// </summary>
        private LegacyNameTable _layerNameTable = null;
        private LegacyNameTable _packageNameTable = null;
        private LegacyNameTable _componentNameTable = null;
        private LegacyNameTable _pinNameTable = null;
        private LegacyNameTable _algorithmFamilyNameTable = null;
        private LegacyNameTable _materialIdNameTable = null;

        /// <summary>
        /// Per-entry string caches, sized to the table's NumNames on first use. A null slot means
        /// that name has not been read yet.
        /// </summary>
        private string[] _layerNames = null;
        private string[] _packageNames = null;
        private string[] _componentNames = null;
        private string[] _pinNames = null;
        private string[] _algorithmFamilyNames = null;
        private string[] _materialIdNames = null;

        /// <summary>
        /// Start of the CAD block within the buffer. Every position call adds it, so header and
        /// table offsets stay relative to the block. A value of 0 also tells close that this
        /// instance owns the file map.
        /// </summary>
        private int _cadOffset = 0;
        /// <summary>
        /// Set only by CreateMMFFileReadStream. Instances built over a borrowed buffer leave it
        /// null.
        /// </summary>
        private Winterdom.IO.FileMap.MemoryMappedFile _randomAccessFileMap = null;
        private CDataByteBufferUtil _reportCadBufferUtil = null;

        /// <summary>
        /// A value of -1 means not yet read. If the file itself stores -1 here, it is re-read on
        /// every access.
        /// </summary>
        int temp_PinTableOffset = -1;

        internal int PinTableOffset
        {
            get 
            {
                if (temp_PinTableOffset == -1)
                {
                    // The value is read once and reused by getPinItem for every pin lookup.
                    _reportCadBufferUtil.position((long)(_cadOffset +
                                                         _PIN_TABLE_OFFSET_OFFSET));
                    temp_PinTableOffset = _reportCadBufferUtil.getLong();
                }
                return temp_PinTableOffset; 
            }
        }

        internal virtual String FileId
        {
            get
            {
                _reportCadBufferUtil.position((long)_cadOffset);
                // The id is read as a fixed-width packed array of 8 bytes from the block start,
                // not as a length-prefixed string.
                String fileId = _reportCadBufferUtil.getPascalPackedArray(_FILE_ID_SIZE);
                return fileId;
            }
        }

        internal virtual LegacyCheckSum CheckSum
        {
            get
            {
                // The three longs are read back to back starting at offset 8.
                _reportCadBufferUtil.position((long)(_cadOffset + _CHECKSUM_OFFSET));
                int size = _reportCadBufferUtil.getLong();
                int addCheckSum = _reportCadBufferUtil.getLong();
                int xorCheckSum = _reportCadBufferUtil.getLong();

                LegacyCheckSum checkSum = new LegacyCheckSum(size, addCheckSum, xorCheckSum);
                return checkSum;
            }

        }

        internal virtual int SoftwareVersion
        {
            get 
            {
                _reportCadBufferUtil.position((long)(_cadOffset + _SOFTWARE_VERSION_OFFSET));
                int s = _reportCadBufferUtil.getUnsignedShort();
                return s;
            }
        }

        internal virtual int LegacyPanelProgramVersion
        {
            get 
            {
                _reportCadBufferUtil.position((long)(_cadOffset + _LEGACY_PANEL_PROGRAM_VERSION_OFFSET));
                int s = _reportCadBufferUtil.getUnsignedShort();
                return s;
            }

        }

        /// <summary>
        /// A value of -1 means not yet read. getComponentItem and getPinItem check this byte on
        /// every cache miss, so caching it avoids an extra seek each time.
        /// </summary>
        short temp_LocationDataUsed = -1;

        internal virtual short LocationDataUsed
        {
            get 
            {
                if (temp_LocationDataUsed == -1)
                {
                    _reportCadBufferUtil.position((long)(_cadOffset + _LOC_DATA_USED_OFFSET));
                    temp_LocationDataUsed = _reportCadBufferUtil.getUnsignedChar();
                }
                return temp_LocationDataUsed; 
            }
        }

        internal virtual short AlphanumericPinNames
        {
            get 
            {
                _reportCadBufferUtil.position((long)(_cadOffset + _ALPHA_PIN_NAMES_OFFSET));
                short c = _reportCadBufferUtil.getUnsignedChar();
                return c;
            }
        }

        internal virtual int Flags
        {
            get 
            {
                _reportCadBufferUtil.position((long)(_cadOffset + _FLAGS_OFFSET));
                int s = _reportCadBufferUtil.getUnsignedShort();
                return s;
            }
        }

        internal virtual bool IsOpen
        {
            get
            {
                // An instance over an embedded block with a nonzero offset counts as open while it
                // holds a buffer, even though it has no map. An embedded instance created with
                // offset 0 falls through to the map check and reports false.
                if (_cadOffset != 0 &&
                    _reportCadBufferUtil != null)
                {
                    return true;
                }
                else
                {
                    //otherwise return true only if mappedfile exists
                    if (_reportCadBufferUtil == null ||
                        _randomAccessFileMap == null)
                    {
                        return false;
                    }
                    return true;
                }
            }
        }

        internal virtual String BoardName
        {
            get
            {
                // Each board name sits in an 80-byte slot. Only the Pascal-length-prefixed text at
                // the slot start is returned.
                _reportCadBufferUtil.position((long)(_cadOffset + _BOARD_NAME_OFFSET));
                String boardName = _reportCadBufferUtil.getPascalString();
                return boardName;
            }

        }

        internal virtual String DerivedBoardName
        {
            get
            {
                _reportCadBufferUtil.position((long)(_cadOffset + _DERIVED_BOARD_NAME_OFFSET));
                String derivedBoardName =
                               _reportCadBufferUtil.getPascalString();
                return derivedBoardName;
            }
        }

        internal virtual int BoardWidthInPixels
        {
            get
            {
                _reportCadBufferUtil.position((long)(_cadOffset + _BOARD_WIDTH_OFFSET));
                int boardWidthInPixels = _reportCadBufferUtil.getLong();
                return boardWidthInPixels;
            }
        }

        internal virtual int BoardLengthInPixels
        {
            get
            {
                _reportCadBufferUtil.position((long)(_cadOffset + _BOARD_LENGTH_OFFSET));
                int boardLengthInPixels = _reportCadBufferUtil.getLong();
                return boardLengthInPixels;
            }
        }

        internal virtual int BoardThicknessInNanoMeters
        {
            get
            {
                _reportCadBufferUtil.position((long)(_cadOffset + _BOARD_THICKNESS_OFFSET));
                int boardThicknessInNanoMeters = _reportCadBufferUtil.getLong();
                return boardThicknessInNanoMeters;
            }
        }

        internal virtual int NumLayers
        {
            get
            {
                _reportCadBufferUtil.position((long)(_cadOffset + _NUM_LAYERS_OFFSET));
                int numLayers = _reportCadBufferUtil.getLong();
                return numLayers;
            }
        }

        internal virtual int NumComponents
        {
            get
            {
                _reportCadBufferUtil.position((long)(_cadOffset + _NUM_COMPONENTS_OFFSET));
                int numComponents = _reportCadBufferUtil.getLong();
                return numComponents;
            }
        }

        internal virtual int TotalNumPins
        {
            get
            {
                _reportCadBufferUtil.position((long)(_cadOffset + _TOTAL_NUM_PINS_OFFSET));
                int totalNumPins = _reportCadBufferUtil.getLong();
                return totalNumPins;
            }
        }

        internal virtual int NumActualPins
        {
            get
            {
                _reportCadBufferUtil.position((long)(_cadOffset + _ACTUAL_NUM_PINS_OFFSET));
                int numActualPins = _reportCadBufferUtil.getLong();
                return numActualPins;
            }
        }

        internal virtual int LayerTableOffset
        {
            get 
            {
                // This value is not cached, so getLayerItem re-reads the header each time it
                // misses its cache.
                _reportCadBufferUtil.position((long)(_cadOffset + _LAYER_TABLE_OFFSET_OFFSET));
                int s = _reportCadBufferUtil.getLong();
                return s;
            }

        }

        /// <summary>
        /// A value of -1 means not yet read, the same sentinel scheme as the pin table offset.
        /// </summary>
        int temp_ComponentTableOffset = -1;

        internal virtual int ComponentTableOffset
        {
            get 
            {
                if (temp_ComponentTableOffset == -1)
                {
                    _reportCadBufferUtil.position((long)(_cadOffset +
                                                         _COMPONENT_TABLE_OFFSET_OFFSET));
                    temp_ComponentTableOffset = _reportCadBufferUtil.getLong();
                }
                return temp_ComponentTableOffset; 
            }

        }

        internal virtual int ExtensionHeaderOffset
        {
            get
            {
                // The value read here is relative to the block start. MaterialIdNameTable uses it
                // to find its table header.
                _reportCadBufferUtil.position((long)(_cadOffset +
                                                     _EXTENSION_HEADER_OFFSET_OFFSET));
                int extHeaderOffset = _reportCadBufferUtil.getLong();
                return extHeaderOffset;
            }
        }

        internal virtual LegacyNameTable LayerNameTable
        {
            get
            {
                if (_layerNameTable == null)
                {
                    // A name-table header is three consecutive longs: the count of names, the
                    // offset of the index array and the base offset of the dictionary.
                    _reportCadBufferUtil.position((long)(_cadOffset + _LAYER_NAME_TABLE_OFFSET));
                    int numNames = _reportCadBufferUtil.getLong();
                    int indexOffset = _reportCadBufferUtil.getLong();
                    int dictionaryOffset = _reportCadBufferUtil.getLong();
                    _layerNameTable = new LegacyNameTable(numNames, indexOffset, dictionaryOffset);
                }
                return _layerNameTable;
            }
        }


        internal virtual LegacyNameTable PackageNameTable
        {
            get
            {
                if (_packageNameTable == null)
                {
                    _reportCadBufferUtil.position((long)(_cadOffset + _PACKAGE_NAME_TABLE_OFFSET));
                    int numNames = _reportCadBufferUtil.getLong();
                    int indexOffset = _reportCadBufferUtil.getLong();
                    int dictionaryOffset = _reportCadBufferUtil.getLong();
                    _packageNameTable = new LegacyNameTable(numNames, indexOffset, dictionaryOffset);
                }
                return _packageNameTable;
            }
        }

        internal virtual LegacyNameTable ComponentNameTable
        {
            get
            {
                if (_componentNameTable == null)
                {
                    _reportCadBufferUtil.position((long)(_cadOffset + _COMPONENT_NAME_TABLE_OFFSET));
                    int numNames = _reportCadBufferUtil.getLong();
                    int indexOffset = _reportCadBufferUtil.getLong();
                    int dictionaryOffset = _reportCadBufferUtil.getLong();
                    _componentNameTable = new LegacyNameTable(numNames, indexOffset, dictionaryOffset);
                }
                return _componentNameTable;
            }
        }

        internal virtual LegacyNameTable PinNameTable
        {
            get
            {
                if (_pinNameTable == null)
                {
                    _reportCadBufferUtil.position((long)(_cadOffset + _PIN_NAME_TABLE_OFFSET));
                    int numNames = _reportCadBufferUtil.getLong();
                    int indexOffset = _reportCadBufferUtil.getLong();
                    int dictionaryOffset = _reportCadBufferUtil.getLong();
                    _pinNameTable = new LegacyNameTable(numNames, indexOffset, dictionaryOffset);
                }
                return _pinNameTable;
            }
        }

        internal virtual LegacyNameTable AlgorithmFamilyNameTable
        {
            get
            {
                if (_algorithmFamilyNameTable == null)
                {
                    _reportCadBufferUtil.position((long)(_cadOffset + _ALGORITHM_FAMILY_NAME_TABLE_OFFSET));
                    int numNames = _reportCadBufferUtil.getLong();
                    int indexOffset = _reportCadBufferUtil.getLong();
                    int dictionaryOffset = _reportCadBufferUtil.getLong();
                    _algorithmFamilyNameTable = new LegacyNameTable(numNames, indexOffset, dictionaryOffset);
                }
                return _algorithmFamilyNameTable;
            }
        }

        internal virtual LegacyNameTable MaterialIdNameTable
        {
            get
            {
                if (_materialIdNameTable == null)
                {
                    // The material-id table header does not sit at a fixed header position; it
                    // sits at the extension header. ExtensionHeaderOffset moves the cursor itself,
                    // so it must be read before the position call below.
                    int offset = ExtensionHeaderOffset;
                    _reportCadBufferUtil.position((long)(_cadOffset + offset));
                    int numNames = _reportCadBufferUtil.getLong();
                    int indexOffset = _reportCadBufferUtil.getLong();
                    int dictionaryOffset = _reportCadBufferUtil.getLong();
                    _materialIdNameTable = new LegacyNameTable(numNames, indexOffset,
                                                               dictionaryOffset);
                }
                return _materialIdNameTable;
            }
        }

        /// <summary>
        /// Header fields are packed with no gaps, so each offset is the previous one plus the
        /// previous field's size. Changing any size or the order shifts every later offset.
        /// </summary>
        static LegacyReportCadFile()
        {
            _RESERVED_SIZE = CDataSizeEnum.LONG.SizeInBytes * 3;

            // The software version follows the 8-byte id and the checksum block.
            _SOFTWARE_VERSION_OFFSET = _FILE_ID_SIZE + LegacyCheckSum.sizeOf();
            _LEGACY_PANEL_PROGRAM_VERSION_OFFSET = _SOFTWARE_VERSION_OFFSET + CDataSizeEnum.UNSIGNED_SHORT.SizeInBytes;
            _LOC_DATA_USED_OFFSET = _LEGACY_PANEL_PROGRAM_VERSION_OFFSET + CDataSizeEnum.UNSIGNED_SHORT.SizeInBytes;
            _ALPHA_PIN_NAMES_OFFSET = _LOC_DATA_USED_OFFSET + CDataSizeEnum.UNSIGNED_CHAR.SizeInBytes;
            _FLAGS_OFFSET = _ALPHA_PIN_NAMES_OFFSET + CDataSizeEnum.UNSIGNED_CHAR.SizeInBytes;
            // After the flags come the two 80-byte name slots, then eleven longs: width, length,
            // thickness, the four counts, the three table offsets and the extension header offset.
            _BOARD_NAME_OFFSET = _FLAGS_OFFSET + CDataSizeEnum.UNSIGNED_SHORT.SizeInBytes;
            _DERIVED_BOARD_NAME_OFFSET = _BOARD_NAME_OFFSET + _BOARD_NAME_SIZE;
            _BOARD_WIDTH_OFFSET = _DERIVED_BOARD_NAME_OFFSET + _DERIVED_BOARD_NAME_SIZE;
            _BOARD_LENGTH_OFFSET = _BOARD_WIDTH_OFFSET + CDataSizeEnum.LONG.SizeInBytes;
            _BOARD_THICKNESS_OFFSET = _BOARD_LENGTH_OFFSET + CDataSizeEnum.LONG.SizeInBytes;
            _NUM_LAYERS_OFFSET = _BOARD_THICKNESS_OFFSET + CDataSizeEnum.LONG.SizeInBytes;
            _NUM_COMPONENTS_OFFSET = _NUM_LAYERS_OFFSET + CDataSizeEnum.LONG.SizeInBytes;
            _TOTAL_NUM_PINS_OFFSET = _NUM_COMPONENTS_OFFSET + CDataSizeEnum.LONG.SizeInBytes;
            _ACTUAL_NUM_PINS_OFFSET = _TOTAL_NUM_PINS_OFFSET + CDataSizeEnum.LONG.SizeInBytes;
            _LAYER_TABLE_OFFSET_OFFSET = _ACTUAL_NUM_PINS_OFFSET + CDataSizeEnum.LONG.SizeInBytes;
            _COMPONENT_TABLE_OFFSET_OFFSET = _LAYER_TABLE_OFFSET_OFFSET + CDataSizeEnum.LONG.SizeInBytes;
            _PIN_TABLE_OFFSET_OFFSET = _COMPONENT_TABLE_OFFSET_OFFSET + CDataSizeEnum.LONG.SizeInBytes;

            _EXTENSION_HEADER_OFFSET_OFFSET = _PIN_TABLE_OFFSET_OFFSET +
                                              CDataSizeEnum.LONG.SizeInBytes;

            // The layer name-table header starts after the extension-header long and the three
            // reserved longs.
            _LAYER_NAME_TABLE_OFFSET = _EXTENSION_HEADER_OFFSET_OFFSET +
                                        CDataSizeEnum.LONG.SizeInBytes + _RESERVED_SIZE;
            // The five name-table headers follow one another in the order layer, package,
            // component, pin, algorithm family, each LegacyNameTable.sizeOf() bytes long.
            _PACKAGE_NAME_TABLE_OFFSET = _LAYER_NAME_TABLE_OFFSET + LegacyNameTable.sizeOf();
            _COMPONENT_NAME_TABLE_OFFSET = _PACKAGE_NAME_TABLE_OFFSET + LegacyNameTable.sizeOf();
            _PIN_NAME_TABLE_OFFSET = _COMPONENT_NAME_TABLE_OFFSET + LegacyNameTable.sizeOf();
            _ALGORITHM_FAMILY_NAME_TABLE_OFFSET = _PIN_NAME_TABLE_OFFSET + LegacyNameTable.sizeOf();
        }

        /// <summary>
        /// Opens a whole file as the CAD block, with _cadOffset 0. Any failure is swallowed and
        /// leaves the buffer null. IsOpen then returns false, and any getter that uses the buffer
        /// throws NullReferenceException.
        /// </summary>
        internal LegacyReportCadFile(String path)
        {
            _cadOffset = 0;
            _randomAccessFileMap = null;
            _reportCadBufferUtil = null;

            //map file to Memory
            try
            {
                // A null stream means mapping failed, so no buffer is created.
                System.IO.Stream cadStream = CreateMMFFileReadStream(path);
                if(cadStream != null)
                {
                    _reportCadBufferUtil = new CDataByteBufferUtil(cadStream);
                }
            }
            catch(Exception) { }
        }

        /// <summary>
        /// Maps the entire file read-only and returns a stream over one view covering all of it. It
        /// stores the map in _randomAccessFileMap so close can release it.
        /// </summary>
        public System.IO.Stream CreateMMFFileReadStream(string filename)
        {
            try
            {
                System.IO.FileInfo fi = new System.IO.FileInfo(filename);
                // The file length is cast to int and used both as the mapping size and as the view
                // length.
                int fileLen = (int)fi.Length;
                _randomAccessFileMap = MemoryMappedFile.Create(filename,
                    MapProtection.PageReadOnly, fileLen);
                System.IO.Stream mappedStream = _randomAccessFileMap.MapView(MapAccess.FileMapRead, 0, fileLen);
                return mappedStream;
            }
            catch (Winterdom.IO.FileMap.FileMapIOException)
            {
                return null;
            }
            catch(Exception)
            {
                return null;
            }
        }

        /// <summary>
        /// Reads a CAD block embedded in a buffer owned by the caller, starting at cadOffset. No
        /// map is created, so close will not close anything for it.
        /// </summary>
        internal LegacyReportCadFile(CDataByteBufferUtil dataByteBufferUtil,
                               int cadOffset)
        {
            _cadOffset = 0;
            _randomAccessFileMap = null;
            _reportCadBufferUtil = null;

            _reportCadBufferUtil = dataByteBufferUtil;
            _cadOffset = cadOffset;
        }

        /// <summary>
        /// Releases the file map only for an instance with _cadOffset 0. In all cases it drops the
        /// buffer reference, so any later getter call throws NullReferenceException.
        /// </summary>
        internal virtual void close()
        {
            if (0 == _cadOffset)
            {
                _cadOffset = 0;
                try
                {
                    if (_randomAccessFileMap != null)
                    {
                        // Exceptions from closing the map are ignored, and the buffer is still
                        // dropped afterwards.
                        _randomAccessFileMap.Close();
                    }
                }
                catch (Exception)
                {
                }
            }
            _reportCadBufferUtil = null;
        }

        /// <summary>
        /// Layer records are fixed size: a long name index, then two unsigned shorts for the
        /// component count and the first component index. With index 1, the record starts at
        /// LayerTableOffset itself.
        /// </summary>
        internal virtual LegacyLayerItem getLayerItem(int i)
        {
            if (_lastLayerIndex != i)
            {
                // The index is 1-based. An index of 0 or one beyond NumLayers is not checked and
                // reads outside the table.
                int offset = LayerTableOffset +
                             ((i - 1) * LegacyLayerItem.sizeOf());
                _reportCadBufferUtil.position((long)(_cadOffset + offset));
                int layerNameIndex = _reportCadBufferUtil.getLong();
                int numComponents = _reportCadBufferUtil.getUnsignedShort();
                int firstComponentIndex = _reportCadBufferUtil.getUnsignedShort();
                _layer = new LegacyLayerItem(layerNameIndex, numComponents, firstComponentIndex);
                _lastLayerIndex = i;
            }
            return _layer;
        }

        /// <summary>
        /// The component stride depends on the file-wide LocationDataUsed flag. The read order
        /// below must match the field order in the record.
        /// </summary>
        internal virtual LegacyComponentItem getComponentItem(int i)
        {
            if (_lastComponentIndex != i)
            {
                // Both LocationDataUsed and ComponentTableOffset may seek the shared cursor, so
                // they are evaluated before the position call.
                bool flag = (LocationDataUsed != 0);
                // For example, with location data, record 2 starts at ComponentTableOffset + 1 *
                // LegacyComponentItem.sizeOf(true).
                int offset = ComponentTableOffset +
                             ((i - 1) * LegacyComponentItem.sizeOf(flag));
                _reportCadBufferUtil.position((long)(_cadOffset + offset));
                int layerIndex = _reportCadBufferUtil.getUnsignedShort();
                int packageNameIndex = _reportCadBufferUtil.getLong();
                int componentNameIndex = _reportCadBufferUtil.getLong();
                int algorithmFamilyNameIndex = _reportCadBufferUtil.getLong();
                int firstPinIndex = _reportCadBufferUtil.getLong();
                int numPins = _reportCadBufferUtil.getUnsignedShort();
                int numActualPins = _reportCadBufferUtil.getUnsignedShort();
                // The trailing rectangle and shape exist only in location-data files. Without
                // them, the short constructor leaves those properties at -1.
                if (flag)
                {
                    int xInPixels = _reportCadBufferUtil.getLong();
                    int yInPixels = _reportCadBufferUtil.getLong();
                    int widthInPixels = _reportCadBufferUtil.getLong();
                    int lengthInPixels = _reportCadBufferUtil.getLong();
                    short shape = _reportCadBufferUtil.getUnsignedChar();
                    _component = new LegacyComponentItem(layerIndex, packageNameIndex,
                                                     componentNameIndex,
                                                     algorithmFamilyNameIndex,
                                                     firstPinIndex, numPins,
                                                     numActualPins, xInPixels,
                                                     yInPixels, widthInPixels,
                                                     lengthInPixels, shape);
                }
                else
                {
                   _component = new LegacyComponentItem(layerIndex, packageNameIndex,
                                                        componentNameIndex,
                                                        algorithmFamilyNameIndex,
                                                        firstPinIndex, numPins,
                                                        numActualPins);
                }
                _lastComponentIndex = i;
            }
            return _component;
        }

        /// <summary>
        /// Pin records follow the same scheme as component records: a component index, a pin name
        /// index, an orientation and a subtype. The location block is appended only when
        /// LocationDataUsed is nonzero.
        /// </summary>
        internal virtual LegacyPinItem getPinItem(int i)
        {
            if (_lastPinIndex != i)
            {
                // PinTableOffset may seek the cursor on its first read, so the offset is computed
                // before positioning.
                bool flag = (LocationDataUsed != 0);
                int offset = PinTableOffset +
                             ((i - 1) * LegacyPinItem.sizeOf(flag));

                _reportCadBufferUtil.position((long)(_cadOffset + offset));
                int componentIndex = _reportCadBufferUtil.getUnsignedShort();
                int pinNameIndex = _reportCadBufferUtil.getLong();
                int degreesOrientation = _reportCadBufferUtil.getUnsignedShort();
                short legacySubtype = _reportCadBufferUtil.getUnsignedChar();
                if (flag)
                {
                    int xInPixels = _reportCadBufferUtil.getLong();
                    int yInPixels = _reportCadBufferUtil.getLong();
                    int widthInPixels = _reportCadBufferUtil.getLong();
                    int lengthInPixels = _reportCadBufferUtil.getLong();
                    short shape = _reportCadBufferUtil.getUnsignedChar();
                    _pin = new LegacyPinItem(componentIndex, pinNameIndex,
                                             degreesOrientation, legacySubtype,
                                             xInPixels, yInPixels, widthInPixels,
                                             lengthInPixels, shape);
                }
                else
                {
                    _pin = new LegacyPinItem(componentIndex, pinNameIndex,
                                             degreesOrientation, legacySubtype);
                }
                _lastPinIndex = i;
            }
            return _pin;
        }

        /// <summary>
        /// Resolves a 1-based layer name index in two steps. It first reads the index-array slot,
        /// which holds an offset into the dictionary. It then reads the Pascal string at that
        /// offset plus the table's DictionaryOffset.
        /// </summary>
        internal virtual String getBoardSideName(int i)
        {
            LegacyNameTable layerNameTable = LayerNameTable;
            // The cache array is allocated once, sized from the table's NumNames.
            if (_layerNames == null)
            {
                _layerNames = new String[layerNameTable.NumNames];
            }
            // This converts to a 0-based slot. An index of 0 or greater than NumNames throws
            // IndexOutOfRangeException on the array access below.
            i--;
            if (_layerNames[i] == null)
            {
                // For example, i = 3 becomes slot 2, so the entry is read at IndexOffset + 2 *
                // LONG.SizeInBytes.
                int offset = layerNameTable.IndexOffset +
                             (i * CDataSizeEnum.LONG.SizeInBytes);
                _reportCadBufferUtil.position((long)(_cadOffset + offset));
                int dictionaryOffset = _reportCadBufferUtil.getLong();
                // Dictionary offsets are relative to the table's dictionary base, and both are
                // relative to the block start.
                _reportCadBufferUtil.position((long)(_cadOffset + (dictionaryOffset +
                             layerNameTable.DictionaryOffset)));
                _layerNames[i] = _reportCadBufferUtil.getPascalString();
            }
            return _layerNames[i];
        }

        /// <summary>
        /// This uses the same two-step index-then-dictionary lookup and per-slot cache as
        /// getBoardSideName, over the package name table.
        /// </summary>
        internal virtual String getPackageName(int i)
        {
            LegacyNameTable packageNameTable = PackageNameTable;
            if (_packageNames == null)
            {
                _packageNames = new String[packageNameTable.NumNames];
            }
            i--;
            if (_packageNames[i] == null)
            {
                int offset = packageNameTable.IndexOffset +
                             (i * CDataSizeEnum.LONG.SizeInBytes);
                _reportCadBufferUtil.position((long)(_cadOffset + offset));
                int dictionaryOffset = _reportCadBufferUtil.getLong();
                _reportCadBufferUtil.position((long)(_cadOffset + (dictionaryOffset +
                             packageNameTable.DictionaryOffset)));
                _packageNames[i] = _reportCadBufferUtil.getPascalString();
            }
            return _packageNames[i];
        }

        /// <summary>
        /// This uses the same lookup and cache over the component name table.
        /// </summary>
        internal virtual String getComponentName(int i)
        {
            LegacyNameTable componentNameTable = ComponentNameTable;
            if (_componentNames == null)
            {
                _componentNames = new String[componentNameTable.NumNames];
            }
            i--;
            if (_componentNames[i] == null)
            {
                int offset = componentNameTable.IndexOffset +
                             (i * CDataSizeEnum.LONG.SizeInBytes);
                _reportCadBufferUtil.position((long)(_cadOffset + offset));
                int dictionaryOffset = _reportCadBufferUtil.getLong();
                _reportCadBufferUtil.position((long)(_cadOffset + (dictionaryOffset +
                             componentNameTable.DictionaryOffset)));
                _componentNames[i] = _reportCadBufferUtil.getPascalString();
            }
            return _componentNames[i];
        }

        internal virtual String getPinName(int i)
        {
            LegacyNameTable pinNameTable = PinNameTable;
            // A pin name table with zero entries means pins have no stored names. The index
            // itself, not decremented, becomes the name, so pin 5 is named "5".
            if (pinNameTable.NumNames == 0)
            {
                //assume i is incremental starting with 1
                return String.Intern(Convert.ToString(i));
            }
            else
            {
                if (_pinNames == null)
                {
                    _pinNames = new String[pinNameTable.NumNames];
                }
                // Only the named-table branch converts to 0-based. Here i must lie in 1..NumNames.
                i--;
                if (_pinNames[i] == null)
                {
                    int offset = pinNameTable.IndexOffset +
                                 (i * CDataSizeEnum.LONG.SizeInBytes);
                    _reportCadBufferUtil.position((long)(_cadOffset + offset));
                    int dictionaryOffset = _reportCadBufferUtil.getLong();
                    _reportCadBufferUtil.position((long)(_cadOffset + (dictionaryOffset +
                                 pinNameTable.DictionaryOffset)));
                    _pinNames[i] = _reportCadBufferUtil.getPascalString();
                }
                return _pinNames[i];
            }
        }

        /// <summary>
        /// This uses the same lookup and cache over the algorithm family name table.
        /// </summary>
        internal virtual String getAlgorithmFamilyName(int i)
        {
            LegacyNameTable algorithmFamilyNameTable = AlgorithmFamilyNameTable;
            if (_algorithmFamilyNames == null)
            {
                _algorithmFamilyNames = new String[algorithmFamilyNameTable.NumNames];
            }
            i--;
            if (_algorithmFamilyNames[i] == null)
            {
                int offset = algorithmFamilyNameTable.IndexOffset +
                             (i * CDataSizeEnum.LONG.SizeInBytes);
                _reportCadBufferUtil.position((long)(_cadOffset + offset));
                int dictionaryOffset = _reportCadBufferUtil.getLong();
                _reportCadBufferUtil.position((long)(_cadOffset + (dictionaryOffset +
                             algorithmFamilyNameTable.DictionaryOffset)));
                _algorithmFamilyNames[i] = _reportCadBufferUtil.getPascalString();
            }
            return _algorithmFamilyNames[i];
        }

        /// <summary>
        /// This uses the same lookup and cache, but its table header is found through the extension
        /// header rather than at a fixed header offset.
        /// </summary>
        internal virtual String getMaterialIdName(int i)
        {
            LegacyNameTable materialIdNameTable = MaterialIdNameTable;
            if (_materialIdNames == null)
            {
                _materialIdNames = new String[materialIdNameTable.NumNames];
            }
            i--;
            if (_materialIdNames[i] == null)
            {
                int offset = materialIdNameTable.IndexOffset +
                             (i * CDataSizeEnum.LONG.SizeInBytes);
                _reportCadBufferUtil.position((long)(_cadOffset + offset));
                int dictionaryOffset = _reportCadBufferUtil.getLong();
                _reportCadBufferUtil.position((long)(_cadOffset + (dictionaryOffset +
                             materialIdNameTable.DictionaryOffset)));
                _materialIdNames[i] = _reportCadBufferUtil.getPascalString();
            }
            return _materialIdNames[i];
        }
    }
}
