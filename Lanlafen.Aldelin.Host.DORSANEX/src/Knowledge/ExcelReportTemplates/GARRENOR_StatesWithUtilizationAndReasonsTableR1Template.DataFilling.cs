/*
 * Builds the equipment-state report sheet, grouped by department. The department and
 * utilization-state-type filters select the data, which is sorted by department name and flattened
 * into one row per equipment. The maintenance and innovation columns are shown or hidden according
 * to the filter. Sixteen columns, A to P, are defined with value, merge-key and style delegates.
 * The rows are then written and merged by the base-class helpers, and the same department array
 * feeds the chart update.
 */
using Microsoft.Extensions.DependencyInjection;
using DocumentFormat.OpenXml.Spreadsheet;
using Lanlafen.Aldelin.Host.DORSANEX.Analitycs.EquipmentStatesWithReasonsReport;
using Lanlafen.DORSANEX.Contracts;
using DocumentFormat.OpenXml.Packaging;

namespace Lanlafen.Aldelin.Host.DORSANEX.Knowledge.ExcelReportTemplates;

public partial class GARRENOR_StatesWithUtilizationAndReasonsTableR1Template : BaseExcelReportGenerator
{
    private void UpdateWithData(SpreadsheetDocument document)
    {
        // Both lookups are cast with as, so an entry of another type becomes null, and the
        // dereferences further down then fail.
        var departmentFilter = Filters[typeof(DepartmentEventFilter)] as DepartmentEventFilter;
        var utilizationStateTypeFilter = Filters[typeof(UtilizationStateTypeFilter)] as UtilizationStateTypeFilter;

        var provider = new ReportDataProvider(services);

        // Sorting by name keeps each department's equipment contiguous once flattened, which the
        // DepartmentId-based merges of columns A and B depend on. ToArray lets the flattening loop
        // and UpdateWithChartData reuse the same sequence.
        var departmentDatas = provider.GetData(departmentFilter, [.. utilizationStateTypeFilter.UtilizationStateTypes])
            .OrderBy(department => department.DepartmentName).ToArray();

        var flatEquipments = new List<FlatEquipmentData>();
        // Counts departments in sorted order; e.g. departments with 3 and 2 machines give rows
        // tagged 0,0,0,1,1.
        int mergedRowIndex = 0;

        foreach (var departmentData in departmentDatas)
        {
            flatEquipments.AddRange(departmentData.EquipmentData.Select(c => new FlatEquipmentData(c, departmentData, mergedRowIndex)));
            // Incremented even for a department with no equipment, so indices can skip where a
            // department adds no rows.
            mergedRowIndex++;
        }

        var flatEquipmentData = flatEquipments.ToArray();

        // The template's worksheet is found by relationship id rId3; a part of another type casts
        // to null and the next line throws.
        var worksheetPart = document.WorkbookPart.GetPartById("rId3") as WorksheetPart;
        var columns = worksheetPart.Worksheet.GetFirstChild<Columns>();

        var jobColumnMap = new Dictionary<StateCoverType, string>
        {
            { StateCoverType.Maintenance, "K" },
            { StateCoverType.Innovation, "L" }
        };

        foreach (var jobColumn in jobColumnMap)
        {
            var columnIndex = GetColumnIndex(jobColumn.Value);
            // Only a Column element spanning exactly this one column (Min equal to Max) is
            // matched; if a range definition covers the column, it stays as it is.
            var column = columns.Elements<Column>().FirstOrDefault(c => c.Min == columnIndex && c.Max == columnIndex);
            if (column != null)
            {
                // Hiding only affects display; columns K and L are still filled below.
                column.Hidden = !departmentFilter.ShowJobTypes.Contains(jobColumn.Key);
            }
        }

        // Returns empty when the total is zero or negative, which avoids dividing by zero, or when
        // the state has no entry. For 3 h of a 12 h total it gives "3.0", the localized
        // Hours_short text and " ( 25.00%)". The literal space in the format string puts a space
        // before the number, and separators follow the current culture.
        Func<FlatEquipmentData, ExtendedMachineStateType, string> timeSpanToStrWithProcentFunc = (data, state) =>
        {
            if (data.TotalDuration <= TimeSpan.Zero)
                return string.Empty;

            if (!data.StateDurations.TryGetValue(state, out var stateDuration))
                return string.Empty;

            var procentStr = $"{(stateDuration.TotalMilliseconds / data.TotalDuration.TotalMilliseconds * 100): 0.00}%";
            return $"{stateDuration.TotalSeconds / 3600:0.0}{Localizer.Translate("Hours_short")} ({procentStr})";
        };

        // Fetched once and shared by every row's comment.
        var downtimeReasonNames = services.GetRequiredService<DowntimeReasonService>().GetAllReasonNames();

        // Reasons for a state are listed longest first and joined with "; ", and an id missing
        // from the name map gets a fixed fallback text. Percentages are taken against
        // TotalReasonDuration, not TotalDuration: reasons of 2 h and 1 h over 4 h show 50.00% and
        // 25.00%. This uses MachineStateType keys, unlike the ExtendedMachineStateType duration
        // lookups.
        Func<FlatEquipmentData, MachineStateType, string> getCommentFunc = (data, state) =>
        {
            if (data.DowntimeReasons.TryGetValue(state, out var downtimeReasons))
            {
                var commentPartStrs = downtimeReasons.OrderByDescending(c => c.Value)
                .Select(c => $"{(downtimeReasonNames.ContainsKey(c.Key) ? downtimeReasonNames[c.Key] : "Неизвестная причина")} " +
                $"({c.Value.TotalSeconds / 3600:0.0}{Localizer.Translate("Hours_short")} - {c.Value.TotalMilliseconds / data.TotalReasonDuration.TotalMilliseconds * 100:0.00}%)").ToArray();

                return string.Join("; ", commentPartStrs);
            }
            else
            {
                return string.Empty;
            }
        };

        ExcelCellStyleDefinitionModel departmentCellStyle = new()
        {
            VerticalAlignment = VerticalAlignmentValues.Top,
            HorizontalAlignment = HorizontalAlignmentValues.Left
        };
        // One style instance serves every row; the delegate ignores its argument.
        Func<FlatEquipmentData, ExcelCellStyleDefinitionModel> getCellStyleDepartmentFunc = (data) => departmentCellStyle;

        ExcelCellStyleDefinitionModel departmentUtilizationCellStyle = new ExcelCellStyleDefinitionModel()
        {
            VerticalAlignment = VerticalAlignmentValues.Top,
            HorizontalAlignment = HorizontalAlignmentValues.Right
        }
        .WithFormat("0.00%");
        Func<FlatEquipmentData, ExcelCellStyleDefinitionModel> getCellStyleDepartmentUtilizationFunc = (data) => departmentUtilizationCellStyle;

        var tableDefenition = new ExcelTableDefenitionModel<FlatEquipmentData>("RawData");
        tableDefenition.Columns.Add(new ExcelColumnDefenitionModel<FlatEquipmentData>("A", Localizer.Translate("Department"),
                o => o.DepartmentName, true, true)
        {
            GetMergeIndex = x => x.DepartmentId,
            GetCellStyle = getCellStyleDepartmentFunc
        });
        tableDefenition.Columns.Add(new ExcelColumnDefenitionModel<FlatEquipmentData>("B", Localizer.Translate("AverageUtilization"),
                o => o.DepartmentAverageUtilization, true, true)
        {
            GetMergeIndex = x => x.DepartmentId,
            GetCellStyle = getCellStyleDepartmentUtilizationFunc
        });
        tableDefenition.Columns.Add(new ExcelColumnDefenitionModel<FlatEquipmentData>("C", Localizer.Translate("Equipment"),
                o => o.EquipmentName, true, false) { GetMergeIndex = x => x.EquipmentId });
        tableDefenition.Columns.Add(new ExcelColumnDefenitionModel<FlatEquipmentData>("D", Localizer.Translate("TimeFund"),
                o => $"{o.TotalDuration.TotalSeconds / 3600: 0.0}{Localizer.Translate("Hours_short")}", true, false) { GetMergeIndex = x => x.EquipmentId });
        tableDefenition.Columns.Add(new ExcelColumnDefenitionModel<FlatEquipmentData>("E", Localizer.Translate("Production"),
                o => timeSpanToStrWithProcentFunc(o, ExtendedMachineStateType.Production), true, false) { GetMergeIndex = x => x.EquipmentId });
        tableDefenition.Columns.Add(new ExcelColumnDefenitionModel<FlatEquipmentData>("F", Localizer.Translate("Adjustment"),
                o => timeSpanToStrWithProcentFunc(o, ExtendedMachineStateType.Adjustment), true, false) { GetMergeIndex = x => x.EquipmentId });
        tableDefenition.Columns.Add(new ExcelColumnDefenitionModel<FlatEquipmentData>("G", Localizer.Translate("SwitchedOnState"),
                o => timeSpanToStrWithProcentFunc(o, ExtendedMachineStateType.SwitchedOn), true, false) { GetMergeIndex = x => x.EquipmentId });
        tableDefenition.Columns.Add(new ExcelColumnDefenitionModel<FlatEquipmentData>("H", Localizer.Translate("EmergencyStop"),
                o => timeSpanToStrWithProcentFunc(o, ExtendedMachineStateType.EmergencyStop), true, false) { GetMergeIndex = x => x.EquipmentId });
        tableDefenition.Columns.Add(new ExcelColumnDefenitionModel<FlatEquipmentData>("I", Localizer.Translate("SwitchedOff"),
                o => timeSpanToStrWithProcentFunc(o, ExtendedMachineStateType.SwitchedOff), true, false) { GetMergeIndex = x => x.EquipmentId });
        tableDefenition.Columns.Add(new ExcelColumnDefenitionModel<FlatEquipmentData>("J", Localizer.Translate("Undefined"),
                o => timeSpanToStrWithProcentFunc(o, ExtendedMachineStateType.Undefined), true, false) { GetMergeIndex = x => x.EquipmentId });
        tableDefenition.Columns.Add(new ExcelColumnDefenitionModel<FlatEquipmentData>("K", Localizer.Translate("Maintenance"),
                o => timeSpanToStrWithProcentFunc(o, ExtendedMachineStateType.Maintenance), true, false) { GetMergeIndex = x => x.EquipmentId });
        tableDefenition.Columns.Add(new ExcelColumnDefenitionModel<FlatEquipmentData>("L", Localizer.Translate("Innovation"),
                o => timeSpanToStrWithProcentFunc(o, ExtendedMachineStateType.Innovation), true, false) { GetMergeIndex = x => x.EquipmentId });
        tableDefenition.Columns.Add(new ExcelColumnDefenitionModel<FlatEquipmentData>("M", Localizer.Translate("Utilization"),
                o => o.Utilization, true, false)
        {
            GetMergeIndex = x => x.EquipmentId,
            Format = "0.00%"
        });
        tableDefenition.Columns.Add(new ExcelColumnDefenitionModel<FlatEquipmentData>("N", Localizer.Translate("SwitchedOnComment"),
                o => getCommentFunc(o, MachineStateType.SwitchedOn), true, false) { GetMergeIndex = x => x.EquipmentId });
        tableDefenition.Columns.Add(new ExcelColumnDefenitionModel<FlatEquipmentData>("O", Localizer.Translate("AdjustmentComment"),
                o => getCommentFunc(o, MachineStateType.Adjustment), true, false) { GetMergeIndex = x => x.EquipmentId });
        tableDefenition.Columns.Add(new ExcelColumnDefenitionModel<FlatEquipmentData>("P", Localizer.Translate("EmergencyStopComment"),
                o => getCommentFunc(o, MachineStateType.EmergencyStop), true, false) { GetMergeIndex = x => x.EquipmentId });

        // Every cell value and style comes from the column delegates above, evaluated per
        // flattened row.
        PushTableData(worksheetPart, tableDefenition, flatEquipmentData, 1);

        // Runs after the push, with the same definition and row array, so both see the same row
        // order.
        MergeTableRowsByColumns(worksheetPart, tableDefenition, flatEquipmentData, 2);

        // The chart receives the sorted department array, not the flattened rows.
        UpdateWithChartData(document, departmentDatas);
    }
}
