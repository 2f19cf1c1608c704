/*
 * Builds three parts of an Excel package with the Open XML SDK: the definition of a table named
 * staffProduction, the printer settings part, and the calculation chain. The table spans A1:P6
 * with sixteen columns, and its eleventh column holds a per-row formula that subtracts start time
 * from end time. The calculation chain lists K2 through K6 on sheet 1, which are the five data
 * cells of that formula column under header row 1. Each method fills only the part passed to it,
 * and the printer method reads its bytes from spreadsheetPrinterSettingsPart1Data.
 */
using DocumentFormat.OpenXml;
using DocumentFormat.OpenXml.Packaging;
using DocumentFormat.OpenXml.Spreadsheet;

namespace Lanlafen.Aldelin.Host.DORSANEX.Knowledge.GARRENOR.ExcelReportTemplates
{
    public partial class GARRENOR_TK_EquipmentStateByOperatorTableTemplate: BaseExcelReportGenerator
    {
        // Generates content of tableDefinitionPart1.
        private void GenerateTableDefinitionPart1Content(TableDefinitionPart tableDefinitionPart1)
        {
            // A1:P6 covers sixteen columns (A to P), matching Count and the sixteen appended
            // columns, with row 1 as header and rows 2 to 6 as data. Changing the column or row
            // count means updating this reference, the AutoFilter reference, Count and the
            // calculation chain together.
            Table table1 = new Table(){ Id = (UInt32Value)1U, Name = (StringValue)"staffProduction", DisplayName = (StringValue)"staffProduction", Reference = (StringValue)"A1:P6", TotalsRowShown = (BooleanValue)false, HeaderRowCellStyle = (StringValue)"Обычный 2", DataCellStyle = (StringValue)"Обычный 2" };
            // Uses the same range as the table so the filter buttons sit on the header row.
            AutoFilter autoFilter1 = new AutoFilter(){ Reference = (StringValue)"A1:P6" };

            TableColumns tableColumns1 = new TableColumns(){ Count = (UInt32Value)16U };
            TableColumn tableColumn1 = new TableColumn(){ Id = (UInt32Value)1U, Name = (StringValue)"ТИП_ЗАПИСИ", DataCellStyle = (StringValue)"Обычный 2" };
            TableColumn tableColumn2 = new TableColumn(){ Id = (UInt32Value)2U, Name = (StringValue)"ДАТА_ПРОИЗВОДСТВА", DataFormatId = (UInt32Value)3U, DataCellStyle = (StringValue)"Обычный 2" };
            TableColumn tableColumn3 = new TableColumn(){ Id = (UInt32Value)3U, Name = (StringValue)"НОМЕР_СМЕНЫ", DataCellStyle = (StringValue)"Обычный 2" };
            TableColumn tableColumn4 = new TableColumn(){ Id = (UInt32Value)4U, Name = (StringValue)"КОД_СТАНКА", DataCellStyle = (StringValue)"Обычный 2" };
            // Ids only need to be unique within the table. A column's position comes from append
            // order, not from its Id, so 15, 14 and 16 here do not reorder anything.
            TableColumn tableColumn5 = new TableColumn(){ Id = (UInt32Value)15U, Name = (StringValue)"ИНВ_НОМЕР", DataCellStyle = (StringValue)"Обычный 2" };
            TableColumn tableColumn6 = new TableColumn(){ Id = (UInt32Value)14U, Name = (StringValue)"ОПИСАНИЕ", DataCellStyle = (StringValue)"Обычный 2" };
            TableColumn tableColumn7 = new TableColumn(){ Id = (UInt32Value)5U, Name = (StringValue)"ОПЕРАТОР", DataCellStyle = (StringValue)"Обычный 2" };
            TableColumn tableColumn8 = new TableColumn(){ Id = (UInt32Value)6U, Name = (StringValue)"ТАБЕЛЬНЫЙ_НОМЕР", DataCellStyle = (StringValue)"Обычный 2" };
            // DataFormatId is an index into the workbook's differential formats, so values 2, 1
            // and 0 depend on the stylesheet's entries.
            TableColumn tableColumn9 = new TableColumn(){ Id = (UInt32Value)7U, Name = (StringValue)"ВРЕМЯ_СТАРТ", DataFormatId = (UInt32Value)2U, DataCellStyle = (StringValue)"Обычный 2" };
            TableColumn tableColumn10 = new TableColumn(){ Id = (UInt32Value)8U, Name = (StringValue)"ВРЕМЯ_КОНЕЦ", DataFormatId = (UInt32Value)1U, DataCellStyle = (StringValue)"Обычный 2" };
            TableColumn tableColumn11 = new TableColumn(){ Id = (UInt32Value)9U, Name = (StringValue)"ВРЕМЯ_ДЛИТЕЛЬНОСТЬ", DataFormatId = (UInt32Value)0U, DataCellStyle = (StringValue)"Обычный 2" };

            CalculatedColumnFormula calculatedColumnFormula1 = new CalculatedColumnFormula();
            // [#This Row] resolves on each row separately. For an end of 0.5 (12:00) and a start
            // of 0.375 (9:00), the row gets 0.125, which is three hours as an Excel time fraction.
            calculatedColumnFormula1.Text = "(staffProduction[[#This Row],[ВРЕМЯ_КОНЕЦ]]-staffProduction[[#This Row],[ВРЕМЯ_СТАРТ]])";

            tableColumn11.Append(calculatedColumnFormula1);
            TableColumn tableColumn12 = new TableColumn(){ Id = (UInt32Value)10U, Name = (StringValue)"КОЛИЧЕСТВО_ВЫПУСКА", DataCellStyle = (StringValue)"Обычный 2" };
            TableColumn tableColumn13 = new TableColumn(){ Id = (UInt32Value)11U, Name = (StringValue)"НОМЕНКЛАТУРА_ДТХ", DataCellStyle = (StringValue)"Обычный 2" };
            TableColumn tableColumn14 = new TableColumn(){ Id = (UInt32Value)12U, Name = (StringValue)"НОМЕНКЛАТУРА_1С", DataCellStyle = (StringValue)"Обычный 2" };
            TableColumn tableColumn15 = new TableColumn(){ Id = (UInt32Value)16U, Name = (StringValue)"НОМЕНКЛАТУРА_НАИМЕНОВАНИЕ", DataCellStyle = (StringValue)"Обычный 2" };
            TableColumn tableColumn16 = new TableColumn(){ Id = (UInt32Value)13U, Name = (StringValue)"ПРИЧИНА_ПРОСТОЯ", DataCellStyle = (StringValue)"Обычный 2" };

            // Append order sets the column letters A to P. tableColumn11 is appended eleventh and
            // lands in column K, which is the column the calculation chain refers to.
            tableColumns1.Append(tableColumn1);
            tableColumns1.Append(tableColumn2);
            tableColumns1.Append(tableColumn3);
            tableColumns1.Append(tableColumn4);
            tableColumns1.Append(tableColumn5);
            tableColumns1.Append(tableColumn6);
            tableColumns1.Append(tableColumn7);
            tableColumns1.Append(tableColumn8);
            tableColumns1.Append(tableColumn9);
            tableColumns1.Append(tableColumn10);
            tableColumns1.Append(tableColumn11);
            tableColumns1.Append(tableColumn12);
            tableColumns1.Append(tableColumn13);
            tableColumns1.Append(tableColumn14);
            tableColumns1.Append(tableColumn15);
            tableColumns1.Append(tableColumn16);
            // Built-in table style with banded rows and no emphasis on the first or last column.
            TableStyleInfo tableStyleInfo1 = new TableStyleInfo(){ Name = (StringValue)"TableStyleMedium2", ShowFirstColumn = (BooleanValue)false, ShowLastColumn = (BooleanValue)false, ShowRowStripes = (BooleanValue)true, ShowColumnStripes = (BooleanValue)false };

            // The schema fixes the order of these children: autoFilter first, then tableColumns,
            // then tableStyleInfo.
            table1.Append(autoFilter1);
            table1.Append(tableColumns1);
            table1.Append(tableStyleInfo1);
            tableDefinitionPart1.Table = table1;
        }
    
        // Generates content of spreadsheetPrinterSettingsPart1.
        private void GenerateSpreadsheetPrinterSettingsPart1Content(SpreadsheetPrinterSettingsPart spreadsheetPrinterSettingsPart1)
        {
            // FeedData copies the stream's contents into the part, and the stream is closed once
            // the copy is done.
            System.IO.Stream data = GetBinaryDataStream(spreadsheetPrinterSettingsPart1Data);
            spreadsheetPrinterSettingsPart1.FeedData(data);
            data.Close();
        }

        // Generates content of calculationChainPart1.
        private void GenerateCalculationChainPart1Content(CalculationChainPart calculationChainPart1)
        {
            CalculationChain calculationChain1 = new CalculationChain();
            // NewLevel starts a dependency level at K2. The five entries are the formula cells K2
            // to K6, one per data row, so adding table rows means adding matching entries here.
            CalculationCell calculationCell1 = new CalculationCell(){ CellReference = (StringValue)"K2", SheetId = (Int32Value)1, NewLevel = (BooleanValue)true };
            CalculationCell calculationCell2 = new CalculationCell(){ CellReference = (StringValue)"K3", SheetId = (Int32Value)1 };
            CalculationCell calculationCell3 = new CalculationCell(){ CellReference = (StringValue)"K4", SheetId = (Int32Value)1 };
            CalculationCell calculationCell4 = new CalculationCell(){ CellReference = (StringValue)"K5", SheetId = (Int32Value)1 };
            CalculationCell calculationCell5 = new CalculationCell(){ CellReference = (StringValue)"K6", SheetId = (Int32Value)1 };

            calculationChain1.Append(calculationCell1);
            calculationChain1.Append(calculationCell2);
            calculationChain1.Append(calculationCell3);
            calculationChain1.Append(calculationCell4);
            calculationChain1.Append(calculationCell5);

            // Assigning the root element here is what gives the part its content.
            calculationChainPart1.CalculationChain = calculationChain1;
        }
    }
}
