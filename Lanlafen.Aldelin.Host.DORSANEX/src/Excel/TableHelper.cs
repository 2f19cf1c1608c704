/*
 * Creates or updates a named Excel table on one sheet of an open spreadsheet document through the
 * Open XML SDK. CreateTable finds the table part by name or id or adds one, gives a new table a
 * workbook-wide unique id found by walking every part with GetAllParts, and links it from the
 * worksheet's table list. It then rebuilds the column list in definition order, reusing same-named
 * columns, and writes the header cells and widths.
 */
using System.Collections.Generic;
using System.Linq;
using DocumentFormat.OpenXml;
using DocumentFormat.OpenXml.Packaging;
using DocumentFormat.OpenXml.Spreadsheet;

namespace Lanlafen.Aldelin.Host.DORSANEX.Excel
{
	/// <summary>
	/// Методы для работы с таблицами
	/// </summary>
	public static class TableHelper
	{
		#region HELPER METHODS

		/// <summary>
		/// Получить все части excel файла
		/// </summary>
		/// <param name="part"> Часть excel файла </param>
		/// <returns> Все части excel файла </returns>
		private static IEnumerable<OpenXmlPart> GetAllParts(OpenXmlPart part)
		{
			// Collects every descendant of the part: its direct children plus, recursively, their
			// children. Union drops repeats, so a part reachable along several relationships is
			// returned once.
			return part.Parts.Select(prt => prt.OpenXmlPart).Union(part.Parts.SelectMany(prt => GetAllParts(prt.OpenXmlPart)));
		}

		#endregion
		#region METHODS

		/// <summary>
		/// Создать таблицу на листе excel файла
		/// </summary>
		/// <typeparam name="T"> Тип данных </typeparam>
		/// <param name="document"> Excel файл </param>
		/// <param name="sheetName"> Название листа excel файла </param>
		/// <param name="tableDefenition"> Шаблон таблицы </param>
		public static TableDefinitionPart CreateTable<T>(SpreadsheetDocument document, string sheetName, ExcelTableDefenitionModel<T> tableDefenition) where T: class
        {
            var sheet = SheetHelper.GetSheetByName(document, sheetName);
            var workSheetPart = sheet.WorksheetPart;
            var workSheet = workSheetPart.Worksheet;
            var sheetData = SheetHelper.GetSheetData(workSheet);
            // This relationship id serves both the added part and the TablePart written below, so
            // the worksheet link points at that part; it goes unused when an existing part is
            // found.
            var rId = CommonHelper.GetNew_rId(document, sheetName);
            // Matching by name or by id text lets a second call with the same table name update
            // the existing table instead of adding another.
            var tableDefPart = workSheetPart.TableDefinitionParts.FirstOrDefault(t => t.Table.Name == tableDefenition.TableName || t.Table.Id?.InnerText == tableDefenition.TableName);
            if (tableDefPart == null)
            {
                tableDefPart = workSheetPart.AddNewPart<TableDefinitionPart>(rId);
            }

            var columnDefenitions = tableDefenition.Columns.ToArray();

            int tableStartRowNum = tableDefenition.StartRow;

            // Column letters are ordered by length first and then as strings, so "B" sorts before
            // "AA" and the range spans the first to the last column.
            var columnAddressFrom = columnDefenitions.OrderBy(c => c.ColumnAddress.Length).ThenBy(c => c.ColumnAddress).First().ColumnAddress;
            var columnAddressTo = columnDefenitions.OrderBy(c => c.ColumnAddress.Length).ThenBy(c => c.ColumnAddress).Last().ColumnAddress;

            // The range covers the header row and one row below it, e.g. columns A to D with
            // StartRow 3 give "A3:D4"; the same text serves as the filter range.
            var table_reference = $"{columnAddressFrom}{tableStartRowNum}:{columnAddressTo}{tableStartRowNum + 1}";

            if (tableDefPart.Table == null)
            {
                // The new id is the highest id of any table in the document plus one, or 1 when
                // there is none, e.g. existing ids 1 and 4 give 5.
                uint newTableId = (uint) (document.Parts.SelectMany(prt => GetAllParts(prt.OpenXmlPart))
                    .Where(p => (p as TableDefinitionPart)?.Table != null)
                    .Select(td => ((TableDefinitionPart) td).Table.Id.Value).DefaultIfEmpty(0U).Max() + 1);

                var table = new Table
                {
                    Id = newTableId,
                    Name = tableDefenition.TableName,
                    DisplayName = tableDefenition.TableName,
                    Reference = table_reference,
                    TotalsRowShown = false
                };
                table.Append(new AutoFilter() {Reference = table_reference});
                table.Append(new TableColumns());

                var tableStyleInfo = new TableStyleInfo
                {
                    Name = "TableStyleMedium2",
                    ShowFirstColumn = false,
                    ShowLastColumn = false,
                    ShowRowStripes = true,
                    ShowColumnStripes = false
                };

                table.Append(tableStyleInfo);
                tableDefPart.Table = table;

                // The worksheet lists its tables in one TableParts element, created with a zero
                // count when missing; the count rises by one for each link added.
                var tableParts = workSheet.Elements<TableParts>().FirstOrDefault();
                if (tableParts == null)
                {
                    tableParts = new TableParts
                    {
                        Count = 0U
                    };
                    workSheet.Append(tableParts);
                }

                var tablePart = new TablePart {Id = rId};
                tableParts.Append(tablePart);
                tableParts.Count++;
            }

            // Existing columns are copied out before the list is cleared, so same-named columns
            // keep attributes such as the data format id; clearing detaches them so they can be
            // appended again.
            var tableColumns = tableDefPart.Table.TableColumns.Elements<TableColumn>().ToArray();
            tableDefPart.Table.TableColumns.RemoveAllChildren();
            tableDefPart.Table.TableColumns.Count = (uint) tableDefenition.Columns.Count;

            // Ids are renumbered from 1 in definition order; columns absent from the definition
            // are dropped.
            uint columnIndex = 1;

            // Header cells go into the row at StartRow, which is created when the sheet data has
            // none.
            var firstRow = sheetData.Elements<Row>().FirstOrDefault(r => (uint) r.RowIndex == tableStartRowNum);
            if (firstRow == null)
            {
                firstRow = RowHelper.CreateRow(sheetData, tableStartRowNum);
            }

            foreach (var columnDef in tableDefenition.Columns)
            {
                var existTableColumn = tableColumns.FirstOrDefault(c => (string) c.Name == columnDef.ColumnName);
                if (existTableColumn != null)
                {
                    existTableColumn.Id = columnIndex++;
                    tableDefPart.Table.TableColumns.Append(existTableColumn);

                    var differentialFormats = document.WorkbookPart.WorkbookStylesPart.Stylesheet.DifferentialFormats;
                    if (differentialFormats != null && existTableColumn.DataFormatId != null)
                    {
                        // DataFormatId is used as a zero-based position in the stylesheet's
                        // differential formats; a position past the end yields no format and
                        // nothing is copied.
                        var format =differentialFormats.Elements<DifferentialFormat>()
                            .Skip((int) existTableColumn.DataFormatId.Value)
                            .FirstOrDefault();



                        // A format already set in the definition wins; only an empty one is filled
                        // from the existing number format code. The definition object itself is
                        // changed, so the caller sees these values afterwards.
                        if (string.IsNullOrWhiteSpace(columnDef.Format) && existTableColumn.DataFormatId != null && format != null && format.NumberingFormat != null && format.NumberingFormat.FormatCode != null)
                        {
                            columnDef.Format = format.NumberingFormat.FormatCode;
                        }

                        if (format != null && format.Alignment != null && format.Alignment.WrapText != null)
                        {
                            columnDef.WrapText = format.Alignment.WrapText;
                        }
                    }
                }
                else
                {
                    tableDefPart.Table.TableColumns.Append(new TableColumn
                    {
                        Id = columnIndex++,
                        Name = columnDef.ColumnName
                    });
                }

                // Each column's name becomes its header cell, e.g. address "B" with StartRow 3
                // writes into B3.
                string cellAddress = $"{columnDef.ColumnAddress}{tableStartRowNum}";
                var cell = CellHelper.CreateCell(document, workSheet, cellAddress, columnDef.ColumnName);
                RowHelper.InsertCellToRow(firstRow, cell);

                if (columnDef.Width != double.NaN && columnDef.Width > 0)
                {
                    CommonHelper.Size.SetColumnWidth(workSheet, columnDef.ColumnAddress, columnDef.Width);
                }
            }

            document.WorkbookPart.RootElement?.Save();

            return tableDefPart;
        }
		#endregion
	}
}
