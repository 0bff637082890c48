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
			Assert.Equal(12.32f, ((Measurement)joint.Measurements[0]).Value, 3);
		}

		[Fact]
		public void LoadByPanelAndBoardTakesTheNewestMatchingFileInResroot()
		{
			string folder = ResFile.NewFolder();
			ResFile file = ResFile.Sample();
			file.PanelName = "PANEL-A";
			file.BoardSerialNumber = "older";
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

			LegacyResultsFile data = (LegacyResultsFile)testResults.load("Panel-A", 2);

			Assert.Equal("newer", data.BoardSerialNumber);
			Assert.Equal(newer, testResults.LastTestResultsFileNameProcessed);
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
