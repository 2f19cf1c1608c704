/*
 * Parses an A1-style reference, optionally with a sheet prefix, into a two-corner range, and
 * returns edited copies of its text without changing the object. A single cell becomes a one-cell
 * range so that all groups exist. The Move and Extend methods splice new text in at the matched
 * group positions.
 */
using System;
using System.Text.RegularExpressions;

namespace Lanlafen.Aldelin.Host.DORSANEX.Excel
{
	public class CellsRange
	{
		private readonly string rangeString;
		private readonly Match matchedString;

		/// <summary>
		/// The pattern is unanchored, so the first match anywhere is used. Columns are one or two
		/// uppercase letters, and dollar signs fall outside the groups, so edits keep them.
		/// </summary>
		private static readonly Regex rangeRegex = new Regex(
			@"((?<sheet>.+)!)?\$?(?<c1>[A-Z]{1,2})\$?(?<r1>\d+)(:\$?(?<c2>[A-Z]{1,2})\$?(?<r2>\d+))?");

		public CellsRange(string range)
		{
			matchedString = rangeRegex.Match(range);

			if (!matchedString.Success)
				throw new ArgumentException(nameof(range));

			if (!matchedString.Groups["c2"].Success)
			{
				var sheetGroup = matchedString.Groups["sheet"];
				// Example: "Sheet1!B3" becomes "Sheet1!B3:B3", with the +1 skipping the '!'.
				// Matching again makes the group indices point into the new string.
				rangeString = range + ":" + range.Substring(sheetGroup.Success ? sheetGroup.Length + 1 : 0);
				matchedString = rangeRegex.Match(rangeString);
			}
			else
			{
				rangeString = range;
			}
		}

		public string ExtendDown(int count)
		{
			return SubstituteGroup("r2", (EndRow + count).ToString());
		}

		/// <summary>
		/// Both columns become the column after StartColumn, so "A1:C1" gives "B1:B1".
		/// </summary>
		public string MoveRight()
		{
			return MoveToColumn(BaseExcelReportGenerator.GetNextColumnName(StartColumn));
		}

		public string MoveToColumn(string newColumn)
		{
			// c2 is replaced first because it lies after c1, so a change in its length cannot
			// shift c1's index.
			return SubstituteGroup(
				SubstituteGroup("c2", newColumn),
				"c1", newColumn);
		}


		public string Reference => rangeString;

		public string MoveDown()
		{
			return SubstituteGroup(
				SubstituteGroup("r2", (EndRow + 1).ToString()),
				"r1", (StartRow + 1).ToString()
			);
		}

		public int StartRow
		{
			get { return int.Parse(matchedString.Groups["r1"].Value); }
		}

		public int EndRow
		{
			get { return int.Parse(matchedString.Groups["r2"].Value); }
		}

		public string StartColumn
		{
			get { return matchedString.Groups["c1"].Value; }
		}

		public string EndColumn
		{
			get { return matchedString.Groups["c2"].Value; }
		}

		public string StartCell => StartColumn + StartRow.ToString();

		public string EndCell => EndColumn + EndRow.ToString();

		public string SheetName => matchedString.Groups["sheet"].Value.Trim('\'');

		string SubstituteGroup(string group, string value)
		{
			return SubstituteGroup(rangeString, group, value);
		}

		string SubstituteGroup(string origin, string group, string value)
		{
			var g = matchedString.Groups[group];
			return origin.Remove(g.Index, g.Length).Insert(g.Index, value);
		}
	}
}
