/*
 * Steps spreadsheet column letters, turns a zero-based index into a column name, and changes one
 * column's properties inside the worksheet's Columns list. A range shared by several columns is
 * split so only the target column changes, and the root element is saved after each change.
 */
using System;
using System.Linq;
using DocumentFormat.OpenXml.Spreadsheet;

namespace Lanlafen.Aldelin.Host.DORSANEX.Excel
{
    public static class ColumnHelper
    {
        /// <summary>
        /// Counts like an odometer from the last letter: each trailing 'Z' becomes 'A' and carries
        /// left, so "AZ" gives "BA"; when every letter carries, an "A" is prefixed, so "ZZ" gives
        /// "AAA".
        /// </summary>
        public static string GetNextColumnName(string columnName)
        {
            var charArray = columnName.ToArray();
            var pointer = columnName.Length - 1;

            while (pointer >= 0)
            {
                if (charArray[pointer] == 'Z')
                {
                    charArray[pointer] = 'A';
                } 
                else
                {
                    charArray[pointer]++;
                    break;
                }

                pointer -= 1;
            }

            columnName = new string(charArray);

            if (pointer < 0 && charArray[0] == 'A')
            {
                columnName = "A" + columnName;
            }

            return columnName;
        }

        public static void AdjustColumnProperty(Worksheet worksheet, string columnAddress, Action<Column> setter, Func<Column, bool> guardCondition)
        {
            var columns = worksheet.Elements<Columns>().FirstOrDefault();

            if (columns == null)
            {
                columns = new Columns();

                worksheet.AppendChild(columns);
            }

            var columnId = CommonHelper.Addressing.GetColumnIndex(columnAddress);

            var column = columns.Elements<Column>().FirstOrDefault(c => c.Min <= columnId && columnId <= c.Max);

            if (column == null)
            {
                column = new Column { Min = (uint)columnId, Max = (uint)columnId };

                // The new single-column range goes right after the range with the highest Max
                // among those starting left of it, or first when none does, which keeps the list
                // ordered.
                var lastColBeforeCurrent = columns.Elements<Column>().OrderBy(c => c.Max).LastOrDefault(c => c.Min < columnId);

                if (lastColBeforeCurrent != null)
                {
                    columns.InsertAfter(column, lastColBeforeCurrent);
                }
                else
                {
                    columns.InsertAt(column, 0);
                }
            }
            else
            {
                // The guard is checked only for an existing range; a newly created column always
                // gets the setter. When the guard returns false, nothing is split, set or saved.
                if (!guardCondition(column))
                {
                    return;
                }

                // Splits a shared range around the target: for range 2..5 and column 3 this leaves
                // 2..2, 3..3 and 4..5, and the outer parts keep the old properties.
                if (column.Min < columnId)
                {
                    var before = (Column)column.Clone();

                    before.Max = (uint)(columnId - 1);

                    columns.InsertBefore(before, column);
                }

                if (columnId < column.Max)
                {
                    var after = (Column)column.Clone();

                    after.Min = (uint)(columnId + 1);

                    columns.InsertAfter(after, column);
                }

                column.Min = column.Max = (uint)columnId;
            }

            setter(column);

            worksheet.WorksheetPart.RootElement.Save();
        }

        public static string GetColumnNameByIndex(int index)
        {
            if (index is < 0 or >= 16384)
            {
                throw new ArgumentOutOfRangeException("Excel column index should be between 0 and 16.383");
            }

            var rest = index % 26;

            var quotent = (index - rest) / 26;

            // Only one- and two-letter names are built: index 701 gives "ZZ", while 702 and above
            // throw here.
            if (quotent > 26)
            {
                throw new InvalidOperationException();
            }

            char c = Convert.ToChar(65 + rest);

            if (quotent <= 0)
            {
                return c.ToString();
            }

            char p = Convert.ToChar(65 + quotent - 1);

            return $"{p}{c}";
        }
    }
}
