/*
 * Gathers machine data through WMI and converts bytes, dates and text between forms.
 * ReadWmiProperty scans the instances of one management class and returns the first non-empty
 * property value it finds, or an empty string on any failure. CollectSystemReport queries three
 * management classes in turn. From the first instance of each it writes named records into an
 * ExportLogger, then hands that logger and the report to SendToRecordWriter. The other methods
 * render byte arrays as hex text, build a date code from four bytes, parse such text back into a
 * date after RunPrimaryStreamStep, and encode bytes through RunSecondaryStreamStep, each stream
 * step on a fresh Crc32Support.
 */
using System;
using System.IO;


using Debug = System.Diagnostics.Debug;
using DateTime = System.DateTime;

using System.Text;
using System.Security.Cryptography;

namespace App.Licensing
{
	internal sealed partial class Crc32Support
	{
		[System.Runtime.CompilerServices.MethodImpl(System.Runtime.CompilerServices.MethodImplOptions.NoInlining)]
		private static string ReadWmiProperty()
		{
			try
			{
				string serial = string.Empty;
				var managementClass = new System.Management.ManagementClass(StringTable.Lookup.GetString(5994));
				var instances = managementClass.GetInstances();

				// Each instance has its own try, so an exception on one instance skips only that
				// instance and the scan goes on.
				foreach (System.Management.ManagementObject managementObject in instances)
				{
					try
					{
						if (serial == string.Empty)
						{
							// An instance is skipped when the property is missing or its value is
							// null. Each of these checks uses its own table key.
							if (managementObject.Properties[StringTable.Lookup.GetString(6028)] == null)
								continue;

							if (managementObject[StringTable.Lookup.GetString(6056)] == null)
								continue;

							serial = managementObject[StringTable.Lookup.GetString(6084)].ToString();

							// The first non-empty value ends the scan, so later instances are
							// never read.
							if (serial.Length != 0)
								break;

							serial = string.Empty;
						}
					}
					catch
					{
					}
				}

				// If no instance gave a value, the result is an empty string.
				if (serial == string.Empty)
					serial = "";
				return
					serial;
			}
			catch
			{
				// A failure to create the class or enumerate its instances also yields an empty
				// string instead of an exception.
				return "";
			}
		}

		[System.Runtime.CompilerServices.MethodImpl(System.Runtime.CompilerServices.MethodImplOptions.NoInlining)]
		internal static ReportDocument CollectSystemReport()
		{
			// The report is created before any query, so it is returned even when all three
			// queries fail.
			ReportDocument report = new ReportDocument();

			System.Management.ManagementObjectCollection query = null;
			System.Management.ManagementClass query2 = null;

			// Each query block has its own try, so a failure in one block does not stop the later
			// ones.
			try
			{
				query2 = new System.Management.ManagementClass(StringTable.Lookup.GetString(6112));

				query = query2.GetInstances();

				foreach (System.Management.ManagementObject processor in query)
				{
					ExportLogger processorInformation = new ExportLogger(StringTable.Lookup.GetString(6136));

					// A record is written in both branches. When the value is null, the label
					// comes from a different table key and the value is empty.
					if (processor[StringTable.Lookup.GetString(6148)] != null)
						WriteRecord(processorInformation, StringTable.Lookup.GetString(6176), processor[StringTable.Lookup.GetString(6204)].ToString(), "");
					else
						WriteRecord(processorInformation, StringTable.Lookup.GetString(6232), "", "");

					if (processor[StringTable.Lookup.GetString(6260)] != null)
						WriteRecord(processorInformation, StringTable.Lookup.GetString(6278), processor[StringTable.Lookup.GetString(6296)].ToString(), "");
					else
						WriteRecord(processorInformation, StringTable.Lookup.GetString(6314), "", "");

					if (processor[StringTable.Lookup.GetString(6332)] != null)
						WriteRecord(processorInformation, StringTable.Lookup.GetString(6370), processor[StringTable.Lookup.GetString(6408)].ToString(), "");
					else
						WriteRecord(processorInformation, StringTable.Lookup.GetString(6446), "", "");

					SendToRecordWriter(BuildReport(report), processorInformation);
					// Only the first instance contributes. The break stops the loop after it.
					break;
				}
			}
			catch
			{
			}


			try
			{
				query2 = new System.Management.ManagementClass(StringTable.Lookup.GetString(6484));

				query = query2.GetInstances();

				foreach (System.Management.ManagementObject processor in query)
				{
					var processorInformation = new ExportLogger(StringTable.Lookup.GetString(6518));

					if (processor[StringTable.Lookup.GetString(6532)] != null)
						WriteRecord(processorInformation, StringTable.Lookup.GetString(6560), processor[StringTable.Lookup.GetString(6588)].ToString(), "");
					else
						WriteRecord(processorInformation, StringTable.Lookup.GetString(6616), "", "");

					SendToRecordWriter(BuildReport(report), processorInformation);
					break;
				}
			}
			catch
			{
			}


			try
			{
				query2 = new System.Management.ManagementClass(StringTable.Lookup.GetString(6644));

				query = query2.GetInstances();

				foreach (System.Management.ManagementObject processor in query)
				{
					ExportLogger processorInformation =
						new ExportLogger(StringTable.Lookup.GetString(6678));

					if (processor[StringTable.Lookup.GetString(6700)] != null)
						WriteRecord(processorInformation, StringTable.Lookup.GetString(6728), processor[StringTable.Lookup.GetString(6756)].ToString(), "");
					else
						WriteRecord(processorInformation, StringTable.Lookup.GetString(6784), "", "");

					if (processor[StringTable.Lookup.GetString(6812)] != null)
						WriteRecord(processorInformation, StringTable.Lookup.GetString(6824), processor[StringTable.Lookup.GetString(6836)].ToString(), "");
					else
						WriteRecord(processorInformation, StringTable.Lookup.GetString(6848), "", "");

					if (processor[StringTable.Lookup.GetString(6860)] != null)
						WriteRecord(processorInformation, StringTable.Lookup.GetString(6886), processor[StringTable.Lookup.GetString(6912)].ToString(), "");
					else
						WriteRecord(processorInformation, StringTable.Lookup.GetString(6938), "", "");

					SendToRecordWriter(BuildReport(report), processorInformation);
					break;
				}
			}
			catch
			{
			}
			return report;
		}


		[System.Runtime.CompilerServices.MethodImpl(System.Runtime.CompilerServices.MethodImplOptions.NoInlining)]
		public string ToHexText()
		{
			// Each hash byte is formatted with a format string from the table and appended in
			// order. An empty hash gives "".
			byte[] btResult = ComputeHashBytes();
			string strResult = "";
			for (int i = 0; i < btResult.Length; i++)
			{
				strResult = (string)ConcatStrings(strResult, btResult[i].ToString(StringTable.Lookup.GetString(6964)));
			}
			return strResult;
		}

		[System.Runtime.CompilerServices.MethodImpl(System.Runtime.CompilerServices.MethodImplOptions.NoInlining)]
		public static string FormatDateCode(DateTime date)
		{
			byte[] s = new byte[4];
			
			// The year text is split into characters 0–1 and 2–3, which needs at least four
			// characters. If the text is "2024", ParseByte receives "20" and then "24".
			s[0] = ParseByte(SubstringText(date.Year.ToString(StringTable.Lookup.GetString(6972)), 0, 2));
			s[1] = ParseByte(SubstringText(date.Year.ToString(StringTable.Lookup.GetString(6980)), 2, 2));
			// Month (1–12) and day (1–31) always fit in a byte.
			s[2] = ConvertIntToByte(date.Month);
			s[3] = ConvertIntToByte(date.Day);

			return (string)BytesToText(s);
		}

		[System.Runtime.CompilerServices.MethodImpl(System.Runtime.CompilerServices.MethodImplOptions.NoInlining)]
		public static DateTime ParseDateCode(object rawdata)
		{
			// The input is read in three-character groups, and any trailing characters beyond a
			// multiple of three are dropped. For example, 12 characters give 4 bytes.
			byte[] date = new byte[((string)rawdata).Length / 3];

			for (int i = 0; i < ((string)rawdata).Length / 3; i++)
			{
				date[i] = ParseByte(SubstringText(rawdata, i * 3, 3));
			}

			MemoryStream ms = new MemoryStream();
			ms.Write(date, 0, date.Length);
			// The stream is rewound so that RunPrimaryStreamStep reads from the first byte.
			ms.Seek(0, SeekOrigin.Begin);

			var ob = new Crc32Support();
			date = (byte[])RunPrimaryStreamStep(ob, ms, true);

			// Bytes 0 and 1 are formatted and joined, then parsed as the year, while bytes 2 and 3
			// become the month and day. Output shorter than four bytes throws
			// IndexOutOfRangeException, and out-of-range parts make the constructor throw.
			DateTime result = new DateTime(
				ParseInt(ConcatStrings(date[0].ToString(StringTable.Lookup.GetString(6988)), date[1].ToString(StringTable.Lookup.GetString(6996)))), date[2], date[3]
				);

			return result;
		}

		[System.Runtime.CompilerServices.MethodImpl(System.Runtime.CompilerServices.MethodImplOptions.NoInlining)]
		public static string ConvertBytesToHex(object barrel)
		{
			string resultSt = "";
			// The argument is cast to byte[] on each pass. A non-array argument throws
			// InvalidCastException, and a null argument throws NullReferenceException at Length.
			for (int i = 0; i < ((byte[])barrel).Length; i++)
			{
				resultSt = (string)ConcatStrings(resultSt, ((byte[])barrel)[i].ToString(StringTable.Lookup.GetString(7004)));
			}
			return resultSt;
		}

		[System.Runtime.CompilerServices.MethodImpl(System.Runtime.CompilerServices.MethodImplOptions.NoInlining)]
		public static string EncodeObjectToText(object data)
		{
			MemoryStream ms = new MemoryStream();
			// The bytes are copied into a rewound stream. RunSecondaryStreamStep's result then
			// goes through GetAlternateValue and is cast to string.
			ms.Write((byte[])data, 0, ((Array)data).Length);
			ms.Seek(0, SeekOrigin.Begin);

			var ob = new Crc32Support();
			return
				(string)GetAlternateValue(RunSecondaryStreamStep(ob, ms, true))
				;
		}
	}
}
