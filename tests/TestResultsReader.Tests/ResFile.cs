/*
 * Builds a results file in memory with BinaryWriter and saves it, for the tests to load back
 * through TestResults. Write lays out a fixed header, an occurrence count for each family of the
 * first section, each section (header, format tables, joint index and item bytes), and then the
 * report CAD, either appended or saved as a file of its own. Offsets that are known only later are
 * filled in by Patch. BinaryWriter values are little-endian, and strings are length-prefixed ASCII
 * in fixed slots.
 */
using System;
using System.Collections.Generic;
using System.IO;
using System.Linq;
using System.Text;

namespace TestResultsReader.Tests
{
	/// <summary>
	/// Writes a synthetic results file (.res), laid out byte by byte as src/ reads it
	/// (../shared/format.md), with its report CAD embedded or in a separate file beside it.
	/// </summary>
	internal class ResFile
	{
		public string PanelName = "Panel-A";
		public short BoardNumber = 2;
		public string BoardSerialNumber = "BSN-0001";
		public string PanelSerialNumber = "PSN-0001";
		public string OperatorName = "Operator";
		public string MachineSerialNumber = "MSN-5DX";
		public DateTime TestStartTime = new DateTime(2026, 3, 4, 5, 6, 7);
		public DateTime TestEndTime = new DateTime(2026, 3, 4, 5, 9, 10);
		public int AlignmentTime = 1234;
		public int SurfaceMapTime = 5678;
		/// <summary>"" embeds the report CAD; a name writes it to that file beside the results file.</summary>
		public string ReportCadFileName = "";

		public string BoardName = "Board-A";
		public int BoardWidthInPixels = 4000;
		public int BoardLengthInPixels = 3000;
		public int BoardThicknessInNanoMeters = 1600000;
		public short PanelProgramVersion = 7;
		/// <summary>Writes x, y, width, length and shape for each component and pin.</summary>
		public bool LocationData = true;
		/// <summary>Writes an empty pin name table, so that each pin is named by its number.</summary>
		public bool NumericPinNames = false;
		/// <summary>
		/// A component names its layer by its 1-based position in this array.
		/// </summary>
		public string[] Layers = new string[] { "Top", "Bottom" };
		public List<Component> Components = new List<Component>();
		/// <summary>
		/// Write reads the occurrence table from Sections[0], so at least one section is needed.
		/// </summary>
		public List<Section> Sections = new List<Section>();

		internal class Component
		{
			public string Name;
			public int Layer;
			public string Package;
			public string Family;
			public List<Pin> Pins = new List<Pin>();

			public Component(string name, int layer, string package, string family, params Pin[] pins)
			{
				Name = name;
				Layer = layer;
				Package = package;
				Family = family;
				Pins.AddRange(pins);
			}
		}

		internal class Pin
		{
			public string Name;
			public short Orientation;
			public byte Subtype;

			public Pin(string name, short orientation, byte subtype)
			{
				Name = name;
				Orientation = orientation;
				Subtype = subtype;
			}
		}

		internal class Section
		{
			public string Name;
			/// <summary>
			/// Items refer to a family by its 1-based position in this list, and to a
			/// characteristic by its 1-based position within that family.
			/// </summary>
			public List<Family> Families = new List<Family>();
			public List<Joint> Joints = new List<Joint>();

			public Section(string name)
			{
				Name = name;
			}
		}

		internal class Family
		{
			public string Name;
			public List<Characteristic> Characteristics = new List<Characteristic>();

			public Family(string name, params Characteristic[] characteristics)
			{
				Name = name;
				Characteristics.AddRange(characteristics);
			}
		}

		/// <summary>One characteristic with its own algorithm, and its measurements.</summary>
		internal class Characteristic
		{
			public string Name;
			public string Algorithm;
			/// <summary>
			/// Copied as is into the characteristic table; the tests use 2 with defect items and 32
			/// to make the first value a slice number.
			/// </summary>
			public byte Flags;
			public List<Measurement> Measurements = new List<Measurement>();

			public Characteristic(string name, string algorithm, byte flags, params Measurement[] measurements)
			{
				Name = name;
				Algorithm = algorithm;
				Flags = flags;
				Measurements.AddRange(measurements);
			}
		}

		internal class Measurement
		{
			public string Name;
			/// <summary>
			/// Its low four bits give the number of bytes each raw value takes, and 132 alone
			/// stores a float rather than an integer.
			/// </summary>
			public byte Type;
			public byte DivideBy;
			public byte Units;

			public Measurement(string name, byte type, byte divideBy, byte units)
			{
				Name = name;
				Type = type;
				DivideBy = divideBy;
				Units = units;
			}
		}

		internal class Joint
		{
			/// <summary>
			/// Sets the top bit of the joint's index entry and counts toward the section's
			/// defective joints, whatever Defects holds.
			/// </summary>
			public bool Defective;
			public List<Item> Spc = new List<Item>();
			public List<Item> Defects = new List<Item>();

			public Joint(bool defective)
			{
				Defective = defective;
			}
		}

		/// <summary>Raw values, one for each measurement of the characteristic, before any divisor.</summary>
		internal class Item
		{
			public int Family;
			public int Characteristic;
			public byte DefectDegree;
			public double[] Values;

			public Item(int family, int characteristic, byte defectDegree, params double[] values)
			{
				Family = family;
				Characteristic = characteristic;
				DefectDegree = defectDegree;
				Values = values;
			}
		}

		/// <summary>
		/// Two components (U1: pins 1 and 2 on Top; R1: pin A on Bottom), three joints in one section.
		/// Joint 1 passes (Heel: Thickness 12.32 Mils, Offset 0.5 mm); joint 2 is defective
		/// (Heel defect: 15.00 Mils, 1.5 mm); joint 3 passes (Body: Length 456.0 um).
		/// </summary>
		public static ResFile Sample()
		{
			ResFile file = new ResFile();
			file.Components.Add(new Component("U1", 1, "SOIC8", "Gullwing", new Pin("1", 90, 3), new Pin("2", 270, 3)));
			file.Components.Add(new Component("R1", 2, "0603", "Resistor", new Pin("A", 180, 5)));
			Section section = new Section("Main");
			section.Families.Add(new Family("Gullwing",
				new Characteristic("Heel", "HeelAlgorithm", 2, new Measurement("Thickness", 66, 2, 1), new Measurement("Offset", 132, 0, 3))));
			section.Families.Add(new Family("Resistor",
				new Characteristic("Body", "BodyAlgorithm", 2, new Measurement("Length", 2, 1, 5))));
			Joint joint = new Joint(false);
			joint.Spc.Add(new Item(1, 1, 0, 1232, 0.5));
			section.Joints.Add(joint);
			joint = new Joint(true);
			joint.Spc.Add(new Item(1, 1, 0, 1232, 0.25));
			joint.Defects.Add(new Item(1, 1, 2, 1500, 1.5));
			section.Joints.Add(joint);
			joint = new Joint(false);
			joint.Spc.Add(new Item(2, 1, 0, 4560));
			section.Joints.Add(joint);
			file.Sections.Add(section);
			return file;
		}

		/// <summary>A new empty folder under the temp folder.</summary>
		public static string NewFolder()
		{
			string folder = Path.Combine(Path.GetTempPath(), "TestResultsReader.Tests", Guid.NewGuid().ToString("N"));
			System.IO.Directory.CreateDirectory(folder);
			return folder;
		}

		/// <summary>Writes the file into a new folder and loads it as a caller does.</summary>
		public LegacyResultsFile Load()
		{
			return (LegacyResultsFile)new TestResults().load(Write(NewFolder(), "board.res"));
		}

		/// <summary>Writes the file into folder and returns its full path.</summary>
		public string Write(string folder, string fileName)
		{
			// Everything goes to a MemoryStream first, so that Patch can seek back into the header
			// before the bytes are saved.
			BinaryWriter w = new BinaryWriter(new MemoryStream());
			// The header takes 646 bytes: tag and short (10), board name (80), board number (2),
			// five 80-byte slots, two 12-byte times, an int, the 16-byte report CAD name, the int
			// at 536, 16 bytes, the section count at 556, 80 bytes holding section offsets from
			// 558 and the occurrence-table offset at 622, and the two times.
			w.Write(Encoding.ASCII.GetBytes("TRFILE  "));
			w.Write((short)1);
			Pascal(w, BoardName, 80);
			w.Write(BoardNumber);
			Pascal(w, BoardSerialNumber, 80);
			Pascal(w, PanelName, 80);
			Pascal(w, PanelSerialNumber, 80);
			Pascal(w, OperatorName, 80);
			Pascal(w, MachineSerialNumber, 80);
			Time(w, TestStartTime);
			Time(w, TestEndTime);
			w.Write(0);
			Pascal(w, ReportCadFileName, 16);
			w.Write(0);
			w.Write(new byte[16]);
			w.Write((ushort)Sections.Count);
			w.Write(new byte[64 + 16]);
			w.Write(AlignmentTime);
			w.Write(SurfaceMapTime);

			// The occurrence table follows the header directly, so 646 goes into the slot at 622.
			Patch(w, 622, w.BaseStream.Position);
			foreach (Family family in Sections[0].Families)
			{
				uint occurrences = 0;
				foreach (Joint joint in Sections[0].Joints)
				{
					foreach (Item item in joint.Spc.Concat(joint.Defects))
					{
						// Families are compared by reference, so each item counts toward the
						// family its 1-based index points to; the sample gives 3 for Gullwing and
						// 1 for Resistor.
						if (Sections[0].Families[item.Family - 1] == family)
							occurrences++;
					}
				}
				w.Write(occurrences);
			}
			for (int s = 0; s < Sections.Count; s++)
			{
				// Section s's absolute start goes into slot 558 + 4s; the 64 bytes from 558 hold
				// 16 such slots before 622.
				Patch(w, 558 + (s * 4), w.BaseStream.Position);
				WriteSection(w, Sections[s]);
			}

			string path = Path.Combine(folder, fileName);
			// An empty name embeds the report CAD after the sections and stores its start at 536;
			// otherwise that int stays 0 and the CAD bytes go to the named file in the same
			// folder.
			if (ReportCadFileName == "")
			{
				Patch(w, 536, w.BaseStream.Position);
				WriteReportCad(w);
			}
			else
			{
				BinaryWriter cad = new BinaryWriter(new MemoryStream());
				WriteReportCad(cad);
				File.WriteAllBytes(Path.Combine(folder, ReportCadFileName), ((MemoryStream)cad.BaseStream).ToArray());
			}
			File.WriteAllBytes(path, ((MemoryStream)w.BaseStream).ToArray());
			return path;
		}

		private void WriteSection(BinaryWriter w, Section section)
		{
			// Flattens characteristics and measurements in family order, which fixes the 1-based
			// numbering that the tables below use.
			List<Characteristic> characteristics = new List<Characteristic>();
			List<Measurement> measurements = new List<Measurement>();
			foreach (Family family in section.Families)
			{
				foreach (Characteristic characteristic in family.Characteristics)
				{
					characteristics.Add(characteristic);
					measurements.AddRange(characteristic.Measurements);
				}
			}
			int numFamilies = section.Families.Count;
			int numCharacteristics = characteristics.Count;
			// Offsets within the format block, counted from its FORMAT tag: 178 bytes of fixed
			// fields, then 8-byte family and characteristic entries, 4-byte measurement entries
			// and 32-byte names; for the sample (2, 2 and 3 of these) the characteristic table
			// starts at 194, family names at 222, and the block ends at 510.
			int familyTable = 178;
			int characteristicTable = familyTable + (numFamilies * 8);
			int measurementTable = characteristicTable + (numCharacteristics * 8);
			int familyNames = measurementTable + (measurements.Count * 4);
			int characteristicNames = familyNames + (numFamilies * 32);
			int measurementNames = characteristicNames + (numCharacteristics * 32);
			int algorithmNames = measurementNames + (measurements.Count * 32);
			int formatSize = algorithmNames + (numCharacteristics * 32);

			long sectionStart = w.BaseStream.Position;
			// The section header is 68 bytes (a 32-byte name, six ints and 12 spare), and the
			// three offsets it stores are absolute positions in the file.
			long format = sectionStart + 68;
			long indexTable = format + formatSize;
			long data = indexTable + (section.Joints.Count * 8);
			int processed = 0;
			int defective = 0;
			foreach (Joint joint in section.Joints)
			{
				// A joint with any SPC or defect item counts as processed; the defective count
				// follows only the Defective flag.
				if (joint.Spc.Count + joint.Defects.Count > 0)
					processed++;
				if (joint.Defective)
					defective++;
			}
			Pascal(w, section.Name, 32);
			w.Write((int)format);
			w.Write((int)indexTable);
			w.Write((int)data);
			w.Write(processed);
			w.Write(defective);
			w.Write(section.Joints.Count);
			w.Write(new byte[12]);

			w.Write(Encoding.ASCII.GetBytes("FORMAT  "));
			w.Write(new byte[12]);
			w.Write((ushort)numFamilies);
			w.Write(familyTable);
			w.Write(familyNames);
			w.Write(new byte[8]);
			w.Write((ushort)numCharacteristics);
			w.Write(characteristicTable);
			w.Write(characteristicNames);
			w.Write(new byte[8]);
			w.Write((ushort)measurements.Count);
			w.Write(measurementTable);
			w.Write(measurementNames);
			w.Write(new byte[8]);
			w.Write((short)1);
			Pascal(w, "Default", 32);
			w.Write(new byte[64]);
			w.Write((ushort)numCharacteristics);
			w.Write(algorithmNames);

			// Each family entry gives its first characteristic (1-based) and the count, written
			// twice.
			int startCharacteristic = 1;
			foreach (Family family in section.Families)
			{
				w.Write((ushort)startCharacteristic);
				w.Write((ushort)family.Characteristics.Count);
				w.Write((ushort)startCharacteristic);
				w.Write((ushort)family.Characteristics.Count);
				startCharacteristic += family.Characteristics.Count;
			}
			int startMeasurement = 1;
			foreach (Family family in section.Families)
			{
				for (int c = 0; c < family.Characteristics.Count; c++)
				{
					Characteristic characteristic = family.Characteristics[c];
					w.Write((ushort)startMeasurement);
					w.Write((byte)characteristic.Measurements.Count);
					w.Write(characteristic.Flags);
					w.Write((byte)(c + 1));
					w.Write(new byte[3]);
					startMeasurement += characteristic.Measurements.Count;
				}
			}
			foreach (Measurement measurement in measurements)
			{
				w.Write(new byte[] { measurement.Type, measurement.DivideBy, measurement.Units, 0 });
			}
			foreach (Family family in section.Families)
				Pascal(w, family.Name, 32);
			foreach (Characteristic characteristic in characteristics)
				Pascal(w, characteristic.Name, 32);
			foreach (Measurement measurement in measurements)
				Pascal(w, measurement.Name, 32);
			foreach (Characteristic characteristic in characteristics)
				Pascal(w, characteristic.Algorithm, 32);

			// Item bytes go to their own stream first, because each 8-byte index entry needs the
			// joint's offset and sizes, and the data follows the whole index.
			MemoryStream jointData = new MemoryStream();
			foreach (Joint joint in section.Joints)
			{
				long offset = jointData.Length;
				short spcSize = WriteItems(jointData, section, joint.Spc, false);
				short defectSize = WriteItems(jointData, section, joint.Defects, true);
				// The offset counts from the start of the item data, and the sign bit marks a
				// defective joint.
				w.Write((int)offset | (joint.Defective ? int.MinValue : 0));
				w.Write(spcSize);
				w.Write(defectSize);
			}
			w.Write(jointData.ToArray());
		}

		/// <summary>
		/// Appends each item as family byte, characteristic byte, size byte, a degree byte for
		/// defects, then its raw values, and returns the bytes added; a Heel defect with 1500 (type
		/// 66) and 1.5 (type 132) takes 4 + 2 + 4 = 10 bytes.
		/// </summary>
		private static short WriteItems(MemoryStream stream, Section section, List<Item> items, bool defects)
		{
			long start = stream.Length;
			foreach (Item item in items)
			{
				// Throws when the item's 1-based indices point past the section's families or
				// characteristics, or when it has more values than the characteristic has
				// measurements.
				Characteristic characteristic = section.Families[item.Family - 1].Characteristics[item.Characteristic - 1];
				MemoryStream values = new MemoryStream();
				for (int m = 0; m < item.Values.Length; m++)
				{
					byte type = characteristic.Measurements[m].Type;
					// Type 132 values are written as floats and all others as integers truncated
					// toward zero; only the first type & 15 bytes are kept, the low-order ones on
					// a little-endian machine.
					byte[] bytes = type == 132 ? BitConverter.GetBytes((float)item.Values[m]) : BitConverter.GetBytes((long)item.Values[m]);
					values.Write(bytes, 0, type & 15);
				}
				int headerSize = defects ? 4 : 3;
				stream.WriteByte((byte)item.Family);
				stream.WriteByte((byte)item.Characteristic);
				// The size byte covers the item header and its values, so an item must stay under
				// 256 bytes.
				stream.WriteByte((byte)(headerSize + values.Length));
				if (defects)
					stream.WriteByte(item.DefectDegree);
				values.WriteTo(stream);
			}
			return (short)(stream.Length - start);
		}

		private void WriteReportCad(BinaryWriter w)
		{
			// Table offsets inside the report CAD count from this start, so the same bytes serve
			// embedded or as a file of their own.
			long cad = w.BaseStream.Position;
			// Pins are numbered from 1 across all components in order, and pinComponents holds
			// each pin's 1-based component number.
			List<Pin> pins = new List<Pin>();
			List<int> pinComponents = new List<int>();
			for (int c = 0; c < Components.Count; c++)
			{
				foreach (Pin pin in Components[c].Pins)
				{
					pins.Add(pin);
					pinComponents.Add(c + 1);
				}
			}
			List<string> packages = new List<string>();
			List<string> families = new List<string>();
			List<string> componentNames = new List<string>();
			List<string> pinNames = new List<string>();
			// This first pass fills the name tables in order of first appearance; the record loops
			// below only look names up.
			foreach (Component component in Components)
			{
				IndexOf(packages, component.Package);
				IndexOf(families, component.Family);
				IndexOf(componentNames, component.Name);
			}
			if (!NumericPinNames)
			{
				foreach (Pin pin in pins)
					IndexOf(pinNames, pin.Name);
			}

			w.Write(Encoding.ASCII.GetBytes("RPTCAD  "));
			w.Write(new byte[12]);
			w.Write((ushort)1);
			w.Write(PanelProgramVersion);
			w.Write((byte)(LocationData ? 1 : 0));
			w.Write((byte)(NumericPinNames ? 0 : 1));
			w.Write((ushort)0);
			Pascal(w, BoardName, 80);
			Pascal(w, BoardName, 80);
			w.Write(BoardWidthInPixels);
			w.Write(BoardLengthInPixels);
			w.Write(BoardThicknessInNanoMeters);
			w.Write(Layers.Length);
			w.Write(Components.Count);
			w.Write(pins.Count);
			w.Write(pins.Count);
			// 304 is the size of the fixed report CAD header written here; a component record
			// takes 22 bytes, or 39 with the 17 bytes of location data, and a pin record 9, or 26.
			int componentTable = 304;
			int pinTable = componentTable + (Components.Count * (LocationData ? 39 : 22));
			int nameTables = pinTable + (pins.Count * (LocationData ? 26 : 9));
			w.Write(0);
			w.Write(componentTable);
			w.Write(pinTable);
			w.Write(new byte[16]);
			long nameTableHeaders = w.BaseStream.Position;
			w.Write(new byte[60]);

			for (int c = 0; c < Components.Count; c++)
			{
				Component component = Components[c];
				w.Write((ushort)component.Layer);
				w.Write(IndexOf(packages, component.Package));
				w.Write(IndexOf(componentNames, component.Name));
				w.Write(IndexOf(families, component.Family));
				// The 1-based number of the component's first pin, 3 for R1; a component with no
				// pins gets 0.
				w.Write(pinComponents.IndexOf(c + 1) + 1);
				w.Write((ushort)component.Pins.Count);
				w.Write((ushort)component.Pins.Count);
				if (LocationData)
					Location(w, (c + 1) * 100, 30, 1);
			}
			for (int p = 0; p < pins.Count; p++)
			{
				w.Write((ushort)pinComponents[p]);
				// With numeric names a pin's name field holds its own 1-based number instead of an
				// index into the pin name table.
				w.Write(NumericPinNames ? p + 1 : IndexOf(pinNames, pins[p].Name));
				w.Write((ushort)pins[p].Orientation);
				w.Write(pins[p].Subtype);
				if (LocationData)
					Location(w, (p + 1) * 10, 3, 0);
			}

			// The tables are written in the order of their 12-byte headers: layers, packages,
			// component names, pin names, families; each header holds the count and the offsets of
			// the index and of the names.
			List<string>[] tables = new List<string>[] { new List<string>(Layers), packages, componentNames, pinNames, families };
			for (int t = 0; t < tables.Length; t++)
			{
				long index = w.BaseStream.Position;
				long dictionary = index + (tables[t].Count * 4);
				Patch(w, nameTableHeaders + (t * 12), tables[t].Count);
				Patch(w, nameTableHeaders + (t * 12) + 4, index - cad);
				Patch(w, nameTableHeaders + (t * 12) + 8, dictionary - cad);
				int offset = 0;
				foreach (string name in tables[t])
				{
					w.Write(offset);
					// Each name takes its length plus 1 bytes, so for "SOIC8" and "0603" the index
					// holds 0 and 6.
					offset += name.Length + 1;
				}
				foreach (string name in tables[t])
					Pascal(w, name, name.Length + 1);
			}
		}

		/// <summary>x = at, y = 2 * at, width = size, length = size + 1.</summary>
		private static void Location(BinaryWriter w, int at, int size, byte shape)
		{
			w.Write(at);
			w.Write(at * 2);
			w.Write(size);
			w.Write(size + 1);
			w.Write(shape);
		}

		/// <summary>The 1-based index of name in names, adding it when it is not there yet.</summary>
		private static int IndexOf(List<string> names, string name)
		{
			if (!names.Contains(name))
				names.Add(name);
			return names.IndexOf(name) + 1;
		}

		/// <summary>
		/// Writes a length byte and the ASCII text into a zero-filled slot of slotSize bytes; the
		/// text must be at most slotSize - 1 characters, or CopyTo throws.
		/// </summary>
		private static void Pascal(BinaryWriter w, string text, int slotSize)
		{
			byte[] slot = new byte[slotSize];
			slot[0] = (byte)text.Length;
			Encoding.ASCII.GetBytes(text).CopyTo(slot, 1);
			w.Write(slot);
		}

		/// <summary>
		/// Six unsigned 16-bit fields, year through second, 12 bytes in all.
		/// </summary>
		private static void Time(BinaryWriter w, DateTime time)
		{
			foreach (int part in new int[] { time.Year, time.Month, time.Day, time.Hour, time.Minute, time.Second })
				w.Write((ushort)part);
		}

		/// <summary>
		/// Overwrites the 32-bit int at position at with value, then returns to where writing was,
		/// so later writes still append.
		/// </summary>
		private static void Patch(BinaryWriter w, long at, long value)
		{
			long here = w.BaseStream.Position;
			w.BaseStream.Position = at;
			w.Write((int)value);
			w.BaseStream.Position = here;
		}
	}
}
