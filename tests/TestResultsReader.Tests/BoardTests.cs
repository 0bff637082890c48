/*
 * Checks what a loaded sample results file reports about its header, its board and its joints,
 * using ResFile to write the bytes and load them back through TestResults. Each test builds its
 * own ResFile.Sample, changes only the fields it needs, and loads it from a fresh folder.
 */
using System;
using System.Collections;
using Xunit;

namespace TestResultsReader.Tests
{
	public class BoardTests
	{
		[Fact]
		public void HeaderIsRead()
		{
			LegacyResultsFile data = ResFile.Sample().Load();

			Assert.Equal("Panel-A", data.PanelName);
			Assert.Equal("PSN-0001", data.PanelSerialNumber);
			Assert.Equal("BSN-0001", data.BoardSerialNumber);
			Assert.Equal("Operator", data.OperatorName);
			Assert.Equal("MSN-5DX", data.MachineSerialNumber);
			Assert.Equal(2, data.LegacyBoardNumber);
			Assert.Equal(new DateTime(2026, 3, 4, 5, 6, 7), data.TestStartTime);
			Assert.Equal(new DateTime(2026, 3, 4, 5, 9, 10), data.TestEndTime);
			Assert.Equal(1234, data.AlignmentTime);
			Assert.Equal(5678, data.SurfaceMapTime);
			Assert.Equal("", data.ReportCadFileName);
		}

		[Fact]
		public void BoardIsReadFromTheReportCad()
		{
			LegacyResultsFile data = ResFile.Sample().Load();

			Assert.Equal("Board-A", data.BoardName);
			Assert.Equal(4000, data.BoardWidthInPixels);
			Assert.Equal(3000, data.BoardLengthInPixels);
			Assert.Equal(1600000, data.BoardThicknessInNanoMeters);
			Assert.Equal(7, data.LegacyPanelProgramVersion);
			Hashtable layers = data.getLayerNames();
			Assert.Equal(2, layers.Count);
			// Layer names come back keyed by their 1-based number, in the order of ResFile.Layers.
			Assert.Equal("Top", layers[1]);
			Assert.Equal("Bottom", layers[2]);
		}

		[Theory]
		[InlineData(true)]
		[InlineData(false)]
		public void SummaryCountsJointsAndDefects(bool defective)
		{
			ResFile file = ResFile.Sample();
			// Joint 2 keeps its defect item when its flag is cleared, so the defect count follows
			// the joint's Defective flag and not the presence of defect items.
			file.Sections[0].Joints[1].Defective = defective;
			// With no items left, joint 3 still counts toward the joints on board (3) but not
			// toward those processed (2).
			file.Sections[0].Joints[2].Spc.Clear();

			LegacyResultsFile data = file.Load();

			Assert.Equal(3, data.NumItemsOnBoard);
			Assert.Equal(2, data.NumPinsProcessed);
			Assert.Equal(defective ? 1 : 0, data.NumDefectiveJointsOnBoard);
			Assert.Equal(defective, data.BoardDefective);
		}

		/// <summary>Without location data the file also has no pin name table, so pins are named by number.</summary>
		[Theory]
		[InlineData(true)]
		[InlineData(false)]
		public void JointsCarryTheirComponentAndPinData(bool locationData)
		{
			ResFile file = ResFile.Sample();
			file.LocationData = locationData;
			file.NumericPinNames = !locationData;

			LegacyResultsFile data = file.Load();

			ArrayList joints = data.JointResultsAll;
			Assert.Equal(3, joints.Count);
			JointResults first = (JointResults)joints[0];
			JointResults last = (JointResults)joints[2];
			Assert.Equal("1", first.JointName);
			// With numeric names a pin is named by its 1-based number across all pins, so R1's
			// only pin, the third, reads "3".
			Assert.Equal(locationData ? "A" : "3", last.JointName);
			Assert.Equal(180, last.DegreesOrientation);
			Assert.Equal(5, last.Subtype);
			Assert.False(last.Defective);
			ComponentResults component = last.ComponentResults;
			Assert.Equal("R1", component.Name);
			Assert.Equal("Bottom", component.BoardSideName);
			Assert.Equal("0603", component.PackageName);
			Assert.Equal("Resistor", component.FamilyName);
			Assert.Equal(1, component.NumJoints);
			Assert.Equal(2, first.ComponentResults.NumJoints);
			// ResFile places component c (0-based) at x = (c+1)*100 with width 30, so R1, with c =
			// 1, gives 200, 400, 30 and 31; without location data each reads -1.
			Assert.Equal(locationData ? 200 : -1, component.XInPixels);
			Assert.Equal(locationData ? 400 : -1, component.YInPixels);
			Assert.Equal(locationData ? 30 : -1, component.WidthInPixels);
			Assert.Equal(locationData ? 31 : -1, component.LengthInPixels);
			// Pin p (0-based) sits at x = (p+1)*10 with size 3, so the third pin gives 30, 60, 3
			// and 4.
			Assert.Equal(locationData ? 30 : -1, last.XInPixels);
			Assert.Equal(locationData ? 60 : -1, last.YInPixels);
			Assert.Equal(locationData ? 3 : -1, last.WidthInPixels);
			Assert.Equal(locationData ? 4 : -1, last.LengthInPixels);
			if (locationData)
			{
				// ResFile writes shape 1 for components and 0 for pins.
				Assert.True(component.Shape);
				Assert.False(last.Shape);
			}
			// Only joint 2 has its Defective flag set in the sample, so the defect list holds just
			// that pin of U1.
			ArrayList defects = data.DefectiveJointResults;
			Assert.Single(defects);
			JointResults defect = (JointResults)defects[0];
			Assert.Equal("2", defect.JointName);
			Assert.Equal(270, defect.DegreesOrientation);
			Assert.True(defect.Defective);
			Assert.Equal("U1", defect.ComponentResults.Name);
			Assert.Equal("Top", defect.ComponentResults.BoardSideName);
		}
	}
}
