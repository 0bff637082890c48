/*
 * Reads one results file through TestResults and prints its header, joint counts and every joint
 * with its measurements to the console. One argument is taken as a path, and two as a panel name
 * and a board number. Any other input prints the usage and exits with 2, a file that did not open
 * exits with 1, and a printed file exits with 0 after unLoad has released it.
 */
using System;
using TestResultsReader;

namespace Example
{
	/// <summary>
	/// Prints a 5DX results file: give its path, or a panel name and a board number
	/// to load the newest results file for them from the folder that RESROOT names.
	/// </summary>
	public class Program
	{
		public static int Main(string[] args)
		{
			TestResults testResults = new TestResults();
			LegacyResultsFile data;
			int boardNumber;
			if (args.Length == 1)
			{
				// A relative path is resolved against the current directory before it is loaded.
				data = (LegacyResultsFile)testResults.load(System.IO.Path.GetFullPath(args[0]));
			}
			else if (args.Length == 2 && int.TryParse(args[1], out boardNumber))
			{
				data = (LegacyResultsFile)testResults.load(args[0], boardNumber);
			}
			else
			{
				Console.Error.WriteLine("usage: example <results file> | <panel name> <board number>");
				return 2;
			}
			// A file that failed to open still comes back as data, so IsOpen is checked before any
			// field is read.
			if (!data.IsOpen)
			{
				Console.Error.WriteLine("No results file could be opened.");
				return 1;
			}

			Console.WriteLine("File:     " + data.ResultFilePath);
			Console.WriteLine("Panel:    " + data.PanelName + " (serial " + data.PanelSerialNumber + ")");
			Console.WriteLine("Board:    " + data.BoardName + " #" + data.LegacyBoardNumber + " (serial " + data.BoardSerialNumber + ")");
			Console.WriteLine("Operator: " + data.OperatorName + ", machine " + data.MachineSerialNumber);
			Console.WriteLine("Test:     " + data.TestStartTime + " to " + data.TestEndTime);
			Console.WriteLine("Joints:   " + data.NumItemsOnBoard + " on board, " + data.NumPinsProcessed + " processed, " + data.NumDefectiveJointsOnBoard + " defective");

			foreach (JointResults joint in data.JointResultsAll)
			{
				ComponentResults component = joint.ComponentResults;
				Console.WriteLine(component.Name + "." + joint.JointName + " " + component.BoardSideName + " " + component.PackageName + " " + ResultName(joint.JointTestResultEnum));
				foreach (Measurement measurement in joint.Measurements)
				{
					Console.WriteLine("    " + measurement.MeasurementName + " = " + measurement.Value + " " + measurement.MeasurementUnit);
				}
			}

			testResults.unLoad(data);
			return 0;
		}

		/// <summary>
		/// Anything other than PASSED or FAILED prints as NOT_TESTED.
		/// </summary>
		private static string ResultName(JointTestResultEnum result)
		{
			if (result == JointTestResultEnum.PASSED)
				return "PASSED";
			if (result == JointTestResultEnum.FAILED)
				return "FAILED";
			return "NOT_TESTED";
		}
	}
}
