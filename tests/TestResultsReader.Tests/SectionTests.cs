/*
 * Builds a results file from the sample, adds sections, loads it as a LegacyResultsFile, and
 * checks that joints, defects and family names come from each section's own tables. The second
 * test appends a copy of the sample's first section to check that names are listed once.
 */
using System.Collections;
using Xunit;

namespace TestResultsReader.Tests
{
	public class SectionTests
	{
		[Fact]
		public void EachSectionIsReadFromItsOwnTables()
		{
			ResFile file = ResFile.Sample();
			ResFile.Section section = new ResFile.Section("Second");
			section.Families.Add(new ResFile.Family("Bga",
				new ResFile.Characteristic("Ball", "BallAlgorithm", 2, new ResFile.Measurement("Diameter", 4, 3, 3))));
			// Each raw value gives the new section one joint, and each joint goes after the
			// sample's joints.
			foreach (double value in new double[] { 25600, 25856, 26112 })
			{
				ResFile.Joint joint = new ResFile.Joint(false);
				joint.Spc.Add(new ResFile.Item(1, 1, 0, value));
				section.Joints.Add(joint);
			}
			file.Sections.Add(section);
			LegacyResultsFile data = file.Load();

			ArrayList joints = data.JointResultsAll;

			// The sample's three joints come first, then this section's three.
			Assert.Equal(6, joints.Count);
			bool[] defective = new bool[6];
			for (int j = 0; j < 6; j++)
				defective[j] = ((JointResults)joints[j]).Defective;
			Assert.Equal(new bool[] { false, true, false, false, false, false }, defective);
			Measurement first = (Measurement)((JointResults)joints[0]).Measurements[0];
			Assert.Equal("Thickness", first.MeasurementName);
			Assert.Equal(12.32f, first.Value, 3);
			Measurement fourth = (Measurement)((JointResults)joints[3]).Measurements[0];
			Assert.Equal("Bga", fourth.FamilyName);
			Assert.Equal("Ball", fourth.CharacteristicName);
			Assert.Equal("Diameter", fourth.MeasurementName);
			// The raw value 25600 is expected to load as 25.6.
			Assert.Equal(25.6f, fourth.Value, 3);
			ArrayList defects = data.DefectiveJointResults;
			Assert.Single(defects);
			// The only defective joint is the sample's second, named "2".
			Assert.Equal("2", ((JointResults)defects[0]).JointName);
			Hashtable families = data.getResultsSectionFamilyNames();
			Assert.Equal(new int[] { 1, 1, 2 }, families["Resistor"]);
			Assert.Equal(new int[] { 2, 1, 1 }, families["Bga"]);
		}

		[Fact]
		public void SectionsSharingAFormatListEachNameOnce()
		{
			ResFile file = ResFile.Sample();
			file.Sections.Add(ResFile.Sample().Sections[0]);
			LegacyResultsFile data = file.Load();

			// The repeated section adds no family, so the count stays at two.
			Assert.Equal(2, data.getResultsSectionFamilyNames().Count);
			Assert.Single(data.getResultsSectionCharacteristicNames(1));
			Assert.Equal(2, data.getResultsSectionMeasurementNames(1).Count);
		}
	}
}
