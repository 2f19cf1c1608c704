/*
 * Builds a downtime-assessment Excel report from a workbook template. Localized text replaces the
 * template's shared-string placeholders, and then UpdateWithData fills the "$Main$" sheet. Each
 * piece of equipment becomes one head row, with totals and reasons summed across all its shifts,
 * followed by per-shift rows. A shift gets one row per machine refill, or a single row when it has
 * none. Column definitions read values from these flat rows, and the same rows drive merging, the
 * auto-filter and the period and shift-list captions.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using System.Threading.Tasks;
using DORSANEX.Core.Localization;
using DocumentFormat.OpenXml;
using DocumentFormat.OpenXml.Packaging;
using DocumentFormat.OpenXml.Spreadsheet;
using Microsoft.Extensions.DependencyInjection;
using Lanlafen.Aldelin.Host.DORSANEX.AnaliticsData;
using Lanlafen.Aldelin.Host.DORSANEX.Analitycs;
using Lanlafen.Aldelin.Host.DORSANEX.Excel;

namespace Lanlafen.Aldelin.Host.DORSANEX.Knowledge.GARRENOR.ExcelReportTemplates;

public partial class GARRENOR_DowntimeReasonsAssesmentF : BaseExcelReportGenerator
{
    private DowntimeReasonsAssesmentService dataService;

    private IDowntimeReasonService downtimeReasonService;

    /// <summary>
    /// Rounds total hours to one decimal, so 2h20m (2.333h) becomes 2.3 before the fixed suffix is
    /// added. The interpolation uses the current culture's decimal separator.
    /// </summary>
    public static string Format(TimeSpan duration)
    {
        double value = Math.Round(duration.TotalHours, 1);
        return $"{value}ч";
    }

    /// <summary>
    /// A null duration gives an empty cell. A zero total gives 0% and so avoids dividing by zero.
    /// For example, 3h out of 12h gives Format(3h) followed by " (25.0%)".
    /// </summary>
    public static string Format(TimeSpan? duration, TimeSpan totalDuration)
    {
        if (!duration.HasValue)
        {
            return string.Empty;
        }
        double value = (totalDuration == TimeSpan.Zero) ? 0.0 : Math.Round(duration.Value.TotalSeconds / totalDuration.TotalSeconds * 100.0, 1);
        return $"{Format(duration.Value)} ({value:0.0}%)";
    }

    private IEnumerable<DowntimeReasonAssessmentFlatModel> ToFlatModel(DowntimeReasonAssessmentModel model)
    {
        // Gathers the non-null refills of every shift. The query is lazy, so Any and Sum below
        // each enumerate the shifts again.
        IEnumerable<MachineRefillOrderInfo> refillOrderTotals = model.AssessmentByShifts.SelectMany((AssessmentByShift x) => x.MachineRefills).Where((MachineRefillOrderInfo x) => x != null);
        // The head row has IsHead set and an empty ShiftName. Its durations are sums over all
        // shifts, and its reason lists are regrouped across shifts. MachineRefill stays null when
        // no shift has a refill; otherwise it holds one model whose Duration is the summed refill
        // time.
        yield return new DowntimeReasonAssessmentFlatModel
        {
            IsHead = true,
            DepartmentId = model.DepartmentId,
            DepartmentName = model.DepartmentName,
            EquipmentId = model.EquipmentId,
            EquipmentName = model.EquipmentName,
            ShiftName = string.Empty,
            TotalDuration = model.AssessmentByShifts.Sum((AssessmentByShift x) => x.TotalDuration),
            ProductionDuration = model.AssessmentByShifts.Sum((AssessmentByShift x) => x.ProductionDuration),
            DowntimeDuration = model.AssessmentByShifts.Sum((AssessmentByShift x) => x.DowntimeDuration),
            TechnologicalTotalDuration = model.AssessmentByShifts.Sum((AssessmentByShift x) => x.TechnologicalDowntimes.TotalDuration),
            EmergencyTotalDuration = model.AssessmentByShifts.Sum((AssessmentByShift x) => x.EmergencyDowntimes.TotalDuration),
            OrderTotalDuration = model.AssessmentByShifts.Sum((AssessmentByShift x) => x.OrderDowntimes.TotalDuration),
            AnotherDowntimesDuration = model.AssessmentByShifts.Sum((AssessmentByShift x) => x.AnotherDowntimesDuration),
            TechnologicalDowntimes = GetAgregated(model.AssessmentByShifts.SelectMany((AssessmentByShift x) => x.TechnologicalDowntimes.Reasons)),
            EmergencyDowntimes = GetAgregated(model.AssessmentByShifts.SelectMany((AssessmentByShift x) => x.EmergencyDowntimes.Reasons)),
            OrderDowntimes = GetAgregated(model.AssessmentByShifts.SelectMany((AssessmentByShift x) => x.OrderDowntimes.Reasons)),
            MachineRefill = ((!refillOrderTotals.Any()) ? null : new MachineRefillOrderFlatModel
            {
                Duration = refillOrderTotals.Sum((MachineRefillOrderInfo x) => x.Duration)
            })
        };
        // Each shift's reason lists are aggregated once and shared by every row emitted for that
        // shift.
        foreach (AssessmentByShift shiftItem in model.AssessmentByShifts)
        {
            ReasonDurationData[] tech = GetAgregated(shiftItem.TechnologicalDowntimes.Reasons);
            ReasonDurationData[] emg = GetAgregated(shiftItem.EmergencyDowntimes.Reasons);
            ReasonDurationData[] order = GetAgregated(shiftItem.OrderDowntimes.Reasons);
            MachineRefillOrderFlatModel[] refills = (from x in shiftItem.MachineRefills
                select new MachineRefillOrderFlatModel(x)).ToArray();
            // A shift without refills still needs a row. The one-element array holds a null, so
            // exactly one row is emitted with MachineRefill null.
            if (refills.Length == 0)
            {
                refills = new MachineRefillOrderFlatModel[1];
            }
            foreach (MachineRefillOrderFlatModel refilll in refills)
            {
                // Rows for the same shift repeat the shift's totals and reasons and differ only in
                // MachineRefill. ShiftIndex is 1-based, taken from Array.IndexOf on the shift
                // array. Category totals here are re-summed from the aggregated reasons, whereas
                // the head row sums each shift's own TotalDuration values.
                yield return new DowntimeReasonAssessmentFlatModel
                {
                    DepartmentId = model.DepartmentId,
                    DepartmentName = model.DepartmentName,
                    EquipmentId = model.EquipmentId,
                    EquipmentName = model.EquipmentName,
                    ShiftIndex = Array.IndexOf(model.AssessmentByShifts, shiftItem) + 1,
                    ShiftName = shiftItem.ShiftName,
                    TotalDuration = shiftItem.TotalDuration,
                    ProductionDuration = shiftItem.ProductionDuration,
                    DowntimeDuration = shiftItem.DowntimeDuration,
                    AnotherDowntimesDuration = shiftItem.AnotherDowntimesDuration,
                    TechnologicalDowntimes = tech,
                    EmergencyDowntimes = emg,
                    OrderDowntimes = order,
                    TechnologicalTotalDuration = tech.Sum((ReasonDurationData x) => x.ReasonDuration),
                    EmergencyTotalDuration = emg.Sum((ReasonDurationData x) => x.ReasonDuration),
                    OrderTotalDuration = order.Sum((ReasonDurationData x) => x.ReasonDuration),
                    MachineRefill = refilll
                };
            }
        }
    }

    /// <summary>
    /// Merges entries that share a ReasonName by summing their durations, then sorts them by name
    /// with the default string comparer. For example, [A 1h, B 2h, A 30m] gives [A 1.5h, B 2h]. An
    /// empty source gives an empty array.
    /// </summary>
    private ReasonDurationData[] GetAgregated(IEnumerable<ReasonDurationData> source)
    {
        return (from gr in source.GroupBy((ReasonDurationData x) => x.ReasonName)
            select new ReasonDurationData
            {
                ReasonName = gr.Key,
                ReasonDuration = gr.Sum((ReasonDurationData x) => x.ReasonDuration)
            }).OrderBy((ReasonDurationData x) => x.ReasonName).ToArray();
    }

    /// <summary>
    /// Keys of the filter inputs this report asks for: department/equipment and a start and end
    /// date.
    /// </summary>
    public override string[] GetFilterOptions()
    {
        return new string[3] { "DepartmentAndEquipment", "StartDate", "EndDate" };
    }

    /// <summary>
    /// The single filter type whose instance UpdateWithData later looks up in base.Filters.
    /// </summary>
    public override Type[] GetFilterTypes()
    {
        return new Type[1] { typeof(DepartmentEventFilter) };
    }

    /// <summary>
    /// GetRequiredService throws if either service is not registered, so construction fails early
    /// rather than during filling.
    /// </summary>
    public GARRENOR_DowntimeReasonsAssesmentF(IServiceProvider services, ILocalizationService<LocalizationResources> localizer)
        : base(services, localizer)
    {
        dataService = ServiceProviderServiceExtensions.GetRequiredService<DowntimeReasonsAssesmentService>(services);
        downtimeReasonService = ServiceProviderServiceExtensions.GetRequiredService<IDowntimeReasonService>(services);
    }

    /// <summary>
    /// The base placeholders are replaced first. Each call then swaps a template token in the
    /// shared string table for its translated text.
    /// </summary>
    protected override void UpdateSharedStringLocalizations(SpreadsheetDocument document)
    {
        base.UpdateSharedStringLocalizations(document);
        SetSharedStringValue(document.WorkbookPart, "$Header$", Localizer.Translate("DowntimeAssessment"));
        SetSharedStringValue(document.WorkbookPart, "$Department$", Localizer.Translate("Department"));
        SetSharedStringValue(document.WorkbookPart, "$Equipment$", Localizer.Translate("Equipment"));
        SetSharedStringValue(document.WorkbookPart, "$TotalDuration$", Localizer.Translate("TotalDuration"));
        SetSharedStringValue(document.WorkbookPart, "$Production$", Localizer.Translate("Production"));
        SetSharedStringValue(document.WorkbookPart, "$Downtime$", Localizer.Translate("Downtime"));
        SetSharedStringValue(document.WorkbookPart, "$AnotherDowntimes$", Localizer.Translate("AnotherDowntimes"));
        SetSharedStringValue(document.WorkbookPart, "$Name$", Localizer.Translate("Name"));
        SetSharedStringValue(document.WorkbookPart, "$Duration$", Localizer.Translate("Duration"));
        SetSharedStringValue(document.WorkbookPart, "$Start$", Localizer.Translate("Start"));
        SetSharedStringValue(document.WorkbookPart, "$End$", Localizer.Translate("End"));
        SetSharedStringValue(document.WorkbookPart, "$Technologicals$", Localizer.Translate("Technological"));
        SetSharedStringValue(document.WorkbookPart, "$Emergency$", Localizer.Translate("Emergency"));
        SetSharedStringValue(document.WorkbookPart, "$WaitOrder$", Localizer.Translate("WaitOrder"));
        SetSharedStringValue(document.WorkbookPart, "$MachineRefill$", Localizer.Translate("MachineRefill"));
    }

    /// <summary>
    /// Runs both steps synchronously in this order and returns an already completed task.
    /// </summary>
    protected override Task FillDocumentAsync(SpreadsheetDocument document)
    {
        InnerFillDocument(document);
        UpdateWithData(document);
        return Task.CompletedTask;
    }

    /// <summary>
    /// A plain column with no cell merging.
    /// </summary>
    private ExcelColumnDefenitionModel<DowntimeReasonAssessmentFlatModel> Create(string columnAddress, string columnName, Func<DowntimeReasonAssessmentFlatModel, object> valueFunc)
    {
        return new ExcelColumnDefenitionModel<DowntimeReasonAssessmentFlatModel>(columnAddress, columnName, valueFunc, false, false);
    }

    /// <summary>
    /// A column whose vertically adjacent cells are merged, with indexFunc supplying the key that
    /// groups rows into one merged cell.
    /// </summary>
    private ExcelColumnDefenitionModel<DowntimeReasonAssessmentFlatModel> CreateMerged(string columnAddress, string columnName, Func<DowntimeReasonAssessmentFlatModel, object> valueFunc, Func<DowntimeReasonAssessmentFlatModel, long?> indexFunc)
    {
        return new ExcelColumnDefenitionModel<DowntimeReasonAssessmentFlatModel>(columnAddress, columnName, valueFunc, false, false)
        {
            MergeColumnCells = true,
            GetMergeIndex = indexFunc
        };
    }

    /// <summary>
    /// Fills the data sheet in a fixed order: define the fixed columns, prepare the sheet, add the
    /// reason and job columns, set the auto-filter, push rows, merge cells, then write the period
    /// and shift captions.
    /// </summary>
    private void UpdateWithData(SpreadsheetDocument document)
    {
        DowntimeReasonsAssesmentOptions options = GetOptions();
        DowntimeReasonAssessmentFlatModel[] data = GetData(options);
        Worksheet sheet = SheetHelper.GetSheetByName(document, "$Main$");
        SheetData sheetData = SheetHelper.GetSheetData(sheet);
        ExcelTableDefenitionModel<DowntimeReasonAssessmentFlatModel> excelTable = new ExcelTableDefenitionModel<DowntimeReasonAssessmentFlatModel>("DowntimeAssessment");
        // Each column advances the letter before it is used, so the first column is the one after
        // A. This matches the auto-filter range, which starts at B.
        string nextColumnLetter = "A";
        excelTable.Columns.Add(CreateMerged(nextColumnLetter = GetNextColumnName(nextColumnLetter), Localizer.Translate("Department"), (DowntimeReasonAssessmentFlatModel ss) => ss.DepartmentName, deptIndexFunc).AddWidth(31.5).AddCellStyle(tcwwStyleF));
        // Head rows show the equipment name in this column and shift rows show the shift name.
        excelTable.Columns.Add(CreateMerged(nextColumnLetter = GetNextColumnName(nextColumnLetter), Localizer.Translate("Equipment"), (DowntimeReasonAssessmentFlatModel ss) => ss.IsHead ? ss.EquipmentName : ss.ShiftName, indexFunc).AddCellStyle(shiftNameStyleF));
        excelTable.Columns.Add(CreateMerged(nextColumnLetter = GetNextColumnName(nextColumnLetter), Localizer.Translate("TotalDuration"), (DowntimeReasonAssessmentFlatModel ss) => Format(ss.TotalDuration), indexFunc).AddCellStyle((DowntimeReasonAssessmentFlatModel x) => ccStyle));
        excelTable.Columns.Add(CreateMerged(nextColumnLetter = GetNextColumnName(nextColumnLetter), Localizer.Translate("Production"), (DowntimeReasonAssessmentFlatModel ss) => Format(ss.ProductionDuration, ss.TotalDuration), indexFunc).AddCellStyle(headBoldStyleF));
        excelTable.Columns.Add(CreateMerged(nextColumnLetter = GetNextColumnName(nextColumnLetter), Localizer.Translate("Downtime"), (DowntimeReasonAssessmentFlatModel ss) => Format(ss.DowntimeDuration, ss.TotalDuration), indexFunc).AddCellStyle(headBoldStyleF));
        // At this point nextColumnLetter is the letter of the last of the five fixed columns.
        PrepereWorkSheetForData(sheet, nextColumnLetter);
        // Each builder returns the last column letter it used, so later columns and the filter
        // range continue from there.
        nextColumnLetter = BuildReasonColumnsAndHeaders(document, excelTable, data, nextColumnLetter);
        nextColumnLetter = BuildJobColumns(sheet, excelTable, nextColumnLetter);
        // Places the auto-filter on header row 8, from column B to the last built column.
        SheetHelper.SetAutoFilter(document, "$Main$", "B8:" + nextColumnLetter + "8");
        PushTableData(sheet.WorksheetPart, excelTable, data, lowHeaderRow);
        // Merging starts at row 9, the first row below the row-8 header.
        MergeTableRowsByColumns(sheet.WorksheetPart, excelTable, data, 9);
        // Collects distinct shift names, dropping blank ones, which excludes the empty ShiftName
        // of head rows. Names are ranked by the first test that matches: one of three words gives
        // ranks 0–2, then the digits 1–4 give ranks 3–6, and anything else gets rank 7. "Shift 12"
        // matches "1" and gets rank 3. OrderBy is stable, so names with equal rank keep their
        // order of first appearance.
        IOrderedEnumerable<string> shifts = from x in (from x in data
                select x.ShiftName).Distinct()
            where !string.IsNullOrWhiteSpace(x)
            orderby (x.IndexOf("первая", StringComparison.InvariantCultureIgnoreCase) >= 0) ? 0 : ((x.IndexOf("вторая", StringComparison.InvariantCultureIgnoreCase) >= 0) ? 1 : ((x.IndexOf("третья", StringComparison.InvariantCultureIgnoreCase) >= 0) ? 2 : ((x.IndexOf("1", StringComparison.InvariantCultureIgnoreCase) >= 0) ? 3 : ((x.IndexOf("2", StringComparison.InvariantCultureIgnoreCase) >= 0) ? 4 : ((x.IndexOf("3", StringComparison.InvariantCultureIgnoreCase) >= 0) ? 5 : ((x.IndexOf("4", StringComparison.InvariantCultureIgnoreCase) >= 0) ? 6 : 7))))))
            select x;
        // Filters is keyed by type. The 'as' cast gives null if the entry is of another type, and
        // the next line then dereferences it.
        DepartmentEventFilter filter = base.Filters[typeof(DepartmentEventFilter)] as DepartmentEventFilter;
        // Both bounds are written with a fixed day-month-year, 24-hour pattern into the translated
        // period text.
        SetSharedStringValue(document.WorkbookPart, "$Period$", Localizer.Translate("PeriodFromTo", filter.DateTimeOffsetFrom.ToString("dd.MM.yyyy HH:mm:ss"), filter.DateTimeOffsetUntil.ToString("dd.MM.yyyy HH:mm:ss")));
        string shiftList = string.Join(", ", shifts);
        // The ordered shift names are joined with ", " into a single caption.
        SetSharedStringValue(document.WorkbookPart, "$ShiftList$", Localizer.Translate("ShiftList_X", shiftList));
    }
}
