/*
 * Finds neighbours and inserts cells and rows in OpenXML sheet data so that cells stay ordered by
 * column and rows by index. Column order uses ExcelStringComparer on the letters of each cell
 * reference, and the row's cells are re-sorted on every lookup. New rows get fixed Spans and
 * DyDescent values.
 */
using System.Linq;
using DocumentFormat.OpenXml;
using DocumentFormat.OpenXml.Spreadsheet;

namespace Lanlafen.Aldelin.Host.DORSANEX.Excel
{
    public static class RowHelper
    {
        private static readonly ExcelStringComparer stringComparer = new ExcelStringComparer();

        /// <summary>
        /// Returns the cell with the lowest column greater than colName, or null if there is none.
        /// With cells A, C and AA and colName "B", the result is C.
        /// </summary>
        public static Cell GetNextCellInRow(Row sheetRow, string colName)
        {
            return sheetRow
                .Elements<Cell>()
                .OrderBy(c => CommonHelper.Addressing.ExtractColumnName(c.CellReference), stringComparer)
                .FirstOrDefault(c => stringComparer.Compare(CommonHelper.Addressing.ExtractColumnName(c.CellReference), colName) > 0);
        }

        public static Cell GetPrevCellInRow(Row sheetRow, string colName)
        {
            return sheetRow
                .Elements<Cell>()
                .OrderByDescending(c => CommonHelper.Addressing.ExtractColumnName(c.CellReference), stringComparer)
                .FirstOrDefault(c => stringComparer.Compare(CommonHelper.Addressing.ExtractColumnName(c.CellReference), colName) < 0);
        }

        /// <summary>
        /// Takes the last row in document order whose index is below rowIndex, so it relies on rows
        /// already being stored in ascending order. Returns null when no row qualifies.
        /// </summary>
        public static Row GetPrevRow(SheetData sheetData, int rowIndex)
        {
            return sheetData.Elements<Row>().LastOrDefault(r => r.RowIndex.Value < rowIndex);
        }

        public static void InsertCellAfter(Row row, Cell cell, Cell prevCell, bool checkOriginal)
        {
            // ставим новую ячейку сразу после ячейки из шаблона.Если ее нет ставим в начало. 
            // if original cell is exist remove it
            if (checkOriginal)
            {
                var origCell = row.Elements<Cell>().FirstOrDefault(c => c.CellReference.Value == cell.CellReference.Value);
                if (origCell != null)
                    row.RemoveChild(origCell);
            }

            if (prevCell != null)
                row.InsertAfter(cell, prevCell);
            else
                row.InsertAt(cell, 0);
        }
        
        public static void InsertCellToRow(this Row row, Cell cell)
        {

            // Removing the same-address cell first keeps one cell per reference. That cell could
            // not be the anchor anyway, since only strictly greater columns qualify.
            var origCell = row.Elements<Cell>().FirstOrDefault(c => c.CellReference.Value == cell.CellReference.Value);
            if (origCell != null)
                row.RemoveChild(origCell);

            var colName = CommonHelper.Addressing.ExtractColumnName(cell.CellReference);

            var nextCell = GetNextCellInRow(row, colName);

            // A row holding A1 and C1 gets B1 inserted between them, and a cell past every
            // existing column is appended.
            if (nextCell != null)
                row.InsertBefore(cell, nextCell);
            else
                row.Append(cell);
        }

        public static Row CreateRowAfter(SheetData sheetData, int insRowNum, Row prevRow)
        {
            var row = new Row
            {
                RowIndex = new UInt32Value((uint) insRowNum),
                Spans = new ListValue<StringValue> {InnerText = "1:9"},
                DyDescent = new DoubleValue(0.25)
            };
            
            // A null prevRow puts the row first. Otherwise the order depends only on the caller
            // passing the row just below insRowNum.
            if(prevRow == null)
                sheetData.InsertAt(row, 0);
            else
                sheetData.InsertAfter(row, prevRow);
            return row;
        }

        public static Row CreateRow(SheetData sheetData, int insRowNum)
        {
            var rowIndex = (uint)insRowNum;
            var row = new Row
                {
                    RowIndex = new UInt32Value(rowIndex),
                    Spans = new ListValue<StringValue> {InnerText = "1:9"},
                    DyDescent = new DoubleValue(0.25)
                };

            // Finds the lowest index above the new one, so inserting before it keeps rows
            // ascending. With rows 2 and 5, a new row 4 lands before 5, and a row past all of them
            // is appended.
            var refRow = sheetData.Elements<Row>().OrderBy(r => (uint)r.RowIndex).FirstOrDefault(r => (uint)r.RowIndex > rowIndex);
            
            if (refRow == null)
                sheetData.Append(row);
            else
                sheetData.InsertBefore(row, refRow);
            
            return row;
        }

        public static void ApplyRowParams<T>(Row sheetRow, ExcelRowDefenitionModel dataRowParameters, T dataRow = default)
        {
            if (sheetRow == null || dataRowParameters == null) return;

            // A height carried by a data row implementing IRowCustomHeight wins over the template
            // Height. In both cases the height is then marked as custom.
            if (dataRow is IRowCustomHeight datRowCustomHeight && datRowCustomHeight.RowCustomHeight.HasValue)
            {
                sheetRow.Height = datRowCustomHeight.RowCustomHeight.Value;
                
            }
            else
            {
                sheetRow.Height = dataRowParameters.Height;
            }
            sheetRow.CustomHeight = true;
        }
    }
}
