/*
 * Fills a report workbook built with the Open XML SDK. It reads downtime data per equipment and
 * job into a table on the downtime-reasons sheet. It defines the RawData table, whose hidden
 * per-state seconds columns feed formula-driven formatted and label columns, and writes per-state
 * percentage labels to fixed cells. GetDataRows and GetDowntimeReasonsPageData take their input
 * through the DepartmentEventFilter entry of Filters, and CreateDataTable records the first raw
 * column letter and the first label column letter in dataColumn and labelColumn as it lays out
 * columns. InnerFillDocument creates the package's parts, each parent before its children, and
 * fills each one through its own generator method.
 */
using System;
using System.CodeDom.Compiler;
using System.Collections.Generic;
using System.Linq;
using System.Threading;
using DocumentFormat.OpenXml;
using DocumentFormat.OpenXml.CustomProperties;
using DocumentFormat.OpenXml.Drawing;
using DocumentFormat.OpenXml.Drawing.Charts;
using DocumentFormat.OpenXml.Office.CustomUI;
using DocumentFormat.OpenXml.Office2013.Excel;
using DocumentFormat.OpenXml.Packaging;
using DocumentFormat.OpenXml.Spreadsheet;
using DORSANEX.Core.Localization;
using Lanlafen.Aldelin.Host.DORSANEX.Excel;

namespace Lanlafen.Aldelin.Host.DORSANEX.Knowledge.ExcelReportTemplates
{
  public partial class BTL_StatesBarChartHorisontalWtihDowntimesTemplate : BaseExcelReportGenerator
  {
    /// <summary>
    /// Builds a table with five fixed columns A to E, then one column per downtime reason that
    /// occurs in at least one row, and writes it into the $DowntimeReasons$ sheet through
    /// BuildSimpleTable.
    /// </summary>
    private void FillDowntimeReasonPage(SpreadsheetDocument document)
    {
      var rows = GetDowntimeReasonsPageData();
      var allReasonsPreUsage = downtimeReasonService.GetAllReasonNames();
      var allUsedReasonsIds = rows.SelectMany(c => c.ReasonsDurationAndPercent.Keys).Distinct();
      // Reason names are limited to the ids actually used, so a reason with no duration in any row
      // gets no column.
      var allPossibleReasons = allReasonsPreUsage.Where(c=>allUsedReasonsIds.Contains(c.Key)).ToDictionary(c => c.Key, c => c.Value);

      // Reason columns start at index 5, which ColumnHelper turns into F, and they are sorted by
      // name; with used reasons named Cleaning and Setup they become F and G. A row without a
      // given reason yields null for that cell.
      var columns = new[]
      {
        new ExcelColumnDefenitionModel<GARRENORDowntimeReasonRowModel>("A", Localizer.Translate("EquipmentName"), (e) => e.EquipmentName) { Width = 25 },
        new ExcelColumnDefenitionModel<GARRENORDowntimeReasonRowModel>("B", Localizer.Translate("Description"), (e) => e.EquipmentDescription) { Width = 25 },
        new ExcelColumnDefenitionModel<GARRENORDowntimeReasonRowModel>("C", Localizer.Translate("Job"), (e) => e.JobName) { Width = 25 },
        new ExcelColumnDefenitionModel<GARRENORDowntimeReasonRowModel>("D", Localizer.Translate("TotalDuration"), (e) => e.JobTotalDurationAndPercent) { Width = 25 },
        new ExcelColumnDefenitionModel<GARRENORDowntimeReasonRowModel>("E", Localizer.Translate("Production"), (e) => e.ProductionDurationAndPercent) { Width = 25 }
      }.Union(allPossibleReasons.OrderBy(c=>c.Value).Select((reason, index) =>
         new ExcelColumnDefenitionModel<GARRENORDowntimeReasonRowModel>(ColumnHelper.GetColumnNameByIndex(index + 5), reason.Value, (e) => e.ReasonsDurationAndPercent.TryGetValue(reason.Key, out var percent) ? percent : null) { Width = 20 })).ToArray();
      var table = new ExcelTableDefenitionModel<GARRENORDowntimeReasonRowModel>("DowntimeReasonsTable");
      foreach (var column in columns)
        table.Columns.Add(column);
      var sheet = SheetHelper.GetSheetByName(document, "$DowntimeReasons$");
      BuildSimpleTable(sheet.WorksheetPart, table, rows);
    }

    /// <summary>
    /// Produces one row per equipment and job, ordered by equipment name and then by job name;
    /// equipment with no jobs produces no rows.
    /// </summary>
    private GARRENORDowntimeReasonRowModel[] GetDowntimeReasonsPageData()
    {
      var data = equipmentStateWithReasonPerEquipmentAndJobService.GetData((Filters[typeof(DepartmentEventFilter)] as DepartmentEventFilter));
      var result = new List<GARRENORDowntimeReasonRowModel>();
      foreach (var equipmentData in data.OrderBy(c=>c.EquipmentName))
      {
        foreach (var job in equipmentData.JobsWithDowntimeReasons.OrderBy(c=>c.Value.JobName))
        {
          var jobData = job.Value;
          result.Add(new GARRENORDowntimeReasonRowModel()
          {
            EquipmentId = equipmentData.EquipmentId,
            EquipmentName = equipmentData.EquipmentName,
            EquipmentDescription = equipmentData.EquipmentDescription,
            JobId = jobData.JobId,
            JobName = jobData.JobName,
            ReasonsDurationAndPercent = jobData.ReasonDurations.ToDictionary(c => c.Key, c => TimeSpanToStringWithPercent(c.Value, equipmentData.TotalDuration)),
            TotalDuration = equipmentData.TotalDuration,
            JobTotalDurationAndPercent = TimeSpanToStringWithPercent(jobData.TotalDuration, equipmentData.TotalDuration),
            ProductionDurationAndPercent = TimeSpanToStringWithPercent(jobData.ProductionDuration, equipmentData.TotalDuration)
          });
        }
      }

      return result.ToArray();
    }

    /// <summary>
    /// Lays out the RawData columns in a fixed sequence: code and name, one hidden raw-seconds
    /// column per state, a hidden total, one formatted column per state, a formatted total, then
    /// one label column per state. Letters are chained through curCell, so inserting a column
    /// shifts every later one.
    /// </summary>
    private ExcelTableDefenitionModel<WorkloadAnalyticsResult> CreateDataTable()
    {
      // Header of the hidden total column, made of two localized words joined by a comma; the
      // formulas below refer to the column by this exact text.
      var totalSecondsColumnName = string.Join(", ", Localizer.Translate("Total"), Localizer.Translate("Seconds_short"));
      // A label is blanked when its state is under 4% of the row total, for example 3 s of 100 s.
      // MAX(..., 1) keeps rows whose total is zero from dividing by zero. The {0} placeholder is
      // filled with the state's raw column name in the label columns below.
      string onlyIndicatorCondition = "ROUND(RawData[{0}], 0)" + " * 100 / MAX(RawData[[#This Row],[" + totalSecondsColumnName + "]], 1) < 4";
      // Template for a label cell: it is empty when the state is too small to show and otherwise
      // holds the formatted time. The {0} placeholder is still unfilled here.
      string labelValue = "=IF(" + onlyIndicatorCondition + ", \"\", " + BuildFormattedTimeFromCustomData("RawData[{0}]", "RawData[" + totalSecondsColumnName + "]") + ")";

      var table = new ExcelTableDefenitionModel<WorkloadAnalyticsResult>("RawData");
      table.Columns.Add(
        new ExcelColumnDefenitionModel<WorkloadAnalyticsResult>("A", Localizer.Translate("EquipmentCode"), o => o.WorkCenterId));
      table.Columns.Add(
        new ExcelColumnDefenitionModel<WorkloadAnalyticsResult>("B", Localizer.Translate("Equipment"), o => o.WorkCenterName));
      // curCell holds the last assigned letter; each new column takes GetNextColumnName of it, so
      // the first state column follows B.
      var curCell = "B";
      foreach (var state in ReportedState.GetStates())
      {
        table.Columns.Add(new ExcelColumnDefenitionModel<WorkloadAnalyticsResult>(curCell = GetNextColumnName(curCell), state.GetRawDataColumnName(Localizer), o => state.GetValue(o)) { Hidden = true });
        // dataColumn keeps the letter of the first raw state column; because it is set only while
        // null, a later call leaves the earlier value in place.
        if (dataColumn == null)
          dataColumn = curCell;
      }

      // The total is a live SUM over the raw state columns of the same row, and a second delegate
      // supplies the same figure computed in code through StateDurationsSum.
      table.Columns.Add(new ExcelColumnDefenitionModel<WorkloadAnalyticsResult>(curCell = GetNextColumnName(curCell), totalSecondsColumnName, o => $"=SUM(RawData[[#This Row],{ReportedState.GetRawDataColumnsRange(Localizer)}])", o => StateDurationsSum(o.StateDurations)) { Hidden = true });

      foreach (var state in ReportedState.GetStates())
      {
        table.Columns.Add(new ExcelColumnDefenitionModel<WorkloadAnalyticsResult>(curCell = GetNextColumnName(curCell), state.GetFormattedDataColumnName(Localizer), o => state.GetFormattedValueFormula(this, o)) { Width = 21 });
      }

      table.Columns.Add(new ExcelColumnDefenitionModel<WorkloadAnalyticsResult>(curCell = GetNextColumnName(curCell), Localizer.Translate("Total"), o => "=" + BuildFormattedDuration(string.Format("RawData[[#This Row],[{0}]]", totalSecondsColumnName))) { Width = 21 });
      foreach (var state in ReportedState.GetStates())
      {
        table.Columns.Add(new ExcelColumnDefenitionModel<WorkloadAnalyticsResult>(curCell = GetNextColumnName(curCell), Localizer.Translate(state.LegendResourceKey), o => string.Format(labelValue, state.GetRawDataColumnName(Localizer)), state.CacheValueGetter(Localizer)));
        // labelColumn likewise keeps the letter of the first label column, set only while null.
        if (labelColumn == null)
          labelColumn = curCell;
      }

      return table;
    }

    /// <summary>
    /// Writes one label per state into fixed cells, pairing states with the eight addresses in
    /// order; states beyond the eighth get no label, and with fewer states the later cells are left
    /// untouched.
    /// </summary>
    private void UpdateFirstSheetIndicatorLabels(WorkloadAnalyticsResult[] dataRows, SheetData sheet)
    {
      var totalDurationInSeconds = dataRows.Sum(r => StateDurationsSum(r.StateDurations));      
      // The formula shows the state's share of the summed raw columns with the format 0,0, or
      // nothing when that sum is zero; MAX(1, ...) keeps the division defined.
      var formula = "=CONCATENATE(\"{0} - \", IF(SUM(RawData[" + ReportedState.GetRawDataColumnsRange(Localizer) + "]) = 0,\"\", TEXT(SUM(RawData[{0}])/MAX(1,SUM(RawData[" + ReportedState.GetRawDataColumnsRange(Localizer) + "]))*100,\"0,0\")),\" % \")";
      var data = ReportedState.GetStates().Zip(
        new[] { "D6", "H6", "L6", "P6", "D8", "H8", "L8", "P8" },
        (state, cell) => new { state, cell }
      );
      foreach (var label in data)
      {
        // The text passed alongside the formula is computed in code: 30 s of a 120 s total gives
        // the state name followed by 25.0 %, and with no rows the percentage is 0.
        var percent = dataRows.Any() ? dataRows.Sum(r => label.state.GetValue(r)) / totalDurationInSeconds * 100 : 0;
        PutToCell(sheet, label.cell, string.Format(formula, label.state.GetRawDataColumnName(Localizer)), string.Format("{1} - {0:0.0} %", percent, label.state.GetRawDataColumnName(Localizer)), null);
      }
    }

    /// <summary>
    /// Virtual, so a derived template can supply rows another way. Null department, item, shift and
    /// job-type values from the filter are replaced by empty ones before querying.
    /// </summary>
    protected virtual WorkloadAnalyticsResult[] GetDataRows()
    {
      var filter = Filters[typeof(DepartmentEventFilter)];
      var queryFilter = new WorkloadAnalyticsFilter
      {
        DepartmentIds = (filter as DepartmentEventFilter)?.Departments ?? new List<long>(),
        WorkCenterIds = filter.ItemIds ?? new List<long>(),
        From = filter.DateTimeOffsetFrom,
        To = filter.DateTimeOffsetUntil,
        PeriodType = filter.PeriodType?.Id,
        Shifts = filter.Shifts ?? ShiftsFilter.Empty,
        ShowJobTypes = filter.ShowJobTypes ?? Array.Empty<StateCoverType>()
      };
      // Blocks on the asynchronous query with no cancellation and copies the result into an array.
      return workloadAnalytic.GetDataAsync(queryFilter, CancellationToken.None).GetAwaiter().GetResult().ToArray();
    }


    /// <summary>
    /// Creates the workbook package part by part, adding each child to a parent created earlier, so
    /// the order of these calls follows the part tree. Relationship ids are scoped to their parent,
    /// which is why rId1 to rId3 recur under different parents.
    /// </summary>
    private void InnerFillDocument(SpreadsheetDocument document)
    {
      ExtendedFilePropertiesPart extendedFilePropertiesPart1 = document.AddNewPart<ExtendedFilePropertiesPart>("rId3");
      GenerateExtendedFilePropertiesPart1Content(extendedFilePropertiesPart1);

      WorkbookPart workbookPart1 = document.AddWorkbookPart();
      GenerateWorkbookPart1Content(workbookPart1);

      CustomXmlPart customXmlPart1 = workbookPart1.AddNewPart<CustomXmlPart>("application/xml", "rId8");
      GenerateCustomXmlPart1Content(customXmlPart1);

      CustomXmlPropertiesPart customXmlPropertiesPart1 = customXmlPart1.AddNewPart<CustomXmlPropertiesPart>("rId1");
      GenerateCustomXmlPropertiesPart1Content(customXmlPropertiesPart1);

      // Three worksheets are created here; only the third receives a drawing, which holds an image
      // and a chart.
      WorksheetPart worksheetPart1 = workbookPart1.AddNewPart<WorksheetPart>("rId3");
      GenerateWorksheetPart1Content(worksheetPart1);

      TableDefinitionPart tableDefinitionPart1 = worksheetPart1.AddNewPart<TableDefinitionPart>("rId1");
      GenerateTableDefinitionPart1Content(tableDefinitionPart1);

      CalculationChainPart calculationChainPart1 = workbookPart1.AddNewPart<CalculationChainPart>("rId7");
      GenerateCalculationChainPart1Content(calculationChainPart1);

      WorksheetPart worksheetPart2 = workbookPart1.AddNewPart<WorksheetPart>("rId2");
      GenerateWorksheetPart2Content(worksheetPart2);

      TableDefinitionPart tableDefinitionPart2 = worksheetPart2.AddNewPart<TableDefinitionPart>("rId2");
      GenerateTableDefinitionPart2Content(tableDefinitionPart2);

      SpreadsheetPrinterSettingsPart spreadsheetPrinterSettingsPart1 = worksheetPart2.AddNewPart<SpreadsheetPrinterSettingsPart>("rId1");
      GenerateSpreadsheetPrinterSettingsPart1Content(spreadsheetPrinterSettingsPart1);

      WorksheetPart worksheetPart3 = workbookPart1.AddNewPart<WorksheetPart>("rId1");
      GenerateWorksheetPart3Content(worksheetPart3);

      DrawingsPart drawingsPart1 = worksheetPart3.AddNewPart<DrawingsPart>("rId2");
      GenerateDrawingsPart1Content(drawingsPart1);

      ImagePart imagePart1 = drawingsPart1.AddNewPart<ImagePart>("image/png", "rId2");
      GenerateImagePart1Content(imagePart1);

      ChartPart chartPart1 = drawingsPart1.AddNewPart<ChartPart>("rId1");
      GenerateChartPart1Content(chartPart1);

      ChartColorStylePart chartColorStylePart1 = chartPart1.AddNewPart<ChartColorStylePart>("rId2");
      GenerateChartColorStylePart1Content(chartColorStylePart1);

      ChartStylePart chartStylePart1 = chartPart1.AddNewPart<ChartStylePart>("rId1");
      GenerateChartStylePart1Content(chartStylePart1);

      SpreadsheetPrinterSettingsPart spreadsheetPrinterSettingsPart2 = worksheetPart3.AddNewPart<SpreadsheetPrinterSettingsPart>("rId1");
      GenerateSpreadsheetPrinterSettingsPart2Content(spreadsheetPrinterSettingsPart2);

      SharedStringTablePart sharedStringTablePart1 = workbookPart1.AddNewPart<SharedStringTablePart>("rId6");
      GenerateSharedStringTablePart1Content(sharedStringTablePart1);

      WorkbookStylesPart workbookStylesPart1 = workbookPart1.AddNewPart<WorkbookStylesPart>("rId5");
      GenerateWorkbookStylesPart1Content(workbookStylesPart1);

      ThemePart themePart1 = workbookPart1.AddNewPart<ThemePart>("rId4");
      GenerateThemePart1Content(themePart1);

      // Package properties are set last, after every part exists.
      SetPackageProperties(document);
    }
  }
}
