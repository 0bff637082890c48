namespace TestResultsReader
{
	/// <summary> An int enumeration.
	/// The routines that use this enumeration assume that the
	/// lowest value in the enumeration is 0 and that
	/// successive size values are incremented by 1.
	/// 
	/// Also, this enumeration is intended to represent
	/// only the primitive c data types by size.
	/// 
	/// There is no checking for invalid enumerations
	/// passed in to functions here.
    /// </summary>
    public class CDataSizeEnum
	{
		private static int _index;
		
		public static CDataSizeEnum BOOL;
		public static CDataSizeEnum CHAR;
		public static CDataSizeEnum UNSIGNED_CHAR;
		public static CDataSizeEnum SHORT;
		public static CDataSizeEnum UNSIGNED_SHORT;
		public static CDataSizeEnum INT;
		public static CDataSizeEnum UNSIGNED_INT;
		public static CDataSizeEnum LONG; 
		public static CDataSizeEnum UNSIGNED_LONG;
		public static CDataSizeEnum FLOAT;
		public static CDataSizeEnum DOUBLE;
		private int _size;
		/// <summary>
		/// Size in bytes of the C type this member stands for.
		/// </summary>
		public virtual int SizeInBytes
		{
			get
			{
				return _size;
			}
			
		}
		
		private CDataSizeEnum(int index, int size)
		{
			_index = index;
			_size = size;
		}
        static CDataSizeEnum()
        {
            // Starts at -1 so the first pre-increment gives BOOL index 0; each following line
            // takes the next value, ending with DOUBLE at 10.
            _index = - 1;
            // Index values follow the order of these lines, so inserting or moving a member
            // renumbers every member after it.
            BOOL = new CDataSizeEnum(_index = _index + 1, 1);
            CHAR = new CDataSizeEnum(_index = _index + 1, 1);
            UNSIGNED_CHAR = new CDataSizeEnum(_index = _index + 1, 1);
            SHORT = new CDataSizeEnum(_index = _index + 1, 2);
            UNSIGNED_SHORT = new CDataSizeEnum(_index = _index + 1, 2);
            INT = new CDataSizeEnum(_index = _index + 1, 4);
            UNSIGNED_INT = new CDataSizeEnum(_index = _index + 1, 4);
            // LONG and UNSIGNED_LONG are 4 bytes here, the same as INT, not 8.
            LONG = new CDataSizeEnum(_index = _index + 1, 4);
            UNSIGNED_LONG = new CDataSizeEnum(_index = _index + 1, 4);
            FLOAT = new CDataSizeEnum(_index = _index + 1, 4);
            DOUBLE = new CDataSizeEnum(_index = _index + 1, 8);
        }
    }
}
