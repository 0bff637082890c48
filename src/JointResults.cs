/*
 * Represents one joint's inspection result read from a legacy results file. Identity, pixel
 * geometry, subtype, orientation and the defect flag are fixed at construction. The measurement
 * list is fetched from the owning LegacyResultsFile only when first requested. The pass, fail or
 * not-tested verdict is derived from that list together with the defect flag, so asking for the
 * verdict loads the measurements. clearMeasurementsFromMemory drops the cached list so that the
 * next access reads it from the file again.
 */
namespace TestResultsReader
{
	public class JointResults
	{

		private LegacyResultsFile _resFile;
		private int _sortedJointNumber;
		private int _resultsSectionIndex;
		private string _jointName;
		private ComponentResults _componentResults;
		private short _subtype;
		private int _xInPixels;
		private int _yInPixels;
		private int _widthInPixels;
		private int _lengthInPixels;
		private short _shape;
		private int _degreesOrientation;
		private bool _defective;
		/// <summary>
		/// Null until first read through Measurements, and set back to null by
		/// clearMeasurementsFromMemory.
		/// </summary>
		private System.Collections.ArrayList _measurements;

		public virtual string JointName
		{
			get
			{
				return _jointName;
			}

		}
		public virtual int SortedJointNumber
		{
			get
			{
				return _sortedJointNumber;
			}

		}
		public virtual ComponentResults ComponentResults
		{
			get
			{
				return _componentResults;
			}

		}
		public virtual int XInPixels
		{
			get
			{
				return _xInPixels;
			}

		}
		public virtual int YInPixels
		{
			get
			{
				return _yInPixels;
			}

		}
		public virtual int WidthInPixels
		{
			get
			{
				return _widthInPixels;
			}

		}
		public virtual int LengthInPixels
		{
			get
			{
				return _lengthInPixels;
			}

		}
		/// <summary>
		/// Collapses the stored short to a flag: only 0 gives false, while 1 and every other value
		/// give true.
		/// </summary>
		public virtual bool Shape
		{
			get
			{
				if (_shape == 0)
					return false;
				else if (_shape == 1)
					return true;
				else
					return true;
			}

		}
		public virtual short Subtype
		{
			get
			{
				return _subtype;
			}

		}
		public virtual int DegreesOrientation
		{
			get
			{
				return _degreesOrientation;
			}

		}
		public virtual System.Collections.ArrayList Measurements
		{
			get
			{
				// Loads lazily, using the results section index and sorted joint number given at
				// construction, then returns the same list until it is cleared.
				if (_measurements == null)
					_measurements = _resFile.getMeasurements(_resultsSectionIndex, _sortedJointNumber);
				return _measurements;
			}

		}
		public virtual bool Defective
		{
			get
			{
				return _defective;
			}

		}

		public virtual LegacyResultsFile ResultFile
		{
			get
			{
				return _resFile;
			}

		}
		public virtual JointTestResultEnum JointTestResultEnum
		{
			get
			{
				JointTestResultEnum ret = null;

				if (_measurements == null)
					_measurements = Measurements;
				// An empty list means NOT_TESTED even when the joint is flagged defective;
				// otherwise the defect flag chooses FAILED over PASSED.
				if (_measurements.Count == 0)
					ret = TestResultsReader.JointTestResultEnum.NOT_TESTED;
				else
					if (_defective)
					ret = TestResultsReader.JointTestResultEnum.FAILED;
				else
					ret = TestResultsReader.JointTestResultEnum.PASSED;
				return ret;
			}

		}

		internal JointResults(LegacyResultsFile legacyresultsfile, int sortedJointNumber, int resultsSectionIndex, string jointName, ComponentResults componentresults, short legacySubtype, int xInPixels, int yInPixels, int widthInPixels, int lengthInPixels, short shape, int degreesOrientation, bool isDefective)
		{
			// These defaults are overwritten by the constructor arguments below, so every field
			// ends up holding the passed value.
			_sortedJointNumber = - 1;
			_componentResults = null;
			_defective = false;
			_measurements = null;
			_resFile = legacyresultsfile;
			_sortedJointNumber = sortedJointNumber;
			_resultsSectionIndex = resultsSectionIndex;
			_jointName = jointName;
			_componentResults = componentresults;
			_subtype = legacySubtype;
			_xInPixels = xInPixels;
			_yInPixels = yInPixels;
			_widthInPixels = widthInPixels;
			_lengthInPixels = lengthInPixels;
			_shape = shape;
			_degreesOrientation = degreesOrientation;
			_defective = isDefective;
		}

		public virtual void clearMeasurementsFromMemory()
		{
			_measurements = null;
		}
	}
}
