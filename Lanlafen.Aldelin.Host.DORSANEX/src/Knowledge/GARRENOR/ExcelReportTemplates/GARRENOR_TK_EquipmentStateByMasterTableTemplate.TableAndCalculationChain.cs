/*
 * Builds three parts of an Excel package: a table named staffProduction over A1:P6, a
 * printer-settings part filled from stored bytes, and a calculation chain. The table's eleventh
 * column, K, is a calculated column that subtracts the start time from the end time in each row.
 * The calculation chain lists K2 through K6, which are exactly the five data rows of that column.
 * If the table range or the position of the duration column changes, the chain entries must change
 * with it. Each method fills the part object passed to it and sets nothing else.
 */
using System.Linq;
using DORSANEX.Adapter.Contracts;
using DORSANEX.Adapter.Dto;
using DORSANEX.Core.Contracts;
using DORSANEX.Core.DO;
using DocumentFormat.OpenXml;
using DocumentFormat.OpenXml.ExtendedProperties;
using DocumentFormat.OpenXml.Office2010.ExcelAc;
using DocumentFormat.OpenXml.Packaging;
using DocumentFormat.OpenXml.Spreadsheet;
using Microsoft.Extensions.Localization;
using Lanlafen.DORSANEX.Host.Contracts;
using Lanlafen.Orm;
using D = DocumentFormat.OpenXml.Drawing;
using X14 = DocumentFormat.OpenXml.Office2010.Excel;

namespace Lanlafen.Aldelin.Host.DORSANEX.Knowledge.GARRENOR.ExcelReportTemplates
{
    public partial class GARRENOR_TK_EquipmentStateByMasterTableTemplate : BaseExcelReportGenerator
    {
        // Generates content of tableDefinitionPart1.
        private void GenerateTableDefinitionPart1Content(TableDefinitionPart tableDefinitionPart1)
        {
            Table table1 = new Table() { Id = (UInt32Value)1U, Name = (StringValue)"staffProduction", DisplayName = (StringValue)"staffProduction", Reference = (StringValue)"A1:P6", TotalsRowShown = (BooleanValue)false, HeaderRowCellStyle = (StringValue)"Обычный 2", DataCellStyle = (StringValue)"Обычный 2" };

            // The filter range matches the table Reference, so the two should be changed together.
            AutoFilter autoFilter1 = new AutoFilter() { Reference = (StringValue)"A1:P6" };

            // Count must equal the number of columns appended below, which is 16.
            TableColumns tableColumns1 = new TableColumns() { Count = (UInt32Value)16U };
            TableColumn tableColumn1 = new TableColumn() { Id = (UInt32Value)1U, Name = (StringValue)"ТИП_ЗАПИСИ", DataCellStyle = (StringValue)"Обычный 2" };
            // DataFormatId is an index into the stylesheet's differential formats, used here for
            // the date and time columns.
            TableColumn tableColumn2 = new TableColumn() { Id = (UInt32Value)2U, Name = (StringValue)"ДАТА_ПРОИЗВОДСТВА", DataFormatId = (UInt32Value)3U, DataCellStyle = (StringValue)"Обычный 2" };
            TableColumn tableColumn3 = new TableColumn() { Id = (UInt32Value)3U, Name = (StringValue)"НОМЕР_СМЕНЫ", DataCellStyle = (StringValue)"Обычный 2" };
            TableColumn tableColumn4 = new TableColumn() { Id = (UInt32Value)4U, Name = (StringValue)"КОД_СТАНКА", DataCellStyle = (StringValue)"Обычный 2" };
            // Ids only need to be unique within the table. Column position follows the order of
            // the Append calls, so Id 15 sits fifth, in column E.
            TableColumn tableColumn5 = new TableColumn() { Id = (UInt32Value)15U, Name = (StringValue)"ИНВ_НОМЕР", DataCellStyle = (StringValue)"Обычный 2" };
            TableColumn tableColumn6 = new TableColumn() { Id = (UInt32Value)14U, Name = (StringValue)"ОПИСАНИЕ", DataCellStyle = (StringValue)"Обычный 2" };
            TableColumn tableColumn7 = new TableColumn() { Id = (UInt32Value)5U, Name = (StringValue)"ОПЕРАТОР", DataCellStyle = (StringValue)"Обычный 2" };
            TableColumn tableColumn8 = new TableColumn() { Id = (UInt32Value)6U, Name = (StringValue)"ТАБЕЛЬНЫЙ_НОМЕР", DataCellStyle = (StringValue)"Обычный 2" };
            TableColumn tableColumn9 = new TableColumn() { Id = (UInt32Value)7U, Name = (StringValue)"ВРЕМЯ_СТАРТ", DataFormatId = (UInt32Value)2U, DataCellStyle = (StringValue)"Обычный 2" };
            TableColumn tableColumn10 = new TableColumn() { Id = (UInt32Value)8U, Name = (StringValue)"ВРЕМЯ_КОНЕЦ", DataFormatId = (UInt32Value)1U, DataCellStyle = (StringValue)"Обычный 2" };

            // This is the eleventh column appended, so it lands in column K, the same cells that
            // the calculation chain lists.
            TableColumn tableColumn11 = new TableColumn() { Id = (UInt32Value)9U, Name = (StringValue)"ВРЕМЯ_ДЛИТЕЛЬНОСТЬ", DataFormatId = (UInt32Value)0U, DataCellStyle = (StringValue)"Обычный 2" };

            CalculatedColumnFormula calculatedColumnFormula1 = new CalculatedColumnFormula();
            // Times are fractions of a day. For example, a start of 0.25 (06:00) and an end of 0.5
            // (12:00) give 0.25, which is six hours.
            calculatedColumnFormula1.Text = "(staffProduction[[#This Row],[ВРЕМЯ_КОНЕЦ]]-staffProduction[[#This Row],[ВРЕМЯ_СТАРТ]])";

            // Attaching the formula to the column definition makes Excel treat it as a calculated
            // column, so new table rows get the formula too.
            tableColumn11.Append(calculatedColumnFormula1);
            TableColumn tableColumn12 = new TableColumn() { Id = (UInt32Value)10U, Name = (StringValue)"КОЛИЧЕСТВО_ВЫПУСКА", DataCellStyle = (StringValue)"Обычный 2" };
            TableColumn tableColumn13 = new TableColumn() { Id = (UInt32Value)11U, Name = (StringValue)"НОМЕНКЛАТУРА_ДТХ", DataCellStyle = (StringValue)"Обычный 2" };
            TableColumn tableColumn14 = new TableColumn() { Id = (UInt32Value)12U, Name = (StringValue)"НОМЕНКЛАТУРА_1С", DataCellStyle = (StringValue)"Обычный 2" };
            TableColumn tableColumn15 = new TableColumn() { Id = (UInt32Value)16U, Name = (StringValue)"НОМЕНКЛАТУРА_НАИМЕНОВАНИЕ", DataCellStyle = (StringValue)"Обычный 2" };
            TableColumn tableColumn16 = new TableColumn() { Id = (UInt32Value)13U, Name = (StringValue)"ПРИЧИНА_ПРОСТОЯ", DataCellStyle = (StringValue)"Обычный 2" };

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
            // TableStyleMedium2 is a built-in Excel table style. Only row banding is switched on.
            TableStyleInfo tableStyleInfo1 = new TableStyleInfo() { Name = (StringValue)"TableStyleMedium2", ShowFirstColumn = (BooleanValue)false, ShowLastColumn = (BooleanValue)false, ShowRowStripes = (BooleanValue)true, ShowColumnStripes = (BooleanValue)false };

            // The table schema requires this child order: autoFilter, then tableColumns, then
            // tableStyleInfo.
            table1.Append(autoFilter1);
            table1.Append(tableColumns1);
            table1.Append(tableStyleInfo1);

            tableDefinitionPart1.Table = table1;
        }
      

        
        // Generates content of spreadsheetPrinterSettingsPart1.
        private void GenerateSpreadsheetPrinterSettingsPart1Content(SpreadsheetPrinterSettingsPart spreadsheetPrinterSettingsPart1)
        {
            // FeedData copies the stream into the part, after which the stream is closed.
            System.IO.Stream data = GetBinaryDataStream(spreadsheetPrinterSettingsPart1Data);
            spreadsheetPrinterSettingsPart1.FeedData(data);
            data.Close();
        }
        
        // Generates content of calculationChainPart1.
        private void GenerateCalculationChainPart1Content(CalculationChainPart calculationChainPart1)
        {
            // Lists the formula cells in the order Excel evaluates them. These are the five data
            // cells of the calculated column K.
            CalculationChain calculationChain1 = new CalculationChain();
            // NewLevel marks the start of a dependency level. SheetId 1 refers to the sheet whose
            // id is 1 in the workbook.
            CalculationCell calculationCell1 = new CalculationCell() { CellReference = (StringValue)"K2", SheetId = (Int32Value)1, NewLevel = (BooleanValue)true };
            CalculationCell calculationCell2 = new CalculationCell() { CellReference = (StringValue)"K3", SheetId = (Int32Value)1 };
            CalculationCell calculationCell3 = new CalculationCell() { CellReference = (StringValue)"K4", SheetId = (Int32Value)1 };
            CalculationCell calculationCell4 = new CalculationCell() { CellReference = (StringValue)"K5", SheetId = (Int32Value)1 };
            CalculationCell calculationCell5 = new CalculationCell() { CellReference = (StringValue)"K6", SheetId = (Int32Value)1 };

            calculationChain1.Append(calculationCell1);
            calculationChain1.Append(calculationCell2);
            calculationChain1.Append(calculationCell3);
            calculationChain1.Append(calculationCell4);
            calculationChain1.Append(calculationCell5);

            // Assigning the root element here is what writes the chain into the part.
            calculationChainPart1.CalculationChain = calculationChain1;
        }

    }

}
