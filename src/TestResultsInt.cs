namespace TestResultsReader
{
	/// <summary> Interface for factory of papi.TestResults.
	/// 
	/// 
	/// </summary>
	public interface TestResultsInt
	{
		TestResultsDataInt load(string s, int i);

	    void unLoad(TestResultsDataInt testresultsdataint);
	}
}
