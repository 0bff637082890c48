namespace TestResultsReader
{
	/// <summary> Interface for factory of papi.TestResults.
	/// 
	/// 
	/// </summary>
	public interface TestResultsInt
	{
		TestResultsDataInt load(string panelName, int boardNumber);

	    /// <summary>
	    /// Releases a data object that load returned.
	    /// </summary>
	    void unLoad(TestResultsDataInt testresultsdataint);
	}
}
