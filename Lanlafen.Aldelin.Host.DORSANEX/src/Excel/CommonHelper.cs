/*
 * Converts .NET values into cell text, and manages shared strings and relationship ids in an Open
 * XML spreadsheet package. It also parses A1-style addresses and converts row and column sizes to
 * pixels. Shared-string lookups are cached per document in a static dictionary that is filled on
 * first use and kept until CloseScope removes it. Width changes go through
 * ColumnHelper.AdjustColumnProperty, while the read-only size helpers fall back to fixed defaults
 * when a row or column has no entry.
 */
using System;
using System.Collections.Generic;
using System.Globalization;
using System.Linq;
using DocumentFormat.OpenXml;
using DocumentFormat.OpenXml.Packaging;
using DocumentFormat.OpenXml.Spreadsheet;

namespace Lanlafen.Aldelin.Host.DORSANEX.Excel
{
    public static class CommonHelper
    {
        private static bool TryGetElement(OpenXmlElement element, string localName, out OpenXmlElement result)
        {
            result = element.Elements().FirstOrDefault(el => el.LocalName == localName);

            return result != null;
        }

        /// <summary>
        /// Maps each document to a text-to-position index of its shared string table. It is not
        /// rebuilt once created, so while an entry exists the table should only grow through
        /// GetSharedStringIndex.
        /// </summary>
        private static Dictionary<SpreadsheetDocument, Dictionary<string, int>> innerSharedStringIndexes = new Dictionary<SpreadsheetDocument, Dictionary<string, int>>();

        internal static void CloseScope(SpreadsheetDocument document)
        {
            innerSharedStringIndexes.Remove(document);
        }

        /// <summary>
        /// Drops the non-digit prefix and parses the rest, so "rId12" gives 12; any characters
        /// after the digits make int.Parse throw.
        /// </summary>
        public static int ExtractIdFrom_rId(string rId)
        {
            var digits = "0123456789";

            return int.Parse(new string(rId.SkipWhile(c => !digits.Contains(c)).ToArray()));
        }

        public static string GetNew_rId(SpreadsheetDocument document, string sheetName)
        {
            return GetNew_rId(SheetHelper.GetSheetByName(document, sheetName).WorksheetPart);
        }

        public static string GetNew_rId(SpreadsheetDocument document)
        {
            return GetNew_rId(document.WorkbookPart);
        }

        /// <summary>
        /// Returns one more than the highest numeric rId among the container's child parts, or
        /// "rId1" when none starts with "rId"; with rId1, rId3 and rId7 present, the result is
        /// "rId8".
        /// </summary>
        public static string GetNew_rId(OpenXmlPartContainer container)
        {
            var maxRelationId = container
                .Parts
                .Select(p => p.RelationshipId)
                .Where(id => id.StartsWith("rId"))
                .Select(id => ExtractIdFrom_rId(id))
                .DefaultIfEmpty(0)
                .Max();

            return $"rId{(maxRelationId + 1)}";
        }

        /// <summary>
        /// Names are tried in the order given, not in document order: the element goes before the
        /// first child matching the earliest name that exists, and is appended at the end when none
        /// does.
        /// </summary>
        public static void AppendBeforeNames(this OpenXmlElement parentElement, OpenXmlElement element, params string[] localNames) 
        {
            foreach (var localName in localNames)
            {
                if (TryGetElement(parentElement, localName, out var firstElement))
                {
                    parentElement.InsertBefore(element, firstElement);

                    return;
                }
            }

            parentElement.Append(element);
        }

        public static class DefaultFormats
        {
            public static readonly string TimeSpan = "[h]:mm:ss;@";
            public static readonly string DateTime = "dd/mm/yy hh:mm;@";
            public static readonly string DateTimeOffset = "dd/mm/yy hh:mm:ss;@";
        }

        /// <summary>
        /// Produces display text: null becomes an empty string, numbers get six decimals in
        /// invariant culture, and dates become day.month.year with 24-hour time.
        /// </summary>
        public static string FormatValue(object value)
        {
            if (value == null)
                return "";

            if (value is string)
                return XmlConvertHelper.StripInvalidChars(value.ToString());

            if (value is double)
                return ((double)value).ToString("0.000000", CultureInfo.InvariantCulture);

            if (value is decimal)
                return ((decimal)value).ToString("0.000000", CultureInfo.InvariantCulture);

            if (value is System.DateTime || (value is System.DateTime? && value != null))
                return String.Format("{0:dd.MM.yyyy HH:mm:ss}", value);

            // Hours include whole days, so 1 day 2 h 3 min 4 s becomes "26:03:04" instead of
            // wrapping at 24.
            if (value is System.TimeSpan)
            {
                System.TimeSpan timeSpanValue = (System.TimeSpan)value;
                return $"{((timeSpanValue.Days * 24) + timeSpanValue.Hours)}:{timeSpanValue.Minutes:00}:{timeSpanValue.Seconds:00}";
            }
            if (value is System.TimeSpan? && value != null)
            {
                System.TimeSpan timeSpanValue = ((System.TimeSpan?)value).Value;

                return $"{((timeSpanValue.Days * 24) + timeSpanValue.Hours)}:{timeSpanValue.Minutes:00}:{timeSpanValue.Seconds:00}";
            }

            if (value is System.DateTimeOffset || (value is System.DateTimeOffset? && value != null))
                return String.Format("{0:dd.MM.yyyy HH:mm:ss}", value);

            return String.Format("{0}", value ?? "");
        }
        
        /// <summary>
        /// Produces the value as it is stored in a cell: dates and durations become serial numbers,
        /// which are then written in FormatValue's six-decimal double form.
        /// </summary>
        public static string RawValue(object value)
        {
            if (value == null)
                return "";

            if (value is string)
                return XmlConvertHelper.StripInvalidChars(value.ToString());

            if (value is double)
                return ((double)value).ToString("0.000000", CultureInfo.InvariantCulture);

            if (value is decimal)
                return ((decimal)value).ToString("0.000000", CultureInfo.InvariantCulture);

            // ToOADate gives whole days as the integer part and the time of day as the fraction,
            // so noon adds 0.5.
            if (value is System.DateTime || (value is System.DateTime? && value != null))
                return FormatValue((value as System.DateTime? ?? ((System.DateTime?)value).Value).ToOADate());

            // A duration is written as its TotalDays, so 12 hours gives "0.500000".
            if (value is System.TimeSpan || (value is System.TimeSpan? && value != null))
                return FormatValue((value as System.TimeSpan? ?? ((System.TimeSpan?)value).Value).TotalDays);

            // Only the DateTime part is used, so the clock time as written is kept and the offset
            // is dropped.
            if (value is System.DateTimeOffset || (value is System.DateTimeOffset? && value != null))
                return FormatValue((value as System.DateTimeOffset? ?? ((System.DateTimeOffset?)value).Value).DateTime.ToOADate());

            return String.Format("{0}", value ?? "");
        }

        /// <summary>
        /// Returns the zero-based position of value in the shared string table, adding it when
        /// absent. Count rises on every call as a total of references, while UniqueCount rises only
        /// when a new item is appended.
        /// </summary>
        public static int GetSharedStringIndex(SpreadsheetDocument document, string value)
        {
            var shareStringPart = document.WorkbookPart.SharedStringTablePart;

            // A missing part is created with the next free workbook relationship id and an empty
            // table whose counters start at zero.
            if (shareStringPart == null)
            {
                shareStringPart = document.WorkbookPart.AddNewPart<SharedStringTablePart>(GetNew_rId(document));

                shareStringPart.SharedStringTable = new SharedStringTable { Count = 0, UniqueCount = 0 };
            }

            if (!innerSharedStringIndexes.TryGetValue(document, out var dictionary))
            {
                dictionary = new Dictionary<string, int>();

                innerSharedStringIndexes.Add(document, dictionary);

                // The position counter advances for duplicates too, so each cached index equals
                // the item's real position; a repeated text keeps the index of its first
                // occurrence.
                int ind = 0;

                foreach (var item in shareStringPart.SharedStringTable.Elements<SharedStringItem>())
                {
                    // Only the first Text child is read. Items made only of rich-text runs have no
                    // such child, so their whole inner text is used instead.
                    var text = item.GetFirstChild<Text>()?.Text ?? item.InnerText;

                    if (!dictionary.ContainsKey(text))
                    {
                        dictionary.Add(text, ind++);
                    }
                    else
                    {
                        ind++;
                    }
                } 
            }

            int index;

            if (!dictionary.TryGetValue(value, out index))
            {
                // The new item is appended at the end, so its index equals the number of items
                // already in the table.
                index = shareStringPart.SharedStringTable.Elements<SharedStringItem>().Count();

                dictionary.Add(value, index);

                var item = new SharedStringItem();

                item.Append(new Text() { Text = value });

                shareStringPart.SharedStringTable.Append(item);

                shareStringPart.SharedStringTable.UniqueCount++;
            }

            shareStringPart.SharedStringTable.Count++;

            return index;
        }

        public static class Addressing
        {
            /// <summary>
            /// Zero-based, with a single prefix letter: 0 gives "A", 26 gives "AA" and 701 gives
            /// "ZZ".
            /// </summary>
            public static string ColumnName(int idx)
            {
                var count = Math.DivRem(idx, 26, out var rem);

                return (count != 0 ? $"{(char)(65 + count - 1)}" : "") + (char)(65 + rem);
            }

            /// <summary>
            /// Returns a one-based index by stepping from "A" and counting, so "C" gives 3 and "AA"
            /// gives 27. The match is exact, so the name must be upper-case letters, and the cost
            /// grows with the index.
            /// </summary>
            public static int GetColumnIndex(string columnName)
            {
                var index = 1;

                var columnPointer = "A";

                while (columnPointer != columnName)
                {
                    columnPointer = GetNextColumnName(columnPointer);

                    index += 1;
                }

                return index;
            }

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

            /// <summary>
            /// The column is the leading run of non-digits, and the row is parsed from the first
            /// digit on, so "AB12" gives "AB" and 12; an address without digits makes int.Parse
            /// throw.
            /// </summary>
            public static void SplitAddress(string cellReference, out string columnName, out int rowNum)
            {
                var digits = "0123456789";

                columnName = new string(cellReference.TakeWhile(c => !digits.Contains(c)).ToArray());
                rowNum = int.Parse(new string(cellReference.SkipWhile(c => !digits.Contains(c)).ToArray()));
            }

            public static string ExtractColumnName(string cellReference)
            {
                var digits = "0123456789";

                return new string(cellReference.TakeWhile(c => !digits.Contains(c)).ToArray());
            }

            public static int ExtractRowNumber(string cellReference)
            {
                var digits = "0123456789";

                return int.Parse(new string(cellReference.SkipWhile(c => !digits.Contains(c)).ToArray()));
            }
        }

        public static class Size
        {
            private static readonly double defaultColumnPixelWidth = 63.18;

            private static readonly int defaultRowPixelHeight = 20;

            // 96dpi = 96px/inch = 1px = 1/96inch = 0.75pt(point=1/72inch)

            public static int GetRowPixelHeight(Worksheet workSheet, int rowIndex)
            {
                // Rows are matched on their RowIndex attribute; a row that is absent or has no
                // Height gets the default of 20 px.
                var row = workSheet
                   .GetFirstChild<SheetData>()
                   .Elements<Row>()
                   .FirstOrDefault(r => r.RowIndex.Value == rowIndex);

                if (row == null)
                    return defaultRowPixelHeight;

                if (row.Height == null)
                    return defaultRowPixelHeight;

                // Height is in points, so 15 pt becomes 20 px.
                return (int)Math.Round((row.Height?.Value ?? 0) * (4d / 3), 0);
            }

            /// <summary>
            /// If the column already sits in a range with the same width, the guard stops the
            /// change, so nothing is split or saved; otherwise the width is set and marked custom.
            /// </summary>
            public static void SetColumnWidth(Worksheet workSheet, string columnAddress, double width)
            {
                ColumnHelper.AdjustColumnProperty(workSheet, columnAddress, c =>
                {
                    c.CustomWidth = true;

                    c.Width = width;
                }, c => c.Width != width);
            }

            /// <summary>
            /// The one-based index is matched against each range's Min and Max; without a match the
            /// default 63.18 rounds to 63, while width 10 gives 72.
            /// </summary>
            public static int GetColumnPixelWidth(Worksheet workSheet, int columnIndex)
            {
                var column = (workSheet.GetFirstChild<Columns>()?.Elements<Column>() ?? Array.Empty<Column>()).FirstOrDefault(cc => cc.Min.Value <= columnIndex && cc.Max.Value >= columnIndex);

                if (column == null)
                {
                    return (int)Math.Round(defaultColumnPixelWidth, 0);
                }

                return (int)Math.Round(column.Width.Value * 7.204257060990585, 0);
            }

            /// <summary>
            /// Converts the name to a one-based index and divides the stored width by 1.1 with
            /// rounding, so width 11 gives 10; a column without a range entry gives 8.
            /// </summary>
            public static int GetColumnSimbolsWidth(Worksheet workSheet, string currentColumn)
            {
                var columnIndex = Addressing.GetColumnIndex(currentColumn);

                var column = (workSheet.GetFirstChild<Columns>()?.Elements<Column>() ?? Array.Empty<Column>()).FirstOrDefault(cc => cc.Min.Value <= columnIndex && cc.Max.Value >= columnIndex);

                if (column == null)
                {
                    return 8;
                }

                return (int)Math.Round((double)(column.Width.Value) / 1.1, 0);
            }
        }
    }
}
