/*
 * Locates and opens legacy results files. Loading by panel and board scans the results directory
 * for the newest file whose header matches, then passes that name on to loading by file name. That
 * overload opens a LegacyResultsFile and records the name as the last one processed. unLoad closes
 * a file that was obtained from load.
 */
using System;

namespace TestResultsReader
{

	public class TestResults : TestResultsInt
	{

		private string _lastTestResultsFileName;

		public virtual string LastTestResultsFileNameProcessed
		{
			get
			{
				return _lastTestResultsFileName;
			}

		}

		public TestResults()
		{
			initialize();
		}





		private void initialize()
		{
			_lastTestResultsFileName = null;
		}



		public virtual TestResultsDataInt load(string panelName, int boardNumber)
		{
			string resultsFileName = null;

			// When no file matches, the name is the empty string, and it is still passed on to the
			// other load.
			resultsFileName = getLastResultsFileForPanelAndBoard(panelName, boardNumber);
			return load(resultsFileName);
		}

		public virtual TestResultsDataInt load(string resultsFileName)
		{
			LegacyResultsFile resFile = new LegacyResultsFile(resultsFileName);
			// Recorded only after the constructor returns, so a file that fails to open leaves the
			// previous name in place.
			_lastTestResultsFileName = resultsFileName;
			return resFile;
		}

		public virtual void unLoad(TestResultsDataInt testresultsdataint)
		{
			// The cast throws InvalidCastException if the argument is some other
			// TestResultsDataInt implementation.
			LegacyResultsFile resFile = (LegacyResultsFile) testresultsdataint;
			resFile.close();
		}


		public virtual bool doesLastTestResultsFileNameExist()
		{
			// Reports only whether a name was recorded, not whether that file still exists on
			// disk.
			return !(_lastTestResultsFileName == null);
		}

		/// <summary> Get the Results File that has data for the given panel name and board number.
		/// If multiple Results files contain data for the given inputs, the last
		/// one will be returned.
		/// </summary>
		private string getLastResultsFileForPanelAndBoard(string panelName, int boardNumber)
		{
			System.IO.FileInfo retResultsFile = null;

			string retFileName = "";
			System.IO.DirectoryInfo resultsDir;
			System.IO.FileInfo[] resultsFiles;
			System.IO.FileInfo currResultsFile;
			string currFullFileName;

			string resultsDirName = Directory.LegacyResultsDir;

			resultsDir = new System.IO.DirectoryInfo(resultsDirName);
			if (!System.IO.Directory.Exists(resultsDir.FullName))
			{
				return "";
			}

			resultsFiles = resultsDir.GetFiles("*" + FileName.ResultsExtension);

			if (resultsFiles != null)
			{
				for (int j = 0; j < resultsFiles.Length; j++)
				{
					currResultsFile = resultsFiles[j];
					currFullFileName = currResultsFile.FullName;

					if (System.IO.File.Exists(resultsFiles[j].FullName) && doesResultsFileContainDataOnThisPanelAndBoard(currFullFileName, panelName, boardNumber))
					{
						if (retResultsFile != null)
						{
							// A file replaces the current choice only when it was written strictly
							// later; on equal times, the file met first is kept.
							if (retResultsFile.LastWriteTime.Ticks >= resultsFiles[j].LastWriteTime.Ticks)
								continue;
						}
						retResultsFile = resultsFiles[j];
						retFileName = currFullFileName;
					}
				}
			}

			return retFileName;
		}

		private bool doesResultsFileContainDataOnThisPanelAndBoard(string resultsFileName, string panelName, int boardNumber)
		{
			LegacyResultsFile lResFile = null;
			string lPanelName = "";
			int lBoardNumber = - 1;
			try
			{
				lResFile = new LegacyResultsFile(resultsFileName);
				lPanelName = lResFile.PanelName;
				lBoardNumber = lResFile.LegacyBoardNumber;
				lResFile.close();
			}
			catch (System.Exception)
			{
				// Any failure while opening or reading the header counts as no match, after the
				// file is closed if it was opened.
				if (lResFile != null)
				{
					lResFile.close();
				}
				return false;
			}

			// Panel names compare case-insensitively through ToUpper, and the board number must
			// match exactly.
			if (panelName.ToUpper().Equals(lPanelName.ToUpper()))
			{
				return (boardNumber == lBoardNumber);
			}
			else
			{
				return false;
			}
		}
	}
}
