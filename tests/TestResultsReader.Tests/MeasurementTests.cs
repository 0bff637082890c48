/*
 * Checks how a joint's item bytes decode into measurements: values by type and divisor, units,
 * defect and slice flags, the joint's pass or fail state, and the name tables of a section's
 * format. FirstJoint puts one characteristic and one item into the sample in place of its section,
 * and OnlyMeasurement also asserts that exactly one measurement results.
 */
using System.Collections;
using Xunit;

namespace TestResultsReader.Tests
{
	public class MeasurementTests
	{
		[Fact]
		public void JointMeasurementsAreDecoded()
		{
			// Joint 2 of the sample has an SPC item and a defect item with two measurements each,
			// so four measurements follow in item order.
			JointResults joint = (JointResults)ResFile.Sample().Load().JointResultsAll[1];

			ArrayList measurements = joint.Measurements;

			Assert.Equal(4, measurements.Count);
			Measurement spc = (Measurement)measurements[1];
			Assert.Equal("Gullwing", spc.FamilyName);
			Assert.Equal("HeelAlgorithm", spc.AlgorithmName);
			Assert.Equal("Heel", spc.CharacteristicName);
			Assert.Equal("Offset", spc.MeasurementName);
			Assert.Equal(0.25f, spc.Value, 3);
			Assert.Equal("mm", spc.MeasurementUnit);
			Assert.False(spc.Defective);
			Assert.Equal(1, spc.SliceNumber);
			Measurement defect = (Measurement)measurements[2];
			Assert.Equal("Thickness", defect.MeasurementName);
			// The defect item's raw 1500 with divisor 2 gives 15.00, and its degree 2 with flags 2
			// makes it defective.
			Assert.Equal(15f, defect.Value, 3);
			Assert.Equal("Mils", defect.MeasurementUnit);
			Assert.True(defect.Defective);
			// After clearing, Measurements hands out a new list that is decoded again and still
			// ends with the defect's 1.5.
			joint.clearMeasurementsFromMemory();
			Assert.NotSame(measurements, joint.Measurements);
			Assert.Equal(1.5f, ((Measurement)joint.Measurements[3]).Value, 3);
		}

		/// <summary>
		/// The value is the raw number over 10 to the power of divideBy, so 1234 with divideBy 1
		/// gives 123.4; units 0 to 5 map to "", Mils, Mils2, mm, Mils3 and um.
		/// </summary>
		[Theory]
		[InlineData(1, 0, 0, 200.0, 200f, "")]
		[InlineData(2, 1, 1, 1234.0, 123.4f, "Mils")]
		[InlineData(2, 1, 1, -1234.0, -123.4f, "Mils")]
		[InlineData(66, 2, 2, 65535.0, 655.35f, "Mils2")]
		[InlineData(4, 3, 3, 123456.0, 123.456f, "mm")]
		[InlineData(132, 1, 4, 2.5, 0.25f, "Mils3")]
		[InlineData(132, 0, 5, -1.75, -1.75f, "um")]
		public void ValueIsDecodedByTypeAndDivisorWithItsUnit(byte type, byte divideBy, byte units, double raw, float expected, string unit)
		{
			// Type 66 keeps 65535 positive (655.35) while type 2 keeps the sign of -1234, and type
			// 132 items hold floats that are divided too, so 2.5 with divisor 1 gives 0.25.
			Measurement measurement = OnlyMeasurement(0, new ResFile.Item(1, 1, 0, raw), false, new ResFile.Measurement("M", type, divideBy, units));

			Assert.Equal(expected, measurement.Value, 3);
			Assert.Equal(unit, measurement.MeasurementUnit);
		}

		/// <summary>
		/// Only degrees 2 and 4 with flags 2 read as defective; degree 1 with flags 2, and degree 6
		/// with flags 0, do not.
		/// </summary>
		[Theory]
		[InlineData(2, 2, true)]
		[InlineData(4, 2, true)]
		[InlineData(1, 2, false)]
		[InlineData(6, 0, false)]
		public void DefectiveNeedsDefectDegreeAndTheDefectFlag(byte defectDegree, byte flags, bool expected)
		{
			Measurement measurement = OnlyMeasurement(flags, new ResFile.Item(1, 1, defectDegree, 7), true, new ResFile.Measurement("M", 1, 0, 0));

			Assert.Equal(expected, measurement.Defective);
		}

		[Fact]
		public void StatisticalProcessControlItemIsNeverDefective()
		{
			// Flags 3 include the flag 2 that the defect cases need, yet an SPC item, having no
			// defect degree, still reads as not defective.
			Measurement measurement = OnlyMeasurement(3, new ResFile.Item(1, 1, 0, 250), false, new ResFile.Measurement("M", 1, 0, 0));

			Assert.False(measurement.Defective);
		}

		[Fact]
		public void SliceFlagTakesTheFirstValueAsSliceNumber()
		{
			// Flag 32 makes the first raw value, 3 (one byte for type 1), the slice number of
			// every measurement of the item, and 4096 takes four bytes for type 4.
			JointResults joint = FirstJoint(32, new ResFile.Item(1, 1, 0, 3, 4096), false, new ResFile.Measurement("Count", 1, 0, 0), new ResFile.Measurement("Volume", 4, 0, 4));

			Assert.Equal(2, joint.Measurements.Count);
			Assert.Equal(3, ((Measurement)joint.Measurements[0]).SliceNumber);
			Assert.Equal(3, ((Measurement)joint.Measurements[1]).SliceNumber);
			Assert.Equal(4096f, ((Measurement)joint.Measurements[1]).Value);
		}

		[Fact]
		public void JointTestResultIsPassedFailedOrNotTested()
		{
			ResFile file = ResFile.Sample();
			// Clearing joint 3's SPC items leaves it with no items at all, which is the NOT_TESTED
			// case.
			file.Sections[0].Joints[2].Spc.Clear();

			ArrayList joints = file.Load().JointResultsAll;

			Assert.Same(JointTestResultEnum.PASSED, ((JointResults)joints[0]).JointTestResultEnum);
			Assert.Same(JointTestResultEnum.FAILED, ((JointResults)joints[1]).JointTestResultEnum);
			Assert.Same(JointTestResultEnum.NOT_TESTED, ((JointResults)joints[2]).JointTestResultEnum);
		}

		[Fact]
		public void FormatNamesAndFamilyOccurrencesAreListed()
		{
			LegacyResultsFile data = ResFile.Sample().Load();

			Hashtable families = data.getResultsSectionFamilyNames();
			Assert.Equal(2, families.Count);
			// Each name maps to an int array ending in its 1-based position in the section's
			// table: Resistor is family 2, Body characteristic 2 and Offset measurement 2.
			Assert.Equal(new int[] { 1, 1, 1 }, families["Gullwing"]);
			Assert.Equal(new int[] { 1, 1, 2 }, families["Resistor"]);
			Hashtable characteristics = data.getResultsSectionCharacteristicNames(2);
			Assert.Single(characteristics);
			Assert.Equal(new int[] { 1, 1, 2 }, characteristics["Body"]);
			Hashtable measurements = data.getResultsSectionMeasurementNames(1);
			Assert.Equal(2, measurements.Count);
			Assert.Equal(new int[] { 1, 1, 2 }, measurements["Offset"]);
			// Gullwing occurs three times (the SPC items of joints 1 and 2 plus joint 2's defect),
			// and Resistor once.
			Assert.Equal(new object[] { 3L, 1L }, data.getResultsSectionFamilyOccurrenceTable().ToArray());
		}

		/// <summary>
		/// The sample's report CAD with one section of one family and one characteristic,
		/// whose first joint holds item alone, as an SPC item or as a defect item.
		/// </summary>
		private static JointResults FirstJoint(byte flags, ResFile.Item item, bool defect, params ResFile.Measurement[] measurements)
		{
			ResFile file = ResFile.Sample();
			ResFile.Section section = new ResFile.Section("Main");
			section.Families.Add(new ResFile.Family("Family", new ResFile.Characteristic("Characteristic", "Algorithm", flags, measurements)));
			ResFile.Joint joint = new ResFile.Joint(defect);
			if (defect)
				joint.Defects.Add(item);
			else
				joint.Spc.Add(item);
			section.Joints.Add(joint);
			// Only the sample's section is swapped out; its components and report CAD stay as they
			// are.
			file.Sections[0] = section;
			return (JointResults)file.Load().JointResultsAll[0];
		}

		private static Measurement OnlyMeasurement(byte flags, ResFile.Item item, bool defect, ResFile.Measurement measurement)
		{
			ArrayList measurements = FirstJoint(flags, item, defect, measurement).Measurements;
			Assert.Single(measurements);
			return (Measurement)measurements[0];
		}
	}
}
