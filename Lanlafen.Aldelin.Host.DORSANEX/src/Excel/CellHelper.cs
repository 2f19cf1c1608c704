/*
 * Merges, creates and clears cells in OpenXML spreadsheets. The merge overloads narrow a document
 * and sheet name down to a Worksheet, then add a MergeCell entry to the sheet's MergeCells
 * container, creating that container if it is absent. CreateCell picks the cell's content and data
 * type from the runtime type of the value. Strings starting with "=" become formulas registered in
 * the calculation chain, other strings go to the shared string table, and dates and durations get
 * a default number format. ClearCellsRange walks a range row by row and column by column, removing
 * cells and dropping rows left empty.
 */
using System;
using System.Linq;
using DocumentFormat.OpenXml;
using DocumentFormat.OpenXml.Packaging;
using DocumentFormat.OpenXml.Spreadsheet;

namespace Lanlafen.Aldelin.Host.DORSANEX.Excel
{
    /// <summary>
    /// Defines common operation with Excel cells
    /// </summary>
    public static class CellHelper
    {
        /// <summary>
        /// Merges a range of cells on excel spreadsheet document.
        /// </summary>
        /// <param name="document"><see cref="SpreadsheetDocument"/>.</param>
        /// <param name="sheetName">Excel sheet name.</param>
        /// <param name="cellRange">Range of cells to combine.</param>
        public static void MergeCells(SpreadsheetDocument document, string sheetName, CellsRange cellRange)
        {
            MergeCells(document, sheetName, cellRange.Reference);
        }

        /// <summary>
        /// Merges a range of cells on excel spreadsheet document.
        /// </summary>
        /// <param name="document"><see cref="SpreadsheetDocument"/>.</param>
        /// <param name="sheetName">Excel sheet name.</param>
        /// <param name="cellRange">Range of cells to combine.</param>
        public static void MergeCells(SpreadsheetDocument document, string sheetName, string cellRange)
        {
            MergeCells(SheetHelper.GetSheetByName(document, sheetName), cellRange);
        }

        /// <summary>
        /// Merges a range of cells on excel worksheet.
        /// </summary>
        /// <param name="sheet"><see cref="Worksheet"/>.</param>
        /// <param name="cellRange">Range of cells to combine.</param>
        public static void MergeCells(Worksheet sheet, string cellRange)
        {
            // Reuses the first existing container, so repeated merges on one sheet collect their
            // entries in a single MergeCells element.
            var mergeCells = sheet.Elements<MergeCells>().FirstOrDefault();

            if (mergeCells == null)
            {
                mergeCells = new MergeCells();
                // The worksheet schema fixes the order of child elements, so a new container is
                // placed before any pageMargins or tableParts element rather than simply appended.
                sheet.AppendBeforeNames(mergeCells, "pageMargins", "tableParts");
            }

            // Each call adds a new entry, and nothing here checks the range against existing
            // merges.
            var mergeCell = new MergeCell { Reference = cellRange };
            mergeCells.Append(mergeCell);
        }

        /// <summary>
        /// Create a cell by address, value and cached value. 
        /// </summary>
        /// <param name="document"><see cref="SpreadsheetDocument"/>.</param>
        /// <param name="workSheet"><see cref="Worksheet"/>.</param>
        /// <param name="cellAddress">Cell address.</param>
        /// <param name="value">Cell value.</param>
        /// <param name="cachedValue">Cached value.</param>
        /// <param name="style">Value style.</param>
        /// <returns>Created cell.</returns>
        public static Cell CreateCell(SpreadsheetDocument document, Worksheet workSheet, string cellAddress, object value, object cachedValue = null, ExcelCellStyleDefinitionModel style = null)
        {
            // Starts from the style's format, may be replaced by a type default below, and is
            // later written back into the style.
            string numberFormat = style?.Format;
            OpenXmlElement cellValue = null;
            Cell cell;
            var stringvalue = CommonHelper.FormatValue(value);

            if (value is string)
            {
                // A leading "=" marks a formula, so "=SUM(A1:A3)" is stored as formula text
                // "SUM(A1:A3)" with no CellValue element.
                if (stringvalue.StartsWith("="))
                {
                    cell = new Cell { CellReference = cellAddress };

                    // cachedValue only decides whether the result is typed as text and is never
                    // written into the cell.
                    if (cachedValue != null && cachedValue is string)
                        cell.DataType = CellValues.String;

                    cellValue = new CellFormula { Text = stringvalue.Substring(1) };

                    // Records the formula cell in the calculation chain.
                    CalcChainHelper.AddCellToCalcChain(document, workSheet, cellAddress);
                }
                else
                {
                    // The text is stored once in the shared string table, and the cell keeps only
                    // its index, so index 5 is written as CellValue "5".
                    var sharedStringIndex = CommonHelper.GetSharedStringIndex(document, stringvalue);

                    cell = new Cell
                    {
                        CellReference = cellAddress,
                        DataType = CellValues.SharedString
                    };
                    cellValue = new CellValue { Text = sharedStringIndex.ToString() };
                }
            }
            else if (value is Double)
            {
                // Doubles get no DataType, which leaves the cell numeric, and they keep the
                // formatted text.
                cell = new Cell { CellReference = cellAddress };
                cellValue = new CellValue { Text = stringvalue };
            }
            else if (value is DateTime || value is DateTime?)
            {
                cell = new Cell { CellReference = cellAddress };

                // The default date format applies only when the style supplies no format of its
                // own.
                if (string.IsNullOrWhiteSpace(numberFormat))
                    numberFormat = CommonHelper.DefaultFormats.DateTime;

                // The value is non-null here, so the stored text comes from CommonHelper.RawValue
                // unless the default format itself is null.
                cellValue = new CellValue
                {
                    Text = value == null || null == numberFormat
                        ? stringvalue
                        : CommonHelper.RawValue(value)
                };
            }
            else if (value is TimeSpan || value is TimeSpan?)
            {
                cell = new Cell { CellReference = cellAddress };

                // The same default-format rule as for dates, using the TimeSpan default.
                if (string.IsNullOrWhiteSpace(numberFormat))
                    numberFormat = CommonHelper.DefaultFormats.TimeSpan;

                cellValue = new CellValue
                {
                    Text = value == null || null == numberFormat
                        ? stringvalue
                        : CommonHelper.RawValue(value)
                };
            }
            else if (value is DateTimeOffset || value is DateTimeOffset?)
            {
                cell = new Cell { CellReference = cellAddress };

                // The same default-format rule, using the DateTimeOffset default.
                if (string.IsNullOrWhiteSpace(numberFormat))
                    numberFormat = CommonHelper.DefaultFormats.DateTimeOffset;

                cellValue = new CellValue
                {
                    Text = value == null || null == numberFormat
                        ? stringvalue
                        : CommonHelper.RawValue(value)
                };
            }
            else if (value == null)
            {
                // A null value produces an empty cell that carries only its address, and it can
                // still receive a style below.
                cell = new Cell { CellReference = cellAddress };
            }
            else
            {
                // Any other type, such as int or decimal, is stored as its formatted text with no
                // data type.
                cell = new Cell { CellReference = cellAddress };
                cellValue = new CellValue { Text = stringvalue };
            }

            if (cellValue != null)
                cell.Append(cellValue);

            // The caller's style object is changed so that its lookup includes the resolved
            // format, for example a DateTime default when the style had none.
            if (style != null)
            {
                style.Format = numberFormat;
                cell.StyleIndex = StyleHelper.GetCellStyleIndex(document, style);
            }
            else if (!string.IsNullOrWhiteSpace(numberFormat))
            {
                // Without a style, a format alone still selects a style index, so an unstyled
                // DateTime gets the default date format.
                cell.StyleIndex = StyleHelper.GetCellStyleIndex(document, numberFormat);
            }

            // The cell is not attached to any row, so the caller must insert it into the sheet
            // data.
            return cell;
        }

        /// <summary>
        /// Clears a range of cells on excel worksheet.
        /// </summary>
        /// <param name="workSheet"><see cref="Worksheet"/>.</param>
        /// <param name="cellRangeReference">Range of cells to clear.</param>
        public static void ClearCellsRange(Worksheet workSheet, string cellRangeReference)
        {
            var cellRange = new CellsRange(cellRangeReference);
            CellHelper.ClearCellsRange(workSheet, cellRange);
        }

        /// <summary>
        /// Clears a range of cells on excel worksheet.
        /// </summary>
        /// <param name="workSheet"><see cref="Worksheet"/>.</param>
        /// <param name="cellRange">Range of cells to clear.</param>
        public static void ClearCellsRange(Worksheet workSheet, CellsRange cellRange)
        {
            SheetData sheetData = workSheet.GetSheetData();

            // Both row bounds are inclusive.
            for (int clearRowNum = cellRange.StartRow; clearRowNum <= cellRange.EndRow; clearRowNum++)
            {
                // Rows are found by RowIndex, and rows absent from the sheet data are skipped.
                Row row = sheetData.Elements<Row>()
                    .FirstOrDefault(r => r.RowIndex == clearRowNum);

                if (row != null)
                {
                    // The column name advances with GetNextColumnName until ExcelStringComparer
                    // ranks it past EndColumn.
                    for (string clearColName = cellRange.StartColumn;
                        ExcelStringComparer.Instance.Compare(clearColName, cellRange.EndColumn) <= 0;
                        clearColName = CommonHelper.Addressing.GetNextColumnName(clearColName))
                    {
                        // Builds an address such as "C7" to match the cell's stored reference
                        // exactly.
                        string cellAddress = string.Format("{0}{1}", clearColName, clearRowNum);

                        Cell cell = row.Elements<Cell>()
                            .FirstOrDefault(c => c.CellReference.Value == cellAddress);

                        if (cell != null)
                        {
                            row.RemoveChild<Cell>(cell);
                        }
                    }

                    // Rows that lose all their cells are removed, so the range leaves no empty Row
                    // elements.
                    if (!row.HasChildren)
                    {
                        sheetData.RemoveChild<Row>(row);
                    }
                }
            }
        }
    }
}
