namespace TestResultsReader
{
    /// <summary>*
    /// FileName used for test results.
    /// </summary>
    public class FileName
    {
        //use this property to get information about the extension for the result
        //file type
        public static string ResultsExtension
        {
            // Keep same defunct extension.
            get
            {
                // Includes the leading dot, so append it directly to a base file name.
                return ("." + "res");
            }
        }
    }
}
