/*
 * Covers how TestResults finds and opens a results file: by path, or by panel name and board
 * number under the RESROOT folder, with the report CAD embedded or in a separate file, and with
 * either file missing. ResFile writes each test's files into a new temp folder, so tests share no
 * files; RESROOT, however, is an environment variable of the whole process.
 */
using System;
using System.IO;
using Xunit;

namespace TestResultsReader.Tests
{
	public class LoadTests
	{
		[Fact]
		public void LoadByPathReadsHeaderBoardJointAndMeasurementFromEmbeddedReportCad()
		{
			string path = ResFile.Sample().Write(ResFile.NewFolder(), "board.res");

			LegacyResultsFile data = (LegacyResultsFile)new TestResults().load(path);

			Assert.Equal("Panel-A", data.PanelName);
			Assert.Equal("Board-A", data.BoardName);
			JointResults joint = (JointResults)data.JointResultsAll[0];
			Assert.Equal("U1", joint.ComponentResults.Name);
			// 12.32 is the raw 1232 of the first Thickness value divided by 100, as the sample's
			// divisor 2 gives.
			Assert.Equal(12.32f, ((Measurement)joint.Measurements[0]).Value, 3);
		}

		[Fact]
		public void LoadReadsTheReportCadFromTheSeparateFileNamedInTheHeader()
		{
			ResFile file = ResFile.Sample();
			file.ReportCadFileName = "board.cad";
			file.BoardName = "Separate";
			string path = file.Write(ResFile.NewFolder(), "board.res");

			LegacyResultsFile data = (LegacyResultsFile)new TestResults().load(path);

			Assert.True(data.IsRptCadFileOpen);
			Assert.Equal("board.cad", data.ReportCadFileName);
			Assert.Equal("Separate", data.BoardName);
			// Joint 3 is R1's pin, so its component name comes from the separate report CAD file.
			Assert.Equal("R1", ((JointResults)data.JointResultsAll[2]).ComponentResults.Name);
		}

		[Fact]
		public void MissingReportCadFileLeavesTheHeaderReadable()
		{
			ResFile file = ResFile.Sample();
			file.ReportCadFileName = "missing.cad";
			string folder = ResFile.NewFolder();
			string path = file.Write(folder, "board.res");
			// Write always creates the named report CAD file, so it is deleted to leave the header
			// naming a file that is not there.
			File.Delete(Path.Combine(folder, "missing.cad"));

			LegacyResultsFile data = (LegacyResultsFile)new TestResults().load(path);

			Assert.True(data.IsOpen);
			Assert.False(data.IsRptCadFileOpen);
			Assert.Equal("Panel-A", data.PanelName);
		}

		[Fact]
		public void MissingResultsFileIsNotOpen()
		{
			string path = Path.Combine(ResFile.NewFolder(), "none.res");
			TestResults testResults = new TestResults();

			LegacyResultsFile data = (LegacyResultsFile)testResults.load(path);

			Assert.False(data.IsOpen);
			Assert.False(data.IsRptCadFileOpen);
			// unLoad is called on data that never opened, and the test expects it to return
			// without an exception.
			testResults.unLoad(data);
		}

		[Fact]
		public void UnLoadClosesTheFileAndItsReportCad()
		{
			TestResults testResults = new TestResults();
			LegacyResultsFile data = (LegacyResultsFile)testResults.load(ResFile.Sample().Write(ResFile.NewFolder(), "board.res"));
			Assert.True(data.IsOpen);
			Assert.True(data.IsRptCadFileOpen);

			testResults.unLoad(data);

			Assert.False(data.IsOpen);
			Assert.False(data.IsRptCadFileOpen);
		}

		[Fact]
		public void LoadByPanelAndBoardTakesTheNewestMatchingFileInResroot()
		{
			string folder = ResFile.NewFolder();
			ResFile file = ResFile.Sample();
			// Three files are written: older.res and newer.res, both for board 2 with the panel
			// name in different case, and other.res for board 3 with the latest write time.
			file.PanelName = "PANEL-A";
			file.BoardSerialNumber = "older";
			// Each file gets its own write time, so which match is newest does not depend on how
			// fast the files were written.
			File.SetLastWriteTime(file.Write(folder, "older.res"), new DateTime(2026, 1, 1));
			file.PanelName = "panel-a";
			file.BoardSerialNumber = "newer";
			string newer = file.Write(folder, "newer.res");
			File.SetLastWriteTime(newer, new DateTime(2026, 2, 1));
			file.BoardNumber = 3;
			file.BoardSerialNumber = "other board";
			File.SetLastWriteTime(file.Write(folder, "other.res"), new DateTime(2026, 3, 1));
			Environment.SetEnvironmentVariable("RESROOT", folder);
			TestResults testResults = new TestResults();

			// newer.res is expected: the panel name matches regardless of case, other.res is newer
			// but is for board 3, and of the two board 2 files newer.res has the later time.
			LegacyResultsFile data = (LegacyResultsFile)testResults.load("Panel-A", 2);

			Assert.Equal("newer", data.BoardSerialNumber);
			Assert.Equal(newer, testResults.LastTestResultsFileNameProcessed);
			// No file matches Panel-B, and the data that comes back is expected to be not open
			// rather than null.
			Assert.False(((LegacyResultsFile)testResults.load("Panel-B", 2)).IsOpen);
		}

		[Fact]
		public void LastTestResultsFileNameNamesTheFileLoaded()
		{
			string path = ResFile.Sample().Write(ResFile.NewFolder(), "board.res");
			TestResults testResults = new TestResults();
			Assert.Null(testResults.LastTestResultsFileNameProcessed);
			Assert.False(testResults.doesLastTestResultsFileNameExist());

			testResults.load(path);

			Assert.Equal(path, testResults.LastTestResultsFileNameProcessed);
			Assert.True(testResults.doesLastTestResultsFileNameExist());
		}

		[Fact]
		public void ResultFileNameIsTheNameWithoutTheFolder()
		{
			string path = ResFile.Sample().Write(ResFile.NewFolder(), "board.res");

			LegacyResultsFile data = (LegacyResultsFile)new TestResults().load(path);

			Assert.Equal("board.res", data.ResultFileName);
			Assert.Equal(path, data.ResultFilePath);
		}
	}
}
