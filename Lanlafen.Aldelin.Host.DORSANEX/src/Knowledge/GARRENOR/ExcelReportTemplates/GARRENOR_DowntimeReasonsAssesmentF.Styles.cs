using System;
using DocumentFormat.OpenXml.Spreadsheet;
using Lanlafen.Aldelin.Host.DORSANEX.Analitycs;
using Lanlafen.Aldelin.Host.DORSANEX.Excel;

namespace Lanlafen.Aldelin.Host.DORSANEX.Knowledge.GARRENOR.ExcelReportTemplates;

/// <summary>
/// The header rows, cell styles and merge keys the table columns of the assessment use.
/// </summary>
public partial class GARRENOR_DowntimeReasonsAssesmentF
{
    // The group headers (merged over their reason columns) sit on row 7, the column headers on row 8: the table's
    // header row, whose autofilter UpdateWithData sets.
    private const int topHeaderRow = 7;

    private const int lowHeaderRow = 8;

    private static readonly ExcelCellStyleDefinitionModel ccStyle = new ExcelCellStyleDefinitionModel
    {
        HorizontalAlignment = HorizontalAlignmentValues.Center,
        VerticalAlignment = VerticalAlignmentValues.Center,
        Border = CellBorders.All
    };

    private static readonly ExcelCellStyleDefinitionModel ccBoldStyle = ccStyle.WithBold();

    private static readonly ExcelCellStyleDefinitionModel ccwwBoldStyle = ccBoldStyle.WithWordWrap();

    private static readonly ExcelCellStyleDefinitionModel ccBoldBlueStyle = ccwwBoldStyle.WithFillColor("FF9BC2E6");

    private static readonly ExcelCellStyleDefinitionModel ccBoldRedStyle = ccwwBoldStyle.WithFillColor("FFFF7C80");

    private static readonly ExcelCellStyleDefinitionModel ccBoldYellowStyle = ccwwBoldStyle.WithFillColor("FFFFE699");

    private static readonly ExcelCellStyleDefinitionModel tcwwStyle = new ExcelCellStyleDefinitionModel
    {
        HorizontalAlignment = HorizontalAlignmentValues.Center,
        VerticalAlignment = VerticalAlignmentValues.Top,
        WordWrap = true,
        Border = CellBorders.All
    };

    // The equipment's head row (all its shifts summed) is bold; its shift rows are not.
    private static readonly Func<DowntimeReasonAssessmentFlatModel, ExcelCellStyleDefinitionModel> tcwwStyleF = x => x.IsHead ? tcwwStyle.WithBold() : tcwwStyle;

    private static readonly Func<DowntimeReasonAssessmentFlatModel, ExcelCellStyleDefinitionModel> shiftNameStyleF = x => x.IsHead ? ccwwBoldStyle : ccStyle.WithWordWrap();

    private static readonly Func<DowntimeReasonAssessmentFlatModel, ExcelCellStyleDefinitionModel> headBoldStyleF = x => x.IsHead ? ccBoldStyle : ccStyle;

    private static readonly Func<DowntimeReasonAssessmentFlatModel, ExcelCellStyleDefinitionModel> boldStyleF = x => ccBoldStyle;

    // Neighbouring rows with the same key merge: all rows of a department in its column; the rows one shift repeats
    // for each of its machine refills in the other columns (the head row stands alone, key 0 of its equipment).
    private static readonly Func<DowntimeReasonAssessmentFlatModel, long?> deptIndexFunc = x => x.DepartmentId;

    private static readonly Func<DowntimeReasonAssessmentFlatModel, long?> indexFunc = x => x.EquipmentId * 1000 + x.ShiftIndex;
}
