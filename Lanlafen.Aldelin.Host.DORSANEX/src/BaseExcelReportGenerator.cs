/*
 * Builds spreadsheet reports with the Open XML SDK, either from a blank workbook, from a template
 * byte array or into a file, and offers the table, cell, merge, chart-anchor, calc-chain and text
 * helpers that concrete generators call while filling a workbook. A public CreatePackage method
 * opens the package and runs BuildPackageAsync. That method stores the package in innerDocument,
 * converts the filters and calls the abstract FillDocumentAsync. It then builds footers, localizes
 * template text, forces recalculation on load and places the logo. Most helpers read
 * innerDocument, so they work only while that build is running. The calc-chain cache, the
 * custom-table id counter and the right-aligned style index persist on the instance across calls.
 */
namespace Lanlafen.Aldelin.Host.DORSANEX
{
  using AutoMapper;
  using DocumentFormat.OpenXml;
  using DocumentFormat.OpenXml.Drawing;
  using DocumentFormat.OpenXml.Drawing.Charts;
  using DocumentFormat.OpenXml.Drawing.Spreadsheet;
  using DocumentFormat.OpenXml.Packaging;
  using DocumentFormat.OpenXml.Spreadsheet;
  using global::DORSANEX.Core.Localization;
  using Microsoft.Extensions.DependencyInjection;
  using Microsoft.Extensions.Logging;
  using Microsoft.Extensions.Options;
  using System;
  using System.Collections.Generic;
  using System.IO;
  using System.Linq;
  using System.Threading.Tasks;
  using Lanlafen.DORSANEX.Contracts;
  using Lanlafen.DORSANEX.Common;
  using Lanlafen.Orm;
  using Lanlafen.Aldelin.Host.Base;
  using Lanlafen.Aldelin.Host.Contracts;
  using Lanlafen.Aldelin.Host.DORSANEX.Excel;
  using WorksheetDrawing = DocumentFormat.OpenXml.Drawing.Spreadsheet.WorksheetDrawing;
  using GraphicFrame = DocumentFormat.OpenXml.Drawing.Spreadsheet.GraphicFrame;
  using NonVisualDrawingProperties = DocumentFormat.OpenXml.Drawing.Spreadsheet.NonVisualDrawingProperties;
  using NonVisualGraphicFrameProperties = DocumentFormat.OpenXml.Drawing.Spreadsheet.NonVisualGraphicFrameProperties;
  using Table = DocumentFormat.OpenXml.Spreadsheet.Table;
  using PageMargins = DocumentFormat.OpenXml.Spreadsheet.PageMargins;
  using PageSetup = DocumentFormat.OpenXml.Spreadsheet.PageSetup;
  using HeaderFooter = DocumentFormat.OpenXml.Spreadsheet.HeaderFooter;
  using OddFooter = DocumentFormat.OpenXml.Spreadsheet.OddFooter;
  using Alignment = DocumentFormat.OpenXml.Spreadsheet.Alignment;
  using Query = Lanlafen.Orm.Query;
  using FromMarker = DocumentFormat.OpenXml.Drawing.Spreadsheet.FromMarker;
  using ToMarker = DocumentFormat.OpenXml.Drawing.Spreadsheet.ToMarker;
  using TextProperties = DocumentFormat.OpenXml.Drawing.Charts.TextProperties;

  /// <summary>
  /// Subclasses supply FillDocumentAsync, GetFilterTypes and GetFilterOptions. Callers set
  /// ReportProps and fill Filters before calling one of the CreatePackage methods, since
  /// BuildPackageAsync reads both during the build.
  /// </summary>
  public abstract class BaseExcelReportGenerator
  {
    #region Props

    /// <summary>
    /// Spreadsheet number format codes used as defaults. The bracketed [h] lets hour counts pass
    /// 24, and the trailing ";@" section applies to text values.
    /// </summary>
    protected readonly string timeSpanDefaultFormat = "[h]:mm:ss;@";
    protected readonly string dateTimeDefaultFormat = "dd/mm/yy hh:mm;@";
    protected readonly string dateTimeOffsetDefaultFormat = "dd/mm/yy hh:mm:ss;@";

    public ExcelReportProps ReportProps { get; set; }

    /// <summary>
    /// Hex RGB strings without a leading '#', the form GetActualColorElement turns into an
    /// RgbColorModelHex.
    /// </summary>
    protected readonly string[] downtimeColors = { "5f8b95", "ba4d51", "af8a53", "955f71", "859666", "7e688c", "91bdc7", "ec7f83", "31dada" };

    protected ILocalizationService<LocalizationResources> Localizer { get; }

    /// <summary>
    /// Kept so later steps can resolve services on demand, such as the equipment data service in
    /// AddEquipmentFilter and the schedule analytic service in ConvertFilters.
    /// </summary>
    private readonly IServiceProvider serviceProvider;
    private readonly ILogger logger;
    private readonly IExcelReportLogoGenerator logoGenerator;

    #endregion

    protected BaseExcelReportGenerator(
      IServiceProvider serviceProvider,
      ILocalizationService<LocalizationResources> localizer)
    {
      this.serviceProvider = serviceProvider;
      // The logger category is the runtime subclass type, so warnings from ConvertFilters name the
      // concrete report. Both GetRequiredService calls throw at construction if the service is not
      // registered.
      logger = serviceProvider.GetRequiredService<ILoggerFactory>().CreateLogger(GetType());
      logoGenerator = serviceProvider.GetRequiredService<IExcelReportLogoGenerator>();
      Localizer = localizer;
    }

    /// <summary>
    /// Shared comparer used by IsCellInTable to order column letters when testing whether a cell
    /// lies within a table range.
    /// </summary>
    protected static readonly ExcelStringComparer stringComparer = new ExcelStringComparer();
    /// <summary>
    /// Table ids for tables created by GenerateCustomTable count down from this value, one per
    /// table, for the life of the instance: 999, then 998, and so on.
    /// </summary>
    private int additionalTableFreeIndex = 999;
    /// <summary>
    /// Index of the right-aligned CellFormat that PutTwoCellsAndMove appends to the stylesheet. A
    /// value of -1 means it has not been created yet, and after creation every label reuses it.
    /// </summary>
    private int rightSideTextStyleIndex = -1;
    public abstract Type[] GetFilterTypes();
    public abstract string[] GetFilterOptions();
    /// <summary>
    /// Filters keyed by type. ConvertFilters converts every non-null entry before filling starts,
    /// and AddEquipmentFilter reads the first value.
    /// </summary>
    public Dictionary<Type, EventLogBaseFilter> Filters { get; } = new Dictionary<Type, EventLogBaseFilter>();

    #region SpredWorkBookHelpers

    #region SpredadSheetConstants

    /// <summary>
    /// Estimated pixel size of one column or row. ExpandAnchorWidthOn and ExpandAncorHeightOn
    /// multiply it by a count of columns or rows to turn that count into pixels.
    /// </summary>
    protected static readonly double defaultColumnPixelWidth = 63.18;
    protected static readonly int defaultRowPixelHeight = 20;

    #endregion

    #region SpredSheetHelpers

    /// <summary>
    /// Caches the SheetId for each Worksheet, so that AddCellToCalcChain looks up the Sheets
    /// collection only once per sheet.
    /// </summary>
    private Dictionary<Worksheet, UInt32Value> workSheetIndexesCache = new Dictionary<Worksheet, UInt32Value>();

    #endregion

    #region FooterHelpers

    protected abstract Task FillDocumentAsync(SpreadsheetDocument document);

    /// <summary>
    /// Returns a fresh TableStyleInfo on each call because an Open XML element can belong to only
    /// one parent. Reusing one instance across tables would fail on append.
    /// </summary>
    private TableStyleInfo GetDefaultTableStyle() => new TableStyleInfo
    {
      Name = "TableStyleMedium2",
      ShowFirstColumn = false,
      ShowLastColumn = false,
      ShowRowStripes = true,
      ShowColumnStripes = false
    };

    /// <summary>
    /// The package currently being built, set at the start of BuildPackageAsync. Cell creation,
    /// style lookup and the calc chain all go through it.
    /// </summary>
    protected SpreadsheetDocument innerDocument;

    #endregion

    #region CalcChainHelpers

    /// <summary>
    /// Mirrors the calculation chain entries under keys of the form "sheetId.cellRef", for example
    /// "2.B7". AddCellToCalcChain uses it to skip duplicates, and PrepareCalcChain to drop entries.
    /// It is filled by EnsureCalcChainIsloaded, and calcChainIsLoaded records whether that load has
    /// happened for the current chain part.
    /// </summary>
    private Dictionary<string, CalculationCell> calcCellsCache = new Dictionary<string, CalculationCell>();
    private bool calcChainIsLoaded;
    private CalculationChainPart calcChain;

    #endregion

    #region ColorHelpers

    protected static readonly string[] machineStateColors = { "5fb131", "3793e4", "d4151d", "8b8b8b", "575757", "ffff00", "000000", "31dada" };

    /// <summary>
    /// Only five of the eight palette entries are mapped here. Indexes 3, 5 and 7 are left for
    /// other uses.
    /// </summary>
    protected static readonly Dictionary<MachineStateType, string> machineStateColorDictionary = new Dictionary<MachineStateType, string>
    {
      // The states by their names in 022's MachineStateType (it has no no-connection state).
      { MachineStateType.Production, machineStateColors[0] },
      { MachineStateType.Adjustment, machineStateColors[1] },
      { MachineStateType.EmergencyStop, machineStateColors[2] },
      { MachineStateType.SwitchedOff, machineStateColors[4] },
      { MachineStateType.Undefined, machineStateColors[6] },
    };

    /// <summary>
    /// Maps each cover type to the option key that turns it on. A new dictionary is built on every
    /// call, so callers may change it freely.
    /// </summary>
    protected Dictionary<StateCoverType, string> GetStateCoverTypes() => new Dictionary<StateCoverType, string>
    {
      { StateCoverType.Maintenance, "showMaintenances" },
      { StateCoverType.Innovation, "showInnovations" },
      { StateCoverType.Adjustment, "showAdjustments" },
    };

    /// <summary>
    /// Strips a leading '#' and then tries the text as a scheme color, a system color and a preset
    /// color, in that order. Only when none of these matches is the text treated as hex RGB, so
    /// "5f8b95" becomes RgbColorModelHex while a valid scheme name yields a SchemeColor.
    /// </summary>
    public static OpenXmlElement GetActualColorElement(string color)
    {
      color = color.TrimStart('#');
      if (color.TryGetEnumValue<DocumentFormat.OpenXml.Drawing.SchemeColorValues>(out var schemeColorValue))
      {
        return new SchemeColor { Val = schemeColorValue };
      }
      if (color.TryGetEnumValue<DocumentFormat.OpenXml.Drawing.SystemColorValues>(out var systemColorValue))
      {
        return new SystemColor { Val = systemColorValue };
      }
      if (color.TryGetEnumValue<DocumentFormat.OpenXml.Drawing.PresetColorValues>(out var presetColorValue))
      {
        return new PresetColor { Val = presetColorValue };
      }
      else
      {
        return new RgbColorModelHex { Val = new HexBinaryValue(color) };
      }
    }

    #endregion



    #region ConvertNames

    /// <summary>
    /// Increments a column name like an odometer in base 26. Trailing 'Z's roll over to 'A' and
    /// carry into the next letter, so "AZ" becomes "BA". When every letter rolls over the loop ends
    /// with i below zero and an 'A' is prepended: "ZZ" turns into "AA" and then into "AAA". Input
    /// is expected to be uppercase letters only.
    /// </summary>
    public static string GetNextColumnName(string columnName)
    {
      var charArray = columnName.ToArray();

      int i;
      for (i = columnName.Length - 1; i >= 0; i--)
      {
        if (charArray[i] == 'Z')
        {
          charArray[i] = 'A';
        }
        else
        {
          charArray[i] = (char)(charArray[i] + 1);
          break;
        }
      }
      columnName = new string(charArray);
      if (i < 0 && charArray[0] == 'A')
      {
        columnName = "A" + columnName;
      }
      return columnName;
    }

    /// <summary>
    /// Splits at the first digit, so "AB12" gives "AB" and 12. A reference with no digits makes
    /// int.Parse throw a FormatException.
    /// </summary>
    public static void SplitAddress(string cellReference, out string columnName, out int rowNum)
    {
      var digits = "0123456789";
      // Find the column name.
      columnName = new string(cellReference.TakeWhile(c => !digits.Contains(c)).ToArray());
      rowNum = int.Parse(new string(cellReference.SkipWhile(c => !digits.Contains(c)).ToArray()));
    }

    public static string ExtractColumnName(string cellReference)
    {
      var digits = "0123456789";
      // Find the column name.
      return new string(cellReference.TakeWhile(c => !digits.Contains(c)).ToArray());
    }

    public static int ExtractRowNumber(string cellReference)
    {
      var digits = "0123456789";
      return int.Parse(new string(cellReference.SkipWhile(c => !digits.Contains(c)).ToArray()));
    }

    #endregion

    #region RowHelpers

    public static Cell GetNextCellInRow(Row sheetRow, string colName)
    {
      return RowHelper.GetNextCellInRow(sheetRow, colName);
    }

    public static Cell GetPrevCellInRow(Row sheetRow, string colName)
    {
      return RowHelper.GetPrevCellInRow(sheetRow, colName);
    }

    public static Row GetPrevRow(SheetData sheetData, int rowIndex)
    {
      return RowHelper.GetPrevRow(sheetData, rowIndex);
    }

    protected static void InsertCellAfter(Row row, Cell cell, Cell prevCell, bool checkOriginal)
    {
      RowHelper.InsertCellAfter(row, cell, prevCell, checkOriginal);
    }

    protected static void InsertCellToRow(Row row, Cell cell)
    {
      RowHelper.InsertCellToRow(row, cell);
    }

    protected static Row CreateRowAfter(SheetData sheetData, int insRowNum, Row prevRow)
    {
      return RowHelper.CreateRowAfter(sheetData, insRowNum, prevRow);
    }

    protected static Row CreateRow(SheetData sheetData, int insRowNum)
    {
      return RowHelper.CreateRow(sheetData, insRowNum);
    }

    #endregion

    protected static string RawValue(object value)
    {
      return CommonHelper.RawValue(value);
    }

    protected static string FormatValue(object value)
    {
      return CommonHelper.FormatValue(value);
    }

    /// <summary>
    /// The top row of the range is the header, so it counts as outside the table because the row
    /// test uses &lt;=. For the range "B3:D8", "C3" is false, "C4" is true and "E5" is false.
    /// Column letters are ordered with stringComparer and not with the default string ordering.
    /// </summary>
    protected static bool IsCellInTable(string cellReference, string tableReference)
    {
      string startCell = tableReference.Split(':')[0];
      string endCell = tableReference.Split(':')[1];

      var tableColName = ExtractColumnName(startCell);
      var lastColName = ExtractColumnName(endCell);
      var topRowNum = ExtractRowNumber(startCell);
      var lastRowNum = ExtractRowNumber(endCell);

      var testedCellColName = ExtractColumnName(cellReference);
      var testedCelRowNum = ExtractRowNumber(cellReference);
      if (stringComparer.Compare(testedCellColName, tableColName) < 0)
      {
        return false;
      }
      if (stringComparer.Compare(testedCellColName, lastColName) > 0)
      {
        return false;
      }
      if (testedCelRowNum <= topRowNum)
      {
        return false;
      }
      if (testedCelRowNum > lastRowNum)
      {
        return false;
      }
      return true;
    }

    /// <summary>
    /// Walks each TwoCellAnchor down through GraphicFrame, Graphic and GraphicData, and skips any
    /// anchor that lacks a link in that chain. It returns the first anchor holding a ChartReference
    /// whose relationship id equals chartId, or null if none does.
    /// </summary>
    protected static TwoCellAnchor GetChartAnchor(WorksheetDrawing drawings, string chartId)
    {
      foreach (var anchor in drawings.Elements<TwoCellAnchor>())
      {
        var frame = anchor.GetFirstChild<GraphicFrame>();
        if (frame == null)
        {
          continue;
        }
        var graphic = frame.GetFirstChild<Graphic>();
        if (graphic == null)
        {
          continue;
        }
        var graphicData = graphic.GetFirstChild<GraphicData>();
        if (graphicData == null)
        {
          continue;
        }

        if (graphicData.Elements<ChartReference>().Any(r => r.Id.Value == chartId))
        {
          return anchor;
        }
      }
      return null;
    }
    #endregion

    #region BuildHelpers
    /// <summary>
    /// Resizes a named template table to fit dataRows and refills it. Calc-chain entries and cell
    /// contents are cleared against the old range. The header is rewritten, then rows, total row
    /// and merges follow. The new range keeps the first row, so a table at A3:C5 given 4 rows and a
    /// total row becomes A3:C8, because 3 + 4 + 1 = 8. An empty array still reserves one data row
    /// through Math.Max, and it returns after the header, leaving that row blank.
    /// </summary>
    protected void BuildSimpleTable<T>(WorksheetPart workSheetPart, ExcelTableDefenitionModel<T> table, T[] dataRows) where T : class
    {
      // workSheetPart is passed by ref because FindNamedTableParts replaces it with the sheet that
      // actually holds the table, if that is a different sheet.
      var tableDefenitionPart = FindNamedTableParts(table.TableName, ref workSheetPart);

      var sheetID = innerDocument.WorkbookPart.Workbook.Sheets.Elements<Sheet>().First(sh => (string)sh.Id == innerDocument.WorkbookPart.GetIdOfPart(workSheetPart)).SheetId;

      // Called while the table reference still holds the old range, so formula entries of the rows
      // about to be cleared leave the calculation chain.
      PrepareCalcChain(sheetID, tableDefenitionPart.Table.Reference);

      var oldDiapason = tableDefenitionPart.Table.Reference;

      var tableStartRowNum = ExtractRowNumber(oldDiapason.Value.Split(':')[0]);

      var ld = oldDiapason.Value.Split(':')[0];
      var rd = oldDiapason.Value.Split(':')[1];

      var tableFirstColumn = ExtractColumnName(ld);
      var tableLastColumn = ExtractColumnName(rd);

      var firstRowNum = ExtractRowNumber(ld);
      var lastRowNum = ExtractRowNumber(rd);

      var newTableReference = new StringValue(string.Format("{0}{1}:{2}{3}",
        table.Columns.First().ColumnAddress,
        tableStartRowNum,
        table.Columns.Last().ColumnAddress,
        tableStartRowNum + Math.Max(1, dataRows.Length) + (table.UseTotalRow != false ? 1 : 0)
        ));

      // The table's AutoFilter carries its own range, so it is given the same new reference as the
      // table to stay aligned with it.
      tableDefenitionPart.Table.Reference = newTableReference;
      if (tableDefenitionPart.Table.AutoFilter != null)
      {
        tableDefenitionPart.Table.AutoFilter.Reference = newTableReference;
      }

      var sheetData = SheetHelper.GetSheetData(workSheetPart.Worksheet);
      ClearTableData(sheetData, oldDiapason.Value, table.KeepOriginalHeaderRow);

      UpdateTableHeader(workSheetPart, tableDefenitionPart.Table, table);

      if (dataRows.Length == 0)
      {
        return;
      }

      PushTableData(workSheetPart, table, dataRows, tableStartRowNum);

      UpdateTotalRow(workSheetPart, tableDefenitionPart, table, dataRows);

      MergeTableRowsByColumns(workSheetPart, table, dataRows, tableStartRowNum + 1);
    }

    /// <summary>
    /// Writes the last row of the resized table. A column with no totals function takes the
    /// template's TotalsRowFormula, with '=' prepended if missing, or else its TotalsRowLabel. If
    /// it has neither, it is skipped. A column with a function gets a SUBTOTAL formula over the
    /// table column, plus a cached value computed in code where the switch provides one. Function
    /// codes in the 100s make SUBTOTAL ignore rows hidden by filtering. Columns without ValueFunc
    /// get an empty cell.
    /// </summary>
    private void UpdateTotalRow<T>(WorksheetPart workSheetPart, TableDefinitionPart tableDefenition, ExcelTableDefenitionModel<T> table, T[] dataRows) where T : class
    {
      var sheetData = SheetHelper.GetSheetData(workSheetPart.Worksheet);

      if (table.UseTotalRow)
      {
        var rd = tableDefenition.Table.Reference.Value.Split(':')[1];
        var lastRowNum = ExtractRowNumber(rd);
        foreach (var columnDef in table.Columns)
        {
          object calculatedValue = null;
          object cachedValue = null;
          // Table columns are matched by name, so a definition whose ColumnName is not in the
          // table definition gets no total cell.
          var tableColumn = tableDefenition.Table.TableColumns.Elements<TableColumn>().FirstOrDefault(c => c.Name.Value == columnDef.ColumnName);
          if (tableColumn == null)
          {
            continue;
          }
          if (tableColumn.TotalsRowFunction == null)
          {
            if (tableColumn.TotalsRowFormula != null)
            {
              var totalRowFormula = tableColumn.TotalsRowFormula.Text;
              if (!totalRowFormula.StartsWith("="))
              {
                totalRowFormula = "=" + totalRowFormula;
              }
              calculatedValue = totalRowFormula;
            }
            else if (tableColumn.TotalsRowLabel != null)
            {
              calculatedValue = tableColumn.TotalsRowLabel.Value;
            }
            else
            {
              continue;
            }
          }
          else if (columnDef.ValueFunc == null)
          {
            calculatedValue = string.Empty;
          }
          else
          {
            switch (tableColumn.TotalsRowFunction.Value)
            {
              case TotalsRowFunctionValues.None:
                calculatedValue = string.Empty;
                cachedValue = string.Empty;
                break;
              case TotalsRowFunctionValues.Average:
                calculatedValue = $"=SUBTOTAL(101,{table.TableName}[{tableColumn.Name}])";
                cachedValue = dataRows.Select(r => columnDef.GetValue(r)).GetAvg();
                break;
              case TotalsRowFunctionValues.Count:
                calculatedValue = $"=SUBTOTAL(103,{table.TableName}[{tableColumn.Name}])";
                cachedValue = dataRows.Length;
                break;
              case TotalsRowFunctionValues.CountNumbers:
                calculatedValue = $"=SUBTOTAL(102,{table.TableName}[{tableColumn.Name}])";
                cachedValue = dataRows.Select(r => columnDef.GetValue(r)).Distinct().Count();
                break;
              case TotalsRowFunctionValues.Custom:
                calculatedValue = string.Empty;
                break;
              case TotalsRowFunctionValues.Maximum:
                calculatedValue = $"=SUBTOTAL(104,{table.TableName}[{tableColumn.Name}])";
                cachedValue = dataRows.Select(r => columnDef.GetValue(r)).GetMax();
                break;
              case TotalsRowFunctionValues.Minimum:
                calculatedValue = $"=SUBTOTAL(105,{table.TableName}[{tableColumn.Name}])";
                cachedValue = dataRows.Select(r => columnDef.GetValue(r)).GetMin();
                break;
              case TotalsRowFunctionValues.StandardDeviation:
                calculatedValue = $"=SUBTOTAL(107,{table.TableName}[{tableColumn.Name}])";
                break;
              case TotalsRowFunctionValues.Sum:
                calculatedValue = $"=SUBTOTAL(109,{table.TableName}[{tableColumn.Name}])";
                cachedValue = dataRows.Select(r => columnDef.GetValue(r)).GetSum();
                break;
              case TotalsRowFunctionValues.Variance:
                calculatedValue = $"=SUBTOTAL(110,{table.TableName}[{tableColumn.Name}])";
                break;
              default:
                break;
            }
          }
          // lastRowNum is the end row of the already resized reference, which is the total row
          // reserved by BuildSimpleTable.
          var cellAddress = $"{columnDef.ColumnAddress}{lastRowNum}";

          PutToCell(sheetData, cellAddress, calculatedValue, cachedValue, columnDef.Format);
        }
      }
    }

    /// <summary>
    /// A per-row style from GetCellStyle is merged over the column's base style. Without a per-row
    /// style function the base style is returned as is.
    /// </summary>
    private static ExcelCellStyleDefinitionModel GetCellStyle<T>(ExcelColumnDefenitionModel<T> column, T dataRow) where T : class
    {
      var styleModel = column.GetStyle();

      if (column.GetCellStyle == null)
      {
        return styleModel;
      }

      var conditionalyStyleModel = column.GetCellStyle.Invoke(dataRow);

      return styleModel.Merge(conditionalyStyleModel);
    }

    /// <summary>
    /// Writes one spreadsheet row per data item, starting at the row under tableStartRowNum.
    /// Existing rows are reused and missing ones are created after the previous row, so row order
    /// in SheetData is kept. Cells are written in column order, each after the one before. Columns
    /// with no ValueFunc are skipped and leave their cell untouched. If the sheet holds two rows
    /// with the same RowIndex, ToDictionary throws.
    /// </summary>
    protected void PushTableData<T>(WorksheetPart workSheetPart, ExcelTableDefenitionModel<T> table, T[] dataRows, int tableStartRowNum) where T : class
    {
      var sheetData = SheetHelper.GetSheetData(workSheetPart.Worksheet);
      var existingRows = sheetData.Elements<Row>().ToDictionary(r => (int)r.RowIndex.Value, r => r);

      var dataRowIndex = 0;
      var lastRowNum = tableStartRowNum + dataRows.Length;
      var tableFirstColumnAddress = table.Columns.First().ColumnAddress;

      // prevRow is the anchor for creating missing rows. It moves to each processed row so that
      // new rows follow it in order.
      var prevRow = GetPrevRow(sheetData, tableStartRowNum + 1);

      foreach (var c in table.Columns)
      {
        if (c.Width != double.NaN && c.Width > 0)
        {
          CommonHelper.Size.SetColumnWidth(workSheetPart.Worksheet, c.ColumnAddress, c.Width);
        }
      }

      for (var currentRowNum = tableStartRowNum + 1; currentRowNum <= lastRowNum; currentRowNum++)
      {
        var currentDataRow = dataRows[dataRowIndex];

        bool isNewRow = false;

        Row dataRow;
        if (!existingRows.TryGetValue(currentRowNum, out dataRow))
        {
          dataRow = CreateRowAfter(sheetData, currentRowNum, prevRow);
          isNewRow = true;
        }
        prevRow = dataRow;

        RowHelper.ApplyRowParams(dataRow, table.DataRowParameters, currentDataRow);

        Cell prevCell = GetPrevCellInRow(dataRow, tableFirstColumnAddress);

        foreach (ExcelColumnDefenitionModel<T> column in table.Columns)
        {
          if (column.ValueFunc == null)
          {
            continue;
          }

          var cellAddress = string.Format("{0}{1}", column.ColumnAddress, currentRowNum);
          var value = column.GetValue(currentDataRow);
          var cacheValue = column.GetCacheValue(currentDataRow);
          var cellStyle = GetCellStyle(column, currentDataRow);
          // For formula cells the cached result is appended below. With a column format, the raw
          // value is written so that the style's number format controls the display. Without one,
          // the value is written pre-formatted.
          var dataCell = CellHelper.CreateCell(innerDocument, workSheetPart.Worksheet, cellAddress, value, cacheValue, cellStyle);

          if (dataCell.Elements<CellFormula>().Any() && cacheValue != null)
          {
            var cachedValueFormatted = "";
            if (string.IsNullOrWhiteSpace(column.Format))
            {
              cachedValueFormatted = FormatValue(cacheValue);
            }
            else
            {
              cachedValueFormatted = RawValue(cacheValue);
            }

            var cachedValueElement = new CellValue() { Text = cachedValueFormatted };
            dataCell.Append(cachedValueElement);
          }

          // checkOriginal is passed only for rows that already existed, because a freshly created
          // row has no earlier cell to collide with.
          InsertCellAfter(dataRow, dataCell, prevCell, !isNewRow);
          prevCell = dataCell;
        }
        dataRowIndex++;
      }
    }

    /// <summary>
    /// Rebuilds the table's column list in the order of the column definitions and writes the
    /// header cells. Existing TableColumn elements are matched by name and re-appended with new ids
    /// counted from 1, so their template attributes survive. Template columns with no matching
    /// definition are dropped. Unmatched definitions get a bare TableColumn. It does nothing when
    /// the original header row is to be kept.
    /// </summary>
    private void UpdateTableHeader<T>(WorksheetPart workSheetPart, Table tableDefinition, ExcelTableDefenitionModel<T> table) where T : class
    {
      if (table.KeepOriginalHeaderRow)
      {
        return;
      }

      var sheetData = SheetHelper.GetSheetData(workSheetPart.Worksheet);
      var ld = tableDefinition.Reference.Value.Split(':')[0];
      var tableFirstColumn = ExtractColumnName(ld);
      var tableStartRowNum = ExtractRowNumber(ld);

      // The existing columns are copied to an array before RemoveAllChildren, which detaches them
      // and allows the same elements to be appended again below.
      var columnsNames = tableDefinition.TableColumns.Elements<TableColumn>().ToArray();
      tableDefinition.TableColumns.RemoveAllChildren<TableColumn>();
      tableDefinition.TableColumns.Count = (UInt32Value)(uint)table.Columns.Count;


      var index = 1;
      var headerRow = sheetData.Elements<Row>().FirstOrDefault(r => (int)r.RowIndex.Value == tableStartRowNum);
      if (headerRow == null)
      {
        headerRow = CreateRow(sheetData, tableStartRowNum);
      }

      foreach (var columnDef in table.Columns)
      {
        var currentColumnName = columnsNames.FirstOrDefault(c => c.Name.Value == columnDef.ColumnName);
        if (currentColumnName != null)
        {
          currentColumnName.Id = (UInt32Value)(uint)index++;
          tableDefinition.TableColumns.Append(currentColumnName);
          // DataFormatId is used as a position in the DifferentialFormats list through Skip. The
          // format found there fills in columnDef.Format only when no format was given, and it
          // always sets columnDef.WrapText when the template defines wrapping.
          var diffFormatsCollection = innerDocument.WorkbookPart.WorkbookStylesPart.Stylesheet
            .DifferentialFormats;
          if (diffFormatsCollection != null &&  currentColumnName.DataFormatId != null)
          {
            var diffFormat = diffFormatsCollection
              .Elements<DifferentialFormat>()
              .Skip((int)currentColumnName.DataFormatId.Value)
              .FirstOrDefault();
            if (string.IsNullOrWhiteSpace(columnDef.Format) && currentColumnName.DataFormatId != null && diffFormat != null && diffFormat.NumberingFormat != null && diffFormat.NumberingFormat.FormatCode != null)
            {
              columnDef.Format = diffFormat.NumberingFormat.FormatCode;
            }

            if (diffFormat != null
              && diffFormat.Alignment != null
              && diffFormat.Alignment.WrapText != null)
            {
              columnDef.WrapText = diffFormat.Alignment.WrapText.Value;
            }
          }
        }
        else
        {
          tableDefinition.TableColumns.Append(
            new TableColumn()
            {
              Id = (UInt32Value)(uint)index++,
              Name = columnDef.ColumnName,
            });
        }

        var tableHeaderAddress = string.Format("{0}{1}", columnDef.ColumnAddress, tableStartRowNum);
        var cellStyle = columnDef.HeaderCellStyle;
        var headerCell = CellHelper.CreateCell(innerDocument, workSheetPart.Worksheet, tableHeaderAddress, columnDef.ColumnName, columnDef.ColumnName, cellStyle);
        InsertCellToRow(headerRow, headerCell);

        if (columnDef.Width != double.NaN && columnDef.Width > 0)
        {
          SetColumnWidth(workSheetPart, columnDef.ColumnAddress, columnDef.Width);
        }

        if (columnDef.Hidden)
        {
          AdjustColumnProperty(workSheetPart, columnDef.ColumnAddress, c => c.Hidden = true, a => true);
        }
      }
    }

    /// <summary>
    /// Removes from the calculation chain every entry of this sheet whose cell lies inside the
    /// table's data rows, together with the matching cache keys. ToArray is needed because entries
    /// are removed while iterating. If the chain ends up empty, its part is deleted and the loaded
    /// flag is reset, so the next EnsureCalcChainIsloaded creates a new part.
    /// </summary>
    private void PrepareCalcChain(UInt32Value sheet_id, string referncedDiapason)
    {
      EnsureCalcChainIsloaded();
      foreach (var calcCell in calcChain.CalculationChain.Elements<CalculationCell>().Where(cc => cc.SheetId.Value == sheet_id.Value).ToArray())
      {
        if (!IsCellInTable(calcCell.CellReference, referncedDiapason))
        {
          continue;
        }
        var cacheKey = $"{calcCell.SheetId.Value}.{calcCell.CellReference.Value}";
        calcCellsCache.Remove(cacheKey);
        calcChain.CalculationChain.RemoveChild(calcCell);
      }
      if (calcChain.CalculationChain.Elements().Count() == 0)
      {
        innerDocument.WorkbookPart.DeletePart(calcChain);
        calcCellsCache.Clear();
        calcChainIsLoaded = false;
      }
    }

    /// <summary>
    /// Writes "from" and "to" label/value pairs on one row, with filterCellAddress moving past each
    /// pair, so the caller can keep appending filter details after them.
    /// </summary>
    protected virtual void FillFilterTimeRange(SheetData sheetData, EventLogBaseFilter filter, ref string filterCellAddress)
    {
      PutTwoCellsAndMove(sheetData, ref filterCellAddress, $"{Localizer.Translate("fromWithoutColon")} ", FormatValue(filter.DateTimeOffsetFrom));
      PutTwoCellsAndMove(sheetData, ref filterCellAddress, $"{Localizer.Translate("toWithoutColon")} ", FormatValue(filter.DateTimeOffsetUntil));
    }

    protected static SheetData FindNamedTableSheetData(string tableName, WorksheetPart workSheetPart)
    {
      FindNamedTableParts(tableName, ref workSheetPart);
      var sheetData = workSheetPart.Worksheet.Elements<SheetData>().First();
      return sheetData;
    }

    /// <summary>
    /// Matches the table by Name or by Id text, first on the given sheet and then on every
    /// worksheet of the parent workbook. In the second case the ref parameter is switched to the
    /// sheet that owns the table. It throws InvalidOperationException when no sheet holds a match.
    /// </summary>
    private static TableDefinitionPart FindNamedTableParts(string tableName, ref WorksheetPart workSheetPart)
    {
      var tableDefenitionPart = workSheetPart.TableDefinitionParts.FirstOrDefault(t => (string)t.Table.Name == tableName || (string)t.Table.Id == tableName);
      if (tableDefenitionPart == null)
      {
        workSheetPart = workSheetPart.GetParentParts().OfType<WorkbookPart>().Select(wb => wb.WorksheetParts.FirstOrDefault(ws => ws.TableDefinitionParts.Any(t => (string)t.Table.Name == tableName || (string)t.Table.Id == tableName))).FirstOrDefault();

        if (workSheetPart == null)
        {
          throw new InvalidOperationException("Table not found");
        }

        tableDefenitionPart = workSheetPart.TableDefinitionParts.FirstOrDefault(t => (string)t.Table.Name == tableName || (string)t.Table.Id == tableName);

        if (tableDefenitionPart == null)
        {
          throw new InvalidOperationException("Table not found");
        }
      }
      return tableDefenitionPart;
    }
    /// <summary>
    /// Loads the calculation chain once, creating an empty part when the workbook has none. Every
    /// entry is indexed into calcCellsCache under "sheetId.cellRef". A chain that lists the same
    /// cell twice makes Dictionary.Add throw.
    /// </summary>
    private void EnsureCalcChainIsloaded()
    {
      if (!calcChainIsLoaded)
      {
        calcChain = innerDocument.WorkbookPart.CalculationChainPart;
        if (calcChain == null)
        {
          calcChain = innerDocument.WorkbookPart.AddNewPart<CalculationChainPart>(CommonHelper.GetNew_rId(innerDocument));
          calcChain.CalculationChain = new CalculationChain();
        }
        foreach (var calcCell in calcChain.CalculationChain.Elements<CalculationCell>())
        {
          var cacheKey = calcCell.SheetId.Value.ToString() + "." + calcCell.CellReference.Value;
          calcCellsCache.Add(cacheKey, calcCell);
        }
        calcChainIsLoaded = true;
      }
    }

    /// <summary>
    /// Removes the cells from the first to the last column of the range on every row of the range,
    /// stepping through the columns with GetNextColumnName. Rows that end up with no cells are
    /// removed from SheetData. When keepOriginalHeader is true the first row is left intact. Cells
    /// outside the column span stay, and so do the rows holding them.
    /// </summary>
    private static void ClearTableData(SheetData sheetData, string tableReference, bool keepOriginalHeader)
    {
      string startCell = tableReference.Split(':')[0];
      var tableColName = ExtractColumnName(startCell);

      var tableStartRowNum = ExtractRowNumber(startCell);

      string endCell = tableReference.Split(':')[1];
      int diffRowNumber = ExtractRowNumber(endCell);
      var tableEndColName = ExtractColumnName(endCell);

      if (keepOriginalHeader)
      {
        tableStartRowNum++;
      }
      for (var clearRowNum = tableStartRowNum; clearRowNum <= diffRowNumber; clearRowNum++)
      {
        var firstRow = sheetData.Elements<Row>().FirstOrDefault(r => r.RowIndex == clearRowNum);
        if (firstRow != null)
        {
          var clearColName = tableColName;
          while (true)
          {
            var cellAddress = string.Format("{0}{1}", clearColName, clearRowNum);
            var targeCell = firstRow.Elements<Cell>().FirstOrDefault(c => c.CellReference.Value == cellAddress);
            if (targeCell != null)
            {
              firstRow.RemoveChild(targeCell);
            }
            if (clearColName == tableEndColName)
            {
              break;
            }
            clearColName = GetNextColumnName(clearColName);
          }
          if (!firstRow.HasChildren)
          {
            sheetData.RemoveChild(firstRow);
          }
        }
      }
    }
    #endregion

    #region Create filter Tables

    /// <summary>
    /// Writes data directly under topLeftCellAddress without touching any table definition. Rows
    /// are then merged in two passes: by MergedRowIndex for first-level columns, then by
    /// MergedRowIndexLevel2 for level-2 columns.
    /// </summary>
    protected void BuildTableWithFilters<T>(WorksheetPart workSheetPart, string topLeftCellAddress, ExcelTableDefenitionModel<T> table, T[] dataRows) where T : class, IMergedRowIndex
    {
      var tableFirstColumn = ExtractColumnName(topLeftCellAddress);
      var tableStartRowNum = ExtractRowNumber(topLeftCellAddress);

      PushTableData(workSheetPart, table, dataRows, tableStartRowNum);

      MergeFirstLevelRows(workSheetPart, table, dataRows, tableStartRowNum + 1);
      MergeSecondLevelRows(workSheetPart, table, dataRows, tableStartRowNum + 1);
    }

    /// <summary>
    /// Merges runs of consecutive rows that share a MergedRowIndexLevel2 in every column flagged
    /// MergeColumnCellsLevel2. A run ends only when both values are non-null and differ, so a row
    /// with a null index extends the current run. For indexes [1, 1, 2] starting at row 5, only
    /// A5:A6 is merged. A new MergeCells container is attached only if it received at least one
    /// merge.
    /// </summary>
    private static void MergeSecondLevelRows<T>(WorksheetPart workSheetPart, ExcelTableDefenitionModel<T> table, T[] dataRows, int tableStartRowNum) where T : class, IMergedRowIndex
    {
      if (table.Columns.Any(c => c.MergeColumnCellsLevel2))
      {
        var isNewMergeCell = false;
        var mergeCells = workSheetPart.Worksheet.GetFirstChild<MergeCells>();
        if (mergeCells == null)
        {
          mergeCells = new MergeCells();
          isNewMergeCell = true;
        }

        var currentMergeCellRowIndex = 0;
        var currentRowIndex = 0;
        for (var rowIndex = 1; rowIndex < dataRows.Length; rowIndex++)
        {
          var prevDataRow = dataRows[currentMergeCellRowIndex];
          var currentDataRow = dataRows[rowIndex];
          if (prevDataRow.MergedRowIndexLevel2 != null
            && currentDataRow.MergedRowIndexLevel2 != null
            && prevDataRow.MergedRowIndexLevel2 != currentDataRow.MergedRowIndexLevel2)
          {
            if (currentMergeCellRowIndex != currentRowIndex)
            {
              foreach (var mergedColumn in table.Columns.Where(c => c.MergeColumnCellsLevel2))
              {
                var mergeCellReference = string.Format("{0}{1}:{0}{2}", mergedColumn.ColumnAddress, currentMergeCellRowIndex + tableStartRowNum, currentRowIndex + tableStartRowNum);
                var mergeCell = new MergeCell() { Reference = mergeCellReference };
                mergeCells.Append(mergeCell);
              }
            }
            currentMergeCellRowIndex = rowIndex;
          }
          currentRowIndex = rowIndex;
        }

        if (currentMergeCellRowIndex != currentRowIndex)
        {
          foreach (var mergedColumn in table.Columns.Where(c => c.MergeColumnCellsLevel2))
          {
            var mergeCellReference = string.Format("{0}{1}:{0}{2}", mergedColumn.ColumnAddress, currentMergeCellRowIndex + tableStartRowNum, currentRowIndex + tableStartRowNum);
            var mergeCell = new MergeCell() { Reference = mergeCellReference };
            mergeCells.Append(mergeCell);
          }
        }

        if (mergeCells.HasChildren & isNewMergeCell)
        {
          workSheetPart.Worksheet.AddChild(mergeCells);
        }
      }
    }

    /// <summary>
    /// Same run detection as the level-2 pass but on MergedRowIndex, and a null counts as a
    /// distinct value. Only columns flagged MergeColumnCells and not MergeColumnCellsLevel2 are
    /// merged, so each column is merged at one level only.
    /// </summary>
    private static void MergeFirstLevelRows<T>(WorksheetPart workSheetPart, ExcelTableDefenitionModel<T> table, T[] dataRows, int tableStartRowNum) where T : class, IMergedRowIndex
    {
      if (table.Columns.Any(c => c.MergeColumnCells))
      {
        var isNewMergeCell = false;
        var mergeCells = workSheetPart.Worksheet.GetFirstChild<MergeCells>();
        if (mergeCells == null)
        {
          mergeCells = new MergeCells();
          isNewMergeCell = true;
        }

        var currentMergeCellRowIndex = 0;
        var currentRowIndex = 0;
        for (var rowIndex = 1; rowIndex < dataRows.Length; rowIndex++)
        {
          var prevDataRow = dataRows[currentMergeCellRowIndex];
          var currentDataRow = dataRows[rowIndex];
          if (prevDataRow.MergedRowIndex != currentDataRow.MergedRowIndex)
          {
            if (currentMergeCellRowIndex != currentRowIndex)
            {
              foreach (var mergedColumn in table.Columns.Where(c => c.MergeColumnCells && !c.MergeColumnCellsLevel2))
              {
                var mergeCellReference = string.Format("{0}{1}:{0}{2}", mergedColumn.ColumnAddress, currentMergeCellRowIndex + tableStartRowNum, currentRowIndex + tableStartRowNum);
                var mergeCell = new MergeCell() { Reference = mergeCellReference };
                mergeCells.Append(mergeCell);
              }
            }
            currentMergeCellRowIndex = rowIndex;
          }
          currentRowIndex = rowIndex;
        }

        if (currentMergeCellRowIndex != currentRowIndex)
        {
          foreach (var mergedColumn in table.Columns.Where(c => c.MergeColumnCells && !c.MergeColumnCellsLevel2))
          {
            var mergeCellReference = string.Format("{0}{1}:{0}{2}", mergedColumn.ColumnAddress, currentMergeCellRowIndex + tableStartRowNum, currentRowIndex + tableStartRowNum);
            var mergeCell = new MergeCell() { Reference = mergeCellReference };
            mergeCells.Append(mergeCell);
          }
        }

        if (mergeCells.HasChildren & isNewMergeCell)
        {
          workSheetPart.Worksheet.AddChild(mergeCells);
        }
      }
    }

    /// <summary>
    /// Merges vertically each column flagged MergeColumnCells over runs of rows with equal
    /// GetMergeIndex markers. mergeCellsEnd points one row past the last row seen, so a run spans
    /// from start to end - 1 and merges only when it covers two or more rows. For markers [7, 7, 8]
    /// at row 5 this gives A5:A6 only. A flagged column without GetMergeIndex yields null for every
    /// row, which equals the initial marker, so all its rows merge into one block.
    /// </summary>
    protected static void MergeTableRowsByColumns<T>(WorksheetPart workSheetPart, ExcelTableDefenitionModel<T> table, T[] dataRows, int tableStartRowNum) where T : class
    {
      if (!table.Columns.Any(c => c.MergeColumnCells))
      {
        return;
      }

      var isNewMergeCell = false;
      var mergeCells = workSheetPart.Worksheet.GetFirstChild<MergeCells>();
      if (mergeCells == null)
      {
        mergeCells = new MergeCells();
        isNewMergeCell = true;
      }
      var mergedColumns = table.Columns.Where(x => x.MergeColumnCells).ToArray();
      var mergeMarkers = mergedColumns.ToDictionary(x => x, x => (long?)null);
      var mergeCellsStart = mergedColumns.ToDictionary(x => x, x => tableStartRowNum);
      var mergeCellsEnd = mergedColumns.ToDictionary(x => x, x => tableStartRowNum);
      foreach (var row in dataRows)
      {
        foreach (ExcelColumnDefenitionModel<T> column in mergedColumns)
        {
          long? currentMarker = column.GetMergeIndex?.Invoke(row);
          if (currentMarker != mergeMarkers[column])
          {
            if (mergeCellsStart[column] < mergeCellsEnd[column] - 1)
            {
              string mergeCellReference = $"{column.ColumnAddress}{mergeCellsStart[column]}:{column.ColumnAddress}{mergeCellsEnd[column] - 1}";
              var mergeCell = new MergeCell() { Reference = mergeCellReference };
              mergeCells.Append(mergeCell);
            }
            mergeCellsStart[column] = mergeCellsEnd[column];
            mergeMarkers[column] = currentMarker;
          }
          mergeCellsEnd[column]++;
        }
      }
      foreach (ExcelColumnDefenitionModel<T> column in mergedColumns)
      {
        if (mergeCellsStart[column] < mergeCellsEnd[column] - 1)
        {
          string mergeCellReference = $"{column.ColumnAddress}{mergeCellsStart[column]}:{column.ColumnAddress}{mergeCellsEnd[column] - 1}";
          var mergeCell = new MergeCell() { Reference = mergeCellReference };
          mergeCells.Append(mergeCell);
        }
      }


      if (mergeCells.HasChildren & isNewMergeCell)
      {
        workSheetPart.Worksheet.AddChild(mergeCells);
      }
    }

    #endregion

    #region Util Functions
    /// <summary>
    /// Widens the chart found by relationship id by expandColumnsCount columns. It throws
    /// InvalidOperationException if the sheet has no drawings or no anchor refers to the chart.
    /// </summary>
    protected void ExpandChartWidthOn(WorksheetPart sheetPart, string chartId, int expandColumnsCount)
    {
      if (sheetPart.DrawingsPart == null)
      {
        throw new InvalidOperationException("Drawing part is empty");
      }
      var anchor = GetChartAnchor(sheetPart.DrawingsPart.WorksheetDrawing, chartId);

      if (anchor == null)
      {
        throw new InvalidOperationException("Can't find chart anchor");
      }

      ExpandAnchorWidthOn(sheetPart, anchor, expandColumnsCount);
    }

    /// <summary>
    /// Estimates the target width in pixels: the current column span plus expandColumnsCount, times
    /// defaultColumnPixelWidth, minus both marker offsets divided by 10000. With from column 2, to
    /// column 6, zero offsets and 3 more columns, this is (4 + 3) * 63.18 = 442.26, rounded to 442.
    /// </summary>
    protected void ExpandAnchorWidthOn(WorksheetPart sheetPart, TwoCellAnchor anchor, int expandColumnsCount)
    {
      if (anchor == null)
      {
        throw new InvalidOperationException("Can't find chart anchor");
      }

      var width = (((int.Parse(anchor.ToMarker.ColumnId.Text) - int.Parse(anchor.FromMarker.ColumnId.Text)) +
        expandColumnsCount) * defaultColumnPixelWidth) - ((int.Parse(anchor.FromMarker.ColumnOffset.Text) +
        int.Parse(anchor.ToMarker.ColumnOffset.Text)) / 10000);
      ExpandAncorWidthPixels(sheetPart, anchor, (int)Math.Round(width, 0));
    }

    /// <summary>
    /// Walks columns right from the anchor's start, subtracting each column's free pixels from the
    /// width until it is used up. The overshoot fixes the offset inside the final column. Column
    /// ids in markers are zero-based, while GetColumnPixelWidth takes one-based indexes, hence the
    /// +1 here and the -1 at the end. For 100 pixels from column 0 with 64-pixel columns: 64 leaves
    /// 36, and the next column overshoots by 28, so the To marker becomes column 1 with offset 36 *
    /// 10000.
    /// </summary>
    protected void ExpandAncorWidthPixels(WorksheetPart sheetPart, TwoCellAnchor anchor, double width)
    {
      if (anchor == null)
      {
        throw new InvalidOperationException("Can't find chart anchor");
      }

      int currentColumn = int.Parse(anchor.FromMarker.ColumnId.Text) + 1;
      int columnWidth = GetColumnPixelWidth(sheetPart.Worksheet, currentColumn);
      int offset = int.Parse(anchor.FromMarker.ColumnOffset.Text) / 10000;

      while (width > 0)
      {
        int emptyWidthCurrent = columnWidth - offset;
        width -= emptyWidthCurrent;

        if (width > 0)
        {
          currentColumn++;
          columnWidth = GetColumnPixelWidth(sheetPart.Worksheet, currentColumn);
          offset = 0;
        }
        else
        {
          offset = (int)Math.Round((columnWidth + width) * 10000, 0);
        }
      }

      anchor.ToMarker.ColumnId.Text = (currentColumn - 1).ToString();
      anchor.ToMarker.ColumnOffset.Text = offset.ToString();
    }

    /// <summary>
    /// Grows the chart found by relationship id by expandRowsCount rows, with the same checks and
    /// exceptions as ExpandChartWidthOn.
    /// </summary>
    protected void ExpandChartHeightOn(WorksheetPart sheetPart, string chartId, int expandRowsCount)
    {
      if (sheetPart.DrawingsPart == null)
      {
        throw new InvalidOperationException("Drawing part is empty");
      }
      var anchor = GetChartAnchor(sheetPart.DrawingsPart.WorksheetDrawing, chartId);

      if (anchor == null)
      {
        throw new InvalidOperationException("Can't find chart anchor");
      }

      ExpandAncorHeightOn(sheetPart, anchor, expandRowsCount);
    }

    /// <summary>
    /// Vertical version of ExpandAnchorWidthOn with defaultRowPixelHeight as the per-row estimate.
    /// The result is passed on unrounded.
    /// </summary>
    protected void ExpandAncorHeightOn(WorksheetPart sheetPart, TwoCellAnchor anchor, int expandRowsCount)
    {
      if (anchor == null)
      {
        throw new InvalidOperationException("Can't find chart anchor");
      }

      var height = (((int.Parse(anchor.ToMarker.RowId.Text) - int.Parse(anchor.FromMarker.RowId.Text)) +
        expandRowsCount) * defaultRowPixelHeight) - ((int.Parse(anchor.FromMarker.RowOffset.Text) +
        int.Parse(anchor.ToMarker.RowOffset.Text)) / 10000);
      ExpandAncorHeightPixels(sheetPart, anchor, height);
    }

    /// <summary>
    /// Vertical version of ExpandAncorWidthPixels. It steps through rows one at a time and sets the
    /// To marker's zero-based row and the offset within it.
    /// </summary>
    protected void ExpandAncorHeightPixels(WorksheetPart sheetPart, TwoCellAnchor anchor, double height)
    {
      if (anchor == null)
      {
        throw new InvalidOperationException("Can't find chart anchor");
      }

      int currentRow = int.Parse(anchor.FromMarker.RowId.Text) + 1;
      int rowHeight = GetRowPixelHeight(sheetPart.Worksheet, currentRow);
      int offset = int.Parse(anchor.FromMarker.RowOffset.Text) / 10000;

      while (height > 0)
      {
        int emptyWidthCurrent = rowHeight - offset;
        height -= emptyWidthCurrent;

        if (height > 0)
        {
          currentRow++;
          rowHeight = GetRowPixelHeight(sheetPart.Worksheet, currentRow);
          offset = 0;
        }
        else
        {
          offset = (int)Math.Round((rowHeight + height) * 10000, 0);
        }
      }

      anchor.ToMarker.RowId.Text = (currentRow - 1).ToString();
      anchor.ToMarker.RowOffset.Text = (offset).ToString();
    }

    /// <summary>
    /// Reads the name as a base-26 number with digits 1 to 26, so "AB" gives 1 * 26 + 2 = 28.
    /// Lowercase input is upper-cased first, and null or empty input throws ArgumentNullException.
    /// </summary>
    protected int ConvertColumnNameToNumber(string columnName)
    {
      if (string.IsNullOrEmpty(columnName))
      {
        throw new ArgumentNullException("columnName");
      }

      columnName = columnName.ToUpperInvariant();

      int sum = 0;

      foreach (char colLetter in columnName)
      {
        sum *= 26;
        sum += (colLetter - 'A' + 1);
      }

      return sum;
    }

    /// <summary>
    /// Replaces the text of every shared string whose plain text equals the template. Rich-text
    /// items made of runs have no Text element, so they are not matched.
    /// </summary>
    protected void SetSharedStringValue(WorkbookPart workbook, string sharedStringTemplate, string value)
    {
      workbook.GetPartsOfType<SharedStringTablePart>()
       .SelectMany(x => x.SharedStringTable.OfType<SharedStringItem>())
       .Where(x => x.Text != null && x.Text.Text == sharedStringTemplate)
       .ToList()
       .ForEach(x => x.Text.Text = value);
    }

    /// <summary>
    /// Throws when called outside a build, because the shared string table belongs to
    /// innerDocument.
    /// </summary>
    protected int GetSharedStringIndex(string value)
    {
      if (innerDocument == null)
      {
        throw new NullReferenceException("innerDocument");
      }
      return CommonHelper.GetSharedStringIndex(innerDocument, value);
    }

    /// <summary>
    /// Resolves a cell style that carries only the given number format.
    /// </summary>
    protected uint GetCellStyleIndex(string format)
    {
      var model = new ExcelCellStyleDefinitionModel { Format = format };
      return StyleHelper.GetCellStyleIndex(innerDocument, model);
    }

    /// <summary>
    /// Sets the recalculate flag only when the formula already has a CalculateCell attribute. Other
    /// cells are left as they are.
    /// </summary>
    protected void MarkCellToRecalc(Worksheet sheet, string cellReference)
    {
      var targetCell = sheet.Descendants<Cell>().Where((c) => c.CellReference == cellReference).FirstOrDefault();
      if (targetCell != null && targetCell.CellFormula != null && targetCell.CellFormula.CalculateCell != null)
      {
        targetCell.CellFormula.CalculateCell.Value = true;
      }
    }
    /// <summary>
    /// Registers a cell in the calculation chain at most once per sheet and reference, checked
    /// through calcCellsCache. The first entry of an empty chain gets NewLevel set. The sheet id
    /// comes from workSheetIndexesCache or is looked up in the workbook's Sheets by relationship
    /// id.
    /// </summary>
    protected void AddCellToCalcChain(Worksheet sheet, string cellReference)
    {
      if (innerDocument == null)
      {
        throw new NullReferenceException("innerDocument");
      }
      EnsureCalcChainIsloaded();
      UInt32Value sheetIndex;
      if (!workSheetIndexesCache.TryGetValue(sheet, out sheetIndex))
      {
        sheetIndex = innerDocument.WorkbookPart.Workbook.Sheets
          .Elements<Sheet>().First(sh => (string)sh.Id == innerDocument.WorkbookPart.GetIdOfPart(sheet.WorksheetPart))
          .SheetId;
        workSheetIndexesCache.Add(sheet, sheetIndex);
      }

      var isNewChain = calcChain.CalculationChain.Elements<CalculationCell>().Count() == 0;

      var cacheKey = sheetIndex.Value.ToString() + "." + cellReference;
      CalculationCell calcCell;

      if (!calcCellsCache.TryGetValue(cacheKey, out calcCell))
      {
        if (!isNewChain)
        {
          calcCell = new CalculationCell() { CellReference = cellReference, SheetId = new Int32Value() { InnerText = sheetIndex } };
        }
        else
        {
          calcCell = new CalculationCell() { CellReference = cellReference, SheetId = new Int32Value() { InnerText = sheetIndex }, NewLevel = new BooleanValue(true) };
        }
        calcChain.CalculationChain.Append(calcCell);
        calcCellsCache.Add(cacheKey, calcCell);
      }
    }

    /// <summary>
    /// Writes a right-aligned label and its value on one row and moves cellReference past them. The
    /// label goes in the last column it needs, counted by subtracting each column's character width
    /// from the label length, so its text runs left into the preceding cells. The value follows in
    /// the next column. The reference then skips the columns the value's text spans, plus one more.
    /// For a 12-character label, columns 10 characters wide and start B3, the label lands in C3 and
    /// the value in D3. A value of 8 characters leaves the reference at E3. value must not be null
    /// because its ToString is used for the width.
    /// </summary>
    protected void PutTwoCellsAndMove(SheetData sheetData, ref string cellReference, string label, object value)
    {
      var sheet = sheetData.Parent as Worksheet;
      int currentRow = ExtractRowNumber(cellReference);
      string currentColumn = ExtractColumnName(cellReference);

      var row = sheetData.Elements<Row>().FirstOrDefault(r => r.RowIndex == currentRow) ?? CreateRow(sheetData, currentRow);

      int simbolsCount = label.Length;

      while (true)
      {
        int simbolsWidth = GetColumnSimbolsWidth(sheet, currentColumn);
        simbolsCount -= simbolsWidth;

        if (simbolsCount <= 0)
        {
          break;
        }

        currentColumn = GetNextColumnName(currentColumn);
      }

      cellReference = string.Format("{0}{1}", currentColumn, currentRow);

      // The right-aligned CellFormat is appended once per generator instance. Its index is the
      // count taken before appending, and Count is then bumped to match the new list length.
      if (rightSideTextStyleIndex == -1)
      {
        var alignmentRight = new DocumentFormat.OpenXml.Spreadsheet.CellFormat()
          {
            NumberFormatId = 0U,
            FontId = 0U,
            FillId = 0U,
            BorderId = 0U,
            FormatId = 0U,
            ApplyAlignment = true,
          };
        var alignment = new Alignment() { Horizontal = HorizontalAlignmentValues.Right };
        alignmentRight.Append(alignment);
        var styles = innerDocument.WorkbookPart.WorkbookStylesPart.Stylesheet;
        rightSideTextStyleIndex = (int)styles.CellFormats.Count.Value;
        styles.CellFormats.Append(alignmentRight);
        styles.CellFormats.Count = styles.CellFormats.Count.Value + 1U;
      }

      var cell = CellHelper.CreateCell(innerDocument, sheet, cellReference, label, null, null);
      cell.StyleIndex = new UInt32Value((uint)rightSideTextStyleIndex);
      InsertCellToRow(row, cell);

      currentColumn = GetNextColumnName(currentColumn);
      cellReference = string.Format("{0}{1}", currentColumn, currentRow);

      cell = CellHelper.CreateCell(innerDocument, sheet, cellReference, value, null, null);
      InsertCellToRow(row, cell);

      simbolsCount = value.ToString().Length;

      while (true)
      {
        int simbolsWidth = GetColumnSimbolsWidth(sheet, currentColumn);
        simbolsCount -= simbolsWidth;

        if (simbolsCount <= 0)
        {
          break;
        }

        currentColumn = GetNextColumnName(currentColumn);
      }

      currentColumn = GetNextColumnName(currentColumn);
      cellReference = string.Format("{0}{1}", currentColumn, currentRow);
    }

    #endregion        

    #region Column functions
    /// <summary>
    /// Counts from "A" with GetNextColumnName until the name is reached, so "C" gives 3. The name
    /// must be uppercase letters, because the loop ends only on an exact match.
    /// </summary>
    protected static int GetColumnIndex(string columnName)
    {
      int result = 1;
      string column = "A";

      while (column != columnName)
      {
        column = GetNextColumnName(column);
        result++;
      }

      return result;
    }
    #endregion       
    #region SheetSize Helpers
    protected static int GetRowPixelHeight(Worksheet workSheet, int rowIndex)
    {
      return CommonHelper.Size.GetRowPixelHeight(workSheet, rowIndex);
    }

    #region COLUMN WIDTH SETTING HELPERS
    /// <summary>
    /// Sets the width through the size helper and then on the Column element, marking it
    /// CustomWidth. The guard passed along is true only when the stored width differs from the new
    /// one.
    /// </summary>
    private static void SetColumnWidth(WorksheetPart workSheetPart, string columnAddress, double width)
    {
      CommonHelper.Size.SetColumnWidth(workSheetPart.Worksheet, columnAddress, width);
      AdjustColumnProperty(workSheetPart, columnAddress,
            c =>
            {
              c.Width = width;
              c.CustomWidth = true;
            },
            c => c.Width != width);      
    }

    private static void AdjustColumnProperty(WorksheetPart workSheetPart, string columnAddress, Action<Column> setter, Func<Column, bool> guardCondition)
    {
      ColumnHelper.AdjustColumnProperty(workSheetPart.Worksheet, columnAddress, setter, guardCondition);
    }
    #endregion
    protected static int GetColumnPixelWidth(Worksheet workSheet, int columnIndex)
    {
      return CommonHelper.Size.GetColumnPixelWidth(workSheet, columnIndex);
    }

    protected static int GetColumnSimbolsWidth(Worksheet workSheet, string currentColumn)
    {
      return CommonHelper.Size.GetColumnSimbolsWidth(workSheet, currentColumn);
    }
    #endregion

    #region PutCell
    /// <summary>
    /// The three overloads differ only in how the style is chosen: a fixed index, or a format
    /// string resolved to a style index. A blank format passes no style resolver, and the cell then
    /// keeps the style of the cell it replaces.
    /// </summary>
    protected void PutToCell(string sheetName, string cellReference, object value, object cachedValue, uint styleIndex)
    {
      var sheetData = SheetHelper.GetSheetData(innerDocument, sheetName);
      PutToCellInternal(sheetData, cellReference, value, cachedValue, () => styleIndex);
    }
    protected void PutToCell(SheetData sheetData, string cellReference, object value, object cachedValue, uint styleIndex)
    {
      PutToCellInternal(sheetData, cellReference, value, cachedValue, () => styleIndex);
    }
    protected void PutToCell(SheetData sheetData, string cellReference, object value, object cachedValue, string format = null)
    {
      PutToCellInternal(sheetData, cellReference, value, cachedValue, string.IsNullOrWhiteSpace(format) ? null : new Func<uint>(() => GetCellStyleIndex(format)));
    }
    /// <summary>
    /// Builds the new cell, and for a formula with a cached value replaces its CellValue with that
    /// value. A string cache sets the cell type to String. Other values are written raw when a
    /// style will be applied, or pre-formatted when none is. If a cell already exists in that
    /// column, it is updated in place: its children are replaced by copies and its type and style
    /// are copied over, so its position in the row is kept. Otherwise the new cell is inserted.
    /// Without a style resolver the old cell's StyleIndex carries over.
    /// </summary>
    private void PutToCellInternal(SheetData sheetData, string cellReference, object value, object cachedValue, Func<uint> getStyleIndex = null)
    {
      var sheet = sheetData.Parent as Worksheet;
      int currentRow = ExtractRowNumber(cellReference);
      string currentColumn = ExtractColumnName(cellReference);

      var row = sheetData.Elements<Row>().FirstOrDefault(r => r.RowIndex == currentRow) ?? CreateRow(sheetData, currentRow);

      var oldCell = row.Elements<Cell>().FirstOrDefault(c => ExtractColumnName(c.CellReference) == currentColumn);

      var cell = CellHelper.CreateCell(innerDocument, sheet, cellReference, value, null, null);

      if (cell.Elements<CellFormula>().Any() && cachedValue != null)
      {
        var cachedValueFormatted = "";
        if (cachedValue is string)
        {
          cell.DataType = CellValues.String;
          cachedValueFormatted = cachedValue.ToString();
        }
        else
        {
          if (getStyleIndex == null)
          {
            cachedValueFormatted = FormatValue(cachedValue);
          }
          else
          {
            cachedValueFormatted = RawValue(cachedValue);
          }
        }
        var cachedValueElement = new CellValue() { Text = cachedValueFormatted };
        cell.RemoveAllChildren<CellValue>();
        cell.Append(cachedValueElement);
      }


      if (getStyleIndex != null)
      {
        cell.StyleIndex = getStyleIndex();
      }
      else
      {
        cell.StyleIndex = oldCell?.StyleIndex;
      }

      if (oldCell != null)
      {
        oldCell.RemoveAllChildren();
        oldCell.DataType = cell.DataType;
        oldCell.StyleIndex = cell.StyleIndex;
        foreach (var childElement in cell.Elements())
        {
          oldCell.Append(childElement.CloneNode(true));
        }
      }
      else
      {
        if (getStyleIndex != null)
        {
          cell.StyleIndex = getStyleIndex();
        }
        InsertCellToRow(row, cell);
      }
    }

    #endregion

    #region GeneralRules
    /// <summary>
    /// Worksheet root elements are saved to their parts first, so the renamers work on the current
    /// content. Sheet names, table columns, cell formulas, chart formulas and defined names are
    /// then passed through GetTemplateLocalizedValue in that order. Shared strings come last
    /// through an overridable hook.
    /// </summary>
    protected virtual void UpdateLocalizations(SpreadsheetDocument document)
    {
      document.WorkbookPart.WorksheetParts.ToList().ForEach(p => p.RootElement.Save());
      Func<string, string> localize = GetTemplateLocalizedValue;
      new PageRenamer(localize)
        .UpdatePageLocalizations(document);
      new TableColumnRenamer(localize)
        .UpdateTablesLocalization(document);
      new CellFormulaRenamer(localize)
        .UpdateCellsFormulaLocalization(document);
      new ChartFormulaRenamer(localize)
        .UpdateAllFormulaLocalizations(document);
      new DefinedNameRenamer(localize)
        .UpdateDefinedNameLocalizations(document);
      UpdateSharedStringLocalizations(document);
    }

    protected virtual string GetTemplateLocalizedValue(string key)
    {
      return Localizer.Translate(key);
    }

    /// <summary>
    /// Empty by default. Subclasses that need shared strings localized replace it.
    /// </summary>
    protected virtual void UpdateSharedStringLocalizations(SpreadsheetDocument document)
    {
      //DO OVERRIDE
    }

    #endregion    

    /// <summary>
    /// Finds the graphic frame whose non-visual drawing name equals chartName and returns the
    /// relationship id of its chart. It throws InvalidOperationException when no frame has that
    /// name, and returns null when the frame holds no chart reference.
    /// </summary>
    protected string GetPartIdByChartName(WorksheetPart sheetpart, string chartName)
    {
      var chartFrames = (from a in sheetpart.DrawingsPart.WorksheetDrawing.Elements<TwoCellAnchor>()
                         from gf in a.Elements<GraphicFrame>()
                         select new
                         {
                           gFrame = gf,
                           prop = gf.GetFirstChild<NonVisualGraphicFrameProperties>()?.GetFirstChild<NonVisualDrawingProperties>()
                         }
                              ).Where(ss => ss.prop != null);
      var targetFrame = chartFrames
        .FirstOrDefault(ss => (string)ss.prop.Name == chartName);

      if (targetFrame == null)
      {
        throw new InvalidOperationException($"Can't find chart '{chartName}' on sheet '{sheetpart.Worksheet.SheetProperties.LocalName}'");
      }
      return targetFrame.gFrame.GetFirstChild<Graphic>()?.GetFirstChild<GraphicData>()?.GetFirstChild<ChartReference>()?.Id;
    }

    /// <summary>
    /// When the filter options include "EquipmentId", writes one label/value pair for that
    /// equipment item. The value is the name, with the inventory number appended only if one is
    /// set, and nothing is written when the item is not available. Otherwise the equipment selected
    /// by ItemIds and by any department filter is listed on a separate sheet. Filters must not be
    /// empty, because First() throws.
    /// </summary>
    protected void AddEquipmentFilter(SheetData destinationSheet, ref string filterCellAddress)
    {
      var filter = Filters.Values.First();
      var equipmentFilterOptions = GetFilterOptions();
      var equipmentDataService = serviceProvider.GetRequiredService<IEquipmentDataService>();
      if (equipmentFilterOptions.Contains("EquipmentId"))
      {
        EquipmentMainChannelModel equipment;
        if (equipmentDataService.TryGetAvailableEquipment(filter.EquipmentId, out equipment))
        {
          var val = string.IsNullOrWhiteSpace(equipment.InventoryNumber) ? equipment.Name : $"{equipment.Name} (№ {equipment.InventoryNumber})";
          PutTwoCellsAndMove(destinationSheet, ref filterCellAddress, $"{Localizer.Translate("equipment")}: ", val);
        }
      }
      else
      {
        var departmentFilter = Filters.Values.Select(v => v as DepartmentEventFilter).FirstOrDefault(v => v != null);
        var result = equipmentDataService.GetAvailableEquipments<EquipmentInventoryNumberModel>(filter.ItemIds?.ToArray(), departmentFilter?.Departments?.ToArray()).ToArray();
        AddEquipmentsPage(result);
      }
    }

    /// <summary>
    /// Adds a sheet listing equipment with columns A, B and C holding id, inventory number and
    /// name, under a new relationship id.
    /// </summary>
    protected void AddEquipmentsPage(EquipmentInventoryNumberModel[] equipmentList)
    {
      var columns = new[]
        {
          new ExcelColumnDefenitionModel<EquipmentInventoryNumberModel>("A", Localizer.Translate("code"), e => e.Id),
          new ExcelColumnDefenitionModel<EquipmentInventoryNumberModel>("B", Localizer.Translate("inventoryNumber"), e => e.InventoryNumber),
          new ExcelColumnDefenitionModel<EquipmentInventoryNumberModel>("C", Localizer.Translate("name"), e => e.Name),
        };
      AddCustomTablePage(CommonHelper.GetNew_rId(innerDocument), Localizer.Translate("equipments"), "SelectedEquipmentTable", columns, equipmentList);
    }

    #region MapperMetodsModels
    /// <summary>
    /// Projects the equipment whose ids are in the list into inventory-number models. Ids not found
    /// are simply absent from the result.
    /// </summary>
    protected virtual EquipmentInventoryNumberModel[] GetEquipmentModels(List<long> equipmentIdList)
    {
      return Query.All<Equipment>()
            .Where(eq => equipmentIdList.Contains(eq.Id))
            .Select(eq => new EquipmentInventoryNumberModel()
            {
              Id = eq.Id,
              InventoryNumber = eq.InventoryNumber,
              Name = eq.Name,
            })
            .ToArray();
    }

    /// <summary>
    /// Loads the listed products as id/name pairs and adds them on their own sheet through
    /// AddSelectedItemsPage.
    /// </summary>
    protected void AddProductsPage(List<long> productIdList)
    {
      var selectedItems = Query.All<ReferenceBookOfProducts>()
        .Where(p => productIdList.Contains(p.Id))
        .Select(p => new SelectItem<long>
        {
          Id = p.Id,
          Name = p.Name
        })
        .ToArray();
      AddSelectedItemsPage(CommonHelper.GetNew_rId(innerDocument), Localizer.Translate("products"), "SelectedProductTable", selectedItems);
    }

    #endregion

    #region ITEM_SELECTION

    protected void AddCustomTablePage<T>(string pageId, string pageName, string tableName, ExcelColumnDefenitionModel<T>[] columns, T[] items) where T : class
    {
      var defautTableStyle = GetDefaultTableStyle();
      AddCustomTablePage(pageId, pageName, tableName, defautTableStyle, columns, items);
    }
    /// <summary>
    /// Creates a new sheet holding one table and fills it. The SheetId is one more than the largest
    /// existing one, or 1 for an empty workbook. The order is needed because BuildSimpleTable finds
    /// the sheet through its entry in Sheets and finds the table on the worksheet part. It also
    /// starts from the two-row range that GenerateCustomTable and FillCustomTableHeadersSheet
    /// write.
    /// </summary>
    protected void AddCustomTablePage<T>(string pageId, string pageName, string tableName, TableStyleInfo tableStyle, ExcelColumnDefenitionModel<T>[] columns, T[] items) where T : class
    {
      var uniqueId = (uint)(innerDocument.WorkbookPart.Workbook.Sheets.Elements<Sheet>().Any() ? innerDocument.WorkbookPart.Workbook.Sheets.Elements<Sheet>().Select(sh => (int)sh.SheetId.Value).Max() + 1 : 1);

      var sheet = new Sheet()
            {
              Name = pageName,
              SheetId = uniqueId,
              Id = pageId
            };

      var workSheetPart = innerDocument.WorkbookPart
        .AddNewPart<WorksheetPart>(pageId);

      innerDocument.WorkbookPart.Workbook.Sheets.Append(sheet);
      var tableDefRId = CommonHelper.GetNew_rId(workSheetPart);
      var tableDefPart = workSheetPart.AddNewPart<TableDefinitionPart>(tableDefRId);

      GenerateCustomTable(tableDefPart, tableName, tableStyle, columns);
      FillCustomTableHeadersSheet(workSheetPart, tableDefRId, columns);
      var newtbl = new ExcelTableDefenitionModel<T>(tableName);
      for (var i = 0; i < columns.Length; i++)
      {
        newtbl.Columns.Add(columns[i]);
      }
      BuildSimpleTable(workSheetPart, newtbl, items);

      innerDocument.WorkbookPart.RootElement?.Save();
    }

    /// <summary>
    /// Turns a named table back into a plain range. The table part and its TablePart reference are
    /// removed, and a sheet-level AutoFilter over the same range keeps the filter buttons. Names
    /// are matched case-insensitively, and the method returns without change when the sheet has no
    /// TableParts.
    /// </summary>
    protected void ConvertTableToRange(string pageId, string tableName)
    {
      var worksheetPart = (WorksheetPart)innerDocument.WorkbookPart.GetPartById(pageId);
      var tableReference = GetTableRangeRefByName(worksheetPart, tableName);
      var worksheet = worksheetPart.Worksheet;
      var tableParts = worksheet.Elements<TableParts>().FirstOrDefault();
      if (tableParts == null)
      {
        return;
      }
      var tablePartsList = tableParts.Elements<TablePart>().ToList();
      foreach (var part in tablePartsList)
      {
        var partId = part.Id?.Value;
        if (!string.IsNullOrEmpty(partId))
        {
          var tableDefPart = worksheetPart.GetPartById(partId) as TableDefinitionPart;
          if (string.Equals(tableDefPart?.Table?.Name?.Value, tableName, StringComparison.OrdinalIgnoreCase))
          {
            worksheetPart.DeletePart(partId);
            part.Remove();
            break;
          }
        }
      }

      var autoFilter = new AutoFilter
      {
        Reference = tableReference
      };
      var sheetDataElement = worksheet.GetFirstChild<SheetData>();
      if (sheetDataElement != null)
      {
        // AutoFilter must follow SheetData in a worksheet's child order, hence the insert after
        // it. Append is the fallback when no SheetData exists.
        worksheet.InsertAfter(autoFilter, sheetDataElement);
      }
      else
      {
        worksheet.Append(autoFilter);
      }
      innerDocument.WorkbookPart.RootElement?.Save();
    }

    private static string GetTableRangeRefByName(WorksheetPart worksheetPart, string tableName)
    {
      foreach (var tableDefPart in worksheetPart.TableDefinitionParts)
      {
        if (string.Equals(tableDefPart.Table?.Name?.Value, tableName, StringComparison.OrdinalIgnoreCase))
        {
          return tableDefPart.Table?.Reference?.Value;
        }
      }

      return null;
    }

    protected void AddSelectedItemsPage(string pageId, string pageName, string tableName, SelectItem<long>[] selectedItems)
    {
      var columns = new[]
          {
            new ExcelColumnDefenitionModel<SelectItem<long>>("A", Localizer.Translate("code"), o => o.Id),
            new ExcelColumnDefenitionModel<SelectItem<long>>("B", Localizer.Translate("name"), o => o.Name),
          };

      AddCustomTablePage(pageId, pageName, tableName, columns, selectedItems);
    }
    /// <summary>
    /// Builds the worksheet XML from scratch: dimension, view, format properties, one 36-wide
    /// column per definition, a header row in row 1, margins and the reference to the table part.
    /// Addresses are sorted by length and then alphabetically, so "B" comes before "AA" when
    /// finding the first and last column. Header cells are written in array order, moving right
    /// from the first column. Elements are appended in the order SpreadsheetML requires for a
    /// worksheet.
    /// </summary>
    private void FillCustomTableHeadersSheet<T>(WorksheetPart part, string tableDefRId, ExcelColumnDefenitionModel<T>[] columnDefinitions) where T : class
    {
      uint columnsCount = (uint)columnDefinitions.Length;

      var startColumn = columnDefinitions.OrderBy(c => c.ColumnAddress.Length).ThenBy(c => c.ColumnAddress).First().ColumnAddress;
      var lastColumn = columnDefinitions.OrderBy(c => c.ColumnAddress.Length).ThenBy(c => c.ColumnAddress).Last().ColumnAddress;

      var rangeString = $"{startColumn}1:{lastColumn}2";

      var worksheet = new Worksheet() { MCAttributes = new MarkupCompatibilityAttributes() { Ignorable = "x14ac" } };
      worksheet.AddNamespaceDeclaration("r", @"http://schemas.openxmlformats.org/officeDocument/2006/relationships");
      worksheet.AddNamespaceDeclaration("mc", @"http://schemas.openxmlformats.org/markup-compatibility/2006");
      worksheet.AddNamespaceDeclaration("x14ac", @"http://schemas.microsoft.com/office/spreadsheetml/2009/9/ac");

      var dimension = new SheetDimension() { Reference = rangeString };
      var sheetViews = new SheetViews();
      var sheetView = new SheetView() { WorkbookViewId = (UInt32Value)0U };

      sheetViews.Append(sheetView);

      var sheetFormatProperties = new SheetFormatProperties() { DefaultRowHeight = 15D, DyDescent = 0.25D };

      var columns = new Columns();

      for (uint i = 0; i < columnsCount; i++)
      {
        var column = new Column() { Min = (UInt32Value)(i + 1), Max = (UInt32Value)(i + 1), Width = 36D, CustomWidth = true };
        columns.Append(column);
      }

      var sheetData = new SheetData();

      var row = new Row() { RowIndex = (UInt32Value)1U, Spans = new ListValue<StringValue>() { InnerText = "1:2" }, DyDescent = 0.25D };
      var startCellColumnName = startColumn;
      for (uint i = 0; i < columnsCount; i++)
      {
        var value = columnDefinitions[i].ColumnName;

        var cell = CellHelper.CreateCell(innerDocument, worksheet, $"{startCellColumnName}1", value, null, null);

        InsertCellToRow(row, cell);
        startCellColumnName = GetNextColumnName(startCellColumnName);
      }

      sheetData.Append(row);

      var pageMargins = new PageMargins() { Left = 0.7D, Right = 0.7D, Top = 0.75D, Bottom = 0.75D, Header = 0.3D, Footer = 0.3D };

      var tableParts = new TableParts() { Count = (UInt32Value)1U };
      var tablePart = new TablePart() { Id = tableDefRId };
      tableParts.Append(tablePart);

      worksheet.Append(dimension);
      worksheet.Append(sheetViews);
      worksheet.Append(sheetFormatProperties);
      worksheet.Append(columns);
      worksheet.Append(sheetData);
      worksheet.Append(pageMargins);
      worksheet.Append(tableParts);
      part.Worksheet = worksheet;
    }

    /// <summary>
    /// Defines the table over a header row and one data row, for example A1:C2 for three columns,
    /// with an AutoFilter over the same range. Table columns take ids from 1 in array order. The
    /// table id comes from the descending counter, so tables created by one instance do not share
    /// ids.
    /// </summary>
    protected void GenerateCustomTable<T>(TableDefinitionPart tableDefinitionPart, string tableName, TableStyleInfo tableStyle, ExcelColumnDefenitionModel<T>[] columnDefinitions) where T : class
    {
      uint columnsCount = (uint)columnDefinitions.Length;

      var startColumn = columnDefinitions.OrderBy(c => c.ColumnAddress.Length).ThenBy(c => c.ColumnAddress).First().ColumnAddress;
      var lastColumn = columnDefinitions.OrderBy(c => c.ColumnAddress.Length).ThenBy(c => c.ColumnAddress).Last().ColumnAddress;
      var dimensionsString = $"{startColumn}1:{lastColumn}2";

      var table = new Table()
      {
        Id = (UInt32Value)(uint)(additionalTableFreeIndex--),
        Name = tableName,
        DisplayName = tableName,
        Reference = dimensionsString,
        TotalsRowShown = false
      };

      var autoFilter = new AutoFilter() { Reference = dimensionsString };

      var tableColumns = new TableColumns() { Count = (UInt32Value)columnsCount };

      for (uint i = 0; i < columnsCount; i++)
      {
        var tableCol = new TableColumn() { Id = (UInt32Value)(i + 1), Name = columnDefinitions[i].ColumnName };
        tableColumns.Append(tableCol);
      }

      table.Append(autoFilter);
      table.Append(tableColumns);
      table.Append(tableStyle);

      tableDefinitionPart.Table = table;
    }

    #endregion

    #region PACKAGEPART

    /// <summary>
    /// Creates or overwrites the file and blocks on the async build. Disposing the document writes
    /// it to disk.
    /// </summary>
    public void CreatePackageAsFile(string filePath)
    {
      using (var document = SpreadsheetDocument.Create(filePath, SpreadsheetDocumentType.Workbook))
      {
        BuildPackageAsync(document).GetAwaiter().GetResult();
      }
    }

    /// <summary>
    /// The package must be disposed before the stream is read so that all parts are written.
    /// ToArray still works on a closed MemoryStream.
    /// </summary>
    public async Task<byte[]> CreatePackageAsBytesAsync()
    {
      using (var mstm = new System.IO.MemoryStream())
      {
        using (var package = SpreadsheetDocument.Create(mstm, SpreadsheetDocumentType.Workbook))
        {
          await BuildPackageAsync(package);
        }
        mstm.Flush();
        mstm.Close();
        return mstm.ToArray();
      }
    }

    /// <summary>
    /// The template is copied into an expandable MemoryStream and opened for editing, so the input
    /// array is never written to.
    /// </summary>
    public async Task<byte[]> CreatePackageAsByteAsync(byte[] documentTemplate)
    {
      using (var mstm = new System.IO.MemoryStream())
      {
        mstm.Write(documentTemplate, 0, documentTemplate.Length);
        mstm.Position = 0;
        using (var package = SpreadsheetDocument.Open(mstm, true))
        {
          await BuildPackageAsync(package);
        }
        mstm.Flush();
        mstm.Close();
        return mstm.ToArray();
      }
    }

    /// <summary>
    /// Runs the build in a fixed order: filters are converted before FillDocumentAsync, which may
    /// read them. Localization runs after filling so it covers what filling wrote. Calc settings
    /// make the spreadsheet app recompute every formula on open, which replaces the cached values
    /// written earlier.
    /// </summary>
    private async Task BuildPackageAsync(SpreadsheetDocument package)
    {
      using (DocumentScope.Open(package))
      {
        innerDocument = package;

        ConvertFilters();

        await FillDocumentAsync(package);
        BuildFooters(package);
        UpdateLocalizations(package);
        SetCalcSettings(package);
        AddLogo(package);

        package.PackageProperties.Title = this.GetType().Name;
      }
    }

    /// <summary>
    /// Each non-null filter converts itself with the schedule analytic service. A failure is logged
    /// as a warning and the build goes on with that filter unconverted.
    /// </summary>
    private void ConvertFilters()
    {
      if (Filters.Count == 0)
      {
        return;
      }

      var scheduleAnalyticService = serviceProvider.GetRequiredService<IScheduleAnalyticService>();
      foreach (var filter in Filters.Values.Where(filter => filter != null))
      {
        try
        {
          filter.ConvertSelf(scheduleAnalyticService);
        }
        catch (Exception ex)
        {
          logger.LogWarning(ex, "Failed to convert filter {FilterType} before building Excel report {ReportType}.", filter.GetType().FullName, GetType().FullName);
        }
      }
    }

    /// <summary>
    /// Creates CalculationProperties if missing, then sets automatic calculation and a full
    /// recalculation when the file is loaded.
    /// </summary>
    protected void SetCalcSettings(SpreadsheetDocument document)
    {
      if (document.WorkbookPart.Workbook.CalculationProperties == null)
      {
        document.WorkbookPart.Workbook.CalculationProperties = new CalculationProperties();
      }
      document.WorkbookPart.Workbook.CalculationProperties.CalculationMode = CalculateModeValues.Auto;
      document.WorkbookPart.Workbook.CalculationProperties.FullCalculationOnLoad = true;
    }

    private void AddLogo(SpreadsheetDocument package)
    {
      var sheets = SelectSheetsWithLogo(package);
      foreach (var sheet in sheets)
      {
        AdjustLogoOnSheet(package, sheet);
      }
    }

    /// <summary>
    /// By default only the sheet with the lowest SheetId gets the logo. Overrides can return more
    /// sheets or none.
    /// </summary>
    protected virtual IEnumerable<Sheet> SelectSheetsWithLogo(SpreadsheetDocument package)
    {
      return package.WorkbookPart.Workbook.Sheets
        .Elements<Sheet>()
        .OrderBy(s => s.SheetId.Value)
        .Take(1);
    }

    /// <summary>
    /// Makes sure the sheet has a DrawingsPart with a WorksheetDrawing root and a Drawing element
    /// that points to it. The Drawing element is inserted before the first sibling that must follow
    /// it in a worksheet, or appended when none exists. Any earlier logo is removed before the
    /// generator writes new content, so repeated builds do not stack logos.
    /// </summary>
    private void AdjustLogoOnSheet(SpreadsheetDocument package, Sheet firstSheet)
    {
      if (firstSheet == null)
      {
        return;
      }

      var fistSheetPart = package.WorkbookPart.GetPartById(firstSheet.Id.Value) as WorksheetPart;

      var drawingsPart = fistSheetPart.DrawingsPart;

      if (drawingsPart == null)
      {
        drawingsPart = fistSheetPart.AddNewPart<DrawingsPart>(CommonHelper.GetNew_rId(package, firstSheet.Name));
        var worksheetDrawing = new WorksheetDrawing();
        worksheetDrawing.AddNamespaceDeclaration("xdr", @"http://schemas.openxmlformats.org/drawingml/2006/spreadsheetDrawing");
        worksheetDrawing.AddNamespaceDeclaration("a", @"http://schemas.openxmlformats.org/drawingml/2006/main");
        drawingsPart.WorksheetDrawing = worksheetDrawing;
      }

      var sheet = fistSheetPart.Worksheet;
      var drawing = sheet.GetFirstChild<DocumentFormat.OpenXml.Spreadsheet.Drawing>();
      if (drawing == null)
      {
        var drawingPartId = fistSheetPart.GetIdOfPart(drawingsPart);
        drawing = new DocumentFormat.OpenXml.Spreadsheet.Drawing() { Id = drawingPartId };

        var insertPosition = sheet
          .Elements()
          .FirstOrDefault(element => element.LocalName == "legacyDrawing"
            || element.LocalName == "legacyDrawingHF"
            || element.LocalName == "drawingHF"
            || element.LocalName == "picture"
            || element.LocalName == "oleObjects"
            || element.LocalName == "tableParts"
            || element.LocalName == "controls"
            || element.LocalName == "webPublishItems"
            || element.LocalName == "extLst");

        if (insertPosition != null)
        {
          sheet.InsertBefore(drawing, insertPosition);
        }
        else
        {
          sheet.AppendChild(drawing);
        }
        sheet.Save();
      }

      RemoveOldLogoIfExists(drawingsPart.WorksheetDrawing);

      logoGenerator.GenerateLogoContent(drawingsPart);
      package.WorkbookPart.RootElement.Save();

    }

    /// <summary>
    /// Treats as the old logo a picture anchored exactly at the top-left corner: a TwoCellAnchor
    /// whose From marker is all zeros, or else an AbsoluteAnchor at 0,0. At most one such anchor is
    /// removed.
    /// </summary>
    private void RemoveOldLogoIfExists(WorksheetDrawing drawing)
    {
      var twoCellsAnchorCollection = drawing.Elements<TwoCellAnchor>().ToArray();

      var twoCellAnchor = twoCellsAnchorCollection.Where(anch => anch.FromMarker.ColumnId.Text == "0" &&
                                                  anch.FromMarker.ColumnOffset.Text == "0" &&
                                                  anch.FromMarker.RowId.Text == "0" &&
                                                  anch.FromMarker.RowOffset.Text == "0" &&
                                                  anch.Elements<DocumentFormat.OpenXml.Drawing.Spreadsheet.Picture>().Any())
        .FirstOrDefault();

      if (twoCellAnchor != null)
      {
        twoCellAnchor.Remove();
        return;
      }

      drawing.Elements<AbsoluteAnchor>()
        .Where(anch => anch.Position.X == 0 && anch.Position.Y == 0 && anch.Elements<DocumentFormat.OpenXml.Drawing.Spreadsheet.Picture>().Any())
        .FirstOrDefault()?.Remove();
    }

    /// <summary>
    /// Children are appended in column, column offset, row, row offset order, the order the marker
    /// schema requires. CreateCellMarkerTo does the same for the To marker.
    /// </summary>
    private static FromMarker CreateCellMarkerFrom(int colId, int colOffsetValue, int rowId, int rowOffsetValue)
    {
      var fromMarker = new FromMarker();
      var colIdElement = new ColumnId { Text = colId.ToString() };
      var colOffsetElement = new ColumnOffset { Text = colOffsetValue.ToString() };
      var rowIdElement = new RowId { Text = rowId.ToString() };
      var rowOffsetElement = new RowOffset { Text = rowOffsetValue.ToString() };
      fromMarker.Append(colIdElement);
      fromMarker.Append(colOffsetElement);
      fromMarker.Append(rowIdElement);
      fromMarker.Append(rowOffsetElement);

      return fromMarker;
    }

    private static ToMarker CreateCellMarkerTo(int colId, int colOffsetValue, int rowId, int rowOffsetValue)
    {
      var toMarker = new ToMarker();
      var colIdElement = new ColumnId { Text = colId.ToString() };
      var colOffsetElement = new ColumnOffset { Text = colOffsetValue.ToString() };
      var rowIdElement = new RowId { Text = rowId.ToString() };
      var rowOffsetElement = new RowOffset { Text = rowOffsetValue.ToString() };
      toMarker.Append(colIdElement);
      toMarker.Append(colOffsetElement);
      toMarker.Append(rowIdElement);
      toMarker.Append(rowOffsetElement);

      return toMarker;
    }

    /// <summary>
    /// Footer text uses header/footer codes: &amp;C starts the centered part with the initiator's
    /// name when one is known, and &amp;R the right part with the current local time. The first
    /// sheet is chosen by lowest SheetId, and First throws when the workbook has none.
    /// </summary>
    protected virtual void BuildFooters(SpreadsheetDocument package)
    {
      var footer = new HeaderFooter();
      var oddFotter = new OddFooter();
      if (ReportProps?.Initiator != null)
      {
        oddFotter.Text = $"&C{Localizer.Translate("user")}: {ReportProps.Initiator.DisplayName}" +
             $"&R{FormatValue(DateTime.Now)}";
      }
      else
      {
        oddFotter.Text = $"&R{FormatValue(DateTime.Now)}";
      }

      footer.Append(oddFotter);

      var firstSheet = package.WorkbookPart.Workbook.Sheets
        .Elements<Sheet>()
        .OrderBy(s => s.SheetId.Value)
        .First();

      var fistSheetPart = package.WorkbookPart.GetPartById(firstSheet.Id.Value) as WorksheetPart;
      var pageSetup = fistSheetPart.Worksheet.GetFirstChild<PageSetup>();
    }

    #endregion

    #region Additional functions

    /// <summary>
    /// Joins the names of the selected shifts with ", ". A localized non-working-time label is
    /// added at the end when breaks between shifts are included.
    /// </summary>
    protected string GetSelectedShiftNames(ShiftsFilter shiftsFilter)
    {
      var selectedNames = Query.All<ShiftName>()
        .Where(x => shiftsFilter.ShiftNameIds.Contains(x.Id))
        .Select(x => x.Name)
        .ToList();
      if (shiftsFilter.IncludeBreaksBetweenShifts)
      {
        selectedNames.Add(Localizer.Translate("nonWorkingTimeLabel"));
      }
      var names = string.Join(", ", selectedNames);
      return names;
    }

    protected string GetSelectedStateNames(IEnumerable<MachineStateType> selectedStates)
    {
      var names = selectedStates.Select(t => t.GetName());
      var joinedNames = string.Join(", ", names);
      return joinedNames;
    }

    #endregion

    #region Text Format

    /// <summary>
    /// Rotation is in 60000ths of a degree, the same unit BuildSimpleTextBodyProperties uses, so
    /// -5400000 turns the text -90 degrees.
    /// </summary>
    protected BodyProperties BuildRotatedTextBodyProperties()
    {
      return new BodyProperties
      {
        Rotation = -5400000,
        UseParagraphSpacing = true,
        VerticalOverflow = TextVerticalOverflowValues.Ellipsis,
        Wrap = TextWrappingValues.Square,
        LeftInset = 38100,
        TopInset = 19050,
        RightInset = 38100,
        BottomInset = 19050,
        Anchor = TextAnchoringTypeValues.Center,
        AnchorCenter = true
      };
    }

    protected DataLabelPosition BuildBottomDockedLabelPosition()
    {
      return new DataLabelPosition()
      {
        Val = DataLabelPositionValues.InsideBase
      };
    }

    /// <summary>
    /// rotationAngel is in degrees and converted to 60000ths of a degree, so 45 becomes 2700000.
    /// </summary>
    protected BodyProperties BuildSimpleTextBodyProperties(int rotationAngel = 0)
    {
      return new BodyProperties
      {
        Rotation = rotationAngel * 60_000,
        UseParagraphSpacing = true,
        VerticalOverflow = TextVerticalOverflowValues.Ellipsis,
        Wrap = TextWrappingValues.Square,
        LeftInset = 38100,
        TopInset = 19050,
        RightInset = 38100,
        BottomInset = 19050,
        Anchor = TextAnchoringTypeValues.Center,
        AnchorCenter = true
      };
    }

    /// <summary>
    /// A null params array is treated as no extra children. The body properties always come first
    /// in the result.
    /// </summary>
    protected TextProperties BuildTextProperties(BodyProperties textBodyProperties, params OpenXmlElement[] childs)
    {
      var properties = new TextProperties();
      properties.Append(textBodyProperties);
      foreach (var child in childs ?? Enumerable.Empty<OpenXmlElement>())
      {
        properties.Append(child);
      }
      return properties;
    }

    /// <summary>
    /// Builds a paragraph whose default run properties give the text a glow in the Background1
    /// scheme color. FontSize is in hundredths of a point, so 1100 is 11 pt.
    /// </summary>
    protected Paragraph BuildGlowingParagraph()
    {
      var parag = new Paragraph();
      var paragraphProps = new ParagraphProperties();
      var defaultRunProps = new DefaultRunProperties()
      {
        FontSize = 1100,
        Bold = false,
        Italic = false,
        Underline = TextUnderlineValues.None,
        Strike = TextStrikeValues.NoStrike,
        Kerning = 1200,
        Baseline = 0
      };

      var effectList = new EffectList();

      var glow = new Glow { Radius = 165_100 };

      var schemeColor = new SchemeColor { Val = SchemeColorValues.Background1 };
      glow.Append(schemeColor);
      effectList.Append(glow);

      defaultRunProps.Append(effectList);
      paragraphProps.Append(defaultRunProps);
      parag.Append(paragraphProps);
      return parag;
    }



    #endregion   

    /// <summary>
    /// The header text is passed as both value and cached value. With no format, the cell keeps the
    /// style of any cell already at that address.
    /// </summary>
    protected void AddReportHeader(SheetData sheetData, string header, string cellAddress = "C1")
    {
      PutToCell(sheetData, cellAddress, header, header);
    }

    /// <summary>
    /// Looks up the sheet by the fixed relationship id "rId1" and returns silently if no such
    /// worksheet exists.
    /// </summary>
    protected void AddReportHeader(string header, string cellAddress = "C1")
    {
      var sheetData = (innerDocument?.WorkbookPart?.GetPartById("rId1") as WorksheetPart)?.Worksheet?.Elements<SheetData>()?.FirstOrDefault();
      if (sheetData == null)
      {
        return;
      }
      AddReportHeader(sheetData, header, cellAddress);
    }

    /// <summary>
    /// Builds formula text from structured references: the current row's cell in the seconds
    /// column, and the SUM of that whole column as the total.
    /// </summary>
    public string BuildFormattedTime(string tableName, string secondsColumnName)
    {
      var secondsFunction = tableName + "[[#This Row], [" + secondsColumnName + "]]";
      var totalFunction = "SUM(" + tableName + "[" + secondsColumnName + "])";

      return BuildFormattedTimeFromCustomData(secondsFunction, totalFunction);
    }

    /// <summary>
    /// Returns formula text with no leading '=' that shows hours, minutes padded to two digits and
    /// this row's share of the total in percent. Hours and minutes use the rounded seconds, while
    /// the percent uses the unrounded value. A total of 0 gives 0 percent in place of a division
    /// error. For 5430 of 10860 seconds: hours ROUNDDOWN(5430 / 3600) = 1, minutes (5430 - 3600) /
    /// 60 = 30.5, shown as "30", percent 50.
    /// </summary>
    public string BuildFormattedTimeFromCustomData(string secondsFunction, string totalFunction)
    {
      var gatheredSeconds = $"ROUND({secondsFunction}, 0)";
      var hoursTarget = $"ROUNDDOWN({gatheredSeconds} / 3600, 0)";
      var minutesTarget = $"TEXT(ROUNDDOWN(({gatheredSeconds} - ({hoursTarget} * 3600)) / 60, 0), \"00\")";
      var percentTarget = $"TEXT(ROUND(IF({totalFunction} = 0, 0, {secondsFunction} / {totalFunction} * 100), 1), \"0,0\")";

      var formatted = hoursTarget + " & \"" + Localizer.Translate("hoursShort") + " \" & " + minutesTarget + " & \"" + Localizer.Translate("minutesShort") + " - \" & " + percentTarget + " & \"%\"";

      return formatted;
    }

    public string TimeSpanToString(TimeSpan current)
    {
      return BuildFormattedDuration(current.TotalSeconds);
    }

    public string TimeSpanToStringWithPercent(TimeSpan current, TimeSpan total)
    {
      return BuildFormattedTime(current.TotalSeconds, total.TotalSeconds);
    }

    /// <summary>
    /// Rounds to whole seconds before splitting, so 5430.4 of 10860 seconds gives 1 hour, 30
    /// minutes and 50.0 percent. The percent uses the unrounded input and is 0 when the total is 0.
    /// Hours are not capped at 24, and the percent's decimal separator follows the current culture.
    /// </summary>
    public string BuildFormattedTime(double secondsCurrent, double secondsTotal)
    {
      var seconds = Math.Round(secondsCurrent, 0);

      var hours = (int)(seconds / 3600);
      var minutes = (int)((seconds - (hours * 3600)) / 60);
      var percent = secondsTotal == 0 ? 0 : Math.Round(((secondsCurrent / secondsTotal) * 100), 1);

      return $"{hours}{Localizer.Translate("hoursShort")} {minutes:00}{Localizer.Translate("minutesShort")} - {percent:0.0}%";
    }

    /// <summary>
    /// Same split as BuildFormattedTime without the percent part: 5430 seconds gives 1 hour and
    /// "30" minutes.
    /// </summary>
    public string BuildFormattedDuration(double secondsCurrent)
    {
      var seconds = Math.Round(secondsCurrent, 0);

      var hours = (int)(seconds / 3600);
      var minutes = (int)((seconds - (hours * 3600)) / 60);

      return $"{hours}{Localizer.Translate("hoursShort")} {minutes:00}{Localizer.Translate("minutesShort")}";
    }

    /// <summary>
    /// Formula-text form of BuildFormattedDuration(double). secondsFunction can be any expression
    /// that yields seconds, and the result carries no leading '='.
    /// </summary>
    public string BuildFormattedDuration(string secondsFunction)
    {
      var gatheredSeconds = $"ROUND({secondsFunction}, 0)";
      var hoursTarget = $"ROUNDDOWN({gatheredSeconds} / 3600, 0)";
      var minutesTarget = $"TEXT(ROUNDDOWN(({gatheredSeconds} - ({hoursTarget} * 3600)) / 60, 0), \"00\")";

      var formatted = hoursTarget + " & \"" + Localizer.Translate("hoursShort") + " \" & " + minutesTarget + " & \"" + Localizer.Translate("minutesShort") + "\"";

      return formatted;
    }

  }
}
