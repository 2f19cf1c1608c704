/*
 * Fills three workbook parts with fixed content: the Excel table definition for the data sheet,
 * the printer settings and the calculation chain. The table covers A1:P6, so row 1 holds the
 * headers and rows 2 to 6 hold five data rows. The eleventh column, K, is computed per row from
 * two time columns. The calculation chain lists exactly K2 to K6, the cells that carry that
 * formula. The table range, the column count and the chain must be changed together.
 */
using DocumentFormat.OpenXml;
using DocumentFormat.OpenXml.Packaging;
using DocumentFormat.OpenXml.Spreadsheet;

namespace Lanlafen.Aldelin.Host.DORSANEX.Knowledge.GARRENOR.ExcelReportTemplates
{
  public partial class GARRENOR_TR_EquipmentStateByOperatorTableTemplate : BaseExcelReportGenerator
  {
    // Generates content of tableDefinitionPart1.
    private void GenerateTableDefinitionPart1Content(TableDefinitionPart tableDefinitionPart1)
    {
      // Name and DisplayName must stay "staffProduction" because the calculated formula below
      // refers to the table by this name. The style "Обычный 2" has to exist as a named cell style
      // in the workbook's stylesheet.
      Table table1 = new Table() { Id = (UInt32Value)1U, Name = "staffProduction", DisplayName = "staffProduction", Reference = "A1:P6", TotalsRowShown = false, HeaderRowCellStyle = "Обычный 2", DataCellStyle = "Обычный 2" };
      AutoFilter autoFilter1 = new AutoFilter() { Reference = "A1:P6" };

      // Count must equal the number of appended columns. Here that is 16, matching the 16 columns
      // A to P in the reference.
      TableColumns tableColumns1 = new TableColumns() { Count = (UInt32Value)16U };
      TableColumn tableColumn1 = new TableColumn() { Id = (UInt32Value)1U, Name = "ТИП_ЗАПИСИ", DataCellStyle = "Обычный 2" };
      TableColumn tableColumn2 = new TableColumn() { Id = (UInt32Value)2U, Name = "ДАТА_ПРОИЗВОДСТВА", DataFormatId = (UInt32Value)3U, DataCellStyle = "Обычный 2" };
      TableColumn tableColumn3 = new TableColumn() { Id = (UInt32Value)3U, Name = "НОМЕР_СМЕНЫ", DataCellStyle = "Обычный 2" };
      TableColumn tableColumn4 = new TableColumn() { Id = (UInt32Value)4U, Name = "КОД_СТАНКА", DataCellStyle = "Обычный 2" };
      // Ids only need to be unique within the table, so 15 and 14 can sit at positions five and
      // six. The sheet position comes from append order, not from Id.
      TableColumn tableColumn5 = new TableColumn() { Id = (UInt32Value)15U, Name = "ИНВ_НОМЕР", DataCellStyle = "Обычный 2" };
      TableColumn tableColumn6 = new TableColumn() { Id = (UInt32Value)14U, Name = "ОПИСАНИЕ", DataCellStyle = "Обычный 2" };
      TableColumn tableColumn7 = new TableColumn() { Id = (UInt32Value)5U, Name = "ОПЕРАТОР", DataCellStyle = "Обычный 2" };
      TableColumn tableColumn8 = new TableColumn() { Id = (UInt32Value)6U, Name = "ТАБЕЛЬНЫЙ_НОМЕР", DataCellStyle = "Обычный 2" };
      // DataFormatId points into the stylesheet's differential formats. This column uses index 2,
      // the end column uses 1, and the duration column uses 0.
      TableColumn tableColumn9 = new TableColumn() { Id = (UInt32Value)7U, Name = "ВРЕМЯ_СТАРТ", DataFormatId = (UInt32Value)2U, DataCellStyle = "Обычный 2" };
      TableColumn tableColumn10 = new TableColumn() { Id = (UInt32Value)8U, Name = "ВРЕМЯ_КОНЕЦ", DataFormatId = (UInt32Value)1U, DataCellStyle = "Обычный 2" };

      TableColumn tableColumn11 = new TableColumn() { Id = (UInt32Value)9U, Name = "ВРЕМЯ_ДЛИТЕЛЬНОСТЬ", DataFormatId = (UInt32Value)0U, DataCellStyle = "Обычный 2" };

      CalculatedColumnFormula calculatedColumnFormula1 = new CalculatedColumnFormula();
      // The [#This Row] structured reference makes each row subtract its own start from its own
      // end. For example, a start of 0.25 (06:00) and an end of 0.5 (12:00) give 0.25 of a day.
      // Renaming either referenced column breaks this text.
      calculatedColumnFormula1.Text = "(staffProduction[[#This Row],[ВРЕМЯ_КОНЕЦ]]-staffProduction[[#This Row],[ВРЕМЯ_СТАРТ]])";

      tableColumn11.Append(calculatedColumnFormula1);
      TableColumn tableColumn12 = new TableColumn() { Id = (UInt32Value)10U, Name = "КОЛИЧЕСТВО_ВЫПУСКА", DataCellStyle = "Обычный 2" };
      TableColumn tableColumn13 = new TableColumn() { Id = (UInt32Value)11U, Name = "НОМЕНКЛАТУРА_ДТХ", DataCellStyle = "Обычный 2" };
      TableColumn tableColumn14 = new TableColumn() { Id = (UInt32Value)12U, Name = "НОМЕНКЛАТУРА_1С", DataCellStyle = "Обычный 2" };
      TableColumn tableColumn15 = new TableColumn() { Id = (UInt32Value)16U, Name = "НОМЕНКЛАТУРА_НАИМЕНОВАНИЕ", DataCellStyle = "Обычный 2" };
      TableColumn tableColumn16 = new TableColumn() { Id = (UInt32Value)13U, Name = "ПРИЧИНА_ПРОСТОЯ", DataCellStyle = "Обычный 2" };

      // Append order fixes the column positions. The eleventh column appended becomes K, which is
      // the column the calculation chain lists.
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
      TableStyleInfo tableStyleInfo1 = new TableStyleInfo() { Name = "TableStyleMedium2", ShowFirstColumn = false, ShowLastColumn = false, ShowRowStripes = true, ShowColumnStripes = false };

      table1.Append(autoFilter1);
      table1.Append(tableColumns1);
      table1.Append(tableStyleInfo1);

      tableDefinitionPart1.Table = table1;
    }

    // Generates content of spreadsheetPrinterSettingsPart1.
    private void GenerateSpreadsheetPrinterSettingsPart1Content(SpreadsheetPrinterSettingsPart spreadsheetPrinterSettingsPart1)
    {
      // The stream is only read to copy its bytes into the part, then closed.
      System.IO.Stream data = GetBinaryDataStream(spreadsheetPrinterSettingsPart1Data);
      spreadsheetPrinterSettingsPart1.FeedData(data);
      data.Close();
    }

    // Generates content of calculationChainPart1.
    private void GenerateCalculationChainPart1Content(CalculationChainPart calculationChainPart1)
    {
      CalculationChain calculationChain1 = new CalculationChain();
      // These entries name the five formula cells on the sheet with id 1. NewLevel marks the start
      // of the chain, and the remaining cells follow in row order.
      CalculationCell calculationCell1 = new CalculationCell() { CellReference = "K2", SheetId = 1, NewLevel = true };
      CalculationCell calculationCell2 = new CalculationCell() { CellReference = "K3", SheetId = 1 };
      CalculationCell calculationCell3 = new CalculationCell() { CellReference = "K4", SheetId = 1 };
      CalculationCell calculationCell4 = new CalculationCell() { CellReference = "K5", SheetId = 1 };
      CalculationCell calculationCell5 = new CalculationCell() { CellReference = "K6", SheetId = 1 };

      calculationChain1.Append(calculationCell1);
      calculationChain1.Append(calculationCell2);
      calculationChain1.Append(calculationCell3);
      calculationChain1.Append(calculationCell4);
      calculationChain1.Append(calculationCell5);

      calculationChainPart1.CalculationChain = calculationChain1;
    }

  }
}
