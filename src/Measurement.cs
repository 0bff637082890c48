/*
 * Immutable result of one measurement. The internal constructor stores a value with its unit, the
 * family, algorithm, characteristic and measurement names, a defective flag and a slice number,
 * and the public properties only read them back.
 */
namespace TestResultsReader
{
	/// <summary>*
	/// Measurement.
	/// </summary>
	public class Measurement
	{
		private float _value=0;
		private string _measUnit=null;
		private string _familyName=null;
		private string _algName=null;
		private string _characName=null;
		private string _measName=null;
		private bool _defective=false;
        private int _sliceNumber=0;
		public virtual float Value
		{
			get
			{
				return _value;
			}
			
		}
		public virtual string MeasurementUnit
		{
			get
			{
				return _measUnit;
			}
			
		}
		public virtual string FamilyName
		{
			get
			{
				return _familyName;
			}
			
		}
		public virtual string AlgorithmName
		{
			get
			{
				return _algName;
			}
			
		}
		public virtual string CharacteristicName
		{
			get
			{
				return _characName;
			}
			
		}
		public virtual string MeasurementName
		{
			get
			{
				return _measName;
			}
			
		}
		public virtual bool Defective
		{
			get
			{
				return _defective;
			}
            
		}
        public virtual int SliceNumber
        {
            get
            {
                return _sliceNumber;
            }
            
        }

		/// <summary>
		/// Every field is replaced by an argument, so the initial values above never survive
		/// construction; null strings passed in stay null, and no argument is checked.
		/// </summary>
		internal Measurement(string familyName, string algName, string characName, string measName, float value, string measUnit, bool isDefective, int sliceNumber)
		{
			_familyName=familyName;
			_algName=algName;
			_characName=characName;
			_measName=measName;
			_value=value;
			_measUnit=measUnit;
			_defective=isDefective;
            _sliceNumber=sliceNumber;
		}
	}
}
