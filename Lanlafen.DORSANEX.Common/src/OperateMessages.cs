/*
 * Looks up a category and message text for a numeric operation code. The message texts carry %1 to
 * %4 placeholders for arguments. Codes listed in the fixed table return their stored pair. Any
 * other code gets a category chosen by which block of 100000 it falls in, plus a generic message
 * that embeds the code.
 */
using System;
using System.Collections.Generic;

namespace Lanlafen.DORSANEX.Common
{
	public static partial class OperateMessages
	{
		/// <summary>
		/// Each entry holds the category in Item1 and the message text in Item2. A table entry
		/// always takes precedence over the range-based fallback below.
		/// </summary>
		static readonly Dictionary<int, Tuple<string, string>> messages = new Dictionary<int, Tuple<string, string>>()
		{
			{ 0, new Tuple<string, string>("System", "Internal error 0") },
			{ 1, new Tuple<string, string>("System", "Internal error 1") },
			{ 2, new Tuple<string, string>("System", "Not implemented") },
			{ 4, new Tuple<string, string>("System", "Internal error 4") },

			{ 10, new Tuple<string, string>("System", "Can not open the file (%1)") },
			{ 11, new Tuple<string, string>("System", "Can not save the file (%1)") },
			{ 100, new Tuple<string, string>("System", "Can not check power on (channel %1)") },
			{ 101, new Tuple<string, string>("System", "Files are not identical (%1, %2) on (%3, %4)") },
			{ 102, new Tuple<string, string>("System", "Invalid data exchange scope (%1, %2)") },

			{ 1001, new Tuple<string, string>("Nck", "Not all available axises are placed in PLC axis container") },
			{ 1002, new Tuple<string, string>("Nck", "Not all available spindles are placed in PLC spindle container") },
			{ 1020, new Tuple<string, string>("Nck", "Can not apply basic machine data") },
			{ 1021, new Tuple<string, string>("Nck", "Exception while apply basic machine data %1") },
			{ 1023, new Tuple<string, string>("Nck", "No Nck module variants are specified to read in or write out") },
			{ 1025, new Tuple<string, string>("Nck", "The version number of the option table is incorrect (this error message is use by the HMI data cloning wizard)") },
			{ 1030, new Tuple<string, string>("Nck", "Generated active data for %1") },

			{ 100002, new Tuple<string, string>("PLC PMC", "Missing password for HMI variant '+Hmi'") },
			{ 201000, new Tuple<string, string>("PLC PMC", "Pmc version is different (%1) < (%2)") },
			{ 201001, new Tuple<string, string>("PLC PMC", "Pmc dependence (%1) < (%2)") },
			{ 201002, new Tuple<string, string>("PLC PMC", "Pmc signal area size greater than 4096 (%1, %2)") },
			{ 201003, new Tuple<string, string>("PLC PMC", "Pmc data area size greater than 2048 (%1, %2)") }
		};

		public static void GetMessage(int code, out string category, out string message)
		{
			if (messages.TryGetValue(code, out var _msg))
			{
				category = _msg.Item1;
				message = _msg.Item2;
			}
			else
			{
				// Integer division picks the block, so 450123 / 100000 = 4 gives "Plc pmc".
				// Division truncates toward zero, so a negative code above -100000 also lands in
				// case 0. Block 2 and any block above 8 have no case and get an empty category.
				switch (code / 100000)
				{
					case 0:
						// Inside block 0, unlisted codes below 1030 (such as 3 or 1024) count as
						// System. Unlisted codes from 1030 to 99999 (such as 5000) count as Nck.
						category = (code < 1030) ? "System" : "Nck";
						break;
					case 1:
						category = "Hmi";
						break;
					case 3:
						category = "Nck drive";
						break;
					case 4:
						category = "Plc pmc";
						break;
					case 5:
						category = "Channel";
						break;
					case 6:
						category = "Axis/Spindle";
						break;
					case 7:
						category = "User";
						break;
					case 8:
						category = "Plc";
						break;
					default:
						category = string.Empty;
						break;
				}
				// The fallback text names the code and keeps four placeholders. For example,
				// 700001 gives "Error: 700001 (%1, %2, %3, %4)".
				message = $"Error: {code} (%1, %2, %3, %4)";
			}
		}

	}
}
