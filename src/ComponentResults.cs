/*
 * Immutable per-component record: the internal constructor, callable only from inside this
 * assembly, takes every value once, and the public read-only properties hand them back unchanged.
 * The one exception is Shape, which turns the stored short into a bool.
 */
namespace TestResultsReader
{
	public class ComponentResults
	{
		private string _name;
		private string _boardSideName;
		private string _packageName;
		private string _algorithmFamilyName;
		private int _xInPixels;
		private int _yInPixels;
		private int _widthInPixels;
		private int _lengthInPixels;
		/// <summary>
		/// Raw shape code as passed in; only the Shape property reads it, mapping 0 to false and
		/// every other value to true.
		/// </summary>
		private short _shape;
		private int _numJoints;
		

		public virtual string Name
		{
			get
			{
				return _name;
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
		/// Zero gives false, while 1 and any other value, including negative ones, give true, so
		/// for example 2 and -1 both read as true.
		/// </summary>
		public virtual bool Shape
		{

			get
			{
				if (_shape == 0)
				{
					return false;
				}
				if (_shape == 1)
				{
					return true;
				}
				return true;
			}
		}
		public virtual int NumJoints
		{
			get
			{
				return _numJoints;
			}
		}
		public virtual string BoardSideName
		{
			get
			{
				return _boardSideName;
			}
		}
		public virtual string PackageName
		{
			get
			{
				return _packageName;
			}
		}
		public virtual string FamilyName
		{
			get
			{
				return _algorithmFamilyName;
			}
		}
		
		
		
		/// <summary>
		/// Assigns each argument straight to its field with no checks, so null names or negative
		/// pixel sizes pass through unchanged.
		/// </summary>
		internal ComponentResults(string componentName, string boardSideName, string packageName,
			string algorithmFamilyName, int xInPixels, int yInPixels, int widthInPixels, int lengthInPixels,
			short shape, int numJoints)
		{
			_name=componentName;
			_boardSideName=boardSideName;
			_packageName=packageName;
			_algorithmFamilyName=algorithmFamilyName;
			_xInPixels=xInPixels;
			_yInPixels=yInPixels;
			_widthInPixels=widthInPixels;
			_lengthInPixels=lengthInPixels;
			_shape=shape;
			_numJoints=numJoints;
		}
	}
}
