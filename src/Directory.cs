using System;

namespace TestResultsReader
{
	
	/// <summary> This class is used to take all references to system variables.
	/// In doing so, this centralizes any global overrides.
	/// It also allows easy overriding of directory names
	/// for cloning purposes.
	/// </summary>
	public class Directory
	{

		private static bool _overrideVariables=false;
		
		private static string _legacyResDir="";
		
		/// <summary> Manually override the settings in this class.</summary>
		public static void  overrideVariables()
		{
			lock(typeof(Directory))
			{
				_overrideVariables=true;
			}
		}
		private static void  initVariables()
		{
			lock(typeof(Directory))
			{
				// Once overrideVariables has run, the environment is no longer read and the stored
				// directory is returned unchanged.
				if (_overrideVariables)
					return ;
				
				System.String envNameLregres="RESROOT";
				// Read on every access, so a change to RESROOT is seen next time; when unset the
				// default path is used.
				_legacyResDir=System.Environment.GetEnvironmentVariable(envNameLregres);
				if (_legacyResDir == null)
				{
					_legacyResDir="C:\\5DX\\RES";
				}
			}
		}
		
		public static string LegacyResultsDir
		{
			get
			{
				// The lock on the type is re-entrant, so the nested lock taken in initVariables
				// does not block this thread.
				lock(typeof(Directory))
				{
					initVariables();
					return _legacyResDir;
				}
			}
		}
	}
}
