/*
 * Builds the downtime-reason assessment workbook. It defines the table's columns and writes two
 * header rows: the top row holds merged group captions and the low row holds a label for each
 * column. Each column builder takes the last column already used, adds its own columns after it
 * and returns the new last column, so callers must pass each result into the next builder. All
 * builders append to the same table definition and draw cell styles from innerDocument.
 * PrepereWorkSheetForData clears header merges and cells to the right of a given column.
 * InnerFillDocument creates the package parts from scratch.
 */
using System;
using System.Collections.Generic;
using System.IO.Compression;
using System.Linq;
using DocumentFormat.OpenXml;
using DocumentFormat.OpenXml.CustomProperties;
using DocumentFormat.OpenXml.ExtendedProperties;
using DocumentFormat.OpenXml.Packaging;
using DocumentFormat.OpenXml.Spreadsheet;
using Microsoft.Extensions.DependencyInjection;
using Microsoft.Extensions.Logging;
using Lanlafen.Aldelin.Host.DORSANEX.Analitycs;
using Lanlafen.Aldelin.Host.DORSANEX.AnaliticsData;
using Lanlafen.Aldelin.Host.DORSANEX.Excel;

namespace Lanlafen.Aldelin.Host.DORSANEX.Knowledge.GARRENOR.ExcelReportTemplates
{
    public partial class GARRENOR_DowntimeReasonsAssesmentF : BaseExcelReportGenerator
    {
        /// <summary>
        /// Appends four job columns (name, duration, start, end) right after currentColumn, writes
        /// their low-row labels, and spans one fixed top-row caption across all four. Example: with
        /// currentColumn "B" it fills C through F, merges C:F on the top header row and returns
        /// "F".
        /// </summary>
        private string BuildJobColumns(Worksheet worksheet, ExcelTableDefenitionModel<DowntimeReasonAssessmentFlatModel> table, string currentColumn)
        {
            var sheetData = SheetHelper.GetSheetData(worksheet);
            // This is the first column this method fills, not the one before it, so the top
            // caption later starts here.
            var prevColumn = GetNextColumnName(currentColumn);
            var headerTopStyleId = StyleHelper.GetCellStyleIndex(innerDocument, ccwwBoldStyle.WithBorder(CellBorders.AllMedium));
            var headerStyle = StyleHelper.GetCellStyleIndex(innerDocument, ccwwBoldStyle.WithBorder(CellBorders.All));
            // The assignment inside the call moves currentColumn forward before the column is
            // created, so every later PutToCell writes into the column that was just defined.
            table.Columns.Add(Create(currentColumn = GetNextColumnName(currentColumn), Localizer.Translate("Job"), ss => ss.MachineRefill?.JobName)
                .AddWidth(31.5)
                .AddCellStyle(tcwwStyleF));
            // The low-row label uses the "Start" and "End" translation keys, while the column
            // titles use "StartDate" and "EndDate", so the two can differ.
            PutToCell(sheetData, $"{currentColumn}{lowHeaderRow}", Localizer.Translate("Job"), Localizer.Translate("Job"), headerStyle);

            //Задание: Время выполнения
            table.Columns.Add(Create(currentColumn = GetNextColumnName(currentColumn), Localizer.Translate("Duration"), ss => Format(ss.MachineRefill?.Duration, ss.TotalDuration))
                .AddWidth(31.5)
                .AddCellStyle(tcwwStyleF));
            PutToCell(sheetData, $"{currentColumn}{lowHeaderRow}", Localizer.Translate("Duration"), Localizer.Translate("Duration"), headerStyle);

            //Задание: Начало
            table.Columns.Add(Create(currentColumn = GetNextColumnName(currentColumn), Localizer.Translate("StartDate"), ss => ss.MachineRefill?.Start)
                .AddWidth(15)
                .AddCellStyle(tcwwStyleF));
            PutToCell(sheetData, $"{currentColumn}{lowHeaderRow}", Localizer.Translate("Start"), Localizer.Translate("Start"), headerStyle);

            //Задание: Окончание
            table.Columns.Add(Create(currentColumn = GetNextColumnName(currentColumn), Localizer.Translate("EndDate"), ss => ss.MachineRefill?.End)
                .AddWidth(15)
                .AddCellStyle(tcwwStyleF));
            PutToCell(sheetData, $"{currentColumn}{lowHeaderRow}", Localizer.Translate("End"), Localizer.Translate("End"), headerStyle);

            // By now currentColumn is the last of the four columns, so the range covers the whole
            // job block on the top header row.
            string cellRange = $"{prevColumn}{topHeaderRow}:{currentColumn}{topHeaderRow}";
            //Задание: Запрака машины(ТОиР)
            PutToCell(sheetData, $"{prevColumn}{topHeaderRow}", "Задание: Запрака машины(ТОиР)", "Задание: Запрака машины(ТОиР)", headerTopStyleId);
            // The caption is written into the first cell before merging, so the merged area shows
            // that cell's text.
            CellHelper.MergeCells(worksheet, cellRange);
            // Applies the medium border to the whole merged range, not just the first cell that
            // got headerTopStyleId.
            StyleHelper.ApplyToMergedCell(innerDocument, worksheet, cellRange, ccwwBoldStyle.WithBorder(CellBorders.AllMedium));

            return currentColumn;
        }

        /// <summary>
        /// Hides the base method with `new`. Merges that start on either header row in a column
        /// after currentColumn are cleared and removed, and header cells from the next column
        /// onward are wiped. With no MergeCells element the method returns at once, so the row
        /// clearing below is skipped as well.
        /// </summary>
        private new void PrepereWorkSheetForData(Worksheet workSheet, string currentColumn)
        {
            var mergeCells = workSheet.GetFirstChild<MergeCells>();
            if (mergeCells == null)
            {
                return;
            }

            // ToArray takes a snapshot, so removing merge elements inside the loop does not change
            // the sequence being read.
            foreach (var mergeCell in mergeCells.Elements<MergeCell>().ToArray())
            {
                var range = new CellsRange(mergeCell.Reference);
                // Only merges that start on one of the two header rows are touched. Merges on
                // other rows stay even if they lie further right.
                if (range.StartRow == topHeaderRow || range.StartRow == lowHeaderRow)
                {
                    // "After" here means after in the order defined by stringComparer, and
                    // currentColumn itself is kept.
                    if (stringComparer.Compare(range.StartColumn, currentColumn) > 0)
                    {
                        CellHelper.ClearCellsRange(workSheet, range);
                        mergeCell.Remove();
                    }
                }
            }

            // The next column is passed, so the last used column keeps its header cells.
            ClearRowAfter(workSheet, topHeaderRow, GetNextColumnName(currentColumn));
            ClearRowAfter(workSheet, lowHeaderRow, GetNextColumnName(currentColumn));
        }

        /// <summary>
        /// Clears the cells of one row from currentColumn up to the rightmost existing cell that
        /// stringComparer orders after it. Example: with currentColumn "H" and cells up to "M", it
        /// clears H:M on that row. If no cell lies after "H", nothing is cleared.
        /// </summary>
        private static void ClearRowAfter(Worksheet workSheet, int rowNumber, string currentColumn)
        {
            var row = SheetHelper.GetSheetData(workSheet).Elements<Row>().FirstOrDefault(x => x.RowIndex == rowNumber);
            if (row != null)
            {
                // Sorting and taking the last element gives the furthest cell as ordered by
                // stringComparer. The cell at currentColumn itself falls inside the cleared range
                // even though the filter skips it.
                var res = row.Elements<Cell>()
                .Select(x => ExtractColumnName(x.CellReference))
                .Where(x => stringComparer.Compare(x, currentColumn) > 0)
                .OrderBy(x => x, stringComparer)
                .LastOrDefault();
                if (!string.IsNullOrWhiteSpace(res))
                {
                    CellHelper.ClearCellsRange(workSheet, $"{currentColumn}{rowNumber}:{res}{rowNumber}");
                }
            }
        }

        /// <summary>
        /// Adds three reason groups on the "$Main$" sheet, in fixed order (technological,
        /// emergency, order wait), then one other-downtimes column. Each group starts where the
        /// previous one ended, so the order of the calls sets the column layout.
        /// </summary>
        private string BuildReasonColumnsAndHeaders(SpreadsheetDocument document, ExcelTableDefenitionModel<DowntimeReasonAssessmentFlatModel> table, DowntimeReasonAssessmentFlatModel[] data, string startColumn)
        {
            var worksheet = SheetHelper.GetSheetByName(document, "$Main$");
            var sheetData = SheetHelper.GetSheetData(worksheet);
            var headerTopStyleId = StyleHelper.GetCellStyleIndex(innerDocument, ccwwBoldStyle.WithBorder(CellBorders.AllMedium));
            // currentColumn is the last column already used, and each builder below returns the
            // new last column.
            var currentColumn = startColumn;

            //Резюме: Технологические
            var technologicalReasons = GetValuableReasons(data.SelectMany(x => x.TechnologicalDowntimes));
            //Резюме: Авария
            var emergencyReasons = GetValuableReasons(data.SelectMany(x => x.EmergencyDowntimes));
            //Резюме: Ожидание заказа
            var orderReasons = GetValuableReasons(data.SelectMany(x => x.OrderDowntimes));

            // Each group gets its own lookup for a reason duration, its own total selector and a
            // header colour style. The reason list comes from the data, so the group width changes
            // with the report period.
            currentColumn = BuildGroupOfColumns(document
                , worksheet
                , table
                , "Технологические"
                , technologicalReasons
                , (item, name) => item.TechnologicalDowntimes.FirstOrDefault(x => x.ReasonName == name)?.ReasonDuration
                , x => x.TechnologicalTotalDuration
                , currentColumn
                , ccBoldBlueStyle);

            currentColumn = BuildGroupOfColumns(document
                , worksheet
                , table
                , "Авария"
                , emergencyReasons
                , (item, name) => item.EmergencyDowntimes.FirstOrDefault(x => x.ReasonName == name)?.ReasonDuration
                , x => x.EmergencyTotalDuration
                , currentColumn
                , ccBoldRedStyle);

            currentColumn = BuildGroupOfColumns(document
                , worksheet
                , table
                , "Ожидание заказа"
                , orderReasons
                , (item, name) => item.OrderDowntimes.FirstOrDefault(x => x.ReasonName == name)?.ReasonDuration
                , x => x.OrderTotalDuration
                , currentColumn
                , ccBoldYellowStyle);

            // Unlike the groups, this column gets only a top-row caption, with no merge and no
            // low-row label.
            table.Columns.Add(CreateMerged(currentColumn = GetNextColumnName(currentColumn), "Прочие простои", ss => Format(ss.AnotherDowntimesDuration, ss.DowntimeDuration), indexFunc)
                .AddWidth(15d)
                .AddCellStyle(boldStyleF));
            PutToCell(sheetData, $"{currentColumn}{topHeaderRow}", "Прочие простои", "Прочие простои", headerTopStyleId);

            return currentColumn;
        }

        /// <summary>
        /// Adds one column per reason plus a total column after currentColumn, merges the group
        /// name across them on the top row, and writes the low-row labels. Example: starting at "E"
        /// with two reasons, it fills F and G, puts the total in H, merges F:H and returns "H".
        /// With no reasons, only the total column is added and the merged range is that one cell.
        /// </summary>
        private string BuildGroupOfColumns(SpreadsheetDocument document
            , Worksheet worksheet
            , ExcelTableDefenitionModel<DowntimeReasonAssessmentFlatModel> table
            , string groupName
            , string[] groupReasons
            , Func<DowntimeReasonAssessmentFlatModel, string, TimeSpan?> durationFunc
            , Func<DowntimeReasonAssessmentFlatModel, TimeSpan?> totalDurationFunc
            , string currentColumn
            , ExcelCellStyleDefinitionModel headerStyle)
        {
            var cellStyle = StyleHelper.GetCellStyleIndex(innerDocument, ccwwBoldStyle.WithBorder(CellBorders.All));
            var sheetData = SheetHelper.GetSheetData(worksheet);
            // Kept so the second loop can walk the same columns again to write low-row labels.
            var saveColumn = currentColumn;
            var prevColumn = GetNextColumnName(currentColumn);
            foreach (var reasonName in groupReasons)
            {
                currentColumn = GetNextColumnName(currentColumn);
                // The foreach variable is a fresh variable on each pass, so each column's lambda
                // looks up its own reason name when rows are filled later.
                table.Columns.Add(CreateMerged(currentColumn, reasonName, x => Format(durationFunc(x, reasonName), x.DowntimeDuration), indexFunc)
                    .AddWidth(18d)
                    .AddCellStyle(headBoldStyleF));
            }
            currentColumn = GetNextColumnName(currentColumn);
            table.Columns.Add(CreateMerged(currentColumn, "Общее время (" + groupName + ")", x => Format(totalDurationFunc(x), x.DowntimeDuration), indexFunc)
                .AddWidth(18d)
                .AddCellStyle(boldStyleF));
            string cellRange = $"{prevColumn}{topHeaderRow}:{currentColumn}{topHeaderRow}";
            // Passes no style here. The group's border and colour are applied to the merged range
            // below instead.
            PutToCell(sheetData, $"{prevColumn}{topHeaderRow}", groupName, groupName, (string)null);
            CellHelper.MergeCells(worksheet, cellRange);
            StyleHelper.ApplyToMergedCell(innerDocument, worksheet, cellRange, headerStyle.WithBorder(CellBorders.AllMedium));

            // This loop must step exactly as the first one did, so that labels line up with the
            // columns defined above.
            currentColumn = saveColumn;
            foreach (var reasonName in groupReasons)
            {
                currentColumn = GetNextColumnName(currentColumn);
                PutToCell(sheetData, $"{currentColumn}{lowHeaderRow}", reasonName, reasonName, cellStyle);
            }
            currentColumn = GetNextColumnName(currentColumn);
            PutToCell(sheetData, $"{currentColumn}{lowHeaderRow}", Localizer.Translate("TotalDuration"), Localizer.Translate("TotalDuration"), cellStyle);

            return currentColumn;
        }

        /// <summary>
        /// Returns reason names that have a positive duration in at least one entry. Names are
        /// sorted and given once each. Distinct keeps the first occurrence, so the sorted order
        /// survives.
        /// </summary>
        private string[] GetValuableReasons(IEnumerable<ReasonDurationData> reasonsData)
        {
            return reasonsData.Where(x => x.ReasonDuration > TimeSpan.Zero).Select(x => x.ReasonName).OrderBy(x => x).Distinct().ToArray();
        }

        /// <summary>
        /// Loads all downtime reasons and sorts their ids into three groups by type name. The
        /// comparison ignores case under invariant culture. Reasons whose type matches none of the
        /// three names are left out of every group.
        /// </summary>
        private DowntimeReasonsAssesmentOptions GetOptions()
        {
            var reasonData = downtimeReasonService.Get().ToArray();
            var technologicalReasons = reasonData.Where(x => x.Type.Name.Equals("Технология", StringComparison.InvariantCultureIgnoreCase)).Select(x => x.Id).ToArray();
            var emergencyReasons = reasonData.Where(x => x.Type.Name.Equals("Авария", StringComparison.InvariantCultureIgnoreCase)).Select(x => x.Id).ToArray();
            var orderReasons = reasonData.Where(x => x.Type.Name.Equals("Ожидание заказа", StringComparison.InvariantCultureIgnoreCase)).Select(x => x.Id).ToArray();
            return new DowntimeReasonsAssesmentOptions
            {
                TechnologicalReasons = technologicalReasons ?? Array.Empty<long>(),
                EmergencyReasons = emergencyReasons ?? Array.Empty<long>(),
                OrderReasons = orderReasons ?? Array.Empty<long>()
            };
        }

        /// <summary>
        /// Reads the department event filter from the Filters map, keyed by its type. Its items,
        /// departments and time range go to the data service together with the grouped reason ids.
        /// SelectMany allows one result to expand into several flat rows.
        /// </summary>
        private DowntimeReasonAssessmentFlatModel[] GetData(DowntimeReasonsAssesmentOptions options)
        {
            var departmentEventFilter = this.Filters[typeof(DepartmentEventFilter)] as DepartmentEventFilter;
            return dataService.GetData(departmentEventFilter.ItemIds.ToArray(), departmentEventFilter.Departments.ToArray(), departmentEventFilter.DateTimeOffsetFrom, departmentEventFilter.DateTimeOffsetUntil, options)
                .SelectMany(x => ToFlatModel(x)).ToArray();
        }

        /// <summary>
        /// Builds the package parts in order: each child part is added after its parent exists and
        /// is filled right after creation. Relationship ids are scoped to their parent part, so
        /// "rId3" can serve both the package-level properties part and the workbook's styles part.
        /// </summary>
        private void InnerFillDocument(SpreadsheetDocument document)
        {
            ExtendedFilePropertiesPart extendedFilePropertiesPart1 = document.AddNewPart<ExtendedFilePropertiesPart>("rId3");
            GenerateExtendedFilePropertiesPart1Content(extendedFilePropertiesPart1);

            WorkbookPart workbookPart1 = document.AddWorkbookPart();
            GenerateWorkbookPart1Content(workbookPart1);
            WorkbookStylesPart workbookStylesPart1 = workbookPart1.AddNewPart<WorkbookStylesPart>("rId3");
            GenerateWorkbookStylesPart1Content(workbookStylesPart1);

            ThemePart themePart1 = workbookPart1.AddNewPart<ThemePart>("rId2");
            GenerateThemePart1Content(themePart1);

            WorksheetPart worksheetPart1 = workbookPart1.AddNewPart<WorksheetPart>("rId1");
            GenerateWorksheetPart1Content(worksheetPart1);

            SpreadsheetPrinterSettingsPart spreadsheetPrinterSettingsPart1 = worksheetPart1.AddNewPart<SpreadsheetPrinterSettingsPart>("rId1");
            GenerateSpreadsheetPrinterSettingsPart1Content(spreadsheetPrinterSettingsPart1);

            SharedStringTablePart sharedStringTablePart1 = workbookPart1.AddNewPart<SharedStringTablePart>("rId4");
            GenerateSharedStringTablePart1Content(sharedStringTablePart1);

            // Sets the package-level properties after all parts have been added.
            SetPackageProperties(document);
        }
    }
}
