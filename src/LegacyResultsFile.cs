using System;
using System.Collections;

namespace TestResultsReader
{
	/// <summary>
	/// Defines all the methods required to gather report data from test exec.
    /// This implementation loads the results and report cad.
	/// </summary>
	public class LegacyResultsFile : TestResultsDataInt
	{
		/// <summary>
		/// Eight characters including two trailing spaces, the same width as
		/// _FILE_ID_SIZE_IN_BYTES.
		/// </summary>
		private const string _RESULTS_FILE_ID = "TRFILE  ";

		/// <summary>
		/// The header reserves one LONG offset slot per possible section. Changing this moves
		/// _FAM_OCC_TABLE_OFFSET and every header field after it.
		/// </summary>
		private const int _MAX_RESULTS_SECTIONS = 16;

		// Sizes
		private const int _FILE_ID_SIZE_IN_BYTES = 8;

		private const int _DERIVED_BOARD_NAME_SIZE_IN_BYTES = 80;
		private const int _BOARD_SERIAL_NUMBER_SIZE_IN_BYTES = 80;
		private const int _PANEL_NAME_SIZE_IN_BYTES = 80;
		private const int _PANEL_SERIAL_NUMBER_SIZE_IN_BYTES = 80;
		private const int _OPERATOR_NAME_SIZE_IN_BYTES = 80;
		private const int _MACHINE_SERIAL_NUMBER_SIZE_IN_BYTES = 80;
		private const int _REPORT_CAD_NAME_SIZE_IN_BYTES = 16;
		private const int _TEST_TIME_SIZE_IN_BYTES = 12;

        //These are need for ICT results
		private const int _RESULTS_FILE_HEADER_OFFSET = 0;
		private const int _FILE_ID_OFFSET = 0;
        /// <summary>
        /// The software version follows the 8-byte file id, so it starts at byte 8.
        /// </summary>
        private const int _SOFTWARE_VERSION_OFFSET = _FILE_ID_OFFSET + _FILE_ID_SIZE_IN_BYTES;

		private const int _RESULTS_SECTION_NAME_SIZE = 32;
		private const int _RESULTS_SECTION_NAME_TABLE_NAME_SIZE = 32;

		private const int _RESULTS_SECTION_NAME_OFFSET = 0;
		/// <summary>
		/// The format table offset follows the 32-byte section name directly.
		/// </summary>
		private const int _RESULTS_SECTION_FORMAT_TABLE_OFFSET = 32;

		private const int _FORMAT_NUM_NAME_OFFSETS = 3;
		private const int _FORMAT_NAME_TABLE_NAME_SIZE = 32;
		private const int _FORMAT_NUM_TABLE_NAMES = 3;
		private const int _FORMAT_ID_OFFSET = 0;
		/// <summary>
		/// The checksum follows the 8-byte format id.
		/// </summary>
		private const int _FORMAT_CHECKSUM_OFFSET = 8;

		/// <summary>
		/// The family, characteristic and measurement caches share this one section index. Each
		/// cache also keeps its own item index, which getResultsSectionOffset sets back to -1 on a
		/// section change.
		/// </summary>
		private int _lastResultSectionIndex = -1;
		private LegacyFormatFamily _family = null;
		private int _lastFamilyIndex = -1;
		private LegacyFormatCharacteristic _characteristic = null;
		private int _lastCharacteristicIndex = -1;
		private LegacyFormatMeasurement _measurement = null;
		private int _lastMeasurementIndex = -1;

		//These are need for ICT results
        private static int _DERIVED_BOARD_NAME_OFFSET = _SOFTWARE_VERSION_OFFSET + CDataSizeEnum.SHORT.SizeInBytes;
        private static int _BOARD_NUMBER_OFFSET = _DERIVED_BOARD_NAME_OFFSET + _DERIVED_BOARD_NAME_SIZE_IN_BYTES;
        private static int _BOARD_SERIAL_NUMBER_OFFSET = _BOARD_NUMBER_OFFSET + CDataSizeEnum.SHORT.SizeInBytes;
        private static int _PANEL_NAME_OFFSET = _BOARD_SERIAL_NUMBER_OFFSET + _BOARD_SERIAL_NUMBER_SIZE_IN_BYTES;
        private static int _PANEL_SERIAL_NUMBER_OFFSET = _PANEL_NAME_OFFSET + _PANEL_NAME_SIZE_IN_BYTES;
        private static int _OPERATOR_NAME_OFFSET = _PANEL_SERIAL_NUMBER_OFFSET + _PANEL_SERIAL_NUMBER_SIZE_IN_BYTES;
        private static int _MACHINE_SERIAL_NUMBER_OFFSET = _OPERATOR_NAME_OFFSET + _OPERATOR_NAME_SIZE_IN_BYTES;
        private static int _TEST_START_TIME_OFFSET = _MACHINE_SERIAL_NUMBER_OFFSET + _MACHINE_SERIAL_NUMBER_SIZE_IN_BYTES;
		/// <summary>
		/// Twelve bytes per time stamp match the six unsigned shorts Time reads, at two bytes each.
		/// </summary>
		private static int _TEST_END_TIME_OFFSET = _TEST_START_TIME_OFFSET + _TEST_TIME_SIZE_IN_BYTES;
		private static int _TR_FLAGS_OFFSET = _TEST_END_TIME_OFFSET + _TEST_TIME_SIZE_IN_BYTES;
        private static int _REPORT_CAD_NAME_OFFSET = _TR_FLAGS_OFFSET + CDataSizeEnum.LONG.SizeInBytes;
        private static int _REPORT_CAD_OFFSET = _REPORT_CAD_NAME_OFFSET + _REPORT_CAD_NAME_SIZE_IN_BYTES;
        /// <summary>
        /// The checksum's width comes from LegacyCheckSum.sizeOf(), so the fields after it move if
        /// that size changes.
        /// </summary>
        private static int _RESULTS_REPORT_CAD_CHECKSUM_OFFSET = _REPORT_CAD_OFFSET + CDataSizeEnum.LONG.SizeInBytes;
        private static int _CONSOLIDATION_LEVEL_OFFSET = _RESULTS_REPORT_CAD_CHECKSUM_OFFSET + LegacyCheckSum.sizeOf();
		private static int _REPAIR_LINK_LEVEL_OFFSET = _CONSOLIDATION_LEVEL_OFFSET + CDataSizeEnum.UNSIGNED_SHORT.SizeInBytes;

        private static int _NUM_RESULT_SECTIONS_OFFSET = _REPAIR_LINK_LEVEL_OFFSET + CDataSizeEnum.UNSIGNED_SHORT.SizeInBytes;
        private static int _RESULT_SECTION_OFFSETS_OFFSET = _NUM_RESULT_SECTIONS_OFFSET + CDataSizeEnum.UNSIGNED_SHORT.SizeInBytes;
        /// <summary>
        /// This skips the whole table of _MAX_RESULTS_SECTIONS section offset slots, however many
        /// sections the file actually uses.
        /// </summary>
        private static int _FAM_OCC_TABLE_OFFSET = _RESULT_SECTION_OFFSETS_OFFSET + ( CDataSizeEnum.LONG.SizeInBytes * _MAX_RESULTS_SECTIONS );
		private static int _ALG_OCC_TABLE_OFFSET = _FAM_OCC_TABLE_OFFSET + CDataSizeEnum.LONG.SizeInBytes;
        private static int _CHAR_OCC_TABLE_OFFSET = _ALG_OCC_TABLE_OFFSET + CDataSizeEnum.LONG.SizeInBytes;
        private static int _IAS_VERSION_INFO_OFFSET = _CHAR_OCC_TABLE_OFFSET + CDataSizeEnum.LONG.SizeInBytes;

		// Results Section
		private static int _RESULTS_SECTION_INDEXED_TABLE_OFFSET = _RESULTS_SECTION_NAME_OFFSET + _RESULTS_SECTION_NAME_SIZE + CDataSizeEnum.LONG.SizeInBytes;
		/// <summary>
		/// A section header holds the name, then LONGs for the format table, indexed table, results
		/// data, processed, defective and total counts, and the family, algorithm and
		/// characteristic tables.
		/// </summary>
		private static int _RESULTS_SECTION_INDEXED_RESULTS_DATA_OFFSET = _RESULTS_SECTION_INDEXED_TABLE_OFFSET + CDataSizeEnum.LONG.SizeInBytes;
		private static int _RESULTS_SECTION_NUM_ITEMS_PROCESSED_OFFSET = _RESULTS_SECTION_INDEXED_RESULTS_DATA_OFFSET + CDataSizeEnum.LONG.SizeInBytes;
		private static int _RESULTS_SECTION_NUM_ITEMS_DEFECTIVE_OFFSET = _RESULTS_SECTION_NUM_ITEMS_PROCESSED_OFFSET + CDataSizeEnum.LONG.SizeInBytes;
		private static int _RESULTS_SECTION_NUM_ITEMS_OFFSET = _RESULTS_SECTION_NUM_ITEMS_DEFECTIVE_OFFSET + CDataSizeEnum.LONG.SizeInBytes;
		private static int _RESULTS_SECTION_FAMILY_TABLE_OFFSET = _RESULTS_SECTION_NUM_ITEMS_OFFSET + CDataSizeEnum.LONG.SizeInBytes;
		private static int _RESULTS_SECTION_ALGORITHM_TABLE_OFFSET = _RESULTS_SECTION_FAMILY_TABLE_OFFSET + CDataSizeEnum.LONG.SizeInBytes;
		private static int _RESULTS_SECTION_CHARACTERISTIC_OCC_TABLE_OFFSET = _RESULTS_SECTION_ALGORITHM_TABLE_OFFSET + CDataSizeEnum.LONG.SizeInBytes;

		// Format Table
		private static int _FORMAT_NUM_FAMILIES_OFFSET = _FORMAT_ID_OFFSET + _FILE_ID_SIZE_IN_BYTES + LegacyCheckSum.sizeOf();
		private static int _FORMAT_FAMILY_TABLE_OFFSET_OFFSET = _FORMAT_NUM_FAMILIES_OFFSET + CDataSizeEnum.UNSIGNED_SHORT.SizeInBytes;
		private static int _FORMAT_FAMILY_NAME_OFFSET_OFFSET = _FORMAT_FAMILY_TABLE_OFFSET_OFFSET + CDataSizeEnum.LONG.SizeInBytes;
		/// <summary>
		/// There are three LONG name-offset slots, one per name table. The same pattern repeats for
		/// characteristics and measurements.
		/// </summary>
		private static int _FORMAT_NUM_CHAR_OFFSET = _FORMAT_FAMILY_NAME_OFFSET_OFFSET + (_FORMAT_NUM_NAME_OFFSETS * CDataSizeEnum.LONG.SizeInBytes);
		private static int _FORMAT_CHAR_TABLE_OFFSET_OFFSET = _FORMAT_NUM_CHAR_OFFSET + CDataSizeEnum.UNSIGNED_SHORT.SizeInBytes;
		private static int _FORMAT_CHAR_NAME_OFFSET_OFFSET = _FORMAT_CHAR_TABLE_OFFSET_OFFSET + CDataSizeEnum.LONG.SizeInBytes;
		private static int _FORMAT_NUM_MEAS_OFFSET = _FORMAT_CHAR_NAME_OFFSET_OFFSET + (_FORMAT_NUM_NAME_OFFSETS * CDataSizeEnum.LONG.SizeInBytes);
		private static int _FORMAT_MEAS_TABLE_OFFSET_OFFSET = _FORMAT_NUM_MEAS_OFFSET + CDataSizeEnum.UNSIGNED_SHORT.SizeInBytes;
		private static int _FORMAT_MEAS_NAME_OFFSET_OFFSET = _FORMAT_MEAS_TABLE_OFFSET_OFFSET + CDataSizeEnum.LONG.SizeInBytes;
		private static int _FORMAT_NUM_NAME_TABLES_OFFSET = _FORMAT_MEAS_NAME_OFFSET_OFFSET + (_FORMAT_NUM_NAME_OFFSETS * CDataSizeEnum.LONG.SizeInBytes);
		private static int _FORMAT_NAME_TABLE_NAMES_OFFSET = _FORMAT_NUM_NAME_TABLES_OFFSET + CDataSizeEnum.SHORT.SizeInBytes;
		/// <summary>
		/// The three table names take 32 bytes each, 96 in all, before the algorithm count.
		/// </summary>
		private static int _FORMAT_NUM_ALGORITHMS_OFFSET = _FORMAT_NAME_TABLE_NAMES_OFFSET + (_FORMAT_NAME_TABLE_NAME_SIZE * _FORMAT_NUM_TABLE_NAMES);
		private static int _FORMAT_ALGORITHM_NAMES_OFFSET_OFFSET = _FORMAT_NUM_ALGORITHMS_OFFSET + CDataSizeEnum.UNSIGNED_SHORT.SizeInBytes;

		/// <summary>
		/// The underlying results file random accessfile.
		/// </summary>
		private Winterdom.IO.FileMap.MemoryMappedFile _randomAccessFileMap;

		/// <summary>
		/// TestResult file buffer utility
		/// </summary>
		private CDataByteBufferUtil _resultsBufferUtil;

		/// <summary>
		/// The underlying ReportCad info.
		/// </summary>
		private LegacyReportCadFile _reportCad;

		/// <summary>
		/// The results file name.
		/// </summary>
		private string _resultsFileName;


        /// <summary>
        /// Returns where any of the boards have any new defects (that weren't repaired or verified
        /// in connect at the test station)
        ///
        /// If any board is marked as defective, we return true because the panel as a whole
        /// is defective.
        /// </summary>
        /// <returns>Whether any of the boards is defects that were not explicitly repaired
        ///         or verified in InCircuitPlus</returns>
        public virtual bool BoardDefective
		{
			// Sections are numbered from 1. The first section with a positive defective count ends
			// the loop, and a file with no sections reports false.
			get
			{
                // Each new section index re-reads its header and resets the per-section caches.
                for (int resultSectionIndex = 1; resultSectionIndex <= NumResultSections; ++resultSectionIndex)
                {
                    if (getResultsSectionNumItemsDefective(resultSectionIndex) > 0)
                    {
                        return true;
                    }
                }

                return false;
			}
		}


		/// <summary>
		/// The number of pins that were processed on the test station.
		/// </summary>
		/// <returns>
		/// Total number of pins that were processed.
		/// </returns>
		public virtual int NumPinsProcessed
		{
			get
			{
                    int numPinsProcessed = 0;

                    for (int resultSectionIndex = 1; resultSectionIndex <= NumResultSections; ++resultSectionIndex)
                    {
                        numPinsProcessed += getResultsSectionNumItemsProcessed(resultSectionIndex);
                    }

                    return numPinsProcessed;
			}
		}

		/// <summary>
		/// The total number of jointss.
		/// </summary>
		/// <returns>
		/// Total number of joints.
		/// </returns>
		public virtual int NumItemsOnBoard
		{
			get
			{
                    int numItemsOnBoard = 0;

                    for (int resultSectionIndex = 1; resultSectionIndex <= NumResultSections; ++resultSectionIndex)
                    {
                        numItemsOnBoard += getResultsSectionNumItems(resultSectionIndex);
                    }

                    return numItemsOnBoard;
			}
		}

		/// <summary>
		/// The number of defective joints.
		/// </summary>
		/// <returns>
		/// Number of defective joints.
		/// </returns>
		public virtual int NumDefectiveJointsOnBoard
		{
			get
			{
                    int numDefectiveItemsOnBoard = 0;

                    for (int resultSectionIndex = 1; resultSectionIndex <= NumResultSections; ++resultSectionIndex)
                    {
                        numDefectiveItemsOnBoard += getResultsSectionNumItemsDefective(resultSectionIndex);
                    }

                    return numDefectiveItemsOnBoard;
			}
		}


		/// <summary>
		/// All the joint results.
		/// </summary>
		/// <returns>
		/// Collection of join results for all items.
		/// </returns>
		public virtual ArrayList JointResultsAll
		{
			get
			{
					// Only the first section's count is used, and only as the initial capacity.
					// The list still grows for later sections.
					int estimatedResultCount = getResultsSectionNumItems(1);

					// Estimate there are no more than 8000 jointss that we will check.
					// This will increase the performance of large boards.
					if (estimatedResultCount <= 0)
					{
						estimatedResultCount = 8000;
					}

				ArrayList jointResultsTable = new ArrayList( estimatedResultCount );

                    for (int resultSectionIndex = 1; resultSectionIndex <= NumResultSections; ++resultSectionIndex)
                    {
                        int numResults = getResultsSectionNumItems(resultSectionIndex);

                        // Joint numbers are 1-based sorted joint numbers.
                        for (int resultIndex = 1; resultIndex <= numResults; ++resultIndex)
                        {
                            JointResults jointResults = getJointResults(resultSectionIndex, resultIndex);

                            if (jointResults != null)
                                jointResultsTable.Add(jointResults);
                        }
                    }
				return jointResultsTable;
			}
		}

		/// <summary>
		/// All the defective joint results.
		/// </summary>
		/// <returns>
		/// Collection of defective joint results
		/// </returns>
		public virtual ArrayList DefectiveJointResults
		{
			get
			{
				ArrayList defectiveJointResultsTable = new ArrayList();

					for (int resultSectionIndex = 1; resultSectionIndex <= NumResultSections; resultSectionIndex++)
					{
						int numResults = getResultsSectionNumItems(resultSectionIndex);
						for (int resultIndex = 1; resultIndex <= numResults; resultIndex++)
						{
							// Passing true returns null for joints not marked defective, so only
							// defective ones are added.
							JointResults jointResults = getJointResults(resultSectionIndex, resultIndex, true);
							if (jointResults != null)
								defectiveJointResultsTable.Add(jointResults);

						}

					}
				return defectiveJointResultsTable;
			}
		}

		/// <summary>
		/// The test results file identification.
		/// </summary>
		/// <returns>
		/// Results file id.
		/// </returns>
		private string FileId
		{
			get
			{
				_resultsBufferUtil.position(_FILE_ID_OFFSET);
				// The file id is read as a fixed 8-byte packed array, not as a length-prefixed
				// string.
				string fileId = _resultsBufferUtil.getPascalPackedArray(_FILE_ID_SIZE_IN_BYTES);
				return fileId;
			}
		}

		/// <summary>
		/// The derived board name.
		/// </summary>
		/// <returns>
		/// Derived board name.
		/// </returns>
		internal virtual string DerivedBoardName
		{
			get
			{
				_resultsBufferUtil.position(_DERIVED_BOARD_NAME_OFFSET);
				// The 80-byte slot size is not passed here. It only fixes where the next field
				// starts, and the string's own length decides how much is read.
				string derivedBoardName = _resultsBufferUtil.getPascalString();
				return derivedBoardName;
			}
		}

		/// <summary>
		/// The board number.
		/// </summary>
		/// <returns>
		/// Board number.
		/// </returns>
		public virtual int LegacyBoardNumber
		{
			get
			{
				_resultsBufferUtil.position(_BOARD_NUMBER_OFFSET);
				// The board number is signed, so negative values stay negative when widened.
				short boardNumber = _resultsBufferUtil.getShort();
				return boardNumber;
			}
		}

		/// <summary>
		/// The board serial number.
		/// </summary>
		/// <returns>
		/// Board serial number.
		/// </returns>
		public virtual string BoardSerialNumber
		{
			get
			{
				_resultsBufferUtil.position(_BOARD_SERIAL_NUMBER_OFFSET);
				string boardSerialNumber = _resultsBufferUtil.getPascalString();
				return boardSerialNumber;
			}
		}

		/// <summary>
		/// The panel name.
		/// </summary>
		/// <returns>
		/// Panel name.
		/// </returns>
		public virtual string PanelName
		{
			get
			{
				_resultsBufferUtil.position(_PANEL_NAME_OFFSET);
				string panelName = _resultsBufferUtil.getPascalString();
				return panelName;
			}
		}

		/// <summary>
		/// Returns the panel serial number.
		/// </summary>
		/// <returns>
		/// Panel serial number.
		/// </returns>
		public virtual string PanelSerialNumber
		{
			get
			{
				_resultsBufferUtil.position(_PANEL_SERIAL_NUMBER_OFFSET);
				string panelSerialNumber = _resultsBufferUtil.getPascalString();
				return panelSerialNumber;
			}
		}

		/// <summary>
		/// The operator name.
		/// </summary>
		/// <returns>
		/// Operator name.
		/// </returns>
		public virtual string OperatorName
		{
			get
			{
				_resultsBufferUtil.position(_OPERATOR_NAME_OFFSET);
				string operatorName = _resultsBufferUtil.getPascalString();
				return operatorName;
			}
		}

        /// <summary>
        /// The time stamp for the alignment
        /// </summary>
        /// <returns>
        /// alignment time
        /// </returns>
        public virtual long AlignmentTime
        {
            get
            {
                // This reads the LONG slot right after the version info offset. getLong's result
                // is stored into int elsewhere in this class, so the long return type only widens
                // it.
                _resultsBufferUtil.position(_IAS_VERSION_INFO_OFFSET + CDataSizeEnum.LONG.SizeInBytes);
                return _resultsBufferUtil.getLong();
            }
        }

        /// <summary>
        /// The time stamp for the surface map
        /// </summary>
        /// <returns>
        /// surfacemap time
        /// </returns>
        public virtual long SurfaceMapTime
        {
            get
            {
                // This reads the second LONG slot after the version info offset.
                _resultsBufferUtil.position(_IAS_VERSION_INFO_OFFSET + (CDataSizeEnum.LONG.SizeInBytes *2));
                return _resultsBufferUtil.getLong();
            }
        }

		/// <summary>
		/// The machine serial number.
		/// </summary>
		/// <returns>
		/// Machine serial number.
		/// </returns>
		public virtual string MachineSerialNumber
		{
			get
			{
				_resultsBufferUtil.position(_MACHINE_SERIAL_NUMBER_OFFSET);
				string machineSerialNumber = _resultsBufferUtil.getPascalString();
				return machineSerialNumber;
			}
		}

		/// <summary>
		/// The date time.
		/// </summary>
		/// <returns>
		/// Time object.
		/// </returns>
		private System.DateTime Time
		{
			get
			{
				// Reads six consecutive unsigned shorts from the current position, so the caller
				// must position the buffer first. DateTime throws ArgumentOutOfRangeException for
				// values it cannot represent, such as a zero month or day.
				int year = _resultsBufferUtil.getUnsignedShort();
				int month = _resultsBufferUtil.getUnsignedShort();
				int day = _resultsBufferUtil.getUnsignedShort();
				int hour = _resultsBufferUtil.getUnsignedShort();
				int minute = _resultsBufferUtil.getUnsignedShort();
				int second = _resultsBufferUtil.getUnsignedShort();

				System.DateTime cal = new System.DateTime(year, month, day, hour, minute, second);

				return cal;
			}
		}

		/// <summary>
		/// The test start time.
		/// </summary>
		/// <returns>
		/// test end time.
		/// </returns>
		public virtual System.DateTime TestStartTime
		{
			get
			{
				// The position has to be set before Time, because Time reads from wherever the
				// buffer currently sits.
				_resultsBufferUtil.position(_TEST_START_TIME_OFFSET);
				return Time;
			}
		}

		/// <summary>
		/// The test end time.
		/// </summary>
		/// <returns>
		/// test end time.
		/// </returns>
		public virtual System.DateTime TestEndTime
		{
			get
			{
				_resultsBufferUtil.position(_TEST_END_TIME_OFFSET);
				return Time;
			}
		}

		/// <summary>
		/// The test results flags.
		/// </summary>
		/// <returns>
		/// Test results flags.
		/// </returns>
		private int TRFlags
		{
			get
			{
				_resultsBufferUtil.position(_TR_FLAGS_OFFSET);
				// The flags are read as a signed 32-bit value.
				int trFlags = _resultsBufferUtil.getLong();
				return trFlags;
			}
		}


		/// <summary>
		/// The report cad file name.
		/// </summary>
		/// <returns>
		/// Report cad file name.
		/// </returns>
		public string ReportCadFileName // added .Net
		{
			get
			{
				_resultsBufferUtil.position(_REPORT_CAD_NAME_OFFSET);
				string reportCadFileName = _resultsBufferUtil.getPascalString();
				return reportCadFileName;
			}
		}

		public string ResultFilePath // added .Net
		{
			get
			{
				return _resultsFileName;
			}
		}

		public string ResultFileName // added .Net
		{
			get
			{
				string filename = "";

					// Only DirectorySeparatorChar is searched. A path without it, such as a bare
					// file name, yields an empty string rather than the name.
					if (_resultsFileName != "" && _resultsFileName.LastIndexOf(System.IO.Path.DirectorySeparatorChar) != -1 )
					{
						filename = _resultsFileName.Substring(_resultsFileName.LastIndexOf(System.IO.Path.DirectorySeparatorChar)+1);
					}
				return filename;
			}
		}

		/// <summary>
		/// Report cad file offset.
		/// </summary>
		/// <returns>
		/// Report cad file offset.
		/// </returns>
		private int ReportCadOffset
		{
			get
			{
				_resultsBufferUtil.position(_REPORT_CAD_OFFSET);
				int reportCadOffset = _resultsBufferUtil.getLong();
				return reportCadOffset;
			}
		}

		/// <summary>
		/// The consolidation level.
		/// </summary>
		/// <returns>
		/// Consolidation level.
		/// </returns>
		private int ConsolidationLevel
		{
			get
			{
				_resultsBufferUtil.position(_CONSOLIDATION_LEVEL_OFFSET);
				int consolidationLevel = _resultsBufferUtil.getUnsignedShort();
				return consolidationLevel;
			}
		}

		/// <summary>
		/// The repair link level.
		/// </summary>
		/// <returns>
		/// The repair link level.
		/// </returns>
		private int RepairLinkLevel
		{
			get
			{
				_resultsBufferUtil.position(_REPAIR_LINK_LEVEL_OFFSET);
				int repairLinkLevel = _resultsBufferUtil.getUnsignedShort();
				return repairLinkLevel;
			}
		}

		/// <summary>
		/// The number of results sections in the buffer.
		/// </summary>
		/// <returns>
		/// The number of result sections.
		/// </returns>
		private int NumResultSections
		{
			get
			{
				// The count is read once and cached. An unsigned short never reads back as -1, so
				// the sentinel stays distinct.
				if (temp_NumResultSections == -1)
				{
					_resultsBufferUtil.position(_NUM_RESULT_SECTIONS_OFFSET);
					temp_NumResultSections = _resultsBufferUtil.getUnsignedShort();
				}

				return temp_NumResultSections;
			}
		}

		/// <summary>
		/// Format family occurrence table.
		/// </summary>
		/// <returns>
		/// The variable _family occurence table.
		/// </returns>
		private int FamilyTableOffset
		{
			get
			{
				_resultsBufferUtil.position(_FAM_OCC_TABLE_OFFSET);
				int familyTableOffset = _resultsBufferUtil.getLong();
				return familyTableOffset;
			}
		}

		/// <summary>
		/// Format algorithm occurence table.
		/// </summary>
		/// <returns>
		/// The algorithm occurrence table.
		/// </returns>
		private int AlgorithmTableOffset
		{
			get
			{
				_resultsBufferUtil.position(_ALG_OCC_TABLE_OFFSET);
				int algorithmTableOffset = _resultsBufferUtil.getLong();
				return algorithmTableOffset;
			}
		}

		/// <summary>
		/// Format characteristic occurrence table.
		/// </summary>
		/// <returns>
		/// The characteristic occurrence table.
		/// </returns>
		private int CharacteristicTableOffset
		{
			get
			{
				_resultsBufferUtil.position(_CHAR_OCC_TABLE_OFFSET);
				int characteristicTableOffset = _resultsBufferUtil.getLong();
				return characteristicTableOffset;
			}
		}

		/// <summary>
		/// Test exec software versions offset
		/// </summary>
		/// <returns>
		/// The image analysis version information offset.
		/// </returns>
		private int ImageAnalysisVersionInfoOffset
		{
			get
			{
				_resultsBufferUtil.position(_IAS_VERSION_INFO_OFFSET);
				int imageAnalysisVersionInfoOffset = _resultsBufferUtil.getLong();
				return imageAnalysisVersionInfoOffset;
			}
		}

		/// <summary>
		/// Test exec software versions
		/// </summary>
		/// <returns>
		/// The images analysis version information.
		/// </returns>
		private string ImageAnalysisVersionInfo
		{
			get
			{
				string imageAnalysisVersionInfo = null;
				// Reading the offset leaves the buffer right after that slot. The size is the next
				// LONG, so nothing may move the buffer between these two reads.
				int imageAnalysisVersionInfoOffset = ImageAnalysisVersionInfoOffset;

				if (imageAnalysisVersionInfoOffset > 0)
				{
					int imageAnalysisVersionInfoSizeInBytes = _resultsBufferUtil.getLong();

					if (imageAnalysisVersionInfoSizeInBytes > 0)
					{
						// The result is null unless both the offset and the size are positive.
						imageAnalysisVersionInfo = _resultsBufferUtil.getString(imageAnalysisVersionInfoOffset, 1024, imageAnalysisVersionInfoSizeInBytes);
					}
				}

				return imageAnalysisVersionInfo;
			}
		}

		private string ReportCadFileId
		{
			get
			{
				return _reportCad.FileId;
			}
		}

		public virtual int LegacyPanelProgramVersion
		{
			get
			{
				return _reportCad.LegacyPanelProgramVersion;
			}
		}

        /// <summary>
        /// Checks to see if the results file had it flag set which indicates
        /// if the location data was used during the test.
        /// </summary>
        /// <returns>
        /// Whether the file had it flag set indicating that the localdata was
        /// used during the test.
        /// </returns>
        private short LocalDataUsedFlag
		{
			get
			{
				return _reportCad.LocationDataUsed;
			}
		}

        /// <summary>
        /// Gets a flag that indicates whether the pins is the reportcad
        /// are alphanumeric names or not.
        /// </summary>
        /// <returns>
        /// Flag that indicates if the pin names are alphanumeric or not.
        /// </returns>
        internal virtual short AlphanumericPinNames
		{
			get
			{
				return _reportCad.AlphanumericPinNames;
			}
		}

		private int ReportCadFlags
		{
			get
			{
				return _reportCad.Flags;
			}
		}

		/// <summary>
		/// Gets the board name.
		/// </summary>
		/// <returns>
		/// Board name.
		/// </returns>
		public virtual string BoardName
		{
			get
			{
				return _reportCad.BoardName;
			}
		}

        /// <summary>
        /// Gets a value incidicating if the reportcad has been opened.
        /// </summary>
        /// <returns>The status for whether the report cad has been opened.</returns>
        public virtual bool IsRptCadFileOpen
		{
			get
			{
				// This is the only report cad accessor that tolerates a null _reportCad. The
				// others dereference it, so check this first after a failed open.
				return _reportCad != null && _reportCad.IsOpen;
			}
		}

		/// <summary>
		/// Gets the board width in pixels.
		/// </summary>
		/// <returns>
		/// Board width in pixels.
		/// </returns>
		public virtual int BoardWidthInPixels
		{
			get
			{
				return _reportCad.BoardWidthInPixels;
			}
		}

		/// <summary>
		/// Gets the board length in pixels.
		/// </summary>
		/// <returns>
		/// Board length in pixels.
		/// </returns>
		public virtual int BoardLengthInPixels
		{
			get
			{
				return _reportCad.BoardLengthInPixels;
			}
		}

		/// <summary>
		/// Gets the board thickness in nano meters.
		/// </summary>
		/// <returns>
		/// Board thickness in nano meters.
		/// </returns>
		public virtual int BoardThicknessInNanoMeters
		{
			get
			{
				return _reportCad.BoardThicknessInNanoMeters;
			}
		}


		/// <summary>
		/// Gets the number of layers.
		/// </summary>
		/// <returns>
		/// Number of layers.
		/// </returns>
		internal virtual int NumLayers
		{
			get
			{
				return _reportCad.NumLayers;
			}
		}

		/// <summary>
		/// Gets the number of components.
		/// </summary>
		/// <returns>
		/// Number of components.
		/// </returns>
		internal virtual int NumComponents
		{
			get
			{
				return _reportCad.NumComponents;
			}
		}

		/// <summary>
		/// Gets the total number of pins reported in the report cad file.
		/// This matches the number that was given to test exec at the time
		/// the board was loaded/aligned.
		/// </summary>
		/// <returns>
		/// Number of pins in the report cad file.  This matches the number
		/// that was given to test exec.
		/// </returns>
		internal virtual int TotalNumPins
		{
			get
			{
				return _reportCad.TotalNumPins;
			}
		}

		/// <summary>
		/// Gets the number of actual or existing results for all the pins
		/// that we were expecting to test.
		/// </summary>
		/// <returns>
		/// Number pins that were tested.
		/// </returns>
		internal virtual int NumActualPins
		{
			get
			{
				return _reportCad.NumActualPins;
			}
		}

		/// <summary>
		/// Reportcad layer table offset.
		/// </summary>
		/// <returns>
		/// Reportcad layer table offset.
		/// </returns>
		private int ReportCadLayerTableOffset
		{
			get
			{
				return _reportCad.LayerTableOffset;
			}
		}

		/// <summary>
		/// Reportcad component table offset.
		/// </summary>
		/// <returns>
		/// Reportcad component table offset.
		/// </returns>
		private int ReportCadComponentTableOffset
		{
			get
			{
				return _reportCad.ComponentTableOffset;
			}
		}

		/// <summary>
		/// Reportcad pin table offset.
		/// </summary>
		/// <returns>
		/// Reportcad pin table offset.
		/// </returns>
		private int ReportCadPinTableOffset
		{
			get
			{
				return _reportCad.PinTableOffset;
			}
		}

		/// <summary>
		/// Reportcad extension header offset.
		/// </summary>
		/// <returns>
		/// Reportcad extension header offset.
		/// </returns>
		private int ReportCadExtensionHeaderOffset
		{
			get
			{
				return _reportCad.ExtensionHeaderOffset;
			}
		}

		/// <summary>
		/// Reportcad layer names.
		/// </summary>
		/// <returns>
		/// Layer names.
		/// </returns>
		private LegacyNameTable ReportCadLayerNameTable
		{
			get
			{
				return _reportCad.LayerNameTable;
			}
		}

		/// <summary>
		/// Reportcad package names.
		/// </summary>
		/// <returns>
		/// Package names
		/// </returns>
		private LegacyNameTable ReportCadPackageNameTable
		{
			get
			{
				return _reportCad.PackageNameTable;
			}
		}

		/// <summary>
		/// Reportcad component names.
		/// </summary>
		/// <returns>
		/// Component names.
		/// </returns>
		private LegacyNameTable ReportCadComponentNameTable
		{
			get
			{
				return _reportCad.ComponentNameTable;
			}
		}

		/// <summary>
		/// Reportcad pin names.
		/// </summary>
		/// <returns>
		/// Pin names.
		/// </returns>
		private LegacyNameTable ReportCadPinNameTable
		{
			get
			{
				return _reportCad.PinNameTable;
			}
		}

		/// <summary>
		/// Reportcad algorithm family names.
		/// </summary>
		/// <returns>
		/// Algorithm family names.
		/// </returns>
		private LegacyNameTable ReportCadAlgorithmFamilyNameTable
		{
			get
			{
				return _reportCad.AlgorithmFamilyNameTable;
			}
		}


		/// <summary>
		/// Creates a read-only Memory Mapped File object and returns a Stream object to read the
		/// data from the file.
		/// </summary>
		/// <param name="filename">Filename to read.</param>
		/// <returns>InputStream object.</returns>
		public System.IO.Stream CreateMMFFileReadStream(string filename) // added .Net
		{
			try
			{

				System.IO.FileInfo fileRef = new System.IO.FileInfo(filename);
				// The length is narrowed to int for the map calls, so lengths above int.MaxValue
				// do not fit.
				int filesize = (int)fileRef.Length;

				// The map is kept so that close can release it and IsOpen can report it. It is
				// mapped read-only over the whole file.
				_randomAccessFileMap = Winterdom.IO.FileMap.MemoryMappedFile.Create(filename, Winterdom.IO.FileMap.MapProtection.PageReadOnly, filesize);
				return _randomAccessFileMap.MapView(Winterdom.IO.FileMap.MapAccess.FileMapRead, 0, filesize);
			}
			catch (Winterdom.IO.FileMap.FileMapIOException)
			{
				// Any failure returns null instead of throwing, so the caller gets a null stream.
				return null;
			}
			catch (System.Exception)
			{
				// A map created before the failure is released, so IsOpen stays false.
				if (_randomAccessFileMap != null)
				{
					_randomAccessFileMap.Close();
					_randomAccessFileMap = null;
				}
				return null;
			}
		}

		/// <summary>
		/// A value of -1 means the entry has not been read for the current section.
		/// getResultsSectionOffset restores -1 whenever the section changes.
		/// </summary>
		private int temp_ResultSectionIndexedTable = -1;
		private int temp_ResultsSectionOffset = -1;
		private int temp_NumResultSections = -1;
		private int temp_ResultSectionIndex = -1;
		private int temp_FormatNumFamilies = -1;
		private int temp_ResultsSectionFormatTable = -1;
		private int[] temp_FormatMeasurementNamesOffsetn = new int[]{- 1, - 1, - 1};

		/// <summary>
		/// Initializes a new instance of the LegacyResultsFile class.
		/// </summary>
		/// <param name="resultsFileName">The results file name.</param>
		internal LegacyResultsFile(string resultsFileName)
		{
			// The name is stored before opening, so ResultFilePath still answers when opening
			// fails.
			_resultsFileName = resultsFileName;

			try
			{
				// If this throws, the constructor returns early, leaving _reportCad null and
				// skipping the report cad. The object still exists, so callers have to check
				// IsOpen.
				_resultsBufferUtil = new CDataByteBufferUtil(CreateMMFFileReadStream(resultsFileName));

			}
			catch (System.Exception)
			{
				// Failed to create inputStream stream
				return ;
			}

			// Open the report cad file
			string resultsPath = System.IO.Path.GetDirectoryName(System.IO.Path.GetFullPath(resultsFileName));
			// The report cad is read from header fields, so it must be opened after the buffer
			// exists. A named report cad is looked for in the results file's directory.
			openReportCadFile(resultsPath);
		}


		private void openReportCadFile(string resultsPath)
		{
			// An empty name takes the embedded path even when the offset is zero. A positive
			// offset wins over a name. ReportCadOffset is re-read from the buffer on each access.
			string reportCadFileName = ReportCadFileName;

			// Use the report cad embedded in the results file
			if (reportCadFileName.Equals("") || ReportCadOffset > 0)
			{
				_reportCad = new LegacyReportCadFile(_resultsBufferUtil, ReportCadOffset);
				return;
			}

			// Open the report cad using the name in the results file
			reportCadFileName = resultsPath + System.IO.Path.DirectorySeparatorChar + reportCadFileName;
			// The stored name is appended to the results directory as is.
			_reportCad = new LegacyReportCadFile(reportCadFileName);
		}


		/// <summary>
		/// Gets a value indicating whether the file is open.
		/// </summary>
		/// <returns>
		/// <c>true</c> if the file is open; otherwise, <c>false</c>.
		/// </returns>
		public virtual bool IsOpen
		{
			get
			{
				// Only the results map decides this. The report cad state is reported separately
				// by IsRptCadFileOpen.
				return !(_randomAccessFileMap == null);
			}
		}

		/// <summary>
		/// Closes the results file.
		/// </summary>
		public virtual void close()
		{
			// Close inputStream stream and random access file
			try
			{
				// Errors while releasing the map are swallowed. Afterwards the buffer is null, so
				// any accessor that reads the results buffer throws NullReferenceException.
				if (_randomAccessFileMap != null)
				{
					_randomAccessFileMap.Close();
					_randomAccessFileMap = null;
				}
			}
			catch (System.Exception)
			{
				// fail silently
			}

			// Close buffer util
			_resultsBufferUtil = null;

			// Close report cad
			if (_reportCad != null)
			{
				_reportCad.close();
			}
		}

		/// <summary>
		/// Get the results section offset.
		/// </summary>
		/// <param name="resultSectionIndex">The result section index.</param>
		/// <returns>
		/// Results section offset.
		/// </returns>
		private int getResultsSectionOffset(int resultSectionIndex)
		{
			// Switching to another section re-reads its offset and resets every per-section cache.
			// It also resets the family, characteristic and measurement indices, so nothing cached
			// from the previous section is reused.
			if (temp_ResultsSectionOffset == -1 || resultSectionIndex != temp_ResultSectionIndex)
			{
				// Callers compare against temp_ResultSectionIndex before calling here, and this is
				// where it is updated. Their own cached value is reset below and then refilled by
				// the caller.
				temp_ResultSectionIndex = resultSectionIndex;
				temp_ResultsSectionFormatTable = temp_ResultSectionIndexedTable = temp_FormatNumFamilies = -1;
				temp_FormatMeasurementNamesOffsetn = new int[]{- 1, - 1, - 1};
				_lastFamilyIndex = _lastCharacteristicIndex = _lastMeasurementIndex = -1;
				// The header holds one LONG slot per section, and the sections are numbered from
				// 1. Section 3's offset sits two LONG slots after _RESULT_SECTION_OFFSETS_OFFSET.
				// The index must stay within 1.._MAX_RESULTS_SECTIONS to land inside the slot
				// table.
				int resultsSectionOffset = _RESULT_SECTION_OFFSETS_OFFSET + ((resultSectionIndex - 1) * CDataSizeEnum.LONG.SizeInBytes);
				_resultsBufferUtil.position(resultsSectionOffset);
				// The stored value is an absolute file position. Every section field is read at
				// this value plus a fixed field offset.
				temp_ResultsSectionOffset = _resultsBufferUtil.getLong();
			}
			return temp_ResultsSectionOffset;
		}

		/// <summary>
		/// Get a layer item from report cad.
		/// </summary>
		/// <param name="layerIndex">Index of the layer.</param>
		/// <returns>
		/// The layer item.
		/// </returns>
		private LegacyLayerItem getLayerItem(int layerIndex)
		{
			return _reportCad.getLayerItem(layerIndex);
		}

		/// <summary>
		/// Get a component item from report cad.
		/// </summary>
		/// <param name="componentIndex">Index of the component.</param>
		/// <returns>
		/// The component item.
		/// </returns>
		private LegacyComponentItem getComponentItem(int componentIndex)
		{
			return _reportCad.getComponentItem(componentIndex);
		}

		/// <summary>
		/// Get a pin item from report cad.
		/// </summary>
		/// <param name="pinIndex">Index of the pin.</param>
		/// <returns>
		/// The pin item.
		/// </returns>
		private LegacyPinItem getPinItem(int pinIndex)
		{
			return _reportCad.getPinItem(pinIndex);
		}

		/// <summary>
		/// Get a board side name from report cad.
		/// </summary>
		/// <param name="boardSideIndex">Index of the board side.</param>
		/// <returns>
		/// Board side name.
		/// </returns>
		private string getBoardSideName(int boardSideIndex)
		{
			return _reportCad.getBoardSideName(boardSideIndex);
		}

		/// <summary>
		/// Get a package name from report cad.
		/// </summary>
		/// <param name="packageIndex">Index of the package.</param>
		/// <returns>
		/// Package name.
		/// </returns>
		internal virtual string getPackageName(int packageIndex)
		{
			return _reportCad.getPackageName(packageIndex);
		}

		/// <summary>
		/// Get a component name from report cad.
		/// </summary>
		/// <param name="componentIndex">Index of the component.</param>
		/// <returns>
		/// Component name.
		/// </returns>
		private string getComponentName(int componentIndex)
		{
			return _reportCad.getComponentName(componentIndex);
		}

		/// <summary>
		/// Get a pin name from report cad.
		/// </summary>
		/// <param name="pinIndex">Index of the pin.</param>
		/// <returns>
		/// Pin name.
		/// </returns>
		private string getPinName(int pinIndex)
		{
			return _reportCad.getPinName(pinIndex);
		}

		/// <summary>
		/// Get a algorithm family name from report cad.
		/// </summary>
		/// <param name="algorithmFamilyIndex">Index of the algorithm family.</param>
		/// <returns>
		/// Algorithm family name.
		/// </returns>
		private string getAlgorithmFamilyName(int algorithmFamilyIndex)
		{
			return _reportCad.getAlgorithmFamilyName(algorithmFamilyIndex);
		}

		/// <summary>
		/// Gets the results section name.
		/// </summary>
		/// <param name="resultSectionIndex">Index of the result section.</param>
		/// <returns>
		/// Results section name.
		/// </returns>
		private string getResultsSectionName(int resultSectionIndex)
		{
			int resultSectionOffset = getResultsSectionOffset(resultSectionIndex);
			_resultsBufferUtil.position(resultSectionOffset);
			// The section name sits at the very start of the section.
			string resultSectionName = _resultsBufferUtil.getPascalString();
			return resultSectionName;
		}

		/// <summary>
		/// Get the results section format table offset.
		/// </summary>
		/// <param name="resultSectionIndex">Index of the result section.</param>
		/// <returns>
		/// The format table offset.
		/// </returns>
		private int getResultsSectionFormatTable(int resultSectionIndex)
		{
			if (temp_ResultsSectionFormatTable == -1 || resultSectionIndex != temp_ResultSectionIndex)
			{
				int resultSectionOffset = getResultsSectionOffset(resultSectionIndex);
				_resultsBufferUtil.position(resultSectionOffset + _RESULTS_SECTION_FORMAT_TABLE_OFFSET);
				temp_ResultsSectionFormatTable = _resultsBufferUtil.getLong();
			}
			return temp_ResultsSectionFormatTable;
		}

		/// <summary>
		/// Get the results section indexed table occurrence offset.
		/// </summary>
		/// <param name="resultSectionIndex">Index of the result section.</param>
		/// <returns>
		/// Indexed table occurance offset.
		/// </returns>
		private int getResultsSectionIndexedTable(int resultSectionIndex)
		{
			if (temp_ResultSectionIndexedTable == -1 || resultSectionIndex != temp_ResultSectionIndex)
			{
				int resultsSectionOffset = getResultsSectionOffset(resultSectionIndex);
				_resultsBufferUtil.position(resultsSectionOffset + _RESULTS_SECTION_INDEXED_TABLE_OFFSET);
				temp_ResultSectionIndexedTable = _resultsBufferUtil.getLong();
			}

			return temp_ResultSectionIndexedTable;
		}

		/// <summary>
		/// Get the results section indexed results data offset.
		/// </summary>
		/// <param name="resultSectionIndex">Index of the result section.</param>
		/// <returns>
		/// The indexed results data offset.
		/// </returns>
		private int getResultsSectionIndexedResultsData(int resultSectionIndex)
		{
			int resultsSectionOffset = getResultsSectionOffset(resultSectionIndex);
			_resultsBufferUtil.position(resultsSectionOffset + _RESULTS_SECTION_INDEXED_RESULTS_DATA_OFFSET);
			int indexedResultsDataOffset = _resultsBufferUtil.getLong();
			return indexedResultsDataOffset;
		}

		/// <summary>
		/// Get the number of results sections processed.
		/// </summary>
		/// <param name="resultSectionIndex">Index of the result section.</param>
		/// <returns>
		/// Number of items processed.
		/// </returns>
		private int getResultsSectionNumItemsProcessed(int resultSectionIndex)
		{
			int resultsSectionOffset = getResultsSectionOffset(resultSectionIndex);
			_resultsBufferUtil.position(resultsSectionOffset + _RESULTS_SECTION_NUM_ITEMS_PROCESSED_OFFSET);
			int numItemsProcessed = _resultsBufferUtil.getLong();
			return numItemsProcessed;
		}

		/// <summary>
		/// The number of defective results sections.
		/// </summary>
		/// <param name="resultSectionIndex">Index of the result section.</param>
		/// <returns>
		/// Number of defective result sections.
		/// </returns>
		private int getResultsSectionNumItemsDefective(int resultSectionIndex)
		{
			int resultsSectionOffset = getResultsSectionOffset(resultSectionIndex);
			_resultsBufferUtil.position(resultsSectionOffset + _RESULTS_SECTION_NUM_ITEMS_DEFECTIVE_OFFSET);
			int numItemsDefective = _resultsBufferUtil.getLong();
			return numItemsDefective;
		}

		/// <summary>
		/// The number of result sections.
		/// </summary>
		/// <param name="resultSectionIndex">Index of the result section.</param>
		/// <returns>
		/// Number of result sections.
		/// </returns>
		private int getResultsSectionNumItems(int resultSectionIndex)
		{
			int resultsSectionOffset = getResultsSectionOffset(resultSectionIndex);
			_resultsBufferUtil.position(resultsSectionOffset + _RESULTS_SECTION_NUM_ITEMS_OFFSET);
			int numItems = _resultsBufferUtil.getLong();
			return numItems;
		}

		/// <summary>
		/// Results section family table.
		/// </summary>
		/// <param name="resultSectionIndex">Index of the result section.</param>
		/// <returns>
		/// Family table.
		/// </returns>
		private int getResultsSectionFamilyTable(int resultSectionIndex)
		{
			int resultsSectionOffset = getResultsSectionOffset(resultSectionIndex);
			_resultsBufferUtil.position(resultsSectionOffset + _RESULTS_SECTION_FAMILY_TABLE_OFFSET);
			int resultsSectionFamilyTable = _resultsBufferUtil.getLong();
			return resultsSectionFamilyTable;
		}

		/// <summary>
		/// Results section algorithm table.
		/// </summary>
		/// <param name="resultSectionIndex">Index of the result section.</param>
		/// <returns>
		/// Algorithm table.
		/// </returns>
		private int getResultsSectionAlgoritmTable(int resultSectionIndex)
		{
			int resultsSectionOffset = getResultsSectionOffset(resultSectionIndex);
			_resultsBufferUtil.position(resultsSectionOffset + _RESULTS_SECTION_ALGORITHM_TABLE_OFFSET);
			int resultsSectionAlgorithmTable = _resultsBufferUtil.getLong();
			return resultsSectionAlgorithmTable;
		}

		/// <summary>
		/// Results section characteristic table.
		/// </summary>
		/// <param name="resultSectionIndex">Index of the result section.</param>
		/// <returns>
		/// Characteristic table.
		/// </returns>
		private int getResultsSectionCharacteristicTable(int resultSectionIndex)
		{
			int resultsSectionOffset = getResultsSectionOffset(resultSectionIndex);
			_resultsBufferUtil.position(resultsSectionOffset + _RESULTS_SECTION_CHARACTERISTIC_OCC_TABLE_OFFSET);
			int resultsSectionCharacteristicOccurrenceTable = _resultsBufferUtil.getLong();
			return resultsSectionCharacteristicOccurrenceTable;
		}

		/// <summary>
		/// Gets the legacy results index item with the specified result section index and the
		/// sorted joint number.
		/// </summary>
		/// <param name="resultSectionIndex">Index of the result section.</param>
		/// <param name="sortedJointNumber">The sorted joint number.</param>
		/// <returns>Results index item.</returns>
		private LegacyResultsIndexItem getResultsSectionResultsIndexItem(int resultSectionIndex, int sortedJointNumber)
		{
			int resultsSectionIndexedTable = getResultsSectionIndexedTable(resultSectionIndex);
			// Index items have a fixed size and are numbered from 1. Each holds a LONG data offset
			// followed by two SHORT sizes, one for the control part and one for the defect part.
			_resultsBufferUtil.position(resultsSectionIndexedTable + ((sortedJointNumber - 1) * LegacyResultsIndexItem.sizeOf()));
			int offset = _resultsBufferUtil.getLong();
			short statisticalProcessControlSize = _resultsBufferUtil.getShort();
			short defectSize = _resultsBufferUtil.getShort();

			LegacyResultsIndexItem resultsIndexItem = new LegacyResultsIndexItem(offset, statisticalProcessControlSize, defectSize);
			return resultsIndexItem;
		}

		/// <summary>
		/// Get the joint measurement results from TRLEGACY results file.
		/// </summary>
		/// <param name="resultSectionIndex">Result section index.</param>
		/// <param name="sortedJointNumber">The sorted joint number.</param>
		/// <returns>Measurement results for joint.</returns>
		private LegacyResultsMeasurementItem getResultsSectionResultsMeasurementItem(int resultSectionIndex, int sortedJointNumber)
		{
			LegacyResultsIndexItem resultsIndexItem = getResultsSectionResultsIndexItem(resultSectionIndex, sortedJointNumber);

			int size = 0;
			LegacyResultsMeasurementItem resultsMeasurementItem = null;
			LegacyResultsMeasurementItem resultsMeasurementItemCurrent = null;

			// The joint's record area is the control part followed by the defect part. The loop
			// below walks it until that many bytes are consumed.
			int resultsMeasurementItemSize = resultsIndexItem.StatisticalProcessControlSize + resultsIndexItem.DefectSize;
			// The index item's offset is relative to this section's indexed results data, not to
			// the start of the file.
			int resultsMeasurementItemOffset = getResultsSectionIndexedResultsData(resultSectionIndex) + resultsIndexItem.Offset;

            // Get hold of the measurementresults structure for the joint.
            _resultsBufferUtil.position(resultsMeasurementItemOffset);

			while (size < resultsMeasurementItemSize)
			{
				long offset = _resultsBufferUtil.position();

				short family = _resultsBufferUtil.getUnsignedChar();
				short characteristic = _resultsBufferUtil.getUnsignedChar();
				short resultSize = _resultsBufferUtil.getUnsignedChar();
				// Records in the statistical process control part have a 3-byte header of family,
				// characteristic and size. Records after that part carry a fourth byte, the defect
				// degree. Which header applies depends only on how many bytes have been consumed
				// so far. For example, with a control size of 10, a record starting at byte 10 or
				// later uses the 4-byte header.
				short defDegree = (short) (size >= resultsIndexItem.StatisticalProcessControlSize ? _resultsBufferUtil.getUnsignedChar() : 0);

				sbyte headerSize = (sbyte) (size >= resultsIndexItem.StatisticalProcessControlSize ? 4 : 3);

				// Set position of file pointer to start of measurement value
				_resultsBufferUtil.position(offset + headerSize);

				// resultSize counts the header too, so a record with resultSize 7 and a 3-byte
				// header has 4 value bytes. A size at or below the header leaves values null, and
				// the next record starts right after the header.
				int measurementValueSize = resultSize - headerSize;
				byte[] values = null;
				if (measurementValueSize > 0)
				{
					values = _resultsBufferUtil.getRawBytes(measurementValueSize);
				}

				LegacyResultsMeasurementItem newResultsMeasurementItem = new LegacyResultsMeasurementItem(family, characteristic, resultSize, defDegree, values);

				// The first record becomes the head of the list, and later records are chained
				// through Next.
				if (size == 0)
				{
					resultsMeasurementItem = newResultsMeasurementItem;
				}
				else
				{
					resultsMeasurementItemCurrent.Next = newResultsMeasurementItem;
				}

				resultsMeasurementItemCurrent = newResultsMeasurementItem;

				// The loop ends only when the accumulated item sizes reach the combined size. A
				// total of zero returns null.
				size += newResultsMeasurementItem.Size;
			}

			return resultsMeasurementItem;
		}

		/// <summary>
		/// Gets the results section family names from all resultsSections.
		/// </summary>
		/// <returns>
		/// ResultsSection family names.
		/// </returns>
		public System.Collections.Hashtable getResultsSectionFamilyNames()
		{
			int numResultSections = NumResultSections;
			// Keys are names, so the same family name in a later section replaces the earlier
			// entry. Each value is {section, name table 1, family index}.
			System.Collections.Hashtable familyIndexTable = new System.Collections.Hashtable(20);
			for (int resultSectionIndex = 1; resultSectionIndex <= numResultSections; resultSectionIndex++)
			{
				int numFamilies = getFormatNumFamilies(resultSectionIndex);
				for (int familyIndex = 1; familyIndex <= numFamilies; familyIndex++)
				{
					// Note: the table to read is always 1
					familyIndexTable[getResultsSectionFamilyName(resultSectionIndex, 1, familyIndex)] = new int[]{resultSectionIndex, 1, familyIndex};
				}
			}
			return familyIndexTable;
		}

		/// <summary>
		/// Get a hashtable with the board side names in which the board mounts are on.
		/// </summary>
		/// <returns>List of layers.</returns>
		public System.Collections.Hashtable getLayerNames()
		{
			// Only Top and Bottom are valid, so most likely this method will return a
			// hashtable with two entries, Top and Bottom side layer names.
			System.Collections.Hashtable layerIndexTable = new System.Collections.Hashtable(2);

			// This reads _reportCad directly. Board side indices are 1-based and unique, so Add
			// never sees a duplicate key.
			int numLayers = _reportCad.NumLayers;
			for (int boardSideIndex = 1; boardSideIndex <= numLayers; boardSideIndex++)
			{
				layerIndexTable.Add(boardSideIndex, getBoardSideName(boardSideIndex));
			}
			return layerIndexTable;
		}

		/// <summary>
		/// Results section family name offset.
		/// </summary>
		/// <param name="resultSectionIndex">Index of the result section.</param>
		/// <param name="tableNumber">The table number.</param>
		/// <param name="familyIndex">Index of the family.</param>
		/// <returns>
		/// Family name.
		/// </returns>
		private string getResultsSectionFamilyName(int resultSectionIndex, int tableNumber, int familyIndex)
		{
			int resultsSectionFormatTable = getResultsSectionFormatTable(resultSectionIndex);
			int formatFamilyNamesOffset = getFormatFamilyNamesOffset(resultSectionIndex, tableNumber);
			// Name entries are fixed 32-byte slots located relative to the format table. Family 3
			// sits 64 bytes past the table's names offset.
			_resultsBufferUtil.position(resultsSectionFormatTable + formatFamilyNamesOffset + ((familyIndex - 1) * _FORMAT_NAME_TABLE_NAME_SIZE));
			string familyName = _resultsBufferUtil.getPascalString();
			return familyName;
		}

		/// <summary>
		/// Get result section characteristic names.
		/// </summary>
		/// <param name="familyIndex">Index of the family.</param>
		/// <returns>
		/// Characteristic names.
		/// </returns>
		public System.Collections.Hashtable getResultsSectionCharacteristicNames(int familyIndex)
		{
			int numResultSections = NumResultSections;
			System.Collections.Hashtable characteristicIndexTable = new System.Collections.Hashtable(20);
			for (int resultSectionIndex = 1; resultSectionIndex <= numResultSections; resultSectionIndex++)
			{
				LegacyFormatFamily formatFamilyTable = getFormatFamilyTable(resultSectionIndex, familyIndex);
				// A family's characteristics are consecutive. A start of 5 with 3 characteristics
				// gives indices 5, 6 and 7.
				for (int characteristicIndexN = 1; characteristicIndexN <= formatFamilyTable.NumCharacteristics; characteristicIndexN++)
				{
					int characteristicIndex = formatFamilyTable.StartCharacteristicIndex + characteristicIndexN - 1;
					characteristicIndexTable[getResultsSectionCharacteristicName(resultSectionIndex, 1, characteristicIndex)] = new int[]{resultSectionIndex, 1, characteristicIndex};
				}
			}
			return characteristicIndexTable;
		}

		/// <summary>
		/// Get result section measurement names.
		/// </summary>
		/// <param name="characteristicIndex">Index of the characteristic.</param>
		/// <returns>Measurement names.</returns>
		public System.Collections.Hashtable getResultsSectionMeasurementNames(int characteristicIndex)
		{
			int numResultSections = NumResultSections;
			System.Collections.Hashtable measurementIndexTable = new System.Collections.Hashtable(20);
			for (int resultSectionIndex = 1; resultSectionIndex <= numResultSections; resultSectionIndex++)
			{
				LegacyFormatCharacteristic formatCharacteristicTable = getFormatCharacteristicTable(resultSectionIndex, characteristicIndex);
				for (int measurementIndexN = 1; measurementIndexN <= formatCharacteristicTable.NumMeas; measurementIndexN++)
				{
					// A characteristic's measurements are consecutive from StartMeasIndex, in the
					// same way.
					int measurementIndex = formatCharacteristicTable.StartMeasIndex + measurementIndexN - 1;
					measurementIndexTable[getResultsSectionMeasurementName(resultSectionIndex, 1, measurementIndex)] = new int[]{resultSectionIndex, 1, measurementIndex};
				}
			}
			return measurementIndexTable;
		}

		/// <summary>
		/// Get result section characteristic name.
		/// </summary>
		/// <param name="resultSectionIndex">Index of the result section.</param>
		/// <param name="tableNumber">The table number.</param>
		/// <param name="characteristicIndex">Index of the characteristic.</param>
		/// <returns>Characteristic name.</returns>
		private string getResultsSectionCharacteristicName(int resultSectionIndex, int tableNumber, int characteristicIndex)
		{
			int resultsSectionFormatTable = getResultsSectionFormatTable(resultSectionIndex);
			int formatCharacteriticNamesOffset = getFormatCharacteriticNamesOffset(resultSectionIndex, tableNumber);
			_resultsBufferUtil.position(resultsSectionFormatTable + formatCharacteriticNamesOffset + ((characteristicIndex - 1) * _FORMAT_NAME_TABLE_NAME_SIZE));
			string characteristicName = _resultsBufferUtil.getPascalString();
			return characteristicName;
		}

		/// <summary>
		/// Get result section measurement names.
		/// </summary>
		/// <param name="resultSectionIndex">Index of the result section.</param>
		/// <param name="tableNumber">The table number.</param>
		/// <param name="measurementIndex">Index of the measurement.</param>
		/// <returns>
		/// Measurement name.
		/// </returns>
		private string getResultsSectionMeasurementName(int resultSectionIndex, int tableNumber, int measurementIndex)
		{
			int resultsSectionFormatTable = getResultsSectionFormatTable(resultSectionIndex);
			int formatMeasurementNamesOffset = getFormatMeasurementNamesOffset(resultSectionIndex, tableNumber);
			_resultsBufferUtil.position(resultsSectionFormatTable + formatMeasurementNamesOffset + ((measurementIndex - 1) * _FORMAT_NAME_TABLE_NAME_SIZE));
			string measurementName = _resultsBufferUtil.getPascalString();
			return measurementName;
		}

		/// <summary>
		/// Get result section algorithm name.
		/// </summary>
		/// <param name="resultSectionIndex">Index of the result section.</param>
		/// <param name="algorithmIndex">Index of the algorithm.</param>
		/// <returns>
		/// Algorithm name.
		/// </returns>
		private string getResultsSectionAlgorithmName(int resultSectionIndex, int algorithmIndex)
		{
			int resultsSectionFormatTable = getResultsSectionFormatTable(resultSectionIndex);
			int formatAlgorithmNamesOffset = getFormatAlgorithmNamesOffset(resultSectionIndex);
			_resultsBufferUtil.position(resultsSectionFormatTable + formatAlgorithmNamesOffset + ((algorithmIndex - 1) * _FORMAT_NAME_TABLE_NAME_SIZE));
			string algorithmName = _resultsBufferUtil.getPascalString();
			return algorithmName;
		}

		/// <summary>
		/// Get format ID.
		/// </summary>
		/// <param name="resultSectionIndex">Index of the result section.</param>
		/// <returns>
		/// Format ID.
		/// </returns>
		private string getFormatId(int resultSectionIndex)
		{
			int resultsSectionFormatTable = getResultsSectionFormatTable(resultSectionIndex);
			_resultsBufferUtil.position(resultsSectionFormatTable + _FORMAT_ID_OFFSET);
			// The format id is read like the file id, as an 8-byte packed array.
			string formatId = _resultsBufferUtil.getPascalPackedArray(_FILE_ID_SIZE_IN_BYTES);
			return formatId;
		}

		/// <summary>
		/// Number of formats.
		/// </summary>
		/// <param name="resultSectionIndex">Index of the result section.</param>
		/// <returns>
		/// Number of formats.
		/// </returns>
        private int getFormatNumFamilies(int resultSectionIndex)
		{
			// The family count is cached per section, like the other temp_ values.
			if (temp_FormatNumFamilies == -1 || resultSectionIndex != temp_ResultSectionIndex)
			{
				int resultsSectionFormatTable = getResultsSectionFormatTable(resultSectionIndex);
				_resultsBufferUtil.position(resultsSectionFormatTable + _FORMAT_NUM_FAMILIES_OFFSET);
				temp_FormatNumFamilies = _resultsBufferUtil.getUnsignedShort();
			}
			return temp_FormatNumFamilies;
		}

		/// <summary>
		/// Format family table offset.
		/// </summary>
		/// <param name="resultSectionIndex">Index of the result section.</param>
		/// <returns>
		/// Format family table offset.
		/// </returns>
		private int getFormatFamilyTableOffset(int resultSectionIndex)
		{
			int resultsSectionFormatTable = getResultsSectionFormatTable(resultSectionIndex);
			_resultsBufferUtil.position(resultsSectionFormatTable + _FORMAT_FAMILY_TABLE_OFFSET_OFFSET);
			int formatFamilyTableOffset = _resultsBufferUtil.getLong();
			return formatFamilyTableOffset;
		}

		/// <summary>
		/// Format family name offset.
		/// </summary>
		/// <param name="resultSectionIndex">Index of the result section.</param>
		/// <param name="tableNumber">The table number.</param>
		/// <returns>
		/// Format family name offset.
		/// </returns>
		private int getFormatFamilyNamesOffset(int resultSectionIndex, int tableNumber)
		{
			int resultsSectionFormatTable = getResultsSectionFormatTable(resultSectionIndex);
			// Calculates the table number
			_resultsBufferUtil.position(resultsSectionFormatTable + _FORMAT_FAMILY_NAME_OFFSET_OFFSET + ((tableNumber - 1) * CDataSizeEnum.LONG.SizeInBytes));
			int formatFamilyNamesOffset = _resultsBufferUtil.getLong();
			return formatFamilyNamesOffset;
		}

		/// <summary>
		/// Number of format characteristics.
		/// </summary>
		/// <param name="resultSectionIndex">Index of the result section.</param>
		/// <returns>
		/// Number of format characteristics.
		/// </returns>
        private int getFormatNumCharacteritics(int resultSectionIndex)
		{
			int resultsSectionFormatTable = getResultsSectionFormatTable(resultSectionIndex);
			_resultsBufferUtil.position(resultsSectionFormatTable + _FORMAT_NUM_CHAR_OFFSET);
			int formatNumCharacterites = _resultsBufferUtil.getUnsignedShort();
			return formatNumCharacterites;
		}

		/// <summary>
		/// Results section characteristics table offset.
		/// </summary>
		/// <param name="resultSectionIndex">Index of the result section.</param>
		/// <returns>
		/// Characteristics table offset
		/// </returns>
		private int getFormatCharacteriticsTableOffset(int resultSectionIndex)
		{
			int resultsSectionFormatTable = getResultsSectionFormatTable(resultSectionIndex);
			_resultsBufferUtil.position(resultsSectionFormatTable + _FORMAT_CHAR_TABLE_OFFSET_OFFSET);
			int formatCharacteriticsTableOffset = _resultsBufferUtil.getLong();
			return formatCharacteriticsTableOffset;
		}

        /// <summary>
        /// These is the characteristic name such as AreaDiameter, Deviation,
        /// NetVolume.
        /// </summary>
        /// <param name="resultSectionIndex">The results section index.</param>
        /// <param name="tableNumber">The table number.</param>
        /// <returns>
        /// The characteristic name offset.
        /// </returns>
		private int getFormatCharacteriticNamesOffset(int resultSectionIndex, int tableNumber)
		{
			int resultsSectionFormatTable = getResultsSectionFormatTable(resultSectionIndex);
			// Calculates the table number
			_resultsBufferUtil.position(resultsSectionFormatTable + _FORMAT_CHAR_NAME_OFFSET_OFFSET + ((tableNumber - 1) * CDataSizeEnum.LONG.SizeInBytes));
			int formatChracteriticNamesOffset = _resultsBufferUtil.getLong();
			return formatChracteriticNamesOffset;
		}

		/// <summary>
		/// Number of format measurements.
		/// </summary>
		/// <param name="resultSectionIndex">Index of the result section.</param>
		/// <returns>
		/// Number of format measurements.
		/// </returns>
        private int getFormatNumMeasurements(int resultSectionIndex)
		{
			int resultsSectionFormatTable = getResultsSectionFormatTable(resultSectionIndex);
			_resultsBufferUtil.position(resultsSectionFormatTable + _FORMAT_NUM_MEAS_OFFSET);
			int formatNumMeasurements = _resultsBufferUtil.getUnsignedShort();
			return formatNumMeasurements;
		}

		/// <summary>
		/// Format measurements table offset.
		/// </summary>
		/// <param name="resultSectionIndex">Index of the result section.</param>
		/// <returns>
		/// Measurements table.
		/// </returns>
		private int getFormatMeasurementsTableOffset(int resultSectionIndex)
		{
			int resultsSectionFormatTable = getResultsSectionFormatTable(resultSectionIndex);
			_resultsBufferUtil.position(resultsSectionFormatTable + _FORMAT_MEAS_TABLE_OFFSET_OFFSET);
			int formatMeasurementTableOffset = _resultsBufferUtil.getLong();
			return formatMeasurementTableOffset;
		}

		/// <summary>
		/// Format measurement names offset.
		/// </summary>
		/// <param name="resultSectionIndex">Index of the result section.</param>
		/// <param name="tableNumber">The table number.</param>
		/// <returns>
		/// Measurements names.
		/// </returns>
		private int getFormatMeasurementNamesOffset(int resultSectionIndex, int tableNumber)
		{
			if (temp_FormatMeasurementNamesOffsetn[tableNumber] == -1 || resultSectionIndex != temp_ResultSectionIndex)
			{
				int resultsSectionFormatTable = getResultsSectionFormatTable(resultSectionIndex);
				// Calculates the table number
				_resultsBufferUtil.position(resultsSectionFormatTable + _FORMAT_MEAS_NAME_OFFSET_OFFSET + ((tableNumber - 1) * CDataSizeEnum.LONG.SizeInBytes));
				temp_FormatMeasurementNamesOffsetn[tableNumber] = _resultsBufferUtil.getLong();
			}
			return temp_FormatMeasurementNamesOffsetn[tableNumber];
		}

		/// <summary>
		/// Format number of name tables.
		/// </summary>
		/// <param name="resultSectionIndex">Index of the result section.</param>
		/// <returns>
		/// Number of name tables.
		/// </returns>
        private int getFormatNumNameTables(int resultSectionIndex)
		{
			int resultsSectionFormatTable = getResultsSectionFormatTable(resultSectionIndex);
			_resultsBufferUtil.position(resultsSectionFormatTable + _FORMAT_NUM_NAME_TABLES_OFFSET);
			// This is read as a signed SHORT, matching the layout constant used for this field.
			short formatNumNameTables = _resultsBufferUtil.getShort();
			return formatNumNameTables;
		}


		/// <summary>
		/// Format name table names.
		/// </summary>
		/// <param name="resultSectionIndex">Index of the result section.</param>
		/// <param name="tableNumber">The table number.</param>
		/// <returns>
		/// Name table names.
		/// </returns>
		private string getFormatNameTableName(int resultSectionIndex, int tableNumber)
		{
			int resultsSectionFormatTable = getResultsSectionFormatTable(resultSectionIndex);
			_resultsBufferUtil.position(resultsSectionFormatTable + _FORMAT_NAME_TABLE_NAMES_OFFSET + ((tableNumber - 1) * _FORMAT_NAME_TABLE_NAME_SIZE));
			string formatNameTableName = _resultsBufferUtil.getPascalString();
			return formatNameTableName;
		}


		/// <summary>
		/// Format number of algorithms.
		/// </summary>
		/// <param name="resultSectionIndex">Index of the result section.</param>
		/// <returns>
		/// Number of algorithms.
		/// </returns>
        private int getFormatNumAlgorithms(int resultSectionIndex)
		{
			int resultsSectionFormatTable = getResultsSectionFormatTable(resultSectionIndex);
			_resultsBufferUtil.position(resultsSectionFormatTable + _FORMAT_NUM_ALGORITHMS_OFFSET);
			int formatNumAlgorithms = _resultsBufferUtil.getUnsignedShort();
			return formatNumAlgorithms;
		}

		/// <summary>
		/// Format algorithm names offset.
		/// </summary>
		/// <param name="resultSectionIndex">Index of the result section.</param>
		/// <returns>
		/// Algorithm names offset.
		/// </returns>
		private int getFormatAlgorithmNamesOffset(int resultSectionIndex)
		{
			int resultsSectionFormatTable = getResultsSectionFormatTable(resultSectionIndex);
			_resultsBufferUtil.position(resultsSectionFormatTable + _FORMAT_ALGORITHM_NAMES_OFFSET_OFFSET);
			int formatAlgorithmNamesOffset = _resultsBufferUtil.getLong();
			return formatAlgorithmNamesOffset;
		}

		/// <summary>
		/// Derive the format family table.
		/// </summary>
		/// <param name="resultSectionIndex">Index of the result section.</param>
		/// <param name="familyIndex">Index of the family.</param>
		/// <returns>
		/// The family table.
		/// </returns>
		private LegacyFormatFamily getFormatFamilyTable(int resultSectionIndex, int familyIndex)
		{
			// The returned family object is shared with later calls for the same section and
			// family.
			if (_lastResultSectionIndex != resultSectionIndex || _lastFamilyIndex != familyIndex)
			{
				int resultsSectionFormatTable = getResultsSectionFormatTable(resultSectionIndex);
				int formatFamilyTableOffset = getFormatFamilyTableOffset(resultSectionIndex);
				// Family entries have a fixed size and are 1-based. Each holds four unsigned
				// shorts: characteristic start and count, then algorithm start and count.
				_resultsBufferUtil.position(resultsSectionFormatTable + formatFamilyTableOffset + ((familyIndex - 1) * LegacyFormatFamily.sizeOf()));
				int startCharacteristicIndex = _resultsBufferUtil.getUnsignedShort();
				int numCharacteristics = _resultsBufferUtil.getUnsignedShort();
				int startAlgorithmIndex = _resultsBufferUtil.getUnsignedShort();
				int numAlgorithms = _resultsBufferUtil.getUnsignedShort();

				_family = new LegacyFormatFamily(startCharacteristicIndex, numCharacteristics, startAlgorithmIndex, numAlgorithms);
				_lastResultSectionIndex = resultSectionIndex;
				_lastFamilyIndex = familyIndex;
			}

			return _family;
		}

		/// <summary>
		/// Derive the format characteristic table.
		/// </summary>
		/// <param name="resultSectionIndex">Index of the result section.</param>
		/// <param name="characteristicIndex">Index of the characteristic.</param>
		/// <returns>
		/// The format characteristic table.
		/// </returns>
		private LegacyFormatCharacteristic getFormatCharacteristicTable(int resultSectionIndex, int characteristicIndex)
		{
			if (_lastResultSectionIndex != resultSectionIndex || _lastCharacteristicIndex != characteristicIndex)
			{
				int resultsSectionFormatTable = getResultsSectionFormatTable(resultSectionIndex);
				int formatCharacteriticsTableOffset = getFormatCharacteriticsTableOffset(resultSectionIndex);
				// Characteristic entries are an unsigned short start index followed by three
				// unsigned chars: count, flags and algorithm index.
				_resultsBufferUtil.position(resultsSectionFormatTable + formatCharacteriticsTableOffset + ((characteristicIndex - 1) * LegacyFormatCharacteristic.sizeOf()));
				int startMeasurementIndex = _resultsBufferUtil.getUnsignedShort();
				short numMeasurements = _resultsBufferUtil.getUnsignedChar();
				short characteristicFlags = _resultsBufferUtil.getUnsignedChar();
				short algorithmIndex = _resultsBufferUtil.getUnsignedChar();
				_characteristic = new LegacyFormatCharacteristic(startMeasurementIndex, numMeasurements, characteristicFlags, algorithmIndex);
				_lastResultSectionIndex = resultSectionIndex;
				_lastCharacteristicIndex = characteristicIndex;
			}
			return _characteristic;
		}

		/// <summary>
		/// Derive a format measurement table.
		/// </summary>
		/// <param name="resultsSectionIndex">Index of the results section index.</param>
		/// <param name="measurementIndex">Index of the measurement index.</param>
		/// <returns>
		/// The format measurement table.
		/// </returns>
		private LegacyFormatMeasurement getFormatMeasurementTable(int resultsSectionIndex, int measurementIndex)
		{
			// On a cache hit the same object is returned again. Changes a caller makes to it, such
			// as setting Offset, persist into later calls.
			if (_lastResultSectionIndex != resultsSectionIndex || _lastMeasurementIndex != measurementIndex)
			{
				int resultsSectionFormatTable = getResultsSectionFormatTable(resultsSectionIndex);
				int formatMeasurementsTableOffset = getFormatMeasurementsTableOffset(resultsSectionIndex);
				// Measurement entries are three unsigned chars: type, divisor and units.
				_resultsBufferUtil.position(resultsSectionFormatTable + formatMeasurementsTableOffset + ((measurementIndex - 1) * LegacyFormatMeasurement.sizeOf()));
				short measurementType = _resultsBufferUtil.getUnsignedChar();
				short measurementDivideBy = _resultsBufferUtil.getUnsignedChar();
				short measurementUnits = _resultsBufferUtil.getUnsignedChar();
				_measurement = new LegacyFormatMeasurement(measurementType, measurementDivideBy, measurementUnits);
				_lastResultSectionIndex = resultsSectionIndex;
				_lastMeasurementIndex = measurementIndex;
			}
			return _measurement;
		}

		/// <summary>
		/// Derive the JointResults object from the data in the results file.
		/// </summary>
		/// <param name="resultsSectionIndex">Index of the results section.</param>
		/// <param name="sortedJointNumber">The sorted joint number.</param>
		/// <param name="isDefective">If set to <c>true</c> return the results only if defective.</param>
		/// <returns>
		/// The joint results.
		/// </returns>
		private JointResults getJointResults(int resultsSectionIndex, int sortedJointNumber, bool isDefective)
		{
			// The pin is looked up by sorted joint number alone, whatever the section. The report
			// cad pin order must therefore match the sorted joint order of the results.
			LegacyPinItem reportCadPinData = getPinItem(sortedJointNumber);
			string pinName = getPinName(reportCadPinData.PinNameIndex);

			LegacyComponentItem reportCadComponentData = getComponentItem(reportCadPinData.ComponentIndex);
			string componentName = getComponentName(reportCadComponentData.ComponentNameIndex);
			string boardSide = getBoardSideName(reportCadComponentData.LayerIndex);
			string packageName = getPackageName(reportCadComponentData.PackageNameIndex);
			string algorithmFamilyName = getAlgorithmFamilyName(reportCadComponentData.AlgorithmFamilyNameIndex);

			int numJoints = reportCadComponentData.NumPins;
			int componentX = reportCadComponentData.XInPixels;
			int componentY = reportCadComponentData.YInPixels;
			int componentWidth = reportCadComponentData.WidthInPixels;
			int componentLength = reportCadComponentData.LengthInPixels;
			short componentShape = reportCadComponentData.Shape;

			int jointX = reportCadPinData.XInPixels;
			int jointY = reportCadPinData.YInPixels;
			short jointSubtype = reportCadPinData.LegacySubtype;
			int jointWidth = reportCadPinData.WidthInPixels;
			int jointLength = reportCadPinData.LengthInPixels;
			short jointShape = reportCadPinData.Shape;
			int jointOrientationDegrees = reportCadPinData.DegreesOrientation;

			LegacyResultsIndexItem resultsIndexItem = getResultsSectionResultsIndexItem(resultsSectionIndex, sortedJointNumber);

			// Set a flag if the joint has been declared defective by the automatic part of the testing process.
			bool jointDefective = resultsIndexItem.Defective;

			JointResults jointResults = null;
			// When isDefective is false every joint is built; when it is true only joints whose
			// index item is marked defective are built. The report cad lookups above run either
			// way.
			if (!isDefective || (isDefective && jointDefective != false))
			{
				ComponentResults componentResults = new ComponentResults(componentName, boardSide, packageName, algorithmFamilyName, componentX, componentY, componentWidth, componentLength, componentShape, numJoints);
				jointResults = new JointResults(this, sortedJointNumber, resultsSectionIndex, pinName, componentResults, jointSubtype, jointX, jointY, jointWidth, jointLength, jointShape, jointOrientationDegrees, jointDefective);
			}
			return jointResults;
		}

		/// <summary>
		/// Derive the JointResults object from the data in the results file.
		/// </summary>
		/// <param name="resultsSectionIndex">Index of the results section.</param>
		/// <param name="sortedJointNumber">The sorted joint number.</param>
		/// <returns>
		/// The joint results.
		/// </returns>
		private JointResults getJointResults(int resultsSectionIndex, int sortedJointNumber)
		{
			return getJointResults(resultsSectionIndex, sortedJointNumber, false);
		}

		/// <summary>
		/// This method returns the list of family occurrences for the specified results section.
		/// </summary>
		/// <returns>
		/// List of family occurrences.
		/// </returns>
		public ArrayList getResultsSectionFamilyOccurrenceTable()
		{
			// Section 1 alone supplies both the family count and the table length.
			int resultSectionIndex = 1;
			int numFamilies = getFormatNumFamilies(resultSectionIndex);

			// Find the position of the family occurrence table
			_resultsBufferUtil.position(_FAM_OCC_TABLE_OFFSET);
			// This header slot is read as unsigned here, while FamilyTableOffset reads the same
			// slot as a signed LONG. Either way it is an absolute file position.
			long familyOccurrenceTableOffset = _resultsBufferUtil.getUnsignedInt();
			_resultsBufferUtil.position(familyOccurrenceTableOffset);

			ArrayList familyOccurrenceTable = new ArrayList();
			for (int i = 0; i < numFamilies; i++)
			{
				// The table holds one unsigned 32-bit occurrence count per family, in family
				// order.
				long familyOccurrence = _resultsBufferUtil.getUnsignedInt();
				familyOccurrenceTable.Add(familyOccurrence);
			}

			return familyOccurrenceTable;
		}

		/// <summary>
		/// This method returns the list of measurements for the specified joint.
		/// </summary>
		/// <param name="resultsSectionIndex">Index of the results section.</param>
		/// <param name="sortedJointNumber">The sorted joint number.</param>
		/// <returns>
		/// List of measurements for the joint.
		/// </returns>
		internal virtual ArrayList getMeasurements(int resultsSectionIndex, int sortedJointNumber)
		{
			ArrayList measurements = new ArrayList();

			for (LegacyResultsMeasurementItem resultsMeasurementItemPointer = getResultsSectionResultsMeasurementItem(resultsSectionIndex, sortedJointNumber); resultsMeasurementItemPointer != null; resultsMeasurementItemPointer = resultsMeasurementItemPointer.Next)
			{
				// Get the indices for this measurement. Some of them point to the
				// occurrence table so they need read operations themselves which
				// may be optimized some way.
				short formatFamilyIndex = resultsMeasurementItemPointer.Family;

				LegacyFormatFamily familyTable = getFormatFamilyTable(resultsSectionIndex, formatFamilyIndex);

				// A record's characteristic number is 1-based within its family. With a family
				// start of 10 and characteristic 2, the format characteristic index is 11.
				int formatCharacteristicIndex = familyTable.StartCharacteristicIndex + resultsMeasurementItemPointer.Characteristic - 1;
				LegacyFormatCharacteristic characteristicTable = getFormatCharacteristicTable(resultsSectionIndex, formatCharacteristicIndex);

				// The algorithm index in a characteristic entry is likewise 1-based relative to
				// the family's first algorithm.
				int algorithmIndex = familyTable.StartAlgIndex + characteristicTable.AlgIndex - 1;

				short defDegree = resultsMeasurementItemPointer.DefDegree;
				short characteristicFlags = characteristicTable.CharacteristicFlags;

				int measurementFailCount = 1;

				string familyName = getResultsSectionFamilyName(resultsSectionIndex, 1, formatFamilyIndex);
				string algorithmName = getResultsSectionAlgorithmName(resultsSectionIndex, algorithmIndex);
				string characteristicName = getResultsSectionCharacteristicName(resultsSectionIndex, 1, formatCharacteristicIndex);
				// A measurement counts as defective only when the degree has the reject or
				// marginal bit and the characteristic carries CF_DEF. Either one alone is not
				// enough.
				bool defective = (defDegree & (LegacyResultsMeasurementItem.DF_REJECT | LegacyResultsMeasurementItem.DF_MARGINAL)) != 0 && (characteristicFlags & LegacyResultsMeasurementItem.CF_DEF) != 0;

				int measurementIndex = characteristicTable.StartMeasIndex;

				short offset = 0;

				// For slice characteristics the fail count is the value decoded with the first
				// measurement's format. In all other cases it stays 1.
				if ((characteristicFlags & LegacyResultsMeasurementItem.CF_SLICE) != 0)
				{
					LegacyFormatMeasurement formatMeasurement = getFormatMeasurementTable(resultsSectionIndex, measurementIndex);
					measurementFailCount = (int) resultsMeasurementItemPointer.getValue(formatMeasurement);
				}

				// Measurements of one characteristic are consecutive from StartMeasIndex. offset
				// grows by each measurement's Size, so with sizes 2 and 4 the second value is read
				// at offset 2.
				for (int measureIndex = 0; measureIndex < characteristicTable.NumMeas; measureIndex++)
				{
					LegacyFormatMeasurement formatMeasurement = getFormatMeasurementTable(resultsSectionIndex, measurementIndex + measureIndex);
					// The measurement object is the shared cached instance from
					// getFormatMeasurementTable. Its Offset is overwritten here before getValue.
					formatMeasurement.Offset = offset;

					string measurementName = getResultsSectionMeasurementName(resultsSectionIndex, 1, measurementIndex + measureIndex);

					float value = resultsMeasurementItemPointer.getValue(formatMeasurement);

					string units = formatMeasurement.UnitName;
					Measurement measurement = new Measurement(familyName, algorithmName, characteristicName, measurementName, value, units, defective, measurementFailCount);
					measurements.Add(measurement);
					offset += formatMeasurement.Size;
				}
			}

			return measurements;
		}
	}
}
