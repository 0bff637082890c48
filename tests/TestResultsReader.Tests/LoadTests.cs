using System.Collections;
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
	}
}
